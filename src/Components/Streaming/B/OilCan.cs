/*
 * Steps through an input list one item per solution, keeping the position in _cpon across
 * solutions and wrapping or stopping at the end according to the drop mode. A false Drop input
 * holds the current position, except right after a reset. At that point the counter is still -1,
 * so it is moved to 0 and the first item is output. The name of the active mode is shown as the
 * component message.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Streaming.B;

public class OilCan : Heteroptera_Component
{
    private int _cpon = -1;
    private readonly string[] _sstl = { "Loop", "Ping-Pong", "Dead-end", "Repeat" };

    public OilCan() : base("OilCan", "Every time it is invoked, it drops one item from the given list respectively")
    {
    }

    protected override System.Drawing.Bitmap Icon => Resources.oilcan;

    public override Guid ComponentGuid => new Guid("{361a89d9-89a5-4715-9a77-fe6e321df627}");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Data List", "L", "List of items to tap", GH_ParamAccess.list);
        pManager.AddBooleanParameter("Reset", "R", "Reset", GH_ParamAccess.item, false);
        pManager.AddBooleanParameter("Drop", "D", "Drop trigger (set to true to run this component",
            GH_ParamAccess.item, true);
        pManager.AddIntegerParameter("Drop Mode", "M",
            "Define how to drop the items \n  0:Loop\n  1:Ping-Pong \n  2:Deadened \n  3:Repeat last\n" +
            Resources.ParamOption, GH_ParamAccess.item, 0);

        var modeParam = pManager[3] as Param_Integer;
        modeParam.AddNamedValue("Loop", 0);
        modeParam.AddNamedValue("Ping-pong", 1);
        modeParam.AddNamedValue("Deadened", 2);
        modeParam.AddNamedValue("RepeatLast", 3);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.Register_GenericParam("Drop", "D", "The current drop of the list", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
        var items = new List<object>();
        bool reset = false;
        int mode = 0;
        bool drop = true;

        da.GetDataList(0, items);
        da.GetData(1, ref reset);
        da.GetData(2, ref drop);
        da.GetData(3, ref mode);

        // The remainder keeps non-negative modes within 0 to 3. A negative mode gives a negative
        // remainder, which the next check turns into Loop.
        mode %= 4;
        if (mode > 3 || mode < 0)
            mode = 0;

        if (reset)
        {
            // Reset sets the counter back to -1 but outputs nothing on that solution.
            _cpon = -1;
        }
        else
        {
            // The counter advances before output, so the first solution after a reset reads index
            // 0.
            if (drop || _cpon < 0)
                _cpon++;

            switch (mode)
            {
                case 0:
                    // Loop wraps the counter back to the first item once it passes the end.
                    if (_cpon >= items.Count)
                        _cpon = 0;
                    da.SetData(0, items[_cpon]);
                    break;
                case 1:
                    // A ping-pong cycle has 2n-2 positions. For 4 items, counters 0 to 5 map to
                    // items 0,1,2,3,2,1, since 2*4-4-2=2 and 2*4-5-2=1.
                    if (_cpon >= 2 * items.Count - 2)
                        _cpon = 0;
                    da.SetData(0, _cpon < items.Count ? items[_cpon] : items[2 * items.Count - _cpon - 2]);
                    break;
                case 2:
                    // Dead-end outputs nothing once the counter passes the last item, while the
                    // counter keeps growing on each drop.
                    if (_cpon < items.Count)
                        da.SetData(0, items[_cpon]);
                    break;
                case 3:
                    // Repeat keeps returning the last item after the list is used up.
                    da.SetData(0, _cpon < items.Count ? items[_cpon] : items[items.Count - 1]);
                    break;
            }
        }

        Message = _sstl[mode];
    }
}
