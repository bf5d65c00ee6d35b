// Stand-in for the nend ad plug-in (no ad service here): src only imports its namespace.
namespace NendUnityPlugin.AD
{
	public class NendAdInterstitial { }
}
