/*
 * Stand-in for Windows' user32.dll, gdi32.dll, kernel32.dll and mapi32.dll on a machine without
 * Windows: the shared types of the stand-in (libwin32stub.so, mapped with <dllmap> in the
 * program's config). Only what the program declares in BelroFen.Win32 and MAPI is here.
 */
#ifndef WIN32STUB_H
#define WIN32STUB_H

#include <stdint.h>
#include <stddef.h>

typedef int32_t BOOL;
typedef int32_t LONG;
typedef uint16_t WORD;
typedef uint32_t DWORD;
typedef uint16_t WCHAR;
typedef void *HANDLE;
typedef void *HWND;
typedef void *HDC;
typedef void *HGDIOBJ;

#define EXPORT __attribute__((visibility("default")))

/* A made-up handle value: nonzero, so callers see success. */
#define FAKE_HANDLE(n) ((void *)(uintptr_t)(0x10000 + (n)))

/* The bitmap last selected into a memory DC on this thread (gdi32.c), which UpdateLayeredWindow
   (user32.c) shows; NULL when the made-up default bitmap is selected. */
extern __thread HGDIOBJ selected_bitmap;

#endif
