using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the round and shows the pause menu.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController instance { get; private set; }

	public GameObject pauseMenu;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		StartCoroutine(StartRound());
	}

	/// <summary>
	/// Waits one frame, so that every other Start has run and subscribed to the beat manager.
	/// </summary>
	IEnumerator StartRound()
	{
		yield return null;

		AnnouncerController.instance.Intro();
		BeatsManager.instance.StartBeatManager();
	}

	public void ShowPauseMenu()
	{
		BeatsManager.instance.PauseBeatManager();
		pauseMenu.SetActive(true);
	}
}
