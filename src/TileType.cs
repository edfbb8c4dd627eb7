/// <summary>
/// Kind of overworld tile (Overworld.generateMap).
/// </summary>
public enum TileType {
	Grass
}
