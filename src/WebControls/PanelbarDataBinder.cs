/*
 * Fills a RadPanelbar's item tree from data. A plain enumerable gives flat root items. A DataSet
 * or DataTable is turned into a tree through a self-relation from the DataFieldID column to the
 * DataFieldParentID column, starting from rows whose parent is DBNull. A hierarchical enumerable
 * is walked recursively. Every item goes through CreatePanelItem: the control-level Data*Field
 * values are applied first, then either a matching RadPanelItemBinding overrides them by
 * property-name lookup, or INavigateUIData values are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Data;
using System.ComponentModel;
using System.Globalization;

namespace Telerik.WebControls
{
	#region PanelbarDataBinder class
	internal class PanelbarDataBinder :IDataBinder
	{
		/// <summary>
		/// Supplies the Data*Field settings, DataMember and DataBindings, and receives the root
		/// items in its Items collection.
		/// </summary>
		private RadPanelbar _panelbar;

		#region Constructor

		public PanelbarDataBinder(RadPanelbar panelbar)
		{
			_panelbar = panelbar;
		}

		#endregion

		#region Implement IDataBinder members

		/// <summary>
		/// Every element becomes a root item at depth 0 with an empty data member, so no hierarchy
		/// is built.
		/// </summary>
		public void BindToIEnumerable(IEnumerable dataSource)
		{
			foreach (Object o in dataSource)
				BindPanelItem(_panelbar, _panelbar.Items, o, 0, String.Empty);
		}

		public void BindToIListSource(IListSource listSource)
		{
			// The table is a copy: a DataTable can belong to only one DataSet, so adding the
			// original to the temporary set below would fail if it already belongs to one.
			DataTable table = GetDataTableToBindTo(listSource);

			DataColumn parentColumn = table.Columns[_panelbar.DataFieldID];
			DataColumn childColumn = table.Columns[_panelbar.DataFieldParentID];

			if (parentColumn == null || childColumn == null)
				throw new ArgumentException("Columns specified by DataFieldID/DataFieldParentID not found.");

			DataSet temp = new DataSet();
			temp.Tables.Add(table);
			temp.Relations.Clear();
			// The parent is the ID column and the child is the ParentID column, so GetChildRows
			// returns the rows whose ParentID equals this row's ID. With default constraints, the
			// ID values must be unique.
			temp.Relations.Add(parentColumn, childColumn);

			// Rows whose DataFieldParentID is DBNull become root items.
			BindRootItems(_panelbar.DataFieldParentID, table, temp.Relations[0]);  //root items
		}

		public IEnumerable ConvertToIEnumerable(object dataSource, string dataMember)
		{
			if (dataSource != null)
			{
				// this is called when DataMember is specified (in other words - the DataSet has hierarchy, and we're trying to bind to the nested collection)
				IListSource iListSource = dataSource as IListSource;
				if (iListSource != null)
				{
					IList list = iListSource.GetList();
					// A single-list source such as a DataTable returns its list directly.
					if (!iListSource.ContainsListCollection)
						return list;
					else
					{
						if (list != null && list is ITypedList)
						{
							// this is a multi-table DataSet, including child relations.
							ITypedList typedList = (ITypedList)list;
							// For a DataSet, each property here stands for one of its tables.
							PropertyDescriptorCollection propertyDescriptors = typedList.GetItemProperties(new PropertyDescriptor[] { });
							if (propertyDescriptors == null || propertyDescriptors.Count == 0)
								throw new ArgumentException("DataSet without DataMembers.");
							PropertyDescriptor propertyDescriptor = null;
							// With no data member, the first table is chosen; otherwise the table
							// is found by name, ignoring case.
							if (dataMember == null || dataMember.Length == 0)
								propertyDescriptor = propertyDescriptors[0];
							else
								propertyDescriptor = propertyDescriptors.Find(dataMember, true);
							if (propertyDescriptor != null)
							{
								// The table's rows are read through the list's first element.
								object component = list[0];
								object value = propertyDescriptor.GetValue(component);
								if (value != null && value is IEnumerable)
									return(IEnumerable)value;
							}
							throw new ArgumentException("Missing DataMember " + dataMember);
						}
					}
				}
				// Reached for a DataSet whose list is not an ITypedList, and for any other
				// non-null source that is enumerable; anything else yields null.
				if (dataSource is IEnumerable)
					return(IEnumerable)dataSource;
			}
			return null;
		}
		#endregion

		#region Private methods

		private void SetItemProperties(RadPanelItem item, object dataItem)
		{
			//set PropBag properties
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(dataItem);

			//Text
			string text = Eval(_panelbar.DataTextField, dataItem, props);
			// An empty result means the field is missing or its value is null, DBNull or empty;
			// the item text then falls back to dataItem.ToString().
			if (text != String.Empty)
			{
				// The text string is passed as argument {0}: the format "Item: {0}" with the text
				// "Home" gives "Item: Home".
				if (_panelbar.DataTextFormatString == String.Empty)
					item.Text = text;
				else
					item.Text = String.Format(CultureInfo.CurrentCulture, _panelbar.DataTextFormatString, text);
			}
			else
			{
				item.Text = dataItem.ToString();
			}

			//value
			string value = Eval(_panelbar.DataValueField, dataItem, props);
			// Value and NavigateUrl keep their defaults when the field gives an empty string.
			if (value != String.Empty)
			{
				item.Value = value;
			}

			//navigateUrl
			string navigateUrl = Eval(_panelbar.DataNavigateUrlField, dataItem, props);
			if (navigateUrl != String.Empty)
			{
				item.NavigateUrl = navigateUrl;
			}
		}

		/// <summary>
		/// A missing field gives an empty string. Null and DBNull also convert to an empty string,
		/// so a null value or column is treated as absent.
		/// </summary>
		private string Eval(string expression, object dataItem, PropertyDescriptorCollection properties)
		{
			// Field names are matched ignoring case.
			PropertyDescriptor prop = properties.Find(expression, true);
			if (prop == null)
				return String.Empty;

			return Convert.ToString(prop.GetValue(dataItem));
		}

		private RadPanelItem CreatePanelItem(object dataItem, string dataMember, int depth)
		{
			RadPanelItem item = new RadPanelItem();
			SetItemProperties(item, dataItem);
			//Apply Properties set by Visual Designer dialog
			RadPanelItemBinding binding = _panelbar.DataBindings.GetBinding(dataMember, depth);
			if (binding != null)
			{
				ApplyBinding(item, dataItem, binding);	//all properties
			}
            else
            {
                if (dataItem is INavigateUIData)
                {
                    INavigateUIData navigateUIData = (INavigateUIData)dataItem;
                    item.Text = navigateUIData.Name;
                    item.NavigateUrl = navigateUIData.NavigateUrl;
                    item.Value = navigateUIData.Value;
                    item.ToolTip = navigateUIData.Description;
                }
            }
			return item;
		}

		private RadPanelItem BindPanelItem(IRadPanelItemContainer parent, RadPanelItemCollection items, object dataItem, int depth, string dataMember)
		{
			RadPanelItem item = CreatePanelItem(dataItem, dataMember, depth);
			// The data item is passed along with the new item.
			items.AddDataBoundItem(item, dataItem);
			return item;
		}

		internal DataTable GetDataTableToBindTo(IListSource listSource)
		{
			if (listSource is DataSet)
			{
				DataTable table;
				// An empty DataMember selects the first table; otherwise the table is chosen by
				// name.
				if (_panelbar.DataMember == String.Empty)
					table = ((DataSet)listSource).Tables[0];
				else
					table = ((DataSet)listSource).Tables[_panelbar.DataMember];
				return table.Copy();
			}
			else if (listSource is DataTable)
				return((DataTable)listSource).Copy();
			else
				throw new ArgumentException("Only IListSource (DataSet / DataTable) and IEnumerable collection are supported for data binding.");
		}

		internal void BindRootItems(string parentColumnName, DataTable table, DataRelation relation)
		{
			// DataView.FindRows needs a sort key, so the view is sorted on the ID column before
			// BindChildItems searches it by ID.
			table.DefaultView.Sort = relation.ParentColumns[0].ColumnName;
			// Rows are visited in table order, so root items follow the table order, not the
			// sorted view.
			foreach (DataRow row in table.Rows)
				if (row[parentColumnName] is DBNull)
					BindChildItems(_panelbar, row, _panelbar.Items, relation, 0);
		}

		internal void BindChildItems(IRadPanelItemContainer parent, DataRow row, RadPanelItemCollection items, DataRelation relation, int depth)
		{
			// The DataRowView, not the DataRow, is bound because its property descriptors expose
			// the columns by name for Eval and the binding maps; the first row with this ID is
			// used.
			DataRowView rowView = row.Table.DefaultView.FindRows(row[relation.ParentColumns[0].ColumnName])[0];
			RadPanelItem newItem = BindPanelItem(parent, items, rowView, depth, String.Empty);
			foreach (DataRow childRow in row.GetChildRows(relation))
			{
				// Each child row becomes a nested item one level deeper, recursing until a row has
				// no children.
				BindChildItems(newItem, childRow, newItem.Items, relation, depth + 1);  //bind nodes
			}
		}
		#endregion

		#region Added Methods

		public DataTable ConvertDataViewToDataTable(DataView dataView)
		{
			// Clone copies only the schema; importing through the view keeps its filter and sort
			// order.
			DataTable dataTable = dataView.Table.Clone();
			foreach (DataRowView drv in dataView)
			{
				dataTable.ImportRow(drv.Row);
			}
			return dataTable;
		}

		#region ApplyBinding methods

		private void ApplyBinding(RadPanelItem newItem, object dataItem, RadPanelItemBinding binding)
		{
			//apply common properties
			MapBindingToStringProperty("Text", newItem, dataItem, binding, true);	//has formatstring
			MapBindingToStringProperty("Value", newItem, dataItem, binding, false);
			MapBindingToStringProperty("NavigateUrl", newItem, dataItem, binding, false);
			MapBindingToStringProperty("ToolTip", newItem, dataItem, binding, false);
			MapBindingToStringProperty("ImageUrl", newItem, dataItem, binding, false);
			MapBindingToStringProperty("ImageOverUrl", newItem, dataItem, binding, false);
			MapBindingToStringProperty("Target", newItem, dataItem, binding, false);
			MapBindingToBoolProperty("Enabled", true, newItem, dataItem, binding);
		}

		/// <summary>
		/// The field value (formatted if allowed) is used first, then the binding's constant.
		/// Example: with TextField "Name" and Text "Untitled", a row whose Name is DBNull gives
		/// DBNull.ToString(), an empty string, so "Untitled" is used.
		/// </summary>
		private void MapBindingToStringProperty(string property, RadPanelItem panelItem, object dataItem, RadPanelItemBinding binding, bool useFormatString)
		{
			PropertyDescriptorCollection dataItemProps = TypeDescriptor.GetProperties(dataItem);
			PropertyDescriptorCollection bindingProps = TypeDescriptor.GetProperties(binding);
			PropertyDescriptorCollection panelItemProps = TypeDescriptor.GetProperties(panelItem);

			PropertyDescriptor mapTo = panelItemProps.Find(property, true);

			string value = String.Empty;
			// The binding must expose both a string property named after the target and one named
			// with a "Field" suffix.
			string constVal = (string)bindingProps.Find(property, true).GetValue(binding);
			string mapField = (string)bindingProps.Find(property + "Field", true).GetValue(binding);
			if (mapField.Length > 0)
			{
				PropertyDescriptor mapFrom = dataItemProps.Find(mapField, true);
				// If the named field is not on the data item, the constant is used below; without
				// one, the property is left untouched.
				if (mapFrom == null && String.IsNullOrEmpty(constVal)) return;

				object val = mapFrom == null ? null : mapFrom.GetValue(dataItem);
				if (val != null)
				{
					// The raw value is formatted, so a format such as "{0:d}" applies to dates.
					if (useFormatString && binding.FormatString.Length > 0)
						value = String.Format(CultureInfo.CurrentCulture, binding.FormatString, val);
					else
						value = val.ToString();
				}
			}

			// allow mapping of constant property value *even if* the fieldname points nowhere 
			// (for BoundField properties)
			if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(constVal))
			{
				value = constVal;
			}

			// do not set empty value, if Data*Field is set at the control level
			if (value == "")
			{
				if ((property == "Text" && !string.IsNullOrEmpty(_panelbar.DataTextField)) ||
					(property == "Value" && !string.IsNullOrEmpty(_panelbar.DataValueField)) ||
					(property == "NavigateUrl" && !string.IsNullOrEmpty(_panelbar.DataNavigateUrlField))
					)
				{
					return;
				}
			}

			//set the actual value
			mapTo.SetValue(panelItem, value);
		}

		/// <summary>
		/// A named field takes priority over the binding's constant. If the field is missing from
		/// the data item, the property is left as it is.
		/// </summary>
		private void MapBindingToBoolProperty(string property, bool defaultValue, RadPanelItem panelItem, object dataItem, RadPanelItemBinding binding)
		{
			PropertyDescriptorCollection dataItemProps = TypeDescriptor.GetProperties(dataItem);
			PropertyDescriptorCollection bindingProps = TypeDescriptor.GetProperties(binding);
			PropertyDescriptorCollection panelItemProps = TypeDescriptor.GetProperties(panelItem);

			bool value = defaultValue;
			string mapField = bindingProps.Find(property + "Field", true).GetValue(binding).ToString();
			if (mapField.Length > 0)
			{

				PropertyDescriptor mapFrom = dataItemProps.Find(mapField, true);
				if (mapFrom == null) return;

				object val = mapFrom.GetValue(dataItem);
				// Assigning only on difference still ends with the converted value;
				// Convert.ToBoolean accepts booleans and "True"/"False" strings.
				if (Convert.ToBoolean(val) != defaultValue) value = Convert.ToBoolean(val);
			}
			else
			{
				// With no field, the binding's own property value is used.
				value = Convert.ToBoolean(bindingProps.Find(property, true).GetValue(binding));
			}

			PropertyDescriptor mapTo = panelItemProps.Find(property, true);
			mapTo.SetValue(panelItem, value);
		}

		#endregion //ApplyBinding methods

		/// <summary>
		/// Each item with hierarchy data becomes a panel item; items without it are skipped along
		/// with their subtrees.
		/// </summary>
		public void BindToIHierarchicalEnumerable(RadPanelItemCollection items, IHierarchicalEnumerable enumerable, int depth)
		{
			foreach (object item in enumerable)
			{
				IHierarchyData data = enumerable.GetHierarchyData(item);

				if (data == null)
					continue;

				RadPanelItem childItem = BindToHierarchyData(items, item, data, depth);

				if (data.HasChildren)
				{
					IHierarchicalEnumerable children = data.GetChildren();
					if (children != null)
					{
						BindToIHierarchicalEnumerable(childItem.Items, children, depth + 1);
					}
				}
			}
		}

		private RadPanelItem BindToHierarchyData(RadPanelItemCollection items, object dataItem, IHierarchyData data, int depth)
		{
			// The hierarchy type stands in for the data member when looking up a binding, and
			// data.Item is what the collection receives.
			RadPanelItem item = CreatePanelItem(dataItem, data.Type, depth);
			items.AddDataBoundItem(item, data.Item);

			// The node whose path matches the current site map URL, ignoring case, is selected,
			// its ancestors are expanded, and it is expanded itself if it has children.
			if (data is INavigateUIData && String.Equals(data.Path, _panelbar.currentSiteMapUrl, StringComparison.OrdinalIgnoreCase))
			{
				item.ExpandParentItems();
				item.Selected = true;
				if (data.HasChildren)
					item.Expanded = true;
			}

			return item;
		}

		#endregion
	}
	#endregion
}
