/*
 * Checks that Program, its nested Statistics and Comment fill their properties from JSON text.
 * Known keys map to properties, and nested statistics become their own object. Input that is not
 * an object leaves default values instead of throwing. A comment's hex colour string becomes a
 * Color whose parts run from 0 to 1.
 */
using System;
using Xunit;

/// <summary>
/// Program, Statistics and Comment read from JSON.
/// </summary>
public class DataTests
{
    [Fact]
    public void ProgramReadsStringsAndStatistics()
    {
        var program = new NicoNicoPublisher.Program(
            "{\"program_id\":\"lv1\",\"title\":\"T\",\"program_description\":\"D\",\"thumbnail_url\":\"http://t/1.jpg\","
            + "\"statistics\":{\"watch_count\":10,\"comment_count\":20,\"timeshift_reservation_count\":3}}");

        Assert.Equal("lv1", program.ProgramId);
        Assert.Equal("T", program.Title);
        Assert.Equal("D", program.ProgramDescription);
        Assert.Equal("http://t/1.jpg", program.ThumbnailURL);
        Assert.Equal(10, program.ProgramStatistics.WatchCount);
        Assert.Equal(20, program.ProgramStatistics.CommentCount);
        Assert.Equal(3, program.ProgramStatistics.TimeshiftReservationCount);
    }

    [Fact]
    public void ProgramWithNullStatisticsLeavesThemNull()
    {
        // A JSON null for statistics gives a null ProgramStatistics, while the other fields are
        // still read.
        var program = new NicoNicoPublisher.Program(
            "{\"program_id\":\"lv1\",\"title\":\"T\",\"program_description\":\"D\",\"thumbnail_url\":\"u\",\"statistics\":null}");

        Assert.Equal("lv1", program.ProgramId);
        Assert.Null(program.ProgramStatistics);
    }

    /// <summary>
    /// Both a valid array and cut-off text are accepted without an exception, and the test expects
    /// every field to stay null.
    /// </summary>
    [Theory]
    [InlineData("[1, 2]")]
    [InlineData("{\"program_id\":")]
    public void ProgramFromNonObjectLeavesEveryFieldNull(string json)
    {
        var program = new NicoNicoPublisher.Program(json);

        Assert.Null(program.ProgramId);
        Assert.Null(program.Title);
        Assert.Null(program.ProgramDescription);
        Assert.Null(program.ThumbnailURL);
        Assert.Null(program.ProgramStatistics);
    }

    [Fact]
    public void StatisticsReadsCountsAndNonObjectLeavesZero()
    {
        var statistics = new NicoNicoPublisher.Program.Statistics(
            "{\"watch_count\":7,\"comment_count\":8,\"timeshift_reservation_count\":9}");
        // A bare number is valid JSON but not an object, so every count keeps the int default of
        // 0.
        var empty = new NicoNicoPublisher.Program.Statistics("42");

        Assert.Equal(7, statistics.WatchCount);
        Assert.Equal(8, statistics.CommentCount);
        Assert.Equal(9, statistics.TimeshiftReservationCount);
        Assert.Equal(0, empty.WatchCount);
        Assert.Equal(0, empty.CommentCount);
        Assert.Equal(0, empty.TimeshiftReservationCount);
    }

    [Fact]
    public void CommentReadsFieldsAndColour()
    {
        // The colour is #RRGGBBAA: FF gives r = 255/255 = 1, 00 gives 0 for g and b, and 80 is
        // 128, so a = 128/255; position 1 maps to Top and size 2 maps to Small.
        var comment = new NicoNicoPublisher.Comment(
            "{\"number\":5,\"text\":\"hello\",\"position\":1,\"color\":\"#FF000080\",\"size\":2,\"vpos\":1500,\"is_mine\":true}");

        Assert.Equal(5, comment.Number);
        Assert.Equal("hello", comment.Text);
        Assert.Equal(NicoNicoPublisher.Comment.Position.Top, comment.CommentPosition);
        Assert.Equal(NicoNicoPublisher.Comment.Size.Small, comment.CommentSize);
        Assert.Equal(1500, comment.VPos);
        Assert.True(comment.IsMine);
        Assert.Equal(1f, comment.Color.r);
        Assert.Equal(0f, comment.Color.g);
        Assert.Equal(0f, comment.Color.b);
        Assert.Equal(128f / 255f, comment.Color.a);
    }

    [Fact]
    public void CommentWithShortColourThrows()
    {
        // A three-digit colour is not expanded as shorthand; the test expects the constructor to
        // throw ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => new NicoNicoPublisher.Comment(
            "{\"number\":1,\"text\":\"x\",\"position\":0,\"color\":\"#FFF\",\"size\":0,\"vpos\":0,\"is_mine\":false}"));
    }
}
