using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HudTests
{
	// A key (5: slot 0, 6: slot 1) or a click on a quick slot uses that slot's item through the server; the HUD loses
	// its icon. An empty slot or the held chat key sends nothing.
	[Theory]
	[InlineData(KeyCode.Alpha5, -1, false, "booster_quest", "crate")]
	[InlineData(KeyCode.Alpha6, -1, false, "crate", "booster_quest")]
	[InlineData(KeyCode.None, 1, false, "crate", "booster_quest")]
	[InlineData(KeyCode.Alpha7, -1, false, null, null)]
	[InlineData(KeyCode.Alpha5, -1, true, null, null)]
	public void QuickSlotUsesItsItemOnlyWhenItHoldsOne(KeyCode key, int iClickSlot, bool bChatKeyHeld, string strUsed, string strKept)
	{
		using (TestGame game = new TestGame())
		{
			game.EnterGame();
			List<string> lines = new List<string>();
			// Only log lines ending in the quick-use packet's send code are counted.
			Action<string> watch = line => { if (line.EndsWith("send " + (int)P_CL2FE.REQ_QUICK_USE)) lines.Add(line); };
			Debug.Logged += watch;
			// While the chat macro key is held, the slot keys send nothing.
			PlayerLoop.HoldKey(localized.MacroChatKey, bChatKeyHeld);
			if (iClickSlot >= 0)
				PlayerLoop.Click(375 + 35 * iClickSlot, 668);
			else
				PlayerLoop.PressKey(key);
			PlayerLoop.Step(2);
			// The key is released so that later steps do not see it held.
			PlayerLoop.HoldKey(localized.MacroChatKey, false);
			Debug.Logged -= watch;
			Assert.Equal(strUsed == null ? 0 : 1, lines.Count);
			if (strUsed != null)
			{
				// The used icon goes only once the server answers. The other slot's icon stays a
				// button.
				Assert.True(game.StepUntil(() => !game.Screen("Icons/" + strUsed + ".png")));
				Assert.True(game.Screen("button \"Icons/" + strKept + ".png\""));
			}
		}
	}

	[Fact]
	public void NanoWheelShowsTheEquippedNanosWithTheirStaminaFromTheNanoBank()
	{
		using (TestGame game = new TestGame())
		{
			game.EnterGame();
			Assert.True(game.StepUntil(() => game.Screen("Icons/skill_run.png")));
			string strLook = PlayerLoop.Look();
			Assert.Contains("label \"Icons/nano_01.png\"", strLook);
			Assert.Contains("label \"Icons/nano_02.png\"", strLook);
			Assert.Contains("texture \"Icons/skill_damage.png\"", strLook);
			// nano 2: stamina 120 of its battery 150 → the bar is 40 * 0.8 wide; nano 1 is full and has no bar
			Assert.Single(PlayerLoop.Frame.FindAll(entry => entry.Text == "GUI/NanoStamina.png"));
			Assert.Equal(32f, PlayerLoop.Frame.Find(entry => entry.Text == "GUI/NanoStamina.png").Rect.width);
			Assert.Contains("label \"0250\"", strLook);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
