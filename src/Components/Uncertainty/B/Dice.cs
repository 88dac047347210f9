/*
 * Draws N items from a data list, either with repeats (each roll an independent index) or, in the
 * context-menu "Just Once" mode, as distinct items by shuffling all indices and taking the first
 * N. The mode is kept in the persistent value "once" and toggled by Lingoba, which records an undo
 * step and re-solves. Every solve calls ReBase, passing the seed when S is supplied. Next then
 * supplies the indices. Missing data falls back to Heterotools.Diceholder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.B
{
    public class Dice:Random_Component
    {
        public Dice():base("Dice", "Rolls a die containing possible data N times and extracts N random items. Results may repeat. Right-click and choose [Just Once] to remove repeated random results."){}

        protected override Bitmap Icon => Resources.c_DiceClassic;
        public override Guid ComponentGuid => new Guid("{7683942e-cf86-40f7-84a9-6f8f4ab6a312}");
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // The menu item's checked state mirrors the stored "once" flag, which defaults to
            // false.
            var item=GH_DocumentObject.Menu_AppendItem(menu,"Just Once",Lingoba,true,GetValue("once",false));
            item.ToolTipText = "select each item just once";
        }

        public void Lingoba(Object sender,EventArgs e)
        {
            // The undo event is recorded before the flag flips, so undo restores the previous
            // mode.
            RecordUndoEvent("Enabled Changed");
            SetValue("once",!GetValue("once",false));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Possible data for dice", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Number", "N", "Number of dice rolls", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("Seed (Optional)", "S", "Optional Seed Dice", GH_ParamAccess.item);
            pManager[0].Optional = pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Result","R","the set of result data",GH_ParamAccess.list);
            pManager.Register_IntegerParam("Index","I","Index of selected items",GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            var isOnce = GetValue("once", false);
            Message = isOnce?"Once Select":"Dice";
            var seed = 0;
            if (da.GetData(2,ref seed))
            {
                ReBase(seed);
            }
            else
            {
                ReBase();
            }
            var ll = new List<object>();
            var num = 0;
            if (!da.GetDataList(0,ll))
            {
                ll = Heterotools.Diceholder;
            }
            da.GetData(1,ref num);

            // A roll count of zero or less ends the solve with no output set.
            if (num <= 0)
            {
                return;
            }
            var total = ll.Count;
           
            var  selects = isOnce ? Oncetmode(total, num) : Normalmode(total, num);

            // Indices returned by either mode are used directly as positions in the data list.
            var outlist = selects.Select(p => ll[p]).ToList();
            da.SetDataList(0,outlist);
            da.SetDataList(1,selects);
        }
        private List<int> Normalmode(int t,int num)
        {
            var s = new List<int>();

            for (var i = 0; i < num; i++)
            {
                var index = Next(t);
                s.Add(index);
            }

            return s;
        }

        private List<int> Oncetmode(int t,int num)
        {
            var seq = Enumerable.Range(0, t).ToList();
            // Distinct picks cannot exceed the item count: 5 items with N=8 yields 5 indices.
            if (num > t)
            {
                num = t;
            }
            // Sorting by a random key drawn per element shuffles the indices, and Take keeps the
            // first num of them.
            return seq.OrderBy(x => Next()).Take(num).ToList();
        }
    }
}
