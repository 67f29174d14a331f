/*
 * Plays a timed nano creation and tuning scene, then lets the player tune a nano and returns
 * control when done. InitMode must run first. It picks an anchor point (the first defeated NPC
 * found, otherwise the player), builds a fresh nano object parked far away, and sets the starting
 * phase. Update then advances iNanoCreatePhase through phases 0 to 7, timing each phase against
 * fStartTimer. Tune requests go out from ReceiveNanoFreeTune, and replies arrive in ReceivePacket,
 * which plays the skill and moves to phase 6. Phase 7 finally calls EndMode, which restores the
 * cursor and camera and unlocks the interface.
 */
using UnityEngine;
using System.Collections;

public class NanoFreeTuningMode : MonoBehaviour
{
    /// <summary>
    /// Each value is the slot of its handler in arrayCallFunc; Max is only used to size that array.
    /// </summary>
    public enum FuncType
    {
        InitMode,
        ReceivePacket,
        ReceiveEvent,
        ReceiveNanoFreeTune,
        ReceiveNanoSkillShow,
        EndMode,

        Max
    }

    public delegate void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Filled in Awake and indexed by FuncType, so a handler must exist before ReceiveEvent
    /// dispatches to it.
    /// </summary>
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    NpcContainer pNpcCon;

    public bool bKilledFusion;

    public CnGuiNanoFreeTuning ui;
    /// <summary>
    /// Current step of the Update sequence. Phases 0 to 3 run in turn, 4 shows the UI, 5 loops idle
    /// reactions until a tune succeeds, and 6 to 7 finish the scene.
    /// </summary>
    public int iNanoCreatePhase;
    /// <summary>
    /// Time.time when the current phase started; phases compare against it to measure their waits.
    /// </summary>
    float fStartTimer;
    Transform myuser;
    Quaternion rot;
    public GameObject pNewNano;

    /// <summary>
    /// Anchor position for the effects and the nano; rot is the matching facing. When bFound is
    /// false both come from the player, and the code adds a forward offset.
    /// </summary>
    private Vector3 sFound;
    private bool bFound;

    /// <summary>
    /// Event kept from a successful tune reply so that phase 7 can pass it to EndMode.
    /// </summary>
    private cnEvent saveevent;

    int iNano = 0;

    bool bCursor;


    /// <summary>
    /// Handlers are registered here rather than in InitMode, because InitMode itself is reached
    /// through this table.
    /// </summary>
    void Awake()
    {
        arrayCallFunc[(int)FuncType.ReceiveEvent] = ReceiveEvent;
        arrayCallFunc[(int)FuncType.ReceivePacket] = ReceivePacket;
        arrayCallFunc[(int)FuncType.InitMode] = InitMode;
        arrayCallFunc[(int)FuncType.ReceiveNanoFreeTune] = ReceiveNanoFreeTune;
        arrayCallFunc[(int)FuncType.ReceiveNanoSkillShow] = ReceiveNanoSkillShow;
        arrayCallFunc[(int)FuncType.EndMode] = EndMode;
    }

    void ReceiveNanoSkillShow(cnEvent ev)
    {
        int iType = (int)ev[0];

        if (null != pNewNano)
        {
            NanoAnimation pNanoAni = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
        }	
    }

    void Start()
    {
    }

    void Update()
    {
        // The cursor is forced unlocked every frame while the mode runs; the value saved in
        // bCursor is restored only in EndMode.
        Screen.lockCursor = false;

        if (iNanoCreatePhase == 0)
        {
            // Phase 0 waits at least 0.5 s and also for LoadEffect to finish preloading the effect
            // it spawns here.
            if (Time.time - fStartTimer > 0.5f && bLoaded)
            {
                SoundUtil.Playsound("Nano_Creation");

                // With no defeated NPC, the effect goes 2 units in front of the player; for a
                // player at the origin facing +z, that is (0,0,2).
                Vector3 vec = sFound;
                if (false == bFound)
                {
                    Vector3 forward = rot * Vector3.forward;
                    vec += forward*2.0f;
                }

                GameObject Eff = EffectController.InstantiateEffect(705, vec,rot);

                cnPlayerCamera pCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;

                // Resets the camera pitch, turns it to the player's yaw, and pulls it back to 5
                // units before the nano appears.
                pCamera.RotationX = 0;
                pCamera.RotationY = myuser.rotation.eulerAngles.y;
                pCamera.Distance = 5.0f;

                iNanoCreatePhase = 1;
                fStartTimer = Time.time;
            }
        }

        if (iNanoCreatePhase == 1)
        {
            if (Time.time - fStartTimer > 1.2f)
            {
                GameObject pBulletObj = GlobalManager.GetManager((int)csGameObjectID.kObjectContainer_Bullet);
                BulletContainer pBulletCon = pBulletObj.GetComponent(typeof(BulletContainer)) as BulletContainer;

                // Bullets and the nano share this point: 3 units ahead and 3 up, for example
                // (0,3,3) for a player at the origin facing +z. The effect point in phase 0 was
                // only 2 units ahead and not raised.
                Vector3 vec = sFound;
                if (false == bFound)
                {
                    Vector3 forward = rot * Vector3.forward;
                    vec += forward * 3.0f;
                }
                vec.y = vec.y + 3.0f;

                BulletGenData pBulGen = new BulletGenData();

                pBulGen.iBulletType = (int)BULLET_TABLE_INDEX.BULLET_TABLE_NARTURE_UPPERDRIVE1;
                pBulGen.m_iPriority = 0;

                // Both bullet types are spawned at the same point, owned by the player and with no
                // target.
                pBulletCon.AddBullet(pBulGen.iBulletType, myuser, null, vec, 0, 0, -1, false);


                pBulGen = new BulletGenData();

                pBulGen.iBulletType = (int)BULLET_TABLE_INDEX.BULLET_TABLE_NARTURE_UPPERDRIVE2;
                pBulGen.m_iPriority = 0;

                pBulletCon.AddBullet(pBulGen.iBulletType, myuser, null, vec, 0, 0, -1, false);


                iNanoCreatePhase = 2;
                fStartTimer = Time.time;

            }
        }

        if (iNanoCreatePhase == 2)
        {
            if (Time.time - fStartTimer > 0.8f)
            {
                // The nano has stayed parked at (0,0,-3000) since InitMode; this phase moves it to
                // the shared point, turned 180 degrees from the player so that it faces them.
                NanoAnimation pNanoAni = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;

                Vector3 vec = sFound;
                if (false == bFound)
                {
                    Vector3 forward = rot * Vector3.forward;
                    vec += forward * 3.0f;
                }
                vec.y = vec.y + 3.0f;

                pNewNano.transform.position = vec;
                pNewNano.transform.rotation = myuser.rotation * Quaternion.Euler(0, 180, 0);

                pNanoAni.Call();
                

                iNanoCreatePhase = 3;
                fStartTimer = Time.time;
            }
        }

        // For 0.3 s the camera tilts 0.7 per frame and moves closer by elapsed/2 while its
        // distance is above 0.5. For example, at 0.2 s elapsed one frame removes 0.1.
        if (iNanoCreatePhase == 3)
        {
            float fTime = Time.time - fStartTimer;

            cnPlayerCamera pCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;

            pCamera.RotationX -= 0.7f;

            if (pCamera.Distance > 0.5f)
            {
                pCamera.Distance -= (fTime / 2.0f);
            }


            // fStartTimer is not reset on entering phase 4, so phase 4's 2.0 s wait counts from
            // the start of phase 3.
            if (Time.time - fStartTimer > 0.3f)
            {
                iNanoCreatePhase = 4;
            }

        }

        if (iNanoCreatePhase == 4)
        {
            if(Time.time - fStartTimer > 2.0f)
            {
                // Phase 4 is also where InitMode starts when bKilledFusion is false, skipping the
                // creation effects.
                SetCameraAngle();
                NanoAnimation pNanoAni = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
                pNanoAni.SetStandMotion();

                ui.bShow = true;

                Screen.lockCursor = false;


                iNanoCreatePhase = 5;
                fStartTimer = Time.time;

                // The tutorial condition for nano 2 is checked here; InitMode checks the other
                // listed nano ids.
                if (iNano == 2)
                {
                    cnFirstUseSysManager.CheckCondition((int)cnFirstUseSys.NANO_TUNING);
                }

            }
        }

        if (iNanoCreatePhase == 5)
        {
            // Every 3 s the idle nano picks one of three outcomes at random; 0 leaves the current
            // motion unchanged.
            if (Time.time - fStartTimer > 3.0f)
            {
                NanoAnimation pNanoAni = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;

                int iRand = Random.Range(0, 3);

                switch (iRand)
                {
                    case 0:
                        break;
                    case 1:
                        pNanoAni.Happy();
                        break;
                    case 2:
                        pNanoAni.Sad();
                        break;
                }

                fStartTimer = Time.time;
            }
        }

        if (iNanoCreatePhase == 6)
        {
            NanoAnimation pNanoAni = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;

            // Waits for the full length of the skill animation that ReceivePacket started, then
            // hides the nano.
            if (Time.time - fStartTimer > pNanoAni.pModel.animation[pNanoAni.strCurName].length)
            {
                fStartTimer = Time.time;
                iNanoCreatePhase = 7;

                pNanoAni.Hide();
            }
        }

        // Phase 7 stays active and asks for the menu status every frame after the 1 s wait, and
        // ends the mode only once the reply returns 0.
        if (iNanoCreatePhase == 7)
        {
            if (Time.time - fStartTimer > 1.0f)
            {
                ui.bGUIEnabled = true;
                ui.bShow = false;

                cnEvent ev = new cnEvent((int)INVENTORY_EVENT_CODE.SEND_MENU_STATUS);
                cnEvent.SendEvent(ev);

                if (ev.iReturn == 0)
                {
                    EndMode(saveevent);
                }
            }
        }
    }


    /// <summary>
    /// Turns the nano to face the player and then hands the camera a sub-target: the nano's
    /// transform, the player's rotation and two tuning values. After that it asks the interface to
    /// fade in.
    /// </summary>
    void SetCameraAngle()
    {
        pNewNano.transform.rotation = myuser.rotation * Quaternion.Euler(0, 180, 0);

        cnEvent sendEvent = new cnEvent();
        sendEvent[0] = pNewNano.transform;
        sendEvent[1] = myuser.rotation;
        sendEvent[2] = 2.0f;
        sendEvent[3] = 0.6f;

        cnPlayerCamera pCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
        pCamera.SetSubTarget(sendEvent);


        
        sendEvent = new cnEvent((int)INTERFACE_EVENT_CODE.CONTROL_FADE);
        sendEvent[0] = eFadeType.In;
        cnEvent.SendEvent(sendEvent);
    }

    /// <summary>
    /// Only the three tune replies are handled; a null packet or any other type is ignored.
    /// </summary>
    public void ReceivePacket(cnEvent myevent)
    {
        csSocketData pkt = (csSocketData)myevent[0];

        if (null != pkt)
        {
            switch (pkt.GetPacketType())
            {
                // Plays the animation matching the slot recorded in ui.iSendSkill. The GUI stays
                // disabled here, because phase 7 re-enables it.
                case (int)P_FE2CL.GM_REP_PC_NANO_TUNE_SUCC:
                    {
                        NanoAnimation pNanoAni = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
                        switch (ui.iSendSkill)
                        {
                            case (int)NANO_TUNE_SKILL_TYPE.SKILL_SLOT0:
                                pNanoAni.Skill1();
                                break;
                            case (int)NANO_TUNE_SKILL_TYPE.SKILL_SLOT1:
                                pNanoAni.Skill2();
                                break;
                            case (int)NANO_TUNE_SKILL_TYPE.SKILL_SLOT2:
                                pNanoAni.Skill3();
                                break;
                        }

                        saveevent = myevent;

                        iNanoCreatePhase = 6;
                        fStartTimer = Time.time;

                        cnEvent sendEvent = new cnEvent((int)CHAT_EVENT_CODE.ADD_SYSTMESSAGE,(int)TEXT_TABLE.TEXT_NANO_UI_EFFECT_OFF);
                        sendEvent[0] = (int)eCHAT_MSG_COLOR.YELLOW;
                        cnEvent.SendEvent(sendEvent);
                    }
                    break;
                // On either failure reply the GUI is enabled again, so the player can retry from
                // phase 5.
                case (int)P_FE2CL.GM_REP_PC_NANO_TUNE_FAIL:
                    {
                        ui.bGUIEnabled = true;
                        cnEvent sendEvent = new cnEvent((int)CHAT_EVENT_CODE.ADD_SYSTMESSAGE, (int)TEXT_TABLE.TEXT_NANO_UI_EFFECT_OFF);
                        sendEvent[0] = (int)eCHAT_MSG_COLOR.YELLOW;
                        cnEvent.SendEvent(sendEvent);
                    }
                    break;
                case (int)P_FE2CL.GM_REP_PC_NANO_TUNE_SET_TIMELIMIT_FAIL:
                    {
                        ui.bGUIEnabled = true;
                        cnEvent sendEvent = new cnEvent((int)CHAT_EVENT_CODE.ADD_SYSTMESSAGE, (int)TEXT_TABLE.TEXT_NANO_UI_EFFECT_OFF);
                        sendEvent[0] = (int)eCHAT_MSG_COLOR.YELLOW;
                        cnEvent.SendEvent(sendEvent);
                    }
                    break;

            }

        }

    }

    /// <summary>
    /// ElementFuncNumber must be a FuncType value below Max, or the array index throws.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    /// <summary>
    /// Starts true, so phase 0 is not blocked if LoadEffect never ran.
    /// </summary>
    private bool bLoaded = true;

    IEnumerator LoadEffect()
    {
        // StartCoroutine runs this up to its first yield at once, so bLoaded is already false when
        // InitMode continues.
        bLoaded = false;
        AssetBundleRequest pRequest = EffectController.PreloadEffect(705);

        // A null request means nothing has to be waited for, and bLoaded becomes true immediately.
        if (null != pRequest)
        {
            while (false == pRequest.isDone )
            {
                yield return 0;
            }
        }

        bLoaded = true;
    }

    public void InitMode(cnEvent myEvent)
    {
        // Saves the cursor lock state before Update starts forcing it off, so EndMode can restore
        // it.
        bCursor = Screen.lockCursor;
        StartCoroutine(LoadEffect());

        cnEvent sendEvent = new cnEvent((int)PLAYER_EVENT_CODE.REQUEST_MY_TRANSFORM);
        cnEvent.SendEvent(sendEvent);

        myuser = (Transform)sendEvent[0];

        GameObject pNpcObj = GlobalManager.GetManager((int)csGameObjectID.kObjectContainer_Npc);
        pNpcCon = pNpcObj.GetComponent(typeof(NpcContainer)) as NpcContainer;

        ui = this.GetComponent(typeof(CnGuiNanoFreeTuning)) as CnGuiNanoFreeTuning;
        // myEvent[0] carries the nano id; it selects the tutorial condition and the UI info, and
        // is copied into the nano's type data.
        iNano = (int)myEvent[0];

        if (iNano == 3)
        {
            cnFirstUseSysManager.CheckCondition((int)cnFirstUseSys.NANO_1_TUNING);
        }
        else if (iNano == 4)
        {
            cnFirstUseSysManager.CheckCondition((int)cnFirstUseSys.NANO_2_TUNING);
        }
        else if (iNano == 5)
        {
            cnFirstUseSysManager.CheckCondition((int)cnFirstUseSys.NANO_3_TUNING);
        }
        else if (iNano == 8)
        {
            cnFirstUseSysManager.CheckCondition((int)cnFirstUseSys.NANO_6_TUNING);
        }
        else if (iNano == 9)
        {
            cnFirstUseSysManager.CheckCondition((int)cnFirstUseSys.NANO_7_TUNING);
        }
        else if (iNano == 11)
        {
            cnFirstUseSysManager.CheckCondition((int)cnFirstUseSys.NANO_8_TUNING);
        }
            
        ui.SetNanoInfo(iNano);

        bFound = false;

        // Takes the first member with HP at or below zero in the container's enumeration order as
        // the anchor, and turns the player toward it.
        foreach (DictionaryEntry pEntry in pNpcCon.member)
        {

            Transform enemyUnit = (Transform)pEntry.Value;
            Status stat = (enemyUnit.GetComponent(typeof(Status)) as Status);

            if (stat.iCurHP <= 0)
            {
                bFound = true;
                sFound = enemyUnit.position;
                rot = enemyUnit.rotation;

                myuser.SendMessage("SetAngleKey", sFound);

                break;
            }
        }

        if (false == bFound)
        {
            sFound = myuser.position;
            rot = myuser.rotation;
        }

        sNanoInfo pInfo = new sNanoInfo();
        pInfo.iNanoID = iNano;

        // Destroys any nano left from an earlier run, so only one exists at a time.
        if (pNewNano != null)
        {
            Destroy(pNewNano);
        }

        pNewNano = null;

        pNewNano = new GameObject("newNano");
        pNewNano.AddComponent(typeof(NanoAnimation));
        pNewNano.AddComponent(typeof(NanoMoveControllerClone));
        pNewNano.AddComponent(typeof(NanoMoveController));

        NanoAnimation pAniController = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
        NanoMoveControllerClone pNanoCon = pNewNano.GetComponent(typeof(NanoMoveControllerClone)) as NanoMoveControllerClone;
        
        pNanoCon.SetType(pInfo);

        NanoMoveController pInter = pNewNano.GetComponent(typeof(NanoMoveController)) as NanoMoveController;
        pInter.m_iPriority = 0;

        // Parks the new nano out of view until phase 2 moves it into place.
        pNewNano.transform.position = new Vector3(0, 0, -3000);

        cnPlayerCamera pCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;

        Vector3 vec = sFound;
        vec.y = vec.y + 1.0f;
        pCamera.transform.LookAt(vec);

        // bKilledFusion selects the full creation sequence (phase 0); otherwise the scene jumps
        // straight to the tuning UI (phase 4).
        if (bKilledFusion)
        {
            iNanoCreatePhase = 0;
        }
        else
        {
            iNanoCreatePhase = 4;
        }
        fStartTimer = Time.time;

        cnUpsell.bDisplayUpsell = true;
    }

    /// <summary>
    /// Plays a sound and disables the GUI until ReceivePacket gets a reply, then sends a tune
    /// request for the chosen slot.
    /// </summary>
    public void ReceiveNanoFreeTune(cnEvent ev)
    {
        SoundUtil.Playsound("Add_Attribute");
        ui.bGUIEnabled = false;

        // ev[0] indexes ui.curNanoInfo.arrTuneInfo; both the nano id and the tune number are
        // narrowed to short for the packet.
        int iTuneSlot = (int)ev[0];

        sP_CL2FE_REQ_NANO_TUNE pTunePacket = new sP_CL2FE_REQ_NANO_TUNE();

        pTunePacket.iNanoID = (short)ui.curNanoInfo.iID;
        pTunePacket.iTuneID = (short)(ui.curNanoInfo.arrTuneInfo[iTuneSlot].iTuneNum);

        cnEvent sendEvent = new cnEvent((int)GLOBAL_EVENT_CODE.SEND_PACKET, (int)ePACKET_IO_TYPE.CL_TO_FE);
        csSocketData sendpkt = new csSocketData();
        // The packet length is the marshalled size of the request struct.
        sendpkt.InitPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_TUNE)), (int)P_CL2FE.GM_REQ_PC_NANO_TUNE);
        sendpkt.SetStruct(pTunePacket);
        sendEvent[0] = sendpkt;
        cnEvent.SendEvent(sendEvent);

    }

    /// <summary>
    /// Undoes what InitMode and Update changed: it clears the camera sub-target, restores the
    /// cursor lock, removes the nano and unlocks the interface.
    /// </summary>
    public void EndMode(cnEvent ev)
    {
        cnPlayerCamera pCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
        pCamera.EndSubTarget();

        Screen.lockCursor = bCursor;

        if (pNewNano != null)
        {
            Destroy(pNewNano);
        }

        cnEvent sendEvent = new cnEvent((int)INTERFACE_EVENT_CODE.UNLOCK_INTERFACE);
        cnEvent.SendEvent(sendEvent);

        // Cleared so that the next InitMode skips the creation sequence unless this flag is set
        // again.
        bKilledFusion = false;
    }
}
