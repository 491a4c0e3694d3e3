// A plain stand-in for the NewtonDynamics .NET wrapper of the physics engine, which can't be had
// here. It holds only the members WPFPhysics1 calls. A world moves its bodies under the forces and
// impulses the program gives them; there are no collisions and no turning, and the vehicles' tires
// only follow their bodies.
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace NewtonDynamics
{
	public class CWorld
	{
		internal List<CBody> bodies = new List<CBody>();

		internal List<CJointVehicle> vehicles = new List<CJointVehicle>();

		private Rect3D size;

		public event EventHandler<CBodyLeaveWorldEventArgs> BodyLeaveWorld;

		public void SetSize(Vector3D min, Vector3D max)
		{
			size = new Rect3D((Point3D)min, (Size3D)(max - min));
		}

		/// <summary>
		/// Handlers may remove bodies and vehicles, so copies of the lists are walked.
		/// </summary>
		public void Update(float timestep)
		{
			foreach (CBody body in bodies.ToArray())
			{
				if (!float.IsInfinity(body.MassMatrix.m_Mass))
				{
					body.Step(timestep);
				}
			}
			foreach (CBody body in bodies.ToArray())
			{
				Matrix3D matrix = body.Matrix;
				if (!size.Contains(new Point3D(matrix.OffsetX, matrix.OffsetY, matrix.OffsetZ)) && BodyLeaveWorld != null)
				{
					BodyLeaveWorld(this, new CBodyLeaveWorldEventArgs(body));
				}
			}
			foreach (CJointVehicle vehicle in vehicles.ToArray())
			{
				vehicle.Update();
			}
		}
	}

	public class CBodyLeaveWorldEventArgs : EventArgs
	{
		public CBody Body { get; private set; }

		public CBodyLeaveWorldEventArgs(CBody body)
		{
			Body = body;
		}
	}

	public class CSetTransformEventArgs : EventArgs
	{
	}

	public class CApplyForceAndTorqueEventArgs : EventArgs
	{
	}

	public class CVehicleTireUpdateEventArgs : EventArgs
	{
	}

	public struct InertialMatrix
	{
		public Vector3D m_Inertia;

		public Vector3D m_Origin;
	}

	public struct MassMatrix
	{
		public float m_Mass;

		public Vector3D m_Inertia;

		public MassMatrix(float mass, Vector3D inertia)
		{
			m_Mass = mass;
			m_Inertia = inertia;
		}
	}

	/// <summary>
	/// A shape, kept as the points of its hull.
	/// </summary>
	public class CCollision
	{
		internal CWorld world;

		internal Point3D[] points = new Point3D[0];

		public Matrix3D ConvexHullModifierMatrix { get; set; } = Matrix3D.Identity;

		internal CCollision(CWorld world)
		{
			this.world = world;
		}

		/// <summary>
		/// The modifier has this shape's points, seen through its ConvexHullModifierMatrix.
		/// </summary>
		public CCollisionConvexPrimitives CreateConvexHullModifier()
		{
			CCollisionConvexPrimitives modifier = new CCollisionConvexPrimitives(world);
			modifier.points = points;
			return modifier;
		}

		/// <summary>
		/// Nothing is held outside managed memory, so there is nothing to free.
		/// </summary>
		public void Release()
		{
		}
	}

	public class CCollisionConvexPrimitives : CCollision
	{
		public CCollisionConvexPrimitives(CWorld world)
			: base(world)
		{
		}

		/// <summary>
		/// The box inertia per unit mass of the shape's extent, and the extent's centre.
		/// </summary>
		public InertialMatrix CalculateInertialMatrix
		{
			get
			{
				Rect3D extent = Rect3D.Empty;
				foreach (Point3D point in points)
				{
					extent.Union(ConvexHullModifierMatrix.Transform(point));
				}
				double x = extent.SizeX * extent.SizeX, y = extent.SizeY * extent.SizeY, z = extent.SizeZ * extent.SizeZ;
				InertialMatrix inertialMatrix;
				inertialMatrix.m_Inertia = new Vector3D((y + z) / 12.0, (x + z) / 12.0, (x + y) / 12.0);
				inertialMatrix.m_Origin = new Vector3D(extent.X + extent.SizeX / 2.0, extent.Y + extent.SizeY / 2.0, extent.Z + extent.SizeZ / 2.0);
				return inertialMatrix;
			}
		}

		public void CreateBox(Vector3D size, Matrix3D offsetMatrix)
		{
			SetCorners(size.X / 2.0, size.Y / 2.0, size.Z / 2.0, offsetMatrix);
		}

		public void CreateConvexHull(Vector3D[] vertices, Matrix3D offsetMatrix)
		{
			points = new Point3D[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				points[i] = offsetMatrix.Transform((Point3D)vertices[i]);
			}
		}

		/// <summary>
		/// The cylinder's axis is X.
		/// </summary>
		public void CreateCylinder(float radius, float height, Matrix3D offsetMatrix)
		{
			SetCorners(height / 2.0, radius, radius, offsetMatrix);
		}

		private void SetCorners(double x, double y, double z, Matrix3D offsetMatrix)
		{
			points = new Point3D[8];
			for (int i = 0; i < 8; i++)
			{
				points[i] = offsetMatrix.Transform(new Point3D((i & 1) == 0 ? -x : x, (i & 2) == 0 ? -y : y, (i & 4) == 0 ? -z : z));
			}
		}
	}

	public class CBody : IDisposable
	{
		private Vector3D velocity;

		private Vector3D force;

		public CWorld World { get; private set; }

		public Matrix3D Matrix { get; set; } = Matrix3D.Identity;

		public MassMatrix MassMatrix { get; set; }

		public Vector3D CentreOfMass { get; set; }

		public event EventHandler<CSetTransformEventArgs> SetTransform;

		public event EventHandler<CApplyForceAndTorqueEventArgs> ApplyForceAndTorque;

		public CBody(CCollision collision)
		{
			World = collision.world;
			World.bodies.Add(this);
		}

		/// <summary>
		/// Only valid inside ApplyForceAndTorque; the forces are cleared after each step.
		/// </summary>
		public void AddForce(Vector3D force)
		{
			this.force += force;
		}

		/// <summary>
		/// Without turning, the point does not matter.
		/// </summary>
		public void AddImpulse(Vector3D deltaVelocity, Vector3D point)
		{
			velocity += deltaVelocity;
		}

		internal void Step(float timestep)
		{
			if (ApplyForceAndTorque != null)
			{
				ApplyForceAndTorque(this, new CApplyForceAndTorqueEventArgs());
			}
			velocity += force / MassMatrix.m_Mass * timestep;
			Matrix3D matrix = Matrix;
			matrix.OffsetX += velocity.X * timestep;
			matrix.OffsetY += velocity.Y * timestep;
			matrix.OffsetZ += velocity.Z * timestep;
			Matrix = matrix;
			force = new Vector3D();
			if (SetTransform != null)
			{
				SetTransform(this, new CSetTransformEventArgs());
			}
		}

		public virtual void Dispose()
		{
			World.bodies.Remove(this);
		}
	}

	public class CJointVehicle : IDisposable
	{
		private CWorld world;

		private CBody body;

		public event EventHandler<CVehicleTireUpdateEventArgs> VehicleTireUpdate;

		public CJointVehicle(CWorld world)
		{
			this.world = world;
			world.vehicles.Add(this);
		}

		public void CreateVehicle(Vector3D up, CBody body)
		{
			this.body = body;
		}

		public CTire VehicleAddTire(Matrix3D localMatrix, Vector3D pin, float maxForce, float width, float radius, float damper, float spring, float mass, object userData, int collisionId)
		{
			return new CTire(localMatrix, body);
		}

		internal void Update()
		{
			if (VehicleTireUpdate != null)
			{
				VehicleTireUpdate(this, new CVehicleTireUpdateEventArgs());
			}
		}

		public void Dispose()
		{
			world.vehicles.Remove(this);
		}
	}

	public class CTire
	{
		private Matrix3D localMatrix;

		private CBody body;

		public Matrix3D Matrix
		{
			get
			{
				return localMatrix * body.Matrix;
			}
		}

		internal CTire(Matrix3D localMatrix, CBody body)
		{
			this.localMatrix = localMatrix;
			this.body = body;
		}
	}
}
