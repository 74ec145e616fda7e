using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Telerik.RadPanelbarUtils;
using Telerik.WebControls.Design;

namespace Telerik.WebControls
{
    /// <summary>
    /// Panel bar: a tree of RadPanelItem headers that expand and collapse, filled in markup, in
    /// code or by data binding.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    [Designer(typeof(RadPanelbarDesignTimeDesigner))]
    public class RadPanelbar : RadSkinnableControl, IRadPanelItemContainer, INamingContainer, IPostBackEventHandler
    {
        #region Fields
        private RadPanelItemCollection _items;
        private RadPanelItemBindingCollection _dataBindings;
        private ITemplate _itemTemplate;

        /// <summary>
        /// Path of the current request's site map node; the binder selects the item bound to it.
        /// </summary>
        internal string currentSiteMapUrl;
        #endregion

        public RadPanelbar()
        {
            _items = new RadPanelItemCollection(this);
            _items.SetParent(this);
        }

        #region Properties

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), MergableProperty(false)]
        public RadPanelItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// The panelbar is the top container, so it has no owner.
        /// </summary>
        [Browsable(false)]
        public IRadPanelItemContainer Owner
        {
            get
            {
                return null;
            }
        }

        [DefaultValue(""), Category("Data")]
        public string DataTextField
        {
            get { return GetString("DataTextField"); }
            set { ViewState["DataTextField"] = value; }
        }

        [DefaultValue(""), Category("Data")]
        public string DataValueField
        {
            get { return GetString("DataValueField"); }
            set { ViewState["DataValueField"] = value; }
        }

        [DefaultValue(""), Category("Data")]
        public string DataNavigateUrlField
        {
            get { return GetString("DataNavigateUrlField"); }
            set { ViewState["DataNavigateUrlField"] = value; }
        }

        [DefaultValue(""), Category("Data")]
        public string DataTextFormatString
        {
            get { return GetString("DataTextFormatString"); }
            set { ViewState["DataTextFormatString"] = value; }
        }

        /// <summary>
        /// Column holding each row's ID when a table is bound as a tree.
        /// </summary>
        [DefaultValue(""), Category("Data")]
        public string DataFieldID
        {
            get { return GetString("DataFieldID"); }
            set { ViewState["DataFieldID"] = value; }
        }

        /// <summary>
        /// Column holding the ID of each row's parent row; DBNull marks a root row.
        /// </summary>
        [DefaultValue(""), Category("Data")]
        public string DataFieldParentID
        {
            get { return GetString("DataFieldParentID"); }
            set { ViewState["DataFieldParentID"] = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), MergableProperty(false), Category("Data")]
        public RadPanelItemBindingCollection DataBindings
        {
            get
            {
                if (_dataBindings == null)
                {
                    _dataBindings = new RadPanelItemBindingCollection(this);
                }
                return _dataBindings;
            }
        }

        /// <summary>
        /// In the designer, renders every shown item's template as a region that can be edited in
        /// place.
        /// </summary>
        [DefaultValue(false)]
        public bool RenderEditableRegions
        {
            get { return GetBool("RenderEditableRegions"); }
            set { ViewState["RenderEditableRegions"] = value; }
        }

        /// <summary>
        /// Set by an Auto Format; the panelbar then links its skin's stylesheet.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoFormat
        {
            get { return GetBool("AutoFormat"); }
            set { ViewState["AutoFormat"] = value; }
        }

        /// <summary>
        /// Template of the items that have none of their own.
        /// </summary>
        [Browsable(false), DefaultValue(null), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadPanelItem))]
        public ITemplate ItemTemplate
        {
            get
            {
                return _itemTemplate;
            }
            set
            {
                _itemTemplate = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised for each item that data binding makes, once it is set up and its template bound.
        /// </summary>
        public event RadPanelbarEventHandler ItemDataBound;

        protected virtual void OnItemDataBound(RadPanelbarEventArgs e)
        {
            if (ItemDataBound != null)
            {
                ItemDataBound(this, e);
            }
        }

        /// <summary>
        /// Raised on the postback of a click on an item without NavigateUrl.
        /// </summary>
        public event RadPanelbarEventHandler ItemClick;

        protected virtual void OnItemClick(RadPanelbarEventArgs e)
        {
            if (ItemClick != null)
            {
                ItemClick(this, e);
            }
        }

        /// <summary>
        /// The argument is the clicked item's UniqueID. An item with child items expands or
        /// collapses; the item becomes the one selected item.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            ArrayList allItems = GetAllItems();
            foreach (RadPanelItem item in allItems)
            {
                if (item.UniqueID == eventArgument)
                {
                    if (item.Items.Count > 0)
                    {
                        item.Expanded = !item.Expanded;
                    }
                    foreach (RadPanelItem other in allItems)
                    {
                        other.Selected = false;
                    }
                    item.Selected = true;
                    OnItemClick(new RadPanelbarEventArgs(item));
                    return;
                }
            }
        }

        #endregion

        #region Methods

        private string GetString(string key)
        {
            object obj = ViewState[key];
            return ((obj == null) ? String.Empty : ((string)obj));
        }

        private bool GetBool(string key)
        {
            object obj = ViewState[key];
            return ((obj == null) ? false : ((bool)obj));
        }

        /// <summary>
        /// Every item, depth first, each parent before its children, in Items order.
        /// </summary>
        public ArrayList GetAllItems()
        {
            ArrayList allItems = new ArrayList();
            AddAllItems(_items, allItems);
            return allItems;
        }

        private static void AddAllItems(RadPanelItemCollection items, ArrayList allItems)
        {
            foreach (RadPanelItem item in items)
            {
                allItems.Add(item);
                AddAllItems(item.Items, allItems);
            }
        }

        /// <summary>
        /// The one place where an item joins the panelbar: it goes into its owner's Controls, so
        /// that its Parent is its parent item, and its template, or else the panelbar's, is
        /// instantiated into it.
        /// </summary>
        internal void SetUpPanelItem(IRadPanelItemContainer owner, RadPanelItem item, object dataObject, bool dataBound)
        {
            item.Panelbar = this;
            ((Control)owner).Controls.Add(item);

            ITemplate template = (item.ItemTemplate != null) ? item.ItemTemplate : ItemTemplate;
            if (template != null)
            {
                template.InstantiateIn(item);
            }

            if (dataBound)
            {
                item.DataItem = dataObject;
                item.DataBind();
                OnItemDataBound(new RadPanelbarEventArgs(item));
            }
        }

        /// <summary>
        /// Hands the data to a PanelbarDataBinder; the new items replace those of an earlier
        /// binding. Hierarchical data, also from a hierarchical data source control, nests by its
        /// own hierarchy; with DataFieldID set, a table nests by DataFieldID and DataFieldParentID;
        /// anything else gives one root item per data item.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable data)
        {
            base.PerformDataBinding(data);
            Items.Clear();
            PanelbarDataBinder binder = new PanelbarDataBinder(this);

            IHierarchicalEnumerable hierarchicalData = data as IHierarchicalEnumerable;
            IHierarchicalDataSource hierarchicalSource = IsBoundUsingDataSourceID ? GetDataSource() as IHierarchicalDataSource : null;
            if (hierarchicalSource != null)
            {
                hierarchicalData = hierarchicalSource.GetHierarchicalView(String.Empty).Select();
            }

            if (hierarchicalData != null)
            {
                // For site map nodes, the current request's node, through the nodes' own provider.
                SiteMapNodeCollection nodes = hierarchicalData as SiteMapNodeCollection;
                SiteMapNode currentNode = ((nodes != null) && (nodes.Count > 0)) ? nodes[0].Provider.CurrentNode : null;
                currentSiteMapUrl = (currentNode == null) ? null : ((IHierarchyData)currentNode).Path;
                binder.BindToIHierarchicalEnumerable(Items, hierarchicalData, 0);
            }
            else if ((DataFieldID.Length > 0) && (DataSource is IListSource))
            {
                binder.BindToIListSource((IListSource)DataSource);
            }
            else if ((DataFieldID.Length > 0) && (data is DataView))
            {
                binder.BindToIListSource(binder.ConvertDataViewToDataTable((DataView)data));
            }
            else if (data != null)
            {
                binder.BindToIEnumerable(data);
            }
        }

        #endregion

        #region View state

        /// <summary>
        /// Items and DataBindings are tracked, saved and loaded with the panelbar's own state, so
        /// that data-bound items come back on a postback that does not bind again.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            ((IStateManager)_items).TrackViewState();
            ((IStateManager)DataBindings).TrackViewState();
        }

        protected override object SaveViewState()
        {
            object[] state = new object[] { base.SaveViewState(), ((IStateManager)_items).SaveViewState(), ((IStateManager)DataBindings).SaveViewState() };
            return ((state[0] == null) && (state[1] == null) && (state[2] == null)) ? null : state;
        }

        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] state = (object[])savedState;
                base.LoadViewState(state[0]);
                ((IStateManager)_items).LoadViewState(state[1]);
                ((IStateManager)DataBindings).LoadViewState(state[2]);
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// True on a design surface. Read from the site, since Control.DesignMode is always false
        /// on Mono.
        /// </summary>
        private bool InDesigner
        {
            get
            {
                return (Site != null) && Site.DesignMode;
            }
        }

        /// <summary>
        /// With AutoFormat, links the skin's stylesheet into the page's server head, once for all
        /// the panelbars of that skin.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (AutoFormat && (Page != null) && (Page.Header != null))
            {
                string href = RadControlSkinEditor.SkinsUrl + "/" + Skin + "/styles.css";
                foreach (Control control in Page.Header.Controls)
                {
                    if ((control is HtmlLink) && (((HtmlLink)control).Href == href))
                    {
                        return;
                    }
                }
                HtmlLink stylesheet = new HtmlLink();
                stylesheet.Href = href;
                stylesheet.Attributes["rel"] = "stylesheet";
                stylesheet.Attributes["type"] = "text/css";
                Page.Header.Controls.Add(stylesheet);
            }
        }

        /// <summary>
        /// A nested list in Items order. In the designer, the header of each shown item with child
        /// items carries an ItemRegion token and, with RenderEditableRegions, its template element
        /// a TemplateRegion token; the designer numbers them in document order.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.WriteBeginTag("div");
            writer.WriteAttribute("id", ClientID);
            writer.WriteAttribute("class", "RadPanelbar_" + Skin, true);
            writer.Write(HtmlTextWriter.TagRightChar);
            RenderItems(writer, _items, true);
            writer.WriteEndTag("div");
        }

        private void RenderItems(HtmlTextWriter writer, RadPanelItemCollection items, bool visible)
        {
            writer.WriteBeginTag("ul");
            writer.WriteAttribute("class", "group");
            if (!visible)
            {
                writer.WriteAttribute("style", "display:none");
            }
            writer.Write(HtmlTextWriter.TagRightChar);
            foreach (RadPanelItem item in items)
            {
                RenderItem(writer, item);
            }
            writer.WriteEndTag("ul");
        }

        private void RenderItem(HtmlTextWriter writer, RadPanelItem item)
        {
            // The designer only makes regions for root items and items whose parent is expanded.
            bool regions = InDesigner && ((item.Level == 0) || ((RadPanelItem)item.Owner).Expanded);

            writer.WriteBeginTag("li");
            writer.WriteAttribute("class", "item" + (item.Selected ? " selected" : "") + (item.Expanded ? " expanded" : "") + (item.Enabled ? "" : " disabled"));
            writer.Write(HtmlTextWriter.TagRightChar);

            string headerTag = item.Enabled ? "a" : "span";
            writer.WriteBeginTag(headerTag);
            if (regions && (item.Items.Count > 0))
            {
                writer.Write(" ItemRegion");
            }
            writer.WriteAttribute("class", "link");
            if (item.Enabled && (item.NavigateUrl.Length > 0))
            {
                writer.WriteAttribute("href", item.ResolveUrl(item.NavigateUrl), true);
            }
            else if (item.Enabled && !InDesigner && (Page != null))
            {
                writer.WriteAttribute("href", Page.ClientScript.GetPostBackClientHyperlink(this, item.UniqueID), true);
            }
            if (item.Enabled && (item.Target.Length > 0))
            {
                writer.WriteAttribute("target", item.Target, true);
            }
            if (item.ToolTip.Length > 0)
            {
                writer.WriteAttribute("title", item.ToolTip, true);
            }
            writer.Write(HtmlTextWriter.TagRightChar);
            if (item.ImageUrl.Length > 0)
            {
                string imageUrl = item.ResolveUrl(item.ImageUrl);
                writer.WriteBeginTag("img");
                writer.WriteAttribute("src", imageUrl, true);
                writer.WriteAttribute("alt", "");
                if (item.ImageOverUrl.Length > 0)
                {
                    writer.WriteAttribute("onmouseover", "this.src='" + item.ResolveUrl(item.ImageOverUrl) + "'", true);
                    writer.WriteAttribute("onmouseout", "this.src='" + imageUrl + "'", true);
                }
                writer.Write(HtmlTextWriter.SelfClosingTagEnd);
            }
            writer.WriteEncodedText(item.Text);
            writer.WriteEndTag(headerTag);

            bool templateRegion = regions && RenderEditableRegions;
            ArrayList templateControls = new ArrayList();
            foreach (Control control in item.Controls)
            {
                if (!(control is RadPanelItem))
                {
                    templateControls.Add(control);
                }
            }
            if (templateRegion || (templateControls.Count > 0))
            {
                writer.WriteBeginTag("div");
                if (templateRegion)
                {
                    writer.Write(" TemplateRegion");
                }
                writer.WriteAttribute("class", "template");
                writer.Write(HtmlTextWriter.TagRightChar);
                foreach (Control control in templateControls)
                {
                    control.RenderControl(writer);
                }
                writer.WriteEndTag("div");
            }

            if (item.Items.Count > 0)
            {
                RenderItems(writer, item.Items, item.Expanded);
            }
            writer.WriteEndTag("li");
        }

        #endregion
    }
}
