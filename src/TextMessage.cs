/*
 * Draws the stored text as a boxed label in Unity's immediate-mode GUI, stacked at the caller's
 * row.
 */
using UnityEngine;

internal class TextMessage : Message {
    string message;
    public TextMessage(string message) {
        this.message = message;
    }
    public void Print(int row) {
        Rect rect = GUILayoutUtility.GetRect(new GUIContent(message), "label");
        rect.x = 10;
        // Rows start at y 5 and are 22 pixels apart, so row 2 sits at y 49.
        rect.y = 5 + row * 22;
        rect.width += 10;
        GUI.Box(rect, string.Empty);
        // The box was widened by 10, so this 5-pixel shift leaves margin on both sides of the
        // text.
        rect.x += 5;
        GUI.Label(rect, message);
    }
}
