using System;
using System.IO;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The program as the start joins it: the server stand-in on a free loopback port, local.txt pointing at it, the
// game's scene loaded into the stand-in player loop.
public class TestGame : IDisposable
{
	public GameServer Server;
	public GameFrame Frame;

	public TestGame(bool bPaid = false)
	{
		// Statics outlive a test, so each game starts from cleared state; tests run one at a time.
		PlayerLoop.Reset();
		cnEvent.Reset();
		DongLoader.bReady = false;
		GameFrame.bHelp = false;
		GameCondition.SetGameCondition(eCondition.eC_Combat, false);
		cnFirstUseSysManager.iFirstUseFlag1 = 0;
		cnFirstUseSysManager.iFirstUseFlag2 = 0;
		// The private static popup field is cleared by reflection.
		typeof(PopupControll).GetField("pShowPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Server = new GameServer(AppContext.BaseDirectory + "characters.txt");
		Server.bPaid = bPaid;
		// Port 0 lets the server pick a free port, and the returned port is used below.
		int iPort = Server.Start(0);
		// A directory per port keeps local.txt from one game away from another's.
		string strDir = Path.Combine(Path.GetTempPath(), "program-tests-" + iPort);
		Directory.CreateDirectory(strDir);
		File.WriteAllText(Path.Combine(strDir, "local.txt"), "127.0.0.1:" + iPort + ":Player\n");
		// This must be set before GameScene.Load, which starts the program from this directory.
		AssetLoader.APP_DIRECTORY = strDir;
		Frame = GameScene.Load();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// Frames until the condition holds; the short sleep lets the server's answers arrive.
	public bool StepUntil(Func<bool> condition, int iMaxFrames = 600)
	{
		for (int i = 0; i < iMaxFrames; i++)
		{
			PlayerLoop.Step();
			if (condition())
				return true;
			Thread.Sleep(5);
		}
		return false;
	}

	public bool ServerGot(string strPacket)
	{
		// The server appends to its log from its own thread.
		lock (Server.Log)
		{
			// The trailing space stops a name matching longer names that start with it.
			return Server.Log.Exists(line => line.StartsWith("recv " + strPacket + " "));
		}
	}

	public bool Screen(string strText)
	{
		return PlayerLoop.Look().Contains(strText);
	}

	// Clicks the first button whose text holds strText on this frame's screen.
	public void ClickButton(string strText)
	{
		foreach (string strLine in PlayerLoop.Look().Split('\n'))
		{
			if (strLine.StartsWith("button \"") && strLine.Contains(strText))
			{
				string[] arrRect = strLine.Substring(strLine.LastIndexOf(' ') + 1).Split(',');
				// One pixel inside the rectangle's corner, so the click lands within the button.
				PlayerLoop.Click(float.Parse(arrRect[0]) + 1, float.Parse(arrRect[1]) + 1);
				PlayerLoop.Step();
				return;
			}
		}
		throw new Exception("no button " + strText + " on the screen:\n" + PlayerLoop.Look());
	}

	// Presses at the first point and releases at the second a frame later.
	public void Drag(float x1, float y1, float x2, float y2)
	{
		PlayerLoop.Press(x1, y1);
		PlayerLoop.Step();
		PlayerLoop.Release(x2, y2);
		PlayerLoop.Step();
	}

	public static int CurrentMode()
	{
		cnEvent ev = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_GETCURRENTMODE);
		cnEvent.SendEvent(ev);
		return (int)ev[0];
	}

	public CnCharSelectionMode WaitForCharSelection()
	{
		CnCharSelectionMode mode = Find<CnCharSelectionMode>();
		if (!StepUntil(() => mode.iCharsInArrCharacterInfo == 4))
			throw new Exception("no characters");
		// One more frame so the screen shows the arrived characters.
		PlayerLoop.Step();
		return mode;
	}

	public cnMainGame EnterGame()
	{
		WaitForCharSelection();
		ClickButton("Enter");
		cnMainGame mainGame = Find<cnMainGame>();
		if (!StepUntil(() => mainGame.pPlayer != null && GameFrame.IsReadyForPlay()))
			throw new Exception("not in the game");
		PlayerLoop.Step();
		return mainGame;
	}

	// A script's exception, logged by the player loop, fails the test.
	public void Dispose()
	{
		Find<cnNetwork>().Close();
		Server.Stop();
		// Errors are read before Reset clears them, and asserted last so cleanup always runs.
		string strErrors = string.Join("\n", PlayerLoop.Errors);
		PlayerLoop.Reset();
		cnEvent.Reset();
		Xunit.Assert.Equal("", strErrors);
	}
}
