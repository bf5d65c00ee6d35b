// Stand-in for the AppC Cloud ad plug-in (no ad service here): src only imports its namespace.
namespace com.ntt.appc
{
	public class AppCCloud { }
}
