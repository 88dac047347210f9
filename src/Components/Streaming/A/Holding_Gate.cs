/*
 * Copies the incoming tree to the output on every solution. Downstream recipients are expired only
 * when the input holds data whose first flattened item is non-null, so an empty or null input
 * updates the output without making later components recompute.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

// ReSharper disable PossibleMultipleEnumeration

namespace Heteroptera.Components.Streaming.A;

public class Holding_Gate : Heteroptera_Component
{
   

    public Holding_Gate() : base("Hold", "Replaces NULL items with the most recent valid data from the data history." )
    {
        
    }



    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        
        pManager.AddGenericParameter("Data", "D", "Streaming Data", GH_ParamAccess.tree);
        
        pManager[0].Optional = true;
        
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Data", "D", "Passed Data", GH_ParamAccess.tree);
    }

    GH_Structure<IGH_Goo> _d = new GH_Structure<IGH_Goo>();
    GH_Structure<IGH_Goo> _c = new GH_Structure<IGH_Goo>();

    protected override void SolveInstance(IGH_DataAccess da)
    {
       
        // Counts as empty when there is no tree, no items, or a null first item. Only the first
        // item is checked, so nulls further along do not count.
        var e = !da.GetDataTree(0,out  _d) || _d.IsEmpty || _d.DataCount == 0 || _d.FlattenData()[0] == null;


        _c = _d.ShallowDuplicate();
        
        da.SetDataTree(0, _c);
        
        if(e)return;

        foreach (var output in Params.Output[0].Recipients)
            output.ExpireSolution(true);

    }

    protected override void ExpireDownStreamObjects()
    {
        // Returning without calling the base implementation keeps ordinary expiration from
        // reaching the recipients.
        return;
    }

    protected override System.Drawing.Bitmap Icon => Resources.Hold;

    public override Guid ComponentGuid => new Guid("5785c4f3-f26c-41cb-8c03-903b227d7ee4");
}
