/*
 * Shows one point per page and highlights the current one. Count only grows: the first point
 * reuses PointGO itself, and later ones are clones under this transform, named from 1. Set
 * recolors the previously highlighted point and the scroll's current page, when that page has a
 * point.
 */
using System.Collections.Generic;
using MeshTools;
using UnityEngine;

namespace VelbeZo.MainMenu {
	public class PageMark : MonoBehaviour {
		public Color BaseColor;
		public Color SelectedColor;
		public GameObject PointGO;
		public Transform Content;
		
		private int _index;
		private int _count;
		private List<BaseSpriteMesh> _points = new List<BaseSpriteMesh>();
		
		public int Count {
			get {
				return _count;
			}
			set {
				if (value > _count) {
					var go = PointGO;
					for (int i = _count; i < value; i++) {
						if (i > 0) {
							go = Instantiate(PointGO, transform);
						}
						go.name = (i + 1).ToString();
						var spriteMesh = go.GetComponent<BaseSpriteMesh>();
						spriteMesh.Color = BaseColor;
						_points.Add(spriteMesh);
					}
					
					_count = value;
				}
			}
		}
		
		public void Set(PageScroll scroll) {
			int process = scroll.ProcessPage;
			if (process < _count) {
				_points[_index].Color = BaseColor;
				_points[process].Color = SelectedColor;
				
				_index = process;
			}
		}
	}
}
