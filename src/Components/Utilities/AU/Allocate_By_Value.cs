/*
 * Sorts the items of one or more data trees into numbered sub-ranges of a value range, using a
 * matching tree of numbers. The value range comes from the optional Domain input, or else from the
 * smallest and largest values, and is cut into N equal intervals. Each value is then given the
 * index of the first interval that holds it. In restructure mode, each data item is moved to a
 * branch named by that index. In "Preserve structure" mode, the index is appended to the item's
 * own path instead. Data inputs start at input 3, and the output for input j is output j - 1.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Windows.Forms;

namespace Heteroptera.Components.Utilities.AU
{
    public class Allocate_By_Value : I_IndexBased
    {
        /// <summary>
        /// Current set of intervals; SolveInstance replaces it per call, and per branch in
        /// clustered mode.
        /// </summary>
        private List<Interval> doms;

        public Allocate_By_Value()
          : base("Domain-Allocator", " Allocate each item to specific branches by the position of its value within the range\n" +
                                      "Right-click on branch allocator icon and choose \"Preserve structure\" if you want to maintain data structure and just add Sub Branches to the main Branches")
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.val_Alocator;
        public override Guid ComponentGuid => new Guid("476458a3-6f6b-4d57-9000-9faea816758d");
       
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            // "Branch Evaluation" is only enabled while "Preserve structure" is on, since
            // per-branch ranges only matter when branches are kept.
            Menu_AppendItem(menu, "Preserve structure", Lingoba, true, GetValue("addbranch", false)).ToolTipText = "Add sub-branches to the current branches; otherwise, the data will be restructured";
            Menu_AppendItem(menu, "Branch Evaluation", Lingoba, GetValue("addbranch", false), GetValue("bybranch", true)).ToolTipText = "Values will be subdivided within their own branches separately";
        }

        private void Lingoba(Object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            // Picks the setting to toggle from the clicked item's text, which is what a
            // ToolStripMenuItem's ToString returns.
            if (sender.ToString() == "Preserve structure") SetValue("addbranch", !GetValue("addbranch", false));
            else SetValue("bybranch", !GetValue("bybranch", true));
            ExpireSolution(true);
        }   // MENU ITEMS

        protected override void defineFixedInput(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Number", "N", "The number of branches, data must be allocated to", GH_ParamAccess.item, 4);
            pManager.AddIntervalParameter("Domain", "D", "Optional domain for values", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddNumberParameter("Value", "V", "The values, data must be allocated based on", GH_ParamAccess.tree);
        }
        
        protected override void defineFixedOutput(GH_OutputParamManager pManager)
        {
            pManager.Register_IntervalParam("Intervals", "I", "Divided intervals", GH_ParamAccess.tree);
            pManager.Register_IntegerParam("Index Tree", "i", "The allocating index structure of data", GH_ParamAccess.tree);
        }

        private static List<Interval> Subdiv(int n, double a, double b)
        {

            // Example: n = 4, a = 0, b = 10 gives a width of 2.5 and intervals [0,2.5], [2.5,5],
            // [5,7.5], [7.5,10].
            var mod = (b - a) / n;
            var it = new Interval[n];
            for (int i = 0; i < n; i++)
            {
                var w = mod * i + a;
                it[i] = new Interval(w, w + mod);
            }
            // Pins the last end to b, so rounding in mod * i + mod cannot leave the maximum value
            // outside every interval.
            it[n - 1].T1 = b;

            return it.ToList();
        }
        
        /// <summary>
        /// Neighbouring intervals share ends, so a boundary value goes to the lower index; with the
        /// example above, 5 gives 1. A value outside every interval gives -1.
        /// </summary>
        private static int DomFind(List<Interval> doms, double c) => doms.FindIndex(i => i.IncludesParameter(c));
        
        protected override void SolveInstance(IGH_DataAccess da)
        {
            // The three fixed inputs come first; every input after them is a data tree to
            // allocate.
            int count = Params.Input.Count - 3;
            
            GH_Structure<IGH_Goo>[] dt = new GH_Structure<IGH_Goo>[count];

            var indexTreeParam = new DataTree<int>();
            GH_Structure<GH_Number> numArray;

            da.GetDataTree(2, out numArray);
            
            var n = 4;
            
            da.GetData(0, ref n);
            
            var domaintree = new DataTree<Interval>();
            
            Interval glDomain = Interval.Unset;
            var glIsSet = da.GetData(1, ref glDomain);
            
            bool width       = GetValue("addbranch", false);
            // Per-branch ranges are used only when no Domain is given; an explicit Domain always
            // applies to every branch.
            var clusterBased = !glIsSet && GetValue("bybranch", true);

            Message = width ? "SubBranching\n" + (glIsSet ? "" : clusterBased ? "Clustered" : "Overall") : "ReStructuring";

            List<int> nonEmptyInputIndex = new List<int>();
            for (int j = 0; j < count; j++)
            {
                da.GetDataTree(j + 3, out dt[j]);
                if (!dt[j].IsEmpty) nonEmptyInputIndex.Add(j);
            }

            bool isMatched;
            try
            {
                // Single throws unless all non-empty data inputs share exactly one item count,
                // including when none are non-empty; that count must then equal the number of
                // values.
                isMatched = nonEmptyInputIndex.Select(i => dt[i].DataCount).Distinct().Single() ==
                            numArray.DataCount;
            }
            
            catch (Exception)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Use the same number of data !!");
                return;
            }

            if (!isMatched)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Couldn't match data with the places because the number of data items and the number of places are different");
                return;
            }
            // Preserve mode pairs data and values branch by branch, so every data tree must match
            // the value tree's branch count and each branch's length.
            if (width && nonEmptyInputIndex.Any(j => dt[j].Branches.Count != numArray.Branches.Count || dt[j].Branches.Where((b, k) => b.Count != numArray.Branches[k].Count).Any()))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Couldn't match data with the values because the branches of data and values are different");
                return;
            }

            var num = numArray.FlattenData().Select(u => u.Value).ToList();

            // The overall intervals are also the fallback for branches in non-clustered preserve
            // mode.
            doms = glIsSet ? Subdiv(n, glDomain.Min, glDomain.Max) : Subdiv(n, num.Min(), num.Max());

            if (width)
            {
                for (int i = 0; i < numArray.Branches.Count; i++)
                {
                    var path = numArray.Paths[i];
                    num = numArray.Branches[i].Select(u => u.Value).ToList();
                    if (clusterBased && num.Count > 0)
                    {
                        // Each branch gets its own range here, e.g. values {3, 7, 11} with N = 2
                        // give [3,7] and [7,11]. The intervals are stored under the branch's own
                        // path.
                        doms = Subdiv(n, num.Min(), num.Max());
                        domaintree.AddRange(doms, path);
                    }
                        
                    indexTreeParam.AddRange(num.Select(i => DomFind(doms, i)), path);
                }
            }
            else
            {
                // Restructure mode keeps all indices in one flat branch, in flattened order.
                indexTreeParam.AddRange(num.Select(i => DomFind(doms, i)).ToArray());
            }
              
            // In clustered mode the per-branch intervals were already written, so only the other
            // cases output the single shared set.
            if (!width || !clusterBased) domaintree.AddRange(doms);
            foreach (int inp in nonEmptyInputIndex)
            {
                 var tree = new GH_Structure<IGH_Goo>();
                int dataCount = 0;
                if (width)
                {
                    for (int i = 0; i < numArray.Branches.Count; i++)
                    {
                        var resVal = dt[inp].Branches[i];
                        var oldPath = dt[inp].get_Path(i);

                        var ndind = indexTreeParam.Branches[i];
                        dataCount = 0;
                        for (int j = 0; j < resVal.Count; j++)
                        {
                            // The index is added as a new last path element. For example, an item
                            // in {0;2} with index 3 lands in {0;2;3}. Branch i of the index tree
                            // lines up with branch i here because the branch counts were checked
                            // above.
                            tree.Append(resVal[j], oldPath.AppendElement(ndind[dataCount + j]));
                        }
                        dataCount += resVal.Count;
                    }
                }
                else
                {
                    var ndind = indexTreeParam.Branches[0].ToList();
                
                    var resVal = dt[inp].FlattenData();
                    for (int j = 0; j < ndind.Count; j++)
                    {
                        // Each item goes to a one-element path named after its index, so items
                        // from any source branch with the same index end up together.
                        tree.Append(resVal[j], new GH_Path(ndind[j]));
                    }
                }
               
                da.SetDataTree(inp + 2, tree);
            }
            da.SetDataTree(1, indexTreeParam);
            da.SetDataTree(0, domaintree);
        }//SOLUTION

        protected override void BeforeSolveInstance()
        {
            // With fewer than three outputs there is no data output yet, so one more input is
            // created at the end before solving.
            if (Params.Output.Count <3)
            {
                CreateParameter(GH_ParameterSide.Input, Params.Input.Count);
                Params.OnParametersChanged();
                VariableParameterMaintenance();
            }
            base.BeforeSolveInstance();
        }
        
    }
}
