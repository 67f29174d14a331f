/*
 * Switches the client between UI game modes, sends the inventory, combat and exit packets tied to
 * those switches, and checks the timing of server syncs. CreateGameMode hides every mode object,
 * shows the requested one and may keep the world map shown beneath it as a linked mode.
 * ChangeGameMode later goes back to that linked mode. CurrentMode, iCurMode, LinkGameMode and
 * iLinkMode are shared by every method here, and events are routed through the arrayModeCallFunc
 * delegates indexed by mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;

public partial class GameFrame : MonoBehaviour
{
	public void CreateGameMode( cnEvent myevent )
	{
		// Hides every mode object first; empty slots fail the Unity object truth test and are
		// skipped.
		for( int i = 0 ; i < (int)SceneStorageRoot.Scenes.Max ; ++i )
		{
			if(GameModes[i])
				ActiveObjects(GameModes[i], false);	
		}
		
		ActiveObjects(GameModes[(int)myevent[0]], true);		
		
		// These four scenes drop any linked mode, so nothing stays shown beneath them.
		if((int)myevent[0] == (int)SceneStorageRoot.Scenes.Login
		|| (int)myevent[0] == (int)SceneStorageRoot.Scenes.Make  
		|| (int)myevent[0] == (int)SceneStorageRoot.Scenes.Select
		|| (int)myevent[0] == (int)SceneStorageRoot.Scenes.ChangeChannel
		)
		{
			//! 다른 게임모드와 함께 표시되여서는 안되는 예외의 경우...
			LinkGameMode = null;
			iLinkMode = -1;
		}
		else
		{
			if( (CurrentMode != null)
				&& (CurrentMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap]) || (LinkGameMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap])
			)
			{
				// The world map is kept as the link when it was the current mode before this call
				// or is already linked, and it is re-shown with its menu hidden.
				LinkGameMode = GameModes[(int)SceneStorageRoot.Scenes.WorldMap];
				iLinkMode = (int)SceneStorageRoot.Scenes.WorldMap;
				
				ActiveObjects(LinkGameMode, true);		
				
				LinkGameMode.SendMessage( "HideMenu", myevent );
				
				SoundUtil.Playsound("Open_Screen");
			}
		}
		
		
		//! 게임모드 변경...
		iCurMode = (int)myevent[0];
		
		// CurrentMode is set only after the link check above, so that check sees the mode being
		// left, not the new one.
		CurrentMode = GameModes[(int)myevent[0]];
		
		myevent.iReturn = 1;
		Logger.Log("CreateGameMode:" + iCurMode.ToString());
				
		
		if((iCurMode == (int)SceneStorageRoot.Scenes.Inven) || (iCurMode == (int)SceneStorageRoot.Scenes.Chat) 
		|| (iCurMode == (int)SceneStorageRoot.Scenes.Store) || (iCurMode == (int)SceneStorageRoot.Scenes.GuildInven)
		|| (iCurMode == (int)SceneStorageRoot.Scenes.Trade) || (iCurMode == (int)SceneStorageRoot.Scenes.Bank)
		|| (iCurMode == (int)SceneStorageRoot.Scenes.Mail) || (iCurMode == (int)SceneStorageRoot.Scenes.Quest)
		|| (iCurMode == (int)SceneStorageRoot.Scenes.Craft))
		{
			//! 게임 모드 변환 때 인벤토리 토글인 경우 인벤 start 애니메이션 실행...
			cnAvatarAnimation comAnimation = myuser.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
			// The packet is sent only when inventory mode is not already on and no special
			// animation is playing, so repeated opens send nothing extra.
			if( !comAnimation.bInvenMode && !comAnimation.IsSpecialAnimation() )
			{
				SoundUtil.Playsound("Open_Screen");
				comAnimation.SetInvenMode(true);
				
				sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH pkSpecialStatusSwitch = new sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH();
				
				pkSpecialStatusSwitch.iPC_ID = mystatus.iID;
				
				pkSpecialStatusSwitch.iSpecialStateFlag = (int)eAvatarSpecialStateFlag.PC_INVEN;

				cnEvent.SendPacket ( Marshal.SizeOf(pkSpecialStatusSwitch), (int)PACKETID.ClientPCPacketID.P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH, pkSpecialStatusSwitch );
			}
		}
		
		// When the world map itself is the new mode, its menu and nano menu are shown at once.
		if( CurrentMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap] )
		{
			CurrentMode.SendMessage( "ShowMenu", myevent );
			CurrentMode.SendMessage( "ForceShowNanoMenu", false );
		}
	}
	
	public void ChangeGameMode( cnEvent myevent )
	{
		// Returns early while the tutorial lock is on, leaving iReturn unset, which callers can
		// read as not handled.
		if( cntutorialscript.IsLock(cntutorialscript.eLock.ModeChange) )
		{
			Logger.Log("Tutorial Mode change lock!!!!");
			return;
		}
		
		// 월드맵을 토글할 경우 인터페이스가 꺼지는 관계로 무시한다...
		if( CurrentMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap] )
		{
			return;
		}
		
		for( int i = 0 ; i < (int)SceneStorageRoot.Scenes.Max ; ++i )
		{
			if(GameModes[i])
				ActiveObjects(GameModes[i], false);	
		}
		
		// Returns to the linked mode, such as the world map kept by CreateGameMode, and restores
		// its index as iCurMode.
		if(LinkGameMode != null)
		{	
			iCurMode = iLinkMode;
			iLinkMode = -1;
			
			if( LinkGameMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap] )
				SoundUtil.Playsound("Close_Screen");
			
			CurrentMode = LinkGameMode;
			ActiveObjects(LinkGameMode, true);		
			
			// tutorial
			if( CurrentMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap] )
			{
				CurrentMode.SendMessage( "ShowMenu", myevent );
				
				// 강제 전환을 하지 않는 것으로 수정...
				CurrentMode.SendMessage( "ForceShowNanoMenu", false );
				
				if( !cntutorialscript.bTutorial )
				{
					CurrentMode.SendMessage( "CheckUpsell", myevent );
				}
				
				// Back on the world map, the camera's sub target is ended and an event with false
				// is sent to the NPC collision scene's SetShadow call.
				cnPlayerCamera comCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
				comCamera.EndSubTarget();
				
				cnEvent pEvent = new cnEvent((int)SceneStorageRoot.Scenes.NPCCollision, (int)NpcCollisionScript.ECallFunc.SetShadow);
				pEvent[0] = false;
				
				cnEvent.SendEvent(pEvent);
			}
		}
		
		// Any resulting mode other than Nano turns inventory mode off and sends the same state
		// switch packet that turned it on.
		if(iCurMode != (int)SceneStorageRoot.Scenes.Nano )
		{
			cnAvatarAnimation comAnimation = myuser.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
			if( comAnimation.bInvenMode )
			{
				SoundUtil.Playsound("Close_Screen");
				comAnimation.SetInvenMode(false);
	
				sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH pkSpecialStatusSwitch = new sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH();
				
				pkSpecialStatusSwitch.iPC_ID = mystatus.iID;
				
				pkSpecialStatusSwitch.iSpecialStateFlag = (int)eAvatarSpecialStateFlag.PC_INVEN;

				cnEvent.SendPacket ( Marshal.SizeOf(pkSpecialStatusSwitch), (int)PACKETID.ClientPCPacketID.P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH, pkSpecialStatusSwitch );
			}
		}
		
		
		myowstatus.SetHP( mystatus.iCurHP );
		
		myevent.iReturn = 1;
	}
	
	/// <summary>
	/// Appends iCurMode and then iLinkMode, so the event gets zero, one or two values depending on
	/// which modes are set.
	/// </summary>
	public void GetCurrentMode(cnEvent myevent)
	{
		if(CurrentMode != null)
			myevent.Add(iCurMode);
		
		if(LinkGameMode != null)
			myevent.Add(iLinkMode);
	}
	
	//! cnFEInterface에 들어온 접속자 입력 메세지를 Game 모드에 담긴 함수로 전해줍니다.
	public void SendToElement(cnEvent myevent)
	{
		if(CurrentMode != null)
		{
			// Dispatches by iCurMode, so the delegate slot for the current mode must be filled.
			arrayModeCallFunc[iCurMode](myevent);
		}		
	}
	
	void SendToMode(cnEvent myevent)
	{
		// The first value names the target mode and is removed so the handler sees its own
		// arguments from index 0.
		int iMode = (int)myevent[0];
		
		if(GameModes[iMode])
		{
			myevent.ValueList.RemoveAt(0);
			
			if( arrayModeCallFunc[iMode] != null )
			{
				arrayModeCallFunc[iMode](myevent);
			}
		}
	}
	
	void ReceiveSetCombatMode(cnEvent myevent)
	{		
		SendCombatMode();
	}
	
	/// <summary>
	/// Sends the begin packet only when not already in combat, but resets the condition with the
	/// current Time.time on every call, which restarts the end timer.
	/// </summary>
	void SendCombatMode()
	{
		if( !IsReadyForPlay() )
			return;
		
		bool bCheck = GameCondition.IsEventCondition( eCondition.eC_Combat );
		
		if(!bCheck)
		{
			sP_CL2FE_REQ_PC_COMBAT_BEGIN pkCombatInfo = new sP_CL2FE_REQ_PC_COMBAT_BEGIN();
			
			pkCombatInfo.iPC_ID = mystatus.iID;
			
			cnEvent.SendPacket( Marshal.SizeOf(pkCombatInfo), (int)PACKETID.ClientPCPacketID.P_CL2FE_REQ_PC_COMBAT_BEGIN, pkCombatInfo );
		}
		
		GameCondition.SetGameCondition( eCondition.eC_Combat, true, new ConditionDelegate( EndCombatMode ), new System.Object[]{ Time.time } );
	}
	
	//! 조건에 해당하는 GameCondition 을 종료시킵니다.
	int EndCombatMode(sEventConditionState pState)
	{
		// Index 0 holds the Time.time stored by SendCombatMode; with a limit of 5, a last attack
		// at 10 ends combat on a check after 15.
		float fAttackTime = (float)pState.ValueList[0];
		
		if( Time.time - fAttackTime > fMaxCombatTime  )
		{
			if( GameCondition.IsEventCondition( eCondition.eC_Combat ) && IsReadyForPlay() )
			{
				GameCondition.SetGameCondition( eCondition.eC_Combat, false );
					
				sP_CL2FE_REQ_PC_COMBAT_END pkCombatInfo = new sP_CL2FE_REQ_PC_COMBAT_END();
				
				pkCombatInfo.iPC_ID = mystatus.iID;
				
				cnEvent.SendPacket( Marshal.SizeOf(pkCombatInfo), (int)PACKETID.ClientPCPacketID.P_CL2FE_REQ_PC_COMBAT_END, pkCombatInfo );
				
				// A return of 1 reports that the condition was ended and the end packet sent; 0
				// leaves it running.
				return 1;
			}
		}
		
		return 0;
	}
	
	//! Game 전체 접속자가 종료 되었음을 알려 줍니다.
	void EndGame()
	{
		// Only runs outside the editor; it shows a message box, stops world data updates and calls
		// the page's PageOut function through Application.ExternalCall.
		if(!Application.isEditor)
		{
			cnEvent pEvent = new cnEvent((int)SceneStorageRoot.Scenes.UIInterface, (int)UIInterfaceScript.ECallFunc.ShowMessageBoxState);
			cnEvent.SendEvent(pEvent);
			
			WorldDataContainer.SkipUpdate(true);
			bSaveResolution = false;
			// 게임에 대한 모든 정보를 파기하여 주시고 만일 끝나야 할 화면이 있다면 알려 주십시오...
			Application.ExternalCall( "PageOut", this.gameObject );
		}
	}

   void SyncEpElement(ulong SvrTime, bool bForce)
	{
		int ClientTimeHack =  (int)((System.DateTime.Now.Ticks - localTime) * 0.0000001);
		// The server-side difference is scaled by 0.001, so a difference of 30000 gives 30.
		int ServerTimeHack = (int)((SvrTime - enterTime) * 0.001);
		
		ClientTimeHack = (int)(UnityEngine.Time.time - fTime);
		
		// Triggers when client elapsed time exceeds server elapsed time by more than 15; server
		// 100 against client 120 exits, and bHack keeps it from firing twice.
		if( ( ServerTimeHack +15) < ClientTimeHack && !bHack )
		{
			sP_CL2FE_REQ_PC_EXIT pkExitInfo = new sP_CL2FE_REQ_PC_EXIT();
			
			pkExitInfo.iID = mystatus.iID;

			cnEvent.SendPacket( Marshal.SizeOf(pkExitInfo), (int)PACKETID.ClientPCPacketID.P_CL2FE_REQ_PC_EXIT, pkExitInfo );
		
			bTimeOut = true;
			
			cnSystemMessageManager.SendSystemMessageBox( cnSystemMessageElement.Type.eMsg_Ok, this.gameObject, "InputTimeOut", "", "Some irregularities have been found with your connection to the server, so your game will be closed.2" );
			
			Logger.Log("speed check 2");
			bHack = true;
		}
		
		// The times are stored before the cool-time check, so they update even when the sync below
		// is skipped.
		uiServerTime = SvrTime;
		uiClientTime = ClientTime;
		// The sync is skipped while the GameFrame cool time is running, unless bForce is set.
		if( GameCondition.IsCallCoolTime((int)SceneStorageRoot.Scenes.GameFrame) && !bForce )
		{
			return;
		}

		// Element 에 정해진 변경 사항 등을 수행합니다. 
		GameFrameEpContainer.SyncEpElement(SvrTime);
	}
	
	void DuplicateOut()
	{
		// Closes the world map through the UI interface whenever it is shown, whether as the
		// current mode or as the link.
		if((CurrentMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap]) || (LinkGameMode == GameModes[(int)SceneStorageRoot.Scenes.WorldMap]))
		{
			cnEvent pEvent = new cnEvent((int)SceneStorageRoot.Scenes.UIInterface, (int)UIInterfaceScript.ECallFunc.CloseElement);
			pEvent[0] = (int)SceneStorageRoot.Scenes.WorldMap;
			
			cnEvent.SendEvent(pEvent);
		}
	}
	
	/// <summary>
	/// Both coroutines yield null once and end on the next frame.
	/// </summary>
	IEnumerator LoadEffect()
	{
		yield return null;
	}
	
	IEnumerator LoadVehicle(Transform user)
	{
		yield return null;
	}
}
