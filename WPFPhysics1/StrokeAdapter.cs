/*
 * Turns ink strokes into polygon bodies in the inherited world. Initialize disposes all current
 * bodies, clears the collection and adds a tilted static floor. It then turns each stroke's
 * flattened outline into vertices in world units, centred on its bounds, and places the body at
 * the matching world position.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls.Primitives;
using NewtonDynamics;

namespace WPFPhysics1
{
	public class StrokeAdapter : Bodies
	{
		private StrokeCollection strokes;

		public StrokeCollection Strokes
		{
			get
			{
				return strokes;
			}
			set
			{
				strokes = value;
			}
		}

		public StrokeAdapter(double worldWidth, double worldHeight)
			: base(worldWidth, worldHeight)
		{
		}

		public void Initialize(StrokeCollection strokes, double displayWidth, double displayHeight)
		{
			// Disposes bodies directly here rather than through the deferred private Remove, then
			// empties the collection.
			foreach (CBody item in Items)
			{
				if (item != null)
				{
					item.Dispose();
				}
			}
			Clear();
			double fittedWidth = displayHeight * (worldWidth / worldHeight);
			this.strokes = strokes;
			// Because of fittedWidth, scaleX equals worldHeight/displayHeight, so both axes share
			// one scale; with a 10 by 8 world and a display height of 400, both are 0.02.
			double scaleX = worldWidth / fittedWidth;
			double scaleY = worldHeight / displayHeight;
			AddRectangle(0.0, 3.0, 10.0, 0.2, 10.0, true);
			foreach (Stroke stroke in strokes)
			{
				List<Vector> list = new List<Vector>();
				PathGeometry flattenedPathGeometry = stroke.GetGeometry().GetFlattenedPathGeometry(10.0, ToleranceType.Absolute);
				Rect bounds = flattenedPathGeometry.Bounds;
				foreach (PathFigure figure in flattenedPathGeometry.Figures)
				{
					list.Add(new Vector((figure.StartPoint.X - bounds.Left - bounds.Width / 2.0) * scaleX, (figure.StartPoint.Y - bounds.Top - bounds.Height / 2.0) * scaleY));
					// Only points from line and polyline segments are collected; other segment
					// kinds add nothing.
					foreach (PathSegment segment in figure.Segments)
					{
						LineSegment lineSegment = segment as LineSegment;
						if (lineSegment != null)
						{
							list.Add(new Vector((lineSegment.Point.X - bounds.Left - bounds.Width / 2.0) * scaleX, (lineSegment.Point.Y - bounds.Top - bounds.Height / 2.0) * scaleY));
						}
						PolyLineSegment polyLineSegment = segment as PolyLineSegment;
						if (polyLineSegment != null)
						{
							foreach (System.Windows.Point point in polyLineSegment.Points)
							{
								list.Add(new Vector((point.X - bounds.Left - bounds.Width / 2.0) * scaleX, (point.Y - bounds.Top - bounds.Height / 2.0) * scaleY));
							}
						}
					}
				}
				// Maps the bounds centre from display pixels to world coordinates with the origin
				// at the world centre; in the example above, display point (250, 200) lands at (0,
				// 0).
				AddPolygon((bounds.X + bounds.Width / 2.0) * scaleX - worldWidth / 2.0, (bounds.Y + bounds.Height / 2.0) * scaleY - worldHeight / 2.0, list.ToArray());
			}
		}
	}
}
