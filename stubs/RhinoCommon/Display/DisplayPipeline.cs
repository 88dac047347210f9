// Stand-in for RhinoCommon's display: the renderer is not rebuilt. The pipeline records each draw
// call (what, how many, colour) so a preview can be read back; views have a viewport with a
// camera, and their captures are plain images of the asked size.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle { Simple, ControlPoint, RoundControlPoint, RoundSimple, X }
    public enum DepthMode { Neutral, AlwaysInFront, AlwaysInBack }

    public class DisplayPipeline
    {
        public List<string> Calls { get; } = new List<string>();
        public DepthMode DepthMode { get; set; }
        public DisplayPipelineAttributes DisplayPipelineAttributes { get; } = new DisplayPipelineAttributes();

        /// <summary>The viewport being drawn.</summary>
        public RhinoViewport Viewport => RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport;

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
        public void DrawCurve(Curve curve, Color color) => DrawCurve(curve, color, DisplayPipelineAttributes.CurveThickness);

        public void DrawCircle(Circle circle, Color color, int thickness) =>
            Record("DrawCircle", 1, color, $" r{System.Math.Round(circle.Radius, 6)} t{thickness}");

        public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size) =>
            DrawMarker(tip, direction, color, thickness, size, 0);

        public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size, double rotation) =>
            Record("DrawMarker", 1, color, $" t{thickness} s{System.Math.Round(size, 6)} a{System.Math.Round(rotation, 6)}");

        public void DrawArrow(Line line, Color color) => Record("DrawArrow", 1, color);
        public void DrawArrows(IEnumerable<Line> lines, Color color) => Record("DrawArrows", lines.Count(), color);
        public void DrawActivePoint(Point3d point) => Record("DrawActivePoint", 1, Color.Black);

        public void DrawLineArrow(Line line, Color color, int thickness, double arrowSize) =>
            Record("DrawLineArrow", 1, color, $" t{thickness}");

        public void DrawMeshWires(Mesh mesh, Color color) => Record("DrawMeshWires", 1, color, $" v{mesh?.Vertices.Count ?? 0}");

        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Record("DrawMeshShaded", 1, material.Diffuse, $" v{mesh?.Vertices.Count ?? 0}");

        public void DrawSurface(Surface surface, Color color, int thickness) => Record("DrawSurface", 1, color, $" t{thickness}");

        public void DrawBrepShaded(Brep brep, DisplayMaterial material) => Record("DrawBrepShaded", 1, material.Diffuse, $" f{brep.Faces.Count}");

        public void DrawDot(Point3d location, string text, Color dotColor, Color textColor) => Record("DrawDot", 1, dotColor, $" '{text}'");

        public void Draw3dText(Text3d text, Color color) => Record("Draw3dText", 1, color, $" '{text.Text}' h{System.Math.Round(text.Height, 6)}");
        public void Draw3dText(string text, Color color, Plane textPlane, double height, string fontface) =>
            Draw3dText(new Text3d(text, textPlane, height) { FontFace = fontface }, color);

        public void Draw2dText(string text, Color color, Point3d worldLocation, bool middleJustified) => Record("Draw2dText", 1, color, $" '{text}'");
    }

    /// <summary>The display mode's settings that the plug-in changes while drawing.</summary>
    public class DisplayPipelineAttributes
    {
        public int CurveThickness { get; set; } = 1;
    }

    public class DisplayMaterial
    {
        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }
        public DisplayMaterial(Color diffuse, double transparency) : this(diffuse) { Transparency = transparency; }
        public Color Diffuse { get; set; }
        public double Transparency { get; set; }
    }

    /// <summary>
    /// Text to draw in a plane; its box takes each character as 0.6 of the height wide, as a
    /// monospaced face would.
    /// </summary>
    public class Text3d : System.IDisposable
    {
        public Text3d(string text) : this(text, Plane.WorldXY, 1) { }
        public Text3d(string text, Plane plane, double height) { Text = text; TextPlane = plane; Height = height; }

        public string Text { get; set; }
        public Plane TextPlane { get; set; }
        public double Height { get; set; }
        public string FontFace { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }

        public BoundingBox BoundingBox
        {
            get
            {
                var w = (Text ?? "").Length * 0.6 * Height;
                var p = TextPlane;
                return new BoundingBox(new[] { p.Origin, p.PointAt(w, 0), p.PointAt(w, Height), p.PointAt(0, Height) });
            }
        }

        /// <summary>
        /// Frees nothing here; RhinoCommon's Text3d releases its native object.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>A view of the document; the renderer is not rebuilt, so a capture is a plain image of the asked size.</summary>
    public class RhinoView
    {
        public RhinoViewport ActiveViewport { get; } = new RhinoViewport();

        public System.Drawing.Bitmap CaptureToBitmap(Size size) => Capture(size.Width, size.Height, false);
        /// <summary>
        /// The three flags are ignored and the capture is the same plain image; RhinoCommon draws
        /// the grid and axes as asked.
        /// </summary>
        public System.Drawing.Bitmap CaptureToBitmap(Size size, bool grid, bool worldAxes, bool cplaneAxes) => CaptureToBitmap(size);

        internal static System.Drawing.Bitmap Capture(int width, int height, bool transparent)
        {
            var b = new System.Drawing.Bitmap(width, height);
            using (var g = Graphics.FromImage(b)) g.Clear(transparent ? Color.Transparent : Color.FromArgb(160, 160, 160));
            return b;
        }
    }

    public class ViewCaptureSettings
    {
        public ViewCaptureSettings(RhinoView sourceView, Size mediaSize, double dpi) { View = sourceView; MediaSize = mediaSize; Resolution = dpi; }
        public RhinoView View { get; }
        public Size MediaSize { get; }
        public double Resolution { get; }
    }

    public class ViewCapture
    {
        public bool TransparentBackground { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public System.Drawing.Bitmap CaptureToBitmap(RhinoView sourceView) => RhinoView.Capture(Width, Height, TransparentBackground);

        /// <summary>An SVG document of the asked size.</summary>
        public static System.Xml.XmlDocument CaptureToSvg(ViewCaptureSettings settings)
        {
            // The document holds only the root element and its size; nothing of the view is drawn
            // into it, unlike RhinoCommon.
            var doc = new System.Xml.XmlDocument();
            var svg = doc.CreateElement("svg", "http://www.w3.org/2000/svg");
            svg.SetAttribute("width", settings.MediaSize.Width.ToString());
            svg.SetAttribute("height", settings.MediaSize.Height.ToString());
            doc.AppendChild(svg);
            return doc;
        }
    }

    /// <summary>
    /// A viewport with a camera: parallel, looking from the camera location toward its target, a
    /// frustum FrustumWidth world units wide shown on Size pixels.
    /// </summary>
    public class RhinoViewport
    {
        public Size Size { get; set; } = new Size(800, 600);
        public double ScreenPortAspect => (double)Size.Width / Size.Height;
        public double Camera35mmLensLength { get; set; } = 50;

        public void SetCameraLocations(Point3d targetLocation, Point3d cameraLocation)
        {
            CameraTarget = targetLocation;
            CameraLocation = cameraLocation;
        }
        public Point3d CameraLocation { get; set; } = new Point3d(0, 0, 100);
        public Point3d CameraTarget { get; set; } = Point3d.Origin;
        public Vector3d CameraUp { get; set; } = Vector3d.YAxis;
        public double FrustumWidth { get; set; } = 100;

        /// <summary>Pixels per world unit at a point.</summary>
        public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
        {
            // The point is ignored, so the scale is the same everywhere; in RhinoCommon it varies
            // with depth in a perspective view.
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
