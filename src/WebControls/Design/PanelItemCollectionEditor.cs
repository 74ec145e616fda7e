namespace Telerik.WebControls.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;

	/// <summary>
	/// Editor of the Items property: opens the item builder through the panelbar's designer, which
	/// edits the collection in place.
	/// </summary>
	internal class PanelItemCollectionEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
			RadPanelbarDesignTimeDesigner designer = (RadPanelbarDesignTimeDesigner)host.GetDesigner((IComponent)context.Instance);
			designer.InvokeItemsCollectionEditor();
			return value;
		}
	}
}
