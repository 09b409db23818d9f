/*
 * Runs the title screen's menus as a partial part of Garden, split into drawing methods and input
 * methods that share the same fields. title_control picks an input handler by title_mode, and each
 * handler reads hitkey and trigger, moves cursors such as file_cx, file_cy, option_cursor,
 * delete_check and other_cursor, and changes title_mode. The draw methods read that state to lay
 * out the file slots, the delete confirmation, the extras menu, the sound test and the explanation
 * bar. title_slider is set to 1 when a screen opens and is stepped up to 11 by the handlers, and
 * the draw methods turn it into slide-in offsets. The file also turns gamepad button bits into
 * slot numbers for key config and groups the bulk graphic and data loaders.
 */
using System;
using System.IO;
using DxLibDLL;

namespace Gardener
{
  internal partial class Garden
  {
    #region タイトルスクリーン動作メソッド
    /// <summary>
    /// Draws the file select screen: three save slots on the left and the option, extras and
    /// file-delete icons on the right. Every panel slides in from off screen as title_slider goes
    /// from 1 to 11. One cursor grid, lit at (file_cx, file_cy), decides which picture variant each
    /// element shows.
    /// </summary>
    private void Title_file_draw()
    {
      int file_x = 180;
      int file_y = 120;
      int slot_y = 80;
      // Offset at title_slider 1 is -427*10/10 = -427 and at 11 it is 0. At 6 it is -2135/10,
      // which integer division truncates to -213.
      int slide_x = -427 * (10 - title_slider + 1) / 10;

      int ONonSlot = 3;
      int ONonSlotY = 3;

      // The 3x3 grid is indexed [column, row] and holds a single 1 at the cursor cell, so grid
      // values can be used directly as highlight indices into the picture arrays.
      int[,] on_cursol = new int[ONonSlot, ONonSlotY];
      for (int nnx = 0; nnx < ONonSlot; nnx++)
      {
        for (int nny = 0; nny < ONonSlotY; nny++)
        {
          on_cursol[nnx, nny] = 0;
          if (nnx == file_cx && nny == file_cy)
            on_cursol[nnx, nny] = 1;
        }
      }

      for (int y = 0; y < ONonSlotY; y++)
      {
        // In trial mode the blend mode is set before slot 1 and is not reset inside the loop, so
        // slots 1 and 2 are both drawn dimmed.
        if (y > 0 && Trial_flag)
        {
          DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 192);
        }
        // メイン部
        Title_FileContent_draw(file_x, file_y, slot_y, slide_x, on_cursol, y);
      }

      // While in delete mode the right-hand icons are drawn dimmed, and the blend mode is restored
      // once they are done.
      if (file_delete) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 192); }
      else { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256); }
      int y_xbase = 600;
      int y_ybase = 96;
      int slide_x_side = 427 * (10 - title_slider + 1) / 10;
      int opt_y = y_xbase + slide_x_side;
      // The gear lights for either column-1 row 0 or row 1, because the cursor grid keeps a 1 in
      // only one cell at a time, so the sum is 0 or 1.
      int gear = on_cursol[1, 0] + on_cursol[1, 1];
      string text = "オプション";
      Draw_string(text, opt_y, y_ybase - Fontsize, text.Length, true);
      DX.DrawGraph(opt_y, y_ybase, system.opt_gear[gear], 1);

      int air_x = 540;
      int air_y = 256;
      int slide_x_air = 427 * (10 - title_slider + 1) / 10;
      int air1 = air_x + slide_x_air;
      int air = on_cursol[1, 2];
      text = "そのほか";
      Draw_string(text, air1, air_y - Fontsize, text.Length, true);
      DX.DrawGraph(air1, air_y, system.License_book[air], 1);
      
      int transit_x = 700;
      int transit_y = 256;
      int slide_x_transit = 427 * (10 - title_slider + 1) / 10;
      int transit_xbase = transit_x + slide_x_transit;
      // The eraser icon covers column 2, rows 1 and 2. Title_file_control keeps file_cy at 2
      // whenever file_cx is 2.
      int transit = on_cursol[2, 1] + on_cursol[2, 2];
      text = "ファイル削除";
      Draw_string(text, transit_xbase, transit_y - Fontsize, text.Length, true);
      DX.DrawGraph(transit_xbase, transit_y, system.File_Eraser[transit], 1);

      if (file_delete) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256); }

      // instcan
      int ins_x = 566;
      int ins_y = 448;
      // The decide and cancel key labels are swapped by decan_reverse, the same index used for
      // Key_decide and Key_cancel.
      text = instdec[decan_reverse] + "けってい／" + instcan[decan_reverse] + "キャンセル";
      Draw_string(text, ins_x, ins_y, text.Length, true);

    }


    /// <summary>
    /// Draws a single save slot's panel: its frame, character icon, clear crown, slot number and
    /// three zero-padded counters. Each higher ony moves the panel 80 left and 80 down, so slot 2
    /// at rest sits at x 180-160=20, y 120+160=280.
    /// </summary>
    private void Title_FileContent_draw(int file_x, int file_y, int slot_y, int slide_x, int[,] on_cursol, int ony)
    {
      int i;
      int jpt = 2;

      string itext = "";
      string iptext = "";
      int cast;

      // メイン部
      i = file_x - (ony * slot_y) + slide_x;
      int ii;
      int nn;
      ii = file_y + (ony * slot_y);
      // on_cursol[0, ony] is 1 only when the cursor is on this slot in column 0, which picks the
      // highlighted frame.
      DX.DrawGraph(i, ii, system.file_grafics[on_cursol[0, ony]], 1);
      // Slots with at least one gimheart show the chosen character's icon, offset by one because
      // index 0 is the icon used when the count is below 1.
      if (gimheart_num[ony] >= 1) { cast = charaicon[ony]; DX.DrawGraph(i, ii, system.file_icon[cast + 1], 1); }
      else DX.DrawGraph(i, ii, system.file_icon[0], 1);
      if (datacleared[ony]) { DX.DrawGraph(i + 24, ii - 24, system.clear_oukan, 1); }

      DX.DrawGraph(i + 80 + 10, ii + 40, system.f_number[ony], 1);

      // ステージクリア数
      int sb = i + 160;
      DX.DrawGraph(sb, ii + 36, system.file_status[0], 1);

      itext = goal_num[ony].ToString();
      iptext = "";
      // Pads to jpt digits: 7 gives "07", 12 gives "12", and 123 stays "123" because the loop
      // bound goes negative.
      for (nn = 0; nn < jpt - itext.Length; nn++)
      {
        iptext += "0";
      }

      itext = iptext + goal_num[ony].ToString();
      Draw_string(itext, sb + 32, ii + 36, itext.Length);

      // ギミック
      int gb = i + 220;
      DX.DrawGraph(gb, ii + 36, system.file_status[1], 1);
      itext = gimheart_num[ony].ToString();
      iptext = "";
      for (nn = 0; nn < jpt - itext.Length; nn++)
      {
        iptext += "0";
      }

      itext = iptext + gimheart_num[ony].ToString();
      Draw_string(itext, gb + 32, ii + 36, itext.Length);

      // 宙ギミック
      int ca = i + 280;
      DX.DrawGraph(ca, ii + 36, system.file_status[2], 1);
      itext = gimcopy_num[ony].ToString();
      iptext = "";
      for (nn = 0; nn < jpt - itext.Length; nn++)
      {
        iptext += "0";
      }

      itext = iptext + gimcopy_num[ony].ToString();
      Draw_string(itext, ca + 32, ii + 36, itext.Length);

    }

    /// <summary>
    /// Draws the delete confirmation for slot file_cy alone, followed by a prompt whose text
    /// depends on delete_check. Stage 1 asks, stage 2 warns that it cannot be undone, and stage 3
    /// reports the deletion and hides the choices.
    /// </summary>
    private void Title_delete_draw()
    {
      int file_x = 219;
      int file_y = 120;
      int slot_y = 80;
      // Uses the same slide formula as the file screen, so the panel arrives along the same path.
      int slide_x = -427 * (10 - title_slider + 1) / 10;
      int ONonSlot = 3;
      int ONonSlotY = 3;

      int[,] on_cursol = new int[ONonSlot, ONonSlotY];
      int ony = file_cy;

      // メイン部
      Title_FileContent_draw(file_x, file_y, slot_y, slide_x, on_cursol, ony);

      int infoA = 427; int infoB = 336;
      DX.DrawRotaGraph(infoA, infoB, 1f, 0f, system.infomation[playchara_id], 1);
      string check = "";
      int dx = infoA - 72; int dy = infoB - 48;
      check = "このデータを消す？";
      if (delete_check == 2) { check = "消すと元に戻せません"; }
      if (delete_check == 3) { check = "削除されました！"; }
      // Shifting left by 4 pixels per character roughly centres the text on dx.
      Draw_string(check, dx - check.Length * 4, dy, check.Length, true);

      check = "     　\\c[2]消す\\c[0]　　　のこす";
      if (delete_check == 3) { check = ""; }
      Draw_string(check, dx - check.Length * 4, dy + 64, check.Length, true);

      // delete_cursor 0 is the erase choice and 1 is keep, with the cursor 128 pixels apart
      // between them, so at the default of 1 the cursor starts on keep.
      if (delete_check != 3)
        Draw_cursor(0, (dx - 48) + 128 * delete_cursor, dy + 64);

            // instcan
            int ins_x = 566;
            int ins_y = 448;
            string text = instdec[decan_reverse] + "けってい／" + instcan[decan_reverse] + "キャンセル";
            Draw_string(text, ins_x, ins_y, text.Length, true);

        }

    /// <summary>
    /// Draws the extras menu as tiles of 272x96 laid out by slot%3 and slot/3. Slot 3 therefore
    /// wraps to the second row at x 16, y 224.
    /// </summary>
    private void Title_other_draw()
    {
      int xbase = 16, ybase = 128;
      int sabun_x = 272; int sabun_y = 96;
      // The loop draws only the first four labels.
      string[] lxt = { "ライセンス", "初めによんでね", "更新履歴", "サウンドテスト", "う", "お" };
      int dndx, dndy;
      int fm = 0;

      for (int slot = 0; slot < 4; slot++)
      {
        dndx = xbase + (sabun_x * (slot % 3));
        dndy = ybase + (sabun_y * (slot / 3));
        fm = 0;
        if (other_cursor == slot) fm = 1;
        // The sound test tile is dimmed in trial mode, which matches Title_other_control refusing
        // to open it there.
        if (Trial_flag && slot == 3) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 192); }
        DX.DrawGraph(dndx, dndy, system.others_menu[fm], 1);
        DX.DrawGraph(dndx, dndy, system.others_icons[slot], 1);
        Draw_string(lxt[slot], dndx + 60, dndy + 12, lxt[slot].Length, true);
        if (Trial_flag && slot == 3) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256); }

      }
    }
    /// <summary>
    /// Draws the sound test: a background, the current track's names taken from bgm_data at
    /// bgm_cursor, the BGM index and a cursor beside it.
    /// </summary>
    private void Title_Soundtest_draw()
    {
      string text = "";
      int left_x = 0 + 64, left_y = 32;
      int leftbox_x = left_x, leftbox_y = left_y + 112;
      int leftbox_sabun_y = 32;
      int trench_x = 128, trench_y = 96;

      DX.DrawBox(0, 64, window_x, window_y, DX.GetColor(255, 224, 244), 1);
      DX.GetColor(255, 128, 192);
      DX.DrawGraph(0, 0, system.soundtest_bg, 1);

      text = bgm_data.sound_name[bgm_cursor] + " / " + bgm_data.name[bgm_cursor];
      Draw_string(text, trench_x, trench_y, text.Length, true);

      for (int cc = 0; cc < 1; cc++)
      {
        text = "";
        switch (cc)
        {
          case 0: text += "ＢＧＭ 　　　　"; text += bgm_cursor.ToString(); break;
          case 1: text += "ＳＥ　　　　　　"; text += se_count.ToString(); break;
        }

        Draw_string(text, leftbox_x, leftbox_y + (cc * leftbox_sabun_y), text.Length, true);
      }

      Draw_cursor(0, leftbox_x - 40, leftbox_y);

    }

    /// <summary>
    /// Draws the explanation bar at the top, swinging it down as title_slider rises, and adds a
    /// two-line description for the current title_mode after the slide finishes.
    /// </summary>
    private void Title_exprain_draw()
    {
      int exp_ball = -32, exp_face = -32;
      int exp_bar_x = 112 + exp_ball, exp_bar_y = 64 + exp_face;

      // 回転に伴って両端もスライドさせて誤魔化す
      double swing_cast = (Math.PI * (10 - title_slider + 1) / 10);
      int y_inpact = -128 * (10 - title_slider + 1) / 10;
      string text = "";
      DX.DrawRotaGraph2(exp_bar_x + y_inpact, exp_bar_y, 0, 32, 1.0, swing_cast, system.exp_bar, 1);
      DX.DrawGraph(exp_ball + y_inpact, exp_face, system.file_ibase, 1);
      // The icon array is indexed by title_mode, so it needs an entry for each mode value that
      // reaches this method.
      DX.DrawGraph(exp_ball + y_inpact, exp_face, system.exprain_icon[(int)title_mode], 1);

      // Descriptions appear only at title_slider 11, the value at which the handlers stop
      // incrementing.
      if (title_slider > 10)
      {
        switch (title_mode)
        {
          case 4:
            // Mode 4 covers both the file select and delete sub-modes, told apart by file_delete.
            if (file_delete)
            {
              text = "　ファイルを消す"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 32, text.Length);
              text = "消したら元に戻らないので気を付けてね"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 4, text.Length, true);
            }
            else
            {
              text = "　ファイルを選ぶ"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 32, text.Length);
              text = "プレイするファイルをえらぶ"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 4, text.Length, true);
            }
            break;

          case 2:
            text = "　オプション"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 32, text.Length);
            text = "まあまあ充実したオプション"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 4, text.Length, true);
            break;

          case 1:
            text = "　キーコンフィグ"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 32, text.Length);
            text = "お好みの配置でお楽しみください"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 4, text.Length, true);
            break;

          case 5:
            text = "　そのほか"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 32, text.Length);
            text = "おまけとかライセンスとかあります"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 4, text.Length, true);
            break;

          case 7:
            text = "　サウンドテスト"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 32, text.Length);
            text = "音楽だけ聞きたいときあるよね"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 4, text.Length, true);
            break;

          case 8:
            text = "　ファイルを消す"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 32, text.Length);
            text = "バックアップはフォルダを直接開いてね"; Draw_string(text, exp_bar_x + 12, exp_bar_y - 4, text.Length, true);
            break;

        }
      }
    }


    #endregion

    #region タイトル画面操作メソッド
    /// <summary>
    /// Sends each frame's input to one handler by title_mode: 0 main, 1 and 6 key config, 2
    /// options, 4 file select or delete, 5 extras, 7 sound test, 8 delete confirmation. Any other
    /// value does nothing.
    /// </summary>
    public void title_control()
    {
      //メインのタイトル操作
      switch (title_mode)
      {
        case 0: Title_main_control(); break;
        case 2: Title_option_control(); break;
        case 1: Title_config_control(); break;
        case 6: Title_kconfig_control(); break;
        case 4:
          if (file_delete) { Title_filedelete_control(); }
          else { Title_file_control(); }
          break;
        case 8: Title_filedelete_control(); break;
        case 5: Title_other_control(); break;
        case 7: Title_sound_control(); break;


      }

    }
    /// <summary>
    /// On the top menu the first decide press while title_counter is under 64 only jumps the intro
    /// counter to 64. A later press starts the slide and switches screens, or sets game_end for
    /// cursor 1.
    /// </summary>
    private void Title_main_control()
    {
      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        title_cursor = choose(title_cursor, 2);
      }

      if (trigger[Key_decide[decan_reverse]] == 1)
      {
        if (title_counter < 64)
        { title_counter = 64; }
        else
        {
          title_slider = 1;
          switch (title_cursor)
          {
            case 0: title_mode = 4; break;     // ファイル画面
            case 2: title_mode = 2; break;     // オプション画面
            case 1: game_end = true; break;
          }
          Action_se_player("decide.wav");
        }
      }

      // The counter stops at 64, which is also the point where decide begins to act.
      if (title_counter < 64) { title_counter++; }
    }
    /// <summary>
    /// Clears objects through Action_object_dispose(0), returns the stage cursor to 0 and sets both
    /// HP fields to 4.
    /// </summary>
    private void Arcade_ValueSet()
    {
      Action_object_dispose(0);
      stage_cursor = 0;
      Player_hp = 4;
      pl_hp = Player_hp;
    }

    /// <summary>
    /// Handles the options screen, which has two tabs, each with its own cursor layout. Raw key
    /// code 32 switches tabs and resets the cursor. On either tab, cancel saves the config and goes
    /// back to the file screen.
    /// </summary>
    private void Title_option_control()
    {
      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        if (option_tab == 0)
        {
          option_cursor = choose(option_cursor, 6);
        }
        if (option_tab == 1)
        {
          option_cursor = choose(option_cursor, 4);
        }
      }

      // オプションパートチェンジ
      if (trigger[32] == 1)
      {
        option_tab++;
        if (option_tab >= 2)
        {
          option_tab = 0;
        }
        option_cursor = 0;
        Action_se_player("select_3.wav");
      }

      if (option_tab == 0)
      {
        switch (option_cursor)
        {
          case 0: // BGMの音量調節
            // 205 and 203 are the DxLib right and left key codes, so each press changes the volume
            // by 5.
            if (trigger[205] == 1) { bgm_vol += 5; }
            if (trigger[203] == 1) { bgm_vol -= 5; }
            bgm_vol = Math.Max(bgm_vol, 0);
            // The clamp keeps the volume in 0 to 100, so 100+5 becomes 105 and is brought back to
            // 100.
            bgm_vol = Math.Min(bgm_vol, 100);
            if (trigger[205] == 1 || trigger[203] == 1)
            {
              // Playing a track immediately lets the new BGM volume be heard.
              Action_sound_player("GimmieGimmick.ogg", true);
              Action_se_player("select_3.wav");
            }
            break;
          case 1: // SEの音量調節
            if (trigger[205] == 1) { se_vol += 5; }
            if (trigger[203] == 1) { se_vol -= 5; }
            se_vol = Math.Max(se_vol, 0);
            se_vol = Math.Min(se_vol, 100);
            if (trigger[205] == 1 || trigger[203] == 1)
            {
              Action_se_player("select_3.wav");
            }
            break;
          case 2: // スクリーン設定
            if (trigger[Key_decide[decan_reverse]] == 1 || trigger[205] == 1 || trigger[203] == 1)
            {
              // XOR toggles between 0 and 1. The new value 1 selects windowed mode and 0 selects
              // desktop-resolution fullscreen.
              fullsc ^= 1;
              if (fullsc == 1)
              {
                DX.ChangeWindowMode(DX.TRUE);
                double extendRate = 1.0;
                DX.SetGraphMode(window_x, window_y, 32);
                DX.SetWindowSizeExtendRate(extendRate);
                // After the mode switch, graphics, fonts and screen settings are loaded again
                // through Title_Reloading_path.
                Title_Reloading_path();
              }
              else
              {
                DX.SetFullScreenResolutionMode(DX.DX_FSRESOLUTIONMODE_DESKTOP);
                DX.SetGraphMode(window_x, window_y, 32);
                DX.ChangeWindowMode(DX.FALSE);
                Title_Reloading_path();

              }
              // Resets event pictures and clears start_load after the reload.
              ev_data.Picture_reset();
              start_load = false;
              Action_se_player("select_3.wav");
            }
            break;
          case 3: // 特殊ボタン設定
            if (trigger[Key_decide[decan_reverse]] == 1 || trigger[205] == 1 || trigger[203] == 1)
            {
              sptype ^= 1;
              Action_se_player("select_3.wav");
            }
            break;

          case 4: // キーコンフィグ Keyboard
            if (trigger[Key_decide[decan_reverse]] == 1)
            {
              title_mode = 1;
              Action_se_player("decide.wav");
            }
            break;

          case 5: // コンフィグ保存してファイルへ
            // Saving happens before leaving, so what is written is the settings as they stand now.
            if (trigger[Key_decide[decan_reverse]] == 1) { title_mode = 4; Config_save(); Action_se_player("cansel_1.wav"); }
            break;
        }
      }

      if (option_tab == 1)
      {
        switch (option_cursor)
        {
          case 0: // ボタン走行設定
            if (trigger[205] == 1 || trigger[203] == 1)
            {
              button_dash ^= 1;
              Action_se_player("select_3.wav");
            }
            break;
          case 1: // ボタン簡略化
            if (trigger[205] == 1 || trigger[203] == 1)
            {
              simple_down ^= 1;
              Action_se_player("select_3.wav");
            }
            break;
          case 2: // 決定キャンセル逆転
            if (trigger[205] == 1 || trigger[203] == 1)
            {
              // Flipping decan_reverse swaps which keys Key_decide and Key_cancel point to from
              // the next frame on.
              decan_reverse ^= 1;
              Action_se_player("select_3.wav");
            }
            break;
          case 3: // コンフィグ保存してファイルへ
            if (trigger[Key_decide[decan_reverse]] == 1) { title_mode = 4; Config_save(); Action_se_player("cansel_1.wav"); }
            break;
        }
      }

      if (option_tab == 2)
      {
        switch (option_cursor)
        {
          case 0:
            if (trigger[205] == 1 || trigger[203] == 1)
            {
              bgm_count = choose(bgm_count, 53);
            }

            break;
          case 1:
            if (trigger[Key_decide[decan_reverse]] == 1 || trigger[205] == 1 || trigger[203] == 1)
            {
              simple_down ^= 1;
              Action_se_player("select_3.wav");
            }
            break;
          case 2: // コンフィグ保存してファイルへ

            if (trigger[Key_decide[decan_reverse]] == 1) { title_mode = 4; Config_save(); Action_se_player("cansel_1.wav"); }
            break;
        }
      }

      if (trigger[Key_cancel[decan_reverse]] == 1) { title_mode = 4; Config_save(); Action_se_player("cansel_1.wav"); }
    }

    /// <summary>
    /// Reloads the system graphics, then the font, then the font settings and screen settings, in
    /// that order.
    /// </summary>
    private void Title_Reloading_path()
    {
      system.Systemgraf_graficload();
      gerden.Font_reload();
      Init_Font_set();
      Init_Sreeenset();
    }

    /// <summary>
    /// Handles gamepad key config. Decide on rows 1 to 6 starts a capture, and the next pad button
    /// pressed is stored in joy_key for that row. Row 7 saves and returns to options.
    /// </summary>
    private void Title_config_control()
    {
      if (config_check == true)
      {
        int Joystatus = DX.GetJoypadInputState(DX.DX_INPUT_PAD1);
        // Turns the raw pad bits into a button number, which is -1 when no button bit from 16
        // upward is set, and then into a single-bit mask.
        int button_num = Button_number_convert(Joystatus);
        int button_pad = Number_pad_convert(button_num);
        // 値が定義範囲外だったら弾く
        if (button_num > 0 && config_trigger == false)
        {
          Samebutton_check(button_pad, keyconfig_cursor - 1);
          config_check = false;
          config_trigger = true;
          Action_se_player("decide.wav");
        }
        if (Joystatus == 0) { config_trigger = false; }
        // 連打対策
        return;
      }



      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        keyconfig_cursor = choose(keyconfig_cursor, 8);
      }

      if (trigger[Key_decide[decan_reverse]] == 1 && config_trigger == false)
      {
        // Row 0 does nothing on decide. Rows 1 to 6 map to joy_key indexes 0 to 5.
        if (0 < keyconfig_cursor && keyconfig_cursor < 7)
        {
          config_check = true;
          config_trigger = true;
          Action_se_player("select_3.wav");
          return;
        }
        if (keyconfig_cursor == 7)
        {
          Config_save();
          title_mode = 2;
          return;
        }
      }
      else
        config_trigger = false;

      // 連打対策

    }

    /// <summary>
    /// Same key-config flow as Title_config_control, reached through title_mode 6.
    /// </summary>
    private void Title_kconfig_control()
    {
      if (config_check == true)
      {
        int Joystatus = DX.GetJoypadInputState(DX.DX_INPUT_PAD1);
        int button_num = Button_number_convert(Joystatus);
        int button_pad = Number_pad_convert(button_num);
        // 値が定義範囲外だったら弾く
        if (button_num > 0 && config_trigger == false)
        {
          Samebutton_check(button_pad, keyconfig_cursor - 1);
          config_check = false;
          config_trigger = true;
          Action_se_player("decide.wav");
        }
        if (Joystatus == 0) { config_trigger = false; }
        // 連打対策
        return;
      }

      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        keyconfig_cursor = choose(keyconfig_cursor, 8);
      }

      if (trigger[Key_decide[decan_reverse]] == 1 && config_trigger == false)
      {
        if (0 < keyconfig_cursor && keyconfig_cursor < 7)
        {
          config_check = true;
          config_trigger = true;
          Action_se_player("select_3.wav");
          return;
        }
        if (keyconfig_cursor == 7)
        {
          Config_save();
          title_mode = 2;
          return;
        }
      }
      else
        config_trigger = false;

      // 連打対策

    }

    /// <summary>
    /// Handles file select. file_cx picks the column (0 slots, 1 option or extras, 2 delete) and
    /// file_cy picks the row. Decide loads or creates a save, opens options or extras, or enters
    /// delete mode.
    /// </summary>
    private void Title_file_control()
    {
      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        file_cy = choose(file_cy, 3);
        // 非表示信仰2021,1,18 // 非表示信仰解除2021,1,31
        if (file_cx == 1 && file_cy == 1)
        {
          if (hitkey[DX.KEY_INPUT_DOWN] == 1)
          {
            file_cy = 2;
          }
          if (hitkey[DX.KEY_INPUT_UP] == 1)
          {
            file_cy = 0;
          }
        }

        // Column 2 has only the eraser at row 2.
        if(file_cx == 2) { file_cy = 2; }
      }

      if (hitkey[DX.KEY_INPUT_RIGHT] == 1 || hitkey[DX.KEY_INPUT_LEFT] == 1)
      {
        file_cx = choose(file_cx, 3);
        // 非表示信仰2021,1,18 // 非表示信仰解除2021,1,31
        if (file_cx == 2 && file_cy == 0)
        {
          if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
          {
            file_cx = 0;
          }
          if (hitkey[DX.KEY_INPUT_LEFT] == 1)
          {
            file_cx = 1;
          }
        }
      }

      if (trigger[Key_decide[decan_reverse]] == 1)
      {
        if (file_cx == 0)
        {
          // Trial mode allows slot 0 only, and slots 1 and 2 just play the cancel sound.
          if (file_cy != 0 && Trial_flag)
          {
            Action_se_player("cansel_1.wav");
            return;
          }
          pl_hp = Player_hp;
          if (fade_type == 0) { fade_type = 4; }
          // The slot number picks a file relative to the working directory, so slot 2 gives
          // "save_2.sav". A missing file leads to new save data being created.
          string filename = "save_" + file_cy.ToString() + ".sav";
          if (File.Exists(filename))
          {
            Save_dataload(filename);
          }
          else
          {
            Savedata_maker();
          }
          // Exhibit mode resets HP and several carry-over flags after loading.
          if (Exhibit_game) { Player_hp = 4; replicate_id[repslot] = -1; gimmick_memorie = false; charge_shot = false; }
        }
        if (file_cx == 1)
        {
          if (file_cy == 0 || file_cy == 1) { title_mode = 2; option_tab = 0; }
          if (file_cy == 2) { title_mode = 5; }
        }
        if (file_cx == 2)
        {
          // Entering delete mode puts the cursor back on the slot column.
          file_cx = 0;
          file_delete = true;
        }

        Action_se_player("decide.wav");
      }

      if (trigger[Key_cancel[decan_reverse]] == 1) { title_mode = 0; Action_se_player("cansel_1.wav"); }

      // Moves title_slider from 1 up to 11 and then holds it there.
      if (0 < title_slider && title_slider <= 10) { title_slider++; }
    }
    /// <summary>
    /// Handles the delete flow through delete_check: 0 picks a slot, 1 asks, 2 warns and deletes
    /// the file, and 3 plays the explosion sequence. Cancel steps back, except in stage 3 before
    /// the animation is done.
    /// </summary>
    private void Title_filedelete_control()
    {
      // 削除演出
      int x = 0, y = 0;
      int accel = 120;

      // delete_anicnt selects effect positions at frames 10, 20, 30 and 50. Frame 50 also starts a
      // white flash, sets fade_type 9 and zeroes the slot's counters.
      if (delete_check == 3)
      {
        switch (delete_anicnt)
        {
          // 第一段階：中央爆発
          case 10: x = 128; y = 96; Action_se_player("parn.wav"); break;
          // 第二段階：外周爆発
          case 20: x = 662; y = 128; Action_se_player("parn.wav"); break;
          // 第三段階：内周爆発
          case 30: x = 128 + 96; y = 384; Action_se_player("parn.wav"); break;
          // 第四段階：本爆発 + ファイル削除
          case 50: x = 598; y = 256; flash_time = 32; flash_r = 255; flash_g = 255; flash_b = 255; fade_type = 9; gimheart_num[file_cy] = 0; gimcopy_num[file_cy] = 0; Action_se_player("bomb.wav"); break;
        }
        // Called every frame of stage 3 with the chosen coordinates, which remain 0,0 on frames
        // not listed above.
        Action_effect_appear(-1, "bomb_1.png", 0, x, y, 0, 0, 0);
        // The counter stops at 122, past the 120 that accel requires before input is accepted.
        if (delete_anicnt <= 121) { delete_anicnt += 1; }
      }



      // タイトル処理
      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        if (delete_check == 0) { file_cy = choose(file_cy, 3); }
      }

      if (hitkey[DX.KEY_INPUT_RIGHT] == 1 || hitkey[DX.KEY_INPUT_LEFT] == 1)
      {
        if (delete_check == 0) { file_cx = choose(file_cx, 1); }
        if (delete_check == 1 || delete_check == 2) { delete_cursor = choose(delete_cursor, 2); }
      }

      if (trigger[Key_decide[decan_reverse]] == 1)
      {
        switch (delete_check)
        {
          case 0:  // 削除チェック・一層
            if (file_cx == 0) // ファイルを選ぶ
            { delete_check += 1; delete_cursor = 1; title_mode = 8; Action_se_player("decide.wav"); }
            break;

          case 1:  // 削除チェック・二層
            if (delete_cursor == 0)
            { delete_check += 1; delete_cursor = 1; title_mode = 8; Action_se_player("decide.wav"); }
            else if (delete_cursor == 1)
            { title_mode = 4; delete_check = 0; Action_se_player("cansel_1.wav"); }
            break;

          case 2:
            if (delete_cursor == 0)
            {
              // File.Delete does not throw when the file is missing, so deleting an empty slot
              // still moves on to the animation.
              File.Delete("save_" + file_cy.ToString() + ".sav");
              delete_check += 1; delete_anicnt = 0; Action_se_player("decide.wav");
            }
            else if (delete_cursor == 1)
            { title_mode = 4; delete_check = 0; Action_se_player("cansel_1.wav"); }
            break;

          case 3:
            if (delete_anicnt >= accel)
            {
              title_mode = 4; delete_check = 0;
              Action_se_player("cansel_1.wav");
            }
            break;

        }

      }

      if (trigger[Key_cancel[decan_reverse]] == 1)
      {
        switch (delete_check)
        {
          // Stage 0 cancel leaves delete mode completely, and stages 1 and 2 go back to slot
          // choice.
          case 0: // ファイルのみ
            file_delete = false;
            title_mode = 4;
            break;

          case 1:
            delete_check -= 1;
            title_mode = 4;
            break;

          case 2:
            delete_check = 0;
            title_mode = 4;
            break;

          case 3:
            if (delete_anicnt >= accel)
            {
              delete_check = 0;
              title_mode = 4;
            }
            break;
        }
        // The cancel sound plays even in stage 3 when the press is ignored.
        Action_se_player("cansel_1.wav");
      }

      if (0 < title_slider && title_slider <= 10) { title_slider++; }
    }

    /// <summary>
    /// Handles the extras menu. While license_drawing is set, input goes to the scrolling text
    /// view, and scroll_y is reset on its first frame through license_set.
    /// </summary>
    private void Title_other_control()
    {
      if (license_drawing)
      {
        if (license_set)
        {
          scroll_y = 0;
          license_set = false;
        }
        Title_license_control();
        return;
      }

      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        // Up and down first shift the cursor by 2 and then pass it to choose along with the left
        // and right presses.
        if (trigger[DX.KEY_INPUT_UP] == 1) { other_cursor -= 2; }
        if (trigger[DX.KEY_INPUT_DOWN] == 1) { other_cursor += 2; }
        other_cursor = choose(other_cursor, 4);
      }
      if (hitkey[DX.KEY_INPUT_RIGHT] == 1 || hitkey[DX.KEY_INPUT_LEFT] == 1)
      {
        other_cursor = choose(other_cursor, 4);
      }


      if (trigger[Key_decide[decan_reverse]] == 1)
      {
        switch (other_cursor)
        {
          // Tiles 0 to 2 open the text view, which uses other_cursor to pick its row count.
          case 0:
          case 1:
          case 2:
            license_drawing = true;
            license_set = true;
            break;

          case 3:
            if (!Trial_flag)
            {
              title_mode = 7;
              // Always-run lets DxLib keep going while the window is inactive, so music keeps
              // playing. The sound test's cancel turns it off again.
              DX.SetAlwaysRunFlag(DX.TRUE); 
            }
            break;
        }

        // The decide sound plays even when trial mode blocks the sound test.
        Action_se_player("decide.wav");
      }

      if (trigger[Key_cancel[decan_reverse]] == 1)
      {
        title_mode = 4;
        Action_se_player("cansel_1.wav");
      }

      if (0 < title_slider && title_slider <= 10) { title_slider++; }
    }
    /// <summary>
    /// Handles the sound test: left and right change bgm_cursor, decide plays that track, and
    /// cancel goes back to the extras menu.
    /// </summary>
    private void Title_sound_control()
    {
      if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
      {
        other_cursor = choose(other_cursor, bgm_data.bgm_max);
      }
      if (hitkey[DX.KEY_INPUT_RIGHT] == 1 || hitkey[DX.KEY_INPUT_LEFT] == 1)
      {
        bgm_cursor = choose(bgm_cursor, bgm_data.bgm_max);
      }


      if (trigger[Key_decide[decan_reverse]] == 1)
      {
        Action_sound_tester(bgm_cursor, true);
        Action_se_player("decide.wav");
      }

      if (trigger[Key_cancel[decan_reverse]] == 1)
      {
        title_mode = 5;
        Action_se_player("cansel_1.wav");
        DX.SetAlwaysRunFlag(DX.FALSE);
      }

      if (0 < title_slider && title_slider <= 10) { title_slider++; }
    }

    /// <summary>
    /// Scrolls the text view 8 pixels per press. The limits give a maximum of +8 and a minimum near
    /// -(rows+1)*15, so a page of 19 rows gives -300 and the scroll can reach -304.
    /// </summary>
    private void Title_license_control()
    {
      int water = system.Other_rows[other_cursor] + 1;
      if (hitkey[DX.KEY_INPUT_UP] == 1 && scroll_y <= 0) { scroll_y += 8; }
      if (hitkey[DX.KEY_INPUT_DOWN] == 1 && scroll_y >= -((water) * 15)) { scroll_y -= 8; }

      if (trigger[Key_cancel[decan_reverse]] == 1)
      {
        license_drawing = false;
        Action_se_player("cansel_1.wav");
      }

    }


    // 鏡系
    private void Samebutton_check(int joy_keynum, int button_num)
    {
      // Swaps instead of duplicating: any other row that already held the new button takes the
      // target row's old button. For example, with {16,32} and row 0 set to 32, the result is
      // {32,16}.
      for (int i = 0; i < 6; i++)
      {
        if (i != button_num && joy_keynum == joy_key[i])
        {
          joy_key[i] = joy_key[button_num];
        }
      }
      // Callers pass keyconfig_cursor - 1 as button_num, so the row written here is the same one
      // excluded in the loop.
      joy_key[keyconfig_cursor - 1] = joy_keynum;
    }

    /// <summary>
    /// Checks bits 16 to 536870912 in ascending order, and each match overwrites the last, so the
    /// highest set bit wins. Input 48 (16|32) gives 2, and input with only bits below 16 gives -1.
    /// </summary>
    private int Button_number_convert(int joystat)
    {
      int num_answer = -1;
      if ((joystat & 16) != 0) { num_answer = 1; }
      if ((joystat & 32) != 0) { num_answer = 2; }
      if ((joystat & 64) != 0) { num_answer = 3; }
      if ((joystat & 128) != 0) { num_answer = 4; }
      if ((joystat & 256) != 0) { num_answer = 5; }
      if ((joystat & 512) != 0) { num_answer = 6; }
      if ((joystat & 1024) != 0) { num_answer = 7; }
      if ((joystat & 2048) != 0) { num_answer = 8; }
      if ((joystat & 4096) != 0) { num_answer = 9; }
      if ((joystat & 8192) != 0) { num_answer = 10; }
      if ((joystat & 16384) != 0) { num_answer = 11; }
      if ((joystat & 32768) != 0) { num_answer = 12; }
      if ((joystat & 65536) != 0) { num_answer = 13; }
      if ((joystat & 131072) != 0) { num_answer = 14; }
      if ((joystat & 262144) != 0) { num_answer = 15; }
      if ((joystat & 524288) != 0) { num_answer = 16; }
      if ((joystat & 1048576) != 0) { num_answer = 17; }
      if ((joystat & 2097152) != 0) { num_answer = 18; }
      if ((joystat & 4194304) != 0) { num_answer = 19; }
      if ((joystat & 8388608) != 0) { num_answer = 20; }
      if ((joystat & 16777216) != 0) { num_answer = 21; }
      if ((joystat & 33554432) != 0) { num_answer = 22; }
      if ((joystat & 67108864) != 0) { num_answer = 23; }
      if ((joystat & 134217728) != 0) { num_answer = 24; }
      if ((joystat & 268435456) != 0) { num_answer = 25; }
      if ((joystat & 536870912) != 0) { num_answer = 26; }
      return num_answer;
    }

    /// <summary>
    /// Inverse of Button_number_convert: n gives 2 to the power n+3, so 1 gives 16 and 26 gives
    /// 536870912. Any value outside 1 to 26, including -1, gives -1.
    /// </summary>
    private int Number_pad_convert(int joystat)
    {
      int num_answer = -1;
      switch (joystat)
      {
        case 1: num_answer = 16; break;
        case 2: num_answer = 32; break;
        case 3: num_answer = 64; break;
        case 4: num_answer = 128; break;
        case 5: num_answer = 256; break;
        case 6: num_answer = 512; break;
        case 7: num_answer = 1024; break;
        case 8: num_answer = 2048; break;
        case 9: num_answer = 4096; break;
        case 10: num_answer = 8192; break;
        case 11: num_answer = 16384; break;
        case 12: num_answer = 32768; break;
        case 13: num_answer = 65536; break;
        case 14: num_answer = 131072; break;
        case 15: num_answer = 262144; break;
        case 16: num_answer = 524288; break;
        case 17: num_answer = 1048576; break;
        case 18: num_answer = 2097152; break;
        case 19: num_answer = 4194304; break;
        case 20: num_answer = 8388608; break;
        case 21: num_answer = 16777216; break;
        case 22: num_answer = 33554432; break;
        case 23: num_answer = 67108864; break;
        case 24: num_answer = 134217728; break;
        case 25: num_answer = 268435456; break;
        case 26: num_answer = 536870912; break;
      }
      return num_answer;
    }
    private string Keyboard_number_convert(int keyname)
    {
      // Returns "Q" for 16 and an empty string for any other code.
      string keyword = "";
      if (keyname == 16) { keyword = "Q"; }
      return keyword;
    }
    #endregion

    #region データロードまとめ

    /// <summary>
    /// Loads all graphic sets. mapchip_load runs last and reads st_data.mapchip_name after
    /// stage_collide_load has run.
    /// </summary>
    private void Action_grafic_load()
    {
      pl_data.player_graficload();
      gm_data.gimmick_graficload();
      mt_data.Material_graficload();
      graf_data.grafics_load();
      system.Menugraf_load();
      st_data.stage_collide_load();
      graf_data.mapchip_load(st_data.mapchip_name);
    }

    /// <summary>
    /// Loads character, area, animation, enemy, craft and shop data, in that order.
    /// </summary>
    private void Action_database_load()
    {

      system.Character_explain();
      st_data.Area_explain_load();
      pl_data.player_animationload();
      en_data.Enemy_dataload();
      mt_data.Craft_dataload();
      shop_data.shopdata_load();
    }

    #endregion
  }

}
