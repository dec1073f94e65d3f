using UnityEngine;

/// <summary>
/// Square power: once a square is closed, no beats are scheduled for the next eight beats.
/// </summary>
public class SquarePowerScript : MonoBehaviour
{
	public delegate void OnSquarePowerChange(bool active);
	public OnSquarePowerChange onSquarePowerChange;

	public static SquarePowerScript instance { get; private set; }

	public int squarePowerRemaining { get; private set; }

	private int squarePowerBeats = 8;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		BeatsManager.instance.onBeatHandler += OnBeat;
	}

	public void StartSquarePower()
	{
		squarePowerRemaining = squarePowerBeats;

		if (onSquarePowerChange != null)
		{
			onSquarePowerChange(true);
		}
	}

	void OnBeat(int currentBeat, float timeUntilNextBeat)
	{
		if (squarePowerRemaining > 0 && --squarePowerRemaining == 0 && onSquarePowerChange != null)
		{
			onSquarePowerChange(false);
		}
	}
}
