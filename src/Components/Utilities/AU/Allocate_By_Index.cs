/*
 * Reads a list of integer indices and any number of data trees, and sends the nth item of each
 * data input to the branch named by the nth index, giving one output tree per data input. Input 0
 * holds the indices and inputs 1 onward hold data, so data input i+1 is written to output i. The
 * right-click toggle stored under "addbranch" sets the mode that SolveInstance reads. In one mode
 * the index is appended to each item's own path. In the other, the data is flattened and rebuilt
 * with one-level paths. Before solving, a data input is requested if only the index input exists.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;

namespace Heteroptera.Components.Utilities.AU
{
    public class Allocate_By_Index : I_IndexBased
    {
        public Allocate_By_Index()
          : base("i-Allocator", " Allocate each item to a specific index of branches. Right-Click to choose[Preserve structure] to maintain the given data structure and add Sub Branches to the main branches if needed.")
        {
        }


        protected override System.Drawing.Bitmap Icon => Properties.Resources.c_Path_Alocator;

        public override Guid ComponentGuid => new Guid("{6E93C41D-C3FD-405F-B072-3F0B3134321F}");
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            var item10 = Menu_AppendItem(menu, "Preserve structure", Lingoba, true, GetValue("addbranch", false));
            item10.ToolTipText = "Add sub-branches to the current branches; otherwise, the data will be restructured";






        }
        /// <summary>
        /// Flips the stored "addbranch" flag after recording an undo step, then expires the
        /// solution so SolveInstance reruns in the other mode.
        /// </summary>
        public void Lingoba(Object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("addbranch", !GetValue("addbranch", false));
            ExpireSolution(true);
        }



        protected override void defineFixedInput(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Index", "i", "The list of indexes as branch per each item", GH_ParamAccess.list);


        }
        protected override void defineFixedOutput(GH_OutputParamManager pManager)
        {

        }




        protected override void SolveInstance(IGH_DataAccess da)
        {


            // Number of data inputs, since input 0 is the index list.
            int c = Params.Input.Count - 1;

            GH_Structure<GH_Integer> mTree = new GH_Structure<GH_Integer>();
            da.GetDataTree(0, out mTree);

            bool add_branch = GetValue("addbranch", false);

            GH_Structure<IGH_Goo>[] dt = new GH_Structure<IGH_Goo>[c];
            // Only non-empty inputs are listed here. Empty ones are left out of the count check
            // and their outputs are never set.
            List<int> validinputs = new List<int>();
            for (int i = 0; i < c; i++)
            {
                da.GetDataTree(i + 1, out dt[i]);
                if (!dt[i].IsEmpty)
                    validinputs.Add(i);
            }

            // All indices in flattened order, whatever the branch layout of the Index tree.
            var mData = mTree.FlattenData().Select(i => i.Value).ToList();

            if (add_branch)
                Message = "SubBranching";
            else
                Message = "ReStructuring";

            bool proceed = false;
            try
            {
                // Distinct().Single() throws when the non-empty inputs hold different item counts,
                // or when none has data, and the catch then warns and stops the solve. Otherwise
                // proceed tells whether that shared count equals the number of indices.
                proceed = validinputs.Select(i => dt[i].DataCount).Distinct().Single() == mTree.DataCount;
            }
            catch (Exception)
            {
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Use the same number of data !!"); return; };
            }

            // A mismatch here only warns. Allocation still runs and pairs as many items with
            // indices as the shorter side allows.
            if (!proceed)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Couldn't match data with the places because the number of data items and the number of places are different");
            }

           
                foreach (int i in validinputs)
                {

                    GH_Structure<IGH_Goo> mStr = new GH_Structure<IGH_Goo>();
                    int j = 0;
                    // Item j of each input gets index j appended to its own path: an item in {0;1}
                    // with index 5 goes to {0;1;5}. j restarts per input, so every input uses the
                    // same indices, and items beyond the index count are left out.
                    if (add_branch)
                    {
                        for (int b = 0; b < dt[i].Branches.Count; b++)
                        {
                            List<IGH_Goo> branch = dt[i].Branches[b];
                            foreach (var t in branch)
                            {
                                // The break only leaves the current branch. Later branches hit the
                                // same check at once, so nothing past the last index is added.
                                if (j >= mData.Count)
                                    break;
                                GH_Path path = dt[i].Paths[b].AppendElement(mData[j++]);

                                mStr.Append(t, path);
                            }
                        }
                    }
                    else
                    {

                        // Restructure mode: the input is flattened and item j goes to the path
                        // {mData[j]}. For example, items [a,b,c] with indices [2,0,2] give {0}=[b]
                        // and {2}=[a,c].
                        var s = dt[i].FlattenData();
                        int w1 = s.Count - 1;
                        int w2 = mData.Count - 1;
                        if (w2 > w1)//Non faccio controlli stringenti, le liste devono avere lo stesso numero di elementi, altrimenti prende la minore quantita
                            mData.RemoveRange(w1 + 1, w2 - w1);
                        foreach (var p in mData)
                        {
                            mStr.Append(s[j++], new GH_Path(p));

                        }

                    }
                    // Output i holds the result for data input i+1.
                    da.SetDataTree(i, mStr);
                }
            
        }
        protected override void BeforeSolveInstance()
        {
            // When only the Index input is present, requests an input parameter at the next
            // position and refreshes the parameter layout, so there is somewhere to connect data.
            if (Params.Input.Count == 1)
            {
                CreateParameter(GH_ParameterSide.Input, Params.Input.Count);
                Params.OnParametersChanged();
                VariableParameterMaintenance();
            }
            base.BeforeSolveInstance();
        }


    }
}
