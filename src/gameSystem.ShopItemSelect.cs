/*
 * Handles the shop screen's input each frame and holds the menu, memory, sound and drawing helpers
 * around it. select_shop_item treats app.shop_sel_flg as a state: 0 is the item list, values below
 * 11 are the quantity roller, 10 is added for the yes/no confirmation, and KEY_DIR_9 and above is
 * a post-transaction state. The cursor, page start, per-row counts, running total and the roller's
 * value list live on GameLib fields that each state reads and rewrites. Entering the roller fills
 * have_item_list and calls dram_roll_init; dram_item_list_ctrl later reads that list by index.
 */
using UnityEngine;

public partial class gameSystem{
	
	/// <summary>
	/// Runs once per frame. disp_max is the number of rows per list page, and decide lets a touch
	/// on the already highlighted choice act like the select key.
	/// </summary>
	private void select_shop_item(GameLib app, int mode){
		int i;
		int disp_max = 8;
		int decide = 0;
		// Bit 4096 of cptDrw is raised on every call and is cleared only when the shop is left
		// from state 0 below.
		app.cptDrw = app.cptDrw | 4096;
		
		// A nonzero dialogFlg, such as the one set by the cannot-sell dialog, blocks all input
		// here.
		if (app.dialogFlg == 0) {
			// Touch keys in the 12288 mask are read only while no bit of the 1225 mask is held.
			if ((app.joyCnt & 1225L) == 0L) {
				if (app.shop_sel_flg != 0) {
					if (app.shop_sel_flg < 11) {
						if ((app.joyTrg & 12288L) != 0L) {
							// Touching the other yes/no choice moves the highlight. Touching the
							// highlighted one, or any choice when touch_mode is nonzero, decides
							// at once.
							i = get_sc_key_idx(app.joyTrg & 12288L);
							if (app.selMnu != i) {
								app.selMnu = i;
								sel_ctrl_init(app, 1, app.selMnu, 2);
								if (touch_mode == 0) {
									snd_req_sub(app, KEY_DIR_3, 1);
								} else {
									decide = 1;
								}
							} else {
								decide = 1;
							}
						}
					} else if(app.shop_sel_flg < KEY_DIR_9){
						// In the confirmation state a touch sets selAsk directly and decides.
						if ((app.joyTrg & 12288) != 0L) {
							app.selAsk = get_sc_key_idx(app.joyTrg & 12288L);
							decide = 1;
						}
					}
				}
			}
			
			// The soft key backs out one level, but only while the list is not sliding
			// horizontally.
			if ((app.joyTrg & _KEY_DIR_SOFT1) != 0L && app.menu_pos_spd_x == 0) {
				snd_req_sub(app, KEY_DIR_5, 1);
				if(app.shop_sel_flg < KEY_DIR_9){
					if (app.shop_sel_flg == 0) {
						// From state 0 the shop is left. Mode 8, the scr_hensu[276] == 3 case,
						// modes 2 to 7 and all other modes each write different fields.
						if (app.shop_mode == 8) {
							app.selItm = 1;
							app.sftKeyChg = 3;
							if (app.kakin_shop_flg != 0) {
								app.selMnu = 5;
							}
						} else if (app.scr_hensu[276] == 3) {
							app.scr_hensu[301] = 0; app.scr_hensu[276] = 1;
							app.not_flip_cnt = 1;
						} else if (app.shop_mode == 4 || 
								app.shop_mode == 5 || 
								app.shop_mode == 6 || 
								app.shop_mode == 7 || 
								app.shop_mode == 3 || 
								app.shop_mode == 2) {
							app.scr_hensu[3] = KEY_DIR_20; app.scr_hensu[0] = 1;
							app.not_flip_cnt = 3;
						} else {
							app.scr_hensu[3] = KEY_DIR_13; app.scr_hensu[0] = 1;
							app.not_flip_cnt = 3;
							app.shop_sel_wait = 3;
						}
						// Every exit path from state 0 requests a map rewrite and clears the bit
						// set at the top.
						app.map_rewrite_flg = 1;
						app.cptDrw = app.cptDrw & -4097;
					} else if (app.shop_sel_flg >= 11 && app.shop_sel_flg < KEY_DIR_9) {
						// Leaving the confirmation returns to the quantity roller by undoing the
						// +10 added on entry.
						app.shop_sel_flg = (sbyte)(app.shop_sel_flg - 10);
					} else {
						// Cancelling the roller discards this row's count and the total.
						app.shop_sel_flg = 0;
						app.shop_buy_num_list[app.menu_csr] = 0;
						app.shop_all_price = 0;
					}
				} else {
					app.shop_sel_flg = 0;
				}
			} else {
				// Mode 8 items come in bundles of kakin_item_para[row, 3]; other modes use 1.
				int buy_unit = 1;
				if (app.shop_mode == 8) {
					buy_unit = kakin_item_para[app.menu_csr, 3];
				}
				if(app.shop_sel_flg != 0){
					if (app.shop_sel_flg < KEY_DIR_9) {
						if (app.shop_sel_flg < 11) {
							// The roller advances only when selMnu is 1, because 0L is passed
							// otherwise. Count and total are rebuilt every frame from the roller
							// value. For example, price 120 and value 3 give 360. In mode 8, value
							// 10 with bundle 5 and price 100 gives 2 bundles, 200.
							app.itemIdx = dram_item_list_ctrl(app, 2, ((app.selMnu == 0) ? 0L : app.joyCnt));
							if (app.shop_mode == 8) {
								app.shop_buy_num_list[app.menu_csr] = (sbyte)app.have_item_list[app.itemIdx];
								app.shop_all_price = app.shop_price_list[app.menu_csr] * (app.have_item_list[app.itemIdx] / buy_unit);
							} else {
								app.shop_buy_num_list[app.menu_csr] = (sbyte)app.have_item_list[app.itemIdx];
								app.shop_all_price = app.shop_price_list[app.menu_csr] * app.have_item_list[app.itemIdx];
							}
							// With selMnu 0 the choice cancels back to the list. With 1 it moves
							// to the confirmation, starting on selAsk 0.
							if ((app.joyTrg & _KEY_DIR_SELECT) != 0L || decide != 0) {
								snd_req_sub(app, KEY_DIR_4, 1);
								if (app.selMnu == 0) {
									app.shop_buy_num_list[app.menu_csr] = 0;
									app.shop_all_price = 0;
									app.shop_sel_flg = 0;
								} else {
									app.shop_sel_flg = (sbyte)(app.shop_sel_flg + 10);
									app.selAsk = 0;
								}
							} else {
								// The 128 and 64 bits set selMnu to 0 or 1; the sound plays only
								// if the value changed.
								int old_sel = app.selMnu;
								if ((app.joyTrg & 128L) != 0L) {
									app.selMnu = 0;
									sel_ctrl_init(app, 1, app.selMnu, 2);
								} else if ((app.joyTrg & 64L) != 0L) {
									app.selMnu = 1;
									sel_ctrl_init(app, 1, app.selMnu, 2);
								}
								if (old_sel != app.selMnu) {
									snd_req_sub(app, KEY_DIR_3, 1);
								}
							}
						} else if ((app.joyTrg & _KEY_DIR_SELECT) != 0L || decide != 0) {
							// A negative selAsk is ignored. 1 commits the transaction; any other
							// value returns to the roller.
							if (app.selAsk >= 0) {
								snd_req_sub(app, KEY_DIR_4, 1);
								if (app.selAsk == 1) {
									int buy_item = 0;
									int buy_num = 0;
									// In modes 0, 4 and 8 the total is negated, so adding it to
									// the currency below subtracts the price.
									if (app.shop_mode == 0 || app.shop_mode == 4 || app.shop_mode == 8) {
										app.shop_all_price = app.shop_all_price * -1;
									}
									// Each row with a positive count is applied through item_chk,
									// with flag 1 for modes 0, 4, 6 and 8 and flag 0 for modes 1,
									// 5 and 7, and the row is then zeroed. buy_item and buy_num
									// keep the last such row for the mode 8 analytics call.
									for (i = 0; i < app.mnuMax; i++) {
										if (app.shop_buy_num_list[i] > 0) {
											if (app.shop_mode == 0 || app.shop_mode == 4 || app.shop_mode == 6 || app.shop_mode == 8) {
												buy_item = app.shop_item_list[i];
												int cnt = app.shop_buy_num_list[i];
												app.item_chk_cnt = cnt;
												buy_num = cnt;
												item_chk(app, app.shop_item_list[i], 1);
											} else if (app.shop_mode == 1 || app.shop_mode == 5 || app.shop_mode == 7) {
												app.item_chk_cnt = app.shop_buy_num_list[i];
												item_chk(app, app.shop_item_list[i], 0);
											}
											app.shop_buy_num_list[i] = 0;
										}
									}
									// The currency depends on the mode. Modes other than 4 to 8
									// use hen_gold_add. Modes 4 and 6 use scr_hensu[255], and on a
									// negative total the amount spent is also summed into sint
									// slot 1007, capped at 99999999. Mode 8 uses kakin_hensu slot
									// 0.
									if (app.shop_mode != 4 && app.shop_mode != 5 && app.shop_mode != 6 && app.shop_mode != 7 && app.shop_mode != 8) {
										hen_gold_add(app, app.shop_all_price);
									} else if (app.shop_mode == 4 || app.shop_mode == 6) {
										app.scr_hensu[255] += (short)app.shop_all_price;
										if (app.shop_all_price < 0) {
											sint_add(app, app.scr_hensu, 1007, app.shop_all_price * -1);
											if (sint_get(app, app.scr_hensu, 1007) > 99999999) {
												sint_set(app, app.scr_hensu, 1007, 99999999);
											}
										}
									} else if (app.shop_mode == 8) {
										sint_add(app, app.kakin_hensu, 0, app.shop_all_price);
										analytics_item_req(buy_item, buy_num);
									}
									app.shop_all_price = 0;
									if (app.shop_mode == 0) {
										app.shop_sel_flg = KEY_DIR_9;
									} else if (app.shop_mode == 1) {
										// After a sale the list is rebuilt from the flags. 232
										// flags from scr_flg[660] give item ids i, and KEY_DIR_28
										// flags from scr_flg[600] give ids i + 232.
										have_item_list_reset(app);
										app.mnuMax = 0;
										for (i = 0; i < 232; i++) {
											if (app.scr_flg[660 + i] != 0) {
												if (japan) {
													app.menu_one_page_data[app.mnuMax] = item_nam_tbl[i];
												} else {
													app.menu_one_page_data[app.mnuMax] = e_item_nam_tbl[i];
												}
												app.shop_item_list[app.mnuMax] = (short)i;
												// The sell price is half the table price by integer
												// division, so 75 gives 37. A negative table price
												// gives -1, which marks the row unsellable.
												if (item_price_tbl[i] >= 0) {
													app.shop_price_list[app.mnuMax] = item_price_tbl[i] / 2;
												} else {
													app.shop_price_list[app.mnuMax] = -1;
												}
												app.shop_buy_num_list[app.mnuMax] = 0;
												app.mnuMax = (short)(app.mnuMax + 1);
											}
										}
										for (i = 0; i < KEY_DIR_28; i++) {
											if (app.scr_flg[600 + i] != 0) {
												app.shop_item_list[app.mnuMax] = (short)(i + 232);
												int item = app.shop_item_list[app.mnuMax];
												if (japan) {
													app.menu_one_page_data[app.mnuMax] = item_nam_tbl[item];
												} else {
													app.menu_one_page_data[app.mnuMax] = e_item_nam_tbl[item];
												}
												if (item_price_tbl[item] >= 0) {
													app.shop_price_list[app.mnuMax] = item_price_tbl[item] / 2;
												} else {
													app.shop_price_list[app.mnuMax] = -1;
												}
												app.shop_buy_num_list[app.mnuMax] = 0;
												app.mnuMax = (short)(app.mnuMax + 1);
											}
										}
										// The page start is clamped after the list shrinks. With 8
										// or fewer items it is 0. Otherwise it snaps to the last
										// multiple of 8. If that equals mnuMax, it steps back one
										// page and the cursor moves up one. For example, mnuMax 16
										// with start 16 gives 8, and mnuMax 13 with start 8 keeps
										// 8.
										if (app.mnuMax <= 8) {
											app.menu_idx_start = 0;
										} else if (app.menu_idx_start + 8 > app.mnuMax) {
											app.menu_idx_start = app.mnuMax / 8 * 8;
											if (app.menu_idx_start == app.mnuMax) {
												app.menu_idx_start -= 8;
												app.menu_csr -= 1;
											}
										}
										// The cursor is pulled back inside the list. On an empty
										// list the loop does not run and the cursor is left
										// unchanged.
										while (app.mnuMax > 0 && app.menu_csr >= app.mnuMax) {
											app.menu_csr -= 1;
										}
										app.shop_sel_flg = KEY_DIR_10;
									} else if (app.shop_mode == 4) {
										app.shop_sel_flg = KEY_DIR_12;
									} else if (app.shop_mode == 8) {
										app.shop_sel_flg = KEY_DIR_16;
									}
								} else {
									app.shop_sel_flg = (sbyte)(app.shop_sel_flg - 10);
								}
							}
						} else if ((app.joyTrg & 192L) != 0L) {
							// Addition binds tighter than &, so selAsk toggles 0 to 1 and 1 to 0.
							app.selAsk = app.selAsk + 1 & 1;
							snd_req_sub(app, KEY_DIR_3, 1);
						}
					} else if ((app.joyTrg & 5120L) != 0L) {
						app.sftKeyChg = 3;
						snd_req_sub(app, KEY_DIR_4, 1);
						app.shop_sel_flg = 0;
					}
				} else {
					// sftKeyChg is 0 while the list slides and 3 otherwise.
					if (app.menu_pos_spd_x != 0) {
						app.sftKeyChg = 0;
					} else {
						app.sftKeyChg = 3;
					}
					// flick_max is the start of the last page. mnuMax 20 gives 16, mnuMax 16 gives
					// 8, and mnuMax 0 gives -8.
					int flick_max = (app.mnuMax / disp_max) * disp_max;
					if (flick_max == app.mnuMax) {
						flick_max -= disp_max;
					}
					int flick = menu_flick_chk(app, app.menu_idx_start, flick_max);
					if (flick == 0) {
						if ((app.joyCnt & 1225L) == 0L) {
							if ((app.joyTrg & 1044480L) != 0L) {
								// The touch index is relative to the visible page. Taps past the
								// end are ignored, and a tap on the current row decides.
								i = get_sc_key_idx(app.joyTrg & 1044480L) + app.menu_idx_start;
								if (app.menu_csr != i && i < app.mnuMax) {
									snd_req_sub(app, KEY_DIR_3, 1);
									app.menu_csr = i;
								} else if (app.menu_csr == i) {
									decide = 1;
								}
							}
						}
						if ((app.joyTrg & _KEY_DIR_SELECT) != 0L || decide != 0) {
							if (app.mnuMax > 0) {
								// Mode 0 needs scr_hensu sint 308 to cover one unit and fewer than
								// 99 held. Mode 1 needs a sellable price of 0 or more.
								if ((app.shop_mode == 0 && sint_cmp(app, app.scr_hensu, 308, app.shop_price_list[app.menu_csr]) >= 0 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) < 99) || (app.shop_mode == 1 && app.shop_price_list[app.menu_csr] >= 0)) {
									int num = 0;
									snd_req_sub(app, KEY_DIR_4, 1);
									app.shop_buy_num_list[app.menu_csr] = 1;
									app.shop_all_price = app.shop_price_list[app.menu_csr];
									app.selMnu = 1;
									sel_ctrl_init(app, 1, app.selMnu, 2);
									if (app.shop_mode == 0) {
										app.shop_sel_flg = 1;
										int price = app.shop_all_price;
										num = app.shop_buy_num_list[app.menu_csr];
										// The largest affordable count is found by adding units
										// while the funds cover one more and held + num stays
										// below 99. For example, funds 500 and price 120 check
										// 240, 360, 480 and then 600, which fails, so the maximum
										// is 4.
										while (true) {
											if (sint_cmp(app, app.scr_hensu, 308, price + app.shop_price_list[app.menu_csr]) >= 0 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + num < 99) {
												num++;
												price += app.shop_price_list[app.menu_csr];
											} else {
												break;
											}
										}
										app.have_item_list_max = (short)num;
									} else if (app.shop_mode == 1) {
										app.shop_sel_flg = 2;
										// For a sale the maximum is the held count, queried with
										// flag 1.
										app.have_item_list_max = (short)get_have_item_num(app, app.shop_item_list[app.menu_csr], 1);
									}
									// The roller offers 1 to max. Resetting itemIdx makes it start
									// on 1.
									for(num = 0; num < app.have_item_list_max; num++){
										app.have_item_list[num] = (short)(num + 1);
									}
									app.itemIdxSta = 0;
									app.itemIdx = 0;
									dram_roll_init(2, 1, 300, 262, app.have_item_list, null, null, 300, 60, app.have_item_list_max, 5, -2, 2);
								} else if (app.shop_mode == 1 && app.shop_price_list[app.menu_csr] < 0) {
									snd_req_sub(app, KEY_DIR_4, 1);
									app.dialogFlg = 2;
									if (japan) {
										dialog(app, "このアイテムは売却できません！");
									} else {
										dialog(app, "Cannot sell!");
									}
								} else if (app.shop_mode == 4 && app.scr_hensu[255] >= app.shop_price_list[app.menu_csr] && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) < 99) {
									int num = 0;
									app.shop_sel_flg = 4;
									snd_req_sub(app, KEY_DIR_4, 1);
									app.selMnu = 1;
									sel_ctrl_init(app, 1, app.selMnu, 2);
									app.shop_buy_num_list[app.menu_csr] = 1;
									app.shop_all_price = app.shop_price_list[app.menu_csr];
									int price = app.shop_all_price;
									num = app.shop_buy_num_list[app.menu_csr];
									while (true) {
										if (app.scr_hensu[255] >= price + app.shop_price_list[app.menu_csr] && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + num < 99) {
											num++;
											price += app.shop_price_list[app.menu_csr];
										} else {
											break;
										}
									}
									app.have_item_list_max = (short)num;
									for (num = 0; num < app.have_item_list_max; num++) {
										app.have_item_list[num] = (short)(num + 1);
									}
									app.itemIdxSta = 0;
									app.itemIdx = 0;
									dram_roll_init(2, 1, 300, 262, app.have_item_list, null, null, 300, 60, app.have_item_list_max, 5, -2, 2);
								} else if (app.shop_mode == 8 && sint_get(app, app.kakin_hensu, 0) >= app.shop_price_list[app.menu_csr] && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) < kakin_item_para[app.menu_csr, 4]) {
									int num = 0;
									app.shop_sel_flg = 8;
									snd_req_sub(app, KEY_DIR_4, 1);
									app.selMnu = 1;
									sel_ctrl_init(app, 1, app.selMnu, 2);
									app.shop_buy_num_list[app.menu_csr] = (sbyte)buy_unit;
									app.shop_all_price = app.shop_price_list[app.menu_csr];
									int price = app.shop_all_price;
									num = app.shop_buy_num_list[app.menu_csr];
									// Each step adds a bundle and one price. For example, bundle
									// 5, cap 20, funds 300 and price 100 reach num 15, so there
									// are 3 roller entries: 5, 10 and 15.
									while (true) {
										if (sint_cmp(app, app.kakin_hensu, 0, price + app.shop_price_list[app.menu_csr]) >= 0 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + num < kakin_item_para[app.menu_csr, 4]) {
											num += buy_unit;
											price += app.shop_price_list[app.menu_csr];
										} else {
											break;
										}
									}
									app.have_item_list_max = (short)(num / buy_unit);
									for (num = 0; num < app.have_item_list_max; num++) {
										app.have_item_list[num] = (short)((num + 1) * buy_unit);
									}
									app.itemIdxSta = 0;
									app.itemIdx = 0;
									dram_roll_init(2, 1, 300, 262, app.have_item_list, null, null, 300, 60, app.have_item_list_max, 5, -2, 2);
								}
							}
						} else {
							// item_csr_ctrl3 works on itemIdx and itemIdxSta, so the cursor and
							// page start are copied in and back out.
							app.itemIdx = app.menu_csr;
							app.itemIdxSta = app.menu_idx_start;
							item_csr_ctrl3(app, 4, app.mnuMax, 2);
							app.menu_csr = app.itemIdx;
							app.menu_idx_start = app.itemIdxSta;
						}
					}
					// Flick paging shifts the cursor by the same amount the page start moved,
					// clamped to the last row. For example, start 0 to 8 moves cursor 3 to 11, and
					// with mnuMax 10 it becomes 9.
					int old_start = app.menu_idx_start;
					flick = menu_flick_ctrl(app, ref app.menu_idx_start, disp_max);
					if (flick != 0) {
						app.menu_csr += app.menu_idx_start - old_start;
						if (app.menu_csr >= app.mnuMax) {
							app.menu_csr = app.mnuMax - 1;
						}
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Moving up from the first page wraps to the last page. With max 20, show 8, start 0 and
	/// cursor 2, the start becomes 16 and the cursor 18. With max 16, the start 16 equals max, so
	/// it becomes 8 and the cursor 10.
	/// </summary>
	private void menu_page_up(ref int menu_start, ref int menu_csr, int menu_max, int menu_show_max) {
		if (menu_start - menu_show_max < 0) {
			menu_start = menu_max / menu_show_max * menu_show_max;
			if (menu_start == menu_max) {
				menu_start = menu_max - menu_show_max;
				menu_csr = menu_csr + (menu_max - menu_show_max) / menu_show_max * menu_show_max;
			} else {
				menu_csr = menu_csr + menu_max / menu_show_max * menu_show_max;
			}
			if (menu_csr >= menu_max) {
				menu_csr = menu_max - 1;
			}
		} else {
			menu_start -= menu_show_max;
			menu_csr -= menu_show_max;
		}
	}
	
	/// <summary>
	/// Moving down wraps to page 0 when the next page would begin at or past the end, and the
	/// cursor keeps its row within the page. If the cursor overshoots, it snaps to the first cell
	/// of the last grid row. For example, max 10 and menu_xlen 4 give (9 / 4) * 4 = 8.
	/// </summary>
	private void menu_page_down(ref int menu_start, ref int menu_csr, int menu_max, int menu_show_max, int menu_xlen) {
		if (menu_start + menu_show_max >= menu_max) {
			menu_start = 0;
			menu_csr %= menu_show_max;
		} else {
			menu_start += menu_show_max;
			menu_csr += menu_show_max;
			if (menu_csr >= menu_max) {
				menu_csr = (menu_max - 1) / menu_xlen * menu_xlen;
			}
		}
	}
	
	/// <summary>
	/// Fills the background unless bcol is -1. Returns menu_csr when an entry is chosen and -1
	/// otherwise.
	/// </summary>
	private int menu_proc(GameLib app, string[] tbl, int dsp_max, int max, int x, int y, int sizex, int sizey, int bcol, int scol, int ncol, int height, int flg) {
		int i;
		int decide = 0;
		int ret = -1;
		if (bcol != -1) {
			__setColor(app, bcol);
			_fillRect(x, y, sizex, sizey);
		}
		if (app.dialogFlg == 0 && max > 0 && app.menu_pos_spd_x == 0) {
			if ((app.joyCnt & 1225L) == 0L) {
				if ((app.joyTrg & 983040L) != 0L) {
					// Keys in the 983040 mask map to rows, offset by 4, from menu_idx_start.
					i = app.menu_idx_start + get_sc_key_idx(app.joyTrg & 983040L) - 4;
					if (app.menu_csr != i && i < max) {
						app.menu_csr = i;
						snd_req_sub(app, KEY_DIR_3, 1);
					} else if (app.menu_csr == i) {
						decide = 1;
					}
				}
			}
			if ((app.joyTrg & _KEY_DIR_SELECT) != 0L || decide != 0) {
				snd_req_sub(app, KEY_DIR_4, 1);
				return app.menu_csr;
			}
			// Holding 128 or 64 starts a horizontal slide one way or the other, but only if the
			// cursor is not at that end. Choosing an entry returns before this point.
			if (app.menu_csr > 0 && (app.joyCnt & 128L) != 0L) {
				app.menu_pos_add_x = 0;
				app.menu_pos_spd_x = 1;
			} else if (app.menu_csr < max - 1 && (app.joyCnt & 64L) != 0L) {
				app.menu_pos_add_x = 0;
				app.menu_pos_spd_x = -1;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Fills preallocated outer arrays on GameLib with fresh zeroed inner arrays, so each outer
	/// array must already exist and be long enough. Calling it again discards the old contents. It
	/// ends with effect_work_init.
	/// </summary>
	private void app_mem_init(GameLib app) {
		int i;
		for (i = 0; i < 256; i++) {
			app.map_emy_data[i] = new sbyte[256];
			app.map_ex_data[i] = new sbyte[256];
			app.map_ex2_data[i] = new sbyte[256];
			app.map_ex_data_hit[i] = new short[256];
		}
		for (i = 0; i < KEY_DIR_ANA_ALL; i++) {
			app.scr_stop[i] = new short[4];
		}
		for (i = 0; i < 102; i++) {
			app.map_worp[i] = new sbyte[11];
		}
		for (i = 0; i < 4; i++) {
			app.sav_tmp_dat[i] = new short[105];
			app.sav_tmp_dat_name[i] = new string[6];
		}
		for (i = 0; i < 4; i++) {
			app.map_item_max_keep_tbl[i] = new sbyte[2];
			app.lvup_cnt[i] = new sbyte[4];
			app.lvup_ani[i] = new sbyte[4];
		}
		for (i = 0; i < 6; i++) {
			app.map_mon_put_dat[i] = new short[2];
		}
		for (i = 0; i < 3; i++) {
			app.map_mon_pat_tbl[i] = new short[6];
		}
		for (i = 0; i < 6; i++) {
			app.monster_dat_tbl[i] = new int[20];
			app.btl_mon_ev_cnt[i] = new sbyte[20];
			app.steal_end_chk[i] = new bool[3];
			app.btl_mon_ev_chk[i] = new bool[20];
			app.btl_emy_skill[i] = new short[5];
		}
		for (i = 0; i < 300; i++) {
			app._tex_size[i] = new short[2];
		}
		for (i = 0; i < 4; i++) {
			app.btl_get_skill[i] = new short[30];
		}
		for (i = 0; i < 10; i++) {
			app.draw_2d_req_efe_tbl[i] = new int[3];
		}
		int j;
		for (i = 0; i < 180; i++) {
			app.req_dam_tbl[i] = new short[9];
			// btl_dam_moji is 180 x 6 x 3.
			app.btl_dam_moji[i] = new sbyte[6][];
			for (j = 0; j < 6; j++) {
				app.btl_dam_moji[i][j] = new sbyte[3];
			}
		}
		for (i = 0; i < 12; i++) {
			app.btl_chr_stat_counter[i] = new sbyte[30];
			app.btl_stat_chk_start_cnt[i] = new sbyte[30];
			app.btl_stat_chk_max_cnt[i] = new sbyte[30];
		}
		for (i = 0; i < 16; i++) {
			app.move_pos_x[i] = new short[20];
			app.move_pos_y[i] = new short[20];
			app.move_spd[i] = new short[20];
			app.move_wait[i] = new short[20];
			app.move_muki[i] = new sbyte[20];
			app.move_jmp[i] = new sbyte[20];
			app.move_pyon_cnt[i] = new sbyte[20];
			app.move_flg_set[i] = new int[20];
			app.move_flg_clr[i] = new int[20];
			app.move_pyon_rot[i] = new sbyte[20];
			app.move_pru_cnt[i] = new sbyte[20];
			app.move_ptn_num[i] = new short[20];
			app.move_ang[i] = new sbyte[20];
			app.move_ang_cnt[i] = new sbyte[20];
			app.move_alpha[i] = new sbyte[20];
			app.move_alpha_time[i] = new sbyte[20];
			app.move_efe_para[i] = new sbyte[20][];
			app.move_snd_para[i] = new sbyte[20][];
			for (j = 0; j < 20; j++) {
				app.move_efe_para[i][j] = new sbyte[7];
				app.move_snd_para[i][j] = new sbyte[2];
			}
			// These parameter arrays are 16 x 20 x 1 x 2.
			app.move_fset_para[i] = new short[20][][];
			app.move_hset_para[i] = new short[20][][];
			app.move_cmd_para[i] = new short[20][][];
			for (j = 0; j < 20; j++) {
				app.move_fset_para[i][j] = new short[1][];
				app.move_hset_para[i][j] = new short[1][];
				app.move_cmd_para[i][j] = new short[1][];
				for (int k = 0; k < 1; k++) {
					app.move_fset_para[i][j][k] = new short[2];
					app.move_hset_para[i][j][k] = new short[2];
					app.move_cmd_para[i][j][k] = new short[2];
				}
			}
			app.move_pyon_rot_frame[i] = new sbyte[20];
			app.move_draw_ofx[i] = new sbyte[20];
			app.move_draw_ofy[i] = new sbyte[20];
			app.move_blend_add[i] = new sbyte[20];
			app.move_blend_add_cnt[i] = new sbyte[20];
			app.move_blend_add_time[i] = new sbyte[20];
			app.move_pos_z[i] = new int[20];
			app.move_zspd[i] = new int[20];
		}
		for (i = 0; i < 8; i++) {
			app.time_stop_data[i] = new short[4];
		}
		for (i = 0; i < 20; i++) {
			app.wk_move_efe_para[i] = new sbyte[7];
			app.wk_move_snd_para[i] = new sbyte[2];
			app.wk_move_fset_para[i] = new short[1][];
			app.wk_move_hset_para[i] = new short[1][];
			app.wk_move_cmd_para[i] = new short[1][];
			for (j = 0; j < 1; j++) {
				app.wk_move_fset_para[i][j] = new short[2];
				app.wk_move_hset_para[i][j] = new short[2];
				app.wk_move_cmd_para[i][j] = new short[2];
			}
		}
		for (i = 0; i < 120; i++) {
			app.worp_para[i] = new int[4];
		}
		for (i = 0; i < 4; i++) {
			app.uin_posi[i] = new short[4];
		}
		for (i = 0; i < 30; i++) {
			app.top_msg_tbl[i] = new short[8];
		}
		for (i = 0; i < 11; i++) {
			shared_data.key_disp_ofs[i] = new KeyOfs();
		}
		effect_work_init();
	}

	private void app_mem_free(GameLib app) {
	}
	
	/// <summary>
	/// sys_save slot 2 and the KEY_DIR_14 and KEY_DIR_15 slots are divided by 100 before going to
	/// the sound driver. Slot 2 is also stored in shared_data.sound_main_vol.
	/// </summary>
	private void snd_vol_chg(GameLib app) {
		shared_data.sound_main_vol = app.sys_save[2] / 100f;
		Velroren.SndDrv.vol_set(shared_data.sound_main_vol, (float)app.sys_save[KEY_DIR_14] / 100f, (float)app.sys_save[KEY_DIR_15] / 100f);
	}
	
	/// <summary>
	/// Only channel idx gets a real value; the other two are passed as -1. At volume 0, channel 0
	/// stops se slot 0 and channel 2 stops the voice.
	/// </summary>
	private void snd_vol_chg_idx(int idx, float vol) {
		float[] array = new float[3]{ -1, -1, -1 };
		array[idx] = vol / 100f;
		Velroren.SndDrv.vol_set(array[0], array[1], array[2]);
		if (vol == 0f) {
			if (idx == 0) {
				Velroren.SndDrv.se_stop(0);
			} else if (idx == 2) {
				voi_stop(gameLibWork);
			}
		}
	}
	
	/// <summary>
	/// Clears the two scaling flags around draw_ptn and restores them afterwards, so the pattern
	/// draws unscaled without changing later draws.
	/// </summary>
	private void draw_ptn2(GameLib app, int ptn, int x, int y) {
		int bai_cut = draw_cut_bai_flg;
		int bai_pos = draw_pos_bai_flg;
		draw_cut_bai_flg = 0;
		draw_pos_bai_flg = 0;
		draw_ptn(app, ptn, x, y);
		draw_cut_bai_flg = bai_cut;
		draw_pos_bai_flg = bai_pos;
	}

	/// <summary>
	/// all_ptn holds four ints per pattern. x moves left by half of the low 16 bits of the third
	/// entry, so that value is centered on x.
	/// </summary>
	private void draw_ptn_center2(GameLib app, int ptn, int x, int y) {
		int xadd = ptn * 4;
		x -= (app.all_ptn[xadd + 2] & 65535) / 2;
		draw_ptn2(app, ptn, x, y);
	}
	
	/// <summary>
	/// col defaults to 100. Bit 1048576 blinks it between 50 and 100: sysTim 0 and 1 give 50, and 2
	/// and 3 give 100. Bit 16384 takes it from icade_col_par_get. Bit 32768 forces 30.
	/// </summary>
	private void window_draw3(GameLib app, int x, int y, int wh, int ht, int mode) {
		int col = 100;
		int xsc = 0;
		int ysc = 270;
		if ((mode & 1048576) != 0L) {
			col = 50 + (app.sysTim / 2 & 1) * 50;
		} else if ((mode & 16384) != 0) {
			col = icade_col_par_get();
		}
		if ((mode & 32768) != 0L) {
			col = 30;
		}
		// Drawing happens only when a bit of the 6240 mask is set. Scales are percents, and +0.009
		// absorbs float error, so wh 114 gives 104 / 52 = 2.0 and then 200.
		if ((mode & 6240) != 0) {
			float f2 = (wh - 10) / 52f;
			float f3 = (ht - 10) / 52f;
			int i = (int)((f2 + 0.009d) * 100.0d);
			int i2 = (int)((f3 + 0.009d) * 100.0d);
			// This bit selects patterns 16 lower with fill 254. Both bits of 20480 select fill 254
			// only.
			if ((mode & USER_KEY_BUTTON_MAX) != 0L) {
				xsc = 16;
				ysc = 254;
			} else if ((mode & 20480) == 20480) {
				ysc = 254;
			}
			// Bit 2048 skips the fill and bit 4096 skips the frame.
			if ((mode & 2048) == 0L) {
				draw_ptn_sub2(app, ysc, x + 5, y + 5, i, i2, 0, 100, col, 0, 0, 0, 0, 0, 0);
			}
			if ((mode & 4096) == 0L) {
				// The corners are placed 28 pixels in, and the edges stretch by (size - 56) / 4.
				// For example, wh 456 gives 10000.
				float f4 = (wh - 56) / 4f;
				int i3 = (int)((f4 + 0.009d) * 100.0d);
				draw_ptn_sub2(app, 266 - xsc, x + 28, y, i3, 100, 0, 100, col, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 267 - xsc, x + 28, y + ht - 28, i3, 100, 0, 100, col, 0, 0, 0, 0, 0, 0);
				float f5 = (ht - 56) / 4f;
				int i4 = (int)((f5 + 0.009d) * 100.0d);
				draw_ptn_sub2(app, 268 - xsc, x, y + 28, 100, i4, 0, 100, col, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 269 - xsc, x + wh - 28, y + 28, 100, i4, 0, 100, col, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 262 - xsc, x, y, 100, 100, 0, 100, col, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 263 - xsc, x + wh - 28, y, 100, 100, 0, 100, col, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 264 - xsc, x, y + ht - 28, 100, 100, 0, 100, col, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 265 - xsc, x + wh - 28, y + ht - 28, 100, 100, 0, 100, col, 0, 0, 0, 0, 0, 0);
			}
		}
	}
}
