namespace SOLRIVEL.Architecture {
	/// <summary>
	/// The states a ScreenButton or ScreenLinker can be in.
	/// </summary>
	public enum ButtonState {
		Hide,
		Selected,
		Unselected,
		Show,
		Disabled
	}
}
