public partial class gameSystem {
    /// <summary>
    /// Clears the per-character position bookkeeping for the first KEY_DIR_0 battle characters.
    /// Each of the six arrays must hold at least that many entries.
    /// </summary>
    private void btl_chr_work_init() {
        for (int i = 0; i < KEY_DIR_0; i++) {
            gameLibWork.btl_chr_pos[i] = 0;
            gameLibWork.btl_chr_down_x[i] = 0;
            gameLibWork.btl_chr_down_y[i] = 0;
            gameLibWork.btl_chr_top_y[i] = 0;
            gameLibWork.btl_chr_cen_x[i] = 0;
            gameLibWork.btl_chr_cen_y[i] = 0;
        }
    }
    private void i3d_flush() {
    }
    /// <summary>
    /// Shifts an x coordinate by KEY_DIR_31 only for a player-side index (below btl_ply_max) whose
    /// btl_chr_pos is 2. Enemy indexes and every other position value return x unchanged.
    /// </summary>
    private int pos_x_get(int idx, int x) {
        if (idx < gameLibWork.btl_ply_max && gameLibWork.btl_chr_pos[idx] == 2) {
            x += KEY_DIR_31;
        }
        return x;
    }
    private int pos_y_get(int idx, int y) {
        return y;
    }
    /// <summary>
    /// Stores a target horizontal screen offset and its speed in shared_data. A speed of 0 is
    /// replaced by 1, so the stored speed is never zero.
    /// </summary>
    private void camera_ofs_set(int ofs_x, int spd) {
        shared_data.btl_scr_ofs_x_sub = ofs_x;
        shared_data.btl_scr_ofs_spd = spd;
        if (shared_data.btl_scr_ofs_spd == 0) {
            shared_data.btl_scr_ofs_spd = 1;
        }
    }
    /// <summary>
    /// Returns one of the 100 effect slots to the free state. An efe_no of -1 is the marker every
    /// other method uses to tell a free slot. Wait, flag and target-position fields are not cleared
    /// here; efe_req overwrites them when the slot is reused.
    /// </summary>
    private void efe_init(int buff_no) {
        shared_data.efe_buff_data_efe_no[buff_no] = -1;
        shared_data.efe_buff_data_x[buff_no] = 0;
        shared_data.efe_buff_data_y[buff_no] = 0;
        shared_data.efe_buff_data_z[buff_no] = 0;
        efe_buff_data_mode[buff_no] = 0;
        efe_buff_data_efe_file_no[buff_no] = -1;
        efe_buff_data_size[buff_no] = 1f;
    }
    /// <summary>
    /// Frees all 100 effect slots and zeroes the active count and the search start index, so the
    /// next efe_req scans from slot 0.
    /// </summary>
    private void efe_all_reset(int bmp_st, int cut_st) {
        for (int i = 0; i < 100; i++) {
            efe_init(i);
        }
        shared_data.effect_req_cnt = 0;
        shared_data.efe_req_idx_start = 0;
    }
    /// <summary>
    /// Puts an effect into the first free slot at or after efe_req_idx_start and returns its index,
    /// or -1 when no slot from there to 99 is free. Coordinates are kept as short values in
    /// hundredths of a unit; draw_req_effect divides them by 100.
    /// </summary>
    private int efe_req(int efe_file_no, int efe_no, int x, int y, int z, int mode, int wait, int pal, float size, UnityEngine.Vector3 tag, UnityEngine.Vector3 tag2) {
        int idx;
        int start_idx = shared_data.efe_req_idx_start;
        // The start index is reset before the scan, so a start offset set by a caller applies to
        // this one request only. ani_link_req restores it after each table entry.
        shared_data.efe_req_idx_start = 0;
        for (idx = start_idx; idx < 100; idx++) {
            if (shared_data.efe_buff_data_efe_no[idx] == -1) {
                efe_init(idx);
                shared_data.efe_buff_data_efe_no[idx] = (short)efe_no;
                shared_data.efe_buff_data_x[idx] = (short)x;
                shared_data.efe_buff_data_y[idx] = (short)y;
                shared_data.efe_buff_data_z[idx] = (short)z;
                efe_buff_data_mode[idx] = (sbyte)mode;
                efe_buff_data_efe_file_no[idx] = (short)efe_file_no;
                efe_buff_data_mk_wait[idx] = (short)wait;
                efe_buff_hatudou_pos[idx] = tag;
                efe_buff_target_pos[idx] = tag2;
                efe_buff_data_size[idx] = size;
                shared_data.efe_buff_data_flg[idx] = 0;
                shared_data.effect_req_cnt++;
                // Only effect numbers below 420 raise req_efe_idx. efe_control kills every live
                // slot once that counter is not positive.
                if (efe_no < 420) {
                    req_efe_idx++;
                }
                return idx;
            }
        }
        return -1;
    }
    /// <summary>
    /// Ignores -1, which is what efe_req returns on failure. Otherwise it frees the slot and lowers
    /// the active count, without letting the count go below zero.
    /// </summary>
    private void efe_kill(int buff_no) {
        if (buff_no != -1) {
            efe_init(buff_no);
            if (shared_data.effect_req_cnt > 0) {
                shared_data.effect_req_cnt += -1;
            }
        }
    }
    /// <summary>
    /// Runs once per update over all slots. When req_efe_idx is zero or less, every occupied slot
    /// is freed. Otherwise now_effect_draw_flg is raised if any slot is occupied. The counter
    /// itself is not decremented here.
    /// </summary>
    private void efe_control() {
        shared_data.now_effect_draw_flg = 0;
        shared_data.efe_chr_draw_flg = 0;
        for (int i = 0; i < 100; i++) {
            if (shared_data.efe_buff_data_efe_no[i] != -1) {
                if (req_efe_idx <= 0) {
                    efe_kill(i);
                    req_efe_idx = 0;
                } else {
                    shared_data.now_effect_draw_flg = 1;
                }
            }
        }
    }
    /// <summary>
    /// Rotates pos, given as an (x, y) pair, about (cx, cy) by rt degrees, in place. The angle is
    /// first brought into 0..359 and then negated, giving a value in -359..0 that sin_get shifts
    /// back into range. The table results are scaled integers, so each product is divided by
    /// _KEY_DIR_4 before cx and cy are added back.
    /// </summary>
    private void spr_rotate(int rt, int cx, int cy, int[] pos) {
        for (; rt >= 360; rt -= 360) {
        }
        for (; rt < 0; rt += 360) {
        }
        rt = -rt;
        int sin_v = sin_get(rt);
        int cos_v = cos_get(rt);
        int dx = pos[0] - cx;
        int dy = pos[1] - cy;
        pos[0] = (int)(dx * cos_v / _KEY_DIR_4 - dy * sin_v / _KEY_DIR_4 + cx);
        pos[1] = (int)(dx * sin_v / _KEY_DIR_4 + dy * cos_v / _KEY_DIR_4 + cy);
    }
    /// <summary>
    /// Same rotation as spr_rotate, but rt is neither normalised nor negated. The angle must
    /// therefore lie where the single 360-degree correction in sin_get and cos_get can fold it into
    /// 0..359.
    /// </summary>
    private void spr_rotate2(int rt, int cx, int cy, int[] pos) {
        int cos_v;
        int sin_v = sin_get(rt);
        cos_v = cos_get(rt);
        int dx = pos[0] - cx;
        int dy = pos[1] - cy;
        pos[0] = (int)(dx * cos_v / _KEY_DIR_4 - dy * sin_v / _KEY_DIR_4 + cx);
        pos[1] = (int)(dx * sin_v / _KEY_DIR_4 + dy * cos_v / _KEY_DIR_4 + cy);
    }
    /// <summary>
    /// Entry point for playing an effect. The y components of both target vectors are zeroed.
    /// Because Vector3 is a struct, this affects only the local copies. Camera tracking state is
    /// reset and effect_data_num restarts from zero. Numbers of 430 and above are linked sequences
    /// handled by ani_link_req. Lower numbers become a single slot request with file number 0.
    /// </summary>
    private int effect_request(int efe_no, int x, int y, int z, int mode, int wait, float size, UnityEngine.Vector3 tag, UnityEngine.Vector3 tag2) {
        tag.y = 0f;
        tag2.y = 0f;
        efe_cam_idx = -1;
        efe_cam_time = 2;
        efe_cam_idx_off_flg = false;
        shared_data.effect_data_num = 0;
        if (efe_no >= 430) {
            return ani_link_req(efe_no, x, y, z, mode, wait, size, tag, tag2);
        }
        shared_data.effect_data_num++;
        return efe_req(0, efe_no, x, y, z, mode, wait, 0, size, tag, tag2);
    }
    /// <summary>
    /// Emits every slot whose countdown has expired, once. Clearing efe_buff_data_efe_file_no to -1
    /// stops the next pass from emitting it again. The slot stays occupied until efe_kill frees it.
    /// Slots still waiting count down by one per call and set efe_req_wait_chk.
    /// </summary>
    private void draw_req_effect(int mode, int z_mode) {
        gameLibWork.efe_req_wait_chk = false;
        for (int i = 0; i < 100; i++) {
            if (shared_data.efe_buff_data_efe_no[i] != -1 && efe_buff_data_efe_file_no[i] != -1) {
                if (efe_buff_data_mk_wait[i] <= 0) {
                    bool move_flg = true;
                    // A mode above 0 names character mode-1. While that character's
                    // btl_req_wait_time is nonzero, the particle is created with its movement flag
                    // off.
                    if (efe_buff_data_mode[i] > 0 && gameLibWork.btl_req_wait_time[efe_buff_data_mode[i] - 1] != 0) {
                        move_flg = false;
                    }
                    // Mode 0 gives -1 here, so effects with no character take the player-side
                    // orientation. Enemy-side effects are turned 180 degrees with a reversed z
                    // direction. The delay is mk_wait / -100: a stored -150 becomes a 1.5 delay,
                    // and a count that reached 0 gives none.
                    if (efe_buff_data_mode[i] - 1 < gameLibWork.btl_ply_max) {
                        efe_particle_set_sub(shared_data.efe_buff_data_efe_no[i], shared_data.efe_buff_data_x[i] / 100f, shared_data.efe_buff_data_y[i] / 100f, shared_data.efe_buff_data_z[i] / 100f, 0f, 1f, efe_buff_data_size[i], efe_buff_data_mk_wait[i] / -100f, efe_buff_hatudou_pos[i], efe_buff_target_pos[i], string.Empty, efe_buff_data_mode[i], move_flg);
                    } else {
                        efe_particle_set_sub(shared_data.efe_buff_data_efe_no[i], shared_data.efe_buff_data_x[i] / 100f, shared_data.efe_buff_data_y[i] / 100f, shared_data.efe_buff_data_z[i] / 100f, 180f, -1f, efe_buff_data_size[i], efe_buff_data_mk_wait[i] / -100f, efe_buff_hatudou_pos[i], efe_buff_target_pos[i], string.Empty, efe_buff_data_mode[i], move_flg);
                    }
                    efe_buff_data_efe_file_no[i] = -1;
                } else {
                    efe_buff_data_mk_wait[i]--;
                    gameLibWork.efe_req_wait_chk = true;
                }
            }
        }
        shared_data.draw_counter = 0;
    }
    private void effect_work_init() {
        efe_all_reset(0, 0);
    }
    /// <summary>
    /// Records a (number, wait) pair in the first free pair of the five-pair one_draw_efe_idx
    /// table. A free pair has -1 in its number entry. When all five pairs are used, the pair is
    /// silently not recorded.
    /// </summary>
    private void one_draw_efe_no_set(int no, int wait) {
        for (int i = 0; i < 5; i++) {
            if (shared_data.one_draw_efe_idx[i * 2] == -1) {
                shared_data.one_draw_efe_idx[i * 2] = (short)no;
                shared_data.one_draw_efe_idx[i * 2 + 1] = (short)wait;
                break;
            }
        }
    }
    /// <summary>
    /// Returns 1 when the exact (number, wait) pair is already in the one-shot table and 0
    /// otherwise, so ani_link_req can skip repeats.
    /// </summary>
    private int one_draw_efe_chk(int no, int wait) {
        int i;
        int found = 0;
        for (i = 0; i < 5; i++) {
            if (shared_data.one_draw_efe_idx[i * 2] == no && shared_data.one_draw_efe_idx[i * 2 + 1] == wait) {
                found = 1;
                break;
            }
        }
        return found;
    }
    /// <summary>
    /// Overrides the effect position for effects listed in mov_efe_tbl. tag is mode, so 0 means no
    /// character and tag-1 is the character index. Only the first matching row is used. The result
    /// is in hundredths, like the slot coordinates. With no match, or when a branch's condition
    /// fails, epos keeps the caller's x, y and z.
    /// </summary>
    private void pos_mov_efe_chk(int efe_idx, int tag, int[] epos) {
        if (tag > 0) {
            tag--;
            {
                int i, pos_idx;
                int tbl_cnt = mov_efe_tbl.Length;
                i = 0;
                for (; i < tbl_cnt; i++) {
                    if (mov_efe_tbl[i][0] == efe_idx) {
                        if (mov_efe_tbl[i][1] == 0) {
                            // Kind 0 applies only to enemies without the 67108864 flag bit. The
                            // row is (area - 4) % 3: area 8 gives row 1.
                            if ((gameLibWork.btl_chr_flg2[tag] & 67108864) == 0 && tag >= gameLibWork.btl_ply_max) {
                                pos_idx = (gameLibWork.btl_chr_area[tag] - 4) % 3;
                                epos[0] = (int)(btl_mon_pos_dat[pos_idx, 0] * 100f);
                                epos[1] = (int)(btl_mon_pos_dat[pos_idx, 1] * 100f);
                                epos[2] = (int)(btl_mon_pos_dat[pos_idx, 2] * 100f);
                            }
                        } else if (mov_efe_tbl[i][1] == 1) {
                            if ((gameLibWork.btl_chr_flg2[tag] & 67108864) == 0) {
                                // Kind 1 applies to any character without the flag bit. It rounds
                                // (area - 4) down to a multiple of 3: area 8 gives 4 / 3 * 3 = row
                                // 3.
                                pos_idx = (gameLibWork.btl_chr_area[tag] - 4) / 3 * 3;
                                epos[0] = (int)(btl_mon_pos_dat[pos_idx, 0] * 100f);
                                epos[1] = (int)(btl_mon_pos_dat[pos_idx, 1] * 100f);
                                epos[2] = (int)(btl_mon_pos_dat[pos_idx, 2] * 100f);
                            }
                        } else if (mov_efe_tbl[i][1] == 2) {
                            epos[0] = 0;
                            epos[1] = 0;
                            epos[2] = -90;
                        } else if (mov_efe_tbl[i][1] == 3) {
                            if (tag < gameLibWork.btl_ply_max) {
                                epos[0] = 0;
                                epos[1] = 0;
                                epos[2] = 230;
                            } else {
                                epos[0] = 0;
                                epos[1] = 0;
                                epos[2] = -220;
                            }
                        }
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Expands a linked effect number into several slot requests. Row ani_no - 430 of
    /// anime_link_tbl holds (effect, timing) pairs ending at an effect entry of -1. The return
    /// value is the slot from the last request actually made, or -1 if none succeeded. A skipped
    /// entry leaves the previous value in place.
    /// </summary>
    private int ani_link_req(int ani_no, int x, int y, int z, int mode, int wait, float size, UnityEngine.Vector3 tag, UnityEngine.Vector3 tag2) {
        int i;
        int buff_no = -1;
        int efe_no, start_idx;
        int[] pos = new int[3];
        int org_mode = mode;
        ani_no -= 430;
        start_idx = shared_data.efe_req_idx_start;
        for (i = 0; anime_link_tbl[ani_no][0 + i * 2] != -1; i++) {
            efe_no = anime_link_tbl[ani_no][0 + i * 2];
            // A negative entry below -1 marks an effect that plays once for this wait value. Its
            // absolute value is checked against, and then stored in, the one-shot table.
            if (efe_no < 0) {
                efe_no *= -1;
            }
            if (one_draw_efe_chk(efe_no, wait) == 0) {
                if (anime_link_tbl[ani_no][0 + i * 2] < 0) {
                    one_draw_efe_no_set(efe_no, wait);
                }
                mode = org_mode;
                pos[0] = x;
                pos[1] = y;
                pos[2] = z;
                pos_mov_efe_chk(efe_no, mode, pos);
                // Entries at or above SYS_KEY_BUTTON_MOVE_END are tested first, so an entry past
                // both thresholds takes this branch. It is placed at the tag position, whose y was
                // zeroed in effect_request. Both offset branches are skipped when character mode-1
                // is the one at the head of btl_act_que_tbl.
                if (anime_link_tbl[ani_no][0 + i * 2] >= SYS_KEY_BUTTON_MOVE_END) {
                    efe_no = anime_link_tbl[ani_no][0 + i * 2] - SYS_KEY_BUTTON_MOVE_END;
                    if (mode - 1 != gameLibWork.btl_act_que_tbl[0]) {
                        // The negated timing makes the slot emit on the next draw_req_effect, with
                        // a delay of (timing + wait * 100 / KEY_DIR_18) / 100.
                        buff_no = efe_req(0, efe_no, (int)(tag.x * 100f), (int)(tag.y * 100f), (int)(tag.z * 100f), mode, (anime_link_tbl[ani_no][1 + i * 2] + wait * 100 / KEY_DIR_18) * -1, 0, size, tag, tag2);
                    }
                } else if (anime_link_tbl[ani_no][0 + i * 2] >= SYS_KEY_BUTTON_OFF) {
                    efe_no = anime_link_tbl[ani_no][0 + i * 2] - SYS_KEY_BUTTON_OFF;
                    if (mode - 1 != gameLibWork.btl_act_que_tbl[0]) {
                        buff_no = efe_req(0, efe_no, pos[0], pos[1], pos[2], mode, (anime_link_tbl[ani_no][1 + i * 2] + wait * 100 / KEY_DIR_18) * -1, 0, size, tag, tag2);
                    }
                } else if (anime_link_tbl[ani_no][1 + i * 2] < 0) {
                    buff_no = efe_req(0, efe_no, pos[0], pos[1], pos[2], mode, anime_link_tbl[ani_no][1 + i * 2] * -1 + wait, 0, size, tag, tag2);
                } else {
                    buff_no = efe_req(0, efe_no, pos[0], pos[1], pos[2], mode, (anime_link_tbl[ani_no][1 + i * 2] + wait * 100 / KEY_DIR_18) * -1, 0, size, tag, tag2);
                }
            }
            // Each entry starts its free-slot search from the same index, because efe_req clears
            // efe_req_idx_start on every call. effect_data_num counts skipped entries too.
            shared_data.efe_req_idx_start = (short)start_idx;
            shared_data.effect_data_num++;
        }
        shared_data.efe_req_idx_start = 0;
        return buff_no;
    }
    private void efe_particle_set(int no, float x, float y, float z, float rot_y, float z_vec, float size, float wait, UnityEngine.Vector3 tag, UnityEngine.Vector3 tag2, string par_name) {
        efe_particle_set_sub(no, x, y, z, rot_y, z_vec, size, wait, tag, tag2, par_name, 0, true);
    }
    /// <summary>
    /// Sets the shared speed, delay and size used by the next particle. It then creates the
    /// particle on the Particle2 scene object, which is looked up on every call. The asset name has
    /// the number padded to three digits, so 7 becomes efe/ef007. Volume comes from
    /// sys_save[KEY_DIR_14] / 100.
    /// </summary>
    private void efe_particle_set_sub(int no, float x, float y, float z, float rot_y, float z_vec, float size, float wait, UnityEngine.Vector3 tag, UnityEngine.Vector3 tag2, string par_name, int mode, bool mo_flg) {
        req_efe_speed = 1f;
        req_efe_delay = wait;
        req_efe_size = 1f * size;
        // For a character-bound effect, this records the character's position in units and its
        // scene object. Players are looked up through scr_hensu[269 + index]. Enemies start at
        // object 8. When the character has the 67108864 flag bit, the particle is created with
        // mode 0.
        if (mode > 0) {
            Glb.Wk.game_system.efe_pos_set(gameLibWork, mode - 1, 0);
            now_tag_pos = new UnityEngine.Vector3(gameLibWork.efe_pos[0] / 100f, gameLibWork.efe_pos[1] / 100f, gameLibWork.efe_pos[2] / 100f);
            if (mode - 1 < gameLibWork.btl_ply_max) {
                now_tag_obj = GSYS.cobj_data_obj[0 + gameLibWork.scr_hensu[269 + (mode - 1)]];
            } else {
                now_tag_obj = GSYS.cobj_data_obj[8 + (mode - 1) - gameLibWork.btl_ply_max];
            }
            if ((gameLibWork.btl_chr_flg2[mode - 1] & 67108864) != 0) {
                mode = 0;
            }
        }
        ParticleScript2 particle = UnityEngine.GameObject.Find("Particle2").GetComponent<ParticleScript2>();
        particle.make_particle2("efe/ef" + string.Format("{0:D3}", no), x, y, z, 1f * size, 1f * size, 1f * size, rot_y, z_vec, tag, tag2, gameLibWork.sys_save[KEY_DIR_14] / 100f, par_name, mode, mo_flg);
    }
    private void _setColor(int col) {
        setColor(col);
    }
    /// <summary>
    /// Draws the whole of image all_img[idx] at (x, y) with a white tint. Positions are doubled
    /// when draw_pos_bai_flg is set, and the 2D offset is added after that. An entry of -1 draws
    /// nothing.
    /// </summary>
    private void java__drawImageNum(int idx, int x, int y) {
        if (draw_pos_bai_flg != 0) {
            x *= 2;
            y *= 2;
        }
        x += shared_data.sys_2d_ofs_x;
        y += shared_data.sys_2d_ofs_y;
        if (shared_data.all_img[idx] != -1) {
            UnityEngine.Color col = new UnityEngine.Color(1f, 1f, 1f, 1f);
            drawImage(shared_data.all_img[idx], x, y, 0f, 0f, tex_getWidth(shared_data.all_img[idx]), tex_getHeight(shared_data.all_img[idx]), 1f, 1f, 0f, 0, 0, col, col, col, col, 0, shared_data.sprite_hanten_flg);
        }
    }
    private void fillRoundRect(int x, int y, int sx, int sy, int aw, int ah) {
    }
    private void fillRect(int x1, int y1, int sx, int dankai_sz) {
        __fillRect(x1, y1, sx, dankai_sz);
    }
    /// <summary>
    /// Uses cos(a) = sin(90 - a). A negative result is wrapped by 360, so 120 becomes -30, then
    /// 330, giving -sin90_tbl[30].
    /// </summary>
    private int cos_get(int ang) {
        ang = 90 - ang;
        if (ang < 0) {
            ang += 360;
        }
        return sin_get(ang);
    }
    /// <summary>
    /// Reads a quarter-wave table of integer sines for whole degrees. Only one 360-degree
    /// correction is made. An angle above 180 is reduced by 180 with the sign flipped: 200 gives
    /// -sin90_tbl[20]. Angles from 91 to 180 are mirrored: 120 reads entry 60.
    /// </summary>
    private int sin_get(int ang) {
        int val = 1;
        if (ang < 0) {
            ang += 360;
        } else if (ang >= 360) {
            ang -= 360;
        }
        if (ang > 180) {
            ang -= 180;
            val = -1;
        }
        if (ang <= 90) {
            val *= sin90_tbl[ang];
        } else if (ang <= 180) {
            val *= sin90_tbl[180 - ang];
        }
        return val;
    }
    /// <summary>
    /// A call covering exactly the logical 960x640 screen is widened to the real screen size when a
    /// screen offset exists. With screen_ofx 40, x becomes -40 and the width becomes screen_width.
    /// The check runs before doubling, so it matches logical sizes.
    /// </summary>
    private void _fillRect(int x, int y, int sx, int sy) {
        if (x == 0 && y == 0 && sx == 960 && sy == 640) {
            if (screen_ofx != 0) {
                x = -screen_ofx;
                sx = screen_width;
            }
            if (screen_ofy != 0) {
                y = -screen_ofy;
                sy = screen_height;
            }
        }
        if (draw_pos_bai_flg != 0) {
            x *= 2;
            y *= 2;
            sx *= 2;
            sy *= 2;
        }
        x += shared_data.sys_2d_ofs_x;
        y += shared_data.sys_2d_ofs_y;
        __fillRect(x, y, sx, sy);
    }
    private void _drawLine(int sx, int sy, int ex, int ey) {
        drawLine(sx, sy, ex, ey);
    }
    /// <summary>
    /// Reads a whole file and copies at most data_size bytes into data starting at sta_idx. It
    /// returns the count copied, or -1 when nothing was read. Buffer.BlockCopy copies the raw
    /// bytes, so values above 127 become negative sbytes. It throws if data is too short.
    /// </summary>
    private int file_read(string fname, sbyte[] data, int sta_idx, int data_size) {
        int read_size;
        byte[] buff = sysFile.fread_buff(fname, out read_size);
        if (read_size == 0) {
            return -1;
        }
        if (data_size > read_size) {
            data_size = read_size;
        }
        System.Buffer.BlockCopy(buff, 0, data, sta_idx, data_size);
        return data_size;
    }
    /// <summary>
    /// Applies the same doubling and 2D offset as the other draw wrappers, then draws centered. The
    /// return value is always 0.
    /// </summary>
    private int _drawStringWidthCenter(string str, int x, int y) {
        if (draw_pos_bai_flg != 0) {
            x *= 2;
            y *= 2;
        }
        x += shared_data.sys_2d_ofs_x;
        y += shared_data.sys_2d_ofs_y;
        _drawStringCenter(str, x, y);
        return 0;
    }
    private void _drawStringWidth(string str, int x, int y) {
        if (draw_pos_bai_flg != 0) {
            x *= 2;
            y *= 2;
        }
        x += shared_data.sys_2d_ofs_x;
        y += shared_data.sys_2d_ofs_y;
        drawString(str, x, y);
    }
    /// <summary>
    /// Position doubling and source-rectangle doubling are controlled by separate flags. The 2D and
    /// off-screen offsets are added only when mode is nonzero. A tex_idx of -1 draws nothing.
    /// </summary>
    private void drawAtPointMapBuff_Write(int tex_idx, int x, int y, int wx, int wy, int szx, int szy, int mode) {
        if (draw_pos_bai_flg != 0) {
            x *= 2;
            y *= 2;
        }
        if (draw_cut_bai_flg != 0) {
            wx *= 2;
            wy *= 2;
            szx *= 2;
            szy *= 2;
        }
        if (mode != 0) {
            x += shared_data.sys_2d_ofs_x + shared_data.offwidth;
            y += shared_data.sys_2d_ofs_y + shared_data.offheight;
        }
        if (tex_idx != -1) {
            UnityEngine.Color col = new UnityEngine.Color(1f, 1f, 1f, 1f);
            drawImage(tex_idx, x, y, wx, wy, szx, szy, 1f, 1f, 0f, 0, 0, col, col, col, col, 0, 0);
        }
    }
    /// <summary>
    /// The scale is the destination size over the source size after any doubling of the source. The
    /// destination is not doubled. With draw_cut_bai_flg set, a 32-pixel source and 32-pixel
    /// destination give a scale of 0.5. Equal sizes keep a scale of 1.
    /// </summary>
    private void drawAtPointMapBuff_WriteScale(int tex_idx, int x, int y, int wx, int wy, int szx, int szy, int dsx, int dsy, int mode) {
        if (draw_pos_bai_flg != 0) {
            x *= 2;
            y *= 2;
        }
        if (draw_cut_bai_flg != 0) {
            wx *= 2;
            wy *= 2;
            szx *= 2;
            szy *= 2;
        }
        if (mode != 0) {
            x += shared_data.sys_2d_ofs_x + shared_data.offwidth;
            y += shared_data.sys_2d_ofs_y + shared_data.offheight;
        }
        if (tex_idx != -1) {
            UnityEngine.Color col;
            float scale_x, scale_y;
            scale_x = scale_y = 1f;
            if (szx != dsx || szy != dsy) {
                scale_x = (float)dsx / (float)szx;
                scale_y = (float)dsy / (float)szy;
            }
            col = new UnityEngine.Color(1f, 1f, 1f, 1f);
            drawImage(tex_idx, x, y, wx, wy, szx, szy, scale_x, scale_y, 0f, 0, 0, col, col, col, col, 0, 0);
        }
    }
    /// <summary>
    /// Passes the size before the position and uses the current colour in shared_data.now_col.
    /// </summary>
    private void drawRoundRect(int x, int y, int sx, int sy, int aw, int ah) {
        drawRoundRectPoly(sx, sy, aw, ah, x, y, 0, shared_data.now_col, 1);
    }
    /// <summary>
    /// Repacks the low three bytes of color, with the third byte at the same KEY_DIR_4 shift used
    /// for red. It then ORs in high bits: int.MinValue for flg 1, or a full top byte for flg 2. For
    /// flg 2, alpha_mode is raised for this one call so fillRectRGB blends additively, then
    /// restored. Other flg values draw nothing.
    /// </summary>
    private void fillRectPolyAng(int x, int y, int z, int wh, int ht, int color, int flg, int ang) {
        if (flg == 1) {
            fillRectRGB(x, y, wh, ht, color & 255 & 255 | (color >> 8 & 255 & 255) << 8 | (color >> KEY_DIR_4 & 255 & 255) << KEY_DIR_4 | int.MinValue, 0, 1);
        } else if (flg == 2) {
            shared_data.alpha_mode = 1;
            fillRectRGB(x, y, wh, ht, color & 255 & 255 | (color >> 8 & 255 & 255) << 8 | (color >> KEY_DIR_4 & 255 & 255) << KEY_DIR_4 | -16777216, 0, 1);
            shared_data.alpha_mode = 0;
        }
    }
    /// <summary>
    /// Uses only col[0], filled over the whole rectangle with the same packing and blend choice as
    /// fillRectPolyAng.
    /// </summary>
    private void drawPoly_col(int x, int y, int szx, int szy, int deg, int[] col, int col_cnt, int blend_mode) {
        if (blend_mode == 1) {
            fillRectRGB(x, y, szx, szy, col[0] & 255 & 255 | (col[0] >> 8 & 255 & 255) << 8 | (col[0] >> KEY_DIR_4 & 255 & 255) << KEY_DIR_4 | int.MinValue, 0, 1);
        } else if (blend_mode == 2) {
            shared_data.alpha_mode = 1;
            fillRectRGB(x, y, szx, szy, col[0] & 255 & 255 | (col[0] >> 8 & 255 & 255) << 8 | (col[0] >> KEY_DIR_4 & 255 & 255) << KEY_DIR_4 | -16777216, 0, 1);
            shared_data.alpha_mode = 0;
        }
    }
    /// <summary>
    /// Doubles the first point_cnt entries of point in place when draw_pos_bai_flg is set, so the
    /// caller's array changes. The first six entries are drawn as three vertices in one colour.
    /// Mode 1 uses KEY_DIR_ANA_ALL percent alpha, and mode 2 uses additive blending at full alpha.
    /// </summary>
    private void drawTriangle_col(int[] point, int point_cnt, int deg, int[] col, int col_cnt, int blend_mode) {
        int i;
        int alpha = 100;
        int blend = Glb.Def.SPR_BLEND_NORMAL;
        if (draw_pos_bai_flg != 0) {
            for (i = 0; i < point_cnt; i++) {
                point[i] *= 2;
            }
        }
        if (blend_mode == 1) {
            alpha = KEY_DIR_ANA_ALL;
        } else if (blend_mode == 2) {
            blend = Glb.Def.SPR_BLEND_ADD;
        }
        UnityEngine.Color color = new UnityEngine.Color((col[0] >> KEY_DIR_4 & 255) / 255f, (col[0] >> 8 & 255) / 255f, (col[0] & 255) / 255f, alpha / 100f);
        fillTriangle((float)point[0], (float)point[1], (float)point[2], (float)point[3], (float)point[4], (float)point[5], blend, color, color, color);
    }
    /// <summary>
    /// Packs r, g and b into one value, with red shifted by KEY_DIR_4, green by 8 and blue in the
    /// low byte. a is not part of the value.
    /// </summary>
    private void setColor(int r, int g, int b, int a) {
        setColor((r & 255) << KEY_DIR_4 | (g & 255) << 8 | b & 255);
    }
    /// <summary>
    /// Milliseconds since startup, derived from a float, so precision drops as run time grows.
    /// </summary>
    public long currentTimeMillis() {
        return (long)(UnityEngine.Time.realtimeSinceStartup * 1000f);
    }
    /// <summary>
    /// Size -1 saves old_font_size as the backup and returns it without setting a font. Size -2
    /// reapplies that backup, so a -1 call must come first. Any other size is set directly.
    /// </summary>
    private int setFont(int fno, int size) {
        if (size == -1) {
            backup_font_size = old_font_size;
            return old_font_size;
        }
        if (size == -2) {
            size = backup_font_size;
        }
        set_font_type2(size);
        return size;
    }
    /// <summary>
    /// Mode 0 sets the first soft label and any other mode sets the second. c_menu_return for that
    /// side gets the index of the first matching entry among the first KEY_DIR_30 entries of the
    /// Japanese or other table. With no match, the old value is kept.
    /// </summary>
    private void _setSoftLabel(gameSystem.GameLib app, int mode, string msg) {
        int i;
        if (mode == 0) {
            app.soft_label[0] = msg;
            if (japan) {
                i = 0;
                for (; i < KEY_DIR_30; i++) {
                    if (msg == sftKeyTbl[i]) {
                        app.c_menu_return[0] = (sbyte)i;
                        break;
                    }
                }
            } else {
                i = 0;
                for (; i < KEY_DIR_30; i++) {
                    if (msg == e_sftKeyTbl[i]) {
                        app.c_menu_return[0] = (sbyte)i;
                        break;
                    }
                }
            }
        } else {
            app.soft_label[1] = msg;
            if (japan) {
                i = 0;
                for (; i < KEY_DIR_30; i++) {
                    if (msg == sftKeyTbl[i]) {
                        app.c_menu_return[1] = (sbyte)i;
                        break;
                    }
                }
            } else {
                i = 0;
                for (; i < KEY_DIR_30; i++) {
                    if (msg == e_sftKeyTbl[i]) {
                        app.c_menu_return[1] = (sbyte)i;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The BGM channel is gated by sys_save[2] and every other channel by sys_save[KEY_DIR_14]. A
    /// sound plays only when its setting is nonzero and sys_save[KEY_DIR_8] is zero.
    /// </summary>
    private void snd_req_sub(gameSystem.GameLib app, int no, int ch) {
        int vol_idx = 2;
        if (ch != Velroren.AudioTable.CH_BGM) {
            vol_idx = KEY_DIR_14;
        }
        if (app.sys_save[vol_idx] != 0 && app.sys_save[KEY_DIR_8] == 0) {
            Velroren.SndDrv.se_req(no, ch);
        }
    }
    /// <summary>
    /// Takes the same full-screen widening, doubling and 2D offset path as _fillRect. Colour is the
    /// low 24 bits, and alpha is the byte at shift KEY_DIR_12. alpha_mode 1 switches to additive
    /// blending.
    /// </summary>
    public void fillRectRGB(int sx, int sy, int szx, int szy, int col, int pri, int buff_mode) {
        if (sx == 0 && sy == 0 && szx == 960 && szy == 640) {
            if (screen_ofx != 0) {
                sx = -screen_ofx;
                szx = screen_width;
            }
            if (screen_ofy != 0) {
                sy = -screen_ofy;
                szy = screen_height;
            }
        }
        if (draw_pos_bai_flg != 0) {
            sx *= 2;
            sy *= 2;
            szx *= 2;
            szy *= 2;
        }
        sx += shared_data.sys_2d_ofs_x;
        sy += shared_data.sys_2d_ofs_y;
        if (shared_data.alpha_mode == 1) {
            fillRect_halfRGB(sx, sy, szx, szy, col & 16777215, col >> KEY_DIR_12 & 255, Glb.Def.SPR_BLEND_ADD);
        } else {
            fillRect_halfRGB(sx, sy, szx, szy, col & 16777215, col >> KEY_DIR_12 & 255, Glb.Def.SPR_BLEND_NORMAL);
        }
    }
    /// <summary>
    /// Has no full-screen special case, unlike fillRectRGB. alpha_mode picks additive or normal
    /// blending.
    /// </summary>
    private void fillRectGradationRGB(int sx, int sy, int szx, int szy, int rgb0, int rgb1, int alpha0, int alpha1, int vec) {
        if (draw_pos_bai_flg != 0) {
            sx *= 2;
            sy *= 2;
            szx *= 2;
            szy *= 2;
        }
        sx += shared_data.sys_2d_ofs_x;
        sy += shared_data.sys_2d_ofs_y;
        if (shared_data.alpha_mode == 1) {
            fill_gradation(sx, sy, szx, szy, rgb0, rgb1, alpha0, alpha1, Glb.Def.SPR_BLEND_ADD, vec);
        } else {
            fill_gradation(sx, sy, szx, szy, rgb0, rgb1, alpha0, alpha1, Glb.Def.SPR_BLEND_NORMAL, vec);
        }
    }
    private void java_string_field_get(string field_name, int static_flg, string data) {
    }
    private void snd_stop(gameSystem.GameLib app, int ch) {
        Velroren.SndDrv.se_stop(ch);
    }
    /// <summary>
    /// bgm_no is stored even when the play condition fails, so it always holds the last requested
    /// track.
    /// </summary>
    private void bgm_req(gameSystem.GameLib app, int no) {
        if (app.sys_save[2] != 0 && app.sys_save[KEY_DIR_8] == 0) {
            Velroren.SndDrv.bgm_req(no);
        }
        shared_data.bgm_no = no;
    }
    private void jingle_play_chk() {
        if (gameLibWork.sys_save[KEY_DIR_14] != 0 && gameLibWork.sys_save[KEY_DIR_8] == 0) {
            Velroren.SndDrv.jingle_play_chk();
        }
    }
    private void voi_stop(gameSystem.GameLib app) {
        Velroren.SndDrv.voice_stop();
    }
    /// <summary>
    /// Numbers at or above SeMax are first loaded from the sample table and transferred, then
    /// played through the same call as lower numbers.
    /// </summary>
    private void voice_req(int no) {
        if (gameLibWork.sys_save[KEY_DIR_15] != 0 && gameLibWork.sys_save[KEY_DIR_8] == 0) {
            if (no >= Glb.Def.SeMax) {
                Velroren.SndDrv.voi_table_set(Glb.GTbl.sample_table, no, 1);
                Velroren.SndDrv.voi_trans();
            }
            Velroren.SndDrv.voice_req(no);
        }
    }
    /// <summary>
    /// For "evoi", the clip evoi plus three digits is loaded from a bundle file whose two-digit
    /// index is KEY_DIR_0 plus no / 100. For example, 123 loads evoi123 from index KEY_DIR_0 + 1.
    /// Resources is used when that bundle file is missing. Other names are passed as name_NNN, so
    /// sys and 5 give sys_005.
    /// </summary>
    private void voice_req_trans(string name, int no) {
        UnityEngine.AssetBundle bundle = null;
        if (gameLibWork.sys_save[KEY_DIR_15] != 0 && gameLibWork.sys_save[KEY_DIR_8] == 0) {
            Velroren.SndDrv.voice_stop();
            if (name == "evoi") {
                string path;
                string file_name = string.Format("{0}{1:D2}.bin", "data", (KEY_DIR_0 + no / 100));
                string clip_name = string.Format("evoi{0:D3}", no);
                if (storage_mode == 1) {
                    path = sdcard_path;
                } else {
                    path = mem_path;
                }
                if (System.IO.File.Exists(path + file_name)) {
                    bundle = UnityEngine.AssetBundle.CreateFromFile(path + file_name);
                }
                try {
                    // voice_data is cleared before loading, and exceptions are swallowed, so a
                    // failed load leaves it null. Unload(false) releases the bundle while keeping
                    // the loaded clip for the play call that follows.
                    Velroren.SndDrv.voice_data = null;
                    GSYS.res_unload_req_flg = 1;
                    if (bundle != null) {
                        Velroren.SndDrv.voice_data = bundle.Load(clip_name) as UnityEngine.AudioClip;
                    } else {
                        Velroren.SndDrv.voice_data = UnityEngine.Resources.Load(clip_name) as UnityEngine.AudioClip;
                    }
                } catch (System.Exception) {
                }
                if (bundle != null) {
                    bundle.Unload(false);
                }
                Velroren.SndDrv.voice_req(-1);
            } else {
                Velroren.SndDrv.voi_trans_name(string.Format("{0}_{1:D3}", name, no));
                Velroren.SndDrv.voice_req(-2);
            }
        }
    }
    private void voice_play_chk() {
        if (gameLibWork.sys_save[KEY_DIR_15] != 0 && gameLibWork.sys_save[KEY_DIR_8] == 0) {
            Velroren.SndDrv.voice_play_chk();
        }
    }
    /// <summary>
    /// Searches (boss, entry) pairs and returns the entry of the first pair matching boss_idx, or
    /// -1 when none matches.
    /// </summary>
    private int boss_voi_tbl_idx_get(int boss_idx) {
        int i, cnt;
        int ret = -1;
        for (cnt = boss_voi_tbl_idx.Length / 2, i = 0; i < cnt; i++) {
            if (boss_voi_tbl_idx[i * 2] == boss_idx) {
                ret = boss_voi_tbl_idx[i * 2 + 1];
                break;
            }
        }
        return ret;
    }
}
