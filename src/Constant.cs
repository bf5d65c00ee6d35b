/*
 * Holds the game-wide constants: server file locations, window names used with GameObject.Find,
 * resource paths, name tables, tuning numbers and enums. Windows both set and look up their names
 * through the GO_* strings, so changing one value moves both sides together. Enum lengths feed
 * random ranges elsewhere, so adding a member changes those ranges.
 */
using UnityEngine;

/// <summary>
/// ゲーム全体で使う定数。
/// </summary>
public class Constant {

	//=========================================================
	// サーバー
	//=========================================================
	// ダウンロード先のURLが書いてあるファイル（返ってくる文字列がダウンロード先）
	public const string DOWNLOAD_SERVER = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_download_server.txt";
	// ダウンロード先のサーバー確認用ファイル（ダウンロード先からの相対）
	public const string SERVER_CHECK = "server_check.txt";
	// ダウンロードするファイルの一覧「ファイル名,ハッシュ値」（ダウンロード先からの相対）
	public const string DOWNLOAD_INFO_FILE_ZIP = "download_zip_info.txt";
	// バージョン
	public const string ANDROID_VERSION_FILE = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_version.txt";
	/// <summary>
	/// Only the literal is held here, with nothing in this class that compares it.
	/// </summary>
	public const string ANDROID_GAME_VERSION = "1.0.0";
	// 冒険の待機時間（秒）
	public const string ADV_CHARGE_TIME_DATA = "http://203.0.113.10:10080/pokega/normal/data_pokega/adv_charge_time.txt";
	// 広告の出し分け「スケジュール,冒険,初回」と表示間隔
	public const string AD_CTRL = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_ad_ctrl.txt";
	/// <summary>
	/// Both view-count locations sit next to AD_CTRL; the ad setting names it lists are AD_ADMOB
	/// and AD_ADFURI below.
	/// </summary>
	public const string AD_VIEW_COUNT = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_ad_view_count.txt";
	public const string AD_ADV_VIEW_COUNT = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_ad_adv_view_count.txt";
	// シリアルコード「コード:種類:数:メッセージ」
	public const string SERIAL_CODE_FILE_ANDROID = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_serial_code.txt";

	// 外部ページ
	public const string REVIEW_URL_ANDROID = "https://play.google.com/store/apps/details?id=com.example.pokega";
	/// <summary>
	/// The help, social and mail entries are fixed strings; unlike DOWNLOAD_SERVER they do not
	/// depend on a server reply.
	/// </summary>
	public const string URL_HELP = "http://203.0.113.10:10080/pokega/normal/help.html";
	public const string URL_TWITTER = "https://twitter.com/";
	public const string URL_MAIL = "mailto:support@example.com";

	// 広告の種類（AD_CTRLに書く名前）
	public const string AD_ADMOB = "admob";
	/// <summary>
	/// These strings have to match the names written in the AD_CTRL file exactly.
	/// </summary>
	public const string AD_ADFURI = "adfuri";

	//=========================================================
	// 言語（EventData.sheetsの番号）
	//=========================================================
	public const int LOCALIZE_JA = 0;
	/// <summary>
	/// LocalizeData.localType is used as an index into data sheets, as in AdventurePartyMaker and
	/// EndingManager, so sheet order must follow these values.
	/// </summary>
	public const int LOCALIZE_EN = 1;

	//=========================================================
	// ウィンドウ名（GameObject.Findで探す名前）
	//=========================================================
	public const string GO_MAIN_SCHEDULE_WINDOW = "ScheduleWindow";
	public const string GO_SCHEDULE_DETAIL_WINDOW = "ScheduleDetailWindow";
	public const string GO_MAIN_STATUS_WINDOW = "StatusWindow";
	/// <summary>
	/// AdventureManager assigns this name in Awake; UIManager and AdventureProc find the window by
	/// it.
	/// </summary>
	public const string GO_MAIN_ADVENTURE_WINDOW = "AdventureWindow";
	/// <summary>
	/// AdventureResultWindow looks up the running adventure by this name in both Start and
	/// CloseResult.
	/// </summary>
	public const string GO_ADV_PROC_WINDOW = "AdventureProcWindow";
	public const string GO_MAIN_ALBUM_WINDOW = "AlbumWindow";
	public const string GO_ALBUM_DETAIL_WINDOW = "AlbumDetailWindow";
	public const string GO_ALBUM_ENDING_WINDOW = "AlbumEndingReplaySet";
	public const string GO_ALBUM_ITEM_WINDOW = "AlbumItemWindow";
	public const string GO_ALBUM_HISTORY_WINDOW = "AlbumHistoryWindow";
	public const string GO_MAIN_OPTION_WINDOW = "OptionWindow";
	public const string GO_MAIN_ITEM_WINDOW = "ItemWindow";
	public const string GO_MAIN_SHOP_WINDOW = "ShopWindow";
	public const string GO_MAIN_KAKINSELECT_WINDOW = "KakinSelectWindow";
	public const string GO_MAIN_KAKINSHOP_WINDOW = "KakinShopWindow";
	public const string GO_MAIN_KAKINREFORM_WINDOW = "KakinReformWindow";
	public const string GO_MAIN_KAKINCLOTHES_WINDOW = "KakinClothesWindow";
	public const string GO_MAIN_CRYSTALSHOP = "CrystalShopWindow";

	//=========================================================
	// リソースのパス
	//=========================================================
	public const string CHARA_PREFAB = "Prefabs/Chara/";
	/// <summary>
	/// The resource paths end in "/" or "_", so callers append a file name or number directly.
	/// </summary>
	public const string CHARA_GRAPHIC_FACE = "Chara/Face/face_";
	public const string CHARACTOR_BODY_PATH = "Chara/Body/";
	public const string ICON_ITEM_DIR = "Icon/Item/";
	public const string ICON_SCHEDULE_DIR = "Icon/Schedule/";
	public const string REFROM_IMG_PATH = "Background/Room/";
	public const string ALBUM_STAGE_FILE = "Album/Stage/stage_";
	public const string ALBUM_ENDING_FILE = "Album/Ending/ending_";
	/// <summary>
	/// These three album prefixes are completed with a number, like "stage_" plus a card number.
	/// </summary>
	public const string ALBUM_FILE_HISTORY_CHARA = "Album/History/chara_";

	// 部屋の改装（0は改装なし）
	public static readonly string[] REFORM_BG_IMG_NAME = new string[] {
		"room_00", "room_01", "room_02", "room_03", "room_04", "room_05",
	};

	// 衣装 [ステップ 0～15, 衣装番号 0～5]（0はいつもの服、1以降はダウンロードした画像）
	public static readonly string[,] COSTUME_IMG_NAME = new string[,] {
		{ "body00_00", "body00_01", "body00_02", "body00_03", "body00_04", "body00_05" },
		{ "body01_00", "body01_01", "body01_02", "body01_03", "body01_04", "body01_05" },
		{ "body02_00", "body02_01", "body02_02", "body02_03", "body02_04", "body02_05" },
		{ "body03_00", "body03_01", "body03_02", "body03_03", "body03_04", "body03_05" },
		{ "body04_00", "body04_01", "body04_02", "body04_03", "body04_04", "body04_05" },
		{ "body05_00", "body05_01", "body05_02", "body05_03", "body05_04", "body05_05" },
		{ "body06_00", "body06_01", "body06_02", "body06_03", "body06_04", "body06_05" },
		{ "body07_00", "body07_01", "body07_02", "body07_03", "body07_04", "body07_05" },
		{ "body08_00", "body08_01", "body08_02", "body08_03", "body08_04", "body08_05" },
		{ "body09_00", "body09_01", "body09_02", "body09_03", "body09_04", "body09_05" },
		{ "body10_00", "body10_01", "body10_02", "body10_03", "body10_04", "body10_05" },
		{ "body11_00", "body11_01", "body11_02", "body11_03", "body11_04", "body11_05" },
		{ "body12_00", "body12_01", "body12_02", "body12_03", "body12_04", "body12_05" },
		{ "body13_00", "body13_01", "body13_02", "body13_03", "body13_04", "body13_05" },
		{ "body14_00", "body14_01", "body14_02", "body14_03", "body14_04", "body14_05" },
		{ "body15_00", "body15_01", "body15_02", "body15_03", "body15_04", "body15_05" },
	};

	// ボイスのファイル名（SoundManager.ENUM_VOICEの順、downloadフォルダの中）
	public static readonly string[] CHARACTOR_VOICE_NAME = new string[] {
		"chara0cv_0.wav", "chara0cv_1.wav", "chara0cv_2.wav", "chara0cv_3.wav", "chara0cv_4.wav",
		"chara1cv_0.wav", "chara1cv_1.wav", "chara1cv_2.wav", "chara1cv_3.wav", "chara1cv_4.wav",
		"chara2cv_0.wav", "chara2cv_1.wav", "chara2cv_2.wav", "chara2cv_3.wav", "chara2cv_4.wav",
		"chara3cv_0.wav", "chara3cv_1.wav", "chara3cv_2.wav", "chara3cv_3.wav", "chara3cv_4.wav",
		"chara4cv_0.wav", "chara4cv_1.wav", "chara4cv_2.wav", "chara4cv_3.wav", "chara4cv_4.wav",
		"chara5cv_0.wav", "chara5cv_1.wav", "chara5cv_2.wav", "chara5cv_3.wav", "chara5cv_4.wav",
		"chara6cv_0.wav", "chara6cv_1.wav", "chara6cv_2.wav", "chara6cv_3.wav", "chara6cv_4.wav",
		"chara7cv_0.wav", "chara7cv_1.wav", "chara7cv_2.wav", "chara7cv_3.wav", "chara7cv_4.wav",
		"chara8cv_0.wav", "chara8cv_1.wav", "chara8cv_2.wav", "chara8cv_3.wav", "chara8cv_4.wav",
		"chara9cv_0.wav", "chara9cv_1.wav", "chara9cv_2.wav", "chara9cv_3.wav", "chara9cv_4.wav",
		"chara10cv_0.wav", "chara10cv_1.wav", "chara10cv_2.wav", "chara10cv_3.wav", "chara10cv_4.wav",
		"chara11cv_0.wav", "chara11cv_1.wav", "chara11cv_2.wav", "chara11cv_3.wav", "chara11cv_4.wav",
		"chara12cv_0.wav", "chara12cv_1.wav", "chara12cv_2.wav", "chara12cv_3.wav", "chara12cv_4.wav",
		"chara13cv_0.wav", "chara13cv_1.wav", "chara13cv_2.wav", "chara13cv_3.wav", "chara13cv_4.wav",
		"chara14cv_0.wav", "chara14cv_1.wav", "chara14cv_2.wav", "chara14cv_3.wav", "chara14cv_4.wav",
		"chara15cv_0.wav", "chara15cv_1.wav", "chara15cv_2.wav", "chara15cv_3.wav", "chara15cv_4.wav",
	};

	//=========================================================
	// 表示
	//=========================================================
	public static readonly string[] WORD_MONTH = new string[] {
		"JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC",
	};

	// 武闘会の相手（0～4は準決勝、5～9は決勝）
	public static readonly string[] OPPONENT_NAME = new string[] {
		"アンナ", "ベル", "カリン", "ドロシー", "エマ",
		"フローラ", "グレース", "ヘレン", "アイリス", "ジュリア",
	};

	// アルバムのステージページごとの年齢
	public static readonly string[] ALB_AGE_STRINGS = new string[] {
		"12歳", "14歳", "17歳", "20歳",
	};

	//=========================================================
	// ゲームの数値
	//=========================================================
	// ボタンの音を鳴らしきるまでの待ち（秒）
	public const float SOUND_WAIT = 0.2f;
	// 1ページのアイテム数
	public const int PAGE_ITEM_NUM = 10;
	// アイテムの種類数（発見フラグの数）
	public const int ITEM_ALL_COUNT = 12;
	// この疲労から顔が疲れ顔になる
	public const int DANGER_FATIGUE = 80;

	// アルバム：ステージは [段階 3, 種類 5]、エンディングは 0～23 を使う
	public const int STAGE_NUM = 3;
	/// <summary>
	/// 3 steps by 5 types gives 15 stage cards.
	/// </summary>
	public const int STAGE_TYPE = 5;
	/// <summary>
	/// ENDING_NUM is larger than the 0..23 endings in use.
	/// </summary>
	public const int ENDING_NUM = 30;
	// 最後のページ番号（0始まり）
	public const int ALB_MAX_STAGE_PAGE = 3;
	/// <summary>
	/// Pages count from 0, so 7 means eight ending pages.
	/// </summary>
	public const int ALB_MAX_ENDING_PAGE = 7;

	// 背景の時間帯（時）
	public const int TIME_YORU_START1 = 0;
	/// <summary>
	/// Each range's end equals the next range's start (5, 10, 16, 19), covering hours 0..24 with
	/// night split across midnight.
	/// </summary>
	public const int TIME_YORU_END1 = 5;
	public const int TIME_ASA_START = 5;
	public const int TIME_ASA_END = 10;
	public const int TIME_HIRU_START = 10;
	public const int TIME_HIRU_END = 16;
	public const int TIME_YUUGATA_START = 16;
	public const int TIME_YUUGATA_END = 19;
	public const int TIME_YORU_START2 = 19;
	public const int TIME_YORU_END2 = 24;

	//=========================================================
	// 冒険
	//=========================================================
	// 冒険の待機時間（秒）、サーバーから取れないとき
	public const int ADV_CHARGE_TIME = 3600;
	// リワード動画で戻す時間（時）、待機時間より長く
	public const int ADV_RESET_TIME = 24;

	// 並べるカードの数（cardPositionsが12個なので12まで）
	public const int ADV_CARDSET_COUNT = 12;
	// 山札の基本枚数。パーティーの補正を足しても12枚以内（余りはenumの先頭になる）
	public const int ADV_CARDSET_1_ENEMY_BASE = 4;
	/// <summary>
	/// The first-card bases sum to 4 + 1 + 3 + 2 = 10, leaving 2 of the 12 positions for party
	/// adjustments.
	/// </summary>
	public const int ADV_CARDSET_1_BOSS_BASE = 1;
	public const int ADV_CARDSET_1_TREASURE_BASE = 3;
	public const int ADV_CARDSET_1_NONE_BASE = 2;
	public const int ADV_CARDSET_2_1_VICTORY_BASE = 6;
	/// <summary>
	/// The battle bases sum to 6 + 4 = 10, also within ADV_CARDSET_COUNT.
	/// </summary>
	public const int ADV_CARDSET_2_1_LOSE_BASE = 4;
	public const int ADV_CARDSET_2_2_ITEM_BASE = 4;
	public const int ADV_CARDSET_2_2_MONEY_BASE = 4;
	/// <summary>
	/// The treasure bases sum to 4 + 4 + 2 = 10.
	/// </summary>
	public const int ADV_CARDSET_2_2_TRAP_BASE = 2;

	// 目的と起用の表示
	public const string ADV_OBJECTIVE_MONSTER = "モンスター退治";
	public const string ADV_OBJECTIVE_TREASURE = "お宝さがし";
	public const string ADV_RECRUIT_FIG = "戦士";
	public const string ADV_RECRUIT_MAG = "魔法使い";
	public const string ADV_RECRUIT_RNG = "狩人";
	public const string ADV_RECRUIT_BRD = "吟遊詩人";
	/// <summary>
	/// The five recruit labels follow the member order of ADV_RECRUIT.
	/// </summary>
	public const string ADV_RECRUIT_CLR = "僧侶";

	//=========================================================
	// 列挙
	//=========================================================
	// 冒険の段階
	public enum ADV_STEP {
		/// <summary>
		/// The member order matters: AdventureManager's sorting note says leftover cards take the
		/// first member.
		/// </summary>
		FIRST,
		SECOND_BATTLE,
		SECOND_BOSS,
		SECOND_TREASURE,
	}

	// 1枚目のカード
	public enum ADV_CARDSET_1_TYPE {
		/// <summary>
		/// ENEMY is first, so by the note above it receives any leftover cards.
		/// </summary>
		ENEMY,
		BOSS,
		TREASURE,
		NONE,
	}

	// 2枚目のカード（戦闘）
	public enum ADV_CARDSET_2_1_TYPE {
		/// <summary>
		/// VICTORY is first, so leftovers in the battle deck become victories.
		/// </summary>
		VICTORY,
		LOSE,
	}

	// 2枚目のカード（宝箱）
	public enum ADV_CARDSET_2_2_TYPE {
		/// <summary>
		/// ITEM is first, so leftovers in the treasure deck become items.
		/// </summary>
		ITEM,
		MONEY,
		TRAP,
	}

	// 成長段階
	public enum GROWTH_STAGE {
		/// <summary>
		/// Four stages, matching the four ALB_AGE_STRINGS pages.
		/// </summary>
		STAGE0,
		STAGE1,
		STAGE2,
		STAGE3,
	}

	// 武闘会の年齢段階（0～9）
	public enum AGE {
		/// <summary>
		/// Ten members, 0..9, the same count as OPPONENT_NAME.
		/// </summary>
		INIT,
		JH1_6,
		JH2_6,
		JH3_6,
		U1_6,
		U2_6,
		U3_6,
		U4_3,
		SR1_6,
		SR2_6,
	}

	// 冒険の目的
	public enum ADV_OBJECTIVE {
		/// <summary>
		/// Two members; AdventurePartyMaker draws objectives with Random.Range(0, 2).
		/// </summary>
		MONSTER,
		TREASURE,
	}

	// 冒険の起用
	public enum ADV_RECRUIT {
		/// <summary>
		/// Five members; AdventurePartyMaker draws recruits with Random.Range(0, 5).
		/// </summary>
		FIG,
		MAG,
		RNG,
		BRD,
		CLR,
	}

	// 課金：部屋の改装と衣装の値段（クリスタルの原石）
	public const int KAKIN_REFORM_PRICE = 30;
	/// <summary>
	/// The reform costs 30 and a costume 20 of the same currency.
	/// </summary>
	public const int KAKIN_CLOTHES_PRICE = 20;
}
