/*
 * Only draws with IMGUI; every action goes to the CnCharSelectionMode on the same object, which
 * also sets the enable flags. SetCharNames turns the mode's first four character infos into button
 * labels. OnGUI sets GUI.enabled before each button group and ends with true, so later GUI code
 * isn't left disabled.
 */
using UnityEngine;

// The character selection screen: the characters' names and levels (a click selects one), Enter, Create, Delete with
// the first name typed to confirm, Logout and the rotate buttons, each enabled as CnCharSelectionMode's flags say.
public class CnGuiCharSelection : MonoBehaviour
{
	public bool bGUIEnabled;
	public bool bWarpShard;
	public bool bMusic;
	public bool bDeletePressed;
	public bool bDeleteUIEnabled = true;
	public bool bCreateButtonEnable;
	public bool bDeleteButtonEnable;
	public bool bEnterButtonEnabled;
	public string strCurName = "";
	public string strLevel = "";
	public string strFirstName = "";
	public GameObject cam;
	public GameObject[] camMyAvatars = new GameObject[4];
	public Texture texBack;

	/// <summary>
	/// One entry per selection slot, with the same index as arrCharacterInfo; null means an empty
	/// slot and draws no button.
	/// </summary>
	private string[] arrCharNames = new string[4];
	private CnCharSelectionMode pMode;
	private MusicController mc;

	void Awake()
	{
		pMode = GetComponent(typeof(CnCharSelectionMode)) as CnCharSelectionMode;
		mc = FindObjectOfType(typeof(MusicController)) as MusicController;
	}

	public void LoadAssets()
	{
		texBack = (Texture)AssetLoader.Load("GUI/CharSelection/back.png", typeof(Texture));
	}

	public void FreeAssets()
	{
		texBack = null;
	}

	public void ResetMusicOff()
	{
		// False when there is no MusicController, so the music then counts as off.
		bMusic = mc != null && mc.GetMusicVolume() != 0;
	}

	public void SetCharNames()
	{
		for (int i = 0; i < arrCharNames.Length; i++)
		{
			sCharacterInfo charInfo = pMode.arrCharacterInfo[i];
			// A slot whose iNameCheck isn't 1 shows "Player" instead of the stored first and last
			// name, and an empty slot gets null.
			if (charInfo.bEmpty)
				arrCharNames[i] = null;
			else if (charInfo.sStyle.iNameCheck == 1)
				arrCharNames[i] = charInfo.sStyle.szFirstName + " " + charInfo.sStyle.szLastName;
			else
				arrCharNames[i] = "Player";
		}
	}

	public void ClearCharNames()
	{
		for (int i = 0; i < arrCharNames.Length; i++)
			arrCharNames[i] = null;
	}

	public void SetCurCharNameNLevel(int iIndex, int iLevel)
	{
		// For an empty slot this is null, and the label then shows only "  Lv" with the level.
		strCurName = arrCharNames[iIndex];
		strLevel = iLevel.ToString();
	}

	void OnGUI()
	{
		if (texBack != null)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texBack);

		GUI.enabled = bGUIEnabled;
		for (int i = 0; i < arrCharNames.Length; i++)
		{
			if (arrCharNames[i] != null && GUI.Button(new Rect(40, 100 + i * 50, 300, 40), arrCharNames[i] + "  Lv " + pMode.arrCharacterInfo[i].iLevel))
				pMode.SetCurCharacter(i);
		}
		GUI.Label(new Rect(540, 80, 200, 30), strCurName + "  Lv " + strLevel);

		// RepeatButton is true on every frame it is held, so holding it keeps rotating.
		if (GUI.RepeatButton(new Rect(500, 560, 60, 40), "<"))
			pMode.RotateLeft();
		if (GUI.RepeatButton(new Rect(720, 560, 60, 40), ">"))
			pMode.RotateRight();

		GUI.enabled = bGUIEnabled && bEnterButtonEnabled && !bDeletePressed;
		if (GUI.Button(new Rect(540, 620, 200, 50), bWarpShard ? "Warp" : "Enter"))
		{
			// Cleared at once, so no button can be pressed a second time until something sets
			// bGUIEnabled again.
			bGUIEnabled = false;
			pMode.Play();
		}
		GUI.enabled = bGUIEnabled && bCreateButtonEnable && !bDeletePressed;
		if (GUI.Button(new Rect(40, 620, 150, 40), "Create"))
			pMode.CreateCharacter();
		// Unlike Enter and Create, Delete stays pressable while the confirm dialog is open.
		GUI.enabled = bGUIEnabled && bDeleteButtonEnable;
		if (GUI.Button(new Rect(200, 620, 150, 40), "Delete"))
			bDeletePressed = true;
		GUI.enabled = bGUIEnabled;
		if (GUI.Button(new Rect(1100, 20, 150, 40), "Logout"))
			pMode.Logout();

		if (bDeletePressed)
		{
			GUI.Box(new Rect(440, 260, 400, 160), "Type the first name of " + strCurName + " to delete it", "box");
			// With bDeleteUIEnabled off, the text field, Confirm and Cancel are all greyed out
			// together.
			GUI.enabled = bGUIEnabled && bDeleteUIEnabled;
			strFirstName = GUI.TextField(new Rect(490, 310, 300, 30), strFirstName);
			if (GUI.Button(new Rect(490, 360, 140, 40), "Confirm"))
				pMode.DeleteCharacter(strFirstName);
			if (GUI.Button(new Rect(650, 360, 140, 40), "Cancel"))
				bDeletePressed = false;
		}
		GUI.enabled = true;
	}
}
