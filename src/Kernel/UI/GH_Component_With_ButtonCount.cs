using System;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;

namespace Heteroptera.Kernel.UI
{
    /// <summary>
    /// Button component companied with a number counter.
    /// Single instance version.
    /// </summary>
    public abstract class GH_Component_With_ButtonCount : GH_Component_With_LockButton
    {
        public GH_Component_With_ButtonCount(string nickname, string description, string butname, string autodesc) :
            base(nickname, description, butname, autodesc)
        {
        }

        public override void CreateAttributes()
        {
            // Counter attributes; ATR is typed as AttributeWithButton, so the counter type must
            // derive from it.
            m_attributes = new AttributeWithCounter(this, -5, 35);
            ATR = (object)m_attributes as AttributeWithCounter;
        }

        public override void OnDoubleClick()
        {
            //doesn't respond
        }

        /// <summary>
        /// Plain property with no handling of its own.
        /// </summary>
        public int Count { get; set; }
    }
}
