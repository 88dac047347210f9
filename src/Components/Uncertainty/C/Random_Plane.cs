/*
 * Outputs one plane at the input point whose X and Y directions come from two independent random
 * unit vectors. The generator is created once and never reseeded, so every solve gives a new plane
 * and results cannot be repeated.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using System;
using System.Drawing;
using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Random_Plane : Heteroptera_Component
    {
        private readonly double _pix = Math.PI * 2;
        private readonly Random _rnd = new Random();

        /// <summary>
        /// Initializes a new instance of the Random_Plane class.
        /// </summary>
        public Random_Plane()
          : base("RandomPlane", "Create a random plane on a point")
        { }

        /// <summary>
        /// Each get draws a fresh direction, with azimuth in [0, 2π) and an elevation whose sine is
        /// uniform in [-1, 1], giving an even spread over the sphere.
        /// </summary>
        public Rhino.Geometry.Vector3d RandVec
        {
            get
            {
                double index = Rnd(_pix);
                double plLonX = Math.Asin(Rnd(1)) * (Rnd(2) < 1 ? 1 : -1);
                return Pointer(index, plLonX);
            }
        }
        protected override Bitmap Icon => Resources.r_Plane;
        public override System.Guid ComponentGuid => new Guid("3bdc9558-d69d-45ed-998b-bddfc8cb05f0");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "P", "Origin Point", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Random plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region Attacksz
            Rhino.Geometry.Point3d pt = new Rhino.Geometry.Point3d();
            DA.GetData(0, ref pt);

            // RandVec is read twice, so the two axes are drawn independently. The first is the X
            // direction, and the second sets the plane's orientation together with it.
            DA.SetData(0, new Rhino.Geometry.Plane(pt, RandVec, RandVec));
            #endregion
        }

        /// <summary>
        /// Returns a unit vector from azimuth a and elevation b.
        /// </summary>
        private Rhino.Geometry.Vector3d Pointer(double a, double b) => new Rhino.Geometry.Vector3d(Math.Cos(a) * Math.Cos(b), Math.Sin(a) * Math.Cos(b), Math.Sin(b));

        private double Rnd(double s) => _rnd.NextDouble() * s;
    }
}
