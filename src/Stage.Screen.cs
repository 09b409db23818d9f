/**********************************************
■Stage.Screen 画面構成系処理
**********************************************/
using System;
using DxLibDLL;

namespace Gardener
{
	partial class Garden
	{
		/********************************************
		◇ Event_excuteのタグ処理 ◇
		********************************************/
		void Event_excute()
		{
			// Does nothing unless event_read is set. Every case that pauses the script (mes, wait,
			// await, keywait, title, stage_clear, shop_open, opt, stage_end, end) clears
			// event_read, so the interpreter stays idle until other code sets it again. Each call
			// then resumes from the cursor saved in ev_data.line.
			if (event_read == false) { return; }

			bool running = true;
			short i;
			int j;
			// k is the script cursor. It starts at the saved line, and its final value is written
			// back at the end so the next call continues from there.
			short k = ev_data.line;
			int p;
			string t_str = "";

			// Runs instructions in order within one call until a case clears running. Cases that
			// leave running alone, such as picture or fade, fall through to the next instruction
			// in the same frame.
			while (running == true)
			{
				C_write("order:" + ev_data.order[k] + "\n");
				// Unknown opcodes match no case and are skipped. This includes a closing "}"
				// reached while a block is being executed.
				switch (ev_data.order[k])
				{
					/*--- メッセージを読みます 処理：単文字文 ---*/
					case ("mes"):
						// Message display. Parsing errors in any Convert call below throw
						// FormatException or OverflowException out of the whole interpreter.
						if (message_reading == false)
						{
							message_reading = true;
						}
						if (mes_window_pop == false)
						{
							mes_window_pop = true;
							mes_window_Hide = false;
							mes_window_start = true;
						}
						message_count = 0;
						message_str = ev_data.param[k, 0];
						// Splits the text at the first literal backslash-n pair into a speaker
						// name and the body. For "Al\nHi", the index is 2, so mes_name is "Al" and
						// mes_letter is "\nHi", which keeps the separator. With no separator the
						// name is empty and the body is the whole string.
						mesname_length = message_str.IndexOf("\\n", 0);
						if (mesname_length < 0) { mesname_length = 0; }
						letter_length = message_str.Length - mesname_length;
						mes_name = message_str.Substring(0, mesname_length);
						mes_letter = message_str.Substring(mesname_length, letter_length);
						// Resets the per-message input flags and blocks player control. Execution
						// then pauses until the message is finished elsewhere.
						nonstop_mes = false;
						key_wait = false;
						control_stop = true;
						event_read = false;
						running = false;
						C_write("message:" + message_str + "\n");
						break;
					case ("message_fase"):
						// Sets the face image shown beside the message window. mesfase_erase and
						// mes_dispose reset the handle to 0.
						mesfase_handle = ev_data.Picture_handle(ev_data.param[k, 0]);
						break;
					case ("mesfase_erase"):
						mesfase_handle = 0;
						break;
					case ("mes_dispose"):
						mes_window_Hide = true;
						mes_window_pop = false;
						mes_window_end = true;
						mesfase_handle = 0;
						break;
					case ("wait"):
						// wait pauses the script for wait_limit ticks and leaves control_stop as
						// it was. await differs only in clearing control_stop during the wait.
						wait_limit = Convert.ToInt16(ev_data.param[k, 0]);
						wait_timer = 0;
						running = false;
						event_read = false;
						break;
					case ("await"):
						wait_limit = Convert.ToInt16(ev_data.param[k, 0]);
						wait_timer = 0;
						control_stop = false;
						running = false;
						event_read = false;
						break;
					case ("jimaku"):
						if (teroppe_reading == false)
						{
							teroppe_reading = true;
						}
						// Subtitle text reuses message_str, so it overwrites any message text held
						// there.
						message_str = ev_data.param[k, 0];
						break;
					case ("jimaku_end"):
						teroppe_reading = false;
						break;
					case ("keywait"):
						key_wait = true;
						running = false;
						event_read = false;
						break;
					case ("player_draw"):
						// Slot 0 of obj.draw is the only one touched here, regardless of
						// current_player.
						obj.draw[0] = Convert.ToBoolean(ev_data.param[k, 0]);
						break;
					case ("ui_draw"):
						UI_draw = Convert.ToBoolean(ev_data.param[k, 0]);
						break;
					case ("cammera_move"):
						cam_move = true;
						// The camera pan starts from the current camera position. Per-tick speed
						// is distance divided by duration, computed in double so fractions
						// survive. Example: cam_x 100, target 400, time 30 gives cam_vx 10.
						cam_stx = cam_x;
						cam_sty = cam_y;
						cam_enx = Convert.ToInt32(ev_data.param[k, 0]);
						cam_eny = Convert.ToInt32(ev_data.param[k, 1]);
						cam_movetime = Convert.ToInt32(ev_data.param[k, 2]);
						cam_vx = (double)(cam_enx - cam_stx) / cam_movetime;
						cam_vy = (double)(cam_eny - cam_sty) / cam_movetime;
						C_write("cam_speed[" + cam_vx + "," + cam_vy + "]\n");
						break;
					case ("cam_type"):
						cam_type = ev_data.param[k, 0];
						// Restarts the camera effect counter, so a new cam_type always plays from
						// its beginning.
						cameffe_cnt = 0;
						cameff_time = Convert.ToInt32(ev_data.param[k, 1]);
						cam_shake_max = Convert.ToInt32(ev_data.param[k, 2]);
						break;
					case ("recipe_add"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						Action_recipe_add(i);
						break;
					case ("recipe_sub"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						Action_recipe_sub(i);
						break;
					case ("recipe_reset"):
						// Clears every recipe flag, whatever its length.
						for (i = 0; i < recipe.Length; i++)
						{
							recipe[i] = false;
						}
						break;
					case ("gainrecipe_anima"):
						// Places the event's own object (evread_id) 64 units above the current
						// player before the gain animation starts.
						i = (short)current_player;
						obj.x[evread_id] = obj.x[i];
						obj.y[evread_id] = obj.y[i] - 32 * 2;

						gainrecipe_anima = true;
						control_stop = true;
						repanima_count = 0;

						// Freezes the player for the animation. It sets state 31 with its counter
						// reset, makes the player invincible, disables gravity and zeroes
						// velocity.
						obj.stat[i] = 31;
						obj.move_count[i] = 0;
						obj.invinsible[i] = true;
						obj.gravity[i] = false;
						obj.vx[i] = 0;
						obj.vy[i] = 0;

						// Mode 2 is the value ev_dash assigns. Here it is dropped back to 0 and
						// flict is cleared.
						if (obj.mode[i] == 2)
						{
							obj.mode[i] = 0;
							obj.flict[i] = false;
						}

						// Action_effect_appear returns the effect slot used for the blend
						// settings. The two effects are stored in the player's child_ef slots 0
						// and 1.
						p = Action_effect_appear(i, "copyheart.png", 0, obj.x[i], obj.y[i], 1, 0, 0, 0, 0);
						Action_se_player("copy.wav");
						ef.blender[p] = 1;
						ef.blend_pal[p] = 192;
						obj.child_ef[i, 0] = p;

						obj.move_count[i] = 0;
						obj.child_ef[i, 1] = Action_effect_appear(i, "bomb_1.png", 0, obj.x[i], obj.y[i], 1, 0, 0, 0, 0);
						break;
					/*--- イベントスキップ overwritelock剥がし ---*/
					case ("event_skip"):
						event_skip = true;
						break;
					/*--- イベントスキップで飛ぶ場所指定 ---*/
					case ("evskip_next"):
						// Sets where an event skip lands: the given room at entry point 0.
						// event_next is cleared again by Event_next_stage.
						stage_room = Convert.ToInt32(ev_data.param[k, 0]);
						point_num = 0;
						event_next = true;
						break;
					case ("chara_change"):
						playchara_id = Convert.ToInt32(ev_data.param[k, 0]);
						obj.id[current_player] = playchara_id;
						obj.g_id[current_player] = playchara_id;
						break;
					/*--- カメラズーム ---*/
					case ("zoom"):
						// Zooms from the current zoom_x and zoom_y using the script's mode string,
						// two short values and a double, with a fixed final argument of 30.
						Action_screenzoom(ev_data.param[k, 0],
							zoom_x, zoom_y,
							Convert.ToInt16(ev_data.param[k, 1]),
							Convert.ToInt16(ev_data.param[k, 2]),
							Convert.ToDouble(ev_data.param[k, 3]),
							30);
						break;
					/*--- 画面フェード ---*/
					case ("fade"):
						// Starting a fade always restarts its counter from 0.
						fade_type = Convert.ToInt16(ev_data.param[k, 0]);
						fade_count = 0;

						break;
					/*--- 画面フラッシュ ---*/
					case ("flash"):
						flash_time = Convert.ToInt16(ev_data.param[k, 0]);
						flash_r = Convert.ToInt16(ev_data.param[k, 1]);
						flash_g = Convert.ToInt16(ev_data.param[k, 2]);
						flash_b = Convert.ToInt16(ev_data.param[k, 3]);
						// Flash is run through the fade system as fade_type 9, after storing its
						// duration and RGB colour.
						fade_type = 9;
						break;
					/*--- 画面にエフェクトを表示 ---*/
					case ("effect_draw"):
						t_str = ev_data.param[k, 0];
						i = Convert.ToInt16(ev_data.param[k, 1]);
						j = Convert.ToInt16(ev_data.param[k, 2]);

						// An owner of -1 spawns a screen effect not attached to any object.
						// Parameter 4 decides whether it is drawn in front.
						p = Action_effect_appear(-1, t_str, 0, i, j, 1, 0, 0, 0, 0);
						ef.blender[p] = 1;
						ef.blend_pal[p] = Convert.ToInt16(ev_data.param[k, 3]);
						ef.front[p] = Convert.ToBoolean(ev_data.param[k, 4]);
						break;
					/*--- ピクチャー描画 ---*/
					case ("picture"):
						p = Convert.ToInt16(ev_data.param[k, 0]);
						t_str = ev_data.param[k, 1];
						// picture shows a static image. It zeroes the animation speed, frame
						// number and frame counter, and resets the scale to 1.0.
						pict.anima_spd[p] = 0;
						pict.anima_num[p] = 0;
						pict.flame[p] = 0;
						pict.handle[p] = ev_data.Picture_handle(t_str);
						pict.x[p] = Convert.ToInt16(ev_data.param[k, 2]);
						pict.y[p] = Convert.ToInt16(ev_data.param[k, 3]);
						pict.blend_pal[p] = Convert.ToInt16(ev_data.param[k, 4]);
						pict.direct[p] = Convert.ToInt16(ev_data.param[k, 5]);
						pict.extend[p] = 1.0;
						pict.exist[p] = true;
						break;
					case ("picture_p"):
						p = Convert.ToInt16(ev_data.param[k, 0]);
						t_str = ev_data.param[k, 1];
						// picture_p additionally sets angle and scale. It keeps the existing
						// anima_num and flame values and only stops the animation speed.
						pict.anima_spd[p] = 0;
						pict.handle[p] = ev_data.Picture_handle(t_str);
						pict.x[p] = Convert.ToInt16(ev_data.param[k, 2]);
						pict.y[p] = Convert.ToInt16(ev_data.param[k, 3]);
						pict.blend_pal[p] = Convert.ToInt16(ev_data.param[k, 4]);
						pict.direct[p] = Convert.ToInt16(ev_data.param[k, 5]);
						pict.angle[p] = Convert.ToDouble(ev_data.param[k, 6]);
						pict.extend[p] = Convert.ToDouble(ev_data.param[k, 7]);
						pict.exist[p] = true;
						break;
					case ("pict_anima"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						t_str = "";

						// Parameters 1 to 5 are position, alpha, direction and speed. Frame image
						// names start at parameter 6.
						pict.anima_spd[i] = Convert.ToInt16(ev_data.param[k, 5]);
						pict.anima_num[i] = 0;
						pict.flame[i] = 0;

						// Loads up to 8 frame images. A name of "-1" stores -1 as an end marker
						// and stops the loop, not the switch. Example: "a.png", "b.png", "-1"
						// gives handles a, b, -1. With 8 names no marker is written.
						for (int c = 0; c < 8; c++)
						{
							t_str = ev_data.param[k, 6 + c];
							if (t_str == "-1")
							{
								pict.anihandle[i, c] = -1;
								break;
							}
							else
							{
								pict.anihandle[i, c] = ev_data.Picture_handle(t_str);
							}
						}

						// The picture first shows frame 0 of the sequence just loaded.
						pict.handle[i] = pict.anihandle[i, 0];
						pict.x[i] = Convert.ToInt16(ev_data.param[k, 1]);
						pict.y[i] = Convert.ToInt16(ev_data.param[k, 2]);
						pict.blend_pal[i] = Convert.ToInt16(ev_data.param[k, 3]);
						pict.direct[i] = Convert.ToInt16(ev_data.param[k, 4]);
						pict.exist[i] = true;
						break;
					case ("pict_pal"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						pict.blend_pal[i] = Convert.ToInt16(ev_data.param[k, 1]);
						// Setting alpha directly cancels any gradual increase started by
						// pict_paladd.
						pict.pal_inclese[i] = false;
						break;
					case ("pict_bright"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						pict.bright_r[i] = Convert.ToInt16(ev_data.param[k, 1]);
						pict.bright_g[i] = Convert.ToInt16(ev_data.param[k, 2]);
						pict.bright_b[i] = Convert.ToInt16(ev_data.param[k, 3]);
						break;
					case ("pict_move"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						pict.moving[i] = true;
						pict.move_count[i] = 0;
						pict.move_endf[i] = Convert.ToInt16(ev_data.param[k, 4]);
						pict.move_type[i] = ev_data.param[k, 1];
						// The move always starts from the picture's current position. Parameters
						// are: id, type, target x, target y, frame count.
						pict.move_stx[i] = pict.x[i];
						pict.move_sty[i] = pict.y[i];
						pict.move_enx[i] = Convert.ToDouble(ev_data.param[k, 2]);
						pict.move_eny[i] = Convert.ToDouble(ev_data.param[k, 3]);
						j = pict.move_endf[i];

						double[] _acs = new double[4];
						// Accel_culcurater returns, in order, the initial x and y velocities
						// followed by the x and y accelerations for reaching the target in j
						// frames.
						_acs = Accel_culcurater(pict.move_stx[i], pict.move_sty[i], pict.move_enx[i], pict.move_eny[i], j);
						pict.move_ivx[i] = _acs[0];
						pict.move_ivy[i] = _acs[1];
						pict.move_acx[i] = _acs[2];
						pict.move_acy[i] = _acs[3];
						C_write("move to(" + pict.move_enx[i].ToString() + ", " + pict.move_eny[i].ToString() + ")\n");
						break;
					case ("pict_ex"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						pict.extend[i] = Convert.ToDouble(ev_data.param[k, 1]);
						break;
					case ("pict_paladd"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						pict.pal_inclese[i] = true;
						pict.pal_add[i] = Convert.ToInt16(ev_data.param[k, 1]);
						break;
					case ("pict_del"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						Picture_reset(i);
						break;
					case ("pict_clear"):
						// Resets picture slots 0 through object_max - 1.
						for (i = 0; i < object_max; i++)
						{
							Picture_reset(i);
						}
						break;
					/*--- ギミックの配置 ---*/
					case ("gimmick_set"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						j = Convert.ToInt16(ev_data.param[k, 1]);
						p = Convert.ToInt16(ev_data.param[k, 2]);

						// Parameter 0 selects the gimmick and its collision size, and parameters 1
						// and 2 give its position. The returned object index then receives the
						// direction in parameter 3.
						j = Action_gimmick_set(i, j, p, gm_data.col_x[i], gm_data.col_y[i]);
						obj.direct[j] = Convert.ToInt16(ev_data.param[k, 3]);
						break;
					case ("obj_gravity"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						obj.gravity[i] = Convert.ToBoolean(ev_data.param[k, 1]);
						break;
					case ("obj_mode"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						obj.mode[i] = Convert.ToInt16(ev_data.param[k, 1]);
						break;
					/*--- エネミーの配置 ---*/
					case ("enemy_set"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						j = Convert.ToInt16(ev_data.param[k, 1]);
						p = Convert.ToInt16(ev_data.param[k, 2]);

						// t_i first holds the graphic index for the enemy's graphic name, used to
						// look up its frame division. It is then reused for the new object index.
						// The if case also assigns t_i, since every switch section shares one
						// scope.
						int t_i = pl_data.chara_grafic_name(en_data.grafic_name[i]);
						t_i = Action_enemy_set(i, j, p, pl_data.div_x[t_i], pl_data.div_y[t_i]);
						obj.direct[t_i] = Convert.ToInt16(ev_data.param[k, 3]);
						break;
					case ("player_inv"):
						obj.invinsible[current_player] = Convert.ToBoolean(ev_data.param[k, 0]);
						break;
					/*--- ステージ遷移 ---*/
					case ("warp_stage"):
						// Queues a stage change and releases object and control freezes.
						// next_stage is acted on outside this method.
						stage_id = Convert.ToInt32(ev_data.param[k, 0]);
						stage_room = Convert.ToInt32(ev_data.param[k, 1]);
						point_num = Convert.ToInt32(ev_data.param[k, 2]);
						object_stop = false;
						control_stop = false;
						next_stage = true;
						gate_wait = false;
						break;
					case ("warp_area"):
						// Same as warp_stage, but also selects the area. area_cursor indexes
						// area_name to set the area string.
						area_cursor = Convert.ToInt16(ev_data.param[k, 0]);
						stage_id = Convert.ToInt32(ev_data.param[k, 1]);
						stage_room = Convert.ToInt32(ev_data.param[k, 2]);
						point_num = Convert.ToInt32(ev_data.param[k, 3]);
						area = area_name[area_cursor];
						object_stop = false;
						control_stop = false;
						next_stage = true;
						gate_wait = false;
						break;
					/*--- ステージリセット ---*/
					case ("reset_stage"):
						// start_pos comes from parameter 3, and the reset is requested through the
						// reset_stage flag.
						stage_id = Convert.ToInt32(ev_data.param[k, 0]);
						stage_room = Convert.ToInt32(ev_data.param[k, 1]);
						point_num = Convert.ToInt32(ev_data.param[k, 2]);
						start_pos = Convert.ToBoolean(ev_data.param[k, 3]);
						reset_stage = true;
						break;
					/*--- ステージから出て次のステージに行く ---*/
					case ("stage_end"):
						// Event_stage_end always returns false, so this ends the current run.
						running = Event_stage_end();
						break;
					/*--- オープニング用のアニメ再生フラグ ---*/
					case ("opening_anime"):
						opening_anime = 1;
						break;
					/*--- タイトルに戻る ---*/
					case ("title"):
						scene_change = true;
						back_to_title = true;
						control_stop = true;
						// Returning to the title uses fade type 4, stops both event flags and ends
						// the loop.
						fade_type = 4;
						//次のシーンに飛ぶ
						event_read = false;
						event_run = false;
						running = false;
						break;
					/*--- ラストクリア ---*/
					case ("last_clear"):
						Clear_timer();
						// Stage slots are indexed as a stage number plus a base from stage_ini.
						// last_clear uses the fixed slot 5 + stage_ini[6]. For a stage not yet
						// cleared, it advances the room and records whether a "clear" room exists
						// there. Unlike stage_clear, it does not stop the script.
						if (stage_clear[5 + stage_ini[6]] == false)
						{
							stage_room++;
							clear_event = st_data.stage_exist(area, stage_id, stage_room, "clear");
						}
						// The heart flag for the slot is set if either heart source was collected.
						if (gimheart_get == true || tempheart_get == true)
						{
							gimmick_heart[5 + stage_ini[6]] = true;
						}
						Action_clear_recoder();
						break;
					/*--- ステージクリア ---*/
					case ("stage_clear"):
						result_draw = true;
						control_stop = true;

						// Opens the result screen with its fade-in alpha and frame counter
						// restarted.
						result_pal = 0;
						result_flame_cnt = 0;

						Clear_timer();
						// Example: area_cursor 2 with stage_ini[2] = 10 and stage_id 3 uses slot
						// 13 for both the clear check and the heart flag.
						if (stage_clear[stage_id + stage_ini[area_cursor]] == false)
						{
							stage_room++;
							clear_event = st_data.stage_exist(area, stage_id, stage_room, "clear");
						}
						if (gimheart_get == true || tempheart_get == true)
						{
							gimmick_heart[stage_id + stage_ini[area_cursor]] = true;
						}
						Action_clear_recoder();
						event_read = false;
						event_run = false;
						running = false;
						break;
					/*--- 店開く ---*/
					case ("shop_open"):
						// Opens the shop with its counter reset, blocks control and pauses the
						// script until reading is re-enabled.
						shop_count = 0;
						shop_open = true;
						control_stop = true;
						event_read = false;
						running = false;
						break;
					/*--- デッドラインを出す ---*/
					case ("dead_line_set"):
						dead_line_exist = true;
						// Parameter 0 is the dead line's speed and parameter 1 is its starting x.
						dead_line_speed = Convert.ToDouble(ev_data.param[k, 0]);
						dead_line_x = Convert.ToDouble(ev_data.param[k, 1]);
						break;
					/*--- デッドラインをしまう ---*/
					case ("dead_line_delete"):
						dead_line_exist = false;
						break;
					/*--- カメラ固定 ---*/
					case ("camfix"):
						cammera_fix = true;
						// Fixing the camera works by placing the cammera_obj object at the given
						// point. cammove only clears the flag.
						obj.x[cammera_obj] = Convert.ToInt16(ev_data.param[k, 0]);
						obj.y[cammera_obj] = Convert.ToInt16(ev_data.param[k, 1]);
						break;
					/*--- カメラ固定解除 ---*/
					case ("cammove"):
						cammera_fix = false;
						break;
					/*--- プレイヤーのワープ ---*/
					case ("playerwarp"):
						// Teleports the current player. Velocity and state are left unchanged.
						obj.x[current_player] = Convert.ToInt16(ev_data.param[k, 0]);
						obj.y[current_player] = Convert.ToInt16(ev_data.param[k, 1]);
						break;

					/*--- 風リザルト用 ---*/
					case ("wind_set"):
						wind_set = true;
						wind_direct = Convert.ToInt16(ev_data.param[k, 0]);
						break;

					/*--- ギミックミュージアムリザルト用 ---*/
					case ("museum"):
						// Scans at most 128 stage points, stopping at the first empty name. Each
						// name is parsed as an integer, and 1 is added to get the gimmick number;
						// for example "4" gives gimmick 5. Points whose gimmick was never copied
						// are skipped, and gimmick 50 is turned to face -1.
						for (int c = 0; c < 128; c++)
						{
							if (st_data.point_name[c] == "") { break; }
							int g_no = Convert.ToInt32(st_data.point_name[c]) + 1;
							if (gimmick_copy[g_no] == false) { continue; }
							j = Action_gimmick_set(g_no, st_data.point_x[c], st_data.point_y[c], gm_data.col_x[g_no], gm_data.col_y[g_no]);
							obj.foelaser[j] = true;
							if (g_no == 50) { obj.direct[j] = -1; }
							Action_gimmick_setup_runner(j);
						}
						break;

					/*--- スロー開始 ---*/
					case ("slow"):
						slow_motion = true;
						slow_count = 0;
						slow_timer = Convert.ToInt16(ev_data.param[k, 0]);
						slow_fskip = Convert.ToInt16(ev_data.param[k, 1]);
						break;
					/*--- 背景イベント ---*/
					case ("bgchange"):
						// Cross-fades the background over 30 ticks. The old id and offset are kept
						// in fadebg_id and fadebg_y before the new background is loaded.
						bg_change = true;
						bchange_cnt = 0;
						bchange_lim = 30;
						fadebg_id = bg_id;
						fadebg_y = st_data.stage_bg_y[0];
						bg_id = graf_data.background_load(ev_data.param[k, 0]);
						st_data.stage_bg_y[0] = Convert.ToInt16(ev_data.param[k, 1]);
						break;
					/*--- bgm演奏 ---*/
					case ("playsound"):
						// Parameter 1 is parsed as a bool, so it must be "True" or "False", in any
						// case.
						bool repeat_f = Convert.ToBoolean(ev_data.param[k, 1]);
						Action_sound_player(ev_data.param[k, 0], repeat_f);
						break;
					case ("stopsound"):
						i = Convert.ToInt16(ev_data.param[k, 0]);
						// Parameter 0 here is an index into bgm_data.handle, not a file name as in
						// playsound.
						DX.StopSoundMem(bgm_data.handle[i]);
						break;
					/*--- サウンドの再生地点を指定 ---*/
					case ("play_position"):
						// Parsed as Int32 and widened to the long the DxLib call takes. Parameter
						// 1 indexes bgm_data.handle.
						long position = Convert.ToInt32(ev_data.param[k, 0]);
						int snd_id = Convert.ToInt32(ev_data.param[k, 1]);
						DX.SetCurrentPositionSoundMem(position, bgm_data.handle[snd_id]);
						break;
					/*--- サウンドエフェクト音を演奏 ---*/
					case ("se_play"):
						Action_se_player(ev_data.param[k, 0]);
						break;
					/*--- マップオブジェクトのイベント命令 ---*/
					case ("ev_wait"):
						// Parameter 0 of each ev_ opcode is a spawn slot. It is mapped through
						// event_spone_id to the real object index.
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						obj.order_name[i] = "wait";
						obj.direct[i] = Convert.ToInt32(ev_data.param[k, 1]);
						obj.walking[i] = false;
						obj.moving[i] = false;
						obj.event_order[i] = true;
						break;
					case ("ev_walk"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						obj.order_name[i] = "walk";
						obj.direct[i] = Convert.ToInt32(ev_data.param[k, 1]);
						obj.rutain_wait[i] = Convert.ToInt32(ev_data.param[k, 2]);
						obj.rutain_count[i] = 0;
						obj.walking[i] = true;
						obj.moving[i] = true;
						obj.event_order[i] = true;
						// walk and dash differ in the mode they set: 0 for walk, 2 for dash.
						obj.mode[i] = 0;
						break;
					case ("ev_dash"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						obj.order_name[i] = "dash";
						obj.direct[i] = Convert.ToInt32(ev_data.param[k, 1]);
						obj.rutain_wait[i] = Convert.ToInt32(ev_data.param[k, 2]);
						obj.rutain_count[i] = 0;
						obj.walking[i] = true;
						obj.moving[i] = true;
						obj.event_order[i] = true;
						obj.mode[i] = 2;
						break;
					case ("ev_mover"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						obj.vx[i] = Convert.ToDouble(ev_data.param[k, 1]);
						obj.vy[i] = Convert.ToDouble(ev_data.param[k, 2]);
						break;
					case ("ev_order"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						// ev_order sets any order name with direction and routine wait, without
						// changing the walking or moving flags.
						obj.order_name[i] = ev_data.param[k, 1];
						obj.direct[i] = Convert.ToInt32(ev_data.param[k, 2]);
						obj.rutain_wait[i] = Convert.ToInt32(ev_data.param[k, 3]);
						obj.rutain_count[i] = 0;
						obj.event_order[i] = true;
						break;
					case ("ev_emote"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						obj.fase_type[i] = Convert.ToInt32(ev_data.param[k, 1]);
						// A face count of -1 presumably restarts the emote display; the counter's
						// handling lies outside this method.
						obj.fase_count[i] = -1;
						break;
					case ("ev_anima"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						obj.order_name[i] = "animate";
						// The named state is converted to a state number. Clearing anima_grafixed
						// lets the animation choose frames again, undoing ev_anigrafix.
						obj.stat[i] = pl_data.plstat_convert(Convert.ToString(ev_data.param[k, 1]));
						obj.move_count[i] = 0;
						obj.direct[i] = Convert.ToInt32(ev_data.param[k, 2]);
						obj.anima_grafixed[i] = false;
						break;
					case ("ev_anigrafix"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						obj.handle[i] = Convert.ToInt16(ev_data.param[k, 1]);
						obj.anima_grafixed[i] = true;
						break;
					case ("ev_effect"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						t_str = ev_data.param[k, 1];

						p = Action_effect_appear(i, t_str, 0, obj.x[i], obj.y[i], 2, 0, 0, 0, 0);
						ef.blender[p] = 1;
						ef.blend_pal[p] = Convert.ToInt16(ev_data.param[k, 2]);
						obj.child_ef[i, 0] = p;
						obj.move_count[i] = 0;
						break;
					case ("ev_effect_f"):
						// When follow is true, parameters 3 and 4 become follow offsets and the
						// effect spawns at the object's position. Otherwise they offset the spawn
						// position and the follow offsets stay 0. Example: follow false with 10,
						// -20 spawns the effect at obj.x + 10, obj.y - 20.
						int x = 0;
						int y = 0;
						int x_add = 0;
						int y_add = 0;

						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						t_str = ev_data.param[k, 1];
						bool follow_f = Convert.ToBoolean(ev_data.param[k, 2]);
						if (follow_f == true)
						{
							x_add = Convert.ToInt16(ev_data.param[k, 3]);
							y_add = Convert.ToInt16(ev_data.param[k, 4]);
						}
						else
						{
							x = Convert.ToInt16(ev_data.param[k, 3]);
							y = Convert.ToInt16(ev_data.param[k, 4]);
						}
						double ex = Convert.ToDouble(ev_data.param[k, 5]);
						double eh = Convert.ToDouble(ev_data.param[k, 6]);
						int direct = Convert.ToInt16(ev_data.param[k, 7]);

						p = Action_effect_appear(i, t_str, 0, obj.x[i] + x, obj.y[i] + y, ex, eh, 0, 0, direct);
						ef.follow[p] = follow_f;
						ef.follow_dir[p] = direct;
						ef.follow_x[p] = x_add;
						ef.follow_y[p] = y_add;
						ef.blender[p] = 1;
						ef.blend_pal[p] = Convert.ToInt16(ev_data.param[k, 8]);
						ef.front[p] = Convert.ToBoolean(ev_data.param[k, 9]);
						obj.child_ef[i, 0] = p;
						obj.move_count[i] = 0;
						break;
					case("ef_pal"):
						// ef_pal and ef_decrese take an effect slot directly, not a spawn slot.
						p = Convert.ToInt16(ev_data.param[k, 0]);
						ef.blend_pal[p] = Convert.ToInt16(ev_data.param[k, 1]);
						break;
					case ("ef_decrese"):
						p = Convert.ToInt16(ev_data.param[k, 0]);
						ef.pal_decrece[p] = true;
						break;
					case ("ev_erase"):
						i = event_spone_id[Convert.ToInt16(ev_data.param[k, 0])];
						// ev_erase disposes a spawned object. ev_eraself disposes the object that
						// owns this event.
						Action_object_dispose(i);
						C_write("けし");
						break;
					case ("ev_eraself"):
						Action_object_dispose(evread_id);
						break;
					/*--- 分岐処理 ---*/
					case ("if"):
						string[] t_str_ = new string[2];
						// Strips one wrapping character from each end of the condition, so
						// "(a==b)" becomes "a==b". The string comparison result is held in
						// block_run for the following "{".
						t_i = ev_data.param[k, 0].Length;
						t_str = ev_data.param[k, 0].Substring(1, t_i - 2);
						t_str_ = Event_operand_separate(t_str);
						block_run = Event_operand_culcurate(t_str_[0], t_str_[1]);

						break;
					/*--- 分岐時のブロック開始 ---*/
					case ("{"):
						//condition falseならendになるまで飛ばす
						if (block_run == true)
						{
							block_run = false;
							break;
						}

						// Skips a false block. p counts nested "{", and k moves to the matching
						// "}", which the k++ below steps past. Example: "{", "mes", "{", "}", "}"
						// reaches p 0 at the last "}", so c is 4. If "end" comes first, k is
						// unchanged and the block body runs.
						p = 0;
						for (int c = 1; c < ushort.MaxValue; c++)
						{
							if (ev_data.order[k + c] == "end") { break; }
							if (ev_data.order[k + c] == "{") { p++; }
							if (ev_data.order[k + c] == "}")
							{
								if (p == 0)
								{
									k += (short)c;
									break;
								}
								p--;
							}
						}
						break;
					/*--- 選択肢を出す ---*/
					case ("opt"):
						// Shows two choices with the cursor on the first. The choice is read back
						// later through "select" in an if.
						selector_opt = true;
						opt_string[0] = ev_data.param[k, 0];
						opt_string[1] = ev_data.param[k, 1];
						opt_cursor = 0;
						control_stop = true;

						event_read = false;
						running = false;
						break;
					/*--- データセーブ ---*/
					case ("datasave"):
						// The save file name is built from file_cy, for example save_1.sav when
						// file_cy is 1.
						Save_datasave("save_" + file_cy + ".sav");
						break;
					case ("check_reset"):
						// check_point values 0 and 2 can be tested in if conditions through the
						// "check_point" name.
						check_point = 0;
						break;
					case ("check_end"):
						check_point = 2;
						break;
					/*--- イベント終了 ---*/
					case ("end"):
						// Event_end always returns false, ending this run.
						running = Event_end();

						break;
				}
				// Runs after every instruction, including the one that paused. The saved line
				// therefore points past it.
				k++;
			}

			ev_data.line = k;
		}

		/********************************************
		◇ マップ上イベント発生でのもろもろ ◇
		********************************************/
		void Event_type_excute()
		{
			// Handles the map event selected by type_event. Only the "move" type has an effect: it
			// sets the next room and entry point, then plays the gate sound.
			if (st_data.event_type[type_event] == "move")
			{
				//ワープ　次のルーム移動
				stage_room = st_data.move_map[type_event];
				point_num = st_data.move_point[type_event];
				gate_wait = true;
				Action_se_player("gate_2.wav");
				// Event_end clears object_stop and control_stop, so they must be set again after
				// it to freeze play. The player then enters state 38 with its counter reset.
				Event_end();
				object_stop = true;
				control_stop = true;
				obj.stat[current_player] = 38;
				obj.move_count[current_player] = 0;
			}

			// type_event is always reset to -1, so each trigger is handled only once.
			type_event = -1;
		}

		/********************************************
		◇ ステージ終了処理 ◇
		********************************************/
		bool Event_stage_end()
		{
			// Ends a stage and starts a scene change. fade_type 4 is used only when no fade is
			// already running, meaning fade_type is 0. Skip and subtitle state are cleared. Always
			// returns false for the interpreter's running flag.
			scene_change = true;
			control_stop = true;
			if (fade_type == 0) { fade_type = 4; }
			event_read = false;
			event_run = false;
			bool running = false;
			event_skip = false;
			teroppe_reading = false;
			return running;
		}

		/********************************************
		◇ ステージ終了処理からの次ステージ移行処理 ◇
		********************************************/
		bool Event_next_stage()
		{
			// Releases the object and control freezes, forces fade type 4, consumes event_next and
			// sets gate_wait. Always returns false.
			event_run = false;
			object_stop = false;
			control_stop = false;
			fade_type = 4;
			bool running = false;
			event_next = false;
			gate_wait = true;

			return running;
		}

		/********************************************
		◇ イベント終了 ◇
		********************************************/
		bool Event_end()
		{
			// Stops event reading and running, unfreezes objects and control, and clears
			// event_skip. Always returns false, so callers can assign it to running.
			event_read = false;
			event_run = false;
			object_stop = false;
			control_stop = false;
			bool running = false;
			event_skip = false;
			return running;
		}

		/********************************************
		◇ コンディション・オペランド分割 ◇
		********************************************/
		string[] Event_operand_separate(string str)
		{
			string[] operand = new string[2];

			// Splits at the first "==". Example: "player_id==2" gives j = 9 and k = 12 - 9 - 2 =
			// 1, so the operands are "player_id" and "2". Without "==", j is -1 and Substring
			// throws ArgumentOutOfRangeException.
			int j = str.IndexOf("==", 0);
			int k = str.Length - j - 2;

			operand[0] = str.Substring(0, j);
			operand[1] = str.Substring(j + 2, k);

			for (int p = 0; p < 2; p++)
			{
				// Each operand is passed through Event_value_replace, so either side may name a
				// variable.
				operand[p] = Event_value_replace(operand[p]);
			}
			return operand;
		}

		/********************************************
		◇ イベント判別定数を値に置換 ◇
		********************************************/
		string Event_value_replace(string value)
		{
			// Known names are replaced by the current value as a string. Anything else, such as a
			// literal number, is returned unchanged.
			string str = value;

			switch (value)
			{
				case ("player_id"):
					str = playchara_id.ToString();
					break;
				case ("deth_count"):
					str = deth_count.ToString();
					break;
				case ("check_point"):
					int ch = check_point;
					str = ch.ToString();
					break;
				case ("select"):
					str = opt_cursor.ToString();
					break;
				case ("clear_d"):
					// bool.ToString yields "True" or "False", so the other operand must match that
					// exact case.
					str = stage_clear[stage_ini[8]].ToString();
					break;
			}

			return str;
		}
        #region コンディション演算
        /********************************************
        ◇ コンディション演算 ◇
		********************************************/
        bool Event_operand_culcurate(int a, int b)
        {
            // Integer equality test: returns true only when a equals b.
            bool b_out = false;

            if (a == b)
            {
                b_out = true;
            }

            return b_out;
        }

        /// <summary>
        /// Used by the if opcode. C# string == compares ordinally and case-sensitively, so "2" and
        /// "02" are unequal.
        /// </summary>
        bool Event_operand_culcurate(string a, string b)
        {
            bool b_out = false;

            if (a == b)
            {
                b_out = true;
            }

            return b_out;
        }
        #endregion
    }
}
