/*
 * Stand-in for kernel32.dll's QueryDosDevice, which lists the DOS device names: NUL, then the
 * machine's serial devices (/dev/ttyS*, /dev/ttyUSB*, /dev/ttyACM*) under the names COM1, COM2, ...,
 * each ended by NUL and the list by a second NUL. A buffer that is too short fails with the error
 * ERROR_INSUFFICIENT_BUFFER (122).
 */
#include <errno.h>
#include <glob.h>
#include <stdio.h>
#include <string.h>

unsigned QueryDosDevice(const char *deviceName, char *targetPath, unsigned max)
{
	static const char *patterns[] = { "/dev/ttyS[0-9]*", "/dev/ttyUSB[0-9]*", "/dev/ttyACM[0-9]*" };
	char list[8192];
	unsigned length = 4, count = 0;
	strcpy(list, "NUL");
	for (int p = 0; p < 3; p++)
	{
		glob_t found;
		if (glob(patterns[p], 0, NULL, &found) != 0)
			continue;
		for (size_t i = 0; i < found.gl_pathc && length < sizeof(list) - 16; i++)
			length += sprintf(list + length, "COM%u", ++count) + 1;
		globfree(&found);
	}
	list[length++] = 0;
	if (length > max)
	{
		errno = 122;
		return 0;
	}
	memcpy(targetPath, list, length);
	return length;
}
