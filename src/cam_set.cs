/*
 * Runs a timed list of camera steps. Awake reads the default pose and fov from Glb.Wk.game_system
 * and pushes every step's wait back by req_efe_delay. Start offsets positions and look points by
 * act_ver or tag_ver for the "act" and "tag" modes. Each frame, every due and unfinished step
 * captures its start pose once, then blends by elapsed time over moveTime. An "end" step blends
 * back to the Awake defaults. Any other mode heads for its own position and look point, and "off"
 * leaves that half untouched. Results go to game_system and, outside end mode, also to the camera
 * object.
 */
using UnityEngine; 
 

/// <summary>
/// A step edited in the inspector. PosMode and LookMode are compared with "act", "tag", "end" and
/// "off". Any other value uses the coordinates as they stand.
/// </summary>
[System.Serializable]
public class CamData
{
	public string PosMode;
	public float camPosX = 0.0f;
	public float camPosY = 0;
	public float camPosZ = 0;
	public string LookMode;
	public float LookPosX = 0;
	public float LookPosY = 0;
	public float LookPosZ = 0;
	/// <summary>
	/// In end mode a camFov of 0 or 20 (this default) counts as no fov target.
	/// </summary>
	public float camFov = 20.0f;
	/// <summary>
	/// Seconds after Start before the step begins. Awake adds game_system.req_efe_delay to it.
	/// </summary>
	public float wait = 0;
	public float moveTime = 1.0f;
}
[System.Serializable]
public class cam_set : MonoBehaviour
{
	public CamData[] c_dat;
	public GameObject now_cam_obj = null;
	public Vector3 act_ver;
	public Vector3 tag_ver;
	/// <summary>
	/// Default pose and fov read in Awake. End-mode steps blend back to these.
	/// </summary>
	Vector3 kp_pos;
	/// <summary>
	/// Start pose of the running step, captured on its first active frame.
	/// </summary>
	Vector3 now_pos;
	Vector3 now_look_pos;
	Quaternion kp_rot;
	Quaternion now_rot;
	float kp_fov;
	float now_fov;
	float act_time;
	int tbl_len = 0;
	/// <summary>
	/// fset_flg marks that a step's start pose was captured. end_flg marks that the step finished
	/// and is skipped from then on.
	/// </summary>
	bool[] end_flg;
	bool[] fset_flg;

	void Awake()
	{
		//とりあえず規定値をセット
		kp_pos = Glb.Wk.game_system.def_cam_pos;
		kp_rot = Glb.Wk.game_system.def_cam_rot;
		kp_fov = Glb.Wk.game_system.field_of_view;

		tbl_len = c_dat.Length;//データの個数取得
		for (int i = 0;i<tbl_len;i++)
		{
			c_dat[i].wait += Glb.Wk.game_system.req_efe_delay;
		}
	}
	void Start()
	{

		for (int i = 0;i<tbl_len;i++)
		{
			if (c_dat[i].PosMode == "act")
			{
					c_dat[i].camPosX += act_ver.x;
					c_dat[i].camPosY += act_ver.y;
					c_dat[i].camPosZ += act_ver.z;
			}else
			if (c_dat[i].PosMode == "tag")
			{
					c_dat[i].camPosX += tag_ver.x;
					c_dat[i].camPosY += tag_ver.y;
					c_dat[i].camPosZ += tag_ver.z;
			}
			if (c_dat[i].LookMode == "act")
			{
					c_dat[i].LookPosX += act_ver.x;
					c_dat[i].LookPosY += act_ver.y;
					c_dat[i].LookPosZ += act_ver.z;
			}else
			if (c_dat[i].LookMode == "tag")
			{
					c_dat[i].LookPosX += tag_ver.x;
					c_dat[i].LookPosY += tag_ver.y;
					c_dat[i].LookPosZ += tag_ver.z;
			}

		}
		act_time = 0;
		end_flg = new bool[tbl_len];
		fset_flg = new bool[tbl_len];

	}
	void Update()
	{
		int i;
		float lerp = 0;
		Vector3 cam_look;

		// A point 10 units along this centre ray becomes a step's starting look point.
		Ray ray = now_cam_obj.camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

		for (i = 0;i<tbl_len;i++)
		{
			// All due steps run in index order each frame, so when two overlap the later one's
			// writes win.
			if (c_dat[i].wait <= act_time && end_flg[i] == false)
			{
				if (fset_flg[i] == false)
				{
					// wait already includes the Awake delay, so the defaults are used only when
					// that sum is 0. Otherwise the step starts from what game_system holds now.
					if (c_dat[i].wait == 0)
					{
						now_pos = kp_pos;
						now_rot	=  kp_rot;
						now_fov = kp_fov;
					}else
					{
						now_pos = Glb.Wk.game_system._cam;
						now_rot = Glb.Wk.game_system._rot;
						now_fov = Glb.Wk.game_system.field_of_view;
					}
					now_look_pos = ray.GetPoint(10.0f);
					fset_flg[i] = true;
				}
				if (c_dat[i].PosMode == "end" || c_dat[i].LookMode == "end")
				{
					if (c_dat[i].moveTime != 0)
					{
						// For example, wait 1, moveTime 2 and act_time 2 give lerp 0.5. A moveTime
						// of 0 jumps straight to 1.
						lerp = (act_time - c_dat[i].wait)/c_dat[i].moveTime;
					}else
					{
						lerp = 1;
					}

					if (lerp >= 1)
					{
						lerp = 1;
						if (c_dat[i].LookMode != "off")
						{
							Glb.Wk.game_system._rot = kp_rot;
						}
						if (c_dat[i].PosMode != "off")
						{
							Glb.Wk.game_system._cam = kp_pos;
						}
						if (c_dat[i].camFov != 0 && c_dat[i].camFov != 20.0f )
						{
							Glb.Wk.game_system.field_of_view  = c_dat[i].camFov;
							now_cam_obj.camera.fieldOfView  = Glb.Wk.game_system.field_of_view ;
						}
						// When kp_fov differs from the start fov, this write comes after the
						// camFov one and wins in game_system.
						if (kp_fov != now_fov)
						{
							Glb.Wk.game_system.field_of_view  = kp_fov;
						}
							end_flg[i] = true;
					}else
					{
						if (c_dat[i].LookMode != "off")
						{
							Glb.Wk.game_system._rot = Quaternion.Lerp(now_rot,kp_rot,lerp);
						}
						if (c_dat[i].PosMode != "off")
						{
							Glb.Wk.game_system._cam = Vector3.Lerp(now_pos,kp_pos,lerp);
						}
						if (c_dat[i].camFov != 0 && c_dat[i].camFov != 20.0f )
						{
							Glb.Wk.game_system.field_of_view  = Mathf.Lerp(now_fov,c_dat[i].camFov,lerp);
							now_cam_obj.camera.fieldOfView  = Glb.Wk.game_system.field_of_view;
						}else
						if (kp_fov != now_fov)
						{
							Glb.Wk.game_system.field_of_view = Mathf.Lerp(now_fov,kp_fov,lerp);
						}
					}
				}else
				{
					if (c_dat[i].moveTime != 0)
					{
						lerp = (act_time - c_dat[i].wait)/c_dat[i].moveTime;
					}else
					{
						lerp = 1;
					}

					if (lerp >= 1)
					{
						if (c_dat[i].PosMode != "off")
						{
							// The fov changes together with the position, so it is left alone when
							// PosMode is "off".
							Glb.Wk.game_system._cam = new Vector3(c_dat[i].camPosX,c_dat[i].camPosY,c_dat[i].camPosZ);
							Glb.Wk.game_system.field_of_view  = c_dat[i].camFov;
							now_cam_obj.transform.position = Glb.Wk.game_system._cam;
							now_cam_obj.camera.fieldOfView  = Glb.Wk.game_system.field_of_view ;
						}
						if (c_dat[i].LookMode != "off")
						{
							now_cam_obj.transform.LookAt(new Vector3(c_dat[i].LookPosX,c_dat[i].LookPosY,c_dat[i].LookPosZ));
							Glb.Wk.game_system._rot = now_cam_obj.transform.rotation;
						}
						lerp = 1.0f;
						end_flg[i] = true;
					}else
					{
						if (c_dat[i].PosMode != "off")
						{
							Glb.Wk.game_system._cam = Vector3.Lerp(now_pos,new Vector3(c_dat[i].camPosX,c_dat[i].camPosY,c_dat[i].camPosZ),lerp);
							Glb.Wk.game_system.field_of_view  = Mathf.Lerp(now_fov,c_dat[i].camFov,lerp);
							now_cam_obj.transform.position = Glb.Wk.game_system._cam;
							now_cam_obj.camera.fieldOfView  = Glb.Wk.game_system.field_of_view ;
						}
						if (c_dat[i].LookMode != "off")
						{
							cam_look = Vector3.Lerp(now_look_pos,new Vector3(c_dat[i].LookPosX,c_dat[i].LookPosY,c_dat[i].LookPosZ),lerp);
							now_cam_obj.transform.LookAt(cam_look);
							Glb.Wk.game_system._rot = now_cam_obj.transform.rotation;
						}
					}
 				}
			}
		}

		// Time advances after the loop, so on the first frame act_time is 0.
		act_time += Time.deltaTime ;
	}
}
