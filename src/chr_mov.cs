/*
 * Moves the acting object captured in Awake through a list of absolute positions. Each step starts
 * after its delayed wait and captures its start point once. It then blends linearly to x, y, z
 * over time seconds; a time of 0 jumps there at once. Due steps run in index order every frame, so
 * the later one's write wins.
 */
using UnityEngine; 
 

[System.Serializable]
public class MoveData
{
	public int mode = 0;
	public float x = 0.0f;
	public float y = 0;
	public float z = 0;
	public float wait = 0;
	public float time = 0;
}
[System.Serializable]
public class chr_mov : MonoBehaviour
{
	public MoveData[] mv_dat;
	GameObject kp_act_obj;//規定のオブジェクト格納用
	Vector3 kp_pos;
	Vector3 now_pos;
	float act_time;
	int tbl_len;
	bool[] fset_flg;
	bool[] end_flg;

	void Awake()
	{
		kp_act_obj = Glb.Wk.game_system.now_act_ply_obj;
		kp_pos =Glb.Wk.game_system.now_act_ply_pos;
		tbl_len = mv_dat.Length;
		for (int i = 0;i < tbl_len;i++)
		{
			mv_dat[i].wait += Glb.Wk.game_system.req_efe_delay;
		}
	}
	void Start()
	{
		act_time = 0;
		fset_flg = new bool[tbl_len];
		end_flg = new bool[tbl_len];


	}
	void Update()
	{
		int i;
		float lerp = 1.0f;
		for (i = 0;i < tbl_len;i++)
		{
			if (mv_dat[i].wait <= act_time)
			{
				if (fset_flg[i] == false)
				{
					if (mv_dat[i].wait == 0)
					{
						// If kp_act_obj is null and wait is not 0, now_pos keeps whatever an
						// earlier step left there.
						now_pos = kp_pos;
					}else
					if (kp_act_obj != null)
					{
						now_pos = kp_act_obj.transform.position;
					}
					fset_flg[i] = true;
				}

				if (end_flg[i] == false)
				{
					if (mv_dat[i].time != 0)
					{
						// For example, wait 1, time 4 and act_time 2 give lerp 0.25.
						lerp = (act_time - mv_dat[i].wait)/mv_dat[i].time;
					}
					if (lerp >= 1 || mv_dat[i].time == 0)
					{
						lerp = 1;
						end_flg[i] = true;
					}
					if (kp_act_obj != null)
					{
						kp_act_obj.transform.position = Vector3.Lerp(now_pos,new Vector3(mv_dat[i].x,mv_dat[i].y,mv_dat[i].z),lerp);
					}
				}
			}
		}

		act_time += Time.deltaTime ;
	}
}
