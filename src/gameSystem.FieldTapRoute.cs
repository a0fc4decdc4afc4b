public partial class gameSystem
{
	// The tap route of GSYS: its turning points in pixels, walked from route_idx, and the cell the next
	// search starts from (next_map_old_set; -1 is the player's own position).
	private int[] route_x = new int[256];
	private int[] route_y = new int[256];
	private int route_cnt;
	private int route_idx;
	private int route_sx = -1;
	private int route_sy = -1;
	// Mini-map marks of the map mapNum: x, y, w, h in pixels and kind (1 character or warp, 2 warp to
	// another map, 3 closed chest).
	private int[][] mini_map_point = new int[300][];
	private int mini_map_point_cnt;
	private int mini_map_point_map = -1;

	/// <summary>
	/// The end of a message page. The page goes into the history and is cleared; typing then goes on
	/// at scr_msg_idx, or the script resumes when the message is over (scr_msg_idx -1), after a %t warp
	/// is applied. Mode 1 (a key, or a skip) also closes the window; in mode 0 the caller does.
	/// </summary>
	private void next_msg_set(GameLib app, int mode)
	{
		for (int i = 0; i < 4; i++) {
			app.save_now_scr_msg[i] = app.now_scr_msg[i];
		}
		msg_rireki_set(app);
		if (mode == 1) {
			cptDraw_clr(app, app.bup_not_clr);
		}
		app.bup_not_clr = false;
		scr_msg_clr(app);
		if (app.scr_msg_idx == -1) {
			mes_worp_chk(app);
		}
	}

	/// <summary>
	/// "\G" in a message starts the game of kind scr_hensu[277]: 3 the shop that scr_hensu[301] made,
	/// 9 the purchase menu, any other a battle with group scr_hensu[317] (0 and 2 without escape).
	/// scr_hensu[276] stays above 1 until the game sets it to 1, and the message then goes on.
	/// </summary>
	private void msg_game_set(GameLib app)
	{
		// The 'G' after the escape byte.
		app.scr_msg_idx++;
		app.scr_hensu[276] = 2;
		switch (app.scr_hensu[277]) {
		case 3:
			app.scr_hensu[276] = 3;
			break;
		case 9:
			// kakin_shop_flg 0 makes the purchase menu hand back to the message when left.
			app.kakin_shop_flg = 0;
			app.selGrp = app.selSys = app.itemIdx = app.itemIdxSta = 0;
			sel_ctrl_init(app, 0, 0, 4);
			app.menu_title = japan ? "課金ショップ" : "Online Shop";
			break;
		default:
			app.gamPha = KEY_DIR_20;
			break;
		}
	}

	/// <summary>
	/// Runs the message game of each frame. Returns 0 while a shop or the purchase menu covers the
	/// field (only the cockpit is drawn), otherwise 1. While a message waits, the field loop leaves
	/// the field effect (such as the fade-in after a battle) to it, since the message's key waits for
	/// the effect to end: it runs and ends it as that loop does.
	/// </summary>
	private int msg_game_ctrl(GameLib app)
	{
		if (app.scr_msg_wait != 0 && app.efe_draw_flg != 0 && (app.efe_draw_flg & 128) == 0) {
			disp_efe_ctrl(app);
			if ((app.efe_draw_flg & 128) != 0) {
				if (app.map_effect_mode == 1) {
					app.gamPha = KEY_DIR_20;
				}
				app.map_effect_mode = 0;
				app.efe_draw_flg = 0;
			}
		}
		if (app.scr_hensu[276] == 3 && app.scr_hensu[301] != 0) {
			select_shop_item(app, app.scr_hensu[301]);
			return 0;
		}
		if (app.scr_hensu[276] == 2 && app.scr_hensu[277] == 9) {
			app.cptDrw |= 0x4000000;
			kakin_chk_ctrl(app);
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Turns the requests left in scr_hensu[6] into phases: 6 loads map worpMap (field << 2 | place;
	/// 207 is this map) once the closing iris is done, 3 plays the ending.
	/// </summary>
	private void game_end_chk(GameLib app)
	{
		if (app.scr_hensu[6] == 6 && app.efe_wait_pha != 1) {
			if (app.worpMap != 207) {
				app.scr_hensu[299] = (short)(app.worpMap >> 2);
				app.scr_hensu[300] = (short)(app.worpMap & 3);
			}
			app.scr_hensu[6] = 0;
			app.gamPha = 11;
		} else if (app.scr_hensu[6] == 3) {
			app.scr_hensu[6] = 0;
			// The ending scrolls over the picture in slot 1.
			image_ptn_set_name_png(app, "set", 1, null, -1, 0, KEY_ALL_WORK_IDX);
			app.gamPha = 42;
		}
	}

	/// <summary>
	/// Opens shop shop (scr_hensu[301]; 0 closes it): mode shop - 1. Modes 1, 5 and 7 buy back what
	/// the party holds at half price, mode 8 sells kakin_item_para for points, the others sell goods
	/// row par of shop_item_tbl.
	/// </summary>
	private void shop_menu_make(GameLib app, short shop, int par)
	{
		int i;
		if (shop == 0) {
			return;
		}
		app.shop_mode = (sbyte)(shop - 1);
		app.mnuMax = 0;
		if (app.shop_mode == 8) {
			for (i = 0; i < kakin_item_para.GetLength(0); i++) {
				shop_menu_add(app, kakin_item_para[i, 2], kakin_item_para[i, 0]);
			}
		} else if (app.shop_mode == 1 || app.shop_mode == 5 || app.shop_mode == 7) {
			for (i = 0; i < item_nam_tbl.Length; i++) {
				if (get_have_item_num(app, i, 1) > 0) {
					shop_menu_add(app, i, item_price_tbl[i] >= 0 ? item_price_tbl[i] / 2 : -1);
				}
			}
		} else {
			for (i = 0; i < shop_item_tbl[par].Length; i++) {
				shop_menu_add(app, shop_item_tbl[par][i], item_price_tbl[shop_item_tbl[par][i]]);
			}
		}
		app.menu_csr = app.menu_idx_start = 0;
		app.shop_sel_flg = 0;
		app.shop_all_price = 0;
		if (app.shop_mode == 1 || app.shop_mode == 5 || app.shop_mode == 7) {
			app.menu_title = japan ? "売却" : "Sell";
		} else {
			app.menu_title = japan ? "購入" : "Buy";
		}
	}

	private void shop_menu_add(GameLib app, int item, int price)
	{
		app.shop_item_list[app.mnuMax] = (short)item;
		app.shop_price_list[app.mnuMax] = price;
		app.shop_buy_num_list[app.mnuMax] = 0;
		app.menu_one_page_data[app.mnuMax++] = japan ? item_nam_tbl[item] : e_item_nam_tbl[item];
	}

	/// <summary>
	/// Reads the map's enemy file (type 5: width, height, then a division of map_monster_group_tbl per
	/// cell, row by row; 0xff none) into map_emy_data. Only a map with that file has encounters.
	/// </summary>
	private void map_emy_tbl_get(GameLib app, short map_no, short pla_no)
	{
		string name = map_ptn_file_tbl[gctrl_map_idx_get(app, map_no, pla_no)][5];
		sbyte[] buf = new sbyte[2 + 256 * 256];
		int w = 0, h = 0;
		app.map_emy_flg = 0;
		if (name.Length > 0 && file_read(name, buf, 0, buf.Length) > 2) {
			app.map_emy_flg = 1;
			w = buf[0] & 0xff;
			h = buf[1] & 0xff;
		}
		for (int x = 0; x < 256; x++) {
			for (int y = 0; y < 256; y++) {
				app.map_emy_data[x][y] = (x < w && y < h) ? buf[2 + y * w + x] : (sbyte)-1;
			}
		}
	}

	/// <summary>
	/// Reads the map's overlay file (type 1: width, height, then per cell row by row the overlay tile,
	/// the top tile (0xff none) and the 16-bit attribute under an overlay) into map_ex_data,
	/// map_ex2_data and map_ex_data_hit. Without it the map has no overlay.
	/// </summary>
	private void map_ex_ptn_tbl_get(GameLib app, short map_no, int pla_no)
	{
		string name = map_ptn_file_tbl[gctrl_map_idx_get(app, map_no, pla_no)][1];
		sbyte[] buf = new sbyte[2 + 256 * 256 * 4];
		int w = 0, h = 0, n, i;
		if (name.Length > 0 && file_read(name, buf, 0, buf.Length) > 2) {
			w = buf[0] & 0xff;
			h = buf[1] & 0xff;
		}
		n = w * h;
		for (int x = 0; x < 256; x++) {
			for (int y = 0; y < 256; y++) {
				i = y * w + x;
				if (x < w && y < h) {
					app.map_ex_data[x][y] = buf[2 + i];
					app.map_ex2_data[x][y] = buf[2 + n + i];
					app.map_ex_data_hit[x][y] = (short)((buf[2 + n * 2 + i * 2] & 0xff) | (buf[3 + n * 2 + i * 2] & 0xff) << 8);
				} else {
					app.map_ex_data[x][y] = app.map_ex2_data[x][y] = -1;
					app.map_ex_data_hit[x][y] = 0;
				}
			}
		}
	}

	/// <summary>
	/// Records the mini-map mark at x, y (pixels, w by h) of the current map; kind -1 removes it.
	/// </summary>
	private void mini_map_point_set(GameLib app, int x, int y, int w, int h, int kind)
	{
		int i;
		if (mini_map_point_map != app.mapNum) {
			mini_map_point_map = app.mapNum;
			mini_map_point_cnt = 0;
		}
		for (i = 0; i < mini_map_point_cnt && (mini_map_point[i][0] != x || mini_map_point[i][1] != y); i++) {
		}
		if (kind < 0) {
			if (i < mini_map_point_cnt) {
				mini_map_point[i] = mini_map_point[--mini_map_point_cnt];
			}
		} else if (i < mini_map_point.Length) {
			mini_map_point[i] = new int[] { x, y, w, h, kind };
			if (i == mini_map_point_cnt) {
				mini_map_point_cnt++;
			}
		}
	}

	/// <summary>
	/// Drops the tap route. Mode 1 (the field is locked, a menu or a battle opens, a map loads) also
	/// holds taps back for 8 frames once the field is free again, so the tap that closed a message
	/// does not walk.
	/// </summary>
	private void route_ctrl_init(int mode)
	{
		route_cnt = route_idx = 0;
		route_sx = -1;
		if (mode == 1) {
			route_key_wait = 8;
		}
	}

	/// <summary>
	/// Each free field frame: counts the tap waits down, then turns a tap into a route and the route
	/// into the pad direction player_main walks by. A held pad key wins over the route.
	/// </summary>
	private void route_ctrl_exec()
	{
		GameLib app = gameLibWork;
		int mjoy = (int)(app.joy & DEF_KEY_MOVE);
		if (app.ply_next_pos_set_wait > 0) {
			app.ply_next_pos_set_wait--;
		}
		if (app.ply_next_pos_wait > 0) {
			app.ply_next_pos_wait--;
		}
		if (route_key_wait > 0) {
			route_key_wait--;
			return;
		}
		touch_pos_chg_key(app, ref mjoy, app.gchr_spd[app.plyIdx]);
		app.joy |= (long)mjoy;
	}

	/// <summary>
	/// The next search starts from the cell nearest to x, y (pixels).
	/// </summary>
	private void next_map_old_set(int x, int y)
	{
		route_sx = (x + 30) / 60;
		route_sy = (y + 30) / 60;
	}

	/// <summary>
	/// The player stands aligned at (x, y) * 30 pixels: a route point there has been reached.
	/// </summary>
	private void next_map_posi_set_old(int x, int y)
	{
		if (route_idx < route_cnt && route_x[route_idx] == x * 30 && route_y[route_idx] == y * 30) {
			route_idx++;
		}
	}

	/// <summary>
	/// The next route point to walk to from x, y, or (-1, -1) at the end of the route.
	/// </summary>
	private Pnt.Point2D next_map_posi_ctrl(int x, int y)
	{
		while (route_idx < route_cnt && route_x[route_idx] == x && route_y[route_idx] == y) {
			route_idx++;
		}
		if (route_idx >= route_cnt) {
			return new Pnt.Point2D(-1, -1);
		}
		return new Pnt.Point2D(route_x[route_idx], route_y[route_idx]);
	}

	/// <summary>
	/// Searches the shortest walk over passable cells from x, y (or the cell of next_map_old_set) to
	/// the tapped cell tx, ty, or to a cell next to it when it cannot be stood on (tap_id is what was
	/// tapped). Returns the cell reached in pixels, negated when it is not the tapped one (no mark), or
	/// (-1, -1) when there is no way.
	/// </summary>
	private Pnt.Point2D next_map_posi_get(int x, int y, int tx, int ty, int tap_id)
	{
		GameLib app = gameLibWork;
		int w = app.map_size_x, h = app.map_size_y;
		int gx = tx / 60, gy = ty / 60;
		int start, goal = -1, head = 0, tail = 0, c, n, d, cx, cy;
		int[] dx = { 1, 0, -1, 0 };
		int[] dy = { 0, -1, 0, 1 };
		route_cnt = route_idx = 0;
		start = route_sx >= 0 ? route_sy * w + route_sx : (y + 30) / 60 * w + (x + 30) / 60;
		route_sx = -1;
		if (tx < 0 || ty < 0 || gx >= w || gy >= h || start < 0 || start >= w * h) {
			return new Pnt.Point2D(-1, -1);
		}
		bool stand = route_cel_ok(app, gx, gy);
		int[] prev = new int[w * h];
		int[] que = new int[w * h];
		for (c = 0; c < prev.Length; c++) {
			prev[c] = -1;
		}
		prev[start] = start;
		que[tail++] = start;
		while (head < tail) {
			c = que[head++];
			cx = c % w;
			cy = c / w;
			if ((cx == gx && cy == gy) || (!stand && System.Math.Abs(cx - gx) + System.Math.Abs(cy - gy) == 1)) {
				goal = c;
				break;
			}
			for (d = 0; d < 4; d++) {
				n = c + dy[d] * w + dx[d];
				if (cx + dx[d] >= 0 && cx + dx[d] < w && cy + dy[d] >= 0 && cy + dy[d] < h && prev[n] == -1 && route_cel_ok(app, cx + dx[d], cy + dy[d])) {
					prev[n] = c;
					que[tail++] = n;
				}
			}
		}
		if (goal < 0) {
			return new Pnt.Point2D(-1, -1);
		}
		// Back from the goal, keeping the cells where the way turns, then in walking order.
		for (c = goal, n = -1; c != start && route_cnt < route_x.Length; n = c, c = prev[c]) {
			if (n < 0 || n - c != c - prev[c]) {
				route_x[route_cnt] = c % w * 60;
				route_y[route_cnt++] = c / w * 60;
			}
		}
		System.Array.Reverse(route_x, 0, route_cnt);
		System.Array.Reverse(route_y, 0, route_cnt);
		if (goal % w == gx && goal / w == gy) {
			return new Pnt.Point2D(gx * 60, gy * 60);
		}
		return new Pnt.Point2D(-(goal % w * 60), -(goal / w * 60));
	}

	/// <summary>
	/// 1 when the cell one step (dx, dy) from x, y (pixels) can be walked on, otherwise 0.
	/// </summary>
	private int easy_map_chk(int x, int y, int dx, int dy)
	{
		return route_cel_ok(gameLibWork, (x + dx * 60) / 60, (y + dy * 60) / 60) ? 1 : 0;
	}

	private bool route_cel_ok(GameLib app, int cx, int cy)
	{
		return map_hit_get(app, app.plyIdx, cx, cy) < app.atrWlk[1];
	}
}
