// Stand-in for RhinoCommon's intersections that Rhino3dm lacks: a curve with a plane (found on a
// fine sampling of the curve, then refined), curves with curves and with themselves (crossings of
// fine polylines through the curves' span ends, then refined on the curves), and a brep with a
// plane (a section of a fine mesh of its faces). Rhino3dm's intersection events have no public setters; their fields are filled
// through reflection.
// The static members are extensions in the global namespace, so that they are found wherever the
// real ones would be, whatever the file imports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace Rhino.Geometry.Intersect
{
    /// <summary>The events of a curve intersection, in order along the first curve.</summary>
    public class CurveIntersections : List<IntersectionEvent>
    {
        /// <summary>A point event: where it is on curve A (point, parameter) and on B.</summary>
        internal void AddPoint(Point3d pointA, double parameterA, Point3d pointB, double parameterB)
        {
            var e = new IntersectionEvent();
            void Set(string field, object value) =>
                typeof(IntersectionEvent).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(e, value);
            Set("m_type", 1);
            Set("m_A0", pointA); Set("m_A1", pointA);
            Set("m_B0", pointB); Set("m_B1", pointB);
            Set("m_a0", parameterA); Set("m_a1", parameterA);
            Set("m_b0", parameterB); Set("m_b1", parameterB);
            Add(e);
        }
    }
}

public static class Intersections
{
    private const int Samples = 512;

    extension(Intersection)
    {
        /// <summary>Where a curve crosses or touches a plane (within the tolerance), in order along the curve.</summary>
        public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
        {
            var d = curve.Domain;
            double Dist(double t) => plane.DistanceTo(curve.PointAt(t));
            var ts = Enumerable.Range(0, Samples + 1).Select(i => d.ParameterAt((double)i / Samples)).ToArray();
            var ds = ts.Select(Dist).ToArray();
            var hits = new List<double>();
            for (var i = 0; i <= Samples; i++)
            {
                if (ds[i] == 0) hits.Add(ts[i]);
                else if (i < Samples && ds[i] * ds[i + 1] < 0)
                {
                    // A crossing: bisection between the samples on either side.
                    double a = ts[i], b = ts[i + 1], da = ds[i];
                    for (var k = 0; k < 60; k++)
                    {
                        var m = (a + b) / 2;
                        var dm = Dist(m);
                        if (dm * da > 0) { a = m; da = dm; } else b = m;
                    }
                    hits.Add((a + b) / 2);
                }
                else if (Math.Abs(ds[i]) <= tolerance && (i == 0 || Math.Abs(ds[i]) < Math.Abs(ds[i - 1]) && ds[i] * ds[i - 1] > 0)
                         && (i == Samples || Math.Abs(ds[i]) <= Math.Abs(ds[i + 1]) && ds[i] * ds[i + 1] > 0))
                    hits.Add(ts[i]); // A touch: the nearest sample where the curve comes back.
            }
            var result = new CurveIntersections();
            foreach (var t in hits.OrderBy(t => t))
            {
                var p = curve.PointAt(t);
                if (result.Count > 0 && result[result.Count - 1].PointA.DistanceTo(p) <= tolerance) continue;
                plane.ClosestParameter(p, out var s, out _);
                result.AddPoint(p, t, plane.ClosestPoint(p), s);
            }
            return result;
        }

        /// <summary>The points where two curves cross or touch within the tolerance (overlaps are not reported).</summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            var result = new CurveIntersections();
            foreach (var (s, t) in Crossings(Sample(curveA), Sample(curveB), curveA, curveB, tolerance, false))
                result.AddPoint(curveA.PointAt(s), s, curveB.PointAt(t), t);
            return result;
        }

        /// <summary>Where a curve crosses itself, away from its own neighbourhood.</summary>
        public static CurveIntersections CurveSelf(Curve curve, double tolerance)
        {
            var result = new CurveIntersections();
            var samples = Sample(curve);
            foreach (var (s, t) in Crossings(samples, samples, curve, curve, tolerance, true))
                result.AddPoint(curve.PointAt(s), s, curve.PointAt(t), t);
            return result;
        }

        /// <summary>The section of a brep by a plane: polylines through a fine mesh of its faces.</summary>
        public static bool BrepPlane(Brep brep, Plane plane, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            intersectionCurves = Intersection.MeshPlane(CurveQueries.FineMesh(brep), new[] { plane }).Select(p => (Curve)new PolylineCurve(p)).ToArray();
            intersectionPoints = new Point3d[0];
            return true;
        }
    }

    /// <summary>Parameters along a curve: even steps, and the ends of its spans (so polylines are exact).</summary>
    private static double[] Sample(Curve curve)
    {
        var d = curve.Domain;
        var ts = Enumerable.Range(0, Samples + 1).Select(i => d.ParameterAt((double)i / Samples)).ToList();
        for (var i = 0; i < curve.SpanCount; i++) { ts.Add(curve.SpanDomain(i).T0); ts.Add(curve.SpanDomain(i).T1); }
        return ts.Distinct().OrderBy(t => t).ToArray();
    }

    /// <summary>Parameter pairs where the sampled polylines come within the tolerance, refined on the curves; a self test skips neighbouring spans.</summary>
    private static List<(double, double)> Crossings(double[] sa, double[] sb, Curve a, Curve b, double tolerance, bool self)
    {
        var pa = sa.Select(t => a.PointAt(t)).ToArray();
        var pb = sb.Select(t => b.PointAt(t)).ToArray();
        var hits = new List<(double, double)>();
        for (var i = 0; i < pa.Length - 1; i++)
        {
            var boxA = new BoundingBox(new[] { pa[i], pa[i + 1] });
            boxA.Inflate(tolerance);
            for (var j = self ? i + 2 : 0; j < pb.Length - 1; j++)
            {
                if (!Overlap(boxA, new BoundingBox(new[] { pb[j], pb[j + 1] }))) continue;
                if (!Rhino.Geometry.Intersect.Intersection.LineLine(new Line(pa[i], pa[i + 1]), new Line(pb[j], pb[j + 1]), out var u, out var v, 0, true)) continue;
                double s = sa[i] + (sa[i + 1] - sa[i]) * u, t = sb[j] + (sb[j + 1] - sb[j]) * v;
                Refine(a, b, ref s, ref t, Math.Max(sa[i + 1] - sa[i], sb[j + 1] - sb[j]));
                if (a.PointAt(s).DistanceTo(b.PointAt(t)) > tolerance) continue;
                if (self && a.PointAt(s).DistanceTo(a.PointAt(t)) <= tolerance && Math.Abs(s - t) < 2 * (sa[i + 1] - sa[i])) continue;
                if (hits.Any(h => a.PointAt(h.Item1).DistanceTo(a.PointAt(s)) <= tolerance)) continue;
                hits.Add((s, t));
            }
        }
        return hits.OrderBy(h => h.Item1).ToList();
    }

    private static bool Overlap(BoundingBox x, BoundingBox y) =>
        x.Min.X <= y.Max.X && y.Min.X <= x.Max.X && x.Min.Y <= y.Max.Y && y.Min.Y <= x.Max.Y && x.Min.Z <= y.Max.Z && y.Min.Z <= x.Max.Z;

    /// <summary>Moves s and t, in turn, to where the two curve points are closest, within a shrinking window.</summary>
    private static void Refine(Curve a, Curve b, ref double s, ref double t, double window)
    {
        for (var k = 0; k < 40 && window > 1e-15; k++, window /= 2)
        {
            s = Nearest(a, s, window, b.PointAt(t));
            t = Nearest(b, t, window, a.PointAt(s));
        }
    }

    private static double Nearest(Curve c, double t, double window, Point3d target)
    {
        var d = c.Domain;
        double lo = Math.Max(d.Min, t - window), hi = Math.Min(d.Max, t + window);
        var g = (Math.Sqrt(5) - 1) / 2;
        for (var k = 0; k < 40; k++)
        {
            double x = hi - g * (hi - lo), y = lo + g * (hi - lo);
            if (c.PointAt(x).DistanceToSquared(target) < c.PointAt(y).DistanceToSquared(target)) hi = y; else lo = x;
        }
        var m = (lo + hi) / 2;
        return c.PointAt(m).DistanceToSquared(target) < c.PointAt(t).DistanceToSquared(target) ? m : t;
    }
}
