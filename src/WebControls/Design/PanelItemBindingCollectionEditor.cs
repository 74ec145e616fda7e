/*
 * Edits a RadPanelItemBindingCollection in the designer. When a data source view was passed in,
 * each new binding gets that view's schema.
 */
namespace Telerik.WebControls.Design
{
	using System;
	using System.Windows.Forms;
	using System.Drawing.Design;               
	using System.ComponentModel.Design;        
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;

	using Telerik.WebControls.Design.Panelbar;

	internal class PanelItemBindingCollectionEditor : CollectionEditor
	{        	
		private DesignerDataSourceView _view;
		public PanelItemBindingCollectionEditor( DesignerDataSourceView view ) : base( typeof( RadPanelItemBindingCollection ) )
		{
			_view = view;
		}

		protected override object CreateInstance(Type itemType)
		{
			// The cast throws if the item type does not implement IDataSourceViewSchemaAccessor.
			IDataSourceViewSchemaAccessor instance = (IDataSourceViewSchemaAccessor) base.CreateInstance(itemType);
			
			if( _view != null )
			{
				instance.DataSourceViewSchema = _view.Schema;
			}
			
			return instance;
		}
	}
}
