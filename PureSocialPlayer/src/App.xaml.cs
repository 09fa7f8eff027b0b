/*
 * Runs as a child playback process: it reads one JSON request line from standard input, checks
 * that it names a loopback HTTP source, and opens a WinUI window that plays it. Events go to
 * standard output as JSON lines. The rest of standard input serves as a lifetime signal: once a
 * further read returns or fails, the window closes. If the request is invalid, only the exception
 * type name goes to standard error, the exit code is 1, and the app exits.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using VPlayer.Core;
using VPlayer.UI.WinUI;

namespace PureSocialPlayer;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        // The decoder throws on invalid bytes, so a malformed request lands in the catch below.
        var input = new StreamReader(
            Console.OpenStandardInput(),
            new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true));
        try
        {
            var request = PlaybackRequest.Parse(input.ReadLine());
            var playback = new PlaybackWindow(request, Report);
            playback.Open();
            // The background task blocks on one more read and disposes the reader afterwards. Any
            // returned character, end of stream, or IOException counts as the parent being gone.
            _ = System.Threading.Tasks.Task.Run(() =>
            {
                using (input)
                {
                    try { _ = input.Read(); } catch (IOException) { }
                }
                playback.CloseFromParent();
            });
        }
        catch (Exception exception)
        {
            // The background task never started on this path, so the reader is disposed here.
            input.Dispose();
            Environment.ExitCode = 1;
            Console.Error.WriteLine(exception.GetType().Name);
            Exit();
        }
    }

    /// <summary>
    /// Flushing after each line lets the parent see every event as soon as it is written.
    /// </summary>
    private static void Report(string message)
    {
        Console.Out.WriteLine(message);
        Console.Out.Flush();
    }
}

internal sealed record PlaybackRequest(MediaSource Source, string Title, bool AllowDownload)
{
    internal static PlaybackRequest Parse(string? line)
    {
        if (line is null)
        {
            throw new InvalidDataException("Playback request is required.");
        }
        // Malformed JSON throws here, and the literal null yields a null frame; both end in
        // OnLaunched's catch.
        var frame = JsonSerializer.Deserialize<RequestFrame>(line);
        if (frame is null ||
            !Uri.TryCreate(frame.Url, UriKind.Absolute, out var uri) ||
            uri.Scheme != Uri.UriSchemeHttp ||
            uri.Host != "127.0.0.1" ||
            uri.UserInfo.Length != 0 ||
            uri.Fragment.Length != 0)
        {
            throw new InvalidDataException("A loopback HTTP source is required.");
        }
        if (frame.Headers is not null)
        {
            foreach (var (name, value) in frame.Headers)
            {
                // Header names are limited to letters, digits and the listed token symbols. Values
                // may not contain CR, LF or NUL, so a value cannot split into extra header lines.
                if (name.Length == 0 ||
                    name.Any(static character => !char.IsAsciiLetterOrDigit(character) &&
                        !"!#$%&'*+-.^_`|~".Contains(character)) ||
                    value is null || value.IndexOfAny(['\r', '\n', '\0']) >= 0)
                {
                    throw new InvalidDataException("Invalid playback header.");
                }
            }
        }
        // A missing or blank title falls back to a fixed default.
        var title = string.IsNullOrWhiteSpace(frame.Title) ? "纯粹助手" : frame.Title;
        return new PlaybackRequest(new MediaSource(uri.AbsoluteUri, frame.Headers), title, frame.AllowDownload);
    }

    private sealed record RequestFrame(
        [property: System.Text.Json.Serialization.JsonPropertyName("url")]
        string Url,
        [property: System.Text.Json.Serialization.JsonPropertyName("headers")]
        Dictionary<string, string>? Headers,
        [property: System.Text.Json.Serialization.JsonPropertyName("title")]
        string Title,
        [property: System.Text.Json.Serialization.JsonPropertyName("allowDownload")]
        bool AllowDownload);
}

/// <summary>
/// Holds the window, player and stage. The closed flag makes teardown run once, and the lifetime
/// token cancels an in-flight load.
/// </summary>
internal sealed class PlaybackWindow
{
    private readonly Window window;
    private readonly VPlayer.Core.VPlayer player;
    private readonly VPlayerStage stage;
    private readonly PlaybackRequest request;
    private readonly Action<string> report;
    private readonly CancellationTokenSource lifetime = new();
    private readonly Grid content = new() { RequestedTheme = ElementTheme.Dark };
    private readonly TextBlock errorMessage = new()
    {
        Text = "无法播放此视频",
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center,
        TextWrapping = TextWrapping.Wrap,
        IsHitTestVisible = false,
        Visibility = Visibility.Collapsed,
    };
    private bool closed;

    internal PlaybackWindow(PlaybackRequest request, Action<string> report)
    {
        this.request = request;
        this.report = report;
        window = new Window { Title = request.Title };
        // Player callbacks are posted to this window's dispatcher queue.
        player = new VPlayer.Core.VPlayer(null, new DispatcherQueueSynchronizationContext(window.DispatcherQueue));
        try
        {
            // If the stage cannot be built, the player is disposed before rethrowing, because
            // nothing else owns it yet.
            stage = new VPlayerStage(window, player, new PlayerStageActions(ToggleFullScreen, ExitFullScreen));
        }
        catch
        {
            player.Dispose();
            throw;
        }
        content.Children.Add(stage);
        // The error text sits above the stage but is not hit-testable, so input still reaches the
        // stage.
        content.Children.Add(errorMessage);
        if (request.AllowDownload)
        {
            var button = new Button
            {
                Content = "下载",
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(16),
                MinHeight = 44,
            };
            button.Click += (_, _) => Close(download: true);
            content.Children.Add(button);
        }
        content.Loaded += LoadMedia;
        window.Content = content;
        // Closing and Closed both release playback; ReleasePlayback ignores repeat calls. Closed
        // also ends the application.
        window.AppWindow.Closing += (_, _) => ReleasePlayback();
        window.Closed += (_, _) =>
        {
            ReleasePlayback();
            Microsoft.UI.Xaml.Application.Current.Exit();
        };
        player.PlaybackFailed += ShowPlaybackError;
    }

    internal void Open()
    {
        window.Activate();
        report("{\"event\":\"ready\"}");
    }

    private async void LoadMedia(object sender, RoutedEventArgs args)
    {
        // Unsubscribing first means a later Loaded event cannot start a second load.
        content.Loaded -= LoadMedia;
        stage.Focus(FocusState.Programmatic);
        // Errors raised after teardown, including cancellation, are dropped by the closed check in
        // ShowPlaybackError.
        try { await player.LoadAsync(request.Source, cancellationToken: lifetime.Token); }
        catch (Exception exception) { ShowPlaybackError(exception); }
    }

    private void ShowPlaybackError(Exception exception)
    {
        if (closed)
        {
            return;
        }
        // The message mentions downloading only when the request allows it.
        errorMessage.Text = request.AllowDownload
            ? "无法播放此视频，可下载后打开"
            : "无法播放此视频";
        errorMessage.Visibility = Visibility.Visible;
    }

    private void ToggleFullScreen()
    {
        if (window.AppWindow.Presenter.Kind == AppWindowPresenterKind.FullScreen)
        {
            ExitFullScreen();
        }
        else
        {
            window.AppWindow.SetPresenter(AppWindowPresenterKind.FullScreen);
        }
    }

    private void ExitFullScreen()
    {
        if (window.AppWindow.Presenter.Kind == AppWindowPresenterKind.FullScreen)
        {
            window.AppWindow.SetPresenter(AppWindowPresenterKind.Default);
        }
    }

    internal void CloseFromParent()
    {
        // Called from the background reader task, so the close is queued onto the UI thread.
        _ = window.DispatcherQueue.TryEnqueue(() => Close());
    }

    /// <summary>
    /// The download event is reported only after playback is released. The window closes even if
    /// release throws.
    /// </summary>
    private void Close(bool download = false)
    {
        if (closed)
        {
            return;
        }
        try
        {
            ReleasePlayback();
            if (download)
            {
                report("{\"event\":\"download\"}");
            }
        }
        finally
        {
            window.Close();
        }
    }

    private void ReleasePlayback()
    {
        if (closed)
        {
            return;
        }
        // Setting the flag before any disposal makes reentrant calls from the window events, or a
        // late PlaybackFailed, return early.
        closed = true;
        content.Loaded -= LoadMedia;
        lifetime.Cancel();
        player.PlaybackFailed -= ShowPlaybackError;
        // The stage is disposed before the player. The player and token source are disposed even
        // if stage disposal throws.
        try { stage.Dispose(); }
        finally
        {
            player.Dispose();
            lifetime.Dispose();
        }
    }
}
