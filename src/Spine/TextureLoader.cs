/*
 * Interface that loads an atlas page's texture from a path and unloads a texture object.
 */
using System;
using System.Runtime.CompilerServices;

namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, String path);
		void Unload (Object texture);
	}
}
