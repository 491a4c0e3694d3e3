/*
 * A RectangleBody that also carries label text. Create builds a box collider and scales the
 * collider's inertia by mass. It releases the collider once the body holds it. Unlike
 * RectangleBody.Create, it never returns a static subclass.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using NewtonDynamics;

namespace WPFPhysics1
{
	public class ButtonBody : RectangleBody
	{
		protected string text;

		public string Text
		{
			get
			{
				return text;
			}
		}

		public ButtonBody(CCollision collision, double width, double height, string text)
			: base(collision, width, height)
		{
			this.text = text;
		}

		public static ButtonBody Create(CWorld world, double mass, double width, double height, double depth, string text)
		{
			CCollisionConvexPrimitives collider = new CCollisionConvexPrimitives(world);
			collider.CreateBox(new Vector3D(width, height, depth), Matrix3D.Identity);
			ButtonBody buttonBody = new ButtonBody(collider, width, height, text);
			InertialMatrix inertialMatrix = collider.CalculateInertialMatrix;
			buttonBody.MassMatrix = new MassMatrix((float)mass, inertialMatrix.m_Inertia * mass);
			buttonBody.CentreOfMass = inertialMatrix.m_Origin;
			collider.Release();
			return buttonBody;
		}
	}
}
