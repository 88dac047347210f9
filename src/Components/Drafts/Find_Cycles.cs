/*
 * Reads a flat list of curves and hands them, together with the current document tolerance, to a
 * CurveNet. It then publishes four views of that one net: its regions, its segment bank, its point
 * set, and a goo carrying the whole net for later components. All the geometric work happens
 * inside CurveNet, and this component only moves data in and out of it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Topology;
using Rhino.Geometry;

namespace Heteroptera.Components.Drafts
{
    public class Find_Cycles : Heteroptera_Component
    {
        /// <summary>
        /// Refreshed from the document tolerance at the start of every solve, so a change of
        /// tolerance takes effect on the next solve.
        /// </summary>
        double tol;
        public Find_Cycles()
          : base("Cycle", "Create Cycles from a list of curves")
        {
        }

        protected override Bitmap Icon => Properties.Resources.geo_region;

        public override Guid ComponentGuid => new Guid("{2F4C5017-B987-4635-A9AC-D9F1AD2B7FDC}");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C", "Curve to get regions from", GH_ParamAccess.list);

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_CurveParam("Regions", "R", "Regions calculated from input curves", GH_ParamAccess.list);
            pManager.Register_CurveParam("Segments", "S", "Regions calculated from input curves", GH_ParamAccess.list);
            pManager.Register_PointParam("Points", "P", "Regions calculated from input curves", GH_ParamAccess.list);
            // The fourth output is the net itself, the parameter that the CycleGoo built at the
            // end of SolveInstance is set into.
            pManager.RegisterParam(new Networks.E.Param_DualNet(), "Regions", "R",
                 "Regions calculated from input curves");
        }

        /// <summary>
        /// Does the real data processing for this component.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            tol = GH_Component.DocumentTolerance();
            List<Curve> crvs = new List<Curve>();
            DA.GetDataList(0, crvs);
            CurveNet CN = new CurveNet(crvs, tol);
            DA.SetDataList(0, CN.getRegion());
            DA.SetDataList(1, CN.SegmentBank);
            DA.SetDataList(2, CN.PointSet);
            // The same CurveNet instance that produced the three lists above is passed into the
            // goo.
            DA.SetData(3, new Networks.E.CycleGoo(CN));
        }

    }
}
