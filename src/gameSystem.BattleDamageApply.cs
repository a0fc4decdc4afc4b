/*
 * Shows and then commits queued battle damage requests. Each req_dam_tbl row holds a target index
 * in column 0, a kind code in column 2, a display timer in column 3, a start delay in column 4 and
 * a first-frame counter in column 7. The signed amount sits in req_dam_tbl_num: negative for
 * damage, positive for recovery, zero for misses and status hits. dam_draw runs every frame, draws
 * the numbers and changes only the btl_chr_hp_write and btl_chr_sp_write display values.
 * btl_act_end then applies the same rows to btl_chr_hp and btl_chr_sp, handles deaths and the
 * pursuit check, and empties the table. The other helpers test which side two characters are on
 * and roll and award treasure-box contents.
 */
using UnityEngine;using System.Collections;//バトルプレイ's
#pragma warning disable 162 //コンパイル時の到達不能コード警告を非表示
public partial class gameSystem{
	//---------------------------------------------------
	//バトル中
	void dam_draw(GameLib	app){//攻撃結果描画関数
		int	i, j,	t_pos_x, t_pos_y, tt_pos, t_wk;
		int dam_tmp = 0;
		int move_tmp = 0;
		int wk_kazu_keta;

		{
			// Cleared here and set again by any live row, so after the loop it tells whether any
			// number is still on screen.
			app.draw_dam_num_chk = false;
			// Only slots below dam_req_idx_max are scanned; rows whose target is -1 (freed) or
			// whose timer is -1 (finished) are skipped.
			for(i=0;i<app.dam_req_idx_max;i++){
				if(app.req_dam_tbl[i][0] == -1 || app.req_dam_tbl[i][3] == -1){
					continue;
				}
				app.draw_dam_num_chk = true;
				// A dead target's row is not drawn; the else branch at the end hides it but keeps
				// column 0, so btl_act_end still visits and frees the slot.
				if(app.btl_chr_hp[app.req_dam_tbl[i][0]] > 0){
					// Column 4 is a start delay counted down once per frame; drawing and the
					// first-frame effects wait until it reaches 0.
					if(app.req_dam_tbl[i][4] == 0){
						// Kind 9 draws nothing: it sets SYS_KEY_BUTTON_OFF in other_flg and frees
						// the slot at once, though the timer steps below still run for it this
						// frame.
						if(app.req_dam_tbl[i][2] == 9){
							app.other_flg |= SYS_KEY_BUTTON_OFF;
							app.req_dam_tbl[i][0] = -1;
							app.req_dam_tbl_num[i] = 0;
							app.req_dam_tbl[i][2] = 0;
						}else{
							//x描画位置計算
							t_pos_x = (int)pos_x_get(app, app.req_dam_tbl[i][0], app.btl_chr_cen_x[app.req_dam_tbl[i][0]])
							+ shared_data.btl_scr_ofs_x - screen_ofx;
							//y描画位置計算
							if(app.btl_com_dat != 1 && app.big_emy_flg && app.req_dam_tbl[i][0] >= app.btl_ply_max){
								// Big enemies, when btl_com_dat is not 1, anchor the number at 70%
								// of the scaled half height. Example: height 200 and scale 1.0
								// give 200>>1 = 100 pixels above the down point normally, but
								// 140>>1 = 70 here.
								t_pos_y = (int)pos_y_get(app, app.req_dam_tbl[i][0], app.btl_chr_down_y[app.req_dam_tbl[i][0]])
								- ((int)(app.btl_chr_height[app.req_dam_tbl[i][0]] * app.btl_chr_scale[app.req_dam_tbl[i][0],0] * 0.7f) >> 1);
							}else{
								t_pos_y = (int)pos_y_get(app, app.req_dam_tbl[i][0], app.btl_chr_down_y[app.req_dam_tbl[i][0]])
								- ((int)(app.btl_chr_height[app.req_dam_tbl[i][0]] * app.btl_chr_scale[app.req_dam_tbl[i][0],0]) >> 1);
							}
							// Bit 33554432 of btl_chr_flg2 overrides both cases with the unscaled
							// half height.
							if((app.btl_chr_flg2[app.req_dam_tbl[i][0]] & 33554432) != 0){
								t_pos_y = (int)pos_y_get(app, app.req_dam_tbl[i][0], app.btl_chr_down_y[app.req_dam_tbl[i][0]])
								- (app.btl_chr_height[app.req_dam_tbl[i][0]] >> 1);
							}
							// tt_pos is the magnitude used for drawing and counters; an amount of
							// -1234 gives 1234.
							tt_pos = app.req_dam_tbl_num[i];
							if(tt_pos < 0)
								tt_pos *= -1;
							//ダメージ描画
							if(app.req_dam_tbl_num[i] < 0){
								// Hits on enemies, except kind KEY_DIR_13, flag that enemy's HP
								// bar for redraw, feed counter 1103 and raise btl_damage_max.
								if(app.req_dam_tbl[i][2] != KEY_DIR_13 && app.req_dam_tbl[i][0] >= app.btl_ply_max){
									app.dam_bar_write_flg[app.req_dam_tbl[i][0] - app.btl_ply_max] = true;
									Update_Counter(app, 1103, tt_pos);
									if(app.btl_damage_max < tt_pos){
										app.btl_damage_max = tt_pos;
									}
								}
								wk_kazu_keta = kazu_keta_get(app,tt_pos);
								// The x offset grows with the digit count, and the division
								// happens first: a multi_dam_pos x of 10 with 4 digits gives
								// 10/4*4 = 8. The y offset is the next element of the same pair.
								dam_tmp = multi_dam_pos[app.req_dam_tbl[i][5]*2] / 4 * wk_kazu_keta;
								move_tmp = multi_dam_pos[app.req_dam_tbl[i][5]*2 + 1];
								int wk_color = 0;
								if(app.req_dam_tbl[i][2] == 6){//集中
									wk_color = 2;
								}else if(app.req_dam_tbl[i][2] == KEY_DIR_11){//気合
									wk_color = 4;
								}
								if(app.req_dam_tbl[i][2] != KEY_DIR_13){
									// Four or more digits use the animated per-digit draw unless
									// auto battle is on or being switched; all other cases use the
									// static draw with a rising offset.
									if(wk_kazu_keta >= 4 && app.btl_auto_flg == false && app.btl_auto_flg_chg_chk_flg == false){
										btl_kazu_ani_draw(app, i, t_pos_x + dam_tmp, t_pos_y + 5 + move_tmp, wk_kazu_keta, wk_color, 0);
									}else{
										// The timer is clamped to 14 so dam_move[14 - timer] stays
										// between index 0 (timer 14) and index 14 (timer 0).
										if(app.req_dam_tbl[i][3] > 14){
											app.req_dam_tbl[i][3] = 14;
											app.req_dam_tbl[i][6] = app.req_dam_tbl[i][3];
										}
										draw_btl_kazu_img(app, tt_pos, 1, t_pos_x + dam_tmp, t_pos_y - KEY_DIR_18 - dam_move[14 - app.req_dam_tbl[i][3]] + move_tmp, wk_color, 0, 0);
									}
								}
								// In auto battle a timer of 2 drops to 0, so the decrement below
								// ends the display this frame.
								if(app.btl_auto_flg && app.req_dam_tbl[i][3] == 2){
									app.req_dam_tbl[i][3] = 0;
								}
								// Column 7 is 0 only on the first drawn frame. Animations, voices,
								// counters and display-value changes below therefore happen once
								// per row.
								if(app.req_dam_tbl[i][7] == 0){
									if(app.req_dam_tbl[i][0] < app.btl_ply_max){
										if(app.req_dam_tbl[i][2] != KEY_DIR_13){
											Update_Counter(app, 1010, tt_pos);
										}
										if(app.req_dam_tbl[i][2] != KEY_DIR_12){
											// The player's model slot is scr_hensu[269 + target];
											// models whose animation type is 5 play motion 6, the
											// others play motion 3.
											if(cobj_ani_type[(0 + app.scr_hensu[(269 + app.req_dam_tbl[i][0])])] == 5){//ダメージ系アニメがあるキャラならそっちを再生
												btl_animation_req(app.scr_hensu[(269 + app.req_dam_tbl[i][0])] ,6, 0.05f,1);
											}else{
												btl_animation_req(app.scr_hensu[(269 + app.req_dam_tbl[i][0])] ,3, 0.05f,1);
											}
										}
										// tt_pos is reused as the model slot. The voice is
										// btl_voi_start_tbl[6, slot*2] plus a random offset below
										// the count stored in the next column.
										tt_pos = app.scr_hensu[(269 + app.req_dam_tbl[i][0])];
										t_wk = btl_voi_start_tbl[6,(tt_pos*2)];
										t_wk += (srnd(app))%btl_voi_start_tbl[6,(tt_pos*2)+1];
										voice_req(KEY_DIR_28 + t_wk);
									}else{
										// Enemies play the motion index that btl_emy_ani_idx_chk
										// returns for 6. They speak only when a boss voice set is
										// active and boss_voi_tbl_idx_get does not return -1.
										j = btl_emy_ani_idx_chk(app, app.req_dam_tbl[i][0],6);
										btl_emy_animation_req(app.req_dam_tbl[i][0] - app.btl_ply_max, j ,0.05f,1);
										if(app.btl_voi_boss_idx != -1){
											tt_pos = boss_voi_tbl_idx_get(app.btl_emy_no[(app.req_dam_tbl[i][0]-app.btl_ply_max)]);
											if(tt_pos != -1){
												t_wk = btl_voi_start_tbl[6,(tt_pos*2)];
												t_wk +=(srnd(app))%btl_voi_start_tbl[6,(tt_pos*2)+1];
												voice_req(KEY_DIR_28 + t_wk);
											}
										}
									}
									// The combo counter stops at 999. The best combo is recorded
									// and sent to counter 1012 only when the acting character is a
									// player.
									if(app.req_dam_tbl[i][2] != KEY_DIR_12 && app.req_dam_tbl[i][2] != 8 && app.req_dam_tbl[i][2] != KEY_DIR_8){// 攻撃じゃないならカウンターは増えない
										app.skl_combo_draw_num_sub += 1;
										if(app.skl_combo_draw_num_sub > 999){
											app.skl_combo_draw_num_sub = 999;
										}
										app.skl_combo_num_flg = true;
										app.dam_draw_num += 1;
										if(app.btl_act_que_tbl[0] < app.btl_ply_max && app.skl_combo_draw_num_max < app.skl_combo_draw_num_sub)
										{
											app.skl_combo_draw_num_max = app.skl_combo_draw_num_sub;
											Update_Counter(app, 1012, app.skl_combo_draw_num_max);
										}
									}
									// HP kinds (not 1, 10 or KEY_DIR_8) move the displayed HP of
									// still-standing targets by the signed amount.
									if(app.req_dam_tbl[i][2] != 1 && app.req_dam_tbl[i][2] != KEY_DIR_8 && app.req_dam_tbl[i][2] != 10 && app.btl_chr_hp_write[app.req_dam_tbl[i][0]] > 0){
										app.btl_chr_hp_write[app.req_dam_tbl[i][0]] += app.req_dam_tbl_num[i];//普通に描画
										// At 0 displayed HP, kind 8 or a nonzero non_death_chk
										// keeps 1. Otherwise, if the victim is the current actor
										// in a player combo, bcombo_num_idx jumps to its maximum,
										// which ends that combo.
										if(app.btl_chr_hp_write[app.req_dam_tbl[i][0]] <= 0){
											if(app.req_dam_tbl[i][2] == 8 || non_death_chk(app,app.req_dam_tbl[i][0]) != 0){
												app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = 1;
											}else if(app.req_dam_tbl[i][0] == app.btl_act_que_tbl[0] && app.bcombo_ply_flg){
												app.bcombo_num_idx = app.bcombo_num_max;
											}
										}
										//ダメージ総量チェック系カードダメージ描画
										if(app.req_dam_tbl[i][0] >= app.btl_ply_max && app.scr_hensu[(317)] == 999){
											app.btl_total_dam += (app.req_dam_tbl_num[i] * (-1));
											if(slong_get(app, app.scr_hensu, 1079) < app.btl_total_dam){//最高記録
												slong_set(app, app.scr_hensu, 1079, app.btl_total_dam);
												if(app.btl_total_dam >= 100000000){//1億ダメ
													app.scr_flg[193] = 1;
												}
												app.scr_flg[194] = 1;
												trophy_data_chk(app, 1079);
											}
											app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = app.btl_chr_hp_max[app.req_dam_tbl[i][0]];
										}
									}else if(app.req_dam_tbl[i][2] == 1 || app.req_dam_tbl[i][2] == KEY_DIR_8){//SP減少
										// SP-drain kinds lower the displayed SP, floored at 0.
										app.btl_chr_sp_write[app.req_dam_tbl[i][0]] += app.req_dam_tbl_num[i];
										if(app.btl_chr_sp_write[app.req_dam_tbl[i][0]] < 0){
											app.btl_chr_sp_write[app.req_dam_tbl[i][0]] = 0;
										}
									}
								}
							}else if(app.req_dam_tbl_num[i] > 0){//回復用
								// SP recovery (kinds 1 and 10) is added to the displayed SP on the
								// first frame and capped at btl_chr_sp_max.
								if(app.req_dam_tbl[i][2] == 1 || app.req_dam_tbl[i][2] == 10){//SP回復
									draw_btl_kazu_img(app, tt_pos, 1, t_pos_x, t_pos_y - (10-app.req_dam_tbl[i][3])*2, 3, 0, 0);
									if(app.req_dam_tbl[i][7] == 0){
										app.btl_chr_sp_write[app.req_dam_tbl[i][0]] += app.req_dam_tbl_num[i];
										if(app.btl_chr_sp_write[app.req_dam_tbl[i][0]] > app.btl_chr_sp_max[app.req_dam_tbl[i][0]]){
											app.btl_chr_sp_write[app.req_dam_tbl[i][0]] = app.btl_chr_sp_max[app.req_dam_tbl[i][0]];
										}
									}
								}else{//回復
									draw_btl_kazu_img(app, tt_pos, 1, t_pos_x, t_pos_y - (10-app.req_dam_tbl[i][3])*2, 1, 0, 0);
									// Healing a living enemy flags its HP bar for redraw. HP is
									// added only while the displayed HP is above 0, so a downed
									// target is not revived here.
									if(app.req_dam_tbl[i][0] >= app.btl_ply_max && app.btl_chr_hp_write[app.req_dam_tbl[i][0]] > 0){
										app.dam_bar_write_flg[app.req_dam_tbl[i][0] - app.btl_ply_max] = true;//反映が必要
									}
									if(app.req_dam_tbl[i][7] == 0 ){
										if(app.req_dam_tbl[i][2] != 1 && app.req_dam_tbl[i][2] != 10 && app.btl_chr_hp_write[app.req_dam_tbl[i][0]] > 0){
											app.btl_chr_hp_write[app.req_dam_tbl[i][0]] += app.req_dam_tbl_num[i];//普通に
										}
									}
								}
							}else{//状態異常、数値なし
								//ダメ以外の変動
								if(app.req_dam_tbl[i][2] == 3 || app.req_dam_tbl[i][2] == 4 || app.req_dam_tbl[i][2] == 11
								|| app.req_dam_tbl[i][2] == KEY_DIR_0 || app.req_dam_tbl[i][2] == KEY_DIR_1 || app.req_dam_tbl[i][2] == 14 || app.req_dam_tbl[i][2] == 5
								|| app.req_dam_tbl[i][2] == KEY_DIR_3 || app.req_dam_tbl[i][2] == KEY_DIR_4 || app.req_dam_tbl[i][2] == KEY_DIR_5 || app.req_dam_tbl[i][2] == KEY_DIR_6 ){
								}else if(app.req_dam_tbl[i][2] == KEY_DIR_9){//first actボーナス
									// The bonus applies once, on the frame the timer reaches 0,
									// and only when the actor is a player. It adds sp_max /
									// KEY_DIR_8 to the displayed SP, caps it, then writes it at
									// once to btl_chr_sp and to scr_hensu[410 + slot].
									if(app.req_dam_tbl[i][3] == 0 && app.btl_act_que_tbl[0] < app.btl_ply_max){
										app.btl_chr_sp_write[app.btl_act_que_tbl[0]] += app.btl_chr_sp_max[app.btl_act_que_tbl[0]] / KEY_DIR_8;
										if(app.btl_chr_sp_write[app.btl_act_que_tbl[0]] > app.btl_chr_sp_max[app.btl_act_que_tbl[0]]){
											app.btl_chr_sp_write[app.btl_act_que_tbl[0]] = app.btl_chr_sp_max[app.btl_act_que_tbl[0]];
										}
										//即時反映
										app.btl_chr_sp[app.btl_act_que_tbl[0]] = app.btl_chr_sp_write[app.btl_act_que_tbl[0]];
										app.scr_hensu[410 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]] = (short)app.btl_chr_sp[app.btl_act_que_tbl[0]];
									}
								}else{
									//ミス描画
									draw_ptn_sub(app, 288, t_pos_x - 90 + multi_dam_pos[app.req_dam_tbl[i][5]*2],
									 t_pos_y - ((10 - app.req_dam_tbl[i][3])<<1) + multi_dam_pos[app.req_dam_tbl[i][5]*2 + 1], 60, 60, 0);
								}
							}
							// Final clamp of the displayed HP to 0..btl_chr_hp_max, with 1 instead
							// of 0 when non_death_chk is nonzero.
							if(app.btl_chr_hp_write[app.req_dam_tbl[i][0]] <= 0){
								app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = 0;
								if(non_death_chk(app, app.req_dam_tbl[i][0]) != 0){
									app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = 1;
								}
							}
							if(app.btl_chr_hp_write[app.req_dam_tbl[i][0]] > app.btl_chr_hp_max[app.req_dam_tbl[i][0]]){
								app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = app.btl_chr_hp_max[app.req_dam_tbl[i][0]];
							}
						}//ウエイトでないなら
						//timer処理
						app.req_dam_tbl[i][3]--;
						// The timer falls and the frame counter rises. Once the timer goes below
						// 0, the row is marked finished, its counters reset and its six
						// btl_dam_moji digit records cleared, while column 0 stays for
						// btl_act_end.
						app.req_dam_tbl[i][7]++;
						if(app.req_dam_tbl[i][3] < 0){
							app.req_dam_tbl[i][3] = -1;
							app.req_dam_tbl[i][7] = 0;
							app.req_dam_tbl[i][4] = 0;
							for(j=0;j<6;j++){
								app.btl_dam_moji[i][j][0] = -1;
								app.btl_dam_moji[i][j][1] = -1;
								app.btl_dam_moji[i][j][2] = 0;
							}
						}
					}else{
						// Still waiting: only the delay counts down and nothing is drawn.
						app.req_dam_tbl[i][4]--;
					}
				}else{//死亡しているので表示を消す
					// Hidden but still occupied until btl_act_end frees it.
					app.req_dam_tbl[i][3] = -1;
					app.req_dam_tbl[i][6] = -1;
					app.req_dam_tbl[i][4] = 0;
				}
			}//for req
			//req処理終了
			if(!app.draw_dam_num_chk){
				// When no number remains on screen, the status-change flags of living characters
				// are cleared.
				for(i=0;i<app.btl_chr_max;i++){
					if(app.btl_chr_hp_write[i] > 0 && app.btl_chr_stat_chg_flg[i] != 0){
						app.btl_chr_stat_chg_flg[i] = 0;
					}
				}
			}
		}
	}
//-------------------------------------------------------
	void hako_break_chk(GameLib app, int idx){//箱割れチェック
		// Acts only on enemies whose monster_dat_tbl row has bit 256 in column KEY_DIR_7, and only
		// before takara_op_end and for enemy numbers 144 and up. It plays animations on enemy slot
		// 5 and model 8 + enemy slot, requests motion 3 on the target and fades character
		// btl_ply_max + 5. It also sets the target's agility to takara_spd and starts a KEY_DIR_18
		// wait.
		if(idx >= app.btl_ply_max && (app.monster_dat_tbl[idx-app.btl_ply_max][KEY_DIR_7] & 256) != 0){
			if(app.takara_op_end == false && app.btl_emy_no[idx-app.btl_ply_max] >= 144){
				btl_emy_animation_req(5,5 ,0.0f,0);
				if(GSYS.cobj_data_obj[(8 + idx - app.btl_ply_max)] != null){
					GSYS.cobj_data_obj[(8 + idx - app.btl_ply_max)].animation.Play(emy_anime_name_tbl[1]);
				}
				btl_emy_animation_req(idx-app.btl_ply_max,3 ,0.0f,0);//姿消え
				btl_chr_alpha_req_set(app, app.btl_ply_max + 5, 0, 5, 10);
				app.btl_chr_agl[idx] = app.takara_spd;
				app.takara_num = 0;//割れ文言
				app.takara_op_ani_wait = KEY_DIR_18;
			}
		}
	}
	/// <summary>
	/// Returns 0 for any arguments.
	/// </summary>
	int atk_hani_chg_soubi_chk(GameLib app, int idx, int mode){//装備チェック、範囲変更優先有り判定
		int flg = 0;
		return flg;
	}
	void btl_act_end(GameLib app, int mode){//行動内ステート処理
		int	i;
		// tuigeki_over_point holds the pursuit target (-1 for none), and tuigeki_point_chk records
		// which rule chose it so the first choice sticks.
		int tuigeki_over_point = -1;
		sbyte	tuigeki_point_chk = 0;
		sbyte	death_cut_in_check = 0;

		app.btl_pha = 5;//終了処理
		// While a player combo still has steps left, nothing is committed and the queued rows are
		// kept.
		if(app.bcombo_num_idx < app.bcombo_num_max && app.bcombo_ply_flg){
		}else{
			//数値の増減を反映＋装備損傷
			for(i=0;i<180;i++){
				// All 180 slots are scanned, not just dam_req_idx_max, so every pending row is
				// committed and freed.
				if(app.req_dam_tbl[i][0] != -1){
					// Real HP and SP change only for living targets without flag 131072, the flag
					// get_takara_set puts on boxes. SP drain (KEY_DIR_8) goes to the else branch
					// and applies even to dead targets.
					if(app.btl_chr_hp[app.req_dam_tbl[i][0]] > 0 && (app.btl_chr_flg[app.req_dam_tbl[i][0]] & 131072) == 0
					&& app.req_dam_tbl[i][2] != KEY_DIR_8){
						//通常ならHP、SPなら別
						if(app.req_dam_tbl[i][2] != 1 && app.req_dam_tbl[i][2] != 10){
							// HP is clamped to 0..max; an amount of -500 on 300 HP leaves 0.
							app.btl_chr_hp[app.req_dam_tbl[i][0]] += app.req_dam_tbl_num[i];
							if(app.btl_chr_hp[app.req_dam_tbl[i][0]] > app.btl_chr_hp_max[app.req_dam_tbl[i][0]]){
								app.btl_chr_hp[app.req_dam_tbl[i][0]] = app.btl_chr_hp_max[app.req_dam_tbl[i][0]];
							}
							if(app.btl_chr_hp[app.req_dam_tbl[i][0]] < 0){
								app.btl_chr_hp[app.req_dam_tbl[i][0]] = 0;
							}
							//ダメージ総量チェック系カード用処理
							if(app.req_dam_tbl[i][0] >= app.btl_ply_max){
								// Under the damage-total card, or against enemy number 999, enemy
								// HP returns to maximum, matching what dam_draw shows.
								if(app.scr_hensu[317] == 999
								|| app.btl_emy_no[app.req_dam_tbl[i][0]-app.btl_ply_max] == 999
								|| app.btl_emy_no[app.req_dam_tbl[i][0]-app.btl_ply_max] == 999
								|| app.btl_emy_no[app.req_dam_tbl[i][0]-app.btl_ply_max] == 999
								|| app.btl_emy_no[app.req_dam_tbl[i][0]-app.btl_ply_max] == 999){
									app.btl_chr_hp[app.req_dam_tbl[i][0]] = app.btl_chr_hp_max[app.req_dam_tbl[i][0]];
								}
							}
							if(app.req_dam_tbl_num[i] < 0){
								// Unless other_flg has the USER_KEY_BUTTON_MAX bit, damage clears
								// confusion (2048) and charm (8192) unless flags 262144 and 65536
								// protect them. It also turns a target whose vector is nonzero by
								// 180 degrees, unless flag 32768 is set.
								if((app.other_flg & USER_KEY_BUTTON_MAX) == 0){
									//混乱＆魅了
									if((app.btl_chr_stat[app.req_dam_tbl[i][0]] & (2048 | 8192)) != 0){
										if((app.btl_chr_flg[app.req_dam_tbl[i][0]] & 262144) == 0){
											btl_statu_reset(app, app.req_dam_tbl[i][0], 2048);//ステート消滅
										}
										if((app.btl_chr_flg[app.req_dam_tbl[i][0]] & 65536) == 0){
											btl_statu_reset(app, app.req_dam_tbl[i][0], 8192);//ステート消滅
										}
										btl_stat_msg_set(app, app.req_dam_tbl[i][0]);// 魅了・混乱解除
									}
									if((app.btl_chr_flg[app.req_dam_tbl[i][0]] & 32768) == 0
									&& app.btl_chr_hp_write[app.req_dam_tbl[i][0]] > 0
									&& app.btl_chr_vector[app.req_dam_tbl[i][0]] != 0){
										app.btl_chr_vector[app.req_dam_tbl[i][0]] = 0;
										if(app.req_dam_tbl[i][0] < app.btl_ply_max){
											M_postRotate2(0 + app.scr_hensu[(269 + app.req_dam_tbl[i][0])], 0.0f, 180, 0.0f);
										}else{
											M_postRotate2(8 + app.req_dam_tbl[i][0] - app.btl_ply_max, 0.0f, 180, 0.0f);
										}
									}
								}
								// Except for kind 8, damage removes guard bit 4 and the
								// SYS_KEY_BUTTON_OFF bit, and destroys a player's effect object
								// with a resource-unload request. A treasure box also gets its
								// break check.
								if(app.req_dam_tbl[i][2] != 8){
									if((app.btl_chr_flg2[app.req_dam_tbl[i][0]] & SYS_KEY_BUTTON_OFF) != 0){
										app.btl_chr_flg2[app.req_dam_tbl[i][0]] &= (~SYS_KEY_BUTTON_OFF);
										app.btl_chr_flg[app.req_dam_tbl[i][0]] &= ~4;// ガードを消す処理
										if(app.req_dam_tbl[i][0] < app.btl_ply_max && app.btl_efe_obj_id[app.scr_hensu[(269 + app.req_dam_tbl[i][0])]] != null){
											GameObject.Destroy(app.btl_efe_obj_id[app.scr_hensu[(269 + app.req_dam_tbl[i][0])]]);
											app.btl_efe_obj_id[app.scr_hensu[(269 + app.req_dam_tbl[i][0])]] = null;
											GSYS.res_unload_req_flg = 1;
										}
									}
									if(app.req_dam_tbl[i][0] >= app.btl_ply_max && (app.monster_dat_tbl[app.req_dam_tbl[i][0]-app.btl_ply_max][KEY_DIR_7] & 256) != 0){
										if(app.takara_op_end == false){
											hako_break_chk(app, app.req_dam_tbl[i][0]);
										}
									}
								}
								if(app.req_dam_tbl[i][0] < app.btl_ply_max){
									app.non_dam_flg = false;//ノンダメフラグ終わり
								}
							}
							// The display value is synced to the committed HP so the next dam_draw
							// starts from it.
							app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = app.btl_chr_hp[app.req_dam_tbl[i][0]];
						}else{//SP攻撃の場合は常時直接反映
							// SP kinds change real SP directly, clamped to 0..max, then sync the
							// display value.
							app.btl_chr_sp[app.req_dam_tbl[i][0]] += app.req_dam_tbl_num[i];
							if(app.btl_chr_sp[app.req_dam_tbl[i][0]] > app.btl_chr_sp_max[app.req_dam_tbl[i][0]]){
								app.btl_chr_sp[app.req_dam_tbl[i][0]] = app.btl_chr_sp_max[app.req_dam_tbl[i][0]];
							}
							if(app.btl_chr_sp[app.req_dam_tbl[i][0]] < 0){
								app.btl_chr_sp[app.req_dam_tbl[i][0]] = 0;
							}
							app.btl_chr_sp_write[app.req_dam_tbl[i][0]] = app.btl_chr_sp[app.req_dam_tbl[i][0]];
						}
						// At 0 HP, kind 8 or a nonzero non_death_chk leaves 1 HP. Otherwise
						// btl_death_set runs, and an enemy death sets death_cut_in_check.
						if(app.btl_chr_hp[app.req_dam_tbl[i][0]] <= 0){//死亡なら反映
							if(app.req_dam_tbl[i][2] == 8){
								app.btl_chr_hp[app.req_dam_tbl[i][0]] = 1;
								app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = 1;
							}else if(non_death_chk(app, app.req_dam_tbl[i][0]) != 0){
								app.btl_chr_hp[app.req_dam_tbl[i][0]] = 1;
								app.btl_chr_hp_write[app.req_dam_tbl[i][0]] = 1;
							}else{
								btl_death_set(app, app.req_dam_tbl[i][0],0);
								if(app.req_dam_tbl[i][0] >= app.btl_ply_max){
									death_cut_in_check = 1;
								}
							}
						}
						// For players the committed values go back into script variables: HP
						// through sint_set2 at 394 + slot and 1115 + slot, and SP as a short at
						// 410 + slot.
						if(app.req_dam_tbl[i][0] < app.btl_ply_max){//HP・SP実体へ反映
							sint_set2(app, app.scr_hensu, (394 + app.scr_hensu[(269 + app.req_dam_tbl[i][0])]),
							(1115 + app.scr_hensu[(269 + app.req_dam_tbl[i][0])]), app.btl_chr_hp[app.req_dam_tbl[i][0]] );
							app.scr_hensu[(410 + app.scr_hensu[(269 + app.req_dam_tbl[i][0])])] = (short)app.btl_chr_sp[app.req_dam_tbl[i][0]];
						}
					}else if(app.req_dam_tbl[i][2] == KEY_DIR_8){//SP吸い取り判定
						// Drain floors SP at 0 but does not cap it at the maximum.
						app.btl_chr_sp[app.req_dam_tbl[i][0]] += app.req_dam_tbl_num[i];
						if(app.btl_chr_sp[app.req_dam_tbl[i][0]] < 0){
							app.btl_chr_sp[app.req_dam_tbl[i][0]] = 0;
						}
						if(app.req_dam_tbl[i][0] < app.btl_ply_max){
							app.scr_hensu[(410 + app.scr_hensu[(269 + app.req_dam_tbl[i][0])])] = (short)app.btl_chr_sp[app.req_dam_tbl[i][0]];
						}
					}
					//追撃判定
					if(app.req_dam_tbl[i][2] == 2 || app.req_dam_tbl[i][2] == 6){
						// Pursuit candidates are hits of kind 2 or 6 when btl_com_dat is not 9.
						if(app.btl_com_dat != 9){//通常攻撃・スキル
							//追撃の検査、条件はプレイヤーからエネミー、エネミーからプレイヤーの行動で実行
							if(app.btl_act_que_tbl[0] < app.btl_ply_max && app.req_dam_tbl[i][0] >= app.btl_ply_max ||
								app.btl_act_que_tbl[0] >= app.btl_ply_max && app.req_dam_tbl[i][0] < app.btl_ply_max ||
								app.atk_tuigeki_flg){
									if(atk_hani_chg_soubi_chk(app, app.btl_act_que_tbl[0], -1) != 0){
										//チェイン判定
										if(tuigeki_point_chk == 0 && app.atk_tuigeki_flg){
											tuigeki_over_point = app.keep_tuigeki_idx;
											app.other_flg &= (~32);//追跡検知OFF
											tuigeki_point_chk = 1;
											app.atk_tuigeki_flg = false;
										}else if(app.btl_chr_hp[app.req_dam_tbl[i][0]] <= 0 || (app.btl_chr_flg[app.req_dam_tbl[i][0]] & 131072) != 0){
											if(tuigeki_point_chk == 0){
												tuigeki_over_point = app.req_dam_tbl[i][0];
												app.other_flg &= (~32);//追跡検知OFF
												tuigeki_point_chk = 1;
											}
											app.keep_tuigeki_idx = (sbyte)app.req_dam_tbl[i][0];
											app.atk_tuigeki_flg = true;
										}else if(tuigeki_point_chk != 2 && (app.other_flg & 8) == 0
											&& (app.btl_chr_stat[app.req_dam_tbl[i][0]] & 3328) == 0 && (app.btl_chr_stat[app.req_dam_tbl[i][0]] & 16384) != 0){ // 混乱・魅了・目眩でない＆ロックオン状態
											tuigeki_over_point = app.req_dam_tbl[i][0];
											app.Attack_Target = (short)tuigeki_over_point;
											app.other_flg &= (~32);//追跡検知OFF
											tuigeki_point_chk = 2;
										}
									}else if(tuigeki_point_chk == 0){
										// The first qualifying target becomes the pursuit point;
										// later ones are ignored because tuigeki_point_chk is then
										// 1.
										tuigeki_over_point = app.req_dam_tbl[i][0];
										app.other_flg &= (~32);//追跡検知OFF
										tuigeki_point_chk = 1;
									}
							}
						}
					}
					// Frees the slot for the next action.
					app.req_dam_tbl[i][0] = -1;
					app.req_dam_tbl[i][1] = 0;
					app.req_dam_tbl_num[i] = 0;
					app.req_dam_tbl[i][2] = 0;
				}
			}
			app.dam_req_idx_max = 0;
			app.stan_chk_dam_idx = (sbyte)(-1);
			// btl_tuigeki_chk runs after the loop so it sees every death and HP change from this
			// action.
			if(tuigeki_over_point != -1){//死亡数の変動等反映してから追撃判定
				btl_tuigeki_chk(app, tuigeki_over_point);
			}
				//状態異常等の管理
				for(i=0;i<app.btl_chr_max;i++){
					// A living player still in its normal motion (motion_chg_chk mode 1) switches
					// to motion 11 and then KEY_DIR_0 when it has any status bit from 256 to 8192
					// or HP below a fifth of max. For example, max 500 gives a threshold of 100,
					// so 99 HP qualifies.
					if(app.btl_chr_hp_write[i] > 0 && i < app.btl_ply_max){//死んでない時に
						if(cobj_ani_type[0 + app.scr_hensu[(269 + i)]] == (motion_chg_chk(app, i,1))){
							if((app.btl_chr_stat[i] & (256 | 512 | 1024 | 2048 | 4096 | 8192)) != 0
							|| app.btl_chr_hp[i] < app.btl_chr_hp_max[i] / 5){
								btl_animation_req(app.scr_hensu[(269 + i)] ,11, 0.05f,1);
								btl_animation_req(app.scr_hensu[(269 + i)] ,KEY_DIR_0, 0.0f,2);
								obj_ani_end_set(app, motion_chg_chk(app, i,1),0 + app.scr_hensu[(269 + i)], 0);
							}
						}
						//戻りもやっとく
						if(cobj_ani_type[0 + app.scr_hensu[(269 + i)]] == KEY_DIR_0 && (app.btl_chr_stat[i] & (256 | 512 | 1024 | 2048 | 4096 | 8192)) == 0
						&& app.btl_chr_hp[i] >= app.btl_chr_hp_max[i] / 5){
							// In the reverse case, a player in KEY_DIR_0 with none of those bits
							// and HP at or above the threshold returns to its normal motion.
							btl_animation_req(app.scr_hensu[(269 + i)] ,KEY_DIR_1, 0.0f,1);
							btl_animation_req(app.scr_hensu[(269 + i)] ,motion_chg_chk(app, i,1), 0.0f,2);
							obj_ani_end_set(app, KEY_DIR_0,((0 + app.scr_hensu[(269 + i)])), 0);
						}
					}
				}
		}

		//行動エフェクトフラグ戻しとか
		if(mode != 1 && app.btl_pha == 5){
			// Cleanup runs only when mode is not 1 and btl_pha is still 5. The actor keeps its
			// guard only if other_flg has the KEY_DIR_4 bit.
			if((app.other_flg & KEY_DIR_4) == 0){
				app.btl_chr_flg[app.btl_act_que_tbl[0]] &= ~4;// ガードを消す処理
				app.btl_chr_flg2[app.btl_act_que_tbl[0]] &= (~SYS_KEY_BUTTON_OFF);
			}
			// Bits 268435456 and 2 are cleared on every character.
			for(i=0;i<app.btl_chr_max;i++){
				app.btl_chr_flg[i] &= (~(268435456 | 2));
			}
			app.other_flg &= (~256);
			nor_atk_flg_reset(app);
			// The scan limit is reset here only when no player combo is still running.
			if(app.bcombo_num_idx >= app.bcombo_num_max || !app.bcombo_ply_flg){
				app.dam_req_idx_max = 0;
			}
			app.boss_ring_roll_num2 = 1;
		}
		// Status display is redrawn on every call, whatever the mode.
		app.ply_stat_draw_flg = 1;
	}
//-------------------------------------------------------
	//バトル処理

	int chr_grp_chk(GameLib app, int idx, int idx2){//グループチェック（同じグループなら1を返す）
		int t_tmp;

		// Players take indices below btl_ply_max and enemies the rest. With btl_ply_max 4, (1,3)
		// gives 1 and (2,5) gives 0.
		t_tmp = 0;
		if(idx < app.btl_ply_max && idx2 < app.btl_ply_max
		|| idx >= app.btl_ply_max && idx2 >= app.btl_ply_max){
			t_tmp = 1;
		}
		return t_tmp;
	}
	void get_kibako_item_set(GameLib app, int idx){//宝判定＆アイテム抽選
	int i,	wk_battle_no, wk_kara_per1000, wk_a;
		// -1 means no item.
		app.takara_item_idx = -1;
		// Enemy numbers 138 to 143 map to rows 0 to 5. Two random draws are taken in order: a
		// per-mille roll (0..999) to pick the item, then a percent roll (0..99) checked against
		// kara_percent.
		if(app.btl_emy_no[idx] >= 138 && app.btl_emy_no[idx] < 144){//アイテム抽選
			wk_battle_no = app.btl_emy_no[idx] - 138;
			wk_kara_per1000 = (int)((srnd(app)) % 1000);
			wk_a = (int)((srnd(app)) % 100);
			if(wk_a < kara_percent[wk_battle_no]){
				//出現率チェック
				//アイテム確定
				i = 0;
				wk_a = 0;
				// takara_tbl rows are (item, weight) pairs, and weights add up until the total
				// exceeds the per-mille roll. Example: weights 600, 300, 100 with a roll of 750
				// pass 600, stop at 900 and pick the second item. A roll at or above the weight
				// total leaves -1.
				for(; i < takara_tbl[wk_battle_no].Length / 2; i++){
					wk_a += takara_tbl[wk_battle_no][i * 2 + 1];
					if(wk_kara_per1000 < wk_a){
						app.takara_item_idx = takara_tbl[wk_battle_no][i * 2];
						break;
					}
				}
			}
		}
		// The first attempt records its result. On a retry the recorded result replaces the fresh
		// roll, so the box gives the same content.
		if(app.btl_retry_flg == 0){//リトライなしなら記録
			app.takara_item_idx_kp = app.takara_item_idx;
		}else{//リトライ時は記録したものを
			app.takara_item_idx = app.takara_item_idx_kp;
		}
	}
	void get_takara_set(GameLib app, int idx, int mode){//宝確定箱用 mode 0は出現設定
		// Mode 0 puts flag 131072 on the box whether or not it holds an item, which in btl_act_end
		// stops its HP from changing.
		if(app.takara_item_idx >= 0){//対象設定がある時
			if(mode == 0){
				app.btl_chr_flg[idx] |= 131072;
			}else{
				// Any other mode logs the item name in the language chosen by japan, and adds the
				// item only while fewer than 99 are held.
				if(japan){
					btl_msg_log_set(app,item_nam_tbl[app.takara_item_idx],"を手に入れた！",KEY_DIR_28);
				}else{
					btl_msg_log_set(app,e_item_nam_tbl[app.takara_item_idx], " found!",KEY_DIR_28);
				}
				app.moji_time = KEY_DIR_8;
				if(app.btl_auto_flg){
					app.auto_moji_non_kasoku_flg  = true;
				}
				if(app.takara_item_idx != -1 && get_have_item_num(app, app.takara_item_idx, 0) < 99){//99未満なら入手
					item_chk(app, app.takara_item_idx, 1);
				}
			}
		}else{
			if(mode == 0){
				app.btl_chr_flg[idx] |= 131072;
			}else{
				// An empty box logs a nothing-inside message and sets moji_time to 10 instead of
				// KEY_DIR_8.
				if(japan){
					btl_msg_log_set2(app,"からっぽだった・・・",KEY_DIR_8);
				}else{
					btl_msg_log_set2(app,"Nothing inside...",KEY_DIR_8);
				}
				app.moji_time = 10;
				if(app.btl_auto_flg){
					app.auto_moji_non_kasoku_flg  = true;
				}
			}
		}
	}
}
