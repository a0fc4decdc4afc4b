/*
 * Runs the battle-scene model motion each frame. Rotation, scale, animation-play and
 * animation-stop requests are stored in fixed-size slot tables on the GameLib state. Each request
 * has a wait count, and the matching *_chk method, polled every frame, counts the wait down and
 * then applies the change. Party member i maps to object slot scr_hensu[269 + i], and enemy i maps
 * to slot 8 + i - btl_ply_max. The file also places enemies from position tables, sways the battle
 * camera, loads battle maps and materials, and drops every model 60 units at battle end and later
 * restores it.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Takes the first free slot (column 0 == -1) in the rotation table. If all KEY_DIR_18 slots
	/// are busy, the request is dropped. Columns are: 0 target index, 1 duration in frames, 2 wait
	/// frames, 3 elapsed frames.
	/// </summary>
	void btl_chr_rotate_req_set2(GameLib app, int idx, Quaternion qua, int time, int wait)
	{
		for(int i = 0;i < KEY_DIR_18;i++)
		{
			if(app.btl_chr_rotate_req[i, 0] == - 1)
			{
				app.btl_chr_rotate_req[i, 0] = (short)idx;
				app.btl_chr_rotate_req[i, 1] = (short)time;
				app.btl_chr_rotate_req[i, 2] = (short)wait;
				app.btl_chr_rotate_req[i, 3] = 0;
				app.btl_chr_rotate_reqf[i, 0] = qua;
				// The start rotation stays at identity here. btl_chr_rotate_req_chk captures the
				// real start rotation on the first frame after the wait ends, while elapsed is 0,
				// so the turn begins from the pose at that moment rather than the pose at queue
				// time.
				app.btl_chr_rotate_reqf[i, 1] = Quaternion.identity;
				app.chr_move_flg = true;
				break;
			}
		}
	}
	/// <summary>
	/// Advances every active rotation request by one frame. chr_move_flg is re-raised while any
	/// slot remains in use.
	/// </summary>
	void btl_chr_rotate_req_chk(GameLib app)
	{
		int i, j, obj_idx;
		int d = 0;
		float t, rate;
		Quaternion new_rate = Quaternion.identity;
		for(i = 0;i < KEY_DIR_18;i++)
		{
			if(app.btl_chr_rotate_req[i, 0] != - 1)
			{
				app.chr_move_flg = true;
				if(app.btl_chr_rotate_req[i, 2] == 0)
				{
					obj_idx = app.btl_chr_rotate_req[i, 0];
					// Index KEY_DIR_10 is not an object slot. Its start rotation comes from
					// app.kp_qua, and its result is written to _rot instead of to a transform.
					if(obj_idx == KEY_DIR_10)
					{
						if(app.btl_chr_rotate_req[i, 3] == 0)
						{
							app.btl_chr_rotate_reqf[i, 1] = app.kp_qua;
						}
					}
					else
					{
						// Converts the character index to an object slot: party members go through
						// scr_hensu, and enemies use slot 8 onward.
						if(obj_idx < app.btl_ply_max)
						{
							d = 0 + app.scr_hensu[269 + obj_idx];
						}
						else
						{
							d = 8 + obj_idx - app.btl_ply_max;
						}
						if(app.btl_chr_rotate_req[i, 3] == 0 && GSYS.cobj_data_obj[d] != null)
						{
							app.btl_chr_rotate_reqf[i, 1] = GSYS.cobj_data_obj[d].transform.rotation;
						}
					}
					rate = 1.0f / app.btl_chr_rotate_req[i, 1];
					t = 0f;
					// Builds an easing curve in which each elapsed frame j adds rate*1.5 -
					// rate*j/time. With time 4 (rate 0.25), the steps are 0.375, 0.3125, 0.25 and
					// 0.1875, so t runs 0, 0.375, 0.6875, 0.9375. Each step is smaller than the
					// last, so the turn starts fast and slows down.
					for(j = 0;j < app.btl_chr_rotate_req[i, 3];j++)
					{
						t += rate * 1.5f - (rate * j / app.btl_chr_rotate_req[i, 1]);
					}
					// Quaternion.Lerp clamps t to the 0..1 range, so a sum that passes 1 simply
					// holds the target.
					new_rate = Quaternion.Lerp(app.btl_chr_rotate_reqf[i, 1], app.btl_chr_rotate_reqf[i, 0], t);
					// Once elapsed reaches the duration, the rotation snaps to the exact target
					// and the slot is freed. Because elapsed is incremented only after the blend,
					// the first active frame renders t = 0, which is the start pose.
					if(app.btl_chr_rotate_req[i, 3] >= app.btl_chr_rotate_req[i, 1])
					{
						new_rate = app.btl_chr_rotate_reqf[i, 0];
						app.btl_chr_rotate_req[i, 0] = - 1;
						app.btl_chr_rotate_req[i, 1] = - 1;
						app.btl_chr_rotate_req[i, 2] = - 1;
						app.btl_chr_rotate_req[i, 3] = - 1;
						app.btl_chr_rotate_reqf[i, 0] = Quaternion.identity;
						app.btl_chr_rotate_reqf[i, 1] = Quaternion.identity;
					}
					else
					{
						app.btl_chr_rotate_req[i, 3]++;
					}
					if(obj_idx == KEY_DIR_10)
					{
						_rot = new_rate;
					}
					else
					{
						if(GSYS.cobj_data_obj[d] != null)
						{
							GSYS.cobj_data_obj[d].transform.rotation = new_rate;
						}
					}
				}
				else
				{
					app.btl_chr_rotate_req[i, 2]--;
				}
			}
		}
	}
	/// <summary>
	/// Queues a scale change in the first free slot of the scale table. Scales are stored as whole
	/// percentages: column 4 is the target, and column 5 is the current x scale at queue time (1.0
	/// becomes 100). Column 3 counts elapsed frames.
	/// </summary>
	void btl_chr_scale_req_set(GameLib app, int idx, int scale, int time, int wait)
	{
		for(int i = 0;i < KEY_DIR_18;i++)
		{
			if(app.btl_chr_scale_req[i, 0] == - 1)
			{
				app.btl_chr_scale_req[i, 0] = (short)idx;
				app.btl_chr_scale_req[i, 1] = (short)time;
				app.btl_chr_scale_req[i, 2] = (short)wait;
				app.btl_chr_scale_req[i, 3] = 0;
				app.btl_chr_scale_req[i, 4] = (short)scale;
				app.btl_chr_scale_req[i, 5] = (short)(app.btl_chr_scale[idx, 0] * 100.0f);
				app.chr_move_flg = true;
				break;
			}
		}
	}
	void btl_chr_scale_req_chk(GameLib app)
	{
		int i, up, j;
		int d = 0;
		for(i = 0;i < KEY_DIR_18;i++)
		{
			if(app.btl_chr_scale_req[i, 0] != - 1)
			{
				app.chr_move_flg = true;
				if(app.btl_chr_scale_req[i, 2] == 0)
				{
					j = app.btl_chr_scale_req[i, 0];
					if(j < app.btl_ply_max)
					{
						d = 0 + app.scr_hensu[269 + j];
					}
					else
					{
						d = 8 + j - app.btl_ply_max;
					}
					// b is the per-frame change in scale units. For example, going from 100 to 150
					// over 10 frames gives b = 50/10/100 = 0.05, so on elapsed frame 3 the offset
					// r is 0.15. btl_chr_scale itself does not change until the request completes.
					float b = (float)(app.btl_chr_scale_req[i, 4] - app.btl_chr_scale_req[i, 5]) / (float)(app.btl_chr_scale_req[i, 1]) / 100.0f;
					float r = b * (float)(app.btl_chr_scale_req[i, 3]);
					if(app.btl_chr_scale_req[i, 3] >= app.btl_chr_scale_req[i, 1])
					{
						// On completion, the gap between the target and the stored x scale is
						// added to all three axes. This keeps any existing difference between the
						// axes. r is then zeroed so the final M_postScale uses the updated stored
						// values.
						r = (float)(app.btl_chr_scale_req[i, 4]) / 100.0f - app.btl_chr_scale[j, 0];
						app.btl_chr_scale[j, 0] = app.btl_chr_scale[j, 0] + r;
						app.btl_chr_scale[j, 1] = app.btl_chr_scale[j, 1] + r;
						app.btl_chr_scale[j, 2] = app.btl_chr_scale[j, 2] + r;
						r = 0f;
						app.btl_chr_scale_req[i, 0] = - 1;
						app.btl_chr_scale_req[i, 1] = - 1;
						app.btl_chr_scale_req[i, 2] = - 1;
						app.btl_chr_scale_req[i, 3] = - 1;
						app.btl_chr_scale_req[i, 4] = 0;
						app.btl_chr_scale_req[i, 5] = 0;
					}
					else
					{
						app.btl_chr_scale_req[i, 3]++;
					}
					// The scale table is indexed by character index j, but the model is addressed
					// by object slot d.
					M_postScale(d, app.btl_chr_scale[j, 0] + r, app.btl_chr_scale[j, 1] + r, app.btl_chr_scale[j, 2] + r);
				}
				else
				{
					app.btl_chr_scale_req[i, 2]--;
				}
			}
		}
	}
	/// <summary>
	/// Sways the battle camera around a pivot each frame. The whole routine is skipped while
	/// bcombo_ply_flg is set.
	/// </summary>
	void gcam_rotate_ctrl(GameLib app)
	{
		UnityEngine.Ray ray;
		UnityEngine.Vector3 center = new UnityEngine.Vector3(0, 0f, 0f);
		if(!app.bcombo_ply_flg)
		{
			if(app.btl_gcam_type != 3)
			{
				// For types other than 3, the pivot is the point 2 units ahead of the viewport
				// centre. This also ticks the opening-movement timer, setting not_flip_cnt to 2 on
				// the frame when the timer reads exactly 70.
				ray = gcam.camera.ViewportPointToRay(new UnityEngine.Vector3(0.5f, 0.5f, 0f));
				center = ray.GetPoint(2f);
				if(app.btl_start_mov)
				{
					if(app.btl_start_mov_time == 70)
					{
						app.not_flip_cnt = 2;
					}
					if(app.btl_start_mov_time != 0)
					{
						app.btl_start_mov_time--;
					}
				}
			}
			else
			{
				center.Set(0f, 0.8f, 2.85f);
			}
			if(app.btl_gcam_type == 3 || app.btl_gcam_type == KEY_DIR_19 || app.btl_gcam_type == KEY_DIR_24 || app.btl_gcam_type == KEY_DIR_23)
			{
				if(app.btl_gcam_type != 3)
				{
					// RotateAround turns relative to the current transform. gcam_angle is
					// therefore the number of degrees added on this frame, not an absolute
					// heading, and these camera types apply it offset by -12.
					gcam.camera.transform.RotateAround(center, app._up, app.gcam_angle - 12.0f);
				}
				else
				{
					gcam.camera.transform.RotateAround(center, app._up, app.gcam_angle);
				}
			}
			else
			{
				// A zero-degree turn leaves the camera in place; LookAt below still re-aims it at
				// the pivot.
				gcam.camera.transform.RotateAround(center, app._up, 0f);
			}
			gcam.camera.transform.LookAt(center);
			if(app.btl_gcam_type == 3 || app.btl_gcam_type == KEY_DIR_19 || app.btl_gcam_type == KEY_DIR_24 || app.btl_gcam_type == KEY_DIR_23)
			{
				// The step direction flips only after a bound has been crossed, so the angle can
				// overshoot slightly. Types KEY_DIR_19/24/23 swing between about 3 and 13 at 0.09
				// per frame, and type 3 between -45 and 45 at 0.02 per frame.
				app.gcam_angle += app.gcam_angle_add;
				if(app.btl_gcam_type != 3)
				{
					if(app.gcam_angle < 3f)
					{
						app.gcam_angle_add = 0.09f;
					}
					else
					{
						if(app.gcam_angle > 13f)
						{
							app.gcam_angle_add = - 0.09f;
						}
					}
				}
				else
				{
					if(app.gcam_angle < - 45f)
					{
						app.gcam_angle_add = 0.02f;
					}
					else
					{
						if(app.gcam_angle > 45f)
						{
							app.gcam_angle_add = - 0.02f;
						}
					}
				}
			}
		}
	}
	float emy_pos_get(GameLib app, int emy_idx, int area, int pos)
	{
		// Reads the enemy's size class from column 1 of its monster_dat_tbl row; the row index is
		// relative to the first enemy.
		return emy_pos_get_sub(app, emy_idx, area, pos, app.monster_dat_tbl[emy_idx - app.btl_ply_max][1]);
	}
	/// <summary>
	/// Returns one coordinate of an enemy's placement, where pos 0, 1 and 2 are used by the callers
	/// as x, y and z. It starts from the btl_mon_pos_dat row for the area, then overrides or
	/// adjusts by flags and size, and finally adds a per-image correction.
	/// </summary>
	float emy_pos_get_sub(GameLib app, int emy_idx, int area, int pos, int size)
	{
		float r = btl_mon_pos_dat[area, pos];
		bool pos_fixed = false;
		if((app.btl_chr_flg2[(int)emy_idx] & (1 << 26)) != 0)
		{
			// Flag bit 26 (set by dcount_dat_set) pins the enemy to fixed rows. This happens
			// unless all four hold: the phase is 2 or 4, the acting character at the head of
			// btl_act_que_tbl has flag value 4, that actor lacks flag2 KEY_DIR_4, and
			// effect_set_flg is clear.
			if((app.btl_pha != 2 && app.btl_pha != 4) || (app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] & 4) == 0 || (((app.btl_pha == 2 || app.btl_pha == 4) && (app.btl_chr_flg2[(int)app.btl_act_que_tbl[0]] & KEY_DIR_4) != 0) || app.effect_set_flg))
			{
				r = btl_mon_pos_dat[6, pos];
				if(size == 7 || size == 4 || size == 6)
				{
					r = btl_mon_pos_dat[KEY_DIR_1, pos];
				}
				else
				{
					if(size == 2)
					{
						r = btl_mon_pos_dat[KEY_DIR_8, pos];
					}
				}
				pos_fixed = true;
			}
		}
		if(!pos_fixed)
		{
			// scr_hensu[317] equal to 85 forces row 6 for every enemy.
			if(app.scr_hensu[317] == 85)
			{
				r = btl_mon_pos_dat[6, pos];
			}
			else
			{
				// Size 1 in areas 0-2 gets +0.65 on z only. Sizes 4 and 6 read rows area+7, and
				// size 2 reads rows area+14, so the table holds blocks of seven area rows per size
				// group. Areas 7 and above keep the plain row.
				if(pos < 3 && size == 1 && area < 3)
				{
					if(pos == 2)
					{
						r += 0.65f;
					}
				}
				else
				{
					if((size == 4 || size == 6) && area < 7)
					{
						r = btl_mon_pos_dat[area + 7, pos];
					}
					else
					{
						if(size == 2)
						{
							if(area < 7)
							{
								r = btl_mon_pos_dat[area + 14, pos];
							}
						}
					}
				}
			}
		}
		if(pos < 3)
		{
			// Because of the trailing pos != 0, the y and z corrections are always added. The x
			// correction is added only under the same actor condition used for the pinned
			// placement.
			if((app.btl_pha != 2 && app.btl_pha != 4) || (app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] & 4) == 0 || ((app.btl_pha == 2 || app.btl_pha == 4) && (app.btl_chr_flg2[(int)app.btl_act_que_tbl[0]] & KEY_DIR_4) != 0) || app.effect_set_flg || pos != 0)
			{
				r += monster_pos_hosei[(int)app.btl_chr_img_no[(int)emy_idx]][(int)pos];
			}
		}
		return r;
	}
	/// <summary>
	/// Sets flag bit 26, which emy_pos_get_sub reads to pin the enemy's position, and starts
	/// counter KEY_DIR_4 with num as both of its values.
	/// </summary>
	void dcount_dat_set(GameLib app, int idx, int num)
	{
		btl_chr_flg_set(app, idx, 1 << 26);
		stat_counter_set(app, idx, KEY_DIR_4, num, num);
	}
	/// <summary>
	/// Fills the nine entries of btcha_mtl_tbl from Resources. A missing asset yields null through
	/// the as-cast. Any exception ends the loop and is discarded.
	/// </summary>
	void btl_chr_material_load()
	{
		try
		{
			for(int i = 0;i < 9;i++)
			{
				btcha_mtl_tbl[i] = UnityEngine.Resources.Load("cha/Materials/" + btl_chr_mat_name[i]) as UnityEngine.Material;
			}
		}
		catch(Exception ex)
		{
		}
	}
	/// <summary>
	/// Counter c runs across all materials of all child renderers. The first material gets table
	/// index btl_chr_mat_idx[obj_idx*3], the second gets [obj_idx*3+1], and every later one gets
	/// [obj_idx*3+2].
	/// </summary>
	void btl_chr_material_set(int obj_idx)
	{
		int i, j;
		int c = 0;
		if(GSYS.cobj_data_obj[obj_idx] != null)
		{
			UnityEngine.Renderer[] renderers = GSYS.cobj_data_obj[obj_idx].GetComponentsInChildren<UnityEngine.Renderer>();
			for(i = 0;i < renderers.Length;i++)
			{
				UnityEngine.Material[] texs = new UnityEngine.Material[renderers[i].materials.Length];
				texs = renderers[i].materials;
				for(j = 0;j < renderers[i].materials.Length;j++)
				{
					if(c == 0)
					{
						texs[j] = btcha_mtl_tbl[(int)btl_chr_mat_idx[obj_idx * 3]];
					}
					else
					{
						if(c == 1)
						{
							texs[j] = btcha_mtl_tbl[(int)btl_chr_mat_idx[obj_idx * 3 + 1]];
						}
						else
						{
							texs[j] = btcha_mtl_tbl[(int)btl_chr_mat_idx[obj_idx * 3 + 2]];
						}
					}
					c++;
				}
				// Renderer.materials hands back a copy of the array, so the changes take effect
				// only when the array is assigned back here.
				renderers[i].materials = texs;
			}
		}
	}
	/// <summary>
	/// Moves the map (slot KEY_DIR_15) and every visible party model 60 units down. Enemies move
	/// down too, but only while btl_short_cut_num is below KEY_DIR_4. Party z gets the row offset
	/// btl_chr_pos*0.65, matching btl_alpha_pos_reset.
	/// </summary>
	void btl_end_fbx_mov(GameLib app)
	{
		M_postTranslate2(KEY_DIR_15, 0f, - 60.0f, 0f);
		for(int i = 0;i < (int)(app.btl_ply_max);i++)
		{
			if(app.btl_chr_alpha[i] != 0)
			{
				M_postTranslate2(0 + app.scr_hensu[269 + i], app.btl_chr_pos_dat[i, 0], app.btl_chr_pos_dat[i, 1] - 60.0f, app.btl_chr_pos_dat[i, 2] + (float)app.btl_chr_pos[i] * 0.65f);
			}
		}
		if((int)(app.btl_short_cut_num) < KEY_DIR_4)
		{
			for(int i = (int)(app.btl_ply_max);i < (int)(app.btl_chr_max);i++)
			{
				M_postTranslate2(8 + i - app.btl_ply_max, emy_pos_get(app, i, app.btl_chr_area[i] - 4, 0), emy_pos_get(app, i, app.btl_chr_area[i] - 4, 1) - 60.0f, emy_pos_get(app, i, app.btl_chr_area[i] - 4, 2) + app.btl_chr_pos_ofsz[i]);
				// An enemy that has the monster_dat_tbl KEY_DIR_7 bit, has an enemy number of 144
				// or more, and is shown while takara_op_end is false also drags slot KEY_DIR_1 to
				// its position.
				if((app.monster_dat_tbl[i - app.btl_ply_max][KEY_DIR_7] & SYS_KEY_BUTTON_ON) != 0 && app.btl_emy_no[i - app.btl_ply_max] >= 144 && !app.takara_op_end)
				{
					M_postTranslate2(KEY_DIR_1, emy_pos_get(app, i, app.btl_chr_area[i] - 4, 0), emy_pos_get(app, i, app.btl_chr_area[i] - 4, 1) - 60.0f, emy_pos_get(app, i, app.btl_chr_area[i] - 4, 2) + app.btl_chr_pos_ofsz[i]);
				}
			}
		}
	}
	/// <summary>
	/// Undoes btl_end_fbx_mov by recomputing the same positions without the 60-unit drop. Here
	/// enemies are restored regardless of btl_short_cut_num.
	/// </summary>
	void btl_end_fbx_mov_reset(GameLib app)
	{
		M_postTranslate2(KEY_DIR_15, 0f, 0f, 0f);
		for(int i = 0;i < (int)(app.btl_ply_max);i++)
		{
			if(app.btl_chr_alpha[i] != 0)
			{
				M_postTranslate2(0 + app.scr_hensu[269 + i], app.btl_chr_pos_dat[i, 0], app.btl_chr_pos_dat[i, 1], app.btl_chr_pos_dat[i, 2] + (float)app.btl_chr_pos[i] * 0.65f);
			}
		}
		for(int i = (int)(app.btl_ply_max);i < (int)(app.btl_chr_max);i++)
		{
			M_postTranslate2(8 + i - app.btl_ply_max, emy_pos_get(app, i, app.btl_chr_area[i] - 4, 0), emy_pos_get(app, i, app.btl_chr_area[i] - 4, 1), emy_pos_get(app, i, app.btl_chr_area[i] - 4, 2) + app.btl_chr_pos_ofsz[i]);
			if((app.monster_dat_tbl[i - app.btl_ply_max][KEY_DIR_7] & SYS_KEY_BUTTON_ON) != 0 && app.btl_emy_no[i - app.btl_ply_max] >= 144 && !app.takara_op_end)
			{
				M_postTranslate2(KEY_DIR_1, emy_pos_get(app, i, app.btl_chr_area[i] - 4, 0), emy_pos_get(app, i, app.btl_chr_area[i] - 4, 1), emy_pos_get(app, i, app.btl_chr_area[i] - 4, 2) + app.btl_chr_pos_ofsz[i]);
			}
		}
	}
	/// <summary>
	/// Mode 0 loads the map model into slot KEY_DIR_15, loops its animation, and flattens it to 0.8
	/// height. Any mode then applies per-renderer shadow flags taken in renderer order, so each
	/// field's tables need at least as many entries as the model has renderers.
	/// </summary>
	void btl_3d_map_read(int field_num, int mode)
	{
		if(mode == 0)
		{
			GSYS.fbx_data_read(KEY_DIR_15, "btmap/" + map_fbx_name_tbl[field_num]);
			this.cobj_ani_loop_flg[KEY_DIR_15] = true;
			M_postScale(KEY_DIR_15, 1.0f, 0.8f, 1.0f);
		}
		UnityEngine.Renderer[] renderers = GSYS.cobj_data_obj[KEY_DIR_15].GetComponentsInChildren<UnityEngine.Renderer>();
		for(int i = 0, len = renderers.Length;i < len;i++)
		{
			renderers[i].castShadows = btbg_layer_cast_shadows_tbl[field_num][i];
			renderers[i].receiveShadows = btbg_layer_receive_shadows_tbl[field_num][i];
		}
		UnityEngine.Vector3 bpos = GSYS.cobj_data_obj[KEY_DIR_15].transform.position;
		GSYS.cobj_data_obj[KEY_DIR_15].transform.position = bpos;
		// Transform.Rotate is relative, so each call adds the field's table rotation on top of the
		// current one.
		GSYS.cobj_data_obj[KEY_DIR_15].transform.Rotate(new UnityEngine.Vector3(btbg_rotate_tbl[field_num][0], btbg_rotate_tbl[field_num][1], btbg_rotate_tbl[field_num][2]));
	}
	void btl_map_png_set(GameLib app, int field_num)
	{
		btl_3d_map_read(field_num, 0);
	}
	/// <summary>
	/// Picks the battle background. The default is btl_btbg_tbl[map_num], but the player's current
	/// scr_stop rectangle can select another value from btl_btbg_chg_tbl.
	/// </summary>
	int btl_map_num_set(GameLib app, int map_num)
	{
		int i, j, map_num1 = btl_btbg_tbl[map_num];
		int base_num;
		int hit_flg;
		int now_hit = 9999;
		if(btl_btbg_chg_tbl[map_num][0] >= 0)
		{
			for(i = 0;i < app.scr_stop_cnt;i++)
			{
				// Rectangles are half-open [x0,x2) by [y0,y2), and the first match wins. If none
				// contains the player, the default is kept.
				if(app.gchr_x[app.plyIdx] >= app.scr_stop[i][0] && app.gchr_x[app.plyIdx] < app.scr_stop[i][2] && app.gchr_y[app.plyIdx] >= app.scr_stop[i][1] && app.gchr_y[app.plyIdx] < app.scr_stop[i][3])
				{
					now_hit = i;
					break;
				}
			}
			if(now_hit < app.scr_stop_cnt)
			{
				i = 0; hit_flg = 0;
				// The change table is a run of groups, each made of a base number followed by
				// rectangle indices and ended by -1. For {5,0,2,-1,7,3,-1}, rectangle 2 gives 5,
				// rectangle 3 gives 7, and rectangle 1 keeps the default.
				while(i < btl_btbg_chg_tbl[map_num].Length)
				{
					base_num = btl_btbg_chg_tbl[map_num][i++];
					while(btl_btbg_chg_tbl[map_num][i++] != - 1)
					{
						if(btl_btbg_chg_tbl[map_num][i - 1] == now_hit)
						{
							hit_flg = - 1;
							break;
						}
					}
					if(hit_flg == - 1)
					{
						map_num1 = base_num;
						break;
					}
				}
			}
		}
		return map_num1;
	}
	/// <summary>
	/// Queues a stop of the named clip on an object slot after a wait of that many frames. The
	/// request is dropped when all KEY_DIR_27 slots are busy.
	/// </summary>
	void obj_ani_end_set2(GameLib app, int obj_idx, string ani_name, int wait)
	{
		for(int i = 0;i < KEY_DIR_27;i++)
		{
			if(app.obj_ani_end_req_dat[i, 0] == - 1)
			{
				app.obj_ani_end_req_dat[i, 0] = obj_idx;
				app.obj_ani_end_req_dat[i, 1] = wait;
				app.obj_ani_end_req_name[i] = ani_name;
				break;
			}
		}
	}
	/// <summary>
	/// Counts down each queued stop. At zero it stops the clip if the object exists, then frees the
	/// slot either way.
	/// </summary>
	void obj_ani_end_set_chk(GameLib app)
	{
		for(int i = 0;i < KEY_DIR_27;i++)
		{
			if(app.obj_ani_end_req_dat[i, 0] != - 1)
			{
				if(app.obj_ani_end_req_dat[i, 1] == 0)
				{
					if(GSYS.cobj_data_obj[app.obj_ani_end_req_dat[i, 0]] != null)
					{
						GSYS.cobj_data_obj[app.obj_ani_end_req_dat[i, 0]].animation.Stop(app.obj_ani_end_req_name[i]);
					}
					app.obj_ani_end_req_dat[i, 0] = - 1;
					app.obj_ani_end_req_dat[i, 1] = 0;
					app.obj_ani_end_req_name[i] = string.Empty;
				}
				else
				{
					app.obj_ani_end_req_dat[i, 1]--;
				}
			}
		}
	}
	/// <summary>
	/// Returns mmode unchanged, so callers compare table indices directly.
	/// </summary>
	int motion_chg_chk(GameLib app, int idx, int mmode)
	{
		int r = mmode;
		return r;
	}
	/// <summary>
	/// Keeps the stored loop clip running for each living party member that lacks flag value 4 and
	/// has a loop type above 0. Every listed clip index that differs from the loop type is stopped
	/// and counted.
	/// </summary>
	void chr_ani_chg_chk(GameLib app)
	{
		for(int i = 0;i < (int)(app.btl_ply_max);i++)
		{
			int n = app.scr_hensu[269 + i];
			if((app.btl_chr_flg[i] & 4) == 0 && app.btl_chr_hp[i] > 0 && cobj_ani_type[0 + n] > 0)
			{
				int brk = 0;
				for(int j = 0, len = chk_ani_name_tbl_idx_list.Length;j < len;j++)
				{
					if(GSYS.cobj_data_obj[0 + n] != null && motion_chg_chk(app, i, chk_ani_name_tbl_idx_list[j]) != cobj_ani_type[0 + n])
					{
						GSYS.cobj_data_obj[0 + n].animation.Stop(anime_name_tbl[motion_chg_chk(app, i, chk_ani_name_tbl_idx_list[j])]);
						brk++;
					}
				}
				// The loop clip is replayed if any listed index differed, whether or not that clip
				// was playing, or if the loop clip is not currently playing.
				if(brk != 0 || (GSYS.cobj_data_obj[0 + n] != null && !GSYS.cobj_data_obj[0 + n].animation.IsPlaying(anime_name_tbl[(int)cobj_ani_type[0 + n]])))
				{
					btl_obj_animation_req(0 + n, anime_name_tbl[(int)cobj_ani_type[0 + n]], 0.0f, 0);
				}
			}
		}
	}
	void obj_ani_end_set(GameLib app, int obj_idx, string ani_name)
	{
		if(GSYS.cobj_data_obj[obj_idx] != null)
		{
			GSYS.cobj_data_obj[obj_idx].animation.Stop(ani_name);
		}
	}
	/// <summary>
	/// Works through chr_ani_end_req, where column 0 is the anime_name_tbl index, column 1 is the
	/// object slot and column 2 is the wait. At zero it stops the clip and clears the slot.
	/// </summary>
	void obj_ani_end_chk(GameLib app)
	{
		for(int i = 0;i < KEY_DIR_27;i++)
		{
			if(app.chr_ani_end_req[i, 0] != - 1)
			{
				if(app.chr_ani_end_req[i, 2] != 0)
				{
					app.chr_ani_end_req[i, 2]--;
				}
				else
				{
					obj_ani_end_set(app, app.chr_ani_end_req[i, 1], (string)(anime_name_tbl[app.chr_ani_end_req[i, 0]]));
					app.chr_ani_end_req[i, 0] = - 1;
					app.chr_ani_end_req[i, 1] = app.chr_ani_end_req[i, 2] = 0;
				}
			}
		}
	}
	/// <summary>
	/// Stores its values as sbyte, so the clip index, slot and wait must fit in -128..127.
	/// </summary>
	void obj_ani_end_set(GameLib app, int no, int obj_idx, int wait)
	{
		for(int i = 0;i < KEY_DIR_27;i++)
		{
			if(app.chr_ani_end_req[i, 0] == - 1)
			{
				app.chr_ani_end_req[i, 0] = (sbyte)no;
				app.chr_ani_end_req[i, 1] = (sbyte)obj_idx;
				app.chr_ani_end_req[i, 2] = (sbyte)wait;
				// Clears the recorded loop type when the clip being stopped is that loop, so
				// chr_ani_chg_chk stops restarting it.
				if(cobj_ani_type[(int)obj_idx] == no)
				{
					cobj_ani_type[(int)obj_idx] = 0;
				}
				break;
			}
		}
	}
	/// <summary>
	/// Puts a party model back at its stored position plus ofsz on z. Mode 0 also restores its
	/// stored rotation, and the scale is always set.
	/// </summary>
	void btl_chr_pos_reset(GameLib app, int idx, int mode, float ofsz, float sx, float sy, float sz)
	{
		M_postTranslate2(0 + app.scr_hensu[269 + idx], app.btl_chr_pos_dat[idx, 0], app.btl_chr_pos_dat[idx, 1], app.btl_chr_pos_dat[idx, 2] + ofsz);
		if(mode == 0)
		{
			M_postRotate2(0 + app.scr_hensu[269 + idx], app.btl_chr_pos_dat[idx, 3], app.btl_chr_pos_dat[idx, 4], app.btl_chr_pos_dat[idx, 5]);
		}
		M_postScale(0 + app.scr_hensu[269 + idx], sx, sy, sz);
	}
	/// <summary>
	/// Queues a play request that btl_obj_animation_chk hands to btl_obj_animation_req after wait
	/// frames. It is dropped when the table is full.
	/// </summary>
	void btl_obj_animation_req2(GameLib app, int obj_idx, string ani_name, float fade_time, int mode, int wait)
	{
		for(int i = 0;i < KEY_DIR_27;i++)
		{
			if(app.btl_obj_ani_req[i].obj_idx == - 1)
			{
				app.btl_obj_ani_req[i].obj_idx = obj_idx;
				app.btl_obj_ani_req[i].mode = mode;
				app.btl_obj_ani_req[i].wait = wait;
				app.btl_obj_ani_req[i].fade_time = fade_time;
				app.btl_obj_ani_req[i].ani_name = ani_name;
				break;
			}
		}
	}
	void btl_obj_animation_chk(GameLib app)
	{
		for(int i = 0;i < KEY_DIR_27;i++)
		{
			if(app.btl_obj_ani_req[i].obj_idx != - 1)
			{
				if(app.btl_obj_ani_req[i].wait == 0)
				{
					btl_obj_animation_req(app.btl_obj_ani_req[i].obj_idx, app.btl_obj_ani_req[i].ani_name, app.btl_obj_ani_req[i].fade_time, app.btl_obj_ani_req[i].mode);
					app.btl_obj_ani_req[i].obj_idx = -1;
					app.btl_obj_ani_req[i].mode = 0;
					app.btl_obj_ani_req[i].wait = 0;
					app.btl_obj_ani_req[i].fade_time = 0;
					app.btl_obj_ani_req[i].ani_name = string.Empty;
				}
				else
				{
					app.btl_obj_ani_req[i].wait--;
				}
			}
		}
	}
	/// <summary>
	/// Mode 0 plays the clip, 2 queues it after the others complete, 3 blends it to weight 1, and 4
	/// rewinds it. Any other value, 1 included, crossfades over fade_time.
	/// </summary>
	void btl_obj_animation_req(int obj_idx, string ani_name, float fade_time, int mode)
	{
		if(GSYS.cobj_data_obj[obj_idx] != null)
		{
			if(mode == 0)
			{
				GSYS.cobj_data_obj[obj_idx].animation.Play(ani_name);
			}
			else
			{
				if(mode == 2)
				{
					GSYS.cobj_data_obj[obj_idx].animation.PlayQueued(ani_name, UnityEngine.QueueMode.CompleteOthers);
				}
				else
				{
					if(mode == 3)
					{
						GSYS.cobj_data_obj[obj_idx].animation.Blend(ani_name, 1f, fade_time);
					}
					else
					{
						if(mode == 4)
						{
							GSYS.cobj_data_obj[obj_idx].animation.Rewind(ani_name);
						}
						else
						{
							GSYS.cobj_data_obj[obj_idx].animation.CrossFade(ani_name, fade_time);
						}
					}
				}
			}
			// The clip name is recorded as the slot's current motion in every mode, including
			// rewind.
			GSYS.cobj_ply_motion_name[obj_idx] = ani_name;
		}
	}
	/// <summary>
	/// Stops every playing anime_name_tbl clip on slot chr except index non_ani_idx; -1 stops them
	/// all.
	/// </summary>
	void chr_btl_animation_all_stop(GameLib app, int chr, int non_ani_idx)
	{
		for(int i = 0, Length = anime_name_tbl.Length;i < Length;i++)
		{
			if(GSYS.cobj_data_obj[0 + chr] != null && GSYS.cobj_data_obj[0 + chr].animation.IsPlaying(anime_name_tbl[i]))
			{
				if(non_ani_idx == - 1 || non_ani_idx != i)
				{
					GSYS.cobj_data_obj[0 + chr].animation.Stop(anime_name_tbl[i]);
				}
			}
		}
	}
	/// <summary>
	/// Records the loop type as soon as the request is queued, even though the clip starts only
	/// after the wait. The clip must exist on the model for the wrap-mode lookup.
	/// </summary>
	void btl_animation_req2(GameLib app, int chr, int ani_idx, float fade_time, int mode, int wait)
	{
		btl_obj_animation_req2(app, 0 + chr, anime_name_tbl[ani_idx], fade_time, mode, wait);
		if(GSYS.cobj_data_obj[0 + chr] != null)
		{
			if(GSYS.cobj_data_obj[0 + chr].animation[anime_name_tbl[ani_idx]].wrapMode == UnityEngine.WrapMode.Loop)
			{
				cobj_ani_type[0 + chr] = (byte)ani_idx;
			}
		}
	}
	void btl_animation_req(int chr, int ani_idx, float fade_time, int mode)
	{
		btl_obj_animation_req(0 + chr, anime_name_tbl[ani_idx], fade_time, mode);
		if(GSYS.cobj_data_obj[0 + chr] != null)
		{
			if(GSYS.cobj_data_obj[0 + chr].animation[anime_name_tbl[ani_idx]].wrapMode == UnityEngine.WrapMode.Loop)
			{
				cobj_ani_type[0 + chr] = (byte)ani_idx;
			}
		}
	}
	/// <summary>
	/// chr here is an enemy-relative index, so the slot is 8 + chr, and clip names come from
	/// emy_anime_name_tbl.
	/// </summary>
	void btl_emy_animation_req(int chr, int ani_idx, float fade_time, int mode)
	{
		btl_obj_animation_req(8 + chr, emy_anime_name_tbl[ani_idx], fade_time, mode);
		if(GSYS.cobj_data_obj[8 + chr] != null)
		{
			if(GSYS.cobj_data_obj[8 + chr].animation[emy_anime_name_tbl[ani_idx]].wrapMode == UnityEngine.WrapMode.Loop)
			{
				cobj_ani_type[8 + chr] = (byte)ani_idx;
			}
		}
	}
	/// <summary>
	/// Stores an effect anchor in app.efe_pos as whole hundredths, truncated toward zero, so 1.234
	/// becomes 123. Party members use their stored position plus the row offset on z; mode 2 uses
	/// the live transform when the model exists. Enemies use emy_pos_get plus btl_chr_pos_ofsz.
	/// </summary>
	void efe_pos_set(GameLib app, int idx, int mode)
	{
		if((int)idx < app.btl_ply_max)
		{
			app.efe_pos[0] = (int)(app.btl_chr_pos_dat[idx, 0] * 100.0f);
			app.efe_pos[1] = (int)(app.btl_chr_pos_dat[idx, 1] * 100.0f);
			app.efe_pos[2] = (int)((app.btl_chr_pos_dat[idx, 2] + (float)app.btl_chr_pos[(int)idx] * 0.65f) * 100.0f);
			if(mode == 2 && GSYS.cobj_data_obj[0 + (int)app.scr_hensu[269 + (int)idx]] != null)
			{
				app.efe_pos[0] = (int)(GSYS.cobj_data_obj[0 + app.scr_hensu[269 + (int)idx]].transform.position.x * 100.0f);
				app.efe_pos[1] = (int)(GSYS.cobj_data_obj[0 + app.scr_hensu[269 + (int)idx]].transform.position.y * 100.0f);
				app.efe_pos[2] = (int)(GSYS.cobj_data_obj[0 + app.scr_hensu[269 + (int)idx]].transform.position.z * 100.0f);
			}
		}
		else
		{
			app.efe_pos[0] = (int)(emy_pos_get(app, (int)idx, app.btl_chr_area[(int)idx] - 4, 0) * 100.0f);
			app.efe_pos[1] = (int)(emy_pos_get(app, (int)idx, app.btl_chr_area[(int)idx] - 4, 1) * 100.0f);
			app.efe_pos[2] = (int)((emy_pos_get(app, (int)idx, app.btl_chr_area[(int)idx] - 4, 2) + app.btl_chr_pos_ofsz[(int)idx]) * 100.0f);
		}
	}
	/// <summary>
	/// Mode 0 covers the party, mode 1 the enemies, and mode 2 everyone. Party members are always
	/// restored. Enemies are restored only if they have hp left or non_jaaku_mon_chk returns
	/// nonzero.
	/// </summary>
	void btl_cha_alpha_reset(GameLib app, int mode)
	{
		int i;
		int b = 0;
		int e = (int)app.btl_ply_max;
		if(mode == 1)
		{
			b = (int)app.btl_ply_max;
			e = (int)app.btl_chr_max;
		}
		else
		{
			if(mode == 2)
			{
				e = (int)app.btl_chr_max;
			}
		}
		for(i = b;i < e;i++)
		{
			if(non_jaaku_mon_chk(app, (int)i) != 0 || app.btl_chr_hp[(int)i] > 0 || (int)i < app.btl_ply_max)
			{
				if((int)i >= app.btl_ply_max && (app.monster_dat_tbl[i - app.btl_ply_max][KEY_DIR_7] & SYS_KEY_BUTTON_ON) != 0 && app.btl_emy_no[i - app.btl_ply_max] >= 144 && !app.takara_op_end)
				{
					// The special enemy also recolours slot btl_ply_max + 5, using the same
					// condition that btl_end_fbx_mov uses for slot KEY_DIR_1.
					g3d_col_set_chr_sub(app, app.btl_ply_max + 5, app.btl_chr_col[(int)i, 0], app.btl_chr_col[(int)i, 1], app.btl_chr_col[(int)i, 2], 1.0f, 0, (int)i);
				}
				g3d_col_set_chr(app, (int)i, app.btl_chr_col[(int)i, 0], app.btl_chr_col[(int)i, 1], app.btl_chr_col[(int)i, 2], 1.0f, 0);
				app.btl_chr_alpha[i] = 100;
			}
		}
	}
	void btl_alpha_pos_reset(GameLib app)
	{
		for(int i = 0;i < (int)(app.btl_ply_max);i++)
		{
			if(i < app.btl_ply_max)
			{
				if((app.btl_chr_flg[i] & ((1 << 19) | (1 << 24))) == 0)
				{
					// Party members with flag bit 19 or bit 24 fade to alpha 0 over 1 frame;
					// everyone else returns to 100.
					btl_chr_alpha_req_set(app, i, 100, 1, 0);
				}
				else
				{
					btl_chr_alpha_req_set(app, i, 0, 1, 0);
				}
			}
		}
		for(int i = 0;i < (int)(app.btl_ply_max);i++)
		{
			if(app.btl_chr_alpha[i] != 0)
			{
				btl_chr_pos_reset(app, i, 1, (float)app.btl_chr_pos[i] * 0.65f, app.btl_chr_scale[i, 0], app.btl_chr_scale[i, 1], app.btl_chr_scale[i, 2]);
				// While btl_efe_cam_roll_flg is set, the acting character turns back to its stored
				// rotation over 8 frames.
				if(app.btl_efe_cam_roll_flg && i == app.btl_act_que_tbl[0])
				{
					btl_chr_rotate_req_set(app, i, new UnityEngine.Vector3(app.btl_chr_pos_dat[i, 3], app.btl_chr_pos_dat[i, 4], app.btl_chr_pos_dat[i, 5]), 8, 0);
				}
			}
		}
	}
}
