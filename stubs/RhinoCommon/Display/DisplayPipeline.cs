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

        private void Record(string what, int count, Color colour, string detail = "") =>
            Calls.Add($"{what} {count}{detail} #{colour.ToArgb():X8}");

        public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) =>
            Record("DrawPoints", points.Count(), color, $" {style} r{radius}");

        public void DrawLines(IEnumerable<Line> lines, Color color, int thickness) =>
            Record("DrawLines", lines.Count(), color, $" t{thickness}");

        public void DrawCurve(Curve curve, Color color, int thickness) => Record("DrawCurve", 1, color, $" t{thickness}");
    }
}
