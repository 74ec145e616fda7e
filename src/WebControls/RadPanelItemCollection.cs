/*
 * Holds the child items of a panelbar or of an item, and keeps each one wired to its owner and to
 * the panelbar. Adding an item gives it an ID based on its position and sets its owner. Once a
 * panelbar is known, adding also enforces a single selection and sets up the new subtree. Removing
 * an item renumbers the items that remain. SetUpItems and SetParent pass the panelbar reference
 * down through every level of the tree. View state is saved as an array with one entry per item,
 * and loading it recreates items for entries beyond the current count.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;

namespace Telerik.WebControls
{
    public class RadPanelItemCollection : CollectionBase, IStateManager
    {
        #region IStateManager Members

        /// <summary>
        /// Set by TrackViewState. After that, items added later start tracking and are marked dirty
        /// so their state is saved.
        /// </summary>
        private bool _isTrackingViewState;
        /// <summary>
        /// Null until SetUpItems, SetParent or a parent's AddDataBoundItem assigns it. While it is
        /// null, AddAt skips the selection and setup steps.
        /// </summary>
        private RadPanelbar _panelbar;
        private Telerik.WebControls.IRadPanelItemContainer _owner;

        public RadPanelItemCollection(Telerik.WebControls.IRadPanelItemContainer owner)
        {
            _owner = owner;
        }

        internal RadPanelbar Panelbar
        {
            get
            {
                return _panelbar;
            }
        }

        public void Add(RadPanelItem item)
        {
            // Appending changes no other item's index, so only the new item gets an ID.
            AddAt(List.Count, item, false);
        }

        public void AddRange(RadPanelItem[] items)
        {
            if (items != null)
            {
                foreach (RadPanelItem item in items)
                {
                    Add(item);
                }
            }
        }

        public void Insert(int index, RadPanelItem item)
        {
            // Inserting shifts the later items, so the IDs of all items are regenerated.
            AddAt(index, item, true);
        }

        private void AddAt(int index, RadPanelItem item, bool regenerateIds)
        {
            // The item must be in the list before GenerateItemId runs, because the ID is derived
            // from its index.
            this.List.Insert(index, item);
            GenerateItemId(item);
            if (regenerateIds)
            {
                RegenerateItemsId();
            }

            item.Owner = _owner;
            
            if (_panelbar != null)
            {
                // Keeps one selection across the whole panelbar. Every item, the new one included,
                // is deselected, and then the new item alone is reselected.
                if (item.Selected)
                {
                    foreach (RadPanelItem itm in _panelbar.GetAllItems())
                    {
                        itm.Selected = false;
                    }
                    item.Selected = true;
                }

                // Items that already have a panelbar are not set up again, but the call still
                // descends into every child collection.
                SetUpItems(_panelbar);
            }
            
            if (_isTrackingViewState)
            {
                TrackPanelItemState(item);
                item.SetDirty();
            }
        }
        
        internal void AddDataBoundItem(RadPanelItem item, object dataObject)
        {
            this.List.Add(item);            
            GenerateItemId(item);
            // The child collection takes this panelbar directly, so items bound under it later can
            // call SetUpPanelItem.
            item.Items._panelbar = _panelbar;
            
            // Only items without an owner are adopted and set up with their data object. When that
            // happens, _panelbar must already be set, because SetUpPanelItem is called on it.
            if (item.Owner == null)
            {
                item.Owner = _owner;
                _panelbar.SetUpPanelItem(_owner, item, dataObject, true);
            }
            
            if (_isTrackingViewState)
            {
                TrackPanelItemState(item);
                item.SetDirty();
            }
        }

        private void RegenerateItemsId()
        {
            foreach (RadPanelItem item in this)
            {
                GenerateItemId(item);
            }
        }

        private void GenerateItemId(RadPanelItem item)
        {
            if (HttpContext.Current != null)
            {
                // IDs are "p" plus the item's position, so the third item gets "p2". No ID is
                // assigned when there is no current HTTP context.
                item.SetID("p" + IndexOf(item));
            }
        }
        
        /// <summary>
        /// Records the panelbar, sets up any item not yet attached to one, then recurses so the
        /// whole subtree shares the same reference.
        /// </summary>
        internal void SetUpItems(RadPanelbar radPanelbar)
        {
            _panelbar = radPanelbar;
            foreach (RadPanelItem item in this.List)
            {
                if (item.Panelbar == null)
                {
                    _panelbar.SetUpPanelItem(_owner, item, null, false);
                }
                
                item.Items.SetUpItems(radPanelbar);
            }
        }

        public int IndexOf(RadPanelItem item)
        {
            return this.List.IndexOf(item);
        }

        public bool Contains(RadPanelItem item)
        {
            return this.List.Contains(item);
        }

        public void Remove(RadPanelItem item)
        {
            // An item that is not in the collection gives an index of -1, which the indexer
            // rejects.
            this.RemoveAt(IndexOf(item));
        }

        public void RemoveAt(int index)
        {
            RadPanelItem item = (RadPanelItem) this[index];
            // Detaches the subtree from the panelbar and removes the item from the owner's
            // controls, so the owner must be a Control.
            item.Items._panelbar = null;
            
            ((Control)_owner).Controls.Remove(item);

            this.List.RemoveAt(index);
            // Renumbers the remaining items. For example, removing "p0" from three items leaves
            // the other two as "p0" and "p1".
            RegenerateItemsId();
        }

        public void Clear()
        {
            // Clears every control of the owner, not only the item controls.
            this.List.Clear();
            ((Control)_owner).Controls.Clear();
        }

        public RadPanelItem this[int index]
        {
            get
            {
                return (RadPanelItem)this.List[index];
            }
            set
            {
                // Replaces the entry directly, without the ID, owner, selection or tracking steps
                // that Add performs.
                this.List[index] = value;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return _isTrackingViewState;
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                // Load state from the array of item state
                Object[] myState = (Object[])savedState;
                int itemsCount = List.Count;
                // State entries are matched to items by position, and only the shorter of the two
                // lengths is applied to existing items.
                int stateCount = Math.Min(itemsCount, myState.Length);

                for (int i = 0; i < stateCount; i++)
                {
                    ((IStateManager)this[i]).LoadViewState(myState[i]);
                }

                // Each non-null entry beyond the current count creates a new item. State is loaded
                // before Add, so Add sees the item's restored Selected value. For example, with 2
                // items and 4 entries, entries 2 and 3 produce new items.
                for (int i = itemsCount; i < myState.Length; i++)
                {
                    if (myState[i] != null)
                    {
                        RadPanelItem item = new RadPanelItem();
                        ((IStateManager)item).LoadViewState(myState[i]);
                        Add(item);
                    }
                }
            }
        }

        object IStateManager.SaveViewState()
        {

            int itemsCount = List.Count;

            Object[] itemsViewState = new Object[itemsCount];
            bool isModified = false;

            for (int i = 0; i < itemsCount; i++)
            {
                itemsViewState[i] = ((IStateManager)List[i]).SaveViewState();

                if (itemsViewState[i] != null)
                {
                    isModified = true;
                }
            }

            // Returns null when no item reports a change, so nothing is stored. Otherwise the
            // array holds one entry per item, with null for each unchanged item.
            return isModified ? itemsViewState : null;

        }

        void IStateManager.TrackViewState()
        {
            // The guard ensures items are told to track only once.
            if (!_isTrackingViewState)
            {
                _isTrackingViewState = true;
                int itemsCount = List.Count;

                for (int i = 0; i < itemsCount; i++)
                {
                    TrackPanelItemState(this[i]);
                }
            }
        }

        private void TrackPanelItemState(RadPanelItem item)
        {
            ((IStateManager)item).TrackViewState();
        }
        #endregion

        internal void SetParent(RadPanelbar panelbar)
        {
            // Unlike SetUpItems, this only passes the reference down and sets up no items.
            _panelbar = panelbar;
            foreach (RadPanelItem item in List)
            {
                item.Items.SetParent(panelbar);
            }
        }

        /// <summary>
        /// Retrieves the first item in the collection with the specified Text
        /// </summary>
        /// <param name="text">Text to compare against</param>
        public RadPanelItem FindItemByText(string text)
        {
            foreach (RadPanelItem item in this)
            {
                // Searches only this level, not child items, and returns the first exact match, or
                // null if there is none.
                if (item.Text == text)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the first item in the collection with the specified Value
        /// </summary>
        /// <param name="value">Value to compare against</param>
        public RadPanelItem FindItemByValue(string value)
        {
            foreach (RadPanelItem item in this)
            {
                if (item.Value == value)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the first item in the collection with the specified NavigateUrl
        /// </summary>
        /// <param name="url">NavigateUrl to compare against</param>
        public RadPanelItem FindItemByUrl(string url)
        {
            foreach (RadPanelItem item in this)
            {
                // Compares against the resolved NavigateUrl, so the argument must be given in
                // resolved form.
                if (item.ResolveUrl(item.NavigateUrl) == url)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
