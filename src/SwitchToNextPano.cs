using UnityEngine;
using System.Collections;

/// <summary>
/// Pushes value to the _Blend of every renderer under sphere each frame; 0 and 1 are the two ends
/// of the blend, and the coroutines here only move value.
/// </summary>
public class SwitchToNextPano : MonoBehaviour
{
	//Blend Sphere
	public GameObject sphere;						//The sphere to animate
		
	//Blend parameters	
	public int nextTexture = 1;						//The next panorama Texture
	public float value;								//The blend value
	public int currentTexture;						//The current panorama Textture
	public Texture[] texturesTab;					//An Array of 2 textures, two the blend camera
	public float duration = 1.0f;					//The blend duration																
	private float startTime;
		
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Animation of the blend
		Renderer[] renderers = sphere.GetComponentsInChildren<Renderer>();		
		foreach(Renderer renderer in renderers)
		{	
			renderer.material.SetFloat("_Blend" , value);
		}
	}
	
	//Go from menu to Pano
	public void MenuToPano()
	{
		StopCoroutine("changeToMenu");
		StartCoroutine("changeToPano");
	}
	
	//Go from Pano to Menu
	public void PanoToMenu()
	{
		StopCoroutine("changeToPano");
		StartCoroutine("changeToMenu");
	}
	
	//Prepare to go to the other Pano - Call after applies the panorama textures on the sphere
	public void NextPano(int panoId)
	{
	}

	//On the shader value is (0.0 : textures in alpha / 1.0 : texture 2)
	IEnumerator changeToPano()
	{		
		Debug.Log("ChangeToPano");
		startTime = Time.time;
		float startValue = value;
		
		// Called mid-fade, it goes on from where the stopped fade left value.
		if(value < 1.0f)
		{
			while(value < 1.0f)
			{									
				//Do a smooth blend over the duration time of the shader: sphere->_Blend = 0->1			
				float t = (Time.time - startTime) / duration;
				// SmoothStep clamps t, so the loop ends on exactly 1. With duration 1, 0.25 s in
				// from 0 gives about 0.156.
				value =  Mathf.SmoothStep(startValue,1.0f,t);	
												
				yield return 0;
			}
		}
	}
		
	//On the shader value is (0.0 : textures in alpha / 1.0 : texture 2)
	IEnumerator changeToMenu()
	{		
		Debug.Log("changeToMenu");
		startTime = Time.time;
		float startValue = value;
		
		// The mirror of changeToPano: it goes on from where value stands.
		if(value > 0.0f)
		{
			while(value > 0.0f)
			{									
				//Do a smooth blend over the duration time of the shader: sphere->_Blend = 1->0		
				float t = (Time.time - startTime) / duration;
				value =  Mathf.SmoothStep(startValue,0.0f,t);		
				
				yield return 0;
			}
		}
	}	
}
