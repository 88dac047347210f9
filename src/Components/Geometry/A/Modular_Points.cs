/*
 * Snaps a point's coordinates to the nearest multiple of a scope size, on axes chosen from the
 * context menu. Three stored flags, with X and Y on and Z off by default, are toggled by one
 * shared menu handler. That handler also sets a field so the next solve rebuilds the message
 * listing the active axes.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Undo.Actions;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Heteroptera.Properties;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Geometry.A
{
    public class Modular_Points : Heteroptera_Component
    {
        public Modular_Points()
          : base("Modular", "Modularize(digitize) a point by specific Scope size\n" + "Right-click to choose Which Directions (X/Y/Z) are affected by Modularpoints") { }
        protected override System.Drawing.Bitmap Icon => Resources.pointmodul;
        public override Guid ComponentGuid => new Guid("{4592834c-3a89-422d-a2c1-ef2c35efe477}");
        /// <summary>
        /// Set by a menu click and cleared once SolveInstance has refreshed the message.
        /// </summary>
        bool _tonj;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            var item2 = Menu_AppendItem(menu, "X", Clicx, true, this.GetValue("fitoX", true));
            item2.ToolTipText = "Affect on X direction";
            var item1 = Menu_AppendItem(menu, "Y", Clicx, true, this.GetValue("fitoY", true));
            item1.ToolTipText = "Affect on Y direction";
            var item0 = Menu_AppendItem(menu, "Z", Clicx, true, this.GetValue("fitoZ", false));
            item0.ToolTipText = "Affect on Z direction";
        }
        public void Clicx(System.Object sender, EventArgs e)
        {
            this.RecordUndoEvent("Enabled Changed");
            // The items are told apart by their text, so these strings must match the menu labels.
            if (sender.ToString() == "X")
            {
                this.SetValue("fitoX", !this.GetValue("fitoX", true));
            }
            else if (sender.ToString() == "Y")
            {
                this.SetValue("fitoY", !this.GetValue("fitoY", true));
            }
            else if (sender.ToString() == "Z")
            {
                this.SetValue("fitoZ", !this.GetValue("fitoZ", false));
            }
            _tonj = true;
            this.ExpireSolution(true);
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point to Digitize", GH_ParamAccess.item);
            pManager.AddNumberParameter("Scope", "S", "Digitizing scope size", GH_ParamAccess.item, 0.25);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Point", "P", "Digitized Point", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            if (_tonj || this.GetValue("Enabled Changed", true))
            {
                // With the defaults this reads XY; with all axes off the message is empty.
                string comChar = (this.GetValue("fitoX", true) ? "X" : "") + (this.GetValue("fitoY", true) ? "Y" : "") + (this.GetValue("fitoZ", false) ? "Z" : "");
                Message = comChar;
                _tonj = false;
            }
            var point = new Point3d();
            da.GetData(0, ref point);
            var value = 0.0;
            da.GetData(1, ref value);
            // A scope of zero or less leaves the point unchanged, which also avoids dividing by
            // zero.
            if (value > 0)
            {
                if (this.GetValue("fitoX", true)) { point.X = Mo(point.X, value); }
                if (this.GetValue("fitoY", true)) { point.Y = Mo(point.Y, value); }
                if (this.GetValue("fitoZ", false)) point.Z = Mo(point.Z, value);
            }

            da.SetData(0, point);
        }
        /// <summary>
        /// Divides by the scope, rounds to a whole number and scales back. Example: 1.37 with scope
        /// 0.25 gives 5.48, which rounds to 5, so the result is 1.25. Math.Round sends ties to the
        /// even number, so 0.125 gives 0 and 0.375 gives 0.5.
        /// </summary>
        private double Mo(double a, double s)
        {
            return a = Math.Round(a / s) * s;
        }
    }
}
