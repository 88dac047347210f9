/*
 * Reports a center point and a bounding-box diagonal length for geometry, either one pair per
 * input item or one pair for the union of all items. Two stored values drive it: a boolean toggled
 * by the For All menu item and an integer 0, 1 or 2 set by the three position items. The menu
 * handlers write these values with an undo record and expire the solution. SolveInstance reads the
 * values back, builds bounding boxes and passes each one to Filtercen to place the point.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo.Actions;
using Rhino.Geometry;
using Heteroptera.Properties;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;

namespace Heteroptera.Components.Geometry.A
{
    public class Center : Heteroptera_Component
    {
        public Center()
          : base("Center", "Returns the center of the geometry and the diagonal of its bounding box as the dimension. Right-click to choose options.\n" +
                "[ForAll]: Calculates the center point for a group of geometries.\n" +
                "Position options:\n" +
                "[Spatial]: Spatial domain center.\n" +
                "[Planar]: Center projected onto the XY plane.\n" +
                "[Basement]: Center of the base plane")
        { }
        protected override System.Drawing.Bitmap Icon => Resources.Center;
        public override Guid ComponentGuid => new Guid("{3c5edcba-b7a5-4710-b076-4b19a7080a2b}");
        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            // The check marks mirror the stored values, so the menu shows the current mode each
            // time it opens.
            var item0 = Menu_AppendItem(menu, "For All", Lingoba, true, this.GetValue("forall", false));
            item0.ToolTipText = "Center of all input geometries";
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Spatial Center", Menu_Clicked, true, this.GetValue("referenceAll", 0) == 0);
            Menu_AppendItem(menu, "Planar Center", Menu_Clicked, true, this.GetValue("referenceAll", 0) == 1);
            Menu_AppendItem(menu, "Basement Center", Menu_Clicked, true, this.GetValue("referenceAll", 0) == 2);
        }

        public void Lingoba(Object sender, EventArgs e)
        {
            this.RecordUndoEvent("Enabled Changed");
            this.SetValue("forall", !this.GetValue("forall", false));
            this.ExpireSolution(true);
        }

        private void Menu_Clicked(Object sender, EventArgs e)
        {
            this.RecordUndoEvent("reference mode");
            // One handler serves all three items and tells them apart by the item text, which is
            // what ToString returns for a menu item, so these strings must match the labels used
            // when the items are appended.
            switch (sender.ToString())
            {
                case "Spatial Center":
                    this.SetValue("referenceAll", 0);
                    break;
                case "Planar Center":
                    this.SetValue("referenceAll", 1);
                    break;
                case "Basement Center":
                    this.SetValue("referenceAll", 2);
                    break;
            }
            this.ExpireSolution(true);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to get the space-domain center from", GH_ParamAccess.list);

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("Center", "C", "Center", GH_ParamAccess.list);
            pManager.Register_DoubleParam("Dimension", "D", "Diagonal size of geometry's bounding box", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            bool forall = this.GetValue("forall", false);
            int refe = this.GetValue("referenceAll", 0);
            Message = forall ? "For All" : "For Each";

            var geometries = new List<IGH_GeometricGoo>();
            var points = new List<Point3d>();
            var twelen = new List<double>();

            BoundingBox bx = new BoundingBox();
            da.GetDataList(0, geometries);
            // Seeding with the first box makes the union depend only on the inputs rather than on
            // the default-constructed box; the loop then unions the first box again, which leaves
            // it unchanged.
            if (forall && geometries.Count > 0)
            {
                bx = geometries[0].Boundingbox;
            }
            foreach (var box in geometries.Select(g => g.Boundingbox))
            {
                if (forall) { bx.Union(box); }
                else
                {
                    // For Each adds one point and one diagonal per geometry in input order, so
                    // both outputs stay index-aligned with the input list.
                    points.Add(Filtercen(box, refe));
                    twelen.Add(box.Diagonal.Length);
                }
            }
            // For All yields exactly one point and one length, both taken from the union box.
            if (forall)
            {
                points.Add(Filtercen(bx, refe));
                twelen.Add(bx.Diagonal.Length);
            }

            da.SetDataList(0, points);
            da.SetDataList(1, twelen);
        }
        /// <summary>
        /// Mode 0 keeps the box center, 1 drops it to Z = 0, and 2 lowers it to the box's minimum
        /// Z; any other value falls through to the plain center. Example: a box from (0,0,2) to
        /// (4,2,6) gives (2,1,4), (2,1,0) or (2,1,2), and its diagonal length is 6.
        /// </summary>
        private Point3d Filtercen(BoundingBox box, int opt)
        {
            Point3d cen = box.Center;
            if (opt == 1)
            {
                cen.Z = 0;
            }
            else if (opt == 2)
            {
                cen.Z = box.Min.Z;
            }
            return cen;
        }
    }
}
