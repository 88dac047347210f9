/*
 * Scales each input number by a random factor in [1-R, 1+R]. The generator is created only on the
 * first iteration of a solution and reused for the rest, so items in one solution draw successive
 * values from a single sequence; it is seeded when S is supplied, and unseeded otherwise.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.A
{
    public class Randomize_Numbers:Heteroptera_Component
    {
        /// <summary>
        /// Shared across iterations; replaced at iteration 0 of each solution.
        /// </summary>
        private Random _rnd;
        public Randomize_Numbers():base("Randomize","Randomize Numbers by percentage"){}
        private double Rand => _rnd.NextDouble();


        protected override Bitmap Icon => Resources.randomization;
        public override Guid ComponentGuid => new Guid("{8fa20aef-d145-43d2-a447-91617a072640}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Number","N","Number to randomize",GH_ParamAccess.item);
            pManager.AddNumberParameter("Ratio","R","Randomization ratio  (the best range is 0~1)",GH_ParamAccess.item,0.2);
            pManager.AddIntegerParameter("Seed (Optional)","S","Random seed",GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Number","N","Randomized number",GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var seed = 0;
            double d=0,rand=0;
            da.GetData(0,ref d);
            da.GetData(1,ref rand);
            _rnd = da.Iteration==0 ? (da.GetData(2,ref seed) ? new Random(seed) : new Random()) : _rnd;
            // Example: a draw of 0.75, R=0.2 and N=10 gives ((1.5-1)*0.2+1)*10 = 11.
            da.SetData(0,((Rand*2-1)*rand +1)*d);
 
        }
    }
}
