/*
 * Rotates the acting object through timed steps. A step with axis (0,0,0) blends back to the pose
 * saved by the first axis step. Any other step turns the object by angle about the axis: around
 * its own axis for pure Y, otherwise around the "body" child's position. Positive time blends the
 * angle from the saved pose. Zero or negative time adds the full angle each frame for -time
 * frames.
 */
using UnityEngine; 
 

[System.Serializable]
public class RotData
{
	public float x;
	public float y;
	public float z;
	public float angle;
	public float time;
	public float wait;
}
[System.Serializable]
public class chr_rot : MonoBehaviour
{
	public RotData[] r_dat;//角度データ
	GameObject kp_act_obj;//規定のオブジェクト格納用
	Quaternion kp_qua;
	Quaternion now_qua;
	 
	 

	Vector3 kp_pos;
	Vector3 now_pos;
	Vector3 body_pos;

	float act_time;
	int tbl_len;
	bool[] fset_flg;
	bool[] end_flg;
	/// <summary>
	/// Frames already applied by each step whose time is 0 or below.
	/// </summary>
	byte[] plus_cnt;
	bool body_pos_get_flg;
	Transform[] trans;

	void Awake()
	{
		kp_act_obj = Glb.Wk.game_system.now_act_ply_obj;
	
		tbl_len = r_dat.Length;
		for (int i = 0;i < tbl_len;i++)
		{
			r_dat[i].wait += Glb.Wk.game_system.req_efe_delay;
		}
	}
	void Start()
	{
		act_time = 0;
		body_pos_get_flg = false;

		trans = kp_act_obj.GetComponentsInChildren<Transform>();

		fset_flg = new bool[tbl_len];
		end_flg = new bool[tbl_len];
		plus_cnt = new byte[tbl_len];

	}
	void Update()
	{

		for (int i = 0;i < tbl_len ;i++)
		{
			if (r_dat[i].wait <= act_time && end_flg[i] == false)
			{
				if (r_dat[i].x == 0 && r_dat[i].y == 0 && r_dat[i].z == 0)
				{
					if (fset_flg[i] == false)
					{
						if (r_dat[i].wait == 0)
						{
							now_qua = kp_qua;
						}else
						{
							now_qua = kp_act_obj.transform.rotation;
						}
						fset_flg[i] = true;
					}

					// A time of 0 restores the saved rotation at once.
					float lerp = r_dat[i].time != 0 ? (act_time - r_dat[i].wait)/r_dat[i].time : 1.0f;
						
						if (lerp >= 1.0f)
						{
							lerp = 1.0f;
							kp_act_obj.transform.rotation = kp_qua;
							end_flg[i] = true;
						}else
						{
							kp_act_obj.transform.rotation = Quaternion.Lerp(now_qua,kp_qua,lerp);
						}
				}else
				{
					// The "body" child is looked up again every frame. If none matches, body_pos
					// keeps its last value.
					trans = kp_act_obj.GetComponentsInChildren<Transform>();
					int t_cnt = trans.Length;
					for (int l = 0; l < t_cnt; l++)
					{
						if (string.Compare(trans[l].gameObject.name,"body") == 0)
						{
							body_pos = trans[l].transform.position;
							break;
						}
					}		
					// Only the first axis step saves this pose. It is the base for timed steps and
					// the target of zero-axis steps.
					if (body_pos_get_flg == false)
					{
						body_pos_get_flg = true;
						kp_qua = kp_act_obj.transform.rotation;
						kp_pos = kp_act_obj.transform.position;
					}
					float tmp_ang = r_dat[i].angle;
					if (r_dat[i].time > 0)
					{
						float lerp = (act_time - r_dat[i].wait)/r_dat[i].time;
							
						if (lerp >= 1.0f)
						{
							lerp = 1.0f;
							kp_act_obj.transform.rotation = kp_qua;
							end_flg[i] = true;
						}else
						{
							tmp_ang = r_dat[i].angle * lerp;
						}
						// Timed steps reset to the saved pose first, so tmp_ang is an absolute
						// angle. For example, angle 90 and time 2, one second in, gives 45
						// degrees.
						kp_act_obj.transform.rotation = kp_qua;
						kp_act_obj.transform.position = kp_pos;
						
					}
					//本来はこれはまとめたくないですけどね
					if (r_dat[i].x == 0 && r_dat[i].y != 0 && r_dat[i].z == 0)
					{
						// Transform.Rotate turns about the object's local axis here. RotateAround
						// swings it about body_pos.
						kp_act_obj.transform.Rotate(new Vector3(r_dat[i].x,r_dat[i].y,r_dat[i].z),tmp_ang);
					}else
					{
						kp_act_obj.transform.RotateAround(body_pos,new Vector3(r_dat[i].x,r_dat[i].y,r_dat[i].z),tmp_ang);
					}
					if (r_dat[i].time > 0)
					{
						if ((r_dat[i].wait + r_dat[i].time) < act_time )
						{
							end_flg[i] = true;
						}
					}else
					{
						// Nothing is reset here, so time -3 rotates by angle on three frames. Time
						// 0 rotates once.
						plus_cnt[i]++;
						if (r_dat[i].time * -1 <= plus_cnt[i])
						{
							end_flg[i] = true;
						}
					}
				}
			}
		}

		act_time += Time.deltaTime ;
	}
}
