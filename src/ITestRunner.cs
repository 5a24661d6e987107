/*
 * Declares what a test front end needs to start one alignment or blending test, follow it through
 * progress, state and finish events, cancel it, and then read its timing, message and any captured
 * exception. The enum picks the blending output form.
 */
using System;
using System.ComponentModel;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.PerformanceTester
{
    public enum BlendingOutputType
    {
        Raw,
        HdView,
        InMemory
    }

    interface ITestRunner
    {
        void TestAlignment(TestParams testSettings);
        void TestBlending(TestParams testSettings, string outputFileName, BlendingOutputType blendingOutputType);
        void Abort();
                
        event ProgressChangedEventHandler ProgressChanged;
        event EventHandler StateChanged;
        event EventHandler TestFinished;

        ITileSetAligner Aligner { get; set; }
        ITileSetBlender Blender { get; set; }
                
        TimeSpan ExecutionTime { get; }
        string Message { get; }
        
        bool IsBusy { get; }
        bool HasException { get; }
        Exception Exception { get; }
    }
}
