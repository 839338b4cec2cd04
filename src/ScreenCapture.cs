using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace DalroVia
{
    /// <summary>
    /// What ScreenCapture takes: the whole primary screen or the foreground window. It lives in
    /// DalroVia so that it wins over System.Windows.Input.CaptureMode in the windows that import
    /// that namespace.
    /// </summary>
    public enum CaptureMode
    {
        Screen,
        Window
    }

    /// <summary>
    /// Saves a picture of the screen or of the foreground window into a file (Windows only).
    /// </summary>
    public class ScreenCapture
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>
        /// Copies the screen area of the mode from the screen and saves it as strFilename in the
        /// format (PNG when none is given).
        /// </summary>
        public void CaptureAndSave(string strFilename, CaptureMode mode = CaptureMode.Window, ImageFormat format = null)
        {
            IntPtr hWnd = mode == CaptureMode.Window ? GetForegroundWindow() : GetDesktopWindow();
            RECT rect;
            GetWindowRect(hWnd, out rect);
            using (Bitmap bmpCapture = new Bitmap(rect.Right - rect.Left, rect.Bottom - rect.Top))
            {
                using (Graphics gfxCapture = Graphics.FromImage(bmpCapture))
                {
                    gfxCapture.CopyFromScreen(rect.Left, rect.Top, 0, 0, bmpCapture.Size);
                }
                bmpCapture.Save(strFilename, format ?? ImageFormat.Png);
            }
        }
    }
}
