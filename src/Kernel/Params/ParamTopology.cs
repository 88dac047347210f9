/*
 * Static factories that return preconfigured parameters for topology inputs and outputs, plus the
 * Param_Internode parameter type that carries GH_Internode values. Every factory creates a new
 * parameter on each call and sets tree access, so a component can register one parameter per port
 * from the same factory. Integer topologies use Param_Integer, while cross-network topologies use
 * Param_Internode, whose index tree paths encode network and node.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Drawing;

namespace Heteroptera.Kernel.Params
{
    public static class ParamTopo
    {
        /// <summary>
        /// Node, Edge and Cell feed Param_Topology, which builds a parameter's name and nickname
        /// from the member names.
        /// </summary>
        public enum state
        {
            Node = 0,
            Edge = 1,
            Cell = 2,
        }
        public static Param_Integer Param_NN()
        {
            Param_Integer p = new Param_Integer()
            {
                Name = "Node→Node",
                NickName = "N→N",
                Description = "Node→Node Topology. It indicates the all nodes connected to one another.",
                Access = GH_ParamAccess.tree
            };

            return p;
        }
        public static Param_Integer Param_EN()
        {
            Param_Integer p = new Param_Integer()
            {
                Name = "Edge→Node",
                NickName = "E→N",
                Description = "Edge→Node Topology. It indicates a pair of nodes defining one edge.",
                Access = GH_ParamAccess.tree
            };

            return p;
        }
        /// <summary>
        /// The name, nickname and description set here replace the "Hyper Index" defaults given by
        /// the Param_Internode constructor.
        /// </summary>
        public static Param_Internode Param_INN()
        {
            Param_Internode p = new Param_Internode();
            p.Name = "Node → [Node]";
            p.NickName = "N→[N]";
            p.Description = "The topology of nodes of other networks connected to one. " +
                "Each Node's definition would rely on an 'InterNode' in this case. " +
                "Each Path in this data-tree describes both the index of the network and the index of the indicated Node {...;<Network_Index>;<Node_Index>}";
            p.Access = GH_ParamAccess.tree;

            return p;
        }
        public static Param_Internode Param_IEN()
        {
            Param_Internode p = new Param_Internode();
            p.Name = "Edge → [Node]";
            p.NickName = "E→[N]";
            p.Description = "It indicates the pairs of nodes that define existing edges across multiple networks. " +
                "Each node's definition would rely on an 'InterNode' in this case.  ";
            p.Access = GH_ParamAccess.tree;

            return p;
        }
        /// <summary>
        /// The nickname takes the first letter of each member name: for example, (Edge, Node) gives
        /// name "Edge→Node" and nickname "E→N". (Node, Node) gives the same name and nickname as
        /// Param_NN, with a shorter description.
        /// </summary>
        public static Param_Integer Param_Topology(state st, state def)
        {
            Param_Integer p = new Param_Integer()
            {
                Name = $"{st}→{def}",
                NickName = $"{st.ToString()[0]}→{def.ToString()[0]}",
                Description = $"{st}→{def} Topology",
                Access = GH_ParamAccess.tree
            };

            return p;
        }
    }

    public class Param_Internode : GH_Param<GH_Internode>
    {
        /// <summary>
        /// Supplies the default name, nickname, description and the "Params"/"Primitive" tab and
        /// panel to Grasshopper.
        /// </summary>
        public Param_Internode() : base(new GH_InstanceDescription("Hyper Index", "h.Index", "Item Hyper-Index", "Params", "Primitive"))
        {
        }
        public override Guid ComponentGuid
        {
            // Grasshopper identifies this parameter type by its Guid when it loads saved
            // documents, so the value has to stay fixed.
            get { return new Guid("{634CF2CA-3655-40D3-8EFF-C3C606B2E3C2}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.Taxonode; }
        }
    }
}
