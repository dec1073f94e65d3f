using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the game scene as the program does, with a fixed random seed and the console captured; unloads it after.
public abstract class SceneTest : IDisposable
{
	protected readonly GameScene scene;
	readonly StringWriter printed = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest()
	{
		Console.SetOut(printed);
		UnityEngine.Random.InitState(7);
		scene = GameScene.Load();
	}

	public void Dispose()
	{
		Engine.Unload();
		Console.SetOut(console);
	}

	protected static BeatsManager Beats => BeatsManager.instance;
	protected static ScoreManager Score => ScoreManager.instance;
	protected string Printed => printed.ToString();

	protected static void Run(float seconds)
	{
		for (int frame = 0; frame < Mathf.RoundToInt(seconds * 60f); frame++)
		{
			Engine.Step();
		}
	}

	// Steps until beat k is due within the given seconds; with 0.5 that is just after beat k - 1.
	protected static void UntilBeat(int beat, float within = 0.07f)
	{
		while (Beats.currentBeat < beat || Beats.currentBeat == beat && Beats.timeUntilNextBeat > within)
		{
			Engine.Step();
		}
	}

	protected static Vector2 Screen(int column, int row) => new Vector2(460 + 72 * column, 90 + 72 * row);

	protected static void Touch(TouchPhase phase, Vector2 at)
	{
		Input.SetTouches(new Touch { phase = phase, position = at });
		Engine.Step();
	}

	// Touches a dot and lifts just before the beat.
	protected static void TapBeat(int beat, float within = 0.07f)
	{
		UntilBeat(beat, within);
		Touch(TouchPhase.Began, Screen(2, 2));
		Touch(TouchPhase.Ended, Screen(2, 2));
	}

	protected static DotScript Dot(int column, int row) =>
		UnityEngine.Object.FindObjectsOfType<DotScript>().Single(dot => dot.column == column && dot.row == row);

	protected static bool Shows(tk2dBaseSprite sprite, string name) => sprite.spriteId == sprite.GetSpriteIdByName(name);
}
