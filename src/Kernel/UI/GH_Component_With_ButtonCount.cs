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

namespace Heteroptera
{
    /// <summary>
    /// The counting button component under the name the older tools use: they give their own
    /// name, subcategory and starting count, and read the press as Activated.
    /// </summary>
    public abstract class Hetero_Component_With_ButtonCount : Kernel.UI.GH_Component_With_ButtonCount
    {
        protected Hetero_Component_With_ButtonCount(string name, string nickname, string description, string subCategory, string butname, int count)
            : base(nickname, description, butname, butname)
        {
            Name = name;
            SubCategory = subCategory;
            Count = count;
        }

        public bool Activated => Activate;
    }
}
