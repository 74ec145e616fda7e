/*
 * Checks how a panelbar builds items from data: a flat list gives one root item per object, a
 * table or view nests rows by ID and parent ID, and markup pages bind to site map and XML sources,
 * to binding rules and to an item template. Tests that need a live page pass a static method to
 * PageHost.RunInPage, which calls it during that page's Load. The others request a whole .aspx
 * through PageHost and read the rendered items with PageHost.Shape.
 */
using System;
using System.Data;
using System.Web.UI;
using Telerik.WebControls;
using Xunit;

namespace RadPanelbar.Tests
{
    public class DataBindingTests
    {
        private static Telerik.WebControls.RadPanelbar AddPanelbar(Page page)
        {
            Telerik.WebControls.RadPanelbar bar = new Telerik.WebControls.RadPanelbar();
            page.Controls.Add(bar);
            return bar;
        }

        [Fact]
        public void ListBindsOneRootItemPerObject()
        {
            PageHost.RunInPage(typeof(DataBindingTests), nameof(BindListInPage));
        }

        /// <summary>
        /// Must stay internal and static and take a Page, because RunPage looks it up by name among
        /// static non-public methods and passes itself in.
        /// </summary>
        internal static void BindListInPage(Page page)
        {
            Telerik.WebControls.RadPanelbar bar = AddPanelbar(page);
            bar.DataTextField = "Name";
            bar.DataValueField = "Id";
            bar.DataNavigateUrlField = "Url";
            // The format string wraps only the text field, so "Home" becomes "Go to Home"; value
            // and URL are taken unformatted.
            bar.DataTextFormatString = "Go to {0}";
            bar.DataSource = new[] { new { Name = "Home", Id = 1, Url = "~/home.aspx" }, new { Name = "Shop", Id = 2, Url = (string)null } };
            // Binding twice checks that a rebind replaces the items rather than appending to them,
            // leaving two items and two child controls.
            bar.DataBind();
            bar.DataBind();

            Assert.Equal("Go to Home Go to Shop", PageHost.Shape(bar.Items));
            // Value is the Id as text, NavigateUrl keeps the "~/" as given, and IDs count from p0
            // in Items order.
            Assert.Equal(new[] { "1", "~/home.aspx", "p0" }, new[] { bar.Items[0].Value, bar.Items[0].NavigateUrl, bar.Items[0].ID });
            // A null URL field gives an empty NavigateUrl.
            Assert.Equal("", bar.Items[1].NavigateUrl);
            Assert.Equal(2, bar.Controls.Count);
        }

        [Fact]
        public void TableNestsByIdAndParentId()
        {
            PageHost.RunInPage(typeof(DataBindingTests), nameof(BindTableInPage));
        }

        internal static void BindTableInPage(Page page)
        {
            DataTable table = new DataTable("Pages");
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("ParentID", typeof(int));
            table.Columns.Add("Title", typeof(string));
            // Rows with a null ParentID become root items. Tablets comes after Smart in the rows
            // yet ends up under Products after Phones, so nesting follows ParentID while siblings
            // keep row order.
            table.Rows.Add(1, null, "Products");
            table.Rows.Add(2, 1, "Phones");
            table.Rows.Add(3, 2, "Smart");
            table.Rows.Add(4, null, "Support");
            table.Rows.Add(5, 1, "Tablets");
            DataSet data = new DataSet();
            // The first table in the set is empty and named differently, so the items only match
            // if DataMember picks the Pages table by name.
            data.Tables.Add(new DataTable("Other"));
            data.Tables.Add(table);

            Telerik.WebControls.RadPanelbar bar = AddPanelbar(page);
            bar.DataFieldID = "ID";
            bar.DataFieldParentID = "ParentID";
            bar.DataTextField = "Title";
            bar.DataMember = "Pages";
            bar.DataSource = data;
            bar.DataBind();
            Assert.Equal("Products(Phones(Smart) Tablets) Support", PageHost.Shape(bar.Items));
            Assert.Same(bar.Items[0], bar.Items[0].Items[1].Parent);
            // Each item keeps its source row, as a DataRowView, in DataItem.
            Assert.Equal("Smart", ((DataRowView)bar.Items[0].Items[0].Items[0].DataItem)["Title"]);

            // With an empty DataMember, a DataView is bound directly; its filter drops row 5, so
            // Tablets disappears.
            bar.DataMember = "";
            bar.DataSource = new DataView(table, "ID <> 5", "", DataViewRowState.CurrentRows);
            bar.DataBind();
            Assert.Equal("Products(Phones(Smart)) Support", PageHost.Shape(bar.Items));

            // A parent-ID field name that is not a column makes DataBind throw ArgumentException.
            bar.DataFieldParentID = "Parent";
            Assert.Throws<ArgumentException>(() => bar.DataBind());
        }

        [Fact]
        public void SiteMapSelectsTheCurrentNode()
        {
            // The shared Web.sitemap lists this page's URL under Products, so its node is marked
            // selected and its ancestors expanded. About's "~/About.aspx" is rendered as
            // "/About.aspx".
            string html = PageHost.Request("SiteMapBound.aspx", @"<%@ Page Language=""C#"" %>" + MarkupTests.Register + @"
<html><body><form runat=""server"">
<asp:SiteMapDataSource ID=""Map"" runat=""server"" />
<rad:RadPanelbar ID=""Bar"" runat=""server"" DataSourceID=""Map"" />
</form></body></html>");
            Assert.Equal("(+Home(+Products(*Current) About))", PageHost.Shape(html));
            Assert.Contains("<a class=\"link\" href=\"/About.aspx\">About</a>", html);
        }

        [Fact]
        public void DataBindingsRulesApplyByDepthAndMember()
        {
            string html = PageHost.Request("XmlBound.aspx", @"<%@ Page Language=""C#"" %>" + MarkupTests.Register + @"
<html><body><form runat=""server"">
<asp:XmlDataSource ID=""Books"" runat=""server"" XPath=""/catalog/*""><Data><catalog>
  <category name=""Fiction"">
    <book title=""Dune"" enabled=""false"" isbn=""1"" />
    <category name=""Classics""><book title=""Emma"" isbn=""2"" /></category>
  </category>
  <shelf label=""Top"" />
</catalog></Data></asp:XmlDataSource>
<rad:RadPanelbar ID=""Bar"" runat=""server"" DataSourceID=""Books"">
  <DataBindings>
    <rad:RadPanelItemBinding DataMember=""category"" TextField=""name"" FormatString=""[{0}]"" />
    <rad:RadPanelItemBinding Depth=""1"" TextField=""title"" EnabledField=""enabled"" />
    <rad:RadPanelItemBinding DataMember=""book"" Depth=""2"" TextField=""isbn"" />
    <rad:RadPanelItemBinding TextField=""label"" ToolTip=""On the shelf"" />
  </DataBindings>
</rad:RadPanelbar>
</form></body></html>");
            Assert.Equal("([Fiction](-Dune [Classics](2)) Top)", PageHost.Shape(html));
            Assert.Contains("title=\"On the shelf\">Top</a>", html);
        }

        [Fact]
        public void ItemTemplateBindsToItsDataItem()
        {
            // ItemDataBound runs once per item in data order with DataItem set, giving "Tea:3
            // Cake:5 ". The template reads Price through Container.DataItem and renders after the
            // item text.
            string html = PageHost.Request("TemplateBound.aspx", @"<%@ Page Language=""C#"" %>" + MarkupTests.Register + @"
<script runat=""server"">
    void Page_Load(object sender, EventArgs e)
    {
        Bar.DataTextField = ""Name"";
        Bar.DataSource = new[] { new { Name = ""Tea"", Price = 3 }, new { Name = ""Cake"", Price = 5 } };
        Bar.DataBind();
    }

    void Bar_ItemDataBound(object sender, Telerik.WebControls.RadPanelbarEventArgs e)
    {
        Log.Text += e.Item.Text + "":"" + DataBinder.Eval(e.Item.DataItem, ""Price"") + "" "";
    }
</script>
<html><body><form runat=""server"">
<asp:Label ID=""Log"" runat=""server"" />
<rad:RadPanelbar ID=""Bar"" runat=""server"" OnItemDataBound=""Bar_ItemDataBound"">
  <ItemTemplate> costs <%# DataBinder.Eval(Container.DataItem, ""Price"") %></ItemTemplate>
</rad:RadPanelbar>
</form></body></html>");
            Assert.Contains("<span id=\"Log\">Tea:3 Cake:5 </span>", html);
            Assert.Equal("(Tea costs 3 Cake costs 5)", PageHost.Shape(html));
        }
    }
}
