/*
 * Plays timed motions on the acting object captured in Awake, along with the motion it was playing
 * then. Once a step is due it is requested once: "end" returns to the kept motion, and any other
 * name is played and recorded in game_system.del_motion_name. After fade_time passes, the recorded
 * motion (or the kept one) is stopped with speed 1, and the step's name is cleared so it stops
 * running.
 */
using UnityEngine; 
 

[System.Serializable]
public class MotionData
{
	public string mo_name;//再生するモーション名
	public float fade_time = 0;//ここの時間＋フェードタイムが終わったらモーション名を空にする予約を取る
	public float wait = 0;
	public float ply_spd = 1;
}
[System.Serializable]
public class motion : MonoBehaviour
{
	public MotionData[] mo_dat;
	GameObject kp_act_obj;
	string kp_motion_name;
	float act_time;
	int tbl_len = 0;
	bool[] req_flg;

	void Awake()
	{
		kp_act_obj = Glb.Wk.game_system.now_act_ply_obj;
		kp_motion_name = Glb.Wk.game_system.now_ply_motion_name;
		tbl_len = mo_dat.Length;
		for (int i = 0;i < tbl_len;i++)
		{
			mo_dat[i].wait += Glb.Wk.game_system.req_efe_delay;
		}
	}
	void Start()
	{
		act_time = 0;
		req_flg = new bool[tbl_len];
	}
	void Update()
	{
		int i;
		for (i = 0;i < tbl_len; i++)
		{
			if (mo_dat[i].mo_name != string.Empty && mo_dat[i].wait <= act_time )
			{
				// With fade_time 0 this stop runs on the first due frame, before the play below.
				if (act_time - mo_dat[i].wait >= mo_dat[i].fade_time )
				{
					//何かしらのモーションが再生されてるなら、再生されてるモーションを止める
					if (kp_act_obj != null)
					{
						if (Glb.Wk.game_system.del_motion_name == string.Empty)
						{
							kp_act_obj.animation[kp_motion_name].speed = 1;
							kp_act_obj.animation.Stop(kp_motion_name);
						}else
						{
							kp_act_obj.animation[Glb.Wk.game_system.del_motion_name].speed = 1;
							kp_act_obj.animation.Stop(Glb.Wk.game_system.del_motion_name);
						}
					}
				}
			
			
				if (req_flg[i] == false)
				{

					string tmp_name;
					if (mo_dat[i].mo_name == "end")
					{
						tmp_name = kp_motion_name;
					}else
					{
						tmp_name = mo_dat[i].mo_name;
						Glb.Wk.game_system.del_motion_name = mo_dat[i].mo_name;
					}
					if (kp_act_obj != null)
					{
						// fade_time 0 plays at once. Negative speed rewinds. Returning to the kept
						// motion blends to weight 1, and any other motion crossfades.
						if (mo_dat[i].fade_time == 0)
						{
							kp_act_obj.animation.Play(tmp_name);
						}else
						if (mo_dat[i].ply_spd < 0)//スピードがマイナスの時は動きを止める
						{
							kp_act_obj.animation.Rewind(tmp_name);
						}else
						if (tmp_name == kp_motion_name)
						{
							kp_act_obj.animation.Blend(tmp_name,1.0f,mo_dat[i].fade_time);
						}else
						{
							kp_act_obj.animation.CrossFade(tmp_name,mo_dat[i].fade_time);
						}
						if (mo_dat[i].ply_spd != 0)
						{
							// Speed is set to the absolute value of ply_spd. A ply_spd of 0 leaves
							// it unchanged.
							if (mo_dat[i].ply_spd < 0)
							{
								kp_act_obj.animation[tmp_name].speed = mo_dat[i].ply_spd * -1;
							}else
							{
								kp_act_obj.animation[tmp_name].speed = mo_dat[i].ply_spd;
							}
						}
					}
					req_flg[i] = true;
				}
				// For example, wait 1 and fade_time 0.5 play at 1 s, then stop and clear at 1.5 s.
				if (act_time - mo_dat[i].wait >= mo_dat[i].fade_time )
				{
					mo_dat[i].mo_name = string.Empty;
				}
			}
		}
		act_time += Time.deltaTime ;
	}
}
