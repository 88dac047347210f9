/*
 * An abstract Grasshopper component base that holds its document work until the current solution
 * ends. After each solve it stores the button's Activate state and, if set, subscribes to the
 * document's SolutionEnd event. The handler then runs the subclass's Task on the active Rhino
 * document inside a single undo record, clears the flag and schedules another solution 10 ms
 * later.
 */
using System.Threading.Tasks;
using Grasshopper.Kernel;
using Heteroptera.Kernel.UI;
using Rhino;
using Rhino.Geometry;

namespace Heteroptera.Kernel.Assets
{
    /// <summary>
    /// Componnet Remove at Solution End 解决方案结束后销毁对象
    /// </summary>
    public abstract class GH_Component_ExpiredDuringSolution : GH_Component_With_Button
    {
        protected bool NormalActiviate ;

        public abstract void Task(RhinoDoc doc);

        protected GH_Component_ExpiredDuringSolution(string nickname, string description, string butname) : base(
            nickname, description, butname)
        {
        }

        /// <summary>The form the older tools call: their own name and subcategory first.</summary>
        protected GH_Component_ExpiredDuringSolution(string name, string nickname, string description, string subCategory, string butname)
            : this(nickname, description, butname)
        {
            Name = name;
            SubCategory = subCategory;
        }

        protected override void AfterSolveInstance()
        {
            NormalActiviate = Activate;
            if (!NormalActiviate) return;
            OnPingDocument().SolutionEnd += SolutionEnd;
        }

        private void SolutionEnd(object sender, GH_SolutionEventArgs e) // 解决方案结束后 销毁生成的对象
        {
            // Detaching first means a handler added in one solve fires only once.
            e.Document.SolutionEnd -= SolutionEnd;
            if (!NormalActiviate) return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            uint undoR = doc.BeginUndoRecord("Heteroptera " + NickName);
            Task(doc);
            doc.EndUndoRecord(undoR);
            NormalActiviate = false;
            e.Document.ScheduleSolution(10);
        }
    }
}
