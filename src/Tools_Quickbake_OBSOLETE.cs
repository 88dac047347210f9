/*
 * A hidden variant of the quick baker that uses the same mode numbers, menu handling and grouping
 * steps as Tools_QuickBake. Its second input takes loose data per item instead of attribute
 * objects. A text becomes a layer or an object name, a colour becomes an object color, and
 * attribute goo is used as given. Each converted value becomes one ObjectAttributes, and the list
 * is padded to match the geometry count before baking. Ids of all iterations accumulate in guids,
 * and start marks where each iteration's own ids begin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using Rhino.DocObjects.Tables;

namespace Heteroptera
{
    public class Tools_Quickbake_OBSOLETE : Hetero_Component_With_Button
    {
        /// <summary>
        /// The document is captured at construction and refreshed before each solution.
        /// </summary>
        private RhinoDoc doc = RhinoDoc.ActiveDoc;
        private readonly List<string> MESS = new List<string> {"No Group", "Temporary Bake", "Group Branch", "Group Each History", "Group All Histories", "Group Each Step"};
        private int grix;
        private int mod;
        private List<int> gseq = new List<int>();
        private List<Guid> guids = new List<Guid>();

        private Dictionary<int, int> seq = new Dictionary<int, int>();

        public Tools_Quickbake_OBSOLETE() : base("Quick Baker", "QB", "Just Bake it!", Resources.ToolSub, "Bake!")
        {
        }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar tabs.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Resources.quickbaker;

        public override Guid ComponentGuid => new Guid("{ae8dcb23-e72d-413b-8129-44cca17ec0fa}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            for (var i = 0; i < MESS.Count; i++)
                Menu_AppendItem(menu, MESS[i], Menu_Clicked, true, GetValue("referenceAll", 0) == i);
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            RecordUndoEvent("reference mode");
            SetValue("referenceAll", MESS.IndexOf(sender.ToString()));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.GeoSub, "G", "Geometry to bake", GH_ParamAccess.list);
            // Generic input, so text, colours and attribute goo can be mixed in one list and
            // sorted by type during baking.
            pManager.AddGenericParameter("Layer", "L", "Layer-Name ,Color or Object-Attribute to bake the objects with", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Bake", "B", "Baking switch", GH_ParamAccess.item, false);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Guid(), "GUID", "G", "ID of baked geometry", GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance()
        {
            mod = GetValue("referenceAll", 0);
            // The deletion runs before doc is reassigned, so Temporary Bake removes objects from
            // the document stored during the previous solution.
            if (mod == 1)
                guids.ForEach(g => doc.Objects.Delete(g, true));
            doc = RhinoDoc.ActiveDoc;
            guids = new List<Guid>();
        }

        public override void OnDoubleClick()
        {
            SetValue("referenceAll", (mod + 1) % MESS.Count);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var doBake = true;
            DA.GetData(2, ref doBake);
            // Mode 4 uses a single group named QuickBake, found by name when Add returns -1.
            if (mod == 4)
            {
                grix = doc.Groups.Add("QuickBake");
                if (grix == -1) grix = Array.IndexOf(RhinoDoc.ActiveDoc.Groups.GroupNames(false), "QuickBake");
            }

            // Mode 5 makes one new group on the first iteration for all iterations of the
            // solution.
            if (mod == 5)
                if (DA.Iteration == 0)
                    grix = doc.Groups.Add();
            Message = MESS[mod];
            var inp = new List<GH_ObjectWrapper>();
            var atts = new List<string>();
            DA.GetDataList(0, inp);
            // Mode 3 adds groups until there is one per item position, kept in seq across
            // solutions.
            if (mod == 3)
                while (seq.Count < inp.Count)
                {
                    var x = seq.Count;
                    seq.Add(x, doc.Groups.Add());
                }


            if (doBake || Activated)
            {
                var objatt = new ObjectAttributes();

                var baConix = new List<int>();
                var cagrix = new List<int>();
                var objatts = new List<ObjectAttributes>();

                var inp2 = new List<IGH_Goo>();
                var inp2Valid = DA.GetDataList(1, inp2);
                // Every converted attribute starts on the document's current layer, so an input
                // that sets no layer bakes there.
                var layix = Rhino.RhinoDoc.ActiveDoc.Layers.CurrentLayerIndex;
                var objatt2 = new ObjectAttributes {LayerIndex = layix};
                if (inp2Valid)
                {
                    foreach (var i in inp2)
                    {
                        var k = new ObjectAttributes {LayerIndex = layix};
                        // The goo's type name chooses the conversion; any other type adds k
                        // unchanged, on the current layer.
                        switch (i.TypeName)
                        {
                            case "Text":
                                var z = (i as GH_String)?.Value;
                                // A leading '$' sets the object name and keeps the current layer:
                                // "$Wall" names the object Wall. Any other text is a layer name,
                                // found or created by layerindex.
                                if (!z[0].Equals('$')) k.LayerIndex = layerindex(z);
                                else
                                {
                                    k.Name = z.Substring(1);
                                }

                                break;
                            case "Goo":
                                // Generic goo is cast straight to ObjectAttributes, replacing the
                                // default k.
                                i.CastTo(out k);
                                break;
                            case "Hetero.Attribute":
                                k = (i as GH_Goo<ObjectAttributes>)?.Value;
                                break;
                            // A colour sets both display and plot color and makes the object use
                            // its own color.
                            case "Colour":
                                var co = i as GH_Colour;
                                var c = co.Value;
                                k.ObjectColor = c;
                                k.PlotColor = c;
                                k.ColorSource = ObjectColorSource.ColorFromObject;
                                break;
                        }

                        objatts.Add(k);
                    }
                    
                    // Padding repeats the last attribute: 4 geometries and 1 value bake all four
                    // with that value.
                    if (objatts.Count > 0)
                        while (objatts.Count < inp.Count) objatts.Add(objatts.Last());
                    else inp2Valid = false;
                }


                var j = -1;
                if (mod == 2) guids.Clear();
                // start is the count before this iteration's bake; with 3 ids from an earlier
                // iteration and 2 new ones, start is 3 and the output is ids 3 and 4.
                var start = guids.Count;
                foreach (var no in inp)
                {
                    var guid = new Guid();
                    var geo = no as IGH_GeometricGoo;
                    ++j;
                    if (inp2Valid) objatt = objatts[j];
                    no.BakeGeometry(doc, objatt, ref guid);
                    guids.Add(guid);
                    if (mod == 3) doc.Groups.AddToGroup(seq[j], guid);
                }

                // Only this iteration's ids are output, though guids keeps the ids of every
                // iteration for grouping.
                DA.SetDataList(0, guids.GetRange(start, guids.Count - start));
                if (mod == 2) doc.Groups.Add(guids);
                if (mod > 3) doc.Groups.AddToGroup(grix, guids);
            }
        }


        /// <summary>
        /// Finds the layer by name in the active document, or adds a layer with that name, and
        /// returns its index.
        /// </summary>
        public static int layerindex(string lana)
        {
            var doc = RhinoDoc.ActiveDoc;
            var lyri = doc.Layers.FindName(lana)?.Index ?? -1;
            if (lyri < 0)
            {
                var layer = new Layer {Name = lana};
                lyri = doc.Layers.Add(layer);
            }

            return lyri;
        }
    }
}
