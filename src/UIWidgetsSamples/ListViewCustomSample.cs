namespace UIWidgetsSamples {
	using System;
    using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// ListViewCustom item description.
	/// </summary>
	[Serializable]
	public class ListViewCustomSampleItemDescription 
	{
		/// <summary>
		/// Icon.
		/// </summary>
		[SerializeField]
		public Sprite Icon;

		/// <summary>
		/// Name.
		/// </summary>
		[SerializeField]
		public string Name;

		/// <summary>
		/// Progress value.
		/// </summary>
		[SerializeField]
		public int Progress;
	}

	/// <summary>
	/// ListViewCustom component.
	/// </summary>
	public class ListViewCustomSampleComponent : ListViewItem {
		/// <summary>
		/// Icon.
		/// </summary>
		[SerializeField]
		public Image Icon;

		/// <summary>
		/// Text.
		/// </summary>
		[SerializeField]
		public Text Text;

		/// <summary>
		/// Progress bar.
		/// </summary>
		[SerializeField]
		public Progressbar Progressbar;

		/// <summary>
		/// Set data.
		/// </summary>
		/// <param name="item">Item.</param>
		public void SetData(ListViewCustomSampleItemDescription item)
		{
			// A null item blanks the component so a reused item shows nothing stale.
			if (item==null) {
				Icon.sprite = null;
				Text.text = string.Empty;
				Progressbar.Value = 0;
			} else {
				Icon.sprite = item.Icon;
				Text.text = item.Name;
				Progressbar.Value = item.Progress;
			}

			// Sized after the sprite is set. With no sprite, a clear color keeps the Image from
			// drawing a white box.
			Icon.SetNativeSize();
			Icon.color = (Icon.sprite == null) ? Color.clear : Color.white;
		}
	}
}
