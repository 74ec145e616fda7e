/*
 * Declares the binding steps a panelbar data binder provides: converting a source and member to an
 * enumerable, flattening a DataView, and building items from flat or hierarchical data.
 */
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web.UI;

namespace Telerik.WebControls
{
	internal interface IDataBinder
	{
		void BindToIEnumerable(IEnumerable dataSource);
		void BindToIListSource(IListSource listSource);
		IEnumerable ConvertToIEnumerable(object dataSource, string dataMember);
		DataTable ConvertDataViewToDataTable(DataView dataView);
		void BindToIHierarchicalEnumerable(RadPanelItemCollection items, IHierarchicalEnumerable enumerable, int depth);
	}

}
