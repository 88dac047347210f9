/*
 * Accumulates vectors element-wise across solves: each solve adds the i-th input vector to the
 * i-th stored sum, and _buffV keeps these sums between runs. The stored list is first resized to
 * the input count, either padded with zero vectors or trimmed at the end, so sums beyond the
 * current input length are lost. A true Reset input or a double-click empties the stack.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;

namespace Heteroptera.Components.Streaming.D
{
    public class Vector_Buffer : GH_Component_DoubleClick_Aware
    {
        private List<Vector3d> _buffV = new List<Vector3d>();

        public Vector_Buffer()
            : base("", "Once recalled, it adds the input vector to the previous stack of input vectors"){}

        public override void OnDoubleClick()
        {
            // Empties the stored sums, so the next solve starts from zero vectors.
            _buffV.Clear();
        }
        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.VectorBufferMassAddition;

        public override Guid ComponentGuid => new Guid("{196fc676-6935-4443-bfe6-9c0c3fbddf07}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Reset", "Rs", "Vacate the stack", GH_ParamAccess.item, false);
            pManager.AddVectorParameter("Vectors", "V", "Vector to add to the previous stack", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Result", "R", "Result Stack", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            Boolean reset = false;
            List<Vector3d> cVac = new List<Vector3d>();
            da.GetDataList(1, cVac);
            da.GetData(0, ref reset);

            // Returns before setting any output, so nothing accumulates while Reset stays true.
            if (reset)
            {
                _buffV = new List<Vector3d>();
                return;
            }            

            int count = cVac.Count; // # of vectors this time
            int gcount;             // # of vectors prior
            try { gcount = _buffV.Count; } catch { _buffV = new List<Vector3d>(); gcount = 0; }
            // dum refers to the same list as _buffV, so the resizing and additions below change
            // the stored stack in place.
            List<Vector3d> dum = _buffV;

            // Adjust the capacity of existing stack
            if (gcount < count)
                for (int i = gcount; i < count; i++) dum.Add(Vector3d.Zero);
            else if (gcount > count) dum.RemoveRange(count, gcount - count);

            // Add current vectors to existing ones
            for (int i = 0; i < count; i++)
            {
                Vector3d current = cVac[i];
                // Example: a stored [(1,0,0),(0,1,0)] with input [(1,1,0)] is trimmed to [(1,0,0)]
                // and becomes [(2,1,0)].
                dum[i] += current;
            }

            _buffV = dum;
            da.SetDataList(0, dum);
        }
    }
}
