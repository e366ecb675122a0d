/*
 * Checks the engine without a window: which board sizes it accepts, how a position maps to a cell,
 * how a deal pairs the sounds, and that every prompt the code names exists in the speech folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: board sizes, positions, the deal, and the shipped prompts.
/// </summary>
public class EngineTests {
	/// <summary>
	/// Asserting the return here fails the test at once when setGameParameters refuses a size.
	/// </summary>
	static BlindMemoryEngine Engine (int rows, int cols) {
		BlindMemoryEngine engine = new BlindMemoryEngine (null);
		string errMsg;
		Assert.True (engine.setGameParameters (rows, cols, out errMsg));
		return engine;
	}

	[Fact]
	public void CheckGameRefusesOddBoardsAndBoardsWithTooFewSounds () {
		BlindMemoryEngine engine = Engine (2, 3);
		string errMsg;
		// 3x3 gives nine cells, which cannot form pairs; 4x6 needs twelve sounds and 4x5 ten, so
		// the installed sounds cover twenty cells but not twenty-four.
		Assert.False (engine.setGameParameters (3, 3, out errMsg));
		Assert.Equal ("The playing field must have an even number of fields", errMsg);
		Assert.False (engine.checkGame (4, 6, out errMsg));
		Assert.Equal ("There are not enough sounds to cover the playing field", errMsg);
		Assert.True (engine.checkGame (4, 5, out errMsg));
		// Neither refusal nor checkGame changes the 2x3 board.
		Assert.Equal (2, engine.getRows ());
		Assert.Equal (3, engine.getCols ());
	}

	[Fact]
	public void PositionsTakeTheColumnInEitherCaseAndCountRowsFromTheBottom () {
		BlindMemoryEngine engine = Engine (2, 3);
		// Rows count from the bottom: with two rows A1 is field[1,0] and c2 is field[0,2].
		Assert.All (new[] { "A1", "c2", "C2", "b1" }, p => Assert.True (engine.isValidPos (p)));
		Assert.All (new[] { "D1", "d1", "A0", "A3", "A", "A12", "1A", "" }, p => Assert.False (engine.isValidPos (p)));
		Assert.Same (engine.getField () [1, 0], engine.getRef ("A1"));
		Assert.Same (engine.getField () [0, 2], engine.getRef ("c2"));
	}

	[Fact]
	public void NewGameDealsEverySoundOnExactlyTwoCells () {
		BlindMemoryEngine engine = Engine (4, 5);
		BlindMemoryItem[,] field = engine.getField ();
		for (int row = 0; row < 4; row++) {
			for (int col = 0; col < 5; col++) {
				Assert.Equal (row, field [row, col].row);
				Assert.Equal (col, field [row, col].col);
			}
		}
		Assert.All (field.Cast<BlindMemoryItem> ().GroupBy (item => item.strRef), pair => Assert.Equal (2, pair.Count ()));
		Assert.False (engine.isGameCompleted ());

		// A temporary APPDATA holding one copy of the first cell's sound forces a 1x2 deal onto
		// that sound, and the five-second wait catches a deal that never ends.
		string appData = Environment.GetEnvironmentVariable ("APPDATA");
		string oneSound = Path.Combine (Path.GetTempPath (), "blindmemory-one-sound");
		Directory.CreateDirectory (Path.Combine (oneSound, "ZikornShpilBlind", "sounds"));
		File.Copy (field [0, 0].strRef.Substring (5), Path.Combine (oneSound, "ZikornShpilBlind", "sounds", "1.wav"), true);
		try {
			Environment.SetEnvironmentVariable ("APPDATA", oneSound);
			Task<BlindMemoryEngine> deal = Task.Run (() => Engine (1, 2));
			Assert.True (deal.Wait (5000));
			Assert.Equal (deal.Result.getField () [0, 0].strRef, deal.Result.getField () [0, 1].strRef);
		} finally {
			Environment.SetEnvironmentVariable ("APPDATA", appData);
		}
	}

	[Fact]
	public void EveryPromptThatTheCodePlaysIsShipped () {
		string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		// Positions are spoken letter by letter, so each letter and digit needs a file too.
		string[] prompts = typeof (WaveFilenames).GetFields ().Select (f => (string) f.GetValue (null))
			.Concat (letters.Select (c => "letter-" + c + ".wav")).ToArray ();
		Assert.All (prompts, name => Assert.True (File.Exists (Path.Combine (AppPaths.GetSpeechPath (), name)), name));
	}
}
