/*
 * SetNanoInfo fills curNanoInfo with a nano's three tune IDs and their names from table data.
 * OnGUI then draws a button for each slot while bShow and bGUIEnabled are both set. A click stores
 * the slot index (0 to 2) in iSendSkill and sends that index, with a GUI event, to
 * MODE.NANOFREETUNING.
 */
using UnityEngine;

// The nano tuning screen: the nano's three tune options while shown; a click sends the choice to NanoFreeTuningMode.
public class CnGuiNanoFreeTuning : MonoBehaviour
{
	public struct sTuneInfo
	{
		public int iTuneNum;
		public string strName;
	}

	public class cnNanoTuneInfo
	{
		public int iID;
		public sTuneInfo[] arrTuneInfo = new sTuneInfo[3];
	}

	public bool bShow;
	public bool bGUIEnabled = true;
	public int iSendSkill;
	public cnNanoTuneInfo curNanoInfo = new cnNanoTuneInfo();

	public void SetNanoInfo(int iNanoID)
	{
		NanoElement pNano = (NanoElement)TableContainer.GetTableData((int)eTDataTable.Nano, 0, iNanoID);
		int[] arrTune = { pNano.m_iTune1, pNano.m_iTune2, pNano.m_iTune3 };
		curNanoInfo.iID = iNanoID;
		for (int i = 0; i < arrTune.Length; i++)
		{
			NanoTuneElement pTune = (NanoTuneElement)TableContainer.GetTableData((int)eTDataTable.Nano, 4, arrTune[i]);
			// arrTuneInfo holds structs, so writing through the array index changes the stored
			// element itself rather than a copy.
			curNanoInfo.arrTuneInfo[i].iTuneNum = arrTune[i];
			curNanoInfo.arrTuneInfo[i].strName = ((StringTableElement)TableContainer.GetTableData((int)eTDataTable.Nano, 1, pTune.m_iTuneName)).m_strName;
		}
	}

	void OnGUI()
	{
		if (!bShow || !bGUIEnabled)
			return;
		for (int i = 0; i < curNanoInfo.arrTuneInfo.Length; i++)
		{
			// The slots stack 60 px apart from y 200, so slot 2 sits at y 320. Each is 280 px
			// wide, with its right edge 40 px from the screen's right edge.
			if (GUI.Button(new Rect(Screen.width - 320, 200 + i * 60, 280, 50), curNanoInfo.arrTuneInfo[i].strName))
			{
				iSendSkill = i;
				cnEvent tuneEvent = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_SENDTOMODE, (int)NanoFreeTuningMode.FuncType.ReceiveNanoFreeTune);
				cnEvent.SendEvent(tuneEvent, (int)MODE.NANOFREETUNING, i);
			}
		}
	}
}
