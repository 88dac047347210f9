/*
 * Extends the button attributes with a two-digit counter and resizing driven by the nickname.
 * Layout runs the plain base layout, optionally widens or inflates the body from the nickname, and
 * only then adds the button band through ManageLayout. Render draws the owner's Count at a fixed
 * offset from the pivot whenever it is zero or more.
 */
using System.Drawing;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Heteroptera.Kernel.UI
{
    internal class AttributeWithCounter : AttributeWithButton
    {
        private readonly GH_Component_With_ButtonCount comp;
        /// <summary>
        /// Offset from the pivot to the counter text, taken from the x and y constructor arguments.
        /// </summary>
        private Size _size;
        private float TW = 80;
        public AttributeWithCounter(GH_Component_With_ButtonCount owner, int x, int y) : base(owner)
        {
            _size = new Size(x, y);
            comp = owner;
        }

        public AttributeWithCounter(GH_Component_With_ButtonCount owner, float w, int x, int y) : base(owner)
        {
            _size = new Size(x, y);
            comp = owner;
            TW = w;
        }

        protected override void Layout()
        {
            Purelayout();
            var rect = Bounds;
            var nn = Owner.NickName;
            // "w:N" widens the body by N to the right and moves the output grip boxes with it; for
            // example "w:30" adds 30 px.
            if (nn.StartsWith("w:"))
            {
                if (int.TryParse(nn.Substring(2), out var x1))
                {
                    {
                        rect.Width += x1;
                        Bounds = rect;
                        Owner.Params.Output.ForEach(((IGH_Param o) =>
                        {
                            var b = o.Attributes.Bounds;
                            b.X += x1;
                            o.Attributes.Bounds = b;
                        }));
                    }
                }
            }

            {
                // When the first two comma fields are integers, the body is inflated on every
                // side, so "10,5" turns 100 by 60 into 120 by 70. No nickname can match both
                // forms, because "w:" makes the first field non-numeric.
                var parts= nn.Split(',');
                if (parts.Length>1)
                {
                    if (int.TryParse(parts[0], out var x2) && int.TryParse(parts[1], out var y2))
                    {
                        {
                            rect.Inflate(x2, y2);
                            Bounds = rect;
                            Owner.Params.Input.ForEach(((IGH_Param o) =>
                            {
                                var b = o.Attributes.Bounds;
                                // Input boxes move left and output boxes move right by the
                                // horizontal inflation, so they stay on the new edges; only their
                                // Bounds move, not their pivots.
                                b.X -= x2;
                                o.Attributes.Bounds = b;
                            }));
                            Owner.Params.Output.ForEach(((IGH_Param o) =>
                            {
                                var b = o.Attributes.Bounds;
                                b.X += x2;
                                o.Attributes.Bounds = b;
                            }));
                        }
                    }
                   
                }
            }
          
            // The band is added last, so the nickname adjustments apply to the body and not to the
            // button.
            ManageLayout();
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel != GH_CanvasChannel.Objects) return;
            // A negative Count hides the counter.
            if (comp.Count < 0) return;
            graphics.DrawString(comp.Count.ToString("00"), FontServer.smalAdjusted, Brushes.Black,
                PointF.Add(Pivot, _size));
        }
    }
}
