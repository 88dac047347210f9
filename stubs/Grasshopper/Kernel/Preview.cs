// Stand-in for Grasshopper's preview: objects that draw into the modelling program's viewports
// through a display pipeline.
using System.Collections.Generic;
using System.Drawing;
using Rhino.Display;
using Rhino.Geometry;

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
        RhinoViewport Viewport { get; }
        Color WireColour { get; }
        DisplayMaterial ShadeMaterial { get; }
    }

    /// <summary>The host's part: the pipeline and colours that a viewport hands to a preview.</summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public GH_PreviewArgs(DisplayPipeline display) { Display = display; }
        public DisplayPipeline Display { get; }
        public RhinoViewport Viewport => Display.Viewport;
        public Color WireColour => Color.FromArgb(150, 0, 0);
        public DisplayMaterial ShadeMaterial { get; } = new DisplayMaterial(Color.FromArgb(150, 0, 0));
    }

    /// <summary>
    /// The temporary preview a parameter shows while it prompts: it keeps the vectors picked so
    /// far; the renderer is not rebuilt, so a redraw draws nothing.
    /// </summary>
    public class GH_PreviewUtil : System.IDisposable
    {
        private readonly List<Line> _vectors = new List<Line>();

        public GH_PreviewUtil(bool enabled) { }

        public void AddVector(Line vector) => _vectors.Add(vector);
        public void Redraw() { }
        public void Dispose() => _vectors.Clear();
    }
}

namespace Grasshopper
{
    public static class CentralSettings
    {
        public static Rhino.Display.PointStyle PreviewPointStyle => Rhino.Display.PointStyle.X;
    }
}
