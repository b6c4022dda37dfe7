using System.Windows;
using System.Windows.Controls;

namespace SeldeRen.DragDrop.EMailHelper.Controls
{
    /// <summary>
    /// Interaction logic for AboutControl.xaml
    /// </summary>
    public partial class AboutControl : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AboutControl()
        {
            InitializeComponent();
        }
    }
}
