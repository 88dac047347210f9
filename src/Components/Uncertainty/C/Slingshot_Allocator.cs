/*
 * Distributes list items into N branches numbered from 0, using one of three modes stored under
 * "referenceAll" and chosen from the context menu (0 Arbitrary, 1 Homogeneous, 2 Equal; the
 * default is 1). Arbitrary sends each item to a random branch on its own. The other two modes
 * shuffle the items and deal them round-robin; Equal first trims the shuffled list to a multiple
 * of N. The generator persists across solves unless a seed rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Slingshot_Allocator:Heteroptera_Component
    {
        /// <summary>
        /// Kept between solves, so unseeded results change each time; it is replaced by a seeded
        /// generator when S is given.
        /// </summary>
        private Random _rnd = new Random();
        public Slingshot_Allocator():base("Slingshot","Allocate each item of one list to random branches; distributions can be made by three different algorithms.  The number of branches is determined by N.\n -Arbitrary Distribution: with different branch size.\n -Homogeneous Distribution: with same branch size as far as possible.\n -Equal Distribution: with the exact same branch size, it culls overload items randomly."){}

        protected override System.Drawing.Bitmap Icon => Resources.SlingShot;
        public override Guid ComponentGuid => new Guid("{3febb59d-224c-4f37-b753-b236e9ab3214}");
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data items to get distributed", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Number", "N", "The number of branches", GH_ParamAccess.item, 5);
            pManager.AddIntegerParameter("Seed","S","Optional seed number", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // Exactly one item is checked, matching the stored mode.
            _=GH_DocumentObject.Menu_AppendItem(menu, "Arbitrary Distribution", Menu_Clicked, true, GetValue("referenceAll", 1) == 0);
            _=GH_DocumentObject.Menu_AppendItem(menu, "Homogeneous Distribution", Menu_Clicked, true, GetValue("referenceAll", 1) == 1);
            _=GH_DocumentObject.Menu_AppendItem(menu, "Equal Distribution", Menu_Clicked, true, GetValue("referenceAll", 1) == 2);
        }

        private void Menu_Clicked(Object sender,EventArgs e)
        {
            var i = 1;
            // Matches sender.ToString() against the captions. "Homogeneous Distribution" has no
            // case and keeps the initial value 1.
            switch (sender.ToString())
            {
                case  "Arbitrary Distribution" :
                    i = 0;
                    break;
                case "Equal Distribution":
                    i = 2;
                    break;
            }

            RecordUndoEvent("reference mode");
            SetValue("referenceAll", i);
            ExpireSolution(true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Data Tree","D","The tree of data",GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            var tree = new GH_Structure<IGH_Goo>();
            var ll = new List<IGH_Goo>();
            var chances = new List<double>();
            var num = 0;
            var seed = 0;
            da.GetDataList(0,ll);
            da.GetData(1,ref num);
            if (da.GetData(2,ref seed))
            {
                _rnd = new Random(seed);
            };
            GH_Path path;
            var referenceAll=GetValue("referenceAll",1);
            string [] mesares={ "Arbitrary", "Homogeneous", "Equal Size" };
            // The stored mode indexes the label array directly, so it must stay within 0 to 2.
            Message = mesares[GetValue("referenceAll", 1)];
            if (referenceAll == 0)
            {
                foreach (var item in ll)
                {
                    // The draw lies in [0,1), so floor(r*N) falls in 0..N-1: with N=5 and r=0.63,
                    // the item goes to branch {3}. Branches that receive nothing do not appear.
                    path=new GH_Path((int) Math.Floor(_rnd.NextDouble()* Convert.ToDouble(num)));
                    tree.EnsurePath(path);
                    tree.Append(item,path);
                }
            }
            else
            {
               // Sorting by a random key shuffles the items. count is the per-branch size for
               // Equal mode: 17 items with N=5 gives 3.
               var shuffledList = new List<IGH_Goo>(ll.OrderBy(s => _rnd.Next())); var count = ll.Count / num;
                if (referenceAll > 1)
                {
                    // Keeps only count*N items (15 in that example), so every branch ends up with
                    // the same number.
                    shuffledList = shuffledList.GetRange(0, count * num);
                }
                var i = 0;
                foreach (var item in shuffledList) 
                {
                    path = new GH_Path(i);
                    tree.EnsurePath(path);
                    tree.Append(item, path);
                    // Round-robin dealing: 17 items into 5 branches gives 4 each to {0} and {1}
                    // and 3 to the rest.
                    i = (i + 1) % num;
                }
            }
            da.SetDataTree(0,tree);
        }

    }
}
