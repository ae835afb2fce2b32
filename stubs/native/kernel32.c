/*
 * Stand-in for the three kernel32 functions the engine wrappers import (LoadLibrary,
 * GetProcAddress, FreeLibrary), so that they run under Mono on Linux.
 *
 * The wrappers keep module handles and function addresses in 32-bit uints, so this loader
 * hands out small numbers instead of pointers:
 *  - LoadLibrary maps a file name such as "C:\App\Olup32.dll" to "lib<base name>.so" in that
 *    folder (".\" is the working directory, as on Windows), or beside this library when the name
 *    has no folder (base name lower-cased, ".dll" dropped), opens it and returns its slot + 1,
 *    or 0 when there is no such library.
 *  - GetProcAddress looks the symbol up, keeps it in a table and returns its slot + 1
 *    (0 when not found). InvokeFunc (invoke.c) calls the table entry.
 *  - FreeLibrary closes the library.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_LIBS 64
#define MAX_FUNCS 1024

static void *libs[MAX_LIBS];
static void *funcs[MAX_FUNCS];
static int nfuncs;

void *kernel32_func(unsigned int slot)
{
	return (slot > 0 && slot <= (unsigned int)nfuncs) ? funcs[slot - 1] : NULL;
}

unsigned int LoadLibrary(const char *file)
{
	char dir[1024], full[PATH_MAX], base[256], path[PATH_MAX + 300], *d;
	const char *name = file, *p;
	Dl_info info;
	size_t n = 0;
	int i;

	for (p = file; *p; p++)
		if (*p == '\\' || *p == '/')
			name = p + 1;
	while (name[n] && n < sizeof(base) - 1) {
		base[n] = (char)tolower((unsigned char)name[n]);
		n++;
	}
	base[n] = '\0';
	if (n > 4 && strcmp(base + n - 4, ".dll") == 0)
		base[n - 4] = '\0';

	strcpy(dir, ".");
	if (name > file) {
		snprintf(dir, sizeof(dir), "%.*s", (int)(name - file - 1), file);
		for (d = dir; *d; d++)
			if (*d == '\\')
				*d = '/';
	} else if (dladdr((void *)LoadLibrary, &info) && info.dli_fname && strrchr(info.dli_fname, '/')) {
		snprintf(dir, sizeof(dir), "%s", info.dli_fname);
		*strrchr(dir, '/') = '\0';
	}
	/* A full path, so that a library of the same name loaded from another folder isn't taken. */
	if (realpath(dir, full) == NULL)
		return 0;
	snprintf(path, sizeof(path), "%s/lib%s.so", full, base);

	for (i = 0; i < MAX_LIBS; i++) {
		if (libs[i] == NULL) {
			libs[i] = dlopen(path, RTLD_NOW | RTLD_LOCAL);
			return libs[i] ? (unsigned int)i + 1 : 0;
		}
	}
	return 0;
}

unsigned int GetProcAddress(unsigned int module, const char *name)
{
	void *f;
	int i;

	if (module == 0 || module > MAX_LIBS || libs[module - 1] == NULL)
		return 0;
	f = dlsym(libs[module - 1], name);
	if (f == NULL)
		return 0;
	for (i = 0; i < nfuncs; i++)
		if (funcs[i] == f)
			return (unsigned int)i + 1;
	if (nfuncs == MAX_FUNCS)
		return 0;
	funcs[nfuncs++] = f;
	return (unsigned int)nfuncs;
}

int FreeLibrary(unsigned int module)
{
	if (module == 0 || module > MAX_LIBS || libs[module - 1] == NULL)
		return 0;
	dlclose(libs[module - 1]);
	libs[module - 1] = NULL;
	return 1;
}
