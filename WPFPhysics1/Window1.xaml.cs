/*
 * Wires the main window's buttons and window-wide mouse events to a shared Bodies instance that
 * every handler fetches from the "bodies" ObjectDataProvider resource. At startup it sets the
 * platforms and drops ellipses. Shape buttons drop bodies of that type, and the mouse wheel over a
 * button changes a per-shape count that a single shared slider shows on hover. The window-level
 * handlers continue actions that World starts on a shape. They keep a right-drag or a
 * middle-button rotation running after the pointer has left the shape, by setting BodyAction and
 * calling UIBodyAction.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Navigation;

namespace WPFPhysics1
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {

        public Window1()
        {
            InitializeComponent();
            // The constructor uses the resource without a null check, so it relies on "bodies"
            // holding a Bodies instance.
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            bodies.SetPlatforms();
            bodies.DropObjects(BodyType.Ellipse);
        }
        protected void Drop_Click(object sender, RoutedEventArgs e)
        {
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            Button obj = sender as Button;
            // The "is" tests are false for null, so a missing provider result or a non-button
            // sender skips the handler.
            if (bodies is Bodies && obj is Button)
            {
                // The sender's x:Name picks the action, and a button with any other name does
                // nothing.
                switch (obj.Name)
                {
                    case "rectangle":
                        bodies.DropObjects(BodyType.Rectangle);
                        break;
                    case "ellipse":
                        bodies.DropObjects(BodyType.Ellipse);
                        break;
                    case "polygon":
                        bodies.DropObjects(BodyType.Polygon);
                        break;
                    case "car":
                        bodies.DropObjects(BodyType.Car);
                        break;
                    case "platforms":
                        bodies.SetPlatforms();
                        break;
                    // The editor opens in its own window, and this window keeps running.
                    case "editor":
                        // The editor's page navigates on to the player, so it needs a NavigationWindow.
                        new NavigationWindow { Source = new Uri("Editor.xaml", UriKind.Relative) }.Show();
                        break;
                }
            }
        }
        private void Drop_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            Button obj = sender as Button;
            // shapeId is the row in BodyCountSliderData: 0 rectangle, 1 ellipse, 2 polygon, 3 car.
            int shapeId = 0;
            // The Delta != 0 test matters because the step below divides by Delta, and integer
            // division by zero would throw.
            if (bodies is Bodies && obj is Button && e.Delta != 0)
            {
                switch (obj.Name)
                {
                    case "rectangle":
                        shapeId = 0;
                        break;
                    case "ellipse":
                        shapeId = 1;
                        break;
                    case "polygon":
                        shapeId = 2;
                        break;
                    case "car":
                        shapeId = 3;
                        break;
                    // Buttons without a per-shape count, such as platforms or editor, leave the
                    // slider alone.
                    default:
                        return;
                }
                // Abs(Delta)/Delta is integer division and reduces any wheel notch to one step,
                // for example 120/120 = 1 and 120/-120 = -1.
                double newLevel = objectcountslider.Value + System.Math.Abs(e.Delta) / e.Delta;
                // These two lines clamp the result into the slider's selection range. For example,
                // with Value 10, SelectionEnd 10 and a wheel-up step, 11 clamps back to 10.
                newLevel = System.Math.Max(newLevel,objectcountslider.SelectionStart);
                newLevel = System.Math.Min(newLevel,objectcountslider.SelectionEnd);
                objectcountslider.Value = (int)newLevel;
                // Writing back to column 0 keeps the new count for this shape, so the next
                // MouseEnter on the same button shows it again.
                bodies.BodyCountSliderData[shapeId, 0] = (int)newLevel;
            }
        }

        private void Drop_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            Button obj = sender as Button;
            int shapeId = 0;
            if (bodies is Bodies && obj is Button)
            {
                switch (obj.Name)
                {
                    case "rectangle":
                        shapeId = 0;
                        break;
                    case "ellipse":
                        shapeId = 1;
                        break;
                    case "polygon":
                        shapeId = 2;
                        break;
                    case "car":
                        shapeId = 3;
                        break;
                    default:
                        return;
                }
                // One slider serves every shape button, so each hover reloads its value and range
                // from that shape's row: column 0 is the value, 1 the upper bound and 2 the lower
                // bound.
                this.objectcountslider .Visibility = Visibility.Visible;
                this.objectcountslider.IsSelectionRangeEnabled = true;
                this.objectcountslider.Value = bodies.BodyCountSliderData[shapeId, 0];
                this.objectcountslider.SelectionEnd = bodies.BodyCountSliderData[shapeId, 1];
                this.objectcountslider.SelectionStart = bodies.BodyCountSliderData[shapeId, 2];
                this.objectcountslider.Background = Brushes.Aqua;
            }
        }

        /// <summary>
        /// The slider is hidden again when the pointer leaves, so it only appears while a shape
        /// button is hovered.
        /// </summary>
        private void Drop_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.objectcountslider.Background = Brushes.PaleGoldenrod;
            this.objectcountslider.Visibility = Visibility.Hidden;
        }

        private void myWindowMouseMoveHandler(object sender, MouseEventArgs e)
        {
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            // Only an active right-drag follows the pointer here, so moves over empty space still
            // update the dragged body.
            if (bodies.BodyAction == BodyActionType.dragstart)
            {
                // The position is taken relative to the main window, the same reference World
                // uses, so both handlers feed Bodies comparable coordinates.
                bodies.mouseCurrentLocation = e.GetPosition(Application.Current.MainWindow);
                bodies.UIBodyAction();
            }
        }

        private void myWindowWheelHandler(object sender, MouseWheelEventArgs e)
        {
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            if (bodies.BodyAction == BodyActionType.rotate)
            {
                // The wheel is reduced to a fixed step of plus or minus 5, for example Delta -120
                // gives -1 * 5 = -5.
                bodies.mouseWheelDelta = System.Math.Abs(e.Delta)/e.Delta * 5;
                bodies.UIBodyAction();
            }
        }
        //Window wide mouse down handler for detecting a middle button down add rotation.
        private void myWindowMouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            // A middle click toggles rotation only after World has chosen a body on a middle
            // press, which leaves mouseWheelBodyId non-empty.
            if (e.ChangedButton == MouseButton.Middle && bodies.mouseWheelBodyId != string.Empty)
            {
                if (bodies.BodyAction == BodyActionType.rotate)
                {//stop rotating
                    bodies.BodyAction = BodyActionType.rotatestop;
                    bodies.UIBodyAction();
                }
                else
                {//start rotating..
                    // Starting only sets the state, and the wheel handler then applies each
                    // rotation step.
                    bodies.BodyAction = BodyActionType.rotate;
                }
            }
        }
        private void myWindowMouseUpHandler(object sender, MouseButtonEventArgs e)
        {
            ObjectDataProvider odp = this.Resources["bodies"] as ObjectDataProvider;
            Bodies bodies = odp.Data as Bodies;
            // Listening at window level lets a right-button release end the drag even when the
            // pointer is off the dragged shape.
            if (e.ChangedButton == MouseButton.Right && e.ButtonState == MouseButtonState.Released && bodies.BodyAction == BodyActionType.dragstart)
            {
                bodies.BodyAction = BodyActionType.dragstop;
                bodies.UIBodyAction();
            }
        }
    }
}
