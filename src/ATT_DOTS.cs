/*
 * Adds a two-digit counter and a dot timeline to the button attributes. AttCounterButt reads the
 * component's NickName as layout overrides, applies them between the plain base layout and
 * ManageLayout, and prints the component's Count beside the pivot. att_DOTS widens the body and
 * lays out Count dots on a centred line below it. The spacing grows with the logarithm of Count,
 * and the dot size grows with the spacing. Rendering draws a red marker at the component's
 * Indicator position along that line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI.Canvas;

namespace Heteroptera
{
    internal class AttCounterButt : AttButt
    {
        private readonly Font _font = new Font(Grasshopper.Kernel.GH_FontServer.FamilyStandard, 7f);
        private Size _size;
        private Hetero_Component_With_ButtonCount comp;
        private float TW = 80;

        /// <summary>
        /// x and y are the offset of the count text from Pivot.
        /// </summary>
        public AttCounterButt(Hetero_Component_With_ButtonCount owner, int x, int y) : base(owner)
        {
            _size = new Size(x, y);
            comp = owner;
        }

        public AttCounterButt(Hetero_Component_With_ButtonCount owner, float w, int x, int y) : base(owner)
        {
            _size = new Size(x, y);
            comp = owner;
            TW = w; //this is width of collumn 
        }

        protected override void Layout()
        {
            // Uses the plain base layout rather than Layout, so the button strip is added only
            // once, after the NickName adjustments.
            Purelayout();
            var r = Bounds;

            var files = Owner.NickName;
            int x, y;
            // A NickName such as "w:40" widens the body by 40 and moves the output grips right by
            // 40 so they stay on the edge.
            if (files.StartsWith("w:") && int.TryParse(files.Substring(2), out x))
            {
                r.Width += x;
                Bounds = r;
                Owner.Params.Output.ForEach(i =>
                {
                    var s = i.Attributes.Bounds;
                    s.X += x;
                    i.Attributes.Bounds = s;
                });
            }
            else
            {
                var p = files.Split(',');
                var s = p;
                // A NickName such as "10,5" inflates the body by 10 on each side and 5 above and
                // below (width +20, height +10), and moves inputs left and outputs right by 10.
                // Any other NickName leaves the layout unchanged.
                if (p.Length > 1 && int.TryParse(s[0], out x) && int.TryParse(s[1], out y))
                {
                    r.Inflate(x, y);
                    Bounds = r;
                    Owner.Params.Input.ForEach(i =>
                    {
                        var q = i.Attributes.Bounds;
                        q.X -= x;
                        i.Attributes.Bounds = q;
                    });
                    Owner.Params.Output.ForEach(i =>
                    {
                        var q = i.Attributes.Bounds;
                        q.X += x;
                        i.Attributes.Bounds = q;
                    });
                }
            }


            ManageLayout();
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            if (channel != GH_CanvasChannel.Objects) return;
            //Isolate rendering to the 'Objects' layer on the canvas to avoid rendering overlay tags with upstream connections.
            graphics.DrawString(comp.Count.ToString("00"), _font, Brushes.Black, PointF.Add(Pivot, _size));
        }
    }

    internal class att_DOTS : AttCounterButt
    {
        private readonly AnimCameraStory comp;
        private readonly Pen pend = new Pen(Color.DarkRed, 2f);
        private readonly Pen penz = new Pen(Color.FromArgb(50, 50, 50), 2f);

        private readonly List<RectangleF> rects = new List<RectangleF>();
        /// <summary>
        /// Margin used to shrink k inward from the body bounds.
        /// </summary>
        private readonly int space = 10; //this is constant 
        private readonly float tq = 1f;

        private float hq;
        private float indicat; //this is position indicator 
        private RectangleF k; //this is reference rectangle

        private float len; //this is maximum length 

        private float sq = 4f; // this is circle radius
        private float st; //this is starting point of not yet defined doth sequence

        public att_DOTS(Hetero_Component_With_ButtonCount component, float width, int x, int y) : base(component, width, x,
            y)
        {
            comp = Owner as AnimCameraStory;
        }

        protected override void Layout()
        {
            Purelayout();

            // Extra width of 30 is added before any dot geometry is derived from Bounds.
            var t = Bounds;
            t.Width += 30f;
            Bounds = t;

            {
                rects.Clear();

                // With fewer than two dots there is no spacing to divide by, so rects stays empty
                // and Render skips the timeline.
                if (comp.Count > 1)
                {
                    // The dot row sits 22 pixels below the body's bottom edge; ManageLayout only
                    // moves the top, so this remains valid.
                    hq = 20 + 2 + Bounds.Bottom;
                    indicat = comp.Indicator;
                    k = Bounds;
                    k.Inflate(space - Bounds.Width / 2, space - Bounds.Height / 2);
                    var cc = (Bounds.Left + Bounds.Right) / 2;
                    // The line length grows logarithmically with Count: Count 2 gives 0.5 × width,
                    // and Count 11 gives 1.5 × width.
                    len = Convert.ToSingle(Math.Log10(comp.Count - 1) + 0.5) * Bounds.Width;
                    st = cc - len / 2;
                    var stt = len / (comp.Count - 1);
                    // Dot size follows spacing to the fifth root. A spacing of 32 gives fac 1.4,
                    // so dots are 5.6 pixels wide and the outline pen is 1.4 wide.
                    var fac = Convert.ToSingle(Math.Pow(stt, 0.2) * .7);
                    sq = 4f * fac;
                    penz.Width = tq * fac;
                    for (var i = 0; i < comp.Count; i++)
                    {
                        // Dot i is centred at st + i × stt, so the first and last dots sit on the
                        // ends of the line.
                        rects.Add(new RectangleF(st + i * stt - sq / 2, hq - sq / 2, sq, sq));
                    }
                }

                ManageLayout();
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel != GH_CanvasChannel.Objects) return;
            //Isolate rendering to the 'Objects' layer on the canvas to avoid rendering overlay tags with upstream connections.
            if (comp.Count < 2) return;
            // Indicator is scaled along the line length, so 0 places the marker at the first dot
            // and 1 at the last.
            var p = Convert.ToSingle(st + len * indicat);
            graphics.DrawLine(pend, p, hq, p, hq + 6f);
            // The baseline and marker are drawn first, so the dots are painted over them.
            graphics.DrawLine(penz, st, hq, st + len, hq);
            foreach (var r in rects)
            {
                graphics.FillEllipse(Brushes.LightGray, r);
                graphics.DrawEllipse(penz, r);
            }
        }
    }
}
