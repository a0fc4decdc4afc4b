public partial class gameSystem
{
    /// <summary>
    /// Runs one step of the event script and works in one of two modes. While a message is open
    /// (scr_msg_idx is not -1 or scr_msg_wait is nonzero), it reads message bytes into the scr_msg
    /// lines and then handles the current wait state and input. Otherwise it runs bytecode from
    /// scr_idx until an opcode stops or starts a message. With mode 0 the message path also takes
    /// player input; with mode 1 it reads until the message index clears. Returns 1 from the
    /// message path and 0 from the bytecode path.
    /// </summary>
    private int scr_go(
        GameLib app,
        int mode)
    {
        // Set when byte 92 is followed by a byte in the KEY_DIR_SHARP..57 range. The next zero
        // byte then empties the current line and stays on it instead of moving to the next line.
        // The flag is reset after every zero byte.
        var clearLine = 0;
        // Scratch builder shared by the concatenations below. Its Length is set back to 0 after
        // each use, so it never carries text from one use to the next.
        var stringBuilder1 = new System.Text.StringBuilder();
        // Stays 0 on the bytecode path, so the caller can tell which path ran.
        var result = 0;
        // A message is still in progress either while bytes remain to be read or while a wait
        // state set by a control code is pending.
        if (app.scr_msg_idx != (short)-1 || app.scr_msg_wait != (short)0)
        {
            // While map_name_pha is nonzero, message reading is held unless scr_flg[71] is set.
            // Only a running effect is advanced, and 1 is returned so the message still counts as
            // active.
            if ((int)app.map_name_pha != 0 && (int)app.scr_flg[71] == 0)
            {
                // When bit 128 of efe_draw_flg is set, the flag is simply cleared instead of
                // calling disp_efe_ctrl. The same pattern is repeated in the wait-3 branch and in
                // the text reveal code.
                if ((int)app.efe_draw_flg != 0)
                {
                    if (((int)app.efe_draw_flg & 128) == 0)
                        this.disp_efe_ctrl(app);
                    else
                        app.efe_draw_flg = (short)0;
                }
                return 1;
            }
            // Stays 1 while every inline code seen on the page has kind byte 106. A page-end code
            // then picks wait 6, which restarts the scan at once.
            int onlyJumpCode;
            // Stays 1 until a visible character is appended. Together with hasCode, it marks a
            // page made only of codes, which is handled through wait 4 without waiting for a key.
            int noText;
            int hasCode;
            // Becomes 1 when any byte is consumed during this call. The default wait branch
            // accepts the advance input only when this is still 0.
            int processed;
            // 1 when a code of kind 84 turned on top_msg_flg during this pass. 2 when reading was
            // rewound to close a top message; in that state the current character is not appended.
            int topMsgState;
            int again;
            // The outer loop repeats only for wait 6. That way a page made only of kind-106 codes
            // is applied and the next message is read in the same call.
            do
            {
                onlyJumpCode = 1;
                noText = 1;
                hasCode = 0;
                processed = 0;
                topMsgState = 0;
                do
                {
                    // Needed because a terminator or an end code inside this loop sets scr_msg_idx
                    // to -1.
                    if ((int)app.scr_msg_idx != (short)-1)
                    {
                        // Masking with 255 gives the byte as an unsigned value from 0 to 255,
                        // which all later comparisons assume.
                        int ch = (int)app.scr_data[(int)app.scr_msg_idx] & (int)byte.MaxValue;
                        // Byte 255 followed by a byte of 252 or more ends the message. The
                        // position is kept in scr_msg_idx_mem, and clearing scr_msg_idx ends both
                        // this loop and the reading.
                        if (ch == (int)byte.MaxValue && ((int)app.scr_data[(int)app.scr_msg_idx + 1] & (int)byte.MaxValue) >= 252)
                        {
                            // old_scr_msg_wait is set to 1 after wait 4 has applied the page
                            // codes. It is cleared again once a nonzero byte is read. While it is
                            // set, a terminator, a line break or an end code does not add a key
                            // wait.
                            if ((int)app.old_scr_msg_wait == 0)
                                app.scr_msg_wait = (short)1;
                            app.scr_msg_idx_mem = app.scr_msg_idx;
                            app.scr_msg_idx = (short)-1;
                        }
                        // Bytes are consumed only while no wait is pending, so a wait set by a
                        // code stops reading until the wait branch below clears it.
                        if ((int)app.scr_msg_idx != (short)-1 && (int)app.scr_msg_wait == 0)
                        {
                            processed = 1;
                            // scr_msg_wait_cnt is loaded by code 87. In mode 0 the loop continues
                            // only while it is 0, so while it counts down each call consumes a
                            // single byte.
                            if ((int)app.scr_msg_wait_cnt != 0)
                                --app.scr_msg_wait_cnt;
                            // A zero byte is a line break.
                            if (ch == 0)
                            {
                                if ((int)app.old_scr_msg_wait == 0)
                                {
                                    if ((int)app.scr_msg_line < 3)
                                    {
                                        if (clearLine == 0)
                                        {
                                            ++app.scr_msg_line;
                                        }
                                        else
                                        {
                                            // Both the scr_msg line and the a_msg buffer are
                                            // emptied, and scr_msg_line does not move, so the text
                                            // that follows replaces this line.
                                            app.scr_msg[(int)app.scr_msg_line] = string.Empty;
                                            app.a_msg[(int)app.scr_msg_line].Length = 0;
                                            if ((int)app.scr_msg_line == 0)
                                            {
                                                noText = 1;
                                                hasCode = 0;
                                                processed = 0;
                                                onlyJumpCode = 1;
                                            }
                                        }
                                    }
                                    else
                                        app.scr_msg_wait = (short)1;
                                }
                                // The zero byte is consumed in every case, including on a full
                                // page.
                                ++app.scr_msg_idx;
                                clearLine = 0;
                            }
                            else
                            {
                                // text is what gets appended to scr_msg. addLen is the number of
                                // display units it adds. startIdx lets a top message rewind to
                                // this character. next peeks at the following byte without
                                // consuming it.
                                string text = string.Empty;
                                int addLen = 0;
                                int startIdx = (int)app.scr_msg_idx;
                                ++app.scr_msg_idx;
                                int next = (int)app.scr_data[(int)app.scr_msg_idx] & (int)byte.MaxValue;
                                // A byte in 128..159 or 224..255 starts a two-byte character. Both
                                // bytes are converted together and count as one display unit.
                                if (ch >= 128 && (ch < 160 || ch >= 224))
                                {
                                    text = this.sjis_to_unicode(app.scr_data, (int)app.scr_msg_idx - 1, 2);
                                    ++app.scr_msg_idx;
                                    noText = 0;
                                    app.msg_null_flg = (sbyte)0;
                                    addLen = 1;
                                    app.a_msg[(int)app.scr_msg_line].Append(text);
                                }
                                else if (ch == 92)
                                {
                                    // Selector 71 calls msg_game_set and sets wait 5. This stops
                                    // reading, keeps the soft-key labels below from being reset,
                                    // and is handled in the wait-5 branch.
                                    if (next == 71)
                                    {
                                        this.msg_game_set(app);
                                        app.scr_msg_wait = (short)5;
                                    }
                                    else if (next == 80)
                                    {
                                        // Selector 80 marks a choice line. "%@" is stored in the
                                        // line text, sel_cnt counts the choices, and
                                        // rnd_line_sta..rnd_line_end is widened to cover this line
                                        // for a later shuffle by selector 82.
                                        text = "%@";
                                        ++app.scr_msg_idx;
                                        ++app.sel_cnt;
                                        if ((int)app.rnd_line_sta > (int)app.scr_msg_line)
                                            app.rnd_line_sta = app.scr_msg_line;
                                        if ((int)app.rnd_line_end < (int)app.scr_msg_line)
                                            app.rnd_line_end = app.scr_msg_line;
                                    }
                                    else if (next == 85)
                                    {
                                        // Selector 85 opens a choice wait (wait 2). An optional
                                        // digit byte sets uin_sindo to the digit minus
                                        // KEY_DIR_SHARP, plus 1; without a digit it is 1. That
                                        // value offsets the branch number that is looked up once a
                                        // choice is made.
                                        var depth = (int)app.scr_data[(int)app.scr_msg_idx + 1] & (int)byte.MaxValue;
                                        app.uin_sindo = (short)0;
                                        if (depth >= KEY_DIR_SHARP && depth <= 57)
                                        {
                                            app.uin_sindo = (short)(depth - KEY_DIR_SHARP);
                                            ++app.scr_msg_idx;
                                        }
                                        ++app.uin_sindo;
                                        app.scr_msg_wait = (short)2;
                                        ++app.scr_msg_idx;
                                        // not_flip_cnt holds off the reveal counter for a few
                                        // frames, using shop_sel_wait when that is nonzero.
                                        app.not_flip_cnt = (byte)1;
                                        if ((int)app.shop_sel_wait != 0)
                                            app.not_flip_cnt = app.shop_sel_wait;
                                    }
                                    else if (next == 67)
                                    {
                                        // Selector 67 reads one digit as the index to choose when
                                        // the menu is cancelled. int.Parse throws if the byte is
                                        // not a digit.
                                        app.can_idx = int.Parse(this.sjis_to_unicode(app.scr_data, (int)app.scr_msg_idx + 1, 1));
                                        app.scr_msg_idx += (short)2;
                                    }
                                    else if (next == 82)
                                    {
                                        // Selector 82 shuffles the choice lines. Example: with
                                        // rnd_line_sta 1 and rnd_line_end 3, lineCount is 3.
                                        // rnd_idx is a random row from 0 to 7, or from 0 to 1 when
                                        // there are exactly 2 lines. The lines are copied into
                                        // rnd_msg_tmp and written back in the order that row of
                                        // rnd_sel_tbl gives.
                                        var lineCount = (int)app.rnd_line_end - (int)app.rnd_line_sta + 1;
                                        for (var line = 0; line < lineCount; ++line)
                                            app.rnd_msg_tmp[line] = app.scr_msg[(int)app.rnd_line_sta + line];
                                        // rnd_idx stays set so the choice handler can map the
                                        // shown index back through the same table row.
                                        app.rnd_idx = lineCount != 2 ? (short)((int)this.srnd(app) & 7) : (short)((int)this.srnd(app) & 1);
                                        for (var line = 0; line < lineCount; ++line)
                                            app.scr_msg[(int)app.rnd_line_sta + line] = app.rnd_msg_tmp[gameSystem.rnd_sel_tbl[(int)app.rnd_idx][line]];
                                        ++app.scr_msg_idx;
                                    }
                                    else if (next == 84)
                                    {
                                        // Selector 84 makes a timed conversation choice. Three
                                        // digits are read and divided by 10, then capped at
                                        // KEY_DIR_18. Example: "150" gives 15 per step. kaiwa_time
                                        // starts at 0, and once it reaches 270 the choice is
                                        // taken. The selector and three digits use 4 bytes.
                                        app.kaiwa_sel_flg = (sbyte)1;
                                        app.kaiwa_time = (byte)0;
                                        var timeAdd = int.Parse(this.sjis_to_unicode(app.scr_data, (int)app.scr_msg_idx + 1, 3));
                                        timeAdd /= 10;
                                        if (timeAdd > KEY_DIR_18)
                                            timeAdd = KEY_DIR_18;
                                        app.kaiwa_time_add = (sbyte)timeAdd;
                                        app.scr_msg_idx += (short)4;
                                    }
                                    else if (next == 83)
                                    {
                                        // Selector 83 presets the highlighted choice from one
                                        // digit and resets column 2 of that entry in uin_posi.
                                        app.sel_idx = (short)int.Parse(this.sjis_to_unicode(app.scr_data, (int)app.scr_msg_idx + 1, 1));
                                        app.scr_msg_idx += (short)2;
                                        app.uin_posi[(int)app.sel_idx][2] = (short)0;
                                    }
                                    else if (next == 75 || next == 78 || next == 66)
                                    {
                                        // Selectors 75, 78 and 66 end a page. 78 also sets
                                        // mov_next_chk and 66 sets bup_not_clr, and both are read
                                        // after the page.
                                        if (next == 78)
                                            app.mov_next_chk = true;
                                        else if (next == 66)
                                            app.bup_not_clr = true;
                                        ++app.scr_msg_idx;
                                        // For a normal page: wait 1 waits for a key. A page with
                                        // codes but no text uses wait 4 so its codes run without a
                                        // key. If every code was kind 106, wait 6 makes the outer
                                        // loop go straight on to the next message.
                                        if ((int)app.top_msg_flg == 0)
                                        {
                                            app.scr_msg_wait = (short)1;
                                            if (noText != 0 && hasCode != 0)
                                            {
                                                app.scr_msg_wait = (short)4;
                                                if (onlyJumpCode == 1)
                                                    app.scr_msg_wait = (short)6;
                                            }
                                        }
                                        else
                                        {
                                            var stringBuilder2 = new System.Text.StringBuilder();
                                            this.del_msg_com(app, app.scr_msg[(int)app.scr_msg_line]);
                                            this.del_msg_str(app, stringBuilder2, app.scr_msg[(int)app.scr_msg_line]);
                                            app.scr_msg[(int)app.scr_msg_line] = stringBuilder2.ToString();
                                            if ((int)app.scr_msg_line > 0)
                                            {
                                                app.scr_msg[(int)app.scr_msg_line - 1] += app.scr_msg[(int)app.scr_msg_line];
                                                app.scr_msg[(int)app.scr_msg_line] = string.Empty;
                                                app.scr_msg_line = (short)0;
                                            }
                                            app.top_msg_flg = (sbyte)2;
                                            topMsgState = 0;
                                        }
                                    }
                                    else if (next == 87)
                                    {
                                        // Selector 87 is a pause: wait 1 plus a byte-by-byte
                                        // countdown from KEY_DIR_18.
                                        app.scr_msg_wait_cnt = (byte)KEY_DIR_18;
                                        app.scr_msg_wait = (short)1;
                                        ++app.scr_msg_idx;
                                    }
                                    else if (next == 77)
                                    {
                                        // Selector 77 reads one digit into uin_cnt_max. Shop and
                                        // plate choices are counted back from it when a choice is
                                        // applied.
                                        app.uin_cnt_max = (sbyte)int.Parse(this.sjis_to_unicode(app.scr_data, (int)app.scr_msg_idx + 1, 1));
                                        app.scr_msg_idx += (short)2;
                                    }
                                    else if (next == 69)
                                    {
                                        // Selector 69 ends the message like the 255 terminator. If
                                        // the page had only codes, wait 4 applies them without a
                                        // key press.
                                        app.scr_msg_idx_mem = app.scr_msg_idx;
                                        app.scr_msg_idx = (short)-1;
                                        if ((int)app.old_scr_msg_wait == 0)
                                            app.scr_msg_wait = (short)1;
                                        if (noText != 0 && hasCode != 0)
                                            app.scr_msg_wait = (short)4;
                                    }
                                    else if (next >= KEY_DIR_SHARP && next <= 57)
                                        clearLine = 1;
                                }
                                else
                                {
                                    // Every other byte is a one-byte character.
                                    text = this.sjis_to_unicode(app.scr_data, (int)app.scr_msg_idx - 1, 1);
                                    // A KEY_DIR_25 byte opens an inline code that runs up to the
                                    // next KEY_DIR_25 byte. The whole code, opener included, is
                                    // gathered into text and stored in the line. The byte after
                                    // the opener gives its kind: 110 is a name, 84 a top message,
                                    // 98 a work string.
                                    if (ch == KEY_DIR_25)
                                    {
                                        var endFlg = 0;
                                        var nameFlg = 0;
                                        var workFlg = 0;
                                        ch = (int)app.scr_data[(int)app.scr_msg_idx] & (int)byte.MaxValue;
                                        hasCode = 1;
                                        if (ch != 106)
                                            onlyJumpCode = 0;
                                        if (ch == 110)
                                            nameFlg = 1;
                                        else if (ch == 84)
                                        {
                                            app.top_msg_flg = (sbyte)1;
                                            topMsgState = 1;
                                        }
                                        else if (ch == 98)
                                            workFlg = 1;
                                        // Each byte up to the closing KEY_DIR_25 byte is added to
                                        // text, and the closer is consumed but not added. A zero
                                        // or 255 byte stops the loop without being consumed, so
                                        // the line break or terminator is handled on the next
                                        // pass.
                                        do
                                        {
                                            ch = (int)app.scr_data[(int)app.scr_msg_idx] & (int)byte.MaxValue;
                                            if (ch != 0 && ch != (int)byte.MaxValue)
                                            {
                                                if (ch != KEY_DIR_25)
                                                {
                                                    stringBuilder1.Append(text);
                                                    stringBuilder1.Append(this.sjis_to_unicode(app.scr_data, (int)app.scr_msg_idx, 1));
                                                    text = stringBuilder1.ToString();
                                                    stringBuilder1.Length = 0;
                                                }
                                                else
                                                    endFlg = 1;
                                                ++app.scr_msg_idx;
                                            }
                                            else
                                                endFlg = 1;
                                        } while (endFlg == 0);
                                        // For a name code, characters 2 and 3 of the gathered code
                                        // are digits: a table index and a maximum length. Example:
                                        // digits 3 and 4 give the first 4 characters of
                                        // ply_name_tbl[3]. If that name is 2 long, the whole name
                                        // is used. The resolved name is stored instead of the
                                        // code.
                                        if (nameFlg != 0)
                                        {
                                            ch = int.Parse(text.Substring(2, 1));
                                            next = int.Parse(text.Substring(3, 1));
                                            if (ch < 8)
                                            {
                                                if (next > app.ply_name_tbl[ch].Length)
                                                    next = app.ply_name_tbl[ch].Length;
                                                text = app.ply_name_tbl[ch].Substring(0, next);
                                            }
                                            else
                                                text = !japan ? this.e_tougijyou_emy_grp_name[(int)app.scr_hensu[KEY_DIR_6] * 4 * 3 + (int)app.scr_hensu[KEY_DIR_7] * 4 + (int)app.scr_hensu[KEY_DIR_SHARP]] : this.tougijyou_emy_grp_name[(int)app.scr_hensu[KEY_DIR_6] * 4 * 3 + (int)app.scr_hensu[KEY_DIR_7] * 4 + (int)app.scr_hensu[KEY_DIR_SHARP]];
                                            addLen = text.Length;
                                            app.a_msg[(int)app.scr_msg_line].Append(text);
                                        }
                                        else if (workFlg != 0)
                                        {
                                            // For a work code, character 2 picks a
                                            // code_put_work_str slot. If the slot text contains
                                            // "%C", the part from index 3 up to the "%C" found
                                            // from index 3 onward is used and written back, so
                                            // later uses see the trimmed value. a_msg gets the
                                            // resolved text, while scr_msg gets the placeholder
                                            // "%w2".
                                            next = ch = int.Parse(text.Substring(2, 1));
                                            string workStr;
                                            workStr = text = app.code_put_work_str[ch];
                                            addLen = text.Length;
                                            if (text.IndexOf("%C") >= 0)
                                            {
                                                ch = text.IndexOf("%C", 3);
                                                workStr = text.Substring(3, ch - 3);
                                                addLen = workStr.Length;
                                                app.code_put_work_str[next] = workStr;
                                            }
                                            text = "%w2";
                                            app.a_msg[(int)app.scr_msg_line].Append(workStr);
                                        }
                                    }
                                    else
                                    {
                                        // A plain visible character clears both the code-only
                                        // tracking and msg_null_flg.
                                        noText = 0;
                                        app.msg_null_flg = (sbyte)0;
                                        addLen = 1;
                                        app.a_msg[(int)app.scr_msg_line].Append(text);
                                    }
                                    // A top message is still open from an earlier pass, and this
                                    // pass did not open it. It is closed with wait 4, and reading
                                    // is rewound to startIdx so this character is read again after
                                    // the wait. topMsgState 2 keeps it from being appended now.
                                    if ((int)app.top_msg_flg != 0 && topMsgState == 0)
                                    {
                                        app.top_msg_flg = (sbyte)0;
                                        app.scr_msg_wait = (short)4;
                                        topMsgState = 2;
                                        app.scr_msg_idx = (short)startIdx;
                                    }
                                }
                                // Once a nonzero byte has been read, line breaks and end codes add
                                // key waits again.
                                app.old_scr_msg_wait = 0;
                                // Appends text to the current line and updates the reveal target.
                                // scr_msg_cnt counts display units per line, held in a byte.
                                // scr_msg_cnt_max grows by addLen*KEY_DIR_8; for example, one
                                // character adds KEY_DIR_8. scr_msg_put_cnt climbs toward that
                                // value as text is shown.
                                if ((int)app.top_msg_flg != 2 && topMsgState != 2 && (int)app.scr_msg_line < 3)
                                {
                                    stringBuilder1.Append(app.scr_msg[(int)app.scr_msg_line]);
                                    stringBuilder1.Append(text);
                                    app.scr_msg[(int)app.scr_msg_line] = stringBuilder1.ToString();
                                    stringBuilder1.Length = 0;
                                    app.scr_msg_cnt[(int)app.scr_msg_line] = (byte)((uint)app.scr_msg_cnt[(int)app.scr_msg_line] + (uint)addLen);
                                    app.scr_msg_cnt_max += addLen * KEY_DIR_8;
                                }
                            }
                        }
                    }
                }
                while ((int)app.scr_msg_idx != (short)-1 && (mode == 1 || (int)app.scr_msg_spd == 0 && (int)app.scr_msg_wait == 0 && (int)app.scr_msg_wait_cnt == 0));
                // Wait 6 comes from a page made only of kind-106 codes. Its codes are applied and
                // the next message is loaded, then the outer loop reads it in the same call.
                again = 0;
                if ((int)app.scr_msg_wait == 6)
                {
                    this.scr_msg_code_set(app);
                    this.next_msg_set(app, 0);
                    again = 1;
                }
            }
            while (again != 0);
            // The soft-key labels are cleared every call except during wait 5. Skip, history and
            // choice handling below set them again when they apply.
            if ((int)app.scr_msg_wait != 5)
            {
                app.sftKeyChg = (sbyte)0;
                app.sftKeyChg2 = (short)0;
            }
            // cptDrw takes the msgFlg bits.
            app.cptDrw |= app.msgFlg;
            // While an effect runs (low 7 bits of efe_draw_flg are 1, 2 or 3), or while effect
            // requests exceed tefe_lock_cnt outside game phase KEY_DIR_MAX, the bits with values 8
            // and 512 are removed from cptDrw. This is skipped while mov_next_flg is set.
            if (((int)app.efe_draw_flg & 127) == 2 || ((int)app.efe_draw_flg & 127) == 3 || ((int)app.efe_draw_flg & 127) == 1 || this.shared_data.effect_req_cnt > app.tefe_lock_cnt && (int)app.gamPha != KEY_DIR_MAX)
            {
                if (!app.mov_next_flg)
                    app.cptDrw &= -521;
            }
            // Input is handled only in mode 0; mode 1 just reads the text.
            if (mode == 0)
            {
                app.map_rewrite_flg = (byte)1;
                // A soft key to end the message at once is offered when scr_hensu[3] is 4 or
                // KEY_DIR_10, as long as scr_flg[137], mes_worp_flg, scr_hensu[276] and
                // scr_flg[136] are all 0.
                if ((int)app.scr_flg[137] == 0)
                {
                    if ((int)app.scr_hensu[3] == 4 || (int)app.scr_hensu[3] == KEY_DIR_10)
                    {
                        if ((int)app.mes_worp_flg == 0 && (int)app.scr_hensu[276] == 0 && (int)app.scr_flg[136] == 0)
                        {
                            app.sftKeyChg = (sbyte)KEY_DIR_5;
                            // A double touch or soft key 1 ends the message right away.
                            // scr_flg[136] becomes 2, which also blocks the history button. The
                            // message index is cleared, character movement stops, and next_msg_set
                            // runs with 1.
                            if (this.double_touch_chk(-1) || ((long)app.joyTrg & (long)_KEY_DIR_SOFT1) != 0L)
                            {
                                this.snd_req_sub(app, KEY_DIR_4, 1);
                                app.scr_flg[136] = (sbyte)2;
                                app.old_scr_msg_wait = 0;
                                app.scr_msg_wait = (short)1;
                                app.scr_msg_idx = (short)-1;
                                app.move_chr_cnt = (byte)(app.move_act_flg = (sbyte)0);
                                this.next_msg_set(app, 1);
                                // In each of the KEY_DIR_18 top message entries, column 6 is
                                // capped at 2. Entries with a positive column 5 get 9999 in column
                                // 0 and lose their text.
                                for (var index = 0; index < KEY_DIR_18; ++index)
                                {
                                    if ((int)app.top_msg_tbl[index][6] > 2)
                                        app.top_msg_tbl[index][6] = (short)2;
                                    if ((int)app.top_msg_tbl[index][5] > 0)
                                    {
                                        app.top_msg_tbl[index][0] = (short)9999;
                                        app.top_msg[index] = string.Empty;
                                    }
                                }
                                this.double_touch_init(false);
                                return 1;
                            }
                        }
                    }
                }
                // The history button is offered unless flag 177 is set, the message was just ended
                // by the soft key, or one of the listed states is active. The listed states are
                // the history view, a plate, a shop message, scr_hensu[301] nonzero,
                // scr_hensu[277] equal to 4, 5, 8 or 9, or scr_hensu[276] set while scr_hensu[277]
                // is 0 or 2.
                if ((int)app.scr_flg[177] == 0 && (int)app.scr_flg[136] != 2)
                {
                    if ((int)app.rireki_disp_flg == 0 && (int)app.yad_plate_flg == 0 && (int)app.scr_hensu[277] != 5 && (int)app.scr_hensu[301] == 0 && (int)app.scr_msg_shop_msg_flg == 0 && (int)app.scr_hensu[277] != 8 && (int)app.scr_hensu[277] != 9 && (int)app.scr_hensu[277] != 4 && ((int)app.scr_hensu[276] == 0 || (int)app.scr_hensu[277] != 0 && (int)app.scr_hensu[277] != 2))
                    {
                        app.sftKeyChg2 = (short)KEY_DIR_29;
                        // Bit 512 of joyTrg or the history button check opens the history view.
                        // The choice count is saved into uin_cnt_copy, or the drawing is cleared
                        // for waits 3 and 4, and the call returns.
                        if (((long)app.joyTrg & 512L) != 0L || this.hp_history_btn_chk())
                        {
                            this.snd_req_sub(app, KEY_DIR_4, 1);
                            this.rireki_init(app);
                            if ((int)app.scr_msg_wait == 2)
                            {
                                if ((int)app.uin_cnt > 0)
                                    app.uin_cnt_copy = app.uin_cnt;
                                app.uin_cnt = (short)0;
                            }
                            else if ((int)app.scr_msg_wait == 3 || (int)app.scr_msg_wait == 4)
                                this.cptDraw_clr(app, app.bup_not_clr);
                            return 1;
                        }
                    }
                }
                // Wait 2 is a choice. uin_cnt is cleared at the end of every call, so a positive
                // value means the choice entries were counted again since the last call. The wrap
                // below shows that it holds two counts per entry.
                if ((int)app.scr_msg_wait == 2)
                {
                    if ((int)app.uin_cnt > 0)
                    {
                        // chosen is 1 for a direct pick and 2 when the delay started by a pick has
                        // run out. canceled marks a cancel key.
                        var canceled = false;
                        var chosen = 0;
                        // After a pick, scr_msg_sel_wait counts down and input is ignored.
                        // Reaching 0 gives chosen 2, which applies the stored pick.
                        if ((int)app.scr_msg_sel_wait == 0)
                        {
                            // While bit KEY_DIR_4 of mnuFlg is set, the cancel key picks can_idx.
                            // If can_idx is -1, it picks sel_cnt/2-1 when sel_cnt is 4 or more,
                            // otherwise 0. Example: sel_cnt 6 gives 2.
                            if (((int)app.mnuFlg & KEY_DIR_4) != 0)
                            {
                                var keyMask = SYS_KEY_BUTTON_ON;
                                app.sftKeyChg = (sbyte)3;
                                if (((long)app.joyTrg & (long)keyMask) != 0L)
                                {
                                    if ((int)app.can_idx == -1)
                                        app.sel_idx = app.sel_cnt >= 4 ? (short)((int)app.sel_cnt / 2 - 1) : (short)0;
                                    else
                                        app.sel_idx = (short)app.can_idx;
                                    canceled = true;
                                }
                            }
                            else if ((int)app.scr_hensu[3] == KEY_DIR_11 || (int)app.scr_hensu[3] == KEY_DIR_12 || (int)app.scr_hensu[3] == KEY_DIR_13 || (int)app.scr_hensu[3] == KEY_DIR_19 || (int)app.scr_hensu[3] == KEY_DIR_20 || (int)app.scr_hensu[3] == KEY_DIR_18 || (int)app.scr_hensu[3] == KEY_DIR_24)
                            {
                                var keyMask = SYS_KEY_BUTTON_ON;
                                app.sftKeyChg = (sbyte)4;
                                if (((long)app.joyTrg & (long)keyMask) != 0L)
                                {
                                    app.sel_idx = (int)app.scr_hensu[3] != KEY_DIR_18 ? (short)2 : (short)9;
                                    canceled = true;
                                }
                            }
                            else if ((int)app.scr_hensu[3] == 4 && (int)app.scr_flg[KEY_DIR_ALL] != 0)
                            {
                                app.sftKeyChg = (sbyte)3;
                                if (((long)app.joyTrg & (long)_KEY_DIR_SOFT1) != 0L)
                                {
                                    app.sel_idx = (short)9;
                                    canceled = true;
                                }
                            }
                            // The keys in bits 4096, 8192 and 16384 of joyTrg select an entry
                            // through get_sc_key_idx, as long as none of the joyCnt bits in 1225
                            // is held. Pressing the entry that is already highlighted picks it.
                            // Otherwise, outside touch mode or in the listed states, the key only
                            // moves the highlight and plays sound KEY_DIR_3.
                            if (((long)app.joyCnt & 1225L) == 0L && !canceled && ((long)app.joyTrg & 28672L) != 0L)
                            {
                                var keyIdx = this.get_sc_key_idx((long)app.joyTrg & 28672L);
                                if ((int)app.sel_idx == keyIdx)
                                    chosen = 1;
                                else if (touch_mode == 0 || (int)app.scr_hensu[3] == 4 || (int)app.scr_hensu[3] == KEY_DIR_10 || (int)app.yad_plate_flg == 2)
                                    this.snd_req_sub(app, KEY_DIR_3, 1);
                                else
                                    chosen = 1;
                                app.sel_idx = (short)keyIdx;
                            }
                        }
                        else
                        {
                            --app.scr_msg_sel_wait;
                            if ((int)app.scr_msg_sel_wait == 0)
                                chosen = 2;
                        }
                        // A choice is taken only once the pick delay is over and scr_msg_draw_chk
                        // is 0.
                        if ((int)app.scr_msg_sel_wait == 0 && (int)app.scr_msg_draw_chk == 0)
                        {
                            // A choice is triggered by a cancel, a pick, the select key, or a
                            // timed conversation reaching 270.
                            if (canceled || chosen != 0 || ((long)app.joyTrg & (long)_KEY_DIR_SELECT) != 0L || (int)app.kaiwa_sel_flg != 0 && (int)app.kaiwa_time >= 270)
                            {
                                // First stage for normal menus: a sound plays and a pick or select
                                // press starts a delay of KEY_DIR_3 calls. The choice is then
                                // applied when chosen becomes 2. Cancels and shop or plate menus
                                // skip this stage.
                                if (chosen != 2 && !canceled && (int)app.scr_msg_shop_msg_flg == 0 && ((int)app.yad_plate_flg == 0 || (int)app.yad_plate_flg == 1 || (int)app.yad_plate_flg == 2))
                                {
                                    if (!canceled)
                                        this.snd_req_sub(app, KEY_DIR_4, 1);
                                    else
                                        this.snd_req_sub(app, KEY_DIR_5, 1);
                                    if (chosen != 0 || ((long)app.joyTrg & (long)_KEY_DIR_SELECT) != 0L)
                                        app.scr_msg_sel_wait = (short)KEY_DIR_3;
                                }
                                else
                                {
                                    // Second stage: the sound plays only if the choice came from
                                    // input in this call. The wait is cleared, so the branch
                                    // message takes over.
                                    if (canceled || chosen == 1 || chosen == 0 && ((long)app.joyTrg & (long)_KEY_DIR_SELECT) != 0L)
                                    {
                                        if (!canceled)
                                            this.snd_req_sub(app, KEY_DIR_4, 1);
                                        else
                                            this.snd_req_sub(app, KEY_DIR_5, 1);
                                    }
                                    app.scr_msg_wait = (short)0;
                                    if (!canceled)
                                    {
                                        // A shuffled menu maps the shown index back through the
                                        // same rnd_sel_tbl row. Shop and plate menus count from
                                        // the end; for example, uin_cnt_max 4 and sel_idx 1 give
                                        // 2.
                                        if ((int)app.rnd_idx != -1)
                                            app.sel_idx = (short)gameSystem.rnd_sel_tbl[(int)app.rnd_idx][(int)app.sel_idx];
                                        else if ((int)app.scr_msg_shop_msg_flg != 0 || (int)app.yad_plate_flg != 0 && (int)app.yad_plate_flg != 2)
                                            app.sel_idx = (short)((int)app.uin_cnt_max - 1 - (int)app.sel_idx);
                                    }
                                    app.scr_hensu[4] = app.sel_idx;
                                    // The choice goes to scr_hensu[4], and the branch message is
                                    // looked up by number. Example: sel_idx 1 with uin_sindo 3
                                    // looks up 4000+1+20 = 4021.
                                    app.scr_msg_idx = this.chk_scr_msg(app, app.scr_msg_idx, 4000 + (int)app.sel_idx + ((int)app.uin_sindo - 1) * 10);
                                    // The message buffers and every per-message request flag are
                                    // reset, so nothing from the old page carries into the branch.
                                    this.scr_msg_clr(app);
                                    app.scr_bgm_req_flg = app.scr_snd_req_flg = (short)0;
                                    app.mes_gold_flg = app.mes_medal_flg = app.mes_vib_flg = (sbyte)0;
                                    app.mes_fuki_bit = 0;
                                    app.tefe_set_flg = app.top_msg_set_flg = app.item_clr_flg = app.item_set_flg = app.mes_befe_bit = app.mes_hen_bit = app.mes_flg_bit = 0;
                                    app.mes_flg_hen_rnd_cnt = 0;
                                    app.mes_flg_hen_rnd_bit = 0;
                                    app.mes_kakin_point_flg = (sbyte)0;
                                    app.cptDrw &= -9;
                                    if ((int)app.scr_hensu[7] == 0)
                                        app.map_rewrite_flg = (byte)1;
                                    this.bup_set(app, 0, 3);
                                    // The reveal counter is held for 3 calls, 0 in state
                                    // KEY_DIR_21, or 4 in states KEY_DIR_11 and KEY_DIR_12.
                                    app.not_flip_cnt = (byte)3;
                                    if ((int)app.scr_hensu[3] == KEY_DIR_21)
                                        app.not_flip_cnt = (byte)0;
                                    else if ((int)app.scr_hensu[3] == KEY_DIR_11 || (int)app.scr_hensu[3] == KEY_DIR_12)
                                        app.not_flip_cnt = (byte)4;
                                    // If the mnuFlg bit tested here is set, bit 64 is cleared from
                                    // mnuFlg and cptDrw, cur_col is restored from last_cur_col,
                                    // and the map is redrawn.
                                    if (((int)app.mnuFlg & USER_KEY_BUTTON_MAX) != 0)
                                    {
                                        app.mnuFlg &= -65;
                                        app.cptDrw &= -65;
                                        app.cur_col = app.last_cur_col;
                                        app.map_rewrite_flg = (byte)1;
                                    }
                                }
                            }
                            else if (((long)app.joyCnt & 64L) != 0L)
                            {
                                // Holding joyCnt bit 64 or 128 moves the highlight forward or
                                // back, wrapping over uin_cnt/2 entries. Example: uin_cnt 6 means
                                // 3 entries, and stepping back from 0 gives 2.
                                ++app.sel_idx;
                                app.sel_idx %= (short)((int)app.uin_cnt / 2);
                                this.snd_req_sub(app, KEY_DIR_3, 1);
                            }
                            else if (((long)app.joyCnt & 128L) != 0L)
                            {
                                --app.sel_idx;
                                if ((int)app.sel_idx < 0)
                                    app.sel_idx += (short)((int)app.uin_cnt / 2);
                                this.snd_req_sub(app, KEY_DIR_3, 1);
                            }
                        }
                        // The count is kept in uin_cnt_copy, and uin_cnt is cleared so it is
                        // counted again before the next call.
                        app.uin_cnt_copy = app.uin_cnt;
                    }
                    app.uin_cnt = (short)0;
                }
                else if ((int)app.scr_msg_wait == 5)
                {
                    // Wait 5 ends only when scr_hensu[276] is 1. That value is cleared, the next
                    // message and bup_init run, and every choice counter is reset.
                    if ((int)app.scr_hensu[276] == 1)
                    {
                        app.scr_hensu[276] = 0;
                        this.next_msg_set(app, 0);
                        this.bup_init(app);
                        app.uin_sindo = app.sel_idx = app.uin_cnt = app.uin_cnt_max = app.uin_cnt_copy = (short)0;
                        app.map_rewrite_flg = (byte)1;
                        app.cptDrw &= -9;
                    }
                }
                else if ((int)app.scr_msg_wait == 3)
                {
                    // bup_not_clr is read before next_msg_set is called, so cptDraw_clr gets the
                    // value that was set while this page was read.
                    bool bup_not_clr = app.bup_not_clr;
                    // The page waits for a running effect. It then advances when effect requests
                    // are within tefe_lock_cnt and no character is moving. It also advances with
                    // one moving character if move_aft_eve is set, or when a 78 end code asked for
                    // it. That request becomes mov_next_flg for the default branch.
                    if ((int)app.efe_draw_flg != 0)
                    {
                        if (((int)app.efe_draw_flg & 128) == 0)
                            this.disp_efe_ctrl(app);
                        else
                            app.efe_draw_flg = (short)0;
                    }
                    else if (this.shared_data.effect_req_cnt <= app.tefe_lock_cnt && ((int)app.move_chr_cnt == 0 || (int)app.move_aft_eve != -1 && (int)app.move_chr_cnt == 1 || app.mov_next_chk))
                    {
                        if (app.mov_next_chk)
                        {
                            app.mov_next_flg = true;
                            app.mov_next_chk = false;
                        }
                        this.next_msg_set(app, 0);
                    }
                    this.cptDraw_clr(app, bup_not_clr);
                }
                else if ((int)app.scr_msg_wait == 4)
                {
                    // Wait 4 applies the page codes without a key press, clears the page, and
                    // moves to wait 3. old_scr_msg_wait 1 stops the next line break or end code
                    // from adding another key wait.
                    this.scr_msg_code_set(app);
                    this.cptDraw_clr(app, app.bup_not_clr);
                    app.old_scr_msg_wait = 1;
                    this.scr_msg_clr(app);
                    app.scr_msg_wait = (short)3;
                    this.mes_chr_make_chk(app);
                }
                else
                {
                    // Default branch (wait 0 or 1): advance input is checked only when no byte was
                    // consumed in this call and no effect is running or pending.
                    if (processed == 0 && ((int)app.efe_draw_flg == 0 || ((int)app.efe_draw_flg & 128) != 0) && (this.shared_data.effect_req_cnt <= app.tefe_lock_cnt || (int)app.gamPha == KEY_DIR_MAX))
                    {
                        // The page advances in three cases. First, the select key is held on a
                        // page with text and no pending move. Second, a requested move has
                        // finished. Third, a page with no text has an effect with bit 128 set and
                        // efe_draw_key_wait at 0.
                        if ((int)app.msg_null_flg == 0 && !app.mov_next_flg && ((long)app.joyCnt & (long)_KEY_DIR_SELECT) != 0L || app.mov_next_flg && ((int)app.move_chr_cnt == 0 || (int)app.move_aft_eve != -1 && (int)app.move_chr_cnt == 1) || (int)app.msg_null_flg == 1 && ((int)app.efe_draw_flg & 128) != 0 && (int)app.efe_draw_key_wait == 0)
                        {
                            if (((int)app.efe_draw_flg & 128) != 0 && (int)app.efe_draw_key_wait == 0)
                                app.scr_msg_put_cnt = app.scr_msg_cnt_max;
                            app.mov_next_flg = false;
                            // If the text is still being revealed, the first press shows it all
                            // and sets a short input delay. A press on fully shown text stops the
                            // sound and loads the next message.
                            if ((int)app.scr_msg_draw_chk <= 0)
                            {
                                if ((int)app.scr_msg_put_cnt < (int)app.scr_msg_cnt_max)
                                {
                                    app.scr_msg_put_cnt = app.scr_msg_cnt_max;
                                    app.joy_wait = 3L;
                                }
                                else
                                {
                                    this.snd_stop(app, 1);
                                    this.next_msg_set(app, 1);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the reveal counter grows by scr_msg_cnt_add per call once
                            // not_flip_cnt is 0. It is capped at scr_msg_cnt_max, or jumps there
                            // when sys_save[6] is 2.
                            if ((int)app.not_flip_cnt == 0)
                                app.scr_msg_put_cnt += app.scr_msg_cnt_add;
                            if ((int)app.scr_msg_put_cnt >= (int)app.scr_msg_cnt_max || (int)app.sys_save[6] == 2)
                                app.scr_msg_put_cnt = app.scr_msg_cnt_max;
                        }
                    }
                    else
                    {
                        if ((int)app.not_flip_cnt == 0)
                            app.scr_msg_put_cnt += app.scr_msg_cnt_add;
                        if ((int)app.scr_msg_put_cnt >= (int)app.scr_msg_cnt_max || (int)app.sys_save[6] == 2)
                            app.scr_msg_put_cnt = app.scr_msg_cnt_max;
                        // While a requested move is pending, the running effect is also advanced
                        // here.
                        if (app.mov_next_flg && (int)app.efe_draw_flg != 0)
                        {
                            if (((int)app.efe_draw_flg & 128) == 0)
                                this.disp_efe_ctrl(app);
                            else
                                app.efe_draw_flg = (short)0;
                        }
                    }
                }
            }
            result = 1;
        }
        else
        {
            // The bytecode loop runs until an opcode sets stop or starts a message (scr_msg_idx no
            // longer -1). The next call then enters the message path. Each opcode is one position,
            // followed by operands two positions apart.
            var stop = 0;
            app.uin_sindo = (short)0;
            do
            {
                // scr_idx is moved past the opcode before any operand is read, so operands start
                // at scr_idx.
                int pos = (int)app.scr_idx;
                app.scr_idx = (short)(pos + 1);
                var code = this.get_scr_code(app, pos, 0);
                int arg0, arg1, arg2, arg3, arg4;
                int tblAdr, varAdr;
                switch (code)
                {
                    // Opcode 0 ends the run. If a flag or variable write set chrMakChk and
                    // scr_hensu[1] is nonzero, the action check with table 0 runs first, and
                    // char_make_ctrl runs when it succeeds.
                    case 0:
                        if (app.chrMakChk && (int)app.scr_hensu[1] != 0)
                        {
                            if (this.scr_action_chk(app, (int)app.scr_hensu[1], gameSystem.tbl_make_base[0], gameSystem.tbl_make_makFlg[0]) >= 0)
                                this.char_make_ctrl(app);
                            app.chrMakChk = false;
                        }
                        stop = 1;
                        break;
                    case 1:
                        // Opcode 1 jumps to the address in its operand.
                        app.scr_idx = (short)this.get_scr_code(app, (int)app.scr_idx, 2);
                        break;
                    case 2:
                        // Opcode 2 opens the message at a fixed position, with a short input
                        // delay. Setting scr_msg_idx ends this loop.
                        app.joy_wait = 3L;
                        app.scr_msg_idx = (short)this.get_scr_code(app, (int)app.scr_idx, 2);
                        app.scr_idx += (short)2;
                        this.scr_msg_clr(app);
                        break;
                    case 3:
                        // Opcode 3 writes its value to the work address, with 0 written as 1. A
                        // negative address skips the write.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        if (arg0 == 0)
                            arg0 = 1;
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 2);
                        if (arg1 >= 0)
                            this.set_scr_work(app, arg1, arg0);
                        app.scr_idx += (short)4;
                        break;
                    case 4:
                        // Opcode 4 jumps through a table: it reads the variable at varAdr and
                        // jumps to the entry stored two positions per index. Example: value 3 with
                        // the table at 100 reads the target at 106.
                        tblAdr = this.get_scr_code(app, (int)app.scr_idx, 2);
                        varAdr = this.get_scr_code(app, (int)app.scr_idx + 2, 2);
                        arg0 = this.get_scr_code(app, varAdr, 1);
                        tblAdr += arg0 * 2;
                        app.scr_idx = (short)this.get_scr_code(app, tblAdr, 2);
                        break;
                    case 6:
                    case 7:
                    case 8:
                        // Opcodes 6 to 8 run scr_action_chk with table code-6. On a hit, the
                        // position after the result is read: 6 runs char_make_ctrl, 7 sets
                        // scr_hensu[3] and can stop, and 8 opens a message.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                        app.scr_idx += (short)2;
                        arg1 = gameSystem.tbl_make_base[code - 6];
                        arg2 = this.scr_action_chk(app, arg0, arg1, gameSystem.tbl_make_makFlg[code - 6]);
                        if (arg2 >= 0)
                        {
                            ++arg2;
                            switch (code)
                            {
                                case 6:
                                    this.char_make_ctrl(app);
                                    break;
                                case 7:
                                    app.scr_hensu[3] = (short)this.get_byte_code(app, arg2);
                                    // If the player character has no gchr_flg set and the new
                                    // state is 4 or KEY_DIR_10, char_make_ctrl runs and the script
                                    // stops.
                                    if ((int)app.gchr_flg[app.plyIdx] == 0 && ((int)app.scr_hensu[3] == 4 || (int)app.scr_hensu[3] == KEY_DIR_10))
                                    {
                                        this.char_make_ctrl(app);
                                        stop = 1;
                                    }
                                    break;
                                case 8:
                                    app.scr_msg_idx = (short)this.get_scr_code(app, arg2, 2);
                                    break;
                            }
                        }
                        break;
                    case 9:
                        // Opcodes 9 to 14 compare two values. When the tested relation holds they
                        // skip 6 positions; otherwise they jump to the third operand. So 9 jumps
                        // on equal, 10 on not equal, 11 on less, 12 on greater, 13 on less or
                        // equal, and 14 on greater or equal.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.scr_idx = arg0 != arg1 ? (short)((int)app.scr_idx + 6) : (short)this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        break;
                    case 10:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.scr_idx = arg0 == arg1 ? (short)((int)app.scr_idx + 6) : (short)this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        break;
                    case 11:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.scr_idx = arg0 >= arg1 ? (short)((int)app.scr_idx + 6) : (short)this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        break;
                    case 12:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.scr_idx = arg0 <= arg1 ? (short)((int)app.scr_idx + 6) : (short)this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        break;
                    case 13:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.scr_idx = arg0 > arg1 ? (short)((int)app.scr_idx + 6) : (short)this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        break;
                    case 14:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.scr_idx = arg0 < arg1 ? (short)((int)app.scr_idx + 6) : (short)this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        break;
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        // Opcodes 15 to 19 read the first operand once as a value and once as an
                        // address, then write the result back to that address. Division and
                        // remainder by 0 give 0. Example: 7 / 2 gives 3, and 7 % 0 gives 0.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg2 = this.get_scr_code(app, (int)app.scr_idx, 2);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        switch (code)
                        {
                            case 15:
                                arg0 += arg1;
                                break;
                            case 16:
                                arg0 -= arg1;
                                break;
                            case 17:
                                arg0 *= arg1;
                                break;
                            case 18:
                                arg0 = arg1 != 0 ? arg0 / arg1 : 0;
                                break;
                            case 19:
                                arg0 = arg1 != 0 ? arg0 % arg1 : 0;
                                break;
                        }
                        this.set_scr_work(app, arg2, arg0);
                        app.scr_idx += (short)4;
                        break;
                    case 21:
                    case 32:
                        // Opcodes 21 and 32 store the second operand at the address in the first.
                        // The second operand is read with width 1 only when the opcode equals
                        // KEY_DIR_9.
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, code == KEY_DIR_9 ? 1 : 2);
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                        this.set_scr_work(app, arg0, arg1);
                        app.scr_idx += (short)4;
                        break;
                    case 22:
                    case 37:
                        // Opcodes 22 and 37 open a message by number through chk_scr_msg. A value
                        // above 65535 left in scr_work32 by opcode 38 replaces the second operand
                        // and is used only once. A result of -1 opens nothing and the loop goes
                        // on.
                        app.joy_wait = 3L;
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, code == KEY_DIR_10 ? 2 : 1);
                        if (app.scr_work32 != 0)
                        {
                            arg1 = app.scr_work32;
                            app.scr_work32 = 0;
                        }
                        else
                            arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.scr_msg_idx = this.chk_scr_msg(app, arg0, arg1);
                        if ((int)app.scr_msg_idx != -1)
                            this.scr_msg_clr(app);
                        app.scr_idx += (short)4;
                        break;
                    case 23:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        // Opcode 23 sets scr_flg[arg0] to arg1. A nonzero value for a flag from
                        // 230 to 399 is written only when flg_eve_sys_set_chk allows index
                        // arg0-230.
                        if (arg1 == 0 || arg0 < 230 || arg0 >= 400 || this.flg_eve_sys_set_chk(app, arg0 - 230))
                            app.scr_flg[arg0] = (sbyte)arg1;
                        // Flag 1 also turns the event character one step, wrapping from -1 to 3.
                        // Two other flags copy the player's facing into slots KEY_DIR_27 or
                        // KEY_DIR_28. Flag KEY_DIR_25 set to 2 while kakoi_hit_chk is positive
                        // resets the airship offsets.
                        if (arg0 == 1)
                        {
                            --app.gchr_muki[(int)app.eve_chr_num];
                            if ((int)app.gchr_muki[(int)app.eve_chr_num] < 0)
                                app.gchr_muki[(int)app.eve_chr_num] = (sbyte)3;
                        }
                        else if (arg0 == KEY_SENSOR_INIT && arg1 == 1 && (int)app.scr_flg[KEY_DIR_25] == 1)
                            app.scr_flg[KEY_DIR_27] = app.gchr_muki[(int)app.plyIdx];
                        else if (arg0 == 58 && arg1 == 1 && (int)app.scr_flg[KEY_DIR_25] == 2)
                            app.scr_flg[KEY_DIR_28] = app.gchr_muki[(int)app.plyIdx];
                        else if (arg0 == KEY_DIR_25 && arg1 == 2 && this.kakoi_hit_chk(app, 2) > 0)
                        {
                            app.air_ship_ofy = (sbyte)0;
                            app.air_ship_addy = (sbyte)KEY_DIR_0;
                        }
                        app.scr_idx += (short)4;
                        // Any flag write except flag KEY_DIR_24 sets chrMakChk, which opcode 0
                        // checks.
                        if (arg0 != KEY_DIR_24)
                            app.chrMakChk = true;
                        break;
                    case 24:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        // Opcode 24 sets a variable. Numbers 2996 to 2999 are not stored: they
                        // stash or send an analytics value, or a trophy number and value, and arg0
                        // -1 then skips the store.
                        if (arg0 == 2998)
                        {
                            code_analytics_value = arg1;
                            arg0 = -1;
                        }
                        else if (arg0 == 2999)
                        {
                            // A stashed analytics value of 0 is sent as 1, and the stash is reset
                            // after sending.
                            if (code_analytics_value == 0)
                                code_analytics_value = 1;
                            this.analytics_send_idx(app, arg1, (long)code_analytics_value);
                            code_analytics_value = 0;
                            arg0 = -1;
                        }
                        else if (arg0 == 2996)
                        {
                            this.code_trophy_num = arg1;
                            arg0 = -1;
                        }
                        else if (arg0 == 2997)
                        {
                            this.scr_trophy_set(app, this.code_trophy_num, arg1);
                            arg0 = -1;
                        }
                        else if (arg0 == KEY_DIR_0)
                        {
                            // For variable KEY_DIR_0, value 3 becomes a random number from 0 to
                            // scr_hensu[298], and 14 becomes 30000 plus makParDat[0]. 2 is kept,
                            // and any other value becomes 0.
                            if (arg1 == 3)
                                arg1 = (int)this.srnd(app) % ((int)app.scr_hensu[298] + 1);
                            else if (arg1 == 14)
                                arg1 = 30000 + (int)app.makParDat[0];
                            else if (arg1 != 2)
                                arg1 = 0;
                        }
                        if (arg0 >= 0)
                            app.scr_hensu[arg0] = (short)arg1;
                        // Writing 278 starts an event message check: 0 with message number 9999, 1
                        // with eve_msg_go_chk, or 2 with the stored number.
                        if (arg0 == 278)
                        {
                            if (arg1 == 0)
                            {
                                var msgNo = (short)9999;
                                app.scr_hensu[275] = msgNo;
                                this.eve_msg_go_chk_sub(app, msgNo);
                                if ((int)msgNo == 9999)
                                {
                                    // The map event flag 230 + map_msg_eve is set only when it is
                                    // below 2000 and flg_eve_sys_set_chk allows it.
                                    var index = 230 + (int)app.map_msg_eve;
                                    if (index < 2000 && this.flg_eve_sys_set_chk(app, index - 230))
                                        app.scr_flg[index] = (sbyte)1;
                                }
                            }
                            else if (arg1 == 1)
                                this.eve_msg_go_chk(app);
                            else if (arg1 == 2)
                                this.eve_msg_go_chk_sub(app, app.scr_hensu[275]);
                        }
                        else if (arg0 == 275 && arg1 == 9998)
                            app.scr_hensu[275] = this.chk_event(app, 0, (int)app.scr_hensu[1090]);
                        else if (arg0 == 301)
                            this.shop_menu_make(app, app.scr_hensu[301], (int)app.makParDat[0]);
                        app.scr_idx += (short)4;
                        app.chrMakChk = true;
                        break;
                    case 25:
                        // Opcode 25 jumps when scr_flg[arg0] equals arg1, and skips 6 positions
                        // otherwise.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        arg2 = this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        if ((int)app.scr_flg[arg0] == arg1)
                        {
                            app.scr_idx = (short)arg2;
                            break;
                        }
                        app.scr_idx += (short)6;
                        break;
                    case 26:
                        // Opcode 26 jumps when chk_hensu reports a match for its three values, and
                        // skips 8 positions otherwise.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        arg2 = this.get_scr_code(app, (int)app.scr_idx + 4, 1);
                        arg3 = this.get_scr_code(app, (int)app.scr_idx + 6, 2);
                        if (this.chk_hensu(app, arg1, arg2, arg0) != 0)
                        {
                            app.scr_idx = (short)arg3;
                            break;
                        }
                        app.scr_idx += (short)8;
                        break;
                    case 27:
                    case 28:
                        // Opcodes 27 and 28 copy a flag (when the opcode equals KEY_DIR_15) or a
                        // variable into a work address.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        arg1 = code == KEY_DIR_15 ? (int)app.scr_flg[arg1] : (int)app.scr_hensu[arg1];
                        this.set_scr_work(app, arg0, arg1);
                        app.scr_idx += (short)4;
                        break;
                    case 29:
                    case 30:
                        // Opcodes 29 and 30 are calls. They push the position after the operand
                        // onto ret_idx, which holds up to 7 entries. With 7 entries already
                        // pushed, nothing is pushed and no jump happens.
                        if (app.ret_cnt < (sbyte)7)
                        {
                            app.ret_idx[(int)app.ret_cnt] = (int)app.scr_idx + 2;
                            ++app.ret_cnt;
                            app.scr_idx = (short)this.get_scr_code(app, (int)app.scr_idx, code == KEY_DIR_17 ? 2 : 1);
                        }
                        break;
                    case 31:
                        // Opcode 31 returns to the last pushed position. With an empty stack it
                        // does nothing.
                        if ((int)app.ret_cnt > 0)
                        {
                            --app.ret_cnt;
                            app.scr_idx = (short)app.ret_idx[(int)app.ret_cnt];
                        }
                        break;
                    case 33:
                        // Opcode 33 is a warp. It clears the warp characters and resets the route
                        // and zoom. It ends without reading its operand when the player's hp is 0.
                        this.worp_chr_clr(app);
                        this.GSYS.route_ctrl_init(1);
                        this.zoom_tx = this.zoom_ty = (short)-1;
                        if ((int)app.gchr_hp[app.plyIdx] == 0)
                            break;
                        this.efe_wait_set(app, 1);
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        app.worpPosX = (short)-1;
                        // Operand 99 gives worpFlg 1, and any other value gives 2. The target then
                        // depends on how many makParDat values were given.
                        app.worpFlg = arg0 != 99 ? (sbyte)2 : (sbyte)1;
                        if ((int)app.makParCnt == 1)
                        {
                            // One value: 192 to 196 set scr_hensu[6] to 3, and any other value is
                            // used as the target map.
                            switch ((int)app.makParDat[0])
                            {
                                case 192:
                                case 193:
                                case 194:
                                case 195:
                                case 196:
                                    app.scr_hensu[6] = (short)3;
                                    break;
                                default:
                                    app.worpMap = (short)app.makParDat[0];
                                    app.scr_hensu[6] = (short)6;
                                    break;
                            }
                        }
                        else if ((int)app.makParCnt > 3)
                        {
                            app.worpPosX = (short)app.makParDat[0];
                            app.worpPosY = (short)app.makParDat[1];
                            app.worpMuki = (sbyte)app.makParDat[2];
                            app.worpMap = (short)app.makParDat[3];
                            app.scr_hensu[6] = (short)6;
                        }
                        else if ((int)app.makParCnt == 3)
                        {
                            this.chara_worp(app, (short)app.makParDat[0], (short)app.makParDat[1], (sbyte)app.makParDat[2]);
                            if ((int)app.scr_tobi_flg != 0)
                                app.scr_tobi_flg = (byte)2;
                        }
                        else if ((int)app.makParCnt == 0)
                        {
                            app.worpMap = (short)(((int)app.scr_hensu[299] << 2) + (int)app.scr_hensu[300]);
                            app.scr_hensu[6] = (short)6;
                        }
                        app.scr_idx += (short)2;
                        break;
                    case 34:
                        // Opcode 34 waits on chr_mov_ctrl. While it returns false, scr_idx is
                        // moved back onto the opcode and the script stops, so the same opcode runs
                        // again on the next call.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                        if (this.chr_mov_ctrl(app, arg0))
                        {
                            app.scr_idx += (short)2;
                            break;
                        }
                        --app.scr_idx;
                        stop = 1;
                        break;
                    case 35:
                        if (app.ret_cnt < (sbyte)7)
                        {
                            // Opcode 35 is a table call: like opcode 4, but it first pushes the
                            // position after its two operands.
                            tblAdr = this.get_scr_code(app, (int)app.scr_idx, 2);
                            varAdr = this.get_scr_code(app, (int)app.scr_idx + 2, 2);
                            arg0 = this.get_scr_code(app, varAdr, 1);
                            tblAdr += arg0 * 2;
                            app.ret_idx[(int)app.ret_cnt] = (int)app.scr_idx + 4;
                            ++app.ret_cnt;
                            app.scr_idx = (short)this.get_scr_code(app, tblAdr, 2);
                        }
                        break;
                    case 36:
                        // Opcode 36 sets item_chk_cnt. Unless the item operand is 65535, it stores
                        // the result of item_chk in scr_flg[1].
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                        app.item_chk_cnt = (sbyte)this.get_scr_code(app, (int)app.scr_idx + 4, 1);
                        if (arg0 != (int)ushort.MaxValue)
                            app.scr_flg[1] = (sbyte)this.item_chk(app, arg0, arg1);
                        app.scr_idx += (short)6;
                        break;
                    case 38:
                        // Opcode 38 stores a value built from parameters. Marker 6666 packs
                        // scr_hensu[288] as 20000 + high byte*1000 + low byte; for example, 0x0305
                        // gives 23005.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        if (arg0 == 6666)
                        {
                            arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                            arg1 = 20000 + ((int)app.scr_hensu[288] >> 8 & (int)byte.MaxValue) * 1000 + ((int)app.scr_hensu[288] & (int)byte.MaxValue);
                            this.set_scr_work(app, arg0, arg1);
                            app.scr_idx += (short)2;
                        }
                        else
                        {
                            arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                            // The default value is scr_hensu[10], with 200 taken as 0.
                            arg1 = (int)app.scr_hensu[10];
                            if (arg1 == 200)
                                arg1 = 0;
                            var useParam = true;
                            // With four or more values, the fourth decides the check: 0 needs
                            // scr_flg[p2] to be 0, and any other value needs 1, 2 or 4. A failed
                            // check stores 8888.
                            if ((int)app.makParCnt >= 4)
                            {
                                if ((int)app.makParDat[3] == 0)
                                {
                                    if ((int)app.scr_flg[(int)app.makParDat[2]] != 0)
                                        useParam = false;
                                }
                                else if ((int)app.scr_flg[(int)app.makParDat[2]] != 1 && (int)app.scr_flg[(int)app.makParDat[2]] != 2 && (int)app.scr_flg[(int)app.makParDat[2]] != 4)
                                    useParam = false;
                            }
                            if (useParam)
                            {
                                // With three or more values the result is 30000 + p0*10000 +
                                // p1*100 + p2%100. Example: 1, 2 and 345 give 40245. With fewer
                                // values it is (p1 or the default)%1000 + p0*1000.
                                if ((int)app.makParCnt >= 3)
                                {
                                    arg1 = (int)app.makParDat[2] % 100;
                                    arg1 += 30000 + (int)app.makParDat[0] * 10000 + (int)app.makParDat[1] * 100;
                                }
                                else
                                {
                                    if ((int)app.makParCnt >= 2)
                                        arg1 = (int)app.makParDat[1];
                                    arg1 %= 1000;
                                    if ((int)app.makParCnt >= 1)
                                        arg1 += (int)app.makParDat[0] * 1000;
                                }
                            }
                            else
                                arg1 = 8888;
                            // A value above 65535 is not stored. It goes to scr_work32 for the
                            // next message opcode instead; for example, p0 of 4 gives at least
                            // 70000.
                            app.scr_work32 = 0;
                            if (arg1 > (int)ushort.MaxValue)
                                app.scr_work32 = arg1;
                            else
                                this.set_scr_work(app, arg0, arg1);
                            app.scr_idx += (short)2;
                        }
                        break;
                    case 39:
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                        // Opcode 39 gives the contents of a chest. chkChrHit picks a triple (kind,
                        // number, amount) in makParDat.
                        if ((int)app.chkChrHit >= 0)
                        {
                            var itemIdx = -1;
                            var kind = (int)app.makParDat[(int)app.chkChrHit * 3] & (int)byte.MaxValue;
                            var itemNo = (int)app.makParDat[(int)app.chkChrHit * 3 + 1] & (int)byte.MaxValue;
                            var amount = (int)app.makParDat[(int)app.chkChrHit * 3 + 2] & (int)byte.MaxValue;
                            // Kind 5 is gold worth number times amount; for example, 10 and 5 give
                            // 50. It is added to the total at scr_hensu 308 only if the sum stays
                            // at or below 99999999. scr_flg[2] becomes 1 when added and 2 when it
                            // would overflow.
                            if (kind == 5)
                            {
                                amount *= itemNo;
                                int gold = this.sint_get(app, app.scr_hensu, 308) + amount;
                                if (gold <= 99999999)
                                {
                                    this.sint_set(app, app.scr_hensu, 308, gold);
                                    app.scr_flg[2] = (sbyte)1;
                                }
                                else
                                    app.scr_flg[2] = (sbyte)2;
                                app.code_put_work_str[0] = !japan ? amount.ToString() + " gold." : amount.ToString() + " GOLD";
                                app.code_put_work[0] = (byte)1;
                            }
                            else
                            {
                                // Other kinds give an item, found at item_base_tbl[kind] plus the
                                // number. The icon and color are set, item_chk runs with mode 2,
                                // and the item name goes into work string 0.
                                itemIdx = this.item_base_tbl[kind] + itemNo;
                                app.item_col_idx2 = (byte)this.item_icon_ptn_get(app, itemIdx);
                                app.item_col_idx = (byte)(10 + kind);
                                this.item_chk(app, itemIdx, 2);
                                app.code_put_work_str[0] = !japan ? e_item_nam_tbl[itemIdx] : item_nam_tbl[itemIdx];
                                app.code_put_work[0] = (byte)amount;
                            }
                            // scr_hensu[318] receives the shown count: 1 for gold, or the item
                            // amount.
                            app.scr_hensu[318] = (short)app.code_put_work[0];
                            if ((int)app.scr_flg[2] != 2)
                            {
                                this.snd_req_sub(app, 11, 3);
                                int chrIdx = (int)app.eve_chr_num;
                                var itemBase = this.get_map_item_num(app, (int)app.scr_hensu[299], (int)app.scr_hensu[300]);
                                // The chest's opened bit is found from its character index
                                // relative to tboxIdx, plus the map's item base. It is set only
                                // when that bit is below KEY_DIR_20 and the chest lies within the
                                // map's item count; it is stored in the pair at scr_hensu 319 +
                                // map*2.
                                int bitIdx = chrIdx - (int)app.tboxIdx + itemBase;
                                int mapItemCnt = this.get_map_item_cnt(app, (int)app.scr_hensu[299], (int)app.scr_hensu[300]);
                                if (bitIdx < KEY_DIR_20 && mapItemCnt > 0 && chrIdx - (int)app.tboxIdx < mapItemCnt)
                                {
                                    this.sint_bit_set(app, app.scr_hensu, 319 + (int)app.scr_hensu[299] * 2, 2, bitIdx + 1, 1);
                                    this.Update_Counter(app, 1105, 1);
                                    this.tbx_open_set(app, chrIdx);
                                    this.mini_map_point_set(app, (int)app.gchr_x[chrIdx], (int)app.gchr_y[chrIdx], app.gchr_atr_size_x[chrIdx], app.gchr_atr_size_y[chrIdx], -1);
                                }
                            }
                            app.scr_tbox_msg_flg = (sbyte)1;
                            // The work address receives the item index, or -1 for gold.
                            this.set_scr_work(app, arg0, itemIdx);
                        }
                        app.scr_idx += (short)2;
                        break;
                    case 40:
                        // Opcode 40 reads a table entry chosen by a variable, as in opcode 4, and
                        // stores it in a work address instead of jumping.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 2);
                        tblAdr = this.get_scr_code(app, (int)app.scr_idx + 2, 2);
                        varAdr = this.get_scr_code(app, (int)app.scr_idx + 4, 2);
                        arg1 = this.get_scr_code(app, varAdr, 1);
                        tblAdr += arg1 * 2;
                        arg1 = this.get_scr_code(app, tblAdr, 2);
                        this.set_scr_work(app, arg0, arg1);
                        app.scr_idx += (short)6;
                        break;
                    case 41:
                        // Opcode 41 copies makParDat[arg1] to a work address, only when at least
                        // arg1+1 values were given.
                        arg1 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        if ((int)app.makParCnt > arg1)
                        {
                            arg0 = this.get_scr_code(app, (int)app.scr_idx + 2, 2);
                            this.set_scr_work(app, arg0, (int)app.makParDat[arg1]);
                        }
                        app.scr_idx += (short)4;
                        break;
                    case 42:
                        // Opcode 42 starts an effect on its first visit and then repeats itself
                        // each call until disp_efe_ctrl returns true. It then skips its five
                        // operands and clears efe_draw_flg.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        if ((int)app.efe_draw_flg == 0)
                        {
                            arg1 = this.get_scr_code(app, (int)app.scr_idx + 2, 1);
                            arg2 = this.get_scr_code(app, (int)app.scr_idx + 4, 1);
                            arg3 = this.get_scr_code(app, (int)app.scr_idx + 6, 1);
                            arg4 = this.get_scr_code(app, (int)app.scr_idx + 8, 1);
                            this.efe_set(app, arg0, arg1, arg2, arg3, arg4);
                            --app.scr_idx;
                            stop = 1;
                        }
                        else if (this.disp_efe_ctrl(app))
                        {
                            app.scr_idx += (short)10;
                            app.efe_draw_flg = (short)0;
                        }
                        else
                        {
                            --app.scr_idx;
                            stop = 1;
                        }
                        break;
                    case 43:
                        // Opcode 43 stops sound for 9999 and otherwise requests that music number.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        if (arg0 == 9999)
                            this.snd_stop(app, 0);
                        else
                            this.bgm_req(app, arg0);
                        app.scr_idx += (short)2;
                        break;
                    case 44:
                        // Opcodes 44 and 255 only skip one operand. Opcodes with no case move on
                        // right after the opcode.
                        app.scr_idx += (short)2;
                        break;
                    case 45:
                        // Opcode 45 plays a sound, taking it from the low byte of makParDat[0]
                        // when the operand is 5555. Only numbers below KEY_DIR_28 are played.
                        arg0 = this.get_scr_code(app, (int)app.scr_idx, 1);
                        if (arg0 == 5555)
                            arg0 = (int)app.makParDat[0] & (int)byte.MaxValue;
                        if (arg0 < KEY_DIR_28)
                            this.snd_req_sub(app, arg0, 1);
                        app.scr_idx += (short)2;
                        break;
                    case 255:
                        app.scr_idx += (short)2;
                        break;
                }
            }
            while ((int)app.scr_msg_idx == (short)-1 && stop == 0);
            // scr_flg[KEY_DIR_23] is cleared after every bytecode run.
            app.scr_flg[KEY_DIR_23] = 0;
        }
        return result;
    }
}
