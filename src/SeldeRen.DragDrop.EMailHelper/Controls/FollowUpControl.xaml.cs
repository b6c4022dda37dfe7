/*
 * Keeps the hosting window placed to fit this control as its size changes. When the control grows
 * in either dimension, its actual size goes to WindowLocationCorrector.CorrectLocation. Otherwise
 * RestoreLocation puts the window back.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeldeRen.DragDrop.EMailHelper.Controls
{
    /// <summary>
    /// Interaction logic for FollowUpControl.xaml
    /// </summary>
    public partial class FollowUpControl : UserControl
    {
        // Private Member
        private WindowLocationCorrector _winLocationCorrector;

        /// <summary>
        /// Constructor
        /// </summary>
        public FollowUpControl()
        {
            InitializeComponent();

            // One corrector per control, kept so that a later RestoreLocation can follow an
            // earlier CorrectLocation.
            _winLocationCorrector = new WindowLocationCorrector();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window win = Window.GetWindow(this);

            // UserControl_SizeChanged is called once before UI elements are initialized
            if (e.NewSize.Height > e.PreviousSize.Height || e.NewSize.Width > e.PreviousSize.Width)
            {
                _winLocationCorrector.CorrectLocation(win, this.ActualWidth, this.ActualHeight);
            }
            else
            {
                _winLocationCorrector.RestoreLocation(win);
            }
        }
    }
}
