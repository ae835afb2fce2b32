/*
 * Stand-in for Invoke.dll's InvokeFunc: calls the function that GetProcAddress (kernel32.c)
 * handed out as a number, with the caller's remaining arguments. Every overload the wrappers
 * declare passes only integers and pointers, at most five after the function, so they are
 * passed on unchanged in the same registers.
 */
#include <stdint.h>

typedef int (*engine_func)(intptr_t, intptr_t, intptr_t, intptr_t, intptr_t);

void *kernel32_func(unsigned int slot);

int InvokeFunc(unsigned int funcptr, intptr_t a1, intptr_t a2, intptr_t a3, intptr_t a4, intptr_t a5)
{
	engine_func f = (engine_func)kernel32_func(funcptr);

	if (f == 0)
		return -1;
	return f(a1, a2, a3, a4, a5);
}
