/*
 * Copies Color onto the sprite mesh each frame when they differ, in the editor too.
 */
namespace VelbeZo {
    using UnityEngine;
    using MeshTools;

    [ExecuteInEditMode]
	public class SetSpriteMeshColor : MonoBehaviour
	{
		public Color Color;
		public SpriteMesh Sprite;
		void Update()
		{
			if(Sprite.Color != Color)
				Sprite.Color = Color;
		}
	}

}
