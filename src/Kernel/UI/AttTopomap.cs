/*
 * Draws a read-only topology view: a circle of diameter Forsize with numbered nodes on its
 * outline, arcs and straight connections from the owning component, and parameter grips centred
 * beside it. Layout places the grips and, when there are at least two nodes, caches node centres,
 * 10-unit hit rectangles and unit offsets. Render uses these caches for the overlay. With fewer
 * than two nodes, only the outline and grips are drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Heteroptera.Kernel.UI
{
    internal class AttTopomap : GH_ComponentAttributes
    {
        private const float O = 10;
        private readonly Components.Networks.A.Display_Topology comp;
        private readonly Pen _pen = new(Brushes.Black, 2);
        private readonly StringFormat stringFormatIn = new()
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center,
        };

        private readonly StringFormat stringFormatOut = new()
        {
            Alignment = StringAlignment.Far,
            LineAlignment = StringAlignment.Center,
        };

        protected readonly float Mingrip;
        /// <summary>
        /// Every grip is 40 by 14, and grip rows are textLineGap apart.
        /// </summary>
        public static readonly SizeF size = new(40, 14);
        public static readonly float textLineGap = 20;
        public bool FillBack;
        public bool ShowIcon;
        private int _nn;
        /// <summary>
        /// Null until Layout first sees at least two nodes; Render reads these lists only behind
        /// the same node-count check.
        /// </summary>
        private List<PointF> _nodes;
        private List<RectangleF> _nodrects;
        private List<SizeF> _offsets;

        public AttTopomap(GH_Component owner) : base(owner)
        {
            this.ShowIcon = true;
            this.FillBack = true;
            this.Mingrip = O;
            this.comp = this.Owner as Components.Networks.A.Display_Topology;
        }

        protected override void Layout()
        {
            this._nn = this.comp.Nn;

            float w = this.comp.Forsize;
            this.Bounds = new RectangleF(this.Pivot.X - (w / 2), this.Pivot.Y - (w / 2), w, w);

            float mid2 = this.Bounds.Top + (this.Bounds.Height / 2);
            // Starts the column half its total height above the centre: 3 inputs start 21 above
            // it, giving rows at -21, -1 and 19.
            float row1 = mid2 - (this.Owner.Params.Input.Count * size.Height / 2);
            float row2 = mid2 - (this.Owner.Params.Output.Count * size.Height / 2);
            foreach (IGH_Param p in this.Owner.Params.Input)
            {
                // Inputs sit 70 left of the circle and outputs 20 right of it.
                p.Attributes.Pivot = new PointF(this.Bounds.Left - 70, row1);
                p.Attributes.Bounds = new RectangleF(p.Attributes.Pivot, size);
                row1 += textLineGap;
            }

            foreach (IGH_Param p in this.Owner.Params.Output)
            {
                p.Attributes.Pivot = new PointF(this.Bounds.Right + 20, row2);
                p.Attributes.Bounds = new RectangleF(p.Attributes.Pivot, size);
                row2 += textLineGap;
            }

            if (this._nn < 2)
            {
                return;
            }

            double a = 2 * Math.PI / this._nn;
            // The radius is half the bounds width, so nodes sit on the drawn outline itself.
            float r = this.Bounds.Width / 2;
            this._nodrects = new List<RectangleF>();
            this._nodes = new List<PointF>();
            this._offsets = new List<SizeF>();
            for (int i = 0; i < this._nn; i++)
            {
                float x = (float)(Math.Cos(i * a));
                float y = (float)(-Math.Sin(i * a));
                this._offsets.Add(new SizeF(x, y));

                PointF pt = PointF.Add(this.Pivot, new SizeF(x * r, y * r));
                this._nodes.Add(pt);
                // The 10 by 10 rectangle is centred on the node because O = 10 and the offset is
                // 5.
                this._nodrects.Add(new RectangleF(pt.X - 5, pt.Y - 5, O, O));
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Overlay)
            {
                base.Render(canvas, graphics, channel);
                return;
            }

            SizeF sz = graphics.MeasureString("00", GH_FontServer.ConsoleSmall);

            /**************draw background****************/
            graphics.DrawEllipse(this._pen, this.Bounds);
            if (this._nn >= 2)
            {
                if (this.Owner.Hidden)
                {
                    RectangleF r = this.Bounds;
                    r.Inflate(15, 15);
                    canvas.Graphics.FillEllipse(new SolidBrush(Color.FromArgb(30, 0, 0, 0)), r);
                }

                if (this.Owner.Locked)
                {
                    graphics.DrawLine(new Pen(Color.DarkRed, 2), this.Bounds.Location, new PointF(this.Bounds.X + this.Bounds.Width, this.Bounds.Y + this.Bounds.Height));
                }

                int count = 0;
                /**************draw topo****************/
                foreach (Components.Networks.A.Display_Topology.Garc rrr in this.comp.Garclist)
                {
                    RectangleF r3 = rrr.Rect;
                    // Arc rectangles are stored relative to the pivot and moved into canvas space
                    // here; Start and Sweep are GDI+ angles in degrees.
                    r3.Offset(this.Pivot);
                    graphics.DrawArc(Pens.DarkSlateGray, r3, rrr.Start, rrr.Sweep);
                }

                foreach (Topology.TC tc in this.comp.Straits)
                {
                    // Straight connections index the node list, so their ends must be below the
                    // node count.
                    graphics.DrawLine(Pens.DarkSlateGray, this._nodes[tc.A], this._nodes[tc.B]);
                }

                /**********draw inout******************/
                if (GH_Canvas.ZoomFadeLow <= 0)
                {
                    foreach (IGH_Param input in this.Owner.Params.Input)
                    {
                        RectangleF rec = input.Attributes.Bounds;
                        rec.Width = rec.Height;
                        graphics.FillEllipse(Brushes.Gray, rec);
                    }

                    foreach (IGH_Param output in this.Owner.Params.Output)
                    {
                        RectangleF rac = output.Attributes.Bounds;
                        rac.Width = rac.Height;
                        // Moves the output dot past the 40-unit grip width, to the right of the
                        // text area.
                        rac.X += size.Width;
                        graphics.FillEllipse(Brushes.Gray, rac);
                    }

                    return;
                }

                for (int i = 0; i < this._nodrects.Count; i++)
                {
                    RectangleF r = this._nodrects[i];
                    graphics.FillEllipse(Brushes.Gainsboro, r);
                    graphics.DrawEllipse(Pens.Black, r);
                    SizeF s = this._offsets[i];
                    // For node 0, with offset (1, 0), this gives (10 + w)/2 - w/2 = 5, so the
                    // label's left edge touches the 10-wide marker.
                    s = new SizeF((s.Width * (O + sz.Width) / 2) - (sz.Width / 2), (s.Height * (O + sz.Width) / 2) - (sz.Height / 2));
                    PointF txtpos = PointF.Add(this._nodes[i], s);
                    graphics.DrawString((count++).ToString("00"), GH_FontServer.ConsoleSmallAdjusted, Brushes.DimGray, txtpos);
                }
            }

            foreach (IGH_Param p in this.Owner.Params.Input)
            {
                RectangleF r = p.Attributes.Bounds;
                // Text starts 8 right of the grip. The dot is shrunk to 8 wide and moved 15 left,
                // so it spans from 4 left of the grip edge to 4 right of it.
                r.X += 8;
                graphics.DrawString(p.NickName, GH_FontServer.StandardAdjusted, Brushes.Black, r, this.stringFormatIn);
                r.Width = r.Height;
                r.Inflate(-3, -3);
                r.X -= 15;
                graphics.FillEllipse(Brushes.White, r);
                graphics.DrawEllipse(this._pen, r);
            }

            foreach (IGH_Param p in this.Owner.Params.Output)
            {
                RectangleF r = p.Attributes.Bounds;
                graphics.DrawString(p.NickName, GH_FontServer.StandardAdjusted, Brushes.Black, r, this.stringFormatOut);
                r.Width = r.Height;
                r.Inflate(-3, -3);
                // The output dot follows the right-aligned nickname, just past the grip's width.
                r.X += size.Width;
                graphics.FillEllipse(Brushes.White, r);
                graphics.DrawEllipse(this._pen, r);
            }
        }
    }
}
