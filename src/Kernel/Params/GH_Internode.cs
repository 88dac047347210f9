using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.Topology;

namespace Heteroptera.Kernel.Params
{
    /// <summary>
    /// A hyper-index as parameter data: a node of one network among several. Built from a branch
    /// path and an item index, the path's last index is the node's network (its level).
    /// </summary>
    public class GH_Internode : GH_Goo<InterNode>
    {
        public GH_Path Path { get; }

        public GH_Internode() { }

        public GH_Internode(InterNode node) : base(node) { }

        public GH_Internode(InterNode node, GH_Path path) : base(node)
        {
            Path = path;
        }

        public GH_Internode(GH_Path path, int index) : base(new InterNode(path.Length > 0 ? path[path.Length - 1] : 0, index))
        {
            Path = path;
        }

        public override IGH_Goo Duplicate() => new GH_Internode(Value, Path);

        public override string TypeName => "HyperIndex";

        public override string ToString() => Path == null ? $"{Value.Level}:{Value.Index}" : $"{Path}({Value.Index})";
    }
}
