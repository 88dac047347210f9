/*
 * A base component whose canvas attributes carry a button, with the button label in ButName
 * (default "Commit") and the press read from the public Activate field. It also keeps a live flag
 * that is saved in the component's value table under the key "locker". The setter of IsLive writes
 * that table, and Read or RetriveLiveState restore the flag after a file load. The second
 * namespace gives the older tools a constructor that also sets Name and SubCategory.
 */
using GH_IO.Serialization;
using Grasshopper.Kernel;

namespace Heteroptera.Kernel.UI
{
    public abstract class GH_Component_With_Button : GH_Component_DoubleClick_Aware
    {
        //class fields as a reference
        protected AttributeWithButton ATR;

        public bool Activate;

        private bool _islive;

        private const string locker = "locker";

        public string ButName = "Commit";

        public GH_Component_With_Button(string nickname, string des) : base(nickname, des)
        {
        }

        public GH_Component_With_Button(string nickname, string des, string butname) : base(nickname, des)
        {
            ButName = butname;
        }

        public override void CreateAttributes()
        {
            m_attributes = new AttributeWithButton(this);
            // ATR is a typed reference to the same attributes object, so any override that
            // replaces m_attributes has to set ATR again.
            ATR = m_attributes as AttributeWithButton;
        }

        protected void RetriveLiveState()
        {
            // Falls back to false when no value has been stored under the key.
            _islive = GetValue(locker, false);
        }

        public bool IsLive
        {
            get => _islive;
            protected set
            {
                _islive = value;
                // Writing the value table as well as the field is what lets the flag survive a
                // save and reload.
                SetValue(locker, value);
            }
        }

        public override bool Read(GH_IReader reader)
        {
            // Loads the live state after base.Read.
            bool result = base.Read(reader);
            // A file without a stored value gives false here.
            _islive = GetValue(locker, false);
            return result;
        }

        public override void OnDoubleClick()
        {
        }
    }
}

namespace Heteroptera
{
    /// <summary>
    /// The button component under the name the older tools use: they give their own name and
    /// subcategory, and read the press as Activated.
    /// </summary>
    public abstract class Hetero_Component_With_Button : Kernel.UI.GH_Component_With_Button
    {
        protected Hetero_Component_With_Button(string name, string nickname, string description, string subCategory, string butname)
            : base(nickname, description, butname)
        {
            Name = name;
            SubCategory = subCategory;
        }

        /// <summary>
        /// Reads the Activate field of GH_Component_With_Button, not any property that a subclass
        /// declares with the same name.
        /// </summary>
        public bool Activated => Activate;
    }
}
