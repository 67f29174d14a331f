using System;
using UnityEngine;
using Xunit;

public class InventoryPanelTests
{
	// Enters the game with the ready character and opens the inventory (GameFrame's CF_CREATEGAMEMODE with EQUIP).
	private static Panel_UserClothes OpenInventory(TestGame game, int iVehicle = 6)
	{
		game.EnterGame();
		((cnAvatarStatus)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarStatus))).iEquipSlot[8] = iVehicle;
		cnEvent ev = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE);
		ev[0] = (int)MODE.EQUIP;
		cnEvent.SendEvent(ev);
		cnAvatarAnimation anim = (cnAvatarAnimation)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarAnimation));
		// Opening plays a special animation. The panel is read after it ends and one more step has
		// run.
		Assert.True(game.StepUntil(() => !anim.IsSpecialAnimation()));
		PlayerLoop.Step();
		return TestGame.Find<Panel_UserClothes>();
	}

	[Fact]
	public void InventoryShowsTheCharacter()
	{
		using (TestGame game = new TestGame())
		{
			OpenInventory(game);
			foreach (string strShown in new string[] { "label \"Max Power\"", "label \"10\"", "label \"800/800\"", "label \"120/500\"", "label \"18\"", "label \"Dexter\"", "label \"Buttercup\"", "label \"Hoverboard\"", "button \"Icons/head_ballcap.png\"", "quest_1hour", "combat_1day", "race_1day" })
				Assert.True(game.Screen(strShown), strShown + "\n" + PlayerLoop.Look());
		}
	}

	// HOP ON with the expired vehicle is refused; with the in-time one dragged onto the avatar it gives HOP OFF, and
	// HOP OFF gives HOP ON again: the server's answers set the avatar's vehicle.
	[Fact]
	public void HopOnRidesOnlyAVehicleWithTimeLeftAndHopOffGetsOff()
	{
		using (TestGame game = new TestGame())
		{
			OpenInventory(game);
			cnAvatarAnimation anim = (cnAvatarAnimation)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarAnimation));
			bool bRefused = false;
			Action<string> watch = line => bRefused |= line.Contains("HOP ON refused");
			Debug.Logged += watch;
			game.ClickButton("HOP ON");
			Assert.True(game.StepUntil(() => bRefused));
			Debug.Logged -= watch;
			PlayerLoop.Step();
			Assert.Equal(0, anim.iVehicle);
			Assert.True(game.Screen("button \"HOP ON\""));

			game.Drag(999, 125, 400, 250);	// the Skyboard, inventory slot 6, onto the avatar
			Assert.True(game.StepUntil(() => game.Screen("label \"Skyboard\"")));
			game.ClickButton("HOP ON");
			Assert.True(game.StepUntil(() => game.Screen("button \"HOP OFF\"")));
			// The server's answer gives the avatar vehicle 11 for the Skyboard.
			Assert.Equal(11, anim.iVehicle);
			game.ClickButton("HOP OFF");
			Assert.True(game.StepUntil(() => game.Screen("button \"HOP ON\"")));
			Assert.Equal(0, anim.iVehicle);
		}
	}

	// The quest booster's icon by the seconds it has left (-1: no booster in the inventory).
	[Theory]
	[InlineData(86401, "full")]
	[InlineData(86400, "1day")]
	[InlineData(3601, "1day")]
	[InlineData(3600, "1hour")]
	[InlineData(1, "1hour")]
	[InlineData(0, "empty")]
	[InlineData(-1, "empty")]
	public void BoosterIconFollowsTheTimeLeft(int iSecondsLeft, string strIcon)
	{
		using (TestGame game = new TestGame())
		{
			Panel_UserClothes panel = OpenInventory(game);
			InventoryManagerScript inventory = TestGame.Find<InventoryManagerScript>();
			// uiServerTime is in milliseconds. The limit is the server time in seconds plus the
			// seconds left, so 86401 or more reads full, 3601 to 86400 reads 1day, 1 to 3600 reads
			// 1hour, and 0 reads empty.
			inventory.arrInven[0].Item.iItemTimeLimit = (int)(GameFrame.uiServerTime / 1000) + iSecondsLeft;
			if (iSecondsLeft < 0)
				inventory.arrInven[0] = null;
			Assert.Equal("TutorialAssets/FMBoosts_hud_quest_" + strIcon + ".png", panel.GetBoostQuestTexture().name);
		}
	}

	// In combat or behind a shown item popup the hop-on button is off, and behind the popup nothing drags; with no
	// vehicle there is none.
	[Theory]
	[InlineData(true, 6, false)]
	[InlineData(false, 6, true)]
	[InlineData(false, 0, false)]
	public void HopOnIsBlockedInCombatOrWithoutVehicle(bool bCombat, int iVehicle, bool bPopup)
	{
		using (TestGame game = new TestGame())
		{
			// Combat is set before the inventory opens.
			GameCondition.SetGameCondition(eCondition.eC_Combat, bCombat);
			OpenInventory(game, iVehicle);
			if (bPopup)
			{
				game.ClickButton("Icons/crate.png");
				game.Drag(999, 125, 400, 250);	// the Skyboard onto the avatar
				// With the popup shown, the drag sends no move within 30 steps.
				Assert.False(game.StepUntil(() => game.ServerGot("REQ_ITEM_MOVE"), 30));
			}
			Assert.Equal(bCombat || bPopup, game.Screen("button(off) \"HOP ON\""));
			// No row has an enabled HOP ON.
			Assert.False(game.Screen("button \"HOP ON\""));
			Assert.Equal(iVehicle > 0, game.Screen("label \"Hoverboard\""));
		}
	}
}
