/*
 * Holds small data records used across the game class, plus the path that turns keyboard keys and
 * controller buttons into iCade-style button presses. icade_key_event_chk asks icade_key_idx_get
 * for the first icade_key_code_tbl row whose key had a press or release edge. It maps that row to
 * a button index through icade_key_code_idx_get and passes a one-bit mask to icade_buttonDown or
 * icade_buttonUp, which icade_setState decodes back to an index. When no row fires,
 * icade_key_err_release_chk releases held buttons whose keys are no longer down. icade_setState
 * ignores input while icade_active is false, and only icade_key_event_chk sets it, after its own
 * event.
 */
using UnityEngine;

public partial class gameSystem {

    /// <summary>
    /// Pattern step record; the constructor narrows its int arguments to short, so values outside
    /// the short range wrap instead of failing.
    /// </summary>
    private class PTN_DRAW {
        public short cnt;
        public short [] ptn = new short[2];

        public PTN_DRAW (int _cnt,int ptn1,int ptn2) {
            this.cnt = (short)_cnt;
            this.ptn[0] = (short)ptn1;
            this.ptn[1] = (short)ptn2;
        }
    };

    private class GCHR_PTN_CTRL {
        public PTN_DRAW[] tbl;
        public short[] cut;
        public short    num;
        public short    img;
        public short    ptn_idx;
        public short    ptn_cnt;
    };

    private class COBWEB_DAT {
        public sbyte typ;
        public sbyte ini;
        public short  posX;
        public short  posY;
        public short  sizX;
        public short  sizY;
        public short  ptntyp;

        /// <summary>
        /// typ and ini are narrowed to sbyte, so only -128 to 127 pass unchanged; the other values
        /// are narrowed to short.
        /// </summary>
        public COBWEB_DAT(int _typ, int _ini, int _posX, int _posY, int _sizX, int _sizY, int _ptntyp){
            typ = (sbyte)_typ;
            ini = (sbyte)_ini;
            posX = (short)_posX;
            posY = (short)_posY;
            sizX = (short)_sizX;
            sizY = (short)_sizY;
            ptntyp = (short)_ptntyp;
        }
    };

    private class COBWEB_TBL {
        public COBWEB_DAT[] adr;
        public short mapNum;
        /// <summary>
        /// adr keeps the caller's array reference, so later edits to that array show through this
        /// table.
        /// </summary>
        public COBWEB_TBL(COBWEB_DAT[] _adr, int _mapNum){
            this.adr = _adr;
            this.mapNum = (short)_mapNum;
        }
    };

    private class COBWEB_TCB {
        public sbyte act;
        public sbyte ptn;
        public sbyte ptn_mem;
        public sbyte par;
        public short timer;
    };

    private class COBWEB_CTRL {
        /// <summary>
        /// tcb is not allocated here and stays null until assigned.
        /// </summary>
        public COBWEB_TCB[] tcb;
        public sbyte typ;
        public sbyte ini;
        public short ptntyp;
        public short posX;
        public short posY;
        public short sizX;
        public short sizY;
        public short mapX;
        public short mapY;
        public short cntX,cntY;
    };

    /// <summary>
    /// Each array field is allocated at its fixed size when an instance is created, with every
    /// element zero.
    /// </summary>
    private class SHARED_DATA {
        public long menuKeyChk;
        public long analog_key_dir_flg;
        public long analog_key_dir_flg_old;
        public int[] all_img = new int[256];
        public float sound_main_vol;
        public int sound_init_flg;
        public int se_not_req;
        public int sound_all_stop_flg;
        public int _soundFlg;
        public int bgm_no;
        public int bgm_wait;
        public int offwidth;
        public int offheight;
        public int err_code;
        public int enable_vol;
        public int[] analog_gage_x_w = new int[4];
        public int[] analog_gage_y_w = new int[4];
        public int analog_gage_y;
        public int analog_key_dir_idx_old;
        public int dialog_put_flg;
        public int crack_flg;
        public int spc_record_flg;
        public int touch_sensor_flg;
        public int sys_key_req_wait;
        public int spr_req_cnt;
        public int frate_high;
        public int[] sys_tex_font = new int[11];
        public int system_nor_font;
        public int system_small_font;
        public int system_font;
        public int sys_window_flg;
        public int syswindow_key_on_wait;
        public int chr_key_icon_flg;
        public int key_spr_not_draw;
        public int not_chg_bgm;
        public int menu_select_flg;
        public int StringEdgeFlg;
        public int texture_spr_zoom;
        public int main_menu_flg;
        public int menu_str_num;
        public int menu_spr_start_no;
        public int sys_spc_col_flg;
        public int sys_2d_ofs_x;
        public int sys_2d_ofs_y;
        public short menu_ply_idx;
        public int fill_tex_no;
        public int map_write_texture;
        public int old_color_r;
        public int old_color_g;
        public int old_color_b;
        public int old_color_a;
        public int now_col;
        public short cut_cen_idx;
        public int draw_string_add_x;
        public int code_string_add_x_w;
        public int sys_flag_3gs;
        public int dl_file_per;
        public int dl_file_mode;
        public int chg_bgm;
        public int scr_bgm_stop;
        public int menu_one_select;
        public int _cur_sel_wait;
        public int _selNum;
        public int _cur_next;
        public int _cur;
        public int not_sel_cnt;
        public int key_off_stop_cnt;
        public int menu_timer;
        public int key_deg;
        public short[] efe_tex_center =  new short[436];
        public int efe_pri;
        /// <summary>
        /// KeyOfs is a class, so this array starts with 11 null entries; each must be assigned
        /// before its ofsX or ofsY is read.
        /// </summary>
        public KeyOfs[] key_disp_ofs = new KeyOfs[11];
        public short draw_counter;
        public short[] efe_buff_data_x = new short[100];
        public short[] efe_buff_data_y = new short[100];
        public short[] efe_buff_data_z = new short[100];
        public short[] efe_buff_data_flg = new short[100];
        public sbyte alpha_mode;
        public sbyte back_shake;
        public sbyte precious_menu_flg;
        public sbyte result_menu_flg;
        public sbyte pause_flg;
        public sbyte scr_bgm_set_flg;
        public sbyte system_key_wait;
        public bool gamIniFlg;
        public sbyte sprite_hanten_flg;
        public sbyte effect_data_num;
        public short efe_req_idx_start;
        public short[,] menu_spr_ptn = new short[4,4];
        public short[] one_draw_efe_idx = new short[10];
        public sbyte now_effect_draw_flg;
        public sbyte efe_chr_draw_flg;
        public int kyu_timer;
        public int btl_scr_ofs_x;
        public int btl_scr_ofs_x_sub;
        public int btl_scr_ofs_spd;
        public sbyte wait_ofs;
        public sbyte draw_3d_flg;
        public int eve_skip_adr;
        public short[] efe_buff_data_efe_no = new short[100];
        public sbyte effect_req_cnt;
    };

    private class KeyOfs {
        public short ofsX,ofsY;
    };

    private class KeyPos {
        public KeyPos(
            int posX,int posY,
            int sizX,int sizY,
            int ofsX,int ofsY,
            int hitX,int hitY,
            int minX,int minY,
            int maxX,int maxY,
            int areaL,int areaR,int areaU,int areaD,
            short[] rendou
            ){
            // Every argument is narrowed to short, so values outside -32768 to 32767 wrap.
            this.posX = (short)posX;
            this.posY = (short)posY;
            this.sizX = (short)sizX;
            this.sizY = (short)sizY;
            this.ofsX = (short)ofsX;
            this.ofsY = (short)ofsY;
            this.hitX = (short)hitX;
            this.hitY = (short)hitY;
            this.minX = (short)minX;
            this.minY = (short)minY;
            this.maxX = (short)maxX;
            this.maxY = (short)maxY;
            this.areaL = (short)areaL;
            this.areaR = (short)areaR;
            this.areaU = (short)areaU;
            this.areaD = (short)areaD;

            // rendou keeps the caller's array reference rather than a copy, so later changes to
            // that array are visible here.
            this.rendou = rendou;
        }
        public short posX,posY;
        public short sizX,sizY;
        public short ofsX,ofsY;
        public short hitX,hitY;
        public short minX,minY;
        public short maxX,maxY;
        public short areaL,areaR,areaU,areaD;
        public short[] rendou;
    };

    private class FontStrReqPos {
        public float x;
        public float y;
        public float r;
        public float b;
        public Color col;
        public int flg;
        public string str;
        public int cx;
        public int cy;
        public int cw;
        public int ch;
        public int font_idx;
    }

    public class KATAMUKI {
        public float x;
        public float y;
        public float z;
        public int init_wait;

        public KATAMUKI(){
            // Sets the tilt values and the wait to zero, the same values the fields have by
            // default.
            this.x = this.y = this.z = 0;
            this.init_wait = 0;
        }
    };

    public class GameWork {
        public long analog_key_dir_flg;
        public long analog_key_dir_flg_old;
        public int analog_key_dir_idx;
        public int analog_key_dir_idx_old;
        public int key_deg;
        public int key_dis;
        public int analog_gage_x, analog_gage_y,analog_gage_x_w, analog_gage_y_w;
        public string msg;
        public long   key_buff;
        public long   key;
        public long   key_trg;
        public long   key_cnter;
        public long   key_cnt;
        public int    gameMode;
        public long up_key;

        public GameWork() {
            // Only the analog direction and gauge fields are reset; the key state fields keep
            // their default zero and msg stays null.
            this.analog_key_dir_flg = 0;
            this.analog_key_dir_flg_old = 0;
            this.analog_key_dir_idx = 0;
            this.analog_key_dir_idx_old = 0;
            this.analog_gage_x = this.analog_gage_y = 0;
            this.analog_gage_x_w = this.analog_gage_y_w = 0;
        }
    }

    public class ObjAniReq {
        public int obj_idx;
        public int mode;
        public int wait;
        public float fade_time;
        public string ani_name;
    };


    /*------------------------------------------------------------------------*/
    /*  関数									  */
    /*------------------------------------------------------------------------*/
    /* 初期化 */
    private void icade_init(){
	// Clears the pressed flag and source-type bits for each button index below KEY_DIR_0; indices
	// at or above it keep their old values.
	int i;

	for(i=0; i<KEY_DIR_0; i++){
	    this.icade_button_selected[i] = false;
	    this.icade_button_type[i] = 0;
	}

    dim_key_reset();

	code_escape_on = code_menu_on = false;
	// -1 means no source type, which makes icade_setState skip its per-type bit bookkeeping until
	// icade_key_event_chk assigns a type.
	this.icade_button_type_now = -1;
	this.icade_btn_on_cnt = 0;
	this.icade_joy_mem = 0;
    }

    /* キーのセット処理 */
    private void icade_setState(bool state, int button){
	// Decodes a single-bit mask into a button index 0 to 11, for example 0x0008 gives 3; a mask
	// with no bit or with several bits leaves tmp at -1 and the call does nothing.
	int tmp = -1;

	switch(button){
	    case 0x0001 :	 tmp = 0;	break;
	    case 0x0002 :	 tmp = 1;	break;
	    case 0x0004 :	 tmp = 2;	break;
	    case 0x0008 :	 tmp = 3;	break;
	    case 0x0010 :	 tmp = 4;	break;
	    case 0x0020 :	 tmp = 5;	break;
	    case 0x0040 :	 tmp = 6;	break;
	    case 0x0080 :	 tmp = 7;	break;
	    case 0x0100 :	 tmp = 8;	break;
	    case 0x0200 :	 tmp = 9;	break;
	    case 0x0400 :	 tmp = 10;	break;
	    case 0x0800 :	 tmp = 11;	break;
	}

	// All input is dropped until icade_active has been set by icade_key_event_chk.
	if(tmp >= 0 && icade_active){
	    if(this.icade_button_type_now != -1){
		//  tmp 0 : ↑ ,1 :  →, 2 :  ↓ , 3 : ←
		if(state){
		    // Records which source type pressed the button, one bit per type: with
		    // icade_button_type_now at 2 the entry gains the value 4. A release clears every type
		    // at once.
		    this.icade_button_type[tmp] |= (short)(1 << this.icade_button_type_now);
		}else{
		    this.icade_button_type[tmp] = 0;
		}
	    }

	    // Only a change of the pressed state goes further; a repeated press or release of the same
	    // button changes nothing but the type bits above.
	    if(this.icade_button_selected[tmp] != state){
		this.icade_button_selected[tmp] = state;
		// Because of the sys_key_flg check, only a press made while no key cycle is running starts
		// a new one, with sys_key_wait set to 8.
		if(state && (this.sys_key_flg == 0)){  //  Keyが押された瞬間
		    this.sys_key_flg = 1;
		    this.sys_key_wait = 8;

		    this.icade_btn_num = tmp;
		    if(((int)tmp >= 4)){
			// A non-direction button counts as the select button only when its index equals the
			// value stored in sys_save[102].
			if(tmp == this.gameLibWork.sys_save[102]){
			    this.sys_menu_csr_select = 1;
		    }
		    }
		    else {
			// Indices 0 to 3 are directions and set a one-step cursor move with y negative upward:
			// index 0 gives (0,-1), index 1 gives (1,0), index 2 gives (0,1), index 3 gives
			// (-1,0).
			switch(tmp){
			    case 0:
                this.sys_menu_csr_add_x = 0;
                this.sys_menu_csr_add_y = -1;
                break;
                case 2:
                this.sys_menu_csr_add_x = 0;
                this.sys_menu_csr_add_y = 1;
                break;
                case 3:
                this.sys_menu_csr_add_x = -1;
                this.sys_menu_csr_add_y = 0;
                break;
			    case 1:
                this.sys_menu_csr_add_x = 1;
                this.sys_menu_csr_add_y = 0;
                break;
            }
		    }
		}else{                                //  Keyが離された瞬間
		    // This branch runs for a release and also for a press that arrives while sys_key_flg
		    // is nonzero; in both cases a running key cycle moves to state 3.
		    if(this.sys_key_flg != 0){
			this.sys_key_flg = 3;
		    }

		    // For a non-direction button, a selection in state 2 becomes -1 and any other state
		    // returns to 0.
		    if((int)tmp >= 4){
			if(this.sys_menu_csr_select == 2){
			    this.sys_menu_csr_select = -1;
			}else{
			    this.sys_menu_csr_select = 0;
			}
		    }
		}
	    }
	}
    }

    /* キーを押したかどうかのチェック */
    void icade_buttonDown(int button){
	// Press entry point; button must be a single bit such as 1 << index.
	icade_setState(true, button);
    }

    /* キーを離したかどうかのチェック */
    void icade_buttonUp(int button){
	// Release entry point; icade_key_err_release_chk also calls it to force a release.
	icade_setState(false, button);
    }

    /* キーコードボタンの配置テーブルからキーコードを持っているのかをチェック */
    private int icade_key_code_tbl_idx_get(int keyCode){
	// Linear search of icade_key_code_tbl by the key code in column 0, returning the first
	// matching row or -1. The table must end with a row whose column 0 is -1, or the loop runs
	// past its end.
	int i;
	int tmp = -1;

	for(i=0; icade_key_code_tbl[i][0] != -1; i++){
	    if(icade_key_code_tbl[i][0] == keyCode){
		tmp = i;
		break;
	    }
	}

	return tmp;
    }

    /* キーコード処理 */
    private bool key_code_event_down_chk(int code){
	// Maps a table key code to a press edge this frame: letters, arrows, shifts, Return and F1 to
	// F6 through Unity Input.GetKeyDown, codes 28 to 31 through Input_GetButtonDown 4 to 7. Codes
	// not listed, such as 0 to 3 or 12 to 15, return false.
	bool ret = false;

	switch(code){
	    case 4 :	ret = Input.GetKeyDown(KeyCode.Y);	break;
	    case 5 :	ret = Input.GetKeyDown(KeyCode.H);	break;
	    case 6 :	ret = Input.GetKeyDown(KeyCode.U);	break;
	    case 7 :	ret = Input.GetKeyDown(KeyCode.J);	break;
	    case 8 :	ret = Input.GetKeyDown(KeyCode.I);	break;
	    case 9 :	ret = Input.GetKeyDown(KeyCode.K);	break;
	    case 10 :	ret = Input.GetKeyDown(KeyCode.O);	break;
	    case 11 :	ret = Input.GetKeyDown(KeyCode.L);	break;

	    case 16 :	ret = Input.GetKeyDown(KeyCode.T);	break;
	    case 17 :	ret = Input.GetKeyDown(KeyCode.R);	break;
	    case 18 :	ret = Input.GetKeyDown(KeyCode.F);	break;
	    case 19 :	ret = Input.GetKeyDown(KeyCode.N);	break;
	    case 20 :	ret = Input.GetKeyDown(KeyCode.M);	break;
	    case 21 :	ret = Input.GetKeyDown(KeyCode.P);	break;
	    case 22 :	ret = Input.GetKeyDown(KeyCode.G);	break;
	    case 23 :	ret = Input.GetKeyDown(KeyCode.V);	break;

	    case 24 :	ret = Input.GetKeyDown(KeyCode.UpArrow);	break;
	    case 25 :	ret = Input.GetKeyDown(KeyCode.RightArrow);break;
	    case 26 :	ret = Input.GetKeyDown(KeyCode.DownArrow);	break;
	    case 27 :	ret = Input.GetKeyDown(KeyCode.LeftArrow);	break;

	    // The button order is 28 to 4, 29 to 6, 30 to 7, 31 to 5; the up and held checks use the
	    // same mapping, so all three switches must change together.
	    case 28 :	ret = this.Input_GetButtonDown(4);	break;
	    case 31 :	ret = this.Input_GetButtonDown(5);	break;
	    case 29 :	ret = this.Input_GetButtonDown(6);	break;
	    case 30 :	ret = this.Input_GetButtonDown(7);	break;

	    case 32 :	ret = Input.GetKeyDown(KeyCode.LeftShift);	break;
	    case 33 :	ret = Input.GetKeyDown(KeyCode.RightShift);break;
	    case 34 :	ret = Input.GetKeyDown(KeyCode.Return);	break;
	    case 35 :	ret = Input.GetKeyDown(KeyCode.F1);	break;
	    case 36 :	ret = Input.GetKeyDown(KeyCode.F2);	break;
	    case 37 :	ret = Input.GetKeyDown(KeyCode.F3);	break;
	    case 38 :	ret = Input.GetKeyDown(KeyCode.F4);	break;
	    case 39 :	ret = Input.GetKeyDown(KeyCode.F5);	break;
	    case 40 :	ret = Input.GetKeyDown(KeyCode.F6);	break;
	}

	return ret;
    }
				  
    /* キーコード処理 */
    private bool key_code_event_up_chk(int code){
	// Same code-to-key mapping as key_code_event_down_chk, but reports the release edge through
	// GetKeyUp.
	bool ret = false;

	switch (code) {
	    case 4 :	ret = Input.GetKeyUp(KeyCode.Y);	 break;
	    case 5 :	ret = Input.GetKeyUp(KeyCode.H);	 break;
	    case 6 :	ret = Input.GetKeyUp(KeyCode.U);	 break;
	    case 7 :	ret = Input.GetKeyUp(KeyCode.J);	 break;
	    case 8 :	ret = Input.GetKeyUp(KeyCode.I);	 break;
	    case 9 :	ret = Input.GetKeyUp(KeyCode.K);	 break;
	    case 10 :	ret = Input.GetKeyUp(KeyCode.O);	 break;
	    case 11 :	ret = Input.GetKeyUp(KeyCode.L);	 break;

	    case 16 :	ret = Input.GetKeyUp(KeyCode.T);	 break;
	    case 17 :	ret = Input.GetKeyUp(KeyCode.R);	 break;
	    case 18 :	ret = Input.GetKeyUp(KeyCode.F);	 break;
	    case 19 :	ret = Input.GetKeyUp(KeyCode.N);	 break;
	    case 20 :	ret = Input.GetKeyUp(KeyCode.M);	 break;
	    case 21 :	ret = Input.GetKeyUp(KeyCode.P);	 break;
	    case 22 :	ret = Input.GetKeyUp(KeyCode.G);	 break;
	    case 23 :	ret = Input.GetKeyUp(KeyCode.V);	 break;

	    case 24 :	ret = Input.GetKeyUp(KeyCode.UpArrow);	 break;
	    case 25 :	ret = Input.GetKeyUp(KeyCode.RightArrow);   break;
	    case 26 :	ret = Input.GetKeyUp(KeyCode.DownArrow);	 break;
	    case 27 :	ret = Input.GetKeyUp(KeyCode.LeftArrow);	 break;
	  
	    case 28 :	ret = this.Input_GetButtonUp(4);	break;
	    case 31 :	ret = this.Input_GetButtonUp(5);	break;
	    case 29 :	ret = this.Input_GetButtonUp(6);	break;
	    case 30 :	ret = this.Input_GetButtonUp(7);	break;

        case 32 :	ret = Input.GetKeyUp(KeyCode.LeftShift);	 break;
        case 33 :	ret = Input.GetKeyUp(KeyCode.RightShift); break;
        case 34 :	ret = Input.GetKeyUp(KeyCode.Return);	 break;
        case 35 :	ret = Input.GetKeyUp(KeyCode.F1);	 break;
        case 36 :	ret = Input.GetKeyUp(KeyCode.F2);	 break;
        case 37 :	ret = Input.GetKeyUp(KeyCode.F3);	 break;
        case 38 :	ret = Input.GetKeyUp(KeyCode.F4);	 break;
        case 39 :	ret = Input.GetKeyUp(KeyCode.F5);	 break;
        case 40 :	ret = Input.GetKeyUp(KeyCode.F6);  break;
	}

	return ret;
    }

    /* キーコード処理 */
    private bool key_code_event_now_chk(int code){
    // Same mapping again, reporting whether the key is held right now; icade_key_err_release_chk
    // uses it to tell a stale button from one still pressed.
    bool ret = false;

    switch (code){
        case 4 :	ret = Input.GetKey(KeyCode.Y);     break;
        case 5 :	ret = Input.GetKey(KeyCode.H);     break;
        case 6 :	ret = Input.GetKey(KeyCode.U);     break;
        case 7 :	ret = Input.GetKey(KeyCode.J);     break;
        case 8 :	ret = Input.GetKey(KeyCode.I);     break;
        case 9 :	ret = Input.GetKey(KeyCode.K);     break;
        case 10 :	ret = Input.GetKey(KeyCode.O);	   break;
        case 11 :	ret = Input.GetKey(KeyCode.L);	   break;

        case 16 :	ret = Input.GetKey(KeyCode.T);	   break;
        case 17 :	ret = Input.GetKey(KeyCode.R);	   break;
        case 18 :	ret = Input.GetKey(KeyCode.F);	   break;
        case 19 :	ret = Input.GetKey(KeyCode.N);	   break;
        case 20 :	ret = Input.GetKey(KeyCode.M);	   break;
        case 21 :	ret = Input.GetKey(KeyCode.P);	   break;
        case 22 :	ret = Input.GetKey(KeyCode.G);	   break;
        case 23 :	ret = Input.GetKey(KeyCode.V);	   break;

        case 24 :	ret = Input.GetKey(KeyCode.UpArrow);	   break;
        case 25 :	ret = Input.GetKey(KeyCode.RightArrow);   break;
        case 26 :	ret = Input.GetKey(KeyCode.DownArrow);	   break;
        case 27 :	ret = Input.GetKey(KeyCode.LeftArrow);	   break;
  
        case 28 :	ret = this.Input_GetButton(4);	break;
        case 31 :	ret = this.Input_GetButton(5);	break;
        case 29 :	ret = this.Input_GetButton(6);	break;
        case 30 :	ret = this.Input_GetButton(7);	break;

        case 32 :	ret = Input.GetKey(KeyCode.LeftShift);   break;
        case 33 :	ret = Input.GetKey(KeyCode.RightShift); break;
        case 34 : ret = Input.GetKey(KeyCode.Return);    break;
        case 35 : ret = Input.GetKey(KeyCode.F1);   break;
        case 36 : ret = Input.GetKey(KeyCode.F2);   break;
        case 37 : ret = Input.GetKey(KeyCode.F3);   break;
        case 38 : ret = Input.GetKey(KeyCode.F4);   break;
        case 39 : ret = Input.GetKey(KeyCode.F5);   break;
        case 40 :	ret = Input.GetKey(KeyCode.F6);  break;
	}


	return ret;
    }

    /* キーコードボタンの配置テーブルの中に、キーコードを押したか押していないかのチェックをする */
    private int icade_key_idx_get(){
	// Column 3 of each row picks the edge to watch: 0 watches the press edge, any other value the
	// release edge. Only the first firing row is returned, so at most one event is handled per
	// call; -1 means none fired.
	int i;
	int tmp = -1;

	for(i=0; icade_key_code_tbl[i][0] != -1; i++){
	    if(icade_key_code_tbl[i][3] == 0){              // _CHK_KEY_DOWN_
		if(this.key_code_event_down_chk( icade_key_code_tbl[i][0] )){
		    tmp = i;
		    break;
		}
	    }else{                                          // _CHK_KEY_UP_
		if(this.key_code_event_up_chk( icade_key_code_tbl[i][0] )){
		    tmp = i;
		    break;
		}
	    }
	}

	return tmp;
    }

    /// <summary>
    /// Column 2 of the row is either the button index itself or, when bit 0x1000 is set, an index
    /// into sys_save whose stored value is the button index. For example 0x1005 reads sys_save[5],
    /// while 0x0003 returns 3 as is.
    /// </summary>
    private int icade_key_code_idx_get(int id){
	int tmp;

	tmp = icade_key_code_tbl[id][2];
	if((tmp & 0x1000) != 0){
	    tmp &= 0x0FFF;
	    tmp = this.gameLibWork.sys_save[tmp];
	}
    return tmp;
    }

    /// <summary>
    /// Scans rows that release a button (column 1 is 1) on a release edge (column 3 is 1). A held
    /// button whose type bits include the row's column 4 bit is queued only if that row's key is no
    /// longer held; tmp0 gathers buttons to release and tmp2 marks buttons some row found still
    /// held.
    /// </summary>
    private void icade_key_err_release_chk(){
	int i,num,bit;
	int tmp0=0,tmp1=0,tmp2=0;

	tmp1 = tmp2 = 0;
	for(i=0; icade_key_code_tbl[i][0] != -1; i++){
	    if(icade_key_code_tbl[i][1] == 1){
		if(icade_key_code_tbl[i][3] == 1){       // _CHK_KEY_UP_
		    num = this.icade_key_code_idx_get( i );

		    bit = icade_key_code_tbl[i][4];

		    if(this.icade_button_selected[num]){
			if((this.icade_button_type[num] & (1 << bit)) != 0){
			    // tmp1 is the one-bit mask of this row's button.
			    tmp1 = 1 << num;

			    // Once a row finds its key still down, the button stays blocked for the rest of
			    // the scan: if two rows map to button 2 and the first key is up but the second is
			    // down, tmp0 loses the value 4 and tmp2 keeps it.
			    if(((tmp2 & tmp1) == 0) && (key_code_event_now_chk( icade_key_code_tbl[i][0]) == false)){
				// icade_button_type_now ends as the type of the last row that queued a button and
				// stays set after the releases below.
				this.icade_button_type_now = (short)bit;
				tmp0 |= tmp1;
			    }else{
				tmp2 |= tmp1;
				tmp0 &= ~tmp1;
			    }
			}
		    }
		}
	    }
	}

	// Releases are sent one bit at a time, only for indices below KEY_DIR_0.
	if(tmp0 != 0){
	    for(i=0; i<KEY_DIR_0; i++){
		if((tmp0 & (1 << i)) != 0){
		    this.icade_buttonUp(1 << i);
		}
	    }
	}
    }

    /// <summary>
    /// Feeds one keyboard or controller edge per call into the button state.
    /// </summary>
    public void icade_key_event_chk(){
	int tmp,num;

	tmp = this.icade_key_idx_get();
	if( tmp >= 0 ){
	    num = this.icade_key_code_idx_get(tmp);
	    // The row's column 4 becomes the source type before the press or release, so
	    // icade_setState records or clears that type bit for this event.
	    this.icade_button_type_now = icade_key_code_tbl[tmp][4];

	    // Column 1 decides the action: 0 presses the button, any other value releases it.
	    if( icade_key_code_tbl[tmp][1] == 0 )
		this.icade_buttonDown( 1 << num );
	    else 
		this.icade_buttonUp( 1 << num );
	}else{
	    // The stale-hold check runs only when no edge fired in this call.
	    this.icade_key_err_release_chk();
	}

	// Set after the event above, so an event handled while icade_active was still false has no
	// effect.
	if(!icade_active)
	  icade_active = true;

    }

}
