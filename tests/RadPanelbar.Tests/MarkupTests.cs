/*
 * Requests a page that declares a skinned panelbar with nested items and checks the exact HTML.
 * This covers the skin class on the div, postback links for items without NavigateUrl, resolved
 * URLs, disabled items as spans, hover images, templates and the hidden groups of collapsed items.
 */
using Xunit;

namespace RadPanelbar.Tests
{
    public class MarkupTests
    {
        /// <summary>
        /// Prepended to each test page so the rad prefix maps to the Telerik.WebControls namespace
        /// in the RadPanelbar assembly.
        /// </summary>
        internal const string Register = @"<%@ Register TagPrefix=""rad"" Namespace=""Telerik.WebControls"" Assembly=""RadPanelbar"" %>
";

        [Fact]
        public void DeclaredPanelbarRendersNestedItems()
        {
            string html = PageHost.Request("Declared.aspx", @"<%@ Page Language=""C#"" %>" + Register + @"
<html><body><form runat=""server"">
<rad:RadPanelbar ID=""Bar"" runat=""server"" Skin=""Blue"">
  <Items>
    <rad:RadPanelItem Text=""Products"" Expanded=""true"">
      <Items>
        <rad:RadPanelItem Text=""Phones"" NavigateUrl=""~/phones.aspx"" Target=""_blank"" ToolTip=""All phones"" />
        <rad:RadPanelItem Text=""Retired"" NavigateUrl=""~/old.aspx"" Enabled=""false"" />
      </Items>
    </rad:RadPanelItem>
    <rad:RadPanelItem Text=""Support"" ImageUrl=""~/help.gif"" ImageOverUrl=""~/help-over.gif"">
      <ItemTemplate><b>Call us</b></ItemTemplate>
      <Items>
        <rad:RadPanelItem Text=""Forum"" />
      </Items>
    </rad:RadPanelItem>
  </Items>
</rad:RadPanelbar>
</form></body></html>");

            // Items without NavigateUrl post back with their unique ID, for example Bar$p1$p0 for
            // Forum under Support. Products is expanded, so its group is visible, while Support's
            // group gets display:none.
            Assert.Contains("<div id=\"Bar\" class=\"RadPanelbar_Blue\"><ul class=\"group\"><li class=\"item expanded\"><a class=\"link\" href=\"javascript:__doPostBack(&#39;Bar&#39;,&#39;Bar$p0&#39;)\">Products</a><ul class=\"group\">"
                + "<li class=\"item\"><a class=\"link\" href=\"/phones.aspx\" target=\"_blank\" title=\"All phones\">Phones</a></li>"
                + "<li class=\"item disabled\"><span class=\"link\">Retired</span></li></ul></li>", html);
            Assert.Contains("<li class=\"item\"><a class=\"link\" href=\"javascript:__doPostBack(&#39;Bar&#39;,&#39;Bar$p1&#39;)\">"
                + "<img src=\"/help.gif\" alt=\"\" onmouseover=\"this.src=&#39;/help-over.gif&#39;\" onmouseout=\"this.src=&#39;/help.gif&#39;\" />Support</a>"
                + "<div class=\"template\"><b>Call us</b></div><ul class=\"group\" style=\"display:none\">"
                + "<li class=\"item\"><a class=\"link\" href=\"javascript:__doPostBack(&#39;Bar&#39;,&#39;Bar$p1$p0&#39;)\">Forum</a></li></ul></li>", html);
        }
    }
}
