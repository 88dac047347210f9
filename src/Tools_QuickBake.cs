/*
 * Bakes each incoming geometry item into the active Rhino document, optionally with per-item
 * attributes. The new objects are grouped according to a mode picked from the context menu or by
 * double-click. The mode is stored under "referenceAll" and read into mod by BeforeSolveInstance.
 * That method also deletes the previous solution's objects in Temporary Bake mode, then starts a
 * fresh guids list. SolveInstance bakes one geometry list per iteration, appends every new id to
 * guids and outputs only that iteration's ids. Group indices are kept in grix and seq; seq is
 * never cleared, so it persists across solutions.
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
    public class Tools_QuickBake : Hetero_Component_With_Button
    {
        private static RhinoDoc doc;
        /// <summary>
        /// Each name's position in this list is the mode number held in mod: 0 no group up to 5
        /// group each step.
        /// </summary>
        private readonly List<string> MESS = new List<string> {"No Group", "Temporary Bake", "Group Branch", "Group Each History", "Group All Histories", "Group Each Step"};
        private int grix;
        private int mod;
        private List<int> gseq = new List<int>();
        private List<Guid> guids = new List<Guid>();

        /// <summary>
        /// Maps an item position to a group index, so item j of every iteration and every later
        /// solution joins the same group.
        /// </summary>
        private Dictionary<int, int> seq = new Dictionary<int, int>();
        
        public Tools_QuickBake() : base("Quick Baker", "QB", "Bakes the given geometries with attribute and grouping features",
            Resources.ToolSub, "Bake!")
        {
        }

        protected override Bitmap Icon {
            get { return Resources.quickbaker; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("943b05e5-7de8-49f7-bae9-620b726e296b"); }
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            // The item whose position equals the stored mode is shown checked.
            for (var i = 0; i < MESS.Count; i++)
                Menu_AppendItem(menu, MESS[i], Menu_Clicked, true, GetValue("referenceAll", 0) == i);
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            RecordUndoEvent("reference mode");
            // The clicked item's ToString gives its text, and its position in MESS becomes the new
            // mode.
            SetValue("referenceAll", MESS.IndexOf(sender.ToString()));
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Resources.GeoSub, "G", "Geometry to bake", GH_ParamAccess.list);
            pManager.AddParameter(new Att_Par(), "Attribute", "A", Tools_QHatch.attdefine, GH_ParamAccess.list);
            pManager.AddBooleanParameter("Bake", "B", "Baking switch", GH_ParamAccess.item, false);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Guid(), "GUID", "G", "ID of baked geometry", GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance()
        {
            doc = RhinoDoc.ActiveDoc;
            mod = GetValue("referenceAll", 0);
            // In Temporary Bake mode, objects baked in the previous solution are deleted first, so
            // only the latest result stays in the document.
            if (mod == 1)
                guids.ForEach(g => doc.Objects.Delete(g, true));
            guids = new List<Guid>();
        }

        public override void OnDoubleClick()
        {
            // Cycles through the modes and wraps, e.g. 5 becomes 0; mod itself only changes when
            // BeforeSolveInstance reads the value again.
            SetValue("referenceAll", (mod + 1) % MESS.Count);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var doBake = true;
            DA.GetData(2, ref doBake);
            // In mode 4 every solution uses one group named QuickBake; when Add returns -1, the
            // group's index is looked up by that name instead.
            if (mod == 4)
            {
                grix = doc.Groups.Add("QuickBake");
                if (grix == -1) grix = Array.IndexOf(RhinoDoc.ActiveDoc.Groups.GroupNames(false), "QuickBake");
            }

            // In mode 5 one new unnamed group is made on the first iteration and reused by the
            // later iterations of the solution.
            if (mod == 5)
                if (DA.Iteration == 0)
                    grix = doc.Groups.Add();
            Message = MESS[mod];
            var inp = new List<GH_ObjectWrapper>();
            var atts = new List<string>();
            DA.GetDataList(0, inp);
            // Mode 3 ensures a group exists for every item position; with 2 groups stored and 4
            // items, groups are added for positions 2 and 3.
            if (mod == 3)
                while (seq.Count < inp.Count)
                {
                    var x = seq.Count;
                    seq.Add(x, doc.Groups.Add());
                }


            // Bakes when the Bake input is true or the button is active.
            if (doBake || Activated)
            {
                var objatt = new ObjectAttributes();

                var baConix = new List<int>();
                var cagrix = new List<int>();
                var objatts = new List<ObjectAttributes>();

                var inp2                 = new List<Att_Goo>();
                var inp2Valid            = DA.GetDataList(1, inp2);
                objatts.AddRange(inp2.Select(i => i.Value));
               
                // Too few attributes are padded with the last one: with 5 geometries and 2
                // attributes, items 2 to 4 all use the second attribute.
                if (objatts.Count > 0)
                    while (objatts.Count < inp.Count) objatts.Add(objatts.Last());
                else inp2Valid = false;
                var j = -1;
                
                // Mode 2 clears guids here so the group made after the loop holds only this
                // iteration's objects.
                if (mod == 2) guids.Clear();
                var iterGuids = new List<Guid>();
                foreach (var no in inp)
                {
                    var guid    = new Guid();
                    var geo     = no as IGH_GeometricGoo;
                    ++j;
                    // Without attributes, every item is baked with the same default
                    // ObjectAttributes created above.
                    if (inp2Valid) objatt = objatts[j];
                    no.BakeGeometry(doc, objatt, ref guid);
                    guids.Add(guid);
                    iterGuids.Add(guid);
                    if (mod == 3) doc.Groups.AddToGroup(seq[j], guid);
                }

                DA.SetDataList(0, iterGuids);
                if (mod == 2) doc.Groups.Add(guids);
                // Modes 4 and 5 add the whole guids list, including ids from earlier iterations of
                // this solution, to the group at grix.
                if (mod > 3) doc.Groups.AddToGroup(grix, guids);
             }
        }

        /// <summary>
        /// An empty clipping box, since nothing is previewed.
        /// </summary>
        public override BoundingBox ClippingBox => BoundingBox.Empty;

        private int GetLayerindex(string lana) => GetLayerindex(lana,doc);
        /// <summary>
        /// Returns the index of the layer with this name in the given document, adding a new layer
        /// with that name when none is found.
        /// </summary>
        public static int GetLayerindex(string lana, RhinoDoc d)
        {

            var lay = d.Layers.FindName(lana);

            return lay?.Index ?? d.Layers.Add(new Layer {Name = lana});
        }
    }
}
