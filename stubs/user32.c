/*
 * Stand-in for the two Windows user32.dll calls that CyriRexComponentForm makes
 * (GetSystemMenu, EnableMenuItem). There is no system menu under X11, so the
 * window gets no menu handle and no menu item to grey out. Built by the build
 * with gcc into libuser32.so beside each program that opens the window; Mono
 * loads it for "user32.dll".
 */
#include <stddef.h>

void *GetSystemMenu(void *hWnd, int bRevert)
{
    (void)hWnd;
    (void)bRevert;
    return NULL;
}

int EnableMenuItem(void *hMenu, int uIDEnableItem, int uEnable)
{
    (void)hMenu;
    (void)uIDEnableItem;
    (void)uEnable;
    return -1;
}
