/*
 * Adds a clickable text button strip above a Grasshopper component and forwards clicks to the
 * owning component. Layout lets the base class size the component, then ManageLayout grows Bounds
 * upward to make room for the button. Render briefly restores the original bounds so the body is
 * drawn at its normal size. A left press inside the button sets Activate and redraws it pressed.
 * The matching release clears Activate and calls the component's ActivateAction before expiring
 * its solution.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Heteroptera
{
    public class AttButt : AttReset
    {
        /// <summary>
        /// Explains the three control states; their labels, in the same order, are in Controles.
        /// </summary>
        public const string Resetdescription =
            "Control Parameter which could be used for  reset or holding  add key..\n   0: Edge State → Ready to add frame via Add_Frame button \n   1: Reset → Clearing all saved key frames from memory\n   2: Hold → Adding frame in each iteration";

        /// <summary>
        /// Index 0, 1 and 2 correspond to the states 0, 1 and 2 described in Resetdescription.
        /// </summary>
        public static readonly List<string> Controles = new List<string> { "Edge State", "Reset", "Run (Add-Hold)" };
        private RectangleF bound_base, bound_this; //get component's bound

        public Rectangle ButtonBounds; // button bound
        private readonly int loffset = 5;
        public bool Reset;

        /// <summary>
        /// Height of the button strip; ManageLayout also leaves loffset pixels between the button
        /// and the body.
        /// </summary>
        private readonly int wwww = 22; // size parameters

        public AttButt(Hetero_Component_With_Button owner) : base(owner)
        {
            Comp = owner;
        }

        public string Namec => Comp.ButName;

        private Hetero_Component_With_Button Comp { get; }
        public bool Activate { get; private set; } = false;

        protected override void Layout()
        {
            base.Layout();
            ManageLayout();
        }

        /// <summary>
        /// Runs only the base layout, so subclasses can adjust Bounds before calling ManageLayout
        /// themselves.
        /// </summary>
        protected void Purelayout()
        {
            base.Layout();
        }

        /// <summary>
        /// Must run after the base layout because it reads Bounds. For example, with Top 100 the
        /// bounds grow upward by 27 to start at 73, the button spans 73 to 95, and a 5-pixel gap
        /// remains above the body.
        /// </summary>
        protected void ManageLayout()
        {
            var y = wwww + loffset;
            bound_base = Bounds;
            bound_this = bound_base;
            bound_this.Height = bound_base.Height + y;
            bound_this.Y -= y;
            ButtonBounds = Rectangle.Round(bound_this);
            ButtonBounds.Height = wwww;
            ButtonBounds.Y = (int)bound_base.Top - y;
            Bounds = bound_this;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // The base renderer gets the unextended bounds, so the component body does not stretch
            // under the button; the extended bounds are restored for hit testing.
            Bounds = bound_base;
            base.Render(canvas, graphics, channel);
            Bounds = bound_this;
            if (channel != GH_CanvasChannel.Objects) return;
            // The last capsule argument is 0 while the button is held and 3 otherwise, so the
            // pressed state looks different.
            using (var component_Capsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds, GH_Palette.Black,
                Namec, 3, Activate ? 0 : 3))
            {
                component_Capsule.Render(graphics, Selected, Owner.Locked, false);
            }

            AttMethods.Addresetdisplay(this, channel, graphics, Reset);
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Right clicks and clicks outside the button fall through to normal component
            // handling.
            if (e.Button != MouseButtons.Left ||
                !ButtonBounds.Contains(new Point((int)e.CanvasX, (int)e.CanvasY)))
                return base.RespondToMouseDown(sender, e);
            // Mouse has been pressed, notify component and return 'handled'
            Activate = true;
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Handled;
        }

        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only a release that follows a press on the button is handled here.
            if (!Activate) return base.RespondToMouseUp(sender, e);
            // Mouse has been released, notify component and return 'released'
            Activate = false;
            // The component's action runs before its solution is expired, so it happens ahead of
            // the recompute that the expiry triggers.
            Comp.ActivateAction();
            Owner.ExpireSolution(true);
            sender.Refresh();
            return GH_ObjectResponse.Release;
        }

        internal class AttMethods
        {
            public static readonly Font FontRs = new Font(FontFamily.GenericMonospace, 4);

            public static void Addresetdisplay(GH_ComponentAttributes att, GH_CanvasChannel channel, Graphics graphics,
                bool reset)
            {
                if (channel != GH_CanvasChannel.Objects) return;
                //Isolate rendering to the 'Objects' layer on the canvas to avoid rendering overlay tags with upstream connections.
                var t = att.Pivot;
                t.Y += 7f;
            }
        }
    }
}
