/*
 * Saves a texture to PlayerPrefs under a key as a Base64 PNG string and loads it back. A null
 * texture is saved as an empty string, which reads back as null.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Utils
{
	public class TextureStore
	{
		//***** STATIC METHODS ***** //
		public static void WriteTextureToPlayerPrefs(string tag, Texture2D tex)
		{
			if (tex == null)
			{
				PlayerPrefs.SetString(tag, string.Empty);
				return;
			}

			// Base64 turns the PNG bytes into text that a PlayerPrefs string can hold.
			var bytes = tex.EncodeToPNG();
			var str = System.Convert.ToBase64String(bytes);

			PlayerPrefs.SetString(tag, str);
			PlayerPrefs.Save();
		}

		public static Texture2D ReadTextureFromPlayerPrefs(string tag)
		{
			var savedTexture = PlayerPrefs.GetString(tag, string.Empty);
			if (savedTexture == string.Empty)
			{
				return null;
			}

			if (!string.IsNullOrEmpty(savedTexture))
			{
				// Throws FormatException if the stored string isn't valid Base64.
				var bytes = System.Convert.FromBase64String(savedTexture);
				// The 2×2 size is a placeholder: LoadImage resizes the texture to the decoded
				// image, and returns false for bytes it can't decode.
				var tex = new Texture2D(2, 2);
				if (tex.LoadImage(bytes))
				{
					return tex;
				}
			}

			return null;
		}
	}
}
