/*
 * Classifies how two intervals relate within a tolerance: disjoint, touching or overlapping, and
 * whether A lies inside B or contains it. ComputeIntervalConnectivity orders the pair so the
 * earlier start comes first and fills an IntervalConnectivity record. SolveInstance then maps that
 * record onto four boolean outputs.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using Heteroptera.Kernel.Assets;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.D
{
    public class Interval_Connection : Heteroptera_Component
    {
        public Interval_Connection() :
            base("IntervalConnection", "Check the connectivity of a pair of intervals")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("A", "A", "First Interval", GH_ParamAccess.item);
            pManager.AddIntervalParameter("B", "B", "Second Interval", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance", "T", "Calculation tolerance", GH_ParamAccess.item, 0.0);
            pManager[2].Optional = true;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_BooleanParam("Connected", "CON", "Are input intervals connected", GH_ParamAccess.item);
            pManager.Register_BooleanParam("Overlap", "OVR", "Do the input intervals have a range in common", GH_ParamAccess.item);

            pManager.Register_BooleanParam("Sub-domain", "SUB", "Is A sub-domain of B", GH_ParamAccess.item);
            pManager.Register_BooleanParam("Super-domain", "SUP", "Is A super-domain of B", GH_ParamAccess.item);
        }

        public static IntervalConnectivity ComputeIntervalConnectivity(Interval a, Interval b, double tol)
        {
            // Both intervals are made increasing first, so T0 is the low end and T1 the high end
            // in every comparison below.
            a.MakeIncreasing();
            b.MakeIncreasing();

            IntervalConnectivity ic = new IntervalConnectivity();

            bool swapped = false;            // true if the user inputs A and B but after comparing them we consider it better to reorder then for comparisons

            // A negative tolerance is used as its positive value.
            if (tol < 0.0)
            {
                tol = -tol;
            }

            // The swap happens only when A starts later than B by more than tol, so starts within
            // tol keep the input order.
            if (a.T0 - b.T0 > tol)
            {
                // Need to swap A, B to make A the interval with the min begin
                swapped = true;
                Interval tmpInt = b;
                b = a;
                a = tmpInt;
            }

            // A gap wider than tol returns the record with its defaults: Separated, with both
            // flags false.
            if (b.T0 - a.T1 > tol)
            {
                return ic; // Both intervals are disjoint
            }

            // An end of a that passes b's start by more than tol counts as overlap; otherwise the
            // two only touch within tol.
            ic.connection =
                  a.T1 - b.T0 > tol
                    ? IntervalConnectivity.IntervalConnectionType.Overlaped
                    : IntervalConnectivity.IntervalConnectionType.Juxtaposed;

            // If the later-starting interval ends beyond the earlier one by more than tol, only a
            // shared start (within tol, so no swap happened) leaves A contained in B.
            if (b.T1 - a.T1 > tol)
            {
                if (b.T0 - a.T0 <= tol)
                {
                    ic.subdomain = true;
                }
                return ic;
            }

            // At this point b ends no later than a (within tol), so b lies inside a; if the pair
            // was swapped, b is the original A and A is the sub-domain. For A=[2,4], B=[0,10] and
            // tol 0 the pair is swapped and only subdomain is true, while two equal intervals are
            // not swapped and report superdomain only.
            if (swapped)
            {
                ic.subdomain = true;
            }
            else
            {
                ic.superdomain = true;
            }

            return ic;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Interval a = Interval.Unset;
            Interval b = Interval.Unset;
            DA.GetData(0, ref a);
            DA.GetData(1, ref b);
            double tol = 0;
            DA.GetData(2, ref tol);

            IntervalConnectivity ic = ComputeIntervalConnectivity(a, b, tol);
            // Juxtaposed and Overlaped both count as connected.
            DA.SetData(0, ic.connection != IntervalConnectivity.IntervalConnectionType.Separated);
            DA.SetData(1, ic.connection == IntervalConnectivity.IntervalConnectionType.Overlaped);

            DA.SetData(2, ic.subdomain);
            DA.SetData(3, ic.superdomain);
        }


        protected override Bitmap Icon { get => Resources.IntervalsConnection; }

        public override Guid ComponentGuid => new Guid("b09d7684-3abf-4fb1-9ae0-3dcfa8df4138");

        /// <summary>
        /// Result record; a new instance means Separated, with neither containment flag set.
        /// </summary>
        public class IntervalConnectivity
        {
            public IntervalConnectionType connection;
            public bool superdomain;
            public bool subdomain;


            public IntervalConnectivity()
            {
                connection = IntervalConnectionType.Separated;
            }

            public enum IntervalConnectionType
            {
                Separated = 0,
                Juxtaposed = 1,
                Overlaped = 2
            }

        }//end IntervalConnectivity Class

    }
}
