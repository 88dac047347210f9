/*
 * Combines a base field, a booster field and a boost value into a single field element and outputs
 * it as a new field. How the boosting works is left to that element, and this component only
 * builds it.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.FieldBasis;
using System;

namespace Heteroptera.Components.Vectors.C_FieldTools {
    public class Field_Booster : Heteroptera_Component {

        public Field_Booster() : base("FBooster", "Boost a field's tensors by another field.") {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddFieldParameter("Field", "F", "Base Field", GH_ParamAccess.item);
            pManager.AddFieldParameter("Booster", "B", "Booster field", GH_ParamAccess.item);
            // Boost defaults to 1 when left unconnected.
            pManager.AddNumberParameter("Boost", "V", "Boost Value. The power value booster.", GH_ParamAccess.item, 1);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.Register_FieldParam("Field", "F", Properties.Resources.dsf_fieldResult, GH_ParamAccess.item);
        }

        /// <summary>
        /// The main function to sovled by Grasshopper.
        /// </summary>
        /// <param name="DA">An IGH_DataAccess object.</param>
        protected override void SolveInstance(IGH_DataAccess DA) {
            GH_Field fA = null, fB = null;
            // A fresh field holding only the booster element is output on each solve.
            GH_Field F = new Grasshopper.Kernel.Types.GH_Field();
            double boost = 1;
            DA.GetData(0, ref fA);
            DA.GetData(1, ref fB);
            DA.GetData(2, ref boost);
            // The kernel type is fully qualified because, inside this class, the bare name
            // Field_Booster resolves to the component itself.
            F.Elements.Add(new Heteroptera.Kernel.FieldBasis.Field_Booster(fA, fB, boost));
            DA.SetData(0, F);
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.f_booster;
        public override Guid ComponentGuid { get => new Guid("ebaf9ed8-eabe-44b0-8035-00694e624a14"); }
    }
}
