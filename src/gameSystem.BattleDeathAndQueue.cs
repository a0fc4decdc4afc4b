/*
 * Handles the battle steps that remove or alter a combatant: clearing some flag bits, requesting
 * recoil damage, counting a skill's hits, rolling status ailments, and the full death routine. The
 * death routine zeroes HP, takes the character out of both action queues, and then runs either a
 * player branch (animation, voice, stat caps) or an enemy branch (death effects, AP/gold/SP
 * rewards, item drops, quest counts). Player indices run from 0 up to btl_ply_max and enemy
 * indices from btl_ply_max up to btl_chr_max, so enemy tables are indexed with idx-btl_ply_max.
 * The queue helpers shift entries inside btl_act_que_tbl, and its live length is
 * btl_chr_max-btl_chr_death.
 */
using UnityEngine;

/// <summary>
/// ゲーム全体の前処理を行うクラス
/// </summary>
public partial class gameSystem {

	// ---<ダメージ処理空間>---
	// ---<やり直し空間 （START）>---
	/// <summary>
	/// 現在発生中の敵の待機モーションを無効にする
	/// </summary>
	private void ref_ere_del(GameLib app, int idx)
	{
		// Clears bits 13 and 14 of btl_chr_flg and bit 14 of btl_chr_flg2 for this character; all
		// other bits keep their values.
		app.btl_chr_flg[ idx ] &= ~((1<<13)|(1<<14));
		app.btl_chr_flg2[ idx ] &= ~(1<<14);
	}
	/// <summary>
	/// 反動ダメージリクエスト関数
	/// </summary>
	private void ref_dam_set(GameLib app, int idx)
	{
		// dam_ref_flg is checked only once, at the start, so both recoil kinds below can fire in
		// the same call, and nothing more is requested until something else clears the flag.
		if( app.dam_ref_flg == false )
		{
			//--<魂喰い系スキル>--
			if( skill_data_tbl[app.skillIdxSta][8] == 172
			||	skill_data_tbl[app.skillIdxSta][8] == 193
			||	skill_data_tbl[app.skillIdxSta][8] == 203 )
			{
				if( skill_data_tbl[app.skillIdxSta][13] != 0 )
				{
					int tmp1 = skill_data_tbl[app.skillIdxSta][13];
					// Clamps the recoil to the actor's current written HP. For example, a table
					// value of 50 against 30 HP gives 30, which is then sent to dam_draw_req as
					// -30.
					if( tmp1 >= app.btl_chr_hp_write[ app.btl_act_que_tbl[0] ] )
					{
						tmp1 = app.btl_chr_hp_write[ app.btl_act_que_tbl[0] ];
					}
					dam_draw_req( app, app.btl_act_que_tbl[0], tmp1 * -1, 8, 14, 5 );
				}
				// The flag is set even when column 13 is zero, so a zero-recoil skill of this type
				// still uses up the one recoil request.
				app.dam_ref_flg = true;
			}
			//--<カウント反動>--
			if( app.ref_dam_pt != 0 )
			{
				// The stored amount is negated, capped by damage_counter_stop, and negated back,
				// so its sign is kept. It is then drawn and reset to 0 so it cannot apply twice.
				app.ref_dam_pt = damage_counter_stop( app, app.ref_dam_pt * -1, 0 ) * -1;
				dam_draw_req( app, app.btl_act_que_tbl[0], app.ref_dam_pt, 8, 14, 3 );
				app.dam_ref_flg = true;
				app.ref_dam_pt = 0;
			}
		}
	}
	// ---<やり直し空間 （END）>---

	/// <summary>
	/// エフェクト用キャラクター駒の位置ベクトル取得処理
	/// </summary>
	private Vector3 tag_pos_vec_get( GameLib app, int idx )
	{
		efe_pos_set( app, idx, 0 );
		// efe_pos_set leaves integer coordinates in app.efe_pos, and dividing by 100 turns them
		// into world units; for example, 250 becomes 2.5f.
		return new Vector3( ( float )app.efe_pos[0] / 100.0f, ( float )app.efe_pos[1] / 100.0f, ( float )app.efe_pos[2] / 100.0f );
	}

	// ---<バトルスキル空間>---
	/// <summary>
	/// スキル攻撃回数取得
	/// </summary>
	private int skl_atk_num_get( GameLib app, int skl_no, int hp, int sp, int mode )
	{
		int z;
		int tmp2;

		// Column 11 is the default hit count. The type branches below replace it, and a result of
		// exactly 0 is raised to 1 at the end.
		tmp2=skill_data_tbl[skl_no][11];

		if(skill_data_tbl[skl_no][8]==120  ||  skill_data_tbl[skl_no][9]==120 ){
			// For type 120, mode 0 rolls a random count, mode 1 returns the bottom of that range
			// and any other mode the top. With base 2 and column 13 set to 3 this gives 2..5, 2
			// and 5; when column 13 is 99 it gives 3..5, 3 and 5.
			if(mode==0){	//<path3用>
				if(skill_data_tbl[skl_no][13]==99){
					tmp2=3+srnd(app)%3;}
				else tmp2=tmp2+srnd(app)%(skill_data_tbl[skl_no][13]+1);}
			else if(mode==1){//<path1用>
				if(skill_data_tbl[skl_no][13]==99){
					tmp2=3;}
				else tmp2=tmp2;}
			else{		//<path2用>
				if(skill_data_tbl[skl_no][13]==99){
					tmp2=5;}
				else{tmp2=tmp2+skill_data_tbl[skl_no][13];}
			}
		}
		//--<SKL172 魂喰い>--
		else if(skill_data_tbl[skl_no][8]==172){
			// Column 11 picks which decimal digits of hp are summed. With hp=1234, variant 1 gives
			// 2+3=5, variant 4 gives 2+3+4=9, and the default gives 3+4=7.
			if(skill_data_tbl[skl_no][11]==0)			tmp2=hp%10;
			else if(skill_data_tbl[skl_no][11]==1)		tmp2=(hp%1000)/100 + (hp%100)/10;
			else if(skill_data_tbl[skl_no][11]==2 ){		tmp2=((hp%100)/10 )/2 +2;}
			else if(skill_data_tbl[skl_no][11]==4)		tmp2=(hp%1000)/100 + (hp%100)/10 + (hp%10);
			else if(skill_data_tbl[skl_no][11]==5)		tmp2=((hp%100)/10 + (hp%10))/2;
			else tmp2=(hp%100)/10 + (hp%10);	// Normal

			// A digit sum of zero (for example hp=1000 with the default variant) would mean no
			// hits, so it is floored at 1.
			if(tmp2<=0){tmp2=1;}
		}
		//--<SKL188 フォトン吸収/カップリング>--
		else if(skill_data_tbl[skl_no][8]==188 ){
			// sp_work starts as the tens digit of sp. Variants 0 and 5 add the tens digit of every
			// other living member on the actor's side, which counts as the player side if the
			// actor index is below btl_ply_max or a combo is active; variant 0 then halves the
			// total.
			int sp_work = sp%100/10;
			if(skill_data_tbl[skl_no][11]==0 || skill_data_tbl[skl_no][11]==5 ){	// <バトル中影響する力を行動している味方キャラから取得>
				if(app.btl_act_que_tbl[0]<app.btl_ply_max  || app.bcombo_ply_flg ){
					for(z=0;z<app.btl_ply_max;z++){
						if(z!=app.btl_act_que_tbl[0]  &&  app.btl_chr_hp[z] > 0 ){
							sp_work = sp_work + app.btl_chr_sp[z]%100/10;
						}
					}
				}
				else{
					for(z=app.btl_ply_max;z<app.btl_chr_max;z++){
						if(z!=(int)app.btl_act_que_tbl[0]  &&  app.btl_chr_hp[z] > 0 ){
							sp_work = sp_work + app.btl_chr_sp[z]%100/10;
						}
					}
				}
				if(skill_data_tbl[skl_no][11]==0 ){	// SKL188 フォトン吸収
					tmp2 = sp_work/2;
				}
				else{	// SKL212 カップリング
					tmp2 = sp_work;
				}
			}
			else if(skill_data_tbl[skl_no][11]==2 ){		tmp2=sp_work + (sp%1000)/100 + sp%10;} // <対象 + 自分（双方）>
			else if(skill_data_tbl[skl_no][11]==3 ){		tmp2=( sp%10 + sp_work )/2;}
			else if(skill_data_tbl[skl_no][11]==4 ){		tmp2=sp%10;}
			else tmp2=sp_work;												// <対象>
		}
		//--<SKL163 応急手当>--
		else if(skill_data_tbl[skl_no][8]==163){
			// The count grows in step with fast_emy_num: 3 with a column-11 value of 2 gives 6
			// hits.
			tmp2=app.fast_emy_num*skill_data_tbl[skl_no][11];
		}
		//--<SKL164 光弾>--
		if(skill_data_tbl[skl_no][8]==164){
			// This is a separate if rather than part of the chain, so for type 164 it replaces any
			// earlier result. It counts living characters on the target side and subtracts one
			// when the actor is on that side; four living enemies struck by an enemy give 3.
			if(app.Attack_Target>=app.btl_ply_max && !app.bcombo_ply_flg){
				tmp2=living_chr_get( app, 1 );
				if(app.btl_act_que_tbl[0]>=app.btl_ply_max){
					tmp2=tmp2-1;
				}
			}
			else{
				tmp2=living_chr_get( app, 0 );
				if(app.btl_act_que_tbl[0]<app.btl_ply_max){
					tmp2=tmp2-1;
				}
			}
		}
		// Only an exact zero is raised to 1 here.
		if(tmp2==0){
			tmp2=1;
		}
		return(tmp2);
	}
	/// <summary>
	/// 現在の「rnd」値を再設定
	/// </summary>
	private int btl_status_rnd_get( GameLib app, int idx, int status_idx, int rnd )
	{
		// rnd is a percent chance. The value 200 skips the immunity checks and the enemy cap, and
		// btl_status_set always succeeds with it.
		if( rnd!=200 )
		{
			//--<精神攻撃無効チェック処理>--
			if( fusegu_chk( app, idx ) != 0
			||	chr_soubi_chk( app, idx, 62 ) != 0
			||	chr_soubi_chk( app, idx, 82 ) != 0
			||	chr_soubi_chk( app, idx, 102 ) != 0
			||	chr_soubi_chk( app, idx, 122 ) != 0)
			{
				rnd = 0;
			}
		}
		//--< ちょっと特殊な処理[敵用] >--
		if( idx >= app.btl_ply_max )
		{
			// Outside escape fights an enemy's chance is capped at 10 percent, so 60 becomes 10.
			if( app.btl_esc_flg == false && rnd != 200 && rnd > 10 )
			{
				rnd = 10;
			}
			//--<特殊グループはかからない>--
			if((app.monster_dat_tbl[idx-app.btl_ply_max][19]&0x0100)>0  &&  app.btl_emy_no[idx-app.btl_ply_max]<144)
			{
				// Enemies whose monster data has bit 0x0100 in column 19 and whose number is below
				// 144 get a chance of 0.
				rnd=0;
			}
			//--<キメラはかからない>--
			else if( app.btl_emy_no[idx-app.btl_ply_max] == 999
			||		 app.btl_emy_no[idx-app.btl_ply_max] == 999
			||		 app.btl_emy_no[idx-app.btl_ply_max] == 999
			||		 app.btl_emy_no[idx-app.btl_ply_max] == 999  )
			{
				rnd = 0;
			}
		}
		return rnd;
	}
	/// <summary>
	/// ステータス設定
	/// </summary>
	private void btl_status_set( GameLib app, int idx, int status_idx, int rnd )
	{
		rnd = btl_status_rnd_get( app, idx, status_idx, rnd );
		// srnd%100 yields 0..99, so a chance of 10 hits on 10 of the 100 values, 0 never hits and
		// 100 or more always hits.
		if( srnd(app) % 100 < rnd )
		{
			btl_stat_flg_set( app, idx, 1<<status_idx, 0 );
			app.attack_hit_flg=true;
		}
	}
	/// <summary>
	/// 戦闘不能設定
	/// </summary>
	private void btl_death_set( GameLib app, int idx, int mode )
	{
		int i,z;

		//--<加工用ワーク>--
		int exp=0,		gold=0;
		//--<スキル用ワーク>--
		int skill_pt0=1,	skill_pt1=1,	skill_pt2=1;
		//--<BTL_CHR_FLG削除用フラグ>--
		bool flg1=false;			//<ボスチェック用>
		bool flg4=false;			//<特攻チェック用>
		bool flg8=false;			//<最善チェック用>
		bool flg32=false;			//<死亡キャラ封印チェック用>
		bool flg4_flg3_chk=false;	//<防御回避フラグ>
		bool god_flg=false;			//<神殺し用>
		bool item_flg=false;		//<道具取得チェック用>

		// These locals save flag bits before HP is zeroed and the character is cleared, and the
		// bits are OR-ed back in at the end, so they are set on return whatever those steps did.
		if(idx>=app.btl_ply_max  &&  (app.btl_chr_flg2[idx]&0x00000004)>0 ){
			flg4=true;	//<元が特攻キャラであったフラグを保持>
		}
		if((app.btl_chr_flg2[ idx ]&0x02000000)>0 ){
			god_flg = true;
		}
		//--<死亡キャラが行動キャラだった場合、行動キャラ処理を終了させる>--
		if(idx==app.btl_act_que_tbl[0] ){
			// When the dying character is the one acting, bit 4 of other_flg is set and the combo
			// is cancelled.
			app.other_flg = (short)(app.other_flg | (1<<4));
			app.bcombo_ply_flg=false;	//<コンボ中フラグも解除>
		}
		if((app.btl_chr_flg[idx]&0x02000000)>0 ){
			flg1=true;
		}
		if((app.btl_chr_flg3[idx]&0x80)>0 ){
			flg8=true;
		}
		//--<直前に「かばう」が発生したキャラだった場合の処理>--
		if((app.btl_chr_flg3[idx]&0x10)>0 ){
			flg32=true;
		}
		//--<フラグ「防御回避」の場合>--
		if((app.btl_chr_flg3[idx]&0x04)>0 ){
			flg4_flg3_chk=true;	//<防御回避フラグを戻すために保持>
		}
		// In mode 0, the first special-group enemy (number below 144) to die becomes the treasure
		// chest instead. It keeps 1 HP, records kibako_idx and returns before any death handling;
		// kibako_open_flg stops a second one.
		if(mode == 0 && idx>=app.btl_ply_max  &&  ( app.monster_dat_tbl[idx-app.btl_ply_max][19]&0x0100 )>0 ) {
			if( app.btl_emy_no[idx-app.btl_ply_max] < 144 ){
				//--<宝箱リクエスト＊1回のみ発生、以降は発生なし>--
				if( app.kibako_open_flg==false ){
					get_takara_set(app,idx,0);						//<0=移動先は宝箱死亡ポジション>
					app.btl_chr_hp[ idx ] = 1;						//<戦闘不能処理を無効化（宝箱イベントを発生させるため）>
					app.kibako_open_flg = true;
					app.kibako_set_flg = false;
					app.kibako_idx = (sbyte)idx;
					return;											//<以降の処理をキャンセル>
				}
			}
			else{
				hako_break_chk( app, idx ); //<宝箱オブジェクト消去>
			}
		}
		if((app.btl_chr_flg2[idx]&0x00100100)>0  ||  (app.btl_chr_flg[idx]&0x00800000)>0  ){
			if((app.btl_chr_flg2[idx]&0x01000000)>0 ){
				btl_chr_color_req_set(app,idx,102,102,255,30,0);
			}
			else{
				btl_chr_color_req_set(app,idx,255,255,255,30,0);
			}
		}

		//--<開始処理>--
		app.btl_chr_hp[ idx ] = 0;
		app.btl_chr_hp_write[ idx ] = 0;
		// btl_que_chr_del runs before btl_chr_death is incremented, so its shift loop still spans
		// the dying character's slot. Reversing the order would leave the last queue entry
		// unshifted.
		btl_chr_clear( app, idx );

		//--<行動キューから消す処理>--
		btl_que_chr_del( app, idx );

		//--<キムンカムイ等で使用するカウント>--
		app.btl_chr_death++;

		//--<プレイヤー空間および敵空間の処理（ダミー死亡カウントは含まない）>--
		if( idx < app.btl_ply_max )
		{
			// Enemies whose tag lock points at this player have the lock reset to -1.
			app.btl_ply_death++;
			//--<自分が死亡したため、自分をロックしているタグのロック解除情報を消去>--
			for( i=app.btl_ply_max; i<app.btl_chr_max; i++ ){
				if( app.tag_lock_idx[i-app.btl_ply_max] == idx ){
					app.tag_lock_idx[i-app.btl_ply_max] = -1;
				}
			}
			//--<プレイヤーのモデルアニメ終了指定（通常攻撃スキルの場合）>--
			if( app.keep_act_chr_idx < app.btl_ply_max 
			&&	app.skillIdxSta < 96
			&&	(app.other_flg & 0x00000010)>0
			&&	skl_hatudou_motion_type[ app.skillIdxSta ] != 0
			||	(app.btl_chr_flg2 [ app.btl_act_que_tbl[0] ] & 0x00000010)>0 )
			{
				// By C# precedence the four && terms form one group, so this branch also runs
				// whenever the current actor's btl_chr_flg2 has bit 0x10, whatever the first three
				// terms are.
				obj_ani_end_set( app, 19, app.scr_hensu[269+idx]+0, 5 );		//<フィールドモデルアニメーションを道具使用モーションに変更>
			}
			else{
				obj_ani_end_set( app, cobj_ani_type[app.scr_hensu[269+idx]+0], app.scr_hensu[269+idx]+0, 5 );		//<フィールドモデルアニメーションを待機モーションに変更>
			}
			btl_animation_req( app.scr_hensu[269+idx], 14, 0.05f, 1 );	//<"死亡"アニメーションのリクエスト>
			{
				int rep = app.scr_hensu[269+idx];
				//--<HP回復<対象>が死亡していても蘇生持ちに発声させます>
				if( app.btl_auto_flg==false || app.btl_ply_death==app.btl_ply_max ){
					// Row 7 of btl_voi_start_tbl holds a start and a count for each character
					// slot, at rep*2 and rep*2+1, and one voice is picked at random from that
					// range. The voice plays unless auto-battle is on, but it always plays when
					// every player is down.
					voice_req( 40 + btl_voi_start_tbl[7, (rep<<1)] + (srnd(app)%btl_voi_start_tbl[7, (rep<<1)+1]));
				}
			}
			app.death_voi_wait = 45;

			//--<プレイヤーが死亡したため、エフェクトが残っている場合は削除する>--
			if( app.btl_efe_obj_id[ app.scr_hensu[269+idx] ] != null ){
				// Destroying the slot's lingering effect objects also sets res_unload_req_flg so
				// that resources get unloaded.
				Object.Destroy( app.btl_efe_obj_id[ app.scr_hensu[269+idx] ] );
				app.btl_efe_obj_id[ app.scr_hensu[269+idx] ]=null;
				GSYS.res_unload_req_flg = 1;
			}
			if( app.btl_efe_obj_id_ijou[ idx ] != null ){
				Object.Destroy( app.btl_efe_obj_id_ijou[ idx ] );
				app.btl_efe_obj_id_ijou[ idx ]=null;
				GSYS.res_unload_req_flg = 1;
			}

			//--<最大HPを減らす>--
			if( app.btl_chr_hp_max[ idx ] > chr_para_get( app, app.scr_hensu[269+idx], 8) )
			{
				// Max HP above the value from chr_para_get (parameter 8) is brought down to it,
				// which drops any in-battle raise.
				app.btl_chr_hp_max[idx] = chr_para_get( app, app.scr_hensu[269+idx], 8);
			}
			//--<最大SPを減らす>--
			if( app.btl_chr_sp_max[idx] > app.scr_hensu[418+ app.scr_hensu[269+idx] ] + app.scr_hensu[554+ app.scr_hensu[269+idx] ] + app.scr_hensu[730+ app.scr_hensu[269+idx] ] ){
				// Max SP is capped at the sum of three scr_hensu entries for this slot, and
				// current SP is clamped to that cap before being copied to btl_chr_sp.
				app.btl_chr_sp_max[idx] = app.scr_hensu[418+ app.scr_hensu[269+idx] ] + app.scr_hensu[554+ app.scr_hensu[269+idx] ] + app.scr_hensu[730+ app.scr_hensu[269+idx] ];
			}
			//--<最大SPに応じて、現在SPを減らす>--
			if( app.btl_chr_sp_write[ idx ] > app.btl_chr_sp_max[ idx ] ){
				app.btl_chr_sp_write[ idx ] = app.btl_chr_sp_max[ idx ];
			}
			app.btl_chr_sp[ idx ] = app.btl_chr_sp_write[ idx ];
			app.non_dam_flg = false;
			if( god_flg ){
				btl_chr_scale_req_set( app, idx, (int)( app.btl_chr_scale_kp[ idx, 0 ] * 100.0f ), 30, 10 );
			}
		}
		//-----------------------------------------
		//--<敵空間の処理>--
		//-----------------------------------------
		else{
			// Death effects are skipped when non_jaaku_mon_chk returns nonzero and for enemy
			// numbers 138 to 143.
			if( non_jaaku_mon_chk( app, idx ) == 0 ){
				//--<特殊グループ（先遣隊）は演出をカット>--
				if( app.btl_emy_no[idx-app.btl_ply_max]<138  ||  app.btl_emy_no[idx-app.btl_ply_max] >= 144 ){
					efe_pos_set( app, idx, 0 );
					// Image numbers 21 and 22 get six bursts at offset positions with delays of 0
					// to 30. battle_efe_idx keeps the handle of the last one.
					if( app.btl_chr_img_no[idx] == 22 || app.btl_chr_img_no[idx] == 21 ){
						effect_request( 2, app.efe_pos[0]   , app.efe_pos[1]   , app.efe_pos[2]   , idx+1, 0 , btl_efe_size_get(app,idx), new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f) );
						effect_request( 2, app.efe_pos[0]   , app.efe_pos[1]   , app.efe_pos[2]   , idx+1, 10, btl_efe_size_get(app,idx), new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f) );
						effect_request( 2, app.efe_pos[0]+20, app.efe_pos[1]   , app.efe_pos[2]   , idx+1, 10, btl_efe_size_get(app,idx), new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f) );
						effect_request( 2, app.efe_pos[0]+10, app.efe_pos[1]-20, app.efe_pos[2]   , idx+1, 20, btl_efe_size_get(app,idx), new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f) );
						effect_request( 2, app.efe_pos[0]   , app.efe_pos[1]   , app.efe_pos[2]   , idx+1, 20, btl_efe_size_get(app,idx), new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f) );
						app.battle_efe_idx = (short)effect_request( 2, app.efe_pos[0]-10, app.efe_pos[1]+20, app.efe_pos[2]   , idx+1, 30, btl_efe_size_get(app,idx), new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f) );
					}
					else{
					app.battle_efe_idx = (short)effect_request( 2, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], idx+1, 0, btl_efe_size_get(app,idx), new Vector3(0.0f,0.0f,0.0f), new Vector3(0.0f,0.0f,0.0f) );
					}
				}
			}
			// Live-monster and row counts drop by one, with btl_chr_pos 0 counting as the front
			// row.
			app.btl_mst_max--;
			if(app.btl_chr_pos[idx]==0){app.forward_cnt--;}
			else                        {app.back_cnt--;}

			//--<敵拡散エリア消去>--
			area_data_del( app, idx );

			//--<AP・SPの加算>--
			if( app.hoshoku_flg==false ){
				//--<経験値・獲得SP>--
				exp =0;	gold=0;
				//--<発生した敵のAP/SP/取得SPをチェック>--
				if((app.monster_dat_tbl[idx-app.btl_ply_max][19]&0x0800)>0 ){
					//<網走補正＞
					exp  = app.monster_dat_tbl[idx-app.btl_ply_max][12]*100/100*10;
					// Gold is 80% of column 13, and bit 0x0800 multiplies both rewards by 10; for
					// example, 25 gives 20 and then 200.
					gold	+= app.monster_dat_tbl[idx-app.btl_ply_max][13]*80/100*10;
				}
				else{
					exp  = app.monster_dat_tbl[idx-app.btl_ply_max][12]*100/100;
					gold	+= app.monster_dat_tbl[idx-app.btl_ply_max][13]*80/100;
				}

				//--<逃げるボーナス>--
				if( app.btl_esc_flg==true && (app.btl_chr_flg2[idx]&0x00400000)>0 ){
					// The escape bonus multiplies by 5.5 with integer division, so 200 becomes
					// 1100, and scr_flg[140]==2 then multiplies by 1.5.
					exp = exp * 550/100;	//<+450>
					gold = gold * 550/100;
				}
				//--<G2倍>--
				if( app.scr_flg[140] == 2 ){
					exp = exp * 150/100;
					gold = gold * 150/100;
				}
				//--<オーバーキル補正>--
				if( app.over_kill_num[ idx ]>1 ){
					// Overkill adds 5% per extra kill to a separate bonus, at least 1. For
					// example, exp 200 with over_kill_num 3 adds 200*10/100=20.
					i = exp*(5*(app.over_kill_num[ idx ]-1))/100;
					if( i<=0 ){ i=1; }
					app.btl_get_exp_bonus+=i;

					i = gold*(5*(app.over_kill_num[ idx ]-1))/100;
					if( i<=0 ){ i=1; }
					app.btl_get_gold_bonus+=i;
				}
				//--<スコア用のカウント>--
				//--<10体以上のオーバーキルは常にオーバーキル回数が10になる>--
				if( app.btl_over_kill_max<app.over_kill_num[idx] ){
					// The score's overkill record keeps the highest count seen, capped at 10.
					app.btl_over_kill_max=app.over_kill_num[idx];
					if( app.btl_over_kill_max>10 ){
						app.btl_over_kill_max=10;
					}
				}
				app.btl_get_exp  += exp;
				app.btl_get_gold += gold;
				//--<死亡キャラごとのオーバーキル補正（金と経験値のみ）>--
				app.btl_get_exp_bonus  += exp  * (skill_pt1-1);
				app.btl_get_gold_bonus += gold * (skill_pt2-1);

				//--<SPの値を決める>--
				if((app.monster_dat_tbl[idx-app.btl_ply_max][19]&0x00000002)>0 ){
					//--<ボス・ダーク系の場合>--
					skill_pt0=10;
					//--<取得SP:bonus>--
					if( app.btl_chr_agl[ idx ] >= 250 ){
						// A boss-flagged enemy (bit 0x2) gets a base of 10 and a dark one (bit
						// 0x4, or number below 30) gets 30, each plus 10 to 40 by agility. Bosses
						// with agility 200 reach 40, and the final *150/100 makes it 60.
						skill_pt0 += 40;
					}
					else if( app.btl_chr_agl[ idx ] >= 190 ){		skill_pt0 += 30;}
					else if( app.btl_chr_agl[ idx ] >= 130 ){		skill_pt0 += 20;}
					else if( app.btl_chr_agl[ idx ] >= 70 ){		skill_pt0 += 10;}
				}
				//--<ダークチェック>--
				else if( (app.monster_dat_tbl[idx-app.btl_ply_max][19]&0x00000004)>0  || app.btl_emy_no[idx-app.btl_ply_max] < 30 ){
					skill_pt0=30;
					//--<取得SP:bonus>--
					if( app.btl_chr_agl[ idx ] >= 250 ){
						skill_pt0 += 40;
					}
					else if( app.btl_chr_agl[ idx ] >= 190 ){		skill_pt0 += 30;}
					else if( app.btl_chr_agl[ idx ] >= 130 ){		skill_pt0 += 20;}
					else if( app.btl_chr_agl[ idx ] >= 70 ){		skill_pt0 += 10;}
				}
				else{
					//--<取得SP（ゾンビ/ネクロス）>--
					if( app.btl_esc_flg == false ){
						// Other enemies give 15, or in escape fights 1 to 5 by agility, tripled
						// for sizes 4 and 6 and multiplied by five for size 2.
						skill_pt0=15;
					}
					else{
						//--<取得SP（逃げた場合）>--
						skill_pt0=1;
						//--<取得SP:bonus>--
						if( app.btl_chr_agl[ idx ] >= 250 ){
							skill_pt0=5;
						}
						else if( app.btl_chr_agl[ idx ] >= 190 ){	skill_pt0=4;}
						else if( app.btl_chr_agl[ idx ] >= 130 ){	skill_pt0=3;}
						else if( app.btl_chr_agl[ idx ] >= 70 ){	skill_pt0=2;}

						if( app.btl_chr_size[idx]==4  ||  app.btl_chr_size[idx]==6  ){	//<Size4（ジャバウォック）と Size6>
							skill_pt0 = skill_pt0*3;
						}
						else if( app.btl_chr_size[idx]==2  ){	//<Size2>
							skill_pt0 = skill_pt0*5;
						}
					}
				}
				//--<逃げるボーナス>--
				if( app.btl_esc_flg && (app.btl_chr_flg2[idx]&0x00400000)>0  ){
					skill_pt0 = skill_pt0*8;
				}
				//--<G2倍>--
				if( app.scr_flg[140] == 2 ){
					skill_pt0 = skill_pt0 * 150/100;
				}
				//--<その他補正>--
				if((app.btl_chr_flg2[ idx ] & 0x00000400)>0 ){
					skill_pt0 = skill_pt0 + 1;	//<ワイルドキャロット>
				}
				//--<オーバーキル補正（スキルポイントはオーバーキル回数-1を加算する仕様）>--
				if( app.over_kill_num[ idx ]>0 ){
					// Each overkill beyond the first adds one skill point to the bonus.
					app.btl_get_skill_point_bonus += (short)(app.over_kill_num[ idx ]-1);
				}
				//--<スキルポイントを加算>--
				app.btl_get_skill_point += (short)( skill_pt0*150/100 );

				//--<道具取得>--
				if(app.get_item_cnt<12){
					//--<実際にどちらかを抽選する>--
					if( app.btl_esc_flg == false ){
						// Drops are only recorded while fewer than 12 items are held. Outside
						// escape fights, column 15 drops for sure and column 14 is used only when
						// column 15 is -1.
						if(app.monster_dat_tbl[idx-app.btl_ply_max][15] != -1){
							app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
							app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][15];
							app.get_item_cnt++;
							item_flg=true;
						}
						else if(app.monster_dat_tbl[idx-app.btl_ply_max][14] != -1){	//<レア道具>
							app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
							app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][14];
							app.get_item_cnt++;
							item_flg=true;
						}
					}
					else{
						// In escape fights skill_pt0 is reused as a drop chance of 20% plus one
						// per extra overkill, and the nested rolls choose among columns 15, 16 and
						// 14.
						skill_pt0 = 20;
						if(app.over_kill_num[ idx ]>1){
							skill_pt0+=( app.over_kill_num[ idx ]-1 );
						}
						if( srnd(app)%100 < skill_pt0 ){
							if(srnd(app)%100 < 50){
								if( srnd(app)%100 < 10 ){
									if( app.monster_dat_tbl[idx-app.btl_ply_max][15] != -1 ){
										app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
										app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][15];
										app.get_item_cnt++;
										item_flg=true;
									}
								}
							}
							else if( srnd(app)%100 < 5 ){
								if(app.monster_dat_tbl[idx-app.btl_ply_max][16] != -1){
									app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
									app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][16];
									app.get_item_cnt++;
									item_flg=true;
								}
							}
							else if(app.monster_dat_tbl[idx-app.btl_ply_max][14] != -1){
								app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
								app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][14];
								app.get_item_cnt++;
								item_flg=true;
							}
						}
					}
					if( !item_flg && app.get_item_cnt < 12 ){
						// The fallback roll uses whatever skill_pt0 holds: the SP amount in normal
						// fights, or the escape drop chance set above.
						if( srnd(app)%100 < skill_pt0 ){
							if( srnd(app)%100 < 66 ){
								if(app.monster_dat_tbl[idx-app.btl_ply_max][15] != -1){
									app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
									app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][15];
									app.get_item_cnt++;
									item_flg=true;
								}
							}
							else if(app.monster_dat_tbl[idx-app.btl_ply_max][16] != -1){
								app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
								app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][16];
								app.get_item_cnt++;
								item_flg=true;
							}
						}
					}
					//--<レア道具のみなし>--
					if( !item_flg && app.get_item_cnt < 12 ){
						// Each count from all_chr_soubi_chk(230) adds 10 points to the rare
						// chance. On a hit, z below 70 picks column 14, below 95 column 15, and
						// otherwise column 16, and a -1 entry passes on to the next choice.
						app.rare_percentage_up += (short)( all_chr_soubi_chk( app, 230, 1 ) * 10 );
						if( srnd(app)%100 < app.rare_percentage_up ){
							z = srnd(app)%100;
							if(app.monster_dat_tbl[idx-app.btl_ply_max][14] != -1 && z < 70 ){ //%<取得する>
								app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
								app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][14];
								app.get_item_cnt++;
								item_flg=true;
							}
							else if(app.monster_dat_tbl[idx-app.btl_ply_max][15] != -1 && z < 95 ){ //%<取得する>
								app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
								app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][15];
								app.get_item_cnt++;
								item_flg=true;
							}
							else if(app.monster_dat_tbl[idx-app.btl_ply_max][16] != -1){	//<%<取得する>
								app.getItemEmyLv[app.get_item_cnt]=app.btl_emy_lv[idx-app.btl_ply_max];
								app.getItem[app.get_item_cnt] = (short)app.monster_dat_tbl[idx-app.btl_ply_max][16];
								app.get_item_cnt++;
								item_flg=true;
							}
						}
					}
					//--<レア道具確率パラメタ処理>--
					Update_Counter( app, 1099, 1 );
					// The rare chance is reset after every kill checked here, even if no item
					// dropped.
					app.rare_percentage_up = 0;
				}
			}

			//--<芋虫＜２＞復活抑制>--
			app.btl_chr_flg[idx] = (app.btl_chr_flg[idx]|0x00000020);
			// Bit 0x20 is set on the dead enemy, and its death wait is 21 frames, or 90 for images
			// 21 and 22.
			app.btldeathTime = 21;
			if( app.btl_chr_img_no[idx] == 22 || app.btl_chr_img_no[idx] == 21 ){
				app.btldeathTime = 90;
			}

			//--<先制攻撃隊が存命していた場合の消去処理>--
			for( i=0; i<6; i++ ){
				// Only the first matching slot of the six tokkou_exec_idx slots is cleared.
				if( app.tokkou_exec_idx[i]==idx ){
					app.tokkou_exec_idx[i]=-1;
					break;
				}
			}

			//--<サブクエストのクリアフラグ確認>--
			for(i=0;i<sub_quest_mon_cnt.GetLength(0);i++){
				// Each sub_quest_mon_cnt row holds an active-flag index (column 1), a cap (2), a
				// counter-flag index (3) and a monster number (4). Only the first matching active
				// row is counted, and only up to its cap.
				if(app.scr_flg[sub_quest_mon_cnt[i,1]]==1 && app.btl_emy_no[idx-app.btl_ply_max]==sub_quest_mon_cnt[i,4]){
					if(app.scr_flg[sub_quest_mon_cnt[i,3]]<sub_quest_mon_cnt[i,2]){	//<設定上限値に達していない場合のみカウント>
						app.scr_flg[sub_quest_mon_cnt[i,3]]++;
					}
					break;
				}
			}

			//--<リクエスト＞--
			btl_emy_animation_req( idx-app.btl_ply_max, btl_emy_ani_idx_chk( app, idx, 5 ), 0.05f, 1);	//<"死亡"アニメーションのリクエスト>
			// The field model's index for an enemy is 8 plus its enemy slot.
			obj_ani_end_set( app, btl_emy_ani_idx_chk( app, idx, 1 ), 8+idx-app.btl_ply_max, 5 );	//<フィールドモデルアニメーションを待機モーションに変更>

			//--<放出中のエフェクトと生成中のオブジェクトを削除する>--
			if( app.btl_efe_obj_id_emy[idx-app.btl_ply_max] != null ){
				Object.Destroy( app.btl_efe_obj_id_emy[idx-app.btl_ply_max] );
				app.btl_efe_obj_id_emy[idx-app.btl_ply_max] = null;
				GSYS.res_unload_req_flg = 1;
			}
			if( app.lboss_gokou_id != null ){
				Object.Destroy( app.lboss_gokou_id );
				app.lboss_gokou_id	= null;
				GSYS.res_unload_req_flg = 1;
			}
		}
		//--<HP/SP同期>--
		if( idx < app.btl_ply_max )
		{
			// The player's HP, now 0, is written back to the scr_hensu entries for the character's
			// slot.
			sint_set2(app, app.scr_hensu, 394+app.scr_hensu[269+idx], 1115+app.scr_hensu[269+idx], app.btl_chr_hp[ idx ] );
		}
		//--<フラグ戻し>--
		if( flg1 == true){
			// The saved flag bits are restored, and a former special-attack enemy also gets bit
			// 0x8000 in btl_chr_stat.
			app.btl_chr_flg[idx]=app.btl_chr_flg[idx]|0x02000000;
		}
		if( flg8 == true ){
			app.btl_chr_flg3[idx]=app.btl_chr_flg3[idx]|0x80;
		}
		if( flg32 == true ){
			app.btl_chr_flg3[idx] = app.btl_chr_flg3[idx] | 0x10;
		}
		if( flg4_flg3_chk == true ){
			app.btl_chr_flg3[idx] = app.btl_chr_flg3[idx] | 0x04;
		}
		if( flg4 == true ){
			app.btl_chr_flg2[ idx ] = app.btl_chr_flg2[ idx ] | 0x04;
			app.btl_chr_stat[ idx ] = app.btl_chr_stat[ idx ] | 0x8000;	// ※240対応
		}
		// The overkill counter is updated for enemies only, and it is then reset for every
		// character so a later death starts from zero.
		if( app.over_kill_num[idx]>1 && idx >= app.btl_ply_max ){
			Update_Counter( app, 1009, app.over_kill_num[idx]-1 );
		}
		app.over_kill_num[ idx ] = 0;
	}
	/// <summary>
	/// キャラクターの行動キューから情報を削除
	/// </summary>
	private void btl_que_chr_del( GameLib app, int idx )
	{
		int i;
		//--<行動キューから対象を抜いて、順序を直す>--
		i=que_tbl_pos_get( app, idx );
		// que_tbl_pos_get returns KEY_DIR_0 when idx is absent. Otherwise every entry after idx is
		// moved one slot left within the live length, and the backup queue is handled the same
		// way.
		for( i=que_tbl_pos_get( app, idx )+1; i<app.btl_chr_max-app.btl_chr_death; i++ ){
			app.btl_act_que_tbl[i-1]=app.btl_act_que_tbl[i];
		}
		//--<識別子２での「生」を削除>--
		i=que_tbl_pos_get2( app, idx );
		for( i=que_tbl_pos_get2( app, idx )+1; i<app.btl_chr_max-app.btl_chr_death; i++ ){
			app.btl_act_que_tbl_back[i-1]=app.btl_act_que_tbl_back[i];
		}
	}
	/// <summary>
	/// キャラクター行動情報取得
	/// </summary>
	private int que_tbl_pos_get( GameLib app, int idx )
	{
		int i;
		// A linear search that returns the first slot holding idx, or KEY_DIR_0 if none does.
		for( i=0; i<KEY_DIR_0 && app.btl_act_que_tbl[i]!=idx; i++ ){}
		return i;
	}
	/// <summary>
	/// キャラクター行動情報取得
	/// </summary>
	private int que_tbl_pos_get2( GameLib app, int idx )
	{
		int i;
		for( i=0; i<KEY_DIR_0 && app.btl_act_que_tbl_back[i]!=idx; i++ ){}
		return i;
	}
	/// <summary>
	/// キャラクター指定位置設定
	/// </summary>
	private void btl_que_chr_pos_set( GameLib app, int idx, int set_idx )
	{
		// Negative HP returns at once, but 0 does not, and characters not found in the queue are
		// also left as they are.
		if(app.btl_chr_hp[idx]<0){return;}
		int i;
		if( que_tbl_pos_get( app, idx )>=KEY_DIR_0 ){ return; }
		//--<行動キューから消去>--
		btl_que_chr_del( app, idx );

		//--<指定した位置に登録する>--
		for(i=app.btl_chr_max-app.btl_chr_death-1;i>=0;i--){
			// After removal, entries are shifted right from the last live slot down to set_idx,
			// and idx is written there. Moving D to slot 1 in [A,B,C,D] gives [A,D,B,C]. A set_idx
			// past the end puts idx in the last live slot.
			if(i<=set_idx){
				app.btl_act_que_tbl[i]=(short)idx;
				break;
			}
			else if(i>0){
				app.btl_act_que_tbl[i]=app.btl_act_que_tbl[i-1];
			}
		}
		// When btl_tut_flg is set, every action time counter is reset after a reorder.
		if( app.btl_tut_flg != 0 ){	// #chrFix57[chrTrial01]
			for( i=0; i<KEY_DIR_0; i++ ){
				app.btl_act_que_time_cnt[i] = 0;
			}
		}
	}
	/// <summary>
	/// キャラクター指定位置初期化
	/// </summary>
	private void btl_que_chr_pos_ini_init( GameLib app )
	{
		for( int i=0; i<KEY_DIR_0; i++ )
		{
			// -1 marks a slot with no requested character, and btl_que_chr_pos_ini_chk skips those
			// slots.
			app.btl_que_chr_pos_ini[i]=-1;
		}
	}
	/// <summary>
	/// キャラクター指定位置設定処理
	/// </summary>
	private void btl_que_chr_pos_ini_chk( GameLib app )
	{
		for( int i=0; i<KEY_DIR_0; i++ )
		{
			if(app.btl_que_chr_pos_ini[i]!=-1)
			{
				// Requests are applied in slot order, so a later move can shift a character that
				// was placed earlier.
				btl_que_chr_pos_set( app, app.btl_que_chr_pos_ini[i], i);
			}
		}
	}
	// ---<やり直し空間 （END）>---

}
