/*
 * Builds the shared smart-tag panel for the control designers: a Skin entry edited through
 * RadControlSkinEditor, a group of learning links, a search text box with its Search button, and a
 * support link. Each method item names a protected method by string. That method shows the wait
 * cursor, runs a matching callback through ControlDesigner.InvokeTransactedChange, and then
 * restores the cursor. Each callback passes a web address to Process.Start and returns true. Most
 * addresses are built from productName, and the search address also embeds the text kept in
 * searchString.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web.UI.WebControls;
using Telerik.WebControls;

namespace Telerik.RadPanelbarUtils
{
    #region RadControlDesignerActionList

    internal class RadControlDesignerActionList : DesignerActionList
    {
        private System.Web.UI.Design.ControlDesigner parent;
        /// <summary>
        /// Feeds every formatted caption and every address except the support one, so changing it
        /// changes both the labels and the paths.
        /// </summary>
        private string productName = "panelbar";
        /// <summary>
        /// Holds the last text typed into the panel's search box. It starts empty and is read back
        /// through SearchString.
        /// </summary>
        internal string searchString = "";

        /// <summary>
        /// Passing parent.Component to the base binds Component to the designed control, so parent
        /// must not be null.
        /// </summary>
        public RadControlDesignerActionList(System.Web.UI.Design.ControlDesigner parent) : base(parent.Component)
        {
            this.parent = parent;
        }

        /// <summary>
        /// DesignerActionMethodItem and DesignerActionPropertyItem find their member by reflection
        /// from the name string. Renaming a method or property without updating its string here
        /// breaks that entry. Every entry except Skin uses the category "Learning", so they are
        /// grouped under the two headers.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            items.Add(new DesignerActionPropertyItem("Skin", "Skin", "Skin", ""));
            items.Add(new DesignerActionHeaderItem("Learning center:", "Learning"));
            // With productName "panelbar" this caption reads "Online Radpanelbar examples". The
            // next three captions are formed the same way.
            items.Add(new DesignerActionMethodItem(this, "OpenOnlineExamples", string.Format("Online Rad{0} examples", productName), "Learning", "Open on-line examples"));
            items.Add(new DesignerActionMethodItem(this, "OpenHelp", string.Format("Online Rad{0} help", productName), "Learning", "Open on-line help"));
            items.Add(new DesignerActionMethodItem(this, "OpenCL", string.Format("Online Rad{0} Code Library projects", productName), "Learning", "Open on-line Code Library projects"));
            items.Add(new DesignerActionMethodItem(this, "OpenKB", string.Format("Online Rad{0} KB articles", productName), "Learning", "Open on-line KB articles"));
            items.Add(new DesignerActionHeaderItem("Search www.vendor.example for:", "Learning"));
            // The empty display name leaves the text box without its own label, so the header
            // above serves as its caption.
            items.Add(new DesignerActionPropertyItem("SearchString", "", "Learning", ""));
            items.Add(new DesignerActionMethodItem(this, "OpenSearch", "Search", "Learning", "Open on-line Telerik search"));
            items.Add(new DesignerActionMethodItem(this, "OpenSupportCenter", "Go to online Telerik support center", "Learning", "Go to on-line Telerik support center"));

            return items;
        }

        /// <summary>
        /// Appends the entries one by one in source order without checking for duplicates. Derived
        /// lists use it to add the base entries after their own.
        /// </summary>
        public virtual void CopyActionItemsTo(DesignerActionItemCollection sourceCollection, DesignerActionItemCollection targetCollection)
        {
            foreach (DesignerActionItem current in sourceCollection)
            {
                targetCollection.Add(current);
            }
        }

        protected virtual void OpenOnlineExamples()
        {
            // The cursor is saved before the try block so that the finally block restores it even
            // when the callback throws. The other Open methods follow the same pattern.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The callback runs inside a designer transaction named by the last argument. The
                // context argument is null because no callback reads it.
                System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenOnlineExamplesCallback), null, "OpenOnlineExamples");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        protected virtual void OpenHelp()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenHelpCallback), null, "OpenHelp");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        protected virtual void OpenKB()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenKBCallback), null, "OpenKB");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Makes RadControlSkinEditor the editor the panel opens for this entry.
        /// </summary>
        [Editor(typeof(RadControlSkinEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string Skin
        {
            get
            {
                // Throws InvalidCastException unless the designed component is a
                // RadSkinnableControl. The property has no setter in this class.
                return ((RadSkinnableControl) Component).Skin;
            }
        }

        protected virtual void OpenCL()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenCLCallback), null, "OpenCL");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        public virtual string SearchString
        {
            get
            {
                // An empty field returns an empty string. A null field fails this comparison and
                // returns null, which OpenSearchCallback turns back into an empty string.
                if (searchString == "")
                {
                    return "";
                }
                return this.searchString;
            }
            set
            {
                Cursor oldCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                }
                finally
                {
                    Cursor.Current = oldCursor;
                    // The value is stored in the finally block, after the cursor has been
                    // restored.
                    this.searchString = value;
                }
            }
        }

        protected virtual void OpenSearch()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenSearchCallback), null, "OpenSearch");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        protected virtual void OpenSupportCenter()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenSupportCenterCallback), null, "OpenSupportCenter");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Always reports true, so the panel opens on its own when the designer offers it. Assigned
        /// values are discarded.
        /// </summary>
        public override bool AutoShow
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        protected virtual bool OpenOnlineExamplesCallback(object context)
        {
            // Returning true tells InvokeTransactedChange to commit the transaction. No callback
            // changes the component.
            Process.Start(string.Format("http://www.vendor.example/demos/aspnet/{0}/", productName));
            return true;
        }

        protected virtual bool OpenHelpCallback(object context)
        {
            Process.Start(string.Format("http://www.vendor.example/help/aspnet/{0}/ ", productName));
            return true;
        }

        protected virtual bool OpenKBCallback(object context)
        {
            Process.Start(string.Format("http://www.vendor.example/support/aspnet/kb/{0}/", productName));
            return true;
        }

        protected virtual bool OpenCLCallback(object context)
        {
            Process.Start(string.Format("http://www.vendor.example/community/aspnet/code-library/{0}/", productName));
            return true;
        }

        protected virtual bool OpenSearchCallback(object context)
        {
            // Uri.EscapeDataString percent-encodes the search text before it goes into the query;
            // for example, "item template" becomes "item%20template". A null SearchString produces
            // an empty query value.
            Process.Start(string.Format("http://search.vendor.example/search?q={0}&btnG.x=0&btnG.y=0&btnG=Search&filter=0&output=xml_no_dtd&sort=date%3AD%3AL%3Ad1&client=telerik&oe=UTF-8&ie=UTF-8&proxystylesheet=telerik", Uri.EscapeDataString(this.SearchString ?? "")));
            return true;
        }

        protected virtual bool OpenSupportCenterCallback(object context)
        {
            // Uses a fixed address that does not depend on productName.
            Process.Start("http://www.vendor.example/support/");
            return true;
        }
    }

    #endregion
}
