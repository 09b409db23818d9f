/*
 * Holds the shared game state and helpers of the partial Garden class: numbered enums for action
 * states, characters and gimmicks, plus alias enums built on them; the map, stage, save and event
 * arrays; and routines for text drawing, menu cursors, gauges, input, timing and file storage.
 * Once per frame, keyinput merges keyboard and joypad into hitkey and builds the edge-only trigger
 * array that choose and other menus read. Save_datasave writes a plaintext temp.sav, encrypts it
 * into the slot file with Encrypt and deletes the temp file. Save_dataload and Collector_load do
 * the reverse through Decrypt and the save parser. Since every save path shares the one temp.sav
 * name, these calls must not overlap.
 */
using System;
using System.IO;
using System.Text;
using DxLibDLL;
using System.Security.Cryptography;

namespace Gardener
{
    partial class Garden
    {
        //マクロ：Actの状態を表す奴
        public enum Act_status : Int16
        {
            /// <summary>
            /// Values count up from Act_wait = 0 in declaration order, so Act_run is 2, Act_dmg is
            /// 8, Act_door is 38 and Act_atk1 to Act_atk6 are 46 to 51. Inserting a name shifts
            /// every later value, including the sta members that alias into this list.
            /// </summary>
            Act_wait = 0, Act_walk, Act_run, Act_sfly, Act_ffly,
            Act_jump, Act_fall, Act_slide, Act_dmg, Act_ko,
            Act_wall, Act_tang, Act_back, Act_cliff, Act_rail,
            Act_rup, Act_rdown, Act_duct, Act_surp, Act_supf,
            Act_swim, Act_swait, Act_take, Act_throw, Act_cwait,
            Act_crun, Act_cjump, Act_cfall, Act_slip, Act_copy,
            Act_paste, Act_getab, Act_shot, Act_stcl, Act_magn,
            Act_toyb, Act_slash, Act_step, Act_door,
            Act_wait_t, Act_walk_t, Act_run_t,
            Act_jump_t, Act_fall_t, Act_sfly_t, Act_ffly_t,
            Act_atk1, Act_atk2, Act_atk3, Act_atk4, Act_atk5, Act_atk6
        }

        public enum Chara_num : Int16
        {
            /// <summary>
            /// Numbered 0 to 8 in the same order as the chara_name strings, so chara_name[(int)id]
            /// gives a character's name, and Savedata_maker resets playchara_id to elsapa, which is
            /// 0.
            /// </summary>
            elsapa = 0, dolce, lion, tail, valletta, milia, drake, kurousa_nd, kurousa_ea
        }

        //アイテム一覧
        public enum Gimmick : int
        {
            /// <summary>
            /// Implicit numbering from empty = 0: goal is 9, GimmickHeart 18, toge_W 28, ice_cube
            /// 30, uni 32, key_b 40, key_r 41, Meteor 47, savepoint 50, bearhand 60 and bakuso_car
            /// 64. The GIMMICKE, JEWEL, DWARFS and WEAPON enums below take their values from these,
            /// so reordering changes them too.
            /// </summary>
            empty = 0, start, pointA, pointB, pointC, gatest, gateA, gateB, gateC, goal,
            spring, accel, switch_b, switch_r, switch_g, switch_y, life, toge_M, GimmickHeart, Maxmp,
            platform, car, mouse, evcnt, hare, ice, warp_g, warp_c, toge_W, gg_heart,
            ice_cube, torpedo, uni, Houdai, magnet_n, magnet_s, takecopter, feather, board, reverse,
            key_b, key_r, fan, toybox, Metal, propeller, balloon, Meteor, warp_j, block,
            savepoint, cannon, banper, gaminggoal, mirror_g, mirror_s,
			rainbow_ur, rainbow_uv, rainbowdaim, rainbow_block, bearhand, gimlife,
            chaosphere, bomb, bakuso_car,
        }

        //敵の状態（Garden.2.csの命令と同じ番号）
        public enum sta : int
        {
            /// <summary>
            /// Aliases into Act_status, so wait is 0, walk 1, dash 2 (Act_run) and fountain 8
            /// (Act_dmg).
            /// </summary>
            wait = Act_status.Act_wait, walk = Act_status.Act_walk, dash = Act_status.Act_run, fountain = Act_status.Act_dmg
        }
        public enum jump_mode : int
        {
            ground = 0
        }
        public enum blend : int
        {
            /// <summary>
            /// Takes its value straight from the DxLib alpha blend mode constant, so it can be
            /// passed wherever DxLib expects a blend mode.
            /// </summary>
            alpha = DX.DX_BLENDMODE_ALPHA
        }
        //キー番号
        public enum KEY : int
        {
            /// <summary>
            /// Each name is the value of a key constant of the class, so K_Creation has the same
            /// number as the jump key.
            /// </summary>
            K_Attack = Key_atk, K_Creation = Key_jump, K_left = Key_left, K_right = Key_right
        }
        public enum PAD : int
        {
            B1 = Key_atk   //パッドの1ボタン（Z）
        }
        //複製能力の状態
        public enum ObjectStat : int
        {
            /// <summary>
            /// The values are explicit and have gaps, so neighbouring states can't be reached by
            /// adding one.
            /// </summary>
            Heart_Idle = 1, Energon_Idle = 2, Energon_Ability = 12, Heart_Japanize = 35,
            Heart_Magnet = 43, Heart_Ability = 50, Avoid = 51
        }
        public enum CharMode : int
        {
            Goofoth = Mode_dash
        }
        //複製できるギミックのID（Action_copyabilityの番号）
        public enum GimmickId : int
        {
            /// <summary>
            /// Explicit numbers with gaps; per the comment above they must match the numbering that
            /// Action_copyability uses.
            /// </summary>
            Heart_Fullcharge = 16, Fluville_Propeller = 17, Heart_Gouentou = 25, Heart_Dimensional_Toge = 28,
            Heart_Magnet_hand = 34, Fluville_Magnet = 35, Heart_Japanize = 43, Echo_1 = 44,
            Heart_Mille_Tiger = 45, Energon_Guruine = 47, Energon_Warp_start = 50, Garte_cannon = 51
        }
        //ダメージ量
        public enum DMG_TYPE : int
        {
            /// <summary>
            /// EXTENSION, IMPACT and SPECIAL all equal 8, so a stored 8 can't tell them apart, and
            /// Enum.ToString on 8 may return any of the three names.
            /// </summary>
            NATRUAL = 1, EXTENSION = 8, IMPACT = 8, SPECIAL = 8
        }
        //オブジェクトの要素（Obj_playerと同じ番号）
        public enum Elements : short
        {
            /// <summary>
            /// Backed by short, unlike the int-backed enums around it, so casting a value to and
            /// from int needs an explicit conversion.
            /// </summary>
            PLAYER = Obj_player, PLAYER_SHOT = Obj_effect
        }
        public enum ELEM : int
        {
            LIGHT_ELEMENT = Obj_player
        }
        public enum Mw : int
        {
            att_ica = Obj_player
        }
        public enum PLAYER_STAT : int
        {
            DASH = Act_status.Act_run
        }
        public enum Bounce : int
        {
            OVER_ROAD = Mode_dash
        }
        public enum CharaID : int
        {
            /// <summary>
            /// Aliases of Chara_num, giving CHARA_AI 0, CHARA_TAIL 3 and CHARA_MW 5.
            /// </summary>
            CHARA_AI = Chara_num.elsapa, CHARA_TAIL = Chara_num.tail, CHARA_MW = Chara_num.milia
        }
        public enum DIRECT : int
        {
            /// <summary>
            /// Signed unit values, +1 for right and -1 for left, unlike the zero-based enums above.
            /// </summary>
            RIGHT = 1, LEFT = -1
        }
        //乗ったときに働くギミックのID
        public enum GIMMICKE : int
        {
            /// <summary>
            /// Resolved through Gimmick: NORMAL_HEART 18, ICE_CUBE 30, NORMAL_KEY 40, SAVEPOINT 50
            /// and F_MS_BEAM 60.
            /// </summary>
            NORMAL_HEART = Gimmick.GimmickHeart, ICE_CUBE = Gimmick.ice_cube, NORMAL_KEY = Gimmick.key_b,
            SAVEPOINT = Gimmick.savepoint, F_MS_BEAM = Gimmick.bearhand
        }
        public enum JEWEL : int
        {
            /// <summary>
            /// Resolved through Gimmick: NORMAL 17 (toge_M), HARD 28 (toge_W) and EXTENTION 41
            /// (key_r).
            /// </summary>
            NORMAL = Gimmick.toge_M, HARD = Gimmick.toge_W, EXTENTION = Gimmick.key_r
        }
        public enum DWARFS : int
        {
            /// <summary>
            /// Equals Gimmick.uni, 32.
            /// </summary>
            DWARF_NORMAL = Gimmick.uni
        }
        public enum WEAPON : int
        {
            /// <summary>
            /// Equals Gimmick.Meteor, 47.
            /// </summary>
            MAGIC_STICK = Gimmick.Meteor
        }

        /// <summary>
        /// Three parallel per-key arrays indexed by DxLib key code. keyboard is the raw state read
        /// each frame, hitkey is that state after the WASD remap and the joypad merge, and trigger
        /// is 1 only on the frame a hitkey entry goes from 0 to 1.
        /// </summary>
        byte[] hitkey = new byte[object_max];
        byte[] keyboard = new byte[object_max];
        byte[] trigger = new byte[object_max];

        //クラス呼び出し宣言
        Systemgrafic_data system = new Systemgrafic_data();
        Random rand = new Random();

        //オブジェクト
        Gerden gerden = new Gerden();
        Objects obj = new Objects();
        material mat = new material();
        material gen_mat = new material();
        chara_data pl_data = new chara_data();
        Enemy_data en_data = new Enemy_data();
        gimmick_data gm_data = new gimmick_data();
        material_data mt_data = new material_data();
        shop_data shop_data = new shop_data();
        Effect ef = new Effect();
        Hit hit = new Hit();


        short[] toybox_table = new Int16[15] {
            11, 12, 17, 28, 20, 22, 25, 30, 31, 33, 36, 37, 38, 42, 45 };
        short[] hinamori_table = new Int16[25] {
            10, 13, 15, 14, 16, 16, 17, 28, 32, 20, 22, 24, 21, 30, 33, 36, 37, 42, 44, 34, 45, 49, 51, 52, 58 };
        bool[] craftable = new bool[object_max];
        /// <summary>
        /// Two replication slots; the save and load code read and write only the entry at repslot.
        /// </summary>
        int[] replicate_id = new int[2];
        int repslot_num = 1;
        int phantom_obj = -1;
        int pre_phantom_obj = -1;

        grafic_data graf_data = new grafic_data();
        effect_data ef_data = new effect_data();


        //ズーム倍率
        double zoom_extend = 1.0;
        string zoom_type = "";
        int slow_fskip = 2;


        //マップデータ宣言
        stage_data st_data = new stage_data();

        short mask_count = 30;
        short mask_pal = 255;

        /// <summary>
        /// Eight tile layers of 1024 by 1024 shorts take 8 × 1024 × 1024 × 2 bytes, 16 MiB. Each
        /// single 1024 by 1024 layer below takes 2 MiB.
        /// </summary>
        short[,,] stage_chip = new Int16[8, 1024, 1024];
        short[,] mask_layer = new Int16[1024, 1024];
        short[,] cover_layer = new Int16[1024, 1024];
        short[,] map_collision = new Int16[1024, 1024];
        short[,] map_conduction = new Int16[1024, 1024];
        /// <summary>
        /// Parallel arrays sharing one index of 0 to 255: a run flag, a position and a counter for
        /// each entry.
        /// </summary>
        bool[] conduct_run = new bool[256];
        short[] conduct_x = new Int16[256];
        short[] conduct_y = new Int16[256];
        short[] conduct_cnt = new Int16[256];

        /// <summary>
        /// Parallel per-spawn arrays, 256 entries each, all sharing one index.
        /// </summary>
        public bool[] st_spone = new bool[256];
        public int[] st_resp_id = new int[256];
        public bool[] st_check_sp = new bool[256];
        public bool[] st_splimit = new bool[256];
        short[] event_spone_id = new Int16[256];

        int wind_direct = -1;
        int stage_id = 1;
        int stage_room = 4;
        int bgm_id = -1;
        int bchange_lim = 30;
        /// <summary>
        /// Both tables are 27 rows of 15 entries and are meant to be read with the same row and
        /// column.
        /// </summary>
        int[,] create_const = new int[27, 15];
        int[,] create_pictid = new int[27, 15];
        int[] create_gimrest = new int[5];



        /// <summary>
        /// Per-save-slot summaries for the three slot files save_0 to save_2, filled by
        /// Collector_load. Save_datasave also refreshes gimheart_num and gimcopy_num for the
        /// current slot file_cy.
        /// </summary>
        int[] goal_num = new int[3];
        int[] gimheart_num = new int[3];
        int[] gimcopy_num = new int[3];
        int[] charaicon = new int[3];
        bool[] datacleared = new bool[3];

        public int bgm_vol = 100;
        public int se_vol = 100;
        public int sptype = 1;
        /// <summary>
        /// Joypad bit masks. keyinput tests entries 0 to 5 against the pad state, and the config
        /// file stores all eight on its first line.
        /// </summary>
        int[] joy_key = new int[8];
        int decan_reverse = 1;
        /// <summary>
        /// Each pair is the other swapped: instdec and instcan hold Draw_string button escapes
        /// (\b[1] draws system.button[0]), and Key_decide and Key_cancel swap key codes 44 and 46,
        /// which keyinput's comments call z and c.
        /// </summary>
        string[] instdec = { "\\b[1]", "\\b[3]" };
        string[] instcan = { "\\b[3]", "\\b[1]" };
        int[] Key_decide = { 44, 46 };
        int[] Key_cancel = { 46, 44 };

        //ゲーム常時参照用変数
        bool[] stage_clear = new bool[stage_max] { false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false};
        /// <summary>
        /// Like stage_clear above, this initializer lists 64 entries. C# requires a sized array
        /// initializer to match its constant size, so stage_max has to be 64 for both to compile.
        /// </summary>
        bool[] gimmick_heart = new bool[stage_max] { false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false, false, false, false, false, false, false,
                                    false, false, false, false};
        /// <summary>
        /// Saved as one comma list under the &lt;copy&gt; tag and restored in order until an empty
        /// field.
        /// </summary>
        bool[] gimmick_copy = new bool[gimmick_max];

        short buy_count = 31;
        short money_count = 30;

        //マップセレクト構造体
        short[,] root_layer = new Int16[Area_max_x, Area_max_y];
        short[,] number_layer = new Int16[Area_max_x, Area_max_y];
        int[] number_x = new int[64];
        int[] number_y = new int[64];
        short[,] area_pos = new Int16[,] { { 6, 6 }, { 0, 1 }, { 5, 2 }, { 4, 3 }, { 7, 7 } };
        /// <summary>
        /// Index 9 is null, so area = area_name[area_cursor] is only meaningful for cursors 0 to 8.
        /// </summary>
        string[] area_name = new String[10] { "SpringHopper", "SeasidePanic", "SunScraper", "SweetsParadigm", "StarFuryMountain",
                        "SuperGimmickLand", "SecretRainbow", "StarLightExtraGarden", "Worldmap_D", null };
        /// <summary>
        /// Ten entries, one per area_name slot, at the same index.
        /// </summary>
        int[] stage_number = new int[10] { 6, 6, 6, 6, 6, 6, 6, 8, 5, 7 };
        int[] stage_ini = new int[9];
        string area = "";
        /// <summary>
        /// Per-stage records. Of these, only recode_time goes into the save file, in the
        /// &lt;stagedat_1&gt; section.
        /// </summary>
        int[] recode_life = new int[stage_max];
        int[] recode_deth = new int[stage_max];
        int[] recode_direct = new int[stage_max];
        int[] recode_resource = new int[stage_max];
        int[] recode_time = new int[stage_max];
        int Player_hp = 4;

        //セーブデータ構造体
        int GenMoney = StartMoney;
        bool[] craft_menu = new bool[16] { false, false, false, false, false, false,
                            false, false, false, false, false, false, false,
                            false, false, false };
        int[] craft_obj = new int[16];
        /// <summary>
        /// One unlock flag per recipe. Save_dataload rebuilds recipe_table from it by packing the
        /// indices of the true entries at the front.
        /// </summary>
        bool[] recipe = new bool[16] {false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false};
        int[] recipe_table = new int[16];

        string[] chara_name = new string[] {"elsapa", "dolce", "lion", "tail", "valletta", "milia", "drake", "kurousa_nd", "kurousa_ea"};

        /// <summary>
        /// Eight entries, so Chara_num.kurousa_ea (8) is left out of this list, while chara_name
        /// keeps all nine.
        /// </summary>
        short[] chracter_id = new Int16[8]{(short)Chara_num.elsapa, (short)Chara_num.dolce, (short)Chara_num.lion, (short)Chara_num.tail, (short)Chara_num.valletta,
                            (short)Chara_num.milia, (short)Chara_num.drake, (short)Chara_num.kurousa_nd};

        //サウンドエフェクト
        Soundeffect_data se_data = new Soundeffect_data();
        Backgroundmusic_data bgm_data = new Backgroundmusic_data();

        //カラー取得補助
        bool Trial_flag = true;
        int[] colch_x = new int[object_max];
        int[] colch_y = new int[object_max];
        short[] coltype = new Int16[object_max];

        //画面点滅処理
        short flash_time = 60;
        short flash_r = 255;
        short flash_g = 255;
        short flash_b = 255;

        //イベント
        //イベント用構造体
        Event_data ev_data = new Event_data();
        picture pict = new picture();
        int evread_id = -1;

        int type_event = -1;
        string message_str = "";
        int mes_window_id = -1;
        string mes_name = "";
        string mes_letter = "";
        Window win = new Window();
        string[] opt_string = new string[4];
        bool[] anyst_exist = new bool[32];
        string[] any_strings = new string[32];
        double[] anyst_x = new double[32];
        double[] anyst_y = new double[32];
        bool[] anyst_edge = new bool[32];
        bool[] anyst_follow = new bool[32];
        short[] anyst_followid = new Int16[32];
        int[] anyst_followelem = new int[32];

        int mpage_dir = 1;

        /// <summary>
        /// The UTF-8 bytes of this string become the AES key in Encrypt and Decrypt. Changing it
        /// makes existing save files unreadable, since decryption would use a different key.
        /// </summary>
        string En_passward = "SAVE_KEY_PLACEHOLDER";
        Database DB = new Database();
        save_data save = new save_data();


        /// <summary>
        /// Draws one glyph at a time from position (_txtx, _txty), reading backslash escapes
        /// inline. \n starts a new row, \c[n] picks a colour, \b[n] draws button icon n, \&gt; can
        /// extend the length to process, and \^ sets the nonstop message flags. Returns the length
        /// actually used, which is _strlen unless \&gt; grew it.
        /// </summary>
        private int Draw_string(string _strings, int _txtx, int _txty, int _strlen, bool Edge, bool defaultxt)
        {
            string str = _strings;
            string moji;
            int strlen = _strlen;
            int txtx = _txtx;
            int txty = _txty;
            int x = 0, y = 0, n = 0;
            uint col = DX.GetColor(0, 0, 0);
            int fontsize = Fontsize;
            int pixsize = Fontsize;


            // Default text switches to the plain DxLib font at a fixed 18-pixel step, instead of
            // the Fontsize step used with the font handles.
            if (defaultxt)
            {
                fontsize = 18;
                pixsize = 18;
            }
            // strlen counts raw characters, escape sequences included, so the caller passes the
            // length of the marked-up string and not the number of glyphs shown.
            for (int i = 0; i < strlen; i++)
            {
                moji = str.Substring(i, 1);
                if (moji == "\\")
                {
                    // Skips the backslash so moji becomes the escape letter.
                    i++;
                    moji = str.Substring(i, 1);
                    if (moji == "n")
                    {
                        // Rows advance by pixsize pixels, and x returns to the left edge.
                        y++;
                        n = 0;
                        x = 0;
                        continue;
                    }
                    else if (moji == "c")
                    {
                        string param;
                        Int16 num;
                        Int16 col_num;
                        // Parses "[digits]". After this increment i sits on '['. num is the
                        // distance to the next ']', the digits are the num - 1 characters after
                        // '[', and i moves onto ']' so the loop's own increment steps past it. For
                        // "\c[10]" with '[' at 2: ']' is at 5, num = 3, param = "10" and i = 5.
                        i++;
                        num = (Int16)(str.IndexOf("]", i) - i);
                        param = str.Substring(i + 1, num - 1);
                        i = i + num;
                        col_num = Convert.ToInt16(param);
                        // Only numbers 0 to 10 change the colour; any other number keeps the
                        // current one. The colour stays in effect until the next \c.
                        if (col_num == 0) col = DX.GetColor(0, 0, 0); //black
                        if (col_num == 1) col = DX.GetColor(255, 255, 255); //white
                        if (col_num == 2) col = DX.GetColor(224, 0, 0); //red
                        if (col_num == 3) col = DX.GetColor(0, 224, 0); //green
                        if (col_num == 4) col = DX.GetColor(0, 0, 224); //blue
                        if (col_num == 5) col = DX.GetColor(96, 96, 224); //lightblue
                        if (col_num == 6) col = DX.GetColor(192, 160, 48); //yellow
                        if (col_num == 7) col = DX.GetColor(48, 192, 80); //lightgreen
                        if (col_num == 8) col = DX.GetColor(192, 192, 192); //gray
                        if (col_num == 9) col = DX.GetColor(160, 32, 160); // purple
                        if (col_num == 10) col = DX.GetColor(237, 132, 237);
                        continue;
                    }
                    else if (moji == "b")
                    {
                        string param;
                        Int16 num;
                        Int16 but_num;
                        i++;
                        // Same bracket parsing as \c. The number is 1-based, so \b[1] draws
                        // system.button[0], and \b[0] would index -1.
                        num = (Int16)(str.IndexOf("]", i) - i);
                        param = str.Substring(i + 1, num - 1);
                        i = i + num;
                        but_num = Convert.ToInt16(param);
                        // The icon is drawn centred 16 pixels right of and below the glyph cell,
                        // so it sits over a 32-pixel cell, yet only one fontsize of width is
                        // advanced after it.
                        DX.DrawRotaGraph(txtx + x + 16, txty + pixsize * y + 16, 1, 0, system.button[but_num - 1], 1);
                        x = x + fontsize;
                        n++;
                        continue;
                    }
                    else if (moji == ">")
                    {
                        // Searches from the escape for the next 'n' character and raises strlen to
                        // its position if that lies further on, so text up to that point is also
                        // processed.
                        for (int j = i; j < str.Length; j++)
                        {
                            if (str.Substring(j, 1) == "n")
                            {
                                if (strlen < j)
                                {
                                    strlen = j;
                                }
                                break;
                            }
                        }
                        continue;
                    }
                    else if (moji == "^")
                    {
                        // Sets the shared message flags nonstop_mes and control_stop and draws
                        // nothing.
                        nonstop_mes = true;
                        control_stop = false;
                        continue;
                    }
                }
                if (moji == "\t")
                {
                    // A tab advances two full-width glyph cells without drawing.
                    x = x + (fontsize * 2);
                    continue;
                }
                // Edge text uses Futi_handle with a white outline colour; otherwise default text
                // uses DxLib's built-in font and the rest uses Font_handle.
                if (Edge)
                {
                    DX.DrawStringToHandle(txtx + x, txty + pixsize * y, moji, col, Futi_handle, DX.GetColor(255, 255, 255));
                }
                else if (defaultxt)
                {
                    DX.DrawString(txtx + x, txty + pixsize * y, moji, col);
                }
                else
                {
                    DX.DrawStringToHandle(txtx + x, txty + pixsize * y, moji, col, Font_handle);
                }

                // Half-width characters (one Shift_JIS byte) advance half a cell; for a fontsize
                // of 18 that is 9 pixels, and 18 for everything else.
                if (isHankaku(moji))
                {
                    x = x + (fontsize / 2);
                }
                else
                {
                    x = x + fontsize;
                }
                n++;
            }
            return strlen;
        }

        /// <summary>
        /// Shift_JIS codes half-width characters in one byte and full-width ones in two. The two
        /// tests below compare the byte count with the character count.
        /// </summary>
        private static Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");

        public static bool isZenkaku(string str)
        {
            // True when every character takes two bytes; for a one-character string, this means a
            // full-width character.
            return (sjisEnc.GetByteCount(str) == str.Length * 2);
        }

        public static bool isHankaku(string str)
        {
            // True when every character takes one byte, which is how Draw_string picks the
            // half-width step.
            return (sjisEnc.GetByteCount(str) == str.Length);
        }

        /// <summary>
        /// Moves a menu cursor by one on a press edge: up (200) or left (203) subtracts one, down
        /// (208) or right (205) adds one, and each plays the select sound. The result wraps once
        /// into 0 to _max - 1. With _max = 5, going up from 0 gives -1 and then 4. Pressing both
        /// directions in one frame leaves the cursor where it was.
        /// </summary>
        private int choose(int _cursor, int _max)
        {
            int pre_cursor = _cursor;
            if (trigger[200] == 1 || trigger[203] == 1)
            {
                pre_cursor--;
                Action_se_player("select_3.wav");
            }
            if (trigger[208] == 1 || trigger[205] == 1)
            {
                pre_cursor++;
                Action_se_player("select_3.wav");

            }
            if (pre_cursor >= _max)
            {
                pre_cursor = pre_cursor - _max;
            }
            if (pre_cursor < 0)
            {
                pre_cursor = pre_cursor + _max;
            }
            return pre_cursor;
        }

        private void keyinput()
        {
            int i;
            int joy_st;
            // Snapshot of last frame's merged state, needed to find the keys that were just
            // pressed at the end.
            byte[] pre_key = new byte[object_max];
            int[] wasd_key = new int[4];

            for (i = 0; i < object_max; i++)
            {
                pre_key[i] = hitkey[i];
            }
            // Raw keyboard state is kept in keyboard unchanged, because keybord_user below
            // compares it with the remapped, pad-merged hitkey.
            DX.GetHitKeyStateAll(keyboard);
            joy_st = DX.GetJoypadInputState(DX.DX_INPUT_PAD1);
            keyboard.CopyTo(hitkey, 0);

            // The arrow-key states are saved before the remap overwrites them, so they can be
            // moved onto the action keys.
            wasd_key[0] = hitkey[203];
            wasd_key[1] = hitkey[208];
            wasd_key[2] = hitkey[205];
            wasd_key[3] = hitkey[200];

            // The order matters: the W, A, S and D slots (17, 30, 31, 32) are read into the arrow
            // slots before slots 30, 31 and 32 are overwritten with the old arrow, Ctrl and Shift
            // states.
            if (wasd_move == 1) //wasdキー移動
            {
                hitkey[208] = hitkey[31]; //s→下キー
                hitkey[200] = hitkey[17]; //w→上キー
                hitkey[205] = hitkey[32]; //d→右キー
                hitkey[203] = hitkey[30]; //a→左キー
                hitkey[44] = (byte)wasd_key[0]; //左→z
                hitkey[46] = (byte)wasd_key[1]; //下→c
                hitkey[45] = (byte)wasd_key[2]; //右→x
                hitkey[30] = (byte)wasd_key[3]; //上→a
                hitkey[31] = hitkey[157]; //S  CTRL→S
                hitkey[32] = hitkey[54]; //D  SHIFT→D
            }
            // Pad directions can only set a key, never clear it, so a key counts as down if either
            // the keyboard or the pad holds it.
            if ((joy_st & 0x0001) == 0x0001)
            {
                hitkey[208] = 1; //十字キー下
            }
            if ((joy_st & 0x0008) == 0x0008)
            {
                hitkey[200] = 1; //十字キー上
            }
            if ((joy_st & 0x0004) == 0x0004)
            {
                hitkey[205] = 1; //十字キー右
            }
            if ((joy_st & 0x0002) == 0x0002)
            {
                hitkey[203] = 1; //十字キー左
            }
            // A pad button counts as pressed only when all bits of its joy_key mask are set in the
            // pad state.
            if ((joy_st & joy_key[0]) == joy_key[0])
            {
                hitkey[44] = 1; //1b z
            }
            if ((joy_st & joy_key[1]) == joy_key[1])
            {
                hitkey[45] = 1; //2b x
            }
            if ((joy_st & joy_key[2]) == joy_key[2])
            {
                hitkey[46] = 1; //3b c
            }
            if ((joy_st & joy_key[3]) == joy_key[3])
            {
                hitkey[30] = 1; //4b a
            }
            if ((joy_st & joy_key[4]) == joy_key[4])
            {
                hitkey[31] = 1; //5b s
            }
            if ((joy_st & joy_key[5]) == joy_key[5])
            {
                hitkey[32] = 1; //6b d
            }

            //最後に押したほうのデバイス操作が有効
            if (keyboard[46] == 1)
            {
                keybord_user = true;
            }
            else if (hitkey[46] == 1)
            {
                keybord_user = false;
            }

            // trigger is rebuilt every frame: 1 only where the key is down now and was up in the
            // previous frame, so holding a key yields a single trigger.
            for (i = 0; i < object_max; i++)
            {
                trigger[i] = 0;
                if ((hitkey[i] == 1) && (pre_key[i] == 0))
                {
                    trigger[i] = 1;
                }
            }

        }

        /// <summary>
        /// Takes the elapsed milliseconds since Start_time and splits them into minute and second
        /// through Time_converter.
        /// </summary>
        public void Clear_timer()
        {
            Now_time = DX.GetNowCount();
            clear_time = Now_time - Start_time;
            Time_converter(clear_time);
        }

        private void Time_converter(int time)
        {
            // Milliseconds are truncated to whole seconds. For 125300 ms this gives 125 s, so
            // second = 5 and minute = 2.
            time = time / 1000;
            second = time % 60;
            minute = time / 60;
            // Past 99 minutes both fields are pinned to 99 so the display stays two digits each.
            // For example, the 5999999 ms default record gives 99:59, just under the pin.
            if (minute > 99)
            {
                minute = 99;
                second = 99;
            }
        }

        private void C_write(string str)
        {
            // Console output only happens when debug is set.
            if (debug)
            {
                Console.Write(str);
            }
        }

        private void Draw_cursor(int type, int x, int y)
        {
            int ret = 0, id = 0;
            int mode;
            // Each cursor type owns two consecutive frames in system.cursor: type 1 uses frames 2
            // and 3.
            id = type * 2;
            cursor_count++;
            // cursor_count cycles 0 to 59, and count / 10 % 2 switches between the two frames
            // every 10 calls, so one call per frame blinks them.
            if (cursor_count == 60)
            {
                cursor_count = 0;
            }
            mode = cursor_count / 10 % 2;
            if (mode == 1)
            {
                ret = 1;
            }
            else
            {
                ret = 0;
            }
            DX.DrawRotaGraph(x + 16, y + 16, 1, 0, system.cursor[ret + id], 1);
        }

        /// <summary>
        /// Fills the gauge left to right with a gradient that starts at the given colour and nears
        /// white at the full width x2 - x1. Only percent of that width is drawn. With width 100,
        /// percent 40 and Red 55, columns 0 to 39 are drawn, ratioR is 2.2, and the last column's
        /// red is 55 + (int)(2.2 × 39) = 140.
        /// </summary>
        private void Draw_gage(int x1, int y1, int x2, int y2,
                           int Red, int Green, int Blue, int percent)
        {
            int width = x2 - x1;
            double drawlen = ((double)width * (double)percent) / 100.0;
            double ratioR = (double)(255 - Red) / (double)width;
            double ratioG = (double)(255 - Green) / (double)width;
            double ratioB = (double)(255 - Blue) / (double)width;
            // A zero width makes drawlen 0, so nothing is drawn even though the ratios divide by
            // zero in floating point.
            for (int i = 0; i < drawlen; i++)
            {
                DX.DrawBox(x1 + i, y1, x1 + i + 1, y2,
                    DX.GetColor(Red + (int)(ratioR * i), Green + (int)(ratioG * i), Blue + (int)(ratioB * i)), 1);
            }
        }


        /// <summary>
        /// Resets progress to a new game and writes it straight to the current slot file
        /// save_&lt;file_cy&gt;.sav. Every stage time starts at 5999999 ms, and all clear, heart,
        /// copy and recipe flags start false.
        /// </summary>
        public void Savedata_maker()
        {
            stage_cursor = 0;
            for (int i = 0; i < stage_max; i++)
            {
                recode_time[i] = 5999999;
                stage_clear[i] = false;
                gimmick_heart[i] = false;
            }
            for (int i = 0; i < gimmick_max; i++)
            {
                gimmick_copy[i] = false;
            }
            for (int i = 0; i < recipe.Length; i++)
            {
                recipe[i] = false;
            }
            GenMoney = StartMoney;
            playchara_id = (int)Chara_num.elsapa;
            Player_hp = 4;
            replicate_id[repslot] = -1;
            gimmick_memorie = false;
            charge_shot = false;
            area_cursor = 0;
            area = area_name[area_cursor];
            area_x = 1;
            area_y = 0;

            Save_datasave("save_" + file_cy.ToString() + ".sav");
        }

        //セーブ機能　暗号化有
        private void Save_datasave(String _filePath)
        {
            String data = "";
            String TEMP_PATH = "temp.sav";
            int i;
            int gh_num = 0;
            int gc_num = 0;
            int st_num = 0;
            StreamWriter sw = new StreamWriter(TEMP_PATH, false, Encoding.ASCII);


            // Counts the cleared stages and collected hearts for the <clear> summary line, which
            // Collector_load reads without loading the whole save.
            for (i = 0; i < stage_max; i++)
            {
                if (stage_clear[i])
                {
                    st_num++;
                }
                if (gimmick_heart[i])
                {
                    gh_num++;
                }
            }
            // Refreshes the slot summary in memory so the select screen shows the new counts
            // without another Collector_load.
            gimheart_num[file_cy] = gh_num;
            for (i = 0; i < gimmick_max; i++)
            {
                if (gimmick_copy[i])
                {
                    gc_num++;
                }
            }
            gimcopy_num[file_cy] = gc_num;
            data += "<area>" + sw.NewLine;
            data += area_cursor.ToString() + sw.NewLine;
            data += "<clear>" + sw.NewLine;
            data += gh_num.ToString() + ",";
            data += gc_num.ToString() + ",";
            data += st_num.ToString() + sw.NewLine; ;
            data += "<chara>" + sw.NewLine;
            data += playchara_id.ToString() + sw.NewLine;
            data += "<common>" + sw.NewLine;
            data += GenMoney.ToString();
            data += sw.NewLine;
            data += "<recipe>" + sw.NewLine;
            // Each value is followed by a comma, so the line ends in an empty field, where the
            // loader's parse loops stop.
            for (i = 0; i < recipe.Length; i++)
            {
                data = data + recipe[i].ToString() + ",";
            }
            data += sw.NewLine; ;
            data += "<copy>" + sw.NewLine;
            for (i = 0; i < gimmick_copy.Length; i++)
            {
                data = data + gimmick_copy[i].ToString() + ",";
            }
            data += sw.NewLine;
            data += "<elsapa_stat>" + sw.NewLine;
            data = data + Player_hp.ToString() + ",";
            data = data + replicate_id[repslot].ToString() + ",";
            data = data + gimmick_memorie.ToString() + ",";
            data += charge_shot.ToString();
            data += sw.NewLine;
            data += "<stagedat_1>" + sw.NewLine;
            // One line per stage: record time, clear flag and heart flag, in the order that
            // Save_dataload splits them.
            for (i = 0; i < stage_max; i++)
            {
                data = data + recode_time[i].ToString() + ",";
                data = data + stage_clear[i].ToString() + ",";
                data = data + gimmick_heart[i].ToString() + sw.NewLine;
            }
            data += "<elsapa_clear>" + sw.NewLine;
            data = data + stage_clear[stage_ini[6] + 4].ToString() + sw.NewLine;
            sw.Write(data);
            sw.Close();
            // The plaintext exists on disk only until this call finishes; if Encrypt throws, it
            // deletes temp.sav itself before rethrowing.
            Encrypt(TEMP_PATH, _filePath, En_passward);
            File.Delete(TEMP_PATH);
        }

        //セーブ読み込み
        public void Save_dataload(String _filePath)
        {
            // Decrypts the slot into temp.sav, parses it with save.Load_savedata and applies each
            // section by its tag, so sections may come in any order. Afterwards it deletes the
            // temp file, sets the map position from area_cursor and switches on the ability flags.
            String TEMP_PATH = "temp.sav";
            String[] txt = new string[gimmick_max];

            Decrypt(_filePath, TEMP_PATH, En_passward);
            save.Load_savedata(TEMP_PATH);
            {
                int i;
                int j;
                for (i = 0; i < save.element.Length; i++)
                {
                    if (save.element[i] == "chara")
                    {
                        playchara_id = Convert.ToInt16(save.text[i, 0]);
                    }
                    if (save.element[i] == "area")
                    {
                        area_cursor = Convert.ToInt16(save.text[i, 0]);
                        area = area_name[area_cursor];
                    }
                    if (save.element[i] == "stagedat_1")
                    {
                        for (j = 0; j < stage_max; j++)
                        {
                            // Splits on comma or semicolon; fields 0 to 2 are time, clear flag and
                            // heart flag, in the order Save_datasave writes them.
                            txt = save.text[i, j].Split(new char[2] { ',', ';' });
                            recode_time[j] = Convert.ToInt32(txt[0]);
                            stage_clear[j] = Convert.ToBoolean(txt[1]);
                            gimmick_heart[j] = Convert.ToBoolean(txt[2]);
                        }
                    }
                    if (save.element[i] == "common")
                    {
                        txt = save.text[i, 0].Split(new char[2] { ',', ';' });
                        GenMoney = Convert.ToInt32(txt[0]);
                    }
                    if (save.element[i] == "elsapa_stat")
                    {
                        txt = save.text[i, 0].Split(new char[2] { ',', ';' });
                        // Fields are applied by position, so a shorter line only sets the first
                        // values and leaves the rest as they were.
                        for (j = 0; j < txt.Length; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    Player_hp = Convert.ToInt32(txt[j]);
                                    break;
                                case 1:
                                    replicate_id[repslot] = Convert.ToInt32(txt[j]);
                                    break;
                                case 2:
                                    gimmick_memorie = Convert.ToBoolean(txt[j]);
                                    break;
                                case 3:
                                    charge_shot = Convert.ToBoolean(txt[j]);
                                    break;
                            }
                        }
                    }
                    if (save.element[i] == "copy")
                    {
                        char[] charArraySeparators = new char[2] { ',', ';' };
                        String[] copy_stat;
                        copy_stat = save.text[i, 0].Split(charArraySeparators);

                        for (j = 0; j < copy_stat.Length; j++)
                        {
                            // Stops at the empty field after the trailing comma; an index past
                            // gimmick_copy's length would throw.
                            if (copy_stat[j] == "")
                            {
                                break;
                            }
                            gimmick_copy[j] = Convert.ToBoolean(copy_stat[j]);
                        }
                    }
                    if (save.element[i] == "recipe")
                    {
                        char[] charArraySeparators = new char[2] { ',', ';' };
                        String[] recipe_data;
                        recipe_data = save.text[i, 0].Split(charArraySeparators);

                        // Rebuilds recipe_table and recipe_num from the flags: for True,False,True
                        // the table starts 0, 2 and recipe_num ends at 2.
                        recipe_num = 0;
                        for (j = 0; j < 16; j++)
                        {
                            if (recipe_data[j] == "")
                            {
                                break;
                            }
                            else
                            {
                                recipe[j] = Convert.ToBoolean(recipe_data[j]);
                                if (recipe[j])
                                {
                                    recipe_table[recipe_num] = j;
                                    recipe_num++;
                                }
                            }
                        }
                    }
                    if (save.element[i] == "elsapa_clear")
                    {
                        // Converts the saved True or False into 1 or 0.
                        elsapa_clear = Convert.ToInt16(Convert.ToBoolean(save.text[i, 0]));
                    }
                    if (save.element[i] == "end")
                    {
                        break;
                    }
                }
            }
            File.Delete(TEMP_PATH);

            // Maps area_cursor to map coordinates. Cursors 0 to 6 are handled, and any other value
            // leaves area_x and area_y unchanged.
            switch (area_cursor)
            {
                case 0:
                    area_x = 1;
                    area_y = 0;
                    break;
                case 1:
                    area_x = 1;
                    area_y = 1;
                    break;
                case 2:
                    area_x = 2;
                    area_y = 1;
                    break;
                case 3:
                    area_x = 3;
                    area_y = 1;
                    break;
                case 4:
                    area_x = 3;
                    area_y = 0;
                    break;
                case 5:
                    area_x = 2;
                    area_y = 0;
                    break;
                case 6:
                    area_x = 0;
                    area_y = 0;
                    break;
            }

            // These flags are only ever switched on here; a save with false values leaves whatever
            // state was already set.
            if (gimmick_memorie)
            {
                gimemori_on = true;
            }
            if (charge_shot)
            {
                chargesh_on = true;
            }
        }

        public void Save_datadelete(String _filePath)
        {
            File.Delete(_filePath);
        }

        /// <summary>
        /// Reads only the summary sections (clear counts, character icon and final clear flag) from
        /// each of the three slot files, for the slot select screen. A slot with no file keeps its
        /// previous summary values.
        /// </summary>
        public void Collector_load()
        {
            String TEMP_PATH = "temp.sav";
            String FilePath = "save.sav";
            String[] txt = new string[gimmick_max];
            int i, j;

            for (i = 0; i < 3; i++)
            {
                FilePath = "save_" + i.ToString() + ".sav";
                if (File.Exists(FilePath))
                {
                    Decrypt(FilePath, TEMP_PATH, En_passward);
                    save.Load_savedata(TEMP_PATH);
                    for (j = 0; j < save.element.Length; j++)
                    {
                        if (save.element[j] == "clear")
                        {
                            txt = save.text[j, 0].Split(new char[2] { ',', ';' });
                            gimheart_num[i] = Convert.ToInt32(txt[0]);
                            gimcopy_num[i] = Convert.ToInt32(txt[1]);
                            // A <clear> line with only two fields leaves goal_num unchanged for
                            // that slot.
                            if (txt.Length >= 3)
                            {
                                goal_num[i] = Convert.ToInt32(txt[2]);
                            }

                        }
                        if (save.element[j] == "chara")
                        {
                            charaicon[i] = Convert.ToInt32(save.text[j, 0]);
                        }
                        if (save.element[j] == "elsapa_clear")
                        {
                            datacleared[i] = Convert.ToBoolean(save.text[j, 0]);
                        }
                    }
                    // The temp file is only deleted for a slot that existed and was decrypted, so
                    // an exception while parsing leaves it on disk.
                    File.Delete(TEMP_PATH);

                }
            }
        }

        /// <summary>
        /// Writes a default config.txt and applies the same values in memory: pad masks 0x0010 to
        /// 0x0400 for buttons 1 to 7, both volumes 80, and fullsc 1. The line order is pad masks,
        /// volumes, fullscreen, sptype and then the dash, down and decide/cancel flags, the layout
        /// that Config_load reads by row and column.
        /// </summary>
        public void Config_make()
        {
            String data = "";
            StreamWriter sw = new StreamWriter("config.txt", false, Encoding.ASCII);
            data = data + 0x0010.ToString() + ",";
            data = data + 0x0020.ToString() + ",";
            data = data + 0x0040.ToString() + ",";
            data = data + 0x0080.ToString() + ",";
            data = data + 0x0100.ToString() + ",";
            data = data + 0x0200.ToString() + ",";
            data += 0x0400.ToString();
            joy_key[0] = 0x0010;
            joy_key[1] = 0x0020;
            joy_key[2] = 0x0040;
            joy_key[3] = 0x0080;
            joy_key[4] = 0x0100;
            joy_key[5] = 0x0200;
            joy_key[6] = 0x0400;
            bgm_vol = 80;
            se_vol = 80;
            fullsc = 1;
            data += sw.NewLine;
            data = data + bgm_vol.ToString() + "," + se_vol.ToString();
            data += sw.NewLine;
            data += fullsc.ToString();
            data += sw.NewLine;
            data += sptype.ToString();
            data += sw.NewLine;
            data = data + button_dash.ToString() + "," + simple_down.ToString() + "," + decan_reverse.ToString();
            sw.Write(data);
            sw.Close();
        }

        public void Config_save()
        {
            String data = "";
            StreamWriter sw = new StreamWriter("config.txt", false, Encoding.ASCII);
            // Writes all eight masks joined by commas, with no trailing comma, unlike the save
            // file's lists.
            for (int i = 0; i < 8; i++)
            {
                data = data + joy_key[i].ToString();
                if (i < 7)
                {
                    data = data + ",";
                }
            }
            data += sw.NewLine;
            data = data + bgm_vol.ToString() + "," + se_vol.ToString();
            data += sw.NewLine;
            data += fullsc.ToString();
            data += sw.NewLine;
            data += sptype.ToString();
            data += sw.NewLine;
            data = data + button_dash.ToString() + "," + simple_down.ToString() + "," + decan_reverse.ToString();
            sw.Write(data);
            sw.Close();
        }

        public void Config_load()
        {
            String filepath = "config.txt";
            // The config is read as a table of rows and fields, so row 0 field 3 is the fourth pad
            // mask. Each value is converted with Convert.ToInt32, which throws on a missing or
            // non-numeric field.
            String[,] asking_info = DB.Load_database(filepath);
            for (int i = 0; i < 8; i++)
            {
                joy_key[i] = Convert.ToInt32(asking_info[0, i]);
            }
            bgm_vol = Convert.ToInt32(asking_info[1, 0]);
            se_vol = Convert.ToInt32(asking_info[1, 1]);
            fullsc = Convert.ToInt32(asking_info[2, 0]);
            sptype = Convert.ToInt32(asking_info[3, 0]);
            button_dash = Convert.ToInt32(asking_info[4, 0]);
            simple_down = Convert.ToInt32(asking_info[4, 1]);
            decan_reverse = Convert.ToInt32(asking_info[4, 2]);
        }

        /// <summary>
        /// Encrypts a file with AES-128 in CBC mode with PKCS7 padding. The output is the 16-byte
        /// IV followed by the ciphertext, which is the layout Decrypt expects.
        /// </summary>
        static public void Encrypt(string filepath, string outfilepath, string password)
        {
            var aes = new AesCryptoServiceProvider();
            aes.BlockSize = 128;
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // A fresh random IV per save means the same data encrypts differently each time, which
            // is why the IV has to be stored in the file.
            aes.GenerateIV();
            var IV = aes.IV;
            byte[] bPassword = System.Text.Encoding.UTF8.GetBytes(password);
            byte[] bKey = new byte[16];
            // The key is the password's UTF-8 bytes cut or zero-padded to 16: a 5-byte password
            // fills bytes 0 to 4, and bytes 5 to 15 are 0. Only the first 16 bytes of a longer
            // password count.
            for (int i = 0; i < 16; i++)
            {
                if (i < bPassword.Length)
                {
                    bKey[i] = bPassword[i];
                }
                else
                {
                    bKey[i] = 0;
                }
            }
            aes.Key = bKey;
            ICryptoTransform encryptor = aes.CreateEncryptor();

            try
            {
                using (FileStream outFStream = new FileStream(outfilepath, FileMode.Create, FileAccess.Write))
                {
                    // The IV is written in the clear before the CryptoStream is wrapped around the
                    // same file stream.
                    outFStream.Write(IV, 0, 16);

                    using (CryptoStream outStream = new CryptoStream(outFStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (FileStream inFStream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                        {
                            byte[] bin = new byte[1024];
                            int readSize;
                            // Copies in 1024-byte chunks; disposing the CryptoStream at the end of
                            // its using block writes the final padded block.
                            while ((readSize = inFStream.Read(bin, 0, bin.Length)) > 0)
                            {
                                outStream.Write(bin, 0, readSize);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("The process failed: " + ex.ToString());
                // On any failure the input file is deleted before the exception is rethrown; for
                // Save_datasave that input is temp.sav.
                File.Delete(filepath);
                throw;
            }

        }

        /// <summary>
        /// Reverses Encrypt: it reads the first 16 bytes of the file as the IV, derives the key the
        /// same way, and streams the remaining bytes through the decryptor into outfilepath.
        /// </summary>
        static public void Decrypt(string filepath, string outfilepath, string password)
        {
            var aes = new AesCryptoServiceProvider();
            aes.BlockSize = 128;
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            byte[] bPassword = System.Text.Encoding.UTF8.GetBytes(password);
            byte[] bKey = new byte[16];
            // This key derivation has to match Encrypt's byte for byte, or the final block's
            // padding check fails.
            for (int i = 0; i < 16; i++)
            {
                if (i < bPassword.Length)
                {
                    bKey[i] = bPassword[i];
                }
                else
                {
                    bKey[i] = 0;
                }
            }

            byte[] IV = new byte[16];

            aes.Key = bKey;

            FileStream inFStream = new FileStream(filepath, FileMode.Open, FileAccess.Read);

            // The first 16 bytes must be read before the loop, so that only ciphertext goes
            // through the decryptor.
            inFStream.Read(IV, 0, 16);

            aes.IV = IV;

            ICryptoTransform decryptor = aes.CreateDecryptor();

            FileStream outFStream = new FileStream(outfilepath, FileMode.Create, FileAccess.Write);
            CryptoStream outStream = new CryptoStream(outFStream, decryptor, CryptoStreamMode.Write);

            byte[] bin = new byte[1024];
            int readSize;
            while ((readSize = inFStream.Read(bin, 0, bin.Length)) > 0)
            {
                outStream.Write(bin, 0, readSize);
            }

            inFStream.Close();
            // Closing the CryptoStream before the output stream writes the last decrypted block
            // and checks its padding; a wrong key or damaged file usually throws here.
            outStream.Close();
            decryptor.Dispose();
            outFStream.Close();
        }
    }
}
