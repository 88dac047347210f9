/*
 * Grasshopper component that turns a list of input curves into the closed regions they enclose on
 * the world XY plane. Rhino computes the regions, and their boundary curves come out as one flat
 * list.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Heteroptera.Kernel.Assets;
using System.Linq;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Geometry.C
{
    public class Find_Regions : Heteroptera_Component
    {
        public Find_Regions()
            : base("GeoRegion", "Create Regions from a list of curves")
        {

        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.geo_region; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{16362dda-b3cb-4e17-aab5-9ed839601ba4}"); }
        }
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
            List<Curve> InputCurves = new List<Curve>();
            DA.GetDataList(0, InputCurves);
            GeometricRegion GR = new GeometricRegion(InputCurves);
            // An empty point list and false are passed, and the tolerance comes from the active
            // document, so curves within that distance are treated as touching.
            CurveBooleanRegions RC = Curve.CreateBooleanRegions(InputCurves, Plane.WorldXY, new List<Point3d>(), false, GH_Component.DocumentTolerance());
            // A region can have several boundary curves, such as an outer loop plus holes.
            // SelectMany concatenates them in region order, so if region 0 has two curves and
            // region 1 has one, the output holds three curves and the grouping by region is lost.
            List<Curve> RegionCurves = Enumerable.Range(0, RC.RegionCount).SelectMany(i => RC.RegionCurves(i)).ToList();
            DA.SetDataList(0, RegionCurves);
        }
    }
}
