using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Heteroptera.Components.Params {
    /// <summary>
    /// Grasshopper parameter for RegionGoo values, shown under Params &gt; Primitive.
    /// </summary>
    public class Param_DualNet : GH_Param<RegionGoo> {
        public Param_DualNet() : base(new GH_InstanceDescription("Dual-Net", "[NET]",
            "Dual-Topology Network containing topological Regions", "Params", "Primitive")) {
            Access = GH_ParamAccess.item;
        }

        /// <summary>
        /// Saved definitions find this parameter by this GUID, so it must never change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{C00A6E6F-4927-4B61-A6E5-6113AB64E0C4}");
        protected override Bitmap Icon => Properties.Resources.RegionParam;
    }
}
