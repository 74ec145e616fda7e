using System.Web.UI;

namespace Telerik.WebControls
{
    /// <summary>
    /// RadPanelItems Container
    /// </summary>
    public interface IRadPanelItemContainer
    {
        /// <summary>
        /// Returns container owner
        /// </summary>
        IRadPanelItemContainer Owner
        {
            get;
        }
        /// <summary>
        /// Returns container items
        /// </summary>
        RadPanelItemCollection Items
        {
            get;
        }
    }
}
