/*
 * Computes a displacement vector for a base plane from a list of attractor points, where each
 * point pulls the plane origin with its own strength. It outputs the vector, the moved origin and
 * the vector's component along the plane normal. A context-menu toggle, stored under a setting
 * named by a resource string, decides in BeforeSolveInstance which calculation the Builder
 * delegate points to: the plain spatial sum, or that sum projected onto the input plane.
 * SolveInstance reads the inputs, pads the strengths and calls whichever Builder was chosen, so
 * BeforeSolveInstance must run before it.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Heteroptera.Components.OBSOLETES
{
    /// <summary>
    /// Generates a 3D Attraction Vector in function of given points
    /// </summary>
    public class Bulger_OBSOLETE : Heteroptera_Component
    {
        public Bulger_OBSOLETE()
          : base("Bulger", "Bulge set of points by some Bulger points\n" + "Transforming Vectors are generated in 3 dimensional space by default, but Right-click to choose [Planar] mode if you desire to calculate the force on the given plane.")
        {
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.c_Jellum;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("6e3debca-ac82-439a-884d-291489d7d52d"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base", "P", "Base Plane or Particle to create tensor from", GH_ParamAccess.item);
            pManager.AddPointParameter("Attractors", "A", "Bulging attractor points used as 'Daemon'", GH_ParamAccess.list);
            pManager.AddNumberParameter("Strength", "S", "The effect strength", GH_ParamAccess.list, new[] { 0.8 });
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vector", "V", "Tensor that can be used as transforming vector");
            pManager.Register_PointParam("Result Points", "P", "P+V");
            pManager.AddVectorParameter("Normal", "N", "Normal Force Vector", GH_ParamAccess.item);
        }
        public  override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            // The check mark mirrors the stored flag, which defaults to false, meaning spatial
            // mode, when it has never been set.
            Menu_AppendItem(menu, "Flat Bulge", Lingoba, true, GetValue(Properties.Resources.ProjectionCase, false)).ToolTipText = "The forces would be projected on the input plane";
            Menu_AppendSeparator(menu);
        }

        private void Lingoba(object sender, EventArgs e)
        {
            // Records an undo step before flipping the flag, then expires the solution so
            // BeforeSolveInstance picks the new Builder and message.
            RecordUndoEvent("FlatBulge");
            SetValue(Properties.Resources.ProjectionCase, !GetValue(Properties.Resources.ProjectionCase, false));
            ExpireSolution(true);
        }

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            // The delegate is chosen once per solution rather than per iteration, so every
            // iteration of one run uses the same mode.
            if (GetValue(Properties.Resources.ProjectionCase, false))
            {
                Message = "Planar";
                Builder = ProjectedCalculate;
            }
            else
            {
                Message = "Spacial";
                Builder = Calculate;
            }
        }

        /// <summary>
        /// Holds the calculation selected in BeforeSolveInstance; it stays null until the first
        /// solution starts.
        /// </summary>
        private Func<Plane, IEnumerable<Point3d>, IEnumerable<double>, Vector3d> Builder;

        /// <summary>
        /// Pairs attractors with strengths by position, and Zip stops at the shorter list, so
        /// surplus strengths are ignored. Each term points from the plane origin toward its
        /// attractor. The terms are summed with an unseeded Aggregate, which needs at least one
        /// attractor.
        /// </summary>
        private Vector3d Calculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss)
        {
            return targets.Zip(ss, (t, s) =>
            {
                Vector3d v = t - p.Origin;
                // Scales by strength over squared distance, so a larger strength strengthens the
                // pull: with the attractor 2 units away and s = 0.8, |v| = 0.8 * 2 / 4 = 0.4.
                // An attractor at the origin divides by zero.
                v *= s / v.SquareLength;
                return v;
            }).Aggregate((a, b) => a + b);
        }

        /// <summary>
        /// Builds the full spatial sum first and then removes its component along the plane normal,
        /// so the result lies in the plane.
        /// </summary>
        private Vector3d ProjectedCalculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss)
        {
            return Project(Calculate(p, targets, ss), p);
        }
        /// <summary>
        /// Projects v's components to p's xy plane
        /// </summary>
        /// <param name="v">Vector3d to be projected</param>
        /// <param name="p">Plane to which vector3d is projected</param>
        /// <returns></returns>
        private Vector3d Project(Vector3d v, Plane p)
        {
            // A vector transform ignores translation, so only the projecting part of the matrix
            // acts: on a world XY plane, (1, 2, 3) becomes (1, 2, 0).
            v.Transform(Transform.PlanarProjection(p));
            return v;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<double> strengths = new List<double>();
            Plane particle = new Plane();
            List<Point3d> reactors = new List<Point3d>();
            DA.GetData(0, ref particle);
            DA.GetDataList(1, reactors);
            DA.GetDataList(2, strengths);

            // Repeats the last strength until there is one per attractor: strengths [0.8, 0.5]
            // with four attractors become [0.8, 0.5, 0.5, 0.5]. An empty strength list makes Last
            // throw whenever attractors are present.
            while (strengths.Count < reactors.Count)
            {
                strengths.Add(strengths.Last());
            }

            Vector3d result = Builder(particle, reactors, strengths);

            DA.SetData(0, result);
            DA.SetData(1, result + particle.Origin);
            // Multiplying two Vector3d values gives their dot product, so this is the result
            // projected onto the normal: result (1, 2, 3) with normal (0, 0, 1) gives (0, 0, 3).
            DA.SetData(2, result * particle.Normal * particle.Normal);
        }
    }
}
