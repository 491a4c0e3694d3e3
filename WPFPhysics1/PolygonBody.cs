/*
 * A body shaped as a prism extruded from a 2D outline, exposing that outline as Points for
 * drawing. Create builds the collision hull from the extruded vertices, sets the mass and centre
 * of mass, and then releases the collider.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using NewtonDynamics;

namespace WPFPhysics1
{
	public class PolygonBody : Body
	{
		protected PointCollection points = new PointCollection();

		public PointCollection Points
		{
			get
			{
				return points;
			}
		}

		public PolygonBody(CCollision collision, System.Windows.Vector[] vertices)
			: base(collision, null)
		{
			// Points stay in body coordinates; the offset is left at zero, so the drawing origin
			// is the body origin.
			foreach (System.Windows.Vector vector in vertices)
			{
				points.Add(new System.Windows.Point(vector.X, vector.Y));
			}
		}

		public static Vector3D[] CreateVertexCloud(IEnumerable<System.Windows.Vector> vertices, double depth)
		{
			List<Vector3D> list = new List<Vector3D>();
			foreach (System.Windows.Vector vertex in vertices)
			{
				// Each vertex appears twice, at -depth/2 and +depth/2, so a triangle gives six
				// points.
				list.Add(new Vector3D(vertex.X, vertex.Y, (0.0 - depth) / 2.0));
				list.Add(new Vector3D(vertex.X, vertex.Y, depth / 2.0));
			}
			return list.ToArray();
		}

		public static PolygonBody Create(CWorld world, double mass, System.Windows.Vector[] vertices, double depth)
		{
			CCollisionConvexPrimitives collider = new CCollisionConvexPrimitives(world);
			// The shape is a convex hull, so a concave outline collides as its hull.
			collider.CreateConvexHull(CreateVertexCloud(vertices, depth), Matrix3D.Identity);
			PolygonBody polygonBody = new PolygonBody(collider, vertices);
			InertialMatrix inertialMatrix = collider.CalculateInertialMatrix;
			polygonBody.MassMatrix = new MassMatrix((float)mass, inertialMatrix.m_Inertia * mass);
			polygonBody.CentreOfMass = inertialMatrix.m_Origin;
			collider.Release();
			return polygonBody;
		}
	}
}
