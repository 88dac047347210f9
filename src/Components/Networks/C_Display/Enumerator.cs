/*
 * Labels geometry in the viewport with index numbers and bakes those labels as text dots. Each
 * solve iteration stores the bounding-box centres of its input geometries, their labels, a fill
 * colour and a contrasting text colour in parallel lists, all indexed by iteration.
 * BeforeSolveInstance clears these lists and reseeds the colour generator before any SolveInstance
 * call. The viewport preview and the bake then read the lists back. A menu toggle switches the
 * labels between item indices and the iteration number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Heteroptera.Components.Vectors.A_Vectors;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Heteroptera.Components.Networks.C_Display;

public class Enumerator : Heteroptera_Component
{
  public Enumerator() :
    base("", "Enumerate  geometries")
  {
  }

  public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
  {
    // Reload the stored flag so the menu check mark shows the current mode even before the next
    // solve.
    branchID = GetValue("branchID", false);
    GH_DocumentObject.Menu_AppendSeparator(menu);
    var toggle =
      GH_DocumentObject.Menu_AppendItem(menu, "Branch Index", BreancheWiseChange, true, branchID);
    toggle.ToolTipText =
      "If enabled, it display the index of branch, otherwise showing the index of items in each branch";
  }

  /// <summary>
  /// Returns 0 to 254; three calls make one random colour.
  /// </summary>
  private int Rand => _ran.Next(255);


  /// <summary>
  /// Empty when there is nothing to draw; otherwise the box encloses every stored label point from
  /// every iteration.
  /// </summary>
  public override BoundingBox ClippingBox =>
    _plist?.SelectMany(points => points).Any() != true
      ? BoundingBox.Empty
      : new BoundingBox(_plist.SelectMany(points => points));

  /// <summary>
  /// Flips the stored flag rather than the field; BeforeSolveInstance reads it back at the start of
  /// the forced re-solve.
  /// </summary>
  public void BreancheWiseChange(object sender, EventArgs e)
  {
    RecordUndoEvent("options");
    SetValue("branchID", !branchID);
    ExpireSolution(true);
  }

  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    pManager.AddGeometryParameter("Object", "G", "List of geometric objects", GH_ParamAccess.list);
  }

  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    pManager.Register_IntegerParam("Numbers", "N", "Input object's index numbers", GH_ParamAccess.list);
    pManager.Register_ColourParam("Color", "C", "The colors correspond to the branches", GH_ParamAccess.item);
  }

  public override bool Read(GH_IReader reader)
  {
    var p = Attributes.Pivot;
    // Seeds colours from the component's canvas position, e.g. pivot (120, 40) gives 40*1000+120 =
    // 40120, so a reloaded file draws the same colours.
    _seed = (int) (p.Y * 1000 + p.X);
    return base.Read(reader);
  }

  protected override void BeforeSolveInstance()
  {
    branchID = GetValue("branchID", false);
    Message = branchID ? "Branches" : "Items";


    // All caches start empty on every solution, and the generator restarts from the same seed, so
    // each solve draws an identical colour sequence.
    _intlist = new List<List<int>>();
    _colist = new List<Color>();
    _forcolo = new List<Color>();
    _plist = new List<List<Point3d>>();
    _ran = new Random(_seed);
  }

  protected override void SolveInstance(IGH_DataAccess DA)
  {
    var geometries = new List<GH_GeometricGooWrapper>();
    DA.GetDataList(0, geometries);

    // One entry per iteration; the j-th point belongs to the j-th geometry and lines up with the
    // j-th label below.
    _plist.Add(geometries.Select(i => i.Boundingbox.Center).ToList());

    // With 3 geometries in iteration 2, branch mode gives [2, 2, 2] and item mode gives [0, 1, 2].
    var list = (branchID ? Enumerable.Repeat(DA.Iteration, geometries.Count) : Enumerable.Range(0, geometries.Count))
      .ToList();


    _intlist.Add(list.ToList());


    // The first iteration is always black; later ones take three random channels.
    var color = DA.Iteration > 0 ? Color.FromArgb(Rand, Rand, Rand) : Color.Black;
    _colist.Add(color);
    // Black text on light fills (brightness above 0.5), white text otherwise.
    _forcolo.Add(color.GetBrightness() > 0.5 ? Color.Black : Color.White);

    DA.SetDataList(0, list);
    DA.SetData(1, color);
  }

  public override void DrawViewportMeshes(IGH_PreviewArgs args)
  {
    base.DrawViewportMeshes(args);

    // Locked components show no labels.
    if (Locked)
    {
      return;
    }

    enumitems(args.Display);
  }


  private void enumitems(Rhino.Display.DisplayPipeline argsDisplay)
  {
    var preColor = OnPingDocument().PreviewColourSelected;
    // While the component is selected, every dot uses the document's selected-preview colour
    // instead of its iteration colour.
    var active = Attributes.Selected;
    for (var i = 0; i < _intlist.Count; i++)
    {
      var listP = _plist[i];
      var listN = _intlist[i];
      for (var j = 0; j < _intlist[i].Count; j++)
      {
        argsDisplay.DrawDot(listP[j], listN[j].ToString(), active ? preColor : _colist[i], _forcolo[i]);
      }
    }
  }

  private void enumbranch(Rhino.Display.DisplayPipeline argsDisplay)
  {
    var preColor = OnPingDocument().PreviewColourSelected;
    var colors = Attributes.Selected ? Enumerable.Repeat(preColor, _colist.Count).ToList() : _colist;

    for (var i = 0; i < _intlist.Count; i++)
    {
      var listP = _plist[i];
      var listN = _intlist[i];
      for (var j = 0; j < _intlist[i].Count; j++)
      {
        argsDisplay.DrawDot(listP[j], i.ToString(), colors[i], _forcolo[i]);
      }
    }
  }

  public override void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> objIds)
  {
    var layerName = "Point_Numbers";
    // Reuses the layer when it exists, so repeated bakes share one layer.
    var layerId = doc.Layers.FindName(layerName)?.Index ?? doc.Layers.Add(layerName, Color.CornflowerBlue);


    for (var i = 0; i < _intlist.Count; i++)
    {
      var c = _colist[i];
      // Each iteration's dots get that iteration's colour for display and plotting.
      var attribute = new global::Rhino.DocObjects.ObjectAttributes
      {
        ColorSource = global::Rhino.DocObjects.ObjectColorSource.ColorFromObject,
        ObjectColor = c,
        PlotColorSource = global::Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromObject,
        LayerIndex = layerId
      };

      for (var j = 0; j < _intlist[i].Count; j++)
      {
        objIds.Add(doc.Objects.AddTextDot(_intlist[i][j].ToString(), _plist[i][j], attribute));
      }
    }
  }

  protected override Bitmap Icon => global::Heteroptera.Properties.Resources.pointnumber;

  public override Guid ComponentGuid => new("D4DEC5D2-32D8-45F5-B85C-F5110EDC522B");


  private List<Color> _colist;

  private List<Color> _forcolo;

  private List<List<int>> _intlist;

  private List<List<Point3d>> _plist;
  private Random _ran;

  private int _seed;

  private bool branchID;
}
