/*
 * Runs one step of a scripted move for object num: it picks a branch from obj.stat and drives that
 * branch by obj.move_count. It assigns move_count, resets it and once steps it back, but never
 * increments it. State is shared through arrays indexed by object id (obj), effect id (ef) and hit
 * id (hit), which the Action_* helpers fill and return ids into. Class fields replicate_id,
 * repslot, pre_phantom_obj, phantom_obj and the camera fields are also shared. Slide cleanup runs
 * before the state branches, and most branches end by setting AC.STANDING and zeroing move_count.
 * The method returns 0 when slide handling ends the call or no branch matched, and -1 when a state
 * branch handled the call.
 */
using System;
using System.Linq;

namespace Gardener
{
    partial class Garden
    {
        #region  レプリカの取り込みパフォーマンス

        /// <summary>
        /// The checks run in a fixed order: the back-step branch may return first, then slide
        /// cancel and timeout, then at most one state branch, because each state branch returns -1.
        /// </summary>
        int Action_mw_elsapact(int num)
        {
            // Only taken when ability_run is false. With ability_run set, a MW_BACK object falls
            // through to the slide checks below instead.
            if (obj.stat[num] == AC.MW_BACK && !obj.ability_run[num])
            {
                // On the first frame the slide, mode and step counters are cleared and the upward
                // launch is set. The method returns at once, so the per-frame acceleration below
                // starts on frame 2.
                if (obj.move_count[num] == 1)
                {
                    obj.slidecnt[num] = 0;
                    obj.mode[num] = 0;
                    obj.stepcnt[num] = 0;
                    obj.vy[num] = -15.0;
                    Action_se_player("arrow.wav");
                    return -1;
                }
                // Frame 1 has already returned, so this range acts on frames 2 to 15. vy rises by
                // 1 per frame, from -15 to -1 at frame 15 after 14 steps. vx moves against the
                // facing direction.
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 15)
                {
                    obj.vy[num] = obj.vy[num] + 1.0;
                    obj.vx[num] = -15.0 * obj.direct[num];
                }
                // From frame 16 the stat is handed to 6. The landing and log steps below still run
                // in this same call.
                if (obj.move_count[num] >= 16)
                {
                    obj.stat[num] = 6;
                }
                // Landing overrides the -15 set above with a slower backward speed of -10 ×
                // direct.
                if (obj.landing[num])
                {
                    obj.vx[num] = -10.0 * obj.direct[num];
                    C_write("step in\n");
                }
                C_write("back:" + obj.move_count[num].ToString() + "\n");
                return -1;
            }
            // Any state other than SQUIRREL or MW_BACK cancels a running slide by zeroing svx and
            // slidecnt, so the slide counter block below is skipped for those states.
            if (obj.stat[num] != AC.SQUIRREL
                && obj.stat[num] != AC.MW_BACK && obj.slidecnt[num] >= 1)
            {
                obj.svx[num] = 0.0;
                obj.slidecnt[num] = 0;
            }
            if (obj.mode[num] == AC.MD_SLIDE && obj.stat[num] == 1)
            {
                obj.mode[num] = 0;
            }
            // slidecnt counts up once per call while a slide runs. Example: slidecnt 14 on the
            // ground becomes 15 and ends the slide this call. In the air the counter is clamped to
            // 15, so the slide ends on the first grounded call. Both exits return 0 without
            // reaching the state branches.
            if (obj.slidecnt[num] >= 1)
            {
                obj.slidecnt[num]++;
                if (obj.slidecnt[num] >= 15 && obj.land[num])
                {
                    obj.stat[num] = 1;
                    obj.svx[num] = 0.0;
                    obj.slidecnt[num] = 0;
                    obj.mode[num] = 0;
                    return 0;
                }
                if (!obj.land[num])
                {
                    obj.slidecnt[num] = 15;
                    return 0;
                }
            }
            // a (16) is the frame where the charge completes and the move_count value used as
            // "shot fired"; b (48) is the value that ends the state at the check near the bottom.
            if (obj.stat[num] == AC.GR_REP_START)
            {
                int a = 16;
                int b = 48;
                if (charge_shot)
                {
                    // While B1 is held at or before frame a the charge continues and the call
                    // returns early. Releasing it takes the else path, which fires a shot.
                    if (obj.move_count[num] <= a)//---------------チャージショットに高度対応
                    {
                        if (hitkey[(int)PAD.B1] == 1)
                        {
                            // On the first held frame the charge sound starts and a following
                            // effect 32 px ahead is stored in child_ef[num, 1], so later frames
                            // can dispose of it.
                            if (obj.move_count[num] == 1)
                            {
                                Action_se_player("charge_bullet.wav");
                                var id = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num], obj.y[num] + 2.0, 0.0, 0.0, obj.direct[num]);
                                obj.child_ef[num, 1] = id;
                                obj.dmg_eraser[num] = 1;
                                ef.follow[id] = true;
                                ef.follow_x[id] = 32.0;
                                ef.follow_y[id] = 0.0;
                                ef.blender[id] = 1;
                                ef.blend_pal[id] = 128;
                            }
                            // At full charge the first effect is replaced by a looping one.
                            // move_count is stepped back by one here, so this block does not push
                            // the counter past a while B1 stays held.
                            if (obj.move_count[num] == a)
                            {
                                if (obj.child_ef[num, 1] >= 0)
                                {
                                    Action_effect_dispose(obj.child_ef[num, 1]);
                                }
                                var id = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num], obj.y[num] + 2.0, 0.0, 0.0, obj.direct[num]);
                                obj.child_ef[num, 1] = id;
                                obj.dmg_eraser[num] = 1;
                                ef.follow[id] = true;
                                ef.aniloop[id] = true;
                                ef.follow_x[id] = 32.0;
                                ef.follow_y[id] = 0.0;
                                ef.loop_max[id] = 60;
                                ef.blender[id] = 1;
                                ef.blend_pal[id] = 128;
                                obj.move_count[num]--;
                            }
                            if (obj.land[num])
                            {
                                obj.vx[num] = 0.0;
                            }
                            return -1;
                        }
                        else
                        {
                            // Releasing before frame a - 1 fires the weak shot: life.png with a
                            // 16×16 hit, and move_count jumps to a. Example: release at count 15
                            // makes 15 < 15 false, so the strong shot below fires instead.
                            if (obj.move_count[num] < (a - 1))
                            {
                                if (obj.child_ef[num, 1] >= 0)
                                {
                                    Action_effect_dispose(obj.child_ef[num, 1]);
                                }
                                // The shot effect id goes into child_ef[num, 0] and its capture
                                // hit id into s_hit_id[num]. The existence check below reads both.
                                var id = Action_beffect_appear(num, "life.png", 0, obj.x[num] + 16.0 * obj.direct[num], obj.y[num], Max_speed * obj.direct[num], 0.0, obj.direct[num], "", "kiseki", "Heart_Arrow.png", true, false);
                                ef.blender[id] = 1;
                                ef.blend_pal[id] = 255;
                                obj.child_ef[num, 0] = id;
                                var c = Action_hit_appear(obj.element[num], id, 3, 0.0, 0.0, 16.0, 16.0, 32);
                                hit.capture[c] = true;
                                obj.s_hit_id[num] = c;
                                Action_se_stop("charge_bullet.wav");
                                Action_se_player("shot.wav");
                                Action_se_player("repshoot.wav");
                                obj.move_count[num] = a;
                            }
                            else
                            {
                                if (obj.child_ef[num, 1] >= 0)
                                {
                                    Action_effect_dispose(obj.child_ef[num, 1]);
                                }
                                // The strong shot is life_p.png drawn at extend 2.0 with a 64×64
                                // capture hit. It also gives a recoil of -7.5 × direct. Unlike the
                                // weak shot it leaves move_count unchanged.
                                var id = Action_beffect_appear(num, "life_p.png", 0, obj.x[num] + 16.0 * obj.direct[num], obj.y[num], Max_speed * obj.direct[num], 0.0, obj.direct[num], "", "kiseki", "Heart_Arrow_p.png", false, false);
                                ef.extend[id] = 2.0;
                                ef.blender[id] = 1;
                                ef.blend_pal[id] = 255;
                                ef.bullet_finalef[id] = "bullet_erase.png";
                                obj.child_ef[num, 0] = id;
                                var c = Action_hit_appear(obj.element[num], id, 3, 0.0, 0.0, 64.0, 64.0, 32);
                                hit.capture[c] = true;
                                obj.s_hit_id[num] = c;
                                Action_se_stop("charge_bullet.wav");
                                Action_se_player("beat.wav");
                                Action_se_player("repshoot.wav");
                                obj.vx[num] = obj.direct[num] * 0.5 * -15.0;
                            }
                        }
                    }
                }
                else
                {
                    // Without charge_shot the weak shot fires on the first call below a. Setting
                    // move_count to a stops it from firing again.
                    if (obj.move_count[num] < a)
                    {
                        var id = Action_beffect_appear(num, "life.png", 0, obj.x[num] + 16.0 * obj.direct[num], obj.y[num], Max_speed * obj.direct[num], 0.0, obj.direct[num], "", "kiseki", "Heart_Arrow.png", true, false);
                        ef.blender[id] = 1;
                        ef.blend_pal[id] = 255;
                        obj.child_ef[num, 0] = id;
                        var c = Action_hit_appear(obj.element[num], id, 3, 0.0, 0.0, 16.0, 16.0, 32);
                        hit.capture[c] = true;
                        obj.s_hit_id[num] = c;
                        Action_se_player("shot.wav");
                        Action_se_player("repshoot.wav");
                        obj.move_count[num] = a;
                    }
                }
                if (obj.land[num])
                {
                    obj.vx[num] = 0.0;
                }
                // c1 and id1 are the shot's hit and effect ids as stored in s_hit_id and
                // child_ef[num, 0].
                var c1 = obj.s_hit_id[num];
                var id1 = obj.child_ef[num, 0];
                // Once the capture hit no longer exists, a replicate slot id of 1 or more starts
                // the copy sequence. Otherwise move_count is forced to b, so the check below ends
                // the state in this same call.
                if (!hit.exist[c1])
                {
                    if (replicate_id[(int)repslot] >= 1)
                    {
                        if (id1 != -1)
                        {
                            Action_effect_dispose(id1);
                        }
                        // Entering stat 31 sets replicate_anima and control_stop, makes the object
                        // invincible and weightless, and stops it. A slide in progress is also
                        // cleared, including flict.
                        obj.stat[num] = 31;
                        replicate_anima = true;
                        control_stop = true;
                        repanima_count = 0;
                        obj.invinsible[num] = true;
                        obj.gravity[num] = false;
                        obj.vx[num] = 0.0;
                        obj.vy[num] = 0.0;
                        if (obj.mode[num] == AC.MD_SLIDE)
                        {
                            obj.mode[num] = 0;
                            obj.flict[num] = false;
                        }
                        var id2 = Action_effect_appear(num, "copyheart.png", 0, obj.x[num], obj.y[num], 1.0, 0.0, 0.0, 0.0, 0);
                        Action_se_player("copy.wav");
                        ef.blender[id2] = 1;
                        ef.blend_pal[id2] = 192;
                        obj.child_ef[num, 0] = id2;
                        obj.move_count[num] = 0;
                        // Both child_ef slots are reused for the new copyheart and bomb effects;
                        // the shot effect in slot 0 was disposed of above. move_count is 0 here,
                        // so the end check at b does not fire.
                        obj.child_ef[num, 1] = Action_effect_appear(num, "bomb_1.png", 0, obj.x[num], obj.y[num], 1.0, 0.0, 0.0, 0.0, 0);
                        Action_Phantom_Eraser(num);
                    }
                    else
                    {
                        obj.move_count[num] = b;
                    }
                }
                // Reached through the forced b above or through a counter that already got there.
                // The shot effect is disposed of before returning to standing.
                if (obj.move_count[num] >= b)
                {
                    if (id1 != -1)
                    {
                        Action_effect_dispose(id1);
                    }
                    obj.stat[num] = AC.STANDING;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == 47)
            {
                // Frame 1 disposes of any earlier preview object and then spawns the slot's
                // gimmick 48 px above. The new gimmick is a gravity-free, invincible, non-blocking
                // ghost with a pushing hit sized to its own collision box.
                if (obj.move_count[num] == 1)
                {
                    if (pre_phantom_obj != -1)
                    {
                        Action_object_dispose(pre_phantom_obj);
                        pre_phantom_obj = -1;
                    }
                    pre_phantom_obj = Action_gimmick_set(replicate_id[(int)repslot], obj.x[num], obj.y[num] - 48.0, gm_data.col_x[replicate_id[(int)repslot]], gm_data.col_y[replicate_id[(int)repslot]]);
                    obj.gravity[pre_phantom_obj] = false;
                    obj.invinsible[pre_phantom_obj] = true;
                    obj.ghost[pre_phantom_obj] = true;
                    obj.direct[pre_phantom_obj] = obj.direct[num];
                    if (replicate_id[(int)repslot] == 50) //レーザーは向きがある
                    {
                        obj.direct[pre_phantom_obj] = -1;
                    }
                    obj.collide[pre_phantom_obj] = false;
                    obj.block[pre_phantom_obj] = false;
                    var id = Action_hit_appear(obj.element[num], pre_phantom_obj, 4, 0.0, 0.0, obj.col_x[pre_phantom_obj], obj.col_y[pre_phantom_obj], 25);
                    hit.el_vx[id] = 10.0 * obj.direct[num];
                    hit.el_vy[id] = 0.0;
                    hit.power[id] = 6;
                }
                if (pre_phantom_obj != -1)
                {
                    // Frames 2 to 14 swing the preview along an elliptical arc with rag = π(14 −
                    // count)/24, horizontal radius 32 and vertical radius 48. Example: count 2
                    // gives rag = π/2, directly 48 above; count 14 gives rag = 0, 32 px in front.
                    // vx is divided by 10 each frame, which damps the object's motion.
                    if (2 <= obj.move_count[num] && obj.move_count[num] <= 14)
                    {
                        var rag = Math.PI * ((double)14 - (double)obj.move_count[num]) / 24.0;
                        obj.vx[num] = obj.vx[num] / 10.0;
                        obj.x[pre_phantom_obj] = obj.x[num] + Math.Cos(rag) * 32.0 * obj.direct[num];
                        obj.y[pre_phantom_obj] = obj.y[num] - Math.Sin(rag) * 48.0;
                    }
                    // Frame 15 pins the preview 32 px in front at body height and stops the
                    // object.
                    if (obj.move_count[num] == 15)
                    {
                        obj.vx[num] = 0.0;
                        obj.x[pre_phantom_obj] = obj.x[num] + 32.0 * obj.direct[num];
                        obj.y[pre_phantom_obj] = obj.y[num];
                    }
                    if (obj.move_count[num] == 17)
                    {
                        Action_se_player("kick_drum.wav");
                    }
                }
                // From frame 19 the phantoms are erased and the preview is swapped for a real
                // gimmick at the same spot, which is then stamped. Without a preview the object
                // just returns to standing.
                if (obj.move_count[num] >= 19)
                {
                    Action_Phantom_Eraser(num);
                    if (pre_phantom_obj != -1)
                    {
                        Action_object_dispose(pre_phantom_obj);
                        pre_phantom_obj = -1;
                        phantom_obj = Action_gimmick_set(replicate_id[(int)repslot], obj.x[num] + 32.0 * obj.direct[num], obj.y[num], gm_data.col_x[replicate_id[(int)repslot]], gm_data.col_y[replicate_id[(int)repslot]]);
                        obj.direct[phantom_obj] = obj.direct[num];
                        if (replicate_id[(int)repslot] == 50) //レーザーは向きがある
                        {
                            obj.direct[phantom_obj] = -1;
                        }
                        Action_gimmick_stamp_function(num, phantom_obj);
                    }
                    obj.stat[num] = AC.STANDING;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == AC.GR_JR)
            {
                // Frames 1, 5 and 15 each attach a hit to the object itself. Frame 5's hit uses
                // the rotate movement (angle π/2, radius -32) and launches upward. Frames 5 and 15
                // also damp and then stop vx.
                if (obj.move_count[num] == 1)
                {
                    var id = Action_effect_appear(num, "spring_eff.png", 0, obj.x[num] + 32.0 * obj.direct[num], obj.y[num], 0.0, 0.0, obj.direct[num]);
                    ef.follow[id] = true;
                    ef.blend_pal[id] = 192;
                    ef.follow_x[id] = 16.0;
                    ef.follow_y[id] = -16.0;
                    var ch1 = Action_hit_appear(obj.element[num], num, obj.element[num], 0.0, -32.0, 80.0, 80.0, 3);
                    hit.el_vx[ch1] = 10.0 * obj.direct[num];
                    hit.el_vy[ch1] = 0.0;
                    hit.power[ch1] = 6;
                }
                if (obj.move_count[num] == 5)
                {
                    obj.vx[num] = obj.vx[num] / 10.0;
                    var ch1 = Action_hit_appear(obj.element[num], num, obj.element[num], 0.0, 0.0, 80.0, 80.0, 10);
                    hit.move_type[ch1] = "rotate";
                    hit.move_angle[ch1] = Math.PI / 2.0;
                    hit.move_radius[ch1] = -32.0;
                    hit.move_sang[ch1] = Math.PI / 2.0;
                    hit.el_vx[ch1] = 5.0 * obj.direct[num];
                    hit.el_vy[ch1] = -10.0;
                    hit.power[ch1] = 6;
                }
                if (obj.move_count[num] == 15)
                {
                    obj.vx[num] = 0.0;
                    var ch1 = Action_hit_appear(obj.element[num], num, obj.element[num], 32.0, 0.0, 64.0, 64.0, 8);
                    hit.el_vx[ch1] = 5.0 * obj.direct[num];
                    hit.el_vy[ch1] = -10.0;
                    hit.power[ch1] = 8;
                }
                if (obj.move_count[num] == 22)
                {
                    Action_se_player("kick_drum.wav");
                }
                // At frame 29 the phantoms are erased and gimmick 10 is placed 32 px ahead with
                // collision off, then the state ends.
                if (obj.move_count[num] >= 29)
                {
                    int k = 10;
                    Action_Phantom_Eraser(num);
                    phantom_obj = Action_gimmick_set(k, obj.x[num] + 32.0 * obj.direct[num], obj.y[num], gm_data.col_x[k], gm_data.col_y[k]);//行動終了後にスタンプする
                    obj.collide[phantom_obj] = false;
                    obj.stat[num] = AC.STANDING;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == AC.GR_STAMP)
            {
                // Frame 1 spawns a bullet effect with a 64×64 hit and stores its id in
                // child_ef[num, 0]. The later frames move that effect.
                if (obj.move_count[num] == 1)
                {
                    int a = Action_beffect_appear(num, "spring_eff2.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num], "bullet_erase.png", true, false);
                    ef.blend_pal[a] = 192;
                    int ch = Action_hit_appear(obj.element[num], a, 3, 0.0, 0.0, 64.0, 64.0, 26);
                    hit.el_vx[ch] = 10.0 * obj.direct[num];
                    hit.el_vy[ch] = -24.0;
                    hit.power[ch] = 4;
                    obj.child_ef[num, 0] = a;
                }
                int ai = obj.child_ef[num, 0];
                // This exit runs before any ef index is used, so an id of -1 ends the state
                // without indexing the effect arrays with -1.
                if (obj.move_count[num] >= 30 || ai == -1)
                {
                    obj.stat[num] = AC.STANDING;
                    obj.move_count[num] = 0;
                    return -1;
                }
                // Frame 10 throws the effect up at vy -40. Frames 11 to 23 add 2.6 per frame: 13
                // steps bring vy to -40 + 33.8 = -6.2.
                if (obj.move_count[num] == 10)
                {
                    ef.vx[ai] = -2.6 * obj.direct[num];
                    ef.vy[ai] = -40.0;
                    Action_se_player("throw.wav");
                }
                if (11 <= obj.move_count[num] && obj.move_count[num] <= 23)
                {
                    ef.vy[ai] = ef.vy[ai] + 2.6;
                }
                // At frame 26 a gimmick already at the effect's position, or an effect that no
                // longer exists, means no phantom is placed; the state still ends at frame 30.
                if (obj.move_count[num] == 26)
                {
                    if (Action_gimmick_check((int)ef.x[ai], (int)ef.y[ai]) >= 1)
                    {
                        return -1;
                    }
                    if (!ef.exist[obj.child_ef[num, 0]])
                    {
                        return -1;//注意：エフェクトが消えていればぺけ
                    }
                    int k = 10;
                    Action_Phantom_Eraser(num);
                    // The phantom is gimmick 10 at the effect's last position. Its hit is created
                    // with element 4 rather than the object's element, and it drifts at -3 ×
                    // direct with collision off.
                    phantom_obj = Action_gimmick_set(k, ef.x[ai], ef.y[ai], gm_data.col_x[k], gm_data.col_y[k]);
                    int ch = Action_hit_appear(4, phantom_obj, 4, 0.0, 0.0, 64.0, 64.0, 8);
                    hit.el_vx[ch] = 10.0 * obj.direct[num];
                    hit.el_vy[ch] = 0.0;
                    hit.power[ch] = 4;
                    obj.vx[phantom_obj] = -3.0 * obj.direct[num];
                    obj.collide[phantom_obj] = false;
                }
                return -1;
            }
            if (obj.stat[num] == AC.GR_UPP)
            {
                // On the ground forward speed drops by 1 per frame; backward or zero speed becomes
                // 0. Example: vx 2.5 with direct 1 goes 1.5, 0.5, then -0.5, then 0 on the next
                // call.
                if (obj.land[num])
                {
                    obj.flict[num] = true;
                    obj.mode[num] = 0;
                    if (obj.vx[num] * obj.direct[num] > 0.0)
                    {
                        obj.vx[num] = obj.vx[num] - 1.0 * obj.direct[num];
                    }
                    else
                    {
                        obj.vx[num] = 0.0;
                    }
                }
                // Frames 1, 4, 5 and 7 each try a grab at a longer reach (32, 72, 144, 160 px)
                // only while take_id is still -1, so the first successful grab is kept. Each of
                // these frames also adds a hit further out.
                if (obj.move_count[num] == 1)
                {
                    if (obj.take_id[num] == -1)
                    {
                        obj.take_id[num] = Action_gimmick_take(num, obj.x[num] + 32.0 * obj.direct[num], obj.y[num], 32.0, 32.0);
                    }
                    var ai = Action_effect_appear(num, "magic_hand.png", 0, obj.x[num], obj.y[num], 0.0, 0.0, obj.direct[num]);
                    ef.follow[ai] = true;
                    ef.follow_x[ai] = -32.0;
                    ef.follow_y[ai] = 0.0;
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 40.0, 0.0, 128.0, 48.0, 5);
                    hit.el_vx[b] = 10.0 * obj.direct[num];
                    hit.el_vy[b] = 0.0;
                    hit.power[b] = 4;
                    Action_se_player("beat.wav");
                }
                if (obj.move_count[num] == 4)
                {
                    if (obj.take_id[num] == -1)
                    {
                        obj.take_id[num] = Action_gimmick_take(num, obj.x[num] + 72.0 * obj.direct[num], obj.y[num], 32.0, 32.0);
                    }
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 72.0, 0.0, 128.0, 48.0, 1);
                    hit.el_vx[b] = 30.0 * obj.direct[num];
                    hit.el_vy[b] = 0.0;
                    hit.power[b] = 4;
                }
                if (obj.move_count[num] == 5)
                {
                    if (obj.take_id[num] == -1)
                    {
                        obj.take_id[num] = Action_gimmick_take(num, obj.x[num] + 144.0 * obj.direct[num], obj.y[num], 32.0, 32.0);
                    }
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 120.0, 0.0, 128.0, 48.0, 2);
                    hit.el_vx[b] = 20.0 * obj.direct[num];
                    hit.el_vy[b] = 0.0;
                    hit.power[b] = 4;
                }
                if (obj.move_count[num] == 7)
                {
                    if (obj.take_id[num] == -1)
                    {
                        obj.take_id[num] = Action_gimmick_take(num, obj.x[num] + 160.0 * obj.direct[num], obj.y[num], 32.0, 32.0);
                    }
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 128.0, 0.0, 128.0, 48.0, 5);
                    hit.el_vx[b] = 10.0 * obj.direct[num];
                    hit.el_vy[b] = 0.0;
                    hit.power[b] = 4;
                }
                // Where the grabbed object sits, by frame: 1 at 32 px; 2 to 5 at 144; 7 to 19 at
                // 160; 20 to 22 at 144; 23 onward back at 32. Frame 6 leaves its position
                // unchanged.
                int hand = obj.take_id[num];
                if (obj.take_id[num] != -1)
                {//=====================界殺拳の挙動
                    if (obj.move_count[num] == 1)
                    {
                        obj.x[hand] = obj.x[num] + 32.0 * obj.direct[num];
                        obj.y[hand] = obj.y[num];
                    }
                    if (2 <= obj.move_count[num] &&
                        obj.move_count[num] <= 5)
                    {
                        obj.x[hand] = obj.x[num] + 144.0 * obj.direct[num];
                        obj.y[hand] = obj.y[num];
                    }
                    if (7 <= obj.move_count[num] &&
                        obj.move_count[num] <= 19)
                    {
                        obj.x[hand] = obj.x[num] + 160.0 * obj.direct[num];
                        obj.y[hand] = obj.y[num];
                    }
                    if (20 <= obj.move_count[num] &&
                       obj.move_count[num] <= 22)
                    {
                        obj.x[hand] = obj.x[num] + 144.0 * obj.direct[num];
                        obj.y[hand] = obj.y[num];
                    }
                    if (23 <= obj.move_count[num])
                    {
                        obj.x[hand] = obj.x[num] + 32.0 * obj.direct[num];
                        obj.y[hand] = obj.y[num];
                    }
                }
                // At frame 31 a grabbed object is made carried by num, weightless and still, and
                // the state moves to GR_PUPPET. With nothing grabbed the object stands.
                if (obj.move_count[num] >= 31)
                {
                    if (obj.take_id[num] != -1)
                    {
                        obj.carried[hand] = num;
                        obj.gravity[hand] = false;
                        obj.vx[hand] = 0.0;
                        obj.vy[hand] = 0.0;
                        obj.stat[num] = AC.GR_PUPPET;
                        obj.move_count[num] = 0;
                    }
                    else
                    {
                        obj.stat[num] = AC.STANDING;
                        obj.move_count[num] = 0;
                    }
                }
                return -1;
            }
            if (obj.stat[num] == AC.GR_MOON)
            {
                C_write("Moon conunt-" + obj.move_count[num].ToString() + "\n");
                // k is the power of every hit in this move. vy gains 1.5 per call, capped at 20.8.
                int k = 2;
                double rag = Math.PI * (0 - 0.05);
                double r = 38.0;
                obj.vy[num] += 1.5;
                obj.vy[num] = Math.Min(obj.vy[num], 20.8);
                // The trail angle starts at -0.05π and steps by count: 5–6 adds 0.25π; other
                // counts below 9, which includes 1–4, add 0.5π; 9–12 add 0.75π; 13–14 add π; 15–16
                // add 1.25π; 17–18 add 1.5π; 19 and above add nothing.
                if (5 <= obj.move_count[num] && obj.move_count[num] < 7)
                {
                    rag = rag + Math.PI * 0.25;
                }
                else if (obj.move_count[num] < 9)
                {
                    rag = rag + Math.PI * 0.5;
                }
                else if (obj.move_count[num] < 13)
                {
                    rag = rag + Math.PI * 0.75;
                } //pi
                else if (obj.move_count[num] < 15)
                {
                    rag = rag + Math.PI;
                }
                else if (obj.move_count[num] < 17)
                {
                    rag = rag + Math.PI * 1.25;
                }
                else if (obj.move_count[num] < 19)
                {
                    rag = rag + Math.PI * 1.5;
                }
                // The trail effect sits on a radius-38 circle and is mirrored by -direct. Example:
                // count 10 gives rag = 0.7π, x_eff ≈ 22.3 × direct and y_eff ≈ 30.7.
                var x_eff = Math.Cos(rag) * r * (double)(-obj.direct[num]);
                var y_eff = Math.Sin(rag) * r;
                var a = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + x_eff, obj.y[num] + y_eff, 0.0, 0.0, obj.direct[num]);
                ef.blender[a] = 2;
                ef.blend_pal[a] = 192;
                // Frame 1 launches the object backward and up (vx -6 × direct, vy -32), grants
                // invincibility with limit 30, adds the first hit and turns on afterimages with
                // limit 22.
                if (obj.move_count[num] == 1)
                {
                    obj.vx[num] = -6.0 * obj.direct[num];
                    obj.vy[num] = -32.0;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 30;
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], -16.0, 48.0, 64.0, 48.0, 12);
                    hit.el_vx[b] = 20.0 * obj.direct[num];
                    hit.el_vy[b] = 10.0;
                    hit.power[b] = k;
                    obj.zanzo[num] = true;
                    obj.zanzo_cnt[num] = 0;
                    obj.zanzo_limit[num] = 22;
                    Action_se_player("swing.wav");
                }
                // Frames 5, 7, 9, 13, 15 and 17 each add a hit at a new offset and knockback, plus
                // a second trail effect 0.125π behind this frame's angle.
                if (obj.move_count[num] == 5)
                {
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 16.0, 48.0, 64.0, 48.0, 8);
                    hit.el_vx[b] = 20.0 * obj.direct[num];
                    hit.el_vy[b] = 10.0;
                    hit.power[b] = k;
                    rag = rag - Math.PI * 0.125;
                    x_eff = Math.Cos(rag) * r * (double)(-obj.direct[num]);
                    y_eff = Math.Sin(rag) * r;
                    a = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + x_eff, obj.y[num] + y_eff, 0.0, 0.0, obj.direct[num]);
                    ef.blender[a] = 2;
                    ef.blend_pal[a] = 192;
                }
                if (obj.move_count[num] == 7)
                {
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 48.0, 16.0, 48.0, 64.0, 8);
                    hit.el_vx[b] = 10.0 * obj.direct[num];
                    hit.el_vy[b] = -30.0;
                    hit.power[b] = k;
                    rag = rag - Math.PI * 0.125;
                    x_eff = Math.Cos(rag) * r * (double)(-obj.direct[num]);
                    y_eff = Math.Sin(rag) * r;
                    a = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + x_eff, obj.y[num] + y_eff, 0.0, 0.0, obj.direct[num]);
                    ef.blender[a] = 2;
                    ef.blend_pal[a] = 192;
                }
                if (obj.move_count[num] == 9)
                {
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 48.0, -16.0, 48.0, 64.0, 12);
                    hit.el_vx[b] = 10.0 * obj.direct[num];
                    hit.el_vy[b] = -30.0;
                    hit.power[b] = k;
                    rag = rag - Math.PI * 0.125;
                    x_eff = Math.Cos(rag) * r * (double)(-obj.direct[num]);
                    y_eff = Math.Sin(rag) * r;
                    a = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + x_eff, obj.y[num] + y_eff, 0.0, 0.0, obj.direct[num]);
                    ef.blender[a] = 2;
                    ef.blend_pal[a] = 192;
                }
                if (obj.move_count[num] == 13)
                {
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], -16.0, -48.0, 64.0, 48.0, 8);
                    hit.el_vx[b] = -20.0 * obj.direct[num];
                    hit.el_vy[b] = -10.0;
                    hit.power[b] = k;
                    rag = rag - Math.PI * 0.125;
                    x_eff = Math.Cos(rag) * r * (double)(-obj.direct[num]);
                    y_eff = Math.Sin(rag) * r;
                    a = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + x_eff, obj.y[num] + y_eff, 0.0, 0.0, obj.direct[num]);
                    ef.blender[a] = 2;
                    ef.blend_pal[a] = 192;
                }
                if (obj.move_count[num] == 15)
                {
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], 16.0, 48.0, 64.0, 48.0, 8);
                    hit.el_vx[b] = -20.0 * obj.direct[num];
                    hit.el_vy[b] = -10.0;
                    hit.power[b] = k;
                    rag = rag - Math.PI * 0.125;
                    x_eff = Math.Cos(rag) * r * (double)(-obj.direct[num]);
                    y_eff = Math.Sin(rag) * r;
                    a = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + x_eff, obj.y[num] + y_eff, 0.0, 0.0, obj.direct[num]);
                    ef.blender[a] = 2;
                    ef.blend_pal[a] = 192;
                }
                if (obj.move_count[num] == 17)
                {
                    int b = Action_hit_appear(obj.element[num], num, obj.element[num], -48.0, -16.0, 48.0, 64.0, 8);
                    hit.el_vx[b] = -10.0 * obj.direct[num];
                    hit.el_vy[b] = 30.0;
                    hit.power[b] = k;
                    rag = rag - Math.PI * 0.125;
                    x_eff = Math.Cos(rag) * r * (double)(-obj.direct[num]);
                    y_eff = Math.Sin(rag) * r;
                    a = Action_effect_appear(num, "moonsalt_ex.png", 0, obj.x[num] + x_eff, obj.y[num] + y_eff, 0.0, 0.0, obj.direct[num]);
                    ef.blender[a] = 2;
                    ef.blend_pal[a] = 192;
                }
                // While still airborne at frame 19, a hit is attached to this call's trail effect
                // a. move_count is set back to 18 and inv_count to 25, which holds the move at
                // this point with invincibility kept up.
                if (!obj.land[num] && obj.move_count[num] == 19)
                {
                    int b = Action_hit_appear(obj.element[num], a, 3, 0.0, 16.0, 48.0, 64.0, 8);
                    hit.el_vx[b] = -10.0 * obj.direct[num];
                    hit.el_vy[b] = 30.0;
                    hit.power[b] = k;
                    obj.move_count[num] = 18;
                    obj.inv_count[num] = 25;
                }
                // While airborne zanzo_cnt is reduced by 20 once it reaches 20, which keeps it
                // below the limit of 22 set at frame 1.
                if (!obj.land[num] && obj.zanzo_cnt[num] >= 20)
                {
                    obj.zanzo_cnt[num] -= 20;
                }
                // Landing at frame 19 ends invincibility, stops horizontal motion and starts a
                // vertical camera shake for 5 frames with a maximum of 8.
                if (obj.land[num] && obj.move_count[num] == 19)
                {
                    obj.invinsible[num] = false;
                    obj.inv_count[num] = 0;
                    obj.inv_limit[num] = 0;
                    obj.vx[num] = 0.0;
                    cam_type = "shake_y";
                    cameffe_cnt = 0;
                    cameff_time = 5;
                    cam_shake_max = 8;
                    Action_se_player("beat.wav");
                }
                // Frame 30 returns to standing and clears all afterimage state.
                if (obj.move_count[num] >= 30)
                {
                    obj.stat[num] = AC.STANDING;
                    obj.move_count[num] = 0;
                    obj.zanzo[num] = false;
                    obj.zanzo_cnt[num] = 0;
                    obj.zanzo_limit[num] = 0;
                }
                return -1;
            }
            if (obj.stat[num] == AC.GR_JUMP)
            {
                // Frame 1 grants invincibility, frame 5 launches at Jump with a falling spring
                // effect, frames 6 to 10 hold vy at Jump, and frames 11 to 15 lower vy by 0.5
                // each.
                if (obj.move_count[num] == 1)
                {
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 30;
                }
                if (obj.move_count[num] == 5)
                {
                    obj.child_ef[num, 0] = Action_effect_appear(num, "spring_eff2.png", 3, obj.x[num] + 16.0 * obj.direct[num], obj.y[num], 0.0, 10.0, obj.direct[num]);
                    ef.animanual[obj.child_ef[num, 0]] = true;
                    ef.blend_pal[obj.child_ef[num, 0]] = 192;
                    ef.gravity[obj.child_ef[num, 0]] = true;
                    obj.vy[num] = Jump;
                    obj.vx[num] = obj.direct[num] * 6.0;
                    Action_se_player("spring.wav");
                }
                if (6 <= obj.move_count[num] && obj.move_count[num] <= 10)
                {
                    obj.vy[num] = Jump;
                }
                if (11 <= obj.move_count[num] && obj.move_count[num] <= 15)
                {
                    obj.vy[num] -= 0.5;
                }
                // obj.land is tested on every call, including the calls before the launch at frame
                // 5, so a landed flag ends the state just as reaching frame 30 does.
                if (obj.move_count[num] >= 30 || obj.land[num])
                {
                    obj.stat[num] = AC.STANDING;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            // No state branch matched, so 0 tells the caller this method did not handle the
            // object's state.
            return 0;
        }
        #endregion
    }
}
