using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using NewtonDynamics;

namespace WPFPhysics1
{
    public class PolygonBody : Body
    {
        protected PointCollection points = new PointCollection();

        public PolygonBody(CCollision collision, Vector[] vertices) :
            base(collision)
        {
            // For rendering
            foreach (var v in vertices)
            {
                points.Add(new Point(v.X, v.Y));
            }
        }

        /// <summary>
        /// Create a cloud of vertices required to make a 3D hull out of 2D polygon.
        /// </summary>
        public static Vector3D[] CreateVertexCloud(IEnumerable<Vector> vertices, double depth)
        {
            // Each 2D vertex becomes two points at z = -depth/2 and z = +depth/2, so the hull is a
            // prism centred on z = 0. Four vertices give eight points, and no vertices give an
            // empty array.
            var list = new List<Vector3D>();
            foreach (var v in vertices)
            {
                list.Add(new Vector3D(v.X, v.Y, -depth / 2.0));
                list.Add(new Vector3D(v.X, v.Y, depth / 2.0));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Create a convex polygon body.
        /// The polygon body is created by first making a cloud of points, extended by the depth, around the polygon.
        /// </summary>
        public static PolygonBody Create(CWorld world, double mass, Vector[] vertices, double depth)
        {
            var collider = new CCollisionConvexPrimitives(world);
            var vertexCloud = CreateVertexCloud(vertices, depth);
            collider.CreateConvexHull(vertexCloud, Matrix3D.Identity);

            var body = new PolygonBody(collider, vertices);
            InertialMatrix iMatrix = collider.CalculateInertialMatrix;
            // The collider's inertia is multiplied by the mass, so mass 2 doubles every inertia
            // term.
            body.MassMatrix = new MassMatrix((float)mass, iMatrix.m_Inertia * mass);
            body.CentreOfMass = iMatrix.m_Origin;

            // Released only after the body, mass matrix and centre of mass have been set from it.
            collider.Release();

            return body;
        }

        public PointCollection Points
        {
            get { return points; }
        }

        private static Random rand = new Random();
    }
}
