/*
 * Loads the game's data tables from CSV files into parallel arrays indexed by entry number, and
 * turns the image names they list into graphic handles through Grafics.Load_grafics. Each class
 * derives from Database and mostly fills its arrays by reading rows from 1 upward, storing row i
 * at index i - 1 and stopping at the first row whose first cell is empty. Some loaders depend on
 * earlier ones: player_animationload walks the name array that player_graficload fills, and
 * effect_dataload resolves names through the name array that effect_load fills, so each pair must
 * run in that order.
 */
using System;
using System.IO;
using System.Text;

namespace Gardener
{
	/*キャラ画像*/
	class chara_data : Database
	{	
		/// <summary>
		/// pldata_max caps both the rows read from each CSV and the number of character entries;
		/// anime_max is the number of animation-state slots per character.
		/// </summary>
		const int pldata_max = 256;
		const int anime_max = 128;
		/// <summary>
		/// loop_flame[i, stat] is the frame at which state stat of character i loops, taken from
		/// its "-1" row.
		/// </summary>
		public int[,] loop_flame = new int[pldata_max, anime_max];
		/// <summary>
		/// key_flame[i, stat, k] is the start frame of the k-th key of a state, with at most 16
		/// keys per state.
		/// </summary>
		public int[,,] key_flame = new int[pldata_max, anime_max,16];
		/// <summary>
		/// graf_num[i, stat] is how many keys were recorded before the state's "-1" row.
		/// </summary>
		public int[,] graf_num = new int[pldata_max,anime_max];
		public int[,,] graf_id = new int[pldata_max,anime_max,16];
		public int[,,] fase_id = new int[pldata_max, anime_max, 16];
		public int[,] fase_handle;		
		/// <summary>
		/// fase_pos_x and fase_pos_y take data line i of fase_x.csv and fase_y.csv into row i - 1,
		/// field j into column j - 1.
		/// </summary>
		public int[,] fase_pos_x = new int[pldata_max, anime_max];
		public int[,] fase_pos_y = new int[pldata_max, anime_max];
		public string[] fase_name = new string[pldata_max];
		public string[] emote_name;
		public int[] div_x = new int[pldata_max];
		public int[] div_y = new int[pldata_max];
		public int[] center_x = new int[pldata_max];
		public int[] center_y = new int[pldata_max];
		public int[] fdiv_x = new int[pldata_max];
		public int[] fdiv_y = new int[pldata_max];
		public int[] fcenter_x = new int[pldata_max];
		public int[] fcenter_y = new int[pldata_max];
		public int[] col_x = new int[pldata_max];
		public int[] col_y = new int[pldata_max];
		public int[,] emote_handle;

		/// <summary>
		/// Loads three image sets (character sheets, player sheets and fixed emote images), then
		/// the two offset tables.
		/// </summary>
		public void player_graficload()
		{
			strings = Load_database("data/database/character.csv");

			for (int i = 1; i < pldata_max; i++)
			{
				// Row 0 is never read, so CSV row i lands at index i - 1.
				if (strings[i, 0] == "")break;
				name[i - 1] = strings[i, 0];
				div_x[i - 1] = Convert.ToInt32(strings[i, 1]);
				div_y[i - 1] = Convert.ToInt32(strings[i, 2]);
				center_x[i - 1] = Convert.ToInt32(strings[i, 3]);
				center_y[i - 1] = Convert.ToInt32(strings[i, 4]);
			}

			handle = Grafics.Load_grafics(name, "character/", div_x,div_y,center_x,center_y);

			strings = Load_database("data/database/player.csv");

			for (int i = 1; i < pldata_max; i++)
			{
				if (strings[i, 0] == "")break;
				fase_name[i - 1] = strings[i, 0];
				// These player.csv columns are separate from character.csv's, with two extra
				// collision columns.
				fdiv_x[i - 1] = Convert.ToInt32(strings[i, 1]);
				fdiv_y[i - 1] = Convert.ToInt32(strings[i, 2]);
				fcenter_x[i - 1] = Convert.ToInt32(strings[i, 3]);
				fcenter_y[i - 1] = Convert.ToInt32(strings[i,4]);
				col_x[i - 1] = Convert.ToInt32(strings[i, 5]);
				col_y[i - 1] = Convert.ToInt32(strings[i, 6]);
			}

			fase_handle = Grafics.Load_grafics(fase_name, "character/", fdiv_x, fdiv_y, fcenter_x, fcenter_y);

			string[] emote_file = new string[] { "dolce.png", "elsapa.png", "lion.png", "kurousa.png", "kurousaEA.png",null };
			// Every emote image uses the same 96 by 96 cell with its center at 48, 48.
			emote_handle = Grafics.Load_grafics(emote_file, "fase/", 96, 96, 48, 48);

			int file,flame = 0;
			string[] str_temp = new string[pldata_max];
			StringBuilder str = new StringBuilder(65535);
		
			string[] anime_file = new string[] { "fase_x.csv", "fase_y.csv" };

			// k = 0 fills fase_pos_x from fase_x.csv, and k = 1 fills fase_pos_y from fase_y.csv.
			for (int k = 0; k < 2 ; k++)
			{
				file = DxLibDLL.DX.FileRead_open("data/database/animation/" + anime_file[k]);
				DxLibDLL.DX.FileRead_size("data/database/animation/" + anime_file[k]);
				flame = 0;
				// Buffers the whole file one line at a time in str_temp, which holds at most
				// pldata_max lines; each read takes at most 1024 characters.
				while (DxLibDLL.DX.FileRead_eof(file) == 0)
				{			
					DxLibDLL.DX.FileRead_gets(str, 1024, file);
					str_temp[flame] = str.ToString();
					flame++;
				}
				
				string[] strings = new string[anime_max];
				// Data lines start at 1 and fields at 1. Splitting on both ',' and ';' and then
				// trimming '"' turns a line like r,"3","-2","" into 3 and -2, and the empty field
				// ends the row.
				for (int i = 1; i < flame; i++)
				{
					strings = str_temp[i].Split(new char[] {',', ';' });
					for (int j = 1; j < strings.Length; j++)
					{
						strings[j] = strings[j].Trim(new char[] { '"' });
						if (strings[j] == "")break;
						if(k == 0)fase_pos_x[i - 1, j - 1] = Convert.ToInt32(strings[j]);
						if (k == 1)fase_pos_y[i - 1, j - 1] = Convert.ToInt32(strings[j]);
					}
				}
				
			}
		}

		/// <summary>
		/// For each loaded character name, strips the last four characters to find its animation
		/// CSV, so "dolce.png" becomes data/database/animation/dolce.csv. A missing file
		/// (FileRead_size returns -1) skips that character, and the loop stops at the first null
		/// name.
		/// </summary>
		public void player_animationload()
		{
			for (int i = 0; i < pldata_max; i++)
			{
				if (name[i] == null)break;
				int nameStrCount = name[i].Length - 4;
				string pl_name = name[i].Substring(0, nameStrCount);
				string pl_dataname = "data/database/animation/" + pl_name +".csv"; 
				if (DxLibDLL.DX.FileRead_size(pl_dataname) == -1)continue;
				strings = Load_database(pl_dataname);
				// hensu counts keys in the current state and resets after each "-1" row, so a
				// state's rows must be consecutive and end with that row.
				int hensu = 0;
				for (int j = 1; j < pldata_max; j++)
				{
					if (strings[j, 0] == null)break;
					int stat = plstat_convert(strings[j, 0]);
					// Example: rows wait,0,3 and wait,10,4 and wait,20,-1 give keys at frames 0
					// and 10 showing graphics 3 and 4, loop_flame 20 and graf_num 2.
					if (strings[j, 2] == "-1")
					{
						loop_flame[i, stat] = Convert.ToInt32(strings[j, 1]);
						graf_num[i,stat] = hensu;
						hensu = 0;
					}
					//キーフレームが-1だったら次の型に記録する
					else
					{
						key_flame[i, stat, hensu] = Convert.ToInt32(strings[j, 1]);
						graf_id[i, stat, hensu] = Convert.ToInt32(strings[j, 2]);
						// An empty fourth column means face id 0.
						if (strings[j, 3] == "")
						{
							fase_id[i, stat, hensu] = 0;
						}
						else
						{
							fase_id[i, stat, hensu] = Convert.ToInt32(strings[j, 3]);
						}
						hensu++;
					
					}
				}
			}
		}

		/// <summary>
		/// Maps a state name to its slot index. The numbering has gaps (13 and 24 to 27 are
		/// unused). Names not in the table are retried as "atk1" to "atk256", and anything else
		/// returns -1.
		/// </summary>
		public int plstat_convert(string _stat)
		{
			int ret;
			switch (_stat)
			{
				case "wait":
					ret = 0;
					break;
				case "walk":
					ret = 1;
					break;
				case "run":
					ret = 2;
					break;
				case "sfly":
					ret = 3;
					break;
				case "ffly":
					ret = 4;
					break;
				case "jump":
					ret = 5;
					break;
				case "fall":
					ret = 6;
					break;
				case "slide":
					ret = 7;
					break;
				case "dmg":
					ret = 8;
					break;
				case "k.o.":
					ret = 9;
					break;
				case "wall":
					ret = 10;
					break;
				case "tang":
					ret = 11;
					break;
				case "back":
					ret = 12;
					break;
				case "rail":
					ret = 14;
					break;			
				case "rup":
					ret = 15;
					break;
				case "rdown":
					ret = 16;
					break;
				case "duct":
					ret = 17;
					break;
				case "surp":
					ret = 18;
					break;
				case "supf":
					ret = 19;
					break;
				case "swim":
					ret = 20;
					break;
                case "swait":
                    ret = 21;
                    break;
				case "take":
					ret = 22;
					break;
				case "throw":
					ret = 23;
					break;
				case "slip":
					ret = 28;
					break;
				case "copy":
					ret = 29;
					break;
				case "paste":
					ret = 30;
					break;
				case "getab":
					ret = 31;
					break;
				case "shot":
					ret = 32;
					break;
				case "stcl":
					ret = 33;
					break;
				case "magn":
					ret = 34;
					break;
				case "toyb":
					ret = 35;
					break;
				case "slash":
					ret = 36;
					break;
				case "step":
					ret = 37;
					break;
				case "door":
					ret = 38;
					break;
				case "wait_t":
					ret = 39;
					break;
				case "walk_t":
					ret = 40;
					break;
				case "run_t":
					ret = 41;
					break;
				case "jump_t":
					ret = 42;
					break;
				case "fall_t":
					ret = 43;
					break;
				case "sfly_t":
					ret = 44;
					break;
				case "ffly_t":
					ret = 45;
					break;
				case "magn_t":
					ret = 43;
					break;
				default:
					ret = -1;
					break;
			}

			if (ret == -1)
			{
				// "atkN" maps to 45 + N, so "atk3" (i = 2) gives 48.
				for (int i = 0; i < 256; i++)
				{
					if ("atk" + Convert.ToString(i + 1) == _stat)
					{
						ret = 46 + i;
						break;
					}
				}
			
			}

			return ret;
		}

		/// <summary>
		/// Linear search over name; returns the first matching index, or -1 if none matches.
		/// </summary>
		public int chara_grafic_name(string _name)
		{
			int ret = -1;
			for (int i = 0; i < pldata_max; i++)
			{
				if (name[i] == _name)
				{
					ret = i;
					break;
				}
			}
			return ret;
		}
	}

	//お店システム
	class shop_data : Database
	{
		const int list_max = 256;
		public int[] value = new int[list_max];
		public int[] chara_id = new int[list_max];
		public string[] explain = new string[list_max];
		string[,] shop_str = new string[list_max, 8];

		public void shopdata_load()
		{
			// Each shop.csv row gives an item name, a character id, a price value and an
			// explanation text.
			shop_str = Load_database("data/database/shop.csv");
			for (int i = 1; i < list_max; i++)
			{
				if (shop_str[i, 0] == "")break;
				name[i - 1] = shop_str[i, 0];
				chara_id[i - 1] = Convert.ToInt32(shop_str[i, 1]);
				value[i - 1] = Convert.ToInt32(shop_str[i, 2]);
				explain[i - 1] = shop_str[i, 3];
			}
		}
	}

	/*背景チップ*/
	class grafic_data : Database
	{
		/// <summary>
		/// bg_weigh and bg_hight receive each background's size from GetGraphSize.
		/// </summary>
		public int[] bg_weigh = new int[256];
		public int[] bg_hight = new int[256];
		public int[] background;
		public string[] background_name = new string[256];
		public int[,] mapchip = new int[256,256];

		/// <summary>
		/// background_name must be filled before this call, with a null after its last used entry,
		/// because the size loop runs until the first null.
		/// </summary>
		public void grafics_load()
		{
			background = Grafics.Load_grafics(background_name, "background/");

			for (int i = 0; background_name[i] != null; i++)
			{
				DxLibDLL.DX.GetGraphSize(background[i], out bg_weigh[i], out bg_hight[i]);
			}
			
		}

		/// <summary>
		/// Returns the slot holding name. An existing entry is reused; otherwise the graphic is
		/// loaded into the first null slot. With ["a.png", "b.png", null, ...], "c.png" loads into
		/// slot 2, and a second call returns 2 without reloading. If every slot holds another name,
		/// num stays 0. Writes into background, so grafics_load must have run first.
		/// </summary>
		public int background_load(string name)
		{
			string bg_dir = "data/background/";
			int num = 0;
			for (int i = 0; i < background_name.Length; i++)
			{
				if (background_name[i] == null)
				{
					background[i] = DxLibDLL.DX.LoadGraph(bg_dir + name);
					DxLibDLL.DX.GetGraphSize(background[i],out bg_weigh[i], out bg_hight[i]);
					background_name[i] = name;
					num = i;
					break;
				}
				if (background_name[i] == name)
				{
					num = i;
					break;
				}
				
			}

			return num;
		}

		public void mapchip_load(string[] mapchip_name)
		{
			// Replaces all map chip handles, using 32 by 32 cells centered at 16, 16.
			mapchip = Grafics.Load_grafics(mapchip_name, "mapchip/", 32, 32,16,16);
		}

	}

	class effect_data : Database
	{
		public int[,] effect;
		/// <summary>
		/// Effect_max caps effect rows; ef_token caps keys per effect.
		/// </summary>
		const short Effect_max = 512;
		const short ef_token = 64;
		public string[] name = new string[Effect_max];
		public int[] div_x = new int[Effect_max];
		public int[] div_y = new int[Effect_max];	
		public int[] center_x = new int[Effect_max];
		public int[] center_y = new int[Effect_max];
		string[,] effect_str = new string[Effect_max,ef_token];	
		/// <summary>
		/// number[n] counts the keys recorded so far for effect n and is the next free key slot.
		/// </summary>
		public int[] number = new int[Effect_max];
		public int[,] key_flame = new int[Effect_max, ef_token];
		public int[] end_flame = new int[Effect_max];
		public int[,] grafic_id = new int[Effect_max,ef_token];

		public void effect_load()
		{
			effect_str = Load_database("data/database/effect.csv");

			for (int i = 1; i < Effect_max; i++)
			{
				if (effect_str[i, 0] == "")break;
				name[i - 1] = effect_str[i, 0];
				div_x[i - 1] = Convert.ToInt32(effect_str[i, 1]);
				div_y[i - 1] = Convert.ToInt32(effect_str[i, 2]);
				center_x[i - 1] = Convert.ToInt32(effect_str[i, 3]);
				center_y[i - 1] = Convert.ToInt32(effect_str[i, 4]);
			}

			effect = Grafics.Load_grafics(name, "effect/",div_x,div_y,center_x,center_y);
		}

		/// <summary>
		/// Linear search over this class's name array; -1 if absent.
		/// </summary>
		public int effect_name_convert(string _name)
		{
			int ret = -1;
			for (int i = 0; i < 512; i++)
			{
				if (_name == name[i])
				{
					ret = i;
					break;
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Reads key rows of the form name, frame, graphic id, where "end" in place of the id marks
		/// the effect's last frame. Returns quietly if the file is missing.
		/// </summary>
		public void effect_dataload()
		{
			file_name = "data/database/animation/effect.csv";
			if (DxLibDLL.DX.FileRead_size(file_name) == -1)return;
			effect_str = Load_database(file_name);
			int num = 0;
			for (int i = 1; i < Effect_max; i++)
			{
				if (effect_str[i, 0] == null)break;
				num = effect_name_convert(effect_str[i, 0]);
				if (num == -1 )
					throw new FileLoadException("filename[" + effect_str[i, 0] + "]がありません。");
				// The frame goes into the next key slot even on an "end" row, but number advances
				// only for real keys. Rows spark,0,0 and spark,4,1 and spark,8,end give two keys
				// and end_flame 8.
				key_flame[num, number[num]] = Convert.ToInt32(effect_str[i, 1]);
				if (effect_str[i, 2] == "end")
				{
					end_flame[num] = Convert.ToInt32(effect_str[i, 1]);
				}
				else
				{
					grafic_id[num, number[num]] = Convert.ToInt32(effect_str[i, 2]);
					number[num]++;
				}
			}
		}	
	}

	class gimmick_data : Database
	{
		/*画像に関するデータ*/
		const int Gimmick_max = 256;
		public int[] chip_id = new int[Gimmick_max];
		public int[] div_x = new int[Gimmick_max];
		public int[] div_y = new int[Gimmick_max];
		public int[] center_x = new int[Gimmick_max];
		public int[] center_y = new int[Gimmick_max];	
		public int[] col_x = new int[Gimmick_max];
		public int[] col_y = new int[Gimmick_max];
		public bool[] unbreakable = new bool[Gimmick_max];
		public bool[] untakable = new bool[Gimmick_max];
		public bool[] gravity = new bool[Gimmick_max];
		public bool[] ride = new bool[Gimmick_max];
		public bool[] itempick = new bool[Gimmick_max];	
		public bool[] replicate = new bool[Gimmick_max];
		public int[] respone = new int[Gimmick_max];
		public bool[] holdrun = new bool[Gimmick_max];
		public bool[] copytake = new bool[Gimmick_max];
		public bool[] heavy = new bool[Gimmick_max];
		public bool[] collision = new bool[Gimmick_max];
		public bool[] fo_elaser = new bool[Gimmick_max];
		public int[] anima_num = new int[Gimmick_max];
		public int[] anima_spd = new int[Gimmick_max];	
		
		public void gimmick_graficload()
		{
			// Each gimmick.csv row has 20 columns; the booleans use Convert.ToBoolean, which
			// accepts "True" or "False" in any letter case.
			strings = Load_database("data/database/gimmick.csv");

			for (int i = 1; i < Gimmick_max; i++)
			{
				if (strings[i, 0] == "")break;
				name[i - 1] = strings[i, 0];
				div_x[i - 1] = Convert.ToInt32(strings[i, 1]);
				div_y[i - 1] = Convert.ToInt32(strings[i, 2]);
				center_x[i - 1] = Convert.ToInt32(strings[i, 3]);
				center_y[i - 1] = Convert.ToInt32(strings[i, 4]);
				col_x[i - 1] = Convert.ToInt32(strings[i, 5]);
				col_y[i - 1] = Convert.ToInt32(strings[i, 6]);
				unbreakable[i - 1] = Convert.ToBoolean(strings[i, 7]);
				untakable[i - 1] = Convert.ToBoolean(strings[i, 8]);
				gravity[i - 1] = Convert.ToBoolean(strings[i, 9]);
				ride[i - 1] = Convert.ToBoolean(strings[i, 10]);
				respone[i - 1] = Convert.ToInt32(strings[i, 11]);
				itempick[i - 1] = Convert.ToBoolean(strings[i, 12]);
				// "HOLD" in column 13 sets both replicate and copytake; any other value is parsed
				// as a boolean and leaves copytake false.
				if (strings[i, 13] == "HOLD")
				{
					replicate[i - 1] = true;
					copytake[i - 1] = true;
				}
				else
				{
					replicate[i - 1] = Convert.ToBoolean(strings[i, 13]);
					copytake[i - 1] = false;
				}
				holdrun[i - 1] = Convert.ToBoolean(strings[i, 14]);
				heavy[i - 1] = Convert.ToBoolean(strings[i, 15]);
				collision[i - 1] = Convert.ToBoolean(strings[i, 16]);
				fo_elaser[i - 1] = Convert.ToBoolean(strings[i, 17]);
				anima_num[i - 1] = Convert.ToInt32(strings[i, 18]);
				anima_spd[i - 1] = Convert.ToInt32(strings[i, 19]);               				
            }

			// Gimmick sheets load from the same "character/" folder as character images.
			handle = Grafics.Load_grafics(name, "character/", div_x,div_y,center_x,center_y);
		}
	}

	class material_data : Database
	{
		/*画像に関するデータ*/
		const int Material_max = 256;
		public int[] chip_id = new int[Material_max];
		public int[] div_x = new int[Material_max];
		public int[] div_y = new int[Material_max];
		public int[] center_x = new int[Material_max];
		public int[] center_y = new int[Material_max];
		public int[] col_x = new int[Material_max];
		public int[] col_y = new int[Material_max];
		public bool[] unbreakable = new bool[Material_max];
		public int[] anima_num = new int[Material_max];

		public int[] craft_type = new int[Material_max];
		public int[] craft_id = new int[Material_max];
		/// <summary>
		/// Each recipe has up to four material id and count pairs.
		/// </summary>
		public int[,] craft_material = new int[Material_max,4];
		public int[,] craft_matnum = new int[Material_max, 4];
		
		public void Material_graficload()
		{
			strings = Load_database("data/database/material.csv");

			for (int i = 1; i < Material_max; i++)
			{
				if (strings[i, 0] == "")break;
				name[i - 1] = strings[i, 0];
				div_x[i - 1] = Convert.ToInt32(strings[i, 1]);
				div_y[i - 1] = Convert.ToInt32(strings[i, 2]);
				center_x[i - 1] = Convert.ToInt32(strings[i, 3]);
				center_y[i - 1] = Convert.ToInt32(strings[i, 4]);
				col_x[i - 1] = Convert.ToInt32(strings[i, 5]);
				col_y[i - 1] = Convert.ToInt32(strings[i, 6]);				
			}
			
			handle = Grafics.Load_grafics(name, "character/", div_x, div_y, center_x, center_y);
		}

		/// <summary>
		/// Unlike the other loaders, CSV row i is stored at index i. Column 0 is the type, column 1
		/// the id, and pairs start at columns 2 and 3. Row 1,5,3,2,7,1 gives type 1, id 5 and
		/// materials (3, 2) and (7, 1).
		/// </summary>
		public void Craft_dataload()
		{
			strings = Load_database("data/database/craft.csv");
			for (int i = 1; i < Material_max; i++)
			{
				craft_type[i] = Convert.ToInt32(strings[i, 0]);
				craft_id[i] = Convert.ToInt32(strings[i, 1]);
				for (int j = 1; j < Material_max; j++)
				{
					// Pair reading stops at the first null material column.
					if (strings[i, j *2] == null)break;
					craft_material[i,j - 1] = Convert.ToInt32(strings[i, j *2]);
					craft_matnum[i,j - 1] = Convert.ToInt32(strings[i, j *2 + 1]);
				}
			}
		}
	}

}
