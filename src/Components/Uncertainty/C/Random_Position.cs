/*
 * Generates N points uniformly inside a rectangle's plane and, when Z is supplied, offsets each
 * one along the plane normal. Each point draws u and v in [0,1), maps them through the rectangle's
 * X and Y intervals and evaluates the plane. The raw (u, v) pairs go out as text, and offsets go
 * out only when Z is given. The generator persists between solves, is replaced by a new unseeded
 * one after every 101 solves, and is rebuilt from S on each solve that has a seed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Random_Position:Heteroptera_Component
    {
        /// <summary>
        /// Counts solves since the generator was last replaced by the periodic reset.
        /// </summary>
        private int counter;
        private Random rnd = new Random();

        public Random_Position():base("RNDPOS","Generate Random positions bounded by a rectangle, Z value Defines the Maximum possible distance for positions along the rectangle's normal direction."){}

        protected override Bitmap Icon => Resources.random_position;

        public override Guid ComponentGuid => new Guid("{6ab52d67-14ff-4bc4-8fe4-6046ddcdbab6}");
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangle","R","Rectangle as the bound for the positions",GH_ParamAccess.item,new Rectangle3d(Plane.WorldXY,5,10));
            pManager.AddIntegerParameter("Number","N","The number of generations",GH_ParamAccess.item,50);
            pManager.AddNumberParameter("Edge Offset (Optional)","Z","Maximum normal offset",GH_ParamAccess.item);
            pManager.AddIntegerParameter("Seed (Optional)","S","Optional generator seed",GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points","P","Random positions",GH_ParamAccess.list);
            pManager.Register_GenericParam("Normalized position","P","Normalized 2D positions",GH_ParamAccess.list);
            pManager.Register_DoubleParam("Distance","D","Distance from the base Plane",GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Starting from 0, the counter passes 100 on the 101st solve, which swaps in a fresh
            // unseeded generator and restarts the count.
            counter++;
            if (counter > 100)
            {
                rnd = new Random();
                counter = 0;
            }
            int seed=0;
            var rect=new Rectangle3d();
            var number = 0;
            var maxDist=0.0;
            var pts=new List<Point3d>();
            var normals=new List<string>();
            var distances=new List<double>();
            // Runs after the periodic reset, so a supplied seed always wins and seeded results
            // repeat.
            if(da.GetData(3,ref seed))
            {
                rnd=new Random(seed);
            }
            da.GetData(0,ref rect);
            da.GetData(1,ref number);
            // bOffset records whether Z was supplied. Without it, every offset is 0 and the
            // distance list stays empty.
            var bOffset=da.GetData(2,ref maxDist);
            var pl=rect.Plane;
            var xd=rect.X;
            var yd=rect.Y;
            for (var i = 0; i < number; i++)
            {
                var u=rnd.NextDouble();
                var v=rnd.NextDouble();
                // Offsets span [-Z/2, Z/2): with Z=4, a draw of 0.9 gives (0.4)*4 = 1.6.
                var d=bOffset?(rnd.NextDouble()-.5)*maxDist:0;
                if (bOffset)
                {
                    distances.Add(d);
                }
                // The normalized position is captured before mapping, as the text of a Point2d.
                normals.Add(new Point2d(u,v).ToString());
                // ParameterAt maps 0..1 onto the rectangle's side interval: for an X interval of 0
                // to 5, u=0.3 becomes 1.5.
                u = xd.ParameterAt(u);
                v = yd.ParameterAt(v);
                // Plane.PointAt adds u along the plane's X axis, v along its Y axis and d along
                // its normal.
                pts.Add(pl.PointAt(u,v,d));
            }
            da.SetDataList(0,pts);
            da.SetDataList(1,normals);
            da.SetDataList(2,distances);
        }

    }
}
