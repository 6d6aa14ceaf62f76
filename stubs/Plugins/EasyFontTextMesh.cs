// Replacement for the EasyFontTextMesh plug-in (not the original): the text of a text mesh, held as state.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}
