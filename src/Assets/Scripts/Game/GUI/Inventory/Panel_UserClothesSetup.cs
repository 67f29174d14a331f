/*
 * Awake sizes the panel's fixed arrays (three entries per nano slot, four names), fills the guide
 * names from the Guide table and caches the skin's label, turn and info styles; ScrollWindow then
 * moves fWindowScroll toward 1 on each call.
 */
using UnityEngine;

// Panel_UserClothes's other half: its arrays, its styles from the inventory's skin, the inventory script, the guide
// names from the tables, and the panel's slide-in.
public partial class Panel_UserClothes : MonoBehaviour
{
	void Awake()
	{
		strNanoName = new string[3];
		strNanoType = new string[3];
		fNanoStminaRatio = new float[3];
		iNanoType = new int[3];
		texSkillIcon = new Texture[3];
		ClassName = new string[] { "", "", "", "" };
		GuideName = new string[4];
		for (int i = 0; i < GuideName.Length; i++)
		{
			// Guide rows are numbered from 1, so entry i reads row i + 1.
			GuideName[i] = ((StringTableElement)TableContainer.GetTableData((int)eTDataTable.Guide, 1, i + 1)).m_strName;
		}

		mInventoryManagerScript = mInventoryManager.GetComponent(typeof(InventoryManagerScript)) as InventoryManagerScript;
		GUISkin skin = mInventoryManagerScript.FFGuiSkin;
		whitesmalllabel = skin.GetStyle("whitesmalllabel");
		lightbluesmalllabel = skin.GetStyle("lightbluesmalllabel");
		bluesmalllabel = skin.GetStyle("bluesmalllabel");
		redsmalllabel = skin.GetStyle("redsmalllabel");
		yellowsmalllabel = skin.GetStyle("yellowsmalllabel");
		leftTurn = skin.GetStyle("leftturn");
		rightTurn = skin.GetStyle("rightturn");
		infoStyle = skin.GetStyle("infobox");
	}

	private void ScrollWindow()
	{
		// With fScrollFos 2 at 60 fps, each call adds about 0.033, so the value reaches the 1.0
		// cap after 30 frames and stays there.
		fWindowScroll = Mathf.Min(1.0f, fWindowScroll + Time.deltaTime * fScrollFos);
	}
}
