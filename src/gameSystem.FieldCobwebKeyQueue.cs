/*
 * Holds field-play helpers for one partial game system that keep their state on GameLib. The
 * helpers cover item pop-up slots, a check of push-box targets, a pending pull request for
 * scripted moves, timed regeneration and effect counters, and an eight-entry ring buffer of queued
 * special key input. They also cover cobweb tiles: spc_key_set fills the key queue and spc_key_chk
 * drains it one frame at a time, while the cobweb checks find a control rectangle by pixel
 * position and then the per-cell record that cobweb_ptn_make shapes and cobweb_draw renders.
 * Further helpers step a frame-counted character pattern animation and lay out the mini map, where
 * game_map_show_init must run before game_map_show because it fills the zoom and size fields that
 * drawing reads.
 */
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Claims the first free slot of eight in the item display arrays, where a count of 0 marks a
    /// slot as free, and starts a pop-up there. It returns 1 on success and 0 when all eight slots
    /// are busy, in which case nothing is written.
    /// </summary>
    int bos_war_item_parts_make(GameLib app, int x, int y, int item)
    {
        int i;
        int ret = 0;

        for (i = 0; i < 8; i++)
            if (app.itemDspCnt[i] == 0)
            {
                break;
            }

        if (i < 8)
        {
            // 0x4000 is added to the item number before storing, and the slot's counter starts at
            // 127.
            app.itemDspIdx[i] = (short)(0x4000 + item);
            app.itemDspCnt[i] = 127;

            // Column 11 of the item's row in bos_war_item_stat_tbl supplies the effect value.
            app.itemDspEfe[i] = bos_war_item_stat_tbl[item][11];
            // The arguments are tile coordinates and are converted to pixels at 16 per tile, so x
            // = 3 gives 48. The current position and the base position start equal.
            app.itemDspPosX[i] = app.itemDspBseX[i] = x * 16;
            app.itemDspPosY[i] = app.itemDspBseY[i] = y * 16;

            ret = 1;
        }

        return ret;
    }

    /// <summary>
    /// Checks whether every entry in the hako_nose list points at a matching partner. It returns -1
    /// when the list is empty. It returns 0 when the scan stops early: a character is inactive or
    /// is the acting player, talk_chk gives a negative result, or that result is not in the list.
    /// It returns 2 when all entries resolve but an image differs or a target repeats, and 1 when
    /// all resolve with matching images and distinct targets.
    /// </summary>
    short hako_nose_chk(GameLib app)
    {
        int i, j, k;
        int[] work = new int[9];
        int dat, ret;
        short _ret;
        int flg;

        if (app.hako_nose_cnt > 0)
        {
            for (k = 0; k < 9; k++)
            {
                work[k] = 0;
            }

            _ret = 0;
            flg = 0;

            for (i = 0; i < app.hako_nose_cnt; i++)
            {
                ret = -1;
                // Row 1 of hako_nose_chr holds character indexes, masked to one byte. Row 0 holds
                // the values that talk_chk results are matched against.
                dat = app.hako_nose_chr[1][i] & 0xff;

                // Only characters with bit 0 of gchr_flg set, other than ply_act_num, are probed.
                // Any other character keeps ret at -1 and so stops the scan.
                if (((app.gchr_flg[dat] & 1) != 0) &&
               (app.ply_act_num != dat))
                {
                    // talk_chk is asked what this character faces from its own position and facing
                    // direction.
                    ret = talk_chk(app, dat, app.gchr_x[dat], app.gchr_y[dat],
                               app.gchr_move_muki[dat], 0);
                }

                if (ret < 0)
                {
                    break;
                }

                for (j = 0; j < app.hako_nose_cnt; j++)
                {
                    // The result is cast to sbyte so that it compares in the same signed byte form
                    // as the row 0 entries.
                    if (app.hako_nose_chr[0][j] == (sbyte)ret)
                    {
                        break;
                    }
                }

                // When no row 0 entry matches, the scan stops, so i stays below the count and the
                // result stays 0.
                if (j >= (app.hako_nose_cnt))
                {
                    break;
                }

                // The partner found at slot j must use the same image as the character at slot i;
                // a different image marks a mismatch.
                if (app.gchr_image_num[app.hako_nose_chr[1][j]] !=
                  app.gchr_image_num[app.hako_nose_chr[1][i]])
                {
                    flg = 1;
                }
                else
                {
                    // work records each matched target so that a later entry hitting the same
                    // target sets flg, which yields result 2.
                    work[i] = ret;

                    for (k = 0; k < i; k++)
                    {
                        if (work[k] == ret)
                        {
                            flg = 1;
                            break;
                        }
                    }
                }
            }

            // The result is set only when the loop ran over every entry without breaking.
            if (i == (app.hako_nose_cnt))
            {
                if (flg != 0)
                {
                    _ret = 2;
                }
                else
                {
                    _ret = 1;
                }
            }
        }
        else
        {
            _ret = -1;
        }

        return _ret;
    }

    /// <summary>
    /// Clears the pending pull request. A value of -1 in either field means that no request is
    /// pending.
    /// </summary>
    void scr_eve_move_suikomi_init(GameLib app)
    {
        app.scr_eve_move_suikomi_eve = -1;
        app.scr_eve_move_suikomi_chr = -1;
    }

    /// <summary>
    /// Records which event should pull which character. The values are stored as short.
    /// </summary>
    void scr_eve_move_suikomi_req(GameLib app, int eve, int idx)
    {
        app.scr_eve_move_suikomi_eve = (short)eve;
        app.scr_eve_move_suikomi_chr = (short)idx;
    }

    /// <summary>
    /// Cancels the pending request only when it names character idx, so a request for another
    /// character is left untouched.
    /// </summary>
    void scr_eve_move_suikomi_clr(GameLib app, int idx)
    {
        if (app.scr_eve_move_suikomi_eve != -1 && app.scr_eve_move_suikomi_chr != -1)
            if (app.scr_eve_move_suikomi_chr == idx)
            {
                scr_eve_move_suikomi_init(app);
            }
    }

    /// <summary>
    /// Applies the pending pull request to move step pcnt of character idx. On each axis where the
    /// event's size is 60, the step's target coordinate is snapped to the event's coordinate, and
    /// the request is then cleared.
    /// </summary>
    int scr_eve_move_suikomi_chk(GameLib app, int idx, int pcnt, int vec)
    {
        int ret = 0;
        int wk;

        if (app.scr_eve_move_suikomi_eve != -1 && app.scr_eve_move_suikomi_chr != -1)
            if (app.scr_eve_move_suikomi_chr == idx)
            {
                // The event index is copied into wk before any clearing, so the Y check below
                // still runs after the X branch has reset the request fields.
                wk = app.scr_eve_move_suikomi_eve;

                if (app.gchr_atr_size_x[wk] == 60 && app.wk_move_pos_x[pcnt] != app.gchr_x[wk])
                {
                    app.wk_move_pos_x[pcnt] = app.gchr_x[wk];
                    scr_eve_move_suikomi_init(app);
                }

                if (app.gchr_atr_size_y[wk] == 60 && app.wk_move_pos_y[pcnt] != app.gchr_y[wk])
                {
                    app.wk_move_pos_y[pcnt] = app.gchr_y[wk];
                    scr_eve_move_suikomi_init(app);
                }
            }

        return ret;
    }

    short monster_status_get(GameLib app, int statIdx, int typ)
    {
        short ret = 0;

        return ret;
    }

    /// <summary>
    /// Scans the ten lift entries for character num and sets the script flag paired with the first
    /// match to 1. Nothing happens when num is not listed.
    /// </summary>
    void lift_chr_flg_set(GameLib app, int num)
    {
        int i;

        for (i = 0; i < 10; i++)
        {
            if (app.lift_chr_num[i] == num)
            {
                app.scr_flg[app.lift_chr_flg[i]] = 1;
                break;
            }
        }
    }

    int soubi_status_chk(GameLib app, int pidx, int status)
    {
        int num;

        num = 0;

        return num;
    }

    /// <summary>
    /// Returns the positive counter stored for player pidx and attribute zokusei, or 0. A lookup
    /// happens only when scr_hensu[269 + pidx] is 0 or 1.
    /// </summary>
    int chk_ply_spc(GameLib app, int pidx, int zokusei)
    {
        int offset;
        int eve_idx;

        offset = app.scr_hensu[269 + pidx];

        if (offset >= 0 && offset < 2)
        {
            // The counters are interleaved, two per attribute, one for each player slot. For
            // example, pidx 1 and zokusei 3 read index 1654 + 1 + 6 = 1661, which is the same
            // layout that chk_ply_spc_ctrl counts down.
            eve_idx = 1654 + pidx + (zokusei * 2);

            if (app.scr_hensu[eve_idx] > 0)
            {
                return app.scr_hensu[eve_idx];
            }
        }

        return 0;
    }

    /// <summary>
    /// Runs once per frame. On every tenth frame, and only while no input in mask 1225 is held,
    /// movKey is 0 and worpWalk is 0, it restores a percentage of two capped stats. After that it
    /// ticks the attribute counters down.
    /// </summary>
    void chk_ply_spc_ctrl(GameLib app)
    {
        int i, j;
        int eve_idx;
        int wk, wk2;
        int selIdx;
        int num;

        selIdx = app.scr_hensu[269 + app.plyIdx];

        if (app.sysTim % 10 == 0 && (app.joy & 1225L) == 0 && app.movKey == 0 && app.worpWalk == 0)
        {
            num = soubi_status_chk(app, app.plyIdx, 32768);

            if (num > 0)
            {
                // wk is the cap for the stat at 1452 + selIdx, and the gain is rounded up. For
                // example, a cap of 250 at 3 percent gives (750 + 99) / 100 = 8.
                wk = app.scr_hensu[1454 + selIdx];
                wk2 = (wk * num + 99) / 100;
                app.gchr_hp[app.plyIdx] += (short)wk2;

                if (app.gchr_hp[app.plyIdx] > wk)
                {
                    app.gchr_hp[app.plyIdx] = (short)wk;
                }

                // The clamped HP is copied back into the script variable at 1452 + selIdx so that
                // both stores agree.
                app.scr_hensu[1452 + selIdx] = app.gchr_hp[app.plyIdx];
            }

            num = soubi_status_chk(app, app.plyIdx, 40960);

            if (num > 0)
            {
                // The same round-up gain and clamp apply to the stat at 1456 + selIdx, with its
                // cap read from 1458 + selIdx.
                wk = app.scr_hensu[1458 + selIdx];
                wk2 = (wk * num + 99) / 100;
                app.scr_hensu[1456 + selIdx] += (short)wk2;

                if (app.scr_hensu[1456 + selIdx] > wk)
                {
                    app.scr_hensu[1456 + selIdx] = (short)wk;
                }
            }
        }

        // Walks nine attributes, each with two player slots. Slot j reads the selection at 269 +
        // j; a negative selection skips that slot.
        for (i = 0; i < 9; i++)
        {
            eve_idx = 1654 + i * 2;

            for (j = 0; j < 2; j++)
            {
                wk = app.scr_hensu[269 + j];

                if (wk < 0)
                {
                    continue;
                }

                // When the selected character's value at 1452 is 0 or below, its counter is zeroed
                // outright instead of counting down.
                if (app.scr_hensu[1452 + wk] <= 0)
                {
                    app.scr_hensu[eve_idx + j] = 0;
                    continue;
                }

                if (app.scr_hensu[eve_idx + j] > 0)
                {
                    // Positive counters lose 1 per call and stop at 0.
                    app.scr_hensu[eve_idx + j]--;
                }
            }
        }
    }

    /// <summary>
    /// Empties the key queue by making its head and tail equal, and zeroes the per-player speed
    /// override, pattern lock and slide key for both slots.
    /// </summary>
    void spc_key_init(GameLib app)
    {
        spc_key_st = spc_key_ed = 0;
        app.ply_spd_chg[0] = app.ply_spd_chg[1] = 0;
        app.chr_ptn_lock[0] = app.chr_ptn_lock[1] = 0;
        app.suberi_key[0] = app.suberi_key[1] = 0;
    }

    /// <summary>
    /// Takes one frame from the queue. Each entry holds the key at [0], the frames left at [1], a
    /// repeat count at [2], the last direction at [3], and an accumulated vector at [4] and [5].
    /// The method returns the head key while its frame count is above 0. It returns -1 when the
    /// queue is empty or the head has no frames left, and -2 on the frame that both uses up the
    /// head and empties the queue.
    /// </summary>
    long spc_key_chk(GameLib app)
    {
        int st, ed;
        long ret = -1;
        st = spc_key_st;
        ed = spc_key_ed;

        if (st != ed)
        {
            if (spc_key_buff[st][1] > 0)
            {
                ret = spc_key_buff[st][0];
                spc_key_buff[st][1]--;

                if (spc_key_buff[st][1] <= 0)
                {
                    spc_key_buff[st][1] = 0;
                    // The head index wraps at 8, which is the capacity of the ring.
                    st++;

                    if (st >= 8)
                        st = 0;

                    if (st == ed)
                    {
                        // On this frame -2 replaces the key, so the caller can tell that the queue
                        // has just become empty.
                        ret = -2;
                    }
                }
            }
        }

        spc_key_st = st;

        return ret;
    }

    /// <summary>
    /// Returns 1 when the head entry still has frames to play, or 0 otherwise. Unlike spc_key_chk,
    /// it consumes nothing.
    /// </summary>
    int spc_key_info(GameLib app)
    {
        int st, ed;
        st = spc_key_st;
        ed = spc_key_ed;

        if (st != ed)
        {
            if (spc_key_buff[st][1] > 0)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Feeds a key into the queue according to mode. Mode 2, or the player being moved by chr_mov,
    /// clears everything. Mode 4 with an empty queue does nothing. Mode 0, or an empty queue,
    /// replaces the queue with a single new entry. In any other case the key adjusts the head entry
    /// in place, changing speed, direction lock and duration, and a new entry is started only in
    /// the cases that set btn_only.
    /// </summary>
    void spc_key_set(GameLib app, long key, int cnt, int mode)
    {
        int edd;
        int btn_only = 0;
        long[] vect;
        short spd = 0;
        long wk_key;

        if ((mode == 2) ||
           (app.chr_mov_flg != 0 &&
             app.chr_mov_num == app.plyIdx))
        {
            app.chr_ptn_lock[0] = app.chr_ptn_lock[1] = 0;
            app.ply_spd_chg[0] = app.ply_spd_chg[1] = 0;
            app.suberi_key[0] = app.suberi_key[1] = 0;
            spc_key_st = spc_key_ed = 0;
            return;
        }

        if (mode == 4 && spc_key_st == spc_key_ed)
            return;

        if (mode == 0)
            btn_only = 1;
        else if (spc_key_st == spc_key_ed)
            btn_only = 1;
        else
        {
            if (mode == 4)
            {
                // In mode 4 the head's remaining frames are capped at 2 and then reduced by 1, but
                // never below 1, so the entry stays alive.
                if (spc_key_buff[spc_key_st][1] > (2))
                {
                    spc_key_buff[spc_key_st][1] = (2);
                }

                if (spc_key_buff[spc_key_st][1] > 0)
                {
                    spc_key_buff[spc_key_st][1]--;
                }

                if (spc_key_buff[spc_key_st][1] <= 0)
                {
                    spc_key_buff[spc_key_st][1] = 1;
                }
            }

            // The base speed is 60 / cel_move_cnt. It doubles when scr_hensu[1651] is positive and
            // halves while the head has fewer than 360 / (60 / cel_move_cnt) - 2 frames. For
            // example, cel_move_cnt 6 gives speed 10 and a threshold of 34.
            spd = (short)
                  (60 / cel_move_cnt);

            if (app.scr_hensu[1651] > 0)
                spd *= 2;

            if (spc_key_buff[spc_key_st][1] <
                (360 / (60 / cel_move_cnt) - 2))
                spd /= 2;

            app.ply_spd_chg[app.plyIdx] = spd;

            // When bits 2 and 128 of scr_hensu[1434] are both set, the partner character
            // ply_sub_num receives the same speed.
            if ((app.scr_hensu[1434] & 2) != 0
              &&
              (app.scr_hensu[1434] & 128) != 0)
            {
                app.ply_spd_chg[app.ply_sub_num] = spd;
            }

            if ((key & DEF_KEY_MOVE) != 0)
            {
                wk_key = spc_key_buff[spc_key_st][0];
                wk_key &= DEF_KEY_MOVE;
                key &= DEF_KEY_MOVE;

                // The direction bits differ from the head entry, so this is a turn: the pattern is
                // locked to the new key and the speed drops to half a cell step.
                if (key != wk_key)
                {
                    app.chr_ptn_lock_wait[0] = app.chr_ptn_lock_wait[1]
                      = -1;
                    app.ply_spd_chg[app.plyIdx] = (short)(60 / cel_move_cnt / 2);
                    app.chr_ptn_lock[app.plyIdx] = key;

                    if ((app.scr_hensu[1434] & 4) != 0)
                    {
                        app.suberi_key[app.ply_sub_num] = key;
                    }

                    if ((app.scr_hensu[1434] & 2) != 0 &&
                      (app.scr_hensu[1434] & 128) != 0)
                    {
                        app.ply_spd_chg[app.ply_sub_num]
                          = (short)(60 / cel_move_cnt / 2);
                        app.gchr_spd[app.ply_sub_num]
                          = (short)(60 / cel_move_cnt / 2);
                        app.chr_ptn_lock[0] = key;
                        app.chr_ptn_lock[1] = key;
                        // With both partner bits set, the turn also removes half a step's frames
                        // from the head; with cel_move_cnt 6 that is 6 / 2 = 3 frames, floored at
                        // 1.
                        spc_key_buff[spc_key_st][1] -= (60 / (60 / cel_move_cnt))
                          / 2;

                        if (spc_key_buff[spc_key_st][1] <= 0)
                        {
                            spc_key_buff[spc_key_st][1] = 1;
                        }
                    }

                    // Entry [2] counts how many times in a row the same new direction has been
                    // pressed. When it passes 9, a fresh entry is started with half the requested
                    // count.
                    if (key == spc_key_buff[spc_key_st][3])
                        spc_key_buff[spc_key_st][2]++;
                    else
                    {
                        spc_key_buff[spc_key_st][2] = 0;
                        spc_key_buff[spc_key_st][3] = key;
                    }

                    if (spc_key_buff[spc_key_st][2] > 9)
                    {
                        btn_only = 1;
                        cnt = cnt / 2;
                    }
                }
                else
                {
                    // The same direction is being held, so the lock is released and the head gains
                    // one step's frames, up to 360 / (60 / cel_move_cnt). With cel_move_cnt 6 that
                    // is 6 frames per call, up to 36.
                    app.chr_ptn_lock[0] = app.chr_ptn_lock[1] = 0;
                    spc_key_buff[spc_key_st][1] += 60 / (60 / cel_move_cnt);

                    if (spc_key_buff[spc_key_st][1] >
                        360 / (60 / cel_move_cnt))
                    {
                        // Sound 16 plays only when the cap is reached while first_suberi_flg is 0.
                        // Setting the flag to 4 keeps the sound from repeating while the flag
                        // stays non-zero.
                        if (app.first_suberi_flg == 0)
                            snd_req_sub(app, 16, 1);

                        app.first_suberi_flg = 4;

                        spc_key_buff[spc_key_st][1] = 360 / (60 / cel_move_cnt);
                    }

                    spc_key_buff[spc_key_st][2] = 0;
                    spc_key_buff[spc_key_st][3] = key;

                    app.suberi_key[app.plyIdx] = key;

                    // The partner copies the slide key only when bit 2 of scr_hensu[1434] is
                    // clear.
                    if ((app.scr_hensu[1434] & 2) == 0)
                        app.suberi_key[app.ply_sub_num] = key;
                }

                // A head entry left with no frames is replaced by a new entry below.
                if (spc_key_buff[spc_key_st][1] <= 0)
                {
                    btn_only = 1;
                }
            }
        }

        // The queue is reset to a single entry at slot 0 holding key and cnt. The vector starts
        // from slot 0's existing values, so the displacement accumulates across resets rather than
        // starting at zero.
        if (btn_only != 0)
        {
            app.chr_ptn_lock_wait[0] = app.chr_ptn_lock_wait[1]
              = -1;
            app.ply_spd_chg[0] = app.ply_spd_chg[1] = 0;
            spc_key_st = spc_key_ed = 0;
            edd = 0;
            spc_key_buff[edd][3] = spc_key_buff[edd][0] = key;
            spc_key_buff[edd][1] = cnt;
            spc_key_buff[edd][2] = 0;
            vect = new long[2];
            vect[0] = spc_key_buff[edd][4];
            vect[1] = spc_key_buff[edd][5];
            spc_key_vect_get(app, key, cnt, vect);
            spc_key_buff[edd][4] = vect[0];
            spc_key_buff[edd][5] = vect[1];
            edd++;
            if (edd >= 8)
                edd = 0;
            spc_key_ed = edd;
        }
    }

    /// <summary>
    /// Maps the key bits 64, 128, 1 and 8 to a direction index from 0 to 7. Single bits give 0, 2,
    /// 1 and 3 in that order; pairs give 4 for 64+1, 5 for 128+1, 6 for 128+8 and 7 for 64+8. A
    /// pair containing 128 is checked before one containing 64. When no bit matches, jidou_muki is
    /// used unless it is -1, in which case -1 is returned.
    /// </summary>
    int key_vect_get(long key)
    {
        int ret = -1;

        if ((key & 128) != 0 && (key & 1) != 0)
            ret = 5;
        else if ((key & 128) != 0 && (key & 8) != 0)
            ret = 6;
        else if ((key & 64) != 0 && (key & 1) != 0)
            ret = 4;
        else if ((key & 64) != 0 && (key & 8) != 0)
            ret = 7;
        else if ((key & 128) != 0)
            ret = 2;
        else if ((key & 64) != 0)
            ret = 0;
        else if ((key & 1) != 0)
            ret = 1;
        else if ((key & 8) != 0)
            ret = 3;

        if (ret == -1 && gameLibWork.jidou_muki != -1)
            ret = gameLibWork.jidou_muki;

        return ret;
    }

    /// <summary>
    /// Adds cnt times the direction's row of vect_spd_tbl to each of the two vector components in
    /// place. When the key gives no direction, the vector is left unchanged.
    /// </summary>
    void spc_key_vect_get(GameLib app, long key, int cnt, long[] _p_vect)
    {
        int i;
        int num = key_vect_get(key);

        if (num != -1)
        {
            for (i = 0; i < 2; i++)
            {
                long wk = cnt;
                wk *= vect_spd_tbl[num][i];
                wk += _p_vect[i];
                _p_vect[i] = wk;
            }
        }
    }

    /// <summary>
    /// Returns the first cobweb control whose pixel rectangle contains (x, y), with the left and
    /// top edges inclusive and the right and bottom edges exclusive, or null when none does.
    /// </summary>
    COBWEB_CTRL pos_cobweb_ctrl_get(GameLib app, int x, int y)
    {
        int i;

        if (cobweb_ctrl_cnt > 0)
        {
            COBWEB_CTRL[] wctrlAry = cobweb_ctrl_work;
            for (i = 0; i < cobweb_ctrl_cnt; i++)
            {
                if (x >= wctrlAry[i].posX &&
                    x < wctrlAry[i].posX + wctrlAry[i].sizX &&
                    y >= wctrlAry[i].posY &&
                    y < wctrlAry[i].posY + wctrlAry[i].sizY)
                {
                    return wctrlAry[i];
                }
            }
        }

        return null;
    }

    COBWEB_TCB pos_cobweb_tcb_get(GameLib app, int x, int y)
    {
        int i;
        short mx, my;
        COBWEB_TCB _p_wtcb = null;

        if (cobweb_ctrl_cnt > 0)
        {
            COBWEB_CTRL[] _p_wctrl = cobweb_ctrl_work;
            for (i = 0; i < cobweb_ctrl_cnt; i++)
            {
                if (x >= _p_wctrl[i].posX &&
                    x < _p_wctrl[i].posX + _p_wctrl[i].sizX &&
                    y >= _p_wctrl[i].posY &&
                    y < _p_wctrl[i].posY + _p_wctrl[i].sizY)
                {
                    // The pixel point is turned into a map cell at 60 pixels per cell. For
                    // example, x = 250 gives cell 4. cobweb_tcb_get then converts the cell to the
                    // control's local grid.
                    mx = (short)(x / 60);
                    my = (short)(y / 60);
                    _p_wtcb = cobweb_tcb_get(app, _p_wctrl[i], mx, my);
                    break;
                }
            }
        }

        return _p_wtcb;
    }

    /// <summary>
    /// Moves a character's coordinates 30 pixels right and 59 pixels down before the lookup, so the
    /// cell tested is the one under that point of the character and not its top-left corner.
    /// </summary>
    COBWEB_TCB chr_cobweb_tcb_get(GameLib app, int x, int y)
    {
        x += 30;
        y += 59;
        COBWEB_TCB _p_wtcb = pos_cobweb_tcb_get(app, x, y);

        return _p_wtcb;
    }

    /// <summary>
    /// Returns 0 when the character's probe cell holds a cobweb with act 1 and a pattern set, or -1
    /// otherwise. It changes no state.
    /// </summary>
    int cobweb_pos_chk(GameLib app, int x, int y)
    {
        int ret = -1;
        COBWEB_TCB _p_wtcb;

        x = x + 30;
        y = y + 59;

        _p_wtcb = pos_cobweb_tcb_get(app, x, y);

        if (_p_wtcb != null && _p_wtcb.act == 1 && _p_wtcb.ptn != -1)
        {
            ret = 0;
        }

        return ret;
    }

    /// <summary>
    /// Works like cobweb_pos_chk and also records the cell it hit in cobweb_mag_lock. The lock is
    /// cleared first, so a miss leaves no stale lock behind.
    /// </summary>
    int cobweb_chr_chk(GameLib app, int x, int y)
    {
        int ret = -1;
        COBWEB_TCB _p_wtcb;

        x = x + 30;
        y = y + 59;
        cobweb_mag_lock = null;
        _p_wtcb = pos_cobweb_tcb_get(app, x, y);

        if (_p_wtcb != null && _p_wtcb.act == 1 && _p_wtcb.ptn != -1)
        {
            cobweb_mag_lock = _p_wtcb;
            ret = 0;
        }

        return ret;
    }

    /// <summary>
    /// Works like cobweb_chr_chk, but only inside controls whose ptntyp is 1; any other control
    /// returns -1 and leaves the lock cleared.
    /// </summary>
    int cobweb_speed_down_chk(GameLib app, int x, int y)
    {
        int ret = -1;
        COBWEB_CTRL _p_wctrl;
        COBWEB_TCB _p_wtcb;

        x = x + 30;
        y = y + 59;
        cobweb_mag_lock = null;

        _p_wctrl = pos_cobweb_ctrl_get(app, x, y);

        if (_p_wctrl != null)
        {
            if (_p_wctrl.ptntyp == 1)
            {
                _p_wtcb = pos_cobweb_tcb_get(app, x, y);

                if (_p_wtcb != null && _p_wtcb.act == 1 && _p_wtcb.ptn != -1)
                {
                    cobweb_mag_lock = _p_wtcb;
                    ret = 0;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Uses the raw position with no character offset. In controls whose typ is not 2, a patterned
    /// cell has its pattern removed by setting ptn to -1, unless it is the cell held in
    /// cobweb_mag_lock. The method returns 0 whenever a patterned cell is found, whether or not it
    /// was removed.
    /// </summary>
    int cobweb_mag_chk(GameLib app, int x, int y)
    {
        int ret = -1;
        COBWEB_CTRL _p_wctrl;
        COBWEB_TCB _p_wtcb;

        _p_wctrl = pos_cobweb_ctrl_get(app, x, y);

        if (_p_wctrl != null)
        {
            if (_p_wctrl.typ != 2)
            {
                _p_wtcb = pos_cobweb_tcb_get(app, x, y);

                if (_p_wtcb != null && _p_wtcb.ptn != -1)
                {
                    if (cobweb_mag_lock == null || !object.ReferenceEquals(cobweb_mag_lock, _p_wtcb))
                    {
                        _p_wtcb.ptn = -1;
                    }

                    ret = 0;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// In controls whose typ is 2, a patterned cell has its timer set to 1. The method returns 0
    /// when it does so and -1 otherwise.
    /// </summary>
    int cobweb_timer_chk(GameLib app, int x, int y)
    {
        int ret = -1;
        COBWEB_CTRL _p_wctrl;
        COBWEB_TCB _p_wtcb;

        _p_wctrl = pos_cobweb_ctrl_get(app, x, y);

        if (_p_wctrl != null)
        {
            if (_p_wctrl.typ == 2)
            {
                _p_wtcb = pos_cobweb_tcb_get(app, x, y);

                if (_p_wtcb != null && _p_wtcb.ptn != -1)
                {
                    _p_wtcb.timer = 1;
                    ret = 0;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Draws every patterned cell of every cobweb control that overlaps the scroll bounds. Cells
    /// are placed relative to the scroll origin and skipped when they lie fully outside the range
    /// -60 to 960 across or -60 to 640 down.
    /// </summary>
    void cobweb_draw(GameLib app)
    {
        if (cobweb_ctrl_cnt > 0)
        {
            COBWEB_CTRL[] _p_wctrl = cobweb_ctrl_work;
            {
                COBWEB_TCB _p_wtcb;
                short i;
                short j, k, cx, cy;
                short sx;
                short sy;
                short cut_x, cut_y, cut_w, cut_h, ptn_moto;
                short xx, yy;
                short ofs_x, ofs_y;
                short alpha;

                for (i = 0; i < cobweb_ctrl_cnt; i++)
                {
                    cx = (short)(_p_wctrl[i].posX + _p_wctrl[i].sizX);
                    cy = (short)(_p_wctrl[i].posY + _p_wctrl[i].sizY);

                    if (_p_wctrl[i].posX < app.scr_max_x &&
                        app.scr_min_x < cx)
                    {
                        if (_p_wctrl[i].posY < app.scr_max_y &&
                            app.scr_min_y < cy)
                        {
                            short _wmx, _wmy;
                            sx = (short)(_p_wctrl[i].posX - app.scr_x);
                            sy = (short)(_p_wctrl[i].posY - app.scr_y);

                            cut_w = 60;
                            cut_h = 60;
                            yy = sy;
                            // yy keeps the pixel offset, and sy is reused as the control's row in
                            // 60-pixel units, which is passed as the same argument to every draw
                            // call.
                            sy /= 60;

                            _wmy = _p_wctrl[i].mapY;

                            for (j = 0; j < _p_wctrl[i].cntY; _wmy++, j++)
                            {
                                if (yy > -60 && yy < 640)
                                {
                                    xx = sx;
                                    _wmx = _p_wctrl[i].mapX;

                                    for (k = 0; k < _p_wctrl[i].cntX; _wmx++, k++)
                                    {
                                        if (xx > -60 && xx < 960)
                                        {
                                            _p_wtcb = cobweb_tcb_get(app, _p_wctrl[i], _wmx, _wmy);

                                            if (_p_wtcb != null && _p_wtcb.ptn != -1)
                                            {
                                                ofs_x = 0;
                                                ofs_y = 0;
                                                alpha = 100;

                                                if (_p_wtcb.act == 2)
                                                {
                                                    // A cell with act 2 fades out: its alpha is par, and
                                                    // it sinks in proportion to the missing alpha. For
                                                    // example, par 40 gives ofs_y 36 and ofs_x 18.
                                                    alpha = _p_wtcb.par;
                                                    ofs_y = (short)(60 * (100 - alpha) / 100);
                                                    ofs_x = (short)(ofs_y / 2);
                                                }
                                                else if (_p_wtcb.timer >= 4)
                                                {
                                                    // A cell whose timer is 4 or more shakes sideways,
                                                    // alternating between two table entries each frame.
                                                    ofs_x = cobweb_yure_tbl[app.sysTim & 1];
                                                }

                                                if (_p_wctrl[i].ptntyp == 0)
                                                {
                                                    // Patterns 3 and above index a sheet three cells
                                                    // wide. For example, pattern 7 becomes 4, which cuts
                                                    // at (60, 60).
                                                    ptn_moto = (short)(_p_wtcb.ptn - 3);

                                                    cut_x = (short)(ptn_moto % 3 * 60);
                                                    cut_y = (short)(ptn_moto / 3 * 60);

                                                    SprReq(shared_data.all_img[32],
                                                    xx + ofs_x,
                                                    yy + ofs_y,
                                                    cut_x, cut_y,
                                                    cut_w,
                                                    cut_h,
                                                    0, 0,
                                                    alpha, alpha, 0, sy, 0);
                                                }
                                                else if (_p_wctrl[i].ptntyp == 1)
                                                {
                                                    // The fade and shake offsets are dropped for this
                                                    // type, but alpha is still applied.
                                                    ofs_x = 0;
                                                    ofs_y = 0;

                                                    draw_chr_sub(app, 7,
                                                           xx + ofs_x,
                                                           yy + ofs_y,
                                                           433,
                                                           sy, 100, alpha);
                                                }
                                                else
                                                {
                                                    int ptntyp = _p_wctrl[i].ptntyp;
                                                    // For other types, the pattern number comes from
                                                    // image_ptn with the top bit masked off, the
                                                    // character comes from chr_ptn_idx_tbl, and the
                                                    // offsets are halved.
                                                    ptn_moto = (short)(app.image_ptn[ptntyp] & 0x7fff);
                                                    int chr = chr_ptn_idx_tbl[ptntyp][1];
                                                    ofs_x /= 2;
                                                    ofs_y /= 2;

                                                    draw_chr_sub(app, chr,
                                                           xx + ofs_x,
                                                           yy + ofs_y,
                                                           ptn_moto, sy, 100, alpha);
                                                }
                                            }
                                        }

                                        xx += 60;
                                    }
                                }

                                yy += 60;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks a cell's pattern from the map tile and its neighbours, returning -1 when the cell is
    /// outside the control's grid or not eligible. An eligible cell gets 7. When step is non-zero,
    /// a neighbour that is missing or whose ptn_mem is -1 turns it into an edge pattern: 6 or 8 for
    /// a missing west or east neighbour, 3 or 5 when north is also missing, 4 for north alone, and
    /// 9, 10 or 11 for a missing south neighbour on page 42.
    /// </summary>
    short cobweb_ptn_make(GameLib app, COBWEB_CTRL _p_wctrl, short mx, short my, int step)
    {
        COBWEB_TCB _p_tcb_S, _p_tcb_N, _p_tcb_W, _p_tcb_E;
        short ptn = -1;
        short wchkx = (short)(mx - _p_wctrl.mapX);
        short wchky = (short)(my - _p_wctrl.mapY);
        short dat_hight, dat_page;

        if (wchkx >= 0 && wchkx < _p_wctrl.cntX &&
            wchky >= 0 && wchky < _p_wctrl.cntY)
        {
            if (_p_wctrl.typ == 0)
            {
                // The low 12 bits of map_data give the tile page, and the low 4 bits of
                // map_dat_height give the height. Type 0 accepts a page below atrWlk[1] at height
                // 1.
                dat_page = (short)(app.map_data[mx][my] & 0x0fff);
                dat_hight = (short)(app.map_dat_height[mx][my] & 15);

                if (dat_page < app.atrWlk[1] && dat_hight == 1)
                {
                    ptn = 7;

                    if (step != 0)
                    {
                        _p_tcb_W = cobweb_tcb_get(app, _p_wctrl, (short)(mx - 1), my);
                        _p_tcb_E = cobweb_tcb_get(app, _p_wctrl, (short)(mx + 1), my);
                        _p_tcb_N = cobweb_tcb_get(app, _p_wctrl, mx, (short)(my - 1));
                        _p_tcb_S = cobweb_tcb_get(app, _p_wctrl, mx, (short)(my + 1));

                        if (_p_tcb_W == null || _p_tcb_W.ptn_mem == -1)
                        {
                            ptn = 6;

                            if (_p_tcb_N == null || _p_tcb_N.ptn_mem == -1)
                            {
                                ptn = 3;
                            }
                            else if (_p_tcb_S == null || _p_tcb_S.ptn_mem == -1)
                            {
                                if (dat_page == 42)
                                {
                                    ptn = 9;
                                }
                            }
                        }
                        else if (_p_tcb_E == null || _p_tcb_E.ptn_mem == -1)
                        {
                            ptn = 8;

                            if (_p_tcb_N == null || _p_tcb_N.ptn_mem == -1)
                            {
                                ptn = 5;
                            }
                            else if (_p_tcb_S == null || _p_tcb_S.ptn_mem == -1)
                            {
                                if (dat_page == 42)
                                {
                                    ptn = 11;
                                }
                            }
                        }
                        else if (_p_tcb_N == null || _p_tcb_N.ptn_mem == -1)
                        {
                            ptn = 4;
                        }
                        else if (_p_tcb_S == null || _p_tcb_S.ptn_mem == -1)
                        {
                            if (dat_page == 42)
                            {
                                ptn = 10;
                            }
                        }

                        // Patterns 3 to 5 shift down to 0 to 2 when the page is 43 to 45. For
                        // example, a cell missing its west and north neighbours on page 44 gives 3
                        // - 3 = 0.
                        if (ptn >= 3 &&
                            ptn <= 5)
                        {
                            if (dat_page >= 43 && dat_page <= 45)
                            {
                                ptn = (short)(ptn - 3);
                            }
                        }
                    }
                }
                else if (dat_page >= app.atrWlk[8]
                     && dat_page < app.atrWlk[9])
                {
                    _p_tcb_N = cobweb_tcb_get(app, _p_wctrl, mx, (short)(my - 1));

                    if (_p_tcb_N != null && _p_tcb_N.ptn_mem != -1)
                    {
                        ptn = 10;
                    }
                }
                else
                {
                    ptn = -1;
                }
            }
            else if (_p_wctrl.typ == 1 ||
                 _p_wctrl.typ == 2)
            {
                dat_page = (short)(app.map_data[mx][my] & 0x0fff);

                if (dat_page >= app.atrWlk[21]
                    && dat_page <= app.atrWlk[3])
                {
                    ptn = 7;

                    if (step != 0)
                    {
                        _p_tcb_W = cobweb_tcb_get(app, _p_wctrl, (short)(mx - 1), my);
                        _p_tcb_E = cobweb_tcb_get(app, _p_wctrl, (short)(mx + 1), my);
                        _p_tcb_N = cobweb_tcb_get(app, _p_wctrl, mx, (short)(my - 1));
                        _p_tcb_S = cobweb_tcb_get(app, _p_wctrl, mx, (short)(my + 1));

                        if (_p_tcb_W == null || _p_tcb_W.ptn_mem == -1)
                        {
                            ptn = 6;

                            if (_p_tcb_N == null || _p_tcb_N.ptn_mem == -1)
                            {
                                ptn = 3;
                            }
                            else if (_p_tcb_S == null || _p_tcb_S.ptn_mem == -1)
                            {
                                if (dat_page == 42)
                                {
                                    ptn = 9;
                                }
                            }
                        }
                        else if (_p_tcb_E == null || _p_tcb_E.ptn_mem == -1)
                        {
                            ptn = 8;

                            if (_p_tcb_N == null || _p_tcb_N.ptn_mem == -1)
                            {
                                ptn = 5;
                            }
                            else if (_p_tcb_S == null || _p_tcb_S.ptn_mem == -1)
                            {
                                if (dat_page == 42)
                                {
                                    ptn = 11;
                                }
                            }
                        }
                        else if (_p_tcb_N == null || _p_tcb_N.ptn_mem == -1)
                        {
                            ptn = 4;
                        }
                        else if (_p_tcb_S == null || _p_tcb_S.ptn_mem == -1)
                        {
                            if (dat_page == 42)
                            {
                                ptn = 10;
                            }
                        }

                        if (ptn >= 3 &&
                            ptn <= 5)
                        {
                            if (dat_page >= 43 &&
                                dat_page <= 45)
                            {
                                ptn = (short)(ptn - 3);
                            }
                        }
                    }
                }
                else if (dat_page >= app.atrWlk[8]
                     && dat_page < app.atrWlk[9])
                {
                    _p_tcb_N = cobweb_tcb_get(app, _p_wctrl, mx, (short)(my - 1));

                    if (_p_tcb_N != null && _p_tcb_N.ptn_mem != -1)
                    {
                        ptn = 10;
                    }
                }
                else
                {
                    ptn = -1;
                }
            }
        }

        return ptn;
    }

    /// <summary>
    /// Returns the control's record for map cell (mx, my), stored in row-major order. For example,
    /// with cntX 5, local cell (2, 1) is index 7. It returns null when the control has no records
    /// or the cell is outside its grid, which is why neighbours beyond a grid edge count as missing
    /// in cobweb_ptn_make.
    /// </summary>
    COBWEB_TCB cobweb_tcb_get(GameLib app, COBWEB_CTRL _p_wctrl, short mx, short my)
    {
        COBWEB_TCB _p_wtcb = null;
        if (_p_wctrl.tcb != null)
        {
            short wchkx = (short)(mx - _p_wctrl.mapX);
            short wchky = (short)(my - _p_wctrl.mapY);

            if (wchkx >= 0 && wchkx < _p_wctrl.cntX &&
                wchky >= 0 && wchky < _p_wctrl.cntY)
            {
                _p_wtcb = _p_wctrl.tcb[((wchky * _p_wctrl.cntX) + wchkx)];
            }
        }

        return _p_wtcb;
    }

    /// <summary>
    /// Only slot 0 of gchr_ptn_ctrl_work is examined. The method returns 0 when that slot's num
    /// equals num, or -1 otherwise.
    /// </summary>
    int gchr_ptn_ctrl_idx_get(GameLib app, int num)
    {
        int i, j;
        GCHR_PTN_CTRL[] _p_ptlw;
        int idx = 0;

        j = -1;
        i = 0;
        _p_ptlw = gchr_ptn_ctrl_work;

        while (i < 1)
        {
            if (_p_ptlw[idx].num == num)
            {
                j = i;
                return j;
            }

            i++;
            idx++;
        }

        j = -1;
        return j;
    }

    /// <summary>
    /// Moves the animation to table entry ptn_idx and loads its frame count. A negative count ends
    /// the animation by setting num to -1 and returning -1.
    /// </summary>
    int gchr_ptn_ctrl_tbl_set(GameLib app, int idx, int ptn_idx)
    {
        GCHR_PTN_CTRL _p_ptlw = gchr_ptn_ctrl_work[idx];
        PTN_DRAW _p_work = _p_ptlw.tbl[ptn_idx];
        int ret;

        if (_p_work.cnt >= 0)
        {
            _p_ptlw.ptn_idx = (short)(ptn_idx);
            _p_ptlw.ptn_cnt = _p_work.cnt;
            ret = 0;
        }
        else
        {
            _p_ptlw.num = -1;
            ret = -1;
        }

        return ret;
    }

    /// <summary>
    /// Each pattern takes six consecutive shorts of the cut table; for example, pattern 2 reads
    /// elements 12 to 17. These are passed unchanged to draw_chr_cut.
    /// </summary>
    void gchr_ptn_draw(GameLib app, int img, short[] _p_cut, int ptn,
                 int x, int y, int pri, int alpha, int zoom)
    {
        short[] cut = new short[2 * 3];
        cut[0] = _p_cut[ptn * 6];
        cut[1] = _p_cut[ptn * 6 + 1];
        cut[2] = _p_cut[ptn * 6 + 2];
        cut[3] = _p_cut[ptn * 6 + 3];
        cut[4] = _p_cut[ptn * 6 + 4];
        cut[5] = _p_cut[ptn * 6 + 5];
        draw_chr_cut(app, img, x, y, cut[0],
        cut[1], cut[2], cut[3], cut[4],
        cut[5], pri, alpha, zoom);
    }

    /// <summary>
    /// Draws up to two layers of the current table entry, skipping any layer set to -1. It then
    /// counts the frame down and advances to the next entry when the count reaches 0, so it must be
    /// called once per frame.
    /// </summary>
    void gchr_ptn_ctrl_draw(GameLib app, int idx, int x, int y,
                        int pri, int alpha, int zoom)
    {
        GCHR_PTN_CTRL _p_ptlw = gchr_ptn_ctrl_work[idx];
        PTN_DRAW _p_work = _p_ptlw.tbl[_p_ptlw.ptn_idx];
        int i, j;

        for (i = 0; i < 2; i++)
        {
            j = _p_work.ptn[i];

            if (j != -1)
            {
                gchr_ptn_draw(app, _p_ptlw.img, _p_ptlw.cut, j, x, y, pri,
                              alpha, zoom);
            }
        }

        _p_ptlw.ptn_cnt--;

        if (_p_ptlw.ptn_cnt <= 0)
        {
            gchr_ptn_ctrl_tbl_set(app, idx, _p_ptlw.ptn_idx + 1);
        }
    }

    /// <summary>
    /// Turns on the picture mini map when script flag 37 is set and the map appears in
    /// mini_map_png_data_tbl, a table that ends at the first row whose first column is -1.
    /// Otherwise mini_map_png_act stays 0.
    /// </summary>
    void mini_map_png_set(GameLib app, int mapNum)
    {
        int i;
        app.mini_map_png_act = 0;

        if (0 != app.scr_flg[37])
        {
            for (i = 0; mini_map_png_data_tbl[i][0] != -1; i++)
            {
                if (mini_map_png_data_tbl[i][0] == mapNum)
                {
                    int idx = mini_map_png_data_tbl[i][1];
                    app.mini_map_png_px = mini_map_png_data_tbl[i][2];
                    app.mini_map_png_py = mini_map_png_data_tbl[i][3];
                    // The width and height are taken from image 1, so that image must already be
                    // loaded for the size to be right.
                    app.mini_map_png_w = (short)(Iget_image_width(shared_data.all_img[1]) *
                    1);
                    app.mini_map_png_h = (short)(Iget_image_height(shared_data.all_img[1]) *
                    1);
                    app.mini_map_png_siz = mini_map_png_size_tbl[idx];
                    app.mini_map_png_act = 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Switches the picture mini map off and frees image 1.
    /// </summary>
    void mini_map_png_clr(GameLib app)
    {
        app.mini_map_png_act = 0;
        Iimage_free(1);
    }

    void mini_map_png_draw(GameLib app)
    {
        // Centers the picture on the screen using the width and height stored by mini_map_png_set.
        int x = (screen_width - app.mini_map_png_w) / 2;
        int y = (screen_height - app.mini_map_png_h) / 2;

        SprReq(shared_data.all_img[1],
         x,
         y,
         -1, -1,              // start
         -1, -1,              // size
         0, 0,
        100, 100,
        0,
        -1,                  // pri
        0);                  // type=0
        mini_map_pos_draw(app, x, y);
        mini_map_waku_draw(app,
        x,
        y,
        app.mini_map_png_w,
        app.mini_map_png_h);
    }

    /// <summary>
    /// Prepares the mini map for the current map. When a picture map applies, the zoom fields are
    /// left unchanged. Otherwise it picks a zoom and a block area from the span of the scroll
    /// bounds in 60-pixel tiles.
    /// </summary>
    void game_map_show_init(GameLib app)
    {
        int block_w;
        int block_h;
        int zoom;
        int wz, hz;

        mini_map_png_set(app, app.mapNum);
        mini_map_obj_pos_set(app, app.scr_hensu[1442],
                             app.scr_hensu[1443],
                             app.scr_hensu[1444]);

        if (app.mini_map_png_act != 0)
        {
            return;
        }

        block_w = (app.scr_max_x -
                   app.scr_min_x) / 60;
        block_h = (app.scr_max_y -
                   app.scr_min_y) / 60;

        zoom = 3;
        wz = 20;
        hz = 20;

        // A level wider or taller than 20 tiles doubles both the zoom and the area. 20 tiles at
        // zoom 3 and 40 tiles at zoom 6 both take 20 * 60 / 3 = 40 * 60 / 6 = 400 pixels.
        if (block_w > wz || block_h > hz)
        {
            zoom *= 2;
            wz *= 2;
            hz *= 2;
        }

        app.mini_map_zoom = (short)zoom;
        app.mini_map_put_w = (short)wz;
        app.mini_map_put_h = (short)hz;
    }

    void game_map_show(GameLib app)
    {
        int wx, hz;
        int x, y;

        // The 2D draw offsets are zeroed so that the map is placed in plain screen coordinates.
        shared_data.sys_2d_ofs_x = 0;
        shared_data.sys_2d_ofs_y = 0;

        if (app.mini_map_png_act != 0)
        {
            mini_map_png_draw(app);
            return;
        }

        wx = app.mini_map_put_w;
        hz = app.mini_map_put_h;
        wx *= 60;
        wx /= app.mini_map_zoom;

        hz *= 60;
        hz /= app.mini_map_zoom;

        // The tile map is centered in a 960 by 640 area; a 400-pixel map starts at (280, 120).
        x = (960 - wx) / 2;
        y = (640 - hz) / 2;
        mini_map_write(app, x, y, app.mini_map_put_w, app.mini_map_put_h);
        mini_map_waku_draw(app, x, y, wx, hz);
    }
}
