/*
 * Draws a canvas chart above a Graph0Mapper2 component, showing up to nine of its normalised
 * Curvestack polylines inside a brown 100-pixel square. The constructor prepares a ten-step colour
 * ramp running from NavajoWhite towards Brown. Render picks colours from it so that curves later
 * in Curvestack are lighter and drawn on top.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Rhino.Geometry;

namespace Heteroptera.Components.Maths.B
{
    public class HetraMapAttributes : GH_ComponentAttributes
    {
        private const int GridSize = 50;
        private readonly List<Color> _cols;

        public HetraMapAttributes(Graph0Mapper2 owner) : base(owner)
        {
            _cols = new List<Color>();
            var s = Color.NavajoWhite.R - Color.Brown.R;
            var s2 = Color.NavajoWhite.G - Color.Brown.G;
            var s3 = Color.NavajoWhite.B - Color.Brown.B;
            // Step n moves n tenths of the way from NavajoWhite to Brown, so index 0 is
            // NavajoWhite and index 9 is nine tenths of the way. Pure Brown is never reached,
            // which keeps every curve visible against the brown background.
            for (var n = 0; n < 10d; n++)
            {
                var s4 = Color.NavajoWhite.R - (int)(n / 10d * s);
                var s5 = Color.NavajoWhite.G - (int)(n / 10d * s2);
                var s6 = Color.NavajoWhite.B - (int)(n / 10d * s3);
                _cols.Add(Color.FromArgb(s4, s5, s6));
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel != GH_CanvasChannel.Groups) return;
            if (!(Owner is Graph0Mapper2 owner)) return;
            var num = (int)(Bounds.X + 0.5 * Bounds.Width);
            var num2 = (int)(Bounds.Y - 60f);
            var rect = new Rectangle(num - GridSize, num2 - GridSize, 100, 100);
            graphics.FillRectangle(Brushes.Brown, rect);
            GH_GraphicsUtil.Grid(graphics, rect, 10);
            var pen = new Pen(Color.NavajoWhite, 2f);
            // Shrinks the square by 3 pixels at the top and bottom so curves at normalised Y of 0
            // or 1 sit inside the border; the later Inflate restores the size before the border is
            // drawn.
            rect.Inflate(0, -3);
            var num3 = System.Math.Min(owner.Curvestack.Count, 9);
            // Curves are drawn from Curvestack index 0 upward. With three curves, index 0 gets
            // colour 2, index 1 gets colour 1 and index 2 gets colour 0, which is NavajoWhite.
            for (var num4 = num3; num4 > 0; num4--)
            {
                var plylist = owner.Curvestack[num3 - num4];
                pen.Color = _cols[num4 - 1];
                var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                if (plylist.Count > 0)
                {
                    // Normalised X maps across the square's width, and Y is flipped because screen
                    // Y grows downward.
                    var gg = plylist.Select(i =>
                        new PointF((float)(rect.Left + i.X * rect.Width), (float)(rect.Bottom - i.Y * rect.Height)))
                        .ToArray();
                    graphicsPath.AddLines(gg);
                    graphics.DrawPath(pen, graphicsPath);
                    graphicsPath.Dispose();
                }
            }

            pen = new Pen(Color.Maroon, 3f);
            rect.Inflate(0, 3);
            graphics.DrawRectangle(pen, rect);
            pen.Dispose();
        }
    }
}
