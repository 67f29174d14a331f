using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemPopupTests
{
	// Enters the game and opens the inventory (MODE.EQUIP) or the vault (MODE.BANK), as the game's menus would.
	private static InventoryManagerScript OpenInventory(TestGame game, MODE eMode = MODE.EQUIP)
	{
		game.EnterGame();
		// Two steps let the opened mode set up its panel.
		cnEvent.SendEvent(new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE), (int)eMode);
		PlayerLoop.Step(2);
		return TestGame.Find<InventoryManagerScript>();
	}

	private static sItemBase Item(int iID, int iType)
	{
		sItemBase item = new sItemBase();
		item.iID = iID;
		item.iType = iType;
		return item;
	}

	// A click on an item shows its popup (equipped: unequip; booster; other, with the vault's buttons in the vault); its
	// button (null: the trash) goes to the server, whose answer empties the item's slot (type 0 equipped, 1 inventory).
	[Theory]
	[InlineData(MODE.EQUIP, "head_ballcap", "Equipped", "UNEQUIP", 0, 4)]
	[InlineData(MODE.EQUIP, "crate", "C.R.A.T.E.", "OPEN", 1, 3)]
	[InlineData(MODE.EQUIP, "booster_hunter", "Race FM", null, 1, 1)]
	[InlineData(MODE.BANK, "crate", "C.R.A.T.E.", "MOVE TO VAULT", 1, 3)]
	public void PopupButtonEmptiesTheItemsSlotThroughTheServer(MODE eMode, string strIcon, string strShown, string strButton, int iSlotType, int iSlot)
	{
		using (TestGame game = new TestGame())
		{
			InventoryManagerScript inventory = OpenInventory(game, eMode);
			// The slot type picks the array the item's slot is checked in: equipped or inventory.
			sItemBase[] arrSlots = (iSlotType == 0) ? inventory.pcData.aEquip : inventory.pcData.aInven;
			game.ClickButton("Icons/" + strIcon + ".png");
			Assert.True(game.Screen(strShown), PlayerLoop.Look());
			if (strButton == null)
			{
				// The trash has no label, so it is clicked at its position.
				PlayerLoop.Click(165, 145);
				PlayerLoop.Step();
			}
			else
				game.ClickButton(strButton);
			Assert.False(PopupControll.IsShowPopup());
			Assert.True(game.StepUntil(() => arrSlots[iSlot].iID == 0));
			// Unequipping puts the cap (id 5) into inventory slot 5.
			Assert.Equal(strButton == "UNEQUIP", inventory.pcData.aInven[5].iID == 5);
			// A move to the vault lands in bank slot 0 of row 0.
			Assert.Equal(strButton == "MOVE TO VAULT", inventory.pBankSlot.GetEntity(0, 0) != null);
		}
	}

	// In the vault with every bank slot taken, MOVE TO VAULT only says so.
	[Fact]
	public void MoveToAFullVaultSendsNothing()
	{
		using (TestGame game = new TestGame())
		{
			InventoryManagerScript inventory = OpenInventory(game, MODE.BANK);
			// All 200 bank slots of row 0 are filled with item 1.
			inventory.pBankSlot.SetEntityArray(0, 200, System.Array.ConvertAll(new int[200], i => Item(1, 0)));
			game.ClickButton("Icons/crate.png");
			game.ClickButton("MOVE TO VAULT");
			PlayerLoop.Step();
			Assert.True(game.Screen("box \"Bank is full!\""));
			game.ClickButton("OK");
			// Nothing sent within 30 steps means the move never reached the server.
			Assert.False(game.StepUntil(() => game.ServerGot("REQ_ITEM_MOVE"), 30));
		}
	}

	// Drag and drop through the server: the cap dragged off the avatar into an inventory slot, dropped on the avatar
	// again (equipped into the head slot), onto the weapon slot (refused), released on nothing (nothing sent); a
	// booster activated. The panel shows each answer.
	[Fact]
	public void DragAndDropMovesAndEquipsItemsThroughTheServer()
	{
		using (TestGame game = new TestGame())
		{
			InventoryManagerScript inventory = OpenInventory(game);
			game.Drag(262, 230, 952, 166);	// head slot -> inventory slot 15
			Assert.True(game.StepUntil(() => inventory.pcData.aInven[15].iID == 5 && inventory.pcData.aEquip[4].iID == 0));
			Assert.True(game.Screen("button \"Icons/head_ballcap.png\" 950,164"));
			Assert.Equal(0, inventory.status.iEquipSlot[4]);

			game.Drag(952, 166, 400, 250);	// onto the avatar
			Assert.True(game.StepUntil(() => inventory.pcData.aEquip[4].iID == 5 && inventory.pcData.aInven[15].iID == 0));
			Assert.True(game.Screen("button \"Icons/head_ballcap.png\" 260,228"));

			game.Drag(262, 230, 262, 118);	// onto the weapon slot
			game.Drag(262, 230, 1250, 700);	// on nothing
			game.ClickButton("Icons/booster_quest.png");
			game.ClickButton("ACTIVATE");
			Assert.True(game.StepUntil(() => inventory.pcData.aInven[0].iID == 0));
			Assert.Equal(5, inventory.pcData.aEquip[4].iID);
			Assert.Equal(1, inventory.pcData.aEquip[0].iID);
			// Only the three moves and the use reach the server. The drop on nothing sends no
			// request at all.
			lock (game.Server.Log)
				Assert.Equal(new string[] { "REP_ITEM_MOVE_SUCC", "REP_ITEM_MOVE_SUCC", "REP_ITEM_MOVE_FAIL", "REP_ITEM_USE_SUCC" },
					game.Server.Log.FindAll(line => line.StartsWith("send REP_ITEM_")).ConvertAll(line => line.Substring(5)).ToArray());
		}
	}

	// The empty-slot query (5, 16, 6) with (slot type, row), answered from the containers filled from the enter data.
	[Theory]
	[InlineData(1, 5)]
	[InlineData(2, 0)]
	[InlineData(3, 0)]
	[InlineData(5, 2)]
	public void EmptySlotQueryAnswersTheFirstFreeSlot(int iSlotType, int iFree)
	{
		using (TestGame game = new TestGame())
		{
			OpenInventory(game);
			// Values are the slot type and the row. The first free slot comes back in the first
			// value.
			cnEvent ev = new cnEvent(5, 16, 6);
			cnEvent.SendEvent(ev, iSlotType, 0);
			Assert.Equal(iFree, (int)ev[0]);
		}
	}

	// Search and search-next by table id and type, empty-slot counts, an item id 0 emptying its slot.
	[Fact]
	public void BankSearchesByIdAndTypeAndCountsEmptySlots()
	{
		OCBankSlot bank = new OCBankSlot();
		// An item id of 0 counts as empty. Three of the row's 200 slots hold items, which leaves
		// 197 empty, the first being slot 3.
		bank.SetEntityArray(0, 4, new sItemBase[] { Item(5, 4), Item(5, 2), Item(5, 4), Item(0, 4) });
		Assert.Equal(0, bank.GetSearchItem(0, 5, 4));
		Assert.Equal(2, bank.GetSearchItemNext(0, 5, 4));
		// Search-next resumes after the last hit and gives -1 once none are left.
		Assert.Equal(-1, bank.GetSearchItemNext(0, 5, 4));
		Assert.Equal(1, bank.GetSearchItem(0, 5, 2));
		ArrayList listEmpty = new ArrayList();
		Assert.Equal(197, bank.GetEmptySlotNums(0, listEmpty));
		Assert.Equal(3, listEmpty[0]);
		// Setting an item with id 0 clears the slot to null, which makes slot 0 the first empty
		// one.
		bank.SetEntity(0, 0, Item(0, 4));
		Assert.Null(bank.GetEntity(0, 0));
		Assert.Equal(0, bank.GetEmptySlot(0));
	}

	// The nano slots' last column takes a nano too.
	[Fact]
	public void NanoSlotTakesANanoInItsLastColumn()
	{
		OCNanoSlot nanoSlot = new OCNanoSlot();
		sNano nano = new sNano();
		nano.iID = 36;
		// Column 36 is the last one, and setting it answers 0.
		Assert.Equal(0, nanoSlot.SetEntity(0, 36, nano, 0));
		Assert.Equal(36, nanoSlot.GetEntity(0, 36).Item.iItemTableID);
	}
}
