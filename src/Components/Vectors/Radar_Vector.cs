/*
 * Spreads the vectors of one meta-vector onto a ring of n evenly spaced directions in the XY
 * plane. Each direction collects the positive part of every element's projection onto it, weighted
 * by how closely the element points that way. Each output vector is that direction scaled by the
 * total.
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
    ///   Return distributed Antenna Vectors from Single VectorSets
    /// </summary>
    public class Radar_Vector : Heteroptera_Component
    {
        public Radar_Vector() : base("Radar", "Generate circular antenna distributed vectors from input vectors")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MetavectorParam(), Properties.Resources.gn_MetaV, "V", Properties.Resources.gn_MetaV + " Source", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Number", "N", "the numbers of circular distribution vectors ", GH_ParamAccess.item, 36);
            pManager.AddNumberParameter("Coefficient", "C", "Coefficient Factor", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vectors", "V", "Distribution Vector-set", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double co = 1;

            int n = 36;
            MetaVector mv = null;
            DA.GetData(0, ref mv);
            DA.GetData(1, ref n);
            DA.GetData(2, ref co);

            // Angle step between neighbouring directions; the default of 36 gives 10 degrees.
            var R = 2 * Math.PI / n;
            var plane = new List<Vector3d>();
            var vec = new List<Vector3d>();
            // The exponent used is the coefficient plus one, so the default of 1 weights each
            // projection by the cosine squared.
            co += 1;
            for (int i = 0; i < n; i++)
            {
                var Ri = i * R;
                // Unit vectors around the circle, starting at +X and turning counterclockwise.
                plane.Add(new Vector3d(Math.Cos(Ri), Math.Sin(Ri), 0));
            }

            vec = (from direcion in plane
                   select new
                   {
                       direcion,
                       stack = mv.Elements.Sum(PVector =>
                       {
                           // Since the direction has unit length, tt is the element's projection
                           // on it and Stack is the cosine of the angle between them.
                           double tt = direcion * PVector;
                           double Stack = tt / PVector.Length;
                           // Example: an element of length 3 at 60 degrees gives tt = 1.5 and
                           // Stack = 0.5, so with exponent 2 it adds 1.5 * 0.25 = 0.375. An
                           // element facing away gives a negative tt, which Math.Max clamps to 0.
                           if (tt > 0) tt *= Math.Pow(Stack, co);
                           return Math.Max(0, tt);
                       })
                   } into a
                   select a.direcion * a.stack).ToList();


            DA.SetDataList(0, vec);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.g_distributevectors;

        /// <summary>Gets the unique ID for this component. Do not change this ID after release.</summary>
        public override Guid ComponentGuid =>
          new Guid("62248a4c-b131-4b9f-935b-d81b3e24c76a");
    }
}
