/*
 * Builds one hyper-index by packing a branch path and an item index into a GH_Internode. It runs
 * once per item-access iteration and does no other processing.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Params;
using Heteroptera.Properties;

namespace Heteroptera.Components.Networks.G_HyperTopology;

public class Construct_Hyper0Index : Heteroptera_Component
{
    public Construct_Hyper0Index (): base("HyperIndex", "Constructs a Hyper-Index. A Hyper-Index combines a [Path] and an [Index]. It is useful for identifying a specific node within a list of node lists or a node data tree." )
    {
       
    }

    protected override System.Drawing.Bitmap Icon => Resources.n_CreateNodeHhper;

    public override Guid ComponentGuid => new Guid("{6688bc47-6d95-4fb4-9e3a-db299e402901}");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddPathParameter("Path", "P", "Data tree branch path", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Item", "i", "Item index", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.RegisterParam(new Param_Internode(), "HyperIndex", "I", "Data tree hyper index", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
        // If GetData finds nothing it leaves these starting values as they are. A missing path
        // then gives an empty GH_Path, a missing index gives 0, and the output is still set.
        var p = new GH_Path();
        var i = 0;
        da.GetData(0, ref p);
        da.GetData(1, ref i);
        da.SetData(0, new GH_Internode(p, i));
    }
}
