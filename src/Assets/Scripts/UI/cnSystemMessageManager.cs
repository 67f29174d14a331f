/*
 * Awake stores the one instance in pManager, and the static methods write into it, so they need
 * that Awake to have run. A non-null strText means a box is showing; a new message replaces one
 * still showing. OnGUI draws the box each frame. Pressing OK clears the text first and then calls
 * the named method on the sender through Unity's SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class cnSystemMessageElement
{
	public enum Type
	{
		eMsg_Ok,
	}
}

public enum cnMessageID
{
	SHARD_SELECT_FAIL_ZERO = 101,
	SHARD_SELECT_FAIL_ONE = 102,
	SHARD_SELECT_FAIL_TWO = 103,
	NAME_REJECTED = 104,
	PAYZONE_ENTER_FAIL = 105,
	INPUT_TIME_OUT = 151,
}

// The system message box: one box on the screen at a time; its OK sends the named method back to the sender.
public class cnSystemMessageManager : MonoBehaviour
{
	/// <summary>
	/// An id without an entry here falls back to the text "message " plus its number.
	/// </summary>
	private static readonly Dictionary<int, string> mapMessage = new Dictionary<int, string>()
	{
		{ (int)cnMessageID.SHARD_SELECT_FAIL_ZERO, "The shard number is wrong." },
		{ (int)cnMessageID.SHARD_SELECT_FAIL_ONE, "Could not connect to the shard." },
		{ (int)cnMessageID.SHARD_SELECT_FAIL_TWO, "The selected character is wrong." },
		{ (int)cnMessageID.NAME_REJECTED, "Your name was rejected. Please choose another name." },
		{ (int)cnMessageID.PAYZONE_ENTER_FAIL, "This character is in a members-only area. Become a member to play it." },
		{ (int)cnMessageID.INPUT_TIME_OUT, "You have been idle too long and were logged out." },
	};

	/// <summary>
	/// The last instance whose Awake runs is the one the static methods use.
	/// </summary>
	private static cnSystemMessageManager pManager;
	private string strText;
	private GameObject pSender;
	private string strCallback;
	private bool bFocusOut;

	public Rect rectBox = new Rect(440f, 260f, 400f, 160f);
	/// <summary>
	/// Relative to the group, so on screen the OK button sits at 440 + 150 = 590, 260 + 110 = 370.
	/// </summary>
	public Rect rectOk = new Rect(150f, 110f, 100f, 30f);

	public static void SendSystemMessageBox(GameObject sender, int iMessageID, string callback)
	{
		string text;
		mapMessage.TryGetValue(iMessageID, out text);
		// An unknown id 999 shows "message 999".
		SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, sender, callback, "", text ?? ("message " + iMessageID));
	}

	public static void SendSystemMessageBox(cnSystemMessageElement.Type type, GameObject sender, string callback, string title, string text)
	{
		Logger.Log("SystemMessage: " + text);
		// The type and title are not kept; text, sender and callback overwrite any box still
		// showing.
		pManager.strText = text;
		pManager.pSender = sender;
		pManager.strCallback = callback;
	}

	public static void SetFocusOUt(bool bOut)
	{
		pManager.bFocusOut = bOut;
	}

	public static bool IsSysPopUp()
	{
		return pManager.strText != null;
	}

	void Awake()
	{
		pManager = this;
	}

	void OnGUI()
	{
		if (strText == null)
			return;
		GUI.depth = 0;
		GUI.BeginGroup(rectBox);
		GUI.Box(new Rect(0f, 0f, rectBox.width, rectBox.height), strText, "box");
		bool enabled = GUI.enabled;
		// Enabled for the OK button even when the caller disabled the GUI, and restored
		// afterwards.
		GUI.enabled = true;
		if (GUI.Button(rectOk, "OK"))
		{
			GameObject sender = pSender;
			string callback = strCallback;
			// Cleared before the callback runs, so the callback can open a new box without it
			// being wiped.
			strText = null;
			// With no sender or an empty callback, OK only closes the box.
			if (sender != null && !string.IsNullOrEmpty(callback))
				sender.SendMessage(callback);
		}
		GUI.enabled = enabled;
		GUI.EndGroup();
	}
}
