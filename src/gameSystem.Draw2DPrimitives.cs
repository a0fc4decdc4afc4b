/*
 * Queues 2D draw requests and turns them into one Unity mesh. The drawing helpers fill slot
 * req_cnt of parallel arrays: vertices, UVs, per-vertex colors, vertex count, flag and texture
 * number. Before queuing, they apply the draw offset and, when enabled, the clip rectangle. Font
 * glyphs instead get a position record in font_str_req_dict, keyed by slot, and still consume a
 * slot. req_flush first calls dynamic_font_pos_recalc. It then orders and groups the slots into
 * submeshes, one material each, and resets the counters. Textures live in tex_tbl, where slots 198
 * and 199 hold the two font atlases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class gameSystem {
	/// <summary>
	/// Mode 0 sorts the requests by a packed key. Mode 1 keeps submission order and marks every
	/// submesh translucent. Each run of consecutive requests with the same flag, and the same
	/// texture when textured, becomes one submesh.
	/// </summary>
	public void req_flush (int mode)
	{
		int i, j, c;
		int i2 = 0;
		MeshRenderer mr = gobj2d.GetComponent<MeshRenderer> ();
		MeshFilter mf = gobj2d.GetComponent<MeshFilter> ();
		Mesh msh = mf.mesh;
		Vector3[] bva;
		Vector2[] ua;
		Color[] ca;
		int[][] tria;
		Material[] mata;
		int vtxcnt = 0;
		int indexcnt = 0;
		int mtlcnt = 0;
		int mode_old = -1;
		int indexcnt2 = 0;
		int vtxidx = 0;
		int[] zsort_tbl = new int[1];

		dynamic_font_pos_recalc ();

		msh.Clear();
		if (mode == 0) {
			// The key sets bit 25 for translucent requests and bit 24 for textured ones. The
			// texture number sits in bits 12-23 and the slot index in the low 12 bits. For
			// example, opaque textured slot 5 on texture 3 gives (1<<24)|(3<<12)|5 = 16789509.
			// After sorting, opaque untextured requests come first, then opaque textured ones
			// grouped by texture, then translucent ones. Slot order is kept within each group.
			zsort_tbl = new int[req_cnt];
			for (i = 0; i < req_cnt; i++) {
				int zsort = 0;
				int mode2 = req_flg [i] & KEY_DIR_3;
				int mode3 = req_flg [i] & 240;
				for (j = 0; j < req_vcnt[i]; j++) {
					// Any vertex alpha below 1 forces the translucent bit, so a partly faded quad
					// sorts after every opaque one.
					if (req_col [i] [j].a != 1) {
						zsort |= 1 << 25;
						break;
					}
				}
				if (mode3 == 16) {
					zsort |= 1 << 25;
				}
				if (mode2 == 1) {
					zsort |= 1 << 24;
					zsort |= req_tno [i] << 12;
				}
				zsort |= i;
				zsort_tbl [i] = zsort;
			}
			Array.Sort (zsort_tbl);
		}
		// The first pass only counts, so the arrays below can be allocated at exact size. A quad
		// needs (4-2)*3 = 6 indices and a triangle needs 3.
		for (c = 0; c < req_cnt; c++) {
			if (mode == 0) {
				i = zsort_tbl [c] & 4095;
				// On the last element i2 keeps its old value. The c == req_cnt - 1 test
				// short-circuits before i2 is read.
				if (c < req_cnt - 1) {
					i2 = zsort_tbl [c + 1] & 4095;
				}
			} else {
				i = c;
				i2 = c + 1;
			}
			int mode2 = req_flg [i] & KEY_DIR_3;
			req_mtl [i] = mtlcnt;
			vtxcnt += req_vcnt [i];
			indexcnt += (req_vcnt [i] - 2) * 3;
			if (c == req_cnt - 1 || req_flg [i] != req_flg [i2]
				|| mode2 == 1 && req_tno [i] != req_tno [i2]) {
				mtl_tcnt [mtlcnt] = indexcnt;
				mtl_flg [mtlcnt] = req_flg [i];
				mtl_tno [mtlcnt] = req_tno [i];
				if (mode == 0) {
					// This keeps the translucent and textured bits (24-30) of the key. The
					// material loop reads bit 25 from it to choose zsort_mode.
					mtl_s [mtlcnt] = zsort_tbl [c] & 0x7f000000;
				} else {
					mtl_s [mtlcnt] = 1 << 25;
				}
				mtlcnt++;
				indexcnt = 0;
			}
		}
		msh.subMeshCount = mtlcnt;

		bva = new Vector3[vtxcnt];
		ua = new Vector2[vtxcnt];
		ca = new Color[vtxcnt];
		tria = new int[mtlcnt][];
		for (i = 0; i < mtlcnt; i++) {
			tria [i] = new int[mtl_tcnt [i]];
		}
		mata = new Material[mtlcnt];

		// The second pass walks the same order as the first. Each material's requests are
		// therefore contiguous, and indexcnt2 restarts at 0 whenever req_mtl changes.
		for (c = 0; c < req_cnt; c++) {
			if (mode == 0) {
				i = zsort_tbl [c] & 4095;
			} else {
				i = c;
			}
			int mode2 = req_flg [i] & KEY_DIR_3;
			if (mode_old != req_mtl [i]) {
				indexcnt2 = 0;
				mode_old = req_mtl [i];
			}
			for (j = 0; j < req_vcnt[i]; j++) {
				bva [vtxidx + j] = req_vert [i] [j];
			}
			// Only textured requests write UVs. Untextured vertices keep the default (0,0).
			if (mode2 == 1) {
				for (j = 0; j < req_vcnt[i]; j++) {
					ua [vtxidx + j] = req_uv [i] [j];
				}
			}
			for (j = 0; j < req_vcnt[i]; j++) {
				ca [vtxidx + j] = req_col [i] [j];
			}
			tria [mode_old] [indexcnt2 + 0] = vtxidx + 0;
			tria [mode_old] [indexcnt2 + 1] = vtxidx + 1;
			tria [mode_old] [indexcnt2 + 2] = vtxidx + 2;
			// A quad is split into triangles (0,1,2) and (2,3,0).
			if (req_vcnt [i] == 4) {
				tria [mode_old] [indexcnt2 + 3] = vtxidx + 2;
				tria [mode_old] [indexcnt2 + 4] = vtxidx + 3;
				tria [mode_old] [indexcnt2 + 5] = vtxidx + 0;
			}
			vtxidx += req_vcnt [i];
			indexcnt2 += (req_vcnt [i] - 2) * 3;
		}
		msh.vertices = bva;
		msh.uv = ua;
		msh.colors = ca;

		for (i = 0; i < mtlcnt; i++) {
			int mode2 = mtl_flg [i] & KEY_DIR_3;
			int mode3 = mtl_flg [i] & 240;
			// This keeps the 4-bit field from flag bits 4-7. For example, flag 16 gives 1.
			int mode4 = mode3;
			mode4 >>= 4;
			Material mt = null;
			msh.SetTriangles (tria [i], i);
			int zsort_mode;
			if ((mtl_s [i] & (1 << 25)) == 0) {
				zsort_mode = 0;
			} else {
				zsort_mode = 1;
			}
			if (mode2 == 1) {
				int shader;
				// Texture numbers 198 and above are the font atlases loaded by tex_font_init, and
				// they get the second shader.
				if (mtl_tno [i] < 198) {
					shader = 0;
				} else {
					shader = 1;
				}
				mt = makeMaterial (0, zsort_mode, mode4, 1, 1, shader, 0, mtl_tno [i], 0);
			} else {
				mt = makeMaterial (0, zsort_mode, mode4, 1, 0, 0, 0, 0, 0);
			}
			mata [i] = mt;
		}
		mr.materials = mata;
		// Counters are reset and cam_layer advanced only when something was queued. An empty flush
		// still rebuilds the mesh, with no submeshes.
		if (req_cnt > 0 || g3d_req_cnt > 0) {
			req_cnt = 0;
			g3d_req_cnt = 0;
			cam_layer++;
		}
	}

	/// <summary>
	/// Loads an encoded image file into slot no and returns no, or -1 if anything throws. The 4x4
	/// size is a placeholder, because LoadImage resizes the texture. Type 0 gives point filtering
	/// and any other value gives bilinear.
	/// </summary>
	int makeTexture (int no, string name, int type)
	{
		int retval = -1;
		try {
			deleteTexture (no);
			if (type == 0) {
				tex_tbl [no] = new Texture2D (4, 4, TextureFormat.ARGB32, false);
				tex_tbl [no].filterMode = FilterMode.Point;
			} else {
				tex_tbl [no] = new Texture2D (4, 4, TextureFormat.ARGB32, false);
				tex_tbl [no].filterMode = FilterMode.Bilinear;
			}
			int size;
			tex_tbl [no].LoadImage (sysFile.fread_buff (name, out size));
			retval = no;
		} catch (Exception) {
		}
		return retval;
	}

	/// <summary>
	/// Same as the file overload, but it also clears the slot's cobj_tex_del_flg.
	/// </summary>
	int makeTexture (int no, byte[] buff, int type)
	{
		int retval = -1;
		try {
			deleteTexture (no);
			if (type == 0) {
				tex_tbl [no] = new Texture2D (4, 4, TextureFormat.ARGB32, false);
				tex_tbl [no].filterMode = FilterMode.Point;
			} else {
				tex_tbl [no] = new Texture2D (4, 4, TextureFormat.ARGB32, false);
				tex_tbl [no].filterMode = FilterMode.Bilinear;
			}
			tex_tbl [no].LoadImage (buff);
			cobj_tex_del_flg [no] = false;
			retval = no;
		} catch (Exception) {
		}
		return retval;
	}

	/// <summary>
	/// Reuses whichever of the 200 slots already holds a texture loaded under tex_name. Otherwise
	/// it loads into tex_idx and remembers the name there. The chosen slot is then bound to the
	/// object's material.
	/// </summary>
	private void makeTexture_png_sub (int obj_idx, int tex_idx, string tex_name, int dblend, int flg, int reset_mode)
	{
		int i;
		int tex_no = -1;
		for (i = 0; i < 200; i++) {
			if (String.Compare (keep_read_tex_name [i], tex_name) == 0) {
				tex_no = i;
				break;
			}
		}
		if (tex_no == -1) {
			makeTexture_png (tex_idx, tex_name, 1);
			keep_read_tex_name [tex_idx] = tex_name;
			tex_no = tex_idx;
		}
		GSYS.set_material (obj_idx, tex_no, dblend, flg, reset_mode);
	}

	/// <summary>
	/// Loads from an asset bundle when get_data_bundle_name finds one, otherwise from Resources.
	/// Unload(false) releases the bundle but keeps the loaded texture.
	/// </summary>
	int makeTexture_png (int no, string name, int type)
	{
		int retval = -1;
		try {
			// Textures here come from assets, so the old slot is released with deleteTexture2
			// (Resources.UnloadAsset) rather than destroyed.
			deleteTexture2 (no);
			string bdl_exist = get_data_bundle_name (name);
			if (bdl_exist != null) {
				AssetBundle assetBundle = AssetBundle.CreateFromFile (bdl_exist);
				tex_tbl [no] = assetBundle.Load (name) as Texture2D;
				assetBundle.Unload (false);
			} else {
				tex_tbl [no] = Resources.Load (name) as Texture2D;
			}
			cobj_tex_del_flg [no] = false;
			retval = no;
		} catch (Exception) {
		}
		return retval;
	}

	public void deleteTexture (int no)
	{
		if (no >= 0 && tex_tbl [no] != null) {
			UnityEngine.Object.Destroy (tex_tbl [no]);
			tex_tbl [no] = null;
		}
	}

	public void deleteTexture2 (int no)
	{
		if (no >= 0 && tex_tbl [no] != null) {
			Resources.UnloadAsset (tex_tbl [no]);
			tex_tbl [no] = null;
		}
	}

	int tex_getWidth (int no)
	{
		if (no >= 0 && tex_tbl [no] != null) {
			return tex_tbl [no].width;
		}
		return 0;
	}

	int tex_getHeight (int no)
	{
		if (no >= 0 && tex_tbl [no] != null) {
			return tex_tbl [no].height;
		}
		return 0;
	}

	void set_pofs (float ofs)
	{
		pofs = ofs;
	}

	void set_draw_ofs (float ofx, float ofy)
	{
		draw_ofx = ofx;
		draw_ofy = ofy;
	}

	/// <summary>
	/// Loads the two fonts and stores their atlas textures at slots 198 and 199. font_render_flg
	/// becomes 1 if either font already has 'A'. While it is 0, the text routines request each
	/// character before looking it up.
	/// </summary>
	void tex_font_init ()
	{
		dynamic_font_tex_dict = new Dictionary<int, string> ();
		font_str_req_dict = new Dictionary<int, FontStrReqPos> ();

		tex_font_st = 0;
		tex_font_ed = 0;
		for (int i = 0; i < 2; i++) {
			tex_font_res [i] = Resources.Load ("font/ume-tgc5_" + i) as Font;
			tex_tbl [198 + i] = (Texture2D)tex_font_res [i].material.mainTexture;
		}

		font_render_flg = 0;
		for (int i = 0; i < 2; i++) {
			CharacterInfo character;
			if (tex_font_res [i].GetCharacterInfo ('A', out character)) {
				font_render_flg = 1;
				break;
			}
		}
	}

	/// <summary>
	/// Fonts are laid out at a base size of 33, so sx = font_size / 33; for example, size 22 gives
	/// about 0.667. Each character is looked up in font 0, then font 1. The full-width space
	/// U+3000, and any character found in neither font, advance 33*sx.
	/// </summary>
	void tex_font_req (string str, float x, float y, Color col)
	{
		int i, j;
		float sx, sy;

		sx = (float)font_size / 33f;
		sy = sx;

		if (!japan) {
			// Outside Japanese mode, text is raised by one pixel.
			y -= 1;
		}
		for (i = 0; i < str.Length; i++) {
			if (font_render_flg == 0) {
				tex_font_res [0].RequestCharactersInTexture ((str.Substring (i, 1)));
			}
			for (j = 0; j < 2; j++) {
				CharacterInfo character;
				if (tex_font_res [j].GetCharacterInfo (str [i], out character)) {
					draw_dynamic_str_tex (198, x, y, sx, sy, col, 0, character, j);
					if (str [i] == 0x3000) {
						x += 33 * sx;
					} else {
						x += character.width * sx;
					}
					break;
				}
			}
			if (j >= 2) {
				x += 33 * sx;
			}
		}
	}

	/// <summary>
	/// Sums the unscaled glyph widths, then scales and rounds. Widths 10 and 12 at size 22 give
	/// 22*0.667 + 0.5 → 15. Characters missing from both fonts add nothing here.
	/// </summary>
	int str_getWidth (string str)
	{
		int i, j;
		float _fw;
		float sx;

		sx = (float)font_size / 33f;

		_fw = 0;
		for (i = 0; i < str.Length; i++) {
			if (font_render_flg == 0) {
				tex_font_res [0].RequestCharactersInTexture ((str.Substring (i, 1)));
			}
			for (j = 0; j < 2; j++) {
				CharacterInfo character;
				if (tex_font_res [j].GetCharacterInfo (str [i], out character)) {
					_fw += character.width;
					break;
				}
			}
		}
		return (int)(_fw * sx + 0.5f);
	}

	int str_getHeight ()
	{
		float sy;

		sy = (float)font_size / 33f;
		return (int)(33f * sy + 0.5f);
	}

	/// <summary>
	/// Uses the slot index as z, so each request has its own depth. Triangles pass 0,0 for the
	/// unused fourth vertex.
	/// </summary>
	void set_vert (Vector3[] vert, float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
	{
		vert [0] = new Vector3 (x0 + draw_ofx, y0 + draw_ofy, req_cnt);
		vert [1] = new Vector3 (x1 + draw_ofx, y1 + draw_ofy, req_cnt);
		vert [2] = new Vector3 (x2 + draw_ofx, y2 + draw_ofy, req_cnt);
		vert [3] = new Vector3 (x3 + draw_ofx, y3 + draw_ofy, req_cnt);
	}

	/// <summary>
	/// Rotates all four vertices around (rcx, rcy), shifted by the draw offset. With roll -90, a
	/// point w to the right of the centre ends up w below it.
	/// </summary>
	void roll_vert (Vector3[] vert, float roll, float rcx, float rcy)
	{
		rcx += draw_ofx;
		rcy += draw_ofy;
		for (int i = 0; i < 4; i++) {
			float _x = vert [i].x - rcx;
			float _y = vert [i].y - rcy;
			float _x2 = (float)(rcx + (_x * Math.Cos (toRadians (roll)) + _y * Math.Sin (toRadians (roll))));
			float _y2 = (float)(rcy - (_x * Math.Sin (toRadians (roll)) - _y * Math.Cos (toRadians (roll))));
			vert [i] = new Vector3 (_x2, _y2, vert [i].z);
		}
	}
	
	/// <summary>
	/// Converts a pixel rectangle to UVs, inset by pofs pixels on each side. v is flipped because
	/// texture rows count from the bottom. For example, x=0, w=32, pofs=0.5 on a 256-wide texture
	/// gives u from 0.5/256 to 31.5/256. A nonzero hanten swaps left and right to mirror the image.
	/// </summary>
	void set_uv (Vector2[] uv, int tno, float x, float y, float w, float h, int hanten)
	{
		float _x, _y, _x2, _y2;
		_x = (x + pofs) / tex_tbl [tno].width;
		_y = 1 - (y + pofs) / tex_tbl [tno].height;
		_x2 = (x + w - pofs) / tex_tbl [tno].width;
		_y2 = 1 - (y + h - pofs) / tex_tbl [tno].height;

		if (hanten == 0) {
			uv [0] = new Vector2 (_x, _y);
			uv [1] = new Vector2 (_x2, _y);
			uv [2] = new Vector2 (_x2, _y2);
			uv [3] = new Vector2 (_x, _y2);
		} else {
			uv [0] = new Vector2 (_x2, _y);
			uv [1] = new Vector2 (_x, _y);
			uv [2] = new Vector2 (_x, _y2);
			uv [3] = new Vector2 (_x2, _y2);
		}
	}

	/// <summary>
	/// Returns without queuing if the texture slot is empty. Clipping applies only when roll is 0,
	/// so rotated images are never clipped.
	/// </summary>
	void drawImage (int tno, float x, float y, float u, float v, float w, float h, float sx, float sy, float roll, int rcx, int rcy, Color col0, Color col1, Color col2, Color col3, int flg, int hanten)
	{
		if (tex_tbl [tno] == null) {
			return;
		}
		x -= draw_pofs;
		y -= draw_pofs;
		w += draw_pofs;
		h += draw_pofs;
		if (clip_enable_flg) {
			if (roll == 0) {
				if (x < clip_x) {
					// The screen overhang is converted to texture pixels by dividing by the scale.
					// With x=10, clip_x=16 and sx=2, both w and u change by 3.
					w -= (clip_x - x) / sx;
					if (hanten == 0) {
						u += (clip_x - x) / sx;
					}
					x = clip_x;
				}
				if (y < clip_y) {
					h -= (clip_y - y) / sy;
					v += (clip_y - y) / sy;
					y = clip_y;
				}
				if (x + w * sx > clip_x + clip_w) {
					// When mirrored, trimming the right side of the screen removes the left side
					// of the source image. u moves only here, not in the left-edge case.
					if (hanten != 0) {
						u += w - (clip_x + clip_w - x) / sx;
					}
					w = (clip_x + clip_w - x) / sx;
				}
				if (y + h * sy > clip_y + clip_h) {
					h = (clip_y + clip_h - y) / sy;
				}
				if (w <= 0 || h <= 0) {
					return;
				}
			}
		}
		float x2 = x + w * sx, y2 = y + h * sy;
		req_tno [req_cnt] = tno;
		set_vert (req_vert [req_cnt], x, y, x2, y, x2, y2, x, y2);
		if (roll != 0) {
			// The angle is inverted before rotation, so 90 becomes 270.
			roll = 360 - roll;
			roll_vert (req_vert [req_cnt], roll, x + rcx * sx, y + rcy * sy);
		}
		set_uv (req_uv [req_cnt], tno, u, v, w, h, hanten);
		req_col [req_cnt] [0] = col0;
		req_col [req_cnt] [1] = col1;
		req_col [req_cnt] [2] = col2;
		req_col [req_cnt] [3] = col3;
		req_vcnt [req_cnt] = 4;
		// Bit 0 marks the request as textured for req_flush's texture test.
		req_flg [req_cnt] = flg | 1;
		req_cnt++;
	}

	/// <summary>
	/// Clips directly in screen units, since there is no texture scale.
	/// </summary>
	private void fillRect (float x, float y, float w, float h, int flg, Color col0, Color col1, Color col2, Color col3)
	{
		if (clip_enable_flg) {
			if (x < clip_x) {
				w -= (clip_x - x);
				x = clip_x;
			}
			if (y < clip_y) {
				h -= (clip_y - y);
				y = clip_y;
			}
			if (x + w > clip_x + clip_w) {
				w = clip_x + clip_w - x;
			}
			if (y + h > clip_y + clip_h) {
				h = clip_y + clip_h - y;
			}
			if (w <= 0 || h <= 0) {
				return;
			}
		}
		float x2 = x + w, y2 = y + h;
		set_vert (req_vert [req_cnt], x, y, x2, y, x2, y2, x, y2);
		req_col [req_cnt] [0] = col0;
		req_col [req_cnt] [1] = col1;
		req_col [req_cnt] [2] = col2;
		req_col [req_cnt] [3] = col3;
		req_vcnt [req_cnt] = 4;
		req_flg [req_cnt] = flg | 0;
		req_cnt++;
	}

	private void drawRect (float x, float y, float w, float h, Color col)
	{
		drawLine (x, y, x + w, y, col);
		drawLine (x, y + h, x + w, y + h, col);
		drawLine (x, y, x, y + h, col);
		drawLine (x + w, y, x + w, y + h, col);
	}

	private void fillTriangle (float x0, float y0, float x1, float y1, float x2, float y2, int flg, Color col0, Color col1, Color col2)
	{
		// Additive blend requests are stored with the KEY_DIR_4 flag value instead of the
		// SPR_BLEND_ADD value.
		if (flg == Glb.Def.SPR_BLEND_ADD) {
			flg = KEY_DIR_4;
		}
		set_vert (req_vert [req_cnt], x0, y0, x1, y1, x2, y2, 0, 0);
		req_col [req_cnt] [0] = col0;
		req_col [req_cnt] [1] = col1;
		req_col [req_cnt] [2] = col2;
		req_vcnt [req_cnt] = 3;
		req_flg [req_cnt] = flg | 0;
		req_cnt++;
	}

	private void drawTriangle (float x0, float y0, float x1, float y1, float x2, float y2, int flg, Color col)
	{
		if (flg == Glb.Def.SPR_BLEND_ADD) {
			flg = KEY_DIR_4;
		}
		drawLine (x0, y0, x1, y1, col, 1.0f, flg);
		drawLine (x1, y1, x2, y2, col, 1.0f, flg);
		drawLine (x0, y0, x2, y2, col, 1.0f, flg);
	}

	/// <summary>
	/// Draws a line as a quad h pixels thick, vertically centred on the endpoints and extended by
	/// 1.4 pixels. The quad is rotated about its start by the line's angle in degrees (0.01745...
	/// is π/180). For example, from (0,0) to (0,10) the angle is -90, which turns the quad
	/// downward.
	/// </summary>
	private void drawLine (float x0, float y0, float x1, float y1, Color col, float h, int flg)
	{
		y0 -= h / 2 - 0.5f;
		y1 -= h / 2 - 0.5f;

		int i;
		float w = (float)(Math.Sqrt ((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0))) + 1.4f;
		float x2 = x0 + w, y2 = y0 + h;
		float roll = (float)(Math.Atan2 (y0 - y1, x1 - x0) / 0.017453292519943295);
		set_vert (req_vert [req_cnt], x0, y0, x2, y0, x2, y2, x0, y2);
		if (roll != 0) {
			roll_vert (req_vert [req_cnt], roll, x0 + 0.5f, y0 + h / 2);
		}
		for (i = 0; i < 4; i++) {
			req_col [req_cnt] [i] = col;
		}
		req_vcnt [req_cnt] = 4;
		req_flg [req_cnt] = flg | 0;
		req_cnt++;
	}

	private void drawLine (float x0, float y0, float x1, float y1, Color col)
	{
		drawLine (x0, y0, x1, y1, col, 1.0f, 0);
	}

	/// <summary>
	/// Clamps the rectangle to the screen, whose left and top edges are at -screen_ofx and
	/// -screen_ofy. With screen_ofx 40, x = -50 and sx = 100, the result is x = -40 and sx = 90.
	/// </summary>
	private void setClip (int x, int y, int sx, int sy)
	{
		if (x < -screen_ofx) {
			sx += x + screen_ofx;
			x = -screen_ofx;
		}
		if (y < -screen_ofy) {
			sy += y + screen_ofy;
			y = -screen_ofy;
		}
		if (x + sx > screen_width) {
			sx = screen_width - x;
		}
		if (y + sy > screen_height) {
			sy = screen_height - y;
		}
		clip_x = x;
		clip_y = y;
		clip_w = sx;
		clip_h = sy;
	}

	/// <summary>
	/// Sets the clip rectangle exactly as given, without clamping.
	/// </summary>
	private void setClip2 (int x, int y, int sx, int sy)
	{
		clip_x = x;
		clip_y = y;
		clip_w = sx;
		clip_h = sy;
	}

	private void setClipPush ()
	{
		save_clip [save_clip_idx] [0] = clip_x;
		save_clip [save_clip_idx] [1] = clip_y;
		save_clip [save_clip_idx] [2] = clip_w;
		save_clip [save_clip_idx] [3] = clip_h;
		save_clip_idx++;
	}

	/// <summary>
	/// The restored rectangle passes through setClip, so it is clamped again.
	/// </summary>
	private void setClipPop ()
	{
		save_clip_idx--;
		int[] clip = save_clip [save_clip_idx];
		setClip (clip [0], clip [1], clip [2], clip [3]);
	}

	/// <summary>
	/// Records the layer before the last flush's increment, but never goes below 1.
	/// </summary>
	public void req_end ()
	{
		int _cl = cam_layer;
		if (_cl > 1) {
			_cl--;
		}
		end_cam_layer = _cl;
	}

	/// <summary>
	/// rgb is 0xRRGGBB and alpha is fixed at 1.
	/// </summary>
	private void setColor (int rgb)
	{
		float r, g, b;
		r = ((rgb >> 16) & 0xff) / 255.0f;
		g = ((rgb >> 8) & 0xff) / 255.0f;
		b = ((rgb >> 0) & 0xff) / 255.0f;
		req_col2 = new Color (r, g, b, 1);
	}

	/// <summary>
	/// a ranges from 0 to 255.
	/// </summary>
	private void setColor (int rgb, int a)
	{
		float r, g, b, af;
		r = ((rgb >> 16) & 0xff) / 255.0f;
		g = ((rgb >> 8) & 0xff) / 255.0f;
		b = ((rgb >> 0) & 0xff) / 255.0f;
		af = a / 255.0f;
		req_col2 = new Color (r, g, b, af);
	}

	/// <summary>
	/// Numbers 200 and up refer to pattern entries of four values each: s, t, width, height. For
	/// example, 203 reads entry 3, so its width is at index 14.
	/// </summary>
	private int ptn_getWidth (int num)
	{
		if (num >= 200) {
			num -= 200;
			return gameLibWork.all_ptn [num * 4 + 2];
		} else {
			return tex_getWidth (num);
		}
	}

	private int ptn_getHeight (int num)
	{
		if (num >= 200) {
			num -= 200;
			return gameLibWork.all_ptn [num * 4 + 3];
		} else {
			return tex_getHeight (num);
		}
	}

	/// <summary>
	/// A pattern is drawn from its texture rectangle, with the texture found through all_idx and
	/// all_img. A plain texture number draws the whole texture. rgb_alpha scales all three channels
	/// equally.
	/// </summary>
	void _drawImage_f (int num, int x, int y, float perx, float pery, float alpha, float rgb_alpha)
	{
		int tno;
		float width, height, s, t;
		if (num >= 200) {
			num -= 200;
			tno = shared_data.all_img [(int)gameLibWork.all_idx [num]];
			width = gameLibWork.all_ptn [num * 4 + 2];
			height = gameLibWork.all_ptn [num * 4 + 3];
			s = gameLibWork.all_ptn [num * 4];
			t = gameLibWork.all_ptn [num * 4 + 1];
		} else {
			tno = num;
			width = ptn_getWidth (num);
			height = ptn_getHeight (num);
			s = 0;
			t = 0;
		}
		Color col = new Color (rgb_alpha, rgb_alpha, rgb_alpha, alpha);
		drawImage (tno, x, y, s, t, width, height, perx, pery, 0, 0, 0, col, col, col, col, 0, 0);
	}

	/// <summary>
	/// Percent arguments become fractions, so 50 becomes 0.5.
	/// </summary>
	void _drawImage (int num, int x, int y, int perx, int pery, int alpha, int rgb_alpha)
	{
		_drawImage_f (num, x, y, perx / 100f, pery / 100f, alpha / 100f, rgb_alpha / 100f);
	}

	private void _drawImage (int num, int x, int y, int perx, int pery)
	{
		_drawImage (num, x, y, perx, pery, 100, 100);
	}

	private void _drawImage (int num, int x, int y)
	{
		_drawImage (num, x, y, 100, 100);
	}

	/// <summary>
	/// Centres horizontally only.
	/// </summary>
	private void _drawImageCenter (int num, int x, int y)
	{
		x -= ptn_getWidth (num) / 2;
		_drawImage (num, x, y);
	}

	private void fillRect (int x, int y, int w, int h, int flg)
	{
		fillRect (x, y, w, h, flg, req_col2, req_col2, req_col2, req_col2);
	}

	private void __fillRect (int x, int y, int w, int h)
	{
		fillRect (x, y, w, h, 0);
	}

	/// <summary>
	/// alpha is a percentage, while fillRect_halfRGB takes 0 to 255.
	/// </summary>
	private void fillRect_half (int x, int y, int w, int h, int alpha)
	{
		Color c = new Color (req_col2.r, req_col2.g, req_col2.b, alpha / 100f);
		fillRect (x, y, w, h, 0, c, c, c, c);
	}

	private void fillRect_halfRGB (int x, int y, int w, int h, int rgb, int alpha, int blend)
	{
		float r, g, b, af;
		Color c;
		int flg = 0;
		r = ((rgb >> 16) & 0xff) / 255f;
		g = ((rgb >> 8) & 0xff) / 255f;
		b = ((rgb >> 0) & 0xff) / 255f;
		af = alpha / 255f;
		c = new Color (r, g, b, af);
		if (blend == Glb.Def.SPR_BLEND_ADD) {
			flg = KEY_DIR_4;
		}
		fillRect (x, y, w, h, flg, c, c, c, c);
	}

	/// <summary>
	/// Alphas are percentages. Vertices 0 and 1 are the top edge. vec 0 blends col0 at the top into
	/// col1 at the bottom, and any other value blends left to right.
	/// </summary>
	private void fill_gradation (int x, int y, int w, int h, int rgb0, int rgb1, int alpha0, int alpha1, int blend, int vec)
	{
		Color col0 = new Color (((rgb0 >> 16) & 0xff) / 255.0f, ((rgb0 >> 8) & 0xff) / 255.0f, ((rgb0 >> 0) & 0xff) / 255.0f, alpha0 / 100.0f);
		Color col1 = new Color (((rgb1 >> 16) & 0xff) / 255.0f, ((rgb1 >> 8) & 0xff) / 255.0f, ((rgb1 >> 0) & 0xff) / 255.0f, alpha1 / 100.0f);
		int flg = 0;
		if (blend == Glb.Def.SPR_BLEND_ADD) {
			flg = KEY_DIR_4;
		}
		if (vec == 0) {
			fillRect (x, y, w, h, flg, col0, col0, col1, col1);
		} else {
			fillRect (x, y, w, h, flg, col0, col1, col1, col0);
		}
	}

	private void drawRect (int x, int y, int w, int h)
	{
		drawRect (x, y, w, h, req_col2);
	}

	private void drawLine (int x0, int y0, int x1, int y1)
	{
		drawLine (x0, y0, x1, y1, req_col2);
	}

	private void drawLineWidth (int x, int y, int w)
	{
		// Ends at x + w - 1, the last pixel inside the width.
		drawLine (x, y, x + w - 1, y);
	}

	private void drawLineHeight (int x, int y, int h)
	{
		drawLine (x, y, x, y + h - 1);
	}

	private void font_init ()
	{
		set_font_type (0);
	}

	/// <summary>
	/// Type values other than 0 and 1 leave font_size unchanged.
	/// </summary>
	private void set_font_type (int type)
	{
		switch (type) {
		case 0:
			if (japan) {
				font_size = KEY_DIR_8;
			} else {
				font_size = KEY_DIR_6;
			}
			break;
		case 1:
			if (japan) {
				font_size = 14;
			} else {
				font_size = KEY_DIR_1;
			}
			break;
		}
	}

	private void set_font_type_eng (int size)
	{
		if (!japan) {
			font_size = size;
		}
	}

	/// <summary>
	/// Stores the requested size in old_font_size. Outside Japanese mode the active size is 2
	/// smaller.
	/// </summary>
	private void set_font_type2 (int size)
	{
		old_font_size = size;
		if (!japan) {
			gameLibWork.fonty = 3;
			size -= 2;
		} else {
			gameLibWork.fonty = 2;
		}
		font_size = size;
	}

	/// <summary>
	/// Draws at most moji_max characters when write_flg is set. It returns x advanced by their
	/// width, or 0 when str is null. req_col2 is restored to its value at entry.
	/// </summary>
	private int drawString_sub (string str, int x, int y, bool write_flg, int moji_max)
	{
		string str2 = string.Empty;
		int cnt = 0;
		int i;
		Color col = req_col2;

		if (str == null) {
			return 0;
		}
		for (i = 0; i < str.Length; i++) {
			char chr = str [i];
			if (cnt >= moji_max) {
				break;
			}
			str2 += chr;
			cnt++;
		}
		if (str2 != string.Empty) {
			if (write_flg) {
				drawString_wt (str2, x, y);
			}
			x += str_getWidth (str2);
		}
		req_col2 = col;
		return x;
	}

	private void drawString (string str, int x, int y)
	{
		drawString_sub (str, x, y, true, 255);
	}

	private void drawString_wt (string str, int x, int y)
	{
		// The outline is queued first, so it takes lower slots than the main text.
		if (bold_flg && bold_type == 1) {
			Color c = new Color (((bold_col >> 16) & 0xff) / 255.0f, ((bold_col >> 8) & 0xff) / 255.0f, ((bold_col >> 0) & 0xff) / 255.0f, 1.0f);
			tex_font_req (str, x - 1, y, c);
			tex_font_req (str, x + 1, y, c);
			tex_font_req (str, x, y - 1, c);
			tex_font_req (str, x, y + 1, c);
		}

		tex_font_req (str, x, y, req_col2);
	}

	private void _drawStringCenter (string str, int x, int y)
	{
		x -= str_getWidth (str) / 2;
		drawString (str, x, y);
	}

	private void drawStringRight (string str, int x, int y)
	{
		x -= str_getWidth (str);
		drawString (str, x, y);
	}

	/// <summary>
	/// Places the glyph by its vert rectangle, whose y increases upward, so y offsets are
	/// subtracted. It stores the clip rectangle current at queue time with the glyph. No vertex
	/// data is written; the record is keyed by the slot it takes.
	/// </summary>
	void draw_dynamic_str_tex (int tno, float x, float y, float sx, float sy, Color col, int flg, CharacterInfo cinfo, int font_idx)
	{
		x -= draw_pofs;
		y -= draw_pofs;
		Rect r2 = cinfo.vert;
		x += (r2.x * sx);
		y -= (r2.y * sx);
		float right = x + (r2.width * sx);
		float right2 = y - (r2.height * sy);
		FontStrReqPos fsrp = new FontStrReqPos ();
		fsrp.x = x;
		fsrp.y = y;
		fsrp.r = right;
		fsrp.b = right2;
		fsrp.col = col;
		fsrp.flg = flg;
		fsrp.str = ((char)cinfo.index).ToString ();
		fsrp.cx = clip_x;
		fsrp.cy = clip_y;
		fsrp.cw = clip_w;
		fsrp.ch = clip_h;
		fsrp.font_idx = font_idx;
		font_str_req_dict.Add (req_cnt, fsrp);
		req_cnt++;
	}
}
