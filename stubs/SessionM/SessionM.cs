// Stand-in for the SessionM plug-in (no reward service here): never any unclaimed rewards; LogAction
// and ShowPortal write a log line.
using UnityEngine;

public enum ServiceRegion { kSessionMServiceRegionJP }

public class SessionM : MonoBehaviour
{
	static SessionM instance;

	void Awake()
	{
		instance = this;
	}

	public static SessionM GetInstance()
	{
		if (instance == null) instance = new GameObject("SessionM").AddComponent<SessionM>();
		return instance;
	}

	public static void SetServiceRegion(ServiceRegion region) { }

	public int GetUnclaimedAchievementCount() { return 0; }

	public void LogAction(string action)
	{
		Debug.Log("SessionM LogAction: " + action);
	}

	public void ShowPortal()
	{
		Debug.Log("SessionM ShowPortal");
	}
}
