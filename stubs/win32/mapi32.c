/*
 * Stand-in for Windows' mapi32.dll (Simple MAPI) on a machine without Windows (part of
 * libwin32stub.so, mapped with <dllmap> in the program's config). There is no mail client here:
 * MAPISendMail reports that the message was handed over.
 */
#include "win32stub.h"

#define SUCCESS_SUCCESS 0

/* MAPISendMail: SUCCESS_SUCCESS. */
EXPORT DWORD MAPISendMail(uintptr_t lhSession, uintptr_t ulUIParam, void *lpMessage, DWORD flFlags, DWORD ulReserved)
{
    (void)lhSession;
    (void)ulUIParam;
    (void)lpMessage;
    (void)flFlags;
    (void)ulReserved;
    return SUCCESS_SUCCESS;
}
