using UnityEngine;

namespace Cross {
	public static class TextureCustom {
		/// <summary>
		/// A texture from the asset's image bytes (PNG or JPEG); other bytes leave it blank.
		/// </summary>
		public static Texture2D ToTexture2D(TextAsset asset, FilterMode filterMode) {
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(asset.bytes);
			texture.filterMode = filterMode;
			return texture;
		}
	}
}
