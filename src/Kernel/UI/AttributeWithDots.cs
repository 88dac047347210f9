/*
 * Adds a timeline under a Camera_Story component's counter attributes: one dot per item, joined by
 * a line, with a red tick at a fractional position. Layout runs the base layout, widens the bounds
 * by 30, rebuilds the dot rectangles from the widened bounds, and then calls ManageLayout. Render
 * draws the base first and adds the timeline on the overlay channel only when there are at least
 * two items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Parameters;

namespace Heteroptera.Kernel.UI
{
    internal class AttributeWithDots : AttributeWithCounter
    {
        private readonly Components.Utilities.DU.Camera_Story comp;
        private readonly Pen pend = new(Color.DarkRed, 2);
        private readonly Pen penz = new(Color.FromArgb(50, 50, 50), 2);
        private readonly List<RectangleF> rects = new();
        private readonly int space = 10;
        private readonly float tq = 1;
        private float hq;
        private float indicat;
        private RectangleF k;
        private float len;
        private float sq = 4;
        private float st;

        public AttributeWithDots(GH_Component_With_ButtonCount component, float width, int x, int y)
          : base(component, width, x, y)
        {
            this.comp = this.Owner as Components.Utilities.DU.Camera_Story;
        }

        protected override void Layout()
        {
            // Bounds must be widened before the dots are placed, because the line length and
            // centre come from them.
            this.Purelayout();
            this.Bounds = new RectangleF(this.Bounds.X, this.Bounds.Y, this.Bounds.Width + 30, this.Bounds.Height);
            this.rects.Clear();
            if (this.comp.Count > 1)
            {
                this.hq = 22 + this.Bounds.Bottom;
                // The indicator is copied here, so the tick moves only when Layout runs again.
                this.indicat = this.comp.Indicator;
                this.k = this.Bounds;
                this.k.Inflate(this.space - (this.Bounds.Width / 2), this.space - (this.Bounds.Height / 2));
                float middle = (this.Bounds.Left + this.Bounds.Right) / 2;
                // The line grows with the logarithm of the item count: 2 items give 0.5 times the
                // width and 11 items give 1.5 times.
                this.len = Convert.ToSingle(Math.Log10(this.comp.Count - 1) + 0.5) * this.Bounds.Width;
                this.st = middle - (this.len / 2);
                float step = this.len / (this.comp.Count - 1);
                // Dot size grows with the fifth root of the spacing: a step of 32 gives ss = 1.4,
                // dots 5.6 wide and a pen 1.4 wide.
                float ss = Convert.ToSingle(Math.Pow(step, 0.2) * 0.7);
                this.sq = 4 * ss;
                this.penz.Width = this.tq * ss;
                for (int i = 0; i < this.comp.Count; i++)
                {
                    this.rects.Add(new RectangleF(this.st + (i * step) - (this.sq / 2), this.hq - (this.sq / 2), this.sq, this.sq));
                }
            }

            this.ManageLayout();
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel != GH_CanvasChannel.Overlay)
            {
                return;
            }

            if (this.comp.Count < 2)
            {
                return;
            }

            // Interpolates along the line: an indicator of 0 lands on the first dot and 1 on the
            // last.
            float indicatorx = this.st + (this.len * this.indicat);
            graphics.DrawLine(this.pend, indicatorx, this.hq, indicatorx, this.hq + 6);
            graphics.DrawLine(this.penz, this.st, this.hq, this.st + this.len, this.hq);
            foreach (RectangleF r in this.rects)
            {
                graphics.FillEllipse(Brushes.LightGray, r);
                graphics.DrawEllipse(this.penz, r);
            }
        }
    }
}
