/*
 * Runs per-frame special moves for the object at index num, choosing a branch from obj.stat[num]
 * and timing each step by comparing obj.move_count[num] (or obj.slidecnt[num] while sliding)
 * against fixed frame numbers. Action_mw_dolceact and Action_mw_miliact each hold their own set of
 * states. A move spawns effects and hitboxes through the Action_*_appear helpers, then tunes them
 * through the shared ef and hit arrays using the returned ids. Ids that later frames need are kept
 * in obj.child_ef[num, 0/1] and obj.s_hit_id[num], so they can be disposed or checked for
 * existence. Each move ends by resetting stat, move_count and the physics flags it changed.
 */
using DxLibDLL;
using System;

namespace Gardener
{
    partial class Garden
    {
        int Action_mw_dolceact(int num)
        {
            // Scratch holder for the id returned by each effect-spawning call. It is reused in
            // every branch, so ids needed on a later frame are copied into obj.child_ef.
            int eff_id = 0;

            // This state keeps its own counter, slidecnt, instead of move_count, and advances it
            // itself below.
            if (obj.stat[num] == 7)//スライディング中
            {
                // Horizontal speed comes from svx every frame, so changing svx during the first
                // frames directly shapes the slide's speed.
                obj.vx[num] = obj.svx[num];
                // The setup runs once, when the counter reads 1. The hit id is stored in s_hit_id
                // so the exit branch can dispose of the same hitbox.
                if (obj.slidecnt[num] == 1)
                {
                    obj.s_hit_id[num] = this.Action_hit_appear(obj.element[num], num, obj.element[num], 22, 18, 32, 32, 20);
                    // Invincibility runs from inv_count 1 up to inv_limit 20, the same length as
                    // the slide timeout below.
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    hit.el_vx[obj.s_hit_id[num]] = 10 * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = -3;
                    hit.power[obj.s_hit_id[num]] = 3;
                    this.Action_se_player("sand_slide.wav");
                }
                // On counter values 1 to 5, direct is subtracted from svx once per frame, five
                // units in all. When svx has the same sign as direct, the slide slows by that
                // much.
                if (1 <= obj.slidecnt[num] && obj.slidecnt[num] <= 5)
                {
                    obj.svx[num] -= 1 * obj.direct[num];
                }
                // The slide ends after 20 counted frames, or at once when the object is no longer
                // on the ground.
                if (obj.slidecnt[num] >= 20 || obj.land[num] == false)
                {
                    this.Action_hit_dispose(obj.s_hit_id[num]);
                    if (obj.mode[num] == 0) //モードの切り替え
                        obj.stat[num] = 1;
                    else if (obj.mode[num] == 2)
                        obj.stat[num] = 2;
                    // svx, slidecnt and s_hit_id are zeroed so the next slide starts from a clean
                    // counter.
                    obj.svx[num] = 0;
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    // Invincibility is cleared only when dmg_count is 0, so a nonzero damage count
                    // leaves the object invincible.
                    if (obj.dmg_count[num] == 0) { obj.invinsible[num] = false; }
                    obj.inv_limit[num] = 0;
                    obj.inv_count[num] = 0;
                    return (-1);
                }
                // The counter is advanced only on frames that do not end the slide. When the slide
                // is entered with slidecnt at 0, the setup block runs on the second frame.
                obj.slidecnt[num]++;
                return (-1);
            }

            // The thrown-projectile state: a hitbox rides on a projectile effect, and the state's
            // outcome depends on whether that hitbox still exists.
            if (obj.stat[num] == 46)
            {
                if (obj.move_count[num] == 1)//効果開始
                {
                    // The projectile effect's id goes into child_ef[num, 0], and gravity is set on
                    // it below, so its path curves. The later frames read the id back from there.
                    eff_id = this.Action_beffect_appear(num, "life.png", 0, obj.x[num], obj.y[num] - 32, 12 * obj.direct[num], 0, obj.direct[num], "", "zanzo", "life.png", false, false);
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 255;
                    ef.effect_pal[eff_id] = 128;
                    obj.child_ef[num, 0] = eff_id;
                    ef.gravity[eff_id] = true;
                    int hit_id = this.Action_hit_appear(obj.element[num], eff_id, 3, 0, 0, 32, 32, 32);
                    hit.capture[hit_id] = true;
                    obj.s_hit_id[num] = hit_id;
                    this.Action_se_player("throw.wav");
                    this.Action_se_player("repshoot.wav");
                }
                if (obj.land[num] == true)
                {
                    obj.vx[num] = 0;
                }

                // Both ids are re-read from the obj arrays on every frame, because locals do not
                // survive between calls.
                int h_id = obj.s_hit_id[num], ef_id = obj.child_ef[num, 0];
                if (ef.exist[ef_id] == true)
                {
                    // The sprite is turned to its velocity, less a quarter turn. For example, vx
                    // 12 and vy 0 give atan2 of 0 and an angle of -π/2. As gravity raises vy, the
                    // angle swings toward 0.
                    ef.angle[ef_id] = (Math.Atan2(ef.vy[ef_id], ef.vx[ef_id]) - (Math.PI / 2));
                }

                if (hit.exist[h_id] == false) //玉が消滅した時、つまり命中時
                {
                    // The projectile effect is removed, and the Garden-wide flags replicate_anima
                    // and control_stop are set, with repanima_count restarted from 0.
                    this.Action_effect_dispose(ef_id);
                    obj.stat[num] = 31; //コピー状態にする
                    this.replicate_anima = true;
                    this.control_stop = true;
                    this.repanima_count = 0;
                    // The object is frozen in place without gravity for the new state 31.
                    obj.invinsible[num] = true;
                    obj.gravity[num] = false;
                    obj.vx[num] = 0;
                    obj.vy[num] = 0;

                    // Mode 2 drops to mode 0 here, and flict is cleared.
                    if (obj.mode[num] == 2) //モードの切り替え
                    {
                        obj.mode[num] = 0;
                        obj.flict[num] = false;
                    }

                    // child_ef[num, 0] now holds the copyheart effect instead of the projectile,
                    // and child_ef[num, 1] holds the bomb effect. move_count restarts so the next
                    // state counts from 0.
                    eff_id = this.Action_effect_appear(num, "copyheart.png", 0, obj.x[num], obj.y[num], 1, 0, 0, 0, 0);
                    this.Action_se_player("copy.wav");
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;
                    obj.child_ef[num, 0] = eff_id;
                    obj.move_count[num] = 0;
                    obj.child_ef[num, 1] = this.Action_effect_appear(num, "bomb_1.png", 0, obj.x[num], obj.y[num], 1, 0, 0, 0, 0);
                    this.Action_Phantom_Eraser(num);
                }
                // A timeout: if 32 frames pass while the hitbox still exists, the projectile
                // effect is removed and the object returns to state 0. On the frame the hitbox
                // vanished, move_count was already reset, so this does not also fire.
                if (obj.move_count[num] >= 32)
                {
                    this.Action_effect_dispose(ef_id);
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                // State 46 returns -1 on every frame, including the frame it switches to state 31.
                return (-1);
            }
            else if (obj.stat[num] == 47)
            {
                // The hand effect is spawned once and kept 48 units above the object through
                // follow_y. Its id in child_ef[num, 0] lets the release branch remove it.
                if (obj.move_count[num] == 1)
                {
                    obj.child_ef[num, 0] = this.Action_effect_appear(num, "magnethand.png", 1, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                    ef.follow[obj.child_ef[num, 0]] = true;
                    ef.follow_x[obj.child_ef[num, 0]] = 0;
                    ef.follow_y[obj.child_ef[num, 0]] = -48;
                    ef.blender[obj.child_ef[num, 0]] = 1;
                    ef.blend_pal[obj.child_ef[num, 0]] = 192;
                    ef.animanual[obj.child_ef[num, 0]] = true;
                    this.Action_se_player("magnet_noise.wav");
                }
                if (obj.land[num] == true)
                {
                    obj.vx[num] = 0;//着地時は移動不能
                }
                // This branch holds only while hitkey reports 1 for Z. The first frame without it
                // releases the move.
                if (hitkey[DX.KEY_INPUT_Z] == 1)
                {
                    // On odd frames, a particle is spawned on a ring of radius 192 around the
                    // object.
                    if (obj.move_count[num] % 2 == 1)
                    {
                        // 128 / 8 is the integer 16, so rand.Next picks 0 to 15 and the angle
                        // steps in π/8. A pick of 4 gives π/2, so plus_x is about 0 and plus_y is
                        // 192.
                        double plus_angle = ((Math.PI * 2) / (128 / 8)) * rand.Next(128 / 8);
                        double length = 192;
                        double plus_x = Math.Cos(plus_angle) * length;
                        double plus_y = Math.Sin(plus_angle) * length;
                        // The velocity arguments are the offset divided by 15 and reversed in
                        // sign. For the example above, vy is -12.8, which covers the 192 distance
                        // back to the object's position in 15 steps.
                        eff_id = this.Action_beffect_appear(num, "chaosphere.png", 0, obj.x[num] + plus_x, obj.y[num] + plus_y, -plus_x / 15, -plus_y / 15, obj.direct[num], "", false, false);
                        ef.blender[eff_id] = 1;
                        ef.blend_pal[eff_id] = 192;
                        ef.effect_pal[eff_id] = 128;
                    }
                    // magnets is set to true on every frame the key is held.
                    obj.magnets[num] = true;
                    if (obj.child_ef[num, 0] >= 0)
                    {
                        // flame on the hand effect is forced back to 0 on each held frame. The
                        // check skips this when the stored id is negative.
                        ef.flame[obj.child_ef[num, 0]] = 0;
                    }
                    return (-1);
                }
                else
                {
                    // On release, the hand is disposed only if its id is not -1, and the object
                    // returns to state 0. This path falls through to the final return 0.
                    if (obj.child_ef[num, 0] != (-1))
                    {
                        eff_id = obj.child_ef[num, 0];
                        this.Action_effect_dispose(eff_id);
                    }
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
            }
            else if (obj.stat[num] == 48)
            {
                // The charge state: holding Z builds the charge, and releasing it fires. The
                // release result depends on how long it was held.
                if (hitkey[DX.KEY_INPUT_Z] == 1)
                {
                    // The first frame spawns two effects: the hand, at follow offset (26, 2), and
                    // the energy ball, 48 units ahead. Their ids go into child_ef[num, 0] and
                    // child_ef[num, 1].
                    if (obj.move_count[num] == 1)
                    {
                        this.Action_se_player("charge_bullet.wav");
                        eff_id = this.Action_effect_appear(num, "magnethand.png", 1, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                        obj.child_ef[num, 0] = eff_id;
                        ef.follow[eff_id] = true;
                        ef.follow_x[eff_id] = 26;
                        ef.follow_y[eff_id] = 2;
                        // The hand is rotated a quarter turn, with the sign flipped when the
                        // object faces left (direct -1).
                        ef.angle[eff_id] = Math.PI / 2;
                        if (obj.direct[num] == -1)
                        {
                            ef.angle[eff_id] = -(Math.PI / 2);
                        }
                        ef.blender[eff_id] = 1;
                        ef.blend_pal[eff_id] = 192;
                        ef.animanual[eff_id] = true;
                        this.Action_se_player("magnet_noise.wav");
                        eff_id = this.Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num], obj.y[num] + 2, 0, 0, obj.direct[num]);
                        obj.child_ef[num, 1] = eff_id;
                        ef.follow[eff_id] = true;
                        ef.follow_x[eff_id] = 48;
                        ef.follow_y[eff_id] = 0;
                        ef.blender[eff_id] = 1;
                        ef.blend_pal[eff_id] = 128;
                    }
                    // At frame 16 the first ball is swapped for the looping Energy_ball_2, with
                    // loop_max 60. The stored id in child_ef[num, 1] is replaced, so release
                    // disposes the new effect.
                    if (obj.move_count[num] == 16)
                    {
                        if (obj.child_ef[num, 1] >= 0)
                        {
                            this.Action_effect_dispose(obj.child_ef[num, 1]);
                        }
                        eff_id = this.Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num], obj.y[num] + 2, 0, 0, obj.direct[num]);
                        obj.child_ef[num, 1] = eff_id;
                        ef.follow[eff_id] = true;
                        ef.aniloop[eff_id] = true;
                        ef.follow_x[eff_id] = 48;
                        ef.follow_y[eff_id] = 0;
                        ef.loop_max[eff_id] = 60;
                        ef.blender[eff_id] = 1;
                        ef.blend_pal[eff_id] = 128;
                    }
                    // This uses the same 16-step ring as state 47, but is centred 48 units ahead
                    // of the object, where the ball sits. Each particle uses a random chip_id from
                    // 1 to 4.
                    if (obj.move_count[num] % 2 == 1)
                    {
                        double plus_angle = ((Math.PI * 2) / (128 / 8)) * rand.Next(128 / 8);
                        double length = 192;
                        double plus_x = Math.Cos(plus_angle) * length;
                        double plus_y = Math.Sin(plus_angle) * length;
                        int chip_id = rand.Next(4) + 1;
                        eff_id = this.Action_objef_appear(chip_id, 6, 0, obj.x[num] + (48 * obj.direct[num]) + plus_x, obj.y[num] + plus_y, -plus_x / 15, -plus_y / 15, obj.direct[num], 16);
                        ef.blender[eff_id] = 1;
                        ef.blend_pal[eff_id] = 192;
                    }
                    // As in state 47, the hand's flame is reset on each held frame.
                    if (obj.child_ef[num, 0] >= 0)
                    {
                        ef.flame[obj.child_ef[num, 0]] = 0;
                    }
                }
                else if (obj.move_count[num] < 20 - 5)
                {
                    if (obj.child_ef[num, 0] >= 0)
                    {
                        this.Action_effect_dispose(obj.child_ef[num, 0]);
                    }
                    if (obj.child_ef[num, 1] >= 0)
                    {
                        this.Action_effect_dispose(obj.child_ef[num, 1]);
                    }
                    // One chip-2 effect is spawned moving at 12 * direct, with a 40-frame hitbox
                    // attached. Its hit.el_vx is 10 * direct and hit.el_vy is 5.
                    eff_id = this.Action_objef_appear(2, 6, 0, obj.x[num] + (48 * obj.direct[num]), obj.y[num], 12 * obj.direct[num], 0, obj.direct[num], 40);
                    int hit_id = this.Action_hit_appear(obj.element[num], eff_id, 3, 0, 0, 32, 32, 40);
                    hit.el_vx[hit_id] = 10 * obj.direct[num];
                    hit.el_vy[hit_id] = 5;
                    this.Action_se_player("launch2.wav");
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                else
                {
                    // A release at frame 15 or later enters recoil state 49, with both charge
                    // effects removed and the charge sound stopped.
                    obj.stat[num] = 49;
                    obj.move_count[num] = 0;
                    if (obj.child_ef[num, 0] >= 0)
                    {
                        this.Action_effect_dispose(obj.child_ef[num, 0]);
                    }
                    if (obj.child_ef[num, 1] >= 0)
                    {
                        this.Action_effect_dispose(obj.child_ef[num, 1]);
                    }
                    this.Action_se_stop("charge_bullet.wav");
                    this.Action_se_player("beat.wav");
                    // The recoil pushes opposite to the facing direction: 16 on the ground, 8 in
                    // the air.
                    if (obj.land[num] == true)
                    {
                        obj.vx[num] = obj.direct[num] * -16;
                    }
                    if (obj.land[num] == false)
                    {
                        obj.vx[num] = obj.direct[num] * -8;
                    }
                    // 128 / 16 gives 8 chips, fanned out by plus_vy. For i from 0 to 7, plus_vy is
                    // 2, 1, 0, -1, -3, -5, -8 and -12.
                    for (int i = 0; i < 128 / 16; i++)
                    {
                        // 128 / 32 is 4, so plus_vx is 0, 2, 4 or 6. The horizontal velocity
                        // direct * (15 - plus_vx) is then 15, 13, 11 or 9 in the facing direction.
                        double plus_vx = rand.Next(128 / 32) * 2;
                        double plus_vy = 2;
                        if (i == 1) { plus_vy = 1; };
                        if (i == 2) { plus_vy = 0; };
                        if (i == 3) { plus_vy = -1; };
                        if (i == 4) { plus_vy = -3; };
                        if (i == 5) { plus_vy = -5; };
                        if (i == 6) { plus_vy = -8; };
                        if (i == 7) { plus_vy = -12; };
                        int chip_id = rand.Next(4) + 1;
                        // Each chip falls under gravity and carries its own 60-frame hitbox, so
                        // the burst hits along eight arcs.
                        eff_id = this.Action_objef_appear(chip_id, 6, 0, obj.x[num] + 48 * obj.direct[num], obj.y[num], obj.direct[num] * (15 - plus_vx), plus_vy, obj.direct[num], 60);
                        ef.blender[eff_id] = 1;
                        ef.blend_pal[eff_id] = 255;
                        ef.animanual[eff_id] = true;
                        ef.gravity[eff_id] = true;
                        int hit_id = this.Action_hit_appear(obj.element[num], eff_id, 3, 0, 0, 32, 32, 60);
                        hit.el_vx[hit_id] = 10 * obj.direct[num];
                        hit.el_vy[hit_id] = 5;
                    }
                    this.Action_se_player("parn.wav");
                    // Returning here skips the grounded vx reset below, so the recoil speed set
                    // above is kept.
                    return (-1);
                }
                // Held frames and the weak-shot frame both reach this point. A grounded object is
                // kept still while charging.
                if (obj.land[num] == true)
                {
                    obj.vx[num] = 0;
                }
                return (-1);
            }
            else if (obj.stat[num] == 49)
            {
                // While grounded, vx is moved toward 0 by Friction and snapped to 0 once within
                // Friction, so it cannot pass zero. For example, a Friction of 2 brings -16 to 0
                // in 7 frames.
                if (obj.land[num] == true)
                {
                    if (obj.vx[num] > Friction)
                    {
                        obj.vx[num] -= Friction;
                    }
                    if (obj.vx[num] < -Friction)
                    {
                        obj.vx[num] += Friction;
                    }
                    if (Math.Abs(obj.vx[num]) <= Friction)
                    {
                        obj.vx[num] = 0;
                    }
                }
                // The recoil lasts 20 frames, then the object returns to state 0. Other frames
                // fall through to return 0.
                if (obj.move_count[num] == 20)
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                    return (-1);
                }
            }
            else if (obj.stat[num] == 50)
            {
                // At frame 5, the dash starts. Gravity is turned off, and a 64×64 hitbox with
                // power 4 is centred on the object for 15 frames. The afterimage and the x-axis
                // camera shake begin together.
                if (obj.move_count[num] == 5)
                {
                    obj.gravity[num] = false;
                    obj.invinsible[num] = true;
                    obj.vy[num] = 0;
                    int hit_id = this.Action_hit_appear(obj.element[num], num, obj.element[num], 0, 0, 64, 64, 15);
                    hit.el_vx[hit_id] = -10 * obj.direct[num];
                    hit.el_vy[hit_id] = 5;
                    hit.power[hit_id] = 4;
                    hit.type[hit_id] = 2;
                    hit.materialize[hit_id] = true;
                    obj.zanzo[num] = true;
                    obj.zanzo_cnt[num] = 0;
                    obj.zanzo_limit[num] = 10;
                    this.cam_type = "shake_x";
                    this.cameffe_cnt = 0;
                    this.cameff_time = 3;
                    this.cam_shake_max = 4;
                    this.Action_se_player("slash_2.wav");
                }
                // On frames 5 to 14 (ten frames), an effect with its own 9-frame hitbox is spawned
                // each frame, and vx is held at 32 * direct.
                if (5 <= obj.move_count[num] && obj.move_count[num] <= 14)
                {
                    eff_id = this.Action_effect_appear(num, "toge_issen_b.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                    // Only the last effect, at frame 14, gets animanual set.
                    if (obj.move_count[num] == 14)
                    {
                        ef.animanual[eff_id] = true;
                    }
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;
                    int hit_id = this.Action_hit_appear(obj.element[num], eff_id, 3, 0, 0, 32, 32, 9);
                    hit.el_vx[hit_id] = -10 * obj.direct[num];
                    hit.el_vy[hit_id] = 5;
                    hit.type[hit_id] = 2;
                    hit.materialize[hit_id] = true;
                    obj.vx[num] = 32 * obj.direct[num];
                }
                // This is the recovery window after the dash. It stops grounded motion on each
                // frame, and changes the drift and flags at frames 15, 19 and 26.
                if (15 <= obj.move_count[num] && obj.move_count[num] <= 255)
                {
                    if (obj.land[num] == true)
                    {
                        obj.vx[num] = 0;
                    }

                    // Frame 15 gives a slight forward and downward drift and sets flict.
                    if (obj.move_count[num] == 15)
                    {
                        obj.vx[num] = obj.direct[num] * 2;
                        obj.vy[num] = 0.5;
                        obj.flict[num] = true;
                    }

                    // Invincibility ends at frame 19, and gravity only returns at frame 26.
                    if (obj.move_count[num] == 19)
                    {
                        obj.invinsible[num] = false;
                        obj.vy[num] = 1;
                    }

                    if (obj.move_count[num] == 26)
                    {
                        obj.gravity[num] = true;
                    }
                }

                // stat is not changed earlier in this branch, so this cleanup runs only if one of
                // the calls above altered obj.stat[num]. It restores gravity and clears
                // invincibility, which would otherwise stay in their dash values.
                if (obj.stat[num] != 50)
                {
                    obj.stat[num] = 1;
                    if (obj.mode[num] == 2) //モードの切り替え
                        obj.stat[num] = 2;
                    obj.move_count[num] = 0;
                    obj.ability_run[num] = false;
                    obj.invinsible[num] = false;
                    obj.gravity[num] = true;
                }
                else if (obj.move_count[num] == 28)
                {
                    obj.stat[num] = 1;
                    if (obj.mode[num] == 2) //モードの切り替え
                        obj.stat[num] = 2;
                    obj.move_count[num] = 0;
                    obj.ability_run[num] = false;
                }
                else
                {
                    // Every other frame of state 50 returns -1. Only the exit frames reach return
                    // 0.
                    return (-1);
                }
            }
            else if (obj.stat[num] == 51)
            {
                if (obj.move_count[num] == 1)
                {
                    // The hop is stronger in the air (-10) than on the ground (-5).
                    obj.vy[num] = -5;
                    if (obj.land[num] == false)
                    {
                        obj.vy[num] = -10;
                    }
                }
                // On frames 1 to 10, a grounded object creeps forward by 1 per frame. From frame
                // 11 it is held still.
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 10)
                {
                    if (obj.land[num] == true)
                    {
                        obj.vx[num] = 1 * obj.direct[num];
                    }
                }
                if (obj.move_count[num] >= 11)
                {
                    if (obj.land[num] == true)
                    {
                        obj.vx[num] = 0;
                    }
                }
                // On frames 1 to 14, one projectile is thrown per frame at 24 * direct. Its start
                // point cycles through three offsets by move_count % 3.
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 14)
                {
                    int eff_x = 0;
                    int eff_y = 0;
                    // The remainder 0 offset also plays the sound. Within frames 1 to 14 that
                    // happens at frames 3, 6, 9 and 12, so four times.
                    if (obj.move_count[num] % 3 == 0)
                    {
                        eff_x = (int)obj.x[num] + 32 * obj.direct[num];
                        eff_y = (int)obj.y[num] - 20;
                        this.Action_se_player("draw.wav");
                    }
                    if (obj.move_count[num] % 3 == 1)
                    {
                        eff_x = (int)obj.x[num] + 40 * obj.direct[num];
                        eff_y = (int)obj.y[num] + 12;
                    }
                    if (obj.move_count[num] % 3 == 2)
                    {
                        eff_x = (int)obj.x[num] + 48 * obj.direct[num];
                        eff_y = (int)obj.y[num] - 4;
                    }
                    eff_id = this.Action_effect_appear(num, "Spanner.png", 0, eff_x, eff_y, 24 * obj.direct[num], 0, obj.direct[num]);
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 255;
                    ef.animanual[eff_id] = true;
                    // anima_id alternates 0 and 1 with the frame's parity, while the start offset
                    // cycles in threes.
                    ef.anima_id[eff_id] = obj.move_count[num] % 2;
                    ef.end_flame[eff_id] = 3;
                    // Each projectile carries its own 30-frame hitbox, with power 2, type 2 and
                    // materialize set.
                    int hit_id = this.Action_hit_appear(obj.element[num], eff_id, 3, 0, 0, 32, 32, 30);
                    hit.el_vx[hit_id] = 10 * obj.direct[num];
                    hit.el_vy[hit_id] = 5;
                    hit.power[hit_id] = 2;
                    hit.type[hit_id] = 2;
                    hit.materialize[hit_id] = true;
                }

                // As in state 50, this cleanup runs only if a call above changed obj.stat[num]
                // during this frame.
                if (obj.stat[num] != 51)
                {
                    obj.stat[num] = 1;
                    if (obj.mode[num] == 2) //モードの切り替え
                        obj.stat[num] = 2;
                    obj.move_count[num] = 0;
                    obj.ability_run[num] = false;
                }
                else if (obj.move_count[num] == 22)
                {
                    obj.stat[num] = 1;
                    if (obj.mode[num] == 2) //モードの切り替え
                        obj.stat[num] = 2;
                    obj.move_count[num] = 0;
                    obj.ability_run[num] = false;
                }
                else
                {
                    return (-1);
                }
            }
            return (0);
        }

        int Action_mw_miliact(int num)
        {

            int eff_id = 0;

            // Scans the collision map upward from the object for a tile that pulls it up. The two
            // pulling tile codes need matching counts in mat.material_num.
            if (obj.stat[num] == 46)
            {
                // The object's column and starting row come from its position plus 16 on a 32-unit
                // grid. For example, x 100 gives (100 + 16) / 32 = 3.625, which truncates to
                // column 3. The loop stops before row 0, so row 0 is never checked.
                int i = (int)((obj.x[num] + 16.0) / 32);
                int j;
                for (j = (int)((obj.y[num] + 16.0) / 32); j > 0; j--)
                {
                    // The first matching tile ends the scan. Tile code 16 pulls only while
                    // material_num[6] is 1 or more, and code 15 only while material_num[5] is 1 or
                    // more.
                    int effect_id = map_collision[i, j];
                    if (effect_id == 16 && this.mat.material_num[6] >= 1)
                    {
                        obj.gravity[num] = false;
                        // The pull lowers vy by 1 per frame, down to -6. From rest it reaches -6
                        // on the sixth frame.
                        obj.vy[num]--;
                        if (obj.vy[num] < -6)
                        {
                            obj.vy[num] = -6;
                        }
                        // -1 marks that no hand is shown, so the hand is created only once per
                        // hold. The release branch puts the marker back.
                        if (obj.child_ef[num, 0] == (-1))
                        {
                            obj.child_ef[num, 0] = this.Action_effect_appear(num, "magnethand.png", 1, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                            ef.follow[obj.child_ef[num, 0]] = true;
                            ef.follow_x[obj.child_ef[num, 0]] = 16.0;
                            ef.follow_y[obj.child_ef[num, 0]] = -32;
                            ef.blender[obj.child_ef[num, 0]] = 1;
                            ef.blend_pal[obj.child_ef[num, 0]] = 192;
                            ef.animanual[obj.child_ef[num, 0]] = true;
                        }
                        this.Action_se_player("magnet_noise.wav");
                        break;
                    }
                    else if (effect_id == 15 && this.mat.material_num[5] >= 1)
                    {
                        obj.gravity[num] = false;
                        obj.vy[num]--;
                        if (obj.vy[num] < -6)
                        {
                            obj.vy[num] = -6;
                        }
                        if (obj.child_ef[num, 0] == (-1))
                        {
                            obj.child_ef[num, 0] = this.Action_effect_appear(num, "magnethand.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                            ef.follow[obj.child_ef[num, 0]] = true;
                            ef.follow_x[obj.child_ef[num, 0]] = 16.0;
                            ef.follow_y[obj.child_ef[num, 0]] = -32;
                            ef.blender[obj.child_ef[num, 0]] = 1;
                            ef.blend_pal[obj.child_ef[num, 0]] = 192;
                            ef.animanual[obj.child_ef[num, 0]] = true;
                        }
                        this.Action_se_player("magnet_noise.wav");
                        break;
                    }
                    else if (Action_collide_converter(effect_id) != 0)
                    {
                        obj.gravity[num] = true;
                        break;
                    }
                    else if (j == 1)
                    {
                        obj.gravity[num] = true;
                    }
                }
                // Releasing Z ends the state: state 6 in the air, or 0 on the ground, with
                // velocities zeroed.
                if (hitkey[DX.KEY_INPUT_Z] == 0)
                {
                    {
                        obj.stat[num] = 6;
                        if (obj.land[num] == true)
                        {
                            obj.stat[num] = 0;
                        }
                        obj.gravity[num] = true;
                        obj.move_count[num] = 0;
                        obj.vx[num] = 0;
                        obj.vy[num] = 0;
                        // One unit moves between material_num[5] and material_num[6]. Starting
                        // from 1 and 0, one release gives 0 and 1, and the next gives 1 and 0
                        // again, so the tile code that pulls alternates with each use.
                        if (this.mat.material_num[5] >= 1)
                        {
                            this.mat.material_num[5]--;
                            this.mat.material_num[6]++;
                        }
                        else
                        {
                            this.mat.material_num[5]++;
                            this.mat.material_num[6]--;
                        }
                        // The hand is disposed, and the -1 marker is restored so the next use
                        // spawns a new hand.
                        if (obj.child_ef[num, 0] != (-1))
                        {
                            this.Action_effect_dispose(obj.child_ef[num, 0]);
                            obj.child_ef[num, 0] = -1;
                        }
                    }
                }
                // Unlike the other states, this state returns 0 on every frame.
                return (0);
            }

            if (obj.stat[num] == 47)
            {
                // Frame 1 dashes forward by adding 10 * direct to vx. It makes the object
                // invincible for 27 counts and spawns a 9-frame hitbox on the object itself.
                if (obj.move_count[num] == 1)
                {
                    this.Action_se_player("slash_1.wav");
                    obj.vx[num] += obj.direct[num] * 10;
                    obj.vy[num] = 0;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 27;
                    int hit_id = this.Action_hit_appear(obj.element[num], num, obj.element[num], 12, 0, 64, 64, 9);
                    hit.el_vx[hit_id] = 6 * obj.direct[num];
                    hit.el_vy[hit_id] = -5;
                }
                // Frame 5 turns the dash into an upward launch (vy -16). A tall 48×128 hitbox with
                // power 3 pushes targets up and forward.
                if (obj.move_count[num] == 5)
                {
                    obj.vx[num] = obj.direct[num];
                    obj.vy[num] = -16;
                    int hit_id = this.Action_hit_appear(obj.element[num], num, obj.element[num], 24, 16, 48, 128, 17);
                    hit.el_vx[hit_id] = 10 * obj.direct[num];
                    hit.el_vy[hit_id] = -10;
                    hit.power[hit_id] = 3;
                }
                // Frame 15 stops the rise and shows a slash effect that follows the object, 16
                // units lower.
                if (obj.move_count[num] == 15)
                {
                    obj.vy[num] = 0;
                    eff_id = this.Action_effect_appear(num, "slash_2.png", 0, obj.x[num] + 16.0 * obj.direct[num], obj.y[num], 0, 0, obj.direct[num]);
                    ef.follow[eff_id] = true;
                    ef.follow_y[eff_id] = 16.0;
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;
                }
                // Frame 22 ends the move. Invincibility is cleared only when dmg_count is 0.
                if (obj.move_count[num] == 22)
                {
                    obj.stat[num] = 0;
                    obj.gravity[num] = true;
                    if (obj.dmg_count[num] == 0) { obj.invinsible[num] = false; }
                    obj.inv_count[num] = 0;
                    obj.inv_limit[num] = 0;
                    obj.move_count[num] = 0;
                }
                return (-1);
            }

            else if (obj.stat[num] == 49)
            {
                // Frame 1 in the air starts a dive at twice Max_speed. A grounded object skips
                // this setup.
                if (obj.land[num] == false && obj.move_count[num] == 1)
                {
                    this.Action_se_player("swing.wav");
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 10;
                    obj.vy[num] = Max_speed * 2;
                }
                // While airborne at frame 2, move_count is rewound to 1, and inv_count and vy are
                // refreshed. In this code, the dive therefore does not move past frame 2 until
                // landing.
                if (obj.land[num] == false && obj.move_count[num] == 2)
                {
                    obj.move_count[num] = 1;
                    obj.inv_count[num] = 1;
                    obj.vy[num] = Max_speed * 2;
                }
                // Landing at frame 2 stops the object and launches the slash effect forward at 24
                // * direct. Its id is stored in child_ef[num, 0] for the trailing waves below. It
                // also restarts invincibility with a limit of 20.
                if (obj.landing[num] == true && obj.move_count[num] == 2)
                {
                    obj.land[num] = true;
                    obj.vy[num] = 0;
                    obj.vx[num] = 0;
                    eff_id = this.Action_effect_appear(num, "slash_3.png", 0, obj.x[num] + 16.0 * obj.direct[num], obj.y[num] + 16.0, obj.direct[num] * 24, 0, obj.direct[num]);
                    obj.child_ef[num, 0] = eff_id;
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;
                    int hit_id = this.Action_hit_appear(obj.element[num], eff_id, 3, 0, 0, 64, 32, 12);
                    hit.el_vx[hit_id] = 10 * obj.direct[num];
                    hit.el_vy[hit_id] = -5;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    this.Action_se_player("beat.wav");
                }
                // From frame 2 onward, while the stored effect still exists, a wave effect with
                // its own hitbox is spawned each frame. It appears 16 units behind and 16 above
                // that effect's current position, leaving a trail.
                if (obj.child_ef[num, 0] != (-1) && obj.move_count[num] >= 2 && ef.exist[obj.child_ef[num, 0]])
                {
                    int before_eff_id = obj.child_ef[num, 0];
                    eff_id = this.Action_effect_appear(num, "wave.png", 0, ef.x[before_eff_id] - 16.0 * ef.direct[before_eff_id], ef.y[before_eff_id] - 16.0, 0, 0, ef.direct[before_eff_id]);
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;
                    int hit_id = this.Action_hit_appear(obj.element[num], eff_id, 3, 0, 0, 64, 32, 12);
                    hit.el_vx[hit_id] = 15 * obj.direct[num];
                    hit.el_vy[hit_id] = -5;
                }
                // Frame 5 hops the object up with vy -8.
                if (obj.move_count[num] == 5)
                {
                    obj.vx[num] = obj.direct[num];
                    obj.vy[num] = -8;
                }
                // On frames 6 to 17 (twelve frames), vy rises by 1.5 each frame, 18 in all, so it
                // goes from -8 to +10. Meanwhile vx backs away at 4 per frame.
                if (6 <= obj.move_count[num] && obj.move_count[num] <= 17)
                {
                    obj.vy[num] += 1.5;
                    obj.vx[num] = -4 * obj.direct[num];
                }
                // Frame 18 returns the object to state 0 with gravity and flict set. move_count is
                // set to 128 (100 + 28) rather than 0.
                if (obj.move_count[num] == 18)
                {
                    obj.stat[num] = 0;
                    obj.gravity[num] = true;
                    obj.flict[num] = true;
                    obj.move_count[num] = 100 + 28;
                }
                return (-1);
            }

            else if (obj.stat[num] == 50)
            {
                // Frame 1 turns gravity off and makes the object invincible for 35 counts. These
                // last through the whole move.
                if (obj.move_count[num] == 1)
                {
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 35;
                    obj.gravity[num] = false;
                }
                // On frames 1 to 9, the object rushes at Max_speed. At frame 10, the check below
                // overrides this and stops it.
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 10)
                {
                    obj.vx[num] = Max_speed * obj.direct[num];
                }

                if (obj.move_count[num] == 10)
                {
                    obj.vx[num] = 0;
                }
                // Frame 7 spawns a slash effect that follows the object. Its id goes to
                // child_ef[num, 1] so that frame 10 can attach a hitbox to it.
                if (obj.move_count[num] == 7)
                {
                    eff_id = this.Action_effect_appear(num, "slash_4.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                    obj.child_ef[num, 1] = eff_id;
                    ef.follow[eff_id] = true;
                    ef.follow_x[eff_id] = 0;
                    ef.follow_y[eff_id] = 0;
                    ef.blender[eff_id] = 1;
                    ef.blend_pal[eff_id] = 192;

                }
                // A radius of 16 gives a 128×96 hitbox (16 × 8 by 16 × 6) with 16 as its last
                // argument and power 4, attached to the frame-7 effect.
                if (obj.move_count[num] == 10)
                {
                    int radius = 8 * 2;
                    int hit_id = this.Action_hit_appear(obj.element[num], obj.child_ef[num, 1], 3, 0, 0, radius * 8, radius * 6, radius);
                    hit.el_vx[hit_id] = 10 * obj.direct[num];
                    hit.el_vy[hit_id] = -5;
                    hit.power[hit_id] = 4;
                    this.Action_se_player("slash_2.wav");
                }
                // Frame 23 (21 + 2) hops the object up with vy -12.
                if (obj.move_count[num] == 21 + 2)
                {
                    obj.vx[num] = obj.direct[num];
                    obj.vy[num] = -12;
                }
                // On frames 24 to 35, vy gains 2 per frame, 24 in all, so it goes from -12 to +12.
                // Meanwhile vx backs away at 4 per frame.
                if (24 <= obj.move_count[num] && obj.move_count[num] <= 35)
                {
                    obj.vy[num] += 2;
                    obj.vx[num] = -4 * obj.direct[num];
                }
                // Frame 36 ends the move like state 49. It restores gravity, sets flict and sets
                // move_count to 128.
                if (obj.move_count[num] == 36)
                {
                    obj.stat[num] = 0;
                    obj.gravity[num] = true;
                    obj.flict[num] = true;
                    obj.move_count[num] = 100 + 28;
                }
                return (-1);
            }
            // 0 is returned when stat matches none of this method's states.
            return (0);
        }
    }
}
