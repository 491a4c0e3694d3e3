/*
 * Builds an elliptical physics body from a cylinder collision of radius 0.5 and the given depth.
 * The cylinder is rotated 90 degrees about Y, then scaled by width and height so its unit diameter
 * becomes width by height. The scaled shape goes through a convex-hull modifier. The body's mass
 * and centre of mass come from the resulting collision's inertial matrix.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using NewtonDynamics;

namespace WPFPhysics1
{
    public class EllipseBody : Body
    {
        double width;
        double height;

        public EllipseBody(CCollision collision, double width, double height) :
            base(collision, null)
        {
            this.width = width;
            this.height = height;
            // For rendering
            offset.X = -width / 2.0;
            // Shifting the render offset by half the size centres a width×height drawing on the
            // body's origin; for example, width 2 and height 1 give an offset of (-1, -0.5).
            offset.Y = -height / 2.0;
        }

        public static EllipseBody Create(CWorld world, double mass, double width, double height, double depth)
        {
            var collider = new CCollisionConvexPrimitives(world);
            // A radius of 0.5 means a diameter of 1, so the scale applied later maps that diameter
            // directly to width and height.
            collider.CreateCylinder(0.5f, (float)depth, Matrix3D.Identity);
            Matrix3D m = Matrix3D.Identity;
            m.Rotate(new Quaternion(new Vector3D(0, 1, 0), 90));
            // Scaling comes after the rotation in the matrix, so X and Y stretch the rotated
            // shape; width 2 and height 1 give a 2×1 ellipse, with depth unscaled.
            m.Scale(new Vector3D(width, height, 1));
            // The modifier returns a new collider that replaces the local one, and all later steps
            // use the replacement.
            collider = AddConvexHullModifier(collider, m);

            var body = new EllipseBody(collider, width, height);
            InertialMatrix iMatrix = collider.CalculateInertialMatrix;
            body.MassMatrix = new MassMatrix((float)mass, iMatrix.m_Inertia * mass);
            body.CentreOfMass = iMatrix.m_Origin;

            collider.Release();

            return body;
        }

        public double Width
        {
            get { return width; }
        }
        public double Height
        {
            get { return height; }
        }
    }
}
