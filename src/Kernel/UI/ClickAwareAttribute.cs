using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Heteroptera.Kernel.UI
{

    /// <summary>
    /// Component attributes that pass a double-click inside the body to the component, then
    /// re-solve it.
    /// </summary>
    public class ClickAwareAttribute : GH_ComponentAttributes
    {
        private GH_Component_DoubleClick_Aware Comp;

        public ClickAwareAttribute(GH_Component_DoubleClick_Aware component)
            : base(component)
        {
            Comp = component;
            // Subclasses that override ResetDes get a double-click hint appended to the
            // description.
            if (ResetDes != "")
                Comp.Description += "\n Double-Click in order to " + ResetDes + ".";
        }

        protected virtual string ResetDes => "";

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Double-clicks outside the inner body, for example on parameters, keep their default
            // behaviour.
            if (!m_innerBounds.Contains(e.CanvasLocation))
                return base.RespondToMouseDoubleClick(sender, e);
            Comp.OnDoubleClick();
            sender.Refresh();
            // Re-solve so values changed by OnDoubleClick take effect.
            Comp.ExpireSolution(true); //this is important if we want the solution to re -do for new class fields!! since we are doing stuff in ui
            return GH_ObjectResponse.Handled;
        }
    }
}
