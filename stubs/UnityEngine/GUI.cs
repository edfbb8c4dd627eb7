// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI.Button clicked by the host's mouse).
namespace UnityEngine
{
	public static class GUI
	{
		// True in the frame mouse button 0 went down inside the rect (GUI coordinates: origin top left).
		public static bool Button(Rect position, GUIContent content)
		{
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}

	public class GUIContent
	{
		public string text = "";
		public GUIContent(string text) { this.text = text; }
	}
}
