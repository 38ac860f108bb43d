/*
 * Checks that DefaultCaptureMode.Select prefers 1280x720 NV12 at 30 fps over larger, smaller,
 * slower and YUY2 modes. Also checks that ModeValidation.TryGetLayout refuses an odd YUY2 width
 * and sizes NV12 720p.
 */
using Xunit;
using Zenrizo.Core.Frames;

namespace Zenrizo.Tests;

public sealed class CameraModeTests
{
    [Fact]
    public void DefaultSelectionPicks720pAt30Fps()
    {
        ColorCaptureMode expected = new(1280, 720, new FrameRate(30), "NV12");
        ColorCaptureMode[] modes =
        [
            new(1920, 1080, new FrameRate(30), "NV12"),
            new(640, 480, new FrameRate(30), "NV12"),
            new(1280, 720, new FrameRate(15), "NV12"),
            new(1280, 720, new FrameRate(30), "YUY2"),
            expected,
        ];

        Assert.Equal(expected, DefaultCaptureMode.Select(modes));
    }

    [Fact]
    public void LayoutRefusesOddYuy2WidthAndSizesNv12()
    {
        // YUY2 packs two pixels into each four bytes, so the width of 641 is refused with
        // EvenWidthRequired.
        Assert.False(ModeValidation.TryGetLayout(new OutputProfile(641, 480), ModePixelFormat.Yuy2, out _, out ModeRejection rejection));
        Assert.Equal(ModeRejectionCode.EvenWidthRequired, rejection.Code);

        Assert.True(ModeValidation.TryGetLayout(OutputProfile.Profile720p30, ModePixelFormat.Nv12, out OutputFormatLayout layout, out _));
        // NV12 has a full luma plane plus half as many chroma bytes, so the total is 1280 * 720 *
        // 3 / 2 = 1,382,400 bytes, alongside the first value 1280.
        Assert.Equal(new OutputFormatLayout(1280, 1280 * 720 * 3 / 2), layout);
    }
}
