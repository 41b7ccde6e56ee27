/*
 * Stand-in for Windows' user32.dll on a machine without Windows (part of libwin32stub.so, mapped
 * with <dllmap> in the program's config). There is no Windows desktop here, so the window, DC,
 * layered-window and clipboard-viewer calls the program declares in BelroFen.Win32 report plain
 * success and hand back made-up nonzero handles where a handle is expected. The desktop looks
 * like one window of each class asked for: FindWindowEx finds it when searching from the start
 * and finds no further one.
 */
#include "win32stub.h"

/* SetClipboardViewer: joins the chain; the returned "next viewer" is a made-up window. */
EXPORT int32_t SetClipboardViewer(int32_t hWndNewViewer)
{
    (void)hWndNewViewer;
    return (int32_t)(uintptr_t)FAKE_HANDLE(1);
}

/* SendMessageW: the receiving window handles the message and answers 0. */
EXPORT intptr_t SendMessageW(HWND hWnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}

/* FindWindowW: a window of the class is always there. */
EXPORT HWND FindWindowW(const WCHAR *className, const WCHAR *windowName)
{
    (void)className;
    (void)windowName;
    return FAKE_HANDLE(2);
}

/* FindWindowExW: the first child of the class is there; there is none after it. */
EXPORT HWND FindWindowExW(HWND hwndParent, HWND hwndChildAfter, const WCHAR *className, const WCHAR *windowName)
{
    (void)hwndParent;
    (void)className;
    (void)windowName;
    return hwndChildAfter == 0 ? FAKE_HANDLE(3) : 0;
}

/* SetWindowLongW: returns the previous value, here 0. */
EXPORT LONG SetWindowLongW(HWND hWnd, int32_t nIndex, intptr_t dwNewLong)
{
    (void)hWnd;
    (void)nIndex;
    (void)dwNewLong;
    return 0;
}

/* SetParent: returns the previous parent, the desktop. */
EXPORT HWND SetParent(HWND hWndChild, HWND hWndNewParent)
{
    (void)hWndChild;
    (void)hWndNewParent;
    return FAKE_HANDLE(4);
}

/* GetDC: a made-up screen DC. */
EXPORT HDC GetDC(HWND hWnd)
{
    (void)hWnd;
    return FAKE_HANDLE(5);
}

/* ReleaseDC: 1 means released. */
EXPORT int32_t ReleaseDC(HWND hWnd, HDC hDC)
{
    (void)hWnd;
    (void)hDC;
    return 1;
}

/* UpdateLayeredWindow: the window would show the bitmap; nothing is drawn here. */
EXPORT BOOL UpdateLayeredWindow(HWND hwnd, HDC hdcDst, void *pptDst, void *psize, HDC hdcSrc, void *pptSrc,
                                uint32_t crKey, void *pblend, uint32_t dwFlags)
{
    (void)hwnd;
    (void)hdcDst;
    (void)pptDst;
    (void)psize;
    (void)hdcSrc;
    (void)pptSrc;
    (void)crKey;
    (void)pblend;
    (void)dwFlags;
    return 1;
}
