/*
 * Checks a proposed camera or output mode and works out its derived sizes. Most failures come back
 * as a false result with a ModeRejection code and message rather than as exceptions.
 * TryCreateOutputProfile checks that dimensions and rate are positive and turns the profile's
 * overflow into a rejection. TryGetMaximumPayload applies that check to every catalog mode.
 * TryGetLayout and TryGetAverageBitrate build on a profile to get the sample layout and the
 * bitrate. EstimateStorage sizes the pools and the transport ring, and throws when the slot
 * capacity it is given is too small.
 */
using System.Diagnostics.CodeAnalysis;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Transport;

namespace Zenrizo.Core.Frames;

internal static class ModeValidation
{
    internal static bool TryCreateOutputProfile(
        int width,
        int height,
        int numerator,
        int denominator,
        [NotNullWhen(true)] out OutputProfile? profile,
        out ModeRejection rejection)
    {
        // Set first so that every failure path leaves the out parameter null, as NotNullWhen(true)
        // promises.
        profile = null;
        if (width <= 0 || height <= 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.InvalidDimensions, "Width and height must be positive.");
            return false;
        }
        if (numerator <= 0 || denominator <= 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.InvalidRate, "Frame-rate numerator and denominator must be positive.");
            return false;
        }
        // The positivity checks above keep the constructor's ArgumentOutOfRange checks from
        // firing. Only its overflow on stride, length, or Array.MaxLength can reach this catch.
        try
        {
            profile = new OutputProfile(width, height, numerator, denominator);
        }
        catch (OverflowException)
        {
            rejection = new ModeRejection(ModeRejectionCode.GeometryOverflow, "BGRA stride or frame payload exceeds the managed integer/array range.");
            return false;
        }
        rejection = ModeRejection.None;
        return true;
    }

    internal static bool TryGetLayout(OutputProfile profile, ModePixelFormat format, out OutputFormatLayout layout, out ModeRejection rejection)
    {
        ArgumentNullException.ThrowIfNull(profile);
        layout = default;
        if (!Enum.IsDefined(format))
        {
            rejection = new ModeRejection(ModeRejectionCode.UnsupportedPixelFormat, "Unknown output pixel format.");
            return false;
        }
        // YUY2 packs each horizontal pair of pixels together, so an odd width cannot be
        // represented.
        if (format == ModePixelFormat.Yuy2 && (profile.Width & 1) != 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.EvenWidthRequired, "YUY2 requires even width.");
            return false;
        }
        // NV12 and I420 share one chroma sample per 2×2 block. OR-ing the two sizes flags the mode
        // when either one is odd.
        if (format is ModePixelFormat.Nv12 or ModePixelFormat.I420 && ((profile.Width | profile.Height) & 1) != 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.EvenDimensionsRequired, "NV12 and I420 require even width and height.");
            return false;
        }
        long stride;
        switch (format)
        {
            case ModePixelFormat.Bgra32 or ModePixelFormat.Rgb32:
                stride = (long)profile.Width * 4;
                break;
            case ModePixelFormat.Rgb24:
                // Rounds up to a multiple of 4. For example, width 5 gives 15 + 3 = 18, and 18 &
                // ~3 = 16.
                stride = ((long)profile.Width * 3 + 3) & ~3L; // DWORD-aligned.
                break;
            case ModePixelFormat.Yuy2:
                stride = (long)profile.Width * 2;
                break;
            // The formats left over, including NV12 and I420, get a one-byte-per-pixel stride for
            // the luma plane.
            default:
                stride = profile.Width;
                break;
        }

        // The product is done in long so that a large height cannot wrap before the Int32 check
        // below.
        long byteLength = stride * profile.Height;
        if (format is ModePixelFormat.Nv12 or ModePixelFormat.I420)
        {
            // Adds the half-size chroma data. For example, a 1280×720 NV12 frame is 921600 × 3 / 2
            // = 1382400 bytes.
            byteLength = byteLength * 3 / 2;
        }

        try
        {
            // The checked context makes either int cast throw OverflowException when the value is
            // above Int32.MaxValue.
            layout = checked(new OutputFormatLayout((int)stride, (int)byteLength));
        }
        catch (OverflowException)
        {
            rejection = new ModeRejection(ModeRejectionCode.GeometryOverflow, "Pixel-format stride or sample payload exceeds the Int32 buffer range.");
            return false;
        }

        rejection = ModeRejection.None;
        return true;
    }

    internal static bool TryGetAverageBitrate(
        OutputFormatLayout layout,
        FrameRate rate,
        out uint bitsPerSecond,
        out ModeRejection rejection)
    {
        ArgumentNullException.ThrowIfNull(rate);
        bitsPerSecond = 0;
        // Rejects default(OutputFormatLayout) and any other layout with a zero or negative size.
        if (layout.Stride <= 0 || layout.ByteLength <= 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.InvalidDimensions, "A validated positive sample layout is required.");
            return false;
        }
        // Int128 keeps the intermediate product from overflowing, and the division truncates. For
        // example, 3840×2160 BGRA is 33177600 × 8 × 30 = 7962624000, which is above uint.MaxValue,
        // so it is rejected.
        Int128 bitsPerWholeSecond = checked((Int128)layout.ByteLength * 8 * rate.Numerator / rate.Denominator);
        if (bitsPerWholeSecond > uint.MaxValue)
        {
            rejection = new ModeRejection(ModeRejectionCode.MetadataOverflow, "Average bitrate does not fit the native UInt32 metadata field.");
            return false;
        }
        bitsPerSecond = (uint)bitsPerWholeSecond;
        rejection = ModeRejection.None;
        return true;
    }

    /// <summary>
    /// Reports the largest BGRA output payload across the advertised modes. It stops at the first
    /// mode that fails profile creation and passes that mode's rejection on to the caller.
    /// </summary>
    internal static bool TryGetMaximumPayload(CameraModeCatalog catalog, out int bytes, out ModeRejection rejection)
    {
        ArgumentNullException.ThrowIfNull(catalog);
        bytes = 0;
        if (catalog.Modes.Count == 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.NoAdvertisedModes, "No advertised Color capture tuples are available.");
            return false;
        }
        foreach (ColorCaptureMode capture in catalog.Modes)
        {
            if (!TryCreateOutputProfile(capture.Width, capture.Height, capture.Rate.Numerator, capture.Rate.Denominator, out OutputProfile? profile, out rejection))
            {
                // Cleared so that a partial maximum from earlier modes is not returned with a
                // failure.
                bytes = 0;
                return false;
            }
            // Uses the BGRA profile length, not the size of the capture subtype.
            bytes = Math.Max(bytes, profile.ByteLength);
        }
        rejection = ModeRejection.None;
        return true;
    }

    internal static ModeStorageEstimate EstimateStorage(OutputProfile profile, int? proposedSlotCapacityBytes = null)
    {
        ArgumentNullException.ThrowIfNull(profile);
        // With no proposed capacity, each ring slot is exactly one frame. A smaller proposal
        // throws instead of returning a rejection.
        int capacity = proposedSlotCapacityBytes ?? profile.ByteLength;
        if (capacity < profile.ByteLength)
        {
            throw new ArgumentOutOfRangeException(nameof(proposedSlotCapacityBytes), "Proposed capacity must hold the selected output frame.");
        }
        long frame = profile.ByteLength;
        long captured = checked(frame * PipelinePools.CapturedCapacity);
        // Two bytes per pixel, which matches PersonMask's Raw and Final buffers of width × height
        // bytes each. It does not depend on the frame format.
        long mask = checked((long)profile.Width * profile.Height * 2 * PipelinePools.MaskCapacity);
        long composited = checked(frame * PipelinePools.CompositedCapacity);
        // The ring is all slots at the chosen capacity. The shared section adds DataOffset on top
        // of the ring.
        long ring = checked((long)capacity * TransportConstants.SlotCount);
        return new ModeStorageEstimate(
            frame,
            captured,
            mask,
            composited,
            capacity,
            ring,
            checked(ring + TransportConstants.DataOffset));
    }
}
