/*
 * Inserts line breaks into the attached TextMesh whenever its length changes, breaking at the
 * first space at or after every charBeforeWrap characters.
 */
using UnityEngine;

public class SimpleTextMeshWrap : MonoBehaviour
{
    public int charBeforeWrap = 10;

    private int oldTextLength;

    private void Update()
    {
        if (oldTextLength != GetComponent<TextMesh>().text.Length)
        {
            Wrap();
        }
    }

    private void Wrap()
    {
        TextMesh tm = GetComponent<TextMesh>();
        int last = charBeforeWrap - 1;
        // Wrap each <charBeforeWrap> characters by finding the
        // first space the from the character stop
        while (last < tm.text.Length)
        {
            while (last < tm.text.Length && tm.text[last] != ' ')
            {
                last += 1;
            }
            if (last >= tm.text.Length)
            {
                break;
            }
            tm.text = tm.text.Insert(last, "\n");
            // E.g. with 10, a first space at index 12 gets the newline and the next search starts
            // at 24.
            last += 2 + charBeforeWrap;
        }
        // Saves the wrapped length so the added newlines don't trigger another wrap.
        oldTextLength = tm.text.Length;
    }
}
