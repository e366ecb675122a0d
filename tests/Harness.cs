using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Opens a BlindMemoryForm, presses its keys and clicks its cards as the player does, and lists
/// the wave files it plays: inotify sees them opened in the speech and sounds folders.
/// </summary>
public class Harness : IDisposable {
	[DllImport ("libc")] static extern int inotify_init1 (int flags);
	[DllImport ("libc")] static extern int inotify_add_watch (int fd, string path, uint mask);
	[DllImport ("libc")] static extern IntPtr read (int fd, byte[] buf, IntPtr count);
	[DllImport ("libc")] static extern int close (int fd);
	[DllImport ("winmm.dll")] static extern int waveOutGetVolume (IntPtr hWaveOut, out int dwVolume);

	const int IN_NONBLOCK = 0x800, IN_OPEN = 0x20;
	const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102;
	static readonly BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

	int fd;
	public BlindMemoryForm Form;

	/// <summary>
	/// Starts on a fresh settings store, changed by setup, unless keepSettings is set.
	/// </summary>
	public Harness (Action setup = null, bool keepSettings = false) {
		if (!keepSettings) {
			Registry.CurrentUser.DeleteSubKeyTree (@"SOFTWARE\Pell Norrin", false);
			setup?.Invoke ();
		}
		BlindMemorySpeechFactory.Update ();
		fd = inotify_init1 (IN_NONBLOCK);
		inotify_add_watch (fd, AppPaths.GetSpeechPath (), IN_OPEN);
		inotify_add_watch (fd, AppPaths.GetSoundsPath (), IN_OPEN);
		Form = new BlindMemoryForm ();
		Form.Show ();
		Pump ();
	}

	public BlindMemoryEngine Engine {
		get { return (BlindMemoryEngine) typeof (BlindMemoryForm).GetField ("engine", Hidden).GetValue (Form); }
	}

	public BlindMemoryButton Button (string pos) { return (BlindMemoryButton) Form.Controls [pos]; }

	public BlindMemoryTextBox TextBox { get { return Form.Controls.OfType<BlindMemoryTextBox> ().Single (); } }

	public string Board {
		get {
			int cards = Form.Controls.OfType<BlindMemoryButton> ().Count ();
			Assert.Equal (Engine.getRows () * Engine.getCols (), cards);
			return Engine.getRows () + "x" + Engine.getCols ();
		}
	}

	public MenuItem Menu (string title, string item) {
		MenuItem menu = Form.Menu.MenuItems.Cast<MenuItem> ().Single (m => m.Text == title);
		return item == null ? menu : menu.MenuItems.Cast<MenuItem> ().Single (m => m.Text == item);
	}

	/// <summary>
	/// The name of the card sound at pos, and the position of its partner.
	/// </summary>
	public string SoundOf (string pos) {
		return System.IO.Path.GetFileNameWithoutExtension (Engine.getRef (pos).strRef);
	}

	public string PartnerOf (string pos) {
		return Positions ().Single (p => p != pos && SoundOf (p) == SoundOf (pos));
	}

	public IEnumerable<string> Positions () {
		return Form.Controls.OfType<BlindMemoryButton> ().Select (b => b.Name).ToList ();
	}

	/// <summary>
	/// The position as the prompts speak it, e.g. "letter-B letter-2".
	/// </summary>
	public static string Said (string pos) {
		return string.Join (" ", pos.Select (c => "letter-" + c));
	}

	public void Click (string pos) { Button (pos).PerformClick (); Pump (); }

	/// <summary>
	/// A key as the message loop hands it on: first to ProcessCmdKey of the focused control, which
	/// passes it to the form, then, when nothing took it, to the control as key down, the character
	/// of Back, Return or Space, and key up.
	/// </summary>
	public void Press (Keys keyData) {
		Control c = Form.ActiveControl ?? Form;
		object[] args = { Message.Create (c.Handle, WM_KEYDOWN, (IntPtr) (int) keyData, IntPtr.Zero), keyData };
		if (! (bool) typeof (Control).GetMethod ("ProcessCmdKey", Hidden).Invoke (c, args)) {
			Send (c, WM_KEYDOWN, (int) keyData);
			if (keyData == Keys.Back || keyData == Keys.Return || keyData == Keys.Space) {
				Send (c, WM_CHAR, (int) keyData);
			}
			Send (c, WM_KEYUP, (int) keyData);
		}
		Pump ();
	}

	public void Type (string text) {
		foreach (char ch in text) {
			Send (Form.ActiveControl, WM_CHAR, ch);
		}
		Pump ();
	}

	public void Enter (string text) { Type (text); Press (Keys.Return); }

	static void Send (Control c, int msg, int wParam) {
		object[] args = { Message.Create (c.Handle, msg, (IntPtr) wParam, IntPtr.Zero) };
		typeof (Control).GetMethod ("WndProc", Hidden).Invoke (c, args);
	}

	public static void Pump () {
		for (int i = 0; i < 10; i++) {
			Application.DoEvents ();
			Thread.Sleep (20);
		}
	}

	/// <summary>
	/// Waits for the queued prompts, then names the files played since the last call, in order.
	/// </summary>
	public string Heard () {
		BlindMemorySpeechFactory.Create ().SpeakWait ();
		Thread.Sleep (300);
		List<string> names = new List<string> ();
		byte[] buf = new byte [65536];
		int n;
		while ((n = (int) read (fd, buf, (IntPtr) buf.Length)) > 0) {
			for (int off = 0; off < n; ) {
				int len = BitConverter.ToInt32 (buf, off + 12);
				string name = Encoding.ASCII.GetString (buf, off + 16, len).TrimEnd ('\0');
				if (name.EndsWith (".wav")) {
					names.Add (name.Substring (0, name.Length - 4));
				}
				off += 16 + len;
			}
		}
		return string.Join (" ", names);
	}

	/// <summary>
	/// The level last set on the wave-out device.
	/// </summary>
	public static int DeviceVolume () {
		int volume;
		waveOutGetVolume (IntPtr.Zero, out volume);
		return volume;
	}

	public void Dispose () {
		if (!Form.IsDisposed) {
			Form.Close ();
			Form.Dispose ();
		}
		close (fd);
	}
}
