using Hive.GameCenter;
using UnityEngine;

namespace VelbeZo.UI.Achievements
{
	/// <summary>
	/// Builds one panel per platform achievement at Start. Each panel gets its title key, its
	/// progress text, and a gained or ungained icon from the atlas, and is stretched to
	/// WidthDriven's width.
	/// </summary>
	public class AchievementList : MonoBehaviour
	{
		public GameObject PanelPrefab;
		public PageScroll PageScroll;
		public Texture2D IconsAtlas;
		public RectTransform WidthDriven;

		void Start()
		{
			var achievements = GameCenter.Achievements;
			// The page count is the number of achievements minus 5, at least 1. For example, 12
			// achievements give 7 pages and 3 give 1.
			PageScroll.PageCount = Mathf.Clamp(achievements.Count - 5, 1, int.MaxValue);
			PageScroll.Rebuild();
			for(var i = 0; i < achievements.Count; i++)
			{
				var panel = Instantiate(PanelPrefab, transform);
				var comp = panel.GetComponent<AchievementPanel>();
				var descripAchievement = achievements[i] as DescripAchievement;
				comp.Message = descripAchievement.TitleKey;
				comp.Progress = descripAchievement.ProgressText;
				comp.IconSprite = descripAchievement.Gained ? descripAchievement.GetIconInAtlas(IconsAtlas) : descripAchievement.GetNoneIconInAtlas(IconsAtlas);
				// Only even rows show a background, since i%2 is 0 for rows 0, 2, 4 and so on.
				comp.IsShowBack = (i%2 <= 0);

				var rt = comp.transform as RectTransform;
				rt.sizeDelta = new Vector2(WidthDriven.rect.width, rt.rect.height);
			}
		}
	}
}
