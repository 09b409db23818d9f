/*
 * Fills per-enemy stat arrays from data/database/enemy.csv, one CSV row per enemy, through the
 * table reader inherited from Database.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    class Enemy_data:Database
    {
        public int[] grafic_id = new int[256];
        public int[] hp = new int[256];
        public int[] rutain_id = new int[256];
        public string[] move_type = new string[256];
        public double[] speed = new double[256];
        public bool[] gravity = new bool[256];
        public int[] close_dir = new int[256];
        public string[] close_ex = new string[256];
        public string[] loop_act = new string[256];
        public int[] ex_time = new int[256];
        public int[] gimmick_drop = new int[256];
        public int[] inv_time = new int[256];
        public bool[] notback = new bool[256];
        public bool[] Boss = new bool[256];
        private readonly chara_data ch_data = new chara_data();
        public void Enemy_dataload()
        {
            // Row 0 of the CSV is the header, so CSV row i goes to index i - 1; rows 1 to 255 fill
            // indices 0 to 254. Columns 0 to 12 map in order to graphic name, hp, move type,
            // speed, gravity, close_ex, close_dir, loop action, ex_time, gimmick drop, inv_time,
            // notback and Boss.
            string[,] database = Load_database("data/database/enemy.csv");
            for(var i = 1; i < database_max; i++)
            {
                grafic_name[i - 1] = database[i, 0];
                // Rows past the file's end are null, and Convert turns null into 0, 0.0 or false,
                // so unused enemy slots get zero values.
                hp[i - 1] = Convert.ToInt32(database[i, 1]);
                move_type[i - 1] = database[i, 2];
                speed[i - 1] = Convert.ToDouble(database[i, 3]);
                gravity[i - 1] = Convert.ToBoolean(database[i, 4]);
                close_ex[i - 1] = database[i, 5];
                close_dir[i - 1] = Convert.ToInt32(database[i, 6]);
                loop_act[i - 1] = database[i, 7];
                ex_time[i - 1] = Convert.ToInt32(database[i, 8]);
                gimmick_drop[i - 1] = Convert.ToInt32(database[i, 9]);
                inv_time[i - 1] = Convert.ToInt32(database[i, 10]);
                notback[i - 1] = Convert.ToBoolean(database[i, 11]);
                Boss[i - 1] = Convert.ToBoolean(database[i, 12]);
            }
        }
    }
}
