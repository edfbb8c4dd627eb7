// Stand-in for TronTrail (a trail renderer for weapon swings): plain, keeps only the trail height.
using UnityEngine;

public class TronTrail : MonoBehaviour
{
	public float height;
}
