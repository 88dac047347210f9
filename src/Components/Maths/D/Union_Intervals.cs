/*
 * Merges a list of intervals into the fewest disjoint intervals that cover the same values. It
 * sorts the intervals on their low ends and sweeps once, extending a running interval as it goes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.D
{
    public class Union_Intervals : Heteroptera_Component
    {
        public Union_Intervals() :
            base("Dom+", "Merge and union a set of domains")
        {
        }
        protected override Bitmap Icon { get => Resources.intrvl_03; }

        public override Guid ComponentGuid => new Guid("{14ecd90a-e55d-4aac-82b4-1b54d6e16540}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domains", "D", "Domains to overlap", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntervalParam("Domains", "D", "Merged Domains", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<Interval> I = new List<Interval> { };
            da.GetDataList(0, I);

            da.SetDataList(0, Intermege(I));


        }
        public List<Interval> Intermege(List<Interval> I)
        {
            List<Interval> In = new List<Interval> { };
            // The sort reorders the list read from the input in place; sorting on Min lets
            // reversed intervals sort by their low end too.
            I.Sort((t, n) => t.Min.CompareTo(n.Min));
            Interval Translator = I[0];
            Translator.MakeIncreasing();
            for (int v = 0; v < I.Count - 1; v++)
            {
                Interval Comparator = I[v + 1];
                Comparator.MakeIncreasing();
                // A next interval whose end already lies inside the running one is absorbed with
                // no change. One that starts inside but ends later extends the running interval
                // through Grow, and one that starts beyond it closes the running interval and
                // starts a new one.
                if (!Translator.IncludesParameter(Comparator.T1))
                {
                    if (Translator.IncludesParameter(Comparator.T0))
                    {
                        Translator.Grow(Comparator.T1);
                    }
                    else
                    {
                        In.Add(Translator);
                        Translator = Comparator;
                    }
                }
            }
            // The last running interval is never added inside the loop, so it is appended here.
            // The endpoint checks are inclusive, so touching intervals merge: [0,4], [3,6], [6,7]
            // and [9,10] give [0,7] and [9,10].
            In.Add(Translator);
            return In;
        }
    }
}
