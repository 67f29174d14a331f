using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemPopupTests
{
	private static InventoryManagerScript OpenInventory(TestGame game)
	{
		game.EnterGame();
		cnEvent ev = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE);
		ev[0] = (int)MODE.EQUIP;
		cnEvent.SendEvent(ev);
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

	// A click on an item shows its popup (equipped: unequip, booster, other); the button sends its request to the bus.
	[Theory]
	[InlineData("head_ballcap", "Equipped", "UNEQUIP", false, "cnEvent 2,3,1 values: 0 4 1 5 ")]
	[InlineData("crate", "C.R.A.T.E.", "MOVE TO VAULT", false, "cnEvent 2,3,1 values: 1 3 3 0 ")]
	[InlineData("crate", "C.R.A.T.E.", "MOVE TO VAULT", true, "SystemMessage: Bank is full!")]
	[InlineData("booster_quest", "Race FM", "ACTIVATE", false, "cnEvent 2,3,2 values: 0 0 ")]
	public void PopupButtonSendsItsRequest(string strIcon, string strShown, string strButton, bool bBankFull, string strSent)
	{
		using (TestGame game = new TestGame())
		{
			InventoryManagerScript inventory = OpenInventory(game);
			if (bBankFull)
				inventory.pBankSlot.SetEntityArray(0, 200, System.Array.ConvertAll(new int[200], i => Item(1, 0)));
			List<string> listLog = new List<string>();
			Debug.Logged += listLog.Add;
			game.ClickButton("Icons/" + strIcon + ".png");
			Assert.True(game.Screen(strShown), PlayerLoop.Look());
			game.ClickButton(strButton);
			Debug.Logged -= listLog.Add;
			Assert.Contains(listLog, strLine => strLine.Contains(strSent));
			Assert.False(PopupControll.IsShowPopup());
			PlayerLoop.Step();
			Assert.Equal(bBankFull, game.Screen("box \"Bank is full!\""));
			if (bBankFull)
				game.ClickButton("OK");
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
		bank.SetEntityArray(0, 4, new sItemBase[] { Item(5, 4), Item(5, 2), Item(5, 4), Item(0, 4) });
		Assert.Equal(0, bank.GetSearchItem(0, 5, 4));
		Assert.Equal(2, bank.GetSearchItemNext(0, 5, 4));
		Assert.Equal(-1, bank.GetSearchItemNext(0, 5, 4));
		Assert.Equal(1, bank.GetSearchItem(0, 5, 2));
		ArrayList listEmpty = new ArrayList();
		Assert.Equal(197, bank.GetEmptySlotNums(0, listEmpty));
		Assert.Equal(3, listEmpty[0]);
		bank.SetEntity(0, 0, Item(0, 4));
		Assert.Null(bank.GetEntity(0, 0));
		Assert.Equal(0, bank.GetEmptySlot(0));
	}
}
