// Plain stand-in for the dispatcher client (Rendario.Applications.Perseus.DispatcherServiceClient):
// the real dispatcher starts services on other machines. This one starts nothing remote: the
// stitching service stand-in (StitchingServiceProxy) works in this process, and the location
// returned here only names it.
using System;
using System.Threading;

namespace Rendario.Applications.Perseus.DispatcherServiceClient
{
    public enum RendarioService
    {
        Stitching
    }

    public class DispatcherServiceClient
    {
        private static int _started;

        public string CreateRendarioService(RendarioService service, string arguments)
        {
            return string.Format("inproc://localhost/{0}/{1}", service, Interlocked.Increment(ref _started));
        }

        public void Close()
        {
        }

        public void Abort()
        {
        }
    }
}
