using Hive.GameCenter;
using MeshTools;
using UnityEngine;

public class AchievementsCenterButton : MonoBehaviour
{
	public Sprite GC;
	public Sprite GP;
	public SpriteMesh SpriteMesh;

	void Start()
	{
		Sprite iconSprite = null;
#if UNITY_IOS
		iconSprite = GC;
#else
		iconSprite = GP;
#endif
		SpriteMesh.Sprite = iconSprite;
	}

	public void OnClick()
	{
		GameCenter.ShowAchievements(null);
	}
}
