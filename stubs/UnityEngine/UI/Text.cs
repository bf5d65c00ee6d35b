// Stand-in for Unity's UI Text (engine not available here)
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}
