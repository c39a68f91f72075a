namespace Autodesk.UI.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Media;

    /// <summary>
    /// GetWindowRect returns device pixels. The other Rect helpers here work in device-independent
    /// units, at 1/96 inch each.
    /// </summary>
    public static class WindowsUtils
    {
        /// <summary>
        /// Gets the specified Window's dimensions as a Rectangle structure.
        /// </summary>
        /// <param name="windowHandle">The handle to the window, whose dimensions are to be found.</param>
        /// <returns>
        ///  Returns the window dimensions in Device Units (pixels).
        /// </returns>
        public static Rect GetWindowRect(IntPtr windowHandle)
        {
            Win32Api.GetWindowRect(windowHandle, out Win32Api.RECT rect);

            // RECT holds edges, while Rect takes a size. For example, Left 10 and Right 110 give
            // Width 100.
            return new Rect(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }

        /// <summary>
        /// Gets the specified Window's dimensions as a Rectangle structure.
        /// </summary>
        /// <param name="windowHandle">The handle to the window, whose dimensions are to be found.</param>
        /// <returns>
        ///  Returns the window dimensions in Device Independent units (1/96 inch per unit).
        /// </returns>
        public static Rect GetWindowRectAsLogicalUnits(IntPtr windowHandle)
        {
            Rect windowRect = GetWindowRect(windowHandle);
            // A temporary HwndSource is created only to read the device-to-logical transform, and
            // it is disposed before returning.
            using (HwndSource source = new HwndSource(new HwndSourceParameters()))
            {
                // At 144 DPI this scales by 96/144, so a 1500-pixel edge becomes 1000 units.
                Matrix deviceMatrix = source.CompositionTarget.TransformFromDevice;

                System.Windows.Point topLeft = deviceMatrix.Transform(windowRect.TopLeft);
                System.Windows.Point bottomRight = deviceMatrix.Transform(windowRect.BottomRight);

                return new Rect(topLeft, bottomRight);
            }
        }

        /// <summary>
        /// Ensures that the provided rectangle is within bounds of a screen (screens). 
        /// If the rectangle is outside the screen(s), it will be fixed to fit into
        /// the screen with the largest area overlapping with the rectangle. If the
        /// rectangle is larger than the screen, it will be resized.
        /// </summary>
        /// <param name="rect">Rectangle to fit onto screen(s).</param>
        /// <returns>Rectangle that fits onto screen(s).</returns>
        public static Rect FitRectOnScreen(Rect rect)
        {
            // Screen works in pixels, so the centre is converted to device pixels first. A centre
            // that lies on no screen resolves to the nearest screen.
            Screen screen = Screen.FromPoint(CenterDrawingPoint(rect));
            Rect workingArea = screen != null ? screen.GetWorkingAreaRect() : Screen.PrimaryScreen.GetWorkingAreaRect();

            Rect newRect = new Rect();

            // If Window bounds go off the left edge, move the Window to fit on screen. If Window bounds
            // are too large, make them fit on the screen.
            if ( rect.Left < workingArea.Left )
            {
                newRect.X = workingArea.Left;
            }
            else if ( rect.Right > workingArea.Right )
            {
                // This shifts the rectangle left by the overshoot. Example: for a working area
                // from 0 to 1000 and a rect with Left 800 and Width 300, the overshoot is 100, so
                // X becomes 700. If the shift would pass the left edge, X is pinned there instead.
                double left = rect.Left - (rect.Right - workingArea.Right);
                newRect.X = left >= workingArea.Left ? left : workingArea.X;
            }
            else
            {
                newRect.X = rect.X;
            }
            // Width is trimmed only if the rect still overhangs after moving. For example, X 0
            // with Width 1200 on a 1000-wide area gives Width 1000.
            newRect.Width = (newRect.X + rect.Width) > workingArea.Right ? workingArea.Right - newRect.Left : rect.Width;

            // If Window bounds go off the top edge, move the Window to fit on screen. If Window bounds
            // are too large, make them fit on the screen.
            if ( rect.Top < workingArea.Top )
            {
                newRect.Y = workingArea.Y;
            }
            else if ( rect.Bottom > workingArea.Bottom )
            {
                // This is the same shift as on the horizontal axis, using the overshoot past the
                // bottom edge.
                double top = rect.Top - (rect.Bottom - workingArea.Bottom);
                newRect.Y = top >= workingArea.Top ? top : workingArea.Y;
            }
            else
            {
                newRect.Y = rect.Y;
            }
            // Height is trimmed the same way as the width.
            newRect.Height = (newRect.Y + rect.Height) > workingArea.Bottom ? workingArea.Bottom - newRect.Top : rect.Height;

            return newRect;
        }

        internal static System.Drawing.Point CenterDrawingPoint(Rect rect)
        {
            using (HwndSource source = new HwndSource(new HwndSourceParameters()))
            {
                Matrix deviceMatrix = source.CompositionTarget.TransformToDevice;
                // Rect is a struct parameter, so the caller's value is not changed. At 144 DPI, a
                // centre at 500 units becomes 750 pixels.
                rect.Transform(deviceMatrix);

                // The casts truncate toward zero, so fractional pixels are dropped.
                return new System.Drawing.Point((int) (rect.Left + (rect.Width / 2)), (int) (rect.Top + (rect.Height / 2)));
            }
        }

        /// <summary>
        /// The working area comes in pixels and is converted to device-independent units, so it can
        /// be compared with WPF window bounds.
        /// </summary>
        internal static Rect GetWorkingAreaRect(this Screen screen)
        {
            using (HwndSource source = new HwndSource(new HwndSourceParameters()))
            {
                Matrix deviceMatrix = source.CompositionTarget.TransformFromDevice;

                return new Rect(
                   deviceMatrix.Transform(new System.Windows.Point(screen.WorkingArea.Left, screen.WorkingArea.Top)),
                   deviceMatrix.Transform(new System.Windows.Point(screen.WorkingArea.Right, screen.WorkingArea.Bottom)));
            }
        }

        /// <summary>
        /// This is a depth-first, pre-order walk. A match is yielded before its own descendants,
        /// and matches nested inside matches are also returned. The root is not tested, and a null
        /// root yields nothing.
        /// </summary>
        public static IEnumerable<TType> FindVisualChildren<TType>(DependencyObject root)
            where TType : DependencyObject
        {
            if ( root == null )
            {
                yield break;
            }

            for ( int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++ )
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                if ( (child != null) && (child is TType) )
                {
                    yield return (TType) child;
                }

                foreach ( var item in FindVisualChildren<TType>(child) )
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// This returns the first depth-first element whose Name matches ignoring case. The root
        /// itself is never tested.
        /// </summary>
        public static DependencyObject FindChildByName(DependencyObject root, string name)
        {
            if ( root == null )
            {
                return null;
            }

            int childCount = VisualTreeHelper.GetChildrenCount(root);
            for ( int i = 0; i < childCount; i++ )
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);

                if ( child is FrameworkElement frameworkElement 
                  && (string.Compare(frameworkElement.Name, name, true, CultureInfo.InvariantCulture) == 0) )
                {
                    return child;
                }

                DependencyObject result = FindChildByName(child, name);
                if ( result != null )
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// The search starts at the parent, so depObj itself is never returned. The result is null
        /// once the top of the tree is reached.
        /// </summary>
        internal static TType FindVisualAncestor<TType>(DependencyObject depObj) where TType : DependencyObject
        {
            if ( depObj == null )
            {
                return null;
            }

            DependencyObject parent = VisualTreeHelper.GetParent(depObj);
            if ( parent is TType )
            {
                return parent as TType;
            }

            return FindVisualAncestor<TType>(parent);
        }

        /// <summary>
        /// Unlike FindVisualAncestor, obj itself is tested first.
        /// </summary>
        public static TType FindVisualAncestorInclusive<TType>(DependencyObject obj) 
            where TType : DependencyObject
        {
            for ( ; obj != null; obj = VisualTreeHelper.GetParent(obj) )
            {
                if ( obj is TType )
                {
                    return obj as TType;
                }
            }

            return null;
        }

        /// <summary>
        /// This returns the first match in depth-first order, which can be deeper than a matching
        /// later sibling. The root is not tested.
        /// </summary>
        public static TType FindVisualChild<TType>(DependencyObject obj)
            where TType : DependencyObject
        {
            if ( obj != null )
            {
                int childCount = VisualTreeHelper.GetChildrenCount(obj);
                for ( int i = 0; i < childCount; ++i )
                {
                    DependencyObject dependencyObject = VisualTreeHelper.GetChild(obj, i);

                    if ( (dependencyObject != null) && (dependencyObject is TType) )
                    {
                        return (TType) dependencyObject;
                    }

                    TType childType = FindVisualChild<TType>(dependencyObject);
                    if ( childType != null )
                    {
                        return childType;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This is the same search as FindChildByName, comparing Uid ignoring case.
        /// </summary>
        public static DependencyObject FindChildByUid(DependencyObject root, string uid)
        {
            if ( root == null )
            {
                return null;
            }

            for ( int i = 0, childCount = VisualTreeHelper.GetChildrenCount(root);  i < childCount; ++i )
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);

                if ( child is FrameworkElement frameworkElement 
                  && (string.Compare(frameworkElement.Uid, uid, true, CultureInfo.InvariantCulture) == 0) )
                {
                    return child;
                }

                DependencyObject result = FindChildByUid(child, uid);
                if ( result != null )
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Find a parent of this element that has name specified.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="name">The name.</param>
        public static DependencyObject FindParentByName(DependencyObject child, string name)
        {
            // Only ancestors are tested, starting with the direct parent, and the name is compared
            // ignoring case.
            if ( child == null )
            {
                return null;
            }

            DependencyObject parent = VisualTreeHelper.GetParent(child);
            if ( parent == null )
            {
                return null;
            }

            if ( parent is FrameworkElement frameworkElement 
              && (string.Compare(frameworkElement.Name, name, true, CultureInfo.InvariantCulture) == 0) )
            {
                return parent;
            }

            return FindParentByName(parent, name);
        }
    }
}
