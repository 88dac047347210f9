// Stand-in for RhinoCommon's hatch creation from a closed curve and its display geometry, which
// Rhino3dm lacks: the pattern's lines are drawn as parallel lines a scale apart, at the pattern's
// rotation, clipped to the boundary in the hatch plane; a solid pattern fills the boundary's box.
// The members are extensions in the global namespace, so that they are found wherever the real
// ones would be, whatever the file imports.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

public static class Hatches
{
    extension(Hatch hatch)
    {
        /// <summary>One hatch bounded by a closed planar curve.</summary>
        public static Hatch[] Create(Curve curve, int hatchPatternIndex, double rotationRadians, double scale, double tolerance)
        {
            if (!curve.TryGetPlane(out var plane, tolerance)) return new Hatch[0];
            // Rhino3dm takes the boundary in the plane's own coordinates.
            var local = curve.DuplicateCurve();
            local.Transform(Transform.PlaneToPlane(plane, Plane.WorldXY));
            var h = Hatch.Create(plane, local, new Curve[0], hatchPatternIndex, rotationRadians, scale);
            return h == null ? new Hatch[0] : new[] { h };
        }

        public void CreateDisplayGeometry(HatchPattern pattern, double patternScale, out Curve[] bounds, out Line[] lines, out Brep solid)
        {
            bounds = hatch.Get3dCurves(true).Concat(hatch.Get3dCurves(false)).ToArray();
            lines = new Line[0];
            solid = null;
            var plane = hatch.Plane;
            var outline = new List<Point3d>();
            foreach (var c in hatch.Get3dCurves(true))
            {
                var d = c.Domain;
                outline.AddRange(Enumerable.Range(0, 129).Select(i => c.PointAt(d.ParameterAt(i / 128.0))));
            }
            if (outline.Count < 3) return;
            if (pattern.FillType == HatchPatternFillType.Solid)
            {
                var box = new BoundingBox(outline.Select(p => { plane.ClosestParameter(p, out var u, out var v); return new Point3d(u, v, 0); }));
                solid = Brep.CreateFromSurface(NurbsSurface.CreateFromCorners(plane.PointAt(box.Min.X, box.Min.Y), plane.PointAt(box.Max.X, box.Min.Y),
                    plane.PointAt(box.Max.X, box.Max.Y), plane.PointAt(box.Min.X, box.Max.Y)));
                return;
            }
            // Scanlines in the pattern's frame: each crosses the outline an even number of times.
            var frame = plane;
            frame.Rotate(hatch.PatternRotation, frame.ZAxis);
            var pts = outline.Select(p => { frame.ClosestParameter(p, out var u, out var v); return (u, v); }).ToList();
            var spacing = Math.Max(hatch.PatternScale * patternScale, 1e-6);
            var found = new List<Line>();
            for (var y = pts.Min(p => p.v) + spacing / 2; y < pts.Max(p => p.v); y += spacing)
            {
                var xs = new List<double>();
                for (var i = 0; i < pts.Count - 1; i++)
                {
                    var (a, b) = (pts[i], pts[i + 1]);
                    if ((a.v <= y) != (b.v <= y)) xs.Add(a.u + (y - a.v) / (b.v - a.v) * (b.u - a.u));
                }
                xs.Sort();
                for (var k = 0; k + 1 < xs.Count; k += 2) found.Add(new Line(frame.PointAt(xs[k], y), frame.PointAt(xs[k + 1], y)));
            }
            lines = found.ToArray();
        }
    }
}
