/*
 * Runs the per-frame behaviour and spawning of objects that live in the shared parallel-array
 * table obj, where one slot index names one object across every field. Spawners take the first
 * slot whose exist flag is false, fill its fields and return the index, and later code uses that
 * index as the handle. Enemies pass through damage, knockout and status handlers that count frames
 * in dmgcnt and move_count. Events are placed from st_data, found by overlap with current_player,
 * and started by loading a script key of the form stage/room_suffix. A successful load sets
 * event_run, event_read and control_stop together. Gimmicks get per-id collision offsets before
 * being tested against every other slot.
 */
using System;
using DxLibDLL;

namespace Gardener
{
	internal partial class Garden
	{
		/// <summary>
		/// obj.child_obj[num, hand_cid] holds the slot of this parent's hand, or -1 when there is
		/// none. An existing hand only gets new follow offsets and a new direction. A missing hand
		/// is spawned as a following gimmick and its slot is recorded. Calling this every frame
		/// therefore moves one hand and never spawns duplicates.
		/// </summary>
		void Bearhand_create(int num,int hand_id,int hand_cid,double hand_fx,double hand_fy,int handir)
		{
			//ハンド部分の発生
			int hand_num = obj.child_obj[num, hand_cid];
			if(hand_num != -1)
			{
				//すでにいるときは移動だけさせる
				obj.follow[hand_num] = true;
				obj.follow_x[hand_num] = hand_fx;
				obj.follow_y[hand_num] = hand_fy;
				obj.follow_dir[hand_num] = handir;
			}
			else
			{
				//いないときは親に登録して発生
				obj.child_obj[num, hand_cid] = Action_gimmick_set_f(num, hand_id, hand_fx, hand_fy, handir);
				//グラフィックを固定
				obj.anima_grafixed[obj.child_obj[num, hand_cid]] = true;
			}
		}

		/// <summary>
		/// gridx works out to 32*13+11 = 427. The parts picture starts at y 720 and is moved to y
		/// 416 over 60 with the "accel" curve. The gimmick picture is attached to parts at (0,-16),
		/// so it rides along with that movement.
		/// </summary>
		void Action_Create_uigimmick(int obi_ceil, int obi_floor, int grid,int grid_white,int ccursor,int parts,int gimmick)
		{
			//定数
			const int gridx = 32 * 13 + 11;

			int post_y = 240;
			Picture_set(grid, "grid.png", 432, post_y, 0, 1);
			Picture_set(parts, "parts.png", gridx, 720, 255, 1);
			//移動
			Picture_moveset(parts, "accel", gridx, 416, 60);
			//パーツを子にする
			Picture_follow(gimmick, "toge_m.png", parts, 0, -16, 255, 1);
		}

		/// <summary>
		/// Wind and gravity are applied first. The landed check then cancels the vertical speed
		/// that gravity built up, so vy never accumulates while the object stands on the ground.
		/// </summary>
		void Action_enemy_base(int num)
		{
			int id = obj.id[num];

			//外界影響
			Action_windforce(num);
			Action_gravity_control(num);

			//地面にいるとき
			if(obj.land[num] == true)
			{
				//重力、速度リセット
				obj.vy[num] = 0;
			}
		}

		/// <summary>
		/// Runs every frame for a defeated enemy. Mode 1 is put back to 0 with modechange set;
		/// otherwise gravity is switched back on. Bosses only get an explosion on move_count 1.
		/// Other enemies are removed once dmgcnt reaches 20, after their drops are spawned.
		/// </summary>
		void Action_enemy_knockout(int num)
		{
			//スタンしたからmodeを歩きにして戻す
			if(obj.mode[num] == 1)
			{
				obj.mode[num] = 0;
				obj.modechange[num] = true;
			}
			else if(obj.gravity[num] == false)
			{
				//重力が切れてたらオンにする
				obj.gravity[num] = true;
			}

			//横の移動速度 //槍 ガイコツで変える
			if(obj.land[num] == true)
			{
				// While |vx| is above 0.5 on the ground, the speed is scaled by Friction each
				// frame. At or below 0.5 it snaps to 0, so the slide ends at an exact stop.
				if(Math.Abs(obj.vx[num]) > 0.5)
				{
					obj.vx[num] = obj.vx[num] * Friction;
				}
				else if (Math.Abs(obj.vx[num]) <= 0.5)
				{
					obj.vx[num] = 0;
				}
			}
			else if(obj.gravity[num] == true)
			{
				//空中は落ちていくように
				obj.vy[num]++;
			}

			int eff_num;
			//ボスの爆発
			if(obj.move_count[num] == 1 && obj.Boss[num] == true)
			{
				Action_se_player("bomb.wav");
				obj.ghost[num] = false;
				eff_num = Action_effect_appear(num, "bomb_1.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
				// With follow off, the explosion stays where it spawned instead of tracking the
				// boss.
				ef.follow[eff_num] = false;
			}

			//HPが0になった状態で継続してる
			obj.hp[num] = 0;
			obj.dmgcnt[num]++;
			// The equality test makes this block run on one frame only: the frame where dmgcnt
			// becomes 20. Bosses never enter it.
			if(obj.dmgcnt[num] == 20 && obj.Boss[num] == false)
			{
				//所持しているギミックの解除
				Action_takegim_divider(num);

				//ボス以外の赤の子分の場合
				//SE
				Action_se_player("parn.wav");
				//エフェクト
				eff_num = Action_effect_appear(-1, "bomb_1.png", 0,  obj.x[num], obj.y[num], 0, 0,obj.direct[num]  );
 
				ef.follow[eff_num] = false;
				//キラキラ
				Action_star_particle(num);

				//ギミック(赤のみ)の子分にはドロップがある
				if(en_data.gimmick_drop[obj.id[num]] >= 10 && obj.element[num] == 2)
				{
					int drop_id = en_data.gimmick_drop[obj.id[num]];

					//ギミック生成
					int gimmick_spawn_num = Action_gimmick_set(drop_id, obj.x[num], obj.y[num] - 48,
						gm_data.col_x[drop_id], gm_data.col_y[drop_id]);
					//向きを合わせる
					obj.direct[gimmick_spawn_num] = obj.direct[num];
				}

				//赤の子分のみ素材ドロップ
				if(obj.element[num] == 2)
				{
					//ドロップ物質	
					int norm_int = 2;
					// Each of the two rolls maps rnd as follows: 0-3 gives material 1, 4-6 gives
					// 2, 7-8 gives 3, and 9 gives 4.
					for(int i = 0; i < norm_int;i++)
					{
						int rnd = rand.Next(10);//0～9
						//黒素材	0～3
						int mat_id = 1;
						//白素材	4～6
						if(4 <= rnd && rnd <= 6)
						{
							mat_id = 2;
						}
						//空素材	7～8
						if(7 <= rnd && rnd <= 8)
						{
							mat_id = 3;
						}
						//赤素材	9～10
						if(9 <= rnd && rnd <= 10)
						{
							mat_id = 4;
						}

						//射出
						int spawn_num = Action_material_set(mat_id, obj.x[num], obj.y[num] - 32,
							mt_data.col_x[mat_id], mt_data.col_y[mat_id]);
						// i=0 gives vx -4 and i=1 gives vx +4, so the two drops fly out to
						// opposite sides.
						obj.vx[spawn_num] = i * 8 - 4;

					}
				}
				//黒のみ
				if (obj.element[num] == 4)
				{
					// Element 4 drops four materials, and only when materialize is true.
					if(obj.materialize[num] == true)
					{
						//ドロップ物質	
						int norm_int = 4;
						for (int i = 0; i < norm_int; i++)
						{
							int rnd = rand.Next(10);//0～9
													//黒素材	0～3
							int mat_id = 1;
							//白素材	4～6
							if (4 <= rnd && rnd <= 6)
							{
								mat_id = 2;
							}
							//空素材	7～8
							if (7 <= rnd && rnd <= 8)
							{
								mat_id = 3;
							}
							//赤素材	9～10
							if (9 <= rnd && rnd <= 10)
							{
								mat_id = 4;
							}

							//射出
							int spawn_num = Action_material_set(mat_id, obj.x[num], obj.y[num] - 32,
								mt_data.col_x[mat_id], mt_data.col_y[mat_id]);
							// i = 0..3 gives vx -6, -2, 2, 6, spreading the four drops evenly
							// around the enemy.
							obj.vx[spawn_num] = i * 4 - 6;

						}
					}
				}

				// Id 43 also spawns one gimmick chosen uniformly from toybox_table. rand.Next(btl)
				// yields an index from 0 to btl-1.
				if(obj.element[num] == 4 && obj.id[num] == 43)
				{
					int btl = toybox_table.Length;
					int tbl_num = toybox_table[rand.Next(btl)];
					Action_gimmick_set(tbl_num, obj.x[num], obj.y[num], gm_data.col_x[tbl_num], gm_data.col_y[tbl_num]);
				}

				//消滅
				Action_deth(num);
			}
		}

		/// <summary>
		/// take_id holds the slot of the gimmick this object carries, or -1. Releasing clears both
		/// ends of the link together (carried on the gimmick, take_id on the holder) and lets the
		/// gimmick fall from rest. A negative take_id does nothing.
		/// </summary>
		void Action_takegim_divider(int num_obj)
		{
			//障害の分離処理
			int gim_num = obj.take_id[num_obj];
			if(obj.take_id[num_obj] >= 0)
			{
				//座標をずらす
				obj.vx[gim_num] = 0;
				obj.vy[gim_num] =   0;
				obj.gravity[gim_num] = true;
				obj.carried[gim_num] = -1;
				obj.take_id[num_obj] = -1;
			}

		}

		/// <summary>
		/// Emits the stars at the object's current position.
		/// </summary>
		void Action_star_particle(int num)
		{
			//x,yで指定バージョン
			Action_star_particle(obj.x[num], obj.y[num]);
		}
		/// <summary>
		/// Emits two stars flying in opposite half-planes at speed 4.5. two_rise, which is 0 or 1,
		/// picks which of the two gets manual animation id 1.
		/// </summary>
		void Action_star_particle(double x,double y)
		{
			int eff_num;
			int two_rise = rand.Next(2);
			for (int i = 0; i < 2; i++)
			{
				// rand.Next(50)/50*π lies in [0, π), and i*π moves the second star into [π, 2π).
				// For example, a roll of 25 gives π/2, so the velocities are (0, 4.5) and (0,
				// -4.5).
				double angle = ((rand.Next(50)) / 50.0 * Math.PI + i * Math.PI);
				double speed = 4.5;
				eff_num = Action_effect_appear(-1, "star.png", 0, x, y, 1, angle, Math.Cos(angle) * speed, Math.Sin(angle) * speed, 1);
				ef.bullet_effect[eff_num] = "guruguru";
				if (two_rise == i)
				{
					ef.animanual[eff_num] = true;
					ef.anima_id[eff_num] = 1;
				}
			}
		}

		/// <summary>
		/// Handles an enemy's hit-stun frames. Speed first moves 0.5 toward zero, then gets 0.5
		/// added in the facing direction while it stays above 0.5. After 10 frames the enemy
		/// returns to stat 0.
		/// </summary>
		void Action_enemy_damage(int num)
		{
			int id = obj.id[num];
		
			//横の移動速度
			if(obj.vx[num] >= 0.5)
			{
				obj.vx[num] -= 0.5;
			}
			else if(obj.vx[num] <= -0.5)
			{
				obj.vx[num] += 0.5;
			}
			else
			{
				obj.vx[num] = 0;
			}

			if ((obj.gravity[num] == false) && (en_data.gravity[id] == true))
			{
				//重力がなくてそれで落ちる敵は復帰する
				obj.gravity[num] = true;
			}

			//後ろに飛ばす
			if (Math.Abs(obj.vx[num]) > 0.5)
			{
				// Combined with the step above, a speed against the facing direction drops by 1
				// per frame. For example, vx 2.5 with direct -1 gives 2.0 and then 1.5. A speed
				// along the facing direction holds steady.
				obj.vx[num] += 0.5 * obj.direct[num];
			}
			else
			{
				obj.vx[num] = 0;
			}
			//落ちていく
			if (obj.gravity[num] == true)
			{
				obj.vy[num]++;
			}

			//dmgcnt計測
			obj.dmgcnt[num]++;
			if(obj.dmgcnt[num] >= 10)
			{
				//歩きに戻す
				obj.stat[num] = 0;
				obj.move_count[num] = 0;
				C_write("muteki\n");
				obj.vx[num] = 0;
				// Only enemies with no gravity in en_data lose vy here; falling enemies keep their
				// fall speed.
				if(en_data.gravity[id] == false)
				{
					obj.vy[num] = 0;
				}

				obj.dmgcnt[num] = 0;
			}
		}

		/// <summary>
		/// Applies only to id 30. While order_line is not 80, a hit stops movement and, depending
		/// on order_line, drops certain ghost objects (gravity limit 20, speed 1) or switches one
		/// on. It then sets order_line to 80.
		/// </summary>
		void Action_enemy_damage_react(int num)
		{
			//ダメージを受けた時の特別処理
			if(obj.id[num] == 30)
			{ //移動前にはキャンセル
				if (obj.order_line[num] != 80)
				{
					//まず移動できなくする
					obj.move_type[num] = "";
					//ギミック探索
					for (int i = 0; i < object_max; i++)
					{
						// Only ghost objects are candidates. The order_line value picks which ids
						// react.
						if ((obj.exist[i] == true) && (obj.ghost[i] == true))
						{
							switch (obj.order_line[num])
							{
								//真ん中の足場
								case 35:
									if (obj.id[i] == 45 || obj.id[i] == 42)
									{
										obj.gravity[i] = true;
										obj.grabity_lim[i] = 20;
										obj.grabity_spd[i] = 1;
									}
									break;
								//真ん中の足場から飛び出す
								case 55:
									if (obj.id[i] == 60)
									{
										obj.follow[i] = false;
										obj.gravity[i] = true;
										obj.grabity_lim[i] = 20;
										obj.grabity_spd[i] = 1;
									}
									break;
								//地震イベント
								case 65:
									if (obj.id[i] == 49)
									{
										obj.function[i] = true;
									}
									break;
								//中央上ステージオープン
								case 71:
									if (obj.id[i] == 54 || obj.id[i] == 55)
									{
										obj.gravity[i] = true;
										obj.grabity_lim[i] = 20;
										obj.grabity_spd[i] = 1;
									}
									break;
								//中央左ステージオープン
								case 74:
									if(obj.id[i] == 51 || obj.id[i] == 11)
									{
										obj.gravity[i] = true;
										obj.grabity_lim[i] = 20;
										obj.grabity_spd[i] = 1;
									}
									break;
								//ボスエリアオープン
								case 75:
									if (obj.id[i] == 52)
									{
										obj.gravity[i] = true;
										obj.grabity_lim[i] = 20;
										obj.grabity_spd[i] = 1;
									}
									break;
							}
						}
					}

					//ギミック出現後に固まるためのもの
					if (obj.order_line[num] == 76)
					{
						if (obj.move_count[num] == 1)
						{
							//フラシュかける
							flash_time = 60;
							flash_r = 255;
							flash_g = 255;
							flash_b = 255;
							fade_type = 9;

							//SE鳴らす
							Action_se_player("iron_echo_ad.wav");
						}
						if(obj.move_count[num] == 8)
						{
							//画面外(1.5s)は全消しする
							Action_dispose_other(num);
							//脱出
							obj.order_line[num] = 80;
							obj.wait_cnt[num] = 0;
							//重さ無視
							obj.heavy[num] = false;
						}
					}
					else
					{
						//脱出
						obj.order_line[num] = 80;
						obj.wait_cnt[num] = 0;
						//重さ無視
						obj.heavy[num] = false;
					}
				}

				//秘技を思い出す時
				if (obj.move_count[num] == 1)
				{
					//秘技を思い出すギミックを生成
					int gimmick_id = 16;
					Action_gimmick_set(gimmick_id, obj.x[current_player], obj.y[current_player],
						gm_data.col_x[gimmick_id], gm_data.col_y[gimmick_id]);
				}
			}
		}

		/// <summary>
		/// Stat values of 46 or more skip all status handling.
		/// </summary>
		void Action_enemy_status(int num)
		{
			//死んでるときにはスルー
			if (obj.stat[num] >= 46)
			{
				return;
			}
			int id = obj.id[num];

			//上昇中は上昇状態にいく
			if ((obj.vy[num] > 0)&&(obj.stat[num] != 6) && (obj.stat[num] != 10))
			{
				obj.stat[num] = 6;
				obj.move_count[num] = 0;
			}

			//プログラム以外の時自動的に動く(リスク回避
			if (obj.program[num] == false)
			{
				//プログラムコードじゃない場合壁に当たったら回れ右
				if (obj.wallflag[num] == 1) { obj.direct[num] = -1; }
				if (obj.wallflag[num] == 2) { obj.direct[num] = 1; }
			}

			//ここでどこの地形かによって歩く速さを決める
			if ((obj.landing[num] == true) && (obj.stat[num] != 8))
			{
				switch (obj.mode[num])
				{
					case 0:
						obj.stat[num] = 1;
						break;
					case 2:
						obj.stat[num] = 2;
						break;
				}
				if (en_data.gravity[id] == true)
				{
					obj.gravity[num] = true;
				}

				obj.landing[num] = false;
			}

			//動くの止めさせるやつここに
			if (obj.program[num] == false)
			{
				// Both "stop" and "walk" force stat 0 for non-program enemies.
				switch (obj.order_name[num])
				{
					case "stop":
						if (obj.stat[num] != 0)
						{
							obj.stat[num] = 0;
						}
						break;
					case "walk":
						if (obj.stat[num] != 0)
						{
							obj.stat[num] = 0;
						}
						break;
				}
			}
		}


		/// <summary>
		/// Builds the start key from stage_id and stage_room, adding "_ac" on the extra stage. For
		/// example, stage 2 room 3 gives "2/3_start_ac". The loop then spawns objects for each of
		/// the 32 stage event entries.
		/// </summary>
		void Action_event_set()
		{
			//フィールド左端からイベント位置から探して、該当するものをすべて生成する 

			//よみこみ
			string event_dataload;
			string sacripted = "";
			if (extrastage == true)
			{
				sacripted = "_ac";
			}
			//イベント開始か
			event_dataload = stage_id.ToString() + "/" + stage_room.ToString() + "_start" + sacripted;
			event_run = ev_data.Event_load(area, event_dataload);
			if (event_run == true)
			{
				//イベント読んで開始
				event_read = true;
				control_stop = true;
			}

			//アイテム配置など
			int trigger = 0,eid;
			int hollow_x,hollow_y,hollow_colx,hollow_coly;
			int pointnum = 0;
			for (int i = 0; i < 32; i++)
			{
				//まず空を検知
				if (st_data.event_type[i] == "")
				{

				}
				//イベント設置型
				else if (st_data.event_type[i] == "event")
				{
					// "event" entries are centred inside their box. For example, event_x 64 with
					// sizex 32 spawns at x 80.
					hollow_x = st_data.event_x[i];
					hollow_y = st_data.event_y[i];
					hollow_colx = st_data.event_sizex[i];
					hollow_coly = st_data.event_sizey[i];

					//hollow情報から該当するキャラを設定
					event_dataload = stage_id.ToString() + "/" + stage_room.ToString() + "_"
						+ st_data.text_number[i].ToString();
					ev_data.event_objdata_set(area, event_dataload);
					eid = Action_event_spawn(ev_data.chara_id, hollow_x + hollow_colx / 2, 
						hollow_y + hollow_coly/2, hollow_colx,hollow_coly, i);
					// event_spone_id maps the stage event index to the slot spawned for it,
					// narrowed to short.
					event_spone_id[i] = (short)eid;
					//画像セットなど
					if (ev_data.chara_gnum >= 1)
					{
						obj.handle[eid] = ev_data.chara_gnum;
						obj.anima_grafixed[eid] = true;
					}
					// A chara_id of -1 means no character, so the spawned object is kept
					// invisible.
					if (ev_data.chara_id == -1)
					{
						//いなかったならグラフィックを削除する
						obj.no_grafic[eid] = true;
					}
					//登録物からアニメ情報を登録
					obj.trigger_key[eid] = ev_data.key_type;
					obj.fukidashi_pop[eid] = ev_data.fukidashi;
					obj.fase[eid] = ev_data.fase;
					obj.addeffect[eid] = ev_data.effect;
					obj.illust[eid] = ev_data.illust;
				}
				//セーブ地点設置
				else if (st_data.event_type[i] == "point")
				{
					// Save points are packed into the point arrays in the order they are found.
					// pointnum therefore does not match the event index i.
					st_data.point_name[pointnum] = st_data.event_name[i];
					st_data.point_x[pointnum] = st_data.event_x[i];
					st_data.point_y[pointnum] = st_data.event_y[i];
					pointnum++;
				}
				else if(st_data.event_type[i] == "exit")
				{
					//退出用のコードはいらないので描かない
				}
				else//アイテムなど
				{
					trigger = 0;
					// Other types subtract 16 before centring. For size 32, event_x 100 gives 84 +
					// 16 = 100, so the event coordinate itself becomes the centre.
					hollow_x = st_data.event_x[i] - 16;
					hollow_y = st_data.event_y[i] - 16;
					hollow_colx = st_data.event_sizex[i];
					hollow_coly = st_data.event_sizey[i];

					//行動パターンを調べて設定
					eid = Action_event_spawn(trigger, hollow_x + hollow_colx / 2,
						   hollow_y + hollow_coly / 2, hollow_colx, hollow_coly, i);
					event_spone_id[i] = (short)eid;
					Action_eventype_set(i, eid);
				}
			}
		}
		/// <summary>
		/// Adjusts a spawned event object by its stage type. "move" reacts to trigger[200] (key 2)
		/// and halves col_x, except that 64 becomes 16. "recipe" gets key -2, a 32x32 box, its
		/// graphic from stage data and no gravity. Other types keep the spawn defaults.
		/// </summary>
		void Action_eventype_set(int num,int id)
		{
			switch (st_data.event_type[num])
			{
				case "move":
					{
						//trigger設定
						obj.trigger_key[id] = 2;
						obj.fukidashi_pop[id] = false;
						// Examples: col_x 48 becomes 24, while 64 becomes 16 instead of 32.
						if (obj.col_x[id] == 64)
						{
							obj.col_x[id] = 16.0;
						}
						else
						{
							obj.col_x[id] = obj.col_x[id] / 2;//半分にする
						}

						//下のイベントが専用で行っているため
						if (st_data.event_graphic[num] == "none")
						{
							obj.no_grafic[id] = true;
						}
						else
						{
							obj.g_id[id] = 26;
							obj.handle[id] = 0;
							obj.anima_grafixed[id] = true;
						}
						obj.fase[id] = false;
					}
					break;
				case "recipe":
					{
						//trigger設定
						obj.trigger_key[id] = -2;
						obj.fukidashi_pop[id] = false;
						//大きさ設定
						obj.col_x[id] = 32;
						obj.col_y[id] = 32;
						//デフォルトで秘伝レシピが絵
						obj.g_id[id] = st_data.event_gid[num];
						//画像の元
						obj.gtype[id] = Action_gtype_Convert(st_data.event_gtype[num]);
						obj.handle[id] = 0;
						obj.addeffect[id] = 1;
						obj.anima_grafixed[id] = true;
						obj.fase[id] = false;
						obj.gravity[id] = false;
						break;
					}
			}

		}
		/// <summary>
		/// "gimmick" maps to 4, "material" maps to 6, and any other name maps to 0.
		/// </summary>
		int Action_gtype_Convert(string type_name)
		{
			int ret = 0;
			switch (type_name)
			{
				case "gimmick":
					ret = 4;
					break;
				case "material":
					ret = 6;
					break;
			}
			return ret;
		}

		/// <summary>
		/// Loads the "_deth" variant of the room script, with "_ac" added on the extra stage.
		/// </summary>
		void Action_deth_event()
		{
			//よみこみ
			string event_dataload;
			string sacripted = "";
			if (extrastage == true)
			{
				sacripted = "_ac";
			}
			//死の登場早回し
			event_dataload = stage_id.ToString() + "/" + stage_room.ToString() + "_deth" + sacripted;
			event_run = ev_data.Event_load(area, event_dataload);
			if (event_run == true)
			{
				//イベント読んで開始
				event_read = true;
				control_stop = true;
			}
		}

		/// <summary>
		/// boss_num 0 is treated as no boss present. A jammed heart picks the "_boss_j" key instead
		/// of "_boss". A successful load also sets boss_event.
		/// </summary>
		void Action_boss_beatdown()
		{
			//ボスを持っていないなら起動処理に入らない
			if (boss_num == 0)
			{
				return;
			}

			//よみこみ
			string event_dataload;
			//イベント開始か
			event_dataload = stage_id.ToString() + "/" + stage_room.ToString() + "_boss";
			//ハートが暴発してる場合
			if (heart_jamming == true)
			{
				event_dataload = stage_id.ToString() + "/" + stage_room.ToString() + "_boss_j";
			}
			event_run = ev_data.Event_load(area, event_dataload);
			if (event_run == true)
			{
				//イベント読んで開始
				event_read = true;
				boss_event = true;
				control_stop = true;
			}
		}

		/// <summary>
		/// Element 5 marks the object as an event, which is what Action_event_play scans for.
		/// event_id links it back to its st_data entry.
		/// </summary>
		int Action_event_spawn(int id,double x,double y,double _colx,double _coly,int _event_id)
		{
			int spawnd = -1;
			for (int i = 0; i < object_max; i++)
			{
				if (obj.exist[i] == false)
				{
					spawnd = i;
					break;
				}
			}

			//exist
			obj.exist[spawnd] = true;
			//種類別
			obj.element[spawnd] = 5;
			//なにから発生した
			obj.event_id[spawnd] = _event_id;
			//以下はギミック
			//座標
			obj.x[spawnd] = x;
			obj.y[spawnd] = y;
			//移動値
			obj.vx[spawnd] = 0;
			obj.vy[spawnd] = 0;
			//向き
			obj.direct[spawnd] = -1;
			//ギミック番号
			obj.id[spawnd] = id;
			obj.g_id[spawnd] = id;
			//当たり判定
			obj.collide[spawnd] = true;
			obj.col_x[spawnd] = _colx;
			obj.col_y[spawnd] = _coly;
			//重力
			obj.gravity[spawnd] = true;

			//描画
			obj.no_grafic[spawnd] = false;

			//idを返す
			return spawnd;
		}


		/// <summary>
		/// wait, walk and dash change stat and reset move_count only when the stat actually
		/// changes, so the counter keeps running on repeated frames. Walk, dash and jump end the
		/// routine when rutain_count equals rutain_wait. Action_enemy_act runs every time.
		/// </summary>
		void Action_event_order(int num)
		{
			switch (obj.order_name[num])
			{

				case "wait":
					if (obj.stat[num] != (int)sta.wait)
					{
						obj.stat[num] = (int)sta.wait;
						obj.move_count[num] = 0;
					}
					obj.vx[num] = 0;
					obj.vy[num] = 0;
					break;
				case "walk":
					if (obj.stat[num] != (int)sta.walk)
					{
						obj.stat[num] = (int)sta.walk;
						obj.move_count[num] = 0;
					}
					if (obj.rutain_count[num] == obj.rutain_wait[num])
					{
						obj.rutain_wait[num] = 0;
						obj.moving[num] = false;
						obj.walking[num] = false;
					}
					break;
				case "dash":
					if (obj.stat[num] != (int)sta.dash)
					{
						obj.stat[num] = (int)sta.dash;
						obj.move_count[num] = 0;
					}
					if (obj.rutain_count[num] == obj.rutain_wait[num])
					{
						obj.rutain_wait[num] = 0;
						obj.moving[num] = false;
						obj.walking[num] = false;
					}
					break;
				case "jump":
					if (obj.rutain_count[num] == obj.rutain_wait[num])
					{
						obj.rutain_wait[num] = 0;
						obj.moving[num] = false;
						obj.walking[num] = false;
					}
					break;
				case "gravity":
					//落下か直線運動か
					obj.gravity[num] ^= obj.gravity[num];
					obj.vx[num] = 0;
					obj.vy[num] = 0;
					// Switching to "free" makes the gravity order apply on a single frame.
					obj.order_name[num] = "free";
					break;
				case "free"://何もしない
					break;
			}

			Action_enemy_act(num);
		}

		/// <summary>
		/// On the ground, vx moves toward zero by Friction. Once |vx| is 0.8 or less it stops, the
		/// object returns to ground mode, and its stat becomes wait unless it is in fountain.
		/// </summary>
		void Action_event_base(int num)
		{
			//イベントのベース
			
			//重力制御
			Action_gravity_control(num);

			//地面にいるとき
			if (obj.land[num] == true)
			{
				//重力、速度リセット
				obj.vy[num] = 0;
				if (obj.vx[num] > Friction)
				{
					obj.vx[num] -= Friction;
				}
				if (obj.vx[num] < -0.8)
				{
					obj.vx[num] += Friction;
				}
				if (Math.Abs(obj.vx[num]) <= 0.8)
				{
					if (obj.stat[num] != (int)sta.fountain)
					{
						obj.stat[num] = (int)sta.wait;
					}
					obj.mode[num] = (int)jump_mode.ground;
					obj.flict[num] = false;
					obj.vx[num] = 0;
				}
			}

			//向き制御
			if (obj.wallflag[num] == 1) { obj.direct[num] = -1; }
			if (obj.wallflag[num] == 2) { obj.direct[num] = 1; }
		}



		/// <summary>
		/// Tests each event object against the player using next-frame positions. They overlap when
		/// |dx| is at most the average of the two widths, and likewise for height. For example,
		/// widths 32 and 64 overlap while |dx| &lt;= 48.
		/// </summary>
		void Action_event_play()
		{
			//イベント発動処理
			
			//イベント（起）の範囲を調べて発動させる
			double hit_x, hit_y;
			for (int i = 0; i < object_max; i++)
			{
				if ((obj.exist[i] == true) && (obj.element[i] == 5))
				{

					//当たり判定
					hit_x = obj.x[current_player] + obj.vx[current_player];
					hit_y = obj.y[current_player] + obj.vy[current_player];
					double in_x = obj.x[i] + obj.vx[i];
					double in_y = obj.y[i] + obj.vy[i];
					double colsum_x = (obj.col_x[current_player] + obj.col_x[i]) / 2;
					double colsum_y = (obj.col_y[current_player] + obj.col_y[i]) / 2; 


					if (Math.Abs(hit_x - in_x) <= colsum_x && Math.Abs(hit_y - in_y) <= colsum_y)
					{
						//当たった
						bool flag = false;

						//吹き出し表示
						if (obj.trigger_key[i] >= 0)
						{
							obj.fukidashi[i] = 1;
						}

						//判定分け
						int trg = hitkey[205] + hitkey[203] + hitkey[200] + hitkey[208];
						if (obj.trigger_key[i] == 0 && trigger[Key_decide[decan_reverse]] == 1 && trg == 0)
						{
							flag = true;
						}
						else if (obj.trigger_key[i] == 1 && trigger[203] == 1)
						{
							flag = true;
						}
						else if (obj.trigger_key[i] == 2 && trigger[200] == 1)
						{
							flag = true;
						}
						else if (obj.trigger_key[i] == 4 && trigger[205] == 1)
						{
							flag = true;
						}
						else if (obj.trigger_key[i] == 8 && trigger[208] == 1)
						{
							flag = true;
						}


						if (flag == true)
						{
							// Only one event can start at a time. "event" entries load their
							// numbered script. Other types put their stage index in type_event and
							// set the flags directly. The break stops the scan after the first
							// started event.
							if (event_run == false)
							{
								if (st_data.event_type[obj.event_id[i]] == "event")
								{
									type_event = -1;
									//よみこみ
									string event_dataload;
									event_dataload = stage_id.ToString() + "/" + stage_room.ToString() + "_"
										+ st_data.text_number[obj.event_id[i]].ToString(); 
									event_run = ev_data.Event_load(area, event_dataload);
									if (event_run == true)
									{
										//イベント読んで開始
										event_read = true;
										//操作不能にする
										control_stop = true;
									}

									evread_id = i;
								}
								else
								{
									type_event = obj.event_id[i];
									//本来なら読み取るはずのないイベントを設定させて実行する
									event_run = true;
									event_read = true;
									//操作不能にする
									control_stop = true;
								}
								break;
							}
							
						}
						else
						{
							//illust
							if (obj.trigger_key[i] == -1 && event_run == false)
							{
								if(obj.illust_show[i] == true)
								{ 
									break;
								}
								else
								{
									obj.illust_show[i] = true;
									break;
								}
							}
							else if (obj.trigger_key[i] == -2 && event_run == false)
							{
								if(obj.touch_ex[i] == true)
								{
									break;
								}

								type_event = -1;
								//よみこみ
								string event_dataload;
								event_dataload = stage_id.ToString() + "/" + stage_room.ToString() + "_"
									+ st_data.text_number[obj.event_id[i]].ToString();
								event_run = ev_data.Event_load(area, event_dataload);
								if (event_run == true)
								{
									//イベント読んで開始
									event_read = true;
									//操作不能にする
									control_stop = true;
								}
								obj.touch_ex[i] = true;

								evread_id = i;
								break;
							}

						}
						
					}
					else
					{
						//illust
						if (obj.illust_show[i] == true)
						{
							obj.illust_show[i] = false;
						}

						if (obj.touch_ex[i] == true)
						{
							obj.touch_ex[i] = false;
						}

						//消させる
						obj.fukidashi[i] = 0;
						obj.fuki_count[i] = 0;

					}
				}
			}
		}



		/// <summary>
		/// Claims the first free slot, or returns 255 if the scan reaches the last slot and finds
		/// it occupied. Properties are then copied from gm_data for the id.
		/// </summary>
		int Action_gimmick_set(int id, double x, double y,double _colx,double _coly)
		{
			//初めに空を探す
			int spawnd = -1;
			int in_int = 0;
			for (; in_int < object_max; in_int++)
			{
				if (obj.exist[in_int] == false)
				{
					spawnd = in_int;
					break;
				}
				else if(in_int == object_max - 1)
				{
					//なかったとき
					C_write("object_full!!");
					return 255;
				}
			}

			//exist
			obj.exist[spawnd] = true;
			//種類別
			obj.element[spawnd] = 4;
			//以下はギミック
			//種類
			obj.g_id[spawnd] = id;
			//座標
			obj.x[spawnd] = x;
			obj.y[spawnd] = y;
			//移動値
			obj.vx[spawnd] = 0;
			obj.vy[spawnd] = 0;
			//向き
			obj.direct[spawnd] = 1;
			//ギミック番号
			obj.id[spawnd] = id;
			//当たり判定
			obj.col_x[spawnd] = _colx;
			obj.col_y[spawnd] = _coly;

			//データベースからいらないとこ読み込んでくる
			obj.gravity[spawnd] = gm_data.gravity[id];
			//重さ
			obj.heavy[spawnd] = gm_data.heavy[id];
			//味方の光線？
			obj.foelaser[spawnd] = gm_data.fo_elaser[id];

			//状態
			obj.stat[spawnd] = 0;
			obj.gimcnt[spawnd] = 0;
			obj.move_count[spawnd] = 0;

			obj.flict[spawnd] = true;

			//動作随時
			obj.function[spawnd] = false;
			obj.func_num[spawnd] = -1;
			//解除不能か
			obj.invinsible[spawnd] = gm_data.unbreakable[id];
			//判定
			obj.collide[spawnd] = gm_data.ride[id];
			obj.block[spawnd] = gm_data.collision[id];

			//水の中判定
			int px = ((int)x + 16) / 32;
			int py = ((int)y + 16) / 32;
			int naisyo;//内部判定
			if (px < 0 || py < 0 || px >= stage_width)
			{
				naisyo = 0;
			}
			else
			{
				if (py >= stage_height)
				{
					py = stage_height - 1;
					naisyo = st_data.stage_collide[px, py];
				}
				else
				{
					naisyo = st_data.stage_collide[px, py];
				}
			}
			if (naisyo == 7)
			{
				obj.in_water[spawnd] = true;
			}

			//上乗ってるか判定
			if (Action_pratform_checker(spawnd, 1) >= 1)
			{
				//上にいるってことは
				obj.land[spawnd] = true;
			}

			return spawnd;
		}

		/// <summary>
		/// The gimmick is spawned at the parent's position. parent and the follow offsets then tie
		/// it to pr_num.
		/// </summary>
		int Action_gimmick_set_f(int pr_num, int _gimmick_id, double follow_x, double follow_y, int dir)
		{

			int spawnd = -1;

			spawnd = Action_gimmick_set(_gimmick_id, obj.x[pr_num], obj.y[pr_num],gm_data.col_x[_gimmick_id],gm_data.col_y[_gimmick_id]);
			//parentを入れて追従
			obj.parent[spawnd] = pr_num;
			obj.follow[spawnd] = true;
			obj.follow_x[spawnd] = follow_x;
			obj.follow_y[spawnd] = follow_y;
			obj.follow_dir[spawnd] = dir;

			return spawnd;
		}

		//空いているオブジェクト番号を探す（ないときは255）
		int Action_object_vacant()
		{
			for (int in_int = 0; in_int < object_max; in_int++)
			{
				if (obj.exist[in_int] == false)
				{
					return in_int;
				}
			}
			//なかったとき
			C_write("object_full!!");
			return 255;
		}

		/// <summary>
		/// A boss enemy turns on boss_room and stores its slot in boss_num, which
		/// Action_boss_beatdown checks. The move_type strings "program" and "walk" set the matching
		/// flags.
		/// </summary>
		int Action_enemy_set(int id, double x, double y, double _colx, double _coly)
		{
			//初めに空を探す
			int spawnd = Action_object_vacant();
			if (spawnd == 255)
			{
				return 255;
			}

			//exist
			obj.exist[spawnd] = true;
			//種類別
			obj.element[spawnd] = Obj_enemy;
			//敵番号
			obj.id[spawnd] = id;
			//キャラグラフィック
			obj.g_id[spawnd] = pl_data.chara_grafic_name(en_data.grafic_name[id]);
			//座標
			obj.x[spawnd] = x;
			obj.y[spawnd] = y;
			//移動値
			obj.vx[spawnd] = 0;
			obj.vy[spawnd] = 0;
			//向き
			obj.direct[spawnd] = -1;
			//当たり判定
			obj.col_x[spawnd] = _colx;
			obj.col_y[spawnd] = _coly;
			obj.collide[spawnd] = true;

			//データベースから読み込んでくる
			obj.hp[spawnd] = en_data.hp[id];
			obj.gravity[spawnd] = en_data.gravity[id];
			obj.Boss[spawnd] = en_data.Boss[id];
			if (obj.Boss[spawnd])
			{
				//ボス部屋にしてゲージを出す
				boss_room = true;
				boss_num = spawnd;
			}
			//動き方
			obj.program[spawnd] = en_data.move_type[id] == "program";
			obj.walking[spawnd] = en_data.move_type[id] == "walk";
			obj.order_name[spawnd] = en_data.loop_act[id];

			//状態
			obj.stat[spawnd] = 0;
			obj.move_count[spawnd] = 0;

			return spawnd;
		}

		/// <summary>
		/// The collider size comes from the division size of the enemy's graphic entry.
		/// </summary>
		int Action_enemy_set_f(int pr_num, int _enemy_id, double follow_x, double follow_y, int dir)
		{
			int spawnd = -1;

			int g = pl_data.chara_grafic_name(en_data.grafic_name[_enemy_id]);
			spawnd = Action_enemy_set(_enemy_id, obj.x[pr_num], obj.y[pr_num], pl_data.div_x[g], pl_data.div_y[g]);
			//parentを入れて追従
			obj.parent[spawnd] = pr_num;
			obj.follow[spawnd] = true;
			obj.follow_x[spawnd] = follow_x;
			obj.follow_y[spawnd] = follow_y;
			obj.follow_dir[spawnd] = dir;

			return spawnd;
		}

		/// <summary>
		/// The new slot becomes current_player. Event overlap tests and damage reactions read
		/// positions through current_player.
		/// </summary>
		int Action_player_set(int chara_id, double x, double y)
		{
			//初めに空を探す
			int spawnd = Action_object_vacant();
			if (spawnd == 255)
			{
				return 255;
			}

			//exist
			obj.exist[spawnd] = true;
			//種類別
			obj.element[spawnd] = Obj_player;
			//キャラ番号とグラフィック
			obj.id[spawnd] = chara_id;
			obj.g_id[spawnd] = chara_id;
			//座標
			obj.x[spawnd] = x;
			obj.y[spawnd] = y;
			//移動値
			obj.vx[spawnd] = 0;
			obj.vy[spawnd] = 0;
			//向き
			obj.direct[spawnd] = 1;
			//当たり判定
			obj.col_x[spawnd] = pl_data.col_x[chara_id];
			obj.col_y[spawnd] = pl_data.col_y[chara_id];
			obj.collide[spawnd] = true;
			//体力
			obj.hp[spawnd] = Player_hp;
			obj.gravity[spawnd] = true;
			obj.take_id[spawnd] = -1;

			//状態
			obj.stat[spawnd] = 0;
			obj.mode[spawnd] = Mode_walk;
			obj.move_count[spawnd] = 0;

			current_player = spawnd;
			return spawnd;
		}

		//クロウサの形態切り替え（3:クロウサ 4:クロウサEA）
		void Action_player_change(int form, int num)
		{
			// Form 3 gives kurousa_nd and form 4 gives the next id. The collider is reloaded for
			// that id.
			int id = (int)Chara_num.kurousa_nd + form - 3;
			obj.id[num] = id;
			obj.g_id[num] = id;
			obj.col_x[num] = pl_data.col_x[id];
			obj.col_y[num] = pl_data.col_y[id];
		}


		/// <summary>
		/// Converts pixels to a tile with /32. Left, right and below the stage count as 1. Above
		/// the stage counts as 0.
		/// </summary>
		int Action_gimmick_check(int x, int y)
		{
			//地形判定で使うやつ
			int px   = x / 32;
			int py   = y / 32;
			if((px < 0) || (px >= stage_width) || (py >= stage_height))//x
			{//ステージ外判定
				return 1;
			}
			if (py < 0)
			{
				//yが負ならとりあえず何もない空を返す
				return 0;
			}

			return st_data.stage_collide[px, py];
		}

		void Action_gimmick_damage(int num)
		{
			obj.dmgcnt[num]++;

			// After 15 counted frames the gimmick returns to stat 0 with dmgcnt cleared.
			if (obj.dmgcnt[num] == 15)
			{
				obj.dmgcnt[num] = 0;
				obj.stat[num] = 0;
			}
		}

		void Action_gimmick_knockout(int num)
		{
			//ダメージ時
			obj.dmgcnt[num]++;
			// On the 15th frame the gimmick bursts with a sound and a fixed effect, then is
			// removed.
			if (obj.dmgcnt[num] == 15)
			{
				//SE
				Action_se_player("parn.wav");

				//エフェクト
				int eff_num;
				eff_num = Action_effect_appear(-1, "bomb_1.png", 0, obj.x[num], obj.y[num], 0, 0,
					obj.direct[num]);
 
				ef.follow[eff_num] = false;
				Action_deth(num);
			}
		}


		/// <summary>
		/// Ids 20, 25 and 49 never collide here. Id 10 probes 40 higher with an 8 smaller height
		/// margin. Ids 21, 38 and 64 probe higher and widen the x margin by half their own width.
		/// </summary>
		void Action_gimmick_collide(int num)
		{
			if (obj.exist[num] == false)
			{
				return;
			}

			double _colx = obj.col_x[num];
			double _coly = obj.col_y[num];
			//座標ずらし
			double x_shift = 0;
			double y_shift = 0;
			double colx = 0;
			double coly = 0;

			//イレギュラーはここ
			//判定の正当性
			bool flag = true;


			switch (obj.id[num])
			{
				case 10:
					y_shift = -40;
					coly = -8;
					break;
				case 20:
					flag = false;
					break;
				case 21:
					y_shift = -32;
					colx = obj.col_x[num] / 2;
					break;
				case 25:
					flag = false;
					break;
				case 38:
					y_shift = -16;
					colx = obj.col_x[num] / 2;
					break;
				case 49:
					flag = false;
					break;
				case 64:
					y_shift = -32;
					colx = obj.col_x[num] / 2;
					break;
			}

			if (flag == false)
			{
				//ここでお片付け
				return;
			}

			//障害に触れたら登場
			for (int i = 0; i < object_max; i++)
			{
				//存在チェック
				if ((obj.exist[i] == true) && (obj.element[i] != 6)
					&& (obj.take_id[i] != num) && (i != num))
				{
					//ギミックの座標
					double gimmick_x = obj.x[num] + obj.vx[num] + x_shift;
					double gimmick_y = obj.y[num] + obj.vy[num] + y_shift;

					//対象物の座標
					double other_x = obj.x[i] + obj.vx[i];
					double other_y = obj.y[i] + obj.vy[i];

					//当たり判定
					_colx = obj.col_x[i] / 2 + colx;
					_coly = obj.col_y[i] / 2 + coly;

					//判定
					double hit_x = Math.Abs(gimmick_x - other_x);
					double hit_y = Math.Abs(gimmick_y - other_y);

					if (hit_x <= _colx && hit_y <= _coly)
					{
						// Only the first toucher is recorded in func_num. Id 10 ignores objects
						// with negative vy, and id 50 never switches function on.
						// Action_gimmick_stand still runs for every overlapping object.
						if (obj.function[num] == false)
						{
							//行動してないなら行動しない
							if (obj.vy[i] < 0 && obj.id[num] == 10)
							{
								continue;
							}
							else
							{
								if(obj.id[num] != 50)//シンボルドラムは例外
								{
									obj.function[num] = true;
								}
								
							}
						
							obj.func_num[num] = i;
						}
						Action_gimmick_stand(num, i);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same offsets as Action_gimmick_collide, except that 20 and 25 are shifted
		/// instead of excluded and element 6 is not filtered out. Returns the first overlapping
		/// slot, or -1.
		/// </summary>
		int Action_gimmick_hit(int num)
		{
			int return_n = -1;

			double _colx = obj.col_x[num];
			double _coly = obj.col_y[num];
			//座標ずらし
			double x_shift = 0;
			double y_shift = 0;
			double colx = 0;
			double coly = 0;

			//イレギュラーはここ
			switch (obj.id[num])
			{
				case 10:
					y_shift = -40;
					coly = -8;
					break;
				case 20:
					y_shift = -16;
					colx = obj.col_x[num] / 2;
					break;
				case 21:
					y_shift = -32;
					colx = obj.col_x[num] / 2;
					break;
				case 25:
					y_shift = -32;
					break;
				case 38:
					y_shift = -16;
					colx = obj.col_x[num] / 2;
					break;
				case 64:
					y_shift = -32;
					colx = obj.col_x[num] / 2;
					break;
			}

			//ギミックに触れたらreturn
			for (int i = 0; i < object_max; i++)
			{
				//存在チェック
				if ((obj.exist[i] == true) && (obj.take_id[i] != num) && (i != num))
				{
					//ギミックの座標
					double gimmick_x = obj.x[num] + obj.vx[num] + x_shift;
					double gimmick_y = obj.y[num] + obj.vy[num] + y_shift;

					//対象物の座標
					double other_x = obj.x[i] + obj.vx[i];
					double other_y = obj.y[i] + obj.vy[i];

					//当たり判定
					_colx = obj.col_x[i] / 2 + colx;
					_coly = obj.col_y[i] / 2 + coly;

					//判定
					double hit_x = Math.Abs(gimmick_x - other_x);
					double hit_y = Math.Abs(gimmick_y - other_y);

					if (hit_x <= _colx && hit_y <= _coly)
					{
						return_n = i;
						break;
					}
				}
			}

			return return_n;
		}

	}
}
