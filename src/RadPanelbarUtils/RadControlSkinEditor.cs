using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Telerik.RadPanelbarUtils
{
    #region RadControlSkinEditor

    /// <summary>
    /// Drop-down list of the skins of the web application: the folders under
    /// ~/RadControls/Panelbar/Skins, each holding a styles.css. The picked skin is set on the
    /// smart tag's component.
    /// </summary>
    internal class RadControlSkinEditor : UITypeEditor
    {
        internal const string SkinsUrl = "~/RadControls/Panelbar/Skins";

        /// <summary>
        /// The skin folder names, found through the provider's IWebApplication; none without it.
        /// </summary>
        internal static string[] GetSkinNames(IServiceProvider provider)
        {
            ArrayList names = new ArrayList();
            IWebApplication webApplication = (IWebApplication)provider.GetService(typeof(IWebApplication));
            IFolderProjectItem skins = (webApplication == null) ? null : webApplication.GetProjectItemFromUrl(SkinsUrl) as IFolderProjectItem;
            if (skins != null)
            {
                foreach (IProjectItem item in skins.Children)
                {
                    if (item is IFolderProjectItem)
                    {
                        names.Add(item.Name);
                    }
                }
            }
            return (string[])names.ToArray(typeof(string));
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The smart tag's own Skin is read-only, so the pick goes to the component's Skin through
        /// its property descriptor, which the designer sees as a change; the value given is
        /// returned.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            ListBox list = new ListBox();
            list.Items.AddRange(GetSkinNames(provider));
            list.SelectedItem = value;
            list.Click += delegate { editorService.CloseDropDown(); };
            editorService.DropDownControl(list);

            if (list.SelectedItem != null && !list.SelectedItem.Equals(value))
            {
                IComponent component = ((DesignerActionList)context.Instance).Component;
                TypeDescriptor.GetProperties(component)["Skin"].SetValue(component, list.SelectedItem);
            }
            return value;
        }
    }

    #endregion
}
