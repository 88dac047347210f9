/*
 * Works like the index-based allocator but with text keys. Each distinct key gets a branch number
 * from its place in the sorted list of distinct keys, and the nth item of every data input goes to
 * the branch of the nth key. Output 0 collects the key text at each created path, so branch
 * numbers can be traced back to keys, and data input i+1 is written to output i+1. The "addbranch"
 * toggle chooses between appending the key's number to each item's own path and rebuilding the
 * data with one-level paths. Unlike the index version, a count mismatch stops the solve.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using System.Linq;

namespace Heteroptera.Components.Utilities.AU
{
    public class Allocate_By_Key : I_IndexBased
    {
        public Allocate_By_Key()
          : base("Key-Allocator", "Allocate each item to a specific string for each branch\nRight-click to choose [Preserve structure] if you want to maintain the given data structure and just add Sub Branches to the main Branches")
        {

        }


        protected override System.Drawing.Bitmap Icon => Properties.Resources.c_Path_Alocator;

        public override Guid ComponentGuid => new Guid("{FC3DEFA8-3CCC-4CF4-9482-BFBE00C8E70E}");
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            var item10 = Menu_AppendItem(menu, "Preserve structure", Lingoba, true, GetValue("addbranch", false));
            item10.ToolTipText = "Add sub-branches to the current branches; otherwise, the data will be restructured";
            
        }
        /// <summary>
        /// Flips the stored "addbranch" flag after an undo step and expires the solution so the
        /// other mode is applied.
        /// </summary>
        public void Lingoba(Object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("addbranch", !GetValue("addbranch", false));
            ExpireSolution(true);
        }

      
     
        protected override void defineFixedInput(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Key Tag", "K", "Set of keys to allocate data to branches by that",GH_ParamAccess.list);

          
        }
        protected override void defineFixedOutput(GH_OutputParamManager pManager)
        {
            pManager.Register_StringParam("Branch Name", "S", "Branch Tag ", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Number of data inputs, since input 0 holds the keys.
            int c = Params.Input.Count - 1;


            GH_Structure<IGH_Goo>[] dt = new GH_Structure<IGH_Goo>[c];
            List<int> validinputs = new List<int>();
            for (int i = 0; i < c; i++)
            {
                da.GetDataTree(i + 1, out dt[i]);
                if (!dt[i].IsEmpty)
                    validinputs.Add(i);
            }


            
            
            // Key tree for output 0. It is built once and shared by all data inputs, so each path
            // gets its key text only once.
            GH_Structure<GH_String> kstr = new GH_Structure<GH_String>();
            GH_Structure<GH_String> ktree = new GH_Structure<GH_String>();
            da.GetDataTree(0, out ktree);

            bool add_branch = GetValue("addbranch", false);
            List<string> T = new List<string>();
            // Keys in flattened order, so T[j] pairs with the jth item of each input.
            ktree.FlattenData().ForEach(s => T.Add(s.Value));

            if (add_branch)
                Message = "SubBranching";
            else
                Message = "ReStructuring";
            
            for (int i = 0; i < c; i++)
            {
                da.GetDataTree(i + 1, out dt[i]);
            }
            bool proceed = false;
            // Throws when the non-empty inputs differ in item count or none has data. Otherwise it
            // compares that count with the number of keys.
            try { proceed = validinputs.Select(i => dt[i].DataCount).Distinct().Single() == ktree.DataCount; }
            catch (Exception)
            {  AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Use the same number of data !!"); return; }

            if (!proceed)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Couldn't match data with the places because the number of data items and the number of places are different"); return;
            
            }

            // Distinct keys, sorted with the default string comparison, are numbered 0, 1, 2 and
            // so on. For example, keys [b,a,b] give a=0 and b=1, so the items go to {1}, {0} and
            // {1}.
            Dictionary<string, int> dic = new Dictionary<string, int>();
            List<string> ts2 = T.Distinct().ToList();
            ts2.Sort();
            foreach (var ts in ts2)
            {
                dic.Add(ts, dic.Count);

            }

            foreach (int i in validinputs)
            {

                GH_Structure<IGH_Goo> mStr = new GH_Structure<IGH_Goo>();
                int j = 0;

                if (add_branch)
                {
                    for (int b = 0; b < dt[i].Branches.Count; b++)
                    {
                        List<IGH_Goo> branch = dt[i].Branches[b];
                        GH_Path tp = dt[i].Paths[b];
                        foreach (var t in branch)
                        {
                             
                            // The key's number is appended to the item's own path. An item in
                            // {0;2} with key b (=1) goes to {0;2;1}.
                            GH_Path path = new GH_Path(tp.Indices.Concat(new[] { dic[T[j]] }).ToArray());
                            mStr.Append(t, path);
                            // The path ends in the key's number, so any later item at the same
                            // path carries the same key and needs no second entry.
                            if (!kstr.PathExists(path))
                                kstr.Append(new GH_String(T[j]), path);
                            j++;
                        }
                    }
                }
                else
                {
                    var s = dt[i].FlattenData();
                    int w1 = s.Count - 1;
                    int w2 = T.Count - 1;
                    if (w2 > w1)//Non faccio controlli stringenti, le due liste devono avere lo stesso numero di elementi, altrimenti prende i valori della lista minore
                        T.RemoveRange(w1, w2 - w1);
                    // Each key becomes the one-level path {dic[key]}, and item j of the flattened
                    // input is placed there.
                    foreach (var p in T.Select(ts => new GH_Path(dic[ts])))
                    {
                        mStr.Append(s[j], p);

                        if (!kstr.PathExists(p))
                            kstr.Append(new GH_String(T[j]), p);
                        j++;

                    }

                }
                // Offset by one because output 0 holds the key tree.
                da.SetDataTree(i + 1, mStr);

            }
            // Written after all inputs, so it holds the keys gathered from every data input.
            da.SetDataTree(0, kstr);
        }

        protected override void BeforeSolveInstance()
        {
            // When only the key output exists, requests an output parameter at the next position
            // and refreshes the layout, so the first data input has somewhere to write.
            if (Params.Output.Count == 1)
            {
                CreateParameter(GH_ParameterSide.Output, Params.Output.Count);
                Params.OnParametersChanged();
                VariableParameterMaintenance();
            }
            base.BeforeSolveInstance();
        }
    }
}
