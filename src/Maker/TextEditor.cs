/*
 * Edits a short text through an immediate-mode GUI text field. Show toggles the field, OnGUI draws
 * it while it is on, and every edit goes through Text, which truncates the value and raises
 * OnChangeText only on a real change.
 */
using UnityEngine;
using UnityExtensions.Events;
using Maker;

namespace Maker {
	public class TextEditor : MonoBehaviour {
		private const int MAX_LENGTH = 16;
		
		public StringEvent OnChangeText;
		
		private TouchScreenKeyboard _keyboard;
		
		private string _text = string.Empty;
		
		public string Text {
			get {
				return _text;
			}
			set {
	            // Truncated before the comparison, so a 20-character input is stored and reported
	            // as its first 16 characters.
	            if (value.Length > MAX_LENGTH) {
	                value = value.Substring(0, MAX_LENGTH);
	            }
			    
				if (_text == value) {
					return;
				}
				
				_text = value;
				OnChangeText.Invoke(_text);
			}
			  
		}

		private GUIStyle _labelStyle;

		private bool _textInput;
		public void Show() {
		  _textInput = !_textInput;
		}
		
	    private GUIStyle LabelStyle {
	        get {
	            if (_labelStyle == null) {
	                // Built lazily because GUI.skin is only usable inside OnGUI, where this getter
	                // is first read.
	                _labelStyle = new GUIStyle(GUI.skin.textField);
	                _labelStyle.fontSize = 60;
	            }
	            return _labelStyle;
	        }
	    }
	    
	  private void OnGUI() {
	      if (!_textInput) {
	        return;
	      }
	      
	      var r = new Rect(Vector2.one * 50, (transform as RectTransform).rect.size);
	      Text = GUI.TextField(r, Text, LabelStyle);
	  }
	}
}
