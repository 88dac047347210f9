/*
 * Sorts data items into branches by a parallel list of text keys. Each distinct key gets a number
 * from its position in the sorted key list. In restructuring mode, every item moves to a one-index
 * path made of its key number. In "Preserve structure" mode, the key number is added as a
 * sub-branch under the item's current path. The right-click toggle stores the mode under
 * "addbranch", and SolveInstance reads it there. A second output gives each path the first key
 * text that landed on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.OBSOLETES
{
    public class BrachAllocator_OBSOLETE : Heteroptera_Component
    {
        public BrachAllocator_OBSOLETE() : base("Key-Allocator", "Allocate each item to a specific string for each branch\nRight-click to choose \"Preserve structure\" if you want to maintain data's structure and just add Sub Branches to the main Branches")
        {
        }

        protected override System.Drawing.Bitmap Icon => Resources.c__Key_Alocator;
        public override Guid ComponentGuid => new Guid("{dfc9e842-17cd-45d7-9b37-787f48394373}");
        /// <summary>
        /// Adds a checked "Preserve structure" item that shows the stored "addbranch" flag;
        /// clicking it runs Lingoba.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            var tt = GH_DocumentObject.Menu_AppendItem(menu, "Preserve structure", Lingoba, true, GetValue("addbranch", false));
            tt.ToolTipText = "Add sub branches to current branches, if not Data will be restructured";
        }

        /// <summary>
        /// Flips "addbranch" after recording an undo event, then expires the solution so the
        /// outputs are rebuilt in the new mode.
        /// </summary>
        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            SetValue("addbranch", !GetValue("addbranch", false));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data items for branching", GH_ParamAccess.tree);
            pManager.AddTextParameter("Key Tag", "K", "Set of keys too allocate data to branches by that", GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Data Tree", "D", "The tree of data", GH_ParamAccess.tree);
            pManager.Register_StringParam("Branch Name", "S", "Branch Tag ", GH_ParamAccess.tree);

        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var tout = new GH_Structure<IGH_Goo>();
            var lstr = new GH_Structure<GH_String>();
            var dt = new GH_Structure<IGH_Goo>();
            var dts = new GH_Structure<GH_String>();
            da.GetDataTree(0, out dt);
            da.GetDataTree(1, out dts);

            // The default of false means a fresh component restructures the data.
            var isAdded = GetValue("addbranch", false);
            var listo = new List<string>();
            // The keys are flattened in tree order, so key k pairs with the k-th item of the
            // flattened data.
            dts.FlattenData().ForEach(s => listo.Add(s.Value));
            #region Alocation


            // Shared cursor into the flattened keys and data; each appended item advances it by
            // one.
            var count = 0;

            Message = isAdded?"SubBranching":"ReStructuring";
            // Pairing item-to-key needs equal totals; otherwise nothing is output and an error is
            // raised.
            if (dt.DataCount == dts.DataCount)
            {
               
                var d = new Dictionary<string, int>();//Manage input keys and asign a single number for each one 
                
                // Distinct keys get numbers in sorted order, not first-seen order. For example,
                // keys "b","a","b" give a=0 and b=1.
                var qqq = listo.Distinct().ToList();
                qqq.Sort();
                    qqq.ForEach(j =>
                {
                    d.Add(j, d.Count);
                });

                if (isAdded)
                {
                    // Walks branches and items in the same order FlattenData used, so count stays
                    // aligned with listo.
                    for (int i = 0; i < dt.Branches.Count; i++)
                    {
                        #region Add to the previous branch
                        var fl = dt.Branches[i];
                        var pth = dt.Paths[i];
                            fl.ForEach(s =>
                            {
                                // For example, an item on {2;0} whose key number is 1 goes to
                                // {2;0;1}.
                                var newpath = new GH_Path(pth.Indices.Concat(new int[]{d[listo[count]]}).ToArray());
                                tout.Append(s, newpath);
                                // Only the first key reaching a path is written, so each path
                                // carries one name.
                                if (!lstr.PathExists(newpath))
                                    lstr.Append(new GH_String(listo[count]), newpath);
                                count++;
                            });
                        #endregion
                    }
                }
                else
                {
                    #region Restructuring
                    var ghi = dt.FlattenData();
                    int ghcount = ghi.Count-1; int lscount = listo.Count-1;
                    if (lscount > ghcount)
                        listo.RemoveRange(ghcount, lscount - ghcount);//If the number of places are more than number of data items, extra places will be eliminated

                    listo.ForEach(i =>
                    {
                        // For example, with keys a=0 and b=1, every item keyed "b" ends up on path
                        // {1}, whatever branch it came from.
                        var pth = new GH_Path(d[i]);
                        tout.Append(ghi[count], pth);
                        if (!lstr.PathExists(pth))
                            lstr.Append(new GH_String(listo[count]), pth);
                        count++;


                    });
                    #endregion
                }

                da.SetDataTree(0, tout);
                da.SetDataTree(1, lstr);
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't match data with the places because the number of data items and the number of places are different");
            }

            #endregion
        }

    }
}
