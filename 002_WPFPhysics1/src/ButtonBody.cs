/*
 * Builds a box-shaped physics body that also carries a text label. Create makes a box collision of
 * the given width, height and depth, wraps it in a ButtonBody, and sets the mass and centre of
 * mass from the collision's inertial matrix. It then calls Release on the local collider once the
 * body has been built from it.
 */
using NewtonDynamics;
using System.Windows;
using System.Windows.Media.Media3D;

namespace WPFPhysics1
{
    public class ButtonBody : RectangleBody
    {
        protected string text;

        public ButtonBody(CCollision collision, double width, double height, string text):
            base(collision, width, height)
        {
            this.text = text;
        }

        public static new ButtonBody Create(CWorld world, double mass, double width, double height, double depth, string text)
        {
            var collider = new CCollisionConvexPrimitives(world);
            collider.CreateBox(new Vector3D(width, height, depth), System.Windows.Media.Media3D.Matrix3D.Identity);

            var body = new ButtonBody(collider, width, height, text);
            InertialMatrix iMatrix = collider.CalculateInertialMatrix;
            // The collision's inertia is multiplied by the requested mass and paired with that
            // mass. The centre of mass comes from the same inertial matrix.
            body.MassMatrix = new MassMatrix((float)mass, iMatrix.m_Inertia * mass);
            body.CentreOfMass = iMatrix.m_Origin;

            collider.Release();

            return body;
        }

        public string Text
        {
            get { return text; }
        }
    }
}
