using PureSocialPlayer;

namespace VPlayer.UI.Tests;

public sealed class PlaybackRequestTests
{
    [Fact]
    public void Parse_TakesTheLoopbackSourceItsHeadersTitleAndDownloadChoice()
    {
        var request = PlaybackRequest.Parse("""{"url":"http://127.0.0.1:8080/video.mp4","headers":{"Cookie":"a=b"},"title":"Clip","allowDownload":true}""");

        Assert.Equal("http://127.0.0.1:8080/video.mp4", request.Source.Uri);
        Assert.Equal("a=b", request.Source.Headers!["Cookie"]);
        Assert.Equal(("Clip", true), (request.Title, request.AllowDownload));
        // A title that is only whitespace is replaced by the fixed default title.
        Assert.Equal("纯粹助手", PlaybackRequest.Parse("""{"url":"http://127.0.0.1:8080/v","title":" "}""").Title);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("null")]
    [InlineData("""{"url":"http://localhost:8080/v"}""")]
    [InlineData("""{"url":"https://127.0.0.1:8080/v"}""")]
    [InlineData("""{"url":"http://user@127.0.0.1:8080/v"}""")]
    [InlineData("""{"url":"http://127.0.0.1:8080/v#part"}""")]
    [InlineData("""{"url":"http://127.0.0.1:8080/v","headers":{"Bad Name":"x"}}""")]
    [InlineData("""{"url":"http://127.0.0.1:8080/v","headers":{"Cookie":"a\r\nHost: x"}}""")]
    public void Parse_RefusesWhatIsNotAPlainLoopbackRequest(string? line)
    {
        Assert.Throws<InvalidDataException>(() => PlaybackRequest.Parse(line));
    }
}
