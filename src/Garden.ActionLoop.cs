/*
 * Loads stages and runs the per-frame action game for the Garden class. The async entry points run
 * Action_value_reset or the Action_stage_loader(bool) overload as a thread-pool task, and keep the
 * shared loading flag true until that task finishes. While loading is set, Action_loop returns at
 * once, so nothing draws or updates against half-loaded state. Loading fills the shared tile grids
 * (stage_chip, map_collision, mask_layer, cover_layer) from st_data, places the player and a
 * camera-following object, and resets camera, zoom, slow-motion and hit-stop state. Each frame,
 * Action_loop animates and draws, then runs events, objects, effects, hits, falls and screen
 * effects in a fixed order, and finally handles stage changes and the menu.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DxLibDLL;

namespace Gardener
{
    partial class Garden
    {

        /// <summary>
        /// Full start of a stage. initialize, new_map and point_num are set before the task starts,
        /// because Action_value_reset reads them on the worker thread. After the load it clears
        /// per-run totals such as Money, deth_count and check_point, which Action_stage_reset
        /// leaves alone. Returns the player object slot chosen during the load.
        /// </summary>
        public async Task<int> Action_initialized()
        {
            // 変数の初期化
            initialize = true;
            new_map = true;
            // point_num indexes st_data.start_x and start_y, so 0 spawns the player at the stage's
            // first start point.
            point_num = 0;


            // While this task runs, loading is true and Action_loop returns at its first check, so
            // nothing draws or moves against arrays the worker is still filling.
            Task<int> task_value = Task.Run(() => Action_value_reset());
            // 非同期処理が終わるまで画面の描画をしない状態にしておく

            loading = true;
            int num = await task_value;
            loading = false;
            // The player object is created during the load, so its hp can only be set from pl_hp
            // after the await. Outside arcade play, hp is left as the load set it.
            if (arcade_play) { obj.hp[current_player] = pl_hp; }

            // Action_value_reset clears material counts for every other character id. Character
            // 1's counts are cleared only here, on a full start, and survive Action_stage_reset.
            if (playchara_id == 1)
            {
                for (int i = 0; i < object_max; i++) { mat.material_num[i] = 0; }
            }
            // Compacts the indices of true entries in recipe into the front of recipe_table. For
            // recipe = {true, false, true}, recipe_table starts 0, 2 and recipe_num becomes 2;
            // drecipe_num gets the same count.
            recipe_num = 0;
            for (int i = 0; i < recipe.Length; i++)
            {
                if (recipe[i] == true)
                {
                    recipe_table[recipe_num] = i;
                    recipe_num++;
                }
            }
            drecipe_num = recipe_num;
            clear_time = 0;
            g_direct = 0;
            deth_count = 0;
            check_point = 0;
            Money = 0;
            blingim_id = 0;
            phantom_obj = -1;
            gimheart_get = false;
            tempheart_get = false;
            timer_set = false;
            counter_set = false;
            // Start_time takes the DxLib tick count at the moment play begins.
            Start_time = DX.GetNowCount();
            game_success = false;
            boss_counter = 0;
            life_hide = false;
            fall_wait = false;
            shop_open = false;

            matmagnet = false; ordinal_cursor = 0;
            return num;
        }

        /// <summary>
        /// Replays the current stage. It reloads through Action_value_reset but keeps run totals
        /// such as Money, deth_count, check_point and the recipe table. The player's hp is restored
        /// to pl_hp whether or not arcade play is on. Returns the new player slot.
        /// </summary>
        public async Task<int> Action_stage_reset()
        {
            // 変数の初期化
            Task<int> task_value = Task.Run(() => Action_value_reset());
            // 非同期処理が終わるまで画面の描画をしない状態にしておく

            loading = true;
            int num = await task_value;
            loading = false;

            obj.hp[current_player] = pl_hp;

            clear_time = 0;
            g_direct = 0;
            phantom_obj = -1;
            life_hide = false;
            fall_wait = false;
            shop_open = false;

            // Runs Picture_reset on every object slot once the reload has finished.
            for (int i = 0; i < object_max; i++)
            {
                Picture_reset(i);
            }
            return num;
        }

        /// <summary>
        /// This is async void, so callers such as Action_loop cannot await it. Everything before
        /// the await runs synchronously, so loading is already true when control returns, and later
        /// frames skip Action_loop until the worker finishes. start_pos decides whether the player
        /// goes back to the start point.
        /// </summary>
        public async void Action_stage_loader()
        {
            Task<int> task_value = Task.Run(() => Action_stage_loader(start_pos));
            // 非同期処理が終わるまで画面の描画をしない状態にしておく

            loading = true;
            await task_value;
            loading = false;

            // A stage reload cancels the replication or recipe-gain animation and gives control
            // back. It clears the stop flags and resets the stat, move count, invincibility and
            // gravity of object slot playchara_id.
            if (replicate_anima || gainrecipe_anima)
            {
                repanima_count = 0;
                replicate_anima = false;
                gainrecipe_anima = false;
                object_stop = false;
                control_stop = false;

                obj.stat[playchara_id] = 0;
                obj.move_count[playchara_id] = 0;
                obj.invinsible[playchara_id] = false;
                obj.gravity[playchara_id] = true;
            }

            // Clears spawn flags on every slot so objects of the reloaded stage can appear again.
            // st_splimit is not cleared here, so respawn limits set by gimmicks last until
            // Action_value_reset.
            for (int i = 0; i < object_max; i++)
            {
                st_spone[i] = false;
                st_check_sp[i] = false;
                st_resp_id[i] = 0;
                conduct_run[i] = false;
            }

            // Per-stage timers, direction, the phantom object and the timer and counter displays
            // reset after every reload. Money and the other run totals are kept.
            clear_time = 0;
            g_direct = 0;
            phantom_obj = -1;
            timer_set = false;
            counter_set = false;
        }

        /// <summary>
        /// Worker-thread body of Action_initialized and Action_stage_reset. It frees every object,
        /// effect and hit slot, loads the stage file, places the player and camera objects, fills
        /// the tile grids and resets per-stage flags. Returns current_player, the player's object
        /// slot.
        /// </summary>
        private int Action_value_reset()
        {
            // オブジェクトが出現済みになっているかどうかを全部falseにして出現できる状態にする。
            for (int i = 0; i < object_max; i++)
            {
                // Freeing every slot, including the old player and camera, lets Action_player_set
                // and Action_cammeraobj_set below claim fresh slots.
                Action_object_dispose(i);
                st_spone[i] = false;
                st_check_sp[i] = false;
                st_resp_id[i] = 0;
                st_splimit[i] = false;
                conduct_run[i] = false;
            }

            // エフェクトも同じく出現済みになっているかを確かめる
            for (int i = 0; i < 1024; i++)
            {
                // Effect and hit tables are walked over 1024 entries here, independent of
                // object_max.
                Action_effect_dispose(i);
                Action_hit_dispose(i);
            }

            if (new_map)
            {
                new_map = false;
            }

            // Mirrors the playchara_id == 1 branch in Action_initialized. For every other
            // character, material counts reset on each load, including stage resets.
            if (playchara_id != 1)
            {
                for (int i = 0; i < object_max; i++) { mat.material_num[i] = 0; }
            }

            // Picks the stage file variant. Arcade play loads the "ac" variant and keeps its
            // return value in extrastage. A pending clear_event loads the "clear" variant and is
            // consumed only when that variant exists; otherwise the plain file loads and
            // clear_event stays set for the next load. Action_stage_loader(bool) repeats this
            // choice.
            extrastage = false;
            if (arcade_play)
            {
                extrastage = st_data.Stage_load(area, stage_id, stage_room, "ac");
            }
            else if (clear_event)
            {
                if (st_data.stage_exist(area, stage_id, stage_room, "clear"))
                {
                    st_data.Stage_load(area, stage_id, stage_room, "clear");
                    clear_event = false;
                }
                else
                {
                    st_data.Stage_load(area, stage_id, stage_room);
                }
            }
            else
            {
                st_data.Stage_load(area, stage_id, stage_room);
            }
            // Start points are in 32-pixel tiles, and y is raised by 16. For example, start_x = 5
            // and start_y = 10 give (160, 304).
            start_x = st_data.start_x[point_num] * 32;
            start_y = st_data.start_y[point_num] * 32 - 16.0;

            // A save restart overrides the start point with savedefault or savepos, depending on
            // save_phantom, and consumes both flags. Any other load forgets the stored save
            // position and save object.
            if (save_restart)
            {
                if (!save_phantom) { start_x = savedefault_x; start_y = savedefault_y; }
                else { start_x = savepos_x; start_y = savepos_y; }          // セーブポイントからの再開
                save_restart = false;
                save_phantom = false;
            }
            else
            {
                save_running = false;
                save_object = -1;
                savepos_x = 0;
                savepos_y = 0;
                savepos_vx = 0;
                savepos_vy = 0;
            }

            // bg_id selects the background image that Action_draw tiles behind the map.
            bg_id = graf_data.background_load(st_data.stage_bg_name);

            //ステージデータファイルの画像を読み取って所定の位置に配置する
            #region マップチップの設定

            current_player = Action_player_set(playchara_id, start_x, start_y);
            // Action_player_set, just above, spawned the player at start_x/start_y. stage_width
            // and stage_height are in tiles; they bound the camera clamp in Action_cammera and the
            // rewrite in Action_struct_reset.
            obj.fase[current_player] = true;
            stage_width = st_data.stage_size_x; stage_height = st_data.stage_size_y;
            craft_cursor = 0;

            // Clears every named point before the object setup below.
            for (int i = 0; i < st_data.point_name.Length; i++)
            {
                st_data.point_name[i] = "";
                st_data.point_x[i] = 0;
                st_data.point_y[i] = 0;
            }

            // Zeroes the full 1024 by 1024 grids, indexed [x, y], so no tile from a larger
            // previous stage remains outside the new stage's size.
            for (int h = 0; h < 1024; h++)
            {
                for (int i = 0; i < 1024; i++)
                {
                    mask_layer[i, h] = 0;                   // マスク
                    cover_layer[i, h] = 0;                  // カバー
                    map_collision[i, h] = 0;                // 当たり判定
                    map_conduction[i, h] = 0;               // 伝導率
                }
            }

            anichip_count = 0;
            // Each of the 8 layers is routed by its name. Mask and Cover tiles go to their own
            // grids, and that layer's stage_chip stays zero. An unnamed (null) layer is zeroed.
            // Every other name goes into stage_chip and also rewrites map_collision from
            // stage_collide, so collision comes from stage_collide whenever at least one such
            // layer exists.
            for (int k = 0; k < 8; k++)
            {
                // C_write logs each layer name, and then one newline per grid row below.
                C_write("layer_name \"" + st_data.layer_name[k] + "\"\n");
                for (int h = 0; h < 1024; h++)
                {
                    for (int i = 0; i < 1024; i++)
                    {

                        switch (st_data.layer_name[k])
                        {
                            case "Mask":        // マスク部分、各プレイヤーが有するものを先頭に置く
                                mask_layer[i, h] = (short)st_data.stage_strcture[k, i, h];
                                stage_chip[k, i, h] = 0;
                                continue;
                            case "Cover":        // カバー部分、マスクと同じ効果だが要素を跳ね上げて表示する。
                                cover_layer[i, h] = (short)st_data.stage_strcture[k, i, h];
                                stage_chip[k, i, h] = 0;
                                continue;
                            case null:
                                stage_chip[k, i, h] = 0;
                                continue;
                            case "Wall":        // 通常の壁 アニメーションはしない
                            case "Background":
                            default:
                                stage_chip[k, i, h] = (short)st_data.stage_strcture[k, i, h];
                                map_collision[i, h] = (short)st_data.stage_collide[i, h];
                                continue;
                        }
                    }
                    C_write("\n");
                }
            }
            #endregion

            // 読み取ったステージにあるオブジェクト情報から初期設定を行う
            Action_object_initialset();

            //この瞬間ステージ開始時のオープニングアニメが発生しているならオープニング用の画面効果に切り替える
            if (opening_anime == 1 && area != "town")
            {
                // fade_type 7 plays the stage-opening screen effect once, because opening_anime
                // moves from 1 to 2. The town area always gets the ordinary fade_type 2.
                fade_type = 7;
                fade_count = 0;
                opening_anime = 2;
            }
            else { fade_type = 2; fade_count = 0; }
            Action_event_set();             // コメント文の参照

            boss_room = false;          // ボスのいる部屋かの判定
            boss_event = false;
            heart_jamming = false;
            boss_num = 0;

            //　カメラとズームの初期設定
            Action_cammera_valuereset();
            // The camera object is created after the player so it starts on the player's position.
            // Action_cammera then computes cam_x and cam_y for the first drawn frame.
            cammera_obj = Action_cammeraobj_set(current_player);
            Action_cammera();       // カメラ挙動設定

            Action_zoom_valuereset();

            // UIの初期設定
            UI_draw = true;

            // スローモーションの初期化
            slow_motion = false;
            slow_count = 0;
            slow_timer = 0;
            // With slow_fskip 2, Action_slow_motion lets only every second frame through while
            // slow motion runs.
            slow_fskip = 2;


            gate_wait = false;

            // ヒットストップの初期化
            hit_stop_cnt = 0;
            hit_stop_time = 0;

            fall_dmgend = false;
            kill_cnt = 0; break_cnt = 0;
            #region ギミックスイッチ切り替えの初期値
            swb_palse = false;
            swr_palse = false;
            swy_palse = false;
            swg_palse = false;
            gswitch_cnt = 0;
            gswitch_push = 0;
            gswitch_on = false;
            #endregion

            // 迫りくる死体上のXスタート地点更新
            dead_line_exist = st_data.stage_deadline[stage_id];
            // Whether a dead line exists, and its speed, are looked up by stage_id. It starts at x
            // = -60, left of the stage's first column.
            if (dead_line_exist)
            {
                dead_line_speed = st_data.stage_linespeed[stage_id];
                dead_line_x = -60;
            }

            wind_set = false;

            water_exist = false;
            water_line_y = 0;
            water_line_speed = 0;
            return current_player;
        }

        /// <summary>
        /// ステージのレイアウトデータのみを再配置する
        /// </summary>
        private void Action_struct_reset()
        {
            // Rewrites stage_chip and map_collision from the data already in st_data, without
            // reloading or clearing, and only inside stage_width by stage_height tiles. Mask,
            // Cover and Anima layers are skipped, so their grids keep their current contents. Here
            // stage_chip is indexed [layer, x, y], with j as x.
            for (int h = 0; h < 8; h++)
            {
                C_write("layer_name \"" + st_data.layer_name[h] + "\"\n");
                if (st_data.layer_name[h] == "Mask" || st_data.layer_name[h] == "Cover" || st_data.layer_name[h] == "Anima")
                {
                    continue;
                }
                for (int i = 0; i < stage_height; i++)
                {
                    for (int j = 0; j < stage_width; j++)
                    {
                        // レイヤーの名称によってストラクチャーも当たり判定も切り替える
                        switch (st_data.layer_name[h])
                        {
                           
                            default:
                                stage_chip[h, j, i] = (short)st_data.stage_strcture[h, j, i];
                                map_collision[j, i] = (short)st_data.stage_collide[j, i];
                                continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Worker-thread body of Action_stage_loader(). It reloads the stage file and tile grids
        /// but keeps the existing player object in current_player. No object slot is freed here
        /// except the old camera. Returns that player slot.
        /// </summary>
        private int Action_stage_loader(bool _start_pos)
        {
            extrastage = false;
            if (arcade_play)
            {
                extrastage = st_data.Stage_load(area, stage_id, stage_room, "ac");
            }
            else if (clear_event)
            {
                if (st_data.stage_exist(area, stage_id, stage_room, "clear"))
                {
                    st_data.Stage_load(area, stage_id, stage_room, "clear");
                    clear_event = false;
                }
                else
                {
                    st_data.Stage_load(area, stage_id, stage_room);
                }
            }
            else
            {
                st_data.Stage_load(area, stage_id, stage_room);
            }

            bg_id = graf_data.background_load(st_data.stage_bg_name);

            #region マップチップの設定

            int player_num = current_player;
            // The player is moved to start point point_num only when _start_pos is true, using the
            // same tile-to-pixel conversion as Action_value_reset, and its stat and move count are
            // reset.
            if (_start_pos)
            {
                start_x = st_data.start_x[point_num] * 32;
                start_y = st_data.start_y[point_num] * 32 - 16.0;
                obj.x[player_num] = start_x;
                obj.y[player_num] = start_y;
                obj.stat[player_num] = 0;
                obj.move_count[player_num] = 0;
            }

            stage_width = st_data.stage_size_x; stage_height = st_data.stage_size_y;


            for (int h = 0; h < 1024; h++)
            {
                for (int i = 0; i < 1024; i++)
                {
                    mask_layer[i, h] = 0;                   // マスク
                    cover_layer[i, h] = 0;                  // カバー
                    map_collision[i, h] = 0;                // 当たり判定
                    map_conduction[i, h] = 0;               // 伝導率
                }
            }

            anichip_count = 0;
            // Same layer routing as in Action_value_reset, with two differences: Mask and Cover
            // layers leave their stage_chip entries untouched instead of zeroing them, and nothing
            // is logged.
            for (int s = 0; s < 8; s++)
            {
                for (int h = 0; h < 1024; h++)
                {
                    for (int i = 0; i < 1024; i++)
                    {
                          // レイヤーの名称によってストラクチャーも当たり判定も切り替える
                        switch (st_data.layer_name[s])
                        {
                            case "Mask":        // マスク部分、各プレイヤーが有するものを先頭に置く
                                mask_layer[i, h] = (short)st_data.stage_strcture[s, i, h];

                                continue;
                            case "Cover":        // カバー部分、マスクと同じ効果だが要素を跳ね上げて表示する。
                                cover_layer[i, h] = (short)st_data.stage_strcture[s, i, h];

                                continue;
                            case null:
                                stage_chip[s, i, h] = 0;
                                continue;
                            default:
                                stage_chip[s, i, h] = (short)st_data.stage_strcture[s, i, h];
                                map_collision[i, h] = (short)st_data.stage_collide[i, h];
                                continue;
                        }
                    }
                }
            }
            #endregion

            // 読み取ったステージにあるオブジェクト情報から初期設定を行う
            Action_object_initialset();
            Action_event_set();             // コメント文の参照

            // カメラ挙動設定、数値リセット、アニメーションエフェクトの設定
            if (cammera_obj >= 0) { Action_object_dispose(cammera_obj); }
            // The previous camera object is freed just above, before Action_cammeraobj_set takes
            // the first free slot, because this path does not clear the object table. The new
            // camera starts on player_num.
            cammera_obj = Action_cammeraobj_set(player_num);
            Action_cammera();

            // ズームの初期設定
            Action_zoom_valuereset();

            // Clearing reset_stage and object_stop here, on the worker, ends the reload request
            // Action_loop acted on and lets objects update again once loading drops.
            reset_stage = false;
            object_stop = false;
            fall_dmgend = false;
            kill_cnt = 0; break_cnt = 0;
            return player_num;
        }

        /// <summary>
        /// One frame of the action game. While loading, it does nothing. Otherwise it animates and
        /// draws first, so during hit stop the picture still shows while game logic pauses. After
        /// that come the logic steps, stage transitions and the menu.
        /// </summary>
        public void Action_loop()
        {
            // マップチップとオブジェクト描画
            if (!loading)
            {
                #region オブジェクトアニメーションの管理
                // Animation covers slots 0 to 1023 and stops entirely during hit stop, freezing
                // every sprite on its current pattern. Element 4 takes the gimmick animation path.
                for (int i = 0; i < 1024; i++)
                {
                    if (hit_stop_time >= 1) { break; }
                    Action_animation_opt(i);

                    if (obj.element[i] == 4)
                    {
                        Action_gimmick_animation(i);
                    }
                    else
                    {
                        Action_chara_animation(i);
                    }
                }
                #endregion
                // スローモーションの管理
                if (slow_motion)
                {
                    // On frames that Action_slow_motion rejects, the loop returns before drawing
                    // or running any logic.
                    if (Action_slow_motion() == -1)
                    {
                        return;
                    }
                }

                // 適時、画面への描画を使う
                Action_draw();
                if (gate_wait)
                {
                    Action_gate_in();
                }
            }
            else { return; }


            // Hit stop pauses all logic after drawing for hit_stop_time + 1 frames. With
            // hit_stop_time 3, hit_stop_cnt climbs 0→1→2→3 over three frames, the fourth frame
            // resets both counters, and the fifth frame runs normally.
            if (hit_stop_time >= 1)
            {
                if (hit_stop_cnt >= hit_stop_time)
                {
                    hit_stop_cnt = 0;
                    hit_stop_time = 0;
                }
                else { hit_stop_cnt++; }
                return;
            }

            // Order matters here: events and the shop overlay come first, and objects move before
            // effects, stage gimmicks and hits are resolved. Falls and screen effects then see
            // this frame's positions.
            Event_general();
            Action_overlay_interfase();
            // オブジェクト基本演算
            Action_object_general();
            // エフェクト管理
            Action_effect_general();
            // ステージ上演出オブジェクト管理
            Action_stagim_general();
            // 当たり判定管理
            Action_hit_general();

            // 落下処理
            Action_fall();

            // 画面演出
            Action_screen_general();

            // ステージ間移動処理
            if (next_stage)
            {
                Action_mapmove();
            }

            // ステージ場をリセット
            if (reset_stage)
            {
                // Starts the asynchronous reload. It sets loading before returning, so from the
                // next frame on Action_loop idles until the worker clears reset_stage.
                Action_stage_loader();
            }

            // ステージ上をリセットするだけ
            if (map_restart) { Action_restart(); }

            // Runs the boss-defeat handling when the slot in boss_num has no hp left, but only
            // while boss_event is false.
            if (obj.hp[boss_num] <= 0 && !boss_event)
            {
                Action_boss_beatdown();
            }
            if (scene_change)   // シーン遷移の指示が発生していれば
            {
                Action_end();       // フェードイン演出を管理
            }

            // A finished fade of type 6 switches scene to 2, stops picture updates and clears
            // initialize.
            if (fade_type == 6 && fade_end)
            {
                scene = 2;      // リザルト画面に遷移する
                picture_stop = true;
                initialize = false;
            }

            // control_stop blocks only the menu, since opening the menu is the last step of the
            // frame.
            if (control_stop) { return; }
            Action_menu_open();



        }

        /// <summary>
        /// Runs the shop controls only while shop_open is set; Action_draw draws the shop under the
        /// same flag.
        /// </summary>
        private void Action_overlay_interfase()
        {
            if (shop_open)
            {
                Action_shop_control();
            }
        }



        #region オブジェクト基本演算
        /// <summary>
        /// オブジェクトに関する基本演算
        /// </summary>
        private void Action_object_general()
        {
            // object_stop freezes object movement, gimmick switches and Action_object_flamein
            // together.
            if (object_stop) { return; }

            // 当たり判定がされたマスを検出する処理が始まるまでに数を最初は0でカウントしてから始める
            colch_cnt = 0;
            // Each existing object except the camera object moves, resolves collisions and then
            // takes the per-object checks in this order. The camera object is positioned by
            // Action_cammera instead. colch_cnt, reset just above, counts the collision cells
            // shown by Action_draw's debug overlay.
            for (int i = 0; i < object_max; i++)
            {
                if (obj.exist[i] && i != cammera_obj)     // オブジェクトが出現していたら当たり判定と加速度演算に移る
                {
                    Action_object_colride(i);       // 当たり判定などが起きる前に、接触自体が起きているかを判定する
                    Action_player_move(i);          // パタンが切り替わるか、反転しているかに沿った動作

                    Action_object_collide(i);       // 壁・床申に接触するか、速度エラーが起きているかを判定する
                    Action_material_gain(i);     // マテリアルゲインの標準行動
                    Action_wall_killer(i);
                    // Every element except 1 takes this step.
                    if (obj.element[i] != 1)
                    {
                        Action_flameout_elaser(i);
                    }
                }
            }

            // 接触が検出されているかどうかの判定を最初はfalseにしてから演算に入る
            // また、判定されているかの記録をリセットして最初からやり直し
            for (int i = 0; i < object_max; i++)
            {
                // For each slot, only the diagonal entry hit_check[i, i] and collide_check are
                // cleared for the next frame.
                obj.hit_check[i, i] = false;
                obj.collide_check[i] = false;
            }

            // オブジェクトの処理が終わってから起動スイッチ判定を行なっていく必要がある
            for (int i = 0; i < object_max; i++)
            {
                // Gimmick switches run after every object has moved, so they see this frame's
                // positions. A gimmick whose gm_data.respone entry is 1 first marks its spawn
                // source in st_splimit.
                if (obj.element[i] == 4 && obj.function[i])
                {
                    if (gm_data.respone[obj.id[i]] == 1)
                    {
                        int s = obj.spone_id[i];
                        st_splimit[s] = true;
                    }
                    Action_gimmick_run(i, obj.func_num[i]);
                }
            }

            Action_object_flamein();
            if (matmagnet)
            {
                Action_se_player("autodoor.wav");
                matmagnet = false;
            }
        }

        /// <summary>
        /// 速度を足した位置で壁・床との当たり判定を取り、めり込んだぶんを戻す
        /// </summary>
        /// <param name="i">オブジェクトの番号</param>
        private void Action_object_colride(int i)
        {
            // 追尾式は親について行く
            if (obj.follow[i] && obj.parent[i] >= 0)
            {
                // A following object copies its parent instead of moving by velocity, with the x
                // offset mirrored by the parent's direction. With parent x = 100, direct = -1 and
                // follow_x = 20, the child sits at x = 80. It returns before any wall collision.
                int p = obj.parent[i];
                obj.x[i] = obj.x[p] + obj.follow_x[i] * obj.direct[p];
                obj.y[i] = obj.y[p] + obj.follow_y[i];
                obj.direct[i] = obj.direct[p] * obj.follow_dir[i];
                return;
            }

            // Collision is tested at the predicted position, including the wvx/wvy extra velocity.
            // Action_block_collide may adjust the same result array before it is applied. The
            // array holds position in 0-1, velocity in 2-3, landing in 5, wall side in 7, slope
            // code in 9 and angle in 10.
            double[] result = Action_collide(obj.x[i] + obj.vx[i] + obj.wvx[i], obj.y[i] + obj.vy[i] + obj.wvy[i], obj.vx[i], obj.vy[i],
                obj.stat[i], obj.col_x[i], obj.col_y[i], obj.element[i], obj.pratform_down[i], obj.wallrun[i], obj.ghost[i], obj.mode[i]);
            Action_block_collide(i, ref result);     // ブロックになっているギミック

            obj.x[i] = result[0];
            obj.y[i] = result[1];
            obj.vx[i] = result[2];
            obj.vy[i] = result[3];
            // 着地（初回着地はlandingで知らせる）
            bool land = result[5] == 1.0;
            // landing is raised only on the frame land changes from false to true; it is not
            // cleared here.
            if (land && !obj.land[i]) { obj.landing[i] = true; }
            obj.land[i] = land;
            // 壁（1:右 2:左）
            obj.wallflag[i] = (int)result[7];
            // 坂・壁ランプを走る
            if (result[9] == 1.0 || result[9] == 4.0) { obj.wallrun[i] = true; }
            // Slope codes 1 and 4 turn wall running on, code 3 turns it off, and any other code
            // keeps the previous state. The angle follows result[10] only while wall running.
            if (result[9] == 3.0) { obj.wallrun[i] = false; }
            if (obj.wallrun[i]) { obj.angle[i] = result[10]; }
        }

        /// <summary>
        /// オブジェクトの種類ごとに毎フレームの行動を起こす
        /// </summary>
        /// <param name="i">オブジェクトの番号</param>
        private void Action_player_move(int i)
        {
            // 無敵時間と操作停止時間を数える
            if (obj.inv_count[i] >= 1)
            {
                // The invincibility counter advances only once it has been started at 1 or more.
                // With inv_limit 60 it runs from 1 to 61 over 60 frames, then invinsible is
                // cleared and the counter resets to 0.
                obj.inv_count[i]++;
                if (obj.inv_count[i] > obj.inv_limit[i]) { obj.invinsible[i] = false; obj.inv_count[i] = 0; }
            }
            // A control_limit of 0 never releases the stop here. With control_limit 3, control
            // returns on the third counted frame.
            if (obj.control_stop[i] && obj.control_limit[i] >= 1)
            {
                obj.control_count[i]++;
                if (obj.control_count[i] >= obj.control_limit[i]) { obj.control_stop[i] = false; obj.control_count[i] = 0; }
            }

            // Dispatches by object kind. Within most kinds, stat 8 selects the damage reaction and
            // stat 9 the knockout, in place of normal movement.
            switch (obj.element[i])
            {
                case Obj_player:
                    if (obj.modechange[i])
                    {
                        if (obj.mode[i] == Mode_fly) { Action_flyset(i); }
                        else if (obj.mode[i] == Mode_swim) { Action_swimset(i); }
                        else { Action_walkset(i); }
                    }
                    Act_walkobserver(i);        // 着地と重力
                    // Vertical speed is zeroed after the walk observer runs, so a grounded player
                    // carries no downward speed into the next frame's collision test.
                    if (obj.land[i]) { obj.vy[i] = 0; }     // 地面にいるときは速度リセット
                    Action_landeffect(i);
                    // The !dramatic_fall guard makes the death sequence start only once. The first
                    // frame at stat 9 sets dramatic_fall, stops control, counts the death and
                    // calls Action_deth_event; later frames at stat 9 do nothing more here.
                    if (obj.stat[i] == 9)       // 体力が尽きたら止まり、落ちたときと同じく出直す
                    {
                        if (!dramatic_fall && !map_restart)
                        {
                            Action_se_player("fatal.wav");
                            Action_se_player("beat.wav");
                            obj.vx[i] = 0;
                            obj.invinsible[i] = true;
                            control_stop = true;
                            tempheart_get = false;
                            dramatic_fall = true;
                            fall_cnt = 0;
                            deth_count++;
                            Action_deth_event();
                        }
                    }
                    else if (obj.stat[i] == 8)       // ダメージでよろめく間は操作できない
                    {
                        Action_gimmick_damage(i);
                        Action_Frict(i);
                    }
                    else
                    {
                        // Normal movement is chosen by mode, with walking as the fallback for any
                        // other mode value.
                        switch (obj.mode[i])
                        {
                            case Mode_fly: Action_movefly(i); break;
                            case Mode_swim: Action_moveswim(i); break;
                            case Mode_rail: Action_moverail(i); break;
                            case Mode_rungame: Action_moverungame(i); break;
                            default: Action_movewalk(i); break;     // 歩き・ダッシュ・落下
                        }
                    }
                    break;
                case Obj_enemy:
                    Action_enemy_base(i);
                    if (obj.stat[i] == 8)
                    {
                        Action_enemy_damage(i);
                        Action_enemy_damage_react(i);
                    }
                    else if (obj.stat[i] == 9)
                    {
                        Action_enemy_knockout(i);
                    }
                    else
                    {
                        Action_enemy_status(i);
                        if (obj.program[i]) { Action_enemy_program(i); }
                        Action_enemy_act(i);
                        // Scripted movement runs only when move_type holds a non-empty name.
                        if (!string.IsNullOrEmpty(obj.move_type[i])) { Action_order_mover(i); }
                    }
                    break;
                // Gimmicks and materials share gravity and friction while landed. Only gimmicks
                // take the collision, damage and knockout steps; materials run their own mover.
                case Obj_gimmick:
                case Obj_material:
                    if (obj.element[i] == Obj_gimmick)
                    {
                        Action_gimmick_collide(i);
                        if (obj.stat[i] == 8) { Action_gimmick_damage(i); }
                        else if (obj.stat[i] == 9) { Action_gimmick_knockout(i); }
                    }
                    else
                    {
                        Action_material_mover(i);
                    }
                    Action_gravity_control(i);
                    if (obj.land[i]) { Action_Frict(i); }
                    break;
                case Obj_event:
                    Action_event_base(i);
                    if (obj.event_order[i]) { Action_event_order(i); }
                    break;
            }
        }

        /// <summary>
        /// Destroys or damages an object standing on a tile whose collision code is tied to an
        /// active switch pulse. The tile checked is the one under the object's centre: x = 100
        /// gives (100 + 16) / 32 = 3. Because the cast truncates toward zero, x values down to -47
        /// still map to column 0.
        /// </summary>
        private void Action_wall_killer(int num)
        {
            int chip_x = (int)(obj.x[num] + 16.0) / 32;
            int chip_y = (int)(obj.y[num] + 16.0) / 32;

            int coltype;

            // Off-grid positions count as code 0, which matches no pulse.
            if (chip_x < 0 || chip_x >= 1024 || chip_y < 0 || chip_y >= 1024) { coltype = 0; }
            else { coltype = map_collision[chip_x, chip_y]; }

            // Each pulse flag is paired with one collision code: swb_palse with 11, swr_palse with
            // 13, swy_palse with 28 and swg_palse with 32. The sound and spark play on every
            // match, even when no damage follows.
            if ((swb_palse && coltype == 11) || (swr_palse && coltype == 13) || (swy_palse && coltype == 28) || (swg_palse && coltype == 32))
            {
                Action_se_player("damage_2.wav");
                // A non-element-1 object that is not invincible is killed outright. Element 1
                // takes Action_damage_deal(num, 6, 1) and is stopped. An invincible object of any
                // other element is left alone.
                if (obj.element[num] != 1 && !obj.invinsible[num])
                {
                    Action_deth(num);
                }
                else  // 自キャラが当たったら
                {
                    if (obj.element[num] == 1)
                    {
                        Action_damage_deal(num, 6, 1);
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                    }
                }
                // follow is cleared so the spark stays where it appeared instead of tracking the
                // object.
                int es = Action_effect_appear(num, "spark_1.png", 0, obj.x[num], obj.y[num], 0, 0, 1);
                ef.follow[es] = false;
            }
        }


        #endregion

        #region カメラ制御関連
        /// <summary>
        /// カメラのためのオブジェクトを生成するやつ
        /// </summary>
        /// <param name="player_num">プレイヤーの番号</param>
        /// <returns>生成したオブジェクトの番号</returns>
        private int Action_cammeraobj_set(int player_num)
        {
            // Claims the first free slot. If none is free, num stays 0 and slot 0 is overwritten.
            int num = 0;
            for (int loop = 0; loop < object_max; loop++)
            {
                if (!obj.exist[loop])
                {
                    obj.exist[loop] = true; num = loop; break;
                }
            }
            obj.id[num] = 0;
            // Element 1 keeps the camera out of Action_draw's sorted object list.
            // Action_object_general skips it by slot number.
            obj.element[num] = 1;
            obj.g_id[num] = 0;
            obj.x[num] = obj.x[player_num];
            obj.y[num] = obj.y[player_num];
            obj.collide[num] = true;
            obj.col_x[num] = 0;
            obj.col_y[num] = 0;
            obj.direct[num] = 1;
            obj.gravity[num] = true;
            obj.ghost[num] = true;
            obj.invinsible[num] = true;
            obj.hp[num] = 1;

            return num;
        }

        /// <summary>
        /// カメラの設定起動
        /// </summary>
        private void Action_cammera()
        {
            // 427 and 300 are the screen point where the camera object is held.
            int cam_center_x = 427;       // 画面中央点X
            int cam_center_y = 300;       // 画面中央点Y

            // カメラ固定ではない状態で追尾させると、プレイヤーとともに移動を可能にする
            if (!cammera_fix)
            {
                // With cammera_fix set, the camera object stays where it was, and the player can
                // leave the view.
                obj.x[cammera_obj] = obj.x[current_player];
                obj.y[cammera_obj] = obj.y[current_player];
            }

            #region カメラの移動演出に関する制御
            if (cam_move)
            {
                Action_cammera_move();
            }
            #endregion


            #region 現在のマップに表示できる範囲であるかの判定
            // The clamp keeps the view inside the stage. When the camera x is at most 411,
            // cam_ajust_x cancels the difference and cam_x stays at -16, the left edge of tile 0.
            // Near the right edge, cam_x is held at stage_width * 32 - 870; for stage_width 100 it
            // stops at 2330. Vertically, the limits are -16 and stage_height * 32 - window_y - 16.
            if (obj.x[cammera_obj] <= cam_center_x - 16) { cam_ajust_x = (cam_center_x - 16) - (int)obj.x[cammera_obj]; }
            else if (obj.x[cammera_obj] >= (stage_width * 32) - (cam_center_x) - 16) { cam_ajust_x = -(cam_center_x) - 16 - (int)obj.x[cammera_obj] + stage_width * 32; }
            else { cam_ajust_x = 0; }

            if (obj.y[cammera_obj] <= cam_center_y - 16) { cam_ajust_y = (cam_center_y - 16) - (int)obj.y[cammera_obj]; }
            else if (obj.y[cammera_obj] >= (stage_height * 32) - (window_y - cam_center_y) - 16) { cam_ajust_y = -(window_y - cam_center_y) - 16 - (int)obj.y[cammera_obj] + stage_height * 32; }
            else { cam_ajust_y = 0; }
            #endregion

            // The cam_coe offsets from shakes and camera moves are added after the clamp, so they
            // can push the view past the stage edge.
            cam_x = (int)obj.x[cammera_obj] + (int)cam_coe_x + (int)cam_ajust_x - cam_center_x;
            cam_y = (int)obj.y[cammera_obj] + (int)cam_coe_y + (int)cam_ajust_y - cam_center_y;
        }

        /// <summary>
        /// カメラの演出(ブレ)
        /// </summary>
        private void Action_cammera_effect()
        {
            // For a shake, the sign is -1 when cameffe_cnt % 4 is 0 or 1 and +1 when it is 2 or 3,
            // and the size shrinks linearly to 0. With cam_shake_max 8 and cameff_time 8, frames
            // 0, 2 and 4 give -8, +6 and -4. When the count reaches cameff_time, both offsets are
            // zeroed and the type becomes "stop".
            int ext = 0;

            switch (cam_type)
            {
                case "shake_x":
                    ext = 1;
                    if (cameffe_cnt % 4 <= 1) { ext = -1; }
                    cam_coe_x = (double)(cam_shake_max * ext * (cameff_time - cameffe_cnt)) / cameff_time;

                    if (cameffe_cnt >= cameff_time)
                    {
                        cam_type = "stop";
                        cam_coe_x = 0;
                        cam_coe_y = 0;
                    }
                    break;
                case "shake_y":
                    ext = 1;
                    if (cameffe_cnt % 4 <= 1) { ext = -1; }
                    cam_coe_y = (double)(cam_shake_max * ext * (cameff_time - cameffe_cnt)) / cameff_time;

                    if (cameffe_cnt >= cameff_time)
                    {
                        cam_type = "stop";
                        cam_coe_x = 0;
                        cam_coe_y = 0;
                    }
                    break;
                case "stop":
                    cameffe_cnt = 0;
                    break;
            }
            // The counter advances on every call, so in "stop" it is reset to 0 and ends each call
            // at 1.
            cameffe_cnt++;
        }

        /// <summary>
        /// ↑を押してる間、下の様子を覗く機能
        /// </summary>
        private void Action_under_see()
        {
            // Samples tiles 2 and 3 columns ahead of the player's tile in the facing direction,
            // and 1 to 3 rows below it. Each code is converted with Action_collide_converter, and
            // codes 0, 2 and 7 pass. A blocking or off-grid cell sets under_cam false and leaves
            // that column. under_cam becomes true when the scan reaches column offset 3, row
            // offset 3 with that column passable.
            int x = (int)obj.x[current_player];
            int y = (int)obj.y[current_player];

            int chipx_num = (x + 16) / 32;
            int chipy_num = (y + 16) / 32;

            int amount_x = 2;
            int amount_y = 3;
            int ground = 0;

            for (int i = 0 + 2; i < amount_x + 2; i++)
            {
                for (int j = 0 + 1; j < amount_y + 1; j++)
                {
                    chipx_num = ((x + 16) / 32) + (i * obj.direct[current_player]);
                    chipy_num = ((y + 16) / 32) + j;

                    if (chipx_num >= 0 && chipx_num < 1024 && chipy_num >= 0 && chipy_num < 1024)
                    {
                        ground = map_collision[chipx_num, chipy_num];
                        ground = Action_collide_converter(ground);
                        if (ground != 0 && ground != 2 && ground != 7)
                        {
                            under_cam = false;
                            break;
                        }

                    }
                    else { under_cam = false; break; }

                    // ッここまできて当たり判定がなければカメラで見ていいよ
                    if (i == ((amount_x + 1)) && j == amount_y) { under_cam = true; }
                }
            }
        }

        /// <summary>
        /// カメラの移動演出に関する制御
        /// </summary>
        private void Action_cammera_move()
        {
            // Adds cam_vx/cam_vy to the offset on each call. When the count equals cam_movetime
            // (the 11th call for cam_movetime 10), the offset is set to the end-minus-start
            // distance and cam_move is cleared, so Action_cammera stops calling this.
            if (cam_movecount == cam_movetime)
            {
                cam_movecount = 0;
                cam_movetime = 0;
                cam_coe_x = cam_enx - cam_stx;
                cam_coe_y = cam_eny - cam_sty;
                cam_move = false;
            }

            cam_coe_x += cam_vx;
            cam_coe_y += cam_vy;
            cam_movecount++;
        }

        /// <summary>
        /// カメラの数値を初期化する
        /// </summary>
        private void Action_cammera_valuereset()
        {
            // Called from Action_value_reset before the camera object is made. cam_type "stop"
            // leaves Action_cammera_effect idle.
            cam_move = false;
            cammera_fix = false;
            cam_x = 0; cam_y = 0;
            cam_coe_x = 0; cam_coe_y = 0;
            cam_ajust_x = 0; cam_ajust_y = 0;
            cam_stx = 0; cam_sty = 0; cam_enx = 0; cam_eny = 0;
            cam_movetime = 0; cam_movecount = 0; cam_vx = 0; cam_vy = 0;
            under_cam = false; under_cnt = 0;
            cam_type = "stop"; cameffe_cnt = 0;
            cameff_time = 0; cam_shake_max = 0;
        }
        #endregion

        #region ズーム
        /// <summary>
        /// スクリーンズームの管理
        /// </summary>
        private void Action_zoom()
        {
            // Zoom types are strings. The "" set by Action_zoom_valuereset matches no case, so
            // nothing changes until Action_screenzoom sets a type.
            switch (zoom_type)
            {
                case "straight":

                    if (zoom_count == zoom_time)
                    {
                        zoom_type = "stop";
                        zoom_x = zoom_enx;
                        zoom_y = zoom_eny;
                        zoom_extend = zoom_exmax;
                    }
                    else
                    {
                        // "straight" interpolates linearly from scale 1 and offset 0. With
                        // zoom_exmax 2, zoom_time 10 and zoom_count 5, zoom_extend is 1.5 and
                        // zoom_x is half of zoom_enx. When zoom_count equals zoom_time, the end
                        // values are set exactly and the type becomes "stop". A zoom_time of 0
                        // reaches that branch at once, without dividing.
                        zoom_extend = (((zoom_exmax - 1) * zoom_count) / zoom_time) + 1;
                        zoom_x = (int)((zoom_enx * zoom_count) / zoom_time);
                        zoom_y = (int)((zoom_eny * zoom_count) / zoom_time);
                    }
                    zoom_count++;
                    break;
                case "strout":

                    if (zoom_count == zoom_time)
                    {
                        zoom_type = "stop";
                        zoom_x = zoom_enx;
                        zoom_y = zoom_eny;
                        zoom_count = 0;
                        zoom_exmax = 0;
                        screen_zoom = false;
                    }
                    else
                    {
                        // "strout" runs the same interpolation backwards, from zoom_exmax down
                        // toward 1. At the end it clears screen_zoom, so Action_draw stops calling
                        // Action_zoom_draw.
                        zoom_extend = (((zoom_exmax - 1) * (zoom_time - zoom_count)) / zoom_time) + 1;
                        zoom_x = (int)((zoom_enx * (zoom_time - zoom_count)) / zoom_time);
                        zoom_y = (int)((zoom_eny * (zoom_time - zoom_count)) / zoom_time);
                    }
                    zoom_count++;
                    break;
                case "boss_zoom":

                    // In a boss room the zoom is fixed at scale 2 with x offset -427; outside one,
                    // the values are left as they are.
                    if (boss_room)
                    {
                        int stage_dis = 128;

                        double left_dis = Math.Abs(obj.x[current_player] - obj.x[boss_num]);
                        double right_dis = Math.Abs(obj.x[current_player] - obj.x[boss_num]);

                        zoom_extend = 2.0;
                        zoom_x = -427;
                        zoom_y = 0;
                    }

                    break;
                // "stop" only holds zoom_count at 0.
                case "stop":
                    zoom_count = 0;
                    break;
            }
            return;
        }

        /// <summary>
        /// ズームされた画面を元に戻すのに使う
        /// </summary>
        private void Action_zoom_valuereset()
        {
            // A scale of 1 with zero offsets is the unzoomed view.
            screen_zoom = false;
            zoom_x = 0; zoom_y = 0; zoom_enx = 0; zoom_eny = 0; zoom_extend = 1;
            zoom_exmax = 1; zoom_type = ""; zoom_count = 0;
        }

        /// <summary>
        /// 拡大率の設定等の管理
        /// </summary>
        /// <param name="_type">拡大縮小のタイプ</param>
        /// <param name="_stx">画面相対X座標</param>
        /// <param name="_sty">画面相対Y座標</param>
        /// <param name="_enx">画面相対X座標</param>
        /// <param name="_eny">画面相対Y座標</param>
        /// <param name="_extend">拡大率の倍率</param>
        /// <param name="_time">ズームの経過時間</param>
        private void Action_screenzoom(string _type, int _stx, int _sty, int _enx, int _eny, double _extend, int _time)
        {
            // Starts a zoom from count 0. The interpolation in Action_zoom uses zoom_enx/zoom_eny,
            // zoom_exmax and zoom_time.
            screen_zoom = true; zoom_type = _type;
            zoom_enx = _enx; zoom_eny = _eny; zoom_stx = _stx; zoom_sty = _sty;
            zoom_exmax = _extend; zoom_time = _time;
            zoom_count = 0;
        }

        /// <summary>
        /// プレイヤーが画面の中心に来るようにスクリーンズームする
        /// </summary>
        private void Action_playercentering_zoom()
        {
            // プレイヤーの画面上の位置を仮調査
            int dis_x = (int)obj.x[current_player] - cam_x;
            // This is the player's screen position under the current camera. The target offset
            // moves it toward (427, 240), clamped to ±427 and ±240. A player at screen (300, 200)
            // gives zoom_enx 127 and zoom_eny 40.
            int dis_y = (int)obj.y[current_player] - cam_y;

            zoom_enx = 427 - dis_x; zoom_eny = 240 - dis_y;
            zoom_enx = Math.Min(zoom_enx, 427);
            zoom_eny = Math.Min(zoom_eny, 240);
            zoom_enx = Math.Max(zoom_enx, -427);
            zoom_eny = Math.Max(zoom_eny, -240);
            zoom_x = 0;
            zoom_y = 0;
        }
        #endregion

        #region スローモーション

        /// <summary>
        /// スローモーションの管理
        /// </summary>
        private int Action_slow_motion()
        {
            // Returns 0 for frames that run and -1 for frames to skip. With slow_timer 4 and
            // slow_fskip 2, counts 0 and 2 run, counts 1 and 3 skip, and count 4 ends slow motion
            // and also skips that frame.
            int result = -1;
            if (slow_count >= slow_timer)
            {
                slow_motion = false;
                slow_count = 0;
            }
            else if (slow_count % slow_fskip == 0)
            {
                result = 0;
            }
            slow_count++;
            return result;
        }
        #endregion

        /// <summary>
        /// 描画関係
        /// </summary>
        private void Action_draw()
        {
            // Each drawn frame starts by clearing the whole window to black.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);

            //カメラを考慮した背景描画
            int by = 0;
            // Background parallax divides camera movement by 8, or by 1 when the stage's first
            // chip id is 5. bg_howmuch is cam_x divided by (window_x * divisor), rounded. Three
            // copies of the background are drawn side by side around it, so the image repeats
            // horizontally.
            int stage_chip_pixel = 8;
            if (st_data.stage_chip_id[0] == 5)            //　チップベースサイズが1*1なら背景は1*1として表示する
            {
                stage_chip_pixel = 1;
            }
            double leng = cam_x / (double)(window_x * stage_chip_pixel);
            leng = leng + 0.5;
            int bg_howmuch = (int)leng;
            for (int counter = -1; counter < 1 + 1; counter++)
            {
                int bx = graf_data.bg_weigh[bg_id] * (counter + bg_howmuch) + graf_data.bg_weigh[bg_id] / 2 - cam_x / stage_chip_pixel - 16;
                by = graf_data.bg_hight[bg_id] / 2 - cam_y / stage_chip_pixel + st_data.stage_bg_y[0] - 16;
                DX.DrawRotaGraph(bx, by, 1, 0, graf_data.background[bg_id], 1);
            }

            if (bg_change)
            {
                // During a background change, the old background is drawn over the new one with
                // alpha falling from 255 to 0 over bchange_lim frames. bg_change ends once
                // bchange_cnt reaches the limit.
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255 * (bchange_lim - bchange_cnt) / bchange_lim);
                for (int counter = -1; counter < 1 + 1; counter++)
                {
                    int bx = graf_data.bg_weigh[fadebg_id] * (counter + bg_howmuch) + graf_data.bg_weigh[fadebg_id] / 2 - cam_x / stage_chip_pixel - 16;
                    by = graf_data.bg_hight[fadebg_id] / 2 - cam_y / stage_chip_pixel + fadebg_y - 16;
                    DX.DrawRotaGraph(bx, by, 1, 0, graf_data.background[fadebg_id], 1);
                }
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
                if (bchange_cnt >= bchange_lim) { bg_change = false; }
                bchange_cnt += 1;
            }

            Action_stAnima_draw();

            // マップチップ描画を先に行う。
            Action_stage_draw();

            // Builds the draw order by selection. Each pass looks at slots 255 down to 0 that
            // exist, are not element 1 and are not yet chosen, and picks the one with the largest
            // y above -120. Objects with larger y therefore draw first, and those with smaller y
            // end up on top. Ties keep the higher slot number. With slot 3 at y = 100 and slot 7
            // at y = 50, the list is 3, 7, then slot 0, then -1.
            double[] ObjBasis_y = new double[object_max];       // プレイヤーなどの拠点を表すオブジェクト配列
            int[] objstack_index = new int[object_max];         // 高い位置順で判定したインデックスを記録しておく(要素数はobject_maxまで最大でありうる。)
            bool[] object_flag = new bool[object_max];          // 当該オブジェクトが描画済みであるかを記録しておく
            int jdg_chipnum = 0;

            for (int j = 0; j < object_max; j++)
            {
                ObjBasis_y[jdg_chipnum] = -120;
                objstack_index[jdg_chipnum] = -1;
                for (int i = 255; i >= 0; i--)
                {
                    if (obj.exist[i] && !object_flag[i] && obj.element[i] != 1 && ObjBasis_y[jdg_chipnum] < obj.y[i])
                    {
                        ObjBasis_y[jdg_chipnum] = obj.y[i];
                        objstack_index[jdg_chipnum] = i;
                    }
                }

                // When no candidate is left, slot 0 is appended so it draws after all sorted
                // objects, and -1 marks the end of the list for the drawing loop.
                if (objstack_index[jdg_chipnum] == -1)
                {
                    objstack_index[jdg_chipnum] = 0;
                    objstack_index[jdg_chipnum + 1] = -1;
                    jdg_chipnum += 2;
                    break;
                }
                else
                {
                    object_flag[objstack_index[jdg_chipnum]] = true;
                    jdg_chipnum += 1;
                }
            }
            // 前面表示されないエフェクトのみ

            for(int i = 0; i < 1024; i++)
            {
                // Effects not flagged front draw beneath the objects; front effects are drawn
                // later, above the masks.
                if (!ef.front[i])
                {
                    Action_effect_draw(i);
                }
            }

            // ギミック描画を行なっていく
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            for (int j = 0; j < object_max; j++)
            {
                if (objstack_index[j] == -1) { break; }
                Action_object_draw(objstack_index[j]);
            }

            #region マスク等を描画する(ここで起こす)

            // Masks, and the crafting menu when open, draw over objects and under front effects.
            Action_mask_draw();

            if (craft_menu[0])
            {
                Action_CraftingMenu_draw(craft_obj[0]);
            }

            #endregion
            for (int i = 0; i < 1024; i++)
            {
                if(ef.front[i])
                {
                    Action_effect_draw(i);
                }
            }

            // Element 5 objects fade their illustration with illust_cnt. It rises to 30 while
            // illust_show is set and falls toward 0 when it is cleared. Drawing stops once the
            // count is back to 0 with illust_show off.
            for (int i = 0; i < object_max; i++)
            {
                if (obj.element[i] == 5)
                {
                    if (!obj.illust_show[i])
                    {
                        if (obj.illust_cnt[i] <= 0) { continue; }
                        else { obj.illust_cnt[i]--; }
                    }
                    else
                    {
                        if (obj.illust_cnt[i] < 30) { obj.illust_cnt[i]++; }
                    }

                    Action_illust_draw(i);
                }
            }

            // The dead line, replication animation and recipe animation are drawn after objects
            // and effects, so they sit in front of them.
            Action_deadline_draw();
            // 上の工程が終わってからブロック複製画面を描くことでエフェクトを手前に持ってくる
            if (replicate_anima) { Action_replica_draw(); }
            if (gainrecipe_anima) { Action_recipeadd_draw(); }

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            // 当たり判定を可視化する
            if (debug)
            {
                for (int i = 0; i < 1024; i++)
                {
                    Action_hit_draw(i);
                }

                // Debug overlay: this frame's colch_cnt collision cells are boxed at alpha 96,
                // coloured and lettered by coltype. A tile (x, y) is centred at x * 32 - cam_x and
                // y * 32 - cam_y.
                for (int i = 0; i < colch_cnt; i++)
                {
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 96);
                    uint pcolor = 0;
                    if (coltype[i] == 1) { pcolor = DX.GetColor(0, 255, 255); }           // 青色
                    if (coltype[i] == 2) { pcolor = DX.GetColor(255, 255, 0); }           // 黄色
                    if (coltype[i] == 3) { pcolor = DX.GetColor(255, 0, 255); }           // 赤色

                    int col_wx = colch_x[i] * 32 - cam_x;
                    int col_wy = colch_y[i] * 32 - cam_y;

                    DX.DrawBox(col_wx - 16, col_wy - 16, col_wx + 16, col_wy + 16, pcolor, 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
                    string pstr = "";
                    if (coltype[i] == 1) { pstr = "f"; }
                    if (coltype[i] == 2) { pstr = "/"; }
                    if (coltype[i] == 3) { pstr = "w"; }
                    string cstr = Convert.ToString(i) + pstr;
                    Draw_string(cstr, col_wx - 16, col_wy - 16, cstr.Length);
                }
            }

            // Zoom drawing comes after the world and debug layers and before the UI.
            if (screen_zoom)
            {
                Action_zoom_draw();
            }

            if (UI_draw) // UI表示可能なら
            {
                Action_interfase_draw();
                // The extra UI depends on the current player's id. Ids 0 and 1 show the
                // replication gimmick UI, and id 90 shows materials and the craft table at
                // craft_cursor.
                if (obj.id[current_player] == 0 || obj.id[current_player] == 1)
                {
                    Action_repgimmick_draw();
                }

                #region コルク専用UI表示
                if (obj.id[current_player] == 90)
                {
                    Action_material_draw();
                    Action_craft_table(craft_cursor);
                }
                #endregion
            }

            if (timer_set)
            {
                Action_timer_draw();
            }
            if (counter_set)
            {
                Action_counter_draw();
            }

            // The result display and then the shop draw after the timers and counters; the object
            // debug info comes last.
            Action_result_draw();

            if (shop_open)
            {
                Stage_shop_draw();
            }

            if (debug)
            {
                Action_object_info();   // デバッグ用
            }
        }
    }
}
