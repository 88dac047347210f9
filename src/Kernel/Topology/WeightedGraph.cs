/*
 * WeightedGraph holds weighted edges as a list while also building a GraphNet and a table that
 * finds each edge by its STC key. WTc extends TC with cost and scoring values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Heteroptera.Kernel.Topology
{
    [StructLayout(LayoutKind.Sequential)]
    public class WeightedGraph : List<WTc>
    {
        readonly GraphNet Gnet;
        readonly Dictionary<STC, WTc> Table;
        public WeightedGraph(IEnumerable<WTc> collection) : base(collection)
        {
            // ToDictionary throws if two edges produce the same STC key.
            Gnet = new GraphNet(collection);Table= collection.ToDictionary(i=>i.ToStruct(),i=>i);
        }

        public int CityCount => Gnet.Size;
        public WTc GetEdge(int a,int b)
        {
            try
            {
                // Whether (b,a) finds the same edge as (a,b) depends on how STC compares keys.
                return Table[new STC( a, b)];
            }
            catch (Exception)
            {

                // Any exception, including a missing key, yields null.
                return null;
            }
        }

    }
    [StructLayout(LayoutKind.Sequential)]
    public class WTc:TC
    {
        public double Chance;
        
        public double DeltaValue;
        /// <summary>
        /// objective
        /// </summary>
        public double Value=1;
        /// <summary>
        /// Without a given cost, the length is infinite.
        /// </summary>
        public WTc(int a, int b):base(-1,a,b) { Len = Double.PositiveInfinity; }
        public WTc(int a, int b, double cost) : base(-1, a, b) { Len = cost; }
        public WTc(TC tc) : base(tc) { }
        public override string ToString()=> base.ToString() + $"      L:{Len:0.00}   V:{Value:0.00}   C:{Chance:0.00}   D:{DeltaValue:0.00}";
        
    }
}
