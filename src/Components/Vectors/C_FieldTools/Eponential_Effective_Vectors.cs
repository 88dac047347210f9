/*
 * For one base point, computes a decaying attraction vector toward each attractor with magnitude 1
 * / distance^power. It also reports the largest distance and the largest and mean vector
 * magnitudes.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Vectors.C_FieldTools {
    public class Eponential_Effective_Vectors : Heteroptera_Component {
        public Eponential_Effective_Vectors() : base("E-Vectors", "Calculates the exponential effective attraction vectors") {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddPointParameter("Points", "P", "The base-point from which vectors would be calculated", GH_ParamAccess.item);
            pManager.AddPointParameter("Attractors", "A", "List of Attractor Points", GH_ParamAccess.list);
            // Despite its name, this input is the decay exponent, and it is optional.
            pManager.AddNumberParameter("Radius", "P", "The optional number, to the power of which the force would decay by distance. .\n" +
                "Setting the number to 2 applies the inverse-square law for distance. If omitted, the default value of 1 is used, which means for " +
                "example if the distance is doubled the force will be half", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.Register_VectorParam("Vectors", "V", "The  Bounded (normalized Set) respectively effective vectors", GH_ParamAccess.list);
            pManager.Register_DoubleParam("Max-D", "D", "The maximum distance", GH_ParamAccess.item);
            pManager.Register_DoubleParam("Max-V", "X", "The maximum intensity", GH_ParamAccess.item);
            pManager.Register_DoubleParam("Mean-V", "V", "The Average intensity", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Point3d B = new Point3d();
            var AS = new List<Point3d>();
            DA.GetData(0, ref B);
            DA.GetDataList(1, AS);
            double power = 1;
            // When the input is omitted, the power stays at 1.
            DA.GetData(2, ref power);
            // Each difference points from the base point toward an attractor, so every result
            // vector pulls toward its attractor.
            var Ds = AS.Select(i => i - B).ToList();
            var LS = Ds.Select(i => i.Length);
            // LINQ Max throws on an empty attractor list, so at least one attractor is needed.
            DA.SetData(1, LS.Max());
            // Dividing by distance^(power + 1) scales a vector of length d to length 1/d^power,
            // and the squared-length branch gives the same result for power 1. For example, d = 2
            // yields 0.5 with power 1 and 0.25 with power 2. An attractor on the base point has
            // zero length, so its components become NaN.
            var E = (power == 1 ? Ds.Select(i => i / i.SquareLength) : Ds.Select(i => i / Math.Pow(i.Length, power + 1))).ToList();
            DA.SetDataList(0, E);
            // Max-V and Mean-V are taken over the magnitudes of the decayed vectors, not over the
            // distances.
            DA.SetData(2, E.Max(i => i.Length));
            DA.SetData(3, E.Average(i => i.Length));
        }
        protected override Bitmap Icon => Properties.Resources.g_effective_Vector;
        public override Guid ComponentGuid { get => new Guid("8b1e5637-9a87-491e-92d6-ce1a9f6c5ec1"); }
    }
}
