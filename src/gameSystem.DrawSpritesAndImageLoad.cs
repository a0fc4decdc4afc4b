/*
 * Draws 2D sprites, text, rectangles and circles, loads and frees textures, picks battle voices,
 * and reads and writes save records, all as members of the partial gameSystem class. Most drawing
 * helpers follow one pattern: they double coordinates when draw_pos_bai_flg or draw_cut_bai_flg is
 * set, add shared_data.sys_2d_ofs_x/y, and then forward to drawImage or another low-level call.
 * Texture slots live in shared_data.all_img, where -1 marks an empty slot. The pattern loaders
 * fill app.all_idx and app.all_ptn, and draw_ptn_sub2/draw_ptn_sub2f later read those tables to
 * find the image slot and the source rectangle for a pattern number.
 */
using System;
using System.IO;
using UnityEngine;

public partial class gameSystem {

		/// <summary>
		/// Clears the boss-voice state, then picks a voice only when sys_save[KEY_DIR_15] is
		/// nonzero and sys_save[KEY_DIR_8] is zero. Row 0 of btl_voi_start_tbl is read as pairs: a
		/// start offset and, in the next column, a count. The voice is start + srnd % count, so
		/// each count column used as a modulus must be nonzero. Listed battle numbers use fixed
		/// boss pairs. Every other battle number picks a pair through scr_hensu and clears the boss
		/// flag.
		/// </summary>
		private void btl_voi_data_set(GameLib app, int btl_no) {
			app.btl_voi_boss_idx = -1;
			app.btl_in_boss_voi_flg = false;
			if ((app.sys_save[KEY_DIR_15] != 0) && (app.sys_save[KEY_DIR_8] == 0)) {
				app.btl_voi_road_idx++;
				// btl_voi_road_idx cycles 0,1,2, but btl_voi_road_idx2 uses ">" and cycles 0 to 3.
				// For example, 3 becomes 4, fails the test and wraps to 0.
				if (app.btl_voi_road_idx >= 3) {
					app.btl_voi_road_idx = 0;
				}
				app.btl_voi_road_idx2++;
				if (app.btl_voi_road_idx2 > 3) {
					app.btl_voi_road_idx2 = 0;
				}
				app.btl_in_boss_voi_flg = true;
				int tbl_no, va;
				if ((btl_no == 61) || (btl_no == 69) || (btl_no == 83)) {
					app.btl_voi_boss_idx = 0;
					tbl_no = srnd(app) % (int)btl_voi_start_tbl[0, 9];
					app.btl_in_voi_idx = (short)(KEY_DIR_28 + (int)btl_voi_start_tbl[0, 8] + tbl_no);
					app.btl_start_mov_wait = KEY_DIR_8;
					// Only the first entry of the pair keeps the shorter KEY_DIR_8 wait. Any other
					// randomly picked entry gets KEY_DIR_18.
					if (tbl_no != 0) {
						app.btl_start_mov_wait = KEY_DIR_18;
					}
				} else if ((btl_no == 68) || (btl_no == 78)) {
					app.btl_voi_boss_idx = 1;
					tbl_no = srnd(app) % (int)btl_voi_start_tbl[0, KEY_DIR_1];
					app.btl_in_voi_idx = (short)(KEY_DIR_28 + (int)btl_voi_start_tbl[0, KEY_DIR_0] + tbl_no);
					app.btl_start_mov_wait = KEY_DIR_28;
					if (tbl_no != 0) {
						app.btl_start_mov_wait = KEY_DIR_18;
					}
				} else if (btl_no == 71) {
					app.btl_voi_boss_idx = 2;
					app.btl_in_voi_idx = (short)(KEY_DIR_28 + (int)btl_voi_start_tbl[0, 14]);
					app.btl_start_mov_wait = KEY_DIR_18;
				} else if (btl_no == 77) {
					app.btl_voi_boss_idx = 2;
					app.btl_in_voi_idx = (short)(KEY_DIR_28 + (int)btl_voi_start_tbl[0, KEY_DIR_4]);
					app.btl_start_mov_wait = KEY_DIR_18;
				} else if (btl_no == 84) {
					app.btl_voi_boss_idx = 3;
					app.btl_in_voi_idx = (short)(KEY_DIR_28 + (int)btl_voi_start_tbl[0, 10] + srnd(app) % (int)btl_voi_start_tbl[0, 11]);
					app.btl_start_mov_wait = KEY_DIR_8;
				} else if (btl_no == 85) {
					app.btl_voi_boss_idx = 4;
					app.btl_in_voi_idx = (short)(KEY_DIR_28 + (int)btl_voi_start_tbl[0, KEY_DIR_6] + srnd(app) % (int)btl_voi_start_tbl[0, KEY_DIR_7]);
					app.btl_start_mov_wait = KEY_DIR_SC_DN;
				} else {
					// A random party index in [0, btl_ply_max) selects a scr_hensu value va, and
					// columns va*2 and va*2+1 become the start/count pair. btl_ply_max must be
					// nonzero. This branch leaves btl_start_mov_wait unchanged.
					va = app.scr_hensu[269 + srnd(app) % app.btl_ply_max];
					app.btl_in_voi_idx = (short)(KEY_DIR_28 + (int)btl_voi_start_tbl[0, (va * 2)] + srnd(app) % (int)btl_voi_start_tbl[0, (va * 2) + 1]);
					app.btl_in_boss_voi_flg = false;
				}
				Velroren.SndDrv.voi_table_set(Glb.GTbl.sample_table, app.btl_in_voi_idx, 1);
			}
			return;
		}
		
		
		private void btl_voi_all_release() {
			// Releases the sound slots from SeMax up to, but not including, SeMax2. It then raises
			// the shared unload-request flag.
			for (int idx = Glb.Def.SeMax; idx < Glb.Def.SeMax2; idx++) {
				Velroren.SndDrv.snd_dat_release(idx);
			}
			GSYS.res_unload_req_flg = 1;
			return;
		}
		
		private bool voice_isplay() {
			return Velroren.SndDrv.voice_isplaying();
		}
		
		private void _drawString(string str, int x, int y) {
			// Doubling comes before the offset, so the offset itself is never scaled. For example,
			// x=10 with the flag set and sys_2d_ofs_x=4 gives 24.
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			drawString(str, x, y);
			return;
		}
		
		private void drawStringCenter(string str, int x, int y) {
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			_drawStringCenter(str, x, y);
			return;
		}
		
		private void str_canvas_flush() {
		}
		
		private int srnd(GameLib app) {
			// Xorshift-style generator over the four state words srnd_x..srnd_w. Each call shifts
			// the words down one place and computes a new srnd_w from the old x and w. Masking
			// with 0x7fffffff keeps the result non-negative, so callers can use % directly.
			long t = app.srnd_x ^ (app.srnd_x << 11);
			app.srnd_x = app.srnd_y;
			app.srnd_y = app.srnd_z;
			app.srnd_z = app.srnd_w;
			app.srnd_w = app.srnd_w ^ (app.srnd_w >> KEY_DIR_7) ^ ((t) ^ (t >> 8));
			return (int)(app.srnd_w & 0x7fffffff);
		}
		
		private void bgm_stop(GameLib app) {
			Velroren.SndDrv.se_stop(Velroren.AudioTable.CH_BGM);
			// -1 records that no BGM is playing.
			shared_data.bgm_no = -1;
			return;
		}
		
		private int get_str_width(string str) {
			return str_getWidth(str);
		}
		
		private int get_sqrt(GameLib app, long r) {
			return get_sqrt(r);
		}
		
		private void data_move_byte2byte(sbyte[] dbuf, sbyte[] sbuf, int dofs, int sofs, int size) {
			// Copies size elements from sbuf[sofs..] to dbuf[dofs..]. Both arrays must be large
			// enough, because no bounds adjustment is made.
			int d = dofs;
			for (int s = sofs; s < sofs + size; s++) {
				dbuf[d++] = sbuf[s];
			}
			return;
		}
		
		private void data_move_short2byte(sbyte[] bbuf, short[] sbuf, int bofs, int sofs, int size) {
			int d = bofs;
			// Writes each short as two bytes, low byte first. size counts shorts, so 2*size bytes
			// are written. For example, 0x1234 becomes 0x34, 0x12.
			for (int s = sofs; s < sofs + size; s++) {
				bbuf[d++] = (sbyte)(sbuf[s] & 0xff);
				bbuf[d++] = (sbyte)((sbuf[s] >> 8) & 0xff);
			}
			return;
		}
		
		private void data_move_byte2short(short[] sbuf, sbyte[] bbuf, int sofs, int bofs, int size) {
			int s = bofs;
			for (int d = sofs; d < sofs + size; d++) {
				// C# evaluates operands left to right, so the first s++ reads the low byte and the
				// second reads the high byte. For example, 0x34, 0x12 gives 0x34 + 0x12*0x100 =
				// 0x1234. Results above 0x7fff wrap to negative shorts in the cast.
				sbuf[d] = (short)((bbuf[s++] & 0xff) + ((bbuf[s++] & 0xff) * 0x100));
			}
			return;
		}
		
		private int setRecord(GameLib app, int num, sbyte[] data, int len) {
			FileStream fs = null;
			// Copies the first len bytes of the signed buffer into a byte array for FileStream.
			byte[] buf = new byte[len];
			System.Buffer.BlockCopy(data, 0, buf, 0, len);
			int n;
			// Tries up to five times to create or truncate mem_path + "savedataN" and write the
			// bytes. An error while opening, writing or closing counts as a failed attempt. The
			// method returns -1 after five failures and len on success.
			for (n = 0; n < 5; n++) {
				bool err = false;
				try {
					fs = new FileStream(this.mem_path + string.Format("savedata{0}", num), FileMode.Create, FileAccess.Write);
					fs.Write(buf, 0, len);
				} catch(Exception) {
					err = true;
				} finally {
					try {
						if (fs != null) {
							fs.Close();
							fs.Dispose();
						}
					} catch(Exception) {
						err = true;
					}
				}
				if (err == false) {
					break;
				}
			}
			if (n >= 5) {
				return -1;
			}
			return len;
		}
		
		private int getRecord(GameLib app, int num, sbyte[] data, int len) {
			FileStream fs = null;
			byte[] buf = null;
			int r, rl, pos, size; bool err = false;
			// Opens savedataN up to five times and reads the whole file. The inner loop repeats
			// Read until all bytes are in, because a single Read may return fewer bytes than
			// asked.
			for (r = 0; r < 5; r++) {
				err = false;
				try {
					fs = new FileStream(this.mem_path + string.Format("savedata{0}", num), FileMode.Open, FileAccess.Read);
					size = (int)fs.Length;
					if (buf != null) {
						buf = null;
					}
					buf = new byte[size];
					pos = 0;
					while (size > 0) {
						rl = fs.Read(buf, pos, size);
						pos += rl;
						size -= rl;
					}
				} catch(Exception) {
					err = true;
				} finally {
					if (fs != null) {
						fs.Close();
						fs.Dispose();
					}
				}
				if (err == false) {
					break;
				}
			}
			if (r >= 5) {
				return -1;
			}
			
			// Copies at most len bytes. A shorter file returns its own length, so the caller
			// learns how many bytes of data are valid.
			if (len > buf.Length) {
				len = buf.Length;
			}
			System.Buffer.BlockCopy(buf, 0, data, 0, len);
			return len;
		}
		
		private int java_get_bar_data(GameLib app, int name, sbyte[] buff, int pack, int ofs) {
			return 0;
		}
		
		private void drawAtPointMapBuff_Write_id(int tex_idx, int x, int y, int wx, int wy, int szx, int szy, int mode) {
			// Position and cut size are scaled by separate flags. The screen offset, plus
			// offwidth/offheight, is added only when mode is nonzero. Nothing is drawn for tex_idx
			// -1.
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			if (draw_cut_bai_flg != 0) {
				wx *= 2;
				wy *= 2;
				szx *= 2;
				szy *= 2;
			}
			if (mode != 0) {
				x += shared_data.sys_2d_ofs_x + shared_data.offwidth;
				y += shared_data.sys_2d_ofs_y + shared_data.offheight;
			}
			if (tex_idx != -1)  {
				Color col = new Color(1f, 1f, 1f, 1f);
				drawImage(tex_idx, x, y, wx, wy, szx, szy, 1f, 1f, 0, 0, 0, col, col, col, col, 0, 0);
			}
			return;
		}
		
		private void _drawRect(int x, int y, int sx, int sy) {
			// Unlike the text helpers, the pos flag here also doubles the rectangle size.
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
				sx *= 2;
				sy *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			drawRect(x, y, sx, sy);
			return;
		}
		
		private void Iimage_free(int num) {
			// Does nothing on an empty slot. Type 1 marks a texture loaded from PNG, which needs
			// deleteTexture2, so the type must be reset to 0 along with the slot.
			if (shared_data.all_img[num] != -1) {
				if (img_load_type[num] == 1) {
					deleteTexture2(shared_data.all_img[num]);
				} else {
					deleteTexture(shared_data.all_img[num]);
				}
				shared_data.all_img[num] = -1;
				img_load_type[num] = 0;
				GSYS.res_unload_req_flg = 1;
			
			}
			return;
		}
		
		private void spr_req_font_set(int no) {
		}
		
		private void set_tex_pofs(float _pofs) {
			pofs = _pofs;
			return;
		}
		
		private void tex_req_start(int num) {
		}
		
		private void tex_req_end() {
			return;
		}
		
		
		private void java_image_ptn_set_sub(GameLib app, int name, int imgIdx, short[] ptnTbl, int ptnIdx, int num, int pal, int pat_cnt, int cen_flg) {
		}
		
		private int java_image_set(sbyte[] buf, int imgIdx, int size) {
			// Frees the slot first so an existing texture isn't overwritten. It then copies size
			// bytes and stores the new handle in the same slot.
			Iimage_free(imgIdx);
			byte[] buff = new byte[size];
			System.Buffer.BlockCopy(buf, 0, buff, 0, size);
			shared_data.all_img[imgIdx] = makeTexture(imgIdx, buff, 1);
			return shared_data.all_img[imgIdx];
		}
		
		private int Iget_image_width(int no) {
			// -1 means no texture, so width and height report 0 instead of calling the texture
			// API.
			if (no != -1) {
				return tex_getWidth(no);
			}
			return 0;
		}
		
		private int Iget_image_height(int no) {
			if (no != -1) {
				return tex_getHeight(no);
			}
			return 0;
		}
		
		private void SprReq(int no, int x, int y, int cutx, int cuty, int sizex, int sizey, int cenx, int ceny, int zoomx, int zoomy, int turn, int pri, int flg) {
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			if (no != -1) {
				// cutx -1 means "whole texture": the cut starts at 0,0 and the size comes from the
				// texture. The cut is then doubled if draw_cut_bai_flg is set. Zoom is a
				// percentage, so 100 means scale 1.
				if (cutx == -1) {
					cutx = 0;
					cuty = 0;
					sizex = tex_getWidth(no);
					sizey = tex_getHeight(no);
				}
				if (draw_cut_bai_flg != 0) {
					cutx *= 2;
					cuty *= 2;
					sizex *= 2;
					sizey *= 2;
					cenx *= 2;
					ceny *= 2;
				}
				Color col = new Color(1f, 1f, 1f, 1f);
				drawImage(no, x, y, cutx, cuty, sizex, sizey, zoomx / 100f, zoomy / 100f, 0, 0, 0, col, col, col, col, 0, shared_data.sprite_hanten_flg);
			}
			return;
		}
		
		private void SprReqSub(int no, int x, int y, int cutx, int cuty, int sizex, int sizey, int cenx, int ceny, int zoomx, int zoomy, int turn, int pri, int flg, int alpha, int rgb_alpha) {
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			if (no != -1) {
				if (cutx == -1) {
					cutx = 0;
					cuty = 0;
					sizex = tex_getWidth(no);
					sizey = tex_getHeight(no);
				}
				if (draw_cut_bai_flg != 0) {
					cutx *= 2;
					cuty *= 2;
					sizex *= 2;
					sizey *= 2;
					cenx *= 2;
					ceny *= 2;
				}
				Color col;
				float alpha_f = 1.0f;
				float rgb_alpha_f = 1.0f, rgb_alpha_fr, rgb_alpha_fg, rgb_alpha_fb;
				rgb_alpha_fr = rgb_alpha_fg = rgb_alpha_fb = rgb_alpha_f;
				// rgb_alpha and alpha are percentages, so 50 becomes 0.5. rgb_alpha scales all
				// three colour channels equally and alpha sets opacity.
				if (rgb_alpha != 100) {
					rgb_alpha_f = rgb_alpha / 100f;
					rgb_alpha_fr = rgb_alpha_f;
					rgb_alpha_fg = rgb_alpha_f;
					rgb_alpha_fb = rgb_alpha_f;
				}
				if (alpha != 100) {
					alpha_f = alpha / 100f;
				}
				// Flag 0x1000 is turned into 16 for drawImage. Flag 0x2000 forces brightness 0.3
				// and passes through unchanged. Any other flag becomes 0.
				if (flg == 0x1000) {
					flg = 16;
				} else if (flg == 0x2000) {
					float br = 0.3f;
					rgb_alpha_fr = br;
					rgb_alpha_fg = br;
					rgb_alpha_fb = br;
				} else {
					flg = 0;
				}
				col = new Color(rgb_alpha_fb, rgb_alpha_fg, rgb_alpha_fr, alpha_f);
				// Rotation by turn pivots on the centre of the cut, computed after any doubling.
				drawImage(no, x, y, cutx, cuty, sizex, sizey, zoomx / 100f, zoomy / 100f, turn, (sizex / 2), (sizey / 2), col, col, col, col, flg, shared_data.sprite_hanten_flg);
			}
			return;
		}
		
		private void SprReqSubF(int no, int x, int y, int cutx, int cuty, int sizex, int sizey, int cenx, int ceny, float zoomx, float zoomy, int turn, int pri, int flg, int alpha, int rgb_alpha) {
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			if (no != -1) {
				if (cutx == -1) {
					cutx = 0;
					cuty = 0;
					sizex = tex_getWidth(no);
					sizey = tex_getHeight(no);
				}
				if (draw_cut_bai_flg != 0) {
					cutx *= 2;
					cuty *= 2;
					sizex *= 2;
					sizey *= 2;
					cenx *= 2;
					ceny *= 2;
				}
				Color col;
				float alpha_f = 1.0f;
				float rgb_alpha_f = 1.0f, rgb_alpha_fr, rgb_alpha_fg, rgb_alpha_fb;
				rgb_alpha_fr = rgb_alpha_fg = rgb_alpha_fb = rgb_alpha_f;
				if (rgb_alpha != 100) {
					rgb_alpha_f = rgb_alpha / 100f;
					rgb_alpha_fr = rgb_alpha_f;
					rgb_alpha_fg = rgb_alpha_f;
					rgb_alpha_fb = rgb_alpha_f;
				}
				// Takes zoom as ready-made float factors, not percentages. The flag mapping is
				// chained after the alpha test, so when alpha isn't 100 the flag reaches drawImage
				// exactly as given.
				if (alpha != 100) {
					alpha_f = alpha / 100f;
				} else if (flg == 0x1000) {
					flg = 16;
				} else if (flg == 0x2000) {
					float br = 0.3f;
					rgb_alpha_fr = br;
					rgb_alpha_fg = br;
					rgb_alpha_fb = br;
				} else {
					flg = 0;
				}
				col = new Color(rgb_alpha_fb, rgb_alpha_fg, rgb_alpha_fr, alpha_f);
				drawImage(no, x, y, cutx, cuty, sizex, sizey, zoomx, zoomy, turn, (sizex / 2), (sizey / 2), col, col, col, col, flg, shared_data.sprite_hanten_flg);
			}
			return;
		}
		
		private void SprReqSubRGB(int no, int x, int y, int cutx, int cuty, int sizex, int sizey, int cenx, int ceny, float zoomx, float zoomy, int turn, int pri, int flg, int alpha, int rgb) {
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			if (no != -1) {
				if (cutx == -1) {
					cutx = 0;
					cuty = 0;
					sizex = tex_getWidth(no);
					sizey = tex_getHeight(no);
				}
				if (draw_cut_bai_flg != 0) {
					cutx *= 2;
					cuty *= 2;
					sizex *= 2;
					sizey *= 2;
					cenx *= 2;
					ceny *= 2;
				}
				Color col;
				float alpha_f = 1.0f;
				// rgb is packed as 0xRRGGBB. For example, 0xFF8000 gives r=1, g≈0.502 and b=0.
				float rgb_rf = (rgb >> 16 & 0xff) / 255f;
				float rgb_gf = (rgb >> 8 & 0xff) / 255f;
				float rgb_bf = ((rgb >> 0) & 0xff) / 255f;
				if (alpha != 100) {
					alpha_f = alpha / 100f;
				} else if (flg == 0x1000) {
					flg = 16;
				} else {
					flg = 0;
				}
				col = new Color(rgb_rf, rgb_gf, rgb_bf, alpha_f);
				drawImage(no, x, y, cutx, cuty, sizex, sizey, zoomx, zoomy, turn, (sizex / 2), (sizey / 2), col, col, col, col, flg, shared_data.sprite_hanten_flg);
			}
			return;
		}
		
		/// <summary>
		/// Draws with two vertex colours. col0 goes to the first two colour arguments of drawImage
		/// and col1 to the last two. Because of the else-chain, alpha2 is applied only when alpha
		/// isn't 100; otherwise both opacities stay 1.
		/// </summary>
		private void SprReqSubGrad(int no, int x, int y, int cutx, int cuty, int sizex, int sizey, int cenx, int ceny, int zoomx, int zoomy, int turn, int pri, int flg, int alpha, int alpha2, int rgb_alpha, int rgb_alpha2) {
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			if (no != -1) {
				if (cutx == -1) {
					cutx = 0;
					cuty = 0;
					sizex = tex_getWidth(no);
					sizey = tex_getHeight(no);
				}
				if (draw_cut_bai_flg != 0) {
					cutx *= 2;
					cuty *= 2;
					sizex *= 2;
					sizey *= 2;
					cenx *= 2;
					ceny *= 2;
				}
				Color col0, col1;
				float alpha_f = 1.0f, alpha_f2 = 1.0f;
				float rgb_alpha_f = 1.0f, rgb_alpha_f2 = 1.0f;
				float rgb_alpha_fr0, rgb_alpha_fg0, rgb_alpha_fb0;
				float rgb_alpha_fr1, rgb_alpha_fg1, rgb_alpha_fb1;
				rgb_alpha_fr0 = rgb_alpha_fg0 = rgb_alpha_fb0 = rgb_alpha_f;
				rgb_alpha_fr1 = rgb_alpha_fg1 = rgb_alpha_fb1 = rgb_alpha_f2;
				if (rgb_alpha != 100) {
					rgb_alpha_f = rgb_alpha / 100f;
					rgb_alpha_fr0 = rgb_alpha_f;
					rgb_alpha_fg0 = rgb_alpha_f;
					rgb_alpha_fb0 = rgb_alpha_f;
				}
				if (rgb_alpha2 != 100) {
					rgb_alpha_f2 = rgb_alpha2 / 100f;
					rgb_alpha_fr1 = rgb_alpha_f2;
					rgb_alpha_fg1 = rgb_alpha_f2;
					rgb_alpha_fb1 = rgb_alpha_f2;
				}
				if (alpha != 100) {
					alpha_f = alpha / 100f;
					alpha_f2 = alpha2 / 100f;
				} else if (flg == 0x1000) {
					flg = 16;
				} else if (flg == 0x2000) {
					float br = 0.3f;
					rgb_alpha_fr0 = br;
					rgb_alpha_fg0 = br;
					rgb_alpha_fb0 = br;
					rgb_alpha_fr1 = br;
					rgb_alpha_fg1 = br;
					rgb_alpha_fb1 = br;
				} else {
					flg = 0;
				}
				col0 = new Color(rgb_alpha_fb0, rgb_alpha_fg0, rgb_alpha_fr0, alpha_f);
				col1 = new Color(rgb_alpha_fb1, rgb_alpha_fg1, rgb_alpha_fr1, alpha_f2);
				drawImage(no, x, y, cutx, cuty, sizex, sizey, zoomx / 100f, zoomy / 100f, turn, (sizex / 2), (sizey / 2), col0, col0, col1, col1, flg, shared_data.sprite_hanten_flg);
			}
			return;
		}
		
		/// <summary>
		/// num is an all_img slot index, not a texture handle.
		/// </summary>
		private void IdrawImageNumCut(int num, int x, int y, int px, int py, int sx, int sy) {
			int angle;
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			if (draw_cut_bai_flg != 0) {
				px *= 2;
				py *= 2;
				sx *= 2;
				sy *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			int cx = 0, cy = 0;
			// The low two bits of trans_mode select a rotation of 0, 90, 180 or 270 degrees. The
			// pivot moves to the centre of the cut only when the angle is nonzero.
			angle = gameLibWork.trans_mode & 3;
			if (angle != 0) {
				angle *= 90;
				cx = sx / 2;
				cy = sy / 2;
			}
			if (shared_data.all_img[num] != -1) {
				Color col = new Color(1f, 1f, 1f, 1f);
				float scale = 1f;
				if (chr_draw_scale_half_flg != 0) {
					scale = 0.5f;
				}
				drawImage(shared_data.all_img[num], x, y, px, py, sx, sy, scale, scale, angle, cx, cy, col, col, col, col, 0, shared_data.sprite_hanten_flg);
			}
		}
		
		private void java_image_ptn_set_file(GameLib app, string file, int imgIdx, short[] ptnTbl, int ptnIdx, int pal, int cen_flg) {
			int i, l, k, size;
			// p starts at shared_data.cut_cen_idx but is local, so this method never advances
			// cut_cen_idx itself.
			int p = shared_data.cut_cen_idx;
			try  {
				Iimage_free(imgIdx);
				
				byte[] buf = sysFile.fread_buff(file, out size);
				if (size > 0) {
					// When pal differs from KEY_ALL_WORK_IDX, a palette file named "set_" plus a
					// three-digit number built from pal is read. Its bytes overwrite the image
					// data starting at offset KEY_DIR_29, before the texture is made.
					if (pal != KEY_ALL_WORK_IDX) {
						string rst = string.Format("set_{0:D3}", 9999 + pal);
						byte[] buf2 = sysFile.fread_buff(rst, out size);
						if (size > 0) {
							for (i = 0; i < size; i++) {
								buf[KEY_DIR_29 + i] = buf2[i];
							}
						}
					}
					
					shared_data.all_img[imgIdx] = makeTexture(imgIdx, buf, 1);
					
					// The pattern table is registered only if the texture loaded and ptnIdx is
					// valid. Only the starting index is checked against 1072, not the end of the
					// table.
					if ((shared_data.all_img[imgIdx] != -1) && (ptnTbl != null) && (ptnIdx != -1) && (ptnIdx < 1072)) {
						
						k = ptnIdx;
						l = ptnIdx * 4;
						size = ptnTbl.Length;
						i = 0;
						for (; i < size; i++) {
							// With cen_flg set, entries come in groups of six: four rectangle
							// values for all_ptn and two centre values, halved, for
							// efe_tex_center. Otherwise entries come in groups of four. Each group
							// marks its pattern number in all_idx with imgIdx. For example, with
							// cen_flg=1, ptnIdx=5 and 12 entries, all_idx[5] and [6] are set and
							// all_ptn[20..27] is filled.
							if (cen_flg != 0) {
								if (i % 6 == 0) {
									app.all_idx[k++] = (sbyte)imgIdx;
								}
								if ((i % 6) < 4) {
									app.all_ptn[l++] = ptnTbl[i];
								} else {
									shared_data.efe_tex_center[p++] = (short)((ptnTbl[i]) / 2);
								}
							} else {
								if ((i % 4) == 0) {
									app.all_idx[k++] = (sbyte)imgIdx;
								}
								app.all_ptn[l++] = ptnTbl[i];
							}
						}
					}
				}
			} catch(Exception) {
			}
		}
		
		private void java_image_ptn_set_file_png(GameLib app, string file, int imgIdx, short[] ptnTbl, int ptnIdx, int pal, int cen_flg) {
			int i, j, l, k;
			int p = shared_data.cut_cen_idx;
			try  {
				Iimage_free(imgIdx);
				shared_data.all_img[imgIdx] = makeTexture_png(imgIdx, file, 1);
				// Marks the slot as PNG-loaded so Iimage_free will use deleteTexture2. The mark is
				// set even if the texture came back -1.
				img_load_type[imgIdx] = 1;

				if ((shared_data.all_img[imgIdx] != -1) && (ptnTbl != null) && (ptnIdx != -1) && (ptnIdx < 1072)) {
					k = ptnIdx;
					l = ptnIdx * 4;
					for (i = 0, j = ptnTbl.Length; i < j; i++) {
						if (cen_flg != 0) {
							if (i % 6 == 0) {
								app.all_idx[k++] = (sbyte)imgIdx;
							}
							if (i % 6 < 4) {
								app.all_ptn[l++] = ptnTbl[i];
							} else {
								shared_data.efe_tex_center[p++] = (short)((ptnTbl[i]) / 2);
							}
						} else {
							if (i % 4 == 0) {
								app.all_idx[k++] = (sbyte)imgIdx;
							}
							app.all_ptn[l++] = ptnTbl[i];
						}
					}
				}
			} catch(Exception) {
			}
			
			return;
		}
		
		public string get_data_bundle_name(string fname) {
			int i, j;
			string stor_path;
			// storage_mode 1 picks sdcard_path; any other value picks mem_path.
			if (storage_mode == 1) {
				stor_path = this.sdcard_path;
			} else {
				stor_path = this.mem_path;
			}
			// Returns the bundle for the first matching group, named "dataNN.bin" with NN = group
			// index + 1. For example, group 2 gives data03.bin. Entries starting with '@' match as
			// substrings, but only for names that don't contain "png". The method returns null
			// when nothing matches.
			for (i = 0; i < data_in_bundle_tbl.Length; i++) {
				for (j = 0; j < data_in_bundle_tbl[i].Length; j++) {
					if (data_in_bundle_tbl[i][j] == fname) {
						return string.Format("{0}{1}{2:D2}.bin", stor_path, "data", 1 + i);
					} else if ((data_in_bundle_tbl[i][j][0] == '@') && (fname.IndexOf("png") < 0)) {
						if (fname.IndexOf(data_in_bundle_tbl[i][j].Substring(1)) >= 0) {
							return string.Format("{0}{1}{2:D2}.bin", stor_path, "data", 1 + i);
						}
					}
				}
			}
			return null;
		}
		
		public string get_bgm_bundle_name() {
			string sp;
			// The BGM bundle is always data00.bin under the storage path chosen by storage_mode.
			string ptn = string.Format("{0}{1:D2}.bin", "data", 0);
			if (storage_mode == 1) {
				sp = this.sdcard_path;
			} else {
				sp = this.mem_path;
			}
			return sp + ptn;
		}
		
		public string get_bvoice_bundle_name() {
			string sp;
			// The voice bundle is always data18.bin under the same storage-path choice.
			string ptn = string.Format("{0}{1:D2}.bin", "data", 18);
			if (storage_mode == 1) {
				sp = this.sdcard_path;
			} else {
				sp = this.mem_path;
			}
			return sp + ptn;
		}
		
		private void vib_set() {
			gameLibWork.vib_cnt = 1;
		}
		
		private bool drawAtPointMapBuff_Write_id_init() {
			return true;
		}
		private void drawAtPointMapBuff_Write_id_end() {
		}
		private void SprReqSort(int st, int ed) {
		}
		private void SprReqTrans(int st, int ed, int mode) {
		}
		
		private string StrKeta(GameLib app, string str, int keta) {
			int i; bool left = false;
			// keta of 10 or more means left-align: pad on the right to width keta % 10. Smaller
			// values pad on the left. For example, ("ab", 14) gives "ab  " and ("ab", 4) gives "
			// ab". Longer strings are returned unchanged.
			if (keta >= 10) {
				left = true;
				keta %= 10;
			}
			for (i = str.Length; i < keta; i++) {
				if (left == true) {
					str += " ";
				} else {
					str = " " + str;
				}
			}
			return str;
		}
		
		private string NumKeta(GameLib app, int num, int keta) {
			int left = 0;
			if (keta >= 10) {
				left = 1;
				keta %= 10;
			}
			string str;
			// The right-aligned path adds num_keta_tbl[keta] and drops the first character of the
			// result. For negative numbers, one digit of width goes to the sign, which replaces
			// that first character.
			if (left == 0) {
				if (num < 0) {
					num *= -1;
					keta--;
					str = string.Empty + (num + num_keta_tbl[keta]);
					str = "-" + str.Substring(1);
				} else {
					str = string.Empty + (num + num_keta_tbl[keta]);
					if (keta != 0) {
						str = str.Substring(1);
					}
				}
			} else {
				if (num < 0) {
					keta--;
				}
				// The left-aligned path prefixes nums and drops the first 9 - keta characters.
				str = nums + num;
				str = str.Substring(9 - keta);
			}
			return str;
		}
		
		private void key_make(GameLib app) {
		}
		
		private void drawString(string str, int x, int y, int pri, int buff_mode) {
			// Same scaling and offset as _drawString, forwarding to the three-argument drawString.
			if (draw_pos_bai_flg != 0) {
				x *= 2;
				y *= 2;
			}
			x += shared_data.sys_2d_ofs_x;
			y += shared_data.sys_2d_ofs_y;
			drawString(str, x, y);
			return;
		}
		
		public void image_set_tbl(int idx) {
			string res_name = texture_tbl[idx];
			// Index 10 gets "1" appended to its resource name. app_image_load only loads indices 0
			// to 9, so it never reaches this case.
			if (idx == 10) {
				res_name += "1";
			}
			// Texture ids start at 57, so font textures occupy ids 57 and up, the same range
			// FontReq searches.
			shared_data.sys_tex_font[idx] = makeTexture_png(57 + idx, res_name, 1);
		}
		
		private void app_image_load() {
			for (int i = 0; i < 10; i++) {
				image_set_tbl(i);
			}
		}
		
		private void app_image_delate(GameLib app) {
			// Uses deleteTexture2 because these textures were made from PNGs by image_set_tbl.
			for (int i = 0; i < 10; i++) {
				deleteTexture2(shared_data.sys_tex_font[i]);
				shared_data.sys_tex_font[i] = -1;
				GSYS.res_unload_req_flg = 1;
			}
		}

		private int FontReq(int idx)  {
			int i, no = -1;
			// Looks for the first free tex_tbl entry among the 140 ids starting at 57, skipping
			// those taken by image_set_tbl. Returns -1 when every id is occupied.
			for (i = 57; i < (57 + 140); i++) {
				if (tex_tbl[i] == null) {
					break;
				}
			}
			if (i < (57 + 140)) {
				no = makeTexture(i, texture_tbl[idx], 1);
			}
			return no;
		}

		private void FontFree(int no)  {
			deleteTexture(no);
		}

		private void drawTex3D_old(GameLib _p_app, int img_idx, int x, int y, int z, int alpha_flg, int size, int ang, int hanten, int pri) {
			int ptn = img_idx * 4;
			int imgIdx = _p_app.all_idx[img_idx];
			int alpha = 100;
			int flg = 0;
			// alpha_flg 1 selects a fixed translucent alpha. alpha_flg 2 selects flag 0x1000,
			// which SprReqSub maps to 16.
			if (alpha_flg == 1) {
				alpha = KEY_DIR_ANA_ALL;
			}
			if (alpha_flg == 2) {
				flg = 0x1000;
			}
			// The mirror flag is shared state. It is set for this one draw and then cleared to 0
			// rather than restored to its earlier value.
			if (hanten != 0) {
				shared_data.sprite_hanten_flg = 1;
			}
			draw_ptn_sub2(_p_app, img_idx, x, y, size, size, flg, alpha, 100, 0, 0, 0, 0, ang, pri);
			if (hanten != 0) {
				shared_data.sprite_hanten_flg = 0;
			}
			return;
		}

		private void draw_ptn_sub2(GameLib _p_app, int ptn, int x, int y, int zoomx, int zoomy, int flg, int alpha, int rgb_alpha, int ofx, int ofy, int ofw, int ofh, int deg, int pri) {
			int nSrcX, nSrcY, nSrcW, nSrcH, scale, imgIdx;
			
			// all_idx[ptn] gives the image slot, and all_ptn[ptn*4..ptn*4+3] the source x, y,
			// width and height written by the pattern loaders. For example, ptn 5 reads
			// all_ptn[20..23]. The of* arguments shift or resize that rectangle.
			imgIdx = _p_app.all_idx[ptn];
			if (shared_data.all_img[imgIdx] != -1) {
				int get_ptn = ptn * 4;
				scale = 1;
				nSrcX = _p_app.all_ptn[get_ptn] + ofx;
				nSrcY = _p_app.all_ptn[(get_ptn) + 1] + ofy;
				nSrcW = _p_app.all_ptn[(get_ptn) + 2] + ofw;
				nSrcH = _p_app.all_ptn[(get_ptn) + 3] + ofh;
				SprReqSub(shared_data.all_img[imgIdx], x, y, nSrcX, nSrcY, nSrcW, nSrcH, 0, 0, zoomx * scale, zoomy * scale, deg, pri, flg, alpha, rgb_alpha);
			}
			return;
		}

		private void draw_ptn_sub2f(GameLib _p_app, int ptn, int x, int y, float zoomx, float zoomy, int flg, int alpha, int rgb_alpha, int ofx, int ofy, int ofw, int ofh, int deg, int pri) {
			int nSrcX, nSrcY, nSrcW, nSrcH, scale, imgIdx;
			
			// Float variant: the zooms are passed as scale factors to SprReqSubF instead of
			// percentages.
			imgIdx = _p_app.all_idx[ptn];
			if (shared_data.all_img[imgIdx] != -1) {
				int get_ptn = ptn * 4;
				scale = 1;
				nSrcX = _p_app.all_ptn[get_ptn] + ofx;
				nSrcY = _p_app.all_ptn[(get_ptn) + 1] + ofy;
				nSrcW = _p_app.all_ptn[(get_ptn) + 2] + ofw;
				nSrcH = _p_app.all_ptn[(get_ptn) + 3] + ofh;
				SprReqSubF(shared_data.all_img[imgIdx], x, y, nSrcX, nSrcY, nSrcW, nSrcH, 0, 0, zoomx, zoomy, deg, pri, flg, alpha, rgb_alpha);
			}
			return;
		}

		private void fillRectHalfAng(int x, int y, int z, int wh, int ht, int color, int ang) {
			// alpha_mode 0, 1 and any other value map to draw flags 1, 2 and 3.
			if (shared_data.alpha_mode == 0) {
				fillRectPolyAng(x, y, z, wh, ht, color, 1, ang);
			} else if (shared_data.alpha_mode == 1) {
				fillRectPolyAng(x, y, z, wh, ht, color, 2, ang);
			} else {
				fillRectPolyAng(x, y, z, wh, ht, color, 3, ang);
			}
			return;
		}

		private void drawRectHalf(int x, int y, int z, int w, int h, int color, int ang) {
			drawRectPolyAng(x, y, z, w, h, color, 1, ang);
		}

		private void drawRectPolyAng(int x, int y, int z, int w, int h, int color, int flg, int ang) {
			// The corners are stored in order top-left, top-right, bottom-right, bottom-left, so
			// consecutive pairs form the four edges.
			int[] pos = new int[] {x, y, x + w, y, x + w, y + h, x, y + h};
			if (ang != 0) {
				// Normalises the angle to [0, 360). For example, -90 becomes 270 and 450 becomes
				// 90.
				for (; ang >= 360; ang -= 360) {
				}
				for (; ang < 0; ang += 360) {
				}
				// Each corner is rotated about the rectangle centre through the shared
				// gameLibWork.e_pos buffer, so e_pos is overwritten by this method.
				gameLibWork.e_pos[0] = pos[0];
				gameLibWork.e_pos[1] = pos[1];
				spr_rotate2(ang, x + (w >> 1), y + (h >> 1), gameLibWork.e_pos);
				pos[0] = gameLibWork.e_pos[0];
				pos[1] = gameLibWork.e_pos[1];
				gameLibWork.e_pos[0] = pos[2];
				gameLibWork.e_pos[1] = pos[3];
				spr_rotate2(ang, x + (w >> 1), y + (h >> 1), gameLibWork.e_pos);
				pos[2] = gameLibWork.e_pos[0];
				pos[3] = gameLibWork.e_pos[1];
				gameLibWork.e_pos[0] = pos[4];
				gameLibWork.e_pos[1] = pos[5];
				spr_rotate2(ang, x + (w >> 1), y + (h >> 1), gameLibWork.e_pos);
				pos[4] = gameLibWork.e_pos[0];
				pos[5] = gameLibWork.e_pos[1];
				gameLibWork.e_pos[0] = pos[6];
				gameLibWork.e_pos[1] = pos[7];
				spr_rotate2(ang, x + (w >> 1), y + (h >> 1), gameLibWork.e_pos);
				pos[6] = gameLibWork.e_pos[0];
				pos[7] = gameLibWork.e_pos[1];
			}
			drawLinePoly(pos[0], pos[1], pos[2], pos[3], z, color, flg);
			drawLinePoly(pos[2], pos[3], pos[4], pos[5], z, color, flg);
			drawLinePoly(pos[4], pos[5], pos[6], pos[7], z, color, flg);
			drawLinePoly(pos[6], pos[7], pos[0], pos[1], z, color, flg);
		}

		private void fillCircleHalf(int rx, int ry, int cen_x, int cen_y, int z, int color, int fast_angle, int angle_max) {
			// Only alpha_mode 0 and 1 draw anything. Any other mode draws no circle.
			if (shared_data.alpha_mode == 0) {
				fillCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 1);
			} else if (shared_data.alpha_mode == 1) {
				fillCirclePoly(rx, ry, cen_x, cen_y, z, color, fast_angle, angle_max, 2);
			}
		}

}
