namespace Telerik.WebControls
{
	/// <summary>
	/// Specifies if the item image is in the left or right side of the item text.
	/// </summary>
	public enum RadPanelItemImagePosition
	{
		/// <summary>Left</summary>
		Left,
		/// <summary>
		/// Right
		/// </summary>
		Right
	}
}
