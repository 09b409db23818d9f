/*
 * Reads the sound-effect table from se.csv into names and volumes, loads each file from data/se/
 * through Sound.Soundload and sets its volume. Soundeffect_replace turns a name into the index
 * used with handle.
 */
using System;
using DxLibDLL;

namespace Gardener
{
	class Soundeffect_data : Database
	{
		public int[] handle = new int[256];
		readonly string[] sound_name = new string[256];
        public int[] vol =  new int[256];
        /// <summary>
        /// サウンドエフェクトの初期値設定
        /// </summary>
        public void Soundeffect_soundload()
		{
			load_str = Load_database("data/database/se.csv");
			int num = 0;
            // Row 0 is skipped; entry num comes from row num + 1 until a row's name cell is null,
            // and a volume of 0 falls back to 10000.
            while (load_str[num + 1, 0] != null)
			{

				name[num] = load_str[num + 1, 0];
                vol[num] = Convert.ToInt16(load_str[num + 1, 1]);
                if (vol[num] == 0)
                {
                    vol[num] = 10000;
                }
				num++;
			}
			handle = Sound.Soundload(name, "se/");
            for (int n = 0; n < database_max;n++)
            {
                DX.SetVolumeSoundMem(vol[n], handle[n]);
            }
		}
        /// <summary>
        /// 指定した名前の再生ハンドルをなげてくれるやつ．
        /// </summary>
        /// <param name="_name">再生したい音の名前</param>
        /// <returns>そのファイルのハンドル</returns>
		public int Soundeffect_replace(string _name)
		{
            int result = -1;
			// database_max is read through the type name, so it is one value for the class, not
			// per instance; an unknown name returns -1.
			for (int i = 0; i < Soundeffect_data.database_max; i++)
			{
				if (_name == name[i])
				{
                    result = i;
					break;
				}

			}

			return result;

		}
    }
}
