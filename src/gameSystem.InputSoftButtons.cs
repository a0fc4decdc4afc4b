/*
 * Handles button input for the game: hardware keys through Input_GetButtonUp, and on-screen touch
 * buttons registered as rectangles in sys_button_key rows. The sys_key_req family writes or erases
 * one row per key. The touch handlers sys_key_button_on, _move and _off hit-test those rows, call
 * the row's process routine chosen by sys_key_proc, and set key bits in two-slot on, off and up
 * buffers. Once per frame, sys_key_ctrl merges both slots into a pressed mask and an up mask.
 * sys_key_ctrl_end then clears keys that were pressed and released in the same window.
 * sys_key_init sets up dimming, icade and touch state before sys_key_work_init clears every row,
 * then resets the tilt sensor work.
 */
using System.Text;						//	Encoding.GetByteCount()に必要
using System.Collections;				//	ArrayListに必要
using UnityEngine;
public partial class gameSystem {
    /// <summary>
    /// no selects a logical button from 0 to 12. When GetPlatformPrefix gives null, keyboard key-up
    /// events are read: 0-3 are arrows and 4-12 are letter keys. Otherwise joystick buttons 0-3
    /// serve no 4-7, and the prefixed DpadX/DpadY axes serve 0-3. Any other number returns false.
    /// </summary>
    bool Input_GetButtonUp( int no )
    {
		// The prefix is fetched lazily and cached in ama_key_str. While GetPlatformPrefix keeps
		// returning null, the field stays null and the lookup repeats on every call.
		if( ama_key_str == null )
		{
			ama_key_str = GetPlatformPrefix();
		}
		if( ama_key_str == null )
		{
			switch( no )
	        {
	            case 0:			if( Input.GetKeyUp( KeyCode.UpArrow ) )				return true;			return false;
	            case 1:			if( Input.GetKeyUp( KeyCode.DownArrow ) )			return true;			return false;
	            case 2:			if( Input.GetKeyUp( KeyCode.RightArrow ) )			return true;			return false;
	            case 3:			if( Input.GetKeyUp( KeyCode.LeftArrow ) )			return true;			return false;
	            case 4:			if( Input.GetKeyUp( KeyCode.A ) )					return true;			return false;
				case 5:			if( Input.GetKeyUp( KeyCode.B ) )					return true;			return false;
				case 6:			if( Input.GetKeyUp( KeyCode.Z ) )					return true;			return false;
	            case 7:			if( Input.GetKeyUp( KeyCode.Y ) )					return true;			return false;
	            case 8:			if( Input.GetKeyUp( KeyCode.R ) )					return true;			return false;
	            case 9:			if( Input.GetKeyUp( KeyCode.L ) )					return true;			return false;
				case 10:		if( Input.GetKeyUp( KeyCode.P ) )					return true;			return false;
				case 11:		if( Input.GetKeyUp( KeyCode.M ) )					return true;			return false;
				case 12:		if( Input.GetKeyUp( KeyCode.H ) )					return true;			return false;
			}
			return false;
		}
		else
		{
			// While sys_key_clr_time is positive, every button number reports true on this path.
			if( sys_key_clr_time > 0 )	return true;
			if( no >= 4 && no <= 7 )
	        {
	            switch( no )
	            {
	                case 4:			if( Input.GetKeyUp( KeyCode.JoystickButton0 ) )		return true;			return false;
	                case 5:			if( Input.GetKeyUp( KeyCode.JoystickButton1 ) )		return true;			return false;
	                case 6:			if( Input.GetKeyUp( KeyCode.JoystickButton2 ) )		return true;			return false;
	                case 7:			if( Input.GetKeyUp( KeyCode.JoystickButton3 ) )		return true;			return false;
	            }
			}
			// Axis names are the prefix followed by "DpadX" or "DpadY". Directions 0-3 are true
			// whenever the raw axis is past zero, not only on a release frame. For example, ana_y
			// = 1 gives true for no 0 and false for no 1. Numbers 8-12 reach the final return
			// false on this path.
			float	ana_x = Input.GetAxisRaw( ama_key_str+"DpadX" );
			float	ana_y = Input.GetAxisRaw( ama_key_str+"DpadY" );

			switch( no )
			{
				case 0:	if( ana_y > 0.0f ) return true; return false;
				case 1:	if( ana_y < 0.0f ) return true; return false;
				case 2:	if( ana_x > 0.0f ) return true; return false;
				case 3:	if( ana_x < 0.0f ) return true; return false;
			}
		}
		return false;
    }

	//------------------------------------------------------------------------------
	float get_ana_key_x()
	{
		// Caches the prefix the same way Input_GetButtonUp does; both paths return 0.0f.
		if( ama_key_str == null )
		{
			ama_key_str = GetPlatformPrefix();
		}
		if( ama_key_str == null )
		{
			return 0.0f;
		}
		return 0.0f;

	}
	/// <summary>
	/// Same prefix caching as get_ana_key_x; both paths return 0.0f.
	/// </summary>
	float	 get_ana_key_y()
	{
		if( ama_key_str == null )
		{
			ama_key_str = GetPlatformPrefix();
		}
		if( ama_key_str == null )
		{
			return 0.0f;
		}
		return 0.0f;

	}
	//------------------------------------------------------------------------------


	//------------------------------------------------------------------------------
	//!	@brief		タッチコントロール初期化
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public void touch_ctrl_init()
	{
		// Frees every one of the TOUCH_CTRL_MAX touch slots by writing -1 to column 0. It also
		// zeroes the frame counter and end_off_key, sets the four flick trackers to a start of -1
		// with zero time, then resets double touch with false.
		int	a;

		//	idx初期化
		for( a = 0; a < TOUCH_CTRL_MAX; a++ )
		{
			touch_posi_work[a,0] = -1;
		}

		//	時間も初期化
		touch_time = 0;
		end_off_key = 0;
		gameLibWork.next_key_trg = 0;
		for( a = 0; a < 4; a++ )
		{
			flick_start_x[a] = -1;
			flick_start_y[a] = -1;
			flick_time[a] = 0;
		}

		double_touch_init( false );
	}

	//------------------------------------------------------------------------------
	//!	@brief		該当タッチ位置で何のキーか？チェック、未チェックは-1
	//	@param		xw	xの位置
	//	@param		yw	yの位置
	//	@return		戻り値: キー番号
	//------------------------------------------------------------------------------
	public int touch_posi_key_chk( int xw, int yw )
	{
		// Scans every row in order and returns the first whose rectangle holds the point; -1 in
		// column 0 marks an unregistered row. Edges are inclusive, so a button at x=100 with width
		// 50 matches xw 100 through 150. Returns -1 when no row is hit.
		int		a;
		for( a = 0; a < KEY_ALL_WORK_IDX; a++ )
		{
			if( sys_button_key[a,0] != -1 && ( sys_button_key[a,0] <= xw && xw <= sys_button_key[a,0]+sys_button_key[a,2] && ( sys_button_key[a,1] <= yw && yw <= sys_button_key[a,1]+sys_button_key[a,3] ) ) )
			{
				return a;
			}
		}
		return -1;
	}


	//------------------------------------------------------------------------------
	//!	@brief		位置からTOUCH_CTRLの位置を割り出す
	//	@param		x	xの位置
	//	@param		y	yの位置
	//	@return		戻り値: none
	//------------------------------------------------------------------------------
	public int touch_posi_idx_chk( int x, int y, int mode )
	{
		// Returns 0 when the first button under the point is KEY_DIR_MOVE and 1 otherwise; mode is
		// not read. The touch handlers use this 0 or 1 as w_set to index sys_buton_old_posi,
		// last_sys_key_buff, up_sys_key_buff and touch_posi_work.
		int	a;
		a = touch_posi_key_chk( x, y );
		if( a == KEY_DIR_MOVE )
		{
			return 0;
		}
		return 1;
	}


	//------------------------------------------------------------------------------
	//!	@brief		TOUCH_CTRLの位置を開放する
	//	@param		idx	TOUCH_CTRLの位置
	//	@return		戻り値: none
	//------------------------------------------------------------------------------
	public void touch_posi_idx_free( int idx )
	{
		// Writes -1 to columns 0-4 of the slot, the same free marker touch_ctrl_init puts in
		// column 0.
		touch_posi_work[idx,0] = -1;

		touch_posi_work[idx,1] = -1;				//	ワザと特殊な値に
		touch_posi_work[idx,2] = -1;				//	ワザと特殊な値に
		touch_posi_work[idx,3] = -1;				//	ワザと特殊な値に
		touch_posi_work[idx,4] = -1;				//	ワザと特殊な値に
	}


	//------------------------------------------------------------------------------
	//!	@brief		1フレーム分のタッチコントロール
	//	@param		none
	//	@return		0none 1key or touch
	//------------------------------------------------------------------------------
	public int touch_posi_ctrl()
	{
		// Returns 0 only when sys_key_old_cnt is zero now and was also zero at the previous call,
		// whose value sys_key_old_cnt_w holds. Each call shifts that history and advances
		// touch_time, so it belongs once per frame.
		int		ret;

		ret = 1;
		if( sys_key_old_cnt_w == 0 && sys_key_old_cnt == 0 ) ret = 0;
		sys_key_old_cnt_w = sys_key_old_cnt;
		touch_time++;

		return ret;
	}


	//------------------------------------------------------------------------------
	//!	@brief		ON` OFF`変更
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public int sys_key_buff_idx_chg()
	{
		// Returns the current slot, then toggles it: adding 1 and masking with 1 turns 0 into 1
		// and 1 into 0. The touch handlers write new presses into whichever slot is current.
		int	ret;
		ret = ( int )sys_key_buff_idx;
		sys_key_buff_idx += 1;
		sys_key_buff_idx &= 1;
		return ret;
	}

	//------------------------------------------------------------------------------
	//!	@brief		使用しているアナログ表示のUIがあるかをチェック
	//	@param		none
	//	@return		戻り値: none
	//------------------------------------------------------------------------------
	public int chk_key_req_ana()
	{
		// Returns 1 when the KEY_DIR_MOVE row is registered, since column 0 holds -1 only for free
		// rows.
		if( sys_button_key[KEY_DIR_MOVE, 0] != -1 ) return 1;
		return 0;
	}


	//------------------------------------------------------------------------------
	//!	@brief		システムキー入力受付
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public long sys_key_ctrl( int idx, out long up_key )
	{
		// After two frames with no touch count, analog direction state and both on slots are
		// cleared, so no stale press survives into the merge.
		if( touch_posi_ctrl() == 0 )
		{
			shared_data.analog_key_dir_flg = 0;
			shared_data.analog_key_dir_flg_old = 0;
			shared_data.analog_key_dir_idx_old = 0;

			for( int a = 0; a < 2; a++ )		//	0:前回 1: 今回
			{
				sys_on_key_buff[a] = 0;
			}
		}

		long	_in;
		long	out_key;
		long	up;

		_in = 0;
		out_key = 0;
		up = 0;

		// Both slots (previous and current) are ORed together, so a bit recorded in either slot
		// shows up this frame.
		for( int a = 0; a < 2; a++ )		//	0:前回 1: 今回
		{
			_in |= sys_on_key_buff[a];
			out_key |= sys_off_key_buff[a];
			up |= up_sys_key_buff[a];
		}

		// Keys that are both on and off in the merge become end_off_key. They are taken out of
		// out_key so they still count as pressed this frame, while other released keys are removed
		// from _in. Example: _in=3 and out_key=6 give end_off_key=2 and out_key=4, so _in stays 3.
		end_off_key = ( _in & out_key );
		out_key &= ~end_off_key;
		_in &= ~out_key;

		// The up mask reports only keys that are also pressed in the merged result.
		up_key = _in & up;

		// Released keys leave both on slots, while the off and up slots are consumed, so each
		// release is processed once.
		for( int a = 0; a < 2; a++ )
		{
			sys_on_key_buff[a] &= ~out_key;
			sys_off_key_buff[a] = 0;
			up_sys_key_buff[a] = 0;
		}

		// While the wait count is positive, the call returns -1 and counts down one frame. The
		// buffers above have already been updated, so input during the wait is dropped, although
		// up_key has already been written.
		if( shared_data.sys_key_req_wait > 0 )
		{
			shared_data.sys_key_req_wait--;
			return -1;
		}

		return _in;
	}


	//------------------------------------------------------------------------------
	//!	@brief		システムキー今回入力も無効に
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_ctrl_end()
	{
		// Call after sys_key_ctrl has been read. It removes the pressed-and-released keys from
		// both on slots, so a tap is reported by one sys_key_ctrl call and then disappears.
		for( int a = 0; a < 2; a++ )			//	0:前回 1: 今回
		{
			sys_on_key_buff[a] &= ~end_off_key;
		}
	}


	//------------------------------------------------------------------------------
	//!	@brief		システムキーの操作全般（ボタン作成や描画以外)
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_work_init()
	{
		//	タッチコントロール
		touch_ctrl_init();

		//	システムキー
		sys_on_key_buff[0] = 0;
		// Off slots start at -1, which has all bits set, while on slots start at 0. The first
		// sys_key_ctrl therefore sees every key as released and none as pressed.
		sys_off_key_buff[0] = -1;
		sys_on_key_buff[1] = 0;
		sys_off_key_buff[1] = -1;
		last_sys_key_buff[0] = 0;
		last_sys_key_buff[1] = 0;
		up_sys_key_buff[0] = 0;
		up_sys_key_buff[1] = 0;

		//	ON` OFF`の切り替えバッファ
		sys_key_buff_idx = 0;

		//	セットワーク初期化
		for( int a = 0; a < KEY_ALL_WORK_IDX; a++ )
		{
			// Only columns 0-7 and KEY_DIR_0 are reset here. Column 0 at -1 is what every hit test
			// treats as an unregistered row.
			for( int b = 0; b < 8; b++ )
			{
				sys_button_key[a,b] = -1;
			}

			sys_key_ana[a,0] = 0;
			sys_key_ana[a,1] = 0;

			for( int b = 0; b < 3; b++ )
			{
				for( int c = 0; c < 2; c++ )
				{
					sys_button_set_move[a,b,c] = -1;
				}
			}

			sys_key_proc[a] = 0;
			sys_key_draw_proc[a] = 0;

			sys_button_set_idx[a] = -1;
			sys_button_key[a,KEY_DIR_0] = -1;
		}

		// This (-1, 0) call is also made after each registration in sys_key_req_sub, before any
		// row takes a number and tag.
		sys_key_req_num_tag( -1, 0 );

		check_dim_key_init();
		check_dim_key_csr_init();
	}

	//------------------------------------------------------------------------------
	//!	@brief		システムキーの操作全般（ボタン作成や描画含む)
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_init( int sx, int sy )
	{
		//	減光テーブル インやる前に
		dim_key_work_init();

		//	icade初期化（タッチコントロールも）
		icade_init();

		//	タッチコントロール
		touch_ctrl_init();

		// The screen size is stored before sys_key_work_init runs.
		SysScreenSizeX = sx;
		SysScreenSizeY = sy;
		sys_key_work_init();

		//	ドラッグエリア初期化
		drag_area_init();

		//	patapataのスピードクリア
		sys_key_spd_x = sys_key_spd_y = 0;

		//	角度センサー初期化
		sys_katamuki_init( 11, 9 );
	}


	//------------------------------------------------------------------------------
	//!	@brief		システムキーのポタン描画処理
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_all_draw_proc()
	{
		for( int i = 0; i < KEY_ALL_WORK_IDX; i++ )
		{
			switch( sys_key_draw_proc[i] )
			{
			case	0:
				break;
			case	1:
				break;
			case	2:
				break;
			}
		}
	}
	
	//------------------------------------------------------------------------------
	//!	@brief		システムキーの操作全般（ボタン作成や描画含む)
	//	@param		key_dir					キーの方向定数
	//	@param		x						処理x
	//	@param		y						処理y
	//	@param		szx						処理cx
	//	@param		szy						処理cy
	//	@param		draw_prog				描画プログラム
	//	@param		proc_prog				処理プログラム
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_req( int key_dir, int x, int y, int szx, int szy, int draw_prog, int proc_prog )
	{
		// With the correction flag set, a positive size smaller than USER_KEY_BUTTON_MAX is
		// widened to that size. The origin moves back by half the growth so the button stays
		// centred. If the maximum were 80, x=100 with szx=40 would become x=80 with szx=80. Sizes
		// of 0 or less, including the -1 erase request, pass unchanged.
		if( gameLibWork.sys_key_req_hosei_flg != 0 )
		{
			int	tsx = USER_KEY_BUTTON_MAX;
			if( szx > 0 && szx < tsx )
			{
				x -= ( tsx - szx ) / 2;
				szx = tsx;
			}
			if( szy > 0 && szy < tsx )
			{
				y -= ( tsx - szy ) / 2;
				szy = tsx;
			}
		}
		sys_key_req_sub( key_dir, x, y, szx, szy, 0, 0, draw_prog, proc_prog );
	}
	public void sys_key_reqS( int key_dir, int x, int y, int szx, int szy, int draw_prog, int proc_prog )
	{
		// Doubles every coordinate and size before the normal request, so (10,20,30,30) becomes
		// (20,40,60,60).
		sys_key_req( key_dir, x * 2, y * 2, szx * 2, szy * 2, draw_prog, proc_prog );
	}
	public void sys_key_req_ana( int key_dir, int x, int y, int szx, int szy, int ana_x, int ana_y, int draw_prog, int proc_prog )
	{
		// Skips the size widening of sys_key_req and passes the analog display position through.
		sys_key_req_sub( key_dir, x, y, szx, szy, ana_x, ana_y, draw_prog, proc_prog );
	}
	/// <summary>
	/// For key_dir &gt;= 0, registers or erases that one row. Negative codes cover rows 0 to
	/// KEY_DIR_MAX-1: -2 marks every row for release, and -3 erases each marked row. -1 and -5
	/// apply the given rectangle to every row. A rectangle of -1,-1,-1,-1 means erase, and -5
	/// erases without touching the on/off buffers.
	/// </summary>
	public void sys_key_req_sub( int key_dir, int x, int y, int szx, int szy, int ana_x, int ana_y, int draw_prog, int proc_prog )
	{
		int		a, b, c, d;
		int		sx = x;
		int		sy = y;
		int		ssx = szx;
		int		ssy = szy;
		int		sax = ana_x;
		int		say = ana_y;

		if( key_dir < 0 )
		{
			c = 0;
			d = KEY_DIR_MAX;

			switch( key_dir )
			{
			case	-5:
			case	-1:
				break;

			case	-2:
				for( ; c < d; c++ )
				{
					sys_req_release_req[c] = 1;
				}
				return;
			case	-3:
				for( ; c < d; c++ )
				{
					if( sys_req_release_req[c] != 0 )
					{
						// Recursion goes through sys_key_req, whose widening skips the -1 sizes,
						// so the row takes the erase path.
						sys_key_req( c, -1, -1, -1, -1, 0, 0 );
						sys_req_release_req[c] = 0;
					}
				}
				return;
			}
		}
		else
		{
			// The draw offset is added only for a single-row request. The shifted values are saved
			// in sx and sy so each iteration starts from the same origin.
			x += ( int )draw_ofx;
			y += ( int )draw_ofy;
			sx = x;
			sy = y;

			c = key_dir;
			d = key_dir + 1;

		}
		for( ; c < d; c++ )
		{
			int		hdx, hdy;
			hdx = hdy = 0;

			// Restored each pass because the clipping below changes x, y and the sizes.
			x        = sx;
			y        = sy;

			szx      = ssx;
			szy      = ssy;

			ana_x    = sax;
			ana_y    = say;

			sys_req_release_req[c] = 0;

			// a=1 when the row was free before this call. sys_button_set_idx is then reset only on
			// first registration, so re-registering a held button keeps its press state.
			a = 0;
			if( sys_button_key[c, 0] == -1 )		//	気になるのでコメントはずす
			{
				a = 1;
			}

			// A rectangle starting left of -screen_ofx is moved to that edge and narrowed by the
			// overhang, and hdx keeps the negative overhang. Example: screen_ofx=0, x=-10 and
			// szx=50 give x=0, szx=40, and column 8 stores 10. The top edge works the same way.
			if( x != -1 || y != -1 || szx != -1 || szy != -1 )
			{
				//	減光はくっつけるので別の対応に
				//	画面左側が判定範囲外だったら
				if( x < -screen_ofx )
				{
					szx += x-(-screen_ofx);
					hdx  = x-(-screen_ofx);
					x    =   (-screen_ofx);
				}
				//	画面上側が判定範囲外だったら
				if( y < -screen_ofy )
				{
					szy += y-(-screen_ofy);
					hdy  = y-(-screen_ofy);
					y    =   (-screen_ofy);
				}
			}
			else
			{			//	消去時
				// Erasing an analog gauge row clears the gauge values using the gauge index b = c
				// - KEY_DIR_ANA_ALL.
				if( c >= KEY_DIR_ANA_ALL && c <= KEY_DIR_ANA_ALL4 )
				{
					b = c-KEY_DIR_ANA_ALL;
					gameWork.analog_gage_x = 0;
					shared_data.analog_gage_y = 0;
					shared_data.analog_gage_x_w[b] = 0;
					shared_data.analog_gage_y_w[b] = 0;

					sys_button_set_move[c, 2, 0] = -1;
					sys_button_set_move[c, 2, 1] = -1;
				}
				else
				if( c == KEY_DIR_MOVE )
				{
					shared_data.analog_key_dir_flg = 0;
					shared_data.analog_key_dir_flg_old = 0;
					shared_data.analog_key_dir_idx_old = 0;
				}

				// Unless key_dir is -5, the erased key is set off in both slots and its on bits
				// are cleared, so the next sys_key_ctrl reports it as released.
				if( key_dir != -5 )
				{
					//	OFFにする
					sys_off_key_buff[0] |= key_idx_flg_tbl[c];
					sys_off_key_buff[1] |= key_idx_flg_tbl[c];
					//	ONクリア
					sys_on_key_buff[0] &= ~key_idx_flg_tbl[c];
					sys_on_key_buff[1] &= ~key_idx_flg_tbl[c];
				}
			}


			// Columns 4-7 keep a copy of the clipped rectangle and columns 0-3 hold the hit area.
			// On erase, column 0 becomes -1, which unregisters the row.
			sys_button_key[c, 4] = x;			//	減光前判定X
			sys_button_key[c, 5] = y;			//	減光前判定Y
			sys_button_key[c, 6] = szx;			//	減光前判定CX
			sys_button_key[c, 7] = szy;			//	減光前判定CY

			sys_button_key[c, 8] = -hdx;		//	ハミ出し分Xx
			sys_button_key[c, 9] = -hdy;		//	ハミ出し分Yx

			sys_button_key[c, 0] = x;			//	判定X
			sys_button_key[c, 1] = y;			//	判定Y
			
			sys_key_ana[c,0] = ana_x;			//	表示X
			sys_key_ana[c,1] = ana_y;			//	表示Y
			
			sys_button_key[c, 2] = szx;			//	判定CX
			sys_button_key[c, 3] = szy;			//	判定CY

			if( a != 0 )
			{
				//	初回のみクリア
				sys_button_set_idx[c] = -1;
			}

			sys_key_proc[c] = proc_prog;						//	ON、OFFから呼び出される
			sys_key_draw_proc[c] = draw_prog;					//	描画から呼び出される

			//	いろんな処理がほしい時のために
			sys_button_key[c, 11] = key_dir;					//	描画優先順位

			// KEY_DIR_0 and KEY_DIR_1 receive the current sys_key_req_num and sys_key_req_tag.
			sys_button_key[c, KEY_DIR_0] = sys_key_req_num;		//	MENUに付けられた番号が入る
			sys_button_key[c, KEY_DIR_1] = sys_key_req_tag;		//	MENUに付けられた任意の番号が入る

			//	タッチコントロールのリセット回収用
			sys_button_key[c, 14] = 2;							//	セットされたので処理のリセットON
		}
		// The number and tag are reset with (-1, 0) after the loop, the same call
		// sys_key_work_init starts from.
		sys_key_req_num_tag( -1, 0 );

	}


	//------------------------------------------------------------------------------
	//!	@brief		システムキー初期化リクエスト（強制終了）
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_req_init()
	{
		//	タッチコントロールクリア	icade_init  で実行済み
		touch_ctrl_init();

		//	状態を調べて強制終了
		for( int i = 0; i < KEY_ALL_WORK_IDX; i++ )
		{
			// Each registered row gets an OFF call to its process routine by sys_key_proc (1 menu,
			// 2 key, 3 analog, 0 none). The buffers are then reset as in sys_key_work_init, but
			// the rectangles stay registered and the wait goes to zero.
			if( sys_button_key[i, 0] != -1 )
			{
				//	タッチコントロールのリセット回収用
				switch( sys_key_proc[i])
				{
				case	0:
					break;
				case	1:
					key_on_proc_menu(i,SYS_KEY_BUTTON_OFF);
					break;
				case	2:
					key_on_proc(i,SYS_KEY_BUTTON_OFF);
					break;
				case	3:
					key_on_proc_ana(i,SYS_KEY_BUTTON_OFF);
					break;
				}
			}
		}

		//	システムキー
		sys_on_key_buff[0] = 0;
		sys_off_key_buff[0] = -1;
		sys_on_key_buff[1] = 0;
		sys_off_key_buff[1] = -1;
		last_sys_key_buff[0] = 0;
		last_sys_key_buff[1] = 0;
		up_sys_key_buff[0] = 0;
		up_sys_key_buff[1] = 0;

		//	シーンをつなぐ、システムキーウエイト0
		shared_data.sys_key_req_wait = 0;
	}

	//------------------------------------------------------------------------------
	//!	@brief		システムキー解除リクエスト（強制終了は行わない)
	//	@param		key_dir		キーの方向定数
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_release(int key_dir)
	{
		// Out-of-range values are ignored. Clears columns 0-7, the move data and the process
		// number, but unlike an erase through sys_key_req_sub it calls no OFF process and leaves
		// the on/off buffers alone.
		int	idx = key_dir;

		if( idx >= 0 && idx < KEY_ALL_WORK_IDX )
		{
			//	セットワーク初期化
			for( int b = 0; b < 8; b++ )
			{
				sys_button_key[idx,b] = -1;
			}

			for( int b = 0; b < 3; b++ )
			{
				for( int c = 0; c < 2; c++ )
				{
					sys_button_set_move[idx,b, c] = -1;
				}
			}

			sys_key_proc[idx]           = 0;
		}
	}

	//------------------------------------------------------------------------------
	//!	@brief		システムキー描画ボタン押下（複数同時入力不可）
	//	@param		x		x座標
	//	@param		y		y座標
	//	@param		mode	0:wだけ更新しない、1:全部
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_button_on( int x, int y, int mode )
	{
		int		a, b, c;

		// Handles touch-down, and does nothing while sys_key_req_wait is nonzero. With mode 0, it
		// only ORs the flags of every button under the point into in_key_work and changes no other
		// state.
		int		w_set = touch_posi_idx_chk( x, y, mode );
		if( w_set == -1 ) return;

		if( shared_data.sys_key_req_wait != 0 ) return;

		b = x;
		c = y;

		if( w_set != -1 )
		{
			if( mode != 0 )
			{
				sys_buton_old_posi[ w_set, 0 ] = b;
				sys_buton_old_posi[ w_set, 1 ] = c;
				sys_buton_old_posi[ w_set, 2 ] = -1;

				if( icade_btn_on_cnt > 2 ) icade_btn_on_cnt = 2;
			}

			//	ソートは優先順位は見ない版 タイトルにキーを出しているから
			for( a = 0; ( a < KEY_ALL_WORK_IDX ); a++ )
			{
				if( sys_button_key[a,0] != -1 && sys_button_key[a,0] <= b && b <= sys_button_key[a,0]+sys_button_key[a,2] && sys_button_key[a,1] <= c && c <= sys_button_key[a,1]+sys_button_key[a,3] )
				{
					if( mode != 0 )
					{
						sys_buton_old_posi[ w_set, 2 ] = a;
						// The press position is stored and the move position reset. The start
						// position is written only if the button is not already pressed, so a held
						// button keeps its original anchor.
						sys_button_set_move[a, 0, 0] = x;					//	押下位置X、誰かはわからない、全員に入れる
						sys_button_set_move[a, 0, 1] = y;					//	押下位置Y、誰かはわからない、全員に入れる
						sys_button_set_move[a, 1, 0] = -1;					//	移動位置X、誰かはわからない、全員に入れる
						sys_button_set_move[a, 1, 1] = -1;					//	移動位置Y、誰かはわからない、全員に入れる
						if( sys_button_set_idx[a] == -1 )
						{
							sys_button_set_move[a, 2, 0] = x;				//	移動量X、誰かはわからない、全員に入れる
							sys_button_set_move[a, 2, 1] = y;				//	移動量Y、誰かはわからない、全員に入れる
						}
						//	プロセスON
						switch( sys_key_proc[a] )
						{
						case	0:
							break;
						case	1:
							key_on_proc_menu(a,SYS_KEY_BUTTON_ON);
							break;
						case	2:
							key_on_proc(a,SYS_KEY_BUTTON_ON);
							break;
						case	3:
							key_on_proc_ana(a,SYS_KEY_BUTTON_ON);
							break;
						}

						//	一応キーOFFに
						sys_off_key_buff[(int)sys_key_buff_idx] &= ~key_idx_flg_tbl[a];
						sys_off_key_buff[(int)((sys_key_buff_idx + 1) & 1 )] &= ~key_idx_flg_tbl[a];

						//	ONキーにセットする
						sys_on_key_buff[(int)sys_key_buff_idx] |= key_idx_flg_tbl[a];
						last_sys_key_buff[w_set] = key_idx_flg_tbl[a];

						//	押下したキーの情報をセットする
						sys_button_set_idx[a] = SYS_KEY_BUTTON_ON;
						// Only the first hit button is pressed.
						break;
					}
					else
					{
						in_key_work |= key_idx_flg_tbl[a];
					}
				}
			}
		}
	}


	//------------------------------------------------------------------------------
	//!	@brief		システムキー描画ボタン動作
	//	@param		x		x座標
	//	@param		y		y座標
	//	@param		mode	作動指定
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_button_move( int x, int y, int mode )
	{
		// Handles touch movement. d is the first button under the point. If d differs from the
		// button held in touch_posi_work[w_set,4], e takes that old button so it can be released.
		int		a, b, c, d, e, f;

		int		w_set = touch_posi_idx_chk( x, y, mode );
		if( w_set == -1 ) return;

		if( shared_data.sys_key_req_wait != 0 ) return;

		b = x;
		c = y;

		f = 0;

		//	ソートは優先順位は見ないでやる...
		//	押してた所にあるかどうか
		//	優先順位からSELECTはあり得ない、指離すときはタッチイベントが動かないので関係ないかな
		a = 0;
		d = -1;		//	今触っている
		for( ; a < KEY_ALL_WORK_IDX && d == -1; a++ )
		{
			if( sys_button_key[a,0] != -1 && sys_button_key[a,0] <= b && b <= sys_button_key[a,0]+sys_button_key[a,2] && sys_button_key[a,1] <= c && c <= sys_button_key[a,1]+sys_button_key[a,3] )
			{
				d = a;
			}
		}

		e = -1;		//	今押している
		if( d != -1 )
		{
			if( touch_posi_work[w_set,4] == d )
			{
			}
			else
			{
				//	変更時は処理OFFを起動する値を残す
				e = ( int )touch_posi_work[w_set,4];
			}
		}
		else
		{
			//	外れた位置　終了指定があればそれ以外は判定外としてキーオフ
			e = ( int )touch_posi_work[w_set,4];
			// With nothing under the point and no button held in the slot, any registered button
			// within 320 of the point on both axes gets OFF. The distance on an axis is 0 while
			// the point lies inside that axis's span.
			if( e != KEY_DIR_MOVE && e == -1 )
			{
				//	どのタッチイベントも関係ない場合で範囲外ならOFFにする
				a = 0;
				for( ; a < KEY_ALL_WORK_IDX; a++ )
				{
					if( sys_button_key[a,0] != -1 )
					{
						int		chk_x = 0;
						int		chk_y = 0;

						// Example: a button at x=100 with width 50 gives chk_x=60 for b=40, 20 for
						// b=170, and 0 for b=120.
						if( b < sys_button_key[a,0] ) chk_x = ( int )( sys_button_key[a,0] - b );
						else
						if( b > sys_button_key[a,0]+sys_button_key[a,2] ) chk_x = ( int )( b - ( sys_button_key[a,0]+sys_button_key[a,2] ) );

						if( c < sys_button_key[a,1] ) chk_y = ( int )( sys_button_key[a,1] - c );
						else
						if( c > sys_button_key[a,1]+sys_button_key[a,3] ) chk_y = ( int )( c - ( sys_button_key[a,1]+sys_button_key[a,3] ) );

						if( chk_x < 320 && chk_y < 320 )
						{
							sys_button_set_move[a, 1, 0] = x;					//	移動位置X、誰かはわからない、全員に入れる
							sys_button_set_move[a, 1, 1] = y;					//	移動位置Y、誰かはわからない、全員に入れる
							sys_button_set_move[a, 2, 0] = x;					//	移動量X、誰かはわからない、全員に入れる
							sys_button_set_move[a, 2, 1] = y;					//	移動量Y、誰かはわからない、全員に入れる

							switch( sys_key_proc[a] )
							{
							case	0:
								break;
							case	1:
								key_on_proc_menu(a,SYS_KEY_BUTTON_OFF);
								break;
							case	2:
								key_on_proc(a,SYS_KEY_BUTTON_OFF);
								break;
							case	3:
								key_on_proc_ana(a,SYS_KEY_BUTTON_OFF);
								break;
							}

							//	OFFする
							sys_off_key_buff[(int)sys_key_buff_idx] |= key_idx_flg_tbl[a] | last_sys_key_buff[w_set];
							last_sys_key_buff[w_set] = 0;

							//	押下したキーの情報をセットする
							sys_button_set_idx[a] = -1;
							sys_buton_old_posi[ w_set, 2 ] = -1;
						}
					}
				}
			}
		}
		// A held KEY_DIR_MOVE is not released here. Instead d is set to it, but the block below
		// acts only if the point lies inside its rectangle.
		if( e == KEY_DIR_MOVE )
		{
			e = -1;
			d = KEY_DIR_MOVE;
		}


		sys_buton_old_posi[ w_set, 0 ] = b;
		sys_buton_old_posi[ w_set, 1 ] = c;
		sys_buton_old_posi[ w_set, 2 ] = -1;


		//	外れ位置のイベント終了
		if( e != -1 && mode != 0 )
		{
			a =  e;

			sys_button_set_move[a, 1, 0] = x;					//	移動位置X、誰かはわからない、全員に入れる
			sys_button_set_move[a, 1, 1] = y;					//	移動位置Y、誰かはわからない、全員に入れる
			sys_button_set_move[a, 2, 0] = x;					//	移動量X、誰かはわからない、全員に入れる
			sys_button_set_move[a, 2, 1] = y;					//	移動量Y、誰かはわからない、全員に入れる

			switch( sys_key_proc[a] )
			{
			case	0:
				break;
			case	1:
				key_on_proc_menu(a,SYS_KEY_BUTTON_OFF);
				break;
			case	2:
				key_on_proc(a,SYS_KEY_BUTTON_OFF);
				break;
			case	3:
				key_on_proc_ana(a,SYS_KEY_BUTTON_OFF);
				break;
			}

			//	OFFにする
			sys_off_key_buff[(int)sys_key_buff_idx] |= key_idx_flg_tbl[a] | last_sys_key_buff[w_set];
			last_sys_key_buff[w_set] = 0;

			//	押下したキーの情報をセットする
			sys_button_set_idx[a] = -1;

			//	ソートが変わるから起こる不具合のようです...
			sys_buton_old_posi[ w_set, 2 ] = -1;
		}

		//	優先順位を見るための格納箱
		if( d != -1 )
		{
			a = d;
			if( sys_button_key[a,0] <= b && b <= sys_button_key[a,0]+sys_button_key[a,2] )
			{
				if( sys_button_key[a,1] <= c && c <= sys_button_key[a,1]+sys_button_key[a,3] )
				{
					if( mode != 0 )
					{
						//	もしMOVEで前回MOVEでなかったらON処理を足して終了
						if( ( key_idx_flg_tbl[a] & _KEY_DIR_MOVE ) != 0 && ( ( sys_button_set_idx[a] == -1 ) || ( ( sys_button_set_idx[a] & ( SYS_KEY_BUTTON_MOVE ) ) == 0 ) ) )
						{
							sys_key_button_on( b, c, mode );
						}
						else
						if( ( key_idx_flg_tbl[a] & _KEY_DIR_MOVE ) != 0 || ( ( sys_button_set_idx[a] != -1 ) && ( ( sys_button_set_idx[a] & ( SYS_KEY_BUTTON_MOVE ) ) != 0 ) ) )
						{
							//	<押されていて>、<MOVEではないキーなら>、<前回のキーが押していないモードなら>、単純移動
							//	ONキーにセットする
							sys_on_key_buff[(int)sys_key_buff_idx] |= key_idx_flg_tbl[a];
							last_sys_key_buff[w_set] = key_idx_flg_tbl[a];

							//	押下したキーの情報をセットする
							sys_button_set_idx[a] = SYS_KEY_BUTTON_MOVE;
							sys_button_set_move[a, 2, 0] = x;					//	移動量X、誰かはわからないので全て同値を入れる
							sys_button_set_move[a, 2, 1] = y;					//	移動量Y、誰かはわからないので全て同値を入れる
							switch( sys_key_proc[a] )
							{
							case	0:
								break;
							case	1:
								key_on_proc_menu(a,SYS_KEY_BUTTON_MOVE);
								break;
							case	2:
								key_on_proc(a,SYS_KEY_BUTTON_MOVE);
								break;
							case	3:
								key_on_proc_ana(a,SYS_KEY_BUTTON_MOVE);
								break;
							}
							sys_buton_old_posi[ w_set, 2 ] = a;
						}
					}
					else
					{
						in_key_work |= key_idx_flg_tbl[a];
					}
					// Returning here skips the position reset below, so the slot keeps the button
					// index set above.
					return;
				}
			}
		}
		if( mode != 0 )
		{
			//	外れた位置をOFFした場合はセットをしない
			sys_buton_old_posi[ w_set, 0 ] = b;
			sys_buton_old_posi[ w_set, 1 ] = c;
			sys_buton_old_posi[ w_set, 2 ] = -1;
		}
	}


	//------------------------------------------------------------------------------
	//!	@brief		システムキー描画ボタン解除
	//	@param		x		x座標
	//	@param		y		y座標
	//	@param		mode	0:wだけ更新しない、1:全部
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_key_button_off( int x, int y, int mode )
	{
		// Handles touch-up. d is the button under the point; if there is none, the button recorded
		// as pressed in this slot is used. Only when the release point was inside a button (e >=
		// 0) is its up bit set, so sys_key_ctrl reports a release over the button but not a drag
		// off it.
		int		a, b, c, d, e;

		int		w_set = touch_posi_idx_chk( x, y, mode );
		if( w_set == -1 ) return;

		if( shared_data.sys_key_req_wait != 0 ) return;

		b = x;
		c = y;

		if( mode != 0 )
		{
			sys_buton_old_posi[ w_set, 0 ] = b;
			sys_buton_old_posi[ w_set, 1 ] = c;
		}

		//	ソートは優先順位は見ないでやる...
		a = 0;
		d = -1;
		e = -1;
		for( ; a < KEY_ALL_WORK_IDX && d == -1; a++ )
		{
			if( sys_button_key[a,0] != -1 && sys_button_key[a,0] <= b && b <= sys_button_key[a,0]+sys_button_key[a,2] && sys_button_key[a,1] <= c && c <= sys_button_key[a,1]+sys_button_key[a,3] )
			{
				d = a;
				e = a;
			}
		}

		if( d == -1 )
		{
			//	押しているキーは強制優先してやる 2014 10 10
			d = sys_buton_old_posi[ w_set, 2 ];
		}
		if( d == -1 )
		{
			a = 0;
			for( ; a < KEY_ALL_WORK_IDX; a++ )
			{
				if( sys_button_key[a,0] != -1 )
				{
					// Starting at 9999 means an axis on which the point lies within the button's
					// span never passes the 160 test. For example, a point 20 right of and 30
					// below a button passes, while a point 20 right of it and level with it does
					// not.
					int		chk_x = 9999;
					int		chk_y = 9999;

					if( b < sys_button_key[a,0] ) chk_x = ( int )( sys_button_key[a,0] - b );
					else
					if( b > sys_button_key[a,0]+sys_button_key[a,2] ) chk_x = ( int )( b - ( sys_button_key[a,0]+sys_button_key[a,2] ) );

					if( c < sys_button_key[a,1] ) chk_y = ( int )( sys_button_key[a,1] - c );
					else
					if( c > sys_button_key[a,1]+sys_button_key[a,3] ) chk_y = ( int )( c - ( sys_button_key[a,1]+sys_button_key[a,3] ) );

					if( chk_x < 160 && chk_y < 160 )
					{
						sys_button_set_move[a, 1, 0] = x;					//	移動位置X、誰かはわからない、全員に入れる
						sys_button_set_move[a, 1, 1] = y;					//	移動位置Y、誰かはわからない、全員に入れる
						sys_button_set_move[a, 2, 0] = x;					//	移動量X、誰かはわからない、全員に入れる
						sys_button_set_move[a, 2, 1] = y;					//	移動量Y、誰かはわからない、全員に入れる

						switch( sys_key_proc[a] )
						{
						case	0:
							break;
						case	1:
							key_on_proc_menu(a,SYS_KEY_BUTTON_OFF);
							break;
						case	2:
							key_on_proc(a,SYS_KEY_BUTTON_OFF);
							break;
						case	3:
							key_on_proc_ana(a,SYS_KEY_BUTTON_OFF);
							break;
						}

						//	OFFにする
						sys_off_key_buff[(int)sys_key_buff_idx] |= key_idx_flg_tbl[a] | last_sys_key_buff[w_set];
						last_sys_key_buff[w_set] = 0;

						//	押下したキーの情報をセットする
						sys_button_set_idx[a] = -1;
						sys_buton_old_posi[ w_set, 2 ] = -1;
					}
				}
			}
			return;
		}

		//	外れた位置にスワイプで急に、or フレームが飛んだら来る
		if( d != -1 )												//	押下位置があり
		{
			a =  d;

			// Frees the touch slot before the OFF process runs.
			if( w_set != -1 )
			{
				//	指を使っている情報をクリアする
				touch_posi_idx_free( w_set );
			}

			if( mode != 0 )
			{
				sys_button_set_move[a, 1, 0] = x;					//	移動位置X、誰かはわからない、全員に入れる
				sys_button_set_move[a, 1, 1] = y;					//	移動位置Y、誰かはわからない、全員に入れる
				sys_button_set_move[a, 2, 0] = x;					//	移動量X、誰かはわからない、全員に入れる
				sys_button_set_move[a, 2, 1] = y;					//	移動量Y、誰かはわからない、全員に入れる

				switch( sys_key_proc[a] )
				{
				case	0:
					break;
				case	1:
					key_on_proc_menu(a,SYS_KEY_BUTTON_OFF);
					break;
				case	2:
					key_on_proc(a,SYS_KEY_BUTTON_OFF);
					break;
				case	3:
					key_on_proc_ana(a,SYS_KEY_BUTTON_OFF);
					break;
				}

				//	OFFにする
				sys_off_key_buff[(int)sys_key_buff_idx] |= key_idx_flg_tbl[a] | last_sys_key_buff[w_set];
				last_sys_key_buff[w_set] = 0;

				//	押下したキーの情報をセットする
				sys_button_set_idx[a] = -1;

				//	ソートが変わるから起こる不具合のようです...
				sys_buton_old_posi[ w_set, 2 ] = -1;

				if( e >= 0 )
				{
					up_sys_key_buff[w_set] |= key_idx_flg_tbl[a];
				}
			}
			else
			{
				// With mode 0, only the flag goes into out_key_work, and no process or buffer
				// changes.
				out_key_work |= key_idx_flg_tbl[d];
			}
		}
	}


	//------------------------------------------------------------------------------
	//!	@brief		センサー初期化
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public void sys_katamuki_init( int asobix, int asobiy )
	{
		// Sets x to 9999.0f with an init wait of 10. The loop then runs at most 5000 empty passes
		// while x still equals 9999.
		int z;

		_sys_katamuki.x = 9999.0f;
		_sys_katamuki.init_wait = 10;

		for( z = 0; _sys_katamuki.x == 9999 && z < 5000; z++ )
		{
		}

		_katamuki_key_work.now_degx = _katamuki_key_work.now_degy = _katamuki_key_work.now_degz = 0;
		_katamuki_key_work.base_degx = _katamuki_key_work.base_degy = _katamuki_key_work.base_degz = 0;
		_katamuki_key_work.mv_degx = _katamuki_key_work.mv_degy = _katamuki_key_work.mv_degz = 0;

		_katamuki_key_work._katamuki_key = 0;
		_katamuki_key_work._key_asobix = asobix;
		_katamuki_key_work._key_asobiy = asobiy;
		// Positions take the same 9999.0f value, and speeds and tilt power start at 0.
		// sys_key_init passes 11 and 9 for the asobi values.
		_katamuki_key_work._katamuki_key_pos.x = _katamuki_key_work._katamuki_key_pos.y = _katamuki_key_work._katamuki_key_pos.z = 9999.0f;
		_katamuki_key_work._katamuki_key_pos_old.x = _katamuki_key_work._katamuki_key_pos_old.y = _katamuki_key_work._katamuki_key_pos_old.z = 9999.0f;
		_katamuki_key_work._katamuki_key_move_spd.x = _katamuki_key_work._katamuki_key_move_spd.y = _katamuki_key_work._katamuki_key_move_spd.z = 0.0f;

		_katamuki_key_work._katamuki_power_right_left = 0;
		_katamuki_key_work._katamuki_power_up_down = 0;

		sys_katamui_sensor_ctrl();
	}


	//------------------------------------------------------------------------------
	//!	@brief		角度を図る
	//	@param		none
	//	@return		none
	//------------------------------------------------------------------------------
	public float line_rad_get( int sx, int sy, int ex, int ey )
	{
		//	原点中心に持ってくる
		sx = ( ex - sx );
		sy = ( ey - sy );

		// Returns Atan2(ex - sx, ey) in radians. With the sx=0, sy=0 passed by
		// sys_katamuki_deg_calc this is Atan2(ex, ey), the angle from +y toward +x. For example,
		// ex=1 with ey=0 gives π/2.
		return ( float )Mathf.Atan2( ( float )sx, ( float )ey );
	}
	//------------------------------------------------------------------------------
	//!	@brief		角度を図る
	//	@param		x,y	相対速度（角度）
	//	@return		none
	//------------------------------------------------------------------------------
		public void sys_katamuki_deg_calc( KATAMUKI katamuki, short[] degxyz )
		{
		// Each axis is scaled by 1000 to an int, and d records the sign of y. Three angles in
		// degrees, 0 to 359, are written to degxyz[0..2].
		int		a, b, c, d, e, f;
		//	spd ～ -300 - 0 - 300
		a = ( int )( katamuki.x * 1000.0f );
		b = ( int )( katamuki.y * 1000.0f );
		c = ( int )( katamuki.z * 1000.0f );

		//	相対方向を求める
		if( a < 0 ) { f = -1; } else { f = +1; }
		if( b < 0 ) { d = -1; } else { d = +1; }
		if( c < 0 ) { e = -1; } else { e = +1; }

		// xyzのうち、yが縦
		//	y               +y
		//  | z  -->  xzとして捉えて求める
		//  +----x  -x      -z  +x

		//	Z軸について求める
		degxyz[0] = ( short )( line_rad_get( 0, 0, a, ( int )( d * Mathf.Sqrt( a*a + c*c ) ) ) * 180.0f / PI );
		// Atan2 spans -180 to 180, so adding 180 and taking mod 360 maps the result to 0-359. The
		// while loop lifts any negative remainder, since C# % keeps the dividend's sign. Example
		// for degxyz[0]: a=0 with d=+1 gives 0 then 180; with d=-1, Atan2 gives 180, which wraps
		// to 0.
		degxyz[0] = ( short )( ( degxyz[0] + 180 ) % 360 );
		while( degxyz[0] < 0 )
		{
			degxyz[0] = ( short )( ( degxyz[0] + 360 ) );
		}
		degxyz[0] = ( short )( degxyz[0] % 360 );

		//	x軸については200以上から360になっているので次の変換が必要	0 ～ 200 ～ 359 ～ 0
		degxyz[1] = ( short )( line_rad_get( 0, 0, a, c ) * 180.0f / PI );
		// Example: a=1000, c=0 gives 90 and then 270; a=-1000, c=0 gives -90 and then 90; a=0,
		// c=1000 gives 180.
		degxyz[1] = ( short )( ( degxyz[1] + 180 ) % 360 );
		while( degxyz[1] < 0 )
		{
			degxyz[1] = ( short )( ( degxyz[1] + 360 ) );
		}
		degxyz[1] = ( short )( degxyz[1] % 360 );

		//	y軸を求める
		degxyz[2] = ( short )( line_rad_get( 0, 0, c, b ) * 180.0f / PI );
		degxyz[2] = ( short )( ( degxyz[2] + 180 ) % 360 );
		while( degxyz[2] < 0 )
		{
			degxyz[2] = ( short )( ( degxyz[2] + 360 ) );
		}
		degxyz[2] = ( short )( degxyz[2] % 360 );
	}
}
