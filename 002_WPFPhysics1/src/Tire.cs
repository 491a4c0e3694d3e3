/*
 * Adapts a CTire for WPF binding by computing a 2D DisplayMatrix through Body.GetDisplayMatrix. It
 * raises no change notice by itself, so callers must call Update after the tire moves.
 */
using System.Windows;
using NewtonDynamics;
using System.ComponentModel;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using Media = System.Windows.Media;

namespace WPFPhysics1
{
    public class Tire : INotifyPropertyChanged
    {
        
        private CTire tire;
        private double diameter;
        private Vector offset;

        public Tire(double diameter, CTire tire)
        {
            this.tire = tire;
            this.diameter = diameter;
            // Shifts drawing by half the diameter so the shape is centred on the tire: a diameter
            // of 40 gives an offset of (-20, -20), so an unrotated tire at x 100 is drawn from x
            // 80.
            offset = new Vector(-diameter / 2, -diameter / 2);
        }

        public double Diameter
        {
            get { return diameter; }
        }

        public void Update()
        {

            if (PropertyChanged != null)
            {

                PropertyChanged(
                    this,
                    new PropertyChangedEventArgs("DisplayMatrix"));

            }
        }

        public Media.Matrix DisplayMatrix
        {
            get
            {
                return Body.GetDisplayMatrix(tire.Matrix, offset);
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
