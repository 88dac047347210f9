// Stand-in for Grasshopper's preview contract: objects that draw into Rhino's viewports.
namespace Grasshopper.Kernel
{
    public interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
    }
}
