using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors.A_Vectors {
    /// <summary>
    /// Gives one vector per attractor whose length decays with distance as 1/distance^power.
    /// </summary>
    public class Eponential_Effective_Vectors : Heteroptera_Component {
        public Eponential_Effective_Vectors() : base("E-Vectors",
            "Calculates the exponential effective attraction vectors") {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddPointParameter("Points", "P", "The base-point from which vectors would be calculated",
                GH_ParamAccess.item);
            pManager.AddPointParameter("Attractors", "A", "List of Attractor Points", GH_ParamAccess.list);
            pManager.AddNumberParameter("Radius", "P",
                "The optional number, to the power of which the force would decay by distance. .\nSetting Number 2 means setting 'Inverse Square Low' for distance. If omitted the default value of 1 would be considered which means for example if the distance is doubled the force will be half",
                GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.Register_VectorParam("Vectors", "V", "The  Bounded (normalized Set) respectively effective vectors",
                GH_ParamAccess.list);
            pManager.Register_DoubleParam("Max-D", "D", "The maximum distance", GH_ParamAccess.item);
            pManager.Register_DoubleParam("Max-V", "X", "The maximum intensity", GH_ParamAccess.item);
            pManager.Register_DoubleParam("Mean-V", "V", "The Average intensity", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            var basePoint = new Point3d();
            var attractionPoint = new List<Point3d>();
            DA.GetData(0, ref basePoint);
            DA.GetDataList(1, attractionPoint);
            // Stays 1 when the optional input is omitted. The input is read as an integer.
            int power = 1;
            DA.GetData(2, ref power);


            var vectorSet =
                    attractionPoint.Select(i => i - basePoint)
                                   .ToList();

            // Average and Max throw on an empty attractor list, which stops the solve.
            var length = vectorSet.Select(i => i.Length);

            var average = length.Average();
            // Max-D uses raw distances, whereas Max-V and Mean-V use the decayed magnitudes.
            DA.SetData(1, length.Max());


            // v/|v|² has length 1/|v|, and v/|v|^(p+1) has length 1/|v|^p. For example, distance 2
            // with power 2 gives 0.25. An attractor on the base point divides by zero.
            var unitVectorSet = power == 1
                ? vectorSet.Select(i => i/i.SquareLength).ToList()
                : vectorSet.Select(i => i/Math.Pow(i.Length, power + 1)).ToList();
            DA.SetDataList(0, unitVectorSet);
            DA.SetData(2, unitVectorSet.Max(i => i.Length));
            DA.SetData(3, unitVectorSet.Average(i => i.Length));
        }

        protected override Bitmap Icon => Heteroptera.Properties.Resources.g_effective_Vector;
        public override Guid ComponentGuid => new Guid("8b1e5637-9a87-491e-92d6-ce1a9f6c5ec1");
    }
}
