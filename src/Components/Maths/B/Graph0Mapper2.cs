/*
 * Maps a list of numbers through a user-drawn curve, read as a graph y = f(x) inside a rectangle.
 * SolveInstance normalises each number within the input domain and finds the curve's height at the
 * matching x by cutting the curve with a vertical plane. It then scales that height into the
 * output domain. Each solve also stores the rectangle, one vertical guide line per number and a
 * normalised polyline of the curve; BeforeSolveInstance clears these, so they hold only the
 * current solution's iterations. Viewport drawing uses the rectangle and lines, while
 * HetraMapAttributes draws Curvestack on the canvas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using Grasshopper.Kernel.Undo;
using Rhino.Geometry.Intersect;

namespace Heteroptera.Components.Maths.B
{
    public class Graph0Mapper2 : Heteroptera_Component
    {
        /// <summary>
        /// Holds one vertical guide line per mapped number, running from the curve point down to
        /// the rectangle's lower edge; used for preview and the clipping box.
        /// </summary>
        private readonly List<Line> _baba = new();
        private readonly List<Rectangle3d> _frames = new();
        private GH_UndoRecord _rec = new();
        /// <summary>
        /// Holds one polyline per solve, normalised to 0..1 on both axes, which HetraMapAttributes
        /// reads to draw its canvas chart.
        /// </summary>
        public List<List<Point2d>> Curvestack = new();


        public Graph0Mapper2() : base("Mapper+",
            "External Graph mapper\nRight-click to choose [AutoDomain] mode to define the output domain based on the input interval; otherwise it is set to 0-1 in \"Normalized\" mode.")
        {
        }

        protected override Bitmap Icon => Properties.Resources.c_Prograph_mapper;

        public override Guid ComponentGuid => new Guid("{310f9597-267e-4471-a7d7-048725557528}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "AutoDomain", normalize_check, true, GetValue("bobo", false))
                .ToolTipText =
                "When AutoDomain is selected, the input and output intervals are determined by the domain of the input number list; otherwise, they are set to 0-1";
        }

        /// <summary>
        /// Records an undo event before flipping "bobo", so the toggle can be undone, then
        /// recomputes.
        /// </summary>
        public void normalize_check(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("bobo", !GetValue("bobo", false));
            ExpireSolution(true);
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "External curve as a graph", GH_ParamAccess.item);
            pManager.AddRectangleParameter("Boundary", "R",
                "Optional rectangle boundary. If omitted, the curve bounds are used", GH_ParamAccess.item);
            pManager.AddNumberParameter("Numbers", "x", "List of input numbers", GH_ParamAccess.list,
                new[] { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9 });
            pManager.AddIntervalParameter("Input", "In ",
                "Optional input domain.\nIf omitted, it defaults to 0-1 in \"Normalize\" mode, or to the input list interval in \"AutoDomain\" mode",
                GH_ParamAccess.item);
            pManager.AddIntervalParameter("Output", " Out",
                "Optional output domain.\nIf omitted, it defaults to 0-1 in \"Normalize\" mode, or to the input list interval in \"AutoDomain\" mode",
                GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Number", "N", "Output Numbers", GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance()
        {
            Curvestack.Clear();
            _baba.Clear();
            _frames.Clear();
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var curvg = new GH_Curve();
            var curvei = new Rectangle3d();
            var n = new List<double>();
            var nd = new Interval();
            var ssd = new Interval();
            // Acquire data
            da.GetData(0, ref curvg);
            var curv = curvg.Value;
            // With no rectangle given, one is built from the curve's bounding box. The plane sits
            // at the box's minimum corner, and the opposite corner takes the maximum X and Y with
            // the minimum Z, so the rectangle lies flat under the curve.
            if (!da.GetData(1, ref curvei))
            {
                var bbox = curvg.Value.GetBoundingBox(true);
                var plane = Plane.WorldXY;
                plane.Translate(new Vector3d(bbox.Corner(true, true, true)));
                curvei = new Rectangle3d(
                    plane,
                    bbox.Corner(true, true, true),
                    bbox.Corner(false, false, true));
            }

            _frames.Add(curvei);
            da.GetDataList(2, n);
            // Min and Max need a non-empty list. In AutoDomain, numbers 2, 5 and 10 give 2..10;
            // otherwise the range is replaced by 0..1.
            var ninterval = new Interval(n.Min(), n.Max());
            if (!GetValue("bobo", false)) ninterval = new Interval(0, 1);

            if (!da.GetData(3, ref nd)) nd = ninterval;
            if (!da.GetData(4, ref ssd)) ssd = ninterval;

            // A singleton domain has zero length, so normalising against it would divide by zero;
            // it falls back to the default range instead.
            if (nd.IsSingleton) nd = ninterval;
            if (ssd.IsSingleton) ssd = ninterval;

            // The rectangle's world X and Y ranges come from its plane origin plus its X and Y
            // intervals, treating the plane axes as world X and Y.
            var le = curvei.Plane.Origin;
            var le0 = le.X + curvei.X.T0;
            var le1 = curvei.X.Length + le0;
            var le2 = le.Y + curvei.Y.T0;
            var le3 = curvei.Y.Length + le2;
            var re = new Interval(le0, le1);
            var re2 = new Interval(le2, le3);
            var mapList = new List<double>();
            var _linef = new List<Line>();


            Message = GetValue("bobo", false) ? "Autofit" : "Normalize";
            Curvestack.Add(Topoly(curv, re, re2));

            // Example in Normalize mode with the rectangle spanning X 0..10 and Y 0..5: x = 0.25
            // gives ssd2 = 0.25, so the cutting plane sits at world X 2.5. A curve height of 4
            // there gives x2 = 0.8, and the output is 0.8 on a 0..1 output domain or 16 on 0..20.
            foreach (var x in n)
            {
                var ssd2 = nd.NormalizedParameterAt(x);
                var x2 = Secter(curv, ssd2, re, re2);
                var point3d = new Point3d(re.ParameterAt(ssd2), re2.ParameterAt(x2), 0);
                mapList.Add(ssd.ParameterAt(x2));
                // The guide line drops from the curve point straight down to the rectangle's
                // bottom edge at le2.
                _linef.Add(new Line(point3d, new Point3d(point3d.X, le2, 0)));
            }

            da.SetDataList(0, mapList);
            _baba.AddRange(_linef);
        }

        /// <summary>
        /// Builds the canvas preview of a curve as points normalised to the rectangle. The curve
        /// becomes a polyline with a 0.2-radian angle limit and a minimum edge length of one
        /// fiftieth of the x range. Vertices outside the x range are dropped, and their Y values
        /// are clamped into the y range before normalising. End points are then added at both
        /// x-range ends, and the result is sorted by X so it draws left to right.
        /// </summary>
        public List<Point2d> Topoly(Curve cw, Interval xd, Interval yd)
        {
            var plyList = new List<Point2d>();

            var length = xd.Length / 50;
            cw.ToPolyline(0, 0, 0.2, 0, 0, 0, length, 0, true).TryGetPolyline(out var poly);
            plyList.AddRange(from i in poly
                where xd.IncludesParameter(i.X)
                select new Point2d(xd.NormalizedParameterAt(i.X), yd.NormalizedParameterAt(Limit(i.Y, yd))));


            var boundingplane = Plane.WorldYZ;
            var flag = false;
            foreach (var x in new[] { xd.T0, xd.T1 })
            {
                boundingplane.OriginX = x;
                // The tolerance is one hundredth of the minimum edge length, so intersection
                // accuracy scales with the rectangle's width.
                var curveIntersections = Intersection.CurvePlane(cw, boundingplane, length / 100);
                if (curveIntersections != null && curveIntersections.Count > 0)
                {
                    var pointee = curveIntersections[0].PointA;
                    plyList.Add(new Point2d(xd.NormalizedParameterAt(pointee.X),
                        yd.NormalizedParameterAt(Limit(pointee.Y, yd))));
                }
                else
                {
                    // With no intersection at a side, the left end takes poly.Min().Y and the
                    // right end poly.Max().Y. flag turns true after the first pass, so the second
                    // pass picks Max.
                    plyList.Add(new Point2d(xd.NormalizedParameterAt(x),
                        flag ? poly.Max().Y : poly.Min().Y));
                }

                flag = true;
            }

            return plyList.OrderBy(i => i.X).ToList();
        }

        /// <summary>
        /// Clamps a into d, assuming d.T0 &lt;= d.T1.
        /// </summary>
        private double Limit(double a, Interval d)
        {
            if (a > d.T1)
                a = d.T1;
            else if (a < d.T0)
                a = d.T0;
            return a;
        }

        /// <summary>
        /// Returns the curve's height, normalised to yd and clamped to 0..1, at the normalised
        /// position x across xd. Only the first intersection is used when the plane crosses the
        /// curve more than once. If the intersection yields nothing, indexing throws and the catch
        /// returns x itself, so that number passes through unchanged before clamping.
        /// </summary>
        public double Secter(Curve cw, double x, Interval xd, Interval yd)
        {
            var boundingplane = Plane.WorldYZ;
            var param = xd.ParameterAt(x);
            boundingplane.OriginX = param;
            double y;
            try
            {
                var curveIntersections = Intersection.CurvePlane(cw, boundingplane, 0.01);
                y = yd.NormalizedParameterAt(curveIntersections[0].PointA.Y);
            }
            catch
            {
                y = x;
            }

            if (y < 0)
                y = 0;
            else if (y > 1)
                y = 1;

            return y;
        }

        public override BoundingBox ClippingBox
        {
            get
            {
                // Returns an empty box when no solution data is stored; otherwise the box encloses
                // every rectangle corner and both ends of every guide line.
                if (!_frames.Any() && !_baba.Any()) return BoundingBox.Empty;
                return new BoundingBox(_frames.SelectMany(frame =>
                {
                    return frame.ToPolyline();
                }).Concat(_baba.SelectMany(line => new[] { line.From, line.To })));
            }
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Locked) return;
            {
                foreach (var frame in _frames)
                {
                    args.Display.DrawPolygon(frame.ToPolyline().Skip(0), Color.Brown, false);
                }

                // Guide lines are drawn only when there are between 1 and 99 of them.
                if (_baba.Count > 0 && _baba.Count < 100) args.Display.DrawLines(_baba, Color.Wheat);
            }
        }

        public override void CreateAttributes()
        {
            m_attributes = new HetraMapAttributes(this);
        }
    }
}
