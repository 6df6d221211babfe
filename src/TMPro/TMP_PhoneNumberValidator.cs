/*
 * Formats a phone number as digits are typed. A non-digit is rejected, and each digit is appended
 * at the end whatever pos was, until the text is 14 characters long. The text length chooses which
 * of "(", ") " or "-" goes around the digit, and pos is then set to the new length so the caret
 * sits at the end.
 */
using UnityEngine;

namespace TMPro
{
    //Formats typed digits as a phone number like (123) 456-7890
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            //Only digits are allowed
            if(ch < '0' || ch > '9')
            {
                // Text and pos are left untouched for a rejected character.
                return '\0';
            }

            //The character is placed depending on how much has been typed already
            switch(text.Length)
            {
                // Typing 1234567890 into an empty field passes through lengths 0, 2, 3, 6, 7, 8,
                // 10, 11, 12 and 13, giving "(1", "(12", "(123) ", "(123) 4" and so on up to
                // "(123) 456-7890".
                case 0:
                    text = "(" + ch;
                    pos = 2;
                    break;
                case 1:
                    text += ch;
                    pos = 2;
                    break;
                case 2:
                    text += ch;
                    pos = 3;
                    break;
                case 3:
                    text += ch + ") ";
                    pos = 6;
                    break;
                // Lengths 1, 4, 5 and 9 end with a separator missing or incomplete, so the missing
                // part is added before the digit, e.g. "(123" plus 4 becomes "(123) 4".
                case 4:
                    text += ") " + ch;
                    pos = 7;
                    break;
                case 5:
                    text += " " + ch;
                    pos = 7;
                    break;
                case 6:
                    text += ch;
                    pos = 7;
                    break;
                case 7:
                    text += ch;
                    pos = 8;
                    break;
                case 8:
                    text += ch + "-";
                    pos = 10;
                    break;
                case 9:
                    text += "-" + ch;
                    pos = 11;
                    break;
                case 10:
                    text += ch;
                    pos = 11;
                    break;
                case 11:
                    text += ch;
                    pos = 12;
                    break;
                case 12:
                    text += ch;
                    pos = 13;
                    break;
                case 13:
                    text += ch;
                    pos = 14;
                    break;
                // At 14 or more characters the text is not changed, yet ch is still returned.
                default:
                    //The number is full, nothing more is added
                    pos = 14;
                    break;
            }

            return ch;
        }
    }
}
