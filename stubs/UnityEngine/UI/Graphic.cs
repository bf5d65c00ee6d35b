// Stand-in for Unity's UI Graphic base and UIBehaviour (engine not available here)
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour {}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}
}
