/*
 * Battle helpers that share all their state through the GameLib instance passed in: status and
 * bonus clearing, counter and follow-up attack setup, building the target table, shifting enemy
 * rows, drawing the target label, a one-slot delayed sound request, and splitting and drawing
 * numbers digit by digit. The target table is filled by btl_target_set, directly or through
 * skl_target_set, which only writes into slots holding -1, so btl_target_reset must clear it
 * before a new selection. snd_req_set only stores a request; snd_req_chk has to be called
 * repeatedly to count the wait down and play it. btl_tuigeki_chk starts a counter attack or a
 * follow-up attack by changing the battle phase, the targets and the timers, then hands off to
 * nor_atk_act_set.
 */
using UnityEngine;

public partial class gameSystem  {

	/// <summary>
	/// Clears the bits of flg from btl_chr_stat (mode 1 of btl_stat_flg_set clears), then resets
	/// the counters and stat bonuses tied to whichever of those bits were set, so one call can
	/// reset several statuses at once.
	/// </summary>
	private void btl_statu_reset( GameLib app, int idx, int flg ){
	
		btl_stat_flg_set( app, idx, flg, 1 );
		// Each matching bit calls stat_counter_set with its own slot (1, 2, 4, 6 and 5 in turn)
		// and zero arguments.
		if( ((flg & gameSystem.SYS_KEY_BUTTON_OFF ) != 0 ) ) {
	     	stat_counter_set( app, idx, 1, 0, 0 );
		}
		if( ((flg & gameSystem.SYS_KEY_BUTTON_MOVE_END ) != 0 ) ) {
	     	stat_counter_set( app, idx, 2, 0, 0 );
		}
		if( ((flg & 2048 ) != 0 ) ) {
	     	stat_counter_set( app, idx, 4, 0, 0 );
		}
		if( ((flg & 4096 ) != 0 ) ) {
	     	stat_counter_set( app, idx, 6, 0, 0 );
		}
		if( ((flg & 8192 ) != 0 ) ) {
	     	stat_counter_set( app, idx, 5, 0, 0 );
		}

		if( ((flg & gameSystem.KEY_DIR_5 ) != 0 ) ) {
			app.btl_chr_add_agl[idx]=0;
		}
		if( ((flg & gameSystem.KEY_DIR_22 ) != 0 ) ) {
			app.btl_chr_add_str[idx]=0;
		}
		// 68 is bits 4 and 64 and 136 is bits 8 and 128, so either bit alone zeroes the bonus.
		if( ((flg & 68) != 0 ) ) {
			app.btl_chr_add_def[idx]=0;
		}
		if( ((flg & 136) != 0 ) ) {
			app.btl_chr_add_mnd[idx]=0;
		}

	}

	/// <summary>
	/// Runs after a hit on idx. If idx survives and carries one of the tested flags, idx counters
	/// the acting character (btl_act_que_tbl[0]) and the method returns. Otherwise, if idx is down
	/// or has flag 131072 set, a random roll may give the actor a follow-up attack on a new target.
	/// </summary>
	private void btl_tuigeki_chk( GameLib app, int idx ){

        int wp_type, tsrnd;
        int i;

		if( app.btl_chr_hp[idx]>0 && (app.other_flg & gameSystem.KEY_DIR_4 )==0 ){
            if (((app.btl_chr_flg[idx] & 134219776) != 0) || (app.btl_chr_stat[idx] & 16384) != 0
                || (app.btl_chr_flg[idx] & 1048576) != 0 || (app.btl_chr_flg3[idx] & gameSystem.SYS_KEY_BUTTON_ON) != 0){
				// Bit 8 of other_flg is set below and cleared only by the follow-up path, so at
				// most one counter starts until that path runs.
				if( (app.other_flg & 8)==0 && app.btl_chr_vector[idx]==0 && (app.btl_chr_stat[idx] & 3328)==0 ){
					app.skl_combo_draw_num_sub=app.skl_combo_draw_num=app.skl_combo_num=0;
					app.btl_pha=4;
					app.other_flg |= 8;


					// keep_Target is read by the follow-up path below, which retargets to it and
					// then resets it to -1.
					app.keep_Target = app.Attack_Target;
					app.btl_act_chr_idx = app.Attack_Target;

					app.btl_com_dat=1;
					app.moji_time=6;
                    
                    // Equipment range picks who the counter hits: mode 0 hits enemies in the
                    // actor's column ((area-4)%3), mode 1 hits every enemy passing zen_tag_chk,
                    // mode 2 hits enemies sharing the actor's btl_chr_pos, and otherwise only the
                    // actor is hit. Each hit result is stored in nor_atk_hit_flg.
                    if( atk_hani_chg_soubi_chk( app, idx, 0 )!=0 ){
                        for( i=app.btl_ply_max;i<app.btl_chr_max;i++ ){
      	                    app.nor_atk_hit_flg[i]=false;
                            if( ((app.btl_chr_area[ app.btl_act_que_tbl[0] ])-4 )% 3 == ((app.btl_chr_area[i] ) -4)%3 ){
                                if( zen_tag_chk( app, i )!=0 ){
	      	                        atk_hit_chk( app, idx, i, 1 );
	      	                        app.nor_atk_hit_flg[i]=app.attack_hit_flg;
				                }
                            }
                        }
                    } else if( atk_hani_chg_soubi_chk( app, idx, 1 )!=0 ){
                        for( i=app.btl_ply_max;i<app.btl_chr_max;i++ ){
                            app.nor_atk_hit_flg[i]=false;
      	                    if( zen_tag_chk( app, i )!=0 ){
			                    atk_hit_chk( app, idx, i, 1 );
			                    app.nor_atk_hit_flg[i]=app.attack_hit_flg;
		                    }
                        }
	                } else if( atk_hani_chg_soubi_chk( app, idx, 2 )!=0 ){
	                    for( i=app.btl_ply_max;i<app.btl_chr_max;i++ ){
                            app.nor_atk_hit_flg[i]=false;
                            if( app.btl_chr_pos[i]==app.btl_chr_pos[app.btl_act_que_tbl[0]] ){
      		                    if( zen_tag_chk( app, i )!=0 ){
		      		                atk_hit_chk( app, idx, i, 1 );
		      		                app.nor_atk_hit_flg[i]=app.attack_hit_flg;
		                            }
                            }
                        }
                    } else {
		                atk_hit_chk( app, idx, app.btl_act_que_tbl[0], 1 );
		                app.nor_atk_hit_flg[app.btl_act_que_tbl[0]]=app.attack_hit_flg;
                    }


					// Normal timing is 8 animation frames and a wait of 10. Auto battle keeps a
					// start time of 8 but cuts the frames to 4 and the wait to 0.
					app.startbtlaniTime=app.btlaniTime= 8;
					app.atk_btl_wait=10;
					

					if(app.btl_auto_flg){
		              app.startbtlaniTime=8;
		              app.btlaniTime=4;
		              app.atk_btl_wait=0;
		            }

					
					// A player counter sets bit 2 on the counterer. An enemy counter clears bit 2
					// on the actor instead and uses btlemyTime.
					if( idx<app.btl_ply_max ){
						app.btl_chr_flg[idx] |= 2;
						app.btl_effect = gameSystem.KEY_DIR_1;
                        if( atk_hani_chg_soubi_chk( app, idx, -1 )!=0 ){
                            for( i=app.btl_ply_max;i<app.btl_chr_max;i++ ){
						        app.battle_efe_idx=(short)btl_nor_atk_efe_set( app, idx, i+1 );
                            }
                        } else {
						    app.battle_efe_idx=(short)btl_nor_atk_efe_set( app, idx, app.btl_act_que_tbl[0]+1 );
                        }
						app.btl_keep_sp=app.btl_chr_sp_write[idx];

                        if (japan)
                        {
                            btl_msg_log_set(app, string.Format("{0}の", get_chr_name(app, app.scr_hensu[269 + idx])), "カウンター！", gameSystem.KEY_DIR_8);
                        }
                        else
                        {
                            btl_msg_log_set(app, string.Format("{0} ", get_chr_name(app, app.scr_hensu[269 + idx])), "countered!", gameSystem.KEY_DIR_8);
                        }


                        i = app.scr_hensu[269 + idx];
                        // Voice number is KEY_DIR_28 plus a start offset from row 1 of
                        // btl_voi_start_tbl, plus a random value below the count stored next to
                        // that offset.
                        voice_req(gameSystem.KEY_DIR_28 + btl_voi_start_tbl[1, (i) * 2] + srnd(app) % btl_voi_start_tbl[1, (i) * 2 + 1]);
						
						app.act_chr_idx=(short)idx;
						app.non_pos_reset_flg = false;					
					} else {
						app.btl_effect = gameSystem.KEY_DIR_8;
						app.btl_chr_flg[app.btl_act_que_tbl[0]] &= ~2;
						
						app.btlemyTime=4;

						if(app.btl_auto_flg){
						    app.btlemyTime=2;
						}

						app.battle_efe_idx=(short)btl_nor_atk_efe_set( app, idx, app.btl_act_que_tbl[0]+1 );
						
						if (japan)
						{
							btl_msg_log_set(app, string.Format("{0}の", emy_name_get(app, idx)), "カウンター！", gameSystem.KEY_DIR_8);
						}
						else
						{
                            btl_msg_log_set(app, string.Format("{0} ", emy_name_get(app, idx)), "countered!", gameSystem.KEY_DIR_8);
						}

						// A boss voice plays only when a boss voice is active and the enemy number
						// maps to a table entry (not -1).
						if( app.btl_voi_boss_idx!=-1 ){
							tsrnd = boss_voi_tbl_idx_get( app.btl_emy_no[(idx)-app.btl_ply_max] );
							if( tsrnd!=-1 ){
								voice_req(  gameSystem.KEY_DIR_28 + btl_voi_start_tbl[1,(tsrnd)*2] + srnd(app)%btl_voi_start_tbl[1,(tsrnd)*2+1] );
							}
						}
						app.act_chr_idx=(short)idx;
					}

                    nor_atk_act_set( app, idx, 0 );
 
					// Records who countered.
					app.btl_counter_use_idx = (short)idx;
					return;
				}
			} 
		}
		if( (app.btl_chr_hp[idx]<=0)||(app.btl_chr_flg[idx] & 131072 )!=0 ){
			if( (app.other_flg & gameSystem.KEY_DIR_SHARP )==0 ){
				// datk_rand_get gives a percent chance. For a value of 30, the follow-up happens
				// when srnd%100 falls in 0 to 29.
				if( srnd(app)%100<datk_rand_get( app, app.btl_act_que_tbl[0] ) ){
					// Counts living enemies. An open kibako is not counted, and with no other
					// enemy left no follow-up is set up.
					wp_type=living_chr_get( app, 1 );
					if( app.kibako_open_flg ){
						wp_type--;
					}
					if( wp_type!=0 ){
                        

						// Clears per-character damage, overkill and renkei data before
						// btl_attack_dat_set builds the new attack.
						for (i = 0; i < app.btl_chr_max; i++)
						{
							app.dam_keep_tbl[i] = 0;
							app.over_kill_num[i] = 0;

                            app.renkei_atk_chr_idx[i] = 0;

						}
					
	                    btl_attack_dat_set(app);
						


						app.other_flg |= gameSystem.KEY_DIR_20;

                        // Clearing bit 8 lets a counter start again on the next hit.
                        app.other_flg &= ~8;

						app.atk_tuigeki_flg=false;
						if( app.keep_Target != -1 ){
							idx = app.keep_Target;
						}

						app.atk_btl_wait=0;
						app.damage_wait=0;
						app.keep_Target=-1;

						i=idx;

						// If the chosen target is down or flagged, fast_tag_set picks a new one on
						// the same side, and selUse (offset by btl_ply_max for enemies) becomes
						// the target.
						if( (app.btl_chr_hp[idx]<=0)||(app.btl_chr_flg[idx] & 131072 )!=0 ){
							if( idx<app.btl_ply_max ){
								fast_tag_set( app, 0 );
								app.Attack_Target=(short)app.selUse;
							} else {
								fast_tag_set( app, 1 );
								app.Attack_Target=(short)(app.selUse+app.btl_ply_max);
							}
						}

						app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 2;

						// nor_atk_tag_set may still change the target before the actor's normal
						// attack is set up.
						app.Attack_Target = (short)nor_atk_tag_set( app, app.btl_act_que_tbl[0], app.Attack_Target );

                        nor_atk_act_set(app, app.btl_act_que_tbl[0], 0);
                    }
				}
			}
		}
	}			
	/// <summary>
	/// Adds idx to the first free (-1) slot of the 180-slot target table and returns the index
	/// actually stored, which may differ from idx when reflection applies. If no slot is free,
	/// nothing is stored.
	/// </summary>
	private short btl_target_set( GameLib app, int idx ){
		int i;
		bool r_flg=false;

		// Marks emy_attack_flg when a player actor targets an enemy. btl_target_reset keeps that
		// mark while the phase is 5.
		if( idx>=app.btl_ply_max ){
			if( app.btl_act_que_tbl[0]<app.btl_ply_max )
				app.emy_attack_flg=true;
		}

		for( i=0;i<180;i++ ){
			if( app.btl_tag_set_tbl[i]==-1 ){
				// Outside phases 6, 7 and KEY_DIR_10, a target other than the actor that passes
				// reflect_chk sends the effect back to the actor: the original target gets a
				// reflect draw time of 3 and reflect_cnt grows by 5.
				if( app.btl_pha!=7 && app.btl_pha!=6 && app.btl_pha!=gameSystem.KEY_DIR_10 ){
					if( idx!=app.btl_act_que_tbl[0] ){
						if( reflect_chk( app, idx )!=0 ){
							app.btl_ref_draw_time[idx] = 3;
							app.reflect_cnt+=5;
							r_flg=true;
							idx=app.btl_act_que_tbl[0];
						}
					}
				}

				app.btl_tag_set_tbl[i]=(short)idx;
				// tag_set_idx_max becomes one past the highest slot used, so filling slots 0 to 2
				// leaves 3.
				if( app.tag_set_idx_max<i+1 ){
					app.tag_set_idx_max=(short)(i+1);
				}
				// top_tag_idx follows the stored target with the lowest column ((area-4)%3). Ties
				// keep the earlier one.
				if( app.top_tag_idx==-1 || ((app.btl_chr_area[idx])-4) %3 < ((app.btl_chr_area[app.top_tag_idx])-4)%3 ){
					app.top_tag_idx=(sbyte)idx;
				}
				break;
			}
		}

		return (short)idx;
	}
	/// <summary>
	/// Must run before a new target selection, because btl_target_set only writes into slots
	/// holding -1.
	/// </summary>
	private void btl_target_reset( GameLib app ){
		app.reflect_cnt=0;
		app.reflect_cnt_keep=0;
		if( app.btl_pha!=5 ){
			app.emy_attack_flg=false;
		}
		for( int i=0;i<180;i++ ){
			app.btl_tag_set_tbl[i]=-1;
		}
		app.tag_set_idx_max=0;
		app.top_tag_idx=-1;
	}

	/// <summary>
	/// Fills the target table for a skill or attack aimed at idx with range tag. c2 and c3 bound
	/// the side of idx: players are 0 to btl_ply_max, enemies are btl_ply_max to btl_chr_max.
	/// </summary>
	private void skl_target_set( GameLib app, int idx, int tag ){
		int i;
		int c=0;
		int c2=0;
		int c3=app.btl_ply_max;
		if( idx >= app.btl_ply_max ){
			c2 = app.btl_ply_max;
			c3=app.btl_chr_max;
		}
		// When a player makes a normal attack (btl_com_dat 1), the passed tag is ignored and
		// equipment range decides it: 7, 12, 10 or single target 0.
		if( app.btl_com_dat==1 && app.btl_act_que_tbl[0]<app.btl_ply_max ){
			tag=0;
			if( atk_hani_chg_soubi_chk( app, app.btl_act_que_tbl[0], 0 )!=0 ){
				tag=7;
			} else if( atk_hani_chg_soubi_chk( app, app.btl_act_que_tbl[0], 1 )!=0 ){
				tag=12;
			} else if( atk_hani_chg_soubi_chk( app, app.btl_act_que_tbl[0], 2 )!=0 ){
				tag=10;
			}
		}
		// Branches are tested in order, so tags 14 and 15 never reach the KEY_DIR_0 test, and any
		// tag at or above KEY_DIR_0 never reaches the row, column or front tests below.
		if( tag==0 || tag==2 || tag==5 || tag==1 ){
			btl_target_set( app, idx );
		} else if( tag==14 || tag==15 ){
			// Tags 14 and 15 take every character on both sides that passes zen_tag_chk.
			for( i=0;i<app.btl_chr_max;i++ ){
				if( zen_tag_chk( app, i )!=0 ){
					btl_target_set( app, i );
				}
			}
		} else if( tag>=KEY_DIR_0 ){
			// When the skill's field 2 is 9 or more, the range is set to the side of idx.
			if( skill_data_tbl[app.skillIdxSta][2] >=9 ){	//2011/01/17
				if( idx < app.btl_ply_max ){
					c2=0;
					c3=app.btl_ply_max;
				} else {
					c2=app.btl_ply_max;
					c3=app.btl_chr_max;
				}
            }
            for (i = c2; i < c3; i++)
            {
                if (zen_tag_chk(app, i) != 0)
                {
                    btl_target_set(app, i);
                }
            }
		} else if( tag==10 || tag==11 ){
			for( i=c2;i<c3;i++ )
			{
				// Row targets share idx's btl_chr_pos or have size 4 or 2. They must be alive,
				// have none of the bits in 17301504 and not be the open kibako.
				if( app.btl_chr_pos[idx]==app.btl_chr_pos[i] || app.btl_chr_size[i] == 4 || app.btl_chr_size[i] == 2 ){
					if( app.btl_chr_hp[i]>0 && (app.btl_chr_flg[i] & 17301504 )==0 ){
						if( !(app.kibako_open_flg && app.kibako_idx==i) ){
							btl_target_set( app, i );
						}
					}
				}
			}
		} else if( tag==7 || tag==8 ){
			// A column attack on a player only targets that player.
			if( idx<app.btl_ply_max ){
				btl_target_set( app, idx );
			} else if( tag==7 || tag==8 ){
				for( i=c2;i<c3;i++ ){
					// Column match, or the column just left of idx for size-3 characters. Example:
					// idx in area 6 gives c=2, so an enemy in area 6 qualifies, and so does a
					// size-3 enemy in area 5 (column 1).
					c=(app.btl_chr_area[idx]-4)%3;
        			if( c==(app.btl_chr_area[i]-4)%3 ||
						(c!=0 && (c-1)==(app.btl_chr_area[i]-4)%3 && app.btl_chr_size[i]==3 ) ){
						if( app.btl_chr_hp[i]>0 && (app.btl_chr_flg[i] & 17301504 )==0 ){
							if( !(app.kibako_open_flg && app.kibako_idx==i) ){
								btl_target_set( app, i );
							}
						}
					}
				}
			}
		} else if( tag==4 || tag==6 ){
			for( i=c2;i<c3;i++ ){
				// Front targets have btl_chr_pos 0 or size 4, 6 or 2, and pass the same alive,
				// flag and kibako checks.
				if( app.btl_chr_pos[i]==0 || app.btl_chr_size[i]==4 || app.btl_chr_size[i] == 6 || app.btl_chr_size[i] == 2 ){
					if( app.btl_chr_hp[i]>0 && (app.btl_chr_flg[i] & 17301504 )==0 ){
						if( !(app.kibako_open_flg && app.kibako_idx==i) ){
							btl_target_set( app, i );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Mode 0 sets the bits of flg, and for an enemy also restarts its status icon timer at 40. Any
	/// other mode clears them.
	/// </summary>
	private void btl_stat_flg_set( GameLib app, int idx, int flg, int mode ){
		if( mode==0 ){
            app.btl_chr_stat[idx] |= flg;

			//2011/06/03 障害時にアイコン止まる不具合
			if( idx >= app.btl_ply_max ){
				app.stat_icon_draw_time[idx-app.btl_ply_max]=40;
			}
		} else {
		    app.btl_chr_stat[idx] &=  ~flg;

		}
	}

	/// <summary>
	/// Returns how many leading entries of btl_get_skill[idx] are nonzero: the index of the first
	/// 0, or KEY_DIR_18 if none is 0.
	/// </summary>
	private int now_get_skill_max( GameLib app, int idx ){
		int i;

	    for( i=0;i<gameSystem.KEY_DIR_18;i++ ){
		    if(app.btl_get_skill[idx][i]==0){
			    break;
		    }
	    }
		return i;
	}
	/// <summary>
	/// Counts characters with hp above 0. Mode 1 counts enemies and any other mode counts players.
	/// Mode 2 also skips any with a status bit from 0x40C00.
	/// </summary>
	private int living_chr_get( GameLib app, int mode ){
		int i=0,i2=app.btl_ply_max;
        int r = 0;
        if (mode == 1)
        {
            i = app.btl_ply_max;
            i2 = app.btl_chr_max;
        }
        for (; i < i2; i++)
        {
            if (app.btl_chr_hp[i] > 0)
			{
				if( mode!=2 || (app.btl_chr_stat[i] & 0x40C00 ) == 0 ){
                    r = r + 1;
                }
			}
		}
		return r;
	}

	/// <summary>
	/// Works out the queue position (from 1) that the acting character's turn moves back to for
	/// this skill. Field 4 of the skill is 10 for no change, which returns 1.
	/// </summary>
	private int eishou_back_pos_get( GameLib app ){
		int i;
		int skill_time;
	              
		skill_time=app.btl_act_que_time_cnt[app.btl_act_que_tbl[0]];

		i=this.skill_data_tbl[app.skillIdxSta][4] - 10;
		if( i == 0 ){
            return 1;
		}
		// The shift is (field-10) tenths of btl_act_stn_time per living character. Example: field
		// 12, stn time 10 and 4 alive give 2*40/10=8, so 8 is taken off the actor's time. A field
		// below 10 adds time instead.
		i=i * (app.btl_act_stn_time * (app.btl_chr_max - app.btl_chr_death)) / 10;
        skill_time -= i;
        	
		// Scans from the last living queue slot down to slot 1 and stops at the first slot whose
		// time is at least skill_time. If none qualifies the loop ends at 0, so the result is 1.
		for( i = app.btl_chr_max - app.btl_chr_death - 1; i > 0; i-- ){
			if( skill_time <= app.btl_act_que_time_cnt[ app.btl_act_que_tbl[i] ] ){
				break;
			}
		}

        return i + 1;
	}
	/// <summary>
	/// Sets flags on a hit target and marks the attack as hit. With no damage request queued
	/// (req_dam_tbl[0][0] is -1) it ends the animation and jumps to phase 5. The next two methods
	/// do the same for btl_chr_flg2 and btl_chr_flg3.
	/// </summary>
	private void btl_chr_flg_set( GameLib app, int idx, int flg ){
		app.btl_chr_flg[idx]|=flg;
		app.attack_hit_flg=true;
        if (app.req_dam_tbl[0][0]==-1){
			app.btlaniTime=0;
			app.btl_pha=5;
		}
	}
	private void btl_chr_flg_set2( GameLib app, int idx, int flg ){
        app.btl_chr_flg2[idx] |= flg;
		app.attack_hit_flg=true;
        if (app.req_dam_tbl[0][0] == -1){
			app.btlaniTime=0;
			app.btl_pha=5;
		}
	}
	private void btl_chr_flg_set3( GameLib app, int idx, int flg ){
        app.btl_chr_flg3[idx] |= flg;
		app.attack_hit_flg=true;
        if (app.req_dam_tbl[0][0] == -1){
			app.btlaniTime=0;
			app.btl_pha=5;
		}
	}


	/// <summary>
	/// Runs once per change: back_cnt nonzero with forward_cnt zero swaps every enemy's row, and at
	/// the end forward_cnt takes back_cnt and back_cnt becomes 0, so the next call does nothing
	/// until back_cnt is set again.
	/// </summary>
	private void btl_emy_pos_chg_chk( GameLib app ){
		float f=0.0f;
		int i;

		if( app.back_cnt!=0 && app.forward_cnt==0 ){
			for( i=app.btl_ply_max;i<app.btl_chr_max;i++ ){
				// The enemy leaves its area slot first and area_emy_idx_set records it again under
				// the new area after the move.
				area_data_del( app, i );
				f=0.0f;
				if( app.btl_chr_hp[i]<=0 ){
					f=-7.0f;
				}

				// Areas 7 and up move forward 3 areas with pos 0. The rest move back 3 with pos 2.
				// A dead enemy is placed 7 units lower when moving forward, and every enemy moving
				// back is lowered by 7.
				if( app.btl_chr_area[i]>=7 ){
					app.btl_chr_pos[i]=0;
					app.btl_chr_area[i]-=3;
					btl_chr_trans_req_set( app, i, new Vector3(
						emy_pos_get( app, i, app.btl_chr_area[i]-4, 0 ),
						emy_pos_get( app, i, app.btl_chr_area[i]-4, 1 )+f,
						emy_pos_get( app, i, app.btl_chr_area[i]-4, 2 )+app.btl_chr_pos_ofsz[i] ),
						field_of_view, 8, 0 );
					// Enemies with this monster flag and number 144 or higher move or recolour the
					// extra slot btl_ply_max+5 with them until takara_op_end is set.
					if( (app.monster_dat_tbl[i-app.btl_ply_max][KEY_DIR_7] & gameSystem.SYS_KEY_BUTTON_ON)!=0 && app.btl_emy_no[i-app.btl_ply_max]>=144 ){
						if( !app.takara_op_end ){
							btl_chr_trans_req_set( app, app.btl_ply_max+5, new Vector3(
								emy_pos_get( app, i, app.btl_chr_area[i]-4, 0 ),
								emy_pos_get( app, i, app.btl_chr_area[i]-4, 1 )+f,
								emy_pos_get( app, i, app.btl_chr_area[i]-4, 2 )+app.btl_chr_pos_ofsz[i] ),
								field_of_view, 8, 0 );
						} 
					}
				} else {
					app.btl_chr_pos[i]=2;
					app.btl_chr_area[i]+=3;
					btl_chr_trans_req_set( app, i, new Vector3(
						emy_pos_get( app, i, app.btl_chr_area[i]-4, 0 ),
						emy_pos_get( app, i, app.btl_chr_area[i]-4, 1 )-7.0f,
						emy_pos_get( app, i, app.btl_chr_area[i]-4, 2 )+app.btl_chr_pos_ofsz[i] ),
						field_of_view, 8, 0 );
					if( (app.monster_dat_tbl[i-app.btl_ply_max][KEY_DIR_7] & gameSystem.SYS_KEY_BUTTON_ON)!=0 && app.btl_emy_no[i-app.btl_ply_max]>=144 ){
						if( !app.takara_op_end ){
							g3d_col_set_chr_sub( app, app.btl_ply_max+5, app.btl_chr_col[i,0], app.btl_chr_col[i,0], app.btl_chr_col[i,0], 0, 0, i );
						} 
					}
					g3d_col_set_chr( app, i, app.btl_chr_col[i,0], app.btl_chr_col[i,0], app.btl_chr_col[i,0], 0, 0 );
				}
                area_emy_idx_set( app, app.btl_chr_area[i], i, app.btl_chr_size[i] );
			}
			app.forward_cnt=app.back_cnt;
			app.back_cnt=0;
		}
    }


	/// <summary>
	/// Finds the next target when the cursor moves. Modes 0 and 1 search living enemies by column
	/// or row, and other modes search living players by btl_chr_pos%3. If nothing is found the
	/// result stays area_check-1.
	/// </summary>
	private int emy_pos_sel_get( GameLib app, int mode, int add ){
		int i;
		int c;
		int pos = 0;
		int r=app.area_check-1;

		// With add 1 the search starts one column after area_check%3 and steps forward, otherwise
		// one column before and steps back. Example: area_check 4, add 1 starts at column 2. An
		// enemy found in area 6 returns 6-4+1=3.
		if( mode==0 ){
            if (add != 1)
            {
				pos=1;
				if( app.area_check%3==0 ){ pos=2; }
				else if( app.area_check%3==1 ){ pos=0; }
            }
            else
            {
                if (app.area_check % 3 == 0) { pos = 1; }
                else if (app.area_check % 3 == 1) { pos = 2; }
            }

			for( i=0;i<3;i++ ){
				for( c=app.btl_ply_max;c<app.btl_chr_max;c++ ){
					if( (app.btl_chr_area[c]-4)%3==pos && app.btl_chr_hp[c]>0 ){
						r =(int) app.btl_chr_area[c]-4+add;
						break;
					}
				}
				// c below btl_chr_max means the inner loop broke on a match.
				if( c!=app.btl_chr_max ){ break; }
                if (add != 1)
                {
                    if (pos % 3 == 0) { pos = 2; }
                    else if (pos % 3 == 1) { pos = 0; }
                    else { pos = 1; }
                }
                else
                {
                    if (pos % 3 == 0) { pos = 1; }
                    else if (pos % 3 == 1) { pos = 2; }
                    else { pos = 0; }
                }

			}
		} else if( mode==1 ){
			// Mode 1 checks the row other than area_check/3 first, then the other row, and returns
			// area-4-1.
			pos=0;
			if( app.area_check/3==0 ){ pos=1; }
			for( i=0;i<2;i++ ){
				for( c=app.btl_ply_max;c<app.btl_chr_max;c++ ){
					if( (app.btl_chr_area[c]-4)/3==pos && app.btl_chr_hp[c]>0 ){
						r=(int) app.btl_chr_area[c]-4-1;
						break;
					}
				}
				if( c!=app.btl_chr_max ){ break; }
				if( pos==0 ){ pos=1; }
				else if( pos==1 ){ pos=0; }
			}
		} else if( mode==2 ){
            // Start column for players is taken from the selected player's btl_chr_pos, moving the
            // same way as in mode 0, and the result is a player index.
            if (add != 1)
            {
                pos = 1;
                if (app.btl_chr_pos[app.selUse] == 0) { pos = 2; }
                else if (app.btl_chr_pos[app.selUse] == 1) { pos = 0; }
            }
            else
            {
                pos = 0;
                if (app.btl_chr_pos[app.selUse] == 0) { pos = 1; }
                else if (app.btl_chr_pos[app.selUse] == 1) { pos = 2; }
            }
			for( i=0;i<3;i++ ){
				for( c=0;c<app.btl_ply_max;c++ ){
					if( app.btl_chr_pos[c]%3==pos && app.btl_chr_hp[c]>0 ){
						r=c;
						break;
					}
				}
				if( c!=app.btl_ply_max ){ break; }
        		if( add != 1 )
                {
                    if (pos % 3 == 0) { pos = 2; }
                    else if (pos % 3 == 1) { pos = 0; }
                    else { pos = 1; }
                }
                else
                {
                    if (pos % 3 == 0) { pos = 1; }
                    else if (pos % 3 == 1) { pos = 2; }
                    else { pos = 0; }
                }
            }
        }
        else
        {
            if (add != 1)
            {
                pos = 1;
                if (app.btl_chr_pos[app.selUse] == 0){ pos = 2; }
                else if (app.btl_chr_pos[app.selUse] == 1){ pos = 0; }
            }
            else{
                pos = 0;
                if (app.btl_chr_pos[app.selUse] == 0) { pos = 1; }
                else if (app.btl_chr_pos[app.selUse] == 1) { pos = 2; }
            }
			for( i=0;i<3;i++ ){
				for( c=0;c<app.btl_ply_max;c++ ){
					if( app.btl_chr_pos[c]%3==pos && app.btl_chr_hp[c]>0 ){
						r=c;
						break;
					}
				}
				if( c!=app.btl_ply_max ){ break; }
            	if( add != 1 )
                {
                    if (pos % 3 == 0) { pos = 2; }
                    else if (pos % 3 == 1) { pos = 0; }
                    else { pos = 1; }
                }
                else
                {
                    if (pos % 3 == 0) { pos = 1; }
                    else if (pos % 3 == 1) { pos = 2; }
                    else { pos = 0; }
                }
            }
        }
		return r;
	}

	/// <summary>
	/// Only one sound request is held: a new call replaces one still waiting. Values are stored as
	/// sbyte, so both must fit in -128 to 127. Auto battle divides the wait by 4.
	/// </summary>
	private void snd_req_set( GameLib app, int no, int wait ){
		if( app.btl_auto_flg ){ wait/=4; }

		app.req_sound[0]=(sbyte)no;
		app.req_sound[1]=(sbyte)wait;
	}
	/// <summary>
	/// Call once per tick. A wait of 3 plays the sound on the fourth call, after which slot 0
	/// returns to -1.
	/// </summary>
	private void snd_req_chk( GameLib app ){
		if( app.req_sound[0]!=-1 ){
			if( app.req_sound[1]<=0 ){
				app.req_sound[1]=0;
				snd_req_sub( app, app.req_sound[0], 1 );
				app.req_sound[0]=-1;
			} else {
				app.req_sound[1]--;
			}
		}
		// A BGM wait of 1 starts keep_bgm_no on the next call. A wait of 0 means no BGM is
		// pending.
		if( app.keep_bgm_wait!=0 ){
			app.keep_bgm_wait--;
			if( app.keep_bgm_wait==0 ){
				bgm_req( app, app.keep_bgm_no );
			}
		}
	}

	/// <summary>
	/// For each player whose btl_chr_flg has the sign bit set, the pattern change ends once
	/// btl_chr_ptn_chg reaches the base pattern plus 4 or 6. Otherwise the request is kept at 5.
	/// </summary>
	private void btl_chr_ptn_chg_chk( GameLib app ){
	    int ch_ptn;
	    int ptn;
		for( int i=0;i<app.btl_ply_max;i++ ){
			if( (app.btl_chr_flg[i]& int.MinValue)!=0 ){

				ch_ptn = app.btl_chr_ptn[i];
				ptn = get_wep_type( app, app.scr_hensu[269+i], 0 );
				if( (app.btl_chr_ptn_chg[i] == ch_ptn + 4) || (app.btl_chr_ptn_chg[i] == ch_ptn + 6) ){
					app.btl_chr_ptn_chg[i]=-1;
					app.btl_chr_ptn_chg_req[i]=-1;
					// Masking with int.MaxValue clears only the sign bit.
					app.btl_chr_flg[i] &=  int.MaxValue;
					app.other_flg |= gameSystem.SYS_KEY_BUTTON_OFF;
				} else {
				    app.btl_chr_ptn_chg_req[i] = 5;
				}
			}
		}
	}

	/// <summary>
	/// Caps damage at 999999. Except in mode 1, zero or negative damage becomes 1, so a hit always
	/// shows at least 1.
	/// </summary>
	private int damage_counter_stop( GameLib app, int damage, int mode ){
		if( damage>999999 ){
			damage=999999;
		}
		if( mode!=1 && damage<=0 ){
			damage=1;
		}

		return damage;
	}

	/// <summary>
	/// Draws the target label window for a selection, with the same equipment override as
	/// skl_target_set except that range mode 1 maps to KEY_DIR_0.
	/// </summary>
	private void skill_target_name_draw( GameLib app, int target ){
			
		int x=10-screen_ofx;
		int y=640+screen_ofy-80+7;
		int sa_x=225;
		int sa_y=2;
		int tmp_oy=0;
		string s;
		string g=string.Empty;
		int i=1;
		// Without dram_draw_flg the window is centred. With it, a saved option moves it to the
		// right edge.
		if( !app.dram_draw_flg ){
			x= 480 - (450+screen_ofx)/2;
		}
		else if( app.sys_save[KEY_DIR_ANA_ALL4]==1 ){
			x= 960+screen_ofx-450;
		}
		// While a battle log message is showing, the window is raised by KEY_DIR_26.
		if( app.btl_msg_log_time!=0 || app.btl_msg_log_time2!=0 ){
			tmp_oy-=KEY_DIR_26;
		}
		// setColor(0) changes req_col2, so it is saved and restored around window_draw.
		Color tmp_col2=req_col2;
		setColor( 0 );
		window_draw( app, x, 640+screen_ofy-80+tmp_oy, 450, KEY_DIR_26, USER_KEY_BUTTON_MAX , 11, 100 );
		req_col2=tmp_col2;
		
		y += sa_y;
		__setColor( app, 0xffffff );
		if (japan){
			s = "味方";
		} else {
			s = "Ally";
		}
		if( app.btl_pha==7 ){
			if (japan) {
				s = "敵";
			} else {
				s = "Enemy";
			}
		}
		if( app.btl_com_dat==1 && app.btl_act_que_tbl[0]<app.btl_ply_max ){
			target=0;
			if( atk_hani_chg_soubi_chk( app, app.btl_act_que_tbl[0], 0 )!=0 ){
				target=7;
			} else if( atk_hani_chg_soubi_chk( app, app.btl_act_que_tbl[0], 1 )!=0 ){
				target=KEY_DIR_0;
			} else if( atk_hani_chg_soubi_chk( app, app.btl_act_que_tbl[0], 2 )!=0 ){
				target=10;
			}
		}

		// do/while(false) lets each case draw once and leave through break. A tag matching no case
		// draws no text.
		do{
		if( target==0 || target==5 || target==1 ){
			if( app.btl_pha==6 ){
				// Single target: in phase 6 the selected player's name, otherwise the enemy at
				// selUse+btl_ply_max.
				s = string.Format("{0}{1}", g, get_chr_name( app, app.scr_hensu[269+app.selUse] ) );
				drawString_sub( app, s, x+sa_x, y+tmp_oy, i );
			} else {
				s = g;
				s = s + emy_name_get( app, app.selUse+app.btl_ply_max );
				drawString_sub( app, s, x+sa_x, y+tmp_oy, i );
			}
			break;
		} else if( target==KEY_DIR_0 || target==KEY_DIR_1 ){
			if (japan)
			{
				s += "全体";
			}
			else
			{
				// In English the side word is replaced by a full phrase chosen by phase 7.
				s = "All " + s;
                if (app.btl_pha == 7)
                {
					s = "All Enemies";
                }
                else
                {
					s = "All Allies";
                }
			}
			drawString_sub( app, s, x+sa_x, y+tmp_oy, i );
			break;
		} else if( target==14 || target==15 ){
			if (japan){
				s = string.Format("{0}敵味方全体", g);
			} else {
				s = string.Format("{0} All Allies/All Enemies", g);
			}
			drawString_sub( app, s, x+sa_x, y+tmp_oy, i );
			break;
		} else if( target==4 || target==6 ){
			if (japan)
			{
				s += "前列";
			}
			else
			{
				s += "Vanguard";
			}
			drawString_sub( app, s, x+sa_x, y+tmp_oy, i );
			break;
		} else if( target==10 || target==11 ){
			if (japan)
			{
				s += "横列";
			}
			else
			{
				s += "Line";
			}
			drawString_sub( app, s, x+sa_x, y+tmp_oy, i );
			break;
		} else if( target==7 || target==8 ){
			if (japan)
			{
				s += "縦列";
			}
			else
			{
				s += "Column";
			}
			drawString_sub( app, s, x+sa_x, y+tmp_oy, i );
			break;
		}
		} while(false);
	}


	/// <summary>
	/// Splits |dam| into decimal digits, least significant first. Entry [0] is the digit, [1] is 1
	/// only for the ones digit, and [2] is c-1 except 0 for the ones digit. Example: 305 stores
	/// 5,0,3 with [2] of 0,0,1 and returns 3. A damage of 0 writes nothing and returns 0.
	/// </summary>
	private int damage_bunkai_set( GameLib app, int idx, int dam ){
		int r;
		int c=0;

		if( dam<0 ){ dam*=-1; }

		while( dam!=0 ){
			r=dam%10;
			dam/=10;
			app.btl_dam_moji[idx][c][0]=(sbyte)r;
			app.btl_dam_moji[idx][c][1]=0;
			app.btl_dam_moji[idx][c][2]=(sbyte)(c-1);
			if( c==0 ){
				app.btl_dam_moji[idx][c][1]=1;
				app.btl_dam_moji[idx][c][2]=0;
			}
			c++;
		}
		return c;
	}

	/// <summary>
	/// Draws data right to left from the ones digit, using sprite ptn_top_tbl2[col]+digit at size
	/// num_size_tbl2[img_no,0]+ofs_size.
	/// </summary>
	private void draw_btl_kazu_img( GameLib app, int data, int zketa, int psX, int psY, int col, int img_no, int ofs_size ){

		int calc;
		
    	// The start moves right by about half the total width. With a step of 20, ofs_size 0 and 3
    	// digits, psX grows by 20-10=10 and each later digit sits 20 further left.
    	psX+=(num_size_tbl2[img_no,1]*(kazu_keta_get( app, data )-1)>>1)-(num_size_tbl2[img_no,1]>>1)
			-(ofs_size*num_size_tbl2[img_no,1]/2)+ofs_size*num_size_tbl2[img_no,1]/2*(kazu_keta_get( app, data )-1);

		// do/while draws at least one digit, so 0 shows as "0".
		do{
			calc=data%10;
			data/=10;
			draw_ptn_sub( app, ptn_top_tbl2[col]+calc, 
				psX, psY,
				num_size_tbl2[img_no,0]+ofs_size, num_size_tbl2[img_no,0]+ofs_size, 0 );

			psX-=num_size_tbl2[img_no,1]+ofs_size*num_size_tbl2[img_no,1];

			// zketa forces a minimum digit count with leading zeros. Example: data 7 with zketa 3
			// draws 7, 0, 0, giving "007".
			if( zketa!=0 ){ zketa--; }


		} while(data !=0 || zketa!=0 );
	}

	/// <summary>
	/// Counts the decimal digits of |num|. Returns 0 for 0.
	/// </summary>
	private int kazu_keta_get( GameLib app, int num ){
		int r=0;

		if( num<0 ){
			num*=-1;
		}
		while( num!=0 ){
			num/=10;
			r++;
		}
		return r;
	}
	

} //public class
