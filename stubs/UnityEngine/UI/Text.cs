// Stand-in for UnityEngine.UI.Text: the string a label shows (printed by the `show` command).
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
