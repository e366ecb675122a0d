/*
 * Stand-in for the Windows wave-out device's volume calls in winmm.dll, which
 * VolumeControl (src/BlindMemoryaudioVolumeWin7.cs) imports. There is no such
 * device here: this library only keeps the level that was set last (the full
 * level before any) and hands it back. Every call returns 0 (no error).
 * Built as libwinmm.so, which Mono loads for "winmm.dll".
 */
#include <stdint.h>

static int32_t volume = -1; /* 0xFFFFFFFF: both channels at full level */

int32_t waveOutSetVolume(void *hWaveOut, int32_t dwVolume)
{
    (void)hWaveOut;
    volume = dwVolume;
    return 0;
}

int32_t waveOutGetVolume(void *hWaveOut, int32_t *dwVolume)
{
    (void)hWaveOut;
    *dwVolume = volume;
    return 0;
}
