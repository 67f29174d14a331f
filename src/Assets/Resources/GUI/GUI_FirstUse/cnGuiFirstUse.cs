/*
 * Shows first-use hints in two ways: a row of clickable icons near the bottom right, and one
 * speech bubble at a time with a picture and a voice clip. AddToIconArray reads a hint's timing,
 * help-page link and text from the first-use tables. It then queues an icon and either shows the
 * bubble at once or queues it. Each UpdateFirstUse call removes expired icons, moves to the next
 * queued bubble when the current one's time is up, and reads the full-map state that chooses the
 * icon layout. OnFirstUseGUI draws from the same queues and sends clicks to OnButtonPressed and
 * OnComputressExitPressed; Start creates the queues, so it must run before the rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cnGuiFirstUse : MonoBehaviour
{
	/// <summary>
	/// Copied from the full-map reply in UpdateFirstUse; when true, icons are drawn inside the
	/// centred 1020x638 panel instead of along the screen edge.
	/// </summary>
	private bool bHelpMode;

	/// <summary>
	/// fTimeToDisappear is an absolute Time.time value; the help-page pair is sent when the icon is
	/// clicked.
	/// </summary>
	public struct sIconInfo
	{
		public int iTableID;
		public int		iLinkHelpPageMain;
		public int		iLinkHelpPageSub;
		public float		fTimeToDisappear;
	}

	/// <summary>
	/// While waiting in queCompuHelp, fTimeToStay holds a duration; once the entry becomes
	/// sCurInfo, it is turned into an absolute Time.time deadline.
	/// </summary>
	public struct sCompInfo
	{
		public int iTableID;
		public float		fTimeToStay;
		public string		strName;
		public string		strDesc;
		public string		strSoundFile;
	}

	/// <summary>
	/// Icons in arrival order; the index used by the draw loops and OnButtonPressed is the position
	/// in this queue.
	/// </summary>
	public Queue<sIconInfo>		queHelpIcons;
	/// <summary>
	/// Bubbles waiting for the current one to close or expire, including ones put back because
	/// their menu condition did not hold.
	/// </summary>
	public Queue<sCompInfo>		queCompuHelp;

	/// <summary>
	/// Icon count taken at the start of UpdateFirstUse, before expired icons are removed.
	/// </summary>
	public int						iCount;

	public Texture texComputress;

	public Texture2D texIcon;
	public Texture2D texIconSelected;

	/// <summary>
	/// True while a bubble is on screen; while it is set, AddToIconArray queues new bubbles instead
	/// of showing them.
	/// </summary>
	public bool bComputress;
    public GUISkin BubbleSkin;
	public GUIStyle BubbleStyle;
	public GUIStyle ButtonStyle;
	private GUIStyle BubbleClose;
	public Rect rectBubble;

	/// <summary>
	/// The bubble shown or last shown; its fTimeToStay deadline drives the advance in
	/// UpdateFirstUse, and it starts at 0, so the first update already looks at the queue.
	/// </summary>
	private sCompInfo sCurInfo;

    /// <summary>
    /// Holds the current voice clip; it is destroyed before a new one is made and when hints are
    /// dismissed.
    /// </summary>
    private GameObject SoundObject;

	/// <summary>
	/// Empties both queues but leaves a bubble that is already showing on screen.
	/// </summary>
	public void ClearFirstUse()
	{
		queHelpIcons.Clear();
		queCompuHelp.Clear();
	}

	/// <summary>
	/// Enqueues ten icons with table ID 0 at fixed offsets from the current time; their help-page
	/// link fields stay 0.
	/// </summary>
	public void Populate()
	{
		sIconInfo Info = new sIconInfo();

		Info.iTableID = 0;
		Info.fTimeToDisappear = Time.time + 500000;
		queHelpIcons.Enqueue(Info);

		sIconInfo Info2 = new sIconInfo();
		Info2.iTableID = 0;
		Info2.fTimeToDisappear = Time.time + 1000000;
		queHelpIcons.Enqueue(Info2);

		sIconInfo Info6 = new sIconInfo();
		Info6.iTableID = 0;
		Info6.fTimeToDisappear = Time.time + 150000;
		queHelpIcons.Enqueue(Info6);

		sIconInfo Info7 = new sIconInfo();
		Info7.iTableID = 0;
		Info7.fTimeToDisappear = Time.time + 2000000;
		queHelpIcons.Enqueue(Info7);

		sIconInfo Info8 = new sIconInfo();
		Info8.iTableID = 0;
		Info8.fTimeToDisappear = Time.time + 200005;
		queHelpIcons.Enqueue(Info8);

		sIconInfo Info9 = new sIconInfo();
		Info9.iTableID = 0;
		Info9.fTimeToDisappear = Time.time + 300000;
		queHelpIcons.Enqueue(Info9);

		sIconInfo Info12 = new sIconInfo();
		Info12.iTableID = 0;
		Info12.fTimeToDisappear = Time.time + 300000;
		queHelpIcons.Enqueue(Info12);

		sIconInfo Info14 = new sIconInfo();
		Info14.iTableID = 0;
		Info14.fTimeToDisappear = Time.time + 350000000;
		queHelpIcons.Enqueue(Info14);

		sIconInfo Info15 = new sIconInfo();
		Info15.iTableID = 0;
		Info15.fTimeToDisappear = Time.time + 400000;
		queHelpIcons.Enqueue(Info15);

		sIconInfo Info16 = new sIconInfo();
		Info16.iTableID = 0;
		Info16.fTimeToDisappear = Time.time + 4500000;
		queHelpIcons.Enqueue(Info16);

	}
	// Use this for initialization
	void Start()
	{
		// The queues are created here, so no other method may use them before Start.
		queHelpIcons = new Queue<sIconInfo>();
		queCompuHelp = new Queue<sCompInfo>();
		ButtonStyle = new GUIStyle();
		ButtonStyle.normal.background = texIcon;
		ButtonStyle.active.background = texIcon;
		ButtonStyle.hover.background = texIconSelected;

		BubbleClose = BubbleSkin.GetStyle("close");
	}

	public void OnFirstUseGUI()
	{
		GUI.depth = 5;

		if (bComputress)
		{
			GUI.Box(rectBubble, sCurInfo.strDesc, BubbleStyle);

			// The close button sits 400 px above the bottom edge, next to the bubble bottom that
			// AddToIconArray places 405 px up.
			Rect rectExit = new Rect(163, Screen.height - 400, 23, 23);
			if (GUI.Button(rectExit, "", BubbleClose))
			{
				OnComputressExitPressed();
			}

			Rect rectPos = new Rect(0, Screen.height - 434, 244, 380);
			GUI.Label(rectPos, texComputress);
		}

		if (bHelpMode == false)
		{
			// Help Mode Off!
			if (queHelpIcons.Count > 5)
			{
				// Display first 5
				for (int i = 0; i < 5; i++)
				{
					GUI.depth = 5;
					// With more than five icons, the oldest five fill the lower row at x =
					// Screen.width - 45 * (5 - i), so i = 0 lands 225 px from the right edge and i
					// = 4 lands 45 px from it.
					Rect rectPos = new Rect(Screen.width - 45 * (5 - i), Screen.height - 190, 38, 38);
					if (GUI.Button(rectPos, "", ButtonStyle))
					{
						OnButtonPressed(i);
					}
				}

				// Display rest
				for (int i = 5; i < queHelpIcons.Count; i++)
				{
					GUI.depth = 5;
					// Newer icons go in a row 45 px higher, right-aligned the same way: with 7
					// icons, i = 5 sits at Screen.width - 90 and i = 6 at Screen.width - 45.
					Rect rectPos = new Rect(Screen.width - 45 * (queHelpIcons.Count - i), Screen.height - 235, 38, 38);
					if (GUI.Button(rectPos, "", ButtonStyle))
					{
						OnButtonPressed(i);
					}
				}
			}
			else
			{
				// Display all
				for (int i = 0; i < queHelpIcons.Count; i++)
				{
					// Five or fewer icons: the newest sits at Screen.width - 45 and each older one
					// 45 px further left.
					Rect rectPos = new Rect(Screen.width - 45 * (queHelpIcons.Count - i), Screen.height - 190, 38, 38);
					if (GUI.Button(rectPos, "", ButtonStyle))
					{
						OnButtonPressed(i);
					}
				}
			}
		}
		else
		{
			// Full-map mode draws one row at the top of a panel centred on screen; the newest icon
			// starts at x = 943 - 45 = 898 inside the panel.
			Rect rectBar = new Rect(Screen.width / 2 - 510, Screen.height / 2 - 319, 1020, 638);
			GUI.BeginGroup(rectBar);

			for (int i = 0; i < queHelpIcons.Count; i++)
			{
				Rect rectPos = new Rect(943 - 45 * (queHelpIcons.Count - i), 7, 35, 35);
				if (GUI.Button(rectPos, "", ButtonStyle))
				{
					OnButtonPressed(i);
				}
			}
			GUI.EndGroup();
		}
	}

	public void AddToIconArray(int iTableID)
	{
        // If the assigned bubble style has no name, it is replaced by a word-wrapping copy of the
        // skin's box style before any bubble is measured.
        if (BubbleStyle.name == "")
        {
            BubbleStyle = new GUIStyle(BubbleSkin.box);
            BubbleStyle.wordWrap = true;
        }

		sIconInfo Info = new sIconInfo();

		Info.iTableID = iTableID;

		FirstUseTableElement Data;
		// Table 0 of the first-use container gives the timing and help links for this ID; table 1,
		// looked up by the string index found there, gives the name, text and sound file name.
		Data = (FirstUseTableElement)(TableContainer.GetTableData((int)TableContainer.WHICH.FIRSTUSE, 0, iTableID));
		Info.fTimeToDisappear = Time.time + Data.m_iIconDuration;
		Info.iLinkHelpPageMain = Data.m_iHelpMain;
		Info.iLinkHelpPageSub = Data.m_iHelpSub;

		sCompInfo CompInfo = new sCompInfo();
		CompInfo.iTableID = iTableID;
		CompInfo.fTimeToStay = Data.m_iCompDuration;

		StringTableElement StringData;
		StringData = (StringTableElement)(TableContainer.GetTableData((int)TableContainer.WHICH.FIRSTUSE, 1, Data.m_iString));
		CompInfo.strName = StringData.m_strName;
		CompInfo.strDesc = StringData.m_strComment;
		CompInfo.strSoundFile = StringData.m_strComment1;

		// At 10 icons, the oldest is dropped before the new one is added.
		if (queHelpIcons.Count == 10)
			queHelpIcons.Dequeue();

		queHelpIcons.Enqueue(Info);

		if (bComputress)
		{
			queCompuHelp.Enqueue(CompInfo);
		}
		else
		{
			cnEvent evnt;
			// Asks the menu system for the active menu index; the reply is written back into
			// evnt[0].
			evnt = new cnEvent((int)cnEvent.EVENT_SUB_TYPE.MENU_TYPE, (int)cnEvent.MENU_EVENT.MENU_GET_ACTIVE_MENU_INDEX);
            cnEvent.SendEvent(evnt);
			int iMenu = (int)evnt[0];
			// Hints for inventory, weapon switching, missions, email and map are held back while
			// any menu other than EQUIP is active. They wait in queCompuHelp and are retried when
			// UpdateFirstUse or the close button takes the next bubble.
			if ((iMenu != (int)MODE.EQUIP) && (
				iTableID == (int)cnFirstUseSysManager.eConditon.OpenInventory ||
				iTableID == (int)cnFirstUseSysManager.eConditon.WeaponsSwitching ||
				iTableID == (int)cnFirstUseSysManager.eConditon.ActivateMissions ||
				iTableID == (int)cnFirstUseSysManager.eConditon.Email ||
				iTableID == (int)cnFirstUseSysManager.eConditon.Map))
			{
				queCompuHelp.Enqueue(CompInfo);
			}
			else
			{
				bComputress = true;
				sCurInfo.iTableID = iTableID;
				sCurInfo.strDesc = StringData.m_strComment;
				sCurInfo.strName = StringData.m_strName;
				sCurInfo.fTimeToStay = Time.time + Data.m_iCompDuration;

                // The string table's sound name becomes an asset path under "FU Sound/" with a
                // .wav extension.
                StartCoroutine(FirstUseSoundLoad("FU Sound/" + CompInfo.strSoundFile + ".wav"));

                float minWidth, maxWidth;
                BubbleStyle.CalcMinMaxWidth(new GUIContent(sCurInfo.strDesc), out minWidth, out maxWidth);
                // Width is the text's unwrapped width clamped to 100..300: a 450 px line gives 300
                // and wraps, and a 60 px line gives 100.
                rectBubble.width = Mathf.Max(100, Mathf.Min(300, maxWidth));
                // Height is measured at 10 px less than the width; y puts the bubble's bottom edge
                // 405 px above the screen bottom.
                rectBubble.height = BubbleSkin.box.CalcHeight(new GUIContent(sCurInfo.strDesc), rectBubble.width - 10);
                rectBubble.x = 10;
                rectBubble.y = Screen.height - 405 - rectBubble.height;
			}
		}
	}

	public void OnButtonPressed(int iSelected)
	{
		// Works on a copy so the queue can be rebuilt without the clicked entry; any click also
		// closes the bubble, drops every pending bubble and stops the clip.
		Queue<sIconInfo> queTmp = new Queue<sIconInfo>(queHelpIcons.ToArray());

		int iSize = queTmp.Count;
		queHelpIcons.Clear();
		bComputress = false;
		queCompuHelp.Clear();

        StopFirstUseSound();

		for (int i = 0; i < iSize; i++)
		{
			sIconInfo Info = queTmp.Dequeue();
			// Only the entry at iSelected is left out and sends its help-page link; an index past
			// the end leaves every icon in place.
			if (i != iSelected)
				queHelpIcons.Enqueue(Info);
			else
			{
				Logger.Log("OnButtonPressed");
				cnEvent evnt;
				evnt = new cnEvent((int)Define.EVENT_TYPE.SHARED, (int)Define_Lib.EVENT.SHARED_SET_HELPSCENE_LINK_PAGE);
				evnt[0] = Info.iLinkHelpPageMain;
				evnt[1] = Info.iLinkHelpPageSub;
				cnEvent.SendEvent(evnt);
			}
		}
	}

	public void UpdateFirstUse()
	{
		iCount = queHelpIcons.Count;

		// Update Time!
		int iCharToRem = 0;
		// Only expired icons at the front are removed, because the scan stops at the first one
		// still due. Counting first and dequeuing afterwards keeps the queue unchanged while it is
		// enumerated.
		foreach (sIconInfo Info in queHelpIcons)
		{
			if (Info.fTimeToDisappear > Time.time)
				break;
			iCharToRem++;
		}

		for (int i = 0; i < iCharToRem; i++)
		{
			queHelpIcons.Dequeue();
		}

		// Once the current deadline has passed, the next pending bubble is taken; with none
		// pending, the bubble closes.
		if (sCurInfo.fTimeToStay < Time.time)
		{
			if (queCompuHelp.Count > 0)
			{
				sCurInfo = queCompuHelp.Dequeue();

				cnEvent evnt;
				evnt = new cnEvent((int)cnEvent.EVENT_SUB_TYPE.MENU_TYPE, (int)cnEvent.MENU_EVENT.MENU_GET_ACTIVE_MENU_INDEX);
				cnEvent.SendEvent(evnt);
				int iMenu = (int)evnt[0];
				if ((iMenu != (int)MODE.EQUIP) && 
					(
					sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.OpenInventory ||
					sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.WeaponsSwitching ||
					sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.ActivateMissions ||
					sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.Email ||
					sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.Map))
				{
					// A held-back hint goes to the back of the queue; its fTimeToStay is still a
					// duration, so once Time.time exceeds it, a later update tries the queue
					// again.
					bComputress = false;
					queCompuHelp.Enqueue(sCurInfo);
				}
				else
				{
					bComputress = true;
					// Turns the stored duration into a deadline, e.g. 8 at Time.time 120 gives
					// 128.
					sCurInfo.fTimeToStay = Time.time + sCurInfo.fTimeToStay;

					StartCoroutine(FirstUseSoundLoad("FU Sound/" + sCurInfo.strSoundFile + ".wav"));

					float minWidth, maxWidth;
					BubbleStyle.CalcMinMaxWidth(new GUIContent(sCurInfo.strDesc), out minWidth, out maxWidth);
					rectBubble.width = Mathf.Max( 100, Mathf.Min(300, maxWidth) );
					rectBubble.height = BubbleSkin.box.CalcHeight(new GUIContent(sCurInfo.strDesc), rectBubble.width - 10);
					rectBubble.x = 10;
					rectBubble.y = Screen.height - 405 - rectBubble.height;
				}
			}
			else
			{
				bComputress = false;
			}
		}

        cnEvent evntMap;
        evntMap = new cnEvent((int)cnEvent.EVENT_SUB_TYPE.MAP_TYPE, (int)cnEvent.MAP_EVENT.MAP_GET_FULL_MAP);
        cnEvent.SendEvent(evntMap);
        bHelpMode = (bool)evntMap[0];
	}

	public void OnGameGuidePressed()
	{
		// With a bubble showing, this acts like clicking the first icon with the same table ID; if
		// none matches, nothing happens.
		if (bComputress)
		{
			// sCurInfo!
			int iIndex = 0;
			foreach (sIconInfo Info in queHelpIcons)
			{
				if (Info.iTableID == sCurInfo.iTableID)
				{
					OnButtonPressed(iIndex);
					break;
				}
				iIndex++;
			}
		}
		else
		{
			cnEvent evnt;
			// With no bubble showing, it sends the quick-menu event instead.
			evnt = new cnEvent((int)Define.EVENT_TYPE.TITLE, (int)Define_Lib.EVENT.QUICK_MENU);
			evnt[0] = 1;	// Game guide command
			evnt[1] = 0;
			cnEvent.SendEvent(evnt);
		}
	}

	public bool OnComputressExitPressed()
	{
		// Returns true if a bubble was showing on entry or a queued one is shown now.
		bool bReturn = false;
		if (bComputress)
		{
			bReturn = true;
		}

		bComputress = false;
		if (queCompuHelp.Count > 0)
		{
			sCurInfo = queCompuHelp.Dequeue();

			cnEvent evnt;
			evnt = new cnEvent((int)cnEvent.EVENT_SUB_TYPE.MENU_TYPE, (int)cnEvent.MENU_EVENT.MENU_GET_ACTIVE_MENU_INDEX);
			cnEvent.SendEvent(evnt);
			int iMenu = (int)evnt[0];
			if ((iMenu != (int)MODE.EQUIP) &&
				(
				sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.OpenInventory ||
				sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.WeaponsSwitching ||
				sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.ActivateMissions ||
				sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.Email ||
				sCurInfo.iTableID == (int)cnFirstUseSysManager.eConditon.Map))
			{
				// A held-back hint is put back and the clip is stopped, leaving no bubble on
				// screen.
				queCompuHelp.Enqueue(sCurInfo);
				StopFirstUseSound();
			}
			else
			{
				bComputress = true;
				sCurInfo.fTimeToStay = Time.time + sCurInfo.fTimeToStay;

				StartCoroutine(FirstUseSoundLoad("FU Sound/" + sCurInfo.strSoundFile + ".wav"));

				float minWidth, maxWidth;
				BubbleStyle.CalcMinMaxWidth(new GUIContent(sCurInfo.strDesc), out minWidth, out maxWidth);
				rectBubble.width = Mathf.Max( 100, Mathf.Min(300, maxWidth) );
				rectBubble.height = BubbleSkin.box.CalcHeight(new GUIContent(sCurInfo.strDesc), rectBubble.width - 10);
				rectBubble.x = 10;
				rectBubble.y = Screen.height - 405 - rectBubble.height;

				bReturn = true;
			}
		}
		else
		{
			StopFirstUseSound();
		}
		return bReturn;
	}


    /// <summary>
    /// 파일명 등록
    /// </summary>
    private IEnumerator FirstUseSoundLoad(string name)
    {
        // Waits one frame at a time until the loader can serve game assets.
        while (AssetLoader.IsReadyFor(AssetLoader.Mode.Game) == false)
            yield return 0;

        AssetLoader.ResultHolder rh = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(name, typeof(AudioClip), rh);

        // A failed load ends the coroutine and leaves any earlier clip as it is.
        if (rh.result == null)
            yield break;

        Logger.Log("Firstuse sound loaded : " + name);

        // A previous clip object is destroyed before the new one is created, so only one plays.
        if (SoundObject)
            Destroy(SoundObject);

        SoundObject = null;
        SoundObject = new GameObject("FirstUseSoundObject");

        SoundObject.AddComponent(typeof(AudioSource));
        SoundObject.audio.playOnAwake = false;
        SoundObject.audio.loop = false;
        SoundObject.AddComponent(typeof(SoundShotManager));
        SoundObject.audio.volume = cnOption.soundOption.GetMasterVolume();
        // Rolloff 0 keeps the clip at master volume regardless of distance.
        SoundObject.audio.rolloffFactor = 0;
        SoundObject.audio.clip = (AudioClip)rh.result;
        SoundObject.audio.Play();
        
		SoundShotManager ssMan = SoundObject.GetComponent(typeof(SoundShotManager)) as SoundShotManager;

		if (ssMan)
		{
			ssMan.bUISound = true;
			ssMan.bPlay = true;
		}
		SoundUtil.IncSndCount(SoundObject);
    }

    public void StopFirstUseSound()
    {
        if (SoundObject)
        {
            Destroy(SoundObject);
        }
    }
}
