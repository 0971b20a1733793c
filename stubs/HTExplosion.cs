// Stand-in for the drawn explosion effect: Init prints one line.
using UnityEngine;

public class HTExplosion : MonoBehaviour {
	public bool end;

	public void Init() { Debug.Log("explosion"); }
}
