/*
 * Holds parallel 256-slot arrays of enemy spawn data, such as count, position, type, hp and speed;
 * nothing here loads them.
 */
using DxLibDLL;

namespace Gardener
{
    class Enemy_order:Database
    {
        const int order_max = 256;
        public int[] cnt = new int[256];
        public double[] x = new double[256];
        public double[] y = new double[256];
        public int[] en_type = new int[256];
        public int[] hp = new int[256];
        public int[] bl_type = new int[256];
        public int[] sh_type = new int[256];
        public double[] speed = new double[256];
    }
}
