using UnityEngine;

/// <summary>
/// A meter drawn as a row of blocks in this object's GUIText.
/// </summary>
public class BlockMeter : MonoBehaviour {
	public int maxBlocks = 10;

	private int blocks;

	// shows that many blocks (rounded up, 0..maxBlocks)
	public void SetBlocks(float n) {
		blocks = Mathf.Clamp(Mathf.CeilToInt(n), 0, maxBlocks);
		if(guiText != null)
			guiText.text = new string('|', blocks);
	}
}
