/*
 * For each input point, builds one vector towards every attractor, with a length equal to the
 * inverse of the distance. It outputs these vectors along with their largest and mean lengths, and
 * collects arrows for the viewport. The arrow lists are cleared before each solution and grow with
 * every iteration, so the preview shows all points of the last solution. A context-menu toggle
 * switches between drawing the vectors at true length and scaling them by the mean length, which
 * is tagged "Normalized".
 */
using System;
using Heteroptera.Kernel.Assets;
using Grasshopper.Kernel;
using System.Collections.Generic;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using System.Windows.Forms;
using System.Linq;


namespace Heteroptera.Components.OBSOLETES
{
    public class Geometry_EffectiveVectors_OBSOLETE : Heteroptera_Component
    {

        public Geometry_EffectiveVectors_OBSOLETE() : base("VFX", "The effective attraction vector")
        {
        }

        /// <summary>
        /// An empty clipping box leaves the arrows out of the viewport's zoom and clipping extents.
        /// </summary>
        public override BoundingBox ClippingBox => BoundingBox.Empty;


        protected override Bitmap Icon => Resources.g_effective_Vector;

        public override Guid ComponentGuid => new Guid("3dbfbf59-4ff3-432f-b0b7-ed8a48981fd6");

        /// <summary>
        /// Preview state filled by SolveInstance and read by DrawViewportWires.
        /// </summary>
        private  List<Point3d> centers;

        private List<Line> lines;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Set of nodes to calculate the value from", GH_ParamAccess.item);
            pManager.AddPointParameter("Attractors", "A", "List of Attractor Points", GH_ParamAccess.list);
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vector", "V", "The  Bounded (normalized Set) respectively effective vectors");;
            pManager.Register_DoubleParam("Max", "S", "The maximum intensity");
            pManager.Register_DoubleParam("Mean", "M", "The Average intensity");
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            // The item is ticked while the stored option is off, which is the normalized display.
            Menu_AppendItem(menu, "Normalized Vectors", Lingoba, true, !GetValue(Resources.ProjectionCase, false)).ToolTipText =
                " displays vectors proportionally with applying a weight , otherwise the normalized vector would be displayed";
            Menu_AppendSeparator(menu);
        }

        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue(Resources.ProjectionCase, !GetValue(Resources.ProjectionCase, false));
            ExpireSolution(true);
        }

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            lines = new List<Line>();
            centers = new List<Point3d>();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var P = Point3d.Unset;
            var A = new List<Point3d>();

            DA.GetData(0, ref P);
            DA.GetDataList(1, A);

            centers.Add(P);

            var nVects = A.Select(i => i - P).ToList();

            var iV = new List<Vector3d>();
            
            var iLens = nVects.Select(i => i.Length);
            
            var max = 0.0;
            var avg = iLens.Average();

            var wa = GetValue(Resources.ProjectionCase, true);

            // Dividing by the squared length keeps the direction and turns the length into
            // 1/distance; an attractor 4 units away yields a vector of length 0.25.
            iV = nVects.Select(i => i / i.SquareLength).ToList();

            max = iV.Max(i => i.Length);
            avg = iV.Average(i => i.Length);

            // With the option off, every drawn arrow is multiplied by the mean length; the output
            // vectors themselves are not scaled.
            var km = GetValue(Resources.ProjectionCase, false) ? 1.0 : avg;


            lines.AddRange(iV.Select(i => new Line(P, P + i * km)));

            Message = GetValue(Resources.ProjectionCase, false) ? "" : "Normalized";

            DA.SetDataList(0, iV);
            DA.SetData(1, max);
            DA.SetData(2, avg);
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (Locked) return;
            // Nothing is drawn until a solution has added lines.
            if (lines.Count == 0) return;
            var cols = Attributes.Selected ? Color.SeaGreen : Color.LightGray;
            args.Display.DrawArrows(lines.ToArray(), cols);
            // Each source point is drawn as well, one per iteration.
            centers.ForEach(i => { args.Display.DrawActivePoint(i); });
        }

        /// <summary>
        /// Left empty so no mesh preview is drawn.
        /// </summary>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }
    }
}
