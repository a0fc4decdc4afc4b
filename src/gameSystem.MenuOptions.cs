public partial class gameSystem
{
	// Option screen rows, top to bottom: { opt_dat_str row, sys_save index that keeps the choice }.
	// -1 marks a row that runs a command. Rows 0..2 of opt_dat_str are the volumes, 0..100 in tens.
	private static short[][] opt_menu_tbl = {
		new short[]{ 0, 2 }, new short[]{ 1, KEY_DIR_14 }, new short[]{ 2, KEY_DIR_15 }, new short[]{ 3, -1 },
		new short[]{ 4, KEY_DIR_16 }, new short[]{ 5, -1 }, new short[]{ 18, -1 }, new short[]{ 11, KEY_DIR_13 },
		new short[]{ 20, KEY_SENSOR_INIT }, new short[]{ 21, 61 }, new short[]{ 13, KEY_DIR_10 }, new short[]{ 14, KEY_DIR_SC_DN },
		new short[]{ 19, KEY_DIR_ANA_ALL4 }, new short[]{ 25, 64 }, new short[]{ 26, 65 }, new short[]{ 12, KEY_DIR_31 },
		new short[]{ 24, 63 }, new short[]{ 8, 3 }, new short[]{ 17, KEY_DIR_SHARP }, new short[]{ 28, -1 }
	};
	private static string[] opt_name_str = {
		"ＢＧＭ音量", "効果音音量", "ボイス音量", "音量", "操作方法", "操作パッド", "メニュー位置", "難易度",
		"エンカウント", "エンカウント表示", "戦闘エフェクト", "戦闘ショートカット", "戦闘メニュー位置", "戦闘メニュー",
		"ブースト", "動作", "ウィンドウ", "振動", "データ送信", "iCade"
	};
	private static string[] e_opt_name_str = {
		"BGM Volume", "SE Volume", "Voice Volume", "Volume", "Controls", "D-Pad", "Menu Placement", "Difficulty",
		"Encounters", "Encounter Display", "Battle Effects", "Battle Shortcut", "Battle Menu Side", "Battle Menu",
		"Boost", "Performance", "Windows", "Vibration", "Usage Data", "iCade"
	};

	/// <summary>
	/// A message box closed by select or a tap anywhere (key KEY_DIR_1, which paint_sub tests).
	/// Called with the text it opens; its lines are sstr1, then diaSubStr and dia_sub_str[] when
	/// set. While dialogFlg is set, paint_sub calls it with "rewrite" every frame to draw it.
	/// </summary>
	private void dialog(GameLib app, string sstr1)
	{
		if (sstr1 != "rewrite")
		{
			System.Collections.Generic.List<string> line = new System.Collections.Generic.List<string>();
			line.Add(sstr1);
			if (!string.IsNullOrEmpty(app.diaSubStr))
			{
				line.Add(app.diaSubStr);
			}
			foreach (string s in app.dia_sub_str)
			{
				if (!string.IsNullOrEmpty(s))
				{
					line.Add(s);
				}
			}
			app.memo_dialog_str = line.ToArray();
			// Callers set dialogFlg to 2 first, or leave it to this call. The soft keys go blank;
			// closing asks for sftKeyNum/sftKeyNum2 again.
			if (app.dialogFlg == 0)
			{
				app.dialogFlg = 1;
			}
			app.diaTim = 0;
			_setSoftLabel(app, 0, "");
			_setSoftLabel(app, 1, "");
			return;
		}
		int n = app.memo_dialog_str.Length;
		fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
		window_draw(app, KEY_DIR_ANA_ALL, 205, 860, 230, 1, 6, 100);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		for (int i = 0; i < n; i++)
		{
			drawString_sub(app, app.memo_dialog_str[i], 480, 307 - (n - 1) * KEY_DIR_18 / 2 + i * KEY_DIR_18, 9);
		}
		// sysTim stands still during a dialog, so the cursor bobs on diaTim.
		draw_ptn(app, 94, 860, 355 + app.diaTim / 4 % 5);
		sys_key_req(KEY_DIR_1, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
		app.diaTim++;
		app.dialog_disp_flg = 1;
	}

	/// <summary>
	/// A choice list of max entries with sel on entry sel, one row wide for vec 2, wrapping at the
	/// ends.
	/// </summary>
	private void sel_ctrl_init(GameLib app, int vec, int sel, int max)
	{
		sel_ctrl_sub_init(app, vec, sel, max, max, 1);
	}

	/// <summary>
	/// vec 0 moves with up/down (1/8), vec 1 with left/right (128/64), vec 2 is a grid xlen entries
	/// wide that takes both. loop 1 wraps at the ends, 0 stops there.
	/// </summary>
	private void sel_ctrl_sub_init(GameLib app, int vec, int sel, int max, int xlen, int loop)
	{
		app.selVec = vec;
		app.selNum = sel;
		app.selMax = max;
		app.selXlen = xlen;
		app.selLoopMode = loop;
	}

	/// <summary>
	/// Moves the list cursor on this frame's repeating keys (joyCnt), with the cursor sound, and
	/// returns the entry it is on. Confirm and cancel are the callers' tests of joyTrg.
	/// </summary>
	private int sel_ctrl(GameLib app)
	{
		int add = 0;
		int n;
		if (app.selVec != 1 && (app.joyCnt & 1L) != 0L)
		{
			add = (app.selVec == 0) ? -1 : -app.selXlen;
		}
		else if (app.selVec != 1 && (app.joyCnt & 8L) != 0L)
		{
			add = (app.selVec == 0) ? 1 : app.selXlen;
		}
		else if (app.selVec != 0 && (app.joyCnt & 128L) != 0L)
		{
			add = -1;
		}
		else if (app.selVec != 0 && (app.joyCnt & 64L) != 0L)
		{
			add = 1;
		}
		if (add == 0)
		{
			return app.selNum;
		}
		n = app.selNum + add;
		if (n < 0 || n >= app.selMax)
		{
			// A step of one goes round the list; a grid row step wraps within its column.
			if (app.selLoopMode == 0)
			{
				n = app.selNum;
			}
			else if (add == 1 || add == -1)
			{
				n = (n + app.selMax) % app.selMax;
			}
			else if (add < 0)
			{
				n = app.selNum + (app.selMax - 1 - app.selNum) / app.selXlen * app.selXlen;
			}
			else
			{
				n = app.selNum % app.selXlen;
			}
		}
		if (n != app.selNum)
		{
			snd_req_sub(app, KEY_DIR_3, 1);
			app.selNum = n;
		}
		return app.selNum;
	}

	/// <summary>
	/// joyCnt gets the keys of joy that act this frame: a key acts when it goes down and, while the
	/// same keys stay held, again after 8 frames and then every 4 (the repeat of dim_key_move_ctrl).
	/// joy_mem keeps last frame's joy and joyCnt_cnt counts the hold.
	/// </summary>
	private void key_proc(GameLib app)
	{
		if (app.joy != app.joy_mem)
		{
			app.joyCnt = app.joy & ~app.joy_mem;
			app.joyCnt_cnt = 0;
		}
		else
		{
			app.joyCnt = 0L;
			if (app.joy != 0L && ++app.joyCnt_cnt >= 8)
			{
				app.joyCnt = app.joy;
				app.joyCnt_cnt = 4;
			}
		}
		app.joy_mem = app.joy;
	}

	/// <summary>
	/// Nonzero while a screen effect runs, whose keys nobody reads: paint_sub then blanks both soft
	/// keys. The labels asked for meanwhile wait in bk_sftKeyChg/bk_sftKeyChg2 (-1: none waiting)
	/// and are asked for again once the effect is over.
	/// </summary>
	private int soft_all_chg_chk(GameLib app)
	{
		if (app.efe_draw_flg != 0 && (app.efe_draw_flg & 128) == 0)
		{
			if (app.bk_sftKeyChg == -1)
			{
				app.bk_sftKeyChg = app.sftKeyNum;
				app.bk_sftKeyChg2 = app.sftKeyNum2;
			}
			if (app.sftKeyChg != -1)
			{
				app.bk_sftKeyChg = app.sftKeyChg;
				app.sftKeyChg = -1;
			}
			if (app.sftKeyChg2 != -1)
			{
				app.bk_sftKeyChg2 = app.sftKeyChg2;
				app.sftKeyChg2 = -1;
			}
			return 1;
		}
		if (app.bk_sftKeyChg != -1)
		{
			app.sftKeyChg = app.bk_sftKeyChg;
			app.sftKeyChg2 = app.bk_sftKeyChg2;
			app.sftKeyNum = app.sftKeyNum2 = -1;
			app.bk_sftKeyChg = app.bk_sftKeyChg2 = -1;
		}
		return 0;
	}

	/// <summary>
	/// The seven playable characters are named by ply_name_tbl, everyone else by the name tables.
	/// </summary>
	private string get_chr_name(GameLib app, int ply_no)
	{
		if (ply_no < 7)
		{
			return app.ply_name_tbl[ply_no];
		}
		return japan ? chr_name_tbl[ply_no] : e_chr_name_tbl[ply_no];
	}

	/// <summary>
	/// Replaces each name code %nIL% (one digit each, as scr_go reads it in messages) by name I
	/// cut to L characters, or by the arena team name for I of 8 and up.
	/// </summary>
	private string get_pname_chg(GameLib app, string str)
	{
		int i;
		while ((i = str.IndexOf("%n")) >= 0 && i + 4 < str.Length)
		{
			int ch = str[i + 2] - '0';
			string name;
			if (ch < 8)
			{
				name = app.ply_name_tbl[ch];
				name = name.Substring(0, System.Math.Min(str[i + 3] - '0', name.Length));
			}
			else
			{
				int grp = app.scr_hensu[KEY_DIR_6] * 4 * 3 + app.scr_hensu[KEY_DIR_7] * 4 + app.scr_hensu[KEY_DIR_SHARP];
				name = japan ? tougijyou_emy_grp_name[grp] : e_tougijyou_emy_grp_name[grp];
			}
			str = str.Substring(0, i) + name + str.Substring(i + 5);
		}
		return str;
	}

	/// <summary>
	/// Quest descriptions carry the same name codes as quest names.
	/// </summary>
	private string get_quest_setumei_chg(GameLib app, string str)
	{
		return get_pname_chg(app, str);
	}

	/// <summary>
	/// Name of the enemy in battle slot i (i from btl_ply_max on).
	/// </summary>
	private string emy_name_get(GameLib app, int i)
	{
		System.Text.StringBuilder name = new System.Text.StringBuilder();
		one_btl_mon_name_get(app, app.btl_emy_no[i - app.btl_ply_max], name);
		return name.ToString();
	}

	/// <summary>
	/// The option list. From the title it runs as phase KEY_DIR_7 (sub_menu_flg 0), in the game as
	/// a menu over the system menu. The settings are saved when it is left.
	/// </summary>
	private void menu_option_init(GameLib app)
	{
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.selGrp = 4;
		app.sub_menu_flg = 0;
		app.bk_selNum = app.selNum;
		app.bk_selVec = app.selVec;
		app.bk_selMax = app.selMax;
		app.bk_selXlen = app.selXlen;
		app.bk_selLoopMode = app.selLoopMode;
		sel_ctrl_init(app, 0, app.selOpt, opt_row_max(app));
		analytics_option_change_chk_start(app);
		app.menu_title = japan ? "オプション" : "Option";
		if (app.title_jump == 0)
		{
			add_menu(new Delegate(menu_option_ctrl), new Delegate(menu_option_draw), new Delegate(menu_option_ret));
			app.sub_cock_draw_cancel_flg = 1;
		}
		else
		{
			app.gamPha = KEY_DIR_7;
		}
	}

	/// <summary>
	/// Up/down pick a row (selOpt; selOptSta is the first of the 7 rows shown), left/right step its
	/// value, select steps it forward or runs the row's command. A tap on a row picks it, and a tap
	/// on the picked row (or any tap in touch mode) acts like select. The arrows page the list.
	/// </summary>
	private void menu_option_ctrl(GameLib app)
	{
		int n;
		int act = 0;
		int max = opt_row_max(app);
		if (app.menu_act_time == 0 && app.title_menu_end_flg == 0 && (app.selGrp != 0 || app.title_jump != 0))
		{
			if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & 0x7f000L) != 0L)
			{
				n = app.selOptSta + get_sc_key_idx(app.joyTrg & 0x7f000L);
				if (n == app.selOpt || touch_mode != 0)
				{
					act = 1;
				}
				else
				{
					snd_req_sub(app, KEY_DIR_3, 1);
				}
				app.selOpt = n;
				sel_ctrl_init(app, 0, n, max);
			}
			else if ((app.joyTrg & (_KEY_DIR_SC_UP | _KEY_DIR_SC_DN)) != 0L)
			{
				snd_req_sub(app, KEY_DIR_3, 1);
				app.selOptSta += ((app.joyTrg & _KEY_DIR_SC_UP) != 0L) ? -7 : 7;
				app.selOptSta = System.Math.Max(0, System.Math.Min(app.selOptSta, max - 7));
				app.selOpt = app.selOptSta;
				sel_ctrl_init(app, 0, app.selOpt, max);
			}
			else if ((app.joyTrg & _KEY_DIR_SELECT) != 0L)
			{
				act = 1;
			}
			else if ((app.joyCnt & 192L) != 0L && opt_menu_tbl[app.selOpt][1] >= 0)
			{
				snd_req_sub(app, KEY_DIR_3, 1);
				opt_val_chg(app, app.selOpt, ((app.joyCnt & 64L) != 0L) ? 1 : -1);
			}
			else
			{
				app.selOpt = sel_ctrl(app);
			}
			if (act != 0)
			{
				snd_req_sub(app, KEY_DIR_4, 1);
				n = opt_menu_tbl[app.selOpt][0];
				if (opt_menu_tbl[app.selOpt][1] >= 0)
				{
					opt_val_chg(app, app.selOpt, 1);
				}
				else if (n == 3)
				{
					// The volumes the first start gives.
					app.sys_save[2] = KEY_DIR_ANA_ALL;
					app.sys_save[KEY_DIR_14] = KEY_DIR_ANA_ALL;
					app.sys_save[KEY_DIR_15] = 75;
					snd_vol_chg(app);
				}
				else if (n == 5)
				{
					// The pad screen (menu_setting_*) starts from the pad's current offset.
					app.selAsk = 0;
					app.genFlg = 0;
					app.selItm = 0;
					app.selUse = 0;
					app.selEqu = shared_data.key_disp_ofs[0].ofsX;
					app.genCnt = shared_data.key_disp_ofs[0].ofsY;
					app.menu_title = japan ? "操作パッド" : "D-Pad";
					if (app.title_jump != 0)
					{
						app.sub_menu_flg = 1;
					}
					else
					{
						add_menu(new Delegate(menu_setting_ctrl), new Delegate(menu_setting_draw), new Delegate(menu_setting_ret));
					}
				}
				else if (n == 28)
				{
					// The iCade key config returns to the title's options (phase KEY_DIR_5), so only
					// from there does it open.
					if (app.title_jump != 0)
					{
						app.gamPha = 58;
					}
				}
				else
				{
					menu_pos_setting_init(app);
				}
			}
			if (app.selOpt < app.selOptSta)
			{
				app.selOptSta = app.selOpt;
			}
			else if (app.selOpt >= app.selOptSta + 7)
			{
				app.selOptSta = app.selOpt - 6;
			}
		}
		// From the title, back takes two calls as on the load screen: the first sets
		// title_menu_end_flg, the next saves and returns to the title.
		if (app.title_jump != 0 && app.menu_act_time == 0)
		{
			if (app.title_menu_end_flg != 0)
			{
				data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
				analytics_option_change_chk_exec(app);
				app.gamPha = app.bk_gamPha;
				bgm_req(app, app.bk_bgm);
				app.sftKeyChg = 3;
				app.sftKeyChg2 = 7;
				app.not_flip_cnt = 1;
				sel_ctrl_sub_init(app, 1, app.selSys, 5, 1, 1);
				app.title_jump = 0;
				app.title_menu_end_flg = 0;
			}
			else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0L)
			{
				snd_req_sub(app, KEY_DIR_5, 1);
				app.title_menu_end_flg = 1;
				app.sftKeyChg = 0;
			}
		}
	}

	/// <summary>
	/// Rows the option list shows: the iCade row (the last) only in the title's options.
	/// </summary>
	private static int opt_row_max(GameLib app)
	{
		return opt_menu_tbl.Length - ((app.title_jump != 0) ? 0 : 1);
	}

	/// <summary>
	/// Steps the value of option row by add, going round: a volume by 10 in 0..100, a choice through
	/// its opt_dat_str entries. Volumes apply at once; difficulty also sets scr_flg[140].
	/// </summary>
	private void opt_val_chg(GameLib app, int row, int add)
	{
		int idx = opt_menu_tbl[row][1];
		int n;
		if (opt_menu_tbl[row][0] < 3)
		{
			n = (app.sys_save[idx] / 10 + add + 11) % 11 * 10;
		}
		else
		{
			int cnt = opt_dat_str[opt_menu_tbl[row][0]].Length;
			n = (app.sys_save[idx] + add + cnt) % cnt;
		}
		app.sys_save[idx] = (sbyte)n;
		if (idx == KEY_DIR_13)
		{
			app.scr_flg[140] = (sbyte)n;
			analytics_gameLV_change(app, n, 0, 0);
		}
		else if (idx == KEY_DIR_SHARP)
		{
			analytics_setting(app);
		}
		snd_vol_chg(app);
	}

	private void menu_option_draw(GameLib app)
	{
		int i, row, y, num, pt;
		string val;
		snd_on_off_chk(app);
		menu_title_draw(app, 333, 7);
		window_draw(app, KEY_DIR_12, 130, 916, 412, USER_KEY_BUTTON_MAX, 11, 100);
		for (i = 0; i < 7 && app.selOptSta + i < opt_row_max(app); i++)
		{
			row = app.selOptSta + i;
			y = 136 + i * 58;
			num = 1;
			pt = 2;
			__setColor(app, 0xffffff);
			setShadowColor(app, 0);
			if (row == app.selOpt && app.sys_save[KEY_DIR_19] != 0)
			{
				num = 0x4001;
				pt = 0;
				__setColor(app, 0xffff00);
			}
			draw_win_cur_area(app, 40, y, 820, 52, num, pt, KEY_DIR_0 + i);
			drawString_sub(app, japan ? opt_name_str[row] : e_opt_name_str[row], 64, y + 13, 8);
			if (opt_menu_tbl[row][0] < 3)
			{
				val = app.sys_save[opt_menu_tbl[row][1]] + "%";
			}
			else
			{
				string[] str = japan ? opt_dat_str[opt_menu_tbl[row][0]] : e_opt_dat_str[opt_menu_tbl[row][0]];
				val = str[(opt_menu_tbl[row][1] < 0) ? 0 : app.sys_save[opt_menu_tbl[row][1]]];
			}
			drawString_sub(app, val, 620, y + 13, 9);
		}
		__setColor(app, 0xffffff);
		if (app.selOptSta > 0)
		{
			drawString_sub(app, "▲", 900, 150, 9);
			sys_key_req(KEY_DIR_SC_UP, 870, 136, 60, 120, 1, 2);
		}
		if (app.selOptSta + 7 < opt_row_max(app))
		{
			drawString_sub(app, "▼", 900, 500, 9);
			sys_key_req(KEY_DIR_SC_DN, 870, 420, 60, 120, 1, 2);
		}
	}

	/// <summary>
	/// Back from the game's option menu: saves the settings and returns to the system menu.
	/// </summary>
	private void menu_option_ret(GameLib app)
	{
		data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
		analytics_option_change_chk_exec(app);
		app.selNum = app.bk_selNum;
		app.selVec = app.bk_selVec;
		app.selMax = app.bk_selMax;
		app.selXlen = app.bk_selXlen;
		app.selLoopMode = app.bk_selLoopMode;
		app.sub_cock_draw_cancel_flg = 0;
		app.menu_title = japan ? "MENU" : "Menu";
		app.selMnu = 5;
		kill_menu();
	}

	/// <summary>
	/// Keeps the BGM in line with the sound settings: switched off (BGM volume 0 or all muted) it
	/// stops, and sound_all_stop_flg remembers that; switched on again it plays the track last asked
	/// for. Music a script stopped stays stopped.
	/// </summary>
	private void snd_on_off_chk(GameLib app)
	{
		if (app.sys_save[2] == 0 || app.sys_save[KEY_DIR_8] != 0)
		{
			if (shared_data.sound_all_stop_flg == 0)
			{
				snd_stop(app, 0);
				shared_data.sound_all_stop_flg = 1;
			}
		}
		else if (shared_data.sound_all_stop_flg != 0)
		{
			shared_data.sound_all_stop_flg = 0;
			if (shared_data.bgm_no >= 0)
			{
				bgm_req(app, shared_data.bgm_no);
			}
		}
	}

	/// <summary>
	/// Direction from (srcX, srcY) to (dstX, dstY) in degrees 0..359 with y flipped, as chr_spd_set
	/// turns it back into speeds: 0 right, 90 up, 180 left, 270 down.
	/// </summary>
	private short sub_deg_get(GameLib app, int srcX, int srcY, short dstX, short dstY)
	{
		int deg = (int)(System.Math.Atan2(srcY - dstY, dstX - srcX) * 180.0 / System.Math.PI);
		return (short)((deg + 360) % 360);
	}

	private int sub_dis_get(GameLib app, int x1, int y1, int x2, int y2)
	{
		return get_distance(x1, y1, x2, y2);
	}

	/// <summary>
	/// The cheap distance: the sum of the two axis distances.
	/// </summary>
	private int sub_dis_get_light(GameLib app, int x1, int y1, int x2, int y2)
	{
		return sub_dis_get2(app, x1, y1, x2, y2);
	}

	/// <summary>
	/// Ends a message page's drawing: its msgFlg layers leave cptDrw and the portraits go, unless
	/// the page asked to keep them (bup_not_clr).
	/// </summary>
	private void cptDraw_clr(GameLib app, bool bup_not_clr)
	{
		if (bup_not_clr)
		{
			app.cptDrw &= ~(app.msgFlg & ~SYS_KEY_BUTTON_OFF);
		}
		else
		{
			app.cptDrw &= ~app.msgFlg;
			bup_set(app, 0, 3);
		}
	}

	/// <summary>
	/// The loading gauge paint shows while draw_gage_flg is set: len 0..360 of a 360-wide bar.
	/// </summary>
	private void draw_gage(GameLib app, short len)
	{
		__setColor(app, 0);
		_fillRect(0, 0, 960, 640);
		__setColor(app, 0xffffff);
		_drawRect(299, 309, 362, 22);
		_fillRect(300, 310, len, 20);
	}

	/// <summary>
	/// Stands in for a number that is not set: keta dashes laid out right to left like the digits
	/// of draw_kazu_str_sub with the same mode, type and step.
	/// </summary>
	private void minus_draw_str(GameLib app, int psX, int psY, int keta, int mode, int type, int ofs)
	{
		for (int i = 0; i < keta; i++)
		{
			drawString_sub(app, (mode == 0) ? "-" : "－", psX, psY, type);
			psX -= ofs;
		}
	}

	/// <summary>
	/// Rows of the spoils window: one item name a row.
	/// </summary>
	private int get_item_draw_height(GameLib app)
	{
		return app.get_item_cnt;
	}
}
