/*
 * Singleton MonoBehaviour whose coroutine types a string into a Text one character per step. As it
 * goes, it rewrites the dialogue panel's <cr> and </c> markers into red rich-text tags. isTyping
 * blocks a second call until the current run ends, and doneTyping turns true at the end.
 * colorSpeed shortens the delay right after tag characters so markup passes quickly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo
{
    public class Text_AutoTyper : MonoBehaviour
    {
        int index;

        public Text textBox;
        public string sentences;
        public float typingSpeed;

        public static Text_AutoTyper _Script;
        public bool isTyping;
        public bool doneTyping;
        public int colorSpeed;

        /// <summary>
        /// Keeps the first enabled instance as the shared instance; a later one destroys itself.
        /// </summary>
        private void OnEnable()
        {
            if (_Script == null)
            {
                _Script = this;
            }
            else if (_Script != this)
            {
                Destroy(this);
            }

        }

        public void TypeOutLetters(Text textbox, string sentencesValue, float typingDelayBeforeNextCharacter)
        {
            // A call made while typing is dropped, not queued.
            if (isTyping) {
                return;
            }
            doneTyping = false;
            isTyping = true;
            this.textBox = textbox;
            this.sentences = sentencesValue;
            this.typingSpeed = typingDelayBeforeNextCharacter;
            // Started by name so stop_Typing can stop it by the same name.
            StartCoroutine("Type");
        }

        IEnumerator Type()
        {
            foreach (char letter in sentences.ToCharArray())
            {
                // Each step appends one character, then replaces the markers in the dialogue
                // panel's text. This affects textBox only when it is that same Text.
                textBox.text += letter.ToString();
                UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText.text = UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText.text.Replace("<cr>","<color=red>");
                UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText.text = UiManager._Script._Dialogue_Menu_Ui_Panel.dialogueText.text.Replace("</c>","</color>");

                //check to start color speed
                if (letter.ToString() == "<" || letter.ToString() == "/" || letter.ToString() == ">")
                {
                    if (colorSpeed == 0)
                    {
                        colorSpeed += 1;
                    }

                }

                if (colorSpeed > 0 && colorSpeed < 3)
                {
                    colorSpeed += 1;
                    yield return new WaitForSeconds(0.01f);
                }
                else
                {
                    colorSpeed = 0;
                    yield return new WaitForSeconds(typingSpeed);
                }



               
            }

            
            doneTyping = true;
            isTyping = false;
            yield return null;
        }

        public void stop_Typing() 
        {
            StopCoroutine("Type");
        }
        public void increase_TypingSpeed()
        {
            // Adds 0.7 s to the per-character delay. Type reads typingSpeed at each wait, so a
            // running line slows from its next character.
            typingSpeed += 0.7f;
        }
    }
}
