namespace VPlayer.Core;

/// <summary>Pixel size of a video surface, never below 1x1, and its single scale for both axes.</summary>
public readonly record struct SurfaceMetrics(uint Width, uint Height, double Scale);

/// <summary>
/// A window area that shows the player's swap chain. MetricsChanged follows a size change;
/// DisplayChanged follows a move to another monitor or a scale change.
/// </summary>
public interface ICompositionView
{
    nint WindowHandle { get; }

    SurfaceMetrics Metrics { get; }

    event Action? MetricsChanged;

    event Action? DisplayChanged;

    void SetSwapChain(nint chain);
}

/// <summary>
/// Joins a player to a view: attaches on creation and hands the chain to the view, resizes when
/// the metrics change, refreshes when the display changes, reattaches after a lost display device
/// and detaches on Dispose.
/// </summary>
public sealed class VPlayerSwapChainSurface : IDisposable
{
    private readonly VPlayer player;
    private readonly ICompositionView view;

    public VPlayerSwapChainSurface(VPlayer player, ICompositionView view)
    {
        this.player = player;
        this.view = view;
        Attach();
        view.MetricsChanged += MetricsChanged;
        view.DisplayChanged += DisplayChanged;
        player.RecoverDisplayDevice += Recover;
    }

    private void Attach()
    {
        var metrics = view.Metrics;
        view.SetSwapChain(player.Attach(view.WindowHandle, metrics.Width, metrics.Height, metrics.Scale, composition: true));
    }

    private void MetricsChanged()
    {
        var metrics = view.Metrics;
        player.Resize(metrics.Width, metrics.Height, metrics.Scale);
    }

    private void DisplayChanged() => player.RefreshDisplay(view.WindowHandle);

    /// <summary>
    /// The device loss is always taken over here; if the new chain cannot be made, the failure is
    /// reported for that revision.
    /// </summary>
    private bool Recover(ulong revision)
    {
        try
        {
            player.Detach();
            Attach();
        }
        catch (Exception error) when (error is not OutOfMemoryException)
        {
            player.NotifyDisplayRecoveryFailed(revision);
        }
        return true;
    }

    public void Dispose()
    {
        view.MetricsChanged -= MetricsChanged;
        view.DisplayChanged -= DisplayChanged;
        player.RecoverDisplayDevice -= Recover;
        player.Detach();
    }
}
