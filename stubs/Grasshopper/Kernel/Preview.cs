// Stand-in for Grasshopper's preview: objects that draw into the modelling program's viewports
// through a display pipeline.
using System.Drawing;
using Rhino.Display;

namespace Grasshopper.Kernel
{
    public interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
        bool IsPreviewCapable { get; }
        Rhino.Geometry.BoundingBox ClippingBox { get; }
        void DrawViewportWires(IGH_PreviewArgs args);
        void DrawViewportMeshes(IGH_PreviewArgs args);
    }

    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
        Color WireColour { get; }
    }

    /// <summary>The host's part: the pipeline and colours that a viewport hands to a preview.</summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public GH_PreviewArgs(DisplayPipeline display) { Display = display; }
        public DisplayPipeline Display { get; }
        public Color WireColour => Color.FromArgb(150, 0, 0);
    }
}
