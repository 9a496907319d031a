// Stand-in for UnityEngine.UI.Graphic: the colour of a UI element (nothing is drawn).
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
