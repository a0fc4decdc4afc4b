/*
 * Prepares battle state at the start of each action turn, runs the defeat menu (retry, revive, or
 * return to town) and snapshots or restores script flags and variables so a battle can be retried.
 * It also holds smaller battle helpers: damage display requests, status and stat-change requests,
 * action-queue tracking, level-up and skill-unlock checks. Every method reads and writes the
 * shared GameLib object passed as app, so a value set in one is seen by the others.
 * btl_retry_data_init must run before btl_retry, because btl_retry copies back whatever the mem_*
 * arrays hold. q_select commits the pending spend in btl_shouhi_agp_num to kakin_hensu before it
 * calls btl_retry or leaves for town.
 */
using UnityEngine;
using System;



using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine.Rendering;

public partial class gameSystem : MonoBehaviour {
	//==============================
	//	関数：初期化流用：戦闘
	//	引数：app
	//	返値：なし
	//==============================

	void btl_data_ini( GameLib app )
	{
		// j stays 0 unless the acting unit is a party member whose turn is counted.
		int		i,j=0;
		
		app.btl_auto_flg = app.btl_auto_flg_keep;

		app.trans_action_time = 0;
		app.trans_chg_flg = false;
		app.ret_btl_pha_idx = 0;
		app.skillIdxSta = 0;
		app.moji_time = 0;
		app.btl_moji_flg = 0;
		app.selBtl = 0;
		app.selBtlBk = 0;
		
		// Picks the lowest set bit among bits 0..6 of btl_act_ring_ico as the starting menu
		// cursor. For example, a mask of 20 (bits 2 and 4) gives 2; an empty mask leaves the
		// cursor at 0.
		for( i=0; i<=6; i++ ) {
			if( ( (1 << i) & app.btl_act_ring_ico ) != 0 )
			{
				app.selBtlBk = app.selBtl = i;
				break;
			}
		}
		
		app.other_flg = 0;
		app.btlemyTime = 0;
		app.trans_berserker_mode = false;

		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.nor_atk_num = 1;
		
		// 動いているキャラクターのターン数を増やす
		if( ( app.btl_chr_flg[app.btl_act_que_tbl[0]] & 4 ) == 0 )
		{
			// During bcombo_ply_flg no turn is counted for the actor and btl_all_trun does not
			// advance.
			if( app.bcombo_ply_flg == false )
			{
				app.btl_chr_turn[app.btl_act_que_tbl[0]]++;
				
				// 敵味方で分ける
				if( app.btl_act_que_tbl[0] < app.btl_ply_max )
				{
					// j maps the party slot to the character number held at scr_hensu[269+slot],
					// the same mapping chr_death_get uses.
					j = app.scr_hensu[ 269 +app.btl_act_que_tbl[0] ];
					
					//バトル設定：技/どうぐ/自動 FLG
					if( app.sys_save[64] != 0 )
					{
						// When sys_save[64] is nonzero, the cursor comes from a per-character
						// value stored at scr_hensu[776+j].
						app.itemIdx = app.selBtl = app.scr_hensu[ j + 776 ];
					}
					else
					{
						app.itemIdx = 3;	// 技には何かを入れて置く。
					}
					
					// Wraps itemIdx-2 into 0..6 as the roll's start index. For example, itemIdx 0
					// gives -2+7 = 5, and itemIdx 3 gives 1.
					i = app.itemIdx - 2;
					if( i < 0 ){ i += 7; }
					app.itemIdxSta = i;
					
					if( japan == true ){
						dram_roll_init( 0,1,300,262,  null,btl_str_tbl,   null,	300,60,  7,5,   i,2 );
					}else{
						dram_roll_init( 0,1,300,262,  null,e_btl_str_tbl,   null,	300,60,  7,5,   i,2 );
					}
					
					// When the per-character values at 800+j and 792+j are equal and not 5, it
					// draws image 413 over this slot and calls chr_trans_waku_add. Otherwise the
					// gauge gain is 2 if the actor has item 188 or 189 equipped, else 1.
					if( app.scr_hensu[ 800 +j ] == app.scr_hensu[  792+j ] && app.scr_hensu[ 792 +j ] != 5 )
					{
						draw_2d_req( app, 413, 91+app.btl_act_que_tbl[0]*210+164+15+screen_ofx,    35 );
						chr_trans_waku_add(  app, j, 1 );
					}
					else if( chr_soubi_chk( app, app.btl_act_que_tbl[0], 188 ) != 0 ||
					         chr_soubi_chk( app, app.btl_act_que_tbl[0], 189 ) != 0 )
					{
						chr_trans_gauge_add(  app, app.scr_hensu[ 269 +app.btl_act_que_tbl[0] ],   2 );
					}
					else
					{
						chr_trans_gauge_add(  app, app.scr_hensu[ 269 +app.btl_act_que_tbl[0] ],   1 );
					}
				}
				else
				{
					// On the enemy side, only an actor index of btl_ply_max+1 advances
					// btl_chr_death_turn for each enemy whose HP is 0 or below. The enemy arrays
					// are indexed from 0, hence i - btl_ply_max.
					if( app.btl_act_que_tbl[0] == app.btl_ply_max + 1 )
					{
						for( i = app.btl_ply_max; i < app.btl_chr_max; i++ )
						{
							if( app.btl_chr_hp[ i ] <= 0 )
							{
								app.btl_chr_death_turn[ i - app.btl_ply_max ]++;
							}
						}
					}
				}
				
				app.btl_all_trun++;
			}
			
			if( app.skl_combo_num_flg == false )
			{
				app.skl_combo_num = app.skl_combo_draw_num = app.skl_combo_draw_num_sub = 0;
			}
		}
		else
		{
			if( app.keep_act_chr_idx != app.btl_act_que_tbl[0] && app.skl_combo_num_flg == false )
			{
				app.skl_combo_num = app.skl_combo_draw_num = app.skl_combo_draw_num_sub = 0;
			}
		}
		
		if( app.btl_code_msg_draw_flg == true )
		{
			btl_msg_log_clear( app );
		}
		// Saved after the comparison above so that the next call compares against this turn's
		// actor.
		app.keep_act_chr_idx = (sbyte)app.btl_act_que_tbl[0];

		///////////////////////////////
		// ターンの最初にやるべきこと
		///////////////////////////////
		
		for( i=0; i<4; i++ )
		{
			app.renkei_atk_clr_flg[i]	=	false;
			app.btl_chr_ptn_cancel_cnt[i] = 0;
		}

		// Per-unit arrays of KEY_DIR_0 entries are cleared every turn, even inside a bcombo chain.
		for( i=0; i<KEY_DIR_0; i++ )
		{
			app.btl_chr_drain_damage[ i ] = 0;
			app.btl_chr_stat_chg_flg[ i ] = 0;
			app.btl_req_wait_time[ i ] = 0;
		}

		// Inside a bcombo chain, the damage totals, overkill counts, skill flags and stun index
		// carry over from the previous step. Only the timers are set.
		if( app.bcombo_ply_flg == false )
		{
			for( i=0; i<KEY_DIR_0; i++ )
			{
				app.dam_keep_tbl[ i ] = 0;
				app.over_kill_num[ i ] = 0;
			}
		
			app.btl_auto_flg_chg_chk_flg = false;
		
			app.subsuteyu_flg = false;
			app.skill_act_flg = false;
			
			app.bcombo_num_idx = 0;
			
			app.stan_chk_dam_idx = -1;
		}
		else
		{
			app.moji_time = app.btlaniTime = KEY_DIR_18;	// 30
		}
		
		app.emy_attack_flg = false;
		app.btl_damage_point = 0;
		app.battle_efe_idx = -1;
		app.selUse = 0;
		
		app.damage_wait = 0;
		app.sub_win_idx = 0;
		shared_data.effect_data_num = 0;
		
		app.reflect_cnt = 0;
		app.reflect_cnt_keep = 0;
		app.double_atk_death_time = -1;
		app.mov_chk_cnt = (sbyte)(app.efe_chk_cnt = 0);
		app.dice_set_num = 0;
		app.btlaniTime2 = -1;
		app.btl_shouhi_hp = app.btl_shouhi_ep = 0;
		for( i=0; i<6; i++ )
		{
			app.steal_item_no[i] = -1;
			app.steal_msg[i] = string.Empty;
		}
		app.kibako_idx = 0;
		app.top_tag_idx = -1;
		app.get_bskill_num = -1;
		app.dam_req_num = 0;
		app.dam_req_idx = -1;
		app.sp_win_flg = 0;
		app.rand_inori_no = 0;
		app.livera_draw_idx = 0;
		app.livera_chr_idx = 0;
		app.steal_msg_draw_idx = app.steal_msg_idx = 0;
		app.keep_use_item_no = 0;
		app.keep_use_item_chr = 0;
		app.tate_fast_tag = 0;
		shared_data.wait_ofs = 0;
		app.ref_dam_pt = 0;
		app.btl_keep_sp = 0;
		
		app.fa_tuika_dam_flg = false;
		app.btl_menu_flg = false;
		app.atk_auto_flg = false;
		app.kaiwa_flg = false;
		app.inferno_flg = false;
		app.d_dnt_chk = false;
		app.esc_win_flg = false;
		app.death_set_flg = false;
		app.non_act_flg = false;
		app.mahi_sleep_flg = false;
		app.rand_dam_req_flg = false;
		app.dam_limit_flg = false;
		app.dam_ref_flg = false;
		app.non_pos_reset_flg = false;
		app.ran_dam_flg = false;
		app.tag_set_flg = false;
		app.nakama_kougeki_flg = false;
		app.steal_msg_flg = false;
		app.semi_auto_flg = false;
		app.trust_skill_flg = false;
		app.she_hit_flg = false;
		app.jyogai_flg = false;
		app.atk_tuigeki_flg = false;
		shared_data.efe_chr_draw_flg = 0;
		app.now_turn_chr = app.btl_act_que_tbl[0];
		app.item_show_mode = 0;
		app.skl_combo_num_flg = false;
		
		// For party members, bit 30 of btl_chr_flg2 chooses between the full menu restored to
		// selBtl and a plain menu reset to 0. In the second case selBtlBk is also cleared.
		if( app.btl_act_que_tbl[0] < app.btl_ply_max )
		{
			if( ( app.btl_chr_flg2[ app.btl_act_que_tbl[0] ] & (1<<30) ) == 0 )
			{
				sel_ctrl_sub_init(app, 2, app.selBtl, 7,	2, 1);
			}
			else
			{
				sel_ctrl_init(app, 2, 0, 1 );
				app.selBtlBk = 0;
			}
		}
		
		// The log is cleared here when btl_msg_log_time is negative, outside a bcombo chain. This
		// is separate from the earlier clear driven by btl_code_msg_draw_flg.
		if( app.btl_msg_log_time < 0 && app.bcombo_ply_flg == false )
		{
			btl_msg_log_clear( app );
		}
		// Clears all 10 entries of one_draw_efe_idx to -1.
		for( i=0; i<10; i++ ){ shared_data.one_draw_efe_idx[i] = -1; }
		app.ply_stat_draw_flg = 1;
		
		app.dam_ref_cnt = 0;
		app.skill_dam_up_flg = app.atk_critical_flg = app.hoshoku_flg = app.half_dam_hit_flg = false;
		
		app.ncall_idx = 0;
		app.btl_counter_use_idx = -1;
		
		app.btl_emy_sum_damage = 0;
		app.btl_skill_idx_bak = -1;
		
		app.btl_acm_mov_wait = 0;
		
		app.death_voi_wait = 0;
		app.atk_hit_draw_flg = app.atk_hit_draw_flg2 = false;
		app.atk_hit_draw_flg_chk = app.atk_hit_draw_flg_chk2 = false;
		app.drain_cam_set_flg = false;
		app.yell_tag_keep = -1;
		app.dam_draw_num = 0;
		app.btl_efe_cam_roll_flg = false;
		app.tag_chg_flg = false;
		app.atk_rot_req_flg = false;
		app.tag_area_draw_wait = 0;
		app.drop_item_msg_idx = 0;
		app.keep_snd_wait = app.keep_atk_wait = 0;
		app.btl_com_pha = 0;
		app.btl_over_kill_max = 0;
		app.btl_damage_max = 0;
		app.btl_item_use_cnt = 0;
		app.sp_skill_use_cnt = 0;
		app.kp_tag_lock_idx = -1;
		// These two start true each turn and stay true unless later code clears them.
		app.non_dam_flg = true;
		app.non_ep_use_flg = true;
		
		app.drop_item_draw_flg = false;
		
		now_act_ply_obj = now_tag_obj = null;
		del_motion_name = string.Empty;
		now_act_ply_pos = now_tag_pos = new Vector3( 0,0,0 );
		now_ply_motion_name = string.Empty;
		
		btl_voi_all_release();
		
        // 不要リソースをアンロード
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
		
		app.atk_spd_up_flg = false;
		
		app.efe_req_wait_chk = false;
	}
	
	//==============================
	//	関数：キャラクター生存チェック
	//	引数：app		：
	//		  chr		：
	//	返値：int	：1なら生存していない
	//==============================

	int			chr_death_get( GameLib app, int chr )
	{
		int		i,ret = 1;
		
		for( i = 0;i < app.btl_ply_max;i++ )
		{
			if( app.btl_chr_hp[ i ] > 0 && app.scr_hensu[ 269 + i ] == chr )
			{
				ret = 0;
				break;
			}
		}
		
		return ret;
	}
	
	
	//==============================
	//	ダメージ表示消滅エフェクト用
	//==============================
	int	dam_draw_req_sub( GameLib app, int idx, int dam, int wait, int dam_flg )
	{
		int		ret=0, ofs=KEY_DIR_10;
		
		// 指定がされていたら
		if( dam_flg != 0 )
		{
			ofs = dam_flg;
		}

		// The overkill path runs only for positive damage on an enemy index with a nonzero
		// over_kill_num entry. It first draws 0, then requests effect 186, then draws the real
		// damage 4 frames later than wait.
		if( app.over_kill_num[ idx ] != 0 && dam > 0 &&
		    idx >= app.btl_ply_max && app.scr_hensu[317] != 999 &&
		    app.btl_emy_no[idx-app.btl_ply_max] != 999 &&
		    app.btl_emy_no[idx-app.btl_ply_max] != 999 &&
		    app.btl_emy_no[idx-app.btl_ply_max] != 999 &&
		    app.btl_emy_no[idx-app.btl_ply_max] != 999 )
		{
			// 残りHPを更新しておく必要がある。
			dam_draw_req( app, idx, 0, KEY_DIR_9,   10 , wait );
			efe_pos_set(app, idx, 0);

			// For a big enemy the effect's z coordinate is passed as 0 instead of efe_pos[2].
			if( app.big_emy_flg && idx >= app.btl_ply_max )
			{
				// ビッグモンスターの時はすべてのキャラクターを対象に
				effect_request( 186,	app.efe_pos[0], app.efe_pos[1],	0,				idx+1, wait,  1.0f, new Vector3(0,0,0),new Vector3(0,0,0) );
			}
			else
			{
				effect_request( 186,	app.efe_pos[0], app.efe_pos[1],	app.efe_pos[2],	idx+1, wait,  1.0f, new Vector3(0,0,0),new Vector3(0,0,0) );
			}

			ret = dam_draw_req( app, idx, dam*-1, 23 ,   14 , wait+4 );
		}
		else
		{
			// A negative dam forces offset 0, even when dam_flg supplied one.
			if( dam < 0 ){ ofs = 0; }

			ret = dam_draw_req( app, idx, dam*-1, ofs ,   14 , wait );
		}
		
		return ret;
	}
	
	//==============================
	//	関数：パーティ解除/掛け直し
	//	引数：app		：
	//		  idx		：
	//		  mode		：
	//		  rnd		：
	//		  wait		：
	//	返値：なし
	//==============================
	
	void		all_stat_set( GameLib app, int idx, int mode, int rnd, int wait )
	{
		// temp keeps the result of the first status call. The later btl_status_set calls may
		// change attack_hit_flg, so the flag is forced back to true at the end whenever the first
		// call succeeded.
		int		temp = 0;
		int		atk=5,counter=5;
		
		// Cleared first so that a true value after btl_status_set shows the call took effect.
		app.attack_hit_flg = false;
		btl_status_set( app, idx, 10 /*状態ノーマル*/, rnd );
		
		// パーティ解除できた。
		if( app.attack_hit_flg != false )
		{
			temp = 1;
			
			// 攻撃対象全ての戦闘バフ解除
			stat_counter_set(app, idx, 2, atk, counter); // 攻撃力変動値リセット
		
			btl_status_set( app, idx, 9, 200 );     // 破邪状態解除
			stat_counter_set(app, idx, 1, atk, counter); // 防御力変動値リセット
			
			btl_status_set( app, idx, 12, 200 );
			stat_counter_set(app, idx, 6, atk, counter); // 回避力変動値リセット
			
			btl_status_set( app, idx, 13, 200 );
			stat_counter_set(app, idx, 5, atk, counter); // 命中力変動値リセット
			
			btl_status_set( app, idx, 11 /*狂戦士*/, rnd );
			stat_counter_set(app, idx, 4, atk, counter); // 行動回数変動値リセット
			app.btl_chr_flg[ idx ] |= ( 1<<18 ); // パーティ解除アイコン
		}
		else
		{
			efe_pos_set(app, idx, 0);
			if( app.big_emy_flg && idx >= app.btl_ply_max )
			{
				// ビッグモンスターの時はすべてのキャラクターを対象に
				effect_request( 189,	app.efe_pos[0], app.efe_pos[1],	0,				idx+1, wait,  1.0f, new Vector3(0,0,0),new Vector3(0,0,0) );
			}
			else
			{
				effect_request( 189,	app.efe_pos[0], app.efe_pos[1],	app.efe_pos[2],	idx+1, wait,  1.0f, new Vector3(0,0,0),new Vector3(0,0,0) );
			}

			// resist_flg is only ever set here, never cleared, so the caller must reset it.
			app.resist_flg = true;
		}
		
		if( temp == 1 ){ app.attack_hit_flg = true; }
		
	}
	
	
	//==============================
	//	関数：全能力ダウンセット
	//	引数：app		：
	//		  idx		：
	//		  dat		：
	//		  rnd		：
	//		  wait		：
	//		  mode		：
	//	返値：なし
	//==============================
	
	void para_all_down_set( GameLib app, int idx, int dat, int rnd, int wait, int mode )
	{
		int		h, d;
		
		// ランダム値を確認する。
		if( (srnd(app) % 100) < rnd )
		{
			h = -100+50;
			
			// With btl_esc_flg false, an enemy target gets h = -25 instead of -50.
			if( app.btl_esc_flg == false && idx >= app.btl_ply_max )
			{
				h = -25;
			}
		
			// 数値をマイナスに。
			d = dat * -1;

			// The four stat requests are staggered by wait, wait+6, wait+KEY_DIR_0 and
			// wait+KEY_DIR_6, using slots 4..7 and 15..18. attack_hit_flg is set only on success
			// and is left as it was on failure.
			para_chg_dat_set( app, idx, d, wait,  4, 3, 3, 15, h, 1 );
			para_chg_dat_set( app, idx, d, wait+6,  5, 3, 3, 16, h, 1 );
			para_chg_dat_set( app, idx, d, wait+KEY_DIR_0,  6, 3, 3, 17, h, 1 );
			para_chg_dat_set( app, idx, d, wait+KEY_DIR_6,  7, 3, 3, 18, h, 1 );
			app.attack_hit_flg = true;
		}
	}
	
	
	//==============================
	//	関数：能力全上昇
	//	引数：app		：
	//		  idx		：
	//		  dat		：
	//		  wait		：
	//	返値：なし
	//==============================
	
	void para_all_up_set( GameLib app, int idx, int dat, int wait )
	{
		int		h = 100;
		
		// 数値を入れておく。
		para_chg_dat_set( app, idx, dat, wait,   0, 3, 3, 11, h, 1 );
		para_chg_dat_set( app, idx, dat, wait+6, 1, 3, 3, 12, h, 1 );
		para_chg_dat_set( app, idx, dat, wait+KEY_DIR_0, 2, 3, 3, 13, h, 1 );
		para_chg_dat_set( app, idx, dat, wait+KEY_DIR_6, 3, 3, 3, 14, h, 1 );
	}
	
	//==============================
	//	関数：浮遊状態チェック
	//	引数：app	：
	//		  idx	：
	//	返値：int	：結果。1なら浮遊状態。
	//==============================
	
	int		fly_down_chk( GameLib app, int idx )
	{
		int  ret = 1;
		return ret;
	}

	/// <summary>
	/// Returns 1 only when btl_com_dat is 2 and the unit has any of bits 14, 19 or 24 set in
	/// btl_chr_flg; otherwise it returns 0.
	/// </summary>
	int		ace_shade_chk( GameLib app, int idx )
	{
		int  ret = 0;
		
		if( app.btl_com_dat == 2 )
		{
			if( ( app.btl_chr_flg[ idx ] & (16384|524288|16777216) ) != 0 )
			{
				ret = 1;			
			}
		}
		return ret;
	}

	
	//==============================
	//	関数：バステの削除
	//	引数：app	：
	//		  idx	：
	//	返値：なし
	//==============================
	
	void		bad_stat_del( GameLib app, int idx )
	{
		if( app.btl_chr_add_agl[ idx ] < 0 ){ app.btl_chr_add_agl[ idx ] = 0; }
		if( app.btl_chr_add_str[ idx ] < 0 ){ app.btl_chr_add_str[ idx ] = 0; }
		if( app.btl_chr_add_def[ idx ] < 0 ){ app.btl_chr_add_def[ idx ] = 0; }
		if( app.btl_chr_add_mnd[ idx ] < 0 ){ app.btl_chr_add_mnd[ idx ] = 0; }
		
		btl_stat_flg_set( app, idx, 16, 1 );
		btl_stat_flg_set( app, idx, 32, 1 );
		btl_stat_flg_set( app, idx, 64, 1 );
		btl_stat_flg_set( app, idx, 128, 1 );
	
	}
	
	//==============================
	//	関数：戦闘関数：Q内選択
	//	引数：app	：
	//	返値：なし
	//==============================

	void		q_select( GameLib app )
	{
		int			i, h=0, j, k;
		
		if( app.efe_draw_flg == 0 )
		{	
			// Touch input applies only when none of the held bits 1, 8, 64, 128 or 1024 is down.
			// Trigger bits 12..14 match the touch areas 12+i that are registered when the menu is
			// drawn.
			if( ( app.joyCnt & (1024|128|64|8|1) ) == 0 && (app.joyTrg & (1<<12|1<<13|1<<14)) != 0 )
			{
				h = app.selAsk;
				app.selAsk = get_sc_key_idx( app.joyTrg &(1<<12|1<<13|1<<14) );
				
				// 現在のカーソルの位置をタッチしたら
				if( h == app.selAsk )
				{
					h = 1;
				}
				else if( touch_mode == 0 )
				{
					snd_req_sub( app, KEY_DIR_3 ,    1 );
					h = 2;
				}
				else
				{
					h = 1;
				}
			}
			
			// When h is 2, the whole confirm and up/down chain is skipped for this frame.
			if( h != 2 )
			if( (app.joyTrg & _KEY_DIR_SELECT) != 0 || h != 0 )
			{
				// Row 0 can be confirmed only if the balance in kakin_hensu plus the pending delta
				// btl_shouhi_agp_num is at least 100; rows 1 and 2 are always accepted.
				if( app.selAsk != 0 || sint_get(app, app.kakin_hensu, 0) + app.btl_shouhi_agp_num >= 100 )
				{
					snd_req_sub( app, KEY_DIR_4, 1 );			/* 決定音 */
					
					if( app.selAsk != 0 )
					{
						efe_set( app, 14, 5, 0, 0,0 );
					}
					else
					{
						app.q_active2 = 1;
					
						// Clears the trigger bits of this press so later input handling does not
						// see it again.
						app.joyTrg &= ~( 1024|(1<<12)|(1<<13) );
					}
				}
			}
			else if( (app.joyCnt & 1) != 0 )
			{
				snd_req_sub( app, KEY_DIR_3 ,    1 );
				
				// Up and down wrap within 0..2, so 0 going up becomes 2 and 2 going down becomes
				// 0.
				app.selAsk--;
				
				if( app.selAsk < 0 )
				{
					app.selAsk = 2;
				}
			}
			else if( (app.joyCnt & 8) != 0 )
			{
				snd_req_sub( app, KEY_DIR_3 ,    1 );
				
				app.selAsk++;
				
				if( app.selAsk > 2 )
				{
					app.selAsk = 0;
				}
			}
		}
		else if( ( app.efe_draw_flg & (1<<7 /*演出位置*/ )) != 0 )
		{
			{
				if( app.selAsk == 1 )
				{
					// Retry: the pending spend is added to kakin_hensu and saved before btl_retry
					// restores the snapshot.
					btl_end_fbx_mov_reset( app );
					
					// 消費額更新
					if( app.btl_shouhi_agp_num != 0 )
					{	
						sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
						data_idx_save_short( app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length );
						kakin_point_update(app);
						
						app.btl_shouhi_agp_num = 0;
					}
					
					btl_retry( app );
				}
				else if( app.selAsk == 0 )
				{
					// 全回復で復活
					if( sint_get(app, app.kakin_hensu, 0) + app.btl_shouhi_agp_num >= 100 )
					{
						app.gamPha = 34;
						app.btl_pha = 5;
						
						btl_end_fbx_mov_reset( app );
						
						for( i=0; i<app.btl_ply_max; i++ )
						{
							// Bit 7 of btl_chr_flg3 is set on every party slot.
							app.btl_chr_flg3[ i ] |= ( 1<<7 );
						}
						
						app.zenmetu_flg = false;
						app.battle_flg = true;
						app.battle_end_flg = false;
						app.scr_flg[ 38 ] = 0;
						if( japan == true ){
						  btl_msg_log_set( app, "全回復で復活！！",string.Empty,  30 );
						}else{
						  btl_msg_log_set( app, "Revived with full HP!",string.Empty,  30 );
						}
						
						app.btl_auto_flg = app.btl_auto_flg_keep = false;
						
						app.btl_shouhi_agp_num -= 100;
						
						bgm_stop( app );
						bgm_req( app, app.keep_bgm_no );
						
						analytics_send_idx(app, 28, 1);
					}
				}
				else
				{
					// 街に戻る
					app.gamPha = 5;
					app.fade_cnt = 5;
					
					// Images are reloaded only when map_op_del_flg is set, and the flag is then
					// cleared so it happens once.
					if( app.map_op_del_flg != false )
					{
						image_ptn_set_name_png( app, "set1", 39, null,-1,	25, 120 );
						
						menu_bup_img_reset(app);
						app_image_load();
						
						app.map_op_del_flg = false;
					}
					
					// 消費額更新
					if( app.btl_shouhi_agp_num != 0 )
					{	
						sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
						data_idx_save_short( app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length );
						kakin_point_update(app);
						
						app.btl_shouhi_agp_num = 0;
					}
				}
				
				// Rows 1 and 2 both leave the battle, so rewards and combo counts are zeroed,
				// enemy effect objects are destroyed with an unload request, and all effects are
				// reset. A revive keeps them.
				if( app.selAsk != 0 )
				{
					// 演出終了時の値を純利にもどしておく。
					app.skl_combo_num = app.skl_combo_draw_num = app.skl_combo_draw_num_sub = 0;
					app.btl_get_exp_bonus = app.btl_get_skill_point_bonus = (short)(app.btl_get_gold_bonus = 0);
					app.btl_get_exp = app.btl_get_gold = app.get_item_cnt = 0;
					
					for( i=0; i<app.btl_chr_max; i++ )
					{
						if( i >= app.btl_ply_max && app.btl_efe_obj_id_emy[i-app.btl_ply_max] != null )
						{
							// アドレス登録を解除する。
							GameObject.Destroy( app.btl_efe_obj_id_emy[i-app.btl_ply_max] );
							app.btl_efe_obj_id_emy[i-app.btl_ply_max] = null;
							
							GSYS.res_unload_req_flg = 1;
						}
					}
					
					efe_all_reset(0,0);
				}

				app.efe_draw_flg = 0;
			}
		}
		
		if( app.q_active2 == 0 )
		{
			setFont( 0, 26 );
		
			for( i=0;i<3;i++ )
			{
				// Ｙ初期位置
				j = 32;
				
				// バックの大きさを操作
				k = 1;
				
				__setColor( app, 0xFFFFFF );

				// カーソル上
				if( i == app.selAsk )
				{
					// The cursor row uses style 0x4040 and highlight bit 4 in k; the other rows
					// use 32 and k = 1.
					j = 0x4040;
					
					__setColor( app, 0xFFFF00 );
					
					setHutiColor( app, 0 );
					
					k |= 4;
				}
				
				// お金が足りない場合は色を暗くする。
				if( i == 0 && (sint_get(app, app.kakin_hensu, 0) + app.btl_shouhi_agp_num) < 100 )
				{
					if( i == app.selAsk )
					{
						k &= ~4;
					}
					
					__setColor( app, 0x808080 );
				}
				
				// hosei flag is held at 0 only around the touch-area registration and set back to
				// 1 afterwards.
				app.sys_key_req_hosei_flg = 0;
				
				window_draw3( app, 82,	250+i*62-7,	800, 45, j );
				sys_key_req( 12+i,		80,	250+i*62-9,	800,	49,	1,	2 );
				
				app.sys_key_req_hosei_flg = 1;
				
				if( japan == true ){
					drawString_sub( app, retry_str[i], 480,	252+i*62,	k );
				}else{
					drawString_sub( app, e_retry_str[i], 480,	252+i*62,	k );
				}

			}
		
			setFont( 0, 24 );
		}
	}
	
	//==============================
	//	関数：やり直し初期化
	//	引数：app			：
	//	返値：なし
	//==============================
	
	void btl_retry_data_init(GameLib app)
	{
		int				i;
		
		for( i=0; i<2000; i++ ){ app.mem_flg_btl[i] = app.scr_flg[i]; }
		for( i=0; i<3000; i++ ){ app.mem_hensu_btl[i] = app.scr_hensu[i]; }
		app.mem_scr_btl_field = app.scr_btl_field;
		
		app.btl_retry_flg = 0;
	}
	
	//==============================
	//	関数：やり直し
	//	引数：app			：
	//	返値：なし
	//==============================
	
	void btl_retry(GameLib app)
	{
		int				i;
		
		for( i=0; i<2000; i++ ){ app.scr_flg[i] = app.mem_flg_btl[i]; }
		for( i=0; i<3000; i++ ){ app.scr_hensu[i] = app.mem_hensu_btl[i]; }
		app.gamPha = 49;
		app.scr_btl_field = app.mem_scr_btl_field;
		
		bgm_stop( app );
		
		app.btl_retry_flg = 1;
		
		// kp_big_emy_flg keeps big_emy_flg only when the first enemy slot has bit 22 set in
		// btl_chr_flg2.
		app.kp_big_emy_flg = app.big_emy_flg;
		if( ( app.btl_chr_flg2[ app.btl_ply_max ] & (1<<22) ) == 0 )
		{
			app.kp_big_emy_flg = false;
		}
		
		// Releases object records 8..13 and texture records 108..113; records 44..49 are released
		// only when shadows are not in use.
		for( i=0; i<6; i++ )
		{
			deleteGameObjectRec( 8 + i );
			
			if( app.shadow_use_flg != true )
			{
				deleteGameObjectRec( 44 + i );
			}
			
			deleteTexRec( 108 + i );
		}
		
		// scr_hensu[270-1+i] is the same slot-to-character entry as 269+i, so each party
		// character's battle transform object is reset and then set again.
		for( i=0; i<app.btl_ply_max; i++ )
		{
			cha_btl_trans_obj_reset( app, app.scr_hensu[270-1 +i] );
			cha_btl_trans_obj_set( app, app.scr_hensu[270-1 +i], 0 );
		}
	}
	
	
	//==============================
	//	関数：タグが攻撃ターゲットかを調べる
	//	引数：app			：
	//		  tag			：
	//	返値：int
	//==============================

	int	tag_sel_chk( GameLib app, int tag )
	{
		int		i,ret = 0;
		
		for( i=0; i<60*3; i++ )
		{
			if( app.btl_tag_set_tbl[i] == tag ){ ret = 1; break; }
		}
		
		return ret;
	}
	
	
	//==============================
	//	関数：パーティレベルアップアニメ終了チェック
	//	引数：app			：
	//		  time			：
	//	返値：int
	//==============================
	
	int	party_lvup_ani_end_chk( GameLib app, int time )
	{
		int		i,ret = 0;
		
		for( i=0; i<app.btl_ply_max; i++ )
		{
			if( time == -1 )
			{
				if( app.lvup_ani[ 0 ][ i ] > 0 || app.lvup_cnt[ 0 ][ i ] > 0 || app.lvup_ani[ 1 ][ i ] > 0 || app.lvup_cnt[ 1 ][ i ] > 0 || app.lvup_ani[ 2 ][ i ] > 0 || app.lvup_cnt[ 2 ][ i ] > 0 )
				{
					ret = 1; break;
				}
			}
			else
			{
				if( app.lvup_ani[ 0 ][ i ] == time ){ ret = 1; break; }
			}
		}
		
		return ret;
	}
	
	//==============================
	//	関数：パーティスキル取得警告チェック
	//	引数：app			：
	//		  mode			：
	//	返値：int
	//==============================
	
	int	party_skill_get_chk( GameLib app, int mode )
	{
		int		i,ret = 0;
		
		if( mode == 0 )
		{
			for( i=0; i<app.btl_ply_max; i++ )
			{
				if( now_get_skill_max( app, i ) != 0 ){ ret = 1; break; }
			}
		}
		else
		{
			for( i=0; i<app.btl_ply_max; i++ )
			{
				if( app.get_skill_tbl_idx[i] >= now_get_skill_max( app, i ) )
				{
					ret++;
				}
			}
		}
		
		return ret;
	}
	
	//===========================================================
	//	モデルの動きを切り替えるパラメータの初期化
	//===========================================================

	void mov_rol_req_reset( GameLib app )
	{
		int		i,j;
		
// 拡大縮小回転移動
		for( i=0; i<KEY_DIR_18; i++ )
		{
			for( j=0; j<6; j++ ){ app.btl_chr_trans_req[i,j] = -1; }
			for( j=0; j<2; j++ )
			{
				app.btl_chr_trans_reqf[i,j].x = 0;
				app.btl_chr_trans_reqf[i,j].y = 0;
				app.btl_chr_trans_reqf[i,j].z = 0;
			}
		}

		for( i=0; i<KEY_DIR_18; i++ )
		{
			for( j=0; j<4; j++ ){ app.btl_chr_rotate_req[i,j] = -1; }
			for( j=0; j<2; j++ )
			{
				app.btl_chr_rotate_reqf[i,j] = Quaternion.identity;
			}
		}
	}
	
	//==============================
	//	関数：現在のキャラクター配置を保存する
	//	引数：app
	//	返値：なし
	//==============================

	void act_tbl_copy( GameLib app )
	{
		for( int i = 0;i < KEY_DIR_0;i++ )
		{
			app.keep_act_que_tbl[ i,0 ] = app.btl_act_que_tbl[i];
			app.keep_act_que_tbl[ i,1 ] = 0;
		}
	}
	
	//==============================
	//	関数：現在のキャラクター配置とセーブ配置とを比べる
	//	引数：mode		：
	//
	//	返値：int
	//==============================

	int keep_act_tbl_chk( GameLib app, int mode )
	{
		int		i, ret = 0;
		
		if( app.btl_auto_flg != false )
		{
			act_tbl_copy( app );
		}
		else
		{
			for( i = 0;i < KEY_DIR_0;i++ )
			{
				if( app.keep_act_que_tbl[ i, 0 ] != app.btl_act_que_tbl[i] )
				{
					ret = 1;
					if( mode == 1 )
					{
						app.keep_act_que_tbl[i,1]++;
						if( app.keep_act_que_tbl[i,1] >= 6 )
						{
							app.keep_act_que_tbl[i,0] = app.btl_act_que_tbl[i];
							app.keep_act_que_tbl[i,1] = 0;
						}
					}
				}
			}
		}
		
		return ret;
	}
	
	
	//==============================
	//	関数：セーブ配置からキャラクターの位置を探す
	//	引数：dat		：
	//
	//	返値：int
	//==============================

	int keep_act_tbl_idx_get( GameLib app, int dat )
	{
		int		i;
		
		for( i = 0;i < KEY_DIR_0;i++ )
		{
			if( app.keep_act_que_tbl[ i,0 ] == dat )
			{
				break;
			}
		}
		
		// Returns KEY_DIR_0 when dat is not found, so callers must check the result before using
		// it as an index.
		return i;
	}
	
	//==============================
	//	関数：レベルアップ制限値チェック
	//	引数：chr		：
	//		  lv		：
	//		  mode		：
	//	返値：int
	//==============================

	int	lv_up_cap_chk( GameLib app, int chr, int lv, int mode )
	{
		int		ret = 0;
		
		if( mode != 0 )
		{
			// Caps are stored 8 per mode starting at scr_hensu[848]. For example, mode 2 with chr
			// 3 reads index 848+3+8 = 859, and a level at or above that value returns 1.
			if( app.scr_hensu[ 848+chr+(mode-1)*8 ] <= lv ){ ret = 1; }
		}
		else
		{
			if( lv >= 99 ){ ret = 1; }
		}
		
		return ret;
	}
	
	
	//==============================
	//	関数：お宝必殺技関数
	//	引数：app		：
	//		  idx		：
	//		  mode		：
	//	返値：なし
	//==============================

	void bskill_master_chk( GameLib app, int idx, int mode )
	{
		int			i, wep, h, j;
		
		// With mode 2, idx is already a character number; otherwise it is a party slot mapped
		// through scr_hensu[269+idx].
		if( mode == 2 )
		{
			h = idx;
		}
		else
		{
			h = app.scr_hensu[ 269+idx ];
		}
		
		wep = get_wep_type( app, h, 0 );
		
		// The scan covers 16 skill entries per weapon type starting at 80, with the end clamped to
		// 96. For example, type 0 scans entries 80..95.
		j = 80 + (wep+1)*16;
		if( j > 96 ){ j = 96; }
		
		for( i = 80 + (wep+0)*16;i < j;i++ )
		{
			// レベルが等しいかそれ以上で
			if( ( app.scr_hensu[ 738 + h ] + 1 ) >= skill_data_tbl[ i ][6] && sint_bit_get( app, app.scr_hensu, 602 + h*15, 15, i+1 ) == 0 )
			{
				sint_bit_set( app, app.scr_hensu, 602 + h*15, 15, i+1, 1 );

				if( mode == 0 )
				{
					wep = now_get_skill_max( app, idx );	// "wep"を使い回す。値はスキルが取得可能か。
					// Up to 30 newly gained skills per slot are recorded; any beyond that are set
					// as learned but not listed.
					if( wep < 30 )
					{
						app.btl_get_skill[idx][wep] = (short)(i+1);
					}
				}
			}
		}
	}
	
	//==============================
	//	関数：戦闘関数：魔法レベルアップチェック
	//	引数：chr		：
	//		  h_zoku　　：
	//		  cnt		：
	//		  mode		：
	//	返値：int
	//==============================

	int		magic_lv_up_chk( GameLib app, int chr, int h_zoku, int cnt, int mode )
	{
		int			i,h,para,j,d, k;
		
		// 能力ID
		para = zoku_up_para_tbl[ h_zoku ];
		
		j = 1;
		
		// An entry of 6 in zoku_up_para_tbl raises the four stats 2..5 instead of a single stat.
		if( para == 6 ){ j = 4; para=2; }
		
		// Spends stored experience level by level. For example, with a base level of 5, cnt 0,
		// experience 250 and thresholds of 100 and 120 for levels 5 and 6, the experience goes to
		// 150 and then 30 and cnt becomes 2, provided the next threshold is above 30.
		while( app.scr_hensu[ 426 + chr + h_zoku*8 ] >= ply_next_skill_lv[ app.scr_hensu[ 896 +chr+h_zoku*8]		 +cnt] )
		{								//	音楽のレベル	+	初期値
			// Once the next level would reach 99 or the cap, the stored experience is zeroed so it
			// does not keep piling up, and the loop stops.
			if( app.scr_hensu[ 896 +chr+h_zoku*8]+cnt + 1 >= 99 || lv_up_cap_chk( app, chr, app.scr_hensu[ 896 +chr+h_zoku*8]+cnt + 1, mode ) != 0 )
			{
				// もうその魔法はLV上げできないので、無駄に経験値は貯めていられない。
				app.scr_hensu[ 426 + chr + h_zoku*8 ] = 0;
				
				break;
			}
			
			app.scr_hensu[ 426 + chr + h_zoku*8 ] -= ply_next_skill_lv[ app.scr_hensu[ 896 +chr+h_zoku*8]		 +cnt];
		
			// レベルを上げて、変化分数値は表示して
			cnt++;
			
			// The value read here is written back after the stat increases, so it is the same
			// after the loop body as before it.
			i = skl_pos_dat_get( app, btl_narabi_idx_get( app, chr ) );
		
			for( h=0; h<j; h++ )
			{
				d = get_stat( app, chr, para+h, 0 );
				k = get_stat( app, chr, para+h, 2 );
				
				// Each stat is raised by 1 only while both get_stat values (modes 0 and 2) are
				// below 9999.
				if( d < 9999 && k < 9999 )
				{
					stat_add_set( app, chr, para+h, 1, 1 );
				}
			}

			skl_pos_dat_set( app, btl_narabi_idx_get( app, chr ), i );
			
			// 次はどうする？　次のレベルが9以下かどうか探す
			if( app.scr_hensu[ 896 +chr+h_zoku*8]+cnt + 1 >= 99 || lv_up_cap_chk( app, chr, app.scr_hensu[ 896 +chr+h_zoku*8]+cnt + 1, mode ) != 0 )
			{
				// もうその魔法はLV上げできないので、無駄に経験値は貯めていられない。
				app.scr_hensu[ 426 + chr + h_zoku*8 ] = 0;
				
				break;
			}
		}
		
		
		// Returns the cnt passed in plus the number of levels gained in this call.
		return cnt;
	}
	
}
