/*
 * Marks infinite-mass rectangles so that SetPlatforms can find and replace them.
 */
using NewtonDynamics;

namespace WPFPhysics1
{
	public class StaticRectangleBody : RectangleBody
	{
		public StaticRectangleBody(CCollision collision, double width, double height)
			: base(collision, width, height)
		{
		}
	}
}
