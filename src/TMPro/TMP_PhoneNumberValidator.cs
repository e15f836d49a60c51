/*
 * Formats digits into the (555) 555-5555 pattern as they are typed into a TextMesh Pro input
 * field. Non-digits are refused. Each digit is appended to the end according to the current text
 * length, with "(", ") " and "-" added at fixed places, and the caret is moved past the result.
 * The incoming caret position is never read.
 */
using System;


namespace TMPro
{
    /// <summary>
    /// Custom validator for phone number. // Allows for entry of [(555) 555-5555] example.
    /// </summary>
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        /// <summary>
        /// Writes the new text through the ref parameter itself and returns the digit.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            UnityEngine.Debug.Log("Trying to validate...");

            // '\0' is returned for anything outside 0–9, including the separator characters
            // themselves.
            if (ch < '0' || ch > '9') // [(555) 555-5555]  length = 14
            {
                return '\0';
            }
            int textLength = text.Length;
            // Every pass overwrites pos, but only the case where i equals the current length
            // changes text, so exactly one case appends and the last pass decides pos. For
            // example, "(55" (length 3) plus '5' hits case 3 and becomes "(555) " with pos 6.
            for (int i = 0; i < textLength + 1; i++)
            {

                switch (i)
                {
                    case 0:
                        if (i == textLength)
                            text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == textLength)
                            text = text + ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == textLength)
                            text = text + ch;
                        pos = 3;
                        break;
                    case 3:
                        if (i == textLength)
                            text = text + ch + ") ";
                        pos = 6;
                        break;
                    // Lengths 4, 5 and 9 handle text that lacks its separator; for example, "(555"
                    // plus '1' gives "(555) 1".
                    case 4:
                        if (i == textLength)
                            text = text + ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == textLength)
                            text = text + " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == textLength)
                            text = text + ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == textLength)
                            text = text + ch;
                        pos = 8;
                        break;
                    case 8:
                        if (i == textLength)
                            text = text + ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == textLength)
                            text = text + "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == textLength)
                            text = text + ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == textLength)
                            text = text + ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == textLength)
                            text = text + ch;
                        pos = 13;
                        break;
                    // At 14 or more characters no case matches the length, so the text is
                    // unchanged and pos ends at 14 from this case.
                    case 13:
                        if (i == textLength)
                            text = text + ch;
                        pos = 14;
                        break;
                }
            }


            return ch;
        }
    }
}
