/*
 * Stand-in for the four user32 system-menu calls of the tray form's EnableCloseButton. There is
 * no Win32 system menu under Mono, so each does nothing and returns 0.
 */
#include <stdint.h>

intptr_t GetSystemMenu(int hWnd, int bRevert)
{
	return 0;
}

intptr_t GetMenuItemCount(int hMenu)
{
	return 0;
}

intptr_t EnableMenuItem(int hMenu, int nPosition, unsigned int wFlags)
{
	return 0;
}

intptr_t DrawMenuBar(int hWnd)
{
	return 0;
}
