/*
 * Describes how data items map onto panel bar items during databinding, and keeps a list of such
 * mappings. Each RadPanelItemBinding keeps all of its settings in a StateBag created on first use,
 * so values survive postbacks through its IStateManager members and are copied entry by entry by
 * Clone; unset values fall back to fixed defaults. RadPanelItemBindingCollection recreates its
 * items from view state, caches a default binding, and GetBinding picks the binding for a data
 * member and depth by a small scoring scheme. When the collection must be saved in full, it marks
 * each binding dirty so all of that binding's entries are written.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;

namespace Telerik.WebControls
{
    #region RadPanelItemBinding
    /// <summary>
    /// Settings come in pairs, such as Text with TextField. Depth and DataMember decide which data
    /// items a binding applies to, and the collection's lookup treats -1 and an empty DataMember as
    /// wildcards.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [DefaultProperty("TextField")]        
    public sealed class RadPanelItemBinding : IStateManager, ICloneable, IDataSourceViewSchemaAccessor
    {
        #region Fields
        /// <summary>
        /// Remembers that tracking began even while the StateBag does not exist yet, so the bag can
        /// start tracking as soon as it is created.
        /// </summary>
        private bool _isTrackingViewState;
        /// <summary>
        /// Stays null until some property is read or written through ViewState, which lets
        /// SaveViewState return null for an untouched binding.
        /// </summary>
        private StateBag _viewState;
        #endregion

        /// <summary>
        /// Shows DataMember, or a fixed placeholder text when DataMember is empty.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(this.DataMember) ? "EmptyBindingText" : this.DataMember;
        }

        #region Internal Methods
        
        /// <summary>
        /// Marks every stored entry dirty, so the next SaveViewState writes all values and not only
        /// those changed since tracking began; the collection calls this from SetDirtyObject.
        /// </summary>
        internal void SetDirty()
        {
            ViewState.SetDirty(true);
        }
        #endregion

        #region Properties

        [DefaultValue(""), Description("The default text for all menu items when databinding.")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                // An unset entry reads back as an empty string, and every string property below
                // uses the same fallback.
                object obj = ViewState["Text"];
                return ((obj == null) ? string.Empty : ((string)obj));
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// The converter lets the designer offer field names taken from the schema this binding
        /// exposes through IDataSourceViewSchemaAccessor.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Text property when databinding"), TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
        public string TextField
        {
            get
            {
                object obj = ViewState["TextField"];
                return ((obj == null) ? string.Empty : ((string)obj));
            }
            set
            {
                ViewState["TextField"] = value;
            }
        }        

        [DefaultValue(""), Description("The default value for all menu items when databinding.")]
        public string Value
        {
            get
            {
                if (ViewState["Value"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["Value"];
            }
            set
            {
                ViewState["Value"] = value;
            }
        }

        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Value property when databinding")]
        public string ValueField
        {
            get
            {
                if (ViewState["ValueField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ValueField"];
            }
            set
            {
                ViewState["ValueField"] = value;
            }
        }

        [DefaultValue(""), Description("The default navigate URL for all menu items when databinding.")]
        public string NavigateUrl
        {
            get
            {
                if (ViewState["NavigateUrl"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["NavigateUrl"];
            }
            set
            {
                ViewState["NavigateUrl"] = value;
            }
        }

        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's NavigateUrl property when databinding")]
        public string NavigateUrlField
        {
            get
            {
                if (ViewState["NavigateUrlField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["NavigateUrlField"];
            }
            set
            {
                ViewState["NavigateUrlField"] = value;
            }
        }

        [DefaultValue(""), Description("The default tooltip for all menu items when databinding.")]
        public string ToolTip
        {
            get
            {
                if (ViewState["ToolTip"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ToolTip"];
            }
            set
            {
                ViewState["ToolTip"] = value;
            }
        }

        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's ToolTip property when databinding")]
        public string ToolTipField
        {
            get
            {
                if (ViewState["ToolTipField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ToolTipField"];
            }
            set
            {
                ViewState["ToolTipField"] = value;
            }
        }

        [DefaultValue(""), Description("The default image URL for all menu items when databinding.")]
        public string ImageUrl
        {
            get
            {
                if (ViewState["ImageUrl"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageUrl"];
            }
            set
            {
                ViewState["ImageUrl"] = value;
            }
        }

        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's ImageUrl property when databinding")]
        public string ImageUrlField
        {
            get
            {
                if (ViewState["ImageUrlField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageUrlField"];
            }
            set
            {
                ViewState["ImageUrlField"] = value;
            }
        }

        [DefaultValue(""), Description("The URL for the default image when the mouse mover the item when databinding.")]
        public string ImageOverUrl
        {
            get
            {
                if (ViewState["ImageOverUrl"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageOverUrl"];
            }
            set
            {
                ViewState["ImageOverUrl"] = value;
            }
        }

        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's ImageOverUrl property when databinding")]
        public string ImageOverUrlField
        {
            get
            {
                if (ViewState["ImageOverUrlField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageOverUrlField"];
            }
            set
            {
                ViewState["ImageOverUrlField"] = value;
            }
        }

        [DefaultValue(""), Description("The default target for all menu items when databinding.")]
        public string Target
        {
            get
            {
                if (ViewState["Target"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["Target"];
            }
            set
            {
                ViewState["Target"] = value;
            }
        }

        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Target property when databinding")]
        public string TargetField
        {
            get
            {
                if (ViewState["TargetField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["TargetField"];
            }
            set
            {
                ViewState["TargetField"] = value;
            }
        }

        [DefaultValue(true), Description("The default value for the Enabled property for all menu items when databinding.")]
        public bool Enabled
        {
            get
            {
                // Unlike the string settings, Enabled reads as true when it has never been set,
                // which matches its DefaultValue attribute.
                if (ViewState["Enabled"] == null)
                    return true;
                return (bool)ViewState["Enabled"];
            }
            set
            {
                ViewState["Enabled"] = value;
            }
        }

        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Enabled property when databinding")]
        public string EnabledField
        {
            get
            {
                if (ViewState["EnabledField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["EnabledField"];
            }
            set
            {
                ViewState["EnabledField"] = value;
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Creates the bag on first access. If TrackViewState was already called, tracking starts
        /// at once, so later assignments count as changes and are saved.
        /// </summary>
        private StateBag ViewState
        {
            get
            {
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    if (_isTrackingViewState)
                    {
                        ((IStateManager)_viewState).TrackViewState();
                    }
                }
                return _viewState;
            }
        }

        #endregion

        #region Depth, FormatString, DataMember properties

        /// <summary>
        /// Reads -1 when unset. GetBinding lets a Depth of -1 match any depth for a matching
        /// DataMember, and FindDefaultBinding requires -1 for the default binding.
        /// </summary>
        [TypeConverter("System.Web.UI.Design.WebControls.TreeNodeBindingDepthConverter, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DefaultValue(-1)]
        public int Depth
        {
            get
            {
                object obj = ViewState["Depth"];
                return ((obj == null) ? -1 : ((int)obj));
            }
            set
            {
                ViewState["Depth"] = value;
            }
        }
        
        [DefaultValue(""), Localizable(true)]
        public string FormatString
        {
            get
            {
                object obj = ViewState["FormatString"];
                return ((obj == null) ? string.Empty : ((string)obj));
            }
            set
            {
                ViewState["FormatString"] = value;
            }
        }

        /// <summary>
        /// GetBinding compares this case-insensitively using the current culture; an empty value
        /// makes the binding a candidate default.
        /// </summary>
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                object obj = ViewState["DataMember"];
                return ((obj == null) ? string.Empty : ((string)obj));
            }
            set
            {
                ViewState["DataMember"] = value;
            }
        }

        #endregion
        #region IState members, IDataSourceViewSchemeAccessor members, ICloneable
        /// <summary>
        /// Every value set on this binding, field names, defaults, depth and schema included, is
        /// copied to the clone.
        /// </summary>
        object ICloneable.Clone()
        {
            // The new binding has not begun tracking, so the entries copied into it are not marked
            // dirty there.
            RadPanelItemBinding newRadPanelItemBinding = new RadPanelItemBinding();
            foreach (string key in ViewState.Keys)
            {
                newRadPanelItemBinding.ViewState[key] = ViewState[key];
            }
            return newRadPanelItemBinding;
        }

        /// <summary>
        /// Null state, which SaveViewState returns when no bag existed, leaves the binding
        /// untouched; any other state creates the bag if needed and loads it.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);
            }
        }

        /// <summary>
        /// Returns null when the bag was never created, so an untouched binding adds nothing to the
        /// saved state.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            if (_viewState != null)
            {
                return ((IStateManager)_viewState).SaveViewState();
            }
            return null;
        }

        /// <summary>
        /// The flag is set before forwarding, so a bag created later by the ViewState property also
        /// starts tracking.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;

            if (_viewState != null)
            {
                ((IStateManager)_viewState).TrackViewState();
            }
        }

        /// <summary>
        /// Kept in the same bag as the other settings, so the schema is saved, loaded and cloned
        /// along with them.
        /// </summary>
        object IDataSourceViewSchemaAccessor.DataSourceViewSchema
        {
            get
            {
                return ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"];
            }
            set
            {
                ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"] = value;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return _isTrackingViewState;
            }
        }
        #endregion
    }
    #endregion

    #region RadPanelItemBindingCollection
    /// <summary>
    /// RadPanelItemBinding is the only known type, so every item restored from view state is
    /// recreated as one. A default binding is cached for GetBinding to fall back on when no scored
    /// match exists.
    /// </summary>
    public sealed class RadPanelItemBindingCollection : StateManagedCollection
    {
        /// <summary>
        /// OnValidate sets this to the latest validated binding with an empty DataMember. It is
        /// reset on clear and recomputed by FindDefaultBinding after the default is removed, or
        /// when GetBinding falls back to it.
        /// </summary>
        private RadPanelItemBinding _defaultBinding;
        private RadPanelbar _owner;


        private RadPanelItemBindingCollection()
        {
        }

        /// <summary>
        /// The parameterless constructor is private, so outside code must always supply the owning
        /// panel bar.
        /// </summary>
        internal RadPanelItemBindingCollection(RadPanelbar owner)
        {
            _owner = owner;
        }

        #region Known Types
        /// <summary>
        /// Holds a single entry, which is why CreateKnownType ignores its index.
        /// </summary>
        private static readonly Type[] knownTypes = new Type[] { typeof(RadPanelItemBinding) };
        #endregion

        #region List Methods and Indexer
        /// <summary>
        /// Add and Insert go through the IList implementation of StateManagedCollection, which runs
        /// OnValidate on each new binding and so can change the cached default.
        /// </summary>
        public int Add(RadPanelItemBinding binding)
        {
            return ((IList)this).Add(binding);
        }

        public bool Contains(RadPanelItemBinding binding)
        {
            return ((IList)this).Contains(binding);
        }

        public void CopyTo(RadPanelItemBinding[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        public int IndexOf(RadPanelItemBinding value)
        {
            return ((IList)this).IndexOf(value);
        }

        public void Insert(int index, RadPanelItemBinding binding)
        {
            ((IList)this).Insert(index, binding);
        }

        public void Remove(RadPanelItemBinding binding)
        {
            ((IList)this).Remove(binding);
        }

        public void RemoveAt(int index)
        {
            ((IList)this).RemoveAt(index);
        }

        public RadPanelItemBinding this[int i]
        {
            get
            {
                return ((RadPanelItemBinding)((IList)this)[i]);
            }
            set
            {
                ((IList)this)[i] = value;
            }
        }
        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// Takes the first binding in list order that has Depth -1 and an empty DataMember, or null
        /// when there is none.
        /// </summary>
        private void FindDefaultBinding()
        {
            _defaultBinding = null;
            foreach (RadPanelItemBinding binding in this)
            {
                if ((binding.Depth == -1) && (binding.DataMember.Length == 0))
                {
                    _defaultBinding = binding;
                    break;
                }
            }
        }

        protected override object CreateKnownType(int index)
        {
            return new RadPanelItemBinding();
        }

        /// <summary>
        /// Example: with A (Depth 1, empty DataMember) and B (Depth -1, DataMember "Row") in that
        /// order, a request for "Row" at depth 1 first gives A score 1, then B score 2, so B is
        /// returned.
        /// </summary>
        internal RadPanelItemBinding GetBinding(string dataMember, int depth)
        {
            RadPanelItemBinding bestMatch = null;
            int matchScore = 0;
            if (dataMember != null && dataMember.Length == 0)
            {
                dataMember = null;
            }
            // A binding at the requested depth whose DataMember equals the request is returned at
            // once. Otherwise a same-depth binding with an empty DataMember scores 1, and a Depth
            // -1 binding with an equal DataMember scores 2. The first binding to reach the highest
            // score wins.
            foreach (RadPanelItemBinding binding in this)
            {
                if (binding.Depth == depth)
                {
                    // The comparison ignores case and uses the current thread's culture; a match
                    // at the exact depth ends the search.
                    if (string.Compare(binding.DataMember, dataMember, true, System.Threading.Thread.CurrentThread.CurrentCulture) == 0)
                    {
                        return binding;
                    }
                    // The matchScore < 1 test keeps the first such binding and stops it from
                    // replacing a score-2 match found earlier.
                    if ((matchScore < 1) && (binding.DataMember.Length == 0))
                    {
                        bestMatch = binding;
                        matchScore = 1;
                    }
                    continue;
                }
                if (string.Equals(binding.DataMember, dataMember, StringComparison.CurrentCultureIgnoreCase))
                {
                    // A Depth of -1 makes the binding fit this data member at any depth, and it
                    // outranks a same-depth binding with an empty DataMember.
                    if ((matchScore < 2) && (binding.Depth == -1))
                    {
                        bestMatch = binding;
                        matchScore = 2;
                    }
                }
            }

            if (bestMatch != null)
            {
                return bestMatch;
            }
            // With no scored match, a cached default is refreshed by FindDefaultBinding and that
            // result, possibly null, is returned; with no cached default the result is null.
            if (_defaultBinding != null)
            {
                if ((_defaultBinding != null) || (_defaultBinding.DataMember.Length != 0))
                {
                    this.FindDefaultBinding();
                }
                return _defaultBinding;
            }
            return null;
        }

        /// <summary>
        /// Tells StateManagedCollection which types it may recreate items as when loading view
        /// state.
        /// </summary>
        protected override Type[] GetKnownTypes()
        {
            return knownTypes;
        }

        /// <summary>
        /// Dropping the cached default keeps GetBinding from returning a binding that has left the
        /// collection.
        /// </summary>
        protected override void OnClear()
        {
            _defaultBinding = null;
        }

        /// <summary>
        /// Only removing the current default needs a rescan, and the new default must have Depth -1
        /// and an empty DataMember.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            if (value == _defaultBinding)
            {
                this.FindDefaultBinding();
            }
        }
        
        /// <summary>
        /// The base validation runs first, so a value it rejects is never cached. Any binding with
        /// an empty DataMember that passes becomes the default, whatever its Depth and even when a
        /// default already exists.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            RadPanelItemBinding newItemBinding = value as RadPanelItemBinding;
            if ((newItemBinding != null) && (newItemBinding.DataMember.Length == 0))
            {
                _defaultBinding = newItemBinding;
            }
        }

        /// <summary>
        /// StateManagedCollection calls this when the whole collection must be saved; forwarding to
        /// SetDirty makes each binding write all of its entries.
        /// </summary>
        protected override void SetDirtyObject(object o)
        {
            if (o is RadPanelItemBinding)
            {
                ((RadPanelItemBinding)o).SetDirty();
            }
        }
        #endregion
    }
    #endregion
}
