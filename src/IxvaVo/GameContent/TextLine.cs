/*
 * Describes one line of displayed text with its color, font and optional per-character typing
 * delay.
 */
using UnityEngine;

namespace IxvaVo.GameContent
{
    [System.Serializable]
    public struct TextLine
    {
        public bool isTypedOut;
        public int typingDelayBeforeNextCharacter;
        public string text;
        public Color color;
        public Font font;
    }
}
