/*
 * Drives the character selection screen, from login data through to entering the game world. Other
 * components reach it through ReceiveEvent, which Awake wires to the five handlers listed in
 * FuncType. InitMode loads the login result and empties the four slots. Each character-info packet
 * fills one slot through SetCharacterInfo, and once the loaded count reaches the expected count
 * the avatars and buttons are built. Play then starts a chain of requests and replies: character
 * select, shard select, front-end enter, and finally a switch to game-play mode. All of these
 * steps share the slot array, the current index and the avatar objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class CnCharSelectionMode : MonoBehaviour
{
	/// <summary>
	/// One-based slot number of the last played character, taken from the login reply;
	/// SetCharacterInfo may reset it to 1.
	/// </summary>
	public int iLastPlayedSlotNum;
	/// <summary>
	/// Number of characters the login server reported; SetCharacterInfo compares the loaded count
	/// against it to know when every slot has arrived.
	/// </summary>
	public int iMaxCharacter;
	private string strID;
	/// <summary>
	/// Static, so other components can read the account's payment state; 0 limits creation to slots
	/// 1–2 and blocks payzone entry in Play.
	/// </summary>
	public static int iPaymentFlag;
	public static int iPayzoneFlag;
	public int iOpenBeta;
	/// <summary>
	/// Index into arrCharacterInfo of the shown character; -1 means not chosen yet and -2 means
	/// there are no characters to show.
	/// </summary>
	public int iCurCharacterIndex = -1;
	/// <summary>
	/// Count of non-empty slots loaded so far; raised by SetCharacterInfo and lowered by
	/// UpdateOnDelete.
	/// </summary>
	public int iCharsInArrCharacterInfo = 0;
	private CnGuiCharSelection guiSelection;
	private MusicController mc;
	private int iServerSelected;
	private int iServerPortSelected;
	public float fSpeed;
	private bool bWarpShard;
	public bool isTutorial;
	/// <summary>
	/// Holds the character whose name was rejected in Play, so that NameRejected can later send its
	/// slot, name-check state and UID.
	/// </summary>
	private sCharacterInfo tempInfo;
	public bool bPlayMovie;
	private cnMoviePlayer moviePlayer;
	/// <summary>
	/// Indexed by slot number minus one, so slot 1 is element 0; arrMyAvatars and the per-avatar
	/// GUI cameras use the same index.
	/// </summary>
	public sCharacterInfo[] arrCharacterInfo = new sCharacterInfo[4];
	/// <summary>
	/// Loops over both arrays use this bound, so it has to stay equal to their length of 4.
	/// </summary>
	public int MAX_CHARACTER = 4;
	public GameObject[] arrMyAvatars = new GameObject[4];
	
	/// <summary>
	/// The order of these values must match the array slots filled in Awake, because ReceiveEvent
	/// indexes the array by the event's function number.
	/// </summary>
	public enum FuncType
	{
		ReceivePacket = 0,
		InitMode,
		InitMode2,
		InitMode3,
		IncrementMaxChar,
		Max
	}
	public delegate void ManagerFunc( cnEvent myevent);	
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	
	public static string OwnName = "CharSelectionMode";
	
	/// <summary>
	/// Builds the dispatch table before any event can arrive; a function number outside 0–4 would
	/// index past the array in ReceiveEvent.
	/// </summary>
	void Awake()
	{
		// init function pair 
		arrayCallFunc[0] = this.ReceivePacket;
		arrayCallFunc[1] = this.InitMode;		
		arrayCallFunc[2] = this.InitMode2;
		arrayCallFunc[3] = this.InitMode3;
		arrayCallFunc[4] = this.IncrementMaxChar;
		
		fSpeed = 100.0f;

		// The music controller may be missing, so Update checks mc for null before every use.
		mc = FindObjectOfType(typeof(MusicController)) as MusicController;
	}
	
    public void ReceiveEvent( cnEvent myevent)
	{
		// call Target Function		
		arrayCallFunc[myevent.ElementFuncNumber](myevent);			
	}
	
	/// <summary>
	/// Each frame, ends the intro movie on any key press or when it finishes, then restarts the
	/// background music. It also calls ResetMusicOff whenever the GUI music toggle and the
	/// controller's volume disagree: toggle on with volume 0, or toggle off with volume above 0.
	/// </summary>
	void Update()
	{
        if(bPlayMovie )
        {
            if (Input.anyKeyDown)
            {
                bPlayMovie = false;
                GameObject.Destroy(moviePlayer.gameObject);

                cnEvent PlayMusic = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StartBGM);
                cnEvent.SendEvent(PlayMusic);
            }
            
            // Both checks run in the same frame, so a key press on the movie's final frame
            // destroys the player first and then still calls IsDone on it.
            if(moviePlayer.IsDone() )
            {
                bPlayMovie = false;
                GameObject.Destroy(moviePlayer.gameObject);
                
                cnEvent PlayMusic = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StartBGM);
                cnEvent.SendEvent(PlayMusic);
            }
        }
        if (guiSelection.bMusic)
        {
            if (mc != null && mc.GetMusicVolume() == 0)
            {
                
				guiSelection.ResetMusicOff(); 
				
            }
        }
        else
        {
            if (mc != null && mc.GetMusicVolume() != 0)
            {
				guiSelection.ResetMusicOff();
			}            
        }
    }
	
	/// <summary>
	/// Handles login-server and front-end packets for this screen; element 0 of the event is the
	/// socket data. Most handled cases set iReturn to 1 for the sender; the shard-fail, delete,
	/// shard-ack and name-check cases do not.
	/// </summary>
	public void ReceivePacket( cnEvent myEvent )
	{
		csSocketData pSocketData = (csSocketData)myEvent[0];
		if (pSocketData != null) 
		{
			switch (pSocketData.GetPacketType())
			{
				case (int)CNP2V.P_LS2CL_REP_CHAR_INFO:
				{
					sP_LS2CL_REP_CHAR_INFO sCharInfo = pSocketData.GetStructT<sP_LS2CL_REP_CHAR_INFO>(0);
					Logger.Log("char info slot " + sCharInfo.iSlot + " level " + sCharInfo.iLevel + " x " + sCharInfo.iX + " y " + sCharInfo.iY + " z " + sCharInfo.iZ );
					SetCharacterInfo(sCharInfo);
					myEvent.iReturn = 1;
					break;
				}				
				// The login server accepted the character; the next step asks it to place the
				// player on the shard chosen at login.
				case (int)CNP2V.P_LS2CL_REP_CHAR_SELECT_SUCC:
				{
					Logger.Log( "P_LS2CL_REP_CHAR_SELECT_SUCC" );
					sP_CL2LS_REQ_SHARD_SELECT shard_sel = new sP_CL2LS_REQ_SHARD_SELECT();
					shard_sel.ShardNum = (sbyte) iServerSelected;
					cnEvent reqShardSelect = new cnEvent((int)cnGameEvent.Func.Network, (int)cnNetwork.FunctionType.OnCharSelectLSSend);
					csSocketData pSendData = new csSocketData();
					pSendData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_SELECT)), (int)CLP2V.P_CL2LS_REQ_SHARD_SELECT);
					pSendData.SetStruct(shard_sel, 0);
					reqShardSelect[0] = pSendData;
					cnEvent.SendEvent(reqShardSelect);
					myEvent.iReturn = 1;
					break;					
				}
				case (int)CNP2V.P_LS2CL_REP_CHAR_SELECT_FAIL:
				{
					sP_LS2CL_REP_CHAR_SELECT_FAIL sCharSel = pSocketData.GetStructT<sP_LS2CL_REP_CHAR_SELECT_FAIL>(0);	// back from LS
					string log = string.Format("sP_LS2CL_REP_CHAR_SELECT_FAIL : {0}", sCharSel.iErrorCode);
					Logger.Log(log);
					// Re-enables the GUI so the player can pick again after a failed select.
					guiSelection.bGUIEnabled = true; 
					myEvent.iReturn = 1;
					break;
				}
				// Builds the front-end address from the reply: the IP bytes are decoded with the
				// system default encoding, and the port is the reply's base port plus the port
				// offset chosen at login (for example 23000 + 2 gives 23002).
				case (int)CNP2V.P_LS2CL_REP_SHARD_SELECT_SUCC:
				{					
					Logger.Log( "sP_LS2CL_REP_SHARD_SELECT_SUCC" );
					sP_LS2CL_REP_SHARD_SELECT_SUCC enter_succ = pSocketData.GetStructT<sP_LS2CL_REP_SHARD_SELECT_SUCC>(0);
					Int64 key = enter_succ.iEnterSerialKey;
					
					cnEvent pEvent = new cnEvent((int)cnGameEvent.Func.Network, (int)cnNetwork.FunctionType.SetServerInfoFE);						
					System.Text.Encoding enc = System.Text.Encoding.Default;
					string feIp = enc.GetString(enter_succ.g_FE_ServerIP);
					
					pEvent[0] = feIp; 				
					pEvent[1] = enter_succ.g_FE_ServerPort + iServerPortSelected;	
					cnEvent.SendEvent(pEvent);
					// The enter request goes out only if SetServerInfoFE left iReturn at 0. The
					// FeConnect GUI event below is sent with the serial key either way.
					if(pEvent.iReturn == 0)
					{

						sP_CL2FE_REQ_PC_ENTER btn_pc_enter = new sP_CL2FE_REQ_PC_ENTER();
						btn_pc_enter.szID = strID;
						Logger.Log(btn_pc_enter.szID);
						btn_pc_enter.iEnterSerialKey = key;			
						
						pEvent = new cnEvent((int)cnGameEvent.Func.Network, (int)cnNetwork.FunctionType.OnCharSelectLSSend);
						
						csSocketData pSendData = new csSocketData();
						pSendData.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ENTER)), (int)CLP2V.P_CL2FE_REQ_PC_ENTER);		
						pSendData.SetStruct(btn_pc_enter, 0);		
						
						pEvent[0] = pSendData;	
						cnEvent.SendEvent(pEvent);	
					}
					
					pEvent= new cnEvent((int)cnGameEvent.Func.GUI, (int)CnServerConn.FuncType.FeConnect);						
					pEvent[0] = key;					
					cnEvent.SendEvent(pEvent);
					myEvent.iReturn = 1;
					break;
				}
				case (int)CNP2V.P_LS2CL_REP_SHARD_SELECT_FAIL:
				{
					sP_LS2CL_REP_SHARD_SELECT_FAIL enter_fail = pSocketData.GetStructT<sP_LS2CL_REP_SHARD_SELECT_FAIL>(0);
					string log = string.Format("sP_LS2CL_REP_SHARD_SELECT_FAIL : {0}", enter_fail.iErrorCode);
					Logger.Log(log);
					// Only codes 0, 1 and 2 show a message box; any other code is just logged.
					// "ShardSelectFail" is the name of the private method below that logs out.
					switch (enter_fail.iErrorCode)
					{
					case 0:	//ENTER_FAIL_REASON_SHARD_NO
						Logger.Log(enter_fail.iErrorCode + " Enter fail: Shard number error");        
						cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageID.SHARD_SELECT_FAIL_ZERO, "ShardSelectFail" );
						break;
					case 1:    //ENTER_FAIL_REASON_SHARD_CONN_FAIL:
						Logger.Log(enter_fail.iErrorCode + " Enter fail: Shard connection error");       
						cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageID.SHARD_SELECT_FAIL_ONE, "ShardSelectFail" );
						break;
					case 2:    //ENTER_FAIL_REASON_CHAR_SLOT_NO
						Logger.Log(enter_fail.iErrorCode + " Enter fail: Selected character error");      
						cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageID.SHARD_SELECT_FAIL_TWO, "ShardSelectFail" );
						break;
					}
 					break;
				}
				// Entering succeeded, so this screen hands over to game play. It switches GUI
				// mode, forwards the enter data, records server time against client time, stops
				// the menu music and frees this screen's assets.
				case (int)CNP2V.P_FE2CL_REP_PC_ENTER_SUCC:
				{
					Logger.Log ("P_FE2CL_REP_PC_ENTER_SUCC CharSelectionMode");
					cnEvent pEvent = new cnEvent((int)cnGameEvent.Func.GUI,(int)CnGUIManager.FuncType.SetMode);
					pEvent[0] = (int)CnGUIManager.Mode.ON_GAME_PLAY;
					cnEvent.SendEvent(pEvent);
					
					sP_FE2CL_REP_PC_ENTER_SUCC pc_enter_succ =  pSocketData.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);
					pEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.OnClickButton,(int)cnData.FuncType.InitPcDataSucc);
					pEvent[0] = pc_enter_succ;
					cnEvent.SendEvent(pEvent);					
					
					GameFrame.uiServerTime = pc_enter_succ.uiSvrTime;
					GameFrame.uiClientTime = GameFrame.ClientTime;
					
                    guiSelection.bGUIEnabled = true; 
                    cnOption.soundOption.Apply();

					cnEvent PlayStopMusic = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StopBGM);
					cnEvent.SendEvent( PlayStopMusic );
                    
                    guiSelection.bWarpShard = false;
                    guiSelection.FreeAssets();
					return; }
				case (int)CNP2V.P_FE2CL_UPDATE_PC_SHARD_ACK:
				{
					return;
				}
				case (int)CNP2V.P_LS2CL_REP_CHAR_DELETE_SUCC:
				{	
					// The reply carries the 1-based slot number that UpdateOnDelete clears.
					sP_LS2CL_REP_CHAR_DELETE_SUCC sCharDelInfo = pSocketData.GetStructT<sP_LS2CL_REP_CHAR_DELETE_SUCC>(0);
					UpdateOnDelete(sCharDelInfo.iSlotNum);
					break;
				}
				case (int)CLP2V.P_CL2LS_REQ_CHECK_CHAR_NAME:
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Event payload, by index: 0 login reply struct, 1 account ID string, 2 selected server
	/// number, 3 port offset, 4 play-intro flag, 5 warp-shard flag. All four slots are reset to
	/// empty before any character info arrives.
	/// </summary>
	private void InitMode(cnEvent myEvent)
	{
		isTutorial = false;
		for(int i=0; i<MAX_CHARACTER; i++)
		{
			sCharacterInfo tempCharInfo = new sCharacterInfo();
			tempCharInfo.arrItems = new sItemBase[ (int)Define.DefineConst.EQUIP_SLOT_NUM ];
			tempCharInfo.bEmpty = true;
			arrCharacterInfo[i] = tempCharInfo;
		}
		iCharsInArrCharacterInfo = 0;

		guiSelection = GetComponent(typeof(CnGuiCharSelection))as CnGuiCharSelection;
    	guiSelection.bGUIEnabled = true;
   		guiSelection.LoadAssets();
        
        iCurCharacterIndex = -1;
        //Recv LS's Login Success
        sP_LS2CL_REP_LOGIN_SUCC sLoginInfo = new sP_LS2CL_REP_LOGIN_SUCC();	

		sLoginInfo = (sP_LS2CL_REP_LOGIN_SUCC)myEvent[0];
		iLastPlayedSlotNum = sLoginInfo.iSlotNum;
		iMaxCharacter = sLoginInfo.iCharCount;	
		

		strID = (string)myEvent[1];
		
		iServerSelected = (int)myEvent[2];
		iServerPortSelected = (int)myEvent[3];
		
		iPaymentFlag = sLoginInfo.iPaymentFlag;
		iOpenBeta = sLoginInfo.iOpenBetaFlag;
		
        // With no characters, no info packets will come to trigger SetCharacterInfo's completion
        // check, so the empty screen is drawn here right away using the -2 sentinel.
        if(iMaxCharacter == 0)
        {
        	iCurCharacterIndex = -2;
        	
        	guiSelection.SetCharNames();
			SetCharacter3D();
		}
		
		myEvent.iReturn = 1;
		
			
		cnEvent IDEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int) CnTempLogin.FuncType.SetID);
		IDEvent[0] = strID;
		cnEvent.SendEvent( IDEvent );		

		cnEvent portEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int) CnTempLogin.FuncType.SetPortNumber);	
		portEvent[0] = iServerPortSelected;
		cnEvent.SendEvent( portEvent );
		
		
		bool bIntro = (bool)myEvent[4];
		bWarpShard = (bool)myEvent[5];
		
		guiSelection.bWarpShard = bWarpShard;
		
		// The movie only counts as playing when a player object was created; from then on Update
		// ends it and restarts the music.
		if(bIntro)
		{
			moviePlayer = cnMoviePlayer.Play("intro.ogv");
			if( moviePlayer != null )
			{
				bPlayMovie = true;
				cnEvent PlayStopMusic = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StopBGM);
				cnEvent.SendEvent( PlayStopMusic );
			}
		}
		guiSelection.ResetMusicOff();
	}
	
	/// <summary>
	/// Re-enters the screen with the slot data already loaded, rebuilding the avatars and reloading
	/// GUI assets.
	/// </summary>
	private void InitMode2(cnEvent myevent)
	{
		isTutorial = false;
		guiSelection.bGUIEnabled = true;
		SetCharacter3D();
		guiSelection.LoadAssets();
		guiSelection.ResetMusicOff();
	}
	
	/// <summary>
	/// Adds a newly created character. IncrementMaxChar has to run before SetCharacterInfo, so that
	/// the loaded count reaches the raised expected count and the screen is rebuilt.
	/// </summary>
	private void InitMode3(cnEvent myevent)
	{
		isTutorial = false;
		guiSelection.bGUIEnabled = true;
		sP_LS2CL_REP_CHAR_INFO sCharInfo = (sP_LS2CL_REP_CHAR_INFO)myevent[0];
		IncrementMaxChar(myevent);
		SetCharacterInfo(sCharInfo);
		guiSelection.LoadAssets();
		guiSelection.ResetMusicOff();
	}
	
	/// <summary>
	/// Copies one character-info packet into its slot; iSlot is 1-based, so slot 3 goes to element
	/// 2. The build step runs only when the loaded count equals iMaxCharacter, so it happens once,
	/// after the last expected packet.
	/// </summary>
	private void SetCharacterInfo( sP_LS2CL_REP_CHAR_INFO sCharInfo )
	{
		sCharacterInfo tempCInfo = new sCharacterInfo();
		tempCInfo.arrItems = new sItemBase[ (int)Define.DefineConst.EQUIP_SLOT_NUM ];
		tempCInfo.bEmpty = false;

		tempCInfo.iLevel = sCharInfo.iLevel;
		tempCInfo.iSlotNumber = sCharInfo.iSlot;

		tempCInfo.sStyle = sCharInfo.sPC_Style;
		tempCInfo.sStyle2 = sCharInfo.sPC_Style2;
		
		tempCInfo.iX = sCharInfo.iX;
		tempCInfo.iY = sCharInfo.iY;
		tempCInfo.iZ = sCharInfo.iZ;

		for( int i = 0; i < (int)Define.DefineConst.EQUIP_SLOT_NUM; i++ )
		{
			tempCInfo.arrItems[i] = sCharInfo.aEquip[i];
			Logger.Log(tempCInfo.arrItems[i].iID + " " + sCharInfo.aEquip[i].iID );
		}
		arrCharacterInfo[tempCInfo.iSlotNumber - 1] = tempCInfo;
		iCharsInArrCharacterInfo++;

		// On a free account (payment flag 0) with more than two characters loaded, if this packet
		// is for the last-played slot, the default selection falls back to slot 1.
		if(iPaymentFlag == 0 && iCharsInArrCharacterInfo > 2 && sCharInfo.iSlot == iLastPlayedSlotNum) {
 			iLastPlayedSlotNum = 1;
		}
		
		if(iCharsInArrCharacterInfo == iMaxCharacter)
		{
			guiSelection.SetCharNames();
			SetCharacter3D();
			UpdateCreateDeleteEnterButtonStatus();
		}
	}
	
	/// <summary>
	/// Recreates every avatar, then picks which one to show. With -1 it takes the last-played slot,
	/// or slot 1 if that slot was not found and characters exist. With -2 it hides all avatars. Any
	/// other value keeps the current index.
	/// </summary>
	private void SetCharacter3D()
	{
		DressupAvatars();

        cnEvent PlayMusic = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StartBGM);
        cnEvent.SendEvent(PlayMusic);

		cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera) guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera));
		sCharacterInfo charInfo = new sCharacterInfo();
		if(iCurCharacterIndex == -1)
		{
			for(int i=0; i<MAX_CHARACTER; i++)
			{
				if(i+1 == iLastPlayedSlotNum)
				{
					charInfo = arrCharacterInfo[i];
					iCurCharacterIndex = i;
				
					// With the warp-shard flag set, Play is called at once for the last-played
					// character, so the player is not asked to choose.
					if(bWarpShard)
					{
						Play();
					}


					break;
				}
			}
			if(iCurCharacterIndex == -1 && iMaxCharacter > 0)
			{
				charInfo = arrCharacterInfo[0];
				iCurCharacterIndex = 0;
			}
		}
		else if(iCurCharacterIndex == -2)
		{
			for(int i=0; i<MAX_CHARACTER; i++)
			{
				arrMyAvatars[i].SetActiveRecursively(false);
			}
		}
		else
		{
			charInfo = arrCharacterInfo[iCurCharacterIndex];
		}
		// Activates every filled avatar and turns off its primary-weapon attachment, then aims the
		// main preview camera at the current avatar.
		if(iCurCharacterIndex >= 0)
		{
			guiSelection.SetCurCharNameNLevel(iCurCharacterIndex, charInfo.iLevel);
			for(int i=0; i<MAX_CHARACTER; i++)
			{
				if(arrCharacterInfo[i].bEmpty)
					continue;
				arrMyAvatars[i].SetActiveRecursively(true);
				cnAvatarStatus charComponent = arrMyAvatars[i].GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				if(charComponent != null && charComponent.actorSkin != null)
				{
					charComponent.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.EQUIP_SLOT_PWEP, false);
				}
			}			
			cam.SetAvatar(arrMyAvatars[iCurCharacterIndex].transform);
		}

		Camera gcam = (Camera)guiSelection.cam.GetComponent(typeof(Camera));
		// The main preview camera component is switched off after each rebuild.
		if( gcam )	gcam.enabled = false;
	}
	
	/// <summary>
	/// Selects a character by 0-based index and resets the preview rotation to 0 before redrawing.
	/// </summary>
	public void SetCurCharacter( int iIndex )
	{
		
		iCurCharacterIndex = iIndex;
		cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera) guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera));
		cam.vAngle.y = 0;
		SetCharacter3D();
	}
	
	/// <summary>
	/// Routes the chosen character to its next step. Appearance not yet set opens the appearance
	/// editor. A rejected name (check value 2) asks for a new name. Tutorial not done opens the
	/// tutorial scene. Otherwise the payzone is checked and, if entry is allowed, the world load
	/// starts.
	/// </summary>
	public void Play()
	{
		// With no valid selection the GUI is re-enabled and nothing is sent.
		if(iCurCharacterIndex < 0) { guiSelection.bGUIEnabled = true; return; };

		cnEvent PlayStopMusic = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StopBGM);
		cnEvent.SendEvent( PlayStopMusic );

		sCharacterInfo charInfo = arrCharacterInfo[iCurCharacterIndex];
		if(charInfo.sStyle2.iAppearanceFlag == 0)
		{
			cnOption.soundOption.Apply();
				sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC appearanceInfo = new sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC();
				appearanceInfo.iPC_UID = charInfo.sStyle.iPC_UID;
				appearanceInfo.iSlotNum = (sbyte) charInfo.iSlotNumber;
				appearanceInfo.iGender = charInfo.sStyle.iGender;
				appearanceInfo.szFirstName = charInfo.sStyle.szFirstName;
	   			appearanceInfo.szLastName = charInfo.sStyle.szLastName;

				cnEvent OnGUIGameEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.SetMode);
				OnGUIGameEvent[0] = (int)CnGUIManager.Mode.ON_APPEARANCE;
				cnEvent.SendEvent(OnGUIGameEvent);

				OnGUIGameEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.OnClickButton, (int)cnData.FuncType.InitWithAppearanceInfo);
				OnGUIGameEvent[0] = appearanceInfo;
				// Element 1 tells the appearance editor whether the name is already set, which is
				// true only when iNameCheck is exactly 1.
				if(charInfo.sStyle.iNameCheck == 1)
				{
					OnGUIGameEvent[1] = true;
				}
				else
				{
					OnGUIGameEvent[1] = false;
				}
				OnGUIGameEvent[2] = false;
				cnEvent.SendEvent(OnGUIGameEvent);
				guiSelection.FreeAssets();
		}
		else 
		{
			if(charInfo.sStyle.iNameCheck == 2)
            {
				Logger.Log("Name rejected!");

				tempInfo = charInfo;
				cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageID.NAME_REJECTED, "NameRejected" );
			}
			else if(charInfo.sStyle2.iTutorialFlag == 0) 
			{
				
				cnOption.soundOption.Apply();

				cnEvent changeGUIMode = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.SetMode);
				changeGUIMode[0] = (int)CnGUIManager.Mode.ON_DEXTER_SHIP_EVENT_SCENE;
				cnEvent.SendEvent(changeGUIMode);
				
				cnEvent OnGUIGameEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.OnClickButton, (int)cnDexterShipEventScene.FuncType.OnClickButton);
				OnGUIGameEvent[0] = charInfo.sStyle.iPC_UID;
				OnGUIGameEvent[1] = cnDexterShipEventScene.eEventScene.SelectTutorial;
				OnGUIGameEvent[2] = 0;
				OnGUIGameEvent[3] = arrMyAvatars[iCurCharacterIndex];
				
				cnEvent.SendEvent(OnGUIGameEvent);
				guiSelection = GetComponent(typeof(CnGuiCharSelection))as CnGuiCharSelection;
				guiSelection.FreeAssets();
				
				iPayzoneFlag = 0;
			}
			else
			{
				// Stored in the static field before the payment check, so other components can see
				// it even when entry is refused.
				iPayzoneFlag = charInfo.sStyle2.iPayzoneFlag;
				
                // A free account (payment flag 0) cannot enter a character whose payzone flag is
                // 1; the GUI is re-enabled so the player can pick another.
                if (iPaymentFlag == 0 && charInfo.sStyle2.iPayzoneFlag == 1)
                {
					cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageID.PAYZONE_ENTER_FAIL, "");
					guiSelection.bGUIEnabled = true;
				}
				else
				{
					cnEvent play = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnShutter.FuncType.Open);
					cnEvent.SendEvent(play);
					
					GameFrame.DongReady();
					
					AssetLoader.bFullScreen = true;
					
					StartCoroutine(IsTotorialLoad(charInfo));
				}
			}
		}
	}
	
	/// <summary>
	/// Polls once per frame until assets for game-play mode are ready, then sends the
	/// character-select request; the reply arrives in ReceivePacket as CHAR_SELECT_SUCC or
	/// CHAR_SELECT_FAIL.
	/// </summary>
	private IEnumerator IsTotorialLoad(sCharacterInfo info)
	{
		isTutorial = true;
		while(!AssetLoader.IsReadyFor(AssetLoader.Mode.ON_GAME_PLAY))
		{
			yield return 0;
		}
		
		cnEvent OnSelectEvent = new cnEvent((int)cnGameEvent.Func.Network, (int) cnNetwork.FunctionType.OnCharSelectLSSend);
		sP_CL2LS_REQ_CHAR_SELECT btn_char_sel = new sP_CL2LS_REQ_CHAR_SELECT();
		btn_char_sel.iPC_UID = info.sStyle.iPC_UID;
		csSocketData pSendData = new csSocketData();
		pSendData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), (int)CLP2V.P_CL2LS_REQ_CHAR_SELECT);		
		pSendData.SetStruct(btn_char_sel, 0);	

		OnSelectEvent[0] = pSendData;
		cnEvent.SendEvent(OnSelectEvent);
		Logger.Log( "sP_CL2LS_REQ_CHAR_SELECT" );
	}
	
	/// <summary>
	/// Confirms deletion by typed text. A named character (iNameCheck 1) needs its exact first
	/// name; any other character needs the literal "Player". The typed field is cleared whether or
	/// not the request is sent.
	/// </summary>
	public void DeleteCharacter(string strFirstName)
	{
		if(iCharsInArrCharacterInfo > 0)
		{
			sCharacterInfo charInfo = arrCharacterInfo[iCurCharacterIndex];
			if((charInfo.sStyle.iNameCheck == 1 && charInfo.sStyle.szFirstName == strFirstName) ||
			   (charInfo.sStyle.iNameCheck != 1 && strFirstName == "Player"))
			{
				cnEvent OnSelectEvent = new cnEvent((int)cnGameEvent.Func.Network, (int) cnNetwork.FunctionType.OnCharSelectLSSend);

				sP_CL2LS_REQ_CHAR_DELETE btn_char_del = new sP_CL2LS_REQ_CHAR_DELETE();
				btn_char_del.iPC_UID = charInfo.sStyle.iPC_UID;
				csSocketData pSendData = new csSocketData();
				pSendData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_DELETE)), (int)CLP2V.P_CL2LS_REQ_CHAR_DELETE);		
				pSendData.SetStruct(btn_char_del, 0);	

				OnSelectEvent[0] = pSendData;
				cnEvent.SendEvent(OnSelectEvent);

				// The delete dialog stays off until UpdateOnDelete handles the server's reply.
				guiSelection.bDeleteUIEnabled = false;
			}	
		}
		guiSelection.strFirstName = "";
	}
	
	/// <summary>
	/// Clears a 1-based slot and lowers both counters. It then selects the first filled element, or
	/// -2 if none remain. For example, with slots 1 and 3 filled and slot 1 deleted, elements 0 and
	/// 1 are empty, so the index becomes 2.
	/// </summary>
	public void UpdateOnDelete(int iSlotNum)
	{
		arrCharacterInfo[iSlotNum - 1].bEmpty = true;
		iMaxCharacter--;
		iCharsInArrCharacterInfo--;
		if(iCharsInArrCharacterInfo == 0)
		{
			iCurCharacterIndex = -2;
			guiSelection.strCurName = "";
			guiSelection.strLevel = "";
		}
		else
		{
			iCurCharacterIndex = 0;
			while(arrCharacterInfo[iCurCharacterIndex].bEmpty)
				iCurCharacterIndex++;
		}
		guiSelection.ClearCharNames();
		guiSelection.SetCharNames();
		SetCharacter3D();
		guiSelection.bDeletePressed = false;
		guiSelection.bGUIEnabled = true;
		guiSelection.bDeleteUIEnabled = true;
		UpdateCreateDeleteEnterButtonStatus();
	}
	
	/// <summary>
	/// Returns the 1-based number of the first free slot the account may use, or 0 if none. Open
	/// beta allows only slot 1, a free account slots 1–2, and a paid account any of the four.
	/// </summary>
	public int FindEmptySlot()
	{
		if(iOpenBeta == 1)
		{
			if(arrCharacterInfo[0].bEmpty)
				return 1;
		}
		else
		{
			if(iPaymentFlag == 0)
			{
				if(arrCharacterInfo[0].bEmpty)
					return 1;
				if(arrCharacterInfo[1].bEmpty)
					return 2;
			}
			else
			{
				for(int i=0; i<MAX_CHARACTER; i++)
				{
					if(arrCharacterInfo[i].bEmpty)
						return i+1;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Does nothing when FindEmptySlot returns 0. Otherwise it opens the name-creation scene for
	/// that slot, with UID 0 and no avatar object.
	/// </summary>
	public void CreateCharacter()
	{
		int iSlotNum=0;
		iSlotNum = FindEmptySlot();
		if(iSlotNum != 0)
		{	
			cnOption.soundOption.Apply();
			
			cnEvent changeGUIMode = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.SetMode);
			changeGUIMode[0] = (int)CnGUIManager.Mode.ON_DEXTER_SHIP_EVENT_SCENE;
			cnEvent.SendEvent(changeGUIMode);

				cnEvent OnGUIGameEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.OnClickButton, (int)cnDexterShipEventScene.FuncType.OnClickButton);
				OnGUIGameEvent[0] = (Int64)0;
				OnGUIGameEvent[1] = cnDexterShipEventScene.eEventScene.NameCreate;
				OnGUIGameEvent[2] = iSlotNum;
				OnGUIGameEvent[3] = (GameObject)null;
				cnEvent.SendEvent(OnGUIGameEvent);
				
			cnEvent PlayStopMusic = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StopBGM);
			cnEvent.SendEvent( PlayStopMusic );
				
			guiSelection = GetComponent(typeof(CnGuiCharSelection))as CnGuiCharSelection;
            guiSelection.FreeAssets();
		}
	}
	
	/// <summary>
	/// Later steps run only if the network logout returned iReturn 0. Outside the editor it also
	/// stops music, pauses world data updates and calls the hosting page's HomePage function.
	/// </summary>
	public void Logout()
	{
		cnEvent LogoutEvent = new cnEvent((int)cnGameEvent.Func.Network, (int) cnNetwork.FunctionType.LogoutSend);
   		cnEvent.SendEvent(LogoutEvent);
		if(LogoutEvent.iReturn == 0) {
	    	cnEvent changeGUIMode = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.SetMode);
	    	changeGUIMode[0] = (int)CnGUIManager.Mode.ON_LOGIN;
	    	cnEvent.SendEvent(changeGUIMode);

            cnEvent OnGUIGameEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.OnClickButton, (int)CnGUIManager.FuncType.UnLoadGUI);
			cnEvent.SendEvent(OnGUIGameEvent);
	        
			if(Application.isEditor == false)
			{
				cnSystemMessageManager.SetFocusOUt(true);

				cnEvent MusicEvent = new cnEvent((int)cnGameEvent.Func.Music, (int)MusicController.EventFunc.StopBGM);
		        cnEvent.SendEvent(MusicEvent);

		        WorldDataContainer.SkipUpdate(true);
		        
		        GameFrame.bSaveResolution = false;   
		        
	        	Application.ExternalCall("HomePage", gameObject);
			}
	   	}
	}
	
	/// <summary>
	/// Turns the preview by fSpeed per second, scaled by the smoothed frame time; at 100 and 60 fps
	/// that is about 1.67 per frame. Does nothing when no characters are loaded.
	/// </summary>
	public void RotateLeft()
	{
		if(iCharsInArrCharacterInfo != 0) {
			cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera) guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera));
			cam.vAngle.y -= Time.smoothDeltaTime * fSpeed;
		}
	}
	
	public void RotateRight()
	{
		if(iCharsInArrCharacterInfo != 0) {
			cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera) guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera));
			cam.vAngle.y += Time.smoothDeltaTime * fSpeed;
		}
	}	
		
	/// <summary>
	/// Raises the expected character count and refreshes the buttons; InitMode3 calls it directly,
	/// and the dispatch table can also reach it.
	/// </summary>
	public void IncrementMaxChar( cnEvent myevent)
	{
		iMaxCharacter++;
		UpdateCreateDeleteEnterButtonStatus();
	}
	
	/// <summary>
	/// Destroys and rebuilds all four avatar objects on every call, stacked 5 units apart on Y (0,
	/// 5, 10, 15), then dresses only the filled slots.
	/// </summary>
	public void DressupAvatars()
	{
		for(int i=0; i<MAX_CHARACTER; i++)
		{						
			Destroy(arrMyAvatars[i]);
			
			string charName = "myAvatar" + i;
			arrMyAvatars[i] = new GameObject(charName);
			arrMyAvatars[i].transform.parent = this.transform;
			arrMyAvatars[i].AddComponent("cnAvatarStatus");
			arrMyAvatars[i].transform.position = new Vector3(0.0f, i*5, 0.0f);
		}

		for(int i=0; i<MAX_CHARACTER; i++)
		{
			for(int j=0; j<(int)Define.DefineConst.EQUIP_SLOT_NUM; j++)
				Logger.Log(arrCharacterInfo[i].arrItems[j].iID);
		}
		
		for(int i=0; i<MAX_CHARACTER; i++)
		{
			sCharacterInfo charInfo = arrCharacterInfo[i];
			if(!charInfo.bEmpty)
			{
				cnAvatarStatus charComponent = null;
				charComponent = arrMyAvatars[i].GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
				

                int iCombination = 0;

                // >> binds tighter than &, so this takes the high 16 bits of iOpt: 0x00050003
                // gives 5. That value replaces the item ID only in combine mode and only when it
                // is above zero; the same rule repeats for each of the seven body slots below.
                iCombination = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_LOWERBODY].iOpt >> 16 & 0x0000FFFF;
                if (localized.combine == eCombine.Combine && iCombination > 0)
                {
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_LOWERBODY] = iCombination;
                }
                else
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_LOWERBODY] = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_LOWERBODY].iID;

				Logger.Log("EQUIP_SLOT_LOWERBODY " + charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_LOWERBODY]);
	
                iCombination = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_UPPERBODY].iOpt >> 16 & 0x0000FFFF;
                if (localized.combine == eCombine.Combine && iCombination > 0)
                {
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_UPPERBODY] = iCombination;
                }
                else
    				charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_UPPERBODY] = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_UPPERBODY].iID;

				Logger.Log("EQUIP_SLOT_UPPERBODY " + charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_UPPERBODY]);
				
                iCombination = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FOOT].iOpt >> 16 & 0x0000FFFF;
                if (localized.combine == eCombine.Combine && iCombination > 0)
                {
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FOOT] = iCombination;
                }
                else
    				charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FOOT] = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FOOT].iID;

				Logger.Log("EQUIP_SLOT_FOOT " + charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FOOT]);

                iCombination = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HAND].iOpt >> 16 & 0x0000FFFF;
                if (localized.combine == eCombine.Combine && iCombination > 0)
                {
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HAND] = iCombination;
                }
                else
    				charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HAND] = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HAND].iID;

				Logger.Log("EQUIP_SLOT_HAND " + charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HAND]);

                iCombination = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_BACK].iOpt >> 16 & 0x0000FFFF;
                if (localized.combine == eCombine.Combine && iCombination > 0)
                {
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_BACK] = iCombination;
                }
                else
    				charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_BACK] = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_BACK].iID;

				Logger.Log("EQUIP_SLOT_BACK " + charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_BACK]);

                iCombination = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FACE].iOpt >> 16 & 0x0000FFFF;
                if (localized.combine == eCombine.Combine && iCombination > 0)
                {
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FACE] = iCombination;
                }
                else
    				charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FACE] = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FACE].iID;

				Logger.Log("EQUIP_SLOT_FACE " + charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_FACE]);

                iCombination = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HEAD].iOpt >> 16 & 0x0000FFFF;
                if (localized.combine == eCombine.Combine && iCombination > 0)
                {
                    charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HEAD] = iCombination;
                }
                else
    				charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HEAD] = charInfo.arrItems[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HEAD].iID;

				Logger.Log("EQUIP_SLOT_HEAD " + charComponent.iEquipSlot[(int)ActorSkinCombiner.AttachName.EQUIP_SLOT_HEAD]);				
				

				// Styles 0, 1 and any unknown value all use "stand1"; 2, 3 and 4 pick the pistol,
				// rifle and rocket stands.
				charComponent.SetLook(charInfo.sStyle);
				if( charComponent.iAniStyle == 0 )
					charComponent.Model.animation.Play("stand1");
				else if( charComponent.iAniStyle == 1 ) 
					charComponent.Model.animation.Play("stand1");
				else if( charComponent.iAniStyle == 2 )
					charComponent.Model.animation.Play("pistolstand1");
				else if( charComponent.iAniStyle == 3  )
					charComponent.Model.animation.Play("riflestand1");
				else if( charComponent.iAniStyle == 4 )
					charComponent.Model.animation.Play("rocketstand1");
				else
					charComponent.Model.animation.Play("stand1");
				
				{
					// Each filled slot's own GUI camera is pointed at that avatar's head bone,
					// then disabled like the main camera.
					cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera) guiSelection.camMyAvatars[i].GetComponent(typeof(cnSimpleCharRenderCamera));
					Transform bone = AvatarUtil.FindObjectByName(arrMyAvatars[i].transform, "Bip01 Head");
					cam.SetAvatar(bone);
				}

				Camera gcam = (Camera)guiSelection.camMyAvatars[i].GetComponent(typeof(Camera));
				if( gcam )	gcam.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Create follows the same per-account rules as FindEmptySlot, except that paid accounts
	/// compare the count against MAX_CHARACTER instead of scanning slots. Delete and Enter are
	/// enabled exactly when at least one character is expected.
	/// </summary>
	private void UpdateCreateDeleteEnterButtonStatus()
	{
		if(iOpenBeta == 1) 
		{
			if(arrCharacterInfo[0].bEmpty)
			{	
				guiSelection.bCreateButtonEnable = true;
			}
			else
			{	
				guiSelection.bCreateButtonEnable = false;
			}
		}
		else if(iPaymentFlag == 1) 
		{
			if(iMaxCharacter == MAX_CHARACTER)
			{
				guiSelection.bCreateButtonEnable = false;
			}
			else
			{
				guiSelection.bCreateButtonEnable = true;
			}
		}
		else
		{
			if(arrCharacterInfo[0].bEmpty == false && arrCharacterInfo[1].bEmpty == false)
			{
				guiSelection.bCreateButtonEnable = false;
			}
			else
			{
				guiSelection.bCreateButtonEnable = true;	
			}
		}
		if(iMaxCharacter == 0)
		{
			guiSelection.bDeleteButtonEnable = false;
			guiSelection.bEnterButtonEnabled = false;
		}
		else
		{
			guiSelection.bDeleteButtonEnable = true;
			guiSelection.bEnterButtonEnabled = true;
		}
	}
	
	/// <summary>
	/// Logs out after the shard-select failure message; its name matches the string given with that
	/// message box.
	/// </summary>
	private void ShardSelectFail()
	{
		Logout();
	}
	
	/// <summary>
	/// Opens the name-change screen for the character stored in tempInfo by Play, then frees this
	/// screen's assets.
	/// </summary>
	private void NameRejected()
	{
		cnOption.soundOption.Apply();

		cnEvent changeGUIMode = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.SetMode);
		changeGUIMode[0] = (int)CnGUIManager.Mode.ON_NAME_CHANGE;
		cnEvent.SendEvent(changeGUIMode);
		
		cnEvent OnGUIGameEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CnGUIManager.FuncType.OnClickButton, (int)cnData.FuncType.InitFromLS);
		OnGUIGameEvent[0] = tempInfo.iSlotNumber;
		OnGUIGameEvent[1] = tempInfo.sStyle.iNameCheck;
		OnGUIGameEvent[2] = tempInfo.sStyle.iPC_UID;
		cnEvent.SendEvent(OnGUIGameEvent);
		
		guiSelection = GetComponent(typeof(CnGuiCharSelection)) as CnGuiCharSelection;
		guiSelection.FreeAssets();
	}
}
