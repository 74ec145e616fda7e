/*
 * Runs a builder dialog that edits a RadPanelbar's items in place. On load the items are mirrored
 * into a TreeView whose nodes keep their item in Tag. Add, remove and rename change both the items
 * and the nodes, while the move overrides change only the items. A selected node's item shows in
 * the property grid. OK, Cancel and Close only set DialogResult and close.
 */
namespace Telerik.WebControls.Design
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Telerik.WebControls;
	using Telerik.WebControls.Design.Panelbar;
	
	/// <summary>
	/// Builder dialog for editing the items of a RadPanelbar.
	/// </summary>
	internal class RadPanelbarEditorForm : ControlBuilderForm
	{
		#region Private members

		private RadPanelbar panelbar;

		#endregion
		
		public RadPanelbarEditorForm( RadPanelbar panelbar )
		{
			this.panelbar = panelbar;
			InitializeComponent();
		}

		#region Private methods
		
		/// <summary>
		/// Adds one node per item, depth first. Each node is labelled with the item's Text or, when
		/// Text is empty, its GetID() result, and keeps the item in Tag for the other handlers.
		/// </summary>
		private void CreateNodesFromItems( RadPanelItemCollection items, TreeNodeCollection nodes )
		{	
			TreeNode child;
			foreach( RadPanelItem item in items )
			{
				child = new TreeNode( item.Text == String.Empty ? item.GetID() : item.Text );
				child.Tag = item;
				nodes.Add( child );
				CreateNodesFromItems( item.Items, child.Nodes );
			}			
		}

		private void TreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			propertyGrid.SelectedObject = e.Node.Tag;
			propertyGrid.Update();
		}
		
		#endregion
		#region ControlBuilderForm Members
				
		protected void InitializeComponent()
		{
			this.SuspendLayout();

			this.propertyGrid.PropertyValueChanged+=new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);

			this.treeView.AfterLabelEdit += new NodeLabelEditEventHandler(treeView_AfterLabelEdit);
			this.treeView.AfterSelect += new TreeViewEventHandler(this.TreeView_AfterSelect);
			this.treeView.KeyUp+=new KeyEventHandler(treeView_KeyUp);
			this.btnOK.Click+=new EventHandler(btnOK_Click);
			this.btnCancel.Click+=new EventHandler(btnCancel_Click);
			this.addRootItemButton.Click += new System.EventHandler(this.addRootItemButton_Click);
			this.addChildItemButton.Click += new System.EventHandler(this.addChildItemButton_Click);
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			
			this.btnClose.Click+=new EventHandler(btnClose_Click);

			this.label1.Text = "RadPanelBar Builder";
			
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 425);
			this.Name = "RadPanelbarEditorForm";
			this.Load+=new EventHandler(RadPanelbarEditorForm_Load);
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		private void treeView_KeyUp(object sender, KeyEventArgs e)
		{
			// F2 starts an in-place rename of the selected node, which AfterLabelEdit then
			// applies.
			if( e.KeyCode == Keys.F2 && treeView.SelectedNode != null )
			{
				treeView.SelectedNode.BeginEdit();
				e.Handled  = true;
			}
		}
		
		private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// A cancelled edit gives a null label. An empty label cancels the edit, so a rename
			// never clears an item's text or its node's label.
			if(e.Label == string.Empty)
			{
				e.CancelEdit = true;
			}
			else if(e.Label != null)
			{
				RadPanelItem item = (RadPanelItem) e.Node.Tag;
				
				item.Text = e.Label;	
				e.Node.Text = e.Label;
		
				propertyGrid.SelectedObject = e.Node.Tag;			
		
				propertyGrid.Update();
			}
		}

		private void RadPanelbarEditorForm_Load(object sender, EventArgs e)
		{
			CreateNodesFromItems( panelbar.Items, treeView.Nodes );
			// Selecting the first node raises AfterSelect, which shows its item in the grid. With
			// no items the grid stays empty.
			if( treeView.Nodes.Count > 0 )
			{
				treeView.SelectedNode = treeView.Nodes[ 0 ];
			}
			treeView.Focus();
		}			

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}
		
		private void addRootItemButton_Click(object sender, EventArgs e)
		{
			RadPanelItem item = new RadPanelItem();
			panelbar.Items.Add( item );
			// Adding before naming puts the new item in the count, so with two roots the new one
			// is named Root RadPanelItem 3. After a removal a number can repeat.
			item.Text = "Root RadPanelItem " + panelbar.Items.Count;
			TreeNode node = new TreeNode( item.Text );
			node.Tag = item;
			treeView.Nodes.Add( node );
			treeView.SelectedNode = treeView.Nodes[ treeView.Nodes.Count - 1 ];
		}

		private void addChildItemButton_Click(object sender, EventArgs e)
		{
			if( treeView.SelectedNode == null )
			{
				return;
			}			
			
			RadPanelItem parentItem = (RadPanelItem)treeView.SelectedNode.Tag;
			RadPanelItem item = new RadPanelItem();
			parentItem.Items.Add( item );
			item.Text = "Child RadPanelItem " + parentItem.Items.Count;
			TreeNode node = new TreeNode( item.Text );
			node.Tag = item;
			treeView.SelectedNode.Nodes.Add( node );
			treeView.SelectedNode.Expand();
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			
			if( node == null )
			{
				return;
			}
			
			RadPanelItem item = (RadPanelItem)node.Tag;			
			// A node with no parent is a root, so its item sits in the panelbar's own Items;
			// otherwise it sits in its parent item's Items. Its child items and nodes go with it.
			if( node.Parent == null )
			{
				panelbar.Items.Remove( item );
			}
			else
			{
				RadPanelItemCollection parentItems = ((RadPanelItem)node.Parent.Tag).Items;
				parentItems.Remove( item );
			}
			node.Remove();
		}	

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Only Text is mirrored. The grid shows the selected node's item, so that node is
			// relabelled.
			if( e.ChangedItem.Label == "Text" )
			{
				treeView.SelectedNode.Text = (string)e.ChangedItem.Value;
			}
		}

		#endregion

		#region ControlBuilderForm Members

		protected override void PerformDragDrop(TreeNode sourceNode, TreeNode destinationNode)
		{
			RadPanelItem item = (RadPanelItem)sourceNode.Tag;
			RadPanelItem parentItem = (RadPanelItem)destinationNode.Tag;
			// Removing from the Owner's Items first keeps the item in one collection. It is then
			// appended at the end of the target's Items.
			item.Owner.Items.Remove( item );
			parentItem.Items.Add( item );
		}

		protected override void MakeChild(object source, object destination)
		{
			RadPanelItem item = (RadPanelItem)source;
			RadPanelItem parentItem = (RadPanelItem)destination;
			item.Owner.Items.Remove( item );
			parentItem.Items.Add( item );
		}

		protected override void MakeSibling(int index, object source, object destination)
		{
			MoveItemAt( index, source, destination );
		}

		private void MoveItemAt(int index, object source, object destination)
		{
			RadPanelItem item = (RadPanelItem)source;
			RadPanelItem parentItem = (RadPanelItem)destination;
			// The index applies after removal, so within one collection it counts positions
			// without the item: moving B in [A, B, C] to index 2 gives [A, C, B]. A null
			// destination means the panelbar's top level.
			item.Owner.Items.Remove( item );
			if( parentItem != null )
			{
				parentItem.Items.Insert( index, item );
			}
			else
			{
				panelbar.Items.Insert( index, item );
			}
		}

		protected override void MoveDown(int index, object source, object destination)
		{
			MoveItemAt( index, source, destination );
		}

		protected override void MoveUp(int index, object source, object destination)
		{
			MoveItemAt( index, source, destination );
		}

		#endregion
	}
}
