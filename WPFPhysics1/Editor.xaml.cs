/*
 * A drawing page whose InkCanvas shares its strokes with a StrokeAdapter held in the application
 * resource "strokes". On construction it copies any strokes the adapter already holds onto the
 * canvas. The run button stores the canvas strokes and the page's size back into the adapter, then
 * navigates to Player.xaml.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Resources;
using System.Windows.Markup;
using NewtonDynamics;
using System.Windows.Media.Media3D;

namespace WPFPhysics1
{
	public partial class Editor : Page
	{
        public Editor()
		{
			// Required to initialize variables
			InitializeComponent();

            // Strokes is read only after InitializeComponent, because inkCanvas must exist before
            // strokes are added to it.
            var strokes = Strokes;
            if (strokes != null && strokes.Strokes != null)
            {
                inkCanvas.Strokes.Add(strokes.Strokes);
            }
		}

		public void inkCanvas_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
		{
        }

		public void runButton_Click(object sender, RoutedEventArgs e)
		{
            // Save runs before Navigate, so the adapter already holds the drawn strokes when
            // navigation starts.
            Save();
            NavigationService.Navigate(new Uri("Player.xaml", UriKind.RelativeOrAbsolute));
		}

        void Save()
        {
            var strokes = Strokes;
            if (strokes != null)
            {
                strokes.Initialize(inkCanvas.Strokes,  ActualWidth, ActualHeight);
            }
        }

        protected StrokeAdapter Strokes
        {
            get
            {
                // The resource must be an ObjectDataProvider whose Data is a StrokeAdapter, or the
                // casts throw.
                return (StrokeAdapter)(((System.Windows.Data.ObjectDataProvider)Application.Current.Resources["strokes"]).Data);
            }
        }
	}
}
