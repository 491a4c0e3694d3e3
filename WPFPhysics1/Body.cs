/*
 * Base for drawable bodies: joins a physics CBody to WPF binding through DisplayMatrix and gives
 * each body a text id from App. Whenever the engine sets a transform, the matrix is flattened into
 * the XY plane and a DisplayMatrix change is announced.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using NewtonDynamics;

namespace WPFPhysics1
{
	public abstract class Body : CBody, INotifyPropertyChanged
	{
		protected Brush brush;

		protected System.Windows.Vector offset;

		public string bodyid;

		public event PropertyChangedEventHandler PropertyChanged;

		public Matrix DisplayMatrix
		{
			get
			{
				return GetDisplayMatrix(base.Matrix, offset);
			}
		}

		public Brush Brush
		{
			get
			{
				return brush;
			}
		}

		public string Bodyid
		{
			get
			{
				return bodyid;
			}
		}

		public Body(CCollision collision, Brush brush) : base(collision)
		{
			this.brush = brush;
			base.SetTransform += Body_SetTransform;
			App app = Application.Current as App;
			// Requires Application.Current to be App; ids repeat only after the counter wraps.
			bodyid = app.nextBodyId();
		}

		protected static CCollisionConvexPrimitives AddConvexHullModifier(CCollisionConvexPrimitives collision, Matrix3D modifierMatrix)
		{
			CCollisionConvexPrimitives modifier = collision.CreateConvexHullModifier();
			// The original collision is released once the modifier exists, so callers hold only
			// the modifier.
			collision.Release();
			modifier.ConvexHullModifierMatrix = modifierMatrix;
			return modifier;
		}

		private void Body_SetTransform(object sender, CSetTransformEventArgs e)
		{
			// Keeps only the in-plane rotation and the X/Y offset, rounded to float, and resets Z
			// so the body stays in the plane.
			Matrix3D matrix = base.Matrix;
			base.Matrix = new Matrix3D((float)matrix.M11, (float)matrix.M12, 0.0, 0.0, (float)matrix.M21, (float)matrix.M22, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, (float)matrix.OffsetX, (float)matrix.OffsetY, 0.0, 1.0);
			OnPropertyChanged("DisplayMatrix");
		}

		/// <summary>
		/// The offset is turned with the body before its position is added, so the shape turns about the body origin.
		/// </summary>
		public static Matrix GetDisplayMatrix(Matrix3D m, System.Windows.Vector offset)
		{
			// With no rotation, position (3, 2) and offset (-1, -0.5), the translation becomes (2,
			// 1.5).
			return new Matrix(m.M11, m.M12, m.M21, m.M22, m.OffsetX + offset.X * m.M11 + offset.Y * m.M21, m.OffsetY + offset.X * m.M12 + offset.Y * m.M22);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
