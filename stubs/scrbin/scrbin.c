/*
 * Stand-in for scrbin.dll, the device's converter between the project's script files and the
 * binary files the device reads. The device's binary format is not known: script2bin packs the
 * schedule, pattern and play-list scripts into the schedule output and the key script into the
 * key-configuration output, each as a 4-byte length and the file's bytes; bin2script unpacks them
 * again. Results: 0 success, -1 a file could not be opened, -2 closed, -3 the data is not valid.
 * Paths come with Windows separators and are opened with '/'.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "../winpath.h"

static short pack(FILE *out, const char *name)
{
	FILE *in = open_file(name, "rb");
	if (in == NULL)
		return -1;
	fseek(in, 0, SEEK_END);
	long size = ftell(in);
	fseek(in, 0, SEEK_SET);
	char *data = malloc(size > 0 ? size : 1);
	unsigned char length[4] = { size & 0xff, (size >> 8) & 0xff, (size >> 16) & 0xff, (size >> 24) & 0xff };
	short ret = (fread(data, 1, size, in) == (size_t)size && fwrite(length, 1, 4, out) == 4
		&& fwrite(data, 1, size, out) == (size_t)size) ? 0 : -3;
	free(data);
	if (fclose(in) != 0)
		return -2;
	return ret;
}

static short unpack(FILE *in, const char *name)
{
	unsigned char length[4];
	if (fread(length, 1, 4, in) != 4)
		return -3;
	long size = length[0] | (length[1] << 8) | (length[2] << 16) | ((long)length[3] << 24);
	FILE *out = open_file(name, "wb");
	if (out == NULL)
		return -1;
	char *data = malloc(size > 0 ? size : 1);
	short ret = (fread(data, 1, size, in) == (size_t)size && fwrite(data, 1, size, out) == (size_t)size) ? 0 : -3;
	free(data);
	if (fclose(out) != 0)
		return -2;
	return ret;
}

static short finish(FILE *file, short ret)
{
	if (fclose(file) != 0 && ret == 0)
		return -2;
	return ret;
}

short script2bin(const char *sch, const char *pat, const char *pl, const char *keyconf,
	const char *outSchedule, const char *outKeyconf)
{
	FILE *out = open_file(outSchedule, "wb");
	if (out == NULL)
		return -1;
	short ret = pack(out, sch);
	if (ret == 0)
		ret = pack(out, pat);
	if (ret == 0)
		ret = pack(out, pl);
	ret = finish(out, ret);
	if (ret != 0)
		return ret;
	out = open_file(outKeyconf, "wb");
	if (out == NULL)
		return -1;
	return finish(out, pack(out, keyconf));
}

short bin2script(const char *scheduleBinary, const char *keyconfBinary,
	const char *sch, const char *pat, const char *pl, const char *key)
{
	FILE *in = open_file(scheduleBinary, "rb");
	if (in == NULL)
		return -1;
	short ret = unpack(in, sch);
	if (ret == 0)
		ret = unpack(in, pat);
	if (ret == 0)
		ret = unpack(in, pl);
	ret = finish(in, ret);
	if (ret != 0)
		return ret;
	in = open_file(keyconfBinary, "rb");
	if (in == NULL)
		return -1;
	return finish(in, unpack(in, key));
}
