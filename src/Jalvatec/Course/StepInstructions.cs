/*
 * Keeps a text label showing the current slide's step instructions, rewriting it each time
 * HCoursePlayer raises its static OnSlideChanged event.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Jalvatec.Course
{
    public class StepInstructions : MonoBehaviour
    {
        private void OnEnable()
        {
            HCoursePlayer.OnSlideChanged += SetStepInstructions;
        }

        private void OnDisable()
        {
            // Unsubscribing here keeps the static event from calling into a disabled or destroyed
            // component.
            HCoursePlayer.OnSlideChanged -= SetStepInstructions;
        }

        private void SetStepInstructions()
        {
            // TMP_Text is checked first, so a legacy Text on the same object is ignored.
            if (GetComponent<TMP_Text>())
            {
                GetComponent<TMP_Text>().text = FindObjectOfType<HCoursePlayer>().GetCurrentSlide().stepInstructions;
            }
            else if (GetComponent<Text>())
            {
                GetComponent<Text>().text = FindObjectOfType<HCoursePlayer>().GetCurrentSlide().stepInstructions;
            }
        }
    }
}
