using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;

namespace Jalvatec.Course
{
    /// <summary>
    /// Keeps one UI row per objective of the current slide and makes each objective's action target
    /// selectable, rewiring both on every slide change.
    /// </summary>
    public class StepObjectives : MonoBehaviour
    {
        public GameObject objectivePrefab;
        public Sprite objectiveCompletedSprite;
        public AudioClip objectiveCompletedSound = null;
        private void OnEnable()
        {
            HCoursePlayer.OnSlideChanged += SetObjectives;
        }

        private void OnDisable()
        {
            HCoursePlayer.OnSlideChanged -= SetObjectives;
        }

        private void SetObjectives()
        {
            List<Objective> currentSlideObjectives = FindObjectOfType<HCoursePlayer>().GetCurrentSlide().objectives;
            // The previous slide is read so its targets can be switched off before the current
            // ones are switched on.
            List<Objective> previousSlideObjectives = FindObjectOfType<HCoursePlayer>().GetPreviousSlide().objectives;
            SetupUI(currentSlideObjectives);
            SetupColliders(currentSlideObjectives, previousSlideObjectives);
        }

        void SetupUI(List<Objective> currentObjectives)
        {
            // Stays false unless at least one row is shown; it then decides whether the panel text
            // and rows stay visible.
            bool active = false;
            //There are objectives, set it up.
            if (currentObjectives.Count > 0)
            {
                //Create objectives up until there is a childCount == objectives.Count
                while (gameObject.transform.childCount < currentObjectives.Count)
                {
                    Instantiate(objectivePrefab, gameObject.transform);
                }

                //Setup UI for Step Objectives Panel
                for (int i = 0; i < gameObject.transform.childCount; i++)
                {
                    //This loop goes through and shows any objectives that are present and not hidden
                    if (i < currentObjectives.Count)
                    {
                        GameObject childObject = gameObject.transform.GetChild(i).gameObject;

                        childObject.SetActive(!currentObjectives[i].hideObjective);

                        //This logic allows the objectives panel to display the title/instructions when the object is active
                        //But if no instructions are present, don't display the panel.
                        if (!active)
                        {
                            // Any single visible row is enough to show the panel.
                            active = childObject.activeSelf;
                        }

                        //This loop assigns objectiveTitle title to the title field and instruction to the instruction field.
                        foreach (TMP_Text text in childObject.GetComponentsInChildren<TMP_Text>())
                        {
                            // Only a child text named exactly "Title" gets the title; every other
                            // TMP_Text in the row gets the instruction.
                            if (text.name == "Title")
                            {
                                text.text = currentObjectives[i].objectiveTitle;
                            }
                            else
                            {
                                text.text = currentObjectives[i].objectiveInstruction;
                            }
                        }

                        // add selection event to completion sprite
                        currentObjectives[i].onSelect.RemoveAllListeners();
                        currentObjectives[i].onSelect.AddListener(() =>
                        {
                            // Captures this row, so selecting the objective marks its own row; the
                            // first Image found in the row gets the sprite.
                            childObject.GetComponentInChildren<Image>(true).overrideSprite = objectiveCompletedSprite;
                        });

                        // if sound is present add it to the objective's onSelect event
                        if (objectiveCompletedSound != null)
                        {
                            currentObjectives[i].onSelect.AddListener(() =>
                            {
                                // Played at the fixed world point (1, 1, 1), not at the target.
                                AudioSource.PlayClipAtPoint(objectiveCompletedSound, Vector3.one);
                            });
                        }

                        //reset the completion sprite, it is only set once the objective is selected.
                        childObject.GetComponentInChildren<Image>(true).overrideSprite = null;
                    }
                    
                    else
                    {
                        // Rows left over from an earlier, longer slide are hidden rather than
                        // destroyed, so the pool only ever grows.
                        gameObject.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }

            // Requires a TMP_Text on this panel object itself.
            gameObject.GetComponent<TMP_Text>().enabled = active;
            // This also covers a slide with no objectives: every leftover row is hidden.
            if (!active)
            {
                for(int i = 0; i < gameObject.transform.childCount; i++)
                {
                    gameObject.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        static void SetupColliders(List<Objective> currentObjectives, List<Objective> previousObjectives)
        {
            // Previous targets are reset before the current ones are set, so a target shared by
            // both slides ends up enabled.
            if (previousObjectives.Count > 0)
            {
                for (int i = 0; i < previousObjectives.Count; i++)
                {
                    //reset the collider configuration of the previous slide's targets
                    GameObject target = previousObjectives[i].actionTarget;
                    if (target != null)
                    {
                        if (target.GetComponent<Collider>() == null)
                        {
                            target.AddComponent<MeshCollider>();
                        }
                        target.GetComponent<Collider>().enabled = false;

                        SelectableMesh selectable = target.GetComponent<SelectableMesh>();
                        if (selectable == null)
                        {
                            selectable = target.AddComponent<SelectableMesh>();
                            selectable.onSelect = new UnityEngine.Events.UnityEvent();
                        }
                        selectable.enabled = false;
                    }
                }
            }

            for (int i = 0; i < currentObjectives.Count; i++)
            {
                GameObject target = currentObjectives[i].actionTarget;
                if (target != null)
                {
                    if (target.GetComponent<Collider>() == null)
                    {
                        target.AddComponent<MeshCollider>();
                    }
                    target.GetComponent<Collider>().enabled = true;
                    
                    SelectableMesh selectable = target.GetComponent<SelectableMesh>();
                    if (selectable == null)
                    {
                        selectable = target.AddComponent<SelectableMesh>();
                        selectable.onSelect = new UnityEngine.Events.UnityEvent();
                    }
                    selectable.enabled = true;
                    // Drops the forwarder from an earlier slide, so a target reused across slides
                    // fires only this objective.
                    selectable.onSelect.RemoveAllListeners();
                    // Forwards selection to the objective's own event, which carries the row
                    // sprite and sound listeners from SetupUI.
                    selectable.onSelect.AddListener(currentObjectives[i].onSelect.Invoke);

                    //Sanity check: if these components exist but dont have a mesh, assign one
                    MeshCollider collider = target.GetComponent<MeshCollider>();
                    MeshFilter meshfilter = target.GetComponent<MeshFilter>();

                    // Only fills an empty mesh; with a non-mesh collider, collider is null here
                    // and nothing changes.
                    if (collider != null && meshfilter != null && collider.sharedMesh == null && meshfilter.sharedMesh != null)
                    {
                        collider.sharedMesh = meshfilter.sharedMesh;
                    }
                }
            }
        }
    }
}
