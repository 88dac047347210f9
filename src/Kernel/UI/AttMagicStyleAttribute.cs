/*
 * Restyles a component from its nickname, read as comma-separated fields: width, height, grip
 * spacing, a corner radius or an image path, an offset and a line thickness. Layout reads those
 * fields from the last one present down to the first, then sizes the body and stacks the grips
 * along its sides. Render draws the image, scaled to fit, on the objects channel. On the overlay
 * channel it draws a dashed rounded outline around the selected component, using the
 * rounded-rectangle builders below.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace Heteroptera.Kernel.UI
{
    internal class AttMagicStyleAttribute : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
    {
        /// <summary>
        /// Set once the nickname has at least two fields; without it Render draws nothing extra.
        /// </summary>
        private bool _ew;
        private int _fillet = 10;
        private string _imagefile = "";
        private int _offset = 10;
        private float _thickness = 1.50f;

        public AttMagicStyleAttribute(IGH_Component owner) : base(owner)
        {
        }

        protected override void Layout()
        {
            base.Layout();
            var splecter = 20;
            var size = new Size(15, 10);
            // Example nickname "200,120,25,8,6,2": a 200 by 120 body, grips 25 px apart, corner
            // radius 8, offset 6 and a 2 px outline.
            var parts = Owner.NickName.Split(',');
            switch (parts.Length)
            {
                // Each case falls through to the shorter ones, so every field up to the count is
                // read. A field that fails to parse sets its field to 0, and any other count keeps
                // the base layout.
                case 6:
                    float.TryParse(parts[5], out _thickness);
                    goto case 5;
                case 5: int.TryParse(parts[4], out _offset);
                    goto case 4;
                case 4:
                    // A fourth field that names an existing file becomes the image; otherwise it
                    // is read as the corner radius.
                    if (File.Exists(parts[3])) _imagefile = parts[3];
                    else int.TryParse(parts[3], out _fillet);
                    goto case 3;
                case 3: ;
                    if (int.TryParse(parts[2], out var l0)) splecter = l0;
                    goto case 2;
                case 2:
                    _ew = true;
                    if (int.TryParse(parts[0], out var l1) && int.TryParse(parts[1], out var l2))
                    {

                        // Integer division centres the body horizontally on the pivot; vertically
                        // the pivot sits a quarter of the height down from the top.
                        var cp = new PointF(Pivot.X - l1 / 2, Pivot.Y - l2 / 4);
                        Bounds = new RectangleF(cp, new SizeF(l1, l2));

                        var ip = Bounds.Top;
                        var op = Bounds.Top;
                        // Inputs and outputs keep separate running positions, so the first of each
                        // lies one spacing below the top.
                        foreach (var p in Owner.Params)
                            if (p.Attributes.HasInputGrip)
                            {
                                ip += splecter;
                                p.Attributes.Pivot = new PointF(Bounds.Left, ip);
                                p.Attributes.Bounds =
                                    new RectangleF(p.Attributes.Pivot, size);
                            }
                            else if (p.Attributes.HasOutputGrip)
                            {
                                op += splecter;
                                p.Attributes.Pivot = new PointF(Bounds.Right, op);
                                var pt = p.Attributes.Pivot;
                                pt.X -= size.Width;
                                // Output grip boxes end at the right edge, while input boxes start
                                // at the left edge.
                                p.Attributes.Bounds = new RectangleF(pt, size);
                            }
                    }

                    break;
            }
        }

        protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, Graphics graphics,
            Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (!_ew) return;
            if (channel == Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects)
            {
                var rect = Bounds;
                // The image is read from disk on every objects-channel paint and released at the
                // end of the using block.
                if (_imagefile != "")
                {
                    using (var bmp = Image.FromFile(_imagefile))
                    {
                        rect.Inflate(-_offset, -_offset);
                        // Fits the image inside the inset rectangle while keeping its aspect. With
                        // a 100 by 100 inset and a 200 by 100 image, ratio 0.5 gives norH 50, so
                        // the height shrinks by 25 on each side to 100 by 50.
                        var ratio = (float)bmp.Height / bmp.Width;
                        var norH = rect.Width * ratio;
                        if (norH < rect.Height)
                            rect.Inflate(0, (norH - rect.Height) / 2);
                        else
                            rect.Inflate((rect.Height / ratio - rect.Width) / 2, 0);
                        graphics.DrawImage(bmp, rect);
                    }
                }
            }

            // The selection outline is grown by the offset, uses the fillet as its corner radius
            // and takes the parsed thickness as its pen width.
            if (channel == Grasshopper.GUI.Canvas.GH_CanvasChannel.Overlay && Selected)
                graphics.DrawPath(new Pen(Color.DarkOliveGreen, _thickness) { DashStyle = DashStyle.Dash },
                    RoundedRect(Rectangle.Round(Bounds), _fillet, _offset));
        }

        public static GraphicsPath RoundedRect(Rectangle bounds, int radius, int offset)
        {
            // Grows the rectangle by offset on every side before its corners are rounded.
            bounds.Inflate(offset, offset);
            return RoundedRect(bounds, radius);
        }

        public static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            // Each corner arc lies in a square of side 2*radius placed in that corner, and
            // GraphicsPath links consecutive arcs with straight edges that CloseFigure completes.
            // A zero radius would give zero-size arcs, so it takes the plain rectangle path
            // instead.
            var diameter = radius * 2;
            var size = new Size(diameter, diameter);
            var arc = new Rectangle(bounds.Location, size);
            var path = new GraphicsPath();

            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            // top left arc
            path.AddArc(arc, 180, 90);

            // top right arc
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);

            // bottom right arc
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }
    }
}
