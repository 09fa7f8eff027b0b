/*
 * Models the notifications a player can raise as one closed family of immutable records nested in
 * a common base, with one case per kind of event, each carrying its own payload. Equality,
 * hashing, text output, copying and deconstruction are written out by hand for every case. Each
 * case first defers to the base, which compares or hashes only the runtime type, and then adds its
 * own fields in declaration order. Instances of different cases therefore never compare equal,
 * even when their fields match. Consumers pick the case by type pattern and read the payload
 * through Deconstruct or the init-only properties.
 */
namespace uniffi.player;

using System;
using System.Text;
using System.Collections.Generic;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
/// <summary>
/// Root of the event hierarchy. It holds no data, and its members only contribute the runtime type
/// to equality, hashing and text output, which every nested case then extends.
/// </summary>
internal record PlayerEvent : IEquatable<PlayerEvent>
{
    /// <summary>
    /// Each case overrides this to return its own type. Equals compares it, so a base instance and
    /// a derived instance never match even though the base has no fields to compare.
    /// </summary>
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(PlayerEvent);
        }
    }

    /// <summary>
    /// Builds "Name { members }". With no members, as here, PrintMembers returns false, no padding
    /// space is added, and the result is "PlayerEvent { }".
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("PlayerEvent");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns whether anything was written. Derived cases call this first and add ", " only when
    /// it returns true, which here it never does, so their text starts directly with their first
    /// member.
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        return false;
    }

    /// <summary>
    /// Hashes only the runtime type, so all bare PlayerEvent instances share one hash. Each case
    /// starts its own hash from this value.
    /// </summary>
    public override int GetHashCode()
    {
        return EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
    }

    /// <summary>
    /// Checks reference identity first, then null, then the runtime type. This is the last check
    /// every derived Equals chains into before comparing its own fields.
    /// </summary>
    public virtual bool Equals(PlayerEvent? other)
    {
        if ((object)this == other)
        {
            return true;
        }

        if ((object?)other == null)
        {
            return false;
        }

        return EqualityContract == other.EqualityContract;
    }

    /// <summary>
    /// Copy constructor used when a record is cloned, for example by a with expression. There is no
    /// state to copy at this level.
    /// </summary>
    protected PlayerEvent(PlayerEvent original)
    {
    }

    /// <summary>
    /// Public, so a bare PlayerEvent with no payload can be created. It equals any other bare
    /// PlayerEvent.
    /// </summary>
    public PlayerEvent()
    {
    }

    /// <summary>
    /// Carries the new playback state and an optional reason, which may be null.
    /// </summary>
    public record StateChanged(PlaybackState state, string? reason) : PlayerEvent, IEquatable<StateChanged>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(StateChanged);
            }
        }

        public PlaybackState state { get; init; } = state;
        public string? reason { get; init; } = reason;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("StateChanged");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Appending a null reason as an object writes nothing, so a null reason yields text ending
        /// in "reason =  }", with two spaces.
        /// </summary>
        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("state = ");
            builder.Append(state.ToString());
            builder.Append(", reason = ");
            builder.Append((object?)reason);
            return true;
        }

        public override int GetHashCode()
        {
            // Combines the fields in order: hash = (base * -1521134295 + hash(state)) *
            // -1521134295 + hash(reason). A null reason contributes 0 through the default string
            // comparer, and the ! only silences the nullable warning. Under the default unchecked
            // context the products wrap around instead of throwing.
            return (((base.GetHashCode() * -1521134295) + EqualityComparer<PlaybackState>.Default.GetHashCode(state)) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(reason!);
        }

        /// <summary>
        /// Short-circuits in order: same reference, non-null, same runtime type through
        /// base.Equals, same state, then reason. Two null reasons count as equal, and null against
        /// a non-null string does not.
        /// </summary>
        public virtual bool Equals(StateChanged? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other) && EqualityComparer<PlaybackState>.Default.Equals(state, other.state))
            {
                return EqualityComparer<string>.Default.Equals(reason!, other.reason!);
            }

            return false;
        }

        /// <summary>
        /// Copies both fields one to one. A with expression starts from this copy and then applies
        /// its overrides.
        /// </summary>
        protected StateChanged(StateChanged original)
            : base(original)
        {
            state = original.state;
            reason = original.reason;
        }

        /// <summary>
        /// Lets a caller write var (state, reason) = evt, or use a positional pattern, to pull both
        /// values out in declaration order.
        /// </summary>
        public void Deconstruct(out PlaybackState state, out string? reason)
        {
            state = this.state;
            reason = this.reason;
        }
    }

    /// <summary>
    /// Carries the media description, which is stored and compared as a single MediaInfo value.
    /// </summary>
    public record MediaInfoReady(MediaInfo info) : PlayerEvent, IEquatable<MediaInfoReady>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(MediaInfoReady);
            }
        }

        public MediaInfo info { get; init; } = info;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("MediaInfoReady");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("info = ");
            // Appending as an object uses MediaInfo's own ToString, so the text shown depends on
            // that type. A null info writes nothing.
            builder.Append((object?)info);
            return true;
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode() * -1521134295) + EqualityComparer<MediaInfo>.Default.GetHashCode(info!);
        }

        public virtual bool Equals(MediaInfoReady? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                // Defers to MediaInfo's own Equals through the default comparer, so whether two
                // events match depends on how MediaInfo defines equality.
                return EqualityComparer<MediaInfo>.Default.Equals(info!, other.info!);
            }

            return false;
        }

        /// <summary>
        /// Copies the info reference as is, so a clone refers to the same MediaInfo value as the
        /// original.
        /// </summary>
        protected MediaInfoReady(MediaInfoReady original)
            : base(original)
        {
            info = original.info;
        }

        public void Deconstruct(out MediaInfo info)
        {
            info = this.info;
        }
    }

    /// <summary>
    /// Carries the current track list as an array.
    /// </summary>
    public record TracksChanged(TrackInfo[] tracks) : PlayerEvent, IEquatable<TracksChanged>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(TracksChanged);
            }
        }

        public TrackInfo[] tracks { get; init; } = tracks;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("TracksChanged");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("tracks = ");
            // An array's ToString returns its type name, so the text shows "tracks = " followed by
            // that name and not the individual tracks.
            builder.Append((object?)tracks);
            return true;
        }

        public override int GetHashCode()
        {
            // Arrays do not override GetHashCode, so this hash comes from the array's identity and
            // not from its contents.
            return (base.GetHashCode() * -1521134295) + EqualityComparer<TrackInfo[]>.Default.GetHashCode(tracks!);
        }

        public virtual bool Equals(TracksChanged? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                // The default comparer for an array uses reference equality. Two events built from
                // different arrays with identical tracks compare unequal, and only events that
                // share the same array instance compare equal.
                return EqualityComparer<TrackInfo[]>.Default.Equals(tracks!, other.tracks!);
            }

            return false;
        }

        protected TracksChanged(TracksChanged original)
            : base(original)
        {
            // Only the array reference is copied. The clone and the original share one array, so
            // writing to an element through one is seen through the other.
            tracks = original.tracks;
        }

        public void Deconstruct(out TrackInfo[] tracks)
        {
            tracks = this.tracks;
        }
    }

    /// <summary>
    /// Carries the pixel width and height as unsigned values and dar as a double.
    /// </summary>
    public record VideoSizeChanged(uint width, uint height, double dar) : PlayerEvent, IEquatable<VideoSizeChanged>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(VideoSizeChanged);
            }
        }

        public uint width { get; init; } = width;
        public uint height { get; init; } = height;
        public double dar { get; init; } = dar;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("VideoSizeChanged");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("width = ");
            builder.Append(width.ToString());
            builder.Append(", height = ");
            builder.Append(height.ToString());
            builder.Append(", dar = ");
            // double.ToString uses the current culture, so a value such as 1.5 may print as "1,5"
            // under a culture that writes a comma as the decimal separator.
            builder.Append(dar.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            // Chains three fields onto the base hash in declaration order. A uint hashes to its
            // own bit pattern, so a width of 1920 adds 1920 after the first multiply by
            // -1521134295.
            return (((((base.GetHashCode() * -1521134295) + EqualityComparer<uint>.Default.GetHashCode(width)) * -1521134295) + EqualityComparer<uint>.Default.GetHashCode(height)) * -1521134295) + EqualityComparer<double>.Default.GetHashCode(dar);
        }

        public virtual bool Equals(VideoSizeChanged? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            // Width and height are compared before dar, so a size mismatch returns false without
            // any floating-point comparison.
            if ((object?)other != null && base.Equals(other) && EqualityComparer<uint>.Default.Equals(width, other.width) && EqualityComparer<uint>.Default.Equals(height, other.height))
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so two events whose dar are
                // both NaN still compare equal.
                return EqualityComparer<double>.Default.Equals(dar, other.dar);
            }

            return false;
        }

        protected VideoSizeChanged(VideoSizeChanged original)
            : base(original)
        {
            width = original.width;
            height = original.height;
            dar = original.dar;
        }

        public void Deconstruct(out uint width, out uint height, out double dar)
        {
            width = this.width;
            height = this.height;
            dar = this.dar;
        }
    }

    /// <summary>
    /// Carries the position reached by the seek as a signed 64-bit count of milliseconds.
    /// </summary>
    public record SeekCompleted(long positionMs) : PlayerEvent, IEquatable<SeekCompleted>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(SeekCompleted);
            }
        }

        public long positionMs { get; init; } = positionMs;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("SeekCompleted");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("positionMs = ");
            // Formats the value with the current culture. A position of 1500 gives "SeekCompleted
            // { positionMs = 1500 }".
            builder.Append(positionMs.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            // For a value that fits in 32 bits, long.GetHashCode returns the value itself. A
            // position of 1500 gives base * -1521134295 + 1500.
            return (base.GetHashCode() * -1521134295) + EqualityComparer<long>.Default.GetHashCode(positionMs);
        }

        public virtual bool Equals(SeekCompleted? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                return EqualityComparer<long>.Default.Equals(positionMs, other.positionMs);
            }

            return false;
        }

        protected SeekCompleted(SeekCompleted original)
            : base(original)
        {
            positionMs = original.positionMs;
        }

        public void Deconstruct(out long positionMs)
        {
            positionMs = this.positionMs;
        }
    }

    /// <summary>
    /// Carries the buffering level as a float. Nothing here checks or limits its range.
    /// </summary>
    public record BufferingProgress(float percent) : PlayerEvent, IEquatable<BufferingProgress>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(BufferingProgress);
            }
        }

        public float percent { get; init; } = percent;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("BufferingProgress");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("percent = ");
            // Formatting is culture-sensitive in the same way as double, so 12.5 may print as
            // "12,5".
            builder.Append(percent.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode() * -1521134295) + EqualityComparer<float>.Default.GetHashCode(percent);
        }

        public virtual bool Equals(BufferingProgress? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                // float.Equals also treats NaN as equal to NaN, which keeps Equals consistent with
                // GetHashCode for NaN payloads.
                return EqualityComparer<float>.Default.Equals(percent, other.percent);
            }

            return false;
        }

        protected BufferingProgress(BufferingProgress original)
            : base(original)
        {
            percent = original.percent;
        }

        public void Deconstruct(out float percent)
        {
            percent = this.percent;
        }
    }

    /// <summary>
    /// A case with no payload. Every instance equals every other instance, so it behaves as a
    /// single marker value.
    /// </summary>
    public record EndOfFile : PlayerEvent, IEquatable<EndOfFile>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(EndOfFile);
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("EndOfFile");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // Has no fields of its own, so it returns whatever the base wrote, which is false, and
            // ToString yields "EndOfFile { }".
            return base.PrintMembers(builder);
        }

        public override int GetHashCode()
        {
            // Just the type hash, matching the rule that all EndOfFile instances are equal.
            return base.GetHashCode();
        }

        public virtual bool Equals(EndOfFile? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            // Only identity, null and runtime type are checked, since there are no fields to
            // compare.
            return (object?)other != null && base.Equals(other);
        }

        protected EndOfFile(EndOfFile original)
            : base(original)
        {
        }

        /// <summary>
        /// Declared explicitly because this case has no positional parameters and still needs a
        /// public way to be constructed.
        /// </summary>
        public EndOfFile()
        {
        }
    }

    /// <summary>
    /// Wraps a PlayerException as a payload and does not throw it. The case name is the same as the
    /// property it holds, so inside this record the name error refers to the property.
    /// </summary>
    public record Error(PlayerException error) : PlayerEvent, IEquatable<Error>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(Error);
            }
        }

        public PlayerException error { get; init; } = error;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Error");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("error = ");
            // Appending as an object writes the exception's own ToString text, or nothing when it
            // is null.
            builder.Append((object?)error);
            return true;
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode() * -1521134295) + EqualityComparer<PlayerException>.Default.GetHashCode(error!);
        }

        public virtual bool Equals(Error? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                // Uses PlayerException's Equals through the default comparer. If that type does
                // not override Equals, only the same exception instance matches.
                return EqualityComparer<PlayerException>.Default.Equals(error!, other.error!);
            }

            return false;
        }

        protected Error(Error original)
            : base(original)
        {
            error = original.error;
        }

        public void Deconstruct(out PlayerException error)
        {
            error = this.error;
        }
    }

    /// <summary>
    /// Carries a non-nullable reason string. Nothing here checks for null.
    /// </summary>
    public record HwDecodeFallback(string reason) : PlayerEvent, IEquatable<HwDecodeFallback>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(HwDecodeFallback);
            }
        }

        public string reason { get; init; } = reason;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("HwDecodeFallback");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("reason = ");
            builder.Append((object?)reason);
            return true;
        }

        public override int GetHashCode()
        {
            // Same combination as the other single-field cases. A null reason would still hash to
            // base * -1521134295 + 0 and would not throw.
            return (base.GetHashCode() * -1521134295) + EqualityComparer<string>.Default.GetHashCode(reason!);
        }

        public virtual bool Equals(HwDecodeFallback? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                return EqualityComparer<string>.Default.Equals(reason!, other.reason!);
            }

            return false;
        }

        protected HwDecodeFallback(HwDecodeFallback original)
            : base(original)
        {
            reason = original.reason;
        }

        public void Deconstruct(out string reason)
        {
            reason = this.reason;
        }
    }

    /// <summary>
    /// Carries the QualityPreset together with a reason string, compared and hashed in that order.
    /// </summary>
    public record QualityAutoDowngraded(QualityPreset preset, string reason) : PlayerEvent, IEquatable<QualityAutoDowngraded>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(QualityAutoDowngraded);
            }
        }

        public QualityPreset preset { get; init; } = preset;
        public string reason { get; init; } = reason;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("QualityAutoDowngraded");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("preset = ");
            builder.Append(preset.ToString());
            builder.Append(", reason = ");
            builder.Append((object?)reason);
            return true;
        }

        public override int GetHashCode()
        {
            // Two-field chain: preset is folded in first, then reason, and each step is multiplied
            // by -1521134295. Swapping the order would change every hash.
            return (((base.GetHashCode() * -1521134295) + EqualityComparer<QualityPreset>.Default.GetHashCode(preset)) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(reason!);
        }

        public virtual bool Equals(QualityAutoDowngraded? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other) && EqualityComparer<QualityPreset>.Default.Equals(preset, other.preset))
            {
                // Reached only when preset already matches, so the reason text decides the result.
                // The comparison is ordinal and case-sensitive through the default string
                // comparer.
                return EqualityComparer<string>.Default.Equals(reason!, other.reason!);
            }

            return false;
        }

        protected QualityAutoDowngraded(QualityAutoDowngraded original)
            : base(original)
        {
            preset = original.preset;
            reason = original.reason;
        }

        public void Deconstruct(out QualityPreset preset, out string reason)
        {
            preset = this.preset;
            reason = this.reason;
        }
    }

    /// <summary>
    /// Carries two strings, format and detail, both compared ordinally.
    /// </summary>
    public record UnsupportedHdrFormat(string format, string detail) : PlayerEvent, IEquatable<UnsupportedHdrFormat>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(UnsupportedHdrFormat);
            }
        }

        public string format { get; init; } = format;
        public string detail { get; init; } = detail;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("UnsupportedHdrFormat");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("format = ");
            builder.Append((object?)format);
            builder.Append(", detail = ");
            builder.Append((object?)detail);
            return true;
        }

        public override int GetHashCode()
        {
            // The format hash is folded in before the detail hash, so swapping the two values
            // between events generally gives a different hash.
            return (((base.GetHashCode() * -1521134295) + EqualityComparer<string>.Default.GetHashCode(format!)) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(detail!);
        }

        public virtual bool Equals(UnsupportedHdrFormat? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            // The format strings are compared before the detail strings. A format mismatch skips
            // the second comparison.
            if ((object?)other != null && base.Equals(other) && EqualityComparer<string>.Default.Equals(format!, other.format!))
            {
                return EqualityComparer<string>.Default.Equals(detail!, other.detail!);
            }

            return false;
        }

        protected UnsupportedHdrFormat(UnsupportedHdrFormat original)
            : base(original)
        {
            format = original.format;
            detail = original.detail;
        }

        public void Deconstruct(out string format, out string detail)
        {
            format = this.format;
            detail = this.detail;
        }
    }

    /// <summary>
    /// Carries one unsigned 64-bit value named tag, which is compared and hashed as a plain number.
    /// </summary>
    public record FirstFramePresented(ulong tag) : PlayerEvent, IEquatable<FirstFramePresented>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(FirstFramePresented);
            }
        }

        public ulong tag { get; init; } = tag;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("FirstFramePresented");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("tag = ");
            builder.Append(tag.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            // ulong.GetHashCode folds the high and low 32-bit halves together with XOR, so
            // distinct tags can share a hash while Equals still tells them apart.
            return (base.GetHashCode() * -1521134295) + EqualityComparer<ulong>.Default.GetHashCode(tag);
        }

        public virtual bool Equals(FirstFramePresented? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                return EqualityComparer<ulong>.Default.Equals(tag, other.tag);
            }

            return false;
        }

        protected FirstFramePresented(FirstFramePresented original)
            : base(original)
        {
            tag = original.tag;
        }

        public void Deconstruct(out ulong tag)
        {
            tag = this.tag;
        }
    }

    /// <summary>
    /// Carries one unsigned 64-bit signature value. It has the same shape and hashing rules as
    /// FirstFramePresented, but the different EqualityContract keeps the two cases unequal.
    /// </summary>
    public record ShaderHookDisabled(ulong signature) : PlayerEvent, IEquatable<ShaderHookDisabled>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(ShaderHookDisabled);
            }
        }

        public ulong signature { get; init; } = signature;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("ShaderHookDisabled");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("signature = ");
            builder.Append(signature.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode() * -1521134295) + EqualityComparer<ulong>.Default.GetHashCode(signature);
        }

        public virtual bool Equals(ShaderHookDisabled? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            if ((object?)other != null && base.Equals(other))
            {
                return EqualityComparer<ulong>.Default.Equals(signature, other.signature);
            }

            return false;
        }

        protected ShaderHookDisabled(ShaderHookDisabled original)
            : base(original)
        {
            signature = original.signature;
        }

        public void Deconstruct(out ulong signature)
        {
            signature = this.signature;
        }
    }

    /// <summary>
    /// The only case with four fields and the only one with a nullable value type. The signature
    /// may be absent.
    /// </summary>
    public record CustomShaderFailed(ulong id, string fileName, CustomShaderFailureKind kind, ulong? signature) : PlayerEvent, IEquatable<CustomShaderFailed>
    {
        protected override Type EqualityContract
        {
            get
            {
                return typeof(CustomShaderFailed);
            }
        }

        public ulong id { get; init; } = id;
        public string fileName { get; init; } = fileName;
        public CustomShaderFailureKind kind { get; init; } = kind;
        public ulong? signature { get; init; } = signature;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("CustomShaderFailed");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }

            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("id = ");
            builder.Append(id.ToString());
            builder.Append(", fileName = ");
            builder.Append((object?)fileName);
            builder.Append(", kind = ");
            builder.Append(kind.ToString());
            builder.Append(", signature = ");
            // Nullable<ulong>.ToString returns an empty string when no value is present, so a
            // missing signature prints as "signature =  }".
            builder.Append(signature.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            // Folds id, fileName, kind and signature onto the base hash in that order. A missing
            // signature hashes to 0, and a missing fileName also contributes 0.
            return (((((base.GetHashCode() * -1521134295) + EqualityComparer<ulong>.Default.GetHashCode(id)) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(fileName!)) * -1521134295 + EqualityComparer<CustomShaderFailureKind>.Default.GetHashCode(kind)) * -1521134295 + EqualityComparer<ulong?>.Default.GetHashCode(signature);
        }

        public virtual bool Equals(CustomShaderFailed? other)
        {
            if ((object)this == other)
            {
                return true;
            }

            // Checks the cheapest fields first: the id, then the fileName string, then kind. Only
            // when all three match is signature compared.
            if ((object?)other != null && base.Equals(other) && EqualityComparer<ulong>.Default.Equals(id, other.id) && EqualityComparer<string>.Default.Equals(fileName!, other.fileName!) && EqualityComparer<CustomShaderFailureKind>.Default.Equals(kind, other.kind))
            {
                // Two missing signatures are equal, a missing one never equals a present one, and
                // two present ones compare by value.
                return EqualityComparer<ulong?>.Default.Equals(signature, other.signature);
            }

            return false;
        }

        protected CustomShaderFailed(CustomShaderFailed original)
            : base(original)
        {
            id = original.id;
            fileName = original.fileName;
            kind = original.kind;
            signature = original.signature;
        }

        /// <summary>
        /// Returns all four fields in declaration order, so a positional pattern must list them as
        /// id, fileName, kind, signature.
        /// </summary>
        public void Deconstruct(out ulong id, out string fileName, out CustomShaderFailureKind kind, out ulong? signature)
        {
            id = this.id;
            fileName = this.fileName;
            kind = this.kind;
            signature = this.signature;
        }
    }
}
