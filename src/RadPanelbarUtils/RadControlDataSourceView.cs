namespace Telerik.RadPanelbarUtils
{
	using System;
	using System.Collections;	
	using System.Web.UI;

	/// <summary>
	/// An empty data source view returned by a RadControlDataSource.
	/// </summary>
	internal class RadControlDataSourceView : System.Web.UI.DataSourceView
	{
		protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
		{			
			// Every select yields no rows.
			return new object[0];
		}

		/// <summary>
		/// The view is registered under an empty name.
		/// </summary>
		public RadControlDataSourceView(System.Web.UI.IDataSource owner) : base( owner, String.Empty )
		{
		}         
	}
}
