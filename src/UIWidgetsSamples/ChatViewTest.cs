/*
 * Adds a chat line built from two input fields to a ChatView, then clears the message and scrolls
 * down.
 */
namespace UIWidgetsSamples {
    using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Chat view test.
	/// </summary>
	public class ChatViewTest : MonoBehaviour {
		[SerializeField]
		public ChatView Chat;

		[SerializeField]
		public InputField Message;

		[SerializeField]
		public InputField UserName;

		public void SendMessage()
		{
			// Because of Trim, whitespace-only names or messages count as empty and add nothing.
			if (UserName.text.Trim()==string.Empty || Message.text.Trim()==string.Empty) {
				return ;
			}
			// A user named exactly System gets the System line type; all others get User.
			Chat.DataSource.Add(new ChatLine() 
				{   UserName = UserName.text,
					Message =  Message.text,
					Time = System.DateTime.Now, 
					Type = (UserName.text == "System") ? ChatLineType.System : ChatLineType.User 
				});
			Message.text = string.Empty;
			// 0 is the bottom of the vertical range, where the newest line is.
			Chat.ScrollRect.verticalNormalizedPosition = 0;
		}
	}
}
