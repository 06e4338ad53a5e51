/*
 * Bridges a native macOS capture library to awaitable C# tasks. The constructor stores itself in a
 * static field and passes a table of static callbacks to the native side. Each request method
 * creates a fresh TaskCompletionSource, calls the native function and returns that task. The
 * native side answers later through the static provider, which forwards to the stored capturer to
 * fill in options or finish the task. Because each request replaces the stored completion source,
 * callbacks always complete the most recent request of their kind.
 */
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Comm.Comm.RestApi;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using UnityEngine;
using AOT;
using Velletra.RtcCommon;
using Velletra.Comm;

namespace Velletra.EngineConnector
{
    public static class MacNativeMultiCapturerCallbackFunctionProvider
    {
        /// <summary>
        /// Static because the native side can only call static methods; every forwarding callback
        /// below uses it, so it must be set before the native side reports anything. Constructing a
        /// second capturer redirects all callbacks to that one.
        /// </summary>
        public static MacNativeMultiCapturer capturer;

        public delegate void ReportEchoTestEventDelegate(string strToEcho);

        /// <summary>
        /// The attribute lets the ahead-of-time compiled runtime expose this method to native code.
        /// The IntPtr overload turns the native string into a managed one and hands it to the
        /// string overload.
        /// </summary>
        [MonoPInvokeCallback(typeof(ReportEchoTestEventDelegate))]
        public static void ReportEchoTest(IntPtr msg)
        {
            ReportEchoTest(MarshalHelpers.ToStr(msg));
        }

        public static void ReportEchoTest(string strToEcho)
        {
            // UnityLogger leaves the "print" category out of its file log, so echoed text shows
            // only where other DebugOutput listeners write it.
            DebugOutput.Out("print", strToEcho);
        }

        public delegate void ReportSingleCaptureOptionEventDelegate(int id, int width, int height, IntPtr data);

        [MonoPInvokeCallback(typeof(ReportSingleCaptureOptionEventDelegate))]
        public static void ReportSingleCaptureOption(IntPtr id, int width, int height, IntPtr data)
        {
            // The id arrives as a native string and is converted first. The pixel pointer is
            // passed through unchanged and is read synchronously inside
            // ReceiveSingleCaptureOption.
            capturer.ReceiveSingleCaptureOption(MarshalHelpers.ToStr(id), width, height, data);
        }

        public delegate void ReportGetCaptureOptionsDoneEventDelegate();

        [MonoPInvokeCallback(typeof(ReportGetCaptureOptionsDoneEventDelegate))]
        public static void ReportGetCaptureOptionsDone()
        {
            // The native side reports zero or more single options and then calls this once to
            // settle the pending options task.
            capturer.ReceiveCaptureOptionsDone();
        }

        public delegate void ReportCaptureEventDelegate();

        [MonoPInvokeCallback(typeof(ReportCaptureEventDelegate))]
        public static void ReportCapture(IntPtr fileLocationPath)
        {
            // ReceiveCapture treats a null string as a failed capture and faults the task.
            capturer.ReceiveCapture(MarshalHelpers.ToStr(fileLocationPath));
        }
    }

    public class MacNativeMultiCapturerInterop
    {
        #region Echo

        [DllImport("ModuleNative")]
        public static extern void EchoTest(IntPtr strToEcho);

        #endregion

        
        #region Initialization

        /// <summary>
        /// The constructor calls this before any request can be made on the instance, so the
        /// callback table is in place first.
        /// </summary>
        [DllImport("ModuleNative")]
        public static extern void InitializeCapturer(MacNativeMultiCapturerCallbackInterop cb);

        #endregion
        
        #region Get

        [DllImport("ModuleNative")]
        public static extern void RequestGetCaptureOptions();

        #endregion
        
        #region Capture

        /// <param name="fileLocationPath">the full path and name of the file to save. ie: /Downloads/upload_2022-11_04.png</param>
        [DllImport("ModuleNative")]
        public static extern void RequestCapture(string requestId, string fileLocationPath);

        #endregion
    }

    public class MacNativeMultiCapturer : IMultiCapturer
    {
        /// <summary>
        /// Replaced on every GetCaptureOptions call. ReceiveCaptureOptionsDone settles whichever
        /// source is current.
        /// </summary>
        private TaskCompletionSource<CaptureOptions> getCapturOptionsTask;
        /// <summary>
        /// Collects the options reported between a request and its done callback.
        /// </summary>
        private CaptureOptions options;

        /// <summary>
        /// Replaced on every Capture call and settled by ReceiveCapture.
        /// </summary>
        private TaskCompletionSource<string> getCaptureTask;

        //Initialization
        public MacNativeMultiCapturer()
        {
            // This registration makes this instance, the last one constructed, the target of every
            // native callback.
            MacNativeMultiCapturerCallbackFunctionProvider.capturer = this;
            options = new CaptureOptions();

            var eventAcquirer = new MacNativeMultiCapturerCallbackInterop
            {
                reporteEchoTestCb = MacNativeMultiCapturerCallbackFunctionProvider.ReportEchoTest,
                reportSingleCaptureOptionCB = MacNativeMultiCapturerCallbackFunctionProvider.ReportSingleCaptureOption,
                reportGetCaptureOptionsDoneCB = MacNativeMultiCapturerCallbackFunctionProvider.ReportGetCaptureOptionsDone,
                reportCaptureCB = MacNativeMultiCapturerCallbackFunctionProvider.ReportCapture,
            };
            MacNativeMultiCapturerInterop.InitializeCapturer(eventAcquirer);
        }
        
        /// <summary>
        /// Picks the next free "Capture" .png name in the screenshots folder and asks the native
        /// side to write there. The task completes with the path the native side reports, or faults
        /// if that path is null.
        /// </summary>
        public Task<string> Capture(string id)
        {
            getCaptureTask = new TaskCompletionSource<string>();
            
            // The folder must exist before the free name is searched for and before the native
            // side writes into it.
            FileHelpers.EnsureDirectoryExists(CollabPaths.ScreenshotsPath);
            var path = FileHelpers.FindNextIncrementalFile(CollabPaths.ScreenshotsPath, "Capture", "",
                ".png");

            MacNativeMultiCapturerInterop.RequestCapture(id, path);
            return getCaptureTask.Task;
        }

        public Task<CaptureOptions> GetCaptureOptions()
        {
            // Reset so options left over from an earlier request are not returned again.
            options = new CaptureOptions();
            
            getCapturOptionsTask = new TaskCompletionSource<CaptureOptions>();
            MacNativeMultiCapturerInterop.RequestGetCaptureOptions();
            return getCapturOptionsTask.Task;
        }

        public void EchoTest(string strToEcho)
        {
            // The marshalled string is disposed as soon as the native call returns, so the native
            // side may use the pointer only during the call.
            using (var cstr = MarshalHelpers.ToMarshalledPtr(strToEcho))
            {
                MacNativeMultiCapturerInterop.EchoTest(cstr.Ptr);
            }
        }
        
        public void ReceiveSingleCaptureOption(string id, int width, int height, IntPtr data)
        {
            if (id == "")
            {
                //Unity is unable to convert some information from Objective-C to C so our callback data becomes "null" or id == ""
                //Unity console complains that it cannot convert the ReadComponentData() returned array value to int[] - data ends up 		
                //null, and id becomes "" - Skip trying to process callback for this session...
                return;
            }

            // Options with zero or negative size are dropped without notice. If every option is
            // dropped, ReceiveCaptureOptionsDone faults the task.
            if (width > 0 && height > 0)
            {
                var texture2D = new Texture2D(width, height, TextureFormat.RGBA32, false);
                // RGBA32 uses 4 bytes per pixel, so a 320×180 thumbnail reads 320×180×4 = 230,400
                // bytes from data.
                texture2D.LoadRawTextureData(data, width * height * 4);
                texture2D.Apply();
                // The rect starts at y = height with a negative height. The pivot is the
                // bottom-left corner, at 100 pixels per unit.
                Sprite sprite = Sprite.Create(
                    texture2D,
                    new Rect(0, texture2D.height, texture2D.width, -texture2D.height),
                    new Vector2(0, 0),
                    100.0f
                );

                var capturOption = new CaptureOption { Thumbnail = sprite, Id = id, Availability = ECaptureAvailability.Ready, };
                options.Options.Add(capturOption);
            }
        }

        public void ReceiveCaptureOptionsDone()
        {
            // An empty set is reported as an error, not as an empty result.
            if (options.Options.Count > 0)
            {
                DebugOutput.Info($"Got {options.Options.Count} capture options");
                getCapturOptionsTask.SetResult(options);
            }
            else
            {
                getCapturOptionsTask.SetException(new Exception("No capture options found."));
            }
        }

        public void ReceiveCapture(string fileLocationPath)
        {
            if (fileLocationPath != null)
            {
                getCaptureTask.SetResult(fileLocationPath);
            }
            else
            {
                // ErrorInfo is used as the exception here, so a failed capture faults the awaiting
                // task.
                getCaptureTask.SetException(new ErrorInfo { message = "Failed to capture and save the requested image." });
            }
        }
    }
}
