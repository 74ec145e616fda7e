namespace Telerik.WebControls
{
	using System;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web;
 
	/// <summary>
	/// Event arguments carrying a panel item.
	/// </summary>
	public class RadPanelbarEventArgs : EventArgs
	{
		private RadPanelItem _item;
		/// <summary>
		/// The item is stored as given.
		/// </summary>
		public RadPanelbarEventArgs( RadPanelItem item )
		{
			_item = item;
		}

		/// <summary>
		/// The panel item the event refers to.
		/// </summary>
		public RadPanelItem Item
		{
			get
			{
				return _item;
			}
		}
	}
}
