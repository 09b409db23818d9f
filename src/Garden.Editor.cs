/*
 * Runs a gimmick-placement editor stage as a step machine on one object. obj.order_line[num] picks
 * the phase, and obj.wait_cnt[num] times the steps inside it; the count is usually reset to 0
 * whenever the phase changes. The phases run: intro jump, grid fade-in with room setup, placement
 * menu, launch, and play. Play then leads either to a retry that rebuilds the board or to a clear
 * sequence that loads stage_room + 1 and starts over. The 27×9 arrays create_const (chosen part +
 * 1, 0 for empty) and create_pictid (picture slot shown in the cell, 0 for none) hold the shared
 * board. Action_editor_option seeds them, the menu edits them, and launch turns them into gimmicks
 * and enemies.
 */
namespace Gardener
{
    internal partial class Garden
    {
        /// <summary>
        /// Advances the editor object num by one step of its current phase. Each case either waits
        /// for particular obj.wait_cnt values or reads input, then changes obj.order_line[num] to
        /// move on. Because the case bodies test exact counts such as 1 or 17, a phase that is
        /// entered with a count other than 0 can skip its setup step.
        /// </summary>
        private void Action_Dolce_order(int num)
        {
            // Passed to choose as the size of the top menu, which has two entries in the text
            // built by Action_create_GUI: place (0) and run (1).
            int create_max = 2;
            // Fixed picture slots for the GUI: 0 and 1 are the grid layers, 2 and 3 the top and
            // bottom black bars, 4 the menu cursor, 5–9 the part frames and 10–14 the part icons.
            // Action_structure_exist starts searching at 20, so board pictures never land on these
            // slots.
            int o_ceil = 2; int o_floor = 3;
            int grid = 1; int grid_white = 0;
            int main_t = 4; int parts_pict = 5;
            // Grid cursor slot 128 lies just above the 20–127 range that Action_structure_exist
            // searches.
            int gim_cursor = 128;
            int gimmick_pict = 10;
            // Slots 129, 130 and 131 hold the title and clear pictures that slide in and out.
            int top_pict = 128 + 1;
            int menu_selector = 1;
            int selector = 2;
            int parts_count;
            int i;
            double x, y;//オブジェクトセット用
            int enemy_x, enemy_y;
            int p, a;
            // Action_create_GUI overwrites this through its out parameter with the same 427.
            int pict_x = 427;//中央
            // Indexed by part number, which is create_const - 1. Entries 0–4 are the five
            // choosable parts. Entries 5 and 6 are used only for the fixed needle and target
            // pieces that Action_editor_option places.
            string[] create_grapich = new string[7] { "block.png", "ice.png", "switch.png", "car.png", "spring_s.png", "mouse.png", "taget.png" };
            // Pixel offset of the top menu cursor for entry 0; each further entry adds 32, so
            // entry 1 sits at -176.
            int cursor_y = -208;

            // These match o_needle and o_hole in Action_editor_option, so a fixed piece stored as
            // 6 or 7 in create_const decodes back to one of these two values.
            int needle = 5;
            int target = 6;

            // Only cases 0 to 7 exist; any other value does nothing on this call.
            switch (obj.order_line[num])
            {
                // Entry phase: locks the player, clears the board and makes the editor object jump
                // clear of the map before the editor opens.
                case 0:
                    {
                        obj.stat[num] = 56;
                        obj.move_count[num] = 0;
                        //アイテムゲット後なので無敵
                        obj.invinsible[num] = true;
                        // With inv_count starting at 1 and inv_limit at 81, the invincibility
                        // window is 80 counts long, which lines up with the 80-count wait below.
                        obj.inv_count[num] = 1;
                        obj.inv_limit[num] = 81;
                        obj.control_stop[current_player] = true;
                        obj.control_limit[current_player] = -1;
                        ordinal_cursor = 0;
                        create_cursor = 0;
                        create_nest = 0;
                        // This runs on every call in this phase, so no piece or picture left from
                        // an earlier room survives into the setup done in phase 1.
                        Action_create_valreset();
                        {
                            // Only on the first count: sets an upward speed and turns off
                            // collision and gravity, so the object rises through the map.
                            if (obj.wait_cnt[num] == 1)
                            {
                                obj.vy[num] = Jump;
                                obj.ghost[num] = true;
                                obj.gravity[num] = false;
                            }
                        }
                        // Uses >= rather than == so that a count that has already passed 80 still
                        // ends the phase.
                        if (obj.wait_cnt[num] >= 80)
                        {
                            obj.stat[num] = 0;
                            obj.move_count[num] = 0;
                            obj.wait_cnt[num] = 0;
                            obj.vy[num] = 0;
                            obj.order_line[num]++;
                        }
                        break;
                    }
                // Opening step. On count 1 it either sets up the editor or, in room 12, skips
                // straight to the interlude phase 7.
                case 1://序文
                    {
                        if (obj.wait_cnt[num] == 1)
                        {
                            // Room 12 has no editor. Control goes back to the player, the object
                            // lands on tile (23, 9), the title pictures slide off and both grid
                            // layers are removed.
                            if (stage_room == 12)
                            {
                                Action_sound_player("Editor_Game.ogg", true);
                                //後始末
                                obj.wait_cnt[num] = 0;
                                obj.order_line[num] = 7;
                                obj.control_stop[current_player] = false;
                                obj.control_limit[current_player] = 0;
                                obj.ghost[num] = false;
                                obj.gravity[num] = true;
                                // Tile centre: 32 × 23 + 16 = 752 across and 32 × 9 + 16 = 304
                                // down.
                                obj.x[num] = 32 * 23 + 16;
                                obj.y[num] = 32 * 9 + 16;
                                Picture_moveset(top_pict, "accel", pict_x, -480, 30);
                                Picture_moveset(top_pict + 1, "accel", pict_x, -480, 30);
                                Picture_moveset(top_pict + 2, "accel", pict_x, -480, 30);
                                Picture_reset(grid);
                                Picture_reset(grid_white);
                            }
                            else
                            {
                                obj.control_stop[current_player] = true;
                                obj.control_limit[current_player] = -1;
                                ordinal_cursor = 0;
                                create_cursor = 0;
                                create_nest = 0;
                                fall_wait = true;
                                Action_sound_player("Editor_Game.ogg", true);
                                // The title pictures are only moved when slot 129 exists, as on
                                // the first room they may not have been set yet.
                                if (pict.exist[top_pict])
                                {
                                    Picture_moveset(top_pict, "accel", pict_x, -480, 30);
                                    Picture_moveset(top_pict + 1, "accel", pict_x, -480, 30);
                                    Picture_moveset(top_pict + 2, "accel", pict_x, -480, 30);
                                }
                                // Must run before Action_create_GUI, because the GUI prints
                                // create_gimrest for each part and those counts are set here. It
                                // also places the room's fixed pieces into create_const and
                                // create_pictid.
                                Action_editor_option(create_grapich);

                                Action_create_GUI(
                                    out pict_x, o_ceil, o_floor, grid, grid_white, out parts_count,
                                    main_t, parts_pict, gimmick_pict, menu_selector, create_grapich, cursor_y);

                                // Marks every editable cell whose stage collision value is 43 with
                                // a Nomaterial picture, which blocks placement there. Board row k
                                // maps to stage row k + 2, matching the 64-pixel top offset used
                                // for the pictures. For example, k = 0 is drawn centred at y = 80,
                                // which is the centre of stage row 2.
                                for (int j = 0; j < 27; j++)
                                {
                                    for (int k = 0; k < 9; k++)
                                    {
                                        int t = k + 2;
                                        // The create_pictid check leaves cells alone that already
                                        // hold a fixed piece from Action_editor_option.
                                        if (st_data.stage_collide[j, t] == 43 && create_pictid[j, k] == 0)
                                        {
                                            a = Action_structure_exist();
                                            create_pictid[j, k] = a;
                                            Picture_set(a, "Nomaterial.png", j * 32 + 16, k * 32 + 64 + 16, 255, 1);
                                        }
                                    }
                                }
                                Action_se_player("kick_drum.wav");
                            }
                        }
                        // Fade-in over counts 2 to 17, which is 16 steps. The grid's blend value
                        // rises by 256 in total and the white backing by 128. Phases 4 and 6
                        // repeat this same fade.
                        if (2 <= obj.wait_cnt[num]
                            && obj.wait_cnt[num] <= 17)
                        {
                            pict.blend_pal[grid] += 16;
                            pict.blend_pal[grid_white] += 8;
                        }
                        // The editing phase starts once the fade is done.
                        if (obj.wait_cnt[num] == 17)
                        {
                            obj.order_line[num]++;
                        }
                        break;
                    }
                // Editing phase. create_nest is the sub-state: 0 top menu, 1 part choice, 2 grid
                // placement, 10 launch.
                case 2:
                    {
                        // Cleared every call while editing, so a fall flag set earlier cannot trip
                        // the retry check in phase 3 as soon as play starts.
                        if (fall_dmgend)
                        {
                            fall_dmgend = false;
                        }
                        // Keeps the player at full Player_hp for as long as the editor is open.
                        if (obj.hp[current_player] != Player_hp)
                        {
                            obj.hp[current_player] = Player_hp;
                        }
                        switch (create_nest)
                        {
                            // Top menu. The cursor's vertical offset is recomputed every call from
                            // ordinal_cursor, which also corrects the offset set when returning
                            // from part choice.
                            case 0:
                                pict.follow_y[main_t] = ordinal_cursor * 32 + cursor_y;
                                if (hitkey[200] == 1 || hitkey[208] == 1)
                                {
                                    // Keys 200 and 208 move through the entries; choose is given
                                    // the entry count of 2.
                                    ordinal_cursor = choose(ordinal_cursor, create_max);
                                }
                                if (trigger[Key_decide[decan_reverse]] == 1)
                                {
                                    // Place: highlights the currently chosen part frame and moves
                                    // the cursor 64 pixels above it.
                                    if (ordinal_cursor == 0)
                                    {
                                        create_nest++;
                                        Picture_handlechange(parts_pict + create_cursor, "parts_s.png");
                                        Picture_follow(main_t, "Criatecursor.png", parts_pict + create_cursor, 0, -64, 255, 1);
                                    }
                                    // Run: restarts the count for the launch fade and gives
                                    // control back to the player.
                                    if (ordinal_cursor == 1)
                                    {
                                        create_nest = 10;
                                        obj.wait_cnt[num] = 0;
                                        obj.control_stop[current_player] = false;
                                        obj.control_limit[current_player] = 0;
                                    }
                                    Action_se_player("decide.wav");
                                }
                                break;
                            // Part choice among the five parts. Keys 203 and 205 move the
                            // selection.
                            case 1:
                                if (hitkey[203] == 1 || hitkey[205] == 1)
                                {
                                    create_cursor = choose(create_cursor, 5);

                                    // Every frame showing the highlighted picture is reset first,
                                    // so only the newly chosen part is highlighted after the
                                    // change.
                                    for (int q = 0; q < 5; q++)
                                    {
                                        if (pict.handle[parts_pict + q] == ev_data.Picture_handle("parts_s.png"))
                                        {
                                            Picture_handlechange(parts_pict + q, "parts.png");
                                        }
                                    }
                                    // The cursor is reattached only on the first press, while the
                                    // highlight above is updated on every call the key is held.
                                    if (trigger[203] == 1 || trigger[205] == 1)
                                    {
                                        Picture_follow(main_t, "Criatecursor.png", parts_pict + create_cursor, 0, -64, 255, 1);
                                    }
                                    Picture_handlechange(parts_pict + create_cursor, "parts_s.png");
                                }
                                // Confirm: puts the grid cursor picture on cell (ccx, ccy), which
                                // is kept from the last visit, and hides the menu cursor.
                                if (trigger[Key_decide[decan_reverse]] == 1)
                                {
                                    create_nest++;
                                    Picture_set(gim_cursor, "cursor.png", ccx * 32 + 16, ccy * 32 + 64 + 16, 255, 1);
                                    // Cleared so that placing only starts after the confirm key
                                    // triggers again inside grid mode; the press that chose the
                                    // part does not drop a piece.
                                    puthold = false;
                                    Picture_reset(main_t);
                                    Action_se_player("decide.wav");
                                }
                                if (trigger[Key_cancel[decan_reverse]] == 1)
                                {
                                    create_nest--;
                                    Picture_handlechange(parts_pict + create_cursor, "parts.png");
                                    Picture_follow(main_t, "Criatecursor.png", o_floor, -378, cursor_y, 255, 1);
                                    Action_se_player("cansel_1.wav");
                                }
                                break;
                            // Grid placement. Moves the cursor over columns 0–26 and rows 0–8,
                            // places the chosen part with confirm and removes player-placed parts
                            // with key 30.
                            case 2:
                                if (hitkey[203] == 1 || hitkey[205] == 1 || hitkey[200] == 1 || hitkey[208] == 1)
                                {
                                    // A fresh press moves one cell. While a key is held,
                                    // keycounter counts calls, and the cursor repeats from count
                                    // 20 every 4 counts. Holding a direction therefore moves on
                                    // counts 0, 20, 24, 28 and so on. Movement stops at the board
                                    // edges.
                                    if (trigger[203] == 1 || (hitkey[203] == 1 && keycounter >= 20 && keycounter % 4 == 0))
                                    {
                                        if (ccx > 0)
                                        {
                                            ccx--;
                                            Action_se_player("select_3.wav");
                                        }
                                    }
                                    if (trigger[205] == 1 || (hitkey[205] == 1 && keycounter >= 20 && keycounter % 4 == 0))
                                    {
                                        if (ccx < 26)
                                        {
                                            ccx++;
                                            Action_se_player("select_3.wav");
                                        }
                                    }
                                    if (trigger[200] == 1 || (hitkey[200] == 1 && keycounter >= 20 && keycounter % 4 == 0))
                                    {
                                        if (ccy > 0)
                                        {
                                            ccy--;
                                            Action_se_player("select_3.wav");
                                        }
                                    }
                                    if (trigger[208] == 1 || (hitkey[208] == 1 && keycounter >= 20 && keycounter % 4 == 0))
                                    {
                                        if (ccy < 8)
                                        {
                                            ccy++;
                                            Action_se_player("select_3.wav");
                                        }
                                    }
                                    // The count rises while any of the four direction keys is held
                                    // and drops to 0 only when all are released, so switching
                                    // direction mid-hold keeps the repeat rate.
                                    keycounter++;
                                }
                                else
                                {
                                    keycounter = 0;
                                }
                                // While confirm is held the cursor can be moved, and each empty
                                // cell it reaches receives a piece, so a line can be painted in
                                // one hold.
                                if (hitkey[Key_decide[decan_reverse]] == 1)
                                {//連続メモリ
                                    // The create_pictid check below stops a second piece on the
                                    // same cell, so holding confirm in place seeds it only once.
                                    if (trigger[Key_decide[decan_reverse]] == 1)
                                    {
                                        puthold = true;
                                    }
                                    //決定判定
                                    if (create_pictid[ccx, ccy] != 0)//No Materialなどの地形があるか？
                                    {
                                        // An occupied cell only gives the refusal sound on a fresh
                                        // press, so holding confirm across filled cells stays
                                        // quiet.
                                        if (trigger[Key_decide[decan_reverse]] == 1)
                                        {
                                            Action_se_player("cansel_1.wav");
                                        }
                                    }
                                    else if (puthold //連続判定を行い、一つの枠に対し複数種まきを行わないようにする
                                        && st_data.stage_collide[ccx, ccy + 2] == 0
                                        && create_gimrest[create_cursor] > 0
                                        && st_data.stage_enemy[ccx, ccy + 2] == 0
                                        && st_data.stage_gimmick[ccx, ccy + 2] == 0)//配置しようとする枠にフィールド地形や敵が居ないか判定
                                    {
                                        // Placement needs a free board cell, stage row ccy + 2
                                        // empty of collision, enemy and gimmick, and at least one
                                        // seed left for the part. The part is stored as
                                        // create_cursor + 1 so that 0 can mean empty. For example,
                                        // part 2 stores 3, its count drops by one, and the number
                                        // shown under its frame is refreshed.
                                        create_const[ccx, ccy] = create_cursor + 1;//どのギミックを配置しようとしているか保存
                                        create_gimrest[create_cursor] = create_gimrest[create_cursor] - 1;//残タネ数を一つ減らす
                                        any_strings[parts_pict + create_cursor] = "" + create_gimrest[create_cursor];//表示させる残タネ数を更新
                                        // A free slot from 20 upward holds the piece's picture,
                                        // and its number is kept in create_pictid for later
                                        // removal.
                                        a = Action_structure_exist();
                                        create_pictid[ccx, ccy] = a;
                                        Picture_set(a, create_grapich[create_cursor], ccx * 32 + 16, ccy * 32 + 64 + 16, 255, 1);
                                        Action_se_player("kick_drum.wav");
                                    }
                                }
                                // Back to part choice: removes the grid cursor picture and puts
                                // the menu cursor back over the chosen part.
                                if (trigger[Key_cancel[decan_reverse]] == 1)
                                {
                                    create_nest--;
                                    Picture_reset(gim_cursor);
                                    Picture_follow(main_t, "Criatecursor.png", parts_pict + create_cursor, 0, -64, 255, 1);
                                    Action_se_player("cansel_1.wav");
                                }
                                // Key 30 removes pieces, using the same hold-and-sweep scheme as
                                // placing.
                                if (hitkey[30] == 1)//まき消し
                                {
                                    if (trigger[30] == 1)
                                    {
                                        puthold = true;
                                    }
                                    // Only player-placed parts are removed: create_const must be 1
                                    // to 5. Fixed pieces store 6 or 7, and Nomaterial cells store
                                    // 0, so neither can be taken away.
                                    if (create_pictid[ccx, ccy] != 0
                                        && create_const[ccx, ccy] != 0
                                        && create_const[ccx, ccy] - 1 < 5
                                        && puthold)
                                    {
                                        Picture_reset(create_pictid[ccx, ccy]);
                                        // The stored value minus 1 is the part index, so the
                                        // refunded seed goes back to the right part and its count
                                        // is redrawn.
                                        i = create_const[ccx, ccy] - 1;
                                        create_gimrest[i]++;
                                        any_strings[parts_pict + i] = "" + create_gimrest[i];
                                        create_const[ccx, ccy] = 0;
                                        create_pictid[ccx, ccy] = 0;
                                        Action_se_player("draw.wav");
                                    }
                                }
                                // Ends the sweep once both the confirm key and key 30 are up, so
                                // the next sweep needs a fresh trigger.
                                if (hitkey[30] == 0 && hitkey[Key_decide[decan_reverse]] == 0)//連続判定解除
                                {
                                    puthold = false;
                                }
                                // The grid cursor picture is moved to the current cell on every
                                // call, using the same cell-centre formula as the pieces.
                                pict.x[gim_cursor] = ccx * 32 + 16; pict.y[gim_cursor] = ccy * 32 + 16 + 64;
                                break;
                            // Launch. The whole picture range fades out, then every stored piece
                            // is turned into a live object at count 17.
                            case 10:
                                // Lowers the blend value of slots 0–127 by 16 on each call until
                                // the count reaches 17.
                                if (obj.wait_cnt[num] <= 17)
                                {
                                    for (int q = 0; q < 128; q++)
                                    {
                                        pict.blend_pal[q] -= 16;
                                    }
                                }
                                // Runs once: walks the board, spawns objects and clears every
                                // picture that belongs to a board cell.
                                if (obj.wait_cnt[num] == 17)
                                {
                                    for (int j = 0; j < 27; j++)
                                    {
                                        for (int k = 0; k < 9; k++)
                                        {
                                            // Maps the stored part to a gimmick id: parts 0–4 give
                                            // 49, 25, 12, 21 and 10, and the fixed needle gives
                                            // 22. The fixed target takes the enemy branch instead.
                                            if (create_const[j, k] != 0)
                                            {
                                                i = 0;
                                                int const_val = create_const[j, k] - 1;
                                                //配置したギミック名
                                                if (const_val == 0)
                                                {
                                                    i = 49;
                                                }
                                                if (const_val == 1)
                                                {
                                                    i = 25;
                                                }
                                                if (const_val == 2)
                                                {
                                                    i = 12;
                                                }
                                                if (const_val == 3)
                                                {
                                                    i = 21;
                                                }
                                                if (const_val == 4)
                                                {
                                                    i = 10;
                                                }
                                                if (const_val == needle)
                                                {
                                                    i = 22;
                                                }
                                                // The target spawns enemy type 29 at the cell's
                                                // top-left corner with the size looked up from its
                                                // graphic entry, then sets its state to 46.
                                                if (const_val == target)
                                                {
                                                    int u = 29;
                                                    int chara_typeN = pl_data.chara_grafic_name(en_data.grafic_name[u]);
                                                    // rand.Next(2) returns 0 or 1, and 0 is turned into
                                                    // -1, so the enemy faces left or right at random.
                                                    int direct = rand.Next(2);
                                                    if (direct == 0)
                                                    {
                                                        direct = -1;
                                                    }
                                                    enemy_x = j * 32;
                                                    enemy_y = k * 32 + 64;
                                                    int enemy = Action_enemy_set(u, enemy_x, enemy_y, pl_data.div_x[chara_typeN], pl_data.div_y[chara_typeN]);
                                                    obj.stat[enemy] = 46;
                                                    // The starting speed is 0.5 in the direction of the
                                                    // editor object num, while the enemy's facing uses
                                                    // the random value.
                                                    obj.vx[enemy] = 0.5 * obj.direct[num];
                                                    obj.direct[enemy] = direct;
                                                }
                                                else
                                                {
                                                    // Gimmicks are placed at the cell's top-left corner:
                                                    // column 3, row 2 gives x = 96 and y = 128.
                                                    x = j * 32;
                                                    y = k * 32 + 64;
                                                    p = Action_gimmick_set(i, x, y, gm_data.col_x[i], gm_data.col_y[i]);
                                                    if (const_val == needle)//針だったら
                                                    {
                                                        // A needle is switched on and takes the facing
                                                        // stored on its editor picture.
                                                        obj.function[p] = true;
                                                        obj.direct[p] = pict.direct[create_pictid[j, k]];
                                                    }
                                                    // A bomb effect is shown at the spawn point and set
                                                    // not to follow the object.
                                                    a = Action_effect_appear(p, "bomb_1.png", 0, x, y, 0, 0, obj.direct[num]);
                                                    ef.follow[a] = false;
                                                }
                                                Picture_reset(create_pictid[j, k]);
                                                Action_se_player("launch2.wav");
                                            }
                                            else
                                            {
                                                // Cells without a stored part can still hold a
                                                // Nomaterial picture, which is also removed here.
                                                if (create_pictid[j, k] != 0)
                                                {
                                                    Picture_reset(create_pictid[j, k]);
                                                }
                                            }
                                        }
                                    }
                                    // The next phase, play, starts its count from 0.
                                    obj.wait_cnt[num] = 0;
                                    obj.order_line[num]++;
                                }
                                break;
                        }

                    }
                    break;
                // Play phase: waits for enough kills to clear, or for a retry request.
                case 3:
                    {
                        if (obj.wait_cnt[num] == 1)
                        {
                            // On entry, shows the retry hint text in the selector slot.
                            Anyst_setting(selector, 16.0, 16.0, true, -1, "もどる\\b[2]＋\\b[6]");
                        }

                        // Clearing needs kill_cnt to reach boss_counter, which
                        // Action_editor_option sets per room. The player is then locked and made
                        // invincible, and the clear sequence in phase 5 starts.
                        if (kill_cnt >= boss_counter)
                        {
                            game_success = true;//クリア
                            obj.invinsible[current_player] = true;
                            obj.inv_count[current_player] = 0;
                            obj.inv_limit[current_player] = 0;
                            obj.control_stop[current_player] = true;
                            obj.control_limit[current_player] = -1;
                            obj.move_count[num] = 0;
                            obj.wait_cnt[num] = 0;
                            obj.order_line[num] = 5;
                            create_nest = 0;
                        }
                        // Keys 45 and 32 held together, or a fall, start a retry in phase 4. The
                        // player is locked and the hint text is removed.
                        if ((hitkey[45] == 1
                            && hitkey[32] == 1) || fall_dmgend)
                        {
                            obj.control_stop[current_player] = true;
                            obj.control_limit[current_player] = -1;
                            obj.wait_cnt[num] = 0;
                            obj.order_line[num]++;
                            Anyst_eraser(selector);
                            Action_se_player("cansel_1.wav");
                        }
                        break;
                    }
                // Retry. Objects are removed and then rebuilt, the player's pieces are restored
                // from create_const, and the editor reopens at the top menu.
                case 4:
                    {
                        if (obj.wait_cnt[num] == 1)
                        {
                            //引継ぎ
                            Action_dispose_other(num);
                            // kill_cnt is reset here, so the kills from the failed run do not
                            // count toward the next one.
                            Action_struct_reset();
                            kill_cnt = 0;
                            // This check is true whenever phase 4 is reached with its count at 1.
                            if (obj.order_line[num] == 4)
                            {
                                Action_create_GUI(out pict_x, o_ceil, o_floor, grid, grid_white, out parts_count,
                                   main_t, parts_pict, gimmick_pict, menu_selector, create_grapich, cursor_y);

                                // For each cell, the stored piece picture comes back first. A
                                // collision value of 43 gives Nomaterial only when no piece is
                                // stored, so a fixed piece in such a cell keeps its own picture.
                                for (int j = 0; j < 27; j++)
                                {
                                    for (int k = 0; k < 9; k++)
                                    {
                                        if (create_const[j, k] != 0)
                                        {
                                            int gim_type = create_const[j, k] - 1;
                                            int o = Action_structure_exist();
                                            create_pictid[j, k] = o;
                                            Picture_set(o, create_grapich[gim_type], j * 32 + 16, k * 32 + 64 + 16, 255, 1);
                                        }
                                        int u = k + 2;
                                        if (st_data.stage_collide[j, u] == 43 && create_const[j, k] == 0)
                                        {
                                            int o = Action_structure_exist();
                                            create_pictid[j, k] = o;
                                            Picture_set(o, "Nomaterial.png", j * 32 + 16, k * 32 + 64 + 16, 255, 1);
                                        }
                                        // Stage gimmicks with id 5 or higher are respawned at
                                        // stage row u = k + 2 and raised by a quarter of their
                                        // height. For example, a 32-high gimmick at u = 4 sits at
                                        // y = 128 - 8 = 120.
                                        if (st_data.stage_gimmick[j, u] >= 5)
                                        {
                                            i = st_data.stage_gimmick[j, u];
                                            double col_w = gm_data.col_x[i], col_h = gm_data.col_y[i];
                                            p = Action_gimmick_set(i, (j * 32), (u * 32) - col_h / 4, col_w, col_h);
                                            // Stage-marked gimmicks start facing left, and each
                                            // respawned gimmick then goes through its runner
                                            // setup.
                                            if (st_data.stage_eg_return[j, u])
                                            {
                                                obj.direct[p] = -1;
                                            }
                                            Action_gimmick_setup_runner(p);

                                        }
                                        // Materials with id 1 or higher are respawned the same
                                        // way, with gravity off.
                                        if (st_data.stage_material[j, u] >= 1)
                                        {
                                            i = st_data.stage_material[j, u];
                                            double col_w = mt_data.col_x[i], col_h = mt_data.col_y[i];
                                            p = Action_material_set(i, (j * 32), (u * 32) - col_h / 4, col_w, col_h);
                                            obj.gravity[p] = false;
                                        }
                                    }

                                }
                                // The player returns to start_x and start_y with zero speed and
                                // state 0.
                                obj.x[current_player] = start_x;
                                obj.y[current_player] = start_y;
                                obj.vx[current_player] = 0;
                                obj.vy[current_player] = 0;
                                obj.stat[current_player] = 0;
                                // The editor object loses invincibility and gravity, and its mode
                                // is reset.
                                obj.invinsible[num] = false;
                                obj.gravity[num] = false;
                                obj.mode[num] = 0;
                            }
                        }
                        if (2 <= obj.wait_cnt[num]
                               && obj.wait_cnt[num] <= 17)
                        {
                            pict.blend_pal[grid] += 16;
                            pict.blend_pal[grid_white] += 8;
                        }
                        // After the fade, the editor reopens at the top menu with the board as the
                        // player left it.
                        if (obj.wait_cnt[num] == 17)
                        {
                            if (obj.order_line[num] == 4)
                            {
                                obj.order_line[num] = 2;
                                create_nest = 0;
                            }
                            if (obj.order_line[num] == 6)
                            {
                                obj.order_line[num] = 1;
                                create_nest = 0;
                                Action_reset_stage(5, stage_room + 1, 0, true);
                            }
                            obj.wait_cnt[num] = 0;
                        }
                        break;
                    }
                // Clear sequence: removes the board and GUI text, then slides the clear pictures
                // in at set counts.
                case 5://画面ホワイトアウト
                    {
                        if (obj.wait_cnt[num] == 1)
                        {
                            // Placed pieces and their pictures are cleared here, so the next room
                            // starts with an empty board.
                            Action_create_valreset();
                            Anyst_eraser(selector);
                        }
                        if (obj.wait_cnt[num] == 30)
                        {
                            Action_single_player("Editor_Game_end.ogg", true);
                            Anyst_eraser(0);
                            Anyst_eraser(menu_selector);
                            // Text slots 5–9 hold the seed counts written under each part frame by
                            // Action_create_GUI.
                            for (int q = 0; q < 5; q++)
                            {
                                Anyst_eraser(parts_pict + q);
                            }
                            // At count 30 one picture slides from y = -480 down to the centre at
                            // 240. At 60 a second one comes up from 720, and at 160 the gradient
                            // cover drops in over them.
                            Picture_set(top_pict + 1, "clear_elsa.png", pict_x, -480, 255, 1);
                            Picture_moveset(top_pict + 1, "accel", pict_x, 240, 60);
                        }
                        if (obj.wait_cnt[num] == 60)
                        {
                            Picture_set(top_pict + 2, "stage_clear.png", pict_x, 720, 255, 1);
                            Picture_moveset(top_pict + 2, "accel", pict_x, 240, 30);
                        }
                        if (obj.wait_cnt[num] == 160)
                        {
                            Picture_set(top_pict, "tonegradetion.png", pict_x, -480, 255, 1);
                            Picture_moveset(top_pict, "accel", pict_x, 240, 30);
                        }
                        // Five counts after the cover starts moving, phase 6 takes over.
                        if (obj.wait_cnt[num] == 165)
                        {
                            obj.wait_cnt[num] = 0;
                            obj.order_line[num]++;
                        }
                        break;
                    }
                // Moves on to the next room and runs the grid fade again.
                case 6://戻す
                    {
                        if (obj.wait_cnt[num] == 1)
                        {
                            Action_dispose_other(num);
                            // Other objects are removed before the stage is reset with stage_room
                            // + 1.
                            Action_reset_stage(5, stage_room + 1, 0, true);
                        }
                        if (2 <= obj.wait_cnt[num]
                            && obj.wait_cnt[num] <= 17)
                        {
                            pict.blend_pal[grid] += 16;
                            pict.blend_pal[grid_white] += 8;
                        }
                        // Going back to phase 1 runs the whole setup again for the new room.
                        if (obj.wait_cnt[num] == 17)
                        {
                            obj.order_line[num] = 1;
                            create_nest = 0;
                            obj.wait_cnt[num] = 0;
                        }
                        break;
                    }
                // Interlude for room 12: the object runs back and forth across the map.
                case 7://幕間
                    {
                        if (obj.wait_cnt[num] == 1)
                        {
                            obj.stat[num] = 58;
                            obj.fase_type[num] = 7;
                            obj.fase_count[num] = -1;
                            obj.move_count[num] = 0;
                        }
                        // The running sound plays once every 10 counts of move_count, on counts 1,
                        // 11, 21 and so on.
                        if (obj.move_count[num] % 10 == 1)
                        {
                            Action_se_player("running.wav");
                        }
                        // The speed grows by 0.5 per call in the facing direction while its size
                        // is below 6, so from rest it reaches 6 after 12 calls and stays at most
                        // 6.5.
                        if (System.Math.Abs(obj.vx[num]) < 6)
                        {
                            obj.vx[num] += obj.direct[num] * .5D;
                        }
                        // Touching a wall reverses both facing and speed, so the run carries on
                        // the other way.
                        if (obj.wallflag[num] >= 1)
                        {
                            obj.direct[num] = -obj.direct[num];
                            obj.vx[num] = -obj.vx[num];
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// エディター自分好みにする用の配置
        /// </summary>
        void Action_editor_option(string[] gimpicture)
        {
            // Sets up one room for the editor. For rooms 3–11 it sets the seed count for each of
            // the five parts and the kills needed to clear, then places the room's fixed pieces.
            // Any other room leaves create_gimrest and boss_counter unchanged.
            int a;
            int i = 0;

            int p;
            int following = 0;

            // Fixed pieces are stored as index + 1, so the needle is 6 and the target is 7. These
            // values are above the 1–5 range that grid mode lets the player remove.
            int o_needle = 5;
            int o_hole = 6;
            // In every listed room, boss_counter equals the number of o_hole pieces placed. Each
            // of these becomes one enemy at launch.
            switch (stage_room)
            {
                case 3://序文
                       //配置してよい地形と値、加えて適切にギミックを配置する
                    {
                        // Seeds per part, in the same order as create_grapich: here ten of each of
                        // the first two parts and none of the rest.
                        create_gimrest[0] = 10;
                        create_gimrest[1] = 10;
                        create_gimrest[2] = 0;
                        create_gimrest[3] = 0;
                        create_gimrest[4] = 0;
                        boss_counter = 1;
                        Action_counter_setup(2, 38, 0);
                        {
                            i = 1; p = 2;
                            // Each fixed piece writes create_const and create_pictid together, so
                            // its cell counts as occupied in grid mode.
                            create_const[i, p] = o_needle + 1; a = Action_structure_exist();
                            create_pictid[i, p] = a;
                            Picture_set(a, gimpicture[o_needle], i * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 24; p = 8;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 4://While you stay any day
                    {
                        create_gimrest[0] = 10;
                        create_gimrest[1] = 10;
                        create_gimrest[2] = 0;
                        create_gimrest[3] = 0;
                        create_gimrest[4] = 0;
                        boss_counter = 1;
                        Action_counter_setup(2, 38, 0);
                        {
                            i = 1; p = 2;
                            create_const[i, p] = o_needle + 1; a = Action_structure_exist();
                            create_pictid[i, p] = a;
                            Picture_set(a, gimpicture[o_needle], i * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 25; p = 8;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 5://側溝
                    {
                        // Two seeds of part 2 and... only three of part 0 and one of part 2, with
                        // two targets to defeat.
                        create_gimrest[0] = 3;
                        create_gimrest[1] = 0;
                        create_gimrest[2] = 1;
                        create_gimrest[3] = 0;
                        create_gimrest[4] = 0;
                        boss_counter = 2;
                        Action_counter_setup(2, 38, 0);
                        {
                            following = 1; p = 2;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 25; p = 5;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 6://山登りにはスイッチ
                    {
                        create_gimrest[0] = 0;
                        create_gimrest[1] = 0;
                        create_gimrest[2] = 1;
                        create_gimrest[3] = 1;
                        create_gimrest[4] = 0;
                        boss_counter = 1;
                        Action_counter_setup(2, 38, 0);
                        {
                            following = 24; p = 8;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 7://ぴょん部屋
                    {
                        create_gimrest[0] = 0;
                        create_gimrest[1] = 0;
                        create_gimrest[2] = 1;
                        create_gimrest[3] = 1;
                        create_gimrest[4] = 0;
                        boss_counter = 1;
                        Action_counter_setup(2, 38, 0);
                        {
                            i = 24; p = 2;
                            create_const[i, p] = o_needle + 1; a = Action_structure_exist();
                            create_pictid[i, p] = a;
                            Picture_set(a, gimpicture[o_needle], i * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 24; p = 8;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 8://猫乗せ荷物
                    {
                        create_gimrest[0] = 3;
                        create_gimrest[1] = 0;
                        create_gimrest[2] = 0;
                        create_gimrest[3] = 0;
                        create_gimrest[4] = 1;
                        boss_counter = 1;
                        Action_counter_setup(2, 38, 0);
                        {
                            i = 3; p = 6;
                            create_const[i, p] = o_needle + 1; a = Action_structure_exist();
                            create_pictid[i, p] = a;
                            Picture_set(a, gimpicture[o_needle], i * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 24; p = 8;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 9://ガチャン
                    {
                        create_gimrest[0] = 10;
                        create_gimrest[1] = 10;
                        create_gimrest[2] = 1;
                        create_gimrest[3] = 1;
                        create_gimrest[4] = 1;
                        boss_counter = 2;
                        Action_counter_setup(2, 38, 0);
                        {
                            following = 10; p = 2;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 16; p = 2;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 10://ランタン
                    {
                        create_gimrest[0] = 15;
                        create_gimrest[1] = 2;
                        create_gimrest[2] = 1;
                        create_gimrest[3] = 1;
                        create_gimrest[4] = 1;
                        // Seven targets: five in a row on columns 11–15 of row 8, plus one at (13,
                        // 3) and one at (25, 8).
                        boss_counter = 7;
                        Action_counter_setup(2, 38, 0);
                        {
                            i = 2; p = 3;
                            create_const[i, p] = o_needle + 1; a = Action_structure_exist();
                            create_pictid[i, p] = a;
                            Picture_set(a, gimpicture[o_needle], i * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            // Columns 11 to 15 of bottom row 8 each get a target.
                            for (int q = 0; q < 5; q++)
                            {
                                following = 11 + q; p = 8;
                                create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                                create_pictid[following, p] = a;
                                Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            }
                            following = 13; p = 3;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 25; p = 8;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
                case 11://果樹園
                    {
                        create_gimrest[0] = 5;
                        create_gimrest[1] = 5;
                        create_gimrest[2] = 2;
                        create_gimrest[3] = 2;
                        create_gimrest[4] = 2;
                        boss_counter = 1;
                        Action_counter_setup(2, 38, 0);
                        {
                            i = 2; p = 4;
                            create_const[i, p] = o_needle + 1; a = Action_structure_exist();
                            create_pictid[i, p] = a;
                            Picture_set(a, gimpicture[o_needle], i * 32 + 16, p * 32 + 64 + 16, 255, 1);
                            following = 2; p = 1;
                            create_const[following, p] = o_hole + 1; a = Action_structure_exist();
                            create_pictid[following, p] = a;
                            Picture_set(a, gimpicture[o_hole], following * 32 + 16, p * 32 + 64 + 16, 255, 1);
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Empties all 27×9 board cells and removes any picture a cell holds. Slot 0 is skipped
        /// because a cell value of 0 means no picture.
        /// </summary>
        void Action_create_valreset()
        {
            for (int j = 0; j < 27; j++)
            {
                for (int k = 0; k < 9; k++)
                {
                    create_const[j, k] = 0;
                    if (create_pictid[j, k] != 0)
                    {
                        Picture_reset(create_pictid[j, k]);
                    }
                    create_pictid[j, k] = 0;
                }
            }
        }
        /// <summary>
        /// Builds the editor GUI. The grid layers start fully faded, and the two black bars slide
        /// in from off-screen. The menu cursor is attached to the bottom bar, the label and menu
        /// texts are written, and the five part frames are laid out with their icons and seed
        /// counts. create_gimrest must already be set, because its values are written as text here.
        /// </summary>
        private void Action_create_GUI(
            out int pict_x, int obi_ceil, int obi_floor, int grid, int grid_white,
            out int p, int ccursor, int parts, int gimmick, int selector
            , string[] gimpicture, int cursor_y)
        {
            pict_x = 427;//中央
            Picture_set(grid, "grid.png", 432, 240, 0, 1);
            Picture_set(grid_white, "grid_bgw.png", 432, 240, 0, 1);
            Picture_set(obi_ceil, "black.png", pict_x, -240, 255, 1);
            Picture_set(obi_floor, "black.png", pict_x, 720, 255, 1);
            // Within 60 counts the top bar moves from y = -240 to -176 and the bottom bar from 720
            // to 592.
            Picture_moveset(obi_ceil, "accel", pict_x, -176, 60);
            Picture_moveset(obi_floor, "accel", pict_x, 240 + 352, 60);
            // The cursor offset is cursor_y plus 32 for each entry above ordinal_cursor, so the
            // cursor stays on the entry chosen before a retry.
            Picture_follow(ccursor, "Criatecursor.png", obi_floor, -378, 0 + ordinal_cursor * 32 + cursor_y, 255, 1);
            Anyst_setting(0, -363, 96 * 2, true, obi_ceil, "ギミック配置\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000おく" + instdec[decan_reverse] + "\u3000けす\\b[4]");
            Anyst_setting(selector, -363, -224, true, obi_floor, "おく\\nじっこう");
            // Frames sit 96 apart relative to the bottom bar, at -144, -48, 48, 144 and 240. Each
            // icon is drawn 8 pixels higher than its frame. The loop ends with p at 5, which the
            // caller receives as parts_count.
            for (p = 0; p < 5; p++)
            {
                Picture_follow(parts + p, "parts.png", obi_floor, -144 + 96 * p, -172, 255, 1);//オブジェクト
                Picture_follow(gimmick + p, gimpicture[p], obi_floor, -144 + 96 * p, -172 - 8, 255, 1);//ギミック
                Anyst_setting(parts + p, -8, 16, true, parts + p, "" + create_gimrest[p]);//枚数表示
            }
        }
        /// <summary>
        /// Returns the first picture slot from 20 to 127 that does not exist, or 128 if all are
        /// taken. The slot is not reserved, so each caller sets its picture before asking again.
        /// </summary>
        private int Action_structure_exist()
        {
            int num = 20;
            for (; num < 128; num++)
            {
                if (pict.exist[num] == false)
                {
                    break;
                }
            }

            return num;
        }
        /// <summary>
        /// Removes every object except the current player, num and the camera object, then returns
        /// object_max.
        /// </summary>
        private int Action_dispose_other(int num)
        {
            int p = 0;
            for (; p < object_max; p++)
            {
                if (p != current_player && p != num && p != cammera_obj)
                {
                    Action_object_dispose(p);
                }
            }
            return p;
        }
    }
    }
