/*
 * Evaluates the noise object at one point built from up to four optional coordinates, each divided
 * by the Scale input. The noise object is rebuilt from Seed before every solution and then shared
 * by every iteration of that solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using H = Heteroptera.Properties.Resources;

namespace Heteroptera.Components.Uncertainty.A
{
    public class Simplex_Noise : Random_Component
    {
        private SimplexNoise SN;
        public Simplex_Noise()  : base("SimplexNoise", "Generates a Simplex-Noise number set") { }

        protected override void RegisterInputParams(GH_InputParamManager iP)
        {
            iP.AddNumberParameter("a", "", "", GH_ParamAccess.item);
            iP.AddNumberParameter("b", "", "", GH_ParamAccess.item);
            iP.AddNumberParameter("c", "", "", GH_ParamAccess.item);
            iP.AddNumberParameter("d", "", "", GH_ParamAccess.item);
            iP.AddNumberParameter("Scale", "S", H.rds_SimplexScale, GH_ParamAccess.item, 1);
            // Only the four coordinates are made optional, because Scale already defaults to 1.
            for (int i = 0; i < 4; i++) iP[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager oP)
        {
            oP.Register_DoubleParam("V", "", "", GH_ParamAccess.item);
        }

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            SN = new SimplexNoise(Seed);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Double f = 0;
            Double S = 1.0;

            DA.GetData(4, ref S);

            // A scale below 0.001 leaves the output unset, so the code never divides by a
            // near-zero value.
            if (S < 0.001) return;

            List<double>c = new List<double>();

            // Supplied coordinates are packed in input order and missing ones are skipped. For
            // example, only b = 3 with S = 1 gives c = [3], which is evaluated as (3, 0). The
            // count of values picks the dimension, and no values at all evaluates (0, 0).
            for (int j = 0; j < 4; j++)
            {
                if (DA.GetData(j, ref f))
                {
                    c.Add(f / S);
                }
            }
            double v = (c.Count) switch
            {
                1 => SN.Evaluate(c[0], 0),
                2 => SN.Evaluate(c[0], c[1]),
                3 => SN.Evaluate(c[0], c[1], c[2]),
                4 => SN.Evaluate(c[0], c[1], c[2], c[3]),
                _ => SN.Evaluate(0, 0)
            };
            DA.SetData(0, v);
        }

        protected override Bitmap Icon => H.r_SimplexNumber;

        public override Guid ComponentGuid => new Guid("e39432d4-b132-4311-8f97-f25ff35a6a8e");
    }

}
