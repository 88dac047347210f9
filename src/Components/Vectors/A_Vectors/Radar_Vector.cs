using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    /// <summary>
    /// Sums, for each of N evenly spaced XY directions, how strongly the meta-vector's elements
    /// point that way.
    /// </summary>
    public class Radar_Vector : Heteroptera_Component
    {
        public Radar_Vector()
            : base("Radar", "Generate circular antenna distributed vectors from input vectors") {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddParameter(new MetavectorParam(), "Meta-Vector", "V", "Meta-Vector Constrain", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Number", "N", "the numbers of circular distribution vectors ",
                GH_ParamAccess.item, 36);
            pManager.AddNumberParameter("Coefficient", "C", "Coefficient Factor", GH_ParamAccess.item);
            pManager[2].Optional = true;
          }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.Register_VectorParam("Vectors", "V", "Distribution Vector-set", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            double coefficient = 1;
            int numbers = 36;
            MetaVector mv = null;
	    // Elements is read from mv, so input 0 must supply a MetaVector.
	    DA.GetData(0, ref mv);
            DA.GetData(1, ref numbers);
            DA.GetData(2, ref coefficient);

            // 36 gives 10° steps. Zero or a negative count produces an empty list.
            double interval = 2 * Math.PI / numbers;

            var unitVectors = new List<Vector3d>();
            // The exponent is coefficient + 1, so the default 1 gives 2.
            coefficient += 1;
            for (var i = 0; i < numbers; i++) {
                var angle = i * interval;
                unitVectors.Add(new Vector3d(Math.Cos(angle), Math.Sin(angle), 0));
            }

            var ActualVectors =
                    unitVectors.Select(direcion => new
                    {
                        direcion,
                        stack = mv.Elements.Sum(PVector => {
                            var DOT = direcion * PVector;
                            // direcion is a unit vector, so Relative is the cosine of the angle to
                            // the element. A zero-length element gives NaN.
                            var Relative = DOT / PVector.Length;
                            if (DOT > 0)
                                DOT *= Math.Pow(Relative, coefficient);
                            // Elements more than 90° away add nothing.
                            return Math.Max(0, DOT);
                        })
                    })
                               .Select(a => a.direcion * a.stack)
                               .ToList();
            DA.SetDataList(0, ActualVectors);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.g_distributevectors;

        public override Guid ComponentGuid => new Guid("62248a4c-b131-4b9f-935b-d81b3e24c76a");
    }
}
