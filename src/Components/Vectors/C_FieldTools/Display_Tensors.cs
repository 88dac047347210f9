/*
 * Evaluates the merged input fields at given points, outputs each tensor vector with its length
 * and a directional color, and previews the tensors as arrows starting at the points.
 * BeforeSolveInstance resets the preview lists once per solution. Each SolveInstance call then
 * appends to them, so arrows from every iteration of a solution are drawn together.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Color = System.Drawing.Color;


namespace Heteroptera.Components.Vectors.C_FieldTools {
    public class Display_Tensors : Heteroptera_Component {

        public Display_Tensors() : base("Field@Point", "Display Field at point") {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddFieldParameter("Field", "F", "Field to evaluate", GH_ParamAccess.list);
            pManager.AddPointParameter("Point", "P", "Point to evaluate at", GH_ParamAccess.list);
            // Hides the preview of the sample points so only the arrows are shown.
            pManager.HideParameter(1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.Register_VectorParam("Tensor", "T", "Field tensor at the sample location", GH_ParamAccess.list);
            pManager.Register_DoubleParam("Scale", "S", "Scalar Value", GH_ParamAccess.list);
            pManager.Register_ColourParam("Color", "C", "Directional color of the tensor at the sample location", GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance() {
            base.BeforeSolveInstance();
            arrows = new List<Line>();
            colors = new List<Color>();
        }

        private List<Line> arrows = new List<Line>();
        private List<Color> colors = new List<Color>();

        protected override void SolveInstance(IGH_DataAccess DA) {
            var fds = new List<Grasshopper.Kernel.Types.GH_Field>();
            DA.GetDataList(0, fds);
            var RF = new Grasshopper.Kernel.Types.GH_Field();
            // Elements of all input fields go into one field, so each point is sampled against
            // every input at once.
            RF.Elements.AddRange(fds.SelectMany(i => i.Elements));
            var points = new List<Point3d>();
            DA.GetDataList("Point", points);
            // Each line runs from the sample point to point plus tensor, so its Direction equals
            // the tensor itself.
            var L = points.Select(i => new Line(i, i + RF.TensorAt(i))).ToList();
            var directions = L.Select(i => i.Direction).ToList();
            // The color is taken from A.VectorX's TensColor, applied to the unnormalized tensor.
            var clors = directions.Select(i => new A.VectorX(i).TensColor()).ToList();
            arrows.AddRange(L);
            colors.AddRange(clors);
            // All three outputs keep the order of the input points, with one entry per point.
            DA.SetDataList(0, directions);
            DA.SetDataList(1, directions.Select(i => i.Length));
            DA.SetDataList(2, clors);
        }
        public override BoundingBox ClippingBox {
            get {
                // The null-safe check returns an empty box when nothing has been sampled.
                if (arrows?.Any() != true) { return BoundingBox.Empty; }
                return new BoundingBox(arrows.SelectMany(line => new[] { line.From, line.To }));
            }
        }
        public override void DrawViewportWires(IGH_PreviewArgs args) {
            base.DrawViewportWires(args);
            if (Locked) { return; }
            if (arrows.Count == 0) { return; }
            var z = arrows.Zip(colors, (a, c) => new { Line = a, Color = c }).ToList();
            // Arrowheads are an eighth of each line's length, which matches Display Field.
            z.ForEach(i => args.Display.DrawLineArrow(i.Line, i.Color, 1, i.Line.Length / 8));
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.f_tensor_Display;
        public override Guid ComponentGuid { get => new Guid("b0eb2796-9ea6-4019-9854-07e94a4952df"); }
    }
}
