using UnityEngine;

/// <summary>
/// The rock bar: rockage from 0 to 100, starting half full, shown by the bar's width.
/// </summary>
public class RockBarScript : MonoBehaviour
{
	public static RockBarScript instance { get; private set; }

	public int rockage { get; private set; }

	void Awake()
	{
		instance = this;
		rockage = 50;
	}

	public void AddRockage(int amount)
	{
		rockage = Mathf.Clamp(rockage + amount, 0, 100);

		Vector3 scale = transform.localScale;
		scale.x = rockage / 100f;
		transform.localScale = scale;
	}
}
