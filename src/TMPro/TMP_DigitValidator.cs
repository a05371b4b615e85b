/*
 * Two TextMeshPro input validators. The digit validator appends a typed digit to the end of the
 * text and rejects anything else. The phone validator also accepts only digits and builds the
 * pattern (123) 456-7890 as the user types, inserting the parenthesis, space and dash itself. Both
 * append at the end of the text and then set the caret.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using TMPro;


namespace TMPro
{
    // A custom character input validator to only allow digits.
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check if input character is a digit between 0 and 9 and return it if true.
            if (ch >= '0' && ch <= '9')
            {
                // Appends the accepted digit and moves the caret past it. Returning (char)0
                // rejects the character.
                text += ch;
                pos += 1;
                return ch;
            }

            // Return null character if validation fails.
            return (char)0;
        }
    }
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Check if input character is a digit.
            if (ch < '0' || ch > '9') return (char)0;

            // The current length effectively selects the case. The loop passes every i up to
            // length, but only i == length changes the text, and pos ends with that case's value.
            int length = text.Length;

            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // From empty text, the first digit opens the group: "" becomes "(1", caret 2.
                    case 0:
                        if (i == length) text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length) text += ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length) text += ch;
                        pos = 3;
                        break;
                    // The third area-code digit also closes the group: "(12" becomes "(123) ",
                    // caret 6.
                    case 3:
                        if (i == length) text += ch + ") ";
                        pos = 6;
                        break;
                    // Cases 4, 5 and 9 handle text that stops just before a separator and add it
                    // ahead of the digit: "(123" becomes "(123) 4".
                    case 4:
                        if (i == length) text += ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length) text += " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length) text += ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == length) text += ch;
                        pos = 8;
                        break;
                    // The third exchange digit adds the dash: "(123) 45" becomes "(123) 456-",
                    // caret 10.
                    case 8:
                        if (i == length) text += ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length) text += "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length) text += ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length) text += ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length) text += ch;
                        pos = 13;
                        break;
                    // At 13 characters, the tenth digit completes "(123) 456-7890". From 14
                    // characters on, no case matches and the text stays unchanged.
                    case 13:
                        if (i == length) text += ch;
                        pos = 14;
                        break;
                }
            }
            // The digit is returned even when nothing was appended.
            return ch;
        }
    }
}
