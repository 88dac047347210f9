/*
 * Produces Steps+1 numbers spread from the start to the end of the input domain with randomly
 * uneven gaps, and also the Steps intervals between neighbouring numbers. Each raw gap is drawn
 * from [1-E, 1] using a Random seeded by S, so the same inputs always give the same output. The
 * gaps are summed from 0 into running totals. The totals are then divided by their final sum and
 * mapped into the domain, so the first value lands on the domain start and the last on its end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.A
{
    public class Careless_Range:Heteroptera_Component
    {
        public Careless_Range():base("CarelessRange","Divide a domain into randomly varied segments and return the numbers"){}

        protected override Bitmap Icon => Resources.random_range;
        public override Guid ComponentGuid => new Guid("{5d492c6f-0a6f-440b-a35b-78d9f8aef4d7}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain","D","Domain of numeric range",GH_ParamAccess.item,new Interval(0,1));
            pManager.AddIntegerParameter("Steps","N","Number of steps",GH_ParamAccess.item,10);
            pManager.AddNumberParameter("Errancy","E","Errancy of numbers, it must be between 0~1",GH_ParamAccess.item,0.6);
            pManager.AddIntegerParameter("Seed","S","Seed number for randomization",GH_ParamAccess.item,18);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Range","R","Uneven range",GH_ParamAccess.list);
            pManager.Register_IntervalParam("Interval","I","Unevenly divided intervals",GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var errand = 0.0;
            var inDoms = new Interval();
            var seeed = 0;
            var steps = 1;
            da.GetData(0,ref inDoms);
            da.GetData(1,ref steps);
            da.GetData(2,ref errand);
            da.GetData(3,ref seeed);
            var rnd = new Random(seeed);
            // Errancy is clamped to [0,1] so the gap interval [1-E, 1] never reaches below 0. With
            // E=0 every gap is 1 and the division is even; with E=1 gaps range over [0,1].
            if (errand < 0)
            {
                errand = 0;
            }

            if (errand > 1)
            {
                errand = 1;
            }

            // Example with E=0.6: each gap lies between 0.4 and 1, so no gap is more than 2.5
            // times another before normalizing.
            var doms = new Interval(1 - errand, 1);
            var outo = new List<double>();
            var outs = new List<Interval>();

            outo.Add(0);
            // Each pass reads outo[i], the running total added on the previous pass, so the list
            // holds i+1 entries when it is read.
            for (int i = 0; i < steps; i++)
            {

                outo.Add(outo[i] + doms.ParameterAt(rnd.NextDouble()));
            }

            // The last running total is the sum of all gaps and is used to scale every total into
            // 0..1.
            var total = outo[steps];

            for (int i = 0; i <= steps; i++)
            {
                // Example: gaps 0.5 and 1.0 give totals 0, 0.5, 1.5, which become 0, 1/3, 1 and
                // then map onto the domain.
                outo[i] = inDoms.ParameterAt(outo[i] / total);
                if (i > 0)
                {
                    // Consecutive mapped values form the intervals, so the pair check skips index
                    // 0 and yields exactly Steps intervals.
                    outs.Add(new Interval(outo[i - 1], outo[i]));
                }
            }

            da.SetDataList(0,outo);
            da.SetDataList(1,outs);

        }
    }
}
