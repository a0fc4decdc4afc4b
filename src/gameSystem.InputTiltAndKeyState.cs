/*
 * Turns raw input into per-frame key bitmasks: tilt readings become angles and direction bits
 * measured against a calibrated baseline, a touch on an on-screen analog pad becomes one of eight
 * direction bit patterns, and button keys, back and menu events are merged into held, press-edge
 * and release-edge masks. key_ctrl drives each frame in a fixed order: buffer index change, analog
 * check, tilt processing, button keys, then _key_set followed by _key_make. State is shared
 * through static gameSystem fields (_sys_katamuki, _katamuki_key_work, old_key, backKeyTrg,
 * menuKeyTrg, backKeyPadFlg) and the instance objects shared_data and gameLibWork. onKeyEventBack
 * and onKeyEventMenu only queue triggers, which the next _key_make consumes. The drag helpers
 * manage three slots; -1 marks an unset coordinate or pointer.
 */
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Fills degxyz with three angles in 0..359 for the axis pairs (x,y), (x,z) and (z,y). Each
    /// angle comes from line_rad_get in radians, is converted to degrees and shifted by 180.
    /// </summary>
    public void sys_katamuki_deg_calc2(gameSystem.KATAMUKI katamuki, short[] degxyz)
    {
        // Scaling by 1000 and truncating to int keeps three decimal places for line_rad_get. For
        // example, 0.7071f becomes 707.
        int val_x = (int)(katamuki.x * 1000f);
        int val_y = (int)(katamuki.y * 1000f);
        int val_z = (int)(katamuki.z * 1000f);
        // The cast to short truncates the fractional degree. For example, a result of PI/2 gives
        // 90, and after the +180 below it becomes 270.
        degxyz[0] = (short)(this.line_rad_get(0, 0, val_x, val_y) * 180f / gameSystem.PI);
        degxyz[0] += 180;
        // C# % keeps the sign of the left operand, so negatives are lifted into range first. Only
        // then does %= 360 fold values of 360 and above back into 0..359.
        while (degxyz[0] < 0)
        {
            degxyz[0] += 360;
        }
        degxyz[0] %= 360;
        degxyz[1] = (short)(this.line_rad_get(0, 0, val_x, val_z) * 180f / gameSystem.PI);
        degxyz[1] += 180;
        while (degxyz[1] < 0)
        {
            degxyz[1] = 360;
        }
        degxyz[1] %= 360;
        degxyz[2] = (short)(this.line_rad_get(0, 0, val_z, val_y) * 180f / gameSystem.PI);
        degxyz[2] += 180;
        while (degxyz[2] < 0)
        {
            degxyz[2] += 360;
        }
        degxyz[2] %= 360;
    }

    /// <summary>
    /// Computes the same three axis-pair angles in 0..359 as sys_katamuki_deg_calc2. It scales by
    /// 1000, calls line_rad_get, converts radians to degrees, adds 180 and wraps each result.
    /// </summary>
    public void sys_katamuki_nor_deg_calc(gameSystem.KATAMUKI katamuki, short[] degxyz)
    {
        int val_x = (int)(katamuki.x * 1000f);
        int val_y = (int)(katamuki.y * 1000f);
        int val_z = (int)(katamuki.z * 1000f);
        degxyz[0] = (short)(this.line_rad_get(0, 0, val_x, val_y) * 180f / gameSystem.PI);
        degxyz[0] += 180;
        // Adds 360 until the value is non-negative, because the following %= would otherwise leave
        // a negative remainder.
        while (degxyz[0] < 0)
        {
            degxyz[0] += 360;
        }
        degxyz[0] %= 360;
        degxyz[1] = (short)(this.line_rad_get(0, 0, val_x, val_z) * 180f / gameSystem.PI);
        degxyz[1] += 180;
        while (degxyz[1] < 0)
        {
            degxyz[1] += 360;
        }
        degxyz[1] %= 360;
        degxyz[2] = (short)(this.line_rad_get(0, 0, val_z, val_y) * 180f / gameSystem.PI);
        degxyz[2] += 180;
        while (degxyz[2] < 0)
        {
            degxyz[2] += 360;
        }
        degxyz[2] %= 360;
    }

    /// <summary>
    /// Returns the signed shortest step from sdeg to ddeg on a 360-degree circle. A negative result
    /// means going down through lower angles, a positive one going up. Worked cases: (350,10) gives
    /// minus 340 and plus 20, so the result is +20. (10,350) gives -20. (0,180) is a tie and
    /// returns +180, because the test is strict. Equal inputs give 0.
    /// </summary>
    public int deg_ofs_calc(int sdeg, int ddeg)
    {
        int minus_ofs;
        int plus_ofs;
        int result;
        if (sdeg > ddeg)
        {
            minus_ofs = sdeg - ddeg;
            plus_ofs = 360 - sdeg + ddeg;
            // On a tie the positive offset wins, because minus_ofs must be strictly smaller to be
            // chosen.
            if (minus_ofs < plus_ofs)
            {
                result = -minus_ofs;
            }
            else
            {
                result = plus_ofs;
            }
        }
        else
        {
            // When sdeg <= ddeg the downward path wraps through 0. For example, sdeg 10 and ddeg
            // 350 give 10 + 10 = 20.
            minus_ofs = sdeg + (360 - ddeg);
            plus_ofs = ddeg - sdeg;
            if (minus_ofs < plus_ofs)
            {
                result = -minus_ofs;
            }
            else
            {
                result = plus_ofs;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the size of the offset that deg_ofs_calc would choose, using the same branch
    /// selection and the same tie rule. For example, (350,10) and (10,350) both give 20. Each
    /// chosen value is negated if negative, so inputs outside 0..359 still give a non-negative
    /// size.
    /// </summary>
    public int abs_deg_ofs_calc(int sdeg, int ddeg)
    {
        int minus_ofs;
        int plus_ofs;
        int result;
        if (sdeg > ddeg)
        {
            minus_ofs = sdeg - ddeg;
            plus_ofs = 360 - sdeg + ddeg;
            if (minus_ofs < plus_ofs)
            {
                if (minus_ofs < 0)
                {
                    result = -minus_ofs;
                }
                else
                {
                    result = minus_ofs;
                }
            }
            else if (plus_ofs < 0)
            {
                result = -plus_ofs;
            }
            else
            {
                result = plus_ofs;
            }
        }
        else
        {
            minus_ofs = sdeg + (360 - ddeg);
            plus_ofs = ddeg - sdeg;
            if (minus_ofs < plus_ofs)
            {
                if (minus_ofs < 0)
                {
                    result = -minus_ofs;
                }
                else
                {
                    result = minus_ofs;
                }
            }
            else if (plus_ofs < 0)
            {
                result = -plus_ofs;
            }
            else
            {
                result = plus_ofs;
            }
        }
        return result;
    }

    /// <summary>
    /// Puts tilt calibration back to its start. It drops the data-present flag, stores 9999 in the
    /// baseline x as an "unset" marker, and arms a 10-step wait. The wait only counts down on
    /// sys_katamui_sensor_ctrl calls made while sensor_data_in is non-zero.
    /// </summary>
    public void sys_katamuki_deg_init()
    {
        gameSystem.sensor_data_in = 0;
        gameSystem._sys_katamuki.x = 9999f;
        gameSystem._sys_katamuki.init_wait = 10;
    }

    /// <summary>
    /// Returns 1 while the calibration wait set by sys_katamuki_deg_init is still counting down,
    /// and 0 once it has reached zero.
    /// </summary>
    public int sys_katamui_sensor_init_chk()
    {
        int result;
        if (gameSystem._sys_katamuki.init_wait > 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Returns 1 only when all three angles fall in their windows: x in 0..90 or 270 and up, y in
    /// 0..45 or 295 and up, and z in 30..70 inclusive. For example, (0,0,50) gives 1 and (100,0,50)
    /// gives 0.
    /// </summary>
    public int chk_sensor_deg(int degx, int degy, int degz)
    {
        int result;
        if ((degx <= 90 || degx >= 270) && (degy <= 45 || degy >= 295) && (degz >= 30 && degz <= 70))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Produces tilt direction bits in _katamuki_key_work._katamuki_key. The key is cleared first,
    /// so calls without sensor data yield no bits. Baseline angles are re-taken on every call while
    /// the baseline is unset or the wait is running. Trace after sys_katamuki_deg_init: calls 1 to
    /// 10 re-baseline and count init_wait down to 0, and call 11 is the first to compare the live
    /// reading against the baseline.
    /// </summary>
    public void sys_katamui_sensor_ctrl()
    {
        gameSystem._katamuki_key_work._katamuki_key = 0L;
        short[] degxyz = new short[3];
        if (gameSystem.sensor_data_in != 0)
        {
            if (gameSystem._sys_katamuki.x == 9999f || gameSystem._sys_katamuki.init_wait > 0)
            {
                // Takes the current reading as the baseline. The base angles, the now angles and
                // the mv angles all start equal, so the first comparison measures tilt from this
                // pose.
                gameSystem._sys_katamuki = gameSystem._sys_now_katamuki;
                this.sys_katamuki_deg_calc(gameSystem._sys_katamuki, degxyz);
                gameSystem._katamuki_key_work.base_degx = degxyz[0];
                gameSystem._katamuki_key_work.base_degy = degxyz[1];
                gameSystem._katamuki_key_work.base_degz = degxyz[2];
                this.sys_katamuki_deg_calc(gameSystem._sys_now_katamuki, degxyz);
                gameSystem._katamuki_key_work.now_degx = degxyz[0];
                gameSystem._katamuki_key_work.now_degy = degxyz[1];
                gameSystem._katamuki_key_work.now_degz = degxyz[2];
                gameSystem._katamuki_key_work.mv_degx = gameSystem._katamuki_key_work.now_degx;
                gameSystem._katamuki_key_work.mv_degy = gameSystem._katamuki_key_work.now_degy;
                gameSystem._katamuki_key_work.mv_degz = gameSystem._katamuki_key_work.now_degz;
                this.sys_katamuki_deg_calc2(gameSystem._sys_now_katamuki, degxyz);
                gameSystem._katamuki_key_work.nor_degx = degxyz[0];
                gameSystem._katamuki_key_work.nor_degy = degxyz[1];
                gameSystem._katamuki_key_work.nor_degz = degxyz[2];
                this.chk_sensor_deg(gameSystem._katamuki_key_work.nor_degx, gameSystem._katamuki_key_work.nor_degy, gameSystem._katamuki_key_work.nor_degz);
            }
            // The decrement happens after re-baselining, so the call that takes init_wait from 1
            // to 0 still refreshes the baseline.
            if (gameSystem._sys_katamuki.init_wait > 0)
            {
                gameSystem._sys_katamuki.init_wait--;
            }
            else if (gameSystem._sys_katamuki.x != 9999f)
            {
                // Only the now angles are refreshed here; the base angles stay fixed until
                // calibration is restarted.
                this.sys_katamuki_deg_calc(gameSystem._sys_now_katamuki, degxyz);
                gameSystem._katamuki_key_work.now_degx = degxyz[0];
                gameSystem._katamuki_key_work.now_degy = degxyz[1];
                gameSystem._katamuki_key_work.now_degz = degxyz[2];
                int ofs_x;
                int ofs_z;
                // The offset is deg_ofs_calc(now, base), so tilting toward a higher angle is
                // negative. For example, base z 40 and now 55 gives ofs_z = -15 and abs_z = 15.
                int abs_x = ofs_x = this.deg_ofs_calc(gameSystem._katamuki_key_work.now_degx, gameSystem._katamuki_key_work.base_degx);
                int abs_z = ofs_z = this.deg_ofs_calc(gameSystem._katamuki_key_work.now_degz, gameSystem._katamuki_key_work.base_degz);
                if (abs_x < 0)
                {
                    abs_x *= -1;
                }
                if (abs_z < 0)
                {
                    abs_z *= -1;
                }
                gameSystem._katamuki_key_work._katamuki_key = 0L;
                // _key_asobiy acts as a dead zone on z. Reaching it sets bit 1 for a negative
                // offset or bit 8 otherwise, and stores the magnitude as _katamuki_power_up_down.
                if (abs_z >= (int)gameSystem._katamuki_key_work._key_asobiy)
                {
                    if (ofs_z < 0)
                    {
                        gameSystem._katamuki_key_work._katamuki_key |= 1L;
                    }
                    else
                    {
                        gameSystem._katamuki_key_work._katamuki_key |= 8L;
                    }
                    if (ofs_z < 0)
                    {
                        gameSystem._katamuki_key_work._katamuki_key |= 1L;
                    }
                    else
                    {
                        gameSystem._katamuki_key_work._katamuki_key |= 8L;
                    }
                    gameSystem._katamuki_key_work._katamuki_power_up_down = (short)abs_z;
                }
                // The mask 9 is bits 1 and 8. When either z bit is set, the x threshold rises by
                // 20% with integer truncation, so a diagonal needs a firmer x tilt. For example,
                // 10 becomes 12 and 7 becomes 8.
                int limit_x = (int)gameSystem._katamuki_key_work._key_asobix;
                if ((gameSystem._katamuki_key_work._katamuki_key & 9L) != 0L)
                {
                    limit_x = limit_x * 120 / 100;
                }
                // An x offset at or past the limit sets bit 128 when negative and bit 64
                // otherwise. Its magnitude is kept as _katamuki_power_right_left.
                if (abs_x >= limit_x)
                {
                    if (ofs_x < 0)
                    {
                        gameSystem._katamuki_key_work._katamuki_key |= 128L;
                    }
                    else
                    {
                        gameSystem._katamuki_key_work._katamuki_key |= 64L;
                    }
                    gameSystem._katamuki_key_work._katamuki_power_right_left = (short)abs_x;
                }
            }
            else
            {
                // Reached when the wait is over but the baseline x still holds the 9999 marker, so
                // no direction is reported.
                gameSystem._katamuki_key_work._katamuki_key = 0L;
            }
        }
    }

    /// <summary>
    /// Clears the message text. For key modes 256 and 768, on button indices 50..53, it copies that
    /// button's stored position at slot 2 into the analog gauge arrays at index key_idx - 50, which
    /// is 0..3. Modes 512 and 1024 and any other mode change nothing further.
    /// </summary>
    public void key_on_proc(int key_idx, int key_mode)
    {
        gameSystem.gameWork.msg = string.Empty;
        int ana_flg = 0;
        int btn = 0;
        switch (key_mode)
        {
            case 256:
                {
                    if (key_idx >= 50 && key_idx <= 53)
                    {
                        ana_flg = 1;
                        btn = key_idx - 50;
                    }
                    break;
                }
            case 512:
            case 1024:
                {
                    break;
                }
            case 768:
                {
                    if (key_idx >= 50 && key_idx <= 53)
                    {
                        ana_flg = 1;
                        btn = key_idx - 50;
                    }
                    break;
                }
        }
        if (ana_flg != 0)
        {
            this.shared_data.analog_gage_x_w[btn] = gameSystem.sys_button_set_move[key_idx, 2, 0];
            this.shared_data.analog_gage_y_w[btn] = gameSystem.sys_button_set_move[key_idx, 2, 1];
        }
    }

    public void key_on_proc_menu(int key_idx, int key_mode)
    {
    }

    /// <summary>
    /// Turns a touch on an analog pad button into direction bits. Mode 256 reads position slot 0
    /// and mode 768 reads slot 2. Modes 512 and 1024 clear the stored direction state. Any other
    /// mode does nothing.
    /// </summary>
    public void key_on_proc_ana(int key_idx, int key_mode)
    {
        int use_flg = 0;
        int set_idx = 0;
        if (key_mode != 256L)
        {
            if (key_mode == 512L || key_mode == 1024L)
            {
                this.shared_data.analog_key_dir_flg = 0L;
                this.shared_data.analog_key_dir_flg_old = 0L;
                this.shared_data.analog_key_dir_idx_old = 0;
            }
            else if (key_mode == 768L)
            {
                use_flg = 2;
                set_idx = 2;
            }
        }
        else
        {
            use_flg = 1;
            set_idx = 0;
        }
        if (use_flg != 0)
        {
            // The centre comes from sys_button_key columns 4..9 as column4 - column8 + (column6 +
            // column8) / 2, and likewise for y with columns 5, 9 and 7. For example, column4 100,
            // column6 80 and column8 10 give 100 - 10 + 45 = 135.
            int center_x = (int)(gameSystem.sys_button_key[key_idx, 4] - gameSystem.sys_button_key[key_idx, 8] + (gameSystem.sys_button_key[key_idx, 6] + gameSystem.sys_button_key[key_idx, 8]) / 2L);
            int center_y = (int)(gameSystem.sys_button_key[key_idx, 5] - gameSystem.sys_button_key[key_idx, 9] + (gameSystem.sys_button_key[key_idx, 7] + gameSystem.sys_button_key[key_idx, 9]) / 2L);
            int dist_x = gameSystem.sys_button_set_move[key_idx, set_idx, 0] - center_x;
            if (dist_x < 0)
            {
                dist_x *= -1;
            }
            int dist_y = gameSystem.sys_button_set_move[key_idx, set_idx, 1] - center_y;
            if (dist_y < 0)
            {
                dist_y *= -1;
            }
            // This is the Euclidean distance from the centre, truncated to int. A touch only
            // counts while it is no farther than column 6 of the button.
            int dist = (int)Mathf.Sqrt((float)(dist_x * dist_x + dist_y * dist_y));
            if (dist >= 0 && dist <= gameSystem.sys_button_key[key_idx, 6])
            {
                int dir_key = 0;
                int move_dist = this.get_distance(center_x, center_y, gameSystem.sys_button_set_move[key_idx, set_idx, 0], gameSystem.sys_button_set_move[key_idx, set_idx, 1]);
                if (gameSystem.japan)
                {
                    // Inside the dead zone, which is under 20 when japan is set and under 22
                    // otherwise, the last direction in old_key is published once and then old_key
                    // is cleared. A small move therefore repeats the previous direction only one
                    // time.
                    if (move_dist < 20)
                    {
                        this.shared_data.analog_key_dir_flg = gameSystem.old_key;
                        this.shared_data.analog_key_dir_flg_old = gameSystem.old_key;
                        gameSystem.old_key = 0L;
                        return;
                    }
                }
                else if (move_dist < 22)
                {
                    this.shared_data.analog_key_dir_flg = gameSystem.old_key;
                    this.shared_data.analog_key_dir_flg_old = gameSystem.old_key;
                    gameSystem.old_key = 0L;
                    return;
                }
                // The angle is measured in 4096 units per turn. key_deg keeps the raw value, and
                // gameWork.key_dis is fixed at 1000.
                int deg = this.search_deg4096(center_x, center_y, gameSystem.sys_button_set_move[key_idx, set_idx, 0], gameSystem.sys_button_set_move[key_idx, set_idx, 1]);
                this.shared_data.key_deg = deg;
                gameWork.key_dis = 1000;
                int diag_width = gameSystem.E_DIR_8DIR;
                int straight_width = gameSystem.E_DIR_4DIR;
                // Shifting by half a straight sector centres the first straight sector on angle 0.
                // The value is then wrapped into 0..4095.
                deg += straight_width / 2;
                while (deg < 0)
                {
                    deg += 4096;
                }
                while (deg >= 4096)
                {
                    deg -= 4096;
                }
                // Sectors alternate straight and diagonal, and their upper limits accumulate in
                // that order. The resulting bits are 64, 64|8, 8, 8|128, 128, 128|1, 1, and
                // finally 1|64 for the rest of the circle. For example, a raw angle of 0 becomes
                // straight_width / 2 and falls in the first sector, giving bit 64.
                if (deg < straight_width)
                {
                    dir_key |= 64;
                }
                else if (deg < straight_width + diag_width)
                {
                    dir_key |= 72;
                }
                else if (deg < straight_width + diag_width + straight_width)
                {
                    dir_key |= 8;
                }
                else if (deg < straight_width + diag_width + straight_width + diag_width)
                {
                    dir_key |= 136;
                }
                else if (deg < straight_width + diag_width + straight_width + diag_width + straight_width)
                {
                    dir_key |= 128;
                }
                else if (deg < straight_width + diag_width + straight_width + diag_width + straight_width + diag_width)
                {
                    dir_key |= 129;
                }
                else if (deg < straight_width + diag_width + straight_width + diag_width + straight_width + diag_width + straight_width)
                {
                    dir_key |= 1;
                }
                else
                {
                    dir_key |= 65;
                }
                // The direction is stored in old_key, so a later touch inside the dead zone can
                // repeat it. The stored idx_old is the shifted angle, not the raw one.
                gameSystem.old_key = (long)dir_key;
                this.shared_data.analog_key_dir_flg = (long)dir_key;
                this.shared_data.analog_key_dir_flg_old = (long)dir_key;
                this.shared_data.analog_key_dir_idx_old = deg;
            }
            else
            {
                // Outside the pad radius, every direction value ends at 0 and idx_old is set to
                // -1.
                if (this.shared_data.analog_key_dir_idx_old != -1)
                {
                    this.shared_data.analog_key_dir_flg = this.shared_data.analog_key_dir_flg_old;
                }
                gameSystem.old_key = 0L;
                this.shared_data.analog_key_dir_idx_old = -1;
                this.shared_data.analog_key_dir_flg = 0L;
                this.shared_data.analog_key_dir_flg_old = 0L;
            }
        }
    }

    /// <summary>
    /// Returns 1 if any of the three tracked pointers is active, meaning old_mv_x is not -1, and
    /// its old_mv_x2/old_mv_y2 point lies in the half-open rectangle [sx,ex) by [sy,ey). Otherwise
    /// it returns 0.
    /// </summary>
    private int last_move_chk(int sx, int sy, int ex, int ey)
    {
        int result = 0;
        for (int i = 0; i < 3; i++)
        {
            if (this.old_mv_x[i] != -1 && sx <= this.old_mv_x2[i] && ex > this.old_mv_x2[i] && sy <= this.old_mv_y2[i] && ey > this.old_mv_y2[i])
            {
                return 1;
            }
        }
        return result;
    }

    /// <summary>
    /// Matches a touch point to one of three pointer slots. (0,0) is treated as no touch and gives
    /// -1. An active slot within ofs + ofs_add on both axes is returned at once. Otherwise, when
    /// ofs is non-zero, the first free slot is returned. Failing that, the nearest active slot by
    /// |dx| + |dy| is returned, with ties going to the lower index. This can still be -1 when no
    /// slot is active.
    /// </summary>
    private int getPointerId(int x, int y, int ofs, int ofs_add)
    {
        int result;
        if (x == 0 && y == 0)
        {
            result = -1;
        }
        else
        {
            int min_dist = 9999;
            int near_id = -1;
            int free_id = -1;
            int range = ofs + ofs_add;
            for (int i = 0; i < 3; i++)
            {
                if (this.old_mv_x[i] == -1)
                {
                    if (free_id == -1)
                    {
                        free_id = i;
                    }
                }
                else
                {
                    int dist_x = this.old_mv_x[i] - x;
                    if (dist_x < 0)
                    {
                        dist_x *= -1;
                    }
                    int dist_y = this.old_mv_y[i] - y;
                    if (dist_y < 0)
                    {
                        dist_y *= -1;
                    }
                    // Example: a slot at (100,100), a query at (110,95) and a range of 12 match at
                    // once. A query at (200,200) falls through to the free-slot or nearest-slot
                    // rules.
                    if (dist_x <= range && dist_y <= range)
                    {
                        return i;
                    }
                    int dist = dist_x + dist_y;
                    if (min_dist > dist)
                    {
                        near_id = i;
                        min_dist = dist;
                    }
                }
            }
            if (ofs != 0)
            {
                if (free_id != -1)
                {
                    return free_id;
                }
            }
            result = near_id;
        }
        return result;
    }

    /// <summary>
    /// Drains the touch events buffered since the last call, dispatching each one to the on, move
    /// or off handler. The two buffers are swapped so new events collect in the cleared one while
    /// the old one is processed.
    /// </summary>
    private void sys_touch_ctrl()
    {
        gameSystem.old_ev_time++;
        gameSystem.key_up_down_flg = 0;
        this.key_ctrl_move_flg = 1;
        // The buffer that was being filled becomes now_idx. The other buffer's counts are reset so
        // it can receive new events.
        gameSystem.sys_touch_now_idx = gameSystem.sys_touch_swap;
        gameSystem.sys_touch_swap = (gameSystem.sys_touch_swap + 1) & 1;
        gameSystem.sys_touch_on_cnt[gameSystem.sys_touch_swap] = 0;
        gameSystem.sys_touch_off_cnt[gameSystem.sys_touch_swap] = 0;
        gameSystem.out_key_work = 0L;
        gameSystem.in_key_work = 0L;
        gameSystem.key_reset_buff_idx = 0;
        // Each entry holds type, x and y. Type 0 goes to sys_key_button_on, 1 to
        // sys_key_button_move and 2 to sys_key_button_off. Other types are ignored.
        for (int i = 0; i < gameSystem.sys_touch_on_cnt[gameSystem.sys_touch_now_idx]; i++)
        {
            if (gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 0] == 0)
            {
                this.sys_key_button_on(gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 1], gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 2], 1);
            }
            else if (gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 0] == 1)
            {
                this.sys_key_button_move(gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 1], gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 2], 1);
            }
            else if (gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 0] == 2)
            {
                this.sys_key_button_off(gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 1], gameSystem.sys_touch_on_buff[gameSystem.sys_touch_now_idx, i, 2], 1);
            }
        }
        // A column 4 value of -1 means button 49 is not placed, so the release check below is
        // skipped.
        if (gameSystem.sys_button_key[49, 4] != -1L)
        {
            int sx = (int)gameSystem.sys_button_key[49, 4];
            int sy = (int)gameSystem.sys_button_key[49, 5];
            int ex = sx + (int)gameSystem.sys_button_key[49, 6];
            int ey = sy + (int)gameSystem.sys_button_key[49, 7];
            // When no tracked pointer lies in button 49's rectangle while a direction is held, the
            // analog direction and the first two sys_on_key_buff entries are cleared. This stops a
            // lifted finger from holding a direction.
            int move_chk = this.last_move_chk(sx, sy, ex, ey);
            if (move_chk == -1)
            {
                this.shared_data.analog_key_dir_flg = 0L;
                this.shared_data.analog_key_dir_flg_old = 0L;
                this.shared_data.analog_key_dir_idx_old = 0;
                for (int j = 0; j < 2; j++)
                {
                    gameSystem.sys_on_key_buff[j] = 0L;
                }
            }
            else if (move_chk == 0 && this.shared_data.analog_key_dir_flg != 0L)
            {
                this.shared_data.analog_key_dir_flg = 0L;
                this.shared_data.analog_key_dir_flg_old = 0L;
                this.shared_data.analog_key_dir_idx_old = 0;
                for (int k = 0; k < 2; k++)
                {
                    gameSystem.sys_on_key_buff[k] = 0L;
                }
            }
        }
        this.key_ctrl_move_flg = 0;
    }

    /// <summary>
    /// Runs once per frame to build gameWork.key and the trigger masks in gameLibWork from all
    /// input sources. The order of the calls below matters.
    /// </summary>
    private void key_ctrl()
    {
        this.shared_data.analog_gage_y = this.shared_data.analog_gage_y_w[0];
        this.gameLibWork.menu_return[0] = 0;
        this.gameLibWork.menu_return[1] = 0;
        this.gameLibWork.menu_end[0] = 0;
        this.gameLibWork.menu_end[1] = 0;
        this.gameLibWork.joy_work_idx = 0;
        // A label in soft slot 0 marks that slot as return or end. It is compared against two
        // Japanese strings plus "BACK" for return, and one Japanese string plus "EXIT" for end.
        // Slot 1 accepts one fewer return string.
        if (this.gameLibWork.soft_label[0] != "")
        {
            if (this.gameLibWork.soft_label[0] == "戻る" || this.gameLibWork.soft_label[0] == "やめる")
            {
                this.gameLibWork.menu_return[0] = 1;
            }
            else if (this.gameLibWork.soft_label[0] == "終了")
            {
                this.gameLibWork.menu_end[0] = 1;
            }
            if (this.gameLibWork.soft_label[0] == "BACK")
            {
                this.gameLibWork.menu_return[0] = 1;
            }
            else if (this.gameLibWork.soft_label[0] == "EXIT")
            {
                this.gameLibWork.menu_end[0] = 1;
            }
        }
        if (this.gameLibWork.soft_label[1] != "")
        {
            if (this.gameLibWork.soft_label[1] == "戻る")
            {
                this.gameLibWork.menu_return[1] = 1;
            }
            else if (this.gameLibWork.soft_label[1] == "終了")
            {
                this.gameLibWork.menu_end[1] = 1;
            }
            if (this.gameLibWork.soft_label[1] == "BACK")
            {
                this.gameLibWork.menu_return[1] = 1;
            }
            else if (this.gameLibWork.soft_label[1] == "EXIT")
            {
                this.gameLibWork.menu_end[1] = 1;
            }
        }
        int idx = this.sys_key_buff_idx_chg();
        if (this.chk_key_req_ana() == 0)
        {
            this.shared_data.analog_key_dir_flg = 0L;
        }
        // Tilt is processed before the held mask is seeded from the analog pad direction.
        this.sys_katamui_sensor_ctrl();
        gameSystem.gameWork.key = this.shared_data.analog_key_dir_flg;
        long key;
        long key_up;
        // A result of -1 from sys_key_ctrl discards all input for this frame, including the analog
        // direction and the trigger masks.
        if ((key = this.sys_key_ctrl(idx, out key_up)) == -1L)
        {
            this.shared_data.analog_key_dir_flg = 0L;
            gameSystem.gameWork.key = 0L;
            gameSystem.gameWork.key_trg = 0L;
            this.gameLibWork.joyTrg = 0L;
            this.gameLibWork.joyNowTrg = 0L;
            key = 0L;
            key_up = 0L;
        }
        gameSystem.gameWork.key |= key;
        gameSystem.gameWork.up_key = key_up;
        // _key_set must run before _key_make, because _key_make derives its edges from the joy
        // value just stored.
        this._key_set(this.gameLibWork, gameSystem.gameWork.key, gameSystem.gameWork.up_key);
        this._key_make(this.gameLibWork);
        gameSystem.gameWork.key_trg = this.gameLibWork.joyTrg;
        if (this.shared_data.not_sel_cnt > 0)
        {
            this.shared_data.not_sel_cnt--;
        }
        // The mask 201 is bits 1, 8, 64 and 128, which are the direction bits. Holding any of them
        // clears the remembered pad direction.
        if ((this.gameLibWork.joy & 201L) != 0L)
        {
            gameSystem.old_key = 0L;
        }
    }

    /// <summary>
    /// Moves the previous held mask into joyKeyOld, then stores the new held mask and the release
    /// mask.
    /// </summary>
    public void _key_set(gameSystem.GameLib app, long now_key, long up_key)
    {
        app.joyKeyOld = app.joy;
        app.joy = now_key;
        app.joyOffTrg = up_key;
    }

    /// <summary>
    /// Computes edge masks from joy and joyOld. For example, joyOld 0b0001 and joy 0b0011 give a
    /// press edge of 0b0010. The press edge is kept in joyNowTrg. joyTrg is then rebuilt from the
    /// release mask plus any queued back and menu triggers, which are consumed here.
    /// </summary>
    public void _key_make(gameSystem.GameLib app)
    {
        long joy = app.joy;
        app.joyTrg = ((joy ^ app.joyOld) & joy);
        app.joyAdd = (joy | app.joyOld);
        app.joyAddTrg = ((app.joyAdd ^ app.joyAddOld) & app.joyAdd);
        gameSystem.backKeyOnFlg = 0;
        // backKeyOnFlg is set only when a back trigger is pending and onKeyEventBack has flagged
        // the pad since the last call.
        if (gameSystem.backKeyTrg != 0L && gameSystem.backKeyPadFlg != 0)
        {
            gameSystem.backKeyOnFlg = 1;
        }
        gameSystem.backKeyPadFlg = 0;
        app.joyNowTrg = app.joyTrg;
        app.joyTrg = (app.joyOffTrg & app.joy);
        app.joyTrg |= gameSystem.backKeyTrg;
        gameSystem.backKeyTrg = 0L;
        app.joyTrg |= gameSystem.menuKeyTrg;
        gameSystem.menuKeyTrg = 0L;
        // Non-zero flip counters blank every output and arm a 2-frame wait. Otherwise the wait
        // counts down and blanks output while it is still above zero after the decrement. For
        // example, the wait of 3 set by onKeyEventBack suppresses two frames, and the third frame
        // passes.
        if (this.gameLibWork.not_flip_cnt != 0 || this.gameLibWork.not_flip_cnt_w != 0)
        {
            app.joyTrg = 0L;
            app.joy = 0L;
            app.joy_wait = 2L;
            app.joyAdd = 0L;
            app.joyAddTrg = 0L;
            app.joyNowTrg = 0L;
        }
        else if (app.joy_wait > 0L)
        {
            app.joy_wait += -1L;
            if (app.joy_wait > 0L)
            {
                app.joyTrg = 0L;
                app.joy = 0L;
                app.joyAdd = 0L;
                app.joyAddTrg = 0L;
                app.joyNowTrg = 0L;
            }
        }
        app.joyAddOld = app.joyAdd;
        // joyOld takes the value read at entry, before any blanking, so edges compare raw input
        // from frame to frame.
        app.joyOld = joy;
    }

    /// <summary>
    /// Handles the back key in priority order. A slot 0 return queues bit 256, and a slot 1 return
    /// queues bit 512. An open dialog or return selection queues bit 1024. A pending backKeyChk is
    /// forwarded and cleared. Only when mode is 0 does the game-end state change.
    /// </summary>
    public void onKeyEventBack(int mode)
    {
        if (this.gameLibWork.menu_return[0] == 1)
        {
            gameSystem.backKeyTrg |= 256L;
        }
        else if (this.gameLibWork.menu_return[1] == 1)
        {
            gameSystem.backKeyTrg |= 512L;
        }
        else if (this.gameLibWork.dialogFlg != 0 || this.gameLibWork.ret_sel_flg != 0)
        {
            gameSystem.backKeyTrg |= 1024L;
        }
        else if (gameSystem.backKeyChk != 0L)
        {
            gameSystem.backKeyTrg |= gameSystem.backKeyChk;
            gameSystem.backKeyChk = 0L;
        }
        else if (mode == 0)
        {
            // The first back press sets game_end_flg to 1 and freezes input for the wait. Values
            // above 2, except 5, move it to 4. In phase 7, that also resets key work and the
            // cursor position.
            if ((int)this.gameLibWork.game_end_flg == 0 && this.back_enable_flg != 0)
            {
                this.gameLibWork.game_end_flg = 1;
                this.gameLibWork.joy_wait = 3L;
            }
            else if ((int)this.gameLibWork.game_end_flg > 2 && (int)this.gameLibWork.game_end_flg != 5)
            {
                this.gameLibWork.game_end_flg = 4;
                if ((int)this.gameLibWork.gamPha == 7)
                {
                    this.sys_key_work_init();
                    this.check_dem_key_csr_pos_set((int)this.gameLibWork.selNum, -1);
                }
            }
        }
        // Always set, so the next _key_make can report backKeyOnFlg.
        gameSystem.backKeyPadFlg = 1;
    }

    /// <summary>
    /// Forwards a pending menu request into menuKeyTrg and clears it. _key_make then adds it to
    /// joyTrg and consumes it.
    /// </summary>
    public void onKeyEventMenu()
    {
        if (this.shared_data.menuKeyChk != 0L)
        {
            gameSystem.menuKeyTrg |= this.shared_data.menuKeyChk;
            this.shared_data.menuKeyChk = 0L;
        }
    }

    /// <summary>
    /// Resets all three drag slots: coordinates and pointer index go to -1, the wait goes to 5, and
    /// the mode, timer and sub distances go to 0.
    /// </summary>
    public void drag_area_init()
    {
        for (int i = 0; i < 3; i++)
        {
            this.drag_set_flg[i] = 0;
            this.drag_reset_flg[i] = 0;
            this.drag_start_x[i] = -1;
            this.drag_start_y[i] = -1;
            this.drag_end_x[i] = -1;
            this.drag_end_y[i] = -1;
            this.drag_idx[i] = -1;
            this.drag_mode[i] = 0;
            this.drag_time[i] = 0;
            this.drag_key_area_max[i] = 0;
            this.drag_wait[i] = 5;
            this.drag_sub_dist_x[i] = 0;
            this.drag_sub_dist_y[i] = 0;
        }
    }

    /// <summary>
    /// Only marks the slots. drag_area_clr does the clearing, and only for slots that are also set.
    /// </summary>
    public void drag_area_reset()
    {
        for (int i = 0; i < 3; i++)
        {
            this.drag_reset_flg[i] = 1;
        }
    }

    /// <summary>
    /// Clears a slot only when it is both set and marked for reset, using the same defaults as
    /// drag_area_init. drag_reset_flg stays 1 until drag_area_set_sub sets the slot again.
    /// </summary>
    public void drag_area_clr()
    {
        for (int i = 0; i < 3; i++)
        {
            if (this.drag_set_flg[i] == 1)
            {
                if (this.drag_reset_flg[i] == 1)
                {
                    this.drag_set_flg[i] = 0;
                    this.drag_start_x[i] = -1;
                    this.drag_start_y[i] = -1;
                    this.drag_end_x[i] = -1;
                    this.drag_end_y[i] = -1;
                    this.drag_idx[i] = -1;
                    this.drag_mode[i] = 0;
                    this.drag_time[i] = 0;
                    this.drag_key_area_max[i] = 0;
                    this.drag_wait[i] = 5;
                    this.drag_sub_dist_x[i] = 0;
                    this.drag_sub_dist_y[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// The other drag methods handle slots 0..2, and no bounds check is made on drag_id.
    /// </summary>
    public void drag_ctrl_wait_set(int drag_id, int wait)
    {
        this.drag_wait[drag_id] = wait;
    }

    /// <summary>
    /// Re-anchors a drag that already has a start point. It does this only when a touch has just
    /// begun, meaning it is down now but was not down before.
    /// </summary>
    public void drag_ctrl_start_pos_set(int drag_id, int ofx, int ofy)
    {
        if (this.drag_start_x[drag_id] != -1)
        {
            int area_x = this.drag_area_x[drag_id];
            int area_y = this.drag_area_y[drag_id];
            int area_wh = this.drag_area_wh[drag_id];
            int area_ht = this.drag_area_ht[drag_id];
            int i;
            for (i = 0; i < 3; i++)
            {
                // Taken together, the two bracketed tests require drag_idx to equal i and the
                // touch to lie strictly inside the slot's primary area.
                if (this.touch_pos_x[i] != -1 && this.last_touch_pos_x[i] == -1 && ((this.drag_idx[drag_id] == -1 || this.drag_idx[drag_id] == i) && (this.drag_idx[drag_id] != -1 && this.touch_pos_x[i] > area_x && this.touch_pos_x[i] < area_x + area_wh && this.touch_pos_y[i] > area_y && this.touch_pos_y[i] < area_y + area_ht)))
                {
                    break;
                }
            }
            if (i < 3)
            {
                // The start point is the touch plus the given offset, and the sub distances start
                // at 0.
                this.drag_start_x[drag_id] = this.touch_pos_x[i] + ofx;
                this.drag_start_y[drag_id] = this.touch_pos_y[i] + ofy;
                this.drag_sub_dist_x[drag_id] = 0;
                this.drag_sub_dist_y[drag_id] = 0;
                // With a non-zero offset whose get_distance from the touch is at least 5, the mode
                // becomes 1 and the absolute offsets are kept. For example, ofx -6 and ofy 0 give
                // sub distances (6,0) when get_distance returns 6.
                if (ofx != 0 || ofy != 0)
                {
                    if (this.get_distance(this.drag_start_x[drag_id], this.drag_start_y[drag_id], this.touch_pos_x[i], this.touch_pos_y[i]) >= 5)
                    {
                        this.drag_mode[drag_id] = 1;
                        this.drag_sub_dist_x[drag_id] = ofx;
                        if (this.drag_sub_dist_x[drag_id] < 0)
                        {
                            this.drag_sub_dist_x[drag_id] *= -1;
                        }
                        this.drag_sub_dist_y[drag_id] = ofy;
                        if (this.drag_sub_dist_y[drag_id] < 0)
                        {
                            this.drag_sub_dist_y[drag_id] *= -1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers a drag slot whose primary and secondary rectangles are the same.
    /// </summary>
    public void drag_area_set(int drag_id, int x, int y, int wh, int ht, int key_area_ofx, int key_area_ofy, int key_area_max, int key_area_xlen, int key_area_width, int key_area_height, int key_area_addx, int key_area_addy)
    {
        this.drag_area_set_sub(drag_id, x, y, wh, ht, x, y, wh, ht, key_area_ofx, key_area_ofy, key_area_max, key_area_xlen, key_area_width, key_area_height, key_area_addx, key_area_addy);
    }

    /// <summary>
    /// Marks the slot as set and clears its reset mark, so drag_area_clr leaves it alone until
    /// drag_area_reset is called again. Both rectangle origins are shifted by screen_ofx and
    /// screen_ofy, while the key area offsets are stored without that shift.
    /// </summary>
    public void drag_area_set_sub(int drag_id, int x, int y, int wh, int ht, int x2, int y2, int wh2, int ht2, int key_area_ofx, int key_area_ofy, int key_area_max, int key_area_xlen, int key_area_width, int key_area_height, int key_area_addx, int key_area_addy)
    {
        this.drag_set_flg[drag_id] = 1;
        this.drag_reset_flg[drag_id] = 0;
        this.drag_area_x[drag_id] = x + this.screen_ofx;
        this.drag_area_y[drag_id] = y + this.screen_ofy;
        this.drag_area_wh[drag_id] = wh;
        this.drag_area_ht[drag_id] = ht;
        this.drag_area_x2[drag_id] = x2 + this.screen_ofx;
        this.drag_area_y2[drag_id] = y2 + this.screen_ofy;
        this.drag_area_wh2[drag_id] = wh2;
        this.drag_area_ht2[drag_id] = ht2;
        this.drag_key_area_max[drag_id] = key_area_max;
        this.drag_key_area_xlen[drag_id] = key_area_xlen;
        this.drag_key_area_addx[drag_id] = key_area_addx;
        this.drag_key_area_addy[drag_id] = key_area_addy;
        this.drag_key_area_width[drag_id] = key_area_width;
        this.drag_key_area_height[drag_id] = key_area_height;
        this.drag_key_area_ofx[drag_id] = key_area_ofx;
        this.drag_key_area_ofy[drag_id] = key_area_ofy;
    }
}
