using UnityEngine;

namespace Velroren {
	/// <summary>
	/// The sound driver. Sound numbers index Glb.GTbl.sample_table. A request starts at the next
	/// snd_drv_ctrl, on its channel's AudioSource of the "SndDrv" object: CH_BGM (looping), the CH_SE
	/// channels, CH_ZIN for a BGM-flagged sample asked for as an effect (a jingle: the BGM pauses under
	/// it and jingle_play_chk resumes it), and the voice channel after CH_ZIN.
	/// </summary>
	public static class SndDrv {
		static readonly int CH_VOI = AudioTable.CH_ZIN + 1;
		//voice_req(-1)/(-2)で鳴らすボイス
		public static AudioClip voice_data;
		static GameObject snd_obj;
		static AudioSource[] snd_src;
		static AudioClip[] req_dat = new AudioClip[CH_VOI + 1];
		static bool[] req_flg = new bool[CH_VOI + 1];
		static AudioClip[] smp_dat;
		static bool[] trans_flg;
		//BGM, SE, ボイスの音量
		static float[] vol = { 1f, 1f, 1f };
		static int bgm_no = -1;
		static bool bgm_wait;
		static float bgm_time;

		// A bundle that is missing or lacks the clip falls back to Resources.
		static AudioClip clip_load(string name, string bundle) {
			AudioClip clip = null;
			AssetBundle ab = (bundle != null) ? AssetBundle.CreateFromFile(bundle) : null;
			if (ab != null) {
				clip = ab.Load(name) as AudioClip;
				ab.Unload(false);
			}
			if (clip == null) {
				clip = Resources.Load(name) as AudioClip;
			}
			return clip;
		}

		// Loaded clips stay until snd_dat_release. An AFLG_NULL entry gives null: the channel falls silent.
		static AudioClip smp_get(int no, string bundle) {
			AudioTable[] tbl = Glb.GTbl.sample_table;
			if (smp_dat == null) {
				smp_dat = new AudioClip[tbl.Length];
			}
			if (smp_dat[no] == null && tbl[no].flg != AudioTable.AFLG_NULL) {
				smp_dat[no] = clip_load(tbl[no].name, bundle);
			}
			return smp_dat[no];
		}

		static void req_set(int ch, AudioClip clip) {
			req_dat[ch] = clip;
			req_flg[ch] = true;
		}

		static void vol_apply() {
			if (snd_src == null) {
				return;
			}
			for (int ch = 0; ch < snd_src.Length; ch++) {
				snd_src[ch].volume = vol[(ch == AudioTable.CH_BGM) ? 0 : ((ch == CH_VOI) ? 2 : 1)];
			}
		}

		public static void se_req(int no, int ch) {
			if (Glb.GTbl.sample_table[no].flg == AudioTable.AFLG_BGM) {
				ch = AudioTable.CH_ZIN;
			}
			req_set(ch, smp_get(no, null));
		}

		public static void se_stop(int ch) {
			req_flg[ch] = false;
			if (snd_src != null) {
				snd_src[ch].Stop();
			}
			if (ch == AudioTable.CH_BGM) {
				bgm_no = -1;
				bgm_wait = false;
			}
		}

		// The track already playing (or paused under a jingle) is not restarted. -1, the number
		// recorded for no track, silences the BGM.
		public static void bgm_req(int no) {
			if (no < 0) {
				se_stop(AudioTable.CH_BGM);
				return;
			}
			if (no == bgm_no && (req_flg[AudioTable.CH_BGM] || bgm_wait || (snd_src != null && snd_src[AudioTable.CH_BGM].isPlaying))) {
				return;
			}
			bgm_no = no;
			req_set(AudioTable.CH_BGM, smp_get(no, Glb.Wk.game_system.get_bgm_bundle_name()));
		}

		// no < 0 plays voice_data, set by the caller or by voi_trans_name.
		public static void voice_req(int no) {
			req_set(CH_VOI, (no < 0) ? voice_data : smp_get(no, null));
		}

		public static void voice_stop() {
			se_stop(CH_VOI);
		}

		public static bool voice_isplaying() {
			return req_flg[CH_VOI] || (snd_src != null && snd_src[CH_VOI].isPlaying);
		}

		// -1 keeps a volume as it is.
		public static void vol_set(float bgm, float se, float voi) {
			if (bgm >= 0f) {
				vol[0] = bgm;
			}
			if (se >= 0f) {
				vol[1] = se;
			}
			if (voi >= 0f) {
				vol[2] = voi;
			}
			vol_apply();
		}

		// Marks (flg != 0) or unmarks a voice for the next voi_trans.
		public static void voi_table_set(AudioTable[] tbl, int no, int flg) {
			if (trans_flg == null) {
				trans_flg = new bool[tbl.Length];
			}
			trans_flg[no] = (flg != 0);
		}

		// Loads the marked voices from the battle voice bundle.
		public static void voi_trans() {
			if (trans_flg == null) {
				return;
			}
			for (int i = 0; i < trans_flg.Length; i++) {
				if (trans_flg[i]) {
					trans_flg[i] = false;
					smp_get(i, Glb.Wk.game_system.get_bvoice_bundle_name());
				}
			}
		}

		public static void voi_trans_name(string name) {
			voice_data = clip_load(name, Glb.Wk.game_system.get_data_bundle_name(name));
		}

		public static void snd_dat_release(int idx) {
			if (smp_dat != null) {
				smp_dat[idx] = null;
			}
		}

		public static void jingle_play_chk() {
			if (bgm_wait && !req_flg[AudioTable.CH_ZIN] && !snd_src[AudioTable.CH_ZIN].isPlaying) {
				bgm_wait = false;
				snd_src[AudioTable.CH_BGM].Play();
				snd_src[AudioTable.CH_BGM].time = bgm_time;
			}
		}

		// A voice that has finished lets go of its clip.
		public static void voice_play_chk() {
			if (snd_src != null && !voice_isplaying()) {
				snd_src[CH_VOI].clip = null;
				voice_data = null;
			}
		}

		public static void snd_drv_ctrl() {
			int ch;
			if (snd_obj == null) {
				snd_obj = new GameObject("SndDrv");
				snd_src = new AudioSource[CH_VOI + 1];
				for (ch = 0; ch <= CH_VOI; ch++) {
					snd_src[ch] = snd_obj.AddComponent<AudioSource>();
				}
				snd_src[AudioTable.CH_BGM].loop = true;
				bgm_no = -1;
				bgm_wait = false;
				vol_apply();
			}
			for (ch = 0; ch <= CH_VOI; ch++) {
				if (req_flg[ch]) {
					req_flg[ch] = false;
					if (ch == AudioTable.CH_BGM) {
						bgm_wait = false;
					} else if (ch == AudioTable.CH_ZIN && snd_src[AudioTable.CH_BGM].isPlaying) {
						bgm_time = snd_src[AudioTable.CH_BGM].time;
						snd_src[AudioTable.CH_BGM].Pause();
						bgm_wait = true;
					}
					snd_src[ch].clip = req_dat[ch];
					snd_src[ch].Play();
				}
			}
		}
	}
}
