/*
 * Sweeps a section along a rail and outputs the first Brep made. The section is either a supplied
 * curve or a rectangle whose width and height are the X and Y inputs. SolveInstance runs in two
 * passes: in the pre-solve pass it reads the inputs and queues ComputeSweep as a task. On the next
 * pass it takes that result, or computes the sweep on the spot when none is available. The
 * roadlike and horizontal flags are stored as component values, toggled from the context menu and
 * read into properties in BeforeSolveInstance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using Rhino.DocObjects;

using Heteroptera.Components.Vectors.A_Vectors;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Canvas.TooltipSystem;
using Grasshopper.GUI.Canvas.Snapping;
using Rhino.FileIO;
using Rhino.DocObjects.Tables;
using System.Net.Http;
using Grasshopper.Kernel.Geometry;
using Rhino.UI.Gumball;
using Rhino.UI;



namespace Heteroptera.Components.Geometry.B
{
    public class Fast_Sweep : Heteroptera_TaskableComponent<Fast_Sweep.SolveResult>
    {

        public double Tolerance { get; set; }
        public double AngleTolerance { get; set; }

        public bool IsHorizontal { get; set; }
        public bool IsRoadlike { get; set; }

        public Fast_Sweep() : base("", "Quick single-section sweep\nRight-click to either impose [RoadLike] or [Horizontal] balancing modes") { }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.c_Profile_Sweeper;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{22c98f27-af52-438d-a71a-033cf4899a64}"); }
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            GH_DocumentObject.Menu_AppendSeparator(menu);

            // The label doubles as the key Clicx compares against, so "Roadlike" must read the
            // same in both places.
            ToolStripItem isRoadlike = GH_DocumentObject.Menu_AppendItem(menu, "Roadlike", Clicx, true, base.GetValue("roadlike", false));
            isRoadlike.ToolTipText = "imposing Roadlike mode";


            ToolStripItem isHorizontal = GH_DocumentObject.Menu_AppendItem(menu, "Horizontal", Clicx, true, base.GetValue("horizontal", false));
            isHorizontal.ToolTipText = "Horizontal Balancing";

        }

        public void Clicx(Object sender, EventArgs e)
        {

            RecordUndoEvent("Enabled Changed");
            if (sender.ToString() == "Roadlike")
                base.SetValue("roadlike", !base.GetValue("roadlike", false));

            else
                base.SetValue("horizontal", !base.GetValue("horizontal", false));

            ExpireSolution(true);

        }

        /// <summary>
        /// Static, and it reads only its arguments and the document tolerances, so it can be queued
        /// with Task.Run. When gh_profile is given, x and y are normalized anchor coordinates; when
        /// it is null, they are the rectangle's width and height.
        /// </summary>
        private static SolveResult ComputeSweep(Curve rail, GH_Curve gh_profile, double x, double y, bool horizontal, bool roadlike)
        {
            // This changes the seam of a copy of the rail, so the sweep starts at that point of a
            // closed polyline.
            if (rail.IsClosed && rail.IsPolyline()) { rail = rail.DuplicateCurve(); rail.ChangeClosedCurveSeam(0.5); }

            // Get the start plane...
            Plane frame;

            // When horizontal is true, the frame is the rail's perpendicular frame at its start.
            // Otherwise cross1 is the level direction across the tangent, with world X used when
            // the tangent is vertical, and cross2 completes an upward-leaning Y.
            if (horizontal) { rail.PerpendicularFrameAt(rail.Domain.T0, out frame); }
            else
            {
                Vector3d tangent = rail.TangentAtStart;
                Vector3d cross1 = Vector3d.CrossProduct(tangent, Vector3d.ZAxis);
                if (cross1.IsTiny()) { cross1 = Vector3d.XAxis; }
                Vector3d cross2 = Vector3d.CrossProduct(cross1, tangent);
                frame = new Plane(rail.PointAtStart, cross1, cross2);
            }

            // Setup the profile sweep...
            var sweeper = new SweepOneRail();
            sweeper.AngleToleranceRadians = GH_Component.DocumentAngleTolerance();
            sweeper.ClosedSweep = rail.IsClosed;
            sweeper.MiterType = 1;
            sweeper.SweepTolerance = GH_Component.DocumentTolerance();
            if (roadlike)
            { sweeper.SetToRoadlikeTop(); }

            // Scale and move profile...
            Curve profile;

            if (gh_profile != null)
            {
                Plane source = Plane.WorldXY;
                // ClippingBox.PointAt takes normalized coordinates. For a section box spanning X
                // 0..10 and Y 0..4, x = 0.5 and y = 0.5 pick (5, 2) at the box's lowest Z, and
                // that point lands on the rail start.
                Point3d point = gh_profile.ClippingBox.PointAt(x, y, 0.0);

                source.Origin = point;

                Transform xform = Transform.PlaneToPlane(source, frame); ;

                profile = gh_profile.Value.DuplicateCurve(); profile.Transform(xform);
            }
            else
            {
                // The rectangle is centred on the frame origin. With x = 2 and y = 1 it spans
                // -1..1 across and -0.5..0.5 up, so the defaults give a 0.5 by 0.5 square.
                var pRect = new Rectangle3d(frame, new Interval(-x / 2, x / 2), new Interval(-y / 2, y / 2));

                profile = pRect.ToNurbsCurve();
            }




            Brep[] breps = sweeper.PerformSweep(rail, profile);


            // Only the first Brep is kept, and an empty sweep gives a result that holds null.
            return new SolveResult(breps.Length > 0 ? breps[0] : null);
        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Rail", "C", "Curve as a sweep rail", GH_ParamAccess.item);
            pManager.AddNumberParameter("X", "X", "if using a custom section, it controls the normalized horizontal position of the section. Otherwise, define the width of the default rectangle profile", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Y", "Y", " if using a custom section, it controls the normalized vertical position of the section. Otherwise, define the height of the default rectangle profile", GH_ParamAccess.item, 0.5);
            pManager.AddCurveParameter("Section", "S", "Optional profile for sweep", GH_ParamAccess.item);

            // Only the section may be left out; a missing one reaches ComputeSweep as null and
            // selects the rectangle.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_BRepParam("Fast_Sweep", "S", "Created Fast_Sweep", GH_ParamAccess.item);
        }

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();

            IsHorizontal = !base.GetValue("horizontal", false);
            IsRoadlike = base.GetValue("roadlike", false);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {

            // The inputs are copied into locals first, so the lambda captures this iteration's
            // values.
            if (InPreSolve)
            {
                GH_Curve gh_rail = new GH_Curve();
                da.GetData(0, ref gh_rail);

                double x = 0.0;
                double y = 0.0;

                da.GetData(1, ref x);
                da.GetData(2, ref y);

                GH_Curve gh_profile = null;
                da.GetData(3, ref gh_profile);

                // Add task
                TaskList.Add(Task.Run(() => ComputeSweep(gh_rail.Value, gh_profile, x, y, IsHorizontal, IsRoadlike)));
                return;
            }

            // With no task result available, the same inputs are read again and the sweep runs
            // synchronously.
            if (!GetSolveResults(da, out SolveResult sweep))
            {
                GH_Curve gh_profile = null;

                double y = 0.0;
                double x = 0.0;

                GH_Curve gh_rail = new GH_Curve();
                da.GetData(0, ref gh_rail);

                da.GetData(1, ref x);
                da.GetData(2, ref y);
                da.GetData(3, ref gh_profile);

                sweep = ComputeSweep(gh_rail.Value, gh_profile, x, y, IsHorizontal, IsRoadlike);
            }

            // Output is set only when a result exists, but a result holding a null Brep still gets
            // through.
            if (sweep != null)
            {

                da.SetData(0, sweep.Value);


            }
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
