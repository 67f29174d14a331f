using System;
using System.Threading;
using UnityEngine;

// The start: loads the game's scene into the stand-in player and runs frames; each console line is the player's
// keyboard or mouse (`key Alpha5`, `click 400 300`, `drag 910 125 300 250`, `type Player`), `look` prints this frame's screen, `quit` ends.
// `mode NAME` and `tune ID` do what the game's menus outside these scripts would: open a mode, start a nano tuning.
public static class Program
{
	const int FRAMES_PER_LINE = 15;

	public static void Main(string[] args)
	{
		GameScene.Load();
		RunFrames();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			switch (words[0])
			{
				case "key":
					PlayerLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					break;
				case "click":
					string[] xy = words[1].Split(' ');
					PlayerLoop.Click(float.Parse(xy[0]), float.Parse(xy[1]));
					break;
				case "drag":
					string[] arrXY = words[1].Split(' ');
					PlayerLoop.Press(float.Parse(arrXY[0]), float.Parse(arrXY[1]));
					RunFrames();
					PlayerLoop.Release(float.Parse(arrXY[2]), float.Parse(arrXY[3]));
					break;
				case "type":
					PlayerLoop.TypeText(words.Length > 1 ? words[1] : "");
					break;
				case "mode":
					string strMode = words.Length > 1 ? words[1] : "";
					MODE mode;
					if (Enum.TryParse(strMode, out mode))
						cnEvent.SendEvent(new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE), (int)mode);
					else
						Console.WriteLine("no mode " + strMode);
					break;
				case "tune":
					// what the part of the game that starts a tuning sends: the mode becomes current, then its InitMode
					cnEvent.SendEvent(new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE), (int)MODE.NANOFREETUNING);
					cnEvent.SendEvent(new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_SENDTOMODE, (int)NanoFreeTuningMode.FuncType.InitMode), (int)MODE.NANOFREETUNING, int.Parse(words[1]));
					break;
				case "look":
					Console.WriteLine(PlayerLoop.Look());
					continue;
				case "quit":
					return;
			}
			RunFrames();
		}
	}

	// Game time is the loop's fixed step; the short sleep only lets the server's answers arrive between frames.
	static void RunFrames()
	{
		for (int i = 0; i < FRAMES_PER_LINE; i++)
		{
			PlayerLoop.Step();
			Thread.Sleep(10);
		}
	}
}
