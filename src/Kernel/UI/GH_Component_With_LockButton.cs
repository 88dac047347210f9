using System;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;

namespace Heteroptera.Kernel.UI
{
    /// <summary>
    /// Button component with a saved "Automate" state.
    /// </summary>
    public abstract class GH_Component_With_LockButton : GH_Component_With_Button
    {
        /// <summary>
        /// Adds a note about the Automate option to the description.
        /// </summary>
        protected GH_Component_With_LockButton(string nickname, string des, string butname, string automaticTargetDescriptopn)
            : base(nickname, $"{des}. Right-click and select [Automatic!] option to {automaticTargetDescriptopn} if you need.", butname)
        {
        }

        /// <summary>
        /// Adds "Automate!!" checkbox into the component's right-click context menu.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // The menu check mark shows IsLive.
            Menu_AppendItem(menu, "Automate!!", Locker, true, IsLive);
            Menu_AppendSeparator(menu);
        }

        private void Locker(object sender, EventArgs e)
        {
            // Recording an undo step first means the toggle can be undone.
            RecordUndoEvent("Automate State");
            IsLive = !IsLive;
            ExpireSolution(recompute: true); //'expire the solution' here means expire the component
        }

        public override bool Read(GH_IReader reader)
        {
            RetriveLiveState();
            return base.Read(reader);
        }

        /// <summary>
        /// Hides the base Activate field rather than overriding it, so code holding a
        /// GH_Component_With_Button reference reads the field and never sees IsLive.
        /// </summary>
        public virtual bool Activate => IsLive || base.Activate;
    }
}
