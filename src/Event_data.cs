using System;
using DxLibDLL;

namespace Gardener
{
    class Event_data:Database
    {
        /// <summary>
        /// Hides the inherited two-dimensional handle; Picture_handle pairs this array with the
        /// inherited name array.
        /// </summary>
        public int[] handle = new int[256];
        public string[] order = new string[256];
        public string[,] param = new string[256, 64];
        public short x;                 //該当のXY座標
        public short y;
        public short trigger_type;      //トリガータイプ読み込み用
        public short key_type;          //押しっぱなしオブジェクト用（1:left;2:up;4:right;8:down)
        public short chara_id;          //特殊オブジェクト用
        public short chara_gnum;
        public short effect;            //エフェクト用
        public bool fukidashi;          //吹き出し表示オブジェクト用
        public bool fase;               //半透明表示
        public int illust;              //背景画像
        public short line;              //スクリプトの先頭行を次の関数に伝える用

        //該当のファイルを見つけグラフィックハンドルを返す関数
        public int Picture_handle(string _pictname)
        {
            string filename = _pictname;
            int i;
            // A matching name returns its cached handle, and the first empty slot loads the file
            // and records it, so each file is loaded once. Blue (0,0,255) is set as the
            // transparent color before loading. A failed load returns -1 and leaves the slot
            // empty, so the next call tries again.
            for (i = 0; i < database_max; i++)
            {
                if (name[i] == filename)
                {
                    break;
                }
                else if (name[i] == null)
                {
                    //未登録なら読み込み
                    DX.SetTransColor(0, 0, 255);
                    handle[i] = DX.LoadGraph("data/picture/" + filename);
                    if (handle[i] == -1)
                    {
                        return -1;
                    }
                    name[i] = filename;
                    break;
                }
            }
            return handle[i];
        }

        //データベースのリセットのための関数
        public void Picture_reset()
        {
            for(int a = 0;a < database_max;a++)
            {
                name[a] = null;
                handle[a] = 0;
            }
        }

        //シナリオロード
        public bool Event_load(string area_name, string file_name)
        {
            string[,] val = new string[database_max, 64];
            string adr = "data/stage/" + area_name + "/stage_" + file_name + ".txt";
            // A size of -1 is taken as a missing file, and false is returned before any field
            // changes.
            if (DX.FileRead_size(adr) == -1)
            {
                return false;
            }
            val = Load_sclipt(adr);
            x = y = trigger_type = key_type = chara_id = chara_gnum = 0;
            fukidashi = fase = false;
            illust = line = line = 0;
            string[,] points = new string[database_max, database_max];
            int i;
            // The script must contain a row whose command is end, the loop's only stop. Lines
            // containing @ keep their command in order but get no parameters; other lines copy
            // arguments from column 1 up to the first null into param from column 0.
            for (i = 0; val[i, 0] != "end"; i++)
            {
                order[i] = val[i, 0];
                if (order[i] != "" && order[i].IndexOf("//") < 0 && order[i].IndexOf("@") < 0)
                {
                    for (int j = 1; val[i, j] != null; j++)
                    {
                        param[i, j - 1] = val[i, j];
                    }
                }
            }
            order[i] = "end";
            return true;
        }

        //存在しないオブジェクトならファイルを読み込まないようにする
        public bool event_objdata_set(string area_name, string file_name)
        {
            string[,] val = new string[database_max, 64];
            string adr = "data/stage/" + area_name + "/stage_" + file_name + ".txt";
            if (DX.FileRead_size(adr) == -1)
            {
                return false;
            }
            val = Load_sclipt(adr);
            int i;
            // This local array shadows the order field, so Event_load's commands stay untouched.
            string[] order = new string[database_max];
            // trigger_type, effect, illust and fase are not reset here and keep earlier values
            // unless the script sets them; fukidashi defaults to true.
            chara_id = chara_gnum = x = y = 0;
            fukidashi = true;
            key_type = line = 0;
            string[,] points = new string[database_max, database_max];
            for (i = 0; val[i, 0] != "end"; i++)
            {
                order[i] = val[i, 0];
                if (order[i] != "" && order[i].IndexOf("//") < 0 && order[i].IndexOf("@") >= 0)
                {
                    // The @ prefix is stripped, so @position 3,4 sets x to 3 and y to 4.
                    order[i] = order[i].TrimStart('@');
                    if (order[i] == "position")
                    {
                        x = Convert.ToInt16(val[i, 1]);
                        y = Convert.ToInt16(val[i, 2]);
                    }
                    if (order[i] == "effect")
                    {
                        effect = Convert.ToInt16(val[i, 1]);
                    }
                    if (order[i] == "trigger")
                    {
                        trigger_type = Convert.ToInt16(val[i, 1]);
                    }
                    if (order[i] == "key")                                  //キー入力判定の絡むオブジェクト同士の接触判定用
                    {
                        key_type = key_converter(val[i, 1]);
                    }
                    if (order[i] == "chara_id")                             //対象のキャラ属性用
                    {
                        chara_id = Convert.ToInt16(val[i, 1]);
                        // A trailing comma, as in @chara_id 5, leaves an empty third cell and
                        // gives chara_gnum -1; with no comma the cell is null and Convert gives 0.
                        if (val[i, 2] == "")
                        {
                            chara_gnum = -1;
                        }
                        else
                        {
                            chara_gnum = Convert.ToInt16(val[i, 2]);       //場合によっては特定ギミック専用
                        }
                    }
                    if (order[i] == "fukidashi")                            //emote表示
                    {
                        fukidashi = Convert.ToBoolean(val[i, 1]);
                    }
                    if (order[i] == "illust")                               //オブジェクト上空にイラスト表示用
                    {
                        // illust stores a picture handle loaded through the cache above, not the
                        // file name.
                        illust = Picture_handle(val[i, 1]);
                    }
                    if (order[i] == "fase")
                    {
                        fase = Convert.ToBoolean(val[i, 1]);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Maps key names to the bit values in key_type's comment (left 1, up 2, right 4, down 8),
        /// touch to -2, and none or any other word to -1.
        /// </summary>
        short key_converter(string p)
        {
            switch (p)
            {
                case "touch":
                    return -2;
                case "none":
                    return -1;
                case "left":
                    return 1;
                case "up":
                    return 2;
                case "right":
                    return 4;
                case "down":
                    return 8;
                default:
                    return -1;
            }
        }
    }
}
