using System;
using System.Windows;

namespace SeldeRen.DragDrop.EMailHelper
{
    /// <summary>
    /// Moves a window so that a control of a given size stays inside the work area, and moves it back afterwards.
    /// </summary>
    public class WindowLocationCorrector
    {
        // Private Member
        private double? _originalLeft;
        private double? _originalTop;

        /// <summary>
        /// Remembers the location of <paramref name="window"/> and moves it so that a control of
        /// <paramref name="width"/> x <paramref name="height"/> at its top left corner stays inside the work area.
        /// </summary>
        public void CorrectLocation(Window window, double width, double height)
        {
            if (window == null)
            {
                return;
            }

            if (_originalLeft == null)
            {
                _originalLeft = window.Left;
                _originalTop = window.Top;
            }

            Rect workArea = SystemParameters.WorkArea;
            window.Left = Math.Max(workArea.Left, Math.Min(window.Left, workArea.Right - width));
            window.Top = Math.Max(workArea.Top, Math.Min(window.Top, workArea.Bottom - height));
        }

        /// <summary>
        /// Moves <paramref name="window"/> back to the location remembered by <see cref="CorrectLocation"/>.
        /// </summary>
        public void RestoreLocation(Window window)
        {
            if (window == null || _originalLeft == null)
            {
                return;
            }

            window.Left = _originalLeft.Value;
            window.Top = _originalTop.Value;
            _originalLeft = null;
            _originalTop = null;
        }
    }
}
