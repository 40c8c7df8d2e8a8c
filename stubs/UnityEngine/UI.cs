// Stand-in for the engine's UI components: they hold the state that the scripts set and read.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
		public void SetValueWithoutNotify(float input) => value = input;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}
