/*
 * Code-behind of the drop window: it forwards drops and mouse hovering to its DropViewModel and
 * lets the window be dragged. It closes only after the view model's close question is confirmed.
 */
using System.Windows;
using System.Windows.Input;
using SeldeRen.DragDrop.EMailHelper.ViewModels;

namespace SeldeRen.DragDrop.EMailHelper
{
    /// <summary>
    /// Interaction logic for DropWindow.xaml
    /// </summary>
    public partial class DropWindow : Window
    {
        // Private Member
        private DropViewModel _dropViewModel;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dropViewModel">The view model of the window.</param>
        public DropWindow(DropViewModel dropViewModel)
        {
            InitializeComponent();

            _dropViewModel = dropViewModel;
            // Closing waits for CloseConfirmed, which is raised when the user answers yes to the
            // close question.
            _dropViewModel.CloseMessageViewModel.CloseConfirmed += (sender, e) => Close();
            DataContext = _dropViewModel;
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            // Data that is not already a DataObject is wrapped, so the view model always gets a
            // DataObject.
            DataObject data = e.Data as DataObject ?? new DataObject(e.Data);
            // Either the Unicode or the ANSI URL format marks the drop as a link.
            bool isUrl = data.GetDataPresent("UniformResourceLocatorW") || data.GetDataPresent("UniformResourceLocator");

            _dropViewModel.Drop(new DroppedObject { Data = data, IsUrl = isUrl });
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            _dropViewModel.PopupViewModel.PopUpOpen = true;
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            _dropViewModel.PopupViewModel.PopUpOpen = false;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // The button only shows the question and does not close the window itself.
            _dropViewModel.CloseMessageViewModel.IsVisible = true;
        }
    }
}
