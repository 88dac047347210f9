/*
 * Intersects a list of intervals by narrowing a running interval with each one in turn. It reports
 * Unset as soon as the overlap shrinks to a point or vanishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;

using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.D
{
    public class Intersect_Domains : Heteroptera_Component
    {
        public Intersect_Domains() :
            base("Domain^", "Calculate an interval by intersecting two intervals")
        {
        }
        protected override Bitmap Icon { get => Resources.intrvl_02; }

        public override Guid ComponentGuid => new Guid("{6dc51bda-1c9e-490f-8179-fcb0f9706a87}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "A set of intervals to calculate their intersections", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "An interval for intersection", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<Interval> I = new List<Interval>();
            Interval IN = new Interval();
            da.GetDataList(0, I);
            IN = I[0];
            // The loop starts with I[0] itself, which Inter turns into its increasing form without
            // changing its extent.
            foreach (Interval In in I)
            {
                IN = Inter(IN, In);
                // For [0,5] then [3,8] the running result is [3,5]. With [0,2] and [3,8] it would
                // be [3,2], which is decreasing and so becomes Unset; a point result such as [2,2]
                // from touching intervals is treated the same way.
                if (IN.IsSingleton || IN.IsDecreasing)
                {
                    IN = Interval.Unset;
                    break;
                }
            }

            da.SetData(0, IN);
        }

        Interval Inter(Interval ap, Interval bp)
        {
            // Taking Min and Max of each input makes the result independent of whether either
            // interval runs backward.
            return new Interval(Math.Max(ap.Min, bp.Min), Math.Min(ap.Max, bp.Max));
        }
    }
}
