/*
 * Maps a normalized (u, v) pair to a point on a rectangle's plane by scaling each value into the
 * rectangle's X and Y extents.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo.Actions;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Heteroptera.Properties;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using Heteroptera.Kernel.UI;

namespace Heteroptera.Components.Geometry.A
{
    public class Evaluate_Rectangle : Heteroptera_Component
    {
        public Evaluate_Rectangle()
          : base("EvalRect", "Evaluate a rectangle at normalized{uv} parameter") { }
        protected override System.Drawing.Bitmap Icon => Resources.R_Eval;
        public override Guid ComponentGuid => new Guid("{d1263d7a-dde0-45e0-a11a-01122cda5808}");
        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangle", "R", "Domain of the grid", GH_ParamAccess.item, new Rectangle3d(Plane.WorldXY, 10, 6));
            pManager.AddNumberParameter("U", "U", "U Coordinate to evaluate", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("V", "V", "V Coordinate to evaluate", GH_ParamAccess.item, 0.5);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point at normalized{uv}", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess da)
        {
            var r = new Rectangle3d();
            var u = 0.0;
            var v = 0.0;
            da.GetData(0, ref r);
            da.GetData(1, ref u);
            da.GetData(2, ref v);
            var plane = r.Plane;
            // ParameterAt turns each normalized value into a plane coordinate along its interval,
            // and PointAt returns origin + x·XAxis + y·YAxis. Example: the default 10 by 6
            // rectangle on WorldXY with u = v = 0.5 gives x = 5 and y = 3, so the point is
            // (5,3,0). Values outside 0 to 1 are not clamped and give points beyond the
            // rectangle's edges.
            da.SetData(0, plane.PointAt(r.X.ParameterAt(u), r.Y.ParameterAt(v)));
        }
    }
}
