/*
 * Lays out grid points over a rectangle and also outputs each point's normalized position along
 * the rectangle's width and height. Two stored options, Compact and Fit Size, are copied into
 * fields when the menu opens and before each solve. The menu handler toggles whichever item was
 * clicked and expires the solution. In Compact mode the work goes to HexGrider; otherwise
 * SolveInstance builds a rectangular grid itself, one tree branch per row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo.Actions;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Heteroptera.Properties;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;

namespace Heteroptera.Components.Geometry.A
{
    public class Grid_In_Rectangle : Heteroptera_Component
    {
        /// <summary>
        /// These fields cache the stored options. The click handler inverts the cached values, so
        /// they must be fresh before the menu is shown, which AppendAdditionalMenuItems ensures.
        /// </summary>
        bool Ishex;
        bool IsFit;
        public Grid_In_Rectangle() : base("Grid", "Create a grid of points using a rectangle. If you're not satisfied using the [Exact Size] of the cells, you can Right-click to choose the related option.") { }
        protected override System.Drawing.Bitmap Icon => Resources.R_Grid;
        public override Guid ComponentGuid => new Guid("{7102DFD1-14AD-430F-941B-E92FBBBDCDF5}");
        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            IsFit = this.GetValue("FitSize", false);
            Ishex = this.GetValue("Compact", false);
            Menu_AppendSeparator(menu);
            var item1 = Menu_AppendItem(menu, "Compact", Bipolariom, true, Ishex);
            item1.ToolTipText = "Use circle-packing (hexagrid) method for generating points ";
            // Fit Size is disabled while Compact is on, because the hex path never reads it.
            var item0 = Menu_AppendItem(menu, "Fit Size", Bipolariom, !Ishex, IsFit);
            item0.ToolTipText = "Changing the size value insignificantly in order to fit the grid in the rectangle";
        }
        public void Bipolariom(System.Object sender, EventArgs e)
        {
            this.RecordUndoEvent("options");
            if (sender.ToString() == "Fit Size")
            {
                this.SetValue("FitSize", !IsFit);
            }
            else
            {
                this.SetValue("Compact", !Ishex);
            }
            this.ExpireSolution(true);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangle", "R", "Domain of the grid", GH_ParamAccess.item, new Rectangle3d(Plane.WorldXY, 10, 6));
            pManager.AddNumberParameter("Size", "S", "Distance between points of the grid", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("V-Size", "V", "Optional distance between grid points in the V direction. If omitted, the V size matches the U size.", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Points", "P", "Grid Points", GH_ParamAccess.tree);
            pManager.Register_DoubleParam("U", "U", "Normalized U parameter", GH_ParamAccess.tree);
            pManager.Register_DoubleParam("V", "V", "Normalized V parameter", GH_ParamAccess.tree);
        }
        protected override void BeforeSolveInstance()
        {
            IsFit = this.GetValue("FitSize", false);
            Ishex = this.GetValue("Compact", false);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var rect = new Rectangle3d();
            var size = 1.0;
            var vsize = 0.0;
            da.GetData(0, ref rect);
            da.GetData(1, ref size);
            var plane = rect.Plane;
            var tresspts = new GH_Structure<GH_Point>();
            var tresspms = new GH_Structure<GH_Number>();
            var tresspmd = new GH_Structure<GH_Number>();
            int depth = 0;
            if (Ishex)
            {
                // An unconnected V-Size becomes 0, which selects the HexGrid overload that takes
                // no separate V spacing.
                if (!da.GetData(2, ref vsize)) vsize = 0;
                Message = "Compact Grid";
                var tree = vsize > 0 ? HexGrider.HexGrid(rect, size, vsize, da.ParameterTargetPath(0), out var pms, out var pmd) : HexGrider.HexGrid(rect, size, da.ParameterTargetPath(0), out pms, out pmd);
                da.SetDataTree(0, tree);
                da.SetDataTree(1, pms);
                da.SetDataTree(2, pmd);
            }
            else
            {
                // Here an unconnected V-Size copies the U size, which gives square cells.
                if (!da.GetData(2, ref vsize)) vsize = size;
                Message = IsFit ? "Fit Size" : "Exact Size";
                // The cell count is the side divided by the size, rounded; Math.Round uses
                // banker's rounding, so 2.5 gives 2. Fit Size forces at least one cell so the
                // division below has a nonzero count, while Exact Size allows zero.
                var siu = Math.Max((int)Math.Round(rect.Width / size), IsFit ? 1 : 0);
                var siv = Math.Max((int)Math.Round(rect.Height / vsize), IsFit ? 1 : 0);
                var corsiu = rect.Width / siu;
                var corsiv = rect.Height / siv;
                var x0 = rect.X.Min;
                var y0 = rect.Y.Min;
                // Exact Size keeps the requested spacing and centers the grid by shifting the
                // start back by half the overhang. Example: with width 10 and size 3 there are 3
                // cells. Fit mode spaces the points 3.33 apart from 0 to 10, while exact mode
                // spans 9 and starts 0.5 in, giving 0.5, 3.5, 6.5 and 9.5. With zero cells, a
                // single point sits at the middle.
                if (!this.IsFit)
                {
                    x0 -= (size * siu - rect.Width) / 2;
                    y0 -= (vsize * siv - rect.Height) / 2;
                    corsiu = size;
                    corsiv = vsize;
                }
                // Both loops are inclusive, so each row has siu + 1 points and there are siv + 1
                // rows; row j goes to path {RunCount - 1, j}.
                for (int j = 0; j <= siv; j++)
                {
                    var pth = new GH_Path(RunCount - 1, depth);
                    for (int i = 0; i <= siu; i++)
                    {
                        var u = (i * corsiu) + x0;
                        var v = (j * corsiv) + y0;
                        tresspts.Append(new GH_Point(plane.PointAt(u, v)), pth);
                        // In Exact Size these normalized values can fall outside 0 to 1 when the
                        // grid overhangs the rectangle.
                        tresspms.Append(new GH_Number(rect.X.NormalizedParameterAt(u)), pth);
                        tresspmd.Append(new GH_Number(rect.Y.NormalizedParameterAt(v)), pth);
                    }
                    depth += 1;
                }
                da.SetDataTree(0, tresspts);
                da.SetDataTree(1, tresspms);
                da.SetDataTree(2, tresspmd);
            }
        }
    }
}
