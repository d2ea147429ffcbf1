// Stand-in for the Unity engine: UnityEngine.UI.Text, a component that keeps its text.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}
}
