// Stand-in for Unity's UI Text (engine not available here)
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
