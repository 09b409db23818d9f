/*
 * Player helpers on a grid of 32-pixel cells: a ceiling probe, the shared per-frame action that
 * runs and ends a slide, and magnet handling. Action_Magnet_Force uses Action_magnet_power to find
 * a 15 or 16 tile above the player, lifts the player while the matching material count in mat is
 * at least one, and otherwise exits the magnet state, swapping one unit between materials 5 and 6
 * and relabelling ids 34 and 35. All player state lives in parallel arrays on obj indexed by num.
 */
using System;
using System.Linq;
using DxLibDLL;

namespace Gardener
{
    internal partial class Garden
    {
        //天井チェッカー
        private bool Action_ceiling_checker(int num, int direct)
        {
            // Adding 16 takes a 32-pixel sprite's centre, so x = 47 gives (47+16)/32 = 1; direct
            // is added to the row, so -1 tests the row with the smaller index.
            int cx = ((int)obj.x[num] + 16) / 32;  //プレイヤーの現在位置(x)
            int cy = ((int)obj.y[num] + 16) / 32;  //プレイヤーの現在位置(y
            // Negative indices return false before the map is read.
            if (cy + direct < 0) return false;
            if (cx < 0) return false;
            int temp = map_collision[cx, cy + direct];
            // Only a converted collision value of exactly 1 counts as solid.
            if (Action_collide_converter(temp) == 1) return true;
            else return false;
        }

        //各エリアで共通する行動
        int Action_commonact(int num)
        {
            //パネル状態の時は除外
            if (obj.stat[num] == 33) return -1;

            //磁力を無効化
            if (obj.magnets[num])
                obj.magnets[num] = false;

            //スライディング
            if (obj.stat[num] == 7)
            {
                // While sliding, vx is overwritten from svx every frame.
                obj.vx[num] = obj.svx[num];
                if (obj.slidecnt[num] == 1)
                {
                    // On the first slide frame a hit area is spawned and its id kept so it can be
                    // disposed when the slide ends; invincibility runs to a limit of 20.
                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num], 22, 18, 32, 32, 20);
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    hit.el_vx[obj.s_hit_id[num]] = 10 * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = -3;
                    hit.power[obj.s_hit_id[num]] = 3;
                    Action_se_player("sand_slide.wav");
                }
                if (1 <= obj.slidecnt[num] && obj.slidecnt[num] <= 5)
                {
                    // For counts 1 to 5, svx moves by one against direct, five in total.
                    obj.svx[num] -= 1 * obj.direct[num];
                }
                // The slide ends after 20 counts or as soon as the player leaves the ground.
                if (obj.slidecnt[num] >= 20 || obj.land[num] == false)
                {
                    Action_hit_dispose(obj.s_hit_id[num]);
                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    else if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }
                    obj.svx[num] = 0;
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    // Invincibility is cleared only when no damage count is running.
                    if (obj.dmg_count[num] == 0)
                    {
                        obj.invinsible[num] = false;
                    }

                    obj.inv_limit[num] = 0;
                    obj.inv_count[num] = 0;
                    return -1;
                }
                else
                {
                    obj.slidecnt[num]++;
                    return -1;
                }
            }
            // 0 is returned only outside panel state 33 and slide state 7.
            return 0;
        }

        //棒の後ろにあるグリッド情報を返す磁力用
        int Action_magnet_power(int num)
        {
            int grid_x = (int)((obj.x[num] + 16.0) / 32d);
            int grid_y = (int)((obj.y[num] + 16.0) / 32d);
            int temp = 0;
            // Scans the player's column toward smaller rows, starting with its own row and never
            // reading row 0; a solid tile met first gives -1. Example: from row 5 with 16 at row
            // 3, 16 is returned.
            for (int j = grid_y; j > 0; j--)
            {
                temp = map_collision[grid_x, j];
                if (temp == 15) break;
                else if (temp == 16) break;
                else if (Action_collide_converter(temp) != 0)
                {
                    temp = -1;
                    break;
                }
                // No match down to row 1 gives -1; if grid_y is 0 or less the loop never runs and
                // 0 is returned.
                if (j == 1) temp = -1;
            }
            return temp;
        }

        //磁力使用
        private bool Action_Magnet_Force(int num)
        {
            bool force = true;
            int power = Action_magnet_power(num);
            bool magnet = false;
            //磁棒のパワー
            if (power == 16)
            {
                // Tile 16 lifts only with material 6, tile 15 only with material 5.
                if (mat.material_num[6] >= 1)
                {
                    obj.gravity[num] = false;
                    magnet = true;
                    obj.vy[num] -= 1.0;
                    // Upward speed grows by 1 per frame, capped at -6: vy -5.5 becomes -6.5, then
                    // -6.
                    obj.vy[num] = Math.Max(-6.0, obj.vy[num]);
                    Action_se_player("magnet_noise.wav");
                }
            }
            if (power == 15)
            {
                if (mat.material_num[5] >= 1)
                {
                    obj.gravity[num] = false;
                    magnet = true;
                    obj.vy[num] -= 1.0;
                    obj.vy[num] = Math.Max(-6.0, obj.vy[num]);
                    Action_se_player("magnet_noise.wav");
                }
            }
            if (magnet == false)
            {
                obj.gravity[num] = true;
            }

            //Aキーで左右切り替え
            if (hitkey[DX.KEY_INPUT_A] == 0)
            {
                // replic is the held object's id, or -1 when take_id is below 1.
                int replic = -1;
                if (obj.take_id[num] >= 1) replic = obj.id[obj.take_id[num]];
                obj.stat[num] = 6;
                if (obj.land[num]) obj.stat[num] = 0;

                //引力を有効
                obj.gravity[num] = true;

                obj.move_count[num] = 0;
                obj.vx[num] = 0;
                obj.vy[num] = 0;

                // One unit moves from material 5 to 6 if any is held, else from 6 to 5; ids 34 and
                // 35 in the replicate slot and on the held object follow the same swap.
                if (mat.material_num[5] >= 1)
                {
                    mat.material_num[5]--;
                    mat.material_num[6]++;
                    if (replicate_id[repslot] == 34)
                        replicate_id[repslot] = 35;
                    if (replic == 34)
                    {
                        obj.id[obj.take_id[num]] = 35;
                        obj.function[obj.take_id[num]] = true;
                    }
                }
                else
                {
                    mat.material_num[5]++;
                    mat.material_num[6]--;
                    if (replicate_id[repslot] == 35)
                        replicate_id[repslot] = 34;
                    if (replic == 35)
                    {
                        obj.id[obj.take_id[num]] = 34;
                        obj.function[obj.take_id[num]] = true;
                    }
                }
                force = false;
            }
            else
            {
                // State 43 keeps the magnet active and true is returned.
                obj.stat[num] = 43;
            }

            return force;
        }
    }
}
