/*
 * Builds a data tree with one empty branch for each given path and keeps the paths in input order.
 * EnsurePath adds a branch only if its path is not there yet, so duplicate paths give a single
 * branch.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Utilities.AU
{
    public class Tools_EmptyStructure : Heteroptera_Component
    {
        public Tools_EmptyStructure()
          : base("O-Tree", "Create an empty tree structure out of a list of paths")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPathParameter("Paths", "P", "List of paths to make a tree based on", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Tree","T", "Empty Tree", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var paths = new List<GH_Path>();
            var tree = new GH_Structure<IGH_Goo>();
            DA.GetDataList(0, paths);
            paths.ForEach(i => tree.EnsurePath(i));
            DA.SetDataTree(0, tree);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.EmptyTree;
        public override Guid ComponentGuid => new Guid("d0827056-57f4-458f-9667-6bed4cfdbd71");
    }
}
