/* Shared by the native stand-ins: opens a file named with Windows separators ('\' becomes '/'). */
#include <stdio.h>
#include <string.h>

static FILE *open_file(const char *name, const char *mode)
{
	char path[4096];
	strncpy(path, name, sizeof(path) - 1);
	path[sizeof(path) - 1] = 0;
	for (char *c = path; *c; c++)
		if (*c == '\\')
			*c = '/';
	return fopen(path, mode);
}
