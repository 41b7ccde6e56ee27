/*
 * Stand-in for Windows' gdi32.dll on a machine without Windows (part of libwin32stub.so, mapped
 * with <dllmap> in the program's config). The DC calls the program declares in BelroFen.Win32
 * report plain success with made-up nonzero handles. SelectObject remembers the bitmap selected
 * into the memory DC (under Mono, Bitmap.GetHbitmap hands back a libgdiplus bitmap), for
 * UpdateLayeredWindow to show; nothing is drawn here.
 */
#include "win32stub.h"

/* CreateCompatibleDC: a made-up memory DC. */
EXPORT HDC CreateCompatibleDC(HDC hdc)
{
    (void)hdc;
    return FAKE_HANDLE(6);
}

__thread HGDIOBJ selected_bitmap;

/* SelectObject: remembers the bitmap selected (none for the made-up default bitmap); returns the
   object selected before, the made-up default bitmap. */
EXPORT HGDIOBJ SelectObject(HDC hdc, HGDIOBJ h)
{
    (void)hdc;
    selected_bitmap = h == FAKE_HANDLE(7) ? NULL : h;
    return FAKE_HANDLE(7);
}

/* DeleteObject: nonzero means deleted. */
EXPORT BOOL DeleteObject(HGDIOBJ ho)
{
    (void)ho;
    return 1;
}

/* DeleteDC: nonzero means deleted. */
EXPORT BOOL DeleteDC(HDC hdc)
{
    (void)hdc;
    return 1;
}
