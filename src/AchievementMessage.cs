/*
 * Shows a short achievement popup scene, and queues these popups so they appear one at a time.
 * ShowIfNew ignores reports that come from the cache and achievements not yet gained. Otherwise it
 * hands an AnimationInTransition carrying the achievement to NotificationPool, keyed by its title.
 * When the scene loads, OnLoaded fills the title, progress and icon from that data and starts a
 * timer that unloads the scene.
 */
using System.Collections;
using UnityEngine;
using Hive;
using Hive.GameCenter;
using UnityExtensions.Events;

public class AchievementMessage : SceneScreen {
    /// <summary>
    /// Seconds the popup stays up; ShowIfNew adds 1, so the pool holds the slot for 3.8 s.
    /// </summary>
    private const float SHOWED_TIME = 2.8f;
    public StringEvent SetMessage;
	public StringEvent SetProgress;
	public Texture2D IconsAtlas;
	public SpriteEvent SetIcon;

	public override void OnLoaded(object data) {
        base.OnLoaded(data);
        DescripAchievement achievement = (DescripAchievement)data;
        SetMessage.Invoke(achievement.TitleKey);
        SetProgress.Invoke(achievement.ProgressText);
        SetIcon.Invoke(achievement.GetIconInAtlas(IconsAtlas));
        StartCoroutine(WaitAndClose());
    }

    private IEnumerator WaitAndClose() {
        // Real-time wait, so the popup still closes while Time.timeScale is 0 during a pause.
        yield return new WaitForSecondsRealtime(SHOWED_TIME);
        SceneManager.Instance.UnloadScene(
            new AnimationOutTransition(this.gameObject.scene, "AnimationOut", null, null, false)
        );
    }

    public static void ShowIfNew(GcAchievement achievement, DataSource source) {
        if(source == DataSource.Cache)
            return;

        if(achievement.Gained) {
            DescripAchievement descrAchiev = (DescripAchievement)achievement;
            // Keying by TitleKey makes the pool drop a repeat of the same achievement while it is
            // queued or showing.
            NotificationPool.Instance.Add(
                    SHOWED_TIME + 1f,
                    new AnimationInTransition("AchievementMessage", achievement, "AnimationIn", null, "Sound/Sfx/ui_achievement", false),
                    descrAchiev.TitleKey
            );
        }
    }
}
