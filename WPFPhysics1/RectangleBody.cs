/*
 * A box body that keeps its width and height for drawing; Create picks StaticRectangleBody when
 * the mass is infinite.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using NewtonDynamics;

namespace WPFPhysics1
{
	public class RectangleBody : Body
	{
		private double width;

		private double height;

		public double Width
		{
			get
			{
				return width;
			}
		}

		public double Height
		{
			get
			{
				return height;
			}
		}

		public RectangleBody(CCollision collision, double width, double height)
			: base(collision, null)
		{
			this.width = width;
			this.height = height;
			// The collider box is centred on the body origin, while drawing starts at the top-left
			// corner; width 2 and height 1 give an offset of (-1, -0.5).
			offset.X = -width / 2.0;
			offset.Y = -height / 2.0;
		}

		public static RectangleBody Create(CWorld world, double mass, double width, double height, double depth)
		{
			CCollisionConvexPrimitives collider = new CCollisionConvexPrimitives(world);
			collider.CreateBox(new Vector3D(width, height, depth), Matrix3D.Identity);
			RectangleBody rectangleBody = mass < double.PositiveInfinity ? new RectangleBody(collider, width, height) : new StaticRectangleBody(collider, width, height);
			InertialMatrix inertialMatrix = collider.CalculateInertialMatrix;
			// Inertia from the collider is scaled by mass, so an infinite mass gives infinite
			// values as well.
			rectangleBody.MassMatrix = new MassMatrix((float)mass, inertialMatrix.m_Inertia * mass);
			rectangleBody.CentreOfMass = inertialMatrix.m_Origin;
			collider.Release();
			return rectangleBody;
		}
	}
}
