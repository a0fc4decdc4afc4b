/*
 * Runs an achievement service through a per-frame state machine, keeps unlocked trophies as 19
 * bits in a flag buffer saved to a 16-byte file, and shows slide-in banners for new unlocks; it
 * also builds the layered orthographic 2D cameras and caches materials built from shader text.
 * Pressing the achievement button sets game_center_access to 1, and game_center_ctrl then copies
 * the save buffers, reports each set bit through gc_reportAchievement and opens the board.
 * gc_reportAchievement writes gc_authenticateLocalPlayer_result, which game_center_ctrl reads as
 * each step's outcome. trophy_set_sub sets bits and queues banners in a 10-slot ring that
 * notify_ctrl drains each frame. g2d_init must run before req_init and g2d_req_init, which index
 * the camera slots 1–5 it creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class gameSystem {
	/// <summary>
	/// Advances the sequence held in game_center_access by one step per call, returning 1 while a
	/// sequence is active and 0 when idle. The do-while repeats only when the reporting states set
	/// result to 1 and break. Because gc_reportAchievement answers at once, one call can report all
	/// 19 indices, reach state 8 and return from there.
	/// </summary>
	private int game_center_ctrl(gameSystem.GameLib app)
	{
		int result;
		do
		{
			result = 0;
			if (this.game_center_access != 0)
			{
				app.not_flip_cnt = 2;
				switch (this.game_center_access)
				{
				case 1:
					this.game_center_access = 2;
					return 1;
				// When the service is unavailable this goes to 6, and the failure path then takes
				// the steps 6→7→5→0, one per call.
				case 2:
					this.game_center_chk_timer = 0;
					this.game_center_access = 3;
					if (!this.gc_isGameCenterAvailable())
					{
						this.game_center_access = 6;
						return 1;
					}
					// A result of 1 lets state 3 move on. A value of -1 would mean pending.
					this.gc_authenticateLocalPlayer_result = 1;
					return 1;
				case 3:
					this.game_center_chk_timer++;
					// A -1 result is waited on only while the timer is below 2, so for one extra
					// call at most. After that, -1 or 0 both fall to the failure state 6.
					if (this.game_center_chk_timer < 2 && this.gc_authenticateLocalPlayer_result == -1)
					{
						return 1;
					}
					if (this.gc_authenticateLocalPlayer_result != -1 && this.gc_authenticateLocalPlayer_result != 0)
					{
						this.game_center_access = 4;
						return 1;
					}
					this.game_center_access = 6;
					return 1;
				case 4:
					// Reporting works on the back copies. trophy_id_chk_trans marks each reported
					// index in save_back_trans, and the copies are written back only after every
					// index succeeds.
					Buffer.BlockCopy(this.game_center_save, 0, this.game_center_save_back, 0, this.game_center_save.Length);
					Buffer.BlockCopy(this.game_center_save_trans, 0, this.game_center_save_back_trans, 0, this.game_center_save_trans.Length);
					this.loop_trophy = 0;
					this.idx_trophy = 0;
					this.game_center_access = 11;
					return 1;
				case 11:
				case 12:
					if (this.game_center_access == 11)
					{
						// Mode 2 returns an ID only when bit idx_trophy is set in the back buffer.
						// A null (not unlocked or not listed) counts as success, so the index
						// simply advances.
						string trophyId = this.trophy_id_chk_trans(this.game_center_save_back, this.game_center_save_back_trans, this.loop_trophy, this.idx_trophy, 2);
						if (trophyId == null)
						{
							this.gc_authenticateLocalPlayer_result = 1;
						}
						else
						{
							// gc_reportAchievement sets the result to 0 when the service is
							// unavailable. That sends the machine to state 6 and discards the back
							// copies.
							this.gc_reportAchievement(100f, trophyId);
						}
						this.game_center_access = 12;
					}
					if (this.gc_authenticateLocalPlayer_result == -1)
					{
						return 1;
					}
					if (this.gc_authenticateLocalPlayer_result == 1)
					{
						result = 1;
						this.game_center_access = 11;
						this.idx_trophy++;
						// 19 matches the bit count used by every bit_data_get call on the save
						// buffer. After the last index, both buffers are restored from the back
						// copies and saved to file.
						if (this.idx_trophy >= 19)
						{
							Buffer.BlockCopy(this.game_center_save_back, 0, this.game_center_save, 0, this.game_center_save.Length);
							Buffer.BlockCopy(this.game_center_save_back_trans, 0, this.game_center_save_trans, 0, this.game_center_save_trans.Length);
							this.game_center_data_save();
							this.game_center_access = 8;
							// Preset to success so state 8 passes straight through to 10.
							this.gc_authenticateLocalPlayer_result = 1;
						}
					}
					else
					{
						this.game_center_access = 6;
					}
					break;
				case 8:
					if (this.gc_authenticateLocalPlayer_result == -1)
					{
						return 1;
					}
					this.game_center_access = 10;
					return 1;
				case 9:
				case 10:
					// State 10 moves to 9 and then on to 5 (board shown) or 6 (failure) in the
					// same call. Mode 1 goes to gc_showLeaderboard, mode 2 to gc_showTrophyboard,
					// and any other mode shows nothing.
					this.game_center_access = 9;
					if (this.gc_authenticateLocalPlayer_result != 1)
					{
						this.game_center_access = 6;
					}
					else
					{
						if (this.game_center_access_mode == 1)
						{
							this.gc_showLeaderboard();
						}
						else if (this.game_center_access_mode == 2)
						{
							this.gc_showTrophyboard();
						}
						this.game_center_access = 5;
					}
					return 1;
				case 6:
					this.game_center_access = 7;
					return 1;
				case 7:
					this.game_center_access = 5;
					return 1;
				case 5:
					this.game_center_access = 0;
					return 1;
				}
			}
		}
		while (result == 1);
		return 0;
	}

	/// <summary>
	/// The result of GSYS.gpg_stat_chk is used across this class as the signed-in test.
	/// </summary>
	private bool gc_isGameCenterAvailable()
	{
		return GSYS.gpg_stat_chk();
	}

	/// <summary>
	/// Guarded by gc_signin_chk_flg, so the sign-in attempt is made only once, and only while
	/// unavailable.
	/// </summary>
	private void gc_resign_in_chk(gameSystem.GameLib app)
	{
		if (this.gc_signin_chk_flg == 0)
		{
			this.gc_signin_chk_flg = 1;
			if (!this.gc_isGameCenterAvailable())
			{
				this.gc_SignIn();
			}
		}
	}

	private void gc_SignIn()
	{
		GSYS.gpg_sign_in();
	}

	private void gc_SignOut()
	{
		GSYS.gpg_sign_out();
	}

	private void gc_reportScore(long score, string category)
	{
	}

	/// <summary>
	/// Sets the result at once: 0 when unavailable, 1 after submitting the percentage. It never
	/// leaves -1, so game_center_ctrl's wait branches pass straight through.
	/// </summary>
	private void gc_reportAchievement(float percent, string identifier)
	{
		if (!this.gc_isGameCenterAvailable())
		{
			this.gc_authenticateLocalPlayer_result = 0;
			return;
		}
		GSYS.gpg_achievement_set(identifier, percent);
		this.gc_authenticateLocalPlayer_result = 1;
	}

	private void gc_resetAchievement()
	{
	}

	/// <summary>
	/// Goes to the local banner queue, not to the service.
	/// </summary>
	private void gc_notifyAchievement(string title, string message)
	{
		this.notify_req(title, message);
	}

	private void gc_showLeaderboard()
	{
	}

	private void gc_showTrophyboard()
	{
		GSYS.gpg_achievement_show();
	}

	/// <summary>
	/// Bit num lives in byte num/8 at position num&amp;7, counting from the low bit. For example
	/// num=10 gives byte 1, mask 4. num &gt;= len returns 0. bdat needs at least (len+7)/8 bytes.
	/// </summary>
	private int bit_data_get(sbyte[] bdat, int num, int len)
	{
		int result = 0;
		if (num < len)
		{
			int byteIdx = num / 8;
			int mask = 1 << (num & 7);
			if ((bdat[byteIdx] & mask) != 0)
			{
				result = 1;
			}
		}
		return result;
	}

	private void bit_data_set(sbyte[] bdat, int num, int len, int setDat)
	{
		if (num < len)
		{
			int byteIdx = num / 8;
			int mask = 1 << (num & 7);
			if (setDat != 0)
			{
				// mask & 255 keeps the value in one byte. For bit 7, mask 128 becomes -128 as an
				// sbyte, which still sets the top bit.
				bdat[byteIdx] |= (sbyte)(mask & 255);
			}
			else
			{
				// For mask 4, ~mask & 255 is 251, which is -5 as an sbyte, and it clears only bit
				// 2.
				bdat[byteIdx] &= (sbyte)(~mask & 255);
			}
		}
	}

	/// <summary>
	/// Counts set bits when chk is nonzero and clear bits otherwise, over bits 0..len-1. For byte
	/// 0x05 with len 3, the set count is 2 and the clear count is 1.
	/// </summary>
	private int bit_data_cnt_get(sbyte[] bdat, int chk, int len)
	{
		int result = 0;
		for (int i = 0; i < len; i++)
		{
			int byteIdx = i / 8;
			int mask = 1 << (i & 7);
			if (chk != 0)
			{
				if ((bdat[byteIdx] & mask) != 0)
				{
					result++;
				}
			}
			else if ((bdat[byteIdx] & mask) == 0)
			{
				result++;
			}
		}
		return result;
	}

	private void scr_trophy_set(gameSystem.GameLib app, int mode, int num)
	{
		int enable = 1;
		if (enable != 0)
		{
			this.trophy_set(app, mode, num);
		}
	}

	/// <summary>
	/// Forwards with reset 0, so the trophy is set and never cleared.
	/// </summary>
	private void trophy_set(gameSystem.GameLib app, int mode, int num)
	{
		this.trophy_set_sub(app, mode, num, 0);
	}

	/// <summary>
	/// Only mode 0 passes the range check, and num becomes the bit index. It returns 1, and saves
	/// the file, when a bit is set or a set bit is reset. A set request always returns 1, even when
	/// the bit was already set.
	/// </summary>
	private int trophy_set_sub(gameSystem.GameLib app, int mode, int num, int reset)
	{
		int result = 0;
		int id = -1;
		int index = -1;
		if (mode >= 0 && mode < 1)
		{
			id = mode;
			index = num;
		}
		if (id == -1)
		{
			return result;
		}
		// Pairs not listed in trophy_tbl leave the buffer and the file untouched.
		if (this.trophy_id_chk_trans(this.game_center_save, null, mode, index, 3) == null)
		{
			return result;
		}
		int flag = this.bit_data_get(this.game_center_save, index, 19);
		if (reset != 0)
		{
			if (flag != 0)
			{
				result = 1;
				flag = 0;
			}
		}
		else
		{
			result = 1;
			// A mode-0 lookup ignores the flag, so the banner and sound depend only on the bit
			// having been clear, which limits them to the first unlock.
			if (this.trophy_id_chk_trans(this.game_center_save, null, mode, index, 0) != null && flag == 0)
			{
				this.snd_req_sub(app, 16, 1);
				// The one-element arrays act as out parameters for the title and message.
				string[] array = new string[1];
				string[] array2 = new string[1];
				this.notify_achievement_msg_get(mode, index, array, array2);
				this.gc_notifyAchievement(array[0], array2[0]);
			}
			flag = 1;
		}
		this.bit_data_set(this.game_center_save, index, 19, flag);
		if (result != 0)
		{
			this.game_center_data_save();
		}
		return result;
	}

	/// <summary>
	/// Scans rows until the terminator row whose column 0 is -1. Column 0 is the id and column 1 is
	/// num. Returns the row index, or -1.
	/// </summary>
	private int trophy_tbl_idx_get(int id, int num)
	{
		int result = -1;
		for (int i = 0; this.trophy_tbl[i][0] != -1; i++)
		{
			if (this.trophy_tbl[i][0] == id && this.trophy_tbl[i][1] == num)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Row indices are shared between trophy_tbl and notify_achievement_tbl. A missing pair gives
	/// ns_msg_null for both strings.
	/// </summary>
	private void notify_achievement_msg_get(int id, int num, string[] title, string[] message)
	{
		int index = this.trophy_tbl_idx_get(id, num);
		if (index < 0)
		{
			title[0] = this.ns_msg_null;
			message[0] = this.ns_msg_null;
		}
		else
		{
			title[0] = this.notify_achievement_tbl[index][0];
			message[0] = this.notify_achievement_tbl[index][1];
		}
	}

	/// <summary>
	/// Returns achievement_id_tbl at the row matching (id, num). Mode 2 also needs bit num set in
	/// buff, modes 0 and 3 ignore the bit, and mode 1 never matches. all_trophy_cnt ends as the
	/// full row count only when nothing is returned early.
	/// </summary>
	private string trophy_id_chk_trans(sbyte[] buff, sbyte[] buff_trans, int id, int num, int mode)
	{
		int i = 0;
		this.all_trophy_cnt = 0;
		int flag = this.bit_data_get(buff, num, 19);
		for (; this.trophy_tbl[i][0] != -1; i++)
		{
			this.all_trophy_cnt++;
			if (mode != 1)
			{
				if (this.trophy_tbl[i][0] == id && this.trophy_tbl[i][1] == num)
				{
					if (mode == 3 || mode == 0 || flag != 0)
					{
						// Marks the bit in buff_trans only on a successful match.
						if (buff_trans != null)
						{
							this.bit_data_set(buff_trans, num, 19, 1);
						}
						return this.achievement_id_tbl[i];
					}
				}
			}
		}
		return null;
	}

	private void notify_ctrl_init()
	{
		for (int i = 0; i < 10; i++)
		{
			this.notify_tit[i] = null;
			this.notify_mes[i] = null;
		}
		this.notify_draw_idx = 0;
		this.notify_req_idx = 0;
		this.notify_req_cnt = 0;
		this.notify_pha = 0;
	}

	/// <summary>
	/// The ring has 10 slots. notify_req_cnt is not capped, so an eleventh pending request reuses
	/// the first slot before it has been shown.
	/// </summary>
	private void notify_req(string tit, string mes)
	{
		this.notify_tit[this.notify_req_idx] = tit;
		this.notify_mes[this.notify_req_idx] = mes;
		this.notify_req_cnt++;
		this.notify_req_idx++;
		if (this.notify_req_idx >= 10)
		{
			this.notify_req_idx = 0;
		}
	}

	/// <summary>
	/// Phases: 0 idle, 1 lay out the next queued banner, 2 slide in, 3 hold, 4 slide out. The
	/// banner is drawn every frame while the phase is nonzero.
	/// </summary>
	private void notify_ctrl()
	{
		gameSystem.GameLib gameLib = this.gameLibWork;
		if (this.notify_pha == 1 || (this.notify_pha == 0 && this.notify_req_cnt != 0))
		{
			// The icon texture in font slot 9 is loaded lazily and freed in phase 4 once the queue
			// is empty.
			if (this.shared_data.sys_tex_font[9] == -1)
			{
				this.image_set_tbl(9);
			}
			this.notify_draw_tit = this.notify_tit[this.notify_draw_idx];
			this.notify_draw_mes = this.notify_mes[this.notify_draw_idx];
			this.notify_draw_idx++;
			if (this.notify_draw_idx >= 10)
			{
				this.notify_draw_idx = 0;
			}
			// The title is measured at size 28 and the message at 24. Size 32 is restored
			// afterwards. The box is the wider of the two plus 32.
			this.setFont(0, 28);
			int titleWidth = this.get_str_width(this.notify_draw_tit);
			this.setFont(0, 24);
			int mesWidth = this.get_str_width(this.notify_draw_mes);
			this.setFont(0, 32);
			if (mesWidth < titleWidth)
			{
				mesWidth = titleWidth;
			}
			this.notify_w = mesWidth + 32;
			this.notify_th = 46;
			this.notify_mh = 34;
			this.notify_h = this.notify_th + this.notify_mh;
			this.n_icon_w = 80;
			// Centers the icon and the box on a 960-wide screen. A text width of 300 gives
			// notify_w 332, n_icon_x (960-412)/2 = 274, and notify_x 354.
			this.n_icon_x = (960 - (this.n_icon_w + this.notify_w)) / 2;
			this.notify_x = this.n_icon_x + this.n_icon_w;
			// Starts just above the screen at -80, since notify_h is 46+34.
			this.notify_y = 0 - this.notify_h;
			this.notify_dy = 20;
			this.notify_spd = 20;
			this.notify_wait = 50;
			this.notify_pha = 2;
		}
		switch (this.notify_pha)
		{
		case 2:
			// At 20 per frame from -80 the banner passes -60, -40, -20 and 0, then reaches 20 and
			// is clamped there on the fifth frame.
			this.notify_y += this.notify_spd;
			if (this.notify_y >= this.notify_dy)
			{
				this.notify_y = this.notify_dy;
				this.notify_pha = 3;
			}
			break;
		case 3:
			// Holds for 50 frames. If more requests are pending, phase 1 lays out the next banner,
			// which restarts from y = -80 without sliding out first.
			this.notify_wait--;
			if (this.notify_wait <= 0)
			{
				this.notify_wait = 0;
				this.notify_req_cnt--;
				if (this.notify_req_cnt > 0)
				{
					this.notify_pha = 1;
					break;
				}
				this.notify_pha = 4;
			}
			break;
		case 4:
			this.notify_y -= this.notify_spd;
			if (this.notify_y <= 0 - this.notify_h)
			{
				this.notify_y = 0 - this.notify_h;
				this.notify_pha = 0;
				if (this.notify_req_cnt == 0 && this.shared_data.sys_tex_font[9] != -1)
				{
					this.deleteTexture2(this.shared_data.sys_tex_font[9]);
					this.shared_data.sys_tex_font[9] = -1;
				}
			}
			break;
		}
		if (this.notify_pha != 0)
		{
			// Draws the title band, message band, icon box and outline, then the two centered
			// strings and the icon, which is centered as a 64×64 sprite.
			this.__setColor(gameLib, 12632256);
			this._fillRect(this.notify_x, this.notify_y, this.notify_w, this.notify_th);
			this.__setColor(gameLib, 15790320);
			this._fillRect(this.notify_x, this.notify_y + this.notify_th, this.notify_w, this.notify_mh);
			this.__setColor(gameLib, 11652154);
			this._fillRect(this.n_icon_x, this.notify_y, this.n_icon_w, this.notify_h);
			this.__setColor(gameLib, 6316128);
			this._drawRect(this.n_icon_x, this.notify_y, this.n_icon_w + this.notify_w, this.notify_h);
			this.__setColor(gameLib, 0);
			this.setFont(0, 28);
			this.drawStringCenter(this.notify_draw_tit, this.notify_x + this.notify_w / 2, this.notify_y + (this.notify_th - 32) / 2);
			this.setFont(0, 24);
			this.drawStringCenter(this.notify_draw_mes, this.notify_x + this.notify_w / 2, this.notify_y + this.notify_th + (this.notify_mh - 24) / 2);
			this.setFont(0, 32);
			this.SprReq(this.shared_data.sys_tex_font[9], this.n_icon_x + (this.n_icon_w - 64) / 2, this.notify_y + (this.notify_h - 64) / 2, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0);
		}
	}

	/// <summary>
	/// Packs the first 8 bytes of each buffer into 16 bytes: bytes 0–7 hold the flags and bytes
	/// 8–15 the sent marks. Each buffer needs at least 8 bytes. Returns 16, or -1 after 5 failed
	/// attempts.
	/// </summary>
	private int game_center_data_save()
	{
		FileStream fileStream = null;
		byte[] array = new byte[16];
		string path = "gc_save";
		int size = 16;
		Buffer.BlockCopy(this.game_center_save, 0, array, 0, 8);
		Buffer.BlockCopy(this.game_center_save_trans, 0, array, 8, 8);
		int retry;
		for (retry = 0; retry < 5; retry++)
		{
			int error = 0;
			try
			{
				// OpenOrCreate does not truncate the file, but the write always covers the first
				// 16 bytes.
				fileStream = new FileStream(this.mem_path + path, FileMode.OpenOrCreate, FileAccess.Write);
				fileStream.Write(array, 0, size);
			}
			catch (Exception)
			{
				error = 1;
			}
			finally
			{
				try
				{
					if (fileStream != null)
					{
						fileStream.Close();
						fileStream.Dispose();
					}
				}
				catch (Exception)
				{
					error = 1;
				}
			}
			if (error == 0)
			{
				break;
			}
		}
		if (retry >= 5)
		{
			return -1;
		}
		return size;
	}

	/// <summary>
	/// Reads the whole file and copies at most 16 bytes back. Returns the byte count used, or -1
	/// after 5 failed attempts, for example when no file exists.
	/// </summary>
	private int game_center_data_load()
	{
		FileStream fileStream = null;
		byte[] array = null;
		string path = "gc_save";
		int size = 16;
		int retry;
		for (retry = 0; retry < 5; retry++)
		{
			int error = 0;
			try
			{
				fileStream = new FileStream(this.mem_path + path, FileMode.Open, FileAccess.Read);
				int remain = (int)fileStream.Length;
				if (array != null)
				{
					array = null;
				}
				array = new byte[remain];
				int offset = 0;
				// Read may return fewer bytes than asked for, so the loop keeps reading until
				// remain reaches 0.
				while (remain > 0)
				{
					int read = fileStream.Read(array, offset, remain);
					offset += read;
					remain -= read;
				}
			}
			catch (Exception)
			{
				error = 1;
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
					fileStream.Dispose();
				}
			}
			if (error == 0)
			{
				break;
			}
		}
		if (retry >= 5)
		{
			return -1;
		}
		// A 12-byte file gives 8 bytes to the save buffer and 4 to the trans buffer. A 5-byte file
		// fills only 5 save bytes and leaves the trans buffer unchanged.
		if (size > array.Length)
		{
			size = array.Length;
		}
		Buffer.BlockCopy(array, 0, this.game_center_save, 0, Math.Min(size, 8));
		if (size > 8)
		{
			Buffer.BlockCopy(array, 8, this.game_center_save_trans, 0, size - 8);
		}
		return size;
	}

	private void gms_sign_in_btn_ctrl_init()
	{
		this.gms_sign_in_btn_ctrl_wait = 0;
		this.gms_sign_in_btn_ctrl_draw = 0;
		this.gms_sign_in_btn_ctrl_mode = 0;
	}

	/// <summary>
	/// Mode 0 hides the button. Any other mode turns drawing on and stores mode-1.
	/// </summary>
	private void gms_sign_in_btn_ctrl_draw_req(int mode)
	{
		if (mode == 0)
		{
			this.gms_sign_in_btn_ctrl_draw = 0;
			this.gms_sign_in_btn_ctrl_mode = 0;
			return;
		}
		this.gms_sign_in_btn_ctrl_draw = 1;
		this.gms_sign_in_btn_ctrl_mode = mode - 1;
	}

	/// <summary>
	/// mode is a bitmask: bit 1 registers the touch area and handles presses, bit 2 draws. The
	/// button sits at x = 960-246-23 = 691, y = 5, and is 246×84.
	/// </summary>
	private void gms_sign_in_btn_ctrl(gameSystem.GameLib app, int mode)
	{
		int keyNo = 42;
		int btnW = 246;
		int btnH = 84;
		int ux = 960 - btnW - 23;
		int uy = 5;
		long keyBit = 1L << keyNo;
		if ((mode & 1) != 0)
		{
			this.sys_key_req(keyNo, ux, uy, btnW, btnH, 1, 1);
		}
		if ((mode & 2) != 0)
		{
			// While unavailable, the sprite in font slot 7 is drawn. Otherwise a window with a
			// localized sign-out label is drawn.
			if (!this.gc_isGameCenterAvailable())
			{
				int ofsX = 8;
				int ofsY = 10;
				this.SprReq(this.shared_data.sys_tex_font[7], ux + ofsX, uy + ofsY, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0);
			}
			else
			{
				int ofsX = 8;
				int ofsY = 8;
				this.window_draw3(app, ux + ofsX, uy + ofsY, btnW - ofsX * 2, btnH - ofsY * 2, 32);
				this.__setColor(app, 16777215);
				this.setHutiColor(app, 0);
				string str;
				if (gameSystem.japan)
				{
					str = "ログアウト";
				}
				else
				{
					str = "Sign Out";
				}
				this.drawString_sub(app, str, ux + btnW / 2, uy + (btnH - this.font_size) / 2, 5);
			}
		}
		if ((mode & 1) != 0)
		{
			// A press toggles sign-in and records 1 or 0 in sys_save[50] before saving. The wait
			// of 4 then ignores presses for four calls, and gc_achivement_ctrl also ignores input
			// during that time.
			if (this.gms_sign_in_btn_ctrl_wait == 0)
			{
				if ((app.joyTrg & keyBit) != 0L)
				{
					this.snd_req_sub(app, 16, 1);
					if (!this.gc_isGameCenterAvailable())
					{
						this.gc_SignIn();
						app.sys_save[50] = 1;
					}
					else
					{
						this.gc_SignOut();
						app.sys_save[50] = 0;
					}
					this.gms_sign_in_btn_ctrl_wait = 4;
					this.data_idx_save(app, app.sys_save, 0, 0, 256);
				}
			}
			else
			{
				this.gms_sign_in_btn_ctrl_wait--;
			}
		}
	}

	/// <summary>
	/// The button is centered at x = (960-110)/2 = 425, y = 500, and is registered and drawn only
	/// while available. A press selects mode 2 and sets access to 1, which starts game_center_ctrl.
	/// </summary>
	private void gc_achivement_ctrl(gameSystem.GameLib app, int mode)
	{
		int keyNo = 41;
		int btnW = 110;
		int btnH = 84;
		int ux = (960 - btnW) / 2;
		int uy = 500;
		long keyBit = 1L << keyNo;
		if ((mode & 1) != 0 && this.gc_isGameCenterAvailable() && this.gms_sign_in_btn_ctrl_wait == 0)
		{
			this.sys_key_req(keyNo, ux, uy, btnW, btnH, 1, 1);
			if ((app.joyTrg & keyBit) != 0L)
			{
				this.snd_req_sub(app, 16, 1);
				this.game_center_access_mode = 2;
				this.game_center_access = 1;
			}
		}
		if ((mode & 2) != 0 && this.gc_isGameCenterAvailable())
		{
			this.SprReq(this.shared_data.sys_tex_font[8], ux + (btnW - 90) / 2, uy + (btnH - 64) / 2, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0);
		}
	}

	private void gpg_key_init(gameSystem.GameLib app)
	{
		this.gms_sign_in_btn_ctrl_init();
	}

	/// <summary>
	/// Input pass uses mode bit 1. gpg_key_draw passes bit 2 for drawing.
	/// </summary>
	private void gpg_key_ctrl(gameSystem.GameLib app)
	{
		this.gms_sign_in_btn_ctrl(app, 1);
		this.gc_achivement_ctrl(app, 1);
	}

	private void gpg_key_draw(gameSystem.GameLib app)
	{
		this.gms_sign_in_btn_ctrl(app, 2);
		this.gc_achivement_ctrl(app, 2);
	}

	/// <summary>
	/// Slots 1–5 only. g2d_init leaves slot 0 null.
	/// </summary>
	public void g2d_camera_enable()
	{
		for (int i = 1; i < 6; i++)
		{
			if (this.gcam_tbl[i] != null)
			{
				this.gcam_tbl[i].camera.enabled = true;
			}
		}
	}

	public void g2d_camera_disable()
	{
		for (int i = 1; i < 6; i++)
		{
			if (this.gcam_tbl[i] != null)
			{
				this.gcam_tbl[i].camera.enabled = false;
			}
		}
	}

	/// <summary>
	/// Clears the main camera's culling mask and creates one camera and one mesh object per layer
	/// 1–5. It also allocates 2000 quad request slots of 4 vertices each and 10 clip save slots.
	/// </summary>
	private void g2d_init(int w, int h)
	{
		this.camera.cullingMask = 0;
		this.gcam_tbl[0] = null;
		for (int i = 1; i < 6; i++)
		{
			this.gcam_tbl[i] = new GameObject();
			this.gcam_tbl[i].name = "camera " + i;
			this.gcam_tbl[i].AddComponent<Camera>();
			if (i == 1)
			{
				this.gcam_tbl[i].camera.clearFlags = CameraClearFlags.Color;
				this.gcam_tbl[i].camera.backgroundColor = new Color(0f, 0f, 0f);
			}
			else
			{
				this.gcam_tbl[i].camera.clearFlags = CameraClearFlags.Depth;
			}
			this.gcam_tbl[i].camera.clearFlags = CameraClearFlags.Depth;
			this.gobj2d_tbl[i] = new GameObject();
			this.gobj2d_tbl[i].name = "mesh " + i;
			this.gobj2d_tbl[i].AddComponent<MeshFilter>();
			this.gobj2d_tbl[i].AddComponent<MeshRenderer>();
			MeshRenderer component = this.gobj2d_tbl[i].GetComponent<MeshRenderer>();
			component.receiveShadows = false;
			component.castShadows = false;
			MeshFilter component2 = this.gobj2d_tbl[i].GetComponent<MeshFilter>();
			component2.mesh = new Mesh();
			this.layer_zoom[i] = 1f;
		}
		this.mtl_dict = new Dictionary<long, int>();
		this.mtl_idx = 0;
		for (int i = 0; i < 2000; i++)
		{
			this.req_vert[i] = new Vector3[4];
			this.req_uv[i] = new Vector2[4];
			this.req_col[i] = new Color[4];
		}
		this.pofs = 0f;
		this.draw_pofs = 0f;
		this.tex_font_init();
		for (int i = 0; i < 10; i++)
		{
			this.save_clip[i] = new int[4];
		}
		this.disp_width = w;
		this.disp_height = h;
		this.setClip(-this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height);
		this.save_clip_idx = 0;
		this.clip_enable_flg = true;
	}

	private void g2d_camera_init(float zoom)
	{
		// Fits the display into the screen at the smaller scale and letterboxes it. For 1920×1080
		// pixels and a 960×640 display, the scale is min(2, 1.6875) = 1.6875. That gives a
		// 1620×1080 view with offsetX 150 and offsetY 0.
		float scaleX = (float)this.camera.pixelWidth / (float)this.disp_width;
		float scaleY = (float)this.camera.pixelHeight / (float)this.disp_height;
		if (scaleX < scaleY)
		{
			this.view_scale = scaleX;
		}
		else
		{
			this.view_scale = scaleY;
		}
		float width = (float)this.disp_width * this.view_scale;
		float height = (float)this.disp_height * this.view_scale;
		float offsetX = ((float)this.camera.pixelWidth - width) / 2f;
		float offsetY = ((float)this.camera.pixelHeight - height) / 2f;
		bool flag = true;
		// Depth and culling mask both come from cam_layer, so each camera renders only its own
		// layer's mesh, in layer order.
		this.gcam.camera.depth = (float)this.cam_layer;
		this.gcam.camera.cullingMask = 1 << this.cam_layer;
		if (flag)
		{
			this.gcam.camera.rect = new Rect(offsetX / (float)this.camera.pixelWidth, offsetY / (float)this.camera.pixelHeight, width / (float)this.camera.pixelWidth, height / (float)this.camera.pixelHeight);
			// Half the display height divided by zoom. With 640 and zoom 1 this is 320, so one
			// world unit equals one display pixel.
			this.gcam.camera.orthographicSize = (float)(this.disp_height / 2) / zoom;
		}
		this.view_x = offsetX;
		this.view_y = offsetY;
		this.gcam.camera.orthographic = true;
		this.gcam.camera.near = 0.3f;
		this.gcam.camera.far = 2001f;
		// The camera sits at z 2000 with near 0.3 and far 2001. Rotation (1,0,0,0) is 180° about
		// X, so it looks down -Z with y growing downward. The screen_rotate case turns 180° about
		// Y instead, which flips x rather than y.
		this.gcam.camera.transform.position = new Vector3(this.disp_width / 2 + 0.5f, this.disp_height / 2 + 0.5f, 2000f);
		if (this.screen_rotate == 0)
		{
			this.gcam.camera.transform.rotation = new Quaternion(1f, 0f, 0f, 0f);
		}
		else
		{
			this.gcam.camera.transform.rotation = new Quaternion(0f, 1f, 0f, 0f);
		}
	}

	/// <summary>
	/// Takes an explicit viewport in screen pixels, and the orthographic height comes from h2
	/// instead of the display size.
	/// </summary>
	private void g2d_camera_init(float zoom, float x, float y, float w, float h, float w2, float h2, float cx, float cy)
	{
		bool flag = true;
		this.gcam.camera.depth = (float)this.cam_layer;
		this.gcam.camera.cullingMask = 1 << this.cam_layer;
		if (flag)
		{
			this.gcam.camera.rect = new Rect(x / (float)this.camera.pixelWidth, y / (float)this.camera.pixelHeight, w / (float)this.camera.pixelWidth, h / (float)this.camera.pixelHeight);
			this.gcam.camera.orthographicSize = h2 / 2f / zoom;
		}
		this.gcam.camera.orthographic = true;
		this.gcam.camera.near = 0.3f;
		this.gcam.camera.far = 2001f;
		this.gcam.camera.transform.position = new Vector3(cx + 0.5f, cy + 0.5f, 2000f);
		this.gcam.camera.transform.rotation = new Quaternion(1f, 0f, 0f, 0f);
	}

	/// <summary>
	/// Deactivates every layer, resets the request counters and returns to layer 1. Needs gcam_tbl
	/// filled by g2d_init.
	/// </summary>
	public void req_init()
	{
		for (int i = 1; i < 6; i++)
		{
			this.gcam_tbl[i].SetActiveRecursively(false);
			this.gobj2d_tbl[i].SetActiveRecursively(false);
		}
		this.req_cnt = 0;
		this.g3d_req_cnt = 0;
		this.cam_layer = 1;
		if (this.gameLibWork.game_end_flg == 4)
		{
			this.gameLibWork.game_end_flg = 0;
		}
	}

	/// <summary>
	/// Binds the current cam_layer's camera and mesh and activates them.
	/// </summary>
	public void g2d_req_init(float zoom)
	{
		this.gcam = this.gcam_tbl[this.cam_layer];
		this.gobj2d = this.gobj2d_tbl[this.cam_layer];
		this.g2d_camera_init(zoom);
		this.gobj2d.layer = this.cam_layer;
		this.gcam.SetActiveRecursively(true);
		this.gobj2d.SetActiveRecursively(true);
	}

	public void g2d_req_init(float zoom, float x, float y, float w, float h, float cx, float cy)
	{
		this.gcam = this.gcam_tbl[this.cam_layer];
		this.gobj2d = this.gobj2d_tbl[this.cam_layer];
		// Converts a top-down y into a bottom-up viewport y on a 640-high display. y=100, h=200
		// gives 640-300 = 340, which is then scaled and offset by the letterbox.
		y = 640f - (y + h);
		this.g2d_camera_init(zoom, this.view_x + x * this.view_scale, this.view_y + y * this.view_scale, w * this.view_scale, h * this.view_scale, w, h, cx, cy);
		this.gobj2d.layer = this.cam_layer;
		this.gcam.SetActiveRecursively(true);
		this.gobj2d.SetActiveRecursively(true);
	}

	/// <summary>
	/// Returns 1 when mat_name exactly equals one of the two listed instance names, and 0
	/// otherwise.
	/// </summary>
	public int KasanMaterialChk(string mat_name)
	{
		int found = 0;
		string[] array = new string[]
		{
			"mon08_2 (Instance)",
			"mon08_g_2 (Instance)"
		};
		int count = array.Length;
		for (int i = 0; i < count; i++)
		{
			if (array[i] == mat_name)
			{
				found = 1;
			}
		}
		return found;
	}

	public Material makeMaterial(int properties_idx, int zwrite_idx, int dblend_idx, int cull_idx, int bind_idx, int combine_idx, int light_idx, int tno, int reset_mode)
	{
		// Packs each index into one decimal digit and tno into three digits. For properties 2,
		// zwrite 1, blend 3, cull 0, bind 1, combine 4, light 0, the sum is 410312, and with tno 7
		// the key becomes 410312007. Keys stay distinct only with indices 0–9 and tno 0–999.
		long key = (long)properties_idx + (long)(zwrite_idx * 10) + (long)(dblend_idx * 100) + (long)(cull_idx * 1000) + (long)(bind_idx * 10000) + (long)(combine_idx * 100000) + (long)(light_idx * 1000000);
		key = key * 1000L + (long)tno;
		int reuseIdx = -1;
		// A nonzero reset_mode drops the cached entry but keeps its slot, so the rebuilt material
		// goes into the same mtl_tbl index.
		if (reset_mode != 0 && this.mtl_dict.ContainsKey(key))
		{
			reuseIdx = this.mtl_dict[key];
			this.mtl_tbl[reuseIdx] = null;
			this.mtl_dict.Remove(key);
		}
		Material result;
		if (this.mtl_dict.ContainsKey(key))
		{
			int idx = this.mtl_dict[key];
			result = this.mtl_tbl[idx];
		}
		else
		{
			// Shader source is built from the lookup tables. The Properties block and SetTexture
			// stage appear only when bind_idx is 1.
			string text = "Shader \"Material\" {";
			if (bind_idx == 1)
			{
				text = text + "\tProperties {\t\t_MainTex (\"Texture\", 2D) = \"white\" {}\t" + this.properties_tbl[properties_idx] + "\t}";
			}
			text = string.Concat(new string[]
			{
				text,
				"\tSubShader {\t\tPass {\t\t",
				this.zwrite_tbl[zwrite_idx],
				"\t\t",
				this.blend_tbl[dblend_idx],
				"\t\t",
				this.cull_tbl[cull_idx],
				"\t\t",
				this.lighting_tbl[light_idx],
				"\tZTest Less\tAlphaTest Greater 0\t\t\tBindChannels {\t\t\t\tBind \"Vertex\", vertex\t\t\t\tBind \"Color\", color\t\t\t",
				this.bind_tbl[bind_idx],
				"\t\t\t}"
			});
			if (bind_idx == 1)
			{
				text = text + "\t\t\tSetTexture [_MainTex] {\t\t\t" + this.combine_tbl[combine_idx] + "\t\t\t}";
			}
			text += "} } }";
			if (reuseIdx == -1)
			{
				this.mtl_dict.Add(key, this.mtl_idx);
				result = (this.mtl_tbl[this.mtl_idx] = new Material(text));
				this.mtl_idx++;
			}
			else
			{
				this.mtl_dict.Add(key, reuseIdx);
				result = (this.mtl_tbl[reuseIdx] = new Material(text));
			}
		}
		// The texture from tex_tbl[tno] is assigned on every call, cache hits included.
		if (bind_idx == 1)
		{
			result.mainTexture = this.tex_tbl[tno];
		}
		return result;
	}

	/// <summary>
	/// Only sets a deferred-deletion flag, and only when the object exists. Nothing is destroyed
	/// here.
	/// </summary>
	public void deleteGameObjectRec(int no)
	{
		if (GSYS.cobj_data_obj[no] != null)
		{
			this.cobj_data_del_flg[no] = true;
		}
	}

	public void deleteTexRec(int no)
	{
		if (no >= 0 && this.tex_tbl[no] != null)
		{
			this.cobj_tex_del_flg[no] = true;
		}
	}

	/// <summary>
	/// Drops the references in the first 300 material slots.
	/// </summary>
	private void deleteMaterial()
	{
		for (int i = 0; i < 300; i++)
		{
			if (this.mtl_tbl[i] != null)
			{
				this.mtl_tbl[i] = null;
			}
		}
	}
}
