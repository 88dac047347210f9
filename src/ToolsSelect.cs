/*
 * Outputs the ids of objects selected in the active Rhino document, in one of two modes. In live
 * mode, Rhino selection events keep a set of ids current, and each event triggers a new solution.
 * In static mode, the document selection is read only when the button is pressed or hold is
 * toggled on by double-click; otherwise the last list read is output again. The event handlers are
 * hooked and unhooked as the component is added, loaded, removed or changes document context.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino;
using Rhino.Display;

// ReSharper disable PossibleNullReferenceException
namespace Heteroptera
{
    /// <summary>
    /// Component that reports Rhino's current object selection as a list of ids.
    /// </summary>
    public class ToolsSelect : Hetero_Component_With_Button
    {
        private bool _switchbut;
        private readonly RhinoDoc _doc = RhinoDoc.ActiveDoc;
        private List<GeometryBase> _data = new List<GeometryBase>();
        private List<Guid> _guid = new List<Guid>();
        /// <summary>
        /// A set, so an id selected more than once appears only once and deselection removes it in
        /// one step.
        /// </summary>
        public HashSet<Guid> Selected { get; set; } = new HashSet<Guid>();
        private bool islive = false;

        public ToolsSelect() : base("Pick Selection", "Selection", "Pick selected objects in rhino", Properties.Resources.ToolSub, "Select")
        {
            Message = "Static";
        }
        public override GH_Exposure Exposure => GH_Exposure.senary;

        public override void AddedToDocument(GH_Document document)
        {
            AddHandlers();
        }

        /// <summary>
        /// Unhooks before hooking, so repeated calls from AddedToDocument, Read and context changes
        /// leave a single subscription for each event.
        /// </summary>
        private void AddHandlers()
        {
            RemoveHandlers();
	        RhinoDoc.SelectObjects += OnSelect;
            RhinoDoc.DeselectObjects += OnDeselect;
        }

        private void OnDeselect(object sender, RhinoObjectSelectionEventArgs e)
        {
            // Keeps the set in step with Rhino even while static, and recomputes only in live
            // mode.
            Selected.ExceptWith(e.RhinoObjects.Select(i => i.Id));
            if (islive)  ExpireSolution(true);
        }

        private void OnSelect(object sender, RhinoObjectSelectionEventArgs e)
        {
            // Each select event adds that event's objects to the set.
            Selected.UnionWith(e.RhinoObjects.Select(i => i.Id));
            if (islive) ExpireSolution(true);
        }

        private void RemoveHandlers()
        {
            RhinoDoc.SelectObjects -= OnSelect;
            RhinoDoc.DeselectObjects -= OnDeselect;
        }

        /// <summary>
        /// Components loaded from a file are hooked here before their saved state is read.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            AddHandlers();
            return base.Read(reader);
        }

        public override void RemovedFromDocument(GH_Document document) => RemoveHandlers();

        /// <summary>
        /// Loading, opening or unlocking the document hooks the handlers again. Any other context change unhooks them.
        /// </summary>
        public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
        {
            if (context == GH_DocumentContext.Loaded || context == GH_DocumentContext.Open || context == GH_DocumentContext.Unlock)
                AddHandlers();
            else
                RemoveHandlers();
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, "Live", click, true, islive);
        }

        /// <summary>
        /// Toggles live mode and updates the caption and button label to match, recording an undo
        /// step first.
        /// </summary>
        private void click(object sender, EventArgs e)
        {
            RecordUndoEvent("Live Mode");
            islive = !islive;
            Message = islive?"Live!":"Static";
            ButName = islive ? ". . ." : "Select";
            ExpireSolution(true);
        }

        protected override Bitmap Icon => Properties.Resources.select;
        public override Guid ComponentGuid => new Guid("{54143992-A5DF-4FA8-9D1F-0AC0A9DB7C86}");

        protected override void RegisterInputParams(GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Guid(), "GUID", "G", "Dynamic referenced selected ID", GH_ParamAccess.list);
        }
        
        /// <summary>
        /// Live mode outputs the event-maintained set as it stands; static mode outputs a list read
        /// directly from the document.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess da)
        {
            if (islive)
            {
                da.SetDataList(0, Selected);
            }
            else
            {
                // Replaces the Static caption with Hold while the double-click toggle is on, and
                // with an empty caption otherwise.
                Message = _switchbut ? "Hold" : "";
                if (_switchbut || Activated) //de-allocated for update
                {
                    // Reads the selected objects with lights and grips left out; while hold is on,
                    // every solution reads the selection again.
                    var obj = _doc.Objects.GetSelectedObjects(false, false).ToList();
                    _guid = obj.Select(s => s.Id).ToList();
                }
                da.SetDataList(0, _guid);
            }
        }

        /// <summary>
        /// Flips the hold flag only; the output changes on the next solution.
        /// </summary>
        public override void OnDoubleClick() //switch on/off by double click
        {
            _switchbut = !_switchbut;
        }
        
    }
}
