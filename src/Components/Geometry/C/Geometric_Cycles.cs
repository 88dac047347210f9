/*
 * Reads a list of curves and returns, as a list, whatever region curves the kernel's CurveNet
 * produces from them through getRegion.
 */
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.Topology;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Heteroptera.Components.Geometry.C
{
    /// <summary>
    /// Wraps the kernel's CurveNet to turn a curve network into closed region curves.
    /// </summary>
    public class Geometric_Cycles : Heteroptera_Component
    {
        public Geometric_Cycles()
            : base("GeoCycle",
                  "Create Cycles from a list of curves") { }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.geo_region;
        public override Guid ComponentGuid => new Guid("{16362dda-b3cb-4e17-aab5-9ed839601ba4}");
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C", "Curve to get regions from", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_CurveParam("Regions", "R", "Regions calculated from input curves", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var crvs = new List<Curve>();
            // The return value is not checked, so an empty input list still builds a CurveNet.
            DA.GetDataList(0, crvs);
            // The active document's absolute tolerance is handed to CurveNet together with the
            // curves.
            var geo_cycle = new CurveNet(crvs, GH_Component.DocumentTolerance());
            DA.SetDataList(0, geo_cycle.getRegion());
        }
    }
}
