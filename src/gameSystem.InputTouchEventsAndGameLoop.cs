/*
 * Turns each frame's Unity touch input into up to three tracked pointer slots and runs one frame
 * of the game loop. onTouchEvent maps each touch into view coordinates, picks a slot for it and
 * calls onTouchEventSub with start, end or move events. onTouchEventSub keeps each slot's last
 * position in old_mv_x/old_mv_y, where -1 marks a free slot, and appends each event to the
 * sys_touch_on_buff ring for the current bank. game_exec polls touch unless not_flip_cnt_ctrl has
 * set not_render_flg, runs sound and key control, steps the kakin_req_flg request states and the
 * gameMode setup sequence, then registers on-screen key areas. The remaining methods reset shared
 * state, fit the 960x640 layout to the camera, and read keyboard or joystick buttons depending on
 * platform.
 */
using UnityEngine;
using Velroren;

public partial class gameSystem
{
	/// <summary>
	/// The first touch loop fills key_newx, key_newy and key_newidx for every touch before any
	/// event is sent, so the phase loop after it can compare all current touches against the
	/// tracked slots. touch_pos_clr at the start means the touch, first and last position arrays
	/// hold only what this call sets.
	/// </summary>
	public void onTouchEvent()
	{
		int x;
		int y;
		int count;
		int ret;
		int i;
		int ofs;
		int key_timer;
		int data;
		int pointerIdx = -1;
		
		bool key_cont_flg = false;
		
		touch_pos_clr();
		
		flick_end_flg = 0;
		
		if (Input.GetKeyDown((KeyCode)KEY_DIR_15))
		{
			onKeyEventBack(0);
		}
		else if (Input.GetKeyDown(KeyCode.Menu))
		{
			onKeyEventMenu();
		}
		else
		{
			icade_key_event_chk();
		}
		
		x = y = 0;
		
		if (key_cont_flg == false)
		{
			// Only the first three touches are handled, and count also bounds the phase loop
			// below.
			count = Input.touchCount;
			if (count > 3)
				count = 3;
			
			
			for (i = 0; i < Input.touchCount; i++) // multi touch
			{
				Touch touch;
				if (i >= 3)
					break;
				
				touch = Input.GetTouch(i);
				
				data = i;
				
				x = (int)touch.position.x;
				y = (int)touch.position.y;
				
	            // Unity reports touch y from the bottom edge, so it is flipped to a top-down y
	            // here; a nonzero screen_rotate then mirrors both axes, as for a 180-degree turn.
	            y = (int)camera.pixelHeight - y;
				
	            if (screen_rotate != 0)
	            {
					x = (int)camera.pixelWidth - x;
					y = (int)camera.pixelHeight - y;
	            }
				// Screen pixels become view units, e.g. x 500 with view_x 20 and view_scale 2
				// gives 240.
				key_newx[i] = (int)((x- view_x) / view_scale);
				key_newy[i] = (int)((y - view_y) / view_scale);
				
				
				// A moving touch passes 0 and 80 to getPointerId, and any other phase passes
				// KEY_DIR_14 for both.
				ofs = 0;
				key_timer = 80;
				
				if (touch.phase != TouchPhase.Moved)
				{
					ofs = KEY_DIR_14;
					key_timer = KEY_DIR_14;
				}
				
				// With sys_save[KEY_DIR_6] at 0, Unity's fingerId is the slot when it is 0..2; a
				// higher fingerId is retried through getPointerId with both values scaled by 1 and
				// then by 2, and falls back to slot 2 if both tries give -1.
				if (gameLibWork.sys_save[KEY_DIR_6] == 0)
				{
					key_newidx[i] = touch.fingerId;
					// 3本以上の指が識別されていたら、何とかマルチタッチに割り当てるための微調整のロジック
					if (key_newidx[i] >= 3)
					{
						int remember_ofs = 1;
						key_newidx[i] = -1;
						while (key_newidx[i] == -1 && remember_ofs < 3)
						{
							key_newidx[i] = getPointerId(key_newx[i], key_newy[i], ofs * remember_ofs, key_timer * remember_ofs);
							++remember_ofs;
						}
					}
					if (key_newidx[i] == -1)
					{
						key_newidx[i] = 2;
					}
				}
				else
				{
					// Here the slot comes only from getPointerId and may stay -1, which every
					// later step treats as a touch with no slot.
					key_newidx[i] = getPointerId(key_newx[i], key_newy[i], ofs, key_timer);
				}
			}
			
			// Each pass also runs the move loop at its end, so one call can run it up to three
			// times; onTouchEventSub's 3-unit threshold drops the repeated moves.
			for (i = 0; i < count; i++)
			{
				data = i;
				Touch touch = Input.GetTouch(i);
				switch (touch.phase)
				{
				case TouchPhase.Began:
				case TouchPhase.Stationary:
				
					// key_flgp marks touch indexes that have a slot; any of their slots that
					// old_mv_x still shows as free gets a start event and raises sys_key_old_cnt,
					// so a touch started earlier is not started twice.
					for (ret = 0; ret < 3; ret++)
					{
						key_flgp[ret] = 0;
					}
					
					for (ret = 0; ret < count; ret++)
					{
						x = key_newx[ret];
						y = key_newy[ret];
						pointerIdx = key_newidx[ret];
						if (pointerIdx != -1)
						{
							key_flgp[ret] = 1;
						}
					}
					
					// sys_key_old_cnt is -1 after key_old_posi_work_init and is lifted to 0 before
					// counting.
					if (sys_key_old_cnt < 0)
					{
						sys_key_old_cnt = 0;
					}
					
					for (ret = 0; ret < 3; ret++)
					{
						if (key_flgp[ret] != 0)
						{
							if (old_mv_x[key_newidx[ret]] == -1)
							{
								onTouchEventSub(key_newidx[ret], key_newx[ret], key_newy[ret], 0);
								sys_key_old_cnt += 1;
							}
						}
					}
					
					// Only the first two touches feed touch_pos, and first_touch_pos is set only
					// on the Began phase.
					if (i < 2 && key_newidx[i] != -1) //æåãã2æ¬ã¾ã§
					{
						set_touch_pos(key_newidx[i], key_newx[i], key_newy[i]);
						if (touch.phase == TouchPhase.Began)
						{
							set_first_touch_pos(key_newidx[i], key_newx[i], key_newy[i]);
						}
					}
					
					break;
					
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
				
					// count drops once per end event sent below, is stored into sys_key_old_cnt,
					// then is restored from c so the outer loop still visits every touch.
					int c = count;
					// When at least as many slots are tracked as touches exist, every flagged
					// index whose key_newidx entry names a tracked slot is ended, which covers
					// slots with no live touch as well as the one in this phase; end events use
					// the slot's stored old_mv position, not the touch's current one.
					if (sys_key_old_cnt >= count)
					{
						for (ret = 0; ret < 3; ret++)
						{
							key_flgp[ret] = 1;
						}
						
						for (ret = 0; ret < count; ret++)
						{
							x = key_newx[ret];
							y = key_newy[ret];
							pointerIdx = key_newidx[ret];
							if (pointerIdx != -1)
							{
								key_flgp[ret] = 0;
							}
						}

						if (key_newidx[data] != -1)
						{
							key_flgp[key_newidx[data]] = 1;
						}
						
						for (ret = 0; ret < 3; ret++)
						{
							if (key_flgp[ret] != 0)
							{
								if (key_newidx[ret] != -1)
								{
									if (old_mv_x[key_newidx[ret]] != -1)
									{
										onTouchEventSub(key_newidx[ret], old_mv_x[key_newidx[ret]], old_mv_y[key_newidx[ret]], 1);
										count -= 1;
									}
								}
							}
						}
					}
					else
					{
						// With fewer tracked slots than touches, only the slot of the touch in
						// this phase is ended, and only if it is still tracked.
						pointerIdx = key_newidx[data];
						if (pointerIdx != -1)
						{
							if (old_mv_x[pointerIdx] != -1)
							{
								onTouchEventSub(pointerIdx, old_mv_x[pointerIdx], old_mv_y[pointerIdx], 1);
							}
						}
					}
					
					// Records where the lifting touch was, clamped to the display.
					if (key_newidx[i] != -1)
					{
						set_last_touch_pos(key_newidx[i], key_newx[i], key_newy[i]);
					}
					
					// 130402 ã¿ãããã¯ãªã¢æãã¿ããã®æä»æ°ãä¿æãã¦ãã¾ãã¨ã
					sys_key_old_cnt = count;
					
					count = c;
					break;
				}
				
				// For a Moved phase data is -1 so no touch is skipped; in other phases the touch
				// the switch just handled is left out of the move pass.
				if (touch.phase == TouchPhase.Moved)
				{
					data = -1;
				}
				
				for (ret = 0; ret < count; ret++)
				{
					if (key_newidx[ret] != -1)
					{
						x = key_newx[ret];
						y = key_newy[ret];
						pointerIdx = key_newidx[ret];
						if (ret != data)
						{
							if (old_mv_x[pointerIdx] != -1)
							{
								// A tracked slot gets a move event when its position changed or
								// the phase is Moved; free slots are skipped, so a move never
								// starts a slot.
								if (old_mv_x[pointerIdx] != x || old_mv_y[pointerIdx] != y || touch.phase == TouchPhase.Moved)
								{
									onTouchEventSub(pointerIdx, x, y, 2);
									if (ret < 2) //æåãã2æ¬ã¾ã§
									{
										set_touch_pos(key_newidx[ret], key_newx[ret], key_newy[ret]);
									}
								}
							}
						}
					}
				}
			}
			
			// 130320 2æ¬ã®ã¿ãå¿èª­
			
			if (Input.touchCount >= 2)			
			{
				// Pinch reads only the first two touches, and pinch_old_dist 9999 means no earlier
				// distance.
				Touch touch0 = Input.GetTouch(0);
				Touch touch1 = Input.GetTouch(1);
				pinch_dist = Vector2.Distance(touch0.position, touch1.position);
				
				if (pinch_old_dist != 9999.0f)
				{
					float sa = pinch_dist - pinch_old_dist;
					
					// While pinch_flg is 0, pinch_old_dist is not updated, so the change builds
					// from the first sample until it passes 50: a start at 200 and a later 260
					// gives 60, sets pinch_flg 1 and clears touch positions.
					if (0 == pinch_flg)
					{
						if (sa < 0f)
						{
							sa *= -1f;
						}
						
						if (sa > 50f)
						{
							pinch_flg = 1;
							touch_pos_clr();
						}
						
					}
					else
					{
						// Once pinching, each call compares with the previous one: growth over 3
						// gives 3, shrink over 3 gives 2, anything else gives 1.
						if (sa > 3f)
						{
							pinch_flg = 3;
						}
						else if (sa < -3f)
						{
							pinch_flg = 2;
						}
						else
						{
							pinch_flg = 1;
						}
					}
				}
	            if (pinch_flg != 0 || pinch_old_dist == 9999.0f)
	            {
					pinch_old_dist = pinch_dist;
				}
			}
			else
			{
				// Dropping under two touches ends the pinch and clears positions if one was
				// active.
				if (pinch_flg != 0)
				{
					touch_pos_clr();
				}
				pinch_flg = 0;
				pinch_old_dist = 9999.0f;
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButton(0))
			{
				data = i = 0;
				
				count = 1;
				
				ofs = 0;
				
				
				key_timer = 80;
				
				if (Input.GetMouseButton(0) == false)
				{
					ofs = KEY_DIR_14;
					key_timer = KEY_DIR_14;
				}
				
				x = (int)Input.mousePosition.x;
				y = (int)Input.mousePosition.y;

	            y = (int)(camera.pixelHeight - y);
				
	            if (screen_rotate != 0)
	            {
	            	x = (int)(camera.pixelWidth - x);
					y = (int)(camera.pixelHeight - y);
	            }
				
				key_newx[i] = (int)((x- view_x) / view_scale);
				key_newy[i] = (int)((y - view_y) / view_scale);
				if (gameLibWork.sys_save[KEY_DIR_6] == 0)
				{
					key_newidx[i] = 0;
					// 3本以上の指が識別されていたら、何とかマルチタッチに割り当てるための微調整のロジック
					if (key_newidx[i] >= 3)
					{
						key_newidx[i] = getPointerId(key_newx[i], key_newy[i], ofs, key_timer);
					}
				}
				else
				{
					key_newidx[i] = getPointerId(key_newx[i], key_newy[i], ofs, key_timer);
				}
						
				if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) )
				{
					i = 0;
					for (ret = 0; ret < 3; ret++)
					{
						key_flgp[ret] = 0;
					}
					for (ret = 0; ret < count; ret++)
					{
						x = key_newx[ret];
						y = key_newy[ret];
						pointerIdx = key_newidx[ret];
						if (pointerIdx != -1)
						{
							key_flgp[pointerIdx] = 1;
						}
					}
					
					if (sys_key_old_cnt < 0)
					{
						sys_key_old_cnt = 0;
					}
					
					
					i = 0;
					for (ret = 0; ret < 3; ret++)
					{
						if (key_flgp[ret] != 0)
						{
							if (old_mv_x[ret] == -1)
							{
								onTouchEventSub(ret, key_newx[ret], key_newy[ret], 0);
								sys_key_old_cnt += 1;
							}
						}
					}
					
					set_touch_pos(key_newidx[0], key_newx[0], key_newy[0]);
					
					if (Input.GetMouseButtonDown(0))
					{
						set_first_touch_pos(key_newidx[0], key_newx[0], key_newy[0]);
					}
				}
				else if (Input.GetMouseButtonUp(0))
				{
					int c = count;
					
					if (sys_key_old_cnt >= count)
					{
					
						i = 0;
						for (ret = 0; ret < 3; ret++)
						{
							key_flgp[ret] = 1;
						}
						for (ret = 0; ret < count; ret++)
						{
							x = key_newx[ret];
							y = key_newy[ret];
							pointerIdx = key_newidx[ret];
							if (pointerIdx != -1)
							{
								key_flgp[pointerIdx] = 0;
							}
						}
						if (key_newidx[data] != -1)
						{
							key_flgp[key_newidx[data]] = 1;
						}
						
						i = 0;
						for (ret = 0; ret < 3; ret++)
						{
							if (key_flgp[ret] != 0)
							{
								if (old_mv_x[ret] != -1)
								{
									onTouchEventSub(ret, old_mv_x[ret], old_mv_y[ret], 1);
									count -= 1;
								}
							}
						}
					}
					else
					{
						pointerIdx = key_newidx[data];
						if (pointerIdx != -1 && old_mv_x[pointerIdx] != -1)
						{
							onTouchEventSub(pointerIdx, old_mv_x[pointerIdx], old_mv_y[pointerIdx], 1);

						}
					}
					set_last_touch_pos(key_newidx[0], key_newx[0], key_newy[0]);
					
					// 130402 ã¿ãããã¯ãªã¢æãã¿ããã®æä»æ°ãä¿æãã¦ãã¾ãã¨ã
					sys_key_old_cnt = count;
					
					count = c;
				}
				
				if (Input.GetMouseButton(0))
				{
					data = -1;
				}

				i = 0;
				for (ret = 0; ret < count; ret++)
				{
					if (key_newidx[ret] != -1)
					{
						x = key_newx[ret];
						y = key_newy[ret];
						pointerIdx = key_newidx[ret];
						if (ret != data)
						{
							if (old_mv_x[pointerIdx] != -1)
							{
								if (old_mv_x[pointerIdx] != x || old_mv_y[pointerIdx] != y) 
								{
									onTouchEventSub(pointerIdx, x, y, 2);
								}
							}
						}
						if (ret == 0)
						{
							set_touch_pos(key_newidx[ret], key_newx[ret], key_newy[ret]);
						}
					}
				}
			}
		}
		
	    
		
    }
	
	/// <summary>
	/// idx must be 0..2, as it indexes the old_mv arrays.
	/// </summary>
	public void onTouchEventSub(int idx, int x, int y, int ev)
	{
		//0:touch_started,1:touch_ended,2:touch_moved
		if (ev == 2)
		{
			// Moves under 3 units on both axes return before any state changes, so old_mv keeps
			// the last sent position and slow drift still adds up to a move later.
			int sx = old_mv_x[idx] - x;
			int sy = old_mv_y[idx] - y;
			if (sx < 0)
			{
				sx *= -1;
			}
			if (sy < 0)
			{
				sy *= -1;
			}
			if (sx < 3 && sy < 3)
			{
				return;
			}
	    }

		// old_mv_x/old_mv_y keep the view-space position; a value other than -1 is what
		// onTouchEvent reads as a live slot.
		old_mv_x[idx] = x;
		old_mv_y[idx] = y;

		// With a 180-degree canvas the corner offset is worked out once, calac_key_x -9999 meaning
		// not yet set, and the point is mirrored inside the touch screen area, e.g. x 100 with
		// calac_key_x 0 and touch_screen_width 960 gives 860.
		if (canvas_rotate == 180)
		{
			if (calac_key_x == -9999)
			{
				calac_key_x = sys_width - (touch_offwidth + touch_screen_width);
				
				calac_key_y = sys_height - (touch_offheight + touch_screen_height);
			}
			x -= calac_key_x;
			y -= calac_key_y;
			
			x = (int)(touch_screen_width - x);
			y = (int)(touch_screen_height - y);
		}
		else
		{
			x -= touch_offwidth;
			y -= touch_offheight;
		}

		// Dividing by canvas_scale gives the canvas-space form, which old_mv_x2/old_mv_y2 hold.
		x = (int)((float)x / canvas_scale );
		y = (int)((float)y / canvas_scale );
		
		old_mv_x2[idx] = x;
		old_mv_y2[idx] = y;

	    // Events go into bank sys_touch_swap at the next index; the counter wraps at
	    // SYS_TOUCH_MAX, so extra events in one bank overwrite from index 0.
	    int index = sys_touch_on_cnt[sys_touch_swap];
		sys_touch_on_cnt[sys_touch_swap] = (sys_touch_on_cnt[sys_touch_swap] + 1) % SYS_TOUCH_MAX;
		
	    // Buffer codes differ from ev: a start writes 0, an end writes 2 and a move writes 1.
	    switch (ev) {
	    case 0:
			shared_data.touch_sensor_flg = 1;
			
			sys_touch_on_buff[sys_touch_swap, index, 0] = 0;
			sys_touch_on_buff[sys_touch_swap, index, 1] = x;
			sys_touch_on_buff[sys_touch_swap, index, 2] = y;
			break;
	    case 1:
			sys_touch_on_buff[sys_touch_swap, index, 0] = 2;
			sys_touch_on_buff[sys_touch_swap, index, 1] = x;
			sys_touch_on_buff[sys_touch_swap, index, 2] = y;
			// An end frees the slot by setting all four position fields to -1, so the next start
			// for idx is accepted.
			old_mv_x[idx] = -1;
			old_mv_y[idx] = -1;
			old_mv_x2[idx] = -1;
			old_mv_y2[idx] = -1;
			break;
	    case 2:
			sys_touch_on_buff[sys_touch_swap, index, 0] = 1;
			sys_touch_on_buff[sys_touch_swap, index, 1] = x;
			sys_touch_on_buff[sys_touch_swap, index, 2] = y;
			break;
	    default:
			break;
		}
	}
	
	/// <summary>
	/// Clamps into 0..disp_width and 0..disp_height, e.g. x -5 becomes 0; since the floor is 0, -1
	/// in these arrays only comes from touch_pos_clr.
	/// </summary>
	public void set_touch_pos(int idx, int x, int y)
	{
	    touch_pos_x[idx] = x;
	    touch_pos_y[idx] = y;
	    if (touch_pos_x[idx] < 0)
	    {
		touch_pos_x[idx] = 0;
	    }
	    else if (touch_pos_x[idx] > disp_width)
	    {
		touch_pos_x[idx] = disp_width;
	    }
	    if (touch_pos_y[idx] < 0)
	    {
		touch_pos_y[idx] = 0;
	    } else if (touch_pos_y[idx] > disp_height)
	    {
		touch_pos_y[idx] = disp_height;
	    }
	}
	
	
	
	/// <summary>
	/// Same clamp as set_touch_pos, for the position where a touch ended.
	/// </summary>
	public void set_last_touch_pos(int idx, int x, int y)
	{
	    last_touch_pos_x[idx] = x;
	    last_touch_pos_y[idx] = y;
	    if (last_touch_pos_x[idx] < 0)
	    {
		last_touch_pos_x[idx] = 0;
	    }
	    else if (last_touch_pos_x[idx] > disp_width)
	    {
		last_touch_pos_x[idx] = disp_width;
	    }
	    if (last_touch_pos_y[idx] < 0)
	    {
		last_touch_pos_y[idx] = 0;
	    } else if (last_touch_pos_y[idx] > disp_height)
	    {
		last_touch_pos_y[idx] = disp_height;
	    }
	}



	/// <summary>
	/// Same clamp, for the position where a touch began.
	/// </summary>
	public void set_first_touch_pos(int idx, int x, int y)
	{
	    first_touch_pos_x[idx] = x;
	    first_touch_pos_y[idx] = y;
	    if (first_touch_pos_x[idx] < 0)
	    {
		first_touch_pos_x[idx] = 0;
	    }
	    else if (first_touch_pos_x[idx] > disp_width)
	    {
		first_touch_pos_x[idx] = disp_width;
	    }
	    if (first_touch_pos_y[idx] < 0)
	    {
		first_touch_pos_y[idx] = 0;
	    } else if (first_touch_pos_y[idx] > disp_height)
	    {
		first_touch_pos_y[idx] = disp_height;
	    }
	}
	
	/// <summary>
	/// -1 in all three position pairs marks no touch for slots 0..2.
	/// </summary>
	public void touch_pos_clr()
	{
	    for (int i = 0; i < 3; i++)
	    {
			touch_pos_x[i] = -1;
			touch_pos_y[i] = -1;
			last_touch_pos_x[i] = -1;
			last_touch_pos_y[i] = -1;
			first_touch_pos_x[i] = -1;
			first_touch_pos_y[i] = -1;
	    }
	}
	
	/// <summary>
	/// Passes the fixed value 13000 to Binding; gameMode 0 setup calls it once.
	/// </summary>
	public void priritec_kakin_init()
	{
		Binding.priritec_point_max_set(13000);
	}
	
	//	ãã¼ã
	public void game_exec()
	{
		// pw_flg becomes 1 only when the direction pad key is registered; a 0 at the end resets
		// key_deg.
		int pw_flg = 0;
		
		// Touch is polled only on rendered frames; not_flip_cnt_ctrl sets not_render_flg.
		if (not_render_flg == 0)
		{
		    // ã§ã£ã­ãã­åå²ã¿
	    	onTouchEvent();
	    	double_touch_ctrl();
		}
	    
		SndDrv.snd_drv_ctrl();
		
		// ã¿ãããªãªã¼ã¹å¶å¾¡
		sys_touch_ctrl();
		
		// ã­ã¼å¶å¾¡
		key_ctrl();
		icade_key_ctrl();
		sys_key_req(-2, -1, -1, -1, -1, 0, 0);

		// ãã­ãè¨­å®åæå
		drag_area_reset();
		
		// èª²éãã¤ã³ãç³è«ä¸­
		if (kakin_req_flg == 8)
		{
			// In state 8, while priritec_point_dialog returns anything but -1 the frame stops here
			// and nothing below runs; on -1 the points go through kakin_point_set, the plugin is
			// ended and the state cleared. While a pause wait or pause is set, the screen is
			// filled and the frame also stops.
			if (GSYS.next_pause_wait == 0 && GSYS.next_pause_on == 0)
			{
				if (Binding.priritec_point_dialog() != -1)
				{
					return;
				}
				kakin_point_set(gameLibWork, Binding.user_priritec_point_add_get());
				
				Binding.priritec_plugin_end();
				kakin_req_flg = 0;
			}
			else
			{
				fillRectRGB(0, 0, screen_width, screen_height, -16777216, -1, 1);
				return;
			}
		}
		
		// èª²éãã¤ã³ãå¦çä¸­
		if (kakin_req_flg == 0 || kakin_ans_flg != 0 || kakin_cancel_flg != 0)
		{
			// paint runs only outside a pending request or when an answer or cancel flag is set;
			// the frame that starts a request in state 6 or 7 moves to state 8 without painting.
			paint(gameLibWork);
		}
		// ç»é¢è¡¨ç¤ºä¸­ã¯ãã¤ã³ãå¦çã¿ããã®é¸æãã¨
		else if (kakin_req_flg == 6) // kakin_point_buy()é¸æãã
		{
			kakin_req_flg = 8;
			Binding.priritec_plugin_init();
			Binding.priritec_point_buy();
		}
		else if (kakin_req_flg == 7) // kakin_point_chk()é¸æãã
		{
			kakin_req_flg = 8;
			Binding.priritec_plugin_init();
			Binding.priritec_point_chk();
		}
		else if (kakin_req_flg != 0)
		{
			// Any other nonzero state ends the plugin and returns to 0.
			Binding.priritec_plugin_end();
			kakin_req_flg = 0;
		}
		
		
		
		// ããã¬ã¼ã·ã§ã³ å¶å¾¡
		vib_ctrl();
		
		// ãã¤ã¹åä½æå¦ç
		voice_play_chk();
		
		jingle_play_chk();
		
		// gameMode steps 0, 1, 3, 4, one step per frame, with 2 also going to 3; the main branch
		// runs from 4 on.
		switch (gameWork.gameMode)
		{
			// One-time setup; after it xplay_flg is set and priritec_kakin_init has run.
			case 0:
			shared_data.sys_window_flg = KEY_DIR_20;
			shared_data.syswindow_key_on_wait = 0;

			// åå ±ãå¥ã£ããã®ãã§ãã¯è¡ãª
			shared_data.crack_flg = crack_chk();
			
			// æ©ç¨®åã®åå¾
			model_name = Binding.model_name_get();
			
			xplay_ctrl_init();
			notify_ctrl_init();
			
			priritec_kakin_init();
			
			gameWork.gameMode = 1;
			break;
			
			case 1:
			
			case 2:

			gameWork.gameMode = 3;
			break;
			
			case 3:
			
			// not_flip_cnt_ctrl turns this 2 into three calls that set not_render_flg.
			gameLibWork.not_flip_cnt = 2;
			gameWork.gameMode = 4;
			break;

			////////////////////////////////////////
			// swtichæãå¥ããã»ãã¡ãã¤ã³ã½ã¼ã¹
			default:
		
			pw_flg = 0;
			xplay_ctrl();
			
			int key_req_num = -1;
			int key_req_flg = -1;
			
			// ãã¼æå®ã¯å¿éãã ãè¡¨ç¤ºæå¦çã®å¼ã³åºãå´ã§ãæå®ãã¨ãã‡ãã©ã«ãã¸ã£ãªãæ¬¡ç¬¬ã§æå®ãªãã§ãå¯
		    if (shared_data.key_spr_not_draw == 0)
    	    {
				int key_f_x, key_f_y;
				
				// Any of the 545 mask bits in sys_window_flg clears the key-on wait at once.
				if ((shared_data.sys_window_flg & 545) != 0)
				{
					// ã·ã¹ãã ã¦ã£ã³ãã¦ééå ´å
					shared_data.syswindow_key_on_wait = 0;
				}
				
				// This branch is taken when heal_auto_pha is set, or when the wait has run out and
				// either a 257 mask bit is set or the KEY_DIR_ASTER bit is set with one of the
				// listed menu states; it registers a full-screen key only if bit 1 is set, and
				// otherwise the menu and pad keys are registered.
				if (gameLibWork.heal_auto_pha != 0 || shared_data.syswindow_key_on_wait <= 0 && ((shared_data.sys_window_flg & 257) != 0 || ((shared_data.sys_window_flg & KEY_DIR_20) != 0 || shared_data.precious_menu_flg != 0 || shared_data.result_menu_flg != 0 || (shared_data.sys_window_flg & KEY_DIR_4) == 0) && (shared_data.sys_window_flg & KEY_DIR_ASTER) != 0))
				{
					// å¨ç»é¢ã­ã¼
					if ((shared_data.sys_window_flg & 1) != 0)
					{
						sys_key_req(10, -screen_ofx, -screen_ofy, screen_width, screen_height, 2, 2);
					}
				}
				else
				{
					// ã¡ãã¥ã¼ã­ã¼ãã¿ã³
					
					int select_btn_typ = select_btn_typ_get(gameLibWork);	//	ã»ã¼ãæ¹å¼ãé¸æç¢ºå®ãã¿ã³ãã¿å
					if (select_btn_typ != 0)
					{
						// radio 100 leaves the button size as image 0's size plus KEY_DIR_28.
						int radio = 100;
						
		                key_f_x = 726 + disp_size_ofs; 
		                key_f_y = 448+screen_ofy; 

						sys_key_req(10, (int)key_f_x, (int)key_f_y, ((int)get_sys_image_size(0, 0) + KEY_DIR_28) * radio / 100, ((int)get_sys_image_size(0, 1) + KEY_DIR_28) * radio / 100, 1, 2);

					}
					
					// æ¹é¢
					
					if (gameLibWork.sys_save[KEY_DIR_16] > 1 && gameLibWork.sys_save[KEY_DIR_19] == 0)
					{
						// The pad is registered only while sys_save[KEY_DIR_16] is above 1 and
						// sys_save[KEY_DIR_19], which xplay_ctrl sets while a controller key is
						// seen, is 0.
						if ((shared_data.sys_window_flg & KEY_DIR_4) != 0 && shared_data.syswindow_key_on_wait < KEY_DIR_1)
						{
							shared_data.syswindow_key_on_wait = KEY_DIR_1;
						}
						

	            const int RADIO = 100;
						
						// With no DEF_KEY_MOVE bits in joy, key_deg is reset to -1.
						if ((gameLibWork.joy & DEF_KEY_MOVE) == 0)
						{
							shared_data.key_deg = -1;
						}
			            key_f_x = KEY_DIR_SC_UP + shared_data.key_disp_ofs[0].ofsX - disp_size_ofs; //ããã«ã¼ã½ã«ã«ããç§»åæ¹åã®ã­ã¼å²ãå½ã¦
			            key_f_y = 300 + 40 + shared_data.key_disp_ofs[0].ofsY + screen_ofy; //ããã«ã¼ã½ã«ã«ããç§»åæ¹åã®ã­ã¼å²ãå½ã¦
						// PAD widens the touch area by 30 on each side: a 200-wide pad image gives
						// a 260-wide area starting 30 left of key_f_x.
						const int PAD = 60;
						
						int key_width = (int)get_sys_image_size(2, 0);
						int key_height = (int)get_sys_image_size(2, 1);
		               	
		               	// ç»é¢å¤§ãããæå¤§ã®å ´å
		                if (gameLibWork.sys_save[KEY_DIR_16] == 3)
		                {
							// At sys_save[KEY_DIR_16] 3 the size is scaled by KEY_ALL_WORK_IDX
							// percent.
							key_width = (int)(key_width * KEY_ALL_WORK_IDX / RADIO);
							key_height = (int)(key_height * KEY_ALL_WORK_IDX / RADIO);
						}

						pw_flg = 1;
						sys_key_req_num_tag(0, 6);
						sys_key_req(KEY_DIR_MOVE, key_f_x - (PAD / 2), key_f_y - (PAD / 2), key_width + PAD, key_height + PAD, 1, 3);
						
						if (gameLibWork.menu_return[0] == 0)
						{
							key_req_flg = KEY_DIR_0;
					    	key_req_num = 8;
							shared_data.menuKeyChk = _KEY_DIR_SOFT1;
						}
            		}
				}
				
				if (gameLibWork.menu_return[0] == 1)
				{
					key_req_flg = 11;
					key_req_num = 8;
					shared_data.menuKeyChk = _KEY_DIR_SOFT1;
				}
				
			}
			
			// spræ­è¡¨ç¤ºãç¡ãå ´åã¯ã¡ãã¥ã¼ãã¿ã³ã®ã¿
			else
			{
				key_req_num = 8;
				shared_data.menuKeyChk = _KEY_DIR_SOFT1;
			}
			
			// Bits of 913 are cleared on every pass through this branch, so they hold only if set
			// again before the next pass.
			shared_data.sys_window_flg = shared_data.sys_window_flg & ~913;
			
			// syswindow_key_on_wait counts down by one per frame to 0.
			if (shared_data.syswindow_key_on_wait > 0)
			{
				shared_data.syswindow_key_on_wait--;
			}
			
			
			break;
		}
		
		notify_ctrl();
		
		// ã­ã¼éæ¤ï¼å¤å®å¾å¦çï¼
		if (pw_flg == 0)
		{
			shared_data.key_deg = -1;
		}
		
		// sys_key_req(-3, ...) runs only once key_off_stop_cnt has counted down to 0.
		if (shared_data.key_off_stop_cnt > 0)
		{
			shared_data.key_off_stop_cnt--;
		}
		else
		{
			sys_key_req(-3, -1, -1, -1, -1, 0, 0);
		}
		
		// ã­ã¼å¶å¾¡æ«å°¾
		sys_key_ctrl_end();
		
		// ãã­ãå¨åé¢ã­ã¢
		drag_area_clr();
	}
	
	/// <summary>
	/// Turns the one-shot not_flip_cnt into the countdown not_flip_cnt_w = cnt + 1 and decrements
	/// it in the same call; e.g. cnt 2 gives w 3, so three calls set not_render_flg before a call
	/// clears it.
	/// </summary>
	public void not_flip_cnt_ctrl()
	{
		not_render_flg = 0;
		if (gameLibWork.not_flip_cnt > 0)
		{
			gameLibWork.not_flip_cnt_w = (short)(gameLibWork.not_flip_cnt + 1);
			gameLibWork.not_flip_cnt = 0;
		}
		if (gameLibWork.not_flip_cnt_w > 0)
		{
			gameLibWork.not_flip_cnt_w--;
			not_render_flg = 1;
		}
	}

    private void key_old_posi_work_init()
    {
		for (int i = 0; i < 3; i++) {
	    // All three slots start free and sys_key_old_cnt starts at -1, which onTouchEvent lifts to
	    // 0 before counting.
	    old_mv_x[i] = old_mv_y[i] = -1;
		}
		
		old_ev_time = 0;
		
		sys_key_old_cnt = -1;
		
 		last_mv_y = last_mv_x = -1;
		
		last_mv_timer = 0;
    }
    
    
	private void obj_del_flg_ini()
	{
	    // KEY_DIR_23 object flags and 200 texture flags are cleared along with the GSYS battle
	    // flags.
	    for (int i = 0; i < KEY_DIR_23; i++)
	    {
		cobj_data_del_flg[i] = false;
	    }
	    for (int i = 0; i < 200; i++)
	    {
		cobj_tex_del_flg[i] = false;
	    }
	    
	    GSYS.btl_release_tex_flg = false;
	    GSYS.btl_release_tex_flg2 = false;
	    
	    GSYS.game_btl_flg = false;
	}
	
    /// <summary>
    /// Resets input, camera shake and flash and menu key state, then runs the key, object, table
    /// and menu setups; pinch_flg is cleared here but pinch_old_dist is not.
    /// </summary>
    public void game_sys_init() {
		backKeyTrg = backKeyChk = 0L;
		backKeyPadFlg = (byte)(backKeyOnFlg = 0);
		touch_time = 0;
		req_efe_idx = 0;
		
		cam_shake_time = 0;
		cam_shake_set_id = -1;
		cam_shake_flg = false;
		cam_flush_flg[0] = false;
		cam_flush_flg[1] = false;
		cam_flush_flg[2] = false;
		menuKeyTrg = 0L;
		shared_data.menuKeyChk = 0;
		
		key_old_posi_work_init();
		
		sys_key_init(640, 960);
		
		sys_key_req_init();
		
		obj_del_flg_ini();
		
		gameLibWork.vib_cnt = 0;

		sjis_tbl_set();

		alphag2Canvas(gameLibWork);

		menu_init();
		
		pinch_flg = 0;

    }

	/// <summary>
	/// Each frame with vib_cnt above 0 calls Handheld.Vibrate once, so vib_cnt counts frames that
	/// trigger vibration.
	/// </summary>
	public void vib_ctrl()
	{
		if (gameLibWork.vib_cnt > 0)
		{
			Handheld.Vibrate();
			gameLibWork.vib_cnt--;
		}
	}
	
	
	
	/// <summary>
	/// Fits the 960x640 layout to the camera's rate of pixel width over pixel height.
	/// </summary>
	private void set_screen_size()
	{
		screen_width = 960;
		screen_height = 640;
		
		screen_ofx = 0;
		screen_ofy = 0;
		screen_rotate = 0;
		disp_size_ofs = 0;
		
		set_draw_ofs(0.0f, 0.0f);
		
		float rate = (Glb.Wk.main_camear.pixelWidth / Glb.Wk.main_camear.pixelHeight);
		
		float height = 640f * rate;
		
		// If 640 * rate is under 960, the width stays 960 and the height grows to 960 / rate,
		// centered by screen_ofy; else the height stays 640 and the width grows, centered by
		// screen_ofx, which disp_size_ofs copies for the menu key x. E.g. rate 2 gives 1280, so
		// screen_width 1280 and screen_ofx 160.
		if (height < 960)
		{
			float width = (960f / rate);
			screen_width = 960;
			screen_height = (int)width;
			screen_ofy = (screen_height - 640) / 2;
			set_draw_ofs(0.0f, (float)screen_ofy);
		}
		else
		{
			screen_width = (int)height;
			screen_height = 640;
			screen_ofx = (screen_width - 960) / 2;
			disp_size_ofs = screen_ofx;
			set_draw_ofs(screen_ofx, 0.0f);
		}
		
	}
	
	//è¨ç²ã­ã°ã¤ã³ãã§ãã¯--------------------------------------------
	public int auto_sign_in_chk() {

        // Returns byte 66 of any_buff as an int when data_idx_load reports more than 0, else 0.
        int ret = 0;
        
        if (data_idx_load(gameLibWork, gameLibWork.any_buff, 0, SYS_KEY_BUTTON_ON) > 0) {
            ret = (int) gameLibWork.any_buff[66];
        }

        return ret;
	}
	
	private void xplay_ctrl_init()
	{
		// xplay_chk_cnt 0 makes the first xplay_ctrl call poll at once.
		xplay_flg = xplay_chk();
		xplay_chk_cnt = 0;
	}
	
	private void xplay_ctrl()
	{
		// With xplay_flg set, xplay_key_chk is polled once per KEY_DIR_18 + 1 calls and its result
		// sets sys_save[KEY_DIR_19] and icade_btn_on_cnt to 99999 or 0; otherwise
		// sys_save[KEY_DIR_19] follows whether icade_btn_on_cnt is above 0.
		if (xplay_flg != 0)
		{
			if (xplay_chk_cnt == 0)
			{
				int xplay_key_on = xplay_key_chk();
				
				if (xplay_key_on != 0)
				{
					if (gameLibWork.sys_save[KEY_DIR_19] == 0)
					{
						gameLibWork.sys_save[KEY_DIR_19] = 1;
					}
					icade_btn_on_cnt = 99999;
				}
				else
				{
					if (gameLibWork.sys_save[KEY_DIR_19] != 0)
					{
						gameLibWork.sys_save[KEY_DIR_19] = 0;
					}
					icade_btn_on_cnt = 0;
				}
				xplay_chk_cnt = KEY_DIR_18;
			}
			else
			{
				xplay_chk_cnt--;
			}
		}
		else
		{
			if (icade_btn_on_cnt > 0)
			{
				if (gameLibWork.sys_save[KEY_DIR_19] == 0)
				{
					gameLibWork.sys_save[KEY_DIR_19] = 1;
				}
				return;
			}
			if (gameLibWork.sys_save[KEY_DIR_19] != 0)
			{
				gameLibWork.sys_save[KEY_DIR_19] = 0;
			}
		}
	}
	
	private bool xplay_key_down_chk(KeyCode keycode)
	{
		// Returns false without reading input when xplay_flg is 0.
		bool result = false;
		if (xplay_flg != 0)
		{
			result = Input.GetKeyDown(keycode);
		}
		return result;
	}
	
	//2013/02/22 iCade(Logicool)ã¢ã¼ã¹å¯¾å¿ã½ã¼ã¹------------------------
	
	// ããã³ç¶æã®ãã§ãã¯
	private int iphone_game_controller_ctrl()
	{
		int ret = -1;
		return ret;
	}

    private string ama_key_str;
    private string ama_key_str_back;
    


    /// <summary>
    /// Android gives the prefix "Android" and every other platform gives null.
    /// </summary>
    private string GetPlatformPrefix()
    {
		switch (Application.platform)
		{
  		case RuntimePlatform.Android:
	        return ("Android");
	  	case RuntimePlatform.OSXEditor:
	    case RuntimePlatform.WindowsPlayer:
	    case RuntimePlatform.WindowsWebPlayer:
	    case RuntimePlatform.WindowsEditor:
	        return (null);
	    default:
			if (ama_key_str_back == null)
			{
				ama_key_str_back = "" + Application.platform;
			}
			return (null);
		}
    }

    /// <summary>
    /// With a null prefix, buttons 0..12 map to keyboard keys held this frame; with the Android
    /// prefix only 4..7 map to JoystickButton0..3, and every read is false while sys_key_clr_time
    /// is above 0.
    /// </summary>
    private bool Input_GetButton(int no)
    {
		// null also means not computed, so a null prefix is looked up again on each call.
		if (ama_key_str == null)
		{
			ama_key_str = GetPlatformPrefix();
		}
		
		if (ama_key_str == null)
		{
	    	switch (no)
	    	{
			// up
			case 0:
				if (Input.GetKey(KeyCode.UpArrow))
					return (true);
				return (false);
			// down
			case 1:
				if (Input.GetKey(KeyCode.DownArrow))
					return (true);
				return (false);
			;
			// right
			case 2:
				if (Input.GetKey(KeyCode.RightArrow))
					return (true);
				return (false);
			;
			// left
			case 3:
				if (Input.GetKey(KeyCode.LeftArrow))
					return (true);
				return (false);
			;
			// a
			case 4:
				if (Input.GetKey(KeyCode.A))
					return (true);
				return (false);
			;
			// b
			case 5:
				if (Input.GetKey(KeyCode.B))
					return (true);
				return (false);
			;
			// c
			case 6:
				if (Input.GetKey((KeyCode)KEY_ALL_WORK_IDX))
					return (true);
				return (false);
			;
			// x
			case 7:
				if (Input.GetKey(KeyCode.Y))
					return (true);
				return (false);
			;
			// y
			case 8:
				if (Input.GetKey(KeyCode.R))
					return (true);
				return (false);
			;
			// z
			case 9:
				if (Input.GetKey(KeyCode.L))
					return (true);
				return (false);
			;
			// a
			case 10:
				if (Input.GetKey(KeyCode.P))
					return (true);
				return (false);
			;
			// start
			case 11:
				if (Input.GetKey(KeyCode.M))
					return (true);
				return (false);
			;
			// menu
			case 12:
				if (Input.GetKey(KeyCode.H))
					return (true);
				return (false);
			;
	    	}
	    	return (false);
		}
		
		if (sys_key_clr_time > 0)
		{
			return false;
		}
		
		if (no >= 4)
		{
			switch (no)
			{
			// a
			case 4:
				if (Input.GetKey(KeyCode.JoystickButton0))
					return (true);
				return (false);
			;
			// b
			case 5:
				if (Input.GetKey(KeyCode.JoystickButton1))
					return (true);
				return (false);
			;
			// c
			case 6:
				if (Input.GetKey(KeyCode.JoystickButton2))
					return (true);
				return (false);
			;
			// x
			case 7:
				if (Input.GetKey(KeyCode.JoystickButton3))
					return (true);
				return (false);
			;
			}
		}
		
		return (false);
    }

    /// <summary>
    /// Same mapping as Input_GetButton, but true only on the frame the key goes down.
    /// </summary>
    private bool Input_GetButtonDown(int no)
    {
		if (ama_key_str == null)
		{
			ama_key_str = GetPlatformPrefix();
		}
		
		if (ama_key_str == null)
		{

	    	switch (no)
	    	{
			// up
			case 0:
				if (Input.GetKeyDown(KeyCode.UpArrow))
					return (true);
				return (false);
			// down
			case 1:
				if (Input.GetKeyDown(KeyCode.DownArrow))
					return (true);
				return (false);
			;
			// right
			case 2:
				if (Input.GetKeyDown(KeyCode.RightArrow))
					return (true);
				return (false);
			;
			// left
			case 3:
				if (Input.GetKeyDown(KeyCode.LeftArrow))
					return (true);
				return (false);
			;
			// a
			case 4:
				if (Input.GetKeyDown(KeyCode.A))
					return (true);
				return (false);
			;
			// b
			case 5:
				if (Input.GetKeyDown(KeyCode.B))
					return (true);
				return (false);
			;
			// c
			case 6:
				if (Input.GetKeyDown((KeyCode)KEY_ALL_WORK_IDX))
					return (true);
				return (false);
			;
			// x
			case 7:
				if (Input.GetKeyDown(KeyCode.Y))
					return (true);
				return (false);
			;
			// y
			case 8:
				if (Input.GetKeyDown(KeyCode.R))
					return (true);
				return (false);
			;
			// z
			case 9:
				if (Input.GetKeyDown(KeyCode.L))
					return (true);
				return (false);
			;
			// a
			case 10:
				if (Input.GetKeyDown(KeyCode.P))
					return (true);
				return (false);
			;
			// start
			case 11:
				if (Input.GetKeyDown(KeyCode.M))
					return (true);
				return (false);
			;
			// menu
			case 12:
				if (Input.GetKeyDown(KeyCode.H))
					return (true);
				return (false);
			;
	    	}
	    	return (false);
		}
		
		if (sys_key_clr_time > 0)
		{
			return false;
		}
		
		if (no >= 4)
		{
			switch (no)
			{
			// a
			case 4:
				if (Input.GetKeyDown(KeyCode.JoystickButton0))
					return (true);
				return (false);
			;
			// b
			case 5:
				if (Input.GetKeyDown(KeyCode.JoystickButton1))
					return (true);
				return (false);
			;
			// c
			case 6:
				if (Input.GetKeyDown(KeyCode.JoystickButton2))
					return (true);
				return (false);
			;
			// x
			case 7:
				if (Input.GetKeyDown(KeyCode.JoystickButton3))
					return (true);
				return (false);
			;
			}
		}
		return (false);
    }
	
}
