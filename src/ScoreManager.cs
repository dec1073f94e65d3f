using UnityEngine;

/// <summary>
/// Keeps the score and the combo of beats hit in a row.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public static ScoreManager instance { get; private set; }

	public int score { get; private set; }
	public int combo { get; private set; }

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A hit raises the combo first, then scores 100 per dot of the trail times the accuracy, times the
	/// combo. Example: accuracy 0.75 with a trail of 2 on a combo of 3 adds 150 × 3 = 450.
	/// </summary>
	public void AddScore(float beatPercentage, int trailLength)
	{
		combo++;
		score += Mathf.RoundToInt(100f * trailLength * beatPercentage) * combo;
	}

	public void AddNonBeatScore(int trailLength)
	{
		score += 10 * trailLength;
	}

	public void ClearCombo()
	{
		combo = 0;
	}
}
