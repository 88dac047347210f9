// Stand-in for RhinoCommon's display pipeline: the renderer is not rebuilt; each draw call is
// recorded (what, how many, colour) so a preview can be read back.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle { Simple, ControlPoint, RoundControlPoint, RoundSimple, X }

    public class DisplayPipeline
    {
        public List<string> Calls { get; } = new List<string>();

        /// <summary>The viewport being drawn.</summary>
        public RhinoViewport Viewport { get; } = new RhinoViewport();

        private void Record(string what, int count, Color colour, string detail = "") =>
            Calls.Add($"{what} {count}{detail} #{colour.ToArgb():X8}");

        public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) =>
            Record("DrawPoints", points.Count(), color, $" {style} r{radius}");

        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) =>
            Record("DrawPoint", 1, color, $" {style} r{radius}");

        public void DrawLines(IEnumerable<Line> lines, Color color, int thickness) =>
            Record("DrawLines", lines.Count(), color, $" t{thickness}");

        public void DrawLines(IEnumerable<Line> lines, Color color) => DrawLines(lines, color, 1);

        public void DrawPolygon(IEnumerable<Point3d> points, Color color, bool filled) =>
            Record("DrawPolygon", points.Count(), color, filled ? " filled" : "");

        public void DrawLine(Point3d from, Point3d to, Color color, int thickness) => Record("DrawLine", 1, color, $" t{thickness}");

        public void DrawCurve(Curve curve, Color color, int thickness) => Record("DrawCurve", 1, color, $" t{thickness}");

        public void DrawCircle(Circle circle, Color color, int thickness) =>
            Record("DrawCircle", 1, color, $" r{System.Math.Round(circle.Radius, 6)} t{thickness}");

        public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size) =>
            DrawMarker(tip, direction, color, thickness, size, 0);

        public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size, double rotation) =>
            Record("DrawMarker", 1, color, $" t{thickness} s{System.Math.Round(size, 6)} a{System.Math.Round(rotation, 6)}");

        public void DrawArrow(Line line, Color color) => Record("DrawArrow", 1, color);

        public void DrawLineArrow(Line line, Color color, int thickness, double arrowSize) =>
            Record("DrawLineArrow", 1, color, $" t{thickness}");

        public void DrawMeshWires(Mesh mesh, Color color) => Record("DrawMeshWires", 1, color, $" v{mesh?.Vertices.Count ?? 0}");

        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Record("DrawMeshShaded", 1, material.Diffuse, $" v{mesh?.Vertices.Count ?? 0}");

        public void DrawSurface(Surface surface, Color color, int thickness) => Record("DrawSurface", 1, color, $" t{thickness}");
    }

    public class DisplayMaterial
    {
        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }
        public Color Diffuse { get; set; }
    }

    /// <summary>
    /// A viewport with a camera: parallel, looking from the camera location toward its target, a
    /// frustum FrustumWidth world units wide shown on Size pixels.
    /// </summary>
    public class RhinoViewport
    {
        public Size Size { get; set; } = new Size(800, 600);
        public Point3d CameraLocation { get; set; } = new Point3d(0, 0, 100);
        public Point3d CameraTarget { get; set; } = Point3d.Origin;
        public Vector3d CameraUp { get; set; } = Vector3d.YAxis;
        public double FrustumWidth { get; set; } = 100;

        /// <summary>Pixels per world unit at a point.</summary>
        public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
        {
            pixelsPerUnit = Size.Width / FrustumWidth;
            return FrustumWidth > 0;
        }

        /// <summary>The plane through the camera location, facing along the view.</summary>
        public bool GetFrustumNearPlane(out Plane plane)
        {
            var direction = CameraTarget - CameraLocation;
            var x = Vector3d.CrossProduct(direction, CameraUp);
            plane = new Plane(CameraLocation, x, Vector3d.CrossProduct(x, direction));
            return plane.IsValid;
        }
    }
}
