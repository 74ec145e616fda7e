namespace Telerik.RadPanelbarUtils
{
	using System;
	using System.Collections;	
	using System.Web.UI;

	/// <summary>
	/// A RadControlDataSource is a hierarchical data source
	/// for passing to the RadControlDesigner Action List
	/// for data binding.
	/// </summary>
	internal class RadControlDataSource : IHierarchicalDataSource, IDataSource
	{
		private IHierarchicalDataSource _dataSource;
        
		/// <summary>
		/// Initializes an instance of a RadControlDataSource class.
		/// </summary>
		/// <param name="dataSource">The real hierarchical data
		/// source to be wrapped.</param>
		public RadControlDataSource(IHierarchicalDataSource dataSource)
		{
			_dataSource = dataSource;
		}                
		
		public event EventHandler dataSourceChanged;
		
		/// <summary>
		/// These subscribers are kept on this wrapper. Hierarchical subscribers are forwarded to
		/// the wrapped source instead.
		/// </summary>
		event EventHandler IDataSource.DataSourceChanged
		{
			add
			{				
				dataSourceChanged += value;
			}
			remove
			{
				dataSourceChanged -= value;
			}
		}
		
		/// <summary>
		/// viewName is ignored. Every call returns a new empty view over this wrapper.
		/// </summary>
		DataSourceView IDataSource.GetView(string viewName)
		{
			return new RadControlDataSourceView(this);			
		}
		
		ICollection IDataSource.GetViewNames()
		{
			// Returns null, not a list of names.
			return null;
		}
		
		event EventHandler IHierarchicalDataSource.DataSourceChanged
		{
			add
			{
				_dataSource.DataSourceChanged += value;
			}
			remove
			{
				_dataSource.DataSourceChanged -= value;
			}
		}
        
		/// <summary>
		/// Hierarchical views come straight from the wrapped source.
		/// </summary>
		HierarchicalDataSourceView IHierarchicalDataSource.GetHierarchicalView(string viewPath)
		{			
			return _dataSource.GetHierarchicalView(viewPath);
		}
	}
}
