/*
 * Design-time support for the panel bar control. RadPanelbarDesignTimeDesigner renders the control
 * in the designer and turns the ItemRegion and TemplateRegion markers in its HTML into numbered
 * region attributes. It then adds matching click regions, which toggle an item's expansion, and
 * editable template regions. It also exposes the data-field properties, auto formats, template
 * groups and the item and binding editors. RadPanelbarActionList chooses its smart-tag entries by
 * whether DataSourceID is set and then appends the shared base entries.
 * RadPanelbarTypeDescriptorContext serves the binding collection editor and sends
 * IWindowsFormsEditorService requests back to the designer, which shows dialogs through the host's
 * IUIService.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.WebControls;
using Telerik.RadPanelbarUtils;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Telerik.WebControls.Design
{
	#region RadPanelbarTypeDescriptorContext

	/// <summary>
	/// Lets the binding collection editor act as if it were editing the DataBindings property of
	/// the given component.
	/// </summary>
	internal class RadPanelbarTypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
	{
        private IComponent _instance;
        private RadPanelbarDesignTimeDesigner _designer;

        public RadPanelbarTypeDescriptorContext(IComponent instance, RadPanelbarDesignTimeDesigner designer)
        {
            _instance = instance;
            _designer = designer;
        }

        /// <summary>
        /// Both change hooks are inert here: OnComponentChanging always allows the edit.
        /// EditBindings raises the real change notifications through IComponentChangeService.
        /// </summary>
        public void OnComponentChanged()
        {
        }

        public IContainer Container
        {
            get
            {
                // Requires the component to be sited. A null Site throws here and in GetService.
                return _instance.Site.Container;
            }
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        public object Instance
        {
            get
            {
                return _instance;
            }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get
            {
                // Always names DataBindings, whatever the editor is actually given.
                return TypeDescriptor.GetProperties(_instance)["DataBindings"];
            }
        }

        public object GetService(Type serviceType)
        {
            // Editor-service requests go to the designer, which implements ShowDialog through
            // IUIService. Every other service comes from the component's site.
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return _designer;
            }
            return _instance.Site.GetService(serviceType);
        }
    }
	#endregion

	#region RadPanelbarActionList

	internal class RadPanelbarActionList : RadControlDesignerActionList
    {
        private RadPanelbarDesignTimeDesigner _designer;

        public RadPanelbarActionList(RadPanelbarDesignTimeDesigner designer) : base(designer)
        {
            _designer = designer;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            // With no DataSourceID the items are static, so the list offers the item builder and
            // the inline-template toggle. Once a data source is set, it offers only the bindings
            // editor.
            if (string.IsNullOrEmpty(_designer.DataSourceID))
            {
                // The final true also lists this entry as a designer verb, which is what lets the
                // empty-control placeholder suggest right-clicking to reach it.
                items.Add(new DesignerActionMethodItem(this, "EditPanelItems", "Build RadPanelbar...", "", "Edit panel items displayed in RadPanelbar", true));
                items.Add(new DesignerActionPropertyItem("RenderEditableRegions", "Enable Inline Template Editing"));
            }
            else
            {
                items.Add(new DesignerActionMethodItem(this, "EditBindings", "Edit RadPanelItem &Databindings...", "", "Edit the Bindings of the Items to the data source.", true));
            }
            
            // The shared skin and learning entries are added after this list's own entries.
            CopyActionItemsTo(base.GetSortedActionItems(), items);
            return items;
        }
        
        public void EditPanelItems()
        {
            _designer.BuildPanelbar();   
        }

        public bool RenderEditableRegions
        {
            get
            {
                return ((RadPanelbar)Component).RenderEditableRegions;
            }
            set
            {
                ((RadPanelbar)Component).RenderEditableRegions = value;
                // Re-rendering is needed because GetDesignTimeHtml reads RenderEditableRegions to
                // decide whether to add template regions.
                _designer.UpdateDesignTimeHtml();
            }
        }

        public void EditBindings()
        {
            _designer.EditBindings();
        }
    }

	#endregion

	#region RadPanelbarDesignTimeDesigner
	
	public class RadPanelbarDesignTimeDesigner : DataBoundControlDesigner, IWindowsFormsEditorService
	{
		private RadPanelbar _panelbar;
        private TemplateGroupCollection _templateGroups;

        public override void Initialize(IComponent component)
        {
            // The base class must initialize first. The TemplateEditing view flag then enables
            // template-editing mode for this designer.
            base.Initialize(component);

            _panelbar = (RadPanelbar)component;
            this.SetViewFlags(ViewFlags.TemplateEditing, true);
		}
        
        public override bool AllowResize
        {
            get
            {
                return true;
            }
        }

        protected override void OnClick(DesignerRegionMouseEventArgs e)
        {
            if (e.Region == null)
            {
                return;
            }

            // Only click regions, whose names start with "Item", toggle expansion. Regions whose
            // names start with "Template" are ignored here.
            if (e.Region.Name.StartsWith("Item"))
            {
                RadPanelItem item = (RadPanelItem) e.Region.UserData;

                IDesignerHost host = (IDesignerHost) Component.Site.GetService(typeof (IDesignerHost));
                using (DesignerTransaction transaction = host.CreateTransaction("Expanded"))
                {
                    IComponentChangeService changeService =
                        (IComponentChangeService) Component.Site.GetService(typeof (IComponentChangeService));
                    if (changeService != null)
                    {
                        try
                        {
                            // A canceled checkout is caught and not rethrown. Any other checkout
                            // failure leaves the using block, which disposes the uncommitted
                            // transaction.
                            changeService.OnComponentChanging(Component, null);
                        }
                        catch (CheckoutException checkoutException)
                        {
                            if (checkoutException != CheckoutException.Canceled)
                            {
                                throw checkoutException;
                            }
                        }
                    }

                    // Flipping Expanded changes which children IsItemShown reports on the next
                    // render.
                    item.Expanded = !item.Expanded;

                    if (changeService != null)
                    {
                        changeService.OnComponentChanged(Component, null, null, null);
                    }

                    transaction.Commit();
                }
                // Runs after the commit, so the new HTML and regions reflect the toggled state.
                UpdateDesignTimeHtml();
            }
        }

		public override string GetDesignTimeHtml(DesignerRegionCollection regions)
		{
            // With no items and no data source, only the placeholder is shown and no regions are
            // created.
            if ((_panelbar.Items.Count == 0) && string.IsNullOrEmpty(_panelbar.DataSourceID))
            {
                return GetEmptyDesignTimeHtml();
            }

            // The control's own items are shown, so its control tree must follow Items after the
            // builder moved or removed items.
            if (!UsePreviewControl)
            {
                // The preview control is filled by data binding, so it is not rebuilt here.
                UpdatePanelbar();
            }
            string content = base.GetDesignTimeHtml(regions);

            // Replace special Item- and Template-prefixed tokens with position-based unique ones.
            string[] searchStrings = { "ItemRegion", "TemplateRegion" };
            int currentIndex = -1;
            int uniqueRegionNumber = 0;
            foreach (string searchString in searchStrings)
            {
                // Each search restarts at the beginning of the string. The loop still ends because
                // the inserted attribute contains neither token. For example, two ItemRegion
                // markers and one TemplateRegion marker become numbers 0, 1 and 2, in that order.
                while ((currentIndex = content.IndexOf(searchString)) != -1)
                {
                    content = content.Remove(currentIndex, searchString.Length);
                    content = content.Insert(currentIndex, String.Concat(DesignerRegion.DesignerRegionAttributeName,
                                                                         "=",
                                                                         uniqueRegionNumber.ToString()));
                    uniqueRegionNumber++;
                }
            }

            // Create the DesignerRegions for editing
            // Adds click regions for expandable items first, so that they take the lowest numbers,
            // matching the ItemRegion markers. The items are those of the control that rendered
            // the markers, the preview control when data comes from a DataSourceID.
            foreach (RadPanelItem item in ((RadPanelbar)ViewControl).GetAllItems())
            {
                // Only shown items that have children get a click region. Its name, "Item" plus
                // UniqueID, is what OnClick tests, and UserData carries the item to toggle.
                if (item.Items.Count >= 1 && IsItemShown(item))
                {
                    DesignerRegion region = new DesignerRegion(this, "Item" + item.UniqueID);
                    region.Description = "Click the item to expand or collapse it.";
                    region.UserData = item;
                    regions.Add(region);
                }
            }
            {
                // When inline editing is off, only the click regions are returned.
                if (!_panelbar.RenderEditableRegions)
                    return content;


                // add designer templates
                // Adds template regions after all item regions. These cover every visible item,
                // including items without children.
                foreach (RadPanelItem item in ((RadPanelbar)ViewControl).GetAllItems())
                {
                    // Unlike click regions, template regions are also created for shown items
                    // without children.
                    if (IsItemShown(item))
                    {
                        EditableDesignerRegion region = new EditableDesignerRegion(this,
                                                                                   "Template" +
                                                                                   item.UniqueID);
                        region.Description =
                            "To edit this item template, click here and type text or drag a control from the Toolbox.";
                        region.DisplayName = "item template";
                        region.UserData = item;
                        regions.Add(region);
                    }
                }

                return content;
            }
		}


        private bool IsItemShown(RadPanelItem item)
        {
            // Root items are always shown. Any deeper item checks only its direct parent's
            // Expanded flag, so the parent must be a RadPanelItem.
            if (item.Level == 0) return true;
            RadPanelItem parentItem = (RadPanelItem)item.Parent;
            return parentItem.Expanded;
        }

        /// <summary>
        /// Returns the item's template as markup for the designer to display. It returns an empty
        /// string when there is no host or the item has no template.
        /// </summary>
        public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
        {
            IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                RadPanelItem item = (RadPanelItem) region.UserData;
                ITemplate template = item.ItemTemplate;
                if (template != null)
                {
                    return ControlPersister.PersistTemplate(template, host);
                }
            }
            return String.Empty;
        }

        public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
        {
            // Null content leaves the current template untouched.
            if (content == null)
            {
                return;
            }

            IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                ITemplate template = ControlParser.ParseTemplate(host, content);
                RadPanelItem item = (RadPanelItem)region.UserData;

                // The parsed template is stored on the item that this region rendered.
                item.ItemTemplate = template;
            }
        }

        protected override void DataBind(BaseDataBoundControl dataBoundControl)
        {
            //this is done here because the control might have just been dropped
            //onto the designer and bindings to fields will be broken without this
            UpdateBindingsDataSourceSchema();

            RadPanelbar panelbar = (RadPanelbar)dataBoundControl;
            // Without a data source, no binding is done, so the static Items stay as they are.
            if ((!string.IsNullOrEmpty(panelbar.DataSourceID)) || (panelbar.DataSource != null))
            {
                base.DataBind(panelbar);
            }
        }

        private void UpdateBindingsDataSourceSchema()
        {
            if (DesignerView != null)
            {
                // Skipped when DesignerView is null, leaving each binding's schema as it was.
                foreach (IDataSourceViewSchemaAccessor accessor in _panelbar.DataBindings)
                {
                    accessor.DataSourceViewSchema = DesignerView.Schema;
                }
            }
        }

        public override TemplateGroupCollection TemplateGroups
        {
            // The collection is rebuilt on every read. One group holds the control's ItemTemplate,
            // and the other holds one definition per item, captioned with the item's Text. Both
            // groups are appended after the base groups.
            get
            {
                TemplateGroupCollection templateGroups = base.TemplateGroups;

                this._templateGroups = new TemplateGroupCollection();

                TemplateGroup itemTmplGroup = new TemplateGroup("RadPanelbar Item Template");
                TemplateDefinition tmplDef;

                tmplDef = new TemplateDefinition(this, "Item Template", Component, "ItemTemplate");
                tmplDef.SupportsDataBinding = true;
                itemTmplGroup.AddTemplateDefinition(tmplDef);
                _templateGroups.Add(itemTmplGroup);

                TemplateGroup tmplGroup = new TemplateGroup("Item Templates");
                foreach (RadPanelItem item in _panelbar.GetAllItems())
                {
                    tmplDef = new TemplateDefinition(this, item.Text, item, "ItemTemplate");
                    tmplDef.SupportsDataBinding = true;
                    tmplGroup.AddTemplateDefinition(tmplDef);
                }

                _templateGroups.Add(tmplGroup);

                templateGroups.AddRange(_templateGroups);

                return templateGroups;
            }
        }

		protected override void PreFilterProperties(IDictionary properties)
		{
            // Each named property is replaced by one declared on this designer type, carrying the
            // given attributes. DataFieldConverter then offers field names for the data fields,
            // and Items gets PanelItemCollectionEditor.
            base.PreFilterProperties(properties);

            Attribute[] designerAttributes = new Attribute[] { new TypeConverterAttribute(typeof(DataFieldConverter)) };           
            CreateProperty("DataTextField", properties, designerAttributes);
            CreateProperty("DataValueField", properties, designerAttributes);
            CreateProperty("DataNavigateUrlField", properties, designerAttributes);
            CreateProperty("DataFieldID", properties, designerAttributes);
            CreateProperty("DataFieldParentID", properties, designerAttributes);
		
            CreateProperty("Items", properties, new Attribute[] { new EditorAttribute(typeof(PanelItemCollectionEditor).FullName, typeof(UITypeEditor).FullName) });
        }

        /// <summary>
        /// This property and the Data... properties below forward to the control. They give the
        /// descriptors made in CreateProperty a member on this type to read and write.
        /// </summary>
        public RadPanelItemCollection Items
        {
            get
            {
                return _panelbar.Items;
            }
        }
		
        private void CreateProperty(string propertyName, IDictionary properties, Attribute[] attributes)
        {
            // Throws if the property is not in the dictionary, because descriptor is then null.
            PropertyDescriptor descriptor = (PropertyDescriptor)properties[propertyName];
            // The new descriptor is owned by the designer type, so reads and writes go through the
            // designer's same-named property.
            properties[descriptor.Name] = TypeDescriptor.CreateProperty(this.GetType(), descriptor, attributes);
        }

        public string DataNavigateUrlField
        {
            get
            {
                return _panelbar.DataNavigateUrlField;
            }
            set
            {
                _panelbar.DataNavigateUrlField = value;
            }
        }
               
        public string DataFieldParentID
        {
            get
            {
                return _panelbar.DataFieldParentID;
            }
            set
            {
                _panelbar.DataFieldParentID = value;
            }
        }
            
        public string DataFieldID
        {
            get
            {
                return _panelbar.DataFieldID;
            }
            set
            {
                _panelbar.DataFieldID = value;
            }
        }

    	public string DataTextField
        {
            get
            {
                return _panelbar.DataTextField;
            }
            set
            {
                _panelbar.DataTextField = value;
            }
        }

        public string DataValueField
        {
            get
            {
                return _panelbar.DataValueField;
            }
            set
            {
                _panelbar.DataValueField = value;
            }
        }
        
		protected override IEnumerable GetDesignTimeDataSource()
        {
            DesignerHierarchicalDataSourceView view = null;
            // A hierarchical data source supplies design-time data from its default view, named by
            // the empty string. The sample-data flag is ignored. Otherwise the base implementation
            // is used.
            if (DataSourceDesigner != null && (DataSourceDesigner is HierarchicalDataSourceDesigner))
            {
                HierarchicalDataSourceDesigner designer = (DataSourceDesigner as HierarchicalDataSourceDesigner);
                view = designer.GetView(string.Empty);

            }

            if (view != null)
            {
                bool isSampleData;
                return view.GetDesignTimeData(out isSampleData);
            }

            return base.GetDesignTimeDataSource();
        }
        
        /// <summary>
        /// One PanelbarAutoFormat per skin folder of the web application, the same list that the
        /// smart tag's skin picker shows.
        /// </summary>
        public override DesignerAutoFormatCollection AutoFormats
        {
            get
            {
                DesignerAutoFormatCollection autoFormats = new DesignerAutoFormatCollection();
                foreach (string skin in RadControlSkinEditor.GetSkinNames(Component.Site))
                {
                    autoFormats.Add(new PanelbarAutoFormat(skin));
                }
                return autoFormats;
            }
        }

        protected override string GetEmptyDesignTimeHtml()
        {
            // The text points to the "Build RadPanelbar..." verb added by RadPanelbarActionList.
            return CreatePlaceHolderDesignTimeHtml("Right-click and select Build RadPanelbar...");
        }

        protected override void OnSchemaRefreshed()
        {
            // The designer re-renders before the base handling runs, so the bindings pick up the
            // new schema in DataBind.
            UpdateDesignTimeHtml();
            base.OnSchemaRefreshed();
        }
            
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection coll = new DesignerActionListCollection();
                // The base lists come first and this control's list is added after them. The
                // collection is rebuilt on every read.
                coll.AddRange(base.ActionLists);

                coll.Add(new RadPanelbarActionList(this));

                return coll;
            }
        }

        internal void BuildPanelbar()
        {
            // Opens the full item editor through RadPanelbarComponentEditor, outside any
            // transaction created here.
            ComponentEditor editor = new RadPanelbarComponentEditor(Component);
            editor.EditComponent(Component);
        }

        /// <summary>
        /// Opens the binding collection editor in a transaction. The change notification is raised
        /// even when the editor throws. Any exception then cancels the transaction, and all but a
        /// canceled checkout propagate to the host.
        /// </summary>
        internal void EditBindings()
        {
            CollectionEditor editor = new PanelItemBindingCollectionEditor(DesignerView);
            // Passed as both context and service provider, so the editor's dialogs come back
            // through this designer's ShowDialog.
            RadPanelbarTypeDescriptorContext context = new RadPanelbarTypeDescriptorContext(this.Component, this);

            // Host lookup goes through the context and falls through to the site, so a null host
            // or change service throws here.
            IDesignerHost host = (IDesignerHost)context.GetService(typeof(IDesignerHost));
            DesignerTransaction transaction = host.CreateTransaction("PanelItemBindingCollectionEditor");
            try
            {
                IComponentChangeService changeService = (IComponentChangeService)context.GetService(typeof(IComponentChangeService));
                changeService.OnComponentChanging(context.Instance, null);
                try
                {
                    editor.EditValue(context, context, this._panelbar.DataBindings);
                }
                finally
                {
                    // Placed in a finally block so the change notification follows the changing
                    // notification even when the editor fails.
                    changeService.OnComponentChanged(context.Instance, null, null, null);
                }
                transaction.Commit();
            }
            catch (Exception exception)
            {
                transaction.Cancel();
                // A checkout the user cancels is no error; any other failure reaches the host.
                if (exception != CheckoutException.Canceled)
                {
                    throw;
                }
            }
        }

        internal bool InvokeItemsCollectionEditor()
        {
            // Returns false when the user cancels the checkout or closes the dialog without OK. It
            // returns true after a commit.
            IDesignerHost designerHost = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));

            using (DesignerTransaction transaction = designerHost.CreateTransaction("ItemsCollectionEditor"))
            {
                IComponentChangeService changeService = (IComponentChangeService)Component.Site.GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    try
                    {
                        changeService.OnComponentChanging(Component, null);
                    }
                    catch (CheckoutException checkoutException)
                    {
                        if (checkoutException != CheckoutException.Canceled)
                        {
                            throw checkoutException;
                        }
                        // A canceled checkout ends the edit without opening the dialog, and the
                        // using block disposes the transaction.
                        return false;
                    }
                }

                if (EditPanelItems())
                {
                    if (changeService != null)
                    {
                        changeService.OnComponentChanged(Component, null, null, null);
                    }
                    transaction.Commit();
                }
                else
                {
                    // Nothing is committed when the dialog is not accepted.
                    transaction.Cancel();
                    return false;
                }
            }
            return true;
        }
		
        private bool EditPanelItems()
        {
            // The form edits the control's items directly. Only an OK result counts as success.
            using (RadPanelbarEditorForm form = new RadPanelbarEditorForm(_panelbar))
            {
                return (form.ShowDialog() == DialogResult.OK);
            }
        }

        private void UpdatePanelbar()
        {
            // All child controls are cleared before every item is set up again, depth-first. The
            // rendered tree then follows the current Items after the builder moves or removes
            // entries.
            ViewControl.Controls.Clear();
            UpdateRecursively((IRadPanelItemContainer) ViewControl);
        }

        private void UpdateRecursively(IRadPanelItemContainer container)
        {
            foreach (RadPanelItem item in container.Items)
            {
                item.Controls.Clear();
                ((RadPanelbar)ViewControl).SetUpPanelItem(container, item, null, false);

                if (item.Items.Count > 0)
                {
                    UpdateRecursively(item);
                }
            }
        }

        protected override bool UsePreviewControl
        {
            get
            {
                // When this is true, ViewControl is a preview copy for data-bound rendering.
                // Otherwise it is the control itself.
                return !string.IsNullOrEmpty(_panelbar.DataSourceID);
            }
        }
        
        /// <summary>
        /// Drop-down requests are accepted and do nothing. Only modal dialogs are supported.
        /// </summary>
        void IWindowsFormsEditorService.CloseDropDown()
    	{
    	}

        void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
    	{
    	}

    	DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
    	{
    		// Requires an IUIService from the site. A missing service makes this call throw.
    		IUIService iuis =(IUIService) Component.Site.GetService(typeof(System.Windows.Forms.Design.IUIService));
    		return iuis.ShowDialog(dialog);
    	}
	}

	#endregion
}
