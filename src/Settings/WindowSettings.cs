using System;
using System.Configuration;
using System.Windows;

namespace Autodesk.UI.Windows.Settings
{
    /// <summary>
    /// Settings container for position and size of specified Window.
    /// <para>The settings are restored when the container is created and saved when the Window is closing.</para>
    /// </summary>
    public class WindowSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Settings are keyed by window.ToString(), so windows with the same ToString share their
        /// stored bounds.
        /// </summary>
        public WindowSettings(Window window)
            : base(window.ToString())
        {
            Window = window;
            // Every close saves, from Closing, while RestoreBounds still holds the normal bounds;
            // after Closed it is empty. The handler also keeps this object alive for as long as
            // the window lives.
            Window.Closing += OnWindowClosing;
            // This loads the stored values and applies them to the window at once.
            Reload();
        }

        /// <summary>
        /// "Empty" converts to Rect.Empty, which ApplySettings treats as nothing stored.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Empty")]
        public Rect WindowBounds
        {
            get { return (Rect) this["WindowBounds"]; }
            set { this["WindowBounds"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool WindowMaximized
        {
            get { return (bool) this["WindowMaximized"]; }
            set { this["WindowMaximized"] = value; }
        }

        public Window Window { get; private set; }

        /// <summary>
        /// This hides the base Reload. A call through an ApplicationSettingsBase reference runs
        /// only the base version and applies nothing. A ConfigurationException resets to defaults
        /// instead of failing the window.
        /// </summary>
        public new void Reload()
        {
            try
            {
                base.Reload();
                ApplySettings();
            }
            catch ( ConfigurationException )
            {
                // Remove persisted settings
                this.Reset();
            }
        }

        public override void Save()
        {
            try
            {
                if ( Window.ResizeMode == ResizeMode.NoResize )
                {
                    // Discard the bounds if the window cannot resize
                    WindowMaximized = false;
                    WindowBounds    = Rect.Empty;
                }
                else
                {
                    WindowMaximized = Window.WindowState == WindowState.Maximized;
                    // While maximized or minimized, Left, Top, Width and Height describe the
                    // current state, so RestoreBounds is stored to keep the normal size.
                    WindowBounds    = Window.WindowState != WindowState.Normal
                        ? Window.RestoreBounds
                        : new Rect {X = Window.Left, Y = Window.Top, Width = Window.Width, Height = Window.Height};
                }

                OnSaveSettings();

                // Configuration errors on write are swallowed, so closing the window never fails
                // because of settings.
                base.Save();
            }
            catch ( ConfigurationException )
            {
            }
        }

        private void OnWindowClosing(object sender, EventArgs e)
        {
            Save();
        }

        protected void ApplySettings()
        {
            if ( !WindowBounds.IsEmpty )
            {
                // Stored bounds may lie off-screen after a display change, so they are moved and
                // trimmed onto a working area.
                Rect windowRect = WindowsUtils.FitRectOnScreen(WindowBounds);

                // Both are switched to manual, or CenterOwner placement and SizeToContent would
                // override the restored position and size.
                Window.WindowStartupLocation = WindowStartupLocation.Manual;
                Window.SizeToContent = SizeToContent.Manual;

                Window.Left   = windowRect.Left;
                Window.Top    = windowRect.Top;
                Window.Width  = windowRect.Width;
                Window.Height = windowRect.Height;

                // The state is set after the bounds, so the normal bounds become the restore
                // bounds when the window is maximized.
                Window.WindowState = WindowMaximized ? WindowState.Maximized : WindowState.Normal;
            }

            // This runs even when no bounds are stored.
            OnApplySettings();
        }

        /// <summary>
        /// This methods provides a way to apply any other settings besides handled by this class for the parent window.
        /// </summary>
        protected virtual void OnApplySettings()
        {
            
        }

        /// <summary>
        /// This methods provides a way to save any other settings besides handled by this class for the parent window.
        /// </summary>
        protected virtual void OnSaveSettings()
        {

        }
    }
}
