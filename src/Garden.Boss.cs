/*
 * Runs per-call state machines for four objects in the shared obj arrays, each addressed by its
 * slot index num. Each routine switches on obj.order_line[num] as the current step and moves on by
 * comparing obj.wait_cnt and obj.move_count against thresholds. These routines reset those
 * counters but never increment them, so a step advances only if the counters change between calls.
 * Steps set obj.stat, velocities and flags, spawn gimmicks, effects and hitboxes through shared
 * Action_* helpers, and play sounds. Action_osprey also keeps two wing effects in obj.child_ef and
 * drives the shared wind_set and wind_direct fields.
 */
using System;

namespace Gardener
{
	partial class Garden
	{
		/// <summary>
		/// ショッピングモール
		/// </summary>
		/// <param name="num"></param>
		void Action_shoppingmole(int num)
		{
			// Signed horizontal gap to the current player: a negative value means the player is to
			// the left. It is read once per call, so any facing set from it uses this call's
			// positions.
			double diff_x = obj.x[current_player] - obj.x[num];
			// The trigger distance comes from per-id enemy data, looked up by obj.id rather than
			// by slot.
			int close_d = en_data.close_dir[obj.id[num]];

			switch (obj.order_line[num])
			{
				case 0://揺れる
					// stat is set only at wait_cnt 1, so later calls in this step leave it alone.
					if (obj.wait_cnt[num] == 1)
					{
						obj.stat[num] = 46;
					}
					// Zeroing move_count on every call here means step 1 always starts counting
					// from zero.
					obj.move_count[num] = 0;

					if (obj.wait_cnt[num] == 60)
					{
						obj.order_line[num]++;
					}
					break;
				case 1:
					// Waits for move_count to reach 30 after step 0 ends, then switches to stat
					// 47.
					if (obj.move_count[num] >= 30)
					{
						obj.stat[num] = 47;
						obj.move_count[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 2://旗るの待ち
					// Waits until the player is within close_d horizontally. For example, with
					// close_d 96, a player 80 away on either side triggers it.
					if (Math.Abs(diff_x) <= close_d)
					{
						obj.stat[num] = 48;
						obj.move_count[num] = 0;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 3:
					// After move_count reaches 9, switches to stat 5 and sets order_name to
					// "jump". wait_cnt is zeroed so step 4 can clear the name when wait_cnt
					// reaches 1.
					if (obj.move_count[num] >= 9)
					{
						obj.stat[num] = 5;
						obj.move_count[num] = 0;
						obj.order_name[num] = "jump";
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 4:
					// order_name is cleared once, at wait_cnt 1, so "jump" is only held until
					// then.
					if (obj.wait_cnt[num] == 1)
					{
						obj.order_name[num] = "";

					}
					// Attack range is half of close_d using integer division; for example, close_d
					// 65 gives 32.
					if (Math.Abs(diff_x) <= close_d / 2)
					{
						obj.stat[num] = 49;
						obj.move_count[num] = 0;
						obj.wait_cnt[num] = 0;

						// Faces the player. A diff_x of exactly 0 counts as the player being to
						// the right.
						if (diff_x < 0)
						{
							obj.direct[num] = -1;
						}
						else
						{
							obj.direct[num] = 1;
						}
						Action_se_player("swing.wav");
						obj.order_line[num]++;
					}
					break;
				case 5:
					// At wait_cnt 30, stat leaves 49, so the strike block below can no longer fire
					// in this pass. move_count is also zeroed here.
					if (obj.wait_cnt[num] == 30)
					{
						obj.stat[num] = 0;
						obj.move_count[num] = 0;
					}
					if (obj.wait_cnt[num] == 120)
					{
						obj.wait_cnt[num] = 0;
						obj.order_line[num] = 4;
					}
					if (obj.stat[num] == 49)
					{
						// The strike fires once, when move_count hits 20 while stat is still 49.
						if (obj.move_count[num] == 20)
						{
							if (diff_x < 0)
							{
								obj.direct[num] = -1;
							}
							else
							{
								obj.direct[num] = 1;
							}

							// Starts a lunge of 2 per call toward the player. It is stopped when
							// move_count reaches 24, four counts later.
							obj.vx[num] = 2.0 * obj.direct[num];

							// Spawns the slash effect 8 ahead of the object and stores its index
							// in child_ef slot 0. The hitbox below is attached to that effect
							// index.
							int ef_n = Action_beffect_appear(
								num, "slash_5.png", 0,
								obj.x[num] + 8.0 * obj.direct[num], obj.y[num], 24.0 * obj.direct[num], 0.0, obj.direct[num],
								"", "zanzo", "wave.png", true, true);

							obj.child_ef[num, 0] = ef_n;
							ef.aniloop[ef_n] = true;
							ef.loop_max[ef_n] = 10;

							ef.blender[ef_n] = 1;
							ef.blend_pal[ef_n] = 192;

							// The hitbox is tied to the slash effect, with el_vx set to 10 in the
							// facing direction and el_vy set to -5.
							int hit_n = Action_hit_appear(
								obj.element[num], ef_n, 3, 0.0, 0.0, 64.0, 32.0, 12);

							hit.el_vx[hit_n] = 10.0 * obj.direct[num];
							hit.el_vy[hit_n] = -5.0;

							// inv_count and inv_limit are set to 1 and 10 at the moment of the
							// strike.
							obj.inv_count[num] = 1;
							obj.inv_limit[num] = 10;

							Action_se_player("beat.wav");
						}
					}
					if (obj.move_count[num] == 24)
					{
						obj.vx[num] = 0.0;
					}
					break;
			}
		}

		/// <summary>
		/// 芝刈り
		/// </summary>
		/// <param name="num"></param>
		void Action_shibakari(int num)
		{
			double diff_x = obj.x[current_player] - obj.x[num];
			int close_d = en_data.close_dir[obj.id[num]];

			switch (obj.order_line[num])
			{
				case 0://旗るの待ち
					// Walks at 1 per call in the facing direction until the player comes within
					// close_d, then stops and plays the jump sound.
					if (Math.Abs(diff_x) <= close_d)
					{
						obj.stat[num] = 46;
						obj.move_count[num] = 0;
						obj.wait_cnt[num] = 0;
						Action_se_player("jump.wav");

						obj.vx[num] = 0.0;
						obj.order_line[num]++;
					}
					else
					{
						obj.vx[num] = 1.0 * obj.direct[num];
					}
					break;
				case 1:
					// Sets stat 47 at wait_cnt 16. At 40 the step ends with vy zeroed.
					if (obj.wait_cnt[num] == 16)
					{
						obj.stat[num] = 47;
						obj.move_count[num] = 0;
					}
					if (obj.wait_cnt[num] >= 40)
					{
						obj.stat[num] = 48;
						obj.move_count[num] = 0;
						obj.wait_cnt[num] = 0;
						obj.vy[num] = 0.0;
						obj.order_line[num]++;
					}
					break;
				case 2:
					// move_count was zeroed on entering this step, so the gimmick is spawned only
					// once, when move_count reaches 1.
					if (obj.move_count[num] == 1)
					{
						int gm_id = 44;
						// Gimmick 44 is placed 64 ahead in the facing direction with its data
						// width and half its data height. It is then thrown up with vy -5 under
						// gravity.
						int gs_n = Action_gimmick_set(gm_id, obj.x[num] + 64.0 * obj.direct[num], obj.y[num],
							gm_data.col_x[gm_id], gm_data.col_y[gm_id] / 2);

						obj.direct[gs_n] = obj.direct[num];
						obj.function[gs_n] = true;
						obj.gravity[gs_n] = true;
						obj.vy[gs_n] = -5.0;

						Action_se_player("metal.wav");
					}

					if (obj.wait_cnt[num] >= 45)
					{
						// After wait_cnt reaches 45, turns to face the player before walking again
						// in step 3.
						if (diff_x < 0)
						{
							obj.direct[num] = -1;
						}
						else
						{
							obj.direct[num] = 1;
						}

						obj.stat[num] = 0;
						obj.move_count[num] = 0;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 3:
					// Walks in the chosen facing until wait_cnt reaches 120, then goes back to
					// step 0. wait_cnt is not reset here; step 0 only zeroes it when it triggers.
					if (obj.wait_cnt[num] >= 120)
					{
						obj.order_line[num] = 0;
					}
					else
					{
						obj.vx[num] = 1.0 * obj.direct[num];
					}
					break;
			}
		}

		/// <summary>
		/// オスプレイ
		/// </summary>
		/// <param name="num"></param>
		void Action_osprey(int num)
		{
			double[] part;
			int blend;

			// When hp first drops to 20 or less, clamps hp to 20 and jumps to step 9, turning off
			// the wind and calling Action_block_conducter(13, 5). Final_attack limits this to one
			// time.
			if (obj.hp[num] <= 20 && obj.Final_attack[num] == false)
			{
				obj.hp[num] = 20;
				obj.order_line[num] = 9;
				obj.Final_attack[num] = true;

				wind_set = false;
				obj.wait_cnt[num] = 0;
				Action_block_conducter(13, 5);
			}

			// blend loops over the two wing slots. For each wing that exists, whenever its
			// ef.flame is a multiple of 4, anima_id toggles within its even/odd pair, e.g. 4 to 5
			// and 5 to 4. Wings replaced later in this call are only toggled from the next call
			// on.
			for (blend = 0; blend < 2; blend++)
			{
				int n = obj.child_ef[num, blend];

				if (n != -1 && ef.flame[n] % 4 == 0)
				{
					if (ef.anima_id[n] % 2 == 1)
					{
						ef.anima_id[n]--;
					}
					else
					{
						ef.anima_id[n]++;
					}
				}
			}

			// This second threshold is checked after the first, and both share Final_attack, so
			// only one of them ever fires. A drop from 35 to 15 in one call is caught by the first
			// and clamped to 20; a drop to 25 is caught here and clamped to 30.
			if (obj.hp[num] <= 30 && obj.Final_attack[num] == false)
			{
				obj.hp[num] = 30;
				obj.order_line[num] = 9;
				obj.Final_attack[num] = true;

				wind_set = false;
				obj.wait_cnt[num] = 0;
				Action_block_conducter(13, 5);
			}

			switch (obj.order_line[num])
			{
				case 0:
					// Creates both wing effects at frame 0 and moves on within the same call. The
					// right wing gets ef.front set to false.
					obj.stat[num] = 46;
					obj.move_count[num] = 0;
					obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 0, 999, -19.0, 0.0, 1);
					obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 0, 999, 24.0, 0.0, 1);
					ef.front[obj.child_ef[num, 1]] = false;
					obj.order_line[num]++;
					break;
				case 1:
					// Waits until move_count reaches 80, then plays the propeller sound, sets stat
					// 0 and stops vertical motion.
					if (obj.move_count[num] >= 80)
					{
						Action_se_player("properun.wav");

						obj.stat[num] = 0;
						obj.vy[num] = 0.0;
						obj.move_count[num] = 0;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 2:
					if (obj.wait_cnt[num] >= 40)
					{
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 3:
					// At wait_cnt 1, the wings are replaced with frame 4 versions offset by -8.
					// Every wing replacement first disposes any slot that is not -1.
					if (obj.wait_cnt[num] == 1)
					{
						obj.stat[num] = 46;
						obj.move_count[num] = 0;

						Action_se_player("tweet.wav");

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 4, 999, -19.0, -8.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 4, 999, 24.0, -8.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
					}

					// On wait_cnt 1 to 4, one gimmick 45 is thrown per call from 64 ahead. All
					// four get vy -8, with vx of 2, 4, 10 and 12 times direct, so they spread out.
					if (1 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 4)
					{
						double vx = 2.0 * obj.direct[num], vy = -8.0;
						if (obj.wait_cnt[num] == 2)
						{
							vx = 4.0 * obj.direct[num];
						}
						if (obj.wait_cnt[num] == 3)
						{
							vx = 10.0 * obj.direct[num];
						}
						if (obj.wait_cnt[num] == 4)
						{
							vx = 12.0 * obj.direct[num];
						}

						int gm_id = 45, gm_n = Action_gimmick_set(gm_id,
							obj.x[num] + 64 * obj.direct[num], obj.y[num], gm_data.col_x[gm_id], gm_data.col_y[gm_id]);

						obj.vx[gm_n] = vx;
						obj.vy[gm_n] = vy;

						obj.function[gm_n] = true;
						obj.gravity[gm_n] = true;
					}

					// At wait_cnt 40, the wings return to the frame 0 layout used in step 0.
					if (obj.wait_cnt[num] >= 40)
					{
						obj.stat[num] = 0;
						obj.move_count[num] = 0;

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 0, 999, -19.0, 0.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 0, 999, 24.0, 0.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 4:
					// After 80 more, ghost is set to true before step 5.
					if (obj.wait_cnt[num] >= 80)
					{
						obj.ghost[num] = true;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 5://左から突進する
					// Step 5 has two variants. Without gravity it charges straight away. With
					// gravity, which is set by the landing in step 14, it first jumps with vy -15
					// and then charges left from wait_cnt 20.
					if (!obj.gravity[num])
					{
						if (obj.wait_cnt[num] == 1)
						{
							obj.stat[num] = 47;
							obj.move_count[num] = 0;
							obj.invinsible[num] = true;

							Action_se_player("swing.wav");

							for (blend = 0; blend < 2; blend++)
							{
								if (obj.child_ef[num, blend] != -1)
								{
									Action_effect_dispose(obj.child_ef[num, blend]);
								}
							}
							obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 2, 999, -16.0, 8.0, 1);
							obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 2, 999, 16.0, -5.0, 1);
							ef.front[obj.child_ef[num, 1]] = false;
						}
						// On each of ten calls, adds 2 times direct to vx and 0.5 to vy; for
						// example, vx goes from 0 to 20 when facing right.
						if (1 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 10)
						{
							obj.vx[num] += 2.0 * obj.direct[num];
							obj.vy[num] += 0.5;
						}
						// At wait_cnt 60, warps to x 950 if direct is 1 or to -96 if direct is -1;
						// any other direct leaves x unchanged. y is set to 48 for step 6.
						if (obj.wait_cnt[num] >= 60)
						{
							if (obj.direct[num] == 1)
							{
								obj.x[num] = 950.0;
							}
							if (obj.direct[num] == -1)
							{
								obj.x[num] = -96.0;
							}
							obj.y[num] = 48.0;
							obj.vx[num] = 0.0;
							obj.vy[num] = 0.0;
							obj.wait_cnt[num] = 0;
							obj.order_line[num]++;
						}
					}
					else
					{
						if (obj.wait_cnt[num] == 1)
						{
							obj.stat[num] = 0;
							obj.move_count[num] = 0;
							obj.invinsible[num] = true;
							obj.direct[num] = -1;
							obj.vy[num] = -15.0;

							Action_se_player("jump.wav");

							for (blend = 0; blend < 2; blend++)
							{
								if (obj.child_ef[num, blend] != -1)
								{
									Action_effect_dispose(obj.child_ef[num, blend]);
								}
							}
							obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 4, 999, -16.0, 8.0, 1);
							obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 4, 999, 16.0, -5.0, 1);
							ef.front[obj.child_ef[num, 1]] = false;
						}

						if (obj.wait_cnt[num] == 20)
						{
							obj.stat[num] = 47;
							obj.move_count[num] = 0;
							obj.invinsible[num] = true;
							obj.direct[num] = -1;

							Action_se_player("swing.wav");

							for (blend = 0; blend < 2; blend++)
							{
								if (obj.child_ef[num, blend] != -1)
								{
									Action_effect_dispose(obj.child_ef[num, blend]);
								}
							}
							obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 2, 999, -16.0, 8.0, 1);
							obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 2, 999, 16.0, -5.0, 1);
							ef.front[obj.child_ef[num, 1]] = false;
						}

						// Over the eleven calls from 20 to 30, each adds -2 to vx (direct was
						// forced to -1) while vy is held at 0.
						if (20 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 30)
						{
							obj.vx[num] += 2.0 * obj.direct[num];
							obj.vy[num] = 0.0;
						}
						if (obj.wait_cnt[num] >= 60)
						{
							if (obj.direct[num] == 1)
							{
								obj.x[num] = 950.0;
							}
							if (obj.direct[num] == -1)
							{
								obj.x[num] = -96.0;
							}
							obj.y[num] = 48.0;
							obj.vx[num] = 0.0;
							obj.vy[num] = 0.0;
							obj.wait_cnt[num] = 0;
							obj.order_line[num]++;

							// gravity is cleared only here, at the end, so the branch choice stays
							// the same for the whole step.
							obj.gravity[num] = false;
						}
					}
					break;
				case 6://右から突進する
					if (obj.wait_cnt[num] == 1)
					{
						obj.stat[num] = 47;
						obj.move_count[num] = 0;
						// direct is reversed so the object charges back from the side it was
						// warped to.
						obj.direct[num] = obj.direct[num] * -1;

						Action_se_player("swing.wav");

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 2, 999, -16.0, 8.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 2, 999, 16.0, -5.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
					}
					if (1 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 10)
					{
						obj.vx[num] += 2.0 * obj.direct[num];
						obj.vy[num] += 0.5;
					}
					// At wait_cnt 60 the charge ends: invinsible is cleared, the wings are reset,
					// and a random side is picked, either x 720 facing left or x 128 facing right.
					if (obj.wait_cnt[num] == 60)
					{
						obj.stat[num] = 0;
						obj.move_count[num] = 0;
						obj.invinsible[num] = false;

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 0, 999, -19.0, 0.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 0, 999, 24.0, 0.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;

						obj.vx[num] = 0.0;
						obj.vy[num] = 0.0;
						int id = rand.Next(2);
						if (id == 0)
						{
							obj.move_stx[num] = 720.0;
							obj.direct[num] = -1;
						}
						if (id == 1)
						{
							obj.move_stx[num] = 128.0;
							obj.direct[num] = 1;
						}
						obj.move_sty[num] = -64.0;
						obj.move_eny[num] = 102.0;
						obj.x[num] = obj.move_stx[num];
						obj.y[num] = obj.move_sty[num];
						// Accel_culcurater gets the start point, the end point and 20 steps.
						// part[1] and part[3] are kept as move_ivy and move_acy for Accel_mover.
						part = Accel_culcurater(
							obj.move_stx[num], obj.move_sty[num], obj.move_stx[num], obj.move_eny[num], 20);
						obj.move_ivy[num] = part[1];
						obj.move_acy[num] = part[3];
					}
					if (61 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 80)
					{
						// wait_cnt values 61 to 80 map to steps 1 to 20 of the path that takes y
						// from -64 to 102.
						obj.y[num] = Accel_mover(obj.move_sty[num], obj.move_ivy[num], obj.move_acy[num], obj.wait_cnt[num] - 60);
					}
					// Snaps y to the exact end value once the path is done.
					if (obj.wait_cnt[num] == 81)
					{
						obj.y[num] = obj.move_eny[num];
						obj.vy[num] = 0.0;
						obj.gravity[num] = false;
					}
					// At wait_cnt 120, ghost is cleared and the wind step 7 begins.
					if (obj.wait_cnt[num] >= 120)
					{
						obj.ghost[num] = false;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 7:
					// Turns on the shared wind in the facing direction and sets heavy. wind_set
					// stays true until wait_cnt 240 or until the hp threshold clears it.
					if (obj.wait_cnt[num] == 1)
					{
						obj.stat[num] = 0;
						obj.move_count[num] = 0;
						obj.heavy[num] = true;

						Action_se_player("windy.wav");
						wind_set = true;
						wind_direct = obj.direct[num];

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 6, 999, -16.0, 16.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 0, 999, 24.0, 0.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
					}
					// While hp is 80 or less, gimmick 32 spawns at wait_cnt 1, 61, 121 and 181, at
					// y from 32 to 320 (rand.Next(10)+1 times 32).
					if (obj.wait_cnt[num] % 60 == 1 && obj.hp[num] <= 80)
					{
						int y = rand.Next(10) + 1, gm_id = 32, gm_n;
						double x = 806.0;

						// Spawn x is 0 when wind_direct is 1 and 806 otherwise.
						if (wind_direct == 1)
						{
							x = 0.0;
						}

						gm_n = Action_gimmick_set(gm_id, x, y * 32, gm_data.col_x[gm_id], gm_data.col_y[gm_id]);
						obj.direct[gm_n] = obj.direct[num];
						obj.ghost[gm_n] = true;
					}
					// While hp is 50 or less, an extra gimmick 32 spawns at wait_cnt 31 and 151,
					// at y from 32 to 256, with vx of 2 times direct.
					if (obj.wait_cnt[num] % 120 == 31 && obj.hp[num] <= 50)
					{
						int y = rand.Next(8) + 1, gm_id = 32, gm_n;
						double x = 806.0;

						if (wind_direct == 1)
						{
							x = 0.0;
						}

						gm_n = Action_gimmick_set(gm_id, x, y * 32, gm_data.col_x[gm_id], gm_data.col_y[gm_id]);
						obj.direct[gm_n] = obj.direct[num];
						obj.vx[gm_n] = 2 * obj.direct[num];
						obj.ghost[gm_n] = true;
					}
					// While hp is 80 or less, gimmick 16 appears once, at wait_cnt 91, with
					// gravity off. 91 is the only value below 240 that leaves 91 modulo 240.
					if (obj.wait_cnt[num] % 240 == 91 && obj.hp[num] <= 80)
					{
						int y = rand.Next(10) + 1, gm_id = 16, gm_n;
						double x = 806.0;

						if (wind_direct == 1)
						{
							x = 0.0;
						}

						gm_n = Action_gimmick_set(gm_id, x, y * 32, gm_data.col_x[gm_id], gm_data.col_y[gm_id]);
						obj.ghost[gm_n] = true;
						obj.gravity[gm_n] = false;
					}
					// At wait_cnt 240 the wind stops and the wings go back to frame 0.
					if (obj.wait_cnt[num] >= 240)
					{
						wind_set = false;

						obj.stat[num] = 0;
						obj.move_count[num] = 0;

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 0, 999, -19.0, 0.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 0, 999, 24.0, 0.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 8:
					// After 40 more, heavy is cleared and the loop restarts at step 3. Steps 3 to
					// 8 repeat until the hp threshold sends the object to step 9.
					if (obj.wait_cnt[num] >= 40)
					{
						obj.heavy[num] = false;
						obj.wait_cnt[num] = 0;
						obj.order_line[num] = 3;
					}
					break;
				case 9:
					// At wait_cnt 20 the object stops, and a 20-step path is set from the current
					// position up to y -64. The path is followed over wait_cnt 21 to 40.
					if (obj.wait_cnt[num] == 20)
					{
						obj.stat[num] = 0;
						obj.move_count[num] = 0;
						obj.invinsible[num] = false;

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 0, 999, -19.0, 0.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 0, 999, 24.0, 0.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
						obj.vx[num] = 0.0;
						obj.vy[num] = 0.0;

						obj.move_stx[num] = obj.x[num];
						obj.direct[num] = -1;
						obj.move_sty[num] = obj.y[num];
						obj.move_eny[num] = -64.0;
						part = Accel_culcurater(
							obj.move_stx[num], obj.move_sty[num], obj.move_stx[num], obj.move_eny[num], 20);
						obj.move_ivy[num] = part[1];
						obj.move_acy[num] = part[3];
					}
					if (21 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 40)
					{
						obj.y[num] = Accel_mover(obj.move_sty[num], obj.move_ivy[num], obj.move_acy[num], obj.wait_cnt[num] - 20);
					}
					// At wait_cnt 60 it is placed at x 720, y -64 facing left. It then moves to y
					// 102 over wait_cnt 61 to 80 and is snapped there at 81.
					if (obj.wait_cnt[num] == 60)
					{
						obj.stat[num] = 0;
						obj.move_count[num] = 0;
						obj.invinsible[num] = false;

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 0, 999, -19.0, 0.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 0, 999, 24.0, 0.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
						obj.vx[num] = 0.0;
						obj.vy[num] = 0.0;

						obj.move_stx[num] = 720.0;
						obj.direct[num] = -1;
						obj.move_sty[num] = -64.0;
						obj.move_eny[num] = 102.0;
						obj.x[num] = obj.move_stx[num];
						obj.y[num] = obj.move_sty[num];
						part = Accel_culcurater(
							obj.move_stx[num], obj.move_sty[num], obj.move_stx[num], obj.move_eny[num], 20);
						obj.move_ivy[num] = part[1];
						obj.move_acy[num] = part[3];
					}
					if (61 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 80)
					{
						obj.y[num] = Accel_mover(obj.move_sty[num], obj.move_ivy[num], obj.move_acy[num], obj.wait_cnt[num] - 60);
					}
					if (obj.wait_cnt[num] == 81)
					{
						obj.y[num] = obj.move_eny[num];
						obj.vy[num] = 0.0;
					}
					// At wait_cnt 100 it takes the raised-wing pose with the tweet sound. At 140
					// it moves to step 10.
					if (obj.wait_cnt[num] == 100)
					{
						obj.stat[num] = 46;
						obj.move_count[num] = 0;

						Action_se_player("tweet.wav");

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 4, 999, -19.0, -8.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 4, 999, 24.0, -8.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
					}
					if (obj.wait_cnt[num] >= 140)
					{
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 10://左上から降下１
					// First pass: sets invinsible and ghost, and vx ramps by 2 times direct over
					// ten calls.
					if (obj.wait_cnt[num] == 1)
					{
						obj.stat[num] = 47;
						obj.move_count[num] = 0;
						obj.invinsible[num] = true;
						obj.ghost[num] = true;

						Action_se_player("swing.wav");

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 2, 999, -16.0, 8.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 2, 999, 16.0, -5.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
					}
					if (1 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 10)
					{
						obj.vx[num] += 2.0 * obj.direct[num];
					}
					// Drops gimmick 45 32 above itself at wait_cnt 1, 6, 11, 16, 21, 26 and 31,
					// seven in all. Each one is launched with vy -5.
					if (obj.wait_cnt[num] % 5 == 1 && obj.wait_cnt[num] <= 35)
					{
						int gm_id = 45, gm_n = Action_gimmick_set(gm_id,
							obj.x[num], obj.y[num] - 32.0, gm_data.col_x[gm_id], gm_data.col_y[gm_id]);

						obj.vy[gm_n] = -5.0;
						obj.function[gm_n] = true;
						obj.gravity[gm_n] = true;
					}
					// At wait_cnt 60 it warps by direct as in step 5 and reverses direct, so step
					// 11 crosses the other way.
					if (obj.wait_cnt[num] >= 60)
					{
						if (obj.direct[num] == 1)
						{
							obj.x[num] = 950.0;
						}
						if (obj.direct[num] == -1)
						{
							obj.x[num] = -96.0;
						}
						obj.direct[num] = obj.direct[num] * -1;
						obj.y[num] = 48.0;
						obj.vx[num] = 0.0;
						obj.vy[num] = 0.0;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 11:
				// Steps 11 and 12 share this code: vx ramps by 3 times direct, drops continue
				// every 5 wait_cnt values while x is 16 or more, and the pass ends at 40.
				// invinsible is left as step 10 set it.
				case 12://左上から降下２
					if (obj.wait_cnt[num] == 1)
					{
						obj.stat[num] = 47;
						obj.move_count[num] = 0;
						obj.ghost[num] = true;

						Action_se_player("swing.wav");

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 2, 999, -16.0, 8.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 2, 999, 16.0, -5.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
					}
					if (1 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 10)
					{
						obj.vx[num] += 3.0 * obj.direct[num];
					}
					if (obj.wait_cnt[num] % 5 == 1 && obj.x[num] >= 16)
					{
						int gm_id = 45, gm_n = Action_gimmick_set(gm_id,
							obj.x[num], obj.y[num] - 32.0, gm_data.col_x[gm_id], gm_data.col_y[gm_id]);

						obj.vy[gm_n] = -5.0;
						obj.function[gm_n] = true;
						obj.gravity[gm_n] = true;
					}
					if (obj.wait_cnt[num] >= 40)
					{
						// Only step 12 moves to x 427, y -96. Step 11 warps by direct and
						// reverses, as step 10 does.
						if (obj.order_line[num] == 12)
						{
							//画面上に戻る
							obj.x[num] = 427.0;
							obj.y[num] = -96.0;
						}
						else
						{
							if (obj.direct[num] == 1)
							{
								obj.x[num] = 950.0;
							}
							if (obj.direct[num] == -1)
							{
								obj.x[num] = -96.0;
							}
							obj.direct[num] = obj.direct[num] * -1;
							obj.y[num] = 48.0;
						}
						obj.vx[num] = 0.0;
						obj.vy[num] = 0.0;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 13://待機
					// Pauses for 40 before step 14.
					if (obj.wait_cnt[num] >= 40)
					{
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 14:
					// Both wing slots use Wing-R.png, mirrored by the last argument (-1 and 1) at
					// ±28. ef.front is not changed here.
					if (obj.wait_cnt[num] == 1)
					{
						obj.stat[num] = 48;
						obj.move_count[num] = 0;
						obj.ghost[num] = false;

						Action_se_player("swing.wav");

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-R.png", 6, 999, -28.0, 2.0, -1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 6, 999, 28.0, 2.0, 1);
						obj.vx[num] = 0.0;
						obj.vy[num] = 0.0;

						obj.move_stx[num] = obj.x[num];
						obj.direct[num] = -1;
						obj.move_sty[num] = obj.y[num];
						obj.move_eny[num] = 16.0;
						obj.x[num] = obj.move_stx[num];
						obj.y[num] = obj.move_sty[num];
						part = Accel_culcurater(
							obj.move_stx[num], obj.move_sty[num], obj.move_stx[num], obj.move_eny[num], 20);
						obj.move_ivy[num] = part[1];
						obj.move_acy[num] = part[3];
					}
					// wait_cnt values 2 to 22 map to steps 0 to 20 of the path from the current y
					// to 16.
					if (2 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 22)
					{
						obj.y[num] = Accel_mover(obj.move_sty[num], obj.move_ivy[num], obj.move_acy[num], obj.wait_cnt[num] - 2);
					}
					// From wait_cnt 30 to 240, vx gains 0.3 toward the player on each call where
					// the gap exceeds 1. Nothing here caps vx, so it keeps growing while the
					// player stays on one side.
					if (30 <= obj.wait_cnt[num] && obj.wait_cnt[num] <= 240)
					{
						if ((obj.x[current_player] - obj.x[num]) > 1)
						{
							obj.vx[num] += 0.3;
						}
						if ((obj.x[current_player] - obj.x[num]) < -1)
						{
							obj.vx[num] -= 0.3;
						}
					}
					// At wait_cnt 241, horizontal motion stops and vy is set to 32.
					if (obj.wait_cnt[num] == 241)
					{
						obj.vx[num] = 0.0;
						obj.vy[num] = 32.0;
					}
					// This check runs on every call of the step. The first landing while gravity
					// is off bounces the object with vy -16, clears invinsible and turns gravity
					// on. Turning gravity on keeps this block from firing again and selects the
					// jump variant of step 5.
					if (obj.land[num] && !obj.gravity[num])
					{
						obj.stat[num] = 49;
						obj.move_count[num] = 0;
						obj.vy[num] = -16.0;
						obj.invinsible[num] = false;
						obj.gravity[num] = true;

						Action_se_player("beat.wav");

						for (blend = 0; blend < 2; blend++)
						{
							if (obj.child_ef[num, blend] != -1)
							{
								Action_effect_dispose(obj.child_ef[num, blend]);
							}
						}
						obj.child_ef[num, 0] = Action_effect_animanual_f(num, "Wing-L.png", 4, 999, -19.0, -8.0, 1);
						obj.child_ef[num, 1] = Action_effect_animanual_f(num, "Wing-R.png", 4, 999, 24.0, -8.0, 1);
						ef.front[obj.child_ef[num, 1]] = false;
					}
					// At wait_cnt 330 it returns to step 5 with ghost set, so the cycle continues
					// from the charge.
					if (obj.wait_cnt[num] >= 330)
					{
						obj.wait_cnt[num] = 0;
						obj.order_line[num] = 5;
						obj.ghost[num] = true;
					}
					break;
			}
		}

		/// <summary>
		/// プロペラ人間
		/// </summary>
		/// <param name="num"></param>
		void Action_protpump(int num)
		{
			switch (obj.order_line[num])
			{
				case 0://上昇する
					// While wait_cnt is 21 or less, vy decreases by 1.5 per call. A shot fires
					// whenever wait_cnt is a multiple of 4 (0, 4, 8, 12, 16 and 20), six in a full
					// pass.
					if (obj.wait_cnt[num] <= 21)
					{
						obj.vy[num] -= 1.5;//上昇

						if (obj.wait_cnt[num] % 4 == 0)
						{
							int ef_n = Action_beffect_appear(
								num, "pumpbl.png", 0,
								obj.x[num] + 12.0 * obj.direct[num], obj.y[num] - 8.0, 0.0, 6.0, obj.direct[num],
								"bullet_erase.png", true, true);

							ef.blender[ef_n] = 1;
							ef.blend_pal[ef_n] = 255;

							// The hitbox is attached to the bullet effect ef_n, with el_vx of 10
							// times direct and el_vy of 5.
							int hit_n = Action_hit_appear(
								obj.element[num], ef_n, 3, 0.0, 0.0, 8.0, 8.0, 60);

							hit.el_vx[hit_n] = 10.0 * obj.direct[num];
							hit.el_vy[hit_n] = 5.0;

							Action_se_player("shot.wav");
						}
					}
					else
					{
						// After wait_cnt passes 21, sets stat 6 and moves to step 1.
						obj.stat[num] = 6;
						obj.wait_cnt[num] = 0;
						obj.order_line[num]++;
					}
					break;
				case 1://下降する
					// Until wait_cnt reaches 78, vy is capped at 2.5. vy is only clamped, not set,
					// so a smaller or negative vy is left as it is. At 78, vy is zeroed and the
					// climb restarts at step 0.
					if (obj.wait_cnt[num] >= 78)
					{
						obj.wait_cnt[num] = 0;
						obj.vy[num] = 0.0;
						obj.order_line[num] = 0;
					}
					else
					{
						if (obj.vy[num] > 2.5)
						{
							obj.vy[num] = 2.5;
						}
					}
					break;
			}
		}
	}
}
