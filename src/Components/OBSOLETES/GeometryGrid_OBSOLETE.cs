/*
 * Builds a grid of points over a rectangle and outputs each point's normalized U and V parameters,
 * with one tree branch per row. Two stored options, set from the context menu, control how it
 * works. Compact hands the whole job to HexGrider.HexGrid. Fit Size stretches the spacing so the
 * grid spans the rectangle exactly, instead of keeping the given size and centring the grid. The
 * options are read into fields before each solution and when the menu opens, and a menu click
 * stores the negated value and re-solves.
 */
using System;
using Grasshopper.Kernel;
using Heteroptera.Kernel.Assets;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using System.Linq;
using Grasshopper.Kernel.Data;
using System.Windows.Forms;
using System.Drawing;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;

namespace Heteroptera.Components.OBSOLETES
{
    public class GeometryGrid_OBSOLETE : Heteroptera_Component
    {


        public GeometryGrid_OBSOLETE(): base("Grid",
            "Create a grid of points using a rectangle\n" +
            "If you're not satisfied using Exact Size of the cells\n" +
            " Right-click to choose [FitSize] to Fit the grid in the Base Rectangle") { }


        protected override Bitmap Icon => Properties.Resources.R_Grid;


         public override Guid ComponentGuid => new Guid("{ff8bc7e5-fbec-47b6-b3d3-f5030f7df220}");


         public override void CreateAttributes()
         {
             m_attributes = new AttMagicStyleAttribute(this);
         }


        /// <summary>
        /// Cached copies of the stored "FitSize" and "Compact" values; the stored values stay the
        /// source of truth.
        /// </summary>
        private bool IsFit, Ishex;
        
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Reread here so the toggle handler negates the current stored value, not one left
            // over from an earlier solution.
            IsFit = GetValue("FitSize", false);
            Ishex = GetValue("Compact", false);
         
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Compact", Bipolariom, true, Ishex).ToolTipText = "Use circle-packing (hexagrid) method for generating points ";
            // Fit Size is greyed out while Compact is on, since the hex branch does not read it.
            Menu_AppendItem(menu, "Fit Size", Bipolariom, !Ishex , IsFit).ToolTipText = "Changing the size value insignificantly in order to fit the grid in the rectangle";

        }

        public void Bipolariom(object sender , EventArgs e)
        {
            RecordUndoEvent("options");
            // The clicked item is told apart by its text; any item other than "Fit Size" toggles
            // Compact.
            if (sender.ToString() == "Fit Size") SetValue("FitSize" , !IsFit);
            else SetValue("Compact", !Ishex);
            ExpireSolution(true);
        }
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangle", "R", "Domain of the grid", GH_ParamAccess.item, new Rectangle3d(Plane.WorldXY,10,6));
            pManager.AddNumberParameter("Size", "S", "Distance between points of the grid", GH_ParamAccess.item, 1.0);
           
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Points", "P", "Grid Points", GH_ParamAccess.tree);
            pManager.Register_DoubleParam("U", "U", "Normalized U parameter", GH_ParamAccess.tree);
            pManager.Register_DoubleParam("V", "V", "Normalized V parameter", GH_ParamAccess.tree);
            
        }
        protected override void BeforeSolveInstance()
        {
            IsFit = GetValue("FitSize", false);
            Ishex = GetValue("Compact", false);
        }


        protected override void SolveInstance(IGH_DataAccess da)
        {
            var rc = new Rectangle3d();
            var s  =  1.0;

            da.GetData(0, ref rc);
            da.GetData(1, ref s);
            
            var pln = rc.Plane;
            

            var PTLIST = new GH_Structure<GH_Point>();
            var iList = new GH_Structure<GH_Number>();
            var VList = new GH_Structure<GH_Number>();
            

            var cnt = 0;

            if (Ishex)
            {
                Message = "Compact Grid";
                // Size is passed as both spacings, and the hex routine fills its own U and V
                // trees. The method returns early so the rectangular grid below is skipped.
                var hexgrid = HexGrider.HexGrid(rc, s, s, da.ParameterTargetPath(0) , out var us, out var vs);
                da.SetDataTree(0 , hexgrid);
                da.SetDataTree(1 , us);
                da.SetDataTree(2 , vs);
                return;

            }
            Message = IsFit ? "Fit Size" : "Exact Size";
            // Cell counts are rounded. A width of 10 with s = 3 gives 3 cells. An s larger than
            // twice the width gives 0 cells in exact mode, while fit mode keeps at least 1 cell.
            var num1 = Math.Max((int)Math.Round(rc.Width / s), IsFit ? 1 : 0);
            // Math.Round rounds halves to even, so a width of 10 with s = 4 gives 2 cells, not 3.
            var num2 = Math.Max((int)Math.Round(rc.Height / s), IsFit ? 1 : 0);
            // In exact mode a zero count divides by zero here, but dx and dy are replaced by s
            // below, so a single column or row of points remains.
            var dx = rc.Width / num1;
            var dy = rc.Height / num2;
            var X = rc.X.Min;
            var Y = rc.Y.Min;

            if (!IsFit)
            {
                // Centres an exact grid of total width s*num1 on the rectangle. With width 10 and
                // s = 6, num1 = 2 and the grid is 12 wide, so X moves back by 1. Points then run
                // from -1 to 11 and U from -0.1 to 1.1.
                X -= (s * num1 - rc.Width) / 2d;
                Y -= (s * num2 - rc.Height) / 2d;
                dx = s;
                dy = s;
            }
            
            // The bounds are inclusive, so num1 cells give num1 + 1 points per row and num2 + 1
            // rows.
            for (var j = 0; j <= num2; j++)
            {
                // Each row gets its own branch, and the first index separates the results of
                // successive iterations of this component.
                var grafath = new GH_Path(RunCount-1, cnt);
                for (var i = 0; i <= num1; i++)
                {
                    var x =  i  * dx + X;
                    var y =  j  * dy + Y;

                    // x and y are coordinates in the rectangle's own plane, and PointAt maps them
                    // into world space.
                    PTLIST.Append(new GH_Point(pln.PointAt(x, y)), grafath);
                    iList.Append(new GH_Number(rc.X.NormalizedParameterAt(x)), grafath);
                    VList.Append(new GH_Number(rc.Y.NormalizedParameterAt(y)), grafath);
                }

                cnt++;
            }

            da.SetDataTree( 0, PTLIST);
            da.SetDataTree( 1, iList);
            da.SetDataTree( 2, VList);
        }
      
    }
}
