/*
 * Projects curves onto a best-fit plane found from their NURBS control points and reports each
 * plane with the fit's maximum deviation. Two stored values drive the mode. "forall" picks one
 * shared plane for every curve instead of one plane per curve. "referenceAll" decides whether that
 * shared plane is fitted to the first curve only (0) or to the control points of all curves (1).
 * The context menu writes these values, records an undo step and re-solves. Each plane's origin is
 * moved to the bounding-box centre of a projected curve so that it sits on the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;
using Heteroptera.Components.Vectors.A_Vectors;
using System.Linq;

namespace Heteroptera.Components.Geometry.A
{
    public class Planarize_Curve : Heteroptera_Component
    {
        public Planarize_Curve()
          : base("CPL", "Planarizing  a curve Once working with multiple Curves: you can Right-click to choose the " +
              "\"ForAll\" option if desire to Planarize  all curves Based on the same Plane.\nBelow it, You can find two different options to define" +
              " this single plane ( Based on the first/ Average)")
        {

        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Planar_Curve;

        public override Guid ComponentGuid => new Guid("{cc820e4c-a146-4e68-81d0-e6ff3ef3dbeb}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // The toggle's check mark mirrors the stored "forall" value, which defaults to off.
            var FAMO = Menu_AppendItem(menu, "For All", Lingoba, true, GetValue("forall", false));
            FAMO.ToolTipText = "Center of all input geometries";
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // Both reference choices are greyed out unless For All is on, and a check mark appears
            // only when For All is on and the stored index matches that item.
            GH_DocumentObject.Menu_AppendItem(menu, "Base on First", Menu_Clicked, GetValue("forall", false), GetValue("forall", false) && GetValue("referenceAll", 0) == 0);
            GH_DocumentObject.Menu_AppendItem(menu, "Average", Menu_Clicked, GetValue("forall", false), GetValue("forall", false) && GetValue("referenceAll", 0) == 1);

        }
        public void Lingoba(object sender, EventArgs e)
        {
            RecordUndoEvent("Enabled Changed");
            // The flag is flipped rather than set, so each click alternates between shared and
            // per-curve planes.
            SetValue("forall", !GetValue("forall", false));
            ExpireSolution(true);

        }
        void Menu_Clicked(Object sender, EventArgs e)
        {

            RecordUndoEvent("reference mode");
            // The clicked item's text selects the mode, so these case labels must equal the menu
            // texts above. Any other text leaves the stored value unchanged.
            switch (sender.ToString())
            {
                case "Base on First":
                    SetValue("referenceAll", 0);
                    break;
                case "Average":
                    SetValue("referenceAll", 1);
                    break;

            }
            ExpireSolution(true);
        }
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to planarize", GH_ParamAccess.list);

        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_CurveParam("Planar curve", "C", "Planarized Curve", GH_ParamAccess.list);
            pManager.Register_PlaneParam("Plane", "P", "Nearest plane to the curve", GH_ParamAccess.list);
            pManager.Register_DoubleParam("Deviation ", "D", "Maximum deviation", GH_ParamAccess.list);
        }
        /// <summary>
        /// Does the real data processing for this component.
        /// </summary>
        /// <param name="da">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess da)
        {
            var crvs = new List<Curve>();
            var out_crvs = new List<Curve>();
            var out_plane = new List<Plane>();
            var out_dev = new List<double>();

            // Nothing is set on the outputs when no curves arrive.
            if (da.GetDataList(0, crvs))
            {
                List<Point3d> pts = new List<Point3d>();
                Plane pln = new Plane();
                if (GetValue("forall", false))
                {
                    // Mode 0 fits only the first curve's control points. Mode 1 gathers the
                    // control points of every curve, so a curve with more control points weighs
                    // more in the fit.
                    if (GetValue("referenceAll", 0) == 0)
                    {
                        pts = crvs[0].ToNurbsCurve().Points.Select(p => p.Location).ToList();
                    }
                    else
                    {
                        foreach (var item in crvs)
                        {
                            var crv = item.ToNurbsCurve();
                            pts.AddRange(crv.Points.Select(p => p.Location));

                        }
                    }

                    double dev = 0;
                    // Too few points (a line) fit no plane; the first curve's own plane, any
                    // plane through it for a line, is taken instead.
                    var gotplane = Plane.FitPlaneToPoints(pts, out pln, out dev);
                    if (!pln.IsValid) crvs[0].TryGetPlane(out pln);
                    // The projection moves points along the plane normal onto the plane, so every
                    // output curve lies in pln.
                    var transform = Transform.PlanarProjection(pln);
                    foreach (var item in crvs)
                    {
                        // Transform changes a curve in place, so a copy of each input curve is
                        // projected.
                        var crv = item.DuplicateCurve(); crv.Transform(transform);
                        out_crvs.Add(crv);
                    }


                    // In shared mode, one plane and one deviation are output however many curves
                    // come in, and the plane's origin is the centre of the first projected curve.
                    // Three curves give three curves, one plane and one deviation.
                    pln.Origin = out_crvs[0].GetBoundingBox(false).Center;
                    out_plane.Add(pln);

                    out_dev.Add(dev);
                }
                else
                {
                    // Per-curve mode keeps the three outputs aligned: item i of each list belongs
                    // to input curve i.
                    foreach (var item in crvs)
                    {
                        pts = item.ToNurbsCurve().Points.Select(p => p.Location).ToList();

                        double dev = 0;
                        var gotplane = Plane.FitPlaneToPoints(pts, out pln, out dev);
                        // Same fallback as in shared mode, but using this curve's own plane.
                        if (!pln.IsValid) item.TryGetPlane(out pln);
                        var transform = Transform.PlanarProjection(pln);

                        var crv = item.DuplicateCurve();
                        crv.Transform(transform);
                        pln.Origin = crv.GetBoundingBox(false).Center;
                        out_plane.Add(pln);

                        out_dev.Add(dev);

                        out_crvs.Add(crv);

                    }

                }




                da.SetDataList(0, out_crvs);
                da.SetDataList(1, out_plane);
                da.SetDataList(2, out_dev);

            }

        }

    }
}
