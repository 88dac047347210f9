/*
 * Grasshopper component that widens a domain by moving its start down by T0 and its end up by T1,
 * with negative numbers shrinking it instead. For a domain that does not run upward, the two
 * offsets are applied the opposite way, so positive values still push both ends outward.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace Heteroptera.Components.Maths.D
{
    public class Expand_Domain : Heteroptera.Components.Vectors.A_Vectors.Heteroptera_Component
    {
        public Expand_Domain()
            : base("DExpand", "Expand or shrink a domain")
        { }


        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.Addition_Interval;
        public override System.Guid ComponentGuid => new System.Guid("{edfa2481-a46b-4654-8322-308d2364d876}");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Initial domain", GH_ParamAccess.item);
            pManager.AddNumberParameter("T0", "A", "Number, subtracting from Starting value of a numeric domain", GH_ParamAccess.item);
            pManager.AddNumberParameter("T1", "B", " Number, adding to the Ending value of a numeric domain", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_IntervalParam("Interval", "D", " Expanded/ Shrinked Domain", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            var d = new Interval();
            // Both offsets start at zero, so an unconnected optional input leaves that end
            // unchanged.
            double t0 = 0.0;
            double t1 = 0.0;
            da.GetData(0, ref d);
            da.GetData(1, ref t0);
            da.GetData(2, ref t1);
            // For example, D = [2,10] with A = 1 and B = 3 gives [1,13], while the reversed D =
            // [10,2] gives [11,-1].
            var Domain = d.IsIncreasing ? new Interval(d.T0 - t0, d.T1 + t1) : new Interval(d.T0 + t0, d.T1 - t1);
            da.SetData(0, Domain);
        }
    }
}
