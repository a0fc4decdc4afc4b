using UnityEngine;
using Velroren;

public static class Glb {
	// Work shared with the effect scripts (cam_set, chr_mov, motion ...); set up by gameSystem.Start.
	public static class Wk {
		public static gameSystem game_system;
		public static Camera main_camear;
		// 1 when the device model contains "nexus": play_movie then fills the screen instead of keeping the aspect.
		public static int mv_nexus_flg;
		public static int mv_req_flg;
	}

	public static class Def {
		// Blend values as req_flg bits 4..7 take them (16: additive, the same as sprite flag 0x1000);
		// drawLine stores them unconverted.
		public const int SPR_BLEND_NORMAL = 0;
		public const int SPR_BLEND_ADD = 16;
		// map_img_set stages after a resume, in load order; 0 in map_img_set_cnt means idle.
		public const int IMG_MAP_SET_FONT = 1;
		public const int IMG_MAP_SET_JYOU = 2;
		public const int IMG_MAP_SET_HIJYOU = 3;
		// Sound numbers below SeMax are BGM and effects; the battle voices are SeMax up to SeMax2.
		public const int SeMax = 40;
		public const int SeMax2 = 41;
	}

	public static class GTbl {
		// One row per sound number: BGM 0..10 (looping), effects 11..39, battle voice 40.
		public static AudioTable[] sample_table = {
			new AudioTable("bgm_000", AudioTable.AFLG_BGM), new AudioTable("bgm_001", AudioTable.AFLG_BGM),
			new AudioTable("bgm_002", AudioTable.AFLG_BGM), new AudioTable("bgm_003", AudioTable.AFLG_BGM),
			new AudioTable("bgm_004", AudioTable.AFLG_BGM), new AudioTable("bgm_005", AudioTable.AFLG_BGM),
			new AudioTable("bgm_006", AudioTable.AFLG_BGM), new AudioTable("bgm_007", AudioTable.AFLG_BGM),
			new AudioTable("bgm_008", AudioTable.AFLG_BGM), new AudioTable("bgm_009", AudioTable.AFLG_BGM),
			new AudioTable("bgm_010", AudioTable.AFLG_BGM),
			new AudioTable("se_011", AudioTable.AFLG_SE), new AudioTable("se_012", AudioTable.AFLG_SE),
			new AudioTable("se_013", AudioTable.AFLG_SE), new AudioTable("se_014", AudioTable.AFLG_SE),
			new AudioTable("se_015", AudioTable.AFLG_SE), new AudioTable("se_016", AudioTable.AFLG_SE),
			new AudioTable("se_017", AudioTable.AFLG_SE), new AudioTable("se_018", AudioTable.AFLG_SE),
			new AudioTable("se_019", AudioTable.AFLG_SE), new AudioTable("se_020", AudioTable.AFLG_SE),
			new AudioTable("se_021", AudioTable.AFLG_SE), new AudioTable("se_022", AudioTable.AFLG_SE),
			new AudioTable("se_023", AudioTable.AFLG_SE), new AudioTable("se_024", AudioTable.AFLG_SE),
			new AudioTable("se_025", AudioTable.AFLG_SE), new AudioTable("se_026", AudioTable.AFLG_SE),
			new AudioTable("se_027", AudioTable.AFLG_SE), new AudioTable("se_028", AudioTable.AFLG_SE),
			new AudioTable("se_029", AudioTable.AFLG_SE), new AudioTable("se_030", AudioTable.AFLG_SE),
			new AudioTable("se_031", AudioTable.AFLG_SE), new AudioTable("se_032", AudioTable.AFLG_SE),
			new AudioTable("se_033", AudioTable.AFLG_SE), new AudioTable("se_034", AudioTable.AFLG_SE),
			new AudioTable("se_035", AudioTable.AFLG_SE), new AudioTable("se_036", AudioTable.AFLG_SE),
			new AudioTable("se_037", AudioTable.AFLG_SE), new AudioTable("se_038", AudioTable.AFLG_SE),
			new AudioTable("se_039", AudioTable.AFLG_SE),
			new AudioTable("voi_040", AudioTable.AFLG_VOI),
		};
	}
}
