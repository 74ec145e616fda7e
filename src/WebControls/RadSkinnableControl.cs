using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
    /// <summary>
    /// Base of the data-bound controls that take their look from a skin folder.
    /// </summary>
    public abstract class RadSkinnableControl : DataBoundControl
    {
        /// <summary>
        /// Name of the skin folder, RadControls/Panelbar/Skins/&lt;Skin&gt;/, kept in view state.
        /// </summary>
        [DefaultValue("Default"), Category("Appearance")]
        public virtual string Skin
        {
            get
            {
                object obj = ViewState["Skin"];
                return ((obj == null) ? "Default" : ((string)obj));
            }
            set
            {
                ViewState["Skin"] = value;
            }
        }
    }
}
