using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Heteroptera.Kernel;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Exception = System.Exception;

namespace Heteroptera.Components.Utilities.DU;

public class Capture : GH_Component_With_ButtonCount
{
    /// <summary>
    /// Indexed by Ext. Entries 0 and 1 are both PNG; 1 differs only by its transparent background.
    /// Ext 6 (SVG) takes a separate path and never reads this array.
    /// </summary>
    readonly ImageFormat[] _format =
    {
        ImageFormat.Png, ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Tiff, ImageFormat.Gif, ImageFormat.Bmp
    };

    readonly string[] _tps = { ".png", ".png", ".jpg", ".tif", ".gif", ".bmp", ".svg" };
    string _filename = "";
    string _namebuf = "";
    string _path = "";
    int _type;

    /// <summary>
    ///     Initializes a new instance of the Capture class.
    /// </summary>
    public Capture()
        : base("Capture", "Auto-naming Viewport Capture",
            "Capture!", "to automatic mode or choose the other options")
    {
    }

    protected override Bitmap Icon => Resources.capture;

    public override Guid ComponentGuid => new ("{748cf031-09e6-4ed4-b2e1-550856297fe0}");

    /// <summary>
    /// The next capture's name restarts its counter at 000.
    /// </summary>
    public override void OnDoubleClick()
    {
        Count = 0;
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
        Menu_AppendSeparator(menu);
        // With the counter off, names get no number, so repeated captures overwrite the same file.
        Menu_AppendItem(menu, "CounterOff", Lingoba, true, GetValue("CounterOff", false)).ToolTipText =
            "Set auto naming off for given manual names";
        AppendAdditionalComponentMenuItems(menu);
    }

    public void Lingoba(object sender, EventArgs e)
    {
        RecordUndoEvent("Enabled Changed");
        SetValue("CounterOff", !GetValue("CounterOff", false));
        ExpireSolution(true);
    }

    /// <summary>
    ///     Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddTextParameter("Path", "P", "File path for captured frames", GH_ParamAccess.item, "C:/Capture");
        pManager.AddTextParameter("Filename", "F", "Filename for captured frames", GH_ParamAccess.item, "Capture");
        pManager.AddIntegerParameter("Ext", "E", "Image type" + Resources.ParamOption, GH_ParamAccess.item, 2);
        pManager.AddIntegerParameter("X-Size", "X", "Optional X pixel Size", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Y-Size", "Y", "Optional Y pixel Size", GH_ParamAccess.item);
        if (pManager[2] is Param_Integer ble)
        {
            ble.AddNamedValue(".PNG", 0);
            ble.AddNamedValue(".PNG +Alpha", 1);
            ble.AddNamedValue(".JPG", 2);
            ble.AddNamedValue(".TIF", 3);
            ble.AddNamedValue(".GIF", 4);
            ble.AddNamedValue(".BMP", 5);
            ble.AddNamedValue(".SVG (Vector)", 6);
        }

        pManager[3].Optional = true;
        pManager[4].Optional = true;
    }

    /// <summary>
    ///     Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.Register_StringParam("Filename", "F", " Captured frame's filename");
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
        // _filename is reloaded from the input on every solve, so the suffix Capt appends never
        // accumulates.
        da.GetData(0, ref _path);
        da.GetData(1, ref _filename);
        da.GetData(2, ref _type);
        if (Activate)
        {
            var actview = RhinoDoc.ActiveDoc.Views.ActiveView;
            var siz = actview.ActiveViewport.Size;
            var x = siz.Width;
            var y = siz.Height;
            var asp = actview.ActiveViewport.ScreenPortAspect;
            var getx = da.GetData(3, ref x);
            var gety = da.GetData(4, ref y);
            // With only X given, height follows the viewport aspect; X = 1920 at aspect 1.6 gives
            // 1200. With only Y, width = Y·aspect. When both are given they are used as-is and may
            // distort.
            if (getx)
            {
                siz.Width = x;
                siz.Height = gety ? y : (int)(x / asp);
            }
            else if (gety)
            {
                siz = new Size((int)(y * asp), y);
            }

            // The image is captured only when the button is pressed; otherwise the output repeats
            // the last name.
            Capt(actview, siz);
        }

        da.SetData(0, _namebuf);
    }

    void Capt(RhinoView view, Size size)
    {
        // CreateDirectory also creates any missing parent folders.
        if (!Directory.Exists(_path))
        {
            Directory.CreateDirectory(_path);
            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Creates " + _path);
        }

        // For example, "Capture" with Count 7 and Ext 2 becomes "Capture007.jpg".
        _filename += (!GetValue("CounterOff", false) ? Count.ToString("000") : "") + _tps[_type];
        _namebuf = _filename + "\n";
        var p = _path + "/" + _filename;
        if (_type == 6)
        {
            // Captured at 72 dpi. The output lists the filename, the SVG text content, a separator
            // and the markup.
            var doc = ViewCapture.CaptureToSvg(new ViewCaptureSettings(view, size, 72));
            _namebuf += (doc.InnerText + "\n");
            _namebuf += "\n-----------------------------------------------------------------------------\n\n";
            _namebuf += doc.InnerXml;
            try
            {
                doc.Save(p);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't Save");
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }
        else
        {
            // Type 1 uses ViewCapture for a transparent background; the other raster types use the
            // view's own capture at the requested size.
            var img = _type == 1 
                ? new ViewCapture { TransparentBackground = true, Width = size.Width, Height = size.Height }.CaptureToBitmap(view) 
                : view.CaptureToBitmap(size);
            img.Save(p, _format[_type]);
            _namebuf += (img);
        }

        // The counter advances even when saving the SVG fails.
        Count++;
    }
}
