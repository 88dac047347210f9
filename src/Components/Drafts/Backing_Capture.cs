/*
 * Each solve with Capture on saves a numbered image of the active Rhino view, then deletes the
 * objects it baked last time and bakes the current geometry into the document. The ids of the new
 * objects are kept in _guids so that the next solve, or switching Capture off, can delete them.
 * Because the view is captured before the new bake, each frame shows what the previous solve left
 * in the document. A counter, _resetcap, grows by one per frame and only Reset sets it back to
 * zero. The image extension and encoder come from two parallel arrays chosen by the Image-Type
 * index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Heteroptera.Components.Drafts
{
    public class Backing_Capture : Heteroptera_Component
    {
        /// <summary>
        /// Document that baking and deleting go to. It is read once when the component is created,
        /// while the view to capture is looked up from the active document on every solve.
        /// </summary>
        private readonly RhinoDoc _doc = RhinoDoc.ActiveDoc;
        /// <summary>
        /// Frame number appended to the file name. It keeps counting across solves and only Reset
        /// sets it to zero.
        /// </summary>
        private int _resetcap;

        public Backing_Capture()
            : base("Baking-capture",
                "{This component no longer exists}" +
                "Bake objects and capture automatically named frames from them. " +
                "This is useful for creating animations with the viewport display style")
        {
        }

        /// <summary>
        /// Encoders in the same order as the extensions in _tps, so one Image-Type index picks
        /// both.
        /// </summary>
        private readonly ImageFormat[] _format =
        {
            ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Tiff, ImageFormat.Gif, ImageFormat.Bmp
        };

        /// <summary>
        /// Ids of objects baked by the last capture. Delon deletes them and starts a new list.
        /// </summary>
        private List<Guid> _guids = new List<Guid>();

        private readonly string[] _tps =
        {
            ".png", ".jpg", ".tif", ".gif", ".bmp"
        };

        protected override Bitmap Icon => Resources.anicapature;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{4d8efe74-62c9-496e-b60e-4ef968ee58ef}");

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to capture", GH_ParamAccess.list);
            pManager.AddColourParameter("Color", "C", "Color", GH_ParamAccess.list);
            pManager.AddTextParameter("Path", "P", "File path for captured frames", GH_ParamAccess.item
                , "C:/Capture");
            pManager.AddTextParameter("Filename", "F", "Filename for captured frames", GH_ParamAccess.item
                , "AnimX");
            pManager.AddIntegerParameter("Image-Type", "T", "Image type: 0:PNG 1:BMP 2:.JPG" + Resources.ParamOption
                , GH_ParamAccess.item, 0);

            // Index 4 is the Image-Type input, so its named values 0 to 4 match the positions in
            // _tps and _format.
            var param = pManager[4] as Param_Integer;
            param.AddNamedValue(".PNG", 0);
            param.AddNamedValue(".JPG", 1);
            param.AddNamedValue(".TIF", 2);
            param.AddNamedValue(".GIF", 3);
            param.AddNamedValue(".BMP", 4);

            pManager.AddIntegerParameter("X-Size", "X", "Optional X pixel Size", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y-Size", "Y", "Optional Y pixel Size", GH_ParamAccess.item);

            pManager[1].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager.AddBooleanParameter("Reset", "R", "Reset the file number", GH_ParamAccess.item
                , false);

            // Flattening lets geometry and colours from any tree shape be paired by position in
            // one list.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager[1].DataMapping = GH_DataMapping.Flatten;
            pManager.AddBooleanParameter("Capture", "C", "Activation Switch", GH_ParamAccess.item
                , false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_StringParam("Filename", "F", "Captured file name");
        }

        /// <summary>
        /// Does the real data processing for this component.
        /// </summary>
        /// <param name="da">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess da)
        {
            var geo = new List<GH_ObjectWrapper>();
            var colors = new List<Color>();
            // The return value records whether any colour arrived, and baked objects are coloured
            // only then.
            bool colorwire = da.GetDataList("Color", colors);
            var flag = false;
            var path = "";
            var reset = false;
            var filename = "";
            var imgtype = 0;
            da.GetDataList("Geometry", geo);
            da.GetData("Capture", ref flag);
            da.GetData("Path", ref path);
            da.GetData("Filename", ref filename);
            da.GetData("Image-Type", ref imgtype);
            da.GetData("Reset", ref reset);

            // Reset returns before capturing or deleting, so the objects baked for the last frame
            // stay in the document.
            if (reset)
            {
                _resetcap = 0;
                return;
            }

            // With Capture off, the objects from the last frame are removed and no image is saved.
            if (!flag)
            {
                Delon();
                return;
            }

            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            // The "000" format pads to at least three digits, so filename AnimX, counter 7 and
            // type 0 give AnimX007.png. From 1000 on the number simply gets longer. Image-Type
            // must lie in 0 to 4 to index both arrays.
            var file = filename + _resetcap.ToString("000") + _tps[imgtype];
            da.SetData(0, file);
            file = path + "/" + file;
            // The counter advances before the save, so each solve with Capture on writes a new
            // number.
            _resetcap++;
            RhinoView view = RhinoDoc.ActiveDoc.Views.ActiveView;

            var @default = view.ActiveViewport.Size;
            var Xv = @default.Width;
            var Wv = @default.Height;
            // Viewport width divided by height, used to fill in whichever size input is missing.
            double pr = view.ActiveViewport.ScreenPortAspect;
            bool xs = da.GetData("X-Size", ref Xv);
            var ys = da.GetData("Y-Size", ref Wv);
            // Size falls back to the viewport when neither input is given. With only X = 1920 and
            // an aspect of 1.6 the height is 1920 / 1.6 = 1200. With only Y = 1000 and an aspect
            // of 1.5 the width is 1500. With both inputs, both are used as given.
            if (xs)
            {
                @default.Width = Xv;
                @default.Height = ys ? Wv : (int)(Xv / pr);
            }
            else if (ys)
            {
                @default = new Size((int)(Wv * pr), Wv);
            }

            view.CaptureToBitmap(@default, false, false, false).Save(file, _format[imgtype]);
            // Old objects are deleted only after the image is saved, so the frame still shows
            // them.
            Delon();
            for (int i = 0; i < geo.Count; i++)
            {
                var attribute = new ObjectAttributes();
                if (colorwire)
                {
                    // When there are fewer colours than objects, the last colour is reused: three
                    // colours for five objects give indices 0, 1, 2, 2, 2.
                    var colcol = colors.Count - 1;
                    colcol = i < colcol ? i : colcol;
                    attribute.ObjectColor = colors[colcol];
                    attribute.ColorSource = ObjectColorSource.ColorFromObject;
                }

                Guid id = new Guid();
                geo[i].BakeGeometry(_doc, attribute, ref id);
                if (id.ToString().Length > 0)
                {
                    _guids.Add(id);
                }
            }
        }

        /// <summary>
        /// Deletes every remembered baked object with the quiet flag set, then replaces the list so
        /// the same ids are not deleted again.
        /// </summary>
        private void Delon()
        {
            _guids.ForEach(g => { _doc.Objects.Delete(g, true); });
            _guids = new List<Guid>();
        }
    }
}
