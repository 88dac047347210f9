using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The paths the host drives through the canvas: menus, clicks, rendering, saving and timers.</summary>
    public class CanvasTests
    {
        /// <summary>
        /// Choosing a menu item changes the stored mode, and the new mode then shows in the
        /// component's message and in its outputs.
        /// </summary>
        [Fact]
        public void MenuItemsSwitchTheStoredMode()
        {
            var r = new Run("""
                { "objects": [
                  { "id": "d", "type": "Number Digitizer", "inputs": { "Number": 0.6 } },
                  { "id": "n", "type": "Normalizer", "inputs": { "Numbers": { "{0}": [1, 3], "{1}": [5, 9] } } } ],
                  "actions": [ {"menu": "d", "item": "Ceiling"}, {"menu": "n", "item": "Tree Normalizer"} ] }
                """);
            // With Ceiling chosen, 0.6 rounds up to 0.75.
            Assert.Equal(new[] { 0.75 }, r.Numbers("d.Number"));
            Assert.Contains("d Message: Ceiling", r.Lines);
            Assert.Contains("n Message: List", r.Lines);
            // Branch {1} holds [5, 9] and maps to [0, 1] from its own range. A range taken over
            // the whole tree (1 to 9) would give 0.5 for the 5.
            Assert.Equal(new[] { 0.0, 1 }, r.Numbers("n.Numbers", "{1}"));
        }

        [Fact]
        public void DoubleClickCountsOnlyInsideTheBody()
        {
            const string seed = """{ "id": "s", "type": "Seed Generator", "inputs": { "Number": 2 } }""";
            var before = new Run($$"""{ "objects": [ {{seed}} ] }""").Values("s.Random");
            // An x of -40 puts the double click left of the body, so the seed, and with it the
            // random values, must stay unchanged.
            var outside = new Run($$"""{ "objects": [ {{seed}} ], "actions": [ {"doubleclick": "s", "x": -40} ] }""").Values("s.Random");
            var inside = new Run($$"""{ "objects": [ {{seed}} ], "actions": [ {"doubleclick": "s"} ] }""").Values("s.Random");
            Assert.Equal(before, outside);
            Assert.NotEqual(before, inside);
        }

        [Fact]
        public void RenderDrawsTheAttributesIntoAPng()
        {
            var file = Path.Combine(Path.GetTempPath(), "tap.png");
            // Deleting the file first ensures the bitmap can only read an image that this run has
            // written.
            File.Delete(file);
            // Backslashes would be escapes inside the JSON string, so the path uses forward
            // slashes.
            var r = new Run($$"""{ "objects": [ { "id": "t", "type": "Tap Buffer", "inputs": { "Reset": false } } ], "actions": [ {"render": "t", "file": "{{file.Replace("\\", "/")}}"} ] }""");
            var line = r.Lines.Single(l => l.StartsWith("t render: "));
            using (var png = new Bitmap(file))
            {
                // The render line ends with the image size, as "WxH".
                Assert.EndsWith($"{png.Width}x{png.Height}", line);
                // A dark pixel on the middle row shows that the box was drawn.
                Assert.Contains(Enumerable.Range(0, png.Width).Select(x => png.GetPixel(x, png.Height / 2)), c => c.R < 128);
                // The count, in white below the nickname, stands out from the canvas and the box.
                var lower = png.Height / 2 + 12;
                // This scans every pixel from row `lower` to the bottom, in row-major order.
                Assert.Contains(Enumerable.Range(lower * png.Width, (png.Height - lower) * png.Width).Select(i => png.GetPixel(i % png.Width, i / png.Width)), c => c.GetBrightness() > 0.95);
            }
        }

        [Fact]
        public void SaveAndOpenKeepTheSettings()
        {
            // Forward slashes keep the path valid inside the JSON string.
            var file = Path.Combine(Path.GetTempPath(), "random.ghx").Replace("\\", "/");
            var r = new Run($$"""
                { "objects": [ { "id": "r", "type": "Random Numbers", "inputs": { "Number": 2 } } ],
                  "actions": [ {"menu": "r", "item": "Gaussian   [-1 to 1]"}, {"save": "{{file}}"}, {"menu": "r", "item": "Normal     [ 0 to 1]"}, {"open": "{{file}}"} ] }
                """);
            // Reopening the file restores Gaussian over the later Normal choice, so the mode is
            // read back from the file.
            Assert.Contains("r Message: Gaussian", r.Lines);
            Assert.Contains("<item name=\"rMode\" type=\"Int32\">3</item>", File.ReadAllText(file));
        }

        [Fact]
        public void SelfTimedComponentsRunScheduledSolutions()
        {
            // MODE is a placeholder that is filled in per run, because the JSON lives in a const.
            const string noise = """{ "objects": [ { "id": "n", "type": "Noise Oscilator", "inputs": { "Number": 2 }, "values": { "referenceAll": MODE } } ] }""";
            var timed = new Run(noise.Replace("MODE", "3"));
            var off = new Run(noise.Replace("MODE", "0"));
            // With mode 0 the component solves only once.
            Assert.Equal(1, off.Definition.Document.SolutionCount);
            // With mode 3 the component keeps scheduling further solutions.
            Assert.True(timed.Definition.Document.SolutionCount > 10);
        }
    }
}
