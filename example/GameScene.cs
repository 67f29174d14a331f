/*
 * Builds the game's scene objects in code and starts the login mode. Load runs Build through
 * PlayerLoop.LoadScene, keeps the GameFrame that Build returns, and then sends a CF_CREATEGAMEMODE
 * event for the login mode. Build creates the main camera, the network, music and system message
 * objects, and the bullet and npc containers, which it registers in GlobalManager. It then creates
 * each mode object with its behaviours switched off, fills their fields, and hands them to a new
 * GameFrame. Tex, Texs and Rects turn names and one start position plus a step into arrays of
 * textures and rects.
 */
using System;
using UnityEngine;

// The game's scene, built in code as the Unity scene would hold it (engine scenes are not written): GameFrame with its
// mode objects, the first-use hints, the network, the music, the cameras and the containers the jobs reach. Fields that
// the scene would wire are set here; missing art comes from AssetLoader as blank placeholders.
public static class GameScene
{
	public static GameFrame Load()
	{
		// Build runs inside the callback, so frame stays null unless LoadScene has called it by
		// the time LoadScene returns.
		GameFrame frame = null;
		PlayerLoop.LoadScene(() => { frame = Build(); });
		// Slot 0 carries the mode number; MODE.LOGIN is 1 because MODE numbers its members from 0,
		// starting with MAINGAME.
		cnEvent loginMode = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE);
		loginMode[0] = (int)MODE.LOGIN;
		cnEvent.SendEvent(loginMode);
		return frame;
	}

	static Texture Tex(string strName)
	{
		// Tex("Loading") loads "GUI/Loading.png". The direct cast throws if the loaded object is
		// not a Texture, while a null result passes through as null.
		return (Texture)AssetLoader.Load("GUI/" + strName + ".png", typeof(Texture));
	}

	static Texture[] Texs(string strName, int iCount)
	{
		// The index is appended to the name, so Texs("NanoType", 3) loads NanoType0, NanoType1 and
		// NanoType2; an iCount of 0 gives an empty array.
		Texture[] arrTex = new Texture[iCount];
		for (int i = 0; i < iCount; i++)
			arrTex[i] = Tex(strName + i);
		return arrTex;
	}

	static Rect[] Rects(float x, float y, float w, float h, float dx, float dy, int iCount)
	{
		// Each rect moves by (dx, dy) from the one before. For example, Rects(330, 20, 64, 64, 0,
		// 80, 3) gives rects at (330, 20), (330, 100) and (330, 180), each 64 by 64.
		Rect[] arrRect = new Rect[iCount];
		for (int i = 0; i < iCount; i++)
			arrRect[i] = new Rect(x + dx * i, y + dy * i, w, h);
		return arrRect;
	}

	// A mode object starts inactive: its behaviours are off until GameFrame's CreateGameMode turns it on.
	static GameObject Mode(string strName, params Type[] arrTypes)
	{
		GameObject obj = new GameObject(strName);
		foreach (Type type in arrTypes)
			((Behaviour)obj.AddComponent(type)).enabled = false;
		return obj;
	}

	static GameObject Camera(string strName, Type type)
	{
		// Each call makes a separate object, so every camera field below gets its own Camera.
		GameObject obj = new GameObject(strName);
		obj.AddComponent(typeof(Camera));
		if (type != null)
			obj.AddComponent(type);
		return obj;
	}

	static GameFrame Build()
	{
		GameObject mainCamera = Camera("Main Camera", typeof(cnPlayerCamera));
		mainCamera.tag = "MainCamera";
		new GameObject("Network").AddComponent(typeof(cnNetwork));
		new GameObject("Music").AddComponent(typeof(MusicController));
		new GameObject("SystemMessage").AddComponent(typeof(cnSystemMessageManager));

		GameObject bullets = new GameObject("BulletContainer");
		bullets.AddComponent(typeof(BulletContainer));
		// Registering the container under its csGameObjectID lets other code fetch it with
		// GlobalManager.GetManager instead of keeping a reference.
		GlobalManager.SetManager((int)csGameObjectID.kObjectContainer_Bullet, bullets);
		GameObject npcs = new GameObject("NpcContainer");
		npcs.AddComponent(typeof(NpcContainer));
		GlobalManager.SetManager((int)csGameObjectID.kObjectContainer_Npc, npcs);

		GameObject charSelection = Mode(CnCharSelectionMode.OwnName, typeof(CnCharSelectionMode), typeof(CnGuiCharSelection));
		CnGuiCharSelection guiSelection = charSelection.GetComponent(typeof(CnGuiCharSelection)) as CnGuiCharSelection;
		guiSelection.cam = Camera("CharSelectionCamera", typeof(cnSimpleCharRenderCamera));
		// One camera is created per entry of an array whose length CnGuiCharSelection sets, so
		// that array must already exist.
		for (int i = 0; i < guiSelection.camMyAvatars.Length; i++)
			guiSelection.camMyAvatars[i] = Camera("MyAvatarCamera" + i, typeof(cnSimpleCharRenderCamera));

		GameObject userEquip = Mode("UserEquip", typeof(CnEquip), typeof(InventoryManagerScript), typeof(Panel_UserClothes), typeof(cnBank));
		InventoryManagerScript inventory = userEquip.GetComponent(typeof(InventoryManagerScript)) as InventoryManagerScript;
		inventory.FFGuiSkin = new GUISkin();
		inventory.FFSlot = new GUIStyle();
		inventory.FFSlotEmpty = new GUIStyle();
		inventory.goldItemBox = new GUIStyle();
		inventory.silverItemBox = new GUIStyle();
		inventory.cmAvatar = (Camera)Camera("InventoryAvatarCamera", null).GetComponent(typeof(Camera));
		// pUnequipPopup must already exist on the inventory; only its rects and colours are set
		// here.
		UnequipPopup unequip = inventory.pUnequipPopup;
		unequip.rectWindow = new Rect(730f, 380f, 440f, 300f);
		unequip.rect = new Rect(10f, 20f, 420f, 270f);
		unequip.rectIcon = new Rect(0f, 0f, 62f, 62f);
		unequip.rectName = new Rect(70f, 0f, 200f, 40f);
		unequip.rectClose = new Rect(396f, -16f, 20f, 20f);
		unequip.rectUnEquipBut = new Rect(270f, 236f, 140f, 30f);
		unequip.colorW = Color.white;
		unequip.colorGreen = Color.green;
		unequip.colorRed = Color.red;
		Panel_UserClothes panel = userEquip.GetComponent(typeof(Panel_UserClothes)) as Panel_UserClothes;
		// The panel gets the whole inventory object rather than the InventoryManagerScript
		// component.
		panel.mInventoryManager = userEquip;
		panel.cmNanoMachine = (Camera)Camera("NanoMachineCamera", typeof(cnSimpleCharRenderCamera)).GetComponent(typeof(Camera));
		panel.cmNanoTuningAnimation = (Camera)Camera("NanoTuningCamera", null).GetComponent(typeof(Camera));
		panel.nanoTypeText = Texs("NanoType", 3);
		panel.GuideIconText = Texs("GuideIcon", 4);
		panel.ClassIconText = Texs("ClassIcon", 4);
		panel.nano = Rects(330f, 20f, 64f, 64f, 0f, 80f, 3);
		// Here the step runs along x: Rects(20, 330, 64, 64, 80, 0, 3) gives x positions 20, 100
		// and 180, all at y 330.
		panel.nano2 = Rects(20f, 330f, 64f, 64f, 80f, 0f, 3);
		panel.nanowin = Rects(330f, 20f, 155f, 39f, 0f, 80f, 3);
		panel.nanowin2 = Rects(20f, 300f, 155f, 39f, 160f, 0f, 3);
		panel.nanotype = Rects(440f, 50f, 40f, 12f, 0f, 80f, 3);
		panel.nanotype2 = Rects(130f, 330f, 40f, 12f, 160f, 0f, 3);

		GameObject mainGame = Mode("MainGame", typeof(cnMainGame), typeof(cnNanoWheel), typeof(cnQuickSlot));
		cnNanoWheel nanoWheel = mainGame.GetComponent(typeof(cnNanoWheel)) as cnNanoWheel;
		nanoWheel.pMenuSkin = new GUISkin();
		nanoWheel.bRender = true;
		nanoWheel.WindowRect = new Rect(0f, 0f, 240f, 120f);
		nanoWheel.ABCIcon = Texs("ABCIcon", 3);
		nanoWheel.ABCBack = Texs("ABCBack", 3);
		nanoWheel.ABCGumBall = Texs("ABCGumBall", 3);
		nanoWheel.SlotIcon = Texs("SlotIcon", 3);
		nanoWheel.CoolTime = Texs("CoolTime", 7);
		nanoWheel.ABCIconRect = Rects(10f, 70f, 20f, 20f, 80f, 0f, 3);
		nanoWheel.SlotIconRect = Rects(10f, 150f, 20f, 20f, 80f, 0f, 3);
		nanoWheel.ABCBackRect = Rects(0f, 60f, 70f, 70f, 80f, 0f, 3);
		nanoWheel.NanoRect = Rects(5f, 65f, 60f, 60f, 80f, 0f, 3);
		nanoWheel.SkillRect = Rects(20f, 10f, 40f, 40f, 80f, 0f, 3);
		nanoWheel.GumBallRect = Rects(0f, 60f, 70f, 70f, 80f, 0f, 3);
		nanoWheel.backTexture = Tex("NanoWheelBack");
		nanoWheel.SkillBack = Tex("SkillBack");
		nanoWheel.NanoSBar = Tex("NanoStaminaBar");
		nanoWheel.R_Bar = Tex("NanoStamina");
		nanoWheel.PotionCount = Tex("NanoBattery");
		nanoWheel.BoostCount = Tex("WeaponBattery");
		nanoWheel.CoolTime_00 = Tex("CoolTime");
		// These are three empty slots, filled in later by other code.
		nanoWheel.NanoIcon = new Texture[3];
		nanoWheel.SkillIcon = new Texture[3];
		cnQuickSlot quickSlot = mainGame.GetComponent(typeof(cnQuickSlot)) as cnQuickSlot;
		// The quick slot points at the same inventory object as the clothes panel.
		quickSlot.mInventoryManager = userEquip;
		quickSlot.QuickPanelRect = new Rect(360f, 660f, 300f, 40f);
		quickSlot.EquippedContentRect = new Rect(10f, 3f, 290f, 34f);
		quickSlot.RectQuickSlotBG = new Rect(360f, 655f, 300f, 50f);
		quickSlot.QuickSlotBG = Tex("QuickSlotBack");

		GameObject nanoFreeTuning = Mode("NanoFreeTuning", typeof(NanoFreeTuningMode), typeof(CnGuiNanoFreeTuning));

		// FirstUse is not built with Mode, so its cnGuiFirstUse stays enabled from the start.
		GameObject firstUse = new GameObject("FirstUse");
		cnGuiFirstUse guiFirstUse = firstUse.AddComponent(typeof(cnGuiFirstUse)) as cnGuiFirstUse;
		guiFirstUse.BubbleSkin = new GUISkin();
		guiFirstUse.BubbleStyle = new GUIStyle();
		guiFirstUse.texComputress = Tex("Computress");
		// These two are loaded as Texture2D, not through Tex, because the fields are typed
		// Texture2D.
		guiFirstUse.texIcon = (Texture2D)AssetLoader.Load("GUI/FirstUseIcon.png", typeof(Texture2D));
		guiFirstUse.texIconSelected = (Texture2D)AssetLoader.Load("GUI/FirstUseIconSelected.png", typeof(Texture2D));

		GameObject gameFrameObject = new GameObject("GameFrame");
		// GameFrame is created last, so every object assigned to it below already exists.
		GameFrame frame = gameFrameObject.AddComponent(typeof(GameFrame)) as GameFrame;
		frame.LoginMode = Mode("LoginMode", typeof(CnLoginMode));
		frame.CharacterSelection = charSelection;
		frame.CharacterCreation = Mode("CharacterCreation", typeof(CnCharCreationMode));
		frame.NameCreation = Mode("NameCreation", typeof(CnCharNameCreationMode));
		frame.MainGame = mainGame;
		frame.UserEquip = userEquip;
		frame.Bank = userEquip;
		frame.NpcIcon = Mode("NpcIcon", typeof(NpcIconMode));
		frame.WorldMap = Mode("WorldMap", typeof(WorldMapMode));
		frame.DexterScene = Mode("DexterScene", typeof(cnDexterShipEventScene));
		frame.NanoFreeTuning = nanoFreeTuning;
		frame.FirstUse = firstUse;
		frame.LoadTexture = Tex("Loading");
		frame.BackTexture = Tex("Black");
		frame.WhiteTexture = Tex("White");
		frame.CombatTexture = Tex("Combat");
		return frame;
	}
}
