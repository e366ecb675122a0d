/*
 * Runs a pairs game on a rows-by-cols grid where each pair shares one sound reference built from a
 * .wav file in the sounds folder. setGameParameters validates a size, allocates the grid and deals
 * it through newGame. doDraw then handles each pick: cardNo says whether this is the first or
 * second pick of a turn, firstItem keeps the open first card, and secondItem briefly holds a
 * mismatched second card so getDisplayText can still show it. Outcomes go out through the draw
 * action passed in, and the engine calls back into IBlindMemoryUI to relabel and repaint the
 * buttons. Positions are two-character strings, a column letter plus a row digit counted from the
 * bottom.
 */
using System;
using System.Collections;
using System.IO;

public class BlindMemoryEngine {
	/// <summary>
	/// 1 when the next pick opens a turn, 2 while a first card is open.
	/// </summary>
	int cardNo;
	int rows;
	int cols;
	Random random;
	BlindMemoryItem firstItem;
	/// <summary>
	/// Non-null only during the pause after a mismatch, so both cards show together.
	/// </summary>
	BlindMemoryItem secondItem = null;
	/// <summary>
	/// Indexed [row, col], with row 0 drawn at the top and named by the highest digit.
	/// </summary>
	BlindMemoryItem[,] field;
	
	IBlindMemoryUI ui;

	public BlindMemoryEngine (IBlindMemoryUI ui) {
		random = new Random ();
		this.ui = ui;
	}

	/// <summary>
	/// On a rejected size the previous grid and dimensions stay as they were.
	/// </summary>
	public bool setGameParameters (int rows, int cols, out string errMsg) {
		if (! checkGame (rows, cols, out errMsg)) {
			return false;
		}
		this.rows = rows;
		this.cols = cols;
		field = new BlindMemoryItem[rows, cols];
		newGame ();
		errMsg = "";
		return true;
	}

	public int getRows () { return rows; }
	public int getCols () { return cols; }
	public BlindMemoryItem[,] getField () { return field; }
	public int getCardNo () { return cardNo; }

	/// <summary>
	/// Rescans the sounds folder on every call. Example: 3x4 is 12 cells, so it needs at least 6
	/// sounds; 3x3 gives 9 cells and is rejected as odd.
	/// </summary>
	public bool checkGame (int rows, int cols, out string errorMessage) {
		if (rows*cols%2 != 0) {
			errorMessage = "The playing field must have an even number of fields";
			return false;
		}
		string[] refsArray = getRefsForNewGame ();
		if (refsArray.Length < rows*cols/2) {
			errorMessage = "There are not enough sounds to cover the playing field";
			return false;
		}
		errorMessage = "";
		return true;
	}

	/// <summary>
	/// Clears the grid, resets the turn, shuffles the sound list, then gives each of the first
	/// rows*cols/2 sounds two random empty cells.
	/// </summary>
	public void newGame () {
		for (int y = 0; y < rows; y++) {
			for (int x = 0; x < cols; x++) {
				field [y, x] = null;
			}
		}
		cardNo = 1;
		string[] refsArray = getRefsForNewGame ();
		// Makes twice the list length of random swaps, each between two distinct indices; a single
		// sound has no partner index, so its swap is with itself.
		for (int n = 0; n < refsArray.Length*2; n++) {
			int i, j;
			while (true) {
				i = random.Next (0, refsArray.Length);
				j = random.Next (0, refsArray.Length);
				if (i != j || refsArray.Length == 1) {
					break;
				}
			}
			string tmpStr = refsArray [i];
			refsArray [i] = refsArray [j];
			refsArray [j] = tmpStr;
		}
		// At pass n, 2n cells are filled, so at least two stay empty and both search loops below
		// can finish.
		for (int n = 0; n < rows*cols/2; n++) {
			string strRef = refsArray [n];
			int r1, r2, c1, c2;
			while (true) {
				r1 = random.Next (0, rows);
				c1 = random.Next (0, cols);
				if (field [r1, c1] == null) break;
			}
			// The explicit inequality is needed because the first cell is not written until after
			// this loop and still reads as null.
			while (true) {
				r2 = random.Next (0, rows);
				c2 = random.Next (0, cols);
				if (r1 != r2 || c1 != c2) {
					if (field [r2, c2] == null) break;
				}
			}
			field [r1, c1] = new BlindMemoryItem (r1, c1, strRef);
			field [r2, c2] = new BlindMemoryItem (r2, c2, strRef);
		}
	}

	/// <summary>
	/// Expects every cell to be filled, as newGame leaves it.
	/// </summary>
	public bool isGameCompleted () {
		for (int y = 0; y < rows; y++) {
			for (int x = 0; x < cols; x++) {
				if (field [y, x].done == false) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// An empty string is ignored with no feedback at all.
	/// </summary>
	public void doDraw (String strPos, IBlindMemoryDrawAction drawAction) {
		if (strPos == "") {
			return;
		}
		drawAction.ActionBegin ();
		// Announced before validation, so a rejected input is still read back.
		drawAction.ActionSpeakCurrent (cardNo, strPos);
		if (! isValidPos (strPos)) {
			drawAction.ActionInvalidPos ();
			drawAction.ActionEnd ();
			return;
		}
		BlindMemoryItem item = getRef (strPos);
		drawAction.ActionSpeakMemoryCard (item.strRef);
		// A matched card is only announced; cardNo stays unchanged, so the turn continues.
		if (item.done) {
			drawAction.ActionAlreadyDone ();
		} else if (cardNo == 1) {
			firstItem = item;
			cardNo = 2;
		} else {
			// Picking the open card again leaves cardNo at 2, so the player must still choose a
			// second card.
			if (item.row == firstItem.row && item.col == firstItem.col) {
				drawAction.ActionMustNotBeTheSame ();
			} else {
				if (item.strRef == firstItem.strRef) {
					drawAction.ActionMatching ();
					firstItem.done = true;
					item.done = true;
				} else {
					drawAction.ActionNotMatching ();
					// Shows both cards and paints them right away; the UI thread then sleeps 500
					// ms. After secondItem is cleared, the updateButtons call below hides them
					// again.
					secondItem = item;
					ui.updateButtons ();
					ui.repaintButtons ();
					System.Threading.Thread.Sleep (500);
					secondItem = null;
				}
				cardNo = 1;
			}
		}
		ui.updateButtons ();
		// Paints the finished board, pauses, then deals a fresh game at the same size.
		if (isGameCompleted ()) {
			drawAction.ActionCompleted ();
			ui.repaintButtons ();
			System.Threading.Thread.Sleep (500);
			newGame ();
			ui.updateButtons ();
		}
		drawAction.ActionEnd ();
	}

	/// <summary>
	/// Does no checks, so it expects a position that isValidPos accepts. Example with rows=3: "B3"
	/// gives column 1, row 3-3=0 (top); "a1" gives column 0, row 2 (bottom).
	/// </summary>
	public BlindMemoryItem getRef (string strPos) {
		char ch1 = strPos [0];
		int itemCol;
		if (ch1>= 'A' && ch1 <= 'Z') {
			itemCol = ch1 - 'A';
		} else {
			itemCol = ch1 - 'a';
		}
		char ch2 = strPos [1];
		int itemRow = rows - (ch2 - '0');
		return field [itemRow, itemCol];
	}

	/// <summary>
	/// Each reference is "wave:" followed by the folder path, a separator and the file name.
	/// </summary>
	private string[] getRefsForNewGame () {
		string strSoundsPath = AppPaths.GetSoundsPath ();
		DirectoryInfo dirInfo = new DirectoryInfo (strSoundsPath);
		FileInfo[] fileInfoArray = dirInfo.GetFiles ("*.wav");
		ArrayList refsArrayList = new ArrayList ();
		foreach (FileInfo fileInfo in fileInfoArray) {
			string strRef = "wave:" + strSoundsPath + Path.DirectorySeparatorChar + fileInfo.Name;
			refsArrayList.Add (strRef);
		}
		string[] refsArray = new string[refsArrayList.Count];
		refsArrayList.CopyTo (refsArray, 0);
		return refsArray;
	}
	
	/// <summary>
	/// For "str" and "wave" references it returns the text after the first colon; any other type is
	/// returned whole.
	/// </summary>
	private string convertRefToText (string strRef) {
		int index = strRef.IndexOf (":");
		string type = strRef.Substring (0, index);
		string arg = strRef.Substring (index+1);
		if (type == "str") {
			return arg;
		}
		if (type == "wave") {
			return arg;
		}
		return strRef;
	}
	
	/// <summary>
	/// Any card that should be visible comes back as "X" and a hidden one as "", so the sound names
	/// never reach the screen.
	/// </summary>
	public string getDisplayText (int row, int col) {
		BlindMemoryItem item = field [row, col];
		string text = "";
		if (item.done) {
			text = convertRefToText (item.strRef);
		} else if (cardNo == 2 && firstItem.row == row && firstItem.col == col) {
			text = convertRefToText (firstItem.strRef);
		}
		if (secondItem != null) {
			// During the mismatch pause cardNo is still 2, because it is reset only after the
			// pause.
			if (cardNo == 2 && secondItem.row == row && secondItem.col == col) {
				text = convertRefToText (secondItem.strRef);
			}
		}
		if (text != "") text = "X";
		return text;
	}
	
	/// <summary>
	/// Only one letter and one digit are accepted, which limits addressing to 26 columns and 9
	/// rows. Example with rows=2: "A0" and "A3" fail, "a2" passes.
	/// </summary>
	public bool isValidPos (string strPos) {
		if (strPos.Length == 2) {
			char ch1 = strPos [0];
			char ch2 = strPos [1];
			if (
				   ((ch1 >= 'A' && ch1 <= 'Z') || (ch1 >= 'a' && ch1 <= 'z'))
				&& (ch2 >= '0' && ch2 <= '9')
			) {
				int col;
				if (ch1 >= 'A' && ch1 <= 'Z') {
					col = ch1 - 'A';
				} else {
					col = ch1 - 'a';
				}
				// The range check alone does not need the bottom-up flip that getRef applies.
				int row = (ch2 - '0') - 1;
				if (col >= 0 && col < cols && row >= 0 && row < rows) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Refuses a matched card or the card already open as the first pick; like getRef, it expects a
	/// valid position.
	/// </summary>
	public bool canBeChosen (string strPos) {
		BlindMemoryItem item = getRef (strPos);
		if (item.done) return false;
		if (cardNo == 2 && firstItem.row == item.row && firstItem.col == item.col) return false;
		return true;
	}
}
