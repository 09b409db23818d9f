/*
 * Runs the per-frame combat and stage logic of a partial Garden class, working on parallel arrays
 * indexed by slot (hit, obj, ef). Action_hit_general walks the 1024 hit slots, and each live hit
 * follows its parent, sweeps against objects and checks map tiles. Damage, gimmick responses and
 * gimmick copying are all triggered from that sweep. Stage hazards (dead line, wind, water) and
 * camera and result handling run through their own general methods. Restart, stage move and stage
 * end coordinate through shared flags such as fade_end, control_stop and map_restart, while the
 * sound helpers wrap DxLib playback and the last methods record clears and drive events.
 */
using System;
using DxLibDLL;
namespace Gardener
{
	partial class Garden
	{
		//ヒット処理
		public void Action_hit_general()
		{
			// A live hit is dropped on its last frame, or when its parent no longer exists: an
			// effect for parent_elem 3, an object for parent_elem 1. Otherwise its frame counter
			// advances and it runs follow, object sweep and tile check in that order, so
			// collisions use the position just taken from the parent. With end 10 and a counter
			// starting at 0, the hit acts on nine frames and is disposed on the tenth call.
			for (int i = 0; i < 1024; i++)
			{
				//判定があったら
				if (hit.exist[i])
				{
					//最終フレームだったら判定削除
					if (hit.flame[i] >= hit.end[i] - 1)
					{
						Action_hit_dispose(i);
					}
					else if (hit.parent_elem[i] == 3 && !ef.exist[hit.parent[i]])
					{
						//親がいなかったら判定削除
						Action_hit_dispose(i);
					}
					else if (hit.parent_elem[i] == 1 && !obj.exist[hit.parent[i]])
					{
						Action_hit_dispose(i);
					}
					else
					{
						hit.flame[i]++;
						Action_hit_move(i);
						Action_hit_collide(i);
						Action_hit_colland(i);
					}
				}
			}
		}
		private void Action_stagim_general()
		{
			// Each hazard runs only when its flag is set, but Action_conduct_observer and
			// Action_gswtich_observer run on every frame.
			if (dead_line_exist)
				Action_deadline_run();
			//風
			if (wind_set)
			{
				Action_wind_run();
			}
			//水
			//一定Yより下に行くと水に入る
			//腰が水線より下に行ったら
			if (water_exist)
			{
				Action_inwater_run();
			}
			Action_conduct_observer();
			Action_gswtich_observer();
		}
		private void Action_screen_general()
		{
			// The camera effect runs before the camera update, and zoom runs only when screen_zoom
			// is set.
			Action_cammera_effect();
			Action_cammera();
			if (screen_zoom) Action_zoom();
			//ゴール地点
			//ステージ初期化のためのやつ
			if (result_draw && result_pal >= 255 && trigger[DX.KEY_INPUT_C] == 1)
			{
				// This is reached only once the result screen is fully faded in (result_pal at
				// 255) and C was pressed on this exact frame (trigger value 1). A clear event
				// moves on to the next stage and unlocks control; otherwise the scene changes to
				// the results.
				if (clear_event)
				{
					next_stage = true;
					control_stop = false;
					result_draw = false;
				}
				else
				{
					scene_change = true;
					C_write("results " );
				}
			}
		}
		//デッドライン
		private void Action_deadline_run()
		{
			// The line stops moving during results and events, but it keeps advancing while
			// control_stop is set; only the damage scan is skipped then.
			if (result_draw) return;
			if (event_run) return;
			dead_line_x += dead_line_speed;
			if (control_stop) return;
			for (int i = 0; i < object_max; i++)
			{
				// Every existing object at or left of the line is struck, except dead ones (stat
				// 9) and element 5. In arcade play an element-1 object with 2 or more hp loses 1
				// hp and is frozen, and a restart is requested with control locked. Anything else
				// takes 6 damage, and this repeats on later frames until its stat becomes 9.
				if (obj.exist[i] && obj.stat[i] != 9 && obj.element[i] != 5 && obj.x[i] <= dead_line_x)
				{
					if(arcade_play && obj.element[i] == 1 && obj.hp[i] >= 2)
					{
						Action_damage_deal(i, 1, 1);
						map_restart = true;
						obj.vx[i] = 0;
						obj.vy[i] = 0;
						control_stop = true;
					}
					else
					{
						Action_damage_deal(i, 6, 1);
					}
				}
			}
		}
		//風
		private void Action_wind_run()
		{
			int num_ef;
			double sp = Max_speed;
			int winp_set = 0;
			// winp_list sets the order of rows for the visible streaks. wind_cnt cycles from 0 to
			// 194 and work happens only on every fifth count. wind_cnt / 15 picks the row and
			// reaches index 12 at most; for wind_cnt 45, winp_list[3] is 9, so the streak appears
			// at y 288.
			short[] winp_list = { 0, 10, 5, 9, 3, 12, 7, 2, 11, 4, 6, 1, 8,13};
			wind_cnt++;
			if (wind_cnt >= 195) wind_cnt = 0;
			if (wind_cnt % 5 != 0) return;
			//左かもしれんな
			if (wind_direct == -1)
			{
				// Leftward wind starts its streaks just past the right screen edge (cam_x +
				// window_x + 32), and rightward wind starts them at cam_x. Any other wind_direct
				// leaves x at 0.
				winp_set = cam_x + window_x + 32;
			}
			//右配置
			if (wind_direct == 1)
			{
				winp_set = cam_x;
			}
			int wl_i = (wind_cnt / 15);
			// Every 15 counts a looping streak with blend_pal 192 is spawned, moving at
			// wind_direct * Max_speed.
			if (wind_cnt % 15 == 0)
			{
				num_ef =Action_beffect_appear(-1, "wind.png", 0, winp_set, winp_list[wl_i] * 32, wind_direct * sp, 0.00, 1, "", true, true);
				ef.blend_pal[num_ef] = 192;
				ef.aniloop[num_ef] = true;
				ef.loop_max[num_ef] = 224;
			}
			if (control_stop) return;
			if (result_draw) return;
			if (event_run) return;
			// On every fifth count, 15 wind effects with manual, fixed animation are spawned, one
			// per 32-pixel row from y 0 to 448, and each gets hits through Action_wind_appear. The
			// returns just above skip this while control is locked, results show or an event runs.
			for (int i = 0; i < 15; i++)
			{
				num_ef = Action_beffect_appear(-1, "wind.png", 6, winp_set, i * 32, wind_direct * sp, 0.00, 1, "", true, true);
				ef.animanual[num_ef] = true;
				ef.anima_grafixed[num_ef] = true;
				Action_wind_appear(3, num_ef, 3, 0.00, 0.00);
			}
		}
		//水中移動の減速
		private void Action_inwater_run()
		{
			if (result_draw) return;
			if (event_run) return;
			//高さを変化させる
			if (water_stop_y != water_line_y)
			{
				water_line_y += water_line_speed;
			}
			if (control_stop) return;
			int num_ef;
			// The camera object and element-5 objects are ignored. An object counts as submerged
			// when the point half its collision height below its y lies under the water line. The
			// two tests are complementary, so exactly one of them runs each frame.
			for (int i = 0; i < object_max; i++)
			{
				if (obj.exist[i] && obj.element[i] != 5 && i != cammera_obj)
				{
					//Y座標が腰より下だったら..
					if (obj.y[i] + obj.col_y[i] * 0.5 > water_line_y)
					{
						// Splash and sound fire only on a change of state, because in_water keeps
						// the previous one. dive marks entry and out_water marks exit, and neither
						// flag is cleared here.
						if (!obj.in_water[i])
						{
							num_ef = Action_effect_appear(i, "water.png", 0, obj.x[i], obj.y[i], 0, 0, 1);
							ef.follow[num_ef] = false;
							//効果音
							Action_se_player("in_water.wav");
							obj.dive[i] = true;
						}
						obj.in_water[i] = true;
					}
					//水から出たら
					if (obj.y[i] + obj.col_y[i]* 0.5 <= water_line_y)
					{
						if (obj.in_water[i])
						{
							num_ef = Action_effect_appear(i, "water.png", 0, obj.x[i], obj.y[i], 0, 0, 1);
							ef.follow[num_ef] = false;
							//効果音
							Action_se_player("in_water.wav");
							obj.out_water[i] = true;
						}
						obj.in_water[i] = false;
					}
				}
			}
		}
		//ヒットの追従処理
		private void Action_hit_move(int num)
		{
			// on_parent indexes ef when parent_elem is 3 and obj otherwise.
			int on_parent = hit.parent[num];
			//場合分け
			if (hit.move_type[num] != "rotate")
			{
				// A non-rotating hit sits at a fixed offset from its parent, with follow_x
				// mirrored by the parent's direct.
				if (hit.parent_elem[num] == 3)
				{
					hit.x[num] = ef.x[on_parent] + hit.follow_x[num] * ef.direct[on_parent];
					hit.y[num] = ef.y[on_parent] + hit.follow_y[num];
				}
				else
				{
					hit.x[num] = obj.x[on_parent] + hit.follow_x[num] * obj.direct[on_parent];
					hit.y[num] = obj.y[on_parent] + hit.follow_y[num];
				}
			}
			else
			{
				if(hit.parent_elem[num] != 3)
				{
					// A rotating hit sweeps move_angle radians over its lifetime, starting from
					// move_sang. With end 10, move_angle π and move_count 5, the angle is π/2 +
					// move_sang. The x offset is mirrored by the parent's direct, and a rotating
					// hit whose parent is an effect keeps its position.
					double angle = ((double)hit.move_count[num] / (double)hit.end[num])*hit.move_angle[num] + hit.move_sang[num];
					C_write("tta["+hit.end[num].ToString() + "," + hit.move_count[num].ToString() + "," + hit.move_angle[num].ToString() + "] = " + angle.ToString() + "\n");
					double x = hit.move_radius[num] * obj.direct[on_parent] * Math.Cos(angle);
					double y = hit.move_radius[num] * Math.Sin(angle);
					hit.x[num] = obj.x[on_parent] + x;
					hit.y[num] = obj.y[on_parent] + y;
				}
			}
			// move_count advances for every hit, rotating or not, and feeds the angle formula on
			// the next frame.
			hit.move_count[num]++;
		}
		//ヒットでオブジェクトを判定
		private void Action_hit_collide(int hit_num)
		{
			// Scans every object slot against this hit. hit_object[object, hit] records the
			// objects already struck, so each marked object is skipped. The bullet's own shooter
			// (ef.parent), elements 5 and 6, the camera object and dead objects are also skipped.
			double dist_x, dist_y;
			double cl_x, cl_y;
			double check_max = 0;
			bool chit_x = false;
			bool chit_y = false;
			int num_ef;
			//親タイプによって
			int type = hit.parent_elem[hit_num];
			//親が判定を打ち消すか
			int hit_parent = hit.parent[hit_num];
			//ループさせる
			for (int i = 0; i < 1024; i++)
			{
				//オブジェクトが存在し、判定がなかったら
				if (obj.exist[i] && !hit.hit_object[i, hit_num])
				{
					//なおかつ、親が弾（エフェクト）だったら
					if (type == 3 && ef.parent[hit_parent] == i)
					{
						//うつこうとしている
					}
					else
					{
						//オブジェクトが存在していたら
						if (obj.element[i] != 5 && obj.element[i] != 6
							&& i != cammera_obj && obj.stat[i] != 9)
						{
							// A gimmick (element 4) never collides with a hit it owns unless that
							// hit belongs to an effect.
							if (obj.element[i] == 4)
							{
								if (type != 3 && i == hit_parent) continue;
							}
							//矩形の当たり判定
							dist_x = Math.Abs(obj.x[i] - hit.x[hit_num]);
							// The sweep splits the hit's velocity into check_max unit steps, where
							// check_max is the larger of |vx| and |vy|. Each step is tested for
							// box overlap against cl_x and cl_y, which are half the summed widths
							// and heights. With vx 4 and vy -2, each of the five steps adds 1 to
							// dist_x and -0.5 to dist_y. With zero velocity there is a single test
							// at the current distance.
							dist_y = Math.Abs(obj.y[i] - hit.y[hit_num]);
							double hit_vx = hit.vx[hit_num];
							double hit_vy = hit.vy[hit_num];
							if(Math.Abs(hit_vx) >= Math.Abs(hit_vy))
							{
								check_max = Math.Abs(hit_vx);
							}
							if (Math.Abs(hit_vx) <= Math.Abs(hit_vy))
							{
								check_max = Math.Abs(hit_vy);
							}
							cl_x = (obj.col_x[i] + hit.col_x[hit_num]) / 2;
							cl_y = (obj.col_y[i] + hit.col_y[hit_num]) / 2;
							for (int s = 0; s < check_max + 1; s++)
							{
								//もし飛ぶ距離が当たり判定内だったらぴたっととめる
								if (check_max != 0)
								{
									dist_x += hit_vx / check_max;
									dist_y += hit_vy / check_max;
								}
								if (dist_x <= cl_x && dist_y <= cl_y)
								{
									if (check_max != 0)
									{
										// On overlap the hit's velocity is cut down to s steps, so
										// an overlap at step 0 stops the hit. The last overlapping
										// step in the loop sets the final value.
										hit.vx[hit_num] = hit_vx / check_max * s;
										hit.vy[hit_num] = hit_vy / check_max * s;
									}
									chit_x = true;
								}
							}
							
							// Gimmicks are asked first. When Action_gimmick_atkrun reports a turn
							// or bounce, the scan for this hit ends for this frame.
							if (chit_x)
							{
								chit_x = false;
								C_write("hit:" + i.ToString() + "(" + obj.vx[i].ToString() + "," + obj.vy[i].ToString() + ")\n");
								if (obj.element[i] == 4)
								{
									chit_y = Action_gimmick_atkrun(i, hit_num);
									hit.hit_object[i, hit_num] = true;
								}
								if (chit_y) break;
								//物質化判定
								if (hit.materialize[hit_num] && obj.element[i] == 4)
								{
									Action_damage_deal(i, hit.power[hit_num], hit.type[hit_num]);
									num_ef = Action_effect_appear(hit_num, "spark_1.png", 0, obj.x[i], obj.y[i], 0, 0, 1);
									ef.follow[num_ef] = false;
									if (!obj.Nomateria[i])
									{
										obj.materialize[i] = true;
									}
									replicate_id[repslot] = obj.id[i];
									Action_hit_dispose(hit_num);
									return;
								}
								//捕縛
								if (hit.capture[hit_num])
								{
									if (obj.element[i] == 4)
									{
										if (gm_data.replicate[obj.id[i]])
										{
											Action_hit_replicate(i);
											Action_hit_dispose(hit_num);
											return;
										}
									}
									else
									{
										continue;
									}
								}
								//流し
								if (hit.stream[hit_num])
								{
									if (obj.heavy[i] || obj.ride[i]) break;
									if (obj.element[i] == 4)
									{
										obj.streaming[i] = 1;
									}
									if (obj.wvx[i] - windspeed > -2
										&& ef.vx[hit.parent[hit_num]] < 0)
									{
										obj.wvx[i] -= windspeed;
									}
									if (obj.wvx[i] + windspeed < 2
										&& ef.vx[hit.parent[hit_num]] > 0)
									{
										obj.wvx[i] += windspeed;
									}
									if (obj.wvy[i] - 0.5 > -6
										&& ef.vy[hit.parent[hit_num]] < 0)
									{
										obj.wvy[i] -= 0.5;
									}
									if (obj.wvy[i] + windspeed < 2
										&& ef.vy[hit.parent[hit_num]] > 0)
									{
										obj.wvy[i] += windspeed;
									}
									return;
								}
								//張り付く
								//スカなら接着判定
								if (hit.power[hit_num] == 0)
								{
									// A zero-power hit adds its el_vx and el_vy on every frame of
									// overlap and sets no hit_object mark, so the push repeats.
									obj.vx[i] += hit.el_vx[hit_num];
									obj.vy[i] += hit.el_vy[hit_num];
								}
								//無敵中でなく、属性が同じでなかったら
								else if (!obj.invinsible[i]
										&& hit.element[hit_num] != obj.element[i])
								{
									//夢幻でノーバック持ちの敵キャでダメージだったら
									if (!(obj.element[i] == 2
										&& obj.hp[i] > hit.power[hit_num]
										&& en_data.notback[obj.id[i]]))
									{
										// This is reached only for targets that are not invincible
										// and differ in element from the hit. Knockback replaces
										// their velocity unless the target is element 2, has more
										// hp than the hit's power and has its en_data notback flag
										// set.
										obj.vx[i] = hit.el_vx[hit_num];
										obj.vy[i] = hit.el_vy[hit_num];
									}
									// Marking before the damage keeps this hit from striking the
									// object again. Element-1 objects lose 1 hp whatever the hit's
									// power.
									hit.hit_object[i, hit_num] = true;
									if (obj.element[i] == 1)
									{
										Action_damage_deal(i, 1, hit.type[hit_num]);
									}
									else
									{
										Action_damage_deal(i, hit.power[hit_num], hit.type[hit_num]);
									}
									num_ef = Action_effect_appear(hit_num, "spark_1.png", 0, obj.x[i], obj.y[i], 0, 0, 1); ;
									ef.follow[num_ef] = false;
								}
								//エフェクト（弾）なら消えたら
								if (type == 3)
								{
									// A bullet effect flagged obj_erase vanishes on its first
									// contact and spawns its bullet_finalef effect if one is
									// named. Its hit is disposed along with it.
									if (ef.obj_erase[hit_parent])
									{
										if (ef.bullet_finalef[hit_parent] != "")
										{
											Action_effect_appear(hit_parent, ef.bullet_finalef[hit_parent], 0, ef.x[hit_parent], ef.y[hit_parent], 0, 0, 1);
										}
										Action_effect_dispose(hit_parent);
										Action_hit_dispose(hit_num);
										return;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Converts the hit's box to 32-pixel tile indices, where tile n covers pixels 32n-16 up to
		/// 32n+15. With x 100 and col_x 20, the box spans 90 to 110 and gives tiles 106/32 = 3 to
		/// 126/32 = 3, one column.
		/// </summary>
		private void Action_hit_colland(int num)
		{
			//自分の座標関係
			double x1t = hit.x[num];
			double y1t = hit.y[num];
			int bl_x, bl_y;
			double left_tscr = hit.vx[num];
			double right_tscr = hit.vy[num];
			double col_x1 = hit.col_x[num];
			double col_y1 = hit.col_y[num];
			double hbox_x = x1t - col_x1 * 0.5;
			double hbox_y = y1t - col_y1 * 0.5;
			double bbox_x = x1t + col_x1 * 0.5;
			double bbox_y = y1t + col_y1 * 0.5;
			//マップ座標に置き換え
			int col_l = (int)(hbox_x + 16.0) / 32;
			int col_s = (int)(hbox_y + 16.0) / 32;
			int col_r = (int)(bbox_x + 16.0) / 32;
			int col_b = (int)(bbox_y + 16.0) / 32;
			int col_retX = col_r - col_l + 1;
			int col_retY = col_b - col_s + 1;
			for (int x = 0; x < col_retX; x++)
			{
				for (int y = 0; y < col_retY; y++)
				{
					bl_x = col_l + x;
					bl_y = col_s + y;
					if (bl_x >= 0 && bl_x < 1024 && bl_y >= 0 && bl_y < 1024)
					{
						// Covered tiles inside the 1024 by 1024 map that hold value 44 are
						// replaced only by hits of type 3.
						if(map_collision[bl_x,bl_y] == 44 && hit.type[num] == 3)
						{
							Action_ironblock_replace(bl_x, bl_y);
							// The particle appears at the tile's corner, 16 pixels left of and
							// above its centre.
							Action_star_particle(bl_x * 32 - 16, bl_y * 32 - 16);
						}
					}
				}
			}
		}
		//ギミックの攻撃応答判定
		private bool Action_gimmick_atkrun(int num_gim, int num_hit)
		{
			// Returns true when the gimmick turned or bounced an effect-owned hit, which makes
			// Action_hit_collide stop scanning for that hit.
			int num_parent = 0;
			bool refrec_k = false;
			double radian;
			int vol;
			int id_num = obj.id[num_gim];
			switch (id_num)
			{
				// These gimmick ids are switched on by any hit except a capturing one.
				case 12:
				case 13:
				case 15:
				case 49:
					if (!hit.capture[num_hit]) obj.function[num_gim] = true;
					break;
				case 54:
					//親がエフェクトで、方向が右で、進行方向が右下だったら
					if (hit.parent_elem[num_hit] == 3)
					{
						// Facing right, id 54 takes bullets with vx ≤ 0 and vy ≥ 0 and swaps vx
						// and vy, so (-3, 2) becomes (2, -3). The hit's el velocity is swapped the
						// same way, and the bullet moves to the gimmick's coordinates so the turn
						// happens there.
						num_parent = hit.parent[num_hit];
						if (obj.direct[num_gim] == 1
							&& ef.vx[num_parent] <= 0 && ef.vy[num_parent] >= 0)
						{
							double ft_vx = ef.vx[num_parent];
							//反転
							ef.vx[num_parent] = ef.vy[num_parent];
							ef.vy[num_parent] = ft_vx;
							ef.angle[num_parent] += Math.PI/2;
							ft_vx = hit.el_vx[num_hit];
							hit.el_vx[num_hit] = hit.el_vy[num_hit];
							hit.el_vy[num_hit] = ft_vx;
							ef.x[num_parent] = obj.x[num_gim];
							ef.y[num_parent] = obj.y[num_gim];
							double x_dist = obj.x[cammera_obj] - obj.x[num_gim];
							double y_dist = obj.y[cammera_obj] - obj.y[num_gim];
							radian = Math.Sqrt(x_dist * x_dist + y_dist * y_dist);
							// Volume falls by 1 for every 16 pixels between the gimmick and the
							// camera object, so 320 pixels gives 100 - 20 = 80.
							vol = 100 - ((int)radian / 16);
							Action_se_player("refractor.wav", vol);
							refrec_k = true;
						}
						//右で進行方向が左上だったら
						if (obj.direct[num_gim] == -1
							&& ef.vx[num_parent] >= 0 && ef.vy[num_parent] >= 0)
						{
							//反転
							double ft_vx = ef.vx[num_parent];
							// Facing left, id 54 takes bullets with vx ≥ 0 and vy ≥ 0 and swaps
							// them with negation, so (3, 2) becomes (-2, -3), and the angle turns
							// back by π/2.
							ef.vx[num_parent] = -ef.vy[num_parent];
							ef.vy[num_parent] = -ft_vx;
							ef.angle[num_parent] -= Math.PI/2;
							ft_vx = hit.el_vx[num_hit];
							hit.el_vx[num_hit] = -hit.el_vy[num_hit];
							hit.el_vy[num_hit] = -ft_vx;
							ef.x[num_parent] = obj.x[num_gim];
							ef.y[num_parent] = obj.y[num_gim];
							double x_dist = obj.x[cammera_obj] - obj.x[num_gim];
							double y_dist = obj.y[cammera_obj] - obj.y[num_gim];
							radian = Math.Sqrt(x_dist * x_dist + y_dist * y_dist);
							vol = 100 - ((int)radian / 16);
							Action_se_player("refractor.wav", vol);
							refrec_k = true;
						}
					}
					break;
				case 55:
					if (hit.parent_elem[num_hit] == 3)
					{
						// Id 55 handles upward bullets. Facing right it turns vx ≤ 0, vy ≤ 0 by a
						// negated swap, so (-3, -2) becomes (2, 3). Facing left it turns vx ≥ 0,
						// vy ≤ 0 by a plain swap, so (3, -2) becomes (-2, 3). Both branches add
						// π/2 to the angle.
						num_parent = hit.parent[num_hit];
						if (obj.direct[num_gim] == 1
							&& ef.vx[num_parent] <= 0 && ef.vy[num_parent] <= 0)
						{
							//反転
							double ft_vx = ef.vx[num_parent];
							ef.vx[num_parent] = -ef.vy[num_parent];
							ef.vy[num_parent] = -ft_vx;
							ft_vx = hit.el_vx[num_hit];
							hit.el_vx[num_hit] = -hit.el_vy[num_hit];
							hit.el_vy[num_hit] = -ft_vx;
							ef.angle[num_parent] += Math.PI / 2;
							ef.x[num_parent] = obj.x[num_gim];
							ef.y[num_parent] = obj.y[num_gim];
							double x_dist = obj.x[cammera_obj] - obj.x[num_gim];
							double y_dist = obj.y[cammera_obj] - obj.y[num_gim];
							radian = Math.Sqrt(x_dist * x_dist + y_dist * y_dist);
							vol = 100 - ((int)radian / 16);
							Action_se_player("refractor.wav", vol);
							refrec_k = true;
						}
						//右で進行方向が左上だったら
						if (obj.direct[num_gim] == -1
							&& ef.vx[num_parent] >= 0 && ef.vy[num_parent] <= 0)
						{
							//反転
							double ft_vx = ef.vx[num_parent];
							ef.vx[num_parent] = ef.vy[num_parent];
							ef.vy[num_parent] = ft_vx;
							ef.angle[num_parent] += Math.PI/2;
							ft_vx = hit.el_vx[num_hit];
							hit.el_vx[num_hit] = hit.el_vy[num_hit];
							hit.el_vy[num_hit] = ft_vx;
							ef.x[num_parent] = obj.x[num_gim];
							ef.y[num_parent] = obj.y[num_gim];
							double x_dist = obj.x[cammera_obj] - obj.x[num_gim];
							double y_dist = obj.y[cammera_obj] - obj.y[num_gim];
							radian = Math.Sqrt(x_dist * x_dist + y_dist * y_dist);
							vol = 100 - ((int)radian / 16);
							Action_se_player("refractor.wav", vol);
							refrec_k = true;
						}
					}
					break;
				//跳ね返し
				case 52:
					// Id 52 reverses an effect bullet and its hit unless the hit streams or
					// captures. It also makes the gimmick the bullet's new parent, so
					// Action_hit_collide stops skipping the original shooter and skips the gimmick
					// instead.
					if (hit.parent_elem[num_hit] == 3
						&& !hit.stream[num_hit]
						&& !hit.capture[num_hit])
					{
						num_parent = hit.parent[num_hit];
						ef.vx[num_parent] = -ef.vx[num_parent];
						ef.vy[num_parent] = -ef.vy[num_parent];
						hit.el_vx[num_hit] = -hit.el_vx[num_hit];
						hit.el_vy[num_hit] = -hit.el_vy[num_hit];
						ef.parent[num_parent] = num_gim;
						refrec_k = true;
						Action_se_player("banper.wav");
					}
					break;
			}
			return refrec_k;
		}
		//オブジェクトのダメージ処理
		private void Action_damage_deal(int num,int damage,int type)
		{
			// metalresist limits any blow to 1 hp.
			if (obj.metalresist[num])
			{
				obj.hp[num]--;
			}
			else
			{
				obj.hp[num] -= damage;
			}
			// type picks the stagger and sound. Type 0 staggers and sets a 1-frame hit stop, and
			// type 1 staggers only element-1 objects and metalresist element-2 objects. Type 2
			// staggers with the damage_sl sound, and any other value staggers.
			switch (type)
			{
				//よろめく
				case 0:
					obj.stat[num] = 8;
					Action_se_player("damage_2.wav");
					hit_stop_time = 1;
					break;
				//一般ダメージ
				case 1:
					if (obj.element[num] == 1)
					{
						obj.stat[num] = 8;
					}
					if(obj.element[num] == 2 && obj.metalresist[num])
					{
						obj.stat[num] = 8;

					}
					Action_se_player("damage_2.wav");
					break;
				//継続ダメージ（みねうち）
				case 2:
					obj.stat[num] = 8;
					Action_se_player("damage_sl.wav");
					break;
				//未定義
				default:
					obj.stat[num] = 8;
					Action_se_player("damage_2.wav");
					break;
					
			}
			//オブジェクトのカウントを0に
			obj.move_count[num] = 0;
			// Surviving element-1 objects get 30 frames of invincibility counted from 1, and their
			// knockback is left to friction.
			if (obj.element[num] == 1)
			{
				obj.dmgcnt[num] = 1;
				obj.flict[num] = true;	//ノックバックは摩擦で止まる
				//もし死んでなかったら
				if (obj.hp[num] >= 1)
				{
					//一定カウントだけ無敵に
					obj.invinsible[num] = true;
					obj.inv_count[num] = 1;
					obj.inv_limit[num] = 30;
				}
			}
			if (obj.element[num] == 2)
			{
				int id_num = obj.id[num];
				// Boss enemies get invincibility only when their en_data inv_time is at least 1,
				// and it lasts that many frames.
				if(obj.Boss[num] && en_data.inv_time[id_num] >= 1)
				{
					//一定カウントだけ無敵に
					obj.invinsible[num] = true;
					obj.inv_count[num] = 1;
					obj.inv_limit[num] = (short)en_data.inv_time[id_num];
				}
			}
			// This check comes last, so stat 9 overrides any stagger set above.
			if (obj.hp[num] <= 0)
			{
				obj.stat[num] = 9;
			}
		}
		//ギミックの複製
		private void Action_hit_replicate(int num)
		{
			// Records the copied gimmick's id and element, storing ids 18 and 59 as 43 and 58
			// instead. The stored id is then marked in gimmick_copy.
			replicate_id[repslot] = obj.id[num];
			replicate_type = obj.element[num];
			if (replicate_id[repslot] == 18)
			{
				replicate_id[repslot] = 43;
			}
			if (replicate_id[repslot] == 59)
			{
				replicate_id[repslot] = 58;
			}
			//図鑑にコピーを登録させる
			if (!gimmick_copy[replicate_id[repslot]])
			{
				gimmick_copy[replicate_id[repslot]] = true;
			}
		}
		//ライフゲインの処理
		private void Action_life_gain(short num,short life)
		{
			// Only element-1 objects are capped at Player_hp; other objects can gain without
			// limit.
			obj.hp[num] += life;
			//体力が限界値を上回ったら
			if (obj.element[num] == 1 && obj.hp[num] > Player_hp)
			{
				obj.hp[num] = Player_hp;
			}
		}
		//ワープ処理
		private int Action_warp_searcher(int id,int num_gim,int num_obj)
		{
			// Finds the nearest other object with the warp's id by comparing squared distances
			// from num_gim, and returns its index or -1. A position of exactly (0, 0) also means
			// nothing was found, so a candidate lying there counts as absent.
			double close_x = 0	;
			double close_y = 0;
			int num = -1;
			for (int i = 0; i < object_max; i++)
			{
				//idが同じで、ギミックも違っていたら
				if (obj.id[i] == id && i != num_gim)
				{
					//近い物を取得する
					if(close_x == 0 && close_y == 0)
					{
						close_x = obj.x[i];
						close_y = obj.y[i];
						num = i;
					}
					else
					{
						double xsp = close_x - obj.x[num_gim];
						double ysp = close_y - obj.y[num_gim];
						double top_ca = xsp * xsp + ysp * ysp;
						double xssp = obj.x[i] - obj.x[num_gim];
						ysp = obj.y[i] - obj.y[num_gim];
						double cal_ca = xssp * xssp + ysp * ysp;
						if (top_ca > cal_ca)
						{
							close_x = obj.x[i];
							close_y = obj.y[i];
							num = i;
						}
					}
				}
			}
			if(close_x == 0 && close_y == 0)
			{
				//見つからなかった
				num = -1;
			}
			else if (Action_ceiling_checker(num, -1))
			{
				//上に上がったら
				num = -1;
			}
			else
			{
				// The warp is refused when Action_ceiling_checker reports true for the target.
				// Otherwise the mover's bottom is aligned with the target's: with col_y 48 for the
				// mover and 32 for the target, it sits 8 pixels above the target's y.
				obj.x[num_obj] = close_x;
				obj.y[num_obj] = close_y - (obj.col_y[num_obj] - obj.col_y[num]) / 2;
			}
			return num;
		}
		//ステージクリア
		private async void Action_mapmove()
		{
			// Remembers the id of whatever the player carries, or -1, and the player's hp before
			// the reset, so both survive the move.
			if (obj.take_id[current_player] >= 0)
			{
				blingim_id = obj.id[obj.take_id[current_player]];
			}
			else
			{
				blingim_id = -1;
			}
			//プレイヤーのＨＰ保存
			pl_hp = obj.hp[current_player];
			//新マップ
			new_map = true;
			// As an async void method, it returns to its caller at the first await that does not
			// finish at once. The steps after the await run once Action_stage_reset completes.
			next_stage = false;
			//プレイヤー座標リセット（ステージ移動後に行え）
			await Action_stage_reset();
			dramatic_fall = false;
			//一時ハート保存
			if (tempheart_get)
			{
				// tempheart_get is turned into gimheart_get once the move is done.
				tempheart_get = false;
				gimheart_get = true;
			}
			//持たせる生成
			if (blingim_id >= 0)
			{
				// The carried gimmick is recreated on top of the player. With col_y 32 for the
				// gimmick and 48 for the player, it sits (32 + 48 - 16) / 2 = 32 pixels above. Id
				// 50 also becomes phantom_obj facing left, and gravity and velocity are cleared so
				// it stays held.
				int num_g = Action_gimmick_set(blingim_id, 0, 0, gm_data.col_x[blingim_id], gm_data.col_y[blingim_id]);
				obj.take_id[current_player] = num_g;
				obj.carried[num_g] = current_player;
				obj.x[num_g] = obj.x[current_player];
				obj.y[num_g] = obj.y[current_player] - (obj.col_y[num_g] + obj.col_y[current_player] - 16.0) / 2;
				if(blingim_id == 50)
				{
					phantom_obj = num_g;
					obj.direct[num_g] = -1;
				}
				if (gm_data.holdrun[obj.id[num_g]])
				{
					obj.function[num_g] = true;
				}
				obj.gravity[num_g] = false;
				obj.vx[num_g] = 0;
				obj.vy[num_g] = 0;
			}
		}
		//リスタート
		private async void Action_restart()
		{
			//リザルトが描画中なら解除
			if (result_draw == true)
			{
				// During results the restart request is simply dropped.
				map_restart = false;
				return;
			}
			// A type-3 fade that has run 300 counts is treated as finished.
			if (fade_type == 3 && fade_count >= 300) fade_end = true;
			if (fade_end)
			{
				//アーケードは死んだら終わり君
				if (arcade_play && deth_count >= 1)
				{
					// In arcade play any recorded death ends the run with a scene change instead
					// of a restart.
					scene_change = true;
					map_restart = false;
					return;
				}
				// Normal play refills hp to Player_hp, while arcade play keeps the current hp.
				if(!arcade_play)
				{
					pl_hp = Player_hp;
				}
				else
				{
					pl_hp = obj.hp[current_player];
				}
				map_restart = false;
				fade_end = false;
				message_reading = false;
				teroppe_reading = false;
				if (boss_room)
				{
					stage_room = 1;
				}
				//ギミックメモリ初期化
				if (!gimmick_memorie)
				{
					// The copied gimmick is forgotten unless gimmick_memorie is set, and money is
					// halved on every restart.
					replicate_id[repslot] = -1;
				}
				//お金半額
				Money = Money / 2;
				//戻る
				if (save_running)
				{
					// A restart with a saved object sets save_restart, and also save_phantom when
					// that object is the phantom.
					if (save_object != -1)
					{
						save_restart = true;
						if(save_object == phantom_obj)
						{
							save_phantom = true;
						}
					}
				}
				phantom_obj = -1;
				//プレイヤー座標リセット（ステージ移動後に行え）
				await Action_stage_reset();
				// If loading is still set after the reset, the locks stay on and the method exits.
				if (loading) return;
				//ロック解除
				object_stop = false;
				control_stop = false;
				counter_set = false;
			}
			else
			{
				// Without fade_end, the first call starts a fade from the idle type 0 and later
				// calls wait for it to finish.
				if (fade_type == 0) fade_type = 1;
			}
		}
		//ステージ終了
		private void Action_end()
		{
			// Like Action_restart, this must be called repeatedly: the first call starts a fade,
			// and a later call after fade_end does the reset.
			if (fade_end)
			{
				Action_end_reset();
				//オワリ
				return;
			}
			else
			{
				if (fade_type == 0) fade_type = 1;
			}
			C_write("fade_type" + fade_type.ToString() + "\n");
		}
		private void Action_end_reset()
		{
			// Scene 3 is the default target, but arcade play with a death, or back_to_title, goes
			// to scene 0. The stage flags are cleared, pictures are reset for every object slot
			// and Anyst_eraser runs for 32 slots.
			scene = 3;
			if (arcade_play && deth_count >= 1) scene = 0;
			if (back_to_title)
			{
				back_to_title = false;
				scene = 0;
			}
			initialize = false;
			fade_end = false;
			object_stop = false;
			control_stop = false;
			stage_select_back = true;
			result_draw = false;
			scene_change = false;
			message_reading = false;
			teroppe_reading = false;
			for (int i = 0; i < object_max; i++)
			{
				Picture_reset(i);
			}
			for (int i = 0; i < 32; i++)
			{
				Anyst_eraser(i);
			}
		}
		//BGMプレイヤー
		private void Action_sound_player(string name, bool TPF)
		{
			// tpf is passed as PlaySoundMem's third argument, which in DxLib decides whether
			// playback restarts from the top. bgm_vol is scaled by 2.55 to DxLib's 0–255 volume,
			// so 100 gives 255.
			int tpf = 1;
			if (!TPF) tpf = 0;
			int replace_number = bgm_data.Background_music_replace(name);
			double sound_vol = bgm_vol * 2.55;
			//親演奏者
			if (bgm_id != replace_number)
			{
				//前の曲を止めて
				if (bgm_id >= 0) DX.StopSoundMem(bgm_data.handle[bgm_id]);
				//新しい曲を再生させる
				bgm_id = replace_number;
				//音量を変える
				DX.ChangeVolumeSoundMem((int)sound_vol, bgm_data.handle[bgm_id]);
				DX.PlaySoundMem(bgm_data.handle[bgm_id], (int)DX.DX_PLAYTYPE_LOOP, tpf);
			}
			else
			{
				// Asking for the track already selected only updates its volume and never restarts
				// it.
				bgm_id = replace_number;
				DX.ChangeVolumeSoundMem((int)sound_vol, bgm_data.handle[bgm_id]);
			}
		}
		//テスト用explayer
		private void Action_sound_tester(int num, bool TPF)
		{
			int tpf = 1;
			if (!TPF) tpf = 0;
			double sound_vol = bgm_vol * 2.55;
			//親演奏者
			if (bgm_id != num)
			{
				//前の曲を止めて
				if (bgm_id >= 0) DX.StopSoundMem(bgm_data.handle[bgm_id]);
				//新しい曲を再生させる
				bgm_id = num;
				//音量を変える
				DX.ChangeVolumeSoundMem((int)sound_vol, bgm_data.handle[bgm_id]);
				DX.PlaySoundMem(bgm_data.handle[bgm_id], (int)DX.DX_PLAYTYPE_LOOP, tpf);
			}
			else
			{
				// Asking the tester for the current track toggles it: a stopped track starts again
				// and a playing one stops.
				if(DX.CheckSoundMem(bgm_data.handle[bgm_id]) == 0)
				{
					DX.ChangeVolumeSoundMem((int)sound_vol, bgm_data.handle[bgm_id]);
					DX.PlaySoundMem(bgm_data.handle[bgm_id], DX.DX_PLAYTYPE_LOOP, tpf);
				}
				else
				{
					DX.StopSoundMem(bgm_data.handle[bgm_id]);
				}
			}
			bgm_id = num;
		}
		//BGM単発
		private void Action_single_player(string name, bool TPF)
		{
			int tpf = 1;
			if (!TPF) tpf = 0;
			int replace_number = bgm_data.Background_music_replace(name);
			double sound_vol = bgm_vol * 2.55;
			//親演奏者
			if (bgm_id != replace_number)
			{
				//前の曲を止めて
				if (bgm_id >= 0) DX.StopSoundMem(bgm_data.handle[bgm_id]);
				//新しい曲を再生させる
				bgm_id = replace_number;
				//音量を変える
				DX.ChangeVolumeSoundMem((int)sound_vol, bgm_data.handle[bgm_id]);
				// Works like the looping player, except the new track plays once in the
				// background.
				DX.PlaySoundMem(bgm_data.handle[bgm_id], DX.DX_PLAYTYPE_BACK, tpf);
			}
			else
			{
				bgm_id = replace_number;
				DX.ChangeVolumeSoundMem((int)sound_vol, bgm_data.handle[bgm_id]);
			}
		}
		//単発サウンドプレイヤー
		private void Action_se_player(string name)
		{
			// Plays at a chain volume of 100.
			Action_se_player(name, 100);
		}
		private void Action_se_player(string name, double _exp)
		{
			int num;
			num = se_data.Soundeffect_replace(name);
			if (num == -1) return;
			// se_data.vol is divided by 10000 and _exp by 100. With se_vol 100, vol 10000 and _exp
			// 50, the result is (int)(100 × 2.55 × 1 × 0.5) = 127. Unknown names return without
			// sound.
			double sound_vol = (double)se_data.vol[num] / 10000d;
			double chain_vol = _exp / 100d;
			DX.ChangeVolumeSoundMem((int)((double)se_vol * 2.55d * sound_vol * chain_vol), se_data.handle[num]);
			DX.PlaySoundMem(se_data.handle[num], DX.DX_PLAYTYPE_BACK);
		}
		//SEループ再生
		private void Action_se_loop(string name)
		{
			int num;
			num = se_data.Soundeffect_replace(name);
			// Loop and stop both ignore names that Soundeffect_replace does not find.
			if (num == -1) return;
			DX.PlaySoundMem(se_data.handle[num], DX.DX_PLAYTYPE_LOOP);
		}
		//効果音の停止
		private void Action_se_stop(string name)
		{
			int num;
			num = se_data.Soundeffect_replace(name);
			if (num == -1) return;
			DX.StopSoundMem(se_data.handle[num]);
		}
		//クリアレコーダー
		private void Action_clear_recoder()
		{
			if (arcade_play) return;
			// Records a clear outside arcade play under a flat stage index, stage_cursor plus the
			// area's stage_ini offset. Resources sum material slots 1 to 4, leaving slot 0 out.
			int num = stage_cursor + stage_ini[area_cursor];
			resource = 0;
			for (int i = 1; i < 5; i++)
			{
				resource += mat.material_num[i];
			}
			if (resource > recode_resource[num])
			{
				recode_resource[num] = resource;
			}
			stage_clear[num] = true;
			// Fewer deaths always replace the stored life, while equal deaths replace it only when
			// more hp remains.
			if (recode_deth[num] > deth_count)
			{
				recode_life[num] = obj.hp[current_player];
				recode_deth[num] = deth_count;
			}
			//もしクリアしたのがノーデスだった時、1度もデスしていなかったらライフが違ったらライフを保存させる
			else if (recode_deth[num] == deth_count && recode_life[num] < obj.hp[current_player])
			{
				recode_life[num] = obj.hp[current_player];
				recode_deth[num] = deth_count;
			}
			//方向
			if (recode_direct[num] > g_direct)
			{
				// Direction and time keep the lowest value seen, and the whole save file is
				// written after every clear.
				recode_direct[num] = (int)g_direct;
			}
			//時間
			if (recode_time[num] > clear_time)
			{
				recode_time[num] = clear_time;
			}
			Save_datasave("save_" + file_cy.ToString() + ".sav");
		}
		//メニューを開く
		private void Action_menu_open()
		{
			// Only a press on this exact frame opens the menu, and never while a restart is
			// pending. fade_type 8 with count 0 starts the dimming.
			if (trigger[DX.KEY_INPUT_S] == 1 && !map_restart)
			{
				//決定音
				Action_se_player("decide.wav");
				//画面を沈める
				fade_type = 8;
				fade_count = 0;
			}
		}
		//イベントアクション
		private void Event_general()
		{
			// Effects and event playback run on every frame, whether or not an event is active.
			Action_event_effecter();
			Action_event_play();
			//イベントが演奏中なら
			if (event_run)
			{
				//イベントスキップ押されたら
				if (event_skip && trigger[Key_cancel[decan_reverse]] == 1)
				{
					//イベントの終了
					Event_stage_end();
					// Skip and next share the cancel key chosen by decan_reverse, and both clear
					// the wait timer.
					wait_timer = 0;
					wait_limit = 0;
				}
				//ネクストイベント
				if (event_next && trigger[Key_cancel[decan_reverse]] == 1)
				{
					Event_next_stage();
					wait_timer = 0;
					wait_limit = 0;
				}
				//.iniに待機時間が書かれていたら
				if (wait_limit >= 1)
				{
					//タイマーが制限を超えたら
					if (wait_limit <= wait_timer)
					{
						// wait_timer is checked before it is incremented: with wait_limit 3 and
						// the timer at 0, event_read is set on the fourth frame. The timer keeps
						// counting until skip or next resets it.
						event_read = true;
						wait_limit = 0;
					}
					//制限に達していない場合合は
					wait_timer++;
					C_write("wait" + wait_timer.ToString() + "/" + wait_limit.ToString() + "\n");
				}
				else
				{
					//.iniの種別が-1以上だったら
					//マップ移動
					if (type_event >= 0)
					{
						// A type_event of 0 or higher runs Event_type_excute, and otherwise
						// Event_excute runs. Message and selector handling run only on frames with
						// no pending wait.
						Event_type_excute();
					}
					else
					{
						//.iniを読みだして実行させる
						Event_excute();
					}
					//メッセージ遅延処理
					message_controll();
					//セレクトイベント
					selector_controll();
				}
			}
		}
		//エフェクト関連
		private void Action_event_effecter()
		{
			// Gives each object with addeffect 1 one looping effect with blend_pal 128, drawn
			// behind it and following it. Storing the effect in child_ef[i, 0] keeps it from being
			// created again.
			for(int i = 0; i < object_max; i++)
			{
				if(obj.addeffect[i] >0  && obj.addeffect[i] == 1 && obj.child_ef[i,0] == -1)
				{
					int num_ef = Action_effect_appear(i, "Energy_ball_2.png", 0, 0.0, 0.0, 0, 0, -1);
					ef.follow[num_ef] = true;
					ef.aniloop[num_ef] = true;
					ef.loop_max[num_ef] = 1;
					ef.blender[num_ef] = 1;
					ef.blend_pal[num_ef] = 128;
					ef.front[num_ef] = false;
					obj.child_ef[i, 0] = num_ef;
				}
			}
		}
	}
}
