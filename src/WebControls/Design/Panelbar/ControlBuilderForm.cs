namespace Telerik.WebControls.Design.Panelbar
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Base of the builder dialogs: a tree of the control's items beside a property grid, with
	/// buttons that add, remove and move items. Each move changes the tree nodes first and then
	/// calls the matching virtual method with the moved node's Tag as source, the Tag of its new
	/// parent node as destination (null at root level) and its new position as index, so that the
	/// derived form can move the items the same way.
	/// </summary>
	internal class ControlBuilderForm : Form
	{
		#region Controls

		protected Label label1;
		protected TreeView treeView;
		protected PropertyGrid propertyGrid;
		protected Button addRootItemButton;
		protected Button addChildItemButton;
		protected Button removeButton;
		protected Button moveUpButton;
		protected Button moveDownButton;
		protected Button makeChildButton;
		protected Button makeSiblingButton;
		protected Button btnOK;
		protected Button btnCancel;
		protected Button btnClose;

		#endregion

		public ControlBuilderForm()
		{
			this.SuspendLayout();
			this.ClientSize = new Size(600, 425);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;

			label1 = new Label();
			label1.Font = new Font(this.Font, FontStyle.Bold);
			label1.SetBounds(8, 8, 480, 20);
			btnClose = CreateButton("Close", 520, 6, AnchorStyles.Top | AnchorStyles.Right);

			addRootItemButton = CreateButton("Add root item", 8, 34, AnchorStyles.Top | AnchorStyles.Left);
			addChildItemButton = CreateButton("Add child item", 88, 34, AnchorStyles.Top | AnchorStyles.Left);
			removeButton = CreateButton("Remove", 168, 34, AnchorStyles.Top | AnchorStyles.Left);

			treeView = new TreeView();
			treeView.SetBounds(8, 64, 240, 316);
			treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			treeView.LabelEdit = true;
			treeView.HideSelection = false;
			treeView.AllowDrop = true;
			treeView.ItemDrag += new ItemDragEventHandler(treeView_ItemDrag);
			treeView.DragOver += new DragEventHandler(treeView_DragOver);
			treeView.DragDrop += new DragEventHandler(treeView_DragDrop);

			moveUpButton = CreateButton("Up", 256, 64, AnchorStyles.Top | AnchorStyles.Left);
			moveDownButton = CreateButton("Down", 256, 94, AnchorStyles.Top | AnchorStyles.Left);
			makeChildButton = CreateButton("Indent", 256, 124, AnchorStyles.Top | AnchorStyles.Left);
			makeSiblingButton = CreateButton("Outdent", 256, 154, AnchorStyles.Top | AnchorStyles.Left);
			moveUpButton.Click += new EventHandler(moveUpButton_Click);
			moveDownButton.Click += new EventHandler(moveDownButton_Click);
			makeChildButton.Click += new EventHandler(makeChildButton_Click);
			makeSiblingButton.Click += new EventHandler(makeSiblingButton_Click);

			propertyGrid = new PropertyGrid();
			propertyGrid.SetBounds(336, 64, 256, 316);
			propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			btnOK = CreateButton("OK", 432, 392, AnchorStyles.Bottom | AnchorStyles.Right);
			btnCancel = CreateButton("Cancel", 512, 392, AnchorStyles.Bottom | AnchorStyles.Right);
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;

			this.Controls.AddRange(new Control[] { label1, treeView, propertyGrid });
			this.ResumeLayout(false);
		}

		private Button CreateButton(string text, int left, int top, AnchorStyles anchor)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(left, top, 76, 24);
			button.Anchor = anchor;
			this.Controls.Add(button);
			return button;
		}

		#region Moves

		/// <summary>
		/// The Tag of the node's parent node, or null for a root node.
		/// </summary>
		private static object ParentTag(TreeNode node)
		{
			return (node.Parent == null) ? null : node.Parent.Tag;
		}

		private TreeNodeCollection SiblingNodes(TreeNode node)
		{
			return (node.Parent == null) ? treeView.Nodes : node.Parent.Nodes;
		}

		private void moveUpButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node != null && node.PrevNode != null)
			{
				MoveUp(MoveNode(node, node.Index - 1), node.Tag, ParentTag(node));
			}
		}

		private void moveDownButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node != null && node.NextNode != null)
			{
				MoveDown(MoveNode(node, node.Index + 1), node.Tag, ParentTag(node));
			}
		}

		/// <summary>
		/// Moves the node to index among its siblings, keeps it selected and returns index.
		/// </summary>
		private int MoveNode(TreeNode node, int index)
		{
			TreeNodeCollection nodes = SiblingNodes(node);
			node.Remove();
			nodes.Insert(index, node);
			treeView.SelectedNode = node;
			return index;
		}

		/// <summary>
		/// Moves the node to the end of parent's child nodes, shows it there and keeps it selected.
		/// </summary>
		private void MoveUnder(TreeNode node, TreeNode parent)
		{
			node.Remove();
			parent.Nodes.Add(node);
			parent.Expand();
			treeView.SelectedNode = node;
		}

		/// <summary>
		/// Indent: the node becomes the last child of its previous sibling.
		/// </summary>
		private void makeChildButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node == null || node.PrevNode == null)
			{
				return;
			}
			TreeNode parent = node.PrevNode;
			MoveUnder(node, parent);
			MakeChild(node.Tag, parent.Tag);
		}

		/// <summary>
		/// Outdent: the node becomes the sibling right after its parent.
		/// </summary>
		private void makeSiblingButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node == null || node.Parent == null)
			{
				return;
			}
			TreeNode parent = node.Parent;
			int index = parent.Index + 1;
			node.Remove();
			SiblingNodes(parent).Insert(index, node);
			treeView.SelectedNode = node;
			MakeSibling(index, node.Tag, ParentTag(node));
		}

		private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			DoDragDrop(e.Item, DragDropEffects.Move);
		}

		private void treeView_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = (GetDropTarget(e) != null) ? DragDropEffects.Move : DragDropEffects.None;
		}

		/// <summary>
		/// A dropped node becomes the last child of the node it is dropped on.
		/// </summary>
		private void treeView_DragDrop(object sender, DragEventArgs e)
		{
			TreeNode target = GetDropTarget(e);
			if (target == null)
			{
				return;
			}
			TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
			MoveUnder(node, target);
			PerformDragDrop(node, target);
		}

		/// <summary>
		/// The node under the mouse, unless it is the dragged node or lies below it.
		/// </summary>
		private TreeNode GetDropTarget(DragEventArgs e)
		{
			TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
			TreeNode target = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
			for (TreeNode parent = target; parent != null; parent = parent.Parent)
			{
				if (parent == node)
				{
					return null;
				}
			}
			return (node == null) ? null : target;
		}

		#endregion

		#region Overridables

		protected virtual void MoveUp(int index, object source, object destination)
		{
		}

		protected virtual void MoveDown(int index, object source, object destination)
		{
		}

		protected virtual void MakeChild(object source, object destination)
		{
		}

		protected virtual void MakeSibling(int index, object source, object destination)
		{
		}

		protected virtual void PerformDragDrop(TreeNode sourceNode, TreeNode destinationNode)
		{
		}

		#endregion
	}
}
