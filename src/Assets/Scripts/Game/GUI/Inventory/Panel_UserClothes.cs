/*
 * Draws the player's character and inventory panel with Unity's immediate-mode GUI: the backdrop,
 * the rendered avatar or nano machine view, three nano slot windows, the vehicle slot and its hop
 * on/off button, combat ratings, health and fusion matter bars, guide and class labels, and a row
 * of booster icons tinted by remaining time. ShowWindow caches the status components, loads
 * textures and fills class names. SetNanoInfo copies per-slot nano data and the vehicle name out
 * of the data tables, and DoUpdate turns current stats into bar ratios. DoGUI then runs on each
 * GUI pass and hands off to RenderClothes, which calls the slot, vehicle and user-info drawers.
 * Those drawers read the state cached earlier, so ShowWindow and SetNanoInfo must have run before
 * the first DoGUI.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;


public partial class Panel_UserClothes : MonoBehaviour
{
    /// <summary>
    /// Durations in seconds, matching the server time that the booster methods divide down from
    /// milliseconds: HOUR is 3600 and DAY is 86400.
    /// </summary>
    private const int HOUR = 60 * 60;
    private const int DAY = HOUR * 24;

    /// <summary>
    /// While true, DoGUI turns GUI.enabled off so every control on the panel is drawn greyed out
    /// and ignores input.
    /// </summary>
    public bool bSend;

    public GameObject mInventoryManager;                
    
    public Texture barTexture;
    public Texture fmbarTexture;
    
    public Texture panelBackText;
    private Texture userBackText;
    public Texture userStText;
    public Texture nanowinText;
    public Texture vehiclewinText;
    public Texture[] nanoTypeText;
    
    public Texture backFillImage;
    public Texture backImage;
    public Texture backImage2;
    
    public Texture OneText;
    public Texture ManyText;
    public Texture DefenseText;
    
    public Texture GuideBoxText;
    
    public Texture DexIconText;
    public Texture MojojoIconText;
    public Texture BenIconText;
    public Texture EddIconText;
    public Texture ComIconText;
    
    public Texture[] GuideIconText;
    public Texture[] ClassIconText;
    
    public Texture infoHpBackText;
    
    public Texture[] ClassIcon;

    /// <summary>
    /// Fractions from 0 to 1 written by DoUpdate and multiplied into the widths of the health and
    /// fusion matter bars in DrawUserInfo.
    /// </summary>
    private float character_hpValue;
    private float character_fmValue;
    
    /// <summary>
    /// Layout rectangles in GUI pixels. Many of them are relative to the group they are drawn in
    /// rather than the screen: the nano fields are relative to a nano window, and the health fields
    /// to the user info group.
    /// </summary>
    public Rect panelBack = new Rect(24.0f, 20.0f, 180f, 30.0f);
    public Rect userBack = new Rect(21.0f, 112.0f, 299.0f, 395.0f);
    public Rect UserClothesRect = new Rect(100f, 112f, 489f, 260f);
    public Rect ownuser = new Rect(-270f, -10f, 415f, 380f);
    
    /// <summary>
    /// Three entries each, one per nano slot and indexed 0 to 2. The variants ending in 2 are used
    /// when the inventory is in nano machine mode, and the others are used otherwise.
    /// </summary>
    public Rect[] nano = new Rect[3];
    public Rect[] nano2 = new Rect[3];
    public Rect[] nanowin = new Rect[3];
    public Rect[] nanowin2 = new Rect[3];
    public Rect[] nanotype = new Rect[3];
    public Rect[] nanotype2 = new Rect[3];
    public Rect vehicle = new Rect(16f, 340f, 52f, 50f);
    public Rect vehiclewin = new Rect(0.0f, 320f, 155f, 39.0f);
    public Rect nanoName = new Rect(27.0f, 6.0f, 110.0f, 20.0f);
    public Rect nanoSlotNum = new Rect(2.0f, 0.0f, 25.0f, 20.0f);
    public Rect nanoTypeRect = new Rect(86f, 26f, 40f, 12f);
    public Rect nanoSkillIcon = new Rect(120f, 0.0f, 30f, 30f);
    public Rect nanoBarStart = new Rect(138f, 24f, 110f, 6f);
    public Rect nanoAtri = new Rect(2.0f, 7.0f, 50.0f, 20.0f);
    public Rect Vehicle = new Rect(60.0f, -6.0f, 60.0f, 60.0f);
    public Rect Vehiclewin = new Rect(50.0f, 26.0f, 100.0f, 12.0f);
    public Rect rectUserInfo = new Rect(0.0f, 65.0f, 410.0f, 110.0f);
    public Rect rectUserInfo2 = new Rect(0.0f, 69.0f, 410.0f, 110.0f);
    public Rect rectName = new Rect(0f, 5f, 130f, 16f);
    public Rect rectGuide = new Rect(155f, 24f, 70f, 16f);
    public Rect rectLevel = new Rect(170f, 2f, 50f, 17f);
    public Rect rectLevel2 = new Rect(170f, 165f, 50f, 17f);
    public Rect rectSt = new Rect(215f, 2f, 20f, 17f);
    public Rect rectHpBar = new Rect(120f, 48f, 185f, 7f);
    public Rect rectHpBar2 = new Rect(120f, 48f, 185f, 7f);
    public Rect rectGuideBox = new Rect(111f, 0f, 300f, 45f);
    public Rect rectGuideName = new Rect(210f, 24f, 90f, 16f);
    public Rect rectGuideIcon = new Rect(311f, 1f, 33f, 20f);
    public Rect rectHpBarBack = new Rect(117f, 45f, 194f, 13f);
    public Rect rectHpBarBack2 = new Rect(117f, 166f, 194f, 13f);
    public Rect rectHpBarName = new Rect(118f, 58f, 100f, 15f);
    public Rect rectHpString = new Rect(120f, 100f, 200f, 15f);
    
    public Rect rectOneIcon = new Rect(274f, 402f, 20f, 20f);
    public Rect rectManyIcon = new Rect(274f, 434f, 20f, 20f);
    public Rect rectDefenseIcon = new Rect(274f, 470f, 20f, 20f);
    
    public Rect rectOneLabel = new Rect(327f, 405f, 50f, 17f);
    public Rect rectManyLabel = new Rect(327f, 440f, 50f, 17f);
    public Rect rectDefenseLabel = new Rect(327f, 476f, 50f, 17f);
    
    public Rect rectAccuracy = new Rect(97f, 416f, 50f, 12f);
    public Rect rectPower = new Rect(97f, 444f, 50f, 12f);
    public Rect rectDefense = new Rect(97f, 470f, 50f, 12f);
    public Rect rectDodge = new Rect(97f, 486f, 50f, 12f);
    
    public Rect rectAccuracyVal = new Rect(177f, 416f, 50f, 12f);
    public Rect rectPowerVal = new Rect(177f, 444f, 50f, 12f);
    public Rect rectDefenseVal = new Rect(177f, 470f, 50f, 12f);
    public Rect rectDodgeVal = new Rect(177f, 486f, 50f, 12f);

    public Rect rectLeftTurn = new Rect(500f, 420f, 30f, 30f);
    public Rect rectRightTurn = new Rect(540f, 420f, 30f, 30f);

    /// <summary>
    /// Booster icon states, loaded together in LoadTextures: full when more than a day remains,
    /// 1Day when more than an hour remains, 1Hour when any time remains, and empty otherwise.
    /// </summary>
    private Texture boostQuestFull;
    private Texture boostQuest1Day;
    private Texture boostQuest1Hour;
    private Texture boostQuestEmpty;

    private Texture boostCombatFull;
    private Texture boostCombat1Day;
    private Texture boostCombat1Hour;
    private Texture boostCombatEmpty;


    // races
    private Texture boostRaceFull;
    private Texture boostRace1Day;
    private Texture boostRace1Hour;
    private Texture boostRaceEmpty;

    /// <summary>
    /// Square drawn behind each booster icon in DrawUserInfo.
    /// </summary>
    private Texture boostBackground;

    /// <summary>
    /// Replaced with a fresh instance on every GUI pass in which the pointer is over an active
    /// booster icon.
    /// </summary>
    public FMBoosterMouseOver pop;
    public GUISkin boosterSkin;


    public Rect raceBoostRect = new Rect(0f,109f,31f,31f);
    public Rect combatBoostRect = new Rect(30f,109f,31f,31f);
    public Rect questBoostRect = new Rect(60f,109f,31f,31f);

    public Texture boostInactiveMouseOver;
    public Texture boostActiveMouseOver;
    
    private InventoryManagerScript mInventoryManagerScript;
    
    public cnOwnAvatarStatus ownStatus;
    public cnAvatarStatus avStatus;
    
    /// <summary>
    /// Reset to zero by ShowWindow each time the panel opens.
    /// </summary>
    private float fWindowScroll;
    public float fScrollFos = 7.0f;
    
    private GUIStyle infoStyle = new GUIStyle();
    private GUIStyle rightLable = new GUIStyle();
    private GUIStyle centerLable = new GUIStyle();
    
    private GUIStyle whitesmalllabel;
    private GUIStyle lightbluesmalllabel;
    private GUIStyle bluesmalllabel;
    private GUIStyle redsmalllabel;
    private GUIStyle yellowsmalllabel;
    
    private GUIStyle leftTurn;
    private GUIStyle rightTurn;
    
    /// <summary>
    /// Per-slot nano data filled by SetNanoInfo and read by DrawNanoWin and DrawNanoType, indexed 0
    /// to 2. A null strVehicleName means no vehicle is equipped, and both the vehicle window and
    /// the hop button test for it.
    /// </summary>
    private string[] strNanoName;
    private string[] strNanoType;
    private string strVehicleName;
    private float[] fNanoStminaRatio;
    private int[] iNanoType;

    private Texture[] texSkillIcon;
    
    /// <summary>
    /// Set to true by LoadTextures and cleared by ShowWindow just before it calls LoadTextures.
    /// </summary>
    private bool bLoadTexture;
    
    /// <summary>
    /// GuideName and ClassName are indexed by the 1-based guide or class id minus one. ShowWindow
    /// fills ClassName when its first entry is an empty string.
    /// </summary>
    private string[] GuideName;
    private string[] ClassName;
    /// <summary>
    /// These rectangles are used only by the NEWINV_DEV layout in DrawUserInfo, where the guide box
    /// sits at the left edge and the class box sits beside it.
    /// </summary>
    private Rect rectGuideBox2 = new Rect(0f,0f,300f,45f);
    private Rect rectGuide2 = new Rect(40f,24f,70f,16f);
    private Rect rectGuideName2 = new Rect(135f,24f,90f,16f);
    private Rect rectGuideIcon2 = new Rect(231f,1f,33f,20f);
    
    private Rect rectClassBox = new Rect(311f,0f,300f,45f);
    private Rect rectClassLabel = new Rect(350f,24f,70f,16f);
    private Rect rectClassName = new Rect(440f,24f,90f,16f);
    private Rect rectClassIcon = new Rect(541f,1f,33f,20f);
    
    /// <summary>
    /// Cameras whose views are drawn into the panel in nano machine mode. The tuning animation view
    /// is drawn over the machine view only while bNanoTuningAnimation is true.
    /// </summary>
    public Camera cmNanoMachine;
    public Camera cmNanoTuningAnimation;
    private Texture PMButton;
    public bool bNanoTuningAnimation;
    /// <summary>
    /// Group rectangle for the vehicle window. vSlot and the vehicle name label inside it are
    /// relative to this rectangle.
    /// </summary>
    public Rect vrect = new Rect(0, 0, 150, 30);

    public Rect vSlot = new Rect(0f,2f,55f,30f);
    
    public Rect vButRect = new Rect(96f, 330f, 59f, 31f);
    
    /// <summary>
    /// Each ratio is the current value over the maximum, capped at 1. For example, 150 of 200 HP
    /// gives 0.75, and 250 of 200 gives 1.0, so an overfull stat never draws past the bar frame.
    /// </summary>
    public void DoUpdate()
    {
        character_hpValue = Mathf.Min(1.0f, (float)mInventoryManagerScript.baseStatus.iCurHP / (float)mInventoryManagerScript.baseStatus.iMaxHP);
        character_fmValue = Mathf.Min(1.0f, (float)mInventoryManagerScript.ownstatus.iFusionMatter / (float)mInventoryManagerScript.ownstatus.iMaxFusionMatter);
    }
    
    /// <summary>
    /// The PMButton null check guards the whole booster batch, so those thirteen textures load
    /// together once. The three background images are checked one by one because FreeAssets clears
    /// only those, and the next call reloads them.
    /// </summary>
    void LoadTextures()
    {
        if (PMButton == null)
        {
            PMButton = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_PM.png",
                typeof(Texture));

            boostQuestFull = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_quest_full.png",
                typeof(Texture));

            boostQuest1Day = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_quest_1day.png",
                typeof(Texture));
            
            boostQuest1Hour = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_quest_1hour.png",
                typeof(Texture));
            
            
            boostQuestEmpty = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_quest_empty.png",
                typeof(Texture));

            boostCombatFull = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_combat_full.png",
                typeof(Texture));

            boostCombat1Day = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_combat_1day.png",
                typeof(Texture));
            
            boostCombat1Hour = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_combat_1hour.png",
                typeof(Texture));
            
            
            boostCombatEmpty = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_combat_empty.png",
                typeof(Texture));


            boostRaceFull = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_race_full.png",
                typeof(Texture));

            boostRace1Day = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_race_1day.png",
                typeof(Texture));
            
            boostRace1Hour = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_race_1hour.png",
                typeof(Texture));
            
            
            boostRaceEmpty = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_race_empty.png",
                typeof(Texture));

            boostBackground = (Texture) AssetLoader.Load(
                "TutorialAssets/FMBoosts_hud_boost_background.png",
                typeof(Texture));
        }
        if (backFillImage == null)
        {
            backFillImage = (Texture) AssetLoader.Load("TutorialAssets/panelback.png", typeof(Texture));
        }
        if (backImage == null)
        {
            backImage = (Texture) AssetLoader.Load("TutorialAssets/colthback.png", typeof(Texture));
        }
        if (backImage2 == null)
        {
            backImage2 = (Texture) AssetLoader.Load("TutorialAssets/colthback2.png", typeof(Texture));
        }
        bLoadTexture = true;
    }

    /// <summary>
    /// Run this when the panel opens. It refreshes the cached status components from the inventory
    /// manager, resets the scroll position, and makes sure textures are loaded before DoGUI draws
    /// them.
    /// </summary>
    public void ShowWindow()
    {
        if (mInventoryManagerScript != null)
        {
            ownStatus = mInventoryManagerScript.ownstatus;
            avStatus = mInventoryManagerScript.status;
        }

        fWindowScroll = 0.0f;
        
        bLoadTexture = false;
        
        LoadTextures();
        // Class ids 1 to 4 are looked up in the ClassType table (argument 0). The name id each row
        // holds is then resolved through the same table with argument 2. This fill runs only while
        // the first cached name is still an empty string.
        if (ClassName[0] == "")
        { 
            for(int i = 0; i < 4; i++)
            {
                ClassTypeElement pCTE = (ClassTypeElement)TableContainer.GetTableData((int)eTDataTable.ClassType, 0, i+1);
                StringTableElement pSE = (StringTableElement)TableContainer.GetTableData(
                    (int)eTDataTable.ClassType, 2, pCTE.m_iClassName);

                ClassName[i] = pSE.m_strName;
            }
        }
        
        // Passes the target of the scene's NpcIconMode object to the nano machine camera through
        // Unity's name-based SendMessage.
        NpcIconMode Vender = (NpcIconMode) FindObjectOfType(typeof(NpcIconMode));
        cmNanoMachine.SendMessage("SetAvatar", Vender.pTarget);
    }
    
    /// <summary>
    /// Drops the three background textures so that LoadTextures fetches them again on the next
    /// ShowWindow, and then asks the loader to collect.
    /// </summary>
    public void FreeAssets()
    {
        if (backFillImage != null)
        {
            backFillImage = null;
        }
        if (backImage != null)
        {
            backImage = null;
        }
        if (backImage2 != null)
        {
            backImage2 = null;
        }
        
        DongLoader.GabageCollect();
        Logger.Log("Panel_UserClothes Gabage Collect");
    }
    
    /// <summary>
    /// Call this once per GUI pass. The skin is swapped to the inventory skin for the whole panel
    /// and restored at the end, so callers keep their own skin.
    /// </summary>
    public void DoGUI()
    {
        if (bSend || GameFrame.bHelp == true)
        {
            GUI.enabled = false;
        }
        GUI.depth = 9;
        GUISkin oldSkin = GUI.skin;
        GUI.skin = mInventoryManagerScript.FFGuiSkin;
        
        // A 1920 by 1440 fill centred on the screen using integer division. On a 1280 by 720
        // screen it starts at (-320, -360), which overhangs every side.
        Rect fillRect = new Rect(
            (Screen.width - 1920) / 2,
            (Screen.height - 1440) / 2,
            1920,
            1440);
        
        GUI.DrawTexture(fillRect, backFillImage, ScaleMode.ScaleToFit, true);
        
        // The x offset centres a 1036-pixel-wide block, but only 585 pixels are drawn, so this
        // image covers the left part of that block. At a screen width of 1280, x is (1280 - 1036)
        // / 2 = 122.
        Rect backRect = new Rect(
            (Screen.width - 1036) / 2,
            (Screen.height - 653) / 2,
            585,
            653);
        
        if (mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine)
        {
            GUI.DrawTexture(backRect, backImage2, ScaleMode.ScaleToFit, true);
        }
        else
        {
            GUI.DrawTexture(backRect, backImage, ScaleMode.ScaleToFit, true);
        }
        
        // If ShowWindow ran without an inventory manager, the status components are fetched lazily
        // from the player here so that later drawing can read them.
        if (ownStatus == null)
        {
            Transform pAvatar = UserContainer.GetPlayer();
            ownStatus = pAvatar.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        }
        if (avStatus == null)
        {
            Transform pAvatar = UserContainer.GetPlayer();
            avStatus = pAvatar.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        }
        
        ScrollWindow();
        
        // A system popup or a general popup disables the panel's controls. This check runs after
        // ScrollWindow, so only RenderClothes and the code it calls are affected.
        if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup() == true)
        {
            GUI.enabled = false;
        }
        RenderClothes();
        
        GUI.skin = oldSkin;
    }
    
    /// <summary>
    /// Draws behind the panel at depth 10 and then lowers the depth to 7. The user background is
    /// loaded on first use, and the implicit Texture-to-bool check skips drawing if it failed to
    /// load.
    /// </summary>
    private void DrawBack()
    {
        GUI.depth = 10;
        
        GUI.DrawTexture(panelBack, panelBackText);
        
        if (userBackText == null)
        {
            userBackText = (Texture) AssetLoader.Load("TutorialAssets/userequipback.png", typeof(Texture));
        }
        if (userBackText)
        {
            GUI.DrawTexture(userBack, userBackText);
        }
        
        GUI.depth = 7;
    }
    
    /// <summary>
    /// Every position inside is relative to rect because of the group. For a filled slot the
    /// stamina bar width is nanoBarStart.width times the cached ratio: a ratio of 0.5 gives 55 of
    /// 110 pixels. The slot label is 1-based, so index 0 prints "nano 1".
    /// </summary>
    private void DrawNanoWin(Rect rect, int iIndex, bool empty)
    {
        GUI.BeginGroup(rect, nanowinText);
        
        if (empty != true)
        {
            Rect rectStaminaBar = new Rect(
                nanoBarStart.x,
                nanoBarStart.y,
                nanoBarStart.width*fNanoStminaRatio[iIndex],
                nanoBarStart.height);
            GUI.DrawTexture(rectStaminaBar, barTexture);
            
            GUI.Label(nanoSlotNum, string.Format("nano {0}", iIndex+1), whitesmalllabel);
            GUI.Label(nanoName, strNanoName[iIndex], lightbluesmalllabel);
            
            // The nano style picks the label colour: 0 is blue, 1 is red and 2 is yellow. Any
            // other value draws no type label.
            if (iNanoType[iIndex] == 0)
            {
                GUI.Label(nanoTypeRect, strNanoType[iIndex], bluesmalllabel);
            }
            else if (iNanoType[iIndex] == 1)
            {
                GUI.Label(nanoTypeRect, strNanoType[iIndex], redsmalllabel);
            }
            else if (iNanoType[iIndex] == 2)
            {
                GUI.Label(nanoTypeRect, strNanoType[iIndex], yellowsmalllabel);
            }
            
            if (texSkillIcon[iIndex] != null)
            {
                GUI.DrawTexture(nanoSkillIcon, texSkillIcon[iIndex]);
            }
        }
        else
        {
            GUI.Label(nanoName, TextManager.GetStr("EMPTY"), lightbluesmalllabel);
        }
        GUI.EndGroup();
    }
    
    /// <summary>
    /// The name label reuses nanoSlotNum, widened by 110 and moved down 6, which gives (2, 6, 135,
    /// 20) inside the vehicle group. The stored vehicle name is passed through TextManager before
    /// display.
    /// </summary>
    private void DrawVehicle(bool empty)
    {
        GUI.BeginGroup(vrect, vehiclewinText);
        GUI.Label(vSlot, TextManager.GetStr("vehicle"), whitesmalllabel);
        
        Rect hnSlot = nanoSlotNum;
        hnSlot.width += 110;
        hnSlot.y += 6;
        
        if (empty != true)
        {
            GUI.Label(hnSlot, TextManager.GetStr(strVehicleName), lightbluesmalllabel);
        }
        else
        {
            GUI.Label(hnSlot, TextManager.GetStr("EMPTY"), lightbluesmalllabel);
        }
        GUI.EndGroup();
    }
    
    /// <summary>
    /// The nano style indexes nanoTypeText directly, so every style stored by SetNanoInfo must be a
    /// valid index into that array.
    /// </summary>
    private void DrawNanoType(Rect rect, int iIndex, bool empty)
    {
        GUI.BeginGroup(rect);
        
        if (empty != true)
        {
            Rect typeRect = new Rect(0, 0, rect.width, rect.height);
            
            GUI.DrawTexture(typeRect, nanoTypeText[iNanoType[iIndex]]);
        }
        
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Server time arrives in milliseconds and is reduced to seconds, truncated to its low 32 bits
    /// to match the item's time limit. The GET_TIME event is queried for the time-limited item on
    /// the quest tab, and its first result is the slot entity or null.
    /// </summary>
    public Texture GetBoostQuestTexture()
    {
        ulong uiCurrentTime = GameFrame.uiServerTime / 1000;
        int serverTime = (int)(uiCurrentTime & 0xFFFFFFFF);
        
        cnEvent trackerShutDownEvent = new cnEvent((int) eTrackingType.TIME_TYPE, (int) eTrackingEvent.GET_TIME);
        cnEvent.SendEvent(trackerShutDownEvent, new object[]{(int) eMotionTimeKeyType.ITEMTIMELIMIT, 0, (int) eINVENTORY_TABTYPE.QUICK_SHORTCUT});
        Texture result = boostQuestEmpty;
        
        if (trackerShutDownEvent[0] != null)
        {	
            OCSlotEntity boostItem = (OCSlotEntity) trackerShutDownEvent[0];
            
            int timeLimit = boostItem.Item.iItemTimeLimit;
            int timeRemaining = timeLimit - serverTime;
            
            // The thresholds are strict. 7200 seconds left gives the 1Day texture, exactly 86400
            // also gives 1Day, exactly 3600 gives 1Hour, and zero or a negative value keeps the
            // empty texture.
            if (DAY < timeRemaining)
            {
                result = boostQuestFull;
            }
            else if (HOUR < timeRemaining)
            {
                result = boostQuest1Day;
            }
            else if (0 < timeRemaining)
            {
                result = boostQuest1Hour;
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Follows the same steps and thresholds as GetBoostQuestTexture, but queries the racing tab
    /// and returns the race textures.
    /// </summary>
    public Texture GetBoostRaceTexture()
    {
        ulong uiCurrentTime = GameFrame.uiServerTime / 1000;
        int serverTime = (int)(uiCurrentTime & 0xFFFFFFFF);
     
        cnEvent trackerShutDownEvent = new cnEvent((int) eTrackingType.TIME_TYPE, (int) eTrackingEvent.GET_TIME);
        cnEvent.SendEvent(trackerShutDownEvent, new object[]{(int) eMotionTimeKeyType.ITEMTIMELIMIT, 0, (int) eINVENTORY_TABTYPE.RACING});
        Texture result = boostRaceEmpty;
        
        if (trackerShutDownEvent[0] != null)
        {
            OCSlotEntity boostItem = (OCSlotEntity) trackerShutDownEvent[0];
            int timeLimit = boostItem.Item.iItemTimeLimit;
            int timeRemaining = timeLimit - serverTime;
            
            if (DAY < timeRemaining)
            {
                result = boostRaceFull;
            }
            else if (HOUR < timeRemaining)
            {
                result = boostRace1Day;
            }
            else if (0 < timeRemaining)
            {
                result = boostRace1Hour;
            }
        }
        
        return result;
    }

    /// <summary>
    /// Follows the same steps and thresholds as GetBoostQuestTexture, but queries the combat tab
    /// and returns the combat textures.
    /// </summary>
    public Texture GetBoostCombatTexture()
    {
        ulong uiCurrentTime = GameFrame.uiServerTime / 1000;
        int serverTime = (int)(uiCurrentTime & 0xFFFFFFFF);
        
        cnEvent trackerShutDownEvent = new cnEvent((int) eTrackingType.TIME_TYPE, (int) eTrackingEvent.GET_TIME);
        cnEvent.SendEvent(trackerShutDownEvent, new object[]{(int) eMotionTimeKeyType.ITEMTIMELIMIT, 0, (int) eINVENTORY_TABTYPE.COMBAT});
        Texture result = boostCombatEmpty;
        
        if (trackerShutDownEvent[0] != null)
        {
            OCSlotEntity boostItem = (OCSlotEntity) trackerShutDownEvent[0];
            int timeLimit = boostItem.Item.iItemTimeLimit;
            int timeRemaining = timeLimit - serverTime;
            
            if (DAY < timeRemaining)
            {
                result = boostCombatFull;
            }
            else if (HOUR < timeRemaining)
            {
                result = boostCombat1Day;
            }
            else if (0 < timeRemaining)
            {
                result = boostCombat1Hour;
            }
        }
        
        return result;
    }

    /// <summary>
    /// Returns r moved by l's position while keeping r's size, and logs all three rectangles. For
    /// example, l at (10, 20) and r at (5, 5, 30, 30) give (15, 25, 30, 30).
    /// </summary>
    private Rect OffsetRects(Rect l, Rect r)
    {
        Logger.Log(l.ToString());
        Logger.Log(r.ToString());
        Rect rec = new Rect();
        rec.x = l.x + r.x;
        rec.y = l.y + r.y;
        rec.width = r.width;
        rec.height = r.height;
        Logger.Log(rec.ToString());
        return rec;
    }

    /// <summary>
    /// The two Screen.height steps cancel each other, so the test point is the mouse position with
    /// both axes truncated to whole pixels: (40.7, 120.3) becomes (40, 120). Unity reports
    /// mousePosition in the current GUI group's space, so r must use that group's coordinates.
    /// </summary>
    private bool MouseInRect(Rect r)
    {
        float xMove = 0;
        float yMove = 0;
        
        Vector2 pt = Event.current.mousePosition;
        xMove = (int)pt.x;
        yMove = Screen.height - (int)Event.current.mousePosition.y;
        yMove = Screen.height - yMove;
        pt.x = xMove;
        pt.y = yMove;
        
        if (r.Contains(pt))
        {
            return true;
        }
        return false;
    }

    
    /// <summary>
    /// Uses the same seconds conversion as the booster texture methods. A null entity returns 0,
    /// which RenderMouseOver treats the same as an expired booster.
    /// </summary>
    private int GetTimeRemaining(OCSlotEntity entity)
    {
        if(null != entity)
        {
            ulong uiCurrentTime = GameFrame.ServerTime / 1000;
            int serverTime = (int)(uiCurrentTime & 0xFFFFFFFF);
            
            int timeLimit = entity.Item.iItemTimeLimit;
            int timeRemaining = timeLimit - serverTime;
            return timeRemaining;
        }
        
        return 0;
    }
    
    /// <summary>
    /// Runs the same GET_TIME event query as the booster texture methods, but for any tab type
    /// passed in. It returns the slot entity, or null when the event yields nothing.
    /// </summary>
    private OCSlotEntity GetItem(uint type)
    {
        cnEvent trackerShutDownEvent = new cnEvent((int) eTrackingType.TIME_TYPE, (int) eTrackingEvent.GET_TIME);
        cnEvent.SendEvent(trackerShutDownEvent, new object[]{(int) eMotionTimeKeyType.ITEMTIMELIMIT, 0, (int) type});
        if (trackerShutDownEvent[0] != null)
        {
            return (OCSlotEntity)trackerShutDownEvent[0];
        }
        return null;
    }
    
    /// <summary>
    /// DrawUserInfo calls this inside the booster group, so the hover rectangles are
    /// group-relative. Their x positions of 35, 65 and 95 line up with the quest, combat and race
    /// icons drawn there, and each hover area is 30 pixels wide around a 21-pixel icon.
    /// </summary>
    private void RenderMouseOver()
    {
        Rect labelPos = new Rect();
        
        // quest
        labelPos.width = 249;
        labelPos.height = 97;
        
        
        Rect boostParentPos = new Rect();
        boostParentPos.width = 224;
        boostParentPos.height = 114;
        
        Rect iconPos = new Rect(190, 585, 30, 30);
        
        // For the quest icon an active popup lands at x = 35 - 112 + 76 = -1 and y = 114 - 114 =
        // 0. The inactive label lands at x = 35 - 124.5 + 84 = -5.5 and y = 17, just above the
        // icon row.
        iconPos = new Rect(35, 114, 30, 30);
        if (MouseInRect(iconPos))
        {
            OCSlotEntity e = GetItem((uint)eINVENTORY_TABTYPE.QUICK_SHORTCUT);
            int timeRemaining = GetTimeRemaining(e);
            if (0 < timeRemaining)
            {
                boostParentPos.x = iconPos.x - (boostParentPos.width / 2) + 76;
                boostParentPos.y = iconPos.y - boostParentPos.height;
                
                
                pop = new FMBoosterMouseOver();
                Logger.Log("Quest booster created");
                pop.Init(timeRemaining , boostParentPos, "Quest", true, boosterSkin);
                pop.Draw();
            }
            else
            {
                labelPos.x = iconPos.x - (labelPos.width/2) + 84;
                labelPos.y = iconPos.y - labelPos.height;
                
                GUI.DrawTexture(labelPos, boostInactiveMouseOver);
            }
        }
        
        // Each step of 30 moves the hover test to the next icon slot, here the combat icon at x
        // 65.
        iconPos.x += 30;
        if (MouseInRect(iconPos))
        {
            Logger.Log("Mouse in Hunter booster created");
            OCSlotEntity e = GetItem((uint)eINVENTORY_TABTYPE.COMBAT);
            int timeRemaining = GetTimeRemaining(e);
            if (0 < timeRemaining)
            {
                boostParentPos.x = iconPos.x - (boostParentPos.width / 2) + 76;
                
                boostParentPos.y = iconPos.y - boostParentPos.height;
                
                pop = new FMBoosterMouseOver();
                Logger.Log("Hunter booster created");
                pop.Init(timeRemaining , boostParentPos, "Hunter", true, boosterSkin);
                pop.Draw();
            }
            else
            {
                labelPos.x = iconPos.x - (labelPos.width/2) + 84;
                
                labelPos.y = iconPos.y - labelPos.height;
                
                GUI.DrawTexture(labelPos, boostInactiveMouseOver);
            }
        }
        
        
        iconPos.x += 30;
        if (MouseInRect(iconPos))
        {
            OCSlotEntity e = GetItem((uint)eINVENTORY_TABTYPE.RACING);
            int timeRemaining = GetTimeRemaining(e);
            if (0 < timeRemaining)
            {
                boostParentPos.x = iconPos.x - (boostParentPos.width / 2) + 76;
                
                boostParentPos.y = iconPos.y - boostParentPos.height;
                
                pop = new FMBoosterMouseOver();
                Logger.Log("Race booster created");
                pop.Init(timeRemaining , boostParentPos, "Race", true, boosterSkin);
                pop.Draw();
                Logger.Log(boostParentPos.ToString());
            }
            else
            {
                labelPos.x = iconPos.x - (labelPos.width/2) + 84;
                
                labelPos.y = iconPos.y - labelPos.height;
                
                GUI.DrawTexture(labelPos, boostInactiveMouseOver);
            }
        }
        
    }
    
    /// <summary>
    /// The saved colour is restored after either layout. NEWINV_LIVE shows health, fusion matter
    /// and guide. NEWINV_DEV shows a lower level line, health, guide and class.
    /// </summary>
    private void DrawUserInfo()
    {
        Color tColor = GUI.color; // old
        
        if (localized.newInv == eNewInv.NEWINV_LIVE)
        {
            GUI.BeginGroup(rectUserInfo, infoStyle);
            
            GUI.color = new Color(0.8f, 1.0f, 1.0f);
            
            string name = mInventoryManagerScript.status.szFirstName + " ";
            name += mInventoryManagerScript.status.szLastName;
            
            GUIStyle nameStyle = new GUIStyle(GUI.skin.GetStyle("label"));
            nameStyle.alignment = TextAnchor.UpperLeft;
            
            GUI.Label(rectName, name, nameStyle);
            GUILayout.BeginArea(rectLevel);
            GUILayout.BeginHorizontal();
            
            Color c = GUI.color;
            GUI.color = Color.yellow;
            GUILayout.Label(TextManager.GetStr("LEVEL") + " : ", mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
            GUILayout.Label(mInventoryManagerScript.baseStatus.iLevel.ToString(), mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
            GUI.color = c;
            
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
            
            GUI.color = Color.white;
            
            
            GUI.DrawTexture( rectHpBarBack, infoHpBackText );
            Rect hpbarback = rectHpBar;
            hpbarback.width *= character_hpValue;
            GUI.DrawTexture(hpbarback, barTexture);
            
            GUIStyle l_Style = new GUIStyle(whitesmalllabel);
            l_Style.alignment = TextAnchor.MiddleLeft;
            GUI.Label(rectHpBarName, "health", l_Style);
            l_Style.alignment = TextAnchor.MiddleRight;
            GUI.Label(rectHpString, mInventoryManagerScript.baseStatus.iCurHP + "/" + mInventoryManagerScript.baseStatus.iMaxHP, l_Style);
            
            // draw FM
            Rect rectFmBack = rectHpBarBack;
            rectFmBack.y += 22;
            GUI.DrawTexture( rectFmBack, infoHpBackText );
            
            Rect rectFmBar = rectHpBar;
            rectFmBar.y += 22;
            
            hpbarback = rectFmBar;
            hpbarback.width *= character_fmValue;
            GUI.DrawTexture(hpbarback, fmbarTexture);
            
            Rect rectFmName = rectHpBarName;
            rectFmName.y += 22;
            l_Style.alignment = TextAnchor.MiddleLeft;
            GUI.Label(rectFmName, "fusion matter", l_Style);
            
            Rect rectFmString = rectHpString;
            rectFmString.y += 22;
            l_Style.alignment = TextAnchor.MiddleRight;
            GUI.Label(rectFmString, mInventoryManagerScript.ownstatus.iFusionMatter + "/" + mInventoryManagerScript.ownstatus.iMaxFusionMatter, l_Style);
            
            GUI.DrawTexture( rectGuideBox, GuideBoxText );
            GUI.Label(rectGuide, TextManager.GetStr("GUIDE") + ":", lightbluesmalllabel);
            
            GUI.color = new Color(0.8f, 1.0f, 1.0f);
            // Guide and class ids are treated as 1-based: guide 1 reads GuideName[0] and
            // GuideIconText[0].
            GUI.Label(rectGuideName, GuideName[ownStatus.iGuide-1], lightbluesmalllabel);
            GUI.color = Color.white;
            GUI.DrawTexture(rectGuideIcon, GuideIconText[ownStatus.iGuide-1]);
        }
        else if (localized.newInv == eNewInv.NEWINV_DEV)
        {
            GUI.BeginGroup(rectUserInfo2, infoStyle);
            
            GUI.color = new Color(0.8f, 1.0f, 1.0f);
            
            string name = mInventoryManagerScript.status.szFirstName + " ";
            name += mInventoryManagerScript.status.szLastName;
            
            GUIStyle nameStyle = new GUIStyle(GUI.skin.GetStyle("label"));
            nameStyle.alignment = TextAnchor.UpperLeft;

            GUI.Label(rectName, name, nameStyle);
            GUILayout.BeginArea(rectLevel2);
            GUILayout.BeginHorizontal();
            GUILayout.Label(TextManager.GetStr("LEVEL") + " : ", mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
            GUILayout.Label(
                mInventoryManagerScript.baseStatus.iLevel.ToString(), mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
            
            GUI.color = Color.white;
            
            GUI.DrawTexture( rectHpBarBack2, infoHpBackText );
            Rect hpbarback = rectHpBar2;
            hpbarback.width *= character_hpValue;
            GUI.DrawTexture(hpbarback, barTexture);
            
            GUI.DrawTexture( rectGuideBox2, GuideBoxText );
            GUI.Label(rectGuide2, TextManager.GetStr("GUIDE") + ":", lightbluesmalllabel);
            
            GUI.color = new Color(0.8f, 1.0f, 1.0f);
            GUI.Label(rectGuideName2, GuideName[ownStatus.iGuide-1], lightbluesmalllabel);
            GUI.color = Color.white;
            GUI.DrawTexture(rectGuideIcon2, GuideIconText[ownStatus.iGuide-1]);
            
            GUI.DrawTexture( rectClassBox, GuideBoxText);
            GUI.Label(rectClassLabel, TextManager.GetStr("CLASS") + ":", lightbluesmalllabel);
            
            GUI.color = new Color(0.8f, 1.0f, 1.0f);
            GUI.Label(rectClassName, ClassName[avStatus.iClass-1], lightbluesmalllabel);
            GUI.color = Color.white;
            GUI.DrawTexture(rectClassIcon, ClassIconText[avStatus.iClass-1]);
       }
        
        GUI.color = tColor;
        GUI.EndGroup();
        
        
        // Booster row group. The 31-pixel backgrounds sit at x 0, 30, 60 and 90, and the 21-pixel
        // icons sit 5 pixels inside each one: premium at 5, quest at 35, combat at 65 and race at
        // 95.
        Rect boostParentPos = new Rect(110, 444 , 388, 115);
        GUI.BeginGroup(boostParentPos);
        
        Rect iconPos = new Rect(5, 114, 21, 21);
        Rect boostPos = new Rect(0, 109, 31, 31);
        GUI.DrawTexture(boostPos, boostBackground);
        
        
        // The first slot always gets its background, but the premium icon is drawn only for
        // premium members.
        if (UserContainer.GetPlayerContainer().IsPremiumMember())
        {
            GUI.DrawTexture(iconPos, PMButton);
        }
        
        iconPos.x += 30;
        boostPos.x += 30;
        
        GUI.DrawTexture(boostPos, boostBackground);
        GUI.DrawTexture(iconPos, GetBoostQuestTexture());
        
        iconPos.x += 30;
        boostPos.x += 30;
        
        GUI.DrawTexture(boostPos, boostBackground);
        GUI.DrawTexture(iconPos, GetBoostCombatTexture());
        
        iconPos.x += 30;
        boostPos.x += 30;
        
        GUI.DrawTexture(boostPos, boostBackground);
        GUI.DrawTexture(iconPos, GetBoostRaceTexture());
        
        // Called before EndGroup so that the hover tests and popups share the booster group's
        // coordinates.
        RenderMouseOver();
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the whole inner panel inside UserClothesRect, so every rectangle used here is relative
    /// to that group. The nano machine mode swaps the avatar, stats and vehicle parts for the nano
    /// machine camera view.
    /// </summary>
    private void RenderClothes()
    {
        bool bInsMap = true;
        
        GUI.BeginGroup(UserClothesRect);
        
        Transform pAvatar = UserContainer.GetPlayer();
        cnAvatarAnimation pAvatarAni = pAvatar.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
        
        if (mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine)
        {
            // While the avatar is on a vehicle its render area is moved 100 pixels down.
            Rect tempCharacterRect = ownuser;
            if (pAvatarAni.iVehicle > 0)
                tempCharacterRect.y += 100;
            mInventoryManagerScript.RenderCharactor(tempCharacterRect);
        }
        
        GUIStyle centerStyle = new GUIStyle(GUI.skin.GetStyle("label"));
        centerStyle.alignment = TextAnchor.MiddleCenter;
        
        if (mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine)
        {
            GUI.Label(rectOneIcon, OneText);
            GUI.Label(rectManyIcon, ManyText);
            GUI.Label(rectDefenseIcon, DefenseText);
            
            Color tColor = GUI.color;
            GUI.color = new Color(0.8f, 1.0f, 1.0f);
            
            GUI.Label(rectOneLabel, mInventoryManagerScript.status.CurAttrib.iPointRat.ToString(), centerStyle);
            GUI.Label(rectManyLabel, mInventoryManagerScript.status.CurAttrib.iGroupRat.ToString(), centerStyle);
            GUI.Label(rectDefenseLabel, mInventoryManagerScript.status.CurAttrib.iDefenseRat.ToString(), centerStyle);
            
            GUI.color = tColor;
        }
        
        for (int i = 0; i < 3; i++)
        {
            if (mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine)
            {
                if (ownStatus.iNanoSlot[i] > 0)
                {
                    DrawNanoWin(nanowin2[i], i, false);
                }
                else
                {
                    DrawNanoWin(nanowin2[i], i, true);
                }
            }
            else
            {
                if (ownStatus.iNanoSlot[i] > 0)
                {
                    DrawNanoWin(nanowin[i], i, false);
                }
                else
                {
                    DrawNanoWin(nanowin[i], i, true);
                }
            }
        }
        
        cnAvatarThirdPersonMove myMove = (cnAvatarThirdPersonMove) pAvatar.GetComponent(typeof(cnAvatarThirdPersonMove));
        cnOwnAvatarStatus pOAS = (cnOwnAvatarStatus)pAvatar.GetComponent(typeof(cnOwnAvatarStatus));
        
        bool bVehicle = (pAvatarAni.iVehicle > 0);
        
        if (mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine)
        {
            DrawVehicle(strVehicleName == null);
        }
        
        bool bEvent = GameCondition.IsEventCondition(eCondition.eC_Combat);
        string strHop = ((bVehicle == true)?"HOP OFF":"HOP ON");
        bool bEnabled = GUI.enabled;
        // Because bInsMap is always true, the hop button is enabled only when the player is not in
        // an instance map. It also needs GUI already enabled, no combat event condition, an
        // equipped vehicle, and no special animation playing.
        GUI.enabled = bEnabled && !bEvent && (strVehicleName != null) && !pOAS.bInsMap == bInsMap && !pAvatarAni.IsSpecialAnimation();
        if (mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine)
        {
            if (strVehicleName != null)
            {
                // Focus is set before the request. When the warp call cooldown blocks boarding,
                // focus is set back and no packet is sent. Each packet's size comes from
                // marshalling its struct type.
                if (GUI.Button(vButRect, strHop))
                {
                    cnSystemMessageManager.SetFocusOUt(true);
                    
                    if (bVehicle == true)
                    {
                        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VEHICLE_OFF)), 
                            (int)ePACKET_TYPE.CL2FE_REQ_PC_VEHICLE_OFF,
                            new sP_CL2FE_REQ_PC_VEHICLE_OFF());
                    }
                    else
                    {
                        if (GameCondition.IsCoolTime((int)eGAME_CONDITION_MOTION.WARPRTCALL) == false)
                        {
                            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VEHICLE_ON)), 
                                (int)ePACKET_TYPE.CL2FE_REQ_PC_VEHICLE_ON,
                                new sP_CL2FE_REQ_PC_VEHICLE_ON());
                        }
                        else
                        {
                            cnSystemMessageManager.SetFocusOUt(false);
                        }
                    }
                }
            }
        }
        // Restores the enabled state saved before the hop button, so the controls that follow are
        // not affected by that button's conditions.
        GUI.enabled = bEnabled;
        
        if (mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine)
        {
            // The tuning animation view is 30 pixels taller than the machine view and is drawn
            // after it, so it covers the machine view while it plays.
            Rect vrect1 = new Rect(0, 0, 500, 300);
            AvatarUtil.DrawCamera(vrect1, cmNanoMachine);
            mInventoryManagerScript.RenderNanoMachine(nano2[0], nano2[1], nano2[2]);
            
            if (bNanoTuningAnimation == true)
            {
                Rect Nrect = new Rect(0, 0, 500, 330);
                AvatarUtil.DrawCamera(Nrect, cmNanoTuningAnimation);
            }
        }
        else
        {
            mInventoryManagerScript.RenderClothes(nano[0], nano[1], nano[2]);
        }
        
        for (int i = 0; i < 3; i++)
        {
            if (mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine)
            {
                if (ownStatus.iNanoSlot[i] > 0)
                {
                    DrawNanoType(nanotype2[i], i, false);
                }
                else
                {
                    DrawNanoType(nanotype2[i], i, true);
                }
            }
            else
            {
                if (ownStatus.iNanoSlot[i] > 0)
                {
                    DrawNanoType(nanotype[i], i, false);
                }
                else
                {
                    DrawNanoType(nanotype[i], i, true);
                }
            }
        }
        
        if (mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine)
        {
            // RepeatButton returns true on each GUI event while it is held, so the avatar turns
            // one degree about Y per event, and the turn speed follows the GUI event rate.
            if ( GUI.RepeatButton(rectLeftTurn, "", rightTurn) )
            {
                mInventoryManagerScript.OwnAvatar.transform.Rotate( 0f, 1f, 0f);
            }
            if ( GUI.RepeatButton( rectRightTurn, "", leftTurn) )
            {
                mInventoryManagerScript.OwnAvatar.transform.Rotate( 0f, -1f, 0f);
            }
        }
        
        // The central 60 percent of the panel: with a 489 by 260 rect this is (97.8, 52, 293.4,
        // 156). It is handed to DragButton with an empty placeholder hand-type item.
        Rect rectDrag = new Rect(UserClothesRect.width*0.2f, UserClothesRect.height*0.2f, UserClothesRect.width*0.6f, UserClothesRect.height*0.6f);
        mInventoryManagerScript.DragButton(rectDrag, new GUIContent(""), null, new InventoryManagerScript.PlayerInventoryItem(0, (int)InventoryManagerScript.sItemType.eItemType_Hand, "", 0, 0, 0,  
            InventoryManagerScript.sItemType.eItemType_Hand), false, true, InventoryManagerScript.sItemType.eItemType_Head);
        
        // operate user info
        DrawUserInfo();
        
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Call this before drawing nano slots or the vehicle window, because it fills the per-slot
    /// arrays those drawers index. Each slot's value is a nano id that keys both the Nano table and
    /// the avatar's nano bank.
    /// </summary>
    public void SetNanoInfo()
    {
        Transform pAvatar = UserContainer.GetPlayer();
        
        ownStatus = (cnOwnAvatarStatus)pAvatar.GetComponent(typeof(cnOwnAvatarStatus));
        cnAvatarStatus pStatus = (cnAvatarStatus)pAvatar.GetComponent(typeof(cnAvatarStatus));
        cnAvatarAnimation pAvatarAni = pAvatar.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
        
        for(int i = 0; i < 3; i++)
        {
            texSkillIcon[i] = new Texture();
            
            if (ownStatus.iNanoSlot[i] > 0)
            {
                NanoElement pNE = (NanoElement) TableContainer.GetTableData((int)eTDataTable.Nano, 0, ownStatus.iNanoSlot[i]);
                
                StringTableElement pSE = (StringTableElement) TableContainer.GetTableData((int)eTDataTable.Nano, 1, pNE.m_iNanoName);
                
                int iMaxStamina = pNE.m_iNanoBattery1;
                
                sNano tempNano = ownStatus.aNanoBank[ownStatus.iNanoSlot[i]];
                // Stamina is measured against the table's battery value and capped at 1. For
                // example, 75 of 150 gives 0.5. Empty slots keep their earlier name and type, but
                // DrawNanoWin does not read them for an empty slot.
                fNanoStminaRatio[i] = Mathf.Min( 1.0f, (float)tempNano.iStamina / (float)iMaxStamina);
                
                strNanoName[i] = pSE.m_strName;
                strNanoType[i] = pSE.m_strComment1;
                
                iNanoType[i] = pNE.m_iStyle;
                
                SkillElement pSEl = (SkillElement) TableContainer.GetTableData((int)eTDataTable.Skill, 0, tempNano.iSkillID);
                
                // The skill icon is replaced only when the skill row exists. Otherwise the slot
                // keeps the blank texture assigned at the start of the loop.
                if (pSEl != null)
                {
                    IconElement pIE = (IconElement) TableContainer.GetTableData((int)eTDataTable.Skill, 2, pSEl.m_iIcon);
                    texSkillIcon[i] = AvatarUtil.GetIconTexture(pIE);
                }
            }
        }
        
        // Equipment slot 8 is read as the vehicle. A positive id is resolved to its item name
        // string, and anything else stores null to mark the vehicle slot empty.
        if (pStatus.iEquipSlot[8] > 0)
        {
            ItemElement pIE = (ItemElement)TableContainer.GetTableData(
                (int)eTDataTable.Item, 0, pStatus.iEquipSlot[8]);
            
            StringTableElement pSE = (StringTableElement) TableContainer.GetTableData((int)eTDataTable.Item, 1, pIE.m_iItemName);
            
            strVehicleName = pSE.m_strName;
        }
        else
        {
            strVehicleName = null;
        }
    }
}
