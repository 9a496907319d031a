// Stand-in for UnityEngine.UI.Image: the sprite a UI image shows.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
