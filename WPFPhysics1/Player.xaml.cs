/*
 * A page whose Bodies property reads the collection from the ObjectDataProvider stored under the
 * application resource key "strokes".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using NewtonDynamics;
using System.Windows.Controls.Primitives;

namespace WPFPhysics1
{
	public partial class Player : Page
	{
		public Player()
		{
			InitializeComponent();
		}

		public Bodies Bodies
		{
			get
			{
				return (Bodies)(Application.Current.Resources["strokes"] as System.Windows.Data.ObjectDataProvider).Data;
			}
		}
	}
}
