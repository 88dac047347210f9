// Stand-in for RhinoCommon's surface construction that Rhino3dm lacks: surfaces from control-point
// grids and corners, a cone from a curve to a point, and a plain one-rail sweep that places the
// section on frames along the rail.
// The static members are extensions in the global namespace, so that they are found wherever the
// real ones would be, whatever the file imports.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

public static class SurfaceBuilding
{
    extension(NurbsSurface)
    {
        /// <summary>A surface on a grid of control points given u-major (point u*vCount + v); degrees are capped by the counts.</summary>
        public static NurbsSurface CreateFromPoints(IEnumerable<Point3d> points, int uCount, int vCount, int uDegree, int vDegree)
        {
            var p = points.ToList();
            if (uCount < 2 || vCount < 2 || p.Count < uCount * vCount) return null;
            return Grid(uCount, vCount, Math.Min(uDegree, uCount - 1), Math.Min(vDegree, vCount - 1), (u, v) => new ControlPoint(p[u * vCount + v]), false);
        }

        /// <summary>The bilinear surface on four corners, in order around.</summary>
        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4)
        {
            var c = new[,] { { corner1, corner4 }, { corner2, corner3 } };
            return Grid(2, 2, 1, 1, (u, v) => new ControlPoint(c[u, v]), false);
        }
    }

    extension(Surface)
    {
        /// <summary>The ruled surface from a curve to a point.</summary>
        public static Surface CreateExtrusionToPoint(Curve profile, Point3d apexPoint)
        {
            var c = profile.ToNurbsCurve();
            var s = Grid(c.Points.Count, 2, c.Degree, 1, (u, v) => new ControlPoint(v == 0 ? c.Points[u].Location : apexPoint, c.Points[u].Weight), c.IsRational);
            for (var i = 0; i < c.Knots.Count; i++) s.KnotsU[i] = c.Knots[i];
            return s;
        }
    }

    /// <summary>A surface on a u by v grid of control points, with clamped uniform knots.</summary>
    internal static NurbsSurface Grid(int uCount, int vCount, int uDegree, int vDegree, Func<int, int, ControlPoint> point, bool rational)
    {
        var s = NurbsSurface.Create(3, rational, uDegree + 1, vDegree + 1, uCount, vCount);
        s.KnotsU.CreateUniformKnots(1);
        s.KnotsV.CreateUniformKnots(1);
        for (var u = 0; u < uCount; u++)
        for (var v = 0; v < vCount; v++)
            s.Points.SetControlPoint(u, v, point(u, v));
        return s;
    }
}

namespace Rhino.Geometry
{
    /// <summary>
    /// A plain one-rail sweep: the section is moved from the rail's start frame to frames at even
    /// steps along the rail, and the surface runs through the moved sections. Frames turn as little
    /// as they can along the rail, or keep world Z up (roadlike).
    /// </summary>
    public class SweepOneRail
    {
        private bool _roadlike;

        public double AngleToleranceRadians { get; set; }
        public bool ClosedSweep { get; set; }
        public int MiterType { get; set; }
        public double SweepTolerance { get; set; }

        public void SetToRoadlikeTop() => _roadlike = true;

        public Brep[] PerformSweep(Curve rail, Curve crossSection)
        {
            const int steps = 64;
            var d = rail.Domain;
            var frames = new List<Plane>();
            for (var i = 0; i <= steps; i++)
            {
                var t = d.ParameterAt((double)i / steps);
                Point3d p = rail.PointAt(t);
                var tangent = rail.TangentAt(t);
                if (_roadlike || i == 0)
                {
                    var x = Vector3d.CrossProduct(tangent, Vector3d.ZAxis);
                    if (x.IsTiny()) x = Vector3d.CrossProduct(tangent, Vector3d.XAxis);
                    frames.Add(new Plane(p, x, Vector3d.CrossProduct(x, tangent)));
                    continue;
                }
                // The frame before, turned the way the tangent turned.
                var last = frames[i - 1];
                var turn = Transform.Rotation(rail.TangentAt(d.ParameterAt((i - 1.0) / steps)), tangent, Point3d.Origin);
                Vector3d fx = last.XAxis, fy = last.YAxis;
                fx.Transform(turn);
                fy.Transform(turn);
                frames.Add(new Plane(p, fx, fy));
            }
            var section = crossSection.ToNurbsCurve();
            var rows = frames.Select(f =>
            {
                var moved = (NurbsCurve)section.Duplicate();
                moved.Transform(Transform.PlaneToPlane(frames[0], f));
                return moved;
            }).ToList();
            var surface = SurfaceBuilding.Grid(section.Points.Count, rows.Count, section.Degree, 1, (u, v) => rows[v].Points[u], section.IsRational);
            for (var i = 0; i < section.Knots.Count; i++) surface.KnotsU[i] = section.Knots[i];
            var brep = Brep.CreateFromSurface(surface);
            return brep == null ? new Brep[0] : new[] { brep };
        }
    }
}
