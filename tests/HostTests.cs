using System.Linq;
using Example;
using Grasshopper;
using Grasshopper.Kernel;
using Xunit;

namespace Tests
{
    /// <summary>The host's rules that every job rests on: loading, data matching and wiring.</summary>
    public class HostTests
    {
        [Fact]
        public void LoadingRunsThePriorityAndNamesEachComponentFromItsType()
        {
            var all = Host.Load();
            Assert.NotNull(Instances.ComponentServer.CategoryIcons["Heteroptera"]);
            Assert.Contains(Instances.ComponentServer.Libraries, l => l.Id.ToString() == "08bdcae0-d034-48dd-a145-24a9fcf3d3ff");
            var minMax = all.Single(o => o.ComponentGuid.ToString() == "7c9d9882-545d-434b-9850-2f3c6b01296b");
            Assert.Equal(("Min / Max", "Extremes", "Heteroptera", "Maths", GH_Exposure.tertiary),
                (minMax.Name, minMax.NickName, minMax.Category, minMax.SubCategory, minMax.Exposure));
            var common = all.Single(o => o.NickName == "LCM/GMD");
            Assert.Equal("In-Common Numbers", common.Name);
            Assert.Equal(GH_Exposure.quarternary, all.Single(o => o.Name == "Union Intervals").Exposure);
        }

        [Fact]
        public void ItemAccessRepeatsTheShorterListsLastItem()
        {
            var r = new Run("""{ "objects": [ { "id": "s", "type": "Symmetric Domain", "inputs": { "Length": [10, 20, 30], "Base": [0, 1] } } ] }""");
            Assert.Equal(new[] { "-5 To 5", "-9 To 11", "-14 To 16" }, r.Values("s.Interval", "{0}"));
        }

        [Fact]
        public void BranchesMatchAndOutputsKeepTheirPaths()
        {
            var r = new Run("""
                { "objects": [ { "id": "u", "type": "Union Intervals",
                  "inputs": { "Domains": { "{0;1}": [ {"interval": [0, 2]}, {"interval": [1, 3]} ], "{0;2}": [ {"interval": [4, 5]} ] } } } ] }
                """);
            Assert.Equal(new[] { "0 To 3" }, r.Values("u.Domains", "{0;1}"));
            Assert.Equal(new[] { "4 To 5" }, r.Values("u.Domains", "{0;2}"));
        }

        [Fact]
        public void ListOutputsOfSeveralItemIterationsAreGrafted()
        {
            var one = new Run("""{ "objects": [ { "id": "c", "type": "Closest Numbers", "inputs": { "Search": 8 } } ] }""");
            Assert.Equal(new[] { "{0}" }, one.Paths("c.Closest Numbers"));
            var two = new Run("""{ "objects": [ { "id": "c", "type": "Closest Numbers", "inputs": { "Search": [8, 3] } } ] }""");
            Assert.Equal(new[] { "{0;0}", "{0;1}" }, two.Paths("c.Closest Numbers"));
            Assert.Equal(new[] { "2" }, two.Values("c.Closest Numbers", "{0;1}"));
        }

        [Fact]
        public void WiresCarryDataDownstreamAndMissingInputsStopTheSolve()
        {
            var r = new Run("""
                { "objects": [
                  { "id": "u", "type": "Union Intervals", "inputs": { "Domains": [ {"interval": [0, 2]}, {"interval": [1, 3]} ] } },
                  { "id": "e", "type": "Symmetric Domain Expand", "inputs": { "Domain": {"from": "u.Domains"}, "Number": 1 } },
                  { "id": "x", "type": "Symmetric Domain Expand", "inputs": { "Number": 1 } } ] }
                """);
            Assert.Equal(new[] { "-1 To 4" }, r.Values("e.Interval"));
            Assert.Contains("x Warning: Input parameter D failed to collect data", r.Lines);
            Assert.Empty(r.Values("x.Interval"));
        }

        [Fact]
        public void DataThatDoesNotCastIsReported()
        {
            var r = new Run("""
                { "objects": [
                  { "id": "t", "type": "Text", "inputs": { "Text": "abc" } },
                  { "id": "s", "type": "Symmetric Domain", "inputs": { "Length": {"from": "t.Text"} } } ] }
                """);
            Assert.Contains("s.Length Error: Data conversion failed from Text to Number", r.Lines);
        }

        [Fact]
        public void UnknownNamesInADefinitionAreErrors()
        {
            Host.Load();
            Assert.Throws<DefinitionException>(() => new Definition("""{ "objects": [ { "id": "a", "type": "No Such Thing" } ] }"""));
            Assert.Throws<DefinitionException>(() => new Definition("""{ "objects": [ { "id": "a", "type": "Union Intervals", "inputs": { "Nope": 1 } } ] }"""));
        }
    }
}
