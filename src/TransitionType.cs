/// <summary>
/// The property a Transition_Component tweens.
/// </summary>
public enum TransitionType { position, rotation, scale, color, animation }
