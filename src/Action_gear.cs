/*
 * Runs one boss one call at a time as a state machine: obj.order_line[num] selects the phase, and
 * obj.wait_cnt[num] is the clock each phase compares against. Every phase change resets wait_cnt
 * to 0. Before the switch, each call counts the stage hearts held in gimmick_heart and places the
 * two feather effects in child_ef columns 0 and 1 to suit the pose in obj.stat. Case 0 shuffles
 * 1–6 into act_table and case 1 shows a ring of heart markers. Case 2 then uses
 * act_table[table_cnt] to choose a pattern numbered ec × 10, or ec × 10 + 5 when that stage's
 * heart is held. Those patterns lead to phase 70 (bg), which picks 71–77 at random; each of those
 * returns through 78 to 70. Everything spawned goes through the shared obj, ef, hit and pict
 * arrays and the Action_/Picture_ helpers, and the slots stored in child_obj and child_ef are read
 * back on later calls.
 */
using System;

using DxLibDLL;

namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// num is the boss's slot in the shared obj arrays. current_player, cammera_obj and every
        /// spawned gimmick or enemy are other slots of the same arrays, so a write such as
        /// obj.vx[target] moves that object, not the boss. Nothing is returned: each call checks
        /// obj.wait_cnt[num] against fixed values and changes shared state.
        /// </summary>
        private void Action_valletta_order(int num)
        {
            int i, j, k, p;
            // at holds effect slots for the ef arrays. target holds object slots returned by
            // Action_gimmick_set. b_num holds hit slots from Action_hit_appear or
            // Action_bullet_appear. map_bk is the gimmick id passed to Action_gimmick_set. All are
            // scratch values that every case reuses.
            int at, b_num, map_bk, target;
            int enemy_kind, chara, enemy;
            int limit;
            // sp and dis are usually an angle and a speed for bullets, but case 65 uses them as
            // the x and y of the blocks it places, and case 71 uses sp as a speed; mx and my are
            // spawn positions.
            double mx, my, sp, dis, dx, dy, tecx, tecy;

            // Feather offsets from the boss: 42 to either side and 12 above. They are written into
            // ef.follow_x and ef.follow_y, which place an effect relative to the object it
            // follows.
            int hand_l = 42;
            int hand_y = -12;
            // Columns of obj.child_ef: 0 and 1 hold the feathers created in case 0, and 2 holds
            // the charge orb of case 2 or the beam ball of case 71. laser_slot below is also
            // column 2, used by cases 41 and 42.
            int feather_l = 0;
            int feather_r = 1;
            int element = 2;
            // Column 0 of obj.child_obj. It holds the piece spawned in case 2 until its release at
            // count 45, and in case 61 the last block placed during counts 411–416.
            int luggage = 0;

            // bear_limit is handed to Bearhand_create; bear_l and bear_r are child_obj columns 1
            // and 2 for the two hands of cases 50 and 55. Cases 1 and 90 keep heart markers in
            // columns 2 to 7, so column 2 serves both uses in different phases.
            int bear_limit = 60;
            int bear_l = 1;
            int bear_r = 2;

            int back;
            // Picture slot numbers for Picture_set, Picture_moveset, Picture_reset and the pict
            // arrays. map_zi is 128, outside the 0–127 range that case 61 clears at count 860, so
            // that loop leaves it alone; case 61 resets it separately at 788.
            int map_pic1 = 4;
            int map_board = 5;
            int map_pz1 = 6;
            int map_ato = 10;
            int map_zi = 128;
            // These values are only passed to Action_Create_uigimmick in case 60. mirror_picbg is
            // also the picture whose blend_pal cases 60 and 61 raise and lower.
            int yoko_mirror = 2;
            int tate_mirror = 3;
            int mirror_picbg = 1;
            int mirror_l = 0;

            string str = "";
            string[] fmes = new string[8];

            int px, py;
            // map_hinamori and map_hyou are the picture slots for the overlay art of cases 40 and
            // 42. laser_slot is the child_ef column that holds the laser of case 41 until case 42
            // disposes it.
            int map_hinamori = 1;
            int map_hyou = 2;
            int laser_slot = 2;
            // table_max is both the number of act_table entries filled in case 0 and the largest
            // value of ec, the entry case 2 reads to pick a pattern.
            int table_max = 6;
            int ec;

            // bg (70) is the recentering phase the patterns lead back to. pt (78) is where the
            // random attacks 71–77 end before returning to bg.
            int bg = 70;
            int pt = 78;
            // span is set to 100 in case 72 and is the gap in counts between each warning icicle
            // and the damaging one in the same place.
            int span = 0;

            // stage[i] maps pattern i + 1 to an index in gimmick_heart. Case 2 reads stage[ec − 1]
            // to choose between the two variants of a pattern.
            int[] stage = new int[6];

            //体力が他より少ないと攻撃パターンが変わる
            if (obj.hp[num] <= 1 && obj.order_line[num] == 2)
            {
                // This runs before the switch on every call. Once hp is 1 or less while case 2 is
                // current, the switch below already runs case 90 in this same call, with the boss
                // made invinsible.
                obj.order_line[num] = 90;
                obj.invinsible[num] = true;
            }

            //ハートの取得状況
            for (i = 0; i < 6; i++)
            {
                // stage_ini is read at indexes 1 to 6 and shifted down by one to index
                // gimmick_heart; for example, stage_ini[1] = 3 gives stage[0] = 2.
                stage[i] = stage_ini[(i + 1)] - 1;
            }

            // heart_cnt runs from 0 to 6 and is recomputed on every call. Every attack below tests
            // only heart_cnt >= 1, so one heart changes the patterns exactly as much as six.
            int heart_cnt = 0;

            for (i = 0; i < 6; i++)
            {
                if (gimmick_heart[stage[i]] == true)
                {
                    heart_cnt++;

                }
            }



            //腕や羽
            if (obj.stat[num] == 3)
            {
                // Feather placement follows the pose in obj.stat. Each branch rewrites the follow
                // offsets and, at chosen move_count values, the animation frame. A column holding
                // −1 is skipped.
                at = obj.child_ef[num, feather_l];
                if (at != -1)
                {
                    ef.follow_x[at] = hand_l + 4;
                    ef.follow_y[at] = hand_y + 4;
                    if (obj.move_count[num] == 1)
                    {
                        // move_count is set to 0 whenever the code changes stat, so move_count ==
                        // 1 is early in a pose. The frame is set once there instead of on every
                        // call.
                        ef.anima_id[at] = 8;
                    }
                    // The pose 4/36 branch below sets this feather's follow_dir to −1, so the
                    // other poses turn it back to 1.
                    if (ef.follow_dir[at] != 1)
                    {
                        ef.follow_dir[at] = 1;
                    }
                }

                at = obj.child_ef[num, feather_r];
                if (at != -1)
                {
                    // In pose 3 the right feather sits at −42 + 4 = −38 and 8 above the boss,
                    // while the left one is at 46 and 8 above.
                    ef.follow_x[at] = -hand_l + 4;
                    ef.follow_y[at] = -8;
                    if (obj.move_count[num] == 1)
                    {
                        ef.anima_id[at] = 7;
                    }
                }
            }
            else if (obj.stat[num] == 4 || obj.stat[num] == 36)
            {
                // Poses 4 and 36 put both feathers on the left: the left one at −38 flipped by
                // follow_dir −1, the right one at −42 and 8 above. anima_id is forced to 0 on each
                // call in these poses.
                at = obj.child_ef[num, feather_l];
                if (at != -1)
                {
                    ef.follow_x[at] = -hand_l + 4;
                    ef.follow_y[at] = hand_y;
                    ef.follow_dir[at] = -1;
                    ef.anima_id[at] = 0;
                }

                at = obj.child_ef[num, feather_r];
                if (at != -1)
                {
                    ef.follow_x[at] = -hand_l;
                    ef.follow_y[at] = hand_y + 4;
                    ef.anima_id[at] = 0;
                }
            }
            else if (obj.stat[num] == 56)
            {
                // Pose 56: both feathers take frame 4 early in the pose. The left one then shows
                // frame 5 at move_count 32 and 34 and returns to 0 at 36, while both stay at ±(42
                // − 4) and 12 above.
                at = obj.child_ef[num, feather_l];
                if (at != -1)
                {
                    if (obj.move_count[num] == 1)
                    {
                        ef.anima_id[at] = 4;
                    }
                    if (obj.move_count[num] == 32)
                    {
                        ef.anima_id[at] = 5;
                    }
                    if (obj.move_count[num] == 34)
                    {
                        ef.anima_id[at] = 5;
                    }
                    if (obj.move_count[num] == 36)
                    {
                        ef.anima_id[at] = 0;
                    }
                    ef.follow_x[at] = hand_l + 4;
                    ef.follow_y[at] = hand_y;
                    if (ef.follow_dir[at] != 1)
                    {
                        ef.follow_dir[at] = 1;
                    }
                }

                at = obj.child_ef[num, feather_r];
                if (at != -1)
                {
                    if (obj.move_count[num] == 1)
                    {
                        ef.anima_id[at] = 4;
                    }
                    ef.follow_x[at] = -hand_l + 4;
                    ef.follow_y[at] = hand_y;
                }
            }
            else
            {
                // In every other pose, i = 0 and i = 1 are the feather_l and feather_r columns,
                // placed 42 right and 42 left of the boss and 12 above.
                for (i = 0; i < 2; i++)
                {
                    at = obj.child_ef[num, i];
                    if (at != -1)
                    {
                        ef.follow_y[at] = hand_y;

                        if (i == 0)
                        {
                            ef.follow_x[at] = hand_l;

                            if (ef.follow_dir[at] != 1)
                            {
                                ef.follow_dir[at] = 1;
                            }
                        }
                        if (i == 1)
                        {
                            ef.follow_x[at] = -hand_l;
                        }

                        // Pose 6 shifts both feathers 4 to the right: the left one to 46 and the
                        // right one to −38.
                        if (obj.stat[num] == 6)
                        {
                            ef.follow_x[at] += 4;
                        }

                        // While the boss stands on ground (obj.land) both feathers hold frame 4.
                        // In the air they cycle by their own ef.flame counter.
                        if (obj.land[num] == true)
                        {
                            ef.anima_id[at] = 4;
                        }
                        else
                        {
                            // ef.flame mod 30 picks the frame: 0→0, 4→1, 8→2, 12→3, 16→4, 21→5,
                            // 25→6, and the values in between keep the last frame set. For
                            // example, flame 47 gives 17, which sets nothing, so frame 4 from
                            // flame 46 stays.
                            if (ef.flame[at] % 30 == 0)
                            {
                                ef.anima_id[at] = 0;
                            }
                            if (ef.flame[at] % 30 == 4)
                            {
                                ef.anima_id[at] = 1;
                            }
                            if (ef.flame[at] % 30 == 8)
                            {
                                ef.anima_id[at] = 2;
                            }
                            if (ef.flame[at] % 30 == 12)
                            {
                                ef.anima_id[at] = 3;
                            }
                            if (ef.flame[at] % 30 == 16)
                            {
                                ef.anima_id[at] = 4;
                            }
                            if (ef.flame[at] % 30 == 21)
                            {
                                ef.anima_id[at] = 5;
                            }
                            if (ef.flame[at] % 30 == 25)
                            {
                                ef.anima_id[at] = 6;
                            }
                            // 600 is a multiple of 30, so resetting flame there gives the same
                            // value mod 30 and the frame cycle does not jump.
                            if (ef.flame[at] == 600)
                            {
                                ef.flame[at] = 0;
                            }
                        }
                    }
                }
            }


            //行動パターン
            switch (obj.order_line[num])
            {


                //-------------------------------
                //0000　登場
                //-------------------------------
                case 0:
                    {

                        // Intro, run once because it ends by moving order_line from 0 to 1. It
                        // sets pose 6, creates both feathers, locks the player, fills act_table,
                        // sets hp and fixes the camera.
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        // Action_effect_animanual_f returns the effect slot. Storing it in
                        // child_ef lets the feather block above and case 90 find these feathers on
                        // later calls; the last argument, 1 or −1, is their facing.
                        obj.child_ef[num, feather_l] = Action_effect_animanual_f(num, "feather_seven_p.png", 0, 999, hand_l + 4, hand_y, 1);
                        obj.child_ef[num, feather_r] = Action_effect_animanual_f(num, "feather_seven_p.png", 0, 999, (-hand_l) + 4, hand_y, -1);

                        // These writes use the slots just stored, so they must follow the two
                        // creation calls.
                        ef.front[obj.child_ef[num, feather_l]] = false;
                        ef.front[obj.child_ef[num, feather_r]] = false;



                        // Locks the current player: control_stop is set, with control_count 1 and
                        // control_limit 160.
                        obj.control_stop[current_player] = true;
                        obj.control_count[current_player] = 1;
                        obj.control_limit[current_player] = 160;


                        obj.foelaser[num] = true;


                        // Fills act_table[num, 0..5] with a random order of 1..table_max.
                        // beatflag[v − 1] marks value v as used, and a new bool array starts all
                        // false.
                        bool[] beatflag = new bool[table_max];

                        for (i = 0; i < table_max; i++)
                        {
                            // j is a candidate value from 1 to 6, since Next(6) gives 0 to 5.
                            j = (rand.Next(table_max)) + 1;

                            if (beatflag[j - 1] == true)
                            {
                                // On a clash, k becomes +1 or −1 and j walks that way, wrapping
                                // 6→1 and 1→6, until it reaches an unused value. With 1, 2 and 3
                                // taken and j = 3: k = +1 stops at 4; k = −1 walks 2, 1, then
                                // wraps to 6 and stops there.
                                k = rand.Next(2);
                                if (k == 0)
                                {
                                    k = -1;
                                }

                                for (p = 0; p < table_max; p++)
                                {
                                    j += k;
                                    if (j > table_max)
                                    {
                                        j = 1;
                                    }
                                    if (j < 1)
                                    {
                                        j = table_max;
                                    }
                                    if (beatflag[j - 1] == false)
                                    {
                                        beatflag[j - 1] = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                beatflag[j - 1] = true;
                            }

                            // On both paths j is a value just marked used, so the six entries are
                            // distinct. act_table holds shorts, hence the cast.
                            obj.act_table[num, i] = (short)j;
                        }



                        // hp is set to 1 here, and the check at the top of the method compares hp
                        // with 1 while case 2 is current.
                        obj.hp[num] = 1;

                        // The camera is held fixed with cammera_obj at the origin.
                        cammera_fix = true;

                        obj.x[cammera_obj] = 0;
                        obj.y[cammera_obj] = 0;
                        //画面固定

                        obj.metalresist[num] = true;


                        // Every phase times itself from wait_cnt 0, so each hand-off clears it.
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;

                //-------------------------------

                //-------------------------------
                //0001　ハート
                //-------------------------------
                case 1:

                    // Count 60: zoom with target −427, 240, switch to pose 56, and clear
                    // bunique_cnt, which numbers the markers below. This block comes before the
                    // spawn block, so the first marker, also at count 60, gets number 0.
                    if (obj.wait_cnt[num] == 60)
                    {
                        Action_screenzoom("straight", zoom_x, zoom_y, (-320) - 107, 240, 2, 15);

                        obj.stat[num] = 56;
                        obj.move_count[num] = 0;

                        Action_se_player("draw.wav");

                        obj.bunique_cnt[num] = 0;
                    }

                    // Marker spawns come at counts 60, 65, 70, 75, 80 and 85; the bound of 89
                    // admits no later multiple of 5. That makes six markers, one per stage.
                    if ((obj.wait_cnt[num] >= 60) && (obj.wait_cnt[num] <= 60 + 28 + 1) && (obj.wait_cnt[num] % 5 == 0))
                    {
                        // i is the marker's stage: count 75 gives (75 − 60) / 5 = 3. Gimmick 16 is
                        // used when that stage's heart is held and 61 otherwise.
                        i = (obj.wait_cnt[num] - 60) / 5;
                        if (gimmick_heart[stage[i]] == true)
                        {
                            map_bk = 16;
                        }
                        else
                        {
                            map_bk = 61;
                        }

                        // Markers sit on a circle of radius 96 around the boss, 0.33π apart.
                        // Marker 3 is at 0.99π, about 96 to the left. Because 0.33 is just under a
                        // third, six markers cover slightly less than a full turn.
                        sp = Math.PI * 0.33 * obj.bunique_cnt[num];
                        double cx = Math.Cos(sp);
                        double cy = Math.Sin(sp);
                        double tx = obj.x[num] + (cx * 96);
                        double ty = obj.y[num] + (cy * 96);

                        target = Action_gimmick_set(map_bk, tx, ty, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.gravity[target] = false;

                        // Markers go into child_obj columns feather_r + 1 + n, that is 2 to 7,
                        // where the launch step below looks for them.
                        obj.child_obj[num, feather_r + 1 + obj.bunique_cnt[num]] = target;

                        Action_se_player("plazma.wav");

                        obj.bunique_cnt[num]++;

                    }

                    // Launch step at counts 120 to 145, six times. bunique_cnt continues from 6,
                    // so feather_r − 5 + bunique_cnt again gives columns 2 to 7: at count 120 it
                    // is 1 − 5 + 6 = 2, the first marker.
                    if ((obj.wait_cnt[num] >= 120) && (obj.wait_cnt[num] <= 120 + 28 + 1) && (obj.wait_cnt[num] % 5 == 0))
                    {

                        target = obj.child_obj[num, feather_r - 5 + obj.bunique_cnt[num]];

                        if (target != -1)
                        {
                            // Marker n launches at angle 0.33π(n + 6), which is 1.98π past its
                            // spawn angle and so nearly the same direction. Negating the velocity
                            // sends each marker back roughly through the boss at Max_speed.
                            sp = Math.PI * 0.33 * obj.bunique_cnt[num];
                            double cx = Math.Cos(sp);
                            double cy = Math.Sin(sp);
                            obj.vx[target] = (-cx) * Max_speed;
                            obj.vy[target] = (-cy) * Max_speed;

                            // Clearing the column drops the reference to the launched marker.
                            obj.child_obj[num, feather_r - 5 + obj.bunique_cnt[num]] = -1;
                        }

                        obj.bunique_cnt[num]++;
                    }


                    if (obj.wait_cnt[num] == 96)
                    {
                        Action_se_player("iron_echo_ad.wav");
                    }

                    // Count 160: pose 6, zoom_type "strout", and a move back to (427, 144). 427 is
                    // the centre x used throughout, half of 854.
                    if (obj.wait_cnt[num] == 160)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        zoom_type = "strout";

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 240 - 96, 30);
                    }


                    // Count 190 is 160 plus the 30 given to that move. The boss becomes invinsible
                    // and case 2 begins.
                    if (obj.wait_cnt[num] == 160 + 30)
                    {
                        obj.invinsible[num] = true;

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 2;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0002　荷物
                //-------------------------------
                case 2:

                    // Count 2: the boss stops, takes pose 30 and pins both feathers at ±42. It
                    // then spawns the piece for the next pattern 48 above itself, together with a
                    // charge orb.
                    if (obj.wait_cnt[num] == 2)
                    {

                        obj.vx[num] = 0;
                        obj.vy[num] = 0;

                        obj.stat[num] = 30;
                        obj.move_count[num] = 0;


                        //羽の移動をとめる
                        ef.follow_x[obj.child_ef[num, feather_l]] = hand_l;
                        ef.follow_x[obj.child_ef[num, feather_r]] = -hand_l;

                        //次に配置する荷物の配置
                        ec = obj.act_table[num, obj.table_cnt[num]];

                        // ec is act_table[table_cnt], 1 to 6, and each value maps to one gimmick
                        // id below. 16 would remain only for a value outside 1 to 6. table_cnt is
                        // advanced by case 80.
                        map_bk = 16;

                        if (ec == 1)
                        {
                            map_bk = 44;
                        }
                        if (ec == 2)
                        {
                            map_bk = 31;
                        }
                        if (ec == 3)
                        {
                            map_bk = 45;
                        }
                        if (ec == 4)
                        {
                            map_bk = 37;
                        }
                        if (ec == 5)
                        {
                            map_bk = 24;
                        }
                        if (ec == 6)
                        {
                            map_bk = 58;
                        }

                        // The piece has gravity and collision off, is invinsible and faces the
                        // same way as the boss, so it hangs 48 above the boss until count 45.
                        obj.child_obj[num, luggage] = Action_gimmick_set(map_bk, obj.x[num], obj.y[num] - 48, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.gravity[obj.child_obj[num, luggage]] = false;
                        obj.invinsible[obj.child_obj[num, luggage]] = true;
                        obj.direct[obj.child_obj[num, luggage]] = obj.direct[num];

                        if (map_bk == 50)
                        {
                            obj.direct[obj.child_obj[num, luggage]] = -1;
                        }

                        obj.collide[obj.child_obj[num, luggage]] = false;

                        // The charge orb follows the boss 48 above it in child_ef column 2. At
                        // count 16 it is replaced by a looping orb, which is disposed at count 35.
                        at = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                        obj.child_ef[num, element] = at;
                        ef.follow[at] = true;
                        ef.follow_x[at] = 0;
                        ef.follow_y[at] = -48;
                        ef.blender[at] = 2;
                        ef.blend_pal[at] = 128;

                        Action_se_player("charge_bullet.wav");
                    }


                    //エネルギー球
                    if (obj.wait_cnt[num] == 0 + 16)
                    {
                        // A check of at >= 0 skips disposal when the column holds no orb.
                        at = obj.child_ef[num, element];
                        if (at >= 0)
                        {
                            Action_effect_dispose(at);
                        }

                        at = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                        obj.child_ef[num, element] = at;
                        ef.follow[at] = true;
                        ef.follow_x[at] = 0;
                        ef.follow_y[at] = -48;
                        ef.aniloop[at] = true;
                        ef.loop_max[at] = 60;
                        ef.blender[at] = 2;
                        ef.blend_pal[at] = 128;
                    }


                    //荷物変形
                    if (obj.wait_cnt[num] == 15 + 20)
                    {
                        // Count 35: the orb goes, the boss returns to pose 0, and a copy effect
                        // plays at the piece's position.
                        at = obj.child_ef[num, element];
                        if (at >= 0)
                        {
                            Action_effect_dispose(at);
                        }

                        obj.stat[num] = 0;
                        obj.move_count[num] = 0;

                        target = obj.child_obj[num, luggage];

                        at = Action_effect_appear(num, "copyheart_color.png", 0, obj.x[target], obj.y[target], 1, 0, 0, 0, 0);
                        Action_se_player("copy.wav");

                        ef.blender[at] = 1;
                        ef.blend_pal[at] = 192;
                    }

                    //移動を始める
                    if (obj.wait_cnt[num] == 15 + 30)
                    {
                        // Count 45 releases the piece. Gravity goes on, and its invinsibility
                        // follows gm_data.unbreakable for its type, read through obj.id.
                        b_num = obj.id[obj.child_obj[num, luggage]];

                        target = obj.child_obj[num, luggage];

                        obj.gravity[target] = true;

                        if (gm_data.unbreakable[b_num] == true)
                        {
                            obj.invinsible[target] = true;
                        }
                        else
                        {
                            obj.invinsible[target] = false;
                        }

                        // For value 6, gimmick 58, the piece is removed at once instead of
                        // falling.
                        if (obj.act_table[num, obj.table_cnt[num]] == 6)
                        {
                            Action_object_dispose(target);
                        }

                        // The column is cleared in every case, so later phases no longer see the
                        // piece as held.
                        obj.child_obj[num, luggage] = -1;

                    }



                    // Count 120 picks the pattern. order_line becomes ec × 10, plus 5 when the
                    // heart of stage[ec − 1] is held: ec = 3 gives 35 with that heart and 30
                    // without. Only the heartless branch makes the boss invinsible here.
                    if (obj.wait_cnt[num] == 120)
                    {
                        ec = obj.act_table[num, obj.table_cnt[num]];
                        back = 0;

                        if (gimmick_heart[stage[ec - 1]] == true)
                        {
                            back = 5;
                        }
                        else
                        {
                            obj.invinsible[num] = true;
                        }

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = (ec * 10) + back;

                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;
                    }
                    break;
                //-------------------------------



                //-------------------------------
                //0010　足場
                //-------------------------------
                case 10:
                    if (obj.wait_cnt[num] == 1)
                    {
                        // Count 1: move to (758, 64).
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 758, 64, 30);
                    }

                    if (obj.wait_cnt[num] == 40)
                    {
                        // Count 40 lays nine gimmick 25 blocks in three rows of three. Row one is
                        // x 128, 160, 192 at y 256; row two is x 256, 288, 320 at y 160; row three
                        // is x 416, 448, 480 at y 224. mx and my carry over between iterations, so
                        // each step sets only what changes.
                        mx = 32 * 4;
                        my = 320 - 32 * 2;

                        for (i = 0; i < 9; i++)
                        {
                            if (i == 1)
                            {
                                mx = 32 * 5;
                            }
                            if (i == 2)
                            {
                                mx = 32 * 6;
                            }
                            if (i == 3)
                            {
                                mx = 32 * 8;
                                my = 320 - 32 * 5;
                            }

                            if (i == 4)
                            {
                                mx = 32 * 9;
                            }
                            if (i == 5)
                            {
                                mx = 32 * 10;
                            }

                            if (i == 6)
                            {
                                mx = 32 * 13;
                                my = (320 - 32 * 3);
                            }

                            if (i == 7)
                            {
                                mx = 32 * 14;
                            }
                            if (i == 8)
                            {
                                mx = 32 * 15;
                            }

                            map_bk = 25;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            // These blocks are ghost. Case 11 finds them at its end by id 25 and
                            // ghost and makes them fall.
                            obj.ghost[target] = true;


                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;
                        }

                        Action_se_player("launch2.wav");
                    }


                    // From count 80, case 11 starts with its counters cleared.
                    if (obj.wait_cnt[num] >= 40 + 40)
                    {
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num]++;
                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0011　針
                //-------------------------------
                case 11:
                    // Every 12 counts (1, 13, 25, …) a gimmick 44 goes at the right edge, x 854,
                    // at both y 8 and y 328. Each faces left with obj.function on.
                    if ((obj.wait_cnt[num] % 12) == 1)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            mx = 854;
                            my = 8;

                            if (i == 1)
                            {
                                my = 8 + 32 * 10;
                            }

                            map_bk = 44;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            obj.ghost[target] = true;
                            obj.direct[target] = -1;

                            obj.function[target] = true;

                        }

                        // Extra columns belong to wave numbers. Spawn counts have the form 12w +
                        // 1, so count / 12 is w; wave 7 is count 85. It adds y 296, 264, 232 and
                        // 200, above the bottom piece.
                        if ((obj.wait_cnt[num] / 12) == 7)
                        {
                            for (i = 1; i < 5; i++)
                            {
                                mx = 854;
                                my = 8 + 32 * 10 - 32 * i;

                                map_bk = 44;
                                target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                                obj.ghost[target] = true;
                                obj.direct[target] = -1;

                                obj.function[target] = true;
                            }
                        }

                        // Wave 12, count 145, adds y 40, 72 and 104 below the top piece.
                        if ((obj.wait_cnt[num] / 12) == 12)
                        {
                            for (i = 1; i < 4; i++)
                            {
                                mx = 854;
                                my = 8 + 32 * i;

                                map_bk = 44;
                                target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                                obj.ghost[target] = true;
                                obj.direct[target] = -1;

                                obj.function[target] = true;
                            }
                        }

                        // Wave 19, count 229, adds four pieces on the right at y 40 to 136. It
                        // also adds four at the left edge, x 0, at y 296 down to 200, facing
                        // right.
                        if ((obj.wait_cnt[num] / 12) == 19)
                        {
                            for (i = 1; i < 9; i++)
                            {
                                mx = 854;
                                my = 8 + 32 * i;

                                if (i >= 5)
                                {
                                    mx = 0;
                                    my = 8 + 32 * 10 - 32 * (i - 4);
                                }

                                map_bk = 44;
                                target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                                obj.ghost[target] = true;
                                obj.direct[target] = -1;
                                if (i >= 5)
                                {
                                    obj.direct[target] = 1;
                                }

                                obj.function[target] = true;
                            }
                        }

                        // Wave 30, count 361, adds eight pieces on the right at y 40 to 264.
                        if ((obj.wait_cnt[num] / 12) == 30)
                        {
                            for (i = 1; i < 9; i++)
                            {
                                mx = 854;
                                my = 8 + 32 * i;

                                map_bk = 44;
                                target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                                obj.ghost[target] = true;
                                obj.direct[target] = -1;

                                obj.function[target] = true;
                            }
                        }

                        // The sound plays once per wave, after all of that count's pieces.
                        Action_se_player("metal.wav", 50);
                    }

                    // At count 480, 480 / 12 = 40; 480 mod 12 is 0, so no wave fires. The ghost id
                    // 25 platforms from case 10 get gravity with grabity_lim 4 and grabity_spd 1,
                    // and the boss goes to bg.
                    if ((obj.wait_cnt[num] / 12) == 40)
                    {
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;

                        for (i = 0; i < object_max; i++)
                        {
                            if (obj.exist[i] == true && obj.ghost[i] == true && obj.id[i] == 25)
                            {
                                obj.gravity[i] = true;
                                obj.grabity_lim[i] = 4; obj.grabity_spd[i] = 1;
                            }
                        }



                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }
                    break;
                //-------------------------------



                //-------------------------------
                //0015　高速移動
                //-------------------------------
                case 15:
                    // Count 1: move to (758, 64) facing right, then turn left at count 30.
                    if (obj.wait_cnt[num] == 1)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 758, 64, 30);
                        obj.direct[num] = 1;
                    }

                    if (obj.wait_cnt[num] == 30)
                    {
                        obj.direct[num] = -1;
                    }


                    // Three dashes down the right side, at counts 40, 60 and 80, each with its
                    // afterimage count reset: to y 336, then 32, then 128. The boss becomes
                    // vulnerable with the third.
                    if (obj.wait_cnt[num] == 40)
                    {
                        obj.stat[num] = 54;
                        obj.move_count[num] = 0;

                        tecx = 758; tecy = 320 + 16;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        tecx, tecy, 10);
                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;
                    }

                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.stat[num] = 54;
                        obj.move_count[num] = 0;

                        tecx = 758; tecy = 32;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        tecx, tecy, 10);
                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;
                    }

                    if (obj.wait_cnt[num] == 80)
                    {
                        obj.stat[num] = 54;
                        obj.move_count[num] = 0;

                        tecx = 758; tecy = 128;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        tecx, tecy, 10);
                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;

                        obj.invinsible[num] = false;
                    }

                    // Counts 230, 250 and 270 repeat this at x 96: first across at the current y,
                    // then to y 48, then to y 320.
                    if (obj.wait_cnt[num] == 230)
                    {
                        obj.stat[num] = 54;
                        obj.move_count[num] = 0;

                        tecx = 96; tecy = obj.y[num];

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        tecx, tecy, 10);
                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;
                    }

                    if (obj.wait_cnt[num] == 250)
                    {
                        obj.stat[num] = 54;
                        obj.move_count[num] = 0;

                        tecx = 96; tecy = 48;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        tecx, tecy, 10);
                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;
                    }

                    if (obj.wait_cnt[num] == 270)
                    {
                        obj.stat[num] = 54;
                        obj.move_count[num] = 0;

                        tecx = 96; tecy = 320;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        tecx, tecy, 10);
                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;
                    }


                    // Shots come 5 to 10 counts after each dash starts, on multiples of 5: 45 and
                    // 50, 65 and 70, and so on. That is two per dash and twelve in all.
                    if (((obj.wait_cnt[num] >= 40 + 5) && (obj.wait_cnt[num] <= 40 + 10))
                    || ((obj.wait_cnt[num] >= 60 + 5) && (obj.wait_cnt[num] <= 60 + 10))
                    || ((obj.wait_cnt[num] >= 80 + 5) && (obj.wait_cnt[num] <= 80 + 10))
                    || ((obj.wait_cnt[num] >= 230 + 5) && (obj.wait_cnt[num] <= 230 + 10))
                    || ((obj.wait_cnt[num] >= 250 + 5) && (obj.wait_cnt[num] <= 250 + 10))
                    || ((obj.wait_cnt[num] >= 270 + 5) && (obj.wait_cnt[num] <= 270 + 10)))
                    {

                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            // Each shot is a gimmick 44 placed 48 ahead of the boss in its facing,
                            // pointing the same way with obj.function on.
                            mx = obj.x[num] + (obj.direct[num] * 48);
                            my = obj.y[num];

                            if (i == 1)
                            {
                                my = 320 + 8;
                            }

                            map_bk = 44;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);
                            obj.direct[target] = obj.direct[num];
                            obj.function[target] = true;

                            Action_se_player("metal.wav", 75);
                        }
                    }


                    // Count 181: a warp effect plays, and the boss is parked at (256, −128) with
                    // no speed.
                    if (obj.wait_cnt[num] == 40 + 140 + 1)
                    {
                        at = Action_effect_appear(num, "warp.png", 0, obj.x[num], obj.y[num] - 12, 0, 0, obj.direct[num]);
                        ef.blender[at] = 1; ef.blend_pal[at] = 192;

                        Action_se_player("warp.wav");

                        obj.x[num] = 256;
                        obj.y[num] = -128;
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                    }

                    // Count 210: the boss reappears at (96, 178) facing right under a warp-hole
                    // effect. This is the x the dashes from count 230 start from.
                    if (obj.wait_cnt[num] == 40 + 140 + 30)
                    {
                        obj.x[num] = 96;
                        obj.y[num] = 160 + 12 + 6;

                        at = Action_effect_appear(num, "warphole.png", 0, obj.x[num], obj.y[num], 1, 0, 0, 0, 0);
                        ef.blender[at] = 1; ef.blend_pal[at] = 192;


                        obj.direct[num] = 1;

                        obj.bunique_cnt[num] = 0;
                    }

                    // Count 360 hands back to bg.
                    if (obj.wait_cnt[num] == 360)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;

                    }
                    break;
                //-------------------------------


                //-------------------------------
                //0020　水位上昇
                //-------------------------------
                case 20:
                    if (obj.wait_cnt[num] == 60)
                    {
                        water_stop_y = 0;
                        water_line_y = 480;
                        water_line_speed = -4;
                        water_exist = true;

                        Action_se_player("water.wav");
                        Action_se_player("levelup.wav");
                    }

                    if (obj.wait_cnt[num] == 80)
                    {
                        // Count 80: move to (427, 144).
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 144, 60);
                    }

                    // From count 140 the boss is invinsible and case 21 starts.
                    if (obj.wait_cnt[num] >= 140)
                    {
                        obj.invinsible[num] = true;

                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num]++;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0021　星弾
                //-------------------------------
                case 21:
                    // A volley fires on each count of the form 6k + 1 up to 600: 1, 7, …, 595,
                    // which is 100 volleys of seven star bullets.
                    if ((obj.wait_cnt[num] % 6 == 1) && (obj.wait_cnt[num] <= 600))
                    {
                        for (i = 0; i < 7; i++)
                        {
                            // 0.286π is about 2π/7, so the seven bullets spread evenly around a
                            // full circle starting at −π/2. Adding 0.011 × wait_cnt turns the
                            // whole ring by 0.066 rad from one volley to the next.
                            sp = (Math.PI * 0.286) * i - (Math.PI / 2) + obj.wait_cnt[num] * 0.011;
                            dis = 8;

                            // Each bullet moves at speed 8 along its angle. The x part is
                            // multiplied by obj.direct, which mirrors the ring when the boss faces
                            // left, and frame i × 2 gives each position its own graphic frame.
                            at = Action_beffect_appear(num, "star.png", i * 2, obj.x[num], obj.y[num], dis * Math.Cos(sp) * obj.direct[num], dis * Math.Sin(sp), obj.direct[num], "bullet_erase.png", true, false);

                            ef.bullet_effect[at] = "guruguru";
                            ef.decrese[at] = 0.5;
                            ef.blender[at] = 1;
                            ef.blend_pal[at] = 192;
                            ef.angle[at] = sp;
                            ef.animanual[at] = true;
                            ef.anima_grafixed[at] = true;

                            // limit 180 is used both as the effect's end_flame and as the value
                            // passed to Action_hit_appear. The hit box also copies the bullet's
                            // velocity and has power 4.
                            limit = 180;
                            ef.aniloop[at] = true;
                            ef.loop_max[at] = 60;
                            ef.end_flame[at] = limit;

                            b_num = Action_hit_appear(obj.element[num], at, 3, 0, 0, 1, 1, limit);
                            hit.el_vx[b_num] = ef.vx[at];
                            hit.el_vy[b_num] = ef.vy[at];
                            hit.power[b_num] = 4;
                        }

                        Action_se_player("shot.wav");
                    }

                    // Count 600: move to (790, 168); case 22 starts at count 660.
                    if (obj.wait_cnt[num] == 600)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 790, 168, 30);
                    }

                    if (obj.wait_cnt[num] == 660)
                    {
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num]++;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0022　水位下降
                //-------------------------------
                case 22:
                    // Count 1: pose 56.
                    if (obj.wait_cnt[num] == 1)
                    {
                        obj.stat[num] = 56;
                        obj.move_count[num] = 0;

                        Action_se_player("draw.wav");
                    }

                    // Count 40: one gimmick 31 goes 64 ahead of the boss, facing its way with
                    // function on. bunique_cnt restarts for the pairs that follow.
                    if (obj.wait_cnt[num] == 40)
                    {
                        map_bk = 31;
                        mx = obj.x[num] + (64 * obj.direct[num]);
                        my = obj.y[num];

                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);
                        obj.direct[target] = obj.direct[num];
                        obj.function[target] = true;

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;

                        Action_se_player("launch2.wav");

                        obj.bunique_cnt[num] = 0;
                    }

                    // At counts 45 and 50, a pair goes above and below that piece, 24 + 48n away:
                    // n = 1 gives ±72 and n = 2 gives ±120. bunique_cnt is incremented first, so n
                    // starts at 1.
                    if ((obj.wait_cnt[num] >= 45) && (obj.wait_cnt[num] <= 50) && (obj.wait_cnt[num] % 5 == 0))
                    {
                        obj.bunique_cnt[num]++;

                        // i takes only −1 and 1, the sign of the vertical offset.
                        for (i = -1; i < 2; i += 2)
                        {
                            map_bk = 31;
                            mx = obj.x[num] + (64 * obj.direct[num]);
                            my = obj.y[num] + (24 + 48 * obj.bunique_cnt[num]) * i;

                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);
                            obj.direct[target] = obj.direct[num];
                            obj.function[target] = true;

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;
                        }

                        Action_se_player("launch2.wav");
                    }

                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        Action_se_player("draw.wav");
                    }

                    if (obj.wait_cnt[num] == 180)
                    {
                        water_stop_y = 480;
                        water_line_y = 0;
                        water_line_speed = 4;
                        water_exist = true;

                        Action_se_player("water.wav");
                        Action_se_player("levelup.wav");
                    }

                    // Count 220 hands back to bg.
                    if (obj.wait_cnt[num] == 220)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0025　エネルギー弾
                //-------------------------------
                case 25:
                    // Count 1: move to (427, 64) facing right. Count 60: pose 60, and bunique_cnt
                    // restarts to number the bullet frames.
                    if (obj.wait_cnt[num] == 1)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 64, 30);
                        obj.direct[num] = 1;
                    }

                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.stat[num] = 60;
                        obj.move_count[num] = 0;

                        obj.bunique_cnt[num] = 0;
                    }

                    // The boss becomes vulnerable at count 140.
                    if (obj.wait_cnt[num] == 140)
                    {
                        obj.invinsible[num] = false;
                    }

                    // Single aimed shots come every 5 counts during 60–120 (13 shots) and 240–275
                    // (8 shots).
                    if (((obj.wait_cnt[num] >= 60) && (obj.wait_cnt[num] <= 120)) || ((obj.wait_cnt[num] >= 240) && (obj.wait_cnt[num] <= 275)))
                    {
                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            dy = obj.y[current_player] - obj.y[num];
                            dx = obj.x[current_player] - obj.x[num];

                            // Atan2 of the offset to the player gives the aim, and the speed is
                            // Max_speed. The frame is bunique_cnt mod 7, so successive shots cycle
                            // through seven frames.
                            sp = Math.Atan2(dy, dx);
                            dis = Max_speed;

                            at = Action_beffect_appear(num, "energy_ball_7th.png", obj.bunique_cnt[num] % 7, obj.x[num], obj.y[num], dis * Math.Cos(sp), dis * Math.Sin(sp), obj.direct[num], "bullet_erase.png", true, true);

                            ef.decrese[at] = 0.5;
                            ef.blender[at] = 1;
                            ef.angle[at] = sp;
                            ef.animanual[at] = true;
                            ef.anima_grafixed[at] = true;

                            limit = 180;
                            ef.aniloop[at] = true;
                            ef.loop_max[at] = 60;
                            ef.end_flame[at] = limit;

                            b_num = Action_hit_appear(obj.element[num], at, 3, 0, 0, 1, 1, limit);
                            hit.el_vx[b_num] = ef.vx[at];
                            hit.el_vy[b_num] = ef.vy[at];
                            hit.power[b_num] = 4;

                            Action_se_player("launch2.wav");

                            obj.bunique_cnt[num]++;
                        }
                    }

                    // Paired shots come every 5 counts during 140–200 (13 pairs) and 280–300 (5
                    // pairs), each ±π/16 (11.25°) from the aim. bunique_cnt advances once per
                    // pair, so both bullets of a pair share a frame.
                    if (((obj.wait_cnt[num] >= 140) && (obj.wait_cnt[num] <= 200)) || ((obj.wait_cnt[num] >= 280) && (obj.wait_cnt[num] <= 300)))
                    {
                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            dy = obj.y[current_player] - obj.y[num];
                            dx = obj.x[current_player] - obj.x[num];

                            sp = Math.Atan2(dy, dx);
                            dis = Max_speed;

                            for (i = 0; i < 2; i++)
                            {
                                double spread = Math.PI / 16;
                                if (i == 1)
                                {
                                    spread *= -1;
                                }

                                at = Action_beffect_appear(num, "energy_ball_7th.png", obj.bunique_cnt[num] % 7, obj.x[num], obj.y[num], dis * Math.Cos(sp + spread), dis * Math.Sin(sp + spread), obj.direct[num], "bullet_erase.png", true, true);

                                ef.decrese[at] = 0.5;
                                ef.blender[at] = 1;
                                // ef.angle is the unspread aim, so both bullets of a pair are
                                // drawn at the same angle even though they move apart.
                                ef.angle[at] = sp;
                                ef.animanual[at] = true;
                                ef.anima_grafixed[at] = true;

                                limit = 180;
                                ef.aniloop[at] = true;
                                ef.loop_max[at] = 60;
                                ef.end_flame[at] = limit;

                                b_num = Action_hit_appear(obj.element[num], at, 3, 0, 0, 1, 1, limit);
                                hit.el_vx[b_num] = ef.vx[at];
                                hit.el_vy[b_num] = ef.vy[at];
                                hit.power[b_num] = 4;

                                Action_se_player("launch2.wav");
                            }

                            obj.bunique_cnt[num]++;
                        }
                    }

                    // Count 360: back to bg.
                    if (obj.wait_cnt[num] == 360)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0030　ビーム
                //-------------------------------
                case 30:
                    // Count 1: the boss stops.
                    if (obj.wait_cnt[num] == 1)
                    {
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                    }

                    // On counts 1, 61, 121 and so on, the loop body runs once with i = 1. It
                    // places gimmick 38 at (−112, 256) and gimmick 20 at (−112, 224), both ghost
                    // and facing right.
                    if ((obj.wait_cnt[num] % 60) == 1)
                    {
                        for (i = 1; i < 2; i++)
                        {
                            mx = 950;
                            my = 128;

                            if (i == 1)
                            {
                                mx = -112;
                                my = 256;
                            }

                            map_bk = 38;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            obj.ghost[target] = true;
                            obj.direct[target] = -1;
                            if (i == 1)
                            {
                                obj.direct[target] = 1;
                            }

                            my = 96;
                            if (i == 1)
                            {
                                my = 224;
                            }

                            map_bk = 20;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            obj.ghost[target] = true;
                            obj.direct[target] = 1;
                        }
                    }

                    // Count 180 lays a floor of 27 gimmick 17 blocks at y 320, from x 0 to 832.
                    if (obj.wait_cnt[num] == 180)
                    {
                        for (i = 0; i < 27; i++)
                        {
                            mx = i * 32;
                            my = 320;

                            map_bk = 17;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;
                        }

                        Action_se_player("launch2.wav");
                    }

                    // Count 210: move to (790, 192) facing right. At count 220 the boss turns left
                    // in pose 54.
                    if (obj.wait_cnt[num] == 210)
                    {
                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], 790, 192, 30);
                        obj.direct[num] = 1;
                    }

                    if (obj.wait_cnt[num] == 220)
                    {
                        obj.stat[num] = 54;
                        obj.direct[num] = -1;

                        obj.move_count[num] = 0;
                    }

                    // Shots fire at counts 227, 247 and 267, the counts that leave 7 mod 20. Each
                    // is a beam ball starting 32 ahead of the boss at speed 8, with a vertical
                    // camera shake.
                    if ((obj.wait_cnt[num] >= 227) && (obj.wait_cnt[num] <= 267) && (obj.wait_cnt[num] % 20 == 7))
                    {
                        at = Action_beffect_appear(num, "Beamball.png", 0, obj.x[num] + (32 * obj.direct[num]), obj.y[num], obj.direct[num] * 8, 0, obj.direct[num], "bullet_erase.png", true, true);

                        ef.blender[at] = 1;
                        ef.blend_pal[at] = 224;

                        ef.animanual[at] = true;
                        ef.anima_grafixed[at] = true;
                        ef.anima_id[at] = 0;
                        ef.end_flame[at] = 120;
                        ef.bullet_effect[at] = "kiseki";
                        ef.bullet_efname[at] = "Beamball.png";

                        b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 8, 8, 90);
                        hit.el_vx[b_num] = 10 * obj.direct[num];
                        hit.el_vy[b_num] = 5;

                        Action_se_player("plazma.wav");

                        cam_type = "shake_y";
                        cameffe_cnt = 0;
                        cameff_time = 10;
                        cam_shake_max = 10;
                    }

                    // Count 330: rise to (790, 64). At count 400 the boss takes pose 3 facing left
                    // and heads for (−64, 544), past the lower-left corner.
                    if (obj.wait_cnt[num] == 330)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 790, 64, 30);
                    }

                    if (obj.wait_cnt[num] == 400)
                    {
                        obj.stat[num] = 3;
                        obj.move_count[num] = 0;
                        obj.direct[num] = -1;

                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], -64, 544, 45);
                    }

                    // During that move, every 5 counts from 400 to 445 (ten balls), a still ball
                    // is left at the boss's position. Those on counts divisible by 10 have
                    // ef.direct flipped. All get bullet_type "restart_vx" and end_flame 600.
                    if ((obj.wait_cnt[num] >= 400) && (obj.wait_cnt[num] <= 449) && (obj.wait_cnt[num] % 5 == 0))
                    {
                        at = Action_beffect_appear(num, "Beamball.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num], "bullet_erase.png", false, false);

                        if (obj.wait_cnt[num] % 10 == 0)
                        {
                            ef.direct[at] = ef.direct[at] * (-1);
                        }

                        ef.blender[at] = 1;
                        ef.blend_pal[at] = 224;

                        ef.animanual[at] = true;
                        ef.anima_grafixed[at] = true;
                        ef.anima_id[at] = 0;
                        ef.end_flame[at] = 600;
                        ef.bullet_effect[at] = "kiseki";
                        ef.bullet_efname[at] = "Beamball.png";
                        ef.bullet_type[at] = "restart_vx";

                        b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 8, 8, 90);
                        hit.el_vx[b_num] = 10 * obj.direct[num];
                        hit.el_vy[b_num] = 5;

                        Action_se_player("plazma.wav");
                    }

                    // Count 460: pose 6 and a move to (64, 64). From count 530 the same run goes
                    // right toward (918, 544), leaving balls at counts 530 to 575.
                    if (obj.wait_cnt[num] == 460)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 64, 64, 30);
                    }

                    if (obj.wait_cnt[num] == 530)
                    {
                        obj.stat[num] = 3;
                        obj.move_count[num] = 0;
                        obj.direct[num] = 1;

                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], 918, 544, 45);
                    }

                    if ((obj.wait_cnt[num] >= 530) && (obj.wait_cnt[num] <= 579) && (obj.wait_cnt[num] % 5 == 0))
                    {
                        at = Action_beffect_appear(num, "Beamball.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num], "bullet_erase.png", false, false);

                        if (obj.wait_cnt[num] % 10 == 0)
                        {
                            ef.direct[at] = ef.direct[at] * (-1);
                        }

                        ef.blender[at] = 1;
                        ef.blend_pal[at] = 224;

                        ef.animanual[at] = true;
                        ef.anima_grafixed[at] = true;
                        ef.anima_id[at] = 0;
                        ef.end_flame[at] = 600;
                        ef.bullet_effect[at] = "kiseki";
                        ef.bullet_efname[at] = "Beamball.png";
                        ef.bullet_type[at] = "restart_vx";

                        b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 8, 8, 90);
                        hit.el_vx[b_num] = 10 * obj.direct[num];
                        hit.el_vy[b_num] = 5;

                        Action_se_player("plazma.wav");
                    }

                    // Count 600: move to (427, 144) and clear bunique_cnt for the ring; pose 30
                    // follows at count 630.
                    if (obj.wait_cnt[num] == 600)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 144, 30);

                        obj.bunique_cnt[num] = 0;
                    }

                    if (obj.wait_cnt[num] == 630)
                    {
                        obj.stat[num] = 30;
                        obj.move_count[num] = 0;
                    }

                    // move_count is held at 15 on every call from 645 to 709, instead of counting
                    // on from the 0 set at count 630.
                    if ((obj.wait_cnt[num] >= 645) && (obj.wait_cnt[num] <= 709))
                    {
                        obj.move_count[num] = 15;
                    }

                    // Counts 630 to 705 in steps of 5 place 16 balls 32 from the boss at angle π/4
                    // × (n − 2). n = 0 gives −π/2, n = 2 gives 0, and n = 8 comes back to −π/2, so
                    // the eight directions are laid twice.
                    if ((obj.wait_cnt[num] >= 630) && (obj.wait_cnt[num] <= 709) && (obj.wait_cnt[num] % 5 == 0))
                    {
                        sp = (Math.PI / 4) * (obj.bunique_cnt[num] - 2);
                        dx = Math.Cos(sp);
                        dy = Math.Sin(sp);

                        // The first eight, at counts 630–665 (offset 39 or less), stand still for
                        // 40. The second eight, at 670–705, move out at speed 8 along the same
                        // angles with end_flame 240, so each leaves from where a still ball sat.
                        if (obj.wait_cnt[num] - 630 <= 39)
                        {
                            at = Action_beffect_appear(num, "Beamball.png", 0, obj.x[num] + dx * 32, obj.y[num] + dy * 32, 0, 0, obj.direct[num], "bullet_erase.png", false, false);
                            ef.end_flame[at] = 40;

                            Action_se_player("plazma.wav");
                        }
                        else
                        {
                            at = Action_beffect_appear(num, "Beamball.png", 0, obj.x[num] + dx * 32, obj.y[num] + dy * 32, dx * 8, dy * 8, obj.direct[num], "bullet_erase.png", false, false);

                            Action_se_player("shot.wav");

                            ef.end_flame[at] = 240;
                            ef.bullet_effect[at] = "kiseki";
                            ef.bullet_efname[at] = "Beamball.png";
                        }

                        ef.blender[at] = 1;
                        ef.blend_pal[at] = 224;

                        ef.animanual[at] = true;
                        ef.anima_grafixed[at] = true;
                        ef.anima_id[at] = 0;

                        b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 8, 8, 90);
                        hit.el_vx[b_num] = 10 * obj.direct[num];
                        hit.el_vy[b_num] = 5;

                        obj.bunique_cnt[num]++;
                    }

                    if (obj.wait_cnt[num] == 710)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;
                    }

                    // Count 760: a white flash with fade_type 9. At count 768 other objects are
                    // cleared, the cursor picture map_zi is reset, and case 31 waits 60 counts
                    // before bg.
                    if (obj.wait_cnt[num] == 760)
                    {
                        flash_time = 60;
                        flash_r = 255; flash_g = 255; flash_b = 255;
                        fade_type = 9;

                        Action_se_player("iron_echo_ad.wav");
                    }

                    if (obj.wait_cnt[num] == 768)
                    {
                        Action_dispose_other(num);

                        Picture_reset(map_zi);

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 31;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0031　待機
                //-------------------------------
                case 31:
                    // Pause of 60 counts, then bg.
                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0035　突進
                //-------------------------------
                case 35:
                    // Count 1: the boss stops and bunique_cnt is cleared.
                    if (obj.wait_cnt[num] == 1)
                    {
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;

                        obj.bunique_cnt[num] = 0;
                    }

                    // Counts 90 to 160 in tens place eight gimmick 45 blocks along y 320 at x = 32
                    // + 128n: 32, 160, … up to 928.
                    if ((obj.wait_cnt[num] >= 90) && (obj.wait_cnt[num] <= 160) && (obj.wait_cnt[num] % 10 == 0))
                    {
                        mx = 32 + obj.bunique_cnt[num] * 128;
                        my = 320;

                        map_bk = 45;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.ghost[target] = true;
                        obj.function[target] = true;

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;

                        Action_se_player("launch2.wav");

                        obj.bunique_cnt[num]++;
                    }

                    // Three dashes along y 32, each starting off screen: at count 170 from x −64
                    // going right at 32, at 260 from 790 going left at −32, and at 310 from −64
                    // going right at Max_speed.
                    if ((obj.wait_cnt[num] == 170) || (obj.wait_cnt[num] == 260) || (obj.wait_cnt[num] == 310))
                    {
                        if (obj.wait_cnt[num] == 170)
                        {
                            obj.x[num] = -64;
                            obj.vx[num] = 32;
                            obj.direct[num] = 1;
                        }

                        if (obj.wait_cnt[num] == 260)
                        {
                            obj.x[num] = 790;
                            obj.vx[num] = -32;
                            obj.direct[num] = -1;
                        }

                        if (obj.wait_cnt[num] == 310)
                        {
                            obj.x[num] = -64;
                            obj.vx[num] = Max_speed;
                            obj.direct[num] = 1;
                        }

                        obj.y[num] = 32;

                        // During a dash the boss is ghost, heavy and vulnerable, in pose 4 with
                        // afterimages.
                        obj.ghost[num] = true;
                        obj.heavy[num] = true;
                        obj.invinsible[num] = false;

                        obj.stat[num] = 4;
                        obj.move_count[num] = 0;

                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;

                        Action_se_player("slash_2.wav");
                    }

                    // While dashing (counts 175–220, 265–300 and 315–380), every 5 counts a
                    // gimmick 32 goes 48 below the boss with gravity and function on. This leaves
                    // a line of them along its path.
                    if (((obj.wait_cnt[num] >= 175) && (obj.wait_cnt[num] <= 220))
                    || ((obj.wait_cnt[num] >= 265) && (obj.wait_cnt[num] <= 300))
                    || ((obj.wait_cnt[num] >= 315) && (obj.wait_cnt[num] <= 380)))
                    {
                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            mx = obj.x[num];
                            my = obj.y[num] + 48;

                            map_bk = 32;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            obj.gravity[target] = true;
                            obj.ghost[target] = true;
                            obj.function[target] = true;

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_se_player("launch2.wav");
                        }
                    }

                    // Count 240 restarts bunique_cnt for a column at the sides.
                    if (obj.wait_cnt[num] == 240)
                    {
                        obj.bunique_cnt[num] = 0;
                    }

                    // Counts 240 to 254 in steps of 2 place eight gimmick 42 blocks at y = 32(n +
                    // 1), from 32 to 256. They alternate between x 32 and x 822, and odd n face
                    // left.
                    if ((obj.wait_cnt[num] >= 240) && (obj.wait_cnt[num] <= 255) && (obj.wait_cnt[num] % 2 == 0))
                    {
                        mx = 32;
                        if (obj.bunique_cnt[num] % 2 == 1)
                        {
                            mx = 822;
                        }
                        my = 32 * (obj.bunique_cnt[num] + 1);

                        map_bk = 42;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.ghost[target] = true;
                        obj.function[target] = true;

                        if (obj.bunique_cnt[num] % 2 == 1)
                        {
                            obj.direct[target] = -1;
                        }

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;

                        Action_se_player("launch2.wav");

                        obj.bunique_cnt[num]++;
                    }

                    // Count 400: ghost blocks with id 45 or 42 get gravity with grabity_lim 20 and
                    // grabity_spd 1, so the floor row and the side blocks fall. Then bg.
                    if (obj.wait_cnt[num] == 400)
                    {
                        for (i = 0; i < object_max; i++)
                        {
                            if (obj.exist[i] == true && obj.ghost[i] == true)
                            {
                                if ((obj.id[i] == 45) || (obj.id[i] == 42))
                                {
                                    obj.gravity[i] = true;

                                    obj.grabity_lim[i] = 20;
                                    obj.grabity_spd[i] = 1;
                                }
                            }
                        }

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0040　ステージ切り替え
                //-------------------------------
                case 40:
                    // Count 1: the boss rises to y −96.
                    if (obj.wait_cnt[num] == 1)
                    {
                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], obj.x[num], -96, 30);
                    }

                    // Count 31: the overlay picture starts a two-image animation at y −480 and
                    // slides to y 240. fmes is the frame list given to Picture_animation.
                    if (obj.wait_cnt[num] == 31)
                    {
                        fmes[0] = "vall_1.png";
                        fmes[1] = "vall_2.png";
                        fmes[2] = "-1";
                        px = 320 + 107; py = -480;

                        Picture_animation(map_hyou, px, py, 255, 1, 4, fmes);

                        py = 240;
                        Picture_moveset(map_hyou, "accel", px, py, 60);
                    }

                    // Count 91 restarts the animation in place with 8 as its fourth argument
                    // instead of 4. At count 99 a third image replaces it.
                    if (obj.wait_cnt[num] == 91)
                    {
                        fmes[0] = "vall_1.png";
                        fmes[1] = "vall_2.png";
                        fmes[2] = "-1";

                        px = 320 + 107;
                        py = 240;
                        Picture_animation(map_hyou, px, py, 255, 1, 8, fmes);
                    }

                    if (obj.wait_cnt[num] == 91 + 8)
                    {
                        px = 320 + 107; py = 240;
                        Picture_set(map_hyou, "vall_3.png", px, py, 255, 1);
                    }


                    // Counts 114, 117, 120 and 123 step through images 4 to 7. str carries each
                    // name to the Picture_set below.
                    if ((obj.wait_cnt[num] >= 114) && (obj.wait_cnt[num] <= 123) && (obj.wait_cnt[num] % 3 == 0))
                    {
                        px = 320 + 107; py = 240;

                        if (obj.wait_cnt[num] == 114)
                        {
                            str = "vall_4.png";
                        }

                        if (obj.wait_cnt[num] == 117)
                        {
                            str = "vall_5.png";
                        }

                        if (obj.wait_cnt[num] == 120)
                        {
                            str = "vall_6.png";
                        }

                        if (obj.wait_cnt[num] == 123)
                        {
                            str = "vall_7.png";
                        }

                        Picture_set(map_hyou, str, px, py, 255, 1);
                    }


                    // Count 124: other objects are cleared, object_stop is set, and the stage is
                    // reset with Action_reset_stage(5, 4, 0, true). The player is stopped in pose
                    // 0.
                    if (obj.wait_cnt[num] == 124)
                    {
                        Action_dispose_other(num);

                        back = 4;
                        object_stop = true;
                        Action_reset_stage(5, back, 0, true);

                        obj.stat[current_player] = 0;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;

                        obj.move_count[current_player] = 0;
                    }

                    // Count 140: the picture slides to x 1708, the camera is released, and case 41
                    // starts.
                    if (obj.wait_cnt[num] == 124 + 16)
                    {
                        px = 1708; py = 240;
                        Picture_moveset(map_hyou, "accel", px, py, 15);

                        cammera_fix = false;

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0041　レーザー
                //-------------------------------
                case 41:

                    // Count 1: set fall_wait, move to (64, 32), and set up the counter with
                    // boss_counter 1 and Action_counter_setup(6, 9, 0).
                    if (obj.wait_cnt[num] == 1)
                    {

                        fall_wait = true;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 64, 32, 60);

                        boss_counter = 1;
                        Action_counter_setup(6, 9, 0);

                        Action_se_player("launch2.wav");
                    }


                    // Count 81: pose 60, a rise off screen, and a vertical laser attached 48 above
                    // the boss in child_ef column 2, with laser_vy 32 and deadline set. Its bullet
                    // passes element 2 instead of the boss's element.
                    if (obj.wait_cnt[num] == 60 + 21)
                    {
                        obj.stat[num] = 60;
                        obj.move_count[num] = 0;

                        # region "レーザー搭乗"
                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], obj.x[num], -96, 30);

                        at = Action_laseref_appear(num, "laser.png", 0, obj.x[num], obj.y[num] - 48, 16.0, 1, obj.direct[num], "", false, false);

                        obj.child_ef[num, laser_slot] = at;
                        ef.blender[at] = 2;
                        ef.blend_pal[at] = 192;
                        ef.bullet_type[at] = "laser_v";
                        ef.laser_vy[at] = 32;

                        ef.front[at] = false;

                        ef.deadline[at] = true;

                        b_num = Action_bullet_appear(2, at, 3, 0, 0, 32, 32, 120);
                        hit.el_vx[b_num] = 10 * obj.direct[num];
                        hit.el_vy[b_num] = 5;

                        cam_type = "shake_x";
                        cameffe_cnt = 0;
                        cameff_time = 30;
                        cam_shake_max = 15;

                        Action_se_player("shootup.wav");
                        #endregion
                    }

                    // Count 111 gives the laser vx 4.
                    if (obj.wait_cnt[num] == 60 + 21 + 30)
                    {
                        ef.vx[obj.child_ef[num, laser_slot]] = 4;
                    }

                    // These checks run on every call, not at a set count. With the player alive,
                    // pose 8 together with fall_dmgend ends the round as a loss. With hp below 1,
                    // fall_wait is cleared and map_restart is set instead.
                    if (obj.hp[current_player] >= 1)
                    {
                        if ((obj.stat[current_player] == 8) && (fall_dmgend == true))
                        {
                            game_success = false;

                            obj.invinsible[current_player] = true;
                            obj.inv_count[current_player] = 0;
                            obj.inv_limit[current_player] = 0;

                            obj.move_count[num] = 0;
                            obj.wait_cnt[num] = 0;
                            obj.order_line[num] += 1;
                        }
                    }
                    else
                    {
                        fall_wait = false;
                        map_restart = true;
                    }

                    // A value of 1 or more in mat.material_num[9] ends the round as a win. Either
                    // ending makes the player invinsible with inv_count and inv_limit 0 and moves
                    // on to case 42 with counters cleared.
                    if (mat.material_num[9] >= 1)
                    {
                        game_success = true;

                        obj.invinsible[current_player] = true;
                        obj.inv_count[current_player] = 0;
                        obj.inv_limit[current_player] = 0;

                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }


                    break;
                //-------------------------------

                //-------------------------------
                //0042　ゲーム終了
                //-------------------------------
                case 42:

                    // Count 1: two pictures slide in from y −480 to 240.
                    if (obj.wait_cnt[num] == 1)
                    {

                        //検証画像出現
                        px = 320 + 107;
                        str = "valletta_minigame.png";
                        Picture_set(map_hinamori, "Hinamori_bg.png", px, -480, 255, 1);
                        Picture_set(map_hyou, str, px, -480, 255, 1);

                        Picture_moveset(map_hinamori, "accel", px, 240, 60);
                        Picture_moveset(map_hyou, "accel", px, 240, 60);
                    }

                    // Count 61: other objects and the laser are removed, and the stage is reset
                    // with back 5 after a win or 4 after a loss.
                    if (obj.wait_cnt[num] == 1 + 60)
                    {
                        Action_dispose_other(num);
                        Action_effect_dispose(obj.child_ef[num, laser_slot]);

                        back = 5;
                        if (game_success == false)
                        {
                            back = 4;
                        }

                        object_stop = true;
                        Action_reset_stage(5, back, 0, true);

                        obj.stat[current_player] = 0;
                        obj.vx[current_player] = 0;
                        obj.vy[current_player] = 0;

                        obj.move_count[current_player] = 0;
                    }

                    // Count 80: both pictures slide away. A win goes to bg with the camera fixed
                    // at the origin again; a loss returns to case 41 for another try.
                    if (obj.wait_cnt[num] == 80)
                    {
                        px = 1708; py = 240;
                        Picture_moveset(map_hinamori, "accel", px, py, 15);
                        Picture_moveset(map_hyou, "accel", px, py, 15);

                        obj.wait_cnt[num] = 0;

                        if (game_success == true)
                        {
                            obj.order_line[num] = bg;

                            cammera_fix = true;

                            obj.x[cammera_obj] = 0;
                            obj.y[cammera_obj] = 0;
                            //画面固定
                        }

                        if (game_success == false)
                        {
                            obj.order_line[num] = 41;
                        }
                    }


                    break;
                //-------------------------------

                //-------------------------------
                //0045　ジャンプ攻撃
                //-------------------------------
                case 45:

                    // Count 10: move to (726, 256). At count 40 gravity goes on and ghost goes
                    // off, so the boss can land.
                    if (obj.wait_cnt[num] == 10)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 726, 256, 30);
                    }

                    if (obj.wait_cnt[num] == 40)
                    {
                        obj.gravity[num] = true;

                        obj.ghost[num] = false;
                    }
                    // Counts 60 and 135 set order_name "jump" with grabity_lim 7.2 and grabity_spd
                    // 0.5, facing left and then right. At count 110 vx is −32.
                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.order_name[num] = "jump";

                        obj.grabity_lim[num] = 7.2; obj.grabity_spd[num] = 0.5;

                        obj.move_count[num] = 0;

                        obj.direct[num] = -1;
                    }

                    if (obj.wait_cnt[num] == 110)
                    {
                        obj.vx[num] = -32;
                    }


                    if (obj.wait_cnt[num] == 135)
                    {
                        obj.order_name[num] = "jump";

                        obj.grabity_lim[num] = 7.2; obj.grabity_spd[num] = 0.5;

                        obj.move_count[num] = 0;

                        obj.direct[num] = 1;
                    }

                    // Count 200: the boss faces the player and rushes to a point 48 short of them
                    // on its own side.
                    if (obj.wait_cnt[num] == 200)
                    {
                        obj.direct[num] = 1;
                        if (obj.x[num] > obj.x[current_player])
                        {
                            obj.direct[num] = -1;
                        }

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        obj.x[current_player] - 48 * obj.direct[num], obj.y[current_player], 15);
                    }


                    // Counts 90 and 150: a hop back with vx −10 × direct and vy −10, heavier
                    // gravity (12, 1.5), and three spikes fired.
                    if ((obj.wait_cnt[num] == 90) || (obj.wait_cnt[num] == 90 + 60))
                    {
                        obj.order_name[num] = "";

                        obj.vx[num] = (-10) * obj.direct[num];
                        obj.vy[num] = -10;

                        obj.grabity_lim[num] = 12; obj.grabity_spd[num] = 1.5;

                        for (i = 0; i < 3; i++)
                        {
                            // The spike angles are π/8, 3π/16 and π/4, from 22.5° to 45°, with sin
                            // positive. x is mirrored by obj.direct.
                            sp = Math.PI * i / 16.0 + (Math.PI / 8);
                            dis = Max_speed;

                            dx = obj.direct[num] * dis * Math.Cos(sp);
                            dy = dis * Math.Sin(sp);

                            at = Action_beffect_appear(num, "toge.png", 1 + 1, obj.x[num] + (4 * obj.direct[num]), obj.y[num] + 4, dx, dy, obj.direct[num], "bullet_erase.png", true, false);

                            ef.blender[at] = 1;
                            ef.blend_pal[at] = 255;

                            ef.animanual[at] = true;
                            ef.end_flame[at] = 60;

                            // ef.angle is negated when facing left, matching the mirrored x speed.
                            if (obj.direct[num] == 1)
                            {
                                ef.angle[at] = sp;
                            }
                            else
                            {
                                ef.angle[at] = (-sp);
                            }


                            b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 32, 32, 30);
                            // Math.Sign(sp) is 1 for these positive angles, so el_vy is 5 for all
                            // three spikes.
                            hit.el_vx[b_num] = 10 * obj.direct[num] * Math.Cos(sp); hit.el_vy[b_num] = 5 * Math.Sign(sp);
                            hit.power[b_num] = 3;
                            hit.type[b_num] = 2;
                        }

                        Action_se_player("slash_2.wav");
                    }


                    // Count 230: pose 36 with gravity on.
                    if (obj.wait_cnt[num] == 90 + 90 + 50)
                    {
                        obj.stat[num] = 36;
                        obj.move_count[num] = 0;

                        obj.gravity[num] = true;
                    }

                    // Window 230–291. At count 231 the boss hops (vy −10, grabity_spd 0.7), and a
                    // landing sets pose 36 again. On ground, vx is 1 × direct through count 270
                    // and 0 from 271.
                    if ((obj.wait_cnt[num] >= 90 + 90 + 50) && (obj.wait_cnt[num] <= 90 + 90 + 50 + 1 + 40 + 20))
                    {
                        if (obj.wait_cnt[num] == (90 + 90 + 50 + 1))
                        {
                            obj.vy[num] = -10;

                            obj.grabity_lim[num] = 7.2; obj.grabity_spd[num] = 0.7;

                        }

                        if (obj.landing[num] == true)
                        {
                            obj.stat[num] = 36;
                            obj.move_count[num] = 0;
                        }


                        if (((obj.wait_cnt[num] >= 90 + 90 + 50 + 1)) && (obj.wait_cnt[num] <= 90 + 90 + 50 + 1 + 20 + 19) && (obj.land[num] == true))
                        {
                            obj.vx[num] = 1 * obj.direct[num];
                        }

                        if ((obj.wait_cnt[num] >= 90 + 90 + 50 + 1 + 20 + 20) && (obj.land[num] == true))
                        {
                            obj.vx[num] = 0;
                        }


                        // Counts 230–284 (the outer window starts at 230): each call places one
                        // short spike effect ahead of the boss. Count mod 3 picks one of three
                        // spots: 44 ahead at −20, 52 ahead at +12, or 60 ahead at −4. The sound
                        // plays on the first spot of each three.
                        if ((obj.wait_cnt[num] >= 221) && (obj.wait_cnt[num] <= 284))
                        {
                            mx = 0;
                            my = 0;

                            if ((obj.wait_cnt[num] % 3) == 0)
                            {
                                mx = (int)obj.x[num] + (44 * obj.direct[num]);
                                my = ((int)obj.y[num] - 20);

                                Action_se_player("draw.wav");
                            }

                            if ((obj.wait_cnt[num] % 3) == 1)
                            {
                                mx = (int)obj.x[num] + (52 * obj.direct[num]);
                                my = ((int)obj.y[num] + 12);
                            }

                            if ((obj.wait_cnt[num] % 3) == 2)
                            {
                                mx = (int)obj.x[num] + (60 * obj.direct[num]);
                                my = ((int)obj.y[num] - 4);
                            }


                            at = Action_effect_appear(num, "toge.png", 0, mx, my, Max_speed * obj.direct[num], 0, obj.direct[num]);

                            ef.blender[at] = 1;
                            ef.blend_pal[at] = 255;
                            ef.animanual[at] = true;
                            ef.anima_id[at] = 1;

                            // end_flame 3 keeps each spike very brief. Its hit box is 32×32 with
                            // power 2 and the value 30 passed as its last argument.
                            ef.end_flame[at] = 3;


                            b_num = Action_hit_appear(obj.element[num], at, 3, 0, 0, 32, 32, 30);
                            hit.el_vx[b_num] = 10 * obj.direct[num]; hit.el_vy[b_num] = 5;
                            hit.power[b_num] = 2;
                            hit.type[b_num] = 2;
                        }
                    }



                    // The boss becomes vulnerable at count 250. At count 340 it returns to bg with
                    // grabity_lim 0 and grabity_spd 1.
                    if (obj.wait_cnt[num] == 250)
                    {
                        obj.invinsible[num] = false;
                    }

                    if (obj.wait_cnt[num] == 340)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;

                        obj.grabity_lim[num] = 0;
                        obj.grabity_spd[num] = 1;
                    }

                    break;
                //-------------------------------


                //-------------------------------
                //0050　ポインティングポイント
                //-------------------------------
                case 50:
                    // Count 40: move to (427, 96).
                    if (obj.wait_cnt[num] == 40)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 96, 60);
                    }

                    // Count 120: Bearhand_create makes the bear_l hand at offset (24, −48) with
                    // handle 7 and the bear_r hand at (−24, −48) with handle 3. Both get blend
                    // mode 2, pal 255, pal_decrece and pal_add 16.
                    if (obj.wait_cnt[num] == 120)
                    {
                        mx = 24; my = -48;

                        Bearhand_create(num, bear_limit, bear_l, mx, my, 1);

                        obj.handle[obj.child_obj[num, bear_l]] = 7;
                        obj.blender[obj.child_obj[num, bear_l]] = 2;
                        obj.blend_pal[obj.child_obj[num, bear_l]] = 255;
                        obj.pal_decrece[obj.child_obj[num, bear_l]] = true;
                        obj.pal_add[obj.child_obj[num, bear_l]] = 16;

                        mx = -24;

                        Bearhand_create(num, bear_limit, bear_r, mx, my, 1);

                        obj.handle[obj.child_obj[num, bear_r]] = 3;
                        obj.blender[obj.child_obj[num, bear_r]] = 2;
                        obj.blend_pal[obj.child_obj[num, bear_r]] = 255;
                        obj.pal_decrece[obj.child_obj[num, bear_r]] = true;
                        obj.pal_add[obj.child_obj[num, bear_r]] = 16;
                    }

                    // Count 160: both hands rise at vy −8, detached (follow off), with
                    // anima_grafixed cleared.
                    if (obj.wait_cnt[num] == 120 + 40)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                k = obj.child_obj[num, bear_r];
                            }

                            obj.vy[k] = -8;

                            obj.anima_grafixed[k] = false;
                            obj.follow[k] = false;
                        }

                        Action_se_player("swing.wav");
                    }


                    // Count 240: the left hand drops at Max_speed from y −64 above the player's x,
                    // rotated π and solid (ghost off). At 280 the right hand does the same, and
                    // the left hand heads back to (−24, −48) from the boss.
                    if (obj.wait_cnt[num] == 120 + 120)
                    {
                        k = obj.child_obj[num, bear_l];

                        obj.x[k] = obj.x[current_player];
                        obj.y[k] = -64;

                        obj.vy[k] = Max_speed;
                        obj.angle[k] = Math.PI;

                        obj.ghost[k] = false;

                        Action_se_player("swing.wav");
                    }


                    if (obj.wait_cnt[num] == 120 + 160)
                    {
                        k = obj.child_obj[num, bear_r];

                        obj.x[k] = obj.x[current_player];
                        obj.y[k] = -64;

                        obj.vy[k] = Max_speed;
                        obj.angle[k] = Math.PI;

                        obj.ghost[k] = false;

                        Action_se_player("swing.wav");

                        k = obj.child_obj[num, bear_l];


                        Action_objmove_accelpoint(k, obj.x[k], obj.y[k],
                                                        obj.x[num] - 24, obj.y[num] - 48, 60);
                    }

                    // Count 320: the right hand returns to (+24, −48). The hands reattach at 340
                    // (left) and 380 (right) with angle 0.
                    if (obj.wait_cnt[num] == 120 + 200)
                    {
                        k = obj.child_obj[num, bear_r];

                        Action_objmove_accelpoint(k, obj.x[k], obj.y[k],
                                                        obj.x[num] + 24, obj.y[num] - 48, 60);
                    }

                    if (obj.wait_cnt[num] == 120 + 220)
                    {
                        k = obj.child_obj[num, bear_l];

                        obj.angle[k] = 0;
                        obj.handle[k] = 7;
                        obj.follow[k] = true;
                    }

                    if (obj.wait_cnt[num] == 120 + 260)
                    {
                        k = obj.child_obj[num, bear_r];

                        obj.angle[k] = 0;

                        obj.handle[k] = 3;
                        obj.follow[k] = true;
                    }

                    // Count 400: both hands detach and rise again.
                    if (obj.wait_cnt[num] == 120 + 280)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                k = obj.child_obj[num, bear_r];
                            }

                            obj.vy[k] = -8;

                            obj.anima_grafixed[k] = false;
                            obj.follow[k] = false;
                        }

                        Action_se_player("swing.wav");
                    }



                    // Counts 440 and 500: the left hand sweeps in from x −64 at the player's
                    // height with vx 24, angle π/2, ghost. Counts 460 and 520 send the right hand
                    // from x 918 at −24.
                    if ((obj.wait_cnt[num] == 120 + 320) || (obj.wait_cnt[num] == 120 + 380))
                    {
                        k = obj.child_obj[num, bear_l];
                        obj.x[k] = (-64);
                        obj.y[k] = obj.y[current_player];

                        obj.vx[k] = 24;
                        obj.vy[k] = 0;

                        obj.angle[k] = Math.PI / 2;
                        obj.ghost[k] = true;

                        Action_se_player("swing.wav");
                    }

                    if ((obj.wait_cnt[num] == 120 + 340) || (obj.wait_cnt[num] == 120 + 400))
                    {
                        k = obj.child_obj[num, bear_r];
                        obj.x[k] = 918;
                        obj.y[k] = obj.y[current_player];

                        obj.vx[k] = -24;
                        obj.vy[k] = 0;

                        obj.angle[k] = -(Math.PI / 2);
                        obj.ghost[k] = true;

                        Action_se_player("swing.wav");
                    }

                    // Count 560: both hands sweep at once from opposite sides. ghost is not
                    // changed here, so it stays set from the earlier sweeps.
                    if (obj.wait_cnt[num] == 120 + 440)
                    {
                        k = obj.child_obj[num, bear_l];
                        obj.x[k] = (-64);
                        obj.y[k] = obj.y[current_player];

                        obj.vx[k] = 24;
                        obj.vy[k] = 0;

                        obj.angle[k] = Math.PI / 2;

                        k = obj.child_obj[num, bear_r];
                        obj.x[k] = 918;
                        obj.y[k] = obj.y[current_player];

                        obj.vx[k] = -24;
                        obj.vy[k] = 0;

                        obj.angle[k] = -(Math.PI / 2);

                        Action_se_player("swing.wav");
                    }


                    // Count 578: both hands stop at x 399 (343 + 56) and 455 (399 + 56), 56 apart,
                    // with handle 1, a camera shake and a sound.
                    if (obj.wait_cnt[num] == 120 + 458)
                    {

                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 0)
                            {
                                obj.x[k] = 343 + 56;
                            }
                            else
                            {
                                k = obj.child_obj[num, bear_r];
                                obj.x[k] = 399 + 56;
                            }

                            obj.anima_grafixed[k] = true;
                            obj.handle[k] = 1;

                            obj.vx[k] = 0;
                        }

                        cam_type = "shake_x";
                        cameffe_cnt = 0;
                        cameff_time = 15;
                        cam_shake_max = 8;

                        Action_se_player("beat.wav");
                    }

                    // Count 600: both hands head back above the boss and reattach at count 660.
                    if (obj.wait_cnt[num] == 120 + 480)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                k = obj.child_obj[num, bear_r];
                            }

                            mx = obj.x[num] + 24;
                            if (i == 1)
                            {
                                mx = obj.x[num] - 24;
                            }


                            Action_objmove_accelpoint(k, obj.x[k], obj.y[k],
                                                            mx, obj.y[num] - 48, 60);
                        }

                    }

                    if (obj.wait_cnt[num] == 120 + 540)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                k = obj.child_obj[num, bear_r];
                            }

                            obj.angle[k] = 0;

                            obj.handle[k] = 7;

                            if (i == 1)
                            {
                                obj.handle[k] = 3;
                            }

                            obj.follow[k] = true;

                        }
                    }


                    //羽の射出
                    if (((obj.wait_cnt[num] >= 120 + 500) && (obj.wait_cnt[num] <= 120 + 600)) && (obj.wait_cnt[num] % 4 == 1))
                    {
                        // On counts that leave 1 mod 4, from 621 to 717 (25 drops), a gimmick 47
                        // falls from y −64 at x = 32 × Next(27), which is 0 to 832.
                        double ax = (32 * (rand.Next(27)));
                        map_bk = 47;
                        target = Action_gimmick_set(map_bk, ax, -64, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);
                        obj.gravity[target] = true;
                        obj.function[target] = true;

                        Action_se_player("stardust.wav");
                    }



                    // Count 760: back to bg. Any remaining hands fall as ghosts, the columns are
                    // set to −1, and timer_set and counter_set are cleared.
                    if (obj.wait_cnt[num] == 120 + 640)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;


                        for (i = 0; i < 2; i++)
                        {
                            target = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                target = obj.child_obj[num, bear_r];
                            }

                            if (target != -1)
                            {
                                obj.gravity[target] = true;
                                obj.ghost[target] = true;

                                obj.follow[target] = false;
                            }
                        }

                        obj.child_obj[num, bear_l] = -1;
                        obj.child_obj[num, bear_r] = -1;

                        timer_set = false;
                        counter_set = false;
                    }


                    // From count 240, each call checks both hands. A landing hand gives a small
                    // camera shake, handle 1 and a sound; columns holding −1 are skipped.
                    if (obj.wait_cnt[num] >= 120 + 120)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            target = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                target = obj.child_obj[num, bear_r];
                            }

                            if ((target != -1) && (obj.landing[target] == true))
                            {
                                cam_type = "shake_x";
                                cameffe_cnt = 0;
                                cameff_time = 3;
                                cam_shake_max = 4;

                                obj.anima_grafixed[target] = true;
                                obj.handle[target] = 1;

                                Action_se_player("beat.wav");
                            }
                        }
                    }



                    break;
                //-------------------------------

                //-------------------------------
                //0055　ポインティングポイント'
                //-------------------------------
                case 55:
                    if (obj.wait_cnt[num] == 40)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 96, 60);
                    }

                    // Count 120: i runs over columns 1 and 2, so one loop makes both hands with
                    // the same settings as case 50.
                    if (obj.wait_cnt[num] == 120)
                    {
                        for (i = bear_l; i < bear_r + 1; i++)
                        {
                            mx = 24;
                            if (i == bear_r)
                            {
                                mx = -24;
                            }
                            my = -48;

                            Bearhand_create(num, bear_limit, i, mx, my, 1);
                            obj.handle[obj.child_obj[num, i]] = 7;

                            if (i == bear_r)
                            {
                                obj.handle[obj.child_obj[num, i]] = 3;
                            }

                            obj.blender[obj.child_obj[num, i]] = 2;
                            obj.blend_pal[obj.child_obj[num, i]] = 255;
                            obj.pal_decrece[obj.child_obj[num, i]] = true;
                            obj.pal_add[obj.child_obj[num, i]] = 16;

                        }
                    }

                    if (obj.wait_cnt[num] == 120 + 40)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                k = obj.child_obj[num, bear_r];
                            }

                            obj.vy[k] = -8;

                            obj.anima_grafixed[k] = false;
                            obj.follow[k] = false;
                        }

                        Action_se_player("swing.wav");
                    }


                    // Counts 240 and 280 drop the hands as in case 50, but here the returns to the
                    // boss get 30 instead of 60.
                    if (obj.wait_cnt[num] == 120 + 120)
                    {
                        k = obj.child_obj[num, bear_l];

                        obj.x[k] = obj.x[current_player];
                        obj.y[k] = -64;

                        obj.vy[k] = Max_speed;
                        obj.angle[k] = Math.PI;

                        obj.ghost[k] = false;

                        Action_se_player("swing.wav");
                    }


                    if (obj.wait_cnt[num] == 120 + 160)
                    {
                        k = obj.child_obj[num, bear_r];

                        obj.x[k] = obj.x[current_player];
                        obj.y[k] = -64;

                        obj.vy[k] = Max_speed;
                        obj.angle[k] = Math.PI;

                        obj.ghost[k] = false;

                        k = obj.child_obj[num, bear_l];
                        Action_se_player("swing.wav");

                        Action_objmove_accelpoint(k, obj.x[k], obj.y[k],
                                                        obj.x[num] - 24, obj.y[num] - 48, 30);
                    }

                    if (obj.wait_cnt[num] == 120 + 200)
                    {
                        k = obj.child_obj[num, bear_r];

                        Action_objmove_accelpoint(k, obj.x[k], obj.y[k],
                                                        obj.x[num] + 24, obj.y[num] - 48, 30);
                    }

                    // Count 350: the boss goes to the side away from the player. With the player
                    // left of 427 it goes to x 822 facing left, otherwise to x 32 facing right, at
                    // y 320, and both hands reattach.
                    if (obj.wait_cnt[num] == 120 + 230)
                    {


                        mx = 32;

                        obj.direct[num] = 1;

                        if (obj.x[current_player] < 427)
                        {
                            mx = 822;
                            obj.direct[num] = -1;
                        }


                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                k = obj.child_obj[num, bear_r];
                            }

                            obj.handle[k] = 7;

                            if (i == 1)
                            {
                                obj.handle[k] = 3;
                            }

                            obj.anima_grafixed[k] = true;
                            obj.follow[k] = true;
                        }

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        mx, 320, 30);
                    }



                    // Count 380: gravity on, vulnerable, and a hop back with vx −10 × direct and
                    // vy −10 in pose 54.
                    if (obj.wait_cnt[num] == 120 + 260)
                    {
                        obj.gravity[num] = true;
                        obj.invinsible[num] = false;

                        obj.vx[num] = (-10) * obj.direct[num];
                        obj.vy[num] = -10;

                        obj.stat[num] = 54;

                        obj.move_count[num] = 0;
                    }

                    // Counts 390 (left hand) and 400 (right hand) throw a hand at the player at
                    // Max_speed, aimed by Atan2. Its angle is the direction plus π/2, which gives
                    // π for a straight drop, as in the earlier drops.
                    if ((obj.wait_cnt[num] == 120 + 270) || (obj.wait_cnt[num] == 120 + 280))
                    {
                        k = obj.child_obj[num, bear_l];

                        if (obj.wait_cnt[num] == 120 + 280)
                        {
                            k = obj.child_obj[num, bear_r];
                        }


                        dx = obj.x[current_player] - obj.x[k];
                        dy = obj.y[current_player] - obj.y[k];

                        sp = Math.Atan2(dy, dx);
                        dis = Max_speed;

                        obj.vx[k] = Math.Cos(sp) * dis;
                        obj.vy[k] = Math.Sin(sp) * dis;

                        obj.angle[k] = sp + (Math.PI / 2);

                        obj.anima_grafixed[k] = false;
                        obj.follow[k] = false;

                        obj.ghost[k] = true;

                        Action_se_player("swing.wav");
                    }


                    // From count 240, a landing hand shakes the camera and also drops one gimmick
                    // 47 at a random x from 0 to 832.
                    if (obj.wait_cnt[num] >= 120 + 120)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            k = obj.child_obj[num, bear_l];

                            if (i == 1)
                            {
                                k = obj.child_obj[num, bear_r];
                            }

                            if ((k != -1) && (obj.landing[k] == true))
                            {
                                cam_type = "shake_x";
                                cameffe_cnt = 0;
                                cameff_time = 3;
                                cam_shake_max = 4;

                                obj.anima_grafixed[k] = true;
                                obj.handle[k] = 1;

                                Action_se_player("beat.wav");

                                double ax = (32 * (rand.Next(27)));
                                map_bk = 47;
                                target = Action_gimmick_set(map_bk, ax, -64, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);
                                obj.gravity[target] = true;
                                obj.function[target] = true;

                                Action_se_player("stardust.wav");
                            }
                        }
                    }



                    // Count 440: bg, with grabity_lim 0 and grabity_spd 1 restored.
                    if (obj.wait_cnt[num] == 120 + 320)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;

                        obj.grabity_lim[num] = 0;
                        obj.grabity_spd[num] = 1;
                    }
                    break;
                //-------------------------------


                //-------------------------------
                //0060　ポインティングポイント"
                //-------------------------------
                case 60:

                    // Count 1: Action_Create_uigimmick sets up the board pictures, and five
                    // gimmick 49 blocks appear at y 224, x 96 to 224.
                    if (obj.wait_cnt[num] == 1)
                    {
                        Action_Create_uigimmick(yoko_mirror, tate_mirror, mirror_picbg, mirror_l, map_pic1, map_board, map_ato);

                        for (i = 0; i < 5; i++)
                        {
                            mx = 32 * (3 + i);
                            my = 224;

                            map_bk = 49;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);


                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                        }
                        Action_se_player("launch2.wav");
                    }

                    // Counts 2 to 17 add 16 to mirror_picbg's blend_pal 16 times, 256 in all. Case
                    // 61 removes the same amount during counts 802–817.
                    if ((obj.wait_cnt[num] >= 2) && (obj.wait_cnt[num] <= 17))
                    {
                        //登場
                        pict.blend_pal[mirror_picbg] += 16;
                    }
                    // Count 18: the boss rises off screen. At count 50 picture map_pz1 slides up
                    // from y 544 to 416.
                    if (obj.wait_cnt[num] == 18)
                    {
                        //移動
                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], obj.x[num], -96, 30);
                    }
                    if (obj.wait_cnt[num] == 18 + 32)
                    {
                        Picture_set(map_pz1, "valletta_gp1.png", 790, 544, 255, 1);
                        Picture_moveset(map_pz1, "accel", 790, 416, 60);
                    }
                    // From count 80 the boss is invinsible and case 61 starts.
                    if (obj.wait_cnt[num] >= 80)
                    {
                        obj.invinsible[num] = true;

                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num]++;
                    }


                    break;
                //-------------------------------

                //-------------------------------
                //0061　レーザー
                //-------------------------------
                case 61:

                    // A scripted cursor: ccx and ccy are grid cells 32 wide. Its picture is drawn
                    // at the cell centre, cell × 32 + 16, while blocks go at cell × 32. Count 1
                    // starts it at cell (0, 10), drawn at (16, 336).
                    if (obj.wait_cnt[num] == 1)
                    {

                        ccx = 0;
                        ccy = 10;

                        Picture_set(map_zi, "cursor.png", ccx * 32 + 16, ccy * 32 + 16, 255, 1);
                    }


                    // Counts 20–151: on counts that leave 1 mod 5 a gimmick 17 goes at the cursor
                    // cell, and on counts that leave 3 the cursor moves one cell right. Counts 21
                    // to 151 give 27 blocks, cells 0 to 26 along y 320.
                    if ((obj.wait_cnt[num] >= 20) && (obj.wait_cnt[num] <= 151))
                    {
                        if ((obj.wait_cnt[num] % 5) == 1)
                        {
                            mx = 32 * ccx;
                            my = 32 * ccy;

                            map_bk = 17;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);


                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_se_player("launch2.wav");
                        }

                        if ((obj.wait_cnt[num] % 5) == 3)
                        {
                            ccx++;
                            Action_se_player("select_3.wav", 60);
                        }

                        // The picture is moved to the current cell on every call in the window, so
                        // it jumps with each cell change.
                        pict.x[map_zi] = ccx * 32 + 16;
                        pict.y[map_zi] = ccy * 32 + 16;
                    }

                    // Count 160: the cursor glides toward cell (18, 3) while map_ato and map_pz1
                    // change images.
                    if (obj.wait_cnt[num] == 160)
                    {

                        ccx = 18;
                        ccy = 3;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 60);

                        pict.handle[map_ato] = ev_data.Picture_handle("elsapa_p.png");
                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp2.png");


                    }

                    // Count 240: the player is put at cell (18, 3), pixel (576, 96). This block
                    // must run before the next one, which also fires at 240 and moves ccx and ccy
                    // to (17, 9).
                    if (obj.wait_cnt[num] == 240)
                    {
                        obj.x[current_player] = ccx * 32;
                        obj.y[current_player] = ccy * 32;

                        at = Action_effect_appear(current_player, "bomb_1.png", 0, obj.x[current_player], obj.y[current_player], 0, 0, obj.direct[current_player]);
                        ef.follow[at] = false;

                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp1.png");

                        Action_se_player("launch2.wav");
                    }

                    if (obj.wait_cnt[num] == 240)
                    {
                        ccx = 17;
                        ccy = 9;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 10);
                        pict.handle[map_ato] = ev_data.Picture_handle("ice.png");
                    }



                    // Counts 251–261 place gimmick 25 at cells 17, 18 and 19 of row 9: x 544, 576
                    // and 608 at y 288.
                    if ((obj.wait_cnt[num] >= 251) && (obj.wait_cnt[num] <= 251 + 10))
                    {
                        if ((obj.wait_cnt[num] % 5) == 1)
                        {
                            mx = 32 * ccx;
                            my = 32 * ccy;

                            map_bk = 25;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_se_player("launch2.wav");
                        }

                        if ((obj.wait_cnt[num] % 5) == 3)
                        {
                            ccx++;
                            Action_se_player("select_3.wav", 60);
                        }

                        pict.x[map_zi] = ccx * 32 + 16;
                        pict.y[map_zi] = ccy * 32 + 16;
                    }


                    // Count 270: the cursor goes to (13, 0).
                    if (obj.wait_cnt[num] == 270)
                    {
                        ccx = 13;
                        ccy = 0;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 10);
                        pict.handle[map_ato] = ev_data.Picture_handle("block.png");
                    }


                    // Counts 281–316 place eight gimmick 49 blocks down column 13 (x 416), rows 0
                    // to 7 (y 0 to 224). The cursor steps down on counts that leave 3 mod 5.
                    if ((obj.wait_cnt[num] >= 280) && (obj.wait_cnt[num] <= 316))
                    {
                        if ((obj.wait_cnt[num] % 5) == 1)
                        {
                            mx = 32 * ccx;
                            my = 32 * ccy;

                            map_bk = 49;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_se_player("launch2.wav");
                        }

                        if ((obj.wait_cnt[num] % 5) == 3)
                        {
                            ccy++;
                            Action_se_player("select_3.wav", 60);
                        }

                        pict.x[map_zi] = ccx * 32 + 16;
                        pict.y[map_zi] = ccy * 32 + 16;
                    }

                    // Count 330: the cursor goes to (4, 4). At count 390 the player is put there,
                    // at pixel (128, 128).
                    if (obj.wait_cnt[num] == 330)
                    {
                        ccx = 4;
                        ccy = 4;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 60);

                        pict.handle[map_ato] = ev_data.Picture_handle("elsapa_p.png");
                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp3.png");
                    }


                    if (obj.wait_cnt[num] == 390)
                    {
                        obj.x[current_player] = ccx * 32;
                        obj.y[current_player] = ccy * 32;

                        at = Action_effect_appear(current_player, "bomb_1.png", 0, obj.x[current_player], obj.y[current_player], 0, 0, obj.direct[current_player]);
                        ef.follow[at] = false;

                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp1.png");

                        Action_se_player("launch2.wav");

                    }

                    // Count 400: the cursor goes to (0, 8).
                    if (obj.wait_cnt[num] == 400)
                    {
                        ccx = 0;
                        ccy = 8;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 10);
                        pict.handle[map_ato] = ev_data.Picture_handle("block.png");

                        Action_se_player("select_3.wav", 60);
                    }


                    // Count 411 places gimmick 49 at (0, 8). After the cursor moves up at 413,
                    // count 416 places gimmick 58 at (0, 7) with function on. Each is stored in
                    // the luggage column, which ends up holding the 58.
                    if ((obj.wait_cnt[num] >= 410) && (obj.wait_cnt[num] <= 416))
                    {
                        if ((obj.wait_cnt[num] % 5) == 1)
                        {
                            mx = 32 * ccx;
                            my = 32 * ccy;

                            map_bk = 49;
                            if (obj.wait_cnt[num] == 416)
                            {
                                map_bk = 58;
                            }
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            if (obj.wait_cnt[num] == 416)
                            {
                                obj.function[target] = true;
                            }

                            obj.direct[target] = 1;
                            obj.child_obj[num, luggage] = target;

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_se_player("launch2.wav");
                        }

                        if ((obj.wait_cnt[num] % 5) == 3)
                        {
                            ccy--;

                            pict.handle[map_ato] = ev_data.Picture_handle("Rainbowdai.png");
                            Action_se_player("select_3.wav", 60);
                        }

                        pict.x[map_zi] = ccx * 32 + 16;
                        pict.y[map_zi] = ccy * 32 + 16;
                    }


                    // Count 450: the cursor moves up to row 6 (y 192).
                    if (obj.wait_cnt[num] == 450)
                    {
                        ccy--;

                        Action_se_player("select_3.wav", 60);

                        pict.handle[map_ato] = ev_data.Picture_handle("toge_m.png");
                        pict.x[map_zi] = ccx * 32 + 16;
                        pict.y[map_zi] = ccy * 32 + 16;
                    }

                    // Count 460: gimmick 17 goes at (0, 6), and the 58 placed at 416 is removed
                    // through the luggage column.
                    if (obj.wait_cnt[num] == 460)
                    {
                        mx = 32 * ccx;
                        my = 32 * ccy;

                        map_bk = 17;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;


                        Action_se_player("launch2.wav");


                        Action_object_dispose(obj.child_obj[num, luggage]);
                    }

                    // Count 470: the cursor goes to (13, 7). At count 500 a gimmick 54 goes at
                    // (416, 224) facing left.
                    if (obj.wait_cnt[num] == 470)
                    {

                        ccx = 13;
                        ccy = 7;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 30);

                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp2.png");
                        pict.handle[map_ato] = ev_data.Picture_handle("mirror.png");
                    }

                    if (obj.wait_cnt[num] == 500)
                    {
                        mx = 32 * ccx;
                        my = 32 * ccy;

                        map_bk = 54;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.direct[target] = -1;

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;


                        Action_se_player("launch2.wav");
                    }

                    // Count 520: the cursor goes to (13, 2). At count 550 a gimmick 55 goes at
                    // (416, 64) with its default facing.
                    if (obj.wait_cnt[num] == 520)
                    {

                        ccx = 13;
                        ccy = 2;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 30);

                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp1.png");
                        pict.handle[map_ato] = ev_data.Picture_handle("mirror_s.png");
                    }


                    if (obj.wait_cnt[num] == 550)
                    {
                        mx = 32 * ccx;
                        my = 32 * ccy;

                        map_bk = 55;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;


                        Action_se_player("launch2.wav");
                    }

                    // Count 560: the cursor goes to (24, 2), and at 570 a gimmick 55 goes at (768,
                    // 64) facing left. Count 580 moves the cursor to (24, 6), and at 590 a gimmick
                    // 54 goes at (768, 192) facing left.
                    if (obj.wait_cnt[num] == 560)
                    {
                        ccx = 24;
                        ccy = 2;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 10);

                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp3.png");
                        pict.handle[map_ato] = ev_data.Picture_handle("mirror_s.png");
                    }


                    if (obj.wait_cnt[num] == 570)
                    {
                        mx = 32 * ccx;
                        my = 32 * ccy;

                        map_bk = 55;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.direct[target] = -1;

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;


                        Action_se_player("launch2.wav");
                    }


                    if (obj.wait_cnt[num] == 580)
                    {

                        ccx = 24;
                        ccy = 6;

                        Picture_moveset(map_zi, "accel", ccx * 32 + 16, ccy * 32 + 16, 10);

                        pict.handle[map_pz1] = ev_data.Picture_handle("valletta_gp1.png");
                        pict.handle[map_ato] = ev_data.Picture_handle("mirror.png");
                    }


                    if (obj.wait_cnt[num] == 590)
                    {
                        mx = 32 * ccx;
                        my = 32 * ccy;

                        map_bk = 54;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.direct[target] = -1;

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;


                        Action_se_player("launch2.wav");
                    }


                    // Count 780: white flash. At count 788 other objects are cleared and the
                    // cursor picture is reset.
                    if (obj.wait_cnt[num] == 780)
                    {
                        flash_time = 60;
                        flash_r = 255; flash_g = 255; flash_b = 255;
                        fade_type = 9;

                        Action_se_player("iron_echo_ad.wav");
                    }

                    if (obj.wait_cnt[num] == 788)
                    {
                        Action_dispose_other(num);

                        Picture_reset(map_zi);
                    }

                    // Count 800: the board and map_pz1 slide out. During counts 802–817
                    // mirror_picbg loses the 256 it gained in case 60.
                    if (obj.wait_cnt[num] == 800)
                    {
                        //検証画像退場
                        Picture_moveset(map_board, "accel", 427, 720, 60);
                        Picture_moveset(map_pz1, "accel", 790, 544, 60);
                    }
                    if ((obj.wait_cnt[num] >= 802) && (obj.wait_cnt[num] <= 817))
                    {
                        pict.blend_pal[mirror_picbg] -= 16;
                    }

                    // Count 860 resets picture slots 0 to 127; map_zi (128) was already reset at
                    // 788.
                    if (obj.wait_cnt[num] == 860)
                    {
                        for (i = 0; i < 128; i++)
                        {
                            Picture_reset(i);
                        }
                    }

                    // Count 900: back to bg.
                    if (obj.wait_cnt[num] == 900)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0065　エルサパリエ
                //-------------------------------
                case 65:
                    // Count 18: the boss rises off screen.
                    if (obj.wait_cnt[num] == 18)
                    {
                        //移動
                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], obj.x[num], -96, 30);
                        Action_se_player("swing.wav");
                    }
                    // Count 60 places four blocks, using sp as x and dis as y. Gimmick 58 goes at
                    // (0, 117) and (822, 234), both with function on. Gimmick 49 goes at (0, 149)
                    // and (822, 266). Odd i is the right side and faces left, and dis grows by 117
                    // there.
                    if (obj.wait_cnt[num] == 60)
                    {
                        sp = 0;
                        dis = 117;

                        for (i = 0; i < 4; i++)
                        {
                            if (i % 2 == 1)
                            {
                                sp = 822;
                                dis += 117;
                            }

                            if (i == 2)
                            {
                                sp = 0;
                                dis = 149;
                            }

                            map_bk = 58;

                            if (i / 2 == 1)
                            {
                                map_bk = 49;
                            }

                            target = Action_gimmick_set(map_bk, sp, dis, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            obj.ghost[target] = true;

                            if ((i / 2) == 0)
                            {
                                obj.function[target] = true;
                            }

                            if (i % 2 == 1)
                            {
                                obj.direct[target] = -1;
                            }


                            at = Action_effect_appear(target, "bomb_1.png", 0, sp, dis, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_se_player("launch2.wav");
                        }

                    }

                    // Count 90: the boss appears at x 822 in pose 56 and moves to (822, 72) facing
                    // left, with gravity and heavy off.
                    if (obj.wait_cnt[num] == 60 + 30)
                    {
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;

                        obj.stat[num] = 56;
                        obj.move_count[num] = 0;


                        obj.move_count[num] = 0;

                        obj.x[num] = 822;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        822, 64 + 8, 60);

                        obj.gravity[num] = false;
                        obj.heavy[num] = false;

                        obj.direct[num] = -1;
                    }

                    // Count 290: the same happens at x 32 facing right, and the boss becomes
                    // vulnerable.
                    if (obj.wait_cnt[num] == 60 + 230)
                    {
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;

                        obj.stat[num] = 56;
                        obj.move_count[num] = 0;


                        obj.x[num] = 32;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num],
                                                        32, 64 + 8, 60);

                        obj.gravity[num] = false;
                        obj.invinsible[num] = false;

                        obj.direct[num] = 1;
                    }


                    // Windows 124–244 and 324–444. Counts that leave 4 mod 60 (124, 184, 244 and
                    // 324, 384, 444) launch a gimmick 62 from 32 ahead at vx 4 × direct with flict
                    // off. Counts that leave 30 mod 60 restart move_count.
                    if (((obj.wait_cnt[num] >= 124) && (obj.wait_cnt[num] <= 244)) || ((obj.wait_cnt[num] >= 324) && (obj.wait_cnt[num] <= 444)))
                    {

                        if ((obj.wait_cnt[num] % 60) == 4)
                        {
                            //一定間隔でデンデン爆弾射出
                            map_bk = 62;
                            mx = obj.x[num] + (32 * obj.direct[num]);
                            my = obj.y[num];

                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);
                            obj.vx[target] = 4 * obj.direct[num];
                            obj.flict[target] = false;

                            obj.function[target] = true;

                            Action_se_player("plazma.wav");
                        }


                        //向き変更
                        if ((obj.wait_cnt[num] % 60) == 30)
                        {
                            obj.move_count[num] = 0;
                        }
                    }



                    // Count 260: the boss rises between the two sides. Count 440 sets pose 6.
                    if (obj.wait_cnt[num] == 260)
                    {
                        Action_objmove_straightpoint(num, obj.x[num], obj.y[num], obj.x[num], -96, 30);
                        Action_se_player("swing.wav");
                    }

                    if (obj.wait_cnt[num] == 60 + 380)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;
                    }

                    // Count 480 turns on function for every existing gimmick with id 49, not only
                    // the ones placed here, then goes to bg.
                    if (obj.wait_cnt[num] == 480)
                    {
                        # region "造った床を解除"

                        for (i = 0; i < object_max; i++)
                        {
                            if (obj.exist[i] == true && obj.id[i] == 49)
                            {
                                obj.function[i] = true;
                            }
                        }
                        #endregion

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0070　移動
                //-------------------------------
                case 70:

                    // Count 10: the boss stops, takes pose 6 and moves to (427, 96) with gravity
                    // and heavy off.
                    if (obj.wait_cnt[num] == 0 + 10)
                    {
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;

                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 96, 60);
                        obj.gravity[num] = false;
                        obj.heavy[num] = false;
                    }

                    // Count 70 picks 71 to 77 at random; Next(7) gives 0 to 6.
                    if (obj.wait_cnt[num] == 70)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 71 + (rand.Next(7));
                    }

                    break;

                //-------------------------------

                //-------------------------------
                //0071　ビーム１
                //-------------------------------
                case 71:
                    // Count 1: the boss moves to (790, 128) or (64, 128) at random.
                    if (obj.wait_cnt[num] == 1)
                    {
                        i = rand.Next(2);
                        if (i == 0)
                        {
                            Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 790, 128, 30);
                        }

                        if (i == 1)
                        {
                            Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 96 - 32, 128, 30);
                        }

                    }

                    // Count 30: pose 54. At count 37 the boss faces the centre and fires one beam
                    // ball.
                    if (obj.wait_cnt[num] == 0 + 30)
                    {
                        obj.stat[num] = 54;

                        obj.move_count[num] = 0;
                    }

                    if (obj.wait_cnt[num] == 0 + 30 + 7)
                    {
                        if (obj.x[num] < (320 + 107))
                        {
                            obj.direct[num] = 1;
                        }
                        if (obj.x[num] > (320 + 107))
                        {
                            obj.direct[num] = -1;
                        }

                        // sp is the ball's speed here: 8 without hearts, 6 with any.
                        sp = 8;
                        if (heart_cnt >= 1)
                        {
                            sp = 6;
                        }

                        at = Action_beffect_appear(num, "Beamball.png", 0, obj.x[num] + (32 * obj.direct[num]), obj.y[num], obj.direct[num] * sp, 0, obj.direct[num], "bullet_erase.png", false, false);

                        // The ball's slot is stored in child_ef column 2, so later calls can steer
                        // it.
                        obj.child_ef[num, element] = at;

                        ef.blender[at] = 1;
                        ef.blend_pal[at] = 160 + 64;

                        ef.animanual[at] = true;
                        ef.anima_grafixed[at] = true;
                        ef.anima_id[at] = 0;
                        ef.end_flame[at] = 300;
                        ef.bullet_effect[at] = "kiseki";
                        ef.bullet_efname[at] = "Beamball.png";

                        b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 8, 8, 300);
                        hit.el_vx[b_num] = 10 * obj.direct[num];
                        hit.el_vy[b_num] = 5;


                        Action_se_player("plazma.wav");


                        cam_type = "shake_y";
                        cameffe_cnt = 0;
                        cameff_time = 10;
                        cam_shake_max = 10;

                        obj.bunique_cnt[num] = 0;
                    }

                    // Counts 37–337 steer the ball toward the player by placing a gimmick 54 or 55
                    // just ahead of it. With bunique_cnt even, the code waits until the ball's x
                    // is within 8 of the player's; with it odd, it waits for y within 8. Each
                    // placement increments bunique_cnt, so the checks alternate x, y, x, and so
                    // on.
                    if ((obj.wait_cnt[num] >= (0 + 30 + 7)) && (obj.wait_cnt[num] <= (0 + 30 + 7 + 150 + 150)))
                    {
                        at = obj.child_ef[num, element];

                        // A column holding −1 means there is no ball; break leaves the switch for
                        // this call.
                        if (at == -1)
                        {
                            break;
                        }
                        // If the player is in pose 8, the ball is disposed and wait_cnt jumps to
                        // 310. That leaves 30 counts before the cleanup at 340.
                        if (obj.stat[current_player] == 8)
                        {
                            Action_effect_dispose(at);

                            obj.wait_cnt[num] = 10 + 300;

                            break;
                        }

                        if ((obj.bunique_cnt[num] % 2) == 0)
                        {

                            // On the x check, the piece goes 8 past the ball along its x motion.
                            // It is gimmick 54 when the ball is below the player and 55 otherwise,
                            // and it faces against the ball's x motion.
                            if (Math.Abs(ef.x[at] - (obj.x[current_player])) <= 8)
                            {
                                sp = 8;

                                if (ef.vx[at] < 0)
                                {
                                    sp = (-8);
                                }



                                if (ef.y[at] > obj.y[current_player])
                                {
                                    map_bk = 54;
                                }
                                else
                                {
                                    map_bk = 55;
                                }

                                mx = ef.x[at] + sp;
                                my = ef.y[at];


                                target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                                obj.ghost[target] = true;
                                obj.direct[target] = 1;

                                if (ef.vx[at] > 0)
                                {
                                    obj.direct[target] = -1;
                                }

                                at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                                ef.follow[at] = false;

                                Action_se_player("launch2.wav");

                                obj.bunique_cnt[num]++;
                            }

                        }
                        else
                        {

                            // On the y check, the piece goes 8 past the ball along its y motion.
                            // It is gimmick 54 when the ball moves down and 55 otherwise, and it
                            // faces toward the player's side.
                            if (Math.Abs(ef.y[at] - (obj.y[current_player])) <= 8)
                            {
                                if (ef.vy[at] > 0)
                                {
                                    map_bk = 54;
                                }
                                else
                                {
                                    map_bk = 55;
                                }

                                sp = 8;
                                if (ef.vy[at] < 0)
                                {
                                    sp = (-8);
                                }

                                mx = ef.x[at];
                                my = ef.y[at] + sp;




                                target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                                obj.ghost[target] = true;
                                obj.direct[target] = 1;

                                if (ef.x[at] > obj.x[current_player])
                                {
                                    obj.direct[target] = -1;
                                }

                                at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                                ef.follow[at] = false;

                                Action_se_player("launch2.wav");

                                obj.bunique_cnt[num]++;
                            }
                        }

                    }


                    // Count 340: ghost pieces with id 54 or 55 fall with grabity_lim 20, then pt.
                    if (obj.wait_cnt[num] == 340)
                    {
                        for (i = 0; i < object_max; i++)
                        {
                            if (obj.exist[i] == true && obj.ghost[i] == true)
                            {
                                if ((obj.id[i] == 54) || (obj.id[i] == 55))
                                {
                                    obj.gravity[i] = true;

                                    obj.grabity_lim[i] = 20;
                                    obj.grabity_spd[i] = 1;
                                }
                            }
                        }

                        obj.wait_cnt[num] = 0;

                        obj.order_line[num] = pt;

                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0072　つらら
                //-------------------------------
                case 72:
                    // Count 30: pose 30. From count 45, move_count is held at 15.
                    if (obj.wait_cnt[num] == 30)
                    {
                        obj.stat[num] = 30;
                        obj.move_count[num] = 0;
                    }

                    if (obj.wait_cnt[num] >= 30 + 15)
                    {
                        obj.move_count[num] = 15;
                    }

                    // span is set to 100 on every call, before the windows below use it.
                    span = 100;

                    // Counts 60–150 in fives give 19 slots. Each shows a warning icicle (frame 5,
                    // lifetime span) at x = 48n, y 320, for n = 0 up to 18 (x 864). With any
                    // heart, counts that leave 5 mod 10 only advance n, leaving a gap every other
                    // slot.
                    if ((obj.wait_cnt[num] >= 60) && (obj.wait_cnt[num] <= 150))
                    {
                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            if (obj.wait_cnt[num] == 60)
                            {
                                obj.bunique_cnt[num] = 0;
                            }

                            if ((heart_cnt >= 1) && ((obj.wait_cnt[num] % 10) == 5))
                            {
                                obj.bunique_cnt[num]++;
                            }
                            else
                            {

                                at = Action_effect_appear(num, "turara.png", 5, 48 * obj.bunique_cnt[num], 320, 0, 0, obj.direct[num]);
                                ef.blender[at] = 1;
                                ef.blend_pal[at] = 255;

                                ef.animanual[at] = true;
                                ef.end_flame[at] = span;

                                Action_se_player("draw.wav");

                                obj.bunique_cnt[num]++;
                            }
                        }
                    }

                    // Counts 160–250 repeat the same slots with damaging icicles (frame 4, hit box
                    // 32×96, power 3). n restarts at 160, and because these counts are the warning
                    // counts plus 100, the same slots are skipped. Each damaging icicle therefore
                    // lands where a warning appeared, and the first one also shakes the camera.
                    if ((obj.wait_cnt[num] >= (60 + span)) && (obj.wait_cnt[num] <= (150 + span)))
                    {
                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            if ((heart_cnt >= 1) && ((obj.wait_cnt[num] % 10) == 5))
                            {
                                obj.bunique_cnt[num]++;
                            }
                            else
                            {

                                if (obj.wait_cnt[num] == (60 + span))
                                {
                                    obj.bunique_cnt[num] = 0;

                                    cam_type = "shake_x";
                                    cameffe_cnt = 0;
                                    cameff_time = 20;
                                    cam_shake_max = 10;
                                }

                                at = Action_effect_appear(num, "turara.png", 4, 48 * obj.bunique_cnt[num], 320, 0, 0, obj.direct[num]);
                                ef.blender[at] = 1;
                                ef.blend_pal[at] = 255;

                                b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 32, 96, 25);
                                hit.el_vx[b_num] = 5 * obj.direct[num];
                                hit.el_vy[b_num] = -20; hit.power[b_num] = 3;
                                hit.type[b_num] = 2;

                                Action_se_player("iceing.wav");

                                obj.bunique_cnt[num]++;
                            }
                        }
                    }


                    // Counts 270–360 and 370–460 do the same from the right side, at x = 854 −
                    // 48(n + 1); n = 0 gives 806.
                    if ((obj.wait_cnt[num] >= 270) && (obj.wait_cnt[num] <= 360))
                    {
                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            if ((heart_cnt >= 1) && ((obj.wait_cnt[num] % 10) == 5))
                            {
                                obj.bunique_cnt[num]++;
                            }
                            else
                            {

                                if (obj.wait_cnt[num] == 270)
                                {
                                    obj.bunique_cnt[num] = 0;
                                }

                                at = Action_effect_appear(num, "turara.png", 5, 854 - 48 * (obj.bunique_cnt[num] + 1), 320, 0, 0, obj.direct[num]);
                                ef.blender[at] = 1;
                                ef.blend_pal[at] = 255;

                                ef.animanual[at] = true;
                                ef.end_flame[at] = span;

                                Action_se_player("draw.wav");

                                obj.bunique_cnt[num]++;
                            }
                        }
                    }


                    if ((obj.wait_cnt[num] >= (270 + span)) && (obj.wait_cnt[num] <= (360 + span)))
                    {
                        if ((obj.wait_cnt[num] % 5) == 0)
                        {
                            if ((heart_cnt >= 1) && ((obj.wait_cnt[num] % 10) == 5))
                            {
                                obj.bunique_cnt[num]++;
                            }
                            else
                            {

                                if (obj.wait_cnt[num] == (270 + span))
                                {
                                    obj.bunique_cnt[num] = 0;

                                    cam_type = "shake_x";
                                    cameffe_cnt = 0;
                                    cameff_time = 20;
                                    cam_shake_max = 10;
                                }

                                at = Action_effect_appear(num, "turara.png", 4, 854 - 48 * (obj.bunique_cnt[num] + 1), 320, 0, 0, obj.direct[num]);
                                ef.blender[at] = 1;
                                ef.blend_pal[at] = 255;

                                b_num = Action_bullet_appear(obj.element[num], at, 3, 0, 0, 32, 96, 25);
                                hit.el_vx[b_num] = 5 * obj.direct[num];
                                hit.el_vy[b_num] = -20; hit.power[b_num] = 3;
                                hit.type[b_num] = 2;

                                Action_se_player("iceing.wav");

                                obj.bunique_cnt[num]++;
                            }
                        }
                    }


                    // From count 470, leftover ghost pieces with id 54 or 55 fall, then pt.
                    if (obj.wait_cnt[num] >= 470)
                    {
                        for (i = 0; i < object_max; i++)
                        {
                            if (obj.exist[i] == true && obj.ghost[i] == true)
                            {
                                if ((obj.id[i] == 54) || (obj.id[i] == 55))
                                {
                                    obj.gravity[i] = true;

                                    obj.grabity_lim[i] = 20;
                                    obj.grabity_spd[i] = 1;
                                }
                            }
                        }

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = pt;

                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0073　死ぬ気で来い
                //-------------------------------
                case 73:

                    // Count 1: the boss warps out to (256, −128). At count 30 it reappears at
                    // (790, 304) facing left, solid and with gravity, and bunique_cnt is reset.
                    if (obj.wait_cnt[num] == 1)
                    {
                        at = Action_effect_appear(num, "warp.png", 0, obj.x[num], obj.y[num] - 12, 0, 0, obj.direct[num]);
                        ef.blender[at] = 1; ef.blend_pal[at] = 192;

                        Action_se_player("warp.wav");




                        obj.x[num] = 320 - 32 - 32;
                        obj.y[num] = -128;

                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                    }

                    if (obj.wait_cnt[num] == 30)
                    {
                        obj.x[num] = 790;
                        obj.y[num] = 160 + 96 + 16 + 32;


                        at = Action_effect_appear(num, "warphole.png", 0, obj.x[num], obj.y[num], 1, 0, 0, 0, 0);
                        ef.blender[at] = 1; ef.blend_pal[at] = 192;

                        obj.ghost[num] = false;
                        obj.gravity[num] = true;

                        obj.direct[num] = -1;

                        obj.bunique_cnt[num] = 0;
                    }


                    // On a wall hit (wallflag ≥ 1) the boss bounces back with vx −5 × direct and
                    // vy −10, or −16 with hearts, and turns around. wait_cnt becomes 40, or 36
                    // with hearts, so the next dash at 45 comes 5 counts later, or 9.
                    if (obj.wallflag[num] >= 1)
                    {
                        obj.vx[num] = (-5) * obj.direct[num];
                        obj.vy[num] -= 10;

                        if (heart_cnt >= 1)
                        {
                            obj.vy[num] -= 6;
                        }

                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        Action_se_player("beat.wav");

                        cam_type = "shake_x";
                        cameffe_cnt = 0;
                        cameff_time = 10;
                        cam_shake_max = 16;


                        obj.wait_cnt[num] = 40;

                        if (heart_cnt >= 1)
                        {
                            obj.wait_cnt[num] = 36;
                        }



                        obj.direct[num] = obj.direct[num] * (-1);

                        // bunique_cnt counts wall hits. Without hearts the 7th hit finds it at 6
                        // and ends the attack. With hearts, the extra increment at 5 raises it to
                        // 6, so the 6th hit ends it.
                        if ((heart_cnt >= 1) && (obj.bunique_cnt[num] >= 5))
                        {
                            obj.bunique_cnt[num]++;
                        }

                        if (obj.bunique_cnt[num] >= 6)
                        {
                            obj.order_line[num] = pt;
                            obj.wait_cnt[num] = 0;
                        }
                        else
                        {
                            obj.gravity[num] = true;
                        }

                        obj.bunique_cnt[num]++;

                        // break leaves the switch, so a call with a bounce does nothing more.
                        break;
                    }

                    // While dashing in pose 36, each call adds a trail effect with a short hit box
                    // and keeps vx at 32 × direct, with move_count held at 10. The break skips the
                    // dash start below.
                    if (obj.stat[num] == 36)
                    {
                        at = Action_effect_appear(num, "toge_issen.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);

                        if (obj.move_count[num] == 12)
                        {
                            ef.animanual[at] = true;
                        }

                        ef.blender[at] = 1; ef.blend_pal[at] = 192;


                        b_num = Action_hit_appear(obj.element[num], at, 3, 0, 0, 32, 32, 9);
                        hit.el_vx[b_num] = (-10) * obj.direct[num]; hit.el_vy[b_num] = 5;
                        hit.type[b_num] = 2;

                        obj.vx[num] = 32 * obj.direct[num];

                        obj.move_count[num] = 10;

                        break;
                    }

                    // From count 45 a dash starts: gravity off, invinsible, vy 0 and pose 36. A
                    // 64×64 hit box is put on the boss itself with 15 as its last argument, along
                    // with afterimages and a small shake.
                    if (obj.wait_cnt[num] >= 30 + 15)
                    {
                        obj.gravity[num] = false;
                        obj.invinsible[num] = true;

                        obj.vy[num] = 0;
                        obj.stat[num] = 36;
                        obj.move_count[num] = 0;



                        b_num = Action_hit_appear(obj.element[num], num, obj.element[num], 0, 0, 64, 64, 15);
                        hit.el_vx[b_num] = (-10) * obj.direct[num]; hit.el_vy[b_num] = 5;
                        hit.power[b_num] = 4;
                        hit.type[b_num] = 2;

                        obj.zanzo[num] = true;
                        obj.zanzo_cnt[num] = 0;
                        obj.zanzo_limit[num] = 10;


                        cam_type = "shake_x";
                        cameffe_cnt = 0;
                        cameff_time = 3;
                        cam_shake_max = 4;

                        Action_se_player("slash_2.wav");
                    }


                    break;
                //-------------------------------

                //-------------------------------
                //0074　ジャミヨマユキ
                //-------------------------------
                case 74:
                    // Count 1: move to (806, 300). At count 30 the boss becomes solid.
                    if (obj.wait_cnt[num] == 1)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 806, 300, 30);
                    }

                    if (obj.wait_cnt[num] == 30)
                    {
                        obj.ghost[num] = false;
                    }


                    // Count 60: gravity off. Gimmick 11 goes at (806, 320) facing left and gimmick
                    // 51 at (48, 304) facing right, both ghost.
                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.gravity[num] = false;

                        mx = 806;
                        my = 320;

                        map_bk = 11;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.ghost[target] = true;
                        obj.gravity[target] = false;

                        obj.direct[target] = -1;


                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;

                        mx = 48;
                        my = 320 - 16;

                        map_bk = 51;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.ghost[target] = true;
                        obj.gravity[target] = false;

                        obj.direct[target] = 1;

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;

                        Action_se_player("launch2.wav");
                    }


                    // Every call clamps the boss's y to 300 and turns it left.
                    if (obj.y[num] > 300)
                    {
                        obj.y[num] = 300;

                        obj.direct[num] = -1;
                    }


                    // Counts 100–300 in twenties spawn a gimmick 32 at (806, 320) facing left.
                    // Count 180 is skipped, and with any heart so are counts that leave 20 mod 40.
                    // That gives 10 spawns without hearts and 5 with them (120, 160, 200, 240,
                    // 280). The break leaves the switch, skipping the spawn.
                    if ((obj.wait_cnt[num] >= (60 + 30)) && (obj.wait_cnt[num] <= (60 + 240)) && (obj.wait_cnt[num] % 20 == 0))
                    {
                        if ((obj.wait_cnt[num] == (60 + 120)) || ((heart_cnt >= 1) && (obj.wait_cnt[num] % 40 == 20)))
                        {
                            break;
                        }

                        mx = 806;
                        my = 320;

                        map_bk = 32;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        obj.ghost[target] = true;


                        obj.direct[target] = -1;


                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;

                        Action_se_player("launch2.wav");
                    }

                    // From count 470, ghost pieces with id 51 or 11 fall, then pt.
                    if (obj.wait_cnt[num] >= 470)
                    {
                        for (i = 0; i < object_max; i++)
                        {
                            if (obj.exist[i] == true && obj.ghost[i] == true)
                            {
                                if ((obj.id[i] == 51) || (obj.id[i] == 11))
                                {
                                    obj.gravity[i] = true;

                                    obj.grabity_lim[i] = 20;
                                    obj.grabity_spd[i] = 1;
                                }
                            }
                        }

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = pt;

                    }
                    break;
                //-------------------------------

                //-------------------------------
                //0075　デンデン爆弾１
                //-------------------------------
                case 75:
                    // Count 1: move to (32, 96).
                    if (obj.wait_cnt[num] == 1)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 32, 96, 30);
                    }

                    // Count 30 places gimmick 52 at (427, 288) and, without hearts, a second one
                    // 64 higher at (427, 224). The break here only leaves the for loop, so the
                    // sound still plays.
                    if (obj.wait_cnt[num] == 30)
                    {

                        mx = 427;
                        my = 180 + 96 + 12;
                        map_bk = 52;

                        for (i = 0; i < 2; i++)
                        {
                            if ((heart_cnt >= 1) && (i == 1))
                            {
                                break;
                            }

                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            obj.ghost[target] = true;

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            my -= 64;
                        }

                        Action_se_player("launch2.wav");
                    }


                    // Counts 90–300 in tens drop a gimmick 47 from y −64 at x 395 + 2 × Next(32),
                    // which is 395 to 457. Count 180 is skipped by leaving the switch, giving 21
                    // drops.
                    if ((obj.wait_cnt[num] >= 60 + 30) && (obj.wait_cnt[num] <= 60 + 240) && (obj.wait_cnt[num] % 10 == 0))
                    {

                        if (obj.wait_cnt[num] == 60 + 120)
                        {
                            break;
                        }

                        mx = 395 + rand.Next(32) * 2;
                        my = -64;
                        map_bk = 47;
                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);
                        obj.gravity[target] = true;
                        obj.function[target] = true;

                        Action_se_player("stardust.wav");
                    }


                    // From count 470, ghost pieces with id 52 fall, then pt.
                    if (obj.wait_cnt[num] >= 470)
                    {
                        for (i = 0; i < object_max; i++)
                        {
                            if (obj.exist[i] == true && obj.ghost[i] == true)
                            {
                                if (obj.id[i] == 52)
                                {
                                    obj.gravity[i] = true;

                                    obj.grabity_lim[i] = 20;
                                    obj.grabity_spd[i] = 1;
                                }
                            }
                        }

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = pt;

                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0076　デンデン爆弾２
                //-------------------------------
                case 76:

                    // Count 1: move to (214, 32) and clear bunique_cnt.
                    if (obj.wait_cnt[num] == 1)
                    {
                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427 - 213, 32, 30);

                        obj.bunique_cnt[num] = 0;
                    }

                    // Counts 1–56 that leave 1 mod 5 give twelve gimmick 32 blocks, stacked at x
                    // 427 from y 320 upward 32 at a time; the last is at −32.
                    if ((obj.wait_cnt[num] >= 0) && (obj.wait_cnt[num] <= 60 - 4) && (obj.wait_cnt[num] % 5 == 1))
                    {
                        mx = 427;
                        my = 320 - 32 * obj.bunique_cnt[num];
                        map_bk = 32;

                        target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                        at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                        ef.follow[at] = false;

                        Action_se_player("launch2.wav");

                        obj.bunique_cnt[num]++;
                    }

                    // Count 80 places gimmick 26 at (214, 256) and (640, 256). The boss becomes
                    // invinsible with inv_limit and inv_count 0.
                    if (obj.wait_cnt[num] == 20 + 60)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            mx = 214;
                            if (i == 1)
                            {
                                mx = 640;
                            }

                            my = 8 * 32;

                            map_bk = 26;
                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);

                            at = Action_effect_appear(target, "bomb_1.png", 0, mx, my, 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_se_player("launch2.wav");
                        }

                        obj.invinsible[num] = true;
                        obj.inv_limit[num] = 0;
                        obj.inv_count[num] = 0;
                    }


                    // Counts 91–331, every 30, give nine waves. With hearts, the waves at counts
                    // that leave 31 mod 60 (91, 151, 211, 271, 331) are skipped, leaving four.
                    // Each wave drops a row of spikes at vy 6, 32 apart, starting from x 0 or x
                    // 443 at random.
                    if ((obj.wait_cnt[num] >= 30 + 60) && (obj.wait_cnt[num] <= 30 + 60 + 240 + 30) && (obj.wait_cnt[num] % 30 == 1))
                    {
                        if ((heart_cnt >= 1) && (obj.wait_cnt[num] % 60 == 31))
                        {
                            break;
                        }

                        int side = rand.Next(2);

                        double offset = 0;
                        if (side == 1)
                        {
                            offset = 443;
                        }

                        // i stops below stage_width × 0.5, so the number of spikes in a row
                        // depends on stage_width.
                        for (i = 0; i < stage_width * 0.5; i++)
                        {
                            mx = i * 32 + offset;

                            at = Action_beffect_appear(num, "toge.png", 1 + 1, mx, -32, 0, 4 + 2, 1, "bullet_erase.png", true, false);

                            ef.blender[at] = 1;
                            ef.blend_pal[at] = 255;

                            ef.animanual[at] = true;
                            ef.end_flame[at] = 120;
                            ef.angle[at] = Math.PI / 2;

                            b_num = Action_hit_appear(obj.element[num], at, 3, 0, 0, 8, 8, 120);
                            hit.el_vx[b_num] = 10 * obj.direct[num]; hit.el_vy[b_num] = 5;
                        }
                        Action_se_player("ice_cube.wav");
                    }

                    // The boss becomes vulnerable at count 400. A flash follows at 420, and at 428
                    // other objects are cleared and the phase goes to pt.
                    if (obj.wait_cnt[num] == 400)
                    {
                        obj.invinsible[num] = false;
                    }

                    if (obj.wait_cnt[num] == 420)
                    {
                        flash_time = 60;
                        flash_r = 255; flash_g = 255; flash_b = 255;
                        fade_type = 9;

                        Action_se_player("iron_echo_ad.wav");
                    }

                    if (obj.wait_cnt[num] == 428)
                    {
                        Action_dispose_other(num);

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = pt;
                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0077　敵の落下
                //-------------------------------
                case 77:

                    // Every 30 counts from count 1 (ten spawns up to 271) an enemy of kind 22–24
                    // appears at y −32 and x 64 + 32 × Next(23), which is 64 to 768. With hearts,
                    // counts that leave 31 mod 60 are skipped, leaving 1, 61, 121, 181 and 241.
                    if ((obj.wait_cnt[num] % 30 == 1))
                    {
                        if ((heart_cnt >= 1) && (obj.wait_cnt[num] % 60 == 31))
                        {
                            break;
                        }

                        enemy_kind = 22 + rand.Next(3);
                        // chara is the graphic index looked up from the enemy's graphic name, used
                        // to pass div_x and div_y to Action_enemy_set.
                        chara = pl_data.chara_grafic_name(en_data.grafic_name[enemy_kind]);

                        int fall_dir = rand.Next(2);
                        if (fall_dir == 0)
                        {
                            fall_dir = -1;
                        }

                        mx = 64 + 32 * rand.Next(23);

                        enemy = Action_enemy_set(enemy_kind, mx, -32, pl_data.div_x[chara], pl_data.div_y[chara]);
                        // Each enemy starts in pose 46, drifting at 0.5 × the boss's facing, and
                        // faces left or right at random.
                        obj.stat[enemy] = 46;
                        obj.vx[enemy] = 0.5 * obj.direct[num];
                        obj.direct[enemy] = fall_dir;

                        Action_se_player("fall.wav");
                    }

                    // From count 300 the boss stops, takes pose 6 and goes to pt.
                    if (obj.wait_cnt[num] >= 300)
                    {
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;

                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;

                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = pt;
                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0078　無敵解除
                //-------------------------------
                case 78:

                    // Count 1 clears the invinsibility, and count 30 returns to bg. This closes
                    // the loop 70 → 71–77 → 78 → 70.
                    if (obj.wait_cnt[num] == 1)
                    {
                        obj.invinsible[num] = false;
                    }

                    if (obj.wait_cnt[num] >= 30)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = bg;
                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0080　次の荷物へ
                //-------------------------------
                case 80:

                    // Count 20: invinsible. Count 60: gravity off and a move to (427, 144). Count
                    // 90: the next act_table entry and a return to case 2.
                    if (obj.wait_cnt[num] == 20)
                    {
                        obj.invinsible[num] = true;
                        obj.inv_limit[num] = 0;
                        obj.inv_count[num] = 0;
                    }

                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.gravity[num] = false;

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 144, 30);
                    }

                    if (obj.wait_cnt[num] == 90)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 2;

                        obj.table_cnt[num]++;
                    }

                    break;
                //-------------------------------

                //-------------------------------
                //0090　黒板
                //-------------------------------
                case 90:


                    // Count 32: a white flash. At count 40 other objects are cleared and the boss
                    // stops.
                    if (obj.wait_cnt[num] == 32)
                    {
                        flash_time = 32;
                        flash_r = 255; flash_g = 255; flash_b = 255;
                        fade_type = 9;

                        fade_type = 9;

                        Action_se_player("iron_echo_ad.wav");
                    }

                    if (obj.wait_cnt[num] == 40)
                    {
                        Action_dispose_other(num);

                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                    }

                    // Count 80: zoom back with target values 0, 0 and a move to (427, 168).
                    if (obj.wait_cnt[num] == 80)
                    {
                        Action_screenzoom("straight", zoom_x, zoom_y, 0, 0, 2, 15);

                        Action_objmove_accelpoint(num, obj.x[num], obj.y[num], 427, 168, 30);
                    }

                    // Count 140 rebuilds the six heart markers around the boss at radius 96, as in
                    // case 1, in columns 2 to 7 with gravity off. bunique_cnt starts at 1 so the
                    // removal step below begins at column 2.
                    if (obj.wait_cnt[num] == 120 + 20)
                    {
                        for (i = 0; i < 6; i++)
                        {

                            if (gimmick_heart[stage[i]] == true)
                            {
                                map_bk = 16;
                            }
                            else
                            {
                                map_bk = 61;
                            }


                            sp = Math.PI * 0.33 * i;
                            double cx = Math.Cos(sp);
                            double cy = Math.Sin(sp);
                            mx = obj.x[num] + (cx * 96);
                            my = obj.y[num] + (cy * 96);

                            target = Action_gimmick_set(map_bk, mx, my, gm_data.col_x[map_bk], gm_data.col_y[map_bk]);


                            obj.child_obj[num, feather_r + i + 1] = target;
                            obj.gravity[target] = false;
                        }

                        Action_se_player("draw.wav");

                        obj.bunique_cnt[num] = 1;
                    }

                    // Count 170: pose 18.
                    if (obj.wait_cnt[num] == 120 + 30 + 20)
                    {
                        obj.stat[num] = 18;
                        obj.move_count[num] = 0;
                    }


                    // Counts 170–195 in fives remove the markers in columns feather_r + 1 to
                    // feather_r + 6 (2 to 7), one per step, each with an explosion effect.
                    if ((obj.wait_cnt[num] >= (120 + 30 + 20)) && (obj.wait_cnt[num] <= (120 + 30 + 20 + 1 + 28)) && (obj.wait_cnt[num] % 5 == 0))
                    {
                        target = obj.child_obj[num, feather_r + obj.bunique_cnt[num]];

                        if (target != -1)
                        {
                            at = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[target], obj.y[target], 0, 0, obj.direct[num]);
                            ef.follow[at] = false;

                            Action_object_dispose(target);

                        }

                        Action_se_player("damage_sl.wav");

                        obj.bunique_cnt[num]++;

                    }


                    // Count 200: gravity on, solid, vulnerable, zoom out, and bunique_cnt back to
                    // 0.
                    if (obj.wait_cnt[num] == 120 + 30 + 20 + (6 * 5))
                    {
                        obj.gravity[num] = true;
                        obj.ghost[num] = false;

                        obj.invinsible[num] = false;

                        obj.bunique_cnt[num] = 0;

                        zoom_type = "strout";
                    }

                    // Counts 200 and 205 destroy the feathers in child_ef columns 0 and 1.
                    if ((obj.wait_cnt[num] >= (120 + 30 + 20 + (6 * 5))) && (obj.wait_cnt[num] <= (120 + 30 + 20 + (6 * 5) + 9)) && (obj.wait_cnt[num] % 5 == 0))
                    {
                        at = obj.child_ef[num, feather_l + obj.bunique_cnt[num]];

                        if (at != -1)
                        {
                            target = Action_effect_appear(-1, "bomb_1.png", 0, ef.x[at], ef.y[at], 0, 0, ef.direct[num]);
                            ef.follow[target] = false;

                            Action_effect_dispose(at);
                        }

                        Action_se_player("damage_sl.wav");

                        obj.bunique_cnt[num]++;
                    }


                    // On landing the boss takes pose 6. Case 90 never changes order_line.
                    if (obj.landing[num] == true)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;
                    }

                    break;
                //-------------------------------


            }
        }
    }
}
