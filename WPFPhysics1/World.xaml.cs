/*
 * Runs the simulation view. Each rendered frame it takes Bodies from DataContext and calls Update,
 * and it exposes a ScaleTransform matrix that maps world coordinates into the control, announced
 * again on every resize. Mouse handlers on the body shapes turn gestures into BodyAction states. A
 * left press followed by release without moving removes a body, while moving before release turns
 * it into an impulse. A right press starts a drag, and a middle press picks the body for wheel
 * rotation. A hovered shape blinks until the pointer leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.ComponentModel;

namespace WPFPhysics1
{
    public partial class World : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// This field is set only in the Rendering handler and the ScaleTransform getter, and the
        /// mouse handlers read it without re-fetching.
        /// </summary>
        private Bodies bodies = null;
        public World()
        {
            InitializeComponent();
            // Rendering fires once per frame, so the simulation advances at the display's frame
            // rate.
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            this.SizeChanged += World_SizeChanged;
        }
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // DataContext is read again every frame, so a Bodies assigned later is still picked
            // up.
            this.bodies = this.DataContext as Bodies;
            if (this.bodies is Bodies)
            {
                bodies.Update();
            }
        }
        private void World_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Raising the change makes bindings read the getter again with the new ActualWidth and
            // ActualHeight.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs("ScaleTransform"));
        }
        //ScaleTransform makes sure that the "world" (in world coordinates) is scaled to fit the output window
        public Matrix ScaleTransform
        {
            get
            {
                bodies = this.DataContext as Bodies;
                if (this.bodies is Bodies)
                {
                    double h, w, f;
                    h = ActualHeight;
                    // The height always fills the control, and the width follows the world's
                    // aspect ratio. For example, with world 20 by 10 and ActualHeight 300, f = 2
                    // and w = 600, so both scale factors are 30. With ActualWidth 800 the first
                    // translate is (100, 0) and the second is (300, 150), which puts world origin
                    // at the centre of the drawn area. If the control is narrower than w, the
                    // first translate goes negative and the world overflows sideways.
                    f = bodies.WorldWidth / bodies.WorldHeight;
                    w = h * f;
                    Matrix m = System.Windows.Media.Matrix.Identity;
                    m.Scale(w / bodies.WorldWidth, h / bodies.WorldHeight);
                    m.Translate((ActualWidth - w) / 2, (ActualHeight - h) / 2);
                    m.Translate(w / 2, h / 2); //translate to center
                    return m;
                }
                else return new Matrix();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// One handler serves both button-down and button-up, which are told apart by ButtonState.
        /// Uid ties the shape to its body.
        /// </summary>
        private void myMouseButtonHandler(object sender, MouseButtonEventArgs e)
        {
            Shape clickedShape = sender as Shape;
            if (e.ChangedButton == MouseButton.Left)
            {
                bodies.mouseDownBodyId = clickedShape.Uid;
                if (e.ButtonState == MouseButtonState.Released)
                {
                    // On release the action is still remove if the pointer did not move, or
                    // addimpulse if myMouseMoveHandler changed it.
                    bodies.UIBodyAction();
                }
                else
                { //Mouse left button is pressed
                    //if this is a single click...
                    bodies.mouseLocationAtClick = bodies.mouseCurrentLocation;
                    bodies.BodyAction = BodyActionType.remove;
                }
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                bodies.mouseDownBodyId = clickedShape.Uid;
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    bodies.mouseLocationAtClick = bodies.mouseCurrentLocation; // for dragging
                    bodies.BodyAction = BodyActionType.dragstart; //sets both drag position and force in the direction as per cursor movement
                }
                else if(bodies.BodyAction == BodyActionType.dragstart)
                { //Button goes back to released state
                    bodies.BodyAction = BodyActionType.dragstop;
                    bodies.UIBodyAction();
                }
            } else if (e.ChangedButton == MouseButton.Middle)
            {
                // Only a press selects the body, and clearing mouseWheelBodyId is left to
                // MouseEnter on a shape when no rotation is active.
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    //Mouse wheel follow should be stopped only through a follow UI clicking the middle button
                    bodies.mouseWheelBodyId = clickedShape.Uid;
                }
            }
        }
        private void myMouseMoveHandler(object sender, MouseEventArgs e)
        {
            bodies.mouseCurrentLocation = e.GetPosition(Application.Current.MainWindow);
            bodies.mouseLocationAtClickRelativeToObject = e.GetPosition((Shape)sender);
            // A press records mouseLocationAtClick from the last move position, so any later move
            // on the shape counts as movement.
            if (bodies.mouseCurrentLocation != bodies.mouseLocationAtClick)
            {
                if (bodies.BodyAction == BodyActionType.remove)
                {
                    bodies.BodyAction = BodyActionType.addimpulse;
                }else 
                {
                    if (bodies.BodyAction == BodyActionType.dragstart)
                    {
                        bodies.UIBodyAction();
                    }
                }
            }
        }
        private void myMouseEnterHandler(object sender, MouseEventArgs e)
        {
            // Entering a shape clears any pending click state, but an active drag or rotation
            // carries on across shapes.
            if (bodies.BodyAction != BodyActionType.dragstart && bodies.BodyAction != BodyActionType.rotate)
            {
                bodies.BodyAction = BodyActionType.none;
                bodies.mouseDownBodyId = string.Empty;
                bodies.mouseWheelBodyId = string.Empty;
            }
            Shape clickedShape = sender as Shape;
            DoubleAnimation myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
            // The blink runs Shape.Opacity between the fill brush's opacity and a fifth of it, for
            // example from 1 to 0.2 and back, until stopAnimation replaces it.
            myDoubleAnimation.From = clickedShape.Fill.Opacity;
            myDoubleAnimation.To = clickedShape.Fill.Opacity / 5.0;
            myDoubleAnimation.AutoReverse = true;
            myDoubleAnimation.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
            //This code makes the selected shape to blink
            clickedShape.BeginAnimation(Shape.OpacityProperty, myDoubleAnimation);
        }
        private void myMouseLeaveHandler(object sender, MouseEventArgs e)
        {
            stopAnimation(sender as Shape);
            // Leaving after a left press and move applies the impulse at once and resets, so the
            // later button release finds no action.
            if (bodies.BodyAction == BodyActionType.addimpulse)
            {
                bodies.UIBodyAction();
                bodies.BodyAction = BodyActionType.none;
                bodies.mouseDownBodyId = String.Empty;
            }
        }
        //Animation stuff.. storyboard is one way, but hansdle it here for the timebeing.
        private void stopAnimation(Shape clickedShape)
        {
            // A From-equals-To animation with SnapshotAndReplace replaces the endless blink and
            // holds Opacity at the fill brush's opacity.
            DoubleAnimation myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation();
            myDoubleAnimation.From = clickedShape.Fill.Opacity;
            myDoubleAnimation.To = clickedShape.Fill.Opacity;
            clickedShape.BeginAnimation(Shape.OpacityProperty, myDoubleAnimation, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace);
        }
    }
}
