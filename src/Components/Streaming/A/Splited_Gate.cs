/*
 * When the gate input is true, sends its data tree into a separate generic parameter on the canvas
 * instead of through an output of its own. The receiver is looked up by the guid field and created
 * beside the component when the lookup fails. Its persistent data is then replaced with the input
 * tree, branch by branch, and it is expired so it re-solves.
 */
using System;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using Rhino.Geometry;

namespace Heteroptera.Components.Streaming.A;

public class Splited_Gate : Heteroptera_Component
{
    Guid guid = Guid.Empty;
    public Splited_Gate () : base("Spited_Gate", "Controls the flow of data through a receiver" ){}
    
    
    Param_GenericObject FindReceiver()
    {
        // If the lookup returns null, a new receiver is created and its guid replaces the stored
        // one, so later solutions reuse it.
        return (Param_GenericObject)Instances.ActiveCanvas.Document.FindObject(guid, true) ?? CreateReceiver();
    }
    
    Param_GenericObject CreateReceiver()
    {
        var doc = new Param_GenericObject();
        doc.CreateAttributes();
        // The receiver is placed 70 units to the right of this component's pivot.
        doc.Attributes.Pivot =  Attributes.Pivot + new System.Drawing.SizeF(70, 0);
        Instances.ActiveCanvas.Document.AddObject(doc, false, int.MaxValue);
        guid = doc.InstanceGuid;
        return doc;
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {

        pManager.AddGenericParameter("Data", "D", "Data to pass", GH_ParamAccess.tree);
        pManager.AddBooleanParameter("Gate", "G", "Passing Gate", GH_ParamAccess.item, false);
        pManager[0].Optional = true;

    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // Only the first iteration acts, so the tree is written once per solution.
        if (DA.Iteration > 0)
        {
            return;
        }

        var data = new GH_Structure<IGH_Goo>();

        var a = false;

        // A false gate, a missing gate value or a failed tree read leaves the receiver's data
        // unchanged.
        if (!DA.GetData(1, ref a) || !a || !DA.GetDataTree(0, out data))
        {
            return;
        }

        var receiver = FindReceiver();

        receiver.PersistentData.Clear();

        for (int i = 0; i < data.Branches.Count; i++)
        {
            // Each branch keeps its path, and each item is wrapped in a GH_ObjectWrapper.
            receiver.PersistentData.AppendRange(data.Branches[i].Select(s => new GH_ObjectWrapper(s)),data.Paths[i]);
        }

        receiver.ExpireSolution(true);
    }

    protected override System.Drawing.Bitmap Icon => Resources.SplitGate;

    public override Guid ComponentGuid => new Guid("99ED6506-9378-4A8D-9162-08B1DC1A73DD");
}
