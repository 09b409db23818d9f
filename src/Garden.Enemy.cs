/*
 * Runs the per-frame enemy behaviour for the partial Garden class, working on parallel arrays in
 * obj that are indexed by the object number. Action_enemy_act turns the order_name text and the
 * walking flag into stat, mode, vx, vy and jump counters. Action_order_mover moves an object along
 * a path that one of the two Action_objmove_* setters has laid down. Action_enemy_program sends
 * each enemy id to its own script and then increments wait_cnt. The scripts are state machines
 * keyed on order_line that use wait_cnt and move_count as timers, and they reach the generic step
 * by writing order_name ("jump" or "") and stat.
 */
using System;
using System.Linq;
using static DxLibDLL.DX;

namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// Sets speed_r, the step multiplier used by the walk acceleration and the jump windows,
        /// and the speed cap acc_x. A "wait" order only decelerates and then returns early. Every
        /// other order falls through to the dash, walk or friction handling and then to the jump
        /// handling.
        /// </summary>
        private void Action_enemy_act(int num)
        {
            //速度倍率
            double speed_r, acc_x;
            speed_r = 1;
            acc_x = 0;
            //アクション
            if (obj.order_name[num] == "wait")
            {
                // While the wait order holds, vx moves toward zero by Friction on each call, so a
                // fast object coasts to a stop over several frames instead of halting at once.
                obj.stat[num] = 0;
                if (obj.vx[num] > Friction) obj.vx[num] -= Friction;
                if (obj.vx[num] < -Friction) obj.vx[num] += Friction;

                // Once the speed is within Friction of zero it is snapped to exactly 0, so vx
                // can't flip sign back and forth around zero. The dash mode and flict are cleared
                // at the same point.
                if (Math.Abs(obj.vx[num]) <= Friction)
                {
                    if (obj.stat[num] != 8) obj.stat[num] = 0;
                    obj.mode[num] = 0;
                    obj.flict[num] = false;
                    obj.vx[num] = 0;
                }
                // Returning here skips the walk, friction and jump steps and the jumpcnt reset on
                // landing, so a waiting object can't start a jump.
                return;
            }

            if (obj.order_name[num] == "backstep")
            {
                // Backstep does not return: stat 12 is set together with a fresh move_count, and
                // walking or friction still applies to vx in the same call.
                obj.stat[num] = 12;
                obj.move_count[num] = 0;
                obj.flict[num] = true;
            }
            if (obj.land[num] && obj.order_name[num] == "dash")
            {
                // A dash only starts on the ground. mode 2 then stays set across calls until a
                // wait order clears it once the object has stopped, so the doubled speed below
                // keeps applying through later frames.
                obj.stat[num] = 2;
                obj.mode[num] = 2;
                obj.flict[num] = true;
                obj.dashcnt[num] = 1;
            }
            if (obj.mode[num] == 2)
            {
                // In mode 2 the per-call step 0.5*speed_r becomes 1 and the jump windows below
                // grow longer. Objects with id 1 keep speed_r 1 even while dashing.
                speed_r = 2;
            }
            if (obj.mode[num] == 2 && obj.id[num] == 1)
            {
                speed_r = 1;
            }

            //actionコマンドがwalkingの時
            if (obj.walking[num])
            {
                // The walking stat follows the mode: 1 for normal movement and 2 for a dash. Other
                // modes leave stat unchanged.
                if (obj.mode[num] == 0) obj.stat[num] = 1;
                if (obj.mode[num] == 2) obj.stat[num] = 2;
                if (obj.direct[num] == 1)
                {
                    if (obj.stat[num] == 1 || obj.stat[num] == 2)
                    {
                        if (obj.id[num] != 1 || obj.slidecnt[num] == 0) obj.direct[num] = 1;
                    }
                    // Speeds up by one step on each call and then pulls back anything above the
                    // cap: twice the step on the ground, one step in the air. Example for mode 0
                    // on the ground: vx 3 becomes 3.5, which is over 3, so it drops to 2.5; the
                    // next call gives 3.0, which is not over the cap. Ground speed therefore
                    // alternates between 3.0 and 2.5, while in the air it settles at 3.0.
                    obj.vx[num] += 0.5 * speed_r;
                    //X軸移動量が３以上の場合
                    if (obj.mode[num] == 0) acc_x = 3;
                    // In mode 2 the cap is 6 and the step is 1, so ground speed alternates between
                    // 6 and 5. In any mode other than 0 or 2, acc_x stays 0, so every positive
                    // speed counts as over the cap.
                    if (obj.mode[num] == 2) acc_x = 6;
                    if (obj.vx[num] > acc_x && obj.land[num]) obj.vx[num] -= 0.5 * speed_r * 2;
                    if (obj.vx[num] > acc_x && obj.land[num] == false) obj.vx[num] -= 0.5 * speed_r;

                    if (obj.vx[num] < acc_x - 0.5 * speed_r && acc_x + 0.5 * speed_r < obj.vx[num]) obj.vx[num] = acc_x;

                }
                else if (obj.direct[num] == -1)
                {
                    if (obj.stat[num] == 1 || obj.stat[num] == 2)
                    {
                        if (obj.id[num] != 1 || obj.slidecnt[num] == 0) obj.direct[num] = -1;
                    }
                    // Mirror of the rightward branch, with negative caps of -3 or -6. Speed below
                    // the cap is pushed back up by twice the step on the ground and by one step in
                    // the air.
                    obj.vx[num] += -0.5 * speed_r;
                    //X軸移動量が-３以下の場合
                    if (obj.mode[num] == 0) acc_x = -3;
                    if (obj.mode[num] == 2) acc_x = -6;
                    if (obj.vx[num] < acc_x && obj.land[num]) obj.vx[num] += 0.5 * speed_r * 2;
                    if (obj.vx[num] < acc_x && obj.land[num] == false) obj.vx[num] += 0.5 * speed_r;
                    if (obj.vx[num] < acc_x - 0.5 * speed_r && acc_x + 0.5 * speed_r < obj.vx[num]) obj.vx[num] = acc_x;

                }
            }
            //walkingの時以外
            else
            {
                // When the object is not walking, horizontal slowing is left to Action_Frict.
                Action_Frict(num);
            }

            //ジャンプ
            if (obj.order_name[num] == "jump" && obj.jumpcnt[num] == 0 && obj.land[num] && obj.landing[num] == false)
            {
                // A jump starts only on a "jump" order while the object is landed, not in its
                // landing state, and with jumpcnt at 0. Upward speed is negative here, as the
                // scripts' own hops such as vy = -10 show.
                obj.vy[num] = Jump;
                obj.stat[num] = 5;
                obj.jumpcnt[num] = 1;
                Action_se_player("jump.wav");
            }
            else if (obj.jumpcnt[num] <= 5 + 8 * speed_r / 2 && obj.stat[num] == 5)
            {
                // This is the hold phase after takeoff while stat stays 5. For the first
                // 6*speed_r/2 counts (3 at speed_r 1, 6 at speed_r 2), vy is forced back to Jump.
                // The phase lasts while jumpcnt is at most 5+8*speed_r/2 (9 or 13), and during it
                // vy is never allowed to turn positive.
                if (obj.jumpcnt[num] <= 6 * speed_r / 2)
                {
                    obj.vy[num] = Jump;
                }
                if (obj.vy[num] >= 0) obj.vy[num] = 0;
                obj.jumpcnt[num] += 1;
            }
            if (obj.land[num])
            {
                // On the ground the counter goes back to 0, even in the same call that started a
                // jump, since land is still set then. Counting therefore really begins once the
                // object is off the ground.
                obj.jumpcnt[num] = 0;
            }

            return;
        }

        /// <summary>
        /// Sets the object's position directly from the elapsed frame count move_typecnt, not by
        /// adding velocities. A move_type that matches neither case leaves the position alone but
        /// still counts frames.
        /// </summary>
        private void Action_order_mover(int num)
        {
            int nt;
            nt = 0;
            switch (obj.move_type[num])
            {
                case "accel":
                    // For "accel", Accel_mover gives each axis from its start, its initial
                    // velocity and its acceleration at frame move_typecnt. The velocities come
                    // from Action_objmove_accelpoint.
                    obj.x[num] = Accel_mover(obj.move_stx[num], obj.move_ivx[num], obj.move_acx[num], obj.move_typecnt[num]);
                    obj.y[num] = Accel_mover(obj.move_sty[num], obj.move_ivy[num], obj.move_acy[num], obj.move_typecnt[num]);
                    break;
                case "straight":
                    nt = obj.move_typecnt[num];
                    // For "straight" the path is linear interpolation: with stx 0, enx 100, endf
                    // 50 and nt 10, x = 0 + 100*10/50 = 20. The arithmetic is done in double, so a
                    // move_endf of 0 gives an infinite or NaN position rather than an exception.
                    obj.x[num] = obj.move_stx[num] + (obj.move_enx[num] - obj.move_stx[num]) * nt / obj.move_endf[num];
                    obj.y[num] = obj.move_sty[num] + (obj.move_eny[num] - obj.move_sty[num]) * nt / obj.move_endf[num];
                    break;
            }
            // On the call where the count equals move_endf, a straight move sits exactly on its
            // end point. Clearing move_type then stops later calls from moving the object, and
            // both velocities are zeroed. Gravity is not restored here, so the caller has to turn
            // it back on.
            if (obj.move_endf[num] == obj.move_typecnt[num])
            {
                obj.move_type[num] = "";
                obj.vx[num] = 0;
                obj.vy[num] = 0;
            }
            obj.move_typecnt[num] += 1;
        }

        /// <summary>
        /// Stores the endpoints and the duration, and gets the initial velocities and accelerations
        /// from Accel_culcurater as [ivx, ivy, acx, acy]. Gravity is turned off so that it does not
        /// pull against the computed path.
        /// </summary>
        private void Action_objmove_accelpoint(int num, double _stx, double _sty, double _enx, double _eny, int _time)
        {
            obj.move_stx[num] = _stx;
            obj.move_sty[num] = _sty;
            obj.move_enx[num] = _enx;
            obj.move_eny[num] = _eny;
            double[] ac = Accel_culcurater(obj.move_stx[num], obj.move_sty[num], obj.move_enx[num], obj.move_eny[num], _time);
            obj.move_type[num] = "accel";
            obj.move_typecnt[num] = 0;
            obj.move_endf[num] = _time;
            obj.move_ivx[num] = ac[0];
            obj.move_ivy[num] = ac[1];
            obj.move_acx[num] = ac[2];
            obj.move_acy[num] = ac[3];

            obj.gravity[num] = false;
        }

        /// <summary>
        /// Same setup as the accel version, but only the endpoints and the duration are needed,
        /// because the straight case interpolates between them.
        /// </summary>
        private void Action_objmove_straightpoint(int num, double _stx, double _sty, double _enx, double _eny, int _time)
        {
            obj.move_stx[num] = _stx;
            obj.move_sty[num] = _sty;
            obj.move_enx[num] = _enx;
            obj.move_eny[num] = _eny;
            obj.move_type[num] = "straight";
            obj.move_typecnt[num] = 0;
            obj.move_endf[num] = _time;

            obj.gravity[num] = false;
        }

        /// <summary>
        /// ids 22, 23 and 24 share the motiusagi_w script. Any id not listed runs no script but
        /// still gets its wait_cnt advanced.
        /// </summary>
        private void Action_enemy_program(int num)
        {
            switch (obj.id[num])
            {
                case 4:
                    Action_grasscutter(num);
                    break;

                case 8:
                    Action_jellyfish(num);
                    break;

                case 14:
                    Action_ratning(num);
                    break;
                case 16:
                    Action_presspump(num);
                    break;
                case 17:
                    Action_shoppingmole(num);
                    break;

                case 18:
                    Action_shibakari(num);
                    break;
                case 19:
                    Action_osprey(num);
                    break;
                case 20:
                    Action_protpump(num);
                    break;

                case 21:
                    Action_Hinamori(num);
                    break;
                case 22:
                    Action_motiusagi_w(num);
                    break;
                case 23:
                    Action_motiusagi_w(num);
                    break;
                case 24:
                    Action_motiusagi_w(num);
                    break;
                case 25:
                    Action_Motiline(num);
                    break;
                case 26:
                    Action_Motiking(num);
                    break;
                case 27:
                    Action_kinghand(num);
                    break;
                case 28:
                    Action_Dolce_order(num);
                    break;

                case 30:
                    Action_valletta_order(num);
                    break;

            }
            // This runs after the script, so a script that sets wait_cnt to 0 sees 1 on its next
            // call. For example, a state that waits for ">= 60" after a reset fires on the 60th
            // call after it.
            obj.wait_cnt[num] += 1;
        }

        private void Action_grasscutter(int num)
        {
            // The first time hp falls to 20 or below, hp is held at 20 and the script jumps to the
            // final-attack state 9. Final_attack makes this happen only once, so after the final
            // sequence loops back to state 2, hp can fall further without triggering it again.
            if (obj.hp[num] <= 20 && obj.Final_attack[num] == false)
            {
                obj.hp[num] = 20;
                obj.order_line[num] = 9;
                obj.Final_attack[num] = true;
            }

            int objnum;
            int cur;
            switch (obj.order_line[num])
            {
                case 0:
                    // Intro state: a stat-46 animation with invincibility set through inv_count 1
                    // and inv_limit 81. It moves on at once, and state 1 waits on move_count.
                    obj.stat[num] = 46;
                    obj.move_count[num] = 0;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 81;
                    obj.order_line[num] += 1;
                    break;
                case 1:
                    // The saw sound is timed to move_count 73 of the intro animation, and idle
                    // starts at 80 with every counter reset.
                    if (obj.move_count[num] == 73) Action_se_player("chain_saw_v.wav");
                    if (obj.move_count[num] >= 80)
                    {
                        obj.stat[num] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 2:
                    if (obj.wait_cnt[num] >= 60)
                    {
                        // After 60 idle calls the script only asks for a jump. Action_enemy_act
                        // performs it, provided the object is landed.
                        obj.order_name[num] = "jump";
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 3:
                    if (obj.wait_cnt[num] >= 20)
                    {
                        // Twenty calls into the jump, the order is cleared and gimmick 44 is
                        // spawned 64 px ahead in the facing direction, taking over that direction
                        // and starting active.
                        obj.order_name[num] = "";
                        objnum = 44; if (true)
                        {
                            cur = Action_gimmick_set(objnum, obj.x[num] + 64 * obj.direct[num], obj.y[num], gm_data.col_x[objnum], gm_data.col_y[objnum]);
                            obj.direct[cur] = obj.direct[num];
                            obj.function[cur] = true;
                        }
                        Action_se_player("metal.wav");
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 4:
                    // wait_cnt starts at 1 here, so when hp is 65 or less, extra throws come on
                    // calls 3, 6, 9 and 12, four in all. The throw at call 35 happens at any hp.
                    if (obj.wait_cnt[num] <= 12 && obj.wait_cnt[num] % 3 == 0 && obj.hp[num] <= 65)
                    {
                        obj.order_name[num] = "";
                        objnum = 44; if (true)
                        {
                            cur = Action_gimmick_set(objnum, obj.x[num] + 64 * obj.direct[num], obj.y[num], gm_data.col_x[objnum], gm_data.col_y[objnum]);
                            obj.direct[cur] = obj.direct[num];
                            obj.function[cur] = true;
                        }
                        Action_se_player("metal.wav");
                    }
                    if (obj.wait_cnt[num] == 35)
                    {
                        objnum = 44; if (true)
                        {
                            cur = Action_gimmick_set(objnum, obj.x[num] + 64 * obj.direct[num], obj.y[num], gm_data.col_x[objnum], gm_data.col_y[objnum]);
                            obj.direct[cur] = obj.direct[num];
                            obj.function[cur] = true;
                        }
                        Action_se_player("metal.wav");
                    }
                    if (obj.wait_cnt[num] >= 60)
                    {
                        obj.order_name[num] = "jump";
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 5:
                    if (obj.wait_cnt[num] >= 20)
                    {
                        obj.order_name[num] = "";
                        // This single throw plays no sound, unlike the other throws.
                        objnum = 44; if (true)
                        {
                            cur = Action_gimmick_set(objnum, obj.x[num] + 64 * obj.direct[num], obj.y[num], gm_data.col_x[objnum], gm_data.col_y[objnum]);
                            obj.direct[cur] = obj.direct[num];
                            obj.function[cur] = true;
                        }
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 6:
                    // When hp is 50 or less, throws come on calls 3, 6 and 9, and only the last of
                    // them falls under gravity.
                    if (obj.wait_cnt[num] <= 9 && obj.wait_cnt[num] % 3 == 0 && obj.hp[num] <= 50)
                    {
                        obj.order_name[num] = "";
                        objnum = 44; if (true)
                        {
                            cur = Action_gimmick_set(objnum, obj.x[num] + 64 * obj.direct[num], obj.y[num], gm_data.col_x[objnum], gm_data.col_y[objnum]);
                            obj.direct[cur] = obj.direct[num];
                            obj.function[cur] = true;
                            if (obj.wait_cnt[num] == 9) obj.gravity[cur] = true;
                        }
                        Action_se_player("metal.wav");
                    }
                    if (obj.wait_cnt[num] == 45)
                    {
                        // Winds up with stat 47 at a slow speed of 1. Five calls later the boss
                        // becomes invincible and state 7 begins. wait_cnt is not reset at that
                        // point, so state 7 starts counting from about 51.
                        obj.stat[num] = 47;
                        obj.vx[num] = 1 * obj.direct[num];
                        obj.move_count[num] = 0;
                    }
                    if (obj.wait_cnt[num] >= 50)
                    {
                        obj.invinsible[num] = true;
                        obj.inv_count[num] = 0;
                        obj.inv_limit[num] = 0;
                        Action_se_player("swing.wav");
                        obj.order_line[num] += 1;
                    }
                    break;
                case 7:
                    // The charge ends when wallflag reports a wall. The boss bounces back at 2.5
                    // px and upward by 10, loses its invincibility and sets the camera shake
                    // fields for a 10-frame horizontal shake.
                    if (obj.wallflag[num] >= 1)
                    {
                        obj.vx[num] = -2.5 * obj.direct[num];
                        obj.vy[num] -= 10;
                        obj.invinsible[num] = false;
                        Action_se_player("beat.wav");
                        cam_type = "shake_x";
                        cameffe_cnt = 0;
                        cameff_time = 10;
                        cam_shake_max = 16;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    else
                    {
                        if (obj.stat[num] == 47)
                        {
                            // While stat stays 47, the speed is forced to 16 in the facing
                            // direction on every call and wait_cnt is held at 0. If something else
                            // changes stat, the else branch restores 47 after 25 calls.
                            obj.vx[num] = 16 * obj.direct[num];
                            obj.move_count[num] = 10;
                            obj.wait_cnt[num] = 0;
                        }
                        else
                        {
                            if (obj.wait_cnt[num] >= 25) { obj.stat[num] = 47; obj.move_count[num] = 0; }
                        }
                    }
                    break;
                case 8:
                    // Landing after the bounce kills all velocity. After 76 calls the boss turns
                    // around and starts the cycle again from state 2, so each charge alternates
                    // direction.
                    if (obj.land[num]) { obj.vx[num] = 0; obj.vy[num] = 0; }
                    if (obj.wait_cnt[num] >= 76)
                    {
                        obj.stat[num] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.direct[num] = obj.direct[num] * -1;
                        obj.order_line[num] = 2;
                    }
                    break;
                case 9:
                    // The final attack waits until the boss is landed and idle in stat 0. It then
                    // jumps, stays invincible, and is turned to face the player using x positions
                    // only.
                    if (obj.land[num] && obj.stat[num] == 0)
                    {
                        obj.order_name[num] = "jump";
                        obj.invinsible[num] = true;
                        obj.inv_count[num] = 0;
                        obj.inv_limit[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                        //方向強制転換処理
                        if (obj.x[num] < obj.x[current_player]) { obj.direct[num] = 1; }
                        else { obj.direct[num] = -1; }
                    }

                    break;
                case 10:
                    // The condition holds on every call from 60 on while landing is set, so stat
                    // 48 and a zero move_count are applied again on each of those calls.
                    if (obj.wait_cnt[num] >= 60 && obj.landing[num])
                    {
                        obj.order_name[num] = "";
                        Action_se_player("chain_saw_v.wav");
                        obj.stat[num] = 48;
                        obj.move_count[num] = 0;
                    }
                    // Turns around at calls 80, 90, 100, 110, 120 and 130. That is six flips, so
                    // the boss ends up facing the way it faced at call 80.
                    if (80 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 139 && obj.wait_cnt[num] % 10 == 0) { obj.direct[num] = -obj.direct[num]; }
                    if (obj.wait_cnt[num] == 140)
                    {
                        obj.stat[num] = 47;
                        obj.vx[num] = 1 * obj.direct[num];
                        obj.move_count[num] = 0;
                    }
                    if (obj.wait_cnt[num] == 150)
                    {
                        obj.invinsible[num] = true;
                        // Gravity is switched off for the wall-to-wall charges that follow, and it
                        // comes back only when a charge hits a wall.
                        obj.gravity[num] = false;
                        obj.inv_count[num] = 0;
                        obj.inv_limit[num] = 0;
                        Action_se_player("swing.wav");
                        obj.order_line[num] += 1;
                    }
                    break;
                case 11:
                case 13:
                case 15:
                case 17:
                case 19:
                    if (obj.wallflag[num] >= 1)
                    {
                        // Odd states 11 to 19 are five charges at 24 px per call. Each wall hit
                        // bounces the boss back by 5 and up by 15 and turns gravity on. Only the
                        // fifth hit, in state 19, removes invincibility.
                        obj.vx[num] = -5 * obj.direct[num];
                        obj.vy[num] -= 15;
                        obj.gravity[num] = true;
                        Action_se_player("beat.wav");
                        cam_type = "shake_x";
                        cameffe_cnt = 0;
                        cameff_time = 10;
                        cam_shake_max = 16;
                        if (obj.order_line[num] == 19) obj.invinsible[num] = false;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    else
                    {
                        if (obj.stat[num] == 47)
                        {
                            obj.vx[num] = 24 * obj.direct[num];
                            obj.move_count[num] = 10;
                            obj.wait_cnt[num] = 0;
                        }
                        else
                        {
                            if (obj.wait_cnt[num] >= 25) { obj.stat[num] = 47; obj.move_count[num] = 0; }
                        }
                    }
                    break;
                case 12:
                case 14:
                case 16:
                case 18:
                case 20:
                    if (obj.land[num]) { obj.vx[num] = 0; obj.vy[num] = 0; }
                    // In even states 12 to 18, five calls after the bounce the boss turns, stops
                    // falling and starts the next charge. State 20 fails the "<= 18" test and
                    // takes the else branch instead.
                    if (obj.order_line[num] <= 18 && obj.wait_cnt[num] >= 5)
                    {
                        obj.direct[num] = obj.direct[num] * -1;
                        obj.vy[num] = 0;
                        obj.gravity[num] = false;
                        Action_se_player("swing.wav");
                        obj.order_line[num] += 1;
                    }
                    else
                    {
                        if (obj.wait_cnt[num] >= 120)
                        {
                            // After 120 calls in state 20 the boss turns and returns to the normal
                            // cycle at state 2. From call 10 until then, stat 47 and move_count 12
                            // are set again on every call.
                            obj.stat[num] = 0;
                            obj.move_count[num] = 0;
                            obj.wait_cnt[num] = 0;
                            obj.direct[num] = obj.direct[num] * -1;
                            obj.order_line[num] = 2;
                        }
                        else
                        {
                            if (obj.wait_cnt[num] >= 10) { obj.stat[num] = 47; obj.move_count[num] = 12; }
                        }
                    }
                    break;
            }
        }

        private void Action_jellyfish(int num)
        {
            // A two-state loop that rises in bursts and then sinks slowly.
            switch (obj.order_line[num])
            {
                case 0:
                    if (obj.wait_cnt[num] >= 18)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    else if(obj.vy[num] > -4)
                    {
                        // The upward push grows with wait_cnt while vy is above -4. Starting from
                        // vy 0, calls 1 to 4 give -0.5, -1.5, -3.0 and -5.0, and after that vy is
                        // no longer above -4, so the push stops.
                        obj.vy[num] -= 0.5 * obj.wait_cnt[num];
                    }
                    break;
                case 1:
                    if (obj.wait_cnt[num] >= 85)
                    {
                        obj.stat[num] = 46;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.vy[num] = 0;
                        obj.order_line[num] = 0;
                    }
                    else
                    {
                        // For 85 calls vy is overwritten with 1 each time, so the descent is
                        // steady. The object then stops and returns to state 0 with stat 46.
                        obj.vy[num] = 1;
                    }
                    break;
                default:
                    break;
            }
        }

        private void Action_ratning(int num)
        {
            int objnum, cur;
            double rad,power;
            double dif_x;
            // Only the horizontal gap to the player decides when the enemy wakes up and which way
            // it faces. Aiming uses both axes.
            dif_x = obj.x[current_player] - obj.x[num];

            int closedir = en_data.close_dir[obj.id[num]];
            switch (obj.order_line[num])
            {
                case 0:
                    // Stays idle until the player is within this id's close_dir of en_data
                    // horizontally. It then hops with vy -10.
                    if (Math.Abs(dif_x) <= closedir)
                    {
                        obj.stat[num] = 46;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        Action_se_player("jump.wav");
                        obj.vy[num] = -10;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 1:
                    if (obj.wait_cnt[num] >= 40)
                    {
                        obj.stat[num] = 6;
                        obj.gravity[num] = false;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.vy[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    else
                    {
                        // For 40 calls vy loses 20/30 per call, pushing it upward. Then gravity is
                        // switched off and the enemy hovers at vy 0.
                        obj.vy[num] -= (20.0 / 30.0);
                    }
                    break;
                case 2:
                    // Fires only on the call where move_count equals 11. It turns toward the
                    // player and aims with Atan2 over the y and x gaps, so with the player
                    // straight to the right, rad is 0 and the shot moves at (5, 0).
                    if (obj.move_count[num] == 11)
                    {
                        if (dif_x < 0)
                        {
                            obj.direct[num] = -1;
                        }
                        else
                        {
                            obj.direct[num] = 1;
                        }
                        rad = Math.Atan2(obj.y[current_player] - obj.y[num], obj.x[current_player] - obj.x[num]);
                        power = 5;
                        objnum = Action_beffect_appear(num, "plasma_ball.png", 0, obj.x[num] + 12 * obj.direct[num], obj.y[num],
                                                        power * Math.Cos(rad), power * Math.Sin(rad), obj.direct[num], "bullet_erase.png", true, true);
                        // The shot effect uses blend mode 1 at full strength and a looping
                        // animation 30 long.
                        ef.blender[objnum] = 1;
                        ef.blend_pal[objnum] = 255;
                        ef.aniloop[objnum] = true;
                        ef.loop_max[objnum] = 30;

                        // A hit is attached to the shot effect. Its el_vx and el_vy are scaled by
                        // 10 and 5 on the aim direction, separately from the shot's speed of 5.
                        cur = Action_hit_appear(obj.element[num], objnum, 3, 0, 0, 32, 32, 64);
                        hit.el_vx[cur] = 10 * Math.Cos(rad);
                        hit.el_vy[cur] = 5 * Math.Sin(rad);
                        Action_se_player("shot.wav");
                        obj.action_excute[num] = false;
                    }
                    if (obj.wait_cnt[num] >= 45)
                    {
                        // After 45 hover calls, gravity comes back and the enemy falls.
                        obj.gravity[num] = true;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;

                    }

                    break;
                case 3:
                    if (obj.land[num])
                    {
                        obj.stat[num] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.vy[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    else
                    {
                        // While airborne, 0.5 is subtracted from vy on each call. On landing
                        // everything stops, and after 120 idle calls the enemy goes back to
                        // watching for the player without resetting wait_cnt.
                        obj.vy[num] -= 0.5;
                    }
                    break;
                case 4:
                    if (obj.wait_cnt[num] >= 120)
                    {
                        obj.order_line[num] = 0;
                    }
                    break;
            }
        }

        private void Action_presspump(int num)
        {
            // Same one-time final-attack trigger at hp 20 as the grasscutter script, leading to
            // state 9.
            if (obj.hp[num] <= 20 && obj.Final_attack[num] == false)
            {
                obj.hp[num] = 20;
                obj.order_line[num] = 9;
                obj.Final_attack[num] = true;
            }
            int objnum;
            int cur;
            double rad, power, effTheta;

            switch (obj.order_line[num])
            {
                case 0:
                    obj.stat[num] = 46;
                    obj.move_count[num] = 0;
                    obj.gravity[num] = true;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 81;
                    obj.order_line[num] += 1;
                    break;
                case 1:
                    if (obj.move_count[num] == 60)
                    {
                        // At move_count 60 the intro sets the shared water state: the line starts
                        // at y 480 with speed -4, the stop is at 0, and water_exist is set.
                        water_stop_y = 0;
                        water_line_y = 480;
                        water_line_speed = -4;
                        water_exist = true;
                        Action_se_player("water.wav");
                        Action_se_player("levelup.wav");
                    }
                    if (obj.move_count[num] >= 80)
                    {
                        obj.stat[num] = 0;
                        obj.vy[num] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 2:
                    if (obj.wait_cnt[num] == 40)
                    {
                        // At call 40 stat 49 starts partway in, at move_count 30. At call 50 the
                        // boss enters stat 50 and state 3.
                        obj.stat[num] = 49;
                        obj.move_count[num] = 30;
                    }
                    if (obj.wait_cnt[num] >= 50)
                    {
                        obj.stat[num] = 50;
                        obj.vy[num] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 3:
                    // When dmg_count is 0 but stat is no longer 50, the boss faces the player
                    // again and stat 50 is restored.
                    if (obj.dmg_count[num] == 0 && obj.stat[num] != 50)
                    {
                        if (obj.x[num] < obj.x[current_player]) obj.direct[num] = 1;
                        else obj.direct[num] = -1;
                        obj.stat[num] = 50;
                        obj.move_count[num] = 0;
                    }
                    int angerFrm = 30;
                    // wait_cnt starts at 1, so gimmick 31 launches at calls 30, 60, 90 and 120,
                    // four in all. The last one comes on the same call as the state change.
                    if (obj.wait_cnt[num] % angerFrm == 0)
                    {
                        objnum = 31;
                        cur = Action_gimmick_set(objnum, obj.x[num] + 64 * obj.direct[num], obj.y[num], gm_data.col_x[objnum], gm_data.col_y[objnum]);
                        obj.direct[cur] = obj.direct[num];
                        obj.function[cur] = true;
                        Action_se_player("launch2.wav");
                    }
                    if (obj.wait_cnt[num] >= 120)
                    {
                        obj.stat[num] = 0;
                        obj.vy[num] = 0;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 4:
                    if (40 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 100)
                    {
                        // From call 40 to 100 the boss speeds up toward its facing direction,
                        // clamped to ±6. At hp 60 or below it also asks for a jump during calls 40
                        // to 50, and it clears the order after that.
                        if (obj.hp[num] <= 60 && obj.wait_cnt[num] <= 50) obj.order_name[num] = "jump";
                        else if (obj.order_name[num] == "jump") obj.order_name[num] = "";
                        obj.vx[num] += 0.5 * obj.direct[num];
                        obj.vx[num] = Math.Min(obj.vx[num], 6);
                        obj.vx[num] = Math.Max(obj.vx[num], -6);
                        if (obj.wait_cnt[num] % 4 == 0)
                        {
                            if (obj.wait_cnt[num] % 12 == 0 || obj.wait_cnt[num] % 12 == 4 || obj.wait_cnt[num] % 12 == 8)
                            {
                                effTheta = -2;
                                if (obj.wait_cnt[num] % 12 == 4) effTheta = -5;
                                if (obj.wait_cnt[num] % 12 == 8) effTheta = -8;
                                // The shot's vertical speed is 2.5 - rand.Next(100)/20, which
                                // falls between 2.5 and -2.45. Its horizontal speed of -4*direct
                                // throws it backward.
                                effTheta = 2.5 - rand.Next(100) / 20.0;
                                // Shots come on each multiple of 4 from 40 to 100, 16 in all.
                                objnum = Action_beffect_appear(num, "pumpbl.png", 0, obj.x[num] + 12 * obj.direct[num], obj.y[num] - 8,
                                                        obj.direct[num] * -4, effTheta, obj.direct[num], "bullet_erase.png", true, true);
                                ef.blender[objnum] = 1;
                                ef.blend_pal[objnum] = 255;

                                cur = Action_hit_appear(obj.element[num], objnum, 3, 0, 0, 8, 8, 120);
                                hit.el_vx[cur] = 10 * obj.direct[num];
                                hit.el_vy[cur] = 5;
                                Action_se_player("shot.wav");
                            }
                        }
                    }
                    if (obj.wait_cnt[num] == 120)
                    {
                        obj.stat[num] = 0;
                        obj.vy[num] = 0;
                    }
                    if (obj.wait_cnt[num] >= 160)
                    {
                        obj.direct[num] = obj.direct[num] * -1;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        // After reversing direction, the jump requested here is cleared on the
                        // first call of state 5. The jump itself still starts if the boss is
                        // landed at the Action_enemy_act step.
                        obj.order_name[num] = "jump";
                        obj.order_line[num] += 1;
                    }
                    break;
                case 5:
                    if (obj.order_name[num] == "jump") obj.order_name[num] = "";
                    if (obj.wait_cnt[num] <= 90)
                    {
                        // The boss runs at 6 px per call. At calls 16, 32, 48, 64 and 80 it hops
                        // with vy -4 and drops a shot straight down at speed 6.
                        obj.vx[num] = 6 * obj.direct[num];
                        if (obj.wait_cnt[num] % 16 == 0)
                        {
                            obj.vy[num] = -4;
                            objnum = Action_beffect_appear(num, "pumpbl.png", 0, obj.x[num] + 12 * obj.direct[num], obj.y[num] - 8,
                                                    0, 6, obj.direct[num], "bullet_erase.png", true, true);
                            ef.blender[objnum] = 1;
                            ef.blend_pal[objnum] = 255;

                            cur = Action_hit_appear(obj.element[num], objnum, 3, 0, 0, 8, 8, 60);
                            hit.el_vx[cur] = 10 * obj.direct[num];
                            hit.el_vy[cur] = 5;
                            Action_se_player("shot.wav");
                        }
                    }
                    if (obj.wait_cnt[num] >= 180)
                    {
                        obj.stat[num] = 0;
                        obj.direct[num] = obj.direct[num] * -1;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 6:
                    int angle;
                    double cos, sin;
                    if (obj.wait_cnt[num] == 10)
                    {
                        obj.gravity[num] = false;
                        // Gravity is turned off and a velocity is set that reaches (427, 64) in 60
                        // calls. For example, from x 127 this gives vx = 300/60 = 5. At call 70
                        // the boss stops there.
                        obj.vx[num] = (427 - obj.x[num]) / 60;
                        obj.vy[num] = (64d - obj.y[num]) / 60;
                    }
                    if (obj.wait_cnt[num] == 70) { obj.stat[num] = 49; obj.vx[num] = 0; obj.vy[num] = 0; }
                    if (obj.wait_cnt[num] >= 70)
                    {
                        if (obj.stat[num] != 8) obj.stat[num] = 49;
                        if (obj.hp[num] <= 60)
                        {
                            // At hp 60 or below the boss also patrols at 3 px per call, turning on
                            // wallflag 1 to face -1 and on wallflag 2 to face 1.
                            obj.vx[num] = 3 * obj.direct[num];
                            if (obj.wallflag[num] == 1) obj.direct[num] = -1;
                            if (obj.wallflag[num] == 2) obj.direct[num] = 1;
                        }
                        //光線出すやつ
                        if (obj.move_count[num] % 4 == 0)
                        {
                            // Every fourth move_count, the value (move_count % 32)/4 gives 0 to 7
                            // as eighths of a turn. Facing 1 uses 4 minus that, which sweeps the
                            // other way. For example, move_count 8 gives angle 2, which is π/2, so
                            // the ray travels at (0, 8) and starts 10 px out in that direction.
                            angle = obj.move_count[num] % 32 / 4;
                            if (obj.direct[num] == 1) angle = 4 - obj.move_count[num] % 32 / 4;
                            rad = Math.PI * angle / 4;
                            power = 8;
                            cos = Math.Cos(rad);
                            sin = Math.Sin(rad);
                            objnum = Action_beffect_appear(num, "pumpbl.png", 0, obj.x[num] + 10*cos, obj.y[num] + 10*sin,
                                                                        power * cos, power * sin, obj.direct[num], "bullet_erase.png", true, true);
                            ef.blender[objnum] = 1;
                            ef.blend_pal[objnum] = 255;
                            ef.animanual[objnum] = true;

                            cur = Action_hit_appear(obj.element[num], objnum, 3, 0, 0, 8, 8, 240);
                            hit.el_vx[cur] = 10 * obj.direct[num];
                            hit.el_vy[cur] = 5;
                            Action_se_player("shot.wav");
                        }
                    }
                    if (obj.wait_cnt[num] >= 240)
                    {
                        // At call 240, stat 51 begins and the boss becomes vulnerable and falls.
                        // States 7 and 8 wait, and then the cycle restarts at state 2.
                        obj.stat[num] = 51;
                        obj.invinsible[num] = false;
                        obj.gravity[num] = true;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 7:
                    // Moves on after 120 calls, or sooner if stat has already returned to 0.
                    if (obj.wait_cnt[num] >= 120 || obj.stat[num] == 0)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 8:
                    if (obj.wait_cnt[num] >= 40)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 2;
                    }
                    break;
                case 9:
                    if (obj.land[num])
                    {
                        obj.order_name[num] = "jump";
                        obj.invinsible[num] = true;
                        obj.inv_count[num] = 0;
                        obj.inv_limit[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    else
                    {
                        // If the boss was airborne with gravity off, for example after hovering in
                        // state 6, gravity is restored so it can land before the final jump.
                        if (obj.gravity[num] == false) obj.gravity[num] = true;
                    }
                    break;
                case 10:
                    if (obj.wait_cnt[num] == 60)
                    {
                        obj.order_name[num] = "";
                        Action_se_player("water.wav");
                        obj.stat[num] = 48;
                        obj.gravity[num] = false;
                        // At call 60 the boss flies to (427, 16) over 60 calls. It stops at call
                        // 120 and enters state 11 at call 150.
                        obj.vx[num] = (427 - obj.x[num]) / 60;
                        obj.vy[num] = (16.0 - obj.y[num]) / 60;
                        obj.move_count[num] = 0;
                    }
                    if (obj.wait_cnt[num] == 120)
                    {
                        obj.stat[num] = 0;
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                        obj.move_count[num] = 0;
                    }
                    if (obj.wait_cnt[num] == 150)
                    {
                        Action_se_player("swing.wav");
                        obj.order_line[num] += 1;
                    }
                    break;
                case 11:
                    // wait_cnt is not reset on entering this state, so counting resumes from 151,
                    // and the first launch is at 165, from the right-hand spot. Launches alternate
                    // between the left edge (x 0, y 288 and y 128, default direction) and x 806 (y
                    // 32 and y 224, direction -1), one every 15 calls.
                    if(obj.wait_cnt[num] % 60 == 0)
                    {
                        objnum = 31;
                        cur = Action_gimmick_set(objnum, 0, 288, gm_data.col_x[objnum], gm_data.col_y[objnum]);
                        obj.function[cur] = true;
                        Action_se_player("launch2.wav");
                    }
                    if (obj.wait_cnt[num] % 60 == 15)
                    {
                        objnum = 31;
                        cur = Action_gimmick_set(objnum, 826 - 20, 32, gm_data.col_x[objnum], gm_data.col_y[objnum]);
                        obj.direct[cur] = -1;
                        obj.function[cur] = true;
                        Action_se_player("launch2.wav");
                    }
                    if (obj.wait_cnt[num] % 60 == 30)
                    {
                        objnum = 31;
                        cur = Action_gimmick_set(objnum, 0, 128, gm_data.col_x[objnum], gm_data.col_y[objnum]);
                        obj.function[cur] = true;
                        Action_se_player("launch2.wav");
                    }
                    if (obj.wait_cnt[num] % 60 == 45)
                    {
                        objnum = 31;
                        cur = Action_gimmick_set(objnum, 826 - 20, 224, gm_data.col_x[objnum], gm_data.col_y[objnum]);
                        obj.direct[cur] = -1;
                        obj.function[cur] = true;
                        Action_se_player("launch2.wav");
                    }
                    
                    // At call 600 the barrage ends: stat 51, vulnerable, gravity on. States 12 and
                    // 13 then wait before the boss returns to state 2.
                    if (obj.wait_cnt[num] >= 600)
                    {
                        obj.stat[num] = 51;
                        obj.invinsible[num] = false;
                        obj.gravity[num] = true;
                        obj.move_count[num] = 0;
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 12:
                    if (obj.wait_cnt[num] >= 120 || obj.stat[num] == 0)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] += 1;
                    }
                    break;
                case 13:
                    if (obj.wait_cnt[num] >= 40)
                    {
                        obj.wait_cnt[num] = 0;
                        obj.order_line[num] = 2;
                    }
                    break;
            }
        }
    }
}
