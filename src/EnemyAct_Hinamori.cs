/*
 * Runs one boss encounter as a state machine keyed on obj.order_line[num], and uses
 * obj.wait_cnt[num] as the clock that every phase compares against and resets to zero when it
 * hands over. Phase 0 deals the fourteen minigame ids 1 to 14 into act_table in random order, and
 * phases 1 and 2 play the entrance. After that, phase 3 announces a round and jumps to phase 6
 * plus the dealt id. The minigame phases 7 to 20 decide game_success and return to phase 4, which
 * shows the result and advances table_cnt, and phase 5 previews the next game and loops back to 3.
 * When table_cnt reaches 10, phase 3 chooses id 15 instead, which leads to the closing attack in
 * phase 21. The phases talk only through shared state: game_success, timer_limit, boss_counter,
 * material_cnt, the picture slots and the player's entries in obj.
 */
using System;

namespace Gardener
{
    internal partial class Garden
    {
        /// <summary>
        /// num is the boss's own index into the obj arrays, and current_player indexes the player
        /// in the same arrays. This method never advances wait_cnt; it only tests and resets it.
        /// Every step written as an equality on wait_cnt therefore runs once per pass through a
        /// phase, and a range test runs on every call inside its range. All locals are recomputed
        /// on each call, so nothing carries over between frames except fields.
        /// </summary>
        private void Action_Hinamori(int num)
        {
            int i;
            double u, v, w;
            int l;
            // Frame lists for Picture_animation end with the "-1" entry. The longest list built
            // here has four frames plus that end marker, so eight slots leave room. Entries past
            // the marker can hold names from an earlier list, because each list only overwrites
            // its own first slots.
            string[] ani = new string[8];
            string buf1 = "";
            string buf2 = "";

            double[] buf;
            // Holds the number of distinct ids dealt in phase 0, and it also sets the length of
            // make_list. Phase 20 reassigns it to 4 for its own shuffle; make_list is already
            // allocated by then, so that reassignment does not affect it.
            int count = 14;
            int buf3 = 0;
            int buf4;
            int buf5;
            // Horizontal spacing of the life icons, so that Player_hp icons split the 854-pixel
            // width evenly. Icon i sits at (i + 1) * mar. For example, with Player_hp 3, mar is
            // 854 / 4 = 213, giving icons at x 213, 426 and 639.
            int mar = 854 / (Player_hp + 1);
            // gym_u drops the life row 128 pixels below the picture baseline, so the icons rest at
            // y 368 and wait off screen at -352. next_px and next_py place the three round-number
            // digits at x 662, 726 and 790, resting at y 80 and parked at y -640.
            int gym_u = 128;
            int next_px = 662;
            int next_py = -160;
            bool next_sw;
            int x, y;
            int gimmick_id;
            // Flags which ids from 1 to count have already been dealt; entry k - 1 belongs to id
            // k. The array is fresh on every call, and only phase 0 reads it.
            bool[] make_list = new bool[count];
            int j, k;

            switch (obj.order_line[num]) {
                case 0:
                    // First call of the encounter: hide the life display, clear motion state, and
                    // shuffle the minigame order before moving straight on to phase 1.
                    life_hide = true;
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                    obj.ghost[num] = true;

                    // Each pass draws a random id. If that id is already dealt, the pass walks
                    // from it in a random direction, wrapping 14 to 1 or 1 to 14, until it reaches
                    // a free id. Because only j of the 14 ids are taken on pass j, a free one
                    // always exists, and fewer than count steps reach it. For example, if id 5 is
                    // drawn again while 6 is free and the direction is +1, the pass stores 6.
                    for (j = 0; j < count; j++) {
                        k = rand.Next(count) + 1;
                        if (make_list[k - 1]) {
                            // Picks a step of +1 or -1, so a repeated draw does not always fall to
                            // its upper neighbour.
                            l = rand.Next(2);
                            if (l == 0) {
                                l = -1;
                            }
                            for (i = 0; i < count; i++) {
                                k += l;
                                if (k > count) {
                                    k = 1;
                                }
                                if (k < 1) {
                                    k = count;
                                }
                                if (!make_list[k - 1]) {
                                    make_list[k - 1] = true;
                                    break;
                                }
                            }
                        } else {
                            make_list[k - 1] = true;
                        }
                        // After this loop, act_table[num, 0..13] holds each id from 1 to 14
                        // exactly once. Phase 3 reads it by table_cnt and adds 6 to reach phases 7
                        // to 20.
                        obj.act_table[num, j] = (short)k;
                    }

                    obj.order_line[num] += 1;
                    break;
                case 1:
                    // At frame 112 this starts a 32-frame white flash with fade_type 9. That is
                    // eight frames before the stage reset at frame 120.
                    if (obj.wait_cnt[num] == 112) {
                        flash_time = 32;
                        flash_r = 255;
                        flash_g = 255;
                        flash_b = 255;
                        fade_type = 9;
                    }
                    // At frame 120 the boss takes pose 46, the laugh plays, stage 2 is loaded
                    // through Action_reset_stage with false as its last argument, and picture slot
                    // 2 is cleared.
                    if (obj.wait_cnt[num] == 120) {
                        obj.stat[num] = 46;
                        obj.fase_type[num] = 2;
                        obj.vy[num] = 0;
                        obj.move_count[num] = 0;
                        Action_se_player("laugh.wav");
                        Action_reset_stage(5, 2, 0, false);
                        Picture_reset(2);
                    }
                    // Once 60 frames have passed since the reset, the warp sound plays, the pose
                    // returns to 0 and the machine moves to phase 2 with a fresh clock.
                    if (obj.wait_cnt[num] >= 180) {
                        Action_se_player("warp.wav");
                        obj.stat[num] = 0;
                        obj.move_count[num] = 0;
                        obj.fase_type[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 2:
                    /// シビアなステージだと落下速度が足りないことがあるので、速度制限を少し緩める
                    obj.vy[num] -= 0.5;
                    if (obj.vy[num] < -12) {
                        obj.vy[num] = -12;
                    }

                    obj.gravity[num] = false;
                    // After 60 frames vy is zeroed, and phase 3 starts its first round
                    // announcement.
                    if (obj.wait_cnt[num] >= 60) {
                        obj.stat[num] = 0;
                        obj.vy[num] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 3:
                    // buf5 is the minigame for this round. Slots 0 to 9 come from the shuffled
                    // table, so ten of the fourteen ids are played. When table_cnt reaches 10,
                    // buf5 becomes 15, which sends the machine to phase 21 at frame 61.
                    if (obj.table_cnt[num] == 10) {
                        buf5 = 15;
                    } else {
                        buf5 = obj.act_table[num, obj.table_cnt[num]];
                    }

                    // On frame 1 player control stops, and the backdrop (slot 2) and face (slot 3)
                    // start a 60-frame slide from y -480 to 240 at x 427. The life row and round
                    // number slide in with them.
                    if (obj.wait_cnt[num] == 1) {
                        control_stop = true;
                        x = 427;
                        Picture_set(2, "Hinamori_bg.png", x, -480, 255, 1);
                        Picture_set(3, "Hinamori_normal.png", x, -480, 255, 1);
                        Picture_moveset(2, "accel", x, 240, 60);
                        Picture_moveset(3, "accel", x, 240, 60);

                        // Slots 4 onward hold one life icon per point of Player_hp. Icon i
                        // animates as full when the player's hp is at least i + 1; otherwise it
                        // shows the empty image. For example, with hp 2 of 3, icons 0 and 1
                        // animate and icon 2 is empty.
                        for (i = 0; i < Player_hp; i++) {
                            if (obj.hp[current_player] >= i + 1) {
                                ani[0] = "life_1.png";
                                ani[1] = "life_2.png";
                                ani[2] = "life_3.png";
                                ani[3] = "-1";
                                Picture_animation(i + 4, (i + 1) * mar, -480 + gym_u, 255, 1, 10, ani);
                            } else {
                                /// 悲しい
                                buf1 = "lifeempty.png";
                                Picture_set(i + 4, buf1, (i + 1) * mar, -480 + gym_u, 255, 1);
                            }
                            Picture_moveset(i + 4, "accel", (i + 1) * mar, 240 + gym_u, 60);
                        }

                        // Shows table_cnt + 1 as up to three digits in slots 10 to 12, and next_sw
                        // skips leading zeros. With table_cnt 4 the round is 5: the hundreds and
                        // tens are zero while next_sw is still true, so only slot 12 at x 790
                        // shows "5". With table_cnt 9 the round is 10: the tens digit 1 clears
                        // next_sw, so the units digit 0 is drawn too.
                        next_sw = true;
                        buf4 = 0;
                        for (i = 0; i < 3; i++) {
                            /// 2ケタ目を通知
                            if (i == 0) {
                                buf4 = ((obj.table_cnt[num] + 1) / 100) % 10;
                            }
                            /// 1ケタ目を通知
                            if (i == 1) {
                                buf4 = ((obj.table_cnt[num] + 1) / 10) % 10;
                            }
                            /// 0ケタ目を通知
                            if (i == 2) {
                                buf4 = (obj.table_cnt[num] + 1) % 10;
                            }

                            /// 各ケタを処理
                            if (buf4 != 0) {
                                next_sw = false;
                            } else {
                                if (next_sw) {
                                    continue;
                                }
                            }
                            buf1 = Convert.ToString(buf4) + ".png";
                            Picture_set(i + 10, buf1, next_px + i * 64, -480 + next_py, 255, 1);
                            Picture_moveset(i + 10, "accel", next_px + i * 64, 240 + next_py, 60);
                        }
                    }
                    // At frame 60, when the slide-in finishes, the other objects are cleared
                    // through Action_dispose_other, the minigame's stage is loaded, and the
                    // player's pose and motion are zeroed so the game starts from rest.
                    if (obj.wait_cnt[num] == 60) {
                        Action_dispose_other(num);
                        // Stage index is 2 + buf5. Ids 1 to 14 load stages 3 to 16, id 15 loads
                        // stage 17, and stage 2 is the one phases 1 and 4 use between games.
                        buf3 = 2 + buf5;
                        object_stop = true;
                        Action_reset_stage(5, buf3, 0, true);
                        obj.stat[current_player] = 0;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;
                        obj.move_count[current_player] = 0;
                    }

                    // The jump target is 6 + buf5, so ids 1 to 14 reach phases 7 to 20 and id 15
                    // reaches phase 21. No id maps to phase 6.
                    if (obj.wait_cnt[num] >= 61) {
                        control_stop = false;
                        buf3 = 6 + buf5;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = buf3;
                        // The minigames compare wait_cnt against timer_limit, and the final phase
                        // 21 gets no timer. The default limit is 400 frames. Ids 1, 3, 5 and 9
                        // (phases 7, 9, 11, 15) get 300 frames, and ids 6, 12 and 14 (phases 12,
                        // 18, 20) get 450.
                        if (buf5 != 15) {
                            timer_set = true;
                            timer_limit = 400;
                            timer_count = 0;
                            if (buf5 == 1) {
                                timer_limit = 300;
                            }
                            if (buf5 == 3) {
                                timer_limit = 300;
                            }
                            if (buf5 == 5) {
                                timer_limit = 300;
                            }
                            if (buf5 == 6) {
                                timer_limit = 450;
                            }
                            if (buf5 == 9) {
                                timer_limit = 300;
                            }
                            if (buf5 == 12) {
                                timer_limit = 450;
                            }
                            if (buf5 == 14) {
                                timer_limit = 450;
                            }
                        }
                        // The backdrop and face leave in 30 frames, while the life row and digits
                        // take 60.
                        Picture_moveset(2, "accel", 427, -480, 30);
                        Picture_moveset(3, "accel", 427, -480, 30);

                        for (i = 0; i < Player_hp; i++) {
                            Picture_moveset(i + 4, "accel", (i + 1) * mar, -480 + gym_u, 60);
                        }

                        for (i = 0; i < 3; i++) {
                            Picture_moveset(i + 10, "accel", next_px + i * 64, -480 + next_py, 60);
                        }
                    }
                    break;
                case 4:

                    /// ダクちぇる表情変更→コイン表示→だめだったらハート表示
                    buf3 = 0;
                    if (obj.wait_cnt[num] == 1) {
                        buf1 = "Hinamori_happy1.png";
                        // Frame 1 picks the happy or bad face and plays the gain sound only on
                        // success. The banner then slides back in the same way it does in phase 3.
                        if (game_success) {
                            Action_se_player("gain.wav");
                        } else {
                            buf1 = "Hinamori_bad1.png";
                            buf3 = 1;
                        }

                        Picture_set(2, "Hinamori_bg.png", 427, -480, 255, 1);
                        Picture_set(3, buf1, 427, -480, 255, 1);
                        Picture_moveset(2, "accel", 427, 240, 60);
                        Picture_moveset(3, "accel", 427, 240, 60);

                        // Uses the same layout as phase 3, but an icon counts as full when hp >= i
                        // + 1 - buf3. For example, with hp 1 after a loss, icons 0 and 1 animate
                        // as full and icon 2 is empty, so index 1 (equal to hp) is the point about
                        // to break.
                        for (i = 0; i < Player_hp; i++) {
                            if (obj.hp[current_player] >= i + 1 - buf3) {
                                ani[0] = "life_1.png";
                                ani[1] = "life_2.png";
                                ani[2] = "life_3.png";
                                ani[3] = "-1";
                                Picture_animation(i + 4, (i + 1) * mar, -480 + gym_u, 255, 1, 10, ani);
                            } else {
                                /// 悲しい
                                buf1 = "lifeempty.png";
                                Picture_set(i + 4, buf1, (i + 1) * mar, -480 + gym_u, 255, 1);
                            }
                            Picture_moveset(i + 4, "accel", (i + 1) * mar, 240 + gym_u, 60);
                        }

                        // table_cnt has not advanced yet, so this shows the same round number as
                        // the announcement that began the game.
                        next_sw = true;
                        buf4 = 0;
                        for (i = 0; i < 3; i++) {
                            /// 2ケタ目を通知
                            if (i == 0) {
                                buf4 = ((obj.table_cnt[num] + 1) / 100) % 10;
                            }
                            /// 1ケタ目を通知
                            if (i == 1) {
                                buf4 = ((obj.table_cnt[num] + 1) / 10) % 10;
                            }
                            /// 0ケタ目を通知
                            if (i == 2) {
                                buf4 = (obj.table_cnt[num] + 1) % 10;
                            }

                            /// 各ケタを処理
                            if (buf4 != 0) {
                                next_sw = false;
                            } else {
                                if (next_sw) {
                                    continue;
                                }
                            }
                            buf1 = Convert.ToString(buf4) + ".png";
                            Picture_set(i + 10, buf1, next_px + i * 64, -480 + next_py, 255, 1);
                            Picture_moveset(i + 10, "accel", next_px + i * 64, 240 + next_py, 60);
                        }

                        // The round counter advances here. Phase 5's preview and the next phase 3
                        // therefore both read the next act_table slot.
                        obj.table_cnt[num]++;
                        control_stop = true;
                    }
                    // Frame 61 follows the 60-frame slide. The face switches to its two-frame
                    // happy loop at speed 15 or its four-frame bad loop at speed 5, and the life
                    // row is redrawn in place at y 368.
                    if (obj.wait_cnt[num] == 61) {
                        if (game_success) {
                            ani[0] = "Hinamori_happy2.png";
                            ani[1] = "Hinamori_happy1.png";
                            ani[2] = "-1";
                            Picture_animation(3, 427, 240, 255, 1, 15, ani);
                        } else {
                            ani[0] = "Hinamori_bad1.png";
                            ani[1] = "Hinamori_bad2.png";
                            ani[2] = "Hinamori_bad3.png";
                            ani[3] = "Hinamori_bad4.png";
                            ani[4] = "-1";
                            Picture_animation(3, 427, 240, 255, 1, 5, ani);
                            buf3 = 1;
                        }

                        // On success every full icon plays the lifenico frames. On a loss the icon
                        // at index hp plays the smoke frames, which end on lifeempty, and the
                        // remaining full icons play the lifebad frames. Icons beyond that stay
                        // empty.
                        for (i = 0; i < Player_hp; i++) {
                            if (obj.hp[current_player] >= i + 1 - buf3) {
                                if (game_success) {
                                    ani[0] = "lifenico_1.png";
                                    ani[1] = "lifenico_2.png";
                                    ani[2] = "lifenico_3.png";
                                    ani[3] = "-1";
                                } else {
                                    // The continue skips the shared Picture_animation call below,
                                    // because this branch has already drawn its smoke animation
                                    // with its own list.
                                    if (i == obj.hp[current_player]) {
                                        /// むくの表情を黙らせて、最後のぶっこわし
                                        ani[0] = "lifesmoke_1.png";
                                        ani[1] = "lifesmoke_2.png";
                                        ani[2] = "lifesmoke_3.png";
                                        ani[3] = "lifeempty.png";
                                        ani[4] = "-1";
                                        Picture_animation(i + 4, (i + 1) * mar, 240 + gym_u, 255, 1, 10, ani);
                                        continue;
                                    } else {
                                        ani[0] = "lifebad_1.png";
                                        ani[1] = "lifebad_2.png";
                                        ani[2] = "lifebad_3.png";
                                        ani[3] = "-1";
                                    }
                                }
                                Picture_animation(i + 4, (i + 1) * mar, 240 + gym_u, 255, 1, 10, ani);
                            } else {
                                /// 悲しい
                                buf1 = "lifeempty.png";
                                Picture_set(i + 4, buf1, (i + 1) * mar, 240 + gym_u, 255, 1);
                            }
                        }

                        // Parks the player at (32, 32) with gravity off, and turns off the game's
                        // timer and counter while the result plays.
                        obj.x[current_player] = 32;
                        obj.y[current_player] = 32;
                        obj.gravity[current_player] = false;
                        timer_set = false;
                        counter_set = false;

                        // Clears every material tally up to object_max. This lets phases 9, 12, 14
                        // and 15 test for material_num of at least 1 without counting pickups from
                        // an earlier game.
                        for (i = 0; i < object_max; i++) {
                            mat.material_num[i] = 0;
                        }
                    }
                    // On a loss, frame 100 pins the broken icon to the empty image. Its slot is hp
                    // + 4 at x (hp + 1) * mar; for example, hp 1 gives slot 5 at 2 * mar.
                    if (obj.wait_cnt[num] == 100 && !game_success) {
                        buf3 = obj.hp[current_player];
                        Picture_set(buf3 + 4, "lifeempty.png", (buf3 + 1) * mar, 240 + gym_u, 255, 1);
                    }
                    // Frame 120 reloads stage 2, the between-games stage, and zeroes the player's
                    // motion again.
                    if (obj.wait_cnt[num] == 120) {
                        Action_reset_stage(5, 2, 0, true);
                        obj.stat[current_player] = 0;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;
                        obj.move_count[current_player] = 0;
                        object_stop = true;
                    }

                    // From frame 121 the machine moves to phase 5. The player gets gravity and
                    // control back and loses invincibility, other objects are disposed of, and the
                    // whole banner begins sliding off screen.
                    if (obj.wait_cnt[num] >= 121) {
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num]++;
                        obj.invinsible[current_player] = false;
                        obj.gravity[current_player] = true;
                        control_stop = false;
                        Action_dispose_other(num);

                        buf1 = "Hinamori_happy1.png";
                        if (!game_success) {
                            buf1 = "Hinamori_bad1.png";
                        }
                        Picture_set(3, buf1, 427, 240, 255, 1);
                        Picture_moveset(2, "accel", 427, -480, 30);
                        Picture_moveset(3, "accel", 427, -480, 30);

                        // Resets every life slot to a still image at the resting row and starts it
                        // sliding up, so none of them keeps the result animation.
                        for (i = 0; i < Player_hp; i++) {
                            buf1 = "life_1.png";
                            if (obj.hp[current_player] < i + 1) {
                                buf1 = "lifeempty.png";
                            }
                            Picture_set(i + 4, buf1, (i + 1) * mar, 240 + gym_u, 255, 1);

                            Picture_moveset(i + 4, "accel", (i + 1) * mar, -480 + gym_u, 60);
                        }
                        // Goes over the same slots again: full icons take the three-frame life
                        // animation, and each slot restarts its 60-frame slide up.
                        for (i = 0; i < Player_hp; i++) {
                            if (obj.hp[current_player] >= i + 1) {
                                ani[0] = "life_1.png";
                                ani[1] = "life_2.png";
                                ani[2] = "life_3.png";
                                ani[3] = "-1";
                                Picture_animation(i + 4, (i + 1) * mar, 240 + gym_u, 255, 1, 10, ani);
                            } else {
                                /// 悲しい
                                buf1 = "lifeempty.png";
                                Picture_set(i + 4, buf1, (i + 1) * mar, 240 + gym_u, 255, 1);
                            }
                            Picture_moveset(i + 4, "accel", (i + 1) * mar, -480 + gym_u, 60);
                        }

                        for (i = 0; i < 3; i++) {
                            Picture_moveset(i + 10, "accel", next_px + i * 64, -480 + next_py, 60);
                        }
                    }
                    break;

                case 5:

                    // At frame 59 a player with no hp left sets map_restart. The phase still goes
                    // on to its preview at frame 60.
                    if (obj.wait_cnt[num] == 59) {
                        if (obj.hp[current_player] <= 0) {
                            map_restart = true;
                        }
                    }

                    // The first 60 frames of this phase only wait.
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }
                    // Frame 60 slides in the preview of the next game: slot 0 shows "next_" plus
                    // the id at act_table[table_cnt], and slot 1 shows the frame around it. Both
                    // stop at y 80.
                    if (obj.wait_cnt[num] == 60) {
                        buf2 = Convert.ToString(obj.act_table[num, obj.table_cnt[num]]);
                        Picture_set(0, "next_" + buf2 + ".png", 427 + 32, -240, 255, 1);
                        Picture_set(1, "next_flame.png", 427, -240, 255, 1);
                        Picture_moveset(0, "accel", 427 + 32, 80, 60);
                        Picture_moveset(1, "accel", 427, 80, 60);

                        // Places the boss above the screen at x 720, y -64, facing -1, and plans a
                        // 20-frame drop to y 120. The boss becomes hittable again: ghost and
                        // invincibility are both cleared.
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                        obj.move_stx[num] = 720;
                        obj.direct[num] = -1;
                        obj.move_sty[num] = 0 - 64;
                        obj.move_eny[num] = 120;
                        obj.x[num] = obj.move_stx[num];
                        obj.y[num] = obj.move_sty[num];
                        // The accel helper's result is read only at indices 1 and 3, which are
                        // stored as the vertical start velocity and acceleration for Accel_mover
                        // below. x stays fixed because start and end x are the same.
                        buf = Accel_culcurater(obj.move_stx[num], obj.move_sty[num], obj.move_stx[num], obj.move_eny[num], 20);
                        obj.move_ivy[num] = buf[1];
                        obj.move_acy[num] = buf[3];

                        obj.ghost[num] = false;
                        obj.invinsible[num] = false;
                    }
                    // For frames 61 to 80, Accel_mover gets elapsed times 1 to 20 and returns y
                    // along the planned drop.
                    if (obj.wait_cnt[num] >= 61 && obj.wait_cnt[num] <= 60 + 20) {
                        obj.y[num] = Accel_mover(obj.move_sty[num], obj.move_ivy[num], obj.move_acy[num], obj.wait_cnt[num] - 60);
                    }
                    // Frame 81 snaps y to exactly 120 and zeroes vy, so any rounding left by the
                    // last step does not carry over.
                    if (obj.wait_cnt[num] == 60 + 21) {
                        obj.y[num] = obj.move_eny[num];
                        obj.vy[num] = 0;

                        buf5 = 9;
                        // Drops three gimmicks in a row at y 64: a random id from toybox_table on
                        // the left, the id that Action_hinamori_givegim returns for the upcoming
                        // game in the middle, and a random id from hinamori_table on the right.
                        for (i = 0; i < 3; i++) {
                            if (i == 0) {
                                buf5 = toybox_table[rand.Next(toybox_table.Length)];
                            }
                            if (i == 1) {
                                buf5 = Action_hinamori_givegim(obj.act_table[num, obj.table_cnt[num]]);
                            }
                            if (i == 2) {
                                buf5 = hinamori_table[rand.Next(hinamori_table.Length)];
                            }
                            // Spaces the three drops 128 pixels apart at x 299, 427 and 555. The
                            // middle one lands at the screen centre.
                            u = 299 + 128 * i;
                            v = 0 + 64;
                            gimmick_id = Action_gimmick_set(buf5, u, v, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                            obj.direct[gimmick_id] = -1;
                            obj.gravity[gimmick_id] = true;

                            // Each drop gets a bomb_1 effect at the same spot. Its follow flag is
                            // cleared, so the effect stays where it appeared rather than tracking
                            // the gimmick.
                            l = Action_effect_appear(gimmick_id, "bomb_1.png", 0, u, v, 0, 0, obj.direct[num]);
                            ef.follow[l] = false;
                        }

                        Action_se_player("launch2.wav");
                    }
                    // From frame 270 the boss accelerates with the same 0.5-per-frame ramp to -12
                    // used in phase 2, with gravity off and invincibility on.
                    if (obj.wait_cnt[num] >= 60 + 210) {
                        obj.vy[num] -= 0.5;
                        if (obj.vy[num] < -12) {
                            obj.vy[num] = -12;
                        }
                        obj.ghost[num] = false;
                        obj.gravity[num] = false;
                        obj.invinsible[num] = true;
                    }
                    // At frame 300 the preview slides back up to y -240, and the machine returns
                    // to phase 3 to announce the round that table_cnt now points at.
                    if (obj.wait_cnt[num] >= 60 + 240) {
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 3;
                        Picture_moveset(0, "accel", 427 + 32, 0 - 240, 60);
                        Picture_moveset(1, "accel", 427, 0 - 240, 60);
                    }
                    break;
                // Minigame id 1 (300 frames): spikes fall from random columns. The player wins by
                // reaching timer_limit, and loses if their stat becomes 8 first.
                case 7:
                    if (obj.wait_cnt[num] == 1) {
                        fall_wait = true;
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    // This loss path does not call Action_damage_deal, unlike the timeout losses
                    // in the collection and kill games.
                    if (obj.stat[current_player] == 8) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    // Every 16 frames from frame 64, one spike drops from column 0 to 26 (x 0 to
                    // 832), starting at y -32 with angle π/2. Its effect lasts 60 frames, and
                    // Action_hit_appear attaches a hit area with the same 60-frame life.
                    if (obj.wait_cnt[num] % 16 == 0) {
                        k = rand.Next(27);
                        l = Action_beffect_appear(num, "toge.png", 2, k * 32, -32, 0, 8, 1
                            , "bullet_erase.png", true, true);
                        ef.blender[l] = 1;
                        ef.blend_pal[l] = 255;
                        ef.animanual[l] = true;
                        ef.end_flame[l] = 60;
                        ef.angle[l] = Math.PI / 2;
                        i = Action_hit_appear(obj.element[num], l, 3, 0, 0, 8, 8, 60);
                        hit.el_vx[i] = 10 * obj.direct[num];
                        hit.el_vy[i] = 5;
                        Action_se_player("ice_cube.wav");
                    }
                    // Surviving to timer_limit is the success case. The player's motion and
                    // gravity are cut so they stay put through the result screen.
                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.gravity[current_player] = false;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    break;
                // Minigame id 2 (400 frames): gain 12 money. boss_counter records Money at the
                // start, so only the increase counts toward the goal.
                case 8:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = Money;
                        material_cnt = 12;
                        Action_counter_setup(6, 1, 0);
                        counter_type += 10;
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    // Success once Money reaches the starting amount plus material_cnt. For
                    // example, starting at 30, the goal is met at 42.
                    if (Money >= boss_counter + material_cnt) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    // A timeout is a loss and calls Action_damage_deal for the player with 1. The
                    // check comes after the success test, so reaching the goal on the deadline
                    // frame still counts as a win.
                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;

                // Minigame id 3 (300 frames): collect one material of type 8. No material is
                // placed by this phase, and the tally was cleared in phase 4.
                case 9:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = 1;
                        Action_counter_setup(6, 8, 0);
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    // Success when at least one type-8 material has been counted since phase 4
                    // cleared the tallies.
                    if (mat.material_num[8] >= 1) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;

                // Minigame id 4 (400 frames): success when kill_cnt reaches boss_counter, which is
                // 2.
                case 10:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = 2;
                        Action_counter_setup(2, 23, 0);
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    if (kill_cnt >= boss_counter) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;
                // Minigame id 5 (300 frames): survival with no hazards spawned by this phase. It
                // succeeds at timer_limit and fails if the player's stat becomes 8.
                case 11:
                    if (obj.wait_cnt[num] == 1) {
                        fall_wait = true;
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    if (obj.stat[current_player] == 8) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.gravity[current_player] = false;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    break;
                // Minigame id 6 (450 frames): places one type-8 material at x 416, y 0 on frame 1
                // and succeeds once it is collected.
                case 12:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = 1;
                        l = 8;
                        Action_counter_setup(6, l, 0);
                        Action_material_set(l, 320 + 32 * 3, 0, mt_data.col_x[l], mt_data.col_y[l]);
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }
                    if (mat.material_num[8] >= 1) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;

                // Minigame id 7 (400 frames): success when kill_cnt reaches boss_counter, which is
                // 6.
                case 13:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = 6;
                        Action_counter_setup(2, 38, 0);
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }
                    if (kill_cnt >= boss_counter) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;

                // Minigame id 8 (400 frames): places one type-9 material at x 416 and sets
                // fall_wait. It succeeds when the material is collected.
                case 14:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = 1;
                        fall_wait = true;
                        l = 9;
                        Action_counter_setup(6, l, 0);
                        Action_material_set(l, 320 + 32 * 3, 0, mt_data.col_x[l], mt_data.col_y[l]);
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    if (mat.material_num[9] >= 1) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    // A stat of 8 ends the game as a loss without a damage call. Because the
                    // collection test runs first, collecting the material on the same frame counts
                    // as a win.
                    if (obj.stat[current_player] == 8) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;

                // Minigame id 9 (300 frames): collect one type-8 material, with the same rules as
                // phase 9.
                case 15:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = 1;
                        Action_counter_setup(6, 8, 0);
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    if (mat.material_num[8] >= 1) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;
                // Minigame id 10 (400 frames): gain 80 money from materials rained in by this
                // phase. It also loses if the player's stat becomes 8.
                case 16:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = Money;
                        material_cnt = 80;
                        fall_wait = true;
                        Action_counter_setup(6, 1, 0);
                        counter_type += 10;
                    }
                    // Spawns run on every odd frame, including during the 60-frame lead-in. The
                    // type defaults to 1, and later tests override earlier ones. For example,
                    // frame 21 matches only the %20 test and gives type 2, frame 27 matches %24
                    // and gives 3, and frame 69 matches both %20 and %30, so it ends as 4.
                    if (obj.wait_cnt[num] % 2 == 1) {
                        l = 1;
                        if (obj.wait_cnt[num] % 20 == 1) {
                            l = 2;
                        }
                        if (obj.wait_cnt[num] % 24 == 3) {
                            l = 3;
                        }
                        if (obj.wait_cnt[num] % 30 == 9) {
                            l = 4;
                        }
                        // The drop x is 32 times a random column from 10 to 16, so x runs from 320
                        // to 512, and drops start at y 0.
                        u = 32 * (10 + rand.Next(7));
                        Action_material_set(l, u, 0, mt_data.col_x[l], mt_data.col_y[l]);
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }
                    if (Money >= boss_counter + material_cnt) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.gravity[current_player] = false;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    if (obj.stat[current_player] == 8) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;
                // Minigame id 11 (400 frames): gain 90 money. Like phase 8, it counts only the
                // increase over Money at frame 1.
                case 17:
                    if (obj.wait_cnt[num] == 1) {
                        boss_counter = Money;
                        material_cnt = 90;
                        Action_counter_setup(6, 1, 0);
                        counter_type += 10;
                    }
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    if (Money >= boss_counter + material_cnt) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        Action_damage_deal(current_player, 1, 0);
                    }
                    break;

                // Minigame id 12 (450 frames): survival against gimmick 52 pushed from the side.
                // Both outcomes clear wind_set on the way out.
                case 18:
                    if (obj.wait_cnt[num] == 1) {
                        obj.heavy[num] = true;
                        fall_wait = true;
                        Action_se_player("windy.wav");
                    }
                    // Frames 21, 81, 141 and so on spawn gimmick 52 at x 854, or at x 0 when
                    // wind_direct is 1, on a random row from 1 to 9 (y 32 to 288). Spawning starts
                    // before the 60-frame lead-in ends.
                    if (obj.wait_cnt[num] % 60 == 21) {
                        v = rand.Next(9) + 1;
                        u = 854;
                        if (wind_direct == 1) {
                            u = 0;
                        }

                        buf5 = 52;
                        gimmick_id = Action_gimmick_set(buf5, u, v * 32, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                        obj.vx[gimmick_id] = -4;
                        obj.direct[gimmick_id] = obj.direct[num];
                        obj.ghost[gimmick_id] = true;
                    }
                    // Every 120 frames, at 81, 201 and so on, an extra gimmick spawns on row 9 or
                    // 10 (y 288 or 320). Frame 81 therefore gets one from each schedule.
                    if (obj.wait_cnt[num] % 120 == 81) {
                        v = rand.Next(2) + 9;
                        u = 854;
                        if (wind_direct == 1) {
                            u = 0;
                        }

                        buf5 = 52;
                        gimmick_id = Action_gimmick_set(buf5, u, v * 32, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                        obj.vx[gimmick_id] = -4;
                        obj.direct[gimmick_id] = obj.direct[num];
                        obj.ghost[gimmick_id] = true;
                    }

                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }
                    if (obj.stat[current_player] == 8) {
                        game_success = false;
                        wind_set = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = true;
                        wind_set = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.gravity[current_player] = false;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    break;
                // Minigame id 13 (400 frames): dodge gimmick 44 sliding in from the right at 8
                // pixels per frame. It succeeds at timer_limit.
                case 19:
                    if (obj.wait_cnt[num] < 60) {
                        break;
                    }

                    // Frames 61, 121, 181 and so on send one on row 10 (y 320).
                    if (obj.wait_cnt[num] % 60 == 1) {
                        u = 854;
                        v = 10;

                        buf5 = 44;
                        gimmick_id = Action_gimmick_set(buf5, u, v * 32, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                        obj.vx[gimmick_id] = -8;
                        obj.direct[gimmick_id] = -1;
                        obj.ghost[gimmick_id] = true;
                        Action_se_player("metal.wav");
                    }
                    // Frames 91, 331 and so on send one on row 8 (y 256) between the regular ones.
                    if (obj.wait_cnt[num] % 240 == 91) {
                        u = 854;
                        v = 8;

                        buf5 = 44;
                        gimmick_id = Action_gimmick_set(buf5, u, v * 32, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                        obj.vx[gimmick_id] = -8;
                        obj.direct[gimmick_id] = -1;
                        obj.ghost[gimmick_id] = true;
                        Action_se_player("metal.wav");
                    }
                    // A burst of five on row 10 at frames 186, 191, 196, 201 and 206 follows the
                    // regular one at frame 181.
                    if (obj.wait_cnt[num] >= 185 && obj.wait_cnt[num] <= 210) {
                        if (obj.wait_cnt[num] % 5 == 1) {
                            u = 854;
                            v = 10;

                            buf5 = 44;
                            gimmick_id = Action_gimmick_set(buf5, u, v * 32, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                            obj.vx[gimmick_id] = -8;
                            obj.direct[gimmick_id] = -1;
                            obj.ghost[gimmick_id] = true;
                            Action_se_player("metal.wav");
                        }
                    }

                    if (obj.stat[current_player] == 8) {
                        game_success = false;
                        wind_set = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }

                    if (obj.wait_cnt[num] >= timer_limit) {
                        game_success = true;
                        wind_set = false;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                    }
                    break;
                // Minigame id 14 (450 frames): stacks of gimmick 49 are built on frame 1, and the
                // result is decided only when the time runs out.
                case 20:
                    if (obj.wait_cnt[num] == 1) {
                        // The target is a random number from 7 to 11, drawn once per game. Phase
                        // 20 compares break_cnt with it for an exact match.
                        boss_counter = 7 + rand.Next(5);
                        Action_counter_setup(4, 49, 0);

                        count = 4;
                        int[] num_list = new int[] { 3, 4, 5, 6 };
                        int buf7;
                        int[] arrangement = new int[4];
                        // Deals the group sizes 3, 4, 5 and 6 in random order. Each pass picks
                        // from the first count - i entries, zeroes the pick and compacts the rest
                        // to the front. For example, picking index 1 from {3,4,5,6} stores 4 and
                        // leaves {3,5,6,6}; the stale last 6 sits beyond the next pick range of 3.
                        for (i = 0; i < count; i++) {
                            buf7 = rand.Next(count - i);
                            arrangement[i] = num_list[buf7];

                            num_list[buf7] = 0;

                            buf4 = 0;
                            for (int read = 0; read < num_list.Length; read++) {
                                if (num_list[read] != 0) {
                                    num_list[buf4] = num_list[read];
                                    buf4++;
                                }
                            }
                        }
                        // Group i stacks into the three tile columns starting at arr_pos[i]:
                        // columns 0 to 2, 4 to 6, 20 to 22 and 24 to 26. Each column holds at most
                        // three blocks.
                        int[] arr_pos = new int[] { 0, 0 + 4, 20, 24 };
                        int[] arr_temp = new int[3];
                        for (i = 0; i < count; i++) {
                            for (j = 0; j < arrangement[i]; j++) {
                                x = rand.Next(3);
                                // Starts at a random column of the group and steps right with wrap
                                // until it finds one below three blocks. The largest group has 6
                                // blocks and three columns hold 9, so a free column always exists.
                                for (k = 0; k < 3; k++) {
                                    if (arr_temp[x] < 3) {
                                        break;
                                    }
                                    x++;
                                    if (x == 3) {
                                        x = 0;
                                    }
                                }
                                arr_temp[x]++;

                                // u is the tile column and v the row. The first block in a column
                                // lands on row 3, and later ones on rows 2 and 1. For example, the
                                // first block in column x 2 of group 1 goes to tile (6, 3), which
                                // is pixel (192, 96).
                                u = arr_pos[i] + x;
                                v = 4 - arr_temp[x];

                                buf5 = 49;
                                gimmick_id = Action_gimmick_set(buf5, u * 32, v * 32, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                                obj.gravity[gimmick_id] = true;
                            }

                            // The column counts are cleared so the next group stacks from row 3 in
                            // its own columns.
                            arr_temp[0] = 0;
                            arr_temp[1] = 0;
                            arr_temp[2] = 0;
                        }
                    }
                    // The result waits until wait_cnt has reached both 60 and timer_limit, so
                    // nothing is decided before time runs out.
                    if (obj.wait_cnt[num] < 60 || obj.wait_cnt[num] < timer_limit) {
                        break;
                    }

                    // Only an exact match wins: with a target of 9, break_cnt 9 succeeds, but 8 or
                    // 10 fall through to the loss below, which calls Action_damage_deal.
                    if (break_cnt == boss_counter) {
                        game_success = true;
                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 4;
                        break;
                    }

                    game_success = false;
                    obj.invinsible[current_player] = true;
                    obj.inv_count[current_player] = 0;
                    obj.inv_limit[current_player] = 0;
                    obj.move_count[num] = 0;
                    obj.wait_cnt[num] = 0;
                    obj.order_line[num] = 4;
                    Action_damage_deal(current_player, 1, 0);
                    break;

                // The closing phase, reached after ten rounds. On frame 1 the boss appears at
                // (427, 224) in pose 46 and the life display is shown again.
                case 21:
                    if (obj.wait_cnt[num] == 1) {
                        obj.x[num] = 427;
                        obj.y[num] = 224;

                        obj.stat[num] = 46;
                        obj.fase_type[num] = 2;
                        obj.vy[num] = 0;
                        obj.move_count[num] = 0;

                        life_hide = false;

                        Action_se_player("laugh.wav");
                    }

                    // For frames 60 to 180 the boss rises on the usual 0.5-per-frame ramp to -12,
                    // invincible and with gravity off.
                    if (obj.wait_cnt[num] >= 60 && obj.wait_cnt[num] <= 60 + 120) {
                        obj.fase_type[num] = 0;
                        obj.stat[num] = 0;

                        obj.vy[num] -= 0.5;
                        if (obj.vy[num] < -12) {
                            obj.vy[num] = -12;
                        }
                        obj.ghost[num] = false;
                        obj.gravity[num] = false;
                        obj.invinsible[num] = true;
                    }

                    // Frames 121 and 181 drop a wall of spikes across every column of stage_width
                    // except a three-column gap starting at a random column from 4 to 20. For
                    // example, y 10 leaves columns 10, 11 and 12 open. Each spike and its hit area
                    // last 120 frames.
                    if (obj.wait_cnt[num] >= 120 && obj.wait_cnt[num] <= 60 + 120 + 1) {
                        if (obj.wait_cnt[num] % 60 == 1) {
                            y = rand.Next(17) + 3 + 1;
                            for (i = 0; i < stage_width; i++) {
                                if (i != y && i != y + 1 && i != y + 2) {
                                    l = Action_beffect_appear(num, "toge.png", 2, i * 32, -32, 0, 6, 1
                                        , "bullet_erase.png", true, false);
                                    ef.blender[l] = 1;
                                    ef.blend_pal[l] = 255;
                                    ef.animanual[l] = true;
                                    ef.end_flame[l] = 120;
                                    ef.angle[l] = Math.PI / 2;
                                    j = Action_hit_appear(obj.element[num], l, 3, 0, 0, 8, 8, 120);
                                    hit.el_vx[j] = 10 * obj.direct[num];
                                    hit.el_vy[j] = 5;
                                }
                            }
                            Action_se_player("ice_cube.wav");
                        }
                    }
                    // Frame 240 launches gimmick 44 on stage_height / 2 - 1 rows spaced 64 pixels
                    // apart. Even rows come from the right moving left, and odd rows from x -32
                    // moving right, both at 8 pixels per frame.
                    if (obj.wait_cnt[num] == 60 + 120 + 60) {
                        for (i = 0; i < stage_height / 2 - 1; i++) {
                            u = 854;
                            if (i % 2 == 1) {
                                u = -32;
                            }
                            v = i;

                            buf5 = 44;
                            gimmick_id = Action_gimmick_set(buf5, u, v * 64, gm_data.col_x[buf5], gm_data.col_y[buf5]);
                            obj.direct[gimmick_id] = -1;
                            if (i % 2 == 1) {
                                obj.direct[gimmick_id] = 1;
                            }
                            obj.vx[gimmick_id] = 8 * obj.direct[gimmick_id];
                            obj.ghost[gimmick_id] = true;
                        }
                        Action_se_player("metal.wav");
                    }
                    // Frames 360 to 430 place a ring of spikes every second frame at radius 128
                    // around (427, 160). Step k sits at angle π·k/36, so the 36 spikes cover 0 to
                    // 350 degrees in 10-degree steps, and spike k is stored as child bullet k / 2.
                    // For example, k 18 puts child 9 at (427, 288).
                    if (obj.wait_cnt[num] >= 360 && obj.wait_cnt[num] <= 430) {
                        k = obj.wait_cnt[num] - 360;
                        double m = 128;
                        if (k % 2 == 0) {
                            w = Math.PI * k / 36;
                            u = Math.Cos(w) * m;
                            v = Math.Sin(w) * m;
                            l = Action_beffect_appear(num, "toge.png", 2, 427 + u, 160 + v, 0, 0, obj.direct[num]
                                , "bullet_erase.png", true, true);
                            ef.blender[l] = 1;
                            ef.blend_pal[l] = 255;
                            ef.animanual[l] = true;
                            ef.end_flame[l] = 240;
                            ef.angle[l] = w;
                            obj.child_bullet[num, k / 2] = l;

                            j = Action_hit_appear(obj.element[num], l, 3, 0, 0, 8, 8, 240);
                            hit.el_vx[j] = 10 * obj.direct[num];
                            hit.el_vy[j] = 5;
                            Action_se_player("draw.wav");
                        }
                    }
                    // Frame 450 drops the boss from y -64 to 160 over 20 frames at x 427, the
                    // ring's centre, and makes it hittable again.
                    k = 450;
                    if (obj.wait_cnt[num] == k) {
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                        obj.move_stx[num] = 427;
                        obj.direct[num] = -1;
                        obj.move_sty[num] = 0 - 64;
                        obj.move_eny[num] = 160;
                        obj.x[num] = obj.move_stx[num];
                        obj.y[num] = obj.move_sty[num];
                        buf = Accel_culcurater(obj.move_stx[num], obj.move_sty[num], obj.move_stx[num], obj.move_eny[num], 20);
                        obj.move_ivy[num] = buf[1];
                        obj.move_acy[num] = buf[3];

                        obj.ghost[num] = false;
                        obj.invinsible[num] = false;
                    }
                    if (obj.wait_cnt[num] >= k + 1 && obj.wait_cnt[num] <= k + 20) {
                        obj.y[num] = Accel_mover(obj.move_sty[num], obj.move_ivy[num], obj.move_acy[num], obj.wait_cnt[num] - k);
                    }
                    // Frame 471 snaps y to exactly 160 and zeroes vy, as phase 5 does after its
                    // drop.
                    if (obj.wait_cnt[num] == k + 21) {
                        obj.y[num] = obj.move_eny[num];
                        obj.vy[num] = 0;
                    }
                    // Frame 500 fires the stored ring, skipping entries that hold -1, and switches
                    // the boss to pose 47.
                    if (obj.wait_cnt[num] == 500) {
                        for (i = 0; i < 36; i++) {
                            l = obj.child_bullet[num, i];
                            if (l != -1) {
                                // Each spike's direction is its placement angle plus π, which
                                // points it back through the ring's centre at Max_speed. For
                                // example, child 9 sits at angle π/2 below the centre and gets
                                // 3π/2, so its velocity is 0 horizontally and -Max_speed
                                // vertically, straight toward y 160.
                                w = Math.PI * i / 18 + Math.PI;
                                ef.vx[l] = Math.Cos(w) * Max_speed;
                                ef.vy[l] = Math.Sin(w) * Max_speed;
                            }
                        }

                        obj.stat[num] = 47;
                        obj.move_count[num] = 0;
                        Action_se_player("draw.wav");
                    }
                    // Frame 515 applies 300 to the boss itself through Action_damage_deal with
                    // mode 2, and turns its gravity back on.
                    if (obj.wait_cnt[num] == 515) {
                        Action_damage_deal(num, 300, 2);
                        obj.gravity[num] = true;
                        obj.ghost[num] = false;
                    }
                    break;
            }
        }
    }
}
