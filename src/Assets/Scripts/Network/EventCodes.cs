// cnEvent routing codes: the first constructor argument is the receiver's key on the bus.
// 0..30 are the game-mode indices (SceneStorageRoot.Scenes); raw 2 (item requests, no receiver here),
// 5 (inventory) and 11 (quick slot use) come from the inventory scripts; the named families follow.
// One receiver under several names shares one key: GameFrame = GUI = SHARED = MENU_TYPE;
// the network sender = Network = NET_SEND = SEND_PACKET; the inventory = 5 = TIME_TYPE.
public class cnGameEvent
{
	public enum Func
	{
		GUI = 100,
		Music = 101,
		Network = 102,
	}
}

public class Define
{
	public enum EVENT_TYPE
	{
		/// <summary>
		/// Equal to cnGameEvent.Func.GUI, so sending on SHARED or GUI reaches the same receiver.
		/// </summary>
		SHARED = (int)cnGameEvent.Func.GUI,
		TITLE = 103,
	}

	public enum DefineConst
	{
		EQUIP_SLOT_NUM = 12,
	}
}

public class Define_Lib
{
	public enum EVENT
	{
		/// <summary>
		/// These two take their numbers from CF, so their codes follow any change to CF.
		/// </summary>
		SHARED_GET_FIRST_USE_MSG = (int)CF.CF_ADDFIRSTUSE,
		SHARED_SET_HELPSCENE_LINK_PAGE = (int)CF.CF_INIHELPMODE2,
		QUICK_MENU = 1,
	}
}

public enum EVENT_TYPE
{
	NET_SEND = (int)cnGameEvent.Func.Network,
}

public enum GLOBAL_EVENT_CODE
{
	SEND_PACKET = (int)cnGameEvent.Func.Network,
}

public enum INVENTORY_EVENT_CODE
{
	SEND_MENU_STATUS = 110,
}

public enum INTERFACE_EVENT_CODE
{
	CONTROL_FADE = 120,
	UNLOCK_INTERFACE = 121,
}

public enum PLAYER_EVENT_CODE
{
	REQUEST_MY_TRANSFORM = 130,
}

public enum CHAT_EVENT_CODE
{
	ADD_SYSTMESSAGE = 140,
}

public enum eTrackingType
{
	TIME_TYPE = 5,
}

public enum eTrackingEvent
{
	GET_TIME = 20,
}

public enum eMotionTimeKeyType
{
	ITEMTIMELIMIT = 1,
}
