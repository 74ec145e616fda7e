/*
 * Drives the real item builder dialog against a panelbar and checks that each button's edit
 * reaches the panelbar's Items. The dialog's tree and the items are compared through the same
 * "text(children)" shape. A subclass of the editor form exposes its tree and presses its private
 * buttons through reflection, so no mouse input is needed. The single test shows the form first,
 * then adds, renames, moves, reparents and removes items, in an order where each step leaves the
 * selection the next step acts on.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WebControls;
using Telerik.WebControls.Design;
using Xunit;

namespace RadPanelbar.Tests
{
    /// <summary>
    /// The item builder dialog, shown for real on the X display.
    /// </summary>
    public class BuilderDialogTests
    {
        /// <summary>
        /// Exists only to reach the form's protected tree view and the private button fields of
        /// ControlBuilderForm.
        /// </summary>
        private class Builder : RadPanelbarEditorForm
        {
            public Builder(Telerik.WebControls.RadPanelbar panelbar) : base(panelbar)
            {
            }

            public TreeView Tree
            {
                get { return treeView; }
            }

            /// <summary>
            /// The button is looked up by its field name on ControlBuilderForm, so a renamed field
            /// makes GetField return null and the cast call throw, rather than failing an
            /// assertion; PerformClick runs the same Click handler a user click would.
            /// </summary>
            public void Press(string button)
            {
                ((Button)typeof(Telerik.WebControls.Design.Panelbar.ControlBuilderForm).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this)).PerformClick();
            }

            /// <summary>
            /// The move, reparent and remove buttons act on the selected node; a text that is not
            /// in the tree clears the selection.
            /// </summary>
            public void Select(string text)
            {
                treeView.SelectedNode = Find(treeView.Nodes, text);
            }

            /// <summary>
            /// Depth-first search that checks a node before its children and earlier siblings
            /// before later ones, returning the first node whose text matches, or null when none
            /// does.
            /// </summary>
            private static TreeNode Find(TreeNodeCollection nodes, string text)
            {
                foreach (TreeNode node in nodes)
                {
                    TreeNode found = node.Text == text ? node : Find(node.Nodes, text);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The tree's nodes as "text(children)", the form PageHost.Shape gives items.
        /// </summary>
        private static string Shape(TreeNodeCollection nodes)
        {
            // Example: Home with children X and Y, followed by News, gives "Home(X Y) News"; a
            // node with no children gets no brackets.
            return string.Join(" ", nodes.Cast<TreeNode>().Select(node => node.Text + (node.Nodes.Count > 0 ? "(" + Shape(node.Nodes) + ")" : "")));
        }

        [Fact]
        public void BuilderEditsTheItems()
        {
            Telerik.WebControls.RadPanelbar panelbar = new Telerik.WebControls.RadPanelbar();
            RadPanelItem home = new RadPanelItem();
            home.Text = "Home";
            panelbar.Items.Add(home);

            using (Builder builder = new Builder(panelbar))
            {
                // The tree is expected to hold the existing items once Show returns, which the
                // first assertion relies on.
                builder.Show();
                Assert.Equal("Home", Shape(builder.Tree.Nodes));

                // New items are named from their position: with Home already first, the root item
                // becomes "Root RadPanelItem 2", and Home's two new children become 1 and 2.
                builder.Press("addRootItemButton");
                builder.Select("Home");
                builder.Press("addChildItemButton");
                builder.Press("addChildItemButton");
                Assert.Equal("Home(Child RadPanelItem 1 Child RadPanelItem 2) Root RadPanelItem 2", PageHost.Shape(panelbar.Items));
                // Shows the child went into Home's own Items, so Parent is that same object.
                Assert.Same(home, panelbar.Items[0].Items[1].Parent);

                builder.Select("Child RadPanelItem 2");
                // Calling the protected OnAfterLabelEdit raises AfterLabelEdit as if the user had
                // finished typing "News"; the form renames the item, as the next shape shows.
                typeof(TreeView).GetMethod("OnAfterLabelEdit", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(builder.Tree, new object[] { new NodeLabelEditEventArgs(builder.Tree.SelectedNode, "News") });
                // Move up swaps News with its previous sibling and move down undoes it; News stays
                // selected across both presses.
                builder.Press("moveUpButton");
                Assert.Equal("Home(News Child RadPanelItem 1) Root RadPanelItem 2", PageHost.Shape(panelbar.Items));
                builder.Press("moveDownButton");
                Assert.Equal("Home(Child RadPanelItem 1 News) Root RadPanelItem 2", PageHost.Shape(panelbar.Items));

                // Make child puts News under its previous sibling. Each make-sibling press then
                // lifts it one level: first back beside Child RadPanelItem 1, then to the root
                // right after Home. Level 0 confirms the depth follows the move.
                builder.Press("makeChildButton");
                Assert.Equal("Home(Child RadPanelItem 1(News)) Root RadPanelItem 2", PageHost.Shape(panelbar.Items));
                builder.Press("makeSiblingButton");
                builder.Press("makeSiblingButton");
                Assert.Equal("Home(Child RadPanelItem 1) News Root RadPanelItem 2", PageHost.Shape(panelbar.Items));
                Assert.Equal(0, panelbar.Items[1].Level);

                builder.Select("Child RadPanelItem 1");
                // The last assertion checks that the tree and the items still agree after every
                // edit.
                builder.Press("removeButton");
                Assert.Equal("Home News Root RadPanelItem 2", PageHost.Shape(panelbar.Items));
                Assert.Equal(PageHost.Shape(panelbar.Items), Shape(builder.Tree.Nodes));
            }
        }
    }
}
