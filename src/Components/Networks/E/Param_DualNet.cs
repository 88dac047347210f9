/*
 * Wraps a GraphNet as a Grasshopper value of type TopoCycle and declares an item-access parameter
 * that carries it. This is the Dual-Net output of the region component.
 */
using Grasshopper.Documentation;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Extensions;
using Rhino.Geometry;
using System;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Special;
using System.Resources;

using Grasshopper.Kernel.Attributes;
using System.Drawing;
using Grasshopper.GUI.Ribbon.Elements;
using Heteroptera.Kernel;
using Heteroptera.Properties;
using Grasshopper.Kernel.Data;
using Heteroptera.Kernel.Topology;


namespace Heteroptera.Components.Networks.E
{
    public sealed class CycleGoo : GH_Goo<GraphNet>
    {
        public CycleGoo(GraphNet v) { Value = v; }
        /// <summary>
        /// A CurveNet is stored directly as the wrapped GraphNet value.
        /// </summary>
        public CycleGoo(CurveNet v) { Value = v; }
        public CycleGoo() { Value = new GraphNet(); }
        /// <summary>
        /// Valid requires a network whose Topology array is non-empty.
        /// </summary>
        public override bool IsValid => Value != null && Value.Topology.Length!=0;
        public override string TypeName => "TopoCycle";
        public override string TypeDescription => "A Network containing TopoCycles";
        /// <summary>
        /// The copy wraps the same GraphNet reference, so changes to the network show through both
        /// values.
        /// </summary>
        public override IGH_Goo Duplicate() { return new CycleGoo(Value); }
        public override string ToString() { return Value.ToString(); }

        public override bool CastFrom(object source)
        {
            // Sources that are not a GraphNet are left to the base cast.
            if (!(source is GraphNet v))return base.CastFrom(source);
            Value = v;
            return true;
        }
        public override bool CastTo<Q>(ref Q target)
        {
            // The cast succeeds for GraphNet itself or any type it is assignable to, such as
            // object.
            if (typeof(Q).IsAssignableFrom(typeof(GraphNet)))
            {
                target = (Q)(object)Value;
                return true;
            }
            return base.CastTo(ref target);
        }


    }
    public class Param_DualNet : GH_Param<CycleGoo>
    {
        public Param_DualNet()
            : base(new GH_InstanceDescription(
                "Dual-Net",
                "[NET]",
                "Dual-Topology Network containing topological Cycles",
                "Params", "Primitive"))
        {
            Access = GH_ParamAccess.item;
        }
        public override Guid ComponentGuid => new("{C00A6E6F-4927-4B61-A6E5-6113AB64E0C4}");
        protected override System.Drawing.Bitmap Icon => Resources.RegionParam;

    }
}
