/*
 * Entry point that sets up the DxLib runtime, builds the Garden and Database objects, loads or
 * creates config.txt, and picks the display mode from that config. It then initializes DxLib and
 * registers a font file, then runs a per-frame loop until the window closes, Escape is pressed or
 * a game_end flag is set. Garden is constructed before DxLib_Init, but start_initialize runs only
 * after initialization succeeds. Each frame calls ScreenFlip before Mainloop, so a flip presents
 * what the previous Mainloop drew to the back screen. Cleanup in a finally block removes the font
 * and ends DxLib.
 */
using System;
using DxLibDLL;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Gardener
{
    class Gerden
    {
        /// <summary>
        /// Logical screen size in pixels; Main passes it to SetGraphMode and Save_Screenshot uses
        /// it as the capture rectangle, so changing it changes both.
        /// </summary>
        const int window_x = 854;
        const int window_y = 480;
        const int drawsize_x = 854;

        /// <summary>
        /// GDI import that adds a font file for the current session; the return value is the number
        /// of fonts added, so zero signals failure.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int AddFontResource([In][MarshalAs(UnmanagedType.LPWStr)]string lpFileName);

        /// <summary>
        /// Counterpart to AddFontResource, called with the same file name in Main's finally block
        /// so the session font is released on exit.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResourceW", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int RemoveFontResourceW([In][MarshalAs(UnmanagedType.LPWStr)]string lpFileName);

        /// <summary>
        /// DxLib creates its window on this thread, so Main runs single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            //Shift_JISを使えるようにする（.NET）
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            //データフォルダにあるDxaファイルを開く
            //Gardenクラスの情報を取得＆格納
            DxLibDLL.DX.SetDXArchiveKeyString("ARCHIVE_KEY_PLACEHOLDER");          //暗号化キー
            // Turns off DxLib's application log file; like the archive settings above, it is set
            // before DxLib_Init.
            DxLibDLL.DX.SetOutApplicationLogValidFlag(0);
            DxLibDLL.DX.SetDXArchiveExtension("dxa");                 //拡張子指定

            // Remembers whether F1 was already down on the previous frame, so one press takes one
            // screenshot instead of one per frame.
            bool t = false;

            
            _ = DxLibDLL.DX.SetWindowText("ギミックハート");
            // Garden is constructed before config loading because Config_load and Config_make are
            // instance methods whose results, such as fullsc, are read just below.
            Garden _player = new Garden(); //描画処理はここで完了

            Database _rule = new Database(); //パレットテーブルコンストラクタ


            ////////////      Configファイルの取得      ///////////////////////////////////

            if (File.Exists("config.txt"))
            {
                //ファイルが存在したら読み込む
                _player.Config_load();
            }
            else
            {
                //オプションファイルを生成する（初回起動時）
                _player.Config_make();
            }

            //////////////     フルスクリーン設定      /////////////////////////////////
            DxLibDLL.DX.ChangeWindowMode(1);
            // When fullsc is 1, the game runs windowed at 854x480 with an extend rate of 1; any
            // other value takes the full-screen path.
            if (_player.fullsc == 1)
            {
                _ = DxLibDLL.DX.ChangeWindowMode(1);
                double rate;
                rate = 1;

                _ = DxLibDLL.DX.SetGraphMode(window_x, window_y, 32);
                _ = DxLibDLL.DX.SetWindowSizeExtendRate(rate);

            }
            else
            {
                // Full-screen path: the resolution mode and the 854x480x32 graph mode are set
                // before switching the window mode off.
                _ = DxLibDLL.DX.SetFullScreenResolutionMode(2);
                _ = DxLibDLL.DX.SetGraphMode(window_x, window_y, 32);
                _ = DxLibDLL.DX.ChangeWindowMode(0);

            }


            // DxLib_Init returns -1 on failure; Main then exits before any drawing or font setup.
            if (DxLibDLL.DX.DxLib_Init() == -1)//初期化処理
            {
                return;
            }

            // Runs only after a successful DxLib_Init, so graphics loading inside Garden happens
            // once the library is ready.
            _player.start_initialize(); //プレイヤーに変数を渡す

            // All drawing goes to the back screen, which ScreenFlip in the loop swaps to the
            // visible one.
            _ = DxLibDLL.DX.SetDrawScreen(DxLibDLL.DX.DX_SCREEN_BACK);

            ////////////////////////     ファイル読み込み      /////////////////////////////////////////

            string font_file = "HuiFont29.ttf";
            // AddFontResource returns the number of fonts added; zero or less ends the program
            // before the loop starts.
            if (AddFontResource(font_file) <= 0)
            {
                return;
            }

            // The finally block runs whether the loop breaks normally or an exception escapes
            // Mainloop.
            try
            {
                // ProcessMessage returns nonzero once the window is closed or an error occurs,
                // which ends the loop.
                while (DX.ProcessMessage() == 0)
                {
                    _ = DxLibDLL.DX.ScreenFlip();

                    _player.Mainloop();

                    //////////////////////     ゲーム終了処理     //////////////////////////////////////
                    if (DX.CheckHitKey(DX.KEY_INPUT_ESCAPE) == 1)
                    {
                        break;
                    }

                    if (DX.CheckHitKey(DX.KEY_INPUT_F1) == 1)
                    {
                        // Edge detection: a screenshot is taken only on the frame where F1 goes
                        // from up to down, and t is cleared once the key is released.
                        if (!t)
                        {
                            Save_Screenshot();    //綺麗な画面のスクリーンショット
                            t = true;
                        }
                    }
                    else
                    {
                        t = false;
                    }

                    // Either object can request shutdown; both flags are checked after Mainloop so
                    // a flag set in this frame stops the next iteration.
                    if (_player.game_end || _rule.game_end) //どちらかの終了フラグがたったら終了
                    {
                        break;
                    }

                }
            }
            finally
            {
                /////////////     終了処理      /////////////////
                _ = RemoveFontResourceW(font_file);
                // Shuts DxLib down after the font is removed.
                _ = DxLibDLL.DX.DxLib_End();
            }

        }


        //////////////////////////   スクリーンショット撮影用    //////////////////////////////////////////////
        /// キーを押すと、描画画面が
        /// screen/Screenshot_xxx.bmp に保存される
        private static void Save_Screenshot()
        {
            // Starts empty; the loop below always assigns a name before SaveDrawScreen uses it.
            string name = "";
            int i = 0;

            // Takes the first screen/Screenshot_N.bmp for which FileRead_size returns -1, treated
            // as not existing. For example, if files 0 and 1 exist, file 2 is written; if all of 0
            // to 254 exist, the loop ends with name set to Screenshot_254 and that file is
            // overwritten.
            for (i = 0; i < 255; i++)
            {
                name = "screen/Screenshot_" + i.ToString() + ".bmp";

                if (DxLibDLL.DX.FileRead_size(name) == -1)
                {
                    break;
                }
            }

            // Saves the 854x480 draw screen as a bitmap under the chosen name.
            _ = DX.SaveDrawScreen(0, 0, window_x, window_y, name);
        }

        /// <summary>
        /// Instance method that registers the same font file again; it is not called from Main.
        /// </summary>
        public void Font_reload()
        {
                AddFontResource("HuiFont29.ttf");
        }

    }
}
