using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The field menu of a party that took the villager's request, opened with the menu key and walked
/// with the pad: its drum of entries, the screens behind them and what they change.
/// </summary>
public class MenuTests
{
	// The menu's top: its drum (mnuFlg KEY_DIR_20) with no member picker or question open.
	static bool Top(gameSystem.GameLib app)
	{
		return app.mnuFlg == gameSystem.KEY_DIR_20 && app.show_chr_sel == 0 && app.genCnt == 0;
	}

	static void Press(GameHarness h, KeyCode key, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			h.Press(key);
			h.Frames(6);
		}
	}

	// Opens the menu and turns its drum down to entry n (0 equipment .. 9 quit), then confirms.
	internal static void Open(GameHarness h, int n)
	{
		Press(h, KeyCode.Menu);
		// The drum slides in over ten frames before it takes keys.
		h.Frames(10);
		Assert.True(Top(h.App));
		Press(h, KeyCode.DownArrow, n);
		// The pad's first button after touches only wakes it.
		for (int i = 0; i < 2 && Top(h.App); i++)
		{
			Press(h, KeyCode.JoystickButton0);
		}
		Assert.Equal(n, h.App.selMnu);
	}

	// Backs out of whatever is open to the field.
	static void Close(GameHarness h)
	{
		for (int i = 0; i < 6 && h.App.mnuFlg != 0; i++)
		{
			Press(h, KeyCode.Escape);
		}
		Assert.Equal(0, h.App.mnuFlg);
	}

	[Fact]
	public void EachEntryOfTheDrumOpensItsScreenAndTheBackKeyLeavesIt()
	{
		using (GameHarness h = FieldTests.Joined())
		{
			gameSystem.GameLib app = h.App;
			// A Heal Drop in the bag, as from the shop, so the items entry has something to show.
			app.scr_flg[660] = 1;
			// 7 loads only once a slot holds a save (below), 8 is the getaway, which a town does not offer.
			foreach (int n in new int[] { 0, 1, 2, 3, 4, 5, 6, 9 })
			{
				Open(h, n);
				Assert.False(Top(app), "entry " + n);
				Close(h);
			}
		}
	}

	// Confirms the slot the save or load screen shows, then answers yes.
	static void Slot(GameHarness h, Func<bool> done)
	{
		Press(h, KeyCode.JoystickButton0);
		for (int i = 0; i < 8 && !done(); i++)
		{
			h.Tap(670, 340);
			h.Frames(6);
		}
		Assert.True(done(), "phase " + h.App.gamPha + " step " + h.App.sys_menu_pha);
	}

	[Fact]
	public void SavingToTwoSlotsAndLoadingTheFirstPutsThePartyBackWhereItSaved()
	{
		using (GameHarness h = FieldTests.Joined())
		{
			gameSystem.GameLib app = h.App;
			string mem = h.Get<string>("mem_path");
			int x = app.gchr_x[0], y = app.gchr_y[0];
			Open(h, 6);
			Slot(h, () => File.Exists(mem + "savedata2"));
			// Confirming the saved note goes back to the slots; right turns the page to slot 2.
			PressUntil(h, KeyCode.JoystickButton0, () => app.sys_menu_pha == gameSystem.KEY_DIR_13);
			Press(h, KeyCode.RightArrow);
			h.Frames(20);
			Slot(h, () => File.Exists(mem + "savedata3"));
			Close(h);
			FieldTests.Walk(h, KeyCode.DownArrow, 2);
			Assert.NotEqual(y, app.gchr_y[0]);
			Open(h, 7);
			Slot(h, () => app.gamPha != 13);
			h.Until(() => app.gamPha == 13 && app.eveChrCnt > 0, 600);
			Assert.Equal(x, app.gchr_x[0]);
			Assert.Equal(y, app.gchr_y[0]);
			Assert.Equal(1, app.scr_hensu[270]);
		}
	}

	// Presses a key until done holds (the pad's first key after touches only wakes it).
	static void PressUntil(GameHarness h, KeyCode key, Func<bool> done)
	{
		for (int i = 0; i < 3 && !done(); i++)
		{
			Press(h, key);
		}
		Assert.True(done(), "key " + key + "; menu " + h.App.selMnu + " step " + h.App.selGrp + "/" + h.App.selSys);
	}

	[Fact]
	public void TheStrategyEntrySwapsTheOrderSetsTheTacticsAndListsTheRequest()
	{
		using (GameHarness h = FieldTests.Joined())
		{
			gameSystem.GameLib app = h.App;
			// Order (9): pick Dion, then the member to swap with.
			Open(h, 4);
			PressUntil(h, KeyCode.JoystickButton0, () => app.selMnu == 9);
			Press(h, KeyCode.JoystickButton0);
			Press(h, KeyCode.RightArrow);
			PressUntil(h, KeyCode.JoystickButton0, () => app.scr_hensu[269] == 1);
			Assert.Equal(0, app.scr_hensu[270]);
			PressUntil(h, KeyCode.Escape, () => app.selMnu == 4);
			// Tactics (10): the whole party, then the second tactic of the list.
			Press(h, KeyCode.RightArrow);
			PressUntil(h, KeyCode.JoystickButton0, () => app.selMnu == 10);
			PressUntil(h, KeyCode.JoystickButton0, () => app.selGrp == 1);
			Press(h, KeyCode.DownArrow);
			PressUntil(h, KeyCode.JoystickButton0, () => app.scr_hensu[1013] == 1);
			Assert.Equal(1, app.scr_hensu[1014]);
			PressUntil(h, KeyCode.Escape, () => app.selMnu == 4);
			// Quests (11): the villager's request.
			Press(h, KeyCode.RightArrow);
			PressUntil(h, KeyCode.JoystickButton0, () => app.selMnu == 11);
			Assert.Equal(111, app.have_item_list[0]);
			Close(h);
		}
	}

	[Fact]
	public void TheRecordsCountTheChestsOfTheMapsLessTheTwoTheyLeaveOut()
	{
		using (GameHarness h = FieldTests.Joined())
		{
			gameSystem.GameLib app = h.App;
			Open(h, 5);
			Press(h, KeyCode.RightArrow, 2);
			PressUntil(h, KeyCode.JoystickButton0, () => app.menu_title == "レコード");
			Assert.Equal(1, app.genCnt);
			Close(h);
		}
	}

	// A battle leaves the drum's list and the battle flag behind it; the field menu lists its own
	// entries again and its items work as on the field.
	[Fact]
	public void AfterAWonBattleTheMenuListsItsEntriesAndAHealDropHealsOnTheField()
	{
		using (GameHarness h = FieldTests.Joined())
		{
			gameSystem.GameLib app = h.App;
			app.scr_flg[660] = 1;
			app.scr_hensu[317] = 60;
			app.gamPha = 32;
			h.Until(() => app.gamPha == 34 && app.btl_pha == 2, 3000);
			Assert.Contains(",47", BattleTests.Fight(h));
			h.Until(() => app.gamPha == 13, 300);
			h.Frames(30);
			h.Call("sint_set2", app, app.scr_hensu, 394, 1115, 1);
			Open(h, 2);
			Assert.Same(h.Get<string[]>("menu_str_tbl"), h.Get<string[][]>("dram_roll_str_list")[1]);
			// Tools, the Heal Drop, then Dion, right of the picker's return entry.
			PressUntil(h, KeyCode.JoystickButton0, () => app.selSys == 1);
			PressUntil(h, KeyCode.JoystickButton0, () => app.item_use_mode == 1);
			Press(h, KeyCode.RightArrow);
			PressUntil(h, KeyCode.JoystickButton0, () => app.scr_flg[660] == 0);
			Assert.True((int)h.Call("sint_get2", app, app.scr_hensu, 394, 1115) > 1);
			Close(h);
		}
	}

	[Fact]
	public void TheGetawayLeadsFromTheForestBackToTheTown()
	{
		using (GameHarness h = FieldTests.NewGame())
		{
			gameSystem.GameLib app = h.App;
			FieldTests.Walk(h, KeyCode.RightArrow, 6);
			h.Until(() => app.scr_hensu[299] == 2 && app.gamPha == 13 && app.eveChrCnt > 0, 600);
			h.Frames(60);
			// Yes is right of no; the way out closes like an iris first.
			Open(h, 8);
			PressUntil(h, KeyCode.RightArrow, () => app.selAsk == 1);
			Press(h, KeyCode.JoystickButton0);
			h.Until(() => app.scr_hensu[299] == 1 && app.gamPha == 13 && app.eveChrCnt > 0, 600);
			Assert.Equal(0, app.scr_hensu[300]);
			Assert.Equal(1, app.scr_hensu[260]);
		}
	}
}
