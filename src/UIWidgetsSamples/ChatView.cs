namespace UIWidgetsSamples {
	using System;
	using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Chat line.
	/// </summary>
	[Serializable]
	public class ChatLine : IItemHeight {
		/// <summary>
		/// Height.
		/// </summary>
		public float Height
		{
			// Required by IItemHeight. Unity serializes fields, not auto-properties, so this value
			// is not saved.
			set;get;
		}
		
		/// <summary>
		/// User Name.
		/// </summary>
		[SerializeField]
		public string UserName;

		/// <summary>
		/// Message.
		/// </summary>
		[SerializeField]
		public string Message;

		/// <summary>
		/// Time.
		/// </summary>
		[SerializeField]
		public DateTime Time;

		/// <summary>
		/// Type.
		/// </summary>
		[SerializeField]
		public ChatLineType Type;
	}

	/// <summary>
	/// Chat line component.
	/// </summary>
	public class ChatLineComponent : ListViewItem {
		/// <summary>
		/// User name.
		/// </summary>
		[SerializeField]
		public Text UserName;

		/// <summary>
		/// Message.
		/// </summary>
		[SerializeField]
		public Text Message;

		/// <summary>
		/// Time.
		/// </summary>
		[SerializeField]
		public Text Time;

		/// <summary>
		/// Set data.
		/// </summary>
		/// <param name="item">Item.</param>
		public void SetData(ChatLine item)
		{
			UserName.text = item.UserName;
			Message.text = item.Message;
			// 24-hour time in brackets, for example [14:05:09].
			Time.text = item.Time.ToString("[HH:mm:ss]");
			// User lines are white; any other type is red.
			if (item.Type==ChatLineType.User) {
				UserName.color = Color.white;
				Message.color = Color.white;
			} else {
				UserName.color = Color.red;
				Message.color = Color.red;
			}
			// Rebuilds the layout right away so the item's size matches the new text.
			Utilites.UpdateLayout(GetComponent<LayoutGroup>());
		}
	}
	
	/// <summary>
	/// ChatView.
	/// </summary>
	public class ChatView : ListViewCustomHeight<ChatLineComponent,ChatLine>
	{
		/// <summary>
		/// Determines whether this instance set the specified component, item.
		/// </summary>
		/// <param name="component">Component.</param>
		/// <param name="item">Item.</param>
		protected override void SetData(ChatLineComponent component, ChatLine item)
		{
			// Coloring overrides in this class are empty, so hover and selection keep the colors
			// set here.
			component.SetData(item);
		}

		/// <summary>
		/// Highlights the coloring of the item.
		/// </summary>
		/// <param name="component">Component.</param>
		protected override void HighlightColoring(ChatLineComponent component)
		{
		}

		/// <summary>
		/// Selects the coloring of the item.
		/// </summary>
		/// <param name="component">Component.</param>
		protected override void SelectColoring(ChatLineComponent component)
		{
		}

		/// <summary>
		/// Defaults the coloring.
		/// </summary>
		/// <param name="component">Component.</param>
		protected override void DefaultColoring(ChatLineComponent component)
		{
		}
	}
}
