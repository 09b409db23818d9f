/*
 * Reads per-frame key state for one player object and turns it into motion and state changes, with
 * one handler per control scheme plus Action_copyability for ability ids. hitkey marks keys held
 * this frame and trigger separates a fresh press from continued holding. Each handler writes only
 * the shared per-object arrays in obj, indexed by num. Jumps are driven by per-object counters:
 * jumpcnt, jump_num, coyote_time and jump_buffer. These are reset on the ground, or pushed out of
 * range in the air, only on frames with ENT released. Later assignments in a handler overwrite
 * earlier ones, so in Action_mw_elsapakey an S press on a jump frame keeps the jump velocity but
 * replaces the jump state with the attack state.
 */
using DxLibDLL;

namespace Gardener
{
   internal partial class Garden
   {
                /// <summary>
                /// Handles one frame of input for object num. The ENT block chooses between a fresh
                /// jump, a buffered jump on landing and extending a held jump, then arms the
                /// buffer. The ground and air branches after it run only while ENT is released. The
                /// attack, ability and backstep checks follow, so their state wins over the jump
                /// state.
                /// </summary>
                private void Action_mw_elsapakey(int num, double spd)
                {
                    // Everything in this block needs ENT held; the trigger test inside separates
                    // the press frame from holding frames.
                    if (hitkey[byte_num.ENT_key] == 1)
                    {
                        bool jump_check = false;

                        if (trigger[byte_num.ENT_key] == 1)
                        {
                            // A fresh press is refused only when Action_pratform_checker(num, 1)
                            // returns 2 and down is held and neither left nor right is held and
                            // simple_down is 0. If any one of these fails the jump checks run, so
                            // down plus left on that platform still jumps.
                            if(Action_pratform_checker(num, 1) != 2 || hitkey[byte_num.below_key] != 1 || hitkey[byte_num.left_key] != 0 || hitkey[byte_num.right_key] != 0 || simple_down != 0)
                            {
                                if (obj.land[num] == true)
                                {
                                    jump_check = true;
                                }
                                else if (obj.land[num] == false && obj.coyote_time[num] <= 5) //コヨ―テ実装1
                                {
                                    // coyote_time grows by one per airborne frame with ENT
                                    // released, so a press a few frames after walking off an edge
                                    // still jumps.
                                    jump_check = true;
                                }
                            }
                        }
                        else if (obj.landing[num] == true && 1 <= obj.jump_buffer[num] && obj.jump_buffer[num] <= 6)
                        {
                            // Buffered jump on a holding frame. ENT has been held since an
                            // airborne press set jump_buffer to 1, and the object is landing with
                            // the buffer between 1 and 6. Clearing the buffer stops it from firing
                            // twice.
                            jump_check = true;
                            obj.jump_buffer[num] = 0;
                        }
                        if (jump_check) //ジャンプ処理
                        {
                            obj.vy[num] = -13.5; //ジャンプ力
                            obj.stat[num] = stat_num.jump;
                            // coyote_time 5 is still inside the window, but a new press needs a
                            // release frame first. In the air that frame raises coyote_time to 6,
                            // so no second jump can use the coyote window before landing.
                            obj.coyote_time[num] = 5;
                            // jumpcnt 1 hands the following holding frames to the hold branch
                            // below.
                            obj.jumpcnt[num] = 1;
                            Action_se_player("jump.wav");
                        }
                        //ジャンプキー押しっぱ
                        else if (1 <= obj.jumpcnt[num] && obj.jumpcnt[num] <= 20)
                        {
                            // For the first four counts of holding, upward speed is pinned at full
                            // jump strength. After that vy may change, but it is not allowed to
                            // reach 0 while jumpcnt is 20 or less.
                            if (obj.jumpcnt[num] <= 4)
                            {
                                obj.vy[num] = -13.5;
                            }

                            // A stalled or falling object gets vy -1, so holding ENT keeps it
                            // drifting up until jumpcnt passes 20. Releasing in the air sets
                            // jumpcnt to 31, which ends the hold for this jump.
                            if (obj.vy[num] >= 0)
                            {
                                obj.vy[num] = -1;
                            }
                            obj.jumpcnt[num]++;
                        }
                        //寸前移動
                        if (obj.jump_buffer[num] >= 1)
                        {
                            // Counts holding frames since the buffered press; once the count
                            // passes 6 the landing check above stops accepting it.
                            obj.jump_buffer[num]++;
                        }

                        // Arms the buffer on a fresh airborne press, after the increment, so it
                        // reads 1 on the press frame. If the press comes three frames before the
                        // landing frame and ENT is held, the landing frame sees 3 and jumps. A
                        // release in between clears the buffer.
                        if (obj.jump_buffer[num] == 0 && trigger[byte_num.ENT_key] == 1 && obj.land[num] == false)
                        {
                            obj.jump_buffer[num] = 1;
                        }

                    }
                    else if (obj.land[num] == true)
                    {
                        // Ground with ENT released: all four jump counters go back to 0, which
                        // re-enables the ground jump and the coyote window.
                        obj.jumpcnt[num] = 0;
                        obj.jump_num[num] = 0;
                        obj.coyote_time[num] = 0;
                        obj.jump_buffer[num] = 0;

                    }
                    else if (obj.land[num] == false)
                    {
                        // Airborne with ENT released: the coyote count advances, a pending buffer
                        // is dropped and jumpcnt 31 keeps the hold branch from resuming.
                        obj.coyote_time[num]++; //コヨ―テ実装2
                        obj.jump_buffer[num] = 0;
                        obj.jumpcnt[num] = 31;
                    }

                    //能力の取得（ワンキー専用）
                    if (replicate_id[(int)repslot] == -1 && hitkey[byte_num.A_key] == 1 && trigger[byte_num.A_key] == 1 && obj.take_id[num] == -1)
                    {
                        // Needs an empty replicate slot, a fresh A press and nothing carried
                        // (take_id -1). As with the attacks below, move_count is zeroed together
                        // with the state.
                        obj.stat[num] = stat_num.copy_on;
                        obj.move_count[num] = 0;
                    }


                    // Fresh S press. The branches are tested in order, so up outranks down and
                    // down outranks a horizontal key. The replicate id decides only when no
                    // direction applies.
                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1)
                    {
                        if (hitkey[DX.KEY_INPUT_UP] == 1 && obj.land[num] == true)
                        {
                            obj.vx[num] = 0;
                            // Grounded up plus S also stops horizontal motion and sets the numeric
                            // state 53 directly.
                            obj.stat[num] = 53;
                            obj.move_count[num] = 0;
                        }
                        else if (hitkey[DX.KEY_INPUT_UP] == 1 && obj.land[num] == false)
                        {
                            obj.stat[num] = stat_num.air_attack;
                            obj.move_count[num] = 0;
                        }
                        else if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1 && hitkey[byte_num.below_key] == 1 && obj.land[num] == false && obj.jump_num[num] <= 1)
                        {
                            obj.stat[num] = stat_num.beam_punch;
                            obj.move_count[num] = 0;
                            // jump_num 2 fails the jump_num <= 1 test, so this attack works once
                            // per airborne stretch. jump_num is reset to 0 only on a grounded
                            // frame with ENT released.
                            obj.jump_num[num] = 2;
                        }
                        else if (hitkey[byte_num.right_key] == 1 || hitkey[byte_num.left_key] == 1)
                        {
                            obj.stat[num] = stat_num.dash_attack;
                            obj.move_count[num] = 0;
                            if (hitkey[byte_num.left_key] == 1)
                            {
                                // Both checks run, so with left and right held together right wins
                                // and direct ends at 1.
                                obj.direct[num] = -1;
                            }
                            if (hitkey[byte_num.right_key] == 1)
                            {
                                obj.direct[num] = 1;
                            }
                        }
                        else if (replicate_id[(int)repslot] == -1 || replicate_id[(int)repslot] == 10 || replicate_id[(int)repslot] == 16 || replicate_id[(int)repslot] == 43)
                        {
                            // Replicate ids -1, 10, 16 and 43 punch; any other id uses sword.
                            obj.stat[num] = stat_num.punch;
                            obj.move_count[num] = 0;
                        }
                        else
                        {
                            obj.stat[num] = stat_num.sword;
                            obj.move_count[num] = 0;
                        }
                    }
                    //バックステップ
                    if (backstep_on == true && hitkey[byte_num.f_key] == 1 && obj.dashcnt[num] != 1)
                    {
                        // Backstep needs a fresh press of the direction opposite the facing, for
                        // example facing 1 and pressing left. Otherwise, on the ground, f starts a
                        // dash.
                        if ((trigger[byte_num.right_key] == 1 && obj.direct[num] == -1) || (trigger[byte_num.left_key] == 1 && obj.direct[num] == 1))
                        {
                            obj.stat[num] = stat_num.back;
                            obj.move_count[num] = 0;
                            obj.flict[num] = true;
                        }
                        else if (obj.land[num] == true)
                        {
                            obj.stat[num] = stat_num.dash;
                            obj.mode[num] = 2;
                            obj.flict[num] = true;
                            // dashcnt 1 makes the outer dashcnt != 1 test fail, so holding f does
                            // not restart the dash every frame.
                            obj.dashcnt[num] = 1;
                        }
                    }


                }

                /// <summary>
                /// Handles one frame of input for object num. It allows up to two jumps per
                /// airborne stretch, counted in jump_num, and a third press that switches to a
                /// rising swim state. A new jump is allowed only at jumpcnt 0, set on the ground,
                /// or 15, set on airborne release frames.
                /// </summary>
                private void Action_mw_drakey(int num, double spd)
                {
                    //水中ならこのルート
                    if (obj.in_water[num] == true)
                    {
                        // In water the object is forced into swim with mode 3 on every call. The
                        // return skips all jump and attack handling.
                        obj.stat[num] = stat_num.swim;
                        obj.move_count[num] = 0;
                        obj.mode[num] = 3;
                        obj.flict[num] = true;
                        obj.modechange[num] = true;
                        return;
                    }
                    if (hitkey[byte_num.ENT_key] == 1)
                    {
                        if ((obj.jumpcnt[num] == 0 || obj.jumpcnt[num] == 15) && trigger[byte_num.ENT_key] == 1 && obj.jump_num[num] <= 1)
                        {
                            // jump_num <= 1 allows two presses before landing. Walking off an edge
                            // leaves jump_num 0 and jumpcnt 15, so the first airborne press counts
                            // as jump 1 and plays the ground jump sound.
                            obj.jump_num[num]++;
                            obj.vy[num] = -13.5; //ジャンプ力
                            obj.stat[num] = stat_num.jump;
                            obj.jumpcnt[num] = 1;
                            if (obj.jump_num[num] == 1)
                            {
                                Action_se_player("jump.wav");
                            }
                            else
                            {
                                // The second jump leaves a non-following effect 24 below the
                                // position where it started.
                                int ef_id2 = Action_effect_appear(num, "air_jump.png", ef_type.move, obj.x[num], obj.y[num] + 24, 0, 0, (int)obj.direct[num]);
                                ef.follow[ef_id2] = false;
                                ef.blend_pal[ef_id2] = 192;
                                Action_se_player("air_jump.wav");
                            }

                        }
                        else if (obj.jumpcnt[num] <= 5 + 8 * spd / 2 && obj.stat[num] == stat_num.jump)
                        {
                            // The hold window scales with spd. With spd 2 holding continues up to
                            // jumpcnt 13 (5 + 8), with full speed forced through jumpcnt 6; with
                            // spd 1 the limits are 9 and 3. The stat == jump test means an attack
                            // state set in between stops the hold.
                            if (obj.jumpcnt[num] <= 6 * spd / 2)
                            {
                                obj.vy[num] = -13.5;
                            }

                            if (obj.vy[num] >= 0)
                            {
                                // Stalled upward motion is clamped to 0 here, not -1 as in
                                // Action_mw_elsapakey.
                                obj.vy[num] = 0;
                            }
                            obj.stat[num] = stat_num.jump;
                            obj.jumpcnt[num]++;
                        }
                        //リフトアップ処理
                        else if (trigger[byte_num.ENT_key] == 1 && obj.jump_num[num] == 2 && obj.take_id[num] == -1)
                        {
                            // Third press after both jumps, with nothing carried. It switches to
                            // swim with mode 1 and a slow rise of vy -2, and sets modechange as
                            // the water route does.
                            obj.stat[num] = stat_num.swim;
                            obj.move_count[num] = 0;
                            obj.mode[num] = 1;
                            obj.vy[num] = -2;
                            obj.jumpcnt[num] = 0;

                            if (obj.child_ef[num, 0] >= 0)
                            {
                                // Disposes the effect already stored in child_ef slot 0 before a
                                // new one is stored there, so a repeated lift-up does not leave
                                // the old effect behind.
                                Action_effect_dispose(obj.child_ef[num, 0]);
                            }

                            // The new effect follows the object with zero offset, loops with
                            // loop_max 60 and is drawn additively at blend 128.
                            int ef_id2 = Action_effect_appear(num, "Energy_ball_2.png", ef_type.move, obj.x[num], obj.y[num], 0, 0, (int)obj.direct[num]);
                            ef.blender[ef_id2] = ef_blend.add;
                            ef.blend_pal[ef_id2] = 128;
                            ef.follow[ef_id2] = true;
                            ef.aniloop[ef_id2] = true;
                            ef.follow_x[ef_id2] = 0;
                            ef.follow_y[ef_id2] = 0;
                            ef.loop_max[ef_id2] = 60;
                            obj.child_ef[num, 0] = ef_id2;
                            obj.jumpcnt[num] = 5;

                            Action_se_player("jump.wav");
                            obj.modechange[num] = true;
                        }
                    }
                    //着地時処理
                    else if (obj.land[num] == true)
                    {
                        // Landing with ENT released restores both jumps. In the air, a release
                        // frame sets jumpcnt 15, which lets the next press start a jump.
                        obj.jumpcnt[num] = 0;
                        obj.jump_num[num] = 0;
                    }
                    else if (obj.land[num] == false)
                    {
                        obj.jumpcnt[num] = 15;
                    }

                    //共通攻撃処理
                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1)
                    {
                        // Fresh S press: down in the air gives attack. Up gives bullet with a
                        // charge sound whether grounded or not. Anything else gives normal_attack.
                        if (obj.land[num] == false && hitkey[byte_num.below_key] == 1)
                        {
                            obj.stat[num] = stat_num.attack;
                            obj.move_count[num] = 0;
                        }
                        else if (hitkey[DX.KEY_INPUT_UP] == 1)
                        {
                            obj.stat[num] = stat_num.bullet;
                            obj.move_count[num] = 0;
                            Action_se_player("charge_bullet.wav");
                        }
                        else
                        {
                            obj.stat[num] = stat_num.normal_attack;
                            obj.move_count[num] = 0;
                        }

                    }

                }

                /// <summary>
                /// Handles one frame of input for object num. A press while stat is stop gives a
                /// long forward leap, and down plus a press on the ground starts a slide. Other
                /// presses use a two-jump scheme in which jumpcnt 0 or 31 allows a new jump. The
                /// attacks can switch gravity off and use jump_num to limit repeats.
                /// </summary>
                private void Action_mw_kurousakey_Nd(int num, double spd)
                {
                    if (hitkey[byte_num.ENT_key] == 1)
                    {
                        if (trigger[byte_num.ENT_key] == 1 && obj.stat[num] == stat_num.stop)
                        {
                            // Leap from the stop state, stronger than a normal jump at -16.2, with
                            // forward speed 8 in the facing direction; direct -1 gives vx -8. The
                            // three control fields are set together for it.
                            obj.vy[num] = -16.2; //ジャンプ力
                            obj.vx[num] = 8 * obj.direct[num];
                            obj.stat[num] = stat_num.jump;
                            obj.jumpcnt[num] = 1;
                            Action_se_player("jump.wav");
                            obj.control_count[num] = 1;
                            obj.control_limit[num] = 12;
                            obj.control_stop[num] = true;
                            // Overwrites jumpcnt 1 with 31, above the hold limit of 16, so holding
                            // ENT does not extend the leap. jump_num is not changed by the leap.
                            obj.jumpcnt[num] = 31;
                        }
                        else if (hitkey[byte_num.below_key] == 1 && trigger[byte_num.ENT_key] == 1 && obj.land[num] == true && obj.take_id[num] <= -1) //スライディング
                        {

                            // Sliding needs nothing carried (take_id <= -1).
                            // Action_player_change(4, num) runs before the slide counter and state
                            // are set.
                            Action_player_change(4, num);
                            obj.slidecnt[num] = 1;
                            obj.stat[num] = stat_num.silding;
                        }
                        else
                        {
                            //ジャンプ処理
                            if ((obj.jumpcnt[num] == 0 || obj.jumpcnt[num] == 31) && trigger[byte_num.ENT_key] == 1 && obj.jump_num[num] <= 1)
                            {
                                // jumpcnt 31, left by airborne release frames or by the leap, lets
                                // a midair press count as a jump. jump_num <= 1 limits this to two
                                // jumps before landing.
                                obj.jump_num[num]++;
                                obj.vy[num] = -13.5; //ジャンプ力
                                obj.stat[num] = stat_num.jump;
                                obj.jumpcnt[num] = 1;
                                if (obj.jump_num[num] == 1)
                                {
                                    Action_se_player("jump.wav");
                                }
                                else
                                {
                                    int ef_id2 = Action_effect_appear(num, "air_jump.png", ef_type.move, obj.x[num], obj.y[num] + 24, 0, 0, (int)obj.direct[num]);
                                    ef.follow[ef_id2] = false;
                                    ef.blend_pal[ef_id2] = 192;
                                    Action_se_player("air_jump.wav");
                                }
                            }
                            //ジャンプキー押しっぱ
                            else if (obj.jumpcnt[num] <= 16 && obj.stat[num] == stat_num.jump)
                            {
                                // Fixed hold window: up to jumpcnt 16, with full jump speed forced
                                // through jumpcnt 6.
                                if (obj.jumpcnt[num] <= 6)
                                {
                                    obj.vy[num] = -13.5;
                                }

                                if (obj.vy[num] >= 0)
                                {
                                    obj.vy[num] = 0;
                                }
                                obj.stat[num] = stat_num.jump;
                                obj.jumpcnt[num]++;
                            }
                        }
                    }
                    else if (obj.land[num] == true)
                    {
                        // Ground with ENT released restores both jumps; airborne release sets 31
                        // so a midair press can jump.
                        obj.jump_num[num] = 0;
                        obj.jumpcnt[num] = 0;
                    }
                    else if (obj.land[num] == false)
                    {
                        obj.jumpcnt[num] = 31;
                    }


                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1 && hitkey[byte_num.ENT_key] == 0 && hitkey[DX.KEY_INPUT_UP] == 1 && obj.jump_num[num] <= 2)
                    {
                        // Up plus S with ENT released gives normal_attack with gravity off.
                        // jump_num 3 blocks both further jumps and this attack until a grounded
                        // release frame resets it.
                        obj.stat[num] = stat_num.normal_attack;
                        obj.move_count[num] = 0;
                        obj.gravity[num] = false;
                        obj.jump_num[num] = 3;
                    }
                    else if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1 && hitkey[byte_num.ENT_key] == 0 && hitkey[byte_num.below_key] == 1 && obj.land[num] == false)
                    {
                        // Down plus S in the air with ENT released gives nironiro with gravity
                        // off. It has no jump_num guard, so it can repeat.
                        obj.stat[num] = stat_num.nironiro;
                        obj.move_count[num] = 0;
                        obj.gravity[num] = false;
                    }
                    else if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1)
                    {
                        // Any other S press gives attack only on the ground. In the air stat keeps
                        // its value but move_count is still zeroed.
                        if (obj.land[num] == true)
                        {
                            obj.stat[num] = stat_num.attack;
                        }
                        obj.move_count[num] = 0;
                    }

                }

                /// <summary>
                /// Handles one frame of input for object num with a single ground jump. The jump
                /// needs land true, landing false and jumpcnt 0, and airborne release sets jumpcnt
                /// 31, which no branch accepts. Down plus a press starts a slide without a ground
                /// check. S and f both call Action_player_change(3, num).
                /// </summary>
                private void Action_mw_kurousakey_Ea(int num, double spd)
                {

                    if (hitkey[byte_num.ENT_key] == 1)
                    {
                        if (hitkey[byte_num.below_key] == 1 && trigger[byte_num.ENT_key] == 1)
                        {

                            obj.slidecnt[num] = 1;
                            obj.stat[num] = stat_num.silding;


                        }
                        //ジャンプ処理
                        else if (obj.jumpcnt[num] == 0 && trigger[byte_num.ENT_key] == 1 && obj.land[num] == true && obj.landing[num] == false)
                        {
                            // jump_num is incremented, but only the value 1 plays the jump sound.
                            obj.jump_num[num]++;
                            obj.vy[num] = -13.5; //ジャンプ力
                            obj.stat[num] = stat_num.jump;
                            obj.jumpcnt[num] = 1;
                            if (obj.jump_num[num] == 1)
                            {
                                Action_se_player("jump.wav");
                            }


                        }
                        //ジャンプキー押しっぱ
                        else if (obj.jumpcnt[num] <= 5 + 8 * spd / 2 && obj.stat[num] == stat_num.jump)
                        {
                            // Same spd-scaled hold window as Action_mw_drakey: spd 2 gives a limit
                            // of 13, with full speed through 6.
                            if (obj.jumpcnt[num] <= 6 * spd / 2)
                            {
                                obj.vy[num] = -13.5;
                            }

                            if (obj.vy[num] >= 0)
                            {
                                obj.vy[num] = 0;
                            }
                            obj.stat[num] = stat_num.jump;
                            obj.jumpcnt[num]++;
                        }
                    }
                    else if (obj.land[num] == true)
                    {
                        obj.jump_num[num] = 0;
                        obj.jumpcnt[num] = 0;
                    }
                    else if (obj.land[num] == false)
                    {
                        obj.jumpcnt[num] = 31;
                    }

                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1)
                    {
                        // Action_player_change(3, num) runs before the state is set. Mode 2 is
                        // then cleared to 0, and in the air stat is left as it was.
                        Action_player_change(3, num);
                        if (obj.land[num] == true)
                        {
                            obj.stat[num] = stat_num.attack;
                        }
                        obj.move_count[num] = 0;
                        if (obj.mode[num] == 2)
                        {
                            obj.mode[num] = 0;
                        }

                    }
                    if (hitkey[byte_num.f_key] == 1)
                    {
                        // Runs on every frame f is held, not only the first, calling
                        // Action_player_change(3, num) and setting flict each time.
                        Action_player_change(3, num);
                        obj.flict[num] = true;
                    }


                }

                /// <summary>
                /// Handles one frame of input for object num. It has a grounded slide at a fixed
                /// speed, a single ground jump, an A-key attack when no ability is held, and S
                /// attacks. The airborne S attacks replace both velocities and switch gravity off.
                /// jumpcnt 15 on airborne release fails the jump test, which needs 0.
                /// </summary>
                private void Action_mw_tailkey(int num, double spd)
                {

                    //移動処理
                    if (hitkey[byte_num.ENT_key] == 1)
                    {
                        //スライディング
                        if (hitkey[byte_num.below_key] == 1 && trigger[byte_num.ENT_key] == 1 && obj.land[num] == true)
                        {
                            obj.slidecnt[num] = 1;
                            obj.stat[num] = stat_num.silding;
                            // Slide speed is 12 in the facing direction, stored in svx and copied
                            // to vx; direct -1 gives -12.
                            obj.svx[num] = 12 * obj.direct[num];
                            obj.vx[num] = obj.svx[num];


                        }
                        //ジャンプ処理
                        else if (obj.jumpcnt[num] == 0 && trigger[byte_num.ENT_key] == 1 && obj.land[num] == true && obj.landing[num] == false)
                        {
                            // Only land true, landing false and jumpcnt 0 allow this jump.
                            // jump_num is not touched here.
                            obj.vy[num] = -13.5; //ジャンプ力
                            obj.stat[num] = stat_num.jump;
                            obj.jumpcnt[num] = 1;
                            Action_se_player("jump.wav");


                        }
                        //ジャンプキー押しっぱ
                        else if (obj.jumpcnt[num] <= 5 + 8 * spd / 2 && obj.stat[num] == stat_num.jump)
                        {
                            if (obj.jumpcnt[num] <= 6 * spd / 2)
                            {
                                obj.vy[num] = -13.5;
                            }

                            if (obj.vy[num] >= 0)
                            {
                                obj.vy[num] = 0;
                            }
                            obj.stat[num] = stat_num.jump;
                            obj.jumpcnt[num]++;
                        }
                    }
                    else if (obj.land[num] == true)
                    {
                        obj.jump_num[num] = 0;
                        obj.jumpcnt[num] = 0;
                    }
                    else if (obj.land[num] == false)
                    {
                        obj.jumpcnt[num] = 15;
                    }



                    if (replicate_id[(int)repslot] == -1 && hitkey[byte_num.A_key] == 1 && trigger[byte_num.A_key] == 1)
                    {
                        // A fresh A press with an empty replicate slot gives normal_attack
                        // regardless of ground state.
                        obj.stat[num] = stat_num.normal_attack;
                        obj.move_count[num] = 0;
                    }

                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1 && hitkey[byte_num.ENT_key] == 0 && hitkey[DX.KEY_INPUT_UP] == 1 && obj.land[num] == false && obj.jump_num[num] <= 1)
                    {
                        // Airborne up plus S with ENT released sets vy to Max_speed and vx to 4 in
                        // the facing direction, with gravity off. The down variant below uses the
                        // same motion but with nironiro.
                        obj.stat[num] = stat_num.bullet;
                        obj.move_count[num] = 0;
                        obj.vy[num] = Max_speed;
                        obj.vx[num] = 1 * 4 * obj.direct[num];
                        obj.gravity[num] = false;


                    }
                    else if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1 && hitkey[byte_num.ENT_key] == 0 && hitkey[byte_num.below_key] == 1 && obj.land[num] == false)
                    {
                        obj.stat[num] = stat_num.nironiro;
                        obj.move_count[num] = 0;
                        obj.vy[num] = Max_speed;
                        obj.vx[num] = 1 * 4 * obj.direct[num];
                        obj.gravity[num] = false;
                    }
                    else if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1)
                    {
                        // Other S presses: attack on the ground, sword in the air.
                        if (obj.land[num] == true)
                        {
                            obj.stat[num] = stat_num.attack;
                        }
                        if (obj.land[num] == false)
                        {
                            obj.stat[num] = stat_num.sword;
                        }
                        obj.move_count[num] = 0;
                    }


                }

                /// <summary>
                /// Handles one frame of input for object num with the same jump, coyote and buffer
                /// rules as Action_mw_elsapakey. It adds a feather air jump that spawns a gimmick
                /// object and may grab it. The attacks depend on the counts in mat.material_num and
                /// return as soon as one is chosen, so at most one applies per call.
                /// </summary>
                private void Action_mw_dolcekey(int num, double spd)
                {
                    if (hitkey[byte_num.ENT_key] == 1)
                    {
                        bool jump_check = false;

                        if (trigger[byte_num.ENT_key] == 1)
                        {
                            // Same jump refusal as Action_mw_elsapakey: down alone, on a platform
                            // where Action_pratform_checker returns 2, blocks the jump.
                            if (Action_pratform_checker(num, 1) != 2 || hitkey[byte_num.below_key] != 1 || hitkey[byte_num.left_key] != 0 || hitkey[byte_num.right_key] != 0 || simple_down != 0)
                            {
                                if (obj.land[num] == true)
                                {
                                    jump_check = true;
                                }
                                else if (obj.land[num] == false && obj.coyote_time[num] <= 5) //コヨ―テ実装1
                                {
                                    jump_check = true;
                                }
                                else if (obj.land[num] == false && mat.material_num[byte_num.feather] >= 1 && obj.take_id[num] == -1 && obj.jump_num[num] == 1 && jump_check == false)
                                {
                                    // Feather air jump, reached past the coyote window with at
                                    // least one feather, nothing carried and jump_num exactly 1.
                                    // Action_Phantom_Eraser runs first. Then gimmick 37 is placed
                                    // 48 above the object and its index is kept in phantom_obj.
                                    Action_Phantom_Eraser(num);

                                    int obj_num = 37;
                                    phantom_obj = Action_gimmick_set(obj_num, obj.x[num], obj.y[num] - 48, gm_data.col_x[obj_num], gm_data.col_y[obj_num]);

                                    // The new object's gravity and invinsible values come from
                                    // gm_data, indexed by its own id.
                                    obj.gravity[phantom_obj] = gm_data.gravity[obj.id[phantom_obj]];
                                    obj.invinsible[phantom_obj] = gm_data.unbreakable[obj.id[phantom_obj]];

                                    if (gm_data.copytake[obj.id[phantom_obj]])
                                    {
                                        if (obj.take_id[num] == -1 || obj.take_id[num] == phantom_obj)
                                        {
                                            // For a copytake gimmick the player takes it at once.
                                            // take_id and carried point the two objects at each
                                            // other, and the held object is stopped with gravity
                                            // off.
                                            obj.take_id[num] = phantom_obj;
                                            obj.carried[phantom_obj] = num;
                                            obj.gravity[phantom_obj] = false;

                                            obj.vx[phantom_obj] = 0;
                                            obj.vy[phantom_obj] = 0;

                                            obj.stat[num] = stat_num.take_on;
                                            obj.move_count[num] = 0;

                                            if (gm_data.holdrun[obj.id[phantom_obj]])
                                            {
                                                obj.function[phantom_obj] = true;
                                            }
                                        }
                                    }
                                    // Called whether or not the gimmick was taken. jump_check
                                    // stays false, so the jump block below is skipped for this
                                    // press.
                                    Action_FeatherAirjump(phantom_obj, num);
                                }
                            }
                        }
                        else if (obj.landing[num] == true && 1 <= obj.jump_buffer[num] && obj.jump_buffer[num] <= 6)
                        {
                            jump_check = true;
                            obj.jump_buffer[num] = 0;
                        }
                        if (jump_check) //ジャンプ処理
                        {
                            obj.vy[num] = -13.5; //ジャンプ力
                            obj.stat[num] = stat_num.jump;
                            obj.coyote_time[num] = 5;
                            obj.jumpcnt[num] = 1;
                            Action_se_player("jump.wav");
                        }
                        //ジャンプキー押しっぱ
                        else if (1 <= obj.jumpcnt[num] && obj.jumpcnt[num] <= 20)
                        {
                            if (obj.jumpcnt[num] <= 4)
                            {
                                obj.vy[num] = -13.5;
                            }

                            if (obj.vy[num] >= 0)
                            {
                                obj.vy[num] = -1;
                            }
                            obj.jumpcnt[num]++;
                        }
                        //寸前移動
                        if (obj.jump_buffer[num] >= 1)
                        {
                            obj.jump_buffer[num]++;
                        }

                        if (obj.jump_buffer[num] == 0 && trigger[byte_num.ENT_key] == 1 && obj.land[num] == false)
                        {
                            obj.jump_buffer[num] = 1;
                        }

                    }
                    else if (obj.land[num] == true)
                    {
                        obj.jumpcnt[num] = 0;
                        obj.jump_num[num] = 0;
                        obj.coyote_time[num] = 0;
                        obj.jump_buffer[num] = 0;

                    }
                    else if (obj.land[num] == false)
                    {
                        obj.coyote_time[num]++; //コヨ―テ実装2
                        obj.jump_buffer[num] = 0;
                        obj.jumpcnt[num] = 31;
                    }

                    /**共通部**/

                    //素材がハンマーの時の処理
                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1 && hitkey[byte_num.below_key] == 1 && mat.material_num[byte_num.hammer] >= 1)
                    {
                        // Early returns fix the priority: down with a hammer, then up with magnet
                        // or rainbow, then a horizontal key with a hammer, then any S with magnet
                        // or rainbow. For example, up plus left with only a hammer skips cool_dash
                        // and gives dolce_dash_ham.
                        obj.stat[num] = stat_num.dolce_huge_ham;
                        obj.move_count[num] = 0;
                        return;

                    }
                    else if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1 && hitkey[DX.KEY_INPUT_UP] == 1)
                    {
                        if (mat.material_num[byte_num.magnet] >= 1 || mat.material_num[byte_num.rainbow] >= 1)
                        {
                            if (hitkey[byte_num.left_key] == 1)
                            {
                                // Facing follows the held direction before cool_dash starts; with
                                // both held, right wins.
                                obj.direct[num] = -1;
                            }
                            if (hitkey[byte_num.right_key] == 1)
                            {
                                obj.direct[num] = 1;
                            }
                            obj.stat[num] = stat_num.cool_dash;
                            obj.move_count[num] = 0;
                            return;
                        }

                    }
                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1)
                    {
                        if (hitkey[byte_num.left_key] == 1 || hitkey[byte_num.right_key] == 1)
                        {
                            if (mat.material_num[byte_num.hammer] >= 1)
                            {
                                obj.stat[num] = stat_num.dolce_dash_ham;
                                obj.move_count[num] = 0;
                                return;
                            }

                        }
                    }
                    if (hitkey[byte_num.S_key] == 1 && trigger[byte_num.S_key] == 1)
                    {
                        // Last fallback. With no hammer, magnet or rainbow, an S press reaches
                        // none of these states.
                        if (mat.material_num[byte_num.magnet] >= 1 || mat.material_num[byte_num.rainbow] >= 1)
                        {
                            if (hitkey[byte_num.left_key] == 1)
                            {
                                obj.direct[num] = -1;
                            }
                            if (hitkey[byte_num.right_key] == 1)
                            {
                                obj.direct[num] = 1;
                            }
                            obj.stat[num] = stat_num.heavy_kick;
                            obj.move_count[num] = 0;
                        }

                    }


                }

                /// <summary>
                /// Sets a state for the id in replicate_id at repslot and returns true when it
                /// handled it. Ids without a case return false and change nothing. Id 50 returns
                /// true only while save_running is true and save_object is not -1.
                /// </summary>
                private bool Action_copyability(int num)
                {
                    bool planb_on = false;

                    switch (replicate_id[(int)repslot])
                    {
                        //ぷにぷにの力処理
                        case 16:
                            obj.stat[num] = stat_num.punyo;
                            obj.move_count[num] = 0;
                            planb_on = true;
                            break;
                        case 17:
                            obj.stat[num] = stat_num.kero;
                            obj.move_count[num] = 0;
                            // Moves slowly at 2 in the facing direction with vertical speed
                            // stopped.
                            obj.vx[num] = 2 * obj.direct[num];
                            obj.vy[num] = 0;
                            planb_on = true;
                            break;
                        case 28:
                            obj.stat[num] = stat_num.papi;
                            obj.move_count[num] = 0;
                            // Vertical speed is always zeroed; horizontal speed only on the
                            // ground.
                            if (obj.land[num] == true)
                            {
                                obj.vx[num] = 0;
                            }
                            obj.vy[num] = 0;
                            planb_on = true;
                            break;
                        case 25:
                            // Ground uses papi, air uses back; vx is zeroed only on the ground.
                            if (obj.land[num] == true)
                            {
                                obj.stat[num] = stat_num.papi;
                                obj.vx[num] = 0;
                            }
                            else
                            {
                                obj.stat[num] = stat_num.back;
                            }
                            obj.move_count[num] = 0;
                            planb_on = true;
                            break;
                        case 34:
                        case 35:
                            //チャージMAX引き寄せる
                            if (Action_magnet_power(num) >= 15)
                            {
                                obj.move_count[num] = 0;
                                obj.stat[num] = stat_num.throw_pole;
                            }
                            //磁力素材が持っていなかったら追加する
                            if (mat.material_num[byte_num.magnet] == 0 && mat.material_num[byte_num.rainbow] == 0)
                            {
                                mat.material_num[byte_num.magnet] = 1;
                            }
                            obj.magnets[num] = true;
                            planb_on = true;
                            break;
                        //おもちゃ箱の力
                        case 43:
                            obj.stat[num] = stat_num.toybox_on;
                            obj.move_count[num] = 0;
                            obj.think_fade[num] = 0;
                            // toybox_num advances by one and wraps to 0 at toybox_table.Length;
                            // with a length of 3, 2 becomes 0.
                            toybox_num++;
                            if (toybox_num >= toybox_table.Length)
                            {
                                toybox_num = 0;
                            }

                            planb_on = true;
                            break;
                        case 44:
                            obj.stat[num] = stat_num.punyo;
                            obj.move_count[num] = 0;
                            planb_on = true;
                            break;
                        case 45:
                            obj.stat[num] = stat_num.papi;
                            obj.move_count[num] = 0;
                            // Like id 28 but vy is left unchanged.
                            if (obj.land[num] == true)
                            {
                                obj.vx[num] = 0;
                            }
                            planb_on = true;
                            break;

                        case 50:
                            if (save_running == true && save_object != -1)
                            {
                                obj.stat[num] = stat_num.stand;
                                obj.move_count[num] = 0;
                                planb_on = true;
                            }
                            break;
                        case 47:
                            // Like id 25, except vx is zeroed on the ground and in the air.
                            if(obj.land[num] == true)
                            {
                                obj.stat[num] = stat_num.papi;
                            }
                            else
                            {
                                obj.stat[num] = stat_num.back;
                            }
                            obj.vx[num] = 0;
                            obj.move_count[num] = 0;
                            planb_on = true;
                            break;



                    }
                    return planb_on;


                }
   }
}
