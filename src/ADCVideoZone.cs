/*
 * Holds a zone id string and its video zone type, both set by the constructor.
 */
using UnityEngine;
 
public class ADCVideoZone
{
    public string zoneId = string.Empty;
    public ADCVideoZoneType zoneType;

    public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
    {
        zoneId = newZoneId;
        zoneType = newVideoZoneType;
    }
}
