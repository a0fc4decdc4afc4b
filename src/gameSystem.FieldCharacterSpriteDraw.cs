/*
 * Draws one field character's sprite each frame, plus the player's wrap-around pose and
 * event-driven zoom shrinking. gctrl_gchr_disp turns world coordinates into screen coordinates,
 * picks a pattern from image_ptn and chr_ptn_tbl, and passes it to draw_chr_sub or
 * gchr_ptn_ctrl_draw. Its state is shared through app: draw_chr_line, draw_chr_zoom and
 * draw_chr_zoom_fall are written here and read again on later calls. Indexes 0 and 1 are the two
 * player slots and keep their own fall line, zoom and pattern lock.
 */
using UnityEngine;
public partial class gameSystem {

    /// <summary>
    /// Draws character num; an index with both coordinates zero counts as empty and is skipped.
    /// </summary>
    void gctrl_gchr_disp(GameLib app, int num){
     int	x2;
     int	yu = 0;
     int	p,p2 = 2,p3 = 0;
     int	decX = 0,decY = 0;
     int	decUV,decUVa;
     int	i;
     int	z,mutekiz;
     int	muki,yoko;
     int	bak,i2,dam = 0,zz;
     int	@lock = 0,fall_size;
     int	ez = 0,draw;
     int	body_ptn,body_ptnb,body_ptnc,body_ptnd,talk_flg = 0;

	if (app.gchr_x[num] == 0 && app.gchr_y[num]==0) return;
	if (( num < 2)&&(app.scr_hensu[269+num]<0)) return;

	// With this flag set, the character is drawn only on odd sysTim frames, so it blinks.
	if ((app.gchr_flg[num] & SYS_KEY_BUTTON_ON) != 0) {
		if ((app.sysTim & 1) == 0) {
			return;
		}
	}

	app.chr_disp_off_x = app.chr_disp_off_y = 0;
	monster_shadow_disp_chk(app, num);

	draw = 0;
	bak =  -1;

    muki = app.gchr_muki[num];
    // A facing of 127 is treated as direction 3.
    if (muki == 127) muki = 3;
	fall_size = 100;

    p = yoko = 0;
    if (num < 2) {
       if (app.chr_ptn_lock_wait[num] > 0) {
        	app.chr_ptn_lock_wait[num]--;
       }
       yu = app.draw_fall_line_fall[num];
	}
    else    yu = app.draw_fall_line;

    mutekiz = 0;
	// The active character gets a 60-pixel margin outside the screen bounds. The margin does not
	// apply to the lower y edge.
	if(app.ply_act_num ==num) mutekiz = 60;

	if (app.draw_chr_line != 0) {
		// A zoom that is still running shrinks its target character, and players under bit 4096 of
		// scr_hensu[1434], through fall_size.
		if ((app.draw_chr_zoom_idx==num)||(app.draw_chr_zoom_idx_sub==num)||((num < 2)&&((app.scr_hensu[1434] & 4096) != 0))) {
			if (num < 2) fall_size = app.draw_chr_zoom_fall[num];
			else fall_size = app.draw_chr_zoom;
		}
	}

	if (app.gchr_talk_flg[num] != -1){
		muki=app.gchr_talk_flg[num];
	}

	if((app.gchr_x[num]>= app.scr_min_x - mutekiz) && (app.gchr_x[num] < app.scr_max_x + mutekiz)
	&& ((app.gchr_y[num] >= app.scr_min_y - mutekiz)  && app.gchr_y[num] < app.scr_max_y)){
		draw = 1;
	}
	
	if(num < 2){
		bak = num;

		if (chk_ply_spc(app,app.plyIdx,0) != 0) p = 1;
	}


	// decX and decY are screen-relative positions; height z raises the sprite by z / KEY_DIR_20.
	if((app.gchr_flg[num] & KEY_DIR_20) == 0 && app.gchr_image_num[num] != 0
	&& chk_scr_area(app,num, app.gchr_x[num], app.gchr_y[num], 60,0)){

		if(app.gchr_add_pru_cnt[num] != 0){
			decX = app.gchr_x[num]-app.scr_x+app.gchr_add_pru[num];
		}
		else{
			decX = app.gchr_x[num]-app.scr_x;
		}

		decY = app.gchr_y[num]-app.scr_y - app.gchr_z[num] / KEY_DIR_20;


		// p2 records whether a shadow was drawn: 1 if so, otherwise 2. A value of 0 later
		// suppresses the normal sprite.
		if(gchr_shadow_disp(app, num, app.gchr_x[num],app.gchr_y[num]) > 0){
			p2=1;
		}
		else p2 = 2;

		if(app.gchr_image_num[num] >= KEY_DIR_MAX){

			body_ptnd = app.image_ptn[app.gchr_image_num[num]];
			// Bit 15 clear means the low 15 bits select a chr_ptn_tbl row and the column is muki*4
			// + ptn_cnt/6. For example, muki 2 and count 13 give column 8 + 2 = 10. Bit 15 set
			// means the low 15 bits are the pattern itself.
			if ((body_ptnd & 0x8000) == 0){
				body_ptnd = chr_ptn_tbl[(body_ptnd & 0x7fff)][muki*4+app.gchr_ptn_cnt[num]/2/3];
			}
			else {
				body_ptnd &= 0x7fff;
			}
			if((num == app.chr_eve_num)||(num == app.chr_eve_num_sub)){
				if(yu != 0){

					zz = -1;
					z = app.draw_chr_zoom;
					if(num == app.chr_eve_num_sub){
						if (app.chr_eve_num == 0) {
							zz	= app.chr_eve_num;
							z 	= app.draw_chr_zoom_fall[zz];
						}
						app.draw_chr_zoom_idx_sub=num;
					}
					else{
						app.draw_chr_zoom_idx=num;
					}
					app.draw_chr_line = yu - (app.scr_y + app.chr_eve_fal_siz);//x,y
					app.gchr_dam_cnt[num]=0;
					if(zz != -1){
						app.draw_chr_line = yu - app.scr_y;//x,y
						// An event character falling past yu shrinks each frame while the zoom is
						// above 10. For example, 100 becomes 93 on this path and 97 on the other.
						if(z > 10) z -= 7;
					}
					else {
						app.draw_chr_line = yu - app.scr_y;//x,y
						if(z > 10) z -= 3;
					}
					app.draw_chr_zoom=z;
					p2=1;
				}
			}

			if(draw != 0){
				body_ptnc = app.gchr_image_num[num];
				decUV = chr_ptn_idx_tbl[body_ptnc][1];

				// Large-image characters are drawn with a fixed depth of -100 and full alpha.
				draw_chr_sub(app, decUV, decX, decY, body_ptnd, -100, 100, fall_size);
			}
			app.draw_chr_line = app.scr_put_dot_size_y;
		}
		else{
		
			i2  = ply_npc_get(app);
			
			zz = 0;
			// zz = -2 shifts the sort depth for the sub player or the controlled NPC.
			if((num == app.ply_sub_num) 
			|| ((i2 > 0)&&(i2 == num))){
				zz = -2;
			}

			// For other character types, drawing is skipped while gchr_dam_cnt is odd, so damaged
			// characters flicker.
			if(app.gchr_char_type[num] == 1 || app.gchr_move_type[num] == 9 || app.gchr_char_type[num] == 3
			|| app.gchr_char_type[num] == 8 || app.gchr_char_type[num] == 10
			|| (app.gchr_dam_cnt[num] & 1) == 0)
			{
		
				//#///////// まきつく処理 /////////
				if(num < 2 && app.scr_flg[KEY_DIR_25] != 0 && (num == app.plyIdx || ((app.scr_hensu[1434] & 2)== 0))){
					// Only the acting player is drawn in the wrap-around pose, from table row
					// KEY_DIR_24 and index 108. Setting p2 to 0 hides the ordinary sprite for both
					// players.
					if(num == app.plyIdx){
						decUV = chr_ptn_tbl[KEY_DIR_24][muki*4+app.gchr_ptn_cnt[num]/2/3];
						i=108;

						decUVa = chr_ptn_idx_tbl[i][1];

						draw_chr_sub(app, decUVa,decX-KEY_DIR_18,decY-KEY_DIR_18,decUV, decY+zz, 100, fall_size);
					}
					p2=0;

					if(app.gchr_dmg[num] >= 0 && app.scr_hensu[11] != num) dam |= 1;
					if(app.gchr_change[num] >= 0) dam |= 2;
					if(bak != -1) dam |= 4;
					talk_flg|=1;
				}
				//#========= まきつく処理 =========
				else if(app.scr_flg[KEY_DIR_25] != 0 && i2 > 0 && i2 == num && ply_npc_act_chk(app) != 0){
					//自分のプレイヤーが捕まれてたら何もしない
					p2 = 0;
				}else if(app.gchr_move_type[num] == 0){
					// image_ptn[1] is rewritten per player slot, so pattern index 1 resolves to a
					// different sprite set for each player.
					app.image_ptn[1]=(short)(KEY_DIR_20+num);
					i2=KEY_DIR_0/*0x0c*/;if(num == 1) i2 = 4;
					if((app.scr_hensu[1434] & i2) != 0){
						app.image_ptn[1]=(short)(KEY_DIR_22+num);
						if(num ==app.ply_act_num) {//カレントキャラのみ
							app.gchr_ptn_cnt[num]=app.gchr_ptn_cnt[app.plyIdx];
							p2 = 1;
						}
					}
					else if((app.ply_fmov_muki[num] & 0x04) != 0){
						app.image_ptn[1]=(short)(KEY_DIR_24+num);
						muki= app.ply_fmov_muki[num] & 0x3;
					}
					if((num == app.chr_eve_num)||(num == app.chr_eve_num_sub)){
						if (yu != 0){

			    			z=app.draw_chr_zoom;
			    			if(num < 2) z = app.draw_chr_zoom_fall[num];

							if(num == app.chr_eve_num_sub){
								app.draw_chr_zoom_idx_sub=num;
							}
							else{
								app.draw_chr_zoom_idx=num;
							}
							app.gchr_dam_cnt[num]=0;
							if(num < 2){
								app.draw_chr_line = yu - app.scr_y;
								if(z > 10) z -= 7;
							}
							else {
								app.draw_chr_line = yu - app.scr_y;
								if(z > 10) z -= 3;
							}
			    			if(num < 2) app.draw_chr_zoom_fall[num]=z;
			    			else app.draw_chr_zoom=z;
							p2=1;
						}
					}
				}

				// ez is set to 0 here, so the branches below that test ez are not taken.
				if(p2 > 0){
	
					ez = 0;
					if(draw != 0){

						body_ptnb = app.gchr_image_num[num];

						body_ptn = app.image_ptn[body_ptnb];


						// An NPC with gchr_spc 9, while the NPC check passes and bit 4 of
						// ply_npc_muki is set, is forced to raw pattern 1.
						if(num >= 2 && body_ptnb < KEY_DIR_MAX && app.gchr_spc[num] == 9 && ply_npc_chk(app) != 0 && (app.ply_npc_muki&0x04) != 0){
							body_ptn= 1;
						}


						if((ez != 0) && (chk_ply_spc(app,app.plyIdx,4) != 0))
						{
							app.gchr_ptn_cnt[num]=0;
							muki = 3;
						}

						//■■■■■■■■■■■■■■■■■■
						// ロック処理
						
						if (num < 2) {
							// suberi_key takes priority over chr_ptn_lock. A lock of -1 with no
							// suberi_key leaves the facing unchanged.
							if ((app.chr_ptn_lock[num] != 0)||(app.suberi_key[num] != 0)) {
								if ((app.chr_ptn_lock[num] == -1) && (app.suberi_key[num] == 0)) {
								} else {
									if(app.suberi_key[num] != 0){
										@lock=(int)app.suberi_key[num];
									}
									else{
										@lock=(int)app.chr_ptn_lock[num];
									}
							
									
									p3=key_vect_get(@lock);
									
									// key_vect_get returns -1 when there is no direction.
									// Otherwise its low two bits become the new facing, which is
									// written back to gchr_muki, and bit 4 picks the KEY_DIR_24
									// sprite set.
									if(p3 != -1){
										if((app.scr_hensu[1434] & 0x0c) != 0){
											p3 &= 3;
										}
										else if((p3 & 0x04) != 0){
											app.image_ptn[1]=(short)(KEY_DIR_24+num);
											p3 &= 3;
										}
										else{
									 		app.image_ptn[1]=(short)(KEY_DIR_20+num);
										}
						
										body_ptn=app.image_ptn[app.gchr_image_num[num]];

										i2=p3 & KEY_DIR_3;
										muki= (byte)i2;
										app.gchr_muki[num] = (sbyte)muki;
									}
								}
							}

						}
						//■■■■■■■■■■■■■■■■■■
						if((body_ptn & 0x8000) == 0){
							body_ptn = chr_ptn_tbl[(body_ptn & 0x7fff)][muki*4+app.gchr_ptn_cnt[num]/2/3];
						}
						else {
							body_ptn &= 0x7fff;
						}

						// Alpha starts at 100. During gchr_mtk_cnt it drops to 75% on alternating
						// two-frame periods, for example 100 to 75.
						i2 = 100;
						if (p != 0) i2 = KEY_DIR_ANA_ALL;
						if(app.gchr_mtk_cnt[num] > 0 && ((app.sysTim >> 1) & 1) != 0)
						{
							i2 = (i2*75)/100;
						}
						x2 = 1;
						if(ez != 0 && (chk_ply_spc(app,app.plyIdx,4) > 0 && chk_ply_spc(app,app.plyIdx,4) < 10 && ((app.sysTim >>1) & 1) != 0)){
							decY ++;
						}
						if(x2 != 0){

							if(x2 == 2){
								draw_chr_sub(app, -1, decX, decY, body_ptn, decY+zz, 100, fall_size);
							}
							else{
								muki = -1;
								// Only the player character can use the pattern-control drawer,
								// offset by 30 and 59 pixels.
								if(num == app.plyIdx){
									muki = gchr_ptn_ctrl_idx_get(app,num);
								}
								if(muki != -1){
									gchr_ptn_ctrl_draw(app, muki, decX + 30, decY + 59, decY+zz,100, fall_size);
								}
								else
								{
									decUVa = chr_ptn_idx_tbl[app.gchr_image_num[num]][1];

									// Characters with this gchr_flg2 bit use their own gchr_alpha
									// instead of the computed one.
									if((app.gchr_flg2[num] & KEY_DIR_20) != 0){
										draw_chr_sub(app, decUVa,decX,decY,body_ptn, decY+zz, app.gchr_alpha[num], fall_size);
									}
									else if(yoko != 0){
										gchr_up_disp(app, decUVa,decX,decY,body_ptn, decY+zz, i2, fall_size);
									}
									else{
										draw_chr_sub(app, decUVa,decX,decY,body_ptn, decY+zz, i2, fall_size);
									}
								}
							}
						}
	
					
					///////////
					if(app.gchr_dmg[num] >= 0 && app.scr_hensu[11] != num) dam |= 1;
					if(app.gchr_change[num] >= 0) dam |= 2;
					if(bak != -1) dam |= 4;

					///////////

					}
				}

				app.draw_chr_line = app.scr_put_dot_size_y;
			}
		}
	}

	// The display offsets are cleared again so the next character starts from zero.
	app.chr_disp_off_x = app.chr_disp_off_y = 0;

}

    /// <summary>
    /// Resets the player effect palette counter ply_plt_cnt to 0.
    /// </summary>
    void ply_efe_draw_clr(GameLib app){

		app.ply_plt_cnt = 0;

    }

}
