/*
 * Runs during Grasshopper's assembly loading to register the icon for the "Heteroptera" tab.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Heteroptera.Properties;

namespace Heteroptera8
{
    public class HeteroptraAssemblyPriority : GH_AssemblyPriority
    {
        // Override the PriorityLoad method
        public override GH_LoadingInstruction PriorityLoad()
        {
            // Add the category icon
            Instances.ComponentServer.AddCategoryIcon("Heteroptera", Resources.h5);
            // Proceed lets Grasshopper continue loading this assembly after the icon is added.
            return GH_LoadingInstruction.Proceed;
        }
    }
}
