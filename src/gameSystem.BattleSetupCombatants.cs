/*
 * Builds every combatant for one encounter, then readies the camera, effects and music.
 * pha_btl_ini2 makes a battle character for each party member from summed stat slots in scr_hensu.
 * It then places each monster group into an area, may turn the first group into an enlarged or
 * shrunken variant, and makes the monster characters with stats scaled by difficulty. It ends by
 * rolling for a preemptive strike or an ambush and setting gamPha to 77. pha_btl_ini3 picks the
 * camera sequence from flags that ini2 left on app, such as big_emy_flg, middle_emy_flg and
 * btl_short_cut_num. It also creates effect tags on a first try and requests the battle music.
 */
using System;
using UnityEngine;

public partial class gameSystem  {


/*****************************
*  <class pha groups>
******************************/ 
#region pha_leaf
void pha_btl_ini2( GameLib app )
{
	int		i,j,k,l,m,n,o,c,g,hit_late;

	int		priority,speed,lv;
	bool	target_flg = false; 
	int		chr_atk,atk_mgc,chr_def,mgc_def,chr_hit_val,drm_flg,taisei_now;
	int		gamen_x,gamen_y;

	
	narabi_chk(app);
	app.nor_atk_num = 1;
    // battle_flg stays false while party characters are built and brains are set, and becomes true
    // only once that is done.
    app.battle_flg = false;
    // i is the party slot and j is the character id stored for that slot. Each stat below sums
    // several scr_hensu blocks offset by that id.
    for( i = 0; i < 4; i++ ) {
        if (i == app.player_max) {
            break;
        }
        j = app.scr_hensu[269 + i];

        chr_atk = atk_mgc = app.scr_hensu[474 + j] + app.scr_hensu[562 + j]
                    + app.scr_hensu[936 + j] + app.scr_hensu[968 + j];
        chr_hit_val = drm_flg = app.scr_hensu[498 + j] + app.scr_hensu[586 + j] + app.scr_hensu[960 + j];
        chr_def = mgc_def = app.scr_hensu[490 + j] + app.scr_hensu[570 + j]
				+ app.scr_hensu[944 + j] + app.scr_hensu[976 + j] ;
		taisei_now = app.scr_hensu[506 + j] + app.scr_hensu[578 + j] + app.scr_hensu[952 + j] ;
		// Only the physical values are capped. atk_mgc, mgc_def, drm_flg and taisei_now stay
		// uncapped, so 12000 becomes 9999 for chr_def while mgc_def keeps 12000.
		if( chr_def > 9999 ) chr_def = 9999;
		if( chr_atk > 9999 ) chr_atk = 9999;
		if( chr_hit_val > 9999 ) chr_hit_val = 9999;

		// When the equipment check for 228 is nonzero, the hit sum is folded into attack, and both
		// hit and drm_flg become 1. For example, attack 500 and hit 80 become attack 580 and hit
		// 1. This and the weapon bonus below come after the caps, so the final values can exceed
		// 9999.
		if( chr_soubi_chk(app, i, 228 ) != 0 ) {
			chr_atk += drm_flg;
			drm_flg = 1;
			chr_hit_val = drm_flg;
		}

		if( app.scr_hensu[514+j] >= 50 ) chr_atk += get_equ_wep_atk(app,j,0);
		// The armor table row is the slot value minus 130, so a value of 135 reads amr_def_tbl[5].
		// Values below 130 add nothing.
		if( app.scr_hensu[522+j] >= 130 ) chr_def += amr_def_tbl[app.scr_hensu[522+j]-130];

        priority = chr_para_get(app, j, 8);
		speed = chr_para_get(app, j, 6 );
        lv = app.scr_hensu[418 + j] + app.scr_hensu[554 + j] + app.scr_hensu[730 + j];
        gamen_x = app.scr_hensu[410 + j];

        // Kind 0 marks a party member. The id is passed negated and offset, so character 0 becomes
        // -1 and character 2 becomes -3.
        btl_chr_make(app, 0, priority, speed, lv, gamen_x,
           	 chr_atk, atk_mgc, chr_def, mgc_def, chr_hit_val,drm_flg, taisei_now, -(1+j),
           	 btl_ptn_start[j],app.scr_hensu[864+j],1,i,app.scr_hensu[738+j],0 );
        
        jskill_chk(app,i );
		// Each formation type from 2 to 8 adds its own set of parameter changes to this slot. Any
		// other type adds none.
		if( app.btl_jinkei_type == 2 ) {
			para_chg_dat_set(app, i ,10,0,0,5,5 ,11,100,1 );
			para_chg_dat_set(app, i ,10,6,2,5,5 ,KEY_DIR_1,100,1 );
		} else if( app.btl_jinkei_type == 3 ) {
			para_chg_dat_set(app, i ,10,0,1,5,5 ,KEY_DIR_0,100,1 );
			para_chg_dat_set(app, i ,10,6,3,5,5 ,14,100,1 );
		} else if( app.btl_jinkei_type == 4 ) {
			para_chg_dat_set(app, i ,KEY_DIR_8,0,1,5,5 ,KEY_DIR_0,100,1 );
		} else if( app.btl_jinkei_type == 5 ) {
			para_chg_dat_set(app, i ,KEY_DIR_8,0,2,5,5 ,KEY_DIR_1,100,1 );
		} else if( app.btl_jinkei_type == 6 ) {
			para_chg_dat_set(app, i ,KEY_DIR_8,0,0,5,5 ,11,100,1 );
		} else if( app.btl_jinkei_type == 7 ) {
			para_chg_dat_set(app, i ,10,0,0,5,5 ,11,100,1 );
			para_chg_dat_set(app, i ,10,6,3,5,5 ,14,100,1 );
		} else if( app.btl_jinkei_type == 8 ) {
			para_chg_dat_set(app, i ,10,0,0,3,3 ,11,100,1 );
			para_chg_dat_set(app, i ,10,6,1,3,3 ,KEY_DIR_0,100,1 );
			para_chg_dat_set(app, i ,10,KEY_DIR_0,2,3,3 ,KEY_DIR_1,100,1 );
			para_chg_dat_set(app, i ,10,KEY_DIR_6,3,3,3 ,14,100,1 );
		
		}
        // Party scale is 0.7 on all three axes, written to both the live array and the kept copy.
        app.btl_chr_scale[i,0] = app.btl_chr_scale[i,1] = app.btl_chr_scale[i,2] = app.btl_chr_scale_kp[i,0] = app.btl_chr_scale_kp[i,1] = app.btl_chr_scale_kp[i,2] = 0.7f; 
		chr_trans_gauge_add(app, app.scr_hensu[269+i], 5 );
	}
	btl_brain_set(app);

	app.battle_flg = true;

	j = 0;
	// The encounter id in scr_hensu[317] replaces the zero assigned just before it, and it is used
	// below to choose groups, placement and overrides.
	j = app.scr_hensu[317];

	k = 0;
	// now_monster_set runs only on a first try, so a retry keeps the previous group table, while
	// monster data and names are loaded every time.
	if( app.btl_retry_flg == 0 ) now_monster_set(app, j );
	monster_set(app, j );
	btl_mon_name_get(app, j);

	area_data_del(app,-1);
	j = 0; l = 0;
    // l counts occupied groups and also steps through monster_dat_tbl, so the data rows follow the
    // occupied groups in order. Types 4 and 6 raise wlong_emy_num, and l ends as the group count
    // passed to area_free_chk.
    app.wlong_emy_num = 0;
    for (i = 0; i < 6; i++) {
        if (app.now_monster_group_tbl[i] != -1) {
            if (app.monster_dat_tbl[l][1] == 4 || app.monster_dat_tbl[l][1] == 6)
            {
                app.wlong_emy_num++;
            }
            l++;
        }
    }

	c = g = 0;
	app.middle_emy_flg = false;
	app.big_emy_flg = app.emy_heni_flg = app.emy_taru_iwa_flg = false;

    // j is the row of the next monster to place. It advances only at the end of a placed group, so
    // a group skipped by continue leaves j where it was.
    for (i = 0; i < 6; i++) {
        if (app.now_monster_group_tbl[i] >= 0)
        {
            m = j;
            // Encounters below 60 place monsters at random on a first try or reuse stored areas on
            // a retry. Other encounters map group i straight to area 4 + i.
            if (app.scr_hensu[317] < 60) {
                if (app.btl_retry_flg == 0) {
                    if (area_free_chk(app, app.monster_dat_tbl[m][1], l) == 0) {
                        continue;
                    }

                    // Types 4, 6 and 2 take area 4 or 6 and need both that area and the one three
                    // above it free. Type 1 needs only the area itself to be free.
                    if (app.monster_dat_tbl[m][1] == 4 || app.monster_dat_tbl[m][1] == 6 || app.monster_dat_tbl[m][1] == 2) {
                        do{
                            k = 4 + (srnd(app) % 2) * 2;
                        } while (area_chr_chk(app, k, 1) != 0 || area_chr_chk(app, k + 3, 1) != 0);
                    } else if (app.monster_dat_tbl[m][1] == 1) {
                        do{
                            k = 4 + (srnd(app) % 2) * 2;
                        } while (area_chr_chk(app, k, 1) != 0);
                    } else if (j == 0) {
                        // The first monster of any other type takes area 4 or 6 without checking
                        // whether it is free.
                        k = 4 + (srnd(app) % 2) * 2;
                    } else {
                        // Other monsters draw from 4 to 9 but reject any k where (k-4)%3 is 1, so
                        // areas 5 and 8 are excluded and only 4, 6, 7 and 9 remain.
                        do{
                            k = 4 + (srnd(app) % 6);
                        } while ((k - 4) % 3 == 1 || area_chr_chk(app, k, 1) != 0);
                    }
                } else {
                    // On a retry the area saved from the earlier try is reused. A negative saved
                    // area skips the group.
                    if (app.mon_set_area_tbl[i] >= 0) k = app.mon_set_area_tbl[i];
                    else continue;
                }
            } else {
                k = 4 + i;
            }

            // Areas below 7 holding a type of 1 or more, or a monster with bit 0x1000 set, mark
            // the battle as having a middle-sized enemy.
            if (k < 7) {
                if (app.monster_dat_tbl[m][1] >= 1 || (app.monster_dat_tbl[m][19] & 0x1000) != 0) {
                    app.middle_emy_flg = true;
                }
            }
            
            // g counts the placed groups, and a single placed group gets the special areas in the
            // creation loop.
            g++;
            app.big_emy_flg = app.big_emy_flg2 = false;
            app.mon_set_area_tbl[i] = (short)k;
            // Scale is size times 0.8 percent, so a size of 100 gives 0.8 and a size of 150 gives
            // 1.2.
            app.btl_chr_scale[m + app.btl_ply_max, 0] = app.monster_dat_tbl[m][2] * 0.8f / 100f;
            app.btl_chr_scale[m + app.btl_ply_max, 1] = app.monster_dat_tbl[m][2] * 0.8f / 100f;
            app.btl_chr_scale[m + app.btl_ply_max, 2] = app.monster_dat_tbl[m][2] * 0.8f / 100f;

            area_emy_idx_set(app, k, m + app.btl_ply_max, app.monster_dat_tbl[m][1]);

            if (app.btl_retry_flg == 0) {
                app.kp_small_emy_flg[m] = false;
            }
            
			// The variant roll is made only for group 0, once, with btl_esc_flg set and at least
			// four players. Because bosM is 0 and dx and dy stay false, a first try succeeds when
			// srnd()%15 is 0. A retry succeeds when the kept big or small flag is set. Monsters
			// with bit 0x100 are excluded.
			if (!target_flg && app.btl_esc_flg && i == 0 && player_num_get(app) >= 4 ) {
                int bosM = 0;
                bool dx, dy;
                dx = dy = false;

                if ((app.monster_dat_tbl[m][19] & 0x100) != 0) bosM = -1;
                if (bosM != -1) {
                    if ((srnd(app) % 15 <= bosM && app.btl_retry_flg == 0) || (app.btl_retry_flg != 0 && (app.kp_big_emy_flg || app.kp_small_emy_flg[m]) || (dx || dy))) {
                        target_flg = true;
                        // The big variant is taken on a 70 percent roll when the monster was not
                        // small before, or whenever kp_big_emy_flg is set. The else branch makes
                        // the small variant.
                        if ((srnd(app) % 100 < 70 && app.kp_small_emy_flg[m] == false && !dy) || (app.kp_big_emy_flg || dx)) {
                            // The big variant subtracts 10 from btl_short_cut_num and scales up by
                            // type. For example, a type 1 monster at 0.8 becomes 1.6, and types 4
                            // and 6 grow only by 1.25 on the third axis.
                            app.btl_short_cut_num -= 10;
                            app.btl_chr_flg2[m + app.btl_ply_max] |= 0x400000;
                            if (app.monster_dat_tbl[m][1] == 1) {
                                app.btl_chr_scale[m + app.btl_ply_max, 0] *= 2;
                                app.btl_chr_scale[m + app.btl_ply_max, 1] *= 2;
                                app.btl_chr_scale[m + app.btl_ply_max, 2] *= 2;
                            } else if (app.monster_dat_tbl[m][1] == 4 || app.monster_dat_tbl[m][1] == 6) {
                                app.btl_chr_scale[m + app.btl_ply_max, 0] *= 2;
                                app.btl_chr_scale[m + app.btl_ply_max, 1] *= 2;
                                app.btl_chr_scale[m + app.btl_ply_max, 2] *= 1.25f;
                            } else if (app.monster_dat_tbl[m][1] == 2) {
                                app.btl_chr_scale[m + app.btl_ply_max, 0] *= 1.43f;
                                app.btl_chr_scale[m + app.btl_ply_max, 1] *= 1.43f;
                                app.btl_chr_scale[m + app.btl_ply_max, 2] *= 1.43f;
                            } else {
                                app.btl_chr_scale[m + app.btl_ply_max, 0] *= 3;
                                app.btl_chr_scale[m + app.btl_ply_max, 1] *= 3;
                                app.btl_chr_scale[m + app.btl_ply_max, 2] *= 3;
                            }

                            // Clearing groups 1 to 5 leaves this monster alone in the battle, so
                            // later iterations of this loop and the creation loop skip them.
                            for (int grp = 1; grp < 6; grp++) {
                                app.now_monster_group_tbl[grp] = -1;
                            }

                            l = 1;
                            app.big_emy_flg = true;
                            app.emy_heni_flg = true;
                            app.middle_emy_flg = false;

                        } else {
                            app.btl_chr_flg2[m + app.btl_ply_max] |= 0x1000000;
                            app.btl_chr_scale[m + app.btl_ply_max, 0] *= 0.75f;
                            app.btl_chr_scale[m + app.btl_ply_max, 1] *= 0.75f;
                            app.btl_chr_scale[m + app.btl_ply_max, 2] *= 0.75f;
                            // Setting kp_small_emy_flg lets a retry of this battle rebuild the
                            // same shrunken variant.
                            app.kp_small_emy_flg[m] = true;
                            app.emy_heni_flg = true;
                        }
                    }
                }
            }

            // The kept scale is copied after the variant scaling, so it stores the final size.
            app.btl_chr_scale_kp[m + app.btl_ply_max, 0] = app.btl_chr_scale[m + app.btl_ply_max, 0];
            app.btl_chr_scale_kp[m + app.btl_ply_max, 1] = app.btl_chr_scale[m + app.btl_ply_max, 1];
            app.btl_chr_scale_kp[m + app.btl_ply_max, 2] = app.btl_chr_scale[m + app.btl_ply_max, 2];

            // c keeps the highest btl_emy_lv among placed monsters, and j counts the placed
            // monsters.
            if (c < app.btl_emy_lv[j]) c = app.btl_emy_lv[j]; j++;
        }
    }

    app.takara_num = 0;
    app.cam_fuyuu_flg = false;

	// This adds party size minus placed monsters, so four players against three monsters adds 1.
	app.btl_short_cut_num += (short)( app.btl_ply_max - j );
	j = 0;
    for (i = 0; i < app.btl_ply_max; i++) {
        // This averages the same per-character value that was passed to btl_chr_make, using
        // integer division, so levels 10, 11 and 12 average to 11.
        j += app.scr_hensu[738 + app.scr_hensu[269 + i]];
    }
    app.btl_chr_lv_ave = (sbyte)(j / app.btl_ply_max);

    // The top enemy level is scaled by the difficulty rate in slv_late, so 20 at a rate of 150
    // gives 30.
    app.btl_emy_max_lv = (sbyte)(c * slv_late[app.scr_flg[140]] / 100);

    // When btl_esc_flg is set and bit 0 of this save slot is set, the gap between the party
    // average and the scaled enemy level is added. Otherwise the count resets to 0, which drops
    // the -10 and the group term above.
    if( app.btl_esc_flg && ( app.sys_save[KEY_DIR_SC_DN] & 1 )!= 0 ) {
		app.btl_short_cut_num += (short)( j / app.btl_ply_max - c * slv_late[app.scr_flg[140]] / 100 );
	} else {
		app.btl_short_cut_num = 0;
	}
	
	app.fast_emy_num = 0;
    for (i = 0; i < 6; i++) {
        if (app.now_monster_group_tbl[i] >= 0 && app.mon_set_area_tbl[i] >= 0) {
            // m counts the battle characters beyond the party. Each btl_chr_make moves it to the
            // next data row, and the code after the call treats btl_chr_max - 1 as the character
            // just made.
            m = app.btl_chr_max - app.btl_ply_max;
            gamen_x = app.monster_dat_tbl[m][4];
            gamen_y = app.monster_dat_tbl[m][5];
            lv = app.monster_dat_tbl[m][10];

            k = app.mon_set_area_tbl[i];

            // With a single placed group the stored area is replaced with 10, with 17 for types 7,
            // 4 and 6, or with 24 for type 2. An unshrunk type 2 marks the battle as a big-enemy
            // battle.
            if (g <= 1) {
                k = 10;
                if (app.monster_dat_tbl[m][1] == 7 || app.monster_dat_tbl[m][1] == 4 || app.monster_dat_tbl[m][1] == 6) {
                    k = 17;
                } else if (app.monster_dat_tbl[m][1] == 2) {
                    k = 24;
                    if ((app.btl_chr_flg2[m + app.btl_ply_max] & 0x1000000) == 0) {
                        app.big_emy_flg = app.big_emy_flg2 = true;
                        app.middle_emy_flg = false;
                    }
                }
            }

            // Group ids below 30 scale the base x and y by 100, and bit 0x1 scales them by a
            // further 10, so 5 becomes 500 and then 5000.
            if (app.now_monster_group_tbl[i] < 30) {
                gamen_x *= 100; gamen_y *= 100;
            }

            if ((app.monster_dat_tbl[m][19] & 0x1) != 0) {
                gamen_x *= 10; gamen_y *= 10;
            }
            
            // Each multiplier is a percentage that starts at 100 and is scaled by the difficulty
            // tables for scr_flg[140]. The two lines multiplying by 100/100 leave o and n
            // unchanged.
            o = n = l = j = hit_late = 100;

            // c is reused here as the type passed to btl_chr_make. The big variant forces it to 7.
            c = app.monster_dat_tbl[m][1];

            hit_late = (hit_late * game_lv_late[app.scr_flg[140]]) / 100;
            l = (l * game_lv_spd_late[app.scr_flg[140]]) / 100;
            j = (j * game_lv_late[app.scr_flg[140]]) / 100;
            n = (n * game_lv_def_late[app.scr_flg[140]]) / 100;
            o = (o * game_lv_def_late[app.scr_flg[140]]) / 100;

            o = (o * 100) / 100;
            n = (n * 100) / 100;

            // The variant flags replace the difficulty multipliers. Big uses hit 150, level 75 (or
            // 100 when column 7 is -1), attack 800, n 135, o 200 and type 7. Small changes only n
            // to 75 and l to 150.
            if( ( app.btl_chr_flg2[m+app.btl_ply_max] & 0x1400000 ) != 0 ) {
                if ((app.btl_chr_flg2[m + app.btl_ply_max] & 0x400000) != 0) {
                    hit_late = 150; l = 75;
                    if (app.monster_dat_tbl[m][7] == -1) l = 100;
                    j = 800;
                    n = 135; o = 200;
                    c = 7;
                } else {
                    n = 75; l = 150;
                }
            }

            // With flag 142 set, each percentage gains scr_hensu[19]*8, so a value of 3 adds 24
            // percent.
            if( app.scr_flg[142] != 0 )
			{
				hit_late += app.scr_hensu[19] * 8;
				l += app.scr_hensu[19] * 8;
				j += app.scr_hensu[19] * 8;
				n += app.scr_hensu[19] * 8;
				o += app.scr_hensu[19] * 8;
			}

            if (app.monster_dat_tbl[m][7] == -1) {
                n = 100;
            } else {
                // Matching this encounter id resets four multipliers to 100, and a zero x becomes
                // 9999999.
                if (app.scr_hensu[317] == 999 || app.scr_hensu[317] == 999 || app.scr_hensu[317] == 999 || app.scr_hensu[317] == 999) {
                             n = j = l = hit_late = j = 100;
                    if (gamen_x == 0) gamen_x = 9999999;
                }
            }

            // For encounter 62 with flag 29 set, the multipliers are replaced with very large
            // values.
            if (app.scr_flg[29] != 0 && app.scr_hensu[317] == 62) {
                hit_late = 1000000;
                l = 1000000;
                j = 2000000;
                n = 10000;
                o = 100000;
            }

            // This repeats the column 7 check after the overrides above, so a -1 in column 7
            // always leaves n at 100.
            if (app.monster_dat_tbl[m][7] == -1) n = 100;

            // Every value is scaled with integer division. For example, x 5000 at j 120 gives
            // 6000, and column 9 at 50 with hit_late 150 gives 75 and then 67 after the *90/100
            // step.
            btl_chr_make(app, 1, gamen_x * j / 100, gamen_x * j / 100, gamen_y * hit_late / 100, gamen_y * hit_late / 100,
            app.monster_dat_tbl[m][6] * o / 100, app.monster_dat_tbl[m][6] * o / 100, app.monster_dat_tbl[m][7] * n / 100, 0, app.monster_dat_tbl[m][8] * hit_late / 100, app.monster_dat_tbl[m][9] * hit_late / 100 * 90 / 100,
                                lv * l / 100, app.monster_dat_tbl[m][0], 0, 0, c, k, 0, app.monster_dat_tbl[m][19]);

            // A big variant of type 1 gets a fixed width of 150, and type 2 gets width 225 and
            // height 300.
            if ((app.btl_chr_flg2[app.btl_chr_max - 1] & 0x400000) != 0) {
                if (app.monster_dat_tbl[m][1] == 1) app.btl_chr_width[app.btl_chr_max - 1] = 150;
                else if (app.monster_dat_tbl[m][1] == 2) { app.btl_chr_width[app.btl_chr_max - 1] = 225; app.btl_chr_height[app.btl_chr_max - 1] = 300; }
            }

            area_emy_idx_set(app, k, app.btl_chr_max - 1, app.monster_dat_tbl[m][1]);
            app.btl_emy_no[m] = (short)app.now_monster_group_tbl[i];
            // A nonzero column 18 selects skill row column18 - 1, so 1 selects row 0.
            c = app.monster_dat_tbl[m][18] - 1;
            if (app.monster_dat_tbl[m][18] != 0) {
                monster_skill_tbl_set(app, m, c, 5);
            }

            // Monsters with bit 0x100 have their width cut to a third. Ids below 144 get an item
            // from get_kibako_item_set, while the rest load model 18 into object slot KEY_DIR_1.
            if ((app.monster_dat_tbl[m][19] & 0x100) != 0) {
                app.btl_chr_width[app.btl_chr_max - 1] = (short)(app.btl_chr_width[app.btl_chr_max - 1] / 3);

                if (app.btl_emy_no[m] < (12*12)) {
                    get_kibako_item_set(app, m);
                }
                else {
                    btl_mon_fbx_road(app, 18, app.btl_chr_col_no[app.btl_chr_max - 1], 5, -2);
                    // The model is positioned and rotated from the row for the area minus 4, then
                    // tinted with the ambient color of the kept battle field.
                    M_postTranslate2(KEY_DIR_1, emy_pos_get(app, app.btl_chr_max - 1, app.btl_chr_area[app.btl_chr_max - 1] - 4, 0),
                                                emy_pos_get(app, app.btl_chr_max - 1, app.btl_chr_area[app.btl_chr_max - 1] - 4, 1),
                                                emy_pos_get(app, app.btl_chr_max - 1, app.btl_chr_area[app.btl_chr_max - 1] - 4, 2));
                    M_postRotate2(KEY_DIR_1, btl_mon_pos_dat[app.btl_chr_area[app.btl_chr_max - 1] - 4, 3],
                                             btl_mon_pos_dat[app.btl_chr_area[app.btl_chr_max - 1] - 4, 4],
                                             btl_mon_pos_dat[app.btl_chr_area[app.btl_chr_max - 1] - 4, 5]);
                    g3d_col_set(KEY_DIR_1,new Color(btl_amb_light_col_tbl[app.keep_btl_field][0],
                                                    btl_amb_light_col_tbl[app.keep_btl_field][1],
                                                    btl_amb_light_col_tbl[app.keep_btl_field][2],
                                                    btl_amb_light_col_tbl[app.keep_btl_field][3]));
                    
                    if( GSYS.cobj_data_obj[KEY_DIR_1] != null ) {
                        GSYS.cobj_data_obj[KEY_DIR_1].animation.playAutomatically = false;
                        GSYS.cobj_data_obj[KEY_DIR_1].animation.Stop( anime_name_tbl[0] );
						// Nine animation layers are assigned before emy_anime_name_tbl[1] is
						// played, after autoplay is turned off and anime_name_tbl[0] is stopped.
						for( j = 0; j < 9; j++ ) {
							GSYS.cobj_data_obj[KEY_DIR_1].animation[emy_anime_name_tbl[j]].layer = (int)emy_anime_layer_tbl[j];
						}
                        GSYS.cobj_data_obj[KEY_DIR_1].animation.Play( emy_anime_name_tbl[1] );
                    }

                }
                // The monster's agility is moved into takara_spd and zeroed on the character, and
                // takara_num counts these monsters.
                app.takara_spd = app.btl_chr_agl[app.btl_chr_max - 1];
                app.btl_chr_agl[app.btl_chr_max - 1] = 0;
                app.takara_num++;
                app.emy_taru_iwa_flg = true;
            }

            app.btl_mst_thk[m] = (short)app.monster_dat_tbl[m][17];
            c = 0;
            // The row holds pairs of threshold and value. c steps by 2 until srnd()%100 falls
            // below a threshold, and the value after that threshold is taken. For a row {30, a,
            // 100, b}, a roll of 45 passes over a and picks b.
            while (true) {
                k = btl_mon_tag_thk_tbl[btl_mon_thk_tbl[app.btl_mst_thk[m]][0]][c];
                if (srnd(app) % 100 < k) break;
                c += 2;
            }
            
            app.btl_mst_tag_thk[m] = (sbyte)btl_mon_tag_thk_tbl[btl_mon_thk_tbl[app.btl_mst_thk[m]][0]][c + 1];
            app.btl_mst_zoku[m] = (sbyte)app.monster_dat_tbl[m][11];

            // The battle character index is passed here, while the party loop passed the party
            // slot.
            jskill_chk(app, m+app.btl_ply_max );
            app.btl_mst_max++;
            app.fast_emy_num++;
            
        }
    }

	// Positions and sizes are set only after every monster exists.
	btl_chr_pos_set(app);
    obj_size_set(app);
    
    btl_cam_alpha_tra_reset(app, 0);

	// Two random values are drawn and discarded before the 0 to 99 roll.
	srnd(app);srnd(app);
	i = srnd(app )%100;
	// The threshold is 10 only when escape is allowed, on a first try, with a short count below
	// KEY_DIR_4. Otherwise it is -200, which no roll can reach.
	if( app.btl_esc_flg && app.btl_retry_flg == 0 && app.btl_short_cut_num < KEY_DIR_4 ) {
		k = 10;
	} else {
		k = -200;
	}

	// On a retry the roll is forced just below or just above k, so the earlier preemptive strike
	// or ambush repeats.
	if( app.btl_retry_flg != 0 ) {
		if( app.sensei_flg ) i = k - 1;
		else if( app.fuiuchi_flg ) i = k + 1;
	}

	// With k at 10, rolls 0 to 9 give a preemptive strike and rolls 10 to 11 give an ambush. There
	// is no ambush when the enemy is big.
	if( i < k ) {
        btl_que_tbl_set(app, 1);

        if( japan) btl_msg_log_set(app, "", "先制攻撃！", 20 );
        else btl_msg_log_set(app, "", "Preemptive strike!", 20 );

        app.sensei_flg = true;

	} else if( i < k+2 && (app.big_emy_flg == false ) ) {
        btl_que_tbl_set(app, 2);

        if (japan) btl_msg_log_set(app, "", "不意をつかれた！", 20 );
        else btl_msg_log_set(app, "", "Caught off guard!", 20 );

        app.fuiuchi_flg = true;
	} else btl_que_tbl_set(app, 0 );

	act_tbl_copy(app);

	app.result_start_flg = false;

	app.btl_pha = 0;
	// At KEY_DIR_4 or more the battle is skipped. Every monster is killed with bit 0x20 cleared,
	// the log, chest and treasure state are reset, gain rates are set to 1, and btl_pha jumps to
	// 5.
	if( app.btl_short_cut_num >= KEY_DIR_4 ) {
		btl_data_ini(app);
        for (i = app.btl_ply_max; i < app.btl_chr_max; i++) {
            btl_death_set(app, i, 1);
            app.btl_chr_flg[i] &= ~0x20;
        }
        app.btldeathTime = 0;

        shared_data.btl_scr_ofs_x = 0;
        shared_data.btl_scr_ofs_spd = 0;
		app.btl_pha = 5;
		btl_msg_log_clear(app);
		app.kibako_set_flg = false;
		app.kibako_open_flg = false;
		app.takara_num = 0;
		app.sftKeyChg2 = 0;
		app.get_gold_late2 = app.get_exp_late2 = app.get_gold_late = app.get_exp_late = (sbyte)1;
	}

	// The next phase is 77, and the screen is filled black at 960x640 with the loading indicator
	// drawn over it.
	app.sync_time = 80;
    app.command_ini_wait_time = 4;
	GSYS.res_unload_req_flg = 1;

	app.gamPha = 77;

    __setColor(app,0 );              
    _fillRect(0,0,960,640 );
    draw_now_loading(app,app.sysTim, icade_col_par_get() );
}

/// <summary>
/// Sets the start phase to KEY_DIR_22 and loads voices only on a first try. It also chooses the
/// opening camera sequence and sets up effect tags, party pose and boss or default music.
/// </summary>
void pha_btl_ini3( GameLib app )
{
	int i;
	string tag;
	int k,m;
	
	app.gamPha = KEY_DIR_22;

	app.btl_start_mov_wait = 0;
	if( app.btl_retry_flg == 0 ) btl_voi_data_set(app, app.scr_hensu[317] );

	app.btl_in_voi_req_flg = false;
	if( app.fuiuchi_flg ) app.btl_in_voi_req_flg = true;

	// Encounter 85 always uses the big-enemy camera.
	if( app.scr_hensu[317] == 85 ) app.big_emy_flg = true;

	app.btl_gcam_type = -1;
    app._up = new Vector3(0.0f, 1f, 0f);

	// A skipped battle gets a single static camera setup. Otherwise the boss, normal (middle or
	// small) and big sequences each queue two or three cameras. Only the normal branch sets a
	// start movie time of 75, and in it back_cnt of zero picks a different final camera.
	if( app.btl_short_cut_num >= KEY_DIR_4 ) {
		if( app.big_emy_flg == false ){
			set_3d_camera(app, 0,0,0,0);
		} else {
			set_3d_camera(app, KEY_DIR_0,0,0,0);
		}
	} else if( app.boss_cam_flg ) {
		set_3d_camera(app, KEY_DIR_13,0,0,0);
		set_3d_camera(app, KEY_DIR_14,1,KEY_DIR_28,1);
	} else if( app.big_emy_flg == false ) {
		if( app.middle_emy_flg == false ){
			set_3d_camera(app, 5,0,0,0);
			set_3d_camera(app, 4,1,70,5);
		} else {
			set_3d_camera(app, KEY_DIR_12,0,0,0);
			set_3d_camera(app, KEY_DIR_11,1,70,5);
		}
		if( app.back_cnt == 0 ) {
			set_3d_camera(app, KEY_DIR_15,1,KEY_DIR_18,70);
		} else {
			set_3d_camera(app,0,1,KEY_DIR_18,70);
		}
		app.btl_start_mov_time = 75;
	} else {
		set_3d_camera(app,KEY_DIR_1,0,0,0);
		set_3d_camera(app,KEY_DIR_0,1,KEY_DIR_28,5);
	}

	btl_default_cam_type_get(app, 0);

	app.btl_start_mov = true;

	app.gcam_angle = 4f; app.gcam_angle_add = -0.03f;

	app.chr_move_flg = false;
    app.kp_ye_cam = new Vector3( 0f, 0f,0f );
	GSYS.game_btl_flg = true;

   player_move_flg = 0;

	GSYS.btl_release_tex_flg2 = false;
	
	btl_chr_icade_reset(app);
	// Party members with any status bit in 0x3F00, or with HP below a fifth of max, start in the
	// KEY_DIR_0 animation. With a max of 500 that means HP below 100.
	for( i = 0; i < app.btl_ply_max; i++ ) {
		if( ( app.btl_chr_stat[i]& 0x3F00 ) != 0 || app.btl_chr_hp[i] < app.btl_chr_hp_max[i]/5 ) {
			btl_animation_req(app.scr_hensu[269+i],KEY_DIR_0, 0.0f,2 );
			obj_ani_end_set(app, motion_chg_chk(app, i,1),0+app.scr_hensu[269+i],0 );
		}
	}

    // On a first try each battle character gets particle 177 under the tag efe_tag plus its index.
    // The tag is looked up and stored deactivated, and a retry keeps these objects.
    if (app.btl_retry_flg == 0) {
        for (i = 0; i < app.btl_chr_max; i++) {
            tag = string.Format("efe_tag{0}", i);
            efe_particle_set(177, 0f, 0f, 0f, 0f, 1f, 1f, 0f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), tag);
            app.btl_efe_obj_id_tag[i] = GameObject.Find(tag);
            app.btl_efe_obj_id_tag[i].active = false;
        }
    }
	// Finalizers run between two collections, so objects they release are reclaimed by the second
	// pass.
	System.GC.Collect();System.GC.WaitForPendingFinalizers();System.GC.Collect();
	
    draw_now_loading(app, app.sysTim, icade_col_par_get() );
    GSYS.res_unload_req_flg = 1;

   // The field music number is saved before the battle track is requested.
   app.bk_bgm2 = shared_data.bgm_no;
    
	// The boss music table is searched by encounter id. When k reaches m nothing matched, and
	// track 1 is used.
	m = btl_bgm_bos_tbl.GetLength(0);
    for (k = 0; k < m; k++) {
        if (btl_bgm_bos_tbl[k, 0] == app.scr_hensu[317]) break;
    }
    if (k < m) {
        bgm_req(app, btl_bgm_bos_tbl[k, 1]);
        app.keep_bgm_no = (sbyte)btl_bgm_bos_tbl[k, 1];
    } else {
        bgm_req(app, 1);
        app.keep_bgm_no = 1;
    }

    for (i = 0; i < app.btl_chr_max; i++) {
        btl_stat_msg_set(app, i );
    }

    app.now_loading_type = 0;
}
#endregion

}
