/*
 * Eases a list of stored values toward the incoming numbers, moving each a fraction t of the
 * remaining gap per solve, so repeated solves make the output glide to the input. The buffer _buf
 * persists between solves. When the input list grows, the new input values are appended to the
 * buffer. When it shrinks, the buffer is truncated. Each entry then steps toward its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Streaming.C
{
    public class Ease_Changes : Heteroptera_Component
    {
        /// <summary>
        /// Last output values, one per input index; kept across solves so each solve continues the
        /// easing from where the previous one stopped.
        /// </summary>
        private List<double> _buf = new List<double>();

        public Ease_Changes()
            : base("Ease", "It changes numbers smoothly during lapses."){}

        protected override System.Drawing.Bitmap Icon => Heteroptera.Properties.Resources.Anim_Ease;

        public override Guid ComponentGuid => new Guid("0c862b62-435b-4ce6-918f-ebebfd6661fd");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Number", "N", "Changing numbers", GH_ParamAccess.list);
            pManager.AddNumberParameter("Rate", "t", "Changing rate (0~1)", GH_ParamAccess.item, 0.15);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Number", "N", "Smooth-changing numbers", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var input = new List<double>();
            double t = 0.15;
            DA.GetData(1, ref t);
            DA.GetDataList(0, input);

            // New indices start at their input value rather than easing up from zero; e.g. a
            // buffer of 2 and an input of 5 appends input[2], input[3] and input[4].
            if (input.Count > _buf.Count) _buf.AddRange(input.Skip(_buf.Count).ToList());
            else if (input.Count < _buf.Count) _buf = _buf.Take(input.Count).ToList();

            for (var i = 0; i < _buf.Count; i++)
            {
                var trueNum = input[i];
                // Example: stored 0, input 10, t 0.15 gives delta 1.5, so the value becomes 1.5,
                // then 2.775 on the next solve.
                double delta = t * (trueNum - _buf[i]);
                // For positive t this snaps once the gap is below 1/36 (about 0.028), whatever t
                // is, so values settle exactly on the input.
                if (Math.Abs(delta) < t / 36) _buf[i] = trueNum;
                else _buf[i] += delta;
            }

            DA.SetDataList(0, _buf.ToList());
            Message = _buf.Count.ToString();
        }
    }
}
