/*
 * Buffers the last Capacity values of each input item across solutions, giving each item its own
 * history branch in _c. An item at index i of input branch {p} is appended to branch {p;i}, and
 * the oldest entries are trimmed down to the capacity. Buffer branches whose source item no longer
 * exists are removed. With Empty Reset on (the default), an input with no items clears the buffer.
 * Double-clicking also clears it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.UI;
using Heteroptera.Properties;

// ReSharper disable ConvertToAutoProperty
namespace Heteroptera.Components.Streaming.B;

public class Capacitor : GH_Component_DoubleClick_Aware
{
    public Capacitor() : base("Capacitor", "Multi-Step Buffer")
    {
    }

    protected override System.Drawing.Bitmap Icon => Resources.capacitor;

    public override Guid ComponentGuid => new Guid("{cf1b1c1b-255f-45c4-9581-1505cc138897}");

    private GH_Structure<IGH_Goo> _c = new GH_Structure<IGH_Goo>();

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
        Menu_AppendSeparator(menu);
        Menu_AppendItem(menu, "Empty Reset", Bipolariom, true, GetValue("Empty", true))
            .ToolTipText = "Clear and reset the memory by inputting empty data";
    }


    public void Bipolariom(object sender, EventArgs e)
    {
        RecordUndoEvent("Empty Resetting");
        SetValue("Empty", !GetValue("Empty", true));
        ExpireSolution(true);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Data", "D", "Data for buffering", GH_ParamAccess.tree);
        pManager.AddIntegerParameter("Capacity", "C", "Capacity", GH_ParamAccess.item,1);
        pManager[0].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Data", "D", "buffered Data", GH_ParamAccess.tree);
    }

    public override void OnDoubleClick()
    {
        _c.Clear();
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
        var di = 0;
        da.GetData(1, ref di);

        da.GetDataTree(0, out GH_Structure<IGH_Goo> treed);

        // Clears the buffer by replacing _c and returns without setting any output for this
        // solution.
        if (GetValue("Empty", true) && treed.DataCount == 0)
        {
            _c = new GH_Structure<IGH_Goo>();
            return;
        }

        foreach (var path in treed.Paths)
        {
            var lis = treed.get_DataList(path);

            for (var i = 0; i < lis.Count; i++)
            {
                // For example, item 2 of branch {0;1} is buffered in {0;1;2}.
                var newpath = path.AppendElement(i);
                var lisd = _c.EnsurePath(newpath);
                lisd.Add(lis[i]);
                // Trims from the front, oldest first. With capacity 3, a fourth value drops the
                // first one; a capacity of 0 leaves the branch empty.
                while (lisd.Count > di)
                {
                    lisd.RemoveAt(0);
                }
            }
        }

        // ToList copies the paths, so branches can be removed while iterating.
        foreach (var deb in _c.Paths.ToList())
        {
            var pat = deb.CullElement();

            // The last path element is the item index appended above, and CullElement recovers the
            // source branch path.
            var index = deb.Indices.Last();

            // Keeps a buffer branch only while its source branch still exists and its item index
            // is within the branch length; with "Empty" off an empty input keeps the whole history.
            if (treed.DataCount == 0 || treed.PathExists(pat) && index < treed.get_DataList(pat).Count)
                continue;

            _c.RemovePath(deb);
        }

        da.SetDataTree(0, _c);
    }
}
