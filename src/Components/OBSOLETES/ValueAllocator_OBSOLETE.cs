/*
 * Sorts data items into n branches by where a matching numeric value falls in the value range
 * split into n equal intervals. In restructuring mode, all values share one split of their overall
 * min–max range and each item goes to path {interval index}. In "Preserve structure" mode, the
 * interval index is appended to each item's own path. The range is split per branch or once
 * overall, depending on the "bybranch" setting. The two right-click items store "addbranch" and
 * "bybranch", which SolveInstance reads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.OBSOLETES
{
    public class ValueAllocator_OBSOLETE : Heteroptera_Component
    {
        public ValueAllocator_OBSOLETE() : base("Val-Allocator", " Allocate each item to specific branches by the position of its value within the range\nRight-click on branch allocator icon and choose \"Preserve structure\" if you want to maintain data's structure and just add Sub Branches to the main Branches")
        {
        }

        protected override System.Drawing.Bitmap Icon => Resources.val_Alocator;
        public override Guid ComponentGuid => new Guid("{9c2eabe8-631f-4c6d-817d-537a4687a8de}");
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            var item = GH_DocumentObject.Menu_AppendItem(menu, "Preserve structure", Lingoba, true, GetValue("addbranch", false));
            item.ToolTipText = "Add sub branches to current branches, if not Data will be restructured";
          // The "Branch Evaluation" item is enabled only while "Preserve structure" is on;
          // "bybranch" defaults to true.
          var subby= GH_DocumentObject.Menu_AppendItem(menu, "Branch Evaluation", Lingoba, GetValue("addbranch", false),GetValue("bybranch",true));
            subby.ToolTipText = "Values will be subdivided within their own branches separately";
        }

        /// <summary>
        /// Both menu items share this handler. The clicked item's text tells which stored flag to
        /// flip, and the solution is then expired to rebuild.
        /// </summary>
        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            if (sender.ToString() == "Preserve structure")
            {
                SetValue("addbranch", !GetValue("addbranch", false));
            }
            else
            {
                SetValue("bybranch", !GetValue("bybranch", true));

            }

            ExpireSolution(true);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data items for branching", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Value", "V", "The values, data must be allocated based on", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Number", "N", "The number of branches, data must be allocated to", GH_ParamAccess.item, 4);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Data Tree", "D", "The tree of data", GH_ParamAccess.tree);
            pManager.Register_IntervalParam("Intervals", "I", "Divided intervals", GH_ParamAccess.list);
        }

        /// <summary>
        /// Splits [a, b] into n equal intervals and needs n of at least 1, since the last interval
        /// is indexed as n-1. For example, a=0, b=10, n=4 gives [0,2.5], [2.5,5], [5,7.5] and
        /// [7.5,10].
        /// </summary>
        static List<Interval> Subdiv(int n, double a, double b)//To subdivide the value domain based on input number
        {
            #region  Domain Calculation
            var base_pt = (b - a) / n;
            var doms = new Interval[n];
            for (int i = 0; i < n; i++)
            {
                var divide = (base_pt * i) + a;
                doms[i] = new Interval(divide, divide + base_pt);
            }
           // Sets the last upper bound to b exactly so rounding in base_pt*i cannot leave the
           // maximum value outside every interval.
           doms[n-1].T1=b;
            #endregion

            return doms.ToList();
        }


        /// <summary>
        /// Returns the first interval that contains c, so a value on a shared boundary such as 2.5
        /// goes to the lower index, 0. It returns -1 if no interval contains c.
        /// </summary>
        static int DomFind(List<Interval> doms, double c) => doms.FindIndex(i => i.IncludesParameter(c));

        protected override void SolveInstance(IGH_DataAccess da)
        {
            #region Variables input

            var tree = new GH_Structure<IGH_Goo>();
            var Data = new GH_Structure<IGH_Goo>();
            var Value = new GH_Structure<GH_Number>();


            da.GetDataTree(0, out Data);
            da.GetDataTree(1, out Value);
            var n = 4;
            da.GetData(2, ref n);
            var isAdded = GetValue("addbranch", false);
            Message = isAdded?"SubBranching\n"+(GetValue("bybranch",true)?"Separately":"Overall"):"ReStructuring";
            #endregion



            // Items and values pair by position in flattened order, so their totals must match.
            if (Data.DataCount == Value.DataCount)//Checking the equality of data tree and value tree in case to proceed
            {
                #region OverallCalculation


                var lss = Value.FlattenData().Select(i => i.Value).ToList();
                var lstsub = Data.FlattenData();
                // Overall split used by restructuring mode, and by sub-branching when "bybranch"
                // is off. If every value is equal, all intervals collapse to that value and every
                // item lands in index 0.
                var dom_s = Subdiv(n, lss.Min(), lss.Max());

                if (!isAdded)
                {
                    for (int i = 0; i < lstsub.Count; i++)
                    {
                        // For example, with the split above, a value of 6 puts its item on path
                        // {2}.
                        tree.Append(lstsub[i], new GH_Path(DomFind(dom_s, lss[i])));//Main
                    }
                }
                else
                {
                    var v = GetValue("bybranch",true);
                    // Sub-branching pairs values branch by branch, so both trees need the same
                    // branch count and the same item count in each branch.
                    if (Data.Branches.Count != Value.Branches.Count || Data.Branches.Where((b, k) => b.Count != Value.Branches[k].Count).Any())
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't match data with the values because the branches of data and values are different");
                        return;
                    }

                    for (int i = 0; i < Data.Branches.Count; i++)
                    {
                        lstsub = Data.Branches[i];
                        lss = Value.Branches[i].Select(j => j.Value).ToList();
                        // With per-branch evaluation, each non-empty branch gets its own min–max
                        // split. An item's index then shows its rank inside its own branch rather
                        // than across all data.
                        if (v && lss.Count > 0)
                            dom_s = Subdiv(n, lss.Min(), lss.Max());
                        for (int j = 0; j < lstsub.Count; j++)
                        {
                            // For example, an item on {1} whose value falls in interval 3 goes to
                            // {1;3}.
                            tree.Append(lstsub[j], Data.Paths[i].AppendElement(DomFind(dom_s, lss[j])));//Sub-branching
                        }
                    }

                }
                #endregion
                
                
                da.SetDataTree(0, tree);
                // In per-branch mode this outputs the split of the last non-empty branch;
                // otherwise it outputs the overall split.
                da.SetDataList(1, dom_s);

            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Couldn't match data with the places because the number of data items and the number of places are different"));
            }





        }



    }
}
