/*
 * Matches each input vector to an element of a metavector and reports that element in several
 * scaled forms. SolveInstance calls ClosestTo once per vector and keeps the results in input
 * order, so each output list lines up index for index with the vectors. An empty vector list gives
 * empty outputs.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Heteroptera.Components.Vectors.A_Vectors
{
    public class Similar_Vectors : Heteroptera_Component
    {
        public Similar_Vectors() : base("Similar Vector", "Select the most similar vector from " + Properties.Resources.gn_MetaV + " elements.") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Item access means one metavector is shared by every vector in the list input.
            pManager.AddParameter(
                new MetavectorParam(),
                Properties.Resources.gn_MetaV,
                "M", "Base " + Properties.Resources.gn_MetaV,
                GH_ParamAccess.item);
            pManager.AddVectorParameter("Vector", "V", "Vectors to evaluate", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Index", "I", "Element index", GH_ParamAccess.item);
            // SolveInstance writes the outputs by name, so these registered names must stay in
            // step with the SetDataList calls.
            pManager.Register_VectorParam("Selected", "S", "Selected " + Properties.Resources.gn_MetaV + " Element", GH_ParamAccess.list);
            pManager.Register_VectorParam("Absolute", "A", "Reoriented vector based on Meta-vector. The length of the result equals the element vector.", GH_ParamAccess.list);
            pManager.Register_VectorParam("Project", "P", "Projected vector on Meta-vector. The length of the result vector is the product of input vector .", GH_ParamAccess.list);
            pManager.Register_VectorParam("Product", "P", "Product-vector on Meta-vector. The result vector's length is the product of both element and input vector.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            MetaVector meta = null;
            DA.GetData(0, ref meta);
            List<Rhino.Geometry.Vector3d> vector = new List<Rhino.Geometry.Vector3d>();
            DA.GetDataList(1, vector);
            // ToList runs ClosestTo once per vector, so the five outputs below reuse the same
            // records instead of searching again.
            List<MetaVector.Vex> result = vector.Select(i => meta.ClosestTo(i)).ToList();
            DA.SetDataList("Index", result.Select(i => i.Index));
            DA.SetDataList("Selected", result.Select(i => i.UnitVector * i.Size));
            DA.SetDataList("Absolute", result.Select(i => i.UnitVector * i.InputSize));
            // Project scales the element's unit vector by InputSize times Product, and Product
            // multiplies that again by Size. Selected uses Size alone and Absolute uses InputSize
            // alone.
            DA.SetDataList("Project", result.Select(i => i.UnitVector * (i.InputSize * i.Product)));
            DA.SetDataList("Product", result.Select(i => i.UnitVector * (i.InputSize * i.Product * i.Size)));
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.g_MetavectorChoose;

        public override Guid ComponentGuid => new Guid("c9f04c67-2fbf-4b8f-822e-9db6f561cd33");
    }
}
