/*
 * Carries out player and stage actions for the Garden partial class: the feather dash and air jump
 * moves, setup flags for gimmick objects, spawning material objects and pulling them to magnets,
 * and tile swaps that open locks, flip switch blocks and spread conduction. Stage cells live in
 * two parallel grids: stage_chip holds eight layers of tile ids and map_collision holds one
 * collision id per cell, and these methods edit both in step. Several edits first call
 * Action_chipcol_checker to find which layer of a cell carries a given collision id. Conduction
 * spreads over several calls: Action_block_conducter queues changed neighbours in the conduct_*
 * slots and Action_conduct_observer fires them after a short count. Action_gswtich_observer drives
 * the timed switch toggle.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    internal partial class Garden
    {
        /// <summary>
        /// Starts the feather dash: sets stat 4 and a horizontal speed of 12, lays a hit box and a
        /// feather effect, counts one flight in flycnt, and sets control-lock and invincibility
        /// counters. Key 203 turns the object to direct -1 and key 205 to direct 1. With neither
        /// key held, the current facing keeps its sign, so direct 1 gives fvx 12 and direct -1
        /// gives -12.
        /// </summary>
        void Action_FeatherStarter(int num_obj)
        {
            obj.move_count[num_obj] = 0;
            obj.stat[num_obj] = 4;

            Action_se_player("swing.wav");

            if (hitkey[203] == 1)
            {
                obj.fvx[num_obj] = -12;
                obj.direct[num_obj] = -1;
            }

            else if (hitkey[205] == 1)
            {
                obj.fvx[num_obj] = 12;
                obj.direct[num_obj] = 1;
            }

            else
            {
                obj.fvx[num_obj] = 12 * obj.direct[num_obj];
            }

            int ef_num;
            // The hit box takes the object's element. The lines after it give el_vx 10 in the
            // facing direction, el_vy 5 and power 8.
            int hit_num = Action_hit_appear(obj.element[num_obj], num_obj, 1, 0, 0, 32, 64, 30);
            hit.el_vx[hit_num] = 10 * obj.direct[num_obj];
            hit.el_vy[hit_num] = 5;
            hit.power[hit_num] = 8;


            ef_num = Action_effect_appear(num_obj, "feather.png", 0, obj.x[num_obj], obj.y[num_obj], 1, 0, 0, 0,
                obj.direct[num_obj]);
            ef.aniloop[ef_num] = true;
            ef.loop_max[ef_num] = 3;
            ef.blend_pal[ef_num] = 255;
            ef.pal_decrece[ef_num] = true;
            ef.follow[ef_num] = true;

            obj.flycnt[num_obj]++;
            // Only starting values are set here: control is stopped with count 1 against limit 21,
            // and invincibility with count 1 against limit 20.
            obj.control_stop[num_obj] = true;
            obj.control_count[num_obj] = 1;
            obj.control_limit[num_obj] = 21;
            obj.invinsible[num_obj] = true;
            obj.inv_count[num_obj] = 1;
            obj.inv_limit[num_obj] = 20;
        }

        /// <summary>
        /// Second jump in the air: adds to jump_num, sets vy to Jump, resets the gimmick's gimcnt,
        /// and shows a non-following jump effect 24 below the object at blend 192. Control and
        /// invincibility both get limit 22. Returns the effect slot index from
        /// Action_effect_appear.
        /// </summary>
        int Action_FeatherAirjump(int num_gim, int num_obj)
        {
            obj.jump_num[num_obj]++;
            obj.vy[num_obj] = Jump;
            obj.move_count[num_obj] = 0;
            obj.stat[num_obj] = 4;
            obj.gimcnt[num_gim] = 0;

            int ef_num = Action_effect_appear(num_obj, "air_jump.png", 0, obj.x[num_obj], obj.y[num_obj] + 24, 0, 0,
                obj.direct[num_obj]);
            ef.follow[ef_num] = false;
            ef.blend_pal[ef_num] = 192;

            obj.control_stop[num_obj] = true;
            obj.control_count[num_obj] = 1;
            obj.control_limit[num_obj] = 22;
            obj.invinsible[num_obj] = true;
            obj.inv_count[num_obj] = 1;
            obj.inv_limit[num_obj] = 22;

            Action_se_player("arrow.wav");

            return ef_num;
        }

        /// <summary>
        /// Marks the listed gimmick ids as functional; any other id leaves obj.function as it was.
        /// </summary>
        void Action_gimmick_setup_runner(int num_gim)
        {
            switch (obj.id[num_gim])
            {
                case 31:
                case 33: //材質変化(上から角)
                case 42: //赤スイッチ
                case 44:
                case 45:
                case 46:
                case 47:
                case 58: //Ⅹ字型壊せる材質
                    
                    obj.function[num_gim] = true;
                    break;
            }

        }

        /// <summary>
        /// Spawns a material object in the first free slot of the object table, scanning from index
        /// 0, and returns that slot index.
        /// </summary>
        int Action_material_set(int id, double x, double y, double _colx, double _coly)
        {
            int mat_num = -1;
            int i = 0;

            for (i = 0; i < object_max; i++)
            {
                if (obj.exist[i] == false)
                {
                    mat_num = i;
                    break;
                }
            }

            // i reaches object_max only when no slot was free; 255 is then returned in place of a
            // slot index.
            if (i == object_max)
            {
                C_write("object_full!!");
                return 255;
            }

            // The new object gets element 6, gravity, collision and invincibility, stands still
            // facing direct 1, and has function off with func_num -1. Both id and g_id take the
            // given id.
            obj.exist[mat_num] = true;
            obj.element[mat_num] = 6;
            obj.g_id[mat_num] = id;
            obj.x[mat_num] = x;
            obj.y[mat_num] = y;
            obj.vx[mat_num] = 0;
            obj.vy[mat_num] = 0;
            obj.direct[mat_num] = 1;
            obj.id[mat_num] = id;
            obj.col_x[mat_num] = _colx;
            obj.col_y[mat_num] = _coly;
            obj.gravity[mat_num] = true;
            obj.stat[mat_num] = 0;
            obj.collide[mat_num] = true;
            obj.function[mat_num] = false;
            obj.func_num[mat_num] = -1;
            obj.invinsible[mat_num] = true;

            return mat_num;
        }

        /// <summary>
        /// Pulls material object i toward any magnet object in range, giving it a fixed speed of 8
        /// aimed at the magnet and turning on gravity, ghost and the shared matmagnet flag.
        /// </summary>
        void Action_material_mover(int i)
        {
            double angle = 0.0;
            // p_r is 256 and the test compares squared distance with p_r squared, so the reach is
            // 256 units. For example, dx 200 and dy 100 give 50000, which is under 65536, so the
            // object is pulled.
            double p_r = 16 * 16;
            double m_speed = 8;
            if (obj.element[i] == 5) // objが荷物だったら計算を行わない
            {
                return;
            }
            obj.magforce[i] = false;
            // Each of the first 256 slots is tested. When several magnets are in range, the last
            // one scanned sets the final velocity.
            for (var j = 0; j < 256; j++)
            {
                if (obj.exist[j] && obj.magnets[j])
                {
                    // Distances use positions one step ahead, position plus velocity, for both
                    // objects.
                    var x1 = obj.x[i] + obj.vx[i];
                    var x2 = obj.x[j] + obj.vx[j];
                    var y1 = obj.y[i] + obj.vy[i];
                    var y2 = obj.y[j] + obj.vy[j];
                    var dx = x1 - x2;
                    var dy = y1 - y2;
                    if (dx * dx + dy * dy <= p_r * p_r)
                    {
                        // Atan2 gives the angle from the magnet to the object. Multiplying by
                        // -m_speed reverses it, so the new velocity points at the magnet.
                        angle = Math.Atan2(dy, dx);
                        obj.vx[i] = Math.Cos(angle) * -m_speed;
                        obj.vy[i] = Math.Sin(angle) * -m_speed;
                        if (obj.magforce[i] == false)
                        {
                            obj.magforce[i] = true;
                        }

                        if (obj.gravity[i] == false)
                        {
                            obj.gravity[i] = true;
                        }

                        if (obj.ghost[i] == false)
                        {
                            obj.ghost[i] = true;
                        }

                        if (matmagnet == false)
                        {
                            matmagnet = true;
                        }
                    }
                }
            }

            // magforce was cleared at the start, so it is still false only when no magnet reached
            // the object this call. ghost is then dropped, whatever set it.
            if (obj.magforce[i] == false && obj.ghost[i])
            {
                obj.ghost[i] = false;
            }
        }

        /// <summary>
        /// Flips every cell whose collision id is col_id or col_id + 1 to the other value across
        /// the 1024 by 1024 map, indexed [y, x]. It swaps the tiles in all eight layers to match,
        /// then plays the switch sound.
        /// </summary>
        void Action_switch_replace(int col_id)
        {
            int num = 0;
            double p_r = 480;
            double sound_pan;
            for (var i = 0; i < 8; i++)
            {
                if (st_data.layer_name[i] != "Anima")
                {
                    num++;
                    if (num == 4)
                    {
                        break;
                    }
                }
            }

            for (int y = 0; y < 1024; y++)
            {
                for (int x = 0; x < 1024; x++)
                {
                    if (map_collision[y, x] == col_id)
                    {
                        map_collision[y, x]++;
                    }
                    else if (map_collision[y, x] == (col_id + 1))
                    {
                        map_collision[y, x]--;
                    }
                    else
                    {
                        continue;
                    }

                    // Each layer's chip is a global tile id: Stage_tile_identified finds its
                    // tileset, tile_firstgid turns it into a local index, and collide_option is
                    // read at local index + 1. An empty chip reads column 1 of set 0. For example,
                    // chip 105 in a set starting at 101 gives local 4 and column 5.
                    for (Int32 l = 0; l < 8; l++)
                    {
                        int tile_n = stage_chip[l, y, x];
                        int set_num;
                        int tile_num;
                        if (tile_n == 0)
                        {
                            set_num = 0;
                            tile_num = 0;
                        }
                        else
                        {
                            set_num = st_data.Stage_tile_identified(tile_n);
                            tile_num = st_data.stage_chip_id[set_num];
                            tile_n = stage_chip[l, y, x] - st_data.tile_firstgid[set_num];
                        }

                        int type = st_data.collide_option[tile_num, tile_n + 1];

                        // A tile of the first state steps to the next tile id and one of the
                        // second state steps back, so this relies on the two states being adjacent
                        // ids in the tileset.
                        if (type == col_id)
                        {
                            // The left neighbour was already visited in this row, so its collision
                            // here is the new value. A neighbour that was also col_id now reads
                            // col_id + 1 and is left alone; any other has its chip on this layer
                            // cleared.
                            if (x > 0)
                            {
                                if (map_collision[y, x - 1] != col_id + 1)
                                {
                                    stage_chip[l, y, x - 1] = 0;
                                }
                            }

                            stage_chip[l, y, x]++;
                        }
                        else if (type == (col_id + 1))
                        {
                            // In the mirror case, unless the left neighbour now reads col_id, it
                            // is given this chip's id plus one.
                            if (x > 0)
                            {
                                if (map_collision[y, x - 1] != col_id)
                                {
                                    stage_chip[l, y, x - 1] = (Int16)(stage_chip[l, y, x] + 1);
                                }
                            }

                            stage_chip[l, y, x]--;
                        }
                    }

                    // p_r keeps the smallest distance found, starting from 480, between y * 32 -
                    // 16 and the player's x.
                    if (p_r > Math.Abs(y * 32 - 16 - (int) obj.x[current_player]))
                    {
                        p_r = Math.Abs(y * 32 - 16 - (int) obj.x[current_player]);
                    }
                }
            }

            // The value passed with the sound falls as p_r grows: p_r 0 gives 100 and p_r 480
            // gives 70.
            sound_pan = 100 - (int) (p_r / 16.0);
            Action_se_player("switch.wav", sound_pan);
        }

        /// <summary>
        /// Opens a lock at cell (check_x, check_y) with collision col_id, removing it and the run
        /// of col_id + 1 cells touching it along y, each with a block_bomb effect. Ids 17 and 19
        /// need a positive count in mat.material_num slot 8 or 9 and spend one. Ids 35 and 37 need
        /// the object that num carries to have id 40 or 41 respectively; that object is then
        /// dropped and disposed.
        /// </summary>
        void Action_unlock_replace(int num, int col_id, int check_x, int check_y)
        {
            int c_x, norma, x_pal, y_pal, ef_num;
            int id = 0;
            if (col_id == 17 || col_id == 19)
            {
                int mnum;
                if (col_id == 17)
                {
                    mnum = mat.material_num[8];
                }
                else
                {
                    mnum = mat.material_num[9];
                }

                // With no count left, the lock stays and no sound is played.
                if (mnum <= 0)
                {
                    return;
                }
            }

            if (col_id == 35 || col_id == 37)
            {
                if (obj.take_id[num] >= 0)
                {
                    id = obj.id[obj.take_id[num]];
                }
                else
                {
                    return;
                }

                // These two checks pair each lock with its carried id: 35 accepts only 40 and 37
                // accepts only 41, while other col_id values pass both.
                if (id != 40)
                {
                    if (col_id == 35)
                    {
                        return;
                    }
                }

                if (id != 41)
                {
                    if (col_id == 37)
                    {
                        return;
                    }
                }
            }


            c_x = check_x;

            // norma is the layer carrying the lock tile, or -1 if there is none. The lock cell is
            // cleared only when a layer matched.
            norma = Action_chipcol_checker(col_id, c_x, check_y);

            if (norma != -1)
            {
                stage_chip[norma, check_x, check_y] = 0;
                map_collision[check_x, check_y] = 0;
            }


            Action_se_player("switch.wav");

            //上
            for (int i = check_y - 1; i > -1; i--)
            {
                // The scan toward smaller y stops at the first cell not holding col_id + 1. If
                // that is the cell right next to the lock, its chip in the lock's layer is cleared
                // too.
                if (map_collision[c_x, i] != (col_id + 1))
                {
                    if (i == check_y - 1)
                    {
                        stage_chip[norma, c_x, i] = 0;
                    }

                    break;
                }

                int ef_norma = Action_chipcol_checker(col_id + 1, c_x, i);
                if (ef_norma != -1)
                {
                    stage_chip[ef_norma, c_x, i] = 0;
                    map_collision[c_x, i] = 0;
                    x_pal = c_x * 32;
                    y_pal = i * 32;
                    ef_num = Action_effect_appear(0, "block_bomb.png", 0, x_pal, y_pal, 0, 0, 1);
                    ef.blender[ef_num] = 1;
                    ef.blend_pal[ef_num] = 255;
                }
            }

            // The scan toward larger y stops the same way but clears nothing at the stopping cell.
            for (int i = check_y + 1; i < 1024; i++)
            {
                if (map_collision[c_x, i] != (col_id + 1))
                {
                    break;
                }

                int ef_norma = Action_chipcol_checker(col_id + 1, c_x, i);
                if (ef_norma != -1)
                {
                    stage_chip[ef_norma, c_x, i] = 0;
                    map_collision[c_x, i] = 0;
                    x_pal = c_x * 32;
                    y_pal = i * 32;
                    ef_num = Action_effect_appear(0, "block_bomb.png", 0, x_pal, y_pal, 0, 0, 1);
                    ef.blender[ef_num] = 1;
                    ef.blend_pal[ef_num] = 255;
                }
            }


            // The count is spent after the cells are opened, whether or not norma matched.
            if (col_id == 17)
            {
                mat.material_num[8]--;
            }

            if (col_id == 19)
            {
                mat.material_num[9]--;
            }

            // id is set only on the 35/37 path, so this runs only after a matching carried object
            // was used. carried is reset before disposal.
            if (id == 40 || id == 41)
            {
                obj.carried[obj.take_id[num]] = -1;
                Action_object_dispose(obj.take_id[num]);
                obj.take_id[num] = -1;
            }
        }

        /// <summary>
        /// Spreads conduction one step from cell (x, y) to its four neighbours. A neighbour not yet
        /// marked in map_conduction whose layers hold collision 28 to 31 is marked, queued in a
        /// free conduct slot to spread again later, has its map_collision recomputed from its
        /// layers, and gets a block_bomb effect.
        /// </summary>
        void Action_block_conducter(int x, int y)
        {
            int x_pal;
            int y_pal;
            int ef_num;
            double sound_pan;
            int wall_num;
            int nx;
            int ny;
            double p_r = 480;
            int w = 0;
            for (var i = 0; i < 8; i++)
            {
                if (st_data.layer_name[i] != "Anima")
                {
                    break;
                }
            }

            for (Int32 l = 0; l < 4; l++)
            {
                Int32 dx = 1;
                Int32 dy = 0;

                if (l == 1)
                {
                    dx = -1;
                    dy = 0;
                }

                if (l == 2)
                {
                    dx = 0;
                    dy = 1;
                }

                if (l == 3)
                {
                    dx = 0;
                    dy = -1;
                }

                nx = x + dx;
                ny = y + dy;

                if (0 <= nx && nx <= 1024 && 0 <= ny && ny <= 1024)
                {
                    if (map_conduction[nx, ny] != 1)
                    {
                        wall_num = -1;
                        w = 0;
                        // The lowest collision id from 28 to 31 found in the cell decides w, and
                        // wall_num is the layer where it was found.
                        for (var k = 28; k < 32; k++)
                        {
                            int wall_nums = Action_chipcol_checker(k, nx, ny);
                            if (wall_nums != -1)
                            {
                                w = k;
                                wall_num = wall_nums;
                                break;
                            }
                        }

                        if (wall_num != -1)
                        {
                            // 28 and 29 behave as a pair, like the switch blocks. 28 steps its
                            // chip up and clears the chip above unless that cell reads 29. 29
                            // steps down and writes its id plus one above unless that cell reads
                            // 28. 30 and 31 keep their tiles but still conduct.
                            if (w == 28)
                            {
                                if (ny - 1 > 0)
                                {
                                    if (map_collision[nx, ny - 1] != 29)
                                    {
                                        stage_chip[wall_num, nx, ny - 1] = 0;
                                    }
                                }

                                stage_chip[wall_num, nx, ny]++;
                            }
                            else if (w == 29)
                            {
                                if (ny - 1 > 0)
                                {
                                    if (map_collision[nx, ny - 1] != 28)
                                    {
                                        stage_chip[wall_num, nx, ny - 1] = (Int16)(stage_chip[wall_num, nx, ny] +
                                                                                       1);
                                    }
                                }

                                stage_chip[wall_num, nx, ny]--;
                            }

                            // Marking the cell before queueing stops the wave from revisiting it,
                            // so spreading ends once no unmarked conductor touches it.
                            map_conduction[nx, ny] = 1;
                            // If all 256 slots are busy, the cell is marked but not queued, so it
                            // does not spread further.
                            for (var j = 0; j < 256; j++)
                            {
                                if (!conduct_run[j])
                                {
                                    conduct_run[j] = true;
                                    conduct_x[j] = (Int16) (nx);
                                    conduct_y[j] = (Int16) (ny);
                                    conduct_cnt[j] = 0;
                                    break;
                                }
                            }

                            map_collision[nx, ny] = Action_mapcol_reset(nx, ny);
                            x_pal = nx * 32;
                            y_pal = ny * 32;
                            ef_num = Action_effect_appear(0, "block_bomb.png", 0, x_pal, y_pal, 0, 0, 1);
                            ef.blender[ef_num] = 1;
                            ef.blend_pal[ef_num] = 255;
                        }
                    }
                }
            }

            // p_r never changes here, so the sound always gets 70, and it plays even when no
            // neighbour changed.
            sound_pan = 100 - (int) (p_r / 16.0);
            Action_se_player("switch.wav", sound_pan);
        }

        /// <summary>
        /// Advances each queued conduction slot. A slot queued with count 0 counts up on five
        /// calls, spreads from its cell on the sixth, and is then freed.
        /// </summary>
        void Action_conduct_observer()
        {
            for (int i = 0; i < 256; i++)
            {
                if (conduct_run[i])
                {
                    if (conduct_cnt[i] >= 5)
                    {
                        // The slot is freed only after the spread, so new entries from that spread
                        // land in other slots. Those placed at a higher index are also counted up
                        // in this same pass.
                        Action_block_conducter(conduct_x[i], conduct_y[i]);
                        conduct_run[i] = false;
                        conduct_cnt[i] = 0;
                    }
                    else
                    {
                        conduct_cnt[i]++;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the timed switch for collision pair 32/33 through gswitch_cnt. While gswitch_on is
        /// true the count climbs to 17, and while it is false the count falls to 0.
        /// Action_switch_replace(32) fires when the count is 1 before the step, once on the way up
        /// and once on the way down, so the two flips cancel. Starting at 0, the first call with
        /// the switch on moves to 1 and the second flips the blocks.
        /// </summary>
        void Action_gswtich_observer()
        {
            // The switch turns off only once gswitch_push is 0 and the count has reached 16.
            if (gswitch_push == 0 && gswitch_on && gswitch_cnt >= 16)
            {
                gswitch_on = false;
            }

            // swg_palse is cleared on every call, so after a flip it stays true only until the
            // next call.
            if (swg_palse)
            {
                swg_palse = false;
            }

            if (!gswitch_on && gswitch_cnt >= 1)
            {
                if (gswitch_cnt == 1)
                {
                    Action_switch_replace(32);
                    swg_palse = true;
                }

                gswitch_cnt--;
            }

            if (gswitch_on && gswitch_cnt <= 16)
            {
                if (gswitch_cnt == 1)
                {
                    Action_switch_replace(32);
                    swg_palse = true;
                }

                gswitch_cnt++;
            }
        }

        /// <summary>
        /// Removes an iron block tile, collision 44, at cell (check_x, check_y). The cell's
        /// collision falls back to the chip of the layer just below if that layer has one,
        /// otherwise to 0.
        /// </summary>
        void Action_ironblock_replace(int check_x, int check_y)
        {
            int lock_id = 44; //タイル番号
            Int16 ice;
            int norma;

            norma = Action_chipcol_checker(lock_id, check_x, check_y);

            if (norma != -1)
            {
                // ice keeps the removed chip id for the rewrite below.
                ice = stage_chip[norma, check_x, check_y];
                stage_chip[norma, check_x, check_y] = 0;
                map_collision[check_x, check_y] = 0;

                if (norma > 0)
                {
                    if (stage_chip[norma - 1, check_x, check_y] != 0)
                    {
                        map_collision[check_x, check_y] =
                            (Int16) st_data.Stage_colid_reset(stage_chip[norma - 1, check_x, check_y]);
                    }
                }


                // When the cell above is not also iron, its chip on the same layer is cleared.
                if (check_y > 0)
                {
                    if (map_collision[check_x, check_y - 1] != lock_id)
                    {
                        stage_chip[norma, check_x, check_y - 1] = 0;
                    }
                }


                // When the cell below is iron, this cell is given the removed id plus one on the
                // same layer, while its collision keeps the value set above.
                if (check_y < stage_height)
                {
                    if (map_collision[check_x, check_y + 1] == lock_id)
                    {
                        stage_chip[norma, check_x, check_y] = (Int16) (ice + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first layer, from 0 up to 7, whose tile at (x, y) has collision id col_id in
        /// collide_option, or -1 if none does. Tile ids are resolved as in Action_switch_replace,
        /// and an empty chip is read at set 0, column 1.
        /// </summary>
        int Action_chipcol_checker(int col_id, int x, int y)
        {
            int tile_num;
            int set_num;
            int t_num;
            int col_get = -1;

            for (var id = 0; id < 8; id++)
            {
                t_num = stage_chip[id, x, y];

                if (t_num == 0)
                {
                    set_num = 0;
                    tile_num = 0;
                }
                else
                {
                    set_num = st_data.Stage_tile_identified(t_num);
                    tile_num = st_data.stage_chip_id[set_num];
                    t_num = stage_chip[id, x, y] - st_data.tile_firstgid[set_num];
                }

                if (st_data.collide_option[tile_num, t_num + 1] == col_id)
                {
                    col_get = id;
                    break;
                }
            }

            return col_get;
        }

        /// <summary>
        /// Recomputes a cell's collision id from its tiles, scanning layers from 7 down to 0 and
        /// stopping at the first whose id Action_collide_converter maps to non-zero. When none
        /// does, the id from layer 0 is returned.
        /// </summary>
        Int16 Action_mapcol_reset(int x, int y)
        {
            int tile_num = 0;
            int set_num;
            int norma;
            Int16 col_id = 0;


            for (var id = 7; id > -1; id--)
            {
                norma = stage_chip[id, x, y];

                if (norma == 0)
                {
                    set_num = 0;
                    tile_num = 0;
                }
                else
                {
                    set_num = st_data.Stage_tile_identified(norma);
                    tile_num = st_data.stage_chip_id[set_num];
                    norma = stage_chip[id, x, y] - st_data.tile_firstgid[set_num];
                }

                col_id = (Int16) st_data.collide_option[tile_num, norma + 1];

                if (Action_collide_converter(col_id) != 0)
                {
                    break;
                }
            }

            return col_id;
        }

       

        /// <summary>
        /// Shorter Action_collide form: calls the full overload with extra and locked false and
        /// extra_id 0, and returns its result unchanged.
        /// </summary>
        double[] Action_collide(double _x, double _y, double _vx, double _vy, int stat, double _colx, double _coly,
            int element, bool pratform, bool v)
        {
            bool extra = false;
            bool locked = false;
            Int16 extra_id = 0;

            return Action_collide(_x, _y, _vx, _vy, stat, _colx, _coly, element, pratform, extra, locked, extra_id);
        }
    }
}
