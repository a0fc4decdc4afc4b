/*
 * Loads and poses battle models, measures their bounds, restarts looping animations with a random
 * chance of a variant, and raises hit flags from attack animation time. auto_brain_set is the
 * automatic command picker for a character. It draws an action type from job_brain_tbl and runs
 * that type's handler, which sets app.Attack_Target plus either a skill (k_skl_idx/skillIdxSta) or
 * an item (itemIdx) and queues it. A handler that finds nothing sets the type back to -1, and the
 * loop tries again, usually falling back to type 0. The helpers share GameLib fields:
 * have_item_list must be filled before bh_item_list is built from it, and stat_abnormal_chr_get
 * overwrites Attack_Target.
 */
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Enemy slot no uses model object 8+no and texture slot 108+no. Below KEY_DIR_9 the path is
	/// "mon/mon" plus the number padded to two digits, so img_no 3 with col 1 gives "mon/mon03p1".
	/// KEY_DIR_7 reads the texture of img_no-1. From KEY_DIR_9 up a boss model numbered
	/// img_no-KEY_DIR_9 is read, no png is made and app.non_tex_load_flg is set. pos -1 reads no
	/// model, places nothing and sends img_debug_flg 1 to makeTexture_png_sub.
	/// </summary>
	void btl_mon_fbx_road(GameLib app, int img_no, int col , int no, int pos)
	{
		int img_debug_flg = 0;
		if(pos == -1 || GSYS.btl_release_tex_flg2 == true)
		{
			img_debug_flg = 1;
		}
		if(img_no < KEY_DIR_9)
		{
			if(pos != -1)
			{
				GSYS.fbx_data_read(8+no,"mon/mon"+string.Format("{0:D2}",img_no) );
			}
			if(img_no == KEY_DIR_7)
			{
				makeTexture_png_sub(8+no,108+no,"mon/mon"+string.Format("{0:D2}",(img_no-1))+"p"+col,0,1,img_debug_flg);
			}
			else
			{
				makeTexture_png_sub(8+no,108+no,"mon/mon"+string.Format("{0:D2}",img_no)+"p"+col,0,1,img_debug_flg);
			}
		}
		else
		{
			if(pos != -1)
			{
				GSYS.fbx_data_read(8+no,"mon/boss"+string.Format("{0:D2}",(img_no-KEY_DIR_9)));
			}
			app.non_tex_load_flg = true;
		}
		
		// The animation starts at a random index below KEY_DIR_18. emy_pos_get components 0-2 give
		// the position and 3-5 the rotation for enemy character index btl_ply_max+no.
		// AlwaysAnimate keeps Unity animating the model when it is off screen.
		if(pos >= 0)
		{
			M_animate2_sub(8+no,srnd(app)%KEY_DIR_18,true);
			cobj_ani_type[8+no] = 1;
			M_postTranslate2(8+no,emy_pos_get(app,app.btl_ply_max+no,pos,0),emy_pos_get(app,app.btl_ply_max+no,pos,1),emy_pos_get(app,app.btl_ply_max+no,pos,2));
			M_postRotate2(8+no,emy_pos_get(app,app.btl_ply_max+no,pos,3),emy_pos_get(app,app.btl_ply_max+no,pos,4),emy_pos_get(app,app.btl_ply_max+no,pos,5));
			M_postScale(8+no,app.btl_chr_scale[app.btl_ply_max+no,0],app.btl_chr_scale[app.btl_ply_max+no,1],app.btl_chr_scale[app.btl_ply_max+no,2]);
			if(GSYS.cobj_data_obj[8+no] != null)
			{
				GSYS.cobj_data_obj[8+no].animation.cullingType = AnimationCullingType.AlwaysAnimate;
			}
		}
	}
	
	/// <summary>
	/// Character indices below btl_ply_max are party members, whose object slot comes from
	/// scr_hensu[269+i]. Later indices are enemies in slot 8+(i-btl_ply_max), measured only while
	/// btl_short_cut_num is below KEY_DIR_4. Only the first child Renderer's world bounds are
	/// stored. An empty slot keeps its old size.
	/// </summary>
	void obj_size_set(GameLib app)
	{
		for(int i =0;i < app.btl_chr_max;i++)
		{
			if(i < app.btl_ply_max)
			{
				if(GSYS.cobj_data_obj[0+app.scr_hensu[269+i]] != null)
				{
					Renderer[] rend = GSYS.cobj_data_obj[0+app.scr_hensu[269+i]].GetComponentsInChildren<Renderer>();
					app.btl_chr_obj_size[i] = rend[0].bounds.size;
				}
			}
			else
			{
				if(app.btl_short_cut_num < KEY_DIR_4)
				{
					if(GSYS.cobj_data_obj[8+i-app.btl_ply_max] != null)
					{
						Renderer[] rend = GSYS.cobj_data_obj[8+i-app.btl_ply_max].GetComponentsInChildren<Renderer>();
						app.btl_chr_obj_size[i] = rend[0].bounds.size;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only image KEY_DIR_9 with a positive boss_job_type is shifted, by 9 per job type. For
	/// example, type 2 with index 1 gives 19.
	/// </summary>
	int btl_emy_ani_idx_chk(GameLib app, int eidx, int eani_idx)
	{
		int ret_ani_idx = eani_idx;
		if(app.btl_chr_img_no[eidx] == KEY_DIR_9 && app.boss_job_type > 0)
		{
			ret_ani_idx += app.boss_job_type*9;
		}
		return ret_ani_idx;
	}
	
	/// <summary>
	/// Runs only when the enemy's current animation type equals its index-1 animation and that
	/// clip's time has reached its length. The time is then rewound to 0. If the index-2 animation
	/// is not already playing, a KEY_DIR_3 percent roll queues it with a 0.1 blend.
	/// </summary>
	void btl_emy_ani_ctrl(GameLib app, int emy_idx,int type)
	{
		if(GSYS.cobj_data_obj[8+emy_idx] != null)
		{
			AnimationState cha_ani_nomal_ase = GSYS.cobj_data_obj[8+emy_idx].animation[emy_anime_name_tbl[btl_emy_ani_idx_chk(app, emy_idx+app.btl_ply_max,1)]];
			
			if(cobj_ani_type[8+emy_idx] == btl_emy_ani_idx_chk(app, emy_idx+app.btl_ply_max,1) && cha_ani_nomal_ase.time >= cha_ani_nomal_ase.length)
			{
				cha_ani_nomal_ase.time = 0;
				if(GSYS.cobj_data_obj[8+emy_idx].animation.IsPlaying(emy_anime_name_tbl[btl_emy_ani_idx_chk(app, emy_idx+app.btl_ply_max,2)]) == false && srnd(app)%100 < KEY_DIR_3)
				{
					btl_emy_animation_req(emy_idx,
										  btl_emy_ani_idx_chk(app, emy_idx+app.btl_ply_max,2),
										  0.1f,
										  1);
				}
			}
		}
	}
	
	/// <summary>
	/// Sends each non-null object in slots 0-3 to g3d_del_req.
	/// </summary>
	void btl_chr_obj_layer_reset()
	{

		for(int i =0;i < 4;i++)
		{
			if(GSYS.cobj_data_obj[0+i] != null)
			{
				g3d_del_req(GSYS.cobj_data_obj[0+i]);
			}
		}
	}
	
	/// <summary>
	/// Returns 0 when the slot holds no object, so callers comparing against thresholds see the
	/// animation as not started.
	/// </summary>
	float obj_ani_time_get(int obj_idx, string ani_name)
	{
		if(GSYS.cobj_data_obj[obj_idx] != null)
		{
			AnimationState cha_ani_nomal_ase = GSYS.cobj_data_obj[obj_idx].animation[ani_name];
			return cha_ani_nomal_ase.time;
		}
		return 0;
	}
	
	/// <summary>
	/// Works like btl_emy_ani_ctrl for party slot cha. The clip names come from c_ani_name pairs at
	/// mode*2 and mode*2+1, and the indices come from motion_chg_chk using the character's order
	/// from btl_narabi_idx_get.
	/// </summary>
	void btl_chr_ani_ctrl(GameLib app, int cha, int mode)
	{

		if(GSYS.cobj_data_obj[0+cha] != null)
		{
			AnimationState cha_ani_nomal_ase = GSYS.cobj_data_obj[0+cha].animation[c_ani_name[mode*2+0]];
			
			if(cobj_ani_type[0+cha] == motion_chg_chk(app, btl_narabi_idx_get(app, cha), 1) && cha_ani_nomal_ase.time >= cha_ani_nomal_ase.length)
			{
				cha_ani_nomal_ase.time = 0;
				if(GSYS.cobj_data_obj[0+cha].animation.IsPlaying(c_ani_name[mode*2+1]) == false  && srnd(app)%100 < KEY_DIR_3)
				{
					btl_animation_req(cha,
									  motion_chg_chk(app,btl_narabi_idx_get(app, cha),2),
									  0.1f,
									  1);
				}
			}
		}
	}


    /// <summary>
    /// Each row of btl_atk_snd_req_tbl holds two time thresholds for a job. When a threshold is
    /// passed on the KEY_DIR_9 animation, the matching draw flag and its _chk latch are set. In
    /// auto battle the thresholds are halved, so 0.6 becomes 0.3. This method never clears the
    /// latches, so each flag rises once until they are cleared. A column-1 value of -1 turns the
    /// second flag off.
    /// </summary>
    void btl_atk_snd_flg_set(GameLib app, int idx)
	{
		int schedule;
		float anispeed = 1.0f;
		if(app.btl_auto_flg == true)
		{
			anispeed = 2.0f;
		}
		schedule = app.scr_hensu[269+idx];
		float time = obj_ani_time_get(0+schedule,anime_name_tbl[KEY_DIR_9]);
		
		if((btl_atk_snd_req_tbl[schedule,1] != -1) && (!app.atk_hit_draw_flg_chk2) && (time >= btl_atk_snd_req_tbl[schedule,1]/anispeed))
		{
			app.atk_hit_draw_flg_chk2 = app.atk_hit_draw_flg2 = true;
		}
		if(!app.atk_hit_draw_flg_chk && time >=btl_atk_snd_req_tbl[schedule,0]/anispeed)
		{
            app.atk_hit_draw_flg_chk = app.atk_hit_draw_flg = true;
		}
	}
	
	void auto_brain_set(GameLib app, int chr_idx)
	{
		int i, n,j, wk, job, job_chk;
		int sakusen_chr_type;
		
		job = app.scr_hensu[269+chr_idx];
		app.skillIdxSta = 0;
		app.k_skl_idx = 0;
		
		// -1 means no type has been chosen; the outer loop repeats until a handler leaves a type
		// other than -1.
		sakusen_chr_type = -1;
		btl_target_reset(app);
		i = 4;
		short tang = -1;
		job_chk = -1;
		use_zoku_set(app, job, 0);
		for(j=0;j<app.use_zoku_max;j++)
		{
			job_chk |= 1 << (app.use_zoku_tbl[j]&KEY_DIR_19);
		}
		// Targets come from area_emy_idx_get(4), (5), and so on, and the first non -1 result is
		// taken. Once i passes 10, tang falls back to app.btl_ply_max, the first enemy index.
		while(true)
		{
			tang = (short) area_emy_idx_get(app, i);
			i ++;
			
			if(i > 10)
			{
				i = 4;
				tang = app.btl_ply_max;
				break;
			}
			if(tang != -1)
			{
				break;
			}
		}
		app.Attack_Target = target_reset(app,(short)tang,0);
        tang = app.Attack_Target;
        //-------------------------------------------------------------------------------------------
        while(true)
		{
			// Outside combo play, while scr_hensu[1013+job] is 0 or 6, a positive
			// auto_brain_hosei_chk forces job_brain_tbl[job,1] and clears the counter. The counter
			// is raised at the end of the method whenever that type was not chosen.
			if(app.bcombo_ply_flg == false
			   && (app.scr_hensu[1013+job] == 0
			   || app.scr_hensu[1013+job] == 6)
			   && app.auto_brain_hosei_chk[chr_idx] > 0)
			{
				sakusen_chr_type = app.job_brain_tbl[job,1];
				app.auto_brain_hosei_chk[chr_idx] = 0;
				if(app.bcombo_ply_flg == false && sakusen_chr_type == 3 && (app.btl_chr_flg2[chr_idx]&33554432) != 0)
				{
					sakusen_chr_type = 0;
				}
			}
			else
			{
				// Up to seven weight/type pairs are tried in order, and the first accepted pair
				// wins. The weight is scaled by sakusen_num_chg_get, and the check is roll+1 < n.
				// Weight 30 with multiplier 1 accepts rolls 0-28, so 29 of 100. In combo play only
				// types 1, 2 and 3 are kept. The draw repeats until some pair is accepted.
				while(sakusen_chr_type == -1)
				{
					for( i = 0; i < 7; i ++)
					{
						n = app.job_brain_tbl[job,i*2];
						wk = app.job_brain_tbl[job,i*2+1];
						n *= sakusen_num_chg_get(app,wk,4,chr_idx);
						if( srnd(app)%100+1 < n )
						{
							sakusen_chr_type = wk;
							if(app.bcombo_ply_flg == false && sakusen_chr_type == 3 && (app.btl_chr_flg2[chr_idx]&33554432) != 0)
							{
								sakusen_chr_type = -1;
							}
							if(app.bcombo_ply_flg == false || sakusen_chr_type == 3 || sakusen_chr_type == 1 || sakusen_chr_type == 2)
							{
								break;
							}
							else
							{
								sakusen_chr_type = -1;
							}
						}
					}
				}
			}
			// Under scr_hensu[1013+job] values 4 and 10, type 0 becomes type 6.
			if((app.scr_hensu[1013+job] == 4 || app.scr_hensu[1013+job] == 10)
			   && sakusen_chr_type == 0)
			   {
			   	sakusen_chr_type = 6;
			}
			if(sakusen_chr_type != -1)
			{
				app.itemIdx = app.itemIdxSta = app.have_item_list_max = 0;
				bool wt_skl_flg = false;
				#region
				switch(sakusen_chr_type)
				{
						// The acting character is btl_act_que_tbl[0]. The target index is selUse
						// shifted past the party by btl_ply_max, then adjusted by nor_atk_tag_set.
						case 0:
							btl_attack_dat_set(app);
							btl_target_reset(app);
							fast_tag_set(app, 1);
							app.Attack_Target = target_reset(app,app.selUse+app.btl_ply_max,0);
							app.Attack_Target = (short)nor_atk_tag_set(app,app.btl_act_que_tbl[0],app.Attack_Target);
						break;
						// Queues animations 4 and 5 for the job, then sets the end animation.
						// KEY_DIR_0 is used when any status bit in 16128 is set or HP is under a
						// fifth of max; with max 500 that means below 100. The acting character's
						// gauge gets +1 and btl_pha becomes 5.
						case 6://待機
							app.btl_chr_flg[chr_idx] |= 1;
							btl_animation_req(job,
											4,
											0.05f,
											1);
							btl_animation_req(job,
											5,
											0,
											2);
							if((app.btl_chr_stat[chr_idx]&16128) != 0 || app.btl_chr_hp[chr_idx] < app.btl_chr_hp_max[chr_idx]/5)
							{
								obj_ani_end_set(app,KEY_DIR_0,0+job,5);
							}
							else
							{
								obj_ani_end_set(app,motion_chg_chk(app,chr_idx,1),0+job,5);
							}
							chr_trans_gauge_add(app,app.scr_hensu[269+app.btl_act_que_tbl[0]],1);
							app.btl_pha = 5;
						break;

					case 2://スキル
								app.have_item_list_max = 0;
								// Only skills whose type column [2] is 9 or 10 are kept in
								// bh_item_list.
								use_skill_list_set(app,job_chk,job,1);

								if(app.have_item_list_max != 0)
								{
									have_skill_list_data_get(app,9,10);
									
									if(app.bh_item_list_max != 0)
									{
										app.skillIdxSta = -1;
										app.k_skl_idx = -1;
										j = -1;
										// A while(true) used as a breakable block, checked in
										// priority order. First, the lowest-HP member under
										// KEY_DIR_18 percent: best_heel_skill_get mode 1 if two or
										// more are under the sakusen threshold, otherwise mode 2
										// when more than one member shares its position, else mode
										// 0. Next, members at 0 HP. Then stat_abnormal_chr_get.
										// Then the sakusen HP threshold. Last,
										// skill_all_up_kouka_tag_chk.
										while(true)
										{
											
											n = hp_down_chr_get(app, KEY_DIR_18,-1);
											if(n != -1)
											{
												
												i = sakusen_num_chg_get(app,0,3,chr_idx);

												if(hp_down_chr_get(app, i,0) >= 2)
												{
													j = best_heel_skill_get(app, n, 1,chr_idx);
												}
												if(j == -1)
												{
													j = hp_down_chr_tate_get(app,KEY_DIR_ANA_ALL,n);
													if(j > 1)
													{
														j = best_heel_skill_get(app, n, 2,chr_idx);
													}
													else
													{
														j = -1;
														j = best_heel_skill_get(app, n, 0,chr_idx);
													}
												}
												
												if(j != -1)
												{
													app.Attack_Target = (short)n;
													tang = (short)n;
													break;
												}
											}
											
											// Percent 0 makes the threshold 0 and skips the living
											// check, so only members with 0 HP match. With more
											// than one, a KEY_DIR_15 skill is tried before
											// KEY_DIR_10.
											n = hp_down_chr_get(app, 0,-1);
											if(n != -1)
											{
												if(hp_down_chr_get(app, 0,0) > 1)
												{
													j = have_item_list_idx_get(app,KEY_DIR_15,0);
													if(j != -1)
													{
														app.Attack_Target = (short)n;
														tang = (short)n;
														break;
													}
												}
												if(j == -1)
												{
													j = have_item_list_idx_get(app,KEY_DIR_10,0);
													if(j != -1)
													{
														app.Attack_Target = (short)n;
														tang = (short)n;
														break;
													}
												}
											}
											
											// stat_abnormal_chr_get has already set Attack_Target
											// and app.itemIdx when it returns a value other than
											// -1.
											n = stat_abnormal_chr_get(app,1);
											if(n != -1)
											{
												j = app.itemIdx;
												break;
											}
											
											i = sakusen_num_chg_get(app,0,1,chr_idx);
											
											n = hp_down_chr_get(app, i,-1);
											if(n != -1)
											{
												j = best_heel_skill_get(app, n, 0,chr_idx);
												if(j != -1)
												{ 
													app.Attack_Target = (short)n;
													tang = (short)n;
													break;
												}
											}
											
											n = skill_all_up_kouka_tag_chk(app,0);
											if(n != -1)
											{
												app.Attack_Target = (short)n;
												tang = (short)n;
												j = app.itemIdx;
												break;
											}
											
											break;
										}
										
										// j is a position in have_item_list, not a skill number.
										// The skill is queued only if koudou_ply_chk passes. In
										// combo play nothing is queued, but the type is still
										// kept.
										if(j != -1)
										{
											app.k_skl_idx = app.have_item_list[j];
											app.skillIdxSta = app.have_item_list[j];
											
											if(koudou_ply_chk(app,sakusen_chr_type,app.Attack_Target,chr_idx) != 0)
												{
												if(app.bcombo_ply_flg == false)
												{
													app.selUse = app.Attack_Target;
													btl_target_set(app, app.Attack_Target);

													btl_skill_use_dat_set(app,j,app.Attack_Target);
												}
												
												break;
											}
										}
									}
								}
								// Reached only when no skill was accepted. The type returns to -1
								// so the outer loop falls back.
								app.k_skl_idx = 0;
								app.skillIdxSta = 0;
								sakusen_chr_type = -1;
						break;
						case 1://攻撃
						case 3://自殺
							// Both branches build the same list.
							if(sakusen_chr_type == 1)
							{
								app.have_item_list_max = 0;
								use_skill_list_set(app,job_chk,job,1);
							}
							else
							{
								app.have_item_list_max = 0;
								use_skill_list_set(app,job_chk,job,1);
							}
							
							if(app.have_item_list_max != 0)
							{
								int auto_toppa_turn = 6;
								bool auto_dang = false;
							
									// A roll of 60 percent switches to the type-10-only list and
									// targets the acting character itself. The roll happens
									// outside combo play when brain_action_time has reached 6 or
									// btl_chr_turn is 1, and btl_esc_flg is off. brain_action_time
									// is then reset.
									if(app.bcombo_ply_flg == false && (app.brain_action_time[chr_idx] >= auto_toppa_turn || app.btl_chr_turn[chr_idx] == 1)
									   && app.btl_esc_flg == false
								 && (srnd(app)%100) < 60)
								{
									have_skill_list_data_get_sub(app,sakusen_chr_type,0,chr_idx);
									app.brain_action_time[chr_idx] = 0;
									auto_dang = true;
								}
								else
								{
									have_skill_list_data_get_sub(app,sakusen_chr_type,1,chr_idx);
								}

								if(app.bh_item_list_max != 0)
								{
									app.k_skl_idx = -1;
									app.skillIdxSta = -1;
									// sakusen_num_chg_get gives how many ranked entries to try and
									// each entry's percent chance. When reached, the last list
									// entry is taken without a roll.
									wk = sakusen_num_chg_get(app,0,2,chr_idx);
									for(i=0;i<wk;i++)
									{
										n = sakusen_num_chg_get(app,i,0,chr_idx);
										if(srnd(app)%100 < n || i == app.bh_item_list_max-1)
										{
											app.k_skl_idx = app.have_item_list[(int)app.bh_item_list[i]];
											app.skillIdxSta = app.have_item_list[(int)app.bh_item_list[i]];
										
											// The skill is rejected and the indices are set back
											// to -1 when the target is -1, when koudou_ply_chk
											// fails, or when effect column [8] is KEY_DIR_8 or 92.
											if(app.Attack_Target != -1 && koudou_ply_chk(app,sakusen_chr_type,app.Attack_Target,chr_idx) != 0
											&& skill_data_tbl[app.skillIdxSta][8] != KEY_DIR_8 && skill_data_tbl[app.skillIdxSta][8] != 92)
											{

												if(app.bcombo_ply_flg == false)
												{
													if(auto_dang == false)
													{
														// For a normal attack, selUse holds the enemy's
														// index relative to the first enemy.
														app.selUse = app.Attack_Target-app.btl_ply_max;
													}
													else
													{
														app.Attack_Target = (short)chr_idx;
														app.selUse = (short) chr_idx;
													}
													btl_skill_use_dat_set(app,app.bh_item_list[i],app.Attack_Target);
												}
												break;
											}
											else
											{
												app.k_skl_idx = -1;
												app.skillIdxSta = -1;
											}
										}
									}
									if(app.skillIdxSta != -1)
									{
										break;
									}
								}
								else
								{
									// With no usable attack skill, wt_skl_flg forces the fallback
									// at the end of the loop to type 0, except under
									// scr_hensu[1013+job] values 3 and 9.
									if(app.scr_hensu[1013+job] != 3 &&
									  app.scr_hensu[1013+job] != 9)
									{
										wt_skl_flg = true;
									}

								}
							}
							else
						{
							if(app.scr_hensu[1013+job] != 3 && 
							  app.scr_hensu[1013+job] != 9)
							{
							  wt_skl_flg = true;
							}

						}
							app.k_skl_idx = 0;
							app.skillIdxSta = 0;
							sakusen_chr_type = -1;
						break;
						case 5://アイテム
							app.have_item_list_max = 0;
							btl_item_list_set(app, KEY_DIR_ANA_ALL, 1,KEY_DIR_13);

							app.itemIdx = -1;
							if(app.have_item_list_max != 0)
							{
								// Priority order: lowest HP under KEY_DIR_18 percent, status
								// items, lowest SP under KEY_DIR_ANA_ALL percent, the sakusen HP
								// threshold, then a KEY_DIR_3/4/5 item for a member at 0 HP. The
								// last step is support_item_tag_set, once brain_action_time
								// reaches 2, or 4 while btl_esc_flg is set.
								while(true)
								{
									n = hp_down_chr_get(app, KEY_DIR_18,-1);
									if(n != -1)
									{
										app.itemIdx = best_heel_item_get(app, n, 0);
										if(app.itemIdx != -1)
										{
											app.Attack_Target = (short)n;
											tang = (short)n;
											break;
										}
									}
								
									n = stat_abnormal_chr_get(app,0);
									if(n != -1)
									{
										break;
									}
									
									n = sp_down_chr_get(app, KEY_DIR_ANA_ALL,-1);
									if(n != -1)
									{
										app.itemIdx = best_heel_item_get(app, n, 1);
										if(app.itemIdx != -1)
										{
											app.Attack_Target = (short)n;
											tang = (short)n;
											break;
										}
									}

									i = sakusen_num_chg_get(app,0,1,chr_idx);
									n = hp_down_chr_get(app, i,-1);
									if(n != -1)
									{
										app.itemIdx = best_heel_item_get(app, n, 0);
										if(app.itemIdx != -1)
										{
											app.Attack_Target = (short)n;
											tang = (short)n;
											break;
										}
									}
									n = hp_down_chr_get(app, 0,-1);
									if(n != -1)
									{
										app.itemIdx = have_item_list_idx_get(app,KEY_DIR_3,1);
										if(app.itemIdx == -1)
										{
											app.itemIdx = have_item_list_idx_get(app,KEY_DIR_4,1);
										}
										if(app.itemIdx == -1)
										{
											app.itemIdx = have_item_list_idx_get(app,KEY_DIR_5,1);
										}
										if(app.itemIdx != -1)
										{
											app.Attack_Target = (short)n;
											tang = (short)n;
											break;
										}
									}
									int atk_esc_turn = 4;
									if(app.btl_esc_flg == false)
									{
										atk_esc_turn = 2;
									}
									if(app.brain_action_time[chr_idx] >= atk_esc_turn)
									{
										app.itemIdx = support_item_tag_set(app);
										if(app.itemIdx != -1)
										{
											tang = app.Attack_Target;
											break;
										}
									}
									if(app.itemIdx == -1)
									{
										break;
									}
								}

								if(app.itemIdx != -1)
								{
									app.selUse = app.Attack_Target;
									btl_target_set(app, app.Attack_Target);

									btl_item_use_dat_set(app,app.itemIdx,1,app.Attack_Target);
									
								// The voice comes from row 8 of btl_voi_start_tbl when the user
								// targets itself with an item whose effect column [1] is 0,
								// otherwise from row 2. The voice number is KEY_DIR_28 plus the
								// job's start entry plus a random offset below its count entry.
								if(app.Attack_Target == app.btl_act_que_tbl[0] && item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] == 0)
								{
									voice_req(KEY_DIR_28+btl_voi_start_tbl[8,app.scr_hensu[269+app.btl_act_que_tbl[0]]*2]+srnd(app)%btl_voi_start_tbl[8,app.scr_hensu[269+app.btl_act_que_tbl[0]]*2+1]);
								}
								else
								{
									voice_req(KEY_DIR_28+btl_voi_start_tbl[2,app.scr_hensu[269+app.btl_act_que_tbl[0]]*2]+srnd(app)%btl_voi_start_tbl[2,app.scr_hensu[269+app.btl_act_que_tbl[0]]*2+1]);
								}

									app.itemIdxKeep = app.itemIdx;
									
									break;
								}
							}
							sakusen_chr_type = -1;
						
						break;
				}
				#endregion

                // A kept type ends the loop. Otherwise the target is restored, because handlers
                // such as stat_abnormal_chr_get overwrite Attack_Target.
                if (sakusen_chr_type != -1)
				{
					tang = app.Attack_Target;
					break;
				}
				else
				{
					app.Attack_Target = tang;
				}
				if(app.bcombo_ply_flg == false )
				{
					// The fallback type is 0 on a 90 percent roll or when wt_skl_flg is set.
					// Otherwise two small rolls may give 6. A sakusen_num_chg_get(6,4) of 2 adds a
					// further chance of 6. If the type stays -1, the next pass draws again.
					if(srnd(app)%100 < 90 || wt_skl_flg == true)
					{
						sakusen_chr_type = 0;
					}
					else if(srnd(app)%100 < 5 && srnd(app)%100 < KEY_DIR_ANA_ALL)
					{
						sakusen_chr_type = 6;
					}
					if(sakusen_num_chg_get(app,6,4,chr_idx) == 2)
					{
						i = sakusen_num_chg_get(app,0,5,chr_idx);
						if(srnd(app)%100 < i)
						{
							sakusen_chr_type = 6;
						}
					}
				}
			}			
		}
		// The counters are updated only outside combo play. brain_action_time counts consecutive
		// turns that were neither type 0 nor type 6, and the item and attack-skill handlers read
		// it.
		if(app.bcombo_ply_flg == false && sakusen_chr_type != 0 && sakusen_chr_type != 6)
		{
			app.brain_action_time[chr_idx] ++;
		}
		if(app.bcombo_ply_flg == false &&(app.scr_hensu[1013+job] == 0 || app.scr_hensu[1013+job] == 6))
		{
			if(sakusen_chr_type != app.job_brain_tbl[job,1])
			{
				app.auto_brain_hosei_chk[chr_idx] ++;
			}
		}
		// The gauge drops by 1 unless the turn used an item or type 6.
		if(sakusen_chr_type != 5 && sakusen_chr_type != 6)
		{
			chr_trans_gauge_add(app, app.scr_hensu[269+chr_idx],-1);
		}
	}
	
	/// <summary>
	/// Gives the value that bh_item_list_sort ranks by. The multiplier comes from skl_atk_num_get
	/// only for column [2] equal to 1 or column [3] in 13, 11, 8 or 6. Effect 114 totals
	/// dam_dankai_tbl. Otherwise the value is column [7] times the multiplier, with per-effect
	/// changes.
	/// </summary>
	int skl_pw_data_get(GameLib app,int skl_no, int chr_idx, int mode)
	{
		int skl_pw = 1;
		int i;
		
		if(skill_data_tbl[skl_no][2] == 1 || skill_data_tbl[skl_no][3] == 13
		   || skill_data_tbl[skl_no][3] == 11 || skill_data_tbl[skl_no][3] == 8   || skill_data_tbl[skl_no][3] == 6)
		   {
			skl_pw = skl_atk_num_get(app,
									skl_no,
										app.btl_chr_hp_write[chr_idx],
										app.btl_chr_sp_write[chr_idx],
										mode);
		   }
		
		int res = 0;
		if(skill_data_tbl[skl_no][8] == 114)
		{
			for(i=0;i<dam_dankai_tbl.Length;i++)
			{
				res += dam_dankai_tbl[i];
			}
		}
		else
		{
			res = skill_data_tbl[skl_no][7]*skl_pw;
			if(skill_data_tbl[skl_no][8] == 112)
			{
				if(mode == 2)
				{
				res += skill_data_tbl[skl_no][13];

				}
				}
			else if(skill_data_tbl[skl_no][8] == 143)
			{
				if(mode == 2)
				{
					res = skill_data_tbl[skl_no][11];
				}
			}
			else if(skill_data_tbl[skl_no][8] == 40)
			{
				// Widened to long so value times current HP cannot overflow. For example, 200 with
				// 300 of 600 HP gives 100.
				long lng = res;
				lng = lng* app.btl_chr_hp_write[chr_idx]/app.btl_chr_hp_max[chr_idx];
				res = (int)lng;
			}
		}
		return res;
	}
	
	/// <summary>
	/// Sorts in place, strongest first. Each slot i is compared with every later slot, swapping
	/// whenever the later one is stronger and carrying the new power forward. Power is recomputed
	/// for every comparison.
	/// </summary>
	void bh_item_list_sort(GameLib app, int chr_idx)
	{
		for(int i =0;i < app.bh_item_list_max-1;i++)
		{
			int r = 0;
			int r_pw = skl_pw_data_get(app,app.have_item_list[app.bh_item_list[i]],chr_idx,0);
			
			for(r=i+1;r<app.bh_item_list_max;r++)
			{
				
				int t = skl_pw_data_get(app,app.have_item_list[app.bh_item_list[r]],chr_idx,0);
				if(r_pw < t)
				{
					int tt = app.bh_item_list[i];
					app.bh_item_list[i] = app.bh_item_list[r];
					app.bh_item_list[r] = (short)tt;
					r_pw = t;
				}
			}
		}
	}
	
	void have_skill_list_data_get_sub(GameLib app,int koudou,int mode,int chr_idx)
	{
		if(mode == 0)
		{
			have_skill_list_data_get(app,10,10);
		}
		else if(mode == 1)
		{
			have_skill_list_data_get(app,0,7);
			bh_item_list_sort(app,chr_idx);
		}
	}
	
	/// <summary>
	/// Stores positions in have_item_list, not skill numbers, for entries whose type column [2]
	/// lies in the inclusive range. The list is walked from last to first, so matches land in
	/// reverse order. have_item_list_max must already be set.
	/// </summary>
	void have_skill_list_data_get(GameLib app,int type_min,int type_max)
	{
		app.bh_item_list_max = 0;
		for(int i =app.have_item_list_max-1;i >= 0;i--)
		{
			if(skill_data_tbl[app.have_item_list[i]][2] >= type_min && skill_data_tbl[app.have_item_list[i]][2] <= type_max)
			{
				app.bh_item_list[app.bh_item_list_max++] = (short)i;
			}
		}
	}
	
	int btl_skl_sp_get(GameLib app,int skl_no)
	{
		return skill_data_tbl[skl_no][0];
	}
	
	/// <summary>
	/// Returns 0 for type -1. For types 1-3 it also returns 0 when the actor's SP is below the
	/// skill cost in column 0 (outside combo play), when skill_kouka_tag_chk objects to the target,
	/// or when the skill's effect or column [3] is in the excluded set. Other types pass. Callers
	/// set k_skl_idx and skillIdxSta to the same skill first.
	/// </summary>
	int koudou_ply_chk(GameLib app, int koudou, int tag, int chr_idx)
	{
		int rc = 1;
		if(koudou == -1)
		{
			return 0;
		}
		
		if(koudou == 1 || koudou == 2 || koudou == 3)
		{
			int sp = btl_skl_sp_get(app,app.k_skl_idx);
			if(app.btl_chr_sp_write[app.btl_act_que_tbl[0]] < sp
			   && app.bcombo_ply_flg == false)
			{
				rc = 0;
			}
			if(skill_kouka_tag_chk(app,app.skillIdxSta,tag,chr_idx)	!= 0)
			{
				rc = 0;
			}
			
			if(skill_data_tbl[app.skillIdxSta][8] == 224 || skill_data_tbl[app.skillIdxSta][8] == 36
			|| skill_data_tbl[app.skillIdxSta][8] == 166 || skill_data_tbl[app.skillIdxSta][8] == 33
			|| skill_data_tbl[app.skillIdxSta][8] == 94 || skill_data_tbl[app.skillIdxSta][8] == 177
			|| skill_data_tbl[app.skillIdxSta][8] == 202 || skill_data_tbl[app.skillIdxSta][8] == 83
			|| skill_data_tbl[app.skillIdxSta][8] == 99 || skill_data_tbl[app.skillIdxSta][8] == 117
			|| skill_data_tbl[app.skillIdxSta][8] == 159 || skill_data_tbl[app.skillIdxSta][8] == 38
			|| skill_data_tbl[app.skillIdxSta][8] == 84 || skill_data_tbl[app.skillIdxSta][8] == 37
			|| skill_data_tbl[app.skillIdxSta][8] == 149 || skill_data_tbl[app.skillIdxSta][8] == 79
			|| skill_data_tbl[app.skillIdxSta][3] == 14 || skill_data_tbl[app.skillIdxSta][3] == 15
			|| skill_data_tbl[app.skillIdxSta][3] == 146)
			{
				rc = 0;
			}

		}
		return rc;
	}
	
	/// <summary>
	/// Counts party members in the same btl_chr_pos as idx whose HP is at or under percent of max.
	/// With max 400 and 50 percent, the threshold is 200. Members at 0 HP count only when percent
	/// is 0.
	/// </summary>
	int hp_down_chr_tate_get(GameLib app, int percent, int idx)
	{
		int i=0, n;
		for(int r =0;r < app.btl_ply_max;r++)
		{
			if(app.btl_chr_pos[idx] == app.btl_chr_pos[r])
			{
				n = app.btl_chr_hp_max[r]*percent/100;
				if(n >= app.btl_chr_hp_write[r])
				{
					if(app.btl_chr_hp_write[r] != 0 || percent == 0 )
					{
						i ++;
					}
				}
			}
		}
		return i;
	}
	
	/// <summary>
	/// dat 0 counts the members at or under the threshold. dat -1 returns the lowest-HP-percent
	/// member, with ties keeping the earlier index and full HP never chosen. A positive dat checks
	/// member dat-1. Members with bit 65536 in btl_chr_flg3 are skipped. Each mode counts 0 HP only
	/// when percent is 0.
	/// </summary>
	int hp_down_chr_get(GameLib app, int percent, int dat)
	{
		int i;
		int hpw;
		int per = 100;
		int hp_keep;
		int ans = -1;
		if(dat == 0)
		{
			ans = 0;
			
			for(i=0;i<app.btl_ply_max;i++)
			{
				
				hpw = app.btl_chr_hp_max[i]*percent/100;
				if(hpw >= app.btl_chr_hp_write[i])
				{
					if(app.btl_chr_hp_write[i] != 0 || percent == 0 )
					{
						if((app.btl_chr_flg3[i] & 65536) == 0)
						{
							ans ++;
						}
					}
				}
			}
		}
		else if(dat == -1)
		{
			for(i=0;i<app.btl_ply_max;i++)
			{
				hpw = app.btl_chr_hp_max[i]*percent/100;
				hp_keep = app.btl_chr_hp_write[i]*100/app.btl_chr_hp_max[i];
				if(hpw >= app.btl_chr_hp_write[i] && hp_keep < per)
				{
					if(app.btl_chr_hp_write[i] != 0 || percent == 0 )
					{
						if((app.btl_chr_flg3[i] & 65536) == 0)
						{
							ans = i;
							per = hp_keep;
						}
					}
				}
			}
		}
		else
		{
			hpw = app.btl_chr_hp_max[dat-1]*percent/100;
			
			if(hpw >= app.btl_chr_hp_write[dat-1])
			{
				if(app.btl_chr_hp_write[dat-1] != 0 || percent == 0 )
				{
					if((app.btl_chr_flg3[dat-1] & 65536) == 0)
					{
						ans = dat-1;
                    }
				}
			}
		}
		
		return ans;
	}
	
	/// <summary>
	/// Same modes as hp_down_chr_get, measured on SP, with no 0-SP or flag exclusions.
	/// </summary>
	int sp_down_chr_get(GameLib app, int percent, int dat)
	{
		int i;
		int hpw;
		int per = 100;
		int hp_keep;
		int ans = -1;
		if(dat == 0)
		{
			ans = 0;
			
			for(i=0;i<app.btl_ply_max;i++)
			{
				
				hpw = app.btl_chr_sp_max[i]*percent/100;
			
				if(hpw >= app.btl_chr_sp_write[i])
				{
					ans ++;
				}
			}
		}
		else if(dat == -1)
		{
			for(i=0;i<app.btl_ply_max;i++)
			{
				hpw = app.btl_chr_sp_max[i]*percent/100;
				hp_keep = app.btl_chr_sp_write[i]*100/app.btl_chr_sp_max[i];
				
				if(hpw >= app.btl_chr_sp_write[i] && hp_keep < per)
				{
					ans = i;
					per = hp_keep;
				}
			}
		}
		else
		{
			hpw = app.btl_chr_sp_max[dat-1]*percent/100;
			if(hpw >= app.btl_chr_sp_write[dat-1])
			{
				ans = dat-1;
			}
		}
		
		return ans;
	}
	
	/// <summary>
	/// Resets Attack_Target to -1 and goes on only if the mode's item (mode 0: KEY_DIR_6 or
	/// KEY_DIR_7) or skill (mode 1: KEY_DIR_11) is held and a member has bit 33554432 in
	/// btl_chr_flg2.
	/// </summary>
	int stat_abnormal_chr_get(GameLib app, int mode)
	{
		int n;
		
		int ans = -1;

		int item_idx = -1;
		int HEAL_TBL_MAX = ijyou_tbl.Length;
		app.Attack_Target = -1;
		if(mode == 0)
		{
			item_idx = have_item_list_idx_get(app,KEY_DIR_6,1);
			if(item_idx == -1)
			{
				item_idx = have_item_list_idx_get(app,KEY_DIR_7,1);
			}
		}
		else
		{
			item_idx = have_item_list_idx_get(app,KEY_DIR_11,0);
		}
		
		if(item_idx != -1)
		{
			for(int i=0;i<app.btl_ply_max;i++)
			{
				if((app.btl_chr_flg2[i] & 33554432) != 0)
				{
					app.Attack_Target = (short)i;
					break;
				}
			}
		}
		
		if(app.Attack_Target != -1)
		{
			for(n=0;n<HEAL_TBL_MAX;n++)
			{
				if(mode == 0)
				{
					item_idx = have_item_list_idx_get(app,heel_item_tbl[n],1);
					if(item_idx != -1)
					{
						for(int i =0;i < app.btl_ply_max;i++)
						{
							if((app.btl_chr_stat[i]&ijyou_tbl[n]) != 0)
							{
								app.Attack_Target = (short)i;
								break;
							}
						}
					}
				}
				else
				{
					item_idx = have_item_list_idx_get(app,heel_skill_tbl[n],0);
					if(item_idx != -1)
					{
						for(int i =0;i < app.btl_ply_max;i++)
						{
							if((app.btl_chr_stat[i]&ijyou_tbl[n]) != 0)
							{
								app.Attack_Target = (short)i;
								break;
							}
						}
					}
				}

				// Records the current table entry's index in itemIdx. If the KEY_DIR_7 item or
				// KEY_DIR_11 skill is held and the target also has any later status bit from
				// ijyou_tbl, that index replaces it. Returns 1; otherwise the result stays -1.
				if(app.Attack_Target != -1)
				{
					ans = 1;
					app.itemIdx = item_idx;
					
					if(mode == 0)
					{
						item_idx = have_item_list_idx_get(app,KEY_DIR_7,1);
					}
					else
					{
						item_idx = have_item_list_idx_get(app,KEY_DIR_11,0);
					}
					if(item_idx != -1)
					{
						for(int i =n+1;i < HEAL_TBL_MAX;i++)
						{
							if((app.btl_chr_stat[app.Attack_Target]&ijyou_tbl[i]) != 0)
							{
								app.itemIdx = item_idx;
								break;
							}
						}
					}
					break;
				}
			}
		}
		return ans;
	}
}
