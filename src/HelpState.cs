/// <summary>
/// The menu layer the body upgrade screens pass to MenuSystem.SetState; -1 is the top layer.
/// </summary>
public static class HelpState {
	public static int CurrentState = -1;
}
