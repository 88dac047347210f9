/*
 * Moves a base plane by a force summed from attractor points that push its origin away, with four
 * ways to shape that force chosen from the context menu and stored as an integer setting.
 * BeforeSolveInstance turns the stored mode into two delegates: Builder computes the force vector
 * and GetPlane builds the output plane. SolveInstance pads the strengths, calls Builder and passes
 * its result to GetPlane. Only mode 0 reorients the plane; the other modes keep its axes and only
 * move it.
 */
using Grasshopper.Kernel;
using System;
using System.Windows.Forms;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using Heteroptera.Kernel.UI;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.OBSOLETES
{
    /// <summary>
    /// Generates a 3D Attraction Vector in function of given points
    /// </summary>
    public class Geometry_Bulger_OBSOLETE_AS_WELL : Heteroptera_Component
    {
        /// <summary>
        /// Force calculation for the current mode, assigned in BeforeSolveInstance.
        /// </summary>
        private Func<Plane, IEnumerable<Point3d>, IEnumerable<double>, Vector3d> Builder;
        private Func<Plane, Vector3d, Plane> GetPlane;
        private int mode;

        public Geometry_Bulger_OBSOLETE_AS_WELL()
          : base("Bulger", "Bulge set of points by some Bulger points\n"+"Transforming Vectors are generated in 3 dimensional space by default.\nRight-click to choose \"Planar\" mode to generate them in xy plane.")
        {
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Heteroptera.Properties.Resources.c_Jellum; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("6dc6ff58-535f-4e3a-9bfa-32cce8860e17"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base", "P", "Base Plane or Particle to create tensor from", GH_ParamAccess.item);
            pManager.AddPointParameter("Attractors", "A", "Bulging attractor points used as 'Daemon'", GH_ParamAccess.list);
            pManager.AddNumberParameter("Strength", "S", "The effect strength", GH_ParamAccess.list, new[] { 0.8 });
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PlaneParam("Result Plane", "P", "Result Plane");
            pManager.Register_VectorParam("Vector", "V", "Tensor that can be used as transforming vector");
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            // This local hides the field and only drives the check marks.
            int mode = GetValue(Properties.Resources.ProjectionCase, 0);
            Menu_AppendItem(menu, "3D Bulge", Lingoba, true, mode == 0).ToolTipText = "The 3Dforces would be applied on the input plane";
            Menu_AppendItem(menu, "Flat Bulge", Lingoba, true, mode == 1).ToolTipText = "The forces would be projected on the input plane";
            Menu_AppendItem(menu, "Normal Bulge", Lingoba, true, mode == 2).ToolTipText = "The forces would be applied on the input plane's normal vector";
            Menu_AppendItem(menu, "Product Bulge", Lingoba, true, mode == 3).ToolTipText = "The forces would be projected on the input plane's normal vector";
            Menu_AppendSeparator(menu);
        }

        private void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("FlatBulge");

            // A ToolStripItem's ToString returns its text, so the first character maps the clicked
            // item to a mode: "3D Bulge" gives 0, "Flat" 1, "Normal" 2 and "Product" 3. A
            // character not in "3FNP" gives -1.
            SetValue(Properties.Resources.ProjectionCase, "3FNP".IndexOf(sender.ToString()[0]));
            ExpireSolution(true);
        }

        protected override void BeforeSolveInstance()
        {
            mode = GetValue(Properties.Resources.ProjectionCase, 0);
            switch (mode)
            {
                case 1:
                    Message = "Planar";
                    Builder = ProjectedCalculate;
                    break;
                case 0:
                    Message = "Spacial";
                    Builder = Calculate;
                    break;
                case 2:
                    Message = "Normal";
                    Builder = AlignedCalculate;
                    break;
                // Catches mode 3 and any other stored value, including -1.
                default:
                    Message = "Product";
                    Builder = productCalculate;
                    break;
            }
            // Spatial mode turns the plane about its origin so its normal points along the force,
            // then moves it by the force. The other modes keep the axes and only shift the origin.
            GetPlane = mode == 0 ?
                           (Func<Plane, Vector3d, Plane>)((p, v) =>
                           {
                               p.Transform(Transform.Rotation(p.Normal, v, p.Origin));
                               p.Origin += v;
                               return p;
                           }) :
                           ((p, v) =>
                           {
                               return new Plane(p.Origin + v, p.XAxis, p.YAxis);
                           });
        }

        private Vector3d Calculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss)
        {
            return targets.Zip(ss, (t, s) =>
            {
                // This vector runs from the attractor to the origin, so each term pushes the plane
                // away. Dividing by squared length over strength leaves a magnitude of strength
                // over distance: 2 units away with s = 0.8 gives 2 / (4 / 0.8) = 0.4. A strength
                // of 0 makes the divisor infinite and the term zero.
                Vector3d v = p.Origin - t;
                v /= v.SquareLength / s;
                return v;
            }).Aggregate((a, b) => a + b);
        }

        private Vector3d ProjectedCalculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss)
        {
            return Project(Calculate(p, targets, ss),p);
        }

        private Vector3d AlignedCalculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss)
        {
            // Keeps only the force's length and lays it along the plane normal, so the force's
            // direction is lost and the result always points to the positive normal side.
            var v = Calculate(p, targets, ss).Length;
            return v * p.Normal;
        }

        private Vector3d productCalculate(Plane p, IEnumerable<Point3d> targets, IEnumerable<double> ss)
        {
            // Keeps the signed component along the normal, the dot product times the normal: force
            // (0.3, 0, -0.4) on a world XY plane gives (0, 0, -0.4) here but (0, 0, 0.5) in Normal
            // mode.
            var v = Calculate(p, targets, ss);
            return v * p.Normal * p.Normal;
        }

        private Vector3d Project(Vector3d v, Plane p)
        {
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

            // Padding with the last strength keeps Zip in Calculate from dropping attractors that
            // have no strength of their own.
            while (strengths.Count < reactors.Count)
            {
                strengths.Add(strengths.Last());
            }

            Vector3d result = Builder(particle, reactors, strengths);

            // The plane is output first and the force vector second.
            DA.SetData(0, GetPlane(particle, result));
            DA.SetData(1, result);
        }
    }
}
