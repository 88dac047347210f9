/*
 * Wraps an InterNode in a new GH_Internode, passing null as the second constructor argument.
 */
using Heteroptera.Kernel.Topology;

namespace Heteroptera.Kernel.Params
{
    public static class InterNodeExtensions
    {
        public static GH_Internode Goo(this InterNode node) { return new GH_Internode(node, null); }
    }
}
