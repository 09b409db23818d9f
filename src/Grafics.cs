/*
 * Static helpers that load image files from data/ plus a folder prefix into DxLib graphic handles,
 * either one handle per file or many handles per file by cutting each image into equal tiles with
 * LoadDivGraph. Every overload returns fixed-size arrays with 256 slots (or 256 by 256), and
 * unused slots stay 0. The file-array overloads read names until they reach a null entry, so
 * callers must end the list with null within its bounds. The tiling overloads make blue (0,0,255)
 * the transparent colour before cutting.
 */
using System.Text;

namespace Gardener
{
    class Grafics
    {
        private static readonly int[,] array2 = new int[256, 256];

        /// <summary>
        /// 画像ロード（汎用）
        /// </summary>
        public static int[] Load_grafics(string[] File_array,string Folder_name)
        {
            // Handle slot i matches File_array[i]; up to 256 files fit, and slots after the null
            // terminator stay 0.
            int[] array = new int[256];
            string[] _file = new string[256];

            for (int i = 0; File_array[i] != null; i++)
            {
                // Folder_name is concatenated directly, so it must end with its own path
                // separator, for example "chara/" giving "data/chara/name.png".
                _file[i] = "data/" + Folder_name + File_array[i];

                array[i] = DxLibDLL.DX.LoadGraph(_file[i]);
            }
            return array;
        }

        /// <summary>
        /// 画像ロード （色抜きあり）
        /// </summary>
        /// <param name="File_name">ファイルパス</param>
        /// <param name="Folder_name">フォルダパス</param>
        /// <param name="div_x">横切れ目数</param>
        /// <param name="div_y">縦切れ目数</param>
        public static int[] Load_grafics(string File_name, string Folder_name, int div_x , int div_y)
        {
            int yoko = 0;
            int tate = 0;

            int pict_total = 0;
            int[] handle = new int[256];


            string _file;
            _file = "data/" + Folder_name + File_name;

            // Loads the file once only to read its pixel width and height.
            DxLibDLL.DX.GetGraphSize(DxLibDLL.DX.LoadGraph(_file), out int p_yoko, out int p_tate);
            // Per DxLib's LoadDivGraph argument order, div_x and div_y are passed as the tile
            // width and height, and yoko and tate become the column and row counts. Example: a
            // 256x128 image with div_x=32 and div_y=32 gives yoko=8, tate=4 and 32 tiles. div_x
            // and div_y must be nonzero or the integer division throws.
            yoko = p_yoko / div_x;
            tate = p_tate / div_y;

            // SetTransColor must precede LoadDivGraph, because the transparent colour is applied
            // when images are loaded.
            DxLibDLL.DX.SetTransColor(0, 0, 255); //ここで青を透過
            // Fills handle in row-major order, left to right then top to bottom; the tile count
            // yoko*tate has to fit the 256-slot buffer.
            pict_total = DxLibDLL.DX.LoadDivGraph(_file, yoko * tate, yoko, tate, div_x, div_y, handle);


            return handle;
        }

        /// <summary>
        /// ロード2（複数ファイルを分割読み込み）
        /// </summary>
        public static int[,] Load_grafics(string[] File_array , string Folder_name , int div_x , int div_y , int center_x ,int center_y)
        {
            // Same tiling as the single-file overload, repeated for each file in File_array; row i
            // of the result holds the tiles of File_array[i].
            int i = 0;
            string[] _file = new string[256];
            StringBuilder Sb = new StringBuilder();
            int yoko = 0;
            int tate = 0;

            int[] handle_a = new int[256];
            int[,] _handle = new int[256, 256];

            for (i = 0; File_array[i] != null; i++)
            {
                _file[i] = "data/" + Folder_name + File_array[i];


                DxLibDLL.DX.GetGraphSize(DxLibDLL.DX.LoadGraph(_file[i]), out int p_yoko, out int p_tate);
                yoko = p_yoko / div_x;
                tate = p_tate / div_y;

                _ = DxLibDLL.DX.SetTransColor(0, 0, 255); //ここで青を透過
                _ = DxLibDLL.DX.LoadDivGraph(_file[i], yoko * tate, yoko, tate, div_x, div_y, handle_a);

                // Copies all 256 slots of the shared buffer into row i. Slots beyond this file's
                // tile count keep whatever an earlier, larger file left in handle_a.
                for (int a = 0; a < 256; a++)
                {
                    _handle[i, a] = handle_a[a];
                }
            }

            return _handle;
        }

        /// <summary>
        /// Variant where each file has its own tile size, taken from div_x[i] and div_y[i]; both
        /// arrays must have an entry for every non-null file.
        /// </summary>
        public static int[,] Load_grafics(string[] File_array , string Folder_name , int[] div_x , int[] div_y , int[] center_x ,int[] center_y)
        {
            int i = 0;
            string[] _file = new string[256];
            StringBuilder Sb = new StringBuilder();
            int yoko = 0;
            int tate = 0;

            int[] handle_a = new int[256];
            int[,] _handle = new int[256, 256];

            for(i = 0; File_array[i] != null; i++)
            {
                _file[i] = "data/" + Folder_name + File_array[i];

                DxLibDLL.DX.GetGraphSize(DxLibDLL.DX.LoadGraph(_file[i]), out int p_yoko, out int p_tate);
                yoko = p_yoko / div_x[i];
                tate = p_tate / div_y[i];

                _ = DxLibDLL.DX.SetTransColor(0, 0, 255); //ここで青を透過
                _ = DxLibDLL.DX.LoadDivGraph(_file[i], yoko * tate, yoko, tate, div_x[i], div_y[i], handle_a);

                for(int a = 0; a < 256; a++)
                {
                    _handle[i, a] = handle_a[a];
                }
            }

            return _handle;
        }
    }
}
