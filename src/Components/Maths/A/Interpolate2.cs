/*
 * Interpolates along a list of Grasshopper values of one kind at a single parameter, and outputs
 * one value of that kind. A right-click menu picks one of five interpolation methods. The choice
 * is stored as the MODE value, turned into a Hetropolate.Method in BeforeSolveInstance, and used
 * by SolveInstance. SolveInstance scales the 0–1 parameter into a position along the list and
 * dispatches on the first item's type name to the matching Hetropolate.Call overload. The
 * component message then shows the method and the data type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A;
using Heteroptera.Kernel.Assets;
using Rhino.Geometry;
using SquishyXMorphs;
using Transform = Rhino.Geometry.Transform;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Components.Maths.A
{
	public class Interpolate2 : Heteroptera_Component
	{
		private string methodname;
		/// <summary>
		/// Stored index into _modstrs, defaulting to 2 (Cubic Smooth). Setting it records an undo
		/// step and expires the solution, so the new method takes effect at once.
		/// </summary>
		public int MODE
		{
			get => GetValue("MODE", 2);
			set
			{
				RecordUndoEvent("reference mode");
				SetValue("MODE", value);
				ExpireSolution(true);
			}
		}

		private void Menu_Clicked(object sender, EventArgs e)
		{
			// The clicked item's text is looked up in _modstrs, so the menu labels must stay
			// identical to the array entries for the index to be found.
			MODE = _modstrs.ToList().FindIndex(s => s == sender.ToString());
		}

		public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
		{
			base.AppendAdditionalMenuItems(menu);
			Menu_AppendSeparator(menu);
			var _modmenu = new System.Windows.Forms.ToolStripMenuItem[_modstrs.Length];
			var m = MODE;
			// Items are added in array order, and the one whose index equals the current MODE is
			// shown checked.
			for (byte e = 0; e < _modstrs.Length; e++)
				_modmenu[e] = Menu_AppendItem(menu, _modstrs[e], Menu_Clicked, true, m == e);
		}

		/// <summary>
		/// The order of these labels defines the MODE index and must match the chain of conditions
		/// in BeforeSolveInstance.
		/// </summary>
		private readonly string[] _modstrs = new[]
		{
			"Nearest Neighbour",
			"Linear Change",
			"Cubic Smooth",
			"Cosine Smooth",
			"Catmull Rom"
		};

		/// <summary>
		/// Initializes a new instance of the Interpolate2 class.
		/// </summary>
		public Interpolate2()
			: base("Interp+", "Interpolate a collection of almost every interpolative data.\nData can be: {Number, Complex, Color, Vector, Point, Line, Domain 1D & 2D, Plane, Box, TwistedBox,  Rectangle, Circle, Arc, Transform, Curve, Surface, and Mesh}")
		{
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Data", "D",
				"Data to interpolate (almost everything).\n Number, Point, Vector, Color, Plane, Circle ,Rectangle, Interval, 2D Interval,\n Complex Number, Curve,  Mesh, Surface",
				GH_ParamAccess.list);
			pManager.AddNumberParameter("Parameter", "t", "Collection of weights for each value", GH_ParamAccess.item);
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Arithmetic mean", "AM", "Arithmetic mean of all input values",
				GH_ParamAccess.item);
		}

		private Hetropolate.Method Imethod;

		protected override void BeforeSolveInstance()
		{
			var d = MODE;
			// Indices 0 to 3 map one-to-one onto methods; every other value falls through to
			// Catmull-Rom.
			Imethod = d == 0 ? Hetropolate.Method.Nearest :
				d == 1 ? Hetropolate.Method.Linear :
				d == 2 ? Hetropolate.Method.Cubic :
				d == 3 ? Hetropolate.Method.Cosine :
				Hetropolate.Method.Catmull;
			methodname = _modstrs[d];
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			object returns = null;
			var inputAsGoo = new List<IGH_Goo>();
			DA.GetDataList(0, inputAsGoo);
			double T = 0;
			DA.GetData(1, ref T);
			// The parameter is clamped to 0..1 and then stretched to a fractional list position.
			// With 5 items and t = 0.3, T = 0.3 × 4 = 1.2, which lies between the second and third
			// items.
			if (T < 0) T = 0;
			if (T > 1) T = 1;
			T = T * (inputAsGoo.Count - 1);
			var method = new Hetropolate(Imethod, T);
			// The first item's type name chooses the branch. Boolean, integer, number, colour,
			// point, vector, complex and domain items go through IGH_QuickCast, while the geometry
			// branches use OfType, which drops items of any other goo type. Curves are converted
			// to NURBS, a surface input uses the first surface of its Brep as a NURBS surface, and
			// the twisted box result is wrapped back into goo. Unlisted types leave returns at
			// null.
			returns = inputAsGoo[0].TypeName switch
			{
				"Boolean" => method.Call(inputAsGoo.Cast<IGH_QuickCast>().Select(k => k.QC_Num())),
				"Integer" => method.Call(inputAsGoo.Cast<IGH_QuickCast>().Select(k => k.QC_Num())),
				"Number" => method.Call(inputAsGoo.Cast<IGH_QuickCast>().Select(k => k.QC_Num())),
				"Colour" => method.Call(inputAsGoo.Cast<IGH_QuickCast>().Select(i => i.QC_Col())),
				"Point" => method.Call(inputAsGoo.Cast<IGH_QuickCast>().Select(i => i.QC_Pt())),
				"Vector" => method.Call(new Radio_VectorList(inputAsGoo.Cast<IGH_QuickCast>().Select(i => i.QC_Vec()))),
				"Complex" => method.Call(inputAsGoo.Cast<IGH_QuickCast>().Select(i => i.QC_Complex())),
				"Domain" => method.Call(inputAsGoo.Cast<IGH_QuickCast>().Select(i => i.QC_Interval())),
				"Line" => method.Call(inputAsGoo.OfType<GH_Line>().Select(k => k.Value)),
				"Rectangle" => method.Call(inputAsGoo.OfType<GH_Rectangle>().Select(i => i.Value)),
				"Domain²" => method.Call(inputAsGoo.OfType<GH_Interval2D>().Select(i => i.Value)),
				"Arc" => method.Call(inputAsGoo.OfType<GH_Arc>().Select(i => i.Value)),
				"Circle" => method.Call(inputAsGoo.OfType<GH_Circle>().Select(i => i.Value)),
				"Plane" => method.Call(inputAsGoo.OfType<GH_Plane>().Select(i => i.Value)),
				"Box" => method.Call(inputAsGoo.OfType<GH_Box>().Select(i => i.Value)),
				"Twisted Box" => new GH_TwistedBox(method.Call(inputAsGoo.OfType<GH_TwistedBox>().Select(i => i.Value))),
				"Transform" => method.Call(inputAsGoo.OfType<GH_Transform>().Select(i => i.Value)),
				"Curve" => method.Call(inputAsGoo.OfType<GH_Curve>().Select(i => i.Value.ToNurbsCurve())),
				"Mesh" => method.Call(inputAsGoo.OfType<GH_Mesh>().Select(i => i.Value)),
				"Surface" => method.Call(inputAsGoo.OfType<GH_Surface>()
					.Select(i => i.Value.Surfaces[0].ToNurbsSurface())),
				_ => returns
			};

			// A null result means the type name matched no branch, so a remark is shown and no
			// output is set.
			if (returns == null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Averaging requires lists of identical data types");
				return;
			}

			Message = methodname + "\n" + inputAsGoo[0].TypeName;
			DA.SetData(0, returns);
		}

		protected override Bitmap Icon => Properties.Resources.m_interpolate;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("a86dc076-80b5-4617-ae2b-39a2389583d0");
	}
}
