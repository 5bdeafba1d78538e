/*
 * Stand-in for Windows' User32, not the real library: Linux has no User32, so Mono finds nothing
 * behind the DllImport("User32.dll") of CManipCtrl. Built into /usr/local/lib/libUser32.so, it
 * gives CManipCtrl's two entry points, as it declares them, so that a window drag runs under Mono.
 * Mono's Windows Forms keep no Win32 mouse capture and take no Win32 messages, so there is nothing
 * to release and nothing to deliver: both calls only answer as User32 does when they succeed.
 */

/* BOOL ReleaseCapture(void): nonzero on success. */
int ReleaseCapture(void)
{
    return 1;
}

/* LRESULT SendMessageA(HWND, UINT, WPARAM, LPARAM): 0, the result of a handled WM_SYSCOMMAND. */
int SendMessageA(void *hwnd, int wMsg, int wParam, int lParam)
{
    (void)hwnd;
    (void)wMsg;
    (void)wParam;
    (void)lParam;
    return 0;
}
