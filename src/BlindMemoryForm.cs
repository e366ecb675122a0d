/*
 * Serves as the main window and the engine's IBlindMemoryUI. It builds a grid of buttons named by
 * board coordinate, row and column labels, and a text box for typed coordinates, plus menus and
 * keyboard shortcuts. A button click and Enter in the text box both go to engine.doDraw, each with
 * its own draw action, and the engine calls back updateButtons and repaintButtons. Changing the
 * board size disposes every control and rebuilds the layout from the engine's new dimensions.
 * Board size, input mode ("T" for text, "B" for buttons) and speech on/off are kept in Settings
 * between runs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

public class BlindMemoryForm : Form, IBlindMemoryUI {
	/// <summary>
	/// Replaced whenever speech output is switched, so it always matches the factory's current
	/// instance.
	/// </summary>
	IBlindMemorySpeech speech;
	BlindMemoryEngine engine;
	BlindMemoryTextBox textBox;
	BlindMemoryButton[,] buttons;
	Label[] labelRows;
	Label[] labelCols;
	MenuItem menuItemSpeechOutputActivate;
	MenuItem menuItemSpeechOutputDeactivate;

	public BlindMemoryForm () {
		speech = BlindMemorySpeechFactory.Create ();
		engine = new BlindMemoryEngine (this);
		string strError;
		int rows = Settings.GetBoardRows();
		int cols = Settings.GetBoardColumns();
		// If the stored size is rejected, the process exits with code 1 before any menu or control
		// exists.
		if (!engine.setGameParameters (rows, cols, out strError)) {
			System.Console.WriteLine (strError);
			System.Environment.Exit (1);
		} else {
			//
			// create the main menu
			//
			MainMenu menu = new MainMenu ();

			//
			// create the speech output menu
			//
			MenuItem menuItem1 = new MenuItem ("&Speech output");
			// The check marks are set from Settings each time the menu opens, so they need no
			// other upkeep.
			menuItem1.Popup += new EventHandler(SpeechOutputPopupHandler);

			this.menuItemSpeechOutputActivate = new MenuItem ("&Activate");
			this.menuItemSpeechOutputActivate.Shortcut = Shortcut.CtrlA;
			this.menuItemSpeechOutputActivate.Click += new EventHandler (SpeechOutputActivateHandler);
			menuItem1.MenuItems.Add (this.menuItemSpeechOutputActivate);

			this.menuItemSpeechOutputDeactivate = new MenuItem ("&Deactivate");
			this.menuItemSpeechOutputDeactivate.Shortcut = Shortcut.CtrlD;
			this.menuItemSpeechOutputDeactivate.Click += new EventHandler (SpeechOutputDeactivateHandler);
			menuItem1.MenuItems.Add (this.menuItemSpeechOutputDeactivate);

			menu.MenuItems.Add (menuItem1);

			//
			// create the new game submenu
			//
			MenuItem menuItem2 = new MenuItem ("&New Game");

			MenuItem menuItem21 = new MenuItem ("2x3");
			menuItem21.Click += new EventHandler (Game2x3Handler);
			menuItem2.MenuItems.Add (menuItem21);
			
			MenuItem menuItem22 = new MenuItem ("2x4");
			menuItem22.Click += new EventHandler (Game2x4Handler);
			menuItem2.MenuItems.Add (menuItem22);

			MenuItem menuItem23 = new MenuItem ("2x5");
			menuItem23.Click += new EventHandler (Game2x5Handler);
			menuItem2.MenuItems.Add (menuItem23);

			MenuItem menuItem24 = new MenuItem ("3x4");
			menuItem24.Click += new EventHandler (Game3x4Handler);
			menuItem2.MenuItems.Add (menuItem24);

			MenuItem menuItem25 = new MenuItem ("4x4");
			menuItem25.Click += new EventHandler (Game4x4Handler);
			menuItem2.MenuItems.Add (menuItem25);

			MenuItem menuItem26 = new MenuItem ("4x5");
			menuItem26.Click += new EventHandler (Game4x5Handler);
			menuItem2.MenuItems.Add (menuItem26);

			menu.MenuItems.Add (menuItem2);

			//
			// create the info menu
			//
			MenuItem menuItem99 = new MenuItem ("&Info");

			MenuItem menuItem991 = new MenuItem ("&About this program...");
			menuItem991.Click += new EventHandler (InfoAboutHandler);
			menuItem99.MenuItems.Add (menuItem991);

			menu.MenuItems.Add (menuItem99);

			//
			// add our menu to the form
			//
			Menu = menu;

			//
			// setup controls and form
			//
			setupControls ();
			// OnResize calls setupSize, which needs the controls built, so setupControls runs
			// before the client size is set here.
			Text = "Zikorn shpil for blind people";
			Location = new Point (0, 0);
			ClientSize = new Size (640, 480);
		}
	}

	/// <summary>
	/// These handlers share newGameWithSize with the F3 to F8 keys, which map to the same six
	/// sizes.
	/// </summary>
	public void Game2x3Handler (Object sender, EventArgs e) {
		newGameWithSize (2, 3);
	}

	public void Game2x4Handler (Object sender, EventArgs e) {
		newGameWithSize (2, 4);
	}

	public void Game2x5Handler (Object sender, EventArgs e) {
		newGameWithSize (2, 5);
	}

	public void Game3x4Handler (Object sender, EventArgs e) {
		newGameWithSize (3, 4);
	}

	public void Game4x4Handler (Object sender, EventArgs e) {
		newGameWithSize (4, 4);
	}

	public void Game4x5Handler (Object sender, EventArgs e) {
		newGameWithSize (4, 5);
	}

	public void SpeechOutputPopupHandler (Object sender, EventArgs e) {
		bool value = Settings.GetSpeechOutput();
		if (value) {
			menuItemSpeechOutputActivate.Checked = true;
			menuItemSpeechOutputDeactivate.Checked = false;
		} else {
			menuItemSpeechOutputActivate.Checked = false;
			menuItemSpeechOutputDeactivate.Checked = true;
		}
	}

	/// <summary>
	/// Update closes the old speech object, so the form re-fetches its own reference rather than
	/// keep the closed one.
	/// </summary>
	public void SpeechOutputActivateHandler (Object sender, EventArgs e) {
		Settings.SetSpeechOutput (true);
		BlindMemorySpeechFactory.Update ();
		speech = BlindMemorySpeechFactory.Create ();
	}

	public void SpeechOutputDeactivateHandler (Object sender, EventArgs e) {
		Settings.SetSpeechOutput (false);
		BlindMemorySpeechFactory.Update ();
		speech = BlindMemorySpeechFactory.Create ();
	}

	public void InfoAboutHandler (Object sender, EventArgs e) {
		MessageBox.Show ("Zikorn shpil for blind people\nCopyright (c) by Jane Doe (2008)", "About this program");
	}

	/// <summary>
	/// Restores focus to the input mode saved at last close; any other stored value leaves the
	/// default focus.
	/// </summary>
	protected override void OnLoad (EventArgs e) {
		base.OnLoad (e);
		string ui = Settings.GetUI ();
		if (ui == "T") {
			ActiveControl = textBox;
		} else if (ui == "B") {
			ActiveControl = buttons[0, 0];
		}
	}

	protected override void OnShown (EventArgs e) {
		base.OnShown (e);
		// Paints the window before the spoken greeting starts.
		this.Refresh ();
		speech.SpeakBegin ();
		speech.SpeakAppStart ();
		string ui = Settings.GetUI ();
		if (ui == "T") {
			speech.SpeakText ();
		} else if (ui == "B") {
			speech.SpeakButtons ();
			speech.SpeakWait ();
			// In button mode the focused first button announces itself, so the player knows where
			// they start.
			buttons[0, 0].Speak ();
		}
	}

	/// <summary>
	/// Any focus other than the text box is saved as button mode.
	/// </summary>
	protected override void OnFormClosing (FormClosingEventArgs e) {
		base.OnFormClosing (e);
		Settings.SetBoardRows (engine.getRows());
		Settings.SetBoardColumns (engine.getCols());
		if (ActiveControl == textBox) {
			Settings.SetUI("T");
		} else {
			Settings.SetUI("B");
		}
		speech.SpeakBegin ();
		speech.SpeakAppEnd ();
		speech.SpeakWait ();
		speech.SpeakClose ();
	}
	
	protected override void OnResize (EventArgs e) {
		base.OnResize (e);
		setupSize ();
	}

	/// <summary>
	/// Button names are what doDraw receives as positions. With 3 rows, row 0 col 1 becomes 'A'+1
	/// and '0'+3, which is "B3".
	/// </summary>
	private void setupControls () {
		buttons = new BlindMemoryButton[engine.getRows(), engine.getCols()];
		for (int row = 0; row < engine.getRows(); row++) {
			for (int col = 0; col < engine.getCols(); col++) {
				buttons[row, col] = new BlindMemoryButton (engine);
				buttons[row, col].Name = new String (
					new char[] {
						System.Convert.ToChar(65 + col),
						System.Convert.ToChar(48 + (engine.getRows() - row))
					}
				);
				buttons[row, col].Click += new EventHandler (ButtonClickHandler);
				buttons[row, col].Font =
					new Font ("Arial", 48);
				this.Controls.Add (buttons[row, col]);
			}
		}
		// Links each button to its grid neighbours; a button on an edge gets no link in that
		// direction.
		for (int row = 0; row < engine.getRows(); row++) {
			for (int col = 0; col < engine.getCols(); col++) {
				if (col > 0) {
					buttons[row, col].setControlLeft (buttons[row, col-1]);
				}
				if (col < engine.getCols()-1) {
					buttons[row, col].setControlRight (buttons[row, col+1]);
				}
				if (row > 0) {
					buttons[row, col].setControlUp (buttons[row-1, col]);
				}
				if (row < engine.getRows()-1) {
					buttons[row, col].setControlDown (buttons[row+1, col]);
				}
			}
		}
		labelRows = new Label[engine.getRows ()];
		for (int row = 0; row < engine.getRows(); row++) {
			labelRows[row] = new Label ();
			// Row labels run from the highest digit at the top down to 1, matching the button
			// names.
			labelRows[row].Text = new String (
				new char[] {
					System.Convert.ToChar(48 + (engine.getRows() - row))
				}
			);
			this.Controls.Add (labelRows[row]);
		}
		labelCols = new Label[engine.getCols ()];
		for (int col = 0; col < engine.getCols(); col++) {
			labelCols[col] = new Label ();
			labelCols[col].Text = new String (
				new char[] {
					System.Convert.ToChar(65+col)
				}
			);
			this.Controls.Add (labelCols[col]);
		}
		textBox = new BlindMemoryTextBox ();
		textBox.BlindMemoryEnterEvent += new EventHandler (EnterEventHandler);
		this.Controls.Add (textBox);
	}

	/// <summary>
	/// A 30 px strip on the left holds the row labels, a 30 px band under the grid holds the column
	/// labels, and the bottom 30 px holds the text box. Example: 640x480 with 4x5 gives buttons
	/// (640-30)/5=122 wide and (480-30-30)/4=105 high.
	/// </summary>
	private void setupSize () {
		int miH = 30;
		int miW = 30;
		int buttonW = (ClientSize.Width - miW) / engine.getCols ();
		int buttonH = (ClientSize.Height - miH - miW) / engine.getRows ();
		for (int row = 0; row < engine.getRows(); row++) {
			labelRows[row].Location = new Point (0, row*buttonH + buttonH/2);
			labelRows[row].AutoSize = true;
		}
		for (int col = 0; col < engine.getCols(); col++) {
			labelCols[col].Location = new Point (miW + col*buttonW + buttonW/2, engine.getRows()*buttonH);
			labelCols[col].AutoSize = true;
		}
		for (int row = 0; row < engine.getRows(); row++) {
			for (int col = 0; col < engine.getCols(); col++) {
				buttons[row, col].Location = new Point (miW + col*buttonW, row*buttonH);
				buttons[row, col].Size = new Size (buttonW, buttonH);
			}
		}
		textBox.Location = new Point (0, ClientSize.Height - miH);
		textBox.Size = new Size (ClientSize.Width, miH);
	}

	/// <summary>
	/// Each button shows "X" or "" as the engine decides.
	/// </summary>
	public void updateButtons () {
		for (int row = 0; row < engine.getRows(); row++) {
			for (int col = 0; col < engine.getCols(); col++) {
				buttons [row, col].Text = engine.getDisplayText (row, col);
			}
		}
	}

	/// <summary>
	/// Refresh paints at once. This matters because the engine sleeps on this thread right after,
	/// and the message loop could not paint in time.
	/// </summary>
	public void repaintButtons () {
		for (int row = 0; row < engine.getRows(); row++) {
			for (int col = 0; col < engine.getCols(); col++) {
				buttons [row, col].Refresh ();
			}
		}
	}
	
	public void ButtonClickHandler(Object sender, EventArgs e) {
		// The button's Name is its board coordinate.
		Button button = (Button)sender;
		engine.doDraw (button.Name, new BlindMemoryDrawActionButtonBlind ());
	}
	
	public void EnterEventHandler(Object sender, EventArgs e) {
		// Surrounding spaces are trimmed. The box is then cleared and refocused so the next
		// coordinate can be typed straight away.
		String Pos = textBox.Text.Trim ();
		engine.doDraw (Pos, new BlindMemoryDrawActionText ());
		textBox.Text = "";
		textBox.Focus ();
	}

	/// <summary>
	/// A rejected size returns silently, without speech or any change.
	/// </summary>
	private void newGameWithSize (int rows, int cols) {
		string errorMessage;
		if (! engine.checkGame (rows, cols, out errorMessage)) {
			return;
		}
		speech.SpeakBegin ();
		speech.SpeakNewGame (rows, cols);
		speech.SpeakWait ();
		bool hasTextBoxFocus;
		hasTextBoxFocus = false;
		if (ActiveControl == textBox) {
			hasTextBoxFocus = true;
		}
		// Focus is recorded before it is cleared, so it can be restored onto the rebuilt controls.
		this.ActiveControl = null;
		// The collection is copied first, because Clear empties it and the controls still have to
		// be disposed.
		Control[] oldControls = new Control[this.Controls.Count];
		this.Controls.CopyTo (oldControls, 0);
		this.Controls.Clear ();
		// Clear does not dispose; the buttons' fonts are their own, so they go too.
		foreach (BlindMemoryButton button in buttons) {
			button.Font.Dispose ();
		}
		foreach (Control control in oldControls) {
			control.Dispose ();
		}
		// The grid must be rebuilt first, because setupControls reads the new dimensions from the
		// engine.
		engine.setGameParameters (rows, cols, out errorMessage);
		setupControls ();
		setupSize ();
		if (hasTextBoxFocus) {
			textBox.Focus ();
		} else {
			buttons[0, 0].Focus ();
		}
	}

	protected override bool ProcessCmdKey (ref Message msg, Keys keyData) {
		// 0x100 and 0x104 are the Windows key-down and system key-down messages; returning true
		// keeps a handled key from going further.
		if (msg.Msg == 0x100 || msg.Msg == 0x104) {
			switch (keyData) {
				case (Keys.T | Keys.Control):
					speech.SpeakBegin ();
					speech.SpeakText ();
					textBox.Focus ();
					return true;
				case (Keys.B | Keys.Control):
					speech.SpeakBegin ();
					speech.SpeakButtons ();
					speech.SpeakWait ();
					buttons[0, 0].Focus ();
					return true;
				case (Keys.F3):
					newGameWithSize (2, 3);
					return true;
				case (Keys.F4):
					newGameWithSize (2, 4);
					return true;
				case (Keys.F5):
					newGameWithSize (2, 5);
					return true;
				case (Keys.F6):
					newGameWithSize (3, 4);
					return true;
				case (Keys.F7):
					newGameWithSize (4, 4);
					return true;
				case (Keys.F8):
					newGameWithSize (4, 5);
					return true;

				case (Keys.F2 | Keys.Control):
				{
					// Message volume moves in steps of 10, held within 0..100 (95+10 gives 100),
					// and a spoken prompt plays as a sample.
					int volume = Settings.GetVolumeMessages ();
					volume += 10;
					if (volume >= 100) volume = 100;
					Settings.SetVolumeMessages (volume);
					speech.SpeakBegin ();
					speech.SpeakEnter ();
					return true;
				}
				case (Keys.F3 | Keys.Control):
				{
					int volume = Settings.GetVolumeMessages ();
					volume -= 10;
					if (volume < 0) volume = 0;
					Settings.SetVolumeMessages (volume);
					speech.SpeakBegin ();
					speech.SpeakEnter ();
					return true;
				}

				case (Keys.F4 | Keys.Control):
				{
					int volume = Settings.GetVolumeMemoryCard ();
					volume += 10;
					if (volume >= 100) volume = 100;
					Settings.SetVolumeMemoryCard (volume);
					// The bottom-left card plays as a sample of the new card volume; "A1" is valid
					// on every offered size.
					BlindMemoryItem item = engine.getRef ("A1");
					speech.SpeakBegin ();
					speech.SpeakMemoryCard (item.strRef);
					return true;
				}
				case (Keys.F5 | Keys.Control):
				{
					int volume = Settings.GetVolumeMemoryCard ();
					volume -= 10;
					if (volume < 0) volume = 0;
					Settings.SetVolumeMemoryCard (volume);
					BlindMemoryItem item = engine.getRef ("A1");
					speech.SpeakBegin ();
					speech.SpeakMemoryCard (item.strRef);
					return true;
				}
			}
		}
		// Keys not handled here keep their normal processing.
		return base.ProcessCmdKey (ref msg, keyData);
	}
}
