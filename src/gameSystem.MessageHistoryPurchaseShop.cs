public partial class gameSystem
{
           
        /// <summary>
        /// Runs one frame of the scrolling message-history screen: it draws the stored lines and
        /// scrollbar, then updates the scroll position in pixels (itemIdxSta plus the pending drag
        /// delta itemIdx) from touch drag, flick inertia, the analog bar or direction keys, and
        /// ends by drawing the frame.
        /// </summary>
        void rireki_draw(GameLib app){
        int        i,j;int
i2;


int
ofs_x=KEY_ALL_WORK_IDX
;


int
bar_x=382;

        // Key-repeat counters and the message-draw counters are cleared every frame while the
        // history is open.
        app.not_key_zero_cnt_time=3;
        app.key_zero_cnt_time=0;
        app.scr_msg_draw_cnt_old=app.scr_msg_draw_cnt=0;

       
        shared_data.sys_window_flg&=~1;
    
        
        shared_data.sys_window_flg|=KEY_DIR_20
;

        if(app.genFlg>0){
          app.genFlg--;

          fillRectGradationRGB(-screen_ofx,0,screen_width,640,0,0,
                       (10-app.genFlg)*7,(10-app.genFlg)*7,0);
          cock_waku_draw(app,0);
          return;

        }


        fillRectGradationRGB(-screen_ofx,0,screen_width,640,0,0,
                     70,70,0);


        menu_title_draw(app,333,7);

   
        // The scroll position is in pixels; dividing by the row height KEY_DIR_20 gives the first
        // visible message, and the remainder cnt_y shifts every row up, e.g. a position of two and
        // a half rows gives dsp_row 2 and cnt_y half a row.
        int        dsp_row=(app.itemIdxSta+app.itemIdx)/KEY_DIR_20
;
      
        int cnt_y=(app.itemIdxSta+app.itemIdx)%KEY_DIR_20
;
        int item_max=KEY_DIR_5
;
        // A partly scrolled view shows a sliver of one more row at the bottom, so one extra line
        // is drawn and the clip rectangle hides what overflows.
        if(cnt_y!=0){
      
        item_max+=1;
        } 
        
        setClipPush();setClip(100,88,800,552);

        for(i=0;i<item_max;i++)
        {
          if(i>=app.scr_keep_msg_idx)
            break;

          __setColor(app,0xffffff);
          // Lines whose entry in scr_keep_name_idx is not -1 are drawn in yellow, all others in
          // white.
          if(app.scr_keep_name_idx[i+dsp_row]!=-1)
            __setColor(app,0xffff00);
          _drawString(app.scr_keep_msg[i+dsp_row],104,
                          88+i*KEY_DIR_20
-cnt_y);
        }
        setClipPop();

        // The scrollbar and drag area appear only once there are at least KEY_DIR_5 messages; the
        // content height passed is message count times row height, against a 544-pixel view.
        if(app.scr_keep_msg_idx>=KEY_DIR_5
){
        
        draw_item_bar_analog(app,KEY_DIR_18
,ofs_x, 
                             bar_x, //縦のバーの長さ
                             app.scr_keep_msg_idx*KEY_DIR_20
,
                             544//下に出る画面サイズ
                             ,
                            app.itemIdxSta+app.itemIdx //見ているポインタ部分
                             );


        drag_area_set(0,
        100,//x 
        88,//y
        860+screen_ofx,
        552,0,0,
        0,0,0,
        0,0,0
);
        }


        app.sftKeyChg=3;
 
        // Soft key 1 closes the history; when Scr_lock_chk returns true the soft-key state is also
        // switched.
        if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
                snd_req_sub(app,KEY_DIR_4
,1);
                app.rireki_disp_flg=0;
                if(Scr_lock_chk(app)!=false){
                    app.sftKeyChg=0;
                        app.sftKeyChg2=
KEY_DIR_29
;
                }
          
      }

      else{  

          // drag_ctrl reports a gesture code in i and the drag delta in j; the other outputs go
          // into i2 and are not used.
          i=drag_ctrl(0,out i2,out j,out i2
      ,out i2
      ,out i2
            ,true,
7);
      if(j!=0 || app.genCnt!=0){
      
      if(app.genCnt!=0)
      {
        // A drag start recorded in drag_start_y[0] stops any running inertia at once.
        if(drag_start_y[0]!=-1)
        {
          app.genCnt=0;
        }
        else
        {
        // genCnt holds the flick speed multiplied by 65535, so dividing gives whole pixels per
        // frame; it then decays to 85 percent, e.g. 20*65535 moves 20 pixels and becomes exactly
        // 17*65535, then 14, and so on.
        app.itemIdxSta+=app.genCnt * -1 
/65535
;
        app.genCnt=app.genCnt*85/100;
        if(app.genCnt 
> 0 || app.genCnt
 < 0)
        {
        // Once the speed is 5 pixels per frame or less it is zeroed rather than left to creep.
        if(app.genCnt 
/65535
 <= 5 && app.genCnt
/65535
 >= -5 )
        {
          app.genCnt=0;
        }

        }

        }


        // Position is clamped to 0 and to content height minus 544; on either clamp inertia stops
        // and the drag origin is reset so the next drag delta starts from zero.
        if(app.itemIdxSta+app.itemIdx
 < 0 || app.itemIdxSta+app.itemIdx < 0)
        {
        app.itemIdxSta=0;
        app.itemIdx=0;
        app.genCnt=0;
        drag_ctrl_start_pos_set(0,0,0);

        }
        else if(app.itemIdxSta+app.itemIdx
 +544> app.scr_keep_msg_idx*KEY_DIR_20||app.itemIdxSta+app.itemIdx+544> app.scr_keep_msg_idx*KEY_DIR_20)
        {
        app.itemIdxSta=app.scr_keep_msg_idx*KEY_DIR_20
-544;
        app.itemIdx=0;
        app.genCnt=0;
        drag_ctrl_start_pos_set(0,0,0);
        }



        }
      else {
        // The delta is negated, so a drag of +d moves the scroll position by -d.
        j=-j;

      app.itemIdx=(short)j;

      // Code 0 folds the pending delta into itemIdxSta and clamps it; code 1 keeps the delta
      // pending and only clamps the sum.
      if(i==0)
      {
             app.itemIdxSta+=app.itemIdx;
        app.itemIdx=0;
        if(app.itemIdxSta 
< 0)
        {
          app.itemIdxSta=0;
        }
        else if(app.itemIdxSta+544> app.scr_keep_msg_idx*KEY_DIR_20
)
        {
        app.itemIdxSta=app.scr_keep_msg_idx*KEY_DIR_20
-544;
        }
      }
      else if(i==1)
      {

        if(app.itemIdxSta+app.itemIdx
 < 0 || app.itemIdxSta+app.itemIdx < 0)
        {
        app.itemIdxSta=0;
        app.itemIdx=0;
        drag_ctrl_start_pos_set(0,0,0);

        }
        else if(app.itemIdxSta+app.itemIdx
 +544> app.scr_keep_msg_idx*KEY_DIR_20||app.itemIdxSta+app.itemIdx+544> app.scr_keep_msg_idx*KEY_DIR_20)
        {

        app.itemIdxSta=app.scr_keep_msg_idx*KEY_DIR_20
-544;
        app.itemIdx=0;
        drag_ctrl_start_pos_set(0,0,0);
        }

      }
      else if(i>=6&&i<=9)
      {
        app.genCnt=-(KEY_DIR_8
+(i-6)*10)*65535;

      app.itemIdxSta+=app.itemIdx;
        app.itemIdx=0;
      }
      else if(i>=14&&i<=17)
      {
        app.genCnt=(KEY_DIR_8
+(i-14)*10)*65535;
      app.itemIdxSta+=app.itemIdx;
        app.itemIdx=0;
      }
    }
      }
      else if((app.joy&_KEY_DIR_ANA_ALL3)!=0)
      {
        // The bar cursor offset, 0 to bar_x-65 (317), is scaled to 0..65535 and then to
        // 0..(count-KEY_DIR_5) rows, e.g. 317 gives 65535 and the full scroll, and 158 about half.
        i=get_analog_item_bar_cur_pos(app,ofs_x+KEY_DIR_20
,bar_x-65
,0,2);
        j=i*65535/(bar_x
-65);
        app.itemIdxSta=(app.scr_keep_msg_idx-KEY_DIR_5
)*KEY_DIR_20*j/65535;
        if(app.itemIdxSta<0)
          app.itemIdxSta=0;
      }
      else {
      if(app.scr_keep_msg_idx>KEY_DIR_5
){
      
      // Direction keys step one row; stepping up from the top wraps to the last page, and stepping
      // down from the exact bottom wraps to the top.
      if((app.joyCnt&1)!=0){
        if(app.itemIdxSta>0)
        {
          app.itemIdxSta-=KEY_DIR_20
          ;
          if(app.itemIdxSta<0)
            app.itemIdxSta=0;
        }
        else {
            app.itemIdxSta=(app.scr_keep_msg_idx-KEY_DIR_5
)*KEY_DIR_20
;
          if(app.itemIdxSta<0)
            app.itemIdxSta=0;
        }
        app.itemIdx=0;
      }
      else if((app.joyCnt&8)!=0){
        if(app.itemIdxSta+544==app.scr_keep_msg_idx*KEY_DIR_20
)
          app.itemIdxSta=0;
        else {
        app.itemIdxSta+=KEY_DIR_20
;
        if(app.itemIdxSta+544> app.scr_keep_msg_idx*KEY_DIR_20)
        {
          app.itemIdxSta=app.scr_keep_msg_idx*KEY_DIR_20 -544;
        }
      }
        app.itemIdx=0;
      }
      }

      }

      }

      // The frame is drawn last, over the text and scrollbar.
      cock_waku_draw(app,0)
;

        }


/// <summary>
/// Sets up selection control 0 on item sel; pmx, the option count, ends at 3 whichever branch runs.
/// </summary>
void kakin_sel_ctrl_init(GameLib app,int sel){
    int        pmx=4;
    if(japan)pmx=4;
    else pmx=3;pmx=3;
    sel_ctrl_init(app,0,sel,pmx);
    }
        
        /// <summary>
        /// Runs one frame of the paid-shop menu as a state machine: selSys 0 is the group menu, and
        /// selSys 1 runs the chosen group (selGrp), whose yes/no prompts toggle selAsk between 0
        /// and 1.
        /// </summary>
        void kakin_chk_ctrl(GameLib app){
        int        i,j,x,y;
        int        tto_flg=0;

        app.cptDrw|=0x04000000;

        // Outside the shop, with a menu open and no title jump, control goes to the normal menu
        // instead.
        if(
        app.kakin_shop_flg==0&&
        app.mnuFlg!=00&&
        app.title_jump==0)
        {
          menu_ctrl(app);
          return;
        }


        if(app.selSys==0){
          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
      snd_req_sub(app,KEY_DIR_5
,1);
            // Leaving while kakin_shop_flg is 0 writes script variables 276 and 277; otherwise the
            // flag is set to 99.
            if(app.kakin_shop_flg==0){
              
                app.scr_hensu[276]=1;
                app.scr_hensu[277]=0;
            }
            else {
              app.kakin_shop_flg=99;
            }

            app.not_flip_cnt=1;

          }
          else
          {
          // While this save flag is 0 the menu ignores everything but the confirm mask 5120, which
          // sets the flag and writes it with data_idx_save.
          if(app.sys_save[KEY_DIR_ASTER
]==0){
          if((app.joyTrg&5120)!=0){
      snd_req_sub(app,KEY_DIR_4
,1);
          app.sys_save[KEY_DIR_ASTER
]=1;
            data_idx_save(app,app.sys_save 
,0,0,SYS_KEY_BUTTON_ON
);
          }
          }
          else
          {
          // Direct-pick keys, taken only when none of mask 1225 is held, move the cursor to a new
          // group; pressing the key of the group already chosen confirms it through tto_flg.
          if((app.joyCnt&1225)==0&&(app.joyTrg&61440)!=0){
            i=get_sc_key_idx(app.joyTrg&61440);
          if(app.selGrp!=i){
          app.selGrp=(sbyte)i;
          kakin_sel_ctrl_init(app,app.selGrp
);
          snd_req_sub(app,KEY_DIR_3
,1);
          }else
          {
            tto_flg=1;
          }
        }
        if((app.joyTrg&_KEY_DIR_SELECT)!=0||tto_flg!=0){
            // Group 1 cannot be entered once the value read from kakin_hensu reaches 13000;
            // entering a group starts with selItm 0 and the answer on selAsk 1.
            if(app.selGrp!=1 || sint_get(app,app.kakin_hensu,0)<13000 ){
            snd_req_sub(app,KEY_DIR_4
,1);
            app.sftKeyChg=3;
            app.selSys=1;
            app.selItm=0;
            app.selAsk=1;
            if(app.selGrp==0){
              shop_menu_make(app,9,0
);
            }
          else if(app.selGrp==3){

            int        px,py,pw,ph;
            pw=  900
;
            ph=500;
              // The web view is 900 by 500 and centred horizontally, e.g. a screen width of 1136
              // gives px (1136-900)/2 = 118.
              px=(screen_width-pw)/2;
            py=100;
            web_view_req("http://www.gamemaker.example/asct/asct.html",px,py,pw,ph);
            }
            }

          }
          else
          {
          app.selGrp=(sbyte)sel_ctrl(app
);
          }
        }
        }
        }
        else if(app.selSys==1){
        if(app.selGrp==0){
        if(app.selItm==0){
          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
      snd_req_sub(app,KEY_DIR_5
,1);
            app.selSys=0;
            if(japan)
            app.menu_title="課金ショップ";
            else
            app.menu_title="Online Shop";
          }
          else
          if((app.joyTrg&5120)!=0){
      snd_req_sub(app,KEY_DIR_4
,1);
            // Before buying, the point value and the first 2000 script flags are copied into
            // keep_kakin_point and mem_flg_btl, so a cancel at selItm 5 can restore them.
            app.selItm=1;
            app.selAsk=0;
    app.keep_kakin_point=sint_get(app,app.kakin_hensu,0);
          for(int gi=0;gi<2000;gi++)
          {
            app.mem_flg_btl[gi]=app.scr_flg[gi];
          }


          }
        }
        else
        if(app.selItm==1){
          // Soft key 1 sets tto_flg to 2, which confirms as if answer 1 were chosen and plays the
          // cancel sound.
          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
          tto_flg=2;
          }

          if((app.joyCnt&1225)==0&&tto_flg==0&&(app.joyTrg&(4096+8192))!=0){
            i=get_sc_key_idx(app.joyTrg&(4096+8192));
          if(app.selAsk!=i){
          app.selAsk=(sbyte)i;
          snd_req_sub(app,KEY_DIR_3
,1);
          }else
          {
            tto_flg=1;
          }
        }
          if((app.joyTrg&_KEY_DIR_SELECT)!=0||tto_flg!=0){
          if(tto_flg==2){
            app.selAsk=1;
      snd_req_sub(app,KEY_DIR_5
,1);
          }
          else{
      snd_req_sub(app,KEY_DIR_4
,1);
          }

            // Answer 0 goes on to item selection (selItm 2 to 4); answer 1 asks at selItm 5
            // whether to keep the purchase if the points changed since the copy, or returns to the
            // group menu if not.
            if(app.selAsk==0){
            app.selItm=2;
            app.sftKeyChg=3;
            }
            else
            if(app.keep_kakin_point!=sint_get(app,app.kakin_hensu,0)){
            app.selItm=5;
            app.selAsk=1;
            app.sftKeyChg=3;
            }
            else 
            {
            app.sftKeyChg=4;
            app.selSys=0;
            if(japan)
            app.menu_title="課金ショップ";
            else
            app.menu_title="Online Shop";

            kakin_sel_ctrl_init(app,app.selGrp
);
            }

          }
          else if((app.joyTrg&(1+8))!=0){
          snd_req_sub(app,KEY_DIR_3
,1);

            // Keys 1 and 8 flip the answer between 0 and 1.
            app.selAsk++;app.selAsk&=1;
          }
 
         


        }
        else
        if(app.selItm>=2&&app.selItm<=4){
        select_shop_item(app,9
);  
        }
        else
        if(app.selItm==5){

          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
         tto_flg=2;
          }

          if((app.joyCnt&1225)==0&&tto_flg==0&&(app.joyTrg&(4096+8192))!=0){
            i=get_sc_key_idx(app.joyTrg&(4096+8192));
          if(app.selAsk!=i){
          app.selAsk=(sbyte)i;
          snd_req_sub(app,KEY_DIR_3
,1);
          }else
          {
            tto_flg=1;
          }
        }
          if((app.joyTrg&_KEY_DIR_SELECT)!=0||tto_flg!=0){


          if(tto_flg==2){
            app.selAsk=1;
      snd_req_sub(app,KEY_DIR_5
,1);
          }
          else{
      snd_req_sub(app,KEY_DIR_4
,1);
          }

            // Answer 0 saves through kakin_menu_save_init with mode 3; answer 1 restores the
            // copied points and flags, rebuilds the held-item list and shows selItm 6.
            if(app.selAsk==0){
            kakin_menu_save_init(app,3
);
            }else
            {
            app.selItm=6;
            sint_set(app,app.kakin_hensu,0,app.keep_kakin_point);
            for(int gi=0;gi<2000;gi++)
            {
            app.scr_flg[gi]= app.mem_flg_btl[gi];
            }
            have_item_list_reset(app);

            }

          }
          else if((app.joyTrg&(1+8))!=0){
          snd_req_sub(app,KEY_DIR_3
,1);

          app.selAsk ++;app.selAsk&=1;
          }

        }
        else if(app.selItm==6){

          // Any key in mask 5376 leaves this screen for the group menu, with the cancel sound for
          // soft key 1.
          if((app.joyTrg&5376)!=0){
          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
      snd_req_sub(app,KEY_DIR_5
,1);
          }
          else
          {
      snd_req_sub(app,KEY_DIR_4
,1);
      
          }
            app.sftKeyChg=4;
            app.selSys=0;
            if(japan)
            app.menu_title="課金ショップ";
            else
            app.menu_title="Online Shop";
            kakin_sel_ctrl_init(app,app.selGrp
);

          }
        }
        }
        else
        if(app.selGrp==1){
          if((app.joyCnt&1225)==0&&(app.joyTrg&(8192+4096))!=0){
            i=get_sc_key_idx(app.joyTrg&(8192+4096));
          if(app.selAsk!=i){
          app.selAsk=(sbyte)i;
          snd_req_sub(app,KEY_DIR_3
,1);
          }else
          {
            tto_flg=1;
          }
        }
          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
      snd_req_sub(app,KEY_DIR_5
,1);
            app.selSys=0;   
              if(japan)
              app.menu_title="課金ショップ";
              else
              app.menu_title="Online Shop";
              app.sftKeyChg=4;      

          }
          else 
          if((app.joyTrg&_KEY_DIR_SELECT)!=0||tto_flg!=0){
      snd_req_sub(app,KEY_DIR_4
,1);
    // Groups 1 and 2 ask once: answer 0 saves with mode 1 or 2, and answer 1 or soft key 1 returns
    // to the group menu.
    if(app.selAsk==0){
      kakin_menu_save_init(app,1
);
          }else
          {
            app.selSys=0;
            app.sftKeyChg=4;        
            if(japan)
            app.menu_title="課金ショップ";
            else
            app.menu_title="Online Shop";
          }
          }
          else if((app.joyTrg&(1+8))!=0){
      snd_req_sub(app,KEY_DIR_3
,1);
            app.selAsk++;app.selAsk&=1;
          }

        }
        else
        if(app.selGrp==2){
          if((app.joyCnt&1225)==0&&(app.joyTrg&(8192+4096))!=0){
            i=get_sc_key_idx(app.joyTrg&(8192+4096));
          if(app.selAsk!=i){
          app.selAsk=(sbyte)i;
          snd_req_sub(app,KEY_DIR_3
,1);
          }else
          {
            tto_flg=1;
          }
        }
          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
      snd_req_sub(app,KEY_DIR_5
,1);
            app.selSys=0;
            app.sftKeyChg=4;    
            if(japan)
            app.menu_title="課金ショップ";
            else
            app.menu_title="Online Shop";

          }
          else 
          if((app.joyTrg&_KEY_DIR_SELECT)!=0||tto_flg!=0){
      snd_req_sub(app,KEY_DIR_4
,1);
    if(app.selAsk==0){
      kakin_menu_save_init(app,2
);
          }else
          {
            app.selSys=0;
            app.sftKeyChg=4;    
            if(japan)
            app.menu_title="課金ショップ";
            else
            app.menu_title="Online Shop";

          }
          }
          else if((app.joyTrg&(1+8))!=0){
      snd_req_sub(app,KEY_DIR_3
,1);
            app.selAsk++;app.selAsk&=1;
          }
        }
        else
        if(app.selGrp==3){

          // A nonzero result from web_view_ctrl closes the web view and returns to the group menu.
          if(web_view_ctrl(app)!=0){
      snd_req_sub(app,KEY_DIR_5
,1);
            app.selSys=0;
            app.sftKeyChg=4;    
            if(japan)
            app.menu_title="課金ショップ";
            else
            app.menu_title="Online Shop";
          }
        }
        else
        if(app.selGrp==4){
          if((app.joyCnt&1225)==0&&(app.joyTrg&(8192+4096))!=0){
            i=get_sc_key_idx(app.joyTrg&(8192+4096));
                        if(app.selAsk!=i){
            app.selAsk=(sbyte)i;
            snd_req_sub(app,KEY_DIR_3
,1);
            }else
            {
              tto_flg=1;
            }
          }
          if((app.joyTrg&_KEY_DIR_SOFT1)!=0){
            snd_req_sub(app,KEY_DIR_5
,1);
            if(app.title_jump==0){
            if(app.scr_hensu[277]
 == 9)
            {
                app.scr_hensu[276]=1;
                app.scr_hensu[277]=0;

            }
            else
            {
            app.selSys=0;
            app.sftKeyChg=4;    
            }
            }
            else
            {
              // Leaving after a title jump restores the saved game phase and background music and
              // clears both soft-key states.
              app.title_jump=0;
              app.gamPha=app.bk_gamPha;
              bgm_req(app,app.bk_bgm)
;
              app.selSys=0;
              app.sftKeyChg=0;
              app.sftKeyChg2=0;

            }


          }
          else 
          if((app.joyTrg&(_KEY_DIR_SELECT))!=0||tto_flg!=0){
            snd_req_sub(app,KEY_DIR_4
,1);
            if(app.selAsk==0){
              if(app.title_jump==0){
              kakin_menu_save_init(app,0
);
              }else
              {
              // Answer 0 after a title jump calls review_jump_set before restoring the saved phase
              // and music.
              review_jump_set(app
);
              app.title_jump=0;
              app.gamPha=app.bk_gamPha;
              bgm_req(app,app.bk_bgm)
;
              app.selSys=0;
              app.sftKeyChg=0;
              app.sftKeyChg2=0;
              }

            }else
            {
            if(app.title_jump==0){
              if(app.scr_hensu[277]
 == 9)
              {
                  app.scr_hensu[276]=1;
                  app.scr_hensu[277]=0;

              }
              else
              {
              app.selSys=0;
              app.sftKeyChg=4;    
              }
            }
            else
            {
              app.title_jump=0;
              app.gamPha=app.bk_gamPha;
              bgm_req(app,app.bk_bgm)
;
              app.selSys=0;
              app.sftKeyChg=0;
              app.sftKeyChg2=0;

            }
            }
          }
          else if((app.joyTrg&(1+8))!=0){
            snd_req_sub(app,KEY_DIR_3
,1);
            app.selAsk++;app.selAsk&=1;
          }

        }

        }
        }
}
