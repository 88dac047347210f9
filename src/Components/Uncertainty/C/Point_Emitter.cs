/*
 * Scatters random points around a source plane at radii drawn from an interval; the Tendency input
 * reshapes how radii spread between the interval's ends. Each point gets a uniform azimuth, an
 * elevation (zero in Planar mode, toggled from the context menu) and a radius. Pointer maps these
 * spherical values into plane coordinates. The generator is seeded once from the canvas position,
 * then renewed on each solve from the Seed input or from the previous generator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using RhinoCommon = Rhino.Geometry;

using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Point_Emitter : Heteroptera_Component
    {
        /// <summary>
        /// A full turn, 2π, used for the azimuth and, divided by 4, for the tendency rotation.
        /// </summary>
        private const double Circangle = Math.PI * 2;
        int _seed = 0;
        bool _first = true;
        System.Random _rnd = new Random();

        public Point_Emitter()
          : base("Emitter", "Emit a bunch of points from each source point (You can also use F5 key or " +
                "Grasshopper Timer to refresh the component)\nRight-click to choose [Planar] mode to generate " +
                "points constrained to the given plane")
        { }

        /// <summary>
        /// Each read draws a new value, so every Rand in an expression is a separate draw, taken
        /// left to right. With a seed, changing that order changes the points.
        /// </summary>
        private double Rand => _rnd.NextDouble();

        protected override Bitmap Icon => Resources.c_Point_Emmiter;

        public override System.Guid ComponentGuid => new Guid("{3eb90341-5bbe-455b-b67d-2ae61893d64c}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            var l1 = Menu_AppendItem(menu, "Planar", Lingoba, true, GetValue("isflat", false));
            l1.ToolTipText = "Generate items on Phi Plane";
        }

        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("isflat", !GetValue("isflat", false));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Emitter", "E", "Emitter Source", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddIntervalParameter("Radius", "R", "The radius interval of scattering range", GH_ParamAccess.item, new RhinoCommon.Interval(2, 10));
            pManager.AddIntegerParameter("Number", "N", "The number of generated points per each source", GH_ParamAccess.item, 24);
            pManager.AddNumberParameter("Tendency", "T", "Tendency to source", GH_ParamAccess.item, 0.25);
            pManager.AddIntegerParameter("Seed (Optional)", "S",
                "Optional seed for generating random points. If omitted, a random seed generator is used", GH_ParamAccess.item);
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Generated points", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            #region Emitter

            if (_first)
            {
                _first = false;
                PointF x = base.Attributes.Pivot;
                // Uses the same pivot-plus-offset mix as the other emitters; it runs only once
                // because _first is cleared just before.
                _seed = ((int)((x.X * 1000) + x.Y)) + _rnd.Next(10000);
                _rnd = new Random(_seed);
            }

            RhinoCommon.Plane plane = default;
            int n = 0;
            RhinoCommon.Interval r = default;
            double tend = 0;
            da.GetData(0, ref plane); da.GetData(1, ref r);
            da.GetData(2, ref n); da.GetData(3, ref tend);
            bool hasSeed = da.GetData(4, ref _seed);
            _rnd = hasSeed ? new Random(_seed) : new Random(_rnd.Next());

            Message = GetValue("isflat", false) ? "Planar" : "Three-Dimensional";

            bool flat = GetValue("isflat", false);
            var pointsss = new List<Point3d>();

            // At exactly 0.5, the rotated tangent below points straight at (1, 1, 0), so no arc
            // can pass through both points. This branch skips the shaping and draws radius
            // parameters uniformly.
            if (tend == 0.5)
            {
                for (int i = 0; i < n; i++)
                {
                    pointsss.Add(Pointer
                        (Rand * Circangle, flat ? 0 : Math.Asin(Rand) * (Rand < 0.5 ? 1 : -1),
                        r.ParameterAt(Rand), plane));
                }
            }
            else
            {
                // The start tangent is the X axis turned by tend × π/2. Tend 0 keeps the X axis
                // and gives an arc centred at (0, 1) with radius 1; tend 1 gives the Y axis and
                // centre (1, 0); tend 0.5 gives 45°, which the branch above handles.
                Vector3d x = Vector3d.XAxis;
                x.Rotate(tend * Circangle / 4, Vector3d.ZAxis);
                Arc l = new Arc(Point3d.Origin, x, new Point3d(1, 1, 0));
                // Only the arc's centre and radius are kept, as a 2D circle that Tol intersects
                // with vertical lines.
                Circle2 c = new Circle2(new Node2(l.Center.X, l.Center.Y), l.Radius);

                for (int i = 0; i < n; i++)
                {
                    Point3d p = Pointer
                       (Rand * Circangle, flat ? 0 : Math.Asin(Rand) * (Rand < 0.5 ? 1 : -1),
                       r.ParameterAt(Tol(c, Rand, tend < 0.5)), plane);

                    pointsss.Add(p);
                }
            }

            da.SetDataList(0, pointsss);
            #endregion
        }

        /// <summary>
        /// Builds the vertical line at x = rr and intersects it with the circle. Returns x1 when sw
        /// is true, else y1; the caller uses the result directly as an interval parameter.
        /// </summary>
        private static double Tol(Circle2 cc, double rr, bool sw)
        {
            Line2 l = new Line2(rr, 0, rr, 1);
            double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            cc.Intersect(l, ref x1, ref y1, ref x2, ref y2);
            return sw ? x1 : y1;
        }

        /// <summary>
        /// Converts to plane coordinates, where a is the azimuth in the plane, b the elevation out
        /// of it and r the distance from the plane origin.
        /// </summary>
        private static Point3d Pointer(double a, double b, double r, RhinoCommon.Plane p) => p.PointAt(Math.Cos(a) * Math.Cos(b) * r, Math.Sin(a) * Math.Cos(b) * r, Math.Sin(b) * r);
    }
}
