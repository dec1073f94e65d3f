using UnityEngine;

/// <summary>
/// Shared helpers: text resources, comma-separated rows, greyed-out sprites and tweens.
/// </summary>
public static class GHTool
{
	/// <summary>
	/// The text of a TextAsset under Resources, or null when there is none.
	/// </summary>
	public static string LoadTextResource(string path)
	{
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		return textAsset != null ? textAsset.text : null;
	}

	/// <summary>
	/// The cells of one comma-separated row, trimmed.
	/// </summary>
	public static string[] ParseRow(string row)
	{
		string[] cells = row.Split(',');
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i] = cells[i].Trim();
		}
		return cells;
	}

	/// <summary>
	/// Turns the sprite grey, keeping its alpha.
	/// </summary>
	public static void SetGreyOutColor(tk2dBaseSprite sprite)
	{
		sprite.color = new Color(0.5f, 0.5f, 0.5f, sprite.color.a);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		EZAnimation.Run(target, EZAnimation.KIND.Scale, scale, time, 0f, EZAnimation.EASING_TYPE.Linear);
	}

	public static void MoveTo(GameObject target, Vector3 localPosition, float time, float delay, EZAnimation.EASING_TYPE easing)
	{
		EZAnimation.Run(target, EZAnimation.KIND.Translation, localPosition, time, delay, easing);
	}

	public static void RotateTo(GameObject target, Vector3 localEulerAngles, float time, float delay, EZAnimation.EASING_TYPE easing)
	{
		EZAnimation.Run(target, EZAnimation.KIND.Rotation, localEulerAngles, time, delay, easing);
	}
}
