/*
 * Scatters random points around a curve. Each point takes an arc-length position on the curve and
 * the curve frame at that position. Polar then places the point in that frame at a random radius
 * and direction. Two right-click flags stored with SetValue change the direction rule: OnFrame
 * holds the elevation at zero, and Perpendicular fixes the azimuth to the frame's ±Y direction.
 * The generator is seeded once from the canvas position. On every solve it is replaced, either
 * from the Seed input for repeatable output or from the previous generator, so unseeded output
 * changes on each recompute.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using RhinoCommon = Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Curvy_Point0Emiter : Heteroptera_Component
    {
        /// <summary>
        /// Holds the last seed used; the Seed input overwrites it whenever it has data.
        /// </summary>
        int _seed = 0;
        /// <summary>
        /// Makes the canvas-based seeding run only once, on the first solve.
        /// </summary>
        bool _first = true;
        protected override Bitmap Icon => Resources.C_emitter;

        public override System.Guid ComponentGuid => new Guid("{a7f40860-95ed-4980-b144-551209c73c6d}");

        /// <summary>
        /// Initializes a new instance of the Curvy_Point0Emiter class.
        /// </summary>
        public Curvy_Point0Emiter()
          : base("C-Emitter", "Emit a bunch of random points around the given curve")
        { }
        System.Random _rnd = new Random();
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            var l1 = Menu_AppendItem(menu, "OnFrame", Clicx, true, GetValue("onframe", false));
            l1.ToolTipText = "Generated points on the curve frames";
            var l2 = Menu_AppendItem(menu, "Perpendicular", Clicx, true, GetValue("perp", false));
            l2.ToolTipText = "Perpendicular Derive form  the curve";
        }

        /// <summary>
        /// Both menu items share this handler. ToolStripItem.ToString returns the item text, so
        /// "OnFrame" toggles that flag and any other item toggles "perp". The undo record is taken
        /// before the value changes, and the solution is expired so the new mode applies at once.
        /// </summary>
        public void Clicx(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            if (sender.ToString() == "OnFrame")
                SetValue("onframe", !GetValue("onframe", false));
            else
                SetValue("perp", !GetValue("perp", false));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve as Emitter Source", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Radius", "R", "The radius interval of scattering range", GH_ParamAccess.item, new RhinoCommon.Interval(2, 10));
            pManager.AddIntegerParameter("Number", "N", "The number of generated point for each source", GH_ParamAccess.item, 24);
            pManager.AddIntegerParameter("Seed (Optional)", "S",
                "Optional seed to generate random points. If omitted, it uses a random seed generator.", GH_ParamAccess.item);
            pManager[3].Optional = true;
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
                var x = base.Attributes.Pivot;
                // Mixes the canvas pivot with a random offset. For example, pivot (120.5, 40) and
                // offset 37 give 120500 + 40 + 37 = 120577; the int cast truncates the pivot part.
                _seed = ((int)((x.X * 1000) + x.Y)) + _rnd.Next(10000);
                _rnd = new Random(_seed);
            }

            List<RhinoCommon.Point3d> pt = new List<RhinoCommon.Point3d>();

            RhinoCommon.Curve crv = null;
            int n = 0;
            RhinoCommon.Interval r = default;

            da.GetData(0, ref crv); da.GetData(1, ref r);
            da.GetData(2, ref n);
            bool hasSeed = da.GetData(3, ref _seed);
            // A supplied seed restarts the sequence, so the same inputs give the same points.
            // Otherwise a seed is drawn from the current generator, so each solve starts a new
            // chain.
            _rnd = hasSeed ? new Random(_seed) : new Random(_rnd.Next());

            Message = (GetValue("perp", false) ? "Perp-" : "") + (GetValue("onframe", false) ? "OnFrame" : "Spatial");
            double pi = Math.PI;
            // Draws are taken in a fixed order for each point. A seed reproduces the same points
            // only while that order and both mode flags stay unchanged, since OnFrame mode skips
            // the elevation draws.
            for (int i = 0; i < n; i++)
            {
                // Sets the elevation above the frame plane. Asin of a uniform value with a random
                // sign makes its sine uniform in [-1, 1], which spreads points evenly over the
                // sphere rather than bunching them at the poles.
                double p2 = GetValue("onframe", false) ?
                    0 :
                    Math.Asin(_rnd.NextDouble()) * (_rnd.NextDouble() < .5 ? 1 : -1);

                // The radius is linear in the interval: with the default 2 to 10, a draw of 0.25
                // gives 4.
                double p3 = r.ParameterAt(_rnd.NextDouble());
                double p4 = _rnd.NextDouble();

                double paramT = 0;

                // p4 is a fraction of arc length, so positions are spread evenly along the curve
                // however its parameter is spaced. paramT receives the matching curve parameter.
                crv.NormalizedLengthParameter(p4, out paramT);

                crv.FrameAt(paramT, out var plane);

                // p1 is 0 or π with equal odds. Added to an azimuth in [0, π), it covers the full
                // circle; in Perpendicular mode it picks π/2 or 3π/2, the two directions of the
                // frame's Y axis.
                var p1 = _rnd.NextDouble() < 0.5 ? 0 : pi;

                var p1r = (GetValue("perp", false) ? pi / 2 : _rnd.NextDouble() * pi) + p1;

                pt.Add(Polar(p1r, p2, p3, plane));
            }
            da.SetDataList(0, pt);
            #endregion
        }

        /// <summary>
        /// Converts azimuth a, elevation b and radius r into plane coordinates. For example, a =
        /// π/2, b = 0, r = 5 gives about (0, 5, 0) in the plane.
        /// </summary>
        private RhinoCommon.Point3d Polar(double a, double b, double r, RhinoCommon.Plane p) => p.PointAt(Math.Cos(a) * Math.Cos(b) * r, Math.Sin(a) * Math.Cos(b) * r, Math.Sin(b) * r);
    }
}
