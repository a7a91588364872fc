using System.Collections.Generic;
using UnityEngine;

namespace Styles
{
	/// <summary>
	/// The location styles, loaded once from Resources under the name "StyleLib". Style i belongs
	/// to location i.
	/// </summary>
	public class StyleLib : ScriptableObject
	{
		private const string ASSET_NAME = "StyleLib";

		private static StyleLib _instance;
		public static StyleLib Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = Resources.Load(ASSET_NAME) as StyleLib;
					if(_instance == null)
					{
						_instance = CreateInstance<StyleLib>();
					}
				}
				return _instance;
			}
		}

		[SerializeField]
		private List<Style> _styles = new List<Style>();

		[SerializeField]
		private int _currentIndex;

		public List<Style> GetStyles()
		{
			return _styles;
		}

		public int CurrentIndex
		{
			get { return _currentIndex; }
			set
			{
				if(_currentIndex == value)
				{
					return;
				}
				_currentIndex = value;
				// The open scene's StyleChanger hands the new style to its styled objects.
				var changer = FindObjectOfType<StyleChanger>();
				if(changer != null)
				{
					changer.Run(Current);
				}
			}
		}

		public Style Current
		{
			get { return _styles[_currentIndex]; }
		}
	}
}
