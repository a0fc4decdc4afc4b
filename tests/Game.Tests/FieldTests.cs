using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The field of a new game: the town (field 1) and the forest (field 2) of the scenario
/// scripts mstr_000/mstr_002/mstr_003, walked with the pad and touched as on the phone; then the rules the
/// jobs rest on (script flags, map change, encounters, tap routes).
/// </summary>
public class FieldTests
{
	// Flags of the scenario: answered yes, chest opened, boss beaten.
	const int F_YES = 200, F_BOX = 201, F_BOSS = 202;

	// Boots past the logo (which loads the battle models), starts a new game on "normal" and waits
	// until the first map's script has made its characters; field 2 starts in the forest.
	internal static GameHarness NewGame(int field = 1, int flag = 0)
	{
		GameHarness h = new GameHarness();
		gameSystem.GameLib app = h.App;
		h.Until(() => app.gamPha == 79, 300);
		app.gamPha = 9;
		h.Until(() => app.gamPha == 53 || app.gamPha == 5, 3000);
		// Phase 57 asks for the difficulty; "normal" is the middle button. The field is set in the
		// frame the choice is made, before the map load reads it.
		app.gamPha = 57;
		h.Frames(2);
		for (int i = 0; i < 8 && app.gamPha == 57; i++)
		{
			h.Tap(480, 384);
			for (int f = 0; f < 12 && app.gamPha == 57; f++)
			{
				h.Frames(1);
			}
		}
		app.scr_hensu[299] = (short)field;
		if (flag != 0)
		{
			app.scr_flg[flag] = 1;
		}
		h.Until(() => app.gamPha == 13 && app.eveChrCnt > 0, 600);
		// The map name banner holds the script's messages back for a while.
		h.Frames(60);
		return h;
	}

	static void Touch(GameHarness h, int x, int y)
	{
		h.Tap(x, y);
		h.Frames(11);
	}

	// Repeats act until done holds: a touch lands only once the screen has registered its area.
	static void Until(GameHarness h, Func<bool> done, Action act, int max = 8)
	{
		for (int i = 0; i < max && !done(); i++)
		{
			act();
		}
		Assert.True(done(), "not reached; phase " + h.App.gamPha + " wait " + h.App.scr_msg_wait);
	}

	// Holds a pad direction until the player has moved cells cells (or cannot move).
	internal static void Walk(GameHarness h, KeyCode key, int cells)
	{
		gameSystem.GameLib app = h.App;
		int x = app.gchr_x[0], y = app.gchr_y[0];
		Input.SetKey(key, true);
		for (int i = 0; i < 30 * cells && app.gamPha == 13 && Math.Abs(app.gchr_x[0] - x) + Math.Abs(app.gchr_y[0] - y) < cells * 60; i++)
		{
			h.Frames(1);
		}
		Input.SetKey(key, false);
		h.Frames(2);
	}

	// Touches the message window until the script has ended its event.
	static void EndEvent(GameHarness h)
	{
		h.Frames(30);
		Until(h, () => h.App.scr_hensu[3] == 0 && h.App.scr_flg[36] == 0, () => Touch(h, 480, 320));
	}

	// Walks up to the villager and answers his question: はい at x 140..440, いいえ at 520..820.
	static void Answer(GameHarness h, bool yes)
	{
		Walk(h, KeyCode.UpArrow, 3);
		h.Frames(30);
		Until(h, () => h.App.scr_msg_wait == 2, () => Touch(h, 480, 320));
		Until(h, () => h.App.scr_msg_wait != 2, () => Touch(h, yes ? 290 : 670, 340));
		h.Frames(20);
	}

	// A new game whose party has taken the villager's request: Dion and Chiffon in the town.
	internal static GameHarness Joined()
	{
		GameHarness h = NewGame();
		Answer(h, true);
		EndEvent(h);
		return h;
	}

	static string Lines(GameHarness h)
	{
		return string.Join("|", h.App.scr_msg);
	}

	[Fact]
	public void ANewGameStartsInTheTownAndThePadWalksCellByCellUpToItsWall()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			Assert.Equal(1, app.scr_hensu[299]);
			Assert.Equal(0, app.scr_hensu[300]);
			Assert.Equal(120, app.gchr_x[0]);
			Assert.Equal(300, app.gchr_y[0]);
			Walk(h, KeyCode.LeftArrow, 1);
			Assert.Equal(60, app.gchr_x[0]);
			// Column 0 is the town's wall.
			Walk(h, KeyCode.LeftArrow, 2);
			Assert.Equal(60, app.gchr_x[0]);
			Assert.Equal(300, app.gchr_y[0]);
		}
	}

	// The town's script shows the map key and marks the town (map bit 1); the key opens the world
	// map viewer, and the back key returns to the field.
	[Fact]
	public void TheMapKeyOpensTheWorldMapAndTheBackKeyReturnsToTheField()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			Assert.Equal(1, app.scr_flg[138]);
			Assert.Equal(1, (int)h.Call("sint_bit_get", app, app.scr_hensu, 312, 3, 1));
			Until(h, () => app.gamPha == 41, () => Touch(h, 905, 140));
			Until(h, () => app.gamPha == 13, () => { h.Press(KeyCode.Escape); h.Frames(30); });
		}
	}

	[Fact]
	public void SteppingOnTheVillagerLocksTheFieldAndShowsHisWords()
	{
		using (GameHarness h = NewGame())
		{
			Walk(h, KeyCode.UpArrow, 3);
			h.Frames(30);
			Assert.Equal(1, h.App.scr_hensu[3]);
			Assert.Equal(1, h.App.scr_flg[36]);
			Assert.StartsWith("やあ、旅の人。|北の森に魔物が住みついて困っているんだ。", Lines(h));
		}
	}

	[Fact]
	public void TheAnswerToTheVillagerSetsTheFlagHisNextWordsBranchOn()
	{
		foreach (bool yes in new bool[] { true, false })
		{
			using (GameHarness h = NewGame())
			{
				gameSystem.GameLib app = h.App;
				Answer(h, yes);
				Assert.Equal(yes ? "ありがとう！森へは東の出口から行けるよ。|%c(CON=1)シフォンが仲間になった！|" : "そうか…また今度頼むよ。||", Lines(h));
				EndEvent(h);
				Assert.Equal(yes ? 1 : 0, app.scr_flg[F_YES]);
				// Yes brings Chiffon into the party, lists the request as quest 111 and moves the
				// story on to 130, where the strategy menu offers the order of the party.
				Assert.Equal(yes ? 1 : -1, app.scr_hensu[270]);
				Assert.Equal(yes ? 1 : 0, app.scr_flg[400 + 111]);
				Assert.Equal(yes ? 130 : 0, app.scr_hensu[20]);
				// Talking again: message 2 once the flag is set, the question again otherwise.
				Walk(h, KeyCode.DownArrow, 1);
				Walk(h, KeyCode.UpArrow, 1);
				h.Frames(30);
				Assert.StartsWith(yes ? "森の魔物を頼んだよ。" : "やあ、旅の人。", Lines(h));
			}
		}
	}

	// Steps up onto the shopkeeper, takes buy (はい's place) or sell, then row 0 of the list, the
	// amount drum's middle entry (1) and yes; closing the list hands back to the shopkeeper's message.
	static void Shop(GameHarness h, bool buy)
	{
		gameSystem.GameLib app = h.App;
		Walk(h, KeyCode.UpArrow, 1);
		h.Frames(30);
		Until(h, () => h.App.scr_msg_wait == 2, () => Touch(h, 480, 320));
		Until(h, () => app.scr_hensu[276] == 3, () => Touch(h, buy ? 290 : 670, 340));
		Assert.Equal(buy ? 0 : 1, app.shop_mode);
		Until(h, () => app.shop_sel_flg != 0, () => Touch(h, 250, 140));
		int drum = 164 + h.Get<int[]>("drag_key_area_ofy")[2] + h.Get<int[]>("drag_btn_select_idx")[2] * 60 + 30;
		Until(h, () => app.shop_sel_flg >= 11, () => Touch(h, 480, drum));
		Until(h, () => app.shop_sel_flg > 20, () => Touch(h, 670, 340));
		Until(h, () => app.shop_sel_flg == 0, () => Touch(h, 480, 320));
		h.Press(KeyCode.Escape);
		h.Frames(10);
		Assert.Equal(0, app.scr_hensu[301]);
		Assert.Equal("またどうぞ！||", Lines(h));
		EndEvent(h);
		Walk(h, KeyCode.DownArrow, 1);
	}

	// A script's random draw that must differ from the value held, from one possible value, keeps
	// that value instead of drawing forever.
	[Fact]
	public void ARandomDrawFromOneValueEndsWhenItMustDifferFromTheValueHeld()
	{
		using (GameHarness h = new GameHarness())
		{
			h.App.scr_flg[10] = 0;
			Assert.True(System.Threading.Tasks.Task.Run(() => h.Call("flg_hen_rnd_set", h.App, 0, 10, 1, -2)).Wait(5000));
			Assert.Equal(0, h.App.scr_flg[10]);
		}
	}

	[Fact]
	public void TheShopkeeperBuysAndSellsForGold()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			Walk(h, KeyCode.RightArrow, 4);
			Walk(h, KeyCode.UpArrow, 2);
			int gold = (int)h.Call("sint_get", app, app.scr_hensu, 308);
			Shop(h, true);
			Assert.Equal(new short[] { 0, 5, 50, 130 }, app.shop_item_list[0..4]);
			Assert.Equal(gold - 20, (int)h.Call("sint_get", app, app.scr_hensu, 308));
			Assert.Equal(1, app.scr_flg[660 + 0]);
			// The sell list holds what the party has, at half the price.
			Shop(h, false);
			Assert.Equal(0, app.shop_item_list[0]);
			Assert.Equal(gold - 20 + 10, (int)h.Call("sint_get", app, app.scr_hensu, 308));
			Assert.Equal(0, app.scr_flg[660 + 0]);
		}
	}

	[Fact]
	public void TheChestGivesItsItemOnceAndStaysOpen()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			Walk(h, KeyCode.UpArrow, 1);
			Walk(h, KeyCode.RightArrow, 3);
			h.Frames(30);
			Assert.StartsWith("宝箱を開けた！", Lines(h));
			EndEvent(h);
			Assert.Equal(1, app.scr_flg[660 + 1]);
			Assert.Equal(57, app.gchr_image_num[3]);
			Walk(h, KeyCode.LeftArrow, 1);
			Walk(h, KeyCode.RightArrow, 1);
			h.Frames(30);
			Assert.Equal(0, app.scr_hensu[3]);
			Assert.Equal(1, app.scr_flg[660 + 1]);
		}
	}

	[Fact]
	public void TheTownsEastExitWarpsToTheForest()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			Walk(h, KeyCode.RightArrow, 6);
			h.Until(() => app.scr_hensu[299] == 2 && app.gamPha == 13 && app.eveChrCnt > 0, 600);
			Assert.Equal(0, app.scr_hensu[300]);
			Assert.Equal(10, app.scr_hensu[260]);
			// Its warp marks the forest for the world map (map bit 10).
			Assert.Equal(1, (int)h.Call("sint_bit_get", app, app.scr_hensu, 312, 3, 10));
			Assert.Equal(120, app.gchr_x[0]);
			Assert.Equal(240, app.gchr_y[0]);
		}
	}

	// The party the villager's request gives goes to the forest and beats its monster as a player
	// would, then the villager's thanks stage the clear save and the ending scrolls to the prompt.
	[Fact]
	public void ThePartyBeatsTheForestMonsterAndTheVillagerLeadsToTheEnding()
	{
		using (GameHarness h = Joined())
		{
			gameSystem.GameLib app = h.App;
			Walk(h, KeyCode.DownArrow, 3);
			Walk(h, KeyCode.RightArrow, 6);
			h.Until(() => app.scr_hensu[299] == 2 && app.gamPha == 13 && app.eveChrCnt > 0, 600);
			h.Frames(60);
			Walk(h, KeyCode.RightArrow, 1);
			h.Frames(30);
			Assert.Equal("グルルル…！||", Lines(h));
			Until(h, () => app.gamPha != 13, () => Touch(h, 480, 320));
			h.Until(() => app.gamPha == 34 && app.btl_pha == 2, 3000);
			Assert.Equal(26, app.btl_emy_no[0]);
			Assert.False(app.btl_esc_flg);
			Assert.Contains(",47", BattleTests.Fight(h));
			// Back on the field, the message after the battle closes on a touch once the fade-in
			// is over.
			h.Until(() => app.gamPha == 13, 300);
			EndEvent(h);
			Assert.Equal(1, app.scr_flg[F_BOSS]);
			Walk(h, KeyCode.LeftArrow, 2);
			h.Until(() => app.scr_hensu[299] == 1 && app.gamPha == 13 && app.eveChrCnt > 0, 600);
			h.Frames(60);
			Walk(h, KeyCode.LeftArrow, 5);
			Walk(h, KeyCode.UpArrow, 3);
			h.Frames(30);
			Assert.StartsWith("森の魔物を倒してくれたんだね！|本当にありがとう！", Lines(h));
			Until(h, () => app.gamPha != 13, () => Touch(h, 480, 320));
			Assert.Equal(43, app.gamPha);
			// The thanks staged the clear save with its mark (scr_hensu[90]).
			Assert.Equal(1, app.mem_hensu[90]);
			// Holding a touch runs the scroll eight times as fast, up to the clear-save prompt.
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(480, 320), phase = TouchPhase.Began });
			h.Until(() => app.proPha == 6, 300);
			h.Until(() => app.gamPha == gameSystem.KEY_DIR_SC_UP, 3000);
		}
		using (GameHarness forest = NewGame(2, F_BOSS))
		{
			Assert.Equal(0, forest.App.gchr_flg[1] & 1);
		}
	}

	[Fact]
	public void AMapChangeWaitsForTheClosingIrisAndMap207IsTheSameMap()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			app.scr_hensu[6] = 6;
			app.worpMap = 2 * 4;
			app.efe_wait_pha = 1;
			h.Call("game_end_chk", app);
			Assert.Equal(13, app.gamPha);
			app.efe_wait_pha = 2;
			h.Call("game_end_chk", app);
			Assert.Equal(11, app.gamPha);
			Assert.Equal(2, app.scr_hensu[299]);
			Assert.Equal(0, app.scr_hensu[6]);
			app.scr_hensu[6] = 6;
			app.worpMap = 207;
			h.Call("game_end_chk", app);
			Assert.Equal(2, app.scr_hensu[299]);
			Assert.Equal(0, app.scr_hensu[300]);
		}
	}

	[Fact]
	public void RandomEncountersComeInTheForestButNotInTheTown()
	{
		foreach (int field in new int[] { 1, 2 })
		{
			using (GameHarness h = NewGame(field))
			{
				gameSystem.GameLib app = h.App;
				for (int i = 0; i < 40 && app.gamPha == 13; i++)
				{
					Walk(h, i % 2 == 0 ? KeyCode.DownArrow : KeyCode.UpArrow, 1);
				}
				// The encounter flash ends in the battle's start (32, then 49); it is not followed.
				for (int f = 0; f < 60 && app.gamPha == 13; f++)
				{
					h.Frames(1);
				}
				Assert.Equal(field == 1, app.gamPha == 13);
				Assert.Equal(field == 1 ? 0 : 1, app.map_emy_flg);
				Assert.Equal(0, app.scr_hensu[317]);
			}
		}
	}

	[Fact]
	public void ATapWalksTheRouteToTheCellOrNextToAWall()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			// Cell (7, 6) is down and to the right of the start (2, 5): one turn.
			Touch(h, 7 * 60 + 30 - app.scr_x, 6 * 60 + 30 - app.scr_y);
			h.Until(() => app.gchr_x[0] == 420 && app.gchr_y[0] == 360 && app.ply_next_pos_x == -1, 120);
			// The wall at (9, 6) cannot be stood on: the walk ends beside it, with no mark.
			Pnt.Point2D p = (Pnt.Point2D)h.Call("next_map_posi_get", 420, 360, 540, 360, 9999);
			Assert.Equal(-480, p.x);
			Touch(h, 9 * 60 + 30 - app.scr_x, 6 * 60 + 30 - app.scr_y);
			h.Until(() => app.gchr_x[0] == 480 && app.ply_next_pos_x == -1, 120);
			Assert.Equal(360, app.gchr_y[0]);
		}
	}

	// The heroes' walking steps run in 16.16 fixed point (ply_fmov); the rules that set a hero's
	// cell directly must set that position too. A move toward a point whose last vertical step
	// rounds to zero lands the foot on the point and ends; a swap of places leaves each hero where
	// the other stood; and with no upper band (atrWlk[7] 0) the floor test still counts the band
	// above atrWlk[3] up to atrWlk[5].
	[Fact]
	public void HeroMovesEndOnTheirTargetAndKeepTheFixedPointPositionInStep()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			app.gchr_atr_size_x[1] = 40;
			app.gchr_atr_size_y[1] = 60;
			app.ply_act_mov_pos[4] = 300;
			app.ply_act_mov_pos[5] = 400;
			app.gchr_x[1] = app.gchr_object_x[1] = 300 - 20;
			app.gchr_y[1] = app.gchr_object_y[1] = 400 - 59 - 20;
			app.gchr_spd_x[1] = 0;
			app.gchr_spd_y[1] = 10;
			app.ply_act_flg = 2;
			for (int i = 0; i < 3 && app.ply_act_flg == 2; i++)
			{
				h.Call("ply_act_go", app, 1);
			}
			Assert.Equal(-1, app.ply_act_flg);
			Assert.Equal(400 - 59, app.gchr_y[1]);

			app.gchr_x[0] = app.gchr_object_x[0] = 120;
			app.gchr_y[0] = app.gchr_object_y[0] = 300;
			app.gchr_x[1] = app.gchr_object_x[1] = 180;
			app.gchr_y[1] = app.gchr_object_y[1] = 360;
			app.scr_hensu[1434] = 0;
			app.scr_hensu[1435] = 1;
			app.scr_hensu[1464] = app.scr_hensu[1465] = (short)(((app.scr_hensu[299] & 63) << 2) + app.scr_hensu[300]);
			h.Call("ply_main_chg", app);
			Assert.Equal(new[] { 180 << 16, 120 << 16 }, new[] { app.ply_fmov_x[0], app.ply_fmov_x[1] });
			Assert.Equal(new[] { 360 << 16, 300 << 16 }, new[] { app.ply_fmov_y[0], app.ply_fmov_y[1] });

			app.atrWlk[gameSystem.KEY_DIR_9] = 1;
			app.atrWlk[3] = 10;
			app.atrWlk[5] = 20;
			app.atrWlk[7] = 0;
			app.gchr_atr_size_x[2] = app.gchr_atr_size_y[2] = 60;
			app.map_data[2][2] = app.map_data[3][2] = app.map_data[2][3] = app.map_data[3][3] = 15;
			Assert.Equal(1, (int)h.Call("map_floor_chk", app, 2, 150, 150, 0, 1));
		}
	}
}
