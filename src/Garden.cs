/*
 * Holds the game's shared constants and per-frame state, and runs one frame per call to Mainloop.
 * Mainloop loads resources on its first call, reads input, then looks at `scene`. It runs that
 * scene's initializer while the shared `initialize` flag is false, then runs the scene's loop.
 * After that it draws the overlay layers unless `picture_stop` is set, and it always ends with the
 * fade step. The title scene waits for a finished Black_out fade before it clears `initialize`,
 * picks the next scene and loads stage and object data once. The title drawing methods read the
 * cursor, tab and option fields and the DxLib handles created at start-up.
 */
using DxLibDLL;
using System;

namespace Gardener
{
    partial class Garden
    {
        //ウィンドウ設定とゲーム内設定
        public const int window_x = 854;			// ウィンドウ横幅
        public const int window_y = 480;			// ウィンドウ縦幅
        public const int drawsize_x = 854;		//画面描写横幅
        /// <summary>
        /// 0x100 is 256.
        /// </summary>
        private const int object_max = 0x100;
        //シーン管理
        private short scene;
        /// <summary>
        /// Mainloop switches on `scene` only. Assigning this field does not change which scene
        /// runs.
        /// </summary>
        private short next_scene;
        /// <summary>
        /// Scene ids tested in Mainloop. Only Title, Action, Menu, CharacterSelect and StageSelect
        /// have a case there. With any other value, no scene code runs, but the overlays and the
        /// fade step still do.
        /// </summary>
        private const short Title = 0x0;
        private const short Action = 0x1;
        private const short Menu = 0x2;
        private const short StageSelect = 0x3;
        private const short Gameover = 0x4;
        private const short Option = 0x5;
        private const short CharacterSelect = 0x6;
        private const short ModeSelect = 0x7;
        private const short FileSelect = 0x8;
        //キーボードキーアサイン
        private const short Key_left = 0xcb;
        private const short Key_up = 0xc8;
        private const short Key_right = 0xcd;
        private const short Key_down = 0xd0;
        private const short Key_atk = 0x2c;
        private const short Key_jump = 0x2E;
        private const short Key_dash = 0x2d;
        private const short Key_craft = 0x1E;
        private const short Key_menu = 0x1F;
        private const short Key_trash = 0x20;
        private const short Key_W = 0x11;
        //キー番号（hitkey[]・trigger[]の添え字）
        private static class byte_num
        {
            /// <summary>
            /// These are aliases of the Key_ codes, so `hitkey[byte_num.S_key]` is the same slot as
            /// `hitkey[Key_atk]` (0x2C).
            /// </summary>
            public const int ENT_key = Key_jump;     //C:ジャンプ
            public const int S_key = Key_atk;        //Z:攻撃
            public const int A_key = Key_craft;      //A:複製
            public const int f_key = Key_dash;       //X:ダッシュ
            public const int below_key = Key_down;
            public const int left_key = Key_left;
            public const int right_key = Key_right;
            //素材番号（mat.material_num[]の添え字）
            public const int magnet = 5;             //N極磁石
            public const int rainbow = 6;            //S極磁石
            public const int hammer = 7;
            public const int feather = 10;
        }
        //プレイヤーの状態番号（Act_statusと同じ並び）
        private static class stat_num
        {
            /// <summary>
            /// stand and stop both take Act_wait, so they compare equal and cannot tell the two
            /// states apart.
            /// </summary>
            public const int stand = (int)Act_status.Act_wait;
            public const int stop = (int)Act_status.Act_wait;
            public const int dash = (int)Act_status.Act_run;
            public const int jump = (int)Act_status.Act_jump;
            public const int silding = (int)Act_status.Act_slide;
            public const int back = (int)Act_status.Act_back;
            public const int swim = (int)Act_status.Act_swim;
            public const int take_on = (int)Act_status.Act_take;
            public const int toybox_on = (int)Act_status.Act_toyb;
            public const int attack = (int)Act_status.Act_atk1;
            public const int sword = (int)Act_status.Act_atk2;
            public const int normal_attack = (int)Act_status.Act_atk3;
            public const int nironiro = (int)Act_status.Act_atk4;
            public const int bullet = (int)Act_status.Act_atk5;
            //ドルチェ
            public const int cool_dash = 47;
            public const int heavy_kick = 48;
            public const int dolce_dash_ham = 50;
            public const int dolce_huge_ham = 51;
            //エルサパ
            public const int copy_on = AC.GR_REP_START;
            public const int beam_punch = AC.GR_JUMP;
            public const int punch = AC.GR_JR;
            public const int dash_attack = AC.GR_UPP;
            public const int air_attack = AC.GR_MOON;
            //複製能力
            public const int papi = (int)ObjectStat.Heart_Ability;
            public const int punyo = (int)ObjectStat.Avoid;
            public const int kero = 49;
            public const int throw_pole = 34;
        }
        //エルサパの行動番号
        private static class AC
        {
            /// <summary>
            /// MD_SLIDE takes the value of Mode_dash (2), a movement-mode constant, not an
            /// Act_status member. The other four entries map straight onto Act_status.
            /// </summary>
            public const int STANDING = (int)Act_status.Act_wait;
            public const int SQUIRREL = (int)Act_status.Act_run;
            public const int MW_BACK = (int)Act_status.Act_back;
            public const int GR_PUPPET = (int)Act_status.Act_take;
            public const int MD_SLIDE = Mode_dash;
            public const int GR_REP_START = 46;      //複製の矢
            public const int GR_JUMP = 48;
            public const int GR_JR = 52;             //ばねキック
            public const int GR_STAMP = 53;
            public const int GR_UPP = 54;
            public const int GR_MOON = 55;
        }
        //ダメージの種類（Action_damage_dealのtype）
        private static class HIT_TYPE
        {
            /// <summary>
            /// LIGHT is 0, so an unset int type value reads as this kind of hit.
            /// </summary>
            public const int LIGHT = 0;              //よろめく
        }
        //エフェクトのアニメ番号と合成
        private static class ef_type
        {
            public const int move = 0;
        }
        private static class ef_blend
        {
            /// <summary>
            /// Holds DxLib's additive blend mode id, so it can go straight into SetDrawBlendMode.
            /// </summary>
            public const int add = DX.DX_BLENDMODE_ADD;
        }
        //攻撃判定の種類
        private static class temp_hit_tbl
        {
            public const int fromstan = 4;           //持ち物の攻撃判定
        }
        /* 識別子 **************************************************/
        //変更型
        private const short Obj_player = 1;//プレイヤー
        private const short Obj_enemy = 2;//エネミー
        private const short Obj_effect = 3;//エフェクト
        private const short Obj_gimmick = 4;//ギミック
        private const short Obj_event = 5;//イベント
        private const short Obj_material = 6;//マテリアル
        private const short none = 1;//あり
        private const short rotate = 2;//回転
        //飛び道具タイプ
        private const short Beat = 0;
        private const short Bullet = 1;
        private const short Slash = 2;
        private const short Brust = 3;
        //プレイヤーの状態
        private const short Mode_walk = 0;
        private const short Mode_fly = 1;
        private const short Mode_dash = 2;
        private const short Mode_swim = 3;
        private const short Mode_rail = 4;
        private const short Mode_ffall = 5;
        private const short Mode_rungame = 6;
        /* 触ってよい定数 *****************************************/
        private const double Gravity = 1.0f;        //重力
        private const double Accel = 0.5f;			//加速
        private const double Jump = -13.5f;        //ジャンプ
        private const double Friction = 0.8;        //摩擦
        private const double windspeed = 0.1;        //引き込み初速
        private const double windupepd = 0.5f;        //引き込み加速度
        private const double sfly_spd = 12.0;        //スカイフラの速度
        //特殊移動時速度
        private const double Max_walk = 3.0f;
        /// <summary>
        /// Max_dashX is twice Max_dash, and Max_speed (16) is the largest cap in this group.
        /// </summary>
        private const double Max_dash = 6.0f;
        private const double Max_dashX = 12.0f;
        private const double Max_speed = 16.0f;
        private const double Max_wind = 2.0f;//暴風
        private const double Max_windup = 6.0f;//引き込み
        private const double lim_Grav = 8.0f;        //落下速度
        /// <summary>
        /// Coyote time and jump buffering each allow 5 frames.
        /// </summary>
        private const int Coyote_limit = 0x5;        //コヨーテタイム限度
        private const int Buffer_limit = 0x5;        //ジャンプ入力受付限度
        /// <summary>
        /// The cap is 6 hit points and the starting maximum is 4.
        /// </summary>
        private const int Player_hplimit = 0x6;        //体力最大
        private const int Player_mhp = 0x4;        //初期最大体力
        private const int Player_ahp = 0x4;        //微調整
        //他
        private const short Invinsible_time = 0x3c;//無敵時間（おそらく本家は6フレ編集しても一回50フレームだから他のオブジェクト参考に60おいてる）
        //フラグ
        private bool start_up;
        private bool start_load;
        private bool database_loaded;
        private bool initialize;
        private bool loading;
        private bool scene_change;
        private bool puthold;//※１
        private bool keybord_user;
        /* 初期化関数名（～～～_initialized）のついた変数の説明 **********
            基本的に各画面で作るオブジェクトのすべてのメモリーを初期化するのに使う
                
            ※１の変数名が～_holdであるがキー入力の処理で一応制御を入れてるだけで
            実質別画面でオブジェクトDBを参照してるので後のオブジェクトデータが死ぬ
            影響も含めこの処理は無意味です。
        *****************************************************************/
        //画面設定(旧バージョンのフォント)
        private const int Fontsize = 0x18;
        private bool swb_palse;
        private bool swr_palse;
        private bool swy_palse;
        private bool swg_palse;
        //クラフト用
        private int toybox_num;
        private int think_fade;
        private int craft_cursor;
        private bool gimmick_memorie;
        private bool charge_shot;
        private bool backstepboots;
        private bool gimemori_on;
        private bool chargesh_on;
        private bool backstep_on;
        private short repslot;
        private int replicate_type;
        private bool replicate_anima;
        private int repanima_count;
        private bool gainrecipe_anima;
        //キャラクター動き
        private int divide_graf;
        /* カメラキャリブレーション変数 ***************************************/
        private int draw_x;
        private int draw_y;
        private int cammera_obj;
        private bool cammera_fix;
        private bool cam_move;
        //移動と画面振動
        private int cam_x;
        private int cam_y;
        private double cam_coe_x;
        private double cam_coe_y;
        private double cam_ajust_x;
        private double cam_ajust_y;
        private int cam_shake_max;
        private int cam_stx;
        private int cam_sty;
        private int cam_enx;
        private int cam_eny;
        private int cam_movetime;
        private int cam_movecount;
        private double cam_vx;
        private double cam_vy;
        private bool under_cam;
        private int under_cnt;
        private string cam_type;
        //カメラエフェクト
        private int cameff_time;
        private int cameffe_cnt;
        //拡大鉛筆
        private bool screen_zoom;
        private int zoom_x;
        private int zoom_y;
        private int zoom_stx;
        private int zoom_sty;
        private int zoom_enx;
        private int zoom_eny;
        private double zoom_exmax;
        private int zoom_count;
        private int zoom_time;
        //スローモーション
        private bool slow_motion;
        private int slow_count;
        private int slow_timer;
        //ヒットストップ
        private int hit_stop_cnt;
        private int hit_stop_time;
        /* ステージ情報変数 ***********************************************/
        //マップ情報変数
        private const short Layer_max = 8;//レイヤー最大
        /// <summary>
        /// 32 * 32 is 1024. size_max copies this value.
        /// </summary>
        private const short Stage_max_x = 32 * 32;//ステージX端限界
        private const short Stage_max_y = 32 * 32;//ステージY端限界
        private const short block_size = 32;
        private const short sc_chip = block_size;
        private const short layer_max = Layer_max;
        private const int size_max = Stage_max_x;
        private const int proj_width = window_x;
        private const int proj_height = window_y;
        /// <summary>
        /// Integer division gives 854 / 32 = 26 tiles across (26.69 truncated) and 480 / 32 = 15
        /// tiles down.
        /// </summary>
        private const int pl_wd = window_x / block_size;//画面に入るタイル数
        private const int pl_hi = window_y / block_size;
        /// <summary>
        /// Copies of DxLib's TRUE and FALSE values.
        /// </summary>
        private const int DX_TRUE = DX.TRUE;
        private const int DX_FALSE = DX.FALSE;
        //マスクモード(当作品唯一の黒バックで効果かけられないマイナス演出)
        private const short Mask_time = 30;
        private bool mask_decrement;
        private bool mask_increment;
        private bool extrastage;
        private short opening_anime;
        //ステージ情報
        private int stage_width;//レイヤー横幅
        private int stage_height;//レイヤー縦幅
        private int point_num;//スタートポイント保存
        //メモリー確保のフラグ
        private bool new_map;
        //パーツ用カウンター
        private short anichip_count;
        /// <summary>
        /// 0xa is 10.
        /// </summary>
        private const short anichip_speed = 0xa;
        //Gスイッチ
        private const short gswitch_limit = 16;
        private short gswitch_cnt;
        private int gswitch_push;
        private bool gswitch_on;
        private int blingim_id;
        //死亡ライン
        private bool dead_line_exist;
        private double dead_line_x;
        private double dead_line_speed;
        //風ギミック
        private bool wind_set;
        private int wind_cnt;
        //水面
        private bool water_exist;
        private double water_line_y;
        private double water_stop_y;
        private double water_line_speed;
        //タイマー
        private int timer_limit;
        private int timer_count;
        private bool timer_set;
        //セーブ
        private bool save_running;
        private bool save_restart;
        private bool save_phantom;
        private int save_object;
        private double savepos_x;
        private double savepos_y;
        private double savepos_vx;
        private double savepos_vy;
        private double savedefault_x;
        private double savedefault_y;

        //落下分岐
        private bool fall_wait;
        private bool fall_dmgend;
        private double start_x;
        private double start_y;
        //背景変更ギミック
        private bool bg_change;

        private int bg_id;
        private int fadebg_id;
        private int fadebg_y;
        private int bchange_cnt;
        //ステージフラグ
        private bool next_stage;
        private bool reset_stage;
        private bool map_restart;
        private bool start_pos;
        private bool dramatic_fall;
        private int fall_cnt;
        private int fall_event;
        private bool boss_room;
        private bool boss_event;
        private bool heart_jamming;
        private int boss_num;
        private bool game_success;
        //オブジェクトカウンター
        private int boss_counter;
        private int kill_cnt;
        private int break_cnt;
        private int material_cnt;
        //リザルト画面
        private bool result_draw;
        private short result_pal;
        private short result_flame_cnt;
        private int clear_time;
        private int deth_count;
        //資材
        private int resource;//生成資材
        private double g_direct;//重力方向
        //プレイヤーUI
        private bool UI_draw;
        private bool life_hide;
        //マガジンと増減量
        private bool counter_set;
        private int counter_type;//１通常弾、２スラッシュ、３ブラスト
        private int cnt_gid;
        private int cnt_gtype;

        //ショップ
        private bool shop_open;
        private int ordinal_cursor;
        private int create_cursor;
        private int create_nest;
        private int ccx;
        private int ccy;
        private int keycounter;
        private bool matmagnet;
        //タイトル
        private int title_cursor;
        //オプション
        private int option_cursor;
        private int option_tab;
        private int bgm_count;
        private int se_count;
        private int soundtest_cursor;
        private int bgm_cursor;
        private int se_cursor;
        /// <summary>
        /// Title_option_draw draws tab headers for indices below this value, so headers 0 and 1
        /// appear.
        /// </summary>
        private const int Opttab_max = 2;
        //データセレクト
        private short title_mode;
        private int file_cx;
        private int file_cy;
        private int other_cursor;
        private bool file_delete;
        private int delete_check;
        private int delete_cursor;
        private short delete_anicnt;
        /// <summary>
        /// Three save files.
        /// </summary>
        private const int data_max = 3;
        //スライド
        private int title_slider;
        /// <summary>
        /// title_draw scales the sub-menu overlay alpha by title_slider over this value. A slider
        /// of 10 gives 0xc0 * 9 / 10 = 172.
        /// </summary>
        private const short slide_time = 10;
        /// <summary>
        /// Values of title_mode. title_draw has a case for every value except Title_modeselect (3),
        /// which draws no sub-screen.
        /// </summary>
        private const short Title_main = 0;//タイトルモードのみ
        private const short Title_config = 1;
        private const short Title_option = 2;
        private const short Title_modeselect = 3;
        private const short Title_file = 4;
        private const short Title_others = 5;
        private const short Title_kconfig = 6;
        private const short Title_Sounds = 7;
        private const short Title_delete = 8;
        private int title_counter;       //披露タイトル用
        private int title_graph;
        private short elsapa_clear;
        //終了フラグ(シーン渡してエラー貰って閉じてました。ウィンドウ消しただけだとそのまま残ってしまうので)
        public bool game_end;
        //ウィンドウ内部設定
        private const short option_low = 0x6;
        public int fullsc;
        //ボタン
        private const short key_max = 8;//建設ボタン数
        private int keyconfig_cursor;
        private bool config_check;
        private bool config_trigger;
        //コンフィグ構造
        private int wasd_move;
        private int button_dash;
        private int simple_down;
        private const short Other_menumax = 4;
        //ライセンス
        private bool license_drawing;
        private bool license_set;
        private int scroll_y;
        //セレクト
        private const int stage_max = 64;
        private const int gimmick_max = 128;
        private bool gimheart_get;
        private bool tempheart_get;
        private short stage_nest;
        private short stage_cursor;
        private short area_cursor;
        private int map_scx;
        private int map_scy;
        private short map_anima;
        //ショップ
        private int shop_cursor;
        private short shop_count;
        private int buygim_id;
        private const short shopcount_max = 30;
        private short buytype;
        /// <summary>
        /// Values for buytype, 1 and 2.
        /// </summary>
        private const short Statbuy = 0x1;//ステータス
        private const short Gimmickbuy = 0x2;//ギミック
        private int buyvalue;
        //マップ情報
        private short area_x;
        private short area_y;
        private bool unlocked_stage;
        private bool stage_popup;
        private bool stage_select_back;
        private bool stage_mover;
        private int st_vector_x;
        private int st_vector_y;
        private short st_move_count;
        private short stpop_counter;
        private const short area_max = 9;
        private const short Areaready = 7;
        private const int Area_max_x = 30;
        private const int Area_max_y = 17;
        private int mappos_x;
        private int mappos_y;
        private short area_num;
        private int playable;
        private bool clear_event;
        private bool clear_memoria;
        private bool gate_wait;
        private const int gatein_end = 30;
        private const int StartMoney = 2000;
        private int Money;
        /// <summary>
        /// 999999999 is below int's 2147483647 limit, so the cap itself fits in `int Money`.
        /// </summary>
        private const int Money_limit = 999999999;
        //レシピ倉庫
        private const short recipe_max = 16;
        private const short rectable_max = 8;
        private short recipe_num;
        private short drecipe_num;
        private const short Replica_spend = 20;
        private int stage_walk_x;
        private int stage_walk_count;
        private const short Character_max = 8;
        private short chara_selector;
        private int character_id;
        private int bg_before_id;
        private int bg_fadecount;
        private bool roll_right;
        private bool arcade_play;
        /* 表示と哲学 **********************************************************/
        //フォント
        private int Font_handle;//フォントデータ
        private int Futi_handle;
        //デバッグ
        private bool debug;
        //以下グローバル
        private int object_id;//直接の格納先(データがあるときからスタート)
        private int info_id;
        private bool Exhibit_game;//煽り変数
        //コレクター変数
        private short colch_cnt;
        /* 変数を作るさいに必要な基礎準備***************************************/
        //プレイヤー崩し工作（他RPGも…）
        private int pl_hp;//体力
        private int pl_mp;//魔力
        //キャラクター選択が入るまでの暫定置き場
        private int playchara_id;
        //現在操作キャラクター
        private int current_player;
        //シュミレーター
        private int Gamemode_stage;
        //背景漆黒
        private int black_handle;
        //スクリーンショット保存
        private int Screen_shot;
        /* フェード処理          *********************************************/
        private int AlphaHandle;
        //フェードタイプ
        private short fade_type;
        private bool fade_end;
        //型情報
        private const short Circle_fade = 30;
        private const short Half_fade = 6;
        /// <summary>
        /// Fade ids 1 to 9, stored in fade_type. Title_initialized and Title_loop compare against
        /// Black_out and Circle_in.
        /// </summary>
        private const short Circle_out = 1;
        private const short Circle_in = 2;
        private const short Black_out = 3;
        private const short Fade_out = 4;
        private const short Fade_in = 5;
        private const short White_out = 6;
        private const short Wfade_in = 7;
        private const short Wfade_out = 8;
        private const short Flash = 9;
        //特殊用フェード以外の性質
        private bool spiner_draw;
        //フレーム数
        private short fade_count;
        /* イベント及びメッセージウィンドウシステム　******************************/
        private const short event_max = 32;//イベントコアサイズ
        private bool event_read;
        private bool event_run;
        private bool event_skip;
        private bool event_next;//メッセージ送りを許可するか
        private bool block_run;
        //メッセージシステム
        private bool message_reading;
        private bool teroppe_reading;
        private int message_count;
        private bool mes_window_start;
        private bool mes_window_pop;
        private bool mes_window_Hide;
        private bool mes_window_end;//出現ウィンドウが表示されているか（現状セレクトのオン・オフに使われている）
        private int mesname_length;
        private int letter_length;
        private int mesfase_handle;
        //セレクト系
        private bool selector_opt;
        private short opt_num;
        private int opt_cursor;
        private const short anyst_max = 32;
        private bool key_wait;
        private bool control_stop;
        private bool object_stop;
        private bool nonstop_mes;
        private int wait_limit;
        private int wait_timer;
        private bool back_to_title;
        private int check_point;
        private bool picture_stop;
        //時間計測(はじめからだとタイマー入れるの一苦労なのでランタイム中のタイマー方式　無駄に時間取ってるのはHTMLコード意識してる。)
        private int Start_time;
        private int Now_time;
        private int minute;
        private int second;
        //オブジェクトセレクター(消すの怖いので)
        private int cursor_count;
        /* ポーズメニュー */
        private int menu_selector;
        private int staex_cursor;
        private int item_cursor;
        private int menu_scene;
        private int menu_prescene;//メニュー用シーン記憶
        private int menu_mode;
        private const short MainMenu = 0;
        private const short StageExit = 1;
        //オブジェクト画面送り操作
        private const int menu_page = 4;
        //メニューのライセンス表示アイコン
        private const int Copyicon_x = 822;//800+32
        /// <summary>
        /// 464 is 480 - 16.
        /// </summary>
        private const int Copyicon_y = 464;//書く数値はウィンドウサイズ-15
        //矢印アニメ
        private short ar_right;
        private short ar_left;
        private int marrow_cnt;
        private int mpage_cnt;
        /*****************************************************************************
         *================================================================*主要メソッド*=
         *****************************************************************************/
        public void Mainloop()
        {
            // start_up stays false until start_initialize returns, so every resource load happens
            // on the first frame, before any scene code.
            if (!start_up)
            {
                start_initialize();
            }
            // Runs every frame, including the first, before the scene switch.
            keyinput();
            // initialize is shared, so code that changes scene must clear it, as Title_loop does.
            // Otherwise the new scene's initializer is skipped and its loop runs on stale state.
            switch (scene)
            {
                case Title:
                    if (!initialize)
                    {
                        Title_initialized();
                    }
                    Title_loop();
                    break;
                case Action:
                    if (!initialize)
                    {
                        Action_initialized();
                    }
                    Action_loop();
                    break;
                case Menu:
                    if (!initialize)
                    {
                        Menu_initialized();
                    }
                    Menu_loop();
                    break;
                case CharacterSelect:
                    if (!initialize)
                    {
                        Charasel_initialized();
                    }
                    Charasel_loop();
                    break;
                case StageSelect:
                    if (!initialize)
                    {
                        Stage_initialized();
                    }
                    Stage_loop();
                    break;
            }
            // picture_stop suppresses these six overlay calls only. Fade_trandition below is still
            // called.
            if (!picture_stop)
            {
                picture_draw();
                Picture_move();
                Message_draw();
                Opt_drawing();
                Jimaku_draw();
                Any_strings_draw();
            }
            // Called after all scene and overlay drawing, so whatever it draws goes on top of the
            // frame.
            Fade_trandition();
        }
        //初期設定
        public void start_initialize()
        {
            // System graphics, effects, sounds and collector data load before the screens and
            // fonts are created.
            system.Systemgraf_graficload();
            ef_data.effect_load();
            ef_data.effect_dataload();
            Init_Soundload();
            Collector_load();
            Init_Sreeenset();
            Init_Font_set();
            // This is a running sum: stage_ini[i] = stage_ini[i - 1] + stage_number[i - 1], so
            // each area's entry is the previous start plus the previous area's stage count. For
            // example, with stage_ini[0] = 0 and stage_number beginning {5, 4}, stage_ini[1] is 5
            // and stage_ini[2] is 9. Index 0 is not written here. The loop writes indices 1 to 8
            // and reads stage_number 0 to 7.
            for (int i = 1; i < 9; i++)
            {
                stage_ini[i] = stage_ini[i - 1] + stage_number[i - 1];
            }
            // Sets both replicate_id entries to -1 before any scene runs.
            for (int i = 0; i < 2; i++)
            {
                replicate_id[i] = (-1);
            }
            // This is set only after every loader above returns. If one of them throws, start_up
            // stays false.
            start_up = true;
        }
        private void Init_Font_set()
        {
            // In DxLib, font type 2 is antialiased and 3 is antialiased with an edge. The second
            // handle also passes an edge size of 2. Both use thickness 0 and size Fontsize (24).
            Font_handle = DX.CreateFontToHandle("ふい字", Fontsize, 0, 2);
            Futi_handle = DX.CreateFontToHandle("ふい字", Fontsize, 0, 3, 0, 2);
        }
        private void Init_Sreeenset()
        {
            // Sets pure blue (0, 0, 255) as DxLib's transparent colour.
            DX.SetTransColor(0, 0, 0xff);
            // drawsize_x equals window_x, so all three surfaces are 854x480. The last argument of
            // MakeScreen chooses whether the screen has an alpha channel: black_handle does not,
            // AlphaHandle does.
            black_handle = DX.MakeScreen(drawsize_x, window_y, 0);
            Screen_shot = DX.MakeGraph(drawsize_x, window_y);
            AlphaHandle = DX.MakeScreen(drawsize_x, window_y, 1);
        }
        private void Init_Soundload()
        {
            // Music first, then sound effects.
            bgm_data.Background_music_soundload();
            se_data.Soundeffect_soundload();
        }
        //開始準備
        /*(やっていること)
         *オブジェクト情報ロード・中身実行オーケー画像ｏｋ
         *オブジェクトリスト参照取得・オーケー画像ｏｋ
         *オブジェクト画像ロード・オブジェクト用の図
         *ポーズメニュー用の画像
         *セーブ画像ロード
         */
        public void Start_dataload()
        {
            // Called from Title_loop only while start_load is false, so it runs once, at the first
            // scene change out of the title.
            st_data.stage_chara_load();
            Action_grafic_load();
            start_load = true;
        }
        //タイトル
        public void Title_initialized()
        {
            // If a Black_out fade is still running (fade_end false), it is replaced by Circle_in
            // starting at frame 0. A finished Black_out, or any other fade type, is left as it is.
            if(fade_type == Black_out)
            {
                if (!fade_end)
                {
                    fade_type = Circle_in;
                    fade_count = 0;
                }
            }
            Action_sound_player("GimmieGimmick.ogg",true);
            // Text slots 0, 1 and 2 are the columns that title_draw's text overlay reads through
            // `system.Other_text[i, other_cursor]`.
            system.Othertext_load("License.txt", 0);
            system.Othertext_load("read_me.txt", 1);
            system.Othertext_load("History.txt", 2);
            opening_anime = 1;
            // rand.Next(4) returns 0 to 3. title_draw uses the result as an index into
            // system.title, so that array needs at least four entries.
            title_graph = rand.Next(4);
            // Stops Mainloop from calling this again until a scene change clears the flag.
            initialize = true;
        }
        public void Title_loop()
        {
            // Drawn every frame, including the frame that leaves the title.
            title_draw();
            // Once a Black_out fade has finished, the title hands over. Clearing initialize lets
            // the next scene's initializer run on the next Mainloop call, and clearing fade_end
            // stops this branch from firing again.
            if(fade_type == Black_out && fade_end)
            {
                initialize = false;
                fade_end = false;//ロード完了のフラグ
                // On first play (stage_clear[0] false and playchara_id 0), the game goes straight
                // to Action in area "title", stage 38, room 1.
                if (!stage_clear[0] && playchara_id == 0)//0アイファルク
                {
                    area = "title";
                    stage_id = 38;
                    stage_room = 1;
                    scene = Action;
                }
                else
                {
                    // elsapa_clear 0 leads to StageSelect and 1 to CharacterSelect. Any other
                    // value leaves scene at Title, and because initialize was just cleared,
                    // Title_initialized runs again next frame.
                    if (elsapa_clear == 0)
                    {
                        scene = StageSelect;
                    }
                    if (elsapa_clear == 1)
                    {
                        scene = CharacterSelect;
                    }
                }                    
                // These loads run in the same frame the scene is chosen, before the new scene's
                // initializer is reached on the next call.
                if (!start_load)
                {
                    Start_dataload();
                }
                if (!database_loaded)
                {
                    // This is the only place database_loaded is set, so the object database loads
                    // at most once per run.
                    Action_database_load();//オブジェクトデータがなければそもそも入力が無格納
                    database_loaded = true;
                }
                // The hand-over frame skips effect updates and menu input.
                return;
            }
            // Effects update every title frame, even while a fade is running.
            Action_effect_general();
            // Any active fade blocks title_control, so menu input is ignored until fade_type
            // returns to 0.
            if (fade_type != 0)
            {
                return;
            }
            title_control();
        }
        public void title_draw()
        {
            // This is the alpha for the title image. title_counter 0 gives -1, and 64 gives 255.
            int x = title_counter * 4 - 1;
            // Mode 0 is DxLib's no-blend mode. The black box clears the frame before anything else
            // is drawn.
            DX.SetDrawBlendMode(0, 0xff);
            DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);
            // The background is centred at (427, 240) at scale 1.
            DX.DrawRotaGraph(drawsize_x / 2, window_y / 2, 1f, 0.0f, system.title_back[0], 1);
            // Mode 1 is alpha blending, so the title image and logo are drawn at alpha x.
            DX.SetDrawBlendMode(1, x);
            DX.DrawGraph(0, 0, system.title[title_graph], 1);
            DX.DrawGraph(16, window_y / 2 - 16, system.title_rogo, 1);
            // Sub-menus get a veil over the title art, pink while file_delete is set and white
            // otherwise. With title_slider 1 the alpha is 0; with 10 it is 0xc0 * 9 / 10 = 172.
            if (title_mode != 0)
            {
                int alpha_dxlib = 0xc0 * (title_slider - 1) / slide_time;
                DX.SetDrawBlendMode(1, alpha_dxlib);
                if (file_delete)
                {
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0xff, 0xc0, 0xc0), 1);
                }
                else
                {
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0xff, 0xff, 0xff), 1);
                }
            }
            // Restores full opacity so the sub-screens draw solid.
            DX.SetDrawBlendMode(1, 0xff);
            switch (title_mode)
            {
                case Title_main:
                    Title_main_draw();
                    break;
                case Title_option:
                    Title_option_draw();
                    break;
                case Title_config:
                    Title_config_draw();
                    break;
                case Title_kconfig:
                    Title_boradconfig_draw();
                    break;
                case Title_file:
                    Title_file_draw();
                    break;
                case Title_delete:
                    Title_delete_draw();
                    break;
                case Title_others:
                    Title_other_draw();
                    break;
                case Title_Sounds:
                    Title_Soundtest_draw();
                    break;
            }
            // Draws effect slots 0 to 1023 after the sub-screen, so effects appear over the menus.
            for (int i = 0; i < 1024; i++)//サウンドテストガチャ
            {
                Action_effect_draw(i);
            }
            // The explanation text is drawn only outside the main menu.
            if (title_mode != 0)
            {
                Title_exprain_draw();
            }
            // The text overlay dims the screen with half-white, then fills a panel from x 64 to
            // 790.
            if (license_drawing)
            {
                DX.SetDrawBlendMode(1, 128);
                DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0xff, 0xff, 0xff), 1);
                DX.SetDrawBlendMode(1, 0xff);
                DX.DrawBox(64, 0, 790, window_y, DX.GetColor(0xff, 0xf4, 0xff), 1);
                int hgt;
                int r = (-scroll_y / 15);
                for (int i = r; i < r + 30; i++)
                {
                    if (system.Other_text[i,other_cursor] == null)
                    {
                        break;
                    }
                    hgt = system.Other_text[i, other_cursor].Length;
                    Draw_string(system.Other_text[i,other_cursor], 96, 12 + 15 * i + scroll_y, hgt, false, true);
                }
            }
        }
        private void Title_main_draw()
        {
            string name = "";
            int x = 666;
            int y = 368;
            // A translucent white panel sits behind the two items. It extends 48 px left and 16 px
            // above the first item.
            DX.SetDrawBlendMode(1, 0xc0);
            DX.DrawBox(x - 48, y - 16, 200 + x, 112 + y, DX.GetColor(0xff, 0xff, 0xff), 1);
            DX.SetDrawBlendMode(1, 0xff);
            // The two items are 32 px apart, at y 368 and 400.
            for (int i = 0; i < 2; i++)
            {
                switch (i)
                {
                    case 0:
                        name = "あそぶ！";
                        break;
                    case 1:
                        name = "おわる";
                        break;
                }
                Draw_string(name, x, y + 32 * i, name.Length);
            }
            // The cursor sits 40 px left of the items, on row title_cursor (0 gives 368, 1 gives
            // 400).
            Draw_cursor(0, x - 40, y + 32 * title_cursor);
            return;
        }
        private void Title_option_draw()
        {
            string name = "";
            int x = 64;
            int y = 32;
            int fx = x;
            int fy = y + 112;
            int cursW = 248;
            int curh = 32;
            int cur_x = 128;
            int cur_y = 128;
            int gage_x = 0;
            int gage_y = 0;
            // The panel runs from x 64 to Copyicon_x (822) and from y 128 to 448.
            DX.DrawBox(x, cur_y, Copyicon_x, 448, DX.GetColor(0xff, 0xe0, 0xf4), 1);
            name = "\\b[6]";
            Draw_string(name, cur_x - 98, fy - 44, name.Length, true);
            // The selected tab uses opt_tab[1] and the others use opt_tab[0]. Tab centres are 128
            // px apart, at x 128 and 256.
            for (int i = 0; i < Opttab_max; i++)
            {
                int a = 0;
                if(i == option_tab)
                {
                    a = 1;
                }
                DX.DrawRotaGraph(cur_x + 128 * i, fy - 32, 1f, 0.0f, system.opt_tab[a], 1);
                switch (i)
                {
                    case 0:
                        name = "きほん";
                        break;
                    case 1:
                        name = "そうさ";
                        break;
                    case 2:
                        name = "SoundTest";
                        break;
                }
                Draw_string(name, cur_x - 60 + 128 * i, fy - 44, name.Length, true);
            }
            uint sel_color = DX.GetColor(0xff, 128, 0xc0);
            // Six rows, each 32 px tall, starting at fy (144), so row i is at 144 + 32i.
            for (int i = 0; i < 6; i++)
            {
                name = "";
                if (option_tab == 0)
                {
                    switch (i)
                    {
                        case 0:
                            name += "音楽(BGM)     　" + bgm_vol.ToString();
                            // The gauge starts at x 320 and is 200 px wide. The marker sits at
                            // volume * 2, so a volume of 50 places it 100 px along and 100 reaches
                            // the right end.
                            gage_x = fx + 256;
                            gage_y = fy + i * curh + 16;
                            DX.DrawBox(gage_x - 4, gage_y - 5, gage_x + 200 + 4, gage_y + 5, DX.GetColor(0xc0, 64, 128), 1);
                            Draw_gage(gage_x, gage_y - 4, gage_x + 200, gage_y + 4,0xff, 128, 0xc0,bgm_vol);
                            DX.DrawRotaGraph(gage_x + bgm_vol*2, gage_y, 1f, 0.0f, system.gagepoint[0], 1);
                            break;
                        case 1:
                            name += "効果音(SE)      " + se_vol.ToString();
                            gage_x = fx + 256;
                            gage_y = fy + i * curh + 16;
                            DX.DrawBox(gage_x - 4, gage_y - 5, gage_x + 200 + 4, gage_y + 5, DX.GetColor(64, 128, 0xc0), 1);
                            Draw_gage(gage_x, gage_y - 4, gage_x + 200, gage_y + 4, 128, 0xc0,0xff, se_vol);
                            DX.DrawRotaGraph(gage_x + se_vol * 2, gage_y, 1f, 0.0f, system.gagepoint[1], 1);
                            break;
                        case 2:
                            name += "ウィンドウ設定" + "　";
                            // Only a value of 1 reads as windowed. Any other fullsc value is shown
                            // as fullscreen.
                            if (fullsc == 1)
                            {
                                name += "ウィンドウ";
                            }
                            else
                            {
                                name += "フルスクリーン";
                            }
                            break;
                        case 3:
                            name += "ロードスピナー" + "　";
                            // 0 shows the rainbow spinner and any other value the grey one.
                            if (sptype == 0)
                            {
                                name += "レインボー";
                            }
                            else
                            {
                                name += "グレー";
                            }
                            break;
                        case 4:
                            name += "キーコンフィグ" + "　";
                            break;
                        case 5:
                            name += "もどる";
                            break;
                    }
                }
                if (option_tab == 1)
                {
                    switch (i)
                    {
                        case 0:
                            name += "ダッシュ" + "　　　　";
                            // Setting 0 highlights the 96 px box at cursW (248). Any other value
                            // highlights the box shifted by cur_x, at 376.
                            if (button_dash == 0)
                            {
                                DX.DrawBox(cursW, fy + curh * i, cursW + 96, fy + curh * i + curh, sel_color, 1);
                                DX.DrawBox(cursW, fy + curh * i, cursW + 96, fy + curh * i + curh, DX.GetColor(0xff, 0xff, 0xff), 0);
                            }
                            else
                            {
                                DX.DrawBox(cursW + cur_x, fy + curh * i, cursW + cur_x + 96, fy + curh * i + curh, sel_color, 1);
                                DX.DrawBox(cursW + cur_x, fy + curh * i, cursW + cur_x + 96, fy + curh * i + curh, DX.GetColor(0xff, 0xff, 0xff), 0);
                            }
                            name += "→→" + "　　　";
                            name += " \\b[2]";
                            break;
                        case 1:
                            name += "すりぬけ床" + "　　　";
                            if (simple_down == 0)
                            {
                                DX.DrawBox(cursW, fy + curh * i, cursW + 96, fy + curh * i + curh, sel_color, 1);
                                DX.DrawBox(cursW, fy + curh * i, cursW + 96, fy + curh * i + curh, DX.GetColor(0xff, 0xff, 0xff), 0);
                            }
                            else
                            {
                                DX.DrawBox(cursW + cur_x, fy + curh * i, cursW + cur_x + 96, fy + curh * i + curh, sel_color, 1);
                                DX.DrawBox(cursW + cur_x, fy + curh * i, cursW + cur_x + 96, fy + curh * i + curh, DX.GetColor(0xff, 0xff, 0xff), 0);
                            }
                            name += "\\b[3]＋↓" + "　 　↓";
                            break;
                        case 2:
                            name += "決定変更" + "　　　　";
                            // decan_reverse is used as a multiplier: 0 puts the box at 248 and 1
                            // at 376.
                            DX.DrawBox(cursW + decan_reverse * 128, fy + curh * i, cursW + decan_reverse * 128 + 96, fy + curh * i + curh, sel_color, 1);
                            DX.DrawBox(cursW + decan_reverse * 128, fy + curh * i, cursW + decan_reverse * 128 + 96, fy + curh * i + curh, DX.GetColor(0xff, 0xff, 0xff), 0);
                            name += "\\b[1]／" + "\\b[3]" + "　　 ";
                            name += "\\b[3]／" + "\\b[1]" + "　";
                            break;
                        case 3:
                            name += "もどる";
                            break;
                        case 9:
                            name += "ＷＡＳＤいどう" + "　";
                            if (wasd_move == 0)
                            {
                                name += "↑↓←→";
                            }
                            else
                            {
                                name += "ＷＡＳＤ";
                            }
                            break;
                    }
                }
                if (option_tab == 2)
                {
                    switch (i)
                    {
                        case 0:
                            name += "ＢＧＭ " + "　　　　";
                            name += bgm_count.ToString();
                            break;
                        case 1:
                            name += "ＳＥ" + "　　　　　　";
                            name += se_count.ToString();
                            break;
                        
                        case 2:
                            name += "もどる";
                            break;
                    }
                }
                // Every row is drawn, even when its text is empty.
                Draw_string(name, fx, fy + i * curh, name.Length);
            }
            // The cursor sits 40 px left of the rows, on row option_cursor.
            Draw_cursor(0, fx - 40, fy + curh * option_cursor);
            name = "";
            // Help text depends on tab and cursor. Combinations with no case leave name empty.
            if (option_tab == 0)
            {
                switch (option_cursor)
                {
                    case 0:
                    case 1:
                        name = "音量調整ができます。BGMを消すと後付けの音楽を載せるのにべんり。";
                        break;
                    case 2:
                        name = "ウィンドウ設定を変更すると、画像の再読み込みが入ります。";
                        break;
                    case 3:
                        name = "ロード中のスピナーです。目に痛い場合はグレーで。";
                        break;
                    case 4:
                        name = "キーコンフィグでお好みのボタンにアサインしよう！";
                        break;
                    case 5:
                        name = "キャンセルで戻っても状況は保存されますよ。";
                        break;
                    default:
                        break;
                }
            }
            if (option_tab == 1)
            {
                switch (option_cursor)
                {
                    case 0:
                        name = "ダッシュの方法を変更できます。\\n正確なダッシュをしたいときはボタンで";
                        break;
                    case 1:
                        name = "すり抜け床のすり抜け方を変更できます。\\nボタン付きの方は完全に↓のときのみすり抜けます。";
                        break;
                    case 2:
                        name = "決定とキャンセルを入れ替えます。慣れてる方で。";
                        break;
                    case 3:
                        name = "戻ると保存されるので元に戻すときは手動で。";
                        break;
                    case 9:
                        name = "ＷＡＳＤで移動できます。かわりにアローで攻撃とかジャンプとか";
                        break;
                }
            }
            // Drawn at y + 32 * 11, which is 384.
            Draw_string(name, x, y + curh * 11, name.Length);
        }
        private void Title_config_draw()
        {
            string name = "";
            int x = 64;
            int y = 32;
            name = "キーコンフィグ";
            Draw_string(name, x, y, name.Length);
            name = "※キーボードでカーソルを動かしてアサインする方がやりやすいかも";
            Draw_string(name, x, y + 48, name.Length);
            // Rows sit at y + 112 + 32i, which is 144 to 368. While config_check is set, the row
            // under keyconfig_cursor gets the \c[4] prefix.
            for (int i = 0; i < key_max; i++)
            {
                name = "";
                if (i == keyconfig_cursor && config_check)
                {
                    name += "\\c[4]";
                }
                switch (i)
                {
                    case 0:
                        name += "ボタン動作確認よう項目";
                        break;
                    case 1:
                        name += "攻撃（決定）　　　　　　";
                        break;
                    case 2:
                        name += "ダッシュ（スキップ）　　";
                        break;
                    case 3:
                        name += "ジャンプ（キャンセル）　";
                        break;
                    case 4:
                        name += "複製　　　　　　　　　　";
                        break;
                    case 5:
                        name += "メニュー　　　　　　　　";
                        break;
                    case 6:
                        name += "ストックリセット　　　　";
                        break;
                    case 7:
                        name += "もどる";
                        break;
                }
                // Rows 1 to 6 show the converted joy_key[i - 1] and the icon button[i - 1]. Rows 0
                // and 7 have neither. DrawRotaGraph centres its image, so the icon is centred 16
                // px below the text's y.
                if (0 < i && i < 7)
                {
                    name += "　" + Button_number_convert(joy_key[i - 1]).ToString();
                    DX.DrawRotaGraph(x + 16, y + 128 + i * 32, 1f, 0.0f, system.button[i - 1], 1);
                }
                Draw_string(name, x + 32, y + 112 + i * 32, name.Length);
            }
            // The cursor is centred 16 px left of x, on the row's icon line.
            DX.DrawRotaGraph(x - 16, y + 128 + keyconfig_cursor * 32, 1f, 0.0f, system.cursor[0], 1);
            DX.DrawRotaGraph(662, 256, 1f, 0.0f, system.control, 1);
            // These are the pixel centres of six button icons placed over the controller picture,
            // which is centred at (662, 256).
            int[] cx = new int[] { 701, 727, 727, 754, 679, 643 };
            int[] cy = new int[] { 202, 179, 224, 202, 247, 247 };
            int a = 0;
            int moveval = 8;
            // When the matching keyboard key (0x2C, 0x2D, 0x2E, 0x1E, 0x1F or 0x20) reads exactly
            // 1 in hitkey, icon i is drawn as conbutton[i + 8] instead of conbutton[i]. conbutton
            // therefore needs indices up to 13.
            for (int i = 0; i < 6; i++)
            {
                a = 0;
                if (hitkey[0x2c] == 1 && i == 0)
                {
                    a += moveval;
                }
                if (hitkey[0x2d] == 1 && i == 1)
                {
                    a += moveval;
                }
                if (hitkey[0x2e] == 1 && i == 2)
                {
                    a += moveval;
                }
                if (hitkey[0x1e] == 1 && i == 3)
                {
                    a += moveval;
                }
                if (hitkey[0x1f] == 1 && i == 4)
                {
                    a += moveval;
                }
                if (hitkey[0x20] == 1 && i == 5)
                {
                    a += moveval;
                }
                DX.DrawRotaGraph(cx[i], cy[i], 1f, 0.0f, system.conbutton[i + a], 1);
            }
            // The prompt at y + 392 (424) depends on whether a button is being waited for.
            if (!config_check)
            {
                name = "変えたいキーを選んでください";
                Draw_string(name, x - 32, y + 392, name.Length);
            }
            else
            {
                name = "割り当てるゲームパッドのボタンを押してください";
                Draw_string(name, x - 32, y + 392, name.Length);
            }
        }
        private void Title_boradconfig_draw()
        {
            // Uses the same layout as Title_config_draw, but without the two heading lines and
            // with everything 48 px higher.
            string name = "";
            int x = 64;
            int y = 32;
            // Rows sit at y + 64 + 32i, which is 96 to 320. The \c[4] prefix marks the row being
            // assigned.
            for (int i = 0; i < key_max; i++)
            {
                name = "";
                if (i == keyconfig_cursor && config_check)
                {
                    name += "\\c[4]";
                }
                switch (i)
                {
                    case 0:
                        name += "ボタン動作確認よう項目";
                        break;
                    case 1:
                        name += "攻撃（決定）　　　　　　";
                        break;
                    case 2:
                        name += "ダッシュ（スキップ）　　";
                        break;
                    case 3:
                        name += "ジャンプ（キャンセル）　";
                        break;
                    case 4:
                        name += "複製　　　　　　　　　　";
                        break;
                    case 5:
                        name += "メニュー　　　　　　　　";
                        break;
                    case 6:
                        name += "ストックリセット　　　　";
                        break;
                    case 7:
                        name += "もどる";
                        break;
                }
                // Only rows 1 to 6 carry a button value and icon, centred 16 px below the text.
                if (0 < i && i < 7)
                {
                    name += "　" + Button_number_convert(joy_key[i - 1]).ToString();
                    DX.DrawRotaGraph(x + 16, y + 80 + i * 32, 1f, 0.0f, system.button[i - 1], 1);
                }
                Draw_string(name, x + 32, y + 64 + i * 32, name.Length);
            }
            // The cursor follows keyconfig_cursor on the raised icon line.
            DX.DrawRotaGraph(x - 16, y + 80 + keyconfig_cursor * 32, 1f, 0.0f, system.cursor[0], 1);
            DX.DrawRotaGraph(662, 256, 1f, 0.0f, system.control, 1);
            int[] cx = new int[] { 701, 727, 727, 754, 679, 643 };
            int[] cy = new int[] { 202, 179, 224, 202, 247, 247 };
            int a = 0;
            int moveval = 8;
            // This is the same held-key highlight as the other config screen: a key reading
            // exactly 1 moves icon i to conbutton[i + 8].
            for (int i = 0; i < 6; i++)
            {
                a = 0;
                if (hitkey[0x2c] == 1 && i == 0)
                {
                    a += moveval;
                }
                if (hitkey[0x2d] == 1 && i == 1)
                {
                    a += moveval;
                }
                if (hitkey[0x2e] == 1 && i == 2)
                {
                    a += moveval;
                }
                if (hitkey[0x1e] == 1 && i == 3)
                {
                    a += moveval;
                }
                if (hitkey[0x1f] == 1 && i == 4)
                {
                    a += moveval;
                }
                if (hitkey[0x20] == 1 && i == 5)
                {
                    a += moveval;
                }
                DX.DrawRotaGraph(cx[i], cy[i], 1f, 0.0f, system.conbutton[i + a], 1);
            }
            // The prompt shares its position, y + 392, with the other config screen.
            if (!config_check)
            {
                name = "変えたいキーを選んでください";
                Draw_string(name, x - 32, y + 392, name.Length);
            }
            else
            {
                name = "割り当てるゲームパッドのボタンを押してください";
                Draw_string(name, x - 32, y + 392, name.Length);
            }
        }
    }
}
