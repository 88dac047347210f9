/*
 * Snaps a number to a multiple of the scope size, rounding down, to the nearest multiple or up, as
 * chosen in the context menu. The choice is kept in the "referenceAll" setting: 0 for Floor, 1 for
 * Round (the default) and 2 for Ceiling. Menu_Clicked writes the setting and triggers a new
 * solution, and SolveInstance reads it.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;

namespace Heteroptera.Components.Maths.C
{
    public class Number_Digitizer : Heteroptera_Component
    {
        /// <summary>
        /// Holds the text of the last menu item clicked, shown as the component message. It starts
        /// empty and is not part of the stored setting.
        /// </summary>
        private string _modec = "";

        public Number_Digitizer() : base("Digitizer", "modularize(digitize) a number by specific Scope size ")
        {
        }

        protected override Bitmap Icon => Properties.Resources.digitizer;

        public override Guid ComponentGuid => new Guid("{1144d014-b0ae-458d-acfe-033059e28889}");

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            // Each item is checked when its code matches the stored setting, and all three items
            // share one handler.
            Menu_AppendItem(menu, "Ceiling", Menu_Clicked, true, GetValue("referenceAll", 1) == 2);
            Menu_AppendItem(menu, "Round", Menu_Clicked, true, GetValue("referenceAll", 1) == 1);
            Menu_AppendItem(menu, "Floor", Menu_Clicked, true, GetValue("referenceAll", 1) == 0);
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            // ToolStripItem.ToString returns the item's text, which is then matched against the
            // three labels.
            _modec = sender.ToString();
            RecordUndoEvent("reference mode");
            switch (_modec)
            {
                case "Floor":
                    SetValue("referenceAll", 0);
                    break;
                case "Round":
                    SetValue("referenceAll", 1);
                    break;
                case "Ceiling":
                    SetValue("referenceAll", 2);
                    break;
            }

            ExpireSolution(true);
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Number", "N", "Number to Digitize", GH_ParamAccess.item);
            pManager.AddNumberParameter("Scope", "S", "Digitizing scope size", GH_ParamAccess.item, 0.25);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Number", "N", "Digitized number");
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            Message = _modec;
            var n = 0.0;
            var s = 0.0;

            da.GetData(0, ref n);
            da.GetData(1, ref s);

            // A scope of zero returns the number unchanged instead of dividing by zero. With n =
            // 0.6 and s = 0.25, n / s is 2.4, so Round gives 0.5, Floor gives 0.5 and Ceiling
            // gives 0.75. Any setting value other than 0 or 1 is treated as Ceiling.
            var _loci = s == 0.0
                ? n
                :
                GetValue("referenceAll", 1) == 1
                    ? Math.Round(n / s) * s
                    : GetValue("referenceAll", 1) == 0
                        ? Math.Floor(n / s) * s
                        : Math.Ceiling(n / s) * s;
            da.SetData(0, _loci);
        }
    }
}
