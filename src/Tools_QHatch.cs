/*
 * Turns one closed curve per iteration into a hatch with a chosen pattern, rotation and scale. The
 * hatch is then either kept for viewport preview or added to the active Rhino document.
 * SolveInstance fills HatchesBank and cols in step, one color per previewed hatch, and
 * DrawViewportMeshes walks both lists in that same order, so they must stay equal in length and
 * order. BeforeSolveInstance empties both lists and refreshes Doc before each solution. The
 * pattern input's description and named values are built from the document's hatch pattern table
 * when the inputs are registered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;

namespace Heteroptera
{
    public class Tools_QHatch : Hetero_Component_With_Button
    {
        /// <summary>
        /// Static, so every instance shares it; it is reassigned at input registration and before
        /// each solution.
        /// </summary>
        private static RhinoDoc Doc;
        private                List<Hatch>  HatchesBank;
        private int[] PatternIndexTable = new int[0];
        protected override  Bitmap Icon {
            get { return Resources.Hatch; }
        }

        public Tools_QHatch() : base("Quick Hatch", "QHatch", "Creates Hatch", Resources.ToolSub, "Create")
        {
        }
        public override Guid ComponentGuid 			=> new Guid("8c08bb14-7e00-4c56-95c6-bb9887122fdc");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            Doc = RhinoDoc.ActiveDoc;
            pManager.AddCurveParameter("Curve", "C", "Close Curves as boundaries", GH_ParamAccess.item);
            var pls = Doc.HatchPatterns.ToList();
            var sp =  new System.Text.StringBuilder("Hatching Pattern index: \n");
            // Patterns with an empty name are dropped before numbering, so each index is the
            // position in the filtered list: with names A, "", B, the pattern B is listed as 01.
            var hp = pls.Where(i => i.Name != "").Select((x, i) => new {index = i, name = x.Name}).ToList();
            hp.ForEach( i => sp.Append($"\n  {i.index:00}: {i.name}"));

            pManager.AddIntegerParameter("Pattern", "P", sp.ToString(), GH_ParamAccess.item, 0);
            var pin = pManager[1] as Param_Integer;
            // Named values let the pattern be picked by name from the input's menu, each mapped to
            // the same index shown in the description.
            if (hp.Count > 0)  hp.ForEach(k => pin.AddNamedValue(k.name, k.index));

            pManager.AddNumberParameter("Factor", "R", "Pattern rotation", GH_ParamAccess.item,0);
            pManager.AddNumberParameter("Scale", "S", "Pattern scale", GH_ParamAccess.item,1);
            pManager.AddParameter(new Att_Par());
            pManager.AddBooleanParameter("Bake", "B", "Baking switch", GH_ParamAccess.item, false);
            // Input 4 is the attribute; when it holds no data, attIsValid is false and the hatch
            // is baked with default attributes and previewed in SteelBlue.
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Guid(), "GUID", "G", "ID of baked geometry", GH_ParamAccess.item);
        }
        protected override void BeforeSolveInstance()
        {
            Doc = RhinoDoc.ActiveDoc;
            HatchesBank = new List<Hatch>();
            cols = new List<System.Drawing.Color>();
        }

        /// <summary>
        /// Description text for attribute inputs, also used as the tooltip of Tools_QuickBake's
        /// attribute input.
        /// </summary>
        public static string attdefine = $"Attribute " +
                                         $"(for create complex attribute use Build_dAttribute of Instance-Manager Plugging. You can also implement:\n" +
                                         $"LayerName: an string starting with '%' like '%MyLayer'\n" +
                                         $"ObjectName: string type\n" +
                            $"ObjectColor: any color";
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var doBake =false;
            Curve curve=null;
            DA.GetData(0, ref curve);
            // An open curve ends the iteration with a warning and no output, so nothing is
            // previewed or baked for it.
            if (!curve.IsClosed)
            {
               AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some Curves are not closed.");
               return;
            }

            Att_Goo attgoo = null;
            var attIsValid = DA.GetData(4, ref attgoo);
            var hatAtt = attgoo?.Value;
                double scale = 1,
                   rotate  = 0;
                   var pat = 0;

            DA.GetData(1, ref pat);
            DA.GetData(3, ref scale);
            DA.GetData(2, ref rotate);
            // The curve must give exactly one hatch; otherwise the iteration gives a warning.
            var hs      = Hatch.Create(curve, pat, rotate, scale, Doc.ModelAbsoluteTolerance);
            // A null result or more than one hatch from the curve ends the iteration with a
            // warning.
            if (hs == null || hs.Length != 1)
            {
               AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some Curves could not be hatched.");
               return;
            }
            var h       = hs[0];

            DA.GetData("Bake", ref doBake);
            // Preview happens only while Bake is false and the button is not active; otherwise the
            // hatch goes into the document and its id is the output, so it is never added to the
            // preview lists.
            if (!doBake && !Activated)
            {
                // The preview color comes from the attribute only when its color source is
                // ColorFromObject; in every other case SteelBlue is used.
                cols.Add(attIsValid && hatAtt.ColorSource == ObjectColorSource.ColorFromObject ? hatAtt.ObjectColor : Color.SteelBlue);
                HatchesBank.Add(h);
            }
            else DA.SetData(0, attIsValid ? Doc.Objects.AddHatch(h, hatAtt) : Doc.Objects.AddHatch(h));

        }

        private List<Color> cols;

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // A locked component draws nothing.
            if (Locked) return;
            // The enumerator is advanced once per hatch, pairing the n-th hatch with the n-th
            // color added in SolveInstance.
            var colians = cols.GetEnumerator();
            foreach (var hat in HatchesBank)
            {
                colians.MoveNext();
                var col = colians.Current;
                var mat  = new DisplayMaterial(col,0.6);
                // Display geometry is built at scale 1 from the document's pattern at the hatch's
                // index; pattern lines are drawn in the color, and a solid fill is shaded with a
                // material of transparency 0.6.
                hat.CreateDisplayGeometry(Doc.HatchPatterns[hat.PatternIndex], 1, out Curve[] curves, out Line[] hatchlines, out Brep solid);
                if (hatchlines.Length != 0) args.Display.DrawLines(hatchlines, col);
                if(solid != null)args.Display.DrawBrepShaded(solid, mat);
            }
            colians.Dispose();
        }
    }
}
