/*
 * Types out a text mesh's own starting text, uppercased and with escaped backslash-n sequences
 * turned into line breaks, between startTyping and endTyping seconds after Awake. It uses TextMesh
 * if present and EasyFontTextMesh otherwise. After endTyping it tilts the object up to 110 degrees
 * on X over fadeFor seconds, then destroys it.
 */
using UnityEngine;

public class CinematicText : MonoBehaviour
{
	[Multiline()]
	public string textToPrint = string.Empty;
	public float interval = 0.03f;
	public float startTyping;
	public float endTyping = 10.0f;
	public float fadeFor = 5.0f;
	
	private float timeWhenAwakened;
    private TextMesh cineText;
	private EasyFontTextMesh cineTextAdv;
	bool advText = false;
	float lastBlendInTime;
	
	void Awake ()
	{
      	if(!cineText)
     	{
          	cineText = gameObject.GetComponent<TextMesh>();
      	}
		
		// With no TextMesh, advText switches every later read and write to EasyFontTextMesh.
		if(!cineText) {
			advText = true;
		}
		
		if(advText) {
			cineTextAdv = gameObject.GetComponent<EasyFontTextMesh>();
		}
		
		if(!advText) {
			textToPrint = cineText.text;
		}else {
			textToPrint = cineTextAdv.Text;
		}
		textToPrint = textToPrint.Replace("\\n", "\n");
		textToPrint = textToPrint.ToUpper();
		
		if(!advText) {
			cineText.text = string.Empty;
		}else {
			cineTextAdv.Text = string.Empty;
		}
		timeWhenAwakened = Time.timeSinceLevelLoad;
	}
	
	/// <summary>
	/// Appends at most one character per call, once delay seconds of Time.time have passed since
	/// the last append. The shown text's length is the index of the next character, and the
	/// object's audio plays if it has any.
	/// </summary>
	void BlendInTextCharByChar(TextMesh textMesh, string text, float delay)
	{
	    if (textMesh.text.Length >= text.Length) return;
	 
	    if (Time.time > lastBlendInTime + delay)
	    {
	        textMesh.text += text[textMesh.text.Length];
	        lastBlendInTime = Time.time;
	        if (textMesh.gameObject.audio) textMesh.gameObject.audio.Play();
	    }
	}
	
	void AdvBlendInTextCharByChar(EasyFontTextMesh textMesh, string text, float delay)
	{
	    if (textMesh.Text.Length >= text.Length) return;
	 
	    if (Time.time > lastBlendInTime + delay)
	    {
	        textMesh.Text += text[textMesh.Text.Length];
	        lastBlendInTime = Time.time;
	        if (textMesh.gameObject.audio) textMesh.gameObject.audio.Play();
	    }
	}
	
	void Update ()
	{
		// Until startTyping the text is cleared every frame, so typing begins from an empty mesh.
		if (Time.timeSinceLevelLoad < timeWhenAwakened + startTyping){
			if(!advText) {
				cineText.text = string.Empty;
			}else {
				cineTextAdv.Text = string.Empty;
			}
		}
		else if (Time.timeSinceLevelLoad < timeWhenAwakened + endTyping){
			if(!advText)	{
				BlendInTextCharByChar(cineText, textToPrint, interval);
			}else {	
				AdvBlendInTextCharByChar(cineTextAdv, textToPrint, interval);
			}
		}
	
		if (Time.timeSinceLevelLoad > timeWhenAwakened + endTyping) {
			if (Time.timeSinceLevelLoad < timeWhenAwakened + endTyping + fadeFor) {
				// With fadeFor 5, two seconds after endTyping the input is 0.4, giving about 38.7
				// degrees.
				float myDegrees = Mathf.SmoothStep(0, 110, 1 - (timeWhenAwakened + endTyping + fadeFor - Time.timeSinceLevelLoad) / fadeFor);
				Vector3 myRotation = new Vector3(myDegrees,0,0);
				gameObject.transform.localEulerAngles = myRotation;
			}else {
				Destroy(gameObject);
			}
		}
	}
}
