/*
 * Groups 2D lines that share an axis within a tolerance, leaving the axis grouping to RayPack and
 * writing both the lines and their input indices as trees. Without the Overlapping option, each
 * axis group becomes one branch. With it, each axis group is split further into sets of lines
 * joined by chains of overlaps. Each Ray's parent field serves as its set's index into a list of
 * sets shared across all axis groups.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Heteroptera.Components.Geometry.A
{
    public class Group_By_Axis : Heteroptera_Component
    {
        public Group_By_Axis()
          : base("AxisGroup", "Group a list of 2d lines by their own axis")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Lines for grouping", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "T", "Deviation tolerance", GH_ParamAccess.item, 0.1);
            pManager.AddBooleanParameter("Overlapping", "O", "If true, the lines must overlap to be considered part of the same group", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_LineParam("Lines", "L", "Lines grouped by own axis", GH_ParamAccess.tree);
            pManager.Register_IntegerParam("Indices", "i", "Lines indices grouped by own axis", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var tor = 0.1;
            var ll = new List<GH_Line>();
            DA.GetDataList(0, ll);
            DA.GetData(1, ref tor);
            bool semiconet = false;
            DA.GetData(2, ref semiconet);

            // Each Ray's index is its position in the input list, so ll[u] maps it back to the
            // original line.
            var groups = new RayPack(ll.Select(i => i.Value).ToList(), tor).Groups;
            var tree = new DataTree<GH_Line>();
            var indt = new DataTree<int>();
            var pth = DA.ParameterTargetPath(0);
            if (semiconet)
            {
                var gttt = new List<List<Ray>>();

                for (int i = 0; i < groups.Count; i++)
                {
                    var gp = groups[i];
                    // Sets from every axis group are appended to gttt, so first marks where this
                    // group's sets begin.
                    var first = gttt.Count;
                    for (int j = 0; j < gp.Count; j++)
                    {
                        var ray = gp[j];
                        // A parent of -1 means the ray is in no set yet, so it opens a new set at
                        // the next index.
                        if (ray.parent == -1)
                        {
                            ray.parent = gttt.Count;
                            gttt.Add(new List<Ray>() { ray });
                        }
                        var lisp = gttt[ray.parent];
                        for (int m = j + 1; m < gp.Count; m++)
                        {
                            var rays = gp[m];
                            if (ray.Intelab(rays) && rays.parent != ray.parent)
                            {
                                // A later ray that overlaps joins this ray's set, bringing along
                                // the set it is already in, so each chain of overlaps ends in one set.
                                var joined = rays.parent == -1 ? new List<Ray>() { rays } : gttt[rays.parent];
                                joined.ForEach(u => u.parent = ray.parent);
                                lisp.AddRange(joined);
                                // Emptying the absorbed list leaves its slot in gttt, so the
                                // parent indices of other sets stay valid; empty slots are
                                // filtered out below.
                                joined.Clear();
                            }
                        }
                    }
                    // Each set of this axis is written once, in index order, as {i;0}, {i;1}...
                    var sets = gttt.Skip(first).Where(s => s.Count > 0).ToList();
                    for (int k = 0; k < sets.Count; k++)
                    {
                        var ptth = pth.AppendElement(i).AppendElement(k);
                        var inxs = sets[k].Select(u => u.index).OrderBy(u => u).ToList();
                        indt.AddRange(inxs, ptth);
                        tree.AddRange(inxs.Select(u => ll[u]), ptth);
                    }
                }
            }
            else
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    var group = groups[i];
                    var ptth = pth.AppendElement(i);
                    // Without Overlapping, the indices keep the order in which RayPack returns
                    // them.
                    var inxs = group.Select(u => u.index).ToList();
                    indt.AddRange(inxs, ptth);
                    tree.AddRange(inxs.Select(u => ll[u]), ptth);
                }
            }
            DA.SetDataTree(0, tree);
            DA.SetDataTree(1, indt);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.aligncheck;
        public override Guid ComponentGuid => new Guid("{23aa9ff3-bbec-4583-af94-1175e520d72d}");
    }
}
