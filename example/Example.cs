/*
 * Runs one whole broadcast from the command line. It builds the publish wrapper for a 30-minute
 * program and passes it to NicoNicoPublisher.Create, together with the program JSON read from the
 * first argument. It then sets each setting and reads it back, starts publishing, posts a
 * broadcaster comment, parses each line of the second argument's file as a comment, and finally
 * pauses, restarts and stops. Every step prints what the publisher reports back.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// ホスト側の役割を行う例: 配信ラッパーを生成し、NicoNicoPublisher で配信を一通り行う。
/// 使い方: dotnet run --project example -- example/program.json example/comments.txt
/// </summary>
public static class Example
{
    /// <summary>
    /// 番組の長さ(ミリ秒)。
    /// </summary>
    private const float ProgramLength = 30 * 60 * 1000f;

    public static void Main(string[] args)
    {
        // The wrapper is created by class name, with the program length passed as a float to match
        // the PublishWrapper(float) constructor; 30 * 60 * 1000 gives 1,800,000 ms.
        var publishWrapperObject = new AndroidJavaObject("PublishWrapper", ProgramLength);
        NicoNicoPublisher publisher = NicoNicoPublisher.Create(File.ReadAllText(args[0]), publishWrapperObject);

        NicoNicoPublisher.Program program = publisher.PublishProgram;
        Console.WriteLine("Program: {0} \"{1}\" {2} {3}", program.ProgramId, program.Title, program.ProgramDescription, program.ThumbnailURL);
        Console.WriteLine("Statistics: watch {0}, comment {1}, timeshift reservation {2}",
            program.ProgramStatistics.WatchCount, program.ProgramStatistics.CommentCount, program.ProgramStatistics.TimeshiftReservationCount);

        publisher.PublishQuality = NicoNicoPublisher.Quality.BetterVideo;
        Console.WriteLine("Quality: {0}", publisher.PublishQuality);
        publisher.PublishCameraMode = NicoNicoPublisher.CameraMode.CameraAndMicrophone;
        Console.WriteLine("CameraMode: {0}", publisher.PublishCameraMode);
        publisher.MicrophoneGain = 2.5f;
        Console.WriteLine("MicrophoneGain: {0}", publisher.MicrophoneGain);
        publisher.IsCommentVisible = false;
        Console.WriteLine("IsCommentVisible: {0}", publisher.IsCommentVisible);
        // The publisher tests expect fractional parts to be dropped on the way to the wrapper, so
        // a height of 320.5 should read back as 320.
        publisher.CommentStageRect = new Rect() { x = 0, y = 40, width = 720, height = 320.5f };
        Rect rect = publisher.CommentStageRect;
        Console.WriteLine("CommentStageRect: x {0}, y {1}, width {2}, height {3}", rect.x, rect.y, rect.width, rect.height);
        publisher.PublishVideoCompositionLayout = new NicoNicoPublisher.VideoCompositionLayout(
            NicoNicoPublisher.VideoCompositionLayout.Pattern.PortraitCenter, new Texture2D(720, 1280), false);
        NicoNicoPublisher.VideoCompositionLayout layout = publisher.PublishVideoCompositionLayout;
        Console.WriteLine("VideoCompositionLayout: {0}, background {1}x{2}, animation {3}",
            layout.LayoutPattern, layout.BackgroundImageTexture.width, layout.BackgroundImageTexture.height, layout.EnableBackgroundImageAnimation);

        // Arguments are evaluated left to right, so StartPublishing runs before IsPublishing is
        // read and the line shows the state after the call; the same holds for the pause, restart
        // and stop lines below.
        Console.WriteLine("StartPublishing: {0}, IsPublishing: {1}", publisher.StartPublishing(), publisher.IsPublishing);
        publisher.PostBroadcasterComment("Welcome to the broadcast!");
        // Each line of the comments file must hold one comment as a JSON object.
        foreach(string line in File.ReadAllLines(args[1]))
        {
            var comment = new NicoNicoPublisher.Comment(line);
            // The 0.## format prints each colour part with at most two decimals, so an alpha of
            // 128/255 (about 0.502) shows as 0.5.
            Console.WriteLine("Comment {0}: \"{1}\" {2} {3} color ({4:0.##}, {5:0.##}, {6:0.##}, {7:0.##}) vpos {8} mine {9}",
                comment.Number, comment.Text, comment.CommentPosition, comment.CommentSize,
                comment.Color.r, comment.Color.g, comment.Color.b, comment.Color.a, comment.VPos, comment.IsMine);
        }

        Console.WriteLine("PausePublishing: {0}, IsPaused: {1}", publisher.PausePublishing(), publisher.IsPaused);
        Console.WriteLine("RestartPublishing: {0}, IsPaused: {1}", publisher.RestartPublishing(), publisher.IsPaused);
        Console.WriteLine("StopPublishing: {0}, IsPublishing: {1}", publisher.StopPublishing(), publisher.IsPublishing);
        // This is read after StopPublishing, so the wrapper's clock has stopped and the remaining
        // time is 1,800,000 ms minus the elapsed time; for example, 5 ms elapsed leaves 1,799,995.
        Console.WriteLine("ElapsedTime: {0} ms, RemainingTime: {1} ms", publisher.ElapsedTime, publisher.RemainingTime);
    }
}
