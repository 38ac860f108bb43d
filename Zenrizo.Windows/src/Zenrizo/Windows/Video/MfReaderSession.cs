/*
 * Opens a video file through a Media Foundation source reader and accepts it only if it has
 * exactly one video stream. That stream must be natively H.264 within 4096x2304 and pass
 * VideoFormatGate, with bit depth and colour taken from the SPS in preference to media-type
 * attributes. The reader is then switched to RGB32 output, and ReadNext copies each decoded frame
 * into a BackgroundFrame. Any native type change reported mid-stream is re-parsed and must match
 * the Format recorded at open, and the row stride is re-read whenever either the native or the
 * current type changes. The constructor disposes the reader on any failure, so callers own it only
 * after construction succeeds.
 */
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Vortice.MediaFoundation;
using VorticeVariant = SharpGen.Runtime.Win32.Variant;

namespace Zenrizo.Windows.Video;

internal sealed class MfReaderSession : IVideoReaderSession
{
    private readonly IMFSourceReader reader;
    /// <summary>
    /// Row pitch of the RGB32 output in bytes; a negative value means rows are stored bottom-up.
    /// </summary>
    private int stride;
    public VideoFormatProperties Format { get; }
    public OutputProfile NativeProfile { get; }
    public long Duration { get; }
    internal bool AudioSelected => false;
    internal MfReaderSession(string path)
    {
        // Advanced video processing lets the reader convert decoded H.264 to the RGB32 type
        // requested later.
        using var attributes = MediaFactory.MFCreateAttributes(2); attributes.Set(SourceReaderAttributeKeys.EnableAdvancedVideoProcessing, true).CheckError(); attributes.Set(SinkWriterAttributeKeys.ReadwriteEnableHardwareTransforms, true).CheckError();
        reader = MediaFactory.MFCreateSourceReaderFromURL(path, attributes);
        // Every failure from here on disposes the reader before rethrowing, because no instance
        // exists yet to own it.
        try
        {
            // All streams are deselected first, so only the first video stream is decoded after it
            // is selected below.
            reader.SetStreamSelection(SourceReaderIndex.AllStreams, false);
            int count = CountVideoStreams();
            if (count != 1)
            {
                // The properties carry the observed stream count into the gate, whose failure
                // result becomes the exception payload.
                throw new VideoPreparationException(VideoFormatGate.Validate(new VideoFormatProperties(Path.GetExtension(path), VideoFormatGuids.H264, 1, 1, 8, null, null, count), path));
            }
            reader.SetStreamSelection(SourceReaderIndex.FirstVideoStream, true);
            using var native = reader.GetNativeMediaType(SourceReaderIndex.FirstVideoStream, 0);
            MediaFactory.MFGetAttributeSize(native, MediaTypeAttributeKeys.FrameSize, out uint nw, out uint nh).CheckError(); Guid subtype = native.GetGUID(MediaTypeAttributeKeys.Subtype);
            // Reject native dimensions before narrowing conversions for format diagnostics.
            if (nw == 0 || nh == 0 || nw > 4096 || nh > 2304)
            {
                // Math.Min keeps dimensions above int.MaxValue from wrapping negative in the
                // diagnostic; values within bounds use checked casts below.
                throw new VideoPreparationException(VideoFormatGate.Validate(
                    new VideoFormatProperties(Path.GetExtension(path), subtype, (int)Math.Min(nw, int.MaxValue), (int)Math.Min(nh, int.MaxValue), 8, null, null, 1), path));
            }
            if (subtype != VideoFormatGuids.H264 || count != 1)
            {
                throw new VideoPreparationException(VideoFormatGate.Validate(
                    new VideoFormatProperties(Path.GetExtension(path), subtype, checked((int)nw), checked((int)nh), 8, null, null, count), path));
            }
            H264Colour colour;
            try
            {
                // The blob size is checked before the blob is copied out, matching Parse's own 64
                // KiB limit.
                if (native.GetBlobSize(MediaTypeAttributeKeys.MpegSequenceHeader) > 65536) { throw new InvalidOperationException("The H.264 header bound was exceeded."); }
                colour = H264BitDepth.Parse(native.GetBlob(MediaTypeAttributeKeys.MpegSequenceHeader));
            }
            catch (Exception ex) when (ex is InvalidOperationException or SharpGen.Runtime.SharpGenException) { throw new VideoPreparationException(MediaValidationResult.Failure(ErrorCode.BackgroundTooLargeOrUnsupportedFormat, path, "H.264 SPS bit-depth/colour metadata is missing or malformed.")); }
            // Attribute values are used only as fallbacks; in Format the SPS hints win through ??.
            uint? rawPrimaries = OptionalUInt32(native, MediaTypeAttributeKeys.VideoPrimaries); VideoPrimaries? primaries = rawPrimaries is uint primariesValue ? (VideoPrimaries)unchecked((int)primariesValue) : null;
            uint? rawTransfer = OptionalUInt32(native, MediaTypeAttributeKeys.TransferFunction); VideoTransferFunction? transfer = rawTransfer is uint transferValue ? (VideoTransferFunction)unchecked((int)transferValue) : null;
            Format = new VideoFormatProperties(Path.GetExtension(path), subtype, checked((int)nw), checked((int)nh), colour.BitDepth, colour.Primaries ?? primaries, colour.Transfer ?? transfer, 1); var validation = VideoFormatGate.Validate(Format, path); if (!validation.Success) { throw new VideoPreparationException(validation); }
            // A missing or zero frame-rate numerator or denominator falls back to 30/1.
            uint rateNum = 30; uint rateDen = 1; if (!MediaFactory.MFGetAttributeRatio(native, MediaTypeAttributeKeys.FrameRate, out rateNum, out rateDen).Success || rateNum == 0 || rateDen == 0) { rateNum = 30; rateDen = 1; }
            NativeProfile = checked(new OutputProfile(Format.Width, Format.Height, (int)rateNum, (int)rateDen));
            VorticeVariant durationValue = reader.GetPresentationAttribute(SourceReaderIndex.MediaSource, PresentationDescriptionAttributeKeys.Duration);
            // The duration may arrive as either unsigned or signed 64-bit; anything else,
            // including unsigned values above long.MaxValue, gives null and then throws.
            long? duration = durationValue.Value switch
            {
                ulong value when value <= long.MaxValue => (long)value,
                long value when value > 0 => value,
                _ => null,
            };
            Duration = duration is long positive && positive > 0 ? positive : throw new InvalidOperationException("Missing positive video duration.");
            // Requests RGB32 output, so ReadNext always copies 32-bit pixels.
            using var type = MediaFactory.MFCreateMediaType(); type.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video).CheckError(); type.Set(MediaTypeAttributeKeys.Subtype, VideoFormatGuids.Rgb32).CheckError();
            reader.SetCurrentMediaType(SourceReaderIndex.FirstVideoStream, type);
            ReadLayout();
        }
        catch { reader.Dispose(); throw; }
    }
    /// <summary>
    /// Rebuilds the same property set as the constructor from the new native type. The set must
    /// pass the gate and equal Format, so a stream cannot switch format mid-playback.
    /// </summary>
    private void ValidateNativeChange()
    {
        using var native = reader.GetNativeMediaType(SourceReaderIndex.FirstVideoStream, 0);
        // ValidateNativeChange re-checks values already accepted at open so a
        // mid-stream video change cannot alter the validated format contract.
        MediaFactory.MFGetAttributeSize(native, MediaTypeAttributeKeys.FrameSize, out uint nw, out uint nh).CheckError();
        Guid subtype = native.GetGUID(MediaTypeAttributeKeys.Subtype);
        if (subtype != VideoFormatGuids.H264 || nw == 0 || nh == 0 || nw > 4096 || nh > 2304) { throw new InvalidOperationException("Native video format changed outside the accepted set."); }
        if (native.GetBlobSize(MediaTypeAttributeKeys.MpegSequenceHeader) > 65536) { throw new InvalidOperationException("The H.264 header bound was exceeded."); }
        H264Colour colour = H264BitDepth.Parse(native.GetBlob(MediaTypeAttributeKeys.MpegSequenceHeader));
        uint? rawPrimaries = OptionalUInt32(native, MediaTypeAttributeKeys.VideoPrimaries); VideoPrimaries? primaries = rawPrimaries is uint primariesValue ? (VideoPrimaries)unchecked((int)primariesValue) : null;
        uint? rawTransfer = OptionalUInt32(native, MediaTypeAttributeKeys.TransferFunction); VideoTransferFunction? transfer = rawTransfer is uint transferValue ? (VideoTransferFunction)unchecked((int)transferValue) : null;
        var evidence = new VideoFormatProperties(Format.Extension, subtype, checked((int)nw), checked((int)nh), colour.BitDepth, colour.Primaries ?? primaries, colour.Transfer ?? transfer, 1);
        if (!VideoFormatGate.Validate(evidence, null).Success || evidence != Format) { throw new InvalidOperationException("Native video format changed outside the accepted set."); }
    }

    /// <summary>
    /// Probes stream indices 0 to 63 and stops at the first index that fails with that specific
    /// Media Foundation error. Other errors propagate, and more than 64 streams throws.
    /// </summary>
    private int CountVideoStreams()
    {
        int count = 0;
        for (int index = 0; index < 64; index++)
        {
            try
            {
                using var type = reader.GetNativeMediaType((SourceReaderIndex)index, 0);
                if (type.GetGUID(MediaTypeAttributeKeys.MajorType) == MediaTypeGuids.Video) { count++; }
            }
            catch (SharpGen.Runtime.SharpGenException ex) when (ex.ResultCode.Code == unchecked((int)0xC00D36B3)) { return count; }
        }
        throw new InvalidOperationException("The bounded media stream count was exceeded.");
    }

    /// <summary>
    /// Only the one error code turns into null for an absent attribute; every other failure
    /// propagates.
    /// </summary>
    private static uint? OptionalUInt32(IMFAttributes attributes, System.Guid key)
    {
        try { return attributes.GetUInt32(key); }
        catch (SharpGen.Runtime.SharpGenException ex) when (ex.ResultCode.Code == unchecked((int)0xC00D36E6)) { return null; }
    }
    /// <summary>
    /// Checks that the current output still has the validated size and RGB32 subtype, then takes
    /// the stride. DefaultStride is used when present, otherwise the profile's stride, and its
    /// magnitude must cover a full row.
    /// </summary>
    private void ReadLayout()
    {
        using var current = reader.GetCurrentMediaType(SourceReaderIndex.FirstVideoStream);
        MediaFactory.MFGetAttributeSize(current, MediaTypeAttributeKeys.FrameSize, out uint width, out uint height).CheckError();
        if (width != NativeProfile.Width || height != NativeProfile.Height || current.GetGUID(MediaTypeAttributeKeys.Subtype) != VideoFormatGuids.Rgb32) { throw new InvalidOperationException("Video layout changed after format validation."); }
        stride = (int?)OptionalUInt32(current, MediaTypeAttributeKeys.DefaultStride) ?? NativeProfile.Stride;
        if (Math.Abs((long)stride) < NativeProfile.Stride) { throw new InvalidOperationException("Invalid decoded stride."); }
    }
    /// <summary>
    /// Returns false when no sample arrives, including at end of stream. Type-change flags are
    /// still handled first, so the stride is current before the next sample is copied.
    /// </summary>
    public bool ReadNext(BackgroundFrame destination, out long presentationTime, out bool endOfStream)
    {
        using var sample = reader.ReadSample(SourceReaderIndex.FirstVideoStream, SourceReaderControlFlag.None, out _, out SourceReaderFlag flags, out presentationTime);
        endOfStream = flags.HasFlag(SourceReaderFlag.Endofstream);
        if (flags.HasFlag(SourceReaderFlag.ErrorStream)) { throw new InvalidOperationException("Media Foundation reported a decode error."); }
        if (flags.HasFlag(SourceReaderFlag.NativeMediaTypeChanged)) { ValidateNativeChange(); }
        // Both native and current type changes can alter the output layout, so the stride is
        // re-read after either one.
        if ((flags & (SourceReaderFlag.NativeMediaTypeChanged | SourceReaderFlag.CurrentMediaTypeChanged)) != 0) { ReadLayout(); }
        if (sample is null) { return false; }
        using var buffer = sample.ConvertToContiguousBuffer();
        // 2D buffers report their own first scanline and pitch, so the cached stride is needed
        // only on the fallback path.
        using var buffer2d = buffer.QueryInterfaceOrNull<IMF2DBuffer2>();
        if (buffer2d is not null)
        {
            buffer2d.Lock2DSize(Buffer2DLockFlags.Read, out nint sourcePixels, out int sourceStride, out nint scanline0, out int sourceLength);
            try { VideoPixelRows.Copy(sourcePixels, sourceStride, scanline0, sourceLength, destination.Pixels, NativeProfile.Stride); }
            finally { buffer2d.Unlock2D(); }
            return true;
        }
        buffer.Lock(out nint bufferPixels, out int maximumStride, out int currentLength);
        // For bottom-up data, the first row starts at the last row in memory. With Height 1080 and
        // stride -7680, the offset is 1079*7680 = 8,286,720 bytes.
        try { VideoPixelRows.Copy(stride < 0 ? bufferPixels + checked((NativeProfile.Height - 1) * -stride) : bufferPixels, stride, bufferPixels, currentLength, destination.Pixels, NativeProfile.Stride); }
        finally { buffer.Unlock(); }
        return true;
    }
    public void Seek()
    {
        // Flushing drops queued samples, so the next ReadNext returns frames from the new
        // position.
        reader.Flush(SourceReaderIndex.FirstVideoStream);
        reader.SetCurrentPosition(0);
    }
    public void Dispose() => reader.Dispose();
}
/// <summary>
/// Carries the validation result so callers can report the specific format failure.
/// </summary>
internal sealed class VideoPreparationException : Exception { public VideoPreparationException(MediaValidationResult result) => Result = result; internal MediaValidationResult Result { get; } }
