// Stand-in for UnityEngine.SocialPlatforms.Impl: src imports the namespace and uses none of its types.
namespace UnityEngine.SocialPlatforms.Impl
{
	internal static class Placeholder
	{
	}
}
