/*
 * Collects COM objects and releases them all on Dispose. Media sources are stopped and shut down,
 * and samples have their buffers removed and their store unlocked. After that, each object is
 * fully released with FinalReleaseComObject.
 */
using MediaFoundation;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MNCCamera.MFController
{
    public class ComReleaser : IDisposable
    {
        List<object> comList;

        public ComReleaser()
        {
            comList = new List<object>();
        }

        public void Add(object comObject)
        {
            comList.Add(comObject);
        }

        public void Dispose()
        {
            foreach(object comObject in comList)
            {
                if(comObject is IMFMediaSource)
                {
                    IMFMediaSource source = comObject as IMFMediaSource;
                    source.Stop();
                    source.Shutdown();
                }
                if (comObject is IMFSample)
                {
                    IMFSample sample = comObject as IMFSample;
                    sample.RemoveAllBuffers();
                    sample.UnlockStore();
                }
                
                Marshal.FinalReleaseComObject(comObject);
            }
            comList.Clear();
            // Dropping the list makes a releaser good for one using block; a later Add or Dispose
            // throws NullReferenceException.
            comList = null;
        }
    }
}
