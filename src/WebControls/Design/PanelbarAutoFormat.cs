/*
 * Applies a named designer AutoFormat to a RadPanelbar by setting its Skin to the format's name
 * and turning AutoFormat on.
 */
namespace Telerik.WebControls.Design
{
	using System;
	using System.Web.UI;
	using System.Web.UI.Design;
	//
	// The class implementing the custom AutoFormat
	//
	class PanelbarAutoFormat : DesignerAutoFormat
	{
		public PanelbarAutoFormat(String name) : base(name)
		{
		}

		public override void Apply(Control control)
		{
			RadPanelbar panelbar = (RadPanelbar)control;
			
			panelbar.Skin = Name;
			panelbar.AutoFormat = true;
			
		}
	}
}
