using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.Topology;

namespace Heteroptera.Components.Params {
    /// <summary>
    /// Wraps a GraphNet so it can flow through Dual-Net parameters.
    /// </summary>
    public sealed class RegionGoo : GH_Goo<GraphNet> {
        public RegionGoo(GraphNet v) {
            Value = v;
        }
        /// <summary>
        /// A CurveNet is stored through its conversion to GraphNet.
        /// </summary>
        public RegionGoo(CurveNet v) {
            Value = v;
        }

        /// <summary>
        /// The default holds an empty GraphNet, which IsValid reports as invalid.
        /// </summary>
        public RegionGoo() {
            Value = new GraphNet();
        }

        /// <summary>
        /// A net counts as valid only when its Topology has at least one entry.
        /// </summary>
        public override bool IsValid => Value != null && Value.Topology.Length > 0;
        public override string TypeName => "TopoRegion";
        public override string TypeDescription => "A Network containing TopoRegions";

        /// <summary>
        /// The new goo refers to the same GraphNet instance; nothing is cloned here.
        /// </summary>
        public override IGH_Goo Duplicate() {
            return new RegionGoo(Value);
        }

        public override string ToString() {
            return Value.ToString();
        }

        public override bool CastFrom(object source) {
            if (source is GraphNet)
                Value = (GraphNet) source;
            else
                return base.CastFrom(source);
            return true;
        }

        public override bool CastTo<Q>(ref Q target) {
            // Succeeds for any Q that a GraphNet can be assigned to, such as GraphNet itself or
            // object.
            if (typeof (Q).IsAssignableFrom(typeof (GraphNet)))
                target = (Q) (object) Value;
            else return base.CastTo(ref target);
            return true;
        }
    } ;
}
