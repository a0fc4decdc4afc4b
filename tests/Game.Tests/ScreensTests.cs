using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The screen tables at work: the sprite layer's shaders, the download list against the loaders'
/// file names, and the staged loading of paint_sub.
/// </summary>
public class ScreensTests
{
	static string Source(Material m)
	{
		return (string)typeof(Material).GetField("source", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
	}

	// An outline at fractional coordinates is four lines of the current colour.
	[Fact]
	public void AnOutlineAtFractionalCoordinatesIsFourLines()
	{
		using (GameHarness h = new GameHarness())
		{
			int before = h.Get<int>("req_cnt");
			MethodInfo draw = typeof(gameSystem).GetMethod("drawRect", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(float), typeof(float), typeof(float), typeof(float) });
			draw.Invoke(h.Game, new object[] { 10.5f, 20.5f, 30f, 40f });
			Assert.Equal(before + 4, h.Get<int>("req_cnt"));
		}
	}

	// One frame of the 2D layer with a plain fill, an additive fill and a glyph from the font texture
	// gets one material each from req_flush, as well-formed ShaderLab with the right blend and texture stage.
	[Fact]
	public void SpriteLayerGetsAShaderPerBlendMode()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Call("req_init");
			h.Call("g2d_req_init", 1f);
			h.Call("fillRect_halfRGB", 0, 0, 10, 10, 0xff0000, 255, Glb.Def.SPR_BLEND_NORMAL);
			h.Call("fillRect_halfRGB", 20, 0, 10, 10, 0x00ff00, 255, Glb.Def.SPR_BLEND_ADD);
			h.Call("SprReqSub", 198, 40, 0, 0, 0, 8, 8, 0, 0, 100, 100, 0, -1, 0, 100, 100);
			h.Call("req_flush", 0);
			Material[] mats = h.Get<GameObject>("gobj2d").GetComponent<MeshRenderer>().materials;
			Assert.Equal(3, mats.Length);
			int alpha = 0, add = 0, font = 0;
			foreach (Material m in mats)
			{
				string s = Source(m);
				Assert.Equal(s.Split('{').Length, s.Split('}').Length);
				Assert.StartsWith("Shader \"Material\" {", s);
				if (s.Contains("Blend SrcAlpha OneMinusSrcAlpha")) alpha++;
				else if (s.Contains("Blend SrcAlpha One")) add++;
				if (s.Contains("SetTexture [_MainTex]"))
				{
					Assert.True(m.HasProperty("_MainTex"));
					Assert.Contains("Combine primary, texture * primary", s);
					font++;
				}
			}
			Assert.Equal(2, alpha);
			Assert.Equal(1, add);
			Assert.Equal(1, font);
		}
	}

	// Every file the loaders open (BGM, image bundles, event and battle voices, movie) is one that the
	// download job fetches and verifies, and the images needed before the first download are not bundled.
	[Fact]
	public void DownloadListCoversEveryFileTheLoadersOpen()
	{
		using (GameHarness h = new GameHarness())
		{
			int[] parts = h.Get<int[]>("sub_download_file_tbl");
			string[] ext = h.Get<string[]>("download_file_ext_tbl");
			string[][] bundles = h.Get<string[][]>("data_in_bundle_tbl");
			Func<string, int> listed = path =>
			{
				string name = Path.GetFileName(path);
				int nn = int.Parse(name.Substring(4, 2));
				Assert.True(nn < parts.Length, name);
				Assert.Equal("data" + nn.ToString("D2") + "." + ext[nn], name);
				Assert.Equal(1, parts[nn]);
				return nn;
			};
			Assert.Equal(0, listed((string)h.Call("get_bgm_bundle_name")));
			Assert.Equal(18, listed((string)h.Call("get_bvoice_bundle_name")));
			Assert.Equal(19, listed("data19.bin"));
			Assert.Equal(17, listed(string.Format("data{0:D2}.bin", gameSystem.KEY_DIR_0 + 599 / 100)));
			for (int i = 0; i < bundles.Length; i++)
			{
				foreach (string entry in bundles[i])
				{
					string name = entry[0] == '@' ? entry.Substring(1) + "x" : entry;
					Assert.Equal(i + 1, listed((string)h.Call("get_data_bundle_name", name)));
				}
			}
			foreach (string name in new string[] { "set_006", "set1_013", "set_000", "set_001", "sys_btn_0", "sys_bg1" })
			{
				Assert.Null(h.Call("get_data_bundle_name", name));
			}
		}
	}

	// The start's staged loading (phase 0) runs its steps to the end marker; a map load holds at its
	// wait step while the map coroutine runs, and ends once it is done.
	[Fact]
	public void StagedLoadingEndsAndWaitsForTheMapCoroutine()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = h.App;
			h.Until(() => app.get_res_mode == 1, 30);
			h.Until(() => app.get_res_mode == 0, 30);
			app.get_res_mode = 2;
			app.get_res_mode_idx = 0;
			h.Set("coroutine_pha", 1);
			h.Frames(30);
			Assert.Equal(2, app.get_res_mode);
			h.Set("coroutine_pha", 0);
			h.Until(() => app.get_res_mode == 0, 30);
			Assert.Equal(0, app.get_res_mode_idx);
		}
	}
}
