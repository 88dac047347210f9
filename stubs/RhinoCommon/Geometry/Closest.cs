// Stand-in for RhinoCommon's curve, surface, brep and mesh queries that Rhino3dm lacks: closest
// points and length parameters, computed by sampling then refining.
// The members are extensions in the global namespace, so that they are found wherever the real
// instance members would be, whatever the file imports.
using System;
using Rhino.Geometry;

public static class CurveQueries
{
    private const int Samples = 256;

    extension(Curve curve)
    {
        /// <summary>The parameter of the curve point nearest to a test point.</summary>
        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            var d = curve.Domain;
            t = d.T0;
            var best = double.MaxValue;
            for (var i = 0; i <= Samples; i++)
            {
                var s = d.ParameterAt((double)i / Samples);
                var dist = curve.PointAt(s).DistanceToSquared(testPoint);
                if (dist < best) { best = dist; t = s; }
            }
            // Golden-section search within one sample step on either side.
            var step = d.Length / Samples;
            double a = Math.Max(d.Min, t - step), b = Math.Min(d.Max, t + step);
            var g = (Math.Sqrt(5) - 1) / 2;
            for (var k = 0; k < 60; k++)
            {
                double c = b - g * (b - a), e = a + g * (b - a);
                if (curve.PointAt(c).DistanceToSquared(testPoint) < curve.PointAt(e).DistanceToSquared(testPoint)) b = e;
                else a = c;
            }
            var mid = (a + b) / 2;
            if (curve.PointAt(mid).DistanceToSquared(testPoint) < best) t = mid;
            return true;
        }

        /// <summary>The parameter at a fraction s (0..1) of the curve's length.</summary>
        public bool NormalizedLengthParameter(double s, out double t)
        {
            var d = curve.Domain;
            var lengths = new double[Samples + 1];
            var prev = curve.PointAt(d.T0);
            for (var i = 1; i <= Samples; i++)
            {
                var p = curve.PointAt(d.ParameterAt((double)i / Samples));
                lengths[i] = lengths[i - 1] + prev.DistanceTo(p);
                prev = p;
            }
            var target = s * lengths[Samples];
            var j = 1;
            while (j < Samples && lengths[j] < target) j++;
            var span = lengths[j] - lengths[j - 1];
            var f = span > 0 ? (target - lengths[j - 1]) / span : 0;
            t = d.ParameterAt((j - 1 + Math.Max(0, Math.Min(1, f))) / Samples);
            return s >= 0 && s <= 1;
        }
    }

    extension(Mesh mesh)
    {
        /// <summary>The point on the mesh nearest to a test point.</summary>
        public Point3d ClosestPoint(Point3d testPoint)
        {
            var best = Point3d.Unset;
            var bestDist = double.MaxValue;
            for (var f = 0; f < mesh.Faces.Count; f++)
            {
                var face = mesh.Faces[f];
                Point3d a = mesh.Vertices[face.A], b = mesh.Vertices[face.B], c = mesh.Vertices[face.C];
                Consider(ClosestOnTriangle(testPoint, a, b, c));
                if (face.IsQuad) Consider(ClosestOnTriangle(testPoint, a, c, mesh.Vertices[face.D]));
            }
            return best;

            void Consider(Point3d p)
            {
                var d = p.DistanceToSquared(testPoint);
                if (d < bestDist) { bestDist = d; best = p; }
            }
        }
    }

    extension(Surface surface)
    {
        /// <summary>The parameters of the surface point nearest to a test point (trims are not considered).</summary>
        public bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            Interval du = surface.Domain(0), dv = surface.Domain(1);
            const int n = 32;
            double Dist(double a, double b) => surface.PointAt(a, b).DistanceToSquared(testPoint);
            u = du.T0; v = dv.T0;
            var best = double.MaxValue;
            for (var i = 0; i <= n; i++)
            for (var j = 0; j <= n; j++)
            {
                double a = du.ParameterAt((double)i / n), b = dv.ParameterAt((double)j / n), d = Dist(a, b);
                if (d < best) { best = d; u = a; v = b; }
            }
            // Pattern search: step to a better neighbour, else halve the step.
            double su = du.Length / n, sv = dv.Length / n;
            for (var k = 0; k < 200 && (su > du.Length * 1e-12 || sv > dv.Length * 1e-12); k++)
            {
                var moved = false;
                foreach (var (x, y) in new[] { (su, 0.0), (-su, 0.0), (0.0, sv), (0.0, -sv), (su, sv), (-su, -sv), (su, -sv), (-su, sv) })
                {
                    double a = Math.Max(du.Min, Math.Min(du.Max, u + x)), b = Math.Max(dv.Min, Math.Min(dv.Max, v + y)), d = Dist(a, b);
                    if (d < best) { best = d; u = a; v = b; moved = true; }
                }
                if (!moved) { su /= 2; sv /= 2; }
            }
            return true;
        }
    }

    extension(Brep brep)
    {
        /// <summary>The point on the brep's faces nearest to a test point (trims are not considered).</summary>
        public Point3d ClosestPoint(Point3d testPoint)
        {
            var best = Point3d.Unset;
            foreach (var face in brep.Faces)
            {
                face.ClosestPoint(testPoint, out var u, out var v);
                var p = face.PointAt(u, v);
                if (!best.IsValid || p.DistanceToSquared(testPoint) < best.DistanceToSquared(testPoint)) best = p;
            }
            return best;
        }
    }

    private static Point3d ClosestOnTriangle(Point3d p, Point3d a, Point3d b, Point3d c)
    {
        Vector3d ab = b - a, ac = c - a, ap = p - a;
        double d1 = ab * ap, d2 = ac * ap;
        if (d1 <= 0 && d2 <= 0) return a;
        var bp = p - b;
        double d3 = ab * bp, d4 = ac * bp;
        if (d3 >= 0 && d4 <= d3) return b;
        var vc = d1 * d4 - d3 * d2;
        if (vc <= 0 && d1 >= 0 && d3 <= 0) return a + ab * (d1 / (d1 - d3));
        var cp = p - c;
        double d5 = ab * cp, d6 = ac * cp;
        if (d6 >= 0 && d5 <= d6) return c;
        var vb = d5 * d2 - d1 * d6;
        if (vb <= 0 && d2 >= 0 && d6 <= 0) return a + ac * (d2 / (d2 - d6));
        var va = d3 * d6 - d5 * d4;
        if (va <= 0 && d4 - d3 >= 0 && d5 - d6 >= 0) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
        var denom = 1 / (va + vb + vc);
        return a + ab * (vb * denom) + ac * (vc * denom);
    }
}
