/*
 * Init stores the values once and Draw shows them on each call, so the time left only changes when
 * Init runs again.
 */
using UnityEngine;

// The booster's mouse-over box: which booster and how long it still runs.
public class FMBoosterMouseOver
{
	private int iSecondsLeft;
	private Rect rectPos;
	private string strName;
	private bool bActive;
	private GUISkin pSkin;

	public void Init(int iSeconds, Rect rect, string name, bool active, GUISkin skin)
	{
		iSecondsLeft = iSeconds;
		rectPos = rect;
		strName = name;
		bActive = active;
		pSkin = skin;
	}

	public void Draw()
	{
		// 90061 seconds gives 1d 1h 1m; the remaining second is dropped.
		string strTime = string.Format("{0}d {1}h {2}m", iSecondsLeft / 86400, iSecondsLeft % 86400 / 3600, iSecondsLeft % 3600 / 60);
		GUI.Box(rectPos, strName + " Booster " + (bActive ? "active" : "inactive") + ": " + strTime + " left", pSkin != null ? pSkin.box : "box");
	}
}
