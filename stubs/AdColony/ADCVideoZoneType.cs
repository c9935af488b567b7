// AdColony 動画広告SDKのゾーン種別(ADCVideoZoneType)の代役
public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC,
}
