/*
 * Checks the skin picker's drop-down with a fake design host that serves a skin folder tree and
 * plays the user's choice. GetService hands back the host itself for every service type, so one
 * object acts as the descriptor context, the editor service and the web application. The editor
 * reads the folder's children, shows them in a list box and writes the picked skin to the panelbar
 * held by Instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing.Design;
using System.Linq;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Telerik.RadPanelbarUtils;
using Xunit;

namespace RadPanelbar.Tests
{
    /// <summary>
    /// The smart tag's skin picker, with a web application whose skin folders are given here.
    /// </summary>
    public class SkinEditorTests
    {
        /// <summary>
        /// A folder node: only Name and Children carry data, and every other member returns null.
        /// </summary>
        private class ProjectItem : IProjectItem, IFolderProjectItem
        {
            public string Name { get; set; }
            public ICollection Children { get; set; }
            public string AppRelativeUrl { get { return null; } }
            public IProjectItem Parent { get { return null; } }
            public string PhysicalPath { get { return null; } }
            public IDocumentProjectItem AddDocument(string name, byte[] content) { return null; }
            public IFolderProjectItem AddFolder(string name) { return null; }
        }

        /// <summary>
        /// A plain document among the folders; the test expects it to be left out of the list.
        /// </summary>
        private class DocumentItem : IProjectItem
        {
            public string Name { get { return "readme.txt"; } }
            public string AppRelativeUrl { get { return null; } }
            public IProjectItem Parent { get { return null; } }
            public string PhysicalPath { get { return null; } }
        }

        private class DesignHost : ITypeDescriptorContext, IWindowsFormsEditorService, IWebApplication
        {
            public object Instance { get; set; }
            public string[] Shown;
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public IProjectItem RootProjectItem { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) { return this; }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            public Configuration OpenWebConfiguration(bool isReadOnly) { return null; }

            /// <summary>
            /// Only this exact path yields the tree, and any other URL gets null; the tree is
            /// rebuilt on each call.
            /// </summary>
            public IProjectItem GetProjectItemFromUrl(string appRelativeUrl)
            {
                ProjectItem skins = new ProjectItem { Name = "Skins" };
                skins.Children = new IProjectItem[] { new ProjectItem { Name = "Default" }, new DocumentItem(), new ProjectItem { Name = "Blue" } };
                return appRelativeUrl == "~/RadControls/Panelbar/Skins" ? skins : null;
            }

            /// <summary>
            /// Casting to ListBox makes the test throw if the editor drops down any other control
            /// type.
            /// </summary>
            public void DropDownControl(Control control)
            {
                ListBox list = (ListBox)control;
                Shown = list.Items.Cast<string>().ToArray();
                // Stands in for the user's click, so the editor sees "Blue" as the choice once
                // this returns.
                list.SelectedItem = "Blue";
            }
        }

        [Fact]
        public void PickedSkinGoesToTheComponent()
        {
            Telerik.WebControls.RadPanelbar panelbar = new Telerik.WebControls.RadPanelbar();
            // The smart tag's own list needs a ControlDesigner, which Mono can't create.
            DesignHost host = new DesignHost { Instance = new DesignerActionList(panelbar) };
            RadControlSkinEditor editor = new RadControlSkinEditor();

            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(host));
            // EditValue hands back the incoming "Default" even though the choice has already
            // reached the component, as checked below.
            Assert.Equal("Default", editor.EditValue(host, host, "Default"));
            // The folders keep their order, and the document between them is skipped.
            Assert.Equal(new[] { "Default", "Blue" }, host.Shown);
            Assert.Equal("Blue", panelbar.Skin);
        }
    }
}
