// Stands in for the OPC DA client API's HRESULT helpers (namespace OPC.Common): negative codes fail.
namespace OPC.Common
{
    public static class HRESULTS
    {
        public static bool Failed(int hr) { return hr < 0; }
        public static bool Succeeded(int hr) { return hr >= 0; }
    }
}
