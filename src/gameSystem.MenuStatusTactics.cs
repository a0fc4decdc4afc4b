/*
 * Drives the status, energi-skill, tactics and equipment-entry menus. The init methods reset
 * shared selection state on app, build the list they need and register a ctrl/draw/ret triple with
 * add_menu; the ret methods restore the parent menu's cursor setup before kill_menu. Character
 * data comes from app.scr_hensu, where app.scr_hensu[269 + slot] turns a party slot into a
 * character index that offsets each per-character block. When app.player_max is 2 or less, the
 * character-select list has an extra leading entry, so menu_stat_ret and menu_soubi_init shift
 * app.show_chr by one in opposite directions.
 */
using UnityEngine;

public partial class gameSystem {
	
/// <summary>
/// Draws the status screen for party slot app.show_chr; app.selGrp picks the page (0 stats, 1
/// special skills, any other value job energi), shifted horizontally by app.menu_pos_add_x.
/// </summary>
private void menu_stat_draw(GameLib app)
{
    // next_hp and next_lv are reused as general temporaries below, holding maximum values, colours
    // and y shifts rather than what their names say.
    int idx, uv, win_mode, disp_num, ofs_x, ofs_y, add_x, add_y, next_lv, next_hp, item_ofs_x, item_ofs_y, skl_add_win_y, user_num, cnt;
    // One page is drawn unless a horizontal slide is in progress, when this becomes 2.
    int menu_loop_cnt = 1;
    int add_win_x3 = 1;

	// Indexed by character number; the pattern's width and height are subtracted so the bust-up's
	// bottom-right corner lands at (954, 634).
	int[] item_bar_ofs_tbl = new int[] {588, 618, 648, 678};

	// For each stat row (STR, VIT, MND, SPD), three scr_hensu base offsets whose per-character
	// entries are summed into the shown value.
	short[][] param_ofs_tbl = new short[][] {
		new short[]{ 474, 562, 936 },
		new short[]{ 490, 570, 944 },
		new short[]{ 498, 586, 960 },
		new short[]{ 506, 578, 952 }
	};
	
	string[] chr_para_str;
	string[] e_chr_para_str;

	chr_para_str = new string[]{
		"ＳＴＲ",
		"ＶＩＴ",
		"ＭＮＤ",
		"ＳＰＤ"
	};

	e_chr_para_str = new string[]{
		"STR",
		"VIT ",
		"MND",
		"SPD"
	};

	// Per job row, scr_hensu base offset of the character's zero-based skill level.
	int[] skl_lv_ofs_tbl = new int[]{
		896,
		904,
		912,
		920,
		928
	};
	
	// Per job row, scr_hensu base offset of the points shown against the next skill level.
	int[] skl_lv_pt_ofs_tbl = new int[] {
		426,
		434,
		442,
		450,
		458
    };
	
	// Per job row, the value plus one is the bit tested in the character's skill flags; a clear
	// bit draws that row in the locked window style.
	int[] skl_idx_tbl = new int[] {
		0,
		KEY_DIR_4,
		KEY_DIR_20,
		KEY_DIR_SHARP,
		USER_KEY_BUTTON_MAX
    };
    int chr_num = app.scr_hensu[269 + app.show_chr];
    
    menu_title_draw( app, 333, 7);
    
    page_window_draw(app, 480, 75, KEY_DIR_26, KEY_DIR_ANA_ALL, 3, app.selGrp, app.menu_pos_add_x, 960);

	int draw_chr_num = chr_num;
	
	// While the bust-up image is still loading, placeholder text is drawn instead of the picture.
	if (menu_stat_img_set_flg != 0)
	{
		__setColor(app, 0xffffff);
		setHutiColor(app, 0);
		drawString_sub( app, "Now loading...", 750, 300, 5);
	}
	else
	{
		//バストアップ描画
		menu_bup_draw(app, 954-get_ptn_width(app, item_bar_ofs_tbl[draw_chr_num]), 634-get_ptn_height(app, item_bar_ofs_tbl[draw_chr_num]), draw_chr_num, 100);
	}
    
    // ウィンド描画
    window_draw(app, 0, 0, 960, 640, 8, 11, 100);
    
    add_x = ofs_x = 0;
    add_y = ofs_y = 0;

	drag_area_set(0, 0, 0, 960, 640, 0, 0, 0, 0, 0, 0, 0, 0);

	// During a slide, queued drawing is flushed, a 2D transform using the screen offsets is set
	// and clipping is turned off; the block after the loop undoes all three.
	if (app.menu_pos_add_x != 0)
	{
		req_flush(1);
		g2d_req_init(layer_zoom[cam_layer], (float)(ofs_x+screen_ofx), (float)(ofs_y-screen_ofy), 960, 640, 480, 320);
		clip_enable_flg = false;

		ofs_x -= 0+screen_ofx;
		ofs_y -= 0+screen_ofy;

		menu_loop_cnt = 2;
	}

	int user_num2 = app.selGrp;
	for (user_num = 0; user_num < menu_loop_cnt; user_num++)
	{
        // 前？後？描画
        add_x = ofs_x + app.menu_pos_add_x;
        // Example: selGrp 1 and menu_pos_add_x 200 give page 1 at x 200 and, on the second pass,
        // page 0 at 200-960; with a negative shift the second pass draws page 2 at +960.
        if (user_num != 0 && app.menu_pos_add_x > 0) add_win_x3 = -1;
		user_num2 += user_num*add_win_x3;
		add_x += 960*(user_num*add_win_x3);
        add_y = ofs_y;
        
		if (user_num2 == 0)
		{
			// ステータス
	        
            // 名前描画
	        setFont( 0, KEY_DIR_21);
	        __setColor(app, 0xffffff);
	        setShadowColor(app, 0);
	        drawString_sub( app, get_chr_name(app, chr_num), add_x+95, add_y+118, 8);
	        
	        // レベル
	        setFont( 0, KEY_DIR_18);
	        if (japan == true)
	        	drawString_sub( app, "レベル", add_x+95, add_y+176, 8);
	        else
	        	drawString_sub( app, "Level", add_x+95, add_y+176, 8);
	        
	        // レベル数
	        draw_kazu_str_sub(app, app.scr_hensu[738 + chr_num]+1, 1, add_x+335, add_y+176, 1, 8, KEY_DIR_9);
	        // Stored levels are zero-based and shown plus one; below 98 the gauge uses that
	        // level's ply_next_lv entry minus the value stored two entries per character at 746,
	        // and at 98 or above the gauge is drawn full as 1/1.
	        if (app.scr_hensu[738 + chr_num] < 98)
	        	stat_gage_draw(app, ply_next_lv[ app.scr_hensu[738 + chr_num] ] - sint_get(app, app.scr_hensu, 746 + chr_num*2), ply_next_lv[ app.scr_hensu[738 + chr_num] ], add_x+210, add_y+201+4, 2);
	        else
	        	stat_gage_draw(app, 1, 1, add_x+210, add_y+201+4, 2);
	        	
	        // ＨＰ
	        if (japan == true)
	        	drawString_sub( app, "ＨＰ", add_x+95, add_y+176+KEY_DIR_SHARP, 8);
	        else
	        	drawString_sub( app, "HP", add_x+95, add_y+176+KEY_DIR_SHARP, 8);
	        // Entry 8 is maximum HP and entry 6 current HP; text turns red when current is below a
	        // tenth of the maximum, e.g. maximum 250 gives 25, so 24 is red and 25 is white.
	        next_hp = chr_para_get(app, chr_num, 8);
	        next_lv = 0xffffff;
	        if ((int)(next_hp/10) > chr_para_get( app, chr_num, 6))
	        	next_lv = 0xff0000;
	        __setColor(app, next_lv);
	        stat_gage_draw(app, chr_para_get(app, chr_num, 6), next_hp, add_x+210, add_y+201+4+KEY_DIR_SHARP, 0);
	        draw_kazu_str_sub(app, chr_para_get(app, chr_num, 6), 1, add_x+335, add_y+176+KEY_DIR_SHARP, 1, 8, KEY_DIR_9);
	        
	        // ＥＰ
	        __setColor(app, 0xffffff);
	        if (japan == true)
	        	drawString_sub( app, "ＥＰ", add_x+95, add_y+176+96, 8);
	        else
	        	drawString_sub( app, "EP", add_x+95, add_y+176+96, 8);
	        // Maximum EP is the sum of three per-character entries; current EP at 410 gets the
	        // same one-tenth red rule.
	        next_hp = app.scr_hensu[418 + chr_num] + app.scr_hensu[554 + chr_num] + app.scr_hensu[730 + chr_num];
	        next_lv = 0xffffff;
	        if ((int)(next_hp/10) > app.scr_hensu[410 + chr_num])
	        	next_lv = 0xff0000;
	        __setColor(app, next_lv);
	        stat_gage_draw(app, app.scr_hensu[410 + chr_num], next_hp, add_x+210, add_y+201+4+96, 1);
	        draw_kazu_str_sub(app, app.scr_hensu[410 + chr_num], 1, add_x+335, add_y+176+96, 1, 8, KEY_DIR_9);
	        
	        // ＳＴＲ／ＶＩＴ／ＭＮＤ／ＳＰＤ
	        __setColor(app, 0xffffff);
	        for (idx = 0; idx < 4; idx++)
	        {
		        if (japan == true)
		        	drawString_sub( app, chr_para_str[idx], add_x+95, add_y+176+KEY_DIR_SHARP*(3+idx), 8);
		        else
		        	drawString_sub( app, e_chr_para_str[idx], add_x+95, add_y+176+KEY_DIR_SHARP*(3+idx), 8);
		        next_hp = app.scr_hensu[param_ofs_tbl[idx][0] + chr_num] + app.scr_hensu[param_ofs_tbl[idx][1] + chr_num] + app.scr_hensu[param_ofs_tbl[idx][2] + chr_num];
		        // Summed stats are clamped so the number never exceeds four digits.
		        if (next_hp > 9999) next_hp = 9999;
		        draw_kazu_str_sub( app, next_hp, 1, add_x+335, add_y+176+KEY_DIR_SHARP*(3+idx), 1, 8, KEY_DIR_9);
	        }
	        
	        // 攻撃力
	        if (japan == true)
	        	drawString_sub( app, "攻撃力", add_x+95, add_y+176+336, 8);
	        else
	        	drawString_sub( app, "ATK", add_x+95, add_y+176+336, 8);
	        next_hp = get_equ_wep_atk(app, chr_num, 0);
	        draw_kazu_str_sub( app, next_hp, 1, add_x+335, add_y+176+336, 1, 8, KEY_DIR_9);
	        
	        // 防御力
	        if (japan == true)
	        	drawString_sub( app, "防御力", add_x+95, add_y+176+384, 8);
	        else
	        	drawString_sub( app, "DEF", add_x+95, add_y+176+384, 8);
	        // Defence sums the same three offsets as the VIT row, then adds an amr_def_tbl bonus
	        // when the entry at 522 is 130 or more, indexed from 130 (e.g. 133 reads element 3).
	        next_hp = app.scr_hensu[490 + chr_num] + app.scr_hensu[570 + chr_num] + app.scr_hensu[944 + chr_num];
	        if (app.scr_hensu[522 + chr_num] >= 130)
	        	next_hp += amr_def_tbl[app.scr_hensu[522 + chr_num] - 130];
	        draw_kazu_str_sub( app, next_hp, 1, add_x+335, add_y+176+384, 1, 8, KEY_DIR_9);

	        setFont( 0, KEY_DIR_12);
		}
		else if (user_num2 == 1)
		{
			// スキル
			setFont( 0, KEY_DIR_18);
	        __setColor(app, 0xffffff);
	        setShadowColor(app, 0);
	        if (japan == true)
	        	drawString_sub( app, "スペシャルスキル", add_x+480, add_y+102, 9);
	        else
	        	drawString_sub( app, "Special Skill", add_x+480, add_y+102, 9);
	        setFont( 0, KEY_DIR_12);
	        
	        window_draw(app, add_x+KEY_DIR_12+0, add_y+134, 916, 480, USER_KEY_BUTTON_MAX, 11, 100);

	        // Characters 0 and 1 have four special-skill slots, all others two.
	        disp_num = 4;
	        if (chr_num >= 2) disp_num = 2;
	        
	        for (idx = 0; idx < disp_num; idx++)
	        {
	        	// Skill number is 80 + 4 per character + slot, e.g. character 1 slot 2 gives 86,
	        	// whose three description lines are entries 258 to 260.
	        	next_hp = 80 + chr_num*4 + idx;
	            // Skills whose flag bit is clear are skipped but keep their row position, so
	            // learned skills do not move up to fill gaps.
	            if (sint_bit_get( app, app.scr_hensu, 602 + chr_num*KEY_DIR_3, KEY_DIR_3, next_hp+1) != 0)
	            {
					__setColor(app, 0xffb000);
					if (japan == true)
						drawString_sub( app, skill_name_tbl[next_hp], add_x+KEY_DIR_12+0+KEY_DIR_ALL, add_y+134+KEY_DIR_1+idx*KEY_ALL_WORK_IDX, 8);
					else
						drawString_sub( app, e_skill_name_tbl[next_hp], add_x+KEY_DIR_12+0+KEY_DIR_ALL, add_y+134+KEY_DIR_1+idx*KEY_ALL_WORK_IDX, 8);
			        
			        // 説明文
			        __setColor(app, 0xffffff);
			        
		            for (cnt = 0; cnt < 3; cnt++)
		            {
		            	if (japan == true)
		            		drawString_sub( app, skl_setumei_chk(app, skill_setumei_tbl[next_hp*3+cnt], next_hp*3+cnt, cnt), add_x+KEY_DIR_12+0+78, add_y+134+KEY_DIR_31+cnt*KEY_DIR_18+idx*KEY_ALL_WORK_IDX, 8);
						else
		            		drawString_sub( app, skl_setumei_chk(app, e_skill_setumei_tbl[next_hp*3+cnt], next_hp*3+cnt, cnt), add_x+KEY_DIR_12+0+78, add_y+134+KEY_DIR_31+cnt*KEY_DIR_18+idx*KEY_ALL_WORK_IDX, 8);
		            }
	            }
	        }
		}
		else
		{
			// ジョブエナジ
			
			// 表示数
			disp_num = 4;
			
			// 文間
			item_ofs_x = 100;
			item_ofs_y = 80;
			
			// スキル枠ｙ
			skl_add_win_y = 0;
			
			// 箱ｙ
			next_lv = 0;

			// With selOpt set, five rows are shown in a tighter layout; item_ofs_x is the vertical
			// row pitch, item_ofs_y the row height and next_lv a y shift for the icon and gauge.
			if (app.selOpt != 0)
			{
				disp_num = 5;
				
				item_ofs_x = 80;
				item_ofs_y = 70;
				
				skl_add_win_y = -5;
				
				next_lv = -4;
			}
            
            setShadowColor(app, 0);
            
	        for (idx = 0; idx < disp_num; idx++)
	        {
				__setColor(app, 0xffffff);
				win_mode = 1;
				uv = 2;
				// The row matching selSys gets bit 14 in the window mode, UV 0 and yellow text.
				if (idx == app.selSys)
				{
					win_mode |= 1<<14;
					uv = 0;
					__setColor(app, 0xffff00);
				}
				// A locked job row switches to window mode 4 but keeps the selection bit, so the
				// cursor still shows on it.
				if (sint_bit_get( app, app.scr_hensu, 602 + chr_num*KEY_DIR_3, KEY_DIR_3, skl_idx_tbl[idx]+1) == 0)
					win_mode = 4 | (win_mode & (1<<14));
	            // The last argument is 12 + row only when no slide is in progress, and 0 while
	            // sliding.
	            draw_win_cur_area( app, add_x+105, add_y+128+(idx*item_ofs_x), 760, item_ofs_y, win_mode, uv, (long)(app.menu_pos_add_x == 0 ? 12 + idx : 0));
				if (japan == true)
					drawString_sub( app, job_str_tbl[idx] + "エナジ", add_x+105+58, add_y+128+(KEY_DIR_16+skl_add_win_y)+(idx*item_ofs_x), 8);
				else
					drawString_sub( app, e_job_str_tbl[idx] + " Energi", add_x+105+58, add_y+128+(KEY_DIR_16+skl_add_win_y)+(idx*item_ofs_x), 8);
				draw_ptn( app, job_icon_tbl[idx], add_x+105+KEY_DIR_8+0, add_y+128+KEY_DIR_8+next_lv+(idx*item_ofs_x));
				// 文字
				if (japan == true)
					drawString_sub( app, "スキル", add_x+105+418, add_y+128+(KEY_DIR_16+skl_add_win_y)+(idx*item_ofs_x), 8);
				else
					drawString_sub( app, "Skill", add_x+105+418, add_y+128+(KEY_DIR_16+skl_add_win_y)+(idx*item_ofs_x), 8);
				// 数値
				draw_kazu_str_sub( app, app.scr_hensu[skl_lv_ofs_tbl[idx] + chr_num]+1, 1, add_x+105+538, add_y+128+(KEY_DIR_16+skl_add_win_y)+(idx*item_ofs_x), 1, 8, KEY_DIR_7);
		        // Same rule as the character level: at 98 or above the skill gauge is drawn full.
		        if (app.scr_hensu[skl_lv_ofs_tbl[idx] + chr_num] < 98)
					stat_gage_draw(app, app.scr_hensu[skl_lv_pt_ofs_tbl[idx] + chr_num], ply_next_skill_lv[ app.scr_hensu[skl_lv_ofs_tbl[idx] + chr_num] ], add_x+105+575, add_y+128+KEY_DIR_22+next_lv + (idx*item_ofs_x), 2);
				else
					stat_gage_draw(app, 1, 1, add_x+105+575, add_y+128+KEY_DIR_22+next_lv + (idx*item_ofs_x), 2);
	        }

	        // スキル
	        window_draw(app, add_x+KEY_DIR_12+0, add_y+520, 916, 100, USER_KEY_BUTTON_MAX, 11, 100);
	        __setColor(app, 0xffffff);
	        // The three description lines shown belong to the row under the cursor, taken from
	        // index selSys*3.
	        for (idx = 0; idx < 3; idx++)
	        {
	        	if (japan == true)
	        		drawString_sub( app, job_setumei_str_tbl[app.selSys*3+idx], add_x+KEY_DIR_12+0+458, add_y+520+8+(idx*KEY_DIR_18), 9);
	        	else
	        		drawString_sub( app, e_job_setumei_str_tbl[app.selSys*3+idx], add_x+KEY_DIR_12+0+458, add_y+520+8+(idx*KEY_DIR_18), 9);
	        }
		}
	}
	
	// Flushes the pages drawn under the slide transform, then resets the transform and turns
	// clipping back on.
	if (app.menu_pos_add_x != 0)
	{
		req_flush(1);
		g2d_req_init(layer_zoom[cam_layer]);
		clip_enable_flg = true;
	}
}

/// <summary>
/// Leaves the status screen for the character selection list, restoring cursor setup and the menu
/// title.
/// </summary>
private void menu_stat_ret(GameLib app)
{
	app.sftKeyChg2 = 0;
	app.show_chr_sel = 1;
	app.selOpt = 0;
	// With two or fewer players the list has a leading extra entry, so show_chr moves up one to
	// point at the same character there.
	if (app.player_max <= 2)
	{
		app.show_chr++;
		sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max+1, 1, 1);
	}
	else
	{
		sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max, 1, 1);
	}
	
	image_delete(app, 4);
	
	app.sub_cock_draw_cancel_flg = 0;
	
	if (japan == true)
		app.menu_title = "MENU";
	else
		app.menu_title = "Menu";
	kill_menu();
}

/// <summary>
/// Opens the energi list for the job row under the cursor; 1 &lt;&lt; selSys selects that job when
/// use_skill_list_set fills have_item_list.
/// </summary>
private void menu_stat_skill_init(GameLib app)
{
    app.itemIdx = 0;
    app.itemIdxSta = 0;
    app.have_item_list_max = 0;
    app.selUse = 0;
	
	if (japan == true)
	    app.menu_title = "エナジ";
	else
	    app.menu_title = "Energi";
    
    use_skill_list_set( app, 1 << app.selSys, app.scr_hensu[269 + app.show_chr], 2 );
	
	add_menu( new Delegate(menu_stat_skill_ctrl), new Delegate(menu_stat_skill_draw), new Delegate(menu_stat_skill_ret));
}

/// <summary>
/// Handles cursor movement, shortcut keys, flicks and confirmation in the energi list, which pages
/// in steps of eight.
/// </summary>
private void menu_stat_skill_ctrl(GameLib app)
{
    int set;
    int up;
    int git_sc_flg;
    git_sc_flg = 0;
    
    int csr_pos_max;
    // Highest page start: e.g. 20 entries give 16, while exactly 16 entries give 16 then 8, so an
    // exactly full last page is not followed by an empty one.
    csr_pos_max = (app.have_item_list_max/8)*8;
    if (csr_pos_max == app.have_item_list_max)
    	csr_pos_max -= 8;
    
    int flick_mode = menu_flick_chk(app, app.itemIdxSta, csr_pos_max);
    
	if (flick_mode == 0)
	{
        // Shortcut keys are read only while none of the held-key bits in 1225 are set.
        if ((app.joyCnt & 1225) == 0 &&	// 右左下Ｒ縦ロール
        	(app.joyTrg & 0xff<<12) != 0)	// □○×△Ｒ２Ｌ２
        {
        	// The key's index is relative to the current page, so adding itemIdxSta gives the list
        	// position.
        	set = get_sc_key_idx(app.joyTrg & 0xff<<12) + app.itemIdxSta;
        	
        	// Pressing a different in-range key moves the cursor; pressing the key for the entry
        	// already selected acts as confirmation below.
        	if (app.itemIdx != set && set < app.have_item_list_max)
        	{
				snd_req_sub(app, KEY_DIR_3, 1);
				app.itemIdx = set;
			}
			else if (app.itemIdx == set)
				git_sc_flg = 1;
        }
        
		// Confirmation does nothing on an empty list.
		if (((app.joyTrg & _KEY_DIR_SELECT) != 0 || git_sc_flg != 0) && app.have_item_list_max > 0)
		{
			// スキルが装備出来るかチェック

			set = skill_use_chk(app, app.scr_hensu[269 + app.show_chr], app.have_item_list[app.itemIdx], app.scr_hensu[410 + app.scr_hensu[269 + app.show_chr]], 0);
			
			if (set == 0)
			{
				snd_req_sub(app, KEY_DIR_4, 1);
				
				// クロ・クロス
				if ((skill_data_tbl[app.have_item_list[app.itemIdx]][8] == 117 || skill_data_tbl[app.have_item_list[app.itemIdx]][9] == 117) &&
					skill_data_tbl[app.have_item_list[app.itemIdx]][7] == 0)
				{
					// システムボタンオンか？に？イベント中か？
					if (app.scr_hensu[SYS_KEY_BUTTON_ON] == 0 && app.scr_hensu[299] == 0)
					{
						app.mnuFlg |= 1048576;		// 1024*1024 - メニュー終了フラグ
						
						// The warp draw callback is set and item_use_mode 5 plus the skill and
						// user are recorded for the code that runs after the menu closes.
						menu_item_warp_init(app, new Delegate(menu_skill_draw));
						
						app.item_use_mode = 5;
						app.use_item_num = app.have_item_list[app.itemIdx];
						app.use_item_chr = app.scr_hensu[269 + app.show_chr];
					}
					else
					{
						app.sftKeyChg = 0;
						app.dialogFlg = 2;
						
						if (japan == true)
							dialog( app, "使用出来ませんでした｡");
						else
							dialog( app, "Cannot use!");
					}
				}
				else
				{
					app.joy_wait = 3;
					
					// スキルが対?は一人か？
					if (skill_data_tbl[app.have_item_list[app.itemIdx]][2] == 9)
					{
						if (skill_data_tbl[app.have_item_list[app.itemIdx]][3] == 0)
						{
							app.item_use_mode = 5;
							app.selUse = 0;
							if (app.player_max <= 2)
								sel_ctrl_sub_init(app, 1, app.selUse, app.player_max+1, 1, 1);
							else
								sel_ctrl_sub_init(app, 1, app.selUse, app.player_max, 1, 1);
						}
						else
						{
							app.item_use_mode = 6;
							app.selUse = 0;
							sel_ctrl_init(app, 1, app.selUse, 2);
						}
					}
					else
					{
						app.item_use_mode = 6;
						app.selUse = 0;
						sel_ctrl_init(app, 1, app.selUse, 2);
					}
					
					app.use_item_num = app.have_item_list[app.itemIdx];
					app.use_item_chr = app.scr_hensu[269 + app.show_chr];
					// Bit 8192 marks target selection; menu_stat_skill_draw hides the party status
					// panel while it is set.
					app.mnuFlg |= 8192;
					app.sftKeyChg2 = 0;
				}
			}
			else
			if (set == 2)
			{
				snd_req_sub(app, KEY_DIR_4, 1);
				app.sftKeyChg = 0;
				app.dialogFlg = 2;
				if (japan == true)
					dialog( app, "ＥＰが足りません｡");
				else
					dialog( app, "Insufficient EP!");
			}
			else
			if (set == 3)
			{
				snd_req_sub(app, KEY_DIR_4, 1);
				app.sftKeyChg = 0;
				app.dialogFlg = 2;
				if (japan == true)
					dialog( app, "ジョブエナジが異なる為、使用出来ませんでした｡");
				else
					dialog( app, "Cannot use due to job-class.");
			}
		}
		else
		{
			item_csr_ctrl3(app, 4, app.have_item_list_max, 2);
		}
	}
    
    // After a flick moves the page start, itemIdx shifts by the same amount and is clamped to the
    // last entry, e.g. moving from 0 to 8 with 12 entries takes index 5 to 11, not 13.
    up = app.itemIdxSta;
    flick_mode = menu_flick_ctrl(app, ref app.itemIdxSta, 8);
    if (flick_mode != 0)
    {
        app.itemIdx += (app.itemIdxSta-up);
        if (app.itemIdx >= app.have_item_list_max) app.itemIdx = app.have_item_list_max-1;
    }
}

/// <summary>
/// Draws the same bust-up placement as the status screen, then the skill list in mode 1 during
/// battle or mode 4 otherwise.
/// </summary>
private void menu_stat_skill_draw(GameLib app)
{
	int[] item_bar_ofs_tbl = new int[] {588, 618, 648, 678};
	int chr_num = app.scr_hensu[269 + app.show_chr];

	menu_bup_draw(app, 954-get_ptn_width(app, item_bar_ofs_tbl[chr_num]), 634-get_ptn_height(app, item_bar_ofs_tbl[chr_num]), chr_num, 100);

	if (app.battle_flg == true)
		chr_skill_draw(app, 1);
	else
		chr_skill_draw(app, 4);

	if ((app.mnuFlg & 8192) == 0)
		party_stat_draw(app, -1, -1, 0, app.selMnu, 0);
}

private void menu_stat_skill_ret(GameLib app)
{
	if (japan == true)
		app.menu_title = "ステータス";
	else	app.menu_title = "Status";
	// The job row count restored here, 5 or 4, matches the status screen's job page layouts.
	if (all_zoku_max_chk(app, app.scr_hensu[269 + app.show_chr]) != 0)
		sel_ctrl_init(app, 0, app.selSys, 5);
	else
		sel_ctrl_init(app, 0, app.selSys, 4);
    chk_fld_menu_enable(app, app.shop_item_list);
	kill_menu();
}

/// <summary>
/// The tactics list is fixed at eleven entries, 0 to 10, one for each three-string group in
/// menu_tactics_draw.
/// </summary>
private void menu_tactics_init(GameLib app)
{
    app.sftKeyChg = 3;
    app.selSys = 0;
    app.selEqu = 0;
    app.selGrp = 0;
    app.sub_cock_draw_cancel_flg = 1;

    // Left column rows are one collective entry followed by one per party member, hence
    // player_max+1.
    sel_ctrl_sub_init(app, 0, app.selSys, app.player_max+1, 1, 1);
    
    app.itemIdx = 0;
    app.itemIdxSta = 0;
    app.have_item_list_max = 0;
    for (int i = 0; i < 11; i++)
    {
    	app.have_item_list[app.have_item_list_max++] = (short)i;
    }
    
    app.list_camera_cancel = 0;
    
    if (japan == true)
    	app.menu_title = "作　戦";
    else
    	app.menu_title = "Tactics";
    
	add_menu( new Delegate(menu_tactics_ctrl), new Delegate(menu_tactics_draw), new Delegate(menu_tactics_ret));
}

/// <summary>
/// Left column (selGrp 0) picks who to set; the right list (selGrp 1) picks the tactic stored at
/// scr_hensu[1013 + character].
/// </summary>
private void menu_tactics_ctrl(GameLib app)
{
    int sys;
    int up, csr_move_flg;
    csr_move_flg = 0;
    // Only six shortcut bits, 12 to 17, are read here, one per left-column row.
    if ((app.joyCnt & 1225) == 0 &&	// 右左下Ｒ縦ロール
    	(app.joyTrg & 0x3f<<12) != 0)	// □○×△Ｒ２Ｌ２
    {
    	sys = get_sc_key_idx(app.joyTrg & 0x3f<<12);
		if (app.selSys != sys)
		{
			app.selSys = sys;
			sel_ctrl_sub_init(app, 0, app.selSys, app.player_max+1, 1, 1);
			snd_req_sub(app, KEY_DIR_3, 1);
			csr_move_flg = 2;	//カーソルリスト初期化
		}
		else csr_move_flg = 1;	//選択された
	}
	
	// Moving to another row reloads the list cursor from that row's stored tactic, even while the
	// list has focus.
	if (csr_move_flg == 2)
	{
		tactics_cur_init(app);
	}
    
	if (app.selGrp == 0)
	{
		// システムメニュー
		
		if (csr_move_flg != 2)
		{
			if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || csr_move_flg == 1)
			{
				snd_req_sub(app, KEY_DIR_4, 1);
				app.selGrp = 1;
				
				tactics_cur_init(app);
			}
			else
			{
				up = app.selSys;
				app.selSys = sel_ctrl(app);
				if (up != app.selSys)
					tactics_cur_init(app);
			}
		}
	}
	else
	{
		// リストメニュー
		
		if (csr_move_flg == 0)
		{
			// List input is skipped on a frame when a shortcut key was pressed.
			app.itemIdx = item_list_ctrl(app, app.itemIdx, app.itemIdxSta, 0, 5, 0);
			if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
			{
				int chr_num;
				snd_req_sub(app, KEY_DIR_4, 1);
				
				// The collective row writes the chosen tactic to every party member.
				if (app.selSys == 0)
				{
					for (up = 0; up < app.player_max; up++)
					{
						chr_num = app.scr_hensu[269 + up];
						app.scr_hensu[1013 + chr_num] = (short)app.itemIdx;
					}
				}
				else
				{
					// Row n corresponds to party slot n-1 because row 0 is the collective entry.
					chr_num = app.scr_hensu[269 + app.selSys-1];
					app.scr_hensu[1013 + chr_num] = (short)app.itemIdx;
				}
				
				app.selGrp = 0;
			}
			else
			{
				item_csr_ctrl(app, 5, app.have_item_list_max, 1);
				drag_button_idx_chk(0, app.itemIdxSta);
			}
		}
	}
}

/// <summary>
/// Draws the left column of rows with each member's current tactic and the tactic list, dimmed
/// while the left column has focus.
/// </summary>
private void menu_tactics_draw(GameLib app)
{
	string[] e_str;
	int idx, window_mode, uv;

	// Eleven groups of name, description and rating line; a tactic number times three gives its
	// name.
	string[] str = new string[]{
		"全力で戦え！",
		"エナジを多用し戦う。",
		"攻撃：○　エナジ：◎　アイテム：×",
		
		"バランス重視で！",
		"攻守バランス良く戦う。",
		"攻撃：○　エナジ：○　アイテム：×",
		
		"殴りに専念しろ！",
		"物理攻撃のみで戦う。",
		"攻撃：◎　エナジ：×　アイテム：×",
		
		"体力に気をつけろ！",
		"ＨＰを良くみて、戦う。",
		"攻撃：△　エナジ：○　アイテム：×",
		
		"防御に徹せよ！",
		"攻撃はせず、防御・回復に徹する。",
		"攻撃：×　エナジ：○　アイテム：×",
		
		"エナジを使うな！",
		"エナジを使わず戦う。",
		"攻撃：◎　エナジ：×　アイテム：△",

		"全力で戦え！２",
		"エナジを多用し戦い、アイテムも使う。",
		"攻撃：○　エナジ：◎　アイテム：△",
		
		"バランス重視で！２",
		"攻守バランス良く戦い、アイテムも使う。",
		"攻撃：○　エナジ：○　アイテム：○",
		
		"殴りに専念しろ！２",
		"物理攻撃のみで戦い、アイテムも使う。",
		"攻撃：○　エナジ：△　アイテム：△",
		
		"体力に気をつけろ！２",
		"ＨＰを良くみて、戦い、アイテムも使う。",
		"攻撃：△　エナジ：○　アイテム：△",
		
		"防御に徹せよ！２",
		"攻撃はせず、防御・回復に徹し、アイテムも使う。",
		"攻撃：×　エナジ：○　アイテム：△"
	};

	e_str = new string[]{
		"Onslaught",
		"Holds no bars back with using energi.",
		"Attack: ○　Energi: ◎　Item: ×",
		
		"Balanced Strike",
		"Focuses on a balanced attack and defense.",
		"Attack: ○　Energi: ○　Item: ×",
		
		"Pulverize",
		"Attacks with only physical attacks.",
		"Attack: ◎　Energi: ×　Item: ×",
		
		"Life Watcher",
		"Fights while paying attention to HP.",
		"Attack: △　Energi: ○　Item: ×",
		
		"Defender",
		"Focuses on only recovery and defense.",
		"Attack: ×　Energi: ○　Item: ×",
		
		"Conserve",
		"Fights without using energi.",
		"Attack: ◎　Energi: ×　Item: △",
		
		"Onslaught 2",
		"Holds no bars back with using energi and items.",
		"Attack: ○　Energi: ◎　Item: △",
		
		"Balanced Strike 2",
		"Focuses on a balanced attack and defense w/items.",
		"Attack: ○　Energi: ○　Item: ○",
		
		"Pulverize 2",
		"Attacks with only physical attacks and items.",
		"Attack: ○　Energi: △　Item: △",
		
		"Life Watcher 2",
		"Fights while paying attention to HP; uses items.",
		"Attack: △　Energi: ○　Item: △",
		
		"Defender 2",
		"Focuses on only recovery and defense; uses items.",
		"Attack: ×　Energi: ○　Item: △"
	};

    int chr_num;
    
    menu_title_draw( app, 333, 7);
	
	for (idx = 0; idx < app.player_max+1; idx++)
	{
		window_mode = 0+1;
		uv = 2;
		
		__setColor(app, 0xffffff);
        setShadowColor(app, 0);
        
		if (idx == app.selSys)
		{
			window_mode |= 1<<14;
			uv = 0;

			// With the list focused, the selected row keeps yellow text but loses the highlighted
			// window style.
			if (app.selGrp != 0) window_mode = 0+1;

			__setColor(app, 0xffff00);
		}
		
		draw_win_cur_area( app, 25, 108+idx*100, 280, 90, window_mode, uv, (long)(12 + idx) );
		
		if (idx == 0)
		{
			// 一括設定
			if (japan == true)
				drawString_sub(app, "一括設定", 45, 140+(idx*100), 8);
			else
				drawString_sub(app, "Collective Settings", 45, 140+(idx*100), 8);
		}
		else
		{
			// キャラ文字
			chr_num = app.scr_hensu[269 + idx-1];
			drawString_sub(app, get_chr_name(app, chr_num), 45, 118+(idx*100), 8);

			// Shows the name of the tactic stored for that character.
			if (japan == true)
				drawString_sub(app, str[app.scr_hensu[1013+chr_num]*3], 50, 158+(idx*100), 8);
			else
				drawString_sub(app, e_str[app.scr_hensu[1013+chr_num]*3], 50, 160+(idx*100), 8);
		}
	}
    
	__setColor(app, 0xffffff);
	if (japan == true)
    	_drawString("行動率　高い◎－〇－△低い　×しない", 417, 80);
	else
    	_drawString("Action rate: High ◎-〇-△ Low　×: None", 417, 80);
	
	drag_area_set(0, 335, 58, 590, 600, 0, 50, 5, 1, 590, 90, 0, 100);
	
	// The list draw receives -2 while the left column has focus and -1 while the list does.
	idx = -1;
	if (app.selGrp == 0) 
		idx = -2;
	
	if (japan == true)
		item_list_draw(app, 335, 108, 590, 100, 0, 100, app.have_item_list, str, ref app.itemIdxSta, 5, app.have_item_list_max, 1, app.itemIdx, idx, 0, -1);
	else
		item_list_draw(app, 335, 108, 590, 100, 0, 100, app.have_item_list, e_str, ref app.itemIdxSta, 5, app.have_item_list_max, 1, app.itemIdx, idx, 0, -1);
	
	// While the left column has focus, the list area is covered with a fill of colour 0x7f<<24.
	if (app.selGrp == 0) 
		fillRectRGB(335, 108, 590, 498, 0x7f<<24, 0, 1);
}

/// <summary>
/// Back from the list returns focus to the left column; back from the left column restores the
/// parent menu cursor and closes.
/// </summary>
private void menu_tactics_ret(GameLib app)
{
	if (app.selGrp != 0)
	{
		app.selGrp = 0;
		sel_ctrl_sub_init(app, 0, app.selSys, app.player_max+1, 1, 1);
	}
	else
	{
		// The parent cursor lands on 1 of four entries, or on 0 of three when scr_hensu[20] is
		// below 130.
		app.selSys = 1;

		app.sftKeyChg2 = 0;
		
    	app.sub_cock_draw_cancel_flg = 0;
    	app.selMnu = 4;
    	if (app.scr_hensu[20] < 130)
    	{
			app.selSys--;
    		sel_ctrl_sub_init(app, 1, app.selSys, 3, 1, 1);
		}
		else
			sel_ctrl_sub_init(app, 1, app.selSys, 4, 1, 1);
    	
		kill_menu();
	}
}

/// <summary>
/// Positions the list cursor on the selected row's stored tactic (0 for the collective row) and
/// scrolls the five-row window to show it.
/// </summary>
private void tactics_cur_init(GameLib app)
{
	if (app.selSys == 0)
	{
		app.itemIdx = 0;
	}
	else
	{
		app.itemIdx = app.scr_hensu[1013 + app.scr_hensu[269 + app.selSys-1]];
	}
	
	// Example: itemIdx 7 with itemIdxSta 0 gives itemIdxSta 3, showing entries 3 to 7; an index
	// above the window scrolls up to it.
	if (app.itemIdx >= app.itemIdxSta+5)
		app.itemIdxSta = app.itemIdx-5+1;
	else
	if (app.itemIdx < app.itemIdxSta)
		app.itemIdxSta = app.itemIdx;

	drag_button_init(0, 1, 524, 100, app.have_item_list_max, 5, 1, app.itemIdxSta);
}


/// <summary>
/// Runs in two passes keyed by show_chr_sel: the first sets up character selection and registers no
/// menu, the second opens the equip screen for the chosen character.
/// </summary>
private void menu_soubi_init(GameLib app)
{
	if (app.show_chr_sel == 0)
	{
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.show_chr_sel = 1;
		app.mnuFlg &= ~16;
		
		int cnt, idx, set;
		
		// パーティーで装備品が付けられるキャラ選択枝
		int show_chr_sel_max;
		if (app.player_max <= 2)
		{
			sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max+1, 1, 1);
			show_chr_sel_max = app.player_max+1;
		}
		else 
		{
			sel_ctrl_sub_init(app, 1, app.show_chr, app.player_max, 1, 1);
			show_chr_sel_max = app.player_max;
		}
		
		int show_chr_num = 0;
		// A row is flagged in sel_window_enable_tbl only when its character has nothing in any of
		// the four slots and no candidate item in any of the three lists.
		for (idx = 0; idx < show_chr_sel_max; idx++)
		{
			app.sel_window_enable_tbl[idx] = 0;
			// With two or fewer players, row 0 is the extra entry; it stays unflagged and
			// show_chr_num is not advanced, so row n maps to party slot n-1.
			if (app.player_max <= 2 && idx == 0)
				continue;

			// 装備位置01
			for (set = 0; set < 4; set++)
			{
				// Any slot not equal to -1 means something is equipped, so the character is left
				// enabled.
				if (app.scr_hensu[soubi_idx_tbl[set] + app.scr_hensu[269 + show_chr_num]] != -1)
					break;
			}

			if (set < 4)
			{
				show_chr_num++;
				continue;
			}
			
			// アイテムミの存在チェック
			cnt = -1;
			// soubi_list_set overwrites have_item_list and its count; the equip pass below
			// rebuilds the list for slot 0.
			for (set = 0; set < 3; set++)
			{
				soubi_list_set(app, app.scr_hensu[269 + show_chr_num], set);
				if (app.have_item_list_max != 0)
				{
					cnt = set;
					break;
				}
			}

			if (cnt >= 0)
			{
				show_chr_num++;
				continue;
			}
			
			// 無いと分かったので
			// 文字表示用データ作成
			
			app.sel_window_enable_tbl[idx] = 1;

			show_chr_num++;
		}
	}
	else
	{
		// Undoes the extra leading entry so show_chr becomes a party slot again.
		if (app.player_max <= 2)
			app.show_chr--;

		app.show_equ_sel = 0;
		app.selEqu = 0;
		app.selAsk = 0;
		
		app.genCnt = 0;

		// The equip screen starts with six entries in the slot selection.
		sel_ctrl_sub_init(app, 2, app.selEqu, 6, 2, 1);
		
		int chr_num = app.scr_hensu[269 + app.show_chr];
		
    	app.sub_cock_draw_cancel_flg = 1;
    	
		menu_stat_img_set(app, chr_num);
		
		if (japan == true)
			app.menu_title = "装備";
		else
			app.menu_title = "Equip";
		
		app.itemIdx = 0;
		app.itemIdxSta = 0;

		// Lists candidates for the first slot and sizes the drag buttons for four visible rows 88
		// pixels apart.
		soubi_list_set(app, app.scr_hensu[269 + app.show_chr], app.selEqu);
		drag_button_init(0, 1, 376, 88, app.have_item_list_max, 4, 1, app.itemIdxSta);
		
		add_menu( new Delegate(menu_soubi_ctrl), new Delegate(menu_soubi_draw), new Delegate(menu_soubi_ret));
	}
}
}
