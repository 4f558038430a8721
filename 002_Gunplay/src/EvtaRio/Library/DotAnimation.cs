/*
 * Animates trailing dots after a base text: every SegmentTime seconds the Text is rewritten as the
 * base plus 0 to DotLength dots, in a cycle. OnTextChanged swaps the base text, which appears on
 * the next step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvtaRio.Library
{
    [RequireComponent(typeof(Text))]
    public class DotAnimation : MonoBehaviour
    {
        [SerializeField]
        private int DotLength;
        
        [SerializeField]
        private float SegmentTime;

        private Text displayText;
        private string currentDescription;
        private float timer = 0;
        private int dotCounter = 0;

        // Use this for initialization
        void Awake()
        {
            displayText = GetComponent<Text>();
            currentDescription = displayText.text;
        }

        public void OnTextChanged(string pText)
        {
            currentDescription = pText;
        }

        // Update is called once per frame
        void Update()
        {
            if (displayText == null)
            {
                return;
            }
            timer += Time.deltaTime;
            if (timer >= SegmentTime)
            {
                // With DotLength 3 the base is followed by no dots, then one, two and three, and
                // then none again, for DotLength + 1 states.
                displayText.text = currentDescription + new string('.', dotCounter);
                dotCounter++;
                if (dotCounter > DotLength)
                {
                    dotCounter = 0;
                }
                // Subtracting keeps the leftover time; at most one step happens per frame.
                timer -= SegmentTime;
            }
        }
    }
}
