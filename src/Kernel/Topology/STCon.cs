/*
 * Pairs an index with a usage counter; FF and WW give two slots per index, so Index 3 maps to 6
 * and 7.
 */
namespace Heteroptera.Kernel.Topology
{
    public struct STCon
    {
        public int Index;
        public byte Usage;

        public STCon(int x)
        {
            Index = x;
            Usage = 0;
        }

        public static bool operator !(STCon x)
        {
            return x.Usage++ >= 2;
        }

        public static STCon operator ++(STCon x)
        {
            x.Usage++;
            return x;
        }

        public int FF => Index * 2;

        public int WW => Index * 2 + 1;
    }
}
