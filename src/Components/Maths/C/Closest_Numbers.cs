/*
 * Picks the N numbers from list D that lie nearest to S, in order of increasing distance. It does
 * this by sorting the numbers on their absolute distance to S and keeping the front of the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.C
{
    public class Closest_Numbers : Heteroptera_Component
    {
        public Closest_Numbers() :
            base("CN", "Find a set of closest Numbers to a specific number (The closest numbers in set D to number S)")
        {
        }
        protected override Bitmap Icon { get => Resources.closest_numbers; }

        public override Guid ComponentGuid => new Guid("{745ee08a-a3f9-4bbe-b604-7b765ddb7af1}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // 0) Set of numbers
            pManager.AddNumberParameter("Number Set", "D", "The set of numbers, searching in", GH_ParamAccess.list, new[] { 2.0, 5.0, 10.0, 14.0, 19.0 });

            // 1) Number that is searched for
            pManager.AddNumberParameter("Search", "S", "Number that is searched for", GH_ParamAccess.item, 8.0);

            pManager.AddIntegerParameter("Count", "N", "The number of results of closest numbers", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Closest Numbers", "R", "The closest numbers in in set D to number S", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<double> dL = new List<double>();
            double s = 0;
            int n = 0;

            da.GetDataList(0, dL);
            da.GetData(1, ref s);
            da.GetData(2, ref n);

            List<double> dr = new List<double>();
            // Builds one distance per input number, in the same order, so index k of dr matches
            // index k of dL.
            foreach (var sd in dL) dr.Add(Math.Abs(sd - s));
            var zr = dL.ToArray();
            // Array.Sort with a key array reorders zr in step with the sorted distances; the key
            // array is a temporary copy. For D={2,5,10,14,19} and S=8 the distances {6,3,2,6,11}
            // order the numbers as 10, then 5, then 2 and 14 (tied at 6, and an unstable sort does
            // not fix their order), then 19.
            Array.Sort(dr.ToArray(), zr);
            dr = new List<double>(zr);

            // N is clamped to 0..Count, so a negative N gives an empty list and an N past the list
            // length returns every number; with the example above and N=1 the output is {10}.
            var dr2 = dr.GetRange(0, Math.Max(0, Math.Min(n, dr.Count)));
            da.SetDataList(0, dr2);
        }
    }
}
