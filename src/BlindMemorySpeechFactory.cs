/// <summary>
/// Keeps one shared speech object chosen by the speech-output setting. Create builds it on first
/// use. Update replaces it, closing the old one and beginning the new one.
/// </summary>
public class BlindMemorySpeechFactory {
	private static IBlindMemorySpeech speech = null;
	
	public static IBlindMemorySpeech Create () {
		if (speech == null) {
			Update ();
		}
		return speech;
	}
	
	public static void Update () {
		IBlindMemorySpeech newSpeech = null;
		bool speechOutput = Settings.GetSpeechOutput ();
		if (speechOutput) {
			newSpeech = new BlindMemorySpeechWave ();
		} else {
			newSpeech = new BlindMemorySpeechDummy ();
		}
		if (speech != null) {
			speech.SpeakClose ();
		}
		newSpeech.SpeakBegin ();
		speech = newSpeech;
	}
}
