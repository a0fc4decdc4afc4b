/*
 * Runs the per-tick thinking of field characters and answers terrain queries for movement.
 * gctrl_gchr_think first decides whether character num may act this tick. If it may, it either
 * keeps moving the character toward its object position or, once the character is idle, applies
 * the next entry of its movement script (slot p from move_chr_chk). Script entries carry target,
 * facing, wait, flag masks, hop or rotation and one command. map_data_get records map_hit_base and
 * map_hit_umi as side effects, which map_hit_get and toti_kaidan_chk then read. For the player,
 * map_hit_get also consults the kakoi list built with kakoi_init and kakoi_req, and the
 * scr_flg[KEY_DIR_25] and ship_chk_cancel state that the ship helpers change around their checks.
 */
using UnityEngine;


public partial class gameSystem {

	// gameCtrl
	// キャラクタを動かす
	private int gctrl_gchr_think(gameSystem.GameLib app, int num, int flg) {
		int ckZA;
		int ret=(int)(1);
		int difX;
		int difY;
		int mx;
		int my;
		int trgPcnt;
		int itms;
		int fam;
		int talkIdx;
		int viewIdx;
		int warpFlg;
		int rotAdd;
		int npcIdx;
		int j;
		int k;
		int p;
		int r;

			// r is the skip decision, where 1 means return early. This first test sets it for
			// character-type-1 characters at index 2 or above that are not the action actor and
			// get 0 from scroll_area_chk.
			r=0;
			if( num>=2                &&
				app.gchr_move_type[num]!=9 &&
				app.gchr_char_type[num]==1   &&
				app.ply_act_num!=num && scroll_area_chk( app, app.gchr_x[num],app.gchr_y[num] )==0 ) {
			r=1;
		
		}
		// Outside the screen work area this overrides the first test. On ticks where the low bit
		// of game_think_cnt equals the low bit of num, r is 1 and the character is skipped. On
		// other ticks r is -1, which does not skip, so num 3 is skipped on odd counter values.
		if( app.gchr_move_type[num]!=9 &&
			( app.gchr_flg[num] & 65536 ) == 0 &&
			app.gchr_atr_type[num]!=1 &&
			!chk_scr_area( app, num, (int)app.gchr_x[num], (int)app.gchr_y[num], KEY_ALL_WORK_IDX, 0 ) ) {
			if( ( app.game_think_cnt & 1 ) == ( num & 1 ) ) {
				r=1;
			} else {
				r=-1;
			}
		}
		// p is the movement script slot; -1 means no script, which several later branches test.
		p=move_chr_chk( app, num );
		// Skipped and dead characters leave here, and so do off-screen scriptless ones without
		// flag bit 8192 unless they are move type 5. A pending out count is cleared on the way
		// out, with flag KEY_DIR_4 set and the think counter reset.
		if( r==1 || 
			!gchr_chk_life( app, num ) ||
			( ( app.gchr_flg[num] & 8192 ) == 0 && 
			p==-1 &&
			app.gchr_move_type[num] != 5 &&
			!chk_scr_area( app, num, (int)app.gchr_x[num], (int)app.gchr_y[num], KEY_ALL_WORK_IDX, 0 ) ) ) {
			if( app.gchr_out_cnt[num]>0 ) {
				app.gchr_flg[num] |= KEY_DIR_4;
				app.gchr_think_cnt[num]=KEY_ALL_WORK_IDX;
				app.gchr_out_cnt[num]=0;
			}
			return 1;
		}
		// The previous position is snapshotted every tick except for move type 5.
		if( app.gchr_move_type[num]!=5 ) {
			app.gchr_bef_x[num]=app.gchr_x[num];
			app.gchr_bef_y[num]=app.gchr_y[num];
		}
		
			trgPcnt=0;
			// ckZA is passed to gctrl_gchr_move and becomes 2 for characters wider than 60 whose
			// image number is below KEY_DIR_MAX.
			ckZA=1;
			if( app.gchr_image_num[num]<KEY_DIR_MAX && app.gchr_atr_size_x[num]>60 ) {
				ckZA=2;
			}
			// While a player action runs, only the actor (and the player in some modes) continues;
			// everyone else returns 1. Survivors run ply_act_go, whose result becomes the return
			// value.
			if( app.ply_act_flg>0 ) {
				if( app.ply_act_flg==10 && num>=2 && app.ply_act_num!=num ) {
					return 1;
				}
				if( ( app.ply_act_flg!=11 || num>=2 ) && (app.scr_hensu[1434]&KEY_DIR_SHARP)!=0 ) {
					if( num!=app.ply_act_num && num!=app.plyIdx ) {
						return 1;
					}
				} else {
					if( app.ply_act_flg!=11 || app.move_masu_flg!=2 ) {
						if( num!=app.ply_act_num ) {
							return 1;
						}
					}
					if( app.ply_act_flg==11 && num>=2 ) {
						return 1;
					}
				}
				trgPcnt=ply_act_go( app, num );
			} else {
				// While ply_efe_num is 3 to 5 and ply_efe_cnt is non-negative, only the player
				// thinks.
				if( (app.ply_efe_num>=3 && app.ply_efe_num<=5) && app.ply_efe_cnt>=0 ) {
					if( num!=app.plyIdx ) {
						return 1;
					}
				} else {
					// Move type 5 moves by its speed in gchr_move_muki only when its think counter
					// has counted down to 0 and plyDth is 0. A speed of 0 or less calls
					// mov_flor_flg_chk instead.
					if( app.gchr_move_type[num]==5 ) {
						if( app.plyDth==0 ) {
							itms=(int)(app.gchr_spd[num]);
							if( itms>0 ) {
								if( app.gchr_think_cnt[num]==0 ) {
									gctrl_gchr_move( app, num, app.gchr_move_muki[num], (short)itms, 3, app.gchr_spd[num], ckZA );
								} else {
									app.gchr_think_cnt[num]-=1;
									if( app.gchr_think_cnt[num]<0 ) {
										app.gchr_think_cnt[num]=0;
									}
								}
							} else {
								mov_flor_flg_chk( app, num );
							}
						}
					} else if(
						( num==app.plyIdx && ( app.ply_fmov_x[num]!=app.gchr_object_x[num]*65536 || app.ply_fmov_y[num]!=app.gchr_object_y[num]*65536 ) ) ||
						( num!=app.plyIdx && ( app.gchr_x[num]!=app.gchr_object_x[num] || app.gchr_y[num] != app.gchr_object_y[num] ) ) ||
						app.gchr_old_z[num]!=0 ||
						app.gchr_add_pru_cnt[num]!=0 ||
						app.gchr_rot_add[num]!=0 ) {
						// This branch is entered while the character is still moving. The player
						// compares ply_fmov (position scaled by 65536) with object position times
						// 65536, and others compare raw coordinates; pending hops, pru counts or
						// rotations also count. ret 0 keeps the idle logic below from running.
						ret=0;
						// A queued next-position key loses its x bits (192) or y bits (9) once the
						// remaining distance on that axis is below the speed. For example, with
						// speed 4 and next x 2 units away, 192 is cleared.
						if( num==app.plyIdx && app.sys_save[KEY_DIR_16]<=1 && app.ply_next_pos_key!=(long)0 ) {
							difX=app.ply_next_pos_x-app.gchr_x[num];
							difY=app.ply_next_pos_y-app.gchr_y[num];
							if( difX<0 ) {
								difX *= -1;
							}
							if( difY<0 ) {
								difY *= -1;
							}
							if( difX<app.gchr_spd[num] ) {
								app.ply_next_pos_key &= ~192L;
							}
							if( difY<app.gchr_spd[num] ) {
								app.ply_next_pos_key &= ~9L;
							}
						}
						// gctrl_gchr_move_add advances one step, and its result is returned unless
						// zeroed below.
						trgPcnt=gctrl_gchr_move_add( app, num, 1, p );
						app.gchr_stp_cnt[num]=0;
						if( num==app.plyIdx ) {
							if( app.scr_msg_wait!=3 ) {
								ply_trace( app );
							}
							// A chg_key_flgw of -1 is replaced by 6 and input is consumed. When
							// chg_key_flg has bits 0x8300000 and scr_hensu 269 and 270 are both 0
							// or 1, ply_main_chg runs unless scr_hensu[1434]&76 or scr_flg[1652]
							// block it. Joystick state is then cleared, a sound is requested and
							// trgPcnt is zeroed.
							if( app.chg_key_flgw==-1 ) {
								if( (app.chg_key_flg&0x8300000L)!=0 &&
									app.scr_hensu[269]>=0 && app.scr_hensu[269]<2 &&
									app.scr_hensu[270]>=0 && app.scr_hensu[270]<2 ) {
									app.chg_key_flgw=6;
									app.chg_key_flg=0;
									app.last_sepa_cnt=6;
									if( (app.scr_hensu[1434]&76)==0 && app.scr_flg[1652]==0 ) {
										ply_main_chg( app );
										if( app.continue_flg!=2 ) {
											sp_chr_save( app, (int)(app.scr_hensu[299]), (int)(app.scr_hensu[300]) );
										} else {
											app.last_sepa_cnt=KEY_DIR_8;
										}
										app.joyTrg=app.joyAdd=app.joy=app.joyAddTrg=(long)0;
										snd_req_sub( app, KEY_DIR_4, 1 );
										trgPcnt=0;
									}
								} else {
									app.chg_key_flgw=6;
									app.joyTrg=app.joy=(long)0;
									trgPcnt=0;
								}
							}
						}
						app.gchr_stp_cnt[num]=0;
						// gchr_add_pru alternates 3 and 0 each tick, and the count drops only on
						// ticks where it was 0. A start of pru 3 with count 2 (as set at the
						// script step) therefore takes four ticks: 0, 3, 0, then 0 with count 0.
						if( app.gchr_add_pru_cnt[num]!=0 ) {
							if( app.gchr_add_pru[num]==0 ) {
								app.gchr_add_pru_cnt[num] -= 1;
								if( app.gchr_add_pru_cnt[num]==0 ) {
									app.gchr_add_pru[num]=0;
								} else {
									app.gchr_add_pru[num]=3;
								}
							} else {
								app.gchr_add_pru[num]=0;
							}
						}
						if( app.gchr_rot_add[num]!=0 ) {	
							// The ones digit of rot_add is the delay and the range gives the
							// direction: under 20 turns by -1, otherwise +1. Facing steps once
							// rot_cnt reaches mx, wraps with &3 and stops on reaching rot_muki.
							// With 23, facing turns +1 every fourth tick.
							mx=app.gchr_rot_add[num]%10;
							my=1;												//左回転
							if( app.gchr_rot_add[num]<20 ) {
								my=-1;
							}											//右回転
							if( (app.gchr_rot_cnt[num]&0x0ff)>=mx ) {
								app.gchr_muki[num]=(sbyte)(app.gchr_muki[num]+my);
								app.gchr_muki[num]=(sbyte)((app.gchr_muki[num])&3);
								if( app.gchr_muki[num]==app.gchr_rot_muki[num] ) {
									app.gchr_rot_add[num]=0;
								}
								app.gchr_rot_cnt[num]=0;
							} else {
								app.gchr_rot_cnt[num] += 1;
							}
						}
						// Hop: object_z acts as a vertical velocity, lowered by 256 and added to z
						// each tick. From z 0 with 576, z goes 320, 384, 192, then clamps at 0,
						// ending one hop; velocity is reloaded from make_z while hops remain. A
						// non-zero bef_z spins facing each tick, by -1 when it is 1.
						if( app.gchr_old_z[num]!=0 ) {
							if( app.gchr_bef_z[num]!=0 ) {
								my=1;												//左回転
								if( app.gchr_bef_z[num]==1 ) {
									my=-1;
								}											//右回転
								app.gchr_muki[num]=(sbyte)(app.gchr_muki[num]+my);
								app.gchr_muki[num]=(sbyte)((app.gchr_muki[num])&3);
							}
							app.gchr_object_z[num] -= 256;
							app.gchr_z[num] += app.gchr_object_z[num];
							if( app.gchr_z[num]<=0 ) {
								app.gchr_z[num]=0;
								app.gchr_old_z[num] -= 1;
								if( app.gchr_old_z[num]>0 ) {
									app.gchr_object_z[num]=app.gchr_make_z[num];
								}
							}
						} else {
							// Once everything has settled and a script is attached, ret returns to
							// 1 so the script step below runs in this same tick.
							if( p!=-1 && 
								app.gchr_x[num]==app.gchr_object_x[num] && 
								app.gchr_y[num]==app.gchr_object_y[num] &&
								app.gchr_old_z[num]==0 &&
								app.gchr_add_pru_cnt[num]==0 &&
								app.gchr_rot_add[num]==0 ) {
								ret=1;
							}
						}
					} else {
						// An idle actor is pinned to the player when ply_status_chk(app,0) holds.
						// It takes the player's x, and its y is chosen so its bottom row is the
						// player's y plus 8 (itms = y-(h-1)+8). Actor 1 also copies the player's
						// facing, and actors below 2 refresh ply_fmov.
						if( app.ply_act_num==num && ply_status_chk( app, 0 ) ) {
							if( app.ply_act_num==1 ) {
								app.gchr_muki[num]=app.gchr_move_muki[num]=app.gchr_muki[app.plyIdx];
							}
							itms=app.gchr_y[app.plyIdx]-(app.gchr_atr_size_y[app.ply_act_num]-1)+8; //ハシゴを考慮
							
							app.gchr_x[app.ply_act_num]=app.gchr_object_x[app.ply_act_num]=app.gchr_x[app.plyIdx];
							app.gchr_y[app.ply_act_num]=app.gchr_object_y[app.ply_act_num]=(short)itms;
							if( app.ply_act_num<2 ) {
								app.ply_fmov_x[app.ply_act_num]=app.gchr_x[app.ply_act_num]*65536;
								app.ply_fmov_y[app.ply_act_num]=app.gchr_y[app.ply_act_num]*65536;
							}
						}
					}
				}
			}
			// The idle logic needs ret non-zero and flag bit 2 clear; it first drops bit 512.
			if( ret!=0 && (app.gchr_flg[num]&2)==0 ) {
				app.gchr_flg[num] &= ~512;
				// With SYS_KEY_BUTTON_MOVE_END set, the character steps 60/cel_move_cnt units
				// opposite its facing ((muki+2)&3, so facing 1 moves toward 3). For the player,
				// talk_chk at the new spot may start action 11 or set ply_srp_flg with a count of
				// 8.
				if( (app.gchr_flg[num]&SYS_KEY_BUTTON_MOVE_END)!=0 ) {
					talkIdx=-1;
					app.gchr_flg[num] |= 192;
					fam=(sbyte)((sbyte)(app.gchr_muki[num]+2)&3);
					itms=60/cel_move_cnt;
					gctrl_gchr_move( app, num, (sbyte)fam, (short)itms, 1, itms, ckZA );
					if( num==app.plyIdx ) {
						talkIdx=talk_chk( app, num, app.gchr_x[num], app.gchr_y[num], app.gchr_muki[num], 3 );
						if( app.atrWlk[3]>0 && talkIdx>=0 && talkIdx<=app.atrWlk[3] ) {
							ply_act_init( app, num, 11 );
						} else if( app.atrWlk[5]>0 && talkIdx>=0 && talkIdx<=app.atrWlk[5] ) {
							app.ply_srp_flg=1;
							app.ply_srp_cnt=8;
						}
						trgPcnt=1;
					}
					// If talkIdx is negative and bit 1048576 is set, the three flags clear only
					// once gchr_stp_cnt is positive. Otherwise they clear now, move direction
					// resyncs to facing unless ply_srp_flg is set, and gchr_dam_cnt is capped at
					// 6.
					if( talkIdx<0 && (app.gchr_flg[num]&1048576)!=0 ) {
						if( app.gchr_stp_cnt[num]>0 ) {
							app.gchr_flg[num] &= ~(1048576|192|1024);
						}
					} else {
						app.gchr_flg[num] &= ~(1048576|192|1024);
						if( app.ply_srp_flg==0 ) {
							app.gchr_move_muki[num]=app.gchr_muki[num];
						}
						if( app.gchr_dam_cnt[num]>6 ) {
							app.gchr_dam_cnt[num]=6;
						}
					}
				} else if( app.gchr_out_cnt[num]!=0 ) {
					// While the out count is non-zero, facing advances by one whenever its low two
					// bits are 0, i.e. at every fourth count value.
					if( (app.gchr_out_cnt[num]&3)==0 ) {
						app.gchr_muki[num]=app.gchr_move_muki[num]=(sbyte)((app.gchr_muki[num]+1)&3);
					}
				}
				// A positive wait only counts down. Holding _KEY_DIR_SELECT with scr_flg[59] set
				// raises shared_data.frate_high to 200 for character 0.
				if( p!=-1 ) {
					if( app.move_wait_time[p]>0 ) {
						app.move_wait_time[p]--;
						if( (app.joy&_KEY_DIR_SELECT)!=0 ) {
							if( app.scr_flg[59]!=0 && num==0 ) {
								shared_data.frate_high=200;
							}
						}
					} else {
						if( app.move_pos_idx[p]<app.move_pos_cnt[p] ) {								//移動実行
							warpFlg=0;
							// move_jmp 2 places the character on the target at once. Other
							// non-zero values warp: for the player, the warp is only queued
							// through worpPos, worpMap and local_map_jmp 2. Other characters are
							// moved directly and their view refreshed when v2_chr_view_chk finds
							// one.
							app.gchr_object_x[num]=app.move_pos_x[p][app.move_pos_idx[p]];
							app.gchr_object_y[num]=app.move_pos_y[p][app.move_pos_idx[p]];
							if( app.move_jmp[p][app.move_pos_idx[p]]==2 ) {
								app.gchr_x[num]=app.move_pos_x[p][app.move_pos_idx[p]];
								app.gchr_y[num]=app.move_pos_y[p][app.move_pos_idx[p]];
								if( num<2 ) {
									app.ply_fmov_x[num]=app.gchr_x[num]*65536;
									app.ply_fmov_y[num]=app.gchr_y[num]*65536;
								}
							} else if( app.move_jmp[p][app.move_pos_idx[p]]!=0 ) {													//強制ワープ
								
								if( app.plyIdx==num ) {
									app.player_walk_end_flg_bk = app.player_walk_end_flg;
									app.worpPosX=app.move_pos_x[p][app.move_pos_idx[p]];
									app.worpPosY=app.move_pos_y[p][app.move_pos_idx[p]];
									app.worpMuki=app.gchr_muki[num];
									app.worpMap=app.mapNum;
									app.local_map_jmp=2;						//ローカルワープ
									app.scr_hensu[6]=6;
									if( app.scr_hensu[261]==0 ) {
										app.q_save_flg=true;
									}
								} else {
									app.gchr_x[num]=app.move_pos_x[p][app.move_pos_idx[p]];
									app.gchr_y[num]=app.move_pos_y[p][app.move_pos_idx[p]];
									if( num<2 ) {
										app.ply_fmov_x[num]=app.gchr_x[num]*65536;
										app.ply_fmov_y[num]=app.gchr_y[num]*65536;
									}
									viewIdx=v2_chr_view_chk( app, num );
									if( viewIdx!=-1 ) {
										gctrl_char_view_change( app, num );
									}
								}
								// ply_buf_chg runs only when the player position differs from
								// ply_pos_buf[11].
								if( num==app.plyIdx ) {
									if( app.gchr_x[app.plyIdx]!=app.ply_pos_buf[11][0] || app.gchr_y[app.plyIdx]!=app.ply_pos_buf[11][1] ) {
										ply_buf_chg( app, app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], 0 );
									}
								}
								warpFlg=1;
							}
							app.gchr_spd[num]=app.move_spd[p][app.move_pos_idx[p]];
							// Facing is rewritten when flag bit 128 is clear or gchr_flg2 bit 8 is
							// set. A move_muki of 127 faces the target: the sub_deg_get angle plus
							// KEY_DIR_SC_DN is divided by 90 and masked to 0..3, skipped when
							// already on the target. Other values are copied as they are.
							if( (app.gchr_flg[num]&128)==0 || (app.gchr_flg2[num]&8)!=0 ) {	//方向変更あり
								if( app.move_muki[p][app.move_pos_idx[p]]==127 ) {
									if( app.gchr_x[num]!=app.move_pos_x[p][app.move_pos_idx[p]] || app.gchr_y[num]!=app.move_pos_y[p][app.move_pos_idx[p]] ) {
										j=sub_deg_get( app, app.gchr_x[num], app.gchr_y[num], app.gchr_object_x[num], app.gchr_object_y[num] );
										app.gchr_muki[num]=app.gchr_move_muki[num]=(sbyte)(((j+KEY_DIR_SC_DN)/90)&3);
										if( num==app.plyIdx ) {
											app.worpMuki=app.gchr_move_muki[num];
										}
										app.gchr_talk_flg[num]=-1;
										if( num<2 ) {
											app.ply_fmov_muki[num]=app.gchr_move_muki[num];
										}
									}
								} else {
									app.gchr_muki[num]=app.gchr_move_muki[num]=app.move_muki[p][app.move_pos_idx[p]];
									if( num==app.plyIdx ) {
										app.worpMuki=app.gchr_move_muki[num];
										if( app.gchr_talk_id!=-1 ) {
											app.gchr_talk_flg[app.gchr_talk_id]=-1;
											app.gchr_talk_id=-1;
										}
									}
									if( num<2 ) {
										app.ply_fmov_muki[num]=app.gchr_move_muki[num];
									}
								}
							}
							if( warpFlg!=0 && num==app.ply_sub_num ) {
								app.worpMukiSub=app.gchr_move_muki[num];
								app.worpPosXSub=app.gchr_x[num];
								app.worpPosYSub=app.gchr_y[num];
							}
							// When the index from ply_npc_get is positive and equals num, its
							// facing is mirrored into ply_npc_muki.
							npcIdx=ply_npc_get( app );
							if( npcIdx>0 && npcIdx==num ) {
								app.ply_npc_muki=app.gchr_muki[num];
							}
							// The set mask is applied before the clear mask, so a bit present in
							// both ends up cleared.
							app.move_wait_time[p]=app.move_wait[p][app.move_pos_idx[p]];
							if( app.move_flg_set[p][app.move_pos_idx[p]]!=0 ) {									//フラグ立てる
								app.gchr_flg[num] |= app.move_flg_set[p][app.move_pos_idx[p]];
							}
							if( app.move_flg_clr[p][app.move_pos_idx[p]]!=0 ) {									//フラグ消す
								app.gchr_flg[num] &= ~app.move_flg_clr[p][app.move_pos_idx[p]];
							}
							// A hop count starts the hop handled above with velocity 576.
							// Otherwise a non-zero pyon_rot starts a rotation back to the current
							// facing.
							if( app.move_pyon_cnt[p][app.move_pos_idx[p]]!=0 ) {									//浮遊して移動
								app.gchr_old_z[num]=app.move_pyon_cnt[p][app.move_pos_idx[p]];
								app.gchr_object_z[num]=app.gchr_make_z[num]=576;
								app.gchr_bef_z[num]=app.move_pyon_rot[p][app.move_pos_idx[p]];
							} else if( app.move_pyon_rot[p][app.move_pos_idx[p]]!=0 ) {							//回転移動
								
								// A low byte under 10 is scaled by 10: 3 becomes 30, giving delay
								// 0 and direction +1 with a turn every tick, while 1 becomes 10
								// and turns by -1.
								rotAdd=app.move_pyon_rot[p][app.move_pos_idx[p]]&255;
								if( rotAdd<10 ) {
									rotAdd *= 10;
								}
								app.gchr_rot_add[num]=(sbyte)rotAdd;
								app.gchr_rot_cnt[num]=0;
								app.gchr_rot_muki[num]=app.gchr_muki[num];
							}
							if( app.move_pru_cnt[p][app.move_pos_idx[p]]!=0 ) {
								app.gchr_add_pru_cnt[num]=app.move_pru_cnt[p][app.move_pos_idx[p]];
								app.gchr_add_pru[num]=3;
							}
							// The loop runs once, on command slot 0 of the entry. Its first value
							// selects an effect, sound, flag, variable or vibration call, with the
							// following values as arguments; other codes do nothing.
							for( k=0;k<1;k++ ) {
								switch( app.move_cmd_para[p][app.move_pos_idx[p]][k][0] ) {
								case 69:																	//移動でエフェクト出す
									efe_set( app,  app.move_cmd_para[p][app.move_pos_idx[p]][k][1],  app.move_cmd_para[p][app.move_pos_idx[p]][k][2],  app.move_cmd_para[p][app.move_pos_idx[p]][k][3],  app.move_cmd_para[p][app.move_pos_idx[p]][k][4],  app.move_cmd_para[p][app.move_pos_idx[p]][k][5] );
									break;
								case 77:																	//移動でSEをかける
									scr_snd_req( app, app.move_cmd_para[p][app.move_pos_idx[p]][k][1],  app.move_cmd_para[p][app.move_pos_idx[p]][k][2] );
									break;
								case 68:
								case 70:
								case 85:																//移動でスイッチか制御フラグ立てる
									scr_flg_set( app,  app.move_cmd_para[p][app.move_pos_idx[p]][k][1],  app.move_cmd_para[p][app.move_pos_idx[p]][k][2] );
									break;
								case 72:
									scr_hensu_set( app,  app.move_cmd_para[p][app.move_pos_idx[p]][k][1],  app.move_cmd_para[p][app.move_pos_idx[p]][k][2] );
									break;
								case 86:
									vib_time_set( app, app.move_cmd_para[p][app.move_pos_idx[p]][k][1] );								//バイブレーション時間変更
									break;
								}
							}
							// A non-looping script is killed right after its last entry if there
							// is no wait and nothing is left to settle. Otherwise, on a later idle
							// tick, a looping script restarts at 0 and a non-looping one is
							// killed.
							app.move_pos_idx[p]++;
							if( app.move_lop_flg[p]==0 && 
								app.move_wait_time[p]==0 && 
								app.move_pos_idx[p]>=app.move_pos_cnt[p] && 
								app.gchr_object_x[num]==app.gchr_x[num] && 
								app.gchr_object_y[num]==app.gchr_y[num] &&
								app.gchr_old_z[num]==0 &&
								app.gchr_add_pru_cnt[num]==0 &&
								app.gchr_rot_add[num]==0 ) {								//移動終了
								move_chr_kill( app, num );
							}
						} else if( app.move_lop_flg[p]!=0 ) {														//ループ設定されている場合
							app.move_pos_idx[p]=0;
						} else {																				//最後まできた
							move_chr_kill( app, num );
						}
					}
				} else if( tnk_act_chk( app, num ) && muki_chg_chk( app, num ) ) {
					if( app.gchr_move_type[num]==KEY_DIR_5 ) {
						switch_on_chr_chk( app, num );
					} else if( app.gchr_move_type[num]==KEY_DIR_6 ) {
						bomb_chr_think( app, num );
					} else if( app.gchr_move_type[num]==KEY_DIR_7 ) {
						tbox_tmp_think( app, num );
					}
				}
			}
		// trgPcnt is returned rather than ret; early exits return 1 instead.
		return trgPcnt;
		
	}

	// muki_chg_chk
	private bool  muki_chg_chk( gameSystem.GameLib app, int num ) {
		// A non-zero counter blocks and is consumed one per call, so 2 blocks two calls and allows
		// the third.
		if( app.gchr_muki_chg[num] != 0 ) {
			app.gchr_muki_chg[num]--;
			return false;
		}
		return true;

	}

	// 移動可能な地形判定値を取得
	private int move_ok_hit_get( gameSystem.GameLib app ) {
		int hit;
		// One below atrWlk[1], clamped at 0.
		hit =	app.atrWlk[1]-1;
		if( hit < 0 ) {
			hit = 0;
		}
		return hit;
	}

	// 土と階段の判定チェック
	public bool toti_kaidan_chk(gameSystem.GameLib app, int hit) {
		bool ret=false;
		// The check is a half-open range. On a miss it retries with map_hit_base from the most
		// recent in-map map_data_get, so the result depends on which cell was read last.
		if( hit >= app.atrWlkStiStart && hit < app.atrWlk[KEY_DIR_11] ) {
			ret = true;
		} else {
			if( hit != app.map_hit_base ) {
				hit = app.map_hit_base;
				if( hit >= app.atrWlkStiStart && hit < app.atrWlk[KEY_DIR_11] ) {
					ret = true;
				}
			}
		}
		return ret;
	}

	// 地形の取得
	public  int map_data_get( gameSystem.GameLib app,  int mx,  int my ) {
		int hit;
		// Off-map cells return atrWlk[1] without updating map_hit_base or map_hit_umi.
		if( mx < 0 || my < 0 || mx >= app.map_size_x || my >= app.map_size_y ) {
			hit=app.atrWlk[1];
			return hit;
		}
		// The low 12 bits give 0..4095. map_hit_umi is 1 for values in (atrWlk[1], atrWlk[3]] when
		// atrWlkCnt[3] is positive. For such values, or ones below atrWlk[1], map_ex_data_hit
		// overrides unless the ex data low byte is 255.
		hit = app.map_data[mx][my] & 4095;
		app.map_hit_base = hit;
		app.map_hit_umi = 0;
		if( app.atrWlkCnt[3] > 0 && hit > app.atrWlk[1] && hit <= app.atrWlk[3] ) {
			app.map_hit_umi = 1;
		}
		if( hit < app.atrWlk[1] || app.map_hit_umi != 0 ) {
			if( ( app.map_ex_data[mx][my] & 255 ) != 255 ) {
				hit = app.map_ex_data_hit[mx][my] & 4095;
			}
		}
		return hit;
	}


	// 地形判定の有無
	public int map_hit_get( gameSystem.GameLib app, int num, int mx, int my ) {
		int taiwa;
		// Non-player characters get the raw value. For the player, kotei_flo_chk forces a walkable
		// value. Without the flight flag, a kakoi cell overrides: its opening cell is walkable and
		// the rest get atrWlk[1].
		int hit = map_data_get( app, mx, my );
		if(  num==app.plyIdx ) {
			if( kotei_flo_chk(app,mx,my)!=0x0 ) {
				hit = move_ok_hit_get( app );
			} 
			if( app.scr_flg[KEY_DIR_25]==0 ) {
				taiwa = kakoi_wlk_chk( app, mx, my );
				if( taiwa != -1 ) {
					if( taiwa != 0 ) {
						hit = move_ok_hit_get( app );
					} else {
						hit = app.atrWlk[1];
					}
				}
			} else if( app.ship_chk_cancel==0 ) {
				// The branches are tested in order. Value 2 makes every cell walkable; otherwise
				// the range atrWlk[KEY_DIR_9]..atrWlk[3] is walkable, shaded values go through
				// map_toti_hanten, and the last branch blocks. A hit equal to atrWlk[1] passes
				// unchanged.
				if( app.scr_flg[KEY_DIR_25]==2 ) {		// 空飛ぶ船
					hit = move_ok_hit_get( app );
				} else if( hit>=app.atrWlk[KEY_DIR_9] && hit<=app.atrWlk[3] ) {		// 空飛ぶ大陸地形
					hit = move_ok_hit_get( app );
				} else if( app.map_hit_umi!=0 && hit>app.atrWlk[3] && hit<=app.atrWlk[KEY_DIR_7] ) {		// 大陸の地形（陰）
					hit = map_toti_hanten( app, hit );
				} else if( hit<app.atrWlk[1] || (hit>app.atrWlk[1] && app.map_hit_umi==0) ) {		// 陰まで移動できない
					hit = app.atrWlk[1];
				}
			}
		}
		return hit;
	}

	// 土地の仕様反転
	private int map_toti_hanten( gameSystem.GameLib app, int hit ) {
		// Bands are checked in this order, skipping empty ones, and the first match wins. The
		// first band becomes walkable and the others map to a partner, e.g. a value up to
		// atrWlk[8] becomes atrWlk[9] and one up to atrWlk[9] becomes atrWlk[8]. Values beyond
		// every band stay unchanged.
		if( hit <= app.atrWlk[KEY_DIR_10] && app.atrWlkCnt[KEY_DIR_10]>0 ) {
			hit = move_ok_hit_get( app );
		} else if( hit <= app.atrWlk[8] && app.atrWlkCnt[8]>0 ) {
			hit = app.atrWlk[9];
		} else if( hit <= app.atrWlk[9] && app.atrWlkCnt[9]>0 ) {
			hit = app.atrWlk[8];
		} else if( hit <= app.atrWlk[10] && app.atrWlkCnt[10]>0 ) {
			hit = app.atrWlk[11];
		} else if( hit <= app.atrWlk[11] && app.atrWlkCnt[11]>0 ) {
			hit = app.atrWlk[10];
		} else if( hit <= app.atrWlk[KEY_DIR_0] && app.atrWlkCnt[KEY_DIR_0]>0 ) {
			hit = app.atrWlk[KEY_DIR_7];
		} else if( hit <= app.atrWlk[KEY_DIR_1] && app.atrWlkCnt[KEY_DIR_1]>0 ) {
			hit = app.atrWlk[KEY_DIR_6];
		} else if( hit <= app.atrWlk[14] && app.atrWlkCnt[14]>0 ) {
			hit = app.atrWlk[KEY_DIR_5];
		} else if( hit <= app.atrWlk[KEY_DIR_3] && app.atrWlkCnt[KEY_DIR_3]>0 ) {
			hit = app.atrWlk[KEY_DIR_4];
		} else if( hit <= app.atrWlk[KEY_DIR_4] && app.atrWlkCnt[KEY_DIR_4]>0 ) {
			hit = app.atrWlk[KEY_DIR_3];
		} else if( hit <= app.atrWlk[KEY_DIR_5] && app.atrWlkCnt[KEY_DIR_5]>0 ) {
			hit = app.atrWlk[14];
		} else if( hit <= app.atrWlk[KEY_DIR_6] && app.atrWlkCnt[KEY_DIR_6]>0 ) {
			hit = app.atrWlk[KEY_DIR_1];
		} else if( hit <= app.atrWlk[KEY_DIR_7] && app.atrWlkCnt[KEY_DIR_7]>0 ) {
			hit = app.atrWlk[KEY_DIR_0];
		}
		return hit;
	}

	// 浮遊船降りれるか
	private int ship_oriru_chk( gameSystem.GameLib app ) {
		// ship_chk_cancel is 1 for the whole check, which makes map_hit_get skip its flight
		// branch. The cell 60 units ahead must pass land_hit_chk and hold no character, or only
		// one of type 11.
		app.ship_chk_cancel=1;
		int ret=0;
		int py=app.plyIdx;
		int mx=muki_pos_get( app, 0, app.gchr_x[py], app.gchr_muki[py], 60 );
		int my=muki_pos_get( app, 1, app.gchr_y[py], app.gchr_muki[py], 60 );
		int hit=land_hit_chk( app, py, mx, my );
		int num;
		if( hit!=0 ) {
			num=chr_idx_search( app, py, (short)mx, (short)my, 1 );
			if( num< 0 || app.gchr_char_type[num]==11 ) {
				ret=1;
			}
		}
		app.ship_chk_cancel=0;
		return ret;
	}

	// 飛空艇降りられるかチェック
	private int airship_oriru_chk( gameSystem.GameLib app, int mode ) {
		// modeが2のときは範囲移動
		int ret=0;
		short x, y;
		int hit, idx, cx, cy;
		sbyte shipFlg;

		// 判定する地形（0:チップ番号 1:サブ番号、開始番号、終了番号）
		int[,] iord_no_data = new int[,] {
			{ 0, 1, 8 },
			{ 0, 17, 26 },
			{ 0, 34, 43 },
			{ 0, 51, 53 },
			{ 0, 110, 113 },
			{ 0, 165, 165 },
			{ 0, 182, 185 },
			{ 1, 1, 2 },
			{ 1, 18, 18 },
			{ 1, 35, 35 }
		};

		// The flight flag is cleared just for land_hit_chk and restored right after.
		shipFlg=app.scr_flg[KEY_DIR_25];
		app.scr_flg[KEY_DIR_25]=0;
		x=app.gchr_x[app.plyIdx];
		y=app.gchr_y[app.plyIdx];

		// モード別座標取得
		if( mode==2 ) {
			// Mode 2 snaps the player's center to the 60-unit grid: x 130 with width 60 gives
			// (130+30)/60*60 = 120.
			x =	(short)((( ( app.gchr_x[app.plyIdx] + ( app.gchr_atr_size_x[app.plyIdx] / 2 ) ) / 60 ) * 60  ));
			y =	(short)((( ( app.gchr_y[app.plyIdx] + ( app.gchr_atr_size_y[app.plyIdx] / 2 ) ) / 60 ) * 60  ));
		}
		hit=land_hit_chk( app, app.plyIdx, x, y );
		app.scr_flg[KEY_DIR_25]=shipFlg;
		if( hit!=0 &&
			chr_hit_chk2( app, app.plyIdx, x, y )==-1 &&
			talk_chk( app, app.plyIdx, x, y, app.gchr_move_muki[app.plyIdx], 0 )==-1 ) {
			// チップ番号、サブ番号取得
			cx = x / 60;
			cy = y / 60;
			// idx is set to -1 as a found marker, since a miss leaves it at the table length. The
			// cell number must fall in a type-0 row (20 is in 17..26), and the sub number must be
			// -1 or in a type-1 row.
			hit = app.map_data_put[cx][cy] & 0xffff;		// 地形番号取得
			for( idx=0; idx<iord_no_data.GetLength( 0 ); idx++ ) {
				if( iord_no_data[idx, 0]==0 && hit>=iord_no_data[idx, 1] && hit<=iord_no_data[idx, 2] ) {
					idx=-1;
					break;
				}
			}
			if( idx==-1 ) {
				hit=app.map_ex_data[cx][cy];	// サブ番号取得
				for( idx=0; idx<iord_no_data.GetLength( 0 ); idx++ ) {
					if( iord_no_data[idx, 0]==1 ) {
						if( hit==-1 || ( hit>=iord_no_data[idx, 1] && hit<=iord_no_data[idx, 2] ) ) {
							idx=-1;
							break;
						}
					}
				}
				if( idx==-1 ) {
					ret=1;
				}
			}
		}
		return ret;

	}

	// 飛空艇の種類を取得
	private int airship_typ_get( gameSystem.GameLib app ) {
		// Returns 2 regardless of app.
		int ret=2;
		return ret;
	}

	// 囲いの初期化
	private void kakoi_init( gameSystem.GameLib app ) {
		// kakoi_req appends entries at kakoi_cnt in call order; resetting the count empties the
		// list.
		app.kakoi_cnt=0;
	}

	// 囲いの登録
	private void kakoi_req( gameSystem.GameLib app, int num ) {
		int cnt=app.kakoi_cnt;
		app.kakoi_num[cnt]=num;
		app.kakoi_cnt++;
	}

	// 囲いとの当たり判定
	private int kakoi_hit_chk( gameSystem.GameLib app, int num ) {
		// Returns the first registered kakoi whose half-open rectangle contains the character's
		// x,y, or -1.
		int ret=-1;
		int i, p;
		int x=app.gchr_x[num];
		int y=app.gchr_y[num];
		for( i=0; i<app.kakoi_cnt; i++ ) {
			p=app.kakoi_num[i];
			if( x>=app.gchr_x[p] && x<app.gchr_x[p]+app.gchr_atr_size_x[p] &&
				y>=app.gchr_y[p] && y<app.gchr_y[p]+app.gchr_atr_size_y[p] ) {
					ret=p;
					break;
			}
		}
		return ret;
	}

	// 囲いマップ参照
	private int kakoi_wlk_chk( gameSystem.GameLib app, int mx, int my ) {
		int ret=-1;
		int i, m, tx, ty, sx, sy;

		// Works in 60-unit tiles and returns -1 outside every kakoi, 0 inside and 1 on tile (tx+1,
		// ty+2). A kakoi at 120,60 sized 180 by 180 covers tiles 2..4 by 1..3, and only tile (3,3)
		// returns 1.
		for( i=0; i<app.kakoi_cnt; i++ ) {
			m=app.kakoi_num[i];
			tx=app.gchr_x[m]/60;
			ty=app.gchr_y[m]/60;
			sx=app.gchr_atr_size_x[m]/60;
			sy=app.gchr_atr_size_y[m]/60;
			if( mx>=tx && mx<tx+sx && my>=ty && my<ty+sy ) {
				ret=0;
				
				if( mx==tx+1 && my==ty+2 ) {
					ret=1;
				}
				break;
			}
		}
		return ret;
	}

	// 空飛ぶ物を降りる座標を補正
	private void airship_ori_pos_hosei( gameSystem.GameLib app ) {
		// Uses the same center-to-grid snap as mode 2 of airship_oriru_chk.
		app.air_ship_obj_x =	(short)((( ( app.gchr_x[app.plyIdx] + ( app.gchr_atr_size_x[app.plyIdx] / 2 ) ) / 60 ) * 60  ));
		app.air_ship_obj_y =	(short)((( ( app.gchr_y[app.plyIdx] + ( app.gchr_atr_size_y[app.plyIdx] / 2 ) ) / 60 ) * 60  ));
	}

	// 飛空船状態（空の上)
	private bool airship_top_chk( gameSystem.GameLib app, int num ) {
		bool ret = false;
		// For the player, flight mode must be 2 and air_ship_ofy at least 48. Other characters
		// need image 109 and z/4096 of at least 48.
		if( num==app.plyIdx ) {
			if( app.scr_flg[KEY_DIR_25]==2 ) {
				if( app.air_ship_ofy >= 48 ) {
					ret=true;
				}
			}
		} else {
			if( app.gchr_image_num[num]==109 ) {
				if( app.gchr_z[num]/4096.0f >= 48.0f) {
					ret=true;
				}
			}
		}
		return ret;
	}


}
