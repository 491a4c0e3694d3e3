/*
 * Builds a car-shaped convex body with a vehicle joint and two tires. Create lays out a
 * seven-point outline scaled by half the width and height, extrudes it into a convex hull, and
 * constructs the body. The constructor creates a CJointVehicle on the body's World with up vector
 * (0,1,0), subscribes to its tire-update event, and adds two tires placed as fractions of the
 * width and height. Each tire-update event calls Update on every stored Tire. Dispose clears the
 * tire list, disposes the joint, and only then disposes the base body.
 */
using System;
using NewtonDynamics;
using System.Windows.Media.Media3D;
using System.Windows;
using System.Collections.ObjectModel;

namespace WPFPhysics1
{
    public class VehicleBody : PolygonBody
    {
        double tireDiameter;
        Vector tireOffset;
        CJointVehicle vehicle;
        Collection<Tire> tires = new Collection<Tire>();

        public VehicleBody(CCollision collision, double width, double height, Vector[] vertices) :
            base(collision, vertices)
        {
            tireDiameter = 0.45;
            // The offset is half the diameter in both axes, (-0.225, -0.225) here, and is passed
            // to every VehicleAddTire call.
            tireOffset = new Vector(-tireDiameter / 2, -tireDiameter / 2);

            vehicle = new CJointVehicle(World);
            vehicle.CreateVehicle(new Vector3D(0, 1, 0), this);
            vehicle.VehicleTireUpdate += vehicle_VehicleTireUpdate;

            // The tires sit near the rear and front ends at z = -0.1; width 2 and height 1 give
            // (-0.73, 0.41) and (0.72, 0.42).
            AddTire(vehicle, new Vector3D(-width * 0.365, height * 0.41, -0.1));
            AddTire(vehicle, new Vector3D(+width * 0.360, height * 0.42, -0.1));
        }

        public static VehicleBody Create(CWorld world, double mass, double width, double height, double depth)
        {
            // Create a simple "car" of a generally rectangular shape
            double halfWidth = width / 2;
            double halfHeight = height / 2;
            // With halfWidth 1 and halfHeight 0.5, the first point is (-1, 0.425) and the fifth is
            // (0.2, -0.5).
            var vertices = new Vector[]{
                new Vector(-halfWidth, halfHeight*0.85),
                new Vector(halfWidth, halfHeight),
                new Vector(halfWidth, halfHeight*0.4),
                new Vector(halfWidth*0.88, -halfHeight*0.1),
                new Vector(halfWidth*0.20, -halfHeight),
                new Vector(-halfWidth*0.75, -halfHeight),
                new Vector(-halfWidth*0.92, -halfHeight*0.35)
            };

            var collider = new CCollisionConvexPrimitives(world);
            var vertexCloud = CreateVertexCloud(vertices, depth);
            collider.CreateConvexHull(vertexCloud, Matrix3D.Identity);

            var body = new VehicleBody(collider, width, height, vertices);
            InertialMatrix iMatrix = collider.CalculateInertialMatrix;
            body.MassMatrix = new MassMatrix((float)mass, iMatrix.m_Inertia * mass);
            body.CentreOfMass = iMatrix.m_Origin;

            collider.Release();

            return body;
        }

        private void AddTire(CJointVehicle vehicle, Vector3D position)
        {
            float tireWidth = 0.3f;
            float tireRadius = (float)(tireDiameter / 2);
            float maxForce = 20.0f;
            float mass = 0.35f;
            // Worked through, force = 20 × 2 × 8 = 320, spring = 320 × 9.8 / 0.35 = 8960, and
            // damper = 2 × √8960 ≈ 189.3.
            float force = (maxForce * 2.0f) * 8.0f;
            float spring = (force * 9.8f) / mass;
            float damper = 2.0f * (float)Math.Sqrt(spring);
            var matrix4x4 = Matrix3D.Identity;
            matrix4x4.Translate(position);
            // The tire spins about the Z axis and is placed by translating an identity matrix to
            // the given position.
            var tire = vehicle.VehicleAddTire(matrix4x4, new Vector3D(0, 0, 1), maxForce, tireWidth, tireRadius, damper, spring, mass, tireOffset, 1);
            tires.Add(new Tire(tireDiameter, tire));
        }

        void vehicle_VehicleTireUpdate(object sender, CVehicleTireUpdateEventArgs e)
        {
            // Update the matrix position of the tires
            foreach (var tire in tires)
            {
                // Every Tire is refreshed on each event, whichever tire raised it.
                tire.Update();
            }
        }

        public Collection<Tire> Tires
        {
            get { return tires; }
        }
        
        /// <summary>
        /// The tire list is cleared and the joint disposed before the base body is disposed.
        /// </summary>
        public override void Dispose()
        {
            tires.Clear();
            vehicle.Dispose();
            base.Dispose();
        }
    }
}
