namespace UIWidgetsSamples {
	using UIWidgets;
	using UnityEngine;

	/// <summary>
	/// ListViewImages component.
	/// </summary>
	public class ListViewImagesComponent : ListViewItem {
		/// <summary>
		/// Set data: the row takes the item's height.
		/// </summary>
		/// <param name="item">Item.</param>
		public void SetData(ListViewImagesItem item)
		{
			RectTransform rect = GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(rect.sizeDelta.x, item.Height);
		}
	}
}
