/*
 * Manages the battle scene's 3D side: character visibility, placement, camera choice, and loading
 * or freeing character models and textures. btl_fbx_tex_release frees models and textures and sets
 * GSYS.btl_release_tex_flg. btl_fbx_tex_reset checks that flag to reload party and enemy models,
 * reapply colours and call btl_alpha_pos_rreset to restore poses. skl_item_act_set stages a skill
 * or item action: mode 0 isolates the actor, mode 1 returns the camera, mode 2 shows everyone
 * again. btl_cam_alpha_tra_reset performs a wider reset and picks the camera through
 * btl_default_cam_type_get. btl_chart_draw_chk saves btl_pha before switching to phase 26, and
 * btl_chart_draw restores it on a button press.
 */
using System;

public partial class gameSystem
{
	// 立ち絵位置関係リセット
	void btl_alpha_pos_rreset(GameLib app)
	{
		int i = 0;
		
		// In these three camera types only the acting character (btl_act_que_tbl[0]) stays
		// visible. It gets its stored colour at full alpha and moves to the first entry of
		// btl_chr_pos_dat_sub[1], while every other party slot fades to alpha 0.
		if(app.btl_gcam_type == 19 || app.btl_gcam_type == 24 || app.btl_gcam_type == 23)	// フルアクション時のみ
		{
			g3d_col_set_chr(app,app.btl_act_que_tbl[0],app.btl_chr_col[app.btl_act_que_tbl[0],0],app.btl_chr_col[app.btl_act_que_tbl[0],1],
							app.btl_chr_col[app.btl_act_que_tbl[0],2],1.0f,0);
			btl_chr_trans_req_set(app,app.btl_act_que_tbl[0],new UnityEngine.Vector3(btl_chr_pos_dat_sub[1][0][0],btl_chr_pos_dat_sub[1][0][1],
						btl_chr_pos_dat_sub[1][0][2]),field_of_view,1,0);
			for(i = 0;i < app.btl_ply_max;i++)
			{
				if(i != app.btl_act_que_tbl[0])
				{
					btl_chr_alpha_req_set(app,i,0,1,0);
				}
			}					
		}
		else
		{
			// In every other camera type, visible party members are restored only while btl_pha is
			// 6; otherwise nothing changes.
			if(app.btl_pha == 6)
			{
				for(i = 0;i < app.btl_ply_max;i++)
				{
					if(app.btl_chr_alpha[i] != 0)
					{
						// The third value passed to the colour call is 1.0 when neither bit of
						// 0x01080000 is set in btl_chr_flg, and 0.0 when either bit is set.
						if((app.btl_chr_flg[i] & 0x01080000) == 0)
						{
							g3d_col_set_chr(app,i,app.btl_chr_col[i,0],
													app.btl_chr_col[i,1],1.0f,1.0f,0);
						}
						else
						{
							g3d_col_set_chr(app,i,app.btl_chr_col[i,0],
													app.btl_chr_col[i,1],0.0f,1.0f,0);
						}
						// The stored offset is scaled by 0.65 here, as in every other placement
						// call in this class; for example, btl_chr_pos 10 places the character at
						// 6.5.
						btl_chr_pos_reset(app,i,1,app.btl_chr_pos[i]*0.65f,app.btl_chr_scale[i,0],
												app.btl_chr_scale[i,1],app.btl_chr_scale[i,2]);
						// While the camera-roll effect is active, the actor is turned back to the
						// Euler angles kept in columns 3 to 5 of btl_chr_pos_dat.
						if(app.btl_efe_cam_roll_flg && i == app.btl_act_que_tbl[0])
						{
							btl_chr_rotate_req_set(app,i,new UnityEngine.Vector3(app.btl_chr_pos_dat[i,3],app.btl_chr_pos_dat[i,4],app.btl_chr_pos_dat[i,5]),8,0);
						}
					}
				}
			}
		}
	}
	
	// カメラ戻して全員見えるようにセット
	void btl_cam_alpha_tra_reset(GameLib app,int mode)
	{
		int i = 0;
		
		for(i = 0;i < app.btl_chr_max;i++)
		{
			// When btl_short_cut_num is at least KEY_DIR_4, enemies get no alpha request at all,
			// and the enemy repositioning block below is also skipped.
			if(app.btl_short_cut_num >= KEY_DIR_4 && i >= app.btl_ply_max)
			{
				continue;
			}
			// A character is shown only if neither flag bit is set and it is alive or a party
			// member; every other case falls through to alpha 0 below.
			if((app.btl_chr_flg[i] & 0x01080000) == 0)
			{
				if(app.btl_chr_hp[i] > 0 || i < app.btl_ply_max)
				{
					// Mode 1 keeps each character's stored alpha, and any other mode forces full
					// visibility (100).
					if(mode != 1)
					{
						btl_chr_alpha_req_set(app,i,100,1,0);
					}	
					else
					{
						btl_chr_alpha_req_set(app,i,app.btl_chr_alpha[i],1,0);
					}	
					continue;
				}
			}
			btl_chr_alpha_req_set(app,i,0,1,0);
		}
		for(i = 0;i < app.btl_ply_max;i++)
		{
			if(app.btl_chr_alpha[i] != 0)
			{
				btl_chr_pos_reset(app,i,1,app.btl_chr_pos[i]*0.65f,app.btl_chr_scale[i,0],app.btl_chr_scale[i,1],app.btl_chr_scale[i,2]);
				if(app.btl_efe_cam_roll_flg && i == app.btl_act_que_tbl[0])
				{
					btl_chr_rotate_req_set(app,i,new UnityEngine.Vector3(app.btl_chr_pos_dat[i,3],app.btl_chr_pos_dat[i,4],app.btl_chr_pos_dat[i,5]),8,0);
				}
			}
		}
		if(app.btl_short_cut_num < KEY_DIR_4)
		{
			// Enemy i uses object slot 8 plus its enemy index; with btl_ply_max 4 and i = 6, that
			// is slot 10. Its spot comes from emy_pos_get with the area number shifted down by 4.
			for(i = app.btl_ply_max;i < app.btl_chr_max;i++)
			{
				if(app.btl_chr_hp[i] > 0)
				{
					M_postTranslate2(8+i-app.btl_ply_max,emy_pos_get(app,i,app.btl_chr_area[i]-4,0),
							emy_pos_get(app,i,app.btl_chr_area[i]-4,1),
							emy_pos_get(app,i,app.btl_chr_area[i]-4,2)+app.btl_chr_pos_ofsz[i]);
					// Enemies with bit SYS_KEY_BUTTON_ON in monster_dat_tbl column 7 and
					// btl_emy_no of at least 144 also move object KEY_DIR_1 to the same spot, but
					// only until takara_op_end is set.
					if((app.monster_dat_tbl[i-app.btl_ply_max][7] & SYS_KEY_BUTTON_ON) != 0	&& app.btl_emy_no[i-app.btl_ply_max] >= 144 && !app.takara_op_end)
					{
						M_postTranslate2(KEY_DIR_1,emy_pos_get(app,i,app.btl_chr_area[i]-4,0),
							emy_pos_get(app,i,app.btl_chr_area[i]-4,1),
							emy_pos_get(app,i,app.btl_chr_area[i]-4,2)+app.btl_chr_pos_ofsz[i]);
					}
				}
				else
				{
					// Enemies at zero or less HP are placed 7 units higher on y than living ones;
					// otherwise the placement is identical.
					M_postTranslate2(8+i-app.btl_ply_max,emy_pos_get(app,i,app.btl_chr_area[i]-4,0),
							emy_pos_get(app,i,app.btl_chr_area[i]-4,1)+7,
							emy_pos_get(app,i,app.btl_chr_area[i]-4,2)+app.btl_chr_pos_ofsz[i]);
					if((app.monster_dat_tbl[i-app.btl_ply_max][7] & SYS_KEY_BUTTON_ON) != 0	&& app.btl_emy_no[i-app.btl_ply_max] >= 144 && !app.takara_op_end)
					{
						M_postTranslate2(KEY_DIR_1,emy_pos_get(app,i,app.btl_chr_area[i]-4,0),
							emy_pos_get(app,i,app.btl_chr_area[i]-4,1)+7,
							emy_pos_get(app,i,app.btl_chr_area[i]-4,2)+app.btl_chr_pos_ofsz[i]);
					}
				}
				app.stat_icon_draw_time[i-app.btl_ply_max] = 0;
			}
		}
		// This undoes the yaw turn that skl_item_act_set mode 0 requested through atk_rot_req_flg.
		// Clearing the flag makes it run once, and it is skipped while bit 4 of other_flg is set
		// or the actor is an enemy.
		if((app.other_flg & 4) == 0 && app.atk_rot_req_flg && app.btl_act_que_tbl[0] < app.btl_ply_max)
		{
			btl_chr_rotate_req_set(app,app.btl_act_que_tbl[0],new UnityEngine.Vector3(app.btl_chr_pos_dat[app.btl_act_que_tbl[0],3],
				app.btl_chr_pos_dat[app.btl_act_que_tbl[0],4],app.btl_chr_pos_dat[app.btl_act_que_tbl[0],5]),5,0);
			app.atk_rot_req_flg = false;
		}
		if(mode != 1)
		{
			// The current type must be read first, because btl_default_cam_type_get overwrites
			// now_def_cam_type.
			int cam_type_org = app.now_def_cam_type;
			int cam_type_last = btl_default_cam_type_get(app,1);
			// During a camera roll, object 10 (the slot these calls pair with btl_cam_dat) is
			// rotated back to the default angles and the roll flag is cleared. Otherwise
			// set_3d_camera is called with second argument 1 only in mode 2 when the default type
			// has changed.
			if(app.btl_efe_cam_roll_flg)
			{
				btl_chr_rotate_req_set(app,10,new UnityEngine.Vector3(btl_cam_dat[cam_type_last,3],btl_cam_dat[cam_type_last,4],
							btl_cam_dat[cam_type_last,5]),8,0);
				app.btl_efe_cam_roll_flg = false;
				app.btl_gcam_type = cam_type_last;
			}
			else if(mode == 2 && cam_type_last != cam_type_org)
			{
				set_3d_camera(app,cam_type_last,1,0,0);
			}
			else
			{
				set_3d_camera(app,cam_type_last,0,0,0);
			}
		}
		// The ambient-light timer restarts only if a skill effect was running; the effect flag is
		// cleared either way.
		if(app.skl_effect_on)
		{
			app.ambient_light_chg_tim = 10;
		}
		app.skl_effect_on = false;
	}
	
	// 必殺技、アイテム、かばう等の実行準備
	void skl_item_act_set(GameLib app,int mode,byte top_target_flg,int skl_tag,int wait)
	{
		int i;
		float tar_rot;
		// Modes 0 and 1 do their staging only when auto battle is off and sys_save[10] is 1. Mode
		// 2 ignores both.
		if(mode == 0)
		{
			if(app.btl_act_que_tbl[0] < app.btl_ply_max)
			{
				if(!app.btl_auto_flg && app.sys_save[10] == 1)
				{
					// For a party actor, object 10 goes to btl_cam_dat row 6, and the actor steps
					// to btl_chr_pos_dat_sub2[0] after wait. It returns to its home spot 18 frames
					// later, at wait+18.
					set_3d_camera(app,14,0,0,0);
					btl_chr_trans_req_set(app,10,new UnityEngine.Vector3(btl_cam_dat[6,0],btl_cam_dat[6,1],btl_cam_dat[6,2]),btl_cam_dat[6,6],3,1);
					btl_chr_rotate_req_set(app,10,new UnityEngine.Vector3(btl_cam_dat[6,3],btl_cam_dat[6,4],btl_cam_dat[6,5]),3,1);
					
					btl_chr_trans_req_set(app,app.btl_act_que_tbl[0],new UnityEngine.Vector3(btl_chr_pos_dat_sub2[0,0],btl_chr_pos_dat_sub2[0,1],btl_chr_pos_dat_sub2[0,2]),field_of_view,1,wait);
					btl_chr_trans_req_set(app,app.btl_act_que_tbl[0],new UnityEngine.Vector3(app.btl_chr_pos_dat[app.btl_act_que_tbl[0],0],app.btl_chr_pos_dat[app.btl_act_que_tbl[0],1],
						app.btl_chr_pos_dat[app.btl_act_que_tbl[0],2]+app.btl_chr_pos[app.btl_act_que_tbl[0]]*0.65f),field_of_view,1,wait+18);
					app.gcam_angle = 6.0f;
					// Against an ordinary enemy target, skill types 0, 4, 5 and 7 turn the actor
					// toward the target by a yaw offset. The offset comes from
					// btl_chr_tag_rot_dat, indexed by actor and target area minus 4.
					if(app.Attack_Target >= app.btl_ply_max && !app.big_emy_flg2 && !app.boss_cam_flg)
					{
						if(skill_data_tbl[app.skillIdxSta][3] == 0 ||
								skill_data_tbl[app.skillIdxSta][3] == 7 ||
								skill_data_tbl[app.skillIdxSta][3] == 4 ||
								skill_data_tbl[app.skillIdxSta][3] == 5)
						{
							// The flag is set even when the offset is 0 and no turn is requested,
							// so btl_cam_alpha_tra_reset still rotates the actor back to its
							// stored angles.
							app.atk_rot_req_flg = true;
							tar_rot = btl_chr_tag_rot_dat[app.btl_act_que_tbl[0],app.btl_chr_area[app.Attack_Target]-4];
							if(tar_rot != 0)
							{
								btl_chr_rotate_req_set(app,app.btl_act_que_tbl[0],new UnityEngine.Vector3(app.btl_chr_pos_dat[app.btl_act_que_tbl[0],3],
									app.btl_chr_pos_dat[app.btl_act_que_tbl[0],4]+tar_rot,app.btl_chr_pos_dat[app.btl_act_que_tbl[0],5]),1,wait+18);
							}
						}
					}
				}
			}
			else
			{
				if(!app.btl_auto_flg && app.sys_save[10] == 1)
				{
					// For an enemy actor the camera depends on scr_hensu[317], the big-enemy flag,
					// monster_dat_tbl column 1 and btl_chr_size, checked in that order; the final
					// else uses camera 8.
					if(app.scr_hensu[317] == 85 && app.btl_act_que_tbl[0] >= app.btl_ply_max)
					{
						set_3d_camera(app,21,0,0,0);
					}
					else
					{
						if(app.big_emy_flg)
						{
							if(app.monster_dat_tbl[app.btl_act_que_tbl[0]-app.btl_ply_max][1] == 2)
							{
								set_3d_camera(app,4,0,0,0);
							}
							else
							{
								set_3d_camera(app,18,0,0,0);
							}
						}
						else if(app.btl_chr_size[app.btl_act_que_tbl[0]] == 4 || app.btl_chr_size[app.btl_act_que_tbl[0]] == 6)
						{
							set_3d_camera(app,10,0,0,0);
						}
						else if(app.btl_chr_size[app.btl_act_que_tbl[0]] == 2 && (app.btl_chr_flg2[app.btl_act_que_tbl[0]] & 0x01000000) != 0)
						{
							set_3d_camera(app,17,0,0,0);
						}
						else if(app.btl_chr_size[app.btl_act_que_tbl[0]] == 1)
						{
							set_3d_camera(app,22,0,0,0);
						}
						else
						{
							set_3d_camera(app,8,0,0,0);
						}
						// The enemy first moves to the area-0 position at wait. When
						// top_target_flg is 0 it returns to its own area at wait+18, with
						// effect_set_flg held true only around that call.
						btl_chr_trans_req_set(app,app.btl_act_que_tbl[0],new UnityEngine.Vector3(emy_pos_get(app,app.btl_act_que_tbl[0],0,0),
							emy_pos_get(app,app.btl_act_que_tbl[0],0,1),emy_pos_get(app,app.btl_act_que_tbl[0],0,2)),
							field_of_view,1,wait);
						
						if(top_target_flg == 0)
						{
							app.effect_set_flg = true;	// エフェクトの親を変えない
							btl_chr_trans_req_set(app,app.btl_act_que_tbl[0],new UnityEngine.Vector3(emy_pos_get(app,app.btl_act_que_tbl[0],
								app.btl_chr_area[app.btl_act_que_tbl[0]]-4,0),emy_pos_get(app,app.btl_act_que_tbl[0],
								app.btl_chr_area[app.btl_act_que_tbl[0]]-4,1),emy_pos_get(app,app.btl_act_que_tbl[0],
								app.btl_chr_area[app.btl_act_que_tbl[0]]-4,2)),field_of_view,1,wait+18);
							app.effect_set_flg = false;
						}
					}	
				}
			}
			if(!app.btl_auto_flg && app.sys_save[10] == 1)
			{
				// Every character except the actor fades to 0, timed to the same wait as the
				// camera moves.
				for(i = 0;i < app.btl_chr_max;i++)
				{
					if(i != app.btl_act_que_tbl[0])
					{
						btl_chr_alpha_req_set(app,i,0,1,wait);
					}
				}
			}
		}
		else if(mode == 1)
		{
			if(!app.btl_auto_flg && app.sys_save[10] == 1)
			{
				// Mode 1 sends object 10 back to the default camera's position and angles at
				// wait+18. tar_rot is 0 here, so no yaw offset is added.
				int cam_type_last = btl_default_cam_type_get(app,1);
				tar_rot = 0;
				btl_chr_trans_req_set(app,10,new UnityEngine.Vector3(btl_cam_dat[cam_type_last,0],btl_cam_dat[cam_type_last,1],
							btl_cam_dat[cam_type_last,2]),btl_cam_dat[cam_type_last,6],1,wait+18);
				btl_chr_rotate_req_set(app,10,new UnityEngine.Vector3(btl_cam_dat[cam_type_last,3],btl_cam_dat[cam_type_last,4]+tar_rot,
							btl_cam_dat[cam_type_last,5]),1,wait+18);
			}
		}
		else if(mode == 2)
		{
			for(i = 0;i < app.btl_chr_max;i++)
			{
				if((app.btl_chr_flg[i] & 0x01080000) == 0)
				{
					// With wait 0 the colour and btl_chr_alpha are set at once; any other wait
					// queues a fade to 100 instead.
					if(wait == 0)
					{
						// An enemy at zero HP is still restored when non_jaaku_mon_chk returns
						// nonzero, and party members are restored regardless of HP.
						if(i < app.btl_ply_max || non_jaaku_mon_chk(app,i) != 0 ||  app.btl_chr_hp[i] > 0)
						{
							if(i >= app.btl_ply_max)	// 敵キャラの場合
							{
								// The same enemies that drive object KEY_DIR_1 elsewhere also
								// recolour slot btl_ply_max+5 through g3d_col_set_chr_sub.
								if((app.monster_dat_tbl[i-app.btl_ply_max][7] & SYS_KEY_BUTTON_ON) != 0 && app.btl_emy_no[i-app.btl_ply_max] >= 144 && !app.takara_op_end)
								{
									g3d_col_set_chr_sub(app,app.btl_ply_max+5,app.btl_chr_col[i,0],app.btl_chr_col[i,1],
												app.btl_chr_col[i,2],1.0f,0,i);
								}
							}
							g3d_col_set_chr(app,i,app.btl_chr_col[i,0],app.btl_chr_col[i,1],app.btl_chr_col[i,2],1.0f,0);
				    	 	app.btl_chr_alpha[i] = 100;
				    	}
				    }
				    else
				    {
						if(i < app.btl_ply_max || non_jaaku_mon_chk(app,i) != 0 || app.btl_chr_hp[i] > 0)
						{
							btl_chr_alpha_req_set(app,i,100,1,wait);
						}	
				    }
			    }
			}
		}
	}
	
	float btl_efe_size_get(GameLib app,int idx)
	{
		float btl_size_buf;
		
		// Returns 1.0 for every app and idx.
		btl_size_buf = 1.0f;
		
		return btl_size_buf;
	}
	
	
	// バトルヘルプ表示
	int btl_chart_draw_chk(GameLib app,int chk_no)
	{
		int draw_flg = 0;
		
		// chart_chk_tbl row layout as used here: column 0 indexes scr_flg, column 1 is the value
		// that triggers display, and column 2 is the image pattern loaded into image slot 18.
		if(app.scr_flg[chart_chk_tbl[chk_no][0]] == chart_chk_tbl[chk_no][1])
		{
			// The running phase is saved so btl_chart_draw can return to it; phase 26 takes over
			// while the chart shows. Returns 1 only when a chart was triggered.
			app.kepp_btl_pha = app.btl_pha;
			app.btl_pha = 26;
			app.btl_chart_draw_cnt = 5;
			// The scr_flg entry is overwritten with 1 once the chart is shown.
			app.scr_flg[chart_chk_tbl[chk_no][0]] = 1;
			image_ptn_set_name_png(app,"set1",18,null,-1,chart_chk_tbl[chk_no][2],KEY_ALL_WORK_IDX);
			draw_flg = 1;
		}
		
		return draw_flg;
	}
	
	void btl_chart_draw(GameLib app)
	{
		int scale;
		int imgW,imgH;
		
		// The chart grows in as the counter falls: btl_chart_draw_cnt starts at 5 and reaches
		// scale 100 at count 0. Width and height use integer percent, and the image is centred on
		// (480,320).
		scale = (100 - (app.btl_chart_draw_cnt*KEY_DIR_8));
		imgW = (SYS_KEY_BUTTON_MOVE_END*scale/100);
		imgH = (SYS_KEY_BUTTON_OFF*scale/100);
		
		SprReq(shared_data.all_img[18],480-imgW/2,320-imgH/2,-1,-1,-1,-1,0,0,scale,scale,0,-1,0);
		
		if(app.btl_chart_draw_cnt != 0)
		{
			app.btl_chart_draw_cnt--;
		}
		else
		{
			// Only after the grow-in finishes is the full-screen key area registered and pattern
			// 94 drawn. The pattern sits near the image's lower-right corner, with a 0 to 4 pixel
			// bob from (sysTim/4)%5.
			sys_key_req(KEY_DIR_0,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
			draw_ptn(app,94,480+(imgW/2)-88,320+(imgH/2)-70+(app.sysTim/4)%5);
			// Any trigger bit in 0x1400 closes the chart: it frees image 18, restores the saved
			// phase and sets not_flip_cnt to 1.
			if((app.joyTrg & 0x1400L) != 0)
			{
				image_delete(app,18);
				app.btl_pha = app.kepp_btl_pha;
				app.not_flip_cnt = 1;
			}
		}
	}

	// バトルデフォルトカメラ取得
	int btl_default_cam_type_get(GameLib app,int mode)
	{
		int type_buf;

		// Priority order: the boss camera first, then the action-phase cameras, then the general
		// default.
		if(app.boss_cam_flg)
		{
			type_buf = KEY_DIR_14;
		}
		else if(app.btl_pha == 2 || app.btl_pha == 9 || app.btl_pha == 8)
		{
			// In phases 2, 8 and 9, the actor camera applies only when a party member acts under
			// manual control, outside a combo and the start movie, with bit 4 of its btl_chr_flg
			// clear.
			if(!app.bcombo_ply_flg && !app.btl_start_mov && app.btl_act_que_tbl[0] < app.btl_ply_max &&
								(app.btl_chr_flg[app.btl_act_que_tbl[0]] & 4) == 0 && !app.btl_auto_flg)
			{
				type_buf = KEY_DIR_19;
				// Against a big enemy, unless scr_hensu[317] is 85, the actor camera is swapped
				// for KEY_DIR_23 or KEY_DIR_24 according to cam_fuyuu_flg.
				if(app.scr_hensu[317] != 85 && app.big_emy_flg)	// 時の部屋。特殊処理
				{
					if(app.cam_fuyuu_flg)
					{
						type_buf = KEY_DIR_23;
					}
					else
					{
						type_buf = KEY_DIR_24;
					}
				}
			}
			else if(!app.big_emy_flg)
			{
				type_buf = 0;
				// Without a big enemy the default is 0, switching to KEY_DIR_15 once back_cnt
				// drops to zero or below.
				if(app.back_cnt <= 0)
				{
					type_buf = KEY_DIR_15;
				}
			}
			else
			{
				if(app.cam_fuyuu_flg)
				{
					type_buf = KEY_DIR_26;
				}
				else
				{
					type_buf = KEY_DIR_0;
				}
			}
		}
		else if(!app.big_emy_flg)
		{
			type_buf = 0;
			if(app.back_cnt <= 0)
			{
				type_buf = KEY_DIR_15;
			}
		}
		else
		{
			if(app.cam_fuyuu_flg)
			{
				type_buf = KEY_DIR_26;
			}
			else
			{
				type_buf = KEY_DIR_0;
			}
		}
		
		// Mode 0 only records the type. A nonzero mode also rebuilds def_cam_pos and def_cam_rot
		// from btl_cam_dat, and only when the type differs from the last one stored.
		if(app.now_def_cam_type != type_buf && mode != 0)
		{
			def_cam_pos = new UnityEngine.Vector3(btl_cam_dat[type_buf,0],btl_cam_dat[type_buf,1],btl_cam_dat[type_buf,2]);
			def_cam_rot = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(btl_cam_dat[type_buf,3],btl_cam_dat[type_buf,4],btl_cam_dat[type_buf,5]));
		}
		
		app.now_def_cam_type = type_buf;
		
		return type_buf;
	}
	
	// バトルモデル解放
	public void btl_fbx_tex_release(GameLib app)
	{
		int org_z;
		int count;
		
		// In battle, unless non_tex_load_flg is set, this unloads textures from tex_tbl ranges
		// 108–113, 114–121 and 151–152 and nulls each entry. btl_fbx_tex_reset later refills slot
		// 113.
		if(GSYS.game_btl_flg)
		{
			if(!app.non_tex_load_flg)
			{
				// テクスチャ開放
				for(org_z = 108;org_z < 114;org_z++)
				{
					if(tex_tbl[org_z] != null)
					{
				    	UnityEngine.Resources.UnloadAsset(tex_tbl[org_z]);
						tex_tbl[org_z] = null;
					}
				}
				for(org_z = 114;org_z < 122;org_z++)
				{
					if(tex_tbl[org_z] != null)
					{
				    	UnityEngine.Resources.UnloadAsset(tex_tbl[org_z]);
						tex_tbl[org_z] = null;
					}
				}
				for(org_z = 151;org_z < 153;org_z++)
				{
					if(tex_tbl[org_z] != null)
					{
				    	UnityEngine.Resources.UnloadAsset(tex_tbl[org_z]);
						tex_tbl[org_z] = null;
					}
				}
				
				// Without shadow_use_flg, the shadow objects in slots KEY_DIR_SC_UP to
				// KEY_DIR_MOVE inclusive are destroyed too. btl_fbx_tex_reset recreates them per
				// enemy.
				if(!app.shadow_use_flg)
				{
					for(org_z = KEY_DIR_SC_UP;org_z <= KEY_DIR_MOVE;org_z++)
					{
						if(GSYS.gobj3d_tbl[org_z] != null)
						{
							GSYS.gobj3d_tbl[org_z] = null;
						}
						if(GSYS.cobj_data_obj[org_z] != null)
						{
			                UnityEngine.Object.Destroy(GSYS.cobj_data_obj[org_z]);
							GSYS.cobj_data_obj[org_z] = null;
						}
						GSYS.keep_read_fbx_name[org_z] = "\0";
					}
				}
			}
			// Slot 15 is released in battle whatever non_tex_load_flg and shadow_use_flg say.
			if(GSYS.gobj3d_tbl[15] != null)
			{
				GSYS.gobj3d_tbl[15] = null;
			}
			if(GSYS.cobj_data_obj[15] != null)
			{
                UnityEngine.Object.Destroy(GSYS.cobj_data_obj[15]);
				GSYS.cobj_data_obj[15] = null;
			}
			GSYS.keep_read_fbx_name[15] = "\0";
			keep_read_tex_name_reset();
			// btl_release_tex_flg true sends the next btl_fbx_tex_reset down its full reload path.
			GSYS.btl_release_tex_flg = true;
			GSYS.btl_release_tex_flg2 = false;
			GSYS.emy_tex_png_flg = false;
			// 未使用リソース解放
			UnityEngine.Resources.UnloadUnusedAssets();
			// The second Collect reclaims objects whose finalizers ran during
			// WaitForPendingFinalizers.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
		}
		else
		{
			// Outside battle, object slots 0 up to sys_save[31]-1 are destroyed and their model
			// and motion names cleared.
			for(count = 0;count < app.sys_save[31];count++)
			{
				if(GSYS.gobj3d_tbl[0+count] != null)
				{
					GSYS.gobj3d_tbl[0+count] = null;
				}
				if(GSYS.cobj_data_obj[0+count] != null)
				{
			        UnityEngine.Object.Destroy(GSYS.cobj_data_obj[0+count]);
					GSYS.cobj_data_obj[0+count] = null;
				}
				GSYS.keep_read_fbx_name[0+count] = "\0";
				GSYS.cobj_ply_motion_name[0+count] = string.Empty;
				if(!app.shadow_use_flg)
				{
					GSYS.keep_read_fbx_name[count] = "\0";
				}
			}
			// 未使用リソース解放
			UnityEngine.Resources.UnloadUnusedAssets();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
		}
	}
	
	// バトルモデル再設定
	public void btl_fbx_tex_reset(GameLib app)
	{
		int org_z;
		
		// The full path runs only after a battle release. It reloads party models in mode 1, then
		// each enemy model and its shadow, then the map, and finally btl_alpha_pos_rreset
		// reapplies visibility and poses.
		if(GSYS.btl_release_tex_flg)
		{
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			btl_chr_fbx_road(app,1);
			for(org_z = 0;org_z < app.btl_ply_max;org_z++)
			{
				// Colours are reapplied with btl_chr_alpha_now, so characters come back at the
				// alpha they had before the release.
				g3d_col_set_chr(app,org_z,app.btl_chr_col[org_z,0],app.btl_chr_col[org_z,1],app.btl_chr_col[org_z,2],app.btl_chr_alpha_now[org_z],0);
			}
			for(org_z = app.btl_ply_max;org_z < app.btl_chr_max;org_z++)
			{
				btl_mon_fbx_road(app,app.btl_chr_img_no[org_z],app.btl_chr_col_no[org_z],org_z-app.btl_ply_max,-1);
				if(!app.shadow_use_flg)
				{
					// Each enemy's shadow goes into slot KEY_DIR_SC_UP plus the enemy index and is
					// parented to object 8 plus that index, the same slots the release destroyed.
					GSYS.fbx_data_read(KEY_DIR_SC_UP+org_z-app.btl_ply_max,"cha/S");
					GSYS.obj_parent_set(8+org_z-app.btl_ply_max,KEY_DIR_SC_UP+org_z-app.btl_ply_max,"shadow");
				}
				// Enemy numbers 144 to 149 also reload a texture into slot 113, one of the slots
				// the release unloaded.
				if(app.btl_emy_no[org_z-app.btl_ply_max] >= 144 && app.btl_emy_no[org_z-app.btl_ply_max] < 150)
				{
					makeTexture_png_sub(1,113,"mon/mon"+string.Format("{0:D2}",KEY_DIR_6)+"p"+app.btl_chr_col_no[org_z],0,1,1);
				}
				g3d_col_set_chr(app,org_z,app.btl_chr_col[org_z,0],app.btl_chr_col[org_z,1],app.btl_chr_col[org_z,2],app.btl_chr_alpha_now[org_z],0);
			}
			btl_map_png_set(app,app.keep_btl_field);
			btl_alpha_pos_rreset(app);
			// Clearing the flag sends the next call to the else branch, which loads models for
			// slots 0 up to sys_save[31]-1 with shadows at 24 plus the slot.
			GSYS.btl_release_tex_flg = false;
		}
		else
		{
			for(org_z = 0;org_z < (app.sys_save[31]);org_z++)
			{
				GSYS.fbx_data_read(0+org_z,"cha/cha0"+org_z);
				btl_chr_material_set(0+org_z);
				cha_btl_trans_obj_set(app,org_z,0);
				if(!app.shadow_use_flg)
				{
					GSYS.fbx_data_read(24+org_z,"cha/S");
					GSYS.obj_parent_set(0+org_z,24+org_z,"shadow");
				}
			}
		}
	}
	
	// バトル戦闘キャラ用
	void btl_chr_fbx_road(GameLib app,int mode)
	{
		short subjob_no;
		int count;
		int chr_count;
		int org_z;
		// Party positions 0–5 read their model number from scr_hensu[269] to [274], and -1 means
		// empty. The position and the model slot differ: if scr_hensu[270] is 3, position 1 drives
		// object slot 3.
		for(chr_count = 0;chr_count < 6;chr_count++)
		{
			if(app.scr_hensu[269+chr_count] == -1)
			{
				continue;
			}
			else
			{
				subjob_no = app.scr_hensu[269+chr_count];

				org_z = subjob_no;
				// Models are read only on a fresh battle in mode 0. On a retry the existing object
				// is kept and only its rotation is reset.
				if(app.btl_retry_flg == 0)
				{
					if(mode == 0)
					{
						GSYS.fbx_data_read(0+org_z,"cha/cha0"+subjob_no);
						btl_chr_material_set(0+org_z);
						cha_btl_trans_obj_set(app,org_z,0);
					}
				}
				else if(GSYS.cobj_data_obj[0+org_z] != null)
				{
					GSYS.cobj_data_obj[0+org_z].transform.rotation = UnityEngine.Quaternion.identity;
				}
				if(mode == 0)
				{
					// Positions 0 to 3 stand at their scaled offset, and positions 4 and 5 at
					// offset 0, all at scale 0.7.
					if(chr_count < 4)
					{
						btl_chr_pos_reset(app,chr_count,0,app.btl_chr_pos[chr_count]*0.65f,0.7f,0.7f,0.7f);
					}
					else
					{
						btl_chr_pos_reset(app,chr_count,0,0,0.7f,0.7f,0.7f);
					}
				}
				if(mode == 0)
				{
					g3d_col_set_chr(app,chr_count,1.0f,1.0f,1.0f,1.0f,6);
					if(GSYS.cobj_data_obj[0+org_z] != null)
					{
						GSYS.cobj_data_obj[0+org_z].animation.playAutomatically = false;
						GSYS.cobj_data_obj[0+org_z].animation.Stop(anime_name_tbl[0]);
						for(count=0;count<KEY_DIR_27;count+=1)
						{
							// anime_layer_tbl holds four entries per animation, one per model
							// slot, read at count*4 plus the model slot.
							GSYS.cobj_data_obj[0+org_z].animation[anime_name_tbl[count]].layer=(int)anime_layer_tbl[count*4+org_z];
						}
					}
					// Positions 4 and 5 are removed from view through g3d_del_req and animate only
					// when rendered. Positions 0 to 3 are set to full alpha and always animate.
					if((char)chr_count >= 4)
					{
						if(GSYS.cobj_data_obj[0+org_z] != null)
						{
							g3d_del_req(GSYS.cobj_data_obj[0+org_z]);
							GSYS.cobj_data_obj[0+org_z].animation.cullingType=UnityEngine.AnimationCullingType.BasedOnRenderers;
						}
					}
					else
					{
						app.btl_chr_alpha_now[chr_count] = 1.0f;
						// On a retry the chosen motion plays directly, animation 14 is stopped and
						// cobj_ani_type records the motion. A fresh battle goes through
						// btl_animation_req instead.
						if(app.btl_retry_flg != 0)
						{
							cobj_ani_type[org_z+0] = (byte)motion_chg_chk(app,chr_count,1);
							if(GSYS.cobj_data_obj[0+org_z] != null)
							{
								GSYS.cobj_data_obj[0+org_z].animation.Play(anime_name_tbl[((int)motion_chg_chk(app,chr_count,1))]);
								GSYS.cobj_data_obj[0+org_z].animation.Stop(anime_name_tbl[14]);
							}
						}
						else
						{
							btl_animation_req(org_z,motion_chg_chk(app,chr_count,1),0.0f,3);
						}
						if(GSYS.cobj_data_obj[0+org_z] != null)
						{
							GSYS.cobj_data_obj[0+org_z].animation.cullingType=UnityEngine.AnimationCullingType.AlwaysAnimate;
						}
					}
				}
				else
				{
					// Any nonzero mode skips loading and posing and only reapplies stored colour
					// and btl_chr_alpha_now, which is the path btl_fbx_tex_reset uses.
					g3d_col_set_chr(app,chr_count,app.btl_chr_col[chr_count,0],app.btl_chr_col[chr_count,1],app.btl_chr_col[chr_count,2],app.btl_chr_alpha_now[chr_count],2);
				}
			}
		}
	}

	// バトル戦闘キャラ用　split制
	void btl_chr_fbx_road_idx(GameLib app,int mode,int idx,int read_mode)
	{
		short subjob_no;
		int count;
		// Handles one party position so loading can be spread across calls. read_mode 0 only loads
		// and sets materials, read_mode 1 only poses and animates, and any other value does both.
		int chr_count = idx;
		if(app.scr_hensu[269+chr_count] != -1)
		{
			subjob_no = app.scr_hensu[269+chr_count];

			int org_z;
			org_z = subjob_no;
			if(app.btl_retry_flg == 0)
			{
				// Material and transform setup run even when mode is nonzero; only the two file
				// reads and the shadow parenting need mode 0.
				if(read_mode != 1)
				{
					if(mode == 0)
					{
						GSYS.fbx_data_read(0+org_z,"cha/cha0"+subjob_no);
					}
					btl_chr_material_set(0+org_z);
					cha_btl_trans_obj_set(app,org_z,0);
					if(!app.shadow_use_flg)
					{
						if(mode == 0)
						{
							GSYS.fbx_data_read(24+org_z,"cha/S");
						}
						if(mode == 0)
						{
							GSYS.obj_parent_set(0+org_z,24+org_z,"shadow");
						}
					}
				}
			}
			else if(GSYS.cobj_data_obj[0+org_z] != null)
			{
				GSYS.cobj_data_obj[0+org_z].transform.rotation = UnityEngine.Quaternion.identity;
			}
			if(read_mode != 0)
			{
				if(mode == 0)
				{
					if(chr_count < 4)
					{
						btl_chr_pos_reset(app,chr_count,0,app.btl_chr_pos[chr_count]*0.65f,0.7f,0.7f,0.7f);
					}
					else
					{
						btl_chr_pos_reset(app,chr_count,0,0,0.7f,0.7f,0.7f);
					}
				}
				if(mode == 0)
				{
					g3d_col_set_chr(app,chr_count,1.0f,1.0f,1.0f,1.0f,6);
					if(GSYS.cobj_data_obj[0+org_z] != null)
					{
						GSYS.cobj_data_obj[0+org_z].animation.playAutomatically = false;
						GSYS.cobj_data_obj[0+org_z].animation.Stop(anime_name_tbl[0]);
						for(count=0;count<KEY_DIR_27;count+=1)
						{
							GSYS.cobj_data_obj[0+org_z].animation[anime_name_tbl[count]].layer=(int)anime_layer_tbl[count*4+org_z];
						}
					}
					if((char)chr_count >= 4)
					{
						if(GSYS.cobj_data_obj[0+org_z] != null)
						{
							g3d_del_req(GSYS.cobj_data_obj[0+org_z]);
							GSYS.cobj_data_obj[0+org_z].animation.cullingType=UnityEngine.AnimationCullingType.BasedOnRenderers;
						}
					}
					else
					{
						app.btl_chr_alpha_now[chr_count] = 1.0f;
						if(app.btl_retry_flg != 0)
						{
							cobj_ani_type[org_z+0] = (byte)motion_chg_chk(app,chr_count,1);
							if(GSYS.cobj_data_obj[0+org_z] != null)
							{
								GSYS.cobj_data_obj[0+org_z].animation.Play(anime_name_tbl[((int)motion_chg_chk(app,chr_count,1))]);
								GSYS.cobj_data_obj[0+org_z].animation.Stop(anime_name_tbl[14]);
							}
						}
						else
						{
							btl_animation_req(org_z,motion_chg_chk(app,chr_count,1),0.0f,3);
						}
						if(GSYS.cobj_data_obj[0+org_z] != null)
						{
							GSYS.cobj_data_obj[0+org_z].animation.cullingType=UnityEngine.AnimationCullingType.AlwaysAnimate;
						}
					}
				}
				else
				{
					g3d_col_set_chr(app,chr_count,app.btl_chr_col[chr_count,0],app.btl_chr_col[chr_count,1],app.btl_chr_col[chr_count,2],app.btl_chr_alpha_now[chr_count],2);
				}
			}
		}
		// The unload request flag is set on every call, including when the position is empty.
		GSYS.res_unload_req_flg = 1;
	}
}
