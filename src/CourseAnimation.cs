using System;

/// <summary>
/// An animation listed on a step; nothing reads its members yet, so it has none.
/// </summary>
[Serializable]
public class CourseAnimation
{
}
