using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The start of the game through its lifecycle: a first start from the notice to the title, and the
/// pause and resume handling.
/// </summary>
public class StartTests
{
	static void Run(GameHarness h, Func<bool> done)
	{
		for (int i = 0; i < 20000 && !done(); i++)
		{
			h.Frames(1);
			Thread.Sleep(1);
		}
		Assert.True(done(), "phase " + h.App.gamPha + ", step " + h.App.gamMod);
	}

	// A first start: the notice, the consent question (answered "send"), the download into external
	// storage of every file, each verified against its MD5 file, with the completion marker saved,
	// then the logo and the title, whose list of five entries lacks the last, the online shop,
	// because the licence check refuses.
	[Fact]
	public void FirstStartGoesThroughNoticeConsentAndDownloadToTheTitle()
	{
		using (DownloadServer server = new DownloadServer(Path.Combine(Resources.Folder, "download")))
		using (GameHarness h = new GameHarness())
		{
			string base_url = WWW.BaseOverride;
			WWW.BaseOverride = server.Address;
			try
			{
				h.Until(() => h.App.gamPha == 79, 300);
				Run(h, () => Time.time - h.App.time_f >= 3);
				h.Frames(1);
				h.Tap(480, 320);
				h.Until(() => h.App.gamPha == 111 && h.App.genFlg == 2, 60);
				h.Frames(1);
				h.Tap(480, 570);
				Run(h, () => h.App.gamPha == 61 && h.App.gamMod == gameSystem.KEY_DIR_14);
				Assert.Equal(1, h.App.sys_save[gameSystem.KEY_DIR_SHARP]);
				Assert.Equal(1, h.App.sys_save[gameSystem.KEY_DIR_MOVE]);
				h.Frames(1);
				h.Tap(480, 278);
				Run(h, () => h.App.gamMod == gameSystem.KEY_DIR_19);
				string served = Path.Combine(Resources.Folder, "download"), sd = h.Get<string>("sdcard_path");
				foreach (string f in Directory.GetFiles(served))
				{
					Assert.Equal(File.ReadAllBytes(f), File.ReadAllBytes(sd + Path.GetFileName(f)));
				}
				Assert.Equal(2, (int)h.Call("bdat_get", h.App, h.App.sys_save, gameSystem.KEY_DIR_21, 4));
				h.Frames(1);
				h.Tap(480, 420);
				Run(h, () => h.App.gamPha == 7);
				Assert.Equal(4, h.App.have_item_list_max);
			}
			finally
			{
				WWW.BaseOverride = base_url;
			}
		}
	}

	// The start reads the achievement record; one cut short by an interrupted write gives what it
	// holds, and the start goes on.
	[Fact]
	public void AShortAchievementRecordIsReadAsFarAsItGoes()
	{
		using (GameHarness h = new GameHarness())
		{
			File.WriteAllBytes(h.Get<string>("mem_path") + "gc_save", new byte[] { 1, 2, 3, 4, 5 });
			h.Call("game_center_ctrl_init", h.App);
			Assert.Equal(new sbyte[] { 1, 2, 3, 4, 5, 0, 0, 0 }, h.Get<sbyte[]>("game_center_save"));
		}
	}

	// On the field, pausing marks the pause, stamps the suspend time and frees the fonts with the map
	// images; resuming brings the fonts back before the next frame draws, the map images over the next
	// stages, and the field goes on.
	[Fact]
	public void PauseFreesTheMapImagesAndResumeReloadsThemBeforeDrawing()
	{
		using (GameHarness h = FieldTests.NewGame())
		{
			PlayerLoop.Pause(true);
			Assert.Equal(1, h.App.Pause_flg);
			Assert.NotEqual(0, h.App.suspendTime);
			Assert.Null(h.Get<Font[]>("tex_font_res")[0]);
			Assert.Equal(0, h.Call("chk_use_image", h.App, gameSystem.KEY_DIR_ANA_ALL));

			PlayerLoop.Pause(false);
			h.Frames(1);
			Assert.NotNull(h.Get<Font[]>("tex_font_res")[0]);
			Assert.Equal(0, h.App.Pause_flg);
			h.Frames(2);
			Assert.Equal(0, h.Get<int>("map_img_set_cnt"));
			Assert.Equal(1, h.Call("chk_use_image", h.App, gameSystem.KEY_DIR_ANA_ALL));
			FieldTests.Walk(h, KeyCode.LeftArrow, 1);
			Assert.Equal(60, h.App.gchr_x[0]);
		}
	}
}
