/*
 * Builds draw requests and drives the game camera and 3D objects for the gameSystem partial class,
 * through shared request arrays (req_vert, req_col, req_vcnt, req_flg) indexed by req_cnt.
 * draw3d_start first calls req_flush(1), then picks the camera and 2D object for cam_layer and
 * sets the camera viewport. Objects passed to g3d_req then move onto that layer and get rising
 * render queues, and draw3d_end flushes again and calls g2d_req_init. fillRect, fillTriangle and
 * drawLine add shapes at req_cnt and advance it, while dynamic_font_pos_recalc fills the request
 * slots named by font_str_req_dict once glyph UVs are known. Other helpers tint, animate, move,
 * rotate and scale entries of GSYS.cobj_data_obj, hide and restore battle characters, and cache
 * texture names so each texture is made once.
 */
using UnityEngine;

public partial class gameSystem
{
    //---------------------------------------------------------------------------
    // 動的フォント作成時の座標再計算
    //---------------------------------------------------------------------------
    private void dynamic_font_pos_recalc()
    {
        CharacterInfo info;
        float idx0, idx1, idx2, idx3, cidx;
        Rect uv;
        string str;
        int i0, i;
        FontStrReqPos value;

        // When font_render_flg is 0, each requested string is added to its font texture first,
        // because GetCharacterInfo below only succeeds for characters already in that texture.
        if (font_render_flg == 0)
        {
            foreach (FontStrReqPos pair in font_str_req_dict.Values)
            {
                tex_font_res[pair.font_idx].RequestCharactersInTexture(pair.str);
            }
        }
        // Each key is a request slot index, and only the first character of each string is looked
        // up, so one entry gives one glyph quad. If the lookup fails, that slot keeps its old
        // contents.
        foreach (int key in font_str_req_dict.Keys)
        {
            value = font_str_req_dict[key];
            if (tex_font_res[value.font_idx].GetCharacterInfo(value.str[0], out info))
            {
                uv = info.uv;
                // idx0 is a half-pixel extension of the bottom edge. cidx, idx3, idx1 and idx2
                // hold how many pixels were cut off on the left, top, right and bottom.
                idx0 = 0.5f; idx1 = 0.0f; idx2 = 0.0f; idx3 = 0.0f; cidx = 0.0f;

                // Clips the glyph box x..r, y..b to the clip rect (cx, cy, cw, ch) and records
                // each cut. For example, x = 10 with cx = 14 gives cidx = 4 and x = 14, and r = 60
                // with cx + cw = 50 gives idx1 = 10 and r = 50.
                if (value.x < value.cx) { cidx = value.cx - value.x; value.x = value.cx; }        // クリッピング値調整
                if (value.y < value.cy) { idx3 = value.cy - value.y; value.y = value.cy; }        // クリッピング値調整
                if (value.r > (value.cx + value.cw)) { idx1 = value.r - (value.cx + value.cw); value.r = value.cx + value.cw; }   // クリッピング値調整
                if (value.b > (value.cy + value.ch)) { idx2 = value.b - (value.cy + value.ch); value.b = value.cy + value.ch; }   // クリッピング値調整

                // The slot's texture number is 198 plus the font index. That same tex_tbl entry's
                // width and height turn the pixel cuts into UV units below.
                i0 = 198 + value.font_idx;
                req_tno[key] = i0;
                // The corner coordinates are passed as (x,y), (r,y), (r,b+idx0), (x,b+idx0), so
                // the quad reaches half a pixel below the clipped bottom.
                set_vert(req_vert[key], value.x, value.y, value.r, value.y, value.r, value.b + idx0, value.x, value.b + idx0);

                // 文字が反転格納されている場合は縦横を入れ替えてUVを計算する
                if (info.flipped)
                {
                    // The glyph is stored rotated in the atlas, so the horizontal cuts (cidx,
                    // idx1) are divided by texture height and the vertical ones (idx0, idx3, idx2)
                    // by width. They are then applied to the swapped UV axes. A cut of zero is
                    // never divided.
                    idx0 /= tex_tbl[i0].width; if (cidx != 0) cidx /= tex_tbl[i0].height; if (idx3 != 0) idx3 /= tex_tbl[i0].width; if (idx1 != 0) idx1 /= tex_tbl[i0].height; if (idx2 != 0) idx2 /= tex_tbl[i0].width;
                    req_uv[key][0] = new Vector2(uv.x + uv.width - idx3, uv.y - cidx);
                    req_uv[key][1] = new Vector2(uv.x + uv.width - idx3, uv.y + uv.height + idx1);
                    req_uv[key][2] = new Vector2(uv.x - idx0 + idx2, uv.y + uv.height + idx1);
                    req_uv[key][3] = new Vector2(uv.x - idx0 + idx2, uv.y - cidx);
                }
                else
                {
                    // In the unrotated case, horizontal cuts divide by width and vertical ones by
                    // height. The four UVs follow the same corner order as the vertices set above.
                    idx0 /= tex_tbl[i0].height; if (cidx != 0) cidx /= tex_tbl[i0].width; if (idx3 != 0) idx3 /= tex_tbl[i0].height; if (idx1 != 0) idx1 /= tex_tbl[i0].width; if (idx2 != 0) idx2 /= tex_tbl[i0].height;
                    req_uv[key][0] = new Vector2(uv.x + cidx, uv.y + uv.height + idx3);
                    req_uv[key][1] = new Vector2(uv.x + uv.width - idx1, uv.y + uv.height + idx3);
                    req_uv[key][2] = new Vector2(uv.x + uv.width - idx1, uv.y + idx0 - idx2);
                    req_uv[key][3] = new Vector2(uv.x + cidx, uv.y + idx0 - idx2);
                }

                // All four corners share the request's single color, so the glyph has no gradient.
                for (i = 0; i < 4; i++) req_col[key][i] = value.col;
                req_vcnt[key] = 4;

                // Bit 0 is ORed into the request's own flags. fillRect and fillTriangle store
                // their flg unchanged instead.
                req_flg[key] = value.flg | 1;
            }
        }
        // The dictionary is emptied once every entry is processed, so each request is handled once
        // and failed lookups are dropped, not retried.
        font_str_req_dict.Clear();
    }

    //---------------------------------------------------------------------------
    // 3D処理初期化
    //---------------------------------------------------------------------------
    private void g3d_init()
    {
    }

    //---------------------------------------------------------------------------
    // ゲームカメラの位置と向きを初期化
    //---------------------------------------------------------------------------
    private void g3d_camera_init(float x, float y, float w, float h, float near, float far)
    {
        // Depth and culling mask both come from cam_layer, so this camera draws only objects on
        // that layer. For example, cam_layer 9 gives mask 1 << 9 = 512.
        gcam.camera.depth = cam_layer;
        gcam.camera.cullingMask = 1 << cam_layer;

        // Turns the pixel rectangle into a normalized viewport using the pixel size of camera. For
        // example, x = 160 on a 640-pixel-wide camera gives 0.25.
        gcam.camera.rect = new Rect(
          x / camera.pixelWidth,
          y / camera.pixelHeight,
          w / camera.pixelWidth,
          h / camera.pixelHeight
          );

        gcam.camera.orthographic = false;

        gcam.camera.near = near;   // クリッピング開始
        gcam.camera.far = far;   // クリッピング終了

        // Matrixの初期化
        gcam.camera.transform.position = new Vector3(0, 0, 0);
        // The transform is reset to the origin with no rotation, and the draw3d_camera methods set
        // the real view later.
        gcam.camera.transform.rotation = Quaternion.identity;
    }

    //---------------------------------------------------------------------------
    // 描画リクエストセット
    //---------------------------------------------------------------------------
    private void g3d_req_init(float x, float y, float w, float h, float near, float far)
    {
        // The per-layer camera and 2D object are taken from their tables, so cam_layer must be set
        // before this call.
        gcam = gcam_tbl[cam_layer];
        gobj2d = gobj2d_tbl[cam_layer];

        // Flips y from a top-left origin to the bottom-left origin of Unity viewports. For
        // example, y = 0 and h = 100 on a 480-high screen gives 380.
        y = screen_height - (y + h);

        // The rectangle is scaled by view_scale and offset by view_x and view_y before conversion
        // to viewport units.
        g3d_camera_init(
          view_x + x * view_scale,
          view_y + y * view_scale,
          w * view_scale,
          h * view_scale,
          near, far
          );

        gcam.SetActiveRecursively(true);
        gobj2d.SetActiveRecursively(true);
    }

    //---------------------------------------------------------------------------
    // 4頂点の設定
    //---------------------------------------------------------------------------
    private void set_vert(Vector3[] vert, float x0, float y0, float z0, float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3)
    {
        // Overwrites the first four elements, so the array must hold at least four entries.
        vert[0] = new Vector3(x0, y0, z0);
        vert[1] = new Vector3(x1, y1, z1);
        vert[2] = new Vector3(x2, y2, z2);
        vert[3] = new Vector3(x3, y3, z3);
    }

    //---------------------------------------------------------------------------
    // 3D 描画スタック命令　四角形
    //---------------------------------------------------------------------------
    private void fillRect(Vector3 ver0, Vector3 ver1, Vector3 ver2, Vector3 ver3, int flg, Color col0, Color col1, Color col2, Color col3)
    {
        // Writes into slot req_cnt, so req_cnt must stay below the length of the request arrays.
        // Slot reuse depends on req_cnt being reset elsewhere.
        set_vert(req_vert[req_cnt], ver0.x, ver0.y, ver0.z, ver1.x, ver1.y, ver1.z, ver2.x, ver2.y, ver2.z, ver3.x, ver3.y, ver3.z);

        req_col[req_cnt][0] = col0;
        req_col[req_cnt][1] = col1;
        req_col[req_cnt][2] = col2;
        req_col[req_cnt][3] = col3;
        req_vcnt[req_cnt] = 4;
        // OR with 0 stores flg unchanged.
        req_flg[req_cnt] = flg | 0;

        req_cnt++;
    }

    //---------------------------------------------------------------------------
    // 3D 描画スタック命令　三角形
    //---------------------------------------------------------------------------
    private void fillTriangle(Vector3 ver0, Vector3 ver1, Vector3 ver2, int flg, Color col0, Color col1, Color col2)
    {
        // The fourth vertex is zeroed and req_vcnt is 3. req_col[3] is not written, so it keeps
        // whatever an earlier request left there.
        set_vert(req_vert[req_cnt], ver0.x, ver0.y, ver0.z, ver1.x, ver1.y, ver1.z, ver2.x, ver2.y, ver2.z, 0, 0, 0);

        req_col[req_cnt][0] = col0;
        req_col[req_cnt][1] = col1;
        req_col[req_cnt][2] = col2;
        req_vcnt[req_cnt] = 3;
        req_flg[req_cnt] = flg | 0;

        req_cnt++;
    }

    //---------------------------------------------------------------------------
    // 3D 描画スタック命令　線
    //---------------------------------------------------------------------------
    private void drawLine(Vector3 ver0, Vector3 ver1, Color col0, Color col1, float h)
    {
        // Projects both world points into viewport space (0..1, y up), keeping each point's depth
        // in z for the conversion back below.
        ver0 = gcam.camera.WorldToViewportPoint(ver0);
        ver1 = gcam.camera.WorldToViewportPoint(ver1);

        float x0, y0, x1, y1, w, rot;

        // Converts to top-origin screen pixels. For example, viewport (0.5, 0.25) on 640x480 gives
        // (320, 360).
        x0 = ver0.x * screen_width; y0 = (1.0f - ver0.y) * screen_height;
        x1 = ver1.x * screen_width; y1 = (1.0f - ver1.y) * screen_height;

        // The start is moved by half a pixel in x and half the thickness h in y, so the band is
        // centered on the line.
        x0 -= 0.5f; x1 -= 0.5f; y0 -= h / 2.0f; y1 -= h / 2.0f;
        // Length plus one pixel. For example, from (0,0) to (3,4) gives w = 6.
        w = (float)System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 1.0f;
        // Angle in degrees, with the y difference reversed because screen y grows downward. For
        // example, from (0,10) to (10,0) gives atan2(10,10) = 45.
        rot = (float)(System.Math.Atan2(y0 - y1, x1 - x0) / (System.Math.PI / 180.0));
        // Builds a horizontal band of length w and thickness h at the start. roll_vert then turns
        // it about the original start point (x0+0.5, y0+h/2), and the turn is skipped when the
        // angle is 0.
        x1 = x0 + w; y1 = y0 + h;

        set_vert(req_vert[req_cnt], x0, y0, x1, y0, x1, y1, x0, y1);
        if (rot != 0.0f) roll_vert(req_vert[req_cnt], rot, x0 + 0.5f, y0 + h / 2.0f);

        // Maps each corner back to world space. Corners 0 and 3 take the start point's depth, and
        // corners 1 and 2 take the end point's.
        req_vert[req_cnt][0] = gcam.camera.ViewportToWorldPoint(new Vector3(req_vert[req_cnt][0].x / screen_width, 1.0f - req_vert[req_cnt][0].y / screen_height, ver0.z));
        req_vert[req_cnt][1] = gcam.camera.ViewportToWorldPoint(new Vector3(req_vert[req_cnt][1].x / screen_width, 1.0f - req_vert[req_cnt][1].y / screen_height, ver1.z));
        req_vert[req_cnt][2] = gcam.camera.ViewportToWorldPoint(new Vector3(req_vert[req_cnt][2].x / screen_width, 1.0f - req_vert[req_cnt][2].y / screen_height, ver1.z));
        req_vert[req_cnt][3] = gcam.camera.ViewportToWorldPoint(new Vector3(req_vert[req_cnt][3].x / screen_width, 1.0f - req_vert[req_cnt][3].y / screen_height, ver0.z));

        // The start corners get col0 and the end corners get col1, giving a gradient along the
        // line.
        req_col[req_cnt][0] = req_col[req_cnt][3] = col0;
        req_col[req_cnt][1] = req_col[req_cnt][2] = col1;
        req_vcnt[req_cnt] = 4;
        req_flg[req_cnt] = 0x00;

        req_cnt++;
    }

    //---------------------------------------------------------------------------
    // 3Dオブジェクトの描画
    //---------------------------------------------------------------------------
    private void g3d_req(GameObject gobj)
    {
        if (gobj != null)
        {
            int i, no, obj_no;
            // Moves the object onto cam_layer, so the current game camera's culling mask includes
            // it. GetComponentsInChildren returns the root too but skips inactive children.
            gobj.layer = cam_layer;
            Transform[] children = gobj.GetComponentsInChildren<Transform>();
            obj_no = children.Length;
            for (i = 0; i < obj_no; i++) children[i].gameObject.layer = cam_layer;

            Renderer[] cliders = gobj.GetComponentsInChildren<Renderer>();
            obj_no = cliders.Length;
            for (i = 0; i < obj_no; i++)
            {
                for (no = 0; no < cliders[i].materials.Length; no++)
                {
                    // Renderer.materials returns per-renderer material instances. Every material
                    // of one object gets the same queue, and later requests get higher queues.
                    cliders[i].materials[no].renderQueue = g3d_req_cnt;
                }
            }
            g3d_req_cnt++;
        }
    }

    //---------------------------------------------------------------------------
    // 3Dオブジェクトのリセット（描画の対象から削除する処理）
    //---------------------------------------------------------------------------
    private void g3d_del_req(GameObject gobj)
    {
        if (gobj != null)
        {
            int i, le, obj_no;
            // Moves the hierarchy to layer KEY_DIR_8 and puts every material back to queue 200, so
            // the game camera's culling mask no longer includes it.
            gobj.layer = KEY_DIR_8;
            Transform[] children = gobj.GetComponentsInChildren<Transform>();
            obj_no = children.Length;
            for (i = 0; i < obj_no; i++) children[i].gameObject.layer = KEY_DIR_8;

            Renderer[] cliders = gobj.GetComponentsInChildren<Renderer>();
            obj_no = cliders.Length;
            for (i = 0; i < obj_no; i++)
            {
                for (le = 0; le < cliders[i].materials.Length; le++)
                {
                    cliders[i].materials[le].renderQueue = 200;
                }
            }
        }
    }

    //---------------------------------------------------------------------------
    // キャラクターの設定
    //---------------------------------------------------------------------------
    private void g3d_col_set_chr(gameSystem.GameLib app, int chr_idx, float r, float g, float b, float a, int max_ofs)
    {
        // Passes hako_idx -1, so the special branch for enemy offset 5 in the sub method does
        // nothing.
        g3d_col_set_chr_sub(app, chr_idx, r, g, b, a, max_ofs, -1);
    }

    //---------------------------------------------------------------------------
    // キャラクターの設定の実体
    //---------------------------------------------------------------------------
    private void g3d_col_set_chr_sub(gameSystem.GameLib app, int chr_idx, float r, float g, float b, float a, int max_ofs, int hako_idx)
    {
        int obj_idx;
        int shadow_idx;
        // The requested alpha is kept apart because it decides, below, whether the object is
        // parked or restored.
        float shadow_alpha = a;

        // Indices below btl_ply_max + max_ofs are players, whose object index comes from
        // scr_hensu. The rest are enemies at 8 plus their offset. For example, btl_ply_max 4 and
        // chr_idx 6 with max_ofs 0 give object 10.
        if (chr_idx < app.btl_ply_max + max_ofs)
        {
            obj_idx = 0 + app.scr_hensu[269 + chr_idx];     // プレイヤーキャラのオブジェクト
            // The tint is the ambient color of the current battle field (keep_btl_field),
            // multiplied channel by channel by r, g, b and a.
            g3d_col_set(obj_idx, new Color(btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][0] * r, btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][1] * g, btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][2] * b, btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][3] * a));
        }
        else
        {
            obj_idx = 8 + chr_idx - app.btl_ply_max;   // エネミーのオブジェクト
            g3d_col_set(obj_idx, new Color(btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][0] * r, btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][1] * g, btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][2] * b, btl_chr_amb_light_col_tbl[(int)app.keep_btl_field][3] * a));
        }

        // シャドウは半透明表示の場合は消す、キャラは半透明マテリアルのブレンドは別で行う
        if ((max_ofs == 0) && (app.shadow_use_flg == false))
        {
            if (chr_idx < app.btl_ply_max + max_ofs)
            {
                shadow_idx = KEY_DIR_24 + app.scr_hensu[269 + chr_idx];			// プレイヤーキャラのオブジェクト
            }
            else
            {
                shadow_idx = KEY_DIR_SC_UP + chr_idx - app.btl_ply_max;			// エネミーのオブジェクト
            }

            // When SYS_KEY_BUTTON_MOVE_END is set and the top flag bit is clear, the shadow goes
            // fully transparent. Otherwise it gets 70 percent of the requested alpha.
            if ((app.btl_chr_flg2[chr_idx] & SYS_KEY_BUTTON_MOVE_END) != 0 && (app.btl_chr_flg2[chr_idx] & 0x80000000) == 0)
            {
                g3d_col_set(shadow_idx, new Color(1.0f, 1.0f, 1.0f, 0.0f));
            }
            else
            {
                g3d_col_set(shadow_idx, new Color(1.0f, 1.0f, 1.0f, a * 0.7f));
            }
        }

        // 透明時はオブジェクトを退避し、表示に戻ったら元の高さに戻す
        if (chr_idx - app.btl_ply_max != 5)
        {
            // Only calls with max_ofs 0 move the object or update btl_chr_alpha_now.
            if (max_ofs == 0)
            {
                if (shadow_alpha == 0)
                {
                    if (GSYS.cobj_data_obj[obj_idx] != null)
                    {
                        Vector3 tmp = GSYS.cobj_data_obj[obj_idx].transform.position;
                        // A fully transparent character is parked at y = -7.
                        tmp.y = -7;
                        GSYS.cobj_data_obj[obj_idx].transform.position = tmp;
                    }
                }
                else if ((app.btl_chr_alpha_now[chr_idx] == 0) && (shadow_alpha != 0))
                {
                    if (GSYS.cobj_data_obj[obj_idx] != null)
                    {
                        Vector3 tmp = GSYS.cobj_data_obj[obj_idx].transform.position;
                        // Players return to y = 0, and enemies take their height from emy_pos_get
                        // with their area minus 4.
                        if (chr_idx < app.btl_ply_max) 	// プレイヤーチームは基点座標が画面の末端なので
                        {
                            tmp.y = 0;
                        }
                        else
                        {
                            tmp.y = emy_pos_get(app, chr_idx, app.btl_chr_area[chr_idx] - 4, 1);
                        }
                        GSYS.cobj_data_obj[obj_idx].transform.position = tmp;
                    }
                }
                // Stores the current alpha so the next call can spot a transition from transparent
                // to visible.
                app.btl_chr_alpha_now[chr_idx] = shadow_alpha;
            }
        }
        else if ((hako_idx != -1) && (max_ofs == 0))
        {
            if (shadow_alpha == 0)
            {
                if (GSYS.cobj_data_obj[obj_idx] != null)
                {
                    Vector3 tmp = GSYS.cobj_data_obj[obj_idx].transform.position;
                    tmp.y = -7;
                    GSYS.cobj_data_obj[obj_idx].transform.position = tmp;
                }
            }
            else if ((app.btl_chr_alpha_now[hako_idx] == 0) && (shadow_alpha != 0))
            {
                if (GSYS.cobj_data_obj[obj_idx] != null)
                {
                    Vector3 tmp = GSYS.cobj_data_obj[obj_idx].transform.position;
                    tmp.y = emy_pos_get(app, hako_idx, app.btl_chr_area[hako_idx] - 4, 1);
                    GSYS.cobj_data_obj[obj_idx].transform.position = tmp;
                }
            }
        }
    }

    //---------------------------------------------------------------------------
    // 3Dオブジェクトの色とα値の設定
    //---------------------------------------------------------------------------
    private void g3d_col_set(int gobj_idx, Color col)
    {
        // Looks up the object by index in GSYS.cobj_data_obj. A null entry is ignored by the sub
        // method.
        g3d_col_set_sub(GSYS.cobj_data_obj[gobj_idx], col);
    }

    //---------------------------------------------------------------------------
    // 3Dオブジェクトの色とα値の設定の実体
    //---------------------------------------------------------------------------
    private void g3d_col_set_sub(GameObject obj, Color col)
    {
        if (obj != null)
        {
            int child, no, obj_no, child_no;
            Renderer[] obj_r = obj.GetComponentsInChildren<Renderer>();

            obj_no = obj_r.Length;
            for (child = 0; child < obj_no; child++)
            {
                child_no = obj_r[child].materials.Length;
                for (no = 0; no < child_no; no++)
                {
                    // Sets the color, alpha included, on every material of every renderer in the
                    // hierarchy.
                    obj_r[child].materials[no].color = col;
                }
            }
        }
    }

    //---------------------------------------------------------------------------
    // 3Dオブジェクトのアニメーションの設定
    //---------------------------------------------------------------------------
    private void g3d_animation(GameObject gobj, float time, bool loop)
    {
        if (gobj != null)
        {
            if (loop)
            { // ループの処理
                // For looping playback the time wraps at the clip length. For example, 2.5 seconds
                // on a 2-second clip gives 0.5. Only the default clip's time is set here, and
                // nothing starts playback.
                time = time % gobj.animation[gobj.animation.clip.name].length;
            }
            gobj.animation[gobj.animation.clip.name].time = time;
        }
    }

    //---------------------------------------------------------------------------
    // 3Dオブジェクトのアニメーション（アニメーションカーブ適応）
    //---------------------------------------------------------------------------
    private void M_animate2(int cobj_num)
    {
        // The frame is the start frame plus elapsed frames. When it reaches the end frame and the
        // stop flag is nonzero it is held there. For example, start 10, elapsed 50, end 40 and
        // stop 1 give 40.
        int tim = cobj_ani_tim[cobj_num] + cobj_ani_st[cobj_num];
        if (cobj_ani_st[cobj_num] + cobj_ani_tim[cobj_num] >= cobj_ani_ed[cobj_num] && cobj_ani_stop[cobj_num] != 0)
        {
            tim = cobj_ani_ed[cobj_num];
        }
        M_animate2_sub(cobj_num, tim, cobj_ani_loop_flg[cobj_num]);
    }

    //---------------------------------------------------------------------------
    // M_animate2の実体
    //---------------------------------------------------------------------------
    private void M_animate2_sub(int cobj_num, int time, bool loop)
    {
        // Frames convert to seconds at 30 per second, so frame 45 becomes 1.5 seconds.
        float tim = time / 30.0f;
        g3d_animation(GSYS.cobj_data_obj[cobj_num], tim, loop);
    }

    //---------------------------------------------------------------------------
    // 3D オブジェクト出力命令セット開始　サブ
    //---------------------------------------------------------------------------
    private void draw3d_start_sub(int x, int y, int w, int h, float c_near, float c_far)
    {
        // Calls req_flush(1) before g3d_req_init switches the camera, so the flush runs under the
        // earlier camera and viewport setup.
        req_flush(1);
        g3d_req_init(x, y, w, h, c_near, c_far);
    }

    //---------------------------------------------------------------------------
    // 3D オブジェクト出力命令セット開始
    //---------------------------------------------------------------------------
    private void draw3d_start(int x, int y, int w, int h)
    {
        // Uses default clip planes of 0.1 and 1000.
        draw3d_start_sub(x, y, w, h, 0.1f, 1000.0f);
    }


    //---------------------------------------------------------------------------
    // 3D オブジェクト出力命令セット終了
    //---------------------------------------------------------------------------
    private void draw3d_end()
    {
        // Flushes the 3D pass, then calls g2d_req_init(1.0f) for the 2D state that follows.
        req_flush(1);
        g2d_req_init(1.0f);
    }

    //---------------------------------------------------------------------------
    // 3Dカメラの位置を返す
    //---------------------------------------------------------------------------
    private Vector3 draw3d_camera_pos_get()
    {
        return gcam.camera.transform.position;
    }

    //---------------------------------------------------------------------------
    // 3Dカメラの向きを返す
    //---------------------------------------------------------------------------
    private Quaternion draw3d_camera_rot_get()
    {
        return gcam.camera.transform.rotation;
    }

    //---------------------------------------------------------------------------
    // カメラの振動チェック
    //---------------------------------------------------------------------------
    private Vector3 shake_cam_chk(Vector3 cam_vec)
    {
        if (cam_shake_flg)
        {
            // The phase is (time / 2) & 3, so it cycles 0..3 and changes every two calls. Phase 0
            // raises the camera by 0.1, phase 2 moves it 0.2 right and 0.1 down, and phases 1 and
            // 3 leave it unchanged. For example, time 4 gives phase 2.
            int tmp = cam_shake_time / 2 & 3;
            if (tmp == 0) cam_vec.y += 1 / 10.0f;
            else if (tmp == 2)
            {
                cam_vec.x += 2 / 10.0f;
                cam_vec.y -= 1 / 10.0f;
            }
            // The shake time advances only while shaking is on.
            cam_shake_time++;
        }
        return cam_vec;
    }

    //---------------------------------------------------------------------------
    // カメラのアスペクトチェック
    //---------------------------------------------------------------------------
    private void cam_aspect_chk()
    {
        // power is the target height-to-width ratio. The rect is reset to full screen first, so
        // the pixel size read next is the camera's full size.
        float power = (float)screen_height / (float)screen_width;
        gcam.camera.rect = new Rect(0, 0, 1, 1);
        float aspect = gcam.camera.pixelHeight / gcam.camera.pixelWidth;
        float tate_yoko;

        // Letterboxes against the camera's ratio. A taller target narrows the width to aspect /
        // power and centers it, and otherwise the height shrinks to power / aspect and is
        // centered. For example, power 1.5 and aspect 1.0 give width 0.667 at x 0.167.
        if (power > aspect)
        {
            tate_yoko = aspect / power;
            gcam.camera.rect = new Rect((1.0f - tate_yoko) * (0.5f), 0, tate_yoko, 1);
        }
        else
        {
            tate_yoko = power / aspect;
            gcam.camera.rect = new Rect(0, (1.0f - tate_yoko) * (0.5f), 1, tate_yoko);
        }
    }

    //---------------------------------------------------------------------------
    // 表示命令　カメラ2
    //---------------------------------------------------------------------------
    private void draw3d_camera2(Vector3 cam, Quaternion rot, Vector3 up, float fov)
    {
        // カメラを振動させる
        gcam.camera.transform.position = shake_cam_chk(cam);
        gcam.camera.transform.up = up;
        gcam.camera.transform.rotation = rot;
        // Unity's fieldOfView is the vertical angle in degrees.
        gcam.camera.fieldOfView = fov;
        // Replaces the viewport that g3d_camera_init set with the letterboxed full-screen rect.
        cam_aspect_chk();
    }

    //---------------------------------------------------------------------------
    // 表示命令　カメラ
    //---------------------------------------------------------------------------
    private void draw3d_camera(Vector3 cam, Vector3 look, Vector3 up)
    {
        gcam.camera.transform.position = cam;
        gcam.camera.transform.up = up;
        // Turns the camera toward look. LookAt without an up argument uses world up.
        gcam.camera.transform.LookAt(look);
    }

    //---------------------------------------------------------------------------
    // 表示命令　カメラ（マトリクスから視点等を設定）
    //---------------------------------------------------------------------------
    private void draw3d_camera(Matrix4x4 mat)
    {
        // Once worldToCameraMatrix is set, Unity keeps using it instead of the transform until it
        // is reset, so later position or rotation changes do not move the view.
        gcam.camera.worldToCameraMatrix = mat;
    }

    //---------------------------------------------------------------------------
    // M系の関数　オブジェクトの座標を代入で設定する
    //--------------------------------------------------------------------------
    private void M_postTranslate2(int cobj_num, float x, float y, float z)
    {
        if (GSYS.cobj_data_obj[cobj_num] != null)
        {
            // Sets an absolute world position. A null object entry is skipped.
            GSYS.cobj_data_obj[cobj_num].transform.position = new Vector3(x, y, z);
        }
    }

    //---------------------------------------------------------------------------
    // M系の関数の派生関数　オブジェクトの回転を修正する場合に使用
    //--------------------------------------------------------------------------
    private void M_postRotate2(int cobj_num, float x, float y, float z)
    {
        Vector3 rot = new Vector3(x, y, z);

        if (GSYS.cobj_data_obj[cobj_num] != null)
        {
            // Rotates by Euler degrees relative to the current local orientation, so repeated
            // calls add up.
            GSYS.cobj_data_obj[cobj_num].transform.Rotate(rot);
        }
    }

    //---------------------------------------------------------------------------
    // M系の関数の派生関数　オブジェクトの回転を代入で上書きする場合に使用
    //--------------------------------------------------------------------------
    private void M_postRotate(int cobj_num, float x, float y, float z)
    {
        Vector3 rot = new Vector3(x, y, z);

        if (GSYS.cobj_data_obj[cobj_num] != null)
        {
            // Replaces the world rotation with the given Euler angles in degrees.
            GSYS.cobj_data_obj[cobj_num].transform.rotation = Quaternion.Euler(rot);
        }
    }

    //---------------------------------------------------------------------------
    // M系の関数の派生関数　オブジェクトの拡大縮小
    //--------------------------------------------------------------------------
    private void M_postScale(int cobj_num, float x, float y, float z)
    {
        Vector3 scl = new Vector3(x, y, z);

        if (GSYS.cobj_data_obj[cobj_num] != null)
        {
            // Sets scale relative to the parent, not world scale.
            GSYS.cobj_data_obj[cobj_num].transform.localScale = scl;
        }
    }

    //---------------------------------------------------------------------------
    // keep_read_tex_nameのクリア
    //---------------------------------------------------------------------------
    private void keep_read_tex_name_reset()
    {
        // Clears all 200 cached names, so later loads no longer match names from earlier loads.
        for (int i = 0; i < 200; i++) keep_read_tex_name[i] = string.Empty;
    }

    //---------------------------------------------------------------------------
    // キャラのマテリアル読み込みサブ関数
    //---------------------------------------------------------------------------
    private void set_material_sub(int obj_idx, int tex_idx, string tex_name, int dblend, int flg, int reset_mode)
    {
        int i, keep_no = -1;
        // マテリアルの読み込み
        for (i = 0; i < 200; i++)
        {
            // Searches the 200 cached names, and a match reuses that slot's texture, which can
            // differ from tex_idx.
            if (System.String.Compare(keep_read_tex_name[i], tex_name) == 0)
            {
                keep_no = i;
                break;
            }
        }
        if (keep_no == -1)
        {
            // With no match, the texture is made in slot tex_idx and the name is stored there,
            // replacing any name that slot held.
            makeTexture(tex_idx, tex_name, 1);
            // マテリアル名の保存
            keep_read_tex_name[tex_idx] = tex_name;
            keep_no = tex_idx;
        }
        // keep_no is either the matched slot or tex_idx.
        GSYS.set_material(obj_idx, keep_no, dblend, flg, reset_mode);
    }

    //---------------------------------------------------------------------------
    // シャドウに対するハードシャドウの仕様を判定する関数
    //---------------------------------------------------------------------------
    private int hard_shadow_chk(int mode)
    {
        string chk_tmp;
        int flg = 0;
        // Device strings are checked only when mode is 0; other modes return flg as it was set at
        // the start.
        if (mode == 0)
        {
            // バージョン2.xの端末ではうまくいかないのでソフトシャドウに戻す
            chk_tmp = SystemInfo.operatingSystem;
            if (chk_tmp.Contains("OS 2")) flg = 0;
            // 確認出来ている分はうまくいかないのでソフトシャドウに戻す
            chk_tmp = SystemInfo.graphicsDeviceName;
            if (chk_tmp.Contains("Tegra")) flg = 0;
            if (chk_tmp.Contains("Adreno (TM) 205") || chk_tmp.Contains("Adreno (TM) 220")) flg = 0;
            if (chk_tmp.Contains("PowerVR")) flg = 0;
        }
        return flg;
    }
}
