using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry.Delaunay;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Components;

namespace Heteroptera.Kernel.UI
{
    /// <summary>
    /// Attributes that list the first item of each output below the component.
    /// </summary>
    class AttReport : GH_ComponentAttributes
    {
        public AttReport(IGH_Component component) : base(component)
        {
        }

        protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel != Grasshopper.GUI.Canvas.GH_CanvasChannel.Overlay) return;
            var text =
                string.Join("\n",
                    Owner.Params.Output.Where(i =>
                    {
                        var volatileData = i.VolatileData;
                        // Items are read across all branches in order, so only the first item of the
                        // whole output is shown.
                        // Skips outputs that have no first item or whose first item is null.
                        return !volatileData.IsEmpty && volatileData.AllData(false).FirstOrDefault() != null;
                    }).Select(i =>
                    {
                        return i.Name + ": " + i.VolatileData.AllData(false).FirstOrDefault()?.ToString();
                    }));
            graphics.DrawString(text, FontServer.smallerAdjusted, Brushes.Maroon, new PointF(Bounds.X, Bounds.Y + Bounds.Height + 10));
        }
    }
}
