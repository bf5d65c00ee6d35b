// Stand-in for the socialmob ad plug-in (no ad service here): src only imports its namespace.
namespace socialmob
{
	public class SocialMob { }
}
