/*
 * Component that ties a target object to an interaction type and a rotation in whole degrees.
 */
using UnityEngine;
public class Interaction : MonoBehaviour
{
    public GameObject target;
    public InterctionType type;
    public int rotationDegrees;
}
