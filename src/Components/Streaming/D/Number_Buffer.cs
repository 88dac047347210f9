/*
 * Keeps running sums of numbers, index by index, across solves. Each solve adds the current inputs
 * to the stored sums and outputs them. The stored list is first resized to the current input
 * length, so new indices start at zero and sums beyond the new length are discarded. Reset, an
 * empty Numbers input or a double-click clears the sums.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;

namespace Heteroptera.Components.Streaming.D
{
    public class Number_Buffer : GH_Component_DoubleClick_Aware
    {
        /// <summary>
        /// Running sums; null until a reset or the first solve creates the list.
        /// </summary>
        private List<double> _bufs;

        public Number_Buffer()
            : base("", "After being recalled, the input number is added to the sum of the previous input numbers."){}

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.NumberBufferMassAddition;

        public override Guid ComponentGuid => new Guid("{01b26c10-9097-46fa-ab98-4fb33d301818}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Reset", "Rs", "Vacate the stack", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Numbers", "N", "Numbers to add to the previous stack", GH_ParamAccess.list);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Result", "R", "Result Stack", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            Boolean reset = false;
            List<double> cVac = new List<double>();
            da.GetData(0, ref reset);
            // Clears the sums and returns without output when Reset is true or no Numbers arrive.
            if (!da.GetDataList(1, cVac) | reset)
            {
                _bufs = new List<double>();
                return;
            }

            int count = cVac.Count; // # of numbers this time
            int gcount;             // # of numbers prior
            // Reading Count from a null list throws, and the catch starts an empty list, so the
            // first solve begins from zero.
            try { gcount = _bufs.Count; } catch { _bufs = new List<double>(); gcount = 0; }
            // dum refers to the same list as _bufs, so the edits below change the stored sums
            // directly.
            List<double> dum = _bufs;

            // Adjust the capacity of existing stack
            if (gcount < count)
                for (int i = gcount; i < count; i++) dum.Add(0);
            else if (gcount > count) dum.RemoveRange(count, gcount - count);

            // Add current numbers to existing ones
            for (int i = 0; i < count; i++)
            {
                double current = cVac[i];
                dum[i] += current;
            }

            _bufs = dum;
            da.SetDataList(0, dum);
        }

        public override void OnDoubleClick()
        {
            // Empties the sums in place, so the next solve rebuilds them from zero.
            _bufs.Clear();
        }
    }
}
