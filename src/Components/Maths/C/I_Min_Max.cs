/*
 * Holds three number components. Min1Max reads one list and reports its smallest and largest
 * value. Normalizer rescales each branch of an input tree, either against the extremes of the
 * whole tree or with the parameterless Normalize overload on each branch; which one is used
 * depends on the stored "istree" value, which its menu handler flips before expiring the solution.
 * Numbers_On_Grid lays the indices 0..N-1 out row by row on a grid S columns wide and returns each
 * index's column, row and offset vector.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;


namespace Heteroptera.Components.Maths.C
{
    public class Min1Max : Heteroptera_Component
    {
        public Min1Max() :
            base("Extremes", "Extract the minimum and the maximum value of a list of numbers")
        {
        }
        protected override Bitmap Icon { get => Resources.c_min_max; }

        public override Guid ComponentGuid => new Guid("{7c9d9882-545d-434b-9850-2f3c6b01296b}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Number", "N", "Set of Numbers", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Minimum", "Min", "", GH_ParamAccess.item);
            pManager.Register_DoubleParam("Maximum", "Max", "", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<double> dL = new List<double>();
            da.GetDataList(0, dL);
            da.SetData(0, dL.Min());
            da.SetData(1, dL.Max());
        }
    }


    public class Normalizer : Heteroptera_Component
    {
        public Normalizer() :
            base("Edge", "Normalize a list of numbers")
        {
        }
        protected override Bitmap Icon { get => Resources.normalizer; }

        public override Guid ComponentGuid => new Guid("{4bd25213-fe16-44cb-a3f1-1a7814872363}");

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // The check state mirrors the stored "istree" flag, which defaults to true when
            // nothing has been stored, so a fresh component starts in tree mode.
            GH_DocumentObject.Menu_AppendItem(menu, "Tree Normalizer", Bipolariom, true, GetValue("istree", true)).ToolTipText = "Normalize numbers within all values in the tree";
        }
        public void Bipolariom(object sender, EventArgs e)
        {
            // The undo record is taken before the flag changes, so undoing restores the previous
            // mode; ExpireSolution(true) then recomputes with the new setting.
            RecordUndoEvent("Tree/List");
            SetValue("istree", !GetValue("istree", true));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Numbers", "N", "List of numbers to normalize", GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Numbers", "N", "Normalized Numbers", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> numbersTree = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
            da.GetDataTree(0, out numbersTree);
            // The branches of this duplicate are cleared and refilled below, so the edits are made
            // on the duplicate and not on the structure read from the input.
            var t = numbersTree.Duplicate();

            bool no = GetValue("istree", true);
            // The component message shows the current mode, "Tree" or "List".
            Message = no ? "Tree" : "List";


            // The extremes are taken once over every value in every branch, so in tree mode all
            // branches share one range.
            var st = t.FlattenData().Select(c => c.Value).ToList();
            var min = st.Min();
            var max = st.Max();

            for (int i = 0; i < t.Branches.Count; i++)
            {
                var s = t.Branches[i];
                var df = s.Select(c => c.Value).ToList();
                // In tree mode the tree-wide min and max are passed in; otherwise the overload
                // without a range is called for each branch.
                var dl = no ? df.Normalize(min, max) : df.Normalize();
                // Clearing and refilling keeps each branch at its own path in t.
                s.Clear();
                s.AddRange(dl.Select(c => new Grasshopper.Kernel.Types.GH_Number(c)).ToList());
            }
            da.SetDataTree(0, t);
        }
    }

    public class Numbers_On_Grid : Heteroptera_Component
    {
        public Numbers_On_Grid() :
            base("GridNums", "Put numbers in a grid with a specified max column number and return the row number and the column number ")
        {
        }
        protected override Bitmap Icon { get => Resources.n_Grider; }

        public override Guid ComponentGuid => new Guid("{68201ce2-db0e-472e-ad5c-ac232d382c85}");

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Number", "N", "Number to put in the grid", GH_ParamAccess.item, 17);
            pManager.AddIntegerParameter("Row Size", "S", "Number of items in a row", GH_ParamAccess.item, 5);
            pManager.AddNumberParameter("X", "", "X size", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Y", "", "Y size", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Column", "C", "Column of the number of the grid", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Row", "R", "Column of the number of the grid", GH_ParamAccess.list);
            pManager.AddVectorParameter("Vectors", "V", "Output vectors", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            int N = 9;
            int S = 5;
            da.GetData(0, ref N);
            da.GetData(1, ref S);
            List<int> c = new List<int>();
            List<int> r = new List<int>();
            List<Rhino.Geometry.Vector3d> V = new List<Rhino.Geometry.Vector3d>();
            double x = 0;
            double y = 0;
            da.GetData(2, ref x);
            da.GetData(3, ref y);

            // Index i goes to column i % S and row i / S, so rows fill left to right; for N=17 and
            // S=5 the last index, 16, lands at column 1, row 3. S must be nonzero because integer
            // % and / by zero throw, and an N of zero or less gives three empty lists.
            for (int i = 0; i < N; i++)
            {
                V.Add(Compiler(i, S, x, y, out int cc, out int rr));
                c.Add(cc);
                r.Add(rr);
            }

            da.SetDataList(0, c);
            da.SetDataList(1, r);
            da.SetDataList(2, V);
        }
        /// <summary>
        /// Returns the grid offset (x*a, y*b, 0), so X and Y act as cell width and height; index 12
        /// with S=5 and unit sizes gives column 2, row 2 and vector (2, 2, 0).
        /// </summary>
        Rhino.Geometry.Vector3d Compiler(int n, int r, double x, double y, out int a, out int b)
        {
            a = n % r;
            b = n / r;
            return new Rhino.Geometry.Vector3d(x * a, y * b, 0);
        }
    }
}
