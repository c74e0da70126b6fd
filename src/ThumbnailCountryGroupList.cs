using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ThumbnailCountryGroupList
{
	public List<GameObject> GroupOfThumbnails;				//List of thumbnail objects
	public string CountryName;								//Country name
	
	/// <summary>
	/// Plain data holder, not a MonoBehaviour; it keeps the caller's list itself, not a copy.
	/// </summary>
	public ThumbnailCountryGroupList(string _CountryName, 	//This class is constructor is use in the ThumbnailManager to store a list of countries
									 List<GameObject> _GroupOfThumbnails)
	{		
		CountryName = _CountryName;
		GroupOfThumbnails = _GroupOfThumbnails;
	}
}
