using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Closes the windows of the programs that a path under test starts in processes of their own
    /// (their dialogs wait for a user): every shown top-level window of another X client is asked
    /// to close, as its close box does.
    /// </summary>
    public static class OtherPrograms
    {
        [StructLayout(LayoutKind.Explicit, Size = 192)]
        private struct ClientMessage
        {
            [FieldOffset(0)] public int type;
            [FieldOffset(32)] public IntPtr window;
            [FieldOffset(40)] public IntPtr message_type;
            [FieldOffset(48)] public int format;
            [FieldOffset(56)] public IntPtr data0;
        }

        [DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11")] private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, byte[] attributes);
        [DllImport("libX11")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref ClientMessage message);
        [DllImport("libX11")] private static extern int XFlush(IntPtr display);
        [DllImport("libX11")] private static extern int XFree(IntPtr data);

        // The high bits of a window id name the client that made it.
        private const long ClientBits = ~0x1FFFFFL;
        private const int IsViewable = 2;
        private static IntPtr display;
        private static long ownClient;

        /// <summary>Asks every shown window of another client to close.</summary>
        public static void Close()
        {
            if (display == IntPtr.Zero)
            {
                // The windows of this process are made by its Windows Forms connection, once that is open.
                Type x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
                ownClient = ((IntPtr)x11.GetField("FosterParent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).ToInt64() & ClientBits;
                if (ownClient == 0)
                {
                    return;
                }
                display = XOpenDisplay(IntPtr.Zero);
            }
            IntPtr root, parent, children;
            int count;
            XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
            byte[] attributes = new byte[256];
            for (int i = 0; i < count; i++)
            {
                IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                if ((window.ToInt64() & ClientBits) == ownClient || XGetWindowAttributes(display, window, attributes) == 0
                    || BitConverter.ToInt32(attributes, 92) != IsViewable)
                {
                    continue;
                }
                ClientMessage close = new ClientMessage
                {
                    type = 33,
                    window = window,
                    message_type = XInternAtom(display, "WM_PROTOCOLS", false),
                    format = 32,
                    data0 = XInternAtom(display, "WM_DELETE_WINDOW", false)
                };
                XSendEvent(display, window, false, IntPtr.Zero, ref close);
            }
            if (children != IntPtr.Zero)
            {
                XFree(children);
            }
            XFlush(display);
        }
    }
}
