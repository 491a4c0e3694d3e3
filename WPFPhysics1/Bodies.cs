/*
 * Keeps the physics bodies of one CWorld in an observable collection for binding, and drives the
 * simulation. The Add methods create bodies, place each one with a rotate-then-translate matrix
 * and hook a gravity handler onto every non-static body. Update steps the world by the real time
 * since its previous call. It then disposes the bodies queued by the private Remove, which handles
 * both bodies leaving the world and removals from the UI. UI code sets BodyAction and the mouse
 * fields, then calls UIBodyAction to act on them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Media3D;
using NewtonDynamics;

namespace WPFPhysics1
{
	public class Bodies : ObservableCollection<CBody>
	{
		/// <summary>
		/// Depth along Z of dynamic bodies; static platforms use 10 instead.
		/// </summary>
		private const double depth = 5.0;

		private CWorld world = new CWorld();

		private DateTime? lastUpdate;

		protected double worldWidth;

		protected double worldHeight;

		/// <summary>
		/// Rows are indexed by (int)BodyType, and DropObjects reads column 0 as the number of
		/// bodies to drop.
		/// </summary>
		public int[,] BodyCountSliderData;

		public BodyActionType BodyAction;

		public string mouseDownBodyId = string.Empty;

		public string mouseWheelBodyId = string.Empty;

		public Point mouseCurrentLocation;

		public Point mouseLocationAtClick;

		public Point mouseLocationAtClickRelativeToObject;

		public int mouseWheelDelta;

		/// <summary>
		/// Bodies taken out of the collection but not yet disposed; Update disposes them and clears
		/// this list after the world step.
		/// </summary>
		private Collection<CBody> removed = new Collection<CBody>();

		public double WorldWidth
		{
			get
			{
				return worldWidth;
			}
		}

		public double WorldHeight
		{
			get
			{
				return worldHeight;
			}
		}

		public Bodies(double worldWidth, double worldHeight)
		{
			this.worldWidth = worldWidth;
			this.worldHeight = worldHeight;
			// The world box is centred on the origin and spans the given width and height, with Z
			// from -2 to 2.
			world.SetSize(new Vector3D(-worldWidth / 2.0, -worldHeight / 2.0, -2.0), new Vector3D(worldWidth / 2.0, worldHeight / 2.0, 2.0));
			world.BodyLeaveWorld += world_BodyLeaveWorld;
			BodyCountSliderData = new int[4, 3];
			BodyCountSliderData[3, 1] = 4;
			BodyCountSliderData[3, 2] = 1;
			BodyCountSliderData[3, 0] = 1;
			BodyCountSliderData[0, 1] = 10;
			BodyCountSliderData[0, 2] = 1;
			BodyCountSliderData[0, 0] = 5;
			BodyCountSliderData[1, 1] = 10;
			BodyCountSliderData[1, 2] = 1;
			BodyCountSliderData[1, 0] = 5;
			BodyCountSliderData[2, 1] = 10;
			BodyCountSliderData[2, 2] = 1;
			BodyCountSliderData[2, 0] = 5;
		}

		private void world_BodyLeaveWorld(object sender, CBodyLeaveWorldEventArgs e)
		{
			if (e.Body != null)
			{
				Remove(e.Body);
			}
		}

		public void SetPlatforms()
		{
			Collection<Body> collection = new Collection<Body>();
			foreach (Body body in this)
			{
				if (body is StaticRectangleBody)
				{
					collection.Add(body);
				}
			}
			// Old platforms are gathered first because removing them while enumerating this
			// collection would throw.
			foreach (StaticRectangleBody platform in collection)
			{
				Remove(platform);
			}
			Random random = new Random();
			AddRectangle(-2.0, -1.0, 7.0, 0.15f, 15.0, true);
			// Adds ten random platforms: x from -4.5 to 4.5, y from -2 to 4, width from 1 to 4 and
			// tilt from -30 to 30 degrees.
			for (int i = 0; i < 10; i++)
			{
				AddRectangle(-4.5 + random.NextDouble() * 9.0, -2.0 + random.NextDouble() * 6.0, 1.0 + random.NextDouble() * 3.0, 0.15f, random.NextDouble() * 60.0 - 30.0, true);
			}
		}

		public void DropObjects(BodyType type)
		{
			Random random = new Random();
			int count = BodyCountSliderData[(int)type, 0];
			for (int i = 0; i < count; i++)
			{
				// Spreads the bodies evenly from x = -4.5; with a count of 5 they start at -4.5,
				// -2.7, -0.9, 0.9 and 2.7.
				double x = -4.5 + 9.0 * ((double)i / count);
				double y = -4.0;
				switch (type)
				{
				case BodyType.Rectangle:
					AddRectangle(x, y, 0.4, 0.4, random.NextDouble() * 90.0, false);
					break;
				case BodyType.Ellipse:
					AddEllipse(x, y, 0.4, 0.35, random.NextDouble() * 90.0);
					break;
				case BodyType.Polygon:
				{
					Vector[] vertices = new Vector[3]
					{
						new Vector(0.0, 0.2),
						new Vector(-0.2, -0.2),
						new Vector(0.2, -0.2)
					};
					AddPolygon(x, y, vertices);
					break;
				}
				case BodyType.Car:
					AddCar(x, y, 2.0, 0.75);
					break;
				}
			}
		}

		public void AddRectangle(double x, double y, double width, double height, double angle, bool isStatic)
		{
			// Infinite mass makes RectangleBody.Create return a StaticRectangleBody, which gets no
			// gravity handler below.
			RectangleBody rectangleBody = RectangleBody.Create(world, isStatic ? double.PositiveInfinity : 1.0, width, height, isStatic ? 10.0 : depth);
			Matrix3D matrix = Matrix3D.Identity;
			// Rotation comes first, so the body turns about its own origin before it is moved to
			// (x, y); the angle is in degrees.
			matrix.Rotate(new Quaternion(new Vector3D(0.0, 0.0, 1.0), angle));
			matrix.Translate(new Vector3D(x, y, 0.0));
			rectangleBody.Matrix = matrix;
			if (!isStatic)
			{
				rectangleBody.ApplyForceAndTorque += body_ApplyForceAndTorque;
			}
			Add(rectangleBody);
		}

		public void AddEllipse(double x, double y, double width, double height, double angle)
		{
			EllipseBody ellipseBody = EllipseBody.Create(world, 1.0, width, height, depth);
			Matrix3D matrix = Matrix3D.Identity;
			matrix.Rotate(new Quaternion(new Vector3D(0.0, 0.0, 1.0), angle));
			matrix.Translate(new Vector3D(x, y, 0.0));
			ellipseBody.Matrix = matrix;
			ellipseBody.ApplyForceAndTorque += body_ApplyForceAndTorque;
			Add(ellipseBody);
		}

		public void AddPolygon(double x, double y, Vector[] vertices)
		{
			PolygonBody polygonBody = PolygonBody.Create(world, 1.0, vertices, depth);
			Matrix3D matrix = Matrix3D.Identity;
			matrix.Translate(new Vector3D(x, y, 0.0));
			polygonBody.Matrix = matrix;
			polygonBody.ApplyForceAndTorque += body_ApplyForceAndTorque;
			Add(polygonBody);
		}

		public void AddCar(double x, double y, double width, double height)
		{
			VehicleBody vehicleBody = VehicleBody.Create(world, 1500.0, width, height, depth);
			Matrix3D matrix = Matrix3D.Identity;
			matrix.Translate(new Vector3D(x, y, 0.0));
			vehicleBody.Matrix = matrix;
			vehicleBody.ApplyForceAndTorque += body_ApplyForceAndTorque;
			Add(vehicleBody);
		}

		private void body_ApplyForceAndTorque(object sender, CApplyForceAndTorqueEventArgs e)
		{
			CBody body = (CBody)sender;
			// Gravity pulls toward positive Y, so bodies dropped at y = -4 fall toward the
			// platforms.
			body.AddForce(new Vector3D(0.0, 9.8f * body.MassMatrix.m_Mass, 0.0));
		}

		/// <summary>
		/// Hides the base Remove so that a body removed twice, for example by leaving the world and
		/// then by the UI, is queued for disposal only once.
		/// </summary>
		private new void Remove(CBody body)
		{
			if (!removed.Contains(body))
			{
				base.Remove(body);
				removed.Add(body);
			}
		}

		public void Update()
		{
			DateTime now = DateTime.Now;
			// The first call steps by zero seconds, since there is no earlier time yet.
			world.Update(lastUpdate.HasValue ? ((float)(now - lastUpdate.Value).TotalSeconds) : 0f);
			if (removed.Count > 0)
			{
				foreach (CBody item in removed)
				{
					item.Dispose();
				}
				removed.Clear();
			}
			lastUpdate = now;
		}

		public void AddImpulseToBodyId(string BodyIdToFind, Vector3D ForceVector, Vector3D PositionVector)
		{
			foreach (Body body in this)
			{
				if (body.bodyid == BodyIdToFind)
				{
					body.AddImpulse(ForceVector, PositionVector);
					break;
				}
			}
		}

		private Body FindBodyId(string BodyIdToFind)
		{
			foreach (Body body in this)
			{
				if (body.bodyid == BodyIdToFind)
				{
					return body;
				}
			}
			return null;
		}

		/// <summary>
		/// Carries out the pending BodyAction. The mouse locations are pixels of the main window.
		/// </summary>
		public void UIBodyAction()
		{
			// Converts window pixels to world units using height alone; with worldHeight 10 and a
			// 500-pixel window, a 50-pixel drag becomes 1 unit.
			double scale = worldHeight / Application.Current.MainWindow.ActualHeight;
			Vector move = (mouseCurrentLocation - mouseLocationAtClick) * scale;
			Vector3D moveVector = new Vector3D(move.X, move.Y, 0.0);
			switch (BodyAction)
			{
			case BodyActionType.remove:
				DisposeBodyId(mouseDownBodyId);
				BodyAction = BodyActionType.none;
				break;
			case BodyActionType.addimpulse:
			{
				Body body = FindBodyId(mouseDownBodyId);
				if (body != null)
				{
					// The clicked point, from the shape's own coordinates into the world's.
					Point point = body.DisplayMatrix.Transform(mouseLocationAtClickRelativeToObject);
					AddImpulseToBodyId(mouseDownBodyId, moveVector, new Vector3D(point.X, point.Y, 0.0));
				}
				BodyAction = BodyActionType.none;
				break;
			}
			case BodyActionType.dragstart:
			{
				Body body = FindBodyId(mouseDownBodyId);
				if (body != null)
				{
					Matrix3D matrix = body.Matrix;
					matrix.OffsetX += move.X;
					matrix.OffsetY += move.Y;
					body.Matrix = matrix;
					body.AddImpulse(moveVector, new Vector3D(matrix.OffsetX, matrix.OffsetY, 0.0));
				}
				// Resetting the click point makes the next call move the body only by the mouse
				// movement since this call; the action stays dragstart until dragstop.
				mouseLocationAtClick = mouseCurrentLocation;
				break;
			}
			case BodyActionType.dragstop:
				BodyAction = BodyActionType.none;
				break;
			case BodyActionType.rotate:
			{
				// Each call turns the body again by mouseWheelDelta degrees, until rotatestop
				// clears the action.
				Body body = FindBodyId(mouseWheelBodyId);
				if (body != null)
				{
					// Rotating before the body's own matrix turns it about its position.
					Matrix3D rotation = Matrix3D.Identity;
					rotation.Rotate(new Quaternion(new Vector3D(0.0, 0.0, 1.0), mouseWheelDelta));
					body.Matrix = rotation * body.Matrix;
				}
				break;
			}
			case BodyActionType.rotatestop:
				BodyAction = BodyActionType.none;
				mouseWheelBodyId = string.Empty;
				break;
			}
		}

		/// <summary>
		/// Goes through the private Remove, so the body is disposed at the next Update rather than
		/// here.
		/// </summary>
		public void DisposeBodyId(string BodyIdToFind)
		{
			foreach (Body body in this)
			{
				if (body.bodyid == BodyIdToFind)
				{
					Remove(body);
					break;
				}
			}
		}
	}
}
