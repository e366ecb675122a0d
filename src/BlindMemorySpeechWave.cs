/*
 * Speaks by queuing wave file paths that one background thread plays in order. Queue and thread
 * are static, so every instance shares them. Each entry carries a one-character prefix: '#' marks
 * a phrase from the speech folder played at the message volume, '!' a memory card sound played at
 * the card volume. Callers start each announcement with SpeakBegin, which stops the thread, drops
 * pending entries and starts a fresh thread, then queue phrases and may block in SpeakWait until
 * all have played.
 */
using System;
using System.Collections;
using System.Media;
using System.Threading;

public class BlindMemorySpeechWave : IBlindMemorySpeech
{
    private static Thread thread = null;
    private static Queue filenames = Queue.Synchronized(new Queue());

    public void SpeakClose()
    {
        // Stops playback only; entries left in the queue stay until the next SpeakBegin clears
        // them.
        if (thread != null) thread.Abort();
    }

    public void SpeakBegin()
    {
        // The old thread is aborted even mid-sound, so a new announcement cuts off the previous
        // one.
        if (thread != null) thread.Abort();		
        filenames.Clear();
		
		thread = new Thread(new ThreadStart(ThreadProc));
        thread.Start();		
    }

    public void SpeakWait()
    {
        // Polls every 10 ms; because the player removes an entry only after it finished playing,
        // an empty queue means the last sound has ended, and the calling thread is blocked until
        // then.
        if (filenames == null) return;
        while (filenames.Count > 0) 
        {
            Thread.Sleep(10);
        }
    }

    // This method is passed to the thread constructor.
    // It does not take parameters.
    private static void ThreadProc()
    {
        try {
            // The first sound after each SpeakBegin is delayed by 300 ms.
            Thread.Sleep(300);
            while (true)
            {
                while(filenames.Count > 0)
                {
                    // Peek leaves the entry counted in the queue while it plays; Dequeue comes
                    // after PlaySync.
                    string filename = (string)filenames.Peek();

                    // The prefix picks the volume, set on the device before each file.
                    if (filename[0] == '#')
                        VolumeControlHelper.GetInstance().SetVolumeMessages();
                    else
                        VolumeControlHelper.GetInstance().SetVolumeMemoryCard();
                    
                    // Substring(1) strips the prefix to leave the path.
                    SoundPlayer player = new SoundPlayer(filename.Substring(1));
                    try
                    {
                        player.PlaySync();
                    }
                    catch (Exception e) when (!(e is ThreadAbortException))
                    {
                        // A missing or unreadable file is skipped, so the queue still empties.
                    }
                    filenames.Dequeue();
                }

                // When idle the thread polls every 100 ms and does not end by itself; only an
                // exception, such as the abort, stops it.
                Thread.Sleep(100);
            }
        }
        catch (Exception)
        {
            // ignore it
        }
    }

    public void SpeakEnter()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_ENTER);
    }

    public void SpeakAlreadyDone()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_ALREADYDONE);
    }

    public void SpeakCardOK()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_CARDOK);
    }

    public void SpeakMatching()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_MATCHING);
    }

    public void SpeakNonMatching()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_NONMATCHING);
    }

    public void SpeakCompleted()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_COMPLETED);
    }

    public void SpeakMustNotBeTheSame()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_MUSTNOTBETHESAME);
    }

    public void SpeakInvalidPos()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_INVALIDPOS);
    }

    public void SpeakAppStart()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_APPSTART);
    }

    public void SpeakAppEnd()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_APPEND);
    }

    public void SpeakButtons()
    {
       PlaySpeechWaveFile(WaveFilenames.WAVE_BUTTONS);
    }

    public void SpeakText()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_TEXT);
    }

    public void SpeakLeft()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_LEFT);
    }

    public void SpeakRight()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_RIGHT);
    }
    
    public void SpeakBack()
    {
        PlaySpeechWaveFile(WaveFilenames.WAVE_BACK);
    }

    public void SpeakNewGame(int rows, int cols)
    {
       // Only these six sizes have a phrase; any other size queues nothing.
       if (rows == 2 && cols == 3)
       {
            PlaySpeechWaveFile(WaveFilenames.WAVE_NEWGAME2X3);
       } else if (rows == 2 && cols == 4)
       {
            PlaySpeechWaveFile(WaveFilenames.WAVE_NEWGAME2X4);
       } else if (rows == 2 && cols == 5)
       {
            PlaySpeechWaveFile(WaveFilenames.WAVE_NEWGAME2X5);
       } else if (rows == 3 && cols == 4)
       {
            PlaySpeechWaveFile(WaveFilenames.WAVE_NEWGAME3X4);
       } else if (rows == 4 && cols == 4)
       {
            PlaySpeechWaveFile(WaveFilenames.WAVE_NEWGAME4X4);
       } else if (rows == 4 && cols == 5)
       {
            PlaySpeechWaveFile(WaveFilenames.WAVE_NEWGAME4X5);
       }
    }

    public void SpeakMemoryCard(String strRef)
    {
       // The file path after the first colon is queued as given, not under the speech folder, and
       // types other than "wave" are ignored.
       int pos = strRef.IndexOf(":");
       string srcType = strRef.Substring(0, pos);
       string filename = strRef.Substring(pos+1);

       if (srcType == "wave")
       {
            PlaySoundWaveFile(filename);
       }
    }

    public void SpeakPosLetter(char posCh)
    {
        // The volume is set here on the caller's thread and again by the player before each entry.
        VolumeControlHelper.GetInstance().SetVolumeMessages();
        PlaySpeechWaveFile(LetterToWaveFile(posCh));
    }
    
    public void SpeakPosString(string posStr)
    {
        VolumeControlHelper.GetInstance().SetVolumeMessages();

        string[] filenamesToPlay;

        // Only the first two characters are spoken: "B3" queues letter-B.wav then letter-3.wav,
        // and an empty string queues empty.wav.
        if (posStr.Length >= 2)
        {
            filenamesToPlay = new string[] { LetterToWaveFile(posStr[0]), LetterToWaveFile(posStr[1]) };
            PlaySpeechWaveFiles(filenamesToPlay);
        } else if (posStr.Length == 1)
        {
            PlaySpeechWaveFile(LetterToWaveFile(posStr[0]));
        } else
        {
            PlaySpeechWaveFile(WaveFilenames.WAVE_EMPTY);
        }
    }

    public void SpeakCardNoAndPosString(int cardNo, string posStr)
    {
        VolumeControlHelper.GetInstance().SetVolumeMessages();

        // Any card number other than 2 is announced as card 1.
        string filenameCardNo = WaveFilenames.WAVE_CARD1;
        if (cardNo == 2) {
            filenameCardNo = WaveFilenames.WAVE_CARD2;
        }

        PlaySpeechWaveFile(filenameCardNo);
        SpeakPosString(posStr);
    }

    private void PlaySpeechWaveFile(string filename)
    {
        string filenameWave = GetSpeechWaveFileName(filename);
        filenames.Enqueue("#" + filenameWave);
    }
    
    private void PlaySoundWaveFile(string filename)
    {
        filenames.Enqueue("!" + filename);
    }

    private void PlaySpeechWaveFiles(string[] filenamesToPlay)
    {
        for (int i = 0; i < filenamesToPlay.Length; i++)
        {
            string filenameWave = GetSpeechWaveFileName(filenamesToPlay[i]);
            filenames.Enqueue("#" + filenameWave);
        }
    }
    
    private string GetSpeechWaveFileName(string filename)
    {
        return AppPaths.GetSpeechPath() + System.IO.Path.DirectorySeparatorChar + filename;
    }

    private string LetterToWaveFile(char letter)
    {
        // The character is used as is, so 'b' and 'B' map to different files.
        return "letter-" + letter + ".wav";
    }
}
