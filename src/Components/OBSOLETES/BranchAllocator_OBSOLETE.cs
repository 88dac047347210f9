/*
 * Assigns each item of the Data tree to a branch chosen by the matching integer in the Index tree.
 * Items and indexes are paired in flattened order. A menu toggle stored under "addbranch" switches
 * between two modes: one keeps each item's original path and appends its index as a new last
 * element, the other discards the structure so each index becomes a whole one-element path.
 * Changing the toggle records an undo event and re-solves the component. Both inputs must hold the
 * same number of items before any output is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Drawing;
using Rhino.Geometry;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.OBSOLETES
{
    /// <summary>
    ///   Allocate each item to specific index of branches
    /// </summary>
    public class BranchAllocator_OBSOLETE : Heteroptera_Component
    {
        public BranchAllocator_OBSOLETE()
          : base("i-Allocator", @" Allocate each item to specific index of branches
Right-click on branch allocator icon and choose ""Preserve structure"" if you want to maintain data's structure and just add Sub Branches to the main Branches")
        {
        }

        protected override Bitmap Icon => global::Heteroptera.Properties.Resources.c_Path_Alocator;


        /// <summary>Gets the unique ID for this component. Do not change this ID after release.</summary>
        public override Guid ComponentGuid => new Guid("{77522804-dd75-497c-b096-76afab451299}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            // The checkbox shows the stored flag, which defaults to false, so a new component
            // restructures rather than sub-branches.
            Menu_AppendItem(menu, "Preserve structure", Lingoba, true, GetValue("addbranch", false)).ToolTipText = "Add sub-branches to current branches; if not, Data will be restructured";
        }

        /// <summary>
        /// Flips the "addbranch" flag, and ExpireSolution(true) makes SolveInstance run again in
        /// the new mode.
        /// </summary>
        public new void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("addbranch", !GetValue("addbranch", false));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data items for branching", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Index", "I", "The list of indexes per each item", GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Data Tree", "D", "The tree of data", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var Ghs = new GH_Structure<IGH_Goo>();
            GH_Structure<IGH_Goo> Datas;
            GH_Structure<GH_Integer> Inds;

            da.GetDataTree(0, out Datas);
            da.GetDataTree(1, out Inds);

            bool testbranch = GetValue("addbranch", false);
            var indsplit = new List<int>();
            // Indexes are flattened once so the running counter z can pair them with items across
            // all data branches in order.
            Inds.FlattenData().ForEach(s => indsplit.Add(s.Value));

            int z = 0;
            Message = testbranch ? "SubBranching" : "ReStructuring";

            if (Datas.DataCount == Inds.DataCount)
            {
                if (testbranch)
                {
                    for (int i = 0; i < Datas.Branches.Count; i++)
                    {
                        //place the placement index in result Tree

                        var Data_ = Datas.Branches[i];

                        var path = Datas.get_Path(i);

                        foreach (var item in Data_)
                        {
                            // Example: an item in branch {0;1} with index 3 lands in {0;1;3}, and
                            // items from the same branch that share an index gather in one
                            // sub-branch.
                            var pa = path.AppendElement(indsplit[z]);
                            Ghs.Append(item, pa);
                            z++;
                        }
                    }
                }
                else
                {
                    // Without preserve, the k-th flattened item goes to path {I[k]}, so items from
                    // different source branches that have equal indexes merge into one branch.
                    var df = Datas.FlattenData();
                    var DataItemCount = df.Count - 1;
                    var IndexCount = indsplit.Count - 1;
                    if (IndexCount > DataItemCount)
                    {
                        indsplit.RemoveRange(DataItemCount, IndexCount - DataItemCount);
                    }

                    foreach (var item in indsplit)
                    {
                        Ghs.Append(df[z++], new GH_Path(item));
                    }
                }
                da.SetDataTree(0, Ghs);
            }
            else
            {
                // SetDataTree is not called on this path, so no output tree is produced.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't match data with the places because the number of data items and the number of places are different");
            }
        }
    }
}
