// Stand-in for the headset SDK's OVRRaycaster and OVRInputModule: behaviours with nothing more.
using UnityEngine;

public class OVRRaycaster : Behaviour
{
}

public class OVRInputModule : Behaviour
{
}
