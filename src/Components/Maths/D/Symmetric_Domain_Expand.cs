/*
 * Moves both ends of an interval outward by N, or inward for a negative N, while keeping the
 * interval's direction.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;

using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.D
{
    public class Symmetric_Domain_Expand : Heteroptera_Component
    {
        public Symmetric_Domain_Expand() :
            base("SymetricDomainExpand", "BiExtend or shrink a domain with symmetrical value")
        {
        }
        protected override Bitmap Icon { get => Resources.Symetrical_extend_Interval; }

        public override Guid ComponentGuid => new Guid("{132d83e4-a47b-4dc2-95dc-8e332f7df65f}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Domain to extend", GH_ParamAccess.item);
            pManager.AddNumberParameter("Number", "N", "Length of extension (use a negative value to shrink domains", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntervalParam("Interval", "D", "Extended domain");
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            Interval I = new Interval();
            double E = 0;

            da.GetData(0, ref I);
            da.GetData(1, ref E);


            // An increasing [2,8] with N=1 becomes [1,9], and a decreasing [8,2] becomes [9,1]. A
            // single point is not increasing, so [5,5] with N=1 takes the second branch and
            // becomes the decreasing [6,4]. Shrinking by more than half the length also flips the
            // direction: [2,8] with N=-4 gives [6,4].
            Interval newIn = I.IsIncreasing ? new Interval(I.T0 - E, I.T1 + E) : new Interval(I.T0 + E, I.T1 - E);
            da.SetData(0, newIn);


        }
    }
}
