/*
 * Samples one or more vector fields on a hex grid laid over a rectangle and previews each sample
 * as a colored arrow, without producing any outputs. All input fields are merged into one field,
 * so each grid node is evaluated against the elements of every input at once. SolveInstance fills
 * the arrow, color and clipping-box state that ClippingBox and DrawViewportWires read afterwards.
 * The color mode is stored under the "colormode" key, changed from the context menu, and read
 * again on every solve.
 */
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using Heteroptera.Properties;
using Newtonsoft.Json.Serialization;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Heteroptera.Components.Vectors.C_FieldTools {
    public class Display_Fied : Heteroptera_Component {

        public Display_Fied() : base("Display Field", "Display Field") {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddFieldParameter("Field", "F", "Field to evaluate", GH_ParamAccess.list);
            pManager.AddRectangleParameter("Rectangle", "R", "Domain of the grid", GH_ParamAccess.item, new Rectangle3d(Plane.WorldXY, 10, 6));
            pManager.AddNumberParameter("Size", "S", "Distance between points of the grid", GH_ParamAccess.item, 1);
            // Index 1 is the rectangle, so only the arrows are previewed and the grid domain is
            // not.
            pManager.HideParameter(1);
        }

        /// <summary>
        /// 콘텍스트 메뉴 관련
        /// </summary>
        /// <param name="menu"></param>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
            base.AppendAdditionalComponentMenuItems(menu);
            ToolStripDropDown t = GH_DocumentObject.Menu_AppendItem(menu, "Color:").DropDown;
            // The stored mode defaults to 0 and decides which of the three items shows a check
            // mark.
            int k = GetValue("colormode", 0);
            GH_DocumentObject.Menu_AppendItem(t, "Intensity", SL, true, k == 0);
            GH_DocumentObject.Menu_AppendItem(t, "Direction", SL, true, k == 1);
            GH_DocumentObject.Menu_AppendItem(t, "Solid", SL, true, k == 2);
        }
        private void SL(object sender, EventArgs e) {
            //Get the name of the sender
            RecordUndoEvent("mode");
            // Mapping goes by the menu item's text, so any text other than Intensity or Direction
            // selects mode 2 (solid).
            int v = sender.ToString() switch { "Intensity" => 0, "Direction" => 1, _ => 2 };
            SetValue("colormode", v);
            // Expiring re-runs SolveInstance so that Message and the colors follow the new mode.
            ExpireSolution(true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
        }

        private List<Point3d> nodes = new List<Point3d>();
        private List<Vector3d> vecs = new List<Vector3d>();
        /// <summary>
        /// Arrows is reassigned rather than appended to on each solve, so with several input items
        /// only the last solved iteration is previewed.
        /// </summary>
        private List<Line> Arrows = new List<Line>();
        private BoundingBox mclip = BoundingBox.Empty;

        protected override void BeforeSolveInstance() {
            Arrows.Clear();
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Rectangle3d r = new Rectangle3d(); int k = GetValue("colormode", 0);
            base.Message = k switch { 0 => "Intensity", 1 => "Direction", 2 => "UniColor", _ => "BMS" };
            double s = 1;
            List<GH_Field> fds = new List<GH_Field>();
            DA.GetDataList("Field", fds);
            GH_Field RF = new GH_Field();
            RF.Elements.AddRange(fds.SelectMany(i => i.Elements));
            DA.GetData("Rectangle", ref r);
            DA.GetData("Size", ref s);
            nodes = HexGrider.HexGrid(r, s, s);
            vecs = nodes.Select(i => RF.TensorAt(i)).ToList();
            var NS = nodes.Zip(vecs, (p, v) => new { P = p, V = v }).ToList();
            // Vectors shorter than 0.001 are dropped, so nodes where the field is negligible draw
            // nothing.
            Arrows = NS.Where(i => !i.V.IsTiny(0.001)).Select(i => new Line(i.P, i.P + i.V)).ToList();
            // With no drawable arrows the clipping box falls back to the rectangle's box.
            mclip = Arrows.Any() ? new BoundingBox(Arrows.SelectMany(line => new[] { line.From, line.To })) : r.BoundingBox;
            // Returning here leaves cols from an earlier solve, but drawing stops first on the
            // empty Arrows list.
            if (!Arrows.Any()) { return; }
            // m is the longest arrow and is above zero because tiny vectors were removed; dividing
            // by it maps lengths into (0, 1] for the gradient, so lengths 2 and 4 give 0.5 and 1.
            double m = Arrows.Max(i => i.Length);
            cols = k switch {
                0 => Arrows.Select(i => grad_Forest.ColourAt(i.Length / m)).ToList(),
                1 => Arrows.Select(TensColor).ToList(),
                _ => Arrows.Select(i => Color.DarkRed).ToList(),
            };

        }

        private readonly GH_Gradient grad_Forest = GH_Gradient.Forest();
        private readonly GH_Gradient grad_hit = GH_Gradient.Heat();

        private List<Color> cols = new List<Color>();

        public static Color TensColor(Vector3d v) {
            // Each component is mapped from -1..1 to 0..254 by (c + 1) * 127, so (1, 0, -1) gives
            // 254, 127, 0.
            double r = (v.X + 1) * 127, g = (v.Y + 1) * 127, b = (v.Z + 1) * 127;
            // The int cast truncates and the clamp keeps 0..255, so components beyond about ±1
            // saturate; -1.5 gives -63.5, cast to -63, clamped to 0.
            int R = Math.Min(Math.Max((int)r, 0), 255), G = Math.Min(Math.Max((int)g, 0), 255), B = Math.Min(Math.Max((int)b, 0), 255);
            return Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// Line.Direction is To minus From and is not normalized, so for these arrows it equals the
        /// sampled vector, and long vectors saturate the color.
        /// </summary>
        public static Color TensColor(Line x) => TensColor(x.Direction);

        public override BoundingBox ClippingBox => mclip;

        public override void DrawViewportWires(IGH_PreviewArgs args) {
            base.DrawViewportWires(args);
            if (Locked || Arrows.Count == 0) { return; }
            if (cols.Count == 0) {
                // When no colors are stored, arrows are drawn blue with heads an eighth of the
                // line length.
                Arrows.ForEach(i => args.Display.DrawLineArrow(i, Color.Blue, 1, i.Length / 8));
                return;
            }
            // Zip pairs arrows with colors by index and stops at the shorter list.
            var v = Arrows.Zip(cols, (l, c) => new { Line = l, Color = c }).ToList();
            v.ForEach(i => args.Display.DrawLineArrow(i.Line, i.Color, 1, i.Line.Length / 8));
        }

        protected override Bitmap Icon => Resources.f_tansorboard;
        public override Guid ComponentGuid { get => new Guid("860267d8-1aef-4aae-b93b-e678c3b31871"); }
    }
}
