/*
 * Exposes a CTire for drawing: DisplayMatrix places a circle of the given diameter so that its
 * centre follows the tire. Nothing else raises the change, so Update must be called for bindings
 * to refresh.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using NewtonDynamics;
using System.ComponentModel;

namespace WPFPhysics1
{
	public class Tire : INotifyPropertyChanged
	{
		private CTire tire;

		private double diameter;

		private Vector offset;

		public event PropertyChangedEventHandler PropertyChanged;

		public double Diameter
		{
			get
			{
				return diameter;
			}
		}

		public Matrix DisplayMatrix
		{
			get
			{
				return Body.GetDisplayMatrix(tire.Matrix, offset);
			}
		}

		public Tire(double diameter, CTire tire)
		{
			this.tire = tire;
			this.diameter = diameter;
			offset = new Vector(-diameter / 2.0, -diameter / 2.0);
		}

		public void Update()
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs("DisplayMatrix"));
			}
		}
	}
}
