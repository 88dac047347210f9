// Stand-in for RhinoCommon's mesh construction and sections that Rhino3dm lacks.
// The members are extensions in the global namespace, so that they are found wherever the real
// ones would be, whatever the file imports.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

public static class MeshBuilding
{
    extension(Mesh)
    {
        /// <summary>A grid of xCount by yCount quads over the plane's intervals.</summary>
        public static Mesh CreateFromPlane(Plane plane, Interval xInterval, Interval yInterval, int xCount, int yCount)
        {
            var mesh = new Mesh();
            if (xCount < 1 || yCount < 1) return mesh;
            for (var j = 0; j <= yCount; j++)
            for (var i = 0; i <= xCount; i++)
                mesh.Vertices.Add(plane.PointAt(xInterval.ParameterAt((double)i / xCount), yInterval.ParameterAt((double)j / yCount)));
            for (var j = 0; j < yCount; j++)
            for (var i = 0; i < xCount; i++)
            {
                var a = j * (xCount + 1) + i;
                mesh.Faces.AddFace(a, a + 1, a + xCount + 2, a + xCount + 1);
            }
            mesh.Normals.ComputeNormals();
            return mesh;
        }
    }

    extension(Intersection)
    {
        /// <summary>The sections of a mesh by each plane, as polylines joined from the faces' crossing segments.</summary>
        public static Polyline[] MeshPlane(Mesh mesh, IEnumerable<Plane> planes)
        {
            var result = new List<Polyline>();
            foreach (var plane in planes)
            {
                var segments = new List<Line>();
                foreach (var face in mesh.Faces)
                {
                    Cross(mesh, plane, face.A, face.B, face.C, segments);
                    if (face.IsQuad) Cross(mesh, plane, face.A, face.C, face.D, segments);
                }
                result.AddRange(Join(segments, 1e-9));
            }
            return result.ToArray();
        }
    }

    private static void Cross(Mesh mesh, Plane plane, int a, int b, int c, List<Line> segments)
    {
        var corners = new Point3d[] { mesh.Vertices[a], mesh.Vertices[b], mesh.Vertices[c] };
        var d = corners.Select(p => plane.DistanceTo(p)).ToArray();
        var hits = new List<Point3d>();
        for (var i = 0; i < 3; i++)
        {
            int j = (i + 1) % 3;
            if (d[i] == 0 && d[j] == 0) continue;
            if (d[i] == 0) hits.Add(corners[i]);
            else if (d[i] * d[j] < 0) hits.Add(corners[i] + (corners[j] - corners[i]) * (d[i] / (d[i] - d[j])));
        }
        if (hits.Count == 2 && hits[0].DistanceTo(hits[1]) > 1e-9) segments.Add(new Line(hits[0], hits[1]));
    }

    /// <summary>Chains segments that share end points into polylines.</summary>
    private static IEnumerable<Polyline> Join(List<Line> segments, double tolerance)
    {
        while (segments.Count > 0)
        {
            var chain = new List<Point3d> { segments[0].From, segments[0].To };
            segments.RemoveAt(0);
            for (var grown = true; grown;)
            {
                grown = false;
                for (var i = 0; i < segments.Count; i++)
                {
                    var s = segments[i];
                    if (s.From.DistanceTo(chain[chain.Count - 1]) <= tolerance) chain.Add(s.To);
                    else if (s.To.DistanceTo(chain[chain.Count - 1]) <= tolerance) chain.Add(s.From);
                    else if (s.To.DistanceTo(chain[0]) <= tolerance) chain.Insert(0, s.From);
                    else if (s.From.DistanceTo(chain[0]) <= tolerance) chain.Insert(0, s.To);
                    else continue;
                    segments.RemoveAt(i--);
                    grown = true;
                }
            }
            yield return new Polyline(chain);
        }
    }
}
