// GameFrame's numbering: its CF functions (the order Awake registers them), the game modes (the order Awake
// fills GameModes), and the other names that the scripts give the same numbers.
public delegate void ManagerFunc( cnEvent myevent );

/// <summary>
/// Members are numbered from 0, so CF_CREATEGAMEMODE is 0, CF_SENDTOELEMENT is 3 and CF_SENDTOMODE
/// is 4; inserting a member renumbers every member after it.
/// </summary>
public enum CF
{
	CF_CREATEGAMEMODE,
	CF_CHANGEGAMEMODE,
	CF_GETCURRENTMODE,
	CF_SENDTOELEMENT,
	CF_SENDTOMODE,
	CF_RECEIVEPACKET,
	CF_SETID,
	CF_SETSERIALKEY,
	CF_SETSERVERPORTNUM,
	CF_GETID,
	CF_GETSERIALKEY,
	CF_GETSERVERPORTNUM,
	CF_LOADSCREEN,
	CF_SETCOMBATMODE,
	CF_SETAVATAR,
	CF_FADEINOUT,
	CF_ADDFIRSTUSE,
	CF_CLEARFIRSTUSE,
	CF_GAMEGUIDEPRESSED,
	CF_INIHELPMODE,
	CF_DISABLE_HELPMODE,
	CF_INIHELPMODE2,
	CF_INIHELPMODE3,
	CF_GETHELPONOFF,
	CF_CLOSEFIRSTUSECOMPUTRESS,
	CF_NANOUP,
	CF_SENDTOELEMENT_CALLFUNC,
	CF_GET_EXIT_TYPE,
	CF_SET_EXIT_TYPE,
}

public enum MODE
{
	MAINGAME,
	LOGIN,
	CHARSELECTION,
	CREATION,
	NAMECREATION,
	EQUIP,
	MISSION,
	VENDOR,
	PC2PC,
	NPCICON,
	BANK,
	OPTION,
	LAUNCHER,
	RESURRECT,
	RACEMODE,
	RACERANKMODE,
	EMAIL,
	TRANSPORTATION,
	GUIDE,
	WORLDMAP,
	DEXTERSCENE,
	NANOFREETUNING,
	QUITMENU,
	UPSELL,
	COMBI,
	SERVERSELECTION,
	CASHMALL,
	USERSTORE,
	ENCHANT,
	RULE,
	/// <summary>
	/// MODE_COUNT (30) is the number of modes, not a mode. A mode added before it shifts it and
	/// every later value, and the aliases below follow because they name members.
	/// </summary>
	MODE_COUNT
}

public class SceneStorageRoot
{
	/// <summary>
	/// Most scenes reuse MODE numbers; Chat, GuildInven, NPCCollision, UIInterface and GameFrame
	/// take 40 to 44, above MODE_COUNT, so they equal no mode value.
	/// </summary>
	public enum Scenes
	{
		Login = MODE.LOGIN,
		Make = MODE.CREATION,
		Select = MODE.CHARSELECTION,
		ChangeChannel = MODE.SERVERSELECTION,
		WorldMap = MODE.WORLDMAP,
		Inven = MODE.EQUIP,
		Chat = 40,
		Store = MODE.USERSTORE,
		GuildInven = 41,
		Trade = MODE.PC2PC,
		Bank = MODE.BANK,
		Mail = MODE.EMAIL,
		Quest = MODE.MISSION,
		Craft = MODE.COMBI,
		Nano = MODE.NANOFREETUNING,
		NPCCollision = 42,
		UIInterface = 43,
		GameFrame = 44,
		Max = MODE.MODE_COUNT
	}
}

public class CnGUIManager
{
	public enum FuncType
	{
		/// <summary>
		/// SetMode is 0 and OnClickButton is 3 through CF; UnLoadGUI is a plain 10, not tied to a
		/// CF member.
		/// </summary>
		SetMode = CF.CF_CREATEGAMEMODE,
		OnClickButton = CF.CF_SENDTOELEMENT,
		UnLoadGUI = 10,
	}

	public enum Mode
	{
		/// <summary>
		/// Each value equals its MODE number; for example, ON_LOGIN is 1 and
		/// ON_DEXTER_SHIP_EVENT_SCENE is 20.
		/// </summary>
		ON_GAME_PLAY = MODE.MAINGAME,
		ON_LOGIN = MODE.LOGIN,
		ON_APPEARANCE = MODE.CREATION,
		ON_NAME_CHANGE = MODE.NAMECREATION,
		ON_DEXTER_SHIP_EVENT_SCENE = MODE.DEXTERSCENE,
	}
}

public class CnServerConn
{
	public enum FuncType
	{
		/// <summary>
		/// FeConnect is 7, the number of CF_SETSERIALKEY.
		/// </summary>
		FeConnect = CF.CF_SETSERIALKEY,
	}
}

public class CnShutter
{
	public enum FuncType
	{
		/// <summary>
		/// Open is 12, the number of CF_LOADSCREEN.
		/// </summary>
		Open = CF.CF_LOADSCREEN,
	}
}

public class CnTempLogin
{
	public enum FuncType
	{
		/// <summary>
		/// SetID is 6 and SetPortNumber is 8.
		/// </summary>
		SetID = CF.CF_SETID,
		SetPortNumber = CF.CF_SETSERVERPORTNUM,
	}
}

public class cnData
{
	public enum FuncType
	{
		/// <summary>
		/// These are plain numbers from 0; cnMainGame.ReceiveEvent compares ElementFuncNumber with
		/// InitPcDataSucc (0).
		/// </summary>
		InitPcDataSucc,
		InitWithAppearanceInfo,
		InitFromLS,
	}
}

public class UIInterfaceScript
{
	public enum ECallFunc
	{
		ShowMessageBoxState,
		CloseElement,
	}
}

public class NpcCollisionScript
{
	public enum ECallFunc
	{
		SetShadow,
	}
}

public enum eFadeType
{
	None,
	In,
	Out,
	WIn,
	WOut,
}

public enum ePVPMode
{
	PVP_NONE,
}

public enum eAvatarSpecialStateFlag
{
	PC_INVEN = 1,
}

public enum eFIRSTUSE_CON_TYPE
{
	/// <summary>
	/// The value is taken from the first-use condition, so both names give the same number.
	/// </summary>
	EXPIREATION_VEHICLE = cnFirstUseSysManager.eConditon.VehicleExpiration,
}

public enum cnFirstUseSys
{
	/// <summary>
	/// Each value is taken from cnFirstUseSysManager.eConditon, so these names and those conditions
	/// stay equal.
	/// </summary>
	NANO_TUNING = cnFirstUseSysManager.eConditon.TuneNano,
	NANO_1_TUNING = cnFirstUseSysManager.eConditon.ChoosePower,
	NANO_2_TUNING = cnFirstUseSysManager.eConditon.PassiveNanoSkill,
	NANO_3_TUNING = cnFirstUseSysManager.eConditon.NanoCollection,
	NANO_6_TUNING = cnFirstUseSysManager.eConditon.NanoBook,
	NANO_7_TUNING = cnFirstUseSysManager.eConditon.RecallPower,
	NANO_8_TUNING = cnFirstUseSysManager.eConditon.RevivePower,
}
