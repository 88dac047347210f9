/*
 * Computes, for one base point, an attraction vector toward each attractor whose length decays
 * with distance by an integer power. The raw vectors run from the base point to each attractor.
 * Each one is then scaled so its length becomes 1/d^p, where d is the distance. The outputs are
 * the scaled vectors, the largest distance, and the largest and mean scaled length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors
{
    /// <summary>
    ///  Calculates the effective attraction vectors based on Exponential Effective Method
    /// </summary>
    public class Eponential_Effective_Vectors : Heteroptera_Component
    {

        public Eponential_Effective_Vectors() : base("E-Vectors", "Calculates the exponential effective attraction vectors")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "The base-point from which vectors would be calculated", GH_ParamAccess.item);
            pManager.AddPointParameter("Attractors", "A", "List of Attractor Points", GH_ParamAccess.list);
            // SolveInstance reads this value into an int, and the power stays 1 when the input is
            // left unconnected.
            pManager.AddNumberParameter("Radius", "P", "The optional number, to the power of which the force would decay by distance. .\nSetting Number 2 means setting 'Inverse Square Low' for distance. If omitted the default value of 1 would be considered which means for example if the distance is doubled the force will be half", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vectors", "V", "The  Bounded (normalized Set) respectively effective vectors", GH_ParamAccess.list);
            pManager.Register_DoubleParam("Max-D", "D", "The maximum distance", GH_ParamAccess.item);
            pManager.Register_DoubleParam("Max-V", "X", "The maximum intensity", GH_ParamAccess.item);
            pManager.Register_DoubleParam("Mean-V", "V", "The Average intensity", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d spt = new Point3d();
            List<Point3d> attractors = new List<Point3d>();

            DA.GetData(0, ref spt);

            DA.GetDataList(1, attractors);

            var power = 1;

            DA.GetData(2, ref power);

            var vectors = (from i in attractors
                           select i - spt).ToList();

            // This is a lazy sequence of lengths, enumerated again by each call that uses it.
            var Dmax = (from i in vectors
                        select i.Length);

            var Dmean = Dmax.Average();

            // Largest raw distance from the base point to any attractor.
            DA.SetData(1, Dmax.Max());

            // Power 1 divides by the squared length, giving length 1/d; any other power divides by
            // d^(p+1), giving length 1/d^p. Example: an attractor 2 units away with power 2 yields
            // a vector of length 1/4 pointing toward it.
            var EffectiveVectors = (power == 1 ? (from i in vectors
                                                  select i * 1 / i.SquareLength) :
                                                  (from i in vectors
                                                   select i * (1 / Math.Pow(i.Length, (power + 1))))
                                                  ).ToList();
            DA.SetDataList(0, EffectiveVectors);
            // Max and mean are taken over the scaled lengths, not over the distances.
            DA.SetData(2, EffectiveVectors.Max(i => i.Length));
            DA.SetData(3, EffectiveVectors.Average(i => i.Length));

        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.g_effective_Vector;

        /// <summary>Gets the unique ID for this component. Do not change this ID after release.</summary>
        public override Guid ComponentGuid =>
          new Guid("8b1e5637-9a87-491e-92d6-ce1a9f6c5ec1");
    }

}
