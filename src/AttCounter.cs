/*
 * Draws a three-digit number centred in a box placed relative to the component's pivot. Layout
 * reads the box's offset and size from the NickName, derives the number from the owner's
 * NumberHolder, and enlarges the box for longer numbers. Render centres the text in that box.
 */
using System.Drawing;
using Grasshopper.GUI.Canvas;

namespace Heteroptera
{
    internal class AttCounter : AttReset
    {
        private RectangleF _boxi;
        private float _radius; //counter box radius 
        private float _rati;

        /// <summary>
        /// The defaults are changed in place by NickName overrides, so a value stays overridden
        /// until another valid entry replaces it.
        /// </summary>
        public readonly float[] Cr = { 5f, 20f, 23f }; // dx, dy defining coordinate of boxi from pivot and radius 
        private Font _font = new Font(FontFamily.GenericMonospace, 4);
        public string Folen = "000";
        private Font font = Grasshopper.Kernel.GH_FontServer.Console;


        public AttCounter(Hetero_Component_With_Reset component) : base(component)
        {
        }

        protected override void Layout()
        {
            base.Layout();
            var b = Owner.NickName.Split(',');
            // Entries are applied by position. Text that is not a number keeps the previous value,
            // and entries beyond the third are ignored.
            for (var i = 0; i < b.Length && i < Cr.Length; i++)
                if (int.TryParse(b[i], out var a)) Cr[i] = a;
            var comp = Owner as AnimTapBuffer;
            var s = comp.NumberHolder;
            // A positive NumberHolder is shown minus one, so 5 is displayed as "004"; zero and
            // below are shown unchanged.
            if (s > 0) s--;
            Folen = s.ToString("000");
            // The box grows 20% per digit beyond three. For example, "12344" has five digits, so a
            // size of 23 becomes 32.2.
            _radius = Cr[2] * ((Folen.Length - 3) * 0.2f + 1);
            _boxi = new RectangleF(PointF.Add(Pivot, new SizeF(Cr[0], Cr[1])), new SizeF(_radius, _radius));
            _rati = Cr[2] / 25;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics,
                channel);
            if (channel != GH_CanvasChannel.Objects) return;
            var w = graphics.MeasureString(Folen, font);
            var pt = _boxi.Location;
            // The measured text size is split evenly on both sides to centre the number in the
            // box.
            pt.X += (_boxi.Width - w.Width) / 2;
            pt.Y += (_boxi.Height - w.Height) / 2;
            graphics.DrawString(Folen, font, Brushes.White, pt);
        }
    }
}
