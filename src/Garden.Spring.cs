/*
 * Runs the per-frame logic of two groups of special moves for one object slot. Each move is picked
 * by obj.stat[num] and timed by obj.move_count[num]. Each method tests the state codes it owns in
 * turn and, on a fixed frame schedule, sets velocities, spawns effects through
 * Action_effect_appear, attaches hitboxes through Action_hit_appear with knockback and power
 * written into the hit arrays, and plays sounds; when a sequence ends it writes stat 0 and resets
 * move_count. Neither method increments move_count, so every schedule relies on that counter
 * advancing outside them, and both return -1 when a state they own used the frame and 0 otherwise.
 * The spring moves share the class field phantom_obj, which holds at most one spawned gimmick,
 * because each spawn first disposes the previous one.
 */
using System;
using static DxLibDLL.DX;

namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// Handles the recoil state 12 first, then keeps up the slide counter for other states,
        /// then the spring moves 52 to 55. It returns -1 when one of those states used the frame,
        /// and 0 when the slide logic ended or paused the slide or when no spring state applies.
        /// </summary>
        int Action_Springact(int num)
        {
            if (obj.stat[num] == 12)        // ばねの反動で飛んでいる
            {
                // Frame 1 only sets up the recoil and returns, so the ramp below really runs on
                // frames 2 to 15: vy starts at -15 and gains 1 per frame, reaching -1 on frame 15.
                if (obj.move_count[num] == 1)
                {
                    obj.slidecnt[num] = 0;
                    obj.mode[num] = 0;
                    obj.stepcnt[num] = 0;
                    obj.vy[num] = -15;
                    Action_se_player("arrow.wav");
                    return -1;
                }
                // While ramping, vx is forced to 15 against the facing direction on every frame,
                // overriding any other horizontal speed.
                if (obj.move_count[num] >= 1 && obj.move_count[num] <= 15)
                {
                    obj.vy[num]++;
                    obj.vx[num] = -15 * obj.direct[num];
                }
                if (obj.move_count[num] >= 16)
                {
                    // From frame 16 the object is handed to state 6, but the landing check below
                    // still runs in the same call.
                    obj.stat[num] = 6;
                }
                // Because this comes after the ramp, a landing on frames 2 to 15 replaces the -15
                // × direct set above with -10 × direct for that frame.
                if (obj.landing[num] == true)
                {
                    obj.vx[num] = -10 * obj.direct[num];
                    C_write("step in\n");
                }
                C_write("back:" + obj.move_count[num] + "\n");
                return -1;
            }
            // State 12 has already returned, so in practice this cancels an active slide in every
            // state except 2; a slide can only keep counting while stat is 2.
            if (obj.stat[num] != 2 && obj.stat[num] != 12)
            {
                if (obj.slidecnt[num] >= 1)
                {
                    obj.svx[num] = 0;
                    obj.slidecnt[num] = 0;
                }
            }
            if (obj.mode[num] == 2 && obj.stat[num] == 1)
            {
                obj.mode[num] = 0;
            }
            // slidecnt 0 means no slide; while it is positive it is a frame counter that is
            // advanced here.
            if (obj.slidecnt[num] >= 1)
            {
                obj.slidecnt[num]++;

                // After 15 counted frames on the ground the slide finishes, and the object goes
                // back to stat 1 with slide speed and mode cleared.
                if (obj.slidecnt[num] >= 15 && obj.land[num] == true)
                {
                    obj.stat[num] = 1;
                    obj.svx[num] = 0;
                    obj.slidecnt[num] = 0;
                    obj.mode[num] = 0;
                    return 0;
                }
                // In the air the counter is parked at 15, so on the next grounded frame it becomes
                // 16 and the slide ends at once instead of running out its remaining frames.
                if (obj.land[num] == false)
                {
                    obj.slidecnt[num] = 15;
                    return 0;
                }
            }
            int eff;
            int temp_num;
            int i;
            if (obj.stat[num] == 52)            // ばねキック
            {
                if (obj.move_count[num] == 1)
                {
                    // The kick effect is drawn 32 ahead in the facing direction and set to follow
                    // the object.
                    eff = Action_effect_appear(num, "spring_eff.png", 0, obj.x[num] + (32 * obj.direct[num]), obj.y[num], 0, 0, obj.direct[num]);
                    ef.follow[eff] = true;
                    ef.blend_pal[eff] = 192;
                    ef.follow_x[eff] = 16.0;
                    ef.follow_y[eff] = -16;

                    // First hit: an 80 by 80 box owned by the object, horizontal knockback of 10
                    // in the facing direction, power 4.
                    temp_num = Action_hit_appear(obj.element[num], num, obj.element[num], 0, -32, 80, 80, 3);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = 0;
                    hit.power[temp_num] = 4;
                }
                if (obj.move_count[num] == 5)
                {
                    // vx is a double here, so this cuts the speed to a tenth (12 becomes 1.2)
                    // before the second hit.
                    obj.vx[num] /= 10;
                    // The second hit uses the rotate movement type, with the angle and start angle
                    // both π/2 and a radius of -32. Its knockback is 5 forward and -10 vertically.
                    temp_num = Action_hit_appear(obj.element[num], num, obj.element[num], 0, 0, 80, 80, 10);
                    hit.move_type[temp_num] = "rotate";
                    hit.move_angle[temp_num] = Math.PI / 2;
                    hit.move_radius[temp_num] = -32;
                    hit.move_sang[temp_num] = Math.PI / 2;

                    hit.el_vx[temp_num] = 5 * obj.direct[num];
                    hit.el_vy[temp_num] = -10;
                    hit.power[temp_num] = 4;
                }
                if (obj.move_count[num] == 15)
                {
                    obj.vx[num] = 0;
                    // The third hit sits 32 ahead with a smaller 64 by 64 box, and horizontal
                    // motion stops completely.
                    temp_num = Action_hit_appear(obj.element[num], num, obj.element[num], 32, 0, 64, 64, 8);
                    hit.el_vx[temp_num] = 5 * obj.direct[num];
                    hit.el_vy[temp_num] = -10;
                    hit.power[temp_num] = 4;
                }
                if (obj.move_count[num] == 22)
                {
                    Action_se_player("kick_drum.wav");
                }
                if (obj.move_count[num] == 29)
                {
                    // Gimmick type 10 is placed 32 ahead using its collision size from gm_data.
                    // Any earlier phantom is disposed first, so phantom_obj only ever tracks one
                    // object.
                    i = 10;
                    if (phantom_obj != -1)
                        Action_object_dispose(phantom_obj);
                    phantom_obj = 
                        Action_gimmick_set(i, obj.x[num] + (32 * obj.direct[num]),
                        obj.y[num], gm_data.col_x[i], gm_data.col_y[i]);
                    // Collision is turned off on the new gimmick, and the same frame ends the
                    // kick.
                    obj.collide[phantom_obj] = false;
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == 53)            // ばね物投げ上げ
            {
                // eff is read before frame 1 stores the new effect, so on frame 1 it holds a stale
                // index. It is only used from frame 10 on, when child_ef already holds the thrown
                // effect.
                eff = obj.child_ef[num, 0];
                if (obj.move_count[num] == 1)
                {
                    obj.child_ef[num, 0] = Action_effect_appear(num, "spring_eff2.png", 0, obj.x[num],
                        obj.y[num], 0, 0, obj.direct[num]);
                    ef.blend_pal[obj.child_ef[num, 0]] = 192;


                    // The hit is attached to the effect and not to the object, so it moves with
                    // the thrown effect.
                    temp_num = Action_hit_appear(obj.element[num],
                        obj.child_ef[num, 0], 3, 0, 0, 64, 64, 26);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = -24;
                    hit.power[temp_num] = 4;
                }
                if (obj.move_count[num] == 10)
                {
                    // Launch step: after the 13 increments of frames 11 to 23, ef.vy is -40 + 13 ×
                    // 2.6 = -6.2.
                    ef.vx[eff] = -2.6 * obj.direct[num];
                    ef.vy[eff] = -40;
                    Action_se_player("throw.wav");
                }
                if (obj.move_count[num] >= 11 && obj.move_count[num] <= 23)
                {
                    ef.vy[eff] += 2.6;
                }
                if (obj.move_count[num] == 26)
                {
                    // If a gimmick already sits at the effect's position, nothing is spawned.
                    // Frame 26 does not come again, so the state simply runs out at frame 30.
                    if (Action_gimmick_check((int)ef.x[eff], (int)ef.y[eff]) > 0)
                        return -1;
                    i = 10;
                    if (phantom_obj != -1)
                        Action_object_dispose(phantom_obj);
                    // The new gimmick replaces any earlier phantom and takes over the effect's
                    // position.
                    phantom_obj = Action_gimmick_set(i, ef.x[eff],
                        ef.y[eff], gm_data.col_x[i], gm_data.col_y[i]);
                    // This hit belongs to the spawned gimmick and uses element 4 whatever the
                    // thrower's element is.
                    temp_num = Action_hit_appear(4, phantom_obj, 4, 0, 0, 64, 64, 8);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = 0;
                    hit.power[temp_num] = 4;

                    // The gimmick drifts at 3 per frame against the thrower's facing, with
                    // collision off.
                    obj.vx[phantom_obj] = -3 * obj.direct[num];
                    obj.collide[phantom_obj] = false;
                }
                if (obj.move_count[num] == 30)
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == 54)            // リバウンドキック
            {
                eff = obj.child_ef[num, 0];
                // While grounded, each frame takes 1 off the forward speed: with direct 1 and vx 3
                // the speed goes 3, 2, 1, 0. Any speed that is zero or backward is set to 0 at
                // once.
                if (obj.land[num] == true)
                {
                    obj.flict[num] = true;
                    obj.mode[num] = 0;
                    if (obj.vx[num] * obj.direct[num] > 0)
                        obj.vx[num] -= 1 * obj.direct[num];
                    else
                        obj.vx[num] = 0;
                }

                if (obj.move_count[num] == 1)
                {
                    // The hand effect follows the object 96 ahead. It is kept only in the local
                    // eff, not in child_ef.
                    eff = Action_effect_appear(num, "magic_hand.png", 0, obj.x[num],
                        obj.y[num], 0, 0, obj.direct[num]);
                    ef.follow[eff] = true;
                    ef.follow_x[eff] = 96;
                    ef.follow_y[eff] = 0;

                    // The opening hit is a wide 128 by 48 box, 40 ahead, with power 2.
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 40, 0, 128, 48, 5);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = 0;
                    hit.power[temp_num] = 2;
                    Action_se_player("beat.wav");
                }

                // Frames 4, 5 and 7 carry the strike outward, to offsets 72, 120 and 128, with
                // horizontal knockback 30, 20 and 10 in turn.
                if (obj.move_count[num] == 4)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 72, 0, 128, 48, 1);
                    hit.el_vx[temp_num] = 30 * obj.direct[num];
                    hit.el_vy[temp_num] = 0;
                    hit.power[temp_num] = 2;
                }

                if (obj.move_count[num] == 5)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 120, 0, 128, 48, 2);
                    hit.el_vx[temp_num] = 20 * obj.direct[num];
                    hit.el_vy[temp_num] = 0;
                    hit.power[temp_num] = 2;
                }
                if (obj.move_count[num] == 7)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 128, 0, 128, 48, 5);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = 0;
                    hit.power[temp_num] = 2;
                }
                // The move lasts until frame 31 no matter when the object lands.
                if (obj.move_count[num] == 31)
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }

                return -1;
            }
            if (obj.stat[num] == 55)            // ルナサルトキック
            {
                C_write("Moon conunt-" + obj.move_count[num] + "\n");
                //扇状に2フレーム単位で検知する
                double angle = -Math.PI / 20;
                // Each frame vy gains 1.5 and is capped at 20.8. Frame 1 then overwrites vy with
                // -32, so the climb loses 1.5 per frame after that.
                double range = 38;
                obj.vy[num] += 1.5;
                obj.vy[num] = Math.Min(obj.vy[num], 20.80);

                // From frame 5 the base angle steps along an arc: frames 5–6 add π/4, 7–8 add π/2,
                // 9–12 add 3π/4, 13–14 add π, 15–16 add 5π/4, and 17–18 add 6π/4. From frame 19 no
                // branch matches, so -π/20 stays.
                if (obj.move_count[num] >= 5 && obj.move_count[num] < 7)
                {
                    angle += Math.PI / 4;
                }
                else if (obj.move_count[num] < 9)
                {
                    angle += Math.PI / 2;
                }
                else if (obj.move_count[num] < 13)
                {
                    angle += Math.PI / 4 * 3;
                }
                else if (obj.move_count[num] < 15)
                {
                    angle += Math.PI;
                }
                else if (obj.move_count[num] < 17)
                {
                    angle += Math.PI / 4 * 5;
                }
                else if (obj.move_count[num] < 19)
                {
                    angle += Math.PI / 4 * 6;
                }

                // Example: on frame 13 the angle is π − π/20 (171°), so with direct 1 the effect
                // sits about 37.5 along x and 5.9 along y from the object. The −direct factor
                // mirrors this for the other facing.
                double effect_x = (Math.Cos(angle) * range * (-obj.direct[num]));
                double effect_y = (Math.Sin(angle) * range);

                // A trail effect is spawned on every frame of this state, not only on the
                // scheduled frames.
                eff = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + effect_x, obj.y[num] + effect_y, 0, 0, obj.direct[num]);
                ef.blender[eff] = 2;
                ef.blend_pal[eff] = 192;

                if (obj.move_count[num] == 1)
                {
                    // Launch: -6 × direct horizontally and -32 vertically, with invincibility on
                    // and its counter starting at 1.
                    obj.vx[num] = -6 * obj.direct[num];
                    obj.vy[num] = -32;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 60; // 地上に着いた後無敵を解除できなくするため
                    temp_num = Action_hit_appear(obj.element[num], num, obj.element[num],
                        -16, 48, 64, 48, 4);
                    hit.el_vx[temp_num] = 20 * obj.direct[num];
                    hit.el_vy[temp_num] = 10;
                    hit.power[temp_num] = 1;
                    Action_se_player("swing.wav");
                }

                // On frames 5, 7, 9, 13, 15 and 17 a hitbox is placed at a new spot around the
                // body. A second trail effect is also drawn at an angle π/8 smaller, so those
                // frames show two effects.
                if (obj.move_count[num] == 5)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 16, 48, 64, 48, 2);
                    hit.el_vx[temp_num] = 20 * obj.direct[num];
                    hit.el_vy[temp_num] = 10;
                    hit.power[temp_num] = 1;


                    angle -= Math.PI / 8 * 1;

                    effect_x = (Math.Cos(angle) * range * (-obj.direct[num]));
                    effect_y = (Math.Sin(angle) * range);

                    eff = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + effect_x, obj.y[num] + effect_y, 0, 0, obj.direct[num]);
                    ef.blender[eff] = 2;
                    ef.blend_pal[eff] = 192;
                }
                if (obj.move_count[num] == 7)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 48, 16, 48, 64, 2);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = -30;
                    hit.power[temp_num] = 1;

                    angle -= Math.PI / 8 * 1;

                    effect_x = (Math.Cos(angle) * range * (-obj.direct[num]));
                    effect_y = (Math.Sin(angle) * range);

                    eff = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + effect_x, obj.y[num] + effect_y, 0, 0, obj.direct[num]);
                    ef.blender[eff] = 2;
                    ef.blend_pal[eff] = 192;
                }
                if (obj.move_count[num] == 9)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 48, -16, 48, 64, 4);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = -30;
                    hit.power[temp_num] = 1;

                    angle -= Math.PI / 8 * 1;

                    effect_x = (Math.Cos(angle) * range * (-obj.direct[num]));
                    effect_y = (Math.Sin(angle) * range);

                    eff = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + effect_x, obj.y[num] + effect_y, 0, 0, obj.direct[num]);
                    ef.blender[eff] = 2;
                    ef.blend_pal[eff] = 192;
                }
                // From frame 13 the horizontal knockback flips sign and points against the facing
                // direction.
                if (obj.move_count[num] == 13)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], -16, -48, 64, 48, 2);
                    hit.el_vx[temp_num] = -20 * obj.direct[num];
                    hit.el_vy[temp_num] = -10;
                    hit.power[temp_num] = 1;

                    angle -= Math.PI / 8 * 1;

                    effect_x = (Math.Cos(angle) * range * (-obj.direct[num]));
                    effect_y = (Math.Sin(angle) * range);

                    eff = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + effect_x, obj.y[num] + effect_y, 0, 0, obj.direct[num]);
                    ef.blender[eff] = 2;
                    ef.blend_pal[eff] = 192;
                }
                if (obj.move_count[num] == 15)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], 16, 48, 64, 48, 2);
                    hit.el_vx[temp_num] = -20 * obj.direct[num];
                    hit.el_vy[temp_num] = -10;
                    hit.power[temp_num] = 1;

                    angle -= Math.PI / 8 * 1;

                    effect_x = (Math.Cos(angle) * range * (-obj.direct[num]));
                    effect_y = (Math.Sin(angle) * range);

                    eff = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + effect_x, obj.y[num] + effect_y, 0, 0, obj.direct[num]);
                    ef.blender[eff] = 2;
                    ef.blend_pal[eff] = 192;
                }
                if (obj.move_count[num] == 17)
                {
                    temp_num = Action_hit_appear(obj.element[num],
                        num, obj.element[num], -48, -16, 48, 64, 2);
                    hit.el_vx[temp_num] = -10 * obj.direct[num];
                    hit.el_vy[temp_num] = 30;
                    hit.power[temp_num] = 1;
                    angle -= Math.PI / 8 * 1;

                    effect_x = (Math.Cos(angle) * range * (-obj.direct[num]));
                    effect_y = (Math.Sin(angle) * range);

                    eff = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + effect_x, obj.y[num] + effect_y, 0, 0, obj.direct[num]);
                    ef.blender[eff] = 2;
                    ef.blend_pal[eff] = 192;
                }
                // From frame 19 and while airborne, a hitbox is hung on the latest trail effect
                // each frame. move_count is held at 19, so the frame-20 and frame-30 steps wait
                // for a landing, and inv_count is set back to 1 on each such frame.
                if (obj.land[num] == false && obj.move_count[num] >= 19)
                {
                    temp_num = Action_hit_appear(obj.element[num], eff,
                        3, 0, 16.0, 48, 64, 2);
                    hit.el_vx[temp_num] = -10 * obj.direct[num];
                    hit.el_vy[temp_num] = 30;
                    hit.power[temp_num] = 1;

                    obj.move_count[num] = 19;
                    obj.inv_count[num] = 1;
                }
                // A landing with the counter at 20 turns off invincibility, clears its counter and
                // limit, stops horizontal motion and plays the impact sound. The state then runs
                // on to frame 30.
                if (obj.land[num] == true && obj.move_count[num] == 20)
                {
                    obj.invinsible[num] = false;
                    obj.inv_count[num] = 0;
                    obj.inv_limit[num] = 0;
                    obj.vx[num] = 0;
                    Action_se_player("beat.wav");
                }
                if (obj.move_count[num] >= 30)
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Follows the same contract as Action_Springact. It handles the charge shot 46, its
        /// follow-through 47, the triple shot 48 and the steered shot 50, returning -1 for those
        /// and 0 otherwise.
        /// </summary>
        int Action_mw_drakact(int num)
        {
            int eff, temp_num;
            if (obj.stat[num] == 46) // チャージ銃撃
            {
                // Holding key 44 charges. Frame 1 starts the charge sound and a ball effect that
                // follows 32 ahead, and frame 16 replaces it with the looping ball.
                if (hitkey[44] == 1)
                {
                    if (obj.move_count[num] == 1)
                    {
                        Action_se_player("charge_bullet.wav");
                        obj.child_ef[num, 0] = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num],
                            obj.y[num] + 2, 0, 0, obj.direct[num]);
                        ef.follow[obj.child_ef[num, 0]] = true;
                        ef.follow_x[obj.child_ef[num, 0]] = 32;
                        ef.follow_y[obj.child_ef[num, 0]] = 0;
                        ef.blender[obj.child_ef[num, 0]] = 1;
                        ef.blend_pal[obj.child_ef[num, 0]] = 255;
                    }
                    if (obj.move_count[num] == 16)
                    {
                        // A negative child_ef index is treated as no effect, so disposal is
                        // guarded by >= 0.
                        if (obj.child_ef[num, 0] >= 0)
                            Action_effect_dispose(obj.child_ef[num, 0]);
                        obj.child_ef[num, 0] = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num],
                           obj.y[num] + 2, 0, 0, obj.direct[num]);
                        ef.follow[obj.child_ef[num, 0]] = true;
                        ef.aniloop[obj.child_ef[num, 0]] = true;
                        ef.follow_x[obj.child_ef[num, 0]] = 32;
                        ef.follow_y[obj.child_ef[num, 0]] = 0;
                        ef.loop_max[obj.child_ef[num, 0]] = 60;
                        ef.blender[obj.child_ef[num, 0]] = 1;
                        ef.blend_pal[obj.child_ef[num, 0]] = 255;
                    }
                }
                else
                {
                    // Releasing before frame 15 fires a weak shot: state 6, a bullet from
                    // Action_beffect_appear moving 12 forward and 12 on y, no power set here, and
                    // a small recoil of -direct and -4.
                    if (obj.move_count[num] < 15)
                    {
                        if (obj.child_ef[num, 0] >= 0)
                            Action_effect_dispose(obj.child_ef[num, 0]);
                        obj.stat[num] = 6;
                        eff = Action_beffect_appear(num, "Energy_ball.png", 0, obj.x[num] + (32 * obj.direct[num]),
                            obj.y[num] + 2, obj.direct[num] * 12, 12, obj.direct[num], "bullet_erase.png", true, true);
                        ef.blender[eff] = 1;
                        ef.blend_pal[eff] = 255;
                        ef.animanual[eff] = true;
                        temp_num = Action_hit_appear(obj.element[num], eff, 3, 0, 0, 32, 32, 24);
                        hit.el_vx[temp_num] = 10 * obj.direct[num];
                        hit.el_vy[temp_num] = 5;
                        Action_se_stop("charge_bullet.wav");
                        Action_se_player("shot.wav");
                        obj.vx[num] = -1 * obj.direct[num];
                        obj.vy[num] = -4;
                    }
                    else
                    {
                        // Releasing from frame 15 fires the charged ball at Max_speed and enters
                        // state 47 with the counter reset. A release at exactly 15 counts as
                        // charged even though the looping ball first appears on frame 16.
                        obj.stat[num] = 47;
                        obj.move_count[num] = 0;
                        if (obj.child_ef[num, 0] >= 0)
                            Action_effect_dispose(obj.child_ef[num, 0]);
                        eff = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num] + (32 * obj.direct[num]),
                            obj.y[num] + 2, obj.direct[num] * Max_speed, Max_speed, obj.direct[num]);
                        ef.blender[eff] = 1;
                        ef.blend_pal[eff] = 192;
                        ef.aniloop[eff] = true;
                        ef.loop_max[eff] = 10;
                        temp_num = Action_hit_appear(obj.element[num], eff, 3, 0, 0, 64, 64, 24);
                        hit.el_vx[temp_num] = 10 * obj.direct[num];
                        hit.el_vy[temp_num] = -5;
                        hit.power[temp_num] = 4;
                        Action_se_stop("charge_bullet.wav");
                        Action_se_player("beat.wav");
                        // Recoil: direct × 0.5 × -15 gives 7.5 against the facing direction, with
                        // vy -20.
                        obj.vx[num] = obj.direct[num] * 0.5 * -15;
                        obj.vy[num] = -20;
                    }
                }
                // Landing ends the state. This runs after the release branch, so a release on a
                // grounded frame has its stat 6 or 47 replaced by 0 in the same call.
                if (obj.land[num] == true)
                {
                    Action_se_stop("charge_bullet.wav");
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                    if (obj.child_ef[num, 0] >= 0)
                        Action_effect_dispose(obj.child_ef[num, 0]);
                }
                return -1;
            }
            if (obj.stat[num] == 47) // 祝福(突進時)
            {
                // State 47 only waits out the charged shot's recoil, ending at frame 24.
                if (obj.move_count[num] >= 24)
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == 48) // 祝福
            {
                // Three balls are fired on frames 1, 7 and 13. Each moves 15 forward with gravity
                // on, and their vy is -2, -5 and -8 in turn.
                if (obj.move_count[num] == 1 || obj.move_count[num] == 7 || obj.move_count[num] == 13)
                {
                    double y = -2;
                    if (obj.move_count[num] == 7)
                        y = -5;
                    if (obj.move_count[num] == 13)
                        y = -8;
                    eff = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num] + (12 * obj.direct[num]),
                        obj.y[num], obj.direct[num] * 15, y, obj.direct[num]);
                    ef.blender[eff] = 1;
                    ef.blend_pal[eff] = 255;
                    ef.animanual[eff] = true;
                    ef.gravity[eff] = true;
                    temp_num = Action_hit_appear(obj.element[num], eff, 3, 0, 0, 32, 32, 16);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = 5;
                    Action_se_player("shot.wav");
                }
                if (obj.move_count[num] == 13)
                {
                    // The last shot also pushes the object back by 5 and sets flict.
                    obj.vx[num] = obj.direct[num] * 0.5 * -10;
                    obj.flict[num] = true;
                }
                if (obj.move_count[num] == 16)
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == 50) // 弾幕(仮名)
            {
                if (obj.move_count[num] == 1)
                {
                    // While key 44 is still held on frame 1, the counter goes back to 0 so the
                    // state waits here. vx is divided by 1.5 on each such frame: 9 becomes 6, then
                    // 4.
                    if (hitkey[44] == 1)
                    {
                        obj.move_count[num] = 0;
                        obj.vx[num] = obj.vx[num] / 1.5;
                        return -1;
                    }
                    Action_se_stop("charge_bullet.wav");
                    // On release a guide ball with blend_pal 0 is launched 10 forward. Later steps
                    // read its position and steer it through child_ef[num, 0].
                    obj.child_ef[num, 0] = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num] + (12 * obj.direct[num]),
                        obj.y[num], obj.direct[num] * 10, 0, obj.direct[num]);
                    ef.blender[obj.child_ef[num, 0]] = 1;
                    ef.blend_pal[obj.child_ef[num, 0]] = 0;
                    ef.animanual[obj.child_ef[num, 0]] = true;
                    Action_se_player("shot.wav");
                }
                // On each even frame from 2 to 16, eight in all, a fading trail ball is dropped at
                // the guide's position. On those frames keys 200 and 208 add -2 and +2 to the
                // guide's vy, and keys 203 and 205 do the same for its vx.
                if (obj.move_count[num] >= 1 && obj.move_count[num] <= 16 && obj.move_count[num] % 2 == 0)
                {
                    eff = Action_effect_appear(num, "Energy_ball.png", 0, ef.x[obj.child_ef[num, 0]],
                        ef.y[obj.child_ef[num, 0]], 0, 0, 1);
                    ef.blender[eff] = 1;
                    ef.blend_pal[eff] = 255;
                    ef.pal_decrece[eff] = true;
                    ef.animanual[eff] = true;
                    if (hitkey[200] == 1)
                    {
                        ef.vy[obj.child_ef[num, 0]] -= 2;
                    }
                    if (hitkey[208] == 1)
                    {
                        ef.vy[obj.child_ef[num, 0]] += 2;
                    }
                    if (hitkey[203] == 1)
                    {
                        ef.vx[obj.child_ef[num, 0]] -= 2;
                    }
                    if (hitkey[205] == 1)
                    {
                        ef.vx[obj.child_ef[num, 0]] += 2;
                    }
                }
                if (obj.move_count[num] == 1)
                {
                    // Frame 1 also pushes the object back by 5 against its facing and sets flict.
                    obj.vx[num] = obj.direct[num] * 0.5 * -10;
                    obj.flict[num] = true;
                }
                if (obj.move_count[num] == 16)
                {
                    // Frame 16 explodes at the guide's current position with an 80 by 80 hit of
                    // power 4. This runs after that frame's steering step, and the state ends
                    // here.
                    eff = Action_effect_appear(num, "bomb_1.png", 0, ef.x[obj.child_ef[num, 0]],
                        ef.y[obj.child_ef[num, 0]], 0, 0, 1);
                    ef.blender[eff] = 1;
                    ef.blend_pal[eff] = 255;
                    temp_num = Action_hit_appear(obj.element[num], eff, 3, 0, 0, 80, 80, 12);
                    hit.el_vx[temp_num] = 10 * obj.direct[num];
                    hit.el_vy[temp_num] = -5;
                    hit.power[temp_num] = 4;
                    Action_se_player("parn.wav");
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            return 0;
        }
    }
}
