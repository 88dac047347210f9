/*
 * Draws a zero-padded counter over a Tap_Buffer component on the Grasshopper canvas. Layout reads
 * an offset and a box size from the owner's comma-separated nickname, formats the owner's
 * NumberHolder, and sizes a square box to fit the text. Render then centres that text in the box.
 * Layout must run before Render so that Folen and _boxi hold current values.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Heteroptera.Components.Streaming.B;

namespace Heteroptera.Kernel.UI;

internal class AttCounter : ClickAwareAttribute
{
    /// <summary>
    /// Holds the X offset, Y offset and side length of the box relative to Pivot.
    /// </summary>
    public readonly float[] Cr = { 5f, 20f, 23f };

    private static readonly Font font = GH_FontServer.ConsoleAdjusted;

    private Font _font = new Font(FontFamily.GenericMonospace, 4f);

    private RectangleF _boxi;

    private float _radius;

    private float _rati;

    public AttCounter(GH_Component_DoubleClick_Aware component) : base(component)
    {
    }

    protected override void Layout()
    {
        base.Layout();
        var nick = Owner.NickName.Split(',');
        // Nickname parts beyond the third are ignored, and a part that does not parse as an
        // integer keeps its previous value.
        for (var index = 0; index < nick.Length && index < Cr.Length; index++)
            if (int.TryParse(nick[index], out var n))
                Cr[index] = n;

        var n1 = (Owner as Tap_Buffer).NumberHolder;
        // A positive count is shown one lower, and zero is shown as zero.
        if (n1 > 0)
            n1--;

        Folen = n1.ToString("000");
        // The box grows by a fifth of Cr[2] per digit beyond three, so "1234" gives 23 * 1.2 =
        // 27.6.
        _radius = Cr[2] * ((Folen.Length - 3) * 0.2f + 1);
        _boxi = new RectangleF(PointF.Add(Pivot, new SizeF(Cr[0], Cr[1])), new SizeF(_radius, _radius));

        _rati = Cr[2] / 25f;
    }

    public  string Folen = "000";

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
        base.Render(canvas, graphics, channel);
        if (channel != GH_CanvasChannel.Objects) return;

        var tr = graphics.MeasureString(Folen, font);
        var r = _boxi.Location;
        r.X += (_boxi.Width - tr.Width) / 2f;
        r.Y += (_boxi.Height - tr.Height) / 2;
        graphics.DrawString(Folen, font, Brushes.White, r);
    }
}
