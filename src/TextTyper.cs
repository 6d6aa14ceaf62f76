/*
 * Types out a text mesh's text one character at a time. On enable it finds a TextMesh, or falls
 * back to an EasyFontTextMesh when there is none. It stores that text in uppercase and blanks the
 * mesh. Each Update then appends the next character once interval seconds pass, playing the
 * object's audio if it has any.
 */
using UnityEngine;

public class TextTyper : MonoBehaviour
{
	public float startTyping = 0;
	private TextMesh cineText;
	private EasyFontTextMesh cineTextAdv;
	private string textToPrint;
	/// <summary>
	/// The text is captured only on the first enable, so re-enabling restarts typing the same text
	/// from empty.
	/// </summary>
	private bool setText = false;
	private bool advText = false;
	private float lastBlendInTime; 
	public float interval = 0.03f;

	void OnEnable()
	{
		//Grab the text object out
		if(!cineText)
		{
			cineText = gameObject.GetComponent<TextMesh>();
		}
		
		if(!cineText)
		{
			advText = true;
		}
		
		if(advText)
		{
			cineTextAdv = gameObject.GetComponent<EasyFontTextMesh>();
		}
		
		//Let text meshes hold the real text
		if(!setText)
		{
			if(!advText)
			{
				textToPrint = cineText.text;
			}
			else
			{
				textToPrint = cineTextAdv.Text;
			}
			
			textToPrint = textToPrint.ToUpper();
			setText = true;
		}
		
		//Clear text object
		if(!advText)
		{
			cineText.text = "";
		}
		else
		{
			cineTextAdv.Text = "";
		}
	}
	
	//Iterate through text
	void BlendInTextCharByChar( TextMesh textMesh, string text, float delay)
	{
		if(textMesh.text.Length >= text.Length)
		{
			return;
		}
		
		// lastBlendInTime starts at 0, so with interval 0.03 the first character appears once
		// Time.time exceeds 0.03.
		if(Time.time > lastBlendInTime + delay)
		{
			// The displayed length is the index of the next character, e.g. "HE" of "HELLO"
			// appends text[2], 'L'.
			textMesh.text += text[textMesh.text.Length];
			lastBlendInTime = Time.time;
			// If there's an audio clip applied, play it
			if(textMesh.gameObject.audio)
			{
				textMesh.gameObject.audio.Play();
			}
		}
	}
	
	void AdvBlendInTextCharByChar( EasyFontTextMesh textMesh, string text, float delay)
	{
		if(textMesh.Text.Length >= text.Length)
		{
			return;
		}
		
		if(Time.time > lastBlendInTime + delay)
		{
			textMesh.Text += text[textMesh.Text.Length];
			lastBlendInTime = Time.time;
			// If there's an audio clip applied, play it
			if(textMesh.gameObject.audio)
			{
				textMesh.gameObject.audio.Play();
			}
		}
	}
	
	void Update()
	{
		if(!advText)
		{
			BlendInTextCharByChar(cineText, textToPrint, interval);
		}
		else
		{
			AdvBlendInTextCharByChar(cineTextAdv, textToPrint, interval);
		}
	
	}
}
