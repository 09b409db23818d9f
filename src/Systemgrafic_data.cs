/*
 * Loads and stores the graphic handles and menu text used by the game's menus, title, HUD and shop
 * screens. Systemgraf_graficload loads images from data/system/ into the handle fields, some as
 * single graphs and some as arrays returned by Grafics.Load_grafics; Menugraf_load,
 * Character_explain and Othertext_load fill menu images and text tables from CSV and text files
 * through the inherited readers. Make_window assembles a bordered window of any size from the
 * tiles in window, so Systemgraf_graficload must run before it.
 */
using DxLibDLL;

namespace Gardener
{
    class Systemgrafic_data:Database
    {
        public int[] keybordg;
        public int keyback;
        public int title_rogo;
        public int control;
        public int overkey;
        /// <summary>
        /// Number of character slots; sizes the per-character arrays and bounds the file icon and
        /// hp bar loops.
        /// </summary>
        const int chara_max = 9;
        public int fase;
        public int[] window;
        public int boss_gage;
        public int deadline;
        public int variable_window;
        public int result_window;
        public int recode_window;
        public int stage_clear;
        public int[] stage_circle;
        public int[] stage_number;
        public int progress_gage;
        public int[] progress_bar;
        public int[] progress_spin;
        public int[] progress_number;
        public int[] spiner_g;
        public int inwater;
        public int empty_handle;
        public int empty_eng;
        public int empty_moji;
        public int[] copygim_handle;
        public int[] copygim_eng;
        public int[] copymat_handle;
        public int[] fukidashi;
        public int[] emote;
        public int think;
        public int[] craft_table;
        public int[] gimmick_table;
        public int craft_back;
        public int craft_cursor;
        /// <summary>
        /// Folder prefix for every DX.LoadGraph path here; Grafics.Load_grafics instead receives
        /// system/ or mapchip/ as a separate argument.
        /// </summary>
        const string Directly = "data/system/";
        public int[] mat_window;
        public int charasel_flame;
        public int charasel_check;
        public int file_bg;
        public int file_ibase;
        public int clear_oukan;
        public int exp_bar;
        public int file_char;
        public int opt_char;
        public int[] file_status;
        public int[] others_menu;
        public int[] others_icons;
        public int soundtest_bg;
        public int stage_map;
        public int stage_clowd;
        public int stage_title;
        public int shopbutton;
        public int shoptable;
        public int shopboard;
        public int blend_w;
        public int blend_s;

        public void Systemgraf_graficload()
        {
            //メニューにおける下地となるグラフィックをロードしてグラフィックハンドルを保存
            for (int i = 0; i < 8; i++)
            {
                // Titles load in order from title_0 and stop at the first index whose
                // FileRead_open result is 0, so a gap ends the sequence; at most 8 fit the title
                // array.
                if (DX.FileRead_open(Directly + "title_" + i + ".png") == 0)
                {
                    break;
                }
                title[i] = DX.LoadGraph(Directly + "title_" + i + ".png");
            }
            title_rogo = DX.LoadGraph(Directly + "title_rogo.png");
            control = DX.LoadGraph(Directly + "controller.png");
            overkey = DX.LoadGraph(Directly + "overlay_key.png");
            gagepoint[0] = DX.LoadGraph(Directly + "gage_point.png");
            gagepoint[1] = DX.LoadGraph(Directly + "gage_point2.png");
            for (int j = 0; j < chara_max; j++)
            {
                // Unlike the title loop, a missing icon is skipped and the loop goes on, leaving
                // that slot at 0.
                if (DX.FileRead_open(Directly + "file_icon" + j + ".png") != 0)
                {
                    file_icon[j] = DX.LoadGraph(Directly + "file_icon" + j + ".png");
                }
            }
            clear_oukan = DX.LoadGraph(Directly + "oukan.png");

            file_grafics[0] = DX.LoadGraph(Directly + "file_0.png");
            file_grafics[1] = DX.LoadGraph(Directly + "file_1.png");
            // Only indices 1, 2, 4, 5, 7 and 8 are filled, and 8 gets the same file as 4; the
            // other slots stay 0.
            exprain_icon[1] = DX.LoadGraph(Directly + "exp_1.png");
            exprain_icon[2] = DX.LoadGraph(Directly + "exp_2.png");
            exprain_icon[4] = DX.LoadGraph(Directly + "exp_4.png");
            exprain_icon[5] = DX.LoadGraph(Directly + "exp_5.png");
            exprain_icon[7] = DX.LoadGraph(Directly + "exp_7.png");
            exprain_icon[8] = DX.LoadGraph(Directly + "exp_4.png");

            file_bg = DX.LoadGraph(Directly + "file_select_bg.png");
            file_ibase = DX.LoadGraph(Directly + "file_micon.png");
            exp_bar = DX.LoadGraph(Directly + "explain_bar.png");
            file_char = DX.LoadGraph(Directly + "file_cha.png");
            // Assignment replaces the arrays made in the field initializers, so the lengths
            // declared there do not limit these results.
            f_number = Grafics.Load_grafics("f_number.png", "system/", 12, 20);
            file_status = Grafics.Load_grafics("file_status.png", "system/", 32, 32);

            opt_char = DX.LoadGraph(Directly + "option_char.png");
            opt_gear[0] = DX.LoadGraph(Directly + "option_gear.png");
            opt_gear[1] = DX.LoadGraph(Directly + "option_gear2.png");
            opt_tab[0] = DX.LoadGraph(Directly + "option_tab1.png");
            opt_tab[1] = DX.LoadGraph(Directly + "option_tab2.png");
            License_book[0] = DX.LoadGraph(Directly + "License.png");
            License_book[1] = DX.LoadGraph(Directly + "License2.png");
            File_Eraser[0] = DX.LoadGraph(Directly + "delete.png");
            File_Eraser[1] = DX.LoadGraph(Directly + "delete2.png");
            others_menu = Grafics.Load_grafics("others_menu.png", "system/", 256, 48);
            others_icons = Grafics.Load_grafics("others_icon.png", "system/", 48, 48);
            soundtest_bg = DX.LoadGraph(Directly + "bgmtest.png");
            // Title backgrounds 0 to 4 load where present; title_back holds 64 slots but only
            // these five are filled here.
            for (int i = 0; i < 5; i++)
            {
                if (DX.FileRead_open(Directly + "title_back/" + i + ".png") != 0)
                {
                    title_back[i] = DX.LoadGraph(Directly + "title_back/" + i + ".png");
                }
            }
            cursor = Grafics.Load_grafics("cursor.png", "system/", 32, 32);
            button = Grafics.Load_grafics("button.png", "system/", 32, 32);
            conbutton = Grafics.Load_grafics("conbutton.png", "system/", 32, 32);
            keybordg = Grafics.Load_grafics("key_wasdzxc.png", "system/", 40, 36);
            keyback = DX.LoadGraph(Directly + "keyboard.png");
            fase = DX.LoadGraph(Directly + "fase.png");
            for (int j = 0; j < chara_max; j++)
            {
                // For each character with an hpbar file, its bar, menu, info panel, two hp gauge
                // images and two menu arrow images are loaded; characters without the file get
                // none of these. memori_handle is overwritten on every pass, and its first two
                // entries are copied into that character's row of hp_memori.
                if (DX.FileRead_open(Directly + "hpbar_" + j + ".png") != 0)
                {
                    hp_bar[j] = DX.LoadGraph(Directly + "hpbar_" + j + ".png");
                    memori_handle = Grafics.Load_grafics("hpmemori_" + j + ".png", "system/", 32, 64);
                    hp_memori[j, 0] = memori_handle[0];
                    hp_memori[j, 1] = memori_handle[1];
                    menu[j] = DX.LoadGraph(Directly + "menu_" + j + ".png");
                    infomation[j] = DX.LoadGraph(Directly + "info_" + j + ".png");
                    int[] mar = Grafics.Load_grafics("menu_ar_" + j + ".png", "system/", 32, 64);
                    for (int i = 0; i < 2; i++)
                    {
                        menu_arrow[j, i] = mar[i];
                    }
                }
            }
            // Slot 4's bar is loaded even when the loop skipped that character.
            hp_bar[4] = DX.LoadGraph(Directly + "hpbar_" + 4 + ".png");
            hp_rainbow = Grafics.Load_grafics("hpmemori_7th.png", "system/", 32, 64);
            meicon = Grafics.Load_grafics("menu_icon.png", "system/", 64, 64);
            // window is the tile set Make_window indexes 0 to 8, so Make_window depends on this
            // load having run.
            window = Grafics.Load_grafics("window.png", "system/", 16, 16);
            boss_gage = DX.LoadGraph(Directly + "boss_gage.png");
            boss_line[0] = DX.LoadGraph(Directly + "boss_line.png");
            boss_line[1] = DX.LoadGraph(Directly + "boss_line_b.png");
            deadline = DX.LoadGraph(Directly + "dead_line.png");
            message_window[0] = DX.LoadGraph(Directly + "message.png");
            message_window[1] = DX.LoadGraph(Directly + "message_px2.png");
            stage_clear = DX.LoadGraph(Directly + "StageClear.png");
            result_flame[0] = DX.LoadGraph(Directly + "result_top.png");
            result_flame[1] = DX.LoadGraph(Directly + "result_under.png");
            result_window = DX.LoadGraph(Directly + "result_win.png");
            stage_circle = Grafics.Load_grafics("stage.png", "system/", 32, 32);
            stage_number = Grafics.Load_grafics("st_number.png", "system/", 48, 48);

            progress_gage = DX.LoadGraph(Directly + "progress.png");
            progress_bar = Grafics.Load_grafics("progressbar.png", "system/", 16, 32);
            progress_spin = Grafics.Load_grafics("progresspiner.png", "system/", 64, 64);
            progress_number = Grafics.Load_grafics("prognum.png", "system/", 32, 32);
            spiner_g = Grafics.Load_grafics("spiner_g.png", "system/", 64, 64);

            empty_handle = DX.LoadGraph(Directly + "empty.png");
            empty_eng = DX.LoadGraph(Directly + "empty_eng.png");
            empty_moji = DX.LoadGraph(Directly + "empty_moji.png");
            copygim_handle = Grafics.Load_grafics("copygim.png", "system/", 64, 64);
            copygim_eng = Grafics.Load_grafics("copygim_eng.png", "system/", 64, 64);
            fukidashi = Grafics.Load_grafics("fukidashi.png", "system/", 32, 32);
            emote = Grafics.Load_grafics("emote.png", "system/", 32, 32);
            think = DX.LoadGraph(Directly + "think.png");
            craft_table = Grafics.Load_grafics("Craft.png", "system/", 32, 32);
            gimmick_table = Grafics.Load_grafics("gimmick.png", "mapchip/", 32, 32);
            craft_back = DX.LoadGraph(Directly + "craft_back.png");
            craft_cursor = DX.LoadGraph(Directly + "craftcursor.png");
            mat_window = Grafics.Load_grafics("mat_window.png", "system/", 32, 32);
            recode_window = DX.LoadGraph(Directly + "recode_win.png");
            inwater = DX.LoadGraph(Directly + "inwater.png");

            charasel_check = DX.LoadGraph(Directly + "charasel.png");
            stage_map = DX.LoadGraph(Directly + "gimmick_area.png");
            stage_clowd = DX.LoadGraph(Directly + "gimmick_area_clowd.png");
            // Indices 0 to 6 and 8 are set, with 8 using the same file as 3; index 7 stays 0.
            stage_icon[0] = DX.LoadGraph(Directly + "SpringHopper.png");
            stage_icon[1] = DX.LoadGraph(Directly + "SeasidePanick.png");
            stage_icon[2] = DX.LoadGraph(Directly + "SunScraper.png");
            stage_icon[3] = DX.LoadGraph(Directly + "SweetsParadigm.png");
            stage_icon[4] = DX.LoadGraph(Directly + "StarFuryMountain.png");
            stage_icon[5] = DX.LoadGraph(Directly + "SuperGimmickLand.png");
            stage_icon[6] = DX.LoadGraph(Directly + "SecretRainbow.png");
            stage_icon[8] = DX.LoadGraph(Directly + "SweetsParadigm.png");
            stage_title = DX.LoadGraph(Directly + "stage_title.png");

            shopbutton = DX.LoadGraph(Directly + "shopbutton.png");
            shoptable = DX.LoadGraph(Directly + "table.png");
            shopboard = DX.LoadGraph(Directly + "board.png");
            shopicon = Grafics.Load_grafics("shopicon.png", "system/", 32, 32);

            // Loaded with LoadBlendGraph as blend images rather than plain graphs.
            blend_w = DX.LoadBlendGraph(Directly + "white.png");
            blend_s = DX.LoadBlendGraph(Directly + "blueef.png");
        }
        /// <summary>
        /// These initializers run when the object is built, before any method, so the arrays
        /// indexed directly in Systemgraf_graficload already exist despite being declared below it.
        /// </summary>
        public int[] cursor = new int[4];
        public int[] button = new int[8];
        public int[] conbutton = new int[16];
        public int[] title = new int[8];
        public int[] title_back = new int[64];
        public int[] gagepoint = new int[2];
        public int[] hp_bar = new int[chara_max];
        /// <summary>
        /// Reused by the hp gauge loop; only hp_memori keeps the per-character values.
        /// </summary>
        public int[] memori_handle = new int[2];
        public int[,] hp_memori = new int[chara_max, 2];
        public int[] hp_rainbow = new int[8];
        public int[] boss_line = new int[2];
        public int[] message_window = new int[chara_max];
        public int[] result_flame = new int[2];
        public int[] menu = new int[chara_max];
        public int[] meicon = new int[10];
        public string[] gimmick_name = new string[128];
        public string[] gimmick_explain = new string[128];
        public string[] menu_explain = new string[16];
        public int[] menu_graphic = new int[166];
        public int[,] menu_arrow = new int[chara_max, 2];
        public string[,] command = new string[16, 16];
        public string[,] skillname = new string[16, 16];
        public int[] pagenum = new int[16];
        public int[] infomation = new int[chara_max];
        public int[] charasel_bg = new int[5];
        public string[] chara_explain = new string[16];
        public int[] file_grafics = new int[2];
        public int[] file_icon = new int[chara_max];
        public int[] f_number = new int[10];
        public int[] opt_gear = new int[2];
        public int[] License_book = new int[2];
        public int[] File_Eraser = new int[2];
        public int[] opt_tab = new int[2];
        public int[] exprain_icon = new int[12];
        /// <summary>
        /// Text lines for up to 6 files, one column per num passed to Othertext_load, with each
        /// file's line count in Other_rows.
        /// </summary>
        public string[,] Other_text = new string[512, 6];
        public short[] Other_rows = new short[6];
        public int[] stage_icon = new int[12];
        public int[] shopicon = new int[8];

        public void Menugraf_load()
        {
            // Row 0 of menu.csv is the header; each later row gives an image file name in column
            // 0, loaded from data/system/, and its explanation in column 1. Loading stops at the
            // first row whose first cell is null, the row after the file's end.
            load_str = Load_database("data/database/menu.csv");
            for (var i = 0; load_str[i + 1, 0] != null; i++)
            {
                menu_graphic[i] = DX.LoadGraph(Directly + load_str[i + 1, 0]);
                menu_explain[i] = load_str[i + 1, 1];
            }
        }
        public void Character_explain()
        {
            // gimexp.csv rows hold a gimmick name and explanation, and charaexp.csv rows hold one
            // character explanation each, both stopping at the first null first cell after the
            // header.
            load_str = Load_database("data/database/gimexp.csv");
            int j = 0;
            for (var i = 0; load_str[i + 1, 0] != null; i++)
            {
                gimmick_name[i] = load_str[i + 1, 0];
                gimmick_explain[i] = load_str[i + 1, 1];
            }
            load_str = Load_database("data/database/charaexp.csv");
            for (var i = 0; load_str[i + 1, 0] != null; i++)
            {
                chara_explain[i] = load_str[i + 1, 0];
            }
            // command.csv must end with a row whose first cell is end. A non-empty first cell
            // starts a new group gh and resets j, while rows with an empty first cell add to the
            // current group, so the first data row must start a group. Each row stores a command
            // and skill name, and pagenum counts one page per six entries: a group of 7 entries
            // bumps it at j = 0 and j = 6, giving 2.
            load_str = Load_database("data/database/command.csv");
            int gh = -1;
            j = 0;
            for (var i = 0; load_str[i + 1, 0] != "end"; i++)
            {
                if (load_str[i + 1, 0] != "")
                {
                    gh++;
                    j = 0;
                }
                command[gh, j] = load_str[i + 1, 1];
                skillname[gh, j] = load_str[i + 1, 2];
                if (j % 6 == 0)
                {
                    pagenum[gh]++;
                }
                j++;
            }
        }
        public bool Othertext_load(string _load_txt,short num)
        {
            bool fount = false;   //説明文が配置されているファイルが見つかったかどうか
            string file_name = _load_txt;
            // Other_rows[num] is set through the ref parameter to the number of lines read.
            string[] texts = Load_text_line(file_name,ref Other_rows[num]);
            if (texts != null)
            {
                fount = true;
            }

            // All 512 entries are copied, so slots past the last line become null in column num.
            for (int i = 0; i < texts.GetLength(0); i++)
            {
                Other_text[i, num] = texts[i];
            }
            return fount;
        }

        /// <summary>
        /// Draws an x by y window onto a new off-screen image stored in variable_window, from
        /// 16-pixel tiles: window[4] fills the interior, 1 and 7 the top and bottom rows, 3 and 5
        /// the left and right columns, and 0, 2, 6 and 8 the corners. For 64 by 48, the interior
        /// takes columns 1 to 2 of row 1, edges run 4 tiles across and 3 down, and the corners go
        /// at (0,0), (48,0), (0,32) and (48,32).
        /// </summary>
        public void Make_window(int _win_x, int _win_y)
        {
            int i = 0;
            int j = 16;           //枠画像単体の大きさ
            int x = _win_x;         //受け取った引数を格納
            int y = _win_y;

            // Every call makes a new screen and replaces variable_window with it.
            variable_window = DX.MakeScreen(x, y);  //枠サイズの画面作成
            DX.SetDrawScreen(variable_window);      //作成した画面に変更
            for (int ix = 1; ix < x / j - 1; ix++)
            {
                for (int iy = 1; iy < y / j - 1; iy++)
                {
                    DX.DrawGraph(ix * j, iy * j, window[4], 1);     //中身を描画
                }
            }
            for (int jx = 0; jx < x / j; jx++)      //y軸の上下枠画像
            {
                for (int ix = 0; ix < 2; ix++)
                {
                    int jy = 0;
                    if (ix == 0)
                    {
                        i = 1;
                        jy = 0;
                    }
                    if (ix == 1)
                    {
                        i = 7;
                        jy = y - j;
                    }
                    DX.DrawGraph(jx * j, jy, window[i], 1);
                }
            }
            for (int jy = 0; jy < y / j; jy++)      //x軸の左右枠画像
            {
                for (int ix = 0; ix < 2; ix++)
                {
                    int jx = 0;
                    if (ix == 0)
                    {
                        i = 3;
                        jx = 0;
                    }
                    if (ix == 1)
                    {
                        i = 5;
                        jx = x - j;
                    }
                    DX.DrawGraph(jx, jy * j, window[i], 1);
                }
            }
            // Corners are drawn last so they cover the ends of the edge rows and columns drawn
            // above.
            DX.DrawGraph(0, 0, window[0], 1);
            DX.DrawGraph(x - j, 0, window[2], 1);
            DX.DrawGraph(0, y - j, window[6], 1);
            DX.DrawGraph(x - j, y - j, window[8], 1);
            // Drawing returns to the back buffer, so later draws do not land in the window image.
            DX.SetDrawScreen(DX.DX_SCREEN_BACK);    //裏画面に描画する設定に戻す
        }
    }
}
