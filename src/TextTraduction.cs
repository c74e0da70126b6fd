using UnityEngine;
using UnityEngine.UI;

public class TextTraduction : MonoBehaviour
{
	//Text in FR | Text in EN
	public string textFR;
	public string textEN;
	private bool isInFrench;
			
	//Change language according to the current phone language  : if FR
	void Awake(){
		
		//If system language == French, isInFrench = true;
		if(Application.systemLanguage == SystemLanguage.French){
			// Any system language other than French falls back to the English text.
			isInFrench = true;
		}
		
		//Set the text according to this state
		if(isInFrench){
			// Needs a Text component on the same object; the text is set once, in Awake.
			gameObject.GetComponent<Text>().text = textFR;
		}else{
			gameObject.GetComponent<Text>().text = textEN;	
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
