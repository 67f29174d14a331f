/*
 * Drives the character-selection screen through the TestGame harness and checks which packets
 * reach the test server and which mode follows. The tests enter the game, find the first usable
 * slot for a new character, delete only after the first name is typed, let a payzone character in
 * only when paid, and send new, rejected or tutorial characters to their own screens without a
 * char-select packet.
 */
using UnityEngine;
using Xunit;

public class CharSelectionTests
{
	[Fact]
	public void EnterTheGameThroughTheServer()
	{
		using (TestGame game = new TestGame())
		{
			cnMainGame mainGame = game.EnterGame();

			Assert.True(game.ServerGot("P_CL2LS_REQ_CHAR_SELECT") && game.ServerGot("P_CL2LS_REQ_SHARD_SELECT") && game.ServerGot("P_CL2FE_REQ_PC_ENTER"));
			Assert.Equal((int)MODE.MAINGAME, TestGame.CurrentMode());
			Assert.Same(mainGame.pPlayer, UserContainer.GetPlayer());
			cnOwnAvatarStatus ownStatus = mainGame.pPlayer.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
			Assert.Equal(new int[] { 1, 2, 0 }, ownStatus.iNanoSlot);
			Assert.Equal("Max", (mainGame.pPlayer.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus).szFirstName);
			Assert.True(GameFrame.uiServerTime > 0);
			Assert.Empty(PlayerLoop.Errors);
		}
	}

	/// <summary>
	/// FindEmptySlot answers one more than the array index, or 0 for none. With open beta only
	/// index 0 counts, so case two gives 0 although index 1 is empty. Without payment, case four
	/// gives 0 although indexes 2 and 3 are empty; with payment, index 3 gives 4.
	/// </summary>
	[Theory]
	[InlineData(1, 0, new bool[] { true, true, true, true }, 1)]
	[InlineData(1, 0, new bool[] { false, true, true, true }, 0)]
	[InlineData(0, 0, new bool[] { false, true, true, true }, 2)]
	[InlineData(0, 0, new bool[] { false, false, true, true }, 0)]
	[InlineData(0, 1, new bool[] { false, false, false, true }, 4)]
	[InlineData(0, 1, new bool[] { false, false, false, false }, 0)]
	public void CreateFindsTheFirstSlotThatTheAccountMayUse(int iOpenBeta, int iPaymentFlag, bool[] arrEmpty, int iSlot)
	{
		CnCharSelectionMode mode = new GameObject("mode").AddComponent(typeof(CnCharSelectionMode)) as CnCharSelectionMode;
		mode.iOpenBeta = iOpenBeta;
		// The payment flag is static, so it outlives this mode object; it is set back to 0 after
		// the check.
		CnCharSelectionMode.iPaymentFlag = iPaymentFlag;
		for (int i = 0; i < arrEmpty.Length; i++)
			mode.arrCharacterInfo[i].bEmpty = arrEmpty[i];
		Assert.Equal(iSlot, mode.FindEmptySlot());
		CnCharSelectionMode.iPaymentFlag = 0;
	}

	[Fact]
	public void DeleteNeedsTheTypedFirstName()
	{
		using (TestGame game = new TestGame())
		{
			CnCharSelectionMode mode = game.WaitForCharSelection();
			game.ClickButton("Delete");
			PlayerLoop.TypeText("Maxx");
			game.StepUntil(() => game.Screen("field \"Maxx\""));
			game.ClickButton("Confirm");
			// The condition never holds, so the loop runs its whole limit of 10 steps. That gives
			// a delete packet time to go out if the wrong name had been accepted.
			game.StepUntil(() => false, 10);
			Assert.False(game.ServerGot("P_CL2LS_REQ_CHAR_DELETE"));
			Assert.True(game.Screen("field \"\""));

			PlayerLoop.TypeText("Max");
			game.StepUntil(() => game.Screen("field \"Max\""));
			game.ClickButton("Confirm");
			Assert.True(game.StepUntil(() => mode.iCharsInArrCharacterInfo == 3));
			Assert.True(game.ServerGot("P_CL2LS_REQ_CHAR_DELETE"));
			Assert.True(mode.arrCharacterInfo[0].bEmpty);
			Assert.False(game.Screen("Max Power"));
			Assert.True(game.Screen("label \"Player  Lv 5\""));
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PayzoneCharacterEntersOnlyWhenPaid(bool bPaid)
	{
		using (TestGame game = new TestGame(bPaid))
		{
			game.WaitForCharSelection();
			game.ClickButton("Kim Gold");
			game.ClickButton("Enter");
			game.StepUntil(() => game.ServerGot("P_CL2LS_REQ_CHAR_SELECT"), 100);
			Assert.Equal(bPaid, game.ServerGot("P_CL2LS_REQ_CHAR_SELECT"));
			Assert.Equal(!bPaid, game.Screen("members-only"));
		}
	}

	[Theory]
	[InlineData("Sam New", false, (int)MODE.CREATION)]
	[InlineData("Player", false, (int)MODE.NAMECREATION)]
	[InlineData("Max Power", true, (int)MODE.DEXTERSCENE)]
	public void FirstTimeRejectedNameAndTutorialGoToTheirScreens(string strButton, bool bTutorialLeft, int iMode)
	{
		using (TestGame game = new TestGame())
		{
			CnCharSelectionMode mode = game.WaitForCharSelection();
			if (bTutorialLeft)
				mode.arrCharacterInfo[0].sStyle2.iTutorialFlag = 0;
			game.ClickButton(strButton);
			game.ClickButton("Enter");
			// A box saying rejected is dismissed with OK if it appears within 3 steps, before the
			// mode is read.
			if (game.StepUntil(() => game.Screen("rejected"), 3))
				game.ClickButton("OK");
			Assert.Equal(iMode, TestGame.CurrentMode());
			Assert.False(game.ServerGot("P_CL2LS_REQ_CHAR_SELECT"));
		}
	}
}
