using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The field of a new game: the town (field 1, place 0) and the forest (place 1) of the scenario
/// scripts mstr_000/mstr_002, walked with the pad and touched as on the phone; then the rules the
/// jobs rest on (script flags, map change, encounters, tap routes).
/// </summary>
public class FieldTests
{
	// Flags of the scenario: answered yes, chest opened, boss beaten.
	const int F_YES = 200, F_BOX = 201, F_BOSS = 202;

	// Boots past the logo (which loads the battle models), starts a new game on "normal" and waits
	// until the first map's script has made its characters; place 1 starts in the forest.
	internal static GameHarness NewGame(int place = 0, int flag = 0)
	{
		GameHarness h = new GameHarness();
		gameSystem.GameLib app = h.App;
		h.Until(() => app.gamPha == 79, 300);
		app.gamPha = 9;
		h.Until(() => app.gamPha == 53 || app.gamPha == 5, 3000);
		// Phase 57 asks for the difficulty; "normal" is the middle button. The place is set in the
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
		app.scr_hensu[300] = (short)place;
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

	static string Lines(GameHarness h)
	{
		return string.Join("|", h.App.scr_msg);
	}

	[Fact]
	public void ANewGameStartsInTheTownAndThePadWalksCellByCellUpToTheMapsEdge()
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
			// Walls of the town do not stop the old walk (get_atr_data, 8.cs); the map's edge does.
			Walk(h, KeyCode.LeftArrow, 2);
			Assert.Equal(0, app.gchr_x[0]);
			Assert.Equal(300, app.gchr_y[0]);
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
		// The two answer buttons: はい at x 140..440, いいえ at 520..820.
		foreach (bool yes in new bool[] { true, false })
		{
			using (GameHarness h = NewGame())
			{
				Walk(h, KeyCode.UpArrow, 3);
				h.Frames(30);
				Until(h, () => h.App.scr_msg_wait == 2, () => Touch(h, 480, 320));
				Until(h, () => h.App.scr_msg_wait != 2, () => Touch(h, yes ? 290 : 670, 340));
				h.Frames(20);
				Assert.Equal(yes ? "ありがとう！森へは東の出口から行けるよ。||" : "そうか…また今度頼むよ。||", Lines(h));
				EndEvent(h);
				Assert.Equal(yes ? 1 : 0, h.App.scr_flg[F_YES]);
				// Talking again: message 2 once the flag is set, the question again otherwise.
				Walk(h, KeyCode.DownArrow, 1);
				Walk(h, KeyCode.UpArrow, 1);
				h.Frames(30);
				Assert.StartsWith(yes ? "森の魔物を頼んだよ。" : "やあ、旅の人。", Lines(h));
			}
		}
	}

	[Fact]
	public void TheShopkeeperOpensTheTownShopWhichSellsForGold()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			Walk(h, KeyCode.RightArrow, 4);
			Walk(h, KeyCode.UpArrow, 3);
			h.Frames(30);
			Until(h, () => app.scr_hensu[276] == 3, () => Touch(h, 480, 320));
			Assert.Equal(new short[] { 0, 5, 50, 130 }, app.shop_item_list[0..4]);
			Assert.Equal(20, app.shop_price_list[0]);
			int gold = (int)h.Call("sint_get", app, app.scr_hensu, 308);
			// Row 0, then the amount drum's middle entry (1), then yes.
			Until(h, () => app.shop_sel_flg != 0, () => Touch(h, 250, 140));
			int drum = 164 + h.Get<int[]>("drag_key_area_ofy")[2] + h.Get<int[]>("drag_btn_select_idx")[2] * 60 + 30;
			Until(h, () => app.shop_sel_flg >= 11, () => Touch(h, 480, drum));
			Until(h, () => app.shop_sel_flg == gameSystem.KEY_DIR_9, () => Touch(h, 670, 340));
			Assert.Equal(gold - 20, (int)h.Call("sint_get", app, app.scr_hensu, 308));
			Assert.Equal(1, app.scr_flg[660 + 0]);
			// Closing the list hands back to the shopkeeper's message.
			Until(h, () => app.shop_sel_flg == 0, () => Touch(h, 480, 320));
			h.Press(KeyCode.Y);
			h.Frames(10);
			Assert.Equal(0, app.scr_hensu[301]);
			Assert.Equal("またどうぞ！||", Lines(h));
			EndEvent(h);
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
			h.Until(() => app.scr_hensu[300] == 1 && app.gamPha == 13 && app.eveChrCnt > 0, 600);
			Assert.Equal(1, app.scr_hensu[299]);
			Assert.Equal(10, app.scr_hensu[260]);
			Assert.Equal(120, app.gchr_x[0]);
			Assert.Equal(240, app.gchr_y[0]);
		}
	}

	[Fact]
	public void TheForestMonsterStartsTheBossBattleWithoutEscape()
	{
		using (GameHarness h = NewGame(1))
		{
			gameSystem.GameLib app = h.App;
			Walk(h, KeyCode.RightArrow, 1);
			h.Frames(30);
			Assert.Equal("グルルル…！||", Lines(h));
			// The battle is followed only to its last set-up phase.
			Vector2 p = new Vector2(480, Camera.ScreenHeight - 320);
			for (int i = 0; i < 8 && app.gamPha == 13; i++)
			{
				Input.SetTouches(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began });
				h.Frames(2);
				Input.SetTouches(new Touch { fingerId = 0, position = p, phase = TouchPhase.Ended });
				for (int f = 0; f < 12 && app.gamPha == 13; f++)
				{
					h.Frames(1);
				}
			}
			Assert.Equal(32, app.gamPha);
			Assert.Equal(2, app.scr_hensu[276]);
			h.Until(() => app.gamPha == 77, 600);
			Assert.Equal(61, app.scr_hensu[317]);
			Assert.Equal(26, app.btl_emy_no[0]);
			Assert.False(app.btl_esc_flg);
		}
	}

	[Fact]
	public void OnceTheBossIsBeatenItIsGoneAndTheVillagerLeadsToTheEnding()
	{
		using (GameHarness forest = NewGame(1, F_BOSS))
		{
			Assert.Equal(0, forest.App.gchr_flg[1] & 1);
		}
		using (GameHarness h = NewGame(0, F_BOSS))
		{
			gameSystem.GameLib app = h.App;
			Walk(h, KeyCode.UpArrow, 3);
			h.Frames(30);
			Assert.Equal("森の魔物を倒してくれたんだね！|本当にありがとう！|", Lines(h));
			Until(h, () => app.gamPha != 13, () => Touch(h, 480, 320));
			Assert.Equal(43, app.gamPha);
			// Holding a touch runs the scroll eight times as fast, up to the clear-save prompt.
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(480, 320), phase = TouchPhase.Began });
			h.Until(() => app.proPha == 6, 300);
			h.Until(() => app.gamPha == gameSystem.KEY_DIR_SC_UP, 3000);
		}
	}

	[Fact]
	public void AMapChangeWaitsForTheClosingIrisAndMap207IsTheSameMap()
	{
		using (GameHarness h = NewGame())
		{
			gameSystem.GameLib app = h.App;
			app.scr_hensu[6] = 6;
			app.worpMap = 1 * 4 + 1;
			app.efe_wait_pha = 1;
			h.Call("game_end_chk", app);
			Assert.Equal(13, app.gamPha);
			app.efe_wait_pha = 2;
			h.Call("game_end_chk", app);
			Assert.Equal(11, app.gamPha);
			Assert.Equal(1, app.scr_hensu[300]);
			Assert.Equal(0, app.scr_hensu[6]);
			app.scr_hensu[6] = 6;
			app.worpMap = 207;
			h.Call("game_end_chk", app);
			Assert.Equal(1, app.scr_hensu[299]);
			Assert.Equal(1, app.scr_hensu[300]);
		}
	}

	[Fact]
	public void RandomEncountersComeInTheForestButNotInTheTown()
	{
		foreach (int place in new int[] { 0, 1 })
		{
			using (GameHarness h = NewGame(place))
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
				Assert.Equal(place == 0, app.gamPha == 13);
				Assert.Equal(place == 0 ? 0 : 1, app.map_emy_flg);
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
}
