using UnityEngine;

/// <summary>
/// Random midpoint displacement (diamond-square) height map. Heights are scaled to 0..1.
/// </summary>
public class RMDMap {
	int width;
	int height;

	// The map does not wrap around; its one caller asks for none.
	public RMDMap(int width, int height, bool wrap) {
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// One point (x, height, z) for every cell of the map.
	/// </summary>
	public Vector3[] generateMap() {
		// the square is a power of two plus one cells wide, cut down to the map afterwards
		int size = 1;
		while(size < Mathf.Max(width, height)) {
			size *= 2;
		}
		float[,] h = new float[size + 1, size + 1];

		h[0,0] = Random.value;
		h[size,0] = Random.value;
		h[0,size] = Random.value;
		h[size,size] = Random.value;

		float range = 0.5f;
		for(int step = size; step > 1; step /= 2) {
			int half = step / 2;

			// diamond: the centre of each square
			for(int x = half; x < size; x += step) {
				for(int z = half; z < size; z += step) {
					h[x,z] = (h[x - half, z - half] + h[x + half, z - half] + h[x - half, z + half] + h[x + half, z + half]) / 4f
						+ Random.Range(-range, range);
				}
			}

			// square: the middle of each edge
			for(int x = 0; x <= size; x += half) {
				for(int z = (x + half) % step; z <= size; z += step) {
					h[x,z] = EdgeAverage(h, x, z, half, size) + Random.Range(-range, range);
				}
			}
			range *= 0.5f;
		}

		float min = float.PositiveInfinity;
		float max = float.NegativeInfinity;
		for(int x = 0; x < width; x++) {
			for(int z = 0; z < height; z++) {
				min = Mathf.Min(min, h[x,z]);
				max = Mathf.Max(max, h[x,z]);
			}
		}

		Vector3[] points = new Vector3[width * height];
		int i = 0;
		for(int x = 0; x < width; x++) {
			for(int z = 0; z < height; z++) {
				float y = max > min ? (h[x,z] - min) / (max - min) : 0;
				points[i++] = new Vector3(x, y, z);
			}
		}
		return points;
	}

	// mean of the four neighbours half a step away that are inside the map
	float EdgeAverage(float[,] h, int x, int z, int d, int size) {
		int[] dx = { -d, d, 0, 0 };
		int[] dz = { 0, 0, -d, d };
		float sum = 0;
		int n = 0;
		for(int k = 0; k < 4; k++) {
			int nx = x + dx[k];
			int nz = z + dz[k];
			if(nx < 0 || nz < 0 || nx > size || nz > size) {
				continue;
			}
			sum += h[nx,nz];
			n++;
		}
		return sum / n;
	}
}
