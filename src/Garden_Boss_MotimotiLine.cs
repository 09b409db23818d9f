/*
 * Runs two bosses and the enemies they spawn as per-frame state machines. Each method takes an
 * object slot `num` and reads and writes the shared `obj`, `ef`, `en_data` and `pl_data` tables.
 * `order_line` selects the current phase. `wait_cnt` is compared against frame counts and is only
 * reset here, never advanced. `stat` selects the pose that drives the child effects. A boss keeps
 * its effect indices in `child_ef` and its hand objects in `child_obj`. It takes damage whenever
 * the global `kill_cnt` moves past its own `bunique_cnt`, so defeating its spawned enemies wears
 * the boss down.
 */
using System;
using DxLibDLL;

namespace Gardener
{
	partial class Garden
	{
		/// <summary>
		/// Maps a table index to a number. Indices 1 to 13 have their own values, and 14 and every
		/// unlisted index (including 0 and negatives) fall through to 10.
		/// </summary>
		private int Action_hinamori_givegim( int _table )
		{
			int _num = 10;
			switch ( _table )
			{
				case 1: _num = 20; break;
				case 2: _num = 24; break;
				case 3: _num = 28; break;
				case 4: _num = 16; break;
				case 5: _num = 37; break;
				case 6: _num = 11; break;
				case 7: _num = 44; break;
				case 8: _num = 17; break;
				case 9: _num = 12; break;
				case 10: _num = 36; break;
				case 11: _num = 50; break;
				case 12: _num = 42; break;
				case 13: _num = 49; break;
				case 14: _num = 10; break;
			}
			return _num;
		}

		/// <summary>
		/// Per-frame behaviour of an enemy spawned with stat 46 by the Motiline dash and rain
		/// phases. Phase 0 waits out that entry state, and phase 1 is the grounded hop-and-bounce
		/// loop.
		/// </summary>
		private void Action_motiusagi_w( int num )
		{
			int id = obj.id[ num ];
			switch ( obj.order_line[ num ] )
			{
				case 0:
					// While still in the spawn state 46, nothing happens until `move_count`
					// reaches 41. At that point the stat is swapped for 0 on the ground or 6 in
					// the air, so on the next frame the else branch moves the enemy to phase 1.
					if ( obj.stat[ num ] == 46 )
					{
						if ( obj.move_count[ num ] >= 41 )
						{
							if ( obj.land[ num ] == true )
							{
								obj.stat[ num ] = 0;
								obj.move_count[ num ] = -1;
							}
							else
							{
								obj.stat[ num ] = 6;
								obj.move_count[ num ] = -1;
							}
						}
					}
					else
					{
						obj.order_line[ num ]++;
					}
					break;
				case 1:
					if ( obj.land[ num ] == true )
					{
						// The walk speed ramps down over the first frames after a reset, for
						// example (5 - 0) * 0.5 = 2.5 at count 0, 1.5 at count 2 and 0 at count 5.
						if ( obj.move_count[ num ] <= 5 )
						{
							obj.vx[ num ] = ( 5.0 - obj.move_count[ num ] ) * 0.5 * obj.direct[ num ];
						}
						// A fresh landing pushes `move_count` to 99, past the 24 that triggers the
						// next hop, and puts the pose back to 0.
						if ( obj.landing[ num ] == true )
						{
							obj.move_count[ num ] = 99;
							obj.stat[ num ] = 0;
						}
						obj.anima_num[ num ] = obj.anima_num[ num ];
						// At count 24 the enemy hops forward with a vertical speed read from
						// `en_data.speed` for its own type id.
						if ( obj.move_count[ num ] == 24 )
						{
							obj.vx[ num ] = 2.0 * obj.direct[ num ];
							obj.vy[ num ] = en_data.speed[ id ];
						}
					}
					else
					{
						// While airborne, 0.5 is subtracted from `vy` every frame on top of
						// whatever gravity is applied elsewhere.
						obj.vy[ num ] -= 0.5;
					}
					// `wallflag` 2 turns the enemy to face +1 and 1 turns it to face -1, so
					// hitting a wall reverses the walk.
					if ( obj.wallflag[ num ] == 2 )
					{
						obj.direct[ num ] = 1;
					}
					if ( obj.wallflag[ num ] == 1 )
					{
						obj.direct[ num ] = -1;
					}
					break;
			}
		}

		/// <summary>
		/// Drives the Motiline boss. It first converts new kills into damage, then positions and
		/// animates its head and line effects according to `stat`, then runs one phase of the
		/// attack cycle. The cycle is spawn, fall, right and left dashes with brakes, fall, wall
		/// butt, rise, enemy rain, descent, two hops, charge, ram and recover, after which phase 14
		/// loops back to phase 2.
		/// </summary>
		private void Action_Motiline( int num )
		{
			//左右端の動きは壁の判定によるものなのでそのままでOK
			int temp;
			int i;
			int p;
			int cnt = 0;
			// Rest offsets of the head effect (`x`, `y`) and the line effect (`sx`, `sy`) relative
			// to the boss. They are reapplied whenever the pose is not a dash or ghost pose.
			int x = 8;
			int y = -8;
			int sx = -48;//1.5マス左
			int sy = -20;
			// `ghost_head` is the stat value 9 forced on death, and `drop_y` is the spawn height
			// for enemies dropped in phase 8.
			int ghost_head = 9;
			int drop_y = -64;
			int eff_head = 0, eff_line = 1;


			//子供のキャラがやられたら自分もダメージ
			if ( obj.bunique_cnt[ num ] != kill_cnt )
			{
				// Each kill the boss has not yet counted costs 2 HP. For example, with
				// `bunique_cnt` 3 and `kill_cnt` 5 the loop runs twice and HP drops by 4.
				for ( cnt = obj.bunique_cnt[ num ]; cnt < kill_cnt; cnt++ )
				{
					obj.bunique_cnt[ num ]++;
					obj.hp[ num ] -= 2;
				}
			}
			// Once HP is gone, the boss gets stat 9 every frame, so later phase code cannot
			// restore another pose.
			if ( obj.hp[ num ] <= 0 )
			{
				obj.gravity[ num ] = true;
				obj.ghost[ num ] = false;
				obj.stat[ num ] = ghost_head;// 9
			}

			//エフェクトの操作
			switch ( obj.stat[ num ] )
			{
				// In the dash pose the head effect is sent behind and steps through frames 4, 5
				// and 6 at `move_count` 5, 10 and 15, shifting 14 left on the last step. Meanwhile
				// the line effect slides right by 64/9, about 7.1, on every frame while the count
				// is at most 18.
				case 46://ダッシュ中
					if ( obj.child_ef[ num, eff_head ] != -1 )
					{
						temp = obj.child_ef[ num, eff_head ];
						if ( obj.move_count[ num ] == 5 )
						{
							ef.front[ temp ] = false;
							ef.anima_id[ temp ] = 4;
						}
						if ( obj.move_count[ num ] == 10 )
						{
							ef.anima_id[ temp ] = 5;
						}
						if ( obj.move_count[ num ] == 15 )
						{
							ef.anima_id[ temp ] = 6;
							ef.follow_x[ temp ] -= 14.0;
						}
					}
					if ( obj.child_ef[ num, eff_line ] != -1 )
					{
						temp = obj.child_ef[ num, eff_line ];
						ef.anima_id[ temp ] = 1;
						if ( obj.move_count[ num ] == 1 )
						{
							ef.front[ temp ] = true;
						}
						if ( obj.move_count[ num ] <= 18 )
						{
							ef.follow_x[ temp ] += 64.0 / 9.0;
						}
					}
					break;
				//幽霊
				case 9:
				// Death (9) and the wall-recoil pose 48 share the head frame 9, drawn behind.
				case 48:
					if ( obj.child_ef[ num, eff_head ] != -1 )
					{
						temp = obj.child_ef[ num, eff_head ];
						ef.front[ temp ] = false;
						ef.anima_id[ temp ] = 9;
					}
					break;
				// Any other pose snaps both effects back to their rest offsets. The head cycles
				// frames 0,1,2,1 on a 60-frame loop, changing every 15 frames, and the line cycles
				// 0 to 3 on a 20-frame loop, changing every 5 frames. In-between frames keep the
				// last id set.
				default:
					if ( obj.child_ef[ num, eff_head ] != -1 )
					{
						temp = obj.child_ef[ num, eff_head ];
						if ( ef.front[ temp ] == false )
						{
							ef.front[ temp ] = true;
						}
						if ( ef.follow_x[ temp ] != x )
						{
							ef.follow_x[ temp ] = x;
						}
						if ( ef.follow_y[ temp ] != y )
						{
							ef.follow_y[ temp ] = y;
						}
						if ( ( int )obj.wait_cnt[ num ] % 60 == 0 )
						{
							ef.anima_id[ temp ] = 0;
						}
						if ( ( int )obj.wait_cnt[ num ] % 60 == 15 )
						{
							ef.anima_id[ temp ] = 1;
						}
						if ( ( int )obj.wait_cnt[ num ] % 60 == 30 )
						{
							ef.anima_id[ temp ] = 2;
						}
						if ( ( int )obj.wait_cnt[ num ] % 60 == 45 )
						{
							ef.anima_id[ temp ] = 1;
						}
					}
					if ( obj.child_ef[ num, eff_line ] != -1 )
					{
						temp = obj.child_ef[ num, eff_line ];
						if ( ef.front[ temp ] == true )
						{
							ef.front[ temp ] = false;
						}
						if ( ef.follow_x[ temp ] != sx )
						{
							ef.follow_x[ temp ] = sx;
						}
						if ( ef.follow_y[ temp ] != sy )
						{
							ef.follow_y[ temp ] = sy;
						}
						if ( ( int )obj.wait_cnt[ num ] % 20 == 0 )
						{
							ef.anima_id[ temp ] = 0;
						}
						if ( ( int )obj.wait_cnt[ num ] % 20 == 5 )
						{
							ef.anima_id[ temp ] = 1;
						}
						if ( ( int )obj.wait_cnt[ num ] % 20 == 10 )
						{
							ef.anima_id[ temp ] = 2;
						}
						if ( ( int )obj.wait_cnt[ num ] % 20 == 15 )
						{
							ef.anima_id[ temp ] = 3;
						}
					}
					break;
			}

			//行動処理
			switch ( obj.order_line[ num ] )
			{
				// Spawn phase. `move_count` is held at 0 and the boss stays invincible for up to
				// 120 frames while its effects fade in.
				case 0://スポーン
					obj.move_count[ num ] = 0;
					if ( obj.wait_cnt[ num ] == 1 )
					{
						obj.invinsible[ num ] = true;
						obj.inv_limit[ num ] = 120;
						obj.inv_count[ num ] = 1;
					}
					// Two copies each of the head and the line are created. Slots 0 and 1 are the
					// ones kept, and slots 2 and 3 exist only for the fade-in.
					if ( obj.wait_cnt[ num ] == 59 )
					{
						//エフェクトの生成
						obj.child_ef[ num, 2 ] = Action_effect_animanual_f( num, "Motihead.png", 0, 999, ( double )x, ( double )y, 1 );
						obj.child_ef[ num, 3 ] = Action_effect_animanual_f( num, "Motiline.png", 0, 999, ( double )sx, ( double )sy, 1 );
						obj.child_ef[ num, 0 ] = Action_effect_animanual_f( num, "Motihead.png", 0, 999, ( double )x, ( double )y, 1 );
						obj.child_ef[ num, 1 ] = Action_effect_animanual_f( num, "Motiline.png", 0, 999, ( double )sx, ( double )sy, 1 );
						//ヘッドに一致
						temp = obj.child_ef[ num, 0 ];
						ef.blender[ temp ] = 2;
						ef.blend_pal[ temp ] = 0;
						temp = obj.child_ef[ num, 2 ];
						ef.blender[ temp ] = 2;
						ef.blend_pal[ temp ] = 0;
						//ラインに合わせる
						temp = obj.child_ef[ num, 1 ];
						ef.blender[ temp ] = 2;
						ef.blend_pal[ temp ] = 0;
						ef.front[ temp ] = false;
						temp = obj.child_ef[ num, 3 ];
						ef.blender[ temp ] = 2;
						ef.blend_pal[ temp ] = 0;
						ef.front[ temp ] = false;
					}
					// All four effects gain 16 `blend_pal` per frame over wait 60 to 90.
					if ( 60 <= obj.wait_cnt[ num ] && obj.wait_cnt[ num ] <= 90 )
					{
						for ( cnt = 0; cnt <= 3; cnt++ )
						{
							temp = obj.child_ef[ num, cnt ];
							ef.blend_pal[ temp ] += 16;
						}
					}
					// At wait 91 the kept pair switches to blend mode 1 at 255, and the extra pair
					// in slots 2 and 3 is disposed.
					if ( obj.wait_cnt[ num ] == 91 )
					{
						for ( cnt = 0; cnt <= 1; cnt++ )
						{
							temp = obj.child_ef[ num, cnt ];
							ef.blender[ temp ] = 1;
							ef.blend_pal[ temp ] = 255;
						}
						for ( cnt = 2; cnt <= 3; cnt++ )
						{
							temp = obj.child_ef[ num, cnt ];
							Action_effect_dispose( temp );
						}
					}
					if ( obj.wait_cnt[ num ] >= 120 )
					{
						Action_se_player( "properun.wav" );
						obj.invinsible[ num ] = false;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				case 1://落下
					// Fall phase. After 80 frames the vertical speed is cleared and the dash phase
					// begins.
					if ( obj.wait_cnt[ num ] >= 80 )
					{
						obj.vy[ num ] = 0.0;
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				case 2://右のダッシュ:右の端まで移動後    //4=左のダッシュ:左の端まで移動後
				// Dash phase, shared by the right dash (2) and the left dash (4). The direction
				// comes from `direct`, which phase 3 flips before phase 4. The dash starts at 10
				// times the direction with 60 frames of invincibility.
				case 4:
					if ( obj.wait_cnt[ num ] == 1 )
					{
						obj.stat[ num ] = 47;
						obj.vx[ num ] = 10.0 * obj.direct[ num ];
						obj.invinsible[ num ] = true;
						obj.inv_limit[ num ] = 60;
						obj.inv_count[ num ] = 1;
					}
					// Wheel dust is drawn every 4 frames, but only while grounded, at 32 pixels
					// behind the boss.
					if ( obj.wait_cnt[ num ] % 4 == 1 )
					{
						if ( obj.land[ num ] == true )
						{
							Action_effect_appear( num, "Wheel.png", 0, obj.x[ num ] - ( 32.0 * obj.direct[ num ] ), obj.y[ num ], 0.0, 0.0, obj.direct[ num ] );
						}
					}
					if ( obj.wait_cnt[ num ] % 12 == 1 )
					{
						Action_se_player( "wheeling.wav" );
					}
					// Spawns a companion of type 22 + `table_cnt` (22, 23, 24 in turn) that jumps
					// forward in the boss's direction. Because the phase ends at wait 60, this
					// fires once per dash, at wait 1.
					if ( obj.wait_cnt[ num ] % 60 == 1 )
					{
						//仲間を召喚
						//ループ
						temp = 22 + obj.table_cnt[ num ];
						//通常、店長、レジ
						p = pl_data.chara_grafic_name( en_data.grafic_name[ temp ] );
						i = Action_enemy_set( temp, obj.x[ num ], obj.y[ num ], pl_data.div_x[ p ], pl_data.div_y[ p ] );
						obj.stat[ i ] = 46;
						obj.vx[ i ] = 0.5 * obj.direct[ num ];
						obj.vy[ i ] = ( double )Jump;
						obj.direct[ i ] = obj.direct[ num ];
						obj.table_cnt[ num ]++;
						// `table_cnt` wraps after 2, so consecutive dashes cycle through the three
						// types.
						if ( obj.table_cnt[ num ] >= 3 )
						{
							obj.table_cnt[ num ] = 0;
						}
					}
					// At wait 60 the boss enters the dash pose 46 with `move_count` 0, which
					// starts the dash effect sequence, and moves to the brake phase.
					if ( obj.wait_cnt[ num ] == 60 )
					{
						obj.stat[ num ] = 46;
						obj.move_count[ num ] = 0;
						obj.order_line[ num ]++;
						obj.wait_cnt[ num ] = 0;
						obj.invinsible[ num ] = false;
						// The early return skips nothing, since the switch ends right after this
						// case.
						return;
					}
					break;
				case 3://右のダッシュ:右の端に到着で戻る //5 左のダッシュ:左の端に到着で戻る
				// Brake phase after each dash. `vx` is cut by one unit per frame up to wait 8,
				// held at a slow 0.5 creep until 20, and then the boss turns around.
				case 5:
					if ( obj.wait_cnt[ num ] == 1 )
					{
						Action_se_player( "brake.wav" );
					}
					if ( 0 <= obj.wait_cnt[ num ] && obj.wait_cnt[ num ] <= 8 )
					{
						//減速
						obj.vx[ num ] -= 1.0 * obj.direct[ num ];
					}
					if ( 9 <= obj.wait_cnt[ num ] && obj.wait_cnt[ num ] <= 20 )
					{
						//停止
						obj.vx[ num ] = 0.5 * obj.direct[ num ];
					}
					//リセット
					if ( obj.wait_cnt[ num ] == 20 )
					{
						// Reversing `direct` here is what makes phase 4 dash the other way and
						// phase 6 start facing back again. The effects are reset to the rest pose
						// by hand because the effect pass above ran earlier this frame with the
						// old stat.
						obj.direct[ num ] = obj.direct[ num ] * -1;
						obj.vx[ num ] = 0.0;
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						obj.order_line[ num ]++;
						obj.wait_cnt[ num ] = 0;
						temp = obj.child_ef[ num, 0 ];
						ef.anima_id[ temp ] = 0;
						ef.front[ temp ] = true;
						ef.follow_x[ temp ] = ( double )x;
						ef.follow_y[ temp ] = ( double )y;
						temp = obj.child_ef[ num, 1 ];
						ef.anima_id[ temp ] = 0;
						ef.front[ temp ] = false;
						ef.follow_x[ temp ] = ( double )sx;
						ef.follow_y[ temp ] = ( double )sy;
					}
					break;
				// After 40 frames the boss takes the wall-butt pose 49 and moves to the rise
				// phase.
				case 6:
					//落下終了→壁の頭突き
					if ( obj.wait_cnt[ num ] >= 40 )
					{
						obj.vy[ num ] = 0.0;
						obj.stat[ num ] = 49;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				case 7: //壁の頭突き→上昇    //この場合の「上」は上限は確かめない。
					// Rise phase. With gravity off and ghost on, the boss is launched upward by
					// `Jump` for 30 frames. No height limit is checked.
					if ( obj.wait_cnt[ num ] == 1 )
					{
						Action_se_player( "shootup.wav" );
						obj.ghost[ num ] = true;
						obj.invinsible[ num ] = true;
						obj.gravity[ num ] = false;
						obj.vy[ num ] = Jump;
					}
					if ( obj.wait_cnt[ num ] >= 30 )
					{
						//リセット
						obj.vx[ num ] = 0.0;
						obj.vy[ num ] = 0.0;
						obj.invinsible[ num ] = false;
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				case 8: //上昇→通常雑魚召喚
					// Enemy rain. A random type from 22 to 24 is dropped from y -64 every 30
					// frames, at wait 1, 31 and so on up to 271, which gives ten drops before wait
					// 300 if the counter steps by one.
					if ( obj.wait_cnt[ num ] % 30 == 1 )
					{
						//坊ズ召喚関係
						temp = 22 + rand.Next( 3 );
						p = pl_data.chara_grafic_name( en_data.grafic_name[ temp ] );
						// `rand.Next(2)` returns 0 or 1, and 0 is mapped to -1, giving a random
						// facing of ±1.
						int bg = rand.Next( 2 );
						if ( bg == 0 ) bg = -1;
						// The x position is chosen on a 32-pixel grid from 64 (k=0) to 768 (k=22).
						int zgem = 64 + 32 * rand.Next( 23 );
						i = Action_enemy_set( temp, zgem, drop_y, pl_data.div_x[ p ], pl_data.div_y[ p ] );
						obj.stat[ i ] = 46;
						obj.vx[ i ] = 0.5 * obj.direct[ num ];
						obj.direct[ i ] = bg;
						Action_se_player( "fall.wav" );
					}
					if ( obj.wait_cnt[ num ] >= 300 )
					{
						obj.vx[ num ] = 0.0;
						obj.vy[ num ] = 0.0;
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				// Descent. At wait 1 gravity, collision and vulnerability are restored and the
				// boss is placed at x 427 to fall back.
				case 9://下降
					//orderline　1の動きよりも一瞬でOK
					if ( obj.wait_cnt[ num ] == 1 )
					{
						Action_se_player( "shootup.wav" );
						obj.ghost[ num ] = false;
						obj.invinsible[ num ] = false;
						obj.gravity[ num ] = true;
						obj.x[ num ] = 427.0;
					}
					if ( obj.wait_cnt[ num ] >= 60 )
					{
						//リセット
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				//空中某　左右ダッシュ
				case 10:
				// Phases 10 and 11 run the same hop twice. The boss rises with `Jump` for the
				// first 6 frames while moving 4 times its direction.
				case 11:
					if ( obj.wait_cnt[ num ] == 1 )
					{
						obj.stat[ num ] = 46;
						obj.move_count[ num ] = 0;
						obj.vx[ num ] = 4.0 * obj.direct[ num ];
						Action_se_player( "brake.wav" );
						Action_effect_appear( num, "Wheel.png", 0, obj.x[ num ] - ( 32.0 * obj.direct[ num ] ), obj.y[ num ], 0.0, 0.0, obj.direct[ num ] );
					}
					if ( obj.wait_cnt[ num ] <= 6 )
					{
						obj.vy[ num ] = Jump;
					}
					else
					{
						// The stat 46 check makes the landing reaction fire once per hop. On
						// landing the boss turns, rolls back at 6, drops to stat 0 and resets its
						// effects by hand.
						if ( obj.land[ num ] == true )
						{
							if ( obj.stat[ num ] == 46 )
							{
								obj.direct[ num ] = obj.direct[ num ] * -1;
								obj.vx[ num ] = 6.0 * obj.direct[ num ];
								obj.stat[ num ] = 0;
								obj.move_count[ num ] = 0;
								temp = obj.child_ef[ num, eff_head ];
								ef.anima_id[ temp ] = 0;
								ef.front[ temp ] = true;
								ef.follow_x[ temp ] = x;
								ef.follow_y[ temp ] = y;
								temp = obj.child_ef[ num, eff_line ];
								ef.anima_id[ temp ] = 0;
								ef.front[ temp ] = false;
								ef.follow_x[ temp ] = sx;
								ef.follow_y[ temp ] = sy;
							}
						}
					}
					// After 90 frames the phase ends, whether or not the boss has landed.
					if ( obj.wait_cnt[ num ] >= 90 )
					{
						//リセット
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				// Charge. The boss backs up slowly for 45 frames and then enters the ram pose 47,
				// invincible.
				case 12://タメ
					if ( obj.wait_cnt[ num ] == 1 )
					{
						obj.vx[ num ] = -0.5 * obj.direct[ num ];
						Action_se_player( "chain_saw_v.wav" );
					}
					if ( obj.wait_cnt[ num ] >= 45 )
					{
						obj.stat[ num ] = 47;
						Action_se_player( "swing.wav" );
						obj.invinsible[ num ] = true;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					break;
				//超加速ダッシュ
				case 13://地形に激突したら
					// Ram. There is no timer here, so the phase lasts until `wallflag` reports a
					// wall. On impact the boss bounces back at 4, is thrown up by 15, turns
					// vulnerable, takes pose 48 and shakes the camera horizontally for 10 frames.
					if ( obj.wallflag[ num ] >= 1 )
					{
						Action_se_player( "beat.wav" );
						obj.vx[ num ] = -4.0 * obj.direct[ num ];
						obj.vy[ num ] -= 15.0;
						obj.gravity[ num ] = true;
						obj.invinsible[ num ] = false;
						obj.stat[ num ] = 48;
						//画面震動
						cam_type = "shake_x";
						cameffe_cnt = 0;
						cameff_time = 10;
						cam_shake_max = 16;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] += 1;
					}
					else
					{
						// While still in pose 47 the ram speed is forced to 24 times the direction
						// every frame, with dust every 4 frames and a sound every 12 frames.
						if ( obj.stat[ num ] == 47 )
						{
							obj.vx[ num ] = 24.0 * obj.direct[ num ];
							if ( obj.wait_cnt[ num ] % 4 == 1 )
							{
								if ( obj.land[ num ] == true )
								{
									Action_effect_appear( num, "Wheel.png", 0, obj.x[ num ] - ( 32.0 * obj.direct[ num ] ), obj.y[ num ], 0.0, 0.0, obj.direct[ num ] );
								}
							}
							if ( obj.wait_cnt[ num ] % 12 == 1 )
							{
								Action_se_player( "wheeling.wav" );
							}
						}
					}
					break;
				// Recovery. `wait_cnt` is not reset in this phase, so the pose returns to 0 at
				// 120, the boss turns at 121, and at 150 the cycle restarts at the first dash
				// phase, 2.
				case 14://力を溜める
					if ( obj.wait_cnt[ num ] == 1 )
					{
						obj.vx[ num ] = -0.5 * obj.direct[ num ];
					}
					if ( obj.land[ num ] == true )
					{
						obj.vx[ num ] = 0.0;
					}
					if ( obj.wait_cnt[ num ] == 120 )
					{
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						temp = obj.child_ef[ num, eff_head ];
					}
					if ( obj.wait_cnt[ num ] == 121 )
					{
						obj.direct[ num ] = obj.direct[ num ] * -1;
					}
					if ( obj.wait_cnt[ num ] >= 150 )
					{
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] = 2;
					}
					break;
			}
		}
		/// <summary>
		/// Drives the Motiking boss. It converts kills into damage, keeps its two hand objects
		/// inside a screen margin, swings its ear effects, then runs one phase. The phases are
		/// entry, rise, two hops, hand swipe and dive, hands thrown from the edges, hands slammed
		/// down with falling hazards, and hand regrowth, after which phase 6 loops back to phase 2.
		/// </summary>
		private void Action_Motiking( int num )
		{
			int cnt = 0;
			double[] arry = new double[ 4 ];
			int p;
			int temp;

			// Slots 1 and 2 of `child_obj` hold the hands, and slots 3 and 4 of `child_ef` hold
			// the ears. `eff_head` (27) is passed as the `hand_id` argument when hands are
			// created.
			int eff_head = 27;
			int hand_l = 1;
			int hand_r = 2;
			int eff_earl = 3;
			int eff_earr = 4;

			//子供のキャラがやられたら自分もダメージ
			if ( obj.bunique_cnt[ num ] != kill_cnt )
			{
				// Each uncounted kill costs 8 HP. The loop breaks at the kill that empties HP and
				// sets stat 9, and any kills left over are counted on later frames because
				// `bunique_cnt` only advanced for the ones processed.
				for ( cnt = obj.bunique_cnt[ num ]; cnt < kill_cnt; cnt++ )
				{
					obj.bunique_cnt[ num ]++;
					obj.hp[ num ] -= 8;
					if ( 0 >= obj.hp[ num ] )
					{
						obj.stat[ num ] = 9;
						break;
					}
				}
			}

			//動き方改定
			int x1;
			cnt = 1;
			// Walks slots 1 to 4 once. The hand branch and the ear branch each match only their
			// own slot numbers.
			for ( cnt = 1; cnt <= 4; cnt++ )
			{
				if ( cnt == hand_l || cnt == hand_r )
				{
					p = obj.child_obj[ num, cnt ];
					//手の動き
					if ( 0 <= p && ( obj.x[ p ] < -48.0 || 886.0 < obj.x[ p ] ) )
					{
						// A hand outside x -48 to 886 or y -48 to 512 has that axis of speed
						// zeroed, which parks it just off screen.
						obj.vx[ p ] = 0.0;
					}
					if ( 0 <= p && ( obj.y[ p ] < -48.0 || 512.0 < obj.y[ p ] ) )
					{
						obj.vy[ p ] = 0.0;
					}
				}

				if ( cnt == eff_earl || cnt == eff_earr )
				{
					p = obj.child_ef[ num, cnt ];
					//耳の動き
					if ( 0 <= p )
					{
						// Each ear swings on a 60-frame cycle keyed to its own frame counter. The
						// angle is 0 at frame 0, 16.2° at frame 6, 22.5° at frame 15, back to
						// 16.2° at frame 24 and 0 at frame 30, then mirrors negative through
						// -22.5° at frame 45. Degrees are converted to radians.
						if ( ef.flame[ p ] % 60 == 6 || ef.flame[ p ] % 60 == 24 )
						{
							ef.angle[ p ] = 16.2 / 180.0 * Math.PI;
						}
						if ( ef.flame[ p ] % 60 == 15 )
						{
							ef.angle[ p ] = 22.5 / 180.0 * Math.PI;
						}
						if ( ef.flame[ p ] % 60 == 30 || ef.flame[ p ] % 60 == 0 )
						{
							ef.angle[ p ] = 0.0;
						}
						if ( ef.flame[ p ] % 60 == 36 || ef.flame[ p ] % 60 == 54 )
						{
							ef.angle[ p ] = -16.2 / 180.0 * Math.PI;
						}
						if ( ef.flame[ p ] % 60 == 45 )
						{
							ef.angle[ p ] = -22.5 / 180.0 * Math.PI;
						}
					}
				}
			}

			//行動処理
			switch ( obj.order_line[ num ] )
			{
				case 0:
					//出現
					//イベントフラグ管理しないので適当に
					if ( obj.wait_cnt[ num ] == 20 )
					{
						// Entry, at wait 20. The body effect and both ears are created, and the
						// body and the right ear are drawn behind.
						obj.stat[ num ] = 46;
						//2021.6.6 追加
						obj.move_count[ num ] = 0;
						//エフェクトの生成
						obj.child_ef[ num, 0 ] = Action_effect_animanual_f( num, "king_body.png", 0, 999, -64.0, 48.0, 1 );
						obj.child_ef[ num, eff_earl ] = Action_effect_animanual_f( num, "king_ear.png", 0, 999, -32.0, -44.0, 1 );
						obj.child_ef[ num, eff_earr ] = Action_effect_animanual_f( num, "king_earb.png", 0, 999, 16.0, -36.0, 1 );
						temp = obj.child_ef[ num, 0 ];
						ef.front[ temp ] = false;
						temp = obj.child_ef[ num, 4 ];
						ef.front[ temp ] = false;
						// The hands are created attached at offsets (192, 64) facing -1 and (-256,
						// 64) facing +1, with stat 46 and ghost set.
						Motihand_create( num, eff_head, hand_l, 192.0, 64, -1, 46, true );
						Motihand_create( num, eff_head, hand_r, -256.0, 64, +1, 46, true );
						// `wait_cnt` is not reset on this step, so the 80 and 120 checks in phase
						// 1 count on from the same timer.
						obj.order_line[ num ]++;
					}
					break;
				case 1:
					//エントリー後→ダッシュに移行
					if ( obj.wait_cnt[ num ] == 80 )
					{
						// At wait 80 the boss lands into the normal pose, and at 120 the hopping
						// phase starts.
						Action_se_player( "properun.wav" );
						//2021/6/4 追加
						obj.stat[ num ] = 0;
						obj.vy[ num ] = 0.0;
						obj.gravity[ num ] = true;
					}

					if ( obj.wait_cnt[ num ] >= 120 )
					{
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ]++;
					}
					break;
				case 2:
					//一回目左右にダッシュ
					if ( ( int )obj.wait_cnt[ num ] == 30 || ( int )obj.wait_cnt[ num ] == 100 )
					{
						// The two hops start at wait 30 and 100, and each pushes 4 times the
						// direction and -8 vertically for 16 frames. `&&` binds tighter than `||`,
						// so the condition is two separate ranges.
						Action_se_player( "jump.wav" );
					}

					if ( ( int )obj.wait_cnt[ num ] >= 30 && ( int )obj.wait_cnt[ num ] <= 45 || ( int )obj.wait_cnt[ num ] >= 100 && ( int )obj.wait_cnt[ num ] <= 115 )
					{
						obj.vx[ num ] = 4.0 * obj.direct[ num ];
						obj.vy[ num ] = -8.0;
					}
					// At 115 the hop push has already been applied this frame, but the block below
					// clears it. With gravity off, the boss then hangs in the air facing the
					// player.
					if ( 115 == obj.wait_cnt[ num ] )
					{
						//上で動かなくなるよう設定
						obj.gravity[ num ] = false;

						//更に、現在のプレイヤーが自分が右側にいるなら左を向いて再体制
						if ( obj.x[ current_player ] < obj.x[ num ] )
						{
							obj.direct[ num ] = -1;
						}
						else
						{
							obj.direct[ num ] = 1;
						}
						obj.vx[ num ] = 0.0;
						obj.vy[ num ] = 0.0;
					}
					//最初の位置に戻ったら制御戻す
					if ( obj.wait_cnt[ num ] >= 140 )
					{
						// At 140 the boss takes pose 46 and moves to the swipe phase.
						obj.stat[ num ] = 46;
						obj.vy[ num ] = 0.0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ]++;
					}
					break;
				//直線の停止
				case 3:
					//参照方向の取得
					if ( obj.x[ current_player ] < obj.x[ num ] )
					{
						// The boss faces the current player again on every frame of this phase.
						obj.direct[ num ] = -1;
					}
					else
					{
						obj.direct[ num ] = 1;
					}
					// At wait 1 both hands are detached from the body and made invincible for 30
					// frames.
					if ( obj.wait_cnt[ num ] == 1 )
					{
						if ( -1 < obj.child_obj[ num, hand_l ] )
						{
							obj.follow[ obj.child_obj[ num, hand_l ] ] = false;
							obj.invinsible[ obj.child_obj[ num, hand_l ] ] = true;
							obj.inv_count[ obj.child_obj[ num, hand_l ] ] = 1;
							obj.inv_limit[ obj.child_obj[ num, hand_l ] ] = 30;
						}
						if ( -1 < obj.child_obj[ num, hand_r ] )
						{
							obj.follow[ obj.child_obj[ num, hand_r ] ] = false;
							obj.invinsible[ obj.child_obj[ num, hand_r ] ] = true;
							obj.inv_count[ obj.child_obj[ num, 2 ] ] = 1;
							obj.inv_limit[ obj.child_obj[ num, hand_r ] ] = 30;
						}
						Action_se_player( "swing.wav" );
					}
					//前後に回転
					if ( obj.wait_cnt[ num ] <= 15 )
					{
						// For the first 15 frames the hands accelerate by one unit per frame, the
						// left hand along its own facing and the right hand against it.
						if ( -1 < obj.child_obj[ num, hand_l ] )
						{
							obj.vx[ obj.child_obj[ num, hand_l ] ] += 1.0 * obj.direct[ obj.child_obj[ num, hand_l ] ];
						}
						if ( -1 < obj.child_obj[ num, hand_r ] )
						{
							obj.vx[ obj.child_obj[ num, hand_r ] ] += -1.0 * obj.direct[ obj.child_obj[ num, hand_r ] ];
						}
					}
					//左右ダッシュ
					else
					{
						if ( -1 < obj.child_obj[ num, hand_l ] )
						{
							obj.vx[ obj.child_obj[ num, hand_l ] ] = 16.0 * obj.direct[ obj.child_obj[ num, hand_l ] ];
						}
						if ( -1 < obj.child_obj[ num, hand_r ] )
						{
							obj.vx[ obj.child_obj[ num, hand_r ] ] = -16.0 * obj.direct[ obj.child_obj[ num, hand_r ] ];
						}
						// After that, a hand inside x -32 to 886 is driven at 16 toward or away
						// from the boss's facing, and a hand outside that range is stopped. This
						// overrides the speeds set just above.
						for ( cnt = 1; cnt <= 2; cnt++ )
						{
							x1 = obj.child_obj[ num, cnt ];
							if ( -1 < x1 )
							{
								if ( -32.0 <= obj.x[ x1 ] && obj.x[ x1 ] <= 886.0 )
								{
									if ( cnt == hand_l )
									{
										obj.vx[ obj.child_obj[ num, hand_l ] ] = 16.0 * obj.direct[ num ];
									}
									if ( cnt == hand_r )
									{
										obj.vx[ obj.child_obj[ num, hand_r ] ] = -16.0 * obj.direct[ num ];
									}
								}
								else
								{
									obj.vx[ x1 ] = 0.0;
								}
							}
						}
					}

					//下への移動準備
					if ( obj.wait_cnt[ num ] == 45 )
					{
						obj.move_stx[ num ] = obj.x[ num ];
						obj.move_sty[ num ] = obj.y[ num ];
						obj.move_enx[ num ] = 427.0;
						obj.move_eny[ num ] = 144.0;
						// At wait 45 the boss plans a 20-frame eased move from its current spot to
						// (427, 144). `Accel_culcurater` returns the start speeds and
						// accelerations as [ivx, ivy, acx, acy].
						arry = Accel_culcurater( obj.move_stx[ num ], obj.move_sty[ num ], obj.move_enx[ num ], obj.move_eny[ num ], 20 );

						obj.move_ivx[ num ] = arry[ 0 ];
						obj.move_ivy[ num ] = arry[ 1 ];
						obj.move_acx[ num ] = arry[ 2 ];
						obj.move_acy[ num ] = arry[ 3 ];
					}
					//下への移動
					if ( 45 <= obj.wait_cnt[ num ] && obj.wait_cnt[ num ] <= 64 )
					{
						// From wait 45 to 64 the position is set directly from elapsed time 0 to
						// 19 rather than from velocity.
						obj.x[ num ] = Accel_mover( obj.move_stx[ num ], obj.move_ivx[ num ], obj.move_acx[ num ], obj.wait_cnt[ num ] - 45 );
						obj.y[ num ] = Accel_mover( obj.move_sty[ num ], obj.move_ivy[ num ], obj.move_acy[ num ], obj.wait_cnt[ num ] - 45 );
					}

					if ( obj.wait_cnt[ num ] == 80 )
					{
						//下への移動終了後初期化の初期化
						obj.stat[ num ] = 46;
						obj.vy[ num ] = 0.0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ]++;
					}

					break;
				case 4:
					if ( obj.wait_cnt[ num ] == 1 )
					{
						if ( -1 < obj.child_obj[ num, hand_l ] )
						{
							// The left hand drops from y -32 at a random grid x of 16 + 32k (k 0
							// to 26, so 16 to 848) at `Max_speed`, with `foelaser` set.
							temp = rand.Next( 27 );
							obj.x[ obj.child_obj[ num, hand_l ] ] = 16.0 + ( 32.0 * temp );
							obj.y[ obj.child_obj[ num, hand_l ] ] = -32.0;
							obj.vx[ obj.child_obj[ num, hand_l ] ] = 0.0;
							obj.vy[ obj.child_obj[ num, hand_l ] ] = Max_speed;
							obj.foelaser[ obj.child_obj[ num, hand_l ] ] = true;
						}
						if ( -1 < obj.child_obj[ num, hand_r ] )
						{
							// The right hand enters from x -32 at the player's current height and
							// moves right at `Max_speed`.
							obj.x[ obj.child_obj[ num, hand_r ] ] = -32.0;
							obj.y[ obj.child_obj[ num, hand_r ] ] = obj.y[ current_player ];
							obj.vx[ obj.child_obj[ num, hand_r ] ] = Max_speed;
							obj.vy[ obj.child_obj[ num, hand_r ] ] = 0.0;

						}
						Action_se_player( "swing.wav" );
					}

					// After 60 frames the phase moves on. The hands are not repositioned here.
					if ( obj.wait_cnt[ num ] >= 60 )
					{
						//運動指定
						//「ぴゅ！」
						Action_se_player( "properun.wav" );
						//下への移動終了後初期化の初期化
						obj.stat[ num ] = 0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ]++;
					}
					break;
				case 5:
					//戻す
					if ( obj.wait_cnt[ num ] == 1 )
					{
						// Both hands are placed above x 341.6 and 512.4 facing each other and
						// dropped with gravity and collision on.
						if ( -1 < obj.child_obj[ num, hand_l ] )
						{
							obj.x[ obj.child_obj[ num, hand_l ] ] = 341.6;
							obj.y[ obj.child_obj[ num, hand_l ] ] = -32.0;
							obj.vx[ obj.child_obj[ num, hand_l ] ] = 0.0;
							obj.vy[ obj.child_obj[ num, hand_l ] ] = Max_speed;
							obj.ghost[ obj.child_obj[ num, hand_l ] ] = false;
							obj.gravity[ obj.child_obj[ num, hand_l ] ] = true;
							obj.direct[ obj.child_obj[ num, hand_l ] ] = 1;
						}
						if ( -1 < obj.child_obj[ num, 2 ] )
						{
							obj.x[ obj.child_obj[ num, 2 ] ] = 512.4;
							obj.y[ obj.child_obj[ num, 2 ] ] = -32.0;
							obj.vx[ obj.child_obj[ num, 2 ] ] = 0.0;
							obj.vy[ obj.child_obj[ num, 2 ] ] = Max_speed;
							obj.ghost[ obj.child_obj[ num, 2 ] ] = false;
							obj.gravity[ obj.child_obj[ num, 2 ] ] = true;
							obj.direct[ obj.child_obj[ num, 2 ] ] = -1;
						}
						Action_se_player( "swing.wav" );
					}

					//地面に着弾したら判定発生1
					for ( cnt = 1; cnt <= 2; cnt++ )
					{
						x1 = obj.child_obj[ num, cnt ];
						// A hand that is on the ground and not defeated shakes the camera
						// vertically, is dealt 99 damage, and leaves four hazards behind it.
						if ( ( -1 < x1 ) && ( obj.land[ x1 ] == true ) && obj.stat[ x1 ] != 9 )//stat[x1]==9つまり倒されたやつ
						{
							//画面揺れ
							cam_type = "shake_y";
							cameffe_cnt = 0;
							cameff_time = 5;
							cam_shake_max = 8;
							Action_damage_deal( x1, 99, 0 );
							//空中に左から右にかけて攻撃地形を作成
							for ( cnt = 1; cnt <= 4; cnt++ )
							{
								temp = 47;
								// Hazard k (1 to 4) starts 48k pixels behind the hand and 32 + 64k
								// above the top edge. For example, a hand at x 400 facing +1 gives
								// (352, -96), (304, -160), (256, -224) and (208, -288).
								p = Action_gimmick_set( temp, obj.x[ x1 ] - 48.0 * cnt * obj.direct[ x1 ], 0.0 - 32.0 - 64.0 * cnt, gm_data.col_x[ temp ], gm_data.col_y[ temp ] );
								obj.gravity[ p ] = true;
								obj.function[ p ] = true;
							}
							//ドガーン
							Action_se_player( "beat.wav" );
						}
					}
					//終了したら状態リセット
					if ( obj.wait_cnt[ num ] >= 60 )
					{
						//運動指定
						//「ぴゅ！」
						Action_se_player( "properun.wav" );
						//下への移動終了後初期化の初期化
						obj.stat[ num ] = 0;
						// After 60 frames the boss returns to pose 0 and enters the regrowth
						// phase.
						obj.vy[ num ] = 0.0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ]++;
					}
					break;
				case 6:
					//手が離れて少しして画面の上部で登場→下降開始。
					if ( obj.wait_cnt[ num ] == 120 )
					{
						//戻す
						Motihand_create( num, eff_head, hand_l, 192.0, 64, -1, 46, true );
						// At wait 120 the hands are reattached, or respawned if their slots are
						// empty, and the boss falls again. At 180 the cycle restarts at phase 2.
						Motihand_create( num, eff_head, hand_r, -256.0, 64, +1, 46, true );
						obj.gravity[ num ] = true;
					}

					if ( obj.wait_cnt[ num ] >= 180 )
					{
						//リセット
						Action_se_player( "properun.wav" );
						obj.stat[ num ] = 0;
						obj.vy[ num ] = 0.0;
						obj.move_count[ num ] = 0;
						obj.wait_cnt[ num ] = 0;
						obj.order_line[ num ] = 2;
					}
					break;
			}
		}

		/// <summary>
		/// Per-frame hook for a hand. A hand still in pose 46 drops to pose 0 once its `move_count`
		/// reaches 10.
		/// </summary>
		private void Action_kinghand( int num )
		{
			//手の特殊な動き
			//ダッシュが終わったらチャンス
			if ( obj.move_count[ num ] == 10 && obj.stat[ num ] == 46 )
			{
				obj.stat[ num ] = 0;
			}
		}

		/// <summary>
		/// Attaches or creates the hand as the overload below does, then sets the hand's ghost
		/// flag. This relies on the slot holding a valid index after that call.
		/// </summary>
		private void Motihand_create( int num, int hand_id, int hand_cid, double hand_fx, double hand_fy, int handir, int _stat, Boolean ghost )
		{
			Motihand_create( num, hand_id, hand_cid, hand_fx, hand_fy, handir, _stat );
			obj.ghost[ obj.child_obj[ num, hand_cid ] ] = ghost;
		}

		/// <summary>
		/// Puts a hand into `child_obj[num, hand_cid]`. A slot that already holds an index keeps
		/// its object, which is reattached at the given offset and facing with its stat left
		/// unchanged. An empty slot (-1 or below) gets a new enemy from `Action_enemy_set_f`, and
		/// only that new enemy receives `_stat`.
		/// </summary>
		private void Motihand_create( int num, int hand_id, int hand_cid, double hand_fx, double hand_fy, int handir, int _stat )
		{
			int hand_stat = _stat;
			if ( -1 < obj.child_obj[ num, hand_cid ] )
			{
				obj.follow[ obj.child_obj[ num, hand_cid ] ] = true;
				obj.follow_x[ obj.child_obj[ num, hand_cid ] ] = hand_fx;
				obj.follow_y[ obj.child_obj[ num, hand_cid ] ] = hand_fy;
				obj.follow_dir[ obj.child_obj[ num, hand_cid ] ] = handir;
			}
			else
			{
				obj.child_obj[ num, hand_cid ] = Action_enemy_set_f( num, hand_id, hand_fx, hand_fy, handir );
				obj.stat[ obj.child_obj[ num, hand_cid ] ] = hand_stat;
			}
		}
	}
}
