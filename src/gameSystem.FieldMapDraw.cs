//*** 
public partial class gameSystem { private void gctrl_scroll_base_pos_get(gameSystem.GameLib app, int xpos, int ypos) {
// Moves the scroll origin scr_now_x/scr_now_y only as far as needed to keep the point (xpos, ypos)
// within half a cell of the view centre, then clamps it to the scroll bounds. Example with
// map_cel_size 60 and scr_put_dot_size_x 600: scr_now_x 0 and xpos 400 give tmp = 400 - 300 = 100,
// which is over 30, so scr_now_x grows by 70 and the point ends up 30 dots right of centre.
int tmp;
tmp = xpos - (app.scr_now_x + (app.scr_put_dot_size_x / 2));
if (tmp > app.map_cel_size / 2) {
app.scr_now_x += tmp - (app.map_cel_size / 2);
if (app.scr_now_x > app.scr_max_x - app.scr_put_dot_size_x) {
app.scr_now_x = app.scr_max_x - app.scr_put_dot_size_x;
}
}
if (tmp < -app.map_cel_size / 2) {
// tmp is negative here, so adding tmp + 30 (for a cell size of 60) moves the origin left only
// until the point sits half a cell left of centre; this side clamps against scr_min_x.
app.scr_now_x += tmp - ((-app.map_cel_size) / 2);
if (app.scr_now_x < app.scr_min_x) {
app.scr_now_x = app.scr_min_x;
}
}
// The vertical axis uses the same dead zone and clamping, with the y fields.
tmp = ypos - (app.scr_now_y + (app.scr_put_dot_size_y / 2));
if (tmp > app.map_cel_size / 2) {
app.scr_now_y += tmp - (app.map_cel_size / 2);
if (app.scr_now_y > app.scr_max_y - app.scr_put_dot_size_y) {
app.scr_now_y = app.scr_max_y - app.scr_put_dot_size_y;
}
}
if (tmp < -app.map_cel_size / 2) {
app.scr_now_y += tmp - ((-app.map_cel_size) / 2);
if (app.scr_now_y < app.scr_min_y) {
app.scr_now_y = app.scr_min_y;
}
}
}
//*** 
private int scroll_base_x_get(gameSystem.GameLib app, int xpos, int siz) {
int x;
// Returns the scroll x that centres an object of width siz starting at xpos. Example: view 600,
// siz 60, xpos 1000 gives 1000 - 270 = 730. The upper clamp is tested first, so if scr_max_x -
// view width is below scr_min_x, the result is the upper limit and the lower clamp never runs.
x = xpos - (app.scr_put_dot_size_x - siz) / 2;
if (x > app.scr_max_x - app.scr_put_dot_size_x) {
x = app.scr_max_x - app.scr_put_dot_size_x;
}
else if (x < app.scr_min_x) {
x = app.scr_min_x;
}
return x;
}
//*** 
private int scroll_base_y_get(gameSystem.GameLib app, int ypos, int siz) {
int y;
// Same centring and clamp order as the x version, on the vertical axis.
y = ypos - (app.scr_put_dot_size_y - siz) / 2;
if (y > app.scr_max_y - app.scr_put_dot_size_y) {
y = app.scr_max_y - app.scr_put_dot_size_y;
}
else if (y < app.scr_min_y) {
y = app.scr_min_y;
}
return y;
}
//*** 
private void gctrl_scr_map_write(gameSystem.GameLib app, int xpos, int ypos, int put_mode) {
int tmp_x;
int tmp_y;
int dist_x;
int dist_y;
int scr_step;
int shake_x;
int shake_y;
int shake_idx;
// A map width of zero means there is nothing to draw, and the scroll state is left untouched.
if ((app.map_size_x == 0)) {
return;
}
// Scroll state advances only for the mini map (999), when map_rewrite_flg is set, or when cptDrw
// is odd; otherwise the previous scr_x/scr_y are reused and only the drawing below runs.
if ((((put_mode != 999) && (app.map_rewrite_flg == 0)) && ((app.cptDrw & 1) == 0))) {
}
else {
// Only the base layer (0) and the mini map (999) move scr_x/scr_y. Modes 1 to 3 draw with the
// position mode 0 left, and the callers in this file call mode 0 first.
if (((put_mode == 0) || (put_mode == 999))) {
// tmp_x is the signed distance from the displayed scroll scr_x to the target scr_now_x +
// add_scr_x; dist_x is its absolute value.
tmp_x = app.scr_now_x + app.add_scr_x - app.scr_x;
tmp_y = app.scr_now_y + app.add_scr_y - app.scr_y;
dist_x = tmp_x;
dist_y = tmp_y;
if (dist_x < 0) {
dist_x = dist_x * (-1);
}
if (dist_y < 0) {
dist_y = dist_y * (-1);
}
// The view jumps straight to the target instead of easing when a reset is pending, when scr_x
// still holds -9999, or when the target is more than 300 dots away on either axis. next_sroll_init
// counts down by one on each such jump.
if ((((app.next_sroll_init != 0) || (app.scr_x == -9999)) || (dist_x > 300)) || (dist_y > 300)) {
app.scr_x = app.scr_now_x + app.add_scr_x;
app.scr_y = app.scr_now_y + app.add_scr_y;
if (app.next_sroll_init > 0) {
app.next_sroll_init -= 1;
}
}
else {
// scr_step is the most the view may move on each axis per update. It is 600 in this case;
// otherwise it is 60 / cel_move_cnt, doubled under the speed conditions. Example: cel_move_cnt 4
// gives 15, or 30 when doubled.
if (((put_mode == 0) && (app.scr_flg[13] != 0))) {
scr_step = 600;
}
else {
scr_step = 60 / cel_move_cnt;
if ((((app.worpWalk == 0) && !Scr_lock_chk(app)) && (app.pshChr == -1))) {
if ((((speed_max_chk(app) != 0) || (app.scr_flg[37] != 0)) || ((app.gchr_flg[(int)(app.plyIdx)] & 1024) != 0))) {
scr_step = (60 / cel_move_cnt) * 2;
}
}
}
// If the remaining distance plus add_scr_x_work fits within one step, the view snaps to the
// target. Otherwise it moves one step toward it. Example: step 15, tmp_x -40, work 0 gives dist_x
// -15, so scr_x drops by 15.
if (((dist_x + app.add_scr_x_work) <= scr_step)) {
app.scr_x = app.scr_now_x + app.add_scr_x;
}
else {
if (((dist_x + app.add_scr_x_work) > scr_step)) {
dist_x = scr_step - app.add_scr_x_work;
}
if (tmp_x < 0) {
dist_x = dist_x * (-1);
}
app.scr_x += dist_x + app.add_scr_x_work;
}
// The same easing is applied on the vertical axis, using add_scr_y_work.
if (((dist_y + app.add_scr_y_work) <= scr_step)) {
app.scr_y = app.scr_now_y + app.add_scr_y;
}
else {
if (((dist_y + app.add_scr_y_work) > scr_step)) {
dist_y = scr_step - app.add_scr_y_work;
}
if (tmp_y < 0) {
dist_y = dist_y * (-1);
}
app.scr_y += dist_y + app.add_scr_y_work;
}
}
}
// The shake offsets stay 0 unless the effect below is running.
shake_y = shake_x = 0;
if (((put_mode == 0) || (put_mode == 1) || (put_mode == 2) || (put_mode == 3))) {
// While effect 7 is active with time above 1, the ticks since it started, taken modulo 6, pick one
// of six offsets from shake_pos_tbl. The offset is added to the scroll origin passed on below. The
// base layer first fills the whole screen with colour 0, so the edges the shift uncovers are
// blank.
if (((app.efe_draw_flg == 7) && (app.efe_draw_time > 1))) {
shake_idx = (app.efe_draw_st_time - app.efe_draw_time) % 6;
shake_x = this.shake_pos_tbl[shake_idx][0];
shake_y = this.shake_pos_tbl[shake_idx][1];
if ((put_mode == 0)) {
__setColor(app, 0);
shared_data.fill_tex_no = -1;
_fillRect(-screen_ofx, -screen_ofy, screen_width, screen_height);
}
}
}
// Passes the screen position, the scroll position in dots (shake included) and the view size in
// cells.
gctrl_map_write(app, app.map_rewrite_flg, xpos, ypos, app.scr_x + shake_x, app.scr_y + shake_y, app.scr_put_size_x, app.scr_put_size_y, put_mode);
}
}
//*** 
private void gctrl_map_write(gameSystem.GameLib app, int mode, int wx, int wy, int sx, int sy, int sizex, int sizey, int put_mode) {
int pos_x;
int pos_y;
int start_wy;
int start_sy;
int min_cel_x;
int max_cel_x;
int min_cel_y;
int max_cel_y;
int ofs_x;
int ofs_y;
int start_ofs_y;
int put_w;
int put_h;
int start_put_h;
int saved_flag_3gs;
int png_idx;
int parts;
int ext;
int over;
int over_area;
int ani_idx;
int ani_frame_cnt;
int ani_parts;
int ani_speed;
int ani_frame;
int cell_st_no;
int put_size_x;
int put_size_y;
int out_parts;
int ani_mode;

// 9999 marks that no animation table applies. out_parts is what the base layer draws outside the
// scroll bounds; if it stays 65535, the null-parts entry replaces it below.
cell_st_no = 9999;
put_size_x = sizex;
put_size_y = sizey;
out_parts = 65535;
// ani_mode starts as put_mode and is capped at 2 for every mode except the mini map.
ani_mode = put_mode;
if ((app.map_size_x == 0)) {
return ;
}
wx -= screen_ofx;
wy -= screen_ofy;
// sizex and sizey change from counts of cells into the right and bottom screen edges in dots.
// Cells are 60 dots square throughout this method.
sizex = wx + 60 * sizex;
sizey = wy + 60 * sizey;
put_w = put_h = 60;
// ofs_x is how many dots of the first column lie left of the view, kept in 0..59 even for negative
// sx, because C# % keeps the dividend's sign. Example: sx -70 gives 60 - 10 = 50, and sx -60 gives
// 60, then 0. put_w is the visible width of that column.
if ((sx < 0)) {
ofs_x = 60 - (-sx % 60);
ofs_x = ofs_x % 60;
}
else {
ofs_x = sx % 60;
}
if ((ofs_x != 0)) {
put_w = 60 - ofs_x;
}
if ((sy < 0)) {
ofs_y = 60 - (-sy % 60);
ofs_y = ofs_y % 60;
}
else {
ofs_y = sy % 60;
}
if ((ofs_y != 0)) {
put_h = 60 - ofs_y;
}
start_put_h = put_h;
// Floor division into cell indices. C# division truncates toward zero, so negative values subtract
// 59 first. Example: -70 gives -129 / 60 = -2; -60 gives -1.
if ((sx < 0)) {
sx = (sx - 59) / 60;
}
else {
sx /= 60;
}
if ((sy < 0)) {
sy = (sy - 59) / 60;
}
else {
sy /= 60;
}
// These start values let every column restart its row walk from the top.
start_wy = wy;
start_sy = sy;
start_ofs_y = ofs_y;
// The scroll bounds in cells. Cells outside [min, max) are treated as out of bounds below.
min_cel_x = app.scr_min_x / 60;
max_cel_x = app.scr_max_x / 60;
min_cel_y = app.scr_min_y / 60;
max_cel_y = app.scr_max_y / 60;
__setColor(app, 0);
if ((put_mode == 999)) {
// For the mini map the right and bottom edges are divided by mini_map_zoom, matching the shrunken
// steps used when advancing.
sizex /= app.mini_map_zoom;
sizey /= app.mini_map_zoom;
}
// sys_flag_3gs is saved here and restored at the end. The mini map draws with it forced to 0 or 1;
// all other modes draw with it cleared.
saved_flag_3gs = shared_data.sys_flag_3gs;
if ((put_mode == 999)) {
if ((saved_flag_3gs != 0)) {
shared_data.sys_flag_3gs = 1;
}
else {
shared_data.sys_flag_3gs = 0;
}
}
else {
shared_data.sys_flag_3gs = 0;
if (2 <= ani_mode) {
ani_mode = 2;
}
// Animation applies only when scr_flg[139] is clear and the map's png index has an entry in
// map_ani_ofs_tbl whose first value for this mode is not -1.
png_idx = gctrl_map_png_idx_get(app);
if ((((app.scr_flg[(int)(139)] == 0) && (0 <= png_idx)) && ((png_idx < map_ani_ofs_tbl.Length)) && ((map_ani_ofs_tbl[png_idx][ani_mode][0][0] != -1)))) {
cell_st_no = png_idx;
}
}
// When zoomed, the grid is widened on each side by half the view size, rounded up. Example:
// put_size_x 10 gives ext 5, so five extra columns are drawn left and five right.
if (((layer_zoom[1] != 1.0) || (zoom_normal_flg != 0))) {
ext = (put_size_x + 1) / 2;
wx -= ext * 60;
sx -= ext;
sizex += ext * 60;
ext = (put_size_y + 1) / 2;
wy -= ext * 60;
sy -= ext;
sizey += ext * 60;
start_wy = wy;
start_sy = sy;
}
if ((put_mode == 0)) {
// For the base layer, the stop area at the player's position is looked up in the flat pair list
// (area, parts, area, parts ...) selected by scr_hensu[299]. The match supplies the parts drawn
// outside the bounds.
over_area = map_stop_area_chk(app, app.gchr_x[(int)(app.plyIdx)], app.gchr_y[(int)(app.plyIdx)]);
for (ext = 0; ext < this.map_over_ptn_tbl[(int)(app.scr_hensu[(int)(299)])].Length; ext += 2) {
if ((this.map_over_ptn_tbl[(int)(app.scr_hensu[(int)(299)])][ext] == over_area)) {
out_parts = this.map_over_ptn_tbl[(int)(app.scr_hensu[(int)(299)])][ext + 1];
break ;
}
}
}
// The texture position offset is 0.5 only while the tiles are drawn and is reset to 0 afterwards.
set_tex_pofs((float) 0.5);
pos_x = wx;
// Columns form the outer loop and rows the inner loop. Each column resets the row position, cell
// index, offset and height.
while (pos_x < sizex) {
wy = start_wy;
sy = start_sy;
ofs_y = start_ofs_y;
put_h = start_put_h;
pos_y = wy;
while (pos_y < sizey) {
// Out of bounds, the overlay modes draw nothing (-1), while the base layer and the mini map use
// out_parts.
if ((sy < min_cel_y) || (sy >= max_cel_y) || (sx < min_cel_x) || (sx >= max_cel_x)) {
if (((put_mode == 1) || (put_mode == 2) || (put_mode == 3))) {
parts = -1;
}
else {
parts = out_parts;
}
}
else if (((put_mode == 1) || (put_mode == 2))) {
// In the overlay layers, -1 means an empty cell; any other value is reduced to its low byte.
parts = app.map_ex_data[sx][sy];
if (parts != -1) {
parts = parts & 0xff;
}
}
else if ((put_mode == 3)) {
parts = app.map_ex2_data[sx][sy];
if (parts != -1) {
parts = parts & 0xff;
}
}
else {
// The base layer uses the low 16 bits, and 65535 is then swapped for the map's null parts.
parts = app.map_data_put[sx][sy] & 0xffff;
}
if ((parts == 65535)) {
parts = this.map_null_parts_idx_tbl[(int)(app.null_parts_map_num)] & 0xff;
}
if (((put_mode != 999) && (cell_st_no != 9999))) {
// Each animation entry is [parts, speed, frame...]. The frame is sysTim / speed modulo (length -
// 1). Frame 0 keeps the original parts; frame n takes element n + 1. Example: length 4, speed 8,
// sysTim 40 gives 5 % 3 = 2, so element 3 is drawn.
for (ani_idx = 0; ani_idx < this.map_ani_ofs_tbl[cell_st_no][ani_mode].Length; ani_idx++) {
ani_frame_cnt = this.map_ani_ofs_tbl[cell_st_no][ani_mode][ani_idx].Length - 1;
ani_parts = this.map_ani_ofs_tbl[cell_st_no][ani_mode][ani_idx][0];
ani_speed = this.map_ani_ofs_tbl[cell_st_no][ani_mode][ani_idx][1];
if ((ani_parts == parts)) {
ani_frame = app.sysTim / ani_speed % ani_frame_cnt;
if (ani_frame != 0) {
parts = this.map_ani_ofs_tbl[cell_st_no][ani_mode][ani_idx][(ani_frame + 2) - 1];
break ;
}
}
}
}
// The base layer and the mini map draw every cell. The overlays draw only at non-negative cell
// indices with non-empty parts.
if ((put_mode == 0)) {
drawImageMap(app, parts, pos_x, pos_y, ofs_x, ofs_y, put_w, put_h);
}
else if ((put_mode == 999)) {
drawImageMapSml(app, parts, pos_x, pos_y, ofs_x, ofs_y, put_w, put_h);
}
else if ((0 <= sx) && (0 <= sy) && (parts != -1)) {
// map_kabuse_start_tbl times 17 splits the parts numbers: mode 1 draws parts at or above the
// split, mode 2 those below it, and mode 3 draws all of map_ex2_data.
if (((put_mode == 1) && (parts >= this.map_kabuse_start_tbl[(int)(app.null_parts_map_num)] * 17))) {
drawImageMapUP(app, parts, pos_x, pos_y, ofs_x, ofs_y, put_w, put_h);
}
else if (((put_mode == 2) && (parts < this.map_kabuse_start_tbl[(int)(app.null_parts_map_num)] * 17))) {
drawImageMapUP(app, parts, pos_x, pos_y, ofs_x, ofs_y, put_w, put_h);
}
else if ((put_mode == 3)) {
drawImageMapUP(app, parts, pos_x, pos_y, ofs_x, ofs_y, put_w, put_h);
}
}
// After the first row, the vertical offset is 0 and cells are a full 60 dots, except the last,
// which is cut at the bottom edge.
ofs_y = 0;
if ((put_mode == 999)) {
// On the mini map the screen step is put_h / zoom, while the cut is scaled back into source dots.
// Example: zoom 4, sizey 100, pos_y 90 gives over 5 × 4 = 20, so put_h becomes 40.
pos_y = pos_y + put_h / app.mini_map_zoom;
put_h = 60;
if (sizey < (pos_y + 60 / app.mini_map_zoom)) {
over = (pos_y + 60 / app.mini_map_zoom) - sizey;
over *= app.mini_map_zoom;
put_h -= over;
}
}
else {
pos_y = pos_y + put_h;
put_h = 60;
// Example: sizey 500 and pos_y 480 give over 40, so the last row draws 20 dots.
if (sizey < (pos_y + 60)) {
over = (pos_y + 60) - sizey;
put_h -= over;
}
}
sy = sy + 1;
}
// Columns advance the same way as rows, with the first column's offset cleared and the last column
// cut at the right edge.
ofs_x = 0;
if ((put_mode == 999)) {
pos_x = pos_x + put_w / app.mini_map_zoom;
put_w = 60;
if (sizex < (pos_x + 60 / app.mini_map_zoom)) {
over = (pos_x + 60 / app.mini_map_zoom) - sizex;
over *= app.mini_map_zoom;
put_w -= over;
}
}
else {
pos_x = pos_x + put_w;
put_w = 60;
if (sizex < (pos_x + 60)) {
over = (pos_x + 60) - sizex;
put_w -= over;
}
}
sx = sx + 1;
}
set_tex_pofs((float) 0);
// Only the base layer sorts and flushes the queued sprites here.
if ((put_mode == 0)) {
SprReqSort(0, this.shared_data.spr_req_cnt);
SprReqTrans(0, this.shared_data.spr_req_cnt, 0);
}
shared_data.sys_flag_3gs = saved_flag_3gs;
}
//*** 
private void mini_map_write(gameSystem.GameLib app, int x, int y, int szx, int szy) {
int[] v2_scr_ofs_x = new int[2];
int[] v2_scr_ofs_y = new int[2];
int _scr_put_siz_x;
int _scr_put_siz_y;
int _view_x;
int _view_y;
int _scr_now_x;
int _scr_now_y;
int _scr_put_dot_siz_x;
int _scr_put_dot_siz_y;
int _scr_max_x;
int _scr_max_y;
int _scr_min_x;
int _scr_min_y;
int _add_scr_x;
int _add_scr_y;
int _add_scr_x_work;
int _add_scr_y_work;
int _scr_x;
int _scr_y;
int next_sroll_init;
int fill_tex_no;
int mark_x;
int mark_y;
int obj_x;
int obj_y;
int obj_ofs_x;
int obj_ofs_y;

// Returns without drawing when scr_hensu[290] is nonzero.
if ((app.scr_hensu[(int)(290)] != 0)) {
return ;
}
// Every scroll field this method overwrites is copied to locals here and written back at the end,
// so the main view's scroll and easing state come back unchanged. A field changed in between must
// be added to both lists.
_scr_put_siz_x = app.scr_put_size_x;
_scr_put_siz_y = app.scr_put_size_y;
v2_scr_ofs_x[0] = app.v2_scr_ofs_x[0];
v2_scr_ofs_y[0] = app.v2_scr_ofs_y[0];
v2_scr_ofs_x[1] = app.v2_scr_ofs_x[1];
v2_scr_ofs_y[1] = app.v2_scr_ofs_y[1];
next_sroll_init = app.next_sroll_init;
_view_x = app.view_x;
_view_y = app.view_y;
_scr_now_x = app.scr_now_x;
_scr_now_y = app.scr_now_y;
_scr_put_dot_siz_x = app.scr_put_dot_size_x;
_scr_put_dot_siz_y = app.scr_put_dot_size_y;
_scr_max_x = app.scr_max_x;
_scr_max_y = app.scr_max_y;
_scr_min_x = app.scr_min_x;
_scr_min_y = app.scr_min_y;
_add_scr_x = app.add_scr_x;
_add_scr_y = app.add_scr_y;
_add_scr_x_work = app.add_scr_x_work;
_add_scr_y_work = app.add_scr_y_work;
_scr_x = app.scr_x;
_scr_y = app.scr_y;
// A temporary view of szx by szy cells, with no extra offsets, centred on the character
// v2_scr_chr.
app.scr_put_size_x = szx;
app.scr_put_size_y = szy;
app.scr_put_dot_size_x = szx * 60;
app.scr_put_dot_size_y = szy * 60;
app.add_scr_x = app.add_scr_y = 0;
app.add_scr_x_work = app.add_scr_y_work = 0;
app.scr_now_x = app.gchr_x[(int)(app.v2_scr_chr)] - app.scr_put_dot_size_x / 2;
app.scr_now_y = app.gchr_y[(int)(app.v2_scr_chr)] - app.scr_put_dot_size_y / 2;
app.scr_x = app.scr_now_x;
app.scr_y = app.scr_now_y;
gctrl_scroll_base_pos_get(app, app.gchr_x[(int)(app.v2_scr_chr)], app.gchr_y[(int)(app.v2_scr_chr)]);
// next_sroll_init 1 makes the mode 999 call below jump to the target instead of easing.
app.next_sroll_init = 1;
gctrl_scroll_map(app, app.gchr_x[(int)(app.v2_scr_chr)], app.gchr_y[(int)(app.v2_scr_chr)], 0, 0, app.scr_put_size_x * 60, app.scr_put_size_y * 60, 1);
app.scr_x = app.scr_now_x;
app.scr_y = app.scr_now_y;
// The drawing offset is x - 1, y - 1 only for the tile draw, then set to 0.
shared_data.sys_2d_ofs_x = x - 1;
shared_data.sys_2d_ofs_y = y - 1;
gctrl_scr_map_write(app, 0, 0, 999);
shared_data.sys_2d_ofs_x = 0;
shared_data.sys_2d_ofs_y = 0;
SprReqSort(0, this.shared_data.spr_req_cnt);
SprReqTrans(0, this.shared_data.spr_req_cnt, 1);
fill_tex_no = shared_data.fill_tex_no;
// The character marker is placed at its offset from the scroll origin divided by the zoom.
// Example: zoom 4 and 120 dots right of scr_x give x + 30.
mark_x = x + (app.gchr_x[(int)(app.v2_scr_chr)] - app.scr_x) / app.mini_map_zoom;
mark_y = y + (app.gchr_y[(int)(app.v2_scr_chr)] - app.scr_y) / app.mini_map_zoom;
// Bit 2 of sysTim switches the marker colour every 4 ticks, so it blinks.
if ((((app.sysTim >> 2) & 1) != 0)) {
shared_data.fill_tex_no = -1;
__setColor(app, 16718311);
}
else {
__setColor(app, 0);
shared_data.fill_tex_no = -1;
}
_fillRect(mark_x, mark_y, 60 / app.mini_map_zoom, 60 / app.mini_map_zoom);
__setColor(app, 0);
shared_data.fill_tex_no = fill_tex_no;
// An object marker is drawn only on map scr_hensu[1442], at the cell given by scr_hensu[1443] and
// [1444], and only when its 60-dot cell overlaps the view.
if ((app.mapNum == app.scr_hensu[(int)(1442)])) {
obj_x = app.scr_hensu[(int)(1443)] * 60;
obj_y = app.scr_hensu[(int)(1444)] * 60;
obj_ofs_x = obj_x - app.scr_x;
obj_ofs_y = obj_y - app.scr_y;
if ((((obj_ofs_x + 60) > 0) && (obj_ofs_x < app.scr_put_dot_size_x)) && (((obj_ofs_y + 60) > 0) && (obj_ofs_y < app.scr_put_dot_size_y))) {
mark_x = x + obj_ofs_x / app.mini_map_zoom;
mark_y = y + obj_ofs_y / app.mini_map_zoom;
mini_map_obj_pos_draw(app, mark_x, mark_y, 60 / app.mini_map_zoom);
}
}
app.next_sroll_init = next_sroll_init;
app.view_x = _view_x;
app.view_y = _view_y;
app.scr_now_x = _scr_now_x;
app.scr_now_y = _scr_now_y;
app.scr_put_dot_size_x = _scr_put_dot_siz_x;
app.scr_put_dot_size_y = _scr_put_dot_siz_y;
app.scr_max_x = _scr_max_x;
app.scr_max_y = _scr_max_y;
app.scr_min_x = _scr_min_x;
app.scr_min_y = _scr_min_y;
app.add_scr_x = _add_scr_x;
app.add_scr_y = _add_scr_y;
app.add_scr_x_work = _add_scr_x_work;
app.add_scr_y_work = _add_scr_y_work;
app.scr_x = _scr_x;
app.scr_y = _scr_y;
app.v2_scr_ofs_x[0] = v2_scr_ofs_x[0];
app.v2_scr_ofs_y[0] = v2_scr_ofs_y[0];
app.v2_scr_ofs_x[1] = v2_scr_ofs_x[1];
app.v2_scr_ofs_y[1] = v2_scr_ofs_y[1];
app.scr_put_size_x = _scr_put_siz_x;
app.scr_put_size_y = _scr_put_siz_y;
}
//*** 
private void gctrl_v2_ctrl_draw(gameSystem.GameLib app) {
int idx;
int mark_x;
int mark_y;
int cel_x;
int cel_y;
int gauge_color;
int gauge_on;
int saved_flag_3gs;
int[] blink_tbl;

top_draw_chr_init(app);
// Runs scr_hensu[290] + 1 times. When that value is nonzero, each view gets half the screen width.
// v2_scr_push and v2_scr_pop bracket each view.
for (idx = 0; idx <= app.scr_hensu[(int)(290)]; idx++) {
app.v2_scr_idx = idx;
app.v2_scr_chr = app.scr_hensu[(int)(291 + idx)];
v2_scr_push(app, idx);
// Clipping is off while zoomed and is switched back on after the view is drawn.
if (((layer_zoom[1] != 1.0) || (zoom_normal_flg != 0))) {
clip_enable_flg = false;
}
if ((app.scr_hensu[(int)(290)] == 0)) {
gctrl_scroll_map(app, app.gchr_x[(int)(app.v2_scr_chr)], app.gchr_y[(int)(app.v2_scr_chr)], 0, 0, screen_width, screen_height, 0);
}
else {
gctrl_scroll_map(app, app.gchr_x[(int)(app.v2_scr_chr)], app.gchr_y[(int)(app.v2_scr_chr)], screen_width / 2, 0, screen_width / 2, screen_height, 0);
}
mini_map_posi_w = mini_map_posi;
if ((app.scr_flg[59] == 0)) {
// Draw order: base layer, overlay 2 and a sprite flush, then cobwebs and characters, then overlays
// 1 and 3 so those parts cover the characters. Mode 0 goes first because it advances scr_x/scr_y.
gctrl_scr_map_write(app, app.v2_scr_ofs_x[(int)(idx)], app.v2_scr_ofs_y[(int)(idx)], 0);
gctrl_scr_map_write(app, app.v2_scr_ofs_x[(int)(idx)], app.v2_scr_ofs_y[(int)(idx)], 2);
SprReqSort(0, this.shared_data.spr_req_cnt);
SprReqTrans(0, this.shared_data.spr_req_cnt, 1);
cobweb_draw(app);
char_disp(app);
gctrl_scr_map_write(app, app.v2_scr_ofs_x[(int)(idx)], app.v2_scr_ofs_y[(int)(idx)], 1);
gctrl_scr_map_write(app, app.v2_scr_ofs_x[(int)(idx)], app.v2_scr_ofs_y[(int)(idx)], 3);
char_disp_sub(app);
// The next-position marker's alpha steps through mark_alpha_tbl, one of ten entries every 4 ticks.
if ((0 <= app.ply_next_pos_disp_x) && (0 <= app.ply_next_pos_disp_y) && (app.ply_next_talk_id != 9999)) {
mark_x = app.ply_next_pos_disp_x - app.scr_x + app.map_write_ofx + app.map_stop_err_ofx - screen_ofx;
mark_y = app.ply_next_pos_disp_y - app.scr_y + app.map_write_ofy - screen_ofy;
draw_ptn_sub2(app, 114, mark_x, mark_y + 32, 100, 100, 0, 100 - this.mark_alpha_tbl[app.sysTim / 4 % 10], 100, 0, 0, 0, 0, 0, 0);
}
// Queued sprites are flushed once with sys_flag_3gs cleared, and the flag is then restored.
if ((shared_data.sys_flag_3gs != 0)) {
saved_flag_3gs = shared_data.sys_flag_3gs;
shared_data.sys_flag_3gs = 0;
SprReqSort(0, this.shared_data.spr_req_cnt);
SprReqTrans(0, this.shared_data.spr_req_cnt, 1);
shared_data.sys_flag_3gs = saved_flag_3gs;
}
fukidasi_draw(app);
map_top_obj_chk(app);
map_top_obj_draw(app);
top_draw_chr_disp(app);
SprReqSort(0, this.shared_data.spr_req_cnt);
SprReqTrans(0, this.shared_data.spr_req_cnt, 1);
mini_map_posi = -1;
}
else {
// When scr_flg[59] is set, only a 1×1 rectangle is drawn for the view.
__setColor(app, 0);
_fillRect(0, 0, 1, 1);
}
if (((layer_zoom[1] != 1.0) || (zoom_normal_flg != 0))) {
clip_enable_flg = true;
}
v2_scr_pop(app, idx);
}
// In split mode, a 2-dot bar straddles the left edge of view 1 for its full height.
if ((app.scr_hensu[(int)(290)] != 0)) {
__setColor(app, 16777215);
_fillRect(app.v2_scr_ofs_x[1] - 1, app.v2_scr_ofs_y[1], 2, app.v2_scr_put_dot_size_y[1]);
}
map_floor_num_sp_get(app);
if ((app.map_floor_num_flo != 0))
{
map_floor_num_draw(app);
}
req_flush(1);
g2d_req_init(layer_zoom[cam_layer]);
map_top_obj_draw2(app);
top_half_draw(app);
if ((!Scr_lock_chk(app) && (app.scr_msg_wait == 0) && (app.encounter_init_flg == 0)) && (app.sys_save[(int)(61)] != 0) && (app.map_emy_flg != 0))
{
if (((app.scr_hensu[(int)(1094)] == 0) || (monster_lv_chk(app, app.map_emy_data[(int)((app.gchr_x[(int)(app.plyIdx)] / app.map_cel_size))][(int)((app.gchr_y[(int)(app.plyIdx)] / app.map_cel_size))]) != 0)))
{
if (((0 <= app.scr_hensu[(int)(1106)]) && ((app.scr_flg[37] != 2) && (app.scr_flg[37] != 3))))
{
blink_tbl = new int[] { 100, 90, 80, 70, 80, 90 };
gauge_on = 1;
cel_x = app.gchr_x[(int)(app.plyIdx)] / app.map_cel_size;
cel_y = app.gchr_y[(int)(app.plyIdx)] / app.map_cel_size;
// The gauge is hidden on a cell inside the 256×256 grid whose map_emy_data is negative, when
// scr_flg[37] is 0 and scr_flg[28] is at least 16.
if (((((((0 <= cel_x) && ((cel_x < 256))) && ((0 <= cel_y))) && ((cel_y < 256))) && ((app.map_emy_data[(int)(cel_x)][(int)(cel_y)] < 0))) && ((((app.scr_flg[37] == 0) && ((16 <= app.scr_flg[28]))))))) {
gauge_on = 0;
}
gauge_color = 0;
// The thresholds are in units of cel_move_cnt × 4. With cel_move_cnt 4 the unit is 16: up to 80,
// up to 144 and up to 224 give the three colours, and above 224 no gauge is drawn.
if ((app.scr_hensu[(int)(1106)] <= 5 * cel_move_cnt * 4))
{
gauge_color = 16711680;
}
else if ((app.scr_hensu[(int)(1106)] <= 9 * cel_move_cnt * 4))
{
gauge_color = 16744448;
if ((app.scr_hensu[(int)(1106)] <= 8 * cel_move_cnt * 4))
{
// Below 8 units, bits 8-15 of the colour drop by 42 for each whole unit under 8. Example: unit 16
// and value 100 give 100 / 16 = 6, so (8 - 6) × 42 = 84 is taken from those bits.
gauge_color -= ((8 - app.scr_hensu[(int)(1106)] / (cel_move_cnt * 4)) * 42) << 8;
}
}
else if ((app.scr_hensu[(int)(1106)] <= 14 * cel_move_cnt * 4))
{
gauge_color = 16776960;
if ((app.scr_hensu[(int)(1106)] <= 13 * cel_move_cnt * 4))
{
gauge_color -= ((13 - app.scr_hensu[(int)(1106)] / (cel_move_cnt * 4)) * 42) << 8;
}
}
if (((gauge_color != 0) && (gauge_on != 0))) {
// Two 40-dot bands run down the left and right edges, their gradients running in opposite
// directions. Their strength is 80 × a blink_tbl entry / 100, cycling through six entries every 4
// ticks.
fillRectGradationRGB(-screen_ofx, -screen_ofy, 40, screen_height, gauge_color, gauge_color, 80 * blink_tbl[app.sysTim / 4 % 6] / 100, 0, 1);
fillRectGradationRGB(-screen_ofx + screen_width - 40, -screen_ofy, 40, screen_height, gauge_color, gauge_color, 0, 80 * blink_tbl[app.sysTim / 4 % 6] / 100, 1);
}
}
}
}
return ;
}
//*** 
private void gctrl_v2_scr_push(gameSystem.GameLib app, int idx) {
// Loads view idx's stored scroll set into the shared fields. v2_old_scr_x becomes the displayed
// position and v2_scr_x the target.
app.add_scr_x = app.v2_add_scr_x[idx];
app.add_scr_y = app.v2_add_scr_y[idx];
app.scr_x = app.scr_y = -1;
app.scr_now_x = app.v2_scr_x[idx];
app.scr_now_y = app.v2_scr_y[idx];
app.scr_x = app.v2_old_scr_x[idx];
app.scr_y = app.v2_old_scr_y[idx];
app.scr_min_x = app.v2_scr_min_x[idx];
app.scr_min_y = app.v2_scr_min_y[idx];
app.scr_max_x = app.v2_scr_max_x[idx];
app.scr_max_y = app.v2_scr_max_y[idx];
app.scr_put_size_x = app.v2_scr_put_size_x[idx];
app.scr_put_size_y = app.v2_scr_put_size_y[idx];
app.scr_put_dot_size_x = app.v2_scr_put_dot_size_x[idx];
app.scr_put_dot_size_y = app.v2_scr_put_dot_size_y[idx];
app.scr_ofs_x = app.v2_scr_ofs_x[idx];
app.scr_ofs_y = app.v2_scr_ofs_y[idx];
}
//*** 
private void gctrl_v2_scr_pop(gameSystem.GameLib app, int idx) {
// Stores the shared fields back for view idx; v2_scr_x and v2_scr_now_x both receive scr_now_x.
app.v2_old_scr_x[idx] = app.scr_x;
app.v2_old_scr_y[idx] = app.scr_y;
app.v2_scr_x[idx] = app.scr_now_x;
app.v2_scr_y[idx] = app.scr_now_y;
app.v2_add_scr_x[idx] = app.add_scr_x;
app.v2_add_scr_y[idx] = app.add_scr_y;
app.v2_scr_now_x[idx] = app.scr_now_x;
app.v2_scr_now_y[idx] = app.scr_now_y;
app.v2_scr_min_x[idx] = app.scr_min_x;
app.v2_scr_min_y[idx] = app.scr_min_y;
app.v2_scr_max_x[idx] = app.scr_max_x;
app.v2_scr_max_y[idx] = app.scr_max_y;
app.v2_scr_put_size_x[idx] = app.scr_put_size_x;
app.v2_scr_put_size_y[idx] = app.scr_put_size_y;
app.v2_scr_put_dot_size_x[idx] = app.scr_put_dot_size_x;
app.v2_scr_put_dot_size_y[idx] = app.scr_put_dot_size_y;
app.v2_scr_ofs_x[idx] = app.scr_ofs_x;
app.v2_scr_ofs_y[idx] = app.scr_ofs_y;
}
//*** 
private void gctrl_v2_scr_stop_set(gameSystem.GameLib app, int idx, int min_x, int min_y, int max_x, int max_y) {
// Only records the bounds for view idx; the shared fields change at that view's next push.
app.v2_scr_min_x[idx] = min_x;
app.v2_scr_min_y[idx] = min_y;
app.v2_scr_max_x[idx] = max_x;
app.v2_scr_max_y[idx] = max_y;
}
//*** 
private void gctrl_v2_scr_data_set(gameSystem.GameLib app, int idx, int chr, int ofs_x, int ofs_y, int put_x, int put_y, int put_dot_x, int put_dot_y) {
// The view layout is set when map_continue_flg is set or bit 2048 of scr_hensu[1434] is clear. The
// target is always reset to the character's position, without centring.
if (((app.map_continue_flg != 0) || ((app.scr_hensu[(int)(1434)] & 2048) == 0)))
{
app.scr_hensu[(int)(291 + idx)] = (short) ((short) chr);
app.v2_scr_put_size_x[idx] = put_x;
app.v2_scr_put_size_y[idx] = put_y;
app.v2_scr_put_dot_size_x[idx] = put_dot_x;
app.v2_scr_put_dot_size_y[idx] = put_dot_y;
app.v2_scr_ofs_x[idx] = ofs_x;
app.v2_scr_ofs_y[idx] = ofs_y;
}
app.v2_scr_x[idx] = app.gchr_x[chr];
app.v2_scr_y[idx] = app.gchr_y[chr];
}
//*** 
private int gctrl_v2_chr_view_idx_get(gameSystem.GameLib app, int chr) {
// Returns 1 only when chr is in the second view slot and not also in the first; otherwise it
// returns 0.
if ((app.scr_hensu[292] == chr)) {
if ((app.scr_hensu[291] != chr)) {
return 1;
}
}
return 0;
}
//*** 
private int gctrl_v2_chr_view_idx_area_get(gameSystem.GameLib app, int chr) {
int tmp;
int tmp_x;
int t_x;
int t_y;
int t_w;
int t_h;

// Returns the first view index, 0 to scr_hensu[290], whose area extended 60 dots up and left
// overlaps the character's box, or -1 if none does. Example: view x 600, width 600: t_x 550 with
// t_w 20 counts, since 570 > 540.
t_x = app.gchr_x[(int)(chr)];
t_y = app.gchr_y[(int)(chr)];
t_w = app.gchr_atr_size_x[(int)(chr)];
t_h = app.gchr_atr_size_y[(int)(chr)];
tmp_x = (int) 0;
for (; ; ) {
tmp = tmp_x;
if (app.scr_hensu[(int)(290)] < tmp) {
break ;
}
if ((((t_x + t_w) > (app.v2_scr_x[(int)(tmp)] - 60)) && ((t_x < (app.v2_scr_x[(int)(tmp)] + app.v2_scr_put_dot_size_x[(int)(tmp)]))) && ((t_y + t_h) > (app.v2_scr_y[(int)(tmp)] - 60)))) {
if ((t_y < (app.v2_scr_y[(int)(tmp)] + app.v2_scr_put_dot_size_y[(int)(tmp)]))) {
return (int) tmp;
}
}
tmp_x += 1;
}
return -1;
}
//*** 
private void gctrl_char_view_change(gameSystem.GameLib app, int num) {
int tmp;
int tmp_x;

// The scroll origin is computed under the bounds left by gctrl_map_stop_set, and those bounds are
// copied to the matching view.
gctrl_map_stop_set(app, app.gchr_x[(int)(num)], app.gchr_y[(int)(num)]);
if ((app.scr_hensu[(int)(290)] == 0)) {
gctrl_scroll_base_pos_get(app, app.gchr_x[(int)(num)], app.gchr_y[(int)(num)]);
app.v2_scr_x[0] = app.scr_now_x;
app.v2_scr_y[0] = app.scr_now_y;
app.scr_hensu[(int)(291)] = (short) ((short) num);
gctrl_v2_scr_stop_set(app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
}
else
{
// In split mode, slots 0 and 1 are searched for num. If neither holds it, only next_sroll_init
// changes.
tmp_x = (int) 0;
for (; ; ) {
tmp = tmp_x;
if (1 < tmp) {
break ;
}
if ((app.scr_hensu[(int)(291 + tmp)] == num)) {
gctrl_scroll_base_pos_get(app, app.gchr_x[(int)(num)], app.gchr_y[(int)(num)]);
app.v2_scr_x[(int)(tmp)] = app.scr_now_x;
app.v2_scr_y[(int)(tmp)] = app.scr_now_y;
gctrl_v2_scr_stop_set(app, tmp, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
break ;
}
tmp_x += 1;
}
}
// Adding 5 makes the next five scroll updates in gctrl_scr_map_write jump instead of ease.
app.next_sroll_init += 5;
}
//*** 
private int gctrl_v2_chr_view_chk(gameSystem.GameLib app, int chr) {
// Returns 0 for the first slot, 1 for the second only when scr_hensu[290] is exactly 1, and -1
// otherwise.
if ((app.scr_hensu[(int)(291)] == chr)) {
return 0;
}
else if ((app.scr_hensu[(int)(290)] == 1) && (app.scr_hensu[(int)(292)] == chr)) {
return 1;
}
return -1;
}
}
