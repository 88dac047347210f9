/*
 * Builds a text object for every incoming plane, string, size, attribute and justification,
 * previews them in Rhino viewports, and bakes them as annotation text or text dots.
 * BeforeSolveInstance clears the per-solution state and reads the menu toggles once. Each
 * SolveInstance call then appends to three parallel lists: attributes, TextEntity objects and
 * offset Text3d previews. Drawing and baking pair those lists by index. AfterSolveInstance bakes
 * the whole batch when the Bake input or the component button is on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Runtime;

// ReSharper disable PossibleNullReferenceException
namespace Heteroptera
{
    /// <summary>
    /// Component that previews and bakes justified text or text dots, with display modes chosen
    /// from its context menu.
    /// </summary>
    public class TextBaker : Hetero_Component_With_Button
    {
        /// <summary>
        /// Overwritten by every SolveInstance call, so the Bake value of the last item decides
        /// whether AfterSolveInstance bakes.
        /// </summary>
        private bool _activate;
        /// <summary>
        /// Parallel to TextEntities and distexts: the item at index i supplies the colour and bake
        /// attributes for text i.
        /// </summary>
        private List<ObjectAttributes> _atts;
        private bool _IsDotText;
        private bool _mask;
        private RhinoDoc Doc;
        public List<int> ModList;
        private Rhino.DocObjects.Font font;
        /// <summary>
        /// Column names for the justification choices; combined with _va they label the
        /// Justification input values 0 to 8.
        /// </summary>
        private readonly string[] _ha = { "Left", "Center", "Right" };

        /// <summary>
        /// Row-major grid: index = row * 3 + column, rows Top, Middle, Bottom and columns Left,
        /// Center, Right, so 4 is MiddleCenter and the default input 6 is BottomLeft.
        /// </summary>
        private readonly TextJustification[] _just = {
                TextJustification.TopLeft, TextJustification.TopCenter,TextJustification.TopRight ,
                TextJustification.MiddleLeft,TextJustification.MiddleCenter, TextJustification.MiddleRight,
                TextJustification.BottomLeft,TextJustification.BottomCenter,TextJustification.BottomRight};

        private readonly string[] _va = { "Top", "Middle", "Bottom" };
        /// <summary>
        /// Used whenever the Attribute input is empty, so every such item receives this same
        /// instance.
        /// </summary>
        private readonly ObjectAttributes DefAtt = new Att_Goo().Value;

        /// <summary>
        /// Grown by each preview text's box and reset before every solution, so the viewport keeps
        /// all previews inside its clipping range.
        /// </summary>
        private BoundingBox _clip = BoundingBox.Empty;
        /// <summary>
        /// Preview-only 3D texts whose planes are shifted to mimic the justification, because
        /// Text3d is placed from its corner on the plane.
        /// </summary>
        private List<Text3d> distexts = new List<Text3d>();

        private List<TextEntity> TextEntities = new List<TextEntity>();

        public TextBaker()
            : base("Text Bake", "Textbake",
                "Either TextDot or MonoSpace-Text baking with justification, \nYou can Right click on Text Baker icon and choose to bake the string as a \"3D Text\" or as a \"Text Dot\"",
                Properties.Resources.ToolSub, "Create!")
        {
        }

        /// <summary>
        /// The icon follows the Dot_Text toggle, which is why HitMask clears the icon cache when
        /// that item changes.
        /// </summary>
        protected override Bitmap Icon => GetValue(Properties.Resources.Dot_Text, false) ? Properties.Resources.DOTEXT : Properties.Resources.c_Text_Baker;

        public override Guid ComponentGuid => new Guid("{998fedaa-a7ff-4643-b8b9-7d600c0f6e30}");

        public override BoundingBox ClippingBox => _clip;

        /// <summary>
        /// The On-Screen and Mask items are created disabled while dot mode is on, since both only
        /// affect non-dot text.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);
            var tdot = GetValue(Properties.Resources.Dot_Text, false);
            var mtd = Menu_AppendItem(menu, Properties.Resources.Dot_Text, HitMask, Properties.Resources.DOTEXT, true, tdot);
            mtd.ToolTipText = "Insert DotText";
          
            Menu_AppendSeparator(menu);

            var monosp = Menu_AppendItem(
                menu, Properties.Resources.On_Screen, HitMask, Properties.Resources.film, !tdot,
                GetValue(Properties.Resources.On_Screen, false));
            monosp.ToolTipText = "On-Screen displaying";
            var mask = Menu_AppendItem(
                menu, Properties.Resources.Enable_Mask, HitMask, !tdot, GetValue(Properties.Resources.Enable_Mask, false));
            mask.ToolTipText = "Enables Text background Mask";
        }

        /// <summary>
        /// The clicked item's text doubles as the stored setting key, so each menu label toggles
        /// its own boolean before the solution is recomputed.
        /// </summary>
        private void HitMask(object sender, EventArgs e)
        {
            RecordUndoEvent("Menu");
            var clickedName = sender.ToString();
            SetValue(clickedName, !GetValue(clickedName, false));

            if (clickedName == Properties.Resources.Dot_Text) DestroyIconCache();
            ExpireSolution(true);
        }

        /// <summary>
        /// Input indices matter: index 3 is the attribute parameter made optional, and index 4 is
        /// the justification integer that receives named values.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Location", "L", "Location of the Text", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "T", "Text to bake", GH_ParamAccess.item);
            pManager.AddNumberParameter("Size", "S", "Text Size", GH_ParamAccess.item, 1);
            pManager.AddParameter(new Att_Par());
            pManager.AddIntegerParameter("Justification", "J", "Text Justification" + Properties.Resources.ParamOption,
                GH_ParamAccess.item, 6);
            pManager.AddBooleanParameter("Bake", "B", "Baking the text", GH_ParamAccess.item, false);
            pManager[3].Optional = true;
            if (pManager[4] is Param_Integer intp)
            {
                var i = 0;
                // Yields "Top Left" = 0 through "Bottom Right" = 8, matching the order of _just.
                foreach (var n in _va.SelectMany(v => _ha.Select(h => v + " " + h))) intp.AddNamedValue(n, i++);
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// Runs once before the per-item calls: disposes last run's entities and preview texts,
        /// resets the lists and clip box, and captures the active document and font shared by every
        /// item.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            Doc = RhinoDoc.ActiveDoc;
            font = Kernel.Assets.HeteroCommon.Pfont;
            TextEntities.ForEach(i => i.Dispose());
            TextEntities.Clear();
            var cs = new List<Color>();
            _atts = new List<ObjectAttributes>();
            _mask = GetValue(Properties.Resources.Enable_Mask, false);
            ModList = new List<int>();
            _IsDotText = GetValue(Properties.Resources.Dot_Text, false);
            _clip = BoundingBox.Empty;
            distexts.ForEach(i => i.Dispose());
            distexts = new List<Text3d>();

        }
        /// <summary>
        /// Called once per input item; each call appends one entry to each parallel list.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pln = new Plane();
            var size = 0.0;
            var just1 = 5;
            var tx = "";
            DA.GetData("Text", ref tx);
            DA.GetData("Size", ref size);
            DA.GetData("Location", ref pln);
            DA.GetData("Bake", ref _activate);
            DA.GetData("Justification", ref just1);

            // Wraps larger values into the grid, for example 10 becomes 1 (TopCenter).
            just1 %= 9;
            // Shows the name of the justification most recently solved on the component.
            Message = _just[just1].ToString();


            var attd = DefAtt;
            DA.GetData("Attribute", ref attd);
            _atts.Add(attd);

            var te = new TextEntity
            {
                Plane = pln,
                PlainText = tx,
                Justification = _just[just1],
                TextHeight = size,
                Font = font,
                MaskEnabled = _mask,
                MaskUsesViewportColor = true,
                MaskOffset = size / 2
            };
            TextEntities.Add(te);
  
            // Built on WorldXY first so its bounding box gives the text width from the origin,
            // which the horizontal shift below needs.
            var c = new Text3d(tx, Plane.WorldXY, size) { FontFace = font.FamilyPlusFaceName };
            double vt = 0;
            double ht = 0;
            // Vertical shift in text heights: top rows move down a full height, middle rows half a
            // height, and bottom rows keep the origin.
            switch (just1)
            {
                case 0:
                case 1:
                case 2:
                    vt = -1.0;
                    break;
                case 3:
                case 4:
                case 5:
                    vt = -0.5;
                    break;
            }
            vt = vt * size;
            // Horizontal shift as a fraction of the width: center columns move left half the
            // width, right columns the full width, and left columns stay put.
            switch (just1)
            {
                case 1:
                case 4:
                case 7:
                    ht = -0.5;
                    break;
                case 2:
                case 5:
                case 8:
                    ht = -1.0;
                    break;
            }
            // Example: MiddleCenter with size 2 and a width of 10 gives vt = -1 and ht = -5,
            // moving the origin 5 units left and 1 unit down in the plane's own axes.
            ht = ht * c.BoundingBox.Max.X;
            pln.Origin = pln.PointAt(ht, vt);
            c.TextPlane = pln;
            distexts.Add(c);
            _clip.Union(c.BoundingBox);
        }

        protected override void AfterSolveInstance()
        {
            // Bakes into the document captured in BeforeSolveInstance, once per solution, after
            // every item has been added.
            if (_activate || Activated) Bakerman(Doc);
        }

        /// <summary>
        /// Picks a readable text colour for a dot filled with c: white on dark fills (brightness
        /// below 0.5), black otherwise.
        /// </summary>
        private static Color bk(Color c)
        {
            return c.GetBrightness() < .5 ? Color.White : Color.Black;
        }
        /// <summary>
        /// Draws every stored text in front of geometry in one of four styles: dots, selected 3D
        /// text in the preview selection colour, 2D screen text, or 3D text in each attribute's
        /// colour.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            if (Locked) return;
            if (!TextEntities.Any()) return;
            var cs = OnPingDocument().PreviewColourSelected;



            args.Display.DepthMode = DepthMode.AlwaysInFront;

            if (GetValue(Properties.Resources.Dot_Text, false))
            {
                // Dots are drawn at the unshifted plane origins, because a text dot does not use
                // justification.
                var td =
                    TextEntities.Select((t, i) => new { loc = t.Plane.Origin, color = _atts[i].ObjectColor, text = t.PlainText });
                // A selected component paints all dots in the selection colour with white text;
                // otherwise each dot uses its attribute colour and a contrasting text colour.
                if (Attributes.Selected)
                    foreach (var e in td) args.Display.DrawDot(e.loc, e.text, cs, Color.White);
                else foreach (var e in td) args.Display.DrawDot(e.loc, e.text, e.color, bk(e.color));
            }
            else if (Attributes.Selected)
                distexts.Select((t, i) => new { T = t, C = _atts[i].ObjectColor })
                        .ToList().ForEach(i => args.Display.Draw3dText(i.T, cs));

            else if (GetValue(Properties.Resources.On_Screen, false))
                TextEntities
                    .Select((t, i) => new { text = t.PlainText, loc = t.Plane.Origin, C = _atts[i].ObjectColor })
                    .ToList().ForEach(i => args.Display.Draw2dText(i.text, i.C, i.loc, true));
            else
                distexts
                    .Select((t, i) => new { T = t, C = _atts[i].ObjectColor })
                    .ToList().ForEach(i => args.Display.Draw3dText(i.T, i.C));

            // Restores the default depth mode so later preview drawing is not forced in front.
            args.Display.DepthMode = DepthMode.Neutral;
        }

        /// <summary>
        /// Applies the single attribute set passed in to every baked object, unlike the other
        /// overload, which uses each item's own attributes.
        /// </summary>
        public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> objIds)
        {
            if (_IsDotText)
                objIds.AddRange(TextEntities.Select((t, i) => doc.Objects.AddTextDot(t.PlainText, t.Plane.Origin, att)));
            else
                objIds.AddRange(TextEntities.Select(t => doc.Objects.AddText(t, att)));
        }

        public override void BakeGeometry(RhinoDoc doc, List<Guid> objIds)
        {
            objIds.AddRange(Bakerman(doc));
        }

        /// <summary>
        /// Adds one document object per stored text, as a dot or as annotation text according to
        /// the dot setting, using the attributes at the same index, and returns the new ids in
        /// input order.
        /// </summary>
        private List<Guid> Bakerman(RhinoDoc doc)
        {
            var ids = new List<Guid>();
            ids.AddRange(
            _IsDotText
            ? TextEntities.Select((t, i) => doc.Objects.AddTextDot(t.PlainText, t.Plane.Origin, _atts[i]))
            : TextEntities.Select((t, i) => doc.Objects.AddText(t, _atts[i])));
            return ids;
        }
    }
}
