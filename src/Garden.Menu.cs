/*
 * Runs the per-frame logic for text messages, two-way choices, the shop, the pause menu and the
 * stage/area select screens, all drawn with DxLib. The loop methods draw first and then return
 * early while a fade is running (fade_type not 0), so input is read only once a fade has finished.
 * Many counters (mpage_cnt, marrow_cnt, shop_count, money_count, buy_count, map_anima) are
 * advanced inside the draw methods. Drawing therefore has to run every frame for animations to
 * progress and for the shop to accept input. Menu_initialized and Stage_initialized reset the
 * shared fields before their loops run, and Stage_area_load rebuilds the tile layers and places
 * the player from the loaded map data.
 */
using System;
using DxLibDLL;

namespace Gardener
{
	partial class Garden
	{
		/// <summary>
		/// Reveals one more letter per call until message_count reaches letter_length. The cancel
		/// key or hitkey[45] jumps straight to the full text. Once the text is complete, a nonstop
		/// message hands control back to event reading at once; any other message waits for a key
		/// press.
		/// </summary>
		private void message_controll()
		{
			if (!message_reading) { return; }

			if (message_count < letter_length)
			{
				message_count++;
				if ((trigger[Key_cancel[decan_reverse]] == 1 || hitkey[45] == 1))
				{
					// Setting the count to the full length makes the next call take the finished
					// branch.
					message_count = letter_length;
				}
			}
			else
			{
				// nonstop_mes is used up here, so the message after it waits for input again.
				if (nonstop_mes)
				{
					key_wait = false;
					event_read = true;
					nonstop_mes = false;
				}
				else
				{
					message_count = letter_length;
					key_wait = true;
				}
			}
			// While a selector is open, selector_controll handles the decide key instead, so
			// message_wait is skipped.
			if (key_wait && !(selector_opt))
			{
				message_wait();
				return;
			}
		}

		private void message_wait()
		{
			// Clearing key_wait and setting event_read lets the event reader continue with the
			// next command.
			if ((trigger[Key_decide[decan_reverse]] == 1 || hitkey[45] == 1))
			{
				key_wait = false;
				event_read = true;
				Action_se_player("select_3.wav");
			}
		}

		/// <summary>
		/// Handles a two-option choice: keys 200 and 208 move opt_cursor through choose with a
		/// count of 2, and decide closes the selector and resumes event reading.
		/// </summary>
		private void selector_controll()
		{
			if (!selector_opt){ return; }

			if (hitkey[200] == 1 || hitkey[208] == 1)
			{
				opt_cursor = choose(opt_cursor, 2);
			}

			if (trigger[Key_decide[decan_reverse]] == 1)
			{
				event_read = true;
				selector_opt = false;
				Action_se_player("decide.wav");
			}
		}

		private void Action_shop_control()
		{
			// Buying and leaving only work once both buy_count and shop_count equal 31.
			// Stage_shop_draw stops each of them at 31, so input is held back until the slide-in
			// and the last purchase animation have finished.
			if (trigger[Key_decide[decan_reverse]] == 1 && buy_count == 31 && shop_count == 31)
			{
				if (Stage_Shop_buy(shop_cursor))
				{
					// The price is kept in buyvalue, and resetting money_count to 0 restarts the
					// rising "-price" text in Stage_shop_draw.
					buyvalue = shop_data.value[shop_cursor];
					money_count = 0;
					Action_se_player("coin.wav");
				}
				else
				{
					Action_se_player("cansel_1.wav");
				}
			}

			if (trigger[Key_cancel[decan_reverse]] == 1 && buy_count == 31 && shop_count == 31)
			{
				shop_open = false;
				event_read = true;
				// Leaving the shop writes the save file named after file_cy, for example
				// "save_2.sav" when file_cy is 2.
				Save_datasave("save_"+file_cy+".sav");
				Action_se_player("cansel_1.wav");
			}

			// The cursor can move among the five items even while an animation is still playing.
			if (trigger[200] == 1 || trigger[208] == 1)
			{
				shop_cursor = choose(shop_cursor, 5);
			}
		}

		private void Menu_initialized()
		{
			// Resets menu paging and starts fade type 7 from count 0. staex_cursor 1 puts the exit
			// prompt's cursor on its second option by default.
			menu_selector = 0;
			staex_cursor = 1;
			menu_scene = 0;
			menu_prescene = 0;
			menu_mode = 0;
			fade_type = 7;
			fade_count = 0;
			marrow_cnt = 0;
			mpage_cnt = 0;
			initialize = true;
		}

		private void Menu_loop()
		{
			// When fade type 6 has finished, the game returns to scene 1 and starts fade type 7.
			// The menu is drawn every frame, but input is handled only when no fade is active.
			if (fade_type == 6 && fade_end)
			{
				scene = 1;
				fade_type = 7;
				picture_stop = false;
			}
			Menu_draw();
			if (fade_type != 0) { return; }
			Menu_control();
		}

		private void Menu_draw()
		{
			Menu_main_draw();
			if (menu_mode == 1)
			{
				Menu_check_draw();
			}
		}

		private void Menu_main_draw()
		{
			int gx;
			int gy;
			DX.DrawGraph(0,0,system.menu[playchara_id],0);
			// Page transition: when mpage_cnt is 0 the current page is shown at full blend. For
			// counts 1–7 the previous page (menu_prescene) fades out while shifting by mpage_dir*4
			// px per step. For counts 8–15 the new page fades in from the opposite side. For
			// example, at count 4 the old page gets blend 64*4=256 and an offset of 16*mpage_dir.
			// At count 12 the new page gets blend 256 and an offset of -16*mpage_dir.
			int dis_cnt = 16 - mpage_cnt;
			int extra_x = 0;
			int m_scene = menu_scene;
			int setu = 3;
			// Pages 0–2 are fixed. Pages 3 up to tablenum-1 are command tables, and tablenum
			// (pagenum+3) is the controls page, which is why Menu_main_control cycles through
			// pagenum+4 pages.
			int tablenum = system.pagenum[playchara_id] + (4 - 1);
			if (mpage_cnt >= 8)
			{
				dis_cnt = mpage_cnt - 8;
				extra_x = (mpage_cnt-16) * mpage_dir * 4;
			}else if (mpage_cnt >= 1)
			{
				m_scene = menu_prescene;
				dis_cnt = 8 - mpage_cnt;
				extra_x = (mpage_cnt) * mpage_dir * 4;
			}
			DX.SetDrawBlendMode(1,64*dis_cnt);

			
			if (m_scene == 0)
			{
				gx = 64 + extra_x;
				gy = 64;
				string mes = "";
				// A slot value of -1 means the slot is empty. Otherwise the copygim image arrays
				// are indexed by id-9, so id 9 uses element 0.
				if (replicate_id[(int)repslot] == -1){
					mes = "からっぽ";
					Draw_string(mes,gx+64,gy,mes.Length);
					mes = "コピーボタンを押すことで\\nレプリケート・ガンを発射して\\nギミックをコピーすることができるぞ！！";
					Draw_string(mes,gx,gy+64,mes.Length);
					DX.DrawRotaGraph(64+24+extra_x,64+16,1,0,system.empty_eng,1);
					DX.DrawRotaGraph(64+24+extra_x,64+16,1,0,system.empty_handle,1);
				}else{
					mes = system.gimmick_name[replicate_id[(int)repslot]];
					Draw_string(mes,gx+64,gy,mes.Length);
					mes = system.gimmick_explain[replicate_id[(int)repslot]];
					Draw_string(mes,gx,gy+64,mes.Length);
					DX.DrawRotaGraph(64+24+extra_x,64+16,1,0,system.copygim_eng[replicate_id[(int)repslot]-9],1);
					DX.DrawRotaGraph(64+24+extra_x,64+16,1,0,system.copygim_handle[replicate_id[(int)repslot]-9],1);
				}
			}else if(m_scene == 1)
			{
				gx = 64 + extra_x;
				gy = 64;
				string mes = system.menu_explain[playchara_id];
				Draw_string(mes,gx,gy,mes.Length);
			}else if (m_scene == 2)
			{
				gx = 64 + extra_x;
				gy = 64;
				string mes = "";
				// The town has a fixed description. Every other area shows its st_data description
				// and its icon, chosen by area_cursor.
				if (area == "town")
				{
					mes = "タウン\\n\\n普段暮らす山のふもとにある町。\\n"
						+ "通いすぎて割と存在を覚えられてるから\\nうかつなことはできないぞ。\\n\\n勝手に"
						+ "ギミック博物館を\\n建てたりもしてる。";
					Draw_string(mes,gx,gy,mes.Length);
				}else 
				{
					mes = st_data.area_explain[(int)area_cursor];
					Draw_string(mes,gx,gy,mes.Length);
					DX.DrawRotaGraph(480+extra_x,288,1,0,system.stage_icon[(int)area_cursor],1);
				}	
			}else if (m_scene == tablenum)
			{
				gx = 64 + extra_x;
				gy = 64;
				string mes = "操作説明";
				Draw_string(mes,gx,gy,mes.Length);
				DX.DrawRotaGraph(320+extra_x,224,1,0,system.control,1);
				DX.DrawRotaGraph(320+128+extra_x,148,1,0,system.overkey,1);
			}else
			{
				int k;
				// Each command page lists up to six rows starting at entry (m_scene-3)*6, so page
				// 4 shows entries 6–11. The first null command ends the list early.
				for (k = 0; k < 6; k++)
				{
					gx = 64 + extra_x;
					gy = 64 + (k * 32);
					int addnum  = (m_scene - setu) * 6;
					if (system.command[playchara_id,k+addnum] == null)
					{
						break;
					}
					string mes = system.command[playchara_id,k+addnum];
					Draw_string(mes,gx,gy,mes.Length);
					gx = 288 + extra_x;
					mes = system.skillname[playchara_id,k+addnum];
					Draw_string(mes,gx,gy,mes.Length);
				}
				
			}
			DX.SetDrawBlendMode(1,255);
			gx = 96;
			gy = 384;
			string select = "つづける\\nやめる";
			Draw_string(select,gx,gy,select.Length,true);
			gx = 72;
			gy = 384 + menu_selector*Fontsize;
			select = "→";
			Draw_string(select,gx,gy,select.Length,true);

			DX.SetDrawBlendMode(1,255);
			DX.DrawRotaGraph(710,360,1,0,(system.menu_graphic[playchara_id]),1,0);

			int cx,cy,add;
			cx = 260;
			cy = 416;
			add = 0;
			// Draws five tab icons; adding 5 to the index picks the highlighted image. Pages 0–2
			// highlight their own tab, the controls page highlights tab 4, and all command pages
			// share tab 3.
			for (int k = 0; k < 5; k++)
			{
				add = 0;
				if (m_scene <= 2)
				{
					if (m_scene == k)
					{
						add = 5;
					}
				}else if (m_scene == tablenum)
				{
					if (k == 4)
					{
						add = 5;
					}
				}else
				{
					if (k == 3)
					{
						add = 5;
					}
				}
				DX.DrawRotaGraph(cx+k*64,cy,1,0,system.meicon[k+add],1,0);
			}
			
			int a_x = 32;
			int a_y = 240;
			// marrow_cnt cycles 0–29, so the arrow offset rises as cnt/4 up to 3 and then falls as
			// (30-cnt)/4. For example, 14 gives 3, 26 gives 1 and 29 gives 0. The two arrows move
			// apart by this many pixels.
			int frame = marrow_cnt/4;
			if (marrow_cnt >= 15)
			{
				frame = (30 - marrow_cnt)/4;
			}
			DX.DrawRotaGraph(a_x-frame,a_y,1,(0),(system.menu_arrow[playchara_id,(int)ar_left]),1,1);
			DX.DrawRotaGraph(window_x-a_x+frame,a_y,1,(0),(system.menu_arrow[playchara_id,(int)ar_right]),1,0);
			// The page transition counter advances here in the draw step; after reaching 16 it
			// returns to idle 0, so a page turn lasts 15 frames.
			if (mpage_cnt >= 1)
			{
				mpage_cnt++;
			}
			if (mpage_cnt >= 16)
			{
				mpage_cnt = 0;
			}
			marrow_cnt++;
			if (marrow_cnt >= 30)
			{
				marrow_cnt = 0;
			}
		}

		private void Menu_check_draw()
		{
			// Dims the screen with a 192-alpha white box. Each text line is shifted left by 4 px
			// per character, and the cursor moves 96 px per staex_cursor step.
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,192);
			DX.DrawBox(0,0,window_x,window_y,DX.GetColor(255,255,255),1);
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,255);

			int x_ = 427;
			int y_ = 240;
			DX.DrawRotaGraph(x_,y_,1,0,system.infomation[playchara_id],1);
			
			string als = "";
			int al_x = 339;
			int al_y = 192;
			als = "ステージからでますか？";
			Draw_string(als,al_x-als.Length*4,al_y,als.Length,true);
			als = "\u3000でる\u3000\u3000でない";
			Draw_string(als,al_x-als.Length*4,al_y+64,als.Length,true);

			Draw_cursor(0,al_x-48+staex_cursor*96,al_y+64);
		}

		private void Menu_control()
		{
			// menu_mode 0 is the main pause menu and menu_mode 1 is the stage-exit confirmation.
			switch (menu_mode)
			{
				case 0:
					Menu_main_control();
				break;
				case 1:
					Menu_stageexit_control();
				break;
			}
		}

		private void Menu_main_control()
		{
			if (trigger[Key_cancel[decan_reverse]] == 1)
			{
				fade_type = 8;
				fade_count = 0;
				Action_se_player("cansel_1.wav");
			}

			// Selector 0 starts the same fade type 8 as cancel, while selector 1 opens the exit
			// prompt with the cursor on its second option.
			if (trigger[Key_decide[decan_reverse]] == 1)
			{
				switch (menu_selector)
				{
					case 0:
					fade_type = 8;
					fade_count = 0;
					break;
					case 1:
					menu_mode = 1;
					staex_cursor=1;
					break;
				}
				Action_se_player("decide.wav");
			}

			if (hitkey[200] == 1 || hitkey[208]==1)
			{
				menu_selector = choose(menu_selector,2);
			}

			if (trigger[205] == 1 || trigger[203] == 1)
			{
				// A new page turn starts only when the previous one is finished. menu_prescene
				// keeps the old page for the fade-out, and mpage_dir is 1 unless hitkey[205] is
				// held, in which case it is -1.
				if (mpage_cnt == 0)
				{
					menu_prescene = menu_scene;
					int tablenum = system.pagenum[playchara_id] + 4;
					menu_scene = choose(menu_scene,tablenum);
					mpage_cnt = 1;
					mpage_dir = 1;
					if (hitkey[205] == 1)
					{
						mpage_dir = -1;
					}
				}
			}

			// ar_left and ar_right choose the arrow image (1 while the key is held, 0 otherwise)
			// used in Menu_main_draw.
			if (hitkey[203] == 1)
			{
				ar_left = 1;
			}else
			{
				ar_left = 0;
			}
			if (hitkey[205] == 1)
			{
				ar_right = 1;
			}else
			{
				ar_right = 0;
			}
		}
		
		private void Menu_stageexit_control()
		{
			if (trigger[Key_cancel[decan_reverse]] == 1)
			{
				menu_mode = 0;
				Action_se_player("cansel_1.wav");
			}

			if (trigger[Key_decide[decan_reverse]] == 1)
			{
				// Cursor 0 leaves the stage: scene 3, action state reset and the copied ability
				// trimmed. Cursor 1 goes back to the main menu.
				switch (staex_cursor)
				{
					case 0:
					scene = 3;
					Action_end_reset();
					Menu_ability_trash();
					picture_stop = false;
					Action_se_player("decide.wav");
					break;
					case 1:
					menu_mode = 0;
					Action_se_player("cansel_1.wav");
					break;
				}
			}
			if (trigger[205] == 1 || trigger[203] == 1)
			{
				// The left and right triggers switch the two options, but not while a page turn is
				// still animating.
				if (mpage_cnt == 0)
				{
					staex_cursor = choose(staex_cursor,2);
				}
			}
		}

		private void Menu_ability_trash()
		{
			// Only a copied gimmick with id 9 is removed when leaving the stage; other ids stay in
			// the slot.
			if (replicate_id[(int)repslot] == 9)
			{
				replicate_id[(int)repslot] = -1;
			}
		}

		public void Stage_initialized()
		{
				// Music per area_cursor; the nine entries cover cursors 0–8, and entry 7 is an
				// empty name.
				string[] bgm = new string[9]{
					"soyokaze_select2.ogg",
					"yuttari_ocien.ogg",
					"SweetStreet2.ogg",
					"Dolce_s_SweetsLand.ogg",
					"mountain_sunset.ogg",
					"Elsapa_s_GimicLand.ogg",
					"Racing_Running.ogg",
					"",
					"Dolce_s_SweetsLand.ogg",
				};
				// Clears every object slot and effect slot from 0 to object_max-1 before the
				// select screen is rebuilt.
				for (int cy = 0; cy < object_max; cy++)
				{
					Action_object_dispose(cy);
					Action_effect_dispose(cy);
				}
				if (area == "title")
				{
					opening_anime = 1;
				}
				Action_player_set(playchara_id,427,240);
				mappos_x = 0;
				mappos_y = 0;
				map_scx = 0;
				map_scy = 0;
				map_anima = 0;
				next_scene = 1;
				cam_y = 0;
				cam_x = 0;
				staex_cursor = 1;
				if (Exhibit_game)
				{
					replicate_id[(int)repslot] = -1;
				}
				repslot_num = 1;
				if (playchara_id == 1)
				{
					Gamemode_stage = 1;
				}
				if (playchara_id == 0)
				{
					Gamemode_stage = 0;
				}
				// Stage mode 1 always uses area 8. opening_anime 2 marks that stage_cursor has
				// already been reset, so calling this again keeps the current cursor.
				if (Gamemode_stage == 1)
				{
					if (opening_anime != 2)
					{
						stage_cursor = 0;
						opening_anime = 2;
					}
					area_cursor = 8;
					area = area_name[(int)area_cursor];
					stage_nest = 1;
				}
				obj.stat[current_player] = 0;
				obj.move_count[current_player] = 0;
				// Moves on to the next area automatically when the player returns with
				// unlocked_stage set and the current stage cleared, area_cursor is below 6, and
				// the cursor is on the area's last stage outside trial mode. The new area starts
				// at its first stage, with fade type 8 and scene 1.
				if (stage_nest == 1 && unlocked_stage && 
					stage_clear[stage_cursor + stage_ini[(int)area_cursor]] && area_cursor < 6)
				{
					if (stage_cursor == stage_number[(int)area_cursor] - 1 && !Trial_flag)
					{	
						area_cursor++;
						area = area_name[(int)area_cursor];
						stage_cursor = 0;
						playable = Stage_playable_counter();
						opening_anime = 1;
		
						playchara_id = obj.id[current_player];
						stage_id = 38;
						stage_room = 1;
						
						fade_type = 8;
						next_scene = 1;
						control_stop = false;
					}
				}
				else
				{
					unlocked_stage = false;
					control_stop = false;
				}
				// clear_memoria reports whether this stage has a "clear" entry; Stage_select_draw
				// uses it to offer the recollection prompt.
				clear_memoria = st_data.stage_exist(area,stage_cursor,10,"clear");
				// For character 0, opening_anime 2 is used up without starting music; otherwise
				// the area's track starts with its flag set to true.
				if (opening_anime == 2 && playchara_id == 0)
				{
					opening_anime = 0;
				}
				else
				{
					Action_sound_player(bgm[(int)area_cursor],true);
				}
				// area_num counts unlocked areas: it starts at 1 and adds 1 for each area whose
				// last stage is cleared, stopping at the first one that is not. For example, if
				// areas 0 and 1 are cleared but area 2 is not, area_num is 3. In trial mode the
				// check stops at area 0, leaving 1; debug forces 9.
				area_num = 1;
				for (int da = 0; da < 8; da++)
				{
					if (da == 0 && Trial_flag || !stage_clear[stage_ini[da]+stage_number[da]-1])
					{
						break;
					}
					area_num++;
				}
				if (debug)
				{
					area_num = 9;
				}
				// The flag is set right before it is tested, so Stage_area_load runs on every
				// call.
				stage_select_back = true;
				if (stage_select_back)
				{
					Stage_area_load();
					stage_select_back = false;
				}
				if (fade_type == 3)
				{
					fade_type = 2;
				}
				
				initialize = true;
		}


		private void Stage_area_load()
		{
			// Clears all three layers, then copies layer 0 (structure and collision) and layer 1
			// (stage numbers) from st_data; layer names at other indices are logged but not
			// copied.
			st_data.map_load(area_name[(int)area_cursor]);
			for (int ycnt = 0; ycnt < Area_max_y; ycnt++)
			{
				for (int xcnt = 0; xcnt < Area_max_x; xcnt++)
				{
					root_layer[xcnt, ycnt] = 0;
					number_layer[xcnt, ycnt] = 0;
					map_collision[xcnt, ycnt] = 0;
				}
			}

			bg_id = graf_data.background_load(st_data.stage_bg_name);
			for (int i = 0; i < 8; i++)
			{
				C_write("layer_name \""+st_data.layer_name[i]+"\"\n");
				if (st_data.layer_name[i] != null)
				{
						for (int ycnt = 0; ycnt < Area_max_y; ycnt++)
						{
							for (int xcnt = 0; xcnt < Area_max_x; xcnt++)
							{
								switch (i)
								{
									case 0:
										root_layer[xcnt, ycnt] = (short)st_data.stage_strcture[i, xcnt, ycnt];
										map_collision[xcnt, ycnt] = (short)st_data.stage_collide[xcnt, ycnt];
									break;
									case 1:
										number_layer[xcnt, ycnt] = (short)st_data.stage_gimmick[xcnt, ycnt];
										if (number_layer[xcnt, ycnt] != 0)
										{
											// Stage number n records its tile in slot n-1, so
											// stage_cursor k later selects the tile of number k+1.
											number_x[number_layer[xcnt, ycnt]-1] = (short)xcnt;
											number_y[number_layer[xcnt, ycnt]-1] = (short)ycnt;
										}
										C_write(number_layer[xcnt, ycnt]+"-");
									break;
								}
							}
							C_write("\n");
						}
				}
			}
			// Places the player on the selected stage's tile. For example, tile (3,5) gives x=96
			// and y=5*32-16=144.
			obj.x[current_player] = number_x[(int)stage_cursor] * 32;
			obj.y[current_player] = number_y[(int)stage_cursor] * 32 - 16.0;
			mappos_x = number_x[(int)stage_cursor];
			mappos_y = number_y[(int)stage_cursor];
		}

		public void Stage_loop()
		{

			// Draws first, then finishes scene changes once a fade has ended. Returning to the
			// town from fade 3 switches back to character 0 with Gamemode_stage 0, area 0 and nest
			// 0. After that, effects, the pop animation and map movement run only when no fade is
			// active, and Stage_control runs only while control_stop is false.
			Action_chara_animation(0);
			Stage_general_draw();
			if (fade_type == 3 && fade_end)
			{
				initialize = false;
				fade_end = false;
				scene = next_scene;
				if (area == "town")
				{
					if (playchara_id != 0)
					{
						playchara_id = 0;
						Gamemode_stage = playchara_id;
						area_cursor = 0;
						stage_nest = 0;
					}
				}
				return;
			}
			if (fade_type == 6 && fade_end)
			{
				initialize = false;
				fade_end = false;
				scene = next_scene;
				stage_nest = 1;
				return;
			}
			if (fade_type != 0){ return; }
			Action_effect_general();
			if (stage_popup){
				Stage_pop_animation();
			}
			if (stage_mover){
				Stage_map_mover();
			}
			if (control_stop) { return; }
			Stage_control();
		}




		/// <summary>
		/// A 40-frame sequence: on frame 0 a boost effect appears 160 px right of the player and
		/// does not follow them; frame 25 plays a second sound; frame 40 resets the counter,
		/// releases control_stop and increments playable.
		/// </summary>
		private void Stage_pop_animation()
		{
			int b;
			int aw;
			aw = 0;
			if (stpop_counter == 0) 
			{
				b = Action_effect_appear(aw, "boost.png", 0, obj.x[current_player]+160, obj.y[current_player], 0, 0, 1);
				ef.follow[b] = false;
				Action_se_player("power_up.wav");
			}
			if (stpop_counter == 25)
			{
				Action_se_player("lostelem.wav");
			}
			if (stpop_counter == 40)
			{
				stpop_counter = 0;
				stage_popup = false;
				control_stop = false;
				playable++;
				return;
			}
			stpop_counter++;

			
		}
		
		private void Stage_general_draw()
		{
			// Clears the screen to black, then chooses the view by stage_nest: 0, 2 and 10 show
			// the area map, 1 and 3 show the stage select. Nest values 2 and 3 add the file-select
			// prompt on top.
			DX.SetDrawBlendMode(1,256);
			DX.DrawBox(0,0,window_x,window_y,DX.GetColor(0,0,0),1);
			switch (stage_nest)
			{
				case 0:
				case 2:
				case 10:
				Stage_area_draw();
				break;
				case 1:
				case 3:
				Stage_select_draw();
				break;
			}

			if (obj.id[current_player] == 0)
			{
				Action_repgimmick_draw();
			}
			if (stage_nest == 2 || stage_nest == 3)
			{
				Stage_check_draw();
			}
			for (int l = 0; l < 0x400; l++)
			{
				Action_effect_draw(l);
			}

			int gx = 502;
			int gy = 448;
			// The decide/cancel labels come from the instdec/instcan entries chosen by
			// decan_reverse.
			string mes = instdec[decan_reverse] +"けってい／"+instcan[decan_reverse]+"キャンセル";
			Draw_string(mes,gx,gy,mes.Length,true);

			if (Gamemode_stage != 0)
			{
				gx = 0;
				gy = 448;
				mes = "\\b[4] 町にもどる";
				Draw_string(mes,gx,gy,mes.Length,true);	
			}
		}


		private void Stage_area_draw()
		{

			// Position tables indexed [x, y]. The player is drawn at [area_x, area_y]. Area icon
			// da uses [da%5, da/5], so da 6 is drawn at (176,364).
			int[,] tx = new int[6,2] { {0,0},{176,176},{416,416},{672,672},{110,0},{107,320}};
			int[,] ty = new int[6,2] { {256,256},{128,364},{128,364},{128,364},{81,0},{309,440}};	
			int draw_x = tx[(int)area_x,(int)area_y] + map_scx;
			int draw_y = ty[(int)area_x,(int)area_y] + map_scy;
			int extra_x = -1;
			int dl = 0;
			int gz = obj.g_id[current_player];
			divide_graf = (int)obj.handle[current_player];
			DX.DrawRotaGraph(427+map_scx,240+map_scy,1,0,(system.stage_map),1);

			int clow = 0;
			int cspeed = 30;
			// map_anima cycles 0–119: the clouds shift -2 px during frames 30–59 and +2 px during
			// frames 90–119, and stay at 0 otherwise.
			if (cspeed <= map_anima && map_anima < cspeed*2){clow = -2;}
			if (cspeed*3 <= map_anima && map_anima < cspeed*4){clow = 2;}
			DX.DrawRotaGraph( 427+map_scx, 240+map_scy+clow, 1, 0.0, (system.stage_clowd), 1, 0 );

			int vy = 0;
			for (int da = 1; da < 9; da++)
			{
				// Icon 5 is hidden until area_num reaches 7, and icon 2 until it reaches 6.
				if (da == 5)
				{
					if (area_num < 7)
					{
						continue;
					}
				}
				if (da == 2)
				{
					if (area_num < 6)
					{
						continue;
					}
				}
				dl = area_pos[da % 5,da / 5];
				int bx = tx[da % 5,da / 5];
				vy = ty[da % 5,da / 5];
				// An icon is drawn at half brightness when its area_pos value is higher than
				// area_num-1, which marks it as locked.
				if (area_num-1 < dl)
				{
					DX.SetDrawBright(128,128,128);
				}else
				{
					DX.SetDrawBright(255,255,255);
				}
				DX.DrawRotaGraph(bx+map_scx, vy+map_scy, 1, 0.0, system.stage_icon[dl], 1, extra_x );
			}
			DX.SetDrawBright(255,255,255);
			DX.DrawRotaGraph(draw_x, draw_y, 1,0,pl_data.handle[gz,divide_graf],1, extra_x);

			DX.DrawRotaGraph(draw_x+obj.fase_x[current_player]*-extra_x, draw_y+obj.fase_y[current_player], 1,0,pl_data.fase_handle[gz,obj.f_handle[current_player]],1, extra_x);

			int ax = 64;
			int ay = 360;
			DX.DrawRotaGraph(ax, ay, 1, 0, system.shopbutton, 1, extra_x);
			int gx = 0;
			int gy = 448;
			string mes = "\\b[4] 拠点へ";
			Draw_string(mes,gx,gy,mes.Length,true);
			if (stage_nest == 10)
			{
				Stage_shop_draw();
			}
			int gold_x = 16;
			int gold_y = 16;
			DX.DrawRotaGraph(gold_x,gold_y,1,0,mt_data.handle[1,0],1);
			mes = "x" + System.Convert.ToString(GenMoney);
			Draw_string(mes,gold_x,gold_y,mes.Length,true); 

			// In column 0 the map scrolls right 4 px per frame until map_scx passes 96, which ends
			// at 100. In other columns it scrolls back to 0.
			if (area_x == 0)
			{
				if (map_scx <= 96)
				{
					map_scx += 4;
				}
			}else
			{
				if (map_scx > 0)
				{
					map_scx -= 4;
				}
			}
			map_anima++;
			if (map_anima >= cspeed*4)
			{
				map_anima = 0;
			}
		}

		private void Stage_areamap_draw()
		{
			int px;
			int py;
			int pca = st_data.stage_chip_id[0];
			int sq = 0;
			int gz;
			// Only nonzero root tiles are drawn. The tileset comes from Stage_tile_identified, and
			// the chip index is the tile id minus that tileset's firstgid. The global stage index
			// is number + stage_ini[area] - 1, and a cleared stage's tile uses chip 2.
			for (px = 0; px < Area_max_x; px++)
			{
				for (py = 0; py < Area_max_y; py++)
				{
					if (root_layer[px, py] != 0)
					{
						int gx = px * 32;
						int gy = py * 32;
						sq = st_data.Stage_tile_identified(root_layer[px, py]);
						pca = st_data.stage_chip_id[sq];
						gz = root_layer[px, py] - st_data.tile_firstgid[sq];
						if (number_layer[px,py] >= 1)
						{
							if (stage_clear[number_layer[px, py]+stage_ini[(int)area_cursor]-1])
							{
								gz = 2;
							}
						}
						DX.DrawRotaGraph(gx, gy, 1, (0), (graf_data.mapchip[pca, gz]), 1, 0);
						if (number_layer[px, py] >= 1)
						{					
							gz = number_layer[px, py];
							// Label images: "Boss" uses image 10, and "Extra" uses 11 when
							// unlocked or 13 otherwise. Other stages use their own number's image,
							// and image 12 is drawn above when gimmick_heart is set.
							if (st_data.stage_numname[gz+stage_ini[(int)area_cursor]-1] == "Boss")
							{
								DX.DrawRotaGraph(gx, gy+4, 1, (0), (system.stage_number[10]), 1, 0);
							}else if (st_data.stage_numname[gz+stage_ini[(int)area_cursor]-1] == "Extra")
							{
								if (Extrastage_unlocked()){
									DX.DrawRotaGraph(gx, gy+4, 1, (0), (system.stage_number[11]), 1, 0);
								}else
								{
									DX.DrawRotaGraph(gx, gy, 1, (0), (system.stage_number[13]), 1, 0);
								}
							}else
							{
								DX.DrawRotaGraph(gx, gy+4, 1, (0), (system.stage_number[gz]), 1, 0);
							}
							if (gimmick_heart[gz+stage_ini[(int)area_cursor]-1])
							{
								DX.DrawRotaGraph(gx, gy-24, 1, (0), (system.stage_number[12]), 1, 0);
							}
						}
					}
				}
			}

		}


		private bool Extrastage_unlocked()	
		{
			bool itunl = true;
			// Walks stage indices upward from the area's first stage, stopping at the first one
			// with a non-null stage_numname. It returns false if any index visited before that
			// lacks gimmick_heart, and true at once if the first index already has a name.
			for (int stage = stage_ini[(int)area_cursor];;stage++)
			{
				if (st_data.stage_numname[stage] != null)
				{
					break;
				}
				if (gimmick_heart[stage] == false)
				{
					itunl=false;
					break;
				}
			}
			return itunl;
		}

		private void Stage_check_draw()
		{
			// Same overlay as Menu_check_draw, but the cursor steps 128 px because the option
			// labels are wider.
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,192);
			DX.DrawBox(0,0,window_x,window_y,DX.GetColor(255,255,255),1);
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,255);

			int x_ = 427;
			int y_ = 240;
			DX.DrawRotaGraph(x_,y_,1,0,system.infomation[playchara_id],1);
			
			string als = "";
			int al_x = 355;
			int al_y = 192;
			als = "ファイルセレクトに\\n戻りますか？";
			Draw_string(als,al_x-als.Length*4,al_y,als.Length,true);
			als = "\u3000もどる\u3000\u3000そのまま";
			Draw_string(als,al_x-als.Length*4,al_y+64,als.Length,true);

			Draw_cursor(0,al_x-48+staex_cursor*128,al_y+64);
		}

		private void Stage_itemmenu_draw()
		{
			// Translucent item box; the cursor moves down 48 px per item_cursor.
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,128);
			DX.DrawBox(64,64,790,416,DX.GetColor(0,0,0),1);
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,255);

			int gx = 80;
			int gy = 80;
			Draw_cursor(0,gx,gy+item_cursor*48);
		}


		//ショップ描画関数
		private void Stage_shop_draw()
		{
			// While shop_count runs 0–30, the table comes in from y=720 toward 240 and the board
			// from y=-192 toward 192 through Accel_mover. With these values ya=2*480/30=32 and
			// yb=960/900≈1.07. After that the table stays at y=240.
			int gx = 842 - 351;
			int gy = 240;
			int cx = 224;
			int cy = 192;
			double gy_pos = 240 + 480;
			double gy_start = gy;

			double cy_pos = 0 - 192;
			double cy_start = cy;

			double ya = 2 * (gy_pos - gy_start)/30;
			double yb = 2 * (gy_pos - gy_start)/(30 * 30);

			double xa = 2 * (cy_pos - cy_start)/30;
			double xb = 2 * (cy_pos - cy_start)/(30 * 30);

			if (shop_count <= 30)
			{
				gy = (int)Accel_mover(gy_pos, ya, yb, shop_count);
				cy = (int)Accel_mover(cy_pos, xa, xb, shop_count);
				shop_count++;
			}else
			{
				gy = (int)gy_start;
			}
			
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,128);
			DX.DrawBox(0,0,window_x,window_y,DX.GetColor(0,0,0),1);
			DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,255);
			DX.DrawRotaGraph(gx, gy, 1, (0), system.shoptable, 1);
			DX.DrawRotaGraph(cx, cy, 1, (0), system.shopboard, 1);
			int ax = cx - 128;
			int bx = cy - 80;
			string als;
			int ls = 12;
			int num_x = cx + 160;
			int silex = 224;
			int siley = gy + 112;
			// Lists five items; prices are right-aligned against num_x at 12 px per character.
			for (int k = 0; k < 5; k++)
			{
				if (k == shop_cursor)
				{
					Draw_cursor(0, ax-(64), bx+k*32);
				}
				DX.DrawRotaGraph(ax-16, bx+16+(k*32), 1, (0), system.shopicon[k], 1);
				Draw_string(shop_data.name[k], ax, bx+k*32, shop_data.name[k].Length, true);
				als = System.Convert.ToString(shop_data.value[k]);
				Draw_string(als, num_x-(als.Length*ls), bx+k*32, als.Length, true);
			}
			Draw_string(shop_data.explain[shop_cursor], silex, siley, shop_data.explain[shop_cursor].Length, true);

			int money_x = 32;
			int money_y = 432;
			DX.DrawRotaGraph(money_x, money_y, 1, (0), mt_data.handle[1,0], 1);
			// Pads the money to six characters, so 123 gets three leading spaces.
			int spx = 6 - System.Convert.ToString(GenMoney).Length;
			string wk = "";
			for (int pad = 0; pad < spx; pad++)
			{
				wk += " ";
			}

			als = "x" + wk + System.Convert.ToString(GenMoney);
			Draw_string(als, money_x, money_y, als.Length, true);

			// During money_count 0–30 the "-price" text rises 2 px per frame, with its blend
			// falling as (30-n)*16, from 480 down to 16.
			if (money_count <= 30)
			{
				als = "\\c[2]-" + System.Convert.ToString(buyvalue);

				DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,(30-money_count)*16);
				Draw_string(als, money_x+(12-als.Length)*ls, money_y-2*money_count, als.Length, true);
				DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,255);
				money_count++;
			}
			// Purchase animation: type 1 shows the item icon at double scale rising 4 px per
			// frame. For type 2, frame 30 stores buygim_id in the active slot, marks it as copied
			// and plays the copy effect. buy_count finishes at 31, which unblocks
			// Action_shop_control.
			if (buy_count <= 30)
			{
				if (buytype == 1)
				{
					DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,(30-buy_count)*16);
					DX.DrawRotaGraph(427, 240-(buy_count*4), 2, 0, system.shopicon[shop_cursor], 1);
					DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,255);
				}
				if (buy_count == 30 && buytype == 2)
				{
					replicate_id[(int)repslot] = buygim_id;
					if (!gimmick_copy[buygim_id])
					{
						gimmick_copy[buygim_id] = true;
					}
					
					int ib = Action_effect_appear(phantom_obj,"copyheart.png",0,822,464,1,0,0,0,0);
					ef.blender[ib] = 1;
					ef.blend_pal[ib] = 192;
					Action_se_player("copy.wav");
				}
				buy_count++;
			}
		}

		private void Stage_select_draw()
		{
			// Draws the background, the title image, the tile map and the player with their face
			// layer, flipped by direction.
			DX.DrawRotaGraph(427,240,1,(0),(graf_data.background[bg_id]),1);

			int title_x = 427;
			int title_y = 48;
			DX.DrawRotaGraph(title_x,title_y,1,(0),(system.stage_title),1);
			if (Exhibit_game)
			{
				DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,192);
				DX.DrawBox(0,352,window_x,window_y,DX.GetColor(0,0,0),1);
				DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA,255);
			}

			int px = (int)obj.x[current_player];
			int py = (int)obj.y[current_player];
			int direction = (int)obj.direct[current_player];
			Stage_areamap_draw();
			int gz = obj.g_id[current_player];
			divide_graf = (int)obj.handle[current_player];
			DX.DrawRotaGraph(px, py, 1, 0, pl_data.handle[gz, divide_graf], 1, direction);
			DX.DrawRotaGraph(px+obj.fase_x[current_player]*-direction, py+obj.fase_y[current_player], 1, 0, pl_data.fase_handle[gz, obj.f_handle[current_player]], 1, direction);

			
			string tit;
			int drw_x = 0;
			if (Exhibit_game || Gamemode_stage != 0)
			{
				// The title reads "area - stage name" and is centred as window_x/2 minus half of
				// length*Fontsize. With 10 characters and a Fontsize of 16, it starts 80 px left
				// of centre.
				int num = stage_cursor + stage_ini[(int)area_cursor];
				tit = "" + (area_cursor+1) + " - " + (stage_cursor+1) + " " + st_data.stage_name[num];
				drw_x = window_x/2-((tit.Length*Fontsize)/2);
			}
			else
			{
				int num = stage_cursor + stage_ini[(int)area_cursor];
				tit = "" + (area_cursor+1) + " - " + (stage_cursor+1) + " " + st_data.stage_name[num];
				drw_x = window_x/2-((tit.Length*Fontsize)/2);
			}
			Draw_string(tit, drw_x, 16, tit.Length);

			if (Exhibit_game){
				tit = "\\c[1]" + st_data.stage_explain[(int)stage_cursor];
				Draw_string(tit, 64, 360, tit.Length);
			}

			// The recollection prompt appears only when the stage has a clear entry and has been
			// cleared.
			if (clear_memoria)
			{
				if (stage_clear[stage_cursor + stage_ini[(int)area_cursor]])
				{
					int gx = 160;
					int gy = 448;
					tit = "\\b[5] 回想";
					Draw_string(tit,gx,gy,tit.Length,true);
				}
			}
		}
	}
}
