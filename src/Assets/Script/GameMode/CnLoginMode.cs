using UnityEngine;

// The login mode, current at start: it connects to the login server of the settings and, on the login success
// that the server sends, opens the character selection.
public class CnLoginMode : MonoBehaviour
{
	void Start()
	{
		cnNetwork pNetwork = FindObjectOfType(typeof(cnNetwork)) as cnNetwork;
		pNetwork.Connect(localized.strLoginServerIP, localized.iLoginServerPort);
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		Logger.Log("CnLoginMode ReceiveEvent " + myevent);
	}

	public void ReceivePacket( cnEvent myevent )
	{
		csSocketData pSocketData = (csSocketData)myevent[0];
		if (pSocketData.GetPacketType() != (int)CNP2V.P_LS2CL_REP_LOGIN_SUCC)
			return;

		sP_LS2CL_REP_LOGIN_SUCC sLoginInfo = pSocketData.GetStructT<sP_LS2CL_REP_LOGIN_SUCC>(0);

		cnEvent changeMode = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE);
		changeMode[0] = (int)MODE.CHARSELECTION;
		cnEvent.SendEvent(changeMode);

		cnEvent initMode = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_SENDTOMODE, (int)CnCharSelectionMode.FuncType.InitMode);
		cnEvent.SendEvent(initMode, (int)MODE.CHARSELECTION, sLoginInfo, localized.strUserID, 1, 0, false, false);
	}
}
