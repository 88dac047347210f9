/*
 * Draws a topology-editing component as a ring of numbered nodes with lines for existing
 * connections, and lets the user build a new connection by clicking two nodes in turn. Layout
 * reads the node count and size from the owning component and places the parameter grips beside
 * the ring. It also caches node centres, hit rectangles and unit direction offsets as parallel
 * lists indexed by node number, which Render and the mouse handlers share. The first click on a
 * node sets a waiting state; the second clears it and hands the component a TC built from both
 * indices. Double-clicking the central reset circle sets the component's Reset flag and recomputes
 * it. When the canvas is zoomed far out, only grip dots are drawn and mouse input is ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Heteroptera.Kernel.Topology;

namespace Heteroptera.Kernel.UI
{
    internal class AttTopoedit : GH_ComponentAttributes
    {
        /// <summary>
        /// Padding unit for node circles and labels. Render inflates each hit rectangle by 2*W -
        /// _o/2, so every drawn node circle is 4*W = 24 units wide whatever _o is.
        /// </summary>
        private const float W = 6;
        private readonly Pen _pen = new(Brushes.Black, 2);
        private readonly Components.Networks.B_Rebuild.Modify_Topology _comp;
        protected readonly float Mingrip;
        public bool FillBack;
        public bool ShowIcon;
        /// <summary>
        /// Node picked by the previous click; while Waiting it is the start node of the pending
        /// connection.
        /// </summary>
        private int LastIndex;
        /// <summary>
        /// Bounds inset by 20 on each side; half its width is the radius the nodes sit on.
        /// </summary>
        private RectangleF _circlebound;
        private int _nn;
        /// <summary>
        /// Node centres on the ring, parallel to _nodrects and _offsets and indexed by node number.
        /// </summary>
        private List<PointF> _nodes = new();
        private List<RectangleF> _nodrects = new();
        /// <summary>
        /// Side of each node's hit rectangle, 170/sqrt(n+8): 8 nodes give 170/4 = 42.5.
        /// </summary>
        private float _o;
        /// <summary>
        /// Unit vectors from the pivot to each node, used to push labels outward.
        /// </summary>
        private List<SizeF> _offsets = new();
        private RectangleF _resetbound;
        /// <summary>
        /// True between the first and second click of a pick.
        /// </summary>
        private bool Waiting;
        private int ClickIndex;

        private static readonly StringFormat _centerFormat = new()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center
        };

        public AttTopoedit(GH_Component owner) : base(owner)
        {
            this.ShowIcon = true;
            this.FillBack = true;
            this.Mingrip = 10;
            this._comp = this.Owner as Components.Networks.B_Rebuild.Modify_Topology;
        }

        protected override void Layout()

        {
            this._nn = this._comp.Nn;

            // The extra 40 is removed again by the 20-unit inset below, so the ring's diameter
            // equals Forsize.
            float w = this._comp.Forsize + 40;
            this.Bounds = new RectangleF(this.Pivot.X - (w / 2), this.Pivot.Y - (w / 2), w, w);
            this._circlebound = this.Bounds;
            this._circlebound.Inflate(-20, -20);
            // Grip rows start 40 above the vertical centre and step down by d.
            float z = this.Bounds.Top + (this.Bounds.Height / 2) - 40;
            int d = 20;
            GH_Canvas _ = Instances.ActiveCanvas;
            Size tsize = new(60, 8);
            foreach (IGH_Param p in this.Owner.Params.Input)
            {
                p.Attributes.Pivot = new PointF(this.Bounds.Left - 50, z);
                p.Attributes.Bounds = new RectangleF(p.Attributes.Pivot, tsize);
                z += d;
            }

            z = this.Bounds.Top + (this.Bounds.Height / 2) - 40;
            foreach (IGH_Param p in this.Owner.Params.Output)
            {
                p.Attributes.Pivot = new PointF(this.Bounds.Right, z);
                p.Attributes.Bounds = new RectangleF(p.Attributes.Pivot, tsize);
                z += d;
            }

            // With fewer than two nodes the node lists keep their previous contents, or stay empty
            // if never built.
            if (this._nn < 2)
            {
                return;
            }

            // Angle step per node. Node 0 sits at the right, and y is negated because screen y
            // grows downward, so numbering runs counter-clockwise on screen; with 4 nodes, node 1
            // is at the top.
            double a = 2 * Math.PI / this._nn;
            float r = this._circlebound.Width / 2;
            this._nodrects = new List<RectangleF>();
            this._nodes = new List<PointF>();
            this._offsets = new List<SizeF>();

            this._o = 170 / (float)Math.Sqrt(this._nn + 8);
            for (int i = 0; i < this._nn; i++)
            {
                float x = (float)(Math.Cos(i * a));
                float y = (float)(-Math.Sin(i * a));
                this._offsets.Add(new SizeF(x, y));

                PointF pt = PointF.Add(this.Pivot, new SizeF(x * r, y * r));
                this._nodes.Add(pt);
                this._nodrects.Add(new RectangleF(pt.X - (this._o / 2), pt.Y - (this._o / 2), this._o, this._o));
            }

            // The reset circle is centred on the pivot, so it shares the ring's centre.
            int s = AttInterTopology.ResetSize.Height;
            this._resetbound = new RectangleF(this.Pivot.X - (s / 2), this.Pivot.Y - (s / 2), s, s);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Only the overlay channel is custom-drawn; every other channel is left to the base
            // attributes.
            if (channel != GH_CanvasChannel.Overlay)
            {
                base.Render(canvas, graphics, channel);
                return;
            }

            // Size of a two-digit label, used to centre node numbers beside their circles.
            SizeF sz = graphics.MeasureString("00", GH_FontServer.ConsoleSmall);

            /**************draw background****************/
            graphics.DrawEllipse(this._pen, this._circlebound);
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

            /**************draw frame****************/
            int count = 0;
            graphics.FillEllipse(AttInterTopology.Backbrush, this._resetbound);
            graphics.DrawEllipse(Pens.DarkRed, this._resetbound);

            /**************draw topo****************/
            foreach (TC tc in this._comp.Cons)
            {
                // Connection ends A and B index the node lists, so they must be below the node
                // count from the last Layout.
                graphics.DrawLine(Pens.DimGray, this._nodes[tc.A], this._nodes[tc.B]);
            }

            /**********draw inout******************/
            if (GH_Canvas.ZoomFadeLow <= 0)
            {
                foreach (IGH_Param input in this.Owner.Params.Input)
                {
                    RectangleF rec = input.Attributes.Bounds;
                    rec.Width = rec.Height;
                    rec.Inflate(3, 3);
                    graphics.FillEllipse(Brushes.Gray, rec);
                }

                foreach (IGH_Param output in this.Owner.Params.Output)
                {
                    RectangleF rac = output.Attributes.Bounds;
                    // Moves the output dot to the right end of its grip before squaring it.
                    rac.Offset(rac.Width - rac.Height, 0);
                    rac.Width = rac.Height;
                    rac.Inflate(3, 3);
                    graphics.FillEllipse(Brushes.Gray, rac);
                }

                return;
            }

            // With W = 6 and _o = 42.5, q = -9.25, which shrinks the 42.5 rectangle to a 24-wide
            // circle.
            float q = 2 * W - (this._o / 2);
            for (int i = 0; i < this._nodrects.Count; i++)
            {
                RectangleF r = this._nodrects[i];
                r.Inflate(q, q);
                // While a pick is pending, nodes in the branch returned for the start node are
                // shaded darker.
                graphics.FillEllipse(this.Waiting && this._comp.PTopo.Branch(this.LastIndex).Contains(i) ? Brushes.SlateGray : Brushes.Gainsboro, r);
                graphics.DrawEllipse(Pens.Black, r);
                SizeF s = this._offsets[i];
                // Places the label outward at distance 2*W + half the label width, then backs off
                // by half the label size. For node 0, with offset (1, 0), the text's left edge
                // lands 12 units right of the centre, on the circle's edge.
                s = new SizeF((s.Width * ((2 * W) + (sz.Width / 2))) - (sz.Width / 2), (s.Height * ((2 * W) + (sz.Width / 2))) - (sz.Height / 2));
                PointF txtpos = PointF.Add(this._nodes[i], s);
                graphics.DrawString((count++).ToString("00"), GH_FontServer.ConsoleAdjusted, Brushes.DimGray, txtpos);
            }

            // The selected node is inflated by 9 per side, drawing it larger than the others (_o +
            // 18 wide).
            q = 2 * W - 3;
            if (this.Waiting)
            {
                RectangleF r = this._nodrects[this.ClickIndex];
                r.Inflate(q, q);
                graphics.FillEllipse(Brushes.Crimson, r);
                graphics.DrawEllipse(new Pen(Color.Black, 2), r);
                // While waiting, the reset circle shows the selected index instead of "RS".
                graphics.DrawString(this.ClickIndex.ToString(), GH_FontServer.ConsoleSmallAdjusted, Brushes.Brown, this._resetbound, _centerFormat);
            }
            else
            {
                graphics.DrawString("RS", GH_FontServer.ConsoleSmallAdjusted, Brushes.Brown, this._resetbound, _centerFormat);
            }

            foreach (IGH_Param p in this.Owner.Params.Input)
            {
                RectangleF r = p.Attributes.Bounds;
                r.Width = r.Height;
                graphics.FillEllipse(Brushes.White, r);
                graphics.DrawEllipse(this._pen, r);
                r.Offset(10, -3);
                graphics.DrawString(p.NickName, GH_FontServer.StandardAdjusted, Brushes.Black, r.Location);
            }

            foreach (IGH_Param p in this.Owner.Params.Output)
            {
                RectangleF r = p.Attributes.Bounds;
                SizeF s = graphics.MeasureString(p.NickName, GH_FontServer.Standard);
                PointF loc = r.Location;
                // Right-aligns the output nickname so it ends 5 units before the output dot.
                loc.X += r.Width - s.Width - r.Height - 5;
                loc.Y -= 5;
                graphics.DrawString(p.NickName, GH_FontServer.StandardAdjusted, Brushes.Black, loc);
                r.Offset(r.Width - r.Height, 0);
                r.Width = r.Height;
                graphics.FillEllipse(Brushes.White, r);
                graphics.DrawEllipse(this._pen, r);
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (GH_Canvas.ZoomFadeLow <= 0)
            {
                return GH_ObjectResponse.Ignore;
            }

            if (e.Button != MouseButtons.Left)
            {
                return base.RespondToMouseDown(sender, e);
            }

            // Hit testing uses the _o-sized rectangles, which can be larger than the drawn
            // circles; where rectangles overlap, the lowest index wins.
            this.ClickIndex = this._nodrects.FindIndex(i => i.Contains(e.CanvasLocation));
            if (this.ClickIndex < 0)
            {
                return base.RespondToMouseDown(sender, e);
            }

            // Toggles the pick. Only the second click, which turns Waiting off, creates a
            // connection from the previous index to this one.
            this.Waiting = !this.Waiting;
            if (!this.Waiting)
            {
                this._comp.NewTc = new TC(-1, this.LastIndex, this.ClickIndex);
            }

            // Redraws so the new highlight or connection shows at once.
            this._comp.OnDisplayExpired(true);
            // Updated after the TC is built, so the connection uses the previous click as its
            // start.
            this.LastIndex = this.ClickIndex;
            return GH_ObjectResponse.Ignore;
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (GH_Canvas.ZoomFadeLow <= 0)
            {
                return GH_ObjectResponse.Ignore;
            }

            // Only a left double-click inside the reset circle triggers a reset; anything else
            // goes to the base handler.
            if (e.Button != MouseButtons.Left || !this._resetbound.Contains(e.CanvasLocation))
            {
                return base.RespondToMouseDoubleClick(sender, e);
            }

            // Reset is set before expiring the solution so the recompute that follows sees it.
            this._comp.Reset = true;
            this._comp.ExpireSolution(true);
            return GH_ObjectResponse.Ignore;
        }
    }
}
