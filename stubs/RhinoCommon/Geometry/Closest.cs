// Stand-in for RhinoCommon's curve, surface, brep and mesh queries that Rhino3dm lacks: closest
// points and length parameters, computed by sampling then refining; divisions by length; whether a
// point is inside a planar closed curve, a closed mesh, a closed brep (through a fine mesh of its
// faces) or on a face's trimmed part; boxes as meshes.
// The members are extensions in the global namespace, so that they are found wherever the real
// instance members would be, whatever the file imports.
using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>As above, false when the nearest point is farther than maximumDistance (0: no limit).</summary>
        public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance) =>
            curve.ClosestPoint(testPoint, out t) && (maximumDistance <= 0 || curve.PointAt(t).DistanceTo(testPoint) <= maximumDistance);

        /// <summary>
        /// The parameters that split the curve into segmentCount pieces of equal length (a closed
        /// curve's end repeats its start and is left out); null below one piece.
        /// </summary>
        public double[] DivideByCount(int segmentCount, bool includeEnds)
        {
            if (segmentCount < 1) return null;
            var ts = new List<double>();
            var last = curve.IsClosed ? segmentCount - 1 : segmentCount;
            for (var i = 0; i <= last; i++)
            {
                if (!includeEnds && (i == 0 || i == segmentCount)) continue;
                curve.NormalizedLengthParameter((double)i / segmentCount, out var t);
                ts.Add(t);
            }
            return ts.ToArray();
        }

        /// <summary>Where a point lies against a closed curve, both taken into the plane; Unset for an open curve.</summary>
        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            if (!curve.IsClosed) return PointContainment.Unset;
            var d = curve.Domain;
            var ring = Enumerable.Range(0, Samples).Select(i => ToPlane(plane, curve.PointAt(d.ParameterAt((double)i / Samples)))).ToList();
            var relation = Relation(new[] { ring }, ToPlane(plane, testPoint), tolerance);
            return relation == PointFaceRelation.Boundary ? PointContainment.Coincident
                : relation == PointFaceRelation.Interior ? PointContainment.Inside : PointContainment.Outside;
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
            mesh.ClosestPoint(testPoint, out var best, 0);
            return best;
        }

        /// <summary>The index of the face nearest to a test point, and the point on it; -1 when it is farther than maximumDistance (0: no limit).</summary>
        public int ClosestPoint(Point3d testPoint, out Point3d pointOnMesh, double maximumDistance)
        {
            var best = Point3d.Unset;
            var bestDist = double.MaxValue;
            var bestFace = -1;
            for (var f = 0; f < mesh.Faces.Count; f++)
            {
                var face = mesh.Faces[f];
                Point3d a = mesh.Vertices[face.A], b = mesh.Vertices[face.B], c = mesh.Vertices[face.C];
                Consider(ClosestOnTriangle(testPoint, a, b, c), f);
                if (face.IsQuad) Consider(ClosestOnTriangle(testPoint, a, c, mesh.Vertices[face.D]), f);
            }
            pointOnMesh = best;
            return maximumDistance > 0 && Math.Sqrt(bestDist) > maximumDistance ? -1 : bestFace;

            void Consider(Point3d p, int f)
            {
                var d = p.DistanceToSquared(testPoint);
                if (d < bestDist) { bestDist = d; best = p; bestFace = f; }
            }
        }

        /// <summary>
        /// Whether a point is inside the (closed) mesh: a ray from it crosses the faces an odd number
        /// of times. A point within tolerance of the mesh counts unless strictlyIn.
        /// </summary>
        public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
        {
            if (mesh.ClosestPoint(point, out _, tolerance) >= 0) return !strictlyIn;
            var ray = new Vector3d(0.5773, 0.5779, 0.5768);
            var crossings = 0;
            foreach (var face in mesh.Faces)
            {
                Point3d a = mesh.Vertices[face.A], b = mesh.Vertices[face.B], c = mesh.Vertices[face.C];
                if (RayHits(point, ray, a, b, c)) crossings++;
                if (face.IsQuad && RayHits(point, ray, a, c, mesh.Vertices[face.D])) crossings++;
            }
            return crossings % 2 == 1;
        }

        /// <summary>A closed mesh of the box's six sides, each split into the counts of its two directions.</summary>
        public static Mesh CreateFromBox(Box box, int xCount, int yCount, int zCount)
        {
            var result = new Mesh();
            var counts = new[] { Math.Max(1, xCount), Math.Max(1, yCount), Math.Max(1, zCount) };
            for (var k = 0; k < 3; k++)
            for (var side = 0; side <= 1; side++)
            {
                int a = (k + 1) % 3, b = (k + 2) % 3, na = counts[a], nb = counts[b], start = result.Vertices.Count;
                for (var j = 0; j <= nb; j++)
                for (var i = 0; i <= na; i++)
                {
                    var w = new double[3];
                    w[k] = side; w[a] = (double)i / na; w[b] = (double)j / nb;
                    result.Vertices.Add(box.PointAt(w[0], w[1], w[2]));
                }
                for (var j = 0; j < nb; j++)
                for (var i = 0; i < na; i++)
                {
                    var q = start + j * (na + 1) + i;
                    // Outward faces: counter-clockwise seen from outside.
                    if (side == 1) result.Faces.AddFace(q, q + 1, q + na + 2, q + na + 1);
                    else result.Faces.AddFace(q, q + na + 1, q + na + 2, q + 1);
                }
            }
            result.Vertices.CombineIdentical(true, true);
            result.Normals.ComputeNormals();
            return result;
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

        /// <summary>
        /// The nearest point on the brep's faces (trims are not considered), with the face's index,
        /// parameters and normal there; false when it is farther than maximumDistance (0: no limit).
        /// </summary>
        public bool ClosestPoint(Point3d testPoint, out Point3d closestPoint, out ComponentIndex ci, out double s, out double t, double maximumDistance, out Vector3d normal)
        {
            closestPoint = Point3d.Unset; ci = new ComponentIndex(ComponentIndexType.BrepFace, -1); s = t = 0; normal = Vector3d.Unset;
            foreach (var face in brep.Faces)
            {
                face.ClosestPoint(testPoint, out var u, out var v);
                var p = face.PointAt(u, v);
                if (closestPoint.IsValid && p.DistanceToSquared(testPoint) >= closestPoint.DistanceToSquared(testPoint)) continue;
                closestPoint = p; s = u; t = v; normal = face.NormalAt(u, v);
                ci = new ComponentIndex(ComponentIndexType.BrepFace, face.FaceIndex);
            }
            return closestPoint.IsValid && (maximumDistance <= 0 || closestPoint.DistanceTo(testPoint) <= maximumDistance);
        }

        /// <summary>Whether a point is inside the closed brep, tested on a fine mesh of its faces (trims are not considered).</summary>
        public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn) => FineMesh(brep).IsPointInside(point, tolerance, strictlyIn);
    }

    extension(BrepFace face)
    {
        /// <summary>Whether the surface point at (u, v) lies on the face's trimmed part, inside its loops.</summary>
        public PointFaceRelation IsPointOnFace(double u, double v)
        {
            var loops = face.Loops.Select(l => l.To2dCurve()).Where(c => c != null)
                .Select(c => Enumerable.Range(0, Samples).Select(i => { var p = c.PointAt(c.Domain.ParameterAt((double)i / Samples)); return (p.X, p.Y); }).ToList())
                .ToList();
            if (loops.Count == 0)
                return face.Domain(0).IncludesParameter(u) && face.Domain(1).IncludesParameter(v) ? PointFaceRelation.Interior : PointFaceRelation.Exterior;
            var size = Math.Max(face.Domain(0).Length, face.Domain(1).Length);
            return Relation(loops, (u, v), size * 1e-9);
        }
    }

    /// <summary>A grid of 48 by 48 quads over each face of the brep, in one mesh.</summary>
    internal static Mesh FineMesh(Brep brep)
    {
        const int n = 48;
        var mesh = new Mesh();
        foreach (var face in brep.Faces)
        {
            var start = mesh.Vertices.Count;
            Interval du = face.Domain(0), dv = face.Domain(1);
            for (var j = 0; j <= n; j++)
            for (var i = 0; i <= n; i++)
                mesh.Vertices.Add(face.PointAt(du.ParameterAt((double)i / n), dv.ParameterAt((double)j / n)));
            for (var j = 0; j < n; j++)
            for (var i = 0; i < n; i++)
            {
                var a = start + j * (n + 1) + i;
                mesh.Faces.AddFace(a, a + 1, a + n + 2, a + n + 1);
            }
        }
        return mesh;
    }

    private static (double, double) ToPlane(Plane plane, Point3d p)
    {
        plane.ClosestParameter(p, out var s, out var t);
        return (s, t);
    }

    /// <summary>Where a planar point lies against closed rings: on one (within tolerance), or inside an odd number of them.</summary>
    private static PointFaceRelation Relation(IEnumerable<List<(double X, double Y)>> rings, (double X, double Y) p, double tolerance)
    {
        var inside = false;
        foreach (var ring in rings)
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                var (a, b) = (ring[j], ring[i]);
                double dx = b.X - a.X, dy = b.Y - a.Y, len2 = dx * dx + dy * dy;
                var f = len2 > 0 ? Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2)) : 0;
                double ex = a.X + f * dx - p.X, ey = a.Y + f * dy - p.Y;
                if (Math.Sqrt(ex * ex + ey * ey) <= tolerance) return PointFaceRelation.Boundary;
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < a.X + (p.Y - a.Y) / (b.Y - a.Y) * dx) inside = !inside;
            }
        return inside ? PointFaceRelation.Interior : PointFaceRelation.Exterior;
    }

    /// <summary>Whether the ray from o along d passes through the triangle a, b, c.</summary>
    private static bool RayHits(Point3d o, Vector3d d, Point3d a, Point3d b, Point3d c)
    {
        Vector3d e1 = b - a, e2 = c - a, h = Vector3d.CrossProduct(d, e2);
        var det = e1 * h;
        if (Math.Abs(det) < 1e-15) return false;
        var s = o - a;
        var u = s * h / det;
        if (u < 0 || u > 1) return false;
        var q = Vector3d.CrossProduct(s, e1);
        var v = d * q / det;
        if (v < 0 || u + v > 1) return false;
        return e2 * q / det > 0;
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
