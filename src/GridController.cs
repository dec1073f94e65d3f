using UnityEngine;

/// <summary>
/// Lays out the gridDimensions × gridDimensions dots, centred on this object, and keeps them in the grid's
/// colour.
/// </summary>
public class GridController : MonoBehaviour
{
	public static GridController instance { get; private set; }

	public GameObject dotPrefab;

	private float dotSpacing = 1f;
	private DotScript[,] dots = new DotScript[GHConst.gridDimensions, GHConst.gridDimensions];
	private DotColour gridColour = DotColour.None;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		for (int column = 0; column < GHConst.gridDimensions; column++)
		{
			for (int row = 0; row < GHConst.gridDimensions; row++)
			{
				AddDot(column, row);
			}
		}
	}

	public void SetGridColour(DotColour colour)
	{
		if (colour == gridColour)
		{
			return;
		}

		gridColour = colour;

		foreach (DotScript dot in dots)
		{
			dot.SetDotColour(colour);
		}
	}

	/// <summary>
	/// The dot is destroyed and a new one takes its cell.
	/// </summary>
	public void RemoveDot(int column, int row)
	{
		Destroy(dots[column, row].gameObject);
		AddDot(column, row);
	}

	private void AddDot(int column, int row)
	{
		float middle = (GHConst.gridDimensions - 1) * 0.5f;
		Vector3 position = transform.position + new Vector3((column - middle) * dotSpacing, (row - middle) * dotSpacing, 0f);

		var dotObject = Instantiate(dotPrefab, position, Quaternion.identity) as GameObject;
		dotObject.transform.parent = transform;

		DotScript dot = dotObject.GetComponent<DotScript>();
		dot.SetDotPosition(column, row);
		dot.SetDotColour(gridColour);
		dots[column, row] = dot;
	}
}
