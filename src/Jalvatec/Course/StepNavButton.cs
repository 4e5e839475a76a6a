/*
 * Drives one piece of slide navigation UI: a previous button, a next button, or an "n of total"
 * progress label. On each OnSlideChanged event, it reads the slide index and count from the
 * scene's HCoursePlayer and updates the button's interactable state or the label text. Its public
 * methods forward clicks to that same player.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

namespace Jalvatec.Course
{
    public class StepNavButton : MonoBehaviour
    {
        /// <summary>
        /// Set for each instance in the Inspector; it picks which branch LoadNav runs.
        /// </summary>
        public enum Nav { DecrementButton, IncrementButton, ProgressText };
        public Nav navType;

        private void OnEnable()
        {
            HCoursePlayer.OnSlideChanged += LoadNav;
        }

        private void OnDisable()
        {
            HCoursePlayer.OnSlideChanged -= LoadNav;
        }

        private void LoadNav()
        {
            switch (navType)
            {
                case Nav.DecrementButton:
                    // Disabled on the first slide, where index 0 gives -1 < 0.
                    if (FindObjectOfType<HCoursePlayer>().GetCurrentSlideIndex() - 1 < 0)
                    {
                        GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        GetComponent<Button>().interactable = true;
                    }
                    break;
                case Nav.IncrementButton:
                    // Disabled on the last slide; for example, index 4 of 5 slides gives 5 >= 5.
                    if (FindObjectOfType<HCoursePlayer>().GetCurrentSlideIndex() + 1 >= FindObjectOfType<HCoursePlayer>().GetSlidesLength())
                    {
                        GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        GetComponent<Button>().interactable = true;
                    }
                    break;
                case Nav.ProgressText:
                    if (GetComponent<TMP_Text>())
                    {
                        // The index is zero-based, so index 2 of 5 reads "<b>3</b> of 5" in rich
                        // text.
                        GetComponent<TMP_Text>().text = "<b>" + (FindObjectOfType<HCoursePlayer>().GetCurrentSlideIndex() + 1) + "</b> of " + FindObjectOfType<HCoursePlayer>().GetSlidesLength();
                    }
                    else if (GetComponent<Text>())
                    {
                        GetComponent<Text>().text = "<b>" + (FindObjectOfType<HCoursePlayer>().GetCurrentSlideIndex() + 1) + "</b> of " + FindObjectOfType<HCoursePlayer>().GetSlidesLength();
                    }
                    break;
            }
        }

        public void IncrementSlide()
        {
            FindObjectOfType<HCoursePlayer>().IncrementSlide();
        }

        public void DecrementSlide()
        {
            FindObjectOfType<HCoursePlayer>().DecrementSlide();
        }

        /// <summary>
        /// Passes value to DisplaySlide unchanged, without the bounds checks that LoadNav applies
        /// to the buttons.
        /// </summary>
        public void Slide(int value)
        {
            FindObjectOfType<HCoursePlayer>().DisplaySlide(value);
        }
    }
}
