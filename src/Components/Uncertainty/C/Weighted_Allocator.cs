/*
 * Sends each data item to one branch, chosen at random with the odds given by the chance list.
 * Branch numbers are indices into that list, and branches that receive no item are absent.
 * Heterotools.Sumerdoms prepares the chances once, then Heterotools.Domfinder maps one uniform
 * draw per item to a branch. The default chances are 1, 7 and 2.5, and the default seed is 19.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Uncertainty.C
{
    public class Weighted_Allocator:Heteroptera_Component
    {
        public Weighted_Allocator():base("Chance","Randomly Allocates Items to different branches by defining the chance of each branch. so each item tends to belong to the branch with a higher chance"){}

        protected override Bitmap Icon => Resources.Random_Aloocator;
        public override Guid ComponentGuid => new Guid("{1c651cc5-ba61-45c5-98a0-85bf33f046df}");
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data items to get distributed", GH_ParamAccess.list);
            pManager.AddNumberParameter("Chance List", "C", "List of numbers that define the chance of each branch", GH_ParamAccess.list, new List<double> { 1, 7, 2.5 });
            pManager.AddIntegerParameter("Seed", "S", "Seed of the chance", GH_ParamAccess.item, 19);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Data Tree","D","The tree of data",GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var tree = new GH_Structure<IGH_Goo>();
            var ll = new List<IGH_Goo>();
            var chances = new List<double>();
            var seed = 0;
            da.GetDataList(0,ll);
            da.GetDataList(1,chances);
            da.GetData(2,ref seed);
            // A new generator built from the seed on every solve makes the same inputs always
            // produce the same tree.
            var rnd = new Random(seed);
            GH_Path path;
            var subs = Heterotools.Sumerdoms(chances);
            foreach (var item in ll)
            {
                // One draw in [0,1) per item, looked up against the prepared chances to select the
                // branch path.
                path = new GH_Path(Heterotools.Domfinder(subs,rnd.NextDouble()));
                tree.EnsurePath(path);
                tree.Append(item, path);
            }
            da.SetDataTree(0,tree);
        }
    }
}
