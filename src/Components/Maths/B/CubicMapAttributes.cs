/*
 * Draws a small chart above an Incline_Value component on the canvas, with one curve for each
 * entry in the owner's Factors. A 100-pixel grey square with a 10-pixel grid is centred over the
 * component. Each factor adds a mirrored, scaled arc, or an S-shaped curve when the owner's
 * Bipolarity is set, and each curve has a translucent fill beneath it. The square's border is
 * drawn last so it sits over the curves.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace Heteroptera.Components.Maths.B
{
    public class CubicMapAttributes : GH_ComponentAttributes
    {
        private const int GridSize = 50;
        private Brush arcBrush;
        private Pen arcPen = new Pen(Color.Maroon, 2f);
        /// <summary>
        /// An alpha of 50 lets the fills of several factors overlap and darken where they stack.
        /// </summary>
        private readonly Color filler = Color.FromArgb(50, 50, 10, 10);

        public CubicMapAttributes(Incline_Value owner) : base(owner)
        {
            arcPen = new Pen(Color.Maroon, 2f);
            arcBrush = new SolidBrush(filler);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            // The chart is drawn only on the Groups channel, after the standard component body has
            // been rendered.
            if (channel != GH_CanvasChannel.Groups) return;
            if (!(Owner is Incline_Value owner)) return;
            // The square is centred horizontally on the component and 60 pixels above its top
            // edge, so the 100-pixel square spans from 110 to 10 pixels above the component.
            var num = (int)(Bounds.X + 0.5 * Bounds.Width);
            var num2 = (int)(Bounds.Y - 60f);
            var rectangle = new Rectangle(num - GridSize, num2 - GridSize, 100, 100);
            graphics.FillRectangle(Brushes.Gray, rectangle);
            GH_GraphicsUtil.Grid(graphics, rectangle, 10);
            float left = rectangle.Left;
            float bottom = rectangle.Bottom;
            float num3 = 100f;
            foreach (var x in owner.Factors)
            {
                var graphicsPath = new GraphicsPath();
                graphicsPath.StartFigure();
                if (!owner.Bipolarity)
                {
                    // The factor is remapped from 0..1 to -1..1 before the arc is built; for
                    // example, 0.75 becomes 0.5.
                    var arc = Incline_Value.CreateArc(x * 2.0 - 1.0);
                    // Mirroring across the world ZX plane negates Y to match screen coordinates,
                    // where Y grows downward. The arc is then scaled to the 100-pixel square and
                    // moved so its origin lands on the square's bottom-left corner.
                    arc.Transform(Rhino.Geometry.Transform.Mirror(Rhino.Geometry.Plane.WorldZX));
                    arc.Transform(Rhino.Geometry.Transform.Scale(Rhino.Geometry.Point3d.Origin, 100.0));
                    arc.Transform(Rhino.Geometry.Transform.Translation(rectangle.Left, rectangle.Bottom, 0.0));

                    GH_GraphicsUtil.AppendArc(arc.StartPoint, arc.EndPoint, arc.TangentAt(arc.StartAngle),
                        graphicsPath);
                    // The outline is stroked before the closing edge is added, so only the arc
                    // itself gets the pen.
                    graphics.DrawPath(arcPen, graphicsPath);

                    // The closing edge runs down the square's right side, so the fill covers the
                    // region between the arc and that edge.
                    graphicsPath.AddLine(left + num3, bottom - num3, left + num3, bottom);
                    graphics.FillPath(arcBrush, graphicsPath);
                }
                else
                {
                    var graphicsPath2 = new GraphicsPath();
                    graphicsPath2.StartFigure();

                    var list = new List<PointF>();
                    var obj = new List<PointF>();
                    var num4 = 0.22f;
                    var num5 = 0.12f;
                    // The factor sets how far the curve bends. An x of 0 gives num7 of 12 and num8
                    // of 34 pixels, and an x of 1 gives 34 and 12, so higher factors push the
                    // inner points further along the base.
                    var num6 = (float)x * num4;

                    var num7 = (num6 + num5) * num3;
                    var num8 = (num4 - num6 + num5) * num3;
                    // num9 is the height where the fill shape meets both side edges; num5 / 4
                    // shifts it by a fraction of a pixel.
                    var num9 = bottom - num5 / 4f - num7;
                    obj.Add(new PointF(left, num9));
                    obj.Add(new PointF(left + num3 / 2f, bottom - num8 - num5 / 4f));
                    obj.Add(new PointF(left + num3, num9));
                    list.Add(new PointF(left, bottom));
                    list.Add(new PointF(left + num7, bottom - num8));
                    list.Add(new PointF(left + num3 - num7, bottom - num3 + num8));
                    list.Add(new PointF(left + num3, bottom - num3));
                    // A cardinal spline with tension 0.5 runs from bottom-left to top-right, with
                    // its two inner points symmetric about the square's centre.
                    graphicsPath.AddCurve(list.ToArray(), 0.5f);

                    // The fill outline goes up the left edge to num9, across a three-point curve
                    // that passes bottom minus num8 at the middle, then down the right edge to the
                    // base.
                    graphicsPath2.AddLine(left, bottom, left, num9);
                    graphicsPath2.AddCurve(obj.ToArray(), 0.65f);
                    graphicsPath2.AddLine(left + num3, num9, left + num3, bottom);
                    graphics.FillPath(arcBrush, graphicsPath2);
                    graphicsPath2.Dispose();
                    graphics.DrawPath(arcPen, graphicsPath);
                }

                graphicsPath.Dispose();
            }

            // The border is drawn once after all factors, with the same pen as the curves.
            graphics.DrawRectangle(arcPen, rectangle);
        }
    }
}
