/*
 * Resolves battle escapes, lays out the party for the result screen, and computes experience,
 * gold, skill points and battle rank. It also checks scripted battle wait conditions and helps
 * with multi-hit skills and enemy group setup. btl_escape_set runs once per tick for the actor at
 * btl_act_que_tbl[0]. It uses bits 8 and 16 of that actor's btl_chr_flg to remember the outcome,
 * and btlaniTime as a countdown before changing btl_pha. btl_pha_result_ini_set scales the stored
 * rewards and calls btl_rank_chk, which calls btl_rank_achivement_chk, then writes the capped
 * totals back into the shared GameLib fields. btl_wait_jyoken_chk tests queued conditions against
 * a trigger code and clears them through btl_wait_jyoken_reset once met. now_monster_set fills
 * now_monster_group_tbl, which btl_mon_name_get reads afterwards.
 */
using UnityEngine;

using System.Text;



public partial class gameSystem
{
    /// <summary>
    /// The first call, with neither bit 8 nor bit 16 set on the head actor, settles the attempt
    /// from btl_esc_flg. Later calls only run the countdown and choose the next phase, so the
    /// outcome is decided exactly once per attempt.
    /// </summary>
    private void btl_escape_set(gameSystem.GameLib app)
    {
        // Bit 8 marks a successful escape and bit 16 a failed one. While either is set, the
        // attempt has already been settled.
        if ((app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] & 24) == 0)
        {
            if (app.btl_esc_flg)
            {
                // On success every reward counter is zeroed, so the result step that follows
                // grants nothing.
                app.btl_mst_max = 0;
                app.btl_get_exp = 0;
                app.btl_get_gold = 0;
                app.get_item_cnt = 0;
                int i;
                string name;
                Vector3 pos;
                app.btl_get_skill_point_bonus = 0;
                app.btl_get_gold_bonus = 0;
                app.btl_get_exp_bonus = 0;
                i = 0;
                for (; i < app.btl_chr_max; i = i + 1)
                {
                    // Flags are cleared for every combatant, reached through the queue table.
                    // btl_chr_flg2 keeps only the bits present in the mask.
                    app.btl_chr_flg[(int)app.btl_act_que_tbl[i]] = 0;
                    app.btl_chr_flg2[(int)app.btl_act_que_tbl[i]] &= 88081412;
                    // Only party indices move. Hit points and facing are indexed by i directly,
                    // while flags go through btl_act_que_tbl.
                    if (i < app.btl_ply_max)
                    {
                        if (app.btl_chr_hp[i] > 0)
                        {
                            // A facing value of 0 means the character has not been turned yet. It
                            // is set to 1 and rotated 180 degrees around y, so a second pass does
                            // not turn it back.
                            if (app.btl_chr_vector[i] == 0)
                            {
                                app.btl_chr_vector[i] = 1;
                                this.M_postRotate2(0 + app.scr_hensu[269 + i], 0f, 180f, 0f);
                            }
                            // The move request is issued only when the model object exists. Its
                            // target is the current position shifted 15 units along z.
                            if (GSYS.cobj_data_obj[0 + app.scr_hensu[269 + i]] != null)
                            {
                                pos = GSYS.cobj_data_obj[0 + app.scr_hensu[269 + i]].transform.position;
                                pos.z = pos.z + 15f;
                                this.btl_chr_trans_req_set(app, i, pos, this.field_of_view, 15, 0);
                            }
                        }
                    }
                }
                // Bit 8 is set only after the loop has cleared every flag. Setting it earlier
                // would be wiped out by that loop.
                app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] |= 8;
                if (gameSystem.japan)
                {
                    // The name comes from the head actor's character number. A party of one uses
                    // the plain form, and larger parties use the plural form.
                    if (app.btl_ply_max != 1)
                        name = string.Format("{0}たちは", this.get_chr_name(app, app.scr_hensu[269 + app.btl_act_que_tbl[0]]));
                    else
                        name = string.Format("{0}は", this.get_chr_name(app, app.scr_hensu[269 + app.btl_act_que_tbl[0]]));
                    this.btl_msg_log_set(app, name, "逃げ出した", 30);
                }
                else
                {
                    if (app.btl_ply_max != 1)
                        name = string.Format("{0} and party", this.get_chr_name(app, app.scr_hensu[269 + app.btl_act_que_tbl[0]]));
                    else
                        name = string.Format("{0} ", this.get_chr_name(app, app.scr_hensu[269 + app.btl_act_que_tbl[0]]));
                    this.btl_msg_log_set(app, name, " fled!", 30);
                }
                // Running effects are reset and the shift-key state is zeroed before battle_flg is
                // dropped, so nothing carries over past the battle.
                this.efe_all_reset(0, 0);
                app.sftKeyChg = 0;
                app.sftKeyChg2 = 0;
                app.battle_flg = false;
            }
            else
            {
                // Failure path: the countdown restarts and bit 16 records the failed attempt for
                // the countdown branch.
                app.btlaniTime = 0;
                app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] |= 16;
                if (gameSystem.japan)
                    this.btl_msg_log_set(app, string.Empty, "まわりこまれた！", 30);
                else
                    this.btl_msg_log_set(app, string.Empty, "Cut off in escape!", 30);
            }
            // Success waits a fixed 24 ticks. Failure waits moji_time minus 1, and moji_time is
            // then set to the same value; for example, moji_time 40 gives a wait of 39 and leaves
            // moji_time at 39.
            if ((app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] & 8) != 0)
                app.btlaniTime = 24;
            else
                app.btlaniTime = (sbyte)(app.moji_time - 1);
            app.moji_time = app.btlaniTime;
        }
        else
        {
            // Counts down once per call. At zero the phase becomes 16 (after a success), or 5
            // after a failure.
            app.btlaniTime = (sbyte)(app.btlaniTime - 1);
            if ((int)app.btlaniTime <= 0)
            {
                app.btlaniTime = 0;
                app.btl_pha = 16;
                if ((app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] & 16) != 0)
                {
                    // After a failure, bits 16 and 4 are cleared (-17 and -5 each drop one bit),
                    // so the next attempt begins with a fresh first-call branch.
                    app.btl_pha = 5;
                    app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] &= -17;
                    app.btl_chr_flg[(int)app.btl_act_que_tbl[0]] &= -5;
                }
            }
        }
    }

    /// <summary>
    /// Maps party members to result-screen slots. Slot 0 always holds the head actor, or the only
    /// member. Each other member draws random slots from 1 to btl_ply_max-1 until it finds a free
    /// one; for example, with 3 members and actor 1, member 1 takes slot 0 and members 0 and 2
    /// share slots 1 and 2 at random.
    /// </summary>
    private void result_chr_pos_set(gameSystem.GameLib app)
    {
        int i, slot, tries;
        // Each entry holds the party index placed in that slot, or -1 while the slot is empty.
        int[] slot_chr = new int[] { -1, -1, -1, -1, -1 };
        i = 0;
        for (; i < app.btl_ply_max; i++)
        {
            tries = 0;
            do
            {
                if (i == (int)app.btl_act_que_tbl[0] || app.btl_ply_max == 1)
                    slot = 0;
                else
                    slot = this.srnd(app) % (app.btl_ply_max - 1) + 1;
                // A taken slot sets slot to -1, which repeats the do-while with a new random draw.
                if (slot_chr[slot] != -1)
                    slot = -1;
                else
                    slot_chr[slot] = i;
                tries++;
                // After 100 failed draws the member takes the first free slot in order. The break
                // ends the retry loop even if no slot was free.
                if (tries >= 100)
                {
                    slot = 0;
                    for (; slot < slot_chr.Length; slot++)
                    {
                        if (slot_chr[slot] == -1)
                        {
                            slot_chr[slot] = i;
                            break;
                        }
                    }
                    break;
                }
            }
            while (slot == -1);
        }
        i = 0;
        for (; i < slot_chr.Length; i++)
        {
            if (slot_chr[i] != -1)
            {
                // A party of one uses row 0 of btl_result_pos_tbl. Larger parties use row slot+1
                // for position and rotation.
                if (app.btl_ply_max == 1)
                {
                    this.M_postTranslate2(0 + app.scr_hensu[269 + slot_chr[i]], this.btl_result_pos_tbl[0, 0], this.btl_result_pos_tbl[0, 1], this.btl_result_pos_tbl[0, 2]);
                    this.M_postRotate(0 + app.scr_hensu[269 + slot_chr[i]], this.btl_result_pos_tbl[0, 3], this.btl_result_pos_tbl[0, 4], this.btl_result_pos_tbl[0, 5]);
                }
                else
                {
                    // Members in slot 2 or higher with 0 hp are pushed 1.2 units further along z
                    // than their table position.
                    if (i >= 2 && app.btl_chr_hp[slot_chr[i]] == 0)
                        this.M_postTranslate2(0 + app.scr_hensu[269 + slot_chr[i]], this.btl_result_pos_tbl[i + 1, 0], this.btl_result_pos_tbl[i + 1, 1], this.btl_result_pos_tbl[i + 1, 2] + 1.2f);
                    else
                        this.M_postTranslate2(0 + app.scr_hensu[269 + slot_chr[i]], this.btl_result_pos_tbl[i + 1, 0], this.btl_result_pos_tbl[i + 1, 1], this.btl_result_pos_tbl[i + 1, 2]);
                    this.M_postRotate(0 + app.scr_hensu[269 + slot_chr[i]], this.btl_result_pos_tbl[i + 1, 3], this.btl_result_pos_tbl[i + 1, 4], this.btl_result_pos_tbl[i + 1, 5]);
                }
            }
        }
        app.gcam_angle = 0f;
    }

    /// <summary>
    /// Turns the raw battle totals into final rewards: it applies multipliers, then rank bonuses,
    /// then caps. It then grants items and gold and starts the result phase. The work is done in
    /// long so that multiplying can never overflow before the caps apply.
    /// </summary>
    private void btl_pha_result_ini_set(gameSystem.GameLib app)
    {
        int digit, div, chr_no;
        long exp = (long)app.btl_get_exp;
        long exp_bonus = (long)app.btl_get_exp_bonus;
        long gold = (long)app.btl_get_gold;
        long gold_bonus = (long)app.btl_get_gold_bonus;
        long skill_pt = (long)app.btl_get_skill_point;
        app.sftKeyChg = 0;
        app.sftKeyChg2 = 0;
        app.btl_pha = 19;
        this.btl_eve_work_init(app);
        // The two rate values combine as late + late2 - 1. Both at 1 gives ×1, and one at 2 gives
        // ×2.
        exp = exp * (long)((int)app.get_exp_late + (int)app.get_exp_late2 - 1);
        gold = gold * (long)((int)app.get_gold_late + (int)app.get_gold_late2 - 1);
        // Each debug value is offset by 1, so a value of 0 leaves the amount unchanged.
        exp = exp * (long)((int)app.debExpFlg + 1);
        gold = gold * (long)((int)app.debGldNum + 1);
        skill_pt = skill_pt * (long)((int)app.debSklExpFlg + 1);
        // Exp and gold are capped at 9,999,999 and skill points at 999. The same caps are applied
        // again after every step that can raise a value.
        if (exp > (long)9999999)
            exp = (long)9999999;
        if (gold > (long)9999999)
            gold = (long)9999999;
        if (skill_pt > (long)999)
            skill_pt = (long)999;
        // These flags do not change the base amount. They add the full base amount to the bonus,
        // which doubles the total received.
        if (app.btl_exp_up_flg)
            exp_bonus = exp_bonus + exp;
        if (app.btl_gold_up_flg)
            gold_bonus = gold_bonus + gold;
        if (exp > (long)9999999)
            exp = (long)9999999;
        if (gold > (long)9999999)
            gold = (long)9999999;
        if (exp_bonus > (long)9999999)
            exp_bonus = (long)9999999;
        if (gold_bonus > (long)9999999)
            gold_bonus = (long)9999999;
        // Formation type 1 adds a tenth of base exp to the bonus; for example, exp 12345 adds
        // 1234.
        if ((int)app.btl_jinkei_type == 1)
            exp_bonus = exp_bonus + exp / (long)10;
        if (exp > (long)9999999)
            exp = (long)9999999;
        if (gold > (long)9999999)
            gold = (long)9999999;
        if (exp_bonus > (long)9999999)
            exp_bonus = (long)9999999;
        if (gold_bonus > (long)9999999)
            gold_bonus = (long)9999999;
        // btl_rank_chk must run here because rank_bonus_tbl is indexed by the btl_rank_pt value it
        // produces.
        this.btl_rank_chk(app);
        // A table value above 100 adds the excess percentage as a bonus; for example, value 120
        // with exp 5000 adds 1000 to exp_bonus. Skill points have no bonus field, so they are
        // raised directly.
        if ((int)this.rank_bonus_tbl[(int)app.btl_rank_pt] > 100)
        {
            exp_bonus = exp_bonus + exp * (long)((int)this.rank_bonus_tbl[(int)app.btl_rank_pt] - 100) / (long)100;
            gold_bonus = gold_bonus + gold * (long)((int)this.rank_bonus_tbl[(int)app.btl_rank_pt] - 100) / (long)100;
            skill_pt = skill_pt + skill_pt * (long)((int)this.rank_bonus_tbl[(int)app.btl_rank_pt] - 100) / (long)100;
        }
        else if ((int)this.rank_bonus_tbl[(int)app.btl_rank_pt] < 100)
        {
            // A table value below 100 scales the base amounts down instead; for example, value 80
            // turns exp 5000 into 4000. Bonuses are left unchanged.
            exp = exp * (long)((int)this.rank_bonus_tbl[(int)app.btl_rank_pt]) / (long)100;
            gold = gold * (long)((int)this.rank_bonus_tbl[(int)app.btl_rank_pt]) / (long)100;
            skill_pt = skill_pt * (long)((int)this.rank_bonus_tbl[(int)app.btl_rank_pt]) / (long)100;
        }
        if (exp > (long)9999999)
            exp = (long)9999999;
        if (gold > (long)9999999)
            gold = (long)9999999;
        if (exp_bonus > (long)9999999)
            exp_bonus = (long)9999999;
        if (gold_bonus > (long)9999999)
            gold_bonus = (long)9999999;
        if (skill_pt >= (long)999)
            skill_pt = (long)999;
        // The narrowing casts fit within int and short only because of the caps applied just
        // above.
        app.btl_get_exp = (int)exp;
        app.btl_get_exp_bonus = (int)exp_bonus;
        app.btl_get_gold = (int)gold;
        app.btl_get_gold_bonus = (int)gold_bonus;
        app.btl_get_skill_point = (short)skill_pt;
        // Counts how many times exp divided by 2·10^n is nonzero, up to 4. The count sets
        // loop_exp_point to 8(d-1)d+6; for example, exp 150 gives d=1 and 6, exp 5000 gives d=3
        // and 54, and exp 0 gives 6.
        digit = 0;
        div = 10;
        while (digit < 4)
        {
            if (exp / (long)(div * 2) == (long)0)
                break;
            digit++;
            div *= 10;
        }
        app.loop_exp_point = (short)(8 * (digit - 1) * digit + 6);
        int i = 0;
        for (; i < 6; i++)
        {
            // Checks each of the 6 party list entries; -1 marks an empty one. When sint_get2 is
            // positive, a negative stored value at 746+chr*2 is raised to 0.
            chr_no = app.scr_hensu[269 + i];
            if (chr_no != -1)
            {
                if (this.sint_get2(app, app.scr_hensu, 394 + chr_no, 1115 + chr_no) > 0)
                {
                    if (this.sint_get(app, app.scr_hensu, 746 + chr_no * 2) < 0)
                        this.sint_set(app, app.scr_hensu, 746 + chr_no * 2, 0);
                }
            }
        }
        i = 0;
        // Dropped items with a negative id are skipped. The rest are added only while fewer than
        // 99 are held.
        for (; i < (int)app.get_item_cnt; i++)
        {
            if ((int)app.getItem[i] >= 0)
            {
                if (this.get_have_item_num(app, (int)app.getItem[i], 0) < 99)
                    this.item_chk(app, (int)app.getItem[i], 1);
            }
        }
        // Base gold and bonus gold are added separately, using the already capped values.
        this.hen_gold_add(app, app.btl_get_gold);
        this.hen_gold_add(app, app.btl_get_gold_bonus);
        app.genCnt = 0;
        app.result_phase = 0;
        app.btl_result_flg = true;
        app.btlaniTime2 = 0;
        app.result_skill_get_time = 0;
        // sys_save[52] goes up once for every result screen started.
        app.sys_save[52]++;
        // A positive rank_get_agp2_tbl entry adds that amount to kakin_hensu[0] and saves it. Item
        // 270 (amount 1) or 271 is then appended to getItem after the item-granting loop, so it is
        // listed but not passed to item_chk here.
        if ((int)this.rank_get_agp2_tbl[(int)app.btl_rank_pt] > 0)
        {
            this.sint_add(app, app.kakin_hensu, 0, (int)this.rank_get_agp2_tbl[(int)app.btl_rank_pt]);
            this.data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
            if ((int)this.rank_get_agp2_tbl[(int)app.btl_rank_pt] == 1)
            {
                app.getItem[app.get_item_cnt++] = 270;
            }
            else
            {
                app.getItem[app.get_item_cnt++] = 271;
            }
        }
    }

    /// <summary>
    /// Sets btl_rank_pt. A short-cut count of 16 or more forces rank 1, and a scr_hensu[317] of 60
    /// gives rank 3 or 2 by turn count. Otherwise points are added onto the existing btl_rank_pt,
    /// and the total is turned into a rank by counting the thresholds it passes in rank_pt_tbl.
    /// </summary>
    private void btl_rank_chk(gameSystem.GameLib app)
    {
        if ((int)app.btl_short_cut_num >= 16)
        {
            app.btl_rank_pt = 1;
        }
        else if ((int)app.scr_hensu[317] == 60)
        {
            if ((int)app.btl_all_trun < 3)
                app.btl_rank_pt = 3;
            else
                app.btl_rank_pt = 2;
        }
        else
        {
            if (!app.btl_esc_flg)
            {
                // Without btl_esc_flg the score gains 4. It loses a fifth of how far the average
                // party level exceeds the strongest enemy; for example, average 40 against enemy
                // 28 loses 2.
                app.btl_rank_pt += (sbyte)(4);
                if ((int)app.btl_emy_max_lv < (int)app.btl_chr_lv_ave)
                    app.btl_rank_pt -= (sbyte)(((int)app.btl_chr_lv_ave - (int)app.btl_emy_max_lv) / 5);
            }
            else
            {
                // With btl_esc_flg the level penalty applies only when the strongest enemy is
                // level 60 or below. A big enemy with emy_heni_flg adds 3.
                if ((int)app.btl_emy_max_lv <= 60 && (int)app.btl_emy_max_lv < (int)app.btl_chr_lv_ave)
                    app.btl_rank_pt -= (sbyte)(((int)app.btl_chr_lv_ave - (int)app.btl_emy_max_lv) / 5);
                if (app.big_emy_flg && app.emy_heni_flg)
                    app.btl_rank_pt += (sbyte)(3);
                else if ((int)app.scr_hensu[317] < 145 || (int)app.scr_hensu[317] > 150)
                {
                    // Outside the scr_hensu[317] range 145 to 150, the score loses 5 with exactly
                    // one enemy and 3 with exactly two.
                    if ((int)app.btl_chr_max - (int)app.btl_ply_max == 1)
                        app.btl_rank_pt -= (sbyte)(5);
                    else if ((int)app.btl_chr_max - (int)app.btl_ply_max == 2)
                        app.btl_rank_pt -= (sbyte)(3);
                }
            }
            if (app.non_dam_flg)
                app.btl_rank_pt += (sbyte)(4);
            if (!app.btl_esc_flg)
            {
                // A fast win scores the unused turns under 12·players+3, but only if the enemy is
                // within 10 levels below the party average or stronger; for example, 3 players
                // finishing in 30 turns gain 39-30=9.
                if ((int)app.btl_all_trun < 12 * (int)app.btl_ply_max + 3 && (int)app.btl_chr_lv_ave - 10 < (int)app.btl_emy_max_lv)
                    app.btl_rank_pt += (sbyte)(12 * (int)app.btl_ply_max + 3 - (int)app.btl_all_trun);
            }
            else
            {
                // With btl_esc_flg, each turn under 6 adds one point.
                if ((int)app.btl_all_trun < 6)
                {
                    app.btl_rank_pt += (sbyte)(6 - (int)app.btl_all_trun);
                }
            }
            if (app.non_ep_use_flg)
                app.btl_rank_pt += (sbyte)(3);
            // Half of the top overkill count is added, plus each item use and each special skill
            // use.
            app.btl_rank_pt += (sbyte)((int)app.btl_over_kill_max / 2);
            app.btl_rank_pt += (sbyte)(app.btl_item_use_cnt);
            app.btl_rank_pt += (sbyte)(app.sp_skill_use_cnt);
            int i = 0;
            // i ends at the first damage threshold not yet reached, or at rank_dam_tbl.Length when
            // every threshold is passed. rank_dam_pt is therefore indexed up to that length.
            for (; i < this.rank_dam_tbl.Length; i++)
            {
                if ((int)app.btl_damage_max < this.rank_dam_tbl[i])
                {
                    break;
                }
            }
            app.btl_rank_pt += (sbyte)(this.rank_dam_pt[i]);
            i = 0;
            // The final rank is the count of leading thresholds in rank_pt_tbl that the score
            // meets or exceeds.
            for (; i < this.rank_pt_tbl.Length; i++)
            {
                if ((int)app.btl_rank_pt < (int)this.rank_pt_tbl[i])
                {
                    break;
                }
            }
            app.btl_rank_pt = (sbyte)(i);
        }
        // Masking with 255 turns a negative rank into 128 to 255, which fails the range check in
        // btl_rank_achivement_chk.
        this.btl_rank_achivement_chk(app, (int)app.btl_rank_pt & 255);
    }

    /// <summary>
    /// Keeps one bit per rank in scr_hensu[225]. Only the first time a rank is earned is its bit
    /// set and, for ranks 3 and 4, trophy 7 or 8 requested.
    /// </summary>
    private void btl_rank_achivement_chk(gameSystem.GameLib app, int rank)
    {
        if (rank >= 0 && rank < this.rank_img_tbl.Length && ((int)app.scr_hensu[225] & 1 << rank) == 0)
        {
            int[] trophy_tbl = new int[] { -1, -1, -1, 7, 8 };
            app.scr_hensu[225] = (short)((int)app.scr_hensu[225] | 1 << rank);
            int trophy = trophy_tbl[rank];
            if (trophy != -1)
            {
                this.scr_trophy_set(app, 0, trophy);
            }
        }
    }

    /// <summary>
    /// Clears event locks, blink counters and queue position state before the result phase, so no
    /// battle-event setting leaks into it.
    /// </summary>
    private void btl_eve_work_init(gameSystem.GameLib app)
    {
        app.btl_last_flg = 0;
        app.btl_tut_flg = 0;
        app.scr_btl_sakusen_lock = 0;
        app.unipar_tenmetu_cnt = 0;
        app.unipar_tenmetu_flg = 0;
        app.gpst_disp_flg = 0;
        this.btl_que_chr_pos_ini_init(app);
        app.efe_tame_lock = 0;
        app.que_irekae_lock = 0;
    }

    /// <summary>
    /// An index of -1 means no wait condition is queued. All 4 condition slots and all 12 per-entry
    /// ring icon and skill selections are cleared, so btl_wait_jyoken_chk has nothing left to
    /// match.
    /// </summary>
    private void btl_wait_jyoken_reset(gameSystem.GameLib app)
    {
        app.scr_btl_wait_idx = -1;
        int i = 0;
        for (; i < 4; i++)
        {
            app.scr_btl_wait[i] = 0;
            app.scr_btl_wait_chr[i] = 0;
            app.scr_btl_wait_dat[i] = 0;
            app.scr_btl_wait_label[i] = -1;
        }
        app.btl_act_ring_ico = 0;
        app.btl_skl_use_select = -1;
        app.btl_chr_no_death = 0;
        app.btl_chr_one_death = 0;
        app.btl_end_chr = -1;
        app.btl_eve_target = -1;
        app.btl_menu_sel_chr = 0;
        app.btl_toki_end_ok = 0;
        app.btl_skl_exe_sel = 0;
        i = 0;
        for (; i < 12; i++)
        {
            app.toki_btl_act_ring_ico[i] = 0;
            app.toki_btl_skl_use_select[i] = -1;
        }
    }

    /// <summary>
    /// Returns 1 when the queued conditions hold for trigger code trg. Unlabeled entries combine as
    /// AND, since any failing entry sets ret to 0. An entry with a positive label closes a group: a
    /// passing group stops the scan with that label, and a failing one resets ret to 1 for the next
    /// group, so labeled groups act as alternatives.
    /// </summary>
    private int btl_wait_jyoken_chk(gameSystem.GameLib app, int trg)
    {
        int k, hp, hp_max;
        int limit = 0;
        int ret = 0;
        if (app.scr_btl_wait_idx >= 0)
        {
            ret = 1;
            int idx;
            int death_chr = -1;
            int chr, dat;
            int label = -1;
            for (idx = 0; idx <= app.scr_btl_wait_idx; idx++)
            {
                chr = (int)app.scr_btl_wait_chr[idx];
                dat = (int)app.scr_btl_wait_dat[idx];
                label = (int)app.scr_btl_wait_label[idx];
                // Hit points are read for chr before the switch, so every queued entry needs a
                // valid character index, even for cases that ignore it.
                hp = app.btl_chr_hp[chr];
                hp_max = app.btl_chr_hp_max[chr];
                switch ((int)app.scr_btl_wait[idx])
                {
                    case 1:
                        if (trg != 0)
                            ret = 0;
                        break;
                    case 2:
                        // The entry matches when trg matches, chr is the head of the action queue,
                        // and its turn count equals dat. Case 13 also requires bit 4 of chr's flag
                        // to be clear.
                        if (trg != 1 || chr != (int)app.btl_act_que_tbl[0] || (int)app.btl_chr_turn[chr] != dat)
                            ret = 0;
                        break;
                    case 3:
                        if (trg != 2 || chr != (int)app.btl_act_que_tbl[0] || (int)app.btl_chr_turn[chr] != dat)
                            ret = 0;
                        break;
                    case 13:
                        if (trg != 2 || chr != (int)app.btl_act_que_tbl[0] || (int)app.btl_chr_turn[chr] != dat || ((int)app.btl_chr_flg[chr] & 4) != 0)
                            ret = 0;
                        break;
                    case 4:
                    case 5:
                        // Case 5 treats dat as a percentage of max hp; for example, max 800 and
                        // dat 25 give a limit of 200. Case 4 uses dat as an absolute limit.
                        if ((int)app.scr_btl_wait[idx] == 5)
                            limit = hp_max * dat / 100;
                        else
                            limit = dat;
                        if (hp <= limit)
                        {
                            // Hitting 0 hp fails under trigger 3. Under trigger 2, while chr is
                            // acting, it is remembered as death_chr so that it can be revived to 1
                            // hp on success.
                            if (hp <= 0)
                            {
                                if (trg == 3)
                                    ret = 0;
                                else if (trg == 2 && chr == (int)app.btl_act_que_tbl[0])
                                    death_chr = chr;
                            }
                        }
                        else
                            ret = 0;
                        break;
                    case 6:
                        if (hp > 0 || trg != 3)
                            ret = 0;
                        break;
                    case 8:
                        // Case 8 needs trigger 3 with every enemy index, from btl_ply_max to
                        // btl_chr_max-1, at 0 hp. Case 9 checks the party range the same way.
                        if (trg == 3)
                        {
                            k = app.btl_ply_max;
                            for (; k < app.btl_chr_max; k++)
                            {
                                if (app.btl_chr_hp[k] > 0)
                                {
                                    ret = 0;
                                    break;
                                }
                            }
                        }
                        else
                            ret = 0;
                        break;
                    case 7:
                        // Case 7 is the counterpart for triggers other than 3: all enemies must be
                        // down, and under trigger 2 the acting chr is remembered as death_chr.
                        if (trg != 3)
                        {
                            k = app.btl_ply_max;
                            for (; k < app.btl_chr_max; k++)
                            {
                                if (app.btl_chr_hp[k] > 0)
                                {
                                    ret = 0;
                                    break;
                                }
                            }
                            if (ret != 0 && trg == 2 && chr == (int)app.btl_act_que_tbl[0])
                                death_chr = chr;
                        }
                        else
                            ret = 0;
                        break;
                    case 9:
                        if (trg == 3)
                        {
                            k = 0;
                            for (; k < (int)app.btl_ply_max; k++)
                            {
                                if (app.btl_chr_hp[k] > 0)
                                {
                                    ret = 0;
                                    break;
                                }
                            }
                        }
                        else
                            ret = 0;
                        break;
                    case 12:
                        if (trg != 6)
                            ret = 0;
                        break;
                    case 14:
                        if (trg != 7)
                            ret = 0;
                        break;
                    case 15:
                        if (trg == 8)
                        {
                            // Case 15 passes under trigger 8 only when all 12 ring icon entries
                            // are zero.
                            k = 0;
                            for (; k < 12; k++)
                            {
                                if (app.toki_btl_act_ring_ico[k] != 0)
                                    ret = 0;
                            }
                        }
                        else
                            ret = 0;
                        break;
                    case 16:
                        if (trg != 9)
                            ret = 0;
                        break;
                }
                // Only a positive label closes a group. The scan stops on the first passing group,
                // so label holds that group's label.
                if (label > 0)
                {
                    if (ret != 0)
                        break;
                    // The reset to 1 happens only when another entry follows. A failing last group
                    // leaves ret at 0.
                    if (idx + 1 <= app.scr_btl_wait_idx)
                        ret = 1;
                }
            }
            // On success the jump label is stored and the remembered character is set back to 1
            // hp. Then all conditions are cleared, so they fire only once.
            if (ret != 0)
            {
                app.btl_eve_jmp_label = label;
                app.btl_dth_chr = -1;
                if (death_chr != -1)
                {
                    app.btl_dth_chr = (short)death_chr;
                    app.btl_chr_hp[(int)app.btl_dth_chr] = 1;
                }
                this.btl_wait_jyoken_reset(app);
            }
        }
        return ret;
    }

    /// <summary>
    /// Values from 220 up give the count of filled party slots (stopping at the first negative one)
    /// plus num-220; for example, 2 members and num 221 give 3. Values from 210 give the party slot
    /// holding character num-210, or 0. Anything lower gives 0.
    /// </summary>
    private int btl_chr_idx_get(gameSystem.GameLib app, int num)
    {
        int ret = 0;
        if (num >= 220)
        {
            int cnt = 0;
            for (; cnt < 4; cnt++)
            {
                if (app.scr_hensu[269 + cnt] < 0)
                {
                    break;
                }
            }
            ret = cnt + (num - 220);
        }
        else if (num >= 210)
        {
            int chr_no = num - 210;
            for (int i = 0; i < 4; i++)
            {
                if (app.scr_hensu[269 + i] == chr_no)
                {
                    ret = i;
                    break;
                }
            }
            if (ret >= 4)
            {
                ret = 0;
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns 1 only for enemy indices whose monster number appears in non_jaaku_mon_tbl. Party
    /// indices always return 0.
    /// </summary>
    private int non_jaaku_mon_chk(gameSystem.GameLib app, int idx)
    {
        int i, len;
        int ret = 0;
        if (idx >= app.btl_ply_max)
        {
            len = non_jaaku_mon_tbl.Length;
            for (i = 0; i < len; i++)
            {
                if (non_jaaku_mon_tbl[i] == app.btl_emy_no[idx - app.btl_ply_max])
                {
                    ret = 1;
                    break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Requests effects only when auto battle is off and sys_save[22] is 1. effect_set_flg is held
    /// true only while the requests are made.
    /// </summary>
    private void skl_ran_efe_req(gameSystem.GameLib app, int wait, int tag, int atk_num, int max_atk_num)
    {
        if (!app.btl_auto_flg && app.sys_save[22] == 1)
        {
            int i, len;
            float size = 1f;
            int atk_chr = app.btl_act_que_tbl[0];
            app.effect_set_flg = true;
            this.efe_pos_set(app, tag, 0);
            len = this.ran_efe_draw_tbl.Length;
            i = 0;
            for (; i < len; i++)
            {
                // The row is found by matching its first column to skillIdxSta. Column
                // 1+(nor_atk_num-1)/2 picks the effect, so attack counts 1 to 2 use column 1 and 3
                // to 4 use column 2.
                if (this.ran_efe_draw_tbl[i][0] == app.skillIdxSta)
                {
                    // Skill indices from 80 to 95 keep size 1. Every other skill takes its size
                    // from the target.
                    if (app.skillIdxSta < 80 || app.skillIdxSta >= 96)
                        size = this.btl_efe_size_get(app, tag);
                    // Column 5 equal to 1 passes the shifted wait as it is. Otherwise the wait is
                    // converted to a negative value scaled by 100/30; for example, wait 12 with
                    // offset 0 becomes -40.
                    if (this.ran_efe_draw_tbl[i][5] == 1)
                        app.battle_efe_idx = (short)effect_request(this.ran_efe_draw_tbl[i][1 + (app.nor_atk_num - 1) / 2], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait - this.ran_efe_draw_tbl[i][4], size, tag_pos_vec_get(app, atk_chr), tag_pos_vec_get(app, tag));
                    else
                        app.battle_efe_idx = (short)effect_request(this.ran_efe_draw_tbl[i][1 + (app.nor_atk_num - 1) / 2], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, (wait - this.ran_efe_draw_tbl[i][4]) * 100 / 30 * -1, size, tag_pos_vec_get(app, atk_chr), tag_pos_vec_get(app, tag));
                    break;
                }
            }
            // On the final hit the finishing effect from ran_end_efe_draw_tbl is requested too.
            // Its offset is added to the wait rather than subtracted.
            if (max_atk_num - 1 == atk_num)
            {
                len = this.ran_end_efe_draw_tbl.Length;
                i = 0;
                for (; i < len; i++)
                {
                    if (this.ran_end_efe_draw_tbl[i][0] == app.skillIdxSta)
                    {
                        if (this.ran_end_efe_draw_tbl[i][3] == 1)
                            app.battle_efe_idx = (short)effect_request(this.ran_end_efe_draw_tbl[i][1], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait + this.ran_end_efe_draw_tbl[i][2], this.btl_efe_size_get(app, tag), tag_pos_vec_get(app, atk_chr), tag_pos_vec_get(app, tag));
                        else
                            app.battle_efe_idx = (short)effect_request(this.ran_end_efe_draw_tbl[i][1], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, (wait + this.ran_end_efe_draw_tbl[i][2]) * 100 / 30 * -1, this.btl_efe_size_get(app, tag), tag_pos_vec_get(app, atk_chr), tag_pos_vec_get(app, tag));
                        break;
                    }
                }
            }
            app.effect_set_flg = false;
        }
    }

    /// <summary>
    /// Finds the row whose first element is skl_idx and returns element 1+wait_idx plus
    /// shared_data.wait_ofs. A missing row, or an index past the row's end, returns 0.
    /// </summary>
    private int skill_draw_dam_wait_get(gameSystem.GameLib app, int skl_idx, int wait_idx, int max)
    {
        int i, len;
        len = this.ran_dam_draw_wait.Length;
        for (i = 0; i < len; i++)
        {
            if ((int)this.ran_dam_draw_wait[i][0] == skl_idx)
            {
                if (this.ran_dam_draw_wait[i].Length <= 1 + wait_idx)
                    return 0;
                return (int)this.ran_dam_draw_wait[i][1 + wait_idx] + this.shared_data.wait_ofs;
            }
        }
        return 0;
    }

    private int non_death_chk(gameSystem.GameLib app, int idx)
    {
        int ret = 0;
        return ret;
    }

    /// <summary>
    /// Splits one damage value across max hits and queues each hit with a wait 1 higher than the
    /// last. Mode 0 halves every hit, and other modes divide by max, with a floor of 1 unless the
    /// base is 0; for example, base 100 with 3 hits gives 50 each in mode 0 and 33 each otherwise.
    /// </summary>
    private void plu_hit_dam_set(gameSystem.GameLib app, int idx, int dam, int wait, int max, int mode, int use_idx, int flg)
    {
        int i;
        int base_dam = dam;
        if (flg != 99)
            app.all_damage_point = 0;
        i = 0;
        for (; i < max; i++)
        {
            // flg 99 skips every hit. The loop still runs to max, so i ends at max for the wait
            // stored afterwards.
            if (flg == 99)
                continue;
            dam = base_dam;
            if (base_dam != 0)
            {
                if (mode == 0)
                    dam >>= 1;
                else
                    dam = dam / max;
                if (dam <= 0)
                    dam = 1;
            }
            // A target whose btl_chr_def is -1 has a 50% chance to take 0 from each hit, unless
            // flg is 6.
            if ((int)app.btl_chr_def[idx] == -1 && flg != 6)
            {
                if (this.srnd(app) % 100 < (int)50)
                {
                    dam = 0;
                }
            }
            // The value returned by dam_draw_req_sub is negated before it is added to the total
            // and to the target's kept damage.
            dam = this.dam_draw_req_sub(app, idx, dam, wait + i, flg);
            app.all_damage_point += dam * -1;
            if (this.non_death_chk(app, idx) == 0)
            {
                // Once the kept damage reaches the target's hp, each further damaging hit counts
                // as overkill. Every nonzero hit also adds to the combo count.
                app.dam_keep_tbl[idx] += dam * -1;
                if (dam != 0)
                {
                    if ((int)app.btl_chr_hp[idx] <= (int)app.dam_keep_tbl[idx])
                        app.over_kill_num[(int)(idx)]++;
                    this.skl_combo_num_add(app, use_idx);
                }
            }
            // The damage display position cycles through 0 to 6.
            app.dam_draw_position++;
            if ((int)app.dam_draw_position >= 7)
                app.dam_draw_position = 0;
        }
        // Shift binds more loosely than minus, so this is wait+2(i-1); for example, wait 10 and 3
        // hits give 14. flg 99 stores it as the sound wait instead.
        if (flg != 99)
            app.keep_atk_wait = (sbyte)(wait + (i - 1 << 1));
        else
            app.keep_snd_wait = (sbyte)(wait + (i - 1 << 1));
    }

    private void chr_non_draw_req(gameSystem.GameLib app, int skl_no, int chr_no)
    {
    }

    private void dam_sound_req(gameSystem.GameLib app, int skl_idx, int num, int wait)
    {
    }

    private void one_btl_mon_name_get(gameSystem.GameLib app, int tbl_idx, StringBuilder name)
    {
        // Appends the name from the Japanese or English table, depending on the language flag.
        if (gameSystem.japan)
            name.Append(gameSystem.monster_name_tbl[tbl_idx]);
        else
            name.Append(gameSystem.e_monster_name_tbl[tbl_idx]);
    }

    /// <summary>
    /// Names are packed into btl_mon_name in group order and empty (-1) entries are skipped, so
    /// index cnt does not always match the group slot.
    /// </summary>
    private void btl_mon_name_get(gameSystem.GameLib app, int tbl_idx)
    {
        int i, mon_no, cnt;
        StringBuilder name = new StringBuilder();
        cnt = 0;
        for (i = 0; i < 6; i++)
        {
            mon_no = (int)app.now_monster_group_tbl[i];
            if (mon_no >= 0)
            {
                name.Length = 0;
                this.one_btl_mon_name_get(app, mon_no, name);
                app.btl_mon_name[cnt] = name.ToString();
                cnt++;
            }
        }
    }

    /// <summary>
    /// Copies max skill ids for one enemy. Ids beyond the current language's skill name table are
    /// replaced with 120.
    /// </summary>
    private void monster_skill_tbl_set(gameSystem.GameLib app, int chr_idx, int tbl_idx, int max)
    {
        int i, skl_max;
        if (gameSystem.japan)
            skl_max = gameSystem.skill_name_tbl.Length;
        else
            skl_max = gameSystem.e_skill_name_tbl.Length;
        for (i = 0; i < max; i++)
        {
            app.btl_emy_skill[chr_idx][i] = this.monster_skill_tbl[tbl_idx][i];
            if ((int)app.btl_emy_skill[chr_idx][i] >= skl_max)
                app.btl_emy_skill[chr_idx][i] = 120;
        }
    }

    /// <summary>
    /// Fills now_monster_group_tbl for an encounter, with -1 marking empty slots. Group indices
    /// below 60 build a random group from table columns; higher indices copy the table row
    /// unchanged.
    /// </summary>
    private void now_monster_set(gameSystem.GameLib app, int tbl_idx)
    {
        int cnt, num, rnd, k, ofs, lim_cnt, tries, lim_mon;
        sbyte kind_cnt = 0;
        sbyte box_rate = 40;
        if ((int)app.scr_hensu[20] < 90)
            box_rate = 0;
        cnt = 0;
        for (; cnt < 6; cnt++)
            app.mst_no_keep_tbl[cnt] = 0;
        cnt = 0;
        for (; cnt < 6; cnt++)
        {
            app.now_monster_group_tbl[cnt] = -1;
            app.mon_set_area_tbl[cnt] = -1;
        }
        ofs = 0;
        if (tbl_idx < 60)
        {
            // The monster count is drawn uniformly between column 4 and column 5 inclusive.
            if (this.monster_group_tbl[tbl_idx][5] == this.monster_group_tbl[tbl_idx][4])
                num = (int)this.monster_group_tbl[tbl_idx][5];
            else
                num = this.srnd(app) % ((int)this.monster_group_tbl[tbl_idx][5] - (int)this.monster_group_tbl[tbl_idx][4] + 1) + (int)this.monster_group_tbl[tbl_idx][4];
            lim_mon = (int)this.monster_group_tbl[tbl_idx][6];
            tries = 0;
            lim_cnt = 0;
            for (cnt = 0; cnt < num; )
            {
                // Rolls pick column 0 at 40%, column 1 at 26%, column 2 at 24% and column 3 at
                // 10%. A -1 pick leaves cnt unchanged, so that slot is rolled again.
                rnd = this.srnd(app) % 100;
                if (rnd < 40)
                    app.now_monster_group_tbl[cnt + ofs] = this.monster_group_tbl[tbl_idx][0];
                else if (rnd < 66)
                    app.now_monster_group_tbl[cnt + ofs] = this.monster_group_tbl[tbl_idx][1];
                else if (rnd < 90)
                    app.now_monster_group_tbl[cnt + ofs] = this.monster_group_tbl[tbl_idx][2];
                else
                    app.now_monster_group_tbl[cnt + ofs] = this.monster_group_tbl[tbl_idx][3];
                if ((int)app.now_monster_group_tbl[cnt + ofs] != -1)
                {
                    // Column 6 names a limited monster and column 7 its maximum count. Picks
                    // beyond that count are rolled again without advancing cnt.
                    if (lim_mon != -1 && (int)this.monster_group_tbl[tbl_idx][7] != -1 && lim_mon == (int)app.now_monster_group_tbl[cnt + ofs])
                    {
                        if (lim_cnt < (int)this.monster_group_tbl[tbl_idx][7])
                        {
                            k = 0;
                            for (; k < 6; k++)
                            {
                                if ((int)app.mst_no_keep_tbl[k] == (int)app.now_monster_group_tbl[cnt + ofs])
                                {
                                    break;
                                }
                            }
                            // mst_no_keep_tbl collects distinct monster numbers, and kind_cnt
                            // counts them.
                            if (k == 6)
                            {
                                app.mst_no_keep_tbl[kind_cnt++] = (short)(app.now_monster_group_tbl[cnt + ofs]);
                            }
                            lim_cnt++;
                            cnt++;
                        }
                    }
                    else
                    {
                        k = 0;
                        for (; k < 6; k++)
                        {
                            if ((int)app.mst_no_keep_tbl[k] == (int)app.now_monster_group_tbl[cnt + ofs])
                            {
                                break;
                            }
                        }
                        if (k == 6)
                        {
                            app.mst_no_keep_tbl[kind_cnt++] = (short)(app.now_monster_group_tbl[cnt + ofs]);
                        }
                        cnt++;
                    }
                }
                tries++;
                // After 200 rolls, slot 0 is set to monster 30, cnt is advanced and rolling stops.
                if (tries > 200)
                {
                    app.now_monster_group_tbl[0 + ofs] = 30;
                    cnt++;
                    break;
                }
            }
            // With 2 or 3 monsters and fewer than 4 kinds, a roll under box_rate appends a box
            // monster. A non-negative index from haichi_kibako_idx is offset by 138, plus 6 more a
            // quarter of the time.
            if (cnt < 4 && (int)kind_cnt < 4 && cnt > 1 && this.srnd(app) % 100 < (int)box_rate)
            {
                num = this.haichi_kibako_idx(app);
                if (num >= 0)
                {
                    num += 138;
                    if (this.srnd(app) % 100 < (int)25)
                        num += 6;
                    app.now_monster_group_tbl[cnt + ofs] = (short)num;
                    cnt++;
                    kind_cnt++;
                }
            }
        }
        else
        {
            int len = this.monster_group_tbl[tbl_idx].Length;
            for (cnt = 0; cnt < len; cnt++)
                app.now_monster_group_tbl[cnt + ofs] = this.monster_group_tbl[tbl_idx][cnt];
        }
    }
}
