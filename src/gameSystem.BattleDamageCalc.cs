/*
 * Battle rules for combatants held in GameLib's parallel per-character arrays, where slots below
 * btl_ply_max are party members and the rest are enemies. It resets a character's battle state,
 * checks mastered skills and monster traits, rolls hits and critical hits, computes damage, picks
 * a new target when the current one is down, and builds the agility-ordered action queue.
 * atk_hit_chk sets the hit and critical flags that btl_damage_get later reads. btl_que_tbl_set
 * depends on que_tbl_fset. dam_draw_req adjusts a damage value for guard and counter states and
 * stores it in req_dam_tbl.
 */
using UnityEngine;

public partial class gameSystem{

/// <summary>
/// Resets one combatant to its plain battle state. Flags, status, stat bonuses and status-draw
/// slots are zeroed. btl_chr_flg2 keeps only the bits in 0x5400400 and btl_chr_flg3 keeps only
/// 0x10000. Base stats are restored from the *_keep arrays, and every one of the KEY_DIR_18 status
/// counters is set to zero.
/// </summary>
private void btl_chr_clear(GameLib app, int idx)
{
    app.btl_chr_flg[idx] = 0;
    app.btl_chr_flg2[idx] &= 0x5400400;
    app.btl_chr_flg3[idx] &= 0x10000;
    app.btl_chr_stat[idx] = 0;
    app.btl_chr_add_str[idx] = 0;
    app.btl_chr_add_def[idx] = 0;
    app.btl_chr_add_agl[idx] = 0;
    app.btl_chr_add_mnd[idx] = 0;
    app.btl_chr_add_mdef[idx] = 0;
    app.btl_chr_add_str2[idx] = 0;
    app.btl_chr_add_def2[idx] = 0;
    app.btl_chr_add_agl2[idx] = 0;
    app.btl_chr_add_mnd2[idx] = 0;
    app.btl_chr_add_mdef2[idx] = 0;
    app.btl_chr_atk2[idx] = 0;
    app.btl_chr_mnd2[idx] = 0;
    app.btl_chr_mdef2[idx] = 0;
    app.btl_chr_alpha[idx] = 100;
    app.btl_chr_alpha_now[idx] = 1f;
    app.btl_chr_str[idx] = app.btl_chr_str_keep[idx];
    app.btl_chr_def[idx] = app.btl_chr_def_keep[idx];
    app.btl_chr_mnd[idx] = app.btl_chr_mnd_keep[idx];
    app.btl_chr_mdef[idx] = app.btl_chr_mdef_keep[idx];
    app.btl_chr_agl[idx] = app.btl_chr_agl_keep[idx];
    app.btl_stat_draw_idx[idx] = 0;
    app.btl_stat_draw_max[idx] = 0;
    for (int i = 0; i < KEY_DIR_8; i++)
    {
        app.btl_stat_draw_str[idx, i] = string.Empty;
        app.btl_stat_draw_cnt[idx, i] = 0;
    }
    for (int j = 0; j < KEY_DIR_18; j++)
    {
        this.stat_counter_set(app, idx, j, 0, 0);
    }
}

private int cha_skill_master_chk(GameLib app, int cha, int skill_no)
{
    int num;
    int num2 = 0;
    // Returns 1 when this character has mastered skill skill_no (bit skill_no+1 of its scr_hensu
    // block, for skills 0..95), otherwise 0.
    for (num = 0; num < 0x60; num++)
    {
        // The bit test only runs when num equals skill_no, so this is a single check of bit
        // skill_no+1 in a KEY_DIR_3-long block that starts at 0x25a plus cha times KEY_DIR_3.
        if (num == skill_no && this.sint_bit_get(app, app.scr_hensu, 0x25a + (cha * KEY_DIR_3), KEY_DIR_3, num + 1) != 0)
        {
            num2 = 1;
            break;
        }
    }
    return num2;
}

/// <summary>
/// jskl_set_flg is true only while the trait flags are applied. For an enemy, the traits come from
/// column KEY_DIR_7 of its monster_dat_tbl row, where row 0 is the first enemy slot (idx minus
/// btl_ply_max).
/// </summary>
private void jskill_chk(GameLib app, int idx)
{
    app.jskl_set_flg = true;
    if (idx < app.btl_ply_max)
    {
        int num = app.scr_hensu[0x10d + idx];
    }
    else
    {
        if ((app.monster_dat_tbl[idx - app.btl_ply_max][KEY_DIR_7] & KEY_DIR_4) != 0)
        {
            app.btl_chr_flg2[idx] |= 0x40000;
        }
        if (((app.monster_dat_tbl[idx - app.btl_ply_max][KEY_DIR_7] & 0x1000) != 0) && app.emy_heni_flg)
        {
            app.cam_fuyuu_flg = true;
        }
        if ((app.monster_dat_tbl[idx - app.btl_ply_max][KEY_DIR_7] & KEY_DIR_20) != 0)
        {
            // This trait also starts status counter 7 at 5/5, on top of the flag.
            app.btl_chr_flg[idx] |= 0x2000;
            this.stat_counter_set(app, idx, 7, 5, 5);
        }
        if ((app.monster_dat_tbl[idx - app.btl_ply_max][KEY_DIR_7] & 8) != 0)
        {
            app.btl_chr_flg2[idx] |= 0x8000000;
        }
    }
    app.jskl_set_flg = false;
}

/// <summary>
/// Returns the damage for use_idx hitting target_idx. mode 0 uses the physical formula (attack
/// squared over defence) and any other mode uses the magical one (mind squared over magic defence).
/// A negative defence makes a 70% miss roll, and some skill types (column 8 of skill_data_tbl)
/// return fixed or percentage damage before the formula is reached.
/// </summary>
private int btl_damage_get(GameLib app, int use_idx, int target_idx, int mode)
{
    int num = app.btl_chr_def[target_idx] + app.btl_chr_def2[target_idx];
    int num2 = app.btl_chr_mnd[use_idx] + app.btl_chr_mnd2[use_idx];
    int num3 = app.btl_chr_mdef[target_idx] + app.btl_chr_mdef2[target_idx];
    int num4 = 0;
    int num5 = app.btl_chr_vit[target_idx];
    int num6 = 0;
    int num7 = app.btl_chr_str[use_idx] + app.btl_chr_atk2[use_idx];
    // For commands 9 and 2 with a skill index of 0x60 or more, the skill table picks the mode in
    // place of the caller. Command 2 is always magical.
    if (((app.btl_com_dat == 9) || (app.btl_com_dat == 2)) && (app.skillIdxSta >= 0x60))
    {
        mode = 0;
        if ((skill_data_tbl[app.skillIdxSta][8] == 0x76) || (skill_data_tbl[app.skillIdxSta][KEY_DIR_0] == -8) || (app.btl_com_dat == 2))
        {
            mode = 1;
        }
    }
    if (mode == 0)
    {
        // A defence of -1 or lower means a hard-to-hit target. A critical hit, a chain attack, or
        // one of the listed equipment items on a command-1 attack replaces the defence with 100 so
        // the formula can run. Any other attack returns 1, or 0 as a miss 70% of the time.
        if (app.btl_chr_def[target_idx] <= -1)
        {
            if ((((app.other_flg & SYS_KEY_BUTTON_ON) != 0) || app.renkei_atk_clr_flg[use_idx]) || app.nor_atk_cri_flg[target_idx])
            {
                num = 100;
            }
            else if (((((this.chr_soubi_chk(app, use_idx, 0x3a) != 0) || (this.chr_soubi_chk(app, use_idx, 0x43) != 0)) || ((this.chr_soubi_chk(app, use_idx, 0x76) != 0) || (this.chr_soubi_chk(app, use_idx, 0x7f) != 0))) || (((this.chr_soubi_chk(app, use_idx, 0x62) != 0) || (this.chr_soubi_chk(app, use_idx, 0x6b) != 0)) || ((this.chr_soubi_chk(app, use_idx, 0x4e) != 0) || (this.chr_soubi_chk(app, use_idx, 0x57) != 0)))) && (app.btl_com_dat == 1))
            {
                num = 100;
            }
            else
            {
                int num8 = 1;
                if ((this.srnd(app) % 100) < 70)
                {
                    app.attack_hit_flg = false;
                    num8 = 0;
                }
                return num8;
            }
        }
    }
    else if (app.btl_chr_def[target_idx] == -1)
    {
        int num9 = 1;
        if ((this.srnd(app) % 100) < 70)
        {
            app.attack_hit_flg = false;
            num9 = 0;
        }
        return num9;
    }
    // Percentage skill. With column 11 equal to 2, the target's HP is brought down to column
    // KEY_DIR_0 percent of its maximum: max 1000, 30% and current 800 give 1000*30/100 = 300, so
    // damage 800-300 = 500. Otherwise the damage is column 7 percent of the current HP.
    if (skill_data_tbl[app.skillIdxSta][8] == KEY_DIR_26)
    {
        int num10 = 0;
        num10 = skill_data_tbl[app.skillIdxSta][7];
        if (skill_data_tbl[app.skillIdxSta][11] == 2)
        {
            num10 = (app.btl_chr_hp_max[target_idx] * skill_data_tbl[app.skillIdxSta][KEY_DIR_0]) / 100;
            app.dam_limit_flg = true;
            num10 = app.btl_chr_hp_write[target_idx] - num10;
        }
        else
        {
            int num11 = app.btl_chr_hp_write[target_idx];
            num10 = (num11 * num10) / 100;
            num10 = this.damage_counter_stop(app, num10, 0);
        }
        // Enemies take no percentage damage unless btl_esc_flg is set.
        if (!app.btl_esc_flg && (target_idx >= app.btl_ply_max))
        {
            num10 = 0;
        }
        if (((app.btl_chr_flg[target_idx] & 1) != 0) && (target_idx < app.btl_ply_max))
        {
            num10 /= 2;
        }
        // A column-11 value of 0 returns here even when the result is 0. Other variants fall
        // through to the normal formula only when the result is 0.
        if ((skill_data_tbl[app.skillIdxSta][8] == KEY_DIR_26) && (skill_data_tbl[app.skillIdxSta][11] == 0))
        {
            return num10;
        }
        if (num10 != 0)
        {
            if (skill_data_tbl[app.skillIdxSta][8] == 0xba)
            {
                app.half_dam_hit_flg = true;
            }
            return num10;
        }
    }
    else if (skill_data_tbl[app.skillIdxSta][8] == 0x46)
    {
        int num12 = 0;
        app.dam_limit_flg = true;
        if (app.btl_esc_flg || (target_idx < app.btl_ply_max))
        {
            num12 = app.btl_chr_hp_write[target_idx] - 1;
        }
        return num12;
    }
    app.dam_limit_flg = true;
    if (mode != 0)
    {
        num4 = ((num2 * num2) / num3);
        num4 = this.add_para_hosei_dam_get(app, use_idx, target_idx, num4, mode);
    }
    else
    {
        num4 = ((num7 * num7) / num);
        num4 = this.add_para_hosei_dam_get(app, use_idx, target_idx, num4, mode);
        // A party attacker's back-row cut can be skipped: scr_hensu[0x10d+idx] gives an index into
        // a table at 0x202. The cut is skipped only when that entry is non-negative and flg2 bit
        // 0x40000000 is set.
        if (use_idx < app.btl_ply_max)
        {
            num6 = app.scr_hensu[0x10d + use_idx];
            if ((app.scr_hensu[0x202 + num6] < 0) || ((app.btl_chr_flg2[use_idx] & 0x40000000) == 0))
            {
                // Each back-row side (position 2) takes off a quarter in turn: 400 becomes 300,
                // then 225. Damage a party member deals to another party member is cut to a
                // quarter.
                if (app.btl_chr_pos[use_idx] == 2)
                {
                    num4 -= num4 / 4;
                }
                if (app.btl_chr_pos[target_idx] == 2)
                {
                    num4 -= num4 / 4;
                }
            }
            if (target_idx < app.btl_ply_max)
            {
                num4 /= 4;
            }
        }
        else
        {
            if (app.btl_chr_pos[use_idx] == 2)
            {
                num4 -= num4 / 4;
            }
            if (app.btl_chr_pos[target_idx] == 2)
            {
                num4 -= num4 / 4;
            }
        }
    }
    // Critical-hit branch. The damage gets +50%, then a random spread of about ±10%: 200 becomes
    // 300, the random part is 0..60, and the result is 270..330. Party targets then subtract
    // vit/4, or vit/5 on the normal branch.
    if ((((app.other_flg & SYS_KEY_BUTTON_ON) != 0) || app.renkei_atk_clr_flg[use_idx]) || app.nor_atk_cri_flg[target_idx])
    {
        num4 += num4 / 2;
        int num13 = this.srnd(app) % ((((num4 / 10) * 2) + 1));
        num4 = num4 + num13 - (num4 / 10);
        if (target_idx < app.btl_ply_max)
        {
            num4 -= num5 / 4;
        }
    }
    else
    {
        int num14 = this.srnd(app) % ((((num4 / 10) * 2) + 1));
        num4 = num4 + num14 - (num4 / 10);
        if (target_idx < app.btl_ply_max)
        {
            num4 -= num5 / 5;
        }
    }
    // Party targets with btl_chr_flg bit 1 set take half damage. The same check halves percentage
    // damage above.
    if (((app.btl_chr_flg[target_idx] & 1) != 0) && (target_idx < app.btl_ply_max))
    {
        num4 = num4 >> 1;
    }
    // With column 11 at 0 or 3 and above, this skill type is capped at the target's current HP and
    // is at least 1. With column 11 at 1 it is a quarter, capped at current SP and at least 1.
    // With column 11 at 2 the value is returned as is, without damage_counter_stop.
    if (skill_data_tbl[app.skillIdxSta][8] == KEY_DIR_11)
    {
        if ((skill_data_tbl[app.skillIdxSta][11] == 0) || (skill_data_tbl[app.skillIdxSta][11] >= 3))
        {
            if (app.btl_chr_hp_write[target_idx] < num4)
            {
                num4 = app.btl_chr_hp_write[target_idx];
                return num4;
            }
            if (num4 <= 0)
            {
                num4 = 1;
            }
            return num4;
        }
        if (skill_data_tbl[app.skillIdxSta][11] == 1)
        {
            num4 /= 4;
            if (app.btl_chr_sp_write[target_idx] < num4)
            {
                num4 = app.btl_chr_sp_write[target_idx];
                return num4;
            }
            if (num4 <= 0)
            {
                num4 = 1;
            }
            return num4;
        }
    }
    else
    {
        num4 = this.damage_counter_stop(app, num4, 0);
    }
    return num4;
}

/// <summary>
/// Rolls hit and critical for idx attacking target and writes only flags. attack_hit_flg marks a
/// hit and SYS_KEY_BUTTON_ON in other_flg marks a critical, which btl_damage_get reads. Critical
/// chance is 3%, doubled to 6% by any of five equipment items. mode is not read.
/// </summary>
private void atk_hit_chk(GameLib app, int idx, int target, int mode)
{
    int num = 3;
    int num2 = 2;
    if ((((this.chr_soubi_chk(app, idx, 0x89) != 0) || (this.chr_soubi_chk(app, idx, 0x93) != 0)) || ((this.chr_soubi_chk(app, idx, 0xa3) != 0) || (this.chr_soubi_chk(app, idx, 0xad) != 0))) || (this.chr_soubi_chk(app, idx, 0xb5) != 0))
    {
        num += num;
    }
    // -257 is ~0x100, so this clears bit 0x100 of other_flg before the new roll.
    app.other_flg &= -257;
    app.nor_atk_hit_flg[target] = false;
    app.nor_atk_cri_flg[target] = false;
    app.attack_hit_flg = true;
    if (app.btl_tut_flg == 0)
    {
        // Miss and critical use separate srnd calls. A miss (2%) rules out a critical, and every
        // critical adds a rank point. In tutorial battles the attack always hits and is never
        // critical.
        if ((this.srnd(app) % 100) < num2)
        {
            app.attack_hit_flg = false;
        }
        else if ((this.srnd(app) % 100) < num)
        {
            app.other_flg |= SYS_KEY_BUTTON_ON;
            app.btl_rank_pt++;
        }
        // Targets with any status bit in 0xd00 are always hit, even after a failed miss roll.
        if ((app.btl_chr_stat[target] & 0xd00) != 0)
        {
            app.attack_hit_flg = true;
        }
    }
}

/// <summary>
/// Returns idx unchanged while it still has HP. Otherwise it searches idx's own side for a
/// replacement. Mode 3 prefers the first living member outside position 2, mode 0 picks one in
/// fixed order, and other modes pick at random.
/// </summary>
private short target_reset(GameLib app, int idx, int mode)
{
    int num = 0;
    int num2 = 0;
    int num3;
    int num4 = 0;
    int num5 = 4;
    int num6 = num5 + 6;
    if (app.btl_chr_hp[idx] <= 0)
    {
        num = app.btl_ply_max;
        num2 = app.btl_chr_max;
        if (idx < app.btl_ply_max)
        {
            num = 0;
            num2 = app.btl_ply_max;
        }
        num3 = num;
        if (mode == 3)
        {
            while (num < num2)
            {
                if ((app.btl_chr_hp[num] > 0) && (app.btl_chr_pos[num] != 2))
                {
                    break;
                }
                num++;
            }
            if (num != num2)
            {
                short num7 = (short)num;
                return num7;
            }
            // Nobody qualified for mode 3, so the range is restored and the random search below
            // runs.
            num = num3;
        }
        if (mode == 0)
        {
            idx = 0;
            while (num < num2)
            {
                num4 = num;
                // On the enemy side, areas 4..9 are scanned in order for the first living enemy.
                // If none is found the first enemy slot is tried, and the result is 0 if that slot
                // is down too. On the party side it is simply the first living member.
                if (num3 == app.btl_ply_max)
                {
                    while (true)
                    {
                        num4 = num3;
                        while (num4 < num2)
                        {
                            if ((num5 == app.btl_chr_area[num4]) && (app.btl_chr_hp[num4] > 0))
                            {
                                break;
                            }
                            num4++;
                        }
                        if (num4 != num2)
                        {
                            break;
                        }
                        num5++;
                        if (num5 >= num6)
                        {
                            if (num3 == app.btl_ply_max)
                            {
                                num5 = 4;
                            }
                            else
                            {
                                num5 = 0;
                            }
                            num4 = num3;
                            break;
                        }
                    }
                }
                if (app.btl_chr_hp[num4] > 0)
                {
                    idx = num4;
                    break;
                }
                num++;
            }
        }
        else
        {
            // Each living member is picked with a chance of KEY_DIR_ANA_ALL percent, and the pass
            // repeats until one is picked. With nobody alive, the first slot of the side is
            // returned.
            while (true)
            {
                idx = -1;
                num = num3;
                num4 = 0;
                while (num < num2)
                {
                    if (app.btl_chr_hp[num] > 0)
                    {
                        num4++;
                        if ((this.srnd(app) % 100) < KEY_DIR_ANA_ALL)
                        {
                            idx = num;
                            break;
                        }
                    }
                    num++;
                }
                if (idx != -1)
                {
                    break;
                }
                if (num4 == 0)
                {
                    idx = num3;
                    break;
                }
            }
        }
    }
    return (short)idx;
}

/// <summary>
/// Builds btl_act_que_tbl and adds initiative to btl_act_que_time_cnt. Mode 1 puts all party
/// members before all enemies and turns the enemy models 180 degrees. Mode 2 puts enemies first and
/// swaps each party member between front (0) and back (2) rows. Any other mode sorts everyone
/// together.
/// </summary>
private void btl_que_tbl_set(GameLib app, int mode)
{
    int num;
    int num3 = 0;
    app.moji_time = 6;
    if (mode == 1)
    {
        app.btl_moji_flg |= 4;
        app.btl_act_que_tbl[0] = 0;
        this.que_tbl_fset(app, 0, 0, app.btl_ply_max);
        // que_tbl_fset needs the first entry of each segment seeded with that segment's first
        // character index.
        app.btl_act_que_tbl[app.btl_ply_max] = app.btl_ply_max;
        this.que_tbl_fset(app, app.btl_ply_max, app.btl_ply_max, app.btl_emy_max);
        num = app.btl_ply_max;
        while (num < app.btl_chr_max)
        {
            app.btl_chr_vector[num] = 1;
            this.M_postRotate2(8 + (num - app.btl_ply_max), 0f, 180f, 0f);
            num++;
        }
    }
    else if (mode == 2)
    {
        app.btl_moji_flg |= 8;
        app.btl_act_que_tbl[0] = app.btl_ply_max;
        this.que_tbl_fset(app, 0, app.btl_ply_max, app.btl_emy_max);
        app.btl_act_que_tbl[app.btl_emy_max] = 0;
        this.que_tbl_fset(app, app.btl_emy_max, 0, app.btl_ply_max);
        num = 0;
        while (num < app.btl_ply_max)
        {
            app.btl_chr_vector[num] = 1;
            if (app.btl_chr_pos[num] == 0)
            {
                app.btl_chr_pos[num] = 2;
            }
            else
            {
                app.btl_chr_pos[num] = 0;
            }
            this.btl_chr_pos_reset(app, num, 0, app.btl_chr_pos[num] * 0.65f, 0.7f, 0.7f, 0.7f);
            num++;
        }
    }
    else
    {
        app.btlaniTime = 0;
        app.moji_time = 0;
        app.btl_act_que_tbl[0] = 0;
        this.que_tbl_fset(app, 0, 0, app.btl_chr_max);
    }
    // The base time is the mean agility of the first and last characters in the queue.
    app.btl_act_stn_time = (short)(((app.btl_chr_agl[app.btl_act_que_tbl[0]] + app.btl_chr_agl[app.btl_act_que_tbl[app.btl_chr_max - 1]]) / 2));
    num = 0;
    while (num < app.btl_chr_max)
    {
        num3 = app.btl_act_que_tbl[num];
        // Queue position num adds effective agility times (chr_max-num-1), so the last in line
        // adds nothing. With 4 characters of agility 50 and no bonuses, the adds are 150, 100, 50
        // and 0.
        app.btl_act_que_time_cnt[num3] += ((((app.btl_chr_agl[num3] + app.btl_chr_agl2[num3]) + ((app.btl_chr_agl[num3] * (app.btl_chr_add_agl[num3] + app.btl_chr_add_agl2[num3])) / 100)) * ((app.btl_chr_max - num) - 1)));
        num++;
    }
}

/// <summary>
/// Insertion sort that fills max entries from str_idx with the characters min_idx..min_idx+max-1,
/// highest btl_chr_agl first. The comparison is strict, so on equal agility the lower index stays
/// ahead.
/// </summary>
private void que_tbl_fset(GameLib app, int str_idx, int min_idx, int max)
{
    for (int i = 1; i < max; i++)
    {
        int index = i;
        while (--index >= 0)
        {
            if (app.btl_chr_agl[app.btl_act_que_tbl[index + str_idx]] < app.btl_chr_agl[i + min_idx])
            {
                // The index expression simplifies to index+1, so this shifts the slower entry one
                // place right.
                app.btl_act_que_tbl[(i - (i - (index + 1))) + str_idx] = app.btl_act_que_tbl[index + str_idx];
            }
            else
            {
                break;
            }
        }
        app.btl_act_que_tbl[(index + 1) + str_idx] = (short)(i + min_idx);
    }
}

/// <summary>
/// Damage is negative and healing positive here. The returned value has been adjusted by the
/// target's guard states. On non-zero values, or zero with other flags, it is also stored in
/// req_dam_tbl. The source index is the first character in the queue, or Attack_Target when
/// other_flg bit 8 is set.
/// </summary>
private int dam_draw_req(GameLib app, int idx, int damage, int flg, int time, int wait)
{
    int num;
    int num2;
    int index = app.btl_act_que_tbl[0];
    if ((app.other_flg & 8) != 0)
    {
        index = app.Attack_Target;
    }
    if (damage < 0)
    {
        if ((flg != KEY_DIR_14) && (flg != 8))
        {
            damage = this.damage_counter_stop(app, -damage, 0) * -1;
            if (damage < 0)
            {
                if (((app.btl_chr_flg[idx] & 1) != 0) && (idx >= app.btl_ply_max))
                {
                    damage = -1;
                }
                if ((app.btl_com_dat == 1) || (app.btl_com_dat == 9))
                {
                    // Some states redirect the whole hit to the source with flag KEY_DIR_12 and
                    // leave the target 0. Others reduce it to -1. Skipping re-entry when flg is
                    // KEY_DIR_12 stops the recursion after one level.
                    if (((app.btl_chr_flg2[idx] & 0x10000) != 0) && (flg != KEY_DIR_12) && !app.bcombo_ply_flg)
                    {
                        this.dam_draw_req(app, index, damage, KEY_DIR_12, time, wait);
                        damage = 0;
                    }
                    else if ((app.btl_chr_flg2[idx] & 0x80) != 0)
                    {
                        damage = -1;
                    }
                    else if ((app.btl_com_dat == 1) && ((app.btl_chr_flg[idx] & 1) != 0) && (this.chr_soubi_chk(app, idx, 0xe2) != 0))
                    {
                        damage = -1;
                    }
                }
                else if (app.btl_com_dat == 2)
                {
                    if ((app.btl_chr_flg2[idx] & 0x8000) != 0)
                    {
                        damage = -1;
                    }
                    else if (((app.btl_chr_flg2[idx] & 0x4000) != 0) && (flg != KEY_DIR_12) && !app.bcombo_ply_flg)
                    {
                        this.dam_draw_req(app, index, damage, KEY_DIR_12, time, wait);
                        damage = 0;
                    }
                }
                if ((app.btl_chr_flg[idx] & 0x40400000) != 0)
                {
                    damage = 0;
                }
                // With this flg3 bit the target keeps its damage, and twice that amount is also
                // queued on the source.
                if ((damage < 0) && ((app.btl_chr_flg3[idx] & KEY_DIR_20) != 0) && (flg != KEY_DIR_12))
                {
                    num2 = this.damage_counter_stop(app, -damage * 2, 0) * -1;
                    this.dam_draw_req(app, index, num2, KEY_DIR_12, time, wait);
                }
            }
        }
    }
    else if (damage > 0)
    {
        damage = this.damage_counter_stop(app, damage, 1);
    }
    // Zero damage on these flags plays effect 0xbc instead of queuing a number. Large enemies use
    // a z of 0.
    if ((damage == 0) && ((flg == 0) || (flg == 1) || (flg == KEY_DIR_10) || (flg == KEY_DIR_8) || (flg == 2)))
    {
        this.efe_pos_set(app, idx, 0);
        if (app.big_emy_flg && (idx >= app.btl_ply_max))
        {
            this.effect_request(0xbc, app.efe_pos[0], app.efe_pos[1], 0, idx + 1, wait + app.btl_req_wait_time[idx], 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
        }
        else
        {
            this.effect_request(0xbc, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], idx + 1, wait + app.btl_req_wait_time[idx], 1f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
        }
    }
    else
    {
        // The first free row among the 180 rows (column 0 equal to -1) takes the request. When
        // every row is in use, nothing is stored.
        num = 0;
        while (num < 180)
        {
            if (app.req_dam_tbl[num][0] == -1)
            {
                app.req_dam_tbl[num][0] = (short)idx;
                app.req_dam_tbl_num[num] = damage;
                app.req_dam_tbl[num][2] = (short)flg;
                app.req_dam_tbl[num][3] = (short)time;
                app.req_dam_tbl[num][6] = app.req_dam_tbl[num][3];
                app.req_dam_tbl[num][4] = (short)(wait + app.btl_req_wait_time[idx]);
                app.req_dam_tbl[num][5] = app.dam_draw_position;
                app.req_dam_tbl[num][1] = (short)index;
                app.req_dam_tbl[num][7] = 0;
                if (app.btl_auto_flg)
                {
                    // In auto battle a non-negative delay becomes 0 and a negative one is halved
                    // to a positive value (-10 gives 5). The display time is also shortened by 2.
                    if (app.req_dam_tbl[num][4] >= 0)
                    {
                        app.req_dam_tbl[num][4] = 0;
                    }
                    else
                    {
                        app.req_dam_tbl[num][4] = (short)(((app.req_dam_tbl[num][4] * -1) / 2));
                    }
                    app.req_dam_tbl[num][3] = (short)(app.req_dam_tbl[num][3] - 2);
                    app.req_dam_tbl[num][6] = app.req_dam_tbl[num][3];
                }
                else
                {
                    if (app.req_dam_tbl[num][4] < 0)
                    {
                        app.req_dam_tbl[num][4] = (short)(app.req_dam_tbl[num][4] * -1);
                    }
                    num2 = this.damage_bunkai_set(app, num, damage);
                    // A damage_bunkai_set result of 4 or more lengthens the display time by that
                    // result minus 2, so 5 adds 3.
                    if (num2 >= 4)
                    {
                        app.req_dam_tbl[num][3] = (short)(app.req_dam_tbl[num][3] + (num2 - 2));
                        app.req_dam_tbl[num][6] = app.req_dam_tbl[num][3];
                    }
                }
                // dam_req_idx_max stays one past the highest row filled so far.
                if (app.dam_req_idx_max < (num + 1))
                {
                    app.dam_req_idx_max = (short)(num + 1);
                }
                break;
            }
            num++;
        }
    }
    return damage;
}
}
