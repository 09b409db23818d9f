/*
 * Draws the per-frame game UI and effects with DxLib: copied-gimmick slots, the craft grid,
 * material costs and stock, message and subtitle windows, choice boxes, free-placed strings, the
 * stage-clear panel, a debug object readout, screen zoom and fade or flash transitions. The same
 * partial class also advances character and gimmick animation counters, resolves contact damage
 * between objects and collects materials on touch. All of this works on shared class state: the
 * obj arrays indexed by object slot, recipe_table with recipe_num, Money, and the fade_type and
 * fade_count pair. Several methods change DX draw brightness or blend mode and set it back to
 * normal before returning, so later draws are not tinted. Fade_trandition advances its own counter
 * while a transition is active, so it should be called once per frame.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    partial class Garden
    {
        //複製されたギミックの描写
        void Action_repgimmick_draw()
        {
            // One slot is drawn by default; a second, offset slot is drawn only when repslot_num
            // is exactly 2.
            int num = 1;
            if (repslot_num == 2)
            {
                num = 2;
            }

            int offset_x = 0;
            int offset_y = 0;
            // The loop runs from the last slot down to slot 0, so the back slot is drawn first.
            // With two slots, slot 1 is drawn dimmed at (-16,-16) and slot 0 is then drawn on top
            // at full brightness.
            for (int i = num - 1; i > -1; i--)
            {
                if (i == 1)
                {
                    offset_x = -16;
                    offset_y = -16;
                    // Dims the back slot to 192 on each channel so it reads as secondary.
                    DX.SetDrawBright(192, 192, 192);
                }
                else
                {
                    offset_x = 0;
                    offset_y = 0;
                    DX.SetDrawBright(255, 255, 255);
                }

                // A replicate_id of -1 marks an empty slot, which shows the empty frame graphic
                // instead of a gimmick.
                if (replicate_id[i] == -1) //複製されていなかったら
                {
                    DX.DrawRotaGraph(Copyicon_x + offset_x, Copyicon_y + offset_y, 1, 0, system.empty_handle, 1);
                }
                if (replicate_id[i] != -1)
                {
                    // The copy graphic table is indexed from gimmick id 9, so id 9 uses the first
                    // handle and id 11 the third.
                    DX.DrawRotaGraph(Copyicon_x + offset_x, Copyicon_y + offset_y, 1, 0, system.copygim_handle[replicate_id[i] - 9], 1);
                }
            }
            // Resets brightness so draws made after this method are not left dimmed by the back
            // slot.
            DX.SetDrawBright(255, 255, 255);
        }

        //クラフトテーブル描写　
        void Action_craft_table(int craft_cursor)
        {
            // The grid has 8 cells, 4 columns by 2 rows, whether or not every cell holds a recipe.
            for (int i = 0; i < 8; i++)
            {
                // Each cell is 32 px apart, and column 0 sits at x 742. For example, i = 5 gives
                // column 1 and row 1, so the cell is at x 774 and y window_y - 16.
                int craft_x = (i % 4) * 32 + 854 - 112;
                int craft_y = (i / 4) * 32 + window_y - 48;
                int recipe = recipe_table[i];
                // The checker is called for every cell, including empty ones, but its result only
                // matters for cells below recipe_num.
                bool chechk = Action_craft_chcecker(recipe);
                // The cell background is drawn for all 8 cells, so empty cells still show a frame.
                DX.DrawRotaGraph(craft_x, craft_y, 1, 0, system.craft_back, 1);

                // Only the first recipe_num entries hold recipes, because Action_recipe_add and
                // Action_recipe_sub keep the table packed from index 0.
                if (i < recipe_num)
                {
                    if (chechk)
                    {
                        DX.SetDrawBright(255, 255, 255);
                    }
                    else
                    {
                        // Recipes for which the checker returns false are drawn at half
                        // brightness.
                        DX.SetDrawBright(128, 128, 128);
                    }

                    // The icon is chosen by the recipe id stored in the table, not by the cell
                    // index.
                    DX.DrawRotaGraph(craft_x, craft_y, 1, 0, system.craft_table[recipe], 1);
                    DX.SetDrawBright(255, 255, 255);
                    // The cursor frame is drawn over the cell whose index equals craft_cursor.
                    if (craft_cursor == i)
                    {
                        DX.DrawRotaGraph(craft_x, craft_y, 1, 0, system.craft_cursor, 1);
                    }
                }
            }
        }

        //素材アイコンや素材釣書
        void Action_material_quest(int craftnum)
        {
            int mat_x,  mat_y;
            // Converts the current player's world position to screen space by subtracting the
            // camera.
            int cam_x2 = (int)(obj.x[current_player]) - cam_x;
            int cam_y2 = (int)(obj.y[current_player]) - cam_y;
            int mod_num;
            string color_mod;
            string mat_string = "";
            int craft;
            // There are four material slots. The craft value picks the left-end window piece (0),
            // the middle piece (1) or the right-end piece (2), so the four pieces join into one
            // strip.
            for (int i = 0; i < 4; i++)
            {
                craft = 1;
                if (i == 0)
                {
                    craft = 0;
                }
                if (i == 3)
                {
                    craft = 2;
                }

                // The slots are centred on the player at offsets -48, -16, 16 and 48 px, and sit
                // 32 px below the player.
                mat_x = cam_x2 + i * 32 - 48;
                mat_y = cam_y2 + 32;
                DX.DrawRotaGraph(mat_x, mat_y, 1, 0, system.mat_window[craft], 1);

                // When craftnum is 0, only slot 0 shows an icon, which is material 1. The other
                // three slots still get their window background, because it was drawn before this
                // check.
                if (craftnum == 0)
                {
                    if (i >= 1)
                    {
                        continue;
                    }

                    mod_num = 1;
                }
                else
                {
                    // Otherwise the material id comes from the recipe's row in craft_material. A
                    // value of 0 or less leaves that slot without an icon.
                    mod_num = mt_data.craft_material[craftnum, i];
                }
                if (mod_num >0)
                {
                    DX.DrawRotaGraph(mat_x, mat_y, 1, 0, mt_data.handle[mod_num, 0], 1);
                }
            }

            //素材個数
            for (int i = 0; i < 4; i++)
            {
                // This second pass draws the required counts over the same four slots.
                craft = 1;
                if (i == 0)
                {
                    craft = 0;
                }
                if (i == 3)
                {
                    craft = 2;
                }
                // The count anchor is 16 px left of its icon slot (-64 instead of -48). It is then
                // shifted right by Fontsize when the text is drawn.
                mat_x = (int)(obj.x[current_player]) - cam_x + i * 32 - 64;
                mat_y = (int)(obj.y[current_player]) - cam_y + 32;
                // When craftnum is 0, a single count of 20 is shown in slot 0.
                if (craftnum == 0)
                {
                    if (i >= 1)
                    {
                        break;
                    }
                    mod_num = 20;
                }
                else
                {
                    mod_num = mt_data.craft_matnum[craftnum, i];
                    // The first slot with a count of 0 or less ends the pass, so no count after a
                    // gap is drawn.
                    if (mod_num <= 0)
                    {
                        break;
                    }
                }
                //メッセージ文字列用に変換;
                mat_string = "";
                // The count is compared with Money, not with how much of the material is held. For
                // example, a count of 20 with Money at 15 produces the text "\c[4]20".
                if (mod_num > Money)
                {
                    mat_string = "\\c[4]";
                }
                color_mod = mat_string + System.Convert.ToString(mod_num);
                // The length argument includes the prefix characters, because it is taken from the
                // combined string.
                Draw_string(color_mod, mat_x + Fontsize, mat_y - 8, color_mod.Length);
            }
        }
        /// <summary>
        /// Lists every held material in one row starting at (427,440). The column index only
        /// advances for materials actually held, so there are no gaps. With Fontsize 16, the third
        /// held material is drawn at x 491.
        /// </summary>
        void Action_material_draw()
        {
            int mat_x = 427;
            int mat_y = 440;
            int mat_i = 0;

            string num = "";

            // The loop bound is object_max, so mat.material_num needs at least that many entries.
            for (int i = 0; i < object_max; i++)
            {
                if (mat.material_num[i] >= 1)
                {
                    DX.DrawRotaGraph(mat_x + mat_i * Fontsize * 2, mat_y, 1, 0, mt_data.handle[i, 0], 1);
                    //メッセージ文字列用に変換;
                    num = "x" + System.Convert.ToString(mat.material_num[i]);
                    // Each count is drawn as "x" followed by the number, at the same anchor as its
                    // icon.
                    Draw_string(num, mat_x + mat_i * Fontsize * 2, mat_y, num.Length);
                    mat_i++;
                }
            }
        }

        //クラフトレシピ
        void Action_recipe_add(short _num)
        {
            // Recipe ids are stored one above the given number. That keeps 0 free to mark an empty
            // slot in recipe_table.
            int num2 = _num + 1;
            // A recipe that is already known is ignored, so the same recipe is never listed twice.
            if (recipe[num2] )
            {
                return;
            }

            recipe[num2] = true;
            // Places the id in the first empty (0) slot of recipe_table, which keeps the table
            // packed from the front.
            for (int i = 0; i < recipe.Length; i++)
            {
                if (recipe_table[i] == 0)
                {
                    recipe_table[i] = num2;
                    // recipe_num only grows when a free slot is found. If the table is full, the
                    // recipe flag stays set but no entry is added.
                    recipe_num++;
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the entry at index num by shifting every later entry down one place and writing
        /// 0 into the last slot. For example, [3,5,7,0] with num 1 becomes [3,7,0,0]. The recipe
        /// flag is left as it is, and recipe_num is reduced even if the slot was already empty.
        /// </summary>
        void Action_recipe_sub(short num)
        {
            for (int i = num; i < recipe_table.Length; i++)
            {
                if (i < recipe_table.Length - 1)
                {
                    recipe_table[i] = recipe_table[i + 1];
                }
                else
                {
                    recipe_table[i] = 0;
                }
            }
            recipe_num--;
        }

        //
        // メッセージ関連
        //

        void Message_draw() //主にステージ説明に使うウィンドウ
        {
            // Nothing is drawn unless a message has been opened.
            if (!message_reading) //メッセージが作られていなかったら
            {
                return;
            }

            int message_x = 0;
            int message_y = 320; //ウインドウ高さ
            int message_pop = 0;

            // The window is drawn slightly translucent at alpha 224; full opacity is restored once
            // the window is drawn.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 224);

            // -1 means no window id has been assigned yet, so one is requested once and then
            // reused on later frames.
            if (mes_window_id == -1)
            {
                mes_window_id = win.Id_search();
            }

            //開閉時の処理分岐;
            if (mes_window_pop == true)
            {
                // Pop_up and Hide return the window's current y during the animation, and -1 once
                // it has finished, as the check below expects.
                message_pop = win.Pop_up(30, message_y, mes_window_start, mes_window_id);
            }
            else if (mes_window_Hide == true)
            {
                message_pop = win.Hide(30, message_y, mes_window_end, mes_window_id);
            }

            //メッセージを出した後はメッセージ開始フラグをおろす;
            if (mes_window_start == true)
            {
                // The start and end flags are passed to the window for a single frame and then
                // cleared, so the open or close is triggered only once.
                mes_window_start = false;
            }

            //メッセージを消した後はメッセージ消失フラグをおろす;
            if (mes_window_end == true)
            {
                mes_window_end = false;
            }

            //ウインドウが完全に下読み込んだらウインドウの高さを固定する;
            if (message_pop == -1)
            {
                if (mes_window_pop == true)
                {
                    message_pop = 320;
                }
                if (mes_window_Hide == true)
                {
                    message_pop = window_y;
                    mes_window_Hide = false;
                    message_reading = false;
                }
            }

            // Each playable character has its own window graphic, chosen by playchara_id.
            DX.DrawGraph(message_x, message_pop, system.message_window[playchara_id], 1); //ウインドウ描写;

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            // A face graphic is drawn only when mesfase_handle is nonzero. It sits at x 774, 80 px
            // below the top of the window, and follows the window's y.
            if (mesfase_handle != 0)
            {
                DX.DrawRotaGraph(774, message_pop + 80, 1, 0, mesfase_handle, 1, -1);
            }

            //発言者名描写;
            Draw_string(mes_name, 16, message_pop , mesname_length);
            
            //本文描写;
            Draw_string(mes_letter, 32, message_pop + 16 , message_count);
        }
        /// <summary>
        /// Draws a single subtitle line at y 400, centred horizontally around x 427.
        /// </summary>
        void Jimaku_draw() //デモシーン用メッセージ群
        {
            if(teroppe_reading == false) //メッセージが作られていなかったら
            {
                return;
            }

            int pop_x = 0;
            int pop_y = 400;

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);

            // The centring assumes each character is Fontsize wide. For example, 10 characters at
            // Fontsize 16 start at x 347.
            pop_x = 427 - (message_str.Length) * Fontsize / 2;

            //本文描写;
            Draw_string(message_str, pop_x, pop_y, message_str.Length, true);
        }
        void Opt_drawing()
        {
            // The choice box is drawn only while selector_opt is set.
            if (selector_opt != true) //選択肢を要求されていなかったら
            {
                return;
            }

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            int opt_x = 710;
            // The box is placed 64 px above the message window's current y, so it moves with the
            // window. If no message is open, it uses a fixed y of 416 instead.
            int opt_height =  win.Position_y - 64;

            if (message_reading == false)
            {
                opt_height = 416;
            }

            DX.DrawRotaGraph(opt_x, opt_height, 1, 0, system.infomation[playchara_id], 1);
            int test_x2 = opt_x - 64;
            int test_y2 =  opt_height - 48;

            // Exactly two options are drawn, 64 px apart, and the cursor sits 72 px left of the
            // option at index opt_cursor.
            for (int i = 0; i < 2; i++)
            {
                Draw_string(opt_string[i], test_x2, test_y2 + 64 * i, opt_string[i].Length, true);
            }
            Draw_cursor(0, test_x2 - 72, test_y2 + 64 * opt_cursor);
        }

        //任意の場所・任意のタイミングで出す文字列。
        void Any_strings_draw()
        {
            double follow_x=0, follow_y=0;
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            // There are 32 free string slots; a slot is drawn only while anyst_exist is set for
            // it.
            for (int i = 0; i < 32; i++)
            {
                if (anyst_exist[i])
                {
                    // A following slot treats its x and y as offsets from the picture at
                    // anyst_followid. It also uses that picture's blend value, and the blend mode
                    // is set back afterwards so the next slot is unaffected.
                    if (anyst_follow[i])
                    { //追従させる場合
                        short id = anyst_followid[i];
                        follow_x = pict.x[id];
                        follow_y = pict.y[id];

                        //ピクチャのブレンドモードを取得;
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, pict.blend_pal[id]);

                        Draw_string(any_strings[i], (int)(follow_x + anyst_x[i]), (int)(follow_y + anyst_y[i]), any_strings[i].Length, true);

                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
                    }
                    else
                    { //追従させない
                        // A slot that does not follow a picture is drawn at its stored position,
                        // used as absolute screen coordinates.
                        Draw_string(any_strings[i], (int)(anyst_x[i]), (int)(anyst_y[i]), any_strings[i].Length, true);
                    }
                }
            }

            return;
        }

        //AnySt描写用便利関数;
        void Anyst_setting(int _num, double _x, double _y, bool _edge, int _follow, string _txt)
        {
            // Fills or overwrites one of the 32 string slots. Calling it again on an existing slot
            // replaces its text and position.
            if (anyst_exist[_num] != true)
            {
                anyst_exist[_num] = true;
            }
            anyst_x[_num] = _x;
            anyst_y[_num] = _y;
            anyst_edge[_num] = _edge;
            any_strings[_num] = _txt;
            // A _follow value of -1 means a fixed position. Any other value is stored as the id of
            // the picture to follow, narrowed to short.
            if (_follow != -1)
            {
                if (anyst_follow[_num] != true)
                {
                    anyst_follow[_num] = true;
                }
                anyst_followid[_num] = (short)_follow;
            }
            else
            {
                anyst_follow[_num] = false;
            }

            return;
        }

        /// <summary>
        /// Clears the slot so Any_strings_draw skips it. The follow settings are left as they are,
        /// but Anyst_setting always rewrites them before the slot is used again.
        /// </summary>
        void Anyst_eraser(int _num)
        {
            anyst_exist[_num] = false;
            anyst_x[_num] = 0;
            anyst_y[_num] = 0;
            anyst_edge[_num] = false;
            any_strings[_num] = "";
        }

        void Action_result_draw()
        {
            // The panel is drawn only while result_draw is set.
            if (!result_draw)
            {
                return;
            }

            _ = stage_cursor;
            _ = stage_ini[area_cursor];

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, result_pal);
            // The top frame slides in from the right (x = 1281 - count) while the bottom frame
            // slides in from the left (x = count - 427). Both are driven by the same
            // result_flame_cnt.
            DX.DrawRotaGraph(1281 - result_flame_cnt, 20, 1, 0, system.result_flame[0], 1);
            DX.DrawRotaGraph(result_flame_cnt - 427, 460, 1, 0, system.result_flame[1], 1);

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, result_pal);
            // The character art moves twice as fast as the frames, at x = 2 * count - 982.
            DX.DrawRotaGraph(result_flame_cnt * 2 - 982, 360, 1, 0, system.menu_graphic[playchara_id], 1);
            DX.DrawRotaGraph(427, 96, 1, 0, system.stage_clear, 1);

            // Fades the panel in by 4 per frame until the alpha reaches at least 255.
            if(result_pal < 255)
            {
                result_pal += 4;
            }
            // The slide advances 16 px per frame while the count is below 854. Starting from 0, it
            // stops at 864, the first multiple of 16 that is not below 854.
            if (result_flame_cnt < 854)
            {
                result_flame_cnt += 16;
            }
            // A player in state 33 is returned to state 0 once its move counter reaches 60, which
            // ends that state from here.
            if (obj.stat[current_player] == 33 && obj.move_count[current_player] >= 60)
            {
                obj.stat[current_player] = 0;
                obj.move_count[current_player] = 0;
            }
        }

        //オブジェクト情報を調べる
        void Action_object_info()
        {
            //ステータスバー;
            int status_x = 0;
            int status_y = 0;
            string st_letter = "";
            // The floor and wall readouts stay at -1 when their probe point falls outside
            // map_collision.
            int chipps1 = -1;
            int chipps2 = -1;

            DX.GetColor(32, 32, 32);

            //調べる対象を選ぶ;
            if (hitkey[DX.KEY_INPUT_0] == 1) //オブジェ
            {
                info_id = 0;
            }

            // Number keys 0 to 9 pick which object slot is inspected. A key only counts when
            // hitkey reads 1, and the choice persists in info_id between calls.
            if (hitkey[DX.KEY_INPUT_1] == 1) //オブジェ
            {
                info_id = 1;
            }

            if (hitkey[DX.KEY_INPUT_2] == 1) //オブジェ
            {
                info_id = 2;
            }

            if (hitkey[DX.KEY_INPUT_3] == 1) //オブジェ
            {
                info_id = 3;
            }

            if (hitkey[DX.KEY_INPUT_4] == 1) //オブジェ
            {
                info_id = 4;
            }

            if (hitkey[DX.KEY_INPUT_5] == 1) //オブジェ
            {
                info_id = 5;
            }
            if (hitkey[DX.KEY_INPUT_6] == 1) //オブジェ
            {
                info_id = 6;
            }

            if (hitkey[DX.KEY_INPUT_7] == 1) //オブジェ
            {
                info_id = 7;
            }

            if (hitkey[DX.KEY_INPUT_8] == 1) //オブジェ
            {
                info_id = 8;
            }

            if (hitkey[DX.KEY_INPUT_9] == 1) //オブジェ
            {
                info_id = 9;
            }


            // Five text rows are drawn, one Fontsize apart, starting at the top-left corner of the
            // screen.
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        // The name is taken from the data table that matches the object's element:
                        // 1 uses players, 2 enemies, 4 gimmicks and 6 materials. Any other element
                        // shows no name.
                        st_letter = "exist_" + info_id.ToString() +" id[" + obj.id[info_id].ToString() + "]";
                        if (obj.element[info_id] == 1)
                        {
                            st_letter = st_letter + " name[" + pl_data.name[obj.id[info_id]] + "]";
                        }
                        if (obj.element[info_id] == 2)
                        {
                            st_letter = st_letter + " name[" + en_data.name[obj.id[info_id]] + "]";
                        }
                        if (obj.element[info_id] == 4)
                        {
                            st_letter = st_letter + " name[" + gm_data.name[obj.id[info_id]] + "]";
                        }
                        if (obj.element[info_id] == 6)
                        {
                            st_letter = st_letter + " name[" + mt_data.name[obj.id[info_id]] + "]";
                        }

                        st_letter = st_letter + " mode[" + obj.mode[info_id].ToString() + "]";
                        break;
                    case 1:
                        st_letter = "point[" + obj.x[info_id].ToString() + ", " + obj.y[info_id].ToString() + "]";
                        break;
                    case 2:
                        st_letter = "vx_[" 
                            + obj.vx[info_id].ToString() + "," + obj.vy[info_id].ToString() + "]"
                            + "  wv_["
                            + obj.wvx[info_id].ToString() + "," + obj.wvy[info_id].ToString() + "]"
                            + "  rv_["
                            + obj.rvx[info_id].ToString() + "," + obj.rvy[info_id].ToString() + "]";
                        break;
                    case 3:
                        st_letter = "frict[" + obj.flict[info_id].ToString() + "]";
                        break;
                    case 4:
                        // The floor probe is at (x+16, y+48) and the wall probe at (x+48, y+16),
                        // both on a 32 px tile grid. For example, x 100 and y 200 give floor tile
                        // (3,7) and wall tile (4,6).
                        int bignum1 = ((int)(obj.x[info_id] + 16) / 32);
                        int bignum2 = ((int)(obj.y[info_id] + 48) / 32);

                        // The bounds check keeps the lookup from going outside the map array when
                        // the object is off the map.
                        if (bignum1 >= 0 && bignum2 >= 0
                            && bignum1 < map_collision.GetLength(0) && bignum2 < map_collision.GetLength(1))
                        {
                            chipps1 = map_collision[((int)(obj.x[info_id] + 16) / 32), ((int)(obj.y[info_id] + 48) / 32)];
                        }

                        int bignum3 = ((int)(obj.x[info_id] + 48) / 32);
                        int bignum4 = ((int)(obj.y[info_id] + 16) / 32);
                        if (bignum3 >= 0 && bignum4 >= 0
                            && bignum3 < map_collision.GetLength(0) && bignum4 < map_collision.GetLength(1))
                        {
                            chipps2 = map_collision[((int)(obj.x[info_id] + 48) / 32), ((int)(obj.y[info_id] + 16) / 32)];
                        }

                        st_letter = "floor[" + chipps1.ToString() + "] wall [" +  chipps2.ToString() + "]";
                        break;

                }
                Draw_string(st_letter, status_x, status_y + i * Fontsize, st_letter.Length, true);
            }
        }

        //ズーム効果
        void Action_zoom_draw()
        {
            // Copies the current draw screen into Screen_shot and redraws it centred on (427,240).
            // The image is offset by zoom_x and zoom_y and scaled by zoom_extend, with
            // transparency off so it fully covers what was there.
            DX.GetDrawScreenGraph(0, 0, window_x, window_y, Screen_shot);
            DX.DrawRotaGraph(427 + zoom_x, 240 + zoom_y, zoom_extend, 0, Screen_shot, DX.FALSE);
        }

        //フェイドトランジション用 
        void Fade_trandition()
        {
            // fade_end signals completion for one frame only. It is cleared at the start of each
            // call and set on the frame a transition finishes.
            if (fade_end == true)
            {
                fade_end = false;
            }

            int circle_x;
            int circle_y;
            int circle_r;
            double color;

            // Types: 1 closes a circle onto the player, 2 opens one, 3 and 6 hold black and white,
            // 4 and 8 fade to black and white, 5 and 7 fade from black and white, and 9 flashes a
            // colour. Type 0 draws nothing.
            switch (fade_type)
            {
                case 1://zoom_in
                    // Once the count reaches 30, the screen is fully black and the transition
                    // hands over to hold type 3. When scene is 1, it also turns on the spinner.
                    if (fade_count >= 30)
                    {
                        DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), DX.TRUE);
                        //カウンタリセット、通常状態に戻る
                        fade_type = 3;
                        if (scene == 1)
                        {
                            spiner_draw = true;
                        }
                        fade_count = 0;
                        fade_end = true;
                    }
                    else
                    {

                        //ブラックアウトマスク用スクリーンハンドルへ書き込み開始
                        DX.SetDrawScreen(black_handle);
                        DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);
                        //ブラックマスク生成
                        circle_x = (int)(obj.x[current_player] - cam_x);
                        circle_y = (int)(obj.y[current_player] - cam_y);
                        // The radius shrinks by 30 px per frame: count 10 gives 600 and count 29
                        // gives 30. The mask is black with a white circle around the player, and
                        // it is drawn with a multiply blend, so only the inside of the circle
                        // stays visible.
                        circle_r = (30 - fade_count) * 30;
                        DX.DrawCircle(circle_x, circle_y, circle_r, DX.GetColor(255, 255, 255));

                        //スクリーンハンドルへ書き込み終了。ハンドルの内容をバックスクリーンへ。
                        DX.SetDrawScreen(DX.DX_SCREEN_BACK);
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 255);
                        DX.DrawRotaGraph(427, 240, 1, 0, black_handle, 1);
                        //ブレンドモードノーマルへ復旧
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    }
                    break;




                case 2://zoom_out
                    //ブラックアウトマスク用スクリーンハンドルへ書き込み開始
                    DX.SetDrawScreen(black_handle);
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);

                    // The spinner turned on by the closing circle is turned off once the circle
                    // starts opening.
                    if (spiner_draw)
                    {
                        spiner_draw = false;
                    }

                    //ブラックマスク生成
                    circle_x = (int)(obj.x[current_player] - cam_x);
                    circle_y = (int)(obj.y[current_player] - cam_y);
                    // The radius grows by 30 px per frame. On the last frame, count 30 gives 900
                    // and the mask is still drawn before the state resets to 0.
                    circle_r = fade_count * 30;
                    DX.DrawCircle(circle_x, circle_y, circle_r, DX.GetColor(255, 255, 255));

                    if (fade_count >= 30)
                    {
                        //カウンタリセット、通常状態に戻る
                        fade_type = 0;
                        fade_count = 0;
                        fade_end = true;
                    }

                    //スクリーンハンドルへ書き込み終了。ハンドルの内容をバックスクリーンへ。
                    DX.SetDrawScreen(DX.DX_SCREEN_BACK);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 255);
                    DX.DrawRotaGraph(427, 240, 1, 0, black_handle, 1);
                    //ブレンドモードノーマルへ復旧
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    break;
                case 3://stay
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), DX.TRUE);

                    break;

                case 6://stay White
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(255, 255, 255), DX.TRUE);

                    break;

                case 4://fade_in
                    // The black overlay's alpha rises with the count out of 30. For example, count
                    // 15 gives alpha 127, and at 30 it hands over to hold type 3.
                    color = (255.0) * ((double)(fade_count) / 30.0);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)(color));
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    if (fade_count >= 30)
                    {
                        //カウンタリセット、stayへ
                        fade_type = 3;
                        fade_count = 0;
                        fade_end = true;

                    }
                    break;
                case 5: //fade_out
                    // The black overlay's alpha falls from 255 to 0 over 30 frames, then returns
                    // to type 0.
                    color = (255.0) * ((double)(30 - fade_count) / 30.0);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)(color));
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    if (fade_count >= 30)
                    {
                        //カウンタリセット、通常状態に戻る
                        fade_type = 0;
                        fade_count = 0;
                        fade_end = true;
                    }
                    break;

                case 8://fade_in White
                    // The white fades run over 6 frames instead of 30. For example, count 3 gives
                    // alpha 127, and the fade-in ends in hold type 6.
                    color = (255.0) * ((double)(fade_count) / 6);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)(color));
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(255, 255, 255), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    if (fade_count >= 6)
                    {
                        //カウンタリセット、stayへ
                        fade_type = 6;
                        fade_count = 0;
                        fade_end = true;

                    }
                    break;
                case 7: //fade_out WHite
                    color = (255.0) * ((double)(6 - fade_count) / 6);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)(color));
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(255, 255, 255), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    if (fade_count >= 6)
                    {
                        //カウンタリセット、通常状態に戻る
                        fade_type = 0;
                        fade_count = 0;
                        fade_end = true;
                    }
                    break;
                case 9:
                    //フラッシュをたくように見せるエフェクト。明滅速度は速い
                    int bignum1 = flash_time / 8;
                    int bignum2 = flash_time * 7 / 8;
                    if (fade_count <= flash_time / 8)
                    {
                        color = (255.0) * ((double)(fade_count) / bignum1);
                    }
                    else
                    {
                        color = (255.0) * ((double)(bignum2 - fade_count + bignum1) / bignum2);
                    }
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)(color));
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(flash_r, flash_g, flash_b), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    // When finished, the flash colour and length are set back to white and 60
                    // frames, so the next flash does not inherit custom values.
                    if (fade_count >= flash_time)
                    {
                        //念のため初期化
                        flash_r = 255;
                        flash_g = 255;
                        flash_b = 255;
                        flash_time = 60;
                        //カウンタリセット、通常状態に戻る
                        fade_type = 0;
                        fade_count = 0;
                        fade_end = true;
                    }
                    break;
            }

            if(spiner_draw)
            {
                int spiner_x = Copyicon_x;
                int spiner_y = Copyicon_y - 16;
                // The spinner has 12 frames of 5 ticks each, repeating every 60 counts. For
                // example, count 37 shows frame 7. An sptype of 1 picks the alternate spinner set.
                int spiner_anima = (int)((fade_count % 60) / 5);
                int spiner_id = system.progress_spin[spiner_anima];
                if(sptype == 1)
                {
                    spiner_id = system.spiner_g[spiner_anima];
                }
                DX.DrawRotaGraph(spiner_x, spiner_y, 1, 0, spiner_id, 1);
            }
            // The counter only runs while a transition or hold is active. That includes hold types
            // 3 and 6, which is what keeps the spinner animating during a hold.
            if (fade_type >= 1)
            {
                fade_count++;
            }
        }

        //UI動きを魅せる
        void Action_animation_opt(int num)
        {
            // Moves blend_pal by pal_add each call, up while pal_inclese is set and otherwise down
            // while pal_decrece is set. The value is clamped to 0..255 and the flag is cleared on
            // reaching the limit. For example, 250 plus 10 stops at 255.
            if (obj.pal_inclese[num] == true)
            {
                obj.blend_pal[num] = obj.blend_pal[num] + obj.pal_add[num];
                if (obj.blend_pal[num] >= 255)
                {
                    //透明度を規定値に調整し、透明度変化許可をオフにする;
                    obj.blend_pal[num] = 255;
                    obj.pal_inclese[num] = false;
                }
            }
            else if (obj.pal_decrece[num] == true)
            {
                obj.blend_pal[num] = obj.blend_pal[num] - obj.pal_add[num];
                if (obj.blend_pal[num] <= 0)
                {
                    //透明度を規定値に調整し、透明度変化許可をオフにする;
                    obj.blend_pal[num] = 0;
                    obj.pal_decrece[num] = false;
                }
            }

            return;
        }

        //キャラや敵オブジェクト
        void Action_chara_animation(int num)
        {
            //キャラを魅せる
            int id = obj.g_id[num];

            // The animation row defaults to the object's state but is replaced by a carrying row
            // when the object holds something.
            int stat2 = obj.stat[num];
            
            if (obj.exist[num] != true)
            {
                return;
            }

            // Element-5 objects without graphics are skipped entirely, so their counters are not
            // advanced.
            if (obj.no_grafic[num] == true && obj.element[num] == 5)
            { //自律行動なしの獲得可能物なら
                return;
            }

            //持ち物があるならスプライトを変える;
            if (obj.take_id[num] >= 1)
            {
                //持ち物と掛け合わせて必要なスプライト番号を得る。
                stat2 = Action_takestat_converter(num);
            }

            obj.move_count[num]++;

            obj.fase_count[num]++;

            // The move counter wraps from 999 back to 900 instead of growing without limit.
            if (obj.move_count[num] >= 999)
            {
                obj.move_count[num] = 900;
            }

            if (obj.fukidashi[num] >= 1)
            {
                obj.fuki_count[num] ++;
            }

            // loop_flame gives the length of this model's animation for the current row. Reaching
            // it restarts both the counter and the frame index.
            int bignum1 = pl_data.loop_flame[id, stat2];
            if (obj.move_count[num] >= bignum1)
            {
                obj.anima_num[num] = 0;
                obj.move_count[num] = 0;
            }


            int loop = 16;
            // Checks up to 16 key frames, limited by graf_num. A key frame whose tick equals the
            // move counter switches the sprite, but element 4 and 6 objects never get their sprite
            // changed here. Any animation is frozen while anima_grafixed is set.
            for (int i = 0; i < loop; i++)
            {
                if (i >= pl_data.graf_num[id, stat2])
                {
                    break;
                }

                if(obj.anima_grafixed[num] == true)
                {
                    break;
                }

                if (obj.move_count[num] == pl_data.key_flame[id , stat2 , i])
                {
                    if (obj.element[num] != 4 && obj.element[num] != 6) //ギミックと素材の処理ではない
                    {
                        obj.handle[num] = pl_data.graf_id[id, stat2 , i];
                        //fase_idにマイナスの値（-1）が入っていた場合は表情差分の効果を受けない
                        if (pl_data.fase_id[id , stat2 , i] == -1)
                        {
                            obj.fase[num] = false;
                        }
                        else if (obj.fase[num] == false)
                        {
                            obj.fase[num] = true;
                        }

                        obj.anima_num[num]++;
                    }
                }
            }

            // Up to tick 14, the bubble graphic is count / 5 + (fukidashi - 1) * 4; for example,
            // fukidashi 2 at count 12 gives 6. After that the count is held at 14 and a fixed
            // graphic is used: 3 for keyboard input, otherwise 4 or 5 depending on decan_reverse.
            if (obj.fukidashi[num] >= 0)
            {
                if (obj.fuki_count[num] > 14)
                {
                    obj.fuki_count[num] = 14;

                    if (keybord_user)
                    {
                        obj.fuki_graf[num] = 3;
                    }
                    else
                    {
                        if (decan_reverse == 0)
                        {
                            obj.fuki_graf[num] = 4;
                        }
                        else
                        {
                            obj.fuki_graf[num] = 5;
                        }
                    }
                }
                else
                {
                    obj.fuki_graf[num] = (short)((obj.fuki_count[num] / 5) + ((obj.fukidashi[num] - 1) * 4));
                }
            }

            if (obj.zanzo[num] == true)
            {
                Action_chara_zanzo(num);
            }

            //表情グラフィックをモデルデータから呼び次第すぐに反映
            obj.fase_x[num] = pl_data.fase_pos_x[id, obj.handle[num]];
            obj.fase_y[num] = pl_data.fase_pos_y[id, obj.handle[num]];

            //表情差分
            switch (obj.fase_type[num])
            {
                // A 60-tick blink cycle: open at 0, half-closed at 50, closed at 53, half-closed
                // at 55, then open again when the cycle restarts.
                case 0: //平穏
                    if (obj.fase_count[num] >= 60)
                    {
                        obj.fase_count[num] = 0;
                    }
                    if (obj.fase_count[num] == 0)
                    {
                        obj.f_handle[num] = 0;
                    }
                    if (obj.fase_count[num] == 50)
                    {
                        obj.f_handle[num] = 1;
                    }
                    if (obj.fase_count[num] == 53)
                    {
                        obj.f_handle[num] = 2;
                    }
                    if (obj.fase_count[num] == 55)
                    {
                        obj.f_handle[num] = 1;
                    }
                    break;
                case 1: //停止
                    obj.f_handle[num] = 2;
                    break;
                // The talking face alternates emotion graphics 0 and 1 every 15 ticks over a
                // 30-tick cycle.
                case 2: //通常会話
                    obj.f_handle[num] = 3;

                    if (obj.fase_count[num] >= 30)
                    {
                        obj.fase_count[num] = 0;
                    }
                    if (obj.fase_count[num] == 0)
                    {
                        obj.emohandle[num] = 0;
                    }
                    if (obj.fase_count[num] == 15)
                    {
                        obj.emohandle[num] = 1;
                    }
                    break;
                case 3: //怒り、真剣
                    obj.f_handle[num] = 4;
                    if (obj.fase_count[num] >= 120)
                    {
                        obj.fase_count[num] = 0;
                    }
                    if (obj.fase_count[num] == 0)
                    {
                        obj.emohandle[num] = 2;
                    }
                    if (obj.fase_count[num] == 15)
                    {
                        obj.emohandle[num] = 3;
                    }
                    if (obj.fase_count[num] == 45)
                    {
                        obj.emohandle[num] = 4;
                    }
                    if (obj.fase_count[num] == 45)
                    {
                        obj.emohandle[num] = 5;
                    }
                    break;
                case 4:
                    obj.f_handle[num] = 5;
                    break;
                // Steps through emotion graphics 6, 7 and 8 at ticks 0, 15 and 30 of a 120-tick
                // cycle.
                case 5: //幸福、発見
                    obj.f_handle[num] = 6;
                    if (obj.fase_count[num] >= 120)
                    {
                        obj.fase_count[num] = 0;
                    }
                    if (obj.fase_count[num] == 0)
                    {
                        obj.emohandle[num] = 6;
                    }
                    if (obj.fase_count[num] == 15)
                    {
                        obj.emohandle[num] = 7;
                    }
                    if (obj.fase_count[num] == 30)
                    {
                        obj.emohandle[num] = 8;
                    }
                    break;

                // Cases 6 and 7 share a 12-tick cycle through emotion graphics 9, 10, 11 and 5,
                // three ticks apart. They differ only in the face graphic, 7 or 8.
                case 6://おどろき
                    obj.f_handle[num] = 7;
                    if (obj.fase_count[num] >= 12)
                    {
                        obj.fase_count[num] = 0;
                    }
                    if (obj.fase_count[num] == 0)
                    {
                        obj.emohandle[num] = 9;
                    }
                    if (obj.fase_count[num] == 3)
                    {
                        obj.emohandle[num] = 10;
                    }
                    if (obj.fase_count[num] == 6)
                    {
                        obj.emohandle[num] = 11;
                    }
                    if (obj.fase_count[num] == 9)
                    {
                        obj.emohandle[num] = 5;
                    }
                    break;

                case 7://おどろき
                    obj.f_handle[num] = 8;
                    if (obj.fase_count[num] >= 12)
                    {
                        obj.fase_count[num] = 0;
                    }
                    if (obj.fase_count[num] == 0)
                    {
                        obj.emohandle[num] = 9;
                    }
                    if (obj.fase_count[num] == 3)
                    {
                        obj.emohandle[num] = 10;
                    }
                    if (obj.fase_count[num] == 6)
                    {
                        obj.emohandle[num] = 11;
                    }
                    if (obj.fase_count[num] == 9)
                    {
                        obj.emohandle[num] = 5;
                    }
                    break;

            }
        }
        
        //持ち物状態を計算して当該するスプライト番号を返す
        int Action_takestat_converter(int num)
        {
            // Maps states 0 to 6 onto carrying rows 39 to 45, in the order 0, 1, 2, 5, 6, 3, 4.
            // Any other state is returned unchanged.
            int bignum1 = obj.stat[num];
            switch (bignum1)
            {
                case 0: //待機
                    bignum1 = 39;
                    break;
                case 1: //走り
                    bignum1 = 40;
                    break;
                case 2: //ジャンプ
                    bignum1 = 41;
                    break;
                case 5:
                    bignum1 = 42;
                    break;
                case 6:
                    bignum1 = 43;
                    break;
                case 3:
                    bignum1 = 44;
                    break;
                case 4:
                    bignum1 = 45;
                    break;
                default:
                    break;
            }
            return bignum1;
        }

        //残像ビジュアル制御　
        void Action_chara_zanzo(int num)
        {
            // An afterimage is spawned on every odd count, so every other call. It copies the
            // current sprite, position and facing, is tinted 128/32/255 and fades out, and is
            // drawn behind the objects since front is false.
            if (obj.zanzo_cnt[num] % 2 == 1)
            {
                int ef_num = Action_objef_appear(num, obj.handle[num], obj.x[num], obj.y[num], 0, 0, obj.direct[num], 30);
                ef.pal_decrece[ef_num] = true;
                ef.blender[ef_num] = 2;
                ef.bright_r[ef_num] = 128;
                ef.bright_g[ef_num] = 32;
                ef.bright_b[ef_num] = 255;
                ef.blend_pal[ef_num] = 255;
                ef.front[ef_num] = false;
            }

            // A negative limit keeps afterimages going until zanzo is cleared elsewhere.
            // Otherwise, reaching the limit turns the effect off and resets its counters.
            if (obj.zanzo_limit[num] >= 0 && obj.zanzo_cnt[num] >= obj.zanzo_limit[num])
            {
                obj.zanzo[num] = false;
                obj.zanzo_cnt[num] = 0;
                obj.zanzo_limit[num] = 0;
            }
            // The counter is incremented after the reset, so the count after a reset is 1, which
            // is odd and spawns an afterimage on the next call.
            obj.zanzo_cnt[num]++;
        }

        //ギミックを魅せる
        void Action_gimmick_animation(int num)
        {

            if (obj.exist[num] != true)
            {
                return;
            }

            if (obj.anima_grafixed[num] == true)
            {
                return;
            }
            //ギミックを魅せる
            int id = obj.g_id[num];

            // Each gimmick frame lasts anima_spd ticks, and one loop takes anima_num * anima_spd
            // ticks. For example, speed 4 with 3 frames shows frame 0 at tick 0, frame 1 at 4,
            // frame 2 at 8, and restarts at 12.
            int loop_spd = gm_data.anima_spd[id];
            int loop_num = gm_data.anima_num[id] * loop_spd;

            if (obj.move_count[num] >= loop_num)
            {
                obj.anima_num[num] = 0;
                obj.move_count[num] = 0;
            }

            for (int i = 0; i < 16; i++)
            {
                if (obj.move_count[num] == obj.anima_num[num] * loop_spd)
                {
                    //固有アニメを調べ、何枚目の静止絵を流すか設定
                    obj.handle[num] = obj.anima_num[num];
                    obj.anima_num[num]++;
                }
            }
            
            obj.move_count[num]++;
        }

        //オブジェクトの当たり判定
        void Action_object_collide(int i)
        {
            double atari_x = 32;
            double atari_y = 32;
            bool attack_self = false, attack_other = false;

            // Objects without collision, element-5 objects, and invincible objects take no part in
            // contact damage.
            if (obj.collide[i] == false)
            {
                return;
            }

            if (obj.element[i] == 5)
            {
                return;
            }

            //自分が無敵状態なら;
            if(obj.invinsible[i] == true)
            {
                return;
            }
            // Marking this object as checked means later objects skip it as a partner, so each
            // pair is resolved only from one side.
            obj.collide_check[i] = true;
            // An enemy with more than 1 HP whose data sets notback takes damage without being
            // knocked back.
            if (obj.element[i] == 2 && obj.hp[i] > 1 &&  en_data.notback[obj.id[i]])
            {
                attack_self = true;
            }

            for (int k = 0; k < object_max; k++)
            {
                //相手が当たり判定のあるオブジェクトなら
                if (obj.exist[k] == true && obj.collide_check[k] != true
                     && obj.collide[k] == true && obj.element[k] != 5 && obj.element[k] != 6)
                {
                    // Only pairs of different elements collide, and gimmicks (4) and materials (6)
                    // are excluded on both sides, so two enemies never hurt each other here.
                    if (obj.element[i] != 4 && obj.element[k] != 4 && obj.element[i] != 6 && obj.element[k] != 6 && obj.element[i] != obj.element[k])
                    { //自分も相手もギミック・素材でなく、種類が異なるなら
                        attack_other = false;
                        if (obj.element[k] == 2 && obj.hp[k] > 1 && en_data.notback[obj.id[k]])
                        {
                            attack_other = true;
                        }
                        //仮キャラ当たり判定
                        double markta_x_1 = obj.x[i] + obj.vx[i];
                        double markta_y_1 = obj.y[i] + obj.vy[i];
                        double markta_x_2 = obj.x[k] + obj.vx[k];
                        double markta_y_2 = obj.y[k] + obj.vy[k];
                        // A value of 1 means this object is right of the other, or at the same x.
                        // -1 means it is to the left.
                        int markta_muki = 1;
                        if (markta_x_1 > markta_x_2)
                        {
                            markta_muki = 1;
                        }
                        if (markta_x_1 < markta_x_2)
                        {
                            markta_muki = -1;
                        }

                        // The allowed distance is the average of both hitboxes minus 8. For
                        // example, two 32 px boxes must be within 24 px on both axes.
                        atari_x = obj.col_x[i] + obj.col_x[k];
                        atari_x = atari_x / 2 - 8;
                        atari_y = obj.col_y[i] + obj.col_y[k];
                        atari_y = atari_y / 2 - 8;

                        double abs1 = Math.Abs(markta_x_1 - markta_x_2);
                        double abs2 = Math.Abs(markta_y_1 - markta_y_2);

                        if (abs1 <= atari_x && abs2 <= atari_y)
                        {
                            // A pair is skipped when either object is in state 8 or 9.
                            if(obj.stat[i] == 8 || obj.stat[k] == 8 || obj.stat[i] == 9 || obj.stat[k] == 9)
                            {
                                continue;
                            }

                            if (obj.invinsible[i] != true)
                            {
                                Action_damage_deal(i, 1, 1);
                                if (attack_self != true)
                                {
                                    // Knockback is set from the facing before it is changed below,
                                    // giving a speed of 10 opposite the direction the object was
                                    // facing.
                                    obj.vx[i] = 10 * obj.direct[i] * -1;
                                }

                                Action_se_player("damage_2.wav");
                                // Each object then turns to face the other: the one on the right
                                // faces -1 and the one on the left faces 1.
                                if (markta_muki == 1)
                                {
                                    obj.direct[i] = -1;
                                }
                                else
                                {
                                    obj.direct[i] = 1;
                                }
                            }

                            if (obj.invinsible[k] != true)
                            {
                                Action_damage_deal(k, 1, 1);

                                if (attack_other != true)
                                {
                                    obj.vx[k] = 10 * obj.direct[k] * -1;
                                }

                                if (markta_muki == 1)
                                {
                                    obj.direct[k] = 1;
                                }
                                else
                                {
                                    obj.direct[k] = -1;
                                }
                            }
                        }

                    }
                }
            }
        }

        //素材取得　
        void Action_material_gain(int i)
        {
            double atari_x = 32;
            double atari_y = 32;
            int firea;

            // Players always collect materials. A gimmick collects only if its data allows item
            // pickup and its function flag is on. Every other object returns without checking.
            if (obj.element[i] != 1)
            {
                int bignum1 = obj.id[i];

                if (obj.element[i] == 4 && gm_data.itempick[bignum1])
                {
                    if (obj.function[i] != true)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            for (int k = 0; k < object_max; k++)
            {
                //相手が素材なら
                if (obj.exist[k] == true
                 && obj.collide[k] == true && obj.element[k] == 6)
                {
                    //仮キャラ当たり判定
                    double markta_x_1 = obj.x[i] + obj.vx[i];
                    double markta_y_1 = obj.y[i] + obj.vy[i];
                    double markta_x_2 = obj.x[k] + obj.vx[k];
                    double markta_y_2 = obj.y[k] + obj.vy[k];

                    // Unlike contact damage, the pickup range is the full average of the two
                    // hitboxes, with no 8 px reduction.
                    atari_x = obj.col_x[i] + obj.col_x[k];
                    atari_x = atari_x / 2;
                    atari_y = obj.col_y[i] + obj.col_y[k];
                    atari_y = atari_y / 2;
                    double abs1 = Math.Abs(markta_x_1 - markta_x_2);
                    double abs2 = Math.Abs(markta_y_1 - markta_y_2);
                    if (abs1 <= atari_x && abs2 <= atari_y)
                    {
                        //只今使ったマテリアルが手持ちに加わる
                        mat.material_num[obj.id[k]]++;
                        // Materials 1 to 4 add 2, 4, 6 and 8 Money. Other material ids only raise
                        // the held count.
                        if (obj.id[k] == 1)
                        {
                            Money += 2;
                        }
                        if (obj.id[k] == 2)
                        {
                            Money += 4;
                        }
                        if (obj.id[k] == 3)
                        {
                            Money += 6;
                        }
                        if (obj.id[k] == 4)
                        {
                            Money += 8;
                        }
                        // Money is capped at Money_limit after each pickup.
                        if (Money > Money_limit)
                        {
                            Money = Money_limit;
                        }
                        // Spawns a fading copy of the material rising at -3 per frame plus a gain
                        // effect at the same spot. The material object is then disposed, so it
                        // cannot be collected twice.
                        firea = Action_objef_appear(obj.id[k], obj.element[k], obj.handle[k], obj.x[k], obj.y[k], 0, -3, obj.direct[k], 30);
                        ef.pal_decrece[firea] = true;
                        firea = Action_effect_appear(-1, "mat_gain.png", 0, obj.x[k], obj.y[k], 0, 0, obj.direct[k]);
                        Action_object_dispose(k);
                        Action_se_player("coin.wav");
                    }
                }
            }
        }
    }
}
