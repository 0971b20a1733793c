// Stand-in for the iTween plug-in: a small working replacement of the members that the game calls.
// MoveTo moves the object over the frames of the given time and ends exactly on the target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }

	Vector3 from;
	Vector3 to;
	float time;
	float passed;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Vector3 to = target.transform.position;
		to.y = (float)args["y"];
		MoveTo(target, to, (float)args["time"]);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		iTween t = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		t.from = target.transform.position;
		t.to = position;
		t.time = time;
		t.passed = 0;
	}

	void Update() {
		if (passed < time) {
			passed += Time.deltaTime;
			transform.position = passed >= time ? to : from + (to - from) * (passed / time);
		}
	}
}
