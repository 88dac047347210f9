/*
 * Adds one integer to a path, at its end or at its start, as chosen by a menu toggle stored under
 * "moko", which defaults to Append. BeforeSolveInstance reads the toggle once per solution, sets
 * the message, and stores the matching operation in Append. SolveInstance then applies that
 * operation to each path and element pair. For example, path {0;1} with element 5 gives {0;1;5}
 * when appending and {5;0;1} when prepending.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.IO;
using GH_IO.Serialization;
using System.Windows.Forms;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Utilities.AU
{ 
    public class Tools_ExtendBranch : Heteroptera_Component
    {
        /// <summary>
        /// Set in BeforeSolveInstance, so it must run before SolveInstance uses it.
        /// </summary>
        Func<GH_Path, int, GH_Path> Append;
        public Tools_ExtendBranch()
          : base("ExtendPath", "Add an extra element at the beginning (Prepend) or end (Append) of a path")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPathParameter("Path", "P", "Path to add elements to", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Element", "E", "Element to add to the given Path", GH_ParamAccess.item);
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPathParameter("Path", "P", "Result Path", GH_ParamAccess.item);
        }
       
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);             
            var moko = GetValue("moko", true);

            // Both items share one handler and act as a radio pair: exactly one of them is checked
            // at any time.
            Menu_AppendItem( menu, "Append", moko_Flip, true, moko).ToolTipText = "If checked the element will be added at the end of the path elements";
            Menu_AppendItem(menu, "Prepend", moko_Flip, true, !moko).ToolTipText = "If checked, the element is added at the beginning of the path";
        }

        private void moko_Flip(object sender, EventArgs e)
        {
            RecordUndoEvent("Changing Mode");
            // The "Append" item sets the flag to true and "Prepend" sets it to false, based on the
            // first letter of the clicked item's text.
            SetValue("moko", sender.ToString().StartsWith("A"));
            ExpireSolution(true);
        }

        protected override void BeforeSolveInstance()
        {
            var moko = GetValue("moko", true);
            Message = moko ? "Append" : "Prepend";
            Append = moko ? new Func<GH_Path, int, GH_Path>((p, e) => p.AppendElement(e)) : new Func<GH_Path, int, GH_Path>((p, e) => p.PrependElement(e));
        }
        
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Path path = new GH_Path();
            int element = 0;
            DA.GetData(0,ref path);
            DA.GetData(1, ref element);
            // Applies the mode chosen for this solution without checking it again for each item.
            DA.SetData(0, Append(path,element));
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.AppendPath;
        public override Guid ComponentGuid => new Guid("40e82d12-916d-4f5c-b450-45b6523f7ad3");
    }
}
