/// <summary>
/// One board cell: its grid position, its sound reference, and whether it is matched.
/// </summary>
public class BlindMemoryItem {
	public int row; public int col;
	public string strRef; public bool done;
	public BlindMemoryItem (int row, int col, string strRef) {
		this.row = row; this.col = col;
		this.strRef = strRef;
		done = false;
	}
}
