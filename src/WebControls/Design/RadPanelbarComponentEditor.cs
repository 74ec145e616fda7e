namespace Telerik.WebControls.Design
{
	using System.ComponentModel;
	using System.ComponentModel.Design;

	/// <summary>
	/// Opens the item builder of the panelbar it is made with, through the panelbar's designer.
	/// </summary>
	internal class RadPanelbarComponentEditor : ComponentEditor
	{
		private IComponent _component;

		public RadPanelbarComponentEditor(IComponent component)
		{
			_component = component;
		}

		/// <summary>
		/// Returns true when the builder was closed with OK.
		/// </summary>
		public override bool EditComponent(ITypeDescriptorContext context, object component)
		{
			IDesignerHost host = (IDesignerHost)_component.Site.GetService(typeof(IDesignerHost));
			RadPanelbarDesignTimeDesigner designer = (RadPanelbarDesignTimeDesigner)host.GetDesigner(_component);
			return designer.InvokeItemsCollectionEditor();
		}
	}
}
