/*
 * Holds an ordered pair of node indices, from a half-connection as BackNode then Head; the !
 * operator returns the same pair reversed.
 */
using System;
using static Heteroptera.Kernel.Topology.GraphNet;

namespace Heteroptera.Kernel.Topology
{
    internal struct RawCon
    {
        public Tuple<int, int> core;

        public RawCon(int a, int b)
        {
            core = new Tuple<int, int>(a, b);
        }

        public RawCon(HalfCon a)
            : this(a.BackNode, a.Head)
        { }

        public static RawCon operator !(RawCon a)
        {
            return new RawCon(a.core.Item2, a.core.Item1);
        }
    }
}
