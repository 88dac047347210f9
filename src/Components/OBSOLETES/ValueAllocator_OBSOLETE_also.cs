/*
 * Sorts the items of one or more data inputs into branches by which of N equal sub-intervals of a
 * numeric range their paired value falls into. Input 0 is N, input 1 holds the values, and data
 * inputs start at 2. Output 0 holds the intervals, output 1 the index tree, and each reallocated
 * data tree follows from output 2, with CreateParameter adding each data input together with its
 * output. SolveInstance checks the counts, divides the value range, maps each value to an interval
 * index, then places every data item by that index. The "addbranch" and "bybranch" flags choose
 * whether original paths are kept and whether each branch gets its own range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Utilities.AU;
using Rhino.Geometry;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.OBSOLETES
{
    /// <summary>
    ///   Allocate each item to specific index of branches
    /// </summary>
    public class ValueAllocator_OBSOLETE_also : Heteroptera_Component , IGH_VariableParameterComponent
    {
        /// <summary>
        /// Holds the current set of sub-intervals. In separate mode SolveInstance overwrites it for
        /// each branch, so after that loop it holds the last non-empty branch's intervals.
        /// </summary>
        List<Interval> doms;

        public ValueAllocator_OBSOLETE_also() : base("Domain-Allocator", @" Allocate each item to specific branches by the position of its value within the range
Right-click on branch allocator icon and choose ""Preserve structure"" if you want to maintain data's structure and just add Sub Branches to the main Branches")
        {
        }

        protected override System.Drawing.Bitmap Icon => global::Heteroptera.Properties.Resources.val_Alocator;

        /// <summary>Gets the unique ID for this component. Do not change this ID after release.</summary>
        public override Guid ComponentGuid => new Guid("{5E07694F-8501-4EE5-B942-F57C6AC44CF4}");

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side != GH_ParameterSide.Input) return false;
            var count = Params.Input.Count;
            // New inputs may only be appended at the end, and only while there are at most 12
            // inputs.
            return index == count && count <= 12;
        }

        /// <summary>
        /// The N and V inputs at 0 and 1 can never be removed; only the last data input can.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
            => side == GH_ParameterSide.Input && (index > 1 && index == Params.Input.Count - 1);

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Builds the new input and registers a second parameter from the same helper as an
            // output at the same index, so each data input lines up with its result output.
            Param_GenericObject GenericObject = Allocate_By_Index.Neopar(index - 1);
            Params.RegisterOutputParam(Allocate_By_Index.Neopar(index - 1), index);
            return GenericObject;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            // Drops the last output to match the removed input, which CanRemoveParameter limits to
            // the last one.
            Params.Output.RemoveAt(Params.Output.Count - 1);
            return true;
        }

        public void VariableParameterMaintenance()
        {
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Preserve structure", Lingoba, true, GetValue("addbranch", false)).ToolTipText = "Add sub branches to current branches, if not Data will be restructured";
            // This item is enabled only while preserve structure is on, because SolveInstance
            // reads "bybranch" only together with "addbranch".
            Menu_AppendItem(menu, "Branch Evaluation", Lingoba, GetValue("addbranch", false), GetValue("bybranch", true)).ToolTipText = "Values will be subdivided within their own branches separately";
        }

        private void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            // Both menu items share this handler; a ToolStripMenuItem's ToString returns its text,
            // which is how the two toggles are told apart.
            if (sender.ToString() == "Preserve structure") SetValue("addbranch", !GetValue("addbranch", false));
            else SetValue("bybranch", !GetValue("bybranch", true));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Number", "N", "The number of branches, data must be allocated to", GH_ParamAccess.item, 4);
            pManager.AddNumberParameter("Value", "V", "The values, data must be allocated based on", GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_IntervalParam("Intervals", "I", "Divided intervals", GH_ParamAccess.tree);
            pManager.Register_IntegerParam("Index Tree", "i", "The allocating index structure of data", GH_ParamAccess.tree);
        }

        static List<Interval> Subdiv(int n, double a, double b)
        {
            // Example: n = 4, a = 0, b = 8 gives p = 2 and the intervals [0,2], [2,4], [4,6],
            // [6,8], where neighbouring intervals share endpoints.
            double p = (b - a) / n;
            var Doms = new Interval[n];
            for (int i = 0; i < n; i++)
            {
                var e = (p * i) + a;
                Doms[i] = new Interval(e, e + p);
            }
            // Setting the last end exactly to b keeps the maximum value inside the final interval
            // despite rounding in p * i + a.
            Doms[n - 1].T1 = b;
            return Doms.ToList();
        }

        /// <summary>
        /// Returns the first interval that includes c, so a shared endpoint such as 2 in the
        /// example above goes to the lower interval 0; -1 means no interval includes it.
        /// </summary>
        static int DomFind(List<Interval> doms, double c) => doms.FindIndex(i => i.IncludesParameter(c));

        protected override void SolveInstance(IGH_DataAccess da)
        {
            int inCount = Params.Input.Count - 2;
            GH_Structure<IGH_Goo>[] datas = new GH_Structure<IGH_Goo>[inCount];
            DataTree<int> index = new DataTree<int>();
            GH_Structure<GH_Number> values;
            da.GetDataTree(1, out values);
            int n = 4;
            da.GetData(0, ref n);

            bool testbranch = GetValue("addbranch", false);
            bool SubBranching = GetValue("bybranch", true);
            Message = testbranch ? "SubBranching\n" + (SubBranching ? "Separately" : "Overall") : "ReStructuring";

            for (int i = 0; i < inCount; i++)
            {
                da.GetDataTree(i + 2, out datas[i]);
            }

            bool fol = false;
            try
            {
                // Single throws when the data inputs have differing item counts or when there are
                // no data inputs, and that is reported as an error. Otherwise the common count
                // must equal the number of values.
                fol = datas.Select(i => i.DataCount).Distinct().Single() == values.DataCount;
            }
            catch (Exception)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Use the same number of data !!");
                return;
            }
            if (!(fol == true))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't match data with the places because the number of data items and the number of places are different");
                return;
            }
            // Sub-branching pairs data and values branch by branch, so each data input needs the
            // same branch count as the values and the same item count in every branch.
            if (testbranch && datas.Any(t => t.Branches.Count != values.Branches.Count || t.Branches.Where((b, k) => b.Count != values.Branches[k].Count).Any()))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't match data with the values because the branches of data and values are different");
                return;
            }

            var VDoubles = values.FlattenData().Select(u => u.Value).ToList();
            // The overall range from the smallest to the largest value is used for restructuring,
            // and also for every branch when "bybranch" is off.
            doms = Subdiv(n, VDoubles.Min(), VDoubles.Max());

            var AllInterval = new DataTree<Interval>();
            if (testbranch)    //Subdivide within data Structure
            {
                for (int i = 0; i < values.Branches.Count; i++)
                {
                    //place the placement index in result Tree

                    var path = values.Paths[i];
                    VDoubles = values.Branches[i].Select(u => u.Value).ToList();
                    // In separate mode each non-empty branch is split over its own min and max,
                    // and its intervals are stored under that branch's path.
                    if (SubBranching && VDoubles.Count > 0)
                    {
                        doms = Subdiv(n, VDoubles.Min(), VDoubles.Max());
                        AllInterval.AddRange(doms, path);
                    }

                    index.AddRange(VDoubles.Select(v => DomFind(doms, v)), path);
                }
            }
            else //Subdivide Without Preserving Data structure's integrity
            {
                // Without preserve, all indexes go into one branch in flattened value order, which
                // is read back below as Branches[0].
                index.AddRange(VDoubles.Select(i => DomFind(doms, i)).ToArray());
            }

            // In overall mode only the single shared set of intervals is output.
            if (!testbranch || !SubBranching) AllInterval.AddRange(doms);

            for (int d = 0; d < inCount; d++)
            {
                GH_Structure<IGH_Goo> gh_ =
               new GH_Structure<IGH_Goo>();
                int inBranch = 0;
                if (testbranch)
                {
                    for (int i = 0; i < values.Branches.Count; i++)
                    {
                        //place the placement index in result Tree

                        List<IGH_Goo> data_ = datas[d].Branches[i];
                        var path = datas[d].get_Path(i);
                        List<int> index_ = index.Branches[i];
                        inBranch = 0;
                        for (int j = 0; j < data_.Count; j++)
                        {
                            // The item keeps its original path with the value's interval index
                            // appended. Because inBranch is reset to 0 for each branch,
                            // index_[inBranch + j] reads the j-th index of the matching branch.
                            gh_.Append(data_[j], path.AppendElement(index_[inBranch + j]));
                        }
                        inBranch += data_.Count;
                    }
                }
                else
                {
                    var indlist = index.Branches[0].ToList();
                    var dadata = datas[d].FlattenData();
                    for (int j = 0; j < indlist.Count; j++)
                    {
                        // Example: with the intervals from the example above, an item whose value
                        // is 5 goes to path {2}.
                        gh_.Append(dadata[j], new GH_Path(indlist[j]));
                    }
                }
                da.SetDataTree(d + 2, gh_);
            }

            da.SetDataTree(1, index);
            da.SetDataTree(0, AllInterval);
        }

        protected override void BeforeSolveInstance()
        {
            if (Params.Output.Count < 3)
            {
                // When fewer than three outputs exist, one data input is appended, and
                // CreateParameter adds its output, so the component has a data pair before it
                // solves.
                Params.RegisterInputParam(CreateParameter(GH_ParameterSide.Input, Params.Input.Count), Params.Input.Count);
                Params.OnParametersChanged();
                VariableParameterMaintenance();
            }
            base.BeforeSolveInstance();
        }

        int ow(double i) => DomFind(doms, i);

        int ox(double i) => DomFind(doms, i);
    }
}
