/*
 * Runs the stage-select part of the game as per-frame handlers on the shared Garden state.
 * Stage_control picks a handler from stage_nest: the area grid (0), the walkable stage map (1),
 * the return menu (2 and 3) or the shop (10). Each handler reads the trigger array and changes
 * stage_nest, fade_type and next_scene to move between screens or leave the scene. On the stage
 * map, Stage_root_checker and Stage_path_checker check input against the map_collision and
 * number_layer tiles, and Stage_map_mover then walks the player one 32-pixel tile at a time,
 * turning at corners through Stage_root_navigater. A separate group of initialise, loop, draw and
 * control methods runs an eight-character select carousel, and the Picture_* methods fill 1024
 * picture slots that Picture_move advances each frame, using Accel_culcurater and Accel_mover for
 * eased motion, which the shop purchase effect also uses.
 */
using static DxLibDLL.DX;


namespace Gardener
{
    internal partial class Garden
    {
        /// <summary>
        /// Draws one effect slot at its truncated position, at scale 1 with no rotation; slots that
        /// are not live or whose anima_id is -1 draw nothing. A direct of 1 turns on horizontal
        /// flipping and any other value draws unflipped. The blend mode set here stays in force
        /// after the call, so later draws inherit it.
        /// </summary>
        void Stage_effect_draw(int num)
        {
            if (!ef.exist[num]) { return; }
            int anum = ef.anima_id[num];
            if (anum == -1) { return; }
            int id = ef.id[num];
            int x = 0;
            int y = 0;
            int direct = 0;

            x = (int)ef.x[num];
            y = (int)ef.y[num];

            if (ef.direct[num] == -1)
            {
                direct = 0;
            }
            else if (ef.direct[num] == 1)
            {
                direct = 1;
            }
            // A blender of 0 means plain alpha blending; any other value is passed to
            // SetDrawBlendMode as the mode itself, with blend_pal as its parameter in both cases.
            if (ef.blender[num] == 0)
            {
                SetDrawBlendMode(DX_BLENDMODE_ALPHA, ef.blend_pal[num]);
            }
            else
            {
                SetDrawBlendMode(ef.blender[num], ef.blend_pal[num]);
            }
            DrawRotaGraph(x, y, 1f, 0f, ef_data.effect[id, anum], DX_TRUE, direct);
        }

        //----------------------------
        //ステージ中のコントロール関係
        //----------------------------
        ///<summary>
        ///ステージのコントロール関係。
        ///</summary>
        public void Stage_control()
        {
            // stage_nest values: 0 area grid, 1 stage map, 2 and 3 return menu, 10 shop. The
            // return menu goes back by subtracting 2, so 2 is opened from the area grid and 3 from
            // the stage map. Any other value makes this frame ignore input.
            switch (stage_nest)
            {
                case 0:
                    Stage_area_control();
                    break;
                case 1:
                    Stage_select_control();
                    break;
                case 2:
                case 3:
                    Stage_return_control();
                    break;

                case 10:
                    Stage_shop_control();
                    break;
            }
        }

        /// <summary>
        /// Handles input on the area grid, where area_x runs 0 to 3 and area_y 0 to 1, and area_pos
        /// maps each cell to the area index stored in area_cursor. Decide enters the selected area,
        /// or during the opening jumps straight into a fixed stage. Cancel opens the return menu
        /// and key 30 warps to town.
        /// </summary>
        void Stage_area_control()
        {
            if (trigger[Key_decide[decan_reverse]] == 1)
            {
                // area_cursor can point past the last available area (indices 0 to area_num - 1),
                // and such a cell is refused with the cancel sound; for example, with area_num 5 a
                // cursor of 5 is refused.
                if (area_cursor > area_num - 1)
                {
                    //se
                    Action_se_player("cansel_1.wav");
                    return;
                }

                area = area_name[area_cursor];
                stage_cursor = 0;

                // playable is the index of the first recorded but uncleared stage of the chosen
                // area; Stage_playable_counter reads area_cursor to find it.
                playable = Stage_playable_counter();

                // While opening_anime is 1 the stage map is skipped and stage 38, room 1 is
                // started directly; fade type 8 is requested only when no fade is already running.
                if (opening_anime == 1)
                {
                    playchara_id = obj.id[current_player];
                    stage_id = 38;
                    stage_room = 1;
                    if (area_cursor == 0)
                    {
                        stage_room = 1;
                        stage_cursor = 0;
                    }
                    if (fade_type == 0)
                    {
                        fade_type = 8;
                    }
                    next_scene = 1;
                }
                else
                {
                    // The area and stage_cursor set above are already in place when the stage map
                    // (stage_nest 1) is entered and Stage_area_load runs.
                    stage_nest += 1;
                    Stage_area_load();
                }
                //se
                Action_se_player("decide.wav");
                return;
            }

            if (trigger[Key_cancel[decan_reverse]] == 1)
            {
                stage_nest = 2;
                //se
                Action_se_player("cansel_1.wav");
                return;
            }
            // Key 30 sends the player to town room 3 without returning, so the movement keys below
            // are still processed in the same frame.
            if (trigger[30] == 1)
            {
                area = "town";
                playchara_id = obj.id[current_player];
                stage_id = 0;
                stage_room = 3;
                if (fade_type == 0)
                {
                    fade_type = 1;
                }
                next_scene = 1;
                //se
                Action_se_player("decide.wav");
            }

            // Left (203): stepping onto column 0 is undone unless there are at least 7 areas, and
            // on the top row column 2 is skipped unless there are at least 6. Example: area_x 3,
            // area_y 0, area_num 5 moves to 2, then is pushed on to 1. The cursor and the select
            // sound update even when nothing moved.
            if (trigger[203] == 1)
            {
                if (area_x > 0)
                {
                    area_x -= 1;
                    if (area_x == 0 && area_num < 7)
                    {
                        area_x += 1;
                    }
                    if (area_y == 0 && area_x == 2 && area_num < 6)
                    {
                        area_x -= 1;
                    }
                }
                area_cursor = area_pos[area_x, area_y];
                //SEを入れる。
                Action_se_player("select_3.wav");
            }
            // Right (205) mirrors this: it stops at column 3, and on the top row column 2 is
            // jumped over while area_num is below 6, so area_x 1 becomes 3.
            if (trigger[205] == 1)
            {
                if (area_x < 3)
                {
                    area_x += 1;
                    if (area_x == 4 && area_num < 8)
                    {
                        area_x -= 1;
                    }
                    if (area_y == 0 && area_x == 2 && area_num < 6)
                    {
                        area_x += 1;
                    }
                }
                area_cursor = area_pos[area_x, area_y];
                //SEを入れる。
                Action_se_player("select_3.wav");
            }
            // Up (200) acts only from row 1; landing on top-row column 2 with fewer than 6 areas
            // shifts the cursor left to column 1, keeping it off that cell.
            if (trigger[200] == 1)
            {
                if (area_y == 1)
                {
                    area_y -= 1;
                    if (area_x == 2 && area_num < 6)
                    {
                        area_x -= 1;
                    }
                }
                area_cursor = area_pos[area_x, area_y];
                //SEを入れる。
                Action_se_player("select_3.wav");
            }
            // Down (208) moves to row 1 with no column correction; whether the cell holds an
            // available area is checked only when decide is pressed.
            if (trigger[208] == 1)
            {
                if (area_y == 0)
                {
                    area_y += 1;
                }
                area_cursor = area_pos[area_x, area_y];
                //SEを入れる。
                Action_se_player("select_3.wav");
            }

            //入力デバッグ
            if (trigger[32] == 1 && debug)
            {
                // Debug key 32 undoes the shop purchases: hp goes back to 4 and both bought
                // abilities are removed.
                Player_hp = 4;
                gimmick_memorie = false;
                charge_shot = false;
                Action_se_player("bomb_2.wav");
            }
        }

        /// <summary>
        /// Handles input on the walkable stage map. A direction key stores a unit vector in
        /// st_vector_x/y and its key code in input, and left or right also turns the player. When
        /// several keys are pressed in one frame, the last check wins: down over up over right over
        /// left.
        /// </summary>
        void Stage_select_control()
        {
            int circumstances = 0;
            int input = 0;
            if (trigger[203] == 1)
            {
                st_vector_x = -1;
                st_vector_y = 0;
                input = 203;
                obj.direct[current_player] = -1;
            }
            if (trigger[205] == 1)
            {
                st_vector_x = 1;
                st_vector_y = 0;
                input = 205;
                obj.direct[current_player] = 1;
            }
            if (trigger[200] == 1)
            {
                st_vector_x = 0;
                st_vector_y = -1;
                input = 200;
            }
            if (trigger[208] == 1)
            {
                st_vector_x = 0;
                st_vector_y = 1;
                input = 208;
            }
            // Key 30 warps to town room 1 only when Gamemode_stage is not 0, and resets the area
            // grid position to column 1, row 0.
            if (trigger[30] == 1 && Gamemode_stage != 0)
            {
                area = "town";
                area_x = 1;
                area_y = 0;
                stage_id = 0;
                stage_room = 1;
                point_num = 1;
                if (fade_type == 0)
                {
                    fade_type = 1;
                }
                next_scene = 1;
                //se
                Action_se_player("decide.wav");
            }


            // A move is allowed when the stage under the cursor is cleared, or when the first
            // stage reached along the track in that direction is cleared. So from an uncleared
            // stage the player can only head toward a cleared one.
            if (input != 0)
            {

                //開放状態を確認。(シンプル)
                bool Clear_decide_noway = stage_clear[stage_cursor + stage_ini[area_cursor]];
                // Stage_root_checker walks the track by calling Stage_root_navigater, which
                // rewrites st_vector_x/y at corners. The pressed direction is therefore saved here
                // and restored before the adjacent tile is tested.
                int vector_x = st_vector_x;
                int vector_y = st_vector_y;
                if (Stage_root_checker() || Clear_decide_noway)
                {
                    st_vector_x = vector_x;
                    st_vector_y = vector_y;
                    // Only the tile one step in the pressed direction decides whether walking
                    // starts: Stage_path_checker accepts it if that tile type opens toward the
                    // player. Walking then runs frame by frame in Stage_map_mover with
                    // control_stop set.
                    circumstances = Stage_map_checker(st_vector_x, st_vector_y);

                    if (Stage_path_checker(input, circumstances))
                    {
                        stage_mover = true;
                        control_stop = true;
                        st_move_count = 1;
                        obj.stat[current_player] = 1;
                        obj.move_count[current_player] = 0;
                        //se
                        Action_se_player("select_3.wav");
                    }
                }
                else
                {
                    input = 0;
                    //se
                    Action_se_player("cansel_1.wav");
                }
            }
            else
            {
                // With no direction pressed, decide starts the stage under stage_cursor. Its
                // global index is stage_cursor + stage_ini[area_cursor], where stage_ini holds the
                // first index of each area. A stage named Extra is refused until
                // Extrastage_unlocked returns true.
                if (trigger[Key_decide[decan_reverse]] == 1)
                {
                    if (!Extrastage_unlocked() && st_data.stage_numname[stage_cursor + stage_ini[area_cursor]] == "Extra")
                    {
                        //アンロックされていなかった場合
                        Action_se_player("cansel_1.wav");
                    }
                    else
                    {
                        if (fade_type == 0)
                        {
                            fade_type = 1;
                        }
                        playchara_id = obj.id[current_player];
                        stage_id = stage_cursor;
                        stage_room = 1;

                        // unlocked_stage is true only when the stage being started has never been
                        // cleared.
                        unlocked_stage = false;
                        if (!stage_clear[stage_cursor + stage_ini[area_cursor]])
                        {
                            unlocked_stage = true;
                        }
                        next_scene = 1;
                        //se
                        Action_se_player("decide.wav");
                    }
                }
                // Cancel normally returns to the area grid (1 - 1 = 0). In trial mode, or when
                // Gamemode_stage is not 0, it opens the return menu at 3 instead, whose cancel
                // brings it back to 1.
                if (trigger[Key_cancel[decan_reverse]] == 1)
                {
                    stage_nest -= 1;
                    if (Trial_flag)
                    {
                        stage_nest = 3;
                    }

                    if (Gamemode_stage != 0)
                    {
                        stage_nest = 3;
                    }
                    //se
                    Action_se_player("cansel_1.wav");
                }

                // Key 31 enters the stage's room 10 with clear_event set. It works only for a
                // cleared stage for which clear_memoria is true; Stage_map_mover refreshes that
                // flag each time the player stops on a stage.
                if (trigger[31] == 1 && clear_memoria && stage_clear[stage_cursor + stage_ini[area_cursor]])
                {
                    if (fade_type == 0)
                    {
                        fade_type = 1;
                    }
                    playchara_id = obj.id[current_player];
                    stage_id = stage_cursor;
                    stage_room = 10;
                    clear_event = true;
                    next_scene = 1;
                    //se
                    Action_se_player("decide.wav");
                }

                // Debug key 32 clears every recipe flag.
                if (trigger[32] == 1 && debug)
                {
                    for (int i = 0; i < recipe.Length; i++)
                    {
                        recipe[i] = false;
                    }
                    Action_se_player("bomb_2.wav");
                }
            }

        }

        /// <summary>
        /// Return menu with two choices in staex_cursor. Cancel or choice 1 subtracts 2 from
        /// stage_nest, going back to the screen that opened the menu. Choice 0 fades out (type 4)
        /// to scene 0, resets the area grid to column 1, row 0, and leaves stage_nest at 0, or at 1
        /// in trial mode, for the next visit.
        /// </summary>
        void Stage_return_control()
        {

            if (trigger[Key_cancel[decan_reverse]] == 1)
            {
                stage_nest -= 2;
                //se
                Action_se_player("cansel_1.wav");
            }

            if (trigger[Key_decide[decan_reverse]] == 1)
            {
                switch (staex_cursor)
                {
                    case 0:
                        if (fade_type == 0)
                        {
                            fade_type = 4;
                        }
                        next_scene = 0;
                        stage_nest = 0;
                        area_x = 1;
                        area_y = 0;
                        //コレクターを読み込む。
                        Collector_load();
                        if (Trial_flag)
                        {
                            stage_nest = 1;
                        }
                        //se
                        Action_se_player("decide.wav");
                        break;

                    case 1:
                        stage_nest -= 2;
                        //se
                        Action_se_player("cansel_1.wav");
                        break;
                }
            }
            // Left or right switches between the two choices, but only while mpage_cnt is 0.
            if (trigger[205] == 1 || trigger[203] == 1)
            {
                if (mpage_cnt == 0)
                {
                    staex_cursor = choose(staex_cursor, 2);
                }
            }

        }

        /// <summary>
        /// Shop screen. Buying (key 44) and leaving are accepted only while buy_count equals 31;
        /// each purchase sets it to 0, so both inputs are ignored until it is 31 again.
        /// </summary>
        void Stage_shop_control()
        {
            if (trigger[44] == 1 && buy_count == 31)
            {
                if (Stage_Shop_buy(shop_cursor))
                {
                    buyvalue = shop_data.value[shop_cursor];
                    money_count = 0;
                    Action_se_player("coin.wav");
                }
                else
                {
                    Action_se_player("cansel_1.wav");
                }
            }

            if (trigger[Key_cancel[decan_reverse]] == 1 && buy_count == 31)
            {

                // Leaving subtracts 10 (10 to 0, the area grid) and writes the save file named
                // from file_cy, so purchases are saved on exit.
                stage_nest -= 10;

                Save_datasave("save_" + file_cy + ".sav");

                //se
                Action_se_player("cansel_1.wav");

            }

            if (trigger[200] == 1 || trigger[208] == 1)
            {
                shop_cursor = choose(shop_cursor, 4);
            }

        }

        /// <summary>
        /// Tries to buy shop item cursor and returns true on success. The price must not exceed
        /// GenMoney (an equal amount is enough), and money is taken only after the item's case
        /// reports success. Items 0 to 2 are one-off upgrades: hp up to a cap of 6, then two
        /// abilities bought once each. Items 3 and 4 are gimmicks 46 and 53, handled by
        /// Stage_buy_effects. buytype is 1 for upgrades and 2 for gimmicks, and any other cursor
        /// value buys nothing.
        /// </summary>
        bool Stage_Shop_buy(int cursor)
        {
            bool buy = false;
            short num = (short)cursor;

            if (shop_data.value[num] <= GenMoney)
            {

                switch (num) //選択肢の番号
                {
                    case 0: //体力増加
                        // Example: at Player_hp 6 this case does nothing, so buy stays false and
                        // nothing is charged.
                        if (Player_hp < 6)
                        {
                            Player_hp += 1;
                            buy = true;
                            buytype = 1;
                            buy_count = 0;
                            Action_se_player("power_up.wav");
                        }
                        break;

                    case 1: //記憶取出し習得
                        if (!gimmick_memorie)
                        {
                            gimmick_memorie = true;
                            buy = true;
                            buytype = 1;
                            buy_count = 0;
                            Action_se_player("power_up.wav");
                        }
                        break;

                    case 2: //チャージショット
                        if (!charge_shot)
                        {
                            charge_shot = true;
                            buy = true;
                            buytype = 1;
                            buy_count = 0;
                            Action_se_player("power_up.wav");
                        }
                        break;

                    case 3: //ちっちゃい小人君(46)
                        buygim_id = 46;
                        Stage_buy_effects(out buy, buygim_id);
                        break;

                    case 4://ゴーレーム号(53)
                        buygim_id = 53;
                        Stage_buy_effects(out buy, buygim_id);
                        break;
                }
                if (buy)
                {
                    GenMoney -= shop_data.value[num];
                }
            }
            return buy;
        }

        /// <summary>
        /// Buys a gimmick. It is refused, with buy false, when replicate_id[repslot] already holds
        /// that id. Otherwise it spawns an effect at (427, 240) at double size, marked Accel, with
        /// coefficients that bring it to rest at (822, 464) after ef.end_flame frames when
        /// evaluated with Accel_mover.
        /// </summary>
        void Stage_buy_effects(out bool buy, int buygim_id)
        {
            if (replicate_id[repslot] == buygim_id)
            {
                buy = false;
                return;
            }
            buy = true;
            buy_count = 0;
            buytype = 2;
            int id = Action_objef_appear(buygim_id,
                                          4, 0,
                                          427, 240,
                                          0, 0,
                                          -1,
                                          30);

            ef.extend[id] = 2f;
            ef.bullet_type[id] = "Accel";
            ef.move_stx[id] = ef.x[id];
            ef.move_sty[id] = ef.y[id];
            ef.move_enx[id] = 822; //(854-32)
            ef.move_eny[id] = 448 + 16;


            double[] move = new double[4];
            move = Accel_culcurater(ef.x[id], ef.y[id], ef.move_enx[id], ef.move_eny[id], ef.end_flame[id]);
            ef.move_ivx[id] = move[0];
            ef.move_ivy[id] = move[1];
            ef.move_acx[id] = move[2];
            ef.move_acy[id] = move[3];
        }

        /// <summary>
        /// Moves the player on the stage map. Each step is 8 frames of 4 pixels (st_move_count 1 to
        /// 8, reset at 9), one 32-pixel tile in total. Holding key 45 snaps to the next tile at
        /// once. Tile (tx, ty) sits at pixel (tx*32, ty*32 - 16), and the +16 in the tile lookups
        /// undoes that offset.
        /// </summary>
        void Stage_map_mover()
        {
            if (st_move_count >= 1)
            {
                obj.x[current_player] += 4f * st_vector_x;
                obj.y[current_player] += 4f * st_vector_y;
                st_move_count += 1;
                if (st_move_count == 9)
                {
                    st_move_count = 0;
                }

                if (hitkey[45] == 1)
                {
                    obj.x[current_player] = (mappos_x + st_vector_x) * 32;
                    obj.y[current_player] = (mappos_y + st_vector_y) * 32 - 16;
                    st_move_count = 0;
                }
            }

            // Between steps the tile under the player is read. Stage_root_navigater turns the
            // vector on corner tiles and arms the next step by setting st_move_count to 1.
            if (st_move_count == 0)
            {
                int circumstance = Stage_map_checker(0, 0);
                Stage_root_navigater(circumstance);

                // mappos is the tile the player now stands on; the key-45 snap adds the vector to
                // it.
                mappos_x = (int)(obj.x[current_player] / 32);
                mappos_y = (int)((obj.y[current_player] + 16) / 32);

                // Tile codes match Stage_path_checker. Code 1 is a stage node: the walk ends,
                // stage_cursor becomes the node's 0-based stage number, and clear_memoria is set
                // from st_data.stage_exist for room 10 with "clear". Codes 2 and 3 are straight
                // tracks. Codes 4 to 7 are corners, which set the facing from st_vector_x after
                // Stage_root_navigater has already turned it.
                switch (circumstance)
                {
                    case 1:
                        stage_cursor = Stage_number_checker();
                        clear_memoria = st_data.stage_exist(area, stage_cursor, 10, "clear");
                        control_stop = false;
                        stage_mover = false;
                        obj.stat[current_player] = 0;
                        obj.move_count[current_player] = 0;
                        break;

                    case 2:
                    case 3:
                        break;
                    case 4:
                        if (st_vector_x == -1)
                        {
                            obj.direct[current_player] = -1;
                        }
                        break;
                    case 5:
                        if (st_vector_x == 1)
                        {
                            obj.direct[current_player] = 1;
                        }
                        break;
                    case 6:
                        if (st_vector_x == -1)
                        {
                            obj.direct[current_player] = -1;
                        }
                        break;
                    case 7:
                        if (st_vector_x == 1)
                        {
                            obj.direct[current_player] = 1;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the walking vector on corner tiles, each of which joins two sides: 4 joins right
        /// and bottom (moving left turns down, moving up turns right), 5 joins left and bottom, 6
        /// right and top, 7 left and top. Other codes keep the vector. The second test in each case
        /// cannot fire after the first, because the first sets y to the opposite sign of what the
        /// second tests.
        /// </summary>
        void Stage_root_navigater(int _circum)
        {
            st_move_count = 1;
            switch (_circum)
            {
                case 4:
                    if (st_vector_x == -1)
                    {
                        st_vector_x = 0;
                        st_vector_y = 1;
                    }
                    if (st_vector_y == -1)
                    {
                        st_vector_x = 1;
                        st_vector_y = 0;
                    }
                    break;

                case 5:
                    if (st_vector_x == 1)
                    {
                        st_vector_x = 0;
                        st_vector_y = 1;
                    }
                    if (st_vector_y == -1)
                    {
                        st_vector_x = -1;
                        st_vector_y = 0;
                    }
                    break;

                case 6:
                    if (st_vector_x == -1)
                    {
                        st_vector_x = 0;
                        st_vector_y = -1;
                    }
                    if (st_vector_y == 1)
                    {
                        st_vector_x = 1;
                        st_vector_y = 0;
                    }
                    break;
                case 7:
                    if (st_vector_x == 1)
                    {
                        st_vector_x = 0;
                        st_vector_y = -1;
                    }
                    if (st_vector_y == 1)
                    {
                        st_vector_x = -1;
                        st_vector_y = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns map_collision for the tile under the player's center shifted by (_x, _y), and
        /// logs the lookup through C_write. The indices are not range-checked, so the shifted tile
        /// must lie inside the array or an IndexOutOfRangeException is thrown.
        /// </summary>
        int Stage_map_checker(int _x, int _y)
        {
            int x = (int)(obj.x[current_player] + 16) / 32;
            int y = (int)(obj.y[current_player] + 16) / 32;
            int circumstances = -1;

            circumstances = map_collision[x + _x, y + _y];
            C_write($"[{x + _x},{y + _y}] = {map_collision[x + _x, y + _y]}\n");
            return circumstances;
        }

        /// <summary>
        /// Follows the track from the tile next to the player in direction st_vector, turning at
        /// corners as walking would. It stops at the first tile with a stage number (number_layer
        /// &gt; 0, 1-based) or when the next tile is 0. Returns whether that first stage is
        /// cleared, or false if the track ends without one. It changes st_vector_x/y and
        /// st_move_count along the way. Example: moving right from (3,5) over (4,5)=2 onto (5,5),
        /// numbered 2, with stage_ini 10 checks stage_clear[11].
        /// </summary>
        bool Stage_root_checker()
        {
            int x = (int)(obj.x[current_player] + 16) / 32;
            int y = (int)(obj.y[current_player] + 16) / 32;
            int circumstances = -1;

            int flag = 0;
            bool Clear_decider = false;
            x += st_vector_x;
            y += st_vector_y;
            circumstances = map_collision[x, y];

            while (flag == 0)
            {
                Stage_root_navigater(circumstances);

                if (number_layer[x, y] > 0)
                {
                    flag = number_layer[x, y];
                    Clear_decider = stage_clear[flag + stage_ini[area_cursor] - 1];
                }

                x += st_vector_x;
                y += st_vector_y;


                circumstances = map_collision[x, y];
                if (circumstances == 0)
                    break;
            }
            return Clear_decider;
        }

        /// <summary>
        /// Returns the 0-based stage number under the player (number_layer - 1), or -1 when the
        /// tile has none; for example, number 3 gives 2.
        /// </summary>
        short Stage_number_checker()
        {
            int x = (int)(obj.x[current_player] + 16) / 32;
            int y = (int)(obj.y[current_player] + 16) / 32;
            short stage_num = -1;
            if (number_layer[x, y] > 0)
            {
                stage_num += number_layer[x, y];
            }
            C_write($"Stage[{x},{y}] = {number_layer[x, y]}\n");

            return stage_num;
        }

        /// <summary>
        /// Returns the index of the first stage from 0 up to stage_number - 2 whose stage_recode is
        /// set and which is not cleared; stages with stage_recode false are passed over. If none is
        /// found the result is stage_number - 1, and an area with 0 or 1 stages gives 0. Example:
        /// stage_number 5, stage_ini 10, stage 10 cleared and 11 recorded but uncleared gives 1.
        /// </summary>
        int Stage_playable_counter()
        {
            int i;
            for (i = 0; i < stage_number[area_cursor] - 1; i++)
            {
                int num = (i + stage_ini[area_cursor]);
                if (st_data.stage_recode[num])
                {
                    if (!stage_clear[num])
                    {
                        break;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Says whether pressing key may enter a tile of type collide. Type 0 never, 1 (stage node)
        /// always, 2 only horizontally, 3 only vertically, and a corner only from a side it opens
        /// to; for example, left (203) enters 4 and 6, which open to the right. Unknown codes are
        /// refused.
        /// </summary>
        bool Stage_path_checker(int key, int collide)
        {
            bool path = false;
            if (collide == 0)
            {
                path = false;
            }
            else if (collide == 1)
            {
                path = true;
            }
            else
            {

                switch (key)
                {
                    case 203:
                        if (collide == 2)
                        {
                            path = true;
                        }
                        if (collide == 4)
                        {
                            path = true;
                        }
                        if (collide == 6)
                        {
                            path = true;
                        }
                        break;
                    case 205:
                        if (collide == 2)
                        {
                            path = true;
                        }
                        if (collide == 5)
                        {
                            path = true;
                        }
                        if (collide == 7)
                        {
                            path = true;
                        }
                        break;
                    case 200:
                        if (collide == 3)
                        {
                            path = true;
                        }
                        if (collide == 4)
                        {
                            path = true;
                        }
                        if (collide == 5)
                        {
                            path = true;
                        }
                        break;
                    case 208:
                        if (collide == 3)
                        {
                            path = true;
                        }
                        if (collide == 6)
                        {
                            path = true;
                        }
                        if (collide == 7)
                        {
                            path = true;
                        }
                        break;
                }
            }
            return path;
        }


        /// <summary>
        /// Prepares the character-select screen: selector and chosen character reset to 0,
        /// Action_object_dispose(0) called, the player created and then placed at (128, 384), and
        /// the camera set to the origin. A pending fade of type 3 becomes 5, and initialize records
        /// that this method has run.
        /// </summary>
        void Charasel_initialized()
        {
            chara_selector = 0;
            playchara_id = 0;
            bg_fadecount = 0;

            Action_object_dispose(0);
            Action_player_set(playchara_id, 96, 384);

            obj.x[current_player] = 128;
            obj.y[current_player] = 384;
            cam_x = 0;
            cam_y = 0;
            obj.stat[current_player] = 0;
            obj.move_count[current_player] = 0;


            if (fade_type == 3)
            {
                fade_type = 5;
            }
            initialize = true;
        }

        /// <summary>
        /// Draws the screen every frame but reads input only while fade_type is 0, so decide and
        /// cancel always find no fade running and start their own. The scene switches to next_scene
        /// once a type-3 fade has ended.
        /// </summary>
        void Charasel_loop()
        {
            Charasel_draw();

            if (fade_type == 3 && fade_end)
            {
                initialize = false;//ステージセレクトで再び初期化するため、falseに設定する
                fade_end = false;
                scene = next_scene;
            }
            else if (fade_type == 0)
                Charasel_control();

        }


        /// <summary>
        /// Draws the character carousel: the selected character in the centre with its description,
        /// and its neighbours at alpha 166. Ids wrap modulo 8; only id 0 is drawn at full
        /// brightness and the rest are dimmed to 160. The only state it changes is the roll counter
        /// bg_fadecount.
        /// </summary>
        void Charasel_draw()
        {
            int player_frame = 427;
            int player_loop_accumulator = 360;
            int chaid = obj.id[current_player];
            divide_graf = obj.handle[current_player];


            //背景の描画
            DrawGraph(0, 0, system.charasel_check, DX_FALSE);

            //選択肢。
            SetDrawBlendMode(DX_BLENDMODE_ALPHA, 166);
            // bg_fadecount is 0 at rest. Charasel_control sets it to 1, each draw adds 1, and once
            // it equals 16 it goes back to 0, so a roll lasts 15 drawn frames with counts 2 to 16.
            int roll_id = 0;
            double motion_max = 16;
            if (bg_fadecount == motion_max)
            {
                bg_fadecount = 0;
            }

            if (bg_fadecount >= 1)
            {
                bg_fadecount += 1;

                // Rolling left: the centre x grows from 427*2/16 = 53 to 427, so the new character
                // slides in from the left. Neighbours are drawn one 427-pixel slot apart at
                // offsets -1, 1 and 2; offset 0 is skipped because the centre is drawn afterwards
                // at full alpha.
                if (roll_right == false)
                {
                    player_frame = (int)(427 * bg_fadecount / motion_max);
                    for (int i = -1; i < 3; i++)
                    {
                        if (i == 0)
                        {
                            continue;
                        }
                        roll_id = chaid + i;
                        if (roll_id < 0)
                        {
                            roll_id += 8;
                        }
                        if (roll_id > 7)
                        {
                            roll_id -= 8;
                        }
                        if (roll_id == 0)
                        {
                            SetDrawBright(255, 255, 255);
                        }
                        else
                        {
                            SetDrawBright(160, 160, 160);
                        }

                        DrawRotaGraph(427 * i + player_frame, player_loop_accumulator, 1f, 0f, system.menu_graphic[roll_id], DX_TRUE, DX_FALSE);
                    }
                }
                // Rolling right: the centre x falls from 427 + 427*14/16 = 800 to 427, sliding in
                // from the right, with neighbours at offsets -2, -1 and 1.
                if (roll_right == true)
                {
                    player_frame = (int)(427 + (427 * (motion_max - bg_fadecount) / motion_max));
                    for (int i = -2; i < 2; i++)
                    {
                        if (i == 0)
                        {
                            continue;
                        }
                        roll_id = chaid + i;
                        if (roll_id < 0)
                        {
                            roll_id += 8;
                        }
                        if (roll_id > 7)
                        {
                            roll_id -= 8;
                        }
                        if (roll_id == 0)
                        {
                            SetDrawBright(255, 255, 255);
                        }
                        else
                        {
                            SetDrawBright(160, 160, 160);
                        }

                        DrawRotaGraph(427 * i + player_frame, player_loop_accumulator, 1f, 0f, system.menu_graphic[roll_id], DX_TRUE, DX_FALSE);
                    }

                }
            }
            else
            {
                // At rest only the two neighbours are drawn, at x 0 and x 854, one slot either
                // side of the centre at 427. A single wrap step is enough because the offset is
                // only ±1.
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                    {
                        roll_id = chaid - 1;
                    }
                    if (i == 1)
                    {
                        roll_id = chaid + 1;
                    }

                    if (roll_id < 0)
                    {
                        roll_id = 7;
                    }
                    if (roll_id > 7)
                    {
                        roll_id = 0;
                    }

                    if (roll_id == 0)
                    {
                        SetDrawBright(255, 255, 255);
                    }
                    else
                    {
                        SetDrawBright(160, 160, 160);
                    }
                    DrawRotaGraph(854 * i, player_loop_accumulator, 1f, 0f, system.menu_graphic[roll_id], DX_TRUE, DX_FALSE);
                }//forの終了
            }
            //選択主人公の描画とリアクション。

            if (chaid == 0)
            {
                SetDrawBright(255, 255, 255);

            }
            else
            {
                SetDrawBright(160, 160, 160);
            }
            SetDrawBlendMode(DX_BLENDMODE_ALPHA, 255);
            DrawRotaGraph(player_frame, player_loop_accumulator, 1f, 0f, system.menu_graphic[chaid], DX_TRUE, DX_FALSE);


            SetDrawBright(255, 255, 255);

            int text_num = 64;
            int y = 384 + 32;

            text_num = 128;
            y = 384;
            // The description of the selected id is drawn at (128, 384) through the five-argument
            // Draw_string overload with Edge true.
            string Str_explain = system.chara_explain[chaid];
            Draw_string(Str_explain, text_num, y, Str_explain.Length,true);

        }

        /// <summary>
        /// Left and right step chara_selector through 0 to 7 with wrap-around, look up the
        /// character id in chracter_id, keep the previous id in bg_before_id, set the roll
        /// direction and start the roll at bg_fadecount 1. Decide stores the choice in playchara_id
        /// and targets scene 3; cancel targets scene 0 with fade type 4.
        /// </summary>
        void Charasel_control()
        {
            if (trigger[203] == 1)
            {
                chara_selector -= 1;
                if (chara_selector < 0)
                {
                    chara_selector = 7;
                }
                bg_before_id = obj.id[current_player];
                roll_right = false;
                obj.id[current_player] = chracter_id[chara_selector];//変更
                obj.g_id[current_player] = obj.id[current_player];

                bg_fadecount = 1;
                //se
                Action_se_player("select_3.wav");
            }
            if (trigger[205] == 1)
            {
                chara_selector += 1;
                if (chara_selector > 7)
                {
                    chara_selector = 0;
                }
                bg_before_id = obj.id[current_player];
                roll_right = true;
                obj.id[current_player] = chracter_id[chara_selector];//変更
                obj.g_id[current_player] = obj.id[current_player];

                bg_fadecount = 1;
                //se
                Action_se_player("select_3.wav");
            }

            if (trigger[Key_decide[decan_reverse]] == 1)
            {
                if (fade_type == 0)
                {
                    fade_type = 1;
                }
                playchara_id = obj.id[current_player];
                next_scene = 3;
                //se
                Action_se_player("decide.wav");
            }
            if (trigger[Key_cancel[decan_reverse]] == 1)
            {
                if (fade_type == 0)
                {
                    fade_type = 4;
                }
                next_scene = 0;
                //se
                Action_se_player("cansel_1.wav");
            }

        }

        /// <summary>
        /// Precomputes a decelerating move over _time frames for Accel_mover. With d = start - end,
        /// the initial speed is 2d/_time and the acceleration 2d/_time², returned as x speed, y
        /// speed, x acceleration, y acceleration. Example: 427 to 822 over 30 frames gives d =
        /// -395, speed about -26.33 and acceleration about -0.878. _time must be positive; 0 gives
        /// infinite or NaN values, since double division does not throw.
        /// </summary>
        double[] Accel_culcurater(double _stx, double _sty, double _enx, double _eny, int _time)
        {
            double[] move = new double[4];

            double x = _stx - _enx;
            double y = _sty - _eny;
            move[0] = 2 * x / _time;
            move[1] = 2 * y / _time;
            move[2] = 2 * x / (_time * _time);
            move[3] = 2 * y / (_time * _time);

            return move;
        }
        /// <summary>
        /// Position after count frames: start - (initial*count - accel*count²/2). With
        /// Accel_culcurater's coefficients the speed reaches 0 at count = _time, exactly on the end
        /// point, and counts beyond that move back toward the start. Example: 427 - (-790 + 395) =
        /// 822 at count 30.
        /// </summary>
        double Accel_mover(double start, double initial, double accel, int count)
        {
            double next_point = -1;

            next_point = start - ((initial * count) - 0.5 * accel * count * count);
            return next_point;
        }
              


        /// <summary>
        /// Draws every live picture slot in index order, so higher slots appear on top; direct -1
        /// draws flipped. Brightness (0,0,0) is the unset value from Picture_reset and draws at
        /// full brightness, so an all-black tint cannot be requested. Brightness is restored
        /// afterwards, but the blend mode stays as the last slot set it.
        /// </summary>
        void picture_draw()
        {
            int dir = 0;
            for (int i = 0; i < 1024; i++)
            {
                if (pict.exist[i])
                {
                    dir = 0;
                    if (pict.direct[i] == -1)
                    {
                        dir = 1;
                    }

                    SetDrawBlendMode(DX_BLENDMODE_ALPHA, pict.blend_pal[i]);
                    if (pict.bright_r[i] == 0 && pict.bright_g[i] == 0 && pict.bright_b[i] == 0)
                    {
                        SetDrawBright(255, 255, 255);
                    }
                    else
                    {
                        SetDrawBright(pict.bright_r[i], pict.bright_g[i], pict.bright_b[i]);
                    }

                    DrawRotaGraph((int)pict.x[i], (int)pict.y[i], pict.extend[i], pict.angle[i], pict.handle[i], DX_TRUE, dir);
                }
            }
            SetDrawBright(255, 255, 255);
        }

        /// <summary>
        /// Returns a slot to its defaults: not live, at the origin with no velocity, opaque alpha,
        /// unset brightness, unflipped, scale 1, no rotation, not following and no alpha fade.
        /// </summary>
        void Picture_reset(int num)
        {
            pict.exist[num] = false;
            pict.x[num] = 0;
            pict.y[num] = 0;
            pict.vx[num] = 0;
            pict.vy[num] = 0;

            pict.blender[num] = DX_BLENDMODE_ALPHA;
            pict.blend_pal[num] = 255;
            pict.bright_r[num] = 0;
            pict.bright_g[num] = 0;
            pict.bright_b[num] = 0;
            pict.direct[num] = 0;
            pict.extend[num] = 1f;
            pict.angle[num] = 0f;

            pict.follow[num] = false;
            pict.parent[num] = 0;
            pict.follow_x[num] = 0;
            pict.follow_y[num] = 0;
            pict.follow_dir[num] = 1;
            pict.pal_inclese[num] = false;
            pict.pal_add[num] = 0;
        }


        /// <summary>
        /// Shows a single still image in slot num. The handle is looked up by name through
        /// ev_data.Picture_handle, and anima_spd 0 switches animation off so Picture_move will not
        /// replace the handle.
        /// </summary>
        void Picture_set(int num, string pict_name, double _x, double _y, int _pal, int _dir)
        {
            pict.anima_spd[num] = 0;
            pict.anima_num[num] = 0;
            pict.flame[num] = 0;
            pict.handle[num] = ev_data.Picture_handle(pict_name);
            pict.x[num] = _x;
            pict.y[num] = _y;

            pict.blend_pal[num] = _pal;
            pict.direct[num] = _dir;

            pict.exist[num] = true;

        }
        //ハンドルの変更を行うものです。
        void Picture_handlechange(int num, string pict_name)
        {
            // anima_spd 0 stops any running animation, which would otherwise overwrite this handle
            // at its next image change.
            pict.anima_spd[num] = 0;
            pict.handle[num] = ev_data.Picture_handle(pict_name);
        }
        /// <summary>
        /// Makes slot num follow slot _fid. It starts at the parent's current position, and each
        /// Picture_move sets it to the parent's position plus (_x, _y). Slots update in index
        /// order, so a follower with a lower index than its parent uses the parent's position from
        /// before this frame's update.
        /// </summary>
        void Picture_follow(int num, string pict_name, int _fid, double _x, double _y, int _pal, int _dir)
        {
            Picture_set(num, pict_name, pict.x[_fid], pict.y[_fid], _pal, _dir);

            pict.follow[num] = true;

            pict.parent[num] = _fid;
            pict.follow_x[num] = _x;
            pict.follow_y[num] = _y;
            pict.follow_dir[num] = _dir;

        }

        /// <summary>
        /// Starts a move of slot num from its current position to (_x, _y) over end_flame updates
        /// of Picture_move. type selects the path in picture_control: "accel" decelerates into the
        /// target and "straight" moves at constant speed. Any other type follows no path and the
        /// slot is snapped onto the target on the last update. The Accel coefficients are computed
        /// whatever the type.
        /// </summary>
        void Picture_moveset(int num, string type, int _x, int _y, int end_flame)
        {
            pict.moving[num] = true;
            pict.move_count[num] = 0;
            pict.move_endf[num] = end_flame;
            int endf = end_flame;
            pict.move_type[num] = type;
            pict.move_stx[num] = pict.x[num];
            pict.move_sty[num] = pict.y[num];
            pict.move_enx[num] = _x;
            pict.move_eny[num] = _y;
            //---
            double[] move = new double[4];
            move = Accel_culcurater(pict.move_stx[num], pict.move_sty[num], pict.move_enx[num], pict.move_eny[num], endf);
            pict.move_ivx[num] = move[0];
            pict.move_ivy[num] = move[1];
            pict.move_acx[num] = move[2];
            pict.move_acy[num] = move[3];

        }

        /// <summary>
        /// Sets up a looping animation of up to 8 images in slot num, spd updates per image; a spd
        /// below 1 shows only the first image. The list ends at the end of name or at an entry
        /// "-1", and a -1 handle is stored there as the marker Picture_move wraps on. Example:
        /// {"a","b"} stores handles for a and b and -1 at index 2.
        /// </summary>
        void Picture_animation(int num, int _x, int _y, int _pal, int _dir, int spd, string[] name)
        {
            string img_name = "";
            pict.anima_spd[num] = spd;
            pict.anima_num[num] = 0;
            pict.flame[num] = 0;
            for (int i = 0; i < 8; i++)
            {
                if (name.Length == i)
                {
                    pict.anihandle[num, i] = -1;
                    break;
                }
                img_name = name[i];
                if (img_name == "-1")
                {
                    pict.anihandle[num, i] = -1;
                    break;
                }
                else
                {
                    pict.anihandle[num, i] = ev_data.Picture_handle(img_name);
                }
            }
            pict.handle[num] = pict.anihandle[num, 0];
            pict.x[num] = _x;
            pict.y[num] = _y;

            pict.blend_pal[num] = _pal;
            pict.direct[num] = _dir;

            pict.exist[num] = true;
        }


        /// <summary>
        /// Advances all 1024 picture slots by one frame, in this order: path movement, following,
        /// animation, alpha fade, then adding vx/vy. Moving and following set the position
        /// outright, so vx/vy offset a moving or following slot only for the current frame, while a
        /// free slot drifts by them every frame.
        /// </summary>
        void Picture_move()
        {
            int target;
            for (int i = 0; i < 1024; i++)
            {
                if (pict.exist[i])
                {
                    if (pict.moving[i])
                    {
                        C_write($"moving[{i}] type ={pict.move_type[i]}\n");
                        // picture_control uses the count from before the increment. With end 30,
                        // the first 29 updates show path positions for counts 0 to 28, and the
                        // 30th lands exactly on the target and ends the move.
                        picture_control(i);

                        pict.move_count[i] += 1;
                        if (pict.move_count[i] >= pict.move_endf[i])
                        {
                            pict.x[i] = pict.move_enx[i];
                            pict.y[i] = pict.move_eny[i];
                            pict.moving[i] = false;
                        }
                        C_write($"picture[{i}] = ({pict.x[i]}, {pict.y[i]})\n");
                    }
                    if (pict.follow[i])
                    {
                        target = pict.parent[i];
                        pict.x[i] = pict.x[target] + pict.follow_x[i];
                        pict.y[i] = pict.y[target] + pict.follow_y[i];
                    }

                    // flame counts updates since the loop began, and the image changes when flame
                    // reaches spd times the next image number. At the -1 marker the animation
                    // returns to image 0 and flame is set to -1, so the increment below makes it
                    // 0. Example: spd 5 with three images changes at 5 and 10 and wraps at 15,
                    // each image showing 5 updates.
                    if (pict.anima_spd[i] >= 1)
                    {
                        if (pict.flame[i] == pict.anima_spd[i] * (pict.anima_num[i] + 1))
                        {
                            pict.anima_num[i] += 1;
                            if (pict.anihandle[i, pict.anima_num[i]] == -1)
                            {
                                pict.anima_num[i] = 0;
                                pict.flame[i] = -1;
                            }
                            pict.handle[i] = pict.anihandle[i, pict.anima_num[i]];
                        }
                        pict.flame[i] += 1;
                    }

                    // Alpha fade: pal_add, negative to fade out, is added each update until
                    // blend_pal leaves the range 1 to 254. It is then clamped to 0 or 255 and the
                    // fade stops; for example, 250 plus 10 gives 255 and ends the fade.
                    if (pict.pal_inclese[i])
                    {
                        pict.blend_pal[i] += pict.pal_add[i];
                        if (pict.blend_pal[i] >= 255 || pict.blend_pal[i] <= 0)
                        {
                            if (pict.blend_pal[i] >= 255)
                            {
                                pict.blend_pal[i] = 255;
                            }
                            if (pict.blend_pal[i] <= 0)
                            {
                                pict.blend_pal[i] = 0;
                            }
                            pict.pal_inclese[i] = false;
                        }
                    }

                    pict.x[i] += pict.vx[i];
                    pict.y[i] += pict.vy[i];
                }
            }
        }

        /// <summary>
        /// Computes the path position for the current count. "accel" uses Accel_mover with the
        /// coefficients from Picture_moveset. "straight" interpolates linearly, count/move_endf of
        /// the way from start to end, so count 15 of 30 is halfway. Other types leave the position
        /// unchanged.
        /// </summary>
        void picture_control(int num)
        {
            int count = 0;
            switch (pict.move_type[num])
            {
                case "accel":

                    count = pict.move_count[num];
                    pict.x[num] = Accel_mover(pict.move_stx[num], pict.move_ivx[num], pict.move_acx[num], count);
                    pict.y[num] = Accel_mover(pict.move_sty[num], pict.move_ivy[num], pict.move_acy[num], count);
                    break;

                case "straight":

                    count = pict.move_count[num];
                    pict.x[num] = (pict.move_stx[num] + (pict.move_enx[num] - pict.move_stx[num]) * count / pict.move_endf[num]);
                    pict.y[num] = (pict.move_sty[num] + (pict.move_eny[num] - pict.move_sty[num]) * count / pict.move_endf[num]);
                    break;
            }
        }



        /// <summary>
        /// Shorter overloads that fill the trailing flags with false; the six-argument Draw_string
        /// does the drawing.
        /// </summary>
        int Draw_string(string _strings, int _txtx, int _txty, int _strlen)
        {
            return Draw_string(_strings, _txtx, _txty, _strlen, false, false);
        }
        int Draw_string(string _strings, int _txtx, int _txty, int _strlen, bool Edge)
        {
            return Draw_string(_strings, _txtx, _txty, _strlen, Edge, false);
        }
    }
}
