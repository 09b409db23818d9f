/*
 * Loads data/<folder><name> for each name in order and returns the handles at matching indices;
 * slots past the last name stay 0.
 */
using DxLibDLL;
using System.IO;

namespace Gardener
{
    class Sound
    {
        /// <summary>
        /// BGMとSEの初期設定
        /// </summary>
        public static int[] Soundload(string[] name, string _folder)
        {
            int[] result = new int[256];
            string _tmp;

            // The name list must hold a null before index 256, since result has 256 slots.
            for (int i = 0; name[i] != null; i++)
            {
                _tmp = "data/" + _folder + name[i];
                result[i] = DX.LoadSoundMem(_tmp);
                File.Exists("data" + _folder + name[i]);

            }

            return result;

        }
    }
}
