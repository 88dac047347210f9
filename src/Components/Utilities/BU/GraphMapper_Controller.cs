/*
 * Pushes input and output ranges and a shape curve into every graph mapper wired into the first
 * input, then expires those mappers so they recompute with the new settings. The mappers are found
 * from that input's sources before each solve, and its data is never read. Its parameter type
 * ignores expiry, so the mappers' recompute does not come back and expire this component.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Components.Vectors.A_Vectors;
using System;
using System.Linq;


using Rhino.Geometry;
using Grasshopper.Kernel.Graphs;
using Heteroptera.Components.Maths.B;

namespace Heteroptera.Components.Utilities.BU
{
    public class GraphMapper_Controller : Heteroptera_Component
    {

        public GraphMapper_Controller()
          : base("", "Controlling Interval, Decimal-Number and the number of sliders in a GenePool")
        {
        }
        /// <summary>
        /// Graph mappers wired to input 0. The list is refreshed in BeforeSolveInstance and used in
        /// SolveInstance.
        /// </summary>
        GH_GraphMapper[] _k;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Used only to find connected sources. The objects passed through it are not read.
            pManager.AddParameter(new inactivevparam(), "<Graph Mapper", "<", "input jack \n(Connect a GenePool here to control it) ", GH_ParamAccess.list);
            pManager.AddIntervalParameter("Input Range", "I", "The domain of sliders", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Output Range", "O", "The domain of sliders", GH_ParamAccess.item);
            pManager.AddCurveParameter("Decimal", "D", "Decimal place for sliders' change", GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {

        }
        protected override void BeforeSolveInstance()
        {
            // Only sources that are GH_GraphMapper are controlled; any other source is skipped.
            _k = Params.Input[0].Sources.OfType<GH_GraphMapper>().ToArray();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Interval ii = new Interval(), oi = new Interval();
            Curve curv =null;

            // GetData returns false when an optional input has no data, so an unconnected range
            // leaves the mappers' bounds as they were.
            var m1=DA.GetData(1, ref ii);
            var m2= DA.GetData(2, ref oi);
            DA.GetData(3, ref curv);

            foreach (var k in _k)
            {
                var gr = k.Container;
                if (m1)
                {
                    gr.X0 = ii.T0; gr.X1 = ii.T1;
                }
                if (m2)
                {
                    gr.Y0 = oi.T0; gr.Y1 = oi.T1;
                }
                if (curv != null)
                {
                    // Normalizes a copy into the unit square. It is projected to the XY plane if
                    // needed, moved so the box's minimum corner sits at the origin, then scaled by
                    // the box size. For example, a box from (2,1) to (6,3) moves by (-2,-1) and
                    // scales by 0.25 in X and 0.5 in Y, ending at (0,0)-(1,1).
                    curv = curv.DuplicateCurve();
                    if (!curv.IsInPlane(Plane.WorldXY))
                    {
                        curv.Transform(Transform.PlanarProjection(Plane.WorldXY));
                    }
                    var bb = curv.GetBoundingBox(true);
                    var vv = new Vector3d(bb.Corner(true, true, true));                    
                    curv.Translate(-vv);                    
                    var diag = bb.Diagonal;
                    var t = Transform.Scale(Plane.WorldXY, 1.0 / diag.X, 1.0 / diag.Y, 1);
                    curv.Transform(t);
                    gr.Graph = new Mapper_curve(curv);

                    

                }
            }
            // Expiring here, after every setting is written, recomputes each mapper once with all
            // changes in place.
            foreach (var k in _k)
            {
                k.ExpireSolution(true);
            }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.GraphController;

        public override Guid ComponentGuid => new Guid("5b21fc0d-18a2-45aa-bf2f-5bce28f35d58");
        public class inactivevparam : Param_GenericObject
        {
            /// <summary>
            /// Ignoring expiry keeps this input from expiring the component when a connected mapper
            /// recomputes.
            /// </summary>
            public override void ExpireSolution(bool recompute) { }
        }
    }
}
