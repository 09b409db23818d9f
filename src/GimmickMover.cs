/*
 * Per-frame action logic for characters, keyed on obj.stat. Each state handler reads counters such
 * as move_count, slidecnt, keycnt and jumpcnt to run a first frame, timed adjustments and an end
 * step that puts stat back to a resting value. These methods only read or reset move_count and
 * never advance it. The two kurousact handlers and the tail handler return -1 after a branch that
 * returns explicitly, and 0 when a branch falls through. They share the parallel arrays obj, hit
 * and ef plus the input arrays hitkey and trigger, and they keep hitbox and effect ids in s_hit_id
 * or child_ef so later frames can steer or dispose them. Act_walkobserver resolves landing, then
 * runs Action_gravity_control and Action_windforce, then wall cling.
 */
using System;
using System.Linq;

namespace Gardener
{
    internal partial class Garden
    {
        #region  自分用キャラクター制御

        //-----------------------------------------------------------------------------
        // キャラクターの演出的な行動
        //-----------------------------------------------------------------------------

        int Action_mw_kurousact_Nd(int num)
        {
            //強引Dash
            if (obj.stat[num] == 7)
            {
                // vx is overwritten with svx every frame of state 7, and svx is lowered afterwards
                // in frames 1–5. With direct 1 and a starting svx of s, frames 1 to 5 move at s,
                // s-1, s-2, s-3 and s-4, and every later frame moves at s-5.
                obj.vx[num] = obj.svx[num];

                //Init
                if (obj.slidecnt[num] == 1)
                {
                    // On slidecnt 1 a hitbox owned by the object is created, and its id is stored
                    // in s_hit_id so the end step below can dispose it.
                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num], 22.0, 18.0, 32.0, 32.0, 20);

                    // Invincibility starts with the counter at 1 and a limit of 20. The same
                    // number 20 is the slidecnt cap that ends this state.
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;

                    // The hitbox knocks along the facing direction at Max_speed with no vertical
                    // push and power 2.
                    hit.el_vx[obj.s_hit_id[num]] = Max_speed * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = 0.0;
                    hit.power[obj.s_hit_id[num]] = 2;
                    Action_se_player("sand_slide.wav");

                }

                //[1-5F]Dash
                if (1 <= obj.slidecnt[num] && obj.slidecnt[num] <= 5)
                {
                    obj.svx[num] -= 1.0 * obj.direct[num];
                }


                //[20F!]_終了(指示無し限界)
                //または空中ならば、x速度初期化
                if (obj.slidecnt[num] >= 20 || !obj.land[num])
                {
                    // The dash ends once slidecnt reaches 20 or the object leaves the ground. The
                    // stored hitbox is disposed before s_hit_id is zeroed.
                    Action_hit_dispose(obj.s_hit_id[num]);
                    // The resting stat depends on mode: mode 0 gives stat 1 and mode 2 gives stat
                    // 2. Any other mode leaves stat unchanged.
                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    else if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }

                    obj.svx[num] = 0.0;
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    // Invincibility is cleared only when dmg_count is 0, so invincibility that is
                    // still running from damage stays in place. The counter and limit are zeroed
                    // either way.
                    if (obj.dmg_count[num] == 0)
                    {
                        obj.invinsible[num] = false;
                    }
                    obj.inv_limit[num] = 0;
                    obj.inv_count[num] = 0;
                    return -1;
                }
                // slidecnt is advanced only here in state 7. It drives the first-frame setup at 1,
                // the svx decay from 1 to 5 and the end at 20.
                obj.slidecnt[num]++;
                return -1;
            }

            //滑走
            else if (obj.stat[num] == 28)
            {

                //Dash
                if (1 <= obj.slidecnt[num] && obj.slidecnt[num] <= 10)
                {
                    // While slidecnt is between 1 and 10, vx keeps two thirds of its value each
                    // frame. For example, 9 becomes 6, then 4, then about 2.67. This branch never
                    // increments slidecnt itself.
                    obj.vx[num] = obj.vx[num] / 3.0 * 2.0;
                }


                //[10F!]_終了
                //または空中ならば、x速度初期化
                if (obj.slidecnt[num] >= 10 || !obj.land[num])
                {
                    // The slide ends at slidecnt 10 or in the air and always returns to stat 1,
                    // with no mode check. This is the only place the branch returns -1. Otherwise
                    // it falls through to the method's return 0.
                    obj.stat[num] = 1;
                    obj.vx[num] = 0.0;
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    return -1;
                }
            }

            //  反撃
            else if (obj.stat[num] == 12)
            {
                //Init
                if (obj.move_count[num] == 1)
                {
                    // On the first frame the counter move resets slidecnt, mode and stepcnt, sets
                    // an upward vy of -20 and returns at once. Frame 1 therefore never reaches the
                    // movement block below.
                    obj.slidecnt[num] = 0;
                    obj.mode[num] = 0;
                    obj.stepcnt[num] = 0;
                    obj.vy[num] = -20.0;
                    Action_se_player("arrow.wav");
                    return -1;
                }

                //[1-15F]_移動
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 15)
                {
                    // From frame 2 to frame 15, vy gains 2 per frame and vx is held backward,
                    // opposite to direct. On its own this code takes vy from -20 to 8 over those
                    // 14 frames.
                    obj.vy[num] += 2.0;
                    obj.vx[num] = -10.0 * obj.direct[num];
                }

                //[16F]_終了
                if (obj.move_count[num] >= 16)
                {
                    // From frame 16 on, stat becomes 6. move_count is not reset here.
                    obj.stat[num] = 6;
                }

                // A landing during the move keeps the backward push and writes a trace line.
                if (obj.landing[num])
                {
                    obj.vx[num] = -10.0 * obj.direct[num];
                    C_write("step in\n");
                }

                // Writes a trace line with the current move_count on every frame of this state.
                C_write("back:" + obj.move_count[num].ToString() + "\n");
                return -1;
            }
            //突きA
            else if (obj.stat[num] == 46)
            {
                //Init
                if (obj.move_count[num] == 1)
                {
                    // midx is passed as the last integer argument of Action_hit_appear.
                    int midx = 16;

                    // The punch effect spawns at the object and follows it 32 px ahead.
                    int eff_id = Action_effect_appear(num, "punch.png", 0,
                                                      obj.x[num], obj.y[num],
                                                      0.0, 0.0, obj.direct[num]);
                    ef.follow[eff_id] = true;
                    ef.follow_x[eff_id] = 32.0;
                    ef.follow_y[eff_id] = 0.0;

                    // Invincibility runs from counter 1 to a limit of 20. The end step at frame 19
                    // of this state does not touch it.
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;

                    C_write("ef.follow_x[" + eff_id.ToString() + "] = " + ef.follow_x[eff_id].ToString() + "\n");

                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 255;

                    // This hitbox is attached to the effect: it passes the effect id and 3 instead
                    // of the object and its element. Every effect-bound hitbox in this document
                    // uses that same pattern.
                    int hit_id = Action_hit_appear(obj.element[num], eff_id, 3,
                                                   0.0, 0.0,
                                                   64.0, 64.0, midx);
                    // The knockback is weak in this first thrust (el_vx of 1 per facing unit). The
                    // second thrust uses 8.
                    hit.el_vx[hit_id] = 1.0 * obj.direct[num];
                    hit.el_vy[hit_id] = -5.0;
                    hit.power[hit_id] = 2;
                    Action_se_player("slash_2.wav");
                    // The lunge starts at 8 along the facing direction and loses 0.5 on each of
                    // frames 2–5, so it reaches 6. Frame 10 stops it completely.
                    obj.vx[num] = 8.0 * obj.direct[num];
                }

                if (2 <= obj.move_count[num] && obj.move_count[num] <= 5)
                {
                    obj.vx[num] -= 0.5 * obj.direct[num];
                }

                if (10 == obj.move_count[num])
                {
                    obj.vx[num] = 0.0;
                }

                // A fresh Attack press, with Creation not held and the object on the ground,
                // chains into thrust B. This check runs before the frame-19 end, so a press on
                // frame 19 still chains. move_count is reset to 0 for the new state.
                if (hitkey[(int)KEY.K_Attack] == 1 && trigger[(int)KEY.K_Attack] == 1
                    && hitkey[(int)KEY.K_Creation] == 0 && obj.land[num])
                {
                    obj.stat[num] = 47;
                    obj.move_count[num] = 0;
                    return -1;
                }

                //19:終了
                if (obj.move_count[num] == 19)
                {
                    // On frame 19 the move returns to stat 1 or 2 according to mode, and
                    // move_count is cleared.
                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    else if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            //突きB
            else if (obj.stat[num] == 47)
            {
                //Init
                if (obj.move_count[num] == 1)
                {
                    // Thrust B repeats thrust A's setup with a stronger knockback (el_vx 8) and a
                    // shorter lunge. The lunge of 4 drops to 2 by frame 5 and reaches 0 at frame
                    // 10.
                    int midx = 16;

                    int eff_id = Action_effect_appear(num, "punch.png", 0,
                                                      obj.x[num], obj.y[num],
                                                      0.0, 0.0, obj.direct[num]);
                    ef.follow[eff_id] = true;
                    ef.follow_x[eff_id] = 32.0;
                    ef.follow_y[eff_id] = 0.0;

                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;

                    C_write("ef.follow_x[" + eff_id.ToString() + "] = " + ef.follow_x[eff_id].ToString() + "\n");

                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 255;

                    int hit_id = Action_hit_appear(obj.element[num], eff_id, 3,
                                                   0.0, 0.0,
                                                   64.0, 64.0, midx);

                    hit.el_vx[hit_id] = 8.0 * obj.direct[num];
                    hit.el_vy[hit_id] = -5.0;
                    hit.power[hit_id] = 2;
                    Action_se_player("slash_2.wav");
                    obj.vx[num] = 4.0 * obj.direct[num];
                }

                if (2 <= obj.move_count[num] && obj.move_count[num] <= 5)
                {
                    obj.vx[num] -= 0.5 * obj.direct[num];
                }

                if (10 == obj.move_count[num])
                {
                    obj.vx[num] = 0.0;
                }

                // Chaining into the strong punch also needs hitkey[200] held. Gravity is switched
                // off here and stays off until the strong punch's end step turns it back on.
                if (hitkey[(int)KEY.K_Attack] == 1 && trigger[(int)KEY.K_Attack] == 1
                    && hitkey[(int)KEY.K_Creation] == 0 && hitkey[200] == 1 && obj.land[num])
                {
                    obj.stat[num] = 48;
                    obj.move_count[num] = 0;
                    obj.gravity[num] = false;
                    return -1;
                }

                //19:終了
                if (obj.move_count[num] == 19)
                {
                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    else if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            //強パンチ
            else if (obj.stat[num] == 48)
            {
                //Init
                if (obj.move_count[num] == 1)
                {
                    // The first frame adds 3 per facing unit to the current vx instead of
                    // replacing it, and it cancels vertical motion. It also creates a small hitbox
                    // owned by the object with 4 as its last argument.
                    Action_se_player("slash_1.wav");

                    //攻撃走行
                    obj.vx[num] += obj.direct[num] * 3.0;
                    obj.vy[num] = 0.0;

                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    // The invincibility limit is 22, which matches the frame at which this state
                    // ends.
                    obj.inv_limit[num] = 22;

                    int hit_id = Action_hit_appear(obj.element[num], num, obj.element[num],
                                                   12.0, 0.0,
                                                   64.0, 64.0, 4);
                    hit.el_vx[hit_id] = 6.0 * obj.direct[num];
                    hit.el_vy[hit_id] = -5.0;
                }

                // Frame 5 sets a new vx of 2 per facing unit and launches the object upward with
                // vy -16. It adds a tall 48×128 hitbox with stronger knockback and power 3.
                if (5 == obj.move_count[num])
                {
                    obj.vx[num] = obj.direct[num] * 2.0;
                    obj.vy[num] = -16.0;

                    int hit_id = Action_hit_appear(obj.element[num], num, obj.element[num],
                                                   24.0, 16.0,
                                                   48.0, 128.0, 18);
                    hit.el_vx[hit_id] = 10.0 * obj.direct[num];
                    hit.el_vy[hit_id] = -10.0;
                    hit.power[hit_id] = 3;

                }

                // Frame 15 cancels vertical motion again and adds a slash effect. The effect is
                // placed 16 px ahead and follows the object with a 16 px vertical offset.
                if (15 == obj.move_count[num])
                {
                    obj.vy[num] = 0.0;

                    int eff_id = Action_effect_appear(num, "slash_2.png", 0,
                                                      obj.x[num] + 16.0 * obj.direct[num],
                                                      obj.y[num],
                                                      0.0, 0.0, obj.direct[num]);
                    ef.follow[eff_id] = true;
                    ef.follow_y[eff_id] = 16.0;

                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;
                }

                // From frame 15 on, the same input that chained from thrust B restarts the strong
                // punch. move_count goes back to 0 and gravity stays off.
                if (hitkey[(int)KEY.K_Attack] == 1 && trigger[(int)KEY.K_Attack] == 1
                    && hitkey[(int)KEY.K_Creation] == 0 && hitkey[200] == 1 && obj.land[num] && obj.move_count[num] >= 15)
                {
                    obj.stat[num] = 48;
                    obj.move_count[num] = 0;
                    obj.gravity[num] = false;
                    return -1;
                }


                //22:終了
                if (obj.move_count[num] == 22)
                {
                    obj.stat[num] = 6;
                    obj.gravity[num] = true;

                    if (obj.dmg_count[num] == 0)
                    {
                        obj.invinsible[num] = false;
                    }
                    obj.inv_count[num] = 0;
                    obj.inv_limit[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }

            //空中攻撃
            else if (obj.stat[num] == 49)
            {
                //Init
                if (obj.land[num] == false && obj.move_count[num] == 1)
                {
                    Action_se_player("swing.wav");

                    obj.vy[num] = 32.0;
                    obj.vx[num] = 8 * obj.direct[num];

                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;

                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num],
                                                          18.0, 18.0,
                                                          32.0, 32.0, 20);

                    hit.el_vx[obj.s_hit_id[num]] = 10.0 * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = 0.0;
                    hit.power[obj.s_hit_id[num]] = 3;
                }

                // On every airborne frame, move_count and inv_count are set back to 1 and the dive
                // velocity is applied again. The dive keeps its speed until ground contact.
                if (obj.land[num] == false)
                {
                    obj.move_count[num] = 1;

                    obj.inv_count[num] = 1;
                    obj.vy[num] = 32.0;
                    obj.vx[num] = 8 * obj.direct[num];
                }
                // A landing forces land to true. The block below therefore ends the dive in the
                // same frame.
                if (obj.landing[num])
                {
                    obj.land[num] = true;
                    Action_se_player("swing.wav");
                }
                // Once grounded, the dive returns to stat 0, stops horizontally and clears
                // invincibility without checking dmg_count. The stored hitbox is left as it is.
                if (obj.land[num])
                {
                    obj.stat[num] = 0;
                    obj.invinsible[num] = false;
                    obj.inv_count[num] = 0;
                    obj.inv_limit[num] = 0;
                    obj.move_count[num] = 0;
                    obj.vx[num] = 0.0;
                }

                return -1;
            }

            // 0 tells the caller that none of the states above was handled here.
            return 0;
        }
        /// <summary>
        /// Handles stat 2, a forced run with a hitbox, and stat 7, a slide that turns into a run.
        /// Only the slide branch returns -1; stat 2 falls through to return 0.
        /// </summary>
        int Action_mw_kurousact_Ea(int num)
        {
            //強引
            if (obj.stat[num] == 2)
            {
                //Init
                if (obj.invinsible[num] == false) { obj.slidecnt[num] = 0; }
                // slidecnt goes back to 0 whenever invincibility has lapsed. So the hitbox and a
                // new 20-frame invincibility are set up again after each lapse. slidecnt 1 marks
                // that the setup is done.
                if (obj.slidecnt[num] == 0)
                {
                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num],
                                                          0.0, 0.0,
                                                          40.0, 40.0, 20);

                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    obj.slidecnt[num] = 1;

                    // The run hitbox pushes at Max_speed along the facing direction with power 2.
                    hit.el_vx[obj.s_hit_id[num]] = Max_speed * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = 0.0;
                    hit.power[obj.s_hit_id[num]] = 2;
                }

                //キー入力なし減速
                if (hitkey[(int)KEY.K_right] == 0 && hitkey[(int)KEY.K_left] == 0)
                {
                    // With neither Left nor Right held, vx loses 0.2 per frame toward zero. From
                    // 12 it takes about 45 frames to drop below 3.
                    obj.vx[num] -= 0.2 * obj.direct[num];
                }

                //3F以下なら書速
                if (Math.Abs(obj.vx[num]) < 3.0)
                {
                    // Below a speed of 3 in either direction, the run reverts to stat 1 in mode 0.
                    obj.stat[num] = 1;
                    obj.mode[num] = 0;
                }
            }

            //スライド
            else if (obj.stat[num] == 7)
            {
                //最初
                if (obj.slidecnt[num] == 1)
                {
                    // The slide sound plays once, on slidecnt 1.
                    Action_se_player("sand_slide.wav");
                }

                //地上なら減速
                if (obj.land[num]) { obj.vx[num] -= obj.vx[num] * 1.0 / 8.0; }

                //Dから手を離すと
                //きびきび移動に直行！
                if (hitkey[(int)KEY.K_Creation] == 0)
                {
                    // Releasing Creation turns the slide into a run: stat 2, vx 12 per facing
                    // unit, mode 2. The slide's svx, counter and hitbox id are cleared.
                    obj.stat[num] = 2;

                    obj.vx[num] = 12.0 * obj.direct[num];

                    obj.mode[num] = 2;

                    obj.svx[num] = 0.0;
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    if (hitkey[(int)KEY.K_Creation] == 0) { Action_se_player("beat.wav"); }
                    return -1;
                }
                // slidecnt advances only while Creation is still held, because the release branch
                // has already returned.
                obj.slidecnt[num]++;
                return -1;
            }
            return 0;
        }

        // **尻尾**--------------------------------------------------
        int Action_mw_tailact(int num)
        {
            // eff_id starts at 0 and is reassigned in each branch before it is used.
            int eff_id = 0;
            int hit_id;

            //切断---
            if (obj.stat[num] == 46 || obj.stat[num] == 47)
            {


                // Landing during the airborne variant 47 drops the move to stat 0 and moves
                // move_count to 14.
                if (obj.stat[num] == 47 && obj.landing[num])
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 14;
                }

                // Holding Attack counts up keycnt only after it has been seeded to 1 by the
                // airborne setup below. Any release resets it to 0 for good. With the seed on
                // frame 1, fifteen more held frames reach 16 and switch to stat 51.
                if (hitkey[(int)KEY.K_Attack] == 1 && obj.keycnt[num] >= 1)
                {
                    obj.keycnt[num]++;
                    if (obj.keycnt[num] == 16)
                    {
                        obj.stat[num] = 51;
                        obj.move_count[num] = 0;
                    }
                }
                else
                {
                    obj.keycnt[num] = 0;
                }

                //Init-----
                if (obj.move_count[num] == 1)
                {
                    // The tail is launched as a boomerang effect moving at 20 per facing unit. The
                    // effect id is kept in child_ef[num, 0] so later frames can steer it.
                    obj.child_ef[num, 0] = Action_beffect_appear(num, "clue.png", 0,
                                                          obj.x[num], obj.y[num],
                                                          obj.direct[num] * 20.0, 0.0, obj.direct[num],
                                                                    "boomerang", "zanzo", "monokira.png", true, true);
                    ef.blender[obj.child_ef[num, 0]] = 1;
                    ef.blend_pal[obj.child_ef[num, 0]] = 255;

                    //アニメを１ループまで
                    ef.aniloop[obj.child_ef[num, 0]] = true;
                    ef.loop_max[obj.child_ef[num, 0]] = 8;

                    // The hitbox rides on the tail effect and follows it, with power 2.
                    hit_id = Action_hit_appear(obj.element[num], obj.child_ef[num, 0], 3,
                                               0.0, 0.0,
                                               32.0, 32.0, 60);
                    hit.follow[hit_id] = true;
                    hit.el_vy[hit_id] = -5.0;
                    hit.power[hit_id] = 2;
                    Action_se_player("cutting_2.wav");

                    // The grounded variant 46 stops the object where it stands.
                    if (obj.stat[num] == 46)
                    {
                        obj.vx[num] = 0.0;
                    }

                    // Only an airborne 47 that is still holding Attack seeds keycnt, which starts
                    // the hold count above.
                    if (obj.stat[num] == 47 && !obj.landing[num])
                    {
                        if (hitkey[(int)KEY.K_Attack] == 1)
                        {
                            obj.keycnt[num] = 1;
                        }
                    }
                }
                // On even frames from 2 to 32, hitkey[200] nudges the tail's vy by -0.5 and
                // hitkey[208] nudges it by +0.5. Holding one key for all 16 such frames changes vy
                // by 8. The child_ef check skips this when no effect id is stored.
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 32
                    && obj.move_count[num] % 2 == 0 && obj.child_ef[num, 0] >= 0)
                {
                    if (hitkey[200] == 1)
                    {
                        ef.vy[obj.child_ef[num, 0]] -= 0.5;
                    }
                    if (hitkey[208] == 1)
                    {
                        ef.vy[obj.child_ef[num, 0]] += 0.5;
                    }
                }

                //[32:終了]-----

                if (obj.move_count[num] == 32)
                {
                    // Frame 32 ends the cut in stat 0. The tail effect is not disposed here.
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }

            //複写------
            if (obj.stat[num] == 48)
            {
                //Init---
                if (obj.move_count[num] == 1)
                {
                    // The copy shot starts 16 px ahead at 24 per facing unit. Its hitbox carries
                    // the capture flag, and its id is kept in s_hit_id so each frame can check
                    // whether it still exists.
                    obj.child_ef[num, 0] = Action_beffect_appear(num, "life.png", 0,
                                                           obj.x[num] + 16.0 * obj.direct[num], obj.y[num],
                                                           24.0 * obj.direct[num], 0.0, obj.direct[num],
                                                                    "boomerang", "zanzo", "monokira.png", false, false);
                    ef.blender[obj.child_ef[num, 0]] = 1;
                    ef.blend_pal[obj.child_ef[num, 0]] = 255;

                    hit_id = Action_hit_appear(obj.element[num], obj.child_ef[num, 0], 3,
                                               0.0, 0.0,
                                               32.0, 32.0, 32);

                    hit.capture[hit_id] = true;
                    obj.s_hit_id[num] = hit_id;

                    Action_se_player("flight.wav");
                    Action_se_player("repshoot.wav");

                }
                // On the ground the object stops moving sideways while the shot is out.
                if (obj.land[num]) { obj.vx[num] = 0; }

                // The shot can be steered with the same even-frame nudges as the cut.
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 32
                    && obj.move_count[num] % 2 == 0)
                {
                    if (hitkey[200] == 1)
                    {
                        ef.vy[obj.child_ef[num, 0]] -= 0.5;
                    }
                    if (hitkey[208] == 1)
                    {
                        ef.vy[obj.child_ef[num, 0]] += 0.5;
                    }
                }

                hit_id = obj.s_hit_id[num];
                eff_id = obj.child_ef[num, 0];
                if (ef.exist[eff_id])
                {
                    // The shot's sprite angle follows its velocity, turned by a quarter turn.
                    // Moving right at vx 24 and vy 0 gives atan2(0, 24) = 0, so the angle is -π/2.
                    ef.angle[eff_id] = Math.Atan2(ef.vy[eff_id], ef.vx[eff_id]) - Math.PI / 2.0;
                }

                // Once the shot's hitbox no longer exists, the shot effect is removed and the
                // object enters stat 31. In that state it is frozen in place, invincible and
                // without gravity. It also sets replicate_anima, control_stop and repanima_count
                // for the copy sequence.
                if (!hit.exist[hit_id])
                {
                    Action_effect_dispose(eff_id);
                    obj.stat[num] = 31;
                    obj.move_count[num] = 0;
                    replicate_anima = true;
                    control_stop = true;
                    repanima_count = 0;

                    obj.invinsible[num] = true;
                    obj.gravity[num] = false;
                    obj.vx[num] = 0.0;
                    obj.vy[num] = 0.0;

                    // Mode 2 is dropped to mode 0 with flict cleared.
                    if (obj.mode[num] == 2)
                    {
                        obj.mode[num] = 0;
                        obj.flict[num] = false;
                    }

                    // A copyheart effect appears at the object and replaces the stored shot id in
                    // child_ef.
                    eff_id = Action_effect_appear(num, "copyheart.png", 0,
                                                  obj.x[num], obj.y[num],
                                                  2.0, 0.0, 0.0, 0.0, 0);
                    Action_se_player("copy.wav");
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;
                    obj.child_ef[num, 0] = eff_id;

                    // Any existing phantom object is disposed.
                    if (phantom_obj != -1)
                    { Action_object_dispose(phantom_obj); }
                }

                //[32F]_終了
                if (obj.move_count[num] == 32)
                {
                    // At frame 32 the effect held in eff_id is disposed and the move returns to
                    // stat 0.
                    Action_effect_dispose(eff_id);
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }

                return -1;
            }

            //チェイン落とし
            if (obj.stat[num] == 49)
            {
                // The drop sets up only when the object is airborne on frame 1. A key_cutter
                // effect follows 32 px ahead and 16 px down, with afterimage settings. It carries
                // a power-5 hitbox, and the object gets 10 frames of invincibility and falls at vy
                // 16.
                if (obj.land[num] == false && obj.move_count[num] == 1)
                {
                    obj.child_ef[num, 0] = Action_effect_appear(num, "key_cutter.png", 0,
                                                          obj.x[num] + 32.0 * obj.direct[num], obj.y[num] + 16.0,
                                                          0.0, 0.0, obj.direct[num]);
                    ef.follow[obj.child_ef[num, 0]] = true;
                    ef.follow_x[obj.child_ef[num, 0]] = 32.0;
                    ef.follow_y[obj.child_ef[num, 0]] = 16.0;
                    ef.bullet_effect[obj.child_ef[num, 0]] = "zanzo";
                    ef.bullet_efname[obj.child_ef[num, 0]] = "key_cutter.png";
                    ef.effect_pal[obj.child_ef[num, 0]] = 160;

                    hit_id = Action_hit_appear(obj.element[num], obj.child_ef[num, 0], 3,
                                               0.0, 0.0,
                                               64.0, 32.0, 60);
                    hit.follow[hit_id] = true;
                    hit.el_vy[hit_id] = -5.0;
                    hit.power[hit_id] = 5;
                    Action_se_player("swing.wav");

                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 10;

                    obj.vy[num] = 16;
                }

                // An airborne frame at count 2 is set back to 1, with vy reset to 16 and inv_count
                // held at 1. The fall keeps a fixed speed until the ground is reached.
                if (obj.land[num] == false && obj.move_count[num] == 2)
                {
                    obj.move_count[num] = 1;
                    obj.inv_count[num] = 1;
                    obj.vy[num] = 16;
                }
                // Landing at count 2 stops the object and restarts invincibility with a limit of
                // 16.
                if (obj.landing[num] && obj.move_count[num] == 2)
                {
                    obj.land[num] = true;
                    obj.vy[num] = 0.0;
                    obj.vx[num] = 0.0;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 16;
                    Action_se_player("beat.wav");
                }

                //尻尾、消します
                if (obj.move_count[num] == 12)
                {
                    if (obj.child_ef[num, 0] != -1)
                    {
                        Action_effect_dispose(obj.child_ef[num, 0]);
                    }
                    obj.stat[num] = 0;
                    obj.gravity[num] = true;
                    obj.flict[num] = true;
                    obj.move_count[num] = 128;
                }

                return -1;
            }

            //カギ貫通空間飛行---
            if (obj.stat[num] == 51)
            {
                //Init
                if (obj.land[num] == false && obj.move_count[num] == 1)
                {
                    // The setup happens only when the object is airborne on frame 1. The object
                    // rises with vy -10 while a key_cutter effect with a power-5 hitbox follows
                    // it.
                    obj.child_ef[num, 0] = Action_effect_appear(num, "key_cutter.png", 0,
                                                          obj.x[num], obj.y[num] + 16.0,
                                                          0.0, 0.0, obj.direct[num]);
                    ef.follow[obj.child_ef[num, 0]] = true;
                    ef.angle[obj.child_ef[num, 0]] = Math.PI / 2.0;

                    hit_id = Action_hit_appear(obj.element[num], obj.child_ef[num, 0], 3,
                                               0.0, 0.0,
                                               64.0, 32.0, 60);
                    hit.follow[hit_id] = true;
                    hit.el_vy[hit_id] = -5.0;
                    hit.power[hit_id] = 5;
                    Action_se_player("cutting_2.wav");

                    obj.vy[num] = -10.0;
                }

                int eff_id2 = 0;
                eff_id = obj.child_ef[num, 0];
                double cut_rad = 0.0;

                // For the first 8 counts the blade swings. With direct 1 its angle runs from -π/2
                // toward 0, and with direct -1 it is mirrored. At count 4 the angle is -π/4, or
                // +π/4 when mirrored.
                if (ef.exist[eff_id] && obj.move_count[num] <= 8)
                {
                    //Dななめ振り
                    //16:Diag-16
                    cut_rad = Math.PI * obj.move_count[num] / 16.0 - Math.PI / 2.0;

                    if (ef.direct[eff_id] == -1)
                    {
                        cut_rad = -Math.PI * obj.move_count[num] / 16.0 + Math.PI / 2.0;
                    }

                    ef.angle[eff_id] = cut_rad;

                    //エフェクト跡
                    eff_id2 = Action_effect_appear(num, "key_cutter.png", 0,
                                                   obj.x[num], obj.y[num] + 16.0,
                                                   0.0, 0.0, obj.direct[num]);
                    ef.angle[eff_id2] = cut_rad;
                    ef.blend_pal[eff_id2] = 160;
                    ef.pal_decrece[eff_id2] = true;
                    ef.follow[eff_id2] = true;

                    // Both the blade and the trail take their follow offsets from the unmirrored
                    // angle: 64·cos and 64·sin + 32. At count 4 this gives about (45.25, -13.25).
                    cut_rad = Math.PI * obj.move_count[num] / 16.0 - Math.PI / 2.0;
                    ef.follow_x[eff_id] = 64.0 * Math.Cos(cut_rad);
                    ef.follow_y[eff_id] = 64.0 * Math.Sin(cut_rad) + 32.0;

                    ef.flame[eff_id] = 1;

                    ef.follow_x[eff_id2] = 64.0 * Math.Cos(cut_rad);
                    ef.follow_y[eff_id2] = 64.0 * Math.Sin(cut_rad) + 32.0;
                }
                else
                {
                    // After the swing the blade is held 64 px out and 32 px down.
                    ef.follow_x[eff_id] = 64.0;
                    ef.follow_y[eff_id] = 32.0;
                    ef.flame[eff_id] = 1;
                }

                //[8F~]_終了
                if (obj.move_count[num] >= 8 && hitkey[(int)KEY.K_Attack] == 0)
                {
                    if (obj.child_ef[num, 0] != -1)
                    {
                        Action_effect_dispose(obj.child_ef[num, 0]);
                    }
                    obj.child_ef[num, 0] = -1;
                    obj.stat[num] = 5;
                    obj.move_count[num] = 128;
                }
                //地面に〜
                if (obj.land[num])
                {
                    if (obj.child_ef[num, 0] != -1)
                    {
                        Action_effect_dispose(obj.child_ef[num, 0]);
                    }
                    obj.child_ef[num, 0] = -1;
                    obj.stat[num] = 0;
                    obj.move_count[num] = 128;
                }

                return -1;
            }


            //貫通移動--
            if (obj.stat[num] == 50)
            {
                //Init-----
                if (obj.move_count[num] == 1)
                {
                    // A wire effect is fired up and forward at (16·direct, -16) with a power-4
                    // hitbox. The object is frozen in the air without gravity and made invincible
                    // for 16.
                    obj.child_ef[num, 0] = Action_effect_appear(num, "key_wiyer.png", 0,
                                                           obj.x[num], obj.y[num],
                                                           16.0 * obj.direct[num],
                                                           -16.0, obj.direct[num]);

                    hit_id = Action_hit_appear(obj.element[num], obj.child_ef[num, 0], 3,
                                               0.0, 0.0,
                                               32.0, 32.0, 16);
                    hit.follow[hit_id] = true;
                    hit.el_vy[hit_id] = -5.0;
                    hit.power[hit_id] = 4;

                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 16;
                    obj.gravity[num] = false;

                    obj.vx[num] = 0.0;
                    obj.vy[num] = 0.0;

                    Action_se_player("warp.wav");
                }

                //8F Reset
                if (obj.move_count[num] == 8)
                {
                    // At frame 8 the wire stops. If it lies on or beyond the stage edges (0 to
                    // stage_width·32 and 0 to stage_height·32), the move is cancelled. The cancel
                    // restores gravity and sets jump_num to 2.
                    eff_id = obj.child_ef[num, 0];

                    ef.vx[eff_id] = 0.0;
                    ef.vy[eff_id] = 0.0;

                    if (ef.x[eff_id] <= 0.0 || ef.x[eff_id] >= stage_width * 32 ||
                        ef.y[eff_id] <= 0.0 || ef.y[eff_id] >= stage_height * 32)
                    {
                        if (obj.child_ef[num, 0] != -1)
                        {
                            Action_effect_dispose(obj.child_ef[num, 0]);
                        }
                        obj.stat[num] = 0;
                        obj.move_count[num] = 0;
                        obj.jump_num[num] = 2;//ダブルジャンプしても
                        //	2回目のジャンプ台がきえないように
                        obj.gravity[num] = true;
                    }

                    // jumpcnt is zeroed at frame 8 whether or not the move was cancelled. This
                    // arms the Creation jump check below.
                    obj.jumpcnt[num] = 0;
                }
                //貫通もなく見えなくなると同時に
                //迎え地点にワープ
                if (16 == obj.move_count[num])
                {
                    // At frame 16 the object is moved 128 px from the wire along the line from the
                    // wire toward the object's previous position, plus 16 px down. For example, if
                    // the object was level and to the left, rad is π and it lands 128 px left of
                    // the wire.
                    eff_id = obj.child_ef[num, 0];
                    double gomi = 128.0;

                    double rad = Math.Atan2((obj.y[num] - 16.0) - ef.y[eff_id], obj.x[num] - ef.x[eff_id]);
                    if (ef.direct[eff_id] == 1)
                    {
                        ef.angle[eff_id] = rad - Math.PI * 3.0 / 4.0;
                    }
                    if (ef.direct[eff_id] == -1)
                    {
                        ef.angle[eff_id] = rad - Math.PI / 4.0;
                    }

                    obj.x[num] = ef.x[eff_id] + gomi * Math.Cos(rad);
                    obj.y[num] = ef.y[eff_id] + gomi * Math.Sin(rad) + 16.0;

                    // Three rings are drawn along the same line, at 32, 64 and 96 px from the
                    // wire.
                    for (int ring = 1; ring < 4; ring++)
                    {
                        double x, y;
                        x = ef.x[eff_id] + ring * 32 * Math.Cos(rad);
                        y = ef.y[eff_id] + ring * 32 * Math.Sin(rad);
                        Action_effect_appear(num, "ring.png", 0, x, y, 0, 0, obj.direct[num]);
                    }

                    if (hitkey[(int)KEY.K_left] == 1) { obj.vx[num] -= 0.5; }
                    if (hitkey[(int)KEY.K_right] == 1) { obj.vx[num] += 0.5; }

                    // The horizontal nudge depends on rad. At rad 0 the total is -0.75, and at rad
                    // π it is +0.75. Left or Right input adds ±0.5 more, and the result is clamped
                    // to ±12.
                    if (rad <= Math.PI / 2.0) { obj.vx[num] -= 1.0 * 0.5 / 2; }
                    if (rad <= Math.PI * 3 / 4.0) { obj.vx[num] -= 1.0 * 0.5; }
                    if (rad > Math.PI / 2.0) { obj.vx[num] += 1.0 * 0.5 / 2; }
                    if (rad > Math.PI / 4.0) { obj.vx[num] += 1.0 * 0.5; }

                    obj.vx[num] = Math.Min(obj.vx[num], 12.0);
                    obj.vx[num] = Math.Max(obj.vx[num], -12.0);

                    ef.flame[eff_id] = 1;
                    // move_count is set back to 15 after the warp.
                    obj.move_count[num] = 15;
                }

                //ワープ中こけた
                if (obj.land[num])
                {
                    if (obj.child_ef[num, 0] != -1)
                    {
                        Action_effect_dispose(obj.child_ef[num, 0]);
                    }
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }

                // A fresh Creation press is accepted only while jumpcnt is 0, which frame 8
                // guarantees. It removes the wire, restores gravity and gives an air jump with vy
                // Jump. move_count is set to 17, past the warp frame.
                if (hitkey[(int)KEY.K_Creation] == 1 && trigger[(int)KEY.K_Creation] == 1
                    && obj.jumpcnt[num] == 0)
                {
                    if (obj.child_ef[num, 0] != -1)
                    {
                        Action_effect_dispose(obj.child_ef[num, 0]);
                    }
                    obj.jump_num[num] = 2;
                    obj.jumpcnt[num] = 1;
                    obj.move_count[num] = 17;
                    obj.vy[num] = Jump;
                    obj.gravity[num] = true;

                    eff_id = Action_effect_appear(num, "air_jump.png", 0, obj.x[num],
                                                  obj.y[num] + 24.0, 0, 0, obj.direct[num]);
                    ef.follow[eff_id] = false;
                    ef.blend_pal[eff_id] = 192;

                    Action_se_player("air_jump.wav");
                }
                // jumpcnt starts at 1 on the press frame and counts up to 4, reapplying Jump while
                // Creation is held. The press frame already advances it to 2, so two more frames
                // reach 4 and hand over to stat 5.
                if (1 <= obj.jumpcnt[num] && obj.jumpcnt[num] <= 4)
                {
                    if (hitkey[(int)KEY.K_Creation] == 1)
                    {
                        obj.vy[num] = Jump;
                    }
                    obj.jumpcnt[num]++;

                    if (obj.jumpcnt[num] == 4)
                    {
                        obj.stat[num] = 5;
                        obj.move_count[num] = 0;
                    }
                }

                return -1;
            }

            return 0;
        }

        //---------------------------------------------------------------------------
        // ギミック相互判定時の特殊動作
        //---------------------------------------------------------------------------
        void Action_gimmick_stamp_function(int num, int gimmick_id)
        {
            // gimmick_id is the index of the touched gimmick object. Its obj.id selects the
            // effect, and num is the character touching it.
            int child_eff;
            int child_hit;

            int gim_id = obj.id[gimmick_id];

            //Init
            if (gim_id == 22 || gim_id == 31)
            {
                // Gimmick ids 22 and 31 only have their function flag switched on. Ids 42, 44 and
                // 47 also get gravity.
                obj.function[gimmick_id] = true;
            }

            if (gim_id == 42 || gim_id == 44)
            {
                obj.function[gimmick_id] = true;
                obj.gravity[gimmick_id] = true;
            }

            //ダッシュ板
            if (gim_id == 11) for (; ; )
                {
                    if (!obj.land[num])
                    {
                        break;
                    }

                    // A character in mode 0 is switched to mode 2 and modechange is flagged.
                    if (obj.mode[num] == 0)
                    {
                        obj.mode[num] = 2;
                        obj.modechange[num] = true;
                    }

                    // The plate sets a run at 12 per facing unit in stat 2. It adds an afterimage
                    // for 30 counts, a Max_speed hitbox of power 2 and invincibility up to 31.
                    obj.vx[num] = 12.0 * obj.direct[num];

                    obj.stat[num] = 2;
                    obj.move_count[num] = 0;

                    obj.zanzo[num] = true;
                    obj.zanzo_cnt[num] = 0;
                    obj.zanzo_limit[num] = 30;

                    Action_se_player("swing.wav");

                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num],
                                      0.0, 0.0, 40.0, 40.0, 20);
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 31;

                    hit.el_vx[obj.s_hit_id[num]] = Max_speed * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = 0.0;
                    hit.power[obj.s_hit_id[num]] = 2;

                    break;
                }

            //アタリ連弾
            if (gim_id == 32) for (; ; )
                {
                    double v = 0;//弾丸の速度
                    // Eight bullets leave the gimmick at 45° steps, rad = k·π/4. Their horizontal
                    // speed is scaled by the gimmick's direct. For example, way 2 gives rad π/2,
                    // so the bullet has about zero vx and vy = Max_speed.
                    for (int way = 0; way < 8; way++)
                    {
                        double rad = Math.PI * way / 4.0;
                        v = Max_speed;
                        double vx = obj.direct[gimmick_id] * v * Math.Cos(rad);
                        double vy = v * Math.Sin(rad);
                        child_eff = Action_beffect_appear(gimmick_id, "toge.png", 1, obj.x[gimmick_id], obj.y[gimmick_id],
                                               vx, vy, obj.direct[gimmick_id],
                                                                        "bullet_erase.png", true, false);
                        ef.blender[child_eff] = 1;
                        ef.blend_pal[child_eff] = 255;
                        ef.animanual[child_eff] = true;

                        // The sprite angle is mirrored by the character's direct, not the
                        // gimmick's.
                        if (obj.direct[num] == 1)
                        {
                            ef.angle[child_eff] = rad;
                        }
                        else
                        {
                            ef.angle[child_eff] = -rad;
                        }

                        // The bullet hitboxes use the character's element and direct. rad is never
                        // negative, so el_vy is 0 for way 0 and 5 for every other way.
                        child_hit = Action_bullet_appear(obj.element[num], child_eff, 3,
                                                         0.0, 0.0,
                                                         32.0, 32.0, 30);
                        hit.el_vx[child_hit] = 10.0 * obj.direct[num] * Math.Cos(rad);
                        hit.el_vy[child_hit] = 5.0 * Math.Sign(rad);
                        hit.power[child_hit] = 1;
                    }
                    Action_se_player("shot.wav");
                    break;
                }

            //威圧プラス
            if (gim_id == 47)
            {
                obj.function[gimmick_id] = true;
                obj.gravity[gimmick_id] = true;
            }
        }

        #endregion

        //オブジェクト行動設定
        void Act_walkobserver(int num)
        {
            //着地
            if (obj.landing[num] && obj.stat[num] < 46 && !obj.ability_run[num])
            {
                // A landing is handled only for stats below 46 when ability_run is off. Mode 5 is
                // cleared first.
                if (obj.mode[num] == 5)
                {
                    obj.mode[num] = 0;
                }

                // Character id 8 keeps stat 2 or 7 through a landing, and stat 32 is always kept.
                // Every other case resets stat to 1 or 2 from mode. For example, id 3 landing in
                // stat 7 goes to stat 1 in mode 0.
                if (obj.id[num] != 8 || (obj.stat[num] != 2 && obj.stat[num] != 7))
                {
                    if (obj.stat[num] != 32)
                    {
                        if (obj.mode[num] == 0)
                        {
                            obj.stat[num] = 1;
                        }
                        else if (obj.mode[num] == 2)
                        {
                            obj.stat[num] = 2;
                        }
                    }
                }

                // Clearing landing means each landing is handled once. Gravity is switched on
                // before Action_gravity_control runs in the same frame.
                obj.gravity[num] = true;
                obj.landing[num] = false;
            }

            // Gravity and wind are applied after landing resolution and before wall cling. So the
            // cling's vy of 1 overrides gravity for the frame.
            Action_gravity_control(num);

            //風の影響
            Action_windforce(num);

            //壁飛び
            if (obj.id[num] == 7 && obj.wallflag[num] >= 1 && obj.vy[num] >= 0 && !obj.land[num] && obj.stat[num] < 46)
            {
                // Character id 7 clings to a wall when it is airborne, not rising and below stat
                // 46. It slides at vy 1 in stat 10, mode 0. Controls are unlocked only on the
                // first clinging frame.
                obj.vy[num] = 1;
                if (obj.stat[num] != 10)
                {
                    obj.flict[num] = false;
                    obj.control_stop[num] = false;
                    obj.control_count[num] = 0;
                }
                obj.stat[num] = 10;
                obj.mode[num] = 0;

                // The character turns away from the wall: wallflag 1 faces -1, and wallflag 2
                // faces 1.
                if (obj.wallflag[num] == 1) { obj.direct[num] = -1; }
                if (obj.wallflag[num] == 2) { obj.direct[num] = 1; }
            }
            else if (obj.stat[num] == 10)
            {
                // Leaving the cling conditions while in stat 10 drops to stat 6.
                obj.stat[num] = 6;
            }

            //足音
            if (obj.id[num] == 3 &&
                obj.element[num] == (int)Mw.att_ica &&
                obj.stat[num] == 2 && obj.move_count[num] % 10 == 1)
            {
                // The footstep sound plays on move_count 1, 11, 21 and so on.
                Action_se_player("running.wav");
            }
        }

        //---------------------------------------------------------------------------
        // 重力制御
        //---------------------------------------------------------------------------
        void Action_gravity_control(int num)
        {
            // Mode 4 skips gravity entirely.
            if (obj.mode[num] == 4)
            {
                return;
            }

            int j = 0;

            // In water, mode 5 adds 1 while vy is at most 8. Other modes add 0.75 while vy is at
            // most 4 and subtract 1 once vy reaches 4, even with gravity off. Starting from vy 4,
            // one frame gives 4.75 and then 3.75.
            if (obj.in_water[num])
            {
                if (obj.mode[num] == 5)
                {
                    if (obj.vy[num] <= 8 && obj.gravity[num]) { obj.vy[num] += 1; }
                }
                else
                {
                    if (obj.vy[num] <= 4 && obj.gravity[num]) { obj.vy[num] += 3.0 / 4.0; }
                    if (obj.vy[num] >= 4) { obj.vy[num] -= 1; }
                }
            }
            else
            {
                // j stays 0 when take_id is -1. The id check below then reads object 0.
                if (obj.take_id[num] != -1)
                {
                    j = obj.take_id[num];
                }

                if (obj.gravity[num])
                {
                    //重力限界が設定されていれば
                    if (obj.grabity_lim[num] > 0)
                    {
                        if (obj.vy[num] <= obj.grabity_lim[num])
                        {
                            obj.vy[num] += obj.grabity_spd[num];
                        }
                    }
                    else
                    {
                        // Mode 5 falls by 2 per frame up to about 14. When take_id is not 1,
                        // object j has id 37 and flycnt is at least 1, the fall is 0.5 per frame.
                        // Otherwise vy grows by 1 while at most 8, topping out at 9.
                        if (obj.mode[num] == 5)
                        {
                            if (obj.vy[num] <= 12) { obj.vy[num] += 2; }
                        }
                        else if (obj.take_id[num] != 1
                          && 37 == obj.id[j] && obj.flycnt[num] >= 1)
                        {
                            if (obj.vy[num] <= 8) { obj.vy[num] += 1.0 / 2.0; }
                        }
                        else
                        {
                            if (obj.vy[num] <= 8) { obj.vy[num]++; }
                        }
                    }
                }
            }
        }

        //-----------------------------------------------------
        // 捕獲動作
        //-----------------------------------------------------
        void Action_movefly(int num)
        {

            // The three ids CHARA_MW, CHARA_AI and CHARA_TAIL share Action_unique_fly1, and drake
            // uses Action_unique_fly3. Any other id does nothing here.
            switch (obj.id[num])
            {
                case (int)CharaID.CHARA_MW:
                    Action_unique_fly1(num);
                    break;
                case (int)CharaID.CHARA_AI:
                    Action_unique_fly1(num);
                    break;
                case (int)CharaID.CHARA_TAIL:
                    Action_unique_fly1(num);
                    break;
                case (int)Chara_num.drake:
                    Action_unique_fly3(num);
                    break;
            }
        }
    }
}
