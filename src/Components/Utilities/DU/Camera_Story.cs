using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI;
using GH_IO.Serialization;
using Heteroptera.Kernel;
using Heteroptera.Kernel.UI;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Heteroptera.Properties;

namespace Heteroptera.Components.Utilities.DU;

public class Camera_Story : GH_Component_With_ButtonCount
{
    public const string Resetdescription = @"Control Parameter which could be used for  reset or holding  add key..
   0: Edge State → Ready to add frame via Add_Frame button 
   1: Reset → Clearing all saved key frames from memory
   2: Hold → Adding frame in each iteration";
    public float Indicator;
    /// <summary>
    /// Ten parallel channels per key frame: 0–2 camera location, 3–5 target, 6 lens length, 7–9 up
    /// vector. All lists grow together, and Count tracks their length.
    /// </summary>
    readonly List<double>[] _frames = new List<double>[10];
    /// <summary>
    /// The order defines mod values: 0 CatmullRom, 1 Cosine, 2 Cubic, 3 Linear, 4 NearestNeighbour.
    /// Inter depends on these indices.
    /// </summary>
    readonly string[] _modstrs = new[] { "CatmullRom", "Cosine Smooth", "Cubic Smooth", "Linear Change", "NearestNeighbour" };
    bool _first = true;
    string _statetag = "Edge";
    bool loopval;
    int modval;
    bool normval;

    /// <summary>
    /// Initializes a new instance of the Camera_Story class.
    /// </summary>
    public Camera_Story()
        : base("Cam Story", "Create a camera storyline.",
            "Add Frame", "enable auto-sequenced mode or choose one of the available interpolation modes")
    {
    }

    public bool loop
    {
        get => loopval;
        set
        {
            RecordUndoEvent("loop state");
            SetValue("loop", value);
            loopval = value;
            ExpireSolution(true);
        }
    }

    public bool norm
    {
        get => normval;
        set
        {
            RecordUndoEvent("normevent");
            SetValue("normal", value);
            normval = value;
        }
    }

    public int mod
    {
        get => modval;
        set
        {
            RecordUndoEvent("reference mode");
            SetValue("MODE", value);
            modval = value;
            ExpireSolution(true);
        }
    }

    protected override Bitmap Icon => Resources.film2;

    public override Guid ComponentGuid => new ("{46f0586c-9cde-4dd9-a8f2-6797716ec9ea}");

    public override void CreateAttributes()
    {
        m_attributes = new AttributeWithDots(this, 100f, 15, -10);
        ATR = m_attributes as AttributeWithDots;
    }

    /// <summary>
    /// Requires the channel lists to exist, which SolveInstance or Read ensures.
    /// </summary>
    public override void OnDoubleClick()
    {
        for (var i = 0; i < 10; i++)
        {
            _frames[i].Clear();
        }

        Count = 0;
        Sendmes(loop);
    }

    public override void AddedToDocument(GH_Document document)
    {
        base.AddedToDocument(document);
        // Restores persisted settings into the backing fields, bypassing the setters so loading
        // records no undo and triggers no re-solve. Mode defaults to 2 (Cubic).
        modval = GetValue("MODE", 2);
        normval = GetValue("normal", true);
        loopval = GetValue("loop", false);
    }

    public void Loopium(object sender, EventArgs e)
    {
        loop = !loop;
    }

    public void Normalium(object sender, EventArgs e)
    {
        norm = !norm;
    }

    void Menu_Clicked(object sender, EventArgs e)
    {
        // Captions come from _modstrs, so FindIndex finds a match for every item built in
        // AppendAdditionalMenuItems.
        mod = _modstrs.ToList()
            .FindIndex(s => s == sender.ToString());
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
        base.AppendAdditionalMenuItems(menu);
        Menu_AppendSeparator(menu);
        var ms = new ToolStripMenuItem[_modstrs.Length];
        for (byte i = 0; i < _modstrs.Length; i++)
        {
            ms[i] = Menu_AppendItem(menu, _modstrs[i], Menu_Clicked, true, mod == i);
        }
        Menu_AppendSeparator(menu);
        Menu_AppendItem(menu, "Normalized", Normalium, true, norm).ToolTipText =
            "In Normalized mode time value is defined in the  range of 0 to 1 otherwise its defined in the range of 0 to the index of  last key-frame";
        Menu_AppendSeparator(menu);
        Menu_AppendItem(menu, "Loop", Loopium, true, loop).ToolTipText = "Add the first frame at the end of the story";
    }

    /// <summary>
    ///     Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddNumberParameter("Time", "T",
            "The value in the timeline must be 0~1 in Normalized mode and not larger than the last frame's index in Frame-Index mode",
            GH_ParamAccess.item);
        pManager.AddIntegerParameter("Control", "C",
            @"Control Parameter which could be used for  reset or holding  add key..
   0: Edge State → Ready to add frame via Add_Frame button 
   1: Reset → Clearing all saved key frames from memory
   2: Hold → Adding frame in each iteration" + "\n" +
            Resources.ParamOption, GH_ParamAccess.item, 0);
        pManager[0].Optional = true;
        if (pManager[1] is Param_Integer ble)
        {
            for (var i = 0; i < AttributeWithButton.Controles.Count; i++)
            {
                ble.AddNamedValue(AttributeWithButton.Controles[i], i);
            }
        }
    }

    /// <summary>
    ///     Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    /// <summary>
    ///     This is the method that actually does the work.
    /// </summary>
    /// <param name="da">
    ///     The DA object can be used to retrieve data from input parameters and
    ///     to store data in output parameters.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess da)
    {
        var doc = RhinoDoc.ActiveDoc;
        var vs = doc.Views;
        if (_first && Count > 0)
        {
            _first = false;
            for (var i = 0; i < 10; i++)
            {
                Sendmes(true);
            }
        }

        int htag = 0;
        da.GetData(1, ref htag);
        // A frame is added on every solve while Control is 2, or once per button press.
        var hold = htag == 2 || Activate;
        var tv = 0.0;

        _statetag = htag switch
        {
            2 => "Add-Hold",
            1 => "Reset",
            _ => "Edge"
        };

        if (_frames[0] == null)
        {
            for (var i = 0; i < 10; i++)
            {
                _frames[i] = new List<double>();
            }
        }

        // While Control stays at 1, all frames are cleared on every solve.
        if (htag == 1)
        {
            OnDoubleClick();
        }

        var rhVP = vs.ActiveView.ActiveViewport;
        if (hold)
        {
            var v0 = rhVP.CameraLocation;
            var v1 = rhVP.CameraTarget;
            var v2 = rhVP.CameraUp;
            var v3 = rhVP.Camera35mmLensLength;
            // The element order here sets the channel index used by Inter.
            double[] locaarray = { v0.X, v0.Y, v0.Z, v1.X, v1.Y, v1.Z, v3, v2.X, v2.Y, v2.Z };
            for (var i = 0; i < 10; i++)
            {
                _frames[i].Add(locaarray[i]);
            }

            Count++;
        }
        else
        {
            // Interpolation needs at least two frames; otherwise the camera is left unchanged.
            if (da.GetData(0, ref tv) && Count > 1)
            {
                if (norm)
                {
                    // Scales normalized T to a frame index; with 5 frames, T = 0.5 gives 2.0.
                    tv *= Count - 1;
                }

                // Indicator is the timeline position as a 0..1 fraction, taken before the loop
                // remapping.
                Indicator = Convert.ToSingle(tv / (Count - 1));
                if (loop)
                {
                    // With Count = 5, tv = 2 becomes 2 % 4 = 2, then 2·5/4 + 1 = 3.5. The +1 skips
                    // the copy of the last frame that Inter prepends. The stretch maps 0..4 onto
                    // 1..6, which also covers the closing segment back to the first frame.
                    tv %= Count - 1;
                    tv = (tv * Count) / (Count - 1) + 1;
                }

                var m = Inter(6, tv, loop);
                rhVP.Camera35mmLensLength = m;
                var v0 = new Point3d(Inter(0, tv, loop), Inter(1, tv, loop), Inter(2, tv, loop));
                var v1 = new Point3d(Inter(3, tv, loop), Inter(4, tv, loop), Inter(5, tv, loop));
                // This overload takes the target first and the location second.
                rhVP.SetCameraLocations(v1, v0);
            }
        }

        Sendmes(loop);
    }

    string Tag(int t, int n) => "frame" + n.ToString("000/") + t.ToString("0");

    /// <summary>
    /// Keys "frames" 0..9 and "count" must match those used in Read.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
        for (var i = 0; i < 10; i++)
        {
            writer.SetDoubleArray("frames", i, _frames[i].ToArray());
        }

        writer.SetInt32("count", Count);
        return base.Write(writer);
    }

    public override bool Read(GH_IReader reader)
    {
        Count = reader.GetInt32("count");
        for (var i = 0; i < 10; i++)
        {
            _frames[i] = reader.GetDoubleArray("frames", i).ToList();
        }

        return base.Read(reader);
    }

    double Inter(int n, double v, bool loopcheck)
    {
        // A single frame gives a constant value without building an interpolator.
        if (_frames[n].Count == 1)
        {
            return _frames[n][0];
        }

        var ds = _frames[n].ToList();
        if (loopcheck)
        {
            // Loop padding prepends the last frame and appends the first and second (ds[1], ds[2]
            // after the insert). This gives spline modes neighbours at both ends of the closing
            // segment.
            ds.Insert(0, ds.Last());
            ds.Add(ds[1]);
            ds.Add(ds[2]);
        }

        var tdscu = new Interpolator(ds);
        // Mode 3 and any unlisted value use linear interpolation.
        return mod switch
        {
            0 => tdscu.InterpolateCatmullRom(v),
            1 => tdscu.InterpolateCosine(v),
            2 => tdscu.InterpolateCubic(v),
            4 => tdscu.InterpolateNearestNeighbour(v),
            _ => tdscu.InterpolateLinear(v)
        };
    }

    void Sendmes(bool loopch)
    {
        Message = $"State: {_statetag} mode\n Interpolation mode:" +
                  $" {_modstrs[mod]}\nValuemode: {(norm ? "Normalized" : "Key-frame")}{(loopch ? "-Loop" : "")}";
    }
}
