/*
 * Builds battle characters, places them, frees battle images and objects, sets up attack, skill
 * and item commands, draws the action-order face queue with its target and chant markers, and
 * counts characters able to act. All state lives on the shared GameLib instance in per-character
 * arrays, where players are counted by btl_ply_max and enemies by btl_emy_max. Enemy model and
 * effect slots are derived from c - btl_ply_max, so that offset counts enemies only if every
 * player was made before any enemy. btl_chr_img_init empties the six-entry image slot table
 * mst_img_tbl, and btl_chr_img_set later claims entries from it while btl_chr_make loads each
 * enemy model.
 */
using UnityEngine;

public partial class gameSystem : MonoBehaviour
{
	/// <summary>
	/// Appends one character at index c = btl_chr_max and only increments btl_chr_max at the very
	/// end, so each call fills the next slot; chr_flg 0 counts it as a player, any other value as
	/// an enemy.
	/// </summary>
	void	btl_chr_make( GameLib app, int chr_flg, int hpmax, int hp, int spmax, int sp, int str, int str2, int def, int vit, int mnd, int mdef, int agl, int img, int ptn, int stat, int size, int area, int lv, int flg )
	{
		int img_no;
		int	c = app.btl_chr_max;

		if( chr_flg == 0 )
		{
			app.btl_ply_max++;
		}
		else
		{
			app.btl_emy_max++;
		}
		
		// Raises each stat to at least 1 so later use never sees zero; def is only replaced when
		// it is exactly 0.
		if( agl <= 0 ) { agl = 1; }
		if( str <= 0 ) { str = 1; }
		if( def == 0 ) { def = 1; }
		if( vit <= 0 ) { vit = 1; }
		if( mnd <= 0 ) { mnd = 1; }
		if( mdef <= 0 ) { mdef = 1; }
		
		// Caps the stats at 32000 so the (short) casts below keep the value; str 40000 is stored
		// as 32000 instead of wrapping.
		if( agl >= 32000 ) { agl = 32000; }
		if( str >= 32000 ) { str = 32000; }
		if( def >= 32000 ) { def = 32000; }
		if( vit >= 32000 ) { vit = 32000; }
		if( mnd >= 32000 ) { mnd = 32000; }
		if( mdef >= 32000 ) { mdef = 32000; }
		
		// HP stays an int and is capped at 99999999, while SP is capped at the same 32000 as the
		// stats.
		if( hpmax >= 99999999 ) { hpmax = 99999999; }
		if( hp >= 99999999 ) { hp = 99999999; }
		
		if( spmax >= 32000 ) { spmax = 32000; }
		if( sp >= 32000 ) { sp = 32000; }
		
		app.btl_chr_ptn[c] = ptn;
		app.btl_chr_hp_max[c] = hpmax;
		app.btl_chr_hp[c] = hp;
		// The _write copies start equal to the live HP and SP values.
		app.btl_chr_hp_write[c] = hp;
		app.btl_chr_sp_max[c] = spmax;
		app.btl_chr_sp[c] = sp;
		app.btl_chr_sp_write[c] = sp;
		
		app.btl_chr_str[c] = (short)str;
		app.btl_chr_str2[c] = (short)str2;
		app.btl_chr_def[c] = (short)def;
		app.btl_chr_vit[c] = (short)vit;
		app.btl_chr_mnd[c] = (short)mnd;
		app.btl_chr_mdef[c] = (short)mdef;
		app.btl_chr_agl[c] = (short)agl;
		
		// Keeps the clamped starting stats in the _keep arrays; vit gets no keep copy.
		app.btl_chr_str_keep[c] = app.btl_chr_str[c];
		app.btl_chr_def_keep[c] = app.btl_chr_def[c];
		app.btl_chr_mnd_keep[c] = app.btl_chr_mnd[c];
		app.btl_chr_mdef_keep[c] = app.btl_chr_mdef[c];
		app.btl_chr_agl_keep[c] = app.btl_chr_agl[c];

		app.btl_chr_size[c] = (short)size;
		app.btl_chr_area[c] = (short)area;
		app.btl_chr_lv[c] = (sbyte)lv;
		// btl_chr_clear runs before stat is written, so the caller's stat value is what remains
		// afterwards.
		btl_chr_clear( app, c );
		app.btl_chr_stat[c] = (short)stat;
		
		// img packs the image number in its low 8 bits and the colour number in the next 8; img
		// 0x0203 gives img_no 3 and col_no 2, and a negative img gives img_no -1.
		app.btl_chr_img_no[c] = (short)( ( img >= 0 ) ? ( img & 0xff ) : ( -1 ) );
		app.btl_chr_col_no[c] = (short)( ( img >> 8 ) & 0xff );

		// A negative img is stored as the index as it is and skips all model, shadow and animation
		// setup.
		if( img < 0 )
		{
			app.btl_chr_img_idx[c] = (short)img;
		}
		else if( app.btl_short_cut_num < KEY_DIR_4 )
		{
			// ptn becomes 349 plus the slot that btl_chr_img_set claimed, the same all_ptn block
			// it zeroes; slot 2 returns KEY_DIR_11 + 2, which gives ptn 351.
			img_no = btl_chr_img_set( app, img, 0, c );
			app.btl_chr_img_idx[c] = (short)img_no;
			app.btl_chr_ptn[c] = ( 349 + ( img_no - KEY_DIR_11 ) );
			// The enemy slot c - btl_ply_max selects the display object, and area - 4 is passed as
			// the area argument.
			btl_mon_fbx_road( app, app.btl_chr_img_no[c], app.btl_chr_col_no[c], ( c - app.btl_ply_max ), (int)( (area - 4) ) );
			//戦闘用表示objにxfileセット
			if( !(app.shadow_use_flg) )
			{
				// The shadow model is loaded and parented under display object 8 + slot only when
				// shadow_use_flg is false.
				GSYS.fbx_data_read( ( KEY_DIR_SC_UP + ( c - app.btl_ply_max ) ), "cha/S" );
				GSYS.obj_parent_set( (8 + ( c - app.btl_ply_max ) ), ( KEY_DIR_SC_UP + ( c - app.btl_ply_max ) ), "shadow" );
			}
			g3d_col_set_chr( app, c, (int)app.btl_chr_col[c,0], (int)app.btl_chr_col[c,1], (int)app.btl_chr_col[c,2], 1.0f, 0 );

			// Each step checks the object separately because model loading may have left this slot
			// null.
			if( GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )] != null )
			{
				GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )].animation.playAutomatically = false;//自動再生を止める
				GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )].animation.Stop( anime_name_tbl[0] );
			}

			//モデルによってAnimationStateのlayerが変わるのでlayerを操作。
			if( GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )] != null )
			{
				// Models with image KEY_DIR_9 set KEY_DIR_ASTER animation layers, and all others
				// set the first 9.
				if( app.btl_chr_img_no[c] == KEY_DIR_9 )
				{
					for( var k = 0; k < KEY_DIR_ASTER; k++ )
					{
						GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )].animation[emy_anime_name_tbl[k]].layer = (int) emy_anime_layer_tbl[k];
					}
				}
				else
				{
					for( var k = 0; k < 9; k++ )
					{
						GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )].animation[emy_anime_name_tbl[k]].layer = (int) emy_anime_layer_tbl[k];
					}
				}
			}
			
			if( GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )] != null )
			{
				// Starts animation 1, the idle motion, and makes sure animation 5 is stopped.
				GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )].animation.Play( emy_anime_name_tbl[1] );
				GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )].animation.Stop( emy_anime_name_tbl[5] );//flinchを停止しておく
			}
			if( GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )] != null )
			{//待機モーションの再生位置をランダムにして同時再生しない
					AnimationState animeState = GSYS.cobj_data_obj[8 + ( c - app.btl_ply_max )].animation[emy_anime_name_tbl[1]];
					// Offsets the idle start time by srnd % KEY_DIR_8 hundredths of a second; a
					// remainder of 37 starts at 0.37 s.
					animeState.time = ( (float) ( srnd(app) % KEY_DIR_8 ) / 100.0f );//ランダムに指定したいので100で割っておく
			}
		}

		// a is the row used in btl_chr_cen_pos_tbl; it keeps the original area even when the
		// stored area is rewritten to 4.
		int a = ( area );
		if( area >= 10 )
		{//未設定エリアテーブル１０以上をエリア４と同じになるように変更
			app.btl_chr_area[c] = 4;
			// Sets bit 26 (67108864) of btl_chr_flg2 to mark an area that was remapped.
			app.btl_chr_flg2[c] |= 67108864;
			
		}

		// Enemies default to 70x150, and the model size class shifts the table row; size 1 at area
		// 5 gives a = 5 - 4 + 14 = 15, and size 7 at area 10 keeps a = 10.
		if( chr_flg != 0 )
		{
			app.btl_chr_width[c] = 70;
			app.btl_chr_height[c] = 150;
			app.btl_chr_pos_ofsz[c] = 0.0f;
			if( btl_mon_model_size[app.btl_chr_img_no[c]] == 1 ){
				app.btl_chr_width[c] = 150;
				a = ( a - 4 + 14 );
			}
			else if( btl_mon_model_size[app.btl_chr_img_no[c]] == 4 || btl_mon_model_size[app.btl_chr_img_no[c]] == 6 || btl_mon_model_size[app.btl_chr_img_no[c]] == 2 )
			{
				a = ( a - 4 + KEY_DIR_29 );
				if( btl_mon_model_size[app.btl_chr_img_no[c]] == 2 )
				{
					app.btl_chr_width[c] = 225;
					app.btl_chr_height[c] = 300;
				}
			}
			else if( btl_mon_model_size[app.btl_chr_img_no[c]] == 7 )
			{
				if( area != 10 )
				{
					a = ( a - 4 + 14 );
				}
			}
			else if( btl_mon_model_size[app.btl_chr_img_no[c]] == 8 )
			{
				a = ( a - 4 + 59 );
			}
		}
		else//味方
		{
			// Players are always 70x203 and use area as their row directly.
			app.btl_chr_width[c] = 70;
			app.btl_chr_height[c] = 203;
			app.btl_chr_pos_ofsz[c] = 0.0f;
		}

		if( chr_flg == 0 )
		{//味方
			// down_y is the foot point, the centre plus half the height; a centre of 300 and a
			// height of 203 give 300 + 101 = 401.
			app.btl_chr_down_x[c] = btl_chr_cen_pos_tbl[a][0];
			app.btl_chr_down_y[c] = (short)( btl_chr_cen_pos_tbl[a][1] + ( app.btl_chr_height[c] / 2 ) );
			app.btl_chr_cen_x[c] = btl_chr_cen_pos_tbl[a][0];
			app.btl_chr_cen_y[c] = btl_chr_cen_pos_tbl[a][1];
		}
		else
		{//敵
			app.btl_chr_down_x[c] = btl_chr_cen_pos_tbl[a][0];
			// For enemies the half height is scaled by emy_draw_rate_get as a percent; a height of
			// 150 at rate 120 gives 75 * 120 / 100 = 90 above and below the centre.
			app.btl_chr_down_y[c] = (short)( btl_chr_cen_pos_tbl[a][1]  + ( app.btl_chr_height[c] / 2 ) * emy_draw_rate_get( app, c ) / 100 );
			app.btl_chr_top_y[c] = (short)( btl_chr_cen_pos_tbl[a][1]  - ( app.btl_chr_height[c] / 2 ) * emy_draw_rate_get( app, c ) / 100 );
			app.btl_chr_cen_x[c] = btl_chr_cen_pos_tbl[a][0];
			app.btl_chr_cen_y[c] = btl_chr_cen_pos_tbl[a][1];
		}
		
		app.btl_chr_max++;
	}

	/// <summary>
	/// Only adds to forward_cnt and back_cnt and never resets them, so they grow on each call.
	/// </summary>
	void	btl_chr_pos_set( GameLib app )
	{
		int		i;

		//戦闘コマ座標登録
		for( i = 0; i < app.btl_emy_max; i++ )
		{
			// Enemies with a negative ptn always count as back; the others count as forward in
			// area 6 or lower or area 10 and higher.
			if( app.btl_chr_ptn[i+app.btl_ply_max] >= 0 )
			{
				if( app.btl_chr_area[i+app.btl_ply_max] <= 6 || 10 <= app.btl_chr_area[i+app.btl_ply_max] )
				{
					app.forward_cnt++;
				}
				else
				{
					app.back_cnt++;
				}
			}
			else
			{
				app.back_cnt++;
			}
		}
		for( i = 0; i < app.btl_ply_max; i++ )
		{
			// The player row comes from scr_hensu[538 + character id]; 0 maps to 0 (far), 1 to 1
			// (front), and any other value to 2 (rear).
			if( app.scr_hensu[538+app.scr_hensu[269+i]] == 0 )
			{
				app.btl_chr_pos[i] = 0;//奥
			}
			else if( app.scr_hensu[538+app.scr_hensu[269+i]] == 1 )
			{
				app.btl_chr_pos[i] = 1;//前
			}
			else
			{
				app.btl_chr_pos[i] = 2;//後
			}
		}
		for( i = 0; i < app.btl_emy_max; i++ )
		{
			// Enemies in area 7 to 9 go to row 2 unless no enemy was forward, in which case they
			// move to row 0.
			if( !(app.btl_chr_ptn[i+app.btl_ply_max] >= 0) ){continue;}
			if( app.btl_chr_area[i+app.btl_ply_max] <= 6 || 10 <= app.btl_chr_area[i+app.btl_ply_max] )
			{
				app.btl_chr_pos[i+app.btl_ply_max] = 0;//奥
			}
			else if( app.forward_cnt == 0 )
			{
				app.btl_chr_pos[i+app.btl_ply_max] = 0;//奥
			}
			else
			{
				app.btl_chr_pos[i+app.btl_ply_max] = 2;//後
			}
		}//0奥1前2後
	}

	/// <summary>
	/// Frees battle images, display objects and effect objects, and resets mst_img_tbl to -1 so
	/// btl_chr_img_set sees all six slots as free.
	/// </summary>
	void btl_chr_img_init( GameLib app )
	{
		int i;

		image_delete( app, KEY_DIR_5 );
		image_delete( app, KEY_DIR_6 );
		image_delete( app, KEY_DIR_20 );
		image_delete( app, 7 );
		image_delete( app, KEY_DIR_25 );
		for( i = 0; i < 6; i++ )
		{
			image_delete( app, KEY_DIR_11 + i );
		}

		for( i = 0; i < 6; i++ )
		{
			app.mst_img_tbl[i] = (short)-1;
		}

		//戦闘用表示objの解放(0,1,...5)
		for( i = 0; i < 6; i++ )
		{
			// Display objects 0 to 5 are only deleted from index sys_save[KEY_DIR_31] upward.
			if( i >= app.sys_save[KEY_DIR_31] )
			{
				deleteGameObjectRec( 0 + i );
				if( !(app.shadow_use_flg) )
				{
					deleteGameObjectRec( KEY_DIR_24 + i );
				}
			}
		}

		deleteTexRec( 145 );

		// Monster objects 8 to 13, their shadows and textures 108 to 113 are freed under the same
		// btl_short_cut_num test that btl_chr_make uses to load them.
		if( app.btl_short_cut_num < KEY_DIR_4 )
		{
			for( i = 0; i < 6; i++ )
			{
				deleteGameObjectRec( 8 + i );//モンスター戦闘用表示obj解放
				//shadow追加処理
				if( !(app.shadow_use_flg) )
				{
					deleteGameObjectRec( KEY_DIR_SC_UP + i );
				}
				deleteTexRec( 108 + i );
			}
		}

		deleteGameObjectRec( KEY_DIR_15 );

		for( i = 0; i < KEY_DIR_27; i++ )
		{
			// Each stored effect reference is set to null after Destroy so later null checks skip
			// it.
			app.btl_obj_ani_req[i] = null;
		}
		if( app.lboss_gokou_id != null )
		{
			Destroy( app.lboss_gokou_id );
			app.lboss_gokou_id = null;
		}

		for( i = 0; i < 10; i++ )
		{
			if( app.btl_efe_obj_id_tag[i] != null )
			{
				Destroy( app.btl_efe_obj_id_tag[i] );
				app.btl_efe_obj_id_tag[i] = null;
			}
		}

		for( i = 0; i < 8; i++ )
		{
			if( app.btl_efe_obj_id[i] != null )
			{
				Destroy( app.btl_efe_obj_id[i] );
				app.btl_efe_obj_id[i] = null;
			}
			if( app.btl_efe_obj_id_ijou[i] != null )
			{
				Destroy( app.btl_efe_obj_id_ijou[i] );
				app.btl_efe_obj_id_ijou[i] = null;
			}
		}
		
		for( i = 0; i < 6; i++ )
		{
			if( app.btl_efe_obj_id_emy[i] != null )
			{
				Destroy( app.btl_efe_obj_id_emy[i] );
				app.btl_efe_obj_id_emy[i] = null;
			}
		}
			
	}

	/// <summary>
	/// Returns the image id for img_no, or KEY_DIR_5 when img_no is negative, or -1 when all six
	/// slots are taken.
	/// </summary>
	short btl_chr_img_set( GameLib app, int img_no, int pal_flg, int idx )
	{
		int i;
		short ret = -1;

		if( img_no < 0 )
		{
			ret = (short)KEY_DIR_5;
		}
		else
		{
			i = 0;
			// With pal_flg 0 an img_no already in the table reuses its slot; any other pal_flg
			// sets i to 6, which forces a new slot.
			if( pal_flg == 0 )
			{
				for( ; i < 6; i++ )
				{
					if( app.mst_img_tbl[i] == img_no ) { break; }
				}
			}
			else
			{
				i = 6;
			}

			if( i < 6 )
			{
				// This branch is only reached with pal_flg 0, so the result is KEY_DIR_11 plus the
				// slot found.
				ret = (short)( KEY_DIR_11 + i + pal_flg * 6 );
			}
			else
			{
				// Claims the first free slot and zeroes its four all_ptn entries; with a table of
				// {5, -1, ...}, img 9 takes slot 1, clears all_ptn[1400..1403] and returns
				// KEY_DIR_11 + 1.
				for( i = 0; i < 6; i++ )
				{
					if( app.mst_img_tbl[i] < 0 ) { break; }
				}
				if( i < 6 )
				{
					app.mst_img_tbl[i] = (short)img_no;
					app.all_ptn[( 349 + i ) * 4] = 0;
					app.all_ptn[( 349 + i ) * 4 + 1] = 0;
					app.all_ptn[( 349 + i ) * 4 + 2] = 0;
					app.all_ptn[( 349 + i ) * 4 + 3] = 0;
					ret = (short)( KEY_DIR_11 + i );
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Sets up a normal attack by the character at the head of the action queue,
	/// btl_act_que_tbl[0].
	/// </summary>
	void btl_attack_dat_set( GameLib app )
	{
		int chr_no = app.scr_hensu[269 + app.btl_act_que_tbl[0]];

		app.skillIdxSta = 0;
		app.startbtlaniTime = app.btlaniTime = 8;
		app.atk_btl_wait = 5;
		// Auto battle shortens the animation times and removes the attack wait.
		if( app.btl_auto_flg )
		{
			app.startbtlaniTime = 4;
			app.btlaniTime = 2;
			app.atk_btl_wait = 0;
			app.atk_auto_flg = true;
		}
		else
		{
			app.atk_auto_flg = false;
		}
		app.selBtl = 3;
		app.btl_com_dat = 1;
		app.btl_effect = KEY_DIR_1;
		app.btl_pha = 4;
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 2;
		// The voice is a base from the table plus a random pick within a count; entries 3 and 4
		// give KEY_DIR_28 + 3 + 0..3.
		voice_req( KEY_DIR_28 + btl_voi_start_tbl[1, chr_no * 2] + srnd( app ) % btl_voi_start_tbl[1, chr_no * 2 + 1] );
	}

	/// <summary>
	/// s_idx indexes have_item_list, which here holds skill numbers; flag 4 marks the actor as
	/// chanting for the queue display.
	/// </summary>
	void btl_skill_use_dat_set( GameLib app, int s_idx, int tag )
	{
		app.btl_com_dat = 2;
		app.k_skl_idx = app.have_item_list[s_idx];
		app.skillIdxSta = app.have_item_list[s_idx];
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 4;
		app.btl_chr_skill[app.btl_act_que_tbl[0]] = (short)app.k_skl_idx;
		app.btl_moji_flg |= 2048;
		app.btlaniTime = KEY_DIR_0;
		app.moji_time = 11;
		app.btl_chr_skill_tag[app.btl_act_que_tbl[0]] = (sbyte)tag;
		app.btl_effect = KEY_DIR_12;
		app.btl_pha = 4;

		int chr_no = app.scr_hensu[269 + app.btl_act_que_tbl[0]];
		// Skills below 80 or of type 9 or 10 play a casting motion, and an actor with any status
		// bit in 0x3f00 or with HP below a fifth of max gets KEY_DIR_0 instead; with 500 max HP,
		// 99 HP qualifies.
		if( app.skillIdxSta < 80 || skill_data_tbl[app.skillIdxSta][2] == 10 || skill_data_tbl[app.skillIdxSta][2] == 9 )
		{
			if( ( app.btl_chr_stat[app.btl_act_que_tbl[0]] & 0x3f00 ) != 0 || app.btl_chr_hp[app.btl_act_que_tbl[0]] < app.btl_chr_hp_max[app.btl_act_que_tbl[0]] / 5 )
			{
				obj_ani_end_set( app, KEY_DIR_0, 0 + chr_no, 5 );
			}
			else
			{
				obj_ani_end_set( app, motion_chg_chk( app, app.btl_act_que_tbl[0], 1 ), 0 + chr_no, 5 );
			}
		}

		// A skill whose column 4 is 10 spawns no wait effect and sets non_pos_reset_flg; otherwise
		// the effect is found by name and stored per character number.
		if( skill_data_tbl[app.skillIdxSta][4] != 10 )
		{
			string obj_name = string.Format( "efe_wait{0}", chr_no );
			efe_pos_set( app, app.btl_act_que_tbl[0], 1 );
			efe_particle_set( 0, app.efe_pos[0] / 100.0f, 0.0f, app.efe_pos[2] / 100.0f, 0.0f, 1.0f, 1.0f, 0.0f, new Vector3( 0.0f, 0.0f, 0.0f ), new Vector3( 0.0f, 0.0f, 0.0f ), obj_name );
			app.btl_efe_obj_id[chr_no] = GameObject.Find( obj_name );
		}
		else
		{
			app.non_pos_reset_flg = true;
		}
	}

	/// <summary>
	/// Appends the held items whose number is below no_max and whose effect type lies within
	/// efe_min to efe_max; have_item_list_max is not reset here.
	/// </summary>
	void btl_item_list_set( GameLib app, int no_max, int efe_min, int efe_max )
	{
		for( int i = 0; i < app.scr_hensu[1157]; i++ )
		{
			if( app.scr_hensu[1158 + i] < no_max &&
				item_dat_tbl[app.scr_hensu[1158 + i]][2] >= efe_min &&
				item_dat_tbl[app.scr_hensu[1158 + i]][2] <= efe_max )
			{
				app.have_item_list[app.have_item_list_max++] = app.scr_hensu[1158 + i];
			}
		}
	}

	/// <summary>
	/// Draws one face per living character, btl_chr_max - btl_chr_death entries, in queue order;
	/// entries still sliding set moving, which hides the target and chant markers.
	/// </summary>
	void que_tbl_move_chk( GameLib app, int mode )
	{
		int i, j, idx, chr_no, tim, x, y, ofs_y, move_x, scale_ofs, wait_ofs, tag_pos, eishou_pos;
		bool moving = false;

		wait_ofs = app.command_ini_wait_time * KEY_DIR_8;
		for( i = 0; i < app.btl_chr_max - app.btl_chr_death; i++ )
		{
			ofs_y = 0;
			move_x = 0;
			scale_ofs = 0;
			x = -screen_ofx - wait_ofs;
			y = -screen_ofy + act_face_ofs_y[i];
			// keep_act_que_tbl[i, 1] is a 0 to 6 progress counter; at 3 the entry is half way
			// between its old row idx and its new row i.
			if( app.btl_act_que_tbl[i] != app.keep_act_que_tbl[i, 0] )
			{
				idx = keep_act_tbl_idx_get( app, app.btl_act_que_tbl[i] );
				ofs_y = ( act_face_ofs_y[idx] - act_face_ofs_y[i] ) * ( 6 - app.keep_act_que_tbl[i, 1] ) / 6;
				scale_ofs = ( act_face_scale[i] - act_face_scale[idx] ) * ( 6 - app.keep_act_que_tbl[i, 1] ) / 6;
				// An entry coming from the head slot slides in from the side by 14 pixels per
				// remaining step instead of moving vertically.
				if( idx == 0 )
				{
					ofs_y = 0;
					move_x = 14 * ( 6 - app.keep_act_que_tbl[i, 1] );
					scale_ofs = 0;
				}
				x -= move_x;
				y += ofs_y;
				moving = true;
			}

			if( app.btl_act_que_tbl[i] < app.btl_ply_max )
			{//味方
				chr_no = app.scr_hensu[269 + app.btl_act_que_tbl[i]];
				if( i == 0 )
				{
					draw_ptn( app, 136 + chr_no, x, y );
				}
				else if( move_x != 0 )
				{
					// Fades the sliding face with alpha KEY_DIR_4 times the counter, then restores
					// 100 for later draws.
					app.draw_req_alpha = (short)( KEY_DIR_4 * app.keep_act_que_tbl[i, 1] );
					draw_ptn_sub( app, 136 + chr_no, x, y, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 5 );
					app.draw_req_alpha = 100;
				}
				else
				{
					draw_ptn_sub( app, 136 + chr_no, x, y, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 0 );
				}
			}
			else if( i == 0 )
			{//敵
				draw_ptn_sub( app, 140, x, y, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 0 );
				// The enemy icon is indexed by area - 4, so enemy areas start at 4.
				draw_ptn_sub( app, (int)emy_ico_ptn_tbl[app.btl_chr_area[app.btl_act_que_tbl[i]] - 4], x, y + 1, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 0 );
			}
			else if( move_x != 0 )
			{
				app.draw_req_alpha = (short)( KEY_DIR_4 * app.keep_act_que_tbl[i, 1] );
				draw_ptn_sub( app, 140, x, y, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 5 );
				draw_ptn_sub( app, (int)emy_ico_ptn_tbl[app.btl_chr_area[app.btl_act_que_tbl[i]] - 4], x, y + 1, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 5 );
				app.draw_req_alpha = 100;
			}
			else
			{
				draw_ptn_sub( app, 140, x, y, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 0 );
				draw_ptn_sub( app, (int)emy_ico_ptn_tbl[app.btl_chr_area[app.btl_act_que_tbl[i]] - 4], x, y + 1, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 0 );
			}

			// Non-head entries with chant flag 4 get an extra overlay.
			if( i != 0 && ( app.btl_chr_flg[app.btl_act_que_tbl[i]] & 4 ) != 0 )
			{
				draw_ptn_sub( app, 142, x, y, act_face_scale[i] - scale_ofs, act_face_scale[i] - scale_ofs, 0 );
			}
		}

		//ターゲット表示
		if( app.btl_tag_set_tbl[0] != -1 && !moving )
		{
			// Markers blink and show only while tim is below 6.
			tim = app.sysTim % KEY_DIR_0;
			tag_pos = 0;
			// An attack (btl_com_dat 1) has one target and draws it only while that target still
			// has HP.
			if( app.btl_com_dat == 1 )
			{
				if( app.btl_chr_hp[app.btl_tag_set_tbl[0]] > 0 )
				{
					tag_pos = que_tbl_pos_get( app, app.btl_tag_set_tbl[0] );
					if( tim < 6 )
					{
						draw_ptn_sub( app, 141, -screen_ofx, -screen_ofy + act_face_ofs_y[tag_pos], (int)act_face_scale[tag_pos], (int)act_face_scale[tag_pos], 0 );
					}
					if( tag_pos - 1 > 0 )
					{
						// A bar drawn from queue row 1 is stretched vertically down to the target
						// row.
						draw_ptn_sub( app, 224, -screen_ofx, -screen_ofy + act_face_ofs_y[1], 100, 100 + ( ( act_face_ofs_y[tag_pos] - act_face_ofs_y[1] ) / 3 + 1 ) * 100, 0 );
					}
					if( tag_pos != 0 )
					{
						draw_ptn( app, 229 + act_yaji_idx[tag_pos], -screen_ofx, -screen_ofy + act_face_ofs_y[tag_pos] );
					}
				}
			}
			else
			{
				for( i = 0; i < app.btl_chr_max - app.btl_chr_death; i++ )
				{
					for( j = 0; j < app.tag_set_idx_max; j++ )
					{
						if( app.btl_act_que_tbl[i] == app.btl_tag_set_tbl[j] ) { break; }
					}
					if( j < app.tag_set_idx_max && tim < 6 )
					{
						draw_ptn_sub( app, 141, -screen_ofx, -screen_ofy + act_face_ofs_y[i], (int)act_face_scale[i], (int)act_face_scale[i], 0 );
					}
				}

				tag_pos = -1;
				// tag_pos ends at the last queue row that holds any target, and that row gets
				// arrow 229 while the others get arrow 225.
				for( i = 1; i < app.btl_chr_max - app.btl_chr_death; i++ )
				{
					for( j = 0; j < app.tag_set_idx_max; j++ )
					{
						if( app.btl_act_que_tbl[i] == app.btl_tag_set_tbl[j] )
						{
							tag_pos = i;
							break;
						}
					}
				}
				if( tag_pos - 1 > 0 && !app.ev_atk_flg )
				{
					draw_ptn_sub( app, 224, -screen_ofx, -screen_ofy + act_face_ofs_y[1], 100, 100 + ( ( act_face_ofs_y[tag_pos] - act_face_ofs_y[1] ) / 3 + 1 ) * 100, 0 );
				}

				for( i = 0; i < app.btl_chr_max - app.btl_chr_death; i++ )
				{
					for( j = 0; j < app.tag_set_idx_max; j++ )
					{
						if( app.btl_act_que_tbl[i] == app.btl_tag_set_tbl[j] ) { break; }
					}
					if( j < app.tag_set_idx_max && i != 0 && !app.ev_atk_flg )
					{
						if( i == tag_pos )
						{
							draw_ptn( app, 229 + act_yaji_idx[i], -screen_ofx, -screen_ofy + act_face_ofs_y[i] );
						}
						else
						{
							draw_ptn( app, 225 + act_yaji_idx[i], -screen_ofx, -screen_ofy + act_face_ofs_y[i] );
						}
					}
				}
			}
		}

		//詠唱中の表示
		if( !moving )
		{
			// The chant marker appears only in phase 6 or 7 for a chanting head actor, at the row
			// eishou_back_pos_get returns.
			eishou_pos = 0;
			if( ( app.btl_chr_flg[app.btl_act_que_tbl[0]] & 4 ) != 0 )
			{
				if( app.btl_pha == 7 || app.btl_pha == 6 )
				{
					eishou_pos = eishou_back_pos_get( app );
				}
			}
			if( eishou_pos != 0 )
			{
				if( app.btl_pha != 6 || skill_data_tbl[app.skillIdxSta][11] != -2 )
				{
					if( app.sysTim % KEY_DIR_6 < 9 )
					{
						draw_ptn( app, 148, -screen_ofx, -screen_ofy + act_face_ofs_y[eishou_pos] - 5 );
					}
				}
			}
		}
	}

	/// <summary>
	/// With chr_idx negative, counts living players whose stat has no masked bit; with an index,
	/// counts 1 only if it is an enemy index that qualifies, so any player index gives 0.
	/// </summary>
	int now_action_chr_chk( GameLib app, int chr_idx, int mode )
	{
		int i, start, end;
		int cnt = 0;
		int stat_mask = 265216;

		if( mode != 0 )
		{
			// A non-zero mode also treats bit 8192 as blocking.
			stat_mask |= 8192;
		}

		if( chr_idx < 0 )
		{
			start = 0;
			end = app.btl_ply_max;
		}
		else
		{
			start = chr_idx;
			end = start + 1;
		}

		for( i = start; i < end; i++ )
		{
			if( app.btl_chr_hp[i] > 0 && ( app.btl_chr_stat[i] & stat_mask ) == 0 && ( chr_idx < 0 || i >= app.btl_ply_max ) )
			{
				cnt++;
			}
		}
		return cnt;
	}

	/// <summary>
	/// Uses one item: lowers its stock in scr_flg and rebuilds the list when a regular item runs
	/// out.
	/// </summary>
	void btl_item_use_dat_set( GameLib app, int i_idx, int mode, int tag )
	{
		int i, num, efe_idx;

		app.btl_com_dat = 3;
		app.btl_effect = 14;
		app.btl_pha = 4;
		app.btl_item_use_cnt++;
		if( app.btl_item_use_cnt > 4 )
		{
			app.btl_item_use_cnt = 4;
		}
		app.scr_flg[660 + app.have_item_list[i_idx]]--;
		if( app.scr_flg[660 + app.have_item_list[i_idx]] == 0 && app.have_item_list[i_idx] < KEY_DIR_ANA_ALL )
		{
			have_item_list_reset( app );
		}

		int item_no = app.have_item_list[i_idx];
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 268435456;
		app.moji_time = KEY_DIR_8;
		// Mode 0 restores the actor's colour and uses the skill from column 4; any other mode
		// takes a heal amount from the table chosen by bits 1 and 2 of column 2.
		if( mode == 0 )
		{
			app.btl_chr_alpha[app.btl_act_que_tbl[0]] = 100;
			g3d_col_set_chr( app, app.btl_act_que_tbl[0], (int)app.btl_chr_col[app.btl_act_que_tbl[0],0], (int)app.btl_chr_col[app.btl_act_que_tbl[0],1], (int)app.btl_chr_col[app.btl_act_que_tbl[0],2], 1.0f, 0 );
			app.skillIdxSta = item_effect_no_tbl[item_no][4];
		}
		else
		{
			app.btl_damage_point = -1;
			if( ( item_effect_no_tbl[item_no][2] & 1 ) != 0 )
			{
				if( ( item_effect_no_tbl[item_no][2] & 2 ) != 0 )
				{
					// With both bits set, the item's effect value minus 14 indexes the combined
					// table; bit 1 alone subtracts 1 and bit 2 alone subtracts 9.
					app.btl_damage_point = item_heal_hmp_add_tbl[1][item_dat_tbl[item_no][2] - 14];
				}
				else
				{
					app.btl_damage_point = item_heal_hp_add_tbl[item_dat_tbl[item_no][2] - 1];
				}
			}
			else if( ( item_effect_no_tbl[item_no][2] & 2 ) != 0 )
			{
				app.btl_damage_point = item_heal_mp_add_tbl[item_dat_tbl[item_no][2] - 9];
			}
		}

		btl_target_reset( app );
		skl_target_set( app, tag, item_effect_no_tbl[item_no][1] );
		tag_req_wait_set( app, tag );
		app.Attack_Target = (sbyte)app.btl_tag_set_tbl[0];

		if( !app.btl_auto_flg && app.sys_save[KEY_DIR_10] == 1 )
		{
			app.btl_acm_mov_wait = KEY_DIR_20;
		}

		// Type 1 skills hit Attack_Target num times, each hit delayed 5 more frames, and
		// dam_draw_position cycles through 0 to 6.
		if( skill_data_tbl[app.skillIdxSta][2] == 1 )
		{
			num = skl_atk_num_get( app, app.skillIdxSta, app.btl_chr_hp_write[app.btl_act_que_tbl[0]], app.btl_chr_sp_write[app.btl_act_que_tbl[0]], 0 );
			efe_pos_set( app, app.Attack_Target, 0 );
			for( i = 0; i < num; i++ )
			{
				if( !app.btl_auto_flg && app.sys_save[KEY_DIR_10] == 1 )
				{
					app.battle_efe_idx = (short)effect_request( item_effect_no_tbl[item_no][0], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], app.btl_tag_set_tbl[i] + 1, KEY_DIR_22 + i * 5, btl_efe_size_get( app, app.btl_tag_set_tbl[i] ), tag_pos_vec_get( app, app.btl_act_que_tbl[0] ), tag_pos_vec_get( app, app.Attack_Target ) );
				}
				app.btl_damage_point = 1;
				app.btl_damage_point = dam_draw_req_sub( app, app.Attack_Target, app.btl_damage_point, KEY_DIR_23 + i * 5, KEY_DIR_14 );
				app.dam_keep_tbl[app.Attack_Target] += app.btl_damage_point * -1;
				// over_kill_num counts hits after the accumulated damage has reached the target's
				// HP.
				if( app.btl_chr_hp[app.Attack_Target] <= app.dam_keep_tbl[app.Attack_Target] )
				{
					app.over_kill_num[app.Attack_Target]++;
				}
				if( !app.btl_auto_flg && app.sys_save[KEY_DIR_10] == 1 )
				{
					app.skl_effect_on = true;
					app.ambient_light_chg_tim = 10;
				}
				app.dam_draw_position++;
				if( app.dam_draw_position >= 7 )
				{
					app.dam_draw_position = 0;
				}
			}
		}
		else if( app.sys_save[KEY_DIR_10] == 1 && !app.btl_auto_flg )
		{
			// Other items start an effect on each target, delayed by that target's request wait,
			// only when not in auto battle and sys_save[KEY_DIR_10] is 1.
			for( i = 0; i < app.tag_set_idx_max; i++ )
			{
				if( app.btl_tag_set_tbl[i] != -1 )
				{
					app.efe_pos[0] = 0;
					app.efe_pos[1] = 0;
					app.efe_pos[2] = 0;
					efe_pos_set( app, app.btl_tag_set_tbl[i], 0 );
					efe_idx = effect_request( item_effect_no_tbl[item_no][0], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], app.btl_tag_set_tbl[i] + 1, KEY_DIR_22 + app.btl_req_wait_time[app.btl_tag_set_tbl[i]], btl_efe_size_get( app, app.btl_tag_set_tbl[i] ), tag_pos_vec_get( app, app.btl_act_que_tbl[0] ), tag_pos_vec_get( app, app.btl_tag_set_tbl[i] ) );
					if( efe_idx != -1 )
					{
						app.battle_efe_idx = (short)efe_idx;
					}
					app.skl_effect_on = true;
					app.ambient_light_chg_tim = 10;
				}
			}
			app.not_flip_cnt = 3;
		}

		// The log uses the Japanese or English item name table.
		if( japan )
		{
			btl_msg_log_set( app, item_nam_tbl[item_no], string.Empty, -1 );
		}
		else
		{
			btl_msg_log_set( app, e_item_nam_tbl[item_no], string.Empty, -1 );
		}
	}

	/// <summary>
	/// Players get chant effect 122 plus their character number, and enemies get -1.
	/// </summary>
	int get_eishou_efe( GameLib app, int chr_idx )
	{
		int efe_no = -1;

		if( chr_idx < app.btl_ply_max )
		{
			efe_no = 122 + app.scr_hensu[269 + chr_idx];
		}
		return efe_no;
	}
}
