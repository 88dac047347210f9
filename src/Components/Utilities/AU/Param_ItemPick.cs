/*
 * A parameter that lets the user pick items from incoming list or tree data and passes on only the
 * picked ones. When data is collected it numbers every item branch by branch in Items, with
 * display names. It then applies any pending click index in Hot according to the picking mode and
 * drops picks that no longer fit the data. Finally it replaces its data with the picked items
 * under their original paths. Picks live per branch index in CheckedBank, saved and loaded as a
 * flat number array. Menu items change the mode, the ordering and empty-branch preservation, and
 * then re-solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Heteroptera.Kernel.UI;
using Rhino.DocObjects.Tables;

namespace Heteroptera.Components.Utilities.AU
{
    public class Param_ItemPick : GH_Param<GH_ObjectWrapper>
    {
        /// <summary>
        /// A label's position here is the stored "MODE" value (0 several per branch, 1 one per
        /// branch, 2 one overall); Mod maps a clicked label back through IndexOf, so labels must
        /// stay distinct.
        /// </summary>
        private readonly List<string> _items = new List<string> { "Check-List", "List-Item", "Tree-Item" };


        private const string Ensurepath_s = "EnsurePath";

        /// <summary>
        /// Item counts of the incoming branches in branch order, used by Slecupdate to turn
        /// branch-local picks into flat indices.
        /// </summary>
        public int[] ListSizes;

        private ObjectTable DOC_OBJECTS;

        /// <summary>
        /// Keyed by branch position, not path; each list holds item indices within that branch in
        /// picking order.
        /// </summary>
        private Dictionary<int, List<int>> CheckedBank = new Dictionary<int, List<int>>();

        /// <summary>
        /// Flat index into Items of a pending click; -1 means none, and OnVolatileDataCollected
        /// resets it after use.
        /// </summary>
        public int Hot = -1;

        public List<int> Selectednodes = new List<int>();

        public string Title = "";

        public List<BRnch> structure { get; private set; } = new List<BRnch>();

        public List<ITem> Items { get; set; } = new List<ITem>();


        public Param_ItemPick() : base(new GH_InstanceDescription("Pick Item", "PickItem",
            "Allows to pick one or multiple items from a data-list or a data-tree.\n" +
            "The Rhino reference object name is displayed when the item is referenced geometry with a name.", "Heteroptera", "Utilities"))
        { }

        public override Guid ComponentGuid => new Guid("{60A0769D-5B5F-469E-8367-B58CD123455B}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources._17;

        public class BRnch
        {
            public int Count;
            public string Name;

            public BRnch(string name, int count)
            {
                Name = name;
                Count = count;
            }
        }

        public class ITem
        {
            public ITem(int branch, int item) { Branch = branch; Item = item; }

            public ITem(int branch, int item, string name)
            {
                Branch = branch;
                Item = item;
                // "Referenced " becomes ⌂, then names over 15 characters keep 12 plus an ellipsis,
                // e.g. 20 characters show as 13.
                name = name.Replace("Referenced ", "⌂");
                Name = name.Length > 15 ? name.Substring(0, 12) + "…" : name;
            }

            public int Branch { get; }
            public int Item { get; }
            public bool Selected { get; set; }
            public string Name { get; set; }

        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {

            int selected = -1;
            ToolStripMenuItem toolStripMenuItem;
            Menu_AppendSeparator(menu);
            // The pre-increment runs before the comparison, so the three entries get 0, 1 and 2
            // and each is checked when it equals MODE.
            toolStripMenuItem = Menu_AppendItem(menu, _items[++selected], Mod, true, selected == GetValue("MODE", 0));
            toolStripMenuItem.ToolTipText = "Global Select items within branches";
            toolStripMenuItem = Menu_AppendItem(menu, _items[++selected], Mod, true, selected == GetValue("MODE", 0));
            toolStripMenuItem.ToolTipText = "Enable to pick one item per each branch";
            toolStripMenuItem = Menu_AppendItem(menu, _items[++selected], Mod, true, selected == GetValue("MODE", 0));
            toolStripMenuItem.ToolTipText = "Latest item within the data tree";
            Menu_AppendSeparator(menu);
            // Enabled only in mode 0, the only mode where a branch can hold several picks; when
            // on, picks are sorted into input order.
            toolStripMenuItem = Menu_AppendItem(menu, "Ignore picking order", ordercheckHandler, GetValue("MODE", 0) == 0, GetValue("order", false));
            toolStripMenuItem.ToolTipText = "Items sorted based on input";
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Preserve empty-branches", ChangePreserve, true, GetValue(Ensurepath_s, false));
            Menu_AppendSeparator(menu);
            toolStripMenuItem = Menu_AppendItem(menu, "Clear !", ClearHandler);
            toolStripMenuItem.ToolTipText = "Clear all selected items";
        }

        private void ChangePreserve(object sender, EventArgs e)
        {
            RecordUndoEvent("Mode");
            SetValue(Ensurepath_s, !GetValue(Ensurepath_s, false));
            ExpireSolution(true);
        }

        private void ClearHandler(object sender, EventArgs e)
        {
            // With no branches left, the next solve outputs nothing but any preserved empty paths.
            CheckedBank.Clear();
            ExpireSolution(true);
        }

        private void ordercheckHandler(object sender, EventArgs e)
        {
            RecordUndoEvent("Mode");
            SetValue("order", !GetValue("order", false));
            ExpireSolution(true);
        }

        private void Mod(object sender, EventArgs e)
        {
            RecordUndoEvent("Mode");
            // A ToolStripMenuItem's ToString gives its text, which is matched against the labels.
            int index = _items.IndexOf(sender.ToString());
            SetValue("MODE", index);


            switch (index)
            {
                // Keeps only the earliest pick per branch, e.g. [4, 1, 7] becomes [4].
                case 1:
                    foreach (var branch in CheckedBank.Values.Where(i => i.Count > 1))
                    {
                        branch.RemoveRange(1, branch.Count - 1);
                    }

                    break;
                case 2:
                    // Keeps the first pick of the first non-empty branch in dictionary order;
                    // FirstOrDefault yields a pair with a null Value when none is found.
                    var scb = CheckedBank.FirstOrDefault(i => i.Value.Count > 0);
                    if (scb.Value == null) break;
                    var sel = new { scb.Key, Item = scb.Value.First() };
                    foreach (var l in CheckedBank.Values) { l.Clear(); }
                    CheckedBank[sel.Key].Add(sel.Item);
                    break;
            }

            ExpireSolution(true);
        }

        /// <summary>
        /// Messages sent to this parameter are dropped, so none are shown on it.
        /// </summary>
        public override void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {

        }


        /// <summary>
        /// Returns the display name we use when building the list
        /// </summary>
        private string GetName(GH_ObjectWrapper t)
        {
            // Referenced geometry whose Rhino object has a name shows as "name (type)"; anything
            // else uses its own text. DOC_OBJECTS must be set first.
            if (t == null) return "NAN";
            var r = GH_Convert.ToGeometricGoo(t.Value);

            if (r != null && r.IsReferencedGeometry && r.IsGeometryLoaded)
            {
                var name = DOC_OBJECTS.FindId(r.ReferenceID)?.Attributes.Name;
                if (name != null && name.Length > 0)
                {
                    return name + " (" + r.TypeName + ")";
                }
            }

            return t.ToString();
        }

        protected override void OnVolatileDataCollected()
        {
            // Set before the naming loop, which looks referenced objects up in the active Rhino
            // document.
            DOC_OBJECTS = Rhino.RhinoDoc.ActiveDoc.Objects;
            var newStructure = new GH_Structure<GH_ObjectWrapper>();
            // Read from the incoming data before it is replaced at the end of this method.
            ListSizes = m_data.Branches.Select(i => i.Count).ToArray();
            Items = new List<ITem>();
            structure = m_data.Paths.Zip(m_data.StructureProxy.Select(i => i.Count),
                (p, n) => new BRnch(p.ToString(), n)).ToList();
            // Branch-major order makes an item's flat index the sum of earlier branch sizes plus
            // its item index, e.g. sizes [3, 2] put item 0 of branch 1 at 3.
            for (var i = 0; i < m_data.Branches.Count; i++)
            for (var j = 0; j < m_data.Branches[i].Count; j++)
                Items.Add(new ITem(i, j, GetName(m_data.Branches[i][j])));


            // With no data the incoming structure is kept and Hot stays pending.
            if (m_data.IsEmpty) return;

            if (Hot >= 0)
            {
                RecordUndoEvent("Selective");
                var h = Items[Hot];
                // Mode 2 clears every branch and mode 1 clears the clicked branch. A click on an
                // already picked item thus unpicks it in every mode: mode 0 removes it below, and
                // in modes 1 and 2 the clear has dropped it while Selectednodes, still from the
                // previous solve, blocks re-adding.
                if (GetValue("MODE", 0) == 2)
                    foreach (var l in CheckedBank.Values)
                    {
                        l.Clear();
                    }
                else if (GetValue("MODE", 0) == 1)
                    if (CheckedBank.ContainsKey(h.Branch))
                        CheckedBank[h.Branch].Clear();

                if (!CheckedBank.ContainsKey(h.Branch))
                    CheckedBank.Add(h.Branch, new List<int>());

                if (CheckedBank[h.Branch].Contains(h.Item))
                {
                    CheckedBank[h.Branch].Remove(h.Item);
                }
                else if (!Selectednodes.Contains(Hot))
                {
                    CheckedBank[h.Branch].Add(h.Item);
                }

                Hot = -1;
            }

            // Adds every incoming path empty first, so branches without picks still appear in the
            // output in input order.
            if (GetValue(Ensurepath_s, false))
                foreach (var p in m_data.Paths)
                {
                    newStructure.EnsurePath(p);
                }

            var ordersegment = GetValue("order", false);
            foreach (var branch in CheckedBank.Keys)
            {
                var data = CheckedBank[branch];
                // Drops picks that outgrew shrunken data, e.g. picks [0, 5] on a three-item branch
                // become [0].
                if (branch >= m_data.PathCount)
                {
                    data.Clear();
                    continue;
                }

                var path = m_data.Paths[branch];
                var pack = m_data.get_DataList(path);
                int c = pack.Count;
                data.RemoveAll(i => i >= c);
                if (data.Count > 0)
                    if (ordersegment)
                        data.Sort();

                if (data.Count > 0)
                    newStructure.AppendRange(data.Select(i => pack[i]), path);
            }

            // Items was rebuilt above with nothing selected, so only the current picks get
            // flagged.
            Selectednodes = Slecupdate();
            foreach (int i in Selectednodes)
            {
                Items[i].Selected = true;
            }

            Title = _items[GetValue("MODE", 0)];
            // Downstream sees only the picked items from here on.
            m_data = newStructure;
        }

        public override void CreateAttributes()
        {
            m_attributes = new att_ParamPick(this);
        }

        /// <summary>
        /// E.g. sizes [3, 2] with picks {0: [2], 1: [1]} give [2, 4]; keys beyond the branch count
        /// are skipped.
        /// </summary>
        private List<int> Slecupdate()
        {
            int counted = 0;
            List<int> s = new List<int>();
            for (int i = 0; i < ListSizes.Length; i++)
            {
                if (CheckedBank.ContainsKey(i))
                    s.AddRange(CheckedBank[i].Select(p => counted + p));

                counted += ListSizes[i];
            }

            return s;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Format is repeated [branch, count, item × count], a number each, matching Write;
            // older files hold them as bytes under "nodes".
            var checks = reader.ItemExists("picks")
                ? reader.GetDoubleArray("picks").Select(d => (int)d).ToArray()
                : reader.GetByteArray("nodes").Select(b => (int)b).ToArray();
            // E.g. [0, 2, 4, 1, 3, 1, 0] gives {0: [4, 1], 3: [0]}; values from old byte files are
            // limited to 0–255.
            int cursor = 0;
            CheckedBank = new Dictionary<int, List<int>>();
            while (cursor < checks.Length)
            {
                int branch = checks[cursor++];
                var listSize = checks[cursor++];
                List<int> item = new List<int>();
                for (int i = 0; i < listSize; i++)
                {
                    item.Add(checks[cursor++]);
                }

                CheckedBank.Add(branch, item);
            }

            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            List<double> nodes = new List<double>();
            // Empty lists are skipped, so cleared branches do not reappear on reload.
            foreach (var i in CheckedBank.Where(k => k.Value.Count > 0))
            {
                nodes.Add(i.Key);
                nodes.Add(i.Value.Count);
                nodes.AddRange(i.Value.Select(i => (double)i));
            }

            writer.SetDoubleArray("picks", nodes.ToArray());
            return base.Write(writer);
        }

        /// <summary>
        /// Subtracts branch counts until the index goes negative, e.g. counts [3, 2] and i = 4
        /// gives 1 then -1, so branch 1, item -1+2 = 1.
        /// </summary>
        public ITem FindITem(int i, List<BRnch> bank, List<string> Names)
        {
            int s = -1;
            while (i >= 0)
            {
                i -= bank[++s].Count;
            }

            return new ITem(s, i + bank[s].Count);
        }
    }
}
