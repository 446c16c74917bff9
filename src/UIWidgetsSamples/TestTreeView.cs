namespace UIWidgetsSamples {
	using System.Collections.Generic;
	using UIWidgets;

	/// <summary>
	/// Test data for tree views.
	/// </summary>
	public class TestTreeView {
		/// <summary>
		/// Generates nodes nested by the given counts: items[0] nodes, each with items[1] children, and so on.
		/// Names run from the prefix, e.g. "Node 2", then "Node 2 - 1".
		/// </summary>
		/// <param name="items">Counts per level.</param>
		/// <param name="nameStartsWith">Name prefix.</param>
		/// <param name="isExpanded">Whether nodes start expanded.</param>
		public static ObservableList<TreeNode<TreeViewItem>> GenerateTreeNodes(List<int> items, string nameStartsWith, bool isExpanded)
		{
			ObservableList<TreeNode<TreeViewItem>> nodes = new ObservableList<TreeNode<TreeViewItem>>();
			if (items.Count == 0) {
				return nodes;
			}
			List<int> rest = items.GetRange(1, items.Count - 1);
			for (int i = 1; i <= items[0]; i++) {
				string name = nameStartsWith + i;
				nodes.Add(new TreeNode<TreeViewItem>(new TreeViewItem(name), GenerateTreeNodes(rest, name + " - ", isExpanded), isExpanded));
			}
			return nodes;
		}
	}
}
