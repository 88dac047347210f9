/*
 * Gates a streaming data tree with a boolean switch under two menu modes plus a hold option. The
 * last passed tree is kept in _c between solutions. In Freeze mode a false switch keeps outputting
 * _c and expires nothing downstream. In Gate mode a false switch sets no output, and downstream
 * recipients are still expired. With Hold on, an empty input leaves _c unchanged and suppresses
 * expiration. ExpireDownStreamObjects is emptied, so the explicit expiration at the end of
 * SolveInstance alone decides what recomputes.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Streaming.A;

// ReSharper disable once InconsistentNaming
public class Stream_Freeze1Gate : Heteroptera_Component
{
    GH_Structure<IGH_Goo> _c = new GH_Structure<IGH_Goo>();
    GH_Structure<IGH_Goo> _d = new GH_Structure<IGH_Goo>();

    public Stream_Freeze1Gate() : base("Freeze/Gate",
        "Determines whether streaming data is allowed to pass through or not.\nData can be controlled downstream through a component's solution, preventing unwanted ticks.\n To keep the last received data choose the [Hold-Data] within the menu options.")
    {
    }

    protected override System.Drawing.Bitmap Icon => Resources.gate;

    public override Guid ComponentGuid => new Guid("{f1ffc10a-a9ac-4c54-810a-22e411650467}");


    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
        Menu_AppendSeparator(menu);

        Menu_AppendItem(menu, "Data-Freezing  Control", Lingoba, true, GetValue("Freeze", true))
            .ToolTipText = "Freezes data and prevents any down-stream solution in the Gate-False state";

        Menu_AppendItem(menu, "Data-Gate Control", Lingoba, true, !GetValue("Freeze", true))
            .ToolTipText = "Sends null in Gate-False state";

        Menu_AppendSeparator(menu);
        Menu_AppendItem(menu, "Holding Data", Lingoba, true, GetValue("Hold", false)).ToolTipText = "Holds data while the input data is null";
    }

    public void Lingoba(object sender, EventArgs e)
    {
        RecordUndoEvent("Enabled Changed");

        // Menu items are told apart by their text. Holding Data toggles Hold; either mode item
        // sets Freeze true unless it is Data-Gate Control.
        if (sender.ToString() == "Holding Data")
            SetValue("Hold", !GetValue("Hold", false));
        else
            SetValue("Freeze", sender.ToString() != "Data-Gate Control");

        ExpireSolution(true);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Data", "D", "Streaming Data", GH_ParamAccess.tree);
        pManager.AddBooleanParameter("Passing Switch", "S", "Passing switch", GH_ParamAccess.item, true);
        pManager[0].Optional = true;
        pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Data", "D", "Passed Data", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
        var d = true;

        var freezing = GetValue("Freeze", true);
        var hold = GetValue("Hold", false);

        Message = $"{(freezing ? "Freeze" : "Gate")}{(hold ? "-Hold" : "")}";

        da.GetData(1, ref d);

        // Counts as empty on a failed read, no items, or a null first flattened item.
        var emp = !da.GetDataTree(0, out _d) || _d.IsEmpty || _d.DataCount == 0 || _d.FlattenData()[0] == null;

        // With the switch on, the held tree is replaced unless Hold is on and the input is empty.
        if (d && !(hold && emp))
            _c = _d.ShallowDuplicate();

        if (d || freezing)
            da.SetDataTree(0, _c);

        // For example, Freeze with the switch false, or Hold with empty input, returns before any
        // recipient is expired.
        if (!d && freezing || hold && emp) return;

        foreach (var output in Params.Output[0].Recipients)
            output.ExpireSolution(true);
    }

    protected override void ExpireDownStreamObjects()
    {
    }
}
