/* Stand-in for the Windows multimedia device API (winmm.dll: midiOut*, waveOut*) that NAudio calls: plays nothing, logs one line per call to $WINMM_LOG (else stderr). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <stdarg.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define WHDR_DONE 0x1
#define WHDR_PREPARED 0x2
#define WHDR_INQUEUE 0x10
#define TIME_BYTES 4

/* One MIDI output device and one wave output device (number 0); each open gives a handle to its own state. */
#define MIDI_MAGIC 0x4D494449
#define WAVE_MAGIC 0x57415645
typedef struct { int magic; uint32_t written; } Dev;

static Dev *openDev(void **handle, int magic)
{
	Dev *d = calloc(1, sizeof *d);
	d->magic = magic;
	*handle = d;
	return d;
}
static int isDev(void *h, int magic) { return h && ((Dev *)h)->magic == magic; }
static int closeDev(void *h, int magic)
{
	if (!isDev(h, magic)) return MMSYSERR_INVALHANDLE;
	((Dev *)h)->magic = 0;
	free(h);
	return MMSYSERR_NOERROR;
}

/* WAVEHDR as NAudio lays out its WaveHeader class. */
typedef struct {
	char *data; int32_t length; int32_t recorded; intptr_t user;
	int32_t flags; int32_t loops; intptr_t next; intptr_t reserved;
} WaveHdr;

/* WAVEFORMATEX head, packed to 2 like NAudio's WaveFormat. */
#pragma pack(push, 2)
typedef struct {
	int16_t tag; int16_t channels; int32_t rate; int32_t bytesPerSec;
	int16_t blockAlign; int16_t bits; int16_t extra;
} WaveFmt;
#pragma pack(pop)

static void logf_(const char *fmt, ...)
{
	const char *path = getenv("WINMM_LOG");
	FILE *f = path && *path ? fopen(path, "a") : NULL;
	FILE *out = f ? f : stderr;
	va_list ap;
	va_start(ap, fmt);
	vfprintf(out, fmt, ap);
	va_end(ap);
	fputc('\n', out);
	if (f) fclose(f); else fflush(stderr);
}

static int midiOk(void *h) { return isDev(h, MIDI_MAGIC); }
static int waveOk(void *h) { return isDev(h, WAVE_MAGIC); }

/* ---- MIDI output ---- */

int midiOutOpen(void **handle, intptr_t id, void *callback, intptr_t instance, int flags)
{
	logf_("midiOutOpen device=%ld flags=0x%x", (long)id, flags);
	if (id != 0 && id != -1) return MMSYSERR_BADDEVICEID;
	openDev(handle, MIDI_MAGIC);
	return MMSYSERR_NOERROR;
}

int midiOutShortMsg(void *h, uint32_t msg)
{
	if (!midiOk(h)) return MMSYSERR_INVALHANDLE;
	logf_("midiOutShortMsg status=0x%02X data1=%u data2=%u", msg & 0xFF, (msg >> 8) & 0x7F, (msg >> 16) & 0x7F);
	return MMSYSERR_NOERROR;
}

int midiOutSetVolume(void *h, uint32_t volume)
{
	logf_("midiOutSetVolume left=%u right=%u", volume & 0xFFFF, volume >> 16);
	return MMSYSERR_NOERROR;
}

int midiOutReset(void *h) { logf_("midiOutReset"); return midiOk(h) ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE; }

int midiOutClose(void *h)
{
	logf_("midiOutClose");
	return closeDev(h, MIDI_MAGIC);
}

/* ---- wave output ---- */

int waveOutOpen(void **handle, intptr_t id, WaveFmt *fmt, void *callback, intptr_t instance, int flags)
{
	logf_("waveOutOpen device=%ld format=%d channels=%d rate=%d bits=%d flags=0x%x",
		(long)id, fmt->tag, fmt->channels, fmt->rate, fmt->bits, flags);
	if (id != 0 && id != -1) return MMSYSERR_BADDEVICEID;
	openDev(handle, WAVE_MAGIC);
	return MMSYSERR_NOERROR;
}

int waveOutPrepareHeader(void *h, WaveHdr *hdr, int size)
{
	if (!waveOk(h)) return MMSYSERR_INVALHANDLE;
	hdr->flags = (hdr->flags | WHDR_PREPARED) & ~WHDR_DONE;
	logf_("waveOutPrepareHeader bytes=%d", hdr->length);
	return MMSYSERR_NOERROR;
}

int waveOutUnprepareHeader(void *h, WaveHdr *hdr, int size)
{
	hdr->flags &= ~WHDR_PREPARED;
	logf_("waveOutUnprepareHeader");
	return MMSYSERR_NOERROR;
}

/* Takes the buffer as played at once: counts its bytes and hands it back done. */
int waveOutWrite(void *h, WaveHdr *hdr, int size)
{
	if (!waveOk(h)) return MMSYSERR_INVALHANDLE;
	Dev *d = h;
	d->written += (uint32_t)hdr->length;
	hdr->flags = (hdr->flags | WHDR_DONE) & ~WHDR_INQUEUE;
	logf_("waveOutWrite bytes=%d total=%u", hdr->length, d->written);
	return MMSYSERR_NOERROR;
}

int waveOutSetVolume(void *h, uint32_t volume)
{
	logf_("waveOutSetVolume left=%u right=%u", volume & 0xFFFF, volume >> 16);
	return MMSYSERR_NOERROR;
}

int waveOutPause(void *h) { logf_("waveOutPause"); return waveOk(h) ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE; }
int waveOutRestart(void *h) { logf_("waveOutRestart"); return waveOk(h) ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE; }
int waveOutReset(void *h) { logf_("waveOutReset"); return waveOk(h) ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE; }

int waveOutGetPosition(void *h, uint32_t *mmtime, int size)
{
	if (!waveOk(h)) return MMSYSERR_INVALHANDLE;
	mmtime[0] = TIME_BYTES;
	mmtime[1] = ((Dev *)h)->written;
	logf_("waveOutGetPosition bytes=%u", mmtime[1]);
	return MMSYSERR_NOERROR;
}

int waveOutClose(void *h)
{
	if (!waveOk(h)) return MMSYSERR_INVALHANDLE;
	logf_("waveOutClose written=%u", ((Dev *)h)->written);
	return closeDev(h, WAVE_MAGIC);
}
