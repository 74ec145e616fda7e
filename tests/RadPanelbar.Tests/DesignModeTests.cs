/*
 * Renders a panelbar under a fake design-mode site and checks, as a flat token string, which
 * designer regions its markup opens and for which items. DesignSite only reports DesignMode as
 * true and offers no services.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using Telerik.WebControls;
using Xunit;

namespace RadPanelbar.Tests
{
    public class DesignModeTests
    {
        private class DesignSite : ISite
        {
            public IComponent Component { get; set; }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }

        /// <summary>
        /// Returns the added item so calls can nest; for example, Add(Add(a.Items, "B").Items, "C")
        /// puts C under B.
        /// </summary>
        private static RadPanelItem Add(RadPanelItemCollection items, string text, bool expanded = false)
        {
            RadPanelItem item = new RadPanelItem();
            item.Text = text;
            item.Expanded = expanded;
            items.Add(item);
            return item;
        }

        /// <summary>
        /// The tokens come in the order the designer adds its regions: headers of shown items with
        /// children, and template elements of shown items, where shown means a root item or one
        /// whose parent is expanded.
        /// </summary>
        [Fact]
        public void DesignerRegionTokensFollowShownItems()
        {
            Telerik.WebControls.RadPanelbar panelbar = new Telerik.WebControls.RadPanelbar();
            panelbar.Site = new DesignSite { Component = panelbar, Name = "Bar" };
            RadPanelItem a = Add(panelbar.Items, "A", true);
            Add(Add(a.Items, "B").Items, "C");
            Add(a.Items, "D");
            Add(Add(panelbar.Items, "E").Items, "F");

            // Shown items with children are A, B (shown because A is expanded) and E, so each gets
            // a header region; C, D and F appear only as plain text.
            Assert.Equal("[ItemRegion]A [ItemRegion]B C D [ItemRegion]E F", Tokens(panelbar));
            panelbar.RenderEditableRegions = true;
            // With editable regions on, every shown item gets a template region; C and F are under
            // collapsed parents, so they get none.
            Assert.Equal("[ItemRegion]A [TemplateRegion] [ItemRegion]B [TemplateRegion] C D [TemplateRegion] [ItemRegion]E [TemplateRegion] F", Tokens(panelbar));
        }

        private static string Tokens(Control control)
        {
            StringWriter html = new StringWriter();
            control.RenderControl(new HtmlTextWriter(html));
            // Any tag containing a region name collapses to [ItemRegion] or [TemplateRegion]; the
            // remaining tags become spaces, and runs of spaces shrink to one.
            string tokens = Regex.Replace(html.ToString(), "<[^>]*?(ItemRegion|TemplateRegion)[^>]*>", "[$1]");
            return Regex.Replace(Regex.Replace(tokens, "<[^>]*>", " "), " +", " ").Trim();
        }
    }
}
