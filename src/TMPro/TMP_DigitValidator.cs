using UnityEngine;

namespace TMPro
{
    //Only lets digits be typed into an input field
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if(ch >= '0' && ch <= '9')
            {
                text = text.Insert(pos, ch.ToString());
                pos += 1;
                return ch;
            }

            // Returning the null character rejects the key and leaves the text unchanged.
            return '\0';
        }
    }
}
