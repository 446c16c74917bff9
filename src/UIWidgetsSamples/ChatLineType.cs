namespace UIWidgetsSamples {
	/// <summary>
	/// Chat line type: a user's line, or a line from the system.
	/// </summary>
	public enum ChatLineType {
		User,
		System,
	}
}
