using UnityEngine;
using System.Collections;

public class tutorialbordje : MonoBehaviour
{
	float tijd;

	// Use this for initialization
	void Start ()
	{
	
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		
	}

	/// <summary>
	/// Hides this object after tt seconds. Deactivating it earlier stops the countdown.
	/// </summary>
	public void Init(float tt)
	{

		
		StartCoroutine(Wacht (tt));
		
	}
	
	IEnumerator Wacht(float tijd)
	{
		
		yield return new WaitForSeconds(tijd);
		
		gameObject.SetActive(false);

		
		
	}
}
