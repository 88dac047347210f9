/*
 * Outputs a list of N integers, each taken from the base component's Next, and calls RandomizeSeed
 * on double-click.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using H = Heteroptera.Properties.Resources;

namespace Heteroptera.Components.Uncertainty.A
{
    public class Seed_Generator : Random_Component
    {
        public Seed_Generator()
          : base("Seed", "Generate a unique seed number each time it's recalled " + H.s_refresh)
        { }

        protected override System.Drawing.Bitmap Icon => H.c_Seed_Gen;

        public override Guid ComponentGuid => new Guid("{c6c66486-96fe-436c-ad8d-3739d139f129}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Number", "N", "The number of random numbers", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntegerParam("Random", "R", "Random Number", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            int n = 0;
            da.GetData(0, ref n);
            da.GetData(0, ref n);
            List<int> s = new List<int>();

            // A count of zero or less leaves the list empty because the loop never runs. The
            // default of 1 gives a single value.
            for (int i = 0; i < n; i++) s.Add(Next());

            da.SetDataList(0, s);
        }
        public override void OnDoubleClick() => RandomizeSeed();
    }
}
