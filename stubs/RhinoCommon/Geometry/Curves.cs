// Stand-in for RhinoCommon's curve and plane members that Rhino3dm lacks: frames, segments,
// polylines by angle and length, planar differences (through Clipper2) and least-squares plane
// fitting.
// The members are extensions in the global namespace, so that they are found wherever the real
// ones would be, whatever the file imports.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Rhino.Geometry;

public static class CurveShapes
{
    extension(Curve curve)
    {
        /// <summary>The plane at t whose normal is the tangent there.</summary>
        public bool PerpendicularFrameAt(double t, out Plane plane)
        {
            plane = new Plane(curve.PointAt(t), curve.TangentAt(t));
            return plane.IsValid;
        }

        /// <summary>
        /// A polyline through curve points: spans are halved while their ends turn by more than
        /// maxAngleRadians or they are longer than maxEdgeLength (where these are set), then points
        /// nearer than minEdgeLength to the last one kept are dropped.
        /// </summary>
        public PolylineCurve ToPolyline(int mainSegmentCount, int subSegmentCount, double maxAngleRadians, double maxChordLengthRatio,
            double maxAspectRatio, double tolerance, double minEdgeLength, double maxEdgeLength, bool keepStartPoint)
        {
            var d = curve.Domain;
            var n = Math.Max(mainSegmentCount, 8);
            var ts = new List<double> { d.T0 };
            for (var i = 0; i < n; i++) Refine(d.ParameterAt((double)i / n), d.ParameterAt((i + 1.0) / n), 12);
            var points = new List<Point3d> { curve.PointAt(d.T0) };
            foreach (var t in ts.Skip(1))
            {
                var p = curve.PointAt(t);
                if (p.DistanceTo(points[points.Count - 1]) >= minEdgeLength || t == d.T1) points.Add(p);
            }
            return new PolylineCurve(points);

            void Refine(double a, double b, int depth)
            {
                var turns = maxAngleRadians > 0 && Vector3d.VectorAngle(curve.TangentAt(a), curve.TangentAt(b)) > maxAngleRadians;
                var tooLong = maxEdgeLength > 0 && curve.PointAt(a).DistanceTo(curve.PointAt(b)) > maxEdgeLength;
                if (depth > 0 && (turns || tooLong))
                {
                    Refine(a, (a + b) / 2, depth - 1);
                    Refine((a + b) / 2, b, depth - 1);
                }
                else ts.Add(b);
            }
        }

        /// <summary>The pieces of a polycurve or polyline (a line each), or else a copy of the curve.</summary>
        public Curve[] DuplicateSegments()
        {
            if (curve is PolyCurve pc) return pc.Explode();
            if (curve.TryGetPolyline(out Polyline pl) && pl.Count > 2) return pl.GetSegments().Select(l => (Curve)new LineCurve(l)).ToArray();
            return new[] { curve.DuplicateCurve() };
        }

        /// <summary>The closed curve's area less the other's, as polylines (planar curves in a plane of constant Z).</summary>
        public static Curve[] CreateBooleanDifference(Curve curveA, Curve curveB, double tolerance)
        {
            var z = curveA.PointAtStart.Z;
            var result = Clipper.Difference(new PathsD { Planar.Path(curveA, tolerance) }, new PathsD { Planar.Path(curveB, tolerance) }, FillRule.NonZero);
            return result.Select(path => (Curve)Planar.Curve(path, z)).ToArray();
        }
    }

    extension(Plane)
    {
        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane) =>
            Plane.FitPlaneToPoints(points, out plane, out _);

        /// <summary>The least-squares plane: through the centroid, normal to the direction of least spread.</summary>
        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane, out double maximumDeviation)
        {
            var p = points.ToList();
            plane = Plane.Unset;
            maximumDeviation = 0;
            if (p.Count < 3) return PlaneFitResult.Failure;
            var c = new Point3d(p.Average(q => q.X), p.Average(q => q.Y), p.Average(q => q.Z));
            var m = new double[3, 3];
            foreach (var q in p)
            {
                var v = new[] { q.X - c.X, q.Y - c.Y, q.Z - c.Z };
                for (var i = 0; i < 3; i++) for (var j = 0; j < 3; j++) m[i, j] += v[i] * v[j];
            }
            var (values, vectors) = Jacobi(m);
            var order = Enumerable.Range(0, 3).OrderBy(i => values[i]).ToArray();
            Vector3d Axis(int k) => new Vector3d(vectors[0, k], vectors[1, k], vectors[2, k]);
            plane = new Plane(c, Axis(order[2]), Axis(order[1]));
            var fit = plane;
            maximumDeviation = p.Max(q => Math.Abs(fit.DistanceTo(q)));
            return values[order[0]] <= values[order[1]] * 1e-12 && values[order[1]] <= values[order[2]] * 1e-12
                ? PlaneFitResult.Inconclusive : PlaneFitResult.Success;
        }
    }

    /// <summary>Eigenvalues and eigenvectors (columns) of a symmetric 3x3 matrix.</summary>
    private static (double[], double[,]) Jacobi(double[,] a)
    {
        var v = new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
        for (var sweep = 0; sweep < 50; sweep++)
        for (var p = 0; p < 2; p++)
        for (var q = p + 1; q < 3; q++)
        {
            if (Math.Abs(a[p, q]) < 1e-15) continue;
            var theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
            var t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
            double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
            for (var k = 0; k < 3; k++)
            {
                double akp = a[k, p], akq = a[k, q];
                a[k, p] = c * akp - s * akq; a[k, q] = s * akp + c * akq;
            }
            for (var k = 0; k < 3; k++)
            {
                double apk = a[p, k], aqk = a[q, k];
                a[p, k] = c * apk - s * aqk; a[q, k] = s * apk + c * aqk;
            }
            for (var k = 0; k < 3; k++)
            {
                double vkp = v[k, p], vkq = v[k, q];
                v[k, p] = c * vkp - s * vkq; v[k, q] = s * vkp + c * vkq;
            }
        }
        return (new[] { a[0, 0], a[1, 1], a[2, 2] }, v);
    }
}

/// <summary>Planar curves as Clipper2 paths (in XY) and back.</summary>
internal static class Planar
{
    internal static PathD Path(Curve curve, double tolerance)
    {
        if (curve.TryGetPolyline(out Polyline pl)) return new PathD(pl.Select(p => new PointD(p.X, p.Y)));
        var d = curve.Domain;
        const int n = 256;
        return new PathD(Enumerable.Range(0, n).Select(i => curve.PointAt(d.ParameterAt((double)i / n))).Select(p => new PointD(p.X, p.Y)));
    }

    internal static PolylineCurve Curve(PathD path, double z)
    {
        var points = path.Select(p => new Point3d(p.x, p.y, z)).ToList();
        points.Add(points[0]);
        return new PolylineCurve(points);
    }
}
