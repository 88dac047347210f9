/*
 * Both classes are hidden Grasshopper components that bake a geometry tree into the Rhino document
 * one batch per step, moving each batch into the next cell of a grid whose cell size is the
 * boundary rectangle. A step runs when the Control input is 2 or the base class reports Activated.
 * Control 1 resets the shared step Count, and SolveInstance increments Count before using it to
 * pick the cell. Per-item layer names come from a parallel text tree, Baker picks the bake call
 * from the goo's type name, and grouping follows flags that the context menu stores through
 * GetValue and SetValue. Each step also bakes the moved rectangle outline and a numbered text
 * label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using S = System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Rhino;
using Heteroptera.Kernel.UI;
namespace Heteroptera
{
    /// <summary>
    /// Hidden component that bakes inside SolveInstance. It differs from Tools_Ovulate_OBSOLETE
    /// mainly in hooking AppendAdditionalMenuItems and in resetting Count on double-click.
    /// </summary>
    public class Ovulataion_OBSOLETE : Hetero_Component_With_ButtonCount
    {
        /// <summary>
        /// The boundary rectangle moved into the current cell. It is kept between solutions but
        /// rewritten before each use.
        /// </summary>
        Rectangle3d _histoframe;
        /// <summary>
        /// Offset of the current grid cell from the world origin. It serves both as the bake
        /// translation and as output V.
        /// </summary>
        Vector3d _v;
        /// <summary>
        /// Document captured in BeforeSolveInstance. SolveInstance bakes and groups through it,
        /// while Baker reads RhinoDoc.ActiveDoc itself.
        /// </summary>
        RhinoDoc doc;
        public Ovulataion_OBSOLETE() : base("Ovulate","Ovulate","Bake separate items ordered in a grid ,you can use a button to ovulate new ones " + Heteroptera.Properties.Resources.s_refresh + "\nYou can Right click on the Ovulate icon and choose \"Grouping\" mode to group baked geometries in each step, or choose both \"Grouping\" & \"Layer\" modes to group baked objects having the same layer", Properties.Resources.ToolSub, "Ovulate", 0) { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while a saved definition holding
        /// this GUID still loads it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override System.Drawing.Bitmap Icon { get { return Heteroptera.Properties.Resources.ovl; } }
        /// <summary>
        /// Fixed GUID that Grasshopper uses to match saved instances to this class, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid { get { return new System.Guid("{cf5ce624-83ac-4913-b0f7-761f115a7d3a}"); } }

        /// <summary>
        /// Builds the four grouping items. The three sub-items are enabled only while "Grouping:"
        /// is on, and their check marks show the stored flags with the same defaults that
        /// SolveInstance reads.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Grouping:", Menu_Clicked, true, GetValue("grouptest", true)).ToolTipText = "Grouping the results in each step";
            GH_DocumentObject.Menu_AppendItem(menu, "By Branch", Menu_Clicked, GetValue("grouptest", true), !GetValue("GroupByLayer", false)).ToolTipText = "Group objects in same Brace of the tree";
            GH_DocumentObject.Menu_AppendItem(menu, "By Layer", Menu_Clicked, GetValue("grouptest", true), GetValue("GroupByLayer", false)).ToolTipText = "Group objects in a same Layer";
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "By Sequence", Menu_Clicked, GetValue("grouptest", true), GetValue("GroupAll", false)).ToolTipText = "Group All objects including the frame and the text";
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }
        /// <summary>
        /// Dispatches on sender.ToString(), which for a ToolStripItem is its text, so each case
        /// label must match a caption in the menu builder exactly.
        /// </summary>
        private void Menu_Clicked(Object sender, System.EventArgs e)
        {
            // Recorded before the flag changes, so undo restores the previous grouping mode.
            RecordUndoEvent("Ovulation Grouping Mode");
            switch (sender.ToString())
            {
                case ("Grouping:"):
                    SetValue("grouptest", !GetValue("grouptest", true));
                    break;
                case ("By Branch"):
                    // By Branch and By Layer write one shared flag, so they behave as a pair of
                    // radio choices.
                    SetValue("GroupByLayer", false);
                    break;
                case ("By Layer"):
                    SetValue("GroupByLayer", true);
                    break;
                case ("By Sequence"):
                    SetValue("GroupAll", !GetValue("GroupAll", false));
                    break;
                default:
                    break;
            }
            // Recomputing refreshes Message; with Control at 2, that recompute also bakes another
            // step.
            ExpireSolution(true);
        }
        public override void CreateAttributes()
        {
            m_attributes = new AttributeWithCounter(this, -6, 25);
        }
        /// <summary>
        /// Runs before each solve, so the document field follows whichever Rhino document is active
        /// at that moment.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            doc = RhinoDoc.ActiveDoc;
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Properties.Resources.GeoSub, "G", "Geometry to bake", GH_ParamAccess.tree);
            pManager.AddTextParameter("Layer Name(Optional)", "L", "LayerName per each object", GH_ParamAccess.tree);
            // Optional so the component can sit idle, but SolveInstance stops with an error if no
            // rectangle arrives when a step runs.
            pManager.AddRectangleParameter("Boundary", "R", "Bounding rectangle bound for baking geometry", GH_ParamAccess.item);
            // Any "_step" in this text is later replaced by the three-digit step count.
            pManager.AddTextParameter("Text", "T", "an string to bake with geometry (use '_step' to retrieve the item number", GH_ParamAccess.item, "Gereration _step");
            pManager.AddIntegerParameter("Control", "C", "Control Parameter which could be used for  reset or holding  add key.." + "\n   0: Edge State → Ready to add frame via Add_Frame button " + "\n   1: Reset → Clearing all saved key frames from memory" + "\n   2: Hold → Adding frame in each iteration\n" + Properties.Resources.ParamOption, GH_ParamAccess.item, 0);
            // Index 4 is the Control input just added. Each name in AttributeWithButton.Controles
            // becomes a named value equal to its position.
            var list = pManager[4] as Grasshopper.Kernel.Parameters.Param_Integer;
            for (int i = 0; i < AttributeWithButton.Controles.Count; i++)
            {
                list.AddNamedValue(AttributeWithButton.Controles[i], i);
            }
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Outputs are set only when a step runs, so they stay empty on idle solutions.
            pManager.Register_VectorParam("Vector", "V", "Vector of current position", GH_ParamAccess.item);
            pManager.Register_IntegerParam("Number", "N", "Number of iteration", GH_ParamAccess.item);
            pManager.Register_RectangleParam("Rectangle", "R", "The latest baking frame");
        }

        /// <summary>
        /// Double-clicking restarts the numbering, so the next step lands at Count 1 again.
        /// </summary>
        public override void  OnDoubleClick()
        {
            Count = 0;
        }

        protected override void SolveInstance(IGH_DataAccess Da)
        {
            // C stays 0 (edge) if the Control input supplies nothing.
            int C = 0;
            Rectangle3d _histo=new Rectangle3d() ;
            String VarText = "";
            Da.GetData("Control", ref C);
            // Any C other than 1 or 2 is shown as Edge.
            string status = GetValue("grouptest", true) ? "InGroup by " + (GetValue("GroupByLayer", false) ? "Layer" : "Branch") : "NoGroup";
            base.Message = (status) + "\n Control: " + (C == 1 ? "Reset" : (C == 2 ? "Hold" : "Edge"));
            // The reset happens before the step test, so C = 1 bakes nothing unless Activated is
            // also set; in that case it bakes as step 1.
            if (C == 1) Count = 0;
            GH_Structure<IGH_GeometricGoo> MyThreeD;
            GH_Structure<GH_String> Texts;
            Da.GetDataTree<IGH_GeometricGoo>(0, out MyThreeD);
            Da.GetDataTree<GH_String>(1, out Texts);
            // An empty layer tree gets one entry holding "Ovulation", so every geometry branch
            // later finds a name list.
            if (Texts.DataCount < 1) Texts.Append(new GH_String("Ovulation"));
            if (C == 2 || Activated)
            {
                // The rectangle is read only when a step runs, so a missing boundary blocks baking
                // without flagging idle solutions.
                if (!Da.GetData(2, ref _histo))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Use a Rectangle as boundary");
                    return;
                }
                int Acount = Texts.Branches.Count; int I = -1;
                Count++; Da.GetData("Text", ref VarText);
                // myRow is the column in an eight-wide grid, and the integer part of Count / 8 is
                // the row. For example, Count 1 gives column 1 row 0, Count 8 gives column 0 row
                // 1, and Count 9 gives column 1 row 1.
                int SteppingCount = 8, myRow = 0; myRow = Count % SteppingCount;
                // Label height is one sixty-fifth of the rectangle's Y side, so a rectangle 130
                // units tall gives a height of 2.
                double txtheight = ( _histo.Y.Length /65) ;
                // The offset is measured from the world origin, not from the rectangle. (Count -
                // myRow) / SteppingCount is integer division before scaling, so width 10, height 5
                // and Count 9 give (10, 5, 0).
                var pt = new Point3d(myRow * _histo.X.Length, (Count - myRow) / SteppingCount * _histo.Y.Length, 0);
                // re starts at the moved first corner of the rectangle and becomes the label
                // anchor.
                Point3d re = pt + _histo.Corner(0);
                _v = new Vector3d(pt); int d = 0;
                var IdsList = new List<List<Guid>>();
                Dictionary<int, List<Guid>> layerguids = new Dictionary<int, List<Guid>>();
                Dictionary<int, int> layerindices = new Dictionary<int, int>();
                Dictionary<int, String> layerFullnames = new Dictionary<int, String>();
                var ids = new List<Guid>();
                foreach (List<IGH_GeometricGoo> Lang in MyThreeD.Branches)
                {
                    List<Guid> Mysubs = new List<Guid>();
                    IdsList.Add(Mysubs);
                    I++; d = 0;
                    List<string> TextLayers = new List<string>();
                    TextLayers = stringize_list(I < Acount ? Texts.Branches[I] : Texts.Branches.Last<List<GH_String>>());
                    int LOL = TextLayers.Count;
                    // An empty name branch (the tree has data in other branches only) gives no
                    // name, so its items go under key 0 below.
                    string last = TextLayers.LastOrDefault<string>();
                    List<object> Branch = new List<object>(Lang);
                    foreach (object brobj in Branch)
                    {
                        // d restarts with each branch, so layer names are picked by the index
                        // inside the current branch. Once d passes the end of this branch's name
                        // list, the last name is reused.
                        string LayerName = d < LOL ? TextLayers[d] : last;
                        Rhino.DocObjects.ObjectAttributes attObj = new Rhino.DocObjects.ObjectAttributes();
                        int indexLayer = 0;
                        // Empty or invalid names keep layer index 0; any other name is resolved
                        // through Tools_QuickBake.GetLayerindex.
                        if (!String.IsNullOrEmpty(LayerName) && Rhino.DocObjects.Layer.IsValidName(LayerName))
                            indexLayer = Tools_QuickBake.GetLayerindex(LayerName, doc);
                        attObj.LayerIndex = indexLayer;
                        // Baker adds the object and then moves it by the cell offset _v.
                        Guid GuiD = Baker(brobj, attObj, Rhino.Geometry.Transform.Translation(_v));
                        Mysubs.Add(GuiD);
                        // layerguids collects ids per layer index for By Layer grouping.
                        // layerFullnames keeps the first name seen for each index, to serve as the
                        // group label.
                        if (!layerguids.ContainsKey(indexLayer))
                            layerguids.Add(indexLayer, new List<Guid>());
                        if (!layerFullnames.ContainsKey(indexLayer))
                            layerFullnames.Add(indexLayer, LayerName);
                        layerguids[indexLayer].Add(GuiD);
                        ids.AddRange(Mysubs);
                        d++;
                    }

                    // By Branch mode makes one named group per geometry branch, for example
                    // "Ovulate 3-0" for step 3, branch 0.
                    if (GetValue("grouptest", true) && !GetValue("GroupByLayer", false))
                        doc.Groups.Add(String.Format("Ovulate {0}-{1}", Count, I.ToString()), Mysubs);
                }
                // Runs after all branches, so items on one layer from different branches end up in
                // the same group.
                if (GetValue("grouptest", true) && GetValue("GroupByLayer", false))
                {
                    foreach (KeyValuePair<int, List<Guid>> kv in layerguids)
                        doc.Groups.Add(String.Format("Ovulate {0}-{1}", Count, layerFullnames[kv.Key]), kv.Value);
                }
                // "_step" becomes Count padded to three digits, so step 7 writes "007".
                String Final = VarText.Replace("_step", Count.ToString("000"));
                txtheight = Math.Abs(txtheight);
                // Moves the label anchor four text heights right and one up from the moved corner;
                // with height 2 the shift is (8, 2).
                re += new Vector3d(4*txtheight,txtheight,0);
                Da.SetData(1, Count);    Da.SetData(0, _v);
                // Rectangle3d is a struct, so the field holds a moved copy and _histo stays in
                // place.
                _histoframe = _histo;   _histoframe.Transform(Rhino.Geometry.Transform.Translation(_v));
                Da.SetData(2, (_histoframe));
                // The label plane is world XY moved to the anchor; bottom-left justification puts
                // the text's lower left corner there.
                var plane = Rhino.Geometry.Plane.WorldXY; plane.Translate(new Vector3d(re));
                var col = _histoframe.ToNurbsCurve();
                var mybox = new TextEntity();
                      mybox.Plane = plane;
                      mybox.PlainText= Final;
                      mybox.Justification = TextJustification.BottomLeft;
                mybox.TextHeight= txtheight;

                var r = new GH_Curve(col);
                Guid guid = new Guid();
                // The outline bakes with fresh default attributes, not the per-item layer
                // attributes, and is not translated again because _histoframe is already moved.
                r.BakeGeometry(doc, new Rhino.DocObjects.ObjectAttributes(), ref guid);
                ids.Add(guid);
                ids.Add(doc.Objects.AddText(mybox));
                // GroupAll is checked by itself, without grouptest, and the group is added to the
                // active document rather than to the doc field.
                if (GetValue("GroupAll", false)) { RhinoDoc.ActiveDoc.Groups.Add(ids); }
            }
        }
        /// <summary>
        /// Writes a colour as tagged channel values. For example, alpha 255, red 10, green 20 and
        /// blue 30 give "A255R10G20B30".
        /// </summary>
        static string Format(System.Drawing.Color c)
        {
            string outp = new StringBuilder("A").Append(c.A.ToString()).Append("R").Append(c.R.ToString()).Append("G").Append(c.G.ToString()).Append("B").Append(c.B.ToString()).ToString(); return outp;
        }
        /// <summary>
        /// Bakes one goo with the given attributes, transforms the new object in the document, and
        /// returns the id that the bake produced.
        /// </summary>
        Guid Baker(object g, Rhino.DocObjects.ObjectAttributes attrib, Rhino.Geometry.Transform transform)
        {
            Guid id = new Guid();
            var types = new string[10] { "Point", "Line", "Rectangle", "Circle", "Curve", "Surface", "Box", "Brep", "Mesh", "" };
            int i = 0; var doc = Rhino.RhinoDoc.ActiveDoc;
            // "Grasshopper.Kernel.Types.GH_Brep" splits into "Grasshopper.Kernel.Types.GH" and
            // "Brep", and the second part selects the case. A type name with no underscore has no
            // second part, so the indexer throws.
            var t = g.GetType().ToString();
            var o = t.Split('_')[1];
            // Only the first eight names are searched, so a "Mesh" goo is found by falling through
            // to i == 8. Any other kind also ends at 8 and bakes as whatever bake-aware goo it is.
            while (i < 8)
            {
                if (o == types[i]) break;
                else
                    i++;
            }
            // Indices 0 to 7 call the concrete goo's ref overload. Index 8 goes through
            // IGH_BakeAwareData, and the null-conditional call skips baking when g is not
            // bake-aware, which leaves id empty.
            if (i == 0) (g as GH_Point).BakeGeometry(doc, attrib, ref id);
            else if (i == 1) (g as GH_Line).BakeGeometry(doc, attrib, ref id);
            else if (i == 2) (g as GH_Rectangle).BakeGeometry(doc, attrib, ref id);
            else if (i == 3) (g as GH_Circle).BakeGeometry(doc, attrib, ref id);
            else if (i == 4) (g as GH_Curve).BakeGeometry(doc, attrib, ref id);
            else if (i == 5) (g as GH_Surface).BakeGeometry(doc, attrib, ref id);
            else if (i == 6) (g as GH_Box).BakeGeometry(doc, attrib, ref id);
            else if (i == 7) (g as GH_Brep).BakeGeometry(doc, attrib, ref id);
            else if (i == 8) (g as IGH_BakeAwareData)?.BakeGeometry(doc, attrib, out id);
            // deleteOriginal is true, so the translated object replaces the baked one instead of
            // leaving a copy at the original position.
            doc.Objects.Transform(id, transform, true); return id;
        }
        /// <summary>
        /// Turns one layer branch into plain strings in order, so item d of a geometry branch lines
        /// up with entry d.
        /// </summary>
        List<String> stringize_list(List<GH_String> pk)
        {
            var res = new List<string>();
            foreach (IGH_Goo i in pk)
            {
                string str; i.CastTo(out str);
                res.Add(str);
            }
            return res;
        }
    }
    /// <summary>
    /// Hidden twin of Ovulataion_OBSOLETE with its own GUID, a different fifth base argument and a
    /// different default label. It adds menu items through AppendAdditionalComponentMenuItems and
    /// has no double-click reset.
    /// </summary>
    public class Tools_Ovulate_OBSOLETE : Hetero_Component_With_ButtonCount
    {
        /// <summary>
        /// Same roles as in the first class: the moved frame, the current cell offset, and the
        /// document set before each solve.
        /// </summary>
        Rectangle3d _histoframe;
        Vector3d _v;
        RhinoDoc doc;
        public Tools_Ovulate_OBSOLETE() : base("Ovulate", "Ovulate", "Bake separate items ordered in a grid ,you can use a button to ovulate new ones " + Heteroptera.Properties.Resources.s_refresh + "\nYou can Right click on the Ovulate icon and choose \"Grouping\" mode to group baked geometries in each step, or choose both \"Grouping\" & \"Layer\" modes to group baked objects having the same layer", Properties.Resources.ToolSub, "Generate", 0) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override System.Drawing.Bitmap Icon { get { return Heteroptera.Properties.Resources.ovl; } }
        /// <summary>
        /// A separate GUID, so a saved file can hold both classes side by side.
        /// </summary>
        public override Guid ComponentGuid { get { return new System.Guid("36988c77-8e5e-496e-8611-d9d48dc414be"); } }

        /// <summary>
        /// Same items and enable rules as the first class, added through the component-menu hook.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Grouping:", Menu_Clicked, true, GetValue("grouptest", true)).ToolTipText = "Grouping the results in each step";
            GH_DocumentObject.Menu_AppendItem(menu, "By Branch", Menu_Clicked, GetValue("grouptest", true), !GetValue("GroupByLayer", false)).ToolTipText = "Group objects in same Brace of the tree";
            GH_DocumentObject.Menu_AppendItem(menu, "By Layer", Menu_Clicked, GetValue("grouptest", true), GetValue("GroupByLayer", false)).ToolTipText = "Group objects in a same Layer";
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "By Sequence", Menu_Clicked, GetValue("grouptest", true), GetValue("GroupAll", false)).ToolTipText = "Group All objects including the frame and the text";
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }
        /// <summary>
        /// Captions are matched by text, so renaming a menu item needs the matching case label
        /// changed here.
        /// </summary>
        private void Menu_Clicked(Object sender, System.EventArgs e)
        {
            RecordUndoEvent("Ovulation Grouping Mode");
            switch (sender.ToString())
            {
                case ("Grouping:"):
                    // Toggling grouping leaves the stored By Branch or By Layer choice in place
                    // for when grouping is turned back on.
                    SetValue("grouptest", !GetValue("grouptest", true));
                    break;
                case ("By Branch"):
                    SetValue("GroupByLayer", false);
                    break;
                case ("By Layer"):
                    SetValue("GroupByLayer", true);
                    break;
                case ("By Sequence"):
                    // By Sequence flips its own flag; turning grouping off does not clear it.
                    SetValue("GroupAll", !GetValue("GroupAll", false));
                    break;
                default:
                    break;
            }
            // Forces a new solution so Message shows the new mode at once.
            ExpireSolution(true);
        }
        public override void CreateAttributes() { m_attributes = new AttributeWithCounter(this, -6, 25); }
        protected override void BeforeSolveInstance()
        {
            // Refreshed before every solve, so baking targets the document active at that time.
            doc = RhinoDoc.ActiveDoc;
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Properties.Resources.GeoSub, "G", "Geometry to bake", GH_ParamAccess.tree);
            pManager.AddTextParameter("Layer Name(Optional)", "L", "LayerName per each object", GH_ParamAccess.tree);
            pManager.AddRectangleParameter("Boundary", "R", "Bounding rectangle bound for baking geometry", GH_ParamAccess.item);
            // With this default, step 12 is labelled "Generation item #012".
            pManager.AddTextParameter("Text", "T", "an string to bake with geometry (use '_step' to retrieve the item number", GH_ParamAccess.item, "Generation item #_step");
            pManager.AddIntegerParameter("Control", "C", "Control Parameter which could be used for  reset or holding  add key.." + "\n   0: Edge State → Ready to add frame via Add_Frame button " + "\n   1: Reset → Clearing all saved key frames from memory" + "\n   2: Hold → Adding frame in each iteration\n" + Properties.Resources.ParamOption, GH_ParamAccess.item, 0);
            // Named values on Control follow the order of AttributeWithButton.Controles.
            var list = pManager[4] as Grasshopper.Kernel.Parameters.Param_Integer;
            for (int i = 0; i < AttributeWithButton.Controles.Count; i++)
            {
                list.AddNamedValue(AttributeWithButton.Controles[i], i);
            }
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            // The boundary can be left unconnected until a step is actually requested.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_VectorParam("Vector", "V", "Vector of current position", GH_ParamAccess.item);
            pManager.Register_IntegerParam("Number", "N", "Number of iteration", GH_ParamAccess.item);
            pManager.Register_RectangleParam("Rectangle", "R", "The latest baking frame");
        }

        protected override void SolveInstance(IGH_DataAccess Da)
        {
            int C = 0;
            Rectangle3d _histo = new Rectangle3d();
            String VarText = "";
            // C keeps 0 when Control supplies no value.
            Da.GetData("Control", ref C);
            string status = GetValue("grouptest", true) ? "InGroup by " + (GetValue("GroupByLayer", false) ? "Layer" : "Branch") : "NoGroup";
            base.Message = (status) + "\n Control: " + (C == 1 ? "Reset" : (C == 2 ? "Hold" : "Edge"));
            // Reset precedes the step test, so a reset combined with Activated bakes as step 1.
            if (C == 1) Count = 0;
            GH_Structure<IGH_GeometricGoo> MyThreeD;
            GH_Structure<GH_String> Texts;
            Da.GetDataTree<IGH_GeometricGoo>(0, out MyThreeD);
            Da.GetDataTree<GH_String>(1, out Texts);
            // A fallback name keeps every geometry branch paired with at least one layer list.
            if (Texts.DataCount < 1) Texts.Append(new GH_String("Ovulation"));

            // The else binds to the inner if, so baking runs only when a step is requested and a
            // rectangle was read.
            if (C == 2 || Activated)
                if (!Da.GetData(2, ref _histo))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Use a Rectangle as boundary");
                    return;
                }
                else
                {
                    int Acount = Texts.Branches.Count; int I = -1;
                    Count++; Da.GetData("Text", ref VarText);
                    // With Count 16, myRow is 0 and (16 - 0) / 8 gives row 2, so the batch lands
                    // in column 0 of the third row.
                    int SteppingCount = 8, myRow = 0; myRow = Count % SteppingCount;
                    double txtheight = (_histo.Y.Length / 65);
                    // Width 4, height 3 and Count 10 give column 2, row 1, and an offset of (8, 3,
                    // 0) from the world origin.
                    var pt = new Point3d(myRow * _histo.X.Length, (Count - myRow) / SteppingCount * _histo.Y.Length, 0);
                    Point3d re = pt + _histo.Corner(0);
                    _v = new Vector3d(pt); int d = 0;
                    var IdsList = new List<List<Guid>>();
                    Dictionary<int, List<Guid>> layerguids = new Dictionary<int, List<Guid>>();
                    Dictionary<int, int> layerindices = new Dictionary<int, int>();
                    Dictionary<int, String> layerFullnames = new Dictionary<int, String>();
                    var ids = new List<Guid>();
                    foreach (List<IGH_GeometricGoo> Lang in MyThreeD.Branches)
                    {
                        List<Guid> Mysubs = new List<Guid>();
                        IdsList.Add(Mysubs);
                        I++; d = 0;
                        List<string> TextLayers = new List<string>();
                        // A shorter layer tree makes later geometry branches reuse its last
                        // branch.
                        TextLayers = stringize_list(I < Acount ? Texts.Branches[I] : Texts.Branches.Last<List<GH_String>>());
                        int LOL = TextLayers.Count;
                        // If the matched layer branch is empty, last is null, so every item in
                        // that branch keeps layer 0.
                        string last = TextLayers.LastOrDefault<string>();
                        List<object> Branch = new List<object>(Lang);
                        foreach (object brobj in Branch)
                        {
                            // d restarts with each branch. Once past this branch's list, the last
                            // name is reused.
                            string LayerName = d < LOL ? TextLayers[d] : last;
                            Rhino.DocObjects.ObjectAttributes attObj = new Rhino.DocObjects.ObjectAttributes();
                            int indexLayer = 0;
                            // Layer index 0 is used unless the name is non-empty and valid.
                            if (!String.IsNullOrEmpty(LayerName) && Rhino.DocObjects.Layer.IsValidName(LayerName))
                                indexLayer = Tools_QuickBake.GetLayerindex(LayerName, doc);
                            attObj.LayerIndex = indexLayer;
                            // Each object is baked and then moved by the same cell offset.
                            Guid GuiD = Baker(brobj, attObj, Rhino.Geometry.Transform.Translation(_v));
                            Mysubs.Add(GuiD);
                            // First name seen per index becomes the By Layer group label; a null
                            // name formats as empty text.
                            if (!layerguids.ContainsKey(indexLayer))
                                layerguids.Add(indexLayer, new List<Guid>());
                            if (!layerFullnames.ContainsKey(indexLayer))
                                layerFullnames.Add(indexLayer, LayerName);
                            layerguids[indexLayer].Add(GuiD);
                            ids.AddRange(Mysubs);
                            d++;
                        }

                        // One group per branch in By Branch mode, named with the step and the
                        // branch index.
                        if (GetValue("grouptest", true) && !GetValue("GroupByLayer", false))
                            doc.Groups.Add(String.Format("Ovulate {0}-{1}", Count, I.ToString()), Mysubs);
                    }
                    // Layer groups span branches, since they are keyed only by layer index.
                    if (GetValue("grouptest", true) && GetValue("GroupByLayer", false))
                    {
                        foreach (KeyValuePair<int, List<Guid>> kv in layerguids)
                            doc.Groups.Add(String.Format("Ovulate {0}-{1}", Count, layerFullnames[kv.Key]), kv.Value);
                    }
                    // Count 5 turns "_step" into "005".
                    String Final = VarText.Replace("_step", Count.ToString("000"));
                    txtheight = Math.Abs(txtheight);
                    re += new Vector3d(4 * txtheight, txtheight, 0);
                    Da.SetData(1, Count); Da.SetData(0, _v);
                    // The output rectangle is the moved copy; the input value is unchanged.
                    _histoframe = _histo; _histoframe.Transform(Rhino.Geometry.Transform.Translation(_v));
                    Da.SetData(2, (_histoframe));
                    var plane = Rhino.Geometry.Plane.WorldXY; plane.Translate(new Vector3d(re));
                    var col = _histoframe.ToNurbsCurve();
                    // Text height and anchor both scale with the rectangle's Y side, so labels
                    // keep their proportion across boundary sizes.
                    var mybox = new TextEntity()
                    {
                        Plane = plane,
                        PlainText = Final,
                        Justification = TextJustification.BottomLeft,
                        TextHeight = txtheight,

                    };

                    var r = new GH_Curve(col);
                    Guid guid = new Guid();
                    // The frame outline bakes with default attributes and no further transform.
                    r.BakeGeometry(doc, new Rhino.DocObjects.ObjectAttributes(), ref guid);
                    ids.Add(guid);
                    ids.Add(doc.Objects.AddText(mybox));
                    // Only GroupAll is checked here, and the group goes into the active document.
                    if (GetValue("GroupAll", false)) { RhinoDoc.ActiveDoc.Groups.Add(ids); }
                }
        }
        /// <summary>
        /// Same channel formatting as the first class: alpha, red, green and blue values, each
        /// after its letter.
        /// </summary>
        static string Format(System.Drawing.Color c)
        {
            return("A" + c.A.ToString() + "R" + c.R.ToString() + "G" + c.G.ToString() + "B" + c.B.ToString());
        }
        /// <summary>
        /// Picks the bake call from the short type name, then moves the baked object by transform.
        /// </summary>
        Guid Baker(object g, Rhino.DocObjects.ObjectAttributes attrib, Rhino.Geometry.Transform transform)
        {
            Guid id = new Guid();
            var types = new string[10] { "Point", "Line", "Rectangle", "Circle", "Curve", "Surface", "Box", "Brep", "Mesh", "" };
            int i = 0; var doc = Rhino.RhinoDoc.ActiveDoc;
            var t = g.GetType().ToString();
            // The part after the first underscore names the goo kind, for example "Circle" from a
            // GH_Circle.
            var o = t.Split('_')[1];
            // Any name outside the first eight entries stops at 8 and bakes through
            // IGH_BakeAwareData.
            while (i < 8)
            {
                if (o == types[i]) break;
                else
                    i++;
            }
            if (i == 0) (g as GH_Point).BakeGeometry(doc, attrib, ref id);
            else if (i == 1) (g as GH_Line).BakeGeometry(doc, attrib, ref id);
            else if (i == 2) (g as GH_Rectangle).BakeGeometry(doc, attrib, ref id);
            else if (i == 3) (g as GH_Circle).BakeGeometry(doc, attrib, ref id);
            else if (i == 4) (g as GH_Curve).BakeGeometry(doc, attrib, ref id);
            else if (i == 5) (g as GH_Surface).BakeGeometry(doc, attrib, ref id);
            else if (i == 6) (g as GH_Box).BakeGeometry(doc, attrib, ref id);
            else if (i == 7) (g as GH_Brep).BakeGeometry(doc, attrib, ref id);
            else if (i == 8) (g as IGH_BakeAwareData)?.BakeGeometry(doc, attrib, out id);
            // Moves the baked object in place of the original, using the active document rather
            // than the doc field.
            doc.Objects.Transform(id, transform, true); return id;
        }
        /// <summary>
        /// Keeps the layer names in branch order so they line up with items by index.
        /// </summary>
        List<String> stringize_list(List<GH_String> pk)
        {
            var res = new List<string>();
            foreach (IGH_Goo i in pk)
            {
                string str; i.CastTo(out str);
                res.Add(str);
            }
            return res;
        }
    }
}
