/*
 * Builds a cubic curve between a line's endpoints whose end tangents are bent toward a direction
 * taken from a plane: its X axis, its Y axis or its normal, or, by default, toward its origin
 * taken as a point. SolveInstance wraps the chosen index into range, shows the mode's name as the
 * component message and calls one of two OrganicDraw overloads. Each overload returns the plain
 * line when it already runs along the chosen direction, and otherwise passes control points to
 * Bezier.
 */
using System;
using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace Heteroptera.Components.Geometry.C
{
    public class Directional_Curve : Heteroptera_Component
    {
        /// <summary>
        /// Names shown for Direction values 0 to 3; an index into this array is also the mode
        /// number matched in SolveInstance.
        /// </summary>
        private static readonly string[] modes =
        {
            "Polar",
            "X-Axis",
            "Y-Axis",
            "Normal"
        };
        /// <summary>
        /// Scale applied to handle lengths in both OrganicDraw overloads.
        /// </summary>
        private static readonly double uc = 0.5;

        public Directional_Curve()
            : base("DireCurve",
                "Convert a line to a directional curve based on a plane")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Line to create a curve from", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "A plane from which the direction is obtained", GH_ParamAccess.item, Plane.WorldXY);
            int modeid = pManager.AddIntegerParameter("Direction", "D", "Choice number that selects which vector is taken from the plane", GH_ParamAccess.item, 0);
            var _mode = pManager[modeid] as Param_Integer;
            for (int i = 0; i < 4; i++) _mode.AddNamedValue(modes[i], i);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Result Curve", GH_ParamAccess.item);
        }

        /// <summary>
        /// Cubic Bezier whose inner control points are offset from each end by the given vector, so
        /// v1 and v2 set the end tangents and how strongly they pull.
        /// </summary>
        static Curve Bezier(Point3d p1, Vector3d v1, Point3d p2, Vector3d v2)
        {
            var nurbs = new BezierCurve(new[]
            {
                p1, p1 + v1, p2 + v2, p2
            });
            return nurbs.ToNurbsCurve();
        }

        public static Curve OrganicDraw(Line x, Point3d c)
        {
            var dxn = c - x.From;
            dxn.Unitize();
            // EpsilonEquals compares components within 0.05, so a line already pointing almost
            // straight at c is returned as it is.
            if (x.UnitTangent.EpsilonEquals(dxn, 0.05))
                return x.ToNurbsCurve();

            var v1 = c - x.From;
            var v2 = x.To - c;

            var d1 = v1.Length;
            var d2 = v2.Length;

            // Handle length is half the difference of the two distances: with From (0,0,0), To
            // (10,0,0) and c (0,10,0), d1 = 10 and d2 ≈ 14.14, so c1 ≈ -2.07 and both handles
            // point away from c; equal distances give zero handles and a straight cubic.
            var c1 = (d1 - d2) * uc;
            v1.Unitize();
            v2.Unitize();

            return Bezier(x.From, v1 * c1, x.To, v2 * c1);
        }
        public static Curve OrganicDraw(Line x, Vector3d v)
        {
            v.Unitize();
            if (x.UnitTangent.EpsilonEquals(v, 0.05))
                return x.ToNurbsCurve();

            // Vector times vector is the dot product, so each handle is half the line's projection
            // onto v: a line from (0,0,0) to (10,0,10) with v along Z gives v1 = (0,0,5) and
            // control points (0,0,5) and (10,0,5).
            var v1 = (x.Direction * v) * uc * v;
            var v2 = -v1;

            return Bezier(x.From, v1, x.To, v2);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var line = Line.Unset;
            var plane = Plane.Unset;
            var mode = 0;

            DA.GetData(0, ref line);
            DA.GetData(1, ref plane);
            DA.GetData(2, ref mode);

            // Wraps any integer into 0..3, negatives included: -1 becomes 3 (Normal) and 5 becomes
            // 1 (X-Axis).
            mode = (mode % 4 + 4) % 4;
            Message = modes[mode];
            DA.SetData(0, mode switch
            {
                1 => OrganicDraw(line, plane.XAxis),
                2 => OrganicDraw(line, plane.YAxis),
                3 => OrganicDraw(line, plane.Normal),
                _ => OrganicDraw(line, plane.Origin)
            });
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.g_Curcd;
        public override Guid ComponentGuid { get; } = new Guid("0f03372f-1f18-4488-b4ad-f011add62251");
    }
}
