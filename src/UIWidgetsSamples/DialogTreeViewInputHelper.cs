namespace UIWidgetsSamples {
	using System.Collections.Generic;
	using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Dialog for load and save game.
	/// </summary>
	public class DialogTreeViewInputHelper : MonoBehaviour {
		/// <summary>
		/// Folders.
		/// </summary>
		[SerializeField]
		public TreeView Folders;

		ObservableList<TreeNode<TreeViewItem>> nodes;

		bool _InitDone = false;

		/// <summary>
		/// Refresh.
		/// </summary>
		public void Refresh()
		{
			// The tree is built only once, and later Refresh calls keep the same nodes.
			if (!_InitDone) {
				List<int> primes = new List<int>() { 5, 5, 2 };
				nodes = TestTreeView.GenerateTreeNodes(primes, "Node ", true);

				// Start is called directly so the TreeView is set up before Nodes is assigned,
				// even if Unity has not started it yet.
				Folders.Start();
				Folders.Nodes = nodes;
				_InitDone = true;
			}
		}
	}
}
