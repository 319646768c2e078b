/*
 * Exercises NicoNicoPublisher through Create, with a PublishWrapper behind an AndroidJavaObject.
 * Each assertion therefore checks the publisher together with the wrapper's state rules, clock and
 * stored settings. Results are read back through the publisher's properties, or, for posted
 * comments, directly from the wrapper's public field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The publisher jobs, through NicoNicoPublisher.Create and the publish wrapper replacement.
/// </summary>
public class PublisherTests
{
    private const string ProgramJson =
        "{\"program_id\":\"lv9\",\"title\":\"T\",\"program_description\":\"D\",\"thumbnail_url\":\"u\","
        + "\"statistics\":{\"watch_count\":1,\"comment_count\":2,\"timeshift_reservation_count\":3}}";

    /// <summary>
    /// xUnit builds a new test-class instance for each test, so every test gets a fresh wrapper
    /// with a 60,000 ms program and no shared state.
    /// </summary>
    private AndroidJavaObject wrapper = new AndroidJavaObject("PublishWrapper", 60000f);

    private NicoNicoPublisher create()
    {
        return NicoNicoPublisher.Create(ProgramJson, this.wrapper);
    }

    [Fact]
    public void LifecycleRefusesOutOfOrderCalls()
    {
        NicoNicoPublisher publisher = create();

        // In the wrapper, stop needs publishing, pause needs publishing and not paused, restart
        // needs paused, and start needs not publishing; each out-of-order call returns false and
        // changes nothing.
        Assert.False(publisher.StopPublishing());
        Assert.False(publisher.PausePublishing());
        Assert.False(publisher.RestartPublishing());
        Assert.True(publisher.StartPublishing());
        Assert.True(publisher.IsPublishing);
        Assert.False(publisher.StartPublishing());
        Assert.False(publisher.RestartPublishing());
        Assert.True(publisher.PausePublishing());
        Assert.True(publisher.IsPaused);
        Assert.False(publisher.PausePublishing());
        Assert.True(publisher.RestartPublishing());
        Assert.False(publisher.IsPaused);
        Assert.True(publisher.PausePublishing());
        // Stopping while paused also clears the paused flag, so IsPaused is false afterwards.
        Assert.True(publisher.StopPublishing());
        Assert.False(publisher.IsPublishing);
        Assert.False(publisher.IsPaused);
    }

    [Fact]
    public void SettingsComeBackAsSet()
    {
        NicoNicoPublisher publisher = create();

        publisher.PublishQuality = NicoNicoPublisher.Quality.BestVideo;
        publisher.PublishCameraMode = NicoNicoPublisher.CameraMode.MicrophoneOnly;
        publisher.MicrophoneGain = 2.5f;
        publisher.IsCommentVisible = false;

        Assert.Equal(NicoNicoPublisher.Quality.BestVideo, publisher.PublishQuality);
        Assert.Equal(NicoNicoPublisher.CameraMode.MicrophoneOnly, publisher.PublishCameraMode);
        Assert.Equal(2.5f, publisher.MicrophoneGain);
        Assert.False(publisher.IsCommentVisible);
    }

    [Fact]
    public void CommentStageRectIsCutToWholePixels()
    {
        NicoNicoPublisher publisher = create();

        // The wrapper stores the stage rectangle as whole ints, and the test expects fractions to
        // be cut off: 10.9 reads back as 10 and 300.5 as 300.
        publisher.CommentStageRect = new Rect() { x = 10.9f, y = 20f, width = 300.5f, height = 40f };
        Rect rect = publisher.CommentStageRect;

        Assert.Equal(10f, rect.x);
        Assert.Equal(20f, rect.y);
        Assert.Equal(300f, rect.width);
        Assert.Equal(40f, rect.height);
    }

    [Fact]
    public void ElapsedPlusRemainingIsProgramLengthAfterStop()
    {
        NicoNicoPublisher publisher = create();

        Assert.Equal(0f, publisher.ElapsedTime);
        publisher.StartPublishing();
        // The wrapper's clock runs from start to stop, so after a 20 ms sleep the elapsed time is
        // at least 20 and does not change on a second read.
        System.Threading.Thread.Sleep(20);
        publisher.StopPublishing();
        float elapsed = publisher.ElapsedTime;

        Assert.True(elapsed >= 20f);
        Assert.Equal(elapsed, publisher.ElapsedTime);
        // The remaining time is 60,000 minus the elapsed time, so the sum matches 60,000 to two
        // decimal places, for example 20.7 + 59,979.3.
        Assert.Equal(60000f, elapsed + publisher.RemainingTime, 2);
    }

    [Fact]
    public void BroadcasterCommentReachesPostedComments()
    {
        NicoNicoPublisher publisher = create();

        publisher.PostBroadcasterComment("first");
        publisher.PostBroadcasterComment("second");

        // Get reads the wrapper's public postedComments field by reflection, and the list keeps
        // the posting order.
        Assert.Equal(new List<string>() { "first", "second" }, this.wrapper.Get<List<string>>("postedComments"));
    }

    [Fact]
    public void PublishProgramHoldsParsedProgram()
    {
        NicoNicoPublisher publisher = create();

        Assert.Equal("lv9", publisher.PublishProgram.ProgramId);
        Assert.Equal(3, publisher.PublishProgram.ProgramStatistics.TimeshiftReservationCount);
    }

    [Fact]
    public void VideoCompositionLayoutIsKeptWithWarning()
    {
        NicoNicoPublisher publisher = create();
        var layout = new NicoNicoPublisher.VideoCompositionLayout(
            NicoNicoPublisher.VideoCompositionLayout.Pattern.LandscapeTopLeft, new Texture2D(1280, 720), false);
        var error = new StringWriter();
        TextWriter original = Console.Error;

        // Standard error is captured by swapping Console.Error; the finally block restores it even
        // if the setter throws.
        Console.SetError(error);
        try
        {
            publisher.PublishVideoCompositionLayout = layout;
        }
        finally
        {
            Console.SetError(original);
        }

        // Same checks that the exact layout instance is kept and handed back, even though a
        // warning says the layout is unsupported.
        Assert.Same(layout, publisher.PublishVideoCompositionLayout);
        Assert.Contains("VideoCompositionLayout is not supported for Android", error.ToString());
    }
}
