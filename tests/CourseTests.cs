using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class CourseTests : Play
{
    static string Material(string name) { return Get<Renderer>(name).materials[0].name; }

    [Fact]
    public void J6_CourseNavigation()
    {
        Open("Course");
        Assert.True(Active("Engine") && Active("Wheel") && !Active("Seat"));
        Assert.Equal("StartReport", AnalyticsEvent.sent.Single().name);

        Run("click Next");
        Assert.True(Active("Seat") && Active("Hint"));
        Assert.Equal("(0.00, 0.50, 0.00)", Get("Models").transform.localPosition.ToString());
        Assert.Equal(45, Get("Models").transform.localEulerAngles.y, 3);
        Assert.Equal("Red", Material("Wheel"));
        Assert.True(Get<Collider>("Wheel").enabled);

        Run("click Next");
        Assert.True(Active("Frame") && !Active("Wheel") && !Active("Hint"));
        Assert.Equal(1.5f, Get("Models").transform.localScale.x);
        Assert.Equal("Blue", Material("Frame"));
        Assert.Equal("EndReport", AnalyticsEvent.sent.Last().name);
        Assert.Contains("Please check that Seat (UnityEngine.GameObject) is on the Model Layer", output.ToString());

        Get<HCoursePlayer>("Course").IncrementSlide();
        Assert.Equal(2, Get<HCoursePlayer>("Course").GetCurrentSlideIndex());
        Assert.Contains("No Slide Found", output.ToString());
    }
}
