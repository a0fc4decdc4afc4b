// Example doing the engine's part for the effect scripts (src/cam_set.cs, cam_set2, chr_mov, chr_rot, col_set,
// motion, parts_pos_mov, parts_stalker, clear). In the engine they ride on effect prefabs that
// ParticleScript2.make_particle2 instantiates in battle, and clear on a camera; the prefabs are scene data the
// repository does not hold. This starts the game's scene as stubs/Player does, sets what a battle has set when
// it plays an effect, builds one effect holding the scripts with values a prefab could hold, runs frames and
// prints, frame by frame, what the scripts change.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		new GameObject("Directional light").AddComponent<Light>();
		new GameObject("Particle2").AddComponent<ParticleScript2>();
		cam.AddComponent<gameSystem>();
		cam.AddComponent<clear>();
		PlayerLoop.Step(1f / 30f);
		gameSystem gs = Glb.Wk.game_system;

		// As a battle leaves them: the camera's defaults and where it is, the acting character (a model with a
		// body and a hand) and its motion.
		gs.def_cam_pos = gs._cam = new Vector3(0f, 2f, -6f);
		gs.def_cam_rot = gs._rot = Quaternion.Euler(10f, 0f, 0f);
		gs.field_of_view = 20f;
		gs.req_efe_delay = 0f;
		GameObject chr = new GameObject("chr");
		Part("body", chr, new Vector3(0f, 1f, 0f));
		GameObject hand = Part("hand", chr, new Vector3(0.5f, 1.2f, 0f));
		chr.AddComponent<Animation>()["wait"].wrapMode = WrapMode.Loop;
		chr.animation.Play("wait");
		gs.now_act_ply_obj = chr;
		gs.now_act_ply_pos = chr.transform.position;
		gs.now_ply_motion_name = "wait";
		gs.del_motion_name = string.Empty;

		// The effect, inactive while its fields are set as a prefab's are; make_particle2's part gives cam_set
		// and cam_set2 the camera and the target.
		GameObject efe = new GameObject("efe");
		efe.active = false;
		cam_set cs = efe.AddComponent<cam_set>();
		cs.c_dat = new[] {
			new CamData { PosMode = "world", camPosY = 3f, camPosZ = -8f, LookMode = "off", camFov = 30f, moveTime = 0.2f },
			new CamData { PosMode = "world", camPosY = 3f, camPosZ = -8f, LookMode = "world", LookPosY = 1f, camFov = 30f, wait = 0.25f, moveTime = 0f },
			new CamData { PosMode = "end", LookMode = "end", wait = 0.35f, moveTime = 0.1f } };
		cam_set2 cs2 = efe.AddComponent<cam_set2>();
		cs2.c_dat = new[] {
			new CamData2 { PosMode = "tag", camPosY = 2f, camPosZ = -4f, LookMode = "world", LookAngX = 20f, LookAngY = 30f, camFov = 40f, wait = 0.5f, moveTime = 0.2f },
			new CamData2 { PosMode = "end", LookMode = "end", wait = 0.8f, moveTime = 0f } };
		cs.now_cam_obj = cs2.now_cam_obj = gs.gcam_tbl[gs.cam_layer];
		cs2.tag_ver = new Vector3(0f, 0f, 2f);
		efe.AddComponent<chr_mov>().mv_dat = new[] {
			new MoveData { z = 1f, time = 0.2f },
			new MoveData { wait = 0.3f, time = 0.1f } };
		efe.AddComponent<chr_rot>().r_dat = new[] {
			new RotData { y = 1f, angle = 90f, time = 0.2f, wait = 0.4f },
			new RotData { x = 1f, angle = 10f, time = -3f, wait = 0.65f },
			new RotData { time = 0.1f, wait = 0.8f } };
		efe.AddComponent<col_set>().c_set = new[] {
			new ColSet { r = 255, a = 255, time = 0.2f },
			new ColSet { r = 255, g = 255, b = 255, time = 0.3f, wait = 0.5f } };
		Material mat = new Material("Shader \"Particles/Additive\" { Properties { _TintColor (\"Tint\", Color) = (0.5,0.5,0.5,0.5) } }");
		mat.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		efe.AddComponent<MeshRenderer>().material = mat;
		efe.AddComponent<motion>().mo_dat = new[] {
			new MotionData { mo_name = "atk", fade_time = 0.2f, ply_spd = 2f },
			new MotionData { mo_name = "end", wait = 0.6f } };
		GameObject hit = Part("hit", efe, Vector3.zero);
		hit.AddComponent<Move>();
		hit.AddComponent<parts_pos_mov>().parts_name = "hand";
		GameObject trail = Part("trail", efe, Vector3.zero);
		trail.AddComponent<Move>();
		trail.AddComponent<parts_stalker>().parts_name = "hand";
		efe.active = true;

		// Each frame: the game camera (_cam, _rot, field_of_view, which a battle puts on its layer camera), the
		// character, the tint, the motion playing, the Move triggers of hit and trail, and the last clear.
		for (int f = 0; f < 28; f++)
		{
			PlayerLoop.Step(1f / 30f);
			string mo = chr.animation.IsPlaying("atk") ? "atk x" + chr.animation["atk"].speed : chr.animation.IsPlaying("wait") ? "wait" : "-";
			Console.WriteLine("t " + (f / 30f).ToString("0.00") + " cam " + gs._cam + " " + gs._rot.eulerAngles + " fov " + gs.field_of_view
				+ " | chr " + chr.transform.position + " " + chr.transform.eulerAngles + " | col " + mat.GetColor("_TintColor")
				+ " | motion " + mo + " | hit " + hit.GetComponent<Move>().trigger + " | trail " + trail.GetComponent<Move>().trigger
				+ " | clear " + (GL.lastClear.frame == Time.frameCount ? GL.lastClear.color.ToString() : "-"));
		}
	}

	static GameObject Part(string name, GameObject parent, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		return go;
	}
}
