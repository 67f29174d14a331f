/*
 * Setters read slot [0] of the event, and getters append their answer to that same event, which
 * the sender reads once SendEvent returns. ReceivePacket keeps the loading-complete packet for
 * itself and hands every other packet to the current mode's receive callback. OnGUI draws
 * first-use icons, help, the loading screen and the fade in that order, so the fade covers the
 * rest.
 */
using UnityEngine;

// GameFrame's CF functions that Awake registers, its event registration, its screen (fade, loading, help, first-use
// icons) and the time-out box's callback.
public partial class GameFrame : MonoBehaviour
{
	public const int MAXTRYCOUNT = 3;

	private void RegisterEvents()
	{
		cnEvent.Register((int)cnGameEvent.Func.GUI, ReceiveEvent);
		cnEvent.Register((int)cnEvent.EVENT_SUB_TYPE.MAP_TYPE, GetFullMap);
		cnEvent.Register((int)INTERFACE_EVENT_CODE.UNLOCK_INTERFACE, UnlockInterface);
		cnEvent.Register((int)INTERFACE_EVENT_CODE.CONTROL_FADE, ReceiveFadeInOut);
	}

	// a mode that locked the interface (the nano tuning) has ended: back to play
	private void UnlockInterface(cnEvent myevent)
	{
		cnEvent changeMode = new cnEvent();
		changeMode.Add((int)MODE.MAINGAME);
		CreateGameMode(changeMode);
	}

	// 월드맵(전체 지도)이 열려 있는지
	private void GetFullMap(cnEvent myevent)
	{
		// With no current mode the answer is false; otherwise it is true only for the world map's
		// own instance.
		myevent.Add(CurrentMode != null && CurrentMode == GameModes[(int)MODE.WORLDMAP]);
	}

	private void ReceivePacket(cnEvent myevent)
	{
		csSocketData pSocketData = (csSocketData)myevent[0];
		if (pSocketData.GetPacketType() == (int)CNP2V.P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC)
		{
			// Consumed here and never forwarded to the mode; clearing Loading lets OnGUI stop
			// drawing the loading texture.
			bDongReadySucc = true;
			Loading = false;
			return;
		}
		// A negative iCurMode means no mode is current yet, and a mode with no receive callback
		// drops the packet.
		if (iCurMode >= 0 && arrayReceiveCallFunc[iCurMode] != null)
		{
			arrayReceiveCallFunc[iCurMode](myevent);
		}
	}

	private void SetId(cnEvent myevent)
	{
		// These casts unbox slot [0], so the type must match exactly: SetSerialKey given a boxed
		// int instead of a long throws InvalidCastException.
		strID = (string)myevent[0];
	}

	private void SetSerialKey(cnEvent myevent)
	{
		iSerialKey = (long)myevent[0];
	}

	private void SetServerPortNum(cnEvent myevent)
	{
		iServerPortNum = (int)myevent[0];
	}

	private void GetId(cnEvent myevent)
	{
		// The answer is appended after whatever the event already holds, so on an event sent with
		// no arguments it lands at [0].
		myevent.Add(strID);
	}

	private void GetSerialKey(cnEvent myevent)
	{
		myevent.Add(iSerialKey);
	}

	private void GetServerPortNum(cnEvent myevent)
	{
		myevent.Add(iServerPortNum);
	}

	private void LoadScreen(cnEvent myevent)
	{
		Loading = true;
	}

	private void ReceiveAddFirstUse(cnEvent myevent)
	{
		guiFirstUse.AddToIconArray((int)myevent[0]);
	}

	private void ReceiveClearFirstUse(cnEvent myevent)
	{
		guiFirstUse.ClearFirstUse();
	}

	private void ReceiveGameGuidePressed(cnEvent myevent)
	{
		guiFirstUse.OnGameGuidePressed();
	}

	private void ReceiveInitHelp(cnEvent myevent)
	{
		OnGuide();
	}

	private void ReceiveDisableHelp(cnEvent myevent)
	{
		bHelp = false;
	}

	// 도움말 페이지 링크 (main, sub)
	private void ReceiveInitHelp2(cnEvent myevent)
	{
		OpenHelp((int)myevent[0], (int)myevent[1]);
	}

	private void ReceiveInitHelp3(cnEvent myevent)
	{
		OpenHelp((int)myevent[0], 0);
	}

	private void ReceiveGetHelpOnOff(cnEvent myevent)
	{
		myevent.Add(bHelp);
	}

	private void RecieveCloseFirstUseComputress(cnEvent myevent)
	{
		myevent.iReturn = guiFirstUse.OnComputressExitPressed() ? 1 : 0;
	}

	// 탈것 기간 만료: 다음 Update에서 첫사용 힌트
	public void SetVehicleExpirationFirstuse()
	{
		bVehicleExpirationFirstuse = true;
	}

	private void RecieveNanoUP(cnEvent myevent)
	{
		bNanoUp = true;
		iMaxNano = (int)myevent[0];
	}

	// 현재 모드와 연결된 모드(월드맵)에 함께 전달
	private void ReceiveSendToElementCallFunc(cnEvent myevent)
	{
		SendToElement(myevent);
		if (LinkGameMode != null && arrayModeCallFunc[iLinkMode] != null)
		{
			arrayModeCallFunc[iLinkMode](myevent);
		}
	}

	private void RecieveGetExitType(cnEvent myevent)
	{
		myevent.Add(iExitType);
	}

	private void RecieveSetExitType(cnEvent myevent)
	{
		iExitType = (int)myevent[0];
	}

	void OnGuide()
	{
		OpenHelp(0, 0);
	}

	private void OpenHelp(int iMain, int iSub)
	{
		// Created once and reused; reopening only changes the page, and InitHelp turns bHelp back
		// on.
		if (helpMode == null)
			helpMode = new cnHelpMode();
		helpMode.InitHelp(iMain, iSub);
	}

	// 입력 타임아웃 메세지 박스의 OK
	void InputTimeOut()
	{
		EndGame();
	}

	void OnGUI()
	{
		Rect rectScreen = new Rect(0, 0, Screen.width, Screen.height);

		// No first-use icons before play: the login and character screens are excluded, and so is
		// everything until DongLoader reports ready.
		if (guiFirstUse != null && iCurMode != (int)MODE.LOGIN && iCurMode != (int)MODE.CHARSELECTION && iCurMode != (int)MODE.CREATION
			&& iCurMode != (int)MODE.NAMECREATION && iCurMode != (int)MODE.DEXTERSCENE && DongLoader.IsReadyForPlay())
		{
			guiFirstUse.OnFirstUseGUI();
		}

		if (bHelp && helpMode != null)
		{
			helpMode.OnHelpGUI();
		}

		if (Loading && !IsReadyForPlay())
		{
			GUI.DrawTexture(rectScreen, LoadTexture);
		}

		if (fFadeTimer > 0.0f)
		{
			// Alpha is the timer capped at 1: a timer of 2.5 draws fully opaque, and 0.4 draws at
			// 40 percent.
			GUI.color = new Color(1f, 1f, 1f, Mathf.Min(1f, fFadeTimer));
			GUI.DrawTexture(rectScreen, (FadeType == eFadeType.WIn || FadeType == eFadeType.WOut) ? WhiteTexture : BackTexture);
			GUI.color = Color.white;
		}
	}
}
