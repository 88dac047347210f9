using System.Linq;
using Example;
using Grasshopper;
using Grasshopper.Kernel;
using Xunit;

namespace Tests
{
    /// <summary>The plug-in's loading, which every job rests on.</summary>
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
    }
}
