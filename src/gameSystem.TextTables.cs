public partial class gameSystem
{
	// First-run notice (phase 79): entry 0 is the heading, 1 stays blank under it, lines from 10 on are red.
	private static string[] shokai_msg_str = {
		"はじめに", "",
		"このたびはダウンロードいただき、", "誠にありがとうございます。", "",
		"初回起動時に、ゲームに必要なデータを", "ダウンロードします。",
		"通信状況のよい環境でお楽しみください。", "", "",
		"※ダウンロードには時間がかかる場合があります。", "※通信料金はお客様のご負担となります。"
	};
	/// <summary>
	/// English text of the first-run notice. It has the same twelve entries as shokai_msg_str, so
	/// each index means the same line: 0 is the heading, 1, 4, 8 and 9 are empty spacers, and 10
	/// and 11 are the two asterisk notes. If a line is added to or removed from one table but not
	/// the other, the red lines fall on different text in the two languages.
	/// </summary>
	private static string[] e_shokai_msg_str = {
		"Welcome", "",
		"Thank you for downloading", "this application.", "",
		"On the first start, the data the game needs", "will be downloaded.",
		"Please use a good connection.", "", "",
		"* The download may take some time.", "* Any data charges are your own."
	};

	// Analytics consent (phase 111): up to 5 message rows above the privacy link; answer 0 turns sending off.
	private static string[] analytics_qes_msg_str = {
		"ゲームの品質向上のため、利用状況の情報を", "匿名で送信してもよろしいですか？",
		"この設定はオプションでいつでも変更できます。", "", "詳しくは下記のプライバシーポリシーをご覧ください。"
	};
	/// <summary>
	/// English consent text, five entries in the same layout as the Japanese table: the question at
	/// 0 and 1, the note about Options at 2, an empty spacer at 3 and the pointer to the policy at
	/// 4. Any further line would go past the five rows drawn above the link.
	/// </summary>
	private static string[] e_analytics_qes_msg_str = {
		"To improve the game, may we send", "anonymous usage data?",
		"You can change this at any time in Options.", "", "See the privacy policy below for details."
	};
	/// <summary>
	/// Two answer labels for the consent question, where the position is the answer value. Swapping
	/// them would put the "send" label on the answer that turns sending off.
	/// </summary>
	private static string[] analytics_qes_str = { "送信しない", "送信する" };
	/// <summary>
	/// English answer labels in the same order, so answer 0 reads "Do not send" in both languages.
	/// </summary>
	private static string[] e_analytics_qes_str = { "Do not send", "Send" };

	// Download screens (phase 61): choices in selection order, the last one cancels.
	private static string[] res_del_str = { "本体のデータを削除", "外部ストレージのデータを削除", "キャンセル" };
	/// <summary>
	/// English delete choices, aligned with res_del_str: 0 is device data, 1 is external data and 2
	/// cancels.
	/// </summary>
	private static string[] e_res_del_str = { "Delete device data", "Delete external data", "Cancel" };
	/// <summary>
	/// The save-location choices list external storage first and the device second, the reverse of
	/// res_del_str. So index 0 means external storage here but device data on the delete screen,
	/// and one index cannot be shared between the two lists.
	/// </summary>
	private static string[] res_down_str = { "外部ストレージに保存", "本体に保存", "キャンセル" };
	/// <summary>
	/// English save-location choices in the same order: 0 is external storage, 1 is the device and
	/// 2 cancels.
	/// </summary>
	private static string[] e_res_down_str = { "Save to external storage", "Save to device", "Cancel" };
	/// <summary>
	/// Only two choices here, so cancel is index 1 rather than 2 as on the other two download
	/// screens.
	/// </summary>
	private static string[] res_redown_str = { "再ダウンロード", "キャンセル" };
	/// <summary>
	/// English re-download choices, where index 1 cancels just as in res_redown_str.
	/// </summary>
	private static string[] e_res_redown_str = { "Download again", "Cancel" };

	// Title list: new game, quick-save resume, continue, options, help, shop.
	private static string[] title_str_tbl = { "はじめから", "中断から再開", "つづきから", "オプション", "ヘルプ", "オンラインショップ" };
	/// <summary>
	/// English title entries, six in the same order. Index 1 is the quick-save resume and index 2
	/// the regular continue, so these two must be swapped in both tables or in neither.
	/// </summary>
	private static string[] e_title_str_tbl = { "New Game", "Resume", "Continue", "Options", "Help", "Online Shop" };

	// Field menu entries by menu number (menu_ctrl's menfunc order); "%WARP" is drawn as Teleport or Exit.
	private static string[] menu_str_tbl = { "装備", "ステータス", "アイテム", "スキル", "作戦", "システム", "セーブ", "ロード", "%WARP", "終了" };
	/// <summary>
	/// English field menu, ten entries aligned by menu number. The "%WARP" token at index 8 is kept
	/// untranslated in both tables because it is a marker, not display text, so it must keep
	/// exactly that spelling.
	/// </summary>
	private static string[] e_menu_str_tbl = { "Equip", "Status", "Items", "Skills", "Strategy", "System", "Save", "Load", "%WARP", "Quit" };

	// Question lines and answers of sel_window_draw, by row. "%P" lists the party; yes/no rows put "yes" second.
	private static string[][] menu_sel_str_tbl = {
		new string[]{ "誰の装備を変更しますか？" },
		new string[]{ "誰のステータスを見ますか？" },
		new string[]{ "どのアイテムを見ますか？" },
		new string[]{ "誰のスキルを使いますか？" },
		new string[]{ "タイトル画面に戻りますか？" },
		new string[]{ "回復スキルで全員のＨＰを回復しますか？" },
		new string[]{ "セーブしますか？" },
		new string[]{ "ロードしますか？" },
		new string[]{ "テレポーナを使いますか？" },
		new string[]{ "並び順を変更しますか？" },
		new string[]{ "誰に使いますか？" },
		new string[]{ "使用しますか？" },
		new string[]{ "このアイテムを使用しますか？" },
		new string[]{ "最強装備にしますか？" },
		new string[]{ "全員を最強装備にしますか？" },
		new string[]{ "ダンジョンから脱出しますか？" },
		new string[]{ "{0}へ移動しますか？", "" },
		new string[]{ "誰と入れ替えますか？" },
		new string[]{ "購入しますか？", "" },
		new string[]{ "売却しますか？", "" },
		new string[]{ "コインと交換しますか？", "" },
		new string[]{ "何をしますか？" },
		new string[]{ "何をしますか？" },
		new string[]{ "何をしますか？" }
	};
	/// <summary>
	/// English question lines, 24 rows aligned with menu_sel_str_tbl and with both answer tables,
	/// so question row n always pairs with answer row n. Rows 16, 18, 19 and 20 have an empty
	/// second line. Row 16 holds the composite-format placeholder {0} for the destination name.
	/// Both languages keep these row lengths and the placeholder.
	/// </summary>
	private static string[][] e_menu_sel_str_tbl = {
		new string[]{ "Change whose equipment?" },
		new string[]{ "View whose status?" },
		new string[]{ "View which items?" },
		new string[]{ "Use whose skills?" },
		new string[]{ "Return to the title screen?" },
		new string[]{ "Restore the party's HP with skills?" },
		new string[]{ "Save?" },
		new string[]{ "Load?" },
		new string[]{ "Use Teleport?" },
		new string[]{ "Change the order?" },
		new string[]{ "Use on whom?" },
		new string[]{ "Use it?" },
		new string[]{ "Use this item?" },
		new string[]{ "Equip the strongest gear?" },
		new string[]{ "Equip the strongest gear on everyone?" },
		new string[]{ "Escape from the dungeon?" },
		new string[]{ "Go to {0}?", "" },
		new string[]{ "Swap with whom?" },
		new string[]{ "Buy?", "" },
		new string[]{ "Sell?", "" },
		new string[]{ "Exchange for coins?", "" },
		new string[]{ "What will you do?" },
		new string[]{ "What will you do?" },
		new string[]{ "What will you do?" }
	};
	/// <summary>
	/// Answer lists for each question row, 24 rows aligned with menu_sel_str_tbl, where the answer
	/// index is the choice. For example, on row 6 ("Save?") index 0 is no and index 1 is yes. Row 2
	/// lists the four item groups. Row 17, the swap partner question, offers only a single "やめる"
	/// entry instead of "%P". Rows 21 to 23 share the same question text, so only their answer
	/// lists tell them apart.
	/// </summary>
	private static string[][] menu_sel_ans_str_tbl = {
		new string[]{ "%P" },
		new string[]{ "%P" },
		new string[]{ "道具", "武器", "防具", "アクセサリ" },
		new string[]{ "%P" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "%P" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "やめる" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "いいえ", "は　い" },
		new string[]{ "並び替え", "作戦", "クエスト", "ショップ" },
		new string[]{ "オプション", "ヘルプ", "レコード", "タイトルへ" },
		new string[]{ "作戦", "クエスト", "ショップ" }
	};
	/// <summary>
	/// English answers, with the same 24 rows and row lengths as menu_sel_ans_str_tbl, and the "%P"
	/// rows keep the bare token. Row 23 is row 21 without its first entry, so its indices shift by
	/// one. For example, Quests is index 2 in row 21 but index 1 in row 23, and Shop is 3 versus 2.
	/// </summary>
	private static string[][] e_menu_sel_ans_str_tbl = {
		new string[]{ "%P" },
		new string[]{ "%P" },
		new string[]{ "Items", "Weapons", "Armor", "Accessories" },
		new string[]{ "%P" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "%P" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "Cancel" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "No", "Yes" },
		new string[]{ "Order", "Tactics", "Quests", "Shop" },
		new string[]{ "Options", "Help", "Record", "Title" },
		new string[]{ "Tactics", "Quests", "Shop" }
	};

	// Item groups of the item menu (item_grp_str_tbl is in gameSystem.ItemEquipTables.cs).
	private static string[] e_item_grp_str_tbl = { "Items", "Weapons", "Armor", "Accessories" };

	// Battle commands in selBtl order.
	private static string[] btl_str_tbl = { "逃走", "防御", "アイテム", "通常攻撃", "エナジスキル", "スペシャル", "オート" };
	/// <summary>
	/// English battle commands, seven entries in the same selBtl order: 0 Flee, 1 Defend, 2 Item, 3
	/// Attack, 4 Energi, 5 Special, 6 Auto. A command index therefore picks the matching label in
	/// either table.
	/// </summary>
	private static string[] e_btl_str_tbl = { "Flee", "Defend", "Item", "Attack", "Energi", "Special", "Auto" };

	// Game-over choices: revive for 100 points, retry the battle, return to town.
	private static string[] retry_str = { "１００ＡＧ２Ｐで復活", "戦闘をやり直す", "街に戻る" };
	/// <summary>
	/// English game-over choices in the same order: index 0 is the paid revive, 1 retries the
	/// battle and 2 returns to town. The 100-point cost appears only inside the label text, so
	/// changing the shown price means editing both index-0 strings.
	/// </summary>
	private static string[] e_retry_str = { "Revive (100 AG2P)", "Retry the battle", "Return to town" };

	// Records screen rows, in the order of its counters (scr_hensu 1097, 1099, 1101, 1103, 1010, 1012, 1009, 1005, 1105).
	private static string[] rireki_str_tbl = { "歩いた歩数", "戦闘回数", "スキル使用回数", "最大ダメージ", "最大被ダメージ", "最大コンボ数", "最大オーバーキル", "使ったお金", "開けた宝箱" };
	/// <summary>
	/// English record labels, nine entries like rireki_str_tbl, so index n labels the nth counter
	/// in the listed order. For example, index 3 (Max damage) goes with scr_hensu 1103 and index 8
	/// (Chests opened) with 1105.
	/// </summary>
	private static string[] e_rireki_str_tbl = { "Steps", "Battles", "Skills used", "Max damage", "Max damage taken", "Max combo", "Max overkill", "Gold spent", "Chests opened" };

	// Help topics: three lines per help_head entry.
	private static string[] help_head_setumei = {
		"移動やメニューなど、", "基本的な操作の説明です。", "",
		"キャラクターのステータスと", "パラメータの説明です。", "",
		"エナジスキルとジョブエナジの説明です。", "", "",
		"ブーストスロットの使い方の説明です。", "", "",
		"戦闘画面の見方とコマンドの説明です。", "", "",
		"キャラクターの状態と", "特殊なモンスターの説明です。", "",
		"戦闘結果とランクの説明です。", "", "",
		"その他の説明です。", "", ""
	};
	/// <summary>
	/// English help summaries, 24 entries for eight topics, so topic t uses entries 3t to 3t+2. For
	/// example, topic 4, the battle screen, uses entries 12 to 14. Short summaries are padded with
	/// empty strings so every topic has exactly three lines, which the 3t stride depends on.
	/// </summary>
	private static string[] e_help_head_setumei = {
		"Basic controls such as", "moving and using menus.", "",
		"Character status", "and parameters.", "",
		"Energi skills and job energi.", "", "",
		"How to use boost slots.", "", "",
		"The battle screen and its commands.", "", "",
		"Character conditions", "and special monsters.", "",
		"Battle results and ranks.", "", "",
		"Other information.", "", ""
	};

	// Job energi: five jobs, three description lines each.
	private static string[] job_str_tbl = { "ファイター", "ヒーラー", "メイジ", "ナイト", "ヒーロー" };
	/// <summary>
	/// English job names, five entries in the order of job_str_tbl. The description of job n starts
	/// at index 3n of the description tables.
	/// </summary>
	private static string[] e_job_str_tbl = { "Fighter", "Healer", "Energist", "Knight", "Hero" };
	/// <summary>
	/// Three lines per job, 15 entries for the five jobs in job_str_tbl order: the skill field,
	/// then the stat gained per energi rank, then a blank line. For example, job 3 uses entries 9
	/// to 11, and entry 10 names VIT. The fifth job's lines describe how it is learned instead of a
	/// stat gain.
	/// </summary>
	private static string[] job_setumei_str_tbl = {
		"直接攻撃・攻撃補助系のスキルを習得します。", "エナジランク１ＵＰにつきＳＴＲ＋１", "",
		"体力回復・回復補助系のスキルを習得します。", "エナジランク１ＵＰにつきＳＰＤ＋１", "",
		"エナジ攻撃・弱体補助系のスキルを習得します。", "エナジランク１ＵＰにつきＭＮＤ＋１", "",
		"エナジ防御・回復補助系のスキルを習得します。", "エナジランク１ＵＰにつきＶＩＴ＋１", "",
		"４つのジョブを９９にすると習得する", "オールマイティなジョブです。", ""
	};
	/// <summary>
	/// English job descriptions, also 15 entries with every third line blank, so the 3n indexing
	/// from the job name tables holds in both languages.
	/// </summary>
	private static string[] e_job_setumei_str_tbl = {
		"Learns normal attack and support skills.", "STR+1 for every energi rank up.", "",
		"Learns recovery and curing skills.", "SPD+1 for every energi rank up.", "",
		"Learns energi and weakening skills.", "MND+1 for every energi rank up.", "",
		"Learns defense and recovery skills.", "VIT+1 for every energi rank up.", "",
		"Learned when the other four jobs", "reach 99; an almighty job.", ""
	};

	// Battle status names, index-aligned with stat_darw_list in gameSystem.DrawResourceTables.cs.
	private static string[] stat_draw_name = { "弱体", "毒", "麻痺", "睡眠", "呪い", "混乱", "バーサク" };
	/// <summary>
	/// English status names, seven entries in the same order, so the index shared with
	/// stat_darw_list gives the matching name in either language.
	/// </summary>
	private static string[] e_stat_draw_name = { "Weak", "Poison", "Paralysis", "Sleep", "Curse", "Confusion", "Berserk" };

	// Enemy name prefixes by battle area 4..9.
	private static string[] tag_area_name = { "Ａ：", "Ｂ：", "Ｃ：", "Ｄ：", "Ｅ：", "Ｆ：" };
	/// <summary>
	/// English area prefixes for areas 4 to 9, read at index area minus 4. For example, area 6
	/// gives index 2, "C: ". Unlike the full-width Japanese prefixes, these end with a space after
	/// the colon.
	/// </summary>
	private static string[] e_tag_area_name = { "A: ", "B: ", "C: ", "D: ", "E: ", "F: " };

	// Full-width digits for slot numbers and large number text.
	private string[] num_str_large = { "０", "１", "２", "３", "４", "５", "６", "７", "８", "９" };

	// Arena: 4 cups, 3 levels, 4 enemy groups per cup and level (the Japanese tables are in the field tables).
	private string[] e_tougijyou_cup_tbl = { "Bronze Cup", "Silver Cup", "Gold Cup", "Platinum Cup" };
	/// <summary>
	/// This table and the ones after it are instance fields, unlike the static tables above, so
	/// each gameSystem object allocates its own arrays. The three level names take indices 0 to 2.
	/// </summary>
	private string[] e_tougijyou_level_tbl = { "Novice", "Expert", "Master" };
	/// <summary>
	/// Forty-eight English group names, which is 4 cups times 3 levels times 4 groups. Adding a cup
	/// would need twelve more names and adding a level sixteen, since every cup has every level.
	/// </summary>
	private string[] e_tougijyou_emy_grp_name = {
		"Team 1", "Team 2", "Team 3", "Team 4", "Team 5", "Team 6", "Team 7", "Team 8", "Team 9", "Team 10", "Team 11", "Team 12",
		"Team 13", "Team 14", "Team 15", "Team 16", "Team 17", "Team 18", "Team 19", "Team 20", "Team 21", "Team 22", "Team 23", "Team 24",
		"Team 25", "Team 26", "Team 27", "Team 28", "Team 29", "Team 30", "Team 31", "Team 32", "Team 33", "Team 34", "Team 35", "Team 36",
		"Team 37", "Team 38", "Team 39", "Team 40", "Team 41", "Team 42", "Team 43", "Team 44", "Team 45", "Team 46", "Team 47", "Team 48"
	};
	// Quests 0..119: name, and client and place (rows of 5 or more would add three summary lines).
	private string[] quest_name_tbl = {
		"クエスト１", "クエスト２", "クエスト３", "クエスト４", "クエスト５", "クエスト６", "クエスト７", "クエスト８", "クエスト９", "クエスト１０",
		"クエスト１１", "クエスト１２", "クエスト１３", "クエスト１４", "クエスト１５", "クエスト１６", "クエスト１７", "クエスト１８", "クエスト１９", "クエスト２０",
		"クエスト２１", "クエスト２２", "クエスト２３", "クエスト２４", "クエスト２５", "クエスト２６", "クエスト２７", "クエスト２８", "クエスト２９", "クエスト３０",
		"クエスト３１", "クエスト３２", "クエスト３３", "クエスト３４", "クエスト３５", "クエスト３６", "クエスト３７", "クエスト３８", "クエスト３９", "クエスト４０",
		"クエスト４１", "クエスト４２", "クエスト４３", "クエスト４４", "クエスト４５", "クエスト４６", "クエスト４７", "クエスト４８", "クエスト４９", "クエスト５０",
		"クエスト５１", "クエスト５２", "クエスト５３", "クエスト５４", "クエスト５５", "クエスト５６", "クエスト５７", "クエスト５８", "クエスト５９", "クエスト６０",
		"クエスト６１", "クエスト６２", "クエスト６３", "クエスト６４", "クエスト６５", "クエスト６６", "クエスト６７", "クエスト６８", "クエスト６９", "クエスト７０",
		"クエスト７１", "クエスト７２", "クエスト７３", "クエスト７４", "クエスト７５", "クエスト７６", "クエスト７７", "クエスト７８", "クエスト７９", "クエスト８０",
		"クエスト８１", "クエスト８２", "クエスト８３", "クエスト８４", "クエスト８５", "クエスト８６", "クエスト８７", "クエスト８８", "クエスト８９", "クエスト９０",
		"クエスト９１", "クエスト９２", "クエスト９３", "クエスト９４", "クエスト９５", "クエスト９６", "クエスト９７", "クエスト９８", "クエスト９９", "クエスト１００",
		"クエスト１０１", "クエスト１０２", "クエスト１０３", "クエスト１０４", "クエスト１０５", "クエスト１０６", "クエスト１０７", "クエスト１０８", "クエスト１０９", "クエスト１１０",
		"クエスト１１１", "北の森の魔物", "クエスト１１３", "クエスト１１４", "クエスト１１５", "クエスト１１６", "クエスト１１７", "クエスト１１８", "クエスト１１９", "クエスト１２０"
	};
	/// <summary>
	/// English quest names, 120 entries in rows of ten, where index i holds "Quest i+1" unless the
	/// quest has its own title. Index 111 is the only entry with its own title, and it matches
	/// entry 111 of quest_name_tbl and of both client-and-place tables.
	/// </summary>
	private string[] e_quest_name_tbl = {
		"Quest 1", "Quest 2", "Quest 3", "Quest 4", "Quest 5", "Quest 6", "Quest 7", "Quest 8", "Quest 9", "Quest 10",
		"Quest 11", "Quest 12", "Quest 13", "Quest 14", "Quest 15", "Quest 16", "Quest 17", "Quest 18", "Quest 19", "Quest 20",
		"Quest 21", "Quest 22", "Quest 23", "Quest 24", "Quest 25", "Quest 26", "Quest 27", "Quest 28", "Quest 29", "Quest 30",
		"Quest 31", "Quest 32", "Quest 33", "Quest 34", "Quest 35", "Quest 36", "Quest 37", "Quest 38", "Quest 39", "Quest 40",
		"Quest 41", "Quest 42", "Quest 43", "Quest 44", "Quest 45", "Quest 46", "Quest 47", "Quest 48", "Quest 49", "Quest 50",
		"Quest 51", "Quest 52", "Quest 53", "Quest 54", "Quest 55", "Quest 56", "Quest 57", "Quest 58", "Quest 59", "Quest 60",
		"Quest 61", "Quest 62", "Quest 63", "Quest 64", "Quest 65", "Quest 66", "Quest 67", "Quest 68", "Quest 69", "Quest 70",
		"Quest 71", "Quest 72", "Quest 73", "Quest 74", "Quest 75", "Quest 76", "Quest 77", "Quest 78", "Quest 79", "Quest 80",
		"Quest 81", "Quest 82", "Quest 83", "Quest 84", "Quest 85", "Quest 86", "Quest 87", "Quest 88", "Quest 89", "Quest 90",
		"Quest 91", "Quest 92", "Quest 93", "Quest 94", "Quest 95", "Quest 96", "Quest 97", "Quest 98", "Quest 99", "Quest 100",
		"Quest 101", "Quest 102", "Quest 103", "Quest 104", "Quest 105", "Quest 106", "Quest 107", "Quest 108", "Quest 109", "Quest 110",
		"Quest 111", "The Monster of the North Woods", "Quest 113", "Quest 114", "Quest 115", "Quest 116", "Quest 117", "Quest 118", "Quest 119", "Quest 120"
	};
	private string[][] quest_setumei_tbl = {
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の村人", "北の森" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" },
		new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }, new string[]{ "町の人", "各地" }
	};
	/// <summary>
	/// English client and place rows, 120 in the same layout, so index 111 again holds the North
	/// Woods quest and every row keeps exactly two entries.
	/// </summary>
	private string[][] e_quest_setumei_tbl = {
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Villager of the town", "North woods" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" },
		new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }, new string[]{ "Townsperson", "Various places" }
	};
}
