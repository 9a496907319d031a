// Stand-in for UnityEngine.UI.InputField: the text typed by the `type` command.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public string text = "";
	}
}
