/*
 * Reads text data files through DxLib's file functions and turns them into string tables for the
 * game's data classes, which inherit from Database and share its name, handle and load_str fields.
 * Load_database splits CSV lines into a fixed 512 by 256 grid, Load_sclipt turns script lines into
 * a command plus arguments, and the two Load_text methods return raw lines, either joined into one
 * string or as an array, reporting the line count through a ref parameter.
 */
using System;
using System.Text;
using DxLibDLL;

namespace Gardener
{
    class Database
    {
        public const int database_max = 256;
        public bool game_end;
        public int id;
        public string file_name;
        public string[,] strings = new string[256, 256];
        public string[] name = new string[256];
        public string[] grafic_name = new string[256];
        /// <summary>
        /// Graphic handles per entry; Event_data declares its own one-dimensional handle field that
        /// hides this one.
        /// </summary>
        public int[,] handle = new int[256, 32];
        public string[,] load_str = new string[256, 64];
        private static string[,] ArrayData = new string[256, 256];

        //csvファイルを見やすい表の形でロードする関数
        public string[,] Load_database(string File_csv)
        {
            int i;
            int j = 0;
            int k = 0;
            int file;
            string[] rows = new string[512];
            string[] divide = new string[256];
            StringBuilder buffer = new StringBuilder(65535);
            string file_name = File_csv;
            string[,] database = new string[512, 256];

            file = DX.FileRead_open(file_name);
            long filedata = DX.FileRead_size(file_name);

            // Each FileRead_gets call fills buffer with one line, so rows holds the file line by
            // line with the header at index 0; callers such as Enemy_dataload and Menugraf_load
            // start from row 1.
            while (DX.FileRead_eof(file) == 0)
            {
                DX.FileRead_gets(buffer, 1024, file);
                rows[j] = buffer.ToString();
                j++;
            }
            DX.FileRead_close(file);

            for (i = 0; i < j; i++)
            {
                // Commas and semicolons both separate cells and surrounding double quotes are
                // stripped, so "a",b;c gives a, b and c in columns 0 to 2. Cells past a row's last
                // field and rows past the file's end stay null, which callers use as an end
                // marker.
                divide = rows[i].Split(',', ';');
                for (k = 0; k < divide.Length; k++)
                {
                    divide[k] = divide[k].Trim('"');
                    database[i, k] = divide[k];
                }
            }
            return database;
        }

        //テキストファイルを配列形式で読み込む関数
        public static string[,] Load_sclipt(string File_txt)
        {
            int i;
            int j = 0;
            int k = 0;
            int file;
            string[] rows = new string[256];
            string[] divide = new string[256];
            string divide_state;
            string divide_ex;
            StringBuilder buffer = new StringBuilder(65535);
            string file_name = File_txt;
            string[,] database;

            file = DX.FileRead_open(file_name);
            long filedata = DX.FileRead_size(file_name);

            while (DX.FileRead_eof(file) == 0)
            {
                DX.FileRead_gets(buffer, 1024, file);
                if (j == rows.Length)
                {
                    Array.Resize(ref rows, rows.Length * 2);
                }
                rows[j] = buffer.ToString();
                j++;
            }
            DX.FileRead_close(file);
            // The table has at least 256 rows and grows with the file, since rows doubles whenever
            // it fills.
            database = new string[Math.Max(256, j), 256];

            int k1 = 0;
            for (i = 0; i < j; i++)
            {
                // The first space splits a command from its arguments, and all spaces are removed
                // from the arguments before splitting. For "position 10, 20", a is 8, the command
                // is position and the cells are 10 and 20. A line with no space, or starting with
                // one, is kept whole and trimmed as a bare command.
                int a = rows[i].IndexOf(" ");
                int divide_n = rows[i].Length - a;
                if (a > 0)
                {
                    divide_state = rows[i].Substring(0, a);
                    divide_ex = rows[i].Substring(a, divide_n);
                    foreach (char h in new char[] { ' ' })
                    {
                        divide_ex = divide_ex.Replace(h.ToString(), "");
                    }
                    divide = divide_ex.Split(',', ';');
                }
                else
                {
                    divide_state = rows[i].Trim();
                    divide_ex = null;
                    divide = new string[0];
                }
                // Blank lines and commands containing // are dropped, and k1 counts only kept
                // lines, so output rows have no gaps.
                if (divide_state != "" && divide_state.IndexOf("//") < 0) 
                {
                    database[k1, 0] = divide_state;
                    for (k = 0; k < divide.Length; k++)
                    {
                        if (divide[k] == null)
                        {
                            break;
                        }
                        divide[k] = divide[k].Trim('"');
                        database[k1, k + 1] = divide[k];
                    }
                    k1++;
                }
            }
            return database;
        }

        //テキストファイルを一つの文字列として読み込む関数(無改行歯抜け無しで読み込む
        public static string Load_text(string File_txt,ref short row)
        {
            int file;
            string dtext = "";
            StringBuilder buffer = new StringBuilder(65535);
            string file_name = File_txt;
            file = DX.FileRead_open(file_name);
            long filedata = DX.FileRead_size(file_name);

            while (DX.FileRead_eof(file) == 0)
            {
                DX.FileRead_gets(buffer, 1024, file);
                dtext += buffer.ToString();
                // Each line is followed by the two characters backslash and n, not a real newline.
                dtext += "\\n";
                // row is added to, not reset, so the caller's starting value carries through.
                row = (short)(row + 1);
            }
            DX.FileRead_close(file);
            return dtext;
        }
        public string[] Load_text_line(string File_txt,ref short row)
        {
            short j = 0;
            int file;
            string[] dtext = new string[512];
            StringBuilder buffer = new StringBuilder(65535);
            string file_name = File_txt;
            file = DX.FileRead_open(file_name);
            long filedata = DX.FileRead_size(file_name);

            while (DX.FileRead_eof(file) == 0)
            {
                DX.FileRead_gets(buffer, 1024, file);
                dtext[j] = buffer.ToString();
                j++;
            }
            DX.FileRead_close(file);
            // Unlike Load_text, row is overwritten with the number of lines read; later entries
            // stay null.
            row = j;
            return dtext;
        }
    }
}
