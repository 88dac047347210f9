/*
 * Traces a path through the combined vector of one or more fields from a start point and outputs
 * it as a smooth curve or a polyline. A persisted "Curvy" flag, set from the menu, selects the
 * output form and is shown as the component message. Each solve merges the elements of all input
 * fields and then repeatedly steps the point by charge times the field vector. It collects every
 * position along the way and builds the curve from them.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Heteroptera.Components.Vectors.C_FieldTools
{
    public class Traverse_On_Field : Heteroptera_Component
    {
        /// <summary>
        /// Copy of the persisted flag, read in BeforeSolveInstance; it defaults to smooth.
        /// </summary>
        bool IsCurvy;
        public Traverse_On_Field() : base("F-Traveler", "Creates the traverse path on a field from a source point")
        {
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            var c = GetValue("Curvy", true);
            // The two items act as a radio pair; only the one matching the stored flag is checked.
            Menu_AppendItem(menu, "Polyline Curve", checkC, true, !c);
            Menu_AppendItem(menu, "Smooth Curve", checkC, true, c);
        }

        /// <summary>
        /// Both items share this handler, which tells them apart by the sender's text: "Smooth
        /// Curve" starts with "S" and sets the flag, "Polyline Curve" clears it.
        /// </summary>
        private void checkC(object sender, EventArgs e) { RecordUndoEvent("Curve/Polyline"); SetValue("Curvy", sender.ToString().StartsWith("S")); ExpireSolution(true); }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", "Field as transformer", GH_ParamAccess.list);
            pManager.AddPointParameter("Point", "P", "Traverse starting point", GH_ParamAccess.item);
            pManager.AddNumberParameter("Charge", "C", "Effecting charge factor", GH_ParamAccess.item, .4);
            pManager.AddIntegerParameter("Iteration", "I", "Number of steps", GH_ParamAccess.item, 100);

            pManager.HideParameter(1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_GeometryParam("Curve", "C", "", GH_ParamAccess.list);
        }
        protected override void BeforeSolveInstance()
        {
            IsCurvy = GetValue("Curvy", true);
            // The message under the component shows which output form is active.
            Message = IsCurvy ? "Smooth" : "Polyline";
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int steps = 0;
            double C = .5;
            var P = Point3d.Unset;
            DA.GetData("Charge", ref C);
            DA.GetData("Iteration", ref steps);
            // A non-positive step count or a zero charge ends the solve with no output.
            if (steps <= 0 || C == 0)
                return;

            DA.GetData("Point", ref P);
            List<GH_Field> Fields = new List<GH_Field>();
            DA.GetDataList("Field", Fields);
            var F = new GH_Field();
            F.Elements.AddRange(Fields.SelectMany(i => i.Elements));

            // The start point is kept, so the path holds steps + 1 points; Iteration 100 gives 101
            // points.
            List<Point3d> pts = new List<Point3d>() { P };
            for (int i = 0; i < steps; i++)
            {
                // Explicit step: with charge 0.4 and vector (0,5,0) the point moves by (0,2,0);
                // the next vector is sampled at the new position.
                P += (C * F.TensorAt(P));
                pts.Add(P);
            }
            var POLIII = new Polyline(pts);
            // Segments shorter than 0.001 are removed only from the polyline form.
            POLIII.DeleteShortSegments(0.001);
            // The smooth form is a degree-3 control-point curve through the unfiltered point list,
            // so very close points still shape it.
            DA.SetData(0, IsCurvy ? Curve.CreateControlPointCurve(pts, 3) : POLIII.ToPolylineCurve());

        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.f_Traveler;
        public override Guid ComponentGuid => new Guid("dc3a2d9d-35cb-45e3-9e9d-40ff99aadb0c");
    }
}
