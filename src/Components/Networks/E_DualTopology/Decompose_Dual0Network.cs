/*
 * Reads one dual network (a GraphNet) and unpacks it into nine adjacency tables and a list of edge
 * types, each written as a tree branch for the current iteration. The tables run from node, edge
 * or cell to node, edge or cell. A "sift" flag, kept in the component's stored values and flipped
 * from the context menu, is passed only to the cell–cell table. Changing it recomputes the
 * solution. The outputs are filled by a running index, so their order must match the order in
 * which they are registered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Documentation;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Heteroptera.Components.Networks.E;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel;
using Heteroptera.Kernel.Params;
using Heteroptera.Kernel.Topology;
using Heteroptera.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Render.ChangeQueue;
using AttributeTable = System.Collections.Generic.Dictionary<string, object>;

namespace Heteroptera.Components.Networks.E_DualTopology;

/// <summary>
/// Has no inputs beyond the dual network and no state besides the stored "sift" value.
/// </summary>
public class Decompose_Dual0Network : Heteroptera_Component
{
    /// <inheritdoc />
    public Decompose_Dual0Network()
        : base("CellTopology", "Extract all features of a  dual topology") { }


    /// <inheritdoc />
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Param_DualNet());
    }

    /// <inheritdoc />
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        // Outputs go node-side first, then edge, then cell, each to node, edge, cell;
        // SolveInstance writes them with i++ in this same order, so a reorder here must be
        // repeated there.
        pManager.RegisterParam(ParamTopo.Param_NN());
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Node, ParamTopo.state.Edge));
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Node, ParamTopo.state.Cell));
        pManager.RegisterParam(ParamTopo.Param_EN());
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Edge, ParamTopo.state.Edge));
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Edge, ParamTopo.state.Cell));
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Node));
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Edge));
        pManager.RegisterParam(ParamTopo.Param_Topology(ParamTopo.state.Cell, ParamTopo.state.Cell));

        // Registered last, so it takes output index 9, right after the nine topology outputs.
        pManager.Register_StringParam("Edge Type", "T",
            "Edge Type:\n"
            + "  Utmost: (with no adjacent region)\n"
            + "  Exterior: (with just one adjacent region on one side)\n"
            + "  Interior: (between two regions) ", GH_ParamAccess.list);
    }    
        
    /// <summary>
    /// Append the component to Menu
    /// </summary>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
        base.AppendAdditionalMenuItems(menu);
        Menu_AppendSeparator(menu);
        // The check mark reads "sift" with a default of true, so a new component starts with
        // sifting on.
        Menu_AppendItem(menu ,"Sift RR", SiftSwitch, true , GetValue("sift",true)).ToolTipText =
            "Inserts '-1' for exterior region edges";
    }
        
    public void SiftSwitch(object sender, EventArgs e)
    {
        // The undo record is taken before the flip, so undoing restores the previous flag.
        RecordUndoEvent("Enabled Changed");
        SetValue("sift", !GetValue("sift",true));
        // Passing true recomputes at once, so the flag change shows up in the outputs.
        ExpireSolution(true);
    }

    /// <inheritdoc />
    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var graphNet = new GraphNet();
        DA.GetData(0, ref graphNet);
        var boo = GetValue("sift",true);
        Message = boo?"Sift Cells":"";
        var i = 0;
        // Called before any output is written because its two out values feed output 5 (edge–cell)
        // and the final edge-type list.
        var Topology_Cell_Edge = graphNet.Topology_Cell_Edge(out var edgeAttributable, out var typeAttributable);
        // Branch named by the iteration number, so repeated solves for several inputs land in
        // separate branches.
        var outpath = new GH_Path(DA.Iteration);
        DA.SetDataTree(i++,graphNet.Topology.ToTree(outpath));
        DA.SetDataTree(i++,graphNet.Topology_Node_Edge().ToTree(outpath));
        DA.SetDataTree(i++,graphNet.Topology_Node_Cell().ToTree(outpath));
        DA.SetDataTree(i++,graphNet.Topology_Edge_Node.ToCTree(new (outpath)));
        DA.SetDataTree(i++,graphNet.Topology_Edge_Edge().ToTree(outpath));
        DA.SetDataTree(i++,edgeAttributable.ToTree(outpath));
        DA.SetDataTree(i++,graphNet.Topology_Cell_Node().ToTree(outpath));
        DA.SetDataTree(i++,Topology_Cell_Edge.ToTree(outpath));
        // The only place the sift flag reaches the data.
        DA.SetDataTree(i++,graphNet.Topology_Cell_Cell(boo).ToTree(outpath));
        // Codes 0, 1 and 2 map to the three names in the output description; any other code
        // becomes "NAN", e.g. a type of 3 yields "NAN".
        DA.SetDataList(i++, typeAttributable.Select(i => i switch {0 =>"Utmost" ,1=>"Exterior",2=>"Interior", _=>"NAN"}), outpath.Indices.Last());
    }

    /// <inheritdoc />
    protected override Bitmap Icon => Resources.CellX;

    /// <inheritdoc />
    public override Guid ComponentGuid => new Guid("ab9bc57e-f301-4f23-a8e0-82f67dbbd1c0");
}
