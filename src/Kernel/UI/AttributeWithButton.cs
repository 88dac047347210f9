/*
 * Adds a clickable button strip above a component body. Layout grows the bounds upward by 27 px
 * and places a 22 px button at the new top, which leaves a 5 px gap above the body. Render paints
 * the normal body at its original bounds, and paints the button on the objects channel unless the
 * owner reports IsLive. A left press inside the button sets the owner's Activate flag and captures
 * the mouse; the release expires the solution and then clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Heteroptera.Kernel.UI
{
    public class AttributeWithButton : ClickAwareAttribute
    {
        private readonly int loffset = 5;
        private readonly int wwww = 22;
        /// <summary>
        /// Body bounds as laid out by the base class, before the button band is added; bound_this
        /// holds those bounds extended upward.
        /// </summary>
        private RectangleF bound_base;

        private RectangleF bound_this;
        public Rectangle ButtonBounds;
        public const string Resetdescription = "Control Parameter which could be used for  reset or holding  add key..\n   0: Edge State → Ready to add frame via Add_Frame button \n   1: Reset → Clearing all saved key frames from memory\n   2: Hold → Adding frame in each iteration";

        public bool Reset;

        public static readonly List<string> Controles = new List<string> { "Edge State", "Reset", "Run (Add-Hold)" };

        private GH_Component_With_Button Comp;

        /// <summary>
        /// Lets subclasses run the base layout without the button band, adjust the body, and then
        /// call ManageLayout to add the band.
        /// </summary>
        protected void Purelayout()
        {
            base.Layout();
        }

        /// <summary>
        /// Treats the current Bounds as the body and extends them, so it must follow the body
        /// layout; calling it twice would add the band twice.
        /// </summary>
        protected void ManageLayout()
        {
            var ofs = wwww + loffset;
            bound_base = Bounds;
            bound_this = bound_base;
            bound_this.Height = bound_base.Height + ofs;
            // Example: a body at Y 100 with height 60 becomes Y 73 with height 87, and the button
            // spans Y 73 to 95.
            bound_this.Y = bound_this.Y - ofs;
            ButtonBounds = Rectangle.Round(bound_this);
            ButtonBounds.Height = wwww;
            ButtonBounds.Y = (int)bound_base.Top - ofs;
            Bounds = bound_this;
        }

        internal class AttMethods
        {
            public static readonly Font FontRs = new Font(FontFamily.GenericMonospace, 4f);
            public static void Addresetdisplay(GH_ComponentAttributes att, GH_CanvasChannel channel, Graphics graphics, bool reset)
            {
                if (channel != GH_CanvasChannel.Objects) return;
            }
        }

        public AttributeWithButton(GH_Component_With_Button owner) : base(owner)
        {
            Comp = owner;
        }

        protected override void Layout()
        {
            base.Layout();
            var ofs = wwww + loffset;
            bound_base = Bounds;
            bound_this = bound_base;
            bound_this.Height = bound_base.Height + ofs;
            bound_this.Y = bound_this.Y - ofs;
            ButtonBounds = Rectangle.Round(bound_this);
            ButtonBounds.Height = wwww;
            ButtonBounds.Y = (int)bound_base.Top - ofs;
            Bounds = bound_this;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Swapping to the body bounds makes the base capsule draw without the band; the full
            // bounds are then restored for picking and selection.
            Bounds = bound_base;
            base.Render(canvas, graphics, channel);
            Bounds = bound_this;
            if (Comp.IsLive || channel != GH_CanvasChannel.Objects) return;
            // The highlight is 0 while pressed and 3 otherwise, so the button looks flat during a
            // press.
            var custom = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Black, Comp.ButName, 3, Comp.Activate ? 0 : 3);
            custom.Render(graphics, Selected, Owner.Locked, false);
            custom.Dispose();
            AttMethods.Addresetdisplay(this, channel, graphics, Reset);
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button != MouseButtons.Left ||
                !ButtonBounds.Contains(new Point((int)e.CanvasX, (int)e.CanvasY)))
                return base.RespondToMouseDown(sender, e);


            // Capture keeps this object receiving mouse events until the release handled below.
            Comp.Activate = true;
            ExpireLayout();
            sender.Refresh();

            return GH_ObjectResponse.Capture;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // A release with no pending press is left to the base handler.
            if (!Comp.Activate) return base.RespondToMouseUp(sender, e);
            // The solution is expired while Activate is still true; the flag is cleared only
            // afterwards.
            Owner.ExpireSolution(true);
            Comp.Activate = false;
            sender.Refresh();

            return GH_ObjectResponse.Release;
        }
    }
}
