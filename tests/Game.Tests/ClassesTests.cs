/*
 * Each fact boots its own GameHarness, disposed by its using block, calls game routines by name
 * through h.Call, reads their private state with h.Get, and checks the Unity objects or arrays
 * that result.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Velroren;
using Xunit;

// sysFile, the sound driver, the effect maker (ParticleScript2) and the model slots, each through the
// game's own callers on a booted game.
public class ClassesTests
{
	[Fact]
	public void FileReadGivesTheBytesOfABareNamedResourceAndMinusOneForAMissingOne()
	{
		using (GameHarness h = new GameHarness())
		{
			byte[] raw = File.ReadAllBytes(Path.Combine(Resources.Folder, "sjis.txt"));
			sbyte[] buf = new sbyte[8];

			// The bare name "sjis" reads the sjis.txt resource; the eighth byte read from offset 0
			// is checked against the file's own eighth byte.
			Assert.Equal(8, (int)h.Call("file_read", "sjis", buf, 0, 8));
			Assert.Equal((sbyte)raw[7], buf[7]);
			Assert.Equal(-1, (int)h.Call("file_read", "no_such_file", buf, 0, 8));
		}
	}

	[Fact]
	public void BgmPlaysAtTheSavedVolumeFromTheNextFrameAndStops()
	{
		using (GameHarness h = new GameHarness())
		{
			h.App.sys_save[2] = 80;
			h.App.sys_save[gameSystem.KEY_DIR_14] = 50;
			h.App.sys_save[gameSystem.KEY_DIR_8] = 0;
			// The volume change is applied before the request, so the checks below see sys_save[2]
			// = 80 as BGM volume 0.8 and the KEY_DIR_14 entry 50 as effect volume 0.5.
			h.Call("snd_vol_chg", h.App);
			h.Call("bgm_req", h.App, 8);
			// One frame is run before the checks because the BGM starts playing from the next
			// frame.
			h.Frames(1);
			AudioSource[] ch = GameObject.Find("SndDrv").GetComponentsInChildren<AudioSource>();

			Assert.True(ch[AudioTable.CH_BGM].isPlaying);
			Assert.Equal(0.8f, ch[AudioTable.CH_BGM].volume, 3);
			Assert.Equal(0.5f, ch[AudioTable.CH_SE].volume, 3);
			h.Call("bgm_stop", h.App);
			Assert.False(ch[AudioTable.CH_BGM].isPlaying);
		}
	}

	[Fact]
	public void AnEffectThatEndsLowersReqEfeIdxSoEfeControlFreesItsSlot()
	{
		using (GameHarness h = new GameHarness())
		{
			int slot = (int)h.Call("effect_request", 88, 0, 0, 0, 0, 0, 1f, Vector3.zero, Vector3.zero);
			// The request is counted in req_efe_idx until the effect ends.
			Assert.Equal(1, h.Get<int>("req_efe_idx"));
			h.Call("draw_req_effect", 0, 500);

			Assert.NotNull(GameObject.Find("ef088(Clone)"));
			// Two frames let the effect end and destroy its clone, which brings req_efe_idx back
			// to 0; only then does efe_control mark the slot -1.
			h.Frames(2);
			Assert.Null(GameObject.Find("ef088(Clone)"));
			Assert.Equal(0, h.Get<int>("req_efe_idx"));
			h.Call("efe_control");
			object shared = h.Get<object>("shared_data");
			short[] efe_no = (short[])shared.GetType().GetField("efe_buff_data_efe_no", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shared);
			Assert.Equal(-1, efe_no[slot]);
		}
	}

	[Fact]
	public void FbxDataReadFillsASlotKeepsItForTheSameNameAndObjParentSetHangsTheShadowOnIt()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Call("fbx_data_read", 0, "cha/cha00");
			h.Call("fbx_data_read", gameSystem.KEY_DIR_24, "cha/S");
			h.Call("obj_parent_set", 0, gameSystem.KEY_DIR_24, "shadow");
			GameObject[] slot = h.Get<GameObject[]>("cobj_data_obj");
			GameObject model = slot[0];

			Assert.Equal("cha00(Clone)", model.name);
			Assert.Same(model.transform, slot[gameSystem.KEY_DIR_24].transform.parent);
			h.Call("fbx_data_read", 0, "cha/cha00");
			Assert.Same(model, slot[0]);
			h.Call("fbx_data_read", 0, "cha/cha01");
			// Reading a different name into slot 0 destroys the old model and the shadow parented
			// to it; Unity's == null is true for destroyed objects.
			Assert.True(model == null && slot[gameSystem.KEY_DIR_24] == null);
			Assert.Equal("cha01(Clone)", slot[0].name);
		}
	}
}
