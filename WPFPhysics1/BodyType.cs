namespace WPFPhysics1
{
	/// <summary>
	/// The values are the rows of Bodies.BodyCountSliderData, so they must stay 0 to 3.
	/// </summary>
	public enum BodyType
	{
		Rectangle,
		Ellipse,
		Polygon,
		Car
	}
}
