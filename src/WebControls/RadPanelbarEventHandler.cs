namespace Telerik.WebControls
{
    /// <summary>
    /// Event handler with PanelbarEventArgs signature
    /// </summary>
    public delegate void RadPanelbarEventHandler(object sender, RadPanelbarEventArgs e);
}
