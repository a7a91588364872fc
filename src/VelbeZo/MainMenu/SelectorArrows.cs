/*
 * Dims the left arrow on the first page and the right arrow on the last page, leaving the other
 * arrows active; either arrow may be unassigned.
 */
using MeshTools;
using UnityEngine;

namespace VelbeZo.MainMenu {
	public class SelectorArrows : MonoBehaviour {
        public Color ActiveColor;
		public Color InactiveColor;

		public BaseSpriteMesh Left;
		public BaseSpriteMesh Right;

		public void Set(PageScroll scroll) {
			int process = scroll.ProcessPage;
			if (Left != null) {
				Left.Color = (process == 0) ? InactiveColor : ActiveColor;
			}
			if (Right != null) {
				Right.Color = (process == scroll.PageCount - 1) ? InactiveColor : ActiveColor;
			}
		}
	}
}
