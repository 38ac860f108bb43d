using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
    [DllImport("dxgi.dll", ExactSpelling = true)]
    internal static extern HRESULT CreateDXGIFactory1(Guid* riid, out void* ppFactory);

    /// <summary>
    /// Creates the factory as interface T; on failure ppFactory is null and the HRESULT says why.
    /// </summary>
    internal static HRESULT CreateDXGIFactory1<T>(out T ppFactory) where T : class
    {
        void* ppFactory__ = default;
        try
        {
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            HRESULT result = CreateDXGIFactory1(&riid, out ppFactory__);
            ppFactory = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppFactory__)!;
            return result;
        }
        finally
        {
            // The wrapper holds its own reference, so the one the call returned is dropped.
            if ((nint)ppFactory__ != 0)
            {
                _ = Marshal.Release((nint)ppFactory__);
            }
        }
    }
}
