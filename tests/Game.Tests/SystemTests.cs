using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The system jobs: key repeat, choice lists and yes/no questions, the message box, the options
/// screen, a new game, saves and loads; then the rules they rest on (cursor wrap, record layout).
/// </summary>
public class SystemTests
{
	// Boots to the title menu (phase 7), as a first start does after the consent screens.
	static GameHarness Title()
	{
		gameSystem.gameWork = new gameSystem.GameWork();
		GameHarness h = new GameHarness();
		h.Until(() => h.App.gamPha == 79, 300);
		h.App.gamPha = 9;
		h.Until(() => h.App.gamPha == 7, 3000);
		return h;
	}

	// Repeats act until done holds: a tap lands only once the screen has registered its area.
	static void Until(GameHarness h, Func<bool> done, Action act)
	{
		for (int i = 0; i < 8 && !done(); i++)
		{
			act();
			h.Frames(3);
		}
		Assert.True(done(), "not reached; phase " + h.App.gamPha + " step " + h.App.sys_menu_pha);
	}

	static string Record(GameHarness h, int n)
	{
		return h.Get<string>("mem_path") + "savedata" + n;
	}

	[Fact]
	public void AHeldKeyActsAtOnceThenAfterEightFramesThenEveryFour()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Until(() => h.App.gamPha == 79, 300);
			string acted = "";
			Input.SetKey(KeyCode.DownArrow, true);
			for (int i = 0; i < 20; i++)
			{
				h.Frames(1);
				if ((h.App.joyCnt & 8L) != 0)
				{
					acted += i + " ";
				}
			}
			Input.SetKey(KeyCode.DownArrow, false);
			h.Frames(1);
			Assert.Equal("0 8 12 16 ", acted);
			Assert.Equal(0L, h.App.joyCnt);
		}
	}

	// The consent question: up/down move the cursor round the two answers, a tap on the highlighted
	// one answers, and the answer is saved in the system record.
	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 1)]
	public void TheConsentQuestionIsAnsweredEitherWay(bool allow, int saved)
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = h.App;
			h.Until(() => app.gamPha == 79, 300);
			h.Frames(100);
			Until(h, () => app.gamPha == 111 && app.genFlg == 2, () => h.Tap(480, 320));
			h.Press(KeyCode.DownArrow);
			Assert.Equal(1, app.selAsk);
			h.Press(KeyCode.DownArrow);
			Assert.Equal(0, app.selAsk);
			if (allow)
			{
				h.Press(KeyCode.UpArrow);
			}
			h.Tap(480, allow ? 570 : 490);
			Assert.Equal(saved, app.sys_save[gameSystem.KEY_DIR_SHARP]);
			byte[] rec = File.ReadAllBytes(Record(h, 0));
			Assert.Equal(saved, rec[gameSystem.KEY_DIR_SHARP]);
			Assert.Equal(1, rec[gameSystem.KEY_DIR_MOVE]);
		}
	}

	// After the ending, the clear-data prompt opens the save screen: "no" leaves the slot empty,
	// "yes" writes the staged clear data to the slot, the quick save and the clear record, and the
	// slot shows the clear mark; then the title follows.
	[Fact]
	public void TheClearSaveIsAskedForAndWrittenOnlyOnYes()
	{
		using (GameHarness h = Title())
		{
			gameSystem.GameLib app = h.App;
			h.Call("game_data_init", app);
			Array.Copy(app.scr_hensu, app.mem_hensu, 3000);
			app.mem_hensu[90] = 1;
			app.gamPha = 44;
			Until(h, () => app.gamPha == 25, () => h.Tap(480, 320));
			Assert.Equal(1, app.scr_hensu[90]);
			Until(h, () => app.sys_menu_pha == gameSystem.KEY_DIR_14, () => h.Tap(480, 300));
			h.Press(KeyCode.LeftArrow);
			Assert.Equal(1, app.selAsk);
			Until(h, () => app.sys_menu_pha == gameSystem.KEY_DIR_13, () => h.Tap(290, 340));
			Assert.False(File.Exists(Record(h, 2)));
			Until(h, () => app.sys_menu_pha == gameSystem.KEY_DIR_14, () => h.Tap(480, 300));
			Until(h, () => app.sys_menu_pha == gameSystem.KEY_DIR_15, () => h.Tap(670, 340));
			Assert.True(File.Exists(Record(h, 2)) && File.Exists(Record(h, 5)) && File.Exists(Record(h, 7)));
			Assert.Equal(1, app.sav_tmp_dat[0][1]);
			Assert.StartsWith("◆", app.menu_one_page_data[0]);
			Assert.Equal(500, app.sav_tmp_dat[0][6]);
			// The back key asks whether to return to the title; yes does.
			Until(h, () => app.genCnt != 0, () => h.Press(KeyCode.Escape));
			Until(h, () => app.gamPha == 7, () => h.Tap(670, 340));
		}
	}

	// A message box draws over everything with blank soft keys until a tap closes it.
	[Fact]
	public void AMessageBoxStaysUntilTapped()
	{
		using (GameHarness h = Title())
		{
			gameSystem.GameLib app = h.App;
			app.diaSubStr = "second line";
			h.Call("dialog", app, "first line");
			h.Frames(5);
			Assert.NotEqual(0, app.dialogFlg);
			Assert.Equal(new[] { "first line", "second line" }, app.memo_dialog_str);
			Assert.Equal("", app.soft_label[0]);
			Until(h, () => app.dialogFlg == 0, () => h.Tap(100, 600));
			Assert.Equal("", app.diaSubStr);
		}
	}

	// The title's options: left takes the BGM volume down to 0, which stops the music, right
	// brings it back to 60 and the music with it; down then left lowers the SE volume, and back saves
	// both and returns to the title.
	[Fact]
	public void TheOptionsScreenChangesVolumesAndSavesThem()
	{
		using (GameHarness h = Title())
		{
			gameSystem.GameLib app = h.App;
			h.Call("bgm_req", app, 8);
			h.Frames(1);
			AudioSource bgm = GameObject.Find("SndDrv").GetComponentsInChildren<AudioSource>()[Velroren.AudioTable.CH_BGM];
			Assert.True(bgm.isPlaying);
			// What the title's Option entry sets.
			app.selOpt = app.selOptSta = 0;
			app.selMnu = 5;
			app.title_jump = 1;
			app.selSys = app.selGrp = 4;
			app.gamPha = gameSystem.KEY_DIR_5;
			h.Frames(3);
			for (int i = 0; i < 5; i++)
			{
				h.Press(KeyCode.LeftArrow);
			}
			Assert.Equal(0, app.sys_save[2]);
			Assert.False(bgm.isPlaying);
			for (int i = 0; i < 6; i++)
			{
				h.Press(KeyCode.RightArrow);
			}
			Assert.True(bgm.isPlaying);
			h.Press(KeyCode.DownArrow);
			h.Press(KeyCode.LeftArrow);
			Assert.Equal(60, app.sys_save[2]);
			Assert.Equal(40, app.sys_save[gameSystem.KEY_DIR_14]);
			h.Press(KeyCode.Escape);
			h.Frames(3);
			Assert.Equal(7, app.gamPha);
			byte[] rec = File.ReadAllBytes(Record(h, 0));
			Assert.Equal(60, rec[2]);
			Assert.Equal(40, rec[gameSystem.KEY_DIR_14]);
		}
	}

	// The title options' last row opens the iCade key config; iCade button 11 (L down, V up) on the
	// confirm row swaps it with the back button, which is saved; cancel returns to the options, and
	// on the title button 11 now confirms. The game's own options have no iCade row.
	[Fact]
	public void TheICadeRowSwapsConfirmAndBackForTheTitle()
	{
		using (GameHarness h = Title())
		{
			gameSystem.GameLib app = h.App;
			Until(h, () => app.logo_cnt == -1, () => h.Press(KeyCode.JoystickButton0));
			Until(h, () => app.itemIdx == 2, () => h.Press(KeyCode.DownArrow));
			h.Press(KeyCode.JoystickButton0);
			h.Press(KeyCode.UpArrow);
			h.Press(KeyCode.JoystickButton0);
			Assert.Equal(59, app.gamPha);
			h.Press(KeyCode.DownArrow);
			h.Press(KeyCode.L);
			h.Press(KeyCode.V);
			Assert.Equal(new sbyte[] { 11, 9 }, app.sys_save[102..104]);
			Assert.Equal(new byte[] { 11, 9 }, File.ReadAllBytes(Record(h, 0))[102..104]);
			h.Press(KeyCode.Escape);
			h.Frames(3);
			Assert.Equal(gameSystem.KEY_DIR_7, app.gamPha);
			h.Press(KeyCode.Escape);
			h.Frames(3);
			Assert.Equal(7, app.gamPha);
			h.Press(KeyCode.K);
			h.Press(KeyCode.P);
			Assert.Equal(7, app.gamPha);
			h.Press(KeyCode.L);
			h.Press(KeyCode.V);
			Assert.Equal(57, app.gamPha);
			// In the game the options, from the field menu's system entry (5), leave the iCade row
			// out: up from the first row wraps to データ送信 (row 18).
			Until(h, () => app.gamPha != 57, () => h.Tap(480, 384));
			h.Until(() => app.gamPha == 13 && app.eveChrCnt > 0, 600);
			h.Frames(60);
			MenuTests.Open(h, 5);
			Until(h, () => app.selMnu == gameSystem.KEY_DIR_1, () => h.Press(KeyCode.JoystickButton0));
			h.Frames(6);
			h.Press(KeyCode.UpArrow);
			Assert.Equal(18, app.selOpt);
		}
	}

	// "Normal" on the difficulty screen starts a new game: Dion alone with 500 gold, at full
	// level-1 health, a fighter with his first skill, bound for field 1 place 0.
	[Fact]
	public void ANewGameStartsWithDionOnTheFirstMap()
	{
		using (GameHarness h = Title())
		{
			gameSystem.GameLib app = h.App;
			app.gamPha = 57;
			Until(h, () => app.gamPha != 57, () => h.Tap(480, 384));
			short[] v = app.scr_hensu;
			Assert.Equal(new short[] { 0, -1, -1, -1, -1, -1 }, v[269..275]);
			Assert.Equal(new short[] { 1, 0 }, v[299..301]);
			Assert.Equal(1, v[260]);
			Assert.Equal(1, app.scr_flg[140]);
			Assert.Equal(500, (int)h.Call("sint_get", app, v, 308));
			Assert.Equal(h.Call("chr_para_get", app, 0, 8), h.Call("sint_get2", app, v, 394, 1115));
			Assert.Equal(0, v[873]);
			Assert.Equal(1, h.Call("sint_bit_get", app, v, 602, 15, 1));
		}
	}

	// A slot save stores 2000 flag bytes and then 3000 shorts low byte first; loading it back
	// restores the game and goes to the map load at the saved place. The clear data (save_no 4)
	// is written to and read back from savedata7.
	[Fact]
	public void ASavedSlotLoadsBackAndItsRecordIsLittleEndian()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = h.App;
			h.Call("game_data_init", app);
			h.Call("sint_set", app, app.scr_hensu, 308, 0x12345);
			app.scr_flg[7] = 5;
			app.scr_hensu[294] = 1234;
			h.Call("game_save", app, 1000L, 1);
			byte[] rec = File.ReadAllBytes(Record(h, 3));
			Assert.Equal(8000, rec.Length);
			Assert.Equal(5, rec[7]);
			Assert.Equal(new byte[] { 0x45, 0x23, 0x01, 0x00 }, rec[(2000 + 308 * 2)..(2000 + 310 * 2)]);
			Assert.Equal(1234, rec[2000 + 294 * 2] | rec[2000 + 294 * 2 + 1] << 8);
			app.scr_flg[7] = 0;
			h.Call("sint_set", app, app.scr_hensu, 308, 0);
			h.Call("game_load", app, 1);
			Assert.Equal(5, app.scr_flg[7]);
			Assert.Equal(0x12345, (int)h.Call("sint_get", app, app.scr_hensu, 308));
			Assert.Equal(11, app.gamPha);
			Assert.Equal(1, app.continue_flg);
			app.scr_hensu[90] = 1;
			h.Call("game_save", app, 1000L, 4);
			app.scr_hensu[90] = 0;
			h.Call("game_load", app, 4);
			Assert.Equal(1, app.scr_hensu[90]);
		}
	}

	// The points record holds its shorts low byte first and reads back whole; a missing record
	// leaves the array as it was and reads as -1.
	[Fact]
	public void ShortRecordsAreLittleEndianAndAMissingRecordReadsNothing()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = h.App;
			short[] pt = new short[20];
			pt[0] = 0x1234;
			pt[19] = -2;
			h.Call("data_idx_save_short", app, pt, 6, 0, 20);
			Assert.Equal(new byte[] { 0x34, 0x12 }, File.ReadAllBytes(Record(h, 6))[0..2]);
			short[] back = new short[20];
			h.Call("data_idx_load_short", app, back, 6, 40);
			Assert.Equal(pt, back);
			sbyte[] buf = { 9 };
			Assert.Equal(-1, h.Call("data_idx_load", app, buf, 4, 1));
			Assert.Equal(9, buf[0]);
		}
	}

	// Lists step round at their ends unless they stop there (loop 0); a grid steps by rows and
	// wraps within its column.
	[Fact]
	public void TheCursorWrapsOrStopsAtTheEndsOfAListAndAGrid()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = h.App;
			Func<long, int> move = key => { app.joyCnt = key; return (int)h.Call("sel_ctrl", app); };
			h.Call("sel_ctrl_init", app, 0, 0, 3);
			Assert.Equal(2, move(1));
			Assert.Equal(0, move(8));
			Assert.Equal(0, move(64));
			h.Call("sel_ctrl_sub_init", app, 1, 2, 3, 1, 0);
			Assert.Equal(2, move(64));
			Assert.Equal(1, move(128));
			h.Call("sel_ctrl_sub_init", app, 2, 1, 7, 2, 1);
			Assert.Equal(3, move(8));
			Assert.Equal(5, move(8));
			Assert.Equal(1, move(8));
			Assert.Equal(5, move(1));
			Assert.Equal(4, move(128));
		}
	}

	// Directions are taken with screen y pointing down, as facing and speed expect: 0 right, 90 up.
	[Fact]
	public void DirectionsAreCountedUpwardFromTheRight()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = h.App;
			Func<int, int, int> deg = (x, y) => (short)h.Call("sub_deg_get", app, 100, 100, (short)x, (short)y);
			Assert.Equal(new[] { 0, 90, 180, 270, 315 }, new[] { deg(160, 100), deg(100, 40), deg(40, 100), deg(100, 160), deg(160, 160) });
			Assert.Equal(100, h.Call("sub_dis_get", app, 0, 0, 60, 80));
			Assert.Equal("ディ", h.Call("get_pname_chg", app, "%n02%"));
		}
	}
}
