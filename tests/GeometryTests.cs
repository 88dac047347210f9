using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;

namespace Tests
{
    /// <summary>The Geometry tab and the Maths tab's interpolation, averaging and mapping.</summary>
    public class GeometryTests
    {
        private static string P(double x, double y, double z = 0) => $$"""{"point": [{{x}}, {{y}}, {{z}}]}""";

        private static Run One(string type, string inputs, string values = "{}", string actions = "[]") =>
            new Run($$"""{ "objects": [ { "id": "c", "type": "{{type}}", "inputs": {{inputs}}, "values": {{values}} } ], "actions": {{actions}} }""");

        /// <summary>The goo of one output, as the host holds it.</summary>
        private static T[] Goo<T>(Run r, string output) where T : class, IGH_Goo =>
            ((IGH_Component)r.Definition.Objects["c"]).Params.Output.First(p => p.Name == output).VolatileData.AllData(true).Cast<T>().ToArray();

        [Fact]
        public void InterpolateModesShapeTheBlendAtTheParameter()
        {
            double At(int mode) => One("Interpolate +", """{ "Data": [0.0, 10.0, 20.0, 40.0], "Parameter": 0.5 }""", $$"""{ "MODE": {{mode}} }""").Numbers("c.Arithmetic mean")[0];
            // t 0.5 of four values is index 1.5.
            Assert.Equal(new[] { 20, 15, 13.75, 15, 14.375 }, Enumerable.Range(0, 5).Select(At));
            var menu = One("Interpolate +", """{ "Data": [0.0, 10.0], "Parameter": 0.5 }""", actions: """[ {"menu": "c", "item": "Linear Change"} ]""");
            Assert.Contains("c Message: Linear Change", menu.Lines);
        }

        [Fact]
        public void InterpolateAndAverageBlendEachTypeMemberByMember()
        {
            string Both(string data) => $$"""
                { "objects": [ { "id": "i", "type": "Interpolate +", "inputs": { "Data": {{data}}, "Parameter": 0.5 }, "values": { "MODE": 1 } },
                  { "id": "w", "type": "Weighted Average +", "inputs": { "Input": {{data}}, "Weights": [1, 3] } } ] }
                """;
            (string, string) Run(string data)
            {
                var r = new Run(Both(data));
                return (r.Values("i.Arithmetic mean").Single(), r.Values("w.Arithmetic mean").Single());
            }
            Assert.Equal(("{1, 1, 0}", "{1.5, 1.5, 0}"), Run($"[{P(0, 0)}, {P(2, 2)}]"));
            Assert.Equal(("O{1, 0, 0} Z{0, 0, 1}", "O{1.5, 0, 0} Z{0, 0, 1}"),
                Run("""[{"plane": {"origin": [0, 0, 0], "x": [1, 0, 0], "y": [0, 1, 0]}}, {"plane": {"origin": [2, 0, 0], "x": [1, 0, 0], "y": [0, 1, 0]}}]"""));
            Assert.Equal(("1 To 3", "1.5 To 4"), Run("""[{"interval": [0, 1]}, {"interval": [2, 5]}]"""));
            Assert.Equal(("1 To 2 x 1 To 3.5", "1.5 To 2.5 x 1.5 To 4.75"), Run("""[{"interval2d": [[0, 1], [0, 1]]}, {"interval2d": [[2, 3], [2, 6]]}]"""));
            Assert.Equal(("2+0i", "2.5-1i"), Run("""[{"complex": [1, 2]}, {"complex": [3, -2]}]"""));
            Assert.Equal(("128,0,128", "64,0,191"), Run("""[{"colour": [255, 0, 0]}, {"colour": [0, 0, 255]}]"""));
            Assert.Equal(("Curve {0, 1, 0} {2, 1, 0}", "Curve {0, 1.5, 0} {2, 1.5, 0}"),
                Run("""[{"curve": {"degree": 2, "points": [[0, 0, 0], [1, 1, 0], [2, 0, 0]]}}, {"curve": {"degree": 2, "points": [[0, 2, 0], [1, 3, 0], [2, 2, 0]]}}]"""));
            Assert.Equal(("Twisted Box {1, 0, 0} {2, 1, 1}", "Twisted Box {1.5, 0, 0} {2.5, 1, 1}"),
                Run("""[{"twistedbox": [[0,0,0],[1,0,0],[1,1,0],[0,1,0],[0,0,1],[1,0,1],[1,1,1],[0,1,1]]}, {"twistedbox": [[2,0,0],[3,0,0],[3,1,0],[2,1,0],[2,0,1],[3,0,1],[3,1,1],[2,1,1]]}]"""));
            // Vectors blend in length and angles, so two unit vectors give a unit vector between them.
            var v = Run("""[{"vector": [1, 0, 0]}, {"vector": [0, 1, 0]}]""");
            Assert.Equal("{0.7071067812, 0.7071067812, 0}", v.Item1);
            Assert.Equal("{0.3826834324, 0.9238795325, 0}", v.Item2);
        }

        [Fact]
        public void InterpolateAndAverageKeepTheShapeOfMeshesAndSurfaces()
        {
            var r = new Run("""
                { "objects": [ { "id": "c", "type": "Weighted Average +", "inputs": { "Weights": [1, 1],
                  "Input": [{"mesh": {"vertices": [[0, 0, 0], [1, 0, 0], [1, 1, 0]], "faces": [[0, 1, 2]]}}, {"mesh": {"vertices": [[0, 0, 2], [1, 0, 2], [1, 1, 4]], "faces": [[0, 1, 2]]}}] } },
                  { "id": "s", "type": "Interpolate +", "inputs": { "Parameter": 0.5,
                  "Data": [{"surface": [[0, 0, 0], [1, 0, 0], [1, 1, 0], [0, 1, 0]]}, {"surface": [[0, 0, 2], [1, 0, 2], [1, 1, 2], [0, 1, 2]]}] }, "values": { "MODE": 1 } },
                  { "id": "k", "type": "Curve", "inputs": { "Curve": [{"circle": {"center": [0, 0, 0], "radius": 1}}, {"circle": {"center": [0, 0, 2], "radius": 1}}] } },
                  { "id": "w", "type": "Weighted Average +", "inputs": { "Input": {"from": "k.Curve"}, "Weights": [1, 1] } },
                  { "id": "i", "type": "Interpolate +", "inputs": { "Data": {"from": "k.Curve"}, "Parameter": 0.5 }, "values": { "MODE": 1 } } ] }
                """);
            var mesh = Goo<GH_Mesh>(r, "Arithmetic mean").Single().Value;
            Assert.Equal(new[] { 1.0, 1, 2 }, mesh.Vertices.Select(p => (double)p.Z));
            var surface = (Brep)((IGH_Component)r.Definition.Objects["s"]).Params.Output[0].VolatileData.AllData(true).Cast<GH_Surface>().Single().Value;
            Assert.Equal(1, surface.GetBoundingBox(true).Center.Z, 9);
            // Circles keep their control point weights, so their blend is a circle too.
            foreach (var id in new[] { "w", "i" })
            {
                var circle = ((IGH_Component)r.Definition.Objects[id]).Params.Output[0].VolatileData.AllData(true).Cast<GH_Curve>().Single().Value;
                Assert.Equal(1, new Point3d(0, 0, 1).DistanceTo(circle.PointAt(circle.Domain.ParameterAt(0.125))), 9);
            }
        }

        [Fact]
        public void WeightedAverageRefusesMismatchedOrZeroWeights()
        {
            var count = One("Weighted Average +", """{ "Input": [1.0, 2.0], "Weights": [1] }""");
            Assert.Contains("c Error: You must supply equal amounts of weights and values", count.Lines);
            var zero = One("Weighted Average +", """{ "Input": [1.0, 2.0], "Weights": [1, -1] }""");
            Assert.Contains("c Error: The added weights of all values equals zero, this is not valid", zero.Lines);
            var mixed = One("Weighted Average +", """{ "Input": [1.0, {"point": [0, 0, 0]}], "Weights": [1, 1] }""");
            Assert.Contains("c Error: Averaging requires lists of identical data types", mixed.Lines);
        }

        [Fact]
        public void GraphMapperPlusReadsNumbersOffTheCurveAndDrawsIt()
        {
            var file = Path.Combine(Path.GetTempPath(), "mapper.png").Replace("\\", "/");
            var r = One("Graph-Mapper +", """{ "Curve": {"curve": {"degree": 1, "points": [[0, 0, 0], [1, 2, 0]]}}, "Numbers": [0, 0.25, 1] }""",
                actions: $$"""[ {"preview": "c"}, {"render": "c", "file": "{{file}}"} ]""");
            // The curve's frame is its bounding box, so a straight diagonal maps x onto itself.
            Assert.Equal(new[] { 0, 0.25, 1 }, r.Numbers("c.Number").Select(x => Math.Round(x, 9)));
            // A boundary away from the origin frames the numbers by its own corners.
            var framed = One("Graph-Mapper +", """{ "Curve": {"curve": {"degree": 1, "points": [[2, 3, 0], [4, 4, 0]]}}, "Boundary": {"rectangle": [2, 3, 4, 5]}, "Numbers": [0, 0.5, 1] }""");
            Assert.Equal(new[] { 0, 0.25, 0.5 }, framed.Numbers("c.Number").Select(x => Math.Round(x, 9)));
            Assert.Contains("c preview: DrawPolygon 5 #FFA52A2A", r.Lines);
            Assert.Contains("c preview: DrawLines 3 t1 #FFF5DEB3", r.Lines);
            // The graph is drawn in a box above the component, in brown.
            using (var png = new Bitmap(file))
                Assert.Contains(Enumerable.Range(0, png.Width * 60).Select(i => png.GetPixel(i % png.Width, i / png.Width)), c => c.ToArgb() == Color.Brown.ToArgb());
        }

        [Fact]
        public void InclineValueBendsNumbersTowardTheBiasAndMirrorsThemWhenSymmetric()
        {
            const string inputs = """{ "X": [0, 2.5, 5, 10], "Bias Number": 0.2 }""";
            var bias = One("Incline Value", inputs).Numbers("c.Value");
            // On the curve through (0,0), (0.8,0.2), (1,1): x 0.25 is reached at s = 1/6, where y is 1/12.
            Assert.Equal(new[] { 0, 0.8333, 10 }, new[] { bias[0], Math.Round(bias[1], 4), bias[3] });
            // A number outside the given interval meets no curve point and keeps its value.
            var outside = One("Incline Value", """{ "X": [2.5, 20], "Bias Number": 0.2, "Interval": {"interval": [0, 10]} }""");
            Assert.Equal(new[] { 0.8333, 20 }, outside.Numbers("c.Value").Select(x => Math.Round(x, 4)));
            var file = Path.Combine(Path.GetTempPath(), "incline.png").Replace("\\", "/");
            var sym = One("Incline Value", inputs, actions: $$"""[ {"menu": "c", "item": "Symmetrical"}, {"render": "c", "file": "{{file}}"} ]""");
            Assert.Equal(new[] { 0, 3.8849, 5, 10 }, sym.Numbers("c.Value").Select(x => Math.Round(x, 4)));
            Assert.Contains("c Message: Symmetric", sym.Lines);
            // The curve is drawn in a grey box above the component.
            using (var png = new Bitmap(file))
                Assert.Contains(Enumerable.Range(0, png.Width * 60).Select(i => png.GetPixel(i % png.Width, i / png.Width)), c => c.ToArgb() == Color.Gray.ToArgb());
        }

        [Fact]
        public void GraphTypesLoadIntoTheGraphMapper()
        {
            var r = new Run("""
                { "objects": [ { "id": "n", "type": "Number", "inputs": { "Number": [0, 0.25, 0.5, 0.75, 1.0] } },
                  { "id": "b", "type": "Graph Mapper", "inputs": { "Graph Mapper": {"from": "n.Number"} } },
                  { "id": "c", "type": "Graph Mapper", "inputs": { "Graph Mapper": {"from": "n.Number"} } } ],
                  "actions": [ {"menu": "b", "item": "Bipolarity"}, {"menu": "c", "item": "Curve Mapper"} ] }
                """);
            // Bipolarity mirrors one quadratic bias about the middle (at 0.25 the curve is met at s, where
            // 0.5s + 0.5s^2 = 0.5); the curve mapper starts as the diagonal.
            var s = (Math.Sqrt(5) - 1) / 2;
            var q = 1.5 * s * (1 - s) + s * s;
            Assert.Equal(new[] { 0, 0.5 - q / 2, 0.5, 0.5 + q / 2, 1 }, r.Numbers("b.Graph Mapper").Select(x => Math.Round(x, 9)), new Close());
            Assert.Equal(new[] { 0, 0.25, 0.5, 0.75, 1 }, r.Numbers("c.Graph Mapper").Select(x => Math.Round(x, 9)));
        }

        [Fact]
        public void CenterGivesEachOrAllBoxCentresAtTheChosenHeight()
        {
            const string inputs = """{ "Geometry": [{"box": [[0, 0, 0], [2, 2, 2]]}, {"line": [[0, 0, 0], [4, 0, 2]]}] }""";
            var each = One("Center", inputs);
            Assert.Equal(new[] { "{1, 1, 1}", "{2, 0, 1}" }, each.Values("c.Center"));
            Assert.Equal(Math.Sqrt(12), each.Numbers("c.Dimension")[0], 9);
            var all = One("Center", inputs, actions: """[ {"menu": "c", "item": "For All"}, {"menu": "c", "item": "Basement Center"} ]""");
            Assert.Equal(new[] { "{2, 1, 0}" }, all.Values("c.Center"));
        }

        [Fact]
        public void EvaluateRectangleTakesNormalisedCoordinates()
        {
            var r = One("Evaluate Rectangle", """{ "Rectangle": {"rectangle": [0, 0, 10, 4]}, "U": [0.5, 0.25], "V": 1 }""");
            Assert.Equal(new[] { "{5, 4, 0}", "{2.5, 4, 0}" }, r.Values("c.Point"));
        }

        [Fact]
        public void GridInRectangleLaysRowsOfPointsInSquareOrCompactCells()
        {
            var square = One("Grid In Rectangle", """{ "Rectangle": {"rectangle": [0, 0, 3, 2]}, "Size": 1 }""");
            Assert.Equal(new[] { "{0;0}", "{0;1}", "{0;2}" }, square.Paths("c.Points"));
            Assert.Equal(new[] { "{0, 1, 0}", "{1, 1, 0}", "{2, 1, 0}", "{3, 1, 0}" }, square.Values("c.Points", "{0;1}"));
            Assert.Equal(new[] { 0, 1 / 3.0, 2 / 3.0, 1 }, square.Numbers("c.U", "{0;1}"), new Close());
            // Exact size keeps the spacing and centres the rest: 2 cells of 1.2 over 3 start at 0.3.
            var exact = One("Grid In Rectangle", """{ "Rectangle": {"rectangle": [0, 0, 3, 1]}, "Size": 1.2 }""");
            Assert.Equal(0.3, double.Parse(exact.Values("c.Points", "{0;0}")[0].Trim('{', '}').Split(',')[0], CultureInfo.InvariantCulture), 9);
            var hex = One("Grid In Rectangle", """{ "Rectangle": {"rectangle": [0, 0, 4, 4]}, "Size": 1 }""", actions: """[ {"menu": "c", "item": "Compact"} ]""");
            Assert.Contains("c Message: Compact Grid", hex.Lines);
            // Alternate rows are shifted by half a cell.
            var rows = hex.Paths("c.Points").Select(p => hex.Values("c.Points", p)[0]).Take(2).ToArray();
            Assert.NotEqual(rows[0].Split(',')[0], rows[1].Split(',')[0]);
        }

        [Fact]
        public void GroupByAxisGathersLinesOnOneAxis()
        {
            var r = One("Group By Axis", """{ "Lines": [{"line": [[0, 0, 0], [1, 0, 0]]}, {"line": [[2, 0.01, 0], [3, 0.01, 0]]}, {"line": [[0, 1, 0], [0, 2, 0]]}], "Tolerance": 0.1 }""");
            Assert.Equal(new[] { 0.0, 1 }, r.Numbers("c.Indices", "{0;0}"));
            Assert.Equal(new[] { 2.0 }, r.Numbers("c.Indices", "{0;1}"));
            // Asked to overlap, the lines of an axis are chained from each one to those it overlaps;
            // a line alone on its axis is a chain of its own.
            var chained = One("Group By Axis", """{ "Lines": [{"line": [[0, 0, 0], [1, 0, 0]]}, {"line": [[0.5, 0, 0], [2, 0, 0]]}, {"line": [[0, 3, 0], [1, 3, 0]]}], "Tolerance": 0.1, "Overlapping": true }""");
            Assert.Equal(new[] { 0.0, 1 }, chained.Numbers("c.Indices", "{0;0;0}"));
            Assert.Equal(new[] { 2.0 }, chained.Numbers("c.Indices", "{0;1;0}"));
            // Lines 0 and 1 meet only through line 2, which overlaps both: one chain, written once.
            var bridged = One("Group By Axis", """{ "Lines": [{"line": [[0, 0, 0], [1, 0, 0]]}, {"line": [[2, 0, 0], [3, 0, 0]]}, {"line": [[0.5, 0, 0], [2.5, 0, 0]]}], "Overlapping": true }""");
            Assert.Equal(new[] { "{0;0;0}" }, bridged.Paths("c.Indices"));
            Assert.Equal(new[] { 0.0, 1, 2 }, bridged.Numbers("c.Indices"));
        }

        [Fact]
        public void ModularPointsSnapTheChosenCoordinatesToTheScope()
        {
            var r = One("Modular Points", $$"""{ "Point": [{{P(0.3, 0.6, 0.77)}}, {{P(1.1, -0.2)}}], "Scope": 0.25 }""",
                actions: """[ {"menu": "c", "item": "Z"} ]""");
            Assert.Equal(new[] { "{0.25, 0.5, 0.75}", "{1, -0.25, 0}" }, r.Values("c.Point"));
            Assert.Contains("c Message: XYZ", r.Lines);
        }

        [Fact]
        public void PlanarizeCurveFlattensOntoTheFittedPlane()
        {
            const string curves = """{ "Curve": [{"polyline": [[0, 0, 0], [1, 0, 0.1], [1, 1, 0], [0, 1, 0.1]]}, {"polyline": [[0, 0, 5], [1, 0, 5], [1, 1, 5.2]]}] }""";
            var each = One("Planarize Curve", curves);
            Assert.Equal(new[] { 0.05 }, each.Numbers("c.Deviation ").Take(1).Select(x => Math.Round(x, 9)));
            Assert.StartsWith("O{0.5, 0.5, 0.05}", each.Values("c.Plane")[0]);
            var all = One("Planarize Curve", curves, actions: """[ {"menu": "c", "item": "For All"} ]""");
            Assert.Equal("Curve {0, 0, 0.05} {1, 1, 0.05}", all.Values("c.Planar curve")[1]);
            // A line fits no plane of its own points: it stays as it is, on a plane through it.
            var line = One("Planarize Curve", """{ "Curve": [{"line": [[0, 0, 0], [1, 0, 1]]}] }""");
            Assert.Equal(new[] { "Curve {0, 0, 0} {1, 0, 1}" }, line.Values("c.Planar curve"));
            Assert.StartsWith("O{0.5, 0, 0.5}", line.Values("c.Plane")[0]);
        }

        [Fact]
        public void ShellFromGridBuildsEachKindOfShell()
        {
            const string grid = """{ "Points": {"{0;0}": [{"point": [0, 0, 0]}, {"point": [1, 0, 0]}, {"point": [2, 0, 0]}], "{0;1}": [{"point": [0, 1, 0]}, {"point": [1, 1, 1]}, {"point": [2, 1, 0]}], "{0;2}": [{"point": [0, 2, 0]}, {"point": [1, 2, 0]}, {"point": [2, 2, 0]}]} }""";
            string[] Mode(int m) => One("Shell From Grid", grid, $$"""{ "referenceAll": {{m}} }""").Values("c.Geometry");
            Assert.Equal(new[] { "Surface" }, Mode(0));
            Assert.Equal(new[] { "Mesh (V:9 F:4)" }, Mode(2));
            Assert.Equal(12, Mode(3).Length);
            Assert.Contains("Line {1, 0, 0} {1, 1, 1}", Mode(3));
            Assert.Equal(new[] { "Curve {0, 0, 0} {0, 0, 0}", "Curve {1, 0, 0} {1, 0, 0}", "Curve {0, 1, 0} {0, 1, 0}", "Curve {1, 1, 1} {1, 1, 1}" }, Mode(4));
            Assert.Equal(Enumerable.Repeat("Surface", 4), Mode(5));
        }

        [Fact]
        public void SweepsCarryTheSectionAlongTheRail()
        {
            var anchor = One("Anchor Sweep", """{ "Rail": {"line": [[0, 0, 0], [10, 0, 0]]}, "Section": {"rectangle": [-1, -1, 1, 1]}, "Point": {"point": [0, 0, 0]} }""");
            var box = ((GH_Brep)Goo<IGH_Goo>(anchor, "Fast_Sweep").Single()).Value.GetBoundingBox(true);
            Assert.Equal(10, box.Max.X - box.Min.X, 6);
            Assert.Equal(2, box.Max.Y - box.Min.Y, 6);
            // A vertical rail has no horizontal at right angles to it; the section keeps world X.
            double[] Size(Run r) { var b = Goo<GH_Brep>(r, "Fast_Sweep").Single().Value.GetBoundingBox(true); return new[] { b.Diagonal.X, b.Diagonal.Y, b.Diagonal.Z }.Select(x => Math.Round(x, 6)).ToArray(); }
            Assert.Equal(new[] { 2.0, 4, 10 }, Size(One("Anchor Sweep", """{ "Rail": {"line": [[0, 0, 0], [0, 0, 10]]}, "Section": {"rectangle": [-1, -2, 1, 2]}, "Point": {"point": [0, 0, 0]} }""")));
            Assert.Equal(new[] { 2.0, 4, 10 }, Size(One("Fast Sweep", """{ "Rail": {"line": [[0, 0, 0], [0, 0, 10]]}, "X": 2, "Y": 4 }""", actions: """[ {"menu": "c", "item": "Horizontal"} ]""")));
            string Fast(string actions) => $$"""{ "objects": [ { "id": "c", "type": "Fast Sweep", "inputs": { "Rail": [{"line": [[0, 0, 0], [10, 0, 0]]}, {"line": [[0, 0, 0], [0, 5, 0]]}], "X": 2, "Y": 1 } } ], "actions": {{actions}} }""";
            // With tasks and without, each rail gets a sweep 2 wide and 1 high.
            foreach (var r in new[] { new Run(Fast("[]")), new Run(Fast("""[ {"menu": "c", "item": "Parallel Computing"} ]""")) })
            {
                var sweeps = Goo<GH_Brep>(r, "Fast_Sweep").Select(b => b.Value.GetBoundingBox(true)).ToArray();
                Assert.Equal(2, sweeps.Length);
                Assert.Equal(new[] { 10.0, 2, 1 }, new[] { sweeps[0].Diagonal.X, sweeps[0].Diagonal.Y, sweeps[0].Diagonal.Z }.Select(x => Math.Round(x, 6)));
                Assert.Equal(new[] { 1.0, 2, 5 }, new[] { sweeps[1].Diagonal.X, sweeps[1].Diagonal.Y, sweeps[1].Diagonal.Z }.Select(x => Math.Round(x, 6)).OrderBy(x => x));
            }
        }

        [Fact]
        public void FitBoxFindsTheSmallestBoxOverTheMesh()
        {
            var r = One("Fit Box", """{ "Mesh": {"mesh": {"vertices": [[0, 0, 0], [4, 0, 0], [4, 2, 0], [0, 2, 0], [0, 0, 1], [4, 0, 1]], "faces": [[0, 1, 2, 3], [0, 1, 5, 4]]}} }""");
            var box = ((GH_Box)Goo<IGH_Goo>(r, "Box").Single()).Value;
            Assert.Equal(8, box.Volume, 6);
            Assert.StartsWith("O{2, 1, 0.5}", r.Values("c.Plane")[0]);
            // Every box flat along a flat mesh has no volume; the one of least area fits it.
            var flat = ((GH_Box)Goo<IGH_Goo>(One("Fit Box", """{ "Mesh": {"mesh": {"vertices": [[0, 0, 0], [4, 0, 0], [5, 2, 0], [1, 2, 0]], "faces": [[0, 1, 2, 3]]}} }"""), "Box").Single()).Value;
            Assert.Equal(new[] { 0.0, 2, 5 }, new[] { flat.X.Length, flat.Y.Length, flat.Z.Length }.Select(x => Math.Round(x, 6)).OrderBy(x => x));
        }

        [Fact]
        public void DirectionalCurveBendsTheLineAlongTheChosenAxis()
        {
            var r = One("Directional Curve", """{ "Line": {"line": [[0, 0, 0], [4, 0, 0]]}, "Plane": {"plane": {"origin": [0, 0, 0], "x": [1, 1, 0], "y": [-1, 1, 0]}}, "Direction": [1, -1] }""");
            Assert.Contains("c Message: Normal", r.Lines);
            var curves = Goo<GH_Curve>(r, "Curve").Select(c => c.Value).ToArray();
            Assert.All(curves, c => Assert.Equal(4, c.PointAtEnd.X, 9));
            // Leaving along the plane's x axis (half the line's projection on it) and arriving along
            // it again gives an S; the normal is square to the line, so that curve stays straight.
            Assert.True(curves[0].PointAt(curves[0].Domain.ParameterAt(0.25)).Y > 0.1);
            Assert.Equal(0, curves[1].PointAt(curves[1].Domain.ParameterAt(0.25)).Y, 9);
        }

        [Fact]
        public void GeometricCyclesFindTheRegionsOfACurveNetwork()
        {
            var r = One("Geometric Cycles", """
                { "Curves": [{"line": [[0, 0, 0], [0, 1, 0]]}, {"line": [[1, -1, 0], [1, 1, 0]]}, {"line": [[2, 0, 0], [2, 1, 0]]},
                  {"line": [[0, 0, 0], [2, 0, 0]]}, {"line": [[0, 1, 0], [2, 1, 0]]}] }
                """);
            // Two unit cells and the outline around them; the tail below them closes nothing. (The
            // kernel finds cycles by topology, so a larger grid, with several cycles of the
            // outline's length, can give any of them.)
            var areas = Goo<GH_Curve>(r, "Regions").Select(c => { c.Value.TryGetPolyline(out var p); return Math.Round(Area(p), 9); }).OrderBy(a => a);
            Assert.Equal(new[] { 1.0, 1, 2 }, areas);
        }

        private static double Area(Polyline p) => Math.Abs(Enumerable.Range(0, p.Count - 1).Sum(i => p[i].X * p[i + 1].Y - p[i + 1].X * p[i].Y)) / 2;

        [Fact]
        public void GeometricShadowCastsTheObjectsOntoTheScreenWhenComputed()
        {
            const string inputs = """{ "Emitter": {"point": [0, 0, 20]}, "Objects": [{"box": [[-1, -1, 1], [1, 1, 3]]}] }""";
            Assert.Empty(One("Geometric Shadow", inputs).Values("c.Shadow Boundary"));
            var r = One("Geometric Shadow", inputs, actions: """[ {"click": "c"} ]""");
            // The top edges outline the box from above; seen from z 20 they fall 20/17 out on z 0.
            var shadow = Goo<GH_Curve>(r, "Shadow Boundary").Select(c => c.Value).ToArray();
            Assert.Equal(4, shadow.Length);
            Assert.All(shadow, c => Assert.Equal(new[] { 20 / 17.0, 20 / 17.0, 0 },
                new[] { Math.Abs(c.PointAtStart.X), Math.Abs(c.PointAtStart.Y), c.PointAtStart.Z }, new Near(1e-6)));
            var near = One("Geometric Shadow", """{ "Emitter": {"point": [0, 0, 0]}, "Objects": [{"box": [[-1, -1, 1], [1, 1, 3]]}] }""", actions: """[ {"click": "c"} ]""");
            Assert.Contains("c Warning: Camera point must not be close to the screen !!!", near.Lines);
            // Automate is saved with the file and still computes once opened.
            var file = Path.Combine(Path.GetTempPath(), "shadow.ghx").Replace("\\", "/");
            var live = One("Geometric Shadow", inputs, actions: $$"""[ {"menu": "c", "item": "Automate!!"}, {"save": "{{file}}"}, {"open": "{{file}}"} ]""");
            Assert.Equal(4, live.Values("c.Shadow Boundary").Length);
        }

        [Fact]
        public void OverlayCutsEachShapeByTheShapesAfterIt()
        {
            var r = One("Overlay", """{ "Curves": [{"rectangle": [0, 0, 4, 4]}, {"rectangle": [2, 2, 6, 6]}] }""");
            var result = Goo<GH_Curve>(r, "Result").Select(c => c.Value).ToArray();
            Assert.Equal(2, result.Length);
            // The first square less the second is an L of area 12.
            Assert.True(result[0].TryGetPolyline(out var l));
            Assert.Equal(6, l.Count - 1);
            Assert.Equal(new BoundingBox(0, 0, 0, 4, 4, 0), result[0].GetBoundingBox(true));
        }
    }

    public class Near : System.Collections.Generic.IEqualityComparer<double>
    {
        private readonly double _tolerance;
        public Near(double tolerance) { _tolerance = tolerance; }
        public bool Equals(double a, double b) => Math.Abs(a - b) <= _tolerance;
        public int GetHashCode(double d) => 0;
    }
}
