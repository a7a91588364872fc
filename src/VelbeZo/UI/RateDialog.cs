/*
 * Opens the app's review page from the application profile when RateNow is called.
 */
using Hive;
using UnityEngine;
using VelbeZo;

namespace VelbeZo.UI
{
	public class RateDialog : Dialog
	{
		public void RateNow() {
			Application.OpenURL(AppProfile.Instance.GetApplicationReviewPageUrl());
		}
	}
}
