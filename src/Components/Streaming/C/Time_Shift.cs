/*
 * Outputs the data tree received a set number of solves earlier, that number being the Capacity
 * input. The list _c acts as a first-in, first-out buffer of trees. At the start of a solve, the
 * oldest tree is emitted if the buffer is full. The current tree is then appended, and the list is
 * trimmed to the capacity.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;

namespace Heteroptera.Components.Streaming.C
{
    public class Time_Shift : Heteroptera_Component
    {
        /// <summary>
        /// Capacity from the previous solve; the emit check at the top runs before this solve's
        /// value is read.
        /// </summary>
        private int _n;
        private readonly List<GH_Structure<IGH_Goo>> _c = new List<GH_Structure<IGH_Goo>>();

        public Time_Shift()
            : base("TimeShift", "Shifts a list of changing data to the previous data state by n steps"){}

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.sand_clock;

        public override Guid ComponentGuid => new Guid("{3ee1c8b9-fb6e-4eb8-b983-c8f61deb7f4a}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data for buffering", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Capacity", "C", "Capacity", GH_ParamAccess.item, 1);
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "buffered Data", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Example with capacity 2: the first two solves output nothing, and the third outputs
            // the tree from the first.
            if (_c.Count == _n && _n > 0)
                da.SetDataTree(0, _c[0]);
            GH_Structure<IGH_Goo> f;
            if (!da.GetDataTree(0, out f)) return;

            da.GetData(1, ref _n);

            // Stores the current tree through Duplicate, then drops the oldest entries until at
            // most n remain; a capacity of 0 empties the list.
            _c.Add(f.Duplicate());
            while (_c.Count > _n)
                _c.RemoveAt(0);
        }
    }
}
