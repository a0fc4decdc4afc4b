public partial class gameSystem
{
	// Items 0..271 (names in item_nam_tbl): 0..49 consumables, 50..129 weapons (20 per type: saber, naginata,
	// rapier, two-handed sword), 130..189 armour, 190..231 accessories (190..193 orbs), 232..271 key items.
	// Columns: flags (1 weapon, 2 armour, 4 accessory, 16 usable from the field menu, 128 battle item),
	// sub-type (weapon type, armour class 0 light/1 heavy/2 dress/3 other, orb skill group),
	// use kind (consumables; orbs: skill-level cap; accessories: 1 = a second copy may be worn),
	// who may equip (bit 1 << character).
	private int[][] item_dat_tbl = {
		// 0..4 HP heal
		new int[]{144,0,1,0}, new int[]{144,0,2,0}, new int[]{144,0,3,0}, new int[]{144,0,4,0}, new int[]{144,0,5,0},
		// 5..9 EP heal
		new int[]{144,0,9,0}, new int[]{144,0,10,0}, new int[]{144,0,11,0}, new int[]{144,0,12,0}, new int[]{144,0,13,0},
		// 10..13 HP and EP heal
		new int[]{144,0,14,0}, new int[]{144,0,15,0}, new int[]{144,0,16,0}, new int[]{144,0,17,0},
		// 14 Hero Potion
		new int[]{128,0,21,0},
		// 15..17 revive
		new int[]{128,0,KEY_DIR_13,0}, new int[]{128,0,KEY_DIR_13,0}, new int[]{128,0,KEY_DIR_13,0},
		// 18..19 Care, Status Care
		new int[]{144,0,KEY_DIR_7,0}, new int[]{144,0,KEY_DIR_6,0},
		// 20..21 Luck Drink, Command Charge
		new int[]{128,0,22,0}, new int[]{128,0,23,0},
		// 22..27 seeds: STR VIT MND SPD HP EP
		new int[]{16,0,31,0}, new int[]{16,0,32,0}, new int[]{16,0,33,0}, new int[]{16,0,34,0}, new int[]{16,0,29,0}, new int[]{16,0,30,0},
		// 28..29 gems (sell only)
		new int[4], new int[4],
		// 30..31 Hearty Seed, Hearty Fruit
		new int[]{128,0,24,0}, new int[]{128,0,24,0},
		// 32 Treasure Searcher
		new int[]{16,0,KEY_DIR_27,0},
		// 33..49 unused
		new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4],
		new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4],
		// 50..69 sabers
		new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1},
		new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[]{1,0,0,1}, new int[4], new int[4],
		// 70..89 naginatas
		new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2},
		new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[]{1,1,0,2}, new int[4], new int[4],
		// 90..109 rapiers
		new int[4], new int[4], new int[4], new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4},
		new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[]{1,2,0,4}, new int[4], new int[4],
		// 110..129 two-handed swords
		new int[4], new int[4], new int[4], new int[4], new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8},
		new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[]{1,3,0,8}, new int[4], new int[4],
		// 130..189 armour
		new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,2,0,6},
		new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9},
		new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,2,0,6}, new int[]{2,0,0,13}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,2,0,6},
		new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9},
		new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9},
		new int[]{2,2,0,6}, new int[]{2,3,0,15}, new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,0,0,13}, new int[]{2,1,0,9}, new int[]{2,2,0,6}, new int[]{2,0,0,13}, new int[]{2,2,0,6},
		// 190..193 orbs
		new int[]{4,0,99,15}, new int[]{4,1,99,15}, new int[]{4,2,99,15}, new int[]{4,3,99,15},
		// 194..199 unused
		new int[4], new int[4], new int[4], new int[4], new int[4], new int[4],
		// 200..223 rings
		new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15},
		new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15},
		new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15}, new int[]{4,0,1,15},
		// 224..230 other accessories
		new int[]{4,0,0,15}, new int[]{4,0,0,15}, new int[]{4,0,0,15}, new int[]{4,0,0,15}, new int[]{4,0,0,15}, new int[]{4,0,0,15}, new int[]{4,0,1,15},
		// 231 unused
		new int[4],
		// 232..271 key items
		new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4],
		new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4],
		new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4],
		new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4], new int[4],
	};

	// Battle use of each item: effect number, target type (0 one ally), effect bits (1 HP, 2 EP, 512 revive,
	// 2048 gold/exp bonus, 65536 drop rate, 524288 HP and EP to 9999, 1 << 29 boost slots, 1 << 30 cure ailments),
	// amount (HP or EP healed, revive %, 1 = cure all / exp bonus), skill number played by kind-KEY_DIR_15 items.
	private int[][] item_effect_no_tbl = {
		// 0..4 HP heal
		new int[]{1,0,1,200,0}, new int[]{1,0,1,700,0}, new int[]{1,0,1,2000,0}, new int[]{1,0,1,4000,0}, new int[]{1,0,1,8000,0},
		// 5..9 EP heal
		new int[]{1,0,2,50,0}, new int[]{1,0,2,100,0}, new int[]{1,0,2,200,0}, new int[]{1,0,2,400,0}, new int[]{1,0,2,800,0},
		// 10..13 HP and EP heal
		new int[]{1,0,3,3000,0}, new int[]{1,0,3,5000,0}, new int[]{1,0,3,7000,0}, new int[]{1,0,3,9500,0},
		// 14 Hero Potion
		new int[]{1,0,524288,0,0},
		// 15..17 revive
		new int[]{1,0,512,25,0}, new int[]{1,0,512,50,0}, new int[]{1,0,512,100,0},
		// 18..19 Care, Status Care
		new int[]{1,0,1073741824,0,0}, new int[]{1,0,1073741824,1,0},
		// 20..21 Luck Drink, Command Charge
		new int[]{1,0,65536,0,0}, new int[]{1,0,536870912,0,0},
		// 22..27 seeds: STR VIT MND SPD HP EP
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 28..29 gems (sell only)
		new int[5], new int[5],
		// 30..31 Hearty Seed, Hearty Fruit
		new int[]{1,0,2048,0,0}, new int[]{1,0,2048,1,0},
		// 32 Treasure Searcher
		new int[5],
		// 33..49 unused
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 50..69 sabers
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 70..89 naginatas
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 90..109 rapiers
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 110..129 two-handed swords
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 130..189 armour
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 190..193 orbs
		new int[5], new int[5], new int[5], new int[5],
		// 194..199 unused
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 200..223 rings
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5],
		// 224..230 other accessories
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		// 231 unused
		new int[5],
		// 232..271 key items
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
		new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5], new int[5],
	};

	// Attack of weapons 50..129 (index id - 50); 0 for the unused ids.
	private static int[] wep_str_tbl = {
		10, 22, 34, 46, 58, 70, 82, 94, 106, 118, 130, 142, 154, 166, 178, 190, 202, 214, 0, 0,
		10, 22, 34, 46, 58, 70, 82, 94, 106, 118, 130, 142, 154, 166, 178, 190, 202, 214, 0, 0,
		0, 0, 0, 46, 58, 70, 82, 94, 106, 118, 130, 142, 154, 166, 178, 190, 202, 214, 0, 0,
		0, 0, 0, 0, 58, 70, 82, 94, 106, 118, 130, 142, 154, 166, 178, 190, 202, 214, 0, 0,
	};
	// Defence of armour 130..189 (index id - 130).
	private static int[] amr_def_tbl = {
		4, 7, 10, 13, 16, 19, 22, 25, 28, 31, 34, 37, 40, 43, 46, 49, 52, 55, 58, 61,
		64, 67, 70, 73, 76, 79, 82, 85, 88, 91, 94, 97, 100, 103, 106, 109, 112, 115, 118, 121,
		124, 127, 130, 133, 136, 139, 142, 145, 148, 151, 154, 157, 160, 163, 166, 169, 172, 175, 178, 181,
	};
	// Shop price of every item; the sell price is half. -1: cannot be sold.
	private static int[] item_price_tbl = {
		20, 80, 300, 800, 2000, 30, 100, 300, 800, 2000, 1500, 3000, 5000, 8000, 10000, 200, 800, 3000, 30, 200,
		500, 1000, 10000, 10000, 10000, 10000, 10000, 10000, 20000, 100000, 500, 500, 300, -1, -1, -1, -1, -1, -1, -1,
		-1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 100, 400, 900, 1600, 2500, 3600, 4900, 6400, 8100, 10000,
		12100, 14400, 16900, 19600, 22500, 25600, 28900, 32400, -1, -1, 100, 400, 900, 1600, 2500, 3600, 4900, 6400, 8100, 10000,
		12100, 14400, 16900, 19600, 22500, 25600, 28900, 32400, -1, -1, -1, -1, -1, 1600, 2500, 3600, 4900, 6400, 8100, 10000,
		12100, 14400, 16900, 19600, 22500, 25600, 28900, 32400, -1, -1, -1, -1, -1, -1, 2500, 3600, 4900, 6400, 8100, 10000,
		12100, 14400, 16900, 19600, 22500, 25600, 28900, 32400, -1, -1, 90, 160, 250, 360, 490, 640, 810, 1000, 1210, 1440,
		1690, 1960, 2250, 2560, 2890, 3240, 3610, 4000, 4410, 4840, 5290, 5760, 6250, 6760, 7290, 7840, 8410, 9000, 9610, 10240,
		10890, 11560, 12250, 12960, 13690, 14440, 15210, 16000, 16810, 17640, 18490, 19360, 20250, 21160, 22090, 23040, 24010, 25000, 26010, 27040,
		28090, 29160, 30250, 31360, 32490, 33640, 34810, 36000, 37210, 38440, 3000, 3000, 3000, 3000, -1, -1, -1, -1, -1, -1,
		2000, 2000, 2000, 2000, 2000, 2000, 8000, 8000, 8000, 8000, 8000, 8000, 18000, 18000, 18000, 18000, 18000, 18000, 32000, 32000,
		32000, 32000, 32000, 32000, 10000, 10000, 10000, 10000, 10000, 10000, 10000, -1, -1, -1, -1, -1, -1, -1, -1, -1,
		-1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1,
		-1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1,
	};

	// Stat bonus of equipment 50..231 (index id - 50): HP, EP, STR, VIT, MND, SPD, -, -.
	private int[][] equ_up_stat_tbl = {
		// 50..69 sabers
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		// 70..89 naginatas
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		// 90..109 rapiers
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		// 110..129 two-handed swords
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		// 130..189 armour
		new int[8], new int[]{0,0,0,0,0,-5,0,0}, new int[8], new int[]{0,0,0,0,-10,5,0,0}, new int[8], new int[]{0,0,0,0,0,-10,0,0}, new int[8], new int[8], new int[8], new int[8],
		new int[8], new int[]{0,0,0,0,0,-20,0,0}, new int[8], new int[]{0,0,-20,0,25,0,0,0}, new int[8], new int[]{0,0,0,0,0,-25,0,0}, new int[8], new int[8], new int[8], new int[]{0,0,0,0,0,-30,0,0},
		new int[8], new int[]{0,0,0,0,40,0,0,0}, new int[8], new int[]{0,0,0,0,0,-35,0,0}, new int[8], new int[]{0,0,0,0,0,30,0,0}, new int[8], new int[8], new int[8], new int[8],
		new int[8], new int[]{0,0,0,0,0,-40,0,0}, new int[8], new int[8], new int[8], new int[]{0,0,0,0,0,-45,0,0}, new int[8], new int[]{0,0,0,0,0,45,0,0}, new int[8], new int[]{0,0,0,0,0,-50,0,0},
		new int[8], new int[]{0,0,0,0,60,0,0,0}, new int[8], new int[8], new int[8], new int[]{0,0,0,0,0,-55,0,0}, new int[8], new int[]{0,0,0,0,0,60,0,0}, new int[8], new int[]{0,0,0,0,0,-60,0,0},
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[]{0,0,40,0,30,50,0,0}, new int[]{0,0,50,0,40,30,0,0}, new int[]{0,0,30,0,50,40,0,0}, new int[8], new int[8],
		// 190..193 orbs
		new int[8], new int[8], new int[8], new int[8],
		// 194..199 unused
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		// 200..223 rings
		new int[]{400,0,0,0,0,0,0,0}, new int[]{0,200,0,0,0,0,0,0}, new int[]{0,0,50,0,0,0,0,0}, new int[]{0,0,0,50,0,0,0,0}, new int[]{0,0,0,0,50,0,0,0}, new int[]{0,0,0,0,0,50,0,0}, new int[]{800,0,0,0,0,0,0,0}, new int[]{0,400,0,0,0,0,0,0}, new int[]{0,0,100,0,0,0,0,0}, new int[]{0,0,0,100,0,0,0,0},
		new int[]{0,0,0,0,100,0,0,0}, new int[]{0,0,0,0,0,100,0,0}, new int[]{1200,0,0,0,0,0,0,0}, new int[]{0,600,0,0,0,0,0,0}, new int[]{0,0,150,0,0,0,0,0}, new int[]{0,0,0,150,0,0,0,0}, new int[]{0,0,0,0,150,0,0,0}, new int[]{0,0,0,0,0,150,0,0}, new int[]{1600,0,0,0,0,0,0,0}, new int[]{0,800,0,0,0,0,0,0},
		new int[]{0,0,200,0,0,0,0,0}, new int[]{0,0,0,200,0,0,0,0}, new int[]{0,0,0,0,200,0,0,0}, new int[]{0,0,0,0,0,200,0,0},
		// 224..230 other accessories
		new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8],
		// 231 unused
		new int[8],
	};

	// Base stats by level 0..98 (shown level - 1): HP, EP, STR, VIT, MND, SPD. Past 98 lv_base_data_get
	// adds 50 HP, 7 EP and 2 to the others per level, the same steps as here.
	private int[][] stat_tbl = {
		new int[]{100,20,10,10,10,10}, new int[]{150,27,12,12,12,12}, new int[]{200,34,14,14,14,14}, new int[]{250,41,16,16,16,16}, new int[]{300,48,18,18,18,18}, new int[]{350,55,20,20,20,20},
		new int[]{400,62,22,22,22,22}, new int[]{450,69,24,24,24,24}, new int[]{500,76,26,26,26,26}, new int[]{550,83,28,28,28,28}, new int[]{600,90,30,30,30,30}, new int[]{650,97,32,32,32,32},
		new int[]{700,104,34,34,34,34}, new int[]{750,111,36,36,36,36}, new int[]{800,118,38,38,38,38}, new int[]{850,125,40,40,40,40}, new int[]{900,132,42,42,42,42}, new int[]{950,139,44,44,44,44},
		new int[]{1000,146,46,46,46,46}, new int[]{1050,153,48,48,48,48}, new int[]{1100,160,50,50,50,50}, new int[]{1150,167,52,52,52,52}, new int[]{1200,174,54,54,54,54}, new int[]{1250,181,56,56,56,56},
		new int[]{1300,188,58,58,58,58}, new int[]{1350,195,60,60,60,60}, new int[]{1400,202,62,62,62,62}, new int[]{1450,209,64,64,64,64}, new int[]{1500,216,66,66,66,66}, new int[]{1550,223,68,68,68,68},
		new int[]{1600,230,70,70,70,70}, new int[]{1650,237,72,72,72,72}, new int[]{1700,244,74,74,74,74}, new int[]{1750,251,76,76,76,76}, new int[]{1800,258,78,78,78,78}, new int[]{1850,265,80,80,80,80},
		new int[]{1900,272,82,82,82,82}, new int[]{1950,279,84,84,84,84}, new int[]{2000,286,86,86,86,86}, new int[]{2050,293,88,88,88,88}, new int[]{2100,300,90,90,90,90}, new int[]{2150,307,92,92,92,92},
		new int[]{2200,314,94,94,94,94}, new int[]{2250,321,96,96,96,96}, new int[]{2300,328,98,98,98,98}, new int[]{2350,335,100,100,100,100}, new int[]{2400,342,102,102,102,102}, new int[]{2450,349,104,104,104,104},
		new int[]{2500,356,106,106,106,106}, new int[]{2550,363,108,108,108,108}, new int[]{2600,370,110,110,110,110}, new int[]{2650,377,112,112,112,112}, new int[]{2700,384,114,114,114,114}, new int[]{2750,391,116,116,116,116},
		new int[]{2800,398,118,118,118,118}, new int[]{2850,405,120,120,120,120}, new int[]{2900,412,122,122,122,122}, new int[]{2950,419,124,124,124,124}, new int[]{3000,426,126,126,126,126}, new int[]{3050,433,128,128,128,128},
		new int[]{3100,440,130,130,130,130}, new int[]{3150,447,132,132,132,132}, new int[]{3200,454,134,134,134,134}, new int[]{3250,461,136,136,136,136}, new int[]{3300,468,138,138,138,138}, new int[]{3350,475,140,140,140,140},
		new int[]{3400,482,142,142,142,142}, new int[]{3450,489,144,144,144,144}, new int[]{3500,496,146,146,146,146}, new int[]{3550,503,148,148,148,148}, new int[]{3600,510,150,150,150,150}, new int[]{3650,517,152,152,152,152},
		new int[]{3700,524,154,154,154,154}, new int[]{3750,531,156,156,156,156}, new int[]{3800,538,158,158,158,158}, new int[]{3850,545,160,160,160,160}, new int[]{3900,552,162,162,162,162}, new int[]{3950,559,164,164,164,164},
		new int[]{4000,566,166,166,166,166}, new int[]{4050,573,168,168,168,168}, new int[]{4100,580,170,170,170,170}, new int[]{4150,587,172,172,172,172}, new int[]{4200,594,174,174,174,174}, new int[]{4250,601,176,176,176,176},
		new int[]{4300,608,178,178,178,178}, new int[]{4350,615,180,180,180,180}, new int[]{4400,622,182,182,182,182}, new int[]{4450,629,184,184,184,184}, new int[]{4500,636,186,186,186,186}, new int[]{4550,643,188,188,188,188},
		new int[]{4600,650,190,190,190,190}, new int[]{4650,657,192,192,192,192}, new int[]{4700,664,194,194,194,194}, new int[]{4750,671,196,196,196,196}, new int[]{4800,678,198,198,198,198}, new int[]{4850,685,200,200,200,200},
		new int[]{4900,692,202,202,202,202}, new int[]{4950,699,204,204,204,204}, new int[]{5000,706,206,206,206,206},
	};
	// Experience from level 0..97 to the next.
	private static int[] ply_next_lv = {
		20, 80, 180, 320, 500, 720, 980, 1280, 1620, 2000, 2420, 2880, 3380, 3920,
		4500, 5120, 5780, 6480, 7220, 8000, 8820, 9680, 10580, 11520, 12500, 13520, 14580, 15680,
		16820, 18000, 19220, 20480, 21780, 23120, 24500, 25920, 27380, 28880, 30420, 32000, 33620, 35280,
		36980, 38720, 40500, 42320, 44180, 46080, 48020, 50000, 52020, 54080, 56180, 58320, 60500, 62720,
		64980, 67280, 69620, 72000, 74420, 76880, 79380, 81920, 84500, 87120, 89780, 92480, 95220, 98000,
		100820, 103680, 106580, 109520, 112500, 115520, 118580, 121680, 124820, 128000, 131220, 134480, 137780, 141120,
		144500, 147920, 151380, 154880, 158420, 162000, 165620, 169280, 172980, 176720, 180500, 184320, 188180, 192080,
	};
	// Remaining experience once level 98 is reached (the counter stays 0 there).
	private int[] ply_next_lv2 = {
		0,
	};
	// Skill points from skill-group level 0..98 to the next.
	private static short[] ply_next_skill_lv = {
		5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95, 100,
		105, 110, 115, 120, 125, 130, 135, 140, 145, 150, 155, 160, 165, 170, 175, 180, 185, 190, 195, 200,
		205, 210, 215, 220, 225, 230, 235, 240, 245, 250, 255, 260, 265, 270, 275, 280, 285, 290, 295, 300,
		305, 310, 315, 320, 325, 330, 335, 340, 345, 350, 355, 360, 365, 370, 375, 380, 385, 390, 395, 400,
		405, 410, 415, 420, 425, 430, 435, 440, 445, 450, 455, 460, 465, 470, 475, 480, 485, 490, 495,
	};

	// Growth rank (chr_up_rank) to the percentage applied to stat_tbl.
	private int[] lvup_par_tbl = { 80, 90, 100, 110, 120 };
	// Per party character (0 Dion, 1 Chiffon, 2 Elize, 3 Faulkner): growth rank of HP, EP, STR, VIT, MND, SPD.
	private int[][] chr_up_rank = {
		new int[]{3,2,3,3,1,2}, new int[]{1,3,2,1,3,4}, new int[]{2,4,1,2,4,3}, new int[]{4,1,4,4,1,1},
	};
	// Per party character: flat amount added to each stat after the rank percentage.
	private int[][] chr_stat_hosei = {
		new int[6], new int[6], new int[6], new int[6],
	};
	// Per party character: weapon types it wields (first = its own; -1 none): 0 saber, 1 naginata,
	// 2 rapier, 3 two-handed sword.
	private int[][] chr_soubi_wep_tbl = {
		new int[]{0,-1,-1}, new int[]{1,-1,-1}, new int[]{2,-1,-1}, new int[]{3,-1,-1},
	};

	// Equipment slots 0 weapon, 1 armour, 2 accessory 1, 3 accessory 2: scr_hensu base of each slot, the
	// slot type, and per slot type the item_dat_tbl[id][0] bit it accepts.
	private int[] soubi_idx_tbl = { 514, 522, 530, 466 };
	private int[] soubi_type_tbl = { 0, 1, 2, 3 };
	private int[] item_type_tbl = { 1, 2, 4, 4 };
	// Slots tried by the strongest-equipment command (weapon, armour) as item_soubi modes.
	private int[] soubi_type_tbl2 = { 0, 1 };
	// First item of each category: consumables, weapons, armour, accessories, key items.
	private int[] item_base_tbl = { 0, 50, 130, 190, 232 };
	// Item menu groups and their titles.
	private int[] item_grp_tbl = { 0, 1, 2, 3 };
	private string[] item_grp_str_tbl = { "道具", "武器", "防具", "アクセサリ" };

	// Field heal amounts by use kind: HP for kinds 1..5, EP for 9..13, HP and EP for 14..17.
	private short[] item_heal_hp_add_tbl = { 200, 700, 2000, 4000, 8000 };
	private short[] item_heal_mp_add_tbl = { 50, 100, 200, 400, 800 };
	private short[][] item_heal_hmp_add_tbl = {
		new short[]{3000,5000,7000,9500}, new short[]{300,500,700,950},
	};

	// Auto battle: HP and EP heal items from weakest to strongest (the two lists keep the Ether items
	// 10..13 at the same places), heal skills for one and for all, and per ailment of ijyou_tbl the
	// item and the skill that cure it.
	private int[] hp_heel_item_tbl = { 0, 1, 2, 3, 4, 10, 11, 12, 13 };
	private int[] sp_heel_item_tbl = { 5, 6, 7, 8, 9, 10, 11, 12, 13 };
	private int[] hp_heel_item_tbl_num = { 16, 19, 26, 28 };
	private int[] zen_hp_heel_item_tbl = { 21, 30, 74 };
	private int[] heel_item_tbl = { 18, 18, 18, 18, 18 };
	private int[] heel_skill_tbl = { 23, 23, 23, 23, 23 };
	// Ailment bits of btl_chr_stat in the order Care cures them: paralysis, sleep, poison, confusion, curse.
	private int[] ijyou_tbl = { 1024, 2048, 512, 8192, 4096 };
	private int[] heal_stat_tbl = { 1024, 2048, 512, 8192, 4096 };
	// Skill effect codes 4..7 (stat down) and 8..13 (ailments): btl_chr_stat bit and its counter slot.
	private int[] sta_dowm_flg_tbl = { 16, 32, 64, 128 };
	private int[] sta_dowm_tim_flg_tbl = { 10, 8, 9, 11 };
	private int[] sta_ijyou_flg_tbl = { 256, 512, 1024, 2048, 4096, 8192 };
	private int[] sta_ijyou_tim_flg_tbl = { 3, 1, 2, 4, 6, 5 };

	// Menu icon pattern of skill groups 0..4 (fighter, healer, energist, knight, all) and 5 (weapon).
	private static int[] job_icon_tbl = { 172, 173, 173, 172, 173, 194 };

	// Percent by difficulty (scr_flg[140]: 0 easy, 1 normal, 2 hard): enemy level for the battle rank,
	// enemy attack and hit, enemy speed, enemy defence.
	private int[] slv_late = { 100, 100, 120 };
	private int[] game_lv_late = { 70, 100, 130 };
	private int[] game_lv_spd_late = { 90, 100, 110 };
	private int[] game_lv_def_late = { 70, 100, 130 };
}
