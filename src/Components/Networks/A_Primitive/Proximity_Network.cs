/*
 * Grasshopper component that joins points whose distance lies in a domain, with a cap on
 * connections per point. The method comes from the context menu and is stored under "method": "B"
 * tests every pair, "R" queries a point tree, and "K" builds a count-based network and filters its
 * edges by length. SolveInstance keeps the data access and the points in fields so that export can
 * write all three outputs.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Topology;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting;
using System.Windows.Forms;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Rhino;
using static Rhino.Render.ChangeQueue.Light;

namespace Heteroptera.Components.Networks.A_Primitive
{
	public class Proximity_Network : Heteroptera_Component
	{
		/// <summary>
		/// Set at the start of each SolveInstance and read by export, so export works only inside a
		/// solve.
		/// </summary>
		IGH_DataAccess da;
		List<Point3d> p = new List<Point3d>();

		public Proximity_Network() :
			base("ProxyNet", "Extract Proximity Network out of a list of points.")
		{ }

		protected override System.Drawing.Bitmap Icon => Properties.Resources.proxy;

		public override Guid ComponentGuid => new Guid("{8b05233a-b681-40b2-8b83-51b2cdd459c5}");

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddPointParameter("Points", "P", "Point list from which to generate an incident network", GH_ParamAccess.list);
			pManager.AddIntervalParameter("Distance", "d", "Optional searching distance domain to make connection within", GH_ParamAccess.item);
			pManager.AddIntegerParameter("Number", "n", "Optional maximum number of connections for each node", GH_ParamAccess.item);
			pManager[1].Optional = true;
			pManager[2].Optional = true;
		}

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(ParamTopo.Param_NN());
            pManager.RegisterParam(ParamTopo.Param_EN());
            pManager.Register_LineParam("Lines", "L", "Network lines", GH_ParamAccess.list);
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            string mode = GetValue("method", "B");
            Menu_AppendItem(menu, "Brute-Forced Method", swticher, true, mode == "B");
            Menu_AppendItem(menu, "R-Tree Method", swticher, true, mode == "R");
            Menu_AppendItem(menu, "KD Tree Method", swticher, true, mode == "K");

        }
        /// <summary>
        /// The first character of the clicked item's text becomes the mode: "Brute-Forced Method"
        /// gives "B", "R-Tree Method" gives "R" and "KD Tree Method" gives "K".
        /// </summary>
        void swticher(object sender, EventArgs e)
        {
            RecordUndoEvent("Method Mode Switch");
            SetValue("method", sender.ToString()[0].ToString());
            ExpireSolution(true);
        }
        void export(GraphNet nc)
        {
            var path = da.ParameterTargetPath(0);
            da.SetDataList(2, nc.GetLines(p));
            da.SetDataTree(0, nc.Topology.ToTree(path));
            da.SetDataTree(1, nc.Topology_Edge_Node.ToCTree(path));
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            da = DA;
            p = new List<Point3d>();
            Interval d = Interval.Unset;
            string mode = GetValue("method", "B");
            Message = mode switch
            {
                "R" => "R-Tree",
                "K" => "B+Tree",
                _ => "Brute-Forced"
            };

                int n = 0;
            DA.GetDataList(0, p);
            // Both flags are true when the input is missing, not when it is present.
            var index = !DA.GetData(2, ref n);
            var distance = !DA.GetData(1, ref d);
            // A missing count is a limit of 40, in every mode.
            if (index) n = 40;
            // With neither a distance nor a count, no outputs are set.
            if (index && distance) return;
            // Tree modes connect by count alone when the distance is missing. When the count is
            // missing and the domain runs from zero or below to a positive maximum, they connect
            // by that maximum distance. For example, d = [0,5] with no count uses distance 5,
            // while d = [1,5] falls through with n = 40.
            if (mode != "B")
            {
                if (distance) 
                {
                    export(GraphNet.FromProximity(p, n));
                    return; 
                }
                    if (index && d.Min <= 0 && d.Max > 0)
                {
                    export(GraphNet.FromProximity(p, d.Max));
                    return;
                }
            }
            
            var nc = mode switch
            {
                "R" => RtreeMode(p, d, n),
                "K" => BTreeMode(p, d, n),
                _ => BrutMode(p, d, n),
            };
            export(nc);
        }
        GraphNet BTreeMode(List<Point3d> p, Interval d, int n)
        {
            // Edges come from the count-based network, and only those with a length inside d are
            // kept; d is set here because a missing distance has already returned above.
            var nc = GraphNet.FromProximity(p, n);
            nc.SetLengths(p);
            return new GraphNet(nc.Topology_Edge_Node.Where(i => d.IncludesParameter(i.Len)).ToList(), p.Count);
        }
        GraphNet BrutMode(List<Point3d> p, Interval d, int n) 
        {
            if (n < 0) n = 40;
            // A missing domain becomes zero to a fifth of the bounding box diagonal, so a diagonal
            // of 50 gives [0,10].
            if (d == Interval.Unset) d = new Interval(0, new BoundingBox(p).Diagonal.Length / 5);
            var lines = new List<TC>();
            var c = p.Count;
            for (int i = 0; i < c - 1; i++) for (int j = i + 1; j < c; j++) 
            {
                    var dis = p[i].DistanceTo(p[j]);
                    if (d.IncludesParameter(dis))
                        lines.Add(new TC(-1, i, j) { Len = dis });
                }
            // Shortest edges come first, so they claim the per-point slots before longer ones.
            lines.Sort((TC x, TC y) => x.Len.CompareTo(y.Len));
            var range = new int[p.Count];
            // An edge is dropped once either end already has n edges, and n = 0 keeps all of them.
            // With n = 1 and AB the shortest of three points, AB stays while AC and BC both drop.
            if (n > 0) 
            {
                lines = lines.Where(i =>
                {
                    if (range[i.A] == n || range[i.B] == n) return false;
                    range[i.A]++;
                    range[i.B]++;
                    return true;
                }).ToList();
            }
            return new GraphNet(lines, p.Count);
        }
        GraphNet RtreeMode(List<Point3d> p, Interval d, int n)
        {
            var l = new Node3List(p);
            var t = l.CreateTree(1, true, 10);
            var rs = new List<TC>();
            for (int i = 0; i < p.Count - 1; i++)
            {
                // Each point's neighbours are searched in the tree with d's bounds and a count of
                // n + 1, and each found index becomes an edge from i.
                var node = new Node3Proximity(l[i], i + 1, n + 1, d.Min, d.Max);
                t.SolveProximity(node);
                rs.AddRange(node.IndexList.Select(u => new TC(-1, i, u)));
            }
            return new GraphNet(rs, p.Count);
        }
    }
}
