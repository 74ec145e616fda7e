namespace Telerik.WebControls
{
    /// <summary>
    /// Specifies if one or multiple root items may be expanded
    /// </summary>
    public enum PanelbarExpandMode
    {
        /// <summary>MultipleExpandedItems</summary>
        MultipleExpandedItems, 
        /// <summary>SingleExpandedItem</summary>
        SingleExpandedItem,
        /// <summary>FullExpandedItem</summary>
        FullExpandedItem
    }
}
