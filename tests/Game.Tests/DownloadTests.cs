using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The download job (phases 60/61): the files of src/Resources/download, served on loopback at the
/// path the code names, are fetched into storage and checked against their MD5 files.
/// </summary>
public class DownloadTests
{
	static readonly string Served = Path.Combine(Resources.Folder, "download");

	// The fetches run on other threads, so frames are given a little real time.
	static void Run(GameHarness h, Func<bool> done)
	{
		for (int i = 0; i < 20000 && !done(); i++)
		{
			h.Frames(1);
			Thread.Sleep(1);
		}
		Assert.True(done(), "phase " + h.App.gamPha + ", step " + h.App.gamMod);
	}


	// A first start, sent from its consent screen to the external-data check, with the external
	// storage already holding every file, data03.bin damaged.
	static GameHarness DataCheck()
	{
		GameHarness h = new GameHarness();
		h.Until(() => h.App.gamPha == 78, 300);
		string sd = h.Get<string>("sdcard_path");
		foreach (string f in Directory.GetFiles(Served))
		{
			File.Copy(f, sd + Path.GetFileName(f));
		}
		File.WriteAllBytes(sd + "data03.bin", new byte[] { 1, 2, 3 });
		h.App.gamPha = 60;
		return h;
	}

	static int Marker(GameHarness h)
	{
		return (int)h.Call("bdat_get", h.App, h.App.sys_save, gameSystem.KEY_DIR_21, 4);
	}

	// A stored file whose MD5 does not match its _hs.bin is found after the version check and is the
	// only file fetched again at the re-download prompt; the others are left as they were.
	[Fact]
	public void FileWithWrongMd5IsDownloadedAgain()
	{
		using (DownloadServer server = new DownloadServer(Served))
		using (GameHarness h = DataCheck())
		{
			string base_url = WWW.BaseOverride;
			WWW.BaseOverride = server.Address;
			try
			{
				string sd = h.Get<string>("sdcard_path");
				DateTime kept = File.GetLastWriteTimeUtc(sd + "data04.bin");
				Run(h, () => h.App.gamMod == gameSystem.KEY_DIR_15);
				Assert.Equal(1, h.Get<int>("storage_mode"));
				Assert.Equal(1, h.Get<int>("data_download_max"));
				h.Frames(1);
				h.Tap(480, 310);
				Run(h, () => h.App.gamMod == gameSystem.KEY_DIR_19);
				Assert.Equal(File.ReadAllBytes(Path.Combine(Served, "data03.bin")), File.ReadAllBytes(sd + "data03.bin"));
				Assert.Equal(kept, File.GetLastWriteTimeUtc(sd + "data04.bin"));
				Assert.Equal(2, Marker(h));
			}
			finally
			{
				WWW.BaseOverride = base_url;
			}
		}
	}
}
