/*
 * Stores an unordered pair with the smaller value in A, so (5, 2) gives A 2, B 5.
 */
using System;

namespace Heteroptera.Kernel.Topology
{
    public struct STC
    {
        public int A;

        public int B;

        public STC(int a, int b)
        {
            var t = b > a ? new Tuple<int, int>(a, b) : new Tuple<int, int>(b, a);
            A = t.Item1;
            B = t.Item2;
        }
    }
}
