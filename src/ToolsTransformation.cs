/*
 * Collects one Rhino object id and one transform per solve iteration into two parallel lists, and
 * the Task override applies each transform to the object with the matching id and then empties
 * both lists. BeforeSolveInstance clears the lists, so only pairs from the current solution are
 * applied. A double-click selects the collected objects in the active Rhino document.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Kernel.Assets;
using Rhino;
using Rhino.Geometry;

namespace Heteroptera
{
    
    public class ToolsTransformation : GH_Component_ExpiredDuringSolution
    {
        /// <summary>
        /// Parallel to _Guid_history: entry i is the transform for object i, so both lists are
        /// always filled and cleared together to keep their indexes aligned.
        /// </summary>
        private readonly List<Transform> _xs = new List<Transform>(); //xform history bank
        public List<Guid> _Guid_history = new List<Guid>();


        public ToolsTransformation()
            : base("Transform",
                "Xform",
                "Click on Xform Button to Transform a geometry in rhino by a transform information",
                Properties.Resources.ToolSub,
                "Transform")
        {
        }


        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.xform;

        //Component guid
        public override Guid ComponentGuid => new Guid("{9d88571d-f47e-4dbc-b641-62de283a38aa}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Guid(),"Rhino Geometry", "G", "Geometry to transform", GH_ParamAccess.item);
            pManager.AddTransformParameter("Transform","X","Transformation Data",GH_ParamAccess.item);


        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {

        }

        public override void OnDoubleClick()
        {
            var doc = RhinoDoc.ActiveDoc;
            _Guid_history.ForEach(i => doc.Objects.Select(i));
        }

        protected override void BeforeSolveInstance()
        {
            // Clearing before each solution stops pairs from an earlier solution from being
            // applied a second time.
            _Guid_history.Clear();
            _xs.Clear();
        }


        protected override void SolveInstance(IGH_DataAccess da)
        {
            Guid t = new Guid();
            Transform x = new Transform();

            // The GetData results are not checked, so a pair is recorded even when an input is
            // missing.
            da.GetData(0, ref t);
            da.GetData(1, ref x);

            _Guid_history.Add(t);
            _xs.Add(x);
        }

        public override void Task(RhinoDoc doc)
        {
            for(int i =0; i < _Guid_history.Count; i++)
                doc.Objects.Transform(_Guid_history[i], _xs[i], true);
            // Emptied after applying, so a second Task call does not transform the same objects
            // again.
            _xs.Clear();
            _Guid_history.Clear();
        }

    }

}
