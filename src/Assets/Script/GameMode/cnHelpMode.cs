using UnityEngine;

// The in-game help (game guide) that GameFrame opens: a page (main, sub) until the guide key or Escape closes it.
public class cnHelpMode
{
	public int iPageMain;
	public int iPageSub;

	public void InitHelp(int iMain, int iSub)
	{
		iPageMain = iMain;
		iPageSub = iSub;
		GameFrame.bHelp = true;
		Logger.Log("Help page " + iMain + "-" + iSub);
	}

	public void UpdateHelp()
	{
		if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.GAMEGUIDE) || Input.GetKeyDown(KeyCode.Escape))
			GameFrame.bHelp = false;
	}

	public void OnHelpGUI()
	{
		GUI.Box(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 200, 600, 400), "Help page " + iPageMain + "-" + iPageSub, "box");
	}
}
