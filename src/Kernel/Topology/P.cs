/*
 * A point that also carries its index, a list REL and a Pair value that starts at -1.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace Heteroptera.Kernel.Topology
{
    public class P : Point
    {
        public int Pair = -1;

        public P(Point3d location, int index) : base(location)
        {
            REL = new List<int>();
            Index = index;
        }
        public int Index { get; }
        public List<int> REL { get; }
    }

}
