using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Heteroptera.Components.Vectors.A_Vectors;

namespace Heteroptera.Kernel.UI
{
    /// <summary>
    /// Double-Click GUI is only for configurating remap. Please only do configuration in OnDoubleClick().
    /// This kind of GUI is only for auxiliary usage.
    /// </summary>
    public abstract class GH_Component_DoubleClick_Aware(string nickname, string des) : Heteroptera_Component(nickname, des)
    {
        /// <summary>
        /// Runs on a double-click in the component body; the component is re-solved right after.
        /// </summary>
        public abstract void OnDoubleClick();

        public override void CreateAttributes()
        {
            m_attributes = new ClickAwareAttribute(this);
        }

        /// <summary>
        /// By default each item's value is its name in double quotes.
        /// </summary>
        protected GH_ValueList AddValuList(int index, IEnumerable<string> names) => AddValuList(index, names, names.Select(i => "\"" + i + "\""));

        protected GH_ValueList AddValuList(int index, IEnumerable<string> names, IEnumerable<string> values)
        {
            //this is a stupid idea to add an extra source after "real source" (re-map source)
            //so we actually don't check "mapped" state
            if (Params.Input[index].Sources.Count > 0) return null;
            var vl = new GH_ValueList();
            vl.CreateAttributes();
            var i = Params.Input[index].SourceCount;
            // Places the list 30 left of the component, lined up with the target input. i is
            // always 0 here, so there is no extra offset.
            vl.Attributes.Pivot = new PointF((float)(Attributes.DocObject.Attributes.Bounds.Left - vl.Attributes.Bounds.Width - 30), (float)(Params.Input[index].Attributes.Bounds.Y + i * 30));

            #region A1 創建下拉菜單

            vl.ListItems.Clear();
            // values must have at least as many items as names; ElementAt fails otherwise.
            for (var j = 0; j < names.Count(); j++)
                vl.ListItems.Add(new GH_ValueListItem(names.ElementAt(j), values.ElementAt(j)));
            // The list must be in the document before it is wired as a source.
            OnPingDocument().AddObject(vl, false);
            Params.Input[index].AddSource(vl);

            #endregion

            return vl;
        }
    }
}
