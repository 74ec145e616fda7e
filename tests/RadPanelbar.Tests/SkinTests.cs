/*
 * Renders a page with two AutoFormat panelbars and one with only a skin set. It expects a single
 * stylesheet link, placed last in the head and pointing at the Default skin.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace RadPanelbar.Tests
{
    public class SkinTests
    {
        [Fact]
        public void AutoFormatLinksTheSkinStylesheetOnce()
        {
            string html = PageHost.Request("Skins.aspx", @"<%@ Page Language=""C#"" %>" + MarkupTests.Register + @"
<html><head runat=""server""><title>Skins</title></head><body><form runat=""server"">
<rad:RadPanelbar ID=""First"" runat=""server"" AutoFormat=""true"" />
<rad:RadPanelbar ID=""Second"" runat=""server"" AutoFormat=""true"" Skin=""Default"" />
<rad:RadPanelbar ID=""Plain"" runat=""server"" Skin=""Blue"" />
</form></body></html>");
            // Counts links across the whole page, so the second AutoFormat panelbar must not add
            // another.
            Assert.Single(Regex.Matches(html, "<link [^>]*>"));
            // " ?/" accepts the closing written as either "/>" or " />".
            Assert.Matches("</title><link href=\"RadControls/Panelbar/Skins/Default/styles.css\" rel=\"stylesheet\" type=\"text/css\" ?/></head>", html);
            Assert.Contains("<div id=\"Plain\" class=\"RadPanelbar_Blue\">", html);
        }
    }
}
