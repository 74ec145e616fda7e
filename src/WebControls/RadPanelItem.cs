using System;
using System.ComponentModel;
using System.Web.UI;

namespace Telerik.WebControls
{
    /// <summary>
    /// One header of the panelbar, with its own child items and an optional template. Every level
    /// is a naming container, since the IDs of each level start again at p0.
    /// </summary>
    [ParseChildren(true), PersistChildren(false), ToolboxItem(false)]
    public class RadPanelItem : Control, IRadPanelItemContainer, INamingContainer, IStateManager
    {
        #region Fields
        private RadPanelItemCollection _items;
        private IRadPanelItemContainer _owner;
        private RadPanelbar _panelbar;
        private ITemplate _itemTemplate;
        private object _dataItem;
        #endregion

        public RadPanelItem()
        {
            _items = new RadPanelItemCollection(this);
        }

        #region Properties

        [DefaultValue(""), Localizable(true)]
        public string Text
        {
            get { return GetString("Text"); }
            set { ViewState["Text"] = value; }
        }

        [DefaultValue("")]
        public string Value
        {
            get { return GetString("Value"); }
            set { ViewState["Value"] = value; }
        }

        [DefaultValue(""), UrlProperty]
        public string NavigateUrl
        {
            get { return GetString("NavigateUrl"); }
            set { ViewState["NavigateUrl"] = value; }
        }

        [DefaultValue(""), Localizable(true)]
        public string ToolTip
        {
            get { return GetString("ToolTip"); }
            set { ViewState["ToolTip"] = value; }
        }

        [DefaultValue(""), UrlProperty]
        public string ImageUrl
        {
            get { return GetString("ImageUrl"); }
            set { ViewState["ImageUrl"] = value; }
        }

        /// <summary>
        /// Image shown in place of ImageUrl while the mouse is over the item.
        /// </summary>
        [DefaultValue(""), UrlProperty]
        public string ImageOverUrl
        {
            get { return GetString("ImageOverUrl"); }
            set { ViewState["ImageOverUrl"] = value; }
        }

        [DefaultValue("")]
        public string Target
        {
            get { return GetString("Target"); }
            set { ViewState["Target"] = value; }
        }

        [DefaultValue(true)]
        public bool Enabled
        {
            get { return GetBool("Enabled", true); }
            set { ViewState["Enabled"] = value; }
        }

        [DefaultValue(false)]
        public bool Selected
        {
            get { return GetBool("Selected", false); }
            set { ViewState["Selected"] = value; }
        }

        [DefaultValue(false)]
        public bool Expanded
        {
            get { return GetBool("Expanded", false); }
            set { ViewState["Expanded"] = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), MergableProperty(false)]
        public RadPanelItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// The panelbar or item whose Items hold this item; set by the collection.
        /// </summary>
        [Browsable(false)]
        public IRadPanelItemContainer Owner
        {
            get
            {
                return _owner;
            }
            internal set
            {
                _owner = value;
            }
        }

        /// <summary>
        /// Set when the item joins the panelbar through RadPanelbar.SetUpPanelItem.
        /// </summary>
        [Browsable(false)]
        public RadPanelbar Panelbar
        {
            get
            {
                return _panelbar;
            }
            internal set
            {
                _panelbar = value;
            }
        }

        /// <summary>
        /// 0 for root items, one more for each parent item above.
        /// </summary>
        [Browsable(false)]
        public int Level
        {
            get
            {
                RadPanelItem parent = _owner as RadPanelItem;
                return (parent == null) ? 0 : parent.Level + 1;
            }
        }

        /// <summary>
        /// The item's own template; without one the panelbar's ItemTemplate is used.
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

        /// <summary>
        /// The data object a data-bound item was made from.
        /// </summary>
        [Browsable(false)]
        public object DataItem
        {
            get
            {
                return _dataItem;
            }
            set
            {
                _dataItem = value;
            }
        }

        #endregion

        #region Methods

        private string GetString(string key)
        {
            object obj = ViewState[key];
            return ((obj == null) ? String.Empty : ((string)obj));
        }

        private bool GetBool(string key, bool defaultValue)
        {
            object obj = ViewState[key];
            return ((obj == null) ? defaultValue : ((bool)obj));
        }

        /// <summary>
        /// Expands every item above this one, so that it shows.
        /// </summary>
        public void ExpandParentItems()
        {
            RadPanelItem parent = _owner as RadPanelItem;
            while (parent != null)
            {
                parent.Expanded = true;
                parent = parent.Owner as RadPanelItem;
            }
        }

        /// <summary>
        /// Marks the whole state of this item and of its child items to be saved.
        /// </summary>
        internal void SetDirty()
        {
            ViewState.SetDirty(true);
            foreach (RadPanelItem item in _items)
            {
                item.SetDirty();
            }
        }

        internal void SetID(string id)
        {
            ID = id;
        }

        internal string GetID()
        {
            return ID;
        }

        #endregion

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return IsTrackingViewState;
            }
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
            ((IStateManager)_items).TrackViewState();
        }

        /// <summary>
        /// The item's own state and that of its Items, or null when neither changed.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            object state = SaveViewState();
            object itemsState = ((IStateManager)_items).SaveViewState();
            return ((state == null) && (itemsState == null)) ? null : new Pair(state, itemsState);
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                Pair state = (Pair)savedState;
                LoadViewState(state.First);
                ((IStateManager)_items).LoadViewState(state.Second);
            }
        }

        #endregion
    }
}
