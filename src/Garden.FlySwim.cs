/*
 * Runs one frame of movement for objects in special modes: three flight variants, swimming (a
 * per-id handler, then shared horizontal input), rail and wall grinding read from the stage
 * collision grid, and an auto-run mode with held jumps, coyote time and a jump buffer. It also
 * handles objects falling below the stage (death, fall damage, an arcade restart or a scripted
 * fall that ends in map_restart), death bookkeeping, stage-reset and gate flags, and spawning
 * enemies, gimmicks and materials from the stage grids. All state sits in the shared obj, ef and
 * hit arrays, indexed by object number, and in Garden fields. Handlers pass control to other
 * movement code by changing obj.stat and obj.mode and setting modechange. Timed states end when
 * move_count or fall_cnt reaches a fixed count, and spawn positions turn 32-pixel tile coordinates
 * into pixels.
 */
using System;
using System.Linq;

namespace Gardener
{
    internal partial class Garden
    {
        /// <summary>
        /// Flight step. Landing ends flight. In the air it applies stat 3 gravity, steers vx by 0.5
        /// a frame within ±3, and while flycnt runs it replaces velocity with the stored fvx/fvy
        /// dash.
        /// </summary>
        private void Action_unique_fly1(int num)
        {
            // Touching ground returns stat and mode to 0 and turns gravity back on, and modechange
            // marks the switch. vx is zeroed so no flight speed carries over.
            if (obj.land[num])
            {
                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.gravity[num] = true;
                obj.modechange[num] = true;
                obj.vx[num] = 0.0;
                return;
            }

            // Gravity applies only in stat 3 and only while vy is at most 8, so vy tops out at 8.5
            // (8.0 + 0.5).
            if (obj.stat[num] == 3 && obj.vy[num] <= 8.0 && obj.gravity[num])
            {
                obj.vy[num] = obj.vy[num] + 0.5;
            }

            // Key 205 wins when both keys are held. Each frame adds 0.5 toward that side and
            // clamps to ±3, so reaching full speed from rest takes 6 frames.
            if (hitkey[205] == 1)
            {
                obj.vx[num] += 0.5;
                obj.vx[num] = Math.Min(3.0, obj.vx[num]);
            }
            else if (hitkey[203] == 1)
            {
                obj.vx[num] += -0.5;
                obj.vx[num] = Math.Max(-3.0, obj.vx[num]);
            }

            // While flycnt is nonzero, fvx/fvy override the steering and gravity above. flycnt 1
            // becomes 2 on the first pass, so the full fvy applies only at counts 2–4. From 5 on,
            // vy is a tenth of fvy. At 20 the dash ends: vx is clamped back into ±3 and stat 3
            // restores normal falling.
            if (obj.flycnt[num] >= 1)
            {
                obj.flycnt[num]++;
                obj.vx[num] = obj.fvx[num];
                obj.vy[num] = obj.fvy[num];
                if (obj.flycnt[num] >= 5)
                {
                    obj.vy[num] = obj.fvy[num] / 10.0;
                }

                if (obj.flycnt[num] >= 20)
                {
                    obj.flycnt[num] = 0;
                    obj.vx[num] = Math.Min(3.0, obj.vx[num]);
                    obj.vx[num] = Math.Max(-3.0, obj.vx[num]);
                    obj.stat[num] = 3;
                }
            }
        }

        /// <summary>
        /// Glide step with a fixed sink of 1. Stat 48 is a timed hold. Otherwise horizontal input
        /// can only brake against the facing direction, and the glide ends in stat 5 once speed
        /// stops matching direct or key 46 is triggered.
        /// </summary>
        private void Action_unique_fly2(int num)
        {
            // Stat 48 returns early every frame, so landing and input are ignored until move_count
            // reaches 15. Velocity is frozen at count 1, and the state then drops to stat 3.
            if (obj.stat[num] == 48)
            {
                if (obj.move_count[num] == 1)
                {
                    obj.vx[num] = 0.0;
                    obj.vy[num] = 0.0;
                }

                if (2 <= obj.move_count[num])
                {
                    _ = obj.move_count[num];
                }

                if (obj.move_count[num] == 10)
                {
                    obj.vx[num] = 0.0;
                }

                if (obj.move_count[num] == 15)
                {
                    obj.stat[num] = 3;
                    obj.move_count[num] = 0;
                }

                return;
            }

            // Unlike the first flight step, landing here also sets flict, and vx is left as it
            // was.
            if (obj.land[num])
            {
                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.gravity[num] = true;
                obj.flict[num] = true;
                obj.modechange[num] = true;
                return;
            }

            _ = hitkey[44];
            // vy is set rather than accumulated, so no gravity builds up during the glide.
            obj.vy[num] = 1.0;
            // Only the key opposite the facing direction changes vx, by 0.5 a frame. With neither
            // such key, speeds within ±0.8 snap to 0, which ends the glide at the check below.
            if (hitkey[205] == 1 && obj.direct[num] == -1)
            {
                obj.vx[num] += 0.5;
            }
            else if (hitkey[203] == 1 && obj.direct[num] == 1)
            {
                obj.vx[num] += -0.5;
            }
            else if (Math.Abs(obj.vx[num]) <= 0.8)
            {
                obj.vx[num] = 0.0;
            }

            // The glide ends when vx is zero or points against direct. Example: direct 1, vx 2.0,
            // key 203 held gives 1.5, 1.0, 0.5, 0.0, so it ends on the fourth frame.
            if ((obj.direct[num] == -1 && obj.vx[num] >= 0.0) || (obj.direct[num] == 1 && obj.vx[num] <= 0.0))
            {
                obj.stat[num] = 5;
                obj.mode[num] = 0;
                obj.modechange[num] = true;
            }

            // Key 46 ends the glide the same way, but only when trigger[46] is also 1, not on
            // every frame it is held.
            if (hitkey[46] == 1 && trigger[46] == 1)
            {
                obj.stat[num] = 5;
                obj.mode[num] = 0;
                obj.modechange[num] = true;
            }
        }

        /// <summary>
        /// Flapping flight with an attached looping effect. Landing or entering water ends it and
        /// disposes child effect 0. Gravity is gentle outside stat 6, key 46 flaps upward, and stat
        /// 3 turns into stat 6 after 20 counts.
        /// </summary>
        private void Action_unique_fly3(int num)
        {
            if (obj.land[num])
            {
                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.flict[num] = true;
                obj.modechange[num] = true;
                if (obj.child_ef[num, 0] >= 0)
                {
                    Action_effect_dispose(obj.child_ef[num, 0]);
                }

                return;
            }

            // In water the mode becomes 3 and stat is kept, unlike landing, which resets both to
            // 0.
            if (obj.in_water[num])
            {
                obj.mode[num] = 3;
                obj.modechange[num] = true;
                if (obj.child_ef[num, 0] >= 0)
                {
                    Action_effect_dispose(obj.child_ef[num, 0]);
                }

                return;
            }

            // When the attached effect's loop_num gets within 2 of loop_max, it is rewound to 0,
            // so the effect keeps looping for as long as the flight lasts.
            if (obj.child_ef[num, 0] >= 0 && ef.loop_num[obj.child_ef[num, 0]] >= ef.loop_max[obj.child_ef[num, 0]] - 2)
            {
                ef.loop_num[obj.child_ef[num, 0]] = 0;
            }

            // Outside stat 6, vy gains 0.5 only while at most 1, so it caps at 1.5. In stat 6 it
            // gains 1 while at most 4, capping at 5.
            if (obj.stat[num] != 6)
            {
                if (obj.vy[num] <= 1.0 && obj.gravity[num])
                {
                    obj.vy[num] = obj.vy[num] + 0.5;
                }
            }
            else if (obj.vy[num] <= 4.0 && obj.gravity[num])
            {
                obj.vy[num]++;
            }

            // Steering here also sets direct, so the facing follows the last key held.
            if (hitkey[205] == 1)
            {
                obj.vx[num] += 0.5;
                obj.vx[num] = Math.Min(3.0, obj.vx[num]);
                obj.direct[num] = 1;
            }
            else if (hitkey[203] == 1)
            {
                obj.vx[num] += -0.5;
                obj.vx[num] = Math.Max(-3.0, obj.vx[num]);
                obj.direct[num] = -1;
            }

            // Each trigger of key 46 takes 2 off vy whatever vy is, so quick flaps stack.
            // Resetting move_count restarts the 20-count window below.
            if (hitkey[46] == 1 && trigger[46] == 1)
            {
                obj.vy[num] -= 2.0;
                obj.stat[num] = 3;
                obj.move_count[num] = 0;
                Action_se_player("jump.wav");
            }

            // A flap lasts 20 counts in stat 3, then stat 6 brings back the stronger gravity.
            if (obj.stat[num] == 3 && obj.move_count[num] >= 20)
            {
                obj.stat[num] = 6;
                obj.move_count[num] = 0;
            }
        }

        /// <summary>
        /// Swim step. Runs the id handler (ids 0 and 6 only), then Action_take, which can end the
        /// frame with -1, then horizontal input. When neither key 203 nor 205 is held, the frame
        /// goes to Action_wFrict.
        /// </summary>
        private void Action_moveswim(int num)
        {
            switch (obj.id[num])
            {
                case 0:
                    Action_swim_elsapa(num);
                    break;
                case 6:
                    Action_unique_swim3(num);
                    break;
            }

            // The id handlers return nothing, so even after one switches the object out of water
            // mode, this method still runs Action_take and the input code.
            if (Action_take(num) == -1)
            {
                return;
            }

            if (hitkey[203] == 1 || hitkey[205] == 1)
            {
                _ = obj.stat[num];
            }

            // In stat 20 the cap is 6, otherwise 3. Example: stat 20 at vx 5.8 gives 6.3, clamped
            // to 6.0. The same press outside stat 20 clamps to 3.0, which cuts speed at once.
            if (hitkey[205] == 1)
            {
                obj.direct[num] = 1;
                obj.vx[num] = obj.vx[num] + 0.5;
                if (obj.stat[num] == 20)
                {
                    obj.vx[num] = Math.Min(6.0, obj.vx[num]);
                }
                else
                {
                    obj.vx[num] = Math.Min(3.0, obj.vx[num]);
                }

                // Returning here skips Action_wFrict, so it only runs on frames with no horizontal
                // key.
                return;
            }

            if (hitkey[203] == 1)
            {
                obj.direct[num] = -1;
                obj.vx[num] = obj.vx[num] + -0.5;
                if (obj.stat[num] == 20)
                {
                    obj.vx[num] = Math.Max(-6.0, obj.vx[num]);
                }
                else
                {
                    obj.vx[num] = Math.Max(-3.0, obj.vx[num]);
                }

                return;
            }

            Action_wFrict(num);
        }

        /// <summary>
        /// Swimming for id 0. Leaving water returns to mode 0. In water, stat 20 is active swimming
        /// with vertical control, stat 49 is a 22-count attack, and with no direction key the
        /// object idles in stat 0.
        /// </summary>
        private void Action_swim_elsapa(int num)
        {
            if (!obj.in_water[num])
            {
                // When leaving water, holding key 46 or 45 adds -6.75 to vy and sets jump_num and
                // jumpcnt to 1 along with the boost.
                if (hitkey[46] == 1 || hitkey[45] == 1)
                {
                    obj.vy[num] += -6.75;
                    obj.jump_num[num] = 1;
                    obj.jumpcnt[num] = 1;
                }

                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.flict[num] = true;
                obj.modechange[num] = true;
                return;
            }

            // Outside stat 20, vy is forced to 1 every frame, a steady sink. In stat 20, vy keeps
            // whatever the vertical keys built up.
            if (obj.stat[num] != 20)
            {
                obj.vy[num] = 1.0;
            }

            // This damping acts only downward. Holding 208 from vy 6 gives 5.5, 5.0, 4.5, 4.0,
            // 3.5, then it swings between 3.5 and 4.0. Holding 200 can reach -6.5, because the ≥
            // -6 check comes before the 0.5 is taken off.
            if (obj.vy[num] >= 4.0)
            {
                obj.vy[num]--;
            }

            // At count 1 this spawns a following effect with a 96×96 hitbox whose el_vx is 10 in
            // the facing direction, and grants invincibility for 22 counts, which matches the
            // state length. At 22 the object moves to stat 20.
            if (obj.stat[num] == 49)
            {
                if (obj.move_count[num] == 1)
                {
                    int num2 = Action_effect_appear(num, "moonsalt.png", 0, obj.x[num], obj.y[num], 0.0, 0.0, obj.direct[num]);
                    ef.follow[num2] = true;
                    ef.blender[num2] = 1;
                    ef.blend_pal[num2] = 255;
                    int num3 = Action_hit_appear(obj.element[num], num2, 3, 0.0, 0.0, 96.0, 96.0, 16);
                    hit.el_vx[num3] = 10.0 * obj.direct[num];
                    hit.el_vy[num3] = 5.0;
                    Action_se_player("swing.wav");
                    obj.invinsible[num] = true;
                    obj.inv_limit[num] = 22;
                    obj.inv_count[num] = 1;
                }

                if (obj.move_count[num] == 22)
                {
                    obj.stat[num] = 20;
                    obj.move_count[num] = 0;
                }

                // Returning keeps movement keys from interrupting the attack.
                return;
            }

            // move_count resets only when stat changes to 20, so it keeps counting while keys stay
            // held.
            if (hitkey[200] == 1 || hitkey[208] == 1)
            {
                if (obj.stat[num] != 20)
                {
                    obj.stat[num] = 20;
                    obj.move_count[num] = 0;
                }

                if (hitkey[200] == 1 && obj.vy[num] >= -6.0)
                {
                    obj.vy[num] -= 0.5;
                }

                if (hitkey[208] == 1 && obj.vy[num] <= 6.0)
                {
                    obj.vy[num] += 0.5;
                }
            }

            if (hitkey[205] == 1 || hitkey[203] == 1)
            {
                if (obj.stat[num] != 20)
                {
                    obj.stat[num] = 20;
                    obj.move_count[num] = 0;
                }
            }

            // Key 44 starts the attack even with direction keys held, overriding the stat 20 set
            // above. With no direction key at all, the object drops to stat 0, which brings back
            // the fixed sink of 1 on the next frame.
            if (hitkey[44] == 1)
            {
                obj.stat[num] = 49;
                obj.move_count[num] = 0;
            }
            else if (hitkey[203] == 0 && hitkey[205] == 0 && hitkey[200] == 0 && hitkey[208] == 0)
            {
                obj.stat[num] = 0;
                obj.move_count[num] = 0;
            }
        }

        /// <summary>
        /// Swimming for id 6. Leaving water returns to mode 0. In water it applies soft gravity,
        /// limits vx to ±12, runs two 4-count shot states (46 and 49), and uses key 46 for upward
        /// strokes and key 44 to fire.
        /// </summary>
        private void Action_unique_swim3(int num)
        {
            // The upward boost on leaving water applies only when the object leaves in stat 3.
            if (!obj.in_water[num])
            {
                if (obj.stat[num] == 3)
                {
                    obj.vy[num] += -6.75;
                    obj.jump_num[num] = 1;
                }

                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.flict[num] = true;
                obj.modechange[num] = true;
                return;
            }

            // Outside stat 6, vy gains 0.125 while at most 1, up to 1.125. In stat 6 it gains 1,
            // but the ≥ 2 trim below takes 1 off again. For example, vy 1 goes to 2 and back to 1,
            // so a vy between 1 and 2 stays where it is.
            if (obj.stat[num] != 6)
            {
                if (obj.vy[num] <= 1.0 && obj.gravity[num])
                {
                    obj.vy[num] = obj.vy[num] + 0.125;
                }
            }
            else if (obj.vy[num] <= 2.0 && obj.gravity[num])
            {
                obj.vy[num]++;
            }

            if (obj.vy[num] >= 2.0)
            {
                obj.vy[num]--;
            }

            // This clamp runs every in-water frame before the shot states, so their recoil starts
            // from a vx already inside ±12.
            obj.vx[num] = Math.Min(12.0, obj.vx[num]);
            obj.vx[num] = Math.Max(-12.0, obj.vx[num]);

            // At count 1 stat 46 spawns a shot 32 px ahead and 2 px below, moving down at 16, with
            // a 32×32 hitbox. It stops the charge sound and plays the shot sound. At count 4 the
            // object returns to stat 3.
            if (obj.stat[num] == 46)
            {
                if (obj.move_count[num] == 1)
                {
                    int num2 = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num] + 32.0 * obj.direct[num], obj.y[num] + 2.0, 0.0, 16.0, obj.direct[num]);
                    ef.blender[num2] = 1;
                    ef.blend_pal[num2] = 255;
                    ef.animanual[num2] = true;
                    int num3 = Action_hit_appear(obj.element[num], num2, 3, 0.0, 0.0, 32.0, 32.0, 24);
                    hit.el_vx[num3] = 10.0 * obj.direct[num];
                    hit.el_vy[num3] = 5.0;
                    Action_se_stop("charge_bullet.wav");
                    Action_se_player("shot.wav");
                    obj.vy[num] += -0.0;
                    obj.vy[num] = Math.Min(16.0, obj.vy[num]);
                    obj.vy[num] = Math.Max(-16.0, obj.vy[num]);
                    Action_se_player("shot.wav");
                }

                if (obj.move_count[num] == 4)
                {
                    obj.stat[num] = 3;
                    obj.move_count[num] = 0;
                }

                return;
            }

            // Forward shot that moves at 15 px a frame in the facing direction. Recoil adds direct
            // × 0.5 × -2.5 = -1.25·direct to vx and 0.5 upward, then vx is clamped to ±6. Example:
            // facing 1 at vx 3 gives 1.75.
            if (obj.stat[num] == 49)
            {
                if (obj.move_count[num] == 1)
                {
                    int num4 = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num] + 12.0 * obj.direct[num], obj.y[num], obj.direct[num] * 15.0, 0.0, obj.direct[num]);
                    ef.blender[num4] = 1;
                    ef.blend_pal[num4] = 255;
                    ef.animanual[num4] = true;
                    int num5 = Action_hit_appear(obj.element[num], num4, 3, 0.0, 0.0, 32.0, 32.0, 16);
                    hit.el_vx[num5] = 10.0 * obj.direct[num];
                    hit.el_vy[num5] = 5.0;
                    Action_se_player("shot.wav");
                    obj.vx[num] += obj.direct[num] * 0.5 * -2.5;
                    obj.vy[num] -= 0.5;
                    obj.vx[num] = Math.Min(6.0, obj.vx[num]);
                    obj.vx[num] = Math.Max(-6.0, obj.vx[num]);
                }

                // The end state follows land: stat 1 on ground, stat 3 otherwise.
                if (obj.move_count[num] == 4)
                {
                    if (obj.land[num])
                    {
                        obj.stat[num] = 1;
                    }
                    else
                    {
                        obj.stat[num] = 3;
                    }

                    obj.move_count[num] = 0;
                }

                return;
            }

            // Upward stroke, the same -2 per trigger of 46 as the flapping flight.
            if (hitkey[46] == 1 && trigger[46] == 1)
            {
                obj.vy[num] -= 2.0;
                obj.stat[num] = 3;
                obj.move_count[num] = 0;
                Action_se_player("jump.wav");
            }

            // Key 44 is checked after 46, so pressing both keeps the stroke's vy change but
            // replaces stat 3 with the shot.
            if (hitkey[44] == 1)
            {
                obj.stat[num] = 49;
                obj.move_count[num] = 0;
            }

            // A stroke in the air becomes stat 6 after 20 counts, which switches to the stronger
            // stat-6 gravity above.
            if (!obj.land[num] && obj.stat[num] == 3 && obj.move_count[num] >= 20)
            {
                obj.stat[num] = 6;
                obj.move_count[num] = 0;
            }

            // A landing frame ends any stroke or fall stat and sets flict.
            if (obj.landing[num])
            {
                obj.stat[num] = 0;
                obj.flict[num] = true;
            }
        }

        /// <summary>
        /// Rail and wall grinding. Reads the collision grid at two points to find one tile value,
        /// num2. Slope tiles change vx, tiles 25–27 keep the object on the rail, and any other
        /// value throws it off in a jump. Keys, jumping and a ±16 vx clamp follow.
        /// </summary>
        private void Action_moverail(int num)
        {
            int num2 = 0;
            int id = obj.id[num];
            // num5 is the wall side: 1 by default and for wallflag 1, -1 for wallflag 2. It
            // chooses which column is sampled and the sign of the wall-jump push.
            int num5 = 1;
            if (obj.wallflag[num] == 1)
            {
                num5 = 1;
            }

            if (obj.wallflag[num] == 2)
            {
                num5 = -1;
            }

            if (obj.land[num] && !obj.wallrun[num])
            {
                obj.vy[num] = 0.0;
            }

            // Two samples in one column, at y+16 and y+48 (i = 0, 1), in 32-px tiles: y 100 gives
            // rows 3 and 4. When wall-running, the column is beyond the body on the wall side. x
            // 100 gives (148/32) = 4 for side 1 and (68/32) = 2 for side -1, and 3 when not
            // wall-running.
            for (int i = 0; i < 2; i++)
            {
                int num3;
                int num6;
                if (obj.wallrun[num])
                {
                    num3 = (int)((obj.x[num] + 48.0) / 32.0);
                    if (num5 == -1)
                    {
                        num3 = (int)((obj.x[num] - 32.0) / 32.0);
                    }

                    num6 = (int)((obj.y[num] + 16 * (i * 2 + 1)) / 32.0);
                }
                else
                {
                    num3 = (int)((obj.x[num] + 16.0) / 32.0);
                    num6 = (int)((obj.y[num] + 16 * (i * 2 + 1)) / 32.0);
                }

                // Cells outside the grid read as 0 instead of being indexed. continue moves on, so
                // the second sample can still set num2.
                if (num3 < 0 || num6 < 0 || num3 >= stage_width || num6 >= stage_height)
                {
                    num2 = 0;
                    continue;
                }

                // A value of 9–10 or 23–26 stops the scan, so the upper sample wins when both
                // match. Any other value stays only if the second sample does not overwrite it.
                num2 = st_data.stage_collide[num3, num6];
                if ((9 <= num2 && num2 <= 10) || (23 <= num2 && num2 <= 26))
                {
                    break;
                }

                // An empty cell checks the column to the right for 25, then the column to the left
                // for 26. Either one is taken as num2 and stops the scan.
                if (num2 == 0)
                {
                    num3++;
                    if (num3 < 0 || num6 < 0 || num3 >= stage_width || num6 >= stage_height)
                    {
                        num2 = 0;
                    }
                    else if (st_data.stage_collide[num3, num6] == 25)
                    {
                        num2 = 25;
                        break;
                    }

                    num3--;
                    num3--;
                    if (num3 < 0 || num6 < 0 || num3 >= stage_width || num6 >= stage_height)
                    {
                        num2 = 0;
                    }
                    else if (st_data.stage_collide[num3, num6] == 26)
                    {
                        num2 = 26;
                        break;
                    }
                }
            }

            // Entering the rail sets stat 14 once and restarts move_count. The slope cases below
            // may replace it with 15 or 16.
            if (obj.stat[num] != 14)
            {
                obj.stat[num] = 14;
                obj.move_count[num] = 0;
            }

            // On every 4th count, starting at 0, a half-transparent spark (blend_pal 128) appears
            // 16 px behind the direction vx points, and the noise sound plays.
            if (obj.move_count[num] % 4 == 0)
            {
                int num7;
                if (obj.vx[num] < 0.0)
                {
                    num7 = -1;
                }
                else
                {
                    num7 = 1;
                }

                int num8 = Action_effect_appear(num, "scrach.png", 0, obj.x[num] - 16.0 * num7, obj.y[num] + 16.0, 0.0, 0.0, obj.direct[num]);
                ef.blender[num8] = 1;
                ef.blend_pal[num8] = 128;
            }

            if (obj.move_count[num] % 4 == 0)
            {
                Action_se_player("noize.wav");
            }

            switch (num2)
            {
                // Tile 8 changes stat only while rising (vy < 0): 15 when facing the way vx
                // points, 16 otherwise.
                case 8:
                    {
                        int num9 = 1;
                        if (obj.vx[num] < 0.0)
                        {
                            num9 = -1;
                        }

                        if (obj.vy[num] < 0.0)
                        {
                            if (obj.stat[num] != 15 && obj.direct[num] == num9)
                            {
                                obj.stat[num] = 15;
                                obj.move_count[num] = 0;
                            }

                            if (obj.stat[num] != 16 && obj.direct[num] != num9)
                            {
                                obj.stat[num] = 16;
                                obj.move_count[num] = 0;
                            }
                        }

                        break;
                    }
                // Tiles 9/23 take 0.25 a frame off vx and 10/24 add it. For the same facing, the
                // two slope kinds pick opposite stats, 15 and 16.
                case 9:
                case 23:
                    obj.vx[num] -= 0.25;
                    if (obj.stat[num] != 15 && obj.direct[num] == 1)
                    {
                        obj.stat[num] = 15;
                        obj.move_count[num] = 0;
                    }

                    if (obj.stat[num] != 16 && obj.direct[num] == -1)
                    {
                        obj.stat[num] = 16;
                        obj.move_count[num] = 0;
                    }

                    break;
                case 10:
                case 24:
                    obj.vx[num] += 0.25;
                    if (obj.stat[num] != 16 && obj.direct[num] == 1)
                    {
                        obj.stat[num] = 16;
                        obj.move_count[num] = 0;
                    }

                    if (obj.stat[num] != 15 && obj.direct[num] == -1)
                    {
                        obj.stat[num] = 15;
                        obj.move_count[num] = 0;
                    }

                    break;
                // Tiles 25–27 count as standing: land is forced true so the jump check below can
                // fire, and vy creeps up by 0.1. On tile 26 while wall-running, vx is set to -1.
                case 25:
                case 26:
                case 27:
                    obj.land[num] = true;
                    obj.vy[num] += 0.1;
                    if (num2 == 26 && obj.wallrun[num])
                    {
                        obj.vx[num] = -1.0;
                    }

                    break;
                // Any other value, including 0 when no rail tile was found, ends grinding in a
                // jump. vy is set to -13.5 with stat 5 and mode 2, and any wall-run is undone:
                // angle 0 and the collision box restored from pl_data for this id.
                default:
                    obj.vy[num] = -13.5;
                    obj.stat[num] = 5;
                    if (obj.wallrun[num])
                    {
                        obj.wallrun[num] = false;
                        obj.angle[num] = 0.0;
                        obj.col_x[num] = pl_data.col_x[id];
                        obj.col_y[num] = pl_data.col_y[id];
                    }

                    obj.modechange[num] = true;
                    obj.mode[num] = 2;
                    obj.flict[num] = true;
                    obj.jumpcnt[num] = 1;
                    Action_se_player("jump.wav");
                    Action_se_stop("noize.wav");
                    break;
            }

            // While wall-running, horizontal keys steer vy, scaled by direct, so the same key
            // moves opposite ways on opposite walls. Otherwise they nudge vx by 0.05.
            if (obj.wallrun[num])
            {
                if (hitkey[205] == 1)
                {
                    obj.vy[num] -= 0.05 * obj.direct[num];
                }
                else if (hitkey[203] == 1)
                {
                    obj.vy[num] += -0.05 * obj.direct[num];
                }
            }
            else if (hitkey[205] == 1)
            {
                obj.vx[num] += 0.05;
            }
            else if (hitkey[203] == 1)
            {
                obj.vx[num] += -0.05;
            }

            // A jump needs a trigger of 46, jumpcnt 0, land true, and a frame that is not a
            // landing frame. From tiles 25–27 it also kicks off the wall with vx -6.75 × num5, or
            // +6.75 on tile 26, and restores the normal collision box.
            if (hitkey[46] == 1 && obj.jumpcnt[num] == 0 && trigger[46] == 1 && obj.land[num] && !obj.landing[num])
            {
                obj.vy[num] = -13.5;
                if (25 <= num2 && num2 <= 27)
                {
                    obj.vx[num] = -6.75 * num5;
                    if (num2 == 26)
                    {
                        obj.vx[num] = 6.75;
                    }

                    obj.wallrun[num] = false;
                    obj.angle[num] = 0.0;
                    obj.col_x[num] = pl_data.col_x[id];
                    obj.col_y[num] = pl_data.col_y[id];
                }

                obj.stat[num] = 5;
                obj.modechange[num] = true;
                obj.mode[num] = 2;
                obj.flict[num] = true;
                obj.jumpcnt[num] = 1;
                Action_se_player("jump.wav");
                Action_se_stop("noize.wav");
            }
            else if (obj.land[num])
            {
                obj.jumpcnt[num] = 0;
            }

            // Without ground, the object is switched back to mode 0.
            if (!obj.land[num])
            {
                obj.modechange[num] = true;
                obj.mode[num] = 0;
            }

            obj.vx[num] = Math.Max(-16.0, obj.vx[num]);
            obj.vx[num] = Math.Min(16.0, obj.vx[num]);
        }

        /// <summary>
        /// Auto-run step. Common actions, abilities, crafting (id 1) and the replicator run first,
        /// and any of them can end the frame with -1. Then vx is fixed at 6.2 and key 46 drives a
        /// jump with held extension, coyote time and a jump buffer.
        /// </summary>
        private void Action_moverungame(int num)
        {
            int num2 = Action_commonact(num);
            if (num2 == -1)
            {
                return;
            }

            _ = obj.id[num];
            num2 = 0;
            if (num2 == -1)
            {
                return;
            }

            // A take_id whose target is no longer carried (carried == -1) is cleared, so later
            // code does not follow a stale link.
            if (obj.take_id[num] >= 0 && obj.carried[obj.take_id[num]] == -1)
            {
                obj.take_id[num] = -1;
            }

            if (obj.ability_run[num])
            {
                num2 = Action_ability_use(num);
                if (num2 == -1)
                {
                    return;
                }
            }

            if (obj.id[num] == 1)
            {
                num2 = Action_Craft(num);
                if (num2 == -1)
                {
                    return;
                }
            }

            // The phantom object from the previous frame is disposed every frame that one exists.
            if (pre_phantom_obj != -1)
            {
                Action_object_dispose(pre_phantom_obj);
                pre_phantom_obj = -1;
            }

            // When vy becomes positive outside stats 6 and 10, the object switches to stat 6. For
            // ids 1, 6, 7 and 8, or when holding an object of id 37, jump_num goes from 0 to 1, so
            // walking off an edge records a jump.
            if (obj.vy[num] > 0.0 && obj.stat[num] != 6 && obj.stat[num] != 10)
            {
                obj.stat[num] = 6;
                obj.move_count[num] = 0;
                int num3 = 0;
                if (obj.take_id[num] != -1)
                {
                    num3 = obj.id[obj.take_id[num]];
                }

                if (obj.id[num] == 1 || obj.id[num] == 6 || obj.id[num] == 7 || obj.id[num] == 8 || num3 == 37)
                {
                    if (obj.jump_num[num] == 0)
                    {
                        obj.jump_num[num] = 1;
                    }
                }
            }

            // Under a global or per-object control stop only Action_Frict runs. The fixed run
            // speed below is not applied.
            if (control_stop || obj.control_stop[num])
            {
                Action_Frict(num);
                return;
            }

            if (obj.stat[num] == 30)
            {
                num2 = Action_replicator(num);
                if (num2 == -1)
                {
                    return;
                }
            }

            // On a trigger of key 30, with empty hands and a filled replicate slot: if
            // Action_copyability succeeds, ability_run is set and Action_ability_use runs from the
            // next frame. Otherwise the object enters stat 30, frozen with gravity off and
            // invincible for 36 counts.
            if (hitkey[30] == 1 && trigger[30] == 1 && obj.take_id[num] == -1 && replicate_id[repslot] != -1)
            {
                if (Action_copyability(num))
                {
                    obj.ability_run[num] = true;
                    return;
                }

                obj.stat[num] = 30;
                obj.move_count[num] = 0;
                obj.invinsible[num] = true;
                obj.inv_limit[num] = 36;
                obj.inv_count[num] = 1;
                obj.gravity[num] = false;
                obj.vx[num] = 0.0;
                obj.vy[num] = 0.0;
                return;
            }

            if (num2 == -1)
            {
                return;
            }

            // Run speed is set, not added to, so any change to vx made elsewhere is overwritten
            // each frame this line is reached.
            obj.vx[num] = 6.2;
            if (obj.landing[num])
            {
                obj.stat[num] = 2;
                obj.move_count[num] = 0;
            }

            // A jump starts on a trigger frame when on ground, or in the air while coyote_time is
            // at most 5. Without a trigger, a landing frame with the buffer at 1–6 also jumps, so
            // a press shortly before touching down still counts.
            if (hitkey[46] == 1)
            {
                bool flag = false;
                if (trigger[46] == 1)
                {
                    if (obj.land[num])
                    {
                        flag = true;
                    }

                    if (!obj.land[num] && obj.coyote_time[num] <= 5)
                    {
                        flag = true;
                    }
                }
                else if (obj.landing[num] && 1 <= obj.jump_buffer[num] && obj.jump_buffer[num] <= 6)
                {
                    flag = true;
                    obj.jump_buffer[num] = 0;
                }

                // Setting coyote_time to 5 means the first airborne frame without key 46 raises it
                // to 6. That is past the ≤ 5 window, so the coyote check cannot give a second
                // jump.
                if (flag)
                {
                    obj.vy[num] = -13.5;
                    obj.stat[num] = 5;
                    obj.coyote_time[num] = 5;
                    obj.jumpcnt[num] = 1;
                    Action_se_player("jump.wav");
                }
                else if (1 <= obj.jumpcnt[num] && obj.jumpcnt[num] <= 20)
                {
                    if (obj.jumpcnt[num] <= 4)
                    {
                        obj.vy[num] = -13.5;
                    }

                    if (obj.vy[num] >= 0.0)
                    {
                        obj.vy[num] = -1.0;
                    }

                    obj.jumpcnt[num]++;
                }

                // Once set, the buffer counts one per frame while 46 stays held. The landing check
                // above accepts only counts 1–6.
                if (obj.jump_buffer[num] >= 1)
                {
                    obj.jump_buffer[num]++;
                }

                // An airborne trigger of 46 starts the buffer at 1 when it is empty.
                if (obj.jump_buffer[num] == 0 && trigger[46] == 1 && !obj.land[num])
                {
                    obj.jump_buffer[num] = 1;
                }
            }
            else
            {
                // Releasing 46 on ground clears all jump counters.
                if (obj.land[num])
                {
                    obj.jumpcnt[num] = 0;
                    obj.jump_num[num] = 0;
                    obj.coyote_time[num] = 0;
                    obj.jump_buffer[num] = 0;
                    return;
                }

                // Releasing 46 in the air advances coyote_time and drops the buffer. jumpcnt goes
                // to 31, past the 1–20 hold range, so pressing again cannot extend the jump.
                obj.coyote_time[num]++;
                obj.jump_buffer[num] = 0;
                obj.jumpcnt[num] = 31;
            }
        }

        /// <summary>
        /// While dramatic_fall is set, this only advances fall_cnt through a scripted sequence that
        /// ends by setting map_restart. Otherwise it checks every object for a fall below the
        /// stage, sends each through Action_deth, and for object 0 picks fall damage, an arcade
        /// restart or the start of a dramatic fall.
        /// </summary>
        private void Action_fall()
        {
            if (dramatic_fall)
            {
                // First death (deth_count 1) in area 10 or higher: at frame 20 an event object
                // appears at the current player's x at cam_y, with no gravity and drifting down at
                // 4. The map restarts at frame 120.
                if (deth_count == 1 && area_num >= 10)
                {
                    if (fall_cnt == 20)
                    {
                        fall_event = Action_event_spawn(5, obj.x[current_player], cam_y, 32.0, 64.0, 32);
                        obj.ghost[fall_event] = true;
                        obj.stat[fall_event] = 3;
                        obj.fase_type[fall_event] = 6;
                        obj.trigger_key[fall_event] = -1;
                        obj.gravity[fall_event] = false;
                        obj.vy[fall_event] = 4.0;
                    }

                    fall_cnt++;
                    if (fall_cnt >= 120)
                    {
                        dramatic_fall = false;
                        map_restart = true;
                    }
                }
                else if (deth_count % 10 == 0 && area_num >= 10)
                {
                    if (fall_cnt == 20)
                    {
                        fall_event = Action_event_spawn(5, obj.x[current_player], cam_y, 32.0, 64.0, 32);
                        obj.ghost[fall_event] = true;
                        obj.stat[fall_event] = 3;
                        obj.fase_type[fall_event] = 0;
                        obj.trigger_key[fall_event] = -1;
                        obj.gravity[fall_event] = false;
                        obj.vy[fall_event] = 4.0;
                    }

                    if (fall_cnt == 60)
                    {
                        obj.vy[fall_event] = 0.0;
                    }

                    if (fall_cnt == 80)
                    {
                        obj.stat[fall_event] = 51;
                        obj.move_count[fall_event] = 0;
                    }

                    if (fall_cnt == 140)
                    {
                        obj.stat[fall_event] = 52;
                    }

                    if (fall_cnt == 160)
                    {
                        obj.stat[fall_event] = 3;
                        obj.vy[fall_event] = 4.0;
                    }

                    fall_cnt++;
                    if (fall_cnt >= 170)
                    {
                        dramatic_fall = false;
                        map_restart = true;
                    }
                }
                else
                {
                    fall_cnt++;
                    if (fall_cnt >= 30)
                    {
                        dramatic_fall = false;
                        map_restart = true;
                    }
                }

                // Returning skips the fall check while the sequence plays.
                return;
            }

            for (int i = 0; i < object_max; i++)
            {
                // The limit is one tile below the last row, (stage_height + 1) × 32 px. For 20
                // rows an object falls at y > 672. foelaser objects are exempt.
                if (obj.foelaser[i] || !(obj.y[i] > (stage_height + 1) * 32))
                {
                    continue;
                }

                if (obj.Boss[i])
                {
                    Action_se_player("bomb.wav");
                }

                // Every fallen object goes through Action_deth. Only object 0 goes further, and
                // only when no restart, result screen or earlier fall damage is pending.
                Action_deth(i);
                if (i != 0 || map_restart || result_draw || fall_dmgend)
                {
                    continue;
                }

                // With fall_wait set, the fall costs 1 hp and a 60-count control stop in stat 8
                // instead of a restart. fall_dmgend prevents a second hit on later frames.
                if (fall_wait)
                {
                    fall_dmgend = true;
                    obj.hp[i]--;
                    obj.vx[i] = 0.0;
                    obj.vy[i] = 0.0;
                    obj.stat[i] = 8;
                    obj.move_count[i] = 0;
                    obj.control_stop[i] = true;
                    obj.control_limit[i] = 60;
                    obj.control_count[i] = 0;
                    // 14 stars burst out. Angles are rand.Next(50)/100·π − 3π/4, which is -135° up
                    // to about -47°, and speeds are rand.Next(50)/5 + 4.5, which is 4.5 to 14.3.
                    for (int j = 0; j < 14; j++)
                    {
                        double num = (rand.Next(50) / 100.0 * 3.1415926535897931) - 2.356194490192345;
                        double num2 = rand.Next(50) / 5.0 + 4.5;
                        int num3 = Action_effect_appear(i, "star.png", j, obj.x[i], obj.y[i], 1.0, num, Math.Cos(num) * num2, Math.Sin(num) * num2, obj.direct[i]);
                        ef.bullet_effect[num3] = "guruguru";
                        ef.blender[num3] = 2;
                        ef.blend_pal[num3] = 128;
                        ef.animanual[num3] = true;
                        ef.end_flame[num3] = 360;
                    }

                    Action_se_player("fatal.wav");
                    Action_se_player("beat.wav");
                    continue;
                }

                // In arcade play with at least 2 hp, the fall costs 1 hp and restarts the map at
                // once, with no scripted fall.
                if (arcade_play && obj.hp[i] >= 2)
                {
                    map_restart = true;
                    obj.hp[i]--;
                    obj.vx[i] = 0.0;
                    control_stop = true;
                    continue;
                }

                // Otherwise the dramatic fall starts at frame 0. The deth_count increase below
                // decides which script Action_fall plays from the next frame.
                if (deth_count != 0)
                {
                    dramatic_fall = true;
                    fall_cnt = 0;
                }
                else
                {
                    dramatic_fall = true;
                    fall_cnt = 0;
                }

                for (int k = 0; k < 14; k++)
                {
                    double num4 = (rand.Next(50) / 100.0 * 3.1415926535897931) - 2.356194490192345;
                    double num5 = rand.Next(50) / 5.0 + 4.5;
                    int num6 = Action_effect_appear(i, "star.png", k, obj.x[i], obj.y[i], 1.0, num4, Math.Cos(num4) * num5, Math.Sin(num4) * num5, obj.direct[i]);
                    ef.bullet_effect[num6] = "guruguru";
                    ef.blender[num6] = 2;
                    ef.blend_pal[num6] = 128;
                    ef.animanual[num6] = true;
                    ef.end_flame[num6] = 360;
                }

                Action_se_player("fatal.wav");
                Action_se_player("beat.wav");
                obj.hp[i]--;
                obj.vx[i] = 0.0;
                obj.vy[i] = 0.0;
                obj.stat[i] = 9;
                obj.move_count[i] = 0;
                obj.gravity[i] = false;
                control_stop = true;
                tempheart_get = false;
                deth_count++;
            }
        }

        /// <summary>
        /// Stores the destination stage, room, point and start_pos flag and raises reset_stage; no
        /// stage is loaded here.
        /// </summary>
        private void Action_reset_stage(int _id, int _room, int _point, bool _stpos)
        {
            stage_id = _id;
            stage_room = _room;
            point_num = _point;
            start_pos = _stpos;
            reset_stage = true;
        }

        /// <summary>
        /// Over repeated calls: the first starts a fade (fade_type 1) if none is running. Once
        /// fade_end is seen, it clears it and the stop flags, raises next_stage, ends gate_wait and
        /// sets hit_stop_time to 60.
        /// </summary>
        private void Action_gate_in()
        {
            if (fade_end)
            {
                fade_end = false;
                object_stop = false;
                control_stop = false;
                next_stage = true;
                gate_wait = false;
                hit_stop_time = 60;
                return;
            }

            if (fade_type == 0)
            {
                fade_type = 1;
            }
        }

        /// <summary>
        /// Only elements 2 and 4 are disposed, and they count toward kill_cnt and break_cnt. A
        /// carried element-4 object first clears its carrier's take_id. phantom_obj is released for
        /// any element that matches.
        /// </summary>
        private void Action_deth(int num)
        {
            if (obj.element[num] == 4 && obj.carried[num] >= 0)
            {
                obj.take_id[obj.carried[num]] = -1;
            }

            if (phantom_obj == num)
            {
                phantom_obj = -1;
            }

            if (obj.element[num] == 2)
            {
                kill_cnt++;
            }

            if (obj.element[num] == 4)
            {
                break_cnt++;
            }

            if (obj.element[num] == 2 || obj.element[num] == 4)
            {
                Action_object_dispose(num);
            }
        }

        /// <summary>
        /// Creates gimmicks (grid value ≥ 5) and materials (≥ 1) from the stage grids. Spawn ids
        /// flagged in st_splimit are skipped, and others are marked in st_check_sp. Only gimmicks
        /// with a nonzero respone are created, and each one's object index and spawn id are
        /// recorded in both directions through spone_id and st_resp_id.
        /// </summary>
        private void Action_object_initialset()
        {
            _ = cam_x / 32;
            // st_check_sp is cleared over object_max entries and then indexed by spawn id, so
            // spawn ids must stay below object_max.
            for (int i = 0; i < object_max; i++)
            {
                st_check_sp[i] = false;
            }

            for (int j = 0; j < stage_width; j++)
            {
                for (int k = 0; k < stage_height; k++)
                {
                    if (st_data.stage_gimmick[j, k] >= 5)
                    {
                        int num = st_data.stage_gimid[j, k];
                        if (st_splimit[num])
                        {
                            continue;
                        }

                        st_check_sp[num] = true;
                        int num2 = st_data.stage_gimmick[j, k];
                        if (gm_data.respone[num2] == 0)
                        {
                            continue;
                        }

                        double num3 = gm_data.col_x[num2];
                        double num4 = gm_data.col_y[num2];
                        // Placement is column × 32 and row × 32, raised by a quarter of the
                        // collision height. Example: row 5 with col_y 64 gives y = 160 − 16 = 144.
                        int num5 = Action_gimmick_set(num2, j * 32, (k * 32) - (num4 / 4.0), num3, num4);
                        // stage_eg_return sets the starting facing to 1.
                        if (st_data.stage_eg_return[j, k])
                        {
                            obj.direct[num5] = 1;
                        }

                        obj.spone_id[num5] = num;
                        st_spone[num] = true;
                        st_resp_id[num] = num5;
                    }

                    if (st_data.stage_material[j, k] >= 1)
                    {
                        _ = st_data.stage_matid[j, k];
                        int num6 = st_data.stage_material[j, k];
                        double num7 = mt_data.col_x[num6];
                        double num8 = mt_data.col_y[num6];
                        // Materials are created for every cell with a value of 1 or more, with
                        // gravity turned off.
                        int num9 = Action_material_set(num6, j * 32, (k * 32) - (num8 / 4.0), num7, num8);
                        obj.gravity[num9] = false;
                    }
                }
            }
        }

        /// <summary>
        /// Creates everything in the grids, enemies included. Unlike Action_object_initialset it
        /// ignores st_splimit and respone, so every gimmick cell gets an object.
        /// </summary>
        private void Action_object_allin()
        {
            _ = cam_x / 32;
            for (int i = 0; i < object_max; i++)
            {
                st_check_sp[i] = false;
            }

            for (int j = 0; j < stage_width; j++)
            {
                for (int k = 0; k < stage_height; k++)
                {
                    if (st_data.stage_enemy[j, k] >= 1)
                    {
                        int num = st_data.stage_eneid[j, k];
                        st_check_sp[num] = true;
                        int num2 = st_data.stage_enemy[j, k];
                        // Enemy size comes from the division size of the enemy's graphic in
                        // pl_data, looked up by graphic name, rather than from a collision box.
                        int num3 = pl_data.chara_grafic_name(en_data.grafic_name[num2]);
                        double num4 = pl_data.div_x[num3];
                        double num5 = pl_data.div_y[num3];
                        int num6 = Action_enemy_set(num2, j * 32, (k * 32) - (num5 / 4.0), num4, num5);
                        obj.spone_id[num6] = num;
                        st_spone[num] = true;
                        st_resp_id[num] = num6;
                    }

                    if (st_data.stage_gimmick[j, k] >= 5)
                    {
                        int num7 = st_data.stage_gimid[j, k];
                        st_check_sp[num7] = true;
                        int num8 = st_data.stage_gimmick[j, k];
                        double num9 = gm_data.col_x[num8];
                        double num10 = gm_data.col_y[num8];
                        int num12 = Action_gimmick_set(num8, j * 32, (k * 32) - (num10 / 4.0), num9, num10);
                        obj.spone_id[num12] = num7;
                        st_spone[num7] = true;
                        st_resp_id[num7] = num12;
                    }

                    if (st_data.stage_material[j, k] >= 1)
                    {
                        _ = st_data.stage_matid[j, k];
                        int num13 = st_data.stage_material[j, k];
                        double num14 = mt_data.col_x[num13];
                        double num15 = mt_data.col_y[num13];
                        int num16 = Action_material_set(num13, j * 32, (k * 32) - (num15 / 4.0), num14, num15);
                        obj.gravity[num16] = false;
                    }
                }
            }
        }
    }
}
