// Stand-in for Unity's UI text: it holds the text that it would show.
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
	public string text;
}
