/*
 * Item counting, equipment bookkeeping and screen-transition effects, all working on the shared
 * GameLib arrays scr_flg and scr_hensu. item_chk and item_soubi_sub change the per-item counters
 * kept in scr_flg. chr_soubi_chk and its helpers compare an item number with what a party member
 * has equipped. A transition runs in a set order: efe_set records the effect kind and precomputes
 * per-step rates, efe_draw paints the current frame from the remaining step count, and
 * disp_efe_ctrl advances one step per call and runs the end-of-effect actions. chk_event returns
 * the first pending event whose encoded conditions on flags, variables and item counts all hold.
 */
using UnityEngine;

public partial class gameSystem{


/// <summary>
/// Adds (flg 1), removes (flg 0) or tests (flg 2) app.item_chk_cnt units of an item, then returns 1
/// if the item is held. For flg 2, it also needs the count to be at least item_chk_cnt. It also
/// writes scr_flg[2] as 2 when the count is at or above 99, 1 when it is positive, and 0 otherwise.
/// </summary>
int item_chk(GameLib app, int num, int flg)
{
int alrd_hit = 0;
int hit;
int idx;
int i;
int dup;
// Counters for item numbers below 232 live at scr_flg[660 + num]; numbers from 232 up are rebased
// to scr_flg[600 + num - 232]. item_soubi_sub uses the same 660 block.
dup = 660;
int ktemp_num;
int get_cnt;
hit = 1;
get_cnt = 0;
ktemp_num = num;
// An add with item number 0 takes the real number from scr_hensu[302] and clears that variable, so
// it is consumed once.
if( flg == 1 && num == 0 ){
	num = app.scr_hensu[302];
	ktemp_num = num;
	app.scr_hensu[302] = 0;
}
if( num >= 232 ){
	dup = 600;
	num -= 232;
}
if( flg == 1 ){
	if( app.item_chk_cnt > 0 ){
		// The held-item list only tracks numbers below 50 or from 232 up. The number is added when
		// its counter was zero or the list lacks it.
		if( app.scr_flg[dup + num] == 0 || have_item_list_chk(app, ktemp_num) == 0 ){
			if( ktemp_num < 50 || ktemp_num >= 232 ){
				have_item_list_add(app, ktemp_num);
			}
		}
		// Counters are sbyte, so they are read through & 0xff and clamped to 99. For example, a
		// count of 97 plus item_chk_cnt 5 gives 102, which is stored as 99.
		i = (app.scr_flg[dup + num] & 0xff) + app.item_chk_cnt;
		if( i > 99 ){
			i = 99;
		}
		app.scr_flg[dup + num] = (sbyte)i;
	}
}else if( flg == 0 && app.item_chk_cnt > 0 ){
	// Removing down to zero or below stores 0 instead of a negative count. For list-tracked
	// numbers, the held-item list is then rebuilt.
	i = (app.scr_flg[dup + num] & 0xff) - app.item_chk_cnt;
	if( i <= 0 ){
		app.scr_flg[dup + num] = (sbyte)0;
		if( ktemp_num < 50 || ktemp_num >= 232 ){
			have_item_list_reset(app);
		}
	}else{
		if( i > 99 ){
			i = 99;
		}
		app.scr_flg[dup + num] = (sbyte)i;
	}
}

// Every call except a pure test puts the item's name in code_put_work_str[0] for message text,
// choosing the table by the japan setting.
if( flg != 2 ){
	app.chrMakChk = true;
	if( japan ){
		app.code_put_work_str[0] = item_nam_tbl[ktemp_num];
	}else{
		app.code_put_work_str[0] = e_item_nam_tbl[ktemp_num];
	}
	// idx stops at the first base in item_base_tbl above the number, so idx - 1 is the category.
	// scr_hensu[288] packs that category in the high byte and the offset from its base in the low
	// byte.
	for(idx = 0;idx < 5;idx++){
		if( ktemp_num < item_base_tbl[idx] ){
			break;
		}
	}
	app.scr_hensu[288] = (short)(((idx - 1) << 8) | (ktemp_num - item_base_tbl[idx - 1]));
}

if( app.scr_flg[dup + num] >= 99 ){
	alrd_hit = 2;
}else if( app.scr_flg[dup + num] > 0 ){
	alrd_hit = 1;
}else{
	hit = 0;
}
get_cnt = app.scr_flg[dup + num];
// A test call fails when fewer than the requested units are held, even if the count is positive.
if( flg == 2 && get_cnt < app.item_chk_cnt ){
	hit = 0;
}

app.scr_flg[2] = (sbyte)alrd_hit;

// item_chk_cnt applies to one call only. It goes back to 1, so a caller needing another amount
// must set it before each call.
app.item_chk_cnt = 1;
return hit;
}




void draw_item_bar_sub(GameLib app, int x, int y, int idx, int dsp_max, int line_max, int retu, int all_ht)
{
}


void cur_disp(GameLib app, int x, int y, int wh, int ht, int mode)
{
}


/// <summary>
/// Chooses the check by item number: below 130 is a weapon, 130 to 189 is armour, and 190 and above
/// goes to ace_soubi_chk.
/// </summary>
int chr_soubi_chk(GameLib app, int idx, int item_no)
{
int ret = 0;
if( item_no < 190 ){
	if( item_no < 130 ){
		ret = chr_wep_chk(app, idx, item_no);
	}else{
		ret = chr_amr_chk(app, idx, item_no);
	}
}else{
	ret = ace_soubi_chk(app, idx, item_no);
}
return( ret );
}


int chr_wep_chk(GameLib app, int idx, int wep_no)
{
int ret = 0;
// scr_hensu[269 + idx] gives the character in party slot idx, and scr_hensu[514 + character] holds
// that character's weapon. Slots at or beyond btl_ply_max return 0.
if( idx < app.btl_ply_max && app.scr_hensu[514 + app.scr_hensu[269 + idx]] == wep_no ){
	ret++;
}

return( ret );
}


int chr_amr_chk(GameLib app, int idx, int amr_no)
{
int ret = 0;
// Same lookup as chr_wep_chk, but the armour number is read from scr_hensu[522 + character].
if( idx < app.btl_ply_max && app.scr_hensu[522 + app.scr_hensu[269 + idx]] == amr_no ){
	ret++;
}

return( ret );
}


/// <summary>
/// Starts a transition of kind flg. time is doubled here, so the effect lasts 2 * time calls of
/// disp_efe_ctrl. The meanings of spd and bg depend on the kind, and efe_draw reads back the fields
/// stored here.
/// </summary>
void efe_set(GameLib app, int flg, int time, int spd, int bg, int key_wait)
{
int idx;
time <<= 1;
// For the box kinds, spd and bg are the x and y of the point the boxes meet at. The value 9999
// picks 480 and 320, the middle of the 960 by 640 base screen.
if( flg == KEY_DIR_0 || flg == 11 ){
	if( spd == 9999 ){
		spd = 480;
	}
	if( bg == 9999 ){
		bg = 320;
	}
}
app.efe_draw_flg = flg;
app.efe_draw_st_time = app.efe_draw_time = time;
app.efe_draw_spd = spd;
app.efe_draw_next_bg = bg;
// bg 9 takes the colour or height value from scr_hensu[1090] instead of the literal.
if( bg == 9 ){
	app.efe_draw_next_bg = app.scr_hensu[1090];
}
app.efe_draw_key_wait = key_wait;
if( flg == 5 || flg == 4 ){
	for(idx = 0;idx < KEY_DIR_20;idx++){
		// Each row starts at a random negative x. Its speed, scaled up by KEY_DIR_20, is chosen so
		// the row travels to x = 1048 in exactly time steps; efe_draw divides by KEY_DIR_20 again.
		app.efe_draw_slide_x[idx] = (short)-(KEY_DIR_28 + (srnd(app) % KEY_DIR_18 * 5));
		app.efe_draw_slide_spd[idx] = (short)((1048 - app.efe_draw_slide_x[idx]) * KEY_DIR_20 / time);
	}
}else if( flg == KEY_DIR_8 || flg == KEY_DIR_7 ){
	for(idx = 0;idx < KEY_DIR_4;idx++){
		// The first KEY_DIR_4 rows start further left the lower they are, and the rest start from
		// -128 and step right. All rows move at the same 1440 / time per step.
		app.efe_draw_slide_x[idx] = (short)-(8 * idx);
		app.efe_draw_slide_spd[idx] = (short)(1440 / time);
	}
	for(idx = KEY_DIR_4;idx < KEY_DIR_20;idx++){
		app.efe_draw_slide_x[idx] = (short)(-128 + 8 * (idx - KEY_DIR_4));
		app.efe_draw_slide_spd[idx] = (short)(1440 / time);
	}
}else if( flg == KEY_DIR_0 || flg == 11 ){
	// time is forced to at least 1 before dividing. Each efe_para_fix entry becomes a fixed-point
	// per-step distance: index 0 is the top gap (bg), 1 the bottom, 2 the left (spd) and 3 the
	// right. With a screen offset, the bottom and right gaps are measured against the real screen
	// size.
	app.efe_draw_spd = app.efe_draw_next_bg = 0;
	if( time <= 0 ){
		time = 1;
	}
	app.efe_para_fix[0] = (bg << KEY_DIR_0) / time;
	if( screen_ofy != 0 ){
		app.efe_para_fix[1] = ((screen_height - (bg + screen_ofy)) << KEY_DIR_0) / time;
	}else{
		app.efe_para_fix[1] = ((640 - bg) << KEY_DIR_0) / time;
	}
	app.efe_para_fix[2] = (spd << KEY_DIR_0) / time;
	if( screen_ofx != 0 ){
		app.efe_para_fix[3] = ((screen_width - (spd + screen_ofx)) << KEY_DIR_0) / time;
	}else{
		app.efe_para_fix[3] = ((960 - spd) << KEY_DIR_0) / time;
	}
}else if( flg == KEY_DIR_9 ){
	// Zoom tween in 16.16 fixed point: efe_para_fix[0] holds the start zoom and efe_draw_next_bg
	// the per-step change. For example, going from zoom 1.0 to spd 150 over 20 steps gives (1.5 -
	// 1.0) * 65536 / 20 = 1638 per step.
	app.efe_draw_next_bg = (int)(((spd / 100.0F) - layer_zoom[1]) * 65536 / time);
	app.efe_para_fix[0] = (int)(layer_zoom[1] * 65536);
}
}


/// <summary>
/// Paints one frame of the active transition. Progress comes from efe_draw_st_time - efe_draw_time,
/// the steps already taken. With a screen offset, drawing starts at the negative offset and covers
/// the full screen size instead of 960 by 640.
/// </summary>
void efe_draw(GameLib app)
{
int idx;
int sabun;
int tmp;
int height;
int y;
int x;
int wid;
height = 640;
x = 0;
y = 0;
wid = 166;
int width;
width = 960;
if( screen_ofx != 0 ){
	x = -screen_ofx;
	width = screen_width;
}
if( screen_ofy != 0 ){
	y = -screen_ofy;
	height = screen_height;
}

if( app.gamPha == KEY_DIR_22 ){
	str_canvas_flush();
}
switch( app.efe_draw_flg ){
case 10:
case 1:
	wid = screen_height;
	// Flash: the colour col_tbl[next_bg] is drawn while (time / 2) % (2 * spd) is below 2. With
	// spd 3, that is 2 of every 6 half-time values.
	if( (app.efe_draw_time / 2) % (app.efe_draw_spd * 2) < 2 ){
		__setColor(app, col_tbl[app.efe_draw_next_bg]);
		_fillRect(x, y, width, wid);
	}
	app.map_rewrite_flg = (byte)1;
	break;

case 2:
	__setColor(app, 0x000000);
	// The black stripes narrow as steps pass and stop at width 0. Each stripe keeps its right edge
	// at (idx + 1) * KEY_DIR_8, so it shrinks toward that edge.
	sabun = (width / KEY_DIR_0) - ((app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_spd) - 2;
	if( sabun < 0 ){
		sabun = 0;
	}
	if( app.efe_draw_next_bg != 0 ){
		height = app.efe_draw_next_bg;
	}
	for(idx = 0;idx < KEY_DIR_0;idx++){
		_fillRect(x + (idx * KEY_DIR_8) + KEY_DIR_8 - sabun, y, sabun, height);
	}
	app.map_rewrite_flg = (byte)1;
	break;

case 3:
	__setColor(app, 0x000000);
	// The reverse of the case above: each stripe starts 2 wide at its cell's left edge and grows
	// until it reaches width / KEY_DIR_0.
	sabun = ((app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_spd) + 2;
	if( sabun > ((width / KEY_DIR_0))){
		sabun = ((width / KEY_DIR_0));
	}
	if( app.efe_draw_next_bg != 0 ){
		height = app.efe_draw_next_bg;
	}
	for(idx = 0;idx < KEY_DIR_0;idx++){
		_fillRect(x + (idx * KEY_DIR_8), y, sabun, height);
	}
	app.map_rewrite_flg = (byte)1;
	break;

case 5:
	for(idx = 0;idx < 32;idx++){
		__setColor(app, 0x000000);
		tmp = app.efe_draw_slide_x[idx] + 8 + ((app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] / KEY_DIR_20);
		_fillRect(x + tmp, idx * KEY_DIR_8, 8, 2);
		_fillRect(x + tmp, idx * KEY_DIR_8 + 2, KEY_DIR_4, 3);
		_fillRect(x + tmp, idx * KEY_DIR_8 + 5, KEY_DIR_12, 3);
		_fillRect(x + tmp, idx * KEY_DIR_8 + 8, 32, 4);
		_fillRect(x + tmp, idx * KEY_DIR_8 + 12, KEY_DIR_12, 3);
		_fillRect(x + tmp, idx * KEY_DIR_8 + 15, KEY_DIR_4, 3);
		_fillRect(x + tmp, idx * KEY_DIR_8 + 18, 8, 2);
		_fillRect(app.efe_draw_slide_x[idx], x + idx * KEY_DIR_8, 8 + ((app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] / KEY_DIR_20), KEY_DIR_8);
	}
	break;

case 4:
	for(idx = 0;idx < 32;idx++){
		__setColor(app, 0x000000);
		// Each of the 32 rows draws a pointed edge at tmp, made of thin slices of widths 8,
		// KEY_DIR_4, KEY_DIR_12 and 32, then black from tmp to the right edge. Because tmp moves
		// right, the covered part shrinks.
		tmp = app.efe_draw_slide_x[idx] + ((app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] / KEY_DIR_20);
		_fillRect(x + tmp - 8, idx * 8, 8, 1);
		_fillRect(x + tmp - KEY_DIR_4, idx * 8 + 1, KEY_DIR_4, 1);
		_fillRect(x + tmp - KEY_DIR_12, idx * 8 + 2, KEY_DIR_12, 1);
		_fillRect(x + tmp - 32, idx * 8 + 3, 32, 1);
		_fillRect(x + tmp - KEY_DIR_12, idx * 8 + 4, KEY_DIR_12, 1);
		_fillRect(x + tmp - KEY_DIR_4, idx * 8 + 5, KEY_DIR_4, 1);
		_fillRect(x + tmp - 8, idx * 8 + 6, 8, 1);
		_fillRect(x + tmp, idx * 8, (width - tmp) >= 0 ? (width - tmp) : 0, 8);
	}
	break;

case 6:
	__setColor(app, 0x000000);
	// Bands start one step apart: band idx is drawn only once idx <= elapsed. Its thickness is 1 +
	// 2 * (elapsed - idx), up to KEY_DIR_8. At elapsed 3, bands 0 to 3 are drawn, 7, 5, 3 and 1
	// thick, and pairs grow from both the top and the bottom.
	tmp = (screen_height + KEY_DIR_27) / KEY_DIR_28;
	for(idx = 0;idx < tmp;idx++){
		if( 1 + app.efe_draw_st_time - app.efe_draw_time <= idx ){
			break;
		}
		sabun = 1 + ((1 + app.efe_draw_st_time - app.efe_draw_time - idx - 1) << 1);
		if( sabun > KEY_DIR_8 ){
			sabun = KEY_DIR_8;
		}
		y = 1 + app.efe_draw_st_time - app.efe_draw_time - 1;
		if( y > 14 ){
			y = 14;
		}
		_fillRect(x, -screen_ofy + 14 + (idx * KEY_DIR_8) - y, width, sabun);
		_fillRect(x, (640 + screen_ofy) - 6 - (idx * KEY_DIR_8) - y, width, sabun);
	}
	break;

case 8:
	__setColor(app, 0x000000);
	// Frame thickness is time * (7864320 / st) / 65536, which runs from 120 down to 0. With st 40
	// and time 20, it is 196608 * 20 / 65536 = 60. Top and bottom bars span the width, and the
	// side bars fill between them.
	tmp = app.efe_draw_time * (7864320 / app.efe_draw_st_time) / 65536;
	for(idx = 0;idx < 2;idx++){
		_fillRect(x, 0, width, tmp);
		_fillRect(x, 640 - tmp, width, tmp);
	}
	for(idx = 0;idx < 2;idx++){
		_fillRect(x, tmp, tmp, 640 - tmp * 2);
		_fillRect(x + width - tmp, tmp, tmp, 640 - tmp * 2);
	}
	app.map_rewrite_flg = (byte)1;
	break;

case 9:
	__setColor(app, 0x000000);
	// Same frame as the case above but driven by elapsed steps, so the thickness grows from 0 to
	// 120.
	tmp = (app.efe_draw_st_time - app.efe_draw_time) * (7864320 / app.efe_draw_st_time) / 65536;
	for(idx = 0;idx < 2;idx++){
		_fillRect(x, 0, width, tmp);
		_fillRect(x, 640 - tmp, width, tmp);
	}
	for(idx = 0;idx < 2;idx++){
		_fillRect(x, tmp, tmp, 640 - tmp * 2);
		_fillRect(x + width - tmp, tmp, tmp, 640 - tmp * 2);
	}
	app.map_rewrite_flg = (byte)1;
	break;

case 11:
case 12:
	__setColor(app, 0x000000);
	// For KEY_DIR_0 the four edge rectangles grow with elapsed steps, closing in on the point set
	// in efe_set. Otherwise they are driven by remaining steps and open out. The per-step
	// distances are multiplied by the step count and divided by 4096.
	idx = app.efe_draw_flg == KEY_DIR_0 ? app.efe_draw_st_time - app.efe_draw_time : app.efe_draw_time;
	idx += 1;
	sabun = (int)((app.efe_para_fix[1] * idx) / 4096.0f);
	tmp = (int)((app.efe_para_fix[3] * idx) / 4096.0f);
	_fillRect(x, y, width, (int)((app.efe_para_fix[0] * idx) / 4096.0f));
	_fillRect(x, y + height - sabun, width, sabun);
	_fillRect(x, y, (int)((app.efe_para_fix[2] * idx) / 4096.0f), height);
	_fillRect(x + (width - tmp), y, tmp, height);
	break;

case 13:
case 14:
	if( app.efe_draw_flg == KEY_DIR_1 ){
		// Black overlay whose alpha is a byte in the top of the colour. The step 255 / st
		// truncates, so with st 40 the alpha reaches at most 6 * 40 = 240. alpha_mode is set only
		// around this fill and then restored to 0.
		idx = (255 / app.efe_draw_st_time) * app.efe_draw_time;
	}else{
		sabun = (app.efe_draw_st_time - app.efe_draw_time);
		idx = (255 / app.efe_draw_st_time) * (app.efe_draw_st_time - app.efe_draw_time);
		if( idx > 255 ){
			idx = 255;
		}
	}
	shared_data.alpha_mode = 2;
	if( app.efe_draw_next_bg != 0 ){
		height = app.efe_draw_next_bg;
	}
	fillRectRGB(x, y, width, height, (0x000000 | ((idx & 0xff) << 24)), 0, 1);
	shared_data.alpha_mode = 0;
	i3d_flush(app);
	break;

case 15:
case 16:
	// Same fade as the black case above but with a white overlay and alpha_mode 1.
	if( app.efe_draw_flg == KEY_DIR_3 ){
		idx = (255 / app.efe_draw_st_time) * app.efe_draw_time;
	}else{
		sabun = (app.efe_draw_st_time - app.efe_draw_time);
		idx = (255 / app.efe_draw_st_time) * sabun;
		if( idx > 255 ){
			idx = 255;
		}
	}
	shared_data.alpha_mode = 1;
	if( app.efe_draw_next_bg != 0 ){
		height = app.efe_draw_next_bg;
	}
	fillRectRGB(x, y, width, height, (0xffffff | ((idx & 0xff) << 24)), 0, 1);
	shared_data.alpha_mode = 0;
	i3d_flush(app);
	break;

case 17:
case 18:
	// The intensity is spd * sin_get(angle) / 65536, where the angle grows with elapsed steps up
	// to about 180. KEY_DIR_5 uses the low three bytes of next_bg as the colour with alpha_mode 2;
	// otherwise it uses white with alpha_mode 1.
	idx = (180 / app.efe_draw_st_time) * (app.efe_draw_st_time - app.efe_draw_time);
	idx = app.efe_draw_spd * sin_get(idx) / 65536;
	if( app.efe_draw_flg == KEY_DIR_5 ){
		shared_data.alpha_mode = 2;
		tmp = ((((app.efe_draw_next_bg & 0xff) & 0xff) | ((((app.efe_draw_next_bg >> 8) & 0xff) & 0xff) << 8) | ((((app.efe_draw_next_bg >> 16) & 0xff) & 0xff) << 16) | ((idx & 0xff) << 24)));
	}else{
		shared_data.alpha_mode = 1;
		tmp = (0xffffff | ((idx & 0xff) << 24));
	}
	fillRectRGB(x, y, width, height, tmp, 0, 1);
	shared_data.alpha_mode = 0;
	i3d_flush(app);
	break;

case 20:
	__setColor(app, 0x000000);
	// Even rows grow in from the left and odd rows mirror them from the right edge. Each row is
	// three slices offset by 0, 4 and 8 pixels, which makes a stepped edge. The slice order flips
	// for rows from KEY_DIR_4 on.
	for(idx = 0;idx < 32;idx += 2){
		if( idx < KEY_DIR_4 ){
			_fillRect(app.efe_draw_slide_x[idx], x + idx * KEY_DIR_8, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 8, 7);
			_fillRect(app.efe_draw_slide_x[idx], x + idx * KEY_DIR_8 + 7, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 4, 7);
			_fillRect(app.efe_draw_slide_x[idx], x + idx * KEY_DIR_8 + 14, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx], 6);
		}else{
			_fillRect(app.efe_draw_slide_x[idx], x + idx * KEY_DIR_8, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx], 6);
			_fillRect(app.efe_draw_slide_x[idx], x + idx * KEY_DIR_8 + 6, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 4, 7);
			_fillRect(app.efe_draw_slide_x[idx], x + idx * KEY_DIR_8 + 13, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 8, 7);
		}
	}
	for(idx = 1;idx < 32;idx += 2){
		if( idx < KEY_DIR_4 ){
			_fillRect(x + width + (app.efe_draw_slide_x[idx] * -1) - (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] - 8, idx * KEY_DIR_8, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 8, 7);
			_fillRect(x + width + (app.efe_draw_slide_x[idx] * -1) - (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] - 4, idx * KEY_DIR_8 + 7, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 4, 7);
			_fillRect(x + width + (app.efe_draw_slide_x[idx] * -1) - (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx], idx * KEY_DIR_8 + 14, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx], 6);
		}else{
			_fillRect(x + width + (app.efe_draw_slide_x[idx] * -1) - (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx], idx * KEY_DIR_8, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx], 6);
			_fillRect(x + width + (app.efe_draw_slide_x[idx] * -1) - (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] - 4, idx * KEY_DIR_8 + 6, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 4, 7);
			_fillRect(x + width + (app.efe_draw_slide_x[idx] * -1) - (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] - 8, idx * KEY_DIR_8 + 13, (app.efe_draw_st_time - app.efe_draw_time + 1) * app.efe_draw_slide_spd[idx] + 8, 7);
		}
	}
	break;

case 19:
	__setColor(app, 0x000000);
	// Reverse of the row slide above: the rows start covering the screen and shrink by slide_spd
	// for each elapsed step.
	for(idx = 0;idx < 32;idx += 2){
		if( idx < KEY_DIR_4 ){
			_fillRect(x + app.efe_draw_slide_x[idx], idx * KEY_DIR_8, width + KEY_ALL_WORK_IDX - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 8, 7);
			_fillRect(x + app.efe_draw_slide_x[idx], idx * KEY_DIR_8 + 7, width + KEY_ALL_WORK_IDX - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 4, 7);
			_fillRect(x + app.efe_draw_slide_x[idx], idx * KEY_DIR_8 + 14, width + KEY_ALL_WORK_IDX - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx], 6);
		}else{
			_fillRect(x + app.efe_draw_slide_x[idx], idx * KEY_DIR_8, width + KEY_ALL_WORK_IDX - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx], 6);
			_fillRect(x + app.efe_draw_slide_x[idx], idx * KEY_DIR_8 + 6, width + KEY_ALL_WORK_IDX - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 4, 7);
			_fillRect(x + app.efe_draw_slide_x[idx], idx * KEY_DIR_8 + 13, width + KEY_ALL_WORK_IDX - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 8, 7);
		}
	}
	for(idx = 1;idx < 32;idx += 2){
		if( idx < KEY_DIR_4 ){
			_fillRect(x - 120 + app.efe_draw_slide_x[idx] * -1 + (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx], idx * KEY_DIR_8, 1080 - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx], 7);
			_fillRect(x - 120 + app.efe_draw_slide_x[idx] * -1 + (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 4, idx * KEY_DIR_8 + 7, 1080 - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] - 4, 7);
			_fillRect(x - 120 + app.efe_draw_slide_x[idx] * -1 + (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 8, idx * KEY_DIR_8 + 14, 1080 - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] - 8, 6);
		}else{
			_fillRect(x - 120 + app.efe_draw_slide_x[idx] * -1 + (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 8, idx * KEY_DIR_8, 1080 - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] - 8, 6);
			_fillRect(x - 120 + app.efe_draw_slide_x[idx] * -1 + (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] + 4, idx * KEY_DIR_8 + 6, 1080 - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx] - 4, 7);
			_fillRect(x - 120 + app.efe_draw_slide_x[idx] * -1 + (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx], idx * KEY_DIR_8 + 13, 1080 - (app.efe_draw_st_time - app.efe_draw_time) * app.efe_draw_slide_spd[idx], 7);
		}
	}
	break;

case 21:
	// Applies the zoom tween as start plus per-step change times elapsed steps, using the layout
	// efe_set stores for KEY_DIR_9.
	layer_zoom[1] = (app.efe_para_fix[0] / 65536.0f) + ((app.efe_draw_next_bg / 65536.0f) * (app.efe_draw_st_time - app.efe_draw_time));
	break;

case 22:
	// Uses half-steps. Values 0 and 2 flash white and 1 does not. The next 8 values show frames
	// from sprite sheet all_img[KEY_DIR_27], using column idx % 2 and row idx / 2, stretched over
	// the screen. After that the screen is black. For example, elapsed 10 gives idx 5, which is
	// frame 2: column 0, row 1.
	idx = (app.efe_draw_st_time - app.efe_draw_time) / 2;
	if( idx < 3 ){
		if( idx % 2 == 0 ){
			__setColor(app, 0xffffff);
			_fillRect(0, 0, 960, 640);
		}
	}else if( idx < 3 + 8 ){
		idx -= 3;
		SprReqSubF(shared_data.all_img[KEY_DIR_27], x, y, (idx % 2) * SYS_KEY_BUTTON_ON, (idx / 2) * 128, SYS_KEY_BUTTON_ON, 128, 0, 0, (width + 2) / 256.0f, (height + 2) / 128.0f, 0, (short)-1, 0, 100, 100);
	}else{
		__setColor(app, 0x000000);
		_fillRect(0, 0, 960, 640);
	}
	break;
}
}


/// <summary>
/// Advances the transition by one step and returns true only on the call that reaches zero. It must
/// be called once per frame after efe_set.
/// </summary>
bool disp_efe_ctrl(GameLib app)
{
bool ret = false;
if( app.efe_draw_time == app.efe_draw_st_time ){
	// On the first step, these kinds clear scr_flg[59]. When they finish, the kinds listed further
	// down set it to 1, or to 3 for KEY_DIR_4.
	if( app.efe_draw_flg == 2 || app.efe_draw_flg == 4 || app.efe_draw_flg == 8 || app.efe_draw_flg == 11 || app.efe_draw_flg == KEY_DIR_1 || app.efe_draw_flg == KEY_DIR_3 || app.efe_draw_flg == KEY_DIR_7 ){
		app.scr_flg[59] = (sbyte)0;
	}
}
app.efe_draw_time--;
if( app.efe_draw_time == 0 ){
	ret = true;
	if( app.efe_draw_flg == 3 || app.efe_draw_flg == 6 || app.efe_draw_flg == 5 || app.efe_draw_flg == 9 || app.efe_draw_flg == KEY_DIR_0 || app.efe_draw_flg == 14 || app.efe_draw_flg == KEY_DIR_4 || app.efe_draw_flg == KEY_DIR_8 || app.efe_draw_flg == KEY_DIR_10 ){
		app.not_flip_cnt = (byte)1;
		if( app.efe_draw_flg != KEY_DIR_4 ){
			app.scr_flg[59] = (sbyte)1;
		}else{
			app.scr_flg[59] = (sbyte)3;
		}
	}else if( app.efe_draw_flg == KEY_DIR_9 ){
		// Snaps the zoom to the exact target, so rounding in the fixed-point tween leaves no
		// error. Exactly 100% also sets zoom_normal_flg.
		layer_zoom[1] = (app.efe_draw_spd / 100.0F);
		if( app.efe_draw_spd == 100 ){
			zoom_normal_flg = (byte)1;
		}
	}
	// Bit 128 marks the effect as finished but keeps the kind in the low 7 bits, so the check
	// below masks with 127.
	app.efe_draw_flg |= 128;
	if( app.game_end_flg <= 1 ){
		// Wait chain: phase 1 (box effect around the player) ends, then the pending warp runs if
		// efe_wait_worp_x is not the -1 sentinel. Unless scr_hensu[6] is nonzero, a phase 3 effect
		// then starts. When phase 3 ends, the effect kind is cleared to 0.
		if( app.efe_wait_pha == 1 ){
			app.efe_wait_pha = 2;
			if( app.efe_wait_worp_x != -1 ){
				chara_worp(app, app.efe_wait_worp_x, app.efe_wait_worp_y, app.efe_wait_worp_muki);
				app.efe_wait_worp_x = -1;
			}
			if( app.scr_hensu[6] == 0 ){
				efe_wait_set(app, 3);
			}
		}else if( app.efe_wait_pha == 3 ){
			app.efe_wait_pha = 0;
			app.efe_draw_flg = 0;
		}
		if( app.efe_end_next_pha != 0 ){
			app.gamPha = app.efe_end_next_pha;
			app.efe_end_next_pha = -1;
			// When a finished kind 14 hands over to a new game phase, a KEY_DIR_1 effect of 10
			// steps follows.
			if( (app.efe_draw_flg & (127)) == 14 ){
				efe_set(app, KEY_DIR_1, 5, 0, 0, 0);
			}
		}
	}
}
return( ret );
}


/// <summary>
/// Starts a box transition centred on the player's screen position plus KEY_DIR_18. Phase 1 sets
/// efe_wait_pha 1 with kind KEY_DIR_0, phase 3 sets efe_wait_pha 3 with kind 11, and phase 4 starts
/// the KEY_DIR_0 effect without changing the phase. Any other value only computes the position.
/// </summary>
void efe_wait_set(GameLib app, int pha)
{
int wi;
int hi;
// When scr_hensu[290] is positive, several views exist. The list scr_hensu[291 ...] is searched
// from the top for the view showing plyIdx, and that view's scroll and offset are used.
if( app.scr_hensu[290] > 0 ){
	int i;
	int p_idx = app.plyIdx;
	for(i = app.scr_hensu[290];i >= 0;i--){
		if( app.scr_hensu[291 + i] == p_idx ){
			break;
		}
	}
	wi = app.gchr_x[p_idx] - app.v2_scr_x[i] + KEY_DIR_18 + app.v2_scr_ofs_x[i];
	hi = app.gchr_y[p_idx] - app.v2_scr_y[i] + KEY_DIR_18 + app.v2_scr_ofs_y[i];
}else{
	wi = app.gchr_x[app.v2_scr_chr] - app.scr_now_x + KEY_DIR_18;
	hi = app.gchr_y[app.v2_scr_chr] - app.scr_now_y + KEY_DIR_18;
}
switch( pha ){
case 1:
	efe_set(app, KEY_DIR_0, 4, wi, hi, 0);
	app.efe_wait_pha = 1;
	break;

case 3:
	efe_set(app, 11, 4, wi, hi, 0);
	app.efe_wait_pha = 3;
	break;

case 4:
	efe_set(app, KEY_DIR_0, 4, wi, hi, 0);
	break;
}
}


/// <summary>
/// Scans the entries for map chk_num. Each entry is an event id followed by encoded conditions, and
/// a negative id ends the list. The first event not yet done (scr_flg[230 + id] == 0) whose
/// conditions all pass is returned, or 9999 if none passes.
/// </summary>
short chk_event(GameLib app, int place, int chk_num)
{
int k;
int i;
short[][][] temp = eve_field_map_tbl;
short i16, up;
short n16;
short num;
short kind;
short elem;
short work;
short ret = (short)9999;
short r16;
i = temp[chk_num].Length;
for(i16 = 0;i16 < i;i16++){
	r16 = temp[chk_num][i16][0];
	if( r16 < 0 ){
		break;
	}
	if( app.scr_flg[230 + r16] == 0 ){
		n16 = 0;
		if( temp[chk_num][i16].Length > 1 ){
			for(k = 1, up = (short)temp[chk_num][i16].Length;k < up;k++){
				// The high 7 bits give the test kind and the low 9 bits the flag, variable or item
				// index. Kinds with any bit in 0x4e00 take the following short as their operand
				// and skip over it.
				kind = (short)(temp[chk_num][i16][k] & (0xfe00));
				elem = (short)(temp[chk_num][i16][k] & 0x01ff);
				work = 0;
				if( (kind & 0x4e00) != 0 ){
					k++;
					work = temp[chk_num][i16][k];
				}
				// A condition fails the entry when: 0x2000 finds the flag clear, 0x1000 finds it
				// set, 0x0200 finds the variable below the operand, 0x0400 finds it not equal,
				// 0x0800 finds it above, or 0x4000 finds fewer items held than the operand. A kind
				// matching no case leaves the entry passing.
				switch( kind ){
				case 0x2000:
					if( app.scr_flg[elem] == 0 ){
						n16 = 1;
					}
					break;

				case 0x1000:
					if( app.scr_flg[elem] != 0 ){
						n16 = 1;
					}
					break;

				case 0x0200:
					if( app.scr_hensu[elem] < work ){
						n16 = 1;
					}
					break;

				case 0x0400:
					if( app.scr_hensu[elem] != work ){
						n16 = 1;
					}
					break;

				case 0x0800:
					if( app.scr_hensu[elem] > work ){
						n16 = 1;
					}
					break;

				case 0x4000:
					num = (short)get_have_item_num(app, elem, 0);
					if( num < work ){
						n16 = 1;
					}
					break;
				}
				if( n16 != 0 ){
					break;
				}
			}
		}
		if( n16 == 0 ){
			ret = r16;
			break;
		}
	}
}
return( ret );
}


void item_soubi(GameLib app, int mode, int item_no, int soubi_chr, int ini_soubi, int hp_mode)
{
item_soubi_sub(app, mode, item_no, soubi_chr, ini_soubi, hp_mode, 0);
}


/// <summary>
/// Puts work_no in slot mode of character soubi_chr, where 9999 empties the slot and is stored as
/// -1. It then recomputes stats. With list_mode 0 it also returns the old item to the item counters
/// and takes the new one out.
/// </summary>
void item_soubi_sub(GameLib app, int mode, int item_no, int soubi_chr, int ini_soubi, int hp_mode, int list_mode)
{
int old_soubi;
int now_soubi;
int type;
int work_no;
int[] mochi = new int[]{873, 874};
int[] hit = new int[]{848, 856};
type = item_type_tbl[soubi_type_tbl[mode]];
// A non-negative ini_soubi takes the place of item_no. Such an initial equip is not taken from the
// item counters below.
if( ini_soubi < 0 ){
	work_no = item_no;
}else{
	work_no = ini_soubi;
}
old_soubi = app.scr_hensu[soubi_idx_tbl[mode] + soubi_chr];
if( work_no == 9999 ){
	app.scr_hensu[soubi_idx_tbl[mode] + soubi_chr] = (short)-1;
}else{
	app.scr_hensu[soubi_idx_tbl[mode] + soubi_chr] = (short)work_no;
}
now_soubi = app.scr_hensu[soubi_idx_tbl[mode] + soubi_chr];
if( type == 4 ){
	// For type 4 slots, soubi types 2 and 3 own scr_hensu[873 or 874 + 3 * character] and [848 or
	// 856 + character]. Both are cleared, and for items 190 to 193 they are then filled from
	// item_dat_tbl columns 1 and 2. Skill position data is reset when the first of these held a
	// value.
	if( app.scr_hensu[mochi[soubi_type_tbl[mode] - 2] + soubi_chr * 3] != -1 ){
		chr_skl_pos_dat_reset(app, soubi_chr);
	}
	app.scr_hensu[mochi[soubi_type_tbl[mode] - 2] + soubi_chr * 3] = (short)-1;
	app.scr_hensu[hit[soubi_type_tbl[mode] - 2] + soubi_chr] = (short)0;
	if( (work_no != 9999) && (work_no >= 190)  && (work_no <= 193) ){
		app.scr_hensu[hit[soubi_type_tbl[mode] - 2] + soubi_chr] = (short)item_dat_tbl[work_no][2];
		app.scr_hensu[mochi[soubi_type_tbl[mode] - 2] + soubi_chr * 3] = (short)item_dat_tbl[work_no][1];
	}
	if( soubi_type_tbl[mode] == 3 ){
		// For soubi type 3: when 873 holds the value 4 while the 874 entry is in use, 873 and 848
		// are cleared.
		if( app.scr_hensu[873 + soubi_chr * 3] == 4 && app.scr_hensu[874 + soubi_chr * 3] != -1 ){
			app.scr_hensu[873 + soubi_chr * 3] = (short)-1;
			app.scr_hensu[848 + soubi_chr] = (short)0;
		}
	}
	// When all_zoku_max_chk is nonzero and both 873 and 874 entries are empty, 873 gets 4 and 848
	// gets 99.
	if( all_zoku_max_chk(app, soubi_chr) != 0 ){
		if( app.scr_hensu[873 + soubi_chr * 3] == -1 && app.scr_hensu[874 + soubi_chr * 3] == -1 ){
			app.scr_hensu[873 + soubi_chr * 3] = (short)4;
			app.scr_hensu[848 + soubi_chr] = (short)99;
		}
	}
}
all_stat_add(app, soubi_chr, hp_mode);
if( list_mode == 0 ){
	// Counter moves: the replaced item goes back to scr_flg[660 + old]; an empty old slot (-1) is
	// skipped. The new item is taken from its counter unless this is an initial equip or an
	// unequip.
	if( old_soubi >= 0 ){
		app.scr_flg[660 + old_soubi] += 1;
	}
	if( ini_soubi < 0 && work_no != 9999 ){
		app.scr_flg[660 + work_no] -= 1;
	}
}
}
}
