/*
 * Starts the program by building the main form and running the Windows Forms message loop until
 * the form closes.
 */
using System.Windows.Forms;

public class BlindMemoryMain {
	public static void Main() {
		BlindMemoryForm f = new BlindMemoryForm ();
		Application.Run (f);
	}
}
