using Xunit;

namespace Tests
{
    public class MathsTests
    {
        private static Run One(string type, string inputs, string values = "{}") =>
            new Run($$"""{ "objects": [ { "id": "c", "type": "{{type}}", "inputs": {{inputs}}, "values": {{values}} } ] }""");

        [Fact]
        public void ClosestNumbersOrdersByDistance()
        {
            var r = One("Closest Numbers", """{ "Count": 2 }""");
            Assert.Equal(new[] { 10.0, 5.0 }, r.Numbers("c.Closest Numbers"));
        }

        [Fact]
        public void ExtremesGiveMinimumAndMaximum()
        {
            var r = One("Min / Max", """{ "Number": [3, 1.5, 7] }""");
            Assert.Equal(new[] { 1.5 }, r.Numbers("c.Minimum"));
            Assert.Equal(new[] { 7.0 }, r.Numbers("c.Maximum"));
        }

        [Fact]
        public void NormalizerUsesTheTreeRangeOrEachBranchRange()
        {
            const string tree = """{ "Numbers": { "{0}": [1, 2, 3], "{1}": [5, 9] } }""";
            var whole = One("Normalizer", tree);
            Assert.Equal(new[] { 0, 0.125, 0.25 }, whole.Numbers("c.Numbers", "{0}"));
            Assert.Equal(new[] { 0.5, 1 }, whole.Numbers("c.Numbers", "{1}"));
            Assert.Contains("c Message: Tree", whole.Lines);

            var each = One("Normalizer", tree, """{ "istree": false }""");
            Assert.Equal(new[] { 0, 0.5, 1 }, each.Numbers("c.Numbers", "{0}"));
            Assert.Equal(new[] { 0.0, 1 }, each.Numbers("c.Numbers", "{1}"));
        }

        [Fact]
        public void NumbersOnGridGiveColumnRowAndOffset()
        {
            var r = One("Numbers On Grid", """{ "Number": 7, "Row Size": 5, "Y": 2 }""");
            Assert.Equal(new[] { "0", "1", "2", "3", "4", "0", "1" }, r.Values("c.Column"));
            Assert.Equal(new[] { "0", "0", "0", "0", "0", "1", "1" }, r.Values("c.Row"));
            Assert.Equal("{1, 2, 0}", r.Values("c.Vectors")[6]);
        }

        [Fact]
        public void InCommonNumbersFoldPairwiseAndNeedTwoNumbers()
        {
            var r = One("In-Common Numbers", """{ "Numbers": [4, 6, 10] }""");
            Assert.Equal(new[] { "2" }, r.Values("c.GCD"));
            Assert.Equal(new[] { "60" }, r.Values("c.LCM"));
            // The product 50000 x 60000 exceeds the int range; the LCM itself does not.
            Assert.Equal(new[] { "300000" }, One("In-Common Numbers", """{ "Numbers": [50000, 60000] }""").Values("c.LCM"));
            Assert.Empty(One("In-Common Numbers", """{ "Numbers": [4] }""").Values("c.GCD"));
        }

        [Fact]
        public void DigitizerRoundsFloorsOrCeilsToTheScope()
        {
            Assert.Equal(new[] { 0.5 }, One("Number Digitizer", """{ "Number": 0.6 }""").Numbers("c.Number"));
            Assert.Equal(new[] { 0.5 }, One("Number Digitizer", """{ "Number": 0.6 }""", """{ "referenceAll": 0 }""").Numbers("c.Number"));
            Assert.Equal(new[] { 0.75 }, One("Number Digitizer", """{ "Number": 0.6 }""", """{ "referenceAll": 2 }""").Numbers("c.Number"));
            Assert.Equal(new[] { 0.6 }, One("Number Digitizer", """{ "Number": 0.6, "Scope": 0 }""").Numbers("c.Number"));
        }

        [Fact]
        public void LimiterWrapsPingPongsMapsBoundsOrDrops()
        {
            var r = One("Number Limiter", """{ "Number": [-0.3, 1.3, 0, 1.3, 1.3, 0.5], "Limitation Mode": [0, 1, 2, 3, 4, -1] }""");
            var v = r.Numbers("c.Number");
            Assert.Equal(new[] { 0.7, 0.7, 0.5, 1, 0.5 }, v, new Close());
            Assert.Contains("c Message: Survive", r.Lines);
        }

        [Fact]
        public void ExpandDomainMovesBothEndsOutward()
        {
            Assert.Equal(new[] { "-1 To 12" }, One("Expand Domain", """{ "Domain": {"interval": [0, 10]}, "T0": 1, "T1": 2 }""").Values("c.Interval"));
            Assert.Equal(new[] { "11 To -2" }, One("Expand Domain", """{ "Domain": {"interval": [10, 0]}, "T0": 1, "T1": 2 }""").Values("c.Interval"));
            Assert.Equal(new[] { "-1 To 10" }, One("Expand Domain", """{ "Domain": {"interval": [0, 10]}, "T0": 1 }""").Values("c.Interval"));
        }

        [Fact]
        public void IntersectDomainsOverlapOrUnset()
        {
            Assert.Equal(new[] { "3 To 5" }, One("Intersect Domains", """{ "Domain": [ {"interval": [0, 5]}, {"interval": [3, 8]} ] }""").Values("c.Domain"));
            Assert.Equal(new[] { "Unset" }, One("Intersect Domains", """{ "Domain": [ {"interval": [0, 1]}, {"interval": [3, 8]} ] }""").Values("c.Domain"));
        }

        [Fact]
        public void IntervalConnectionTellsJuxtaposedFromContained()
        {
            var touch = One("Interval Connection", """{ "A": {"interval": [0, 1]}, "B": {"interval": [1, 2]} }""");
            Assert.Equal(new[] { "True", "False", "False", "False" },
                new[] { touch.Values("c.Connected")[0], touch.Values("c.Overlap")[0], touch.Values("c.Sub-domain")[0], touch.Values("c.Super-domain")[0] });
            var inside = One("Interval Connection", """{ "A": {"interval": [1, 2]}, "B": {"interval": [0, 3]} }""");
            Assert.Equal(new[] { "True", "True", "True", "False" },
                new[] { inside.Values("c.Connected")[0], inside.Values("c.Overlap")[0], inside.Values("c.Sub-domain")[0], inside.Values("c.Super-domain")[0] });
            // A shares B's start and ends inside it.
            var start = One("Interval Connection", """{ "A": {"interval": [0, 1]}, "B": {"interval": [0, 3]} }""");
            Assert.Equal(new[] { "True", "False" }, new[] { start.Values("c.Sub-domain")[0], start.Values("c.Super-domain")[0] });
        }

        [Fact]
        public void SubtractDomainsCutsVoidsOut()
        {
            var r = One("Subtract Domains", """{ "Domains": [ {"interval": [0, 10]} ], "Voids": [ {"interval": [2, 3]}, {"interval": [9, 12]} ] }""");
            Assert.Equal(new[] { "0 To 2", "3 To 9" }, r.Values("c.Domains"));
        }

        [Fact]
        public void SymmetricDomainCentresOnBase()
        {
            Assert.Equal(new[] { "-3 To 7" }, One("Symmetric Domain", """{ "Length": 10, "Base": 2 }""").Values("c.Interval"));
        }

        [Fact]
        public void SymmetricExpandGrowsBothEnds()
        {
            Assert.Equal(new[] { "-1 To 11" }, One("Symmetric Domain Expand", """{ "Domain": {"interval": [0, 10]}, "Number": 1 }""").Values("c.Interval"));
        }

        [Fact]
        public void UnionIntervalsMergesOverlaps()
        {
            var r = One("Union Intervals", """{ "Domains": [ {"interval": [5, 6]}, {"interval": [0, 2]}, {"interval": [1, 3]} ] }""");
            Assert.Equal(new[] { "0 To 3", "5 To 6" }, r.Values("c.Domains"));
        }
    }

    public class Close : System.Collections.Generic.IEqualityComparer<double>
    {
        public bool Equals(double a, double b) => System.Math.Abs(a - b) < 1e-9;
        public int GetHashCode(double d) => 0;
    }
}
