/*
 * Turns a streaming boolean into a switch that flips on each rising edge, that is, a True arriving
 * after a False. The previous input is kept in last and the switch state in sw across solutions.
 * With the smart setting on (the default), AfterSolveInstance expires downstream recipients only
 * on a solution where the switch flipped. With it off, they are expired on every solution. The
 * empty ExpireDownStreamObjects override leaves that choice to AfterSolveInstance.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

// ReSharper disable TooManyArguments

namespace Heteroptera.Components.Streaming.A;

public class Event_Toggle : Heteroptera_Component
{
    public Event_Toggle() : base("e-Toggle",
        "A Boolean toggle, responding to the first 'True' value after a chain of 'False' values.It prevents downstream kicks (Downstream Expiration) by default. It can be altered within the menu" )
    {
    }

    protected override System.Drawing.Bitmap Icon => Resources.event_toggle;

    public override Guid ComponentGuid => new Guid("65e9ffe9-c030-497b-ae99-73fd7bc5d15a");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddBooleanParameter("Boolean", "B", "Input streaming boolean value", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.Register_BooleanParam("Switch", "S", "Boolean Switch , toggling as a new true receive after a false value");
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
        Menu_AppendSeparator(menu);
        Menu_AppendItem(menu, "Smart Switch", Lingoba, true, GetValue("smart", true))
            .ToolTipText = "Prevent downstream expiration by consecutive data on Switch parameter";
    }


    public void Lingoba(object sender, EventArgs e)
    {
        RecordUndoEvent("menu_changed");
        // The setting is stored under the same key SolveInstance reads, and the re-solve updates
        // the Message text to match.
        SetValue("smart", !GetValue("smart", true));
        ExpireSolution(true);
    }

    private bool istoggle;
    private bool last;
    private bool smart;
    private bool sw;

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        smart = GetValue("smart", true);

        Message = smart ? "Smart Switch" : "Streaming Switch";
        bool d = false;
        DA.GetData(0, ref d);

        // Detects a rising edge: the inputs False, True, True, False, True flip sw on the second
        // and fifth solutions only.
        istoggle = !last && d;
        last = d;

        if (istoggle)
        {
            sw = !sw;
        }


        DA.SetData(0, sw);
    }

    protected override void AfterSolveInstance()
    {
        if(!smart||istoggle)
            foreach (var e in Params.Output[0].Recipients)
                e.ExpireSolution(true);
        
    }

    protected override void ExpireDownStreamObjects()
    {
    }
}
