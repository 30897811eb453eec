/*
 * Stand-in for riffmgr.dll, the chime tool library: reads the header of a RIFF/WAVE file and
 * encodes a WAV file for the device. The device's encoding is not known: EncodeWAV copies the
 * sound data into the output file. Paths come with Windows separators and are opened with '/'.
 */
#include <stdio.h>
#include <string.h>
#include "../winpath.h"

static unsigned le(const unsigned char *b, int n)
{
	unsigned v = 0;
	for (int i = n - 1; i >= 0; i--)
		v = (v << 8) | b[i];
	return v;
}

/* Reads the fmt chunk and finds the data chunk; 1 when the file is a RIFF/WAVE file. */
static int read_header(FILE *f, unsigned *size, unsigned *format, unsigned *channels, unsigned *rate,
	unsigned *byteRate, unsigned *dataSize)
{
	unsigned char b[16];
	int hasFmt = 0;
	if (fread(b, 1, 12, f) != 12 || memcmp(b, "RIFF", 4) != 0 || memcmp(b + 8, "WAVE", 4) != 0)
		return 0;
	*size = le(b + 4, 4) + 8;
	while (fread(b, 1, 8, f) == 8)
	{
		unsigned chunk = le(b + 4, 4);
		if (memcmp(b, "fmt ", 4) == 0 && chunk >= 16)
		{
			if (fread(b, 1, 16, f) != 16)
				return 0;
			*format = le(b, 2);
			*channels = le(b + 2, 2);
			*rate = le(b + 4, 4);
			*byteRate = le(b + 8, 4);
			fseek(f, chunk - 16 + (chunk & 1), SEEK_CUR);
			hasFmt = 1;
		}
		else if (memcmp(b, "data", 4) == 0)
		{
			*dataSize = chunk;
			return hasFmt;
		}
		else
			fseek(f, chunk + (chunk & 1), SEEK_CUR);
	}
	return 0;
}

int GetRiffInfo(const char *filename, unsigned *psize, unsigned *pbitRate, unsigned *pformat,
	unsigned *pchNum, unsigned *psampleFreq)
{
	unsigned byteRate, dataSize;
	FILE *f = open_file(filename, "rb");
	if (f == NULL)
		return -1;
	int ok = read_header(f, psize, pformat, pchNum, psampleFreq, &byteRate, &dataSize);
	fclose(f);
	*pbitRate = byteRate * 8;
	return ok ? 1 : -1;
}

/* Play time in thousandths of a second. */
int GetWAVPlayTime(const char *infilename)
{
	unsigned size, format, channels, rate, byteRate, dataSize;
	FILE *f = open_file(infilename, "rb");
	if (f == NULL)
		return -1;
	int ok = read_header(f, &size, &format, &channels, &rate, &byteRate, &dataSize);
	fclose(f);
	if (!ok || byteRate == 0)
		return -1;
	return (int)((unsigned long long)dataSize * 1000 / byteRate);
}

int EncodeWAV(const char *infilename, const char *outFilename)
{
	unsigned size, format, channels, rate, byteRate, dataSize;
	char buffer[65536];
	FILE *in = open_file(infilename, "rb");
	if (in == NULL)
		return -1;
	if (!read_header(in, &size, &format, &channels, &rate, &byteRate, &dataSize))
	{
		fclose(in);
		return -1;
	}
	FILE *out = open_file(outFilename, "wb");
	if (out == NULL)
	{
		fclose(in);
		return -1;
	}
	unsigned copied = 0;
	size_t n;
	while (copied < dataSize && (n = fread(buffer, 1, sizeof(buffer) < dataSize - copied ? sizeof(buffer) : dataSize - copied, in)) > 0)
	{
		fwrite(buffer, 1, n, out);
		copied += n;
	}
	fclose(in);
	return (fclose(out) == 0) ? (int)copied + 1 : -1;
}
