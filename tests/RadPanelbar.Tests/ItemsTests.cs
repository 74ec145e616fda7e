/*
 * Builds items in code inside a live page and checks their IDs, parent links, levels, single
 * selection, the Find methods and the order GetAllItems returns.
 */
using System.Web.UI;
using Telerik.WebControls;
using Xunit;

namespace RadPanelbar.Tests
{
    public class ItemsTests
    {
        [Fact]
        public void ItemsBuiltInCode()
        {
            PageHost.RunInPage(typeof(ItemsTests), nameof(BuildItemsInPage));
        }

        internal static void BuildItemsInPage(Page page)
        {
            Telerik.WebControls.RadPanelbar bar = new Telerik.WebControls.RadPanelbar();
            page.Controls.Add(bar);
            RadPanelItem first = Item("First", "1", "~/first.aspx");
            RadPanelItem second = Item("Second", "2", "");
            bar.Items.Add(first);
            bar.Items.Add(second);
            RadPanelItem inserted = Item("Inserted", "0", "");
            bar.Items.Insert(0, inserted);
            // IDs follow position, so inserting at 0 renumbers the items after it.
            Assert.Equal(new[] { "p0", "p1", "p2" }, new[] { inserted.ID, first.ID, second.ID });

            bar.Items.Remove(first);
            // Removing First renumbers Second to p1 and clears First's Parent; re-adding First
            // puts it last.
            Assert.Equal(new[] { "p0", "p1" }, new[] { inserted.ID, second.ID });
            Assert.Null(first.Parent);
            bar.Items.Add(first);

            RadPanelItem child = Item("Child", "c", "");
            second.Items.Add(child);
            RadPanelItem grandChild = Item("Grandchild", "g", "~/deep/page.aspx");
            child.Items.Add(grandChild);
            // IDs count within each collection, so Second's first child is p0 again.
            Assert.Equal("p0", child.ID);
            Assert.Same(second, child.Parent);
            Assert.Equal(new[] { 0, 1, 2 }, new[] { second.Level, child.Level, grandChild.Level });

            second.Selected = true;
            RadPanelItem selected = Item("Selected", "s", "");
            selected.Selected = true;
            // Adding a selected item deselects the earlier one, even in another branch, leaving a
            // single selected item.
            child.Items.Add(selected);
            Assert.False(second.Selected);
            Assert.True(selected.Selected);

            Assert.Same(second, bar.Items.FindItemByText("Second"));
            Assert.Same(first, bar.Items.FindItemByValue("1"));
            // The item's URL is "~/deep/page.aspx", yet searching for "/deep/page.aspx" finds it.
            Assert.Same(grandChild, child.Items.FindItemByUrl("/deep/page.aspx"));
            // FindItemByText on the root collection does not look inside Second, so Child is not
            // found.
            Assert.Null(bar.Items.FindItemByText("Child"));
            // Depth-first order, each item before its children; First comes last because it was
            // re-added at the end.
            Assert.Equal(new object[] { inserted, second, child, grandChild, selected, first }, bar.GetAllItems().ToArray());
        }

        private static RadPanelItem Item(string text, string value, string url)
        {
            RadPanelItem item = new RadPanelItem();
            item.Text = text;
            item.Value = value;
            item.NavigateUrl = url;
            return item;
        }
    }
}
