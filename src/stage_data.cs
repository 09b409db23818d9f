/*
 * Holds stage data: stage and area lists from CSV, a collision table from collider.csv, and the
 * grids of one map parsed from a .tmx XML file. stage_collide_load must run before a map load,
 * because tileset names are matched against mapchip_name and collisions come from collide_option.
 * The Stage_load overloads and map_load only build a path and pass it to Stage_XmlReader, which
 * resets the per-map arrays and fills them in two passes over the XML nodes. Stage_tile_identified
 * and Stage_colid_reset map a global tile id back to its tileset and collision value.
 */
using System;
using System.Text;
using System.Xml;
using DxLibDLL;

namespace Gardener
{
    /// <summary>
    /// ステージのゲーム的要素に関するデータベース
    /// </summary>
	class stage_data : Database
	{
		private const int ID_max = 1024;
		//タイルサイズ
		private const int size_max = 1024;
		/// <summary>
		/// Index of the last row read by stage_chara_load or Area_explain_load, whichever ran last;
		/// -1 when that table has no rows.
		/// </summary>
		public short stage_num;//ステージ名シリアルナンバー
		//全ステージ情報
		public string[] stage_name = new string[size_max];
		public Int16[] stage_chara_id = new Int16[size_max];//ステージに対応するキャラクタグラフィックのID
		public string[] stage_explain = new string[size_max];//ステージ説明
		public string[] area_explain = new string[size_max];//ステージ説明
		public string[] stage_numname = new string[size_max];//ステージ仮称
		public bool[] stage_recode = new bool[size_max];//レコード有無
		public int[] stage_recdir = new int[size_max];//レコードサイズ_方向
		public int[] stage_recres = new int[size_max];//レコードサイズ_結果
		public bool[] stage_deadline = new bool[size_max];//時間制限の有無
		public double[] stage_linespeed = new double[size_max];//1限が流れる速度(sec)

		//個別のステージ情報
		public int[,,] stage_strcture = new int[8, size_max, size_max];
		/// <summary>
		/// Map width and height in tiles, from the map element; the data pass reads exactly width ×
		/// height values per layer.
		/// </summary>
		public int stage_size_x;
		public int stage_size_y;
		/// <summary>
		/// Collision value per tile, indexed [x, y]; 0 is an empty block.
		/// </summary>
		public int[,] stage_collide = new int[size_max, size_max];
		/// <summary>
		/// Names of up to eight tile layers, in the same order as the first index of
		/// stage_strcture.
		/// </summary>
		public string[] layer_name = new string[8];
		/// <summary>
		/// Per-tileset first global id and tile count, indexed in the order tilesets appear in the
		/// map; each tileset owns ids firstgid to firstgid + count − 1.
		/// </summary>
		public int[] tile_firstgid = new int[size_max];
		public int[] tile_count = new int[size_max];
		public int[] tile_type = new int[size_max];//0.chip 1.enemy 2.gimmick
		private const int tile_chip = 0;
		private const int tile_enemy = 1;
		private const int tile_gimmick = 2;
		//別レイヤー配置物
		public bool[,] stage_eg_return = new bool[size_max, size_max];
		public int[,] stage_enemy = new int[size_max, size_max];
		public int[,] stage_gimmick = new int[size_max, size_max];
		public int[,] stage_material = new int[size_max, size_max];

		/// <summary>
		/// Per-tile ids: enemies and gimmicks share one counter starting at 1, materials count from
		/// 0.
		/// </summary>
		public int[,] stage_eneid = new int[size_max, size_max];
		public int[,] stage_gimid = new int[size_max, size_max];
		public int[,] stage_matid = new int[size_max, size_max];
		/// <summary>
		/// Tileset names of the current map and, for each, its row in collider.csv found by
		/// stage_chip_set.
		/// </summary>
		public string[] stage_chip_name = new string[size_max];
		public int[] stage_chip_id = new int[size_max];
		//イベント情報
		public string[] event_name = new string[size_max];
		public string[] event_type = new string[size_max];
		public int[] event_x = new int[size_max];
		public int[] event_y = new int[size_max];
		public int[] event_sizex = new int[size_max];
		public int[] event_sizey = new int[size_max];
		public string[] event_graphic = new string[size_max];
		public string[] event_gtype = new string[size_max];
		public int[] event_gid = new int[size_max];
		//ポイント情報
		public string[] point_name = new string[size_max];
		public int[] point_x = new int[size_max];
		public int[] point_y = new int[size_max];
		//移動先情報
		public int[] move_area = new int[size_max];
		public int[] move_map = new int[size_max];
		public int[] move_point = new int[size_max];
		//テキスト情報
		public int[] text_number = new int[size_max];
		//ギミックを起こす場合保存情報
		public int[] start_x = new int[8];
		/// <summary>
		/// Start tile positions in eight slots; gimmicks 1–4 fill slots 0–3, and an exit object
		/// with a point marker fills the slot given by its name.
		/// </summary>
		public int[] start_y = new int[8];
		//背景画像
		public int[] stage_bg_x = new int[size_max];
		public int[] stage_bg_y = new int[size_max];
		public string stage_bg_name = "";

		/// <summary>
		/// Collision values from collider.csv: the row is the file line minus one, the column the
		/// 1-based chip number inside that tileset; column 0 is never written.
		/// </summary>
		public Int32[,] collide_option = new Int32[256, 256];
		/// <summary>
		/// Chip image names from column 0 of collider.csv, in the same row order as collide_option.
		/// </summary>
		public String[] mapchip_name = new String[1024];
		/*メソッド*/
		public void Stage_load(string area, int _stage, int room)
		{

            XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;

			// Area a, stage 2, room 3 gives data/stage/a/stage_2/3.tmx.
			string map_name = "stage_" + Convert.ToString(_stage);
			string map_num = Convert.ToString(room) + ".tmx";
			string File_name = "data/stage/" + area + "/" + map_name + "/" + map_num;

			Stage_XmlReader(File_name);

		}
        /// <summary>
        /// Tries &lt;room&gt;_&lt;exword&gt;.tmx first and falls back to &lt;room&gt;.tmx when it
        /// cannot be opened, returning false in that case; stage 2, room 3, exword b tries
        /// stage_2/3_b.tmx.
        /// </summary>
        public bool Stage_load(string area, int _stage, int room, string _exword)
        {
			bool result = true;

            XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;

			string map_name = "stage_" + Convert.ToString(_stage);
			string map_num = Convert.ToString(room) + "_" + _exword + ".tmx";
			string File_name = "data/stage/" + area + "/" + map_name + "/" + map_num;
			if(DX.FileRead_open(File_name) == 0) {
				result = false;
				map_num = Convert.ToString(room) + ".tmx";
				File_name = "data/stage/" + area + "/" + map_name + "/" + map_num;
            }

			Stage_XmlReader(File_name);

			return result;

        }
		/// <summary>
		/// Loads the area map data/area/&lt;area&gt;.tmx into the same fields a stage load fills.
		/// </summary>
		public void map_load(string area)
		{

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;

			string File_name = "data/area/" + area + ".tmx";

			Stage_XmlReader(File_name);

		}
		/// <summary>
		/// Reports whether the variant file opens, without parsing it; a handle of 0 counts as
		/// missing.
		/// </summary>
		public bool stage_exist(string area, int _stage, int room, string _exword)
        {
			bool result = true;

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;

			string map_name = "stage_" + Convert.ToString(_stage);
			string map_num = Convert.ToString(room) + "_" + _exword + ".tmx";
			string File_name = "data/stage/" + area + "/" + map_name + "/" + map_num;
			if (DX.FileRead_open(File_name) == 0)
			{
				result = false;
			}



			return result;

		}
		/// <summary>
		/// XMLファイルを読み込むメソッド
		/// </summary>
		private void Stage_XmlReader(string File_name)
		{

			// Reads the whole file as text, parses it, then walks its nodes twice: the first pass
			// copies each node's type, name and attributes into arrays indexed by node number, the
			// second interprets them in document order. If the file cannot be opened it returns at
			// once, and every map array keeps its previous contents.
			string xmlString = "";
			StringBuilder Readbuf = new System.Text.StringBuilder(65535);
			int read;

			/*変数定義*/

			read = DX.FileRead_open(File_name);
			long end = DX.FileRead_size(File_name);
			if (read == 0)
			{
				return;
			}

			// Lines are appended in read order until end of file; the joined text is what gets
			// parsed.
			while (DX.FileRead_eof(read) == 0)
			{
				DX.FileRead_gets(Readbuf, 1024, read);
				xmlString += Readbuf.ToString();
			}

			DX.FileRead_close(read);

			//XMLファイルの読み込み

			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched.
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.LoadXml(xmlString);

			}
			catch
			{
				// A parse error shuts down DxLib before the exception goes on to the caller.
				DX.DxLib_End();
				throw;
			}


			// Saving the parsed document to memory gives one stream for counting nodes and a copy
			// for recording them, so both see the same node sequence.
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			xmlDoc.Save(ms);
			ms.Seek(0, System.IO.SeekOrigin.Begin);


			XmlTextReader reader = new XmlTextReader(ms);
			reader.XmlResolver = null;

			//ノードの数を数える
			int node_max = 0;
			XmlTextReader counter = new XmlTextReader(new System.IO.MemoryStream(ms.ToArray()));
			counter.XmlResolver = null;
			while (counter.Read())
			{
				node_max++;
			}

			//ノードの種類と値をコンソールに表示
			string[] value = new string[node_max];
			string[] typeStr = new string[node_max];
			string[] nameStr = new string[node_max];
			// Each element may carry at most database_max attributes.
			string[,] elName = new string[node_max, database_max];
			string[,] elStr = new string[node_max, database_max];
			bool[] isEmpty = new bool[node_max];
			int[] atNum = new int[node_max];
			int noNum = 0; //ノード番号
			int atRNum = 0; //属性番号
			int tileNum; //タイルを上手く出力できなかったため
			int n;
			int _enemy_fID = 0;
			int _gimmick_fID = 0;
			int _material_fID = 0;
			int _tileset = 0;
			int _chipID = -1;//チップID　-1はイベント無し
			int _layer = 0;//レイヤーID
			int _chip_set;//チップの種類ID
			int _chip_num;//種類内のチップ番号
			int eneID;
			int matID;
			int _propatie;

			// size_max is 1024, so all / 1024 and all % 1024 visit every [x, y] of the 1024×1024
			// grids.
			for (int all = 0; all < size_max * size_max; all++)
			{
				//衝突判定を少なくとも空ブロックにする
				stage_collide[all / 1024, all % 1024] = 0;
				stage_eg_return[all / 1024, all % 1024] = false;
				stage_enemy[all / 1024, all % 1024] = 0;
				stage_eneid[all / 1024, all % 1024] = 0;
				stage_gimmick[all / 1024, all % 1024] = 0;
				stage_gimid[all / 1024, all % 1024] = 0;
				stage_material[all / 1024, all % 1024] = 0;
				stage_matid[all / 1024, all % 1024] = 0;
			}

			//イベント情報を空にする
			for (int ev = 0; ev < size_max; ev++)
			{
				event_name[ev] = "";
				event_type[ev] = "";
				event_graphic[ev] = "";
				event_gtype[ev] = "";
				event_x[ev] = 0;
				event_y[ev] = 0;
				event_sizex[ev] = 0;
				event_sizey[ev] = 0;
				event_gid[ev] = 0;
				move_area[ev] = 0;
				move_map[ev] = 0;
				move_point[ev] = 0;
				text_number[ev] = 0;
			}

			// Clearing layer names keeps a map with fewer layers from inheriting names from the
			// previous one.
			for (int la = 0; la < 8; la++)
			{
				layer_name[la] = null;
			}


			//ステージ推定
			while (reader.Read())
			{
				Console.Write("ノードを発見: {0}\n", reader.NodeType.ToString());

				switch (reader.NodeType)
				{
					// Only elements, text and end tags are recorded; other node kinds leave
					// typeStr null and the second pass skips them.
					case XmlNodeType.Element:
						Console.Write("reader.Name={0}\n", reader.Name);
						typeStr[noNum] = "Element";
						nameStr[noNum] = reader.Name;
						isEmpty[noNum] = reader.IsEmptyElement;
						atRNum = 0;

						if (reader.MoveToFirstAttribute())
						{
							do
							{
								Console.Write("属性を発見 {0}={1}\n", reader.Name, reader.Value);
								elName[noNum, atRNum] = reader.Name;
								elStr[noNum, atRNum] = reader.Value;
								atRNum++;

							} while (reader.MoveToNextAttribute());


						}

						atNum[noNum] = atRNum;

						break;
					case XmlNodeType.Text:
						Console.Write("reader.Value={0}\n", reader.Value);
						typeStr[noNum] = "text";
						value[noNum] = reader.Value;
						break;
					case XmlNodeType.EndElement:
						Console.Write("reader.Name={0}\n", reader.Name);
						typeStr[noNum] = "EndElement";
						nameStr[noNum] = reader.Name;
						break;
				}
				noNum++;

			}

			Console.Write("\n");

			id = 0;
			tileNum = 0;
			_chip_num = 0;
			_chip_set = 0;

			String[] _tile = new string[database_max];
			atRNum = 0;
			// -1 means the map has no enemy, gimmick or material tileset, so no tile is classed as
			// one.
			_enemy_fID = -1;
			_gimmick_fID = -1;
			_material_fID = -1;
			_tileset = 0;
			eneID = 1;
			matID = 0;

			stage_bg_x[0] = 0;
			stage_bg_y[0] = 0;


			_propatie = 0;
			// _slot is a stack of open non-empty element names and _propatie its depth;
			// _slot[_propatie - 1] is the current element if it has children, otherwise its
			// parent.
			String[] _slot = new string[64];

			for (int all = 0; all < size_max * size_max; all++)
			{
				stage_collide[all / 1024, all % 1024] = 0;
				for (int la = 0; la < 8; la++)
				{
					stage_strcture[la, all / 1024, all % 1024] = 0;
				}
			}

			for (int _node = 0; _node < noNum; _node++)
			{

				Console.Write("ノード：" + typeStr[_node] + " 名称：" + nameStr[_node] + "\n");

				switch (typeStr[_node])
				{

					case "Element":

						//オブジェクトなら



						//ポイント設定済みの移動如月ならそのID取る
						if (nameStr[_node] == "point" && event_type[_chipID] == "exit")
						{
							int _target = Convert.ToInt32(event_name[_chipID]);
							start_x[_target] = event_x[_chipID] / 32;
							start_y[_target] = event_y[_chipID] / 32;
						}


						// Self-closing elements are not pushed, as no end tag will pop them.
						if (isEmpty[_node] == false)
						{
							_slot[_propatie] = nameStr[_node];
							_propatie++;
						}

						atRNum = 0;

						while (atRNum < atNum[_node])
						{
							Console.Write("\t属性：" + elName[_node, atRNum] + "(" + elStr[_node, atRNum] + ")\n");

							//最大横幅
							if (nameStr[_node] == "map")
							{
								if (elName[_node, atRNum] == "width")
								{
									stage_size_x = Convert.ToInt32(elStr[_node, atRNum]);
								}
								if (elName[_node, atRNum] == "height")
								{
									stage_size_y = Convert.ToInt32(elStr[_node, atRNum]);
								}
							}

							//使用タイルの処理
							//ID分ける
							if (nameStr[_node] == "tileset")
							{
								switch (elName[_node, atRNum])
								{
									//どのチップは？
									case "name":
										// firstgid and name must come before tilecount, which
										// advances _tileset, so all three land on one index.
										stage_chip_name[_tileset] = elStr[_node, atRNum];
										// The tileset name plus .png is matched against
										// mapchip_name to find its collider.csv row.
										stage_chip_id[_tileset] = stage_chip_set(stage_chip_name[_tileset] + ".png");
										if (stage_chip_name[_tileset] == "enemy")
										{
											_enemy_fID = _tileset;
										}
										if (stage_chip_name[_tileset] == "gimmick")
										{
											_gimmick_fID = _tileset;
										}
										if (stage_chip_name[_tileset] == "material")
										{
											_material_fID = _tileset;
										}
										break;
									//　マップチップの個数
									case "tilecount":
										tile_count[_tileset] = Convert.ToInt32(elStr[_node, atRNum]);
										_tileset++;
										break;
									//最初の数値
									case "firstgid":
										tile_firstgid[_tileset] = Convert.ToInt32(elStr[_node, atRNum]);
										break;

								}
							}

							//背景の位置
							if (nameStr[_node] == "imagelayer")
							{
								//横位置
								if (elName[_node, atRNum] == "x" || elName[_node, atRNum] == "offsetx")
								{
									stage_bg_x[0] = Convert.ToInt32(elStr[_node, atRNum]);
								}
								//縦位置
								if (elName[_node, atRNum] == "y" || elName[_node, atRNum] == "offsety")
								{
									stage_bg_y[0] = Convert.ToInt32(elStr[_node, atRNum]);
								}
							}

							//背景画像の名前
							if (_slot[_propatie - 1] == "imagelayer" && nameStr[_node] == "image")
							{
								if (elName[_node, atRNum] == "source")
								{
									stage_bg_name = elStr[_node, atRNum];
								}
								n = stage_bg_name.IndexOf("/", 6);
								stage_bg_name = stage_bg_name.Substring(n + 1);
							}

							if (nameStr[_node] == "layer" && elName[_node, atRNum] == "name")
							{
								// _layer advances only after a layer's data text, so this name
								// pairs with the grid that follows.
								layer_name[_layer] = elStr[_node, atRNum];
							}



							//オブジェクトの情報取得
							if (nameStr[_node] == "object")
							{
								//どんなオブジェクトか？
								if (elName[_node, atRNum] == "id")
								{
									// Each object's id attribute moves _chipID to a new slot, so
									// the first object uses slot 0 and its other attributes must
									// follow id.
									_chipID++;
								}

								if (elName[_node, atRNum] == "name")
								{
									event_name[_chipID] = elStr[_node, atRNum];
								}
								if (elName[_node, atRNum] == "type")
								{
									event_type[_chipID] = elStr[_node, atRNum];
								}
								//場所
								if (elName[_node, atRNum] == "x")
								{
									event_x[_chipID] = Convert.ToInt32(elStr[_node, atRNum]);
								}
								if (elName[_node, atRNum] == "y")
								{
									event_y[_chipID] = Convert.ToInt32(elStr[_node, atRNum]);
								}
								//広さ
								if (elName[_node, atRNum] == "width")
								{
									event_sizex[_chipID] = Convert.ToInt32(elStr[_node, atRNum]);
								}
								if (elName[_node, atRNum] == "height")
								{
									event_sizey[_chipID] = Convert.ToInt32(elStr[_node, atRNum]);
								}


							}

							//オブジェクトのパラメータ情報
							if (_slot[_propatie - 1] == "properties")
							{
								if (elName[_node, atRNum] == "name" & elStr[_node, atRNum] == "area")
								{
									if (elName[_node, atRNum + 2] == "value")
									{
										move_area[_chipID] = Convert.ToInt32(elStr[_node, atRNum + 2]);
									}
								}
								if (elName[_node, atRNum] == "name" & elStr[_node, atRNum] == "map")
								{
									if (elName[_node, atRNum + 2] == "value")
									{
										move_map[_chipID] = Convert.ToInt32(elStr[_node, atRNum + 2]);
									}
								}
								if (elName[_node, atRNum] == "name" & elStr[_node, atRNum] == "point")
								{
									if (elName[_node, atRNum + 2] == "value")
									{
										move_point[_chipID] = Convert.ToInt32(elStr[_node, atRNum + 2]);
									}
								}

								if (elName[_node, atRNum] == "name" & elStr[_node, atRNum] == "graphic")
								{
									if (elName[_node, atRNum + 1] == "value")
									{
										event_graphic[_chipID] = elStr[_node, atRNum + 1];
									}
								}
								if (elName[_node, atRNum] == "name" & elStr[_node, atRNum] == "gid")
								{
									if (elName[_node, atRNum + 2] == "value")
									{
										event_gid[_chipID] = Convert.ToInt32(elStr[_node, atRNum + 2]);
									}
								}

								if (elName[_node, atRNum] == "name" & elStr[_node, atRNum] == "gtype")
								{
									if (elName[_node, atRNum + 1] == "value")
									{
										event_gtype[_chipID] = elStr[_node, atRNum + 1];
									}
								}

								if (elName[_node, atRNum] == "name" & elStr[_node, atRNum] == "txt")
								{
									if (elName[_node, atRNum + 2] == "value")
									{
										text_number[_chipID] = Convert.ToInt32(elStr[_node, atRNum + 2]);
									}
								}

							}


							atRNum++;
						}

						break;

					case "text":

						Console.Write("\nvalue =" + value[_node]);

						//コンマを抜くかコンマを挟むと文字が＝になるで．
						_tile = value[_node].Split(',', ';');
						atRNum = 0;
						n = 0;

						//ここからがマップチップデータ

						//縦

						while (n < stage_size_y)
						{
							//横
							for (int l = 0; l < stage_size_x; l++)
							{
								tileNum = Convert.ToInt32(_tile[atRNum]);

								//0は除外
								if (tileNum == 0)
								{
									atRNum++;
									continue;
								}
								//エネミーの場合
								if (_enemy_fID >= 0 && tile_firstgid[_enemy_fID] <= tileNum && tileNum <= tile_firstgid[_enemy_fID] + tile_count[_enemy_fID] - 1)
								{
									stage_enemy[l, n] = tileNum - tile_firstgid[_enemy_fID] + 1;
									stage_eneid[l, n] = eneID;
									eneID++;
								}
								else if (_gimmick_fID >= 0 && tile_firstgid[_gimmick_fID] <= tileNum && tileNum <= tile_firstgid[_gimmick_fID] + tile_count[_gimmick_fID] - 1)
								{
									// Gimmick 39 only sets stage_eg_return; gimmicks 1–4 also
									// record their tile as start slot 0–3.
									if (tileNum - tile_firstgid[_gimmick_fID] + 1 == 39)
									{
										stage_eg_return[l, n] = true;
									}
									else
									{
										stage_gimmick[l, n] = tileNum - tile_firstgid[_gimmick_fID] + 1;
										stage_gimid[l, n] = eneID;
										if (1 <= stage_gimmick[l, n] && stage_gimmick[l, n] <= 4)
										{
											int	start_id = stage_gimmick[l, n] - 1;
											start_x[start_id] = l;
											start_y[start_id] = n;
										}
										eneID++;
									}

								}
								else if (_material_fID >= 0 && tile_firstgid[_material_fID] <= tileNum && tileNum <= tile_firstgid[_material_fID] + tile_count[_material_fID] - 1)
								{
									stage_material[l, n] = tileNum - tile_firstgid[_material_fID] + 1;
									stage_matid[l, n] = matID;
									matID++;
								}
								else
								{
									// Any other id is a plain tile on the current layer. Its
									// collision comes from collide_option at the tileset's
									// collider row and 1-based local number. Mask, Cover and Anima
									// layers never set collision, and a 0 never clears a value set
									// by an earlier layer.
									stage_strcture[_layer, l, n] = tileNum;
									_chip_set = Stage_tile_identified(tileNum);
									_chip_num = tileNum - tile_firstgid[_chip_set] + 1;


									if (layer_name[_layer] == "Mask" || layer_name[_layer] == "Cover" || layer_name[_layer] == "Anima")
									{
                                        //表示だけの処理
                                    }
									else
									if (collide_option[stage_chip_id[_chip_set], _chip_num] != 0)
									{
										stage_collide[l, n] = collide_option[stage_chip_id[_chip_set], _chip_num];
									}

								}

								atRNum++;
							}
							n++;
						}
						// Each data text closes one layer, so at most eight layers fit
						// stage_strcture and layer_name.
						_layer++;
						break;

					case "EndElement":

						// An end tag pops the innermost open element; depth never drops below 0.
						_slot[_propatie] = null;

						if (_propatie > 0)
						{
							_propatie -= 1;
						}


						break;
				}

			}

		}
		/// <summary>
		/// マップチップの位置を修正するメソッド
		/// </summary>
		public int Stage_colid_reset(int _chip_id)
		{
			// Gives the collision value for a global tile id by the same lookup as the load pass;
			// with firstgid 1, id 5 is chip 5 of that tileset.
			int _x = _chip_id;

			int _chipID = Stage_tile_identified(_x);
			int _num = _x - tile_firstgid[_chipID] + 1;

			return collide_option[stage_chip_id[_chipID], _num];
		}
		/// <summary>
		/// マップチップの種類IDを検索する
		/// </summary>
		public int Stage_tile_identified(int chip_id)
		{
			// Returns the first tileset whose id range holds chip_id; 0, and ids in no range, both
			// give tileset 0.
			int result = 0;

			for (int i = 0; i < database_max; i++)
			{
				if (chip_id == 0)
				{
					break;
				}

				if (tile_firstgid[i] <= chip_id && chip_id <= tile_firstgid[i] + tile_count[i] - 1)
				{
					result = i;
					break;
				}

			}

			return result;

		}
		/// <summary>
		/// マップチップの情報を分かるようにするメソッド
		/// </summary>
		private int stage_chip_set(string chip_name)
		{
			// Returns the first matching row index, or 1024 when no row matches; the name must
			// appear in collider.csv to stay within collide_option's 256 rows.
			int result = 0;
			for (result = 0; result < 1024; result++)
			{
				if (mapchip_name[result] == chip_name)
				{
					break;
				}
			}
			return result;
		}


        /// <summary>
        /// CSVファイルを読み込んで衝突判定リストを作るメソッド
        /// </summary>
        public void stage_collide_load()
        {

            var g = new grafic_data();

            int handle;
            Int32 read_counter = 0;
            String[] read_string = new String[database_max];
            StringBuilder Readbuf = new StringBuilder(65535);

            string File_name = "data/database/collider.csv";
            handle = DX.FileRead_open(File_name);
            DX.FileRead_size(File_name);

            read_counter = 0;

            while (DX.FileRead_eof(handle) == 0)
            {
                DX.FileRead_gets(Readbuf, 1024, handle);
                read_string[read_counter] = Readbuf.ToString();
                read_counter++;
            }
            DX.FileRead_close(handle);

            String[] read_split = new String[database_max];

            // Line i fills row i − 1: column 0 is the chip image name, later cells its collision
            // values for chips 1, 2 and so on. Quotes are trimmed, and the first empty cell ends
            // the row.
            for (int i = 1; i < read_counter; i++)
            {

                //コンマを抜くかコンマを挟むと文字が＝になるで．
                read_split = read_string[i].Split(',', ';');
                mapchip_name[i - 1] = read_split[0];
                for (int j = 1; j < read_split.Length; j++)
                {
                    //ダブルクォーテーションをトリミング
                    read_split[j] = read_split[j].Trim(new char[] { '"' });
                    if (read_split[j] == "")
                    {
                        break;
                    }
                    collide_option[i - 1, j] = Convert.ToInt32(read_split[j]);
                }
            }

        }

        public void stage_chara_load()
        {

            load_str = Load_database("data/database/stage.csv");

            // stage_num ends as the index of the last stage read, or -1 when there are none.
            stage_num = -1;
            for (int i = 0; load_str[i + 1, 0] != null; i++)
            {

                stage_name[i] = load_str[i + 1, 0];
                stage_explain[i] = load_str[i + 1, 1];
                stage_numname[i] = load_str[i + 1, 2];
                // An empty short name is stored as null.
                if (stage_numname[i] == "")
                {
                    stage_numname[i] = null;
                }

                // Convert.ToBoolean accepts only True or False text, in any case.
                stage_recode[i] = Convert.ToBoolean(load_str[i + 1, 3]);
                stage_recdir[i] = Convert.ToInt32(load_str[i + 1, 4]);
                stage_recres[i] = Convert.ToInt32(load_str[i + 1, 5]);
                // Every stage gets chara id 2.
                stage_chara_id[i] = 2;

                stage_num++;

            }

        }

        public void Area_explain_load()
        {

            load_str = Load_database("data/database/area.csv");

            // Shares stage_num with stage_chara_load, so whichever of the two runs last sets it.
            stage_num = -1;
            for (int i = 0; load_str[i + 1, 0] != null; i++)
            {

                area_explain[i] = load_str[i + 1, 0];

                stage_num++;

            }

        }

    }
}
