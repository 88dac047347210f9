/*
 * Brings a number into a domain using one of five modes chosen by an integer input. Sinusoidal
 * passes every number through a sine wave scaled to the domain. The other modes return numbers
 * already inside the domain unchanged. Numbers outside it are wrapped, reflected or clamped, or in
 * Survive mode produce no output.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using Rhino.Geometry;

namespace Heteroptera.Components.Maths.C
{
    public class Number_Limiter : Heteroptera_Component
    {
        public Number_Limiter() : base("Boundary", "Limit a number within a specific domain")
        {
        }

        protected override Bitmap Icon => Properties.Resources.BOUNDARY;

        public override Guid ComponentGuid => new Guid("{62a82c5c-5279-4545-b583-398ce98adf80}");

        public override void CreateAttributes()
        {
            m_attributes = new AttMagicStyleAttribute(this);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Number", "N", "Number", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Domain", "D", "Domain", GH_ParamAccess.item, new Interval(0, 1));
            pManager.AddIntegerParameter("Limitation Mode", "M",
                "Define how to limit the number:\n  0:Wrap\n  1:Ping-pong\n  2.Sinusoidal\n  3.Bound\n  4.Survive\n" +
                Properties.Resources.ParamOption, GH_ParamAccess.item, 3);
            (pManager[2] as Param_Integer).AddNamedValue("Wrap", 0);
            (pManager[2] as Param_Integer).AddNamedValue("Ping-pong", 1);
            (pManager[2] as Param_Integer).AddNamedValue("Sinusoidal", 2);
            (pManager[2] as Param_Integer).AddNamedValue("Bound", 3);
            (pManager[2] as Param_Integer).AddNamedValue("Survive", 4);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Number", "N", "Bounded number");
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            var m = 0;
            var d = new Interval();
            var n = 0.0;

            da.GetData(0, ref n);
            da.GetData(1, ref d);
            da.GetData(2, ref m);

            var	_locv = 0.0;
            // Reduces any integer into 0..4, so 7 selects Sinusoidal and -1 selects Survive.
            m %= 5;
            if (m < 0) m += 5;
            var ss = new[] { "Wrap", "Ping-pong", "Sinusoidal", "Bound", "Survive" };
            Message = ss[m];

            // A reversed domain is flipped so that T0 <= T1 and Length is non-negative for the
            // arithmetic below.
            d.MakeIncreasing();
            var num0 = n - d.T0;
            var num = d.Length;
            if (m == 2)
            {
                var num4 = 3.141592653589793;
                // A sine with a period of twice the domain length, scaled to span the domain. With
                // a domain of 0..1, n = 0 gives 0.5, n = 0.5 gives 0 and n = 1.5 gives 1.
                _locv = num * (Math.Sin(-num0 * num4 / num) + 1.0) / 2.0 + d.T0;
                da.SetData(0, _locv);
                return;
            }

            if (d.IncludesParameter(n))
            {
                _locv = n;
                da.SetData(0, _locv);
                return;
            }

            // Survive returns before any output is set, so a number outside the domain yields no
            // value for that item.
            if (m == 4) return;

            switch (m)
            {
                case 0:
                    // C# % keeps the sign of the dividend, so negative offsets are first shifted
                    // up by one period. With a domain of 0..1, n = -0.25 gives 0.75 and n = 2.3
                    // gives about 0.3.
                    if (num0 < 0.0 && num > 0.0) num0 = num0 % num + num;

                    _locv = num0 % num + d.T0;

                    break;
                case 1:
                {
                    // Ping-pong repeats every two domain lengths, and the second half of each
                    // cycle runs back down from T1. With a domain of 0..1, n = 1.3 gives 0.7.
                    if (num0 < 0.0 && num > 0.0) num0 = num0 % (2.0 * num) + 2.0 * num;

                    var num2 = num0 % (2.0 * num);
                    _locv = num2 > num ? d.T1 - num2 + num : num2 + d.T0;

                    break;
                }
                case 3:
                    // Numbers reaching this point are outside the domain, so those below it go to
                    // T0 and the rest go to T1.
                    _locv = n < d.T0 ? d.T0 : d.T1;

                    break;
            }
                    da.SetData(0, _locv);

        }
    }
}
