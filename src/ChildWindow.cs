using Autodesk.UI.Windows.Settings;
using System;
using System.Configuration;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.UI.Windows
{
    /// <summary>
    /// Represents a child Window that supports context help.
    /// </summary>
    public class ChildWindow : Window
    {
        /// <summary>
        /// These defaults suit a dialog: no taskbar entry, a resize grip, the system control
        /// background, and centred on the owner. A derived constructor can change them after this
        /// runs.
        /// </summary>
        public ChildWindow()
        {
            ShowInTaskbar    = false;
            ResizeMode       = ResizeMode.CanResizeWithGrip;
            Background       = SystemColors.ControlBrush;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Gets or sets whether the Window settings will be saved (if true) or discarded (if false).
        /// </summary>
        /// <remarks>
        /// Derived classes which do not save their settings may also want to set this to false (by default it is true),
        /// so that their base class settings are not saved.
        /// </remarks>
        public bool SaveWindowSettings { get; set; } = true;

        /// <summary>
        /// This stays null when SaveWindowSettings is false at the moment the native handle is
        /// created.
        /// </summary>
        private WindowSettings WindowSettings { get; set; }

        /// <summary>
        /// The style changes below need the native handle, which first exists here. The base call
        /// runs first, so SourceInitialized subscribers see the window before its styles change.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // Give the window a dialog frame:
            WindowInteropHelper wndHelper = new WindowInteropHelper(this);
            IntPtr hwnd = wndHelper.Handle;
            // The existing extended styles are kept, and the modal dialog frame bit is added on
            // top.
            int exStyle = Win32Api.GetWindowLong(hwnd, Win32Api.GWL_EXSTYLE) | Win32Api.WS_EX_DLGMODALFRAME;

            // If the window displays a context help button, we add the
            // WS_EX_CONTEXTHELP flag, otherwise we do not add the flag.
            // More info: http://msdn.microsoft.com/en-us/library/bb773176.aspx#wsex_contexthelp
            if ( IsContextHelpButtonShown() )
            {
                exStyle |= Win32Api.WS_EX_CONTEXTHELP;
            }

            Win32Api.SetWindowLong(hwnd, Win32Api.GWL_EXSTYLE, exStyle);

            // Remove both minimize and maximize buttons from the title bar:
            int style = Win32Api.GetWindowLong(hwnd, Win32Api.GWL_STYLE);
            // Windows does not show the context help button while a minimize or maximize box is
            // present, so both bits are cleared here.
            Win32Api.SetWindowLong(
                hwnd,
                Win32Api.GWL_STYLE,
                style & ~Win32Api.WS_MINIMIZEBOX & ~Win32Api.WS_MAXIMIZEBOX);
            // With the dialog modal frame and both the small and big icons cleared, the title bar
            // shows no icon.
            Win32Api.SendMessage(hwnd, Win32Api.WM_SETICON, (IntPtr)Win32Api.ICON_SMALL, IntPtr.Zero);
            Win32Api.SendMessage(hwnd, Win32Api.WM_SETICON, (IntPtr)Win32Api.ICON_BIG, IntPtr.Zero);

            // Style bits set through SetWindowLong reach the frame only after SWP_FRAMECHANGED.
            // The NOMOVE, NOSIZE and NOZORDER flags make the zero position and size arguments
            // ignored.
            Win32Api.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                Win32Api.SWP_NOMOVE | Win32Api.SWP_NOSIZE | Win32Api.SWP_NOZORDER |
                Win32Api.SWP_FRAMECHANGED);

            // Hook into window message processing so that we can intercept
            // the context help message that windows sends when the user clicks
            // on the question mark button and then clicks on the window.
            HwndSource mainWindowSrc = HwndSource.FromHwnd(hwnd);
            if ( mainWindowSrc != null )
            {
                mainWindowSrc.AddHook(HelpMessageHook);
            }

            // This is read only once, when the handle is created. After that, the settings object
            // saves on every close whatever this property says.
            if ( SaveWindowSettings )
            {
                // Creating the settings reloads the stored bounds and applies them at once, after
                // the frame styles are in place.
                WindowSettings = SettingsBase.Synchronized(InitializeWindowSettings()) as WindowSettings;
            }
        }

        /// <summary>
        /// Override this to return a WindowSettings subclass that stores extra values. It is called
        /// only when SaveWindowSettings is true.
        /// </summary>
        protected virtual WindowSettings InitializeWindowSettings()
        {
            return new WindowSettings(this);
        }

        /// <summary>
        /// Handles processing of windows messages posted to the main
        /// window in response to right mouse presses, F1, and chose help
        /// from the system menu.
        /// </summary>
        internal IntPtr HelpMessageHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // WM_SYSCOMMAND uses the low four bits of wParam internally, so they are masked off
            // before comparing with SC_CONTEXTHELP.
            if ( (msg == Win32Api.WM_HELP)
              || ((msg == Win32Api.WM_SYSCOMMAND) && ((wParam.ToInt64() & 0xFFF0L) == Win32Api.SC_CONTEXTHELP)) )
            {
                // A false result leaves the message unhandled, so default window processing
                // continues.
                handled = OnContextHelp();
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// This method is called after the F1 key is pressed when the main window has focus, or
        /// after the user presses the F1 key (when the main window has focus) or the question mark
        /// button followed by a click on the main window.
        /// <para/>
        /// Providing a function to this event allows the application to display the appropriate 
        /// help topic when the F1 key is pressed.
        /// </summary>
        /// <param name="sender">The object which fired the event.</param>
        protected void OnHelpClick(object sender, RoutedEventArgs e)
        {
            e.Handled = OnContextHelp();
        }

        /// <summary>
        /// This method is called when the F1 key is pressed or when the user presses the question 
        /// mark button and clicks on the main window.
        /// <para/>
        /// This provides a handler to set the appropriate help topic
        /// when the F1 key is pressed. 
        /// <para/>
        /// This will be executed from the <see cref="HelpMessageHook"/> and from the
        /// event raised by the <see cref="OnHelpClick"/> method.
        /// </summary>
        /// <returns>True if Help was displayed false otherwise.</returns>
        protected virtual bool OnContextHelp()
        {
            return false;
        }

        /// <summary>
        /// Override this to return true to get the question-mark button. It is read only once, when
        /// the handle is created.
        /// </summary>
        protected virtual bool IsContextHelpButtonShown() => false;

        /// <summary>
        /// Centers the window on another window's rectangle.
        /// </summary>
        /// <param name="hwnd">The handle to the window, which provides the "center" rectangle.</param>
        /// <returns>True, if the window was properly centered; false, otherwise.</returns>
        public bool CenterOnWindow(IntPtr hwnd)
        {
            if ( Win32Api.IsWindow(hwnd) )
            {
                // The rectangle is converted to device-independent units so it matches the WPF
                // Left and Top set below.
                Rect windowRect = WindowsUtils.GetWindowRectAsLogicalUnits(hwnd);
                CenterOnWindowRect(windowRect);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Centers the window on the specified <see cref="Rect"/>.
        /// </summary>
        /// <param name="windowRect">The rectngle, which provides the size and location for the "center".</param>
        public void CenterOnWindowRect(Rect windowRect)
        {
            // Example: a 400-wide window over a rectangle with Left 100 and Width 1000 gets Left =
            // (1000 - 400) / 2 + 100 = 400. Width and Height must already be set, or the result is
            // NaN.
            Left = (windowRect.Width - Width) / 2 + windowRect.Left;
            Top  = (windowRect.Height - Height) / 2 + windowRect.Top;
        }

        /// <summary>
        /// Sets the parent of this <see cref="Window"/> to the window the specified window handle refers to.
        /// </summary>
        /// <param name="hwndParent">The handle to the parent window.</param>
        /// <returns>True, if the parent has been set; false, otherwise.</returns>
        public bool SetParent(IntPtr hwndParent)
        {
            if( Win32Api.IsWindow(hwndParent) )
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(this);
                // This lets a native window handle, not only a WPF Window, act as the owner for
                // CenterOwner placement and z-order.
                interopHelper.Owner = hwndParent;
                return true;
            }

            return false;
        }
    }
}
