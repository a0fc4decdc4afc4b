/*
 * Draws the paid-point shop screens and keeps the point balance in step with saved data. It also
 * decides when map obstacle effects are active and manages a 400-slot obstacle table.
 * kakin_menu_draw reads the page (selSys), the button (selGrp), the sub-step (selItm) and the
 * yes/no cursor (selAsk) to pick what to render, and it reads the balance from app.kakin_hensu
 * through sint_get. kakin_point_add and review_jump_set both write data first, then push the
 * balance out through kakin_point_update. map_top_obj_init clears the obstacle table and then
 * calls map_top_obj_chk, which uses snow_area_chk or map_stop_area_chk to set map_top_obj_on and
 * map_top_obj_type.
 */
using UnityEngine;

//■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■
//■■■■■■■▼ゲームシステムクラス＊＊＊＊＊▼■■■■■■■■■■■■■■■■
//■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■

public partial class gameSystem{

	//----------------------------------------
	//課金メニュー画面
	//----------------------------------------
	private void kakin_menu_draw( GameLib app , int flg ){
		// Runs once per draw call and returns at once when bit 0x1000 of flg is set. After the
		// shared background and title it branches on app.selSys: page 0 shows either the intro
		// notice or the button list, and page 1 shows the screen for the button chosen in
		// app.selGrp.
		int		cnt;
		int		y;
		int		w,h;
		int		work;
		string	str;

		//通常のメニュー表示の場合は,なにもしない
		if( ( flg & 0x1000 ) != 0 )	return;

		//背景の描画
		window_draw( app , 0 , 0 , 960 , 640 , 8 , 5 , 100 );
		menu_title_draw( app , 0x14d , 7 );

		// When title_jump is 0, only the balance header is drawn here. The method then returns if
		// kakin_shop_flg is 0 with mnuFlg nonzero, or if kakin_shop_flg is 2 or 3. Every other
		// case falls through to the page bodies below.
		if( app.title_jump == 0 )
		{
			//data取得済み(0ページ)
			if( ( app.selSys == 0 ) && ( app.sys_save[KEY_DIR_ASTER] != 0 ) ){
				// The black backing panel under the balance appears only on page 0 once
				// sys_save[KEY_DIR_ASTER] is nonzero. It also needs the same shop-flag cases that
				// show the balance text.
				if( ( ( ( app.kakin_shop_flg == 0 ) && ( app.mnuFlg == 0 ) ) ||
					  ( app.kakin_shop_flg == 1 ) ) )
				{
					//所持ポイント表示のための描画(黒)
					window_draw( app , 0 , 456 , 0x3c0 , 0xb8 , 8 , 5 , 100 );
				}
			}
			//暫定のメニュー設定なら表示しない
			if( app.scr_hensu[277] != 9 )
			{
				// A value of 9 in scr_hensu[277] hides the balance. review_jump_set later resets
				// that 9 to 0.
				if( ( app.kakin_shop_flg == 1 ) ||
					( ( app.kakin_shop_flg == 0 ) && ( app.mnuFlg == 0 ) ) )
				{
					//画像描画(黒)
					draw_ptn_sub( app , 0x70 , 0x295 , 0x0b , 100 , 100 , 0 );

					//文字色
					__setColor( app , 0xffb000 );
					setShadowColor( app , 0 );

					//テキスト描画
					if( japan ){
						drawString_sub( app , "所持ＡＧ２Ｐ" , 690 , 0x0b , 8 );
					}
					else{
						drawString_sub( app , "AG2P" , 690 , 0x0b , 8 );
					}

					//文字色
					__setColor( app , 0xffffff );

					//数値描画
					draw_kazu_str_sub( app , sint_get(app, app.kakin_hensu, 0) , 1 , 0x332 , KEY_DIR_31 , 1 , 8 , KEY_DIR_7 );

					//文字色
					__setColor( app , 0xffb000 );

					//テキスト描画
					if( japan ){
						drawString_sub( app , "ＡＧ２Ｐ" , 0x34E , KEY_DIR_31 , 8 );
					}
					else{
						drawString_sub( app , "P" , 0x34E , KEY_DIR_31 , 8 );
					}

				}
			}
			//ゲーム中のメニューから呼び出された場合,または2,3ページ
			if(	( ( app.kakin_shop_flg == 0 ) && ( app.mnuFlg != 0 ) ) ||
				( app.kakin_shop_flg == 2 ) ||
				( app.kakin_shop_flg == 3 ) )
			{
				// The in-game menu path and shop flags 2 and 3 get only the header and the
				// balance.
				return;
			}
		}

		//0ページ
		if( app.selSys == 0 ){
			//data未取得(0ページ)
			if( app.sys_save[KEY_DIR_ASTER] == 0 ){

				//文字色
				__setColor( app , 0xffffff );

				//文字影無し
				setShadowColor( app , 0 );

				//問い合わせ情報の通知処理
				if( japan ){
					// The intro notice is shown while sys_save[KEY_DIR_ASTER] is still 0. Each
					// line is a fixed string, placed at x 480 and stepped down 26 pixels per line.
					str = string.Format("ここでは、ゲームをより楽しんでいただくためのアイテムを入手できます。");
					drawString_sub( app , str , 480 , 106 , 9 );
					str = string.Format("アイテム入手には「{0}」を消費します。", "AG2P" );
					drawString_sub( app , str , 480 , 132 , 9 );
					str = string.Format("「{0}」はゲーム内で入手されるほか、追加でご購入いただくこともできます。", "AG2P" );
					drawString_sub( app , str , 480 , 158 , 9 );

					//赤色に設定
					__setColor( app , 0xff0000 );
					drawString_sub( app , "【ご注意】" , 480 , 210 , 9 );
					//文字色
					__setColor( app , 0xffffff );
					str = string.Format("{0}ご購入時には通信が発生しますが、通信トラブルなどの原因により、", "AG2P" );
					drawString_sub( app , str , 480 , 262 , 9 );
					str = string.Format("まれに{0}の購入が失敗することがあります。", "AG2P" );
					drawString_sub( app , str , 480 , 288 , 9 );
					drawString_sub( app , "この場合はお手数ですが、タイトル画面の「お問い合わせ」などから" , 480 , 314 , 9 );
					drawString_sub( app , "KEMCOユーザサポートにご連絡下さい。トラブル解決のご案内を致します。" , 480 , 340 , 9 );
				}
				else{
					drawString_sub( app , "Items may be acquired here for further enjoyment of" , 480 , 106 , 9 );
					str = string.Format("the game. Each cost a certain number of {0}.", "AG2P" );
					drawString_sub( app , str , 480 , 132 , 9 );
					str = string.Format("{0} may be obtained in-game or through transactions.", "AG2P" );
					drawString_sub( app , str , 480 , 158 , 9 );

					//赤色に設定
					__setColor( app , 0xff0000 );
					drawString_sub( app , "【Caution:】" , 480 , 210 , 9 );
					//文字色
					__setColor( app , 0xffffff );
					str = string.Format("When purchasing {0}, a transmission will occur. In the", "AG2P" );
					drawString_sub( app , str , 480 , 262 , 9 );
					str = string.Format("event of poor reception, this process may fail.", "AG2P" );
					drawString_sub( app , str , 480 , 288 , 9 );
					drawString_sub( app , "If this occurs, please contact Priritec's support team using" , 480 , 314 , 9 );
					drawString_sub( app , "the ”Contact” button on the title screen to resolve the issue." , 480 , 340 , 9 );
				}
				// The single OK frame uses the flag value 0x4001, which the button loops below
				// build for a selected row (1 | 0x4000). It uses the fixed id 12L.
				draw_win_cur_area( app , 0x8a , 420 , 0x2ac , 0x50 , 0x4001 , 0 , 12L );
			
				//文字色
				__setColor( app , 0xffff00 );

				//OK
				drawString_sub( app , "OK" , 480 , 448 , 9 );

			}
			//data取得済み(0ページ)
			else{
				// This branch runs once sys_save[KEY_DIR_ASTER] is nonzero. It draws up to three
				// framed buttons and three guide lines for the highlighted one.
				y = 0;

				//課金メニュー項目
				string[] shop_kakin_btn_str = { "アイテムを購入する" , "ポイントを購入する" , "ポイント情報の更新" , "レビューを投稿する" };
				string[] e_shop_kakin_btn_str = { "Buy item" , "Buy points" , "Update point data" , "Submit review" };

				//課金メニュー画面
				string[] kakin_guide_btn_str =
				{

					"ＡＧ２Ｐ（アルファディア ジェネシス２ポイント）を" ,
					"使用してアイテムを購入します。"	,
					"セーブすると情報が保存されます。"	,
					"データ保存後、購入画面へ移行します。"	,
					"ポイントの購入は有料コンテンツです。"	,
					""	,
					"データ保存後､情報取得の通信を実行します。" ,
					"未反映分のポイントをアプリへ反映させます。" ,
					"" ,
					"Google Playにアクセスします。" ,
					"" ,
					"" ,
				};

				// The guide arrays hold three lines per button. Button selGrp reads entries
				// selGrp*3 to selGrp*3+2; for example, selGrp 2 reads entries 6, 7 and 8. The
				// twelve entries cover selGrp 0 to 3.
				string[] e_kakin_guide_btn_str =
				{

					"Use AG2P (Alphadia Genesis 2 Points) to purchase an item." ,
					"Saving now will save the current game data. Once" ,
					"finished, you will be transferred to the purchase screen." ,
					"Point purchases are paid download content." ,
					"" ,
					"" ,
					"An information acquisition will occur once saved." ,
					"AG2P purchased on the site will be listed here." ,
					"" ,
					"Accesses Google Play." ,
					"" ,
					"" ,
				};

				//項目描画
				cnt = app.selMax;

				//項目数は最大3つまで
				if(cnt >= 4)
				{
					// With selMax at 4 or more, only rows 0 to 2 are drawn.
					cnt = 3;
				}

				//public =============================================
				//public       項目描画
				//public =============================================
				for( int i = 0 ; i < cnt ; ++i ){
					// Rows are 98 pixels apart from KEY_DIR_28+80, so row 2 sits at
					// KEY_DIR_28+276.
					y = KEY_DIR_28 + 80 + i*98;

					w = 1;
					h = 2;

					//文字色
					__setColor( app , 0xffffff );

					//文字影無し
					setShadowColor( app , 0 );

					// The highlighted row gets yellow text and the 0x4000 bit ORed into the frame
					// flags, and its frame argument h drops from 2 to 0.
					if( i == app.selGrp ){
						w |= 0x4000;
						//文字色
						__setColor( app , 0xffff00 );
						h = 0;
					}

					//所持ポイントが上限を超えている場合はポイント購入を灰色で表示
					if( ( i == 1 ) && ( sint_get(app, app.kakin_hensu, 0) >= 13000 ) ){
						// Once the balance reaches 13000, row 1 is greyed. This is the same
						// threshold the over-limit guide text uses below.
						__setColor( app , 0x949494 );
						// This keeps only the 0x4000 bit and replaces the low value 1 with 4. A
						// selected row goes from 0x4001 to 0x4004; an unselected row goes from 1
						// to 4.
						w = 4 | ( w & 0x4000 );
					}

					//枠描画
					draw_win_cur_area( app , 0x8a , y , 0x2ac , 0x50 , w , h , KEY_DIR_0 + i );

					if( japan){
						drawString_sub( app , shop_kakin_btn_str[i] , 480 , y + KEY_DIR_16 , 9 );
					}
					else{
						drawString_sub( app , e_shop_kakin_btn_str[i] , 480 , y + KEY_DIR_16 , 9 );
					}
				}

				// The guide text uses font size KEY_DIR_20, which is restored to KEY_DIR_12 after
				// the guide lines.
				setFont( 0 , KEY_DIR_20 );

				//文字色
				__setColor( app , 0xffffff );
				//カーソル位置の状態によって表示文字列を変更

				//ポイント購入選択中で所持ポイントが上限を超えている場合
				if( ( app.selGrp == 1 ) && ( sint_get(app, app.kakin_hensu, 0) >= 13000 ) ){
					if( japan ){
						str = string.Format("{0}（アルファディア ジェネシス２ポイント）の" , "ＡＧ２Ｐ" );
						// The screen_ofy terms cancel out, so the three lines sit at
						// 472+KEY_DIR_8, then KEY_DIR_SHARP lower, then 96 lower.
						_drawString( str , KEY_DIR_ANA_ALL2, 472+screen_ofy + KEY_DIR_8 - screen_ofy);
						_drawString( "所持制限を超えています。ポイントを消費した後、" , KEY_DIR_ANA_ALL2, 472+screen_ofy + KEY_DIR_8 +KEY_DIR_SHARP - screen_ofy);
						_drawString( "新たにポイントをご購入ください。" , KEY_DIR_ANA_ALL2, 472+screen_ofy + KEY_DIR_8 + 96 - screen_ofy);
					}
					else{
						str = string.Format( "You have too many {0}!" , "AG2P (Alphadia Genesis 2 Points)" );
						_drawString( str , KEY_DIR_ANA_ALL2, 472+screen_ofy + KEY_DIR_8 - screen_ofy);
						_drawString( "Please use some before trying to purchase more." , KEY_DIR_ANA_ALL2, 472+screen_ofy + KEY_DIR_8 +KEY_DIR_SHARP - screen_ofy);
						_drawString( "" , KEY_DIR_ANA_ALL2, 472+screen_ofy + KEY_DIR_8 + 96 - screen_ofy);
					}
				}
				//それ以外のケース
				else{
					if( japan ){
						drawString_sub( app ,kakin_guide_btn_str[app.selGrp*3] , KEY_DIR_ANA_ALL2 , 472+screen_ofy + KEY_DIR_8 - screen_ofy , 0 );
						work =0;
						if(app.selGrp != 0){
							__setColor(app, 0xff0000);
							setHutiColor(app, 0);
							work =4;
						}
						drawString_sub( app ,kakin_guide_btn_str[app.selGrp*3+1] , KEY_DIR_ANA_ALL2 , 472+screen_ofy + KEY_DIR_8 + KEY_DIR_SHARP - screen_ofy , work );
						drawString_sub( app ,kakin_guide_btn_str[app.selGrp*3+2] , KEY_DIR_ANA_ALL2 , 472+screen_ofy + KEY_DIR_8 + 96 - screen_ofy , work );
					}
					else{
						drawString_sub( app ,e_kakin_guide_btn_str[app.selGrp*3] , KEY_DIR_ANA_ALL2 , 472+screen_ofy + KEY_DIR_8 - screen_ofy , 0 );
						work =0;
						if(app.selGrp != 0){
							__setColor(app, 0xff0000);
							setHutiColor(app, 0);
							work =4;
						}
						drawString_sub( app ,e_kakin_guide_btn_str[app.selGrp*3+1] , KEY_DIR_ANA_ALL2 , 472+screen_ofy + KEY_DIR_8 + KEY_DIR_SHARP - screen_ofy , work );
						drawString_sub( app ,e_kakin_guide_btn_str[app.selGrp*3+2] , KEY_DIR_ANA_ALL2 , 472+screen_ofy + KEY_DIR_8 + 96 - screen_ofy , work );
					}
				}
				
				setFont(0,KEY_DIR_12);
			}
		}
		//購入確認(1ページ)
		else if( app.selSys == 1 ){
			//アイテム購入(0ページ)
			if( app.selGrp == 0 ){
				//通信実行前確認
				if( app.selItm == 0 ){
					//文字色
					__setColor( app , 0xffffff );

					//テキスト描画
					if( japan ){
						// On page 1 with the item button at step 0, a save notice and a single
						// proceed frame are shown.
						drawStringCenter( "ポイントでの買い物終了後" , 480 , 200 );
						drawStringCenter( "データのセーブが必要となります｡" , 480 , 224 );
					}
					else{
						drawStringCenter( "Point purchases will be confirmed once saved." , 480 , 200 );
						drawStringCenter( "" , 480 , 224 );
					}

					// The proceed frame reuses the selected-row flag value, so it is drawn
					// highlighted because it is the only choice.
					work = 0x4001;
					draw_win_cur_area( app , 0x8a , 320 , 0x2ac , 0x50 , work , 0 , KEY_DIR_0 );

					//文字色
					__setColor( app , 0xffff00 );

					//文字影無し
					setShadowColor( app , 0 );

					//テキスト描画
					if( japan ){
						drawString_sub( app , "買い物画面へ進む" , 480 , 348 , 9 );
					}
					else{
						drawString_sub( app , "Proceed to purchase screen" , 480 , 348 , 9 );
					}

				}
				// アイテムを購入する (1ページ)
				else if( app.selItm == 1 )
				{
					// Step 1 offers two frames, and app.selAsk picks which one is highlighted.
					string[] ask_btn_str = { "アイテム購入" , "買い物終了" };
					string[] e_ask_btn_str = { "Buy an item" , "Quit shopping" };

					//枠描画
					for( int i = 0 ; i < 2 ; ++i ){

						//文字色
						__setColor( app , 0xffffff );

						//文字影無し
						setShadowColor( app , 0 );

						//通常状態で2に設定
						cnt = 2;
						w = 1;
						if( app.selAsk == i ){
							//文字色
							__setColor( app , 0xffff00 );

							w |= 0x4000;

							// cnt serves as the frame's h argument here: 2 for a normal frame, 0
							// for the selected one.
							cnt = 0;
						}
						// The frames sit at y 270 and 360, with their labels 28 pixels lower.
						draw_win_cur_area( app , 0x8a , 270 + i*90 , 0x2ac , 0x50 , w , cnt , (long)( KEY_DIR_0 + i ) );

						//テキスト描画
						if( japan ){
							drawString_sub( app , ask_btn_str[i] , 480 , 298 + i*90 , 9 );
						}
						else{
							drawString_sub( app , e_ask_btn_str[i] , 480 , 298 + i*90 , 9 );
						}
					}

				}
				//通信実施中(2～4ページ)は描画なし
				else if( ( app.selItm >= 2 ) && ( app.selItm <= 4 ) ){
				}
				//セーブ確認時描画
				else if( app.selItm == 5 ){
					//文字色
					__setColor( app , 0xffffff );
					//テキスト描画
					if( japan ){
						//テキスト描画
						drawStringCenter( "現在のデータをセーブします｡" , 480 , 150 );
						// Step 5 asks to save. Its yes/no frames start at 0x172 (370), with labels
						// 28 pixels lower at 398 and 488.
						drawStringCenter( "｢いいえ｣を選ぶと購入結果は" , 0x1e0 , 280 );
						drawStringCenter( "全てキャンセルされます。　" , 0x1e0 , 0x130 );
					}
					else{
						//テキスト描画
						drawStringCenter( "Save the current game data?" , 480 , 150 );
						drawStringCenter( "Selecting ”No” will cancel the current purchase." , 0x1e0 , 280 );
						drawStringCenter( "" , 0x1e0 , 0x130 );
					}

					//枠描画
					for( int i = 0 ; i < 2 ; ++i ){

						//文字色
						__setColor( app , 0xffffff );

						//文字影無し
						setShadowColor( app , 0 );

						//通常状態で2に設定
						cnt = 2;
						w = 1;
						if( app.selAsk == i ){
							//文字色
							__setColor( app , 0xffff00 );

							w |= 0x4000;

							cnt = 0;
						}
						draw_win_cur_area( app , 0x8a , 0x172 + i*90 , 0x2ac , 0x50 , w , cnt , (long)( KEY_DIR_0 + i ) );

						//テキスト描画
						if( japan ){
							// The index 1-i reverses the order: row 0 shows ask_str[1] and row 1
							// shows ask_str[0].
							drawString_sub( app , ask_str[1-i] , 480 , 398 + i*90 , 9 );
						}
						else{
							drawString_sub( app , e_ask_str[1-i] , 480 , 398 + i*90 , 9 );
						}
					}

				}
				//セーブキャンセル時描画
				else if( app.selItm == 6 ){
					//文字色
					__setColor( app , 0xffffff );
					//テキスト描画
					if( japan ){
						//テキスト描画
						drawStringCenter( "データのセーブを" , 0x1e0 , 150 );
						// Step 6 reports the cancelled save and purchase, then shows one
						// highlighted return frame.
						drawStringCenter( "キャンセルしました｡" , 0x1e0 , 0xae );
					}
					else{
						//テキスト描画
						drawStringCenter( "Data save canceled." , 0x1e0 , 150 );
						drawStringCenter( "" , 0x1e0 , 0xae );
					}

					__setColor( app , 0xffff00 );
					setHutiColor( app , 0);
					// Style 5 is used with outline colour 0 for the yellow cancellation lines and
					// the return label.
					work = 5;
					//テキスト描画
					if( japan ){
						//テキスト描画
						drawString_sub( app , "アイテムの購入は" , 0x1e0 , 250 , work );
						drawString_sub( app , "キャンセルされました｡" , 0x1e0 , 0x112 , work );
					}
					else{
						//テキスト描画
						drawString_sub( app , "Item purchase canceled." , 0x1e0 , 250 , work );
						drawString_sub( app , "" , 0x1e0 , 0x112 , work );
					}

					// This uses the same single-frame layout and id as the intro OK button.
					draw_win_cur_area( app , 0x8a , 420 , 0x2ac , 0x50 , 0x4001 , 0 , 12L );
			
					//文字色
					__setColor( app , 0xffff00 );
					setHutiColor( app , 0);
					if( japan ){
						drawString_sub( app , "購入選択画面に戻る" , 480 , 448 , 0x5 );
					}
					else{
						drawString_sub( app , "Return to selection screen" , 480 , 448 , 0x5 );
					}

				}
			}
			//ポイントを購入する(1ページ)
			else if( app.selGrp == 1 ){

				//文字色
				__setColor( app , 0xffffff );
				//テキスト描画
				if( japan ){
					// The points page shows a save-then-transmit notice followed by a yes/no pair.
					drawStringCenter( "ポイントを購入するには､通信を行い" , 0x1e0 , 108 );
					drawStringCenter( "購入画面で手続きを行う必要があります。" , 0x1e0 , 138 );
					drawStringCenter( "｢は　い｣を選択すると､セーブ画面に" , 0x1e0 , 168 );
					drawStringCenter( "移行し､セーブ完了後に通信を行います。" , 0x1e0 , 198 );
					drawStringCenter( "ポイント購入後に、ポイントの確認の為､" , 480 , 240 );
					drawStringCenter( "再度通信を行います。" , 480 , 270 );
					drawStringCenter( "通信後ポイントが確認できない場合" , 480 , 300 );
					drawStringCenter( "は｢ポイント情報の更新｣を選択し､" , 480 , 330 );
					drawStringCenter( "手動で行って下さい｡" , 480 , 360 );
				}
				else{
					drawStringCenter( "In order to purchase AG2P, a transmission will be" , 480 , 108 );
					drawStringCenter( "required to access the main transaction site." , 480 , 138 );
					drawStringCenter( "Selecting ”Yes” will open the save menu and after" , 480 , 168 );
					drawStringCenter( "the data has been saved the site will be accessed." , 480 , 198 );
					drawStringCenter( "Once points have been purchased, another" , 480 , 240 );
					drawStringCenter( "transmission will occur to validate the transaction." , 480 , 270 );
					drawStringCenter( "If the points cannot be validated after the" , 480 , 300 );
					drawStringCenter( "transmission, select ”Update point information”" , 480 , 330 );
					drawStringCenter( "to complete the process manually." , 480 , 360 );
				}

				//枠描画
				for( int i = 0 ; i < 2 ; ++i ){
					//文字色
					__setColor( app , 0xffffff );

					//文字影無し
					setShadowColor( app , 0 );

					w = 1;
					cnt = 2;
					//選択中は色変更
					if( app.selAsk == i ){
						//文字色
						__setColor( app , 0xffff00 );
						w |= 0x4000;
						cnt = 0;
					}
					// The pair's frames start at y 420, 90 pixels apart, and use the same reversed
					// ask_str order.
					draw_win_cur_area( app , 0x8a , 420 + i*90 , 0x2ac , 0x50 , w , cnt , (long)( KEY_DIR_0 + i ) );

					//テキスト描画
					if( japan ){
						drawString_sub( app , ask_str[1-i] , 480 , 448 + i*90 , 9 );
					}
					else{
						drawString_sub( app , e_ask_str[1-i] , 480 , 448 + i*90 , 9 );
					}
				}

			}
			//ポイント情報の更新
			else if( app.selGrp == 2 ){
				//文字色
				__setColor( app , 0xffffff );
				//テキスト描画
				if( japan ){
					// The update page has the same yes/no layout, with frames at y 320 and 410.
					drawStringCenter( "ポイント情報の確認をするには" , 480 , 108 );
					drawStringCenter( "通信を行う必要があります｡" , 480 , 132 );
					drawStringCenter( "｢は　い｣を選択すると､セーブ画面に" , 480 , 180 );
					drawStringCenter( "移行し､セーブ完了後に通信を行います。" , 480 , 204 );
				}
				else{
					drawStringCenter( "In order to confirm the current point information," , 480 , 108 );
					drawStringCenter( "a transmission will be required." , 480 , 132 );
					drawStringCenter( "Selecting ”Yes” will open the save menu and after" , 480 , 180 );
					drawStringCenter( "the data has been saved, the server will be accessed." , 480 , 204 );
				}

				//枠描画
				for( int i = 0 ; i < 2 ; ++i ){
					//文字色
					__setColor( app , 0xffffff );

					//文字影無し
					setShadowColor( app , 0 );

					cnt = 2;
					w = 1;
					//選択中は色変更
					if( app.selAsk == i ){
						//文字色
						__setColor( app , 0xffff00 );
						w |= 0x4000;
						cnt = 0;
					}

					// The labels are reversed through 1-i here as well.
					draw_win_cur_area( app , 0x8a , 320 + i*90 , 0x2ac , 0x50 , w , cnt , (long)( KEY_DIR_0 + i ) );

					//テキスト描画
					if( japan ){
						drawString_sub( app , ask_str[1-i] , 480 , 348 + i*90 , 9 );
					}
					else{
						drawString_sub( app , e_ask_str[1-i] , 480 , 348 + i*90 , 9 );
					}
				}
			}
			//Webビュー描画
			else if( app.selGrp == 3 ){
				// selGrp 3 hands the whole body to web_view_ctrl_draw.
				web_view_ctrl_draw( app );
			}
			//レビューを投稿する(1ページ)
			else if( app.selGrp == 4 ){
				// The review page labels its rows from msg_str[i] in direct order, not reversed
				// like the yes/no pages.
				string[] msg_str = { "レビューを書く" , "戻る" };
				string[] e_msg_str = { "Write a review" , "Return" };

				//文字色
				__setColor( app , 0xffffff );
				//テキスト描画
				if( japan ){
					drawStringCenter( "このアプリのレビューをGoogle Playに書いてみませんか？" , 480 , 138 );
					drawStringCenter( "あなたのご意見・ご感想はゲームの発展に役立てられます！" , 480 , 162 );

					//ゲーム中から呼び出された場合のみ表示
					if( app.title_jump == 0 )
					{
						// The save notice is shown only when title_jump is 0.
						drawStringCenter( "｢レビューを書く｣を選択すると､セーブ画面に" , 480 , 234 );
						drawStringCenter( "移行し､セーブ完了後に通信を行います。" , 480 , 258 );
					}
				}
				else{
					drawStringCenter( "Come write a review on Google Play!" , 480 , 138 );
					drawStringCenter( "Your ideas will help make our games even better!" , 480 , 162 );

					//ゲーム中から呼び出された場合のみ表示
					if( app.title_jump == 0 )
					{
						drawStringCenter( "Selecting ”Write a review” will take you to the save" , 480 , 234 );
						drawStringCenter( "screen and after saving a transmission will occur." , 480 , 258 );
					}
				}

				//枠描画
				for( int i = 0 ; i < 2 ; ++i ){
					//文字色
					__setColor( app , 0xffffff );

					//文字影無し
					setShadowColor( app , 0 );

					cnt = 2;
					w = 1;
					//選択中は色変更
					if( app.selAsk == i ){
						//文字色
						__setColor( app , 0xffff00 );
						w |= 0x4000;
						cnt = 0;
					}

					draw_win_cur_area( app , 0x8a , 320 + i*90 , 0x2ac , 0x50 , w , cnt , (long)( KEY_DIR_0 + i ) );

					//テキスト描画
					if( japan ){
						drawString_sub( app , msg_str[i] , 480 , 348 + i*90 , 9 );
					}
					else{
						drawString_sub( app , e_msg_str[i] , 480 , 348 + i*90 , 9 );
					}
				}
			}
		}
	}

	//-------------------------------------------------
	//レビュー投稿へのジャンプ処理
	//-------------------------------------------------
	private void review_jump_set( GameLib app ){
		//ストアのレビューページを開く
		Application.OpenURL( "market://details?id=com.example.app" );
		// After the store page opens, this clears the review_flg that kakin_menu_save_init mode 0
		// set, and sets back_draw_cnt to 3.
		app.review_flg = 0;
		back_draw_cnt = 3;

		//ゲーム中からレビュー投稿した場合はフラグを立てる
		if( app.title_jump == 0 )
		{
			// scr_flg[185] is set only for the title_jump 0 path; sys_save[KEY_DIR_20] below is
			// set on both paths.
			app.scr_flg[ 185 ] =1;
		}
		// レビュー投稿済みフラグを立てる
		app.sys_save[KEY_DIR_20]=1;
		// The posted flag is set before this save, so the saved system data includes it. The
		// points are then saved and pushed out through kakin_point_update.
		data_idx_save(app, app.sys_save, 0 , 0 , SYS_KEY_BUTTON_ON);
		data_idx_save_short(app, app.kakin_hensu, 6 , 0 , app.kakin_hensu.Length);
		kakin_point_update( app );

		if( app.title_jump == 0 )
		{
			//暫定処理で終了情報取得の場合は,通常の戻り処理
			if( app.scr_hensu[ 277 ] ==9){
				// This clears the 9 in scr_hensu[277] that hides the shop balance, and sets
				// scr_hensu[276] to 1.
				app.scr_hensu[ 276 ] =1;
				app.scr_hensu[ 277 ] =0;
			}

			//課金通信後,元画面のポイント表示をさせるため再描画
			app.cptDrw &= ~0x4000000;		//基本エリア

		}
		// The analytics index is KEY_DIR_18 when title_jump is nonzero and KEY_DIR_20 otherwise,
		// each sent with the value 1.
		if( app.title_jump != 0 )
		{
			//タイトルからのジャンプの場合のレビュー投稿解析情報を設定
			analytics_send_idx( app , KEY_DIR_18 , 1L );
		}
		else
		{
			//ゲーム中からのジャンプの場合のレビュー投稿解析情報を設定
			analytics_send_idx( app , KEY_DIR_20 , 1L );
		}
		
	}

	//課金メニューからの移動の場合のセーブ設定初期化
	//mode: 0:レビュー投稿
	private void kakin_menu_save_init( GameLib app , short mode ){
		// The shop cursor is copied into selEqu, selUse and selSubMnu first, because selSys and
		// selGrp are overwritten further down on the kakin_shop_flg 0 path.
		app.selEqu = app.selSys;
		app.selUse = app.selGrp;
		app.selSubMnu = app.selAsk;
		if( mode == 0 ){
			// Mode 0 only raises review_flg; every other mode is stored in kakin_jump_flg.
			app.review_flg=1;
		}
		else{
			app.kakin_jump_flg = mode;
			//bach版ではポイントと比較する処理不要なので,別途フラグを立てる
			if( mode == 3 ){
				// Mode 3 also sets kakin_point_henkou.
				kakin_point_henkou=true;
			}
		}
		//通常ルートからの遷移
		if( app.kakin_shop_flg == 0 )
		{
			// With kakin_shop_flg 0, the full menu state is rebuilt. The player's x, y and facing
			// go into scr_hensu 294, 295 and 1110, and scr_hensu 276, 277 and 7 go into
			// keep_msg_game.
			app.selMnu = 5;
			app.selSys = 0;
			app.not_flip_cnt = 2;
			app.scr_hensu[294]=app.gchr_object_x[app.plyIdx];
			app.scr_hensu[295]=app.gchr_object_y[app.plyIdx];
			app.scr_hensu[1110]=app.gchr_muki[app.plyIdx];
			app.keep_msg_game[0]=app.scr_hensu[276];
			app.keep_msg_game[1]=app.scr_hensu[277];
			app.keep_msg_game[2]=app.scr_hensu[7];
			app.mnuFlg=KEY_DIR_SHARP;
			app.player_max=(sbyte)player_num_get(app);
			app.map_name_pha=0;
			app.itemIdxSta=0;
			app.itemIdx=0;
			app.show_stat_sel=0;
			app.show_chr=0;
			app.selGrp=0;
			// Both cursor positions are set to -1 rather than 0.
			app.selCurPos = -1;
			app.selCurSubPos = -1;

			app.item_use_mode=0;
			app.use_item_num=-1;
			app.use_item_chr=-1;
			app.sub_cock_draw_cancel_flg = 0;

			// menu_save_init runs after all the resets above, and sftKeyChg is cleared only after
			// it returns.
			menu_save_init( app );
			app.sftKeyChg = 0;
		}
		//タイトルからでも直行なので、差分だけにする
		else
		{
			menu_save_init( app );
			// For other shop flags, only menu_save_init runs, and then the flag becomes 2. With
			// title_jump 0, this makes kakin_menu_draw return after the header.
			app.kakin_shop_flg = 2;
		}
	}

	//課金ポイントの加算処理
	private void kakin_point_set( GameLib app , int setPoint ){
			// A zero or negative setPoint leaves the balance and the saved data untouched.
			if( setPoint > 0 ){
				kakin_point_add( app , setPoint );
			}
	
	}

	//課金ポイント加算処理
	private void kakin_point_add( GameLib app , int addPoint ){
		// The sum is capped at 99999; for example, 99990 plus 20 gives 100010, which is stored as
		// 99999.
		int i = sint_get(app, app.kakin_hensu, 0);
		i += addPoint;
		if( i > 99999 ){
			i = 99999;
		}
		sint_set( app , app.kakin_hensu , 0 , i );

		// The new balance is saved before kakin_point_update sends it through Binding.
		data_idx_save_short( app , app.kakin_hensu , 6 , 0 , KEY_DIR_8 );

		kakin_point_update( app );
	
	}


	//public =============================================
	//public      ポイント情報更新処理
	//public =============================================
	private void kakin_point_update( GameLib app ){
		int		point;

		// This reads the same kakin_hensu slot 0 that the draw code shows and kakin_point_add
		// writes.
		point = sint_get(app, app.kakin_hensu, 0) ;
		Binding.user_priritec_point_update( point );
	}


	//雪以外は、障害物を生成するエリアかどうかを調べる
	private void map_top_obj_wind_set(	GameLib app , int vec ){
		//風向きをゼロクリア
		app.map_top_obj_wind=0;
		//左右以外(東と西のみ風向き系障害物セット)
		if( vec == 0 || vec == 2 ){
			//風
			if( app.scr_hensu[299] == 0 ){
				//通常外魔城
				if( app.scr_flg[KEY_DIR_25] == 0 ){
					// Only vec 0 or 2 gets a wind value. When scr_hensu[299] is 0, the value is 4
					// or 8 depending on scr_flg[KEY_DIR_25]; otherwise it is 5. Any other vec
					// leaves 0.
					app.map_top_obj_wind=4;
				}
				else{
					//ラスト外魔城
					app.map_top_obj_wind=8;
				}
			}
			//川
			else if( app.scr_hensu[299] != 0 ){
				app.map_top_obj_wind=5*1;
			}
			//西は反転
			if( vec == 0 ){
				// For vec 0 the sign is flipped, so 4 becomes -4 and 5 becomes -5.
				app.map_top_obj_wind *= -1;
			}
		}
		
	}
	
	
	//指定された場所に雪エリアのどれかが掛かっているかを調べる
	//1:雪場所 0:通常(土)場所
	private int snow_area_chk(GameLib app, int x , int y){
		// Each table row is the rectangle x from column 0 up to but not including column 2, and y
		// from column 1 up to but not including column 3. For a row {100,50,200,150}, the point
		// (199,50) hits and (200,50) misses. The result is 1 on the first hit, otherwise 0.
		int	i;
		int	cnt;
		int	ret=0;
		cnt=world_snow_area_tbl.GetLength(0);
		for(i = 0; i < cnt; ++i){
			//指定の位置に雪エリア情報のいずれかが掛かっていた場合はON
			if( x >= world_snow_area_tbl[i, 0] && x < world_snow_area_tbl[i, 2] 
				&& y >= world_snow_area_tbl[i, 1] && y < world_snow_area_tbl[i, 3] ){
				ret=1;
				break;
			}
		}
		return ret;
	}
	
	//指定された場所に特殊エリアのどれかが掛かっているかを調べる
	//戻り値：該当した特殊エリアの番号(該当なしは0)
	private int map_stop_area_chk(GameLib app, int x , int y){
		// This uses the same half-open rectangle test on the first scr_stop_cnt entries of
		// app.scr_stop and returns the index of the first match, otherwise 0.
		int	i;
		int	ret=0;
		
		for( i=0 ; i<app.scr_stop_cnt ; ++i){
			//指定の位置に特殊エリア情報のいずれかが掛かっていた場合はその番号
			if( x >= app.scr_stop[i][0] && x < app.scr_stop[i][2] 
				&& y >= app.scr_stop[i][1] && y < app.scr_stop[i][3] ){
				ret=i;
				break;
			}
		}

		return ret;
	}


	//布障害物管理配列の初期化
	private void map_top_obj_init( GameLib app ){
		// This resets the mode, the timers and all 400 slots, then re-evaluates the player's
		// current area through map_top_obj_chk.
		int		i;

		//布障害物生成モードをOFF
		app.map_top_obj_on = 0;

		//mapを開始するとき、各地域の障害物存在エリアにいるかの管理関係を初期化
		app.map_top_obj_make_time = 0;
		// Speed, time, alpha and work per slot are not cleared here; map_top_obj_make sets them
		// whenever it takes a slot.
		app.map_top_obj_make_time_max = 0;
		app.map_top_obj_type = 0;
		
		//テーブル位置情報をリセット
		app.map_top_obj_mode = 0;

		//共有カウンタをゼロクリア
		app.map_top_obj_sub_time = 0;

		//管理テーブル
		for(i=0;i<400;++i){
			//障害物の使用管理を未使用で初期化
			app.map_top_obj_use[i] = -1;

			//地形の位置情報初期化
			app.map_top_obj_x[i] = 0;
			// A use value of -1 marks a free slot, and map_top_obj_make searches for exactly that
			// value.
			app.map_top_obj_y[i] = 0;

			//地形の描画ptn初期化
			app.map_top_obj_ptn[i] = -1;
		}
		
		//現在居るエリアのステージギミック要素を初期化
		map_top_obj_chk( app );
	}
	
	//指定の情報で布オブジェを管理配列に生成・登録
	//戻り値：指定管理番号か、空きがない場合-1
	private int map_top_obj_make(GameLib app, int type, int x, int y, int ptn, int spdx, int spdy){
		// This does a linear search for the first slot whose use is -1. If all 400 are taken, i
		// ends at 400 and the method returns -1.
		int	i;
		//空き枠を指定の管理配列から探す
		for(i=0;i<400;++i){
			//空きが見つかればループ終了
			if( app.map_top_obj_use[i] == -1 ){
				break;
			}
		}
		//有効な空き管理枠があったら、指定の情報でセットする
		if( i < 400 ){

			//オブジェ使用状態と使用オブジェの種類を登録
			app.map_top_obj_use[i] = (sbyte)type;

			//指定された位置情報を登録
			app.map_top_obj_x[i] = x;
			app.map_top_obj_y[i] = y;

			//使用ptn情報
			app.map_top_obj_ptn[i] = ptn;

			//スピード値を設定
			app.map_top_obj_spdx[i] = spdx;
			app.map_top_obj_spdy[i] = spdy;

			//経過時間をゼロクリア
			app.map_top_obj_time[i] = 0;

			//不透明度の初期値を設定(=100)
			app.map_top_obj_alpha[i] = 100;

			//独自の複合項目を初期化
			app.map_top_obj_work[i] = 0;

			// type is stored as sbyte, so it must fit in -128 to 127, and a type of -1 would leave
			// the slot looking free.
			return i;
		}
		
		return -1;
	}


	//各地域の障害物存在エリアにいるかの管理関係の初期化
	private void map_top_obj_chk( GameLib app ){
		// There are two modes. When scr_hensu[299] is 0, effects are always on and the type is
		// chosen by the snow test at the player's position. Otherwise the player's area number is
		// looked up in a per-region list.
		int		i;
		sbyte	ret = 0;
		int		work;

		//風(これだけ座標で判定)
		if( app.scr_hensu[299] == 0 ){
			// The type is 0 outside the snow rectangles and 4 inside them.
			app.map_top_obj_on = 1;
			//降雪エリアにいる場合
			if( snow_area_chk( app , app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx]) == 0 ){
				//土エリア
				app.map_top_obj_type = 0;
			}
			else{
				//雪エリア
				app.map_top_obj_type = 4;
			}

		}
		//それ以外(番数指定配列にあるか走査で判定をする)
		else{
		
			//座標から番号を取得
			work = map_stop_area_chk( app , app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx] );
			
			//指定管理配列に現在位置の番号があるか探す
			for(i=1;i<top_obj_make_area_tbl[app.scr_hensu[299]-1].Length;++i){
				//指示の配列に今の番号があった時
				if( top_obj_make_area_tbl[app.scr_hensu[299]-1][i] == work ){
					//障害物生成エリアをONにして種類を設定し終了
					app.map_top_obj_on = 1;
					// Row scr_hensu[299]-1 of top_obj_make_area_tbl holds the type in element 0
					// and the area numbers after it. For a row {3,2,5}, a player in area 5 gets
					// on=1 and type 3. When nothing matches, on is set to 0 and the type is left
					// unchanged.
					app.map_top_obj_type = top_obj_make_area_tbl[app.scr_hensu[299]-1][0];
					return;
					
				}
			}
			
			//今の番号が見つからなかった場合はOFF
			app.map_top_obj_on = ret;
		}
	}
}
