/*
 * Runs one frame of movement and input handling for a player-controlled object, addressed by its
 * index into the parallel obj arrays. Action_movewalk is the driver: it calls the shared and
 * per-id pre-actions, ability use, the craft menu, fall detection, replication, grab/throw, dash
 * and walking acceleration, then the per-id key handlers. Most helpers return -1 to end the
 * object's frame early, so their order decides which input wins. State is shared through the obj
 * fields, the hitkey and trigger key arrays, the replicate_id slot, phantom_obj, Money and the
 * craft cursor. Timed poses rely on move_count being advanced between calls.
 */
using System;
using DxLibDLL;

//-------------------------------------------------------------
//──────────────────────────────
//ゲームの進行を管理するクラス
//──────────────────────────────

namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// Every step reads and writes obj fields at index num. Any helper that returns -1 stops
        /// the rest of the frame, so a later step never sees input that an earlier step already
        /// used.
        /// </summary>
        private void Action_movewalk(int num)
        {
            // spd scales every acceleration step below. At 1.0 each frame of holding an arrow adds
            // 0.5 to vx. mspd stays 0.0 unless an arrow is held.
            double spd = 1.0;
            double mspd = 0.0;

            int code;
            // Action_commonact runs for every id before the per-id dispatch. A -1 from it skips
            // all movement this frame.
            code = Action_commonact(num);
            if (code == -1) {
                return;
            }
            // Ids 0 and 4 share one handler. Ids without a case get code 0 and carry on through
            // the common movement.
            switch (obj.id[num])
            {
                case 0:
                case 4:
                    code = Action_mw_elsapact(num);
                    break;
                case 1:
                    code = Action_mw_dolceact(num);
                    break;
                case 3:
                    code = Action_mw_tailact(num);
                    break;
                case 5:
                    code = Action_mw_miliact(num);
                    break;
                case 6:
                    code = Action_mw_drakact(num);
                    break;
                case 7:
                    code = Action_mw_kurousact_Nd(num);
                    break;
                case 8:
                    code = Action_mw_kurousact_Ea(num);
                    break;
                default:
                    code = 0;
                    break;
            }
            if (code == -1) { 
                return; 
            }
            // Drops the carrier's link when the held object no longer names a carrier (its carried
            // entry is -1). This keeps take_id from pointing at something another step has
            // released.
            if (obj.take_id[num] >= 0 && obj.carried[obj.take_id[num]] == -1)
            {
                obj.take_id[num] = -1;
            }

            // While ability_run is set, Action_ability_use owns the frame whenever it returns -1.
            if(obj.ability_run[num]){
                code = Action_ability_use(num);
                if (code == -1)
                {
                    return;
                }
            }

            // Only id 1 with empty hands reaches the craft menu. Action_Craft returns -1 for as
            // long as the menu is open, which freezes the rest of the input.
            if (obj.id[num] == 1 && obj.take_id[num] == -1)
            {
                //ここにウェポン・ゼノウレアのクラフト機構を挟む
                code = Action_Craft(num);
                if (code == -1)
                {
                    return;
                }
            }
            // The pending object is disposed once, and the index is then reset to -1 so a later
            // frame does not dispose it again.
            if (pre_phantom_obj != -1)
            {
                Action_object_dispose(pre_phantom_obj);
                pre_phantom_obj = -1;
            }
            // The switch to stat 6 happens only on the first frame of positive vy, because stat 6
            // or 10 already blocks it. move_count restarts at 0 so the fall is timed from zero.
            if (obj.vy[num] > 0.0 && obj.stat[num] != 6 && obj.stat[num] != 10)
            {
                //…落下速度がプラスの値になっており…
                //…自身が落下状態でなかった場合…
                obj.stat[num] = 6;
                obj.move_count[num] = 0;

                //携帯物
                int chk=0;
                // chk is 0 when nothing is held. Otherwise it is the held object's id, which lets
                // holding an id 37 object grant the extra jump as well.
                if (obj.take_id[num] != -1)
                {
                    chk = obj.id[obj.take_id[num]];
                }
                //壁キック処理
                if (
                    obj.id[num] == 1 ||
                    obj.id[num] == 6 ||
                    obj.id[num] == 7 ||
                    obj.id[num] == 8 ||
                    chk == 37

                    )
                {
                    // Ids 1, 6, 7 and 8, or anyone holding id 37, get one extra jump when the fall
                    // begins. Only a jump_num of 0 is raised to 1, so a larger value is never
                    // lowered.
                    if (obj.jump_num[num] == 0)
                    {
                        obj.jump_num[num] = 1;
                    }
                }
            }

            //操作制御の切り替え
            if (control_stop || obj.control_stop[num])
            {
                // When control is locked globally or for this object, only friction runs.
                // Replication, grabbing, dashing and key handling are all skipped.
                Action_Frict(num);
                return;
            }
            // Stat 30 is entered only by the replication start below. Action_replicator returns -1
            // on every path, so the object does nothing else until the replicator puts it back in
            // stat 0.
            if (obj.stat[num] == 30)
            {
                code = Action_replicator(num);
                if (code == -1)
                {
                    return;
                }
            }

            //複製活動
            if (hitkey[30] == 1 && trigger[30] == 1 && obj.take_id[num] == -1 && replicate_id[repslot] != -1 && obj.id[num] == 0)
            {
                // Replication needs id 0, empty hands and a filled slot. When Action_copyability
                // returns true, ability use is switched on and the frame ends.
                if (Action_copyability(num))
                {
                    //能力を複製出来なかった場合は設置をする
                    obj.ability_run[num] = true;

                    return;
                }
                else
                {
                    // Starts the stat 30 replication sequence. The object is invincible for 36
                    // frames, floats and stands still. move_count is reset so the replicator's
                    // steps at counts 1, 16 and 35 run from the beginning.
                    obj.stat[num] = 30;
                    obj.move_count[num] = 0;
                    obj.invinsible[num] = true;
                    obj.inv_limit[num] = 36;
                    obj.inv_count[num] = 1;
                    obj.gravity[num] = false;
                    obj.vx[num] = 0;
                    obj.vy[num] = 0;
                    return;
                }
            }

            //複製対象の破棄
            if (hitkey[32] == 1 && trigger[32] == 1 && replicate_id[repslot] != -1)
            {
                // Key 32 throws away the current replicate slot, whether or not anything is held.
                Action_copytrash(num);
            }

            //掴む・投げる
            code = Action_take(num);//ここで書くとobj.vx(vy)重複しないで済む
            // Action_take returns -1 while the grab or throw pose lasts and on any frame it
            // grabbed or threw. Dash and walking input then wait until the pose ends.
            if (code == -1)
            {
                return;
            }

            //ダッシュ
            if (hitkey[DX.KEY_INPUT_LEFT] == 1 || hitkey[DX.KEY_INPUT_RIGHT] == 1)
            {
                //ダッシュ反応を付与する
                if (obj.stat[num] == 0)
                {
                    // Holding an arrow from stat 0 picks the moving stat from the mode: mode 0
                    // walks (stat 1) and mode 2 dashes (stat 2).
                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }
                }
                // Double-tap dash. A first press in stat 1 sets dashcnt to 1, releasing both
                // arrows turns it into 2, and pressing again while walking enters dash mode 2.
                // Example: tap on frame 0, release on frame 5, press on frame 10, and the dash
                // starts. If the second press comes after dashflame reaches 20, the counters have
                // been cleared and it counts as a new first tap.
                if (button_dash == 0) //顕現ダッシュの処理
                {
                    if (obj.dashcnt[num] == 0)
                    {
                        if (trigger[DX.KEY_INPUT_LEFT] == 1 || trigger[DX.KEY_INPUT_RIGHT] == 1)
                        {
                            if (obj.stat[num] == 1)
                            {
                                obj.dashcnt[num] = 1;
                            }
                        }
                    }
                    // The dash sets flict so that Action_Frict slides the object down gradually
                    // instead of stopping it at once.
                    if (obj.dashcnt[num] == 2 && obj.stat[num] == 1)
                    {
                        obj.stat[num] = 2;
                        obj.mode[num] = 2;
                        obj.flict[num] = true;
                        obj.dashcnt[num] = 0;
                        obj.dashflame[num] = 0;
                    }
                }
                else //実験したかった事
                {
                    // In the other control scheme, holding X while an arrow is held switches
                    // between dash mode 2 and walk mode 0 directly. Releasing X drops back to stat
                    // 1 without friction sliding.
                    if (hitkey[DX.KEY_INPUT_X] == 1 && obj.mode[num] == 0)
                    {
                        obj.stat[num] = 2;
                        obj.mode[num] = 2;
                        obj.flict[num] = true;
                        obj.dashcnt[num] = 0;
                        obj.dashflame[num] = 0;
                    }
                    if (hitkey[DX.KEY_INPUT_X] == 0 && obj.mode[num] == 2)
                    {
                        obj.stat[num] = 1;
                        obj.mode[num] = 0;
                        obj.flict[num] = false;
                    }
                }
            }
            else
            {
                // The release between taps is what arms the second tap.
                if (obj.dashcnt[num] == 1)
                {
                    obj.dashcnt[num] = 2;
                }
            }
            // dashflame counts the frames since the first tap. At 20 both counters reset, which
            // closes the double-tap window.
            if (obj.dashcnt[num] >= 1)
            {
                obj.dashflame[num]++;
                if (obj.dashflame[num] >= 20)
                {
                    obj.dashflame[num] = 0;
                    obj.dashcnt[num] = 0;
                }
            }

            if (obj.mode[num] == 2)
            {
                spd = 1.0;
            }

            //移動加減速処理
            if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
            {
                // The facing changes only while walking or dashing. Id 3 also keeps its facing
                // while slidecnt is nonzero.
                if (obj.stat[num] == 1 || obj.stat[num] == 2)
                {
                    //tailの減速中の転身禁止処理
                    if (obj.id[num] != 3 || obj.slidecnt[num] == 0)
                    {
                        obj.direct[num] = 1;
                    }
                }

                // Acceleration is added before the cap check, so vx can exceed mspd for a moment
                // within the frame.
                obj.vx[num] += 0.5 * spd;

                if (obj.mode[num] == 0)
                {
                    mspd = 3.0;
                }
                if (obj.mode[num] == 2 || obj.mode[num] == 5)
                {
                    mspd = 6.0;
                }

                // Mode 0 caps at 3.0, while mode 2 and mode 5 cap at 6.0. Above the cap on the
                // ground, twice the step is removed, a net -0.5 per frame; in the air only one
                // step is removed, so speed is held. Example: entering mode 0 at 6.0 on the ground
                // gives 6.5, then 5.5, and so on downward. In the air it stays at 6.0.
                if (obj.vx[num] > mspd && obj.land[num] == true)
                {
                    obj.vx[num] -= 0.5 * spd * 2.0;
                }

                if (obj.vx[num] > mspd && obj.land[num] != true)
                {
                    obj.vx[num] -= 0.5 * spd;
                }

                //振動抑止
                if (mspd - 0.5 * spd < obj.vx[num] && obj.vx[num] < mspd + 0.5 * spd)
                {
                    // A vx within half a step of the cap snaps onto it, so it does not bounce
                    // across the limit.
                    obj.vx[num] = mspd;
                }
            }
            else if (hitkey[DX.KEY_INPUT_LEFT] == 1)
            {
                if (obj.stat[num] == 1 || obj.stat[num] == 2)
                {
                    //tailの減速中の転身禁止処理
                    if (obj.id[num] != 3 || obj.slidecnt[num] == 0)
                    {
                        obj.direct[num] = -1;
                    }
                }

                obj.vx[num] += -0.5 * spd;

                if (obj.mode[num] == 0 || obj.mode[num] == 5)
                {
                    mspd = -3.0;
                }
                if (obj.mode[num] == 2)
                {
                    mspd = -6.0;
                }

                if (obj.vx[num] < mspd && obj.land[num] == true)
                {
                    obj.vx[num] += 0.5 * spd * 2.0;
                }

                if (obj.vx[num] < mspd && obj.land[num] != true)
                {
                    obj.vx[num] += 0.5 * spd;
                }

                //振動抑止
                if (mspd - 0.5 * spd < obj.vx[num] && obj.vx[num] < mspd + 0.5 * spd)
                {
                    obj.vx[num] = mspd;
                }
            }
            else
            {
                // With no arrow held, Action_Frict either stops a walk at once or slides a dash
                // down.
                Action_Frict(num);
            }

            // The per-id key handlers run last, after walking has set vx, so jumps and kicks can
            // override this frame's movement.
            switch (obj.id[num])
            {
                case 0:
                case 4:
                    Action_mw_elsapakey(num, spd);
                    break;
                case 1:
                    Action_mw_dolcekey(num, spd);
                    break;
                case 3:
                    Action_mw_tailkey(num, spd);
                    break;
                case 5:
                    Action_mw_miliakey(num, spd);
                    break;
                case 6:
                    Action_mw_drakey(num, spd);
                    break;
                case 7:
                    Action_mw_kurousakey_Nd(num, spd);
                    break;
                case 8:
                    Action_mw_kurousakey_Ea(num, spd);
                    break;
            }
        }

        /// <summary>
        /// Spawns a life.png effect 32 px above the object, thrown back and up at (-4 * direct, -4)
        /// with gravity, plays a sound and empties the current replicate slot. Returns the effect
        /// index.
        /// </summary>
        private int Action_copytrash(int num)
        {
            int eft=Action_effect_appear(num, "life.png", 0, obj.x[num], obj.y[num] - 32, -4 * obj.direct[num], -4, 0);
            ef.gravity[eft] = true;
            Action_se_player("lostelem.wav");
            replicate_id[repslot] = -1;
            return eft;
        }
        //掴む・投げる
        private int Action_take(int num)
        {
            // Stat 22 is the grab pose set when something is picked up. The object is pinned on
            // the ground and returns to stat 0 when move_count is exactly 20. Until then every
            // call returns -1.
            if(obj.stat[num]==22){
                if(obj.land[num]){
                    obj.vx[num]=0;
                }
                if(obj.move_count[num]==20){
                    obj.stat[num]=0;
                }
                return -1;
            }
            // A grab is tried only on Z without UP, with empty hands and for any id but 8. A
            // successful grab ends the frame in the grab pose.
            if ((trigger[DX.KEY_INPUT_Z] == 1) && hitkey[DX.KEY_INPUT_UP]==0 && obj.take_id[num] == -1&& obj.id[num]!=8)
            {
                //携帯していなかった場合の処理
                if (Action_gimmick_take(num))
                {
                    return -1;
                }
            }

            // Copying the carrier's velocity onto the held object makes it move along with the
            // carrier.
            if (obj.take_id[num] >= 1)
            {
                //発見物が陽の子だったら
                obj.vx[obj.take_id[num]] = obj.vx[num];
                obj.vy[obj.take_id[num]] = obj.vy[num];

            }
            // Stat 23 is the throw recovery set below. It lasts until move_count reaches 10 and
            // keeps the object still on the ground.
            if(obj.stat[num]==23){
                if(obj.land[num]){
                    obj.vx[num]=0;
                }
                if(obj.move_count[num]>=10){
                    obj.stat[num]=0;
                }
                return -1;
            }
            //存在消失した存在を分離する処理
            if (obj.take_id[num] >= 0 && obj.exist[obj.take_id[num]] == false)
            {
                // Both sides of the link are cleared when the held object has stopped existing, so
                // the throw branch never touches a dead slot.
                obj.carried[obj.take_id[num]] = -1;
                obj.take_id[num] = -1;
            }

            //…ボタンを押して掴んでいた場合…
            //ここは、携帯状態であった場合の処理
            if (trigger[DX.KEY_INPUT_Z] == 1 && obj.take_id[num] >= 0)
            {
                // Base throw: 5 px per frame forward plus the carrier's own vx, rising at -1.
                // Later branches override this in order: UP, then an arrow, then DOWN.
                obj.vx[obj.take_id[num]] = 5.0 * obj.direct[num] + obj.vx[num];
                obj.vy[obj.take_id[num]] = -1.0;
                //エルザ向けの、上投げ処理
                if (hitkey[DX.KEY_INPUT_UP] == 1)
                {
                    // Up-throw: no forward push, only the carrier's vx, launched at -20.
                    obj.vx[obj.take_id[num]] = 0.0 + obj.vx[num];
                    obj.vy[obj.take_id[num]] = -20.0;
                }
                if (hitkey[DX.KEY_INPUT_LEFT] == 1 || hitkey[DX.KEY_INPUT_RIGHT] == 1)
                {
                    // With an arrow held, the throw adds 12.5 forward and one more unit of rise.
                    // Example: facing right at vx 3 gives 5 + 3 + 12.5 = 20.5 with vy -2.
                    obj.vx[obj.take_id[num]] += 12.5 * obj.direct[num];
                    obj.vy[obj.take_id[num]] --;//ジャンプの丸め誤差補正
                }
                if (hitkey[DX.KEY_INPUT_DOWN] == 1)
                {
                    // Down-throw overrides the others. The object is moved to the carrier's height
                    // and driven down at 12.5, and an airborne carrier gets a small upward nudge
                    // of -1 on vy.
                    obj.vx[obj.take_id[num]] = obj.vx[num];
                    obj.vy[obj.take_id[num]] = 12.5;
                    obj.y[obj.take_id[num]] = obj.y[num];

                    if(!obj.land[num]){
                        obj.vy[num]--;
                    }
                }
                // The carrier enters throw recovery. The thrown object is invincible for 30 frames
                // and falls again if it was floating while held.
                obj.stat[num] = 23;
                obj.move_count[num] = 0;
                obj.inv_limit[obj.take_id[num]] = 30;
                obj.inv_count[obj.take_id[num]] = 1;
                obj.invinsible[obj.take_id[num]] = true;
                if (obj.gravity[obj.take_id[num]] == false)
                {
                    obj.gravity[obj.take_id[num]] = true;
                }

                //徒手にて行われ得る攻撃エフェクト
                C_write("take_id = [" + obj.take_id[num] + "]\n");
                // Attaches a hit to the thrown object, sized by its collision box and using the
                // thrower's element. The hit is stored in s_hit_id and given a push of 10 * direct
                // and power 6.
                obj.s_hit_id[num] = Action_hit_appear(
                    obj.element[num], obj.take_id[num],
                    (int)temp_hit_tbl.fromstan, 0, 0, obj.col_x[obj.take_id[num]], obj.col_y[obj.take_id[num]], 25
                    );
                hit.el_vx[obj.s_hit_id[num]] = 10 * obj.direct[num];
                hit.el_vy[obj.s_hit_id[num]] = 0;
                hit.power[obj.s_hit_id[num]] = 6;

                // Action_holdend reads obj.take_id[num], so it has to run before the link is
                // cleared just below.
                if(gm_data.holdrun[obj.id[obj.take_id[num]]]){
                    Action_holdend(num);
                }

                // Unlinking both sides completes the release. Returning -1 keeps walking input
                // from running on the throw frame.
                obj.carried[obj.take_id[num]] = -1;
                obj.take_id[num] = -1;
                Action_se_player("throw.wav");

                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Only a held id 31 has an end-of-hold effect. It turns gravity back on for the carrier
        /// num, not for the held object.
        /// </summary>
        private void Action_holdend(int num)
        {
            int id=obj.id[obj.take_id[num]];
            switch(id)
            {
                case 31:
                if(obj.gravity[num]==false){
                    obj.gravity[num]=true;
                }
                break;
            }
        }

        /// <summary>
        /// Runs the craft menu for id 1. While it is open, every call returns -1 and applies
        /// friction, and the cursor, decide and cancel keys drive it. When it is closed, key A
        /// opens it.
        /// </summary>
        private int Action_Craft(int num)
        {
            int i;
            // The menu has recipe_num entries plus one extra replication entry at index recipe_num
            // when the slot is filled. If the slot is empty, a cursor left on that extra index is
            // moved back to 0.
            int n=recipe_num;
            if (replicate_id[repslot] != -1)
            {
                n++;
            }
            else
            {
                if (craft_cursor >= recipe_num)
                {
                    craft_cursor = 0;
                }
            }
            // think_fade counts from 1 up to 30 after the menu opens and then stops.
            if (obj.think_fade[num] >= 1 && obj.think_fade[num] <= 29)
            {
                obj.think_fade[num]++;
            } 
            //文字回転用
            if (1 <= obj.circle_move[num] && obj.circle_move[num] <= 14)
            {
                // circle_move animates the cursor turn. Going right it counts 1 up to 15 and is
                // then cleared to 0. Going left it counts 14 down to 0. Both take 14 frames.
                if (obj.circle_right[num])
                {
                    obj.circle_move[num]++;
                }
                if (!obj.circle_right[num])
                {
                    obj.circle_move[num]--;
                }
            }

            if (obj.circle_move[num] == 15)
            {
                obj.circle_move[num] = 0;
            }

            if (obj.crafting[num])
            {
                //クラフト中
                if (trigger[Key_decide[decan_reverse]] == 1)
                {
                    //クラフトと、複製の類

                    //クラフト処理
                    //craft_cursor==recipe_num==複製可能時のみ精製される物
                    i = recipe_table[craft_cursor];
                    // The replication entry costs a flat 20 Money. When Money is short, the cancel
                    // sound plays and the menu stays open, because crafting is still true.
                    if (craft_cursor == recipe_num)
                    {
                        if (20 > Money)
                        {
                            //所持金20未満の時にはクラフトに失敗するようにする
                            Action_se_player("cansel_1.wav");
                            return -1;

                        }

                        //複製処理
                        int topel = replicate_id[repslot];
                        // The copy appears 80 px above the crafter, without collision and with
                        // Nomateria set, and the menu closes.
                        int temp = Action_gimmick_set(topel, obj.x[num], obj.y[num] - 80, gm_data.col_x[topel], gm_data.col_y[topel]);
                        obj.direct[temp] = obj.direct[num];
                        obj.collide[temp] = false;
                        obj.Nomateria[temp] = true;
                        obj.crafting[num] = false;
                        // Gimmicks marked copytake are put straight into the crafter's hands in
                        // the grab pose. Their function flag is set when they are hold-run types.
                        if (gm_data.copytake[topel] && obj.take_id[num] == -1)
                        {
                            obj.take_id[num] = temp;
                            obj.carried[temp]=num;
                            obj.gravity[temp] = false;
                            obj.vx[temp] = 0.0;
                            obj.vy[temp] = 0.0;
                            obj.stat[num] = 22;
                            obj.move_count[num] = 0;
                            if (gm_data.holdrun[topel])
                            {
                                obj.function[temp]=true;
                            }
                            //氷枷のset音
                            Action_se_player("swing.wav");
                        }
                        Action_gimmick_setup_runner(temp);

                        //20ゴルダ支払い
                        Money -= 20;

                        Action_se_player("decide.wav");
                    }
                    else
                    {
                        // Action_craft_chcecker must pass before anything spawns. On failure the
                        // menu stays open and nothing is spent.
                        if (!Action_craft_chcecker(i))
                        {
                            //所持不足で生産出来なかった場合の処理
                            Action_se_player("cansel_1.wav");

                            return -1;
                        }
                        // Craft type 4 spawns a gimmick in the same way as replication. Type 6
                        // spawns a material and passes the cursor to Action_recipe_sub. Any other
                        // type spawns nothing here but still uses up its materials.
                        if (mt_data.craft_type[i] == 4)
                        {
                            //生物対象の内容物回りの処理
                            int topel = mt_data.craft_id[i];
                            int temp = Action_gimmick_set(topel, obj.x[num], obj.y[num] - 80, gm_data.col_x[topel], gm_data.col_y[topel]);
                            obj.direct[temp] = obj.direct[num];
                            obj.Nomateria[temp] = true;
                            obj.collide[temp] = false;
                            if (gm_data.copytake[topel] && obj.take_id[num] == -1)
                            {
                                obj.take_id[num] = temp;
                                obj.carried[temp]=num;
                                obj.gravity[temp] = false;
                                obj.vx[temp] = 0.0;
                                obj.vy[temp] = 0.0;
                                obj.stat[num] = 22;
                                obj.move_count[num] = 0;
                                if (gm_data.holdrun[topel])
                                {
                                    obj.function[temp]=true;
                                }
                                //氷枷のset音
                                Action_se_player("swing.wav");
                            }

                            Action_gimmick_setup_runner(temp);
                        }
                        if (mt_data.craft_type[i] == 6)
                        {
                            //複製
                            int topel = mt_data.craft_id[i];
                            Action_material_set(topel, obj.x[num], obj.y[num] - 80, mt_data.col_x[topel], mt_data.col_y[topel]);

                            Action_recipe_sub((short)craft_cursor);
                        }
                        //クラフト処理
                        obj.crafting[num] = false;
                        // Costs are deducted only after the spawn, and only on the success path
                        // checked above.
                        Action_craft_consapt(i);

                        Action_se_player("decide.wav");
                    }
                }
                // The cursor wraps around. Example: with n = 3, pressing left at 0 moves to 2, and
                // pressing right at 2 moves to 0.
                if (trigger[DX.KEY_INPUT_LEFT] == 1)
                {
                    craft_cursor--;
                    if (craft_cursor < 0)
                    {
                        craft_cursor = n-1;
                    }

                    // Reversing direction restarts the turn animation from its starting value for
                    // the new direction.
                    if(!obj.circle_right[num]){
                        obj.circle_move[num]=0;
                    }
                    obj.circle_right[num]=false;

                    if(obj.circle_move[num]==0){
                        obj.circle_move[num]=14;
                    }
                    //カーソル音
                    Action_se_player("select_3.wav");

                }
                if (trigger[DX.KEY_INPUT_RIGHT] == 1)
                {
                    craft_cursor++;
                    if (craft_cursor >= n)
                    {
                        craft_cursor = 0;
                    }

                    if(obj.circle_right[num]){
                        obj.circle_move[num]=0;
                    }
                    obj.circle_right[num]=true;

                    if(obj.circle_move[num]==0){
                        obj.circle_move[num]=1;
                    }
                    //カーソル音
                    Action_se_player("select_3.wav");
                }

                // Cancel only closes the menu. The -1 below still holds back the rest of that
                // frame.
                if (trigger[Key_cancel[decan_reverse]] == 1)
                {
                    obj.crafting[num] = false;
                    //キャンセル音
                    Action_se_player("swing.wav");

                }
                //停止処理
                Action_Frict(num);
                // Friction still runs so the crafter slides to a stop while choosing.
                return -1;
            }
            else
            {
                // The menu opens only if at least one recipe exists. think_fade starts at 1 so its
                // count runs up to 30.
                if (trigger[DX.KEY_INPUT_A] == 1 && recipe_num > 0)
                {
                    obj.crafting[num] = true;
                    obj.think_fade[num] = 1;
                    //確認音
                    Action_se_player("swing.wav");
                }
            }
            return 0;
        }

        /// <summary>
        /// 素材と主要アイテムが足りていて、制作が可能かチェックする
        /// </summary>
        private bool Action_craft_chcecker(int id)
        {

            // Walks up to 8 requirement slots of row id. Code 0 ends the list, code 1 means Money,
            // and any other code is an index into mat.material_num. An empty list passes. Example:
            // a cost of 50 with Money 40 fails.
            bool ret = true;

            for (int i = 0; i < 8; i++)
            {
                int ownid;
                if (i >= mt_data.craft_material.Length)
                {
                    break;
                }
                ownid = mt_data.craft_material[id, i];
                if (ownid == 0)
                {
                    break;
                }

                // The Money requirement passes when the cost is at most Money, so an exact amount
                // is enough.
                if (ownid == 1)
                {
                    //主要アイテムでの比較
                    if (mt_data.craft_matnum[id, i] <= Money)
                    {

                    }
                    else
                    {
                        ret = false;
                        break;
                    }
                }
                else
                {
                    if (mt_data.craft_matnum[id, i] > mat.material_num[ownid])
                    {
                        //要求素材が足りなかった場合
                        ret = false;
                        break;
                    }
                }
                
            }

            return ret;
        }
        /// <summary>
        /// 素材を消費して制作を行う
        /// </summary>
        private void Action_craft_consapt(int id)
        {
            // Uses the same slot walk as Action_craft_chcecker but subtracts. Nothing here stops a
            // count from going below zero, so it should only run after the checker passes, as
            // Action_Craft does.
            for (int i = 0; i < 8; i++)
            {
                int ownid = mt_data.craft_material[id, i];
                if (ownid == 0)
                {
                    break;
                }

                if (ownid == 1)
                {
                    //要求素材が主要アイテムだった場合
                    Money -= mt_data.craft_matnum[id, i];
                }
                else
                {
                    mat.material_num[ownid] -= mt_data.craft_matnum[id, i];
                }
            }
        }

        /// <summary>
        /// Runs the stat 30 replication on move_count. At 1 it creates the floating copy and a
        /// charge effect, at 16 it swaps in a looping effect, and at 35 it finishes and may hand
        /// the copy over.
        /// </summary>
        private int Action_replicator(int num)
        {
            if (obj.move_count[num] == 1)
            {
                obj.vx[num] = 0;
                obj.vy[num] = 0;

                // Only one replicated copy exists at a time, because the previous phantom is
                // unlinked and disposed before the new one is set.
                Action_Phantom_Eraser(num);

                // The copy appears 48 px above, floating, invincible and without collision until
                // the sequence finishes. Id 50 always faces left (-1).
                phantom_obj = Action_gimmick_set(
                    replicate_id[repslot], obj.x[num], obj.y[num] - 48,
                    gm_data.col_x[replicate_id[repslot]], gm_data.col_y[replicate_id[repslot]]);
                obj.gravity[phantom_obj] = false;
                obj.invinsible[phantom_obj] = true;
                obj.direct[phantom_obj] = obj.direct[num];
                if (replicate_id[repslot] == 50) { obj.direct[phantom_obj] = -1; }
                obj.collide[phantom_obj] = false;

                Action_se_player("charge_bullet.wav");

                // The effect is stored in child_ef slot 0 so the later steps can replace and
                // dispose it. It follows the object at a -48 offset.
                obj.child_ef[num, 0] = Action_effect_appear(
                    num, "Energy_ball.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]
                    );
                ef.follow[obj.child_ef[num, 0]] = true;
                ef.follow_x[obj.child_ef[num, 0]] = 0;
                ef.follow_y[obj.child_ef[num, 0]] = -48;

                ef.blender[obj.child_ef[num, 0]] = (int)blend.alpha;
                ef.blend_pal[obj.child_ef[num, 0]] = 128;
            }
            // At count 16 the first effect is disposed before its slot is reused, so only one
            // effect stays attached. The new one loops with a 60 loop limit.
            if (obj.move_count[num] == 16)
            {
                if (obj.child_ef[num, 0] >= 0)
                {
                    Action_effect_dispose(obj.child_ef[num, 0]);
                }
                obj.child_ef[num, 0] = Action_effect_appear(
                    num, "Energy_ball_2.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]
                    );
                ef.follow[obj.child_ef[num, 0]] = true;
                ef.follow_x[obj.child_ef[num, 0]] = 0;
                ef.follow_y[obj.child_ef[num, 0]] = -48;
                ef.aniloop[obj.child_ef[num, 0]] = true;
                ef.loop_max[obj.child_ef[num, 0]] = 60;

                ef.blender[obj.child_ef[num, 0]] = (int)blend.alpha;
                ef.blend_pal[obj.child_ef[num, 0]] = 128;
            }
            // At count 35 the object is given back to normal play: not invincible, under gravity,
            // in stat 0.
            if (obj.move_count[num] == 35)
            {

                if (obj.child_ef[num, 0] >= 0)
                {
                    Action_effect_dispose(obj.child_ef[num, 0]);
                }
                obj.child_ef[num, 0] = 0;

                obj.invinsible[num] = false;
                obj.gravity[num] = true;
                obj.stat[num] = 0;
                obj.move_count[num] = 0;
                // If the slot was emptied during the sequence, the copy keeps its floating,
                // invincible and non-colliding setup.
                if (replicate_id[repslot] == -1)
                {
                    return -1;
                }
                // The finished copy takes its real gravity and unbreakable flags from its id. A
                // copytake id is handed to the replicator when its hands are empty or already hold
                // the copy.
                if (phantom_obj != -1)
                {
                    //コピー完成
                    obj.gravity[phantom_obj] = gm_data.gravity[obj.id[phantom_obj]];
                    obj.invinsible[phantom_obj] = gm_data.unbreakable[obj.id[phantom_obj]];
                    if (gm_data.copytake[obj.id[phantom_obj]])
                    {
                        if (obj.take_id[num] == -1 || obj.take_id[num] == phantom_obj)
                        {
                            obj.take_id[num] = phantom_obj;
                            obj.carried[phantom_obj] = num;
                            obj.gravity[phantom_obj] = false;
                            obj.vx[phantom_obj] = 0.0;
                            obj.vy[phantom_obj] = 0.0;
                            obj.stat[num] = 22;
                            obj.move_count[num] = 0;
                            if (gm_data.holdrun[obj.id[phantom_obj]])
                            {
                                obj.function[phantom_obj]=true;
                            }
                            //氷枷のset音
                            Action_se_player("swing.wav");
                        }
                    }
                }
            }

            // Returning -1 on every frame is what makes the caller skip all other input for the
            // whole sequence.
            return -1;
        }

        private void Action_Phantom_Eraser(int num)
        {
            // Unlinks the current phantom from any carrier, drops it from num's take and ride
            // links and clears the riding velocities before disposing it. This order leaves no
            // index pointing at a freed slot.
            if (phantom_obj != -1)
            {
                Action_takegim_divider(phantom_obj);

                if (obj.take_id[num] == phantom_obj)
                {
                    obj.carried[obj.take_id[num]] = -1;
                    obj.take_id[num] = -1;
                }
                if (obj.ride_id[num] == phantom_obj)
                {
                    obj.ride_id[num] = -1;
                    obj.ride[num] = false;
                    obj.rvx[num] = 0.0;
                    obj.rvy[num] = 0.0;
                }
                Action_object_dispose(phantom_obj);
            }
        }

        private void Action_windforce(int num)
        {



            // streaming acts as a timer after being swept along. A value from 1 to 4 rises by one
            // each call and returns. At 5 the stat (unless 8), mode and flict are reset and the
            // counter is cleared. Example: starting at 1, four calls wait and the fifth releases.
            if (obj.streaming[num] >= 5)
            {
                //流され状態の解除
                if (obj.stat[num] != 8)
                {
                    obj.stat[num] = 0;
                }
                obj.mode[num] = 0;
                obj.flict[num] = false;
                obj.streaming[num] = 0;
            }
            if (obj.streaming[num] >= 1)
            {
                //解除猶予時間
                obj.streaming[num]++;
                return;
            }

            // Vertical wind is cleared on the ground.
            if (obj.land[num])
            {
                obj.wvy[num] = 0;

            }
            // Horizontal wind below windspeed in size is dropped. Wind pushing into a wall is
            // cleared: wallflag 2 clears negative wvx and wallflag 1 clears positive wvx.
            if (Math.Abs(obj.wvx[num]) < windspeed)
            {
                obj.wvx[num] = 0.0;
            }
            if (obj.wvx[num] < 0.0 && obj.wallflag[num] == 2)
            {
                obj.wvx[num] = 0.0;
            }
            if (obj.wvx[num] > 0.0 && obj.wallflag[num] == 1)
            {
                obj.wvx[num] = 0.0;
            }

            // Horizontal wind decays by 0.05 per call toward zero. The positive side decays from
            // windspeed upward, the negative side from -0.1 downward.
            if (obj.wvx[num] >= windspeed)
            {
                obj.wvx[num] -= 0.05;
            }
            if (obj.wvx[num] <= -0.1)
            {
                obj.wvx[num] += 0.05;
            }

            // Upward (negative) wind at -0.5 or stronger decays by 0.25 per call. The final check
            // clears any wvy above -0.5, so positive vertical wind never survives a call.
            if (obj.wvy[num] >= windspeed)
            {
                obj.wvy[num] -= 0.05;
            }
            if (obj.wvy[num] <= -0.5)
            {
                obj.wvy[num] += 0.25;
            }

            if (Math.Abs(obj.wvy[num]) < windspeed)
            {
                obj.wvy[num] = 0.0;
            }
            if (-0.5 < obj.wvy[num])
            {
                obj.wvy[num] = 0.0;
            }
        }

        //キャラクターの摩擦処理１
        private void Action_Frict(int num)
        {
            //摩擦処理
            if (obj.flict[num] == false)
            {

                //片方を離して移行した際に止まる処理
                if (obj.stat[num] == 1)
                {
                    // With flict clear, a walk (stat 1) stops at once. With flict set on the
                    // ground, vx shrinks by Friction each frame (twice that for id 3), and once it
                    // is within one step it is zeroed and stat, mode and flict are cleared. In the
                    // air with flict set, vx is left alone. Example: with Friction 0.5, a dash at
                    // 6.0 stops on the 11th frame.
                    obj.vx[num] = 0.0;
                    obj.stat[num] = 0;
                }
            }
            else if (obj.land[num])
            {

                if (obj.id[num] == 3)
                {//断片的制御
                    //減速
                    if (obj.vx[num] > Friction * 2)
                    {
                        obj.vx[num] -= Friction * 2;
                    }
                    if (obj.vx[num] < -Friction * 2)
                    {
                        obj.vx[num] += Friction * 2;
                    }
                    //停止処理
                    if (Math.Abs(obj.vx[num]) <= Friction * 2)
                    {
                        obj.stat[num] = 0;
                        obj.mode[num] = 0;
                        obj.flict[num] = false;
                        obj.vx[num] = 0;
                    }
                }
                else
                {
                    //減速
                    if (obj.vx[num] > Friction)
                    {
                        obj.vx[num] -= Friction;
                    }
                    if (obj.vx[num] < -Friction)
                    {
                        obj.vx[num] += Friction;
                    }
                    //停止処理
                    if (Math.Abs(obj.vx[num]) <= Friction)
                    {
                        obj.stat[num] = 0;
                        obj.mode[num] = 0;
                        obj.flict[num] = false;
                        obj.vx[num] = 0;
                    }
                }

            }
        }

        //キャラクターの摩擦処理2
        private void Action_wFrict(int num)
        {
            //摩擦処理
            if (obj.flict[num] == false)
            {
                //片方を離して移行した際に止まる処理
                if (obj.stat[num] == 1)
                {
                    // Action_wFrict is the same stop for flict clear.
                    obj.vx[num] = 0.0;
                    obj.stat[num] = 0;
                }
            }
            else
            {
                //減速
                if (obj.vx[num] > Friction)
                {
                    // With flict set it slows by a fixed 0.4 in the air as well as on the ground.
                    // Friction only decides whether a step is taken.
                    obj.vx[num] -= 0.4;
                }
                if (obj.vx[num] < -Friction)
                {
                    obj.vx[num] += 0.4;
                }
                //停止処理
                if (Math.Abs(obj.vx[num]) <= 0.4)
                {
                    // At or below 0.4, vx is zeroed. Id 0 keeps its stat; all other ids return to
                    // stat 0.
                    if (obj.id[num] != 0)
                    {
                        obj.stat[num] = 0;
                    }
                    obj.vx[num] = 0;
                }
            }
        }

        /// <summary>
        /// 既に顕現している物品を掴む・携行する時の処理 
        /// </summary>
        private bool Action_gimmick_take(int num_obj)
        {
            // Returns true when something was picked up. The grab puts the picked object in the
            // grab pose state set elsewhere in this code.
            int gmnum = 0;
            bool cnt = false;
            // The probe point is 16 px ahead in the facing direction and 16 px below the object's
            // position, and the object's own collision box is used.
            gmnum = Action_gimmick_take(num_obj, obj.x[num_obj] + obj.direct[num_obj] * 16.0, obj.y[num_obj] + 16.0, obj.col_x[num_obj], obj.col_y[num_obj]);
            if (gmnum != -1)
            {
                //掴めるものを見つけた際の処理
                obj.take_id[num_obj] = gmnum;
                obj.carried[gmnum] = num_obj;
                obj.gravity[gmnum] = false;
                obj.vx[gmnum] = 0.0;
                obj.vy[gmnum] = 0.0;
                obj.stat[num_obj] = 22;
                obj.move_count[num_obj] = 0;
                if (gm_data.holdrun[obj.id[gmnum]])
                {
                    obj.function[gmnum]=true;
                }
                Action_se_player("swing.wav");
                cnt = true;
            }
            return cnt;
        }

        //掴み判定を変数の値で伸ばした上で、既存の存在を持ち上げる
        //num_obj番目の存在は判定から除外される事に注意
        private int Action_gimmick_take(int num_obj, double take_x, double take_y, double col_x, double col_y)
        {
            //コリジョンサイズ参照用
            double amx_cx = 32;
            // The starting sizes are overwritten for each candidate before they are compared.
            double amx_cy = 33;

            int gmnum = -1;

            //存在参照
            if (!obj.exist[num_obj])
            {
                return -1;
            }

            // The first match in index order is taken. A candidate must exist, have element 4, not
            // be the grabber, hold nothing itself, and not be marked untakable. Returns -1 when
            // there is no match or the grabber does not exist.
            for (int i = 0; i < object_max; i++)
            {
                //存在している場合
                //元素状態が4(物品)の場合
                //自身までないかどうか
                //掴まれていないかどうかの判定
                //掴み対象から除外する物品かの判定
                if (obj.exist[i] && obj.element[i] == 4 && i != num_obj &&
                    obj.take_id[i] == -1 && !gm_data.untakable[obj.id[i]])
                {
                    double tvs_x = take_x;
                    double tvs_y = take_y;

                    double ex_x = obj.x[i];
                    double ex_y = obj.y[i];
                    // The overlap test uses the mean of the two box sizes as the allowed distance.
                    // Example: sizes 32 and 32, with the probe at x 116 and the object at 140: 24
                    // ≤ 32, so it counts horizontally.
                    amx_cx = (col_x + obj.col_x[i]) / 2;
                    amx_cy = (col_y + obj.col_y[i]) / 2;

                    double amx_x = Math.Abs(tvs_x - ex_x);
                    double amx_y = Math.Abs(tvs_y - ex_y);

                    if (amx_x <= amx_cx && amx_y <= amx_cy)
                    {
                        gmnum = i;
                        break;
                    }
                }
            }
            return gmnum;
        }

        //磨矢の活動
        private void Action_mw_miliakey(int num, double spd)
        {
            // Handles C for jumping, gliding and hovering, then Z for the kick stats. Action_take
            // has already used a Z press that grabbed or threw, because it returns -1 first.
            if (hitkey[DX.KEY_INPUT_C] == 1)
            {
                // The slide needs C and DOWN on the ground and id 0. It sets a fixed 12 px per
                // frame in the facing direction and marks slidecnt.
                if (hitkey[DX.KEY_INPUT_DOWN] == 1 && trigger[DX.KEY_INPUT_C] == 1 && obj.land[num] && obj.id[num] == 0)
                {
                    //スライディング
                    obj.slidecnt[num] = 1;
                    obj.stat[num] = 7;
                    obj.svx[num] = 12 * obj.direct[num];
                    obj.vx[num] = obj.svx[num];

                }
                else if (obj.jumpcnt[num] == 0 && trigger[DX.KEY_INPUT_C] == 1 && obj.land[num] && !obj.landing[num])
                {
                    //通常のジャンプ

                    obj.vy[num] = Jump;
                    // A jump starts only on the ground, with jumpcnt 0 and not in the landing
                    // state.
                    obj.stat[num] = 5;
                    obj.jumpcnt[num] = 1;
                    //ジャンプ音
                    Action_se_player("jump.wav");
                }
                else if (obj.jumpcnt[num] <= 5.0 + 8 * spd / 2.0 && obj.stat[num] == 5)
                {
                    //ジャンプの上昇制御

                    if (obj.jumpcnt[num] <= (6.0 * spd / 2.0))
                    {
                        // Holding C keeps the jump going. With spd 1, counts 1 to 3 reset vy to
                        // Jump, and counts up to 9 clamp any non-negative vy to 0. At 10 the hold
                        // ends.
                        obj.vy[num] = Jump;
                    }
                    if (obj.vy[num] >= 0.0)
                    {
                        obj.vy[num] = 0.0;
                    }
                    obj.stat[num] = 5;
                    obj.jumpcnt[num]++;

                }
                else if (hitkey[DX.KEY_INPUT_C] == 1 && trigger[DX.KEY_INPUT_C] == 1 && !obj.land[num] && obj.take_id[num] == -1)
                {
                    //なんか空中でCを叩きおったな？

                    //空中で、空略連続で叩いた時の処理と考えてる

                    //滑空受付部分（左右）
                    obj.fvx[num] = 0;
                    // A fresh air press with a direction glides at ±12 in stat 4 and mode 1.
                    // Without a direction it hovers in stat 3 with vy stopped. Neither happens
                    // while holding something.
                    obj.fvy[num] = 0;
                    if (hitkey[DX.KEY_INPUT_LEFT] == 1)
                    {
                        obj.fvx[num] = -12;
                    }
                    if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
                    {
                        obj.fvx[num] = 12;
                    }
                    if (obj.fvx[num] != 0)
                    {
                        obj.flycnt[num] = 1;
                        obj.stat[num] = 4;
                        obj.move_count[num] = 0;
                        obj.mode[num] = 1;
                        obj.modechange[num] = true;
                        //複数jump脚
                        Action_se_player("swing.wav");
                    }
                    else
                    {
                        obj.stat[num] = 3;
                        obj.mode[num] = 1;
                        obj.vy[num] = 0;
                        obj.modechange[num] = true;
                    }
                }
                else if (trigger[DX.KEY_INPUT_C] == 1 && obj.take_id[num] == -1)
                {
                    //なんか空中でCを叩きおったな？

                    //空中で、空略連続で叩いた時の処理と考えてる
                    obj.stat[num] = 3;
                    // This takes any fresh C press the earlier branches skipped while
                    // empty-handed, for example on the ground during landing, and sets it
                    // hovering.
                    obj.mode[num] = 1;
                    obj.vy[num] = 0;
                    obj.modechange[num] = true;
                }
            }
            else if (obj.land[num])
            {
                // Releasing C on the ground re-arms the jump. Releasing it in the air sets jumpcnt
                // to 15, which blocks both the hold extension and a new jump until landing.
                obj.jumpcnt[num] = 0;
            }
            else
            {
                obj.jumpcnt[num] = 15;
            }

            //ここからキック系

            //レバー/クリックキック

            if (hitkey[DX.KEY_INPUT_Z] == 1 && trigger[DX.KEY_INPUT_Z] == 1 && hitkey[DX.KEY_INPUT_C] == 0 && hitkey[DX.KEY_INPUT_UP] == 1 && obj.land[num])
            {
                // Kicks need a fresh Z press and are checked in order. UP on the ground without C
                // gives stat 47 and floats the object. Each kick restarts move_count.
                obj.stat[num] = 47;
                obj.move_count[num] = 0;
                obj.gravity[num] = false;
            }
            else if (hitkey[DX.KEY_INPUT_Z] == 1 && trigger[DX.KEY_INPUT_Z] == 1 && hitkey[DX.KEY_INPUT_C] == 0 && hitkey[DX.KEY_INPUT_DOWN] == 1 && !obj.land[num])
            {
                // DOWN in the air without C dives: vy is set to Max_speed, vx to 4 forward, and
                // gravity is turned off.
                obj.stat[num] = 49;
                obj.move_count[num] = 0;
                obj.vy[num] = Max_speed;
                obj.vx[num] = 4 * obj.direct[num];
                obj.gravity[num] = false;
            }
            else if (hitkey[DX.KEY_INPUT_Z] == 1 && trigger[DX.KEY_INPUT_Z] == 1 && hitkey[DX.KEY_INPUT_DOWN] == 1)
            {
                // Any other DOWN with Z, including on the ground or with C held, gives stat 50.
                obj.stat[num] = 50;
                obj.move_count[num] = 0;
            }
            else if (hitkey[DX.KEY_INPUT_Z] == 1 && trigger[DX.KEY_INPUT_Z] == 1)
            {
                //クリックキック
                //クリックキックは地上と空中で切り離す
                if (obj.land[num])
                {
                    // A plain Z press splits by ground: stat 46 on the ground, stat 48 in the air.
                    obj.stat[num] = 46;
                }
                if (!obj.land[num])
                {
                    obj.stat[num] = 48;
                }
                obj.move_count[num] = 0;
            }
        }
    }
}
