using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the line being drawn: touched neighbours join it, coming back to its first dot closes a square,
/// and lifting the finger hands the line to the beat manager.
/// </summary>
public class LineController : MonoBehaviour
{
	public static LineController instance { get; private set; }

	private List<DotScript> lineDots = new List<DotScript>();
	private bool squareClosed;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		TouchModel.instance.touchEndEvent += TouchEndHandler;
	}

	public void DotTouched(DotScript dot)
	{
		if (lineDots.Count == 0)
		{
			lineDots.Add(dot);
			dot.SelectDot();
			BeatsManager.instance.CheckForBeatStart(dot.dotColour);
			return;
		}

		DotScript lastDot = lineDots[lineDots.Count - 1];
		int columnStep = dot.column - lastDot.column;
		int rowStep = dot.row - lastDot.row;

		// Only the eight neighbours of the last dot can follow it, and a closed square takes no more dots.
		if (squareClosed || Mathf.Abs(columnStep) > 1 || Mathf.Abs(rowStep) > 1)
		{
			return;
		}

		if (!lineDots.Contains(dot))
		{
			// Directions are numbered 0 to 7 around a dot, row by row, so the opposite of d is 7 - d.
			int direction = (rowStep + 1) * 3 + columnStep + 1;
			if (direction > 4)
			{
				direction--;
			}

			lastDot.dotConnections[direction] = true;
			dot.dotConnections[7 - direction] = true;
			dot.SelectDot();
			lineDots.Add(dot);
		}
		else if (dot == lineDots[0] && lineDots.Count >= 4)
		{
			squareClosed = true;
			SquarePowerScript.instance.StartSquarePower();
		}
	}

	private void TouchEndHandler(int touchIndex, Vector3 position)
	{
		if (lineDots.Count == 0)
		{
			return;
		}

		BeatsManager.instance.CheckForBeat(lineDots[0].dotColour, lineDots.Count);

		foreach (DotScript dot in lineDots)
		{
			System.Array.Clear(dot.dotConnections, 0, dot.dotConnections.Length);
			dot.UnselectDot();
		}

		lineDots.Clear();
		squareClosed = false;
	}
}
