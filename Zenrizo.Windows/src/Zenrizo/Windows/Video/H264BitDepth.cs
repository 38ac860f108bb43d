/*
 * Pulls the luma bit depth and optional BT.2020/PQ/HLG colour hints out of an H.264 sequence
 * parameter set (SPS). FindSps first locates the SPS either in an avcC-style decoder configuration
 * record or in an Annex B start-code stream. Parse then strips emulation-prevention bytes and
 * walks every SPS syntax element in order with the Bits reader, because later fields can only be
 * reached by consuming earlier ones. Any malformed, truncated or unsupported input throws
 * InvalidOperationException rather than returning a partial result.
 */
using Vortice.MediaFoundation;

namespace Zenrizo.Windows.Video;

internal static class H264BitDepth
{
    internal static int Read(ReadOnlySpan<byte> header) => Parse(header).BitDepth;
    /// <summary>
    /// Rejects headers over 64 KiB before any scanning, which bounds the work done on untrusted
    /// sample-description data.
    /// </summary>
    internal static H264Colour Parse(ReadOnlySpan<byte> header)
    {
        if (header.Length > 65536) { throw new InvalidOperationException("The bounded H.264 header size was exceeded."); }
        ReadOnlySpan<byte> sps = FindSps(header);
        // The SPS needs its one-byte NAL header plus at least the profile, constraint and level
        // bytes.
        if (sps.Length < 4) { throw new InvalidOperationException("Missing H.264 SPS."); }
        byte[] rbsp = new byte[sps.Length - 1];
        int used = 0;
        int zeros = 0;
        // Removes emulation-prevention bytes: after two zero bytes a 0x03 is dropped, so 00 00 03
        // 01 becomes 00 00 01. The NAL header byte is skipped, so rbsp starts at profile_idc.
        foreach (byte value in sps[1..])
        {
            if (zeros >= 2 && value == 0x03) { zeros = 0; continue; }
            rbsp[used++] = value;
            zeros = value == 0 ? zeros + 1 : 0;
        }
        var bits = new Bits(rbsp.AsSpan(0, used));
        int profile = bits.Read(8);
        // Skips the constraint flags and level_idc (16 bits), then seq_parameter_set_id.
        bits.Skip(16); bits.Ue();
        int depth = 8;
        int chroma = 1;
        // Only these profile_idc values carry chroma_format_idc, bit depths and scaling lists in
        // the SPS; baseline, main and extended (66, 77, 88) default to 8-bit 4:2:0.
        if (profile is 44 or 83 or 86 or 100 or 110 or 118 or 122 or 128 or 134 or 135 or 138 or 139 or 244)
        {
            chroma = bits.Ue();
            if (chroma > 3) { throw new InvalidOperationException("Invalid H.264 chroma format."); }
            if (chroma == 3) { bits.Skip(1); }
            // bit_depth_luma_minus8 is added to 8, so a coded value of 2 yields 10.
            depth += bits.Ue();
            int chromaDepth = 8 + bits.Ue();
            // Mixed Hi10/Hi10-444 luma and chroma depths are deterministically invalid.
            if (depth != chromaDepth || depth > 14) { throw new InvalidOperationException("Unsupported H.264 bit depth."); }
            bits.Skip(1);
            if (bits.Read(1) != 0)
            {
                // Scaling lists are decoded only to advance past them; 4:4:4 has 12 lists instead
                // of 8, and the first 6 have 16 entries, the rest 64. A list stops reading deltas
                // once next becomes 0.
                for (int index = 0; index < (chroma == 3 ? 12 : 8); index++) { if (bits.Read(1) != 0) { int last = 8; int next = 8; for (int item = 0; item < (index < 6 ? 16 : 64); item++) { if (next != 0) { next = (last + bits.Se()) & 0xff; } last = next == 0 ? last : next; } } }
            }
        }
        else if (profile is not (66 or 77 or 88))
        { throw new InvalidOperationException("Unknown H.264 profile."); }
        // log2_max_frame_num_minus4 is consumed before pic_order_cnt_type.
        bits.Ue();
        int orderType = bits.Ue();
        if (orderType == 0) { bits.Ue(); }
        else if (orderType == 1) { bits.Skip(1); bits.Se(); bits.Se(); int cycle = bits.Ue(); if (cycle > 256) { throw new InvalidOperationException("Invalid H.264 order cycle."); } for (int value = 0; value < cycle; value++) { bits.Se(); } }
        else if (orderType != 2) { throw new InvalidOperationException("Invalid H.264 picture order."); }
        // max_num_ref_frames, the gaps flag, and the picture width and height in macroblocks.
        bits.Ue(); bits.Skip(1); bits.Ue(); bits.Ue();
        // mb_adaptive_frame_field_flag is present only when frame_mbs_only_flag is 0.
        if (bits.Read(1) == 0) { bits.Skip(1); }
        bits.Skip(1);
        // Frame cropping offsets, four values, read only when the cropping flag is set.
        if (bits.Read(1) != 0) { bits.Ue(); bits.Ue(); bits.Ue(); bits.Ue(); }
        VideoPrimaries? primaries = null;
        VideoTransferFunction? transfer = null;
        // VUI block; the colour hints stay null unless it and colour_description_present are set.
        if (bits.Read(1) != 0)
        {
            // aspect_ratio_idc 255 is Extended_SAR, followed by a 16-bit width and a 16-bit
            // height.
            if (bits.Read(1) != 0 && bits.Read(8) == 255) { bits.Skip(32); }
            if (bits.Read(1) != 0) { bits.Skip(1); }
            if (bits.Read(1) != 0)
            {
                // video_format (3 bits) and video_full_range_flag (1 bit).
                bits.Skip(4);
                // Primaries code 9 maps to Bt2020, and transfer codes 16 and 18 map to PQ and HLG.
                // Any other code leaves the hint null, and matrix_coefficients is skipped.
                if (bits.Read(1) != 0) { int primariesCode = bits.Read(8); int transferCode = bits.Read(8); bits.Skip(8); if (primariesCode == 9) { primaries = VideoPrimaries.Bt2020; } if (transferCode == 16) { transfer = VideoTransferFunction.PQ; } else if (transferCode == 18) { transfer = VideoTransferFunction.Hlg; } }
            }
            if (bits.Read(1) != 0) { bits.Ue(); bits.Ue(); }
            // Timing info: num_units_in_tick, time_scale and fixed_frame_rate_flag.
            if (bits.Read(1) != 0) { bits.Skip(32); bits.Skip(32); bits.Skip(1); }
            bool nal = bits.Read(1) != 0;
            if (nal) { ReadHrd(ref bits); }
            bool vcl = bits.Read(1) != 0;
            if (vcl) { ReadHrd(ref bits); }
            // low_delay_hrd_flag exists only when at least one HRD block was present.
            if (nal || vcl) { bits.Skip(1); }
            bits.Skip(1);
            // Bitstream restriction: one flag followed by six Exp-Golomb values.
            if (bits.Read(1) != 0) { bits.Skip(1); for (int index = 0; index < 6; index++) { bits.Ue(); } }
        }
        // Requiring the stop bit, zero padding and an exact end checks that every preceding field
        // was parsed at the right width.
        bits.TrailingBits();
        return new H264Colour(depth, primaries, transfer);
    }
    /// <summary>
    /// Consumes one hrd_parameters block. The count is cpb_cnt_minus1, so the loop runs count+1
    /// times, and the 8 skipped bits are the two 4-bit scale fields. The final 20 bits are four
    /// 5-bit length and delay fields.
    /// </summary>
    private static void ReadHrd(ref Bits bits)
    {
        int count = bits.Ue();
        if (count > 31) { throw new InvalidOperationException("Invalid H.264 HRD count."); }
        bits.Skip(8);
        for (int index = 0; index <= count; index++) { bits.Ue(); bits.Ue(); bits.Skip(1); }
        bits.Skip(20);
    }
    private static ReadOnlySpan<byte> FindSps(ReadOnlySpan<byte> header)
    {
        // A leading byte of 1 is taken as an avcC record, whose low 5 bits at byte 5 give the SPS
        // count. Each SPS is prefixed by a big-endian 16-bit length starting at byte 6.
        if (header.Length > 6 && header[0] == 1)
        {
            int offset = 6;
            for (int count = header[5] & 0x1f; count > 0; count--)
            {
                if (offset + 2 > header.Length) { break; }
                int length = (header[offset] << 8) | header[offset + 1];
                offset += 2;
                if (length <= 0 || offset + length > header.Length) { break; }
                if ((header[offset] & 0x1f) == 7) { return header.Slice(offset, length); }
                offset += length;
            }
        }
        else
        {
            for (int index = 0; index + 3 < header.Length; index++)
            {
                // Detects a 3-byte (00 00 01) or 4-byte (00 00 00 01) start code, giving the
                // offset to the NAL header or 0 for none. For 00 00 01 67, start is 3 and 0x67 &
                // 0x1f is 7, an SPS.
                int start = header[index] == 0 && header[index + 1] == 0 ? header[index + 2] == 1 ? 3 : index + 4 < header.Length && header[index + 2] == 0 && header[index + 3] == 1 ? 4 : 0 : 0;
                if (start == 0 || (header[index + start] & 0x1f) != 7) { continue; }
                int begin = index + start;
                int finish = begin + 1;
                // Extends the SPS up to the next 3- or 4-byte start code. If none is found before
                // the end, the SPS runs to the end of the header.
                while (finish + 2 < header.Length && (header[finish] != 0 || header[finish + 1] != 0 || (header[finish + 2] != 1 && (finish + 3 >= header.Length || header[finish + 2] != 0 || header[finish + 3] != 1)))) { finish++; }
                if (finish + 2 >= header.Length) { finish = header.Length; }
                int length = finish - begin;
                return header.Slice(begin, length);
            }
        }
        throw new InvalidOperationException("Missing H.264 SPS.");
    }
    private ref struct Bits(ReadOnlySpan<byte> data)
    {
        /// <summary>
        /// position counts bits, read most-significant bit first within each byte.
        /// </summary>
        private readonly ReadOnlySpan<byte> data = data; private int position = 0;
        internal int Read(int count)
        {
            // Reading past the end throws instead of returning zeros, so truncation surfaces as an
            // error.
            if (count < 0 || count > 32 || position + count > data.Length * 8) { throw new InvalidOperationException("Truncated H.264 SPS."); }
            int value = 0; for (int index = 0; index < count; index++) { value = (value << 1) | ((data[position >> 3] >> (7 - (position & 7))) & 1); position++; }
            return value;
        }
        internal void Skip(int count) => _ = Read(count);
        internal void TrailingBits()
        {
            if (Read(1) != 1) { throw new InvalidOperationException("Missing H.264 trailing stop bit."); }
            while ((position & 7) != 0) { if (Read(1) != 0) { throw new InvalidOperationException("Invalid H.264 trailing padding."); } }
            if (position != data.Length * 8) { throw new InvalidOperationException("Unexpected H.264 SPS trailing bytes."); }
        }
        /// <summary>
        /// Unsigned Exp-Golomb: count leading zeros, then read that many bits. The bits 00111 give
        /// zeros=2 and a value of 3+3=6. The leading-zero count is capped at 24.
        /// </summary>
        internal int Ue() { int zeros = 0; while (Read(1) == 0) { if (++zeros > 24) { throw new InvalidOperationException("Invalid H.264 Exp-Golomb value."); } } return ((1 << zeros) - 1) + Read(zeros); }
        /// <summary>
        /// Maps odd codes to positive and even codes to negative values: 5 becomes 3 and 6 becomes
        /// -3.
        /// </summary>
        internal int Se() { int value = Ue(); return (value & 1) != 0 ? (value + 1) / 2 : -(value / 2); }
    }
}
