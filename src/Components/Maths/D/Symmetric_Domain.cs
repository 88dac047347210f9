/*
 * Builds the interval of length X centred on O, that is [O - X/2, O + X/2].
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;

using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Properties;

namespace Heteroptera.Components.Maths.D
{
    public class Symmetric_Domain : Heteroptera_Component
    {
        public Symmetric_Domain() :
            base("SymmetricDomain", "Generate the symmetrical domain based on 'O' and length of 'X' ")
        {
        }
        protected override Bitmap Icon { get => Resources.c_Symetrical_Interval; }

        public override Guid ComponentGuid => new Guid("{fa118de4-0330-41ac-b2a0-d32a4f8963ed}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Length", "X", "Length of the domain", GH_ParamAccess.item, 10);
            pManager.AddNumberParameter("Base", "O", "Center of the domain", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntervalParam("Interval", "D", "Symmetrical Domain");
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            double X = 0;
            double O = 0;
            da.GetData(0, ref X);
            da.GetData(1, ref O);
            // With the defaults X=10 and O=0 this gives [-5, 5]. A negative X swaps the ends and
            // gives a decreasing interval, such as [5, -5] for X=-10, and an X of zero gives the
            // single point [O, O].
            da.SetData(0, new Interval(O - X / 2, X / 2 + O));
        }
    }
}
