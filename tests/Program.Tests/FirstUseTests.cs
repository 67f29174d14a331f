/*
 * Checks first-use hints. A condition number sets a bit in one of two static 64-bit flag words,
 * queues a help icon and perhaps a help bubble, and reports the flag in a single packet. EnterGame
 * presets one bit before entering, and FlagPackets counts flag-set packets in the server log while
 * holding its lock.
 */
using UnityEngine;
using Xunit;

public class FirstUseTests
{
	// The ready character's expired-vehicle hint (71) was seen in an earlier game, so it stays away here.
	static cnGuiFirstUse EnterGame(TestGame game)
	{
		// Conditions up to 64 land in the first word, with 64 on bit 63. From 65 on they use the
		// second word, with 65 on bit 0, so bit 6 here is hint 71.
		cnFirstUseSysManager.iFirstUseFlag2 = 1L << 6;
		game.EnterGame();
		return game.Frame.guiFirstUse;
	}

	static int FlagPackets(TestGame game)
	{
		lock (game.Server.Log)
		{
			return game.Server.Log.FindAll(line => line.StartsWith("recv CL2FE_REQ_PC_FIRST_USE_FLAG_SET ")).Count;
		}
	}

	[Fact]
	public void ExpiredVehicleHintShowsIconAndBubbleAndTheIconOpensItsHelpPage()
	{
		using (TestGame game = new TestGame())
		{
			game.EnterGame();
			Assert.True(game.StepUntil(() => game.Screen("box \"Your rented vehicle has expired.")));
			Assert.NotNull(GameObject.Find("FirstUseSoundObject"));
			Assert.True(game.StepUntil(() => FlagPackets(game) == 1));
			Assert.Equal(1L << 6, cnFirstUseSysManager.iFirstUseFlag2);

			// This point, 44 from the right and 189 from the bottom, hits the hint's icon. The
			// click opens help page 4-2 and removes both the bubble and its sound object.
			PlayerLoop.Click(Screen.width - 44, Screen.height - 189);
			PlayerLoop.Step(2);
			Assert.True(GameFrame.bHelp);
			Assert.True(game.Screen("Help page 4-2"));
			Assert.False(game.Screen("vehicle has expired"));
			Assert.Null(GameObject.Find("FirstUseSoundObject"));
			Assert.Empty(PlayerLoop.Errors);
		}
	}

	[Theory]
	[InlineData(64, 1L << 63, 1L << 6)]
	[InlineData(65, 0L, 1L | 1L << 6)]
	public void FlagWordsSplitAt64AndASecondOccurrenceDoesNothing(int iCond, long iFlag1, long iFlag2)
	{
		using (TestGame game = new TestGame())
		{
			cnGuiFirstUse gui = EnterGame(game);
			cnFirstUseSysManager.CheckCondition(iCond);
			// A second check of the same condition changes neither word, adds no icon and sends no
			// second packet.
			cnFirstUseSysManager.CheckCondition(iCond);
			Assert.Equal(iFlag1, cnFirstUseSysManager.iFirstUseFlag1);
			Assert.Equal(iFlag2, cnFirstUseSysManager.iFirstUseFlag2);
			Assert.Single(gui.queHelpIcons);
			Assert.Empty(gui.queCompuHelp);
			Assert.True(game.StepUntil(() => FlagPackets(game) == 1));
			PlayerLoop.Step(5);
			Assert.Equal(1, FlagPackets(game));
		}
	}

	// Inventory, weapon, mission, email and map hints (2, 62, 63, 11, 15) wait until the inventory (mode 5) is open.
	[Theory]
	[InlineData(false, 2, false)]
	[InlineData(false, 22, true)]
	[InlineData(true, 2, true)]
	public void InventoryHintsWaitUntilTheInventoryIsOpen(bool bInventory, int iCond, bool bShown)
	{
		using (TestGame game = new TestGame())
		{
			cnGuiFirstUse gui = EnterGame(game);
			if (bInventory)
			{
				cnEvent.SendEvent(new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE), (int)MODE.EQUIP);
			}
			cnFirstUseSysManager.CheckCondition(iCond);
			Assert.Equal(bShown, gui.bComputress);
			// A bubble that must wait for the inventory stays in queCompuHelp; one shown at once
			// leaves the queue empty.
			Assert.Equal(bShown ? 0 : 1, gui.queCompuHelp.Count);
		}
	}

	[Fact]
	public void IconExpiresAfterItsDurationAndTheBubbleAfterItsOwn()
	{
		using (TestGame game = new TestGame())
		{
			cnGuiFirstUse gui = EnterGame(game);
			cnFirstUseSysManager.CheckCondition(22);
			// Traced through the steps: the bubble is gone after 302, the icon is still queued at
			// 1792 and gone by 1802.
			PlayerLoop.Step(30 * 10 + 2);
			Assert.False(gui.bComputress);
			PlayerLoop.Step(30 * 50 - 10);
			Assert.Single(gui.queHelpIcons);
			PlayerLoop.Step(10);
			Assert.Empty(gui.queHelpIcons);
		}
	}

	[Fact]
	public void AtMostTenIconsTheOldestGoesFirst()
	{
		using (TestGame game = new TestGame())
		{
			cnGuiFirstUse gui = EnterGame(game);
			// Eleven conditions meet a cap of ten, so the first one, 14, is dropped and 22 is left
			// at the head. Ten icon rects 38 wide are drawn.
			int[] arrConds = { 14, 22, 23, 39, 40, 49, 51, 64, 65, 15, 2 };
			foreach (int iCond in arrConds)
			{
				cnFirstUseSysManager.CheckCondition(iCond);
			}
			PlayerLoop.Step();
			Assert.Equal(10, gui.queHelpIcons.Count);
			Assert.Equal(22, gui.queHelpIcons.Peek().iTableID);
			Assert.Equal(10, PlayerLoop.Frame.FindAll(entry => entry.Rect.width == 38f).Count);
		}
	}
}
