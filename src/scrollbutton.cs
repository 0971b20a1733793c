using UnityEngine;
using UnityEngine.EventSystems;

public class scrollbutton : MonoBehaviour,IPointerClickHandler
{
	int level;

	// Use this for initialization
	void Start ()
	{
	
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		
	}
	
	public void OnPointerClick (PointerEventData eventData)
	{
		
		Debug.Log(eventData.selectedObject.name);
		
		
		// Button names are level numbers set by levelselectmanager. Any other name makes int.Parse
		// throw.
		level=int.Parse(eventData.selectedObject.name);
		PlayerPrefs.SetInt("level",level);
		Application.LoadLevel("sportscene");
	}
}
