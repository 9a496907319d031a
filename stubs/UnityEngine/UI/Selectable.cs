// Stand-in for UnityEngine.UI.Selectable: whether a control takes input.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}
}
