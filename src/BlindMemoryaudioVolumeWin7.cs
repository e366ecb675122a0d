/*
 * Sets the waveOut volume of the default device through winmm: VolumeControl saves the volume on
 * construction and restores it in its finalizer, and the helper keeps one lazily created
 * VolumeControl, turning the message and card percentages from Settings into device volumes.
 */
using System;
using System.Runtime.InteropServices;

public class VolumeControl
{
    [DllImport("winmm.dll")]
    public static extern int waveOutSetVolume(IntPtr hWaveOut, int dwVolume);

    [DllImport("winmm.dll")]
    public static extern int waveOutGetVolume(IntPtr hWaveOut, out int dwVolume);

    private int oldVolume;
    private IntPtr deviceId = IntPtr.Zero; // default sound device

    public VolumeControl() 
    {
        waveOutGetVolume(deviceId, out oldVolume);
    }

    ~VolumeControl() 
    {
        waveOutSetVolume(deviceId, oldVolume);
    }

    public void SetVolume(int volume)
    {
        // The low 16 bits set the left channel, the high 16 bits the right one.
        waveOutSetVolume(deviceId, volume | (volume << 16));
    }
}

public class VolumeControlHelper
{
    private static VolumeControlHelper vch = null;
    private VolumeControl vc;

    private VolumeControlHelper()
    {
        vc = new VolumeControl();
    }

    public static VolumeControlHelper GetInstance() 
    {
        // Created on first use; the instance and the volume saved by its VolumeControl last for
        // the rest of the program.
        if (vch == null) 
            vch = new VolumeControlHelper();
        return vch;
    }

    public void SetVolumeMessages()
    {
        vc.SetVolume(GetVolumeMessages());
    }

    public void SetVolumeMemoryCard()
    {
        vc.SetVolume(GetVolumeMemoryCard());
    }

    public int GetVolumeMessages()
    {
        int volumeMessages = Settings.GetVolumeMessages();
        // Maps a percent to 0..65535, e.g. 50 gives 32767; SetVolume applies it to both channels.
        int volume = volumeMessages * 65535 / 100;
        return volume;
    }

    public int GetVolumeMemoryCard()
    {
        // Settings are read on every call, so a changed percentage takes effect with the next
        // sound.
        int volumeMemoryCard = Settings.GetVolumeMemoryCard();
        int volume = volumeMemoryCard * 65535 / 100;
        return volume;
    }
}
