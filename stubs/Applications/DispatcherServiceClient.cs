// Plain stand-in for the dispatcher client (Rendario.Applications.Perseus.DispatcherServiceClient):
// the real dispatcher starts services on other machines. This one starts nothing remote: the
// stitching service stand-in (StitchingServiceProxy) works in this process, and the location
// returned here only names it.

namespace Rendario.Applications.Perseus.DispatcherServiceClient
{
    public enum RendarioService
    {
        Stitching
    }

    public class DispatcherServiceClient
    {
        public string CreateRendarioService(RendarioService service, string arguments)
        {
            return "inproc://localhost/" + service;
        }

        public void Close()
        {
        }

        public void Abort()
        {
        }
    }
}
