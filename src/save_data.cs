/*
 * Reads a save file of tagged sections: a line containing < starts a new element named by its tag,
 * and the lines after it are stored as that element's text rows until the next tag.
 */
using System;
using System.Text;
using DxLibDLL;

namespace Gardener
{
    class save_data:Database
    {
        const int save_max = 128;
        public string[] element = new string[save_max];
        public string[,] text = new string[save_max, save_max];

        public void Load_savedata(string File_txt)
        {
            int i = 0;
            int j = 0;
            int file;
            string[] rows = new string[database_max];
            string[] divide = new string[database_max];
            string divide_ex;
            StringBuilder buffer = new StringBuilder(65535);
            string file_name = File_txt;
            string[,] database = new string[database_max, database_max];
            file = DX.FileRead_open(file_name);
            long filedata = DX.FileRead_size(file_name);

            while (DX.FileRead_eof(file) == 0)
            {
                DX.FileRead_gets(buffer, 1024, file);
                rows[j] = buffer.ToString();
                j++;
            }
            DX.FileRead_close(file);
            int ek = -1;
            int ik = 0;
            int bs = 0;
            int be = 0;
            for (i = 0; i < j; i++)
            {
                // For <name> at the start of a line, bs is 1 and > is at 5, so be is 4 and
                // Substring(1, 4) gives name; be acts as a length. ek starts at -1, so the file's
                // first line must be a tag.
                if (rows[i].IndexOf("<") >= 0)              //引数の取出し準備
                {
                    ek++;
                    ik = 0;
                    bs = rows[i].IndexOf("<") + 1;
                    be = rows[i].IndexOf(">") - 1;
                    element[ek] = rows[i].Substring(bs, be);
                }
                else
                {
                    divide_ex = rows[i];
                    text[ek, ik] = divide_ex;           //文章を格納
                    ik++;
                }
            }
            // end is written after the last element as a stop marker.
            ek++;
            element[ek] = "end";
        }
    }
}
