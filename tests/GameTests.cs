/*
 * Plays the game window through Harness, which starts each test on fresh settings changed by the
 * setup action, and compares the wave files it played, named in order by Heard, with focus and
 * board state. A call to Heard first empties what earlier steps played, so each assertion sees
 * only its own step. Settings outlive a window, which the last test uses to reopen with
 * keepSettings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// One test for each job of the game window, played through its menus, keys, cards and text box.
/// </summary>
public class GameTests {
	[Fact]
	public void StartOpensTheStoredBoardInTheStoredInputMode () {
		using (Harness h = new Harness ()) {
			Assert.Equal ("2x3", h.Board);
			// Row labels run top down, then column letters, so focus starts on the top-left card,
			// A2.
			Assert.Equal ("2 1 A B C", string.Join (" ", h.Form.Controls.OfType<Label> ().Select (l => l.Text)));
			Assert.Same (h.Button ("A2"), h.Form.ActiveControl);
			Assert.Equal ("appstart buttons card1 letter-A letter-2 cardok", h.Heard ());
		}
		// In text mode the start announces only the mode, without a card.
		using (Harness h = new Harness (() => { Settings.SetUI ("T"); Settings.SetBoardRows (4); Settings.SetBoardColumns (5); })) {
			Assert.Equal ("4x5", h.Board);
			Assert.Same (h.TextBox, h.Form.ActiveControl);
			Assert.Equal ("appstart text", h.Heard ());
		}
	}

	[Fact]
	public void StartWithABoardThatFailsCheckGameExitsWithCode1 () {
		// A failing check ends the process, so the program runs in its own mono process and its
		// exit code and standard output are read.
		Settings.SetBoardRows (3);
		Settings.SetBoardColumns (3);
		ProcessStartInfo start = new ProcessStartInfo ("mono", "\"" + typeof (BlindMemoryForm).Assembly.Location + "\"");
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		using (Process program = Process.Start (start)) {
			string output = program.StandardOutput.ReadToEnd ();
			program.WaitForExit ();
			Assert.Equal (1, program.ExitCode);
			Assert.Equal ("The playing field must have an even number of fields", output.Trim ());
		}
	}

	[Fact]
	public void ButtonsPlayTheGameToItsEnd () {
		using (Harness h = new Harness ()) {
			h.Heard ();
			string first = "A2", partner = h.PartnerOf (first);
			string other = h.Positions ().First (p => p != first && p != partner);
			string sound = h.SoundOf (first);
			h.Click (first);
			// An open card shows X; the first card plays its number, position and sound.
			Assert.Equal ("card1 letter-A letter-2 " + sound, h.Heard ());
			Assert.Equal ("X", h.Button (first).Text);
			h.Click (first);
			// Picking the open card again is refused as card two.
			Assert.Equal ("card2 letter-A letter-2 " + sound + " mustnotbethesame", h.Heard ());
			h.Click (other);
			// A wrong pair closes both cards, and the next pick counts as card one again.
			Assert.Equal ("card2 " + Harness.Said (other) + " " + h.SoundOf (other) + " nonmatching", h.Heard ());
			Assert.Equal ("", h.Button (first).Text + h.Button (other).Text);

			h.Button (first).Focus ();
			Harness.Pump ();
			h.Heard ();
			// Space on a focused card acts as a click.
			h.Press (Keys.Space);
			Assert.Equal ("card1 letter-A letter-2 " + sound, h.Heard ());
			h.Click (partner);
			Assert.Equal ("card2 " + Harness.Said (partner) + " " + sound + " matching", h.Heard ());
			// A matched pair stays shown, and picking it again keeps the card number at one.
			Assert.Equal ("XX", h.Button (first).Text + h.Button (partner).Text);
			h.Click (first);
			Assert.Equal ("card1 letter-A letter-2 " + sound + " alreadydone", h.Heard ());

			string last = "";
			// ToList fixes the unmatched cards before clicks change their text, and the ordinal
			// test keeps one card of each pair; the last pair adds completed, then a fresh 2x3
			// deal shows every card closed.
			foreach (string pos in h.Positions ().Where (p => h.Button (p).Text == "" && string.CompareOrdinal (p, h.PartnerOf (p)) < 0).ToList ()) {
				h.Click (pos);
				h.Click (h.PartnerOf (pos));
				last = h.Heard ();
			}
			Assert.EndsWith ("matching completed", last);
			Assert.Equal ("2x3", h.Board);
			Assert.All (h.Positions (), p => Assert.Equal ("", h.Button (p).Text));
		}
	}

	[Fact]
	public void TypedPositionsPlayAndEveryKeyIsSpoken () {
		using (Harness h = new Harness (() => Settings.SetUI ("T"))) {
			h.Heard ();
			// Every typed character is spoken as it is entered.
			h.Type ("b");
			Assert.Equal ("letter-b", h.Heard ());
			h.Press (Keys.Back);
			Assert.Equal ("back", h.Heard ());
			h.Type ("A2");
			h.Heard ();
			h.Press (Keys.Left);
			Assert.Equal ("left", h.Heard ());
			h.Press (Keys.Right);
			Assert.Equal ("right", h.Heard ());
			h.Press (Keys.F2);
			// F2 reads the text box back, letter by letter.
			Assert.Equal ("letter-A letter-2", h.Heard ());

			string sound = h.SoundOf ("A2"), partner = h.PartnerOf ("A2");
			h.Press (Keys.Return);
			Assert.Equal ("enter card1 letter-A letter-2 " + sound, h.Heard ());
			// Return empties the box and keeps focus there for the next position.
			Assert.Equal ("", h.TextBox.Text);
			Assert.Same (h.TextBox, h.Form.ActiveControl);
			h.Enter ("a2");
			// Lower case is accepted and spoken as typed.
			Assert.Equal ("enter card2 letter-a letter-2 " + sound + " mustnotbethesame", h.Heard ());
			h.Enter (partner.ToLower ());
			Assert.EndsWith (sound + " matching", h.Heard ());
			h.Enter ("A2");
			Assert.EndsWith (sound + " alreadydone", h.Heard ());

			h.Enter ("D1");
			// D is past the third column and A lacks a row; both play invalidpos without counting
			// a card.
			Assert.Equal ("enter card1 letter-D letter-1 invalidpos", h.Heard ());
			h.Enter ("A");
			Assert.Equal ("enter card1 letter-A invalidpos", h.Heard ());
			h.Press (Keys.Return);
			Assert.Equal ("enter", h.Heard ());
			// An empty Return only says enter.
			Assert.Equal (1, h.Engine.getCardNo ());
		}
	}

	[Fact]
	public void ArrowKeysMoveBetweenTheCardsUpToTheEdges () {
		using (Harness h = new Harness ()) {
			h.Heard ();
			// At the top-left corner Up and Left leave focus in place.
			h.Press (Keys.Up);
			h.Press (Keys.Left);
			Assert.Same (h.Button ("A2"), h.Form.ActiveControl);
			h.Press (Keys.Right);
			// Moving focus announces the card and its state as if it were next to be picked.
			Assert.Equal ("card1 letter-B letter-2 cardok", h.Heard ());
			h.Press (Keys.Down);
			Assert.Same (h.Button ("B1"), h.Form.ActiveControl);
			Assert.Equal ("card1 letter-B letter-1 cardok", h.Heard ());
			h.Press (Keys.Down);
			// Down from the bottom row neither moves nor speaks.
			Assert.Equal ("", h.Heard ());
			h.Click ("B1");
			h.Press (Keys.Up);
			h.Press (Keys.Down);
			Assert.Equal ("card2 letter-B letter-1 alreadydone", h.Heard ());
		}
	}

	[Fact]
	public void CtrlTAndCtrlBSwitchTheInputMode () {
		using (Harness h = new Harness ()) {
			h.Heard ();
			h.Press (Keys.Control | Keys.T);
			Assert.Same (h.TextBox, h.Form.ActiveControl);
			Assert.Equal ("text", h.Heard ());
			h.Press (Keys.Control | Keys.B);
			Assert.Same (h.Button ("A2"), h.Form.ActiveControl);
			Assert.Equal ("buttons card1 letter-A letter-2 cardok", h.Heard ());
		}
	}

	[Fact]
	public void NewGameRebuildsTheBoardInEachSize () {
		using (Harness h = new Harness (() => Settings.SetUI ("T"))) {
			h.Heard ();
			// The New Game menu lists one item per size, named as rows x columns.
			foreach (MenuItem size in h.Menu ("&New Game", null).MenuItems) {
				size.PerformClick ();
				Harness.Pump ();
				Assert.Equal (size.Text, h.Board);
				Assert.Equal ("newgame" + size.Text, h.Heard ());
				Assert.Same (h.TextBox, h.Form.ActiveControl);
			}
			h.Press (Keys.Control | Keys.B);
			string[] sizes = { "2x3", "2x4", "2x5", "3x4", "4x4", "4x5" };
			for (int i = 0; i < sizes.Length; i++) {
				// The function keys are consecutive enum values, so F3 to F8 pick the sizes in
				// this order; focus goes to the top-left card, whose row digit is the row count,
				// so 3x4 lands on A3.
				h.Press (Keys.F3 + i);
				Assert.Equal (sizes [i], h.Board);
				string topLeft = "A" + sizes [i] [0];
				Assert.Same (h.Button (topLeft), h.Form.ActiveControl);
				Assert.EndsWith ("newgame" + sizes [i] + " card1 " + Harness.Said (topLeft) + " cardok", h.Heard ());
			}

			// Back to 2x3 first, so a refused size shows as an unchanged 2x3 board.
			h.Press (Keys.F3);
			string appData = Environment.GetEnvironmentVariable ("APPDATA");
			string fewSounds = Path.Combine (Path.GetTempPath (), "blindmemory-few-sounds");
			Directory.CreateDirectory (Path.Combine (fewSounds, "ZikornShpilBlind", "sounds"));
			// Nine sounds cannot cover a 4x5 board, so F8 must change nothing and say nothing.
			for (int i = 1; i <= 9; i++) {
				File.Copy (h.Engine.getRef ("A1").strRef.Substring (5), Path.Combine (fewSounds, "ZikornShpilBlind", "sounds", i + ".wav"), true);
			}
			try {
				Environment.SetEnvironmentVariable ("APPDATA", fewSounds);
				h.Heard ();
				h.Press (Keys.F8);
				Assert.Equal ("2x3", h.Board);
				Assert.Equal ("", h.Heard ());
			} finally {
				Environment.SetEnvironmentVariable ("APPDATA", appData);
			}
		}
	}

	[Fact]
	public void SpeechOutputCanBeTurnedOffAndOn () {
		using (Harness h = new Harness ()) {
			h.Heard ();
			MenuItem menu = h.Menu ("&Speech output", null);
			// The check marks are set when the menu pops up, so OnPopup is called by hand.
			Action popup = () => typeof (MenuItem).GetMethod ("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (menu, new object[] { EventArgs.Empty });
			h.Press (Keys.Control | Keys.D);
			Assert.False (Settings.GetSpeechOutput ());
			Assert.IsType<BlindMemorySpeechDummy> (BlindMemorySpeechFactory.Create ());
			popup ();
			Assert.False (h.Menu ("&Speech output", "&Activate").Checked);
			Assert.True (h.Menu ("&Speech output", "&Deactivate").Checked);
			h.Click ("A2");
			// With speech off, only the card sound plays.
			Assert.Equal (h.SoundOf ("A2"), h.Heard ());

			h.Press (Keys.Control | Keys.A);
			Assert.True (Settings.GetSpeechOutput ());
			popup ();
			Assert.True (h.Menu ("&Speech output", "&Activate").Checked);
			Assert.False (h.Menu ("&Speech output", "&Deactivate").Checked);
			h.Click ("A2");
			// A2 is still open, so this pick is refused as card two.
			Assert.Equal ("card2 letter-A letter-2 " + h.SoundOf ("A2") + " mustnotbethesame", h.Heard ());
		}
	}

	[Fact]
	public void CtrlF2ToF5SetTheVolumesWithinTheirRange () {
		// The percent scaled to 0..65535 fills both the low and the high word, one per channel;
		// shift binds before or, so 10 gives 6553 in each half.
		Func<int, int> bothChannels = percent => percent * 65535 / 100 | percent * 65535 / 100 << 16;
		// Each key moves its volume by ten within 0..100: messages 95 reach 100, then 90; card 5
		// drops to 0, then rises to 10.
		using (Harness h = new Harness (() => { Settings.SetVolumeMessages (95); Settings.SetVolumeMemoryCard (5); })) {
			h.Heard ();
			h.Press (Keys.Control | Keys.F2);
			Assert.Equal ("enter", h.Heard ());
			Assert.Equal (100, Settings.GetVolumeMessages ());
			Assert.Equal (bothChannels (100), Harness.DeviceVolume ());
			h.Press (Keys.Control | Keys.F3);
			Assert.Equal ("enter", h.Heard ());
			Assert.Equal (bothChannels (90), Harness.DeviceVolume ());

			h.Press (Keys.Control | Keys.F5);
			// Card volume keys play the A1 card sound as a sample.
			Assert.Equal (h.SoundOf ("A1"), h.Heard ());
			Assert.Equal (0, Settings.GetVolumeMemoryCard ());
			Assert.Equal (0, Harness.DeviceVolume ());
			h.Press (Keys.Control | Keys.F4);
			Assert.Equal (h.SoundOf ("A1"), h.Heard ());
			Assert.Equal (bothChannels (10), Harness.DeviceVolume ());
		}
	}

	[Fact]
	public void AboutShowsTheNameAndCopyright () {
		using (Harness h = new Harness ()) {
			string shown = null;
			// The box is modal, so PerformClick blocks; the timer ticks inside its loop, reads the
			// title and the hidden text field, and closes it.
			Timer timer = new Timer ();
			timer.Interval = 300;
			timer.Tick += delegate {
				timer.Stop ();
				Form box = Application.OpenForms.Cast<Form> ().Single (f => f != h.Form);
				shown = box.Text + ": " + box.GetType ().GetField ("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (box);
				box.Close ();
			};
			timer.Start ();
			h.Menu ("&Info", "&About this program...").PerformClick ();
			Assert.Equal ("About this program: Zikorn shpil for blind people\nCopyright (c) by Jane Doe (2008)", shown);
		}
	}

	[Fact]
	public void CloseStoresTheBoardAndInputModeForTheNextStart () {
		using (Harness h = new Harness ()) {
			// F4 picks 2x4 and Ctrl+T text mode; both must survive the close.
			h.Press (Keys.F4);
			h.Press (Keys.Control | Keys.T);
			h.Heard ();
			h.Form.Close ();
			Assert.Equal ("append", h.Heard ());
			Assert.Equal ("T", Settings.GetUI ());
		}
		using (Harness h = new Harness (null, true)) {
			Assert.Equal ("2x4", h.Board);
			Assert.Same (h.TextBox, h.Form.ActiveControl);
		}
	}
}
