using System;
using System.Collections.Generic;

/// <summary>
/// A panorama as the content server describes it in JSON: its tiles, four per resolution, and its
/// hotspots.
/// </summary>
public class PanoramaContainer
{
    public String id;
    public int version;
    public String baseURL;
    public List<PanoramaPart> panoParts;
    public List<POI> pois;
}

public class PanoramaPart
{
    public PanoramaPartTextures textures;
}

public class PanoramaPartTextures
{
    public PanoramaPartTexture SD;
    public PanoramaPartTexture HD;
}

public class PanoramaPartTexture
{
    public String url;
}

/// <summary>
/// A hotspot: the panorama it opens, its thumbnail, and its angles around the viewer.
/// </summary>
public class POI
{
    public String linkedPanoId;
    public String linkedURL;
    public String thumbnail;
    public float x;
    public float y;
    public float z;
}
