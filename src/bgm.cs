/*
 * Reads the music table from music.csv into per-track name, volume and loop arrays, loads the
 * named files from data/bgm/ through Sound.Soundload, then sets volume and loop position on each
 * handle. Background_music_replace turns a track name back into the index shared by all these
 * arrays.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    class Backgroundmusic_data : Database
    {
        public int[] handle = new int[256];
        public string[] sound_name = new string[256];
        public int[] vol = new int[256];
        public int[] loop = new int[256];
        public int bgm_max;

        /// <summary>
        /// BGMの初期値設定
        /// </summary>
        public void Background_music_soundload()
        {
            load_str = Load_database("data/database/music.csv");

            DX.SetCreateSoundDataType(DX.DX_SOUNDDATATYPE_FILE);
            bgm_max = 0;
            // Row 0 of load_str is skipped; track i comes from row i + 1, and reading stops at the
            // first row whose name cell is null.
            while (load_str[bgm_max + 1, 0] != null)
            {

                name[bgm_max] = load_str[bgm_max + 1, 0];
                sound_name[bgm_max] = load_str[bgm_max + 1, 1];
                vol[bgm_max] = Convert.ToInt16(load_str[bgm_max + 1, 2]);
                loop[bgm_max] = Convert.ToInt32(load_str[bgm_max + 1, 3]);
                // A volume of 0 becomes 10000, so a zero in the table means the default level
                // rather than silence.
                if (vol[bgm_max] == 0)
                {
                    vol[bgm_max] = 10000;
                }
                bgm_max++;
            }
            handle = Sound.Soundload(name, "bgm/");
            for (int n = 0; n < database_max; n++)
            {
                DX.SetVolumeSoundMem(vol[n], handle[n]);
                DX.SetLoopSamplePosSoundMem(loop[n], handle[n]);
            }
        }
        /// <summary>
        /// Returns the index of the first of the first database_max names equal to _name, or -1
        /// when none match.
        /// </summary>
        public int Background_music_replace(string _name)
        {
            int result = -1;
            for (int i = 0; i < database_max; i++)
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
