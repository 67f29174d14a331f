using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HudTests
{
	[Theory]
	[InlineData(KeyCode.Alpha5, false, "cnEvent 11,16,0 values: 0 ")]
	[InlineData(KeyCode.Alpha6, false, "cnEvent 11,16,0 values: 1 ")]
	[InlineData(KeyCode.Alpha7, false, null)]
	[InlineData(KeyCode.Alpha5, true, null)]
	public void QuickSlotKeyUsesItsSlotOnlyWhenItHoldsAnItem(KeyCode key, bool bChatKeyHeld, string strSent)
	{
		using (TestGame game = new TestGame())
		{
			game.EnterGame();
			List<string> lines = new List<string>();
			Action<string> watch = line => { if (line.Contains("cnEvent 11,16")) lines.Add(line); };
			Debug.Logged += watch;
			PlayerLoop.HoldKey(localized.MacroChatKey, bChatKeyHeld);
			PlayerLoop.PressKey(key);
			PlayerLoop.Step(2);
			PlayerLoop.HoldKey(localized.MacroChatKey, false);
			Debug.Logged -= watch;
			if (strSent == null)
				Assert.Empty(lines);
			else
				Assert.Contains(lines, line => line.Contains(strSent));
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
