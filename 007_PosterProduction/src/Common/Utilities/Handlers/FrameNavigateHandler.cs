using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Common.Utilities.Handlers
{
    /// <summary>
    /// Navigates the Frame of the given x:Name to pages configured under keys. The Frame is looked
    /// up in the open windows when a navigation starts, so the handler can be made before them.
    /// </summary>
    public class FrameNavigateHandler
    {
        private readonly string _frameName;
        private readonly Dictionary<string, Uri> _pages = new Dictionary<string, Uri>();

        public FrameNavigateHandler(string frameName)
        {
            _frameName = frameName;
        }

        public void Configure(string key, Uri pageUri)
        {
            _pages[key] = pageUri;
        }

        /// <summary>
        /// A relative page Uri is taken from the XAML file that declares the Frame.
        /// </summary>
        public void NavigateTo(string key)
        {
            GetFrame()?.Navigate(_pages[key]);
        }

        public void GoBack()
        {
            var frame = GetFrame();
            if (frame != null && frame.CanGoBack) frame.GoBack();
        }

        private Frame GetFrame()
        {
            return Application.Current?.Windows.OfType<Window>().Select(window => window.FindName(_frameName)).OfType<Frame>().FirstOrDefault();
        }
    }
}
