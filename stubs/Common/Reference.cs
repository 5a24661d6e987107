// Stand-in for the stitching library's cache reference (Rendario.Common.Cache), which is not in
// this repository: a handle to a cached resource that gives it back to its cache when disposed.
using System;

namespace Rendario.Common.Cache
{
    /// <summary>
    /// Handle to a cached resource; Dispose tells the cache that this user is done with it.
    /// </summary>
    public sealed class Reference<T> : IDisposable
    {
        private Action _release;

        public T Resource { get; private set; }

        public Reference(T resource, Action release)
        {
            Resource = resource;
            _release = release;
        }

        public void Dispose()
        {
            Action release = _release;
            _release = null;
            if (release != null)
            {
                release();
            }
        }
    }
}
