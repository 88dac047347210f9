/*
 * Moves geometry step by step through the combined vector of one or more fields, and previews the
 * result in the viewport. Each solve merges the elements of every input field into one GH_Field,
 * then sorts the geometry by its Grasshopper type name into per-type lists. It then displaces
 * every point, line end, control point or vertex by the field vector times the force, once per
 * iteration. Two persisted menu toggles steer this: "Surgery" decides whether curves, surfaces and
 * meshes are edited in place or as copies, and "Zombie" decides whether a preview refresh is
 * requested after each step. The per-type lists outlive the solve and feed the drawing and
 * clipping-box overrides.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Display;
using Rhino.Geometry.Collections;
using Rhino.Geometry;
using SquishyXMorphs;
using System.Collections.Generic;
using Heteroptera.Kernel.FieldBasis;
using System.Drawing;
using System.Linq;
using System;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Heteroptera.Components.Vectors.A_Vectors;
using System.Windows.Forms;

namespace Heteroptera.Components.Vectors.C_FieldTools
{
    public class Transform_By_Field : Heteroptera_Component
    {
        /// <summary>
        /// Combined field of the current solve; every handle overload samples it, so it must be
        /// assigned before any step runs.
        /// </summary>
        GH_Field RF;
        /// <summary>
        /// Snapshots of the menu toggles, taken in BeforeSolveInstance so one solve sees consistent
        /// values.
        /// </summary>
        bool Is_zombie, Is_surgery;
        /// <summary>
        /// Working geometry per type; it is rebuilt each solve and kept afterwards so the preview
        /// draws the last result.
        /// </summary>
        List<Point3d> points = new List<Point3d>();
        List<Line> lines = new List<Line>();
        List<Mesh> meshes = new List<Mesh>();
        List<NurbsCurve> curves = new List<NurbsCurve>();
        List<NurbsSurface> surfes = new List<NurbsSurface>();
        List<Point3dList> twisteds = new List<Point3dList>();
        /// <summary>
        /// Values here are overwritten by the Force and Iteration inputs on every solve.
        /// </summary>
        double force = 1;
        int steps = 10;

        public Transform_By_Field() : base("Field-Xform", "Transform a geometry recursively through a field")
        {
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // Both items show their checked state from the stored value, defaulting to unchecked.
            Menu_AppendItem(menu, "Zombie", ZombieEvent, true, GetValue("Zombie", false)).ToolTipText = "Activating this item prevents the live preview of the geometry";
            Menu_AppendItem(menu, "Surgery", SurgaryEvent, true, GetValue("Surgery", false)).ToolTipText = "In case the input geometry is Curve, Surface or mesh, activating this item causes the modification on original geometry";
        }
        private void ZombieEvent(object sender, EventArgs e)
        {
            RecordUndoEvent("Zombie Activation");
            // The flag is persisted on the component and toggled, then a full re-solve applies it.
            SetValue("Zombie", !GetValue("Zombie", false));
            ExpireSolution(true);
        }
        private void SurgaryEvent(object sender, EventArgs e)
        {
            RecordUndoEvent("Surgery Activation");
            SetValue("Surgery", !GetValue("Surgery", false));
            ExpireSolution(true);
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddFieldParameter("Field", "F", "Field as transformer", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to transform,Geometries could be:\n Point, Line, Curve, Mesh, TwistedBox, Surface", GH_ParamAccess.list);
            pManager.AddNumberParameter("Force", "F", "", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Iteration", "I", "Number of steps", GH_ParamAccess.item, 20);

            pManager.HideParameter(1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_GeometryParam("Geometry", "G", "", GH_ParamAccess.list);
        }
        /// <summary>
        /// One step plus a preview refresh request; SolveInstance uses it when Zombie is off.
        /// </summary>
        void handle()
        {
            handleZombie();
            ExpirePreview(true);
        }
        /// <summary>
        /// One displacement step across all six lists, without a preview request.
        /// </summary>
        void handleZombie()
        {
            // Points and lines are value types, so their lists are replaced; the other four types
            // are edited in place.
            points = points.Select(handle).ToList();
            lines = lines.Select(handle).ToList();
            meshes.ForEach(handle);
            curves.ForEach(handle);
            surfes.ForEach(handle);
            twisteds.ForEach(handle);
        }
        /// <summary>
        /// Explicit step: new position = position + field vector × force. Example: at (0,0,0) with
        /// vector (2,0,0) and force 0.5 the point moves to (1,0,0); the next step samples the field
        /// at (1,0,0).
        /// </summary>
        Point3d handle(Point3d x) => x + RF.TensorAt(x) * force;
        Line handle(Line x) => new Line(handle(x.From), handle(x.To));
        /// <summary>
        /// Only control points move; each keeps its weight, so the knots and weights of the curve
        /// are unchanged.
        /// </summary>
        void handle(NurbsCurve x)
        {
            var P = x.Points;
            for (int i = 0; i < P.Count; i++)
                P.SetPoint(i, handle(P[i].Location), P[i].Weight);
        }
        /// <summary>
        /// Walks the full U by V control grid, moving each point and reusing its existing weight.
        /// </summary>
        void handle(NurbsSurface x)
        {
            var P = x.Points;
            for (int i = 0; i < P.CountU; i++)
                for (int j = 0; j < P.CountV; j++)
                {
                    P.GetPoint(i, j, out Point3d pp);
                    P.SetPoint(i, j, handle(pp), P.GetWeight(i, j));
                }
        }
        /// <summary>
        /// Vertices move in place; faces and topology stay the same.
        /// </summary>
        void handle(Mesh x)
        {
            var M = x.Vertices;
            for (int i = 0; i < M.Count; i++)
                M.SetVertex(i, handle(M[i]));

        }
        /// <summary>
        /// Twisted boxes are stored as their corner lists, and each corner moves on its own.
        /// </summary>
        void handle(Point3dList pp)
        {
            for (int i = 0; i < pp.Count; i++)
                pp[i] = handle(pp[i]);
        }
        protected override void BeforeSolveInstance()
        {
            Is_zombie = GetValue("Zombie", false);
            Is_surgery = GetValue("Surgery", false);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The lists are cleared first so a type missing from this solve does not leave last
            // solve's geometry in the output or preview.
            points.Clear();
            meshes.Clear();
            twisteds.Clear();
            lines.Clear();
            curves.Clear();
            surfes.Clear();


            List<IGH_Goo> geoms = new List<IGH_Goo>();
            DA.GetDataList(1, geoms);
            DA.GetData("Iteration", ref steps);
            DA.GetData("Force", ref force);
            List<GH_Field> Fields = new List<GH_Field>();
            DA.GetDataList("Field", Fields);
            // Elements from all inputs are concatenated into one field, so TensorAt sees them
            // together.
            RF = new GH_Field();
            RF.Elements.AddRange(Fields.SelectMany(i => i.Elements));

            // Grouping by type name sends each kind to its own list; names not handled below are
            // dropped. The output order is therefore by type, not by input order.
            foreach (var item in geoms.GroupBy(i => i.TypeName))
            {
                switch (item.Key)
                {
                    case "Point":
                        points = item.OfType<GH_Point>().Select(i => i.Value).ToList();
                        break;
                    case "Line":
                        lines = item.OfType<GH_Line>().Select(i => i.Value).ToList();
                        break;
                    case "Curve":
                        // With Surgery on, curves that already are NurbsCurve are used as the same
                        // objects, so stepping changes the upstream geometry; with it off, every
                        // curve goes through ToNurbsCurve first.
                        curves = Is_surgery ? item.OfType<GH_Curve>().Select(i => i.Value as NurbsCurve ?? i.Value.ToNurbsCurve()).ToList() : item.OfType<GH_Curve>().Select(i => i.Value.ToNurbsCurve()).ToList();
                        break;
                    case "Surface":
                        // Only the first surface of each Brep is taken, with the same
                        // reuse-or-convert choice as curves.
                        surfes = Is_surgery ? item.OfType<GH_Surface>().Select(i => i.Value.Surfaces[0] as NurbsSurface ?? i.Value.Surfaces[0].ToNurbsSurface()).ToList() : item.OfType<GH_Surface>().Select(i => i.Value.Surfaces[0].ToNurbsSurface()).ToList();
                        break;
                    case "Mesh":
                        // With Surgery on, the input mesh itself is moved; otherwise a duplicate
                        // is made.
                        meshes = Is_surgery ? item.OfType<GH_Mesh>().Select(i => i.Value).ToList() : item.OfType<GH_Mesh>().Select(i => i.Value.DuplicateMesh()).ToList();
                        break;
                    case "Twisted Box":
                        // Twisted boxes are always duplicated, whatever the Surgery setting.
                        twisteds = item.OfType<GH_TwistedBox>().Select(i => i.Value.Duplicate()).ToList();
                        break;
                    default:
                        break;
                }
            }
            // Steps run one after another on the same lists, so each step starts from the
            // positions of the one before. With Iteration 0 or less no step runs, and the
            // converted inputs are returned unchanged.
            if (Is_zombie)
                for (int i = 0; i < steps; i++)
                    handleZombie();
            else
                for (int ii = 0; ii < steps; ii++)
                    handle();

            // Output follows the list order: points, lines, meshes, curves, surfaces, then twisted
            // boxes.
            var RI = new List<IGH_GeometricGoo>();
            RI.AddRange(points.Select(i => new GH_Point(i)));
            RI.AddRange(lines.Select(i => new GH_Line(i)));
            RI.AddRange(meshes.Select(i => new GH_Mesh(i)));
            RI.AddRange(curves.Select(i => new GH_Curve(i)));
            RI.AddRange(surfes.Select(i => new GH_Surface(i)));
            RI.AddRange(twisteds.Select(i => new GH_TwistedBox(i)));

            DA.SetDataList(0, RI);
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            if (points.Any())
                args.Display.DrawPoints(points, PointStyle.X, 5, Color.DarkRed);

            if (lines.Any())
                args.Display.DrawLines(lines, Color.DarkRed, 2);

            foreach (var item in curves)
                args.Display.DrawCurve(item, Color.DarkRed, 2);
            foreach (var item in twisteds)
            {
                // A twisted box has no direct wire draw here, so it is wrapped in goo and cast to
                // a mesh whose wires are drawn.
                var gh = new GH_TwistedBox();
                gh.Value = item;
                Mesh mm = null;
                gh.CastTo(ref mm);
                args.Display.DrawMeshWires(mm, Color.DarkRed);
            }
            foreach (var item in meshes)
                args.Display.DrawMeshWires(item, Color.DarkRed);
        }

        /// <summary>
        /// Unites the bounds of all six lists so the viewport does not clip the moved geometry; it
        /// stays empty when no geometry is held.
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                var B = BoundingBox.Empty;
                foreach (var item in points)
                    B.Union(item);
                foreach (var item in lines)
                    B.Union(item.BoundingBox);
                foreach (var item in curves)
                    B.Union(item.GetBoundingBox(true));
                foreach (var item in meshes)
                    B.Union(item.GetBoundingBox(true));
                foreach (var item in surfes)
                    B.Union(item.GetBoundingBox(true));
                foreach (var item in twisteds)
                    B.Union(new BoundingBox(item));
                return B;
            }
        }

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            base.DrawViewportMeshes(args);
            foreach (var item in meshes)
                args.Display.DrawMeshShaded(item, args.ShadeMaterial);
            // Surfaces are drawn in this pass, as isocurves in the same colour as the wires.
            surfes.ForEach(i => args.Display.DrawSurface(i, Color.DarkRed, 1));
        }
        protected override Bitmap Icon => Properties.Resources.f_transform;
        public override Guid ComponentGuid => new Guid("aaadfd74-bb86-4b9f-8c77-0c40b9856d25");
    }
}
