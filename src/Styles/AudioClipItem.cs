/*
 * Style leaf holding an audio clip and pitch factor. Find returns itself only for an empty path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Styles
{   
	[Serializable]
	public class AudioClipItem : IStyleItem
	{
		public AudioClip Clip;
		public float PitchKoef = 1f;

		public IStyleItem Find(List<string> patch)
		{
			if(patch.Count == 0)
				return this;
			
			Style.ErrorFind();
			
			return null;
		}
	}   
}
