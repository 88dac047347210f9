/*
 * Builds a MetaVector from a list of vectors, optionally adding the reverse of each, and outputs
 * it through a MetavectorParam.
 */
using Grasshopper.Kernel;
using Heteroptera.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class Construct_Meta0Vector : Heteroptera_Component
    {
        public Construct_Meta0Vector() : base(Resources.gn_MetaV, "Construct a meta-vector out of set of vector elements. " +
            "A Meta-Vector is a conceptual class consisting of a set of vectors as its components. ")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This input is unitized, so only directions reach the meta-vector.
            pManager.AddVectorParameter("Vector", "V", "List of vectors", GH_ParamAccess.list);
            pManager.AddBooleanParameter("IsAxis", "B", "If true, the reverse vectors will be added", GH_ParamAccess.item, false);
            (pManager[0] as Grasshopper.Kernel.Parameters.Param_Vector).Unitize = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new MetavectorParam(), Resources.gn_MetaV, "M", "Constructed " + Resources.gn_MetaV);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var vectors = new List<Vector3d>();
            DA.GetDataList(0, vectors);
            var is_axis = false;
            DA.GetData(1, ref is_axis);
            // The MetaVector constructor drops exact duplicates. With IsAxis on, inputs (1,0,0)
            // and (-1,0,0) become four vectors and then two elements.
            var result = new MetaVector(is_axis ? vectors.Concat(vectors.Select(i => -i)).ToList() : vectors.ToList());
            DA.SetData(0, result);
        }

        protected override Bitmap Icon => Resources.g_Metavector;
        public override Guid ComponentGuid => new Guid("3c74c84f-1cba-4d76-850e-0ee2ba83e5fb");
    }
}
