/*
 * Sends list items to several output lists by walking a repeating pattern of output indices: item
 * i goes to output pattern[i % pattern length]. For example, pattern {0,1,2} with items a to e
 * puts a and d in output 0, b and e in output 1, and c in output 2. Outputs are created in
 * SolveInstance until there are as many as the largest pattern index plus one. The "Purge outputs"
 * menu item removes trailing outputs above that number. VariableParameterMaintenance renames every
 * output to its position, so names stay in order after any change.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;
using System.Windows.Forms;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Utilities.AU
{
    public class ToolsHeteroDispatch : Heteroptera_Component, IGH_VariableParameterComponent
    {
        public ToolsHeteroDispatch()
          : base("Dispatch", "Dispatch the items in a list into multiple target lists based on a pattern of indexes.\nRight-click to choose the [Purge Outputs] option to remove useless Output parameters")
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Dispatch;
        public override Guid ComponentGuid => new Guid("{eff025df-741d-4c6d-aa47-9e13f8113092}");

        public bool CanInsertParameter(GH_ParameterSide side, int indexCaninsert)
        {
            if (side != GH_ParameterSide.Output) return false;
            int num = Params.Output.Count;
            // Outputs can only be added at the end, and only while there are at most 26 of them.
            return indexCaninsert >= num && num <= 25;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int indexCanremove)
        {
            // Only the last output can be removed, and never outputs 0 to 2.
            return side == GH_ParameterSide.Output && indexCanremove > 2 && indexCanremove == Params.Output.Count - 1;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int indexCr)  
        {
            var obj = new Grasshopper.Kernel.Parameters.Param_GenericObject();
            
            // This nickname is temporary; VariableParameterMaintenance overwrites it with the
            // output's position.
            obj.NickName = Params.Output.Count.ToString();
            return obj;
        }

        public void VariableParameterMaintenance()
        {
            for (int i = 0; i < Params.Output.Count; i++)
            {
                IGH_Param param = Params.Output[i];
                // The format gives names such as "Out 00", "Out 07" or "Out 12".
                param.Name = i.ToString("Out 00");
                param.NickName = i.ToString();
                param.Access = GH_ParamAccess.list;
                param.MutableNickName = false;
            }
        }

        public bool DestroyParameter(GH_ParameterSide side, int indexDestroyd)
        {
            return true;
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Purge outputs", Menu_SynchOutputClicked).ToolTipText= "Purge needless output parameters";
        }
        private void Menu_SynchOutputClicked(Object sender, EventArgs e)
        {
            RecordUndoEvent("Synch output");

            // Finds the largest pattern index. Outputs are cut down to that count plus one, so index k
            // keeps outputs 0 through k.
            var indexTree = Params.Input[1].VolatileData.AllData(true).ToList();
            var indexList = new List<int>();

            foreach (var item in indexTree)
            {
                // Reads the pattern from the input's current data, so the result reflects the last
                // solution.
                item.CastTo(out int val);
                indexList.Add(val);
            }
            
            int target = indexList.Max() + 1;
            // Purging only shrinks the outputs; outputs that are missing are added by
            // SolveInstance instead.
            if (target == Params.Output.Count) return;
            
            while(Params.Output.Count > target )
            {
                IGH_Param last = Params.Output[Params.Output.Count - 1];
                Params.UnregisterOutputParameter(last);
            }
            Params.OnParametersChanged();
            ExpireSolution(true);
        }//TOOL 1 MENU ITEM
       
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data list", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Pattern", "P", "Dispatching pattern", GH_ParamAccess.list, new int[] { 0,1,2});
            pManager[0].Optional = true;
        }

        /// <summary>
        /// No fixed outputs; SolveInstance creates them from the pattern.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess da)             
        {
            var pattern = new List<int>();
            da.GetDataList(1, pattern);

            int mmax = pattern.Max() +1;

            // Adds outputs before reading the data, so new outputs appear even when Data is empty
            // and the method returns early.
            if (Params.Output.Count < mmax)
            {
                while (Params.Output.Count < mmax)
                {   
                    Params.RegisterOutputParam(CreateParameter(GH_ParameterSide.Output, Params.Output.Count), Params.Output.Count);
                }
                Params.OnParametersChanged();                        
                VariableParameterMaintenance();
            }

            var data = new List<object>();
            if (!da.GetDataList(0, data)) return;
            var slen = data.Count;
            
            var result = new List<List<object>>();
            // One list per pattern index, so indices the pattern never uses still get an empty
            // list.
            for (int index = 0; index < mmax; index++) result.Add(new List<object>());
            var pLen = pattern.Count;
            for (int i = 0; i < slen; i++) result[pattern[i % pLen]].Add(data[i]);
            
            // Outputs left over from an earlier, larger pattern are not written and stay empty.
            int ma = Math.Min(result.Count, Params.Output.Count );
            for (int i = 0; i < ma; i++)  da.SetDataList(i, result[i]);
        }
    }//TOOL 1 MAIN
}
