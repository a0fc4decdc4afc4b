/// <summary>
/// ゲームシステム。
/// </summary>
public partial class gameSystem
{
	/// <summary>
	/// Advances moving character num by one frame and returns e, the result of its gchr_move_add
	/// step: 2 on arrival, 255 while still short of the target or waiting out a push delay, and 0
	/// when no motion was pending. It first animates whatever is in progress: the step toward the
	/// target, wobble, turning, sliding, bounce jumps, vertical offset, and alpha or blend fades.
	/// When nothing is pending it finishes a push and then consumes the next waypoint of the move
	/// script in slot i. The method returns 2 early when a push starts an event.
	/// </summary>
	int gchr_think(GameLib app, int num, int flg)
    {
		int  a,b,c,up;
		int uv,uaa;
		int uab,uac,uad,uae,uaf;
		int d=6;
		sbyte uag,uah;
		int uai,uaj,uak;
		int  e,f,ual,uam,uan,uao;
		short g,uap,uaq;
		int  h,i;

		// p=1 marks the character as settled this frame. The motion branch clears it, and it is
		// set again only when a push ends or a scripted character has no fade running. It gates
		// the push-end and waypoint block further down.
		int p=1;

		//それぞれの移動体を動かします

		//移動体チェック
		i=move_chr_chk(app, num);

		// The position is saved before any stepping, so gchr_bef_x/y hold where the character
		// stood at the start of this frame.
		app.gchr_bef_x[num]=app.gchr_x[num];
		app.gchr_bef_y[num]=app.gchr_y[num];

		e=0;
		f=1;
		if(app.gchr_move_type[num]==9)
		{
			f=2;
		}

		h=sub_dis_get(app, app.gchr_x[num],app.gchr_y[num],app.gchr_x[app.plyIdx],app.gchr_y[app.plyIdx]);

		//ダメージを受けてからの移動量を見て、座標設定するかしないかを決める
		if(app.gchr_x[num]!=app.gchr_object_x[num]
		   || app.gchr_y[num]!=app.gchr_object_y[num]
		    || app.gchr_old_z[num]!=0
			|| app.gchr_add_pru_cnt[num]!=0
			|| app.gchr_rot_add[num]!=0
			|| app.gchr_ang_idx[num]!=0
			|| move_char_exec_chk(app,i,num)!=0
			|| app.gchr_add_z[num]!=0
		)
		{
			// Any pending motion, including a running fade found by move_char_exec_chk, sends the
			// character through this branch.
			p=0;
			e=gchr_move_add(app, num);
			// Motion happened, so the blocked-move counter that gchr_move raises is reset.
			app.gchr_stp_cnt[num]=0;

			//主人公の場合
			if(num==app.plyIdx && e!=0 && !Scr_lock_chk(app) && app.scr_msg_wait==0
			   && app.sys_save[KEY_DIR_ANA_ALL2] !=0 && app.sys_save[KEY_DIR_16]>1
			   && (app.joyTrg &gameSystem._KEY_DIR_SELECT)!=0)
			{
				app.jidou_muki = -1; //方向変更
			}

			// The pushed character has reached its target, so the push is over.
			if(app.pshChr==num && app.gchr_x[num]==app.gchr_object_x[num] && app.gchr_y[num]==app.gchr_object_y[num])
			{
				if(app.gchr_spc[num]==5 || app.gchr_spc[num]==6)
				{
					sai_change_set(app, num);
				}
				//押し終わったので、レジスタに変数をしまう
				sp_chr_hensu_set(app, num);
				// Setting p again lets the block below clear pshChr and look for an event at the
				// pushed character's new cell.
				p=1;
			}

			// Wobble toggles gchr_add_pru between 3 and 0 every frame, and each count lasts two
			// frames. Example with cnt 2 and pru 3: pru goes to 0, then cnt becomes 1 and pru 3,
			// then pru 0, then cnt becomes 0 and pru stays 0.
			if(app.gchr_add_pru_cnt[num]!=0)
			{
				if(app.gchr_add_pru[num]==0)
				{
					app.gchr_add_pru_cnt[num]--;

					//最後までごまかしたら
					if(app.gchr_add_pru_cnt[num]==0)
					{
						app.gchr_add_pru[num]=0;
					}
					else
					{
						app.gchr_add_pru[num]=3;	//終わりじゃないならもときに戻す
					}
				}
				else
				{
					app.gchr_add_pru[num]=0;
				}
			}

			//回転
			if(app.gchr_rot_add[num]!=0)
			{
				// A gchr_rot_add of 1 turns the facing by -1, and any other nonzero value turns it
				// by +1.
				a=1;
				if(app.gchr_rot_add[num]==1)
				{
					a = -1;
				}

				b = 0;

				// With a frame delay the facing turns only on the frame the counter wraps. Example
				// with delay 3: the counter runs 1, 2, then hits 3 and resets to 0, so it turns
				// once every three frames. Waypoint setup primes the counter to the delay, so the
				// first turn comes on the first frame.
				if(app.gchr_rot_add_frame[num]!=0)
				{
					b=1;
					app.gchr_rot_add_frame_add[num] += 1;
					if(app.gchr_rot_add_frame_add[num]>=app.gchr_rot_add_frame[num])
					{
						b=0;
						app.gchr_rot_add_frame_add[num]=0;
					}
				}

				if(b==0)
				{
					app.gchr_muki[num]+=(sbyte)a;
				}
				// The mask keeps facing in 0..3, so turning -1 from 0 gives 3.
				app.gchr_muki[num]&=3;

				//喋り用の座標と会わせる
				if(app.gchr_talk_flg[num]!=-1)
				{
					app.gchr_talk_flg[num] = app.gchr_muki[num];
				}

				//移動が完了
				if(app.gchr_muki[num]==app.gchr_rot_muki[num])
				{
					app.gchr_rot_add[num]=0;
					app.gchr_rot_add_frame[num]=0;
				}
			}

			//地面を滑る
			if(app.gchr_ang_idx[num]!=0)
			{
				// A gchr_ang_idx of 1 steps the slide angle by +1, and 2 steps it by -1. One count
				// is used each time the angle wraps back to 0. Example with count 2 and idx 1: 1,
				// 2, 3, 0, 1, 2, 3, 0, which stops after 8 frames.
				a=1;
				if(app.gchr_ang_idx[num]!=1)
				{
					a = -1;
				}

				app.gchr_ang[num]+=(sbyte)a;
				app.gchr_ang[num]&=3;

				if(app.gchr_ang[num]==0)
				{
					app.gchr_ang_cnt[num] -= 1;
					if(app.gchr_ang_cnt[num]<=0)
					{
						app.gchr_ang_idx[num] = 0;
					}
				}
			}

			// This advances any alpha or blend fade that the script slot is running.
			move_char_exec(app, i,num);

			//地面にダメージで吹っ飛ばされているか
			if(app.gchr_old_z[num]!=0)
			{
				// gchr_old_z packs two digits: the tens select the pyon_spd_tbl row and the units
				// count the bounces left. Example: 23 means row 2 with 3 bounces.
				int hh = app.gchr_old_z[num] / 10;
				int wang22 = app.gchr_old_z[num] % 10;

				//速度を見て進行させるっかどうか
				up = 0;
				// The jump advances only on frames where the counter was 0 before incrementing.
				// Waypoint setup uses a default period of 1, so by default it advances every
				// frame.
				if(app.gchr_rot_add_frame_add[num]==0)
				{
					up=1;
				}
				app.gchr_rot_add_frame_add[num]+=1;

				if(app.gchr_rot_add_frame_add[num]>=app.gchr_rot_add_frame[num])
				{
					app.gchr_rot_add_frame_add[num]=0;
				}

				if(up!=0)
				{
					//回転
					if(app.gchr_bef_z[num]!=0)
					{
						a=1;

						if(app.gchr_bef_z[num]==1)
						{
							a = -1;
						}

						app.gchr_muki[num]+=(sbyte)a;
						app.gchr_muki[num]&=3;
					}

					// gchr_object_z acts as vertical speed here. Each advancing frame it loses the
					// row's [1] entry and is added to the height. On landing one bounce is used
					// and the speed reloads from gchr_make_z, which is the row's [0] entry.
					app.gchr_object_z[num]-=pyon_spd_tbl[hh][1];
					app.gchr_z[num]+=app.gchr_object_z[num];

					if(app.gchr_z[num]<=0)
					{
						app.gchr_z[num]=0;

						wang22--;

						if(wang22>0)
						{
							app.gchr_object_z[num]=app.gchr_make_z[num];
						}
						else
						{
							hh = wang22 = 0;
							app.gchr_rot_add_frame_add[num]=0;
						}

						// The digits are repacked. After the last bounce both are 0, which ends
						// this branch.
						app.gchr_old_z[num] = hh * 10 + wang22;
					}
				}
			}
			//空に浮いている時
			else if(app.gchr_add_z[num]!=0)
			{
				// The vertical offset moves zspd per frame, and the last step is clamped so it
				// never overshoots. Example with add_z 5 and zspd 2: the height rises 2, 2, then 1
				// as the remainder goes 3, 1, 0.
				a=app.gchr_add_z[num]-app.gchr_add_zspd[num];
				b=app.gchr_add_zspd[num];

				if(b>0 && a<0)
				{
					b=app.gchr_add_z[num];
					a=0;
				}
				else if(b<0 && a>0)
				{
					b=app.gchr_add_z[num];
					a=0;
				}

				app.gchr_z[num]+=b;
				app.gchr_add_z[num]=a;
			}
			else if(i!=-1 && app.gchr_x[num]==app.gchr_object_x[num] && app.gchr_y[num]==app.gchr_object_y[num] && app.gchr_add_pru_cnt[num]==0 && app.gchr_rot_add[num]==0 &&
					app.gchr_ang_idx[num]==0)
			{
				//床ｴﾘｱ用
				uai = mov_yuka_ctrl_idx_get(app, num);
				if(uai!=-1)
				{
					// On a moving floor, the current target is written into the waypoint about to
					// be consumed.
					if(app.mov_yuka_x[uai]!=0 || app.mov_yuka_y[uai]!=0)
					{
						app.move_pos_x[i][app.move_pos_idx[i]]= app.gchr_object_x[num];
						app.move_pos_y[i][app.move_pos_idx[i]]=app.gchr_object_y[num];
					}
				}

				// A scripted character counts as settled only when neither fade is running.
				if(move_char_exec_chk(app, i,num)==0)
				{
					p=1;
				}
			}

			//移動終了か
			if(num==app.plyIdx && app.gchr_x[num]==app.gchr_object_x[num] && app.gchr_y[num]==app.gchr_object_y[num] && mov_yuka_chk(app, app.plyIdx)==0)
			{
				// The random encounter check runs once the player stands exactly on target and is
				// not on a moving floor.
				encounter_chk(app);
			}
		}

		//移動後、移動体動き方をはずす
		if(p!=0 && (app.gchr_flg[num]&2)==0)
		{
			//command_play等によって設定したものの場合、上書きしないようにします
			if(app.gchr_move_type[num]>=10 && app.gchr_move_type[num]<=KEY_DIR_1)
			{
				// For move types 10 through KEY_DIR_1, another 60-unit step is issued in the last
				// move direction at the current speed.
				gctrl_gchr_move(app, num,app.gchr_move_muki[num],60,1,app.gchr_spd[num],60);
			}

			//押す動作を終わらせます
			if(app.pshChr==num)
			{
				// A pushed character left facing 1 is turned to face 0.
				if(app.gchr_muki[num]==1)
				{
					app.gchr_muki[num]=0;
				}

				app.pshChr=-1;
				// An event character at the pushed one's final cell triggers an event.
				// scr_hensu[KEY_DIR_1] gets 5 plus the image offset from 112 for special types 5
				// and 6, or 3 for other types. scr_hensu[11] gets the pushed character's index.
				int scrChk = chr_idx_search(app, num,app.gchr_object_x[num],app.gchr_object_y[num],0);
				if(scrChk!=-1)
				{
					//イベント實行
					app.scr_flg[10]=2;

					if(app.gchr_spc[num]==5 || app.gchr_spc[num]==6)
					{
						int saiImgOfs = app.gchr_image_num[num]-112;
						app.scr_hensu[KEY_DIR_1] = (short)(5+saiImgOfs);
					}
					else
					{
						app.scr_hensu[KEY_DIR_1]=3;
					}

					app.scr_hensu[11]=(short)num;
					if(Scr_event_go_chk(app, (short)scrChk))
					{
						// When the event starts, the method returns 2 and this frame's waypoint
						// step is skipped.
						return 2;
					}
				}
			}


			// -1-512 equals ~512, so this clears only bit 512.
			app.gchr_flg[num]&=-1-512;
			if(i!=-1 && mov_yuka_chk(app,num)==0)
			{
				// The wait set by the previous waypoint counts down once per frame before the next
				// one is read.
				if(app.move_wait_time[i]>0)
				{
					app.move_wait_time[i]--;
				}
				else
				{
					//ポイントが残っているならば
					if(app.move_pos_idx[i] < app.move_pos_cnt[i])
					{
						int chk;

						chk=0;
						//記事の移動位置をまず設定する
						app.gchr_object_x[num]=app.move_pos_x[i][app.move_pos_idx[i]];
						app.gchr_object_y[num]=app.move_pos_y[i][app.move_pos_idx[i]];

						if(num==app.plyIdx)
						{
							app.ply_old_x=app.gchr_object_x[num];
							app.ply_old_y=app.gchr_object_y[num];
						}

						//ｼﾞｬﾝﾌﾟ(ジャンプ)の場合、即座に移動させる
						if(app.move_jmp[i][app.move_pos_idx[i]]!=0)
						{
							// A jump waypoint places the character on the target at once instead
							// of walking there.
							app.gchr_x[num]=app.move_pos_x[i][app.move_pos_idx[i]];
							app.gchr_y[num]=app.move_pos_y[i][app.move_pos_idx[i]];
							gctrl_play_pos_set(app, num);

							if(num==app.plyIdx && app.scr_hensu[261]==0)
							{
								app.q_save_flg = true;
							}

							//画面外に出た時は0クリア
							c = v2_chr_view_chk(app, num);
							if(c!=-1)
							{
								// If the new position falls outside view region c,
								// scr_flg[KEY_DIR_1] is cleared.
								if(app.v2_scr_min_x[c]>app.gchr_x[num] || app.v2_scr_max_x[c]<app.gchr_x[num]
								   || app.v2_scr_min_y[c]>app.gchr_y[num] || app.v2_scr_max_y[c]<app.gchr_y[num]
								)
								{
									app.scr_flg[KEY_DIR_1]=0;
								}
								char_view_change(app, num);
								chk = 1;
							}
						}

						app.gchr_spd[num]=app.move_spd[i][app.move_pos_idx[i]];
						app.gchr_ang[num]=app.move_ang[i][app.move_pos_idx[i]];

						//移動方向を設定する
						if((app.gchr_flg[num]&128)==0 || (app.gchr_flg2[num]&8)!=0)
						{
							// A facing of 127 means face toward the target. The angle from
							// sub_deg_get is offset, divided into 90-degree quarters, and masked
							// to 0..3. This happens only when the character is not already at the
							// target.
							if(app.move_muki[i][app.move_pos_idx[i]]==127)
							{
								if(app.gchr_x[num]!=app.move_pos_x[i][app.move_pos_idx[i]] || app.gchr_y[num]!=app.move_pos_y[i][app.move_pos_idx[i]])
								{
									//現在位置と移動座標から方向を求める
									g = sub_deg_get(app, app.gchr_x[num],app.gchr_y[num],app.gchr_object_x[num],app.gchr_object_y[num]);
									app.gchr_muki[num]=(sbyte)(((g+KEY_DIR_SC_DN)/90)&3);

									if(app.gchr_talk_flg[num]!=-1)
									{
										app.gchr_talk_flg[num] = app.gchr_muki[num];
									}

									gctrl_play_muki_set(app, num);
									chk = 1;
								}
							}
							else
							{
								app.gchr_muki[num]=app.move_muki[i][app.move_pos_idx[i]];

								if(app.gchr_talk_flg[num]!=-1)
								{
									app.gchr_talk_flg[num] = app.gchr_muki[num];
								}

								gctrl_play_muki_set(app, num);
								chk = 1;
							}
						}

						//イベントを待つ時間を設定
						app.move_wait_time[i]=app.move_wait[i][app.move_pos_idx[i]];


						//旗を設定する
						if(app.move_flg_set[i][app.move_pos_idx[i]]!=0)
						{
							app.gchr_flg[num]|=app.move_flg_set[i][app.move_pos_idx[i]];

							//歩行不可になったらキャラクターがいる位置のアトリビュートを設定する
							if((app.move_flg_set[i][app.move_pos_idx[i]]&KEY_DIR_20)!=0)
							{
								set_hit_atr(app, app.gchr_old_x[num],app.gchr_old_y[num],app.gchr_atr_size_x[num],app.gchr_atr_size_y[num], false);
								chk = 1;
							}
						}

						//旗を解除する
						if(app.move_flg_clr[i][app.move_pos_idx[i]]!=0)
						{
							app.gchr_flg[num]&=~app.move_flg_clr[i][app.move_pos_idx[i]];
							chk = 1;
						}

						//ジャンプ処理か？
						int hx, jx;
						sbyte mx, nx;
						// A jump stores the packed bounce value. Its initial rise comes from
						// pyon_spd_tbl[row][0], and a copy goes to make_z so every bounce restarts
						// at that speed. gchr_bef_z holds the spin direction.
						if(app.move_pyon_cnt[i][app.move_pos_idx[i]]!=0)
						{
							app.gchr_old_z[num] = app.move_pyon_cnt[i][app.move_pos_idx[i]];
							jx=pyon_spd_tbl[app.gchr_old_z[num]/10][0];
							app.gchr_object_z[num]=jx;
							app.gchr_make_z[num]=jx;

							app.gchr_bef_z[num]=app.move_pyon_rot[i][app.move_pos_idx[i]];

							app.gchr_rot_add_frame[num]=1;
							app.gchr_rot_add_frame_add[num]=0;
							if(app.move_pyon_rot_frame[i][app.move_pos_idx[i]]!=0)
							{
								app.gchr_rot_add_frame[num]=app.move_pyon_rot_frame[i][app.move_pos_idx[i]];
							}
							chk = 1;
						}
						else if(app.move_pyon_rot[i][app.move_pos_idx[i]]!=0)
						{
							// A turn targets the current facing, so the turning code above spins
							// one full circle. When talk_flg is set, the facing is first snapped
							// to it.
							app.gchr_rot_add[num]=app.move_pyon_rot[i][app.move_pos_idx[i]];

							if(app.gchr_talk_flg[num]!=-1)
							{
								app.gchr_rot_muki[num] = app.gchr_talk_flg[num];
								app.gchr_muki[num] = app.gchr_talk_flg[num];
							}
							else
							{
								app.gchr_rot_muki[num]=app.gchr_muki[num];
							}

							app.gchr_rot_add_frame[num]=0;

							if(app.move_pyon_rot_frame[i][app.move_pos_idx[i]]!=0)
							{
								app.gchr_rot_add_frame[num]=app.move_pyon_rot_frame[i][app.move_pos_idx[i]];

								// The counter is primed to the delay, so the first increment
								// reaches it and the first turn happens immediately.
								app.gchr_rot_add_frame_add[num]=app.gchr_rot_add_frame[num];
							}

							chk = 1;
						}

						//工務描画位置を設定する
						if(app.move_draw_ofx[i][app.move_pos_idx[i]]!=0)
						{
							app.gchr_ofs_x[num]+=app.move_draw_ofx[i][app.move_pos_idx[i]];
							chk = 1;
						}

						//工務描画位置を設定する
						if(app.move_draw_ofy[i][app.move_pos_idx[i]]!=0)
						{
							app.gchr_ofs_y[num]+=app.move_draw_ofy[i][app.move_pos_idx[i]];
							chk = 1;
						}

						//地面を滑る処理
						if(app.move_ang_cnt[i][app.move_pos_idx[i]]!=0)
						{
							app.gchr_ang_cnt[num]=app.move_ang_cnt[i][app.move_pos_idx[i]];
							app.gchr_ang_idx[num]=1;

							//4方向滑る場合
							if(app.move_ang[i][app.move_pos_idx[i]]==3)
							{
								app.gchr_ang_idx[num]=2;
							}
							app.gchr_ang[num]=0;
							chk = 1;
						}

						if(app.move_pru_cnt[i][app.move_pos_idx[i]]!=0)
						{
							app.gchr_add_pru_cnt[num]=app.move_pru_cnt[i][app.move_pos_idx[i]];
							app.gchr_add_pru[num]=3;
							chk = 1;
						}

						if(app.move_alpha[i][app.move_pos_idx[i]]!=-1)
						{
							mx=app.move_alpha[i][app.move_pos_idx[i]];
							nx=app.move_alpha_time[i][app.move_pos_idx[i]];

							app.move_alpha_spd[i]=0;

							// A fade time of 0 or less sets alpha directly. If alpha already
							// equals the goal, no fade starts and chk stays 0.
							if(nx<=0)
							{
								app.gchr_alpha[num] = mx;
							}
							else
							{
								if(app.gchr_alpha[num] != mx)
								{
									//0。0設定
									app.move_alpha_obj[i]=mx << KEY_DIR_0;
									app.move_alpha_now[i]=app.gchr_alpha[num] << KEY_DIR_0;

									//値を求める
									app.move_alpha_spd[i]=(app.move_alpha_obj[i]-app.move_alpha_now[i])/nx;
									chk = 1;
								}
							}
						}

						//ブレンド処理をする
						if(app.move_blend_add[i][app.move_pos_idx[i]]!=-1)
						{
							app.move_blend_add_base[i]=app.move_blend_add[i][app.move_pos_idx[i]];

							hx=app.move_blend_add_time[i][app.move_pos_idx[i]];
							app.move_blend_add_cnt_max[i]=app.move_blend_add_cnt[i][app.move_pos_idx[i]] << KEY_DIR_0;
							app.move_blend_add_cnt_now[i]=0;
							app.move_blend_add_spd[i]=0;

							//時間が0ならば直接入れる
							if(hx<=0)
							{
								app.gchr_blend_add_cnt[num]=app.move_blend_add_cnt[i][app.move_pos_idx[i]];
								app.gchr_blend_add_num[num]=app.move_blend_add[i][app.move_pos_idx[i]];
							}
							else
							{
								//0。0設定
								app.move_blend_add_cnt_now[i]=app.gchr_blend_add_cnt[num] << KEY_DIR_0;

								//値を求める
								app.move_blend_add_spd[i]=(app.move_blend_add_cnt_max[i]-(app.gchr_blend_add_cnt[num] << KEY_DIR_0))/hx;
								chk = 1;
							}
						}

						//Z駁に移動する処理
						if(app.move_pos_z[i][app.move_pos_idx[i]]!=0)
						{
							// This starts the vertical offset glide that is handled in the motion
							// branch above.
							app.gchr_add_z[num]=app.move_pos_z[i][app.move_pos_idx[i]];
							app.gchr_add_zspd[num]=app.move_zspd[i][app.move_pos_idx[i]];
							chk = 1;
						}

						//エフェクトを発生させる
						if(app.move_efe_para[i][app.move_pos_idx[i]][0]!=0 && app.scr_flg[136]!=2)
						{
							// Effect type 17 packs bytes 6, 5 and 3 into one 24-bit value.
							// Example: 1, 2, 3 gives 0x010203. Other effect types pass byte 3
							// alone.
							if((app.move_efe_para[i][app.move_pos_idx[i]][0]&0xff)==17)
							{
								hx=(app.move_efe_para[i][app.move_pos_idx[i]][6]&0xff)<<16 | (app.move_efe_para[i][app.move_pos_idx[i]][5]&0xff)<<8 | app.move_efe_para[i][app.move_pos_idx[i]][3]&0xff;
							}
							else
							{
								hx=app.move_efe_para[i][app.move_pos_idx[i]][3]&0xff;
							}

							efe_set(app, app.move_efe_para[i][app.move_pos_idx[i]][0]&0xff,app.move_efe_para[i][app.move_pos_idx[i]][1]&0xff,app.move_efe_para[i][app.move_pos_idx[i]][2]&0xff,
									hx, app.move_efe_para[i][app.move_pos_idx[i]][4]&0xff);
						}

						//サウンドを再生する
						if(app.move_snd_para[i][app.move_pos_idx[i]][0]!=99)
						{
							scr_snd_req(app, app.move_snd_para[i][app.move_pos_idx[i]][0]&0xff,app.move_snd_para[i][app.move_pos_idx[i]][1]&0xff);
						}


						//ﾌﾗｸﾞのｾｯﾄ
						for(hx=0 ; hx<1 ; hx++)
						{
							if(app.move_fset_para[i][app.move_pos_idx[i]][hx][0]!=-1)
							{
								scr_flg_set(app, app.move_fset_para[i][app.move_pos_idx[i]][hx][0],app.move_fset_para[i][app.move_pos_idx[i]][hx][1]);
							}

							if(app.move_hset_para[i][app.move_pos_idx[i]][hx][0]!=-1)
							{
								scr_hensu_set(app, app.move_hset_para[i][app.move_pos_idx[i]][hx][0],app.move_hset_para[i][app.move_pos_idx[i]][hx][1]);
							}
						}

						for(hx=0 ; hx<1 ; hx++)
						{
							short oi = app.move_cmd_para[i][app.move_pos_idx[i]][hx][0];
							// Command 86 passes its argument to vib_time_set.
							if(oi == 86)	//振動
							{
								vib_time_set(app, app.move_cmd_para[i][app.move_pos_idx[i]][hx][1]);
							}
						}
						app.move_pos_idx[i]+= 1;

						//移動とジャンプ終了したか
						if(chk==0 && app.move_lop_flg[i]==0 &&
						  app.move_wait_time[i]==0 && app.move_pos_idx[i]>=app.move_pos_cnt[i]
						  && app.gchr_object_x[num]==app.gchr_x[num] && app.gchr_object_y[num]==app.gchr_y[num]
						)
						{
							move_chr_kill(app, num);
						}
					}
					else
					{
						// When the points are used up, a looping script restarts at waypoint 0 and
						// any other script is removed.
						if(app.move_lop_flg[i]!=0)
						{
							app.move_pos_idx[i]=0;
						}
						else
						{
							move_chr_kill(app, num);
						}
					}
				}
			}
		}

		return e;
	}


	//移動体が動いているかどうかを乗る
	int move_char_exec_chk(GameLib app, int moveChrIdx, int num)
    {
		// Returns 1 while slot moveChrIdx has an alpha or blend fade in progress, 0 otherwise or
		// for -1. gchr_think treats a 1 as pending motion.
		int ret=0;

		if(moveChrIdx!=-1)
		{
			if(app.move_alpha_spd[moveChrIdx]!=0)
			{
				ret=1;
			}
			else if(app.move_blend_add_spd[moveChrIdx]!=0)
			{
				ret=1;
			}
		}

		return ret;
	}

	/// <summary>
	/// Runs one frame of a fade. Alpha has priority: the blend fade advances only once the alpha
	/// speed is 0.
	/// </summary>
	void move_char_exec(GameLib app, int moveChrIdx, int num)
    {
		if(moveChrIdx!=-1)
		{
			if(app.move_alpha_spd[moveChrIdx]!=0)
			{
				app.move_alpha_now[moveChrIdx]+=app.move_alpha_spd[moveChrIdx];

				//遂致を越えたら、設定して終了する
				if((app.move_alpha_spd[moveChrIdx]<0 && app.move_alpha_now[moveChrIdx]<=app.move_alpha_obj[moveChrIdx])
					|| (app.move_alpha_spd[moveChrIdx]>0 && app.move_alpha_now[moveChrIdx]>=app.move_alpha_obj[moveChrIdx])
					)
				{
					app.move_alpha_now[moveChrIdx]=app.move_alpha_obj[moveChrIdx];
					app.move_alpha_spd[moveChrIdx]=0;
				}

				// The fixed-point value is divided by 0x1000 and truncated into the sbyte alpha.
				app.gchr_alpha[num]=(sbyte)(app.move_alpha_now[moveChrIdx] / ((float)0x1000));
			}
			else if(app.move_blend_add_spd[moveChrIdx]!=0)
			{
			    app.move_blend_add_cnt_now[moveChrIdx]+=app.move_blend_add_spd[moveChrIdx];

				//遂致を越えたら、設定して終了する
				if((app.move_blend_add_spd[moveChrIdx]<0 && app.move_blend_add_cnt_now[moveChrIdx]<=app.move_blend_add_cnt_max[moveChrIdx])
				   || (app.move_blend_add_spd[moveChrIdx]>0 && app.move_blend_add_cnt_now[moveChrIdx]>=app.move_blend_add_cnt_max[moveChrIdx])
				)
				{
					app.move_blend_add_cnt_now[moveChrIdx]=app.move_blend_add_cnt_max[moveChrIdx];
					app.move_blend_add_spd[moveChrIdx]=0;
				}

				app.gchr_blend_add_cnt[num]=(sbyte)(app.move_blend_add_cnt_now[moveChrIdx] / ((float)0x1000));
				app.gchr_blend_add_num[num]=app.move_blend_add_base[moveChrIdx];
			}
		}
	}

	/// <summary>
	/// Sets up one step of movesize in direction code for character num. It checks tile attributes
	/// and other characters at the destination. If the step is allowed it commits the target and
	/// takes the first step through gchr_move_add. If the player is blocked by a pushable character
	/// within reach, it starts a push instead.
	/// </summary>
	void gchr_move(GameLib app, int num,sbyte code,short movesize,int flg,int speed,int chrSiz)
    {
		bool up;
		int uv,uaa;
		int a=0;
		int b=0;
		int c;
		int d=-1;
		int uab;
		int e=0;
		int f,uac,uad;
		short g,h,i,p,uae,uaf;
		short r=0;
		short uag,u,v,uah;
		int w=0;
		sbyte x;

		int y=0;
		int z=0;
		int ah=0;
		int @as=0;

		//移動量を求める
		if(code<0)
		{
			//動かなかった座標を入れた場合
			if(code==-2)
			{
				movesize=0;
				speed=0;
			}

			//空なら逆の方を入れる
			code=app.gchr_old_move[num];
		}

		// The speed is stored even when the step is later refused.
		app.gchr_spd[num]=(short)speed;

		//初幽は現在の座標
		g=app.gchr_x[num];
		h=app.gchr_y[num];

		//移動量を求める
		if((code&KEY_DIR_4)==0)
		{
			y=code & KEY_DIR_3;	//動かした方向を記憶しておく
			switch(code & KEY_DIR_3)
			{
				// Cases 0 and 2 change x, and 1 and 3 change y. Diagonal cases 4 to 7 change both
				// axes and reduce code to the horizontal direction 0 or 2.
				case 0:	g+=movesize; i=(short)(g+movesize);z=movesize;break;
				case 1: h-=movesize; p=(short)(h);	ah=-movesize;break;
				case 2: g-=movesize; i=(short)(g); z=-movesize;break;
				case 3: h+=movesize; p=(short)(h+movesize);ah=movesize;break;
				case 4: g+=movesize; h-=movesize; code=0; r=-1;break;
				case 5: g-=movesize; h-=movesize; code=2;r=-1;break;
				case 6:	g-=movesize; h+=movesize; code=2;r=1;break;
				case 7: g+=movesize; h+=movesize; code=0;r=1;break;
			}
		}


		app.gchr_move_muki[num]=(sbyte)(code & KEY_DIR_3);

		//同時に移動しないか
		if((app.gchr_flg[num]&128)==0)
		{
			app.gchr_muki[num] = (sbyte)(code & KEY_DIR_3);
		}
		x=app.gchr_muki[num];

		//移動方向はそのまま
		if((app.gchr_flg[num]&3072)!=0)
		{
			x=app.gchr_move_muki[num];
		}
		
		// A zero speed, such as from code -2, skips every check and move below.
		if((code&KEY_DIR_4)==0 && speed!=0)
		{
			code&=KEY_DIR_3;

			// For chrSiz above 1 no tile check runs, so a and b stay 0 and the step below is
			// accepted.
			if(chrSiz>1)
			{
			}
			else
			{
				p=h;
				i=g;

				if(app.gchr_move_muki[num]==0)
				{
					i=(short)(g+movesize);
				}
				else if(app.gchr_move_muki[num]==3)
				{
				 	p=(short)(h+movesize);
				}

				// a holds the destination's hit attributes, and b holds the four bits that
				// get_muki_atr picks for the move direction.
				a=hit_chk(app, g,h,0,0);
				b=get_muki_atr(app, a, app.gchr_move_muki[num]);

				if(num==app.plyIdx && app.scr_flg[KEY_DIR_25]!=0)
				{
					// Mode 1 lets the player through only on a cell with no character, or with one
					// of type 2, 11 or 12, and a hit_chk2 code of 47 to 50. Any other cell gets
					// 85, which sets bits 0, 2, 4 and 6, the bits the check below treats as
					// blocking.
					if(app.scr_flg[KEY_DIR_25]==1)
					{
						int imgIdx = chr_idx_search(app, app.plyIdx,g,h,0);

						if(imgIdx == -1 || app.gchr_char_type[imgIdx] == 2 || app.gchr_char_type[imgIdx] == 11 || app.gchr_char_type[imgIdx] == 12)
						{
							c=hit_chk2(app, g,h,0,0);
							if(c>=47 && c<=50)
							{
								a=0;
								b=0;
							}
							else
							{
								a=85;
							}
						}
						else
						{
							a=85;
						}
					}
					else
					{
						a=hit_chk2(app, g,h,0,0);
						// In this mode only hit code 60 blocks the hero.
						if(a>=60 && a<=60)
						{
							a=85;
						}
						else
						{
							a=0;
							b=0;
						}
					}
				}

				// For a type 1 character, a destination holding a type 2 or 12 character, or one
				// matching SYS_KEY_BUTTON_ON, adds bits 1, 3, 5 and 7 to a.
				if(app.gchr_char_type[num]==1 && (a&(1 << 1 | 1 << 3 | 1 << 5 | 1 << 7))==0)
				{
					f=chr_idx_search(app, num,g,h,0);

					//主人公がいたら無理
					if(f==gameSystem.SYS_KEY_BUTTON_ON || (f!=-1
						&& (app.gchr_char_type[f]==2 || app.gchr_char_type[f]==12)))
					{
						a|=1 << 1 | 1 << 3 | 1 << 5 | 1 << 7;
					}
				}
			}

			//工務が消えた時とプレイヤーとぶつかったとき移動させない
			if((b&(2 | 8))==0 || flg==2 || app.gchr_char_type[num]==2
			   || app.gchr_char_type[num]==9 || app.gchr_char_type[num]==11
			   || app.gchr_char_type[num]==12)
			{
				// Flag bit 18 ignores the blocking bits.
				if((a&(1 << 0 | 1 << 2 | 1 << 4 | 1 << 6))==0
				   || (app.gchr_flg[num]&1 << 18)!=0)
				{
					if(a==gameSystem.SYS_KEY_BUTTON_ON)
					{
						return;
					}

					//自分が主人公なら今プレイヤーが移動する動き方的をセットする
					if(num==app.plyIdx)
					{
						app.player_walk_end_flg|=(1 << 1);
					}

					//移動前の年齢からの移動方向を記億しておく
					app.gchr_old_move[num]=code;

					//移動前の座標と移動座標を設定する。このとき、移動できない座標は入る前に弾いた
					app.gchr_object_x[num]=g;
					app.gchr_object_y[num]=h;

					if(app.gchr_char_type[num]!=2 && app.gchr_char_type[num]!=11 && app.gchr_char_type[num]!=12)
					{
						set_hit_atr(app, app.gchr_object_x[num],app.gchr_object_y[num],app.gchr_atr_size_x[num],app.gchr_atr_size_y[num], true);
					}

					// The first step is taken in the same frame, so movement starts without
					// waiting a frame.
					gchr_move_add(app, num);

					//ランダムエンカウント判定
					if(num ==app. plyIdx && app.gchr_x[num]==app.gchr_object_x[num] && app.gchr_y[num]==app.gchr_object_y[num]
					&& mov_yuka_chk(app, app.plyIdx)==0)
					{
						encounter_chk(app);
					}
				}
				//移動できなかった場合は
				else
				{
					//イベント設定が移動コマンドの場合は、無理矢理この阜移動で終わらせます
					if(app.gchr_stp_cnt[num]<80)
					{
						app.gchr_stp_cnt[num]+=1;
					}

					if(num==app.plyIdx)
					{
						app.movKey=0;

						if(app.worpWalk!=0)
						{
							app.worpWalk = 1;
							app.player_walk_end_flg|=4;
						}
					}
				}
			}
			//移動アトリビュートが乗っていない時
			else
			{
				if(app.gchr_hp[num]>0)
				{
					//移動できなかった場合は
					if(app.gchr_stp_cnt[num]<80)
					{
						app.gchr_stp_cnt[num]+=1;
					}

					if(num==app.plyIdx)
					{
						app.movKey=0;

						// The push is considered only for a type 4 target whose facing is not 0,
						// within a Manhattan distance of 60. Example: dx -40 and dy 20 give 60,
						// which still qualifies.
						int talkChk = talk_chk(app, app.gchr_x[app.plyIdx],app.gchr_y[app.plyIdx],app.gchr_muki[app.plyIdx],1);
						if(talkChk!=-1 && (app.gchr_flg[app.plyIdx]&(64 | 128))==0)
						{
							if(app.gchr_char_type[talkChk]==1 && app.gchr_hp[talkChk]>0)
							{
							}
							//勝人の場合は座ってなければ当たり判定する
							else if(app.gchr_char_type[talkChk]==4 && app.gchr_muki[talkChk]!=0)
							{
								u=(short)(app.gchr_x[talkChk]-app.gchr_x[app.plyIdx]);
								//絵対値を割って距離感をだしています。
								if(u<0)
								{
									u*=-1;
								}
								v=(short)(app.gchr_y[talkChk]-app.gchr_y[app.plyIdx]);
								//絵対値を割って距離感をだしています。
								if(v<0)
								{
									v*=-1;
								}
								u+=v;

								if(u<= 60)
								{
									short mx,my;

									//主人公が止まろうとする初の座標
									mx=0;
									my=0;

									switch(code&3)
									{
										case 0:mx=muki_pos_get(app, 0,app.gchr_x[app.plyIdx],code,60); my=muki_pos_get(app, 1,app.gchr_y[app.plyIdx],code,60);break;
										case 1:mx=muki_pos_get(app, 0,app.gchr_x[app.plyIdx],code,60); my=muki_pos_get(app, 1,app.gchr_y[app.plyIdx],code,60);break;
										case 2:mx=muki_pos_get(app, 0,app.gchr_x[app.plyIdx],code,60); my=muki_pos_get(app, 1,app.gchr_y[app.plyIdx],code,60);break;
										case 3:mx=muki_pos_get(app, 0,app.gchr_x[app.plyIdx],code,60); my=muki_pos_get(app, 1,app.gchr_y[app.plyIdx],code,60);break;
									}

									//勝人が位置にヒットしないかどうか調べます
									g=muki_pos_get(app, 0,app.gchr_x[talkChk],code,60);
									h=muki_pos_get(app, 1,app.gchr_y[talkChk],code,60);
									// The push happens only if the pushed character's next cell
									// has no attributes at all.
									a=hit_chk(app, g,h,0,0);

									//アトリビュートが乗っていなければ移動する
									if(a==0)
									{
										//自分が主人公なら今プレイヤーが移動する動き方的をセットする
										app.player_walk_end_flg|=(1 << 1);

										//移動前の年齢からの移動方向を記億しておく
										app.gchr_old_move[num]=code;

										//押す座標
										app.gchr_object_x[num]=mx;
										app.gchr_object_y[num]=my;

										set_hit_atr(app, app.gchr_object_x[num],app.gchr_object_y[num],app.gchr_atr_size_x[num],app.gchr_atr_size_y[num], true);

										//考え廻数を1にして主人公を止まらせて、勝人のﾌﾗｸﾞを乗る
										app.gchr_think_cnt[num]=1;

										app.pshChr=talkChk;

										//考え廻数を1にして主人公を止まらせて、考え廻数を減らす
										app.gchr_think_cnt[app.pshChr]=1;
										// The pushed speed splits the 60-unit step over
										// cel_move_cnt frames. For example, if it were 4, the
										// speed would be 15 and the step would take 4 frames.
										app.gchr_spd[app.pshChr]= (short)((60/ gameSystem.cel_move_cnt));
										app.gchr_ang[app.pshChr]=0;

										//移動前の年齢からの移動方向を記億しておく
										app.gchr_old_move[app.pshChr]=code;

										//移動前の座標と移動座標を設定する。このとき、移動できない座標は入る前に弾いた
										app.gchr_object_x[app.pshChr]=g;
										app.gchr_object_y[app.pshChr]=h;

										set_hit_atr(app, app.gchr_object_x[app.pshChr],app.gchr_object_y[app.pshChr],app.gchr_atr_size_x[num],app.gchr_atr_size_y[num], true);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves num toward its target by at most gchr_spd on each axis independently. It returns 2
	/// once the position matches the target and 255 otherwise. A pushed character with a think
	/// count waits one frame and returns 255.
	/// </summary>
	int gchr_move_add(GameLib app,int num)
    {
		int ret=2;

		if(app.pshChr==num && app.gchr_think_cnt[num]!=0)
		{
			app.gchr_think_cnt[num]--;
			return 255;
		}


		int up;
		short c, d, e;
		// Example: target 60 to the right at speed 15 gives steps of 15, 15, 15 and 15, with the
		// fourth call returning 2. A speed of 0 never closes the gap.
		short f = c = (short)(app.gchr_object_x[num] - app.gchr_x[num]);
		short g = d = (short)(app.gchr_object_y[num] - app.gchr_y[num]);

		if(f<0)
		{
			f*=-1;
		}
		if(g<0)
		{
			g*=-1;
		}

		//移動幅を越えない場合府性する
		if(f>app.gchr_spd[num])
		{
			f=(short)(app.gchr_spd[num]);
		}
		if(g>app.gchr_spd[num])
		{
			g=(short)(app.gchr_spd[num]);
		}

		//もとのﾏｲﾅｽに副性する
		if(c<0)
		{
			f*=-1;
		}
		if(d<0)
		{
			g*=-1;
		}

		app.gchr_x[num]+=f;
		app.gchr_y[num]+=g;
		gctrl_play_pos_set(app, num);

		//座標が一致しないときは
		if(app.gchr_x[num]!=app.gchr_object_x[num] || app.gchr_y[num]!=app.gchr_object_y[num])
		{
			ret=255;
		}

		if(ret==2)
		{
			//今プレイヤーが移動する動き方やめる
			if(num==app.plyIdx)
			{
				// Arrival sets bit 4 in player_walk_end_flg for the player.
				app.player_walk_end_flg|=4;
			}
		}

		return ret;
	}


	/// <summary>
	/// 顔からアトリビュートを截す
	/// </summary>
	int get_muki_atr(GameLib app,int hit,int muki)
    {
		// Picks four bits of hit for direction muki, and any other direction gives 0. Example with
		// hit 53 (binary 110101): direction 0 gives 12 | 1 = 13, and direction 2 gives 0 | 1 = 1.
		// gchr_move tests the result against bits 2 and 8.
		int ret=0;

		switch(muki)
		{
			case 0:	ret=(((hit>>2)&12) | (hit&3)); break;
			case 1:	ret=((hit>>4)&KEY_DIR_3); break;
			case 2:	ret=(((hit>>4)&12) | ((hit>>2)&3)); break;
			case 3:	ret=(hit&KEY_DIR_3); break;
		}

		return ret;
	}


	void set_hit_atr(GameLib app,short x,short y,int sizX,int sizY, bool flg)
    {
    }
}
