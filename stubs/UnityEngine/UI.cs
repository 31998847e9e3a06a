// Stand-in for Unity's UI (UnityEngine.UI) and scene namespaces: the UI parts keep what the
// scripts set, for the host to show.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public Image image { get { return GetComponent<Image> () ?? gameObject.AddComponent<Image> (); } }
	}
}

namespace UnityEngine.SceneManagement
{
	/// The stand-in has one scene, built by the host; this exists so that the scripts' using compiles.
	public static class SceneManager
	{
	}
}
