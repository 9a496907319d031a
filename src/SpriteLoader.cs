using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 图片加载器
/// </summary>
public class SpriteLoader : GFramework.Singleton<SpriteLoader> {

	/// <summary>
	/// 图片字典
	/// </summary>
	private Dictionary<string,Sprite> mSpriteDict = new Dictionary<string, Sprite>();

	public SpriteLoader() {}


	/// <summary>
	/// 预加载图片
	/// </summary>
	/// <param name="path">文件目录</param>
	public void PreloadSprite(string path)
	{
		foreach (var sprite in Resources.LoadAll<Sprite>(path))
		{
			// A sprite already held under the same path and name is replaced.
			mSpriteDict[path + '\\' + sprite.name] = sprite;
		}
	}

	/// <summary>
	/// 按名称获取Sprite
	/// </summary>
	/// <param name="name">文件名完整路径</param>
	/// <returns>Sprite</returns>
	public Sprite GetSprite(string name)
	{
		// An unknown key returns null rather than throwing.
		if (!mSpriteDict.ContainsKey(name))
		{
			return null;
		}
		return mSpriteDict[name];
	}
	

}
