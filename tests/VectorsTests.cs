using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.Goals;
using KangarooSolver;
using Rhino.Geometry;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Vectors tab: vector components, the fields and their tools, and the goals. A field's
    /// tensors are read through Display Tensors wired to it, as a user probes a field.
    /// </summary>
    public class VectorsTests
    {
        private static readonly Close Near = new Close();

        private static string P(double x, double y, double z = 0) => $$"""{"point": [{{x}}, {{y}}, {{z}}]}""";

        /// <summary>
        /// Reads only the text between the first '{' and the first '}', using the invariant culture
        /// so '.' is the decimal mark. "{-0.2, 0, 0.6}" gives [-0.2, 0, 0.6]; for a plane string
        /// "O{..} Z{..}" only the origin is read.
        /// </summary>
        private static double[] Vec(string s) =>
            s.Substring(s.IndexOf('{') + 1, s.IndexOf('}') - s.IndexOf('{') - 1).Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        /// <summary>The tensors at the points of the fields (by id) among the given objects, summed as a probe takes them.</summary>
        private static double[][] Tensors(string objects, string probed, params string[] points)
        {
            // Ids are split on commas with no trimming, so pass them as "m,g". Each id becomes one
            // wire into the probe's single Field input, and the probe sums them.
            var wires = string.Join(", ", probed.Split(',').Select(id => $$"""{"from": "{{id}}.Field"}"""));
            var r = new Run($$"""
                { "objects": [ {{objects}},
                  { "id": "probe", "type": "Display Tensors", "inputs": { "Field": [ {{wires}} ], "Point": [ {{string.Join(", ", points)}} ] } } ] }
                """);
            return r.Values("probe.Tensor").Select(Vec).ToArray();
        }

        /// <summary>
        /// Zip stops at the shorter array, so the lengths are checked first; otherwise a short
        /// result could pass. The tolerance is absolute and applies to each component.
        /// </summary>
        private static void Equal(double[] expected, double[] actual, double tolerance = 1e-9)
        {
            Assert.Equal(expected.Length, actual.Length);
            Assert.All(expected.Zip(actual, (e, a) => Math.Abs(e - a)), d => Assert.InRange(d, 0, tolerance));
        }

        [Fact]
        public void AttractorScoresPointsByTheirDistancesToMixedAttractors()
        {
            var r = new Run($$"""
                { "objects": [ { "id": "a", "type": "Attractor", "inputs": { "Points": [{{P(0, 0)}}, {{P(5, 0)}}, {{P(10, 0)}}],
                  "Attractors": [{{P(0, 1)}}, {"line": [[0, 5, 0], [10, 5, 0]]}, {"curve": {"degree": 1, "points": [[0, -5, 0], [10, -5, 0]]} },
                    {"mesh": {"vertices": [[-1, -1, 3], [11, -1, 3], [11, 1, 3], [-1, 1, 3]], "faces": [[0, 1, 2, 3]]} },
                    {"surface": [[0, 0, -4], [10, 0, -4], [10, 2, -4], [0, 2, -4]]}] } } ],
                  "actions": [ {"menu": "a", "item": "Tree Normalizer"}, {"preview": "a"} ] }
                """);
            // Distances 1, 5, 5, 3 and 4 from the first point give the highest score.
            var v = r.Numbers("a.Value");
            Assert.Equal(1, v[0], 9);
            Assert.Equal(0, v[2], 9);
            Assert.InRange(v[1], 0.28, 0.30);
            Assert.Contains("a Message: List", r.Lines);
            Assert.Equal(3, r.Lines.Count(l => l.StartsWith("a preview: DrawPoint 1 ControlPoint")));
            // A point on an attractor scores highest and leaves the others their range.
            var on = new Run($$"""{ "objects": [ { "id": "a", "type": "Attractor", "inputs": { "Points": [{{P(0, 0)}}, {{P(5, 0)}}, {{P(10, 0)}}], "Attractors": [{{P(0, 0)}}] } } ] }""").Numbers("a.Value");
            // Only the ends are fixed; the middle score is not checked here.
            Assert.Equal(new[] { 1.0, 0 }, new[] { on[0], on[2] });
        }

        [Fact]
        public void BionicAttractorRaisesEachStrengthToTheInverseDistance()
        {
            var r = new Run($$"""
                { "objects": [ { "id": "b", "type": "Bionic Attractor", "inputs": { "Points": [{{P(0, 0)}}, {{P(5, 0)}}, {{P(10, 0)}}],
                  "Attractor": [{{P(0, 1)}}, {{P(10, 1)}}], "Strength": [0.2, 0.8] } } ] }
                """);
            double Score(double d0, double d1) => Math.Pow(Math.Pow(0.2, -10), 1 / d0) * Math.Pow(Math.Pow(0.8, -10), 1 / d1);
            // The middle point is √26 from both attractors, and each end point is 1 from one
            // attractor and √101 from the other.
            var s = new[] { Score(1, Math.Sqrt(101)), Score(Math.Sqrt(26), Math.Sqrt(26)), Score(Math.Sqrt(101), 1) };
            // Scores are min-max scaled, so the lowest maps to 0 and the highest to 1.
            Assert.Equal(s.Select(x => (x - s.Min()) / (s.Max() - s.Min())), r.Numbers("b.Value"), Near);
        }

        [Fact]
        public void BulgeMovesThePlaneByItsSourcesInEachConstrainMode()
        {
            string Bulge(int mode, string extra = "") =>
                $$"""{ "id": "b{{mode}}", "type": "Bulge", "inputs": { "Plane": {"plane": {"origin": [0, 0, 0], "x": [1, 0, 0], "y": [0, 1, 0]} }, "Source": [{{P(1, 0, -1)}}, {{P(-1, 0, -1)}}], "Strength": [0.8, 0.4], "Constrain": {{mode}}{{extra}} } }""";
            var r = new Run($$"""{ "objects": [ {{Bulge(0)}}, {{Bulge(1)}}, {{Bulge(2, ", \"Project\": false")}}, {{Bulge(3)}}, {{Bulge(4)}} ] }""");
            // Each source pushes by strength / distance along its offset: (-0.4, 0, 0.4) + (0.2, 0, 0.2).
            Assert.Equal(new[] { "{-0.2, 0, 0.6}" }, r.Values("b0.Vector"));
            // The origin moves by the vector, and Z is its unit: (-0.2, 0, 0.6) / √0.4 = (-0.316,
            // 0, 0.949).
            Assert.Equal(new[] { "O{-0.2, 0, 0.6} Z{-0.316227766, 0, 0.9486832981}" }, r.Values("b0.Result Plane"));
            // Mode 1 keeps only the part of the vector lying in the plane.
            Assert.Equal(new[] { "{-0.2, 0, 0}" }, r.Values("b1.Vector"));
            // With Project off, mode 2 puts the vector's whole length √0.4 = 0.632 along the plane
            // normal.
            Assert.Equal(new[] { "{0, 0, 0.632455532}" }, r.Values("b2.Vector"));
            Assert.Contains("b2 Message: Normal (Z) +", r.Lines);
            Assert.Equal(new[] { "{-0.2, 0, 0}" }, r.Values("b3.Vector"));
            // Mode 4 leaves the plane where it was.
            Assert.Equal(new[] { "O{0, 0, 0} Z{0, 0, 1}" }, r.Values("b4.Result Plane"));
        }

        [Fact]
        public void MetaVectorsComeFromUnitVectorsOrFromPicksAndPickTheClosestElement()
        {
            var r = new Run($$"""
                { "objects": [
                  { "id": "c", "type": "Construct Meta-Vector", "inputs": { "Vector": [{"vector": [2, 0, 0]}, {"vector": [0, 3, 0]}], "IsAxis": true } },
                  { "id": "m", "type": "MetaVector" },
                  { "id": "s", "type": "Similar Vectors", "inputs": { "MetaVector": {"from": "c.MetaVector"}, "Vector": [{"vector": [1, 0.2, 0]}, {"vector": [0.1, -2, 0]}] } },
                  { "id": "p", "type": "Similar Vectors", "inputs": { "MetaVector": {"from": "m.MetaVector"}, "Vector": [{"vector": [0.1, -2, 0]}] } } ],
                  "picks": [ {{P(0, 0)}}, {{P(2, 0)}}, "Unit_Y", null ],
                  "actions": [ {"menu": "m", "item": "Set one MetaVector"} ] }
                """);
            // With IsAxis set, the two input vectors become four elements.
            Assert.Equal(new[] { "MetaVector with 4 elements" }, r.Values("c.MetaVector"));
            Assert.Equal(new[] { 0.0, 3 }, r.Numbers("s.Index"));
            // Selected elements come out at unit length. The (0, -1, 0) at index 3 shows that
            // reversed directions are among the elements.
            Assert.Equal(new[] { "{1, 0, 0}", "{0, -1, 0}" }, r.Values("s.Selected"));
            // Each input is projected on its element: (1, 0.2, 0)·x = 1 and (0.1, -2, 0)·(-y) = 2.
            Assert.Equal(new[] { "{1, 0, 0}", "{0, -2, 0}" }, r.Values("s.Project"));
            // The picked vectors: (2, 0, 0) clicked from the origin, then the Unit_Y option.
            Assert.Equal(new[] { "MetaVector with 2 elements" }, r.Values("m.MetaVector"));
            // The picked vector keeps its length of 2 and is not unitized.
            Assert.Equal(new[] { "{2, 0, 0}" }, r.Values("p.Selected"));
            // The dot product 2 * 0.1 = 0.2, along x.
            Assert.Equal(new[] { "{0.2, 0, 0}" }, r.Values("p.Product"));
            // With nothing picked the prompt is cancelled and sets no data.
            var cancelled = new Run("""{ "objects": [ { "id": "m", "type": "MetaVector" } ], "actions": [ {"menu": "m", "item": "Set one MetaVector"} ] }""");
            Assert.Empty(cancelled.Values("m.MetaVector"));
        }

        [Fact]
        public void PlaneByLineTakesTheLineAsTheNamedAxis()
        {
            // By default the line runs along world X from (1, 1, 0) to (3, 1, 0).
            string Plane(string id, int axis, string to = "3, 1, 0") => $$"""{ "id": "{{id}}", "type": "Plane By Line", "inputs": { "Line": {"line": [[1, 1, 0], [{{to}}]]}, "Axis": {{axis}} } }""";
            var r = new Run($$"""{ "objects": [ {{Plane("x", 0)}}, {{Plane("y", 1)}}, {{Plane("z", 2)}}, {{Plane("n", 5)}}, {{Plane("v", 0, "1, 1, 2")}} ] }""");
            Assert.Equal(new[] { "O{1, 1, 0} Z{0, 0, 1}" }, r.Values("x.Plane"));
            Assert.Equal(new[] { "O{1, 1, 0} Z{0, 0, 1}" }, r.Values("y.Plane"));
            Assert.Equal(new[] { "O{1, 1, 0} Z{1, 0, 0}" }, r.Values("z.Plane"));
            // Axis 5 lies past 0..2; the plane then faces against the line and reports -Z.
            Assert.Equal(new[] { "O{1, 1, 0} Z{-1, 0, 0}" }, r.Values("n.Plane"));
            Assert.Contains("n Message: -Z", r.Lines);
            // A vertical line still makes a plane, facing world X.
            Assert.Equal(new[] { "O{1, 1, 0} Z{1, 0, 0}" }, r.Values("v.Plane"));
        }

        [Fact]
        public void ProjectOnVectorKeepsTheSignedProjectionAndItsPositivePart()
        {
            var r = new Run("""
                { "objects": [ { "id": "p", "type": "Project On Vector", "inputs": { "Vector": [{"vector": [3, 4, 0]}, {"vector": [-3, 4, 0]}], "Direction": {"vector": [2, 0, 0]} } },
                  { "id": "q", "type": "Project On Vector", "inputs": { "Vector": {"vector": [3, 4, 0]}, "Direction": {"vector": [1, 0, 0]}, "Radius (Optional)": 1 } } ] }
                """);
            // The signed projections of both vectors come first, then their positive parts, with
            // the negative one clamped to zero. The length of Direction does not scale the result.
            Assert.Equal(new[] { "{3, 0, 0}", "{-3, 0, 0}", "{3, 0, 0}", "{0, 0, 0}" }, r.Values("p.Vector"));
            // A radius scales the projection by the cosine to its power: 3 * 0.6.
            Assert.Equal("{1.8, 0, 0}", r.Values("q.Vector")[0]);
        }

        [Fact]
        public void RadarVectorSumsTheSharpenedProjectionsOfTheElements()
        {
            var r = new Run("""
                { "objects": [ { "id": "c", "type": "Construct Meta-Vector", "inputs": { "Vector": [{"vector": [1, 0, 0]}, {"vector": [0, 1, 0]}] } },
                  { "id": "r", "type": "Radar Vector", "inputs": { "MetaVector": {"from": "c.MetaVector"}, "Number": 8, "Coefficient": 1 } } ] }
                """);
            var v = r.Values("r.Vectors").Select(Vec).ToArray();
            Assert.Equal(8, v.Length);
            Equal(new[] { 1.0, 0, 0 }, v[0]);
            // At 45 degrees each element gives cos^3 = 0.354, so the sum is 0.707 along the diagonal.
            Equal(new[] { 0.5, 0.5, 0 }, v[1]);
            // At 180 degrees the x element's projection is negative and the y element's is zero.
            // The expected zero shows that negative projections add nothing.
            Equal(new[] { 0.0, 0, 0 }, v[4]);
        }

        [Fact]
        public void TranslatedPlaneMovesAlongItsOwnAxes()
        {
            var r = new Run("""
                { "objects": [ { "id": "t", "type": "Translated Plane", "inputs": { "Plane": {"plane": {"origin": [0, 0, 0], "x": [0, 1, 0], "y": [-1, 0, 0]}},
                  "X Amount": [1, 2], "Y Amount": 3, "Z Amount": 1 } } ] }
                """);
            // The plane's x is world Y and its y is world -X. X 1 → (0, 1, 0), Y 3 → (-3, 0, 0), Z
            // 1 → (0, 0, 1). The single Y and Z amounts are reused for both X amounts.
            Assert.Equal(new[] { "O{-3, 1, 1} Z{0, 0, 1}", "O{-3, 2, 1} Z{0, 0, 1}" }, r.Values("t.Plane"));
        }

        [Fact]
        public void EffectiveVectorsWeighTheAttractorsByDistance()
        {
            var r = new Run($$"""
                { "objects": [
                  { "id": "e", "type": "Eponential Effective Vectors", "inputs": { "Points": {{P(0, 0)}}, "Attractors": [{{P(1, 0)}}, {{P(0, 4)}}], "Radius": 2 } },
                  { "id": "g", "type": "Gaussian Effective Vectors", "inputs": { "Points": {{P(0, 0)}}, "Attractors": [{{P(1, 0)}}, {{P(0, 3)}}, {{P(0, 0)}}], "Distance": 4 } } ] }
                """);
            // 1 / d^2 along each offset.
            Assert.Equal(new[] { "{1, 0, 0}", "{0, 0.0625, 0}" }, r.Values("e.Vectors"));
            // The largest attractor distance is 4; a Radius of 2 does not cap it.
            Assert.Equal(new[] { 4.0 }, r.Numbers("e.Max-D"));
            // The mean of the two lengths: (1 + 0.0625) / 2.
            Assert.Equal(new[] { 0.53125 }, r.Numbers("e.Mean-V"));
            // exp(-(2d/D)^2) along each unit offset.
            var g = r.Values("g.Vector").Select(Vec).ToArray();
            // With D = 4: d = 1 gives (2/4)² = 0.25, and d = 3 gives (6/4)² = 2.25.
            Equal(new[] { Math.Exp(-0.25), 0, 0 }, g[0]);
            Equal(new[] { 0, Math.Exp(-2.25), 0 }, g[1]);
            // An attractor on the base point gives no direction.
            Equal(new[] { 0.0, 0, 0 }, g[2]);
        }

        [Fact]
        public void GaussianEffectFieldPullsTowardItsPointWithAGaussianFalloff()
        {
            var t = Tensors("""{ "id": "f", "type": "Gaussian Effect Field", "inputs": { "Point": {"point": [0, 0, 0]}, "Distance": 4, "Charge": 2 } }""", "f", P(1, 1), P(3, 0), P(0, 0));
            // At (1, 1), d = √2 and (2√2/4)² = 0.5. Charge 2 points toward the field's point,
            // split over both axes by 1/√2.
            var w = 2 * Math.Exp(-0.5) / Math.Sqrt(2);
            Equal(new[] { -w, -w, 0 }, t[0]);
            Equal(new[] { -2 * Math.Exp(-2.25), 0, 0 }, t[1]);
            // On the point itself there is no direction, so no force.
            Equal(new[] { 0.0, 0, 0 }, t[2]);
        }

        [Fact]
        public void MonotoneFieldGivesItsVectorEverywhereAndFieldsMergeBySumming()
        {
            const string mono = """{ "id": "m", "type": "Monotone Field", "inputs": { "Vector": {"vector": [1, 0, 2]} } }""";
            Equal(new[] { 1.0, 0, 2 }, Tensors(mono, "m", P(50, -7, 3))[0]);
            var t = Tensors(mono + ", " + Gauss, "m,g", P(1, 1));
            var w = Math.Exp(-0.5) / Math.Sqrt(2);
            // Gauss has no Charge, yet its share is exp(-0.5) / √2 on each axis at (1, 1), the
            // same as a charge of 1.
            Equal(new[] { 1 - w, -w, 2 }, t[0]);
        }

        [Fact]
        public void DragFieldPushesAlongItsLineWithAGaussianFalloff()
        {
            var t = Tensors("""{ "id": "d", "type": "Drag Field", "inputs": { "Line": {"line": [[0, 0, 0], [0, 2, 0]]}, "Radius": 4 } }""", "d", P(1, 1), P(0, 0));
            // The push is the line vector (0, 2, 0) weighed by exp(-(2d/4)²). Here d = √2 is
            // measured from the start (0, 0, 0), since the start itself gets the full vector.
            Equal(new[] { 0, 2 * Math.Exp(-0.5), 0 }, t[0]);
            Equal(new[] { 0.0, 2, 0 }, t[1]);
        }

        [Fact]
        public void CurveFieldsFlowAlongPushFromAndBendTowardTheirCurves()
        {
            var t = Tensors("""
                { "id": "a", "type": "Curve Along Field", "inputs": { "Curve": {"line": [[0, 0, 0], [10, 0, 0]]}, "Distance": 4, "Charge": 2 } },
                { "id": "o", "type": "On-Curve Field", "inputs": { "Curve": {"line": [[0, 0, 0], [0, 10, 0]]}, "Distance": 4, "Charge": 1 } },
                { "id": "c", "type": "Curvature Field", "inputs": { "Curve": {"circle": {"center": [20, 0, 0], "radius": 5}}, "Distance": 4, "Charge": 1 } }
                """, "a,o,c", P(1, 1));
            // Along: the unit tangent; on-curve: away from the line; both weigh by exp(-(2d/4)^2) at
            // distance 1. The circle is too far to count.
            var g = Math.Exp(-0.25);
            Equal(new[] { 2 * g + g, 0, 0 }, t[0], 1e-6);
        }

        [Fact]
        public void RadioFieldBeamsAlongEachMetaVectorElement()
        {
            var t = Tensors("""
                { "id": "c", "type": "Construct Meta-Vector", "inputs": { "Vector": [{"vector": [1, 0, 0]}] } },
                { "id": "r", "type": "Radio Field", "inputs": { "Point": {"point": [0, 0, 0]}, "MetaVector": {"from": "c.MetaVector"}, "Attenuation": 2, "Span": 5 } }
                """, "r", P(1, 1), P(-1, 1));
            // Radially out from the source, weighed by cos^2 = 0.5 and exp(-(2*sqrt2/5)^2); nothing behind the beam.
            var w = 0.5 * Math.Exp(-8.0 / 25) / Math.Sqrt(2);
            Equal(new[] { w, w, 0 }, t[0]);
            Equal(new[] { 0.0, 0, 0 }, t[1]);
        }

        [Fact]
        public void NoiseFieldIsSeededByItsPlaceOnTheCanvas()
        {
            // The seed comes from the pivot; the second object stands 200 units to the right. A
            // double-click re-bases on the same place, so it leaves the field as it was.
            const string probe = """{ "id": "probe", "type": "Display Tensors", "inputs": { "Field": {"from": "n.Field"}, "Point": {"point": [0.3, 0.7, 0.2]} } }""";
            const string noise = """{ "id": "n", "type": "Noise Field", "inputs": { "Scale": 1 } }""";
            var first = new Run($$"""{ "objects": [ {{noise}}, {{probe}} ] }""").Values("probe.Tensor");
            var again = new Run($$"""{ "objects": [ {{noise}}, {{probe}} ], "actions": [ {"doubleclick": "n"} ] }""").Values("probe.Tensor");
            // Listing the probe first makes the noise field the second object on the canvas.
            var moved = new Run($$"""{ "objects": [ {{probe}}, {{noise}} ] }""").Values("probe.Tensor");
            Assert.Equal(first, again);
            Assert.NotEqual(first, moved);
            // If all three tensors were zero, the two comparisons above would say nothing about
            // the seed.
            Assert.NotEqual("{0, 0, 0}", first[0]);
        }

        [Fact]
        public void SurfaceCurvatureFieldFollowsTheNormalByTheCurvature()
        {
            // A twisted ruled surface has negative Gaussian curvature, so the linear tensity points against the normal.
            var t = Tensors("""{ "id": "s", "type": "Surface Curvature Field", "inputs": { "Surface": {"surface": [[0, 0, 0], [10, 0, 0], [10, 10, 5], [0, 10, 0]]}, "Distance": 5 } }""", "s", P(1, 1, 0));
            Assert.InRange(t[0][2], -0.003, -0.002);
            // The same corners on a flat quad give no curvature and so no tensor.
            var flat = Tensors("""{ "id": "s", "type": "Surface Curvature Field", "inputs": { "Surface": {"surface": [[0, 0, 0], [10, 0, 0], [10, 10, 0], [0, 10, 0]]}, "Distance": 5 } }""", "s", P(1, 1, 0));
            Equal(new[] { 0.0, 0, 0 }, flat[0]);
        }

        [Fact]
        public void TrapFieldsPullTowardTheirElementWithinTheEffectiveDistance()
        {
            string Trap(string id, string element) => $$"""{ "id": "{{id}}", "type": "Trap Field", "inputs": { "Element": {{element}}, "Effective-Distance": 10, "Space-Range": 1 } }""";
            double[] At(string element, string point) => Tensors(Trap("t", element), "t", point)[0];
            // Distances to the elements: point 5, curve 4, plane 2, mesh 3, surface 3.
            var point = At(P(0, 0), P(3, 4));
            var curve = At("""{"line": [[0, 5, 0], [10, 5, 0]]}""", P(3, 1));
            var plane = At("""{"plane": {"origin": [0, 0, -2], "x": [1, 0, 0], "y": [0, 1, 0]}}""", P(1, 1));
            var mesh = At("""{"mesh": {"vertices": [[-10, -10, 3], [10, -10, 3], [10, 10, 3], [-10, 10, 3]], "faces": [[0, 1, 2, 3]]}}""", P(1, 1));
            var surface = At("""{"surface": [[-10, -10, -3], [10, -10, -3], [10, 10, -3], [-10, 10, -3]]}""", P(1, 1));
            // Past the space range the pull is the unit Gaussian of (d - 1) / (10 - 1) toward the element.
            double G(double d) => Math.Exp(-4 * Math.Pow((d - 1) / 9, 2));
            Equal(new[] { -0.6 * G(5), -0.8 * G(5), 0 }, point);
            Equal(new[] { 0, G(4), 0 }, curve, 1e-6);
            Equal(new[] { 0, 0, -G(2) }, plane);
            Equal(new[] { 0, 0, G(3) }, mesh);
            Equal(new[] { 0, 0, -G(3) }, surface, 1e-6);
            // Beyond the effective distance nothing; another type of element is refused.
            Equal(new[] { 0.0, 0, 0 }, At(P(0, 0), P(30, 0)));
            var r = new Run("""{ "objects": [ { "id": "t", "type": "Trap Field", "inputs": { "Element": 5 } } ] }""");
            // Trap Field reports a wrong element as a Suggestion, while the projector and wiper
            // report it as an Error.
            Assert.Contains(r.Lines, l => l.StartsWith("t Suggestion: Implement a correct object"));
        }

        /// <summary>
        /// These shared objects fix the ids g and m, so no other object in a test that uses them
        /// may take those ids. Gauss sets no Charge.
        /// </summary>
        private const string Gauss = """{ "id": "g", "type": "Gaussian Effect Field", "inputs": { "Point": {"point": [0, 0, 0]}, "Distance": 4 } }""";
        private const string Mono = """{ "id": "m", "type": "Monotone Field", "inputs": { "Vector": {"vector": [1, 0, 0]} } }""";

        [Fact]
        public void DisplayFieldDrawsAnArrowPerGridPointInTheChosenColours()
        {
            var r = new Run($$"""
                { "objects": [ {{Gauss}}, { "id": "d", "type": "Display Field", "inputs": { "Field": {"from": "g.Field"}, "Rectangle": {"rectangle": [-1, -1, 1, 1]}, "Size": 1 } } ],
                  "actions": [ {"preview": "d"}, {"menu": "d", "item": "Direction"}, {"preview": "d"}, {"menu": "d", "item": "Solid"}, {"preview": "d"} ] }
                """);
            var arrows = r.Lines.Where(l => l.StartsWith("d preview: DrawLineArrow")).ToArray();
            // Three passes over the same arrows; the centre point has no tensor and no arrow.
            Assert.Equal(0, arrows.Length % 3);
            var n = arrows.Length / 3;
            Assert.InRange(n, 4, 12);
            // Before a colour mode is chosen, the arrows of the first pass do not all share one
            // colour.
            Assert.True(arrows.Take(n).Select(l => l.Split('#')[1]).Distinct().Count() > 1);
            // The Solid pass draws every arrow in a single colour.
            Assert.All(arrows.Skip(2 * n), l => Assert.EndsWith("#FF8B0000", l));
            Assert.Contains("d Message: UniColor", r.Lines);
        }

        [Fact]
        public void BoosterAndRotatorReshapeTheBaseFieldByOtherFields()
        {
            const string tools = """
                { "id": "z", "type": "Monotone Field", "inputs": { "Vector": {"vector": [0, 0, 1]} } },
                { "id": "b", "type": "Field Booster", "inputs": { "Field": {"from": "m.Field"}, "Booster": {"from": "g.Field"}, "Boost": 2 } },
                { "id": "r", "type": "Rotate Field", "inputs": { "Field": {"from": "m.Field"}, "Axis": {"from": "z.Field"}, "Rotary": {"from": "m.Field"}, "Factor ": 1.5707963267948966 } }
                """;
            var objects = string.Join(", ", Gauss, Mono, tools);
            // The base length plus the booster's length squared: 1 + exp(-0.5)^2.
            Equal(new[] { 1 + Math.Exp(-1), 0, 0 }, Tensors(objects, "b", P(1, 1))[0]);
            // A quarter turn about z: the rotary field's length 1 times the factor.
            Equal(new[] { 0.0, 1, 0 }, Tensors(objects, "r", P(1, 1))[0]);
        }

        [Fact]
        public void FieldProjectorProjectsOnEachKindOfDatum()
        {
            string Projector(string id, string datum, bool absolute = false) =>
                $$"""{ "id": "{{id}}", "type": "Field Projector", "inputs": { "Field": {"from": "g.Field"}, "Datum": {{datum}}, "Absolute": {{(absolute ? "true" : "false")}} } }""";
            const string plane = """{"plane": {"origin": [0, 0, 0], "x": [1, 0, 0], "y": [0, 0, 1]}}""";
            var objects = string.Join(", ", Gauss, Mono,
                """{ "id": "c", "type": "Construct Meta-Vector", "inputs": { "Vector": [{"vector": [1, 0, 0]}, {"vector": [0, 1, 0]}] } }""",
                Projector("pl", plane), Projector("pa", plane, true),
                Projector("s", """{"surface": [[-5, -5, 1], [5, -5, 1], [5, 5, 1], [-5, 5, 1]]}"""),
                Projector("me", """{"mesh": {"vertices": [[-5, -5, 1], [5, -5, 1], [5, 5, 1], [-5, 5, 1]], "faces": [[0, 1, 2, 3]]}}"""),
                Projector("mv", """{"from": "c.MetaVector"}""", true), Projector("f", """{"from": "m.Field"}"""));
            double[] At(string id) => Tensors(objects, id, P(2, 0.5, 1))[0];
            // Gauss at (2, 0.5, 1): d² = 5.25, so the weight is exp(-5.25 / 4) = 0.2691. Spread
            // over d = 2.2913, that is 0.1175 per unit of offset, pointing toward the origin.
            double[] g = { -0.2349301935, -0.0587325484, -0.1174650968 };
            // In place: the tensor loses its part along the datum's normal.
            Equal(new[] { g[0], 0, g[2] }, At("pl"));
            // Absolute: the tensor is taken at the projected point (2, 0, 1) first.
            var a = Math.Exp(-(5.0 / 4)) / Math.Sqrt(5);
            Equal(new[] { -2 * a, 0, -a }, At("pa"));
            Equal(new[] { g[0], g[1], 0 }, At("s"));
            Equal(new[] { g[0], g[1], 0 }, At("me"));
            // A meta-vector keeps the element nearest in direction; a field datum is taken as one.
            Equal(new[] { 0, g[1], 0 }, At("mv"));
            // The field datum m is the unit x everywhere, so the whole length of g is laid along
            // x.
            var length = Math.Sqrt(g.Sum(x => x * x));
            Equal(new[] { length, 0, 0 }, At("f"));
            var wrong = new Run("""{ "objects": [ { "id": "m", "type": "Monotone Field" }, { "id": "p", "type": "Field Projector", "inputs": { "Field": {"from": "m.Field"}, "Datum": 3 } } ] }""");
            Assert.Contains(wrong.Lines, l => l.StartsWith("p Error: Implement a correct object"));
        }

        [Fact]
        public void FieldWiperWeakensTheBaseFieldNearItsElements()
        {
            const string wiper = """{ "id": "w", "type": "Field Wiper", "inputs": { "Field": {"from": "m.Field"}, "Element": [{"point": [1, 1, 0]}], "Distance": [3] } }""";
            var t = Tensors(Mono + ", " + wiper, "w", P(2, 0.5, 1), P(9, 0, 0));
            // The point trap's pull at 1.5 of 3 is exp(-1), so 1 - exp(-1) of the base is kept.
            Equal(new[] { 1 - Math.Exp(-1), 0, 0 }, t[0]);
            // (9, 0, 0) is over 8 units from the wiper's point, past its distance of 3, so the
            // base is kept whole.
            Equal(new[] { 1.0, 0, 0 }, t[1]);
            var wrong = new Run("""{ "objects": [ { "id": "m", "type": "Monotone Field" }, { "id": "w", "type": "Field Wiper", "inputs": { "Field": {"from": "m.Field"}, "Element": [7] } } ] }""");
            Assert.Contains(wrong.Lines, l => l.StartsWith("w Error: Implement a correct object"));
        }

        [Fact]
        public void FieldContourTracesWhereTheFieldReachesEachValue()
        {
            var r = new Run($$"""
                { "objects": [ {{Gauss}}, { "id": "c", "type": "Field Contour", "inputs": { "Field": {"from": "g.Field"}, "Section": {"rectangle": [-5, -5, 5, 5]}, "Value": [0.5], "Size": 0.5 } } ],
                  "actions": [ {"menu": "c", "item": "Polyline Curve"} ] }
                """);
            // exp(-(2r/4)^2) = 0.5 at r = 1.665; the centre, where the field vanishes, gives a small loop too.
            var start = Vec(r.Values("c.Contour")[0]);
            Assert.InRange(Math.Sqrt(start[0] * start[0] + start[1] * start[1]), 1.6, 1.72);
            Assert.Contains("c Message: Polyline", r.Lines);
        }

        [Fact]
        public void TransformAndTraverseStepGeometryThroughTheField()
        {
            var r = new Run($$"""
                { "objects": [ {{Mono}},
                  { "id": "x", "type": "Transform By Field", "inputs": { "Field": {"from": "m.Field"}, "Force": 0.5, "Iteration": 4, "Geometry": [{{P(0, 0)}},
                    {"curve": {"degree": 2, "points": [[0, 0, 0], [1, 1, 0], [2, 0, 0]]} }, {"mesh": {"vertices": [[0, 0, 0], [1, 0, 0], [1, 1, 0]], "faces": [[0, 1, 2]]} },
                    {"twistedbox": [[0, 0, 0], [1, 0, 0], [1, 1, 0], [0, 1, 0], [0, 0, 1], [1, 0, 1], [1, 1, 1], [0, 1, 1]]}] } },
                  { "id": "t", "type": "Traverse On Field", "inputs": { "Field": {"from": "m.Field"}, "Point": {{P(1, 1)}}, "Charge": 0.5, "Iteration": 4 } } ],
                  "actions": [ {"preview": "x"}, {"menu": "t", "item": "Polyline Curve"} ] }
                """);
            // Four steps of half the unit x field move everything by 2 along x.
            Assert.Equal(new[] { "{2, 0, 0}", "Mesh (V:3 F:1)", "Curve {2, 0, 0} {4, 0, 0}", "Twisted Box {2, 0, 0} {3, 1, 1}" }, r.Values("x.Geometry"));
            Assert.Contains("x preview: DrawMeshWires 1 v8 #FF8B0000", r.Lines);
            // Four steps of 0.5 along x take the start (1, 1, 0) to (3, 1, 0).
            Assert.Equal(new[] { "Curve {1, 1, 0} {3, 1, 0}" }, r.Values("t.Curve"));
            Assert.Contains("t Message: Polyline", r.Lines);
        }

        [Fact]
        public void SigmoidGraphMapsThroughTheGraphMapperAndIsKeptOnSaving()
        {
            // Backslashes in a Windows temp path would be read as escapes inside the JSON string,
            // so they are turned into forward slashes.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "graph.ghx").Replace("\\", "/");
            var r = new Run($$"""
                { "objects": [ { "id": "n", "type": "Number", "inputs": { "Number": [0, 0.25, 0.5, 0.75, 1] } },
                  { "id": "g", "type": "Graph Mapper", "inputs": { "Graph Mapper": {"from": "n.Number"} } } ],
                  "actions": [ {"menu": "g", "item": "Sigmoid-Logits"}, {"save": "{{file}}"}, {"open": "{{file}}"} ] }
                """);
            // These values are read after the file is saved and opened again, so they show that
            // the Sigmoid-Logits choice survives a save.
            var v = r.Numbers("g.Graph Mapper");
            Assert.Equal(new[] { 0, 0.5, 1 }, new[] { v[0], v[2], v[4] }.Select(x => Math.Round(x, 9)));
            // The logit curve is symmetric about the middle and flattens toward it.
            Assert.Equal(1, v[1] + v[3], 9);
            Assert.InRange(v[1], 0.4, 0.49);
        }

        [Fact]
        public void GoalsMoveTheirParticlesTowardTheirTargets()
        {
            List<Particle> Particles(params Point3d[] p) => p.Select(x => new Particle(x)).ToList();
            void Run(GoalObject goal)
            {
                // Goal index i maps to particle i, and the particles start at the goal's own
                // positions, so each Move is measured from the goal's starting state.
                goal.PIndex = Enumerable.Range(0, goal.PPos.Length).ToArray();
                goal.Calculate(Particles(goal.PPos));
            }
            var x = new GH_Field();
            x.Elements.Add(new Heteroptera.Components.Vectors.B.Field_Monotone(new Vector3d(1, 0, 0)));

            var trap = new Trap(new Line(0, 0, 0, 4, 0, 0), 2, 1, 2, 100);
            Run(trap);
            Assert.Equal(new[] { new Vector3d(2, 0, 0), new Vector3d(-2, 0, 0) }, trap.Move);
            Assert.Equal(new[] { 1.0, 1 }, trap.Weighting);

            var force = new Field_Force(x, Point3d.Origin, 0.5, Grasshopper.Kernel.GH_DifferentialSolver.RungeKutta, 1);
            Run(force);
            Assert.Equal(new Vector3d(0.5, 0, 0), force.Move[0]);

            var align = new Field_Align(x, new Line(0, 0, 0, 0, 2, 0), 1, true);
            Run(align);
            // The edge turns to run from its first end to its second along the field.
            Assert.Equal(new[] { new Vector3d(-0.1, 0.1, 0), new Vector3d(0.1, -0.1, 0) }, align.Move.Select(v => new Vector3d(Math.Round(v.X, 9), Math.Round(v.Y, 9), 0)));
            // Without direction an edge leaning against the field turns to the nearer, reversed way.
            var axis = new Field_Align(x, new Line(0, 0, 0, -3, 4, 0), 1, false);
            Run(axis);
            Assert.Equal(new[] { new Vector3d(0.1, 0.2, 0), new Vector3d(-0.1, -0.2, 0) }, axis.Move.Select(v => new Vector3d(Math.Round(v.X, 9), Math.Round(v.Y, 9), 0)));

            var angle = new Angle(0, new Line(0, 0, 0, 1, 0, 0), Vector3d.ZAxis, 0, 1);
            Run(angle);
            Assert.Equal(new[] { new Vector3d(0.5, 0, 0), new Vector3d(-0.5, 0, 0) }, angle.Move);

            var erect = new Errection(new[] { new Point3d(0, 0, 0), new Point3d(1, 1, 0), new Point3d(2, 0, 0) }, 1, 0);
            Run(erect);
            Assert.Equal(new Vector3d(0, -0.1, 0), erect.Move[1]);
            Assert.Equal(new Vector3d(0, 0.1, 0), erect.Move[0]);
        }
    }
}
