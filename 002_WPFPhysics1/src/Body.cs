/*
 * Wraps a physics body so WPF can bind to it in a flat 2D view. The constructor hooks the engine's
 * SetTransform event and takes an id from the running App. Each time the engine moves the body,
 * the handler forces the matrix back into the XY plane and raises PropertyChanged for
 * DisplayMatrix. Bindings then read DisplayMatrix as a 2D Media.Matrix shifted by the subclass's
 * offset.
 */
using System;
using NewtonDynamics;
using System.Windows;
using System.ComponentModel;
using Media = System.Windows.Media;
using Media3D = System.Windows.Media.Media3D;

namespace WPFPhysics1 {
    public abstract class Body : CBody, INotifyPropertyChanged {

        protected Media.Brush brush;
        protected Vector offset;
        public String bodyid;


        public Body(CCollision collision, System.Windows.Media.Brush brush)
            : base(collision) {
            this.brush = brush;

            // Without this handler, DisplayMatrix bindings would never refresh, because nothing
            // else in this class raises the change notice.
            SetTransform += new EventHandler<CSetTransformEventArgs>(Body_SetTransform);
            
            // Application.Current must be an App; otherwise app is null and the nextBodyId call
            // throws.
            App app = System.Windows.Application.Current as App;
            bodyid = app.nextBodyId();
        }

        protected static CCollisionConvexPrimitives AddConvexHullModifier(CCollisionConvexPrimitives collision, Media3D.Matrix3D modifierMatrix) {
            CCollisionConvexPrimitives modifier = collision.CreateConvexHullModifier();
            // The passed collision is released once the modifier exists, so callers must keep only
            // the returned modifier.
            collision.Release();
            modifier.ConvexHullModifierMatrix = modifierMatrix;

            return modifier;
        }
        
        private void Body_SetTransform(object sender, CSetTransformEventArgs e)
        {
            // The rebuilt matrix zeroes the Z row and column and puts 1 on the Z diagonal, keeping
            // only XY rotation and translation; the float casts round each kept value to single
            // precision.
            var m = (Media3D.Matrix3D) Matrix;
            Matrix = new Media3D.Matrix3D((float)m.M11, (float)m.M12, 0, 0,
                                   (float)m.M21, (float)m.M22, 0, 0,
                                   0, 0, 1, 0,
                                   (float)m.OffsetX, (float)m.OffsetY, 0, 1);
            OnPropertyChanged("DisplayMatrix");
        }

        
        /// <summary>
        /// 3次元の行列を2次元の表示用行列に変換する
        ///             M11 M12 0
        ///             M21 M22 0
        ///             OffsetX + offset.X*M11 + offset.Y*M21  OffsetY + offset.X*M12 + offset.Y*M22  1
        /// </summary>
        public static Media.Matrix GetDisplayMatrix(Media3D.Matrix3D m, Vector offset) {
            // With OffsetX 100, offset.X -20 and no rotation the shape is drawn at x 80.
            return new Media.Matrix(m.M11, m.M12, m.M21, m.M22, m.OffsetX + offset.X * m.M11 + offset.Y * m.M21, m.OffsetY + offset.X * m.M12 + offset.Y * m.M22);
        }
        

        public Media.Matrix DisplayMatrix {
            get {
                return GetDisplayMatrix(Matrix , offset);
            }
        }

       
        public Media.Brush Brush {
            get { return brush; }
        }
        public String Bodyid
        {
            get { return bodyid; }
        }

        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName));

            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
