/*
 * Solves a travelling-salesman tour over a set of points with an ant-colony search. It outputs the
 * tour as a polyline, its length, the ordered point indices, a connection tree and the separate
 * segment lines. The points and search settings go to AntColony, whose Run returns the visiting
 * order from the start index. Every output is then derived from that one index array.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Networks.D_Search
{
    public class Travelling_Salesman_Problem : Heteroptera_Component
    {
        public Travelling_Salesman_Problem() : base("TSP", "Solves TSP within the given network with ant-colonies algorithm. It finds the optimum Path s which visits every node")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Point list from which to generate an incident network", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Start", "", "The index of the starting point", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Ants", "", "The number of Ants(agents)", GH_ParamAccess.item, 5);
            pManager.AddIntegerParameter("Iteration", "", "Cost (Distance) per connection", GH_ParamAccess.item, 10);

            pManager.AddNumberParameter("Decay", "", "Decay factor of pheromones per iteration ", GH_ParamAccess.item, 0.7);
            pManager.AddNumberParameter("Alpha", "", "The power by which the values of segments would affect the attractiveness of selectable nodes", GH_ParamAccess.item, 2.5);
            pManager.AddNumberParameter("Beta", "", "The power by which shorter segments (with  lower cost) gain values", GH_ParamAccess.item, 7.5);
            pManager.AddIntegerParameter("Seed", "", "Random Seed", GH_ParamAccess.item, 8);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_CurveParam("Path", "P", "The optimum path");
            pManager.Register_DoubleParam("Length", "L", "The accumulative length of segments the path");

            pManager.Register_IntegerParam("Path", "P", "The optimum result path", GH_ParamAccess.list);
            pManager.RegisterParam(ParamTopo.Param_EN());
            pManager.Register_LineParam("Lines", "L", "MST Network lines", GH_ParamAccess.list);
            // The segment lines output is hidden from the viewport preview.
            pManager.HideParameter(4);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Point3d> Ptss = new List<Point3d>();
            Ptss = new List<Point3d>();
            _ = DA.GetDataList(0, Ptss);

            // These initial values remain only if an input yields nothing; normally the registered
            // defaults (decay 0.7, alpha 2.5, beta 7.5) arrive through GetData.
            int iterations = 10;
            int ants = 5;
            int start = 0;

            _ = DA.GetData(1, ref start);
            _ = DA.GetData(2, ref ants);
            _ = DA.GetData(3, ref iterations);
            double decay = 0.5;
            double alpha = 1;
            double beta = 2;
            _ = DA.GetData(4, ref decay);
            _ = DA.GetData(5, ref alpha);
            _ = DA.GetData(6, ref beta);

            int seed = 8;
            _ = DA.GetData(7, ref seed);

            // The colony receives the decay, alpha, beta and seed settings at construction. Run
            // then takes the start index, the number of iterations and the number of ants.
            AntColony AC = new AntColony(Ptss.ToArray(), decay, alpha, beta, seed);
            int[] path = AC.Run(start, iterations, ants);

            // Path entries index into Ptss, so the polyline visits the points in tour order, and
            // its length is the summed segment length.
            Polyline final = new Polyline(path.Select(i => Ptss[i]));
            DA.SetData(0, final);
            DA.SetData(1, final.Length);

            // Each consecutive pair of the path becomes one connection branch {iteration;i}, so n
            // path nodes give n-1 connections.
            Grasshopper.DataTree<int> cosss = new Grasshopper.DataTree<int>();
            for (int i = 0; i < (path.Length - 1); i++)
            {
                // For a path [0,3,1] in iteration 2 this gives branch {2;0} = [0,3] and branch
                // {2;1} = [3,1].
                cosss.AddRange(new int[] { path[i], path[i + 1] }, new Grasshopper.Kernel.Data.GH_Path(DA.Iteration, i));
            }
            DA.SetDataList(2, path);
            DA.SetDataTree(3, cosss);
            // GetSegments yields one line per consecutive point pair, matching the branches of the
            // connection tree.
            DA.SetDataList(4, final.GetSegments());

        }
        protected override Bitmap Icon => Resources.AntColony;

        public override Guid ComponentGuid => new Guid("352ee824-6d27-4818-b9d7-4eb3d9ec40b6");
    }

}
