/*
 * Plain record of one trail point, its up direction and its time.
 */
using UnityEngine;

class TronTrailSection2 {
	
	public Vector3 point;
	public Vector3 upDir;
	public float time;
	
	public TronTrailSection2() {
	}
	
	public TronTrailSection2(Vector3 p, float t) {
		point = p;
		time = t;
	}
}
