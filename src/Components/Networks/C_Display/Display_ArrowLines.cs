/*
 * Previews lines as arrows in the viewport after they are optionally unitized, scaled and offset,
 * and outputs their new start points. Each solve iteration stores its lines, together with that
 * iteration's colour, thickness and arrow size, as one pack in linesSet. BeforeSolveInstance
 * clears the set, so the preview shows just the latest solution's iterations. ClippingBox spans
 * every stored end point so that the arrows are not clipped, and DrawViewportWires draws each pack
 * with its own settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.Kernel.Attributes;

namespace Heteroptera.Components.Networks.C_Display
{
    public class Display_ArrowLines : Heteroptera_Component
    {
        public Display_ArrowLines() : base("", "Displays lines with arrow")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Line to display", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Unitize", "U", "If true, the Line will be unitized to display",
                GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Scale", "S", "Display Scale", GH_ParamAccess.item, 0.3);
            pManager.AddNumberParameter("Offset", "O", "Offset of starting point", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Thickness", "T", "Offset of starting point", GH_ParamAccess.item, 2);
            pManager.AddColourParameter("Color", "C", "Offset of starting point", GH_ParamAccess.item,
                System.Drawing.Color.Black);
            pManager.AddNumberParameter("Size", "S", "Offset of starting point", GH_ParamAccess.item, 0.7);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Start", "P", "Starting point");
        }

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();

            linesSet.Clear();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool toUnitize = false;
            int thickness = 1;
            double scale = 1.0, offset = 0, arrowScale = 1.0;
            Color color = System.Drawing.Color.Black;
            List<Line> line = new List<Line>();
            DA.GetDataList(0, line);
            DA.GetData(1, ref toUnitize);
            DA.GetData(2, ref scale);
            DA.GetData(3, ref offset);
            DA.GetData(4, ref thickness);
            DA.GetData(5, ref color);
            DA.GetData(6, ref arrowScale);

            // A scale of zero or less counts as 1, so scaling never collapses or flips the lines.
            if (scale <= 0)
            {
                scale = 1;
            }

            // The steps run as unitize, scale, offset. A line of length 5 with unitize, scale 0.3
            // and offset 0.1 becomes length 1, then 0.3. It then starts 0.1 further along with its
            // end unchanged, leaving length 0.2.
            if (toUnitize)
            {
                line = line.Select(i => new Line(i.From, i.UnitTangent)).ToList();
            }

            if (scale != 1)
            {
                line = line.Select(i => new Line(i.From, i.Direction * scale)).ToList();
            }

            if (offset != 0)
            {
                // Only the start point moves, so the offset shortens the line instead of shifting
                // it.
                line = line.Select(i => new Line(i.From + i.UnitTangent * offset, i.To)).ToList();
            }

            // One pack per iteration keeps each branch's colour and thickness apart from the
            // others.
            linesSet.Add(new pack(line, color, thickness, arrowScale));

            // These are the start points after the offset.
            DA.SetDataList(0, line.Select(i => i.From));
        }

        /// <summary>
        /// Empty when nothing is stored, otherwise the box around every line's start and end.
        /// </summary>
        public override BoundingBox ClippingBox => linesSet?.SelectMany(lines => lines).Any() != true
            ? BoundingBox.Empty
            : new BoundingBox(linesSet.SelectMany(lines => lines).SelectMany(line => new[] { line.From, line.To }));

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Hidden || Locked) return;
            foreach (var lines in linesSet)
            {
                if (lines == null) continue;
                foreach (var line in lines)
                {
                    args.Display.DrawLineArrow(line, lines.color, lines.Thickness, lines.ArrowSize);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => Resources.DispLines97;

        public override System.Guid ComponentGuid => new Guid("{5087E0AF-CF9D-43E5-83A7-019F3535B246}");

        #region private

        /// <summary>
        /// Lines from one iteration, carrying the display settings they are drawn with.
        /// </summary>
        private class pack : System.Collections.Generic.List<Line>
        {
            public System.Drawing.Color color;
            public int Thickness;
            public double ArrowSize;

            public pack(System.Collections.Generic.IEnumerable<Line> collection, System.Drawing.Color color,
                int thickness, double arrowSize) : base(collection)
            {
                this.color = color;
                Thickness = thickness;
                // Arrow size follows the pack's average line length, so 0.7 on lines of length 1
                // gives 0.21. An empty line input gets an arrow size of 0 and draws nothing.
                ArrowSize = Count == 0 ? 0 : arrowSize * 0.3 * this.Average(i => i.Length);
            }
        }

        private List<pack> linesSet = new List<pack>();

        #endregion
    }
}
