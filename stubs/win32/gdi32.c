/*
 * Stand-in for Windows' gdi32.dll on a machine without Windows (part of libwin32stub.so, mapped
 * with <dllmap> in the program's config). The DC calls the program declares in BelroFen.Win32
 * report plain success with made-up nonzero handles; nothing is drawn.
 */
#include "win32stub.h"

/* CreateCompatibleDC: a made-up memory DC. */
EXPORT HDC CreateCompatibleDC(HDC hdc)
{
    (void)hdc;
    return FAKE_HANDLE(6);
}

/* SelectObject: returns the object selected before, a made-up default bitmap. */
EXPORT HGDIOBJ SelectObject(HDC hdc, HGDIOBJ h)
{
    (void)hdc;
    (void)h;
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
