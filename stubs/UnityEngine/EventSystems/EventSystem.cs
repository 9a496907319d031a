// Stand-in for UnityEngine.EventSystems.EventSystem: no UI layout here, so no pointer is ever over the UI.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		private static EventSystem s_Current;

		// The scene's EventSystem, made when there is none.
		public static EventSystem current
		{
			get
			{
				if (s_Current == null)
				{
					s_Current = Object.FindObjectOfType<EventSystem>();
					if (s_Current == null)
					{
						s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
					}
				}
				return s_Current;
			}
		}

		// UI is driven by the `press` and `click` commands, never by touches.
		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}
	}
}
