using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the scene object "Particle2" and makes the effect prefabs. An effect lasts until its
/// scripts' last entry has run (wait, already shifted by req_efe_delay in their Awake, plus its
/// time), and at least for that delay; then it is destroyed, and one from the effect buffer
/// (no name, number below 420, as efe_req counts them) lowers req_efe_idx so that efe_control
/// frees the buffer slots. An effect given a name stays until the code that finds it by that name
/// destroys it; "2D" only marks the layer-4 effects of the menus, which nothing looks up.
/// </summary>
public class ParticleScript2 : MonoBehaviour
{
	List<GameObject> efe_obj = new List<GameObject>();
	List<float> efe_end = new List<float>();
	List<bool> efe_cnt_flg = new List<bool>();

	public void make_particle2(string name, float x, float y, float z, float sx, float sy, float sz, float rot_y, float z_vec, Vector3 tag, Vector3 tag2, float se_vol, string par_name, int mode, bool mo_flg)
	{
		gameSystem gs = Glb.Wk.game_system;
		float life = gs.req_efe_delay;
		Object res = Resources.Load(name);
		GameObject obj = null;
		if (res != null)
		{
			// The prefab's scripts run their Awake here and read req_efe_delay.
			obj = (GameObject)Instantiate(res, new Vector3(x, y, z), Quaternion.Euler(0f, rot_y, 0f));
			if (par_name != string.Empty)
			{
				obj.name = par_name;
			}
			// z_vec is the side's z direction: 1 for the party, -1 for the enemies.
			obj.transform.localScale = new Vector3(sx, sy, sz * z_vec);
			// As g3d_req does, the effect goes on the layer of the camera now drawing.
			foreach (Transform t in obj.GetComponentsInChildren<Transform>())
			{
				t.gameObject.layer = gs.cam_layer;
			}
			foreach (AudioSource a in obj.GetComponentsInChildren<AudioSource>())
			{
				a.volume = se_vol;
			}
			foreach (cam_set c in obj.GetComponentsInChildren<cam_set>())
			{
				c.act_ver = tag;
				c.tag_ver = tag2;
				c.now_cam_obj = gs.gcam_tbl[gs.cam_layer];
				foreach (CamData d in c.c_dat)
				{
					if (d.wait + d.moveTime > life) life = d.wait + d.moveTime;
				}
			}
			foreach (cam_set2 c in obj.GetComponentsInChildren<cam_set2>())
			{
				c.act_ver = tag;
				c.tag_ver = tag2;
				c.now_cam_obj = gs.gcam_tbl[gs.cam_layer];
				foreach (CamData2 d in c.c_dat)
				{
					if (d.wait + d.moveTime > life) life = d.wait + d.moveTime;
				}
			}
			foreach (chr_mov c in obj.GetComponentsInChildren<chr_mov>())
			{
				foreach (MoveData d in c.mv_dat)
				{
					if (d.wait + d.time > life) life = d.wait + d.time;
				}
			}
			foreach (chr_rot c in obj.GetComponentsInChildren<chr_rot>())
			{
				foreach (RotData d in c.r_dat)
				{
					if (d.wait + d.time > life) life = d.wait + d.time;
				}
			}
			// mo_flg is false while the acting character must hold still: its motions are not played.
			foreach (motion c in obj.GetComponentsInChildren<motion>())
			{
				c.enabled = mo_flg;
				foreach (MotionData d in c.mo_dat)
				{
					if (d.wait + d.fade_time > life) life = d.wait + d.fade_time;
				}
			}
			foreach (col_set c in obj.GetComponentsInChildren<col_set>())
			{
				foreach (ColSet d in c.c_set)
				{
					if (d.wait + d.time > life) life = d.wait + d.time;
				}
			}
		}
		if (par_name == string.Empty || par_name == "2D")
		{
			efe_obj.Add(obj);
			efe_end.Add(Time.time + life);
			efe_cnt_flg.Add(par_name == string.Empty && int.Parse(name.Substring("efe/ef".Length)) < 420);
		}
	}

	// An effect made this frame lasts at least into the next one.
	void Update()
	{
		for (int i = efe_obj.Count - 1; i >= 0; i--)
		{
			if (Time.time > efe_end[i])
			{
				if (efe_obj[i] != null)
				{
					Destroy(efe_obj[i]);
				}
				if (efe_cnt_flg[i] && Glb.Wk.game_system.req_efe_idx > 0)
				{
					Glb.Wk.game_system.req_efe_idx--;
				}
				efe_obj.RemoveAt(i);
				efe_end.RemoveAt(i);
				efe_cnt_flg.RemoveAt(i);
			}
		}
	}
}
