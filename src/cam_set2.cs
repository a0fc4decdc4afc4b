/*
 * Does the same timed camera-step run as cam_set, except each look target is a set of Euler angles
 * rather than a point. Awake reads the default pose and fov and delays every step by
 * req_efe_delay. Start offsets positions only, for the "act" and "tag" modes. Each frame, every
 * due and unfinished step captures its start pose once and blends toward its target over moveTime.
 * "end" steps return to the Awake defaults, and "off" skips that half of the step.
 */
using UnityEngine; 
 

[System.Serializable]
public class CamData2
{
	public string PosMode;
	public float camPosX = 0.0f;
	public float camPosY = 0;
	public float camPosZ = 0;
	public string LookMode;
	/// <summary>
	/// Euler angles in degrees. Start never offsets these.
	/// </summary>
	public float LookAngX = 0;
	public float LookAngY = 0;
	public float LookAngZ = 0;
	public float camFov = 20.0f;
	public float wait = 0;
	public float moveTime = 1.0f;
}
[System.Serializable]
public class cam_set2 : MonoBehaviour
{
	public CamData2[] c_dat;
	public GameObject now_cam_obj = null;
	public Vector3 act_ver;
	public Vector3 tag_ver;
	Vector3 kp_pos;
	Vector3 now_pos;
	Quaternion kp_rot;
	Quaternion now_rot;
	float kp_fov;
	float now_fov;
	float act_time;
	int tbl_len = 0;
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
		}
		act_time = 0;
		end_flg = new bool[tbl_len];
		fset_flg = new bool[tbl_len];

	}
	void Update()
	{
		int i;
		float lerp = 0;

		// The ray is computed but only cam_set uses such a point.
		Ray ray = now_cam_obj.camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

		for (i = 0;i<tbl_len;i++)
		{
			if (c_dat[i].wait <= act_time && end_flg[i] == false)
			{
				if (fset_flg[i] == false)
				{
					// wait includes the Awake delay, so the defaults are the start pose only when
					// that sum is 0.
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
					fset_flg[i] = true;
				}
				// End mode writes only to game_system and has no camFov handling.
				if (c_dat[i].PosMode == "end" || c_dat[i].LookMode == "end")
				{
					if (c_dat[i].moveTime != 0)
					{
						// For example, wait 0.5, moveTime 1 and act_time 1 give lerp 0.5.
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
							Glb.Wk.game_system._cam = new Vector3(c_dat[i].camPosX,c_dat[i].camPosY,c_dat[i].camPosZ);
							// Mathf.Lerp clamps its fraction, so with lerp at 1 or more this
							// equals camFov.
							Glb.Wk.game_system.field_of_view = Mathf.Lerp(now_fov,c_dat[i].camFov,lerp);
							now_cam_obj.transform.position = Glb.Wk.game_system._cam;
							now_cam_obj.camera.fieldOfView  = Glb.Wk.game_system.field_of_view ;
						}
						if (c_dat[i].LookMode != "off")
						{
							Glb.Wk.game_system._rot = Quaternion.Euler(new Vector3(c_dat[i].LookAngX,c_dat[i].LookAngY,c_dat[i].LookAngZ));
							now_cam_obj.transform.rotation = Glb.Wk.game_system._rot;
						}
						lerp = 1.0f;
						end_flg[i] = true;
					}else
					{
						if (c_dat[i].PosMode != "off")
						{
							// Position, fov and rotation go both to game_system and directly to
							// the camera object.
							Glb.Wk.game_system._cam = Vector3.Lerp(now_pos,new Vector3(c_dat[i].camPosX,c_dat[i].camPosY,c_dat[i].camPosZ),lerp);
							Glb.Wk.game_system.field_of_view  = Mathf.Lerp(now_fov,c_dat[i].camFov,lerp);
							now_cam_obj.transform.position = Glb.Wk.game_system._cam;
							now_cam_obj.camera.fieldOfView  = Glb.Wk.game_system.field_of_view ;
						}
						if (c_dat[i].LookMode != "off")
						{
							// Rotation blends from the captured start rotation toward the Euler
							// target.
							Glb.Wk.game_system._rot = Quaternion.Lerp(now_rot,Quaternion.Euler(new Vector3(c_dat[i].LookAngX,c_dat[i].LookAngY,c_dat[i].LookAngZ)),lerp);
							now_cam_obj.transform.rotation = Glb.Wk.game_system._rot;
						}
					}
				}
			}
		}

		act_time += Time.deltaTime ;
	}
}
