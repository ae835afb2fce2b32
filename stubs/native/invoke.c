/*
 * Stand-in for Invoke.dll's InvokeFunc: calls the function that GetProcAddress (kernel32.c)
 * handed out as a number, with the caller's remaining arguments. Every overload the code
 * declares passes only integers and pointers, at most nine after the function, so they are
 * passed on unchanged in the same registers and stack slots.
 */
#include <stdint.h>

typedef intptr_t arg;
typedef int (*target_func)(arg, arg, arg, arg, arg, arg, arg, arg, arg);

void *kernel32_func(unsigned int slot);

int InvokeFunc(unsigned int funcptr, arg a1, arg a2, arg a3, arg a4, arg a5, arg a6, arg a7, arg a8, arg a9)
{
	target_func f = (target_func)kernel32_func(funcptr);

	if (f == 0)
		return -1;
	return f(a1, a2, a3, a4, a5, a6, a7, a8, a9);
}
