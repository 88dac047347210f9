/*
 * Hidden predecessor of the selection picker that reads the active document's selected objects
 * only when hold is on or the button is activated. It caches their ids and geometry between
 * solutions and outputs the cached lists on every solution.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino;
using GH_IO.Serialization;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Heteroptera
{
    /// <summary>
    /// Hidden component that outputs the ids and geometry of objects selected in Rhino.
    /// </summary>
    public class ToolsSelect_OBSOLETE : Hetero_Component_With_Button
    {
        private bool _switchbut;
        private readonly RhinoDoc _doc = RhinoDoc.ActiveDoc;
        private List<GeometryBase> _data = new List<GeometryBase>();
        private List<Guid> _guid = new List<Guid>();

        public ToolsSelect_OBSOLETE() :
            base("Pick Selection", "Selection", "Pick selected objects in rhino", Properties.Resources.ToolSub, "Select")
        { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => Properties.Resources.select;
        public override Guid ComponentGuid => new Guid("{b1d8176d-88ed-421b-a3f9-fea7abf0705c}");

        protected override void RegisterInputParams(GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Guid(), "GUID", "GUID", "Dynamic referenced selected ID", GH_ParamAccess.list);
            // Output 1 is filled with the id list, the same list as output 0.
            pManager.Register_GeometryParam("Reference Geo", "Ref-Geo", "Reference Selected geometry", GH_ParamAccess.list);
            pManager.Register_GeometryParam("Extracted Geo", "X-Geo", "extracted selected geometry", GH_ParamAccess.list);
        }
        public override void OnDoubleClick() //switch on/off by double click
        {
            _switchbut = !_switchbut;
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Shows Hold while the double-click toggle is on, and clears the caption otherwise.
            Message = _switchbut ? "Hold" : "";
            if (_switchbut || Activated) //de-allocated for update
            {
                // Lights and grips are excluded; geometry and ids are taken from the same list, so
                // both stay in the same order.
                var obj = _doc.Objects.GetSelectedObjects(false, false).ToList();
                _data = obj.Select(s => s.Geometry).ToList();
                _guid = obj.Select(s => s.Id).ToList();
            }
            da.SetDataList(0, _guid);
            da.SetDataList(1, _guid);
            da.SetDataList(2, _data);
        }
    }
}
