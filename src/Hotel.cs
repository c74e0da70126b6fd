/*
 * Hotel list entries as HotelsManager deserializes them from hotels.json, plus the thumbnail pairs
 * and per-country groups it builds for the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hotel
{
	public string name;
	public string country;
	public string linkedURL;					//Panorama JSON, appended to the repository path
	public string thumbnail;
	public HotelDescription description;
}

public class HotelDescription
{
	public string FR;
	public string EN;
}

public class HotelThumbnail
{
	public Hotel hotel;
	public Sprite thumbnailSprite;
}

public class HotelsByCountry
{
	public string country;
	public List<HotelThumbnail> hotelsThumbnail;
}
