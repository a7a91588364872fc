/*
 * Shows the current cross-promo banner image and opens its store URI on click. The view hides
 * itself when there is no banner, texture or URI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityExtensions;

namespace VelbeZo
{
	public class CrossPromoBannerView : MonoBehaviour 
	{

		public RawImage			Image;
		[ReadOnlyInInspector]
		public string			URI;

		void Start() {
			Banner banner = CrossPromoBannerService.Current;
			if (banner == null || banner.Texture == null || string.IsNullOrEmpty(banner.Data.ApplicationStoreUri)) {
				gameObject.SetActive(false);
				return;
			}
			Image.texture = banner.Texture;
			// Stored so that OnClick uses the URI captured at start.
			URI = banner.Data.ApplicationStoreUri;
		}

		public void OnClick() {
			Application.OpenURL(URI);
		}

	}
}
