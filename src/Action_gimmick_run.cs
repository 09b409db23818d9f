/*
 * Runs one frame of whichever gimmick has been triggered, picking the behaviour by the gimmick's
 * id and driving it with that gimmick's own frame counter gimcnt. Every branch reads and writes
 * the shared parallel arrays in obj, ef and hit, indexed by the gimmick slot num_gim and the
 * affected object num_obj, and several also touch game-wide flags such as next_stage, result_draw
 * or check_point. A branch ends its effect by clearing function, setting func_num to -1 and
 * usually zeroing gimcnt. The single increment after the switch only advances gimcnt while
 * function is still set, so a branch that switches itself off stays frozen at whatever count it
 * left. Several branches replace num_obj with the result of Action_gimmick_hit or with the carrier
 * index, so the argument only holds in the cases that read it before reassigning it.
 */
using System;
namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// ギミックアニメーションと機能
        /// </summary>
        /// <param name="num_gim">ギミック種族</param>
        /// <param name="num_obj">機能対象キャラ</param>
        void Action_gimmick_run(int num_gim, int num_obj)
        {
            // Scratch locals shared by all cases: i, j and e hold effect, hit and object slot
            // indices returned by the Action_*_appear helpers, and p holds a spawned gimmick slot;
            // none of them carries a value from one case or frame to the next.
            int j, e, i, p, amount;
            double angle, speed, dist, speed_x, speed_y, ball_vx, ball_vy;

            // Each case treats gimcnt as the number of frames since the gimmick fired, so
            // frame-exact checks such as == 8 only match because the counter rises by exactly one
            // per call at the bottom of this method.
            switch (obj.id[num_gim])        //ギミックの機能、例外を除いて停止させるならNextアニメーションへ
            {
                #region 飛び石
                // Stepping stone: frames 0 to 1 pin the rider on top, 2 to 7 sink it in two steps,
                // frame 8 fires it upward, and frame 14 ends the effect.
                case 10:    //出現した飛び石の挙動
                    // The room check is repeated on every frame up to 10, so a stone that rises
                    // into a ceiling part way through the sink animation is still cancelled before
                    // the launch on frame 8.
                    if (obj.gimcnt[num_gim] <= 10)      //足場破壊のタイミングで飛び石が存在しない低さなら破壊
                    {
                        bool overhead = false;      //当たり判定関数によって頭上に障害物を探す。
                        // Probes three offsets above the stone (-1, -2, -3 passed to
                        // Action_ceiling_checker) and stops at the first blocked one; any hit sets
                        // overhead.
                        for(int i4 = -1; i4 > -4; i4--)
                        {
                            if(Action_ceiling_checker(num_gim, i4))
                            {
                                overhead = true;
                                break;
                            }
                        }
                        // 56 is the same offset used to stand the rider on the stone, so this
                        // cancels when the rider would end up above y = 0. For example a stone at
                        // y = 40 gives 40 - 56 = -16, and the effect is cancelled.
                        if(obj.y[num_gim] - 56 < 0 || overhead)   //ギミックがy=0以下にいくか、頭上に障害物あり。
                        {
                            // Cancelling returns at once, which skips the increment at the bottom
                            // and leaves gimcnt at 0 for the next trigger.
                            obj.handle[num_gim] = 0;
                            obj.gimcnt[num_gim] = 0;
                            obj.function[num_gim] = false;
                            obj.func_num[num_gim] = -1;
                            return;
                        }
                    }
                    if (obj.gimcnt[num_gim] <= 1)       //プレイヤーの操作を止め、飛び石の上に乗せる
                    {
                        // Locks the rider's controls for a 9-frame window (control_count 1,
                        // control_limit 9) so input cannot move them off the stone during the
                        // sink.
                        obj.control_stop[num_obj] = true;
                        obj.control_count[num_obj] = 1; obj.control_limit[num_obj] = 9;
                        obj.gravity[num_obj] = true;
                        // Status 12 is turned into a landing, and any status of 46 or above drops
                        // back to 6 with move_count reset. The rider therefore starts the launch
                        // from a known standing state rather than mid-animation.
                        if (obj.stat[num_obj] == 12)
                            obj.landing[num_obj] = true;
                        if (obj.stat[num_obj] >= 46)
                        {   //プレイヤーがうっかりダメージだからスタンバイ状態へ
                            obj.stat[num_obj] = 6;
                            obj.move_count[num_obj] = 0;
                        }
                        // The rider's height follows the stone through the phases: 56 above it at
                        // rest, 50 while sinking, and 32 at the bottom. The x snap at the bottom
                        // centres the rider before the launch.
                        obj.y[num_obj] = obj.y[num_gim] - 56;
                        obj.handle[num_gim] = 0;
                    }
                    if (obj.gimcnt[num_gim] >= 2 && obj.gimcnt[num_gim] <= 4)       //アニメーション前半
                    {
                        obj.y[num_obj] = obj.y[num_gim] - 50;
                        obj.handle[num_gim] = 1;
                    }
                    if (obj.gimcnt[num_gim] >= 5 && obj.gimcnt[num_gim] <= 7)       //アニメーション沈んでいる状態。
                    {
                        obj.x[num_obj] = obj.x[num_gim];
                        obj.y[num_obj] = obj.y[num_gim] - 32;
                        obj.handle[num_gim] = 2;
                    }
                    if (obj.gimcnt[num_gim] == 8)
                    {   //プレイヤー飛び石間の距離の100からその距離をMax_speedで割ったものを引いた数値でSEパンを計算します。
                        // Pan value for the sound is 100 minus a sixteenth of the straight-line
                        // distance to the current player. For a stone 300 px right and 400 px
                        // below, the distance is 500, 500 / 16.0 = 31.25 truncates to 31, and the
                        // pan is 69. The same formula is repeated by every other case that plays a
                        // positional sound.
                        double x1 = obj.x[num_gim] - obj.x[current_player];
                        double y1 = obj.y[num_gim] - obj.y[current_player];
                        int distance1 = (int)Math.Sqrt(x1 * x1 + y1 * y1);
                        int panpot1 = 100 - (int)(distance1 / 16.0);
                        Action_se_player("spring.wav", panpot1);
                        // On frame 8 the rider is raised to 64 above the stone and given vy = -20,
                        // where negative y is upward.
                        obj.y[num_obj] = obj.y[num_gim] - 64;       //アニメーション中にプレイヤーを誤差として少し上に配置
                        obj.handle[num_gim] = 0;
                        obj.vy[num_obj] = -20;
                    }
                    // vy = -20 is reapplied on frames 8 to 12 so that gravity or floor checks
                    // cannot pull the rider back onto the stone's ground area during the launch.
                    if (obj.gimcnt[num_gim] >= 8 && obj.gimcnt[num_gim] <= 12)      //プレイヤーの垂直速度を上に向けているフレームを使用し、画像下の地面判定部分に
                        obj.vy[num_obj] = -20;                                      //プレイヤーが埋まるのを防ぎます。

                    // Frames 10, 12 and 14 step the stone sprite back through handles 0, 1, 0.
                    // Frame 14 also ends the effect and returns without incrementing.
                    if (obj.gimcnt[num_gim] == 10)
                        obj.handle[num_gim] = 0;

                    if (obj.gimcnt[num_gim] == 12)
                        obj.handle[num_gim] = 1;

                    if (obj.gimcnt[num_gim] == 14)
                    {
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }
                    break;
                #endregion

                #region 防御壁

                // Defensive wall: cancelled if its 32 px half-width would cross either stage edge.
                // The right edge is (stage_width + 1) * 32, so for a stage_width of 19 the wall is
                // cancelled once x + 32 exceeds 640.
                case 11:        //出現した防御壁の挙動
                    if (obj.x[num_gim] - 32 < 0 || obj.x[num_gim] + 32 > (stage_width + 1) * 32)
                    {
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }
                    // The counter is at most 1 only on the trigger frame, so the swing sound plays
                    // once per activation.
                    if (obj.gimcnt[num_gim] <= 1)       //アニメーション初期化とSE
                    {
                        obj.handle[num_gim] = 0;
                        double x1 = obj.x[num_gim] - obj.x[current_player];
                        double y1 = obj.y[num_gim] - obj.y[current_player];
                        int distance1 = (int)Math.Sqrt(x1 * x1 + y1 * y1);
                        int panpot1 = 100 - (int)(distance1 / 16.0);
                        Action_se_player("swing.wav", panpot1);
                    }
                    // While the wall animates through frames 2 to 6, the target is pushed at 20 px
                    // per frame in the wall's facing. Frame 7 eases the push to 18.
                    if (obj.gimcnt[num_gim] >= 2 && obj.gimcnt[num_gim] <= 6)
                    {
                        obj.vx[num_obj] = 20 * obj.direct[num_gim];     //効果として持続する

                    }
                    // 0     1     2     3
                    //┌┐┌-┐┌-┬┐
                    //└┘└-┘└-┴┘
                    if (obj.gimcnt[num_gim] == 2)                   //アニメーション、操作停止と完了
                        obj.handle[num_gim] = 1;
                    if (obj.gimcnt[num_gim] == 3)
                        obj.handle[num_gim] = 2;
                    if (obj.gimcnt[num_gim] == 4)
                        obj.handle[num_gim] = 3;
                    if (obj.gimcnt[num_gim] == 5)
                        obj.handle[num_gim] = 0;
                    if (obj.gimcnt[num_gim] == 6)
                        obj.handle[num_gim] = 1;
                    if (obj.gimcnt[num_gim] == 7)
                    {
                        obj.vx[num_obj] = 18 * obj.direct[num_gim];
                        obj.handle[num_gim] = 2;
                    }
                    // Frame 8 hands the target a full Max_speed shove and sets its flict flag,
                    // then ends the effect. Returning here skips the bottom increment.
                    if (obj.gimcnt[num_gim] == 8)
                    {
                        obj.vx[num_obj] = Max_speed * obj.direct[num_gim];  //最大速度で押し出す。

                        obj.handle[num_gim] = 3;
                        obj.gimcnt[num_gim] = 0;
                        obj.flict[num_obj] = true;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }
                    break;
                #endregion

                #region 石化、装着スワップ
                // Restore pickups (ids 16 and 61) act on the frame they fire and then remove
                // themselves, so they never use gimcnt. num_obj gains one life, a fading copy of
                // the gimmick rises at vy = -3 for 30 frames, and a gain effect appears at the
                // same spot.
                case 16:        //石化解除、装着スワップギミックの一時化。
                case 61:
                    Action_life_gain((short)num_obj, 1);
                    double x2 = obj.x[num_gim] - obj.x[current_player];
                    double y2 = obj.y[num_gim] - obj.y[current_player];
                    int distance2 = (int)Math.Sqrt(x2 * x2 + y2 * y2);
                    int panpot2 = 100 - (int)(distance2 / 16.0);
                    e = Action_objef_appear(obj.id[num_gim], obj.element[num_gim], obj.handle[num_gim], obj.x[num_gim], obj.y[num_gim],
                        0, -3, obj.direct[num_gim], 30);
                    ef.pal_decrece[e] = true;           //消えかけの状態
                    e = Action_effect_appear(-1, "mat_gain.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, obj.direct[num_gim]);

                    if (obj.id[num_gim] == 16)          //IDでSEを分ける
                        Action_se_player("lifegain.wav", panpot2);
                    if (obj.id[num_gim] == 61) 
                        Action_se_player("power_up.wav");
                    // Disposing the gimmick here comes after all reads of its x, y and direct
                    // fields, because those values feed the effects and pan above.
                    Action_object_dispose(num_gim);     //存在破棄
                    break;
                #endregion

                #region ステージクリア

                // Clear spaces 5 to 8 only act while index 200 of trigger is 1, which is the same
                // input the swim code treats as upward, and only when touched by the player and no
                // transition is already pending.
                case 5:         //ステージクリア
                case 6:
                case 7:         //第二クリアスペース
                case 8:         //第二クリアスペース
                    if (trigger[200] == 1 && obj.element[num_obj] == (short)Elements.PLAYER && !next_stage)
                    {
                        stage_room += 1;
                        // point_num is the offset of the id from 5, so ids 5, 6, 7 and 8 pick
                        // entry points 0 to 3. For example id 7 gives point_num 2 for the next
                        // room.
                        point_num = obj.id[num_gim] - 5;
                        next_stage = true;
                    }
                    // The space switches off whether or not the clear conditions held, so it is
                    // re-evaluated on the next touch rather than waiting.
                    obj.function[num_gim] = false;
                    obj.func_num[num_gim] = -1;
                    break;
                #endregion
                #region スイッチA
                // Switches 12, 13 and 15 share one timeline. Frame 1 performs the action and plays
                // the click, frames 2, 4 and 6 step the sprite through handles 1 to 3, and frame
                // 60 resets to handle 0 and ends.
                case 12:    //スイッチAの阻害
                    if (obj.gimcnt[num_gim] == 1)
                    {
                        Action_switch_replace(11);   //スイッチAとBの動作阻害のため置き換え。
                        Action_se_player("switch2.wav");
                        // swb_palse is raised on frame 1 and lowered on frame 2, so it is true for
                        // exactly one pass between those frames as a one-frame pulse.
                        swb_palse = true;
                    }
                    if (obj.gimcnt[num_gim] == 2)
                    {
                        obj.handle[num_gim] = 1;
                        swb_palse = false;
                    }
                    if (obj.gimcnt[num_gim] == 4)
                        obj.handle[num_gim] = 2;
                    if (obj.gimcnt[num_gim] == 6)
                        obj.handle[num_gim] = 3;
                    if (obj.gimcnt[num_gim] == 60)
                    {
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                    }
                    break;
                #endregion
                #region スイッチB
                case 13:    //スイッチBの阻害
                    if (obj.gimcnt[num_gim] == 1)
                    {
                        Action_switch_replace(13);   //スイッチAとBの動作阻害のため置き換え。
                        Action_se_player("switch2.wav");
                        // Same one-frame pulse as the other switch, carried on swr_palse.
                        swr_palse = true;
                    }
                    if (obj.gimcnt[num_gim] == 2)
                    {
                        obj.handle[num_gim] = 1;
                        swr_palse = false;
                    }
                    if (obj.gimcnt[num_gim] == 4)
                        obj.handle[num_gim] = 2;
                    if (obj.gimcnt[num_gim] == 6)
                        obj.handle[num_gim] = 3;
                    if (obj.gimcnt[num_gim] == 60)
                    {
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                    }
                    break;
                #endregion
                #region Gスイッチ
                // G switch: gswitch_push counts the G switches currently held down. Only the first
                // press of a group (push count 0) flips gswitch_on and advances gswitch_cnt.
                case 14:    //Gスイッチ
                    if (obj.gimcnt[num_gim] == 1)
                    {
                        Action_se_player("switch2.wav");
                        if (gswitch_push == 0)
                        {
                            gswitch_on = true;
                            // The 1-to-2 test runs before the 0-to-1 test so that one press
                            // advances the colour state by only one step. With the two tests in
                            // the other order, a count of 0 would become 1 and then 2 in the same
                            // frame.
                            if (gswitch_cnt == 1)       //Gブロックの色を変更するための変数。cntで気質を、onで遷移を管理する。
                                gswitch_cnt = 2;
                            if (gswitch_cnt == 0)
                                gswitch_cnt = 1;
                        }
                        gswitch_push++;
                    }
                    //Gブロックの色に依存するアニメーションのタイミングで設定
                    if (obj.gimcnt[num_gim] == 2)
                    {
                        // The graphic is frozen once pressing starts so other animation code does
                        // not overwrite the handles set below.
                        obj.anima_grafixed[num_gim] = true;     //グラフィック変更を封印
                        obj.handle[num_gim] = 1;
                    }
                    if (obj.gimcnt[num_gim] == 4)
                        obj.handle[num_gim] = 2;
                    if (obj.gimcnt[num_gim] == 6)
                        obj.handle[num_gim] = 3;

                    // num_obj is replaced by whoever currently overlaps the switch, or -1 when
                    // nothing does.
                    num_obj = Action_gimmick_hit(num_gim);      //Gスイッチに触れているかを判定
                    // While something stays on the switch the counter is clamped at 16, so it
                    // never reaches the release threshold. Once nothing overlaps, the counter
                    // climbs from 16 to 32, giving 16 frames of release delay, before the switch
                    // resets and gswitch_push is decremented.
                    if (obj.gimcnt[num_gim] >= 16 && num_obj != -1)
                        obj.gimcnt[num_gim] = 16;
                    if (obj.gimcnt[num_gim] >= 32 && num_obj == -1)
                    {
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        gswitch_push--;
                        obj.function[num_gim] = false;
                        obj.anima_grafixed[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                    }
                    break;
                #endregion
                #region アクティブスイッチ
                case 15:
                    if (obj.gimcnt[num_gim] == 1)
                    {
                        // Converts the switch position to tile coordinates for
                        // Action_block_conducter, adding half a tile to x before dividing. For
                        // example x = 100 and y = 200 give tile (116 / 32, 200 / 32) = (3, 6).
                        int x3 = (int)(obj.x[num_gim] + 16.0) / 32;
                        int y3 = (int)obj.y[num_gim] / 32;
                        Action_block_conducter(x3, y3);     //スイッチIDを参照して、ブロック出現を指示するスクリプトに命令。
                        Action_se_player("switch2.wav");
                    }
                    //Gスイッチと同様
                    if (obj.gimcnt[num_gim] == 2)
                        obj.handle[num_gim] = 1;
                    if (obj.gimcnt[num_gim] == 4)
                        obj.handle[num_gim] = 2;
                    if (obj.gimcnt[num_gim] == 6)
                        obj.handle[num_gim] = 3;
                    if (obj.gimcnt[num_gim] == 60)
                    {
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                    }
                    break;
                #endregion
                #region 鍵
                // Keys (ids 9 and 53) finish the stage once, guarded by result_draw so a second
                // touch during the result screen does nothing. The player is frozen, a zoom
                // starts, and the result counters are reset before the save at the end.
                case 9:     //鍵
                case 53:    //精霊の鍵
                    if (trigger[200] == 1 && obj.element[num_obj] == (short)Elements.PLAYER && !next_stage && !result_draw)
                    {
                        obj.vx[num_obj] = 0;
                        obj.vy[num_obj] = 0;
                        // repslot indexes the replicate_id table. If the copied ability there is
                        // itself a key, the copy is discarded before the result is recorded.
                        if (replicate_id[(int)repslot] == 9 || replicate_id[(int)repslot] == 53)
                            Action_copytrash(num_obj);      //コピーが鍵だった場合破棄。
                        Action_playercentering_zoom();
                        Action_screenzoom("straight", zoom_x, zoom_y, zoom_enx, zoom_eny, 2, 20);
                        result_draw = true;
                        control_stop = true;
                        result_pal = 0;         //クリアメニュー発動のため、プレイヤーを操作不能に
                        result_flame_cnt = 0;
                        if (arcade_play)
                            pl_hp = obj.hp[num_obj];
                        obj.stat[num_obj] = 33;
                        obj.move_count[num_obj] = 0;
                        Clear_timer();
                        // Both branches set room 10 with point 0 and look up the clear event the
                        // same way, so first and repeat clears currently behave identically here.
                        if (!stage_clear[stage_id + stage_ini[(int)area_cursor]])   //ノーマルステージクリア時
                        {                                        //ステージポイント制御。初クリア
                            stage_room = 10; point_num = 0;
                            clear_event = st_data.stage_exist(area, stage_id, stage_room, "clear");
                        }
                        else                                                        //ステージ2回目クリア。
                        {
                            stage_room = 10; point_num = 0;
                            clear_event = st_data.stage_exist(area, stage_id, stage_room, "clear");
                        }
                        // A gimmick heart collected earlier, through either flag, is committed to
                        // the per-stage table only at this point, when the stage is actually
                        // cleared.
                        if (gimheart_get || tempheart_get)                      //ギミックハート取得
                            gimmick_heart[(stage_id + stage_ini[(int)area_cursor])] = true;
                        Action_sound_player("GimFanfare.ogg", true);            //クリアSEを再生
                        // Adds this run's Money to GenMoney but caps the result at Money_limit.
                        // For example, with a limit of 9999, a GenMoney of 9000 plus 1500 reaches
                        // 10500, so GenMoney is set to 9999 instead.
                        if (GenMoney + Money < Money_limit)                     //リザルトのためにお金を占有データに補充
                            GenMoney += Money;
                        else
                            GenMoney = Money_limit;
                        Action_clear_recoder();     //セーブ
                    }
                    obj.function[num_gim] = false;
                    obj.func_num[num_gim] = -1;
                    break;
                #endregion
                #region ギミックハート
                // Gimmick heart: same clear sequence as the key, but it needs no input trigger. It
                // always marks the heart flag for this stage, only reassigns the room and clear
                // event on a first clear, and then removes itself.
                case 29:        //ギミックハート
                    if (obj.element[num_obj] == (short)Elements.PLAYER && !next_stage && !result_draw)
                    {
                        obj.vx[num_obj] = 0;
                        obj.vy[num_obj] = 0;
                        Action_se_player("power_up.wav");
                        Action_playercentering_zoom();
                        Action_screenzoom("straight", zoom_x, zoom_y, zoom_enx, zoom_eny, 2, 20);
                        result_draw = true;
                        control_stop = true;
                        result_pal = 0;
                        result_flame_cnt = 0;           //クリアメニュー発動のため、プレイヤーを操作不能に
                        if (arcade_play)
                            pl_hp = obj.hp[num_obj];
                        obj.stat[num_obj] = 33;
                        obj.move_count[num_obj] = 0;
                        Clear_timer();
                        if (!stage_clear[stage_id + stage_ini[(int)area_cursor]])       //ノーマルステージクリア時
                        {
                            stage_room = 10;        //ステージポイント制御。
                            clear_event = st_data.stage_exist(area, stage_id, stage_room, "clear");
                        }
                        gimmick_heart[(stage_id + stage_ini[(int)area_cursor])] = true;         //ギミックハート獲得フラグ取得
                        Action_sound_player("GimFanfare.ogg", true);    //クリアSEを再生
                        Action_clear_recoder();         //セーブ
                        Action_object_dispose(num_gim);
                    }
                    obj.function[num_gim] = false;
                    obj.func_num[num_gim] = -1;
                    break;
                #endregion
                #region 直進台車1、終着台車2
                // Straight cart: while airborne, falling uses a softer gravity (limit 20/3, about
                // 6.67, step 0.5) and rising a stronger one (limit 8, step 1). Once grounded, or
                // if gravity was switched off, gravity is turned back on.
                case 20:        //最大速度可変の直進台車。
                    if (obj.gravity[num_gim] && !obj.land[num_gim])     //重力ありでヒットボックスが床についていない時
                    {
                        if (obj.vy[num_gim] >= 0) // 落下状態の場合
                        {   //速度低下
                            obj.grabity_lim[num_gim] = 20.0 / 3;
                            obj.grabity_spd[num_gim] = 0.5;
                        }
                        else                        //上昇中
                        {   //速度加算
                            obj.grabity_lim[num_gim] = 8;
                            obj.grabity_spd[num_gim] = 1;
                        }
                    }
                    else        //解除時には重力ありに戻します。
                        obj.gravity[num_gim] = true;
                    break;
                case 21:        //スロープ付き直進台車
                case 64:
                    // Slope carts (21 and 64): flict marks the cart as free to be set again.
                    // Contact from anything not riding this cart cancels the effect.
                    num_obj = Action_gimmick_hit(num_gim);          //スロープ直進台車に触れているかを判定
                    if (num_obj == -1)
                        obj.flict[num_gim] = true;          //反静止フラグ。再設置が可能な状態
                    else if (obj.ride_id[num_obj] != num_gim)       //乗っているものが同一でなければキャンセル
                    {
                        obj.function[num_gim] = false;  //ノックバック時、重なった場合停止
                        obj.func_num[num_gim] = -1;
                        obj.flict[num_gim] = true;
                    }
                    else                                //乗っている場合
                    {   //反静止フラグを解除
                        if (obj.flict[num_gim])
                            obj.flict[num_gim] = false;
                        // The cart takes the rider's facing and moves at 4 px per frame, or 8 px
                        // per frame for id 64, each frame the rider stays on.
                        obj.direct[num_gim] = obj.direct[num_obj];
                        obj.vx[num_gim] = obj.direct[num_gim] * 4;
                        if (obj.id[num_gim] == 64)
                            obj.vx[num_gim] = obj.direct[num_gim] * 8;
                        // gimcnt % 12 == 1 matches frames 1, 13, 25 and so on, giving a wheel
                        // sound and a wheel effect 48 px behind the cart every 12 frames.
                        if (obj.gimcnt[num_gim] % 12 == 1)  //アニメーションをしている時、効果音を入れる
                        {
                            double x3 = obj.x[num_gim] - obj.x[current_player];
                            double y3 = obj.y[num_gim] - obj.y[current_player];
                            int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                            int panpot3 = 100 - (int)(distance3 / 16.0);
                            Action_se_player("wheeling.wav", panpot3);
                            Action_effect_appear(num_gim, "Wheel.png", 0,      //車輪出現エフェクト
                                obj.x[num_gim] - (48 * obj.direct[num_gim]), obj.y[num_gim] - 4, 0, 0, obj.direct[num_gim]);
                        }
                    }
                    break;
                #endregion
                #region 吹き飛ばし台車
                case 22:    //吹き飛ばし台車
                    // Blow-away cart turns around on touching a wall and patrols at 3 px per
                    // frame.
                    if (obj.wallflag[num_gim] >= 1)
                        obj.direct[num_gim] = -obj.direct[num_gim];
                    obj.vx[num_gim] = obj.direct[num_gim] * 3;
                    num_obj = Action_gimmick_hit(num_gim);
                    // Only a player shot sets it off. The explosion is an 80 by 80 hit that lasts
                    // 12 frames, knocks 10 px forward and 5 px up, and has power 4, after which
                    // the cart is disposed.
                    if (num_obj != -1 && obj.element[num_obj] == (short)Elements.PLAYER_SHOT)
                    {
                        i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                        ef.blender[i] = 1; ef.blend_pal[i] = 255;
                        Action_star_particle(num_gim);
                        j = Action_hit_appear(obj.element[num_gim], i, 3, 0, 0, 80, 80, 12);        //爆発の当たり判定
                        hit.el_vx[j] = 10 * obj.direct[num_gim];
                        hit.el_vy[j] = -5;
                        hit.power[j] = 4;
                        Action_se_player("parn.wav");                   //弾ける音を出しつつ自己爆発、エフェクト発現
                        Action_object_dispose(num_gim);
                    }
                    break;
                #endregion
                #region アーマードライドプレイヤー
                case 24:    //アーマードライド
                    // Armored ride: any non-player holder cancels it. With num_obj equal to -1
                    // this test is skipped and the ride is driven as if held.
                    if (num_obj != -1 && obj.element[num_obj] != (short)Elements.PLAYER)       //プレイヤーによって保持されている状態以外は
                    {                                       //キャンセル
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        obj.gimcnt[num_gim] = 0;
                    }
                    else                                    //プレイヤー保持時
                    {
                        // Keys 203 and 205 set facing -1 and +1 and start an automatic walk at 4
                        // px per frame.
                        if (hitkey[203] == 1)               //方向を変更、移行後に自動歩行する
                        {
                            obj.direct[num_gim] = -1;
                            obj.vx[num_gim] = obj.direct[num_gim] * 4;
                        }
                        if (hitkey[205] == 1)
                        {
                            obj.direct[num_gim] = 1;
                            obj.vx[num_gim] = obj.direct[num_gim] * 4;
                        }
                        // The jump trigger is accepted while jump_num is 0 or 1. A jump started in
                        // the air forces jump_num to 2 so no third jump is possible, while a
                        // grounded jump only increments it.
                        if (trigger[46] == 1 && obj.jump_num[num_gim] <= 1)         //2段ジャンプの効果
                        {
                            obj.vy[num_gim] = Jump;            //通常のジャンプ移行
                            if (!obj.land[num_gim])
                            {    //空中ならジャンプ回数を2にして空中ジャンプとして移行
                                obj.jump_num[num_gim] = 2;
                                i = Action_effect_appear(num_gim, "air_jump.png", 0, obj.x[num_gim], obj.y[num_gim] + 24,
                                    0, 0, obj.direct[num_gim]);
                                ef.follow[i] = false; ef.blend_pal[i] = 192;
                                Action_se_player("air_jump.wav");
                            }
                            else
                                obj.jump_num[num_gim]++;

                            obj.jumpcnt[num_gim]++;
                            // Each jump restarts the animation counter and spawns a slash hit of
                            // 96 by 96 that lasts 5 frames, launches targets 16 px upward and has
                            // power 8, tied to the ride.
                            obj.gimcnt[num_gim] = 0;
                            obj.move_count[num_gim] = 0;
                            i = Action_effect_appear(num_gim, "MoonSaltRab.png", 0, obj.x[num_gim], obj.y[num_gim],
                                0, 0, obj.direct[num_gim]);
                            ef.blender[i] = 1; ef.blend_pal[i] = 255; ef.follow[i] = true;
                            j = Action_hit_appear(obj.element[num_obj], num_gim, obj.element[num_gim], 0, 0, 96, 96, 5);
                            hit.el_vx[j] = 10 * obj.direct[num_gim];
                            hit.el_vy[j] = -16;     //打ち上がり型の当たり判定発現
                            hit.power[j] = 8;
                            Action_se_player("slash_2.wav");
                        }
                        else
                        {
                            // For jump frames 1 to 15 holding the key keeps vy at Jump through
                            // frame 6, after which any downward velocity is zeroed. The jump
                            // height therefore scales with how long the key is held.
                            if (obj.jumpcnt[num_gim] >= 1 && obj.jumpcnt[num_gim] <= 15)
                            {
                                if (hitkey[46] == 1)
                                {
                                    if (obj.jumpcnt[num_gim] <= 6)
                                        obj.vy[num_gim] = Jump;
                                    if (obj.vy[num_gim] >= 0)
                                        obj.vy[num_gim] = 0;
                                }
                                obj.jumpcnt[num_gim]++;
                            }

                            if (obj.jumpcnt[num_gim] >= 1)
                            {
                                // Maps animation frames 1 to 24 onto handles 4 to 11, three frames
                                // each. For example gimcnt 10 gives (10 - 1) / 3 + 4 = 7, and
                                // anything past 24 stays on handle 11.
                                if (obj.gimcnt[num_gim] >= 1 && obj.gimcnt[num_gim] <= 24)
                                    obj.handle[num_gim] = (obj.gimcnt[num_gim] - 1) / 3 + 4;       //前半アニメーション
                                else
                                    obj.handle[num_gim] = 11;                                                   //着地の為のアニメーションカウントオーバー
                            }

                            // Landing resets both the jump counters, so the double jump becomes
                            // available again.
                            if (obj.land[num_gim])                                  //着地で飛距離初期化
                            {
                                obj.jumpcnt[num_gim] = 0;
                                obj.jump_num[num_gim] = 0;
                            }

                            // Being carried or landing overrides the jump animation with handle 0.
                            // Landing also resets move_count.
                            if (obj.carried[num_gim] != -1)
                                obj.handle[num_gim] = 0;
                            if (obj.landing[num_gim])
                            {
                                obj.move_count[num_gim] = 0;                        //移動カウントもリセット
                                obj.handle[num_gim] = 0;
                            }
                        }

                    }
                    break;
                #endregion
                #region 海Mゲート
                case 23:    //リスポーン交信装置
                    // Respawn relay sets check_point to 1 and removes itself, unless check_point
                    // is already 2, in which case it stays.
                    if (check_point != 2)
                    {
                        check_point = 1;
                        Action_object_dispose(num_gim);
                    }
                    break;
                #endregion
                #region サバイバーズヘルプ
                case 25:    //サバイバーズヘルプ
                    // On its first frame the helper checks that num_obj exists, is riding this
                    // gimmick, and is not an element-4 object with id 25 or 30. Any failure
                    // cancels without changing the animation.
                    if (obj.gimcnt[num_gim] == 0)
                    {
                        if (num_obj == -1)
                        {
                            obj.function[num_gim] = false;
                            obj.func_num[num_gim] = -1;
                            obj.move_count[num_gim] = 0;
                            break;
                        }
                        if (obj.ride_id[num_obj] != num_gim)
                        {
                            obj.function[num_gim] = false;
                            obj.func_num[num_gim] = -1;
                            obj.move_count[num_gim] = 0;
                            break;
                        }
                        int idNum = obj.id[num_obj];
                        if (obj.element[num_obj] == 4)
                        {
                            if (idNum == 25 || idNum == 30)
                            {
                                obj.function[num_gim] = false;
                                obj.func_num[num_gim] = -1;
                                obj.move_count[num_gim] = 0;
                                break;
                            }
                        }
                        obj.handle[num_gim] = 1;
                        obj.move_count[num_gim] = 0;
                    }
                    // Handles 1, 2 and 3 are shown 15 frames apart, and the gimmick disposes
                    // itself on frame 46.
                    if (obj.gimcnt[num_gim] == 16)
                        obj.handle[num_gim] = 2;
                    if (obj.gimcnt[num_gim] == 31)
                        obj.handle[num_gim] = 3;
                    if (obj.gimcnt[num_gim] == 46)
                        Action_object_dispose(num_gim);
                    break;
                #endregion
                #region ワープ
                case 26:    //ワープ
                case 27:    //ワープ
                case 48:    //ワープ2
                    // Warps 26, 27 and 48: frame 0 swallows the object, frames 1 to 13 wait, frame
                    // 14 finds the exit, and frames 15 to 44 form the exit phase, which ends on
                    // frame 45.
                    if (obj.stat[num_gim] == 9)
                        obj.gravity[num_obj] = true;
                    if (obj.gimcnt[num_gim] >= 15)
                    {
                        if (obj.gimcnt[num_gim] >= 45)
                        {
                            obj.function[num_gim] = false;
                            obj.gimcnt[num_gim] = 0;
                        }
                    }
                    else if (obj.gimcnt[num_gim] <= 13)
                    {
                        if (obj.gimcnt[num_gim] == 0)
                        {
                            if (obj.element[num_obj] != (short)Elements.PLAYER)
                            {
                                // Only the player, or an element-4 object whose id is marked
                                // pickable in gm_data.itempick, may enter. Anything else cancels
                                // with the counter at 0.
                                if (obj.element[num_obj] != 4 || !gm_data.itempick[obj.id[num_obj]])
                                {       //プレイヤー、持てるOBJET以外は格納しない
                                    obj.function[num_gim] = false;
                                    obj.gimcnt[num_gim] = 0;
                                    break;
                                }
                            }
                            e = Action_effect_appear(num_gim, "warp.png", 0, obj.x[num_gim], obj.y[num_gim] - 12,
                                0, 0, obj.direct[num_gim]);     //ワープエフェクト
                            ef.blender[e] = 1; ef.blend_pal[e] = 192;
                            Action_se_player("warp.wav");
                            // The traveller is hidden, frozen for a 14-frame control window and
                            // made invincible while in transit.
                            obj.draw[num_obj] = false; obj.stat[num_obj] = 0;
                            obj.move_count[num_obj] = 0; obj.control_stop[num_obj] = true;
                            obj.control_count[num_obj] = 0; obj.control_limit[num_obj] = 14;
                            obj.invinsible[num_obj] = true;
                            // Warp 48 also removes the phantom object if the traveller is holding
                            // it, and discards any held copy.
                            if (obj.id[num_gim] == 48)
                            {
                                if (phantom_obj != -1 && obj.take_id[num_obj] == phantom_obj)
                                    Action_object_dispose(phantom_obj);
                                if (replicate_id[(int)repslot] != -1)
                                    Action_copytrash(num_obj);          //コピーを持ってると破棄
                            }
                        }
                    }
                    else
                    {
                        // Reached only on frame 14, the one value between the two earlier ranges.
                        int warp = Action_warp_searcher(obj.id[num_gim], num_gim, num_obj);     //出口のワープを判定
                        if (warp != -1)                                                         //あれば、出口の方も発動
                        {
                            // If an exit is found it is switched on with gimcnt 15 so it starts
                            // directly in its exit phase, and the traveller reappears there. The
                            // entrance keeps counting into its own exit phase.
                            obj.function[warp] = true;
                            obj.gimcnt[warp] = 15;
                            obj.draw[num_obj] = true;
                            if (obj.land[num_obj])
                                obj.vx[num_obj] = 0;
                        }
                        // With no exit, the entrance stops at count 15 and the traveller reappears
                        // in place. A landed traveller has vx zeroed in either case.
                        if (warp == -1)
                        {
                            obj.function[num_gim] = false;
                            obj.gimcnt[num_gim] = 15;
                            obj.draw[num_obj] = true;
                            if (obj.land[num_obj])
                                obj.vx[num_obj] = 0;
                        }
                        obj.invinsible[num_obj] = false;
                    }
                    break;
                #endregion
                #region クライム・エナジー
                case 30:        //クライム・エナジー
                    // Climb energy bursts into a falling fragment when it hits a wall, then keeps
                    // moving at 8 px per frame in its facing.
                    if (obj.wallflag[num_gim] >= 1)
                    {
                        i = Action_objef_appear(obj.id[num_gim], 4, 0, obj.x[num_gim], obj.y[num_gim], -2 * obj.direct[num_gim], -6, obj.direct[num_gim], 30);
                        ef.pal_decrece[i] = true; ef.gravity[i] = true;
                        Action_object_dispose(num_gim);
                    }
                    obj.vx[num_gim] = obj.direct[num_gim] * 8;
                    num_obj = Action_gimmick_hit(num_gim);
                    // An element-2 object touching it triggers a 32 by 32 blast of power 6 and a
                    // fragment before disposal.
                    if (num_obj != -1 && obj.element[num_obj] == 2)
                    {
                        i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                        ef.blender[i] = 1; ef.blend_pal[i] = 255;
                        Action_star_particle(num_gim);
                        j = Action_hit_appear(1, i, 3, 0, 0, 32, 32, 8);
                        hit.el_vx[j] = 10 * obj.direct[num_gim];
                        hit.el_vy[j] = -5;
                        hit.power[j] = 6;
                        i = Action_objef_appear(obj.id[num_gim], 4, 0, obj.x[num_gim], obj.y[num_gim], -2 * obj.direct[num_gim], -6, obj.direct[num_gim], 30);
                        ef.pal_decrece[i] = true; ef.gravity[i] = true;
                        Action_object_dispose(num_gim);
                    }
                    break;
                #endregion
                #region ハイドロオーシャン・サファイア
                case 31:    //ハイドロオーシャン・サファイア
                    // Sapphire submarine does nothing while the result screen is showing.
                    if (!result_draw)
                    {
                        if (obj.carried[num_gim] == -1)
                        {       //水中1面ギミック操作
                            if (obj.in_water[num_gim])
                            {
                                obj.gravity[num_gim] = false;
                                // Left alone in water, it floats without gravity and accelerates
                                // by 0.5 px per frame up to plus or minus 6, so it reaches full
                                // speed in 12 frames from rest.
                                obj.vx[num_gim] += obj.direct[num_gim] * 0.5;
                                obj.vy[num_gim] = 0;
                                if (obj.vx[num_gim] >= 6)
                                    obj.vx[num_gim] = 6;
                                if (obj.vx[num_gim] <= -6)
                                    obj.vx[num_gim] = -6; //水中ならゆっくり前進。
                                // A wall or any overlapping object detonates it with an 80 by 80
                                // blast of hit type 3 and power 4. The two paths differ only in
                                // the sound.
                                if (obj.wallflag[num_gim] >= 1)
                                {
                                    i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                                    ef.blender[i] = 1; ef.blend_pal[i] = 255;
                                    Action_star_particle(num_gim);
                                    j = Action_hit_appear(obj.element[num_gim], i, 3, 0, 0, 80, 80, 12);
                                    hit.el_vx[j] = 10 * obj.direct[num_gim];
                                    hit.el_vy[j] = -5;
                                    hit.type[j] = 3;
                                    hit.power[j] = 4;
                                    Action_se_player("bomb_2.wav");
                                    Action_object_dispose(num_gim);
                                }
                                else
                                {
                                    num_obj = Action_gimmick_hit(num_gim);
                                    if (num_obj != -1)
                                    {       //プレイヤーやギミック等に当たってもダメージを与え、自己爆発
                                        i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                                        ef.blender[i] = 1; ef.blend_pal[i] = 255;
                                        Action_star_particle(num_gim);
                                        j = Action_hit_appear(obj.element[num_gim], i, 3, 0, 0, 80, 80, 12);
                                        hit.el_vx[j] = 10 * obj.direct[num_gim];
                                        hit.el_vy[j] = -5;
                                        hit.type[j] = 3;
                                        hit.power[j] = 4;
                                        Action_se_player("parn.wav");
                                        Action_object_dispose(num_gim);
                                    }
                                }
                            }
                        }
                        else
                        {           //プレイヤーに持たれている場合、持たれている状態で操作移行
                            num_obj = obj.carried[num_gim];     //方向をプレイヤーと一緒に変えるようにした。
                            obj.direct[num_gim] = obj.direct[num_obj];
                            // Firing happens on frames where move_count is 1. shot_num counts
                            // those frames and only fires on the first of every four, wrapping
                            // back to 0 at 4.
                            if (obj.move_count[num_gim] == 1)
                            {
                                obj.shot_num[num_gim]++;
                                if (obj.shot_num[num_gim] == 1)
                                {
                                    // Searches for an element-2 target within 512 px. If one is
                                    // found the torpedo homes on it at speed 12, otherwise it
                                    // flies straight at Max_speed.
                                    int tg = Action_object_search(num_gim, 2, 512);
                                    if (tg != -1)       //ターゲットが居たら追尾弾として発射
                                    {
                                        i = Action_beffect_appear(num_gim, "torpedo.png", 0, obj.x[num_gim] + (32 * obj.direct[num_gim]),
                                            obj.y[num_gim], 0, 0, obj.direct[num_gim], "Homing", "rotagrav", "", true, false);
                                        ef.bullet_taget[i] = tg; ef.bullet_spd[i] = 12;
                                    }
                                    else//なければ直進弾
                                    {
                                        i = Action_beffect_appear(num_gim, "torpedo.png", 0, obj.x[num_gim] + (32 * obj.direct[num_gim]),
                                            obj.y[num_gim], Max_speed * obj.direct[num_gim], 0, obj.direct[num_gim],
                                            "bullet_erase.png", true, false);
                                    }
                                    ef.blender[i] = 1; ef.blend_pal[i] = 255;
                                    ef.aniloop[i] = true; ef.loop_max[i] = 15;
                                    // The torpedo hit is 32 by 32, lasts 120 frames and has power
                                    // 2.
                                    j = Action_bullet_appear(1, i, 3, 0, 0, 32, 32, 120);
                                    hit.el_vx[j] = 10 * obj.direct[num_gim];
                                    hit.el_vy[j] = 5;
                                    hit.power[j] = 2;
                                    Action_se_player("launch2.wav");
                                }
                                if (obj.shot_num[num_gim] == 4)
                                    obj.shot_num[num_gim] = 0;
                            }
                            // A carrier in water swims freely. Keys 200 and 208 set vy to -6 and
                            // 6, releasing both stops vertical motion, and releasing the direction
                            // keys stops horizontal motion.
                            if (obj.in_water[num_obj])  //水中ではプレイヤーを泳ぎ操作にする
                            {
                                obj.gravity[num_obj] = false;
                                if (!obj.land[num_obj] && obj.stat[num_obj] != 6 && obj.dmgcnt[num_obj] == 0)
                                {
                                    obj.stat[num_obj] = 6;
                                    obj.move_count[num_obj] = 0;
                                }
                                if (hitkey[205] == 1)
                                    obj.direct[num_obj] = 1;
                                if (hitkey[203] == 1)
                                    obj.direct[num_obj] = -1;
                                if (hitkey[200] == 1)
                                    obj.vy[num_obj] = -6;
                                if (hitkey[208] == 1)
                                    obj.vy[num_obj] = 6;
                                if (hitkey[200] == 0 && hitkey[208] == 0)       //直進飛行上の制限
                                    obj.vy[num_obj] = 0;
                                if (hitkey[205] == 0 && hitkey[203] == 0)
                                    obj.vx[num_obj] = 0;
                                // The propeller frame alternates every four move_count steps,
                                // handle 0 at remainder 1 and handle 1 at remainder 5.
                                if (obj.move_count[num_gim] % 8 == 1)
                                    obj.handle[num_gim] = 0;
                                if (obj.move_count[num_gim] % 8 == 5)
                                    obj.handle[num_gim] = 1;
                            }
                            else
                                obj.gravity[num_obj] = true;

                            // Leaving the water while moving upward converts the motion into a
                            // full Jump.
                            if (obj.out_water[num_obj] && obj.vy[num_obj] < 0)      //陸に上がったらジャンプ飛行
                                obj.vy[num_obj] = Jump;
                        }
                    }
                    break;
                #endregion
                #region ファントムキャリバー
                case 33:        //ファントムキャリバー
                    // Phantom caliber: the instance that matches phantom_obj uses the full fire
                    // rule. Any other instance acts as a doll that fires a single shot at 10 px
                    // per frame when move_count is 1.
                    if (phantom_obj == num_gim)
                    {
                        if (obj.carried[num_gim] != -1)
                        {
                            num_obj = obj.carried[num_gim];
                            obj.direct[num_gim] = obj.direct[num_obj];
                        }
                        // Fires on frames where move_count % 15 == 1 if carried with key 30 held,
                        // and otherwise only every 30th frame.
                        if (obj.move_count[num_gim] % 15 == 1 && ((obj.carried[num_gim] != -1 && hitkey[30] == 1) || obj.move_count[num_gim] % 30 == 1))
                        {           //プレイヤーに持たれてたら3発扇状に発射する
                            int s1 = 0;     //変数最小値
                            int s2 = 1;     //変数最大値
                            // Carried fire uses offsets -1, 0 and 1 for a three-shot fan.
                            // Otherwise only offset 0 fires, giving a single straight shot.
                            if (obj.carried[num_gim] != -1) { s1 = -1; s2 = 2; }
                            speed = 15; double b_speed = speed;
                            for (int ph = s1; ph < s2; ph++)
                            {
                                // Each offset times π/8 gives a spread of 22.5 degrees, narrowed
                                // to 7.5 degrees (π/24) while key 30 is held. At speed 15 the
                                // outer shots get an x speed of 15 cos 22.5° ≈ 13.9 and a y speed
                                // of ±15 sin 22.5° ≈ ±5.7.
                                angle = ph * Math.PI / 8;
                                if (hitkey[30] == 1)//ボタン押下中は狭い角度
                                    angle = ph * Math.PI / 24;
                                i = Action_beffect_appear(num_gim, "Energy_ball.png", 0, (obj.x[num_gim] + 32 * obj.direct[num_gim]),
                                    obj.y[num_gim], obj.direct[num_gim] * speed * Math.Cos(angle), b_speed * Math.Sin(angle), obj.direct[num_gim],
                                    "bullet_erase.png", true, false);
                                ef.blender[i] = 1; ef.blend_pal[i] = 255;
                                ef.animanual[i] = true;
                                j = Action_bullet_appear(1, i, 3, 0, 0, 32, 32, 31);
                                hit.el_vx[j] = 10 * obj.direct[num_gim];
                                hit.el_vy[j] = 5;
                            }
                            double x3 = obj.x[num_gim] - obj.x[current_player];
                            double y3 = obj.y[num_gim] - obj.y[current_player];
                            int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                            int panpot3 = 100 - (int)(distance3 / 16.0);
                            Action_se_player("launch2.wav", panpot3);
                        }
                    }
                    else                    //短縮ドール
                    {
                        if (obj.move_count[num_gim] == 1)
                        {
                            i = Action_beffect_appear(num_gim, "Energy_ball.png", 0, (obj.x[num_gim] + 32 * obj.direct[num_gim]),
                                obj.y[num_gim], obj.direct[num_gim] * 10, 0, obj.direct[num_gim], "bullet_erase.png", true, true);
                            ef.blender[i] = 1; ef.blend_pal[i] = 255;
                            ef.animanual[i] = true;
                            j = Action_bullet_appear((int)obj.element[num_gim], i, 3, 0, 0, 32, 32, 32);
                            hit.el_vx[j] = 10 * obj.direct[num_gim];
                            hit.el_vy[j] = 5;

                            double x3 = obj.x[num_gim] - obj.x[current_player];
                            double y3 = obj.y[num_gim] - obj.y[current_player];
                            int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                            int panpot3 = 100 - (int)(distance3 / 16.0);
                            Action_se_player("launch2.wav", panpot3);
                        }
                    }
                    break;
                #endregion 
                #region テイルカチューシャ
                case 36:    //テイルカチューシャ
                    // Tail headband only works while carried. The carrier entering status 8 or 9
                    // drops it upward at vy = -3 and ends the effect.
                    if (obj.carried[num_gim] == -1)
                        obj.function[num_gim] = false;
                    else
                    {
                        num_obj = obj.carried[num_gim];

                        if (obj.stat[num_obj] == 8 || obj.stat[num_obj] == 9)
                        {
                            obj.carried[num_gim] = -1;
                            obj.take_id[num_obj] = -1;
                            obj.vx[num_gim] = 0; obj.vy[num_gim] = -3;
                            obj.function[num_gim] = false;
                        }
                        else
                        {
                            // An airborne jump trigger starts flight only if flycnt and dmgcnt are
                            // both 0, so each flight needs a landing first.
                            if (trigger[46] == 1 && !obj.land[num_obj] && obj.flycnt[num_obj] == 0 && obj.dmgcnt[num_obj] == 0)
                            {
                                i = Action_effect_appear(num_obj, "air_jump.png", 0, obj.x[num_obj], obj.y[num_obj] +
                                    24, 0, 0, obj.direct[num_obj]);
                                ef.follow[i] = false; ef.blend_pal[i] = 192;
                                Action_se_player("flight.wav");
                                obj.flycnt[num_obj]++;
                            }

                            // Flight runs for flycnt 1 to 45. Holding the key subtracts 1.5 from
                            // vy each frame, capped at -6. Releasing early jumps flycnt to 45 so
                            // the next increment ends powered flight.
                            if (obj.flycnt[num_obj] >= 1 && obj.flycnt[num_obj] <= 45)
                            {
                                if (hitkey[46] == 1)
                                {
                                    obj.vy[num_obj] -= 1.5;
                                    obj.vy[num_obj] = Math.Max(obj.vy[num_obj], -6);
                                    if (obj.flycnt[num_obj] >= 45)
                                    {
                                        if (obj.dmgcnt[num_obj] == 0)
                                            obj.stat[num_obj] = 6;
                                        obj.flycnt[num_obj] = 45;
                                    }
                                }
                                else
                                {
                                    if (obj.dmgcnt[num_obj] == 0)
                                        obj.stat[num_obj] = 6;

                                    obj.flycnt[num_obj] = 45;
                                }

                                if (obj.move_count[num_gim] >= 4)
                                    obj.move_count[num_gim] = 0;

                                obj.handle[num_gim] = obj.move_count[num_gim];
                                obj.flycnt[num_obj]++;
                            }

                            // After flight, from flycnt 46 onward, holding the key caps the fall
                            // speed at 2 for a glide.
                            if (obj.flycnt[num_obj] >= 46)
                            {
                                if (hitkey[46] == 1)
                                {
                                    if (obj.vy[num_obj] >= 2)
                                        obj.vy[num_obj] = 2;
                                }
                            }

                            // Landing after any flight clears flycnt and restores walking status:
                            // 2 on OVER_ROAD ground, 1 otherwise.
                            if (obj.land[num_obj] && obj.flycnt[num_obj] >= 1)
                            {
                                obj.flycnt[num_obj] = 0;
                                if (obj.mode[num_obj] == (int)Bounce.OVER_ROAD)
                                    obj.stat[num_obj] = 2;
                                else
                                    obj.stat[num_obj] = 1;
                                obj.move_count[num_obj] = 0;
                            }

                            if (!obj.land[num_obj] && obj.stat[num_obj] != 6)
                            {
                                if (obj.dmgcnt[num_obj] == 0)
                                    obj.stat[num_obj] = 6;
                                obj.move_count[num_obj] = 0;
                            }

                            // A fresh press of key 30 spawns a moving slash effect of 96 by 32
                            // that lasts 120 frames with power 4. Its index is kept in child_ef
                            // slot 0, and gimmickrun blocks another until it finishes.
                            if (trigger[30] == 1 && hitkey[30] == 1 && !obj.gimmickrun[num_gim])
                            {
                                Action_se_player("draw.wav");
                                dist = 8 * obj.direct[num_obj];
                                i = Action_beffect_appear(num_gim, "pro_zanzo.png", 0, obj.x[num_obj], obj.y[num_obj], dist, 0, 1, "", false, false);
                                obj.child_ef[num_obj, 0] = i;
                                ef.aniloop[i] = true; ef.loop_max[i] = 20;
                                j = Action_hit_appear(obj.element[num_obj], i, 3, 0, 0, 96, 32, 120);
                                hit.el_vx[j] = 10 * obj.direct[num_obj];
                                hit.el_vy[j] = 5;
                                hit.power[j] = 4;
                                obj.gimmickrun[num_gim] = true;

                            }

                            if (obj.child_ef[num_obj, 0] != -1 && obj.gimmickrun[num_gim])
                            {
                                int can = obj.child_ef[num_obj, 0];

                                // On loop 1 the slash halves its speed each frame and stops once
                                // below 0.5.
                                if (ef.loop_num[can] == 1)
                                {
                                    if (Math.Abs(ef.vx[can]) < 0.5)
                                        ef.vx[can] = 0;
                                    else
                                        ef.vx[can] = ef.vx[can] * 0.5;
                                }

                                if (ef.loop_num[can] == 3 && ef.flame[can] == 0)
                                    Action_se_player("windy.wav");

                                // From loop 3 onward, every even frame it emits upward wind at
                                // three columns 32 px apart with speed -32. There is a 1-in-15
                                // chance per column of an extra looping wind visual.
                                if (ef.loop_num[can] >= 3)
                                {
                                    speed = -32;
                                    if (ef.flame[can] % 2 == 0)
                                    {
                                        for (int cnt = -1; cnt < 2; cnt++)
                                        {
                                            if (rand.Next(15) == 0)
                                            {
                                                i = Action_beffect_appear(-1, "wind.png", 0, ef.x[can] + (32 * cnt), ef.y[can], 0,
                                                    speed, ef.direct[can], "", true, true);
                                                ef.blend_pal[i] = 192; ef.aniloop[i] = true;
                                                ef.loop_max[i] = 224;
                                            }
                                            i = Action_beffect_appear(-1, "wind.png", 6, ef.x[can] + (32 * cnt), ef.y[can], 0,
                                                speed, -ef.direct[can], "", true, true);
                                            ef.animanual[i] = true; ef.anima_grafixed[i] = true;
                                            Action_wind_appear(3, i, 3, 0, 0);
                                        }
                                    }
                                }

                                // From loop 18 the slash fades by 8 alpha per frame. When the
                                // effect no longer exists, the slot and gimmickrun are cleared so
                                // a new slash can start.
                                if (ef.loop_num[can] >= 18)
                                    ef.blend_pal[can] -= 8;

                                if (!ef.exist[can])
                                {
                                    obj.child_ef[num_obj, 0] = -1;
                                    obj.gimmickrun[num_gim] = false;
                                }
                            }
                            else
                                obj.gimmickrun[num_gim] = false;
                        }
                    }
                    break;
                #endregion
                // Feather starter: while carried, the left and right keys turn the carrier, and
                // key 30 in the air starts a dash through Action_FeatherStarter when not already
                // flying, damaged or locked.
                case 37:    //フェザースターター
                    if (obj.carried[num_gim] != -1)
                    {
                        num_obj = obj.carried[num_gim];
                        obj.direct[num_gim] = obj.direct[num_obj];
                        if (hitkey[203] == 1)
                            obj.direct[num_obj] = -1;
                        if (hitkey[205] == 1)
                            obj.direct[num_obj] = 1;
                        if (trigger[30] == 1 && !obj.land[num_obj] && obj.flycnt[num_obj] == 0 && obj.dmgcnt[num_obj] == 0 && !obj.control_stop[num_obj])
                            Action_FeatherStarter(num_obj);

                        // The dash holds the carrier level at its stored fvx for flycnt 1 to 20.
                        // On 20 speed drops to a quarter and control returns. Setting flycnt to 21
                        // and then incrementing pushes it out of the dash range.
                        if (obj.flycnt[num_obj] >= 1 && obj.flycnt[num_obj] <= 20)
                        {
                            obj.vx[num_obj] = obj.fvx[num_obj];
                            obj.vy[num_obj] = 0;
                            if (obj.flycnt[num_obj] >= 20)
                            {
                                obj.vx[num_obj] = obj.fvx[num_obj] / 4;
                                if (obj.dmgcnt[num_obj] == 0)
                                    obj.stat[num_obj] = 6;
                                obj.control_stop[num_obj] = false;
                                obj.control_limit[num_obj] = 0;
                                obj.flycnt[num_obj] = 21;
                            }
                            obj.flycnt[num_obj]++;
                        }

                        if (obj.land[num_obj])
                        {
                            obj.control_stop[num_obj] = false;
                            obj.control_limit[num_obj] = 0;
                            obj.flycnt[num_obj] = 0;
                        }

                        // Air jump is offered when jump_num is exactly 1 and control is free.
                        if (trigger[46] == 1 && obj.jump_num[num_obj] == 1 && !obj.control_stop[num_obj])
                            Action_FeatherAirjump(num_gim, num_obj);

                        // During the air-jump somersault, gimcnt 1 to 8 sweeps the angle by π/4
                        // per frame from π/2, a full turn. For direct = 1 and gimcnt = 2, the
                        // angle is π/2 - π/2 = 0.
                        if (obj.jump_num[num_obj] == 2 && obj.control_stop[num_obj] && obj.gimcnt[num_gim] >= 1 && obj.gimcnt[num_gim] <= 21)
                        {
                            angle = (Math.PI / 4 * obj.gimcnt[num_gim] * obj.direct[num_obj] * -1) + Math.PI / 2;
                            dist = 12;
                            if (obj.gimcnt[num_gim] == 1)
                            {
                                obj.draw[num_obj] = false;
                                i = Action_objef_appear(num_obj, obj.handle[num_obj], obj.x[num_obj], obj.y[num_obj], 0, 0, obj.direct[num_obj], 16);
                                ef.blender[i] = 1; ef.blend_pal[i] = 192; ef.pal_decrece[i] = true;
                            }
                            if (obj.gimcnt[num_gim] == 9)
                                obj.draw[num_obj] = true;
                            // Each somersault frame drops a fading afterimage with a 32 by 32 hit
                            // of power 4. It is placed on a 64 px circle centred 64 px above the
                            // carrier, mirrored for direct = -1, and tilted to the sweep.
                            if (obj.gimcnt[num_gim] <= 8)
                            {
                                double tilt = angle - Math.PI / 2;
                                i = Action_objef_appear(num_obj, obj.handle[num_obj], obj.x[num_obj], obj.y[num_obj], 0, 0, obj.direct[num_obj], 16);
                                ef.blender[i] = 1; ef.blend_pal[i] = 192; ef.pal_decrece[i] = true;
                                j = Action_hit_appear(obj.element[num_obj], i, 3, 0, 0, 32, 32, 4);
                                hit.el_vx[j] = 10 * obj.direct[num_obj];
                                hit.el_vy[j] = 5;
                                hit.power[j] = 4;
                                if (obj.direct[num_obj] == 1)
                                {
                                    ef.x[i] += Math.Cos(angle) * 64;
                                    ef.y[i] += Math.Sin(angle) * 64 - 64;
                                }
                                else if (obj.direct[num_obj] == -1)
                                {
                                    tilt = angle - Math.PI / 2;
                                    ef.x[i] -= Math.Cos(-angle - Math.PI) * 64;
                                    ef.y[i] += Math.Sin(-angle - Math.PI) * 64 - 64;
                                }
                                ef.angle[i] = tilt;
                            }
                            // The carrier rises at 18 px per frame (12 * 1.5) and drifts 3 px per
                            // frame during the spin. From frame 9 it stops rising and moves
                            // forward at 6 px per frame.
                            if (obj.gimcnt[num_gim] <= 8)
                            {
                                obj.vy[num_obj] = -dist * 1.5;
                                obj.vx[num_obj] = 3 * obj.direct[num_obj];
                            }
                            if (obj.gimcnt[num_gim] == 9)
                                obj.vy[num_obj] = 0;
                            if (obj.gimcnt[num_gim] >= 9)
                                obj.vx[num_obj] = dist / 2 * obj.direct[num_obj];
                        }

                        // Holding key 208 in the air dives 2 px per frame faster, up to Max_speed.
                        // Otherwise the fall is capped at 1 px per frame, so the feather keeps the
                        // carrier floating.
                        if (hitkey[208] == 1 && !obj.land[num_obj])
                        {
                            obj.vy[num_obj] += 2;
                            if (obj.vy[num_obj] >= Max_speed)
                                obj.vy[num_obj] = Max_speed;
                        }
                        else
                        {
                            if (obj.vy[num_obj] >= 1)
                                obj.vy[num_obj] = 1;
                        }
                    }
                    break;
                case 38:    //ラビットバズーカ
                    num_obj = Action_gimmick_hit(num_gim);

                    // Rabbit bazooka left unridden slows to a quarter of its speed each frame and
                    // snaps to 0 at 0.2 or below. For example 6 becomes 1.5, then 0.375, then
                    // 0.094, then 0.
                    if (num_obj == -1)
                    {
                        if (Math.Abs(obj.vx[num_gim]) > 0.2)
                            obj.vx[num_gim] = obj.vx[num_gim] * 0.25;
                        else
                            obj.vx[num_gim] = 0;
                    }
                    else
                    {
                        // While touched, a thrust puff and sound appear every 6 frames, since the
                        // counter is reset to 0 each time it reaches 6.
                        if (obj.gimcnt[num_gim] >= 6)
                        {
                            obj.gimcnt[num_gim] = 0;
                            angle = Math.PI / 2;
                            if (obj.direct[num_gim] == -1)
                                angle = Math.PI + Math.PI / 2;
                            i = Action_effect_appear(num_gim, "air_jump.png", 0, obj.x[num_gim] - (32 * obj.direct[num_gim]), obj.y[num_gim] + 4, 1, angle, 0, 0,
                                obj.direct[num_gim]);
                            double x3 = obj.x[num_gim] - obj.x[current_player];
                            double y3 = obj.y[num_gim] - obj.y[current_player];
                            int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                            int panpot3 = 100 - (int)(distance3 / 16.0);
                            Action_se_player("flight.wav", panpot3);
                        }

                        if (obj.ride_id[num_obj] != num_gim)
                        {
                            obj.function[num_gim] = false;
                            obj.func_num[num_gim] = -1;
                        }
                        else
                        {
                            // A rider on it accelerates it by 0.5 px per frame up to plus or minus
                            // 6. Contact from a non-rider ends the effect.
                            obj.vx[num_gim] += obj.direct[num_gim] * 0.5;
                            if (obj.vx[num_gim] >= 6)
                                obj.vx[num_gim] = 6;
                            if (obj.vx[num_gim] <= -6)
                                obj.vx[num_gim] = -6;
                        }
                    }
                    break;
                case 42:    //リヴェイルスマッシュ
                    // Reveal smash resets its charge count and aim whenever it is not carried.
                    if (obj.carried[num_gim] == -1)
                    {
                        obj.gimcnt[num_gim] = 0;
                        obj.angle[num_gim] = 0;
                    }

                    amount = 17;

                    if (obj.carried[num_gim] != -1)
                    {
                        num_obj = obj.carried[num_gim];
                        obj.direct[num_gim] = obj.direct[num_obj];
                        // Holding key 208 aims diagonally down (π/4 times facing) if a direction
                        // key is also held, otherwise straight down (π/2 times facing). Without
                        // key 208 the aim is horizontal.
                        if (hitkey[208] == 1)
                        {
                            if (hitkey[203] == 1 || hitkey[205] == 1)
                                obj.angle[num_gim] = Math.PI / 4 * obj.direct[num_obj];
                            else
                                obj.angle[num_gim] = Math.PI / 2 * obj.direct[num_obj];

                        }
                        else
                            obj.angle[num_gim] = 0;

                        // While key 30 is held, the break leaves the switch here, skipping the
                        // reset and wind code below, but the bottom increment still runs. The
                        // charge therefore counts up one per frame.
                        if (hitkey[30] == 1)
                        {
                            if (trigger[30] == 1)
                                obj.gimcnt[num_gim] = 2;

                            // On count 2 the charge glow appears. On count 17 it is swapped for
                            // the looping full-charge glow and the count is set back to 16, so the
                            // next increment returns it to 17 and the charge stays full while
                            // held.
                            if (obj.gimcnt[num_gim] == 2)
                            {
                                Action_se_player("properun.wav");
                                obj.child_ef[num_gim, 0] = Action_effect_appear(num_gim, "Energy_ball.png", 0,
                                    (obj.x[num_gim]), obj.y[num_gim], 0, 0, obj.direct[num_gim]);
                                ef.follow[obj.child_ef[num_gim, 0]] = true; ef.blender[obj.child_ef[num_gim, 0]] = 1;
                                ef.blend_pal[obj.child_ef[num_gim, 0]] = 128;
                            }

                            if (obj.gimcnt[num_gim] == amount)
                            {
                                if (obj.child_ef[num_gim, 0] >= 0)
                                    Action_effect_dispose(obj.child_ef[num_gim, 0]);
                                obj.child_ef[num_gim, 0] = Action_effect_appear(num_gim, "Energy_ball_2.png", 0, obj.x[num_gim],
                                    obj.y[num_gim], 0, 0, obj.direct[num_gim]);
                                ef.follow[obj.child_ef[num_gim, 0]] = true;
                                ef.aniloop[obj.child_ef[num_gim, 0]] = true; ef.loop_max[obj.child_ef[num_gim, 0]] = 60;
                                ef.blender[obj.child_ef[num_gim, 0]] = 1; ef.blend_pal[obj.child_ef[num_gim, 0]] = 128;
                                obj.gimcnt[num_gim] = amount - 1;
                            }
                            break;
                        }
                        else
                        {
                            // Releasing before full charge (count 3 to 16) only removes the glow.
                            // Releasing at full charge fires.
                            if (2 < obj.gimcnt[num_gim] && obj.gimcnt[num_gim] < amount)
                            {
                                if (obj.child_ef[num_gim, 0] >= 0)
                                    Action_effect_dispose(obj.child_ef[num_gim, 0]);
                            }
                            else if (obj.gimcnt[num_gim] >= amount)
                            {
                                // The shot and recoil velocities both come from the aim. For
                                // straight down with direct = -1, the angle is -π/2, so speed_y =
                                // -Max_speed and the shot's y speed is -Max_speed times -1, still
                                // downward. The carrier gets the negated velocity, so it is thrown
                                // upward.
                                speed_x = Max_speed * Math.Cos(obj.angle[num_gim]);
                                speed_y = Max_speed * Math.Sin(obj.angle[num_gim]);
                                if (obj.child_ef[num_gim, 0] >= 0)
                                    Action_effect_dispose(obj.child_ef[num_gim, 0]);
                                i = Action_beffect_appear(num_obj, "wind_slash.png", 0, obj.x[num_gim] + 16.0 * obj.direct[num_gim],
                                    obj.y[num_gim] + speed_y * obj.direct[num_gim],
                                    speed_x * obj.direct[num_gim], speed_y * obj.direct[num_gim],
                                    obj.direct[num_gim], "brake", "", "", false, false);
                                ef.decrese[i] = Friction; ef.blender[i] = 1; ef.blend_pal[i] = 255;
                                obj.child_ef[num_gim, 0] = i;
                                // The slash hit does no damage (power 0) but knocks targets 32 px
                                // along the aim. Its hit index is kept in s_hit_id.
                                j = Action_hit_appear(obj.element[num_obj], i, 3, 0, 0, 64, 64, 32);
                                obj.s_hit_id[num_gim] = j;
                                hit.el_vx[j] = 32 * Math.Cos(obj.angle[num_gim]) * obj.direct[num_gim];
                                hit.el_vy[j] = 32 * Math.Sin(obj.angle[num_gim]) * obj.direct[num_gim];
                                hit.power[j] = 0;
                                Action_se_stop("charge_bullet.wav");
                                Action_se_player("beat.wav");
                                obj.vx[num_obj] = obj.direct[num_gim] * speed_x * -1;
                                obj.vy[num_obj] = obj.direct[num_gim] * speed_y * -1;
                                obj.flict[num_obj] = true;
                            }

                            // A straight-down shot also takes an extra 0.5 off the carrier's vy, a
                            // little more lift.
                            if (obj.angle[num_gim] == (Math.PI / 2) * obj.direct[num_obj])
                                obj.vy[num_obj] = obj.vy[num_obj] - 0.5;
                        }
                        obj.gimcnt[num_gim] = 0;
                    }

                    // When on screen and move_count is 1, wind is emitted 32 px along the aim,
                    // with a 1-in-15 chance of an extra looping wind visual.
                    if (obj.move_count[num_gim] == 1 && !(obj.y[num_gim] < cam_y) && !(cam_y + window_y < obj.y[num_gim]) &&
                        !(obj.x[num_gim] < cam_x) && !(cam_x + window_x < obj.x[num_gim]))
                    {
                        int rand_num = rand.Next(15);
                        speed = 32;
                        speed_x = speed * Math.Cos(obj.angle[num_gim]);
                        speed_y = speed * Math.Sin(obj.angle[num_gim]);
                        ball_vx = speed_x * obj.direct[num_gim];
                        ball_vy = speed_y * obj.direct[num_gim];
                        if (rand_num == 0)
                        {
                            i = Action_beffect_appear(-1, "wind.png", 0, obj.x[num_gim] +
                            (speed_x * obj.direct[num_gim]), obj.y[num_gim] + (speed_y * obj.direct[num_gim]), ball_vx, ball_vy,
                            -obj.direct[num_gim], "", true, true);
                            ef.blend_pal[i] = 192; ef.aniloop[i] = true; ef.loop_max[i] = 224;
                        }

                        i = Action_beffect_appear(-1, "wind.png", 6, obj.x[num_gim] + (speed_x * obj.direct[num_gim]),
                            obj.y[num_gim] + (speed_y * obj.direct[num_gim]), ball_vx, ball_vy, -obj.direct[num_gim],
                            "", true, true);
                        ef.animanual[i] = true; ef.anima_grafixed[i] = true;
                        Action_wind_appear(3, i, 3, 0, 0);
                    }
                    break;
                case 34:    //Goldener Magnet
                case 35:    //Rotes Magnet
                    // Magnets 34 and 35 claim material slots 5 and 6 exclusively while carried.
                    // Holding one sets its own slot to 1 and the other to 0, or only its own slot
                    // when both were 0.
                    if (obj.carried[num_gim] != -1)
                    {
                        num_obj = obj.carried[num_gim];
                        obj.direct[num_gim] = obj.direct[num_obj];
                        if (mat.material_num[5] == 0 && mat.material_num[6] == 0)
                        {
                            if (obj.id[num_gim] == 34)
                                mat.material_num[5] = 1;
                            if (obj.id[num_gim] == 35)
                                mat.material_num[6] = 1;
                        }
                        else
                        {
                            if (obj.id[num_gim] == 34 && mat.material_num[5] == 0)
                            {
                                mat.material_num[5] = 1;
                                mat.material_num[6] = 0;
                            }
                            if (obj.id[num_gim] == 35 && mat.material_num[6] == 0)
                            {
                                mat.material_num[5] = 0;
                                mat.material_num[6] = 1;
                            }
                        }
                    }
                    else
                    {
                        obj.gimcnt[num_gim] = 0;
                        break;
                    }
                    // On count 1 key 30 turns the magnet on, and a magnet power of 15 or more puts
                    // the carrier into status 43. Not holding the key resets it.
                    if (obj.gimcnt[num_gim] == 1)
                    {
                        if (hitkey[30] == 1)
                        {
                            if (Action_magnet_power(num_obj) >= 15)
                            {
                                obj.move_count[num_obj] = 0;
                                obj.stat[num_obj] = 43;
                            }
                            obj.magnets[num_gim] = true;
                        }
                        else
                        {
                            obj.gimcnt[num_gim] = 0;
                            obj.magnets[num_gim] = false;
                        }
                    }
                    else if (!Action_Magnet_Force(num_obj))
                        obj.gimcnt[num_gim] = 0;
                    break;
                case 44:    //クライム・セイバー
                    // Climb saber behaves like the climb energy without the hit test: a metal
                    // fragment and disposal on a wall, otherwise it moves at 8 px per frame.
                    if (obj.wallflag[num_gim] >= 1)
                    {
                        i = Action_effect_appear(-1, "Metal_saucer2.png", 0, obj.x[num_gim] + (32 * obj.direct[num_gim]), obj.y[num_gim],
                            -2 * obj.direct[num_gim], -6, -obj.direct[num_gim]);
                        ef.pal_decrece[i] = true; ef.gravity[i] = true;
                        ef.aniloop[i] = true; ef.loop_max[i] = 5;
                        Action_se_player("iron_1.wav", 50);
                        Action_object_dispose(num_gim);
                    }
                    obj.vx[num_gim] = obj.direct[num_gim] * 8;
                    break;
                #region メゾン/カテドラルゲート
                case 45:        //キオルディア/スフォノドルセ
                    // Gate gimmick stays inert while falling. On touching ground it turns off
                    // gravity and weight, stops, and begins to float.
                    if (obj.gravity[num_gim])
                    {
                        if (!obj.land[num_gim])
                            break;
                        else
                        {       //着地したら重力を切って浮遊し始める。
                            obj.gravity[num_gim] = false;
                            obj.heavy[num_gim] = false;
                            obj.vx[num_gim] = 0;
                            Action_se_player("flight.wav");
                        }
                    }

                    // It is disposed once it rises above y = 0.
                    if (obj.y[num_gim] < 0)
                        Action_object_dispose(num_gim);

                    // On screen, when move_count is 1, it emits three columns of upward wind 32 px
                    // apart. The lower screen bound here is a fixed 960 rather than window_y.
                    if (obj.move_count[num_gim] == 1 && !(obj.y[num_gim] < cam_y) && !(cam_y + 960 < obj.y[num_gim]) &&
                        !(obj.x[num_gim] < cam_x) && !(cam_x + window_x < obj.x[num_gim]))
                    {       //上昇気流のエフェクトを出現させる。
                        speed = -32;
                        for (int cnt = -1; cnt < 2; cnt++)
                        {
                            if (rand.Next(15) == 0)
                            {
                                i = Action_beffect_appear(-1, "wind.png", 0, obj.x[num_gim] + (32 * cnt), obj.y[num_gim], 0,
                                    speed, obj.direct[num_gim], "", true, true);
                                ef.blend_pal[i] = 192; ef.aniloop[i] = true;
                                ef.loop_max[i] = 224;
                            }
                            i = Action_beffect_appear(-1, "wind.png", 6, obj.x[num_gim] + (32 * cnt), obj.y[num_gim], 0,
                                speed, -obj.direct[num_gim], "", true, true);
                            ef.animanual[i] = true; ef.anima_grafixed[i] = true;
                            Action_wind_appear(3, i, 3, 0, 0);
                        }
                    }
                    break;
                #endregion
                case 46:    //ジャンク・サーフライド
                    // Junk surf ride: while carried it lifts the carrier by 1.25 px per frame,
                    // capped at -6, and keeps it in status 6 while airborne. Carrier status 8
                    // drops it.
                    if (obj.carried[num_gim] == -1)
                        obj.function[num_gim] = false;
                    else
                    {
                        num_obj = obj.carried[num_gim];
                        if (obj.stat[num_obj] == 8)
                        {
                            obj.carried[num_gim] = -1;
                            obj.take_id[num_obj] = -1;
                            obj.vx[num_gim] = 0; obj.vy[num_gim] = -3;
                            obj.function[num_gim] = false;
                        }
                        else
                        {
                            obj.vy[num_obj] -= 1.25;
                            if (!obj.land[num_obj] && obj.stat[num_obj] != 6)
                            {
                                obj.stat[num_obj] = 6;
                                obj.move_count[num_obj] = 0;
                            }

                            obj.vy[num_obj] = Math.Max(obj.vy[num_obj], -6);
                            // A fresh press of key 208 dives at vy = 6.
                            if (trigger[208] == 1 && hitkey[208] == 1)
                            {
                                obj.vy[num_obj] = 6;
                                Action_se_player("air_jump.wav");
                            }

                            // A ceiling just above the carrier, or rising to y below 1, bursts the
                            // board and returns at once. flycnt is cleared on the carrier first.
                            if (Action_ceiling_checker(num_obj, -1) || obj.y[num_gim] < 1)
                            {
                                i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                                ef.blender[i] = 1; ef.blend_pal[i] = 255;
                                obj.flycnt[num_obj] = 0;
                                Action_star_particle(num_gim);
                                Action_se_player("parn.wav");
                                Action_object_dispose(num_gim);
                                return;
                            }
                        }
                    }
                    break;
                case 47:        //スターダスト
                    // Stardust without gravity is the floating spawner: once freed it fixes its
                    // graphic at handle 4. Every 60 frames on screen it spawns another id-47
                    // gimmick with gravity enabled and afterimages on.
                    if (!obj.gravity[num_gim])
                    {
                        if (obj.carried[num_gim] != -1)
                            obj.function[num_gim] = false;
                        else
                        {
                            if (!obj.anima_grafixed[num_gim])
                            {
                                obj.anima_grafixed[num_gim] = true;
                                obj.handle[num_gim] = 4;
                            }
                            if (obj.gimcnt[num_gim] % 60 == 1 && !(obj.y[num_gim] < cam_y) && !(cam_y + window_y < obj.y[num_gim])
                                && !(obj.x[num_gim] < cam_x) && !(cam_x + window_x < obj.x[num_gim]))
                            {
                                #region ZanZO
                                i = 47; p = Action_gimmick_set(i, obj.x[num_gim], obj.y[num_gim], gm_data.col_x[i], gm_data.col_y[i]);
                                obj.zanzo[p] = true; obj.zanzo_limit[p] = -1;
                                double x3 = obj.x[num_gim] - obj.x[current_player];
                                double y3 = obj.y[num_gim] - obj.y[current_player];
                                int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                                int panpot3 = 100 - (int)(distance3 / 16.0);
                                Action_se_player("stardust.wav", panpot3);
                                obj.gravity[p] = true;
                                #endregion
                            }
                        }
                    }
                    else
                    {
                        // The spawned copy, with gravity on, falls trailing a star every 4
                        // move_count steps and bursts on landing.
                        if (obj.move_count[num_gim] % 4 == 1)
                        {
                            i = Action_effect_appear(-1, "star.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                            ef.blender[i] = 2; ef.pal_decrece[i] = true;
                            ef.animanual[i] = true; ef.front[i] = false;
                        }

                        if (obj.land[num_gim])
                        {
                            Action_star_particle(num_gim);
                            Action_se_player("iron_1.wav", 50);
                            Action_object_dispose(num_gim);
                        }                   //着弾したらエフェクトを出して消滅。
                    }
                    break;
                // Amber fizz breaks on the frame it fires, increments break_cnt and disposes
                // itself.
                case 49:        //アンバーフィズ
                    i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                    ef.blender[i] = 1; ef.blend_pal[i] = 255;
                    Action_star_particle(num_gim);
                    Action_se_player("damage_2.wav");       //クラッシュ状態
                    break_cnt++;
                    Action_object_dispose(num_gim);
                    break;
                case 50:        //アモ
                    if (!obj.anima_grafixed[num_gim])
                        obj.anima_grafixed[num_gim] = true;
                    // Ammo cycles its handle through 1 to 4, ten frames each, by wrapping the
                    // counter at 40. For example count 25 gives 25 / 10 + 1 = 3.
                    if (obj.gimcnt[num_gim] >= 40)
                        obj.gimcnt[num_gim] = 0;
                    obj.handle[num_gim] = obj.gimcnt[num_gim] / 10 + 1;
                    break;
                case 51:        //大砲
                    // Cannon: frame 1 loads the target, hidden, weightless and invincible with
                    // controls locked for 40 frames. Status 12 becomes a landing, and any status
                    // other than 9 becomes 6.
                    if (obj.gimcnt[num_gim] == 1)
                    {       //プレイヤーを操作不能・非表示にして大砲に格納する。
                        obj.control_stop[num_obj] = true;
                        obj.control_count[num_obj] = 1; obj.control_limit[num_obj] = 40;
                        obj.move_count[num_gim] = 0; obj.draw[num_obj] = false; obj.gravity[num_obj] = false;
                        obj.invinsible[num_obj] = true; obj.inv_count[num_obj] = 1; obj.inv_limit[num_obj] = 40;
                        obj.vx[num_obj] = 0; obj.vy[num_obj] = 0;
                        if (obj.stat[num_obj] == 12)
                            obj.landing[num_obj] = true;
                        if (obj.stat[num_obj] != 9)
                        {
                            obj.stat[num_obj] = 6;
                            obj.move_count[num_obj] = 0;
                        }
                        Action_se_player("cannon_in.wav");
                    }
                    // Frame 28 fires the target at vy = -16 and Max_speed in the cannon's facing,
                    // still without gravity, with recoil and smoke effects.
                    if (obj.gimcnt[num_gim] == 28)
                    {
                        double x3 = obj.x[num_gim] - obj.x[current_player];
                        double y3 = obj.y[num_gim] - obj.y[current_player];
                        int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                        int panpot3 = 100 - (int)(distance3 / 16.0);
                        Action_se_player("cannon.wav", panpot3);
                        obj.handle[num_gim] = 0;
                        obj.vy[num_obj] = -16; obj.vx[num_obj] = Max_speed * obj.direct[num_gim];
                        obj.gravity[num_obj] = false;
                        obj.direct[num_obj] = obj.direct[num_gim];
                        obj.draw[num_obj] = true;
                        i = Action_objef_appear(num_gim, obj.handle[num_gim], obj.x[num_gim], obj.y[num_gim], 0, 0, obj.direct[num_gim], 9);
                        ef.follow[i] = true; ef.front[i] = true;
                        Action_effect_appear(num_gim, "shoot_smog.png", 0, obj.x[num_gim] + (16.0 * obj.direct[num_gim]),
                            obj.y[num_gim] - 16.0, 0, 0, 1);
                    }
                    // Through frame 27 the barrel animates on handle = count / 3 % 8, and the
                    // target is glued to the cannon's position and velocity. For example count 27
                    // gives 9 % 8 = 1.
                    if (obj.gimcnt[num_gim] <= 27)
                    {       //発射までプレイヤーを大砲に追従させる。
                        obj.handle[num_gim] = obj.gimcnt[num_gim] / 3 % 8;
                        obj.x[num_obj] = obj.x[num_gim]; obj.y[num_obj] = obj.y[num_gim];
                        obj.vx[num_obj] = obj.vx[num_gim]; obj.vy[num_obj] = obj.vy[num_gim];
                    }
                    // Gravity returns to the target on frame 36, and the effect ends on frame 40.
                    if (obj.gimcnt[num_gim] == 36)
                    {       //プレイヤーの重力開放
                        obj.handle[num_gim] = 0;
                        obj.gravity[num_obj] = true;
                    }
                    if (obj.gimcnt[num_gim] == 40)
                    {
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }
                    break;
                case 52:        //バンパー
                    // Bumper knocks the target away from its centre at speed 20 along the line
                    // between them. A target directly to the right gets an angle of 0, so vx = 20
                    // and vy = 0. One directly above gets -π/2, so vy = -20.
                    if (obj.gimcnt[num_gim] == 1)
                    {       //この効果はプレイヤーの停止が必要ないのでそのまま進む仕組み
                        speed_x = obj.x[num_obj] - obj.x[num_gim];
                        angle = Math.Atan2(obj.y[num_obj] - obj.y[num_gim], speed_x);
                        obj.vx[num_obj] = Math.Cos(angle) * 20;
                        obj.vy[num_obj] = Math.Sin(angle) * 20;     //ノックバックの算出
                        if (obj.stat[num_obj] >= 46)
                        {
                            obj.stat[num_obj] = 6;
                            obj.move_count[num_obj] = 0;
                        }
                        Action_se_player("banper.wav");
                        obj.handle[num_gim] = 1;
                        obj.move_count[num_gim] = 0;
                    }
                    if (obj.gimcnt[num_gim] == 4)
                        obj.handle[num_gim] = 2;
                    if (obj.gimcnt[num_gim] == 7)
                        obj.handle[num_gim] = 3;
                    if (obj.gimcnt[num_gim] == 12)
                    {       //終了
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        obj.handle[num_gim] = 0; obj.gimcnt[num_gim] = 0;
                        obj.vx[num_gim] = 0; obj.vy[num_gim] = 0;
                    }
                    // The bumper has no gravity and its own drift decays by the Friction factor
                    // each frame, snapping to 0 at 0.5 or below.
                    if (obj.gravity[num_gim])       //重力を切る
                        obj.gravity[num_gim] = false;

                    dist = Friction;
                    if (Math.Abs(obj.vx[num_gim]) > 0.5)
                        obj.vx[num_gim] = obj.vx[num_gim] * dist;
                    else
                        obj.vx[num_gim] = 0;
                    if (Math.Abs(obj.vy[num_gim]) > 0.5)
                        obj.vy[num_gim] = obj.vy[num_gim] * dist;
                    else
                        obj.vy[num_gim] = 0;
                    break;
                case 56:        //横方向発射台
                    // Horizontal launcher cancels near either stage edge, using the same bound as
                    // the defensive wall, or when the target touches a wall.
                    if (obj.x[num_gim] - 32 < 0 || obj.x[num_gim] + 32 > (stage_width + 1) * 32)
                    {   //端っこ状態だとキャンセル。
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }
                    if (obj.wallflag[num_obj] >= 1)
                    {       //壁に当たっているとキャンセル
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }

                    if (obj.gimcnt[num_gim] <= 1)
                    {
                        // Frame 1 snaps the target onto the launcher and shoots it at Max_speed in
                        // the target's own facing. The target's controls are locked for 6 frames
                        // and it is invincible for 12.
                        obj.x[num_obj] = obj.x[num_gim]; obj.y[num_obj] = obj.y[num_gim];
                        obj.vx[num_obj] = Max_speed * obj.direct[num_obj]; obj.vy[num_obj] = 0;
                        obj.control_stop[num_obj] = true;
                        obj.control_count[num_obj] = 1; obj.control_limit[num_obj] = 6;
                        obj.invinsible[num_obj] = true; obj.inv_count[num_obj] = 1; obj.inv_limit[num_obj] = 12;
                        double x3 = obj.x[num_gim] - obj.x[current_player];
                        double y3 = obj.y[num_gim] - obj.y[current_player];
                        int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                        int panpot3 = 100 - (int)(distance3 / 16.0);
                        Action_se_player("swing.wav", panpot3);
                        Action_se_player("cannon.wav", panpot3);
                    }
                    // vy is held at 0 for frames 1 to 12 so the shot flies level. Frame 12
                    // restores gravity and ends.
                    if (obj.gimcnt[num_gim] >= 1 && obj.gimcnt[num_gim] <= 12)
                        obj.vy[num_obj] = 0;
                    if (obj.gimcnt[num_gim] >= 12)
                    {
                        obj.gravity[num_obj] = true;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                    }
                    break;
                case 57:        //縦方向発射台
                    if (obj.x[num_gim] - 32 < 0 || obj.x[num_gim] + 32 > (stage_width + 1) * 32)
                    {   //端っこ状態だとキャンセル。
                        obj.handle[num_gim] = 0;
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }

                    // Vertical launcher cancels if either the target or the launcher is on the
                    // ground.
                    if (obj.land[num_obj])
                    {
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }

                    if (obj.land[num_gim])
                    {
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                        return;
                    }

                    if (obj.gimcnt[num_gim] <= 1)
                    {
                        obj.x[num_obj] = obj.x[num_gim]; obj.y[num_obj] = obj.y[num_gim];
                        obj.vx[num_obj] = 0;
                        obj.control_stop[num_obj] = true;
                        obj.control_count[num_obj] = 1; obj.control_limit[num_obj] = 6;
                        obj.invinsible[num_obj] = true; obj.inv_count[num_obj] = 1; obj.inv_limit[num_obj] = 12;
                        // The launch direction follows the target's current vertical motion:
                        // rising targets go up at -16, while still or falling ones go down at
                        // Max_speed. This is re-applied every frame through frame 12.
                        if (obj.vy[num_obj] < 0)
                            obj.vy[num_obj] = -16;
                        if (obj.vy[num_obj] >= 0)
                            obj.vy[num_obj] = Max_speed;
                        double x3 = obj.x[num_gim] - obj.x[current_player];
                        double y3 = obj.y[num_gim] - obj.y[current_player];
                        int distance3 = (int)Math.Sqrt(x3 * x3 + y3 * y3);
                        int panpot3 = 100 - (int)(distance3 / 16.0);
                        Action_se_player("swing.wav", panpot3);
                        Action_se_player("cannon.wav", panpot3);
                    }
                    if (obj.gimcnt[num_gim] >= 1 && obj.gimcnt[num_gim] <= 12)
                    {
                        if (obj.vy[num_obj] < 0)
                            obj.vy[num_obj] = -16;
                        if (obj.vy[num_obj] >= 0)
                            obj.vy[num_obj] = Max_speed;
                    }
                    if (obj.gimcnt[num_gim] >= 12)
                    {
                        obj.gimcnt[num_gim] = 0;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                    }
                    break;
                case 58:        //レッツゴーリアルルート
                    // Real-route emitter acts when the count is 1 modulo 120, then subtracts 120.
                    // The counter therefore runs from -119 back up to 1, giving one action every
                    // 120 frames.
                    if (obj.gimcnt[num_gim] % 120 == 1)
                    {   //120フレームごとに行動する
                        obj.gimcnt[num_gim] -= 120;

                        if (!(obj.y[num_gim] < cam_y) && !(cam_y + window_y < obj.y[num_gim]) && !(obj.x[num_gim] < cam_x) && !(cam_x + window_x < obj.x[num_gim]))
                        {       //風。時間で消える。
                            // The rainbow wind travels at 4 px per frame. Its hit does no damage
                            // (power 0) and lasts 600 frames.
                            i = Action_beffect_appear(-1, "rainbow_wind.png", 0, obj.x[num_gim] + (32 * obj.direct[num_gim]), 
                                obj.y[num_gim], obj.direct[num_gim] * 4, 0, obj.direct[num_gim], "", "kiseki_obj", 59.ToString(), true, false);
                            ef.blender[i] = 1; ef.blend_pal[i] = 128; ef.animanual[i] = true;
                            j = Action_hit_appear(3, i, 3, 0, 0, 32, 32, 600); hit.power[j] = 0;   //ダメージを与えず突破する
                        }
                    }
                    break;
                case 59:        //レッツゴーリアルビット
                    // Real bit plays its appear animation by stepping the handle down on frames 3,
                    // 5 and 7 while it is above 0. It steps the handle up on odd frames from 55
                    // and is disposed on frame 60.
                    if (obj.gimcnt[num_gim] != 1 && obj.gimcnt[num_gim] <= 7 && obj.gimcnt[num_gim] % 2 == 1 && obj.handle[num_gim] > 0)
                        obj.handle[num_gim]--;      //出現アニメーション
                    if (obj.gimcnt[num_gim] >= 55 && obj.gimcnt[num_gim] % 2 == 1)
                        obj.handle[num_gim] += 1;
                    if (obj.gimcnt[num_gim] == 60)      //消滅用終了
                        Action_object_dispose(num_gim);
                    break;
                case 62:        //カオススフィア
                    // Chaos sphere keeps its lifetime at 0 while carried. It bounces at vy = -10
                    // on landing and reverses on walls.
                    if (obj.carried[num_gim] != -1)
                        obj.gimcnt[num_gim] = 0;

                    if (obj.landing[num_gim])
                        obj.vy[num_gim] = -10;

                    if (obj.wallflag[num_gim] >= 1)             //壁に当たったら反転
                        obj.vx[num_gim] *= -1;

                    // An upright effect is redrawn every 4 frames over the sphere so it appears to
                    // roll.
                    if (obj.gimcnt[num_gim] % 4 == 1)       //エフェクトを直立させ続けて転がしてる様に見せてます。
                    {
                        i = Action_effect_appear(num_gim, "chaosphere.png", 0, obj.x[num_gim], obj.y[num_gim],
                            obj.direct[num_gim], 0, 0, 0, -1);
                        ef.blender[i] = 1; ef.blend_pal[i] = 128;
                    }

                    // Once free it lasts 300 frames before vanishing.
                    if (obj.gimcnt[num_gim] >= 300)     //時間切れで消滅
                    {
                        i = Action_effect_appear(-1, "bullet_erase.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                        ef.blender[i] = 1; ef.blend_pal[i] = 255;
                        Action_object_dispose(num_gim);
                    }
                    else
                    {
                        num_obj = Action_gimmick_hit(num_gim);      //プレイヤー及びプレイヤーの弾にヒットすると破壊
                        if (num_obj != -1)
                        {
                            // It breaks on a player shot, or on the player unless it is the
                            // phantom object, releasing an 80 by 80 blast of power 4.
                            if (obj.element[num_obj] == (short)Elements.PLAYER_SHOT || (obj.element[num_obj] == (short)Elements.PLAYER && phantom_obj != num_gim))
                            {
                                i = Action_effect_appear(-1, "bullet_erase.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                                ef.blender[i] = 1; ef.blend_pal[i] = 255;
                                j = Action_hit_appear(obj.element[num_gim], i, 3, 0, 0, 80, 80, 12);
                                hit.el_vx[j] = 10 * obj.direct[num_gim];
                                hit.el_vy[j] = -5;
                                hit.power[j] = 4;
                                Action_object_dispose(num_gim);
                            }
                        }
                    }
                    break;
                case 63:        //時限爆弾
                    // Time bomb disarms if it reaches count 1 while not held. Once armed it keeps
                    // ticking even after being dropped.
                    if (obj.carried[num_gim] == -1 && obj.gimcnt[num_gim] == 1)
                    {       //保持されていない状態では起動を解除
                        obj.gimcnt[num_gim] = 0;
                        obj.gimmickrun[num_gim] = false;
                    }
                    else
                    {
                        if (obj.gimcnt[num_gim] == 1)
                            Action_se_player("noize.wav");

                        // The fuse sprite advances on counts 85, 95 and 105. On count 115 the bomb
                        // explodes with a 128 by 128 blast that launches 20 px upward with power
                        // 8.
                        if (obj.gimcnt[num_gim] >= 76 && obj.gimcnt[num_gim] <= 105 && obj.gimcnt[num_gim] % 10 == 5)
                            obj.handle[num_gim] += 1;

                        if (obj.gimcnt[num_gim] == 115)
                        {   //時間経過で自爆。
                            i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                            ef.blender[i] = 1; ef.blend_pal[i] = 255;
                            Action_star_particle(num_gim);
                            j = Action_hit_appear(obj.element[num_gim], i, 3, 0, 0, 128, 128, 12);
                            hit.el_vx[j] = 10 * obj.direct[num_gim];
                            hit.el_vy[j] = -20;
                            hit.power[j] = 8;
                            hit.type[j] = 3;
                            Action_se_player("bomb_2.wav");
                            Action_object_dispose(num_gim);
                        }

                        // A player shot sets it off early with a 128 by 128 blast of power 4.
                        num_obj = Action_gimmick_hit(num_gim);
                        if (num_obj != -1 && obj.element[num_obj] == (short)Elements.PLAYER_SHOT)
                        {
                            i = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num_gim], obj.y[num_gim], 0, 0, 1);
                            ef.blender[i] = 1; ef.blend_pal[i] = 255;
                            Action_star_particle(num_gim);
                            j = Action_hit_appear(obj.element[num_gim], i, 3, 0, 0, 128, 128, 12);     //撃たれた時の爆発
                            hit.el_vx[j] = 10 * obj.direct[num_gim];
                            hit.el_vy[j] = -5;
                            hit.power[j] = 4;
                            Action_se_player("bomb_2.wav");
                            Action_object_dispose(num_gim);
                        }
                    }
                    break;
            }

            // Only gimmicks still active advance their counter, so any branch that cleared
            // function keeps its last gimcnt until triggered again.
            if (obj.function[num_gim]) obj.gimcnt[num_gim]++;

        }
    }
}
