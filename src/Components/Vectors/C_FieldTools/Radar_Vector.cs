/*
 * Spreads the vectors of a metavector onto a fan of N unit directions in the world XY plane,
 * spaced 2π/N apart. Each direction gets the sum of the positive projections of all source
 * vectors, sharpened by a cosine power, and is scaled by that sum. Directions facing away from
 * every source come out as zero vectors.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Vectors.C_FieldTools
{
    public class Radar_Vector : Heteroptera_Component
    {
        public Radar_Vector() : base("Radar", "Generate circular antenna distributed vectors from input vectors") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MetavectorParam(),Resources.gn_MetaV, "V", Resources.gn_MetaV + " Source",GH_ParamAccess.item );
            pManager.AddIntegerParameter( "Number", "N", "the numbers of circular distribution vectors ", GH_ParamAccess.item, 36);
            pManager.AddNumberParameter( "Coefficient", "C","Coefficient Factor", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vectors", "V", "Distribution Vector-set", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double C = 1;
            int n = 36;
            
            MetaVector mv = null;
            DA.GetData(0, ref mv);
            DA.GetData(1, ref n);
            DA.GetData(2, ref C);
       
            double footedAngle = 2 * Math.PI / n;
            var vectorStream = new System.Collections.Generic.List<Vector3d>();
            // The exponent used is one more than the coefficient, so the default of 1 gives a
            // cosine-squared weight.
            C++;
            int i = 0;

            for (; i < n; i++) {
                var angleVal = i * footedAngle;
                vectorStream.Add(new Vector3d(Math.Cos(angleVal), Math.Sin(angleVal), 0));
            }

            var outputVectors = vectorStream.
                Select(direcion =>
                new { direcion, stack = 
                    mv.Elements.Sum(PVector => { 
                    // The direction is unit length, so the dot product is the source length times
                    // the cosine between them and lorentzPrime is that cosine; e.g. source (2,0,0)
                    // at 60 degrees gives 1 × 0.5² = 0.25 with the default coefficient.
                    double lorentz = direcion * PVector;
                    double lorentzPrime = lorentz / PVector.Length;
                    
                    if (lorentz > 0){lorentz *= Math.Pow(lorentzPrime, C);}
                    
                    // Negative dot products are clamped to zero, so opposing vectors do not cancel
                    // the others.
                    return Math.Max(0, lorentz);}) })
                 .Select(a => a.direcion * a.stack)
                 .ToList();

            DA.SetDataList(0, outputVectors);
        }

        protected override Bitmap Icon => Resources.g_distributevectors;

        public override Guid ComponentGuid => new Guid("62248a4c-b131-4b9f-935b-d81b3e24c76a");
    }
}
