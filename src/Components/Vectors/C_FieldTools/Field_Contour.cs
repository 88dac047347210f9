/*
 * Draws contour lines of a field's tensor magnitude over a rectangular section. All input fields
 * are pooled into one, a grid mesh is laid on the section, and each vertex is lifted along the
 * section normal by the length of the tensor there, so magnitude becomes height. Each requested
 * value becomes a plane parallel to the section at that height, and the mesh-plane intersections
 * trace where the magnitude equals that value. The polylines are flattened back onto the section
 * and output either as polylines or as smooth curves, chosen through the context menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.Geometry.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Heteroptera.Properties;

namespace Heteroptera.Components.Vectors.C_FieldTools
{
    public class Field_Contour : Heteroptera_Component
    {
        public Field_Contour() : base("Contour", 
            "Create MetaBall-Like contours out of a field") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {   
            pManager.AddFieldParameter("Field", "F", "Field to evaluate", GH_ParamAccess.list);
            pManager.AddRectangleParameter("Section", "S", "Rectangle describing section", GH_ParamAccess.item);
            pManager.AddNumberParameter("Value", "V", "Charge value in scalar field to draw contour line for", GH_ParamAccess.list);
            pManager.AddNumberParameter("Size", "S", "Detail size", GH_ParamAccess.item);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Contour", "C", "IsoCurve Contour Lines", GH_ParamAccess.list);
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            var soft = GetValue("Curvy", true);

            // Both items share one handler, and the check marks read the stored "Curvy" flag,
            // which defaults to smooth.
            Menu_AppendItem(menu, "Polyline Curve", this.checkC, true, !soft);
            Menu_AppendItem(menu, "Smooth Curve", this.checkC, true, soft);
        }

        private void checkC(object sender, EventArgs e)
        {
            RecordUndoEvent("Curve/Polyline");
            // sender.ToString() gives the item text, so "Smooth Curve" stores true and "Polyline
            // Curve" stores false; the undo record is taken first so undo restores the previous
            // mode.
            SetValue("Curvy", sender.ToString().StartsWith("S"));
            ExpireSolution(true);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var curvy = GetValue("Curvy", true);
            Message = curvy ? "Smooth" : "Polyline";
            Rectangle3d sec = Rectangle3d.Unset;
            double d = 0;

            var FF = new List<GH_Field>();
            DA.GetDataList("Field", FF);

            GH_Field F = new GH_Field();
            // Elements of every input field go into one field, so the mesh samples them all
            // together.
            F.Elements.AddRange(FF.SelectMany(i => i.Elements));

            DA.GetData( 1, ref sec);
            DA.GetData(3, ref d);

            int u, v;
            int density = 45;

            // A detail size of 0.01 or more sets the cell size directly, e.g. 90 by 30 with d = 5
            // gives u = 18, v = 6; otherwise the longer side gets 45 divisions and the shorter a
            // proportional count, so 90 by 30 gives u = 45, v = 15 and d = 2.
            if (d >= 0.01){
                u = Convert.ToInt32(sec.X.Length / d);
                v = Convert.ToInt32(sec.Y.Length / d);
            }
            else{
                if (sec.X.Length > sec.Y.Length){
                    u = density;
                    v = Convert.ToInt32(sec.Y.Length / sec.X.Length * density);
                    d = sec.X.Length / density;
                }
                else{
                    v = density;
                    u = Convert.ToInt32(sec.X.Length / sec.Y.Length * density);
                    d = sec.Y.Length / density;
                }
            }

            Mesh msh = Mesh.CreateFromPlane(sec.Plane,sec.X,sec.Y,u,v);

            var plane = sec.Plane;
            var vector = plane.Normal;
            var nVector = new Vector3f((float)vector.X, (float)vector.Y, (float)vector.Z);
            
            MeshVertexList mVertices = msh.Vertices;
            
            for (int i = 0; i < mVertices.Count; i++){
                Point3f p = mVertices[i];
                Vector3d tens = F.TensorAt(p);
                float lngt = (float)tens.Length;
                // Vertices with a zero-length tensor stay on the section plane.
                if (lngt == 0){
                    continue;
                }
                mVertices.SetVertex(i, p+ lngt * nVector);
            }

            var vs = new List<double>();
            DA.GetDataList(2,vs);

            // Each value gives a copy of the section plane moved along its normal by that value,
            // matching the heights the vertices were lifted to.
            var plns = vs.Select(i=>{
                var pl = plane;
                pl.Origin = plane.PointAt(0, 0, i);
                return pl;
            }).ToList();

            var prls = new List<Polyline>();
            

            try{
                // If the intersection or the cleanup throws, the exception is swallowed and prls
                // stays the empty list, so the check below returns with no output.
                prls = Intersection.MeshPlane(msh, plns).ToList(); 
                // Segments shorter than a fifth of the cell size are dropped, e.g. 0.4 when d = 2.
                var tc = d / 5;
                prls.ForEach(i => i.DeleteShortSegments(tc));
            }
            catch (Exception) { }

            if (!prls.Any()){
                return;
            }


            // Each polyline lies at its contour height, and this projection brings them all back
            // into the section plane.
            var tx = Transform.PlanarProjection(plane);
            prls.ForEach(i => i.Transform(tx));

            DA.SetDataList(0, curvy ? prls.Select(i => Curve.CreateControlPointCurve(i, 3)) : prls);
        }

        protected override Bitmap Icon => Resources.f_contour;

        public override Guid ComponentGuid => new Guid("d1ce6b5a-a0b3-4f4e-ba55-6e5b7f402bc8");
    }
}
