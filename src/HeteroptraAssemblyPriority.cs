/*
 * Runs when Grasshopper loads the assembly, registering the icon for the "Heteroptera" category
 * and returning Proceed so loading continues.
 */
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;

namespace Heteroptera
{
    public class HeteroptraAssemblyPriority : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            Instances.ComponentServer.AddCategoryIcon("Heteroptera", Properties.Resources.heteroptera16);
            return GH_LoadingInstruction.Proceed;
        }
    }
}
