/*
 * Keeps a text label showing the current slide's title, rewriting it on each OnSlideChanged event
 * from HCoursePlayer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Jalvatec.Course
{
    public class StepTitle : MonoBehaviour
    {
        private void OnEnable()
        {
            // The subscription lasts only while the component is enabled, so a re-enabled title
            // waits for the next slide change.
            HCoursePlayer.OnSlideChanged += SetStepTitle;
        }

        private void OnDisable()
        {
            HCoursePlayer.OnSlideChanged -= SetStepTitle;
        }

        private void SetStepTitle()
        {
            if (GetComponent<TMP_Text>())
            {
                GetComponent<TMP_Text>().text = FindObjectOfType<HCoursePlayer>().GetCurrentSlide().titleText;
            }
            else if (GetComponent<Text>())
            {
                GetComponent<Text>().text = FindObjectOfType<HCoursePlayer>().GetCurrentSlide().titleText;
            }
        }
    }
}
