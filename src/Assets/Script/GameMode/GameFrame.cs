/*
 * Acts as the client's central frame. On wake it finds or creates a live object for each assigned
 * game-mode prefab, stores each mode's ReceiveEvent and ReceivePacket in tables indexed by MODE,
 * and fills a CF-indexed table of its own handlers that ReceiveEvent dispatches into. A coroutine
 * started first loads the server localization state from local.php on web players, from local.txt
 * over WWW, or from a file or edit-mode version, and sets a static flag when done. Each frame
 * Update advances the fade timer set by ReceiveFadeInOut, saves window-mode changes and drives the
 * first-use and help updates. It also sends a loading-complete packet each time the loader turns
 * ready, and in the main game it tracks idle input to trigger garbage collection and an inactivity
 * exit. The avatar-dependent checks in Update only take effect after SetAvatar has cached the
 * avatar's components, since those fields start null.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System;
using System.IO;
using System.Threading;
using jsonTest;

/*
 * 게임프레임 클레스
 */
public partial class GameFrame : MonoBehaviour
{
	public const int MAX_LEVEL = 120;

	/// <summary>
	/// Shared PVP state, starting at PVP_NONE; it is static, so it is not reset per instance.
	/// </summary>
	public static ePVPMode iPVPMode = ePVPMode.PVP_NONE;

	public int				iExitType = 0;		// 로그인사용 well~ exit 와 연계되있음

	// 실제 수치
	public  static ulong		uiServerTime;
	/// <summary>
	/// The server time and the local ClientTime reading taken at the same moment; ServerTime uses
	/// this pair to extrapolate the server clock.
	/// </summary>
	public	static ulong		uiClientTime;

	/// <summary>
	/// Assigned at the end of Awake, after every dispatch table is filled.
	/// </summary>
	public static GameFrame	myGameFrame;
	/// <summary>
	/// Read in Update; together with the mode check it decides whether a fullscreen/window mismatch
	/// gets written back to the graphic options.
	/// </summary>
	public static bool		bSaveResolution = false;

	// 모든 게임 모드들
	public GameObject LoginMode;
	public GameObject CharacterSelection;
	public GameObject CharacterCreation;
	public GameObject NameCreation;
	public GameObject MainGame;
	public GameObject UserEquip;
	public GameObject Mission;
	public GameObject Vendor;
	public GameObject Pc2Pc;
	public GameObject NpcIcon;
	public GameObject Bank;
	public GameObject Option;
	public GameObject Launcher;
	public GameObject Resurrect;
	public GameObject WorldMap;
	public GameObject RaceMode;
	public GameObject RaceRankMode;
	public GameObject Email;
	public GameObject Transportation;
	public GameObject Guide;
	public GameObject DexterScene;
	public GameObject NanoFreeTuning;
	public GameObject QuitMenu;
	public GameObject Upsell;
	public GameObject Combi;
	public GameObject ServerSelection;
	public GameObject Cashmall;
	public GameObject UserStore;
	public GameObject Enchant;
	public GameObject Rule;
	public GameObject FirstUse;
	/// <summary>
	/// Taken from the FirstUse object in Awake; Update only calls it outside the login and
	/// character setup modes.
	/// </summary>
	public cnGuiFirstUse guiFirstUse;

	public Texture CombatTexture;

	public Texture LoadTexture;
	public Texture BackTexture;
	public Texture WhiteTexture;

	private cnOwnAvatarStatus		myowstatus;
	private cnAvatarStatus			myavstatus;
	private Status					mystatus;
	private cnAvatarThirdPersonMove	mymove;
	private NanoContainer			nanoContainer;
	private cnAvatarAnimation		myani;
	private Transform				myuser;

	/// <summary>
	/// Fade progress, moved between roughly 0 and 1 by Update at twice the frame time, with a
	/// starting value set by ReceiveFadeInOut.
	/// </summary>
	private float	fFadeTimer = 0.0f;
	private eFadeType FadeType	= eFadeType.None;

	/// <summary>
	/// Compared against the live mode objects in GameModes, not the prefabs, when Update decides
	/// whether the main game is showing.
	/// </summary>
	private GameObject CurrentMode	= null;
	private GameObject LinkGameMode	= null;
	private int iCurMode	  = -1;
	private int	iLinkMode	  = -1;

	/// <summary>
	/// Written and read through the CF_SETSERIALKEY, CF_SETSERVERPORTNUM and matching getter
	/// handlers registered in Awake.
	/// </summary>
	private long	iSerialKey		= 0;
	private int		iServerPortNum	= 0;

	private string strID;

	// NPC Loading 정보
	public bool Loading = false;

	// 도움말 GUI
	private bool bHelpKeyDown = false;
	public cnHelpMode helpMode;
	/// <summary>
	/// While true, Update calls helpMode.UpdateHelp each frame instead of checking the guide key.
	/// </summary>
	public static bool bHelp = false;
	public static bool bNanoUp = false;
	public static int	iMaxNano = 0;
	private bool bTradeComnfirmCancel = false;

	// 타임 아웃
	public float fMaxCombatTime = 5.0f;	// 전투중 최대 입력 지연 시간
	private float _NoInputTimeOut = 900.0f;	// 기본 입력 최대 지연 시간
	private float fNoInputTime = 0.0f;	// 입력 지연 시간 갱신
	private float fGabageTime = 350.0f;	// 가배지컬렉션 시간
	private float fTime = 0.0f;
	/// <summary>
	/// Set once the inactivity exit packet is sent, so the packet and the message box go out only
	/// once.
	/// </summary>
	private bool bTimeOut = false;

	//========================================================================
	public static bool bHack = false;

	public static ulong enterTime = 0;

	public static long localTime = 0;
	private static bool bSetLocalState = false; // 로컬 서버 적용 완료 체크

	public GameObject SoundObj;
	public Texture vExpireTex;

	public static ulong ClientTime
	{
		get
		{
			DateTime utcTime = DateTime.UtcNow;
			TimeSpan sinceTime;
			// The epoch has no DateTimeKind, but subtraction works on ticks alone, so the result
			// counts milliseconds since 1970-01-01 in UTC.
			DateTime unixAge = new System.DateTime(1970, 1, 1);
			sinceTime = utcTime - unixAge; 
			return (ulong)sinceTime.TotalMilliseconds;
		}
	}

	public static ulong ServerTime
	{
		get
		{
			// Adds the local time elapsed since the last sync to the synced server time: with
			// uiServerTime 1,000,000, uiClientTime 400,000 and ClientTime 400,250, it returns
			// 1,000,250.
			return uiServerTime + ( ClientTime - uiClientTime );
		}
	}

	//------------------------------------------------------------------------

	private cnGUINanocom pGUINanocom;		// 피곤도 조절 

	//------------------------------------------------------------------------

	public static string OwnName = "GameFrame";

	/// <summary>
	/// Indexed by MODE. Awake replaces each assigned prefab with its live scene instance, and
	/// unassigned slots stay null.
	/// </summary>
	private GameObject[]			GameModes		= new GameObject[31];
	/// <summary>
	/// Per-mode event handlers, bound in Awake to each mode script's ReceiveEvent at the same MODE
	/// index.
	/// </summary>
	private ManagerFunc[]			arrayModeCallFunc		= new ManagerFunc[31] ;
	/// <summary>
	/// Per-mode packet handlers, bound to each mode script's ReceivePacket.
	/// </summary>
	private ManagerFunc[]			arrayReceiveCallFunc	= new ManagerFunc[31] ;
	/// <summary>
	/// Indexed by CF. ReceiveEvent calls the slot at the event's FuncNumber, so a CF value with no
	/// registration here holds null.
	/// </summary>
	private ManagerFunc[]			arrayCallFunc			= new ManagerFunc[29];

	/// 업셀렁 : 업셀렁 정보 날아 왔을대 footmain 축 정보 셋팅. 그리고 하나씩 트리거 발동해서 출력
	private bool bVehicleExpirationFirstuse = false;

	private void Awake( )
	{
		// Unity runs a coroutine synchronously up to its first yield, so if LoadSetLocalState
		// succeeds, bSetLocalState is already true before the loop below.
		StartCoroutine(SetLocalState());

		int iTryCount = 0;
		// If the flag is still false, this sleeps the main thread for one second and then leaves,
		// because iTryCount is above zero after the first increment; the coroutine continues on
		// later frames and sets the flag itself.
		while (bSetLocalState == false)
		{
			++iTryCount;
			Thread.Sleep(1000);
			if (iTryCount > 0)
				break;
		}

		// Gives this object the name held in the static OwnName.
		transform.name = OwnName;

		// Each handler is stored at its CF index so ReceiveEvent can dispatch by the event's
		// FuncNumber.
		arrayCallFunc[(int)CF.CF_CREATEGAMEMODE] = new ManagerFunc(CreateGameMode);
		arrayCallFunc[(int)CF.CF_CHANGEGAMEMODE] = new ManagerFunc(ChangeGameMode);
		arrayCallFunc[(int)CF.CF_GETCURRENTMODE] = new ManagerFunc(GetCurrentMode);
		arrayCallFunc[(int)CF.CF_SENDTOELEMENT]  = new ManagerFunc(SendToElement);
		arrayCallFunc[(int)CF.CF_SENDTOMODE]	 = new ManagerFunc(SendToMode);
		arrayCallFunc[(int)CF.CF_RECEIVEPACKET]	 = new ManagerFunc(ReceivePacket);
		arrayCallFunc[(int)CF.CF_SETID]			 = new ManagerFunc(SetId);
		arrayCallFunc[(int)CF.CF_SETSERIALKEY]	 = new ManagerFunc(SetSerialKey);
		arrayCallFunc[(int)CF.CF_SETSERVERPORTNUM] = new ManagerFunc(SetServerPortNum);
		arrayCallFunc[(int)CF.CF_GETID]			 = new ManagerFunc(GetId);
		arrayCallFunc[(int)CF.CF_GETSERIALKEY]	 = new ManagerFunc(GetSerialKey);
		arrayCallFunc[(int)CF.CF_GETSERVERPORTNUM] = new ManagerFunc(GetServerPortNum);
		arrayCallFunc[(int)CF.CF_LOADSCREEN]	 = new ManagerFunc(LoadScreen);
		arrayCallFunc[(int)CF.CF_SETCOMBATMODE]	 = new ManagerFunc(ReceiveSetCombatMode);
		arrayCallFunc[(int)CF.CF_SETAVATAR]		 = new ManagerFunc(SetAvatar);
		arrayCallFunc[(int)CF.CF_FADEINOUT]	 = new ManagerFunc(ReceiveFadeInOut);
		arrayCallFunc[(int)CF.CF_ADDFIRSTUSE] = new ManagerFunc(ReceiveAddFirstUse);
		arrayCallFunc[(int)CF.CF_CLEARFIRSTUSE] = new ManagerFunc(ReceiveClearFirstUse);
		arrayCallFunc[(int)CF.CF_GAMEGUIDEPRESSED] = new ManagerFunc( ReceiveGameGuidePressed );
		arrayCallFunc[(int)CF.CF_INIHELPMODE] = new ManagerFunc( ReceiveInitHelp );
		arrayCallFunc[(int)CF.CF_DISABLE_HELPMODE] = new ManagerFunc( ReceiveDisableHelp );
		arrayCallFunc[(int)CF.CF_INIHELPMODE2] = new ManagerFunc( ReceiveInitHelp2 );
		arrayCallFunc[(int)CF.CF_INIHELPMODE3] = new ManagerFunc( ReceiveInitHelp3 );
		arrayCallFunc[(int)CF.CF_GETHELPONOFF] = new ManagerFunc( ReceiveGetHelpOnOff );
		arrayCallFunc[(int)CF.CF_CLOSEFIRSTUSECOMPUTRESS] = new ManagerFunc( RecieveCloseFirstUseComputress );
		arrayCallFunc[(int)CF.CF_NANOUP] = new ManagerFunc( RecieveNanoUP );
		arrayCallFunc[(int)CF.CF_SENDTOELEMENT_CALLFUNC] = new ManagerFunc(ReceiveSendToElementCallFunc);
		arrayCallFunc[(int)CF.CF_GET_EXIT_TYPE] = new ManagerFunc(RecieveGetExitType);
		arrayCallFunc[(int)CF.CF_SET_EXIT_TYPE] = new ManagerFunc(RecieveSetExitType);

		// Fields left unassigned in the inspector leave their slot null, and the resolve loop and
		// the binding blocks below skip them.
		GameModes[(int)MODE.MAINGAME]		 = MainGame;
		GameModes[(int)MODE.LOGIN]			 = LoginMode;
		GameModes[(int)MODE.CHARSELECTION] = CharacterSelection;
		GameModes[(int)MODE.CREATION]		 = CharacterCreation;
		GameModes[(int)MODE.NAMECREATION] = NameCreation;
		GameModes[(int)MODE.EQUIP]			 = UserEquip;
		GameModes[(int)MODE.MISSION]		 = Mission;
		GameModes[(int)MODE.VENDOR]			 = Vendor;
		GameModes[(int)MODE.PC2PC]			 = Pc2Pc;
		GameModes[(int)MODE.NPCICON]		 = NpcIcon;
		GameModes[(int)MODE.BANK]			 = Bank;
		GameModes[(int)MODE.OPTION]		 = Option;
		GameModes[(int)MODE.LAUNCHER]	 = Launcher;
		GameModes[(int)MODE.RESURRECT] = Resurrect;
		GameModes[(int)MODE.RACEMODE] = RaceMode;
		GameModes[(int)MODE.RACERANKMODE] = RaceRankMode;
		GameModes[(int)MODE.EMAIL] = Email;
		GameModes[(int)MODE.TRANSPORTATION] = Transportation;
		GameModes[(int)MODE.GUIDE] = Guide;
		GameModes[(int)MODE.WORLDMAP] = WorldMap;
		GameModes[(int)MODE.DEXTERSCENE] = DexterScene;
		GameModes[(int)MODE.NANOFREETUNING] = NanoFreeTuning;
		GameModes[(int)MODE.QUITMENU] = QuitMenu;
		GameModes[(int)MODE.UPSELL] = Upsell;
		GameModes[(int)MODE.COMBI] = Combi;
		GameModes[(int)MODE.SERVERSELECTION] = ServerSelection;
		GameModes[(int)MODE.CASHMALL] = Cashmall;
		GameModes[(int)MODE.USERSTORE] = UserStore;
		GameModes[(int)MODE.ENCHANT] = Enchant;
		GameModes[(int)MODE.RULE] = Rule;

		for( int i = 0; i < (int)MODE.MODE_COUNT; ++i )
		{
			if(	GameModes[i] != null )
			{
				// Reuses an object already in the scene that has the prefab's name and only
				// instantiates when none exists, so a mode placed in the scene is not duplicated.
				GameObject pModeObject = GameObject.Find(GameModes[i].name);
				if( pModeObject == null )
				{
					pModeObject = (GameObject)Instantiate( GameModes[i] );
				}
				GameModes[i] = pModeObject;
			}
		}

		// FirstUse is resolved the same way, and the field then points at the live instance.
		if(	FirstUse != null )
		{
			GameObject pFirstUse = GameObject.Find( FirstUse.name );
			if( pFirstUse == null )
			{
				pFirstUse = (GameObject)Instantiate( FirstUse );
			}
			FirstUse = pFirstUse;
		}

		// Each block requires the mode object to carry the named script, because the GetComponent
		// result is used without a null check.
		if(GameModes[(int)MODE.MAINGAME])
		{
			cnMainGame mainscript	= GameModes[(int)MODE.MAINGAME].GetComponent(typeof(cnMainGame)) as cnMainGame;
			arrayModeCallFunc[(int)MODE.MAINGAME]	 = mainscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.MAINGAME] = mainscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.LOGIN])
		{
			CnLoginMode loginscript	= GameModes[(int)MODE.LOGIN].GetComponent(typeof(CnLoginMode)) as CnLoginMode;
			arrayModeCallFunc[(int)MODE.LOGIN]		= loginscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.LOGIN]	= loginscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.CHARSELECTION])
		{
			CnCharSelectionMode charscscript  = GameModes[(int)MODE.CHARSELECTION].GetComponent(typeof(CnCharSelectionMode)) as CnCharSelectionMode;
			arrayModeCallFunc[(int)MODE.CHARSELECTION]		= charscscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.CHARSELECTION]	= charscscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.CREATION])
		{
			CnCharCreationMode charcrecript  = GameModes[(int)MODE.CREATION].GetComponent(typeof(CnCharCreationMode)) as CnCharCreationMode;
			arrayModeCallFunc[(int)MODE.CREATION]	   = charcrecript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.CREATION] = charcrecript.ReceivePacket;
		}

		if(GameModes[(int)MODE.NAMECREATION])
		{
			CnCharNameCreationMode charncrecript  = GameModes[(int)MODE.NAMECREATION].GetComponent(typeof(CnCharNameCreationMode)) as CnCharNameCreationMode;
			arrayModeCallFunc[(int)MODE.NAMECREATION]		= charncrecript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.NAMECREATION]	= charncrecript.ReceivePacket;
		}

		if(GameModes[(int)MODE.EQUIP])
		{
			CnEquip equipscript  = GameModes[(int)MODE.EQUIP].GetComponent(typeof(CnEquip)) as CnEquip;
			arrayModeCallFunc[(int)MODE.EQUIP]		= equipscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.EQUIP]	= equipscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.MISSION])
		{
			cnMissionJournal mjscript  = GameModes[(int)MODE.MISSION].GetComponent(typeof(cnMissionJournal)) as cnMissionJournal;
			arrayModeCallFunc[(int)MODE.MISSION]     = mjscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.MISSION]	 = mjscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.VENDOR])
		{
			cnVendor Venscript  = GameModes[(int)MODE.VENDOR].GetComponent(typeof(cnVendor)) as cnVendor;
			arrayModeCallFunc[(int)MODE.VENDOR]		 = Venscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.VENDOR]	 = Venscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.PC2PC])
		{
			cnTrade Tradescript  = GameModes[(int)MODE.PC2PC].GetComponent(typeof(cnTrade)) as cnTrade;
			arrayModeCallFunc[(int)MODE.PC2PC]		= Tradescript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.PC2PC]	= Tradescript.ReceivePacket;
		}

		if(GameModes[(int)MODE.NPCICON])
		{
			NpcIconMode Npcscript  = GameModes[(int)MODE.NPCICON].GetComponent(typeof(NpcIconMode)) as NpcIconMode;
			arrayModeCallFunc[(int)MODE.NPCICON]		= Npcscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.NPCICON]	= Npcscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.BANK])
		{
			cnBank Bankscript  = GameModes[(int)MODE.BANK].GetComponent(typeof(cnBank)) as cnBank;
			arrayModeCallFunc[(int)MODE.BANK]		= Bankscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.BANK]	= Bankscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.OPTION])
		{
			cnOptionMode Optionscript  = GameModes[(int)MODE.OPTION].GetComponent(typeof(cnOptionMode)) as cnOptionMode;
			arrayModeCallFunc[(int)MODE.OPTION]		= Optionscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.OPTION]	= Optionscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.LAUNCHER])
		{
			cnLauncher Launcherscript  = GameModes[(int)MODE.LAUNCHER].GetComponent(typeof(cnLauncher)) as cnLauncher;
			arrayModeCallFunc[(int)MODE.LAUNCHER]	 = Launcherscript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.LAUNCHER] = Launcherscript.ReceivePacket;
		}

		if(GameModes[(int)MODE.RESURRECT])
		{
			ResurrectMode ResurrectScript  = GameModes[(int)MODE.RESURRECT].GetComponent(typeof(ResurrectMode)) as ResurrectMode;
			arrayModeCallFunc[(int)MODE.RESURRECT]	 = ResurrectScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.RESURRECT] = ResurrectScript.ReceivePacket;
		}

		if(GameModes[(int)MODE.RACEMODE])
		{
			cnRaceMode RaceModeScript  = GameModes[(int)MODE.RACEMODE].GetComponent(typeof(cnRaceMode)) as cnRaceMode;
			arrayModeCallFunc[(int)MODE.RACEMODE]	 = RaceModeScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.RACEMODE] = RaceModeScript.ReceivePacket;
		}

		if(GameModes[(int)MODE.RACERANKMODE])
		{
			cnRaceRankMode RaceRankModeScript  = GameModes[(int)MODE.RACERANKMODE].GetComponent(typeof(cnRaceRankMode)) as cnRaceRankMode;
			arrayModeCallFunc[(int)MODE.RACERANKMODE]	 = RaceRankModeScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.RACERANKMODE] = RaceRankModeScript.ReceivePacket;
		}
		
		if(GameModes[(int)MODE.EMAIL])
		{
			EmailMode EmailScript  = GameModes[(int)MODE.EMAIL].GetComponent(typeof(EmailMode)) as EmailMode;
			arrayModeCallFunc[(int)MODE.EMAIL]	 = EmailScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.EMAIL] = EmailScript.ReceivePacket;
		}

		if(GameModes[(int)MODE.TRANSPORTATION])
		{
			cnTrans TransScript  = GameModes[(int)MODE.TRANSPORTATION].GetComponent(typeof(cnTrans)) as cnTrans;
			arrayModeCallFunc[(int)MODE.TRANSPORTATION]	 = TransScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.TRANSPORTATION] = TransScript.ReceivePacket;
		}

		if(GameModes[(int)MODE.GUIDE])
		{
			cnGuideMode GuideScript  = GameModes[(int)MODE.GUIDE].GetComponent(typeof(cnGuideMode)) as cnGuideMode;
			arrayModeCallFunc[(int)MODE.GUIDE]	 = GuideScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.GUIDE] = GuideScript.ReceivePacket;
		}

		if(GameModes[(int)MODE.WORLDMAP])
		{
			WorldMapMode WorldMapScript  = GameModes[(int)MODE.WORLDMAP].GetComponent(typeof(WorldMapMode)) as WorldMapMode;
			arrayModeCallFunc[(int)MODE.WORLDMAP]	 = WorldMapScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.WORLDMAP] = WorldMapScript.ReceivePacket;
		}

		if(GameModes[(int)MODE.DEXTERSCENE])
		{
			cnDexterShipEventScene DexterSceneMode  = GameModes[(int)MODE.DEXTERSCENE].GetComponent(typeof(cnDexterShipEventScene)) as cnDexterShipEventScene;
			arrayModeCallFunc[(int)MODE.DEXTERSCENE]	 = DexterSceneMode.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.DEXTERSCENE] = DexterSceneMode.ReceivePacket;
		}

		if( GameModes[(int)MODE.NANOFREETUNING] )
		{
			NanoFreeTuningMode NanoFreeTuningScript  = GameModes[(int)MODE.NANOFREETUNING].GetComponent(typeof(NanoFreeTuningMode)) as NanoFreeTuningMode;
			arrayModeCallFunc[(int)MODE.NANOFREETUNING]	 = NanoFreeTuningScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.NANOFREETUNING] = NanoFreeTuningScript.ReceivePacket;
		}

		if( GameModes[(int)MODE.QUITMENU] )
		{
			cnQuit QuitScript  = GameModes[(int)MODE.QUITMENU].GetComponent(typeof(cnQuit)) as cnQuit;
			arrayModeCallFunc[(int)MODE.QUITMENU]	 = QuitScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.QUITMENU] = QuitScript.ReceivePacket;
		}

		if( GameModes[(int)MODE.UPSELL] )
		{
			cnUpsell UpsellScript  = GameModes[(int)MODE.UPSELL].GetComponent(typeof(cnUpsell)) as cnUpsell;
			arrayModeCallFunc[(int)MODE.UPSELL]	 = UpsellScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.UPSELL] = UpsellScript.ReceivePacket;
		}

		if( GameModes[(int)MODE.COMBI] )
		{
			cnCombiMode CombiScript  = GameModes[(int)MODE.COMBI].GetComponent(typeof(cnCombiMode)) as cnCombiMode;
			arrayModeCallFunc[(int)MODE.COMBI]	 = CombiScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.COMBI] = CombiScript.ReceivePacket;
		}

		if( GameModes[(int)MODE.SERVERSELECTION] )
		{
			CnServerSelectionMode ServerSelectionScript  = GameModes[(int)MODE.SERVERSELECTION].GetComponent(typeof(CnServerSelectionMode)) as CnServerSelectionMode;
			arrayModeCallFunc[(int)MODE.SERVERSELECTION]	 = ServerSelectionScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.SERVERSELECTION] = ServerSelectionScript.ReceivePacket;
		}

		if( GameModes[(int)MODE.CASHMALL] )
		{
			// Only logs; the binding below follows the same pattern as the other modes.
			Logger.Log( "CashMallEvent in GameFrame" );

			cnCashmallMode CashmallScript  = GameModes[(int)MODE.CASHMALL].GetComponent(typeof(cnCashmallMode)) as cnCashmallMode;
			arrayModeCallFunc[(int)MODE.CASHMALL]	 = CashmallScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.CASHMALL] = CashmallScript.ReceivePacket;

		}

		if( GameModes[(int)MODE.USERSTORE] )
		{
			cnStore UserStoreScript  = GameModes[(int)MODE.USERSTORE].GetComponent(typeof(cnStore)) as cnStore;
			arrayModeCallFunc[(int)MODE.USERSTORE]	 = UserStoreScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.USERSTORE] = UserStoreScript.ReceivePacket;
		}

		if( GameModes[(int)MODE.ENCHANT] )
		{
			cnEnchantMode EnchantScript  = GameModes[(int)MODE.ENCHANT].GetComponent(typeof(cnEnchantMode)) as cnEnchantMode;
			arrayModeCallFunc[(int)MODE.ENCHANT]	 = EnchantScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.ENCHANT] = EnchantScript.ReceivePacket;
		}

		if( GameModes[(int)MODE.RULE] )
		{
			cnRule RuleScript  = GameModes[(int)MODE.RULE].GetComponent(typeof(cnRule)) as cnRule;
			arrayModeCallFunc[(int)MODE.RULE]	 = RuleScript.ReceiveEvent;
			arrayReceiveCallFunc[(int)MODE.RULE] = RuleScript.ReceivePacket;
		}

		if(	FirstUse != null )
		{
			guiFirstUse	= FirstUse.GetComponent(typeof(cnGuiFirstUse)) as cnGuiFirstUse;
		}

		// Published only after all tables are filled and the mode objects exist.
		myGameFrame = this;
		RegisterEvents();
		// Finds the first cnGUINanocom in the scene; the field is null if none exists.
		pGUINanocom = FindObjectOfType( typeof( cnGUINanocom) ) as cnGUINanocom;
	}

	//--------------------- Method StartSetLocalState ---------------------
	// Desc : 24.10.13 서버 이전 동시 패치 기능을 넣기 위해 서버 로컬 상태 적용 기능 적용
	// S -----------------------------------------------------------------
	IEnumerator SetLocalState()
	{
		// .php 로컬라이즈에서 반환 성공
		if (LoadSetLocalState())
		{
			// The local.php path succeeded, so the local.txt and edit-mode loading below is
			// skipped.
			bSetLocalState = true;
			yield break;
		}

		byte[] arrPostData = null;
		byte[] arrLocalState = null;

		// Backslashes are turned into forward slashes so the path works as a request URL.
		string localpath = AssetLoader.APP_DIRECTORY + "/" + "local.txt";
		localpath = localpath.Replace("\\", "/");

		// 로컬라이즈 정보 받기
		if (AssetLoader.UseWWW())
		{
			WWW www = null;

			// Counts attempts. The loop ends on the first error-free response, or after an error
			// once the count exceeds MAXTRYCOUNT.
			int i = 0;
			while (true)
			{
				++i;

				if (RequestHttpComm.RestClients[(int)flag_send_type.send_localtext].SendRequest(localpath, arrPostData, out www))
				{
					// Yields one frame at a time until the request finishes, so the main thread is
					// not blocked while waiting.
					while (www.isDone == false)
						yield return null;
					if (www.error != null)
					{
						Debug.LogError("www3 has error : " + www.error);
						if (i > MAXTRYCOUNT)
						{
							Debug.LogError("Loading : well...!");
							Thread.Sleep(500);
							break;
						}
					}
					else      //Success
						break;
				}
				else
				{
					Debug.LogError("www3 has error : " + (www == null ? "not sent" : www.error));
					if (i > MAXTRYCOUNT)
					{
						Debug.LogError("Loading : well...!");
						Thread.Sleep(500);
						break;
					}
				}
			}

			// www is only null when no request object was ever produced. A request that ended in
			// error still has www set, and its data is used below.
			if (www != null)
			{
				// With DxnVersion 3 the body is decrypted before parsing; otherwise the raw bytes
				// are passed on.
				if (AssetLoader.DxnVersion == 3)
					DongLoader.Decrypt(www.data, 0, out arrLocalState);
				else
					arrLocalState = www.data;
			}
			else
			{
				// 여기가 실행되면 local.txt를 호출하지 않는 경우로
				// local.php를 호출 성공했으나 데이터포맷이 잘못된 것으로 간주함

				// local.php를 쏴서 반환이 실패하면 여기서 local.txt를 부르지 않음
				Debug.LogWarning("local.php data copy fail.");
			}
		}
		else			// EditMode
		{
			string version;

			if (File.Exists(localpath))
			{
				try
				{
					// Only the first line of the file is used. Each char is cast to a byte, which
					// keeps just its low 8 bits.
					StreamReader sr = new StreamReader(localpath);
					version = sr.ReadLine();
					sr.Close();
					arrLocalState = new byte[version.Length];
					for (int i = 0; i < version.Length; ++i)
						arrLocalState[i] = (byte)version[i];
				}
				catch (System.Exception e)
				{
					Debug.LogWarning(e.Message);
					// When reading fails, a fixed five-byte fallback version is used so parsing
					// can still run.
					arrLocalState = new byte[5];				//5byte
					arrLocalState[0] = (byte)'1';            //   1
					arrLocalState[1] = (byte)'.';            //	 1
					arrLocalState[2] = (byte)'1';            //   1
					arrLocalState[3] = (byte)'.';            //   1
					arrLocalState[4] = (byte)'1';            //   1
				}
			}
			else
			{
				// With no local.txt, the edit-mode version number is turned into a string and
				// converted the same way, one byte per char.
				version = localized.ParseEditModeVersion().ToString();
				arrLocalState = new byte[version.Length];
				for (int i = 0; i < version.Length; ++i)
					arrLocalState[i] = (byte)version[i];
			}
		}

		// The parser matches the same DxnVersion check used for decryption above, so the V3 parser
		// receives decrypted bytes.
		if (AssetLoader.DxnVersion == 3)		// Thread 로 만듬
			CryptoDataParser.ParseLocalTextSetSereverStateV3(arrLocalState);
		else
			CryptoDataParser.ParseLocalTextSetSereverStateV2(arrLocalState);

		// Set only after parsing, so anything waiting on bSetLocalState sees a state that is
		// already applied.
		bSetLocalState = true;
		yield return null;
	}


	//functions--------------------------------------------------
	bool LoadSetLocalState()
	{
		string localpath;

		// Only the Windows and OSX web players fetch local.php. Other platforms return false, so
		// the coroutine falls back to local.txt.
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			localpath = "local.php";
		}
		else
		{
			// Outside WWW mode, editor mode is switched on before returning, which the edit-mode
			// file branch then relies on.
			if (!AssetLoader.UseWWW())
			{
				localized.SetEditerMode();
			}
			return false;
		}

		Logger.Log("Connecting to " + localpath);

		// The request is checked without yielding. Each retry creates a new WWW, and the loop
		// stops after the sixth retry.
		WWW www = new WWW(localpath);

		int iRetry = 0;
		while (www.error != null)
		{
			iRetry++;
			www = new WWW(localpath);

			if (iRetry > 5)
			{
				break;
			}
		}

		// An empty reply returns false, so the caller goes on to load local.txt instead.
		if (www.data.Length == 0)
		{
			Logger.LogError("local.php has a zero length.  Using default login server info");
			return false;
		}

		Logger.Log("local data " + www.data);

		// The raw reply bytes are handed to localized as the server state, and true tells the
		// coroutine to stop there.
		localized.SetLocalState(www.data);
		return true;
	}
	// E ------------------------------------------------------

	/*
	 * 이 클레스의 함수를 실행한다.(이벤트 처리.)
	 */
	public void ReceiveEvent( cnEvent myevent )
	{
		// FuncNumber indexes the CF table filled in Awake. The chosen handler receives the whole
		// event and reads its own arguments from it.
		arrayCallFunc[myevent.FuncNumber](myevent);
	}

	void Start()
	{
		// Started here rather than in Awake, so every mode object and table already exists when it
		// runs.
		StartCoroutine(LoadEffect());
	}

	public static void DongReady()
	{
		// Clears the static ready flag that IsReadyForPlay reports.
		bDongReadySucc = false;
	}

	public static bool IsReadyForPlay()
	{
		return bDongReadySucc;
	}

	/// <summary>
	/// Per-instance edge flag: false until the first ready frame, so the loading-complete packet
	/// goes out once per change from not ready to ready.
	/// </summary>
	private bool bDongReady = false;
	private static bool bDongReadySucc = false;
	/*
	 * 매 함수 실행시 마다 작동하는 명령어 ( 권장하지 않음. )
	 */
	void Update( )
	{
		// Game conditions are refreshed before any per-frame logic below reads them.
		GameCondition.UpdateGameCondition();

		switch(FadeType)
		{
			// Fade-in counts down from 1 at twice the frame time. With frames of 0.1 s it goes
			// 0.8, 0.6, …, 0.0, and at -0.2 on the sixth frame the fade ends.
			case eFadeType.In :
				fFadeTimer -= Time.deltaTime*2;
				if(fFadeTimer < 0.0f)
				{
					FadeType = eFadeType.None;
				}
			break;
			case eFadeType.Out:
				// Fade-out counts up from 0 and ends once the value passes 1.
				fFadeTimer += Time.deltaTime*2;
				if(fFadeTimer > 1.0f)
				{
					FadeType = eFadeType.None;
				}
			break;
			case eFadeType.WIn:
				fFadeTimer -= Time.deltaTime*2;
				if(fFadeTimer < 0.0f)
				{
					FadeType = eFadeType.None;
				}
			break;
			case eFadeType.WOut:
				fFadeTimer += Time.deltaTime*2;
				if(fFadeTimer > 1.0f)
				{
					FadeType = eFadeType.None;
				}
			break;
		}
	
		// 윈도우 모드 설정 저장
		if( cnOption.graphicOption.bWindow == Screen.fullScreen && iCurMode != (int)MODE.OPTION && bSaveResolution == true )
		{
			cnOption.graphicOption.SetResolution( Screen.width, Screen.height, !Screen.fullScreen );
			cnOption.graphicOption.Save();
		}

		// F9 toggles fullscreen, which the check above then stores on the next frame.
		if( Input.GetKeyDown( KeyCode.F9 ) )
		{
			cnOption.ToggleScreen();
		}

		// 탈것이 없으면 삭제해주는 부분
		if( myani && myavstatus && myani.iVehicle == 0 && myavstatus.VehicleObj )
		{
			Destroy( myavstatus.VehicleObj );
		}

		// 첫사용 시스템
		if( guiFirstUse != null )
		{
			// First-use prompts are held back during login, character selection, creation, naming
			// and the Dexter scene, and until the loader is ready.
			if( iCurMode != (int)MODE.LOGIN &&
				iCurMode != (int)MODE.CHARSELECTION &&
				iCurMode != (int)MODE.CREATION &&
				iCurMode != (int)MODE.NAMECREATION &&
				iCurMode != (int)MODE.DEXTERSCENE &&
				DongLoader.IsReadyForPlay() )
			{
				guiFirstUse.UpdateFirstUse();
			}
		}

		// 강제 입력 도움말
		// 도움말 갱신
		if(bHelp)
		{
			helpMode.UpdateHelp();
		}
		// 도움말 진입
		else if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.GAMEGUIDE))
		{
			OnGuide();
		}

		if( DongLoader.IsReadyForPlay() )
		{
			// On the first ready frame, tells the server that loading is done and notifies the
			// nano container if an avatar has been set.
			if( bDongReady == false )
			{
				// 게임 로딩 완료 전송
				sP_CL2FE_REQ_PC_LOADING_COMPLETE packet = new sP_CL2FE_REQ_PC_LOADING_COMPLETE();
				packet.iPC_ID = 0;
				cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_LOADING_COMPLETE)), (int)EGameToServerLogin.REQ_PC_LOADING_COMPLETE, packet);

				Logger.LogWarning("@@ SEND sP_CL2FE_REQ_PC_LOADING_COMPLETE  ");

				if( nanoContainer )
				{
					nanoContainer.MapLoadComplet();
				}
			}

			bDongReady = true;
			/// 업셀렁 : 업셀렁 정보 받아 와서 footmain 트리거 하나씩 발동하는 부분
			if(bVehicleExpirationFirstuse == true)
			{
				cnFirstUseSysManager.CheckCondition((int)eFIRSTUSE_CON_TYPE.EXPIREATION_VEHICLE);
				bVehicleExpirationFirstuse = false;
			}	
		}
		else
		{
			// When the loader is not ready, both ready flags are cleared, so the next ready frame
			// sends the loading-complete packet again.
			bDongReady = false;
			bDongReadySucc = false;
		}

		if( GameModes[(int)MODE.MAINGAME] != null)
		{
			
			// Idle tracking runs only while the main game is the current or linked mode and the
			// user store is not current.
			if( (CurrentMode == GameModes[(int)MODE.MAINGAME]||LinkGameMode == GameModes[(int)MODE.MAINGAME]) && CurrentMode != GameModes[(int)MODE.USERSTORE] )
			{
				if( IsReadyForPlay() == true )
				{
					// 입력값 체크
					if( ConfigurableInput.bInputUpdate == false )
					{
						// Idle time grows on every frame where no input was flagged.
						fNoInputTime += Time.deltaTime;
						
						// The garbage-collection threshold doubles after each collection: with the
						// default 350 s, collections happen at 350, 700 and 1400 s of idle time.
						// Input resets the idle time but not the threshold.
						if( fGabageTime < fNoInputTime )
						{
							fGabageTime += fGabageTime;
							DongLoader.GabageCollect();
						}
					}
					else
					{
						fNoInputTime = 0.0f;
					}

					// 타임 아웃 검사
					if( fNoInputTime > _NoInputTimeOut && bTimeOut == false )
					{
						// 로그 아웃 보내기 전에 타임아웃이라는걸 알려야 한다
						sP_CL2FE_REQ_PC_EXIT pkExitInfo = new sP_CL2FE_REQ_PC_EXIT();
						pkExitInfo.iID	 = mystatus.iID;
						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), (int)EGameToServerLogin.REQ_PC_EXIT, pkExitInfo);
						
						bTimeOut = true;

						cnSystemMessageManager.SendSystemMessageBox( gameObject, 151, "InputTimeOut" );
					}
					
					// 초기화
					ConfigurableInput.bInputUpdate = false;
				}
				else
				{
					// While not ready, the idle time and the collection threshold go back to their
					// starting values.
					fNoInputTime = 0.0f;
					fGabageTime = 350.0f;
				}
			}
		}

		if( Loading == true && IsReadyForPlay() == false )
		{
			// While NPC loading is marked and play is not ready, the cursor is unlocked.
			Screen.lockCursor = false;
		}
	}

	// 페이드인 아웃 수신
	private void ReceiveFadeInOut( cnEvent myevent )
	{
		// The first event argument picks the fade kind. Values outside the four cases below leave
		// the timer unchanged, and Update ignores them too.
		FadeType = (eFadeType)myevent[0];

		switch(FadeType)
		{
			case eFadeType.In :
			{
				// Fades in start fully covered at 1 and count down; fades out start at 0 and count
				// up.
				fFadeTimer = 1.0f;
			}
			break;
			case eFadeType.Out:
			{
				fFadeTimer = 0.0f;
			}
			break;
			case eFadeType.WIn:
			{
				fFadeTimer = 1.0f;
			}
			break;
			case eFadeType.WOut:
			{
				fFadeTimer = 0.0f;
			}
			break;
		}
	}

	// 플레이어 변경 체크
	private void SetAvatar( cnEvent myevent )
	{
		// The event's first argument must be the avatar's Transform. Each component lookup gives
		// null if that component is missing, and Update checks some of these references before
		// use.
		myuser	 = (Transform)myevent[0];
		mymove	 = myuser.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
		myowstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		myavstatus = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		mystatus =myuser.GetComponent(typeof(Status)) as Status;
		nanoContainer = myuser.GetComponent(typeof(NanoContainer)) as NanoContainer;
		myani = myuser.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
	}

	private void EnAbleComponent( GameObject pTarget, bool bEnable )
	{
		// Toggles the enabled flag of every Behaviour and then every Renderer on this object only;
		// children are handled by ActiveObjects.
		Component[] mycomponents = pTarget.GetComponents(typeof(Behaviour));
		foreach( Behaviour pBehaviour in mycomponents )
		{
			pBehaviour.enabled = bEnable;
		}
		mycomponents = pTarget.GetComponents(typeof(Renderer));
		foreach( Renderer pRenderer in mycomponents )
		{
			pRenderer.enabled = bEnable;
		}
	}

	private void ActiveObjects( GameObject pTarget, bool bActive )
	{
		EnAbleComponent(pTarget,bActive);
		// Applies the same toggle depth-first to every descendant, starting with the object
		// itself.
		Transform pParent = pTarget.transform;

		for(int i=0; i<pParent.GetChildCount(); ++i)
		{
			ActiveObjects(pParent.GetChild(i).gameObject,bActive);
		}
	}
}
