/*
 * Runs the per-frame life cycle of the stage's pooled objects, effects and hit areas, all held in
 * fixed-size parallel arrays indexed by slot number. Action_object_flamein spawns enemies and
 * gimmicks from stage tiles that come near the camera and frees their spawn marks once they are
 * both out of range and gone. Action_flameout_elaser removes objects far outside the view. The
 * dispose methods reset every field of a slot to its default so the next appear call can reuse it.
 * Action_effect_general is the effect update loop: it checks lifetime, parent, walls, bullet
 * behaviour, movement, damage lines and animation, in that order.
 */
using System;
using static DxLibDLL.DX;

namespace Gardener
{
    partial class Garden
    {
        //オブジェクトの画面内外の切り替え
        void Action_object_flamein()
        {
            // Stage tiles are 32 pixels, so the camera position divided by 32 gives the top-left
            // tile of the view.
            int i, k;
            int x_pos = cam_x / 32;
            int y_pos = cam_y / 32;
            int global_x, global_y, chara_name, chara_id;
            int chara, r;


            // The scanned area is the 26 by 15 tile view widened by these margins. Enemies and
            // gimmicks therefore spawn a few tiles before they scroll into sight.
            const int out_right = 5;     //画面外判定の余白
            const int out_left = 5;
            const int out_up = 4;
            const int out_down = 4;

            // st_check_sp is rebuilt on every call. It marks the spawn ids whose tile lies in the
            // scanned area this frame, and the release loop at the end reads it.
            for (i = 0; i < object_max; i++)
            {
                st_check_sp[i] = false;
            }

            // Columns run from -5 to 30, which is 36 in all, and rows run from -4 to 18. With
            // cam_x = 100, x_pos is 3, so global_x runs from -2 to 33 and the bounds check drops
            // the negative columns.
            for (i = -out_left; i < 26 + out_right; i++)
            {
                for (k = -out_up; k < 15 + out_down; k++)
                {
                    global_x = i + x_pos;
                    global_y = k + y_pos;
                    if (global_x >= 0 && global_x <= stage_width && global_y >= 0 && global_y <= stage_height)
                    {
                        //敵のスポーン
                        if (st_data.stage_enemy[global_x, global_y] >= 1)
                        {
                            // r is the spawn id stored for this tile. st_spone[r] stays true while
                            // the object made from it is alive, which keeps a tile from spawning a
                            // second copy each frame.
                            r = st_data.stage_eneid[global_x, global_y];
                            st_check_sp[r] = true;
                            if (st_spone[r]) continue;

                            chara = st_data.stage_enemy[global_x, global_y];
                            chara_name = pl_data.chara_grafic_name(en_data.grafic_name[chara]);
                            double _sx = pl_data.div_x[chara_name];
                            double _sy = pl_data.div_y[chara_name];
                            // The enemy is raised by a quarter of its sprite height so that taller
                            // sprites stand on the tile rather than below it.
                            chara_id = Action_enemy_set(chara, global_x * 32, global_y * 32 - _sy / 4, _sx, _sy);

                            //戻る敵かどうか判定
                            if (st_data.stage_eg_return[global_x, global_y])
                            {
                                // Enemies flagged to return start with direct 1, while returning
                                // gimmicks below get -1.
                                obj.direct[chara_id] = 1;
                            }

                            // spone_id ties the new object back to its spawn id, and st_resp_id
                            // goes the other way. The release loop needs st_resp_id to check
                            // whether the object still exists.
                            obj.spone_id[chara_id] = r;
                            st_spone[r] = true;
                            st_resp_id[r] = chara_id;
                        }

                        //ギミックのスポーン
                        if (st_data.stage_gimmick[global_x, global_y] >= 5)
                        {
                            r = st_data.stage_gimid[global_x, global_y];
                            st_check_sp[r] = true;
                            if (!st_spone[r])
                            {
                                chara = st_data.stage_gimmick[global_x, global_y];
                                // Only gimmicks whose respone entry is 0 are created by this scan.
                                if (gm_data.respone[chara] == 0)
                                {
                                    double _sx = gm_data.col_x[chara];
                                    double _sy = gm_data.col_y[chara];
                                    // This centres the gimmick vertically on its tile. A gimmick
                                    // 64 pixels tall gets an offset of -(64-32)/2 = -16, so it
                                    // spans from y*32-16 to y*32+48 around the tile centre
                                    // y*32+16.
                                    double posy = global_y * 32 - (_sy - 32) / 2;

                                    chara_id = Action_gimmick_set(chara, global_x * 32, posy, _sx, _sy);

                                    //戻るギミックかどうか判定
                                    if (st_data.stage_eg_return[global_x, global_y])
                                    {
                                        obj.direct[chara_id] = -1;
                                    }

                                    obj.spone_id[chara_id] = r;
                                    st_spone[r] = true;
                                    st_resp_id[r] = chara_id;
                                    // The runner setup needs the object slot and spawn links to be
                                    // filled in first, so it is called last.
                                    Action_gimmick_setup_runner(chara_id);

                                    //チェックポイントかどうか
                                    if (chara == 50)
                                    {
                                        savedefault_x = global_x * 32;
                                        savedefault_y = posy;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // A spawn id leaves the scanned area without losing its mark while its object is still
            // alive. Only once the object no longer exists is st_spone cleared, so the tile can
            // spawn it again when it comes back into range.
            for (i = 0; i < object_max; i++)
            {
                if (!st_check_sp[i])
                {
                    if (!obj.exist[st_resp_id[i]] && st_spone[i])
                    {
                        st_spone[i] = false;
                    }
                }
            }
        }

        //レーザー判定の画面外処理
        void Action_flameout_elaser(int num)
        {
            double range_l, range_r;

            // The keep area is the window width plus 256 pixels on each side. Only horizontal
            // position is tested.
            range_l = cam_x - 256;
            range_r = cam_x + window_x + 256;


            // Objects past this range are removed through Action_deth, unless they match one of
            // the exemptions below.
            if (obj.x[num] < range_l || obj.x[num] > range_r)
            {
                //ボスキャラは消さない
                if (obj.Boss[num])
                {
                    return;
                }

                //判定と不可視判定は消さない
                if (obj.element[num] == 5) return;

                //不可視ブロックは消さない
                if (obj.element[num] == 6) return;

                //落下物は消さない
                if (obj.element[num] == 4)
                {
                    if (gm_data.respone[obj.id[num]] != 0)
                    {
                        return;
                    }
                    if (obj.foelaser[num]) return;
                }

                Action_deth(num);
            }
        }

        //オブジェクトの削除
        void Action_object_dispose(int num)
        {
            int i = 0;

            //画面外に出ていなくなるときの処理
            if (obj.element[num] == 4 && obj.id[num] == 14)
            {
                if (obj.function[num])
                {
                    gswitch_push -= 1;
                }
            }

            //データリセットー
            if (obj.parent[num] >= 0)
            {
                for (i = 0; i < 8; i++)
                {
                    if (obj.child_obj[obj.parent[num], i] == num)
                    {
                        obj.child_obj[obj.parent[num], i] = -1;
                        break;
                    }
                }
            }

            //レーザー削除
            for (i = 0; i < object_max; i++)
            {
                hit.hit_object[num, i] = false;
                obj.hit_check[num, i] = false;
            }


            obj.exist[num] = false;
            obj.element[num] = 0;
            obj.x[num] = 0;
            obj.y[num] = 0;
            obj.vx[num] = 0;
            obj.vy[num] = 0;
            obj.extend[num] = 0;
            obj.angle[num] = 0;
            obj.stat[num] = 0;
            obj.mode[num] = 0;
            obj.modechange[num] = false;
            obj.land[num] = false;
            obj.landing[num] = false;
            obj.gravity[num] = false;
            // Not every field resets to zero. flict and draw default to true, take_id, carried and
            // ride_id to -1, follow_dir to 1 and blend_pal to 255.
            obj.flict[num] = true;
            obj.ghost[num] = false;
            obj.magnets[num] = false;
            obj.take_id[num] = -1;
            obj.carried[num] = -1;
            obj.jumpcnt[num] = 0;
            obj.slidecnt[num] = 0;
            obj.stepcnt[num] = 0;
            obj.dashcnt[num] = 0;
            obj.flycnt[num] = 0;
            obj.keycnt[num] = 0;
            obj.coyote_time[num] = 0;
            obj.jump_buffer[num] = 0;
            obj.atkcnt[num] = 0;
            obj.dmgcnt[num] = 0;
            obj.hitcnt[num] = 0;
            obj.in_water[num] = false;
            obj.dive[num] = false;
            obj.out_water[num] = false;
            obj.gimcnt[num] = 0;
            obj.jumpflag[num] = false;
            obj.wallflag[num] = 0;
            obj.wallrun[num] = false;
            obj.dashflame[num] = 0;
            obj.atkflame[num] = 0;
            obj.function[num] = false;
            obj.func_num[num] = 0;
            obj.svx[num] = 0;
            obj.svy[num] = 0;
            obj.fvx[num] = 0;
            obj.fvy[num] = 0;
            obj.ride[num] = false;
            obj.ride_id[num] = -1;
            obj.riding[num] = false;
            obj.block[num] = false;
            obj.grabity_spd[num] = 0;
            obj.grabity_lim[num] = 0;
            obj.streaming[num] = 0;
            obj.invinsible[num] = false;
            obj.inv_count[num] = 0;
            obj.inv_limit[num] = 0;
            obj.control_stop[num] = false;
            obj.control_count[num] = 0;
            obj.control_limit[num] = 0;
            obj.gimmickrun[num] = false;
            obj.dmg_count[num] = 0;

            //プレイヤー用
            obj.rvx[num] = 0;
            obj.rvy[num] = 0;
            obj.el_vx[num] = 0;
            obj.el_vy[num] = 0;
            obj.wvx[num] = 0;
            obj.wvy[num] = 0;

            //敵・障害物用
            obj.collide[num] = false;
            obj.col_x[num] = 0;
            obj.col_y[num] = 0;
            obj.hp[num] = 0;
            obj.Boss[num] = false;
            obj.collide_check[num] = false;
            obj.hit_x[num] = 0;
            obj.hit_y[num] = 0;
            obj.direct[num] = 0;
            obj.type[num] = 0;
            obj.id[num] = 0;
            obj.g_id[num] = 0;
            obj.gtype[num] = 0;
            obj.fase[num] = false;
            obj.fase_type[num] = 0;
            obj.fase_count[num] = 0;
            obj.emohandle[num] = 0;
            obj.draw[num] = true;
            obj.handle[num] = 0;
            obj.anima_id[num] = 0;
            obj.anima_num[num] = 0;
            obj.anima_spd[num] = 0;
            obj.anima_stat[num] = 0;
            obj.anima_type[num] = 0;
            obj.anima_grafixed[num] = false;
            obj.move_type[num] = "";
            obj.move_typecnt[num] = 0;
            obj.move_stx[num] = 0;
            obj.move_sty[num] = 0;
            obj.move_enx[num] = 0;
            obj.move_eny[num] = 0;
            obj.move_ivx[num] = 0;
            obj.move_ivy[num] = 0;
            obj.move_acx[num] = 0;
            obj.move_acy[num] = 0;
            obj.move_angle[num] = 0;
            obj.move_sang[num] = 0;
            obj.move_radius[num] = 0;
            obj.zanzo[num] = false;
            obj.zanzo_cnt[num] = 0;
            obj.zanzo_limit[num] = 0;
            obj.fukidashi[num] = 0;
            obj.fukidashi_pop[num] = false;
            obj.illust[num] = 0;
            obj.illust_cnt[num] = 0;
            obj.illust_show[num] = false;
            obj.parent[num] = 0;
            obj.follow[num] = false;
            obj.follow_x[num] = 0;
            obj.follow_y[num] = 0;
            obj.follow_dir[num] = 1;
            obj.blender[num] = 0;
            obj.blend_pal[num] = 255;
            obj.pal_add[num] = 0;
            obj.pal_inclese[num] = false;
            obj.pal_decrece[num] = false;
            obj.addeffect[num] = 0;
            // Child effects are disposed along with their owner. Action_effect_dispose also clears
            // the owner's own child_ef entry, and this line clears it again.
            for (i = 0; i < 8; i++)
            {
                if (obj.child_ef[num, i] != -1)
                {
                    Action_effect_dispose(obj.child_ef[num, i]);
                    obj.child_ef[num, i] = -1;
                }
            }
            // Child objects are not freed here. They are set to stat 9 so their own update can
            // finish them, and child slot 0 is left with its state unchanged.
            for (i = 0; i < 8; i++)
            {
                if (obj.child_obj[num, i] != -1)
                {
                    if (obj.child_obj[num, i] != 0)
                    {
                        obj.stat[obj.child_obj[num, i]] = 9;
                    }
                    obj.child_obj[num, i] = -1;
                }
            }
            for (i = 0; i < 64; i++)
            {
                if (obj.child_bullet[num, i] != -1)
                {
                    obj.child_bullet[num, i] = -1;
                }
            }
            obj.rutain_count[num] = 0;
            obj.rutain_wait[num] = 0;
            obj.order_name[num] = "";
            obj.rutain_wait[num] = 0;
            obj.rutain_count[num] = 0;
            obj.wait_cnt[num] = 0;
            obj.bunique_cnt[num] = 0;
            obj.walking[num] = false;
            obj.moving[num] = false;
            obj.event_order[num] = false;

            obj.metalresist[num] = false;

            obj.table_cnt[num] = 0;
            for (i = 0; i < 32; i++)
            {
                obj.act_table[num, i] = 0;
            }

            obj.crafting[num] = false;
            obj.materialize[num] = false;
            obj.Nomateria[num] = false;

            // Global references to this slot are dropped so later code does not treat the next
            // object in this slot as the phantom or save object.
            if (num == phantom_obj)
            {
                phantom_obj = -1;
            }
            if (num == pre_phantom_obj)
            {
                pre_phantom_obj = -1;
            }
            if (num == save_object)
            {
                save_object = -1;
            }

            obj.spone_id[num] = 0;
        }


        //エフェクトの出現
        int Action_effect_appear(int pr_num, string name, int anima, double x, double y, double vx, double vy, int direct)
        {
            int i;
            int appear = 1023;
            int eff = ef_data.effect_name_convert(name);

            for (i = 0; i < 1024; i++)
            {
                if (!ef.exist[i])
                {
                    ef.exist[i] = true;
                    ef.id[i] = eff;
                    ef.anima_id[i] = anima;
                    ef.front[i] = true;
                    ef.x[i] = x;
                    ef.y[i] = y;
                    ef.extend[i] = 1;
                    ef.angle[i] = 0;
                    ef.vx[i] = vx;
                    ef.vy[i] = vy;
                    ef.direct[i] = direct;
                    ef.parent[i] = pr_num;
                    // parent_elem records what kind of slot the parent is. Action_effect_general
                    // reads it to decide whether the parent's existence is checked in the effect
                    // or the object arrays. When there is no parent it defaults to 3.
                    if (ef.parent[i] >= 0)
                    {
                        ef.parent_elem[i] = obj.element[pr_num];
                    }
                    else
                    {
                        ef.parent_elem[i] = 3;
                    }
                    // New effects start with blend_pal 256, the loop counter at zero and the frame
                    // counter at zero, so lifetime is counted from this frame.
                    ef.blend_pal[i] = 256;
                    ef.flame[i] = 0;
                    ef.loop_max[i] = 0;
                    appear = i;
                    break;
                }
            }

            return appear;
        }

        //エフェクトの出現（角度とか拡大率とかも含めて設定するバージョン）
        int Action_effect_appear(int pr_num, string name, int anima, double x, double y, double extend, double angle, double vx, double vy, int direct)
        {
            int h = -1;
            h = Action_effect_appear(pr_num, name, anima, x, y, vx, vy, direct);
            if (h == -1) return h;

            ef.extend[h] = extend;
            ef.angle[h] = angle;
            return h;
        }

        //エフェクトの出現（アニメーション手動・追従式）
        int Action_effect_animanual_f(int pr_num, string name, int anima, int endf, double follow_x, double follow_y, int dir)
        {
            int e = -1;
            // The start position is 0,0 because a following effect is placed at its parent plus
            // follow_x and follow_y by Action_effect_move each frame. Its lifetime comes from endf
            // instead of the effect table.
            e = Action_effect_appear(pr_num, name, anima, 0, 0, 0, 0, 1);
            ef.follow[e] = true;
            ef.follow_x[e] = follow_x;
            ef.follow_y[e] = follow_y;
            ef.follow_dir[e] = dir;
            ef.animanual[e] = true;
            ef.end_flame[e] = endf;
            return e;
        }

        //エフェクトの出現（ビー玉用、追加設定有り）
        int Action_beffect_appear(int pr_num, string name, int anima, double x, double y, double vx, double vy, int direct, string final_effect, bool _wall_erase, bool _obj_erase)
        {
            // A bullet-style effect can be removed by Action_effect_collider when it hits a wall.
            // When it ends through its lifetime or a wall, it spawns final_effect at its last
            // position.
            int be = Action_effect_appear(pr_num, name, anima, x, y, vx, vy, direct);
            ef.wall_erase[be] = _wall_erase;
            ef.obj_erase[be] = _obj_erase;
            ef.bullet_finalef[be] = final_effect;
            return be;
        }

        //エフェクトの出現（ビー玉用、追加設定有り）
        int Action_beffect_appear(int pr_num, string name, int anima, double x, double y, double vx, double vy, int direct, string b_type, string b_effect, string b_efname, bool _wall_erase, bool _obj_erase)
        {
            // This overload sets the bullet behaviour handled by Action_effect_bullet and the
            // extra effect handled by Action_effect_effect. No final effect is set.
            int be = Action_effect_appear(pr_num, name, anima, x, y, vx, vy, direct);
            ef.bullet_type[be] = b_type;
            ef.bullet_effect[be] = b_effect;
            ef.bullet_efname[be] = b_efname;
            ef.wall_erase[be] = _wall_erase;
            ef.obj_erase[be] = _obj_erase;
            return be;
        }
        //エフェクトの出現（レーザー用、追加設定有り）
        int Action_laseref_appear(int pr_num, string name, int anima, double x, double y, double width, double height, int direct, string final_effect, bool _wall_erase, bool _obj_erase)
        {
            // Laser effects have no velocity. Their size is carried in width and height, which the
            // laser_v and laser_h bullet types grow each frame.
            int ls = Action_effect_appear(pr_num, name, anima, x, y, 0, 0, direct);
            ef.width[ls] = width;
            ef.height[ls] = height;
            ef.wall_erase[ls] = _wall_erase;
            ef.obj_erase[ls] = _obj_erase;
            ef.bullet_finalef[ls] = final_effect;
            return ls;
        }

        //オブジェクトエフェクトの出現
        int Action_objef_appear(int pr_num, int anima, double x, double y, double vx, double vy, int direct, int _endf)
        {
            // This plays an object's own graphics as an effect, so the name is empty and id is
            // rewritten below from the parent object.
            int oe = Action_effect_appear(pr_num, "", anima, x, y, vx, vy, direct);

            int chara_id = obj.id[pr_num];
            ef.object_ef[oe] = true;
            ef.animanual[oe] = true;
            ef.end_flame[oe] = _endf;
            ef.element[oe] = obj.element[pr_num];
            // For elements 4 and 6, id is the object's own id. For element 2, the enemy's graphic
            // name is mapped to a graphic index. For anything else, the player name is mapped.
            if (obj.element[pr_num] == 4)
            {
                ef.id[oe] = chara_id;                   //再生するオブジェクトデータ
            }
            else if (obj.element[pr_num] == 6)
            {
                ef.id[oe] = chara_id;                   //再生するオブジェクトデータ（障害物）
            }
            else if (obj.element[pr_num] == 2)
            {
                ef.id[oe] = pl_data.chara_grafic_name(en_data.grafic_name[chara_id]);   //再生するオブジェクトデータ
            }
            else
            {
                ef.id[oe] = pl_data.chara_grafic_name(pl_data.name[chara_id]);           //再生するオブジェクトデータ
            }
            ef.g_id[oe] = ef.id[oe];
            ef.handle[oe] = anima;
            return oe;
        }

        //オブジェクトエフェクトの出現（他の人の呼び出し用）
        int Action_objef_appear(int _id, int _elem, int anima, double x, double y, double vx, double vy, int direct, int _endf)
        {
            // Same as the overload above, but for callers that have no parent object. The id and
            // element are passed in directly and no parent is linked.
            int oe = Action_effect_appear(-1, "", anima, x, y, vx, vy, direct);

            int chara_id = _id;
            ef.object_ef[oe] = true;
            ef.animanual[oe] = true;
            ef.end_flame[oe] = _endf;
            ef.element[oe] = _elem;
            ef.id[oe] = chara_id;
            ef.g_id[oe] = ef.id[oe];
            ef.handle[oe] = anima;
            return oe;
        }

        //アニメーションタイプ設定
        void Action_effect_animaset(int num, int max, int type, int spd)
        {
            // This sets the animation frame count, type and speed on an effect that already
            // exists.
            ef.anima_spd[num] = spd;
            ef.anima_type[num] = type;
            ef.anima_max[num] = max;
        }

        //エフェクトの削除
        public void Action_effect_dispose(int num)
        {
            int i;
            // When the effect has a parent, it is removed from the parent's 8-entry child_ef and
            // 64-entry child_bullet tables, and the parent's dmg_eraser is reset to 0.
            if (ef.parent[num] >= 0)   //エフェクトの親がキャラの時
            {
                //破棄するエフェクトが参照されていたら、エフェクト持ち物リストから破棄
                for (i = 0; i < 8; i++)
                {
                    if (obj.child_ef[ef.parent[num], i] == num)
                    {
                        obj.child_ef[ef.parent[num], i] = -1;
                        break;
                    }
                }
                //子バレットも同様に。
                for (i = 0; i < 64; i++)
                {
                    if (obj.child_bullet[ef.parent[num], i] == num)
                    {
                        obj.child_bullet[ef.parent[num], i] = -1;
                        break;
                    }
                }
                obj.dmg_eraser[ef.parent[num]] = 0;
            }

            //エフェクトの削除
            ef.exist[num] = false;
            ef.id[num] = 0;
            ef.anima_id[num] = 0;
            ef.anima_num[num] = 0;
            ef.anima_stat[num] = 0;
            ef.anima_type[num] = 0;
            ef.animanual[num] = false;
            ef.aniloop[num] = false;
            ef.end_flame[num] = 0;
            ef.loop_num[num] = 0;
            ef.loop_max[num] = 0;
            ef.front[num] = true;
            ef.x[num] = 0;
            ef.y[num] = 0;
            ef.vx[num] = 0;
            ef.vy[num] = 0;
            ef.extend[num] = 0;
            ef.angle[num] = 0;

            //追加パラメータ
            ef.gravity[num] = false;
            ef.laser_vy[num] = 0;
            ef.width[num] = 0;
            ef.height[num] = 0;
            ef.flame[num] = 0;
            ef.end[num] = 0;
            ef.blender[num] = 0;
            ef.blend_pal[num] = 0;
            ef.pal_decrece[num] = false;

            ef.parent[num] = 0;
            ef.parent_elem[num] = 0;

            ef.follow[num] = false;
            ef.follow_dir[num] = 1;
            ef.follow_x[num] = 0;
            ef.follow_y[num] = 0;
            ef.object_ef[num] = false;
            ef.object_handle[num] = 0;
            ef.element[num] = 0;
            ef.g_id[num] = 0;
            ef.handle[num] = 0;

            ef.effect_pal[num] = 255;
            ef.bullet_taget[num] = 0;
            ef.bullet_spd[num] = 0;
            ef.bullet_type[num] = "";

            ef.bullet_effect[num] = "";
            ef.bullet_efname[num] = "";
            ef.bullet_finalef[num] = "";

            ef.bright_r[num] = 255;
            ef.bright_g[num] = 255;
            ef.bright_b[num] = 255;

            ef.move_stx[num] = 0;
            ef.move_sty[num] = 0;
            ef.move_enx[num] = 0;
            ef.move_eny[num] = 0;
            ef.move_ivx[num] = 0;
            ef.move_ivy[num] = 0;
            ef.move_acx[num] = 0;
            ef.move_acy[num] = 0;

            ef.wall_erase[num] = false;
            ef.obj_erase[num] = false;
            ef.deadline[num] = false;
        }

        //エフェクト全般
        public void Action_effect_general()
        {
            int i;
            for (i = 0; i < 1024; i++)
            {

                // Effects whose id is below 0 are skipped entirely, even while they exist.
                if (ef.exist[i] && ef.id[i] > -1)
                {
                    ef.flame[i]++;
                    // The frame counter wraps to 0 at 999, so only end frames from 1 to 998 can
                    // end an effect through the checks below.
                    if (ef.flame[i] == 999) ef.flame[i] = 0;

                    //エフェクト「意思持たない
                    //            「寿命（フレーム制
                    //            「なんか満了した
                    if (ef.animanual[i] && ef.end_flame[i] != 0)
                    {
                        if (ef.flame[i] >= ef.end_flame[i])
                        {
                            if (ef.bullet_finalef[i] != "")
                            {
                                Action_effect_appear(-1, ef.bullet_finalef[i], 0, ef.x[i], ef.y[i], 0, 0, 1);
                            }
                            Action_effect_dispose(i);
                            // Every path that disposes the slot uses continue, so the reset slot
                            // is not moved or animated later in the same frame.
                            continue;
                        }
                    }
                    else
                    {
                        if (ef.flame[i] >= ef_data.end_flame[ef.id[i]])
                        {
                            if (ef.bullet_finalef[i] != "")
                            {
                                Action_effect_appear(-1, ef.bullet_finalef[i], 0, ef.x[i], ef.y[i], 0, 0, 1);
                            }

                            Action_effect_dispose(i);
                            continue;
                        }
                    }

                    // For parent_elem 3 the parent is an effect slot, and any other value means an
                    // object slot. The child is disposed on the first frame its parent no longer
                    // exists.
                    if (ef.parent[i] >= 0)  //エフェクトの親がキャラの時
                    {
                        if (ef.parent_elem[i] == 3)
                        {
                            if (!ef.exist[ef.parent[i]])
                            {
                                Action_effect_dispose(i);
                                continue;
                            }
                        }
                        else
                        {
                            if (!obj.exist[ef.parent[i]])
                            {
                                Action_effect_dispose(i);
                                continue;
                            }
                        }
                    }
                    //対応ビー玉が壁に当たったら消す
                    if (ef.wall_erase[i])
                    {
                        // Action_effect_collider disposes the effect itself when it returns true,
                        // so the rest of the update is skipped.
                        if (Action_effect_collider(i))
                        {
                            continue;
                        }
                    }

                    //バレット「のオプション
                    //        「ダッシュ時の残像
                    //        「指定効果付与
                    if (ef.bullet_type[i] != "")
                    {
                        Action_effect_bullet(i);
                    }
                    if (ef.bullet_effect[i] != "")
                    {
                        Action_effect_effect(i);
                    }

                    //移動
                    Action_effect_move(i);

                    //判定の処理
                    if (ef.deadline[i]) Action_effect_deadline(i);

                    //いつもの
                    Action_effect_animation(i);

                }
            }

        }


        //アニメーション（オブジェクトだとコンテナが該当部分）
        void Action_effect_animation(int num)
        {
            // Manual effects are animated elsewhere, so this only steps table-driven animations.
            if (ef.animanual[num]) return;

            // When the frame counter reaches the key frame of the current step, the step's graphic
            // is shown and the step index advances.
            if (ef.flame[num] >= ef_data.key_flame[ef.id[num], ef.anima_num[num]])
            {
                ef.anima_id[num] = ef_data.grafic_id[ef.id[num], ef.anima_num[num]];
                ef.anima_num[num]++;

                // Looping replays from step 0 and resets the frame counter. With loop_max 0, the
                // first wrap is allowed (loop_num becomes 1) and the second is refused, so the
                // animation plays twice.
                if (ef.anima_num[num] == ef_data.number[ef.id[num]] && ef.aniloop[num])
                {
                    if (ef.loop_max[num] < ef.loop_num[num])
                    {
                        return;
                    }
                    ef.anima_num[num] = 0;
                    ef.flame[num] = 0;
                    ef.loop_num[num]++;
                }
            }
        }

        //ビー玉用壁判定
        bool Action_effect_collider(int num)
        {
            double _x = ef.x[num];
            double _y = ef.y[num];
            bool delete = false;
            int x, y;
            int chip = 0;


            x = (int)(_x + 16.0) / 32;
            y = (int)(_y + 16.0) / 32;
            if (x < 0 || x >= 1024 || y < 0 || y >= 1024)
            {
                delete = true;
            }
            else
            {
                chip = map_collision[x, y];
                chip = Action_collide_converter(chip);
                if (chip != 0 && chip != 7)
                {
                    delete = true;
                }
            }


            if (delete)
            {
                if (ef.bullet_finalef[num] != "")
                {
                    Action_effect_appear(-1, ef.bullet_finalef[num], 0, _x, _y, 0, 0, 1);
                }
                Action_effect_dispose(num);
            }
            return delete;
        }

        //バレット処理
        void Action_effect_bullet(int num)
        {
            double angle = 0;
            int taget;
            switch (ef.bullet_type[num])
            {

                // Velocity drops by 1 in the facing direction each frame. Starting at vx 8 with
                // direct 1, it reaches 0 after 8 frames and -8 after 16, so the effect flies back.
                case "boomerang":
                    ef.vx[num] -= 1 * ef.direct[num];
                    break;

                case "Homing":
                    // Velocity is aimed at the target object every frame with a fixed speed of
                    // bullet_spd. The effect turns at once toward wherever the target has moved.
                    taget = ef.bullet_taget[num];
                    angle = Math.Atan2(obj.y[taget] - ef.y[num], obj.x[taget] - ef.x[num]); //基準座標から見たターゲットの座標を引く
                    ef.vx[num] = Math.Cos(angle) * ef.bullet_spd[num];
                    ef.vy[num] = Math.Sin(angle) * ef.bullet_spd[num];
                    break;

                case "Accel":
                    // Position is computed from the start point, initial velocity, acceleration
                    // and current frame. Action_effect_move then still adds vx and vy on top of
                    // it.
                    ef.x[num] = Accel_mover(ef.move_stx[num], ef.move_ivx[num], ef.move_acx[num], ef.flame[num]);
                    ef.y[num] = Accel_mover(ef.move_sty[num], ef.move_ivy[num], ef.move_acy[num], ef.flame[num]);
                    break;

                case "brake":
                    // For the first 10 frames the effect keeps its speed. After that each
                    // component is scaled by decrese every frame and set to 0 once it drops below
                    // 0.5. With vx 4 and decrese 0.5, vx goes 2, 1, 0.5, and then 0 instead of
                    // 0.25.
                    if (ef.flame[num] > 10)
                    {
                        ef.vx[num] = ef.vx[num] * ef.decrese[num];
                        ef.vy[num] = ef.vy[num] * ef.decrese[num];
                        if (Math.Abs(ef.vx[num]) < 0.5)
                        {
                            ef.vx[num] = 0.0;
                        }
                        if (Math.Abs(ef.vy[num]) < 0.5)
                        {
                            ef.vy[num] = 0.0;
                        }
                    }
                    break;

                case "laser_v":
                    // Width grows by 2 each frame until it passes 64, ending at 65 or 66, while
                    // height grows by laser_vy. laser_h below is the same with the axes swapped.
                    if (ef.width[num] <= 64)
                    {
                        ef.width[num] = ef.width[num] + 2;
                    }
                    ef.height[num] = ef.height[num] + ef.laser_vy[num];
                    break;

                case "laser_h":
                    if (ef.height[num] <= 64)
                    {
                        ef.height[num] = ef.height[num] + 2;
                    }
                    ef.width[num] = ef.width[num] + ef.laser_vx[num];
                    break;


                //モンハンのランスのガードアクションの再現である。
                case "restart_vx":
                    // On exactly frame 60, horizontal speed is set to 8 in the facing direction.
                    if (ef.flame[num] == 60)
                    {
                        ef.vx[num] = 8 * ef.direct[num];
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the named extra effect for a bullet-style effect on each frame. Some cases spawn
        /// new effects or gimmicks, and others change its angle.
        /// </summary>
        void Action_effect_effect(int num)
        {
            int eff;
            int t = 0;
            double calcvec, angle;
            int calceftime;
            int width, height;

            switch (ef.bullet_effect[num])
            {
                // A fading afterimage is spawned at the current position every frame. It starts at
                // effect_pal and pal_decrece removes 16 per frame, so from 255 it is gone in 16
                // frames.
                case "zanzo":
                    eff = Action_effect_appear(-1, ef.bullet_efname[num], 0, ef.x[num], ef.y[num], 0, 0, ef.direct[num]);
                    ef.blender[eff] = 1;
                    ef.blend_pal[eff] = ef.effect_pal[num];
                    ef.pal_decrece[eff] = true;
                    break;

                case "rotagrav":
                    // The sprite is turned to face along its velocity, with a further half turn
                    // when direct is not 1.
                    if (ef.direct[num] == 1)
                    {
                        ef.angle[num] = Math.Atan2(ef.vy[num], ef.vx[num]);
                    }
                    else
                    {
                        ef.angle[num] = Math.Atan2(ef.vy[num], ef.vx[num]) + Math.PI;
                    }
                    break;

                case "guruguru":
                    // Adding a quarter of pi per frame turns the sprite a full circle every 8
                    // frames.
                    ef.angle[num] += Math.PI / 4;
                    break;

                case "kiseki":
                    t = ef_data.effect_name_convert(ef.bullet_efname[num]);
                    calcvec = Math.Sqrt(ef.vx[num] * ef.vx[num] + ef.vy[num] * ef.vy[num]);
                    angle = Math.Atan2(ef.vy[num], ef.vx[num]);
                    if (calcvec != 0)
                    {
                        // Trail marks are spaced by about one sprite width. With div_x 32 and
                        // speed 8, calceftime is 4 and a mark appears on frames 1, 5, 9 and so on.
                        // Speed 0 or a result of 0 spawns nothing.
                        calceftime = Math.Abs((int)(ef_data.div_x[t] / calcvec));
                        if (calceftime != 0 && ef.flame[num] % calceftime == 1)
                        {
                            eff = Action_effect_appear(0, ef.bullet_efname[num], 0, ef.x[num], ef.y[num], 1, angle, 0, 0, -1);
                            ef.blender[eff] = 1;
                            ef.blend_pal[eff] = 255;
                            ef.pal_decrece[eff] = true;
                        }
                    }
                    break;

                case "kiseki_obj":
                    int oid;
                    // bullet_efname holds a gimmick number as text here, so Convert.ToInt32 throws
                    // FormatException if it is not an integer.
                    t = Convert.ToInt32(ef.bullet_efname[num]);
                    width = gm_data.col_x[t];
                    height = gm_data.col_y[t];

                    //呼び出し物体を起動
                    calcvec = Math.Sqrt(ef.vx[num] * ef.vx[num] + ef.vy[num] * ef.vy[num]);
                    angle = Math.Atan2(ef.vy[num], ef.vx[num]);
                    calceftime = calcvec != 0 ? Math.Abs((int)(width / calcvec)) : 0;
                    if (calceftime != 0 && ef.flame[num] % calceftime == 1)
                    {
                        oid = Action_gimmick_set(t, ef.x[num], ef.y[num], width, height);
                        obj.function[oid] = true;
                        // handle cycles through 3, 7, 11 and on up to 27 over seven spawns, then
                        // repeats. With calceftime 4, the spawn frames 1, 5 and 9 give (f % 28) /
                        // 4 = 0, 1, 2, so handle is 3, 7, 11.
                        obj.handle[oid] = 3 + 4 * (ef.flame[num] % (calceftime * 7) / calceftime);
                        obj.move_count[oid] = 1;
                        obj.parent[oid] = num;
                        // parent_elem 3 marks the gimmick's parent as an effect slot, namely this
                        // bullet effect.
                        obj.parent_elem[oid] = 3;
                    }
                    break;
            }
        }

        void Action_effect_move(int num)
        {
            if (ef.follow[num])
            {
                if (ef.parent[num] >= 0)
                {
                    int p = ef.parent[num];
                    // The horizontal offset is mirrored by the parent's facing. With follow_x 20
                    // and a parent facing -1, the effect sits 20 pixels left of the parent.
                    ef.x[num] = obj.x[p] + ef.follow_x[num] * obj.direct[p];
                    ef.y[num] = obj.y[p] + ef.follow_y[num];
                    ef.direct[num] = obj.direct[p] * ef.follow_dir[num];
                }
            }

            //落下！落下！
            if (ef.gravity[num])
            {
                // Gravity adds a twenty-fourth of Max_speed to the fall speed every frame.
                ef.vy[num] += (Max_speed / 24);
            }

            //段々消す
            if (ef.pal_decrece[num])
            {
                // The fade lowers blend_pal by 16 per frame and clamps it at 0.
                ef.blend_pal[num] -= 16;
                if (ef.blend_pal[num] < 0) ef.blend_pal[num] = 0;
            }

            ef.x[num] += ef.vx[num];
            ef.y[num] += ef.vy[num];
        }

        //キャラ探索
        int Action_object_search(int num, int elem, double seach_range)
        {
            int target = -1;
            int i;
            double dirx, diry, dist;
            double sqr_range = seach_range * seach_range;

            for (i = 0; i < object_max; i++)
            {

                if (obj.exist[i] && obj.element[i] == elem)
                {
                    dirx = obj.x[i] - obj.x[num];
                    diry = obj.y[i] - obj.y[num];
                    if ((seach_range >= Math.Abs(dirx)) && (seach_range >= Math.Abs(diry)))
                    {
                        dist = dirx * dirx + diry * diry;
                        // sqr_range shrinks to each closer match, so later candidates must be
                        // strictly nearer. On a tie, the lower index is kept.
                        if (dist < sqr_range)
                        {
                            sqr_range = dist;
                            target = i;
                        }
                    }
                }
            }

            return target;
        }

        void Action_effect_deadline(int ef_num)
        {
            int i;
            // No damage is dealt while results are shown, an event runs or control is stopped.
            if (result_draw) return;

            if (event_run) return;

            if (control_stop) return;

            for (i = 0; i < object_max; i++)
            {
                if (obj.exist[i] && obj.stat[i] != 9 && obj.stat[i] != 8 && obj.element[i] != 5) //体力減らすのは存在していて、ノックバック中や死亡判定、自判定、無敵状態以外
                {
                    if (!obj.invinsible[i])
                    {
                        // Objects whose x is at or left of the line at the effect's x plus half
                        // its width are hit, so the line catches everything behind it.
                        if (obj.x[i] <= ef.x[ef_num] + ef.width[ef_num] * 0.5)
                        {
                            // Once fall_dmgend is set by the element 1 branch, this loop deals no
                            // more damage of either kind.
                            if (!fall_dmgend)
                            {
                                // An element 1 object loses 1 hp, stops moving, enters stat 8 and
                                // loses control for 60 frames. fall_wait is cleared when its hp
                                // reaches 0.
                                if (obj.element[i] == 1 && fall_wait)
                                {
                                    fall_dmgend = true;
                                    obj.hp[i] -= 1;
                                    obj.vx[i] = 0;
                                    obj.vy[i] = 0;
                                    if (obj.hp[i] <= 0)
                                    {
                                        fall_wait = false;
                                    }
                                    obj.stat[i] = 8;
                                    obj.move_count[i] = 0;
                                    obj.control_stop[i] = true;
                                    obj.control_limit[i] = 60;
                                    obj.control_count[i] = 0;
                                    Action_se_player("fatal.wav");
                                    Action_se_player("beat.wav");
                                }
                                else
                                {
                                    // Other objects take damage through Action_damage_deal with
                                    // arguments 6 and 1.
                                    Action_damage_deal(i, 6, 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        //レーザー実体の出現（レーザー発生物、発生キャラ手動管理、手動管理式）
        int Action_hit_appear(
            int elem, int id,
            int follow_elem, double follow_x, double follow_y, double col_x, double col_y, int end)
        {
            int i;
            int appear = -1;
            for (i = 0; i < 1024; i++)
            {
                if (!hit.exist[i])
                {
                    hit.exist[i] = true;
                    hit.element[i] = elem;
                    hit.parent_elem[i] = follow_elem;//変更：入力
                    hit.parent[i] = id;              //レーザー誰が出したのー？っていう話。変更：入力
                    if (elem == 3)
                    {
                        hit.x[i] = ef.x[id];
                        hit.y[i] = ef.y[id];
                    }
                    else
                    {
                        hit.x[i] = obj.x[id];
                        hit.y[i] = obj.y[id];
                    }
                    hit.follow_x[i] = follow_x;      //これは実際に判定が出るX座標（右）変更：入力
                    hit.follow_y[i] = follow_y;      //これは実際に判定が出るY座標（下）変更：入力
                    hit.col_x[i] = col_x;            //変更：入力
                    hit.col_y[i] = col_y;            //変更：入力
                    hit.capture[i] = false;

                    hit.flame[i] = 0;
                    // end sets how long the hit area lasts in frames, counted up from flame 0.
                    // power starts at 1.
                    hit.end[i] = end;
                    hit.power[i] = 1;

                    appear = i;
                    break;
                }
            }
            return appear;
        }

        //レーザーの削除
        void Action_hit_dispose(int hit_num)
        {
            int i;
            hit.exist[hit_num] = false;

            hit.x[hit_num] = 0;              //ここは主に連動マーカー描画用
            hit.y[hit_num] = 0;              //

            hit.follow_x[hit_num] = 0;
            hit.follow_y[hit_num] = 0;

            hit.el_vx[hit_num] = 0;
            hit.el_vy[hit_num] = 0;

            hit.move_count[hit_num] = 0;
            hit.move_angle[hit_num] = 0;
            hit.move_type[hit_num] = null;

            hit.type[hit_num] = 0;
            // This clears the column for this hit area in hit_object, so a new hit area in this
            // slot starts with no objects recorded.
            for (i = 0; i < object_max; i++)
            {
                hit.hit_object[i, hit_num] = false;
            }

            hit.capture[hit_num] = false;
            hit.stream[hit_num] = false;
            hit.materialize[hit_num] = false;

            hit.power[hit_num] = 0;
            hit.flame[hit_num] = 0;
            hit.end[hit_num] = 0;
        }

        //風実体の出現
        int Action_wind_appear(int _elem, int _id, int _follow_elem, double _follow_x, double _follow_y)
        {
            // A wind area is a 32 by 32 hit area lasting 120 frames. It is type 1 with power 0, so
            // it marks stream instead of dealing damage. It returns -1 when no slot is free.
            int apear = Action_hit_appear(_elem, _id, _follow_elem, _follow_x, _follow_y, 32, 32, 120);
            if (apear == -1) return apear;

            hit.type[apear] = 1;
            hit.power[apear] = 0;
            hit.stream[apear] = true;

            return apear;
        }

        //攻撃系ビー玉実体の出現
        int Action_bullet_appear(int _elem, int _id, int _follow_elem, double _follow_x, double _follow_y, double _col_x, double _col_y, int _end)
        {
            // An attack bullet is a hit area of type 1 with power 1, whose size and lifetime are
            // given by the caller.
            int bls = Action_hit_appear(_elem, _id, _follow_elem, _follow_x, _follow_y, _col_x, _col_y, _end);

            hit.type[bls] = 1;
            hit.power[bls] = 1;

            return bls;
        }
    }
}
