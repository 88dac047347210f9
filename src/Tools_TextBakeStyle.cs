/*
 * Collects one text item per solve iteration (plane, string, dimension style name, object
 * attributes) into Bank. AfterSolveInstance groups the items by style name and resolves each name
 * to a Rhino dimension style, adding it when missing. It then sets each Text3d's height, font and
 * aligned plane from that style. The prepared texts are drawn as preview and become TextEntity
 * objects when baked. Baking happens through Grasshopper's bake commands, or straight after the
 * solution when the Bake input is true or the button is activated. BeforeSolveInstance disposes
 * and clears the previous items, so Bank only holds the current solution.
 */
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace Heteroptera
{
    //Baking Texts with styles
    public class Tools_TextBakeStyle : Hetero_Component_With_Button
    {
        /// <summary>
        /// Per-item record: the constructor fills the inputs, AfterSolveInstance fills Style, Size
        /// and Color, and baking fills ID.
        /// </summary>
        private class HText
        {
            public Rhino.DocObjects.ObjectAttributes Attributes;
            public string StyleName;
            public Guid ID;
            public Plane Location;

            public HText(Text3d text, Plane location, string styleName, Rhino.DocObjects.ObjectAttributes attributes)
            {
                Text3D = text;
                Location = location;
                StyleName = styleName;
                Attributes = attributes;
            }
            public DimensionStyle Style { get; set; }
            public double Size { get; set; }
            public Color Color { get; set; }
            public Text3d Text3D { get; set; }
        }


        private Rhino.DocObjects.Font font;

        private List<HText> Bank = new List<HText>();

        /// <summary>
        /// Used when no attributes are supplied for an item.
        /// </summary>
        private readonly ObjectAttributes DefAtt; //Default ObjectAttribute

        private readonly string[] _va = { "Top", "Middle", "Bottom" };
        /// <summary>
        /// Overwritten on every iteration, so the last item's Bake value decides automatic baking.
        /// </summary>
        private bool bakerswitch = false;

        private BoundingBox c_clip = BoundingBox.Empty;

        /// <summary>
        /// List order sets the index that AfterSolveInstance turns into a vertical offset.
        /// </summary>
        private readonly List<TextVerticalAlignment> alignments = new List<TextVerticalAlignment>()
        {
            TextVerticalAlignment.Top,
            TextVerticalAlignment.Middle,
            TextVerticalAlignment.Bottom
        };


        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.c_TextStyle;

        //Component guid
        public override Guid ComponentGuid => new Guid("981959e9-0fe7-4431-adaf-a36a98ad8a98");

        public Tools_TextBakeStyle()
            : base("Text Bake",
                "Text-Bake",
                "Either TextDot or MonoSpace-Text baking with justification, \n" +
                "You can Right click on Text Baker icon and choose to bake the string as a \"3D Text\" or as a \"Text Dot\"",
                Properties.Resources.ToolSub,
                "Create!")
        {
            DefAtt = new Att_Goo().Value;
        }

        protected override void BeforeSolveInstance()
        {
            // Each Text3d is disposed before its reference is dropped by Clear.
            Bank.ForEach(i => i.Text3D.Dispose());
            font = Kernel.Assets.HeteroCommon.Pfont;
            Bank.Clear();

            c_clip = BoundingBox.Empty;

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Location", "L", "Location of the Text", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "T", "Text to bake", GH_ParamAccess.item);
            pManager.AddTextParameter("StyleName", "S", "Text-StyleName Name. If the styleName with the name doesn't exist a new styleName styleName with such name will be created", GH_ParamAccess.item, "Default");
            pManager.AddParameter(new Att_Par());
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager.AddBooleanParameter("Bake", "B", "Baking text with the specified style", GH_ParamAccess.item,false);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }



        private static Color bk(Color c) => c.GetBrightness() < 0.5 ? Color.White : Color.Black;


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane location = Plane.Unset;
            string style = "Default";
            string t = "";

            DA.GetData(0, ref location);
            DA.GetData(1, ref t);
            DA.GetData(2, ref style);
            DA.GetData(4, ref bakerswitch);


            ObjectAttributes att = DefAtt;

            // Reads the attributes input by name; att keeps DefAtt when nothing is supplied.
            DA.GetData("Attribute", ref att);

            // Style lookup waits for AfterSolveInstance, so it runs once per style name rather
            // than once per item.
            Bank.Add(new HText(new Text3d(t), location, style, att));


        }

        protected override void AfterSolveInstance()
        {
            RhinoDoc d = RhinoDoc.ActiveDoc;

            DimStyleTable dimStyles = d.DimStyles;

            foreach (IGrouping<string, HText> conGroup in Bank.GroupBy(u => u.StyleName))
            {
                // FindName returns null for an unknown name, and the style is then added and
                // fetched by its returned index.
                DimensionStyle dimStyle = d.DimStyles.FindName(conGroup.Key) ?? dimStyles[dimStyles.Add(conGroup.Key)];

                double size = dimStyle.TextHeight;

                // Negated half of the enum's integer value; for example, 1 gives -0.5, which moves
                // the origin left by half the text width.
                double horizontalAlignment = -((int)dimStyle.TextHorizontalAlignment / 2.0);
                // Top (index 0) gives -size, Middle gives -0.5·size, and Bottom gives 0.
                double verticalAlignment = (alignments.IndexOf(dimStyle.TextVerticalAlignment) - 2.0) / 2.0 * size;

                string fName = dimStyle.Font.FamilyPlusFaceName;


                foreach (HText hText in conGroup)
                {
                    hText.Style = dimStyle;
                    hText.Size = size;
                    hText.Color = hText.Attributes.ObjectColor;

                    Text3d text3D = hText.Text3D;
                    Plane location = hText.Location;

                    text3D.Height = size;

                    // Uses the text width from its bounding box's maximum X, measured after the
                    // height is set.
                    double offset = (text3D.BoundingBox.Max.X * horizontalAlignment);
                    // Plane is a struct, so only the local copy handed to text3D moves;
                    // hText.Location keeps the input plane, and that is what baking uses.
                    location.Origin = location.PointAt(offset, verticalAlignment);

                    text3D.TextPlane = location;
                    text3D.FontFace = fName;
                }
            }

            // Bakes every item right after styles are resolved, because Bakerman needs hText.Style
            // to be set.
            if(bakerswitch||Activated) Bakerman(RhinoDoc.ActiveDoc);
        }


        //Double click, add a value list of the document's dimension styles
        public override void OnDoubleClick()
        {
             AddValuList(2, RhinoDoc.ActiveDoc.DimStyles.Select(i => i.Name));
        }



        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);

            // No preview when the component is locked or has no items.
            if (Locked) return;

            if (!Bank.Any()) return;

            Color cs = OnPingDocument().PreviewColourSelected;
            // AlwaysInFront keeps the text from being hidden by geometry; the mode is reset to
            // Neutral afterwards.
            args.Display.DepthMode = DepthMode.AlwaysInFront;
            // A selected component draws every text in the selection colour; otherwise each text
            // uses its attribute colour.
            if (Attributes.Selected) Bank.ForEach(i => args.Display.Draw3dText(i.Text3D, cs));
            else Bank.ForEach(i => args.Display.Draw3dText(i.Text3D, i.Color));
            args.Display.DepthMode = DepthMode.Neutral;
        }


        public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> objIds)
        {
            foreach (var b in Bank)
            {
                TextEntity text = new TextEntity
                {
                    PlainText = b.Text3D.Text,
                    Plane = b.Location,
                    DimensionStyleId = b.Style.Id
                };
                // This overload uses Grasshopper's bake attributes instead of each item's own.
                b.ID = doc.Objects.AddText(text, att);
            }
            objIds.AddRange(Bank.Select(i => i.ID));
        }

        public override void BakeGeometry(RhinoDoc doc, List<Guid> objIds)
        {
            // This overload keeps each item's own attributes by going through Bakerman.
            objIds.AddRange(Bakerman(doc));
        }

        



        private List<Guid> Bakerman(RhinoDoc doc)
        {
            foreach (var b in Bank)
            {
                TextEntity text = new TextEntity
                {
                    PlainText = b.Text3D.Text,
                    Plane = b.Location,
                    DimensionStyleId = b.Style.Id
                };
                // Each ID is stored on its item, so the returned list follows Bank order.
                b.ID = doc.Objects.AddText(text, b.Attributes);
            }
            List<Guid> guids = (Bank.Select(i => i.ID)).ToList();
            return guids;
        }
    }
}
