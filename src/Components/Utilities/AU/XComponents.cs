/*
 * Holds two components. I_IndexBased is a base for components whose fixed inputs and outputs are
 * followed by variable tree-access data parameters. These come in input/output pairs lettered A,
 * B, C…, and inserting or removing an input does the same to the output at the matching offset.
 * Pick_Object outputs the IDs of selected objects in the active Rhino document. In live mode it
 * tracks the selection through Rhino select and deselect events and re-solves on each. Otherwise
 * it reads the selection when Activate is true and keeps that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.UI;
using GH_IO.Serialization;
using Rhino;

namespace Heteroptera.Components.Utilities.AU
{
    public abstract class I_IndexBased : Heteroptera_Component, IGH_VariableParameterComponent
    {
        protected int inSize;
        protected int outSize;

        protected I_IndexBased(string nickname, string descripton) : base(nickname, descripton)
        {
        }

        protected abstract void defineFixedInput(GH_InputParamManager pManager);
        protected abstract void defineFixedOutput(GH_OutputParamManager pManager);

        /// <summary>
        /// Sealed so subclasses declare only fixed parameters; the recorded counts mark where the
        /// variable parameters begin.
        /// </summary>
        protected sealed override void RegisterInputParams(GH_InputParamManager pManager)
        {
            defineFixedInput(pManager);
            inSize = pManager.ParamCount;
        }

        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            defineFixedOutput(pManager);
            outSize = pManager.ParamCount;
        }

        static private Param_GenericObject Neopar()
        {
            var n = new Param_GenericObject {
                    Name = "Data",
                    Access = GH_ParamAccess.tree,
                    MutableNickName = false
            };
            return n;
        }


        /// <summary>A data parameter named by its place among the data parameters, 1 being A.</summary>
        static internal Param_GenericObject Neopar(int index)
        {
            var n = Neopar();
            // 64 + index maps 1 to 'A' and 2 to 'B'.
            n.NickName = ((char)(64 + index)).ToString();
            return n;
        }

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Only input positions after the first variable input qualify, e.g. with two fixed
            // inputs, index 3 and up.
            return side == GH_ParameterSide.Input && index > inSize;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            // Only variable inputs qualify, and only while more than one remains, so at least one
            // pair stays.
            return side == GH_ParameterSide.Input && index > (inSize - 1) &&
                   Params.Input.Count - inSize > 1;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Input inSize+k pairs with output outSize+k, e.g. two fixed inputs and one fixed
            // output put input 3's partner at output 2; the input gets its own new parameter.
            Params.Output.Insert(index - inSize + outSize, Neopar());
            return Neopar();
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            Params.Output.RemoveAt(index - inSize + outSize);
            return true;
        }

        public void VariableParameterMaintenance()
        {
            // Gives a component with no variable inputs its first pair.
            if (Params.Input.Count == inSize)
            {
                Params.Input.Add(Neopar());
                Params.Output.Add(Neopar());
            }

            for (int i = 0; i < Params.Input.Count - inSize; i++)
            {
                // Renames by position from 'A', so letters stay consecutive after inserts and
                // removals.
                var z = ((char)(65 + i)).ToString();
                Params.Input[inSize + i].NickName = z;
                Params.Output[outSize + i].NickName = z;
            }
        }
    }


    public class Pick_Object : GH_Component_With_LockButton
    {
        /// <summary>
        /// Filled only by selection events; a set, so repeated selections add nothing and order is
        /// not kept.
        /// </summary>
        public HashSet<Guid> Selected { get; set; } = new HashSet<Guid>();

        protected override System.Drawing.Bitmap Icon => Properties.Resources.select;

        public override Guid ComponentGuid => new Guid("{54143992-A5DF-4FA8-9D1F-0AC0A9DB7C86}");

        /// <summary>
        /// Snapshot from the last activation, output while not live.
        /// </summary>
        private List<Guid> _guid = new List<Guid>();

        public Pick_Object() : base("Selection", "Pick selected objects in rhino. ", "Select",
            "interactively update with selection change")
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            AddHandlers();
        }
        
        private void AddHandlers()
        {
            // Detaching first keeps repeated calls from Read, AddedToDocument and context changes
            // from subscribing twice.
            RemoveHandlers();
            RhinoDoc.SelectObjects += OnSelect;
            RhinoDoc.DeselectObjects += OnDeselect;
        }

        private void OnDeselect(object sender, Rhino.DocObjects.RhinoObjectSelectionEventArgs e)
        {
            // Both handlers update Selected even when not live, but re-solve only when live.
            Selected.ExceptWith(e.RhinoObjects.Select(i => i.Id));
            if (IsLive)
                ExpireSolution(true);
        }

        private void OnSelect(object sender, Rhino.DocObjects.RhinoObjectSelectionEventArgs e)
        {
            Selected.UnionWith(e.RhinoObjects.Select(i => i.Id));
            if (IsLive)
                ExpireSolution(true);
        }

        private void RemoveHandlers()
        {
            RhinoDoc.SelectObjects -= OnSelect;
            RhinoDoc.DeselectObjects -= OnDeselect;
        }

        public override bool Read(GH_IReader reader)
        {
            AddHandlers();
            return base.Read(reader);
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            RemoveHandlers();
        }

        public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
        {
            // Any other context detaches the handlers, so a closed or locked document stops
            // reacting.
            if (context == GH_DocumentContext.Loaded || context == GH_DocumentContext.Open || context == GH_DocumentContext.Unlock)
                AddHandlers();
            else
                RemoveHandlers();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Live", "L",
                "Live-Mode Enabling.\nWith a Live-Mode state, the component will refresh once rhino objects are selected or deselected.",
             GH_ParamAccess.item,false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Guid(), "GUID", "G", "Dynamic referenced selected ID", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            bool toggle = false;
            da.GetData(0,ref toggle);
            if (IsLive != toggle)
            {
                IsLive = toggle;
                Message = toggle ? "Live!" : "";
            }

            if (IsLive)
            {
                // Live output comes from the event-tracked set and leaves the snapshot untouched.
                da.SetDataList(0, Selected);
                return;
            }
            else if (Activate)
            {
                // Reads the current selection, leaving out lights and grips.
                var ID = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false).ToList();
                _guid = ID.Select(s => s.Id).ToList();
            }

            // When neither live nor activated, the previous snapshot is output again.
            da.SetDataList(0, _guid);
        }
    }
}
