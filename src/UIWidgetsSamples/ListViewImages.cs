namespace UIWidgetsSamples {
	using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// ListViewImages.
	/// </summary>
	public class ListViewImages : ListViewCustomHeight<ListViewImagesComponent,ListViewImagesItem> {
		/// <summary>
		/// Determines whether this instance set the specified component, item and Height.
		/// </summary>
		/// <param name="component">Component.</param>
		/// <param name="item">Item.</param>
		protected override void SetData(ListViewImagesComponent component, ListViewImagesItem item)
		{
			// The list gets each row's size from the item's Height.
			component.SetData(item);
		}
	}
}
