// The start: loads the game scene, plays the touches from the file named by the first argument (one a line:
// seconds, phase, x, y in screen pixels; # starts a comment), runs until two seconds after the last one, and
// prints what the stand-ins print, then the score, combo and rockage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		var touches = new List<(double time, Touch touch)>();
		foreach (var line in File.ReadAllLines(args[0]))
		{
			var cells = line.Split('#')[0].Split(',');
			if (cells.Length == 4)
			{
				var position = new Vector2(float.Parse(cells[2], CultureInfo.InvariantCulture), float.Parse(cells[3], CultureInfo.InvariantCulture));
				var phase = Enum.Parse<TouchPhase>(cells[1].Trim());
				touches.Add((double.Parse(cells[0], CultureInfo.InvariantCulture), new Touch { phase = phase, position = position }));
			}
		}

		GameScene.Load();
		double end = touches.Select(t => t.time).DefaultIfEmpty(0).Max() + 2;
		for (int frame = 1; frame / 60.0 <= end; frame++)
		{
			// A touch is seen in the frame whose time is the first at or after its own.
			Input.SetTouches(touches.Where(t => t.time > (frame - 1) / 60.0 && t.time <= frame / 60.0).Select(t => t.touch).ToArray());
			Engine.Step();
		}

		Console.WriteLine($"score {ScoreManager.instance.score}, combo {ScoreManager.instance.combo}, rockage {RockBarScript.instance.rockage}");
	}
}
