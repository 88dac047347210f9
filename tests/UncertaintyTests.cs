using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Uncertainty tab. Objects sit at pivot (200k, 0), so a Random_Component's seed is
    /// (int)(200k * 43) ^ 0: 0 for the first object, 8600 for the second.
    /// </summary>
    public class UncertaintyTests
    {
        /// <summary>
        /// A single object with id "c" at the first position, so its position seed is 0.
        /// </summary>
        private static Run One(string type, string inputs, string values = "{}", string actions = "[]") =>
            new Run($$"""{ "objects": [ { "id": "c", "type": "{{type}}", "inputs": {{inputs}}, "values": {{values}} } ], "actions": {{actions}} }""");

        /// <summary>
        /// The uniform sequence a System.Random built from seed would give.
        /// </summary>
        private static double[] Draws(int seed, int n)
        {
            var r = new Random(seed);
            return Enumerable.Range(0, n).Select(_ => r.NextDouble()).ToArray();
        }

        /// <summary>"{x, y, z}" (or "O{x, y, z}") as numbers.</summary>
        private static double[] Vec(string s) =>
            s.Substring(s.IndexOf('{') + 1, s.IndexOf('}') - s.IndexOf('{') - 1).Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        /// <summary>
        /// Vec reads only the first braces, so a plane string gives its origin.
        /// </summary>
        private static double[][] Vecs(Run r, string output) => r.Values(output).Select(Vec).ToArray();

        private static double Len(double[] v) => Math.Sqrt(v.Sum(x => x * x));

        private static readonly Close Near = new Close();

        [Fact]
        public void RandomNumbersDrawFromThePositionSeedInTheChosenMode()
        {
            // Normal mode outputs the raw draws in [0, 1).
            var u = Draws(0, 3);
            var normal = One("Random Numbers", """{ "Number": 3 }""");
            Assert.Equal(u, normal.Numbers("c.Random"), Near);
            Assert.Contains("c Message: Normal", normal.Lines);
            // A negative count is taken as its magnitude.
            var sin = One("Random Numbers", """{ "Number": -3 }""", """{ "rMode": 2 }""");
            // asin(2u - 1) / (pi/2) maps [0, 1) onto [-1, 1).
            Assert.Equal(u.Select(x => Math.Asin(2 * x - 1) / (Math.PI / 2)), sin.Numbers("c.Random"), Near);
            Assert.Contains("c Message: Sinusoidal", sin.Lines);
            // The item text is matched as written, including its three spaces.
            var std = One("Random Numbers", """{ "Number": 3 }""", actions: """[ { "menu": "c", "item": "Standard   [-1 to 1]" } ]""");
            Assert.Contains("c Message: Standard", std.Lines);
            Assert.Equal(3, std.Numbers("c.Random").Length);
        }

        [Fact]
        public void RandomNumberModesKeepTheirRangesAndShapes()
        {
            // Objects a to d get rMode 0 to 3 and are seeded by their positions, so the 1000 draws
            // are fixed for each.
            var modes = Enumerable.Range(0, 4).Select(m => $$"""{ "id": "{{"abcd"[m]}}", "type": "Random Numbers", "inputs": { "Number": 1000 }, "values": { "rMode": {{m}} } }""");
            var r = new Run($$"""{ "objects": [ {{string.Join(", ", modes)}} ] }""");
            double Inner(double[] v) => v.Count(x => Math.Abs(x) < 0.5) / (double)v.Length;
            var a = r.Numbers("a.Random");
            Assert.All(a, x => Assert.InRange(x, 0, 1));
            Assert.InRange(a.Average(), 0.45, 0.55);
            var b = r.Numbers("b.Random");
            Assert.All(b, x => Assert.InRange(x, -1, 1));
            // Standard reaches close to -1, and half its values have |x| < 0.5, as a uniform [-1,
            // 1] would.
            Assert.InRange(b.Min(), -1, -0.9);
            Assert.InRange(Inner(b), 0.45, 0.55);
            // asin of a uniform value: |x| < 0.5 exactly when |2u-1| < sin(pi/4), about 71%.
            var c = r.Numbers("c.Random");
            Assert.All(c, x => Assert.InRange(x, -1, 1));
            Assert.InRange(Inner(c), 0.66, 0.76);
            // Box-Muller over 3: sigma 1/3, so nearly all fall in [-1, 1].
            var d = r.Numbers("d.Random");
            // Population standard deviation: sqrt(E[x^2] - E[x]^2).
            var sd = Math.Sqrt(d.Average(x => x * x) - Math.Pow(d.Average(), 2));
            Assert.InRange(sd, 0.3, 0.37);
            // [-1, 1] is three sigmas, about 99.7% of the draws, so at least 990 of 1000.
            Assert.True(d.Count(x => Math.Abs(x) <= 1) >= 990);
        }

        [Fact]
        public void SeedsRepeatForTheSameSeedAndDifferForAnother()
        {
            // Five items each; Gaussian Random's seed input is "Seed", Dice's is "Seed (Optional)".
            string O(string id, string type, string key = "Number", int seed = 5) =>
                $$"""{ "id": "{{id}}", "type": "{{type}}", "inputs": { "Number": 5, "{{key}}": {{seed}} } }""";
            // p and q differ only in position. g and h share seed 7, while k uses 8.
            var def = $$"""{ "objects": [ {{string.Join(", ", O("p", "Random Numbers"), O("q", "Random Numbers"), O("g", "Gaussian Random", "Seed", 7),
                O("h", "Gaussian Random", "Seed", 7), O("k", "Gaussian Random", "Seed", 8), O("d", "Dice", "Seed (Optional)", 3), O("e", "Dice", "Seed (Optional)", 3))}} ] }""";
            var r = new Run(def);
            // A new run of the same definition repeats p's values.
            Assert.Equal(r.Values("p.Random"), new Run(def).Values("p.Random"));
            Assert.NotEqual(r.Values("p.Random"), r.Values("q.Random"));
            Assert.Equal(r.Values("g.Random"), r.Values("h.Random"));
            Assert.NotEqual(r.Values("g.Random"), r.Values("k.Random"));
            // The seed input overrides the position seed; Random(3).Next(6) gives 1, 4, 5, 1, 3.
            Assert.Equal(new[] { "1", "4", "5", "1", "3" }, r.Values("d.Index"));
            // e sits at another position but shares d's seed, so it rolls the same.
            Assert.Equal(r.Values("d.Result"), r.Values("e.Result"));
        }

        [Fact]
        public void SimplexNoiseSamplesTheSuppliedCoordinatesOverTheScale()
        {
            // (0.5, 0.25) over 1 and (1, 0.5) over 2 sample the same point.
            var v = One("Simplex Noise", """{ "a": [0.5, 1], "b": [0.25, 0.5], "Scale": [1, 2] }""").Numbers("c.V");
            Assert.Equal(v[0], v[1], 12);
            Assert.True(v[0] != 0 && Math.Abs(v[0]) <= 1);
            Assert.Equal(v[0], One("Simplex Noise", """{ "a": 0.5, "c": 0.25 }""").Numbers("c.V")[0], 12);
            // A b input of 0 gives the same values as leaving b out.
            Assert.Equal(One("Simplex Noise", """{ "a": 0.5, "b": 0 }""").Values("c.V"), One("Simplex Noise", """{ "a": 0.5 }""").Values("c.V"));
            Assert.Empty(One("Simplex Noise", """{ "a": 0.5, "Scale": 0.0005 }""").Values("c.V"));
        }

        [Fact]
        public void SeedGeneratorGivesPositionSeedsAndReseedsOnDoubleClick()
        {
            // g and h differ only in position, so their seeds are 0 and 8600.
            const string seed = """ "type": "Seed Generator", "inputs": { "Number": 3 } """;
            var r = new Run($$"""{ "objects": [ { "id": "g", {{seed}} }, { "id": "h", {{seed}} } ], "actions": [ { "doubleclick": "h" } ] }""");
            var zero = new Random(0);
            Assert.Equal(Enumerable.Range(0, 3).Select(_ => zero.Next().ToString()), r.Values("g.Random"));
            // The new seed is the next draw of the old generator (after its three values).
            var old = new Random(8600);
            // The three values of the first solve consume three draws before the reseed draw.
            for (var i = 0; i < 3; i++) old.Next();
            var fresh = new Random(old.Next());
            Assert.Equal(Enumerable.Range(0, 3).Select(_ => fresh.Next().ToString()), r.Values("h.Random"));

            // The new seed is saved and read back.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "seed.ghx").Replace("\\", "/");
            var reopened = new Run($$"""{ "objects": [ { "id": "g", {{seed}} }, { "id": "h", {{seed}} } ], "actions": [ { "doubleclick": "h" }, {"save": "{{file}}"}, {"open": "{{file}}"} ] }""");
            // The reopened h matches the reseeded h, not its position seed.
            Assert.Equal(r.Values("h.Random"), reopened.Values("h.Random"));
        }

        [Fact]
        public void CarelessRangeFillsTheDomainWithBoundedSteps()
        {
            // Errancy below 0 is clamped to 0: even steps.
            var even = One("Careless Range", """{ "Domain": {"interval": [0, 6]}, "Steps": 3, "Errancy": -1 }""");
            // Three steps give four values, including both ends of the domain.
            Assert.Equal(new[] { 0.0, 2, 4, 6 }, even.Numbers("c.Range"), Near);
            Assert.Equal(new[] { "0 To 2", "2 To 4", "4 To 6" }, even.Values("c.Interval"));
            // Errancy 0.5: raw steps 0.5 + 0.5u, scaled to fill 0..10.
            var v = One("Careless Range", """{ "Domain": {"interval": [0, 10]}, "Steps": 4, "Errancy": 0.5, "Seed": 5 }""").Numbers("c.Range");
            // Seed 5 replaces the position seed. Each raw step is 0.5 + 0.5u, in [0.5, 1].
            var raw = Draws(5, 4).Select(u => 0.5 + 0.5 * u).ToArray();
            // The running sums are scaled so that the last one equals the domain length, 10.
            var sums = raw.Select((_, i) => raw.Take(i + 1).Sum() / raw.Sum() * 10);
            Assert.Equal(new[] { 0.0 }.Concat(sums), v, Near);
            var steps = v.Zip(v.Skip(1), (a, b) => b - a).ToArray();
            // Raw steps lie in [0.5, 1] and scaling keeps their ratio, so no step exceeds twice
            // another.
            Assert.True(steps.Max() / steps.Min() <= 2);
        }

        [Fact]
        public void RandomizeNumbersScaleEachItemFromOneSeededSequence()
        {
            var r = One("Randomize Numbers", """{ "Number": [10, 10, 20], "Seed (Optional)": 5 }""");
            var u = Draws(5, 3);
            var n = new[] { 10.0, 10, 20 };
            // Each item is scaled by 1 + 0.2(2u - 1), within 0.8 to 1.2 times itself. Equal inputs
            // still get different draws.
            Assert.Equal(n.Select((x, i) => ((u[i] * 2 - 1) * 0.2 + 1) * x), r.Numbers("c.Number"), Near);
        }

        [Fact]
        public void CheaterDiceAddsAGenePoolAndRollsWithItsEqualChances()
        {
            var r = One("Cheater Dice", """{ "Data": ["a", "b", "c"], "Number": 5, "Seed (Optional)": 3 }""");
            // The Gene Pool appears as a new canvas object, one chance of 0.5 per data item.
            Assert.Equal(new[] { 0.5, 0.5, 0.5 }, r.Numbers("doc1.Gene Pool"));
            // Random(3): 0.29, 0.70, 0.86, 0.20, 0.56 over thirds.
            Assert.Equal(new[] { "0", "2", "2", "0", "1" }, r.Values("c.Index"));
            Assert.Equal(new[] { "a", "c", "c", "a", "b" }, r.Values("c.Result"));
            // Three data items and three chances, so no count warning.
            Assert.DoesNotContain(r.Lines, l => l.StartsWith("c Warning"));
            // A zero chance is never rolled: chances 1, 0, 3 give [0, .25), empty, [.25, 1].
            var w = One("Cheater Dice", """{ "Data": ["a", "b", "c"], "Chance": [1, 0, 3], "Number": 6, "Seed (Optional)": 3 }""");
            // The sixth draw falls below 0.25.
            Assert.Equal(new[] { "2", "2", "2", "0", "2", "0" }, w.Values("c.Index"));
        }

        [Fact]
        public void InputChecksAreReported()
        {
            // The warning appears when the number of chances differs from the number of data
            // items.
            Assert.Contains("c Warning: Use the same number of chances as possible data items",
                One("Cheater Dice", """{ "Chance": [1, 2] }""").Lines);
            var g = One("Gaussian Random", """{ "Sigma": 0 }""");
            Assert.Contains(g.Lines, l => l.StartsWith("c Error: Solution exception:Sigma must be greater than zero."));
            // After the exception, no values are output.
            Assert.Empty(g.Values("c.Random"));
        }

        [Fact]
        public void DiceRollsWithRepeatsOrJustOnce()
        {
            // Each object appends its own Number.
            const string dice = """ "type": "Dice", "inputs": { "Data": ["a", "b", "c", "d", "e"], "Number": """;
            var r = new Run($$"""{ "objects": [ { "id": "d", {{dice}} 6 } }, { "id": "o", {{dice}} 9 } } ], "actions": [ { "menu": "o", "item": "Just Once" } ] }""");
            var zero = new Random(0);
            var expected = Enumerable.Range(0, 6).Select(_ => zero.Next(5).ToString()).ToArray();
            // d sits at the first position, so its rolls are Random(0).Next(5).
            Assert.Equal(expected, r.Values("d.Index"));
            Assert.Equal(expected.Select(i => "abcde"[int.Parse(i)].ToString()), r.Values("d.Result"));
            Assert.Contains("d Message: Dice", r.Lines);
            Assert.Contains("o Message: Once Select", r.Lines);
            // Just Once asks for 9 but gives each of the five items exactly once, in some order.
            Assert.Equal(new[] { "0", "1", "2", "3", "4" }, r.Values("o.Index").OrderBy(i => i));
            Assert.Equal(r.Values("o.Index").Select(i => "abcde"[int.Parse(i)].ToString()), r.Values("o.Result"));
        }

        [Fact]
        public void WeightedAllocatorUsesTheDefaultChancesAndSeed()
        {
            // Chances 1, 7, 2.5 split [0, 1] at 0.095 and 0.762; Random(19): .65 .39 .05 .61 .78 .16.
            var r = One("Weighted Allocator", """{ "Data": ["a", "b", "c", "d", "e", "f"] }""");
            Assert.Equal(new[] { "c" }, r.Values("c.Data Tree", "{0}"));
            Assert.Equal(new[] { "a", "b", "d", "f" }, r.Values("c.Data Tree", "{1}"));
            Assert.Equal(new[] { "e" }, r.Values("c.Data Tree", "{2}"));
        }

        [Fact]
        public void SlingshotAllocatesArbitrarilyHomogeneouslyOrEqually()
        {
            // Seed 5 applies to all three. referenceAll 0 picks Arbitrary, and the default is
            // Homogeneous.
            const string sling = """ "type": "Slingshot Allocator", "inputs": { "Data": ["a", "b", "c", "d", "e", "f", "g"], "Number": 3, "Seed": 5 } """;
            var r = new Run($$"""
                { "objects": [ { "id": "a", {{sling}}, "values": { "referenceAll": 0 } }, { "id": "h", {{sling}} }, { "id": "e", {{sling}} } ],
                  "actions": [ { "menu": "e", "item": "Equal Distribution" } ] }
                """);
            // Arbitrary: branch floor(3u) for Random(5)'s draws.
            var u = Draws(5, 7);
            for (var b = 0; b < 3; b++)
                Assert.Equal(Enumerable.Range(0, 7).Where(i => (int)(u[i] * 3) == b).Select(i => "abcdefg"[i].ToString()), r.Values("a.Data Tree", $"{{{b}}}"));
            Assert.Contains("a Message: Arbitrary", r.Lines);
            Assert.Contains("h Message: Homogeneous", r.Lines);
            // Seven items into three branches as evenly as possible: 3, 2, 2.
            Assert.Equal(new[] { 3, 2, 2 }, new[] { "{0}", "{1}", "{2}" }.Select(p => r.Values("h.Data Tree", p).Length));
            Assert.Equal("abcdefg", string.Concat(r.Values("h.Data Tree").OrderBy(x => x)));
            Assert.Contains("e Message: Equal Size", r.Lines);
            // Equal Size gives every branch 2, so 6 of the 7 items are used and one is left out.
            Assert.Equal(new[] { 2, 2, 2 }, new[] { "{0}", "{1}", "{2}" }.Select(p => r.Values("e.Data Tree", p).Length));
            Assert.Equal(6, r.Values("e.Data Tree").Distinct().Count());
        }

        [Fact]
        public void GaussianRandomShiftsAndScalesTheSeededDeviates()
        {
            const string gauss = """ "type": "Gaussian Random", "inputs": { "Mu Factor": 10, "Sigma": 2, "Seed": """;
            var r = new Run($$"""
                { "objects": [ { "id": "g", "type": "Gaussian Random", "inputs": { "Number": 3, "Seed": 7 } },
                  { "id": "h", {{gauss}} 7, "Number": 3 } }, { "id": "s", {{gauss}} 3, "Number": 1000 } } ] }
                """);
            // h uses g's seed, so each value is 10 + 2 times g's value.
            Assert.Equal(r.Numbers("g.Random").Select(x => 10 + 2 * x), r.Numbers("h.Random"), Near);
            // An odd count leaves no deviate over for the next solve.
            var again = new Run("""{ "solutions": 2, "objects": [ { "id": "g", "type": "Gaussian Random", "inputs": { "Number": {"each": [1, 3]}, "Seed": 7 } } ] }""");
            Assert.Equal(r.Values("g.Random"), again.Values("g.Random"));
            var s = r.Numbers("s.Random");
            // For 1000 draws, the mean lies within 0.2 of Mu and the deviation within 0.1 of
            // Sigma.
            Assert.InRange(s.Average(), 9.8, 10.2);
            Assert.InRange(Math.Sqrt(s.Average(x => (x - 10) * (x - 10))), 1.9, 2.1);
        }

        [Fact]
        public void RandomDirectionsAreUnitVectorsFlatWhenPlanar()
        {
            var space = One("Random Direction", """{ "Number": 5 }""");
            var flat = One("Random Direction", """{ "Number": 5 }""", actions: """[ { "menu": "c", "item": "Planar" } ]""");
            Assert.Contains("c Message: Three-Dimensional", space.Lines);
            Assert.Contains("c Message: Planar", flat.Lines);
            // All ten vectors are unit length, in both modes.
            Assert.Equal(10, Vecs(space, "c.Vectors").Concat(Vecs(flat, "c.Vectors")).Count(v => Math.Abs(Len(v) - 1) < 1e-9));
            Assert.All(Vecs(flat, "c.Vectors"), v => Assert.Equal(0, v[2]));
        }

        [Fact]
        public void RandomPlanesSitOnEachOrigin()
        {
            var p = One("Random Plane", """{ "Origin": [ {"point": [1, 2, 3]}, {"point": [4, 5, 6]} ] }""").Values("c.Plane");
            Assert.Equal(2, p.Length);
            Assert.StartsWith("O{1, 2, 3} Z{", p[0]);
            Assert.StartsWith("O{4, 5, 6} Z{", p[1]);
            // The substring from Z skips the origin, so Vec reads the Z axis.
            Assert.All(p, s => Assert.Equal(1, Len(Vec(s.Substring(s.IndexOf('Z')))), 6));
        }

        [Fact]
        public void SimplexVectorGivesOneVectorAndColourPerPointOverTheScale()
        {
            var r = One("Simplex Vector", """
                { "Points": { "{0}": [ {"point": [0.3, 0.7, 0.2]}, {"point": [1.1, 0.4, 2.5]}, {"point": [0.3, 0.7, 0.2]} ], "{1}": [ {"point": [0.6, 1.4, 0.4]} ] },
                  "Scale": { "{0}": [1], "{1}": [2] } }
                """);
            var v = r.Values("c.Vector", "{0}");
            Assert.Equal(3, v.Length);
            // The same point gives the same vector.
            Assert.Equal(v[0], v[2]);
            Assert.NotEqual(v[0], v[1]);
            // (0.6, 1.4, 0.4) over scale 2 is the first point over scale 1.
            Assert.Equal(new[] { v[0] }, r.Values("c.Vector", "{1}"));
            // Each colour channel is (int)((c + 1) * 127).
            Assert.Equal(v.Select(s => string.Join(",", Vec(s).Select(c => (int)((c + 1) * 127)))), r.Values("c.Color", "{0}"));
        }

        [Fact]
        public void RandomVectorsTakeTheirLengthFromTheDomain()
        {
            // Random(0): azimuth 2pi*.726, sin(elevation) .817 (sign -, as 2*.768 >= 1), length 1 + 4*.558.
            var u = Draws(0, 4);
            var v = One("Random Vectors", """{ "Number": 4 }""").Values("c.Vectors");
            Assert.Equal(4, v.Length);
            // The default length domain gives 1 + 4u, taken from the fourth draw.
            Assert.Equal(1 + 4 * u[3], Len(Vec(v[0])), 6);
            // z is the elevation sine, from the second draw, times the length. The third draw set
            // the sign.
            Assert.Equal(-u[1] * (1 + 4 * u[3]), Vec(v[0])[2], 6);
            var flat = One("Random Vectors", """{ "Number": 4, "Length": {"interval": [2, 3]} }""", actions: """[ { "menu": "c", "item": "Planar" } ]""");
            Assert.Contains("c Message: Planar", flat.Lines);
            // In planar mode z is 0, and lengths come from the [2, 3] domain.
            Assert.Equal(4, Vecs(flat, "c.Vectors").Count(p => p[2] == 0 && Len(p) >= 2 && Len(p) <= 3));
        }

        [Fact]
        public void RandomPositionsFillTheRectangleAndTheOffset()
        {
            var r = One("Random Position", """{ "Rectangle": {"rectangle": [0, 0, 4, 2]}, "Number": 2, "Edge Offset (Optional)": 2, "Seed (Optional)": 5 }""");
            var u = Draws(5, 6);
            // Three draws per point: x = 4u, y = 2u, and a z offset of (u - 0.5) * 2, within [-1,
            // 1).
            Assert.Equal(new[] { 4 * u[0], 2 * u[1], (u[2] - 0.5) * 2 }, Vec(r.Values("c.Points")[0]), Near);
            Assert.Equal(new[] { 4 * u[3], 2 * u[4], (u[5] - 0.5) * 2 }, Vec(r.Values("c.Points")[1]), Near);
            // Each distance equals its point's z offset.
            Assert.Equal(new[] { (u[2] - 0.5) * 2, (u[5] - 0.5) * 2 }, r.Numbers("c.Distance"), Near);
            Assert.Equal($"{u[0]},{u[1]}", r.Values("c.Normalized position")[0]);
            var flat = One("Random Position", """{ "Number": 3 }""");
            Assert.Empty(flat.Values("c.Distance"));
            // Without inputs, points stay within x 0..5 and y 0..10 on z = 0, and no distances are
            // output.
            Assert.Equal(3, Vecs(flat, "c.Points").Count(p => p[0] >= 0 && p[0] <= 5 && p[1] >= 0 && p[1] <= 10 && p[2] == 0));
        }

        [Fact]
        public void PointEmitterScattersWithinTheRadiusAroundThePlane()
        {
            var r = new Run("""
                { "objects": [
                  { "id": "e", "type": "Point Emitter", "inputs": { "Number": 50, "Seed (Optional)": 5 } },
                  { "id": "f", "type": "Point Emitter", "inputs": { "Emitter": {"plane": {"origin": [0, 0, 5], "x": [1, 0, 0], "y": [0, 1, 0]}}, "Number": 50, "Radius": {"interval": [1, 2]}, "Tendency": 0.5 }, "values": { "isflat": true } } ] }
                """);
            Assert.Contains("e Message: Three-Dimensional", r.Lines);
            Assert.Equal(50, Vecs(r, "e.Points").Count(p => Len(p) >= 2 && Len(p) <= 10));
            Assert.Contains("f Message: Planar", r.Lines);
            // Every point lies on the plane at z = 5, within radius 1 to 2 of the emitter origin.
            Assert.Equal(50, Vecs(r, "f.Points").Count(p => Math.Abs(p[2] - 5) < 1e-9 && Math.Abs(Math.Sqrt(p[0] * p[0] + p[1] * p[1]) - 1.5) <= 0.5 + 1e-9));
        }

        [Fact]
        public void CurvyEmitterPlacesPerpendicularPointsOnTheCurveFrames()
        {
            var r = One("Curvy Point-Emiter", """{ "Curve": {"line": [[0, 0, 0], [10, 0, 0]]}, "Number": 6, "Radius": {"interval": [2, 3]}, "Seed (Optional)": 5 }""",
                actions: """[ { "menu": "c", "item": "OnFrame" }, { "menu": "c", "item": "Perpendicular" } ]""");
            // The message combines both menu choices.
            Assert.Contains("c Message: Perp-OnFrame", r.Lines);
            // Per point: radius 2 + u, position 10u, side (u < .5 gives +Y).
            var u = Draws(5, 6);
            var p = Vecs(r, "c.Points");
            // u[2] < 0.5, so the first point is on the +Y side.
            Assert.Equal(new[] { 10 * u[1], 2 + u[0], 0 }, p[0], Near);
            // u[5] >= 0.5, so the second point is on the -Y side.
            Assert.Equal(new[] { 10 * u[4], -(2 + u[3]), 0 }, p[1], Near);
            Assert.Equal(6, p.Count(q => q[0] >= 0 && q[0] <= 10 && Math.Abs(q[1]) >= 2 && Math.Abs(q[1]) <= 3 && q[2] == 0));
        }

        [Fact]
        public void PossibilityByAttractorKeepsThePointsNearPointOrCurveAttractors()
        {
            const string pts = """[ {"point": [1, 0, 0]}, {"point": [2, 0, 0]}, {"point": [3, 0, 0]}, {"point": [4, 0, 0]} ]""";
            // Scores d^0.01 normalize to 1, 0.50, 0.21, 0; with no randomness P 0.6 keeps those above 0.4.
            foreach (var attractor in new[] { """{"point": [0, 0, 0]}""", """{"curve": {"degree": 1, "points": [[0, -5, 0], [0, 5, 0]]}}""" })
            {
                // The curve lies along x = 0, so each point's distance to it equals its distance
                // to the origin. Both attractors give the same result.
                var r = One("Possibility By Attractor", $$"""{ "Points": {{pts}}, "Attractors": [ {{attractor}} ], "Randomness": 0, "Possibility": 0.6 }""");
                Assert.Equal(new[] { "True", "True", "False", "False" }, r.Values("c.Possibility"));
                Assert.Equal(new[] { "{1, 0, 0}", "{2, 0, 0}" }, r.Values("c.Points"));
            }
        }

        [Fact]
        public void PositionalPossibilityKeepsValuesNearTheMaximum()
        {
            var r = One("Positional Possibility", """{ "Data": ["a", "b", "c", "d"], "Values": [1, 5, 9.8, 10], "Randomness": 0 }""");
            // With Randomness 0, only the two values closest to the maximum 10 are kept.
            Assert.Equal(new[] { "c", "d" }, r.Values("c.P"));
            Assert.Equal(new[] { "False", "False", "True", "True" }, r.Values("c.Possibility"));
        }

        [Fact]
        public void BiasedDistributionSendsPointsToTheirAttractorsOrTheAmbient()
        {
            // The fragment ends with a comma, so each object appends its own Points.
            const string src = """ "type": "Biased Distribution", "inputs": { "Source": [ {"point": [0, 0, 0]}, {"point": [10, 0, 0]} ], "Bias": 5, """;
            var r = new Run($$"""
                { "objects": [
                  { "id": "b", {{src}} "Points": [ {"point": [0, 0, 0]}, {"point": [1, 0, 0]}, {"point": [9, 0, 0]}, {"point": [10, 0, 0]} ] } },
                  { "id": "a", {{src}} "Points": [ {"point": [0, 0, 0]}, {"point": [10, 0, 0]} ], "Ambient": 100 } },
                  { "id": "s", "type": "Biased Distribution", "inputs": { "Source": [ {"point": [0, 0, 0]} ], "Points": [ {"point": [1, 0, 0]} ] } } ],
                  "actions": [ { "preview": "b" }, { "preview": "a" } ] }
                """);
            Assert.Equal(new[] { "{0, 0, 0}", "{1, 0, 0}" }, r.Values("b.Biased Points", "{0;0}"));
            Assert.Equal(new[] { "{9, 0, 0}", "{10, 0, 0}" }, r.Values("b.Biased Points", "{0;1}"));
            // Each point takes the index of its nearest source.
            Assert.Equal(new[] { "0", "0", "1", "1" }, r.Values("b.Index"));
            // One preview batch per source, of radius 3.
            Assert.Equal(2, r.Lines.Count(l => l.StartsWith("b preview: DrawPoints 2 RoundSimple r3 #")));
            // The ambient batch is drawn even when it holds no points.
            Assert.Contains("b preview: DrawPoints 0 RoundSimple r2 #FF696969", r.Lines);
            // Ambient 100 weighs 10000 against at most 1 per source.
            Assert.Equal(new[] { "-1", "-1" }, r.Values("a.Index"));
            Assert.Equal(new[] { "{0, 0, 0}", "{10, 0, 0}" }, r.Values("a.Ambient Points"));
            Assert.Empty(r.Values("a.Biased Points"));
            Assert.Equal(new[] { "a preview: DrawPoints 2 RoundSimple r2 #FF696969" }, r.Lines.Where(l => l.StartsWith("a preview")));
            // One source and no ambient weigh 0 each; the point still goes to the source.
            Assert.Equal(new[] { "0" }, r.Values("s.Index"));
        }

        [Fact]
        public void NoiseOscilatorMovesOnlyWhileItsTimerRuns()
        {
            var r = new Run("""
                { "objects": [ { "id": "off", "type": "Noise Oscilator", "inputs": { "Number": 10 }, "values": { "referenceAll": 0 } },
                  { "id": "fast", "type": "Noise Oscilator", "inputs": { "Number": 10 }, "values": { "referenceAll": 3 } } ] }
                """);
            // One solve from state 0 moves at most 4 * 2 * (1/30)^2 / 0.3 above -2.
            Assert.Equal(10, r.Numbers("off.Noise").Count(x => x >= -2 && x <= -1.97));
            // The running timer still gives one value per item.
            Assert.Equal(10, r.Numbers("fast.Noise").Length);
            Assert.Contains(r.Numbers("fast.Noise"), x => x > -1.9);
        }

        [Fact]
        public void WanderingVectorsMoveOnlyWhileTheirTimerRuns()
        {
            var r = new Run("""
                { "objects": [ { "id": "off", "type": "Wandering Vectors", "inputs": { "Number": 10 }, "values": { "referenceAll": 0 } },
                  { "id": "fast", "type": "Wandering Vectors", "inputs": { "Number": 10 }, "values": { "referenceAll": 3, "isflat": true } } ] }
                """);
            double Xy(double[] v) => Math.Sqrt(v[0] * v[0] + v[1] * v[1]);
            // The start vectors have unit XY; one solve moves them by at most about 0.012.
            Assert.Equal(10, Vecs(r, "off.Vector").Count(v => Math.Abs(Xy(v) - 1) < 0.02));
            var fast = Vecs(r, "fast.Vector");
            // isflat keeps every vector in the XY plane.
            Assert.Equal(10, fast.Count(v => v[2] == 0));
            Assert.Contains(fast, v => Xy(v) < 0.9);
        }
    }
}
