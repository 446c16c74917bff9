namespace UIWidgetsSamples {
	using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Item for ListViewImages.
	/// </summary>
	[System.Serializable]
	public class ListViewImagesItem : IItemHeight {
		/// <summary>
		/// Image URL.
		/// </summary>
		[SerializeField]
		public string Url;

		/// <summary>
		/// The value is kept in a serialized field, unlike an auto-property, so the height set in
		/// the Inspector is saved.
		/// </summary>
		[SerializeField]
		float height;

		/// <summary>
		/// Height.
		/// </summary>
		public float Height
		{
			get {
				return height;
			}
			set {
				height = value;
			}
		}
	}
}
