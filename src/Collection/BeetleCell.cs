/*
 * A collection grid cell for one library beetle. Init spawns the beetle prefab under the cell,
 * applies the rare look, sets the Latin and common names, and records whether the player has
 * unlocked the beetle. Use selects the beetle only when it is unlocked, and moves the shared
 * selection mark to this cell. One frame after Init, a locked cell turns on the hide shader for
 * every BaseSpriteMesh in the beetle's hierarchy.
 */
using MeshTools;
using UnityEngine;
using UnityExtensions;

namespace Collection
{
	public class BeetleCell : Cell
	{
		string _id;
		SelectedMark _selectedMark;

		bool _locked;

		bool Locked
		{
			get { return _locked; }
			set
			{
				if(_locked == value)
				{
					return;
				}
				_locked = value;
			}
		}

		public Sprite RareSprite;
		public GameObject RareMark;

		void SetRare()
		{
			GetComponent<BaseSpriteMesh>().Sprite = RareSprite;
			RareMark.SetActive(true);
		}

		public void Init(PrefabBeetleItem beetle, SelectedMark mark)
		{
			_id = beetle.Id;
			_selectedMark = mark;

			var animationHolder = beetle.Instanstiate(transform);
			animationHolder.transform.GetChild(0).localPosition += new Vector3(0, 0, -0.2f);
			animationHolder.name = "Prefab";
			if(beetle.Rare)
			{
				SetRare();
			}

			InitIdleAnimation(animationHolder);

			var beetleTr = animationHolder.GetComponent<RectTransform>();
			beetleTr.localScale = new Vector3(1.25f, 1.25f, 1);

			var anim = beetleTr.GetComponent<Animator>();
			anim.Play("Idle");

			Title = beetle.LatinName;
			Message = string.Format("({0})", beetle.Name);

			// The beetle is locked when its id is absent from the player's unlocked set.
			Locked = !Player.Instance.Bugs.Unlocked.Contains(beetle.Id);

			if(_selectedMark != null)
			{
				// If this beetle is the one in use, the mark is placed here without animation, one
				// frame later.
				if(Player.Instance.UsedBeetleId == beetle.Id)
				{
					MoveInNextFrame(_selectedMark, false);
				}
			}

			StartCoroutine(HideIfNeed(beetleTr));
		}

		public void Use()
		{
			// A locked beetle cannot be chosen, and the mark stays where it is.
			if(Locked)
			{
				return;
			}
			Player.Instance.UsedBeetleId = _id;
			if(_selectedMark != null)
			{
				_selectedMark.Move(this, transform.localPosition);
			}
		}

		System.Collections.IEnumerator HideIfNeed(Transform root)
		{
			// Waits one frame before checking Locked and marking the sprites.
			yield return null;
			if(Locked)
			{
				var shader = Shader.Find("Custom/Shadow");
				SetHideShaderHierarch(root, shader);
			}
		}
		/// <summary>
		/// Visits the root first and then each child recursively, so the whole subtree is covered.
		/// </summary>
		void SetHideShaderHierarch(Transform t, Shader shader)
		{
			SetHideShader(t, shader);
			for(var i = 0; i < t.childCount; i++)
			{
				SetHideShaderHierarch(t.GetChild(i), shader);
			}
		}
		void SetHideShader(Transform t, Shader shader)
		{
			var sprite = t.GetComponent<BaseSpriteMesh>();
			if(sprite != null)
			{
				sprite.UseHideShader = true;
			}
		}
	}
}
