/*
 * Draws a component as a layered node diagram and lets the user connect two nodes by clicking
 * them. Layout sizes the body from the owner's per-layer node counts and places the parameter
 * grips along the sides. It also computes one centre, hit rectangle and label per node in layer
 * order, so a flat node index means the same node in the wire list, the hit test and the label
 * list. Render draws the capsule, then the wires between those indices, the nodes, the labels and
 * the parameter tabs. RespondToMouseDown toggles a waiting state across two node clicks and hands
 * the pair to the owner as a new connection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Heteroptera.Components.Networks.G_HyperTopology;
using Heteroptera.Kernel.Topology;

namespace Heteroptera.Kernel.UI
{
    internal class AttInterTopology : GH_ComponentAttributes
    {
        /// <summary>
        /// Only its Height is used, in the body width in Layout, as four times 20 = 80 px of fixed
        /// padding.
        /// </summary>
        public static Size ResetSize = new Size(30, 20);
        public static readonly Brush Backbrush = new SolidBrush(Color.FromArgb(30, Color.DarkSlateGray));
        /// <summary>
        /// Horizontal distance between node layers; it is also the offset above the vertical centre
        /// where the first grip sits.
        /// </summary>
        private const float Deltax = 40f;
        private const float xPad = 12f;
        /// <summary>
        /// Vertical spacing between the nodes of one layer. It is also the width term added once
        /// any layer exists, and the alpha of the hidden/locked shade.
        /// </summary>
        private const int Deltay = 30;
        protected readonly float Mingrip;
        private readonly Color back = Color.FromArgb(70, Color.DarkGray);

        private readonly Inter0Networt_Topology _comp;
        private readonly StringFormat center = new StringFormat
            { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
        private readonly Pen _pen = new Pen(Brushes.Black, 2f);

        private readonly StringFormat left = new StringFormat
            { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near };
        private readonly Brush ppp = new SolidBrush(Color.FromArgb(180, Color.Gainsboro));
        private readonly StringFormat right = new StringFormat
            { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Far };

        private readonly StringFormat ResetFormant = new StringFormat
            { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };

        private readonly Pen _wirepen = new Pen(Color.FromArgb(120, Color.DarkSlateGray), 2.0f);

        private readonly StringFormat stf = new StringFormat
            { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };

        /// <summary>
        /// Body bounds grown by 15 px on each side. They are recomputed only in layouts where the
        /// owner is locked or hidden, which are the only times Render paints them.
        /// </summary>
        private RectangleF _hidenbound;
        private bool _linear;
        /// <summary>
        /// Node hit and draw rectangles, each 30 by 30 around the entry of _nodes with the same
        /// index.
        /// </summary>
        private List<Rectangle> _nodrects;
        private List<PointF> _nodes = new List<PointF>();
        private int _prevIndex = -1;
        private List<string> _taglist = new List<string>();
        /// <summary>
        /// _prevIndex holds the first picked node while _waiting is true; clickindex is the node
        /// under the latest left click, or -1 on a miss.
        /// </summary>
        private bool _waiting;
        private int clickindex;

        public AttInterTopology(Inter0Networt_Topology owner) : base(owner)
        {
            Mingrip = 10f;
            _comp = owner;
        }

        public List<TC> Acons = new List<TC>();

        /// <summary>
        /// Render and the mouse handler both index _nodes, _nodrects and _taglist, so those lists
        /// must be built here first.
        /// </summary>
        protected override void Layout()
        {
            List<int> layers = _comp.Layers;
            int lc = layers.Count;
            // Width example: layers {2, 5, 3} give 2*40 + 30 + 80 + 12 = 202.
            var wid = (lc > 1 ? lc - 1 : 0) * Deltax +
                      (lc > 0 ? Deltay : 0) +
                      ResetSize.Height * 4 +
                      xPad;

            // Height is 140 with no layers; otherwise it is the larger of 140 and the biggest
            // layer times 30, plus 12. For {2, 5, 3} that is max(140, 150) + 12 = 162.
            var mid = lc == 0
                ? 140
                : Math.Max(140, layers.Max() * Deltay) + xPad;
            _linear = _comp.Linear;
            Bounds = new RectangleF(Pivot.X - wid / 2, Pivot.Y - mid / 2, wid, mid);
            // Despite its name this is a Y coordinate: grips start 40 px above the vertical centre
            // and step down 20 px each.
            var deltax = Bounds.Y - Deltax + Bounds.Height / 2;

            var sizerect = new Size(36, 12);
            var shift = new Size(3, sizerect.Height / 2);
            var shiftR = new Size(sizerect.Width - 2, sizerect.Height / 2);
            foreach (var p in Owner.Params.Input)
            {
                p.Attributes.Pivot = Point.Round(new PointF(Bounds.Left, deltax));
                // The 36 by 12 grip rectangle is offset so the pivot sits 3 px in from its left
                // edge and at its vertical middle.
                p.Attributes.Bounds = Rectangle.Round(new RectangleF(p.Attributes.Pivot - shift, sizerect));
                deltax += 20;
            }

            deltax = Bounds.Y - Deltax + Bounds.Height / 2;
            foreach (var p in Owner.Params.Output)
            {
                p.Attributes.Pivot = Point.Round(new PointF(Bounds.Right, deltax));
                // Output rectangles extend 34 px left of the pivot and 2 px to its right,
                // mirroring the inputs.
                p.Attributes.Bounds = Rectangle.Round(new RectangleF(p.Attributes.Pivot - shiftR, sizerect));
                deltax += 20;
            }

            _nodes = new List<PointF>();
            _nodrects = new List<Rectangle>();
            // The lists are rebuilt on every layout, so a change in the layer counts shows up
            // before the next paint.
            _taglist.Clear();
            for (var i = 0; i < layers.Count; i++)
            {
                var lynum = layers[i];
                // Centres each layer's column vertically: for 3 nodes in a 162 px body the offset
                // is 81 - 30 = 51, which puts the nodes at 51, 81 and 111.
                var deltay = Bounds.Height / 2 - Deltay * (lynum - 1) / 2;
                for (var j = 0; j < lynum; j++)
                {
                    // Layer i sits at x = 60 + 40*i from the left edge.
                    var mp = PointF.Add(Bounds.Location, new SizeF(i * Deltax + 60, deltay + j * Deltay));
                    _nodes.Add(mp);
                    _nodrects.Add(Rectangle.Round(new RectangleF(mp.X - 15, mp.Y - 15, 30, 30)));
                    // The default label is the node's index within its own layer, in two digits.
                    _taglist.Add(j.ToString("00"));
                }
            }

            // Owner tags, flattened in order, replace every default label. Render reads them by
            // global node index, so the flattened count must cover every node.
            if (_comp.tags.Count > 0)
                _taglist = _comp.tags.SelectMany(i => i).ToList();

            // When the owner is neither locked nor hidden, the shading rectangle is left as it
            // was.
            if (!Owner.Locked && !Owner.Hidden)
                return;
            _hidenbound = Bounds;
            _hidenbound.Inflate(15, 15);
        }

        /// <summary>
        /// Builds the tab outline for an input parameter around the rectangle in order: the top
        /// edge, the right side as an arc from GH_GraphicsUtil, then the bottom and left edges.
        /// </summary>
        private GraphicsPath PickleLeft(RectangleF r)
        {
            var pickle_pts = new[]
            {
                new PointF(r.Left, r.Top),
                new PointF(r.Right, r.Top),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Left, r.Bottom)
            };
            var path = new GraphicsPath();
            path.AddLine(pickle_pts[0], pickle_pts[1]);
            GH_GraphicsUtil.AppendArc(pickle_pts[1], pickle_pts[2], new SizeF(1f, 0f), path);
            path.AddLine(pickle_pts[2], pickle_pts[3]);
            path.AddLine(pickle_pts[3], pickle_pts[0]);
            return path;
        }
        /// <summary>
        /// Mirror of PickleLeft for outputs, with the arc on the left side between the two left
        /// corners.
        /// </summary>
        private GraphicsPath PickleRight(RectangleF r)
        {
            var pickle_pts = new[]
            {
                new PointF(r.Left, r.Top),
                new PointF(r.Right, r.Top),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Left, r.Bottom)
            };
            var path = new GraphicsPath();
            path.AddLine(pickle_pts[1], pickle_pts[0]);
            GH_GraphicsUtil.AppendArc(pickle_pts[0], pickle_pts[3], new SizeF(-1f, 0f), path);
            path.AddLine(pickle_pts[3], pickle_pts[2]);
            path.AddLine(pickle_pts[2], pickle_pts[1]);
            return path;
        }

        /// <summary>
        /// Fills and then outlines a circle of the given radius; either step is skipped when its
        /// brush or pen is null.
        /// </summary>
        private static void Circle(Graphics graphics, PointF center, float radius, Brush fillBrush, Pen pen = null)
        {
            if (fillBrush != null)
                graphics.FillEllipse(fillBrush, center.X - radius, center.Y - radius, radius * 2, radius * 2);
            if (pen != null)
                graphics.DrawEllipse(pen, center.X - radius, center.Y - radius, radius * 2, radius * 2);
        }

        /// <summary>
        /// Only the Objects channel gets custom drawing; every other channel falls back to the base
        /// attributes.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects)
            {
                base.Render(canvas, graphics, channel);
                return;
            }

            // The capsule supplies the dark body and a grip dot at each parameter pivot set in
            // Layout.
            var capsule = GH_Capsule.CreateCapsule(Rectangle.Round(Bounds), GH_Palette.Black, 5, 3);
            foreach (var p in Owner.Params.Input)
                capsule.AddInputGrip(p.Attributes.Pivot);

            foreach (var p in Owner.Params.Output)
                capsule.AddOutputGrip(p.Attributes.Pivot);

            capsule.Render(graphics, back);
            capsule.Dispose();

            // Below 40% zoom only the capsule is drawn, so wires, nodes, labels and tabs
            // disappear.
            if (canvas.Viewport.Zoom < 0.4) return;

            var nodesize = graphics.MeasureString("00", GH_FontServer.ConsoleSmall);
            // Shrinks each 30 px node rectangle by 10 on every side, so nodes are drawn as 10 px
            // circles.
            var nodedel = -10;
            var shift = new Size(6, 0);
            // Each connection's third item holds the two global node indices A and B; the first
            // two items carry the levels of its ends.
            foreach (var con in _comp.HyperConnections)
            {
                var f0 = _nodes[con.Item3.A];
                var f1 = _nodes[con.Item3.B];
                // Ends on the same level are joined by a half circle that bulges right of the
                // column, offset 6 px. Its diameter is the vertical gap between the two nodes.
                if (con.Item1.Level == con.Item2.Level)
                {
                    var midl = f1.Y - f0.Y;
                    var rect = new RectangleF((f0.X + shift.Width - midl / 2), f0.Y, midl, midl);
                    // Starting at -90 degrees and sweeping 180 draws the right half of the circle,
                    // from the top end at f0 down to f1.
                    graphics.DrawArc(_wirepen, rect, -90, 180);
                }
                else
                {
                    if (_linear)
                    {
                        graphics.DrawLine(_wirepen, f0, f1);
                    }
                    else
                    {
                        // Despite its name this is the horizontal midpoint. Both control points
                        // use it, so the S curve leaves f0 and enters f1 horizontally, with each
                        // end pulled 6 px toward the other.
                        var y = (f0.X + f1.X) / 2;
                        graphics.DrawBezier(_wirepen, f0 + shift, new PointF(y, f0.Y), new PointF(y, f1.Y), f1 - shift);
                    }
                }
            }

            for (var i = 0; i < _nodrects.Count; i++)
            {
                var rec1 = _nodrects[i];
                rec1.Inflate(nodedel, nodedel);
                graphics.FillEllipse(Brushes.Gainsboro, rec1);
                graphics.DrawEllipse(Pens.Black, rec1);
                // After the shrink the rectangle is 10 px wide. Growing it by 20 on each side
                // gives a 50 px label box, which is then moved 12 px down to sit under the circle.
                rec1.Inflate(rec1.Width * 2, 0);
                rec1.Y += (int)(1.2 * rec1.Height);
                graphics.DrawString(_taglist[i], GH_FontServer.ConsoleSmallAdjusted, Brushes.DimGray, rec1, stf);
            }

            // The shade alpha is 30, the value of Deltay.
            if (Owner.Hidden || Owner.Locked)
                canvas.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(Deltay, 0, 0, 0)), _hidenbound);

            if (Owner.Locked)
                graphics.DrawLine(new Pen(Color.DarkRed, 2f), Bounds.Location,
                    new PointF(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height));

            foreach (var p in Owner.Params)
            {
                var flag = p.Attributes.HasInputGrip;
                var rect2 = p.Attributes.Bounds;
                // Input tabs are nudged 4 px right into the body and output tabs 4 px left. Their
                // text is aligned left for inputs and right for outputs.
                rect2.X += 4 * (flag ? 1 : -1);
                var path = p.Kind == GH_ParamKind.input ? PickleLeft(rect2) : PickleRight(rect2);
                graphics.FillPath(ppp, path);
                graphics.DrawString(p.NickName, GH_FontServer.StandardAdjusted, Brushes.Black, rect2,
                    flag ? left : right);
            }

            // After a first click, the chosen node is redrawn in crimson, one pixel smaller on
            // each side (8 px). This lasts until the second click, or until a miss clears
            // clickindex.
            if (!_waiting || clickindex == -1) return;
            nodedel--;
            var rec2 = _nodrects[clickindex];
            rec2.Inflate(nodedel, nodedel);
            graphics.FillEllipse(Brushes.Crimson, rec2);
            graphics.DrawEllipse(new Pen(Color.Black, 2f), rec2);
        }

        /// <summary>
        /// Clicks below 30% zoom, clicks with other buttons and left clicks that miss every node
        /// all go to the base handler.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (sender.Viewport.Zoom < 0.3 || e.Button != MouseButtons.Left)
                return base.RespondToMouseDown(sender, e);

            // A miss sets clickindex to -1 but leaves _waiting and _prevIndex as they are. The
            // highlight disappears, yet the next node click still pairs with the first one.
            clickindex = _nodrects.FindIndex(i => i.Contains(Point.Round(e.CanvasLocation)));

            if (clickindex < 0) return base.RespondToMouseDown(sender, e);

            // Only a second click on a different node creates a connection, with -1 as its first
            // argument. Clicking the same node again just cancels the pick.
            if (_waiting && _prevIndex != clickindex)
                _comp.NewTC = new TC(-1, _prevIndex, clickindex);

            _prevIndex = clickindex;
            _waiting = !_waiting;

            // The first click only redraws to show the highlight; the second reruns the solution
            // whether or not a connection was added.
            if (_waiting)
                _comp.OnDisplayExpired(true);
            else
                _comp.ExpireSolution(true);

            return GH_ObjectResponse.Release;
        }
    }
}
