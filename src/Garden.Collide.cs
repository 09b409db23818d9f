/*
 * Corrects a moving object's position and speed against the 32 px tile grid in map_collision and
 * against other objects with the block flag, and triggers tile-driven effects around an object.
 * Action_collide runs four scans in a fixed order: vertical probes across the box width, a
 * foot-level slope and ramp pass, horizontal probes down the box height, and a wall-run pass. It
 * reads each tile through Action_collide_converter, and each scan works on the x, y, vx and vy
 * left by the scan before it. Its result array carries the corrected state plus flag and angle
 * slots; Action_block_collide takes an array with the same layout by reference and pushes the
 * object out of blocking objects. Action_landeffect reads raw tiles at, ahead of and under an
 * object to toggle water state, unlock tiles and switch mode to 4. The debug arrays colch_x,
 * colch_y, coltype and the counter colch_cnt are class state that the scans append to.
 */
using System;

using static DxLibDLL.DX;

namespace Gardener {
    partial class Garden {
        // オブジェクトの行動周りの判定
        double[] Action_collide(double _x, double _y, double _vx, double _vy, int stat, double _colx, double _coly, int element, bool pratform, bool _wallrun, bool ghost, int mode) {
            // Position, speed and wallrun are worked on as local copies, and position and speed
            // leave only through the returned array. The final wallrun value is not returned; it
            // only steers the later scans in this call. Fields such as cam_coe_x, cam_coe_y and
            // the debug arrays are written directly.
            double vx = _vx;                                       // 横移動の最高速度
            double vy = _vy;                                      // 縦移動の最高速度
            double x = _x;                                        // 現在のx座標
            double y = _y;                                        // 現在のy座標
            // colx and coly are the box width and height in pixels. Probes add 16 to x and y, and
            // the overlap tests compare x with hit_x*32. Both the object and a tile are therefore
            // measured from points 16 px before their centres, so each overlap test amounts to
            // comparing centres against half the box plus half a tile.
            double colx = _colx;
            double coly = _coly;

            bool wallrun = _wallrun;

            short sign;                               // 進行方向の符号
            int hit_y = 0;                            // 衝突座標(マップチップ計算用)
            int hit_x = 0;                            // 衝突座標(マップチップ計算用)
            bool entry;                               // 衝突したか否か
            double dist_x;                            // x座標の距離
            double dist_y;                            // y座標の距離
            double check_range_x;                     // x座標の範囲
            double check_range_y;                     // y座標の範囲
            int chip = 0;                             // マップチップ

            int wide_check;                           // 当たり判定のサイズが"1"より大であれば供給
            double dir;                               // 当たり判定を拡張(左端と右端からも当たり判定)

            // Slots past [4] as this method sets them: [5] and [6] become 1 on a downward landing,
            // [7] is 1 or 2 as a side marker, [8] becomes 1 when a chip-2 tile is passed through,
            // [9] takes codes 1 to 4 from the ramp and wall-run logic, and [10] holds an angle in
            // radians. Any slot left unset stays 0.
            double[] result = new double[11];         // [0]事後х座標, [1]事後у座標, [2]事後横速度, [3]事後縦速度, [4]状態

            // The vertical direction is -1 only for negative vy, so a vy of exactly 0 probes
            // downward like a fall.
            sign = 1;
            if (vy < 0) {
                sign = -1;
            }

            // wide_check is the number of 32 px columns probed across the width, at least 1.
            // dir_checker is 0 when the truncated colx/32 is odd and 16 when it is even, so probe
            // x is dir = x+16+dir_checker-32*div. For example, colx 32 probes x+16; colx 64 probes
            // x+32 and x; colx 96 probes x+16, x-16 and x+48.
            wide_check = (int)(colx / 32.0);
            if (colx < 32.0) {
                wide_check = 1;
            }
            int dir_checker = 16;
            if ((int)(colx / 32.0) % 2 == 1) {
                dir_checker = 0;
            }

            // Each column steps from the box edge outward 0 to |vy|+1 pixels (vy truncated), so
            // the probes reach past where vy would carry the edge.
            int entry_check = (int)Math.Abs(vy);

            entry = false;
            // div turns l into alternating offsets: l = 0, 1, 2, 3, 4 give div 0, 1, -1, 2, -2.
            // Columns therefore fan out from the centre, left first, then right.
            for (int l = 0; l < wide_check; l++) {
                int div = (l + 1) / 2;
                if (l % 2 == 0) {     // l = 0, 2, 4, …の時
                    div = -div;
                }
                for (int m = 0; m <= entry_check + 1; m++) {
                    dir = x + 16.0 + dir_checker + 32 * -div;
                    hit_x = (int)dir / 32;
                    // For example, with y 100, coly 32, m 0 and falling, the probe row is
                    // (100+16+16)/32 = 4. When moving up, the sign flips the probe to the top
                    // edge.
                    hit_y = (int)(y + 16.0 + (coly / 2.0 + m) * sign) / 32;

                    chip = 0;
                    // Cells outside 0..1023 on either axis read as solid chip 1 for element 1 and
                    // as empty for other elements. hit_y is forced to -2, and for element 1 that
                    // value also feeds the overlap distance below.
                    if (hit_x < 0 || hit_x >= 1024 || hit_y < 0 || hit_y >= 1024) {
                        if (element == 1)
                            chip = 1;
                        hit_y = -2;
                    } else {
                        chip = map_collision[hit_x, hit_y];
                        chip = Action_collide_converter(chip);
                    }

                    // A ghost object sees every cell as empty in this scan; the horizontal scan
                    // below does the same.
                    if (ghost) {
                        chip = 0;
                    }

                    // Chip 1 and any positive chip not named here stop motion from both
                    // directions. Chips 2-4, 8-10 and 23-26 stop it only when sign is 1, meaning
                    // moving down or at rest. Chips 7 and 27 never stop vertical motion in this
                    // scan.
                    if (chip > 0) {
                        if (2 > chip || chip > 4 || sign != -1) {
                            if (chip != 7) {
                                if ((8 > chip || chip > 10) && (23 > chip || chip > 26) || sign != -1) {
                                    if (chip != 27) {
                                        dist_x = Math.Abs(x - hit_x * 32.0);
                                        dist_y = Math.Abs(y - hit_y * 32.0);
                                        check_range_x = colx / 2.0 + 16.0;
                                        check_range_y = coly / 2.0 + 16.0;
                                        // めり込んだ時の計算
                                        if (dist_x <= check_range_x && dist_y <= check_range_y) {
                                            if (chip == 2) {
                                                // With simple_down 1, trigger[208] alone is enough;
                                                // with simple_down 0, hitkey[208] must be set
                                                // together with trigger[46]. The break leaves this
                                                // column's m loop with no push-back. entry stays
                                                // false, so the remaining columns still probe.
                                                if (trigger[208] == 1 && simple_down == 1 || hitkey[208] == 1 && trigger[46] == 1 && simple_down == 0) {
                                                    if (element == 1) {    // 下キーを入力しながら「C」キーを押すと、足場を無視
                                                        result[8] = 1.0;
                                                        break;
                                                    }
                                                }
                                                    
                                                // pratform gives the same pass-through on chip 2 to
                                                // any element, without any key state.
                                                if (pratform) {
                                                    result[8] = 1.0;
                                                    break;
                                                }
                                            }
                                            // The overlap is pushed back against the direction of
                                            // travel. For example, falling with coly 32 gives
                                            // check_range_y 32; with dist_y 28, y drops by 4.
                                            y -= (check_range_y - dist_y) * sign;
                                            // vy is kept on ramp chips 23-26 because the slope
                                            // pass below reads it to start or end a wall run.
                                            if (chip < 23 || 26 < chip) {
                                                vy = 0.0;
                                            }
                                            
                                            // On a multi-column box, only one column resolves each
                                            // slope type: 3 and 9 by the rightmost column and 4
                                            // and 10 by the leftmost. That is l = wide_check-1 and
                                            // wide_check-2 for odd counts, and the reverse for
                                            // even counts. For example, three columns at offsets
                                            // 0, -32 and +32 hand 3/9 to l 2 and 4/10 to l 1.
                                            // Other columns leave after the push-back, skipping
                                            // the height correction and the landing flags.
                                            if (wide_check != 1) {
                                                bool edge = false;
                                                if (wide_check % 2 == 1) {
                                                    if (l != wide_check - 1 && (chip == 3 || chip == 9)) {
                                                        edge = true;
                                                    }
                                                    if (l != wide_check - 2 && (chip == 4 || chip == 10)) {
                                                        edge = true;
                                                    }
                                                }
                                                if (wide_check % 2 == 0) {
                                                    if (l != wide_check - 2 && (chip == 3 || chip == 9)) {
                                                        edge = true;
                                                    }
                                                    if (l != wide_check - 1 && (chip == 4 || chip == 10)) {
                                                        edge = true;
                                                    }
                                                }
                                                if (edge) {
                                                    break;
                                                }
                                            }
                                            // The slope height comes from the probe's offset
                                            // inside the tile, dir minus hit_x*32. Chips 3 and 9
                                            // add 32 minus that offset to y, and chips 4 and 10
                                            // add the offset itself. For example, an offset of 20
                                            // adds 12 for chip 3 and 20 for chip 4.
                                            if (chip == 3 || chip == 9) {
                                                y = y + 16.0 - (dir - 16.0 - hit_x * 32);
                                            }
                                            if (chip == 4 || chip == 10) {
                                                y = y + 16.0 + (dir - 16.0 - hit_x * 32);
                                            }
                                            if (sign == 1) {
                                                // With stat 4, continue moves to the next m step
                                                // using the corrected y instead of ending the scan.
                                                // entry stays false and the landing flags stay
                                                // unset.
                                                if (stat == 4) {
                                                    continue;
                                                }
                                                result[5] = 1.0;
                                                result[6] = 1.0;
                                            }
                                            // Any resolved hit, upward or downward, ends this
                                            // column; only downward hits set slots 5 and 6.
                                            entry = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // デバッグ中の当たり判定位置表示用
                if (debug) {
                    // One debug entry per column holds the last cell probed, tagged type 1.
                    colch_x[colch_cnt] = hit_x;
                    colch_y[colch_cnt] = hit_y;
                    coltype[colch_cnt] = 1;
                    colch_cnt++;
                }

                // The first column that sets entry ends the whole vertical scan. Chip-2
                // pass-throughs do not end it.
                if (entry) {
                    break;
                }
            }

            // This sign follows vx and is used by the slope pass, the horizontal scan and the
            // wall-run pass alike.
            sign = 1;
            bool cling = false;
           
            if(vx < 0) {
                sign = -1;
            }

            int side_check = (int)Math.Abs(vx);
            // Only the last two values of l run, which the fan-out order makes the two outermost
            // columns. With a single column, l starts at -1, where div is 0 (in C#, -1 % 2 is -1,
            // so there is no negation). The wide_check == 1 break at the loop end then stops after
            // that one pass.
            for (int l = wide_check - 2; l < wide_check; l++) {       // 壁に絡み付く時は、判定は足元のみ
                int div = (l + 1) / 2;
                if (l < 0)
                    div = 0;
                if (l % 2 == 0) {     // l = 0, 2, 4, …の時
                    div = -div;
                }
                // m shifts the probe m pixels along vx. The loop runs only after a landing in the
                // vertical scan set [6], or in mode 4; otherwise it breaks at once.
                for (int m = 0; m <= side_check + 1; ++m) {
                    if(result[6] != 1.0 && mode != 4)
                        break;

                    // The rows probed are the one at y+16+coly/4 and the two beneath it.
                    for (int n = 0; n <= 2; n++) {       // 足場では壁に絡みつかないように判定
                        int hx = (int)(x + 16.0 + dir_checker + 32 * -div + m * sign);
                        int hy = (int)(y + 16.0 + coly/4.0);

                        hit_x = hx / 32;
                        hit_y = hy / 32 + n;
                        // Probes outside columns 1..stage_width-1 or rows 0..stage_height are
                        // skipped, leaving chip as it was.
                        if (hit_x >= 1 && hit_x <= stage_width - 1 && hit_y >= 0 && hit_y <= stage_height) {
                            chip = map_collision[hit_x, hit_y];
                            chip = Action_collide_converter(chip);
                            // Chips 1, 2 and 7 are ignored here. Chip 0 goes on, so the mode-4
                            // neighbour lookup below can run on empty cells.
                            if (1 > chip || chip > 2) {  // 足場(一方通行)を除いた当たり判定
                                if (chip != 7) {

                                    dist_x = Math.Abs(x - hit_x * 32.0);
                                    dist_y = Math.Abs(y - hit_y * 32.0);
                                    check_range_x = colx / 2.0 + 16.0;
                                    check_range_y = coly / 2.0 + 16.0;
                                    // めり込んだ時の計算
                                    if (dist_x <= check_range_x && dist_y <= check_range_y) {
                                        if (wide_check != 1) {
                                            bool edge = false;
                                            if (wide_check % 2 == 1) {
                                                if (l != wide_check - 1 && (chip == 3 || chip == 9)) {
                                                    edge = true;
                                                }
                                                if (l != wide_check - 2 && (chip == 4 || chip == 10)) {
                                                    edge = true;
                                                }
                                            }
                                            if (wide_check % 2 == 0) {
                                                if (l != wide_check - 2 && (chip == 3 || chip == 9)) {
                                                    edge = true;
                                                }
                                                if (l != wide_check - 1 && (chip == 4 || chip == 10)) {
                                                    edge = true;
                                                }
                                            }
                                            if (edge) {
                                                break;
                                            }
                                        }

                                        // side_position is this column's offset from x, truncated
                                        // to a whole number, so x_pos is the column's probe line
                                        // without the +16.
                                        double side_position = (int)(dir_checker + 32 * -div);
                                        double x_pos = x + side_position;
                                        // For a 45-degree slope, y is set to originY minus the
                                        // distance from (x_pos, y) to the origin times sin(pi/4).
                                        // For example, hit (5,10), coly 32, x_pos 140, y 300:
                                        // origin (128, 304), distance sqrt(144+16) = 12.65, so y
                                        // becomes 304 - 8.94 = 295.06. Moving left then sets vy to
                                        // |vx|.
                                        if (chip == 3 || chip == 9) {
                                            double angle = Math.PI / 4;
                                            double originX = (hit_x - 1) * 32.0;
                                            double originY = hit_y * 32.0 - (coly / 2.0 - 32.0);
                                            double distX = originX - x_pos;
                                            double distY = originY - y;

                                            double dist = (distX * distX) + (distY * distY);
                                            dist = Math.Sqrt(dist) * Math.Sin(angle);
                                            y = originY - dist;
                                            if (sign == -1) {
                                                vy = vx * sign;
                                            }
                                        } 
                                        // This is the mirror of the chip 3/9 branch. The angle is
                                        // -pi/4, so the product is negative and y ends up below
                                        // originY by that amount; originY here subtracts 32 rather
                                        // than adding it. C_write logs the value, and moving right
                                        // sets vy to vx.
                                        if (chip == 4 || chip == 10) {
                                            double angle = -Math.PI / 4;
                                            double originX = (hit_x - 1) * 32.0;
                                            double originY = hit_y * 32.0 - coly / 2.0 - 32.0;
                                            double distX = x_pos - originX;
                                            double distY = y - originY;

                                            double dist = (distX * distX) + (distY * distY);
                                            dist = Math.Sqrt(dist) * Math.Sin(angle);
                                            C_write("cross:" + dist.ToString() + "\n");
                                            y = originY - dist;
                                            if (sign == 1) {
                                                vy = vx * sign;
                                            }
                                        } 
                                        // Chip 23 uses an origin at the centre of the cell one
                                        // left and one up, shifted by half the box height. On 0 <
                                        // x_len < 16, y follows originY + 32*sin(acos(x_len/16)),
                                        // and [10] gets -pi/64*x_len. For example, x_len 8 gives y
                                        // = originY + 27.7 and [10] = -pi/8.
                                        if (chip == 23) {
                                            double originX = (hit_x - 1) * 32.0 + 16;
                                            double originY = (hit_y - 1) * 32.0 + 16 - coly / 2.0;
                                            double x_len = x - originX;

                                            if (0 < x_len && x_len < 16.0) {
                                                double x_cos = Math.Acos(x_len * 2.0 / 32.0);
                                                result[10] = -Math.PI / 64 * x_len;
                                                double y_sin = Math.Sin(x_cos) * 32.0;
                                                y = originY + y_sin;
                                            } else {
                                                // Past the curve (x_len at least 16) with vy not
                                                // positive, a wall run starts: [9] = 1, wallrun is
                                                // set and vy becomes -|vx|. The break leaves the n
                                                // loop whether or not the run started.
                                                if (x_len >= 16.0) {
                                                    if (vy <= 0) {
                                                        result[9] = 1.0;
                                                        wallrun = true;
                                                        if (vx > 0.0) {
                                                            vy = -vx;
                                                        }
                                                        if (vx < 0.0) {
                                                            vy = vx;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            // Reaching x_len at or below 0 during a wall run ends
                                            // it: [7] = 2, [9] = 3, the angle is cleared and vx is
                                            // rebuilt from -vy.
                                            if (wallrun && x_len <= 0) {
                                                result[7] = 2;
                                                result[9] = 3.0;
                                                result[10] = 0;
                                                wallrun = false;
                                                vx = -vy;
                                            }

                                            if (sign == -1) {
                                                vy = vx * sign;
                                            }
                                        } 
                                        // Chip 24 mirrors chip 23. The curve runs on 16 < x_len <
                                        // 32 using 32 - x_len, with a positive angle. x_len at or
                                        // below 16 starts the wall run, x_len of 32 or more ends
                                        // it with [7] = 1, and moving right copies vx into vy.
                                        if (chip == 24) {
                                            double originX = (hit_x - 1) * 32.0 + 16;
                                            double originY = (hit_y - 1) * 32.0 + 16 - coly / 2.0;
                                            double x_len = x - originX;

                                            if (16.0 < x_len && x_len < 32.0) {
                                                double x_position = 32.0 - x_len;
                                                double x_cos = Math.Acos(x_position * 2.0 / 32.0);
                                                result[10] = Math.PI / 64 * x_position;
                                                double y_sin = Math.Sin(x_cos) * 32.0;
                                                y = originY + y_sin;
                                            } else {
                                                if (x_len <= 16.0) {
                                                    if (vy <= 0) {
                                                        result[9] = 1.0;
                                                        wallrun = true;
                                                        if (vx > 0.0) {
                                                            vy = -vx;
                                                        }
                                                        if (vx < 0.0) {
                                                            vy = vx;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                            if (wallrun && 32.0 <= x_len) {
                                                result[7] = 1.0;
                                                result[9] = 3.0;
                                                result[10] = 0;
                                                wallrun = false;
                                                vx = -vy;
                                            }
                                            if (sign == 1) {
                                                vy = vx * sign;
                                            }
                                        }
                                        // The origin sits one row lower than for 23/24. On 0 <
                                        // x_len < 16, x_len is shifted to -16..0, and acos plus pi
                                        // puts the sine between -1 and 0, so y lands 24 to 32
                                        // above originY. For example, x_len 8 gives y = originY -
                                        // 30.93 and [10] = -pi/16.
                                        if (chip == 25) {
                                            double originX = (hit_x - 1) * 32.0+ 16;
                                            double originY = hit_y * 32.0 + 16 - coly / 2.0;
                                            double x_len = x - originX;

                                            if (0 < x_len && x_len < 16.0) {
                                                x_len -= 16.0;
                                                double x_cos = Math.Acos(x_len * 2.0 / 32.0) + Math.PI;
                                                result[10] = Math.PI / 128 * x_len;
                                                double y_sin = Math.Sin(x_cos) * 32.0 * 0.25 - 24.0;
                                                y = originY + y_sin;
                                            } else if (x_len <= 0) {
                                                if (vy >= 0 && vx <= 0) {
                                                    result[9] = 4.0;
                                                    wallrun = true;
                                                    if (vx > 0.0) {
                                                        vy = vx;
                                                    }
                                                    if (vx < 0.0) {
                                                        vy = -vx;
                                                    }
                                                    y = originY;
                                                    x = originX - 32.0;
                                                }
                                                break;
                                            } 

                                            if (sign == -1) {
                                                vy = vx * sign;
                                            }
                                        }

                                        // Chip 26 mirrors chip 25 on 16 < x_len < 32, with a
                                        // positive angle. At x_len of 32 or more with vx and vy
                                        // both at least 0, it sets [7] = 2 and [9] = 4, starts the
                                        // wall run and snaps like chip 25. It has no vy rewrite
                                        // afterwards.
                                        if (chip == 26) {
                                            double originX = (hit_x - 1) * 32.0 + 16;
                                            double originY = hit_y * 32.0 + 16 - coly / 2.0;
                                            double x_len = x - originX;

                                            if (16.0 < x_len && x_len < 32.0) {
                                                x_len -= 16.0;
                                                double x_cos = Math.Acos(x_len * 2.0 / 32.0) + Math.PI;
                                                result[10] = Math.PI / 128 * x_len;
                                                double y_sin = Math.Sin(x_cos) * 32.0 * 0.25 - 24.0;
                                                y = originY + y_sin;
                                            } else if (x_len >= 32) {
                                                if (vy >= 0 && vx >= 0) {
                                                    result[7] = 2.0;
                                                    result[9] = 4.0;
                                                    wallrun = true;
                                                    if (vx > 0.0) {
                                                        vy = vx;
                                                    }
                                                    if (vx < 0.0) {
                                                        vy = -vx;
                                                    }
                                                    y = originY;
                                                    x = originX - 32.0;
                                                }
                                                break;
                                            }
                                        }

                                        // In mode 4, an empty cell that is not part of a wall run
                                        // makes the code look at the neighbours: chip 25 one cell
                                        // right, then chip 26 one cell left. Both lookups use the
                                        // same bounds as the main probe.
                                        if (mode == 4 && !wallrun && chip == 0 && mode == 4) {

                                            int chip2 = 0;
                                            int hx2 = hit_x + 1;

                                            if (hx2 >= 1 && hx2 <= stage_width - 1 && hit_y >= 0 && hit_y <= stage_height) {
                                                chip2 = map_collision[hx2, hit_y];
                                                chip2 = Action_collide_converter(chip2);
                                            }

                                            if (chip2 == 25) {
                                                // originX works out to hit_x*32 + 16 - colx/2. On
                                                // -16 < x_len <= 16, the curve adds a fixed angle
                                                // offset and 7.265 to y; beyond 16, only the angle
                                                // is set. Then x_len at most 24 with vx at most 0
                                                // sets [9] = 4, copies |vx| into vy when vx is
                                                // negative, and snaps to the origin. The break skips
                                                // the chip-26 lookup.
                                                double originX = (hx2 - 1) * 32.0 + 16 - colx / 2.0;
                                                double originY = hit_y * 32.0 + 16 - coly / 2.0;
                                                double x_len = x - originX;

                                                if (-16 < x_len && x_len <= 16.0) {
                                                    x_len -= 16.0;
                                                    double x_cos = Math.Acos(x_len * 2.0 / 32.0) + Math.PI;
                                                    result[10] = Math.PI / 128 * x_len - Math.PI * 1.5 / 10;
                                                    double y_sin = Math.Sin(x_cos) * 32.0 * 0.25 - 24.0;
                                                    y = originY + y_sin + 7.265;
                                                    x_len += 16.0;
                                                } else if (-16 < x_len) {
                                                    double x_cos = Math.Acos(x_len * 2.0 / 32.0) + Math.PI;
                                                    result[10] = Math.PI / 128 * x_len - Math.PI / 4;
                                                }

                                                if (x_len <= 24 && vx <= 0) {
                                                    result[9] = 4.0;
                                                    if (vx > 0.0) {
                                                        vy = vx;
                                                    }
                                                    if (vx < 0.0) {
                                                        vy = -vx;
                                                    }
                                                    x = originX;
                                                    y = originY;
                                                }
                                                break;
                                            } 

                                            hx2 = hit_x - 1;
                                            chip2 = 0;

                                            if (hx2 >= 1 && hx2 <= stage_width - 1 && hit_y >= 0 && hit_y <= stage_height) {
                                                chip2 = map_collision[hx2, hit_y];
                                                chip2 = Action_collide_converter(chip2);
                                            }

                                            if (chip2 == 26) {
                                                // This mirrors the chip-25 lookup for the left
                                                // neighbour, with the same originX. Its curve window
                                                // is -32 < x_len <= 0. x_len of at least -8 with vx
                                                // at least 0 sets [9] = 4 and [7] = 2 and snaps to
                                                // originX + 32.
                                                double originX = (hx2 + 1) * 32.0 + 16 - colx / 2.0;
                                                double originY = hit_y * 32.0 + 16 - coly / 2.0;
                                                double x_len = x - originX;

                                                if (-32 < x_len && x_len <= 0) {
                                                    x_len += 16.0;
                                                    double x_cos = Math.Acos(x_len * 2.0 / 32.0) + Math.PI;
                                                    result[10] = Math.PI / 128 * x_len + Math.PI / 10;
                                                    double y_sin = Math.Sin(x_cos) * 32.0 * 0.25 - 24.0;
                                                    y = originY + y_sin + 7.265;
                                                    x_len -= 16.0;
                                                } else if (0 < x_len) {
                                                    double x_cos = Math.Acos(x_len * 2.0 / 32.0) + Math.PI;
                                                    result[10] = Math.PI / 128 * x_len - Math.PI / 4;
                                                }

                                                if (x_len >= -8 && vx >= 0) {
                                                    result[9] = 4.0;
                                                    result[7] = 2.0;
                                                    if (vx > 0.0) {
                                                        vy = vx;
                                                    }
                                                    if (vx < 0.0) {
                                                        vy = -vx;
                                                    }
                                                    x = originX + 32.0;
                                                    y = originY;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                // A one-column box stops after the single l = -1 pass.
                if (wide_check == 1) {
                    break;
                }
            }

            // wide_check is reused as a row count, coly/32 truncated. coly under 32 gives zero
            // rows and skips the horizontal scan.
            wide_check = (int)(coly / 32.0);
            for (int l = 0; l < wide_check; l++) {
                for (int m = 0; m <= side_check + 1; m++) {
                    // The probe sits m pixels past the leading edge along vx. Rows are centred on
                    // y: coly 64 puts hy at y and at y+32. The last row's cell is taken 8 px
                    // higher.
                    int hx = (int)(x + 16.0 + (colx / 2.0 + m) * sign);
                    int hy = (int)(y + 16.0 + 32 * l - 16 * (wide_check - 1));
                    hit_x = hx / 32;
                    hit_y = hy / 32;
                    if (l == wide_check - 1) {
                        hit_y = (int)((hy - 32.0 / 4.0)) / 32;
                    }

                    // Integer division truncates toward zero, so hx between -31 and 0 would give
                    // column 0. Subtracting 1 sends every hx at or below 0 left of column 0.
                    if (hx <= 0) {
                        hit_x = hit_x - 1;
                    }

                    // Probes past either side of the stage read as wall chip 1; probes only above
                    // or below it read as empty.
                    if (hit_x < 0 || hit_x > stage_width - 1 || hit_y < 0 || hit_y > stage_height) {
                        if (hit_x < 0 || hit_x > stage_width - 1) {
                            chip = 1;
                        } else {
                            chip = 0;
                        }
                    } else {
                        chip = map_collision[hit_x, hit_y];
                        chip = Action_collide_converter(chip);
                    }

                    if (ghost) {
                        chip = 0;
                    }

                    // Only chip 1 blocks sideways, plus chips 25-27 while wallrun is set, whether
                    // it came in set or the slope pass set it.
                    bool exp = true;
                    if (chip == 1) {
                        exp = false;
                    }
                    if (25 <= chip && chip <= 27) {
                        if (wallrun) {
                            exp = false;
                        }
                    }

                    if (!exp) {
                        dist_x = Math.Abs(x - hit_x * 32.0);
                        dist_y = Math.Abs(y - hit_y * 32.0);
                        check_range_x = colx / 2.0 + 16.0;
                        check_range_y = coly / 2.0 + 16.0;
                        // めり込んだ時の計算
                        if (dist_x <= check_range_x && dist_y <= check_range_y) {
                            // For example, moving right with colx 32 and dist_x 30 pulls x back by
                            // 2. [7] becomes 1 when the tile's left edge hit_x*32 lies right of
                            // the corrected x, otherwise 2, and vx is zeroed.
                            x -= (check_range_x - dist_x) * sign;
                            if (hit_x * 32 > x) {
                                result[7] = 1;
                            } else {
                                result[7] = 2;
                            }
                            vx = 0.0;
                            cling = true;
                        }

                        if (debug) {
                            // Debug entries here are type 3 and are written only for probes of
                            // blocking chips.
                            colch_x[colch_cnt] = hit_x;
                            colch_y[colch_cnt] = hit_y;
                            coltype[colch_cnt] = 3;
                            colch_cnt++;
                        }
                        // cling ends this row's m loop and is never reset, so later rows also stop
                        // at their first blocking probe.
                        if (cling) {
                            break;
                        }

                    }
                }
            }

            // The wall-run pass reuses the hit_x left by the most recent probe of the earlier
            // scans. It looks at three rows from y+16+coly/4 for chips 25-27 only.
            if (wallrun) {
                for (int n = 0; n <= 2; n++) {
                    int hy = (int)(y + 16.0 + coly / 4.0);
                    hit_y = hy / 32;
                    hit_y = hit_y + n;

                    if (hit_x >= 1 && hit_x <= stage_width - 1 && hit_y >= 0 && hit_y <= stage_height) {
                        chip = map_collision[hit_x, hit_y];
                        chip = Action_collide_converter(chip);

                        bool exp = true;
                        if (25 <= chip && chip <= 27) {
                            exp = false;
                        }

                        if (!exp) {
                            dist_x = Math.Abs(x - hit_x * 32.0);
                            dist_y = Math.Abs(y - hit_y * 32.0);
                            check_range_x = colx / 2.0 + 16.0;
                            check_range_y = coly / 2.0 + 16.0;
                            // めり込んだ時の計算
                            if (dist_x <= check_range_x && dist_y <= check_range_y) {
                                if (chip == 25 || chip == 26) {
                                    if (chip == 25) {
                                        // dist_Y is y measured from the centre of the row above.
                                        // From 16 to 32, only the angle is set. From 0 to 16, x
                                        // follows a circle: dist_Y 8 gives angle 11pi/12, x =
                                        // originX - 30.9 and [10] = -9pi/16. Above the origin,
                                        // moving right during a wall run sets [9] = 2, turns vy
                                        // into vx and zeroes both camera coefficients; otherwise
                                        // [9] = 1 and vy becomes -|vx|.
                                        double originX = hit_x * 32.0 + 16 - colx / 2;
                                        double originY = (hit_y - 1) * 32.0 + 16;
                                        double dist_Y = y - originY;
                                        if (16.0 < dist_Y && dist_Y < 32.0) {
                                            result[10] = -Math.PI / 2 * sign;
                                        } else if (0 < dist_Y && dist_Y <= 16.0) {
                                            double dist_angle = Math.Asin(dist_Y * 2.0 / 32.0) + Math.PI * 3 / 4;
                                            double dist_X = Math.Cos(dist_angle) * 32.0;
                                            x = originX + dist_X;
                                            result[10] = -Math.PI / 128 * dist_Y - Math.PI / 2;
                                        } else if (dist_Y < 0) {
                                            if (vx > 0.0 && wallrun) {
                                                result[9] = 2.0;
                                                vx = -vy;
                                                cam_coe_x = 0;
                                                cam_coe_y = 0;
                                            } else {
                                                result[9] = 1.0;
                                                cam_coe_y = 0;
                                                if (vx > 0.0) {
                                                    vy = -vx;
                                                }
                                                if (vx < 0.0) {
                                                    vy = vx;
                                                }
                                            }
                                        }

                                        // When moving left, vy is set to |vx| after whichever
                                        // branch ran.
                                        if (sign == -1) {
                                            vy = vx * sign;
                                        }                                  
                                    } 
                                    if (chip == 26) {
                                        // Here x snaps to originX itself, on the far side of the
                                        // box, and [7] becomes 2. Above the origin, moving left
                                        // during a wall run sets [9] and [7] to 2 and copies vy
                                        // into vx; otherwise vy becomes -|vx|.
                                        double originX = hit_x * 32.0 + 16 + colx / 2;
                                        double originY = (hit_y - 1) * 32.0 + 16;
                                        double dist_Y = y - originY;
                                        if (16.0 < dist_Y && dist_Y < 32.0) {
                                            result[10] = -Math.PI / 2 * sign;
                                        } else if (0 < dist_Y && dist_Y <= 16.0) {
                                            double dist_angle = Math.Asin(dist_Y * 2.0 / 32.0) - Math.PI * 3 / 4;
                                            double dist_X = Math.Cos(dist_angle) * 32.0;
                                            x = originX;
                                            result[10] = -Math.PI / 128 * dist_Y + Math.PI / 2;
                                            result[7] = 2;
                                        } else if (dist_Y < 0) {
                                            if (vx < 0.0 && wallrun) {
                                                result[9] = 2.0;
                                                result[7] = 2.0;
                                                vx = vy;
                                                cam_coe_x = 0;
                                                cam_coe_y = 0;
                                            } else {
                                                result[9] = 1.0;
                                                cam_coe_y = 0;
                                                if (vx > 0.0) {
                                                    vy = -vx;
                                                }
                                                if (vx < 0.0) {
                                                    vy = vx;
                                                }
                                            }
                                        }
                                    } 
                                }

                                if (chip == 27) {
                                    // Chip 27 only tilts the angle by a quarter turn against the
                                    // direction of travel.
                                    result[10] = -Math.PI / 2 * sign;
                                }
                            }
                        }
                    }
                }
            }

            result[0] = x;
            result[1] = y;
            result[2] = vx;
            result[3] = vy;
            // stat is passed through unchanged; only the slots above carry what the scans found.
            result[4] = stat;

            return (result);
        }

        // キャラクター同士の当たり判定
        void Action_block_collide(int num_obj, ref double[] result) {
            // Pushes the object num_obj out of every other existing object with element 4 and
            // block set. It reads and writes result[0..3] and marks the side in result[7], as
            // Action_collide does. The outer loop stops once both a vertical and a horizontal
            // contact have been found; each axis is resolved at most once per call.
            double dist_x;
            double dist_y;
            double x = result[0];
            double y = result[1];
            double vx = result[2];
            double vy = result[3];
            double check_range_x;
            double check_range_y;
            double hit_x;
            int entry_x = (int)Math.Abs(vx);
            int entry_y = (int)Math.Abs(vy);
            bool cling_x = false;
            bool cling_y = false;
            bool top = false;
            for (int i = 0; i < object_max; i++) {
                if (cling_x) {
                    if (cling_y) {
                        break;
                    }
                }
                if (i != num_obj) {
                    if (obj.exist[i]) {
                        if (obj.element[i] == 4) {
                            if (obj.block[i]) {
                                if (obj.gravity[i]) { // 重力がある物ブロックは、当たり判定OFF(持てるから)
                                    // A gravity-affected block loses its block flag here, so later
                                    // calls skip it while the flag stays false.
                                    obj.block[i] = false;
                                } else {
                                    check_range_x = obj.col_x[i] / 2.0 + obj.col_x[num_obj] / 2.0;
                                    check_range_y = obj.col_y[i] / 2.0 + obj.col_y[num_obj] / 2.0;
                                    int sign = 1;
                                    if (vy < 0.0) {
                                        sign = -1;
                                    }
                                    // The probe shifts the block's y by j pixels along vy, for j
                                    // from 0 to |vy|. The x tolerance is narrowed by 1.2:
                                    // half-widths 16 and 16 give 32, tested as 26.67.
                                    for (int j = 0; j < entry_y + 1; j++) {
                                        if (cling_y) {
                                            break;
                                        }
                                        double hy = obj.y[i] + j * sign;
                                        dist_x = Math.Abs(x - obj.x[i]);
                                        dist_y = Math.Abs(y - hy);
                                        if (dist_x <= check_range_x / 1.2 && dist_y <= check_range_y) {
                                            // When the object is moving away from the block (above
                                            // it and rising, or below it and falling), probing of
                                            // this block stops with no correction.
                                            if(y < obj.y[i] && sign == -1 || y >= obj.y[i] && sign == 1) {
                                                break;
                                            }

                                            // The push-out also trims speed by the steps left:
                                            // with vy 5 and a hit at j 2 from above, vy becomes 2;
                                            // with vy -5 from below, vy becomes -2.
                                            if (y < obj.y[i]) {
                                                y -= (check_range_y - dist_y);
                                                vy -= (entry_y - j);
                                            } else {
                                                y += (check_range_y - dist_y);
                                                vy += (entry_y - j);
                                            }
                                            cling_y = true;
                                            top = true;
                                            break;
                                        }
                                    }

                                    // A vertical contact with this block skips its horizontal
                                    // test; top is cleared so the next block starts fresh.
                                    if (top) {
                                        top = false;
                                    } else {
                                        sign = 1;
                                        if (vx < 0.0) {
                                            sign = -1;
                                        }
                                        // This mirrors the vertical test on x, with the y
                                        // tolerance narrowed by 1.2. [7] is 1 when the corrected x
                                        // lies left of the block centre, otherwise 2, and vx is
                                        // zeroed.
                                        for (int j = 0; j < entry_x + 1; j++) {
                                            if (cling_x) {
                                                break;
                                            }
                                            hit_x = obj.x[i] + j * sign;
                                            dist_x = Math.Abs(x - hit_x);
                                            dist_y = Math.Abs(y - obj.y[i]);
                                            if (dist_x <= check_range_x && dist_y <= check_range_y / 1.2) {
                                                if (x < obj.x[i] && sign == -1 || x >= obj.x[i] && sign == 1) {
                                                    break;
                                                }
                                                x -= (check_range_x - dist_x) * sign;
                                                if (x < obj.x[i]) {
                                                    result[7] = 1.0;
                                                } else {
                                                    result[7] = 2.0;
                                                }
                                                vx = 0.0;
                                                cling_x = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            result[0] = x;
            result[1] = y;
            result[2] = vx;
            result[3] = vy;
        }


        // マップチップ判定の判定を計算して、歩く事が出来る地面以外の判定を出す関数
        int Action_collide_converter(int chip) {
            // Maps the listed codes from 11 to 44 onto 1 or 0, the two values the scans treat as a
            // full block and as nothing; for example, 12 becomes 0 and 13 becomes 1. Unlisted
            // codes, including 1-10 and the ramp codes 23-27, pass through unchanged, which is how
            // the slope logic still sees them.
            int chip_conv = chip;
            switch (chip_conv) {
                case 11:
                    chip_conv = 1;
                    break;
                case 12:
                    chip_conv = 0;
                    break;
                case 13:
                    chip_conv = 1;
                    break;
                case 14:
                    chip_conv = 0;
                    break;
                case 15:
                    chip_conv = 1;
                    break;
                case 16:
                    chip_conv = 1;
                    break;
                case 17:
                    chip_conv = 1;
                    break;
                case 18:
                    chip_conv = 1;
                    break;
                case 19:
                    chip_conv = 1;
                    break;
                case 20:
                    chip_conv = 1;
                    break;
                case 21:
                    chip_conv = 1;
                    break;
                case 22:
                    chip_conv = 0;
                    break;
                case 28:
                    chip_conv = 1;
                    break;
                case 29:
                    chip_conv = 0;
                    break;
                case 30:
                    chip_conv = 0;
                    break;
                case 31:
                    chip_conv = 1;
                    break;
                case 32:
                    chip_conv = 1;
                    break;
                case 33:
                    chip_conv = 0;
                    break;
                case 34:
                    chip_conv = 1;
                    break;
                case 35:
                    chip_conv = 1;
                    break;
                case 36:
                    chip_conv = 1;
                    break;
                case 37:
                    chip_conv = 1;
                    break;
                case 38:
                    chip_conv = 1;
                    break;
                case 39:
                    chip_conv = 1;
                    break;
                case 40:
                    chip_conv = 1;
                    break;
                case 41:
                    chip_conv = 1;
                    break;
                case 42:
                    chip_conv = 1;
                    break;
                case 43:
                    chip_conv = 0;
                    break;
                case 44:
                    chip_conv = 1;
                    break;
            }
            return (chip_conv);
        }

        // 着地音などを作る関数
        // 23, 24, 25, 26 : ランプ型坂
        // 27 : 壁ランプ
        void Action_landeffect(int num) {
            // The centre cell uses (x+16)/32 and (y+16)/32. A negative cell or one past the width
            // reads as 0, and rows past the bottom are clamped to the last row. This method reads
            // map_collision directly without the converter, so codes such as 17 and 35 are seen as
            // stored.
            int chipX = (int)((obj.x[num] + 16.0) / 32.0);
            int chipY = (int)((obj.y[num] + 16.0) / 32);
            int chip_ground;

            // 現在位置を調べて、水場だったら
            if (chipX < 0 || chipY < 0 || chipX >= stage_width) {
                chip_ground = 0;
            } else {
                if (chipY >= stage_height) {
                    chipY = stage_height - 1;
                    chip_ground = map_collision[chipX, chipY];
                } else {
                    chip_ground = map_collision[chipX, chipY];
                }
            }

            // 激流を踏んだ場合、少し減速
            if (chip_ground == 3 && obj.id[num] == 4) {
                // Only id 4 in stat 7 or 2 is slowed, by a fixed 0.25 off vx on every call.
                if (obj.stat[num] == 7 || obj.stat[num] == 2) {
                    obj.vx[num] -= 0.25;
                }
            }

            // dive and out_water are cleared on each call, so each is true only for the call on
            // which entry or exit happens.
            obj.dive[num] = false;
            obj.out_water[num] = false;
            // 水場だったら
            if (chip_ground == 7) {
                // 入った時のエフェクト登場
                if (!obj.in_water[num]) {
                    // The splash is placed 48 px above the top of the cell row and made not to
                    // follow its owner.
                    int ef_num = Action_effect_appear(num, "water.png", 0, obj.x[num], chipY * 32 - 48, 0.0, 0.0, 1);
                    ef.follow[ef_num] = false;
                    Action_se_player("in_water.wav");
                    obj.dive[num] = true;
                }
                obj.in_water[num] = true;
            } else if ((water_exist && water_line_y > obj.y[num] + obj.col_y[num] * 0.5) || !water_exist) {
                // 出た時のエフェクト登場
                if (obj.in_water[num]) {
                    // The exit splash sits 16 px above the top of the cell row.
                    int ef_num = Action_effect_appear(num, "water.png", 0, obj.x[num], chipY * 32 - 16, 0.0, 0.0, 1);
                    ef.follow[ef_num] = false;
                    Action_se_player("in_water.wav");
                    obj.out_water[num] = true;
                }
                // This branch clears in_water when the tile is not 7 and either water_exist is
                // false or water_line_y is greater than the bottom edge y + col_y/2. Otherwise
                // in_water keeps its previous value.
                obj.in_water[num] = false;
            }

            // 進行方向を調べて、移動場所だったら
            chipX = (int)((obj.x[num] + 16.0) / 32.0);
            // The ahead cell uses y/32 without the +16 offset and steps one column by direct, with
            // the same bounds and bottom clamp as above.
            chipY = (int)(obj.y[num] / 32.0);
            chipX = chipX + obj.direct[num];
            if (chipX < 0 || chipY < 0 || chipX >= stage_width) {
                chip_ground = 0;
            } else {
                if (chipY >= stage_height) {
                    chipY = stage_height - 1;
                    chip_ground = map_collision[chipX, chipY];
                } else {
                    chip_ground = map_collision[chipX, chipY];
                }
            }

            // Tiles 17, 19, 35 and 37 are passed with their cell coordinates to
            // Action_unlock_replace, only for element 1.
            switch (chip_ground) {
                case 17:
                case 19:
                case 35:
                case 37:
                    if (obj.element[num] == 1) {
                        Action_unlock_replace(num, chip_ground, chipX, chipY);
                    }
                    break;
            }

            // Chip 27 ahead switches a wall-running element-1 object whose stat is below 46 into
            // mode 4 and resets jump_num.
            if (chip_ground == 27) {
                if (obj.wallrun[num]) {
                    if (obj.stat[num] < 46) {
                        if (obj.element[num] == 1 && obj.mode[num] != 4) {
                            obj.mode[num] = 4;
                            obj.jump_num[num] = 0;
                        }
                    }
                }
            }
            
            // 足元を調べて、移動場所だったら
            chipX = (int)((obj.x[num] + 16.0) / 32.0);
            // The underfoot cell sits at y+48; an out-of-range row reads as 0 here instead of
            // being clamped.
            chipY = (int)((obj.y[num] + 48.0) / 32.0);
            if (chipX < 0 || chipY < 0 || chipX >= stage_width || chipY >= stage_height) {
                chip_ground = 0;
            } else {
                chip_ground = map_collision[chipX, chipY];
            }

            switch (chip_ground) {
                case 17:
                case 19:
                case 35:
                case 37:
                    if (obj.element[num] == 1) {
                        Action_unlock_replace(num, chip_ground, chipX, chipY);
                    }
                    break;
            }

            // 着地モードがはやい場合上書き
            if (8 <= chip_ground && chip_ground <= 10 || 23 <= chip_ground && chip_ground <= 26 ) {
                // Underfoot chips 8-10 or 23-26 switch a drawn element-1 object whose stat is
                // below 46 into mode 4 and reset jump_num.
                if (obj.stat[num] < 46) {
                    if (obj.draw[num] && obj.element[num] == 1  && obj.mode[num] != 4) {
                        obj.mode[num] = 4;
                        obj.jump_num[num] = 0;
                    }
                }
            }
        }

        // 移動・すべり台モードから歩く時に補正する計算
        void Action_walkset(int num) {
            // Clears both fvx and fvy along with modechange; Action_flyset and Action_swimset
            // clear only modechange.
            obj.fvx[num] = 0.0;
            obj.fvy[num] = 0.0;
            obj.modechange[num] = false;
        }

        // 飛行モードに入る時に補正する計算
        void Action_flyset(int num) {
            obj.modechange[num] = false;
        }

        // 泳ぎモードに入る時に補正する計算
        void Action_swimset(int num) {
            obj.modechange[num] = false;
        }
    }
}
