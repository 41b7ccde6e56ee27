/*
 * Stand-in for Windows' user32.dll on a machine without Windows (part of libwin32stub.so, mapped
 * with <dllmap> in the program's config). There is no Windows desktop here, so the window, DC
 * and layered-window calls the program declares in BelroFen.Win32 report plain success and hand
 * back made-up nonzero handles where a handle is expected. The desktop looks
 * like one window of each class asked for: FindWindowEx finds it when searching from the start
 * and finds no further one. UpdateLayeredWindow does show the bitmap, as Windows does: under
 * Mono a form's handle is its X11 window, and the picture becomes the background of a child
 * window of it (Xlib, and libgdiplus found with dlopen to read the bitmap's pixels). A clipboard
 * viewer is told of each clipboard change as Windows tells it: XFixes reports a new owner of the
 * CLIPBOARD selection, and the viewer window is posted WM_DRAWCLIPBOARD.
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/Xfixes.h>

#include "win32stub.h"

/* The stand-in's own display for clipboard changes; its X errors are ignored (on_x_error). */
static Display *clipboard_display;

/* Waits on clipboard_display for each new owner of the CLIPBOARD selection and posts the viewer
   WM_DRAWCLIPBOARD (0x0308) as Mono's X11 driver takes a posted message: a ClientMessage to the
   window of type _SWF_PostMessageAtom whose data are the handle, the message and its two
   parameters. Once the viewer window is destroyed it ends, and the next viewer is watched. */
static void *watch_clipboard(void *viewer)
{
    Window window = (Window)(uintptr_t)viewer;
    int event_base, error_base;
    Atom post;
    XEvent event;

    if (!XFixesQueryExtension(clipboard_display, &event_base, &error_base))
        return NULL;
    post = XInternAtom(clipboard_display, "_SWF_PostMessageAtom", False);
    XSelectInput(clipboard_display, window, StructureNotifyMask);
    XFixesSelectSelectionInput(clipboard_display, DefaultRootWindow(clipboard_display),
                               XInternAtom(clipboard_display, "CLIPBOARD", False), XFixesSetSelectionOwnerNotifyMask);
    for (;;)
    {
        XNextEvent(clipboard_display, &event);
        if (event.type == DestroyNotify && event.xdestroywindow.window == window)
            break;
        if (event.type != event_base + XFixesSelectionNotify)
            continue;
        memset(&event, 0, sizeof event);
        event.xclient.type = ClientMessage;
        event.xclient.window = window;
        event.xclient.message_type = post;
        event.xclient.format = 32;
        event.xclient.data.l[0] = (long)window;
        event.xclient.data.l[1] = 0x0308;
        XSendEvent(clipboard_display, window, False, NoEventMask, &event);
        XFlush(clipboard_display);
    }
    XCloseDisplay(clipboard_display);
    clipboard_display = NULL;
    return NULL;
}

/* SetClipboardViewer: joins the chain; clipboard changes are posted to the viewer from then on
   by a thread of its own (without a display, never). The returned "next viewer" is a made-up
   window. */
EXPORT int32_t SetClipboardViewer(int32_t hWndNewViewer)
{
    pthread_t thread;

    if (!clipboard_display && (clipboard_display = XOpenDisplay(NULL)) != NULL)
        pthread_create(&thread, NULL, watch_clipboard, (void *)(uintptr_t)(uint32_t)hWndNewViewer);
    return (int32_t)(uintptr_t)FAKE_HANDLE(1);
}

/* ChangeClipboardChain: leaves the chain; the watcher ends when the viewer window is destroyed. */
EXPORT BOOL ChangeClipboardChain(HWND hWndRemove, HWND hWndNewNext)
{
    (void)hWndRemove;
    (void)hWndNewNext;
    return 1;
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

/* The name of the child window that shows a layered window's picture. */
#define LAYER_NAME "win32stub-layer"

typedef int (*GetPixelFn)(void *bitmap, int x, int y, uint32_t *argb);

static pthread_mutex_t layer_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *layer_display;
static GetPixelFn get_pixel;
static XErrorHandler other_handler;

/* Ignores X errors on the stand-in's displays (a form's window may be gone by now); errors on
   other displays (Mono's) go to the handler that was there before. */
static int on_x_error(Display *dpy, XErrorEvent *e)
{
    return dpy == layer_display || dpy == clipboard_display || other_handler == NULL ? 0 : other_handler(dpy, e);
}

/* Returns the child of window w named LAYER_NAME that shows the picture, made and mapped the
   first time: at 0,0, selecting no input, so clicks still reach the form. */
static Window layer_child(Window w)
{
    Window root, parent, *children = NULL, found = 0;
    unsigned int n = 0, i;
    char *name;

    if (XQueryTree(layer_display, w, &root, &parent, &children, &n))
        for (i = 0; i < n && !found; i++)
            if (XFetchName(layer_display, children[i], &name))
            {
                if (strcmp(name, LAYER_NAME) == 0)
                    found = children[i];
                XFree(name);
            }
    if (children)
        XFree(children);
    if (!found)
    {
        found = XCreateSimpleWindow(layer_display, w, 0, 0, 1, 1, 0, 0, 0);
        XStoreName(layer_display, found, LAYER_NAME);
        XMapWindow(layer_display, found);
    }
    return found;
}

/* UpdateLayeredWindow: shows the bitmap selected into hdcSrc over psize, each pixel blended
   over black with its alpha times the BLENDFUNCTION's SourceConstantAlpha, as the background
   of the form's child window LAYER_NAME, below the form's own controls; the X server repaints
   it when uncovered. The display is opened once; without one nothing is drawn. Nonzero means
   done. */
EXPORT BOOL UpdateLayeredWindow(HWND hwnd, HDC hdcDst, void *pptDst, void *psize, HDC hdcSrc, void *pptSrc,
                                uint32_t crKey, void *pblend, uint32_t dwFlags)
{
    static int opened;
    int w = ((int32_t *)psize)[0], h = ((int32_t *)psize)[1], x, y, screen, depth;
    unsigned int constant = ((uint8_t *)pblend)[2];
    uint32_t argb, a;
    XImage *image;
    Pixmap pixmap;
    Window child;

    (void)hdcDst;
    (void)pptDst;
    (void)hdcSrc;
    (void)pptSrc;
    (void)crKey;
    (void)dwFlags;
    pthread_mutex_lock(&layer_lock);
    if (!opened)
    {
        opened = 1;
        layer_display = XOpenDisplay(NULL);
        get_pixel = (GetPixelFn)dlsym(dlopen("libgdiplus.so.0", RTLD_NOW), "GdipBitmapGetPixel");
        if (layer_display)
            other_handler = XSetErrorHandler(on_x_error);
    }
    if (layer_display && get_pixel && selected_bitmap && w > 0 && h > 0)
    {
        screen = DefaultScreen(layer_display);
        depth = DefaultDepth(layer_display, screen);
        image = XCreateImage(layer_display, DefaultVisual(layer_display, screen), depth, ZPixmap, 0,
                             malloc((size_t)w * h * 4), w, h, 32, 0);
        for (y = 0; y < h; y++)
            for (x = 0; x < w; x++)
            {
                argb = 0;
                get_pixel(selected_bitmap, x, y, &argb);
                a = (argb >> 24) * constant;
                XPutPixel(image, x, y, ((argb >> 16 & 255) * a / 65025) << 16 |
                                           ((argb >> 8 & 255) * a / 65025) << 8 | (argb & 255) * a / 65025);
            }
        child = layer_child((Window)(uintptr_t)hwnd);
        pixmap = XCreatePixmap(layer_display, child, w, h, depth);
        XPutImage(layer_display, pixmap, DefaultGC(layer_display, screen), image, 0, 0, 0, 0, w, h);
        XDestroyImage(image);
        XResizeWindow(layer_display, child, w, h);
        XLowerWindow(layer_display, child);
        XSetWindowBackgroundPixmap(layer_display, child, pixmap);
        XFreePixmap(layer_display, pixmap);
        XClearWindow(layer_display, child);
        XFlush(layer_display);
    }
    pthread_mutex_unlock(&layer_lock);
    return 1;
}
