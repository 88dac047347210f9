/*
 * Evaluates a simplex-noise vector at each input point, using t as a fourth dimension when
 * supplied, and also outputs a colour for each vector from VectorX.TensColor. The noise object is
 * rebuilt from the base class's Seed at the start of every solution, so all iterations in that
 * solution share it. Each iteration then sets its Scale before evaluating.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Components.Uncertainty.A;
using Heteroptera.Components.Vectors.A;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Simplex_Vector : Random_Component
    {
        /// <summary>
        /// Only assigned in BeforeSolveInstance, so SolveInstance relies on that having run first.
        /// </summary>
        SimplexNoiseVector Noise;
        public Simplex_Vector():base("","Generates a Simplex-Noise Vector set"){}

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            Noise=new SimplexNoiseVector(Seed,1);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points","P","List of sample points", GH_ParamAccess.list);
            pManager.AddNumberParameter("Time","t","(Optional) t parameter as 4th dimension", GH_ParamAccess.item);
            pManager.AddNumberParameter("Scale","S",Resources.rds_SimplexScale, GH_ParamAccess.item, 1);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vector","V","Simplex Noise Vectors", GH_ParamAccess.list);
            pManager.Register_ColourParam("Color","C","Simplex Noise Color", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var Scale = 1.0;
            DA.GetData(2,ref Scale);
            // Scales below 0.001 end the iteration with both outputs unset.
            if (Scale<0.001)
            {
                return;
            }
            // The shared noise object takes this iteration's scale before any point is evaluated.
            Noise.Scale = Scale;
            var pts = new List<Point3d>();
            DA.GetDataList(0,pts);
            var t = 0.0;
            // The query is lazy and both outputs enumerate it, so the noise is evaluated
            // separately for each output.
            IEnumerable<Vector3d> vecs = DA.GetData(1,ref t)?pts.Select(i=>Noise.Evaluate(i,t)):pts.Select(i=>Noise.Evaluate(i));
            DA.SetDataList(0,vecs);
            DA.SetDataList(1,vecs.Select(i=>new VectorX(i).TensColor()));
        }

        protected override Bitmap Icon => Resources.r_SimplexVector;

        public override Guid ComponentGuid => new Guid("f0df6e5a-955b-4129-aacb-954c5701254a");
    }
}
