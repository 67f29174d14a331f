/*
 * Draws a heads-up panel for three nano slots and two battery counters, and keeps its cached icons
 * in step with the avatar's status. SetAvatar stores the avatar's status components, clears the
 * per-slot arrays and starts CheckIcons. CheckIcons reloads table data and icon textures for any
 * slot whose nano or skill has changed. Update turns each slot's stamina into a 0–1 ratio and
 * picks the warning colour. OnOwnGUI then reads these cached arrays during Repaint to lay out the
 * window, the per-slot icons and cooldown sweeps, and the counters. All slot arrays are indexed
 * 0–2 in parallel.
 */
using System.Collections;
using UnityEngine;

public class cnNanoWheel : MonoBehaviour
{
	public GUISkin pMenuSkin;

	public Rect WindowRect;

	public Texture backTexture;

	public Texture SkillBack;

	public Texture[] ABCIcon;

	public Texture[] ABCBack;

	public Texture[] SlotIcon;

	public Texture[] CoolTime;

	public Texture CoolTime_00;

	public Texture NanoSBar;

	public Texture R_Bar;

	public Texture BoostCount;

	public Texture PotionCount;

	public Rect[] ABCIconRect;

	public Rect[] SlotIconRect;

	public Rect[] ABCBackRect;

	public Rect[] NanoRect;

	public bool bRender;

	public Texture[] NanoIcon;

	public Rect[] SkillRect;

	public Texture[] SkillIcon;

	private Transform myuser;

	private cnOwnAvatarStatus ownstatus;

	private cnAvatarStatus status;

	private int[] nanoids = new int[3];

	private int[] nanoskillids = new int[3];

	private int[] nanostyle = new int[3];

	private bool bActive;

	private float[] nanoMaxStamina = new float[3];

	private bool[] ActiveSkill = new bool[3];

	private float[] nanoStaminaRemain = new float[3];

	public Texture[] ABCGumBall;

	private bool[] GumBallEnabled = new bool[3];

	private int[] GumBallType = new int[3];

	public Rect[] GumBallRect;

	private bool bcheck;

	private GUIStyle MenuCenterBox3;

	private Color BatteryColor;

	private Rect RenderRect;

	private Rect RenderRect2;

	private Rect nnRect;

	/// <summary>
	/// Reset every slot's cached id, icons and gum-ball state so that CheckIcons treats all three
	/// slots as changed and reloads them.
	/// </summary>
	private void SetAvatar(Transform tr)
	{
		myuser = tr;
		ownstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		status = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		for (int i = 0; i < 3; i++)
		{
			nanoids[i] = 0;
			NanoIcon[i] = null;
			SkillIcon[i] = null;
			ActiveSkill[i] = false;
			GumBallEnabled[i] = false;
			GumBallType[i] = 0;
		}
		CheckNanoIcon();
	}

	public void CheckNanoIcon()
	{
		if (!(ownstatus == null))
		{
			StartCoroutine("CheckIcons");
		}
	}

	/// <summary>
	/// The bcheck flag runs these passes one at a time: a second call waits one frame at a time
	/// until the running pass clears the flag. It is cleared only when the loop ends.
	/// </summary>
	private IEnumerator CheckIcons()
	{
		while (bcheck)
		{
			yield return 0;
		}
		bcheck = true;
		for (int i = 0; i < 3; i++)
		{
			// A slot reloads when its nano id changed, or when the id is the same but that nano's
			// skill id differs from the cached one.
			if (nanoids[i] != ownstatus.iNanoSlot[i] || nanoids[i] == ownstatus.iNanoSlot[i] && nanoskillids[i] != ownstatus.aNanoBank[nanoids[i]].iSkillID)
			{
				nanoids[i] = ownstatus.iNanoSlot[i];
				// An empty slot (id 0 or below) gets style -1 and no icons. DoWindow reads
				// nanostyle only when NanoIcon is set, so -1 is never used as an index.
				if (nanoids[i] <= 0)
				{
					SkillIcon[i] = null;
					NanoIcon[i] = null;
					nanostyle[i] = -1;
					nanoMaxStamina[i] = 0f;
					ActiveSkill[i] = false;
					continue;
				}
				NanoElement nanoInfo = (NanoElement)TableContainer.GetTableData((int)eTDataTable.Nano, 0, nanoids[i]);
				nanostyle[i] = nanoInfo.m_iStyle;
				nanoMaxStamina[i] = (float)nanoInfo.m_iNanoBattery1;
				IconElement NanoIconInfo = (IconElement)TableContainer.GetTableData((int)eTDataTable.Nano, 3, nanoInfo.m_iIcon1);
				int SkillID = ownstatus.aNanoBank[nanoids[i]].iSkillID;
				nanoskillids[i] = SkillID;
				SkillElement pSkillElement = (SkillElement)TableContainer.GetTableData((int)eTDataTable.Skill, 0, SkillID);
				// Only skills with battery drain type 1 get the cooldown sweep in DoWindow.
				ActiveSkill[i] = pSkillElement.m_iBatteryDrainType == 1;
				IconElement SkillIconInfo = (IconElement)TableContainer.GetTableData((int)eTDataTable.Skill, 2, pSkillElement.m_iIcon);
				string icon = AvatarUtil.GetIconName(NanoIconInfo);
				AssetLoader.ResultHolder resultHolder = new AssetLoader.ResultHolder();
				// Each load suspends the coroutine, so icons appear a few frames after the slot
				// changes. A failed load leaves the icon null, and the slot is then not drawn.
				yield return AssetLoader.RequestLoad("Icons/" + icon + ".png", typeof(Texture), resultHolder);
				if (resultHolder.result != null)
				{
					NanoIcon[i] = resultHolder.result as Texture;
				}
				else
				{
					NanoIcon[i] = null;
				}
				icon = AvatarUtil.GetIconName(SkillIconInfo);
				// The holder is reused, so it is cleared to keep the nano texture from being read
				// as the skill texture.
				resultHolder.result = null;
				yield return AssetLoader.RequestLoad("Icons/" + icon + ".png", typeof(Texture), resultHolder);
				if (resultHolder.result != null)
				{
					SkillIcon[i] = resultHolder.result as Texture;
				}
				else
				{
					SkillIcon[i] = null;
				}
			}
		}
		bcheck = false;
	}

	private void Start()
	{
		MenuCenterBox3 = pMenuSkin.GetStyle("centerbox3");
	}

	private void Update()
	{
		// Red is chosen when either battery count is between 1 and 99. OnOwnGUI applies it only to
		// a counter that is itself below 100.
		if ((bool)ownstatus && ((ownstatus.iBatteryNano < 100 && ownstatus.iBatteryNano > 0) || (ownstatus.iBatteryWpn > 0 && ownstatus.iBatteryWpn < 100)))
		{
			BatteryColor = Color.red;
		}
		else
		{
			BatteryColor = Color.white;
		}
		for (int i = 0; i < 3; i++)
		{
			if ((bool)NanoIcon[i])
			{
				// Current stamina over the table maximum, clamped to 0–1. For example, 30 of 120
				// gives 0.25. An empty slot counts as full, so it shows no bar.
				nanoStaminaRemain[i] = Mathf.Min(1f, Mathf.Max(0f, ownstatus.aNanoBank[nanoids[i]].iStamina / nanoMaxStamina[i]));
			}
			else
			{
				nanoStaminaRemain[i] = 1f;
			}
		}
	}

	public void OnOwnGUI()
	{
		// Drawing happens only on Repaint, so no layout or input events are handled here.
		if (bRender && !(ownstatus == null) && Event.current.type == EventType.Repaint)
		{
			GUI.skin = pMenuSkin;
			RenderRect = WindowRect;
			// The window is anchored to the bottom-right corner, 20 px from the right and 74 px
			// from the bottom. It is made 64 px taller so that the area above the background,
			// which DoWindow draws at y+64, stays inside the group.
			RenderRect.x = (float)Screen.width - WindowRect.width - 20f;
			RenderRect.y = (float)Screen.height - WindowRect.height - 64f - 10f;
			RenderRect.height += 64f;
			GUI.depth = 11;
			DoWindow(RenderRect);
			// The two counters sit in a 76×29 box 81 px left of the window. The weapon counter is
			// 35 px below the nano counter, and the text is inset 12,8.
			RenderRect.x -= 81f;
			RenderRect.y = Screen.height - 85;
			RenderRect.width = 76f;
			RenderRect.height = 29f;
			RenderRect2 = RenderRect;
			RenderRect2.x += 12f;
			RenderRect2.y += 8f;
			if (ownstatus.iBatteryNano > 0)
			{
				if (ownstatus.iBatteryNano < 100)
				{
					GUI.color = BatteryColor;
				}
				else
				{
					GUI.color = Color.white;
				}
				GUI.DrawTexture(RenderRect, PotionCount);
				// "0000" pads to four digits, so 42 shows as "0042".
				GUI.Label(RenderRect2, ownstatus.iBatteryNano.ToString("0000"), MenuCenterBox3);
				GUI.color = Color.white;
			}
			RenderRect.y += 35f;
			RenderRect2.y += 35f;
			if (ownstatus.iBatteryWpn > 0)
			{
				if (ownstatus.iBatteryWpn < 100)
				{
					GUI.color = BatteryColor;
				}
				else
				{
					GUI.color = Color.white;
				}
				GUI.DrawTexture(RenderRect, BoostCount);
				GUI.Label(RenderRect2, ownstatus.iBatteryWpn.ToString("0000"), MenuCenterBox3);
				GUI.color = Color.white;
			}
		}
	}

	private void DoWindow(Rect nRect)
	{
		GUI.BeginGroup(nRect);
		Rect rectBack = WindowRect;
		rectBack.y += 64f;
		GUI.DrawTexture(rectBack, backTexture);
		for (int i = 0; i < 3; i++)
		{
			if ((bool)NanoIcon[i])
			{
				if (GumBallEnabled[i])
				{
					// nanostyle picks the style-specific texture, so it must be a valid index into
					// the ABC arrays.
					GUI.DrawTexture(GumBallRect[i], ABCGumBall[nanostyle[i]]);
				}
				GUI.DrawTexture(ABCBackRect[i], ABCBack[nanostyle[i]]);
				// Below 20% stamina, an idle slot's icon shrinks toward 24 px and stays anchored
				// at the bottom. For a 64 px rect at 0.1, the height is 24 + 40 × 0.5 = 44. The
				// group clips a full-height label.
				if (nanoStaminaRemain[i] < 0.2f && i != status.iCurActiveNanoSlot)
				{
					nnRect = NanoRect[i];
					float fHeight = 24f + (nnRect.height - 24f) * nanoStaminaRemain[i] / 0.2f;
					nnRect.y += nnRect.height - fHeight;
					nnRect.height = fHeight;
					GUI.BeginGroup(nnRect);
					nnRect.x = 0f;
					nnRect.y = 0f;
					nnRect.height = NanoRect[i].height;
					GUI.Label(nnRect, NanoIcon[i]);
					GUI.EndGroup();
				}
				else
				{
					GUI.Label(NanoRect[i], NanoIcon[i]);
				}
				// The bar frame is 42×6 and sits 3 px above the icon. The fill is 40 px scaled by
				// the ratio and inset 1 px, so 0.5 gives 20 px.
				if (i != status.iCurActiveNanoSlot && nanoStaminaRemain[i] < 0.99f)
				{
					nnRect = NanoRect[i];
					nnRect.x += 14f;
					nnRect.y -= 3f;
					nnRect.width = 42f;
					nnRect.height = 6f;
					GUI.DrawTexture(nnRect, NanoSBar);
					nnRect.width = 40f * nanoStaminaRemain[i];
					nnRect.x += 1f;
					nnRect.y += 1f;
					nnRect.height = 4f;
					GUI.DrawTexture(nnRect, R_Bar);
				}
				GUI.DrawTexture(ABCBackRect[i], ABCBack[nanostyle[i]]);
				GUI.DrawTexture(ABCIconRect[i], ABCIcon[nanostyle[i]]);
			}
			if ((bool)SkillIcon[i])
			{
				GUI.DrawTexture(SkillRect[i], SkillBack);
				GUI.DrawTexture(SkillRect[i], SkillIcon[i]);
				// Cooldown ids are 6 plus the slot index. fTime becomes the remaining time.
				if (ActiveSkill[i] && GameCondition.IsCoolTime(6 + i))
				{
					float fTime = Time.time - GameCondition.GetCoolTime(6 + i);
					float coolTimeMax = GameCondition.GetCoolTimeMax(6 + i);
					fTime = coolTimeMax - fTime;
					// Example with a maximum of 7 s and 6 s left: iStep = min(7, 6) − 1 = 5,
					// fAngle ≈ 308.6 and fStepAngle ≈ 83.6. The first branch rotates CoolTime[6]
					// by about 38.6° and then draws CoolTime[5] upright.
					int iStep = Mathf.Min(7, Mathf.FloorToInt(fTime * 7f / coolTimeMax)) - 1;
					float fAngle = fTime * 360f / coolTimeMax;
					float fStepAngle = fAngle - iStep * 45;
					Rect rectCool = SkillRect[i];
					rectCool.x -= 1f;
					if (fAngle > 45f && iStep >= 0)
					{
						Vector2 pivotPoint = new Vector2(rectCool.x + rectCool.width * 0.5f, rectCool.y + rectCool.height * 0.5f);
						// The rotation is undone right after drawing, so later draws are not
						// rotated.
						GUIUtility.RotateAroundPivot(fStepAngle - 45f, pivotPoint);
						GUI.DrawTexture(rectCool, CoolTime[Mathf.Min(6, iStep + 1)]);
						GUIUtility.RotateAroundPivot(0f - (fStepAngle - 45f), pivotPoint);
						GUI.DrawTexture(rectCool, CoolTime[Mathf.Max(1, iStep)]);
					}
					else
					{
						Vector2 pivotPoint = new Vector2(rectCool.x + rectCool.width * 0.5f, rectCool.y + rectCool.height * 0.5f);
						// When under a seventh of the maximum remains, iStep is −1 and fStepAngle
						// is fAngle + 45. For example, 0.5 s of 7 s gives about 70.7°, so 14
						// copies of CoolTime_00 are drawn 5° apart.
						int iCount = Mathf.FloorToInt(fStepAngle / 5f);
						for (int j = 0; j < iCount; j++)
						{
							GUIUtility.RotateAroundPivot(j * 5, pivotPoint);
							GUI.DrawTexture(rectCool, CoolTime_00);
							GUIUtility.RotateAroundPivot(-j * 5, pivotPoint);
						}
					}
				}
			}
			GUI.DrawTexture(SlotIconRect[i], SlotIcon[i]);
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// −1 clears all three slots. Any other value turns on only that slot and leaves the rest
	/// unchanged, so it must be 0–2.
	/// </summary>
	public void SetNanoGumBallEffect(int iSlotNum)
	{
		if (iSlotNum == -1)
		{
			GumBallEnabled[0] = false;
			GumBallEnabled[1] = false;
			GumBallEnabled[2] = false;
		}
		else
		{
			GumBallEnabled[iSlotNum] = true;
		}
	}
}
