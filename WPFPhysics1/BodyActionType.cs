namespace WPFPhysics1
{
	/// <summary>
	/// The mouse action on a body that Bodies.UIBodyAction carries out next.
	/// </summary>
	public enum BodyActionType
	{
		none,
		remove,
		addimpulse,
		dragstart,
		dragstop,
		rotate,
		rotatestop
	}
}
