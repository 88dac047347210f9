/*
 * Computes Gaussian-weighted attraction vectors from one base point toward each attractor point.
 * Each output vector points at its attractor, and its length falls off with distance relative to
 * the effective distance D, so far attractors add almost nothing. The output holds one vector per
 * attractor, in attractor order.
 */
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Heteroptera.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using Rhino.Render;

namespace Heteroptera.Components.Vectors.C_FieldTools
{
    public class Gaussian_Effective_Vectors : Heteroptera_Component
    {
        /// <summary>
        /// Both lists are reset at the start of every solution run, and centers gains the base
        /// point of each iteration.
        /// </summary>
        private List<Line> lines;
        private List<Point3d> centers;

        public Gaussian_Effective_Vectors() : base("G-Vectors",
            "Calculates the Gaussian effective attraction vectors") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "The base-point from which vectors would be calculated", GH_ParamAccess.item);
            pManager.AddPointParameter("Attractors", "A", "List of Attractor Points",GH_ParamAccess.list);
            pManager.AddNumberParameter("Distance", "D", "Effective Distance in 'Gaussian Law' function application. It is the maximum effective distance.", GH_ParamAccess.item);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vector", "V", "The  Bounded (normalized Set) respectively effective vectors", GH_ParamAccess.item);
        }

        /// <summary>
        /// Runs once before all iterations of a solve, so the lists collect data across every item
        /// processed in that run.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            lines = new List<Line>();
            centers = new List<Point3d>();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {   
            Point3d c = new Point3d();
            var cs = new List<Point3d>();
            
            DA.GetData(0,ref c);
            DA.GetDataList(1,cs);
            
            centers.Add(c);
            
            // Each vector runs from the base point to an attractor, so its length is that
            // attractor's distance r.
            var vectors = cs.Select(i => i - c).ToList();
            var hc = new List<Vector3d>();

            var lengths = vectors.Select(i => i.Length);
            double distance = 0;

            // With D = 0 every ratio 2r/D is infinite, so every weight is exp of minus infinity,
            // which is zero.
            DA.GetData(2, ref distance);
            var avg = lengths.Average();
            bool projectionCase = GetValue(Resources.ProjectionCase, true);


            // Weight is exp(-(2r/D)^2) applied to the unit direction, e.g. r = D/2 gives exp(-1),
            // about 0.37; an attractor on the base point gives no direction, so a zero vector.
            hc = vectors.Select(i=> i.Length == 0 ? Vector3d.Zero : Math.Exp(-Math.Pow(2*i.Length/distance, 2)) / i.Length * i).ToList();
            double max = hc.Average(i => i.Length);

            DA.SetDataList(0,hc);
        }

        protected override Bitmap Icon => Resources.g_GaussianVector;

        public override Guid ComponentGuid => new Guid("5584d798-a7b2-44f6-9ea6-571d264dd744");
    }
}
