/*
 * Counts up or down by one per solution in NumberHolder and can keep itself running by scheduling
 * a new solution after the Valve delay in milliseconds. Each solution outputs the current count
 * and then steps it, until the optional target has been output. Reset and double-click both set
 * the count back to 0. Once the target has been passed, the count is output only if Hold is true,
 * and no further solution is scheduled. A Valve of -1 outputs without stepping, and any value
 * under 5 schedules nothing, so the count then moves only when something else re-solves the
 * component.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;

namespace Heteroptera.Components.Streaming.B;

public class Tap_Buffer : GH_Component_DoubleClick_Aware
{
    public Tap_Buffer() : base("Tap", "A controllable trigger with a step counter")
    {
    }

    public override void CreateAttributes()
    {
        m_attributes = new AttCounter (this);
    }

    protected override Bitmap Icon => Resources.tap;

    public override Guid ComponentGuid => new Guid("{CDDE7E87-8F75-4D79-96C3-597E97DBD0B5}");
    
    public int NumberHolder;

    public override void OnDoubleClick()
    {
        NumberHolder = 0;
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddBooleanParameter("Reset", "R", "Reset", GH_ParamAccess.item);
        pManager.AddBooleanParameter("incremental", "I",
            "Set to true for incremental counting; otherwise, counting is decremental", GH_ParamAccess.item, true);
        pManager.AddIntegerParameter("Valve", "V",
            "Delay between consecutive drops in milliseconds\n For cutting the running flow set the value to 0 (<5)\n To prevent  counting in each iteration set this value to -1",
            GH_ParamAccess.item, 0);
        pManager.AddIntegerParameter("Counter Target", "C", "Optional target number at which to stop",
            GH_ParamAccess.item);
        pManager.AddBooleanParameter("Hold", "H", "Hold the last number in buffer",  GH_ParamAccess.item,true);
        pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddNumberParameter("Drop", "D", "Drop Count", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
        bool resetswitch = false, incremnetswitch = true;
        int delay = 0;
        da.GetData(0, ref resetswitch);
        // Reset is applied before output, so a reset solution outputs 0 and then steps from there.
        if (resetswitch) NumberHolder = 0;
        da.GetData(1, ref incremnetswitch);
        da.GetData(2, ref delay);

        bool hold = false;
        da.GetData(4, ref hold);

        int tar = 0;

        var targetavailable = da.GetData(3, ref tar);

        // Steps one past the target in the counting direction so the count stops only after the
        // target value itself has been output.
        tar += incremnetswitch ? 1 : -1;

        // flag stays true while counting should continue: always when there is no target,
        // otherwise until the count reaches the shifted target. For example, incrementing toward
        // target 3 (tar 4) gives true for counts 0 to 3 and false at 4.
        var flag = !targetavailable || NumberHolder != tar && (!incremnetswitch ^ NumberHolder < tar);
        // A self-scheduled run needs a delay of at least 5 ms and a count that is still moving.
        var solslv = delay > 4 && flag;

        if (flag || hold)
        {
            da.SetData(0, NumberHolder);
            if (flag && delay>-1)
            {
                if (incremnetswitch)
                {
                    NumberHolder += 1;
                }
                else
                {
                    NumberHolder -= 1;
                }

                
                // Decrementing stops at zero, and so does the flow toward a target, which the count
                // cannot step past there.
                if (NumberHolder < 0)
                {
                    NumberHolder = 0;
                    solslv &= !targetavailable;
                }
            }
        }
        
        if(!solslv)return;
        
        var doc = OnPingDocument();
        doc?.ScheduleSolution(delay, ScheduleCallback);
    }

    private void ScheduleCallback(GH_Document document)
    {
        // Expiring without recomputing at once lets the scheduled solution pick this component up.
        ExpireSolution(false);
    }
}
