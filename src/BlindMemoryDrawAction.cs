/*
 * Three interchangeable sets of reactions to the steps of one board pick, which the engine's
 * doDraw calls in turn: begin, announce the pick, then one outcome, then end. Each method fetches
 * the shared speech object from BlindMemorySpeechFactory at call time rather than holding one. The
 * variants differ only in which steps they voice. BlindMemoryDrawActionButtonSeeing speaks just
 * the opening cue and the card sound. The button variant speaks every step except an invalid
 * position and the end. The text variant speaks every step except the end, since typed input can
 * name a cell that does not exist.
 */
using System;

/// <summary>
/// Speaks only the opening cue and the card sound; coordinates and outcomes stay silent.
/// </summary>
public class BlindMemoryDrawActionButtonSeeing : IBlindMemoryDrawAction {
	public BlindMemoryDrawActionButtonSeeing () {}
	public void ActionBegin () {
		// Create returns the factory's cached instance, so each call follows any switch made by
		// BlindMemorySpeechFactory.Update.
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakBegin ();
	}
	public void ActionEnd () {
	}
	public void ActionInvalidPos () {
	}
	public void ActionAlreadyDone () {
	}
	public void ActionMustNotBeTheSame () {
	}
	public void ActionMatching () {
	}
	public void ActionNotMatching () {
	}
	public void ActionCompleted () {
	}
	public void ActionSpeakCurrent (int cardNo, String strPos) {
	}
	public void ActionSpeakMemoryCard (String strRef) {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakMemoryCard (strRef);
	}
}

/// <summary>
/// Used for button clicks. A clicked button always names a real cell, so ActionInvalidPos stays
/// silent.
/// </summary>
public class BlindMemoryDrawActionButtonBlind : IBlindMemoryDrawAction {
	public BlindMemoryDrawActionButtonBlind () {}
	public void ActionBegin () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakBegin ();
	}
	public void ActionEnd () {
	}
	public void ActionInvalidPos () {
	}
	public void ActionAlreadyDone () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakAlreadyDone ();
	}
	public void ActionMustNotBeTheSame () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakMustNotBeTheSame ();
	}
	public void ActionMatching () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakMatching ();
	}
	public void ActionNotMatching () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakNonMatching ();
	}
	public void ActionCompleted () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakCompleted ();
	}
	/// <summary>
	/// Reads back the pick number of the turn (1 or 2) together with the cell name.
	/// </summary>
	public void ActionSpeakCurrent (int cardNo, String strPos) {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakCardNoAndPosString (cardNo, strPos);
	}
	public void ActionSpeakMemoryCard (String strRef) {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakMemoryCard (strRef);
	}
}

/// <summary>
/// Used for typed coordinates, where an unknown cell is possible, so ActionInvalidPos is voiced
/// too.
/// </summary>
public class BlindMemoryDrawActionText : IBlindMemoryDrawAction {
	public BlindMemoryDrawActionText () {}
	public void ActionBegin () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakBegin ();
	}
	public void ActionEnd () {
	}
	public void ActionInvalidPos () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakInvalidPos ();
	}
	public void ActionAlreadyDone () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakAlreadyDone ();
	}
	public void ActionMustNotBeTheSame () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakMustNotBeTheSame ();
	}
	public void ActionMatching () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakMatching ();
	}
	public void ActionNotMatching () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakNonMatching ();
	}
	public void ActionCompleted () {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakCompleted ();
	}
	public void ActionSpeakCurrent (int cardNo, String strPos) {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakCardNoAndPosString (cardNo, strPos);
	}
	public void ActionSpeakMemoryCard (String strRef) {
		IBlindMemorySpeech speech = BlindMemorySpeechFactory.Create ();
		speech.SpeakMemoryCard (strRef);
	}
}
