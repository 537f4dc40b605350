/*
 * Types a quest message into a TextMeshPro label one character at a time and ends it with a
 * checked or unchecked checkbox sprite tag. It can also hide a given object after a delay.
 * SetMessage stops any running writer first, so a new message replaces the old one instead of
 * mixing with it.
 */
using System.Collections;
using Assets.Scripts.Project.Manager.Quest;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace Assets.Scripts.Project.Model.Mission
{
    public class QuestListItem : MonoBehaviour
    {
        public TextMeshProUGUI MessageLabel;

        private bool _isCompleted;
        private Coroutine _coroutine;
        private float _duration;

        public void SetMessage(QuestMessage questMessage, GameObject gameO)
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
            MessageLabel.text = string.Empty;
            // Set before StartCoroutine: with an empty message the writer reads them at once.
            _isCompleted = questMessage.IsCompleted;
            _duration = questMessage.Duration;
            _coroutine = StartCoroutine(Writer(questMessage.Message, gameO));
        }

        /// <summary>
        /// A 20-character message takes at least 0.2 s to appear, since each character waits 0.01
        /// s. A null message logs an error and leaves the label empty.
        /// </summary>
        private IEnumerator Writer(string value, GameObject gameO)
        {
            if (value == null)
            {
                Debug.LogError("Key not found.");
                yield break;
            }
            foreach (char c in value)
            {
                MessageLabel.text += c;
                yield return new WaitForSeconds(0.01f);
            }

            if (_isCompleted)
            {
                MessageLabel.text += "<sprite name=checkbox_True>";
            }
            else
            {
                MessageLabel.text += "<sprite name=checkbox_False>";
            }

            // Duration 0 keeps the message shown; otherwise gameO is deactivated Duration seconds
            // after the checkbox appears.
            if (_duration == 0)
            {
                yield break;
            }

            yield return new WaitForSeconds(_duration);
            gameO.SetActive(false);
        }
    }
}
