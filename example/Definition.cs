// A definition file: the objects to place and wire, the literal data of their inputs, their stored
// values, how many solutions to run and which canvas actions to take; then every output is printed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json.Linq;
using Rhino.Display;
using Rhino.Geometry;

namespace Example
{
    /// <summary>
    /// Holds one parsed definition. Build runs again on an "open" action and replaces Document,
    /// Objects and the `each` inputs, while the Rhino document and its object ids stay as they are.
    /// </summary>
    public class Definition
    {
        /// <summary>
        /// Caps the scheduled solutions run after one step, so an object that keeps rescheduling
        /// cannot keep the run going.
        /// </summary>
        private const int ScheduledCap = 50;
        private readonly JObject _json;
        private readonly string _dir;
        /// <summary>
        /// Each input fed from an `each` array, with its values; solution k uses value k.
        /// </summary>
        private readonly List<KeyValuePair<IGH_Param, JArray>> _each = new List<KeyValuePair<IGH_Param, JArray>>();

        public GH_Document Document { get; private set; }
        public Dictionary<string, IGH_DocumentObject> Objects { get; } = new Dictionary<string, IGH_DocumentObject>();

        public Definition(string json, string dir = ".")
        {
            _json = JObject.Parse(json);
            _dir = dir;
            // The Rhino document exists before the `document` geometry is added. The ids are kept
            // in file order, so index n in an "object" literal or a select action means the nth
            // entry.
            Rhino.RhinoDoc.Create(null);
            foreach (var g in _json["document"] ?? new JArray())
                _document.Add(Rhino.RhinoDoc.ActiveDoc.Objects.Add(Geometry(Literal(g))));
            Build(null);
        }

        /// <summary>The ids of the definition's `document` objects, in order.</summary>
        private readonly List<Guid> _document = new List<Guid>();

        /// <summary>
        /// n must lie in 0..count-1; anything else is a DefinitionException rather than an index
        /// error.
        /// </summary>
        private Guid DocumentObject(JToken n) =>
            (int)n >= 0 && (int)n < _document.Count ? _document[(int)n] : throw new DefinitionException("unknown object: " + n);

        private static GeometryBase Geometry(object value) =>
            GH_Convert.TryConvert(value, typeof(GeometryBase), out var g) ? (GeometryBase)g : throw new DefinitionException("not geometry: " + value);

        /// <summary>Places the objects (reading each one's saved state from the archive, if any), then wires and fills their inputs.</summary>
        private void Build(GH_Chunk archive)
        {
            // A new document and canvas on every Build, so an "open" starts clean instead of
            // adding to the old objects.
            Document = new GH_Document();
            Instances.ActiveCanvas = new GH_Canvas(Document, null);
            Objects.Clear();
            _each.Clear();
            var placed = new List<KeyValuePair<IGH_DocumentObject, JObject>>();
            foreach (JObject o in _json["objects"] ?? new JArray())
            {
                var id = (string)o["id"];
                var obj = Instances.ComponentServer.EmitObject(Find((string)o["type"]).ComponentGuid);
                // Object k gets its pivot at (200k, 0): the third object sits at (400, 0). Render
                // and click offsets are relative to this pivot.
                obj.Attributes.Pivot = new PointF(200 * placed.Count, 0);
                // `values` are set first and the archive is read after, so a saved state read on
                // "open" overrides them.
                foreach (var v in (JObject)o["values"] ?? new JObject()) SetValue((GH_DocumentObject)obj, v.Key, v.Value);
                if (archive?.FindChunk(id) is GH_IReader saved) obj.Read(saved);
                Document.AddObject(obj, false);
                // Parameters are inserted before any wiring so that `inputs` can name them.
                // Nothing is recomputed, because nothing is connected yet.
                for (var k = 0; k < ((int?)o["insert"] ?? 0); k++) Insert(obj, true, null, false);
                Objects[id] = obj;
                placed.Add(new KeyValuePair<IGH_DocumentObject, JObject>(obj, o));
            }
            // Wiring is a second pass, so a "from" may name an object that is placed later in the
            // list.
            foreach (var kv in placed)
            foreach (var input in (JObject)kv.Value["inputs"] ?? new JObject())
            {
                var param = Input(kv.Key, input.Key);
                // An input is one {"from": "id.Output"}, a non-empty array of such links, {"each":
                // [...]}, or else a literal. An empty array is therefore an empty literal list.
                if (input.Value is JObject link && link["from"] != null) param.AddSource(Output((string)link["from"]));
                else if (input.Value is JArray links && links.Count > 0 && links.All(l => l is JObject w && w["from"] != null))
                    foreach (var l in links) param.AddSource(Output((string)l["from"]));
                else if (input.Value is JObject each && each["each"] is JArray values)
                {
                    _each.Add(new KeyValuePair<IGH_Param, JArray>(param, values));
                    // The first `each` value goes in now, so the object has data before Run
                    // applies the others.
                    SetPersistent(param, values[0]);
                }
                else SetPersistent(param, input.Value);
            }
        }

        /// <summary>Finds an object type by Name, then NickName (a shown one before a hidden one), then guid.</summary>
        private static IGH_DocumentObject Find(string type)
        {
            // Hidden proxies sort before shown ones, so LastOrDefault prefers a shown type when a
            // Name or NickName is shared.
            var all = Instances.ComponentServer.ObjectProxies.OrderBy(o => o.Exposure != GH_Exposure.hidden).ToList();
            return all.LastOrDefault(o => o.Name == type) ?? all.LastOrDefault(o => o.NickName == type)
                   ?? all.FirstOrDefault(o => o.ComponentGuid.ToString() == type.Trim('{', '}').ToLowerInvariant())
                   ?? throw new DefinitionException("unknown type: " + type);
        }

        private static IEnumerable<IGH_Param> Inputs(IGH_DocumentObject o) =>
            o is IGH_Component c ? c.Params.Input : o is IGH_Param p ? new[] { p } : Enumerable.Empty<IGH_Param>();

        private static IEnumerable<IGH_Param> Outputs(IGH_DocumentObject o) =>
            o is IGH_Component c ? c.Params.Output : o is IGH_Param p ? new[] { p } : Enumerable.Empty<IGH_Param>();

        /// <summary>
        /// A Name match wins over a NickName match. Among equal names, the first parameter wins.
        /// </summary>
        private static IGH_Param ByName(IEnumerable<IGH_Param> side, string name, string what) =>
            side.FirstOrDefault(p => p.Name == name) ?? side.FirstOrDefault(p => p.NickName == name)
            ?? throw new DefinitionException($"unknown {what}: {name}");

        private static IGH_Param Input(IGH_DocumentObject o, string name) => ByName(Inputs(o), name, "input of " + o.Name);

        private IGH_Param Output(string reference)
        {
            // The reference splits at its first dot, so "a.Result" is output "Result" of object
            // "a". Object ids therefore cannot contain a dot, but output names can.
            var dot = reference.IndexOf('.');
            if (dot < 0 || !Objects.TryGetValue(reference.Substring(0, dot), out var o))
                throw new DefinitionException("unknown output: " + reference);
            return ByName(Outputs(o), reference.Substring(dot + 1), "output");
        }

        private static void SetValue(GH_DocumentObject o, string key, JToken v)
        {
            switch (v.Type)
            {
                case JTokenType.Boolean: o.SetValue(key, (bool)v); break;
                case JTokenType.Integer: o.SetValue(key, (int)v); break;
                case JTokenType.Float: o.SetValue(key, (double)v); break;
                default: o.SetValue(key, (string)v); break;
            }
        }

        /// <summary>Puts literal data into a parameter: one value, a list (one branch) or a tree keyed by paths.</summary>
        private void SetPersistent(IGH_Param p, JToken token)
        {
            // PersistentData is reached by reflection because it belongs to the generic persistent
            // parameter class, whose item type varies.
            var data = p.GetType().GetProperty("PersistentData")?.GetValue(p)
                       ?? throw new DefinitionException($"{p.Name} takes no literal data");
            var t = data.GetType();
            // Cleared first, so each later `each` value replaces the earlier data instead of
            // adding to it.
            t.GetMethod("Clear").Invoke(data, null);
            // A tree is an object whose keys all start with "{", such as {"{0;1}": [1, 2], "{1}":
            // 3}. An empty object therefore clears the data. Anything else, literal objects like
            // {"point": ...} included, is branch {0}.
            var branches = token is JObject tree && tree.Properties().All(x => x.Name.StartsWith("{"))
                ? tree.Properties().Select(x => new KeyValuePair<string, JToken>(x.Name, x.Value))
                : new[] { new KeyValuePair<string, JToken>("{0}", token) };
            foreach (var b in branches)
            {
                if (!GH_Path.TryParse(b.Key, out var path)) throw new DefinitionException("bad path: " + b.Key);
                t.GetMethod("EnsurePath", new[] { typeof(GH_Path) }).Invoke(data, new object[] { path });
                // A non-array is one item; an empty array leaves the path present but empty.
                var items = b.Value is JArray a ? a.ToList() : new List<JToken> { b.Value };
                foreach (var item in items)
                    t.GetMethod("Append", new[] { p.Type, typeof(GH_Path) }).Invoke(data, new object[] { ToGoo(p, Literal(item)), path });
            }
        }

        private static IGH_Goo ToGoo(IGH_Param p, object value)
        {
            if (value == null) return null;
            // Generic parameters take whatever GH_Convert makes of the value. Other parameters
            // construct their own goo type, which needs a parameterless constructor, and cast into
            // it.
            if (p.Type == typeof(IGH_Goo)) return GH_Convert.ToGoo(value);
            if (p.Type == typeof(IGH_GeometricGoo)) return GH_Convert.ToGeometricGoo(value);
            var goo = (IGH_Goo)Activator.CreateInstance(p.Type);
            if (!goo.CastFrom(value)) throw new DefinitionException($"{p.Name} can't take {value}");
            return goo;
        }

        /// <summary>
        /// Z is optional: [1, 2] is (1, 2, 0).
        /// </summary>
        private static Point3d P(JToken t) => new Point3d((double)t[0], (double)t[1], t.Count() > 2 ? (double)t[2] : 0);
        private static Vector3d V(JToken t) => new Vector3d(P(t));

        /// <summary>Turns a literal of the definition format into a value.</summary>
        public object Literal(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Integer: return (int)t;
                case JTokenType.Float: return (double)t;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.String: return (string)t;
                case JTokenType.Null: return null;
            }
            // Anything other than a scalar must be an object with exactly one key naming the kind.
            if (!(t is JObject o) || o.Count != 1) throw new DefinitionException("bad literal: " + t.ToString(Newtonsoft.Json.Formatting.None));
            var kind = o.Properties().First().Name;
            var v = o[kind];
            switch (kind)
            {
                case "point": return P(v);
                case "vector": return V(v);
                case "line": return new Line(P(v[0]), P(v[1]));
                case "polyline": return new Polyline(v.Select(P));
                case "curve": return Curve.CreateControlPointCurve(v["points"].Select(P), (int)v["degree"]);
                case "circle": return new Circle(P(v["center"]), (double)v["radius"]);
                // Two opposite corners [x0, y0, x1, y1] on the world XY plane.
                case "rectangle": return new Rectangle3d(Plane.WorldXY, new Point3d((double)v[0], (double)v[1], 0), new Point3d((double)v[2], (double)v[3], 0));
                case "interval": return new Interval((double)v[0], (double)v[1]);
                case "interval2d": return new UVInterval(new Interval((double)v[0][0], (double)v[0][1]), new Interval((double)v[1][0], (double)v[1][1]));
                case "complex": return new Complex((double)v[0], (double)v[1]);
                case "plane": return new Plane(P(v["origin"]), V(v["x"]), V(v["y"]));
                case "box": return new Box(new BoundingBox(P(v[0]), P(v[1])));
                case "brep": return new Box(new BoundingBox(P(v[0]), P(v[1]))).ToBrep();
                // Four corners in order around the outline. The second edge runs from the fourth
                // to the third, so both rulings point the same way: [[0,0],[1,0],[1,1],[0,1]]
                // rules (0,0)-(1,0) against (0,1)-(1,1).
                case "surface": return NurbsSurface.CreateRuledSurface(new LineCurve(P(v[0]), P(v[1])), new LineCurve(P(v[3]), P(v[2])));
                // Red, green and blue; alpha is always 255.
                case "colour": return Color.FromArgb((int)v[0], (int)v[1], (int)v[2]);
                // Sixteen values, row by row; value 6 goes to row 1, column 2.
                case "transform":
                    var xform = new Transform();
                    for (var k = 0; k < 16; k++) xform[k / 4, k % 4] = (double)v[k];
                    return xform;
                case "twistedbox": return new SquishyXMorphs.GH_TwistedBox(new Rhino.Collections.Point3dList(v.Select(P)));
                case "path": return GH_Path.TryParse((string)v, out var path) ? path : throw new DefinitionException("bad path: " + v);
                case "object": return DocumentObject(v);
                case "mesh":
                    var mesh = new Mesh();
                    foreach (var p in v["vertices"]) mesh.Vertices.Add(P(p));
                    // A four-index face is a quad and any other face is a triangle from its first
                    // three indices.
                    foreach (var f in v["faces"])
                        if (f.Count() == 4) mesh.Faces.AddFace((int)f[0], (int)f[1], (int)f[2], (int)f[3]);
                        else mesh.Faces.AddFace((int)f[0], (int)f[1], (int)f[2]);
                    mesh.Normals.ComputeNormals();
                    return mesh;
            }
            throw new DefinitionException("unknown literal: " + kind);
        }

        /// <summary>
        /// Runs the solutions, the scheduled ones after each, then the actions (each followed by the
        /// solutions it triggers), and prints the outputs. A later solution first applies the next
        /// `each` values, which expire their objects as a changed input does; without them it
        /// recomputes everything.
        /// </summary>
        public void Run(TextWriter w)
        {
            var solutions = (int?)_json["solutions"] ?? 1;
            Rhino.Input.RhinoGet.UserInputs.Clear();
            // Picks are queued once, in file order, before the first solution, and are shared by
            // every later solution and action.
            foreach (var pick in _json["picks"] ?? new JArray()) Rhino.Input.RhinoGet.UserInputs.Enqueue(Literal(pick));
            for (var k = 0; k < solutions; k++)
            {
                foreach (var e in _each)
                {
                    // The last value repeats once a list runs out: with 3 values and 5 solutions,
                    // the values used are 0, 1, 2, 2, 2.
                    SetPersistent(e.Key, e.Value[Math.Min(k, e.Value.Count - 1)]);
                    // The first solution expires everything anyway, so only later ones need the
                    // `each` inputs expired.
                    if (k > 0) e.Key.ExpireSolution(false);
                }
                Document.NewSolution(k == 0 || _each.Count == 0);
                RunScheduled();
            }
            foreach (JObject action in _json["actions"] ?? new JArray())
            {
                Act(action, w);
                RunScheduled();
            }
            Print(w);
            Instances.DocumentServer.RemoveDocument(Document);
        }

        private void RunScheduled()
        {
            // Pending UI calls run before the scheduled solutions, since those may be what
            // schedules them.
            Rhino.RhinoApp.RunUiCalls(TimeSpan.Zero);
            for (var i = 0; i < ScheduledCap && Document.RunScheduledSolution(); i++) { }
        }

        private IGH_DocumentObject Obj(JToken id) =>
            Objects.TryGetValue((string)id, out var o) ? o : throw new DefinitionException("unknown object: " + id);

        /// <summary>A point relative to the object's pivot, or else its button's centre (when it has one) or its pivot.</summary>
        private static PointF At(IGH_DocumentObject o, JObject action, bool button)
        {
            var a = o.Attributes;
            a.PerformLayout();
            // A given x or y offsets from the pivot, and a missing one counts as 0. PerformLayout
            // above makes the pivot and bounds current.
            if (action["x"] != null || action["y"] != null)
                return new PointF(a.Pivot.X + ((float?)action["x"] ?? 0), a.Pivot.Y + ((float?)action["y"] ?? 0));
            // ButtonBounds is read as a field by reflection because only some attribute types have
            // one.
            var field = a.GetType().GetField("ButtonBounds");
            if (button && field?.GetValue(a) is Rectangle r)
                return new PointF(r.X + r.Width / 2f, r.Y + r.Height / 2f);
            return a.Pivot;
        }

        private static ToolStripItem FindItem(ToolStripItemCollection items, string text)
        {
            // Depth-first through submenus; the first item whose text matches exactly wins.
            foreach (ToolStripItem i in items)
            {
                if (i.Text == text) return i;
                if (i is ToolStripMenuItem m && FindItem(m.DropDownItems, text) is ToolStripItem inner) return inner;
            }
            return null;
        }

        private void Act(JObject action, TextWriter w)
        {
            var canvas = Instances.ActiveCanvas;
            // The action's first key is its kind and that key's value its target. Other keys
            // (item, x, y, file, side, index) are read by name, so the kind must come first.
            var kind = action.Properties().First().Name;
            var target = action.Properties().First().Value;
            switch (kind)
            {
                case "menu":
                    var menu = new ToolStripDropDown();
                    Obj(target).AppendMenuItems(menu);
                    var item = FindItem(menu.Items, (string)action["item"]) ?? throw new DefinitionException($"no menu item '{action["item"]}' on {target}");
                    item.PerformClick();
                    break;
                case "click":
                    var clicked = Obj(target);
                    // The same event serves as press and release, so the click lands on one point.
                    var down = new GH_CanvasMouseEvent(At(clicked, action, true), MouseButtons.Left);
                    clicked.Attributes.RespondToMouseDown(canvas, down);
                    clicked.Attributes.RespondToMouseUp(canvas, down);
                    break;
                case "doubleclick":
                    Obj(target).Attributes.RespondToMouseDoubleClick(canvas, new GH_CanvasMouseEvent(At(Obj(target), action, false), MouseButtons.Left));
                    break;
                case "render":
                    var file = Path.Combine(_dir, (string)action["file"]);
                    var size = Render(Obj(target), file);
                    w.WriteLine($"{target} render: {action["file"]} {size.Width}x{size.Height}");
                    break;
                case "preview":
                    var pipeline = new DisplayPipeline();
                    var args = new GH_PreviewArgs(pipeline);
                    var preview = (IGH_PreviewObject)Obj(target);
                    preview.DrawViewportWires(args);
                    preview.DrawViewportMeshes(args);
                    foreach (var call in pipeline.Calls) w.WriteLine($"{target} preview: {call}");
                    break;
                case "save":
                    var root = new GH_Chunk("Definition");
                    // Each object is written to a chunk named by its id, and Build reads the chunk
                    // by the same id. An "open" therefore restores only objects whose ids match.
                    foreach (var kv in Objects) kv.Value.Write(root.CreateChunk(kv.Key));
                    root.ToXml().Save(Path.Combine(_dir, (string)target));
                    break;
                case "doc":
                    PrintDocument(w);
                    break;
                case "wait":
                    // The target is a time in milliseconds.
                    Rhino.RhinoApp.RunUiCalls(TimeSpan.FromMilliseconds((double)target));
                    break;
                case "select":
                case "deselect":
                    foreach (var n in (JArray)target) Rhino.RhinoDoc.ActiveDoc.Objects.Select(DocumentObject(n), kind == "select");
                    break;
                case "camera":
                    var viewport = Rhino.RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport;
                    viewport.SetCameraLocations(P(target["target"]), P(target["location"]));
                    if (target["lens"] != null) viewport.Camera35mmLensLength = (double)target["lens"];
                    break;
                case "insert":
                    // Inserts on the input side unless side is "output"; with no index the new
                    // parameter goes at the end.
                    Insert(Obj(target), (string)action["side"] != "output", (int?)action["index"], true);
                    break;
                case "open":
                    Build(GH_Chunk.FromXml(XElement.Load(Path.Combine(_dir, (string)target))));
                    Document.NewSolution(false);
                    break;
                default:
                    throw new DefinitionException("unknown action: " + kind);
            }
        }

        /// <summary>
        /// Draws an object's attributes, channel by channel, on the canvas's background around it,
        /// and keeps what was drawn (its bounds at least) with a margin of 10 pixels.
        /// </summary>
        private Size Render(IGH_DocumentObject o, string file)
        {
            // The bitmap reaches 200 pixels past the bounds on every side, so drawing outside the
            // bounds is kept. Bounds of 100x40 give a 500x440 bitmap.
            const int reach = 200, margin = 10;
            o.Attributes.PerformLayout();
            var b = o.Attributes.Bounds;
            var back = Color.FromArgb(212, 208, 200);
            using (var bitmap = new Bitmap((int)Math.Ceiling(b.Width) + 2 * reach, (int)Math.Ceiling(b.Height) + 2 * reach))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(back);
                    // Moves the bounds' top-left corner to (reach, reach).
                    g.TranslateTransform(reach - b.X, reach - b.Y);
                    var canvas = new GH_Canvas(Document, g);
                    foreach (GH_CanvasChannel channel in Enum.GetValues(typeof(GH_CanvasChannel)))
                        o.Attributes.RenderToCanvas(canvas, channel);
                }
                // The bounds are always kept, even where they are drawn in the background colour;
                // any other pixel widens the crop. With nothing outside the bounds, 100x40 at
                // (200, 200) becomes 120x60 at (190, 190) after the margin.
                var drawn = Rectangle.FromLTRB(reach, reach, reach + (int)Math.Ceiling(b.Width), reach + (int)Math.Ceiling(b.Height));
                for (var y = 0; y < bitmap.Height; y++)
                for (var x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).ToArgb() != back.ToArgb())
                        drawn = Rectangle.Union(drawn, new Rectangle(x, y, 1, 1));
                drawn.Inflate(margin, margin);
                // The margin is clipped back to the bitmap, so Clone never reads outside it.
                drawn.Intersect(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                using (var part = bitmap.Clone(drawn, bitmap.PixelFormat)) part.Save(file, ImageFormat.Png);
                return drawn.Size;
            }
        }

        /// <summary>Adds a parameter to a component that takes more, as a user does on the canvas (at the end by default), then expires it.</summary>
        private static void Insert(IGH_DocumentObject o, bool input, int? index, bool recompute)
        {
            var variable = o as IGH_VariableParameterComponent ?? throw new DefinitionException($"{o.Name} takes no parameters");
            var component = (IGH_Component)o;
            var list = input ? component.Params.Input : component.Params.Output;
            var side = input ? GH_ParameterSide.Input : GH_ParameterSide.Output;
            var at = index ?? list.Count;
            if (!variable.CanInsertParameter(side, at)) throw new DefinitionException($"{o.Name} can't take a parameter at {at}");
            var added = variable.CreateParameter(side, at);
            // Registers the parameter only if CreateParameter has not already put it in the list;
            // otherwise it would appear twice.
            if (!list.Contains(added))
                if (input) component.Params.RegisterInputParam(added, at); else component.Params.RegisterOutputParam(added, at);
            variable.VariableParameterMaintenance();
            component.Params.OnParametersChanged();
            // recompute is false while Build places objects, since nothing is wired yet.
            component.ExpireSolution(recompute);
        }

        /// <summary>The modelling program's document: its objects, layers, groups and selection, by index.</summary>
        private static void PrintDocument(TextWriter w)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;
            var objects = doc.Objects.ToList();
            for (var i = 0; i < objects.Count; i++)
            {
                var o = objects[i];
                var a = o.Attributes;
                // RGB is printed only when the object carries its own colour; otherwise "layer".
                var colour = a.ColorSource == Rhino.DocObjects.ObjectColorSource.ColorFromObject ? $"{a.ObjectColor.R},{a.ObjectColor.G},{a.ObjectColor.B}" : "layer";
                w.WriteLine($"doc object {i} {o.Geometry.GetType().Name} name={a.Name} layer={doc.Layers[a.LayerIndex].Name} colour={colour} groups={string.Join(",", a.GetGroupList() ?? new int[0])} {Describe(o.Geometry)}");
            }
            foreach (var l in doc.Layers) w.WriteLine($"doc layer {l.Index} {l.Name}");
            foreach (var d in doc.DimStyles) w.WriteLine($"doc dimstyle {d.Index} {d.Name} h{GH_Convert.ToGoo(d.TextHeight)}");
            var names = doc.Groups.GroupNames(false);
            for (var g = 0; g < names.Length; g++)
                w.WriteLine($"doc group {g} {names[g]}: {string.Join(",", doc.Groups.GroupMembers(g).Select(m => objects.IndexOf(m)))}");
            w.WriteLine("doc selected: " + string.Join(",", objects.Select((o, i) => o.IsSelected(false) > 0 ? i : -1).Where(i => i >= 0)));
            var camera = doc.Views.ActiveView.ActiveViewport;
            w.WriteLine($"doc camera {new GH_Point(camera.CameraLocation)} to {new GH_Point(camera.CameraTarget)} lens {GH_Convert.ToGoo(camera.Camera35mmLensLength)}");
        }

        private static string Describe(GeometryBase g)
        {
            switch (g)
            {
                case TextDot d: return $"'{d.Text}' at {new GH_Point(d.Point)}";
                case TextEntity t: return $"'{t.PlainText}' at {new GH_Point(t.Plane.Origin)} style={Rhino.RhinoDoc.ActiveDoc.DimStyles.FirstOrDefault(d => d.Id == t.DimensionStyleId)?.Name}";
                case Rhino.Geometry.Point p: return new GH_Point(p.Location).ToString();
                default:
                    var b = g.GetBoundingBox(true);
                    return $"{new GH_Point(b.Min)} {new GH_Point(b.Max)}";
            }
        }

        private static void Messages(TextWriter w, string name, IGH_DocumentObject o)
        {
            if (o is IGH_ActiveObject a)
                foreach (var level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark, GH_RuntimeMessageLevel.Suggestion })
                foreach (var m in a.RuntimeMessages(level))
                    w.WriteLine($"{name} {level}: {m}");
        }

        /// <summary>Prints every object's message, runtime messages and outputs; objects that components placed are named docN.</summary>
        public void Print(TextWriter w)
        {
            for (var n = 0; n < Document.ObjectCount; n++)
            {
                var o = Document.Objects[n];
                // Objects from the definition print under their id. Others, placed by components,
                // print as "doc" and their index in the document.
                var id = Objects.FirstOrDefault(kv => kv.Value == o).Key ?? "doc" + n;
                if (o is IGH_Component c && !string.IsNullOrEmpty(c.Message)) w.WriteLine($"{id} Message: {c.Message}");
                Messages(w, id, o);
                // A lone parameter is its own input, and its messages were printed just above.
                foreach (var p in Inputs(o).Where(p => p != o)) Messages(w, id + "." + p.Name, p);
                foreach (var p in Outputs(o))
                foreach (var path in p.VolatileData.Paths)
                {
                    var branch = p.VolatileData.get_Branch(path);
                    for (var i = 0; i < branch.Count; i++)
                        w.WriteLine($"{id}.{p.Name} {path} [{i}] {branch[i]?.ToString() ?? "<null>"}");
                }
            }
        }
    }
}
