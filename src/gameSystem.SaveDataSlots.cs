public partial class gameSystem
{
	// Achievements earned by counters: { scr_hensu index, its width in shorts (2 sint, 3 slong),
	// value to reach, trophy bit }.
	private static int[][] trophy_data_tbl = {
		new int[]{ 1079, 3, 100000000, 9 },		// most damage in one battle
		new int[]{ 1005, 2, 1000000, 10 },		// gold spent
		new int[]{ 1097, 2, 10000, 11 },		// steps walked
		new int[]{ 1099, 2, 500, 12 },			// battles fought
		new int[]{ 1101, 2, 100, 13 }			// treasure found
	};

	/// <summary>
	/// Records are the files mem_path + "savedataN" (setRecord/getRecord). The system record 0 must
	/// be writable before anything is read: a first start gets a blank one, which the next boot step
	/// reads as a fresh install.
	/// </summary>
	private void _initRecordStore(GameLib app)
	{
		if (!System.IO.File.Exists(mem_path + "savedata0") && setRecord(app, 0, new sbyte[SYS_KEY_BUTTON_ON], SYS_KEY_BUTTON_ON) < 0)
		{
			shared_data.err_code = 1;						// ストレージの容量がありません。
		}
	}

	/// <summary>
	/// Reads at most len bytes of record idx into data. Returns the bytes read, or -1 with data
	/// untouched when there is no record.
	/// </summary>
	private int data_idx_load(GameLib app, sbyte[] data, int idx, int len)
	{
		return getRecord(app, idx, data, len);
	}

	/// <summary>
	/// Writes len bytes of data from ofs as record idx. Returns len, or -1 when it could not write.
	/// </summary>
	private int data_idx_save(GameLib app, sbyte[] data, int idx, int ofs, int len)
	{
		sbyte[] buf = new sbyte[len];
		data_move_byte2byte(buf, data, 0, ofs, len);
		return setRecord(app, idx, buf, len);
	}

	/// <summary>
	/// Reads len bytes of record idx into data as shorts, low byte first.
	/// </summary>
	private void data_idx_load_short(GameLib app, short[] data, int idx, int len)
	{
		sbyte[] buf = new sbyte[len];
		int n = getRecord(app, idx, buf, len);
		if (n > 0)
		{
			data_move_byte2short(data, buf, 0, 0, n / 2);
		}
	}

	/// <summary>
	/// Writes num shorts of data from ofs as record idx, low byte first.
	/// </summary>
	private void data_idx_save_short(GameLib app, short[] data, int idx, int ofs, int num)
	{
		sbyte[] buf = new sbyte[num * 2];
		data_move_short2byte(buf, data, 0, ofs, num);
		setRecord(app, idx, buf, buf.Length);
	}

	/// <summary>
	/// Slot headers and page titles of the save and load screens, read from the slot records:
	/// savedata2..4 are data 1..3, savedata7 (game_save's save_no 4) the clear data on page 3.
	/// sav_tmp_dat[slot]: [0] 1 when the slot holds a game, [1] clear data (scr_hensu[90], set by
	/// the clear-save staging), [2] hours, [3] minutes &lt;&lt; 8 | seconds, [4] quest, [6]/[7] gold low/high,
	/// and for party slot i: [8+i] character (-1 none), [16+i] level, [24+i]/[89+i] HP, [32+i] EP,
	/// [40+i] status, [48+i]/[97+i] max HP, [56+i] max EP, as ply_stat_one_draw mode 10 reads them.
	/// </summary>
	private void save_item_make(GameLib app)
	{
		int[] file = { 2, 3, 4, 7 };
		sbyte[] buf = new sbyte[2000 + 3000 * 2];
		short[] h = new short[3000];
		for (int s = 0; s < 4; s++)
		{
			short[] d = app.sav_tmp_dat[s];
			System.Array.Clear(d, 0, d.Length);
			if (data_idx_load(app, buf, file[s], buf.Length) > 0)
			{
				data_move_byte2short(h, buf, 0, 2000, 3000);
				d[0] = 1;
				d[1] = h[90];
				d[2] = h[284];
				d[3] = (short)(h[285] / 60 << 8 | h[285] % 60);
				d[4] = h[765];
				d[6] = h[308];
				d[7] = h[309];
				for (int i = 0; i < 6; i++)
				{
					int c = d[8 + i] = h[269 + i];
					if (c < 0)
					{
						continue;
					}
					int hp_max = System.Math.Min(99999, sint_get2(app, h, 402 + c, 1123 + c) + sint_get2(app, h, 546 + c, 1131 + c) + sint_get2(app, h, 722 + c, 1139 + c));
					d[16 + i] = h[738 + c];
					d[24 + i] = h[394 + c];
					d[89 + i] = h[1115 + c];
					d[32 + i] = h[410 + c];
					d[40 + i] = h[864 + c];
					d[48 + i] = (short)hp_max;
					d[97 + i] = (short)(hp_max >> 16);
					d[56 + i] = (short)(h[418 + c] + h[554 + c] + h[730 + c]);
				}
			}
			string title;
			if (s == 3)
			{
				title = japan ? "クリアデータ" : "Clear Data";
			}
			else
			{
				title = japan ? "データ．" + num_str_large[s + 1] : "File " + (s + 1);
			}
			app.menu_one_page_data[s] = ((d[1] != 0) ? "◆" : "") + title;
		}
	}

	/// <summary>
	/// The page of slot idx is a tap key, KEY_DIR_4 + page, which menu_proc reads; a filled slot
	/// shows its party as status panels along the bottom. Mode 10 of ply_stat_one_draw reads the
	/// slot at menu_csr, so menu_csr points at the page being drawn meanwhile.
	/// </summary>
	private void save_item_draw(GameLib app, int idx, int x, int y, int page)
	{
		int keep = app.menu_csr;
		sys_key_req(KEY_DIR_4 + page, x - 468, y, 916, 412, 1, 2);
		if (app.sav_tmp_dat[idx][0] == 0)
		{
			return;
		}
		app.menu_csr = idx;
		for (int i = 0; i < 4; i++)
		{
			if (app.sav_tmp_dat[idx][8 + i] >= 0)
			{
				app.save_item_chr_idx = (short)i;
				ply_stat_one_draw(app, x - 420 + i * 210, y + 300, app.sav_tmp_dat[idx][8 + i], 10, 0);
			}
		}
		app.menu_csr = keep;
	}

	/// <summary>
	/// After game_load: the map load (phase 11) takes over, and continue_flg puts the player back at
	/// the saved place (scr_hensu[294..297], [1110]). mem_set: game_load has filled the mirror
	/// arrays already (quick save); otherwise they take the loaded game here, as after a save.
	/// </summary>
	private void load_set(GameLib app, bool mem_set)
	{
		int i;
		if (!mem_set)
		{
			for (i = 0; i < 2000; i++)
			{
				app.mem_flg[i] = app.scr_flg[i];
			}
			for (i = 0; i < 3000; i++)
			{
				app.mem_hensu[i] = app.scr_hensu[i];
			}
		}
		app.continue_flg = 1;
		app.title_jump = 0;
		app.fldNum = -1;
		app.map_name_idx = app.scr_hensu[260];
		app.map_name_cancel = 0;
		app.battle_flg = false;
		app.image_ptn[1] = get_ply_ptn(app, app.scr_hensu[269]);
		app.startGameTime = currentTimeMillis();
		app.suspendTime = 0;
		msg_rireki_init(app);
		app.gamPha = 11;
	}

	/// <summary>
	/// A new game: everything cleared, Dion alone on field 1 place 0 (the scenario's start) with
	/// 500 gold. The four party characters get their level 1 stats and their orb (Dion fighter,
	/// Chiffon healer, Elize mage, Faulkner knight) with its first skill learned.
	/// </summary>
	private void game_data_init(GameLib app)
	{
		int i, c;
		for (i = 0; i < 2000; i++)
		{
			app.mem_flg[i] = app.scr_flg[i] = 0;
		}
		for (i = 0; i < 3000; i++)
		{
			app.mem_hensu[i] = app.scr_hensu[i] = 0;
		}
		// As on a load, the bought items and the licence state come from the system.
		get_kakin_event_flg(app);
		app.scr_flg[30 - 1] = (sbyte)((shared_data.crack_flg != 0) ? 1 : 0);
		if (shared_data.crack_flg != 0)
		{
			app.scr_flg[185] = 2;
		}
		else if (app.sys_save[32] != 0)
		{
			app.scr_flg[185] = 1;
		}
		app.scr_hensu[299] = 1;
		app.scr_hensu[300] = 0;
		app.scr_hensu[260] = 1;
		for (i = 0; i < 6; i++)
		{
			app.scr_hensu[269 + i] = (short)((i == 0) ? 0 : -1);
		}
		sint_set(app, app.scr_hensu, 308, 500);
		for (c = 0; c < 8; c++)
		{
			for (i = 0; i < 4; i++)
			{
				app.scr_hensu[soubi_idx_tbl[i] + c] = -1;
			}
			app.scr_hensu[873 + c * 3] = app.scr_hensu[874 + c * 3] = -1;
		}
		for (c = 0; c < 4; c++)
		{
			item_soubi(app, 2, -1, c, 190 + c, 0);
			sint_bit_set(app, app.scr_hensu, 602 + c * KEY_DIR_3, KEY_DIR_3, app.scr_hensu[873 + c * 3] * 16 + 1, 1);
			lvup_dat_set(app, c, 2);
		}
		app.continue_flg = 0;
		app.worpFlg = 0;
	}

	/// <summary>
	/// The clear save stores what the ending script's CLRSAV command staged in the mirror arrays
	/// (party healed, placed at 6000,3780, scr_hensu[90] = 1), so it becomes the game game_save
	/// writes.
	/// </summary>
	private void clear_save_make(GameLib app)
	{
		int i;
		for (i = 0; i < 2000; i++)
		{
			app.scr_flg[i] = app.mem_flg[i];
		}
		for (i = 0; i < 3000; i++)
		{
			app.scr_hensu[i] = app.mem_hensu[i];
		}
	}

	/// <summary>
	/// Awards the trophies of trophy_data_tbl whose counter scr_hensu[idx] has reached its value;
	/// idx -1 checks them all (after a load).
	/// </summary>
	private void trophy_data_chk(GameLib app, int idx)
	{
		foreach (int[] t in trophy_data_tbl)
		{
			if (idx == -1 || idx == t[0])
			{
				long v = (t[1] == 3) ? slong_get(app, app.scr_hensu, t[0]) : sint_get(app, app.scr_hensu, t[0]);
				if (v >= t[2])
				{
					scr_trophy_set(app, 0, t[3]);
				}
			}
		}
	}
}
