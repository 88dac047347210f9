/*
 * Outputs line segments from each point of the previous solve's list to the point at the same
 * index in the current list. The previous list is stored in _b at the end of each solve. The first
 * solve therefore outputs nothing, and later solves pair points up to the shorter of the two
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry;

namespace Heteroptera.Components.Streaming.E
{
    public class Particle_Trailer : Heteroptera_Component
    {
        /// <summary>
        /// Point list from the previous solve; null before the first one.
        /// </summary>
        private List<Point3d> _b;

        public Particle_Trailer()
            : base("Trailer",
                   "Generate a set of lines from each point of the current list to their peers from the previous list of points"){}

        protected override Bitmap Icon => Heteroptera.Properties.Resources.Trailer;

        public override Guid ComponentGuid => new Guid("{ef2ee297-cadc-41a4-a239-14adffb129f5}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Set of Points", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_LineParam("Lines", "L", "Trail of each point", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            List<Point3d> nt = new List<Point3d>();
            da.GetDataList(0, nt);
            if (_b is not null)
            {
                // Example: 5 previous points and 3 current ones give 3 lines; the extra points are
                // left unmatched.
                int c = Math.Min(nt.Count, _b.Count);
                List<Line> lines = new List<Line>();
                for (int i = 0; i < c; i++)
                    lines.Add(new Line(_b[i], nt[i]));
                da.SetDataList(0, lines);
            }

            // Stored on every solve, including the first, so the next solve has start points.
            _b = nt;
        }
    }
}
