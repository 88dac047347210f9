/*
 * Sweeps one section curve along a rail after moving it so that a chosen base point sits on the
 * rail's start. Two flags, roadlike and horizontal, are set from the context menu.
 * BeforeSolveInstance reads the document tolerances and both flags before each solution and shows
 * them in the component message. Clicx flips a flag, records an undo step and expires the
 * solution. SolveInstance builds a start frame, maps the section from world XY onto it and outputs
 * every Brep the sweep makes.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Windows.Forms;

using Heteroptera.Components.Vectors.A_Vectors;
using XformComponents.XformCode.Componentry;
using Grasshopper.GUI.HTML5;

namespace Heteroptera.Components.Geometry.B
{
    public class Anchor_Sweep : Heteroptera_Component
    {

        /// <summary>
        /// Both tolerances are refreshed from the document before each solution and handed to the
        /// sweeper.
        /// </summary>
        double radtol;
        double tol;

        public Anchor_Sweep()
          : base("", "Quick section sweep with anchor\nRight-click to either impose [RoadLike] mode, or use [Horizontal] balancing")
        { }


        protected override void BeforeSolveInstance()
        {

            tol = GH_Component.DocumentTolerance();
            radtol = GH_Component.DocumentAngleTolerance();

            horizontal = base.GetValue("horizontal", false);
            roadlike = base.GetValue("roadlike", false);



            // With both flags on this reads "~Road-Like"; with both off it reads "Free".
            Message = (horizontal ? "~" : "") + (roadlike ? "Road-Like" : "Free");



        }

        public bool roadlike { get; set; }
        public bool horizontal { get; set; }


        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.c_Profile_Sweeper2;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{A99D89CD-3491-4468-BED6-E2097C4B82D2}"); }
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);




            ToolStripItem isRoadlike = GH_DocumentObject.Menu_AppendItem(menu, "Road-Like", Clicx, true, base.GetValue("roadlike", false));
            isRoadlike.ToolTipText = "imposing Roadlike mode";


            ToolStripItem isHorizontal = GH_DocumentObject.Menu_AppendItem(menu, "Horizontal", Clicx, true, base.GetValue("horizontal", false));
            isHorizontal.ToolTipText = "Horizontal Balancing";

        }

        public void Clicx(Object sender, EventArgs e)
        {

            RecordUndoEvent("Enabled Changed");
            // Both menu items share this handler and are told apart by their text, which
            // ToolStripItem.ToString returns. Any item not labelled exactly "Road-Like" toggles
            // horizontal, so this string must match the menu label.
            if (sender.ToString() == "Road-Like")
                base.SetValue("roadlike", !base.GetValue("roadlike", false));

            else
                base.SetValue("horizontal", !base.GetValue("horizontal", false));

            // Expiring makes BeforeSolveInstance read the new flag and redo the sweep.
            ExpireSolution(true);

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {

            pManager.AddCurveParameter("Rail", "C", "Curve as a sweep rail", GH_ParamAccess.item);
            pManager.AddCurveParameter("Section", "S", "Optional profile for sweep", GH_ParamAccess.item);
            pManager.AddPointParameter("Point", "P", "Base Point", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_BRepParam("Fast_Sweep", "S", "Created Fast_Sweep", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            Curve section = null;
            Curve rail = null;

            Point3d Base = Point3d.Unset;

            da.GetData(0, ref rail);
            da.GetData(1, ref section);
            da.GetData(2, ref Base);

            Curve profile = section.DuplicateCurve();

            // A copy gets the moved seam, so the input curve is left unchanged. Moving the seam to
            // parameter 0.5 changes where a closed polyline rail starts, and so where the frame is
            // built.
            if (rail.IsClosed && rail.IsPolyline()) { rail = rail.DuplicateCurve(); rail.ChangeClosedCurveSeam(0.5); }

            Plane frame;

            // In horizontal mode the frame is the rail's own perpendicular frame at its start.
            // Otherwise the level frame below is built.
            if (horizontal) { rail.PerpendicularFrameAt(rail.Domain.T0, out frame); }

            else
            {
                Vector3d tangent = rail.TangentAtStart;

                // cross1 is horizontal and at right angles to the tangent, and cross2 is at right
                // angles to both, so the frame's Y points up when seen along the rail. A vertical
                // tangent makes cross1 zero, so world X is used in that case.
                Vector3d cross1 = Vector3d.CrossProduct(tangent, Vector3d.ZAxis);
                if (cross1.IsTiny()) { cross1 = Vector3d.XAxis; }
                Vector3d cross2 = Vector3d.CrossProduct(cross1, tangent);

                frame = new Plane(rail.PointAtStart, cross1, cross2);
            }

            // Setup the profile sweep...
            var sweeper = new SweepOneRail();

            sweeper.AngleToleranceRadians = radtol;
            sweeper.ClosedSweep = rail.IsClosed;
            sweeper.MiterType = 1;
            sweeper.SweepTolerance = tol;

            if (roadlike)
            { sweeper.SetToRoadlikeTop(); }

            // World XY, moved to Base, is mapped onto the frame. Base lands on the rail start, and
            // world X and Y go to the frame's X and Y, so a section drawn flat in XY ends up
            // standing across the rail.
            Plane source = Plane.WorldXY;
            source.Origin = Base;

            Transform xform = Transform.PlaneToPlane(source, frame); ;

            profile.Transform(xform);


            // Every Brep the sweep returns goes to the list output, so an empty array gives an
            // empty list.
            Brep[] breps = sweeper.PerformSweep(rail, profile);

            da.SetDataList(0, breps);

        }

        public class SolveResult
        {
            public SolveResult(Brep value)
            {
                Value = value;
            }

            public Brep Value { get; }
        }

    }


}
