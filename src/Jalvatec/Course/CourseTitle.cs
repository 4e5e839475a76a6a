/*
 * Writes the course title once, at Start, into this object's text label, taking it from the first
 * HCoursePlayer found in the scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Jalvatec.Course
{
    public class CourseTitle : MonoBehaviour
    {
        private void Start()
        {
            // TMP_Text is used before legacy Text; with neither component present, nothing is
            // written.
            if (GetComponent<TMP_Text>())
            {
                GetComponent<TMP_Text>().text = FindObjectOfType<HCoursePlayer>().GetCourseTitle();
            }
            else if (GetComponent<Text>())
            {
                GetComponent<Text>().text = FindObjectOfType<HCoursePlayer>().GetCourseTitle();
            }
        }
    }
}
