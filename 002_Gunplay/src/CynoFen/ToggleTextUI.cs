/*
 * Treats a row of Text labels with Buttons as one multi-choice selector: clicking a label selects
 * its index, paints it colorOn and the rest ColorOff, and reports the new index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CynoFen
{
    public class ToggleTextUI : MonoBehaviour
    {
        public int choiceIndex;

        public Text[] textToggles;
        public Color colorOn;
        public Color ColorOff;

        public Action<int> onChangedState;

        void Awake()
        {
            // Passing the index as a parameter gives each listener its own copy; capturing the
            // loop variable i directly would give every button the final value.
            Action<Button, int> setupButtonEvents = (btn, index) =>
            {
                btn.onClick.AddListener(() =>
                {
                    OnChangeState(index);
                });
            };

            for (int i = 0; i < textToggles.Length; i++)
            {
                var button = textToggles[i].GetComponent<Button>();
                if (button != null)
                {
                    setupButtonEvents(button, i);
                }
                else
                {
                    Debug.LogError("ToggleTextUI : textToggles 物件必須有 Button 腳本!");
                }
            }
        }

        private void Start()
        {
            // Paints the initial choice without firing the callback; SetState cannot do this
            // because it returns early when the index is unchanged.
            ResetViewState(false);
        }

        public void SetState(int index, bool notifyCallback = true)
        {
            if (choiceIndex == index)
                return;

            choiceIndex = index;
            ResetViewState(notifyCallback);
        }

        public void OnChangeState(int index, bool notifyCallback = true)
        {
            SetState(index, notifyCallback);
        }

        private void ResetViewState(bool notifyCallback = true)
        {
            foreach (var o in textToggles)
            {
                o.color = ColorOff;
            }
            // choiceIndex must lie within the array; with three labels and choiceIndex 1, only the
            // second label turns colorOn.
            textToggles[choiceIndex].color = colorOn;

            if (onChangedState != null && notifyCallback)
                onChangedState(choiceIndex);
        }
    }
}
