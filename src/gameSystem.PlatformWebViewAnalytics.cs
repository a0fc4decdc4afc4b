/*
 * Collects gameSystem helpers for drawing rounded shapes and lines, packing little-endian integers
 * into byte buffers, mapping a two-byte character encoding to Unicode through the uni table,
 * running the end or return-to-title dialog, screen capture, native plugin calls, an embedded web
 * view and analytics events. The web view runs in phases: web_view_req stores geometry and sets
 * phase 1, and then web_view_ctrl is called each frame until it returns 1. Analytics item counts
 * build up through analytics_item_req and go out together in analytics_item_send. Option-change
 * tracking needs analytics_option_change_chk_init, then _start to take a snapshot of sys_save,
 * then _exec to compare against it.
 */
using UnityEngine;

public partial class gameSystem 
        {
        /// <summary>
        /// Fills an ellipse centred on (x, y) by drawing a round rect whose corner size equals the
        /// full width and height, so the straight edges shrink to nothing.
        /// </summary>
        private void _fillCircle(int x, int y, int rx, int ry)
        {
            fillRoundRect(x - rx, y - ry, rx * 2, ry * 2, rx * 2, ry * 2);
        }
        /// <summary>
        /// alpha_mode 0 passes flag 1 to drawCirclePoly and alpha_mode 1 passes flag 2; any other
        /// alpha_mode draws nothing.
        /// </summary>
        private void drawCircleHalf(int rx, int ry, int cen_x, int cen_y, int z, int color, int fast_angle, int angle_max)
        {
            if (shared_data.alpha_mode == 0)
            {
                drawCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 1);
            }
            else if (shared_data.alpha_mode == 1)
            {
                drawCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 2);
            }
        }
        /// <summary>
        /// Outline version of _fillCircle: a round rect 2*rx by 2*ry whose corners take up the
        /// whole shape, centred on (x, y).
        /// </summary>
        private void _drawCircle(int x, int y, int rx, int ry)
        {
            drawRoundRect(x - rx, y - ry, rx * 2, ry * 2, rx * 2, ry * 2);
        }
        private void fillRoundRectHalf(int w, int h, int rw, int rh, int x, int y, int z, int color)
        {
            fillRoundRectPoly(w, h, rw, rh, x, y, z, color, 1);
        }
        /// <summary>
        /// Builds a filled rounded rectangle from three horizontal bands and four quarter-ellipse
        /// corners. rw and rh are full corner diameters, and each is clamped to the rectangle size
        /// first so the bands never get a negative width or height.
        /// </summary>
        private void fillRoundRectPoly(int w, int h, int rw, int rh, int x, int y, int z, int color, int flg)
        {
            if (rw > w)
            {
                rw = w;
            }
            if (rh > h)
            {
                rh = h;
            }
            // Example: w=100, h=40, rw=rh=20 gives half radii 10. The top band runs from x+10 with
            // width 80 and height 10, the middle band is full width at y+10 with height 20, and
            // the bottom band starts at y+30.
            int half_rw = rw / 2;
            int half_rh = rh / 2;
            fillRectPoly(x + half_rw, y, z, w - rw, half_rh, color, flg);
            fillRectPoly(x, y + half_rh, z, w, h - rh, color, flg);
            fillRectPoly(x + half_rw, y + h - half_rh, z, w - rw, half_rh, color, flg);
            // Each corner arc covers one 90-degree range: 180-269 top-left, 270-359 top-right,
            // 0-89 bottom-right, 90-179 bottom-left. The bottom two centres sit one pixel higher
            // so they line up with the bottom band.
            fillCirclePoly(half_rw, half_rh, x + half_rw, y + half_rh, z, color, 180, 269, flg);
            fillCirclePoly(half_rw, half_rh, x + w - half_rw, y + half_rh, z, color, 270, 359, flg);
            fillCirclePoly(half_rw, half_rh, x + w - half_rw, y + h - half_rh - 1, z, color, 0, 89, flg);
            fillCirclePoly(half_rw, half_rh, x + half_rw, y + h - half_rh - 1, z, color, 90, 179, flg);
        }
        private void drawRoundRectHalf(int w, int h, int rw, int rh, int x, int y, int z, int color)
        {
            drawRoundRectPoly(w, h, rw, rh, x, y, z, color, 1);
        }
        /// <summary>
        /// Outline counterpart of fillRoundRectPoly. It draws four straight edges, each shortened
        /// by half a corner diameter at both ends, and then the four corner arcs with the same
        /// angle ranges and clamping.
        /// </summary>
        private void drawRoundRectPoly(int w, int h, int rw, int rh, int x, int y, int z, int color, int flg)
        {
            if (rw > w)
            {
                rw = w;
            }
            if (rh > h)
            {
                rh = h;
            }
            int half_rw = rw / 2;
            int half_rh = rh / 2;
            // The edges go clockwise (top, right, bottom, left), and the right and bottom edges
            // sit at x+w and y+h.
            drawLinePoly(x + half_rw, y, x + w - half_rw, y, z, color, flg);
            drawLinePoly(x + w, y + half_rh, x + w, y + h - half_rh, z, color, flg);
            drawLinePoly(x + w - half_rw, y + h, x + half_rw, y + h, z, color, flg);
            drawLinePoly(x, y + h - half_rh, x, y + half_rh, z, color, flg);
            drawCirclePoly(half_rw, half_rh, x + half_rw, y + half_rh, z, color, 180, 269, flg);
            drawCirclePoly(half_rw, half_rh, x + w - half_rw, y + half_rh, z, color, 270, 359, flg);
            drawCirclePoly(half_rw, half_rh, x + w - half_rw, y + h - half_rh - 1, z, color, 0, 89, flg);
            drawCirclePoly(half_rw, half_rh, x + half_rw, y + h - half_rh - 1, z, color, 90, 179, flg);
        }
        /// <summary>
        /// color is packed 0xRRGGBB and each channel is shifted out and scaled to 0..1. For example
        /// 0xFF8000 gives (1, 0.502, 0).
        /// </summary>
        private void drawLineHalf(int x, int y, int x2, int y2, int z, int color)
        {
            if (shared_data.alpha_mode == 0)
            {
                // alpha_mode 0 draws the line at half opacity with normal blending. Any other mode
                // uses full alpha with additive blending.
                drawLine((float)x, (float)y, (float)x2, (float)y2, new Color(((color >> 16) & 255) / 255f, ((color >> 8) & 255) / 255f, (color & 255) / 255f, 0.5f), 1f, Glb.Def.SPR_BLEND_NORMAL);
            }
            else
            {
                drawLine((float)x, (float)y, (float)x2, (float)y2, new Color(((color >> 16) & 255) / 255f, ((color >> 8) & 255) / 255f, (color & 255) / 255f, 1f), 1f, Glb.Def.SPR_BLEND_ADD);
            }
        }
        /// <summary>
        /// When draw_pos_bai_flg is set, all four values are doubled before the 2D system offset is
        /// added, so the offset itself is never doubled. The rectangle is then drawn in req_col2.
        /// </summary>
        private void drawRect(float x, float y, float w, float h)
        {
            if (draw_pos_bai_flg != 0)
            {
                x *= 2f;
                y *= 2f;
                w *= 2f;
                h *= 2f;
            }
            x += shared_data.sys_2d_ofs_x;
            y += shared_data.sys_2d_ofs_y;
            drawRect(x, y, w, h, req_col2);
        }
        /// <summary>
        /// Reads a signed 16-bit little-endian value: the byte at pos is low and pos+1 is high.
        /// Bytes {0x34, 0x12} give 0x1234, and a high byte of 0x80 or more gives a negative short.
        /// </summary>
        private short get_s_data_buff(byte[] buff, int pos)
        {
            return (short)((buff[pos] & 255) + (buff[pos + 1] << 8));
        }
        /// <summary>
        /// Writes the low 16 bits of data low byte first, which is the layout get_s_data_buff reads
        /// back. Higher bits are dropped.
        /// </summary>
        private	void	set_s_data_buff(int data, byte[] buff, int pos)
        {
            for (int si = 0; si < 2; si++)
            {
                buff[pos + si] = (byte)((int)(data >> (8 * si)) & 255);
            }
        }
        /// <summary>
        /// Reads a 32-bit little-endian int from four bytes starting at pos. The top byte lands in
        /// the sign bit, so {0x00,0x00,0x00,0x80} gives int.MinValue.
        /// </summary>
        private int get_i_data_buff(byte[] buff, int pos)
        {
            return ((buff[pos] & 255) + ((buff[pos + 1] & 255) << 8)) | ((buff[pos + 2] & 255) << 16) | (buff[pos + 3] << 24);
        }
        /// <summary>
        /// Writes all four bytes of data low byte first, the inverse of get_i_data_buff.
        /// </summary>
        private	void	set_i_data_buff(int data, byte[] buff, int pos)
        {
            for (int si = 0; si < 4; si++)
            {
                buff[pos + si] = (byte)((int)(data >> (8 * si)) & 255);
            }
        }
        private float toRadians(float f)
        {
            return (float)(f * System.Math.PI / 180.0);
        }
        private int j_abs(int num)
        {
            if (num < 0)
            {
                num *= -1;
            }
            return num;
        }
        /// <summary>
        /// Fills uni from the "sjis" file, whose tokens are hexadecimal numbers separated by tab,
        /// CR or LF. Tokens alternate between a source code and the Unicode character it maps to.
        /// </summary>
        public void sjis_tbl_set()
        {
            int i;
            int mode = 0;
            int size;
            byte[] data = sysFile.fread_buff("sjis", out size);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int code = 0;
            char ch = '\0';
            for (i = 0; i < size; i++)
            {
                // Any byte other than the three separators goes into the current token, and runs
                // of separators are skipped because an empty token is ignored.
                if (data[i] != 9 && data[i] != 13 && data[i] != 10)
                {
                    sb.Append((char)data[i]);
                }
                else if (sb.Length > 0)
                {
                    // mode marks whether the next token is a code (0) or its character (1).
                    // Convert.ToInt32 with base 16 throws on a token that is not hex, and uni.Add
                    // throws if a code appears twice.
                    if (mode == 0)
                    {
                        code = System.Convert.ToInt32(sb.ToString(), 16);
                        mode = 1;
                    }
                    else
                    {
                        ch = (char)System.Convert.ToInt32(sb.ToString(), 16);
                        uni.Add(code, ch);
                        mode = 0;
                    }
                    sb.Length = 0;
                }
            }
            // A final character token with no trailing separator is still added, paired with the
            // last code read.
            if (sb.Length > 0)
            {
                ch = (char)System.Convert.ToInt32(sb.ToString(), 16);
                uni.Add(code, ch);
            }
        }
        /// <summary>
        /// Turns up to length bytes from buff, starting at start, into a string through uni. Bytes
        /// whose code has no entry in uni are dropped.
        /// </summary>
        private string sjis_to_unicode(sbyte[] buff, int start, int length)
        {
            int i, code;
            byte hi, lo;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (i = 0; i < length && start + i < buff.Length; i++)
            {
                hi = (byte)buff[start + i];
                // A byte of 128 or more outside 160..223 is taken as the first of a two-byte pair.
                // The pair becomes one code as (hi<<8)|lo, for example 0x82,0xA0 gives 0x82A0, and
                // both bytes are consumed.
                if (hi >= 128)
                {
                    if (hi < 160 || hi >= 224)
                    {
                        lo = (byte)buff[start + i + 1];
                        i++;
                        code = (hi << 8) | lo;
                        if (uni.ContainsKey(code))
                        {
                            char ch = (char)uni[code];
                            sb.Append(ch);
                        }
                        continue;
                    }
                }
                // Bytes below 128 and in 160..223 are looked up one at a time as single-byte
                // codes.
                code = hi;
                if (uni.ContainsKey(code))
                {
                    sb.Append(uni[code]);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Runs the end or return-to-title confirmation driven by game_end_flg. 2 initialises the
        /// dialog, 3 and 4 draw it and take input, and 5 plays the exit effect.
        /// </summary>
        private	void	draw_end_dialog(GameLib app)
        {
            int i;
            int draw_csr = 0;
            // On the first frame at flag 2 the news window is closed, the cursor starts on option
            // 1 and the key cursor is reset. The else branch at the end then moves the flag to 3,
            // so drawing starts on the next frame.
            if (gameLibWork.game_end_flg == 2)
            {
                news_window_release();
                gameLibWork.end_idx = 1;
                icade_key_csr_init();
            }
            if (gameLibWork.game_end_flg >= 2)
            {
                // curTim cycles 0, 1, 2 as sysTim counts frames while the dialog is open.
                app.sysTim++;
                app.curTim = app.sysTim % 3;
                if (gameLibWork.game_end_flg > 2)
                {
                    setFont(0, KEY_DIR_12);
                    __setColor(app, 0);
                    _fillRect(0, 0, 960, 640);
                    // Black full-screen fill, then the dialog frame. The question text goes at
                    // y=229 and, for the title option, a red loading note at 450 and 478.
                    window_draw(app, KEY_DIR_ANA_ALL, 205, 860, 230, 1, 6, 100);

                    app.end_idx = (byte)icade_key_csr_get(app.end_idx);

                    __setColor(app, 0xffffff);
                    if (japan)
                    {
                        // Game phases 5, 6 and 7 ask whether to end the game. All other phases ask
                        // whether to return to the title.
                        if (app.gamPha == 7 || app.gamPha == 5 || app.gamPha == 6)
                        {
                            drawStringCenter("ゲームを終了しますか？", 960 / 2, 229);
                        }
                        else
                        {
                            drawStringCenter("タイトルに戻りますか？", 960 / 2, 229);
                            __setColor(app, 0xff0000);
                            drawStringCenter("ご利用端末や端末内環境によって、アプリの起動や中断からのゲーム再開時、", 960 / 2, 450);
                            drawStringCenter("データの読み込みに多少時間がかかる場合があります。", 960 / 2, 478);
                        }
                    }
                    else
                    {
                        if (app.gamPha == 7 || app.gamPha == 5 || app.gamPha == 6)
                        {
                            drawStringCenter("End game?", 960 / 2, 229);
                        }
                        else
                        {
                            drawStringCenter("Return to title?", 960 / 2, 229);
                            __setColor(app, 0xff0000);
                            drawStringCenter("Depending on mobile device type and applications in use, varying load", 960 / 2, 450);
                            drawStringCenter("times may be experienced when starting or resuming the game.", 960 / 2, 478);
                        }
                    }
                    // Draws the two choice buttons. Button i is placed at slot (1 - i) and
                    // labelled with entry 1 - i of the ask strings, so index 0 appears in the
                    // right-hand slot.
                    for (i = 0; i < 2; i++)
                    {
                        int disp_num = 2, x = 1;
                        __setColor(app, 0xffffff);
                        // The selected button is shown yellow with bit 0x4000 set and display
                        // number 0, but only while sys_save[31] is non-zero.
                        if (i == app.end_idx && app.sys_save[31] != 0)
                        {
                            disp_num = 0;
                            x |= 0x4000;
                            __setColor(app, 0xffff00);
                        }
                        sys_key_req_num_tag(i, 1);

                        window_draw(app, KEY_DIR_ANA_ALL + sel_btn_pos_tbl[0, 0] + (1 - i) * sel_btn_pos_tbl[0, 2],
                               305, sel_btn_pos_tbl[0, 1], 70, x, disp_num, 100);
                        if (japan)
                        {
                            drawString_sub(app, ask_str[1 - i], KEY_DIR_ANA_ALL + sel_btn_pos_tbl[0, 0] + (1 - i) * sel_btn_pos_tbl[0, 2] + sel_btn_pos_tbl[0, 1] / 2, 328, 9);
                        }
                        else
                        {
                            drawString_sub(app, e_ask_str[1 - i], KEY_DIR_ANA_ALL + sel_btn_pos_tbl[0, 0] + (1 - i) * sel_btn_pos_tbl[0, 2] + sel_btn_pos_tbl[0, 1] / 2, 328, 9);
                        }

                        // Registers a touch or key area over each button so it feeds back into
                        // joyTrg as KEY_DIR_0 + i.
                        sys_key_req((0 + KEY_DIR_0) + i, KEY_DIR_ANA_ALL + sel_btn_pos_tbl[0, 0] + (1 - i) * sel_btn_pos_tbl[0, 2],
                                305, sel_btn_pos_tbl[0, 1], 70, 1, 2);
                    }



                    // Input is ignored while the exit effect of flag 5 runs.
                    if (app.game_end_flg != 5)
                    {
                        if ((app.joyTrg & 0x3000L) != 0)
                        {
                            // A press on a button that is not selected first moves the cursor.
                            // When touch_mode is 0 it also plays a sound and sets draw_csr, so
                            // that press does not confirm. In touch mode the same press falls
                            // through and confirms at once.
                            i = get_sc_key_idx(app.joyTrg & 0x3000L);
                            if (app.end_idx != i)
                            {
                                app.end_idx = (byte)i;
                                icade_key_csr_set(app.end_idx);
                                if (touch_mode == 0)
                                {
                                    snd_req_sub(app, KEY_DIR_3, 1);
                                    draw_csr = 1;
                                }
                            }
                            if (app.end_idx == i && draw_csr == 0)
                            {
                                snd_req_sub(app, KEY_DIR_4, 1);
                                // Choosing index 0 confirms. During battle, any pending
                                // btl_shouhi_agp_num is first added back to kakin_hensu, saved and
                                // pushed through kakin_point_update, and then cleared.
                                if (i == 0)
                                {
                                    if (app.battle_flg)
                                    {
                                        if (app.btl_shouhi_agp_num != 0)
                                        {
                                            sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
                                            data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
                                            kakin_point_update(app);
                                            app.btl_shouhi_agp_num = 0;
                                        }
                                        // For each battle player below sys_save[43] whose
                                        // btl_chr_flg3 has bit 0x10000 set, the object from
                                        // scr_hensu[269 + i] is reset and set again. This reuses
                                        // i, which is safe because i is not read afterwards.
                                        for (i = 0; i < app.btl_ply_max; i++)
                                        {
                                            if (i < app.sys_save[43] && (app.btl_chr_flg3[i] & 0x00010000) != 0)
                                            {
                                                cha_btl_trans_obj_reset(app, app.scr_hensu[269 + i]);
                                                cha_btl_trans_obj_set(app, app.scr_hensu[269 + i], 0);
                                            }
                                        }
                                    }


                                    // In phases 5 to 7 the application quits at once. Otherwise
                                    // effect 14 starts and flag 5 holds the dialog until it ends.
                                    if (app.gamPha == 7 || app.gamPha == 5 || app.gamPha == 6)
                                    {
                                        Application.Quit();
                                    }
                                    else
                                    {
                                        efe_set(app, 14, 5, 0, 0, 0);
                                        app.game_end_flg = 5;
                                    }
                                }
                                else
                                {
                                    // Index 1 cancels: flag 4 keeps the dialog in its drawing
                                    // state. In phase 7 the key work and cursor position are also
                                    // reinitialised.
                                    app.game_end_flg = 4;
                                    if (app.gamPha == 7)
                                    {
                                        sys_key_work_init();
                                        check_dem_key_csr_pos_set(app.selNum, -1);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        disp_efe_ctrl(app);//エフェクト	
                        // When the effect sets bit 0x80 in efe_draw_flg, the screen is cleared,
                        // any open menu is reset, and the game goes to phase 5 with the flag at 4
                        // and the effect state cleared. Until then the effect keeps drawing each
                        // frame.
                        if ((app.efe_draw_flg & 0x80) != 0)
                        {
                            __setColor(app, 0);
                            _fillRect(0, 0, 960, 640);
                            if (app.mnuFlg != 0)
                            {
                                menu_work_init();
                            }
                            app.gamPha = 5;
                            app.game_end_flg = 4;
                            app.efe_draw_flg = 0;
                        }
                        else
                        {
                            efe_draw(app);
                        }
                    }
                }
                else
                {
                    gameLibWork.game_end_flg = 3;
                }
            }
        }

        private void	set_draw_pofs(float _pofs)
        {
            draw_pofs = _pofs;
        }
        /// <summary>
        /// Draws the start image from font texture slot 10 scaled to 1136x768 at (-88, -64), which
        /// centres it over the 960x640 screen. (1136-960)/2 = 88 and (768-640)/2 = 64. Clipping is
        /// off during the draw so the overflow is not cut, and it is turned back on afterwards.
        /// </summary>
        public void init_start_draw()
        {
            __setColor(gameLibWork, 0);
            _fillRect(0, 0, 960, 640);
            clip_enable_flg = false;
            SprReqSubF(shared_data.sys_tex_font[10], -88, -64, -1, -1, -1, -1, 0, 0,
                1136f / Iget_image_width(shared_data.sys_tex_font[10]),
                768f / Iget_image_height(shared_data.sys_tex_font[10]), 0, -1, 0, 100, 100);
            clip_enable_flg = true;
        }
        /// <summary>
        /// Frees the start image texture and stores -1 in slot 10 to mark it empty. It then raises
        /// GSYS.res_unload_req_flg so resources get unloaded.
        /// </summary>
        public void init_start_end()
        {
            deleteTexture2(shared_data.sys_tex_font[10]);
            shared_data.sys_tex_font[10] = -1;
            GSYS.res_unload_req_flg = 1;
        }
        /// <summary>
        /// Sets mv_req_flg and plays fname full screen on black, skippable by input. mv_nexus_flg
        /// chooses Fill scaling over aspect-preserving AspectFill.
        /// </summary>
        public void play_movie(string fname)
        {
            Glb.Wk.mv_req_flg = 1;
            if (Glb.Wk.mv_nexus_flg == 0)
            {
                Handheld.PlayFullScreenMovie(fname, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
                Handheld.PlayFullScreenMovie(fname, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
            }
            else
            {
                Handheld.PlayFullScreenMovie(fname, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
                Handheld.PlayFullScreenMovie(fname, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
            }
        }
        /// <summary>
        /// Copies the current render target, the size of the camera's pixel rect, into a new ARGB32
        /// texture without mipmaps. Apply uploads the pixels, and the result is stored in
        /// tex_tbl[197] for screen_capture_delete to clear.
        /// </summary>
        public void screen_capture()
        {
            Texture2D img = new Texture2D((int)camera.pixelWidth, (int)camera.pixelHeight, TextureFormat.ARGB32, false);
            img.ReadPixels(new Rect(0, 0, camera.pixelWidth, camera.pixelHeight), 0, 0);
            img.Apply();
            tex_tbl[197] = img;
        }
        /// <summary>
        /// Sets gcam to draw to the whole screen at one world unit per pixel. The orthographic size
        /// is half the pixel height and the camera is centred on the pixel area, with clipping set
        /// to the full pixel rect.
        /// </summary>
        public void capture_draw_start()
        {
            gcam.camera.rect = new Rect(0, 0, 1.0f, 1.0f);
            gcam.camera.orthographicSize = camera.pixelHeight / 2;
            gcam.camera.transform.position = new Vector3(camera.pixelWidth / 2, camera.pixelHeight / 2, 2000);
            setClip2(0, 0, (int)camera.pixelWidth, (int)camera.pixelHeight);

        }
        /// <summary>
        /// Flushes pending draws and then restores the letterboxed game viewport. For example, with
        /// 1136x640 pixels, a 960x640 screen and view_scale 1, the rect starts at 88/1136 across
        /// with width 960/1136.
        /// </summary>
        public void capture_draw_end()
        {
            float tmp_x, tmp_y, w, h;
            int init_x = 0;
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            w = screen_width * view_scale;
            h = screen_height * view_scale;
            tmp_x = (camera.pixelWidth - w) / 2;
            tmp_y = (camera.pixelHeight - h) / 2;
            gcam.camera.rect = new Rect(tmp_x / camera.pixelWidth, tmp_y / camera.pixelHeight, w / camera.pixelWidth, h / camera.pixelHeight);
            gcam.camera.orthographicSize = screen_height / 2;

            gcam.camera.transform.position = new Vector3(screen_width / 2, screen_height / 2, 2000);
            setClip(init_x, 0, screen_width, screen_height);
        }
        public void screen_capture_delete()
        {
            tex_tbl[197] = null;
        }
        /// <summary>
        /// Native crack check wrapped in a plugin reset/end pair, like the other wrapped Binding
        /// calls here. The xplay checks below call the plugin with no such wrapping.
        /// </summary>
        private int crack_chk()
        {
            int ret;
            Binding.priritec_plugin_reset();
            ret = Binding.crack_chk();
            Binding.priritec_plugin_end();
            return ret;
        }
        private int xplay_chk()
        {
            int ret;
            ret = Binding.xplay_chk();
            return ret;
        }
        private int xplay_key_chk()
        {
            int ret;
            ret = Binding.xplay_key_chk();
            return ret;
        }
        /// <summary>
        /// Only mode 0 asks the plugin for the current network state and caches it in network_act.
        /// Any other mode returns the last cached result.
        /// </summary>
        private bool network_act_chk(int mode)
        {
            if (mode == 0) network_act = Binding.netWorkCheck();
            return network_act;
        }
        private int jump_web_page2(string url, string err_url)
        {
            int ret;
            Binding.priritec_plugin_reset();
            ret = Binding.jump_web_page2(url, err_url);
            Binding.priritec_plugin_end();
            return ret;
        }
        private void otoiawase_req()
        {
            Binding.priritec_plugin_reset();
            Binding.otoiawase_req("YOUR_INQUIRY_APP_ID");
            Binding.priritec_plugin_end();
        }
        private void news_window_init()
        {
            news_flg = 0;
        }
        /// <summary>
        /// Opens the native news window once, at 4 pixels right of view_x and 100 pixels above the
        /// bottom. news_flg stops repeat requests, and the plugin session opened here stays open
        /// until news_window_release.
        /// </summary>
        private void news_window_ctrl()
        {
            if (news_flg == 0)
            {
                int _x = (int)((float)(view_x + 4.0f));
                int _y = (int)((float)(camera.pixelHeight - 100.0f));
                news_flg = 1;
                Binding.priritec_plugin_reset();
                Binding.news_req(_x, _y);
            }
        }
        /// <summary>
        /// Closes the news window and ends the plugin session only when one is open, so calling
        /// this again or with no window open does nothing.
        /// </summary>
        private void news_window_release()
        {
            if (news_flg != 0)
            {
                Binding.news_release();
                Binding.priritec_plugin_end();
                news_flg = 0;
            }

        }
        /// <summary>
        /// Advances the web view by one frame and returns 1 only on the frame the view closes.
        /// Phase 1 checks the network and either opens the page (2) or shows the offline message
        /// (3). Phase 0 does nothing.
        /// </summary>
        private int web_view_ctrl(GameLib app)
        {
            int ret = 0;
            switch (web_view_ctrl_pha)
            {
                case 1:
                    if (network_act_chk(0))
                    {
                        GSYS.webViewReq(web_view_url, web_view_ml, web_view_mt, web_view_mr, web_view_md);
                        web_view_ctrl_pha = 2;
                    }
                    else
                    {
                        web_view_ctrl_pha = 3;
                    }
                    break;
                case 2:
                    // In phase 2, SOFT1 closes the view. Page Up or Up arrow scrolls up, and Page
                    // Down or Down arrow scrolls down, taken straight from Unity's keyboard input.
                    if ((app.joyTrg & (_KEY_DIR_SOFT1)) != 0)
                    {
                        GSYS.webViewExit();
                        ret = 1;
                        web_view_ctrl_pha = 0;
                    }
                    else if ((Input.GetKeyDown(KeyCode.PageUp)) ||
                            (Input.GetKeyDown(KeyCode.UpArrow)))
                    {
                        GSYS.webViewPageUp();
                    }
                    else if ((Input.GetKeyDown(KeyCode.PageDown)) ||
                                (Input.GetKeyDown(KeyCode.DownArrow)))
                    {
                        GSYS.webViewPageDown();
                    }
                    break;
                case 3:
                    if ((app.joyTrg & (_KEY_DIR_SOFT1)) != 0)
                    {
                        GSYS.webViewExit();
                        ret = 1;
                        web_view_ctrl_pha = 0;
                    }
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Draws a translucent backdrop 10 pixels wider than the web view area on every side. In
        /// phase 3 it adds a white panel over the area with the connection-failed text centred and
        /// raised by 12 pixels.
        /// </summary>
        private void web_view_ctrl_draw(GameLib app)
        {
            int WebViewBase_rx = 10;
            int WebViewBase_ry = 10;
            int WebViewBase_rw, WebViewBase_rh;
            int WebViewBase_x, WebViewBase_y;
            int web_telo_pha = web_view_ctrl_pha;
            WebViewBase_rw = web_view_window_w + WebViewBase_rx * 2;
            WebViewBase_rh = web_view_window_h + WebViewBase_ry * 2;
            WebViewBase_x = web_view_window_x - WebViewBase_rx;
            WebViewBase_y = web_view_window_y - WebViewBase_ry;
            fillRectRGB(WebViewBase_x, WebViewBase_y, WebViewBase_rw, WebViewBase_rh, unchecked((int)0x99000000), 0x00, 1);
            switch (web_telo_pha)
            {
                case 3:
                    WebViewBase_ry = 12;
                    WebViewBase_rw = web_view_window_w;
                    WebViewBase_rh = web_view_window_h;
                    WebViewBase_x = web_view_window_x;
                    WebViewBase_y = web_view_window_y;
                    __setColor(app, 0xffffff);
                    fillRect(WebViewBase_x, WebViewBase_y, WebViewBase_rw, WebViewBase_rh);
                    __setColor(app, 0);
                    if (japan)
                        drawStringCenter("通信できませんでした。通信状況をご確認ください。", 960/ 2, WebViewBase_y + WebViewBase_rh / 2 - WebViewBase_ry);
                    else
                        drawStringCenter("Could not transmit. Please check reception.", 960 / 2, WebViewBase_y + WebViewBase_rh / 2 - WebViewBase_ry);
                    break;
            }
        }
        /// <summary>
        /// Stores a web view request for the game-space rect (mx, my, mw, mh) and sets phase 1. The
        /// rect is turned into pixel margins from each edge of the real screen, taking the
        /// letterbox offsets into account.
        /// </summary>
        private void web_view_req(string url, int mx, int my, int mw, int mh)
        {
            int wvr, wvd;
            int wx, wy;
            float w, h;
            float base_zoom = view_scale;

            float aspect = Glb.Wk.main_camear.pixelWidth;
            float height = Glb.Wk.main_camear.pixelHeight;


            float tmp_ofx, tmp_ofy;
            int tmp_w, tmp_h;
            tmp_w = screen_width;
            tmp_h = screen_height;

            w = (float)System.Math.Round(tmp_w * base_zoom);
            h = (float)System.Math.Round(tmp_h * base_zoom);

            // The letterbox offset is half the spare pixels on each axis, floored at 0. With
            // 1136x640 pixels, a 960x640 screen and scale 1, tmp_ofx is 88 and tmp_ofy is 0.
            tmp_ofx = (aspect - w) / 2;
            if (tmp_ofx < 0) tmp_ofx = 0;
            tmp_ofy = (height - h) / 2;
            if (tmp_ofy < 0) tmp_ofy = 0;

            // Continuing the example with mx=100, my=50, mw=760, mh=500: the left margin is 188
            // and the top is 50. The right edge at 860+88=948 gives a right margin of 188, and the
            // bottom at 550 gives a bottom margin of 90.
            w = (float)System.Math.Round(mx * base_zoom);
            h = (float)System.Math.Round(my * base_zoom);
            wx = (int)(w + tmp_ofx);
            wy = (int)(h + tmp_ofy);

            w = (float)System.Math.Round((mx + mw) * base_zoom);
            h = (float)System.Math.Round((my + mh) * base_zoom);

            wvr = (int)(aspect - (w + tmp_ofx));
            wvd = (int)(height - (h + tmp_ofy));
            // The unscaled rect, shifted by -screen_ofx on x, is kept separately for
            // web_view_ctrl_draw.
            web_view_window_x = mx + -screen_ofx;
            web_view_window_y = my;
            web_view_window_w = mw;
            web_view_window_h = mh;

            web_view_url = url;
            web_view_ml = wx;
            web_view_mt = wy;
            web_view_mr = wvr;
            web_view_md = wvd;
            web_view_ctrl_pha = 1;
        }
        private void web_view_exit()
        {
            GSYS.webViewExit();
        }
        private void web_view_pageUp()
        {
            GSYS.webViewPageUp();
        }
        private void web_view_pageDown()
        {
            GSYS.webViewPageDown();
        }
        /// <summary>
        /// Empties the pending analytics item buckets so every slot reads index -1 and value 0.
        /// </summary>
        private void analytics_item_init()
        {
            for (int i = 0; i < USER_KEY_BUTTON_MAX; i++)
            {
                analytics_item_req_idx[i] = -1;
                analytics_item_req_val[i] = 0;
            }
            analytics_item_cnt = 0;
        }
        /// <summary>
        /// Returns the row of analytics_item_send_idx_tbl whose column 0 equals num, or -1. The
        /// search stops at the first row whose column 0 is -1, so the table must end with such a
        /// row.
        /// </summary>
        private int analytics_item_send_idx_tbl_idx_get(int num)
        {
            int i;
            int ret = -1;
            for (i = 0; analytics_item_send_idx_tbl[i][0] != -1; i++)
            {
                if (analytics_item_send_idx_tbl[i][0] == num)
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Adds cnt to the bucket for the table row's event index in column 2. Rows with the same
        /// event index share a bucket, unknown nums and rows with -1 in column 2 are ignored, and
        /// new events are dropped once USER_KEY_BUTTON_MAX buckets are in use.
        /// </summary>
        private void analytics_item_req(int num, int cnt)
        {
            int i, idx, item_idx;
            item_idx = analytics_item_send_idx_tbl_idx_get(num);
            if (item_idx != -1)
            {
                int item_num = analytics_item_send_idx_tbl[item_idx][2];
                int item_k = analytics_item_send_idx_tbl[item_idx][1];
                if (item_num != -1)
                {
                    idx = -1;
                    for (i = 0; i < analytics_item_cnt; i++)
                    {
                        if (analytics_item_req_idx[i] == item_num)
                        {
                            idx = i;
                            break;
                        }
                    }
                    if (idx == -1)
                    {
                        idx = analytics_item_cnt;
                        if (idx < USER_KEY_BUTTON_MAX)
                        {
                            analytics_item_req_idx[idx] = item_num;
                            analytics_item_req_val[idx] = 0;
                            analytics_item_cnt++;
                        }
                    }
                    if (idx < USER_KEY_BUTTON_MAX)
                    {
                        // Column 1 is a divisor above 1, using integer division. For example,
                        // item_k=10 and cnt=25 adds 2.
                        if (item_k > 1)
                        {
                            cnt = cnt / item_k;
                        }
                        analytics_item_req_val[idx] += cnt;
                    }
                }
            }
        }
        /// <summary>
        /// Sends one event per bucket with its running total and then clears all buckets, so each
        /// total is reported only once.
        /// </summary>
        private void analytics_item_send(GameLib app)
        {
            for (int i = 0; i < analytics_item_cnt; i++)
            {
                int idx = analytics_item_req_idx[i];
                int value = analytics_item_req_val[i];
                analytics_send_idx(app, idx, value);
            }
            analytics_item_init();
        }
        /// <summary>
        /// Check point 1, at game start, sends one event for each of several sys_save settings,
        /// choosing the event index from the setting's value. Other idx values send nothing.
        /// </summary>
        private void analytics_check_point(GameLib app, int idx)
        {
            int num = idx;
            switch (num)
            {
                case 1:
                    {
                        //game on
                        if (app.sys_save[61] != 0)
                        {
                            analytics_send_idx(app, KEY_DIR_SC_UP, 1);
                        }
                        else
                        {
                            analytics_send_idx(app, KEY_DIR_SC_DN, 1);
                        }
                        if (app.sys_save[(int)KEY_DIR_ANA_ALL4] == 0)
                        {
                            analytics_send_idx(app, KEY_DIR_MENU, 1);
                        }
                        else
                        {
                            analytics_send_idx(app, KEY_DIR_ASTER, 1);
                        }
                        if (app.sys_save[64] != 0)
                        {
                            analytics_send_idx(app, KEY_DIR_SHARP, 1);
                        }
                        else
                        {
                            analytics_send_idx(app, KEY_DIR_MOVE, 1);
                        }
                        if (app.sys_save[KEY_DIR_10] != 0)
                        {
                            analytics_send_idx(app, KEY_DIR_ANA_ALL, 1);
                        }
                        else
                        {
                            analytics_send_idx(app, KEY_DIR_ANA_ALL2, 1);
                        }
                        // sys_save[65] values 0 to 3 each have their own event, and any other
                        // value shares the last one.
                        if (app.sys_save[65] == 0)
                        {
                            analytics_send_idx(app, KEY_DIR_ANA_ALL3, 1);
                        }
                        else if (app.sys_save[65] == 1)
                        {
                            analytics_send_idx(app, KEY_DIR_ANA_ALL4, 1);
                        }
                        else if (app.sys_save[65] == 2)
                        {
                            analytics_send_idx(app, KEY_SENSOR_INIT, 1);
                        }
                        else if (app.sys_save[65] == 3)
                        {
                            analytics_send_idx(app, KEY_DIR_ALL, 1);
                        }
                        else
                        {
                            analytics_send_idx(app, KEY_DIR_MAX, 1);
                        }
                        if (app.sys_save[63] != 0)
                        {
                            analytics_send_idx(app, 57, 1);
                        }
                        else
                        {
                            analytics_send_idx(app, 58, 1);
                        }
                        if (app.sys_save[(int)KEY_DIR_16] == 2)
                        {
                            analytics_send_idx(app, 59, 1);
                        }
                        else if (app.sys_save[(int)KEY_DIR_16] == 3)
                        {
                            analytics_send_idx(app, 60, 1);
                        }
                        else if (app.sys_save[(int)KEY_DIR_16] == 0)
                        {
                            analytics_send_idx(app, 61, 1);
                        }
                        else
                        {
                            analytics_send_idx(app, 62, 1);
                        }
                        // This setting only sends an event when it is 0, with nothing sent
                        // otherwise.
                        if (app.sys_save[(int)KEY_DIR_15] == 0)
                        {
                            analytics_send_idx(app, 63, 1);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Rebuilds the quest list and returns the 1-based position in quest_narabi_tbl of the item
        /// listed for the top quest, or 0 if it is not there.
        /// </summary>
        private int get_story_quest_num(GameLib app)
        {
            int i;
            set_quest_list(app, 0);
            int top_quest_no = get_top_quest_no(app);
            int have_item = app.have_item_list[top_quest_no];
            int ret = 0;
            for (i = 0; i < quest_narabi_tbl.Length; i++)
            {
                if (quest_narabi_tbl[i] == have_item)
                {
                    ret = i + 1;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Sends one event for a game level change, chosen by mode row and lv column. The table has
        /// a single row, so only mode 0 with lv 0 to 2 sends anything, and num is not used.
        /// </summary>
        private void analytics_gameLV_change(GameLib app, int lv, int num, int mode)
        {
            int i;
            int[][] tbl =
            {
                new int[] {KEY_DIR_25 , KEY_DIR_26, KEY_DIR_27 }//ゲームのレベルが変わった回数
            };
            i = -1;
            if (mode >= 0 && mode < tbl.Length &&
                lv >= 0 && lv < tbl[mode].Length)
            {
                i = tbl[mode][lv];
            }
            if (i >= 0 && i < USER_KEY_BUTTON_MAX)
            {
                analytics_send_idx(app, i, 1);
            }
        }
        /// <summary>
        /// Gives every row of opt_chg_chk_tbl a two-entry snapshot slot. It must run before _start
        /// or _exec.
        /// </summary>
        private void analytics_option_change_chk_init()
        {
            int i;
            for (i = 0; i < opt_chg_chk_tbl.Length; i++)
            {
                analytics_option_mem[i] = new sbyte[2];
            }
        }
        /// <summary>
        /// Records the current sys_save values for the up to two option indexes in columns 0 and 1
        /// of each row, skipping -1 entries. Rows run until column 0 is -1.
        /// </summary>
        private void analytics_option_change_chk_start(GameLib app)
        {
            int i, j, k;
            for (i = 0; opt_chg_chk_tbl[i][0] != -1; i++)
            {
                for (j = 0; j < 2; j++)
                {
                    k = opt_chg_chk_tbl[i][j];
                    if (k != -1)
                    {
                        analytics_option_mem[i][j] = app.sys_save[k];
                    }
                }
            }
        }
        /// <summary>
        /// For each row, compares the snapshot with the current sys_save and sends the event index
        /// from column 3 at most once per row. Column 2 chooses the rule: 1 counts only a change to
        /// non-zero, 2 only a change to zero, and anything else counts any change.
        /// </summary>
        private void analytics_option_change_chk_exec(GameLib app)
        {
            for (int i = 0; opt_chg_chk_tbl[i][0] != -1; i++)
            {
                int j, num, old_num;
                bool flg = false;
                old_num = opt_chg_chk_tbl[i][2];
                for (j = 0; j < 2; j++)
                {
                    num = opt_chg_chk_tbl[i][j];
                    if (num != -1)
                    {
                        if (analytics_option_mem[i][j] != app.sys_save[num])
                        {
                            switch (old_num)
                            {
                                case 1:
                                    if (app.sys_save[num] != 0)
                                    {
                                        flg = true;
                                    }
                                    break;
                                case 2:
                                    if (app.sys_save[num] == 0)
                                    {
                                        flg = true;
                                    }
                                    break;
                                default:
                                    flg = true;
                                    break;
                            }
                        }
                    }
                }
                if (flg)
                {
                    num = opt_chg_chk_tbl[i][3];
                    analytics_send_idx(app, num, 1);
                }
            }
        }

        private void analytics_init()
        {
            analytics_option_change_chk_init();
        }
        private void analytics_on()
        {
            Binding.analytics_create();
        }
        private void analytics_off()
        {
            Binding.analytics_destroy();
        }
        private void analytics_setting(GameLib app)
        {
            if (app.sys_save[48] != 0)
            {
                analytics_on();
            }
            else
            {
                analytics_off();
            }
        }
        /// <summary>
        /// Looks up category, action and label from row idx of analytics_send_str and sends them
        /// with value. Indexes outside 0 to USER_KEY_BUTTON_MAX-1 are ignored.
        /// </summary>
        private void analytics_send_idx(GameLib app, int idx, long value)
        {
            if (idx >= 0 && idx < USER_KEY_BUTTON_MAX)
            {
                analytics_send(app, analytics_send_str[idx][0], analytics_send_str[idx][1], analytics_send_str[idx][2], value);
            }
        }
        /// <summary>
        /// Same lookup as above, but the caller's label replaces the table's label.
        /// </summary>
        private void analytics_send_idx(GameLib app, int idx, string label, long value)
        {
            if (idx >= 0 && idx < USER_KEY_BUTTON_MAX)
            {
                analytics_send(app, analytics_send_str[idx][0], analytics_send_str[idx][1], label, value);
            }
        }
        /// <summary>
        /// Events are passed to the native plugin only while sys_save[48] is non-zero, the same
        /// switch analytics_setting uses to create or destroy the analytics instance.
        /// </summary>
        private void analytics_send(GameLib app, string category, string action, string label, long value)
        {
            if (app.sys_save[48] != 0)
            {
                Binding.analytics_send(category, action, label, value);
            }
        }
        /// <summary>
        /// Resets the Game Center access state and loads saved Game Center data. When the load
        /// returns 0 or less, the first 8 entries of both save arrays are zeroed. Either way, both
        /// arrays are then block-copied into their _back counterparts.
        /// </summary>
        private void game_center_ctrl_init(GameLib app)
        {
            game_center_access = 0;
            game_center_chk_timer = 0;
            gc_authenticateLocalPlayer_result = 0;
            code_trophy_num = 0;
            if (game_center_data_load() <= 0)
            {
                for (int i = 0; i < 8; i++)
                {
                    game_center_save[i] = 0;
                    game_center_save_trans[i] = 0;
                }
            }
            System.Buffer.BlockCopy(game_center_save, 0, game_center_save_back, 0, game_center_save.Length);
            System.Buffer.BlockCopy(game_center_save_trans, 0, game_center_save_back_trans, 0, game_center_save_trans.Length);
            gc_signin_chk_flg = 0;
        }
    }
