/*
 * Minimap markers, floor-name banner, map-tile animation lookup, ship-button state, route shifting
 * and a small menu stack, all reading and writing the shared GameLib state passed as app. Drawing
 * helpers change the current color and sometimes shared_data.fill_tex_no, and the minimap helpers
 * restore the texture number before returning. mini_map_obj_pos_set must run before
 * mini_map_pos_draw, because the draw only places the object marker when mini_map_obj_act is set.
 * map_floor_num_get fills the floor fields, and map_floor_num_sp_get may then override them before
 * map_floor_num_draw reads them. Menus live in menu_func_tbl as [ctrl, draw, ret] delegate
 * triples, with delegate_idx as the stack height; menu_init must run before the other menu
 * helpers.
 */
using System;

using UnityEngine;


public partial class gameSystem {
    /// <summary>
    /// Converts a cell position on map mapNum into minimap pixel coordinates for the object marker,
    /// using a row of mini_map_png_data_tbl (map number, size index, base x, base y).
    /// </summary>
    private void mini_map_obj_pos_set(gameSystem.GameLib app, int mapNum, int mx, int my) {
        // Cleared first so a marker from an earlier call is not drawn when no row matches or the
        // position is (0,0).
        app.mini_map_obj_act = 0;
        if (mx != 0 || my != 0) {
            if (app.scr_flg[KEY_DIR_25] != 0) {
                // The table ends at a row whose first entry is -1; a map with no row leaves the
                // marker off.
                for (int idx = 0; this.mini_map_png_data_tbl[idx][0] != -1; idx++) {
                    if (this.mini_map_png_data_tbl[idx][0] == mapNum) {
                        int mapW, mapH, offX, offY, baseX, baseY;
                        int sizeIdx = (int)this.mini_map_png_data_tbl[idx][1];
                        int pngSize = (int)this.mini_map_png_size_tbl[sizeIdx];
                        baseX = (int)this.mini_map_png_data_tbl[idx][2];
                        baseY = (int)this.mini_map_png_data_tbl[idx][3];
                        // Map size in the same 60-unit pixels used for positions, so offX comes
                        // out as mx * pngSize / map_size_x.
                        mapW = (int)app.map_size_x * 60;
                        mapH = (int)app.map_size_y * 60;
                        // Multiplying before dividing keeps precision: with map_size_x 40, pngSize
                        // 200 and mx 10, offX = 10*60*200/2400 = 50.
                        offX = mx * 60 * pngSize / mapW;
                        offY = my * 60 * pngSize / mapH;
                        app.mini_map_obj_px = (short)(baseX + offX);
                        app.mini_map_obj_py = (short)(baseY + offY);
                        app.mini_map_obj_act = 1;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the blinking player square and, if active, the object marker on the minimap whose
    /// top-left is at (wx, wy).
    /// </summary>
    private void mini_map_pos_draw(gameSystem.GameLib app,int wx,int wy) {
        int markSize;
        int offX;
        int offY;
        int drawX;
        int drawY;
        int mapW;
        int mapH;
        int shift;
        // fill_tex_no is set to -1 for a plain fill and restored from this copy afterwards.
        int oldTexNo = this.shared_data.fill_tex_no;
        mapW = (int)app.map_size_x * 60;
        mapH = (int)app.map_size_y * 60;
        // gchr_x is in 60-unit pixels, so scaling by png_siz/mapW maps it onto the minimap; gchr_x
        // 1200, png_siz 200, map width 2400 gives 100.
        offX = (int)app.gchr_x[(int)app.v2_scr_chr] * (int)app.mini_map_png_siz / mapW;
        offY = (int)app.gchr_y[(int)app.v2_scr_chr] * (int)app.mini_map_png_siz / mapH;
        drawX = wx + offX + (int)app.mini_map_png_px;
        drawY = wy + offY + (int)app.mini_map_png_py;
        // Bit 2 of sysTim switches the fill color every 4 ticks to make the marker blink.
        if (((int)app.sysTim >> 2 & 1) != 0) {
            this.shared_data.fill_tex_no = -1;
            this.__setColor(app,16718311);
        }
        else {
            this.__setColor(app,0);
            this.shared_data.fill_tex_no = -1;
        }
        // One map cell scaled to minimap size; 60*200/2400 = 5.
        markSize = 60 * (int)app.mini_map_png_siz / mapW;
        // Too small to see, so it grows to 8 and moves up-left by half the growth to stay
        // centered: 5 becomes 8 with a shift of 1.
        if (markSize < 8) {
            shift = (8 - markSize) / 2;
            drawX -= shift;
            drawY -= shift;
            markSize = 8;
        }
        // Color is reset to 0 after this fill so later drawing does not inherit the blink color.
        this._fillRect(drawX,drawY,markSize,markSize);
        this.__setColor(app,0);
        this.shared_data.fill_tex_no = oldTexNo;
        // The object marker reuses markSize so both squares look the same size.
        if ((int)app.mini_map_obj_act != 0) {
            drawX = wx + (int)app.mini_map_obj_px;
            drawY = wy + (int)app.mini_map_obj_py;
            this.mini_map_obj_pos_draw(app,drawX,drawY,markSize);
        }
    }

    /// <summary>
    /// Draws three nested squares of size ww, the outer one at (wx, wy), each inset by step on
    /// every side with its own color.
    /// </summary>
    private void mini_map_obj_pos_draw(gameSystem.GameLib app,int wx,int wy,int ww) {
        int layer;
        int colorIdx;
        int step;
        // Four palettes of three colors: outer square, middle, inner.
        int[][] colors = new int[][]{new int[]{16711680,16777215,16744833},new int[]{16744833,16744833,16777215},new int[]{16777215,16711680,16744833},new int[]{16744833,16744833,16711680}};
        // Moves to the next palette every 4 ticks and cycles through all four.
        colorIdx = ((int)app.sysTim >> 2) % 4;
        // Inset is a sixth of the side: ww 30 gives step 5 and squares of 30, 20 and 10; ww 8
        // gives step 1 and 8, 6, 4.
        step = ww / 3 / 2;
        if (step <= 0) {
            step = 1;
        }
        this.__setColor(app,colors[colorIdx][0]);
        this._fillRect(wx,wy,ww,ww);
        // ww is clamped to 1 so a tiny marker still draws its inner squares.
        for (layer = 0; layer < 2; layer++) {
            wx += step;
            wy += step;
            ww -= step * 2;
            if (ww <= 0) {
                ww = 1;
            }
            this.__setColor(app,colors[colorIdx][layer + 1]);
            this._fillRect(wx,wy,ww,ww);
        }
    }

    /// <summary>
    /// Draws rectangular outlines around the rectangle (x, y, w, h), each one outside the last.
    /// </summary>
    private void mini_map_waku_draw(gameSystem.GameLib app,int x,int y,int w,int h) {
        int idx;
        int border;
        // Each row is {border width, color}; the row {-1} ends the list.
        int[][] frames = new int[][]{new int[]{2,8421504},new int[]{2,16777215},new int[]{-1}};
        // Each pass grows the rectangle by the border on every side and draws four strips; with x
        // 100 and w 200 the first ring spans x 98 w 204, the second x 96 w 208.
        for (idx = 0; frames[idx][0] != -1; idx++) {
            border = frames[idx][0];
            x -= border;
            y -= border;
            w += border * 2;
            h += border * 2;
            this.__setColor(app,frames[idx][1]);
            this._fillRect(x,y,w,border);
            this._fillRect(x,y,border,h);
            this._fillRect(x,y + h - border,w,border);
            this._fillRect(x + w - border,y,border,h);
        }
    }

    /// <summary>
    /// Returns the pause state to mode 0 with no kill request.
    /// </summary>
    private void scr_go_pause_init(gameSystem.GameLib app) {
        this.scr_go_pause_req(app,0);
    }

    /// <summary>
    /// Mode 2 only raises the kill request and keeps the current mode, so the running handler can
    /// shut itself down on its next call.
    /// </summary>
    private void scr_go_pause_req(gameSystem.GameLib app,int mode) {
        if (mode == 2) {
            app.scr_go_pause_kill = 1;
        }
        else {
            app.scr_go_pause_mode = (short)mode;
            app.scr_go_pause_kill = 0;
        }
    }

    /// <summary>
    /// Only mode 1 has a handler, the shop; other modes do nothing here.
    /// </summary>
    private void scr_go_pause_ctrl(gameSystem.GameLib app) {
        short mode = (short)app.scr_go_pause_mode;
        if (mode == 1) {
            this.scr_go_pause_shop_exec(app);
        }
    }

    /// <summary>
    /// Runs the shop each frame until it ends, through a kill request or by scr_hensu[303] reaching
    /// 0.
    /// </summary>
    private void scr_go_pause_shop_exec(gameSystem.GameLib app) {
        // On kill, clears the shop selection, resets the mode and drops both key-change flags.
        if ((int)app.scr_go_pause_kill != 0) {
            app.scr_hensu[303] = 0;
            this.scr_go_pause_init(app);
            app.chg_key_flg = app.chg_key_flgw = 0L;
        }
        else {
            // Set on every frame the shop runs, before select_shop_item handles selection
            // scr_hensu[303].
            app.sftKeyChg = 3;
            this.select_shop_item(app,(int)app.scr_hensu[303]);
            // When the shop leaves scr_hensu[303] at 0 it is finished and the pause mode goes back
            // to 0.
            if ((int)app.scr_hensu[303] == 0) {
                this.scr_go_pause_init(app);
            }
        }
    }

    /// <summary>
    /// Splits mapNum into a table row and column: the low 2 bits pick the floor column (0 to 3),
    /// the next 6 bits the row (0 to 63). mapNum 22 gives column 2, row 5.
    /// </summary>
    private void map_floor_num_get(gameSystem.GameLib app,int mapNum) {
        int idx;
        int row;
        int col = mapNum & 3;
        row = mapNum >> 2 & 63;
        app.map_floor_num_flo = this.map_floor_num_tbl[row][col];
        // Column 9 of the same row holds the name index used for every floor column of that row.
        app.map_floor_num_nam = this.map_floor_num_tbl[row][9];
        app.map_floor_num_typ = 0;
        app.map_floor_num_idx = 0;
        // Special maps are listed in map_floor_num_sp_tbl as {map, type, data index}, ended by -1;
        // the first match wins and any other map keeps type 0.
        for (idx = 0; this.map_floor_num_sp_tbl[idx][0] != -1; idx++) {
            if (this.map_floor_num_sp_tbl[idx][0] == mapNum) {
                app.map_floor_num_typ = this.map_floor_num_sp_tbl[idx][1];
                app.map_floor_num_idx = this.map_floor_num_sp_tbl[idx][2];
                break;
            }
        }
    }

    /// <summary>
    /// Picks a floor and name from the special data row chosen by the type set in
    /// map_floor_num_get; an out-of-range pick leaves the plain values in place.
    /// </summary>
    private void map_floor_num_sp_get(gameSystem.GameLib app) {
        int type = app.map_floor_num_typ;
        int dataIdx = app.map_floor_num_idx;
        int sel = -1;
        int count = 0;
        // Counts data rows up to the one whose first value is 99; with type 0 the count stays 0,
        // so nothing is overridden.
        if (type != 0 && dataIdx >= 0) {
            count = 0;
            while (this.map_floor_num_sp_data[dataIdx][count][0] != 99) {
                count++;
            }
        }
        switch (type) {
        case 1:
            sel = (int)app.scr_stop_idx;
            break;
        case 2:
            // Type 2 indexes by the player's height for the direction it faces, masked to 0 to 3.
            sel = (int)app.gchr_height[(int)app.plyIdx][(int)app.gchr_muki[(int)app.plyIdx] & 3];
            break;
        }
        // Rows are {floor, name index}.
        if (sel >= 0 && sel < count) {
            app.map_floor_num_flo = (short)this.map_floor_num_sp_data[dataIdx][sel][0];
            app.map_floor_num_nam = (short)this.map_floor_num_sp_data[dataIdx][sel][1];
        }
    }

    /// <summary>
    /// Draws the map name and floor in a box centered at the top of the screen, unless a floor of
    /// 0, message wait 3, the script lock or script flag 15 hides it.
    /// </summary>
    private void map_floor_num_draw(gameSystem.GameLib app) {
        int show = 1;
        if ((long)app.map_floor_num_flo == 0L || (int)app.scr_msg_wait == 3 || this.Scr_lock_chk(app) || app.scr_flg[15] != 0) {
            show = 0;
        }
        if (show > 0) {
            int floor = (int)app.map_floor_num_flo;
            int nameIdx = (int)app.map_floor_num_nam;
            string text;
            if (gameSystem.japan) {
                text = gameSystem.map_str[nameIdx];
            }
            else {
                text = gameSystem.eng_map_str[nameIdx];
            }
            // Positive floors print as "nF"; negative ones flip sign and print with B, so -2
            // prints "B2F".
            if (floor > 0) {
                string baseText = text;
                text = baseText + " : " + floor + "F";
            }
            else {
                floor *= -1;
                string baseText = text;
                text = baseText + " : B" + floor + "F";
            }
            // Offsets are zeroed so the box and sprites use screen coordinates.
            this.shared_data.sys_2d_ofs_x = 0;
            this.shared_data.sys_2d_ofs_y = 0;
            // Width is the text width plus 32 padding, and the box is centered horizontally.
            int width = this.get_str_width(text) + 32;
            int height = 40;
            int posX = (this.screen_width - width) / 2;
            // Vertical position follows cock_draw_alpha, so the banner moves with that value.
            int posY = app.cock_draw_alpha - 100;
            // Bottom edge of the banner, kept for other drawing to place itself below it.
            this.map_name_pos_y = posY + height;
            this.fillRectRGB(posX,posY,width,height,-2145378272,-1,1);
            int srcX = 0;
            int srcY = 0;
            int srcW = 160;
            int srcH = 50;
            // Draws a 160x50 piece of font texture 2 centered on the box's left edge.
            this.SprReqSub(this.shared_data.sys_tex_font[2],posX - (srcW >> 1),posY,srcX / 1,srcY / 1,srcW / 1,srcH / 1,0,0,100,100,0,-1,0,100,100);
            // The right-edge piece is the next 50 rows of the same texture.
            srcY = srcH;
            this.SprReqSub(this.shared_data.sys_tex_font[2],posX + width - (srcW >> 1),posY,srcX / 1,srcY / 1,srcW / 1,srcH / 1,0,0,100,100,0,-1,0,100,100);
            this.__setColor(app,16777215);
            // Passes the box's horizontal middle and a 4-pixel top inset.
            this.drawString_sub(app,text,posX + width / 2,posY + 4,1);
        }
    }

    /// <summary>
    /// Records mapNum as the home map in scr_hensu[1441], but only while flag 1660 is clear and the
    /// map is listed in home_map_pos_tbl.
    /// </summary>
    private void home_map_set(gameSystem.GameLib app,int mapNum) {
        if (app.scr_flg[1660] == 0 && this.home_map_idx_get(app,mapNum) != -1) {
            app.scr_hensu[1441] = (short)mapNum;
        }
    }

    /// <summary>
    /// Linear search of home_map_pos_tbl up to its -1 row; returns the row index or -1.
    /// </summary>
    private int home_map_idx_get(gameSystem.GameLib app,int mapNum) {
        int idx;
        int found = -1;
        idx = 0;
        for (; this.home_map_pos_tbl[idx][0] != -1; idx++) {
            int mapNo = (int)this.home_map_pos_tbl[idx][0];
            if (mapNo == mapNum) {
                found = idx;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Allocates the inner arrays of the jagged work arrays; it must run before any code indexes
    /// map_data, gchr_height or the other buffers set here.
    /// </summary>
    private void gctrl_mem_init(gameSystem.GameLib app) {
        int idx = 0;
        for (; idx < 180; idx++) {
            app.gchr_height[idx] = new sbyte[4];
        }
        idx = 0;
        for (; idx < 12; idx++) {
            app.ply_pos_buf[idx] = new short[2];
        }
        idx = 0;
        for (; idx < 256; idx++) {
            app.map_data[idx] = new int[256];
            app.map_data_put[idx] = new int[256];
            app.map_atr_cnt[idx] = new sbyte[256];
            app.map_dat_height[idx] = new sbyte[256];
        }
        idx = 0;
        for (; idx < 8; idx++) {
            this.spc_key_buff[idx] = new long[6];
        }
        idx = 0;
        for (; idx < 2; idx++) {
            app.hako_nose_chr[idx] = new sbyte[9];
        }
    }

    /// <summary>
    /// Reads fname into the shared any_buff, up to 524288 bytes, and returns cache index 0 on a
    /// positive size or -1 otherwise.
    /// </summary>
    private int file_cash_set(string fname) {
        int cacheIdx;
        int size;
        sbyte[] buff = Glb.Wk.game_system.gameLibWork.any_buff;
        size = file_read(fname,buff,0,524288);
        cacheIdx = -1;
        if (size > 0) {
            cacheIdx = 0;
            // file_cash_buff refers to the same array as any_buff, so its contents hold only until
            // something else writes into that buffer; only slot 0 of the size table is filled.
            this.file_cash_buff = buff;
            this.file_cash_buff_size[cacheIdx] = size;
        }
        return cacheIdx;
    }

    /// <summary>
    /// Returns the single cached buffer for any fidx.
    /// </summary>
    private sbyte[] file_cash_buff_get(int fidx) {
        sbyte[] buff = this.file_cash_buff;
        return buff;
    }

    private int file_cash_size_get(int fidx) {
        return this.file_cash_buff_size[fidx];
    }

    /// <summary>
    /// Returns the tile pattern at pixel (x, y) for layer 0 (map_data_put) or layer 1
    /// (map_ex_data), replaced by an animation frame when the map has an animation table.
    /// </summary>
    private int map_ptn_no_get(gameSystem.GameLib app,int x,int y,int layer) {
        int minX;
        int minY;
        int maxX;
        int maxY;
        int pngIdx;
        int animIdx;
        int cellX;
        int cellY;
        int ptnNo;
        int tblIdx = 9999;
        // Bounds in cells; cells outside [min, max) read as pattern 0.
        minX = (int)app.scr_min_x / 60;
        maxX = (int)app.scr_max_x / 60;
        minY = (int)app.scr_min_y / 60;
        maxY = (int)app.scr_max_y / 60;
        pngIdx = this.gctrl_map_png_idx_get(app);
        // An animation table is used only if the map's index is in range and that layer's first
        // row does not start with -1; 9999 means none.
        if (pngIdx >= 0 && pngIdx < this.map_ani_ofs_tbl.Length && (int)this.map_ani_ofs_tbl[pngIdx][layer][0][0] != -1) {
            tblIdx = pngIdx;
        }
        cellX = x / 60;
        cellY = y / 60;
        if (cellY < minY || cellY >= maxY || cellX < minX || cellX >= maxX) {
            ptnNo = 0;
        }
        else if (layer == 0) {
            // Only the low 16 bits of map_data_put hold the pattern.
            ptnNo = (int)app.map_data_put[cellX][cellY] & 65535;
        }
        else {
            ptnNo = (int)app.map_ex_data[cellX][cellY];
            // -1 in the extra layer is kept as is; other values keep only their low 8 bits.
            if ((long)ptnNo != -1L) {
                ptnNo &= 255;
            }
        }
        if (tblIdx != 9999) {
            for (animIdx = 0; animIdx < this.map_ani_ofs_tbl[tblIdx][layer].Length; animIdx++) {
                // Each row is {base pattern, wait, frame 1, frame 2, ...}, so frames = Length - 1,
                // with frame 0 being the base itself.
                int frameCount = (int)this.map_ani_ofs_tbl[tblIdx][layer][animIdx].Length - 2 + 1;
                int basePtn = (int)this.map_ani_ofs_tbl[tblIdx][layer][animIdx][0];
                int wait = (int)this.map_ani_ofs_tbl[tblIdx][layer][animIdx][1];
                if (basePtn == ptnNo) {
                    // Frame = sysTim / wait mod frames; for row {10, 8, 11, 12} and sysTim 20 this
                    // is 2, giving entry 3, pattern 12. Frame 0 leaves the base and the search
                    // goes on.
                    pngIdx = (int)app.sysTim / wait % frameCount;
                    if (pngIdx != 0) {
                        ptnNo = (int)this.map_ani_ofs_tbl[tblIdx][layer][animIdx][2 + pngIdx - 1];
                        break;
                    }
                }
            }
        }
        return ptnNo;
    }

    /// <summary>
    /// Finds the first row of map_png_name_tbl that contains the attribute-file name of the current
    /// map scr_hensu[299], or -1.
    /// </summary>
    private int gctrl_map_png_idx_get(gameSystem.GameLib app) {
        int tblIdx;
        int nameIdx;
        int found = -1;
        for (tblIdx = 0; tblIdx < this.map_png_name_tbl.Length; tblIdx++) {
            for (nameIdx = 0; nameIdx < this.map_png_name_tbl[tblIdx].Length; nameIdx++) {
                if (this.map_atr_file_table[(int)app.scr_hensu[299]][1] == this.map_png_name_tbl[tblIdx][nameIdx]) {
                    found = tblIdx;
                    // Setting tblIdx past the end with the break leaves both loops.
                    tblIdx = this.map_png_name_tbl.Length;
                    break;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Clears the ship button type so no ship button is shown.
    /// </summary>
    private void ship_btn_ctrl_init(gameSystem.GameLib app) {
        app.ship_btn_ctrl_typ = 0;
    }

    /// <summary>
    /// Sets ship_btn_ctrl_typ from the ride state in the low byte of flag 37, only on map 0;
    /// elsewhere it is reset to 0.
    /// </summary>
    private void ship_btn_ctrl(gameSystem.GameLib app,int tid) {
        if ((int)app.scr_hensu[299] == 0) {
            // 0 means not riding: tid 2 gives type 2, tid 1 gives type 3. Ride 1 gives type 1 only
            // when ship_oriru_chk passes; ride 2 always gives 1.
            int rideType = app.scr_flg[37] & 255;
            app.ship_btn_ctrl_typ = 0;
            if (rideType == 0) {
                if (tid == 2) {
                    app.ship_btn_ctrl_typ = 2;
                }
                else if (tid == 1) {
                    app.ship_btn_ctrl_typ = 3;
                }
            }
            else if (rideType == 1) {
                if (this.ship_oriru_chk(app) != 0) {
                    app.ship_btn_ctrl_typ = 1;
                }
            }
            else if (rideType == 2) {
                app.ship_btn_ctrl_typ = 1;
            }
        }
        else if ((int)app.ship_btn_ctrl_typ != 0) {
            app.ship_btn_ctrl_typ = 0;
        }
    }

    /// <summary>
    /// Chooses which select button to show, from 0 (none) to 7, for select_btn_draw.
    /// </summary>
    private int select_btn_typ_get(gameSystem.GameLib app) {
        int btnTyp = 0;
        // Default 1 when sys_save[16] is above 1 and sys_save[19] is 0.
        if ((int)app.sys_save[16] > 1 && (int)app.sys_save[19] == 0) {
            btnTyp = 1;
        }
        // Ride state overrides the default: ride 2 gives 5, ride 1 with ship type 1 gives 7, and
        // any other ride value uses ship types 2 and 3 to give 2 and 6.
        int rideType = app.scr_flg[37] & 255;
        if (rideType == 2) {
            btnTyp = 5;
        }
        else if (rideType == 1) {
            if ((int)app.ship_btn_ctrl_typ == 1) {
                btnTyp = 7;
            }
        }
        else if ((int)app.ship_btn_ctrl_typ == 2) {
            // Any other combination keeps the default from above.
            btnTyp = 2;
        }else if ((int)app.ship_btn_ctrl_typ == 3) {
                btnTyp = 6;
        }
        return btnTyp;
    }

    /// <summary>
    /// Draws button btnTyp at (wx, wy) with alpha; type 1 uses font textures, other nonzero types
    /// use patterns.
    /// </summary>
    private void select_btn_draw(gameSystem.GameLib app,int btnTyp,int wx,int wy,int alpha) {
        int ptn;
        int pressed = 0;
        // Pressed look only while the select key is held and not_flip_cnt is 0.
        if (app.not_flip_cnt == 0 && (app.joy & _KEY_DIR_SELECT) != 0L) {
            pressed = 1;
        }
        if (btnTyp == 1) {
            if (pressed != 0) {
                ptn = this.shared_data.sys_tex_font[1];
            }
            else {
                ptn = this.shared_data.sys_tex_font[0];
            }
            this.SprReqSub(ptn,wx,wy,-1,-1,-1,-1,0,0,100,100,0,-1,0,alpha,100);
        }
        else if (btnTyp != 0) {
            // Indexed by btnTyp, so btnTyp must be 0 to 7; types 3 and 4 map to -1 and draw
            // nothing.
            int[] ptnTbl = new int[]{-1,-1,242,-1,-1,243,242,243};
            ptn = ptnTbl[btnTyp];
            if (ptn != -1) {
                this.draw_ptn_sub2(app,ptn,wx,wy,100,100,0,alpha,100,0,0,0,0,0,0);
            }
        }
    }

    /// <summary>
    /// Returns the first walk group g (0 to 11) whose upper bound atrWlk[8+g] is at least hit and
    /// whose count atrWlkCnt[8+g] is above 0, or -1.
    /// </summary>
    public int map_hit_grp_chk(gameSystem.GameLib app,int hit) {
        // Values up to atrWlk[22] belong to no group. With atrWlk[22] 100, group 0 bound 120 with
        // count 0 and group 1 bound 140 with count 3, hit 130 returns 1.
        if (hit > (int)app.atrWlk[22]) {
            if (hit <= (int)app.atrWlk[8] && (int)app.atrWlkCnt[8] > 0) {
                return 0;
            }
            if (hit <= (int)app.atrWlk[9] && (int)app.atrWlkCnt[9] > 0) {
                return 1;
            }
            if (hit <= (int)app.atrWlk[10] && (int)app.atrWlkCnt[10] > 0) {
                return 2;
            }
            if (hit <= (int)app.atrWlk[11] && (int)app.atrWlkCnt[11] > 0) {
                return 3;
            }
            if (hit <= (int)app.atrWlk[12] && (int)app.atrWlkCnt[12] > 0) {
                return 4;
            }
            if (hit <= (int)app.atrWlk[13] && (int)app.atrWlkCnt[13] > 0) {
                return 5;
            }
            if (hit <= (int)app.atrWlk[14] && (int)app.atrWlkCnt[14] > 0) {
                return 6;
            }
            if (hit <= (int)app.atrWlk[15] && (int)app.atrWlkCnt[15] > 0) {
                return 7;
            }
            if (hit <= (int)app.atrWlk[16] && (int)app.atrWlkCnt[16] > 0) {
                return 8;
            }
            if (hit <= (int)app.atrWlk[17] && (int)app.atrWlkCnt[17] > 0) {
                return 9;
            }
            if (hit <= (int)app.atrWlk[18] && (int)app.atrWlkCnt[18] > 0) {
                return 10;
            }
            if (hit <= (int)app.atrWlk[19] && (int)app.atrWlkCnt[19] > 0) {
                return 11;
            }
        }
        return -1;
    }

    public int map_num_get(gameSystem.GameLib app) {
        return (int)app.scr_hensu[299];
    }

    public int get_ride_num(gameSystem.GameLib app) {
        return (int)app.scr_flg[37];
    }

    /// <summary>
    /// Shifts every stored route point when the screen wraps, then gets the player's next target;
    /// nothing happens while sys_save[16] is 1.
    /// </summary>
    public void route_search_loop(gameSystem.GameLib app,int flg,int norisiro) {
        if ((int)app.sys_save[16] == 1) {
            return;
        }
        int scrX;
        int scrY;
        scrX = scrY = 0;
        int moveX;
        int moveY;
        moveX = moveY = 0;
        // Doubled step; bit 1 of flg moves x by -2n and adds scr_max_x, bit 4 does the opposite,
        // and bits 2 and 8 do the same for y.
        norisiro *= 2;
        if ((flg & 1) != 0) {
            moveX = -norisiro;
            scrX = (int)app.scr_max_x;
        }
        else if ((flg & 4) != 0) {
            moveX = norisiro;
            scrX = -(int)app.scr_max_x;
        }
        if ((flg & 2) != 0) {
            moveY = -norisiro;
            scrY = (int)app.scr_max_y;
        }
        else if ((flg & 8) != 0) {
            moveY = norisiro;
            scrY = -(int)app.scr_max_y;
        }
        // ply_next_pos_x of -1 means no route; other points are shifted only when they are not -1,
        // so the sentinel survives.
        if ((int)app.ply_next_pos_x != -1) {
            app.ply_next_pos_x += (short)(moveX + scrX);
            app.ply_next_pos_y += (short)(moveY + scrY);
            app.ply_next_pos_start_x += (short)(moveX + scrX);
            app.ply_next_pos_start_y += (short)(moveY + scrY);
            if ((int)app.ply_next_pos_disp_x != -1) {
                app.ply_next_pos_disp_x += (short)(moveX + scrX);
                app.ply_next_pos_disp_y += (short)(moveY + scrY);
            }
            if ((int)app.ply_next_pos_old_x != -1) {
                app.ply_next_pos_old_x += (short)(moveX + scrX);
                app.ply_next_pos_old_y += (short)(moveY + scrY);
            }
            if ((int)app.ply_next_hosei_x != -1) {
                app.ply_next_hosei_x += (short)(moveX + scrX);
                app.ply_next_hosei_y += (short)(moveY + scrY);
            }
            int nextX;
            int nextY;
            Pnt.Point2D pos = new Pnt.Point2D(0,0);
            //次の移動位置を取得
            pos = GSYS.next_map_posi_get((int)app.gchr_x[(int)app.plyIdx],(int)app.gchr_y[(int)app.plyIdx],(int)app.ply_next_pos_disp_x,(int)app.ply_next_pos_disp_y,(int)app.ply_next_talk_id);
            // A negative x from next_map_posi_get marks a final target: it is negated back, the
            // route is cleared and ply_next_pos_set receives it with mode -2.
            if (pos.x < 0) {
                pos.x *= -1;
                pos.y *= -1;
                app.ply_next_pos_x = -1;
                app.ply_next_pos_y = -1;
                this.ply_next_pos_set(app,pos.x,pos.y,-2);
                app.ply_next_pos_disp_x = -1;
                app.ply_next_pos_disp_y = -1;
            }
            else {
                // Otherwise the route goes on and next_map_posi_ctrl gives the next step.
                pos = GSYS.next_map_posi_ctrl((int)app.gchr_x[(int)app.plyIdx],(int)app.gchr_y[(int)app.plyIdx]);
                nextX = pos.x;
                nextY = pos.y;
                app.ply_next_pos_x = (short)nextX;
                app.ply_next_pos_y = (short)nextY;
            }
        }
    }

    /// <summary>
    /// Allocates the three delegate slots of every stack entry and empties the stack; it must run
    /// before any other menu helper.
    /// </summary>
    private void menu_init() {
        for (int idx = 0; idx < this.menu_func_tbl.Length; idx++) {
            this.menu_func_tbl[idx] = new gameSystem.Delegate[3];
        }
        this.delegate_idx = 0;
        this.menu_ret_snd_cancel_flg = 0;
        this.menu_ret_cancel_flg = 0;
        this.menu_ret_req_flg = 0;
    }

    /// <summary>
    /// Clears every slot without reallocating, so menu_init must have run first.
    /// </summary>
    private void menu_work_init() {
        for (int idx = 0; idx < this.menu_func_tbl.Length; idx++) {
            this.menu_func_tbl[idx][0] = null;
            this.menu_func_tbl[idx][1] = null;
            this.menu_func_tbl[idx][2] = null;
        }
        this.delegate_idx = 0;
        this.menu_ret_snd_cancel_flg = 0;
        this.menu_ret_cancel_flg = 0;
        this.menu_ret_req_flg = 0;
    }

    /// <summary>
    /// Pushes a menu; a full stack or an occupied slot drops the call silently.
    /// </summary>
    private void add_menu(gameSystem.Delegate func_ctrl,gameSystem.Delegate func_draw,gameSystem.Delegate func_ret) {
        if (this.delegate_idx < this.menu_func_tbl.Length && this.menu_func_tbl[this.delegate_idx][0] == null) {
            this.menu_func_tbl[this.delegate_idx][0] = func_ctrl;
            this.menu_func_tbl[this.delegate_idx][1] = func_draw;
            this.menu_func_tbl[this.delegate_idx][2] = func_ret;
            this.delegate_idx++;
        }
    }

    /// <summary>
    /// Pops the top menu; on an empty stack it does nothing.
    /// </summary>
    private void kill_menu() {
        if (this.delegate_idx > 0) {
            this.menu_func_tbl[this.delegate_idx - 1][0] = null;
            this.menu_func_tbl[this.delegate_idx - 1][1] = null;
            this.menu_func_tbl[this.delegate_idx - 1][2] = null;
            this.delegate_idx--;
        }
    }

    /// <summary>
    /// Calls slot idx of the top menu: 0 control, 1 draw, 2 return.
    /// </summary>
    private void menu_exec(gameSystem.GameLib app,int idx) {
        if (this.delegate_idx > 0) {
            this.menu_func_tbl[this.delegate_idx - 1][idx](app);
        }
    }

    private void kill_menu_all() {
        while (this.delegate_idx > 0) {
            this.kill_menu();
        }
    }

    /// <summary>
    /// Calls each top menu's return handler until the stack is empty, then closes menu mode.
    /// </summary>
    private void kill_menu_ret_all(gameSystem.GameLib app) {
        while (this.delegate_idx > 0) {
            // The loop ends only if each return handler pops its own entry, for example with
            // kill_menu.
            this.menu_func_tbl[this.delegate_idx - 1][2](app);
        }
        // Clears bit 16 of mnuFlg and asks for the map to be redrawn.
        app.mnuFlg &= -17;
        app.map_rewrite_flg = 1;
        app.sftKeyChg = 0;
        app.sftKeyChg2 = 0;
    }

    /// <summary>
    /// Shows the size of the change from num2 to num: lower uses color type 1, higher type 3. num
    /// 30 with num2 45 draws 15 in type 1; equal values draw num itself with type 0.
    /// </summary>
    private void para_num_draw(gameSystem.GameLib app,int num,int num2,int x,int y,int size) {
        int colorType = 0;
        if (num - num2 < 0) {
            colorType = 1;
            num = num2 - num;
        }
        else if (num - num2 > 0) {
            colorType = 3;
            num -= num2;
        }
        this.draw_kazu_img(app,num,1,x,y,colorType,size);
    }

    /// <summary>
    /// Same difference rule as para_num_draw, drawn as a string with mode and ofx.
    /// </summary>
    private void para_num_str_draw(gameSystem.GameLib app,int num,int num2,int x,int y,int size,int mode,int ofx) {
        int color = 16777215;
        if (num - num2 < 0) {
            color = 16711680;
            num = num2 - num;
        }
        else if (num - num2 > 0) {
            color = 255;
            num -= num2;
        }
        this.draw_kazu_str_sub(app,num,1,x,y,size,mode,ofx);
    }

    /// <summary>
    /// Draws bust chr (0 to 3, patterns 214 to 217), skipping it when its image is not loaded.
    /// </summary>
    private void menu_bup_draw_sub(gameSystem.GameLib app,int x,int y,int chr,int mode,int hyoujyou,int gray_flg,int ofs_w) {
        int[] ptnTbl = new int[]{214,215,216,217};
        int left;
        int top;
        int ptnOfs;
        int brightness = 100;
        int imgIdx = (int)app.all_idx[(int)ptnTbl[chr]];
        if ((long)this.shared_data.all_img[imgIdx] == -1L) {
            return;
        }
        // Gray draws at half brightness.
        if(gray_flg != 0)
        {
            brightness = 50;
        }
        ptnOfs = ptnTbl[chr] * 4;
        left = x - ((int)app.all_ptn[ptnOfs] - ofs_w / 2);
        top = y - (int)app.all_ptn[ptnOfs + 1];
        // The pattern is shifted left by half of ofs_w.
        this.draw_ptn_sub2(app,ptnTbl[chr],x,y,100,100,0,100,brightness,ofs_w / -2,0,ofs_w,0,0,0);
    }

    /// <summary>
    /// Draws bust chr (0 to 3, patterns 588 to 678 in steps of 30) with alpha, if its image is
    /// loaded.
    /// </summary>
    private void menu_bup_draw(gameSystem.GameLib app,int x,int y,int chr,int alpha) {
        int[] ptnTbl = new int[]{588,618,648,678};
        int imgIdx = (int)app.all_idx[(int)ptnTbl[chr]];
        if ((long)this.shared_data.all_img[imgIdx] == -1L) {
            return;
        }
        this.draw_ptn_sub2(app,ptnTbl[chr],x,y,100,100,0,alpha,100,0,0,0,0,0,0);
    }

    /// <summary>
    /// Attack of character chr's equipped weapon: mode 0 adds the base and four stat bonuses, mode
    /// 1 only the base, mode 2 only the bonuses.
    /// </summary>
    private int get_equ_wep_atk(gameSystem.GameLib app,int chr,int mode) {
        int wep;
        int atk = 0;
        wep = (int)app.scr_hensu[514 + chr];
        // Weapon ids 50 to 129 index wep_str_tbl; other ids add nothing.
        if (wep >= 50 && wep < 130 && mode != 2) {
            atk += (int)wep_str_tbl[wep - 50];
        }
        // Bonuses sit at scr_hensu 474, 562, 936 and 968, each offset by chr.
        if (mode == 0) {
            atk += (int)app.scr_hensu[474 + chr] + (int)app.scr_hensu[562 + chr] + (int)app.scr_hensu[936 + chr] + (int)app.scr_hensu[968 + chr];
        }
        return atk;
    }

    /// <summary>
    /// Base attack of weapon id wep from wep_str_tbl; mode 2 or an id outside 50 to 129 returns 0.
    /// </summary>
    private int get_wep_atk(gameSystem.GameLib app,int wep,int param,int mode,int add_lv) {
        int atk = 0;
        if (wep >= 50 && wep < 130 && mode != 2) {
            atk += (int)wep_str_tbl[wep - 50];
        }
        return atk;
    }

    /// <summary>
    /// Starts a horizontal page slide from a drag and returns 1 while a slide is running or has
    /// just started.
    /// </summary>
    private int menu_flick_chk(gameSystem.GameLib app,int sel,int max) {
        int dir;
        int ret = 0;
        if ((int)app.menu_pos_spd_x == 0) {
            int deltaX;
            int deltaY;
            int posX;
            int posY;
            int count;
            // dir 0 or 19 means no usable drag.
            dir = this.drag_ctrl(0,out deltaX,out deltaY,out posX,out posY,out count,true,15);
            if (dir != 0 && dir != 19) {
                // A drag toward the previous page at sel 0, or toward the next at max, is ignored.
                if (sel <= 0 && deltaX >= 0 || sel >= max && deltaX <= 0) {
                }
                else if (dir >= 10 && dir <= 13) {
                    // dir 10 to 13 gives speed -1 and dir 2 to 5 gives +1, read by
                    // menu_flick_ctrl.
                    app.menu_pos_add_x = 0;
                    app.menu_pos_spd_x = -1;
                    ret = 1;
                }
                else if (dir >= 2 && dir <= 5) {
                    app.menu_pos_add_x = 0;
                    app.menu_pos_spd_x = 1;
                    ret = 1;
                }
            }
            else {
                app.menu_pos_add_x = 0;
            }
        }
        else {
            ret = 1;
        }
        return ret;
    }

    /// <summary>
    /// Eases menu_pos_add_x toward 960 * speed; when it arrives it moves sel by speed * add, resets
    /// the slide and returns 1.
    /// </summary>
    private int menu_flick_ctrl(gameSystem.GameLib app,ref int sel,int add) {
        int ret = 0;
        if ((int)app.menu_pos_spd_x != 0) {
            int diff = 960 * (int)app.menu_pos_spd_x - (int)app.menu_pos_add_x;
            // Step is 85% of the remaining distance, capped at 100 per frame: at 0 the raw step is
            // 816 and is cut to 100; at 900 it is 51.
            int step = diff * 85 / 100;
            if (step > 100) {
                step = 100;
            }
            else if (step < -100) {
                step = -100;
            }
            app.menu_pos_add_x += (short)step;
            // The test uses diff from before the step, so with speed 1 and add 951 (diff 9) the
            // slide ends on that frame.
            if ((int)app.menu_pos_spd_x < 0 && diff > -10 || (int)app.menu_pos_spd_x > 0 && diff < 10) {
                // With speed 1, sel goes down by add; with -1 it goes up.
                sel = sel - (short)((int)app.menu_pos_spd_x * add);
                app.menu_pos_add_x = 0;
                app.menu_pos_spd_x = 0;
                ret = 1;
            }
        }
        return ret;
    }

    /// <summary>
    /// Draws the full 960x640 window while menu_act_time is nonzero or the title menu has not
    /// ended.
    /// </summary>
    private void title_menu_back(gameSystem.GameLib app) {
        if ((int)app.menu_act_time != 0 || (int)app.title_menu_end_flg == 0) {
            this.window_draw(app,0,0,960,640,8,5,100);
        }
    }

    private void title_menu_back_end(gameSystem.GameLib app) {
    }

    /// <summary>
    /// Prepares the save screen: keeps the selection state, builds the save list, and either pushes
    /// the save menu or, from the title, switches gamPha to 25.
    /// </summary>
    private void menu_save_init(gameSystem.GameLib app) {
        app.sftKeyChg = 3;
        // The bk_ copies keep the caller's selection so it can be restored later.
        app.bk_selNum = (short)app.selNum;
        app.bk_selVec = (short)app.selVec;
        app.bk_selMax = (short)app.selMax;
        app.bk_selXlen = (short)app.selXlen;
        app.bk_selLoopMode = (short)app.selLoopMode;
        app.selSys = 0;
        // Cursor starts at the slot stored in sys_save[4].
        app.menu_csr = app.sys_save[4];
        app.menu_idx_start = 0;
        this.save_item_make(app);
        if ((int)app.title_jump == 0) {
            this.add_menu(new gameSystem.Delegate(this.menu_save_ctrl),new gameSystem.Delegate(this.menu_save_draw),new gameSystem.Delegate(this.menu_save_ret));
            app.sub_cock_draw_cancel_flg = 1;
        }
        else {
            app.sftKeyChg2 = 0;
            app.gamPha = 25;
        }
        // Clear saves and taiken saves both force sftKeyChg 9 with no second key set.
        if ((int)app.clr_save_flg != 0) {
            app.sftKeyChg = 9;
            app.sftKeyChg2 = 0;
        }
        if ((int)app.taiken_save_flg != 0) {
            app.sftKeyChg = 9;
            app.sftKeyChg2 = 0;
        }
        app.genCnt = 0;
        app.genFlg = 0;
        app.selGrp = 1;
        if (gameSystem.japan) {
            app.menu_title = "セーブ";
        }
        else {
            app.menu_title = "Save";
        }
        app.menu_pos_add_x = 0;
        app.menu_pos_spd_x = 0;
        // Phase 25 with the slide reset starts the save menu in a still state.
        app.sys_menu_pha = 25;
    }
}
