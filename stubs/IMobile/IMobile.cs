// Stand-in for the i-mobile ad plug-in (no ad service here): src only imports its namespace.
namespace I2iMapper
{
	public class IMobileSdkAdsUnityPlugin { }
}
