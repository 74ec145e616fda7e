/*
 * Posts the page's own form, hidden fields included, back through the runtime. One test checks
 * that clicking items toggles expansion, moves the selection and raises ItemClick. The other
 * checks that items changed or bound on the first request come back from view state on later
 * posts. Each response feeds the next request, so the order of steps within a test matters.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace RadPanelbar.Tests
{
    /// <summary>
    /// Real POSTs of the page's own form fields through the ASP.NET runtime.
    /// </summary>
    public class PostBackTests
    {
        /// <summary>
        /// Takes the postback argument from the link whose text is exactly the given text and posts
        /// with Bar as the event target.
        /// </summary>
        private static string Click(string page, string html, string text)
        {
            string argument = Regex.Match(html, "__doPostBack\\(&#39;Bar&#39;,&#39;([^&]+)&#39;\\)\">" + text + "<").Groups[1].Value;
            // Stops a missing link from silently posting an empty argument.
            Assert.NotEqual("", argument);
            return PageHost.Request(page, null, PageHost.PostBackBody(html, "Bar", argument));
        }

        [Fact]
        public void ClickTogglesAndSelectsTheItem()
        {
            string html = PageHost.Request("Click.aspx", @"<%@ Page Language=""C#"" %>" + MarkupTests.Register + @"
<script runat=""server"">
    void Bar_ItemClick(object sender, Telerik.WebControls.RadPanelbarEventArgs e)
    {
        Log.Text = ""clicked "" + e.Item.Text;
    }
</script>
<html><body><form runat=""server"">
<asp:Label ID=""Log"" runat=""server"" EnableViewState=""false"" />
<rad:RadPanelbar ID=""Bar"" runat=""server"" OnItemClick=""Bar_ItemClick"">
  <Items>
    <rad:RadPanelItem Text=""News"" Selected=""true"" />
    <rad:RadPanelItem Text=""Support""><Items><rad:RadPanelItem Text=""Forum"" /></Items></rad:RadPanelItem>
  </Items>
</rad:RadPanelbar>
</form></body></html>");
            Assert.Equal("(*News Support(Forum))", PageHost.Shape(html));

            // The first click on Support expands and selects it and clears News; the Replace
            // accepts the two marks in either order.
            html = Click("Click.aspx", html, "Support");
            Assert.Equal("(News +*Support(Forum))", PageHost.Shape(html).Replace("*+", "+*"));
            // Log has view state off, so it shows only the current post's click.
            Assert.Contains("<span id=\"Log\">clicked Support</span>", html);

            // A second click collapses Support but keeps it selected; clicking News then moves the
            // selection back.
            html = Click("Click.aspx", html, "Support");
            Assert.Equal("(News *Support(Forum))", PageHost.Shape(html));
            html = Click("Click.aspx", html, "News");
            Assert.Equal("(*News Support(Forum))", PageHost.Shape(html));
            Assert.Contains("<span id=\"Log\">clicked News</span>", html);
        }

        [Fact]
        public void ItemsComeBackFromViewState()
        {
            // Page_Load edits only on the first request and returns early on postbacks, so
            // anything seen later must come from view state. Menu is declared, then renamed and
            // extended; Bar is bound from a table and expanded after binding.
            string html = PageHost.Request("State.aspx", @"<%@ Page Language=""C#"" %>" + MarkupTests.Register + @"
<script runat=""server"">
    void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            return;
        }
        Menu.Items[0].Text = ""Changed"";
        Menu.Items[0].Items.Add(new Telerik.WebControls.RadPanelItem());
        Menu.Items[0].Items[1].Text = ""Added"";
        System.Data.DataTable table = new System.Data.DataTable();
        table.Columns.Add(""ID"", typeof(int));
        table.Columns.Add(""ParentID"", typeof(int));
        table.Columns.Add(""Title"");
        table.Columns.Add(""Url"");
        table.Rows.Add(1, null, ""Products"", """");
        table.Rows.Add(2, 1, ""Phones"", ""~/phones.aspx"");
        table.Rows.Add(3, null, ""Support"", """");
        Bar.DataFieldID = ""ID"";
        Bar.DataFieldParentID = ""ParentID"";
        Bar.DataTextField = ""Title"";
        Bar.DataNavigateUrlField = ""Url"";
        Bar.DataSource = table;
        Bar.DataBind();
        Bar.Items[0].Expanded = true;
    }
</script>
<html><body><form runat=""server"">
<rad:RadPanelbar ID=""Menu"" runat=""server"">
  <Items><rad:RadPanelItem Text=""Declared""><Items><rad:RadPanelItem Text=""Child"" /></Items></rad:RadPanelItem></Items>
</rad:RadPanelbar>
<rad:RadPanelbar ID=""Bar"" runat=""server"" />
</form></body></html>");
            // Added gets p1 after the declared Child, and Changed's group stays hidden because it
            // is not expanded.
            string menu = "<div id=\"Menu\" class=\"RadPanelbar_Default\"><ul class=\"group\"><li class=\"item\"><a class=\"link\" href=\"javascript:__doPostBack(&#39;Menu&#39;,&#39;Menu$p0&#39;)\">Changed</a>"
                + "<ul class=\"group\" style=\"display:none\"><li class=\"item\"><a class=\"link\" href=\"javascript:__doPostBack(&#39;Menu&#39;,&#39;Menu$p0$p0&#39;)\">Child</a></li>"
                + "<li class=\"item\"><a class=\"link\" href=\"javascript:__doPostBack(&#39;Menu&#39;,&#39;Menu$p0$p1&#39;)\">Added</a></li></ul></li></ul></div>";
            Assert.Contains(menu, html);
            Assert.Equal("(+Products(Phones) Support)", PageHost.Shape(html));

            // Two posts in a row check that state survives more than one round trip; the empty
            // event target posts the form without clicking any item.
            for (int postBack = 0; postBack < 2; postBack++)
            {
                html = PageHost.Request("State.aspx", null, PageHost.PostBackBody(html, "", ""));
                Assert.Contains(menu, html);
                Assert.Equal("(+Products(Phones) Support)", PageHost.Shape(html));
                // The bound URL is still resolved after the posts, so NavigateUrl was kept as well
                // as the text.
                Assert.Contains("href=\"/phones.aspx\">Phones</a>", html);
            }
        }
    }
}
