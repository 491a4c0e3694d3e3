/*
 * Page whose Bodies property reads the shared collection from the application resource "strokes",
 * which must be an ObjectDataProvider whose Data is a Bodies instance, or the getter throws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace WPFPhysics1 {
    public partial class Player : Page {

        #region Constructor
        public Player() {
            InitializeComponent();
        }
        #endregion
        #region get Bodies
        public Bodies Bodies
        {
            get
            {
                return (Bodies)((Application.Current.Resources["strokes"]) as ObjectDataProvider).Data;
                
            }
        }
        #endregion
    }
}
