namespace UIWidgetsSamples {
	using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// When was the last time you saw login dialog in desktop applications?
	/// </summary>
	public class DialogInputHelper : MonoBehaviour {
		/// <summary>
		/// Username.
		/// </summary>
		[SerializeField]
		public InputField Username;

		/// <summary>
		/// Password.
		/// </summary>
		[SerializeField]
		public InputField Password;

		/// <summary>
		/// Refresh.
		/// </summary>
		public void Refresh()
		{
			Username.text = string.Empty;
			Password.text = string.Empty;
		}

		/// <summary>
		/// Validate fields.
		/// </summary>
		/// <returns>true if data valid; otherwise false.</returns>
		public bool Validate()
		{
			// Both flags are true when the field has text. Whitespace is trimmed from the username
			// but not from the password.
			bool username_empty = Username.text.Trim().Length>0;
			bool password_empty = Password.text.Length>0;

			// Focus moves to the first failing field, username before password.
			if (!username_empty) {
				Username.Select();
			} else if(!password_empty) {
				Password.Select();
			}

			return username_empty && password_empty;
		}
	}
}
