// Stand-in for RhinoCommon's hidden-line drawing, plainly: no occlusion between objects. Each curve
// is one visible segment; each brep edge is visible when a face beside it faces the camera, and a
// scene silhouette when the faces beside it face opposite ways or it bounds one face only. Other
// geometry gives no segments. Segments stay in world coordinates.
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public class HiddenLineDrawingParameters
    {
        internal readonly List<GeometryBase> Geometry = new List<GeometryBase>();
        internal ViewportInfo Viewport;

        public bool Flatten { get; set; }

        public bool AddGeometry(GeometryBase geometry, object tag)
        {
            Geometry.Add(geometry);
            return geometry != null;
        }

        public bool SetViewport(ViewportInfo viewport)
        {
            Viewport = viewport;
            return viewport != null;
        }
    }

    public class HiddenLineDrawingSegment
    {
        public enum Visibility { Unset, Visible, Hidden, Duplicate, Projecting, Clipped }

        internal HiddenLineDrawingSegment(Curve curve, bool visible, bool silhouette)
        {
            CurveGeometry = curve;
            SegmentVisibility = visible ? Visibility.Visible : Visibility.Hidden;
            IsSceneSilhouette = silhouette;
        }

        public Curve CurveGeometry { get; }
        public Visibility SegmentVisibility { get; }
        public bool IsSceneSilhouette { get; }
    }

    public class HiddenLineDrawing
    {
        private HiddenLineDrawing(List<HiddenLineDrawingSegment> segments) { Segments = segments; }

        public IEnumerable<HiddenLineDrawingSegment> Segments { get; }
        public Transform WorldToHiddenLine => Transform.Identity;

        public static HiddenLineDrawing Compute(HiddenLineDrawingParameters parameters, bool multipleThreads)
        {
            var camera = parameters.Viewport.CameraLocation;
            var segments = new List<HiddenLineDrawingSegment>();
            foreach (var g in parameters.Geometry)
            {
                if (g is Curve c) segments.Add(new HiddenLineDrawingSegment(c.DuplicateCurve(), true, false));
                if (!(g is Brep b)) continue;
                var facing = b.Faces.Select(f =>
                {
                    Interval u = f.Domain(0), v = f.Domain(1);
                    var n = f.NormalAt(u.Mid, v.Mid);
                    if (f.OrientationIsReversed) n.Reverse();
                    return n * (camera - f.PointAt(u.Mid, v.Mid)) > 0;
                }).ToList();
                foreach (var e in b.Edges)
                {
                    var sides = e.AdjacentFaces().Select(i => facing[i]).ToList();
                    var visible = sides.Any(x => x);
                    var silhouette = sides.Count < 2 || sides.Distinct().Count() > 1;
                    segments.Add(new HiddenLineDrawingSegment(e.DuplicateCurve(), visible, silhouette));
                }
            }
            return new HiddenLineDrawing(segments);
        }
    }
}
