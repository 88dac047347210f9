/*
 * Bakes the component's input geometry into the active Rhino document, one grid cell per run, and
 * adds a frame curve and a text label to each cell. A run bakes only when the Bake input is true
 * or the button is activated. Each run either takes the cell index from the N input or increments
 * Count, then lays the cell out in rows of RowSize using the boundary rectangle's size. Every
 * baked object goes through Baker, which moves it into the cell. solveGroupStructure sets the
 * Gcoder, Harvest and Boundle delegates that group objects by a chosen key, and chooseStyle
 * prepares the shared text style. Both must run, from AddedToDocument, Read or the menu, before
 * SolveInstance relies on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using GH_IO.Serialization;
using GalapagosComponents;

using GH_Point = Grasshopper.Kernel.Types.GH_Point;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.DocObjects;
using Heteroptera.Properties;

using Action = System.Action;

namespace Heteroptera
{
    public class Tools_Ovulation : Hetero_Component_With_ButtonCount
    {
        /// <summary>
        /// Column count used until a stored "RowSize" value exists.
        /// </summary>
        const int defaultNumberOfRowCount = 8;

        /// <summary>
        /// Boundary rectangle moved into the current cell; it is returned on output R and is the
        /// source of the baked frame.
        /// </summary>
        Rectangle3d _histoframe;
        /// <summary>
        /// Offset from the boundary's own position to the current cell, applied to every object
        /// baked in this run.
        /// </summary>
        Vector3d Translation;
        /// <summary>
        /// Called once per run with Count after all ids are harvested; it is either a no-op or
        /// creates one Rhino group per key in guidBank.
        /// </summary>
        Action<int>     Boundle;
        RhinoDoc        doc;
        /// <summary>
        /// Maps an object's attributes to the key that decides which per-run group the object
        /// joins.
        /// </summary>
        Func<ObjectAttributes, string> Gcoder;



        /// <summary>
        /// Grouping key to baked object ids; rebuilt empty at the start of every baking run.
        /// </summary>
        Dictionary<string, List<Guid>> guidBank;
        /// <summary>
        /// Records a baked id under its key, or does nothing when grouping is "None".
        /// </summary>
        Action<string, Guid>     Harvest;
        /// <summary>
        /// Static, so every instance shares one dimension style and one font size; Baker syncs the
        /// style's text height to FontSize.
        /// </summary>
        static DimensionStyle StyleM;
        static double FontSize = 1.0;

        /// <summary>
        /// Number of cells per row before the grid wraps to the next row; persisted under
        /// "RowSize".
        /// </summary>
        public int RowSize { get; set; } = 8;

        public Tools_Ovulation() : base
            (
            "Ovulate",
            "Ovulate",
            "Bake separate items ordered in a grid " +
            " ,you can use a button to ovulate new ones " +
            Properties.Resources.s_refresh +
            "\nYou can Right click on the Ovulate icon and choose \"Grouping\" " +
            "mode to group baked geometries in each step, or choose both \"Grouping\" & \"Layer\" modes" +
            " to group baked objects having the same layer",
            Properties.Resources.ToolSub,
            "Generate!",
            0
            )
        {
            RowSize = defaultNumberOfRowCount;
        }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ovl; } }

        public override Guid ComponentGuid
        {
            get { return new Guid("23269501-FE8D-4DC8-947A-4CC04E2121D6"); }
        }

        /// <summary>
        /// Builds a Group All toggle, a Grouping submenu whose checked entry matches the stored
        /// mode, and a Row Size numeric editor.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            ToolStripMenuItem grouper;
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Group All", Menu_Clicked, true,
                GetValue(Resources.GroupAll, true)).ToolTipText = "Group All objects including the frame and the text";
            // Current grouping mode, "Layer" when nothing has been stored yet.
            string S = GetValue("GroupBy", "Layer");
            grouper = GH_DocumentObject.Menu_AppendItem(menu, "Grouping:", Menu_Clicked, true, S != "None");
            grouper.ToolTipText = "Grouping the results in each step";
            ToolStripDropDown subMenu = grouper.DropDown;
            GH_DocumentObject.Menu_AppendItem(subMenu, "None", 
                Menu_Clicked, true, S == "None").ToolTipText
                = "Doesn't Group object in subcategories";
            GH_DocumentObject.Menu_AppendItem(subMenu, "By Branch", 
                Menu_Clicked, true, S == "Branch").ToolTipText
                = "Group objects in same Brace of the tree in subcategories";
            GH_DocumentObject.Menu_AppendItem(subMenu, "By Layer", 
                Menu_Clicked, true, S == "Layer").ToolTipText
                = "Group objects in a same Layer in subcategories";
            GH_DocumentObject.Menu_AppendItem(subMenu, "By Name", 
                Menu_Clicked, true, S == "Name").ToolTipText
                = "Group objects in a same Name in subcategories";
            GH_DocumentObject.Menu_AppendItem(subMenu, "By Color", 
                Menu_Clicked, true, S == "Color").ToolTipText
                = "Group objects in a same Color in subcategories";

            GH_DocumentObject.Menu_AppendSeparator(menu);
            ToolStripMenuItem RowSizeItem = GH_DocumentObject.Menu_AppendItem(menu,
                "Row Size:", Menu_Clicked, true, S != "None");
            RowSizeItem.ToolTipText = "Number of items in a row";

            grouper.ToolTipText = "The number of baking item in each row";
            // Re-read so the editor shows the persisted value rather than a stale field.
            RowSize = GetValue("RowSize", defaultNumberOfRowCount);
            // Allowed range is 1 to 500. Tag keeps the value from when the menu opened so Escape
            // can restore it.
            NumericUpDown RowSizeNUD = new NumericUpDown()
            {
                Maximum = 500,
                ThousandsSeparator = true,
                Increment = 1,
                Minimum = 1,
                Value = RowSize,
                DecimalPlaces = 0,
                Tag = RowSize
            };
            RowSizeNUD.ValueChanged += Menu_RowSizeChanged;
            GH_DocumentObject.Menu_AppendCustomItem(RowSizeItem.DropDown, RowSizeNUD, Menu_RowSizeKeyDown, true, 200, true);

            GH_DocumentObject.Menu_AppendSeparator(menu);
        }
        /// <summary>
        /// An unchanged value exits early, so no undo entry is made. Otherwise the new size is
        /// stored and a re-solve is triggered; cells already baked are not moved.
        /// </summary>
        protected void Menu_RowSizeChanged(object sender, EventArgs e)
        {
            NumericUpDown n = (NumericUpDown)sender;
            if (RowSize == Convert.ToInt32(n.Value)) return;

            RecordUndoEvent("BarGraph Count");
            RowSize = Convert.ToInt32(n.Value);

            SetValue("RowSize", RowSize);
            Attributes.ExpireLayout();
            ExpireSolution(true);
        }


        /// <summary>
        /// Escape or Cancel puts RowSize back to the value saved in the control's Tag and
        /// re-solves.
        /// </summary>
        protected void Menu_RowSizeKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Cancel:
                case Keys.Escape:
                    RowSize = Convert.ToInt32(sender.Control.Tag);
                    Attributes.ExpireLayout();
                    ExpireSolution(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Dispatches on the clicked item's text. "Group All" toggles the flag, "None" clears
        /// grouping, and any "By X" item stores X (Branch, Layer, Name or Color). Other items only
        /// record undo and re-solve. The delegates are rebuilt before the solution expires.
        /// </summary>
        void Menu_Clicked(object sender, EventArgs e)
        {
            RecordUndoEvent("Ovulation Grouping Mode");

            var item = sender.ToString();
            switch (item)
            {
                case "Group All":
                    SetValue(Resources.GroupAll, !GetValue(Resources.GroupAll, true));
                    break;
                case "None":
                    SetValue(Resources.GroupBy, "None");
                    break;
                default:
                    if (item.StartsWith("By ")) 
                    {
                        var value = item.Substring(3);
                        SetValue(Resources.GroupBy, value);
                    }
                    break;
            }
            solveGroupStructure();
            ExpireSolution(true);
        }


        /// <summary>
        /// Captures the active document that Boundle's group creation uses during this solve.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            doc = RhinoDoc.ActiveDoc;
        }

        /// <summary>
        /// SolveInstance reads inputs 0 (G), 1 (A) and 4 (N) by index, so their order must be kept.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.GeoSub, "G", "Geometry to bake", GH_ParamAccess.tree);
            pManager.AddParameter(new Att_Par(), "Attribute (Optional)", "A", Tools_QHatch.attdefine, GH_ParamAccess.tree);
            pManager.AddRectangleParameter("Boundary", "R", "Bounding rectangle bound for baking geometry", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "T", "an string to bake with geometry (use '_step' to retrieve the item number", GH_ParamAccess.item, "Generation item #_step");
            pManager.AddIntegerParameter("Iteration (Optional)", "N", "Optional external forced iteration number, if omited the internal incrimental number would be used", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Bake", "B", "Baking geometries (It would be the same as clicking on the 'Ovulate' button).", GH_ParamAccess.item, false);

            pManager[1].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vector", "V", "Vector of current position", GH_ParamAccess.item);
            pManager.Register_IntegerParam("Number", "N", "Number of iteration", GH_ParamAccess.item);
            pManager.Register_RectangleParam("Rectangle", "R", "The latest baking frame");
        }



        /// <summary>
        /// Sets the canvas message, e.g. "[ Group by Layer ]" when Group All is on, and builds the
        /// grouping delegates. For "None", Harvest and Boundle do nothing and Gcoder falls back to
        /// an empty key only if it is still unset. Layer, Color and Name key on that attribute. Any
        /// other mode, including Branch, keys on the attributes object's hash code. Example: two
        /// objects on layer index 3 in run 5 form a group named "Ovulate 5-3".
        /// </summary>
        void solveGroupStructure()
        {
            var groupBy = GetValue(Resources.GroupBy, "Layer");
            Message = (groupBy != "None") ? "Group by " + groupBy : "None";
            if (GetValue(Resources.GroupAll, true))
                Message = "[ " + Message + " ]";
            if (groupBy == "None")
            {
                if (Gcoder == null)
                    Gcoder = (i => string.Empty);
                Harvest = new Action<string, Guid>((s, g) => { });
                Boundle = new Action<int>((i) => { });
            }
            else
            {
                switch (groupBy)
                {
                    case "Layer":
                        Gcoder = (i => i.LayerIndex.ToString());
                        break;
                    case "Color":
                        Gcoder = (i => i.ObjectColor.ToString());
                        break;
                    case "Name":
                        Gcoder = (i => i.Name);
                        break;
                    default:
                        Gcoder = (i => i.GetHashCode().ToString());
                        break;
                }
                Harvest = new Action<string, Guid>((s, g) =>
                {
                    if (!guidBank.ContainsKey(s))
                        guidBank.Add(s, new List<Guid>());
                    guidBank[s].Add(g);
                });
                Boundle = new Action<int>((i) => guidBank.Keys.ToList().ForEach(k =>
                    doc.Groups.Add("Ovulate "+i+ "-" + k, guidBank[k])));

            }
         
        }
        /// <summary>
        /// Resets the counter. Without an N input, the next bake increments it to 1, which is
        /// column 1 of the first row, not cell 0.
        /// </summary>
        public override void OnDoubleClick()
        {
            Count = 0;
            chooseStyle();
        }


        /// <summary>
        /// Rebuilds the delegates, text style and row size from the loaded values, because none of
        /// them are serialized as fields.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            bool flag  = base.Read(reader);

            solveGroupStructure();
            chooseStyle();
            RowSize = GetValue("RowSize", defaultNumberOfRowCount);

            return flag;
        }

        /// <summary>
        /// Finds the "Ovulation" dimension style in the active document, or creates it with a
        /// monospace font and bottom vertical alignment.
        /// </summary>
        void chooseStyle()
        {
            string stylename = "Ovulation";
            doc = RhinoDoc.ActiveDoc;
            DimStyleTable dimStyleTable = doc.DimStyles;
            StyleM = dimStyleTable.FindName(stylename);
            if (StyleM != null)
                return;
            StyleM = dimStyleTable[dimStyleTable.Add(stylename)];
            StyleM.Font = new Rhino.DocObjects.Font("Lucida Sans Typewriter");
            StyleM.TextVerticalAlignment = Rhino.DocObjects.TextVerticalAlignment.Bottom;
        }


        public override void AddedToDocument(GH_Document document)
        {
            base.AddedToDocument(document);

            chooseStyle();
            solveGroupStructure();
        }



        /// <summary>
        /// Does nothing unless the Bake input is true or the button has activated the component.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool bake = false;
            DA.GetData("Bake", ref bake);
            if (!bake && !Activated)
                return;

            var overall = 0;
            // A supplied N forces the cell index; otherwise the stored counter advances by one.
            if (DA.GetData(4, ref overall))
                Count = overall;
            else
                Count = Count + 1;

            var area = new Rectangle3d();
            if (!DA.GetData("Boundary", ref area))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Use a Rectangle as boundary");
                return;
            }
             
            var textor = "";

            // Label height scales with the boundary height, e.g. 130 units gives 2. The absolute
            // value is taken later because an interval's length can be negative.
            var fontsize = area.Y.Length / 65.0;
            var col = Count % RowSize;


            DA.GetDataTree(0, out GH_Structure<IGH_GeometricGoo> geos);
            if (geos.IsEmpty)
                return;

            DA.GetDataTree(1, out GH_Structure<Att_Goo> attribs);
            // With no attributes supplied, one default entry is appended so the pairing loop still
            // has data.
            if (attribs.IsEmpty)
                attribs.Append(new Att_Goo("Ovulation"));
            

            DA.GetData("Text", ref textor);
            // Integer division gives the row. With RowSize 8 and Count 10, col is 2 and the row is
            // (10-2)/8 = 1, so the offset is (2·width, 1·height).
            var loc = new Point3d(col * area.X.Length, (Count - col) / RowSize * area.Y.Length, 0.0);
            var firsCorner = loc + area.Corner(0);

            Translation = new Vector3d(loc);
            guidBank = new Dictionary<string, List<Guid>>();

            var guids = new List<Guid>();

            // Attribute branches pair with geometry branches in order. Once they run out, the last
            // attribute list is reused.
            var bit = attribs.Branches.GetEnumerator();
            List<Att_Goo> attbm = new List<Att_Goo>();

            foreach (var br in geos.Branches)
            {
                if (bit.MoveNext())
                    attbm = bit.Current.ToList();

                var ggen = new List<object>(br);
                var attng = attbm.GetEnumerator();
                // Each branch starts from default attributes. Within a branch, attributes pair
                // with items in order, and the last one carries over to any remaining items.
                ObjectAttributes att = new ObjectAttributes();

                foreach (var obj in ggen)
                {
                    if (attng.MoveNext())
                        att = attng.Current.Value;

                    Guid ggg = Baker(obj, att, Transform.Translation(Translation));
                    guids.Add(ggg);

                    // The key comes from the attributes the object was baked with, so the grouping
                    // mode decides which objects share a group.
                    var hint = Gcoder(att);
                    Harvest(hint, ggg);
                }
            }
            // "_step" becomes Count padded to three digits, e.g. 7 gives "007" and 1234 stays
            // "1234".
            var txt = textor.Replace("_step", Count.ToString("000"));
            fontsize = Math.Abs(fontsize);
            // Stored statically so Baker can bring the shared style's text height in line.
            FontSize = fontsize;
            // Places the label four text heights right of and one text height above the cell's
            // first corner.
            firsCorner += new Vector3d(4 * fontsize, fontsize, 0.0);
            DA.SetData(1, Count);
            DA.SetData(0, Translation);
            _histoframe = area;
            _histoframe.Transform(Transform.Translation(Translation));
            DA.SetData(2, _histoframe);
            var pl = Plane.WorldXY;
            pl.Translate(new Vector3d(firsCorner));
            var outline = _histoframe.ToNurbsCurve();

            var ent = new TextEntity
            {
                Plane = pl,
                PlainText = txt,
                Justification = TextJustification.Left | TextJustification.Bottom,
                TextHeight = fontsize,
                DimensionStyleId = StyleM.Id,
                Font = StyleM.Font
            };


            // The frame outline is baked with default attributes, and its id and the text's id
            // join the list grouped by Group All.
            Guid id = new Guid();
            new GH_Curve(outline).BakeGeometry(doc, new ObjectAttributes(), out id);
            guids.Add(id);
            guids.Add(doc.Objects.AddText(ent));
            // Group All puts the geometry, frame and label of this run into one group, in addition
            // to any per-key groups.
            if (GetValue(Resources.GroupAll, true))
                doc.Groups.Add(guids);
            // Runs after every object has been harvested, so each per-key group holds all of this
            // run's objects for that key.
            Boundle(Count);

        }

        /// <summary>
        /// Adds an id under a key, creating the key's list on first use.
        /// </summary>
        void ne(string s, Guid g)
        {
            if (!guidBank.ContainsKey(s))
                guidBank.Add(s, new List<Guid>());
            guidBank[s].Add(g);
        }
        /// <summary>
        /// Creates one Rhino group per key, named "Ovulate " + i + "-" + key.
        /// </summary>
        void nf(int i)
        => guidBank.Keys.ToList().ForEach(k =>
              doc.Groups.Add("Ovulate " + i + "-" + k, guidBank[k]));

        /// <summary>
        /// Writes a colour as channel letters followed by values, e.g. A255 R10 G20 B30 gives
        /// "A255R10G20B30".
        /// </summary>
        static string Format(Color c)
        {
            return new StringBuilder("A")
                .Append(c.A)
                .Append("R")
                .Append(c.R)
                .Append("G")
                .Append(c.G)
                .Append("B")
                .Append(c.B)
                .ToString();
        }

        /// <summary>
        /// Left empty, so the host's bake command adds nothing; baking happens only during a solve.
        /// </summary>
        public override void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
        {
        }
        /// <summary>
        /// First updates the shared style's text height if it differs from FontSize. It then picks
        /// a bake call from the goo's type name and moves the new object by the given transform.
        /// Example: "Grasshopper.Kernel.Types.GH_Brep" splits on '_' into "Brep", which matches
        /// index 7. A name matching none of the first eight entries leaves i at 8, so the object is
        /// baked through IGH_BakeAwareData if it implements it. Otherwise id stays an empty Guid.
        /// </summary>
        static Guid Baker(object g, ObjectAttributes attrib, Transform transform)
        {
            var thedoc = RhinoDoc.ActiveDoc;
            if (StyleM.TextHeight != FontSize)
            {
                StyleM.TextHeight = FontSize;
                thedoc.DimStyles.Modify(StyleM, StyleM.Index, true);
            }
            var id = new Guid();
            string[] desType = new string[] {"Point", "Line", "Rectangle",
                "Circle", "Curve", "Surface", "Box", "Brep", "Mesh","" };

            int i = 0;
            var instance = g.GetType().ToString();
            var trim = instance.Split('_');
            var ggtype = trim[1];
            while (i < 8 && ggtype != desType[i]) i++;
            if (i == 0) (g as GH_Point).BakeGeometry(thedoc, attrib, out id);
            else if (i == 1) (g as GH_Line).BakeGeometry(thedoc, attrib, out id);
            else if (i == 2) (g as GH_Rectangle).BakeGeometry(thedoc, attrib, out id);
            else if (i == 3) (g as GH_Circle).BakeGeometry(thedoc, attrib, out id);
            else if (i == 4) (g as GH_Curve).BakeGeometry(thedoc, attrib, out id);
            else if (i == 5) (g as GH_Surface).BakeGeometry(thedoc, attrib, out id);
            else if (i == 6) (g as GH_Box).BakeGeometry(thedoc, attrib, out id);
            else if (i == 7) (g as GH_Brep).BakeGeometry(thedoc, attrib, out id);
            else if (i == 8) (g as IGH_BakeAwareData)?.BakeGeometry(thedoc, attrib, out id);

            // Moves the baked object into the current cell; the returned id is the one captured
            // from the bake call.
            thedoc.Objects.Transform(id, transform, true);
            return id;
        }
    }
}
