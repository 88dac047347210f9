/*
 * Xunit tests for the Heteroptera utility and baking components. Each test describes a Grasshopper
 * definition as JSON text, lets `Run` solve it and play the listed actions, then reads the results
 * three ways: through `Values` and `Numbers` on an output, through the printed `Lines`, or
 * directly from `Definition.Objects`. The small helpers only assemble that JSON and filter the
 * printed lines. Some tests also share outside state: `Rhino.RhinoDoc.ActiveDoc`, fixed folders
 * under the system temp path, a local HTTP port and the MAC adaptor value, which is reset after
 * use.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Utilities tab and the baking tools, run against the modelling program's document
    /// stand-in; the host's `doc` action prints it (objects by index).
    /// </summary>
    public class UtilitiesTests
    {
        /// <summary>
        /// Builds a point literal for the JSON inputs, with z defaulting to 0, so P(1, 2) gives
        /// {"point": [1, 2, 0]}.
        /// </summary>
        private static string P(double x, double y, double z = 0) => $$"""{"point": [{{x}}, {{y}}, {{z}}]}""";
        private const string XY = """{"plane": {"origin": [0, 0, 0], "x": [1, 0, 0], "y": [0, 1, 0]}}""";

        /// <summary>
        /// Wraps a single component with id "c" in a whole definition. `extra` is pasted before
        /// "objects" unchanged, so it must end with its own comma, as the `"solutions": 3,` passed
        /// by the camera test does.
        /// </summary>
        private static Run One(string type, string inputs, string values = "{}", string actions = "[]", string extra = "") =>
            new Run($$"""{ {{extra}} "objects": [ { "id": "c", "type": "{{type}}", "inputs": {{inputs}}, "values": {{values}} } ], "actions": {{actions}} }""");

        /// <summary>
        /// Keeps only the printed lines of the `doc` action for one kind of entry; for example
        /// "object" keeps lines such as "doc object 0 Point ...", and "group" or "dimstyle" keep
        /// those entries.
        /// </summary>
        private static string[] Doc(Run r, string what) => r.Lines.Where(l => l.StartsWith("doc " + what)).ToArray();

        /// <summary>
        /// Gives each test a fresh, empty folder under the temp path, so images or saved files from
        /// an earlier run cannot satisfy a File.Exists or Bitmap check.
        /// </summary>
        private static string Temp(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "heteroptera-" + name);
            // The recursive delete clears any files left inside, which a plain Directory.Delete
            // would refuse to do.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            // The path is pasted into JSON strings, where a backslash would start an escape
            // sequence, so forward slashes are returned instead.
            return dir.Replace("\\", "/");
        }

        [Fact]
        public void AllocateByKeyGathersItemsUnderTheirKeys()
        {
            // Keys a, b, a, c produce three branches: {0} for a takes items 0 and 2 (x1, x3), {1}
            // for b takes x2, and {2} for c takes x4.
            var r = One("Allocate By Key", """{ "Key Tag": ["a", "b", "a", "c"], "A": ["x1", "x2", "x3", "x4"] }""");
            Assert.Equal(new[] { "a", "b", "c" }, r.Values("c.Branch Name"));
            Assert.Equal(new[] { "x1", "x3" }, r.Values("c.Data", "{0}"));
            Assert.Equal(new[] { "x4" }, r.Values("c.Data", "{2}"));
        }

        [Fact]
        public void AllocatorOutputsCarryTheirDataOnAndFollowAChangeUpstream()
        {
            // The second solution feeds 10 to 50 through the allocator, so the asserted values
            // show the downstream parameter picked up the change rather than the first list.
            var r = new Run("""
                { "solutions": 2, "objects": [ { "id": "n", "type": "Number", "inputs": { "Number": {"each": [[1, 2, 3, 4, 5], [10, 20, 30, 40, 50]]} } },
                  { "id": "c", "type": "Allocate By Key", "inputs": { "Key Tag": ["red", "blue", "red", "green", "blue"], "A": {"from": "n.Number"} } },
                  { "id": "g", "type": "Generic Data", "inputs": { "Generic Data": {"from": "c.A"} } } ] }
                """);
            // Branches follow the keys in sorted order, blue, green, red. Blue sits at positions 1
            // and 4, giving 20 and 50 in {0}; red sits at 0 and 2, giving 10 and 30 in {2}.
            Assert.Equal(new[] { "20", "50" }, r.Values("g.Generic Data", "{0}"));
            Assert.Equal(new[] { "10", "30" }, r.Values("g.Generic Data", "{2}"));
        }

        [Fact]
        public void AllocateByIndexSendsEveryInputTheSameWay()
        {
            // The "insert" setting gives the component a second data input B next to A; both are
            // split by the same Index list.
            var r = new Run("""{ "objects": [ { "id": "c", "type": "Allocate By Index", "insert": 1, "inputs": { "Index": [0, 2, 0, 1], "A": [10, 20, 30, 40], "B": ["p", "q", "r", "s"] } } ] }""");
            var a = ((IGH_Component)r.Definition.Objects["c"]).Params.Output;
            // There is one output per data input, and each output carries that input's nickname.
            Assert.Equal(new[] { "A", "B" }, a.Select(p => p.NickName));
            // Index 0 appears at positions 0 and 2, so branch {0} collects 10 and 30 from A and p
            // and r from B. Index 2 appears only at position 1, giving 20 and q.
            Assert.Equal(new[] { "10", "30", "p", "r" }, r.Values("c.Data", "{0}"));
            Assert.Equal(new[] { "20", "q" }, r.Values("c.Data", "{2}"));
            // Preserving the structure, items beyond the indices are left out.
            var sub = One("Allocate By Index", """{ "Index": [0, 2], "A": [10, 20, 30] }""", """{ "addbranch": true }""");
            // With addbranch, the index is appended to the source path {0}. Item 20, at index 2,
            // lands in {0;2}, and the third item 30, which has no index, appears nowhere.
            Assert.Equal(new[] { "20" }, sub.Values("c.Data", "{0;2}"));
        }

        [Fact]
        public void AllocateByValueSplitsTheDomainIntoEqualIntervals()
        {
            // The domain runs from the smallest to the largest value, 0.1 to 0.9, and Number 2
            // cuts it into two 0.4-wide intervals. Value 0.1 and 0.4 fall in interval 0; 0.9 and
            // 0.6 fall in interval 1.
            var r = One("Allocate By Value", """{ "Number": 2, "Value": [0.1, 0.9, 0.4, 0.6], "A": ["w", "x", "y", "z"] }""");
            Assert.Equal(new[] { "0.1 To 0.5", "0.5 To 0.9" }, r.Values("c.Intervals"));
            Assert.Equal(new[] { 0.0, 1, 0, 1 }, r.Numbers("c.Index Tree"));
            // Branch {1} therefore holds the items at positions 1 and 3, x and z.
            Assert.Equal(new[] { "x", "z" }, r.Values("c.Data", "{1}"));
            // Per-branch ranges pass over an empty branch.
            var gap = One("Allocate By Value", """{ "Number": 2, "Value": {"{0}": [0.1, 0.9], "{1}": []}, "A": {"{0}": ["w", "x"], "{1}": []} }""", """{ "addbranch": true }""");
            // Branch {0} still gets its own 0.1 to 0.9 split with the index appended, so 0.9 sends
            // x to {0;1}; the empty branch {1} yields nothing and raises no error.
            Assert.Equal(new[] { "x" }, gap.Values("c.Data", "{0;1}"));
        }

        [Fact]
        public void DispatchAddsAnOutputPerPatternIndex()
        {
            // The pattern repeats over the data: items 1, 2, 3 go to outputs 00, 01, 02, then 4
            // and 5 wrap round to 00 and 01.
            var r = One("ToolsHeteroDispatch", """{ "Data": [1, 2, 3, 4, 5], "Pattern": [0, 1, 2] }""");
            Assert.Equal(new[] { 1.0, 4 }, r.Numbers("c.Out 00"));
            Assert.Equal(new[] { 2.0, 5 }, r.Numbers("c.Out 01"));
            Assert.Equal(new[] { 3.0 }, r.Numbers("c.Out 02"));
        }

        [Fact]
        public void EmptyStructureAndExtendBranchBuildPaths()
        {
            // Only the paths are created: the output tree has the two given paths and no items at
            // all.
            var empty = One("Tools EmptyStructure", """{ "Paths": [{"path": "{0;1}"}, {"path": "{2}"}] }""");
            var tree = ((IGH_Component)empty.Definition.Objects["c"]).Params.Output[0].VolatileData;
            Assert.Equal(new[] { "{0;1}", "{2}" }, tree.Paths.Select(p => p.ToString()));
            Assert.Equal(0, tree.DataCount);
            // By default the element is added at the end of the path; the "Prepend" menu item puts
            // it in front instead.
            var append = One("Tools ExtendBranch", """{ "Path": {"path": "{0;1}"}, "Element": 5 }""");
            Assert.Equal(new[] { "{0;1;5}" }, append.Values("c.Path"));
            var prepend = One("Tools ExtendBranch", """{ "Path": {"path": "{0;1}"}, "Element": 5 }""", actions: """[ {"menu": "c", "item": "Prepend"} ]""");
            Assert.Equal(new[] { "{5;0;1}" }, prepend.Values("c.Path"));
        }

        [Fact]
        public void PickItemKeepsTheRowsClicked()
        {
            // Clicks at y 45, 97 and 45 again: 97 − 45 = 52 is two rows, so the second click picks
            // index 2 (value 30), and the third click toggles index 0 back off.
            var r = new Run("""
                { "objects": [ { "id": "n", "type": "Number", "inputs": { "Number": [10, 20, 30, 40] } },
                  { "id": "p", "type": "Pick Item", "inputs": { "Pick Item": {"from": "n.Number"} } } ],
                  "actions": [ {"click": "p", "x": 20, "y": 45}, {"click": "p", "x": 20, "y": 97}, {"click": "p", "x": 20, "y": 45} ] }
                """);
            // Rows sit 26 apart below the title; a second click on a row unpicks it.
            Assert.Equal(new[] { 30.0 }, r.Numbers("p.Pick Item"));
            // A pick past item 255 is kept when saved: at the foot of its scroll bar a list of 300
            // shows 280 to 299, and the last row is picked.
            var dir = Temp("pick");
            // Builds a definition that lists 0 to 299 into Pick Item, with the caller's actions
            // pasted in.
            string Picks(string actions) => $$"""
                { "objects": [ { "id": "n", "type": "Number", "inputs": { "Number": [{{string.Join(", ", Enumerable.Range(0, 300))}}] } },
                  { "id": "p", "type": "Pick Item", "inputs": { "Pick Item": {"from": "n.Number"} } } ], "actions": {{actions}} }
                """;
            // A throwaway run with no actions, used only to lay out the attributes and read their
            // bounds so the scroll bar can be hit.
            var bar = new Run(Picks("[]")).Definition.Objects["p"].Attributes;
            bar.PerformLayout();
            // The click x is taken relative to the pivot, 17 units in from the component's right
            // edge, where the scroll bar sits.
            var x = (int)(bar.Bounds.Right - bar.Pivot.X) - 17;
            // The click at y 545 on the bar scrolls to the foot, the click at x 20, y 540 picks
            // the bottom row, and the save followed by open checks that the pick survives the file
            // round trip.
            var far = new Run(Picks($$"""[ {"click": "p", "x": {{x}}, "y": 545}, {"click": "p", "x": 20, "y": 540}, {"save": "{{dir}}/p.ghx"}, {"open": "{{dir}}/p.ghx"} ]"""));
            Assert.Equal(new[] { 299.0 }, far.Numbers("p.Pick Item"));
        }

        [Fact]
        public void PickObjectTakesTheSelectionOnItsButtonOrFollowsItLive()
        {
            var r = new Run($$"""
                { "document": [ {{P(1, 2, 3)}}, {"line": [[0, 0, 0], [1, 0, 0]]} ],
                  "objects": [ { "id": "s", "type": "Pick Object", "inputs": { "Live": false } }, { "id": "l", "type": "Pick Object", "inputs": { "Live": true } } ],
                  "actions": [ {"select": [0]}, {"select": [1]}, {"click": "s"}, {"deselect": [1]} ] }
                """);
            // Document objects are listed in the order the JSON created them, so doc[0] is the
            // point and doc[1] the line.
            var doc = Rhino.RhinoDoc.ActiveDoc.Objects.ToList();
            // The button on s captures what was selected at the moment of the click, both objects,
            // and ignores the later deselect.
            Assert.Equal(new[] { doc[0].Id.ToString(), doc[1].Id.ToString() }, r.Values("s.GUID"));
            // Live, each selection adds to the set: object 0 stays once 1 is deselected.
            Assert.Equal(new[] { doc[0].Id.ToString() }, r.Values("l.GUID"));
            // The live component reports its mode in its message.
            Assert.Contains("l Message: Live!", r.Lines);
        }

        [Fact]
        public void GraphMapperControllerSetsTheFrameAndCurveOfItsMappers()
        {
            // A source that is no graph mapper is passed over.
            var r = new Run("""
                { "objects": [ { "id": "n", "type": "Number", "inputs": { "Number": [0, 5, 10] } },
                  { "id": "m", "type": "Graph Mapper", "inputs": { "Graph Mapper": {"from": "n.Number"} } },
                  { "id": "c", "type": "GraphMapper Controller", "inputs": { "<Graph Mapper": [{"from": "m.Graph Mapper"}, {"from": "n.Number"}], "Input Range": {"interval": [0, 10]},
                    "Output Range": {"interval": [0, 100]}, "Decimal": {"curve": {"degree": 2, "points": [[2, 1, 0], [6, 1, 0], [6, 3, 0]]}} } } ] }
                """);
            // The curve is fitted into the unit square: it stays low, then rises at the end.
            var v = r.Numbers("m.Graph Mapper");
            // With input range 0 to 10 and output range 0 to 100, the ends 0 and 10 map to 0 and
            // 100. Rounding to six places absorbs floating-point error at the curve ends.
            Assert.Equal(new[] { 0.0, 100 }, new[] { v[0], v[2] }.Select(x => Math.Round(x, 6)));
            // The middle input 5 must come out well under the linear 50, which shows the fitted
            // curve rather than a straight map.
            Assert.InRange(v[1], 1, 40);
        }

        [Fact]
        public void GenePoolControllerSetsCountDomainAndDecimals()
        {
            // With no randomizing, each gene sits at the middle of the domain: (0 + 3) / 2 = 1.5,
            // which shown with 0 decimals reads 2 for all three genes.
            var r = new Run("""
                { "objects": [ { "id": "g", "type": "Gene Pool" },
                  { "id": "c", "type": "GNC", "inputs": { "<<Gene Pool": {"from": "g.Gene Pool"}, "Count": 3, "Domain": {"interval": [0, 3]}, "Decimal": 0 } } ] }
                """);
            Assert.Equal(new[] { 2.0, 2, 2 }, r.Numbers("g.Gene Pool"));
            var unit = new Run("""
                { "objects": [ { "id": "g", "type": "Gene Pool" },
                  { "id": "c", "type": "GNC", "inputs": { "<<Gene Pool": {"from": "g.Gene Pool"}, "Count": 1, "Domain": {"interval": [0.2, 0.7]}, "Decimal": 2 } } ] }
                """);
            // (0.2 + 0.7) / 2 = 0.45, kept as is with 2 decimals.
            Assert.Equal(new[] { 0.45 }, unit.Numbers("g.Gene Pool"));
            var rand = new Run("""
                { "objects": [ { "id": "g", "type": "Gene Pool" },
                  { "id": "c", "type": "GNC", "inputs": { "<<Gene Pool": {"from": "g.Gene Pool"}, "Count": 40, "Domain": {"interval": [0, 10]}, "Decimal": 3, "Randomize Amount": 0.2 }, "values": { "rand": true } } ],
                  "actions": [ {"doubleclick": "c"} ] }
                """);
            // A double-click in Randomize Mode moves genes by up to 0.2 of the range from the middle.
            Assert.All(rand.Numbers("g.Gene Pool"), x => Assert.InRange(x, 3, 7));
            // Range 10 times 0.2 allows a shift of up to 2 from the middle 5, hence 3 to 7. The
            // distinct check proves the genes were actually moved rather than all left at 5.
            Assert.True(rand.Numbers("g.Gene Pool").Distinct().Count() > 1);
        }

        [Fact]
        public void EncryptionRoundTripsInEachModeAndRefusesAWrongKey()
        {
            // Chains encryptor e into d; the two differ only by "toto" set to false on d, which
            // turns e's output back into the original text. `mode` sets referenceAll on both.
            string Pair(int mode) => $$"""
                { "objects": [ { "id": "e", "type": "Encrypt / Decrypt", "inputs": { "Lace": "Hello there", "Password": "pw" }, "values": { "referenceAll": {{mode}} } },
                  { "id": "d", "type": "Encrypt / Decrypt", "inputs": { "Lace": {"from": "e.Lace"}, "Password": "pw" }, "values": { "referenceAll": {{mode}}, "toto": false } } ] }
                """;
            var global = new Run(Pair(0));
            // In global mode the ciphertext must differ from the text, and d must recover it.
            Assert.NotEqual("Hello there", global.Values("e.Lace")[0]);
            Assert.Equal(new[] { "Hello there" }, global.Values("d.Lace"));
            // Internal mode keys with this machine's address, so only it can decrypt.
            var inner = new Run(Pair(1));
            // The same text and password give a different ciphertext in internal mode than in
            // global mode.
            Assert.NotEqual(global.Values("e.Lace"), inner.Values("e.Lace"));
            Assert.Equal(new[] { "Hello there" }, inner.Values("d.Lace"));
            Assert.Contains("d Message: Internal\nDecryption", string.Join("\n", inner.Lines));
            // Signature mode carries the encryptor's signature; the password alone decrypts it, on any machine.
            var signed = new Run(Pair(2));
            Assert.Equal(new[] { "Hello there" }, signed.Values("d.Lace"));
            // Sets the adaptor to another address before decrypting the signed text in a fresh
            // run. The finally block resets it whether or not the assertion passes, so later tests
            // do not see the changed value.
            var mac = Heteroptera.Kernel.Assets.MacAdaptor.Create();
            mac.Value = "0A0B0C0D0E0F";
            try { Assert.Equal(new[] { "Hello there" }, One("Encrypt / Decrypt", $$"""{ "Lace": "{{signed.Values("e.Lace")[0]}}", "Password": "pw" }""", """{ "referenceAll": 2, "toto": false }""").Values("c.Lace")); }
            finally { mac.Reset(); }
            // The replacement is anchored on d's "toto" setting, so only d's password changes; e,
            // which has no toto, still encrypts with "pw".
            var wrong = new Run(Pair(0).Replace("\"Password\": \"pw\" }, \"values\": { \"referenceAll\": 0, \"toto\": false", "\"Password\": \"other\" }, \"values\": { \"referenceAll\": 0, \"toto\": false"));
            Assert.Contains("d Remark: NOT MATCHED KEY !!!", wrong.Lines);
            // A Persian key turns the text for left-to-right display instead.
            var fa = One("Encrypt / Decrypt", """{ "Lace": "سلام 123", "Password": "farsi" }""");
            // The letters of the Persian word are reversed and the two words swap places, while
            // the digits keep their order.
            Assert.Equal(new[] { "123 مالس" }, fa.Values("c.Lace"));
        }

        [Fact]
        public void UnicodeGivesTheCharacterOfACodePoint()
        {
            // Each index is read as a code point: 65 gives A, 1587 gives the Arabic-script letter
            // shown.
            Assert.Equal(new[] { "A", "س" }, One("Unicode", """{ "Index": [65, 1587] }""").Values("c.Unicode"));
        }

        [Fact]
        public void HttpRequestSendsEachMethodWithItsData()
        {
            // A small local HTTP server that echoes each request back, so the test can see what
            // the component sent.
            var listener = new HttpListener();
            // A random port from 18000 to 18999 lowers the chance of clashing with another
            // listener on the machine.
            var port = 18000 + new Random().Next(1000);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var server = new Thread(() =>
            {
                try
                {
                    // Serves requests until `listener.Stop` in the finally block makes GetContext
                    // throw; that exception ends the loop quietly.
                    while (true)
                    {
                        var c = listener.GetContext();
                        var body = new StreamReader(c.Request.InputStream).ReadToEnd();
                        // The reply is the method, the path with its query, and the body,
                        // separated by spaces. An empty body therefore leaves a trailing space, as
                        // the GET assertions expect.
                        var reply = Encoding.UTF8.GetBytes($"{c.Request.HttpMethod} {c.Request.Url.PathAndQuery} {body}");
                        c.Response.OutputStream.Write(reply, 0, reply.Length);
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
            }) { IsBackground = true };
            server.Start();
            try
            {
                // `type` selects the request method in the order GET, POST, PUT, DELETE. Each call
                // builds a new one-component run, clicks it and waits for the reply before reading
                // Result.
                string Send(int type, string data = "a:1", string delimiter = ":") => One("Http Request", $$"""{ "URL": "http://127.0.0.1:{{port}}/items", "Data": ["{{data}}"], "Delimiter": "{{delimiter}}", "RequestType": {{type}} }""",
                    actions: """[ {"click": "c"}, {"wait": 5000} ]""").Values("c.Result")[0];
                Assert.StartsWith("GET /items", Send(0));
                // For POST and PUT, "a:1" split on ":" is sent as a JSON body with the value as a
                // string, {"a":"1"}.
                Assert.Equal("POST /items {\"a\":\"1\"}", Send(1));
                Assert.Equal("PUT /items {\"a\":\"1\"}", Send(2));
                Assert.StartsWith("DELETE /items", Send(3));
                // For GET, the data becomes a query string after "/items/" and nothing goes in the
                // body.
                Assert.Equal("GET /items/?city=Oslo ", Send(0, "city=Oslo", "="));
                // A value with '&' stays one field; an entry with no delimiter answers with the format error.
                Assert.Equal("GET /items/?city=Oslo+%26+Bergen ", Send(0, "city:Oslo & Bergen"));
                Assert.Equal("Data-Format Error !!!", Send(1, "novalue"));
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void CameraStoryRecordsKeyFramesAndReplaysThemAtT()
        {
            // The preview image is written into a fresh folder so the pixel check reads this run's
            // render.
            var file = Path.Combine(Temp("story"), "story.png");
            // A frame held (Control 2) before a reset (Control 1) is cleared with it.
            var r = One("Cam Story", """{ "Time": 0.5, "Control": {"each": [2, 1, 0]} }""", extra: "\"solutions\": 3,", actions: $$"""
                [ {"camera": {"location": [0, 0, 10], "target": [0, 0, 0], "lens": 50} }, {"click": "c"},
                  {"camera": {"location": [10, 0, 10], "target": [10, 0, 0], "lens": 30} }, {"click": "c"},
                  {"menu": "c", "item": "Linear Change"}, {"doc": true}, {"render": "c", "file": "{{file}}"} ]
                """);
            // Halfway between the two frames.
            Assert.Contains("doc camera {5, 0, 10} to {5, 0, 0} lens 40", r.Lines);
            // The dots attribute marks the frames under the component.
            using (var png = new Bitmap(file))
                Assert.Contains(Enumerable.Range(0, png.Width * png.Height).Select(i => png.GetPixel(i % png.Width, i / png.Width)), c => c.R > 100 && c.G < 40 && c.B < 40);
        }

        [Fact]
        public void CaptureWritesNumberedImagesOfTheAskedSize()
        {
            // Each button click writes the next numbered file, so two clicks give shot000 and
            // shot001. Ext 0 writes PNG at exactly X-Size by Y-Size.
            var dir = Temp("capture");
            var r = One("Capture", $$"""{ "Path": "{{dir}}/shots", "Filename": "shot", "Ext": 0, "X-Size": 64, "Y-Size": 32 }""",
                actions: """[ {"click": "c"}, {"click": "c"} ]""");
            foreach (var name in new[] { "shots/shot000.png", "shots/shot001.png" })
                using (var png = new Bitmap(Path.Combine(dir, name)))
                    Assert.Equal(new Size(64, 32), png.Size);
            // The Filename output names the most recent file written.
            Assert.StartsWith("shot001.png", r.Values("c.Filename")[0]);
            var svg = One("Capture", $$"""{ "Path": "{{dir}}/vector", "Filename": "v", "Ext": 6, "X-Size": 100 }""", actions: """[ {"click": "c"} ]""");
            // Ext 6 writes SVG; with no Y-Size given, width 100 comes out with height 75.
            Assert.Contains("width=\"100\" height=\"75\"", File.ReadAllText(Path.Combine(dir, "vector/v000.svg")));
        }

        [Fact]
        public void BackingCaptureBakesAndCapturesEachFrame()
        {
            var dir = Temp("backing");
            // One colour serves both points, and one Capture pass writes a single numbered image.
            var r = One("Baking-capture", $$"""{ "Geometry": [{{P(0, 0)}}, {{P(1, 1)}}], "Color": [{"colour": [0, 0, 255]}], "Path": "{{dir}}", "Filename": "f", "X-Size": 40, "Capture": true }""",
                actions: """[ {"doc": true} ]""");
            Assert.Equal(new[] { "f000.png" }, r.Values("c.Filename"));
            Assert.True(File.Exists(Path.Combine(dir, "f000.png")));
            // The single colour is applied to every baked object: both points carry 0,0,255.
            Assert.Equal(2, Doc(r, "object").Count(l => l.Contains("colour=0,0,255")));
        }

        [Fact]
        public void TextBakerPreviewsAndBakesTextsOrDotsWithTheirAttributes()
        {
            // "%Notes" names a layer, while the red colour applies to the second text;
            // Justification 4 reads as MiddleCenter in the message.
            const string inputs = """
                { "Location": [{"plane": {"origin": [0, 0, 0], "x": [1, 0, 0], "y": [0, 1, 0]}}, {"plane": {"origin": [5, 0, 0], "x": [1, 0, 0], "y": [0, 1, 0]}}],
                  "Text": ["hello", "world"], "Size": 2, "Attribute": ["%Notes", {"colour": [255, 0, 0]}], "Justification": 4, "Bake": true }
                """;
            var text = One("Textbake", inputs, actions: """[ {"preview": "c"}, {"doc": true} ]""");
            Assert.Contains("c Message: MiddleCenter", text.Lines);
            // Preview follows the attributes: "hello" on its layer draws in black, and "world"
            // draws in its own red. Size 2 shows as h2.
            Assert.Equal(new[] { "c preview: Draw3dText 1 'hello' h2 #FF000000", "c preview: Draw3dText 1 'world' h2 #FFFF0000" }, text.Lines.Where(l => l.StartsWith("c preview")));
            Assert.Contains(Doc(text, "object"), l => l.Contains("TextEntity") && l.Contains("layer=Notes") && l.Contains("'hello'"));
            Assert.Contains(Doc(text, "object"), l => l.Contains("colour=255,0,0") && l.Contains("'world'"));
            // The "Text Dot" menu item switches both preview and bake from text entities to dots.
            var dots = One("Textbake", inputs, actions: """[ {"menu": "c", "item": "Text Dot"}, {"preview": "c"}, {"doc": true} ]""");
            Assert.Contains("c preview: DrawDot 1 'world' #FFFF0000", dots.Lines);
            Assert.Equal(2, Doc(dots, "object").Count(l => l.Contains("TextDot")));
        }

        [Fact]
        public void QuickBakeBakesWithItemAttributesInEachGroupMode()
        {
            // A point and a line. "first" becomes the point's name, and "%Parts" puts the line on
            // layer Parts with no name.
            string Bake(int mode) => $$"""{ "Geometry": [{{P(0, 0)}}, {"line": [[0, 0, 0], [0, 3, 0]]}], "Attribute": ["first", "%Parts"], "Bake": true }""";
            // Group mode is set through referenceAll; here each branch forms a group, numbered 0.
            var branch = One("QB", Bake(2), """{ "referenceAll": 2 }""", """[ {"doc": true} ]""");
            Assert.Equal(new[] { "doc object 0 Point name=first layer=Default colour=layer groups=0 {0, 0, 0}", "doc object 1 LineCurve name= layer=Parts colour=layer groups=0 {0, 0, 0} {0, 3, 0}" }, Doc(branch, "object"));
            Assert.Equal(2, branch.Values("c.GUID").Length);
            // Each branch outputs only the ids it baked.
            Assert.Single(One("QB", $$"""{ "Geometry": {"{0}": [{{P(0, 0)}}], "{1}": [{{P(1, 0)}}]}, "Bake": true }""").Values("c.GUID", "{1}"));
            // With no referenceAll value set, nothing is grouped.
            var none = One("QB", Bake(0), actions: """[ {"doc": true} ]""");
            Assert.Empty(Doc(none, "group"));
            // Temporary bakes replace what the last solution baked.
            var temporary = new Run($$"""{ "solutions": 2, "objects": [ { "id": "c", "type": "QB", "inputs": {{Bake(1)}}, "values": { "referenceAll": 1 } } ], "actions": [ {"doc": true} ] }""");
            Assert.Equal(2, Doc(temporary, "object").Length);
            var all = new Run($$"""{ "solutions": 2, "objects": [ { "id": "c", "type": "QB", "inputs": {{Bake(4)}}, "values": { "referenceAll": 4 } } ], "actions": [ {"doc": true} ] }""");
            // Mode 4 keeps both solutions' bakes, objects 0 to 3, in one group named QuickBake.
            Assert.Equal(new[] { "doc group 0 QuickBake: 0,1,2,3" }, Doc(all, "group"));
        }

        [Fact]
        public void QuickHatchPreviewsAndBakesHatches()
        {
            // A 4 by 2 rectangle and a unit circle centred at x 10.
            const string curves = """[{"rectangle": [0, 0, 4, 2]}, {"circle": {"center": [10, 0, 0], "radius": 1}}]""";
            var preview = One("QHatch", $$"""{ "Curve": {{curves}}, "Pattern": 1, "Scale": 0.5 }""", actions: """[ {"preview": "c"} ]""");
            // Lines half a unit apart across each boundary: four over the rectangle.
            Assert.Contains("c preview: DrawLines 4 t1 #FF4682B4", preview.Lines);
            var baked = One("QHatch", $$"""{ "Curve": {{curves}}, "Bake": true, "Attribute": [{"colour": [0, 255, 0]}] }""", actions: """[ {"doc": true} ]""");
            Assert.Equal(2, Doc(baked, "object").Count(l => l.Contains("Hatch") && l.Contains("colour=0,255,0")));
            // The text from the first brace holds each hatch's corners: the rectangle spans 0,0 to
            // 4,2, and the circle of radius 1 at 10,0 spans 9,-1 to 11,1.
            Assert.Equal(new[] { "{0, 0, 0} {4, 2, 0}", "{9, -1, 0} {11, 1, 0}" }, Doc(baked, "object").Select(l => l.Substring(l.IndexOf('{'))));
            var open = One("QHatch", """{ "Curve": {"line": [[0, 0, 0], [1, 0, 0]]} }""");
            Assert.Contains("c Warning: Some Curves are not closed.", open.Lines);
            // This polyline is closed, but its third vertex lifts to z 1, so it is not flat and
            // gets the second warning rather than the first.
            var bent = One("QHatch", """{ "Curve": {"polyline": [[0, 0, 0], [1, 0, 0], [1, 1, 1], [0, 1, 0], [0, 0, 0]]} }""");
            Assert.Contains("c Warning: Some Curves could not be hatched.", bent.Lines);
        }

        [Fact]
        public void TextBakeStyleBakesTextsInNamedDimensionStyles()
        {
            // Each style name that is not yet in the document is added after Default, with height
            // 1.
            var r = One("Text-Bake", $$"""{ "Location": {{XY}}, "Text": ["a", "b"], "StyleName": ["Big", "Small"], "Bake": true }""", actions: """[ {"doc": true} ]""");
            Assert.Equal(new[] { "doc dimstyle 0 Default h1", "doc dimstyle 1 Big h1", "doc dimstyle 2 Small h1" }, Doc(r, "dimstyle"));
            Assert.Contains(Doc(r, "object"), l => l.EndsWith("'b' at {0, 0, 0} style=Small"));
        }

        [Fact]
        public void OvulationBakesEachStepIntoTheNextGridCell()
        {
            // The 3 by 3 boundary sets the grid cell width, and two solutions give two ovulation
            // steps.
            var r = new Run($$"""
                { "solutions": 2, "objects": [ { "id": "c", "type": "Ovulate", "inputs": { "Geometry": [{{P(0, 0)}}, {"circle": {"center": [1, 1, 0], "radius": 0.5} }, {{XY}}],
                  "Boundary": {"rectangle": [0, 0, 3, 3]}, "Bake": true } } ], "actions": [ {"doc": true} ] }
                """);
            // Two steps: the second sits one cell (3 wide) to the right of the first. The plane is
            // no document geometry: it bakes nothing and stops nothing.
            var points = Doc(r, "object").Where(l => l.Contains(" Point ")).ToArray();
            // Only the point is checked; the first step already bakes it one cell over, at x 3,
            // and the second at x 6.
            Assert.Equal(2, points.Length);
            Assert.EndsWith("{3, 0, 0}", points[0]);
            Assert.EndsWith("{6, 0, 0}", points[1]);
            // Baked objects are named by generation, and the Number output reports the step count,
            // 2 after two solutions.
            Assert.Contains(Doc(r, "object"), l => l.Contains("'Generation item #002'"));
            Assert.Contains("c.Number {0} [0] 2", r.Lines);
            // By default it groups by layer and groups all, and its menu ticks both.
            Assert.Contains("c Message: [ Group by Layer ]", r.Lines);
            // Fills a fresh drop-down with the component's own menu so the ticked items can be
            // read directly.
            var menu = new ToolStripDropDown();
            r.Definition.Objects["c"].AppendMenuItems(menu);
            var items = menu.Items.OfType<ToolStripMenuItem>().ToList();
            Assert.True(items.Single(i => i.Text == "Group All").Checked);
            Assert.Equal("By Layer", items.Single(i => i.Text == "Grouping:").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Checked).Text);
        }

        [Fact]
        public void TransformationMovesDocumentObjectsOnItsButton()
        {
            // The 4 by 4 matrix is given row by row; its only off-identity entry moves x by 5.
            var r = new Run($$"""
                { "document": [ {{P(1, 2, 3)}}, {"line": [[0, 0, 0], [1, 0, 0]]} ],
                  "objects": [ { "id": "c", "type": "Xform", "inputs": { "Rhino Geometry": [{"object": 0}, {"object": 1}], "Transform": {"transform": [1, 0, 0, 5, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1]} } } ],
                  "actions": [ {"doc": true}, {"click": "c"}, {"doc": true} ] }
                """);
            // The doc is printed before and after the click: entries 0 and 1 show the objects
            // before, 2 and 3 after.
            var objects = Doc(r, "object");
            Assert.Equal("doc object 0 Point name= layer=Default colour=layer groups= {1, 2, 3}", objects[0]);
            // The point keeps index 0 after moving from 1,2,3 to 6,2,3, so it is transformed in
            // place rather than added as a new object.
            Assert.Equal("doc object 0 Point name= layer=Default colour=layer groups= {6, 2, 3}", objects[2]);
            Assert.EndsWith("{5, 0, 0} {6, 0, 0}", objects[3]);
        }

        [Fact]
        public void AttributesReadLayersNamesAndColours()
        {
            // A leading % names a layer; reading LayerIndex back through ActiveDoc shows a layer
            // named Walls exists there.
            var layer = new Heteroptera.Att_Goo("%Walls").Value;
            Assert.Equal("Walls", Rhino.RhinoDoc.ActiveDoc.Layers[layer.LayerIndex].Name);
            var named = new Heteroptera.Att_Goo("door");
            Assert.Equal("door", named.Value.Name);
            // Casting a colour sets the object colour and switches its source to the object, so
            // the colour is used instead of the layer's.
            Assert.True(named.CastFrom(Color.Red));
            Assert.Equal(Color.Red.ToArgb(), named.Value.ObjectColor.ToArgb());
            Assert.Equal(Rhino.DocObjects.ObjectColorSource.ColorFromObject, named.Value.ColorSource);
            // A plain number has no attribute meaning, so the cast is refused.
            Assert.False(new Heteroptera.Att_Goo().CastFrom(3.5));
        }
    }
}
