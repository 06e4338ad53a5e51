using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using AOT;
using Velletra.Base.Core;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Json Struct that containers the following data
    /// ChangeSucceeded: If the audio output device changed successfully
    /// RequestId: The id of the request
    /// ActiveDevice: The device that is active
    /// ErrorMsg: The error message
    /// </summary>
    [Serializable]
    public class ResponseChangeAudioOutputDeviceJsonCBStruct
    {
        /// </summary>
        /// The bool value that returns when the RTC response changes device changed successfully
        public bool  ChangeSucceeded;
        /// </summary>
        /// The ID of thee request in the form of a int
        public int    RequestId;
        /// </summary>
        /// The device that is actively plugged in as a RTCOutputSink
        public RtcOutputSink    ActiveDevice;
        /// </summary>
        /// The error message that is returned when the device change is not successful
        public string? ErrorMsg;
    }

    [Serializable]
    public class ResponseChangeVideoInputDeviceJsonCBStruct
    {
        public bool  ChangeSucceeded;
        public int    RequestId;
        public RtcInputSource ActiveDevice;
        public string? ErrorMsg;
    }

    [Serializable]
    public class ResponseAvailableAudioInputsJsonCBStruct
    {
        /// <summary>
        /// The array of RTC audio input sources (MIC) available
        /// </summary>
        public RtcInputSource[] Sources;
    }

    [Serializable]
    public class ResponseAvailableAudioOutputsJsonCBStruct
    {
        /// <summary>
        /// The array of RTC audio output sinks (Speaker) available
        /// </summary>
        public RtcOutputSink[] Sinks;
    }


    [Serializable]
    public class ResponseAvailableVideoInputsJsonCBStruct
    {
        /// <summary>
        /// The array of RTC vide input sources (Camera/Webcam) available
        /// </summary>
        public RtcInputSource[] Sources;
    }

    [Serializable]
    public class ReportRemoteUserEntryJsonCBStruct
    {
        /// <summary>
        /// The remote user's connection ID
        /// </summary>
        public string RemoteConnectionId;
        /// <summary>
        /// The mode the RTC system is currently in (If the remote user can send audio,
        /// can they receive audio?)
        /// </summary>
        public RtcModeEnum Mode;
    }

    [Serializable]
    public class ReportRemoteUserExitJsonCBStruct
    {
        /// <summary>
        /// The remote user's connection ID
        /// </summary>
        public string RemoteConnectionId;
    }

    [Serializable]
    public class ReportLocalStatusJsonCBStruct
    {
        /// <summary>
        /// Local user information that is returned through this json serializable
        /// </summary>
        public LocalUserReportInfo LocalUserReport;
    }
    
    [Serializable]
    public class ReportRemoteStatusJsonCBStruct
    {
        /// <summary>
        /// Remote user info that is returned through the remote user report info
        /// </summary>
        public RemoteUserReportInfo RemoteUserReport;
    }

    [Serializable]
    public class ReportVideoStreamImageJsonCBStruct
    {
        /// <summary>
        /// Connection ID of the remote user who is connected
        /// </summary>
        public string ConnectionId;
        
        /// <summary>
        /// Index of the frame of the video stream that is being returned
        /// </summary>
        public int    FrameIndex;
        
        /// <summary>
        /// Width of the frame for the video sink dimensions
        /// </summary>
        public int    Width;
        
        /// <summary>
        /// Height of the frame for the video sink dimensions
        /// </summary>
        public int    Height;
    }

    /// <summary>
    /// This struct is used when the streams are stopped externally.
    /// </summary>
    [Serializable]
    public class ReportStreamsStoppedExternallyJsonCBStruct {} //Not much here...
    
    
    //Full Serializer class that needs being handled for direct json conversion and serializable
    public static class JsonSerializerHelperRtcSystemJSONCallbackStruct
    {
        /// <summary>
        /// Deserializes the Json string into an RtcSystemJSONCallbackStruct
        /// </summary>
        /// <param name="j">Json string value that is sent into the object to convert the Json serialization into an RTC system json serializable object </param>
        /// <returns>Returns the RTCStructure serializable object that contains all processed data into a single struct that can be used to retrieve individual struct types</returns>
        public static RtcSystemJSONCallbackStruct Deserialize(string j)
        {
            // On malformed input this returns null instead of throwing, so callers must null-check
            // the result.
            try
            {
                //This returns the newly serialized RTC system structure that can be used to handle the different callbacks that can be made
                return Newtonsoft.Json.JsonConvert.DeserializeObject<RtcSystemJSONCallbackStruct>(j);
            }
            catch (Exception)
            {
                //Logs at most the first 40 characters of the json string that failed to parse
                DebugOutput.Log("Failed to parse json of type RtcSystemJSONCallbackStruct: (" + (j.Length > 40 ? j.Substring(0, 40) : j)  + ") ");
                // The log above keeps at most 40 characters, so a 100-character payload logs only
                // its first 40.
                return null;     
            }
        }

        /// <summary>
        /// Serializes the json
        /// </summary>
        /// <param name="t">Intakes the RTC system and serializes the information into a all index types</param>
        /// <returns>The json string without formatting</returns>
        public static string Serialize(RtcSystemJSONCallbackStruct t)
        {
            // Formatting.None writes compact JSON with no line breaks or indentation.
            return Newtonsoft.Json.JsonConvert.SerializeObject(t, Newtonsoft.Json.Formatting.None);
        }
    }
    
    
    
    /// <summary>
    /// The field order of this struct is its unmanaged layout, since C# structs default to
    /// sequential layout. Reordering or adding fields changes what the native side reads.
    /// </summary>
    public struct RtcInputSourceNative : IDisposable
    {
        /// <summary>
        /// pointer to the unmanaged UTF-8 id string in this data structure
        /// </summary>
        public IntPtr id; 
        public IntPtr name;
        /// <summary>
        /// Free only pointers that this side allocated with AllocHGlobal, as the ToNative
        /// converters do. Zero pointers are skipped.
        /// </summary>
        public void Dispose()
        {
            // If the source's id is not zero
            if (id != IntPtr.Zero)
                Marshal.FreeHGlobal(id);
            // If the source's name is not zero
            if (name != IntPtr.Zero)
                Marshal.FreeHGlobal(name);
        }
    }

    /// <summary>
    /// The layout is fixed by field order, as for the input source struct.
    /// </summary>
    public struct RtcOutputSinkNative : IDisposable
    {
        /// <summary>
        /// pointer to the unmanaged UTF-8 id string in this data structure
        /// </summary>
        public IntPtr id;

        public IntPtr name;

        /// <summary>
        /// The same rule applies as for input sources: only AllocHGlobal pointers, and zero is
        /// skipped.
        /// </summary>
        public void Dispose()
        {
            // If the source's id is not zero
            if (id != IntPtr.Zero)
                // Frees the pointer and the memory allocated by the pointer
                Marshal.FreeHGlobal(id);
            // If the sink's name is not zero
            if (name != IntPtr.Zero)
                // Free the pointer value and free the memory allocated by the name
                Marshal.FreeHGlobal(name);
        }
    }

    /// <summary>
    /// Structure object that contains the RTC access information in unmanaged memory
    /// </summary>
    public struct RtcAccessInfoNative : IDisposable
    {
        /// <summary>
        /// The three fields are passed to the native call by value in this order.
        /// </summary>
        public IntPtr liveSwitchEndpoint;
        public IntPtr liveSwitchApplicationName;
        public IntPtr channelAuthToken;

        /// <summary>
        /// Struct copies share the same pointers, so only one copy may be disposed.
        /// </summary>
        public void Dispose()
        {
            //Checks if the current value of the live switch endpoint is not zero 
            if (liveSwitchEndpoint != IntPtr.Zero)
                //Frees the memory value that is used by the endpoint value that is passed from the system
                Marshal.FreeHGlobal(liveSwitchEndpoint);
            
            //Checks if the current value of the channel authentication is not zero
            if(channelAuthToken != IntPtr.Zero)
                //Frees the memory value that is used by the channel authentication value that is passed from the system
                Marshal.FreeHGlobal(channelAuthToken);
        }
    }

    /// <summary>
    /// The nested structs are embedded inline in this order, and that inline layout is what the
    /// native side receives.
    /// </summary>
    public struct LocalUserReportInfoNative : IDisposable
    {
        /// <summary>
        /// The local volume value that is being read in through the system
        /// </summary>
        public float                Volume;
        
        /// <summary>
        /// The current microphone input device that is connected through the computer
        /// </summary>
        public RtcInputSourceNative CurrentInput;
        
        /// <summary>
        /// The current speaker ouput device that is connected through the computer
        /// </summary>
        public RtcOutputSinkNative  CurrentOutput;
        
        /// <summary>
        /// The current video input device that is connected through the computer
        /// </summary>
        public RtcInputSourceNative CurrentVideoInput;

        /// <summary>
        /// Disposing a copy frees the strings that every other copy of this value points to.
        /// </summary>
        public void Dispose()
        {
            // Each nested Dispose skips zero pointers, so partly filled reports can be disposed.
            CurrentInput.Dispose();
            CurrentOutput.Dispose();
            CurrentVideoInput.Dispose();
        }
    }

    public struct RemoteUserReportInfoNative : IDisposable
    {
        /// <summary>
        /// This is a pointer to a UTF-8 string. The numeric fields that follow are copied by value.
        /// </summary>
        public IntPtr ConnectionId;
        public int    Status;
        public float  Volume;
        /// <summary>
        /// Holds the int value of RtcConnectionMethod, cast in both directions by the converters.
        /// </summary>
        public int    Method; //ConnectionMethod
        public long   SentBytes;
        public long   ReceivedBytes;
        public float  LiveTimeSeconds;

        public void Dispose()
        {
            // Only a pointer allocated with AllocHGlobal, as from ToNative, should reach this
            // call.
            if(ConnectionId != IntPtr.Zero)
                Marshal.FreeHGlobal(ConnectionId);
        }
    }

    /// <summary>
    /// Holds one AllocHGlobal string pointer so it can be released with a using block.
    /// </summary>
    public class MarshalledUtf8String : IDisposable
    {
        /// <summary>
        /// After Dispose the pointer is freed but still stored here, so it must not be passed on or
        /// disposed again.
        /// </summary>
        public IntPtr Ptr { get; private set; }
        public MarshalledUtf8String(IntPtr ptr)
        {
            Ptr = ptr;
        }
        /// <summary>
        /// A zero pointer, as made for a null string, is skipped.
        /// </summary>
        public void Dispose() 
        {
            if (Ptr != IntPtr.Zero)
                Marshal.FreeHGlobal(Ptr);
        }
    }
    
    /// <summary>
    /// Marshal Helper Class that converts the pointer to object and object to pointer values that can be used with the direct RTC module
    /// </summary>
    public static class MarshalHelpers
    {
        /// <summary>
        /// Converts a pointer to a null-terminated UTF-8 string into a managed string. 
        /// </summary>
        /// <param name="ptr">IntPtr pointer value that needs to be converted to a string </param>
        /// <returns>String value that the pointer points to</returns>
        public static string ToStr(this IntPtr ptr)
        {
            //If the pointer is zero return a null value (nothing)
            if (ptr == IntPtr.Zero)
                return null;

            //Gets the length of the null-terminated string that the ptr points to
            int len = 0;
            while (Marshal.ReadByte(ptr, len) != 0) len++;

            // Create an array from the length of the string
            byte[] buffer = new byte[len];
            //Permits the copy of the specific buffer value that was declared previously
            Marshal.Copy(ptr, buffer, 0, buffer.Length);
            //Returns the buffer value that has been encoded as a UTF8 encoding value from the computer
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Converts the string value into a MarshalledUTF8String value that indicates the information that is returned to the project
        /// </summary>
        /// <param name="str">Json served string that is converted to a marshalled value</param>
        /// <returns>Returns an UTF8 encoded value for the class serializer handler that is in this version</returns>
        public static MarshalledUtf8String ToMarshalledPtr(this string str)
        {
            //Checks if the string is null and no information is present following 
            if (str == null)
                return new MarshalledUtf8String(IntPtr.Zero);

            //Gets the byte value of the string
            byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(str);
            // One extra byte is kept for the terminating zero. For example, "abc" becomes 4 bytes,
            // and "é" takes 2 UTF-8 bytes plus 1, so 3 bytes.
            byte[] nullTerminated = new byte[utf8.Length + 1];
            
            //Gets the copy of the string
            Array.Copy(utf8, nullTerminated, utf8.Length);
            // A new byte array is already zero-filled. This line writes the terminator explicitly
            // so the layout does not depend on that.
            nullTerminated[nullTerminated.Length - 1] = 0;

            //Permits the unmanaged values of the UTF8 type serializable info to be copied through the global memory centric data encoding 
            IntPtr ptr = Marshal.AllocHGlobal(nullTerminated.Length);
            Marshal.Copy(nullTerminated, 0, ptr, nullTerminated.Length);

            // Ownership of the unmanaged copy passes to the returned wrapper.
            return new MarshalledUtf8String(ptr);
        }


        /// <summary>
        /// Makes the pointer to RTC into the string value that is not a convertible marshalled value
        /// </summary>
        /// <param name="str">Json Serializable string</param>
        /// <returns>Pointer to the null-terminated UTF-8 copy of the string in unmanaged memory</returns>
        public static IntPtr ToPtr(this string str)
        {
            // A null string maps to a zero pointer, which the Dispose methods and ToStr treat as
            // absent.
            if (str == null) return IntPtr.Zero;
            
            //Gets the byte format and utf8 version information read in through the project
            byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(str);
            byte[] nullTerminated = new byte[utf8.Length + 1];
            //Copies the string information
            Array.Copy(utf8, nullTerminated, utf8.Length);
            nullTerminated[nullTerminated.Length - 1] = 0;

            //Converts the byte format that is read into the ptr values that this intptr will contain so that memory allocation is structured
            IntPtr ptr = Marshal.AllocHGlobal(nullTerminated.Length);
            Marshal.Copy(nullTerminated, 0, ptr, nullTerminated.Length);
            // The caller owns this AllocHGlobal block and must free it with FreeHGlobal, directly
            // or through a native struct's Dispose.
            return ptr;
        }


    }

    public static class NativeInteropTypeConverters
    {
        /// <summary>
        /// Extension method that is similar to JSON (But in memory centric) conversion to allocated pointer conversions
        /// This method converts our nativeinputsource to a format for the modern rtc system
        /// </summary>
        /// <returns>Returns the RTC Input Source, or null if its id or name is missing</returns>
        public static RtcInputSource FromNative(this RtcInputSourceNative n)
        {
            // Both pointers must be non-zero. A source with only an id or only a name is reported
            // as null, not as a partial object.
            if (n.id == IntPtr.Zero || n.name == IntPtr.Zero)
                return null;

            //Gets the id, name instance of the native pointer object
            return new RtcInputSource
            {
                Id   = MarshalHelpers.ToStr(n.id),
                Name = MarshalHelpers.ToStr(n.name)
            };
        }

        /// <summary>
        /// Extension method that is similar to JSON (But in memory centric) conversion to allocated pointer conversions
        /// This method converts our nativeoutputsink to a format for the modern rtc system
        /// </summary>
        /// <returns>Returns the RTC output sink, or null if its id or name is missing</returns>
        public static RtcOutputSink FromNative(this RtcOutputSinkNative n)
        {
            // The same rule applies as for input sources: a sink is null unless both id and name
            // are present.
            if (n.id == IntPtr.Zero || n.name == IntPtr.Zero)
                return null;

            //Retrieves the id and name variable information as a data stream 
            return new RtcOutputSink
            {
                Id   = MarshalHelpers.ToStr(n.id),
                Name = MarshalHelpers.ToStr(n.name)
            };
        }

        /// <summary>
        /// Converter within the different class libraries that makes the local user reportinfonative into
        /// the information in the style of the new combined object
        /// </summary>
        /// <param name="n">The type of LocalUserReportInfoNative converted into the combined modern format of the type</param>
        public static LocalUserReportInfo FromNative(this LocalUserReportInfoNative n)
        {
            // Any of the three devices may come back null if its native pointers are zero. Volume
            // is always copied.
            return new LocalUserReportInfo
            {
                Volume           = n.Volume,
                CurrentInput     = n.CurrentInput.FromNative(),
                CurrentOutput    = n.CurrentOutput.FromNative(),
                CurrentVideoInput= n.CurrentVideoInput.FromNative()
            };
        }

        /// <summary>
        /// Converter within the different class libraries that makes the remote user reportinfonative into
        /// the information in the style of the new combined object for the remote user report info
        /// </summary>
        /// <param name="n">The type of RemoteUserReportInfoNative converted into the combined modern format of the type</param>
        public static RemoteUserReportInfo FromNative(this RemoteUserReportInfoNative n)
        {
            return new RemoteUserReportInfo
            {
                ConnectionId = n.ConnectionId.ToStr(),
                LiveTimeSeconds = n.LiveTimeSeconds,
                Method       = (RtcConnectionMethod)n.Method,
                ReceivedBytes = n.ReceivedBytes,
                SentBytes        = n.SentBytes,
                Status = (RtcConnectionStatus)n.Status,
                Volume = n.Volume
            };
        }

        /// <summary>
        /// Declares the extension method that converts the (null-based)rtcinputsource into the rtc
        /// native input source
        /// </summary>
        /// <param name="o">The allocation method for the input sources and how they retrieve information through the engine</param>
        /// <returns>Allocated Pointer Memory format for the RTC Input Source for the native converters object</returns>
        public static RtcInputSourceNative ToNative(this RtcInputSource o)
        {
            RtcInputSourceNative n;
            n = new RtcInputSourceNative();
            //Declares the unmanaged and allocated memory objects for the different c# marshalling options that are available
            IntPtr? idPtr = (o == null) ? (default(IntPtr?)) : ((o.Id != null) ? new IntPtr?(MarshalHelpers.ToPtr(o.Id)) : null);
            // The nullable is unwrapped, so "absent" becomes IntPtr.Zero.
            n.id = ((idPtr != null) ? idPtr.GetValueOrDefault() : IntPtr.Zero);
            // Name follows the same rule as Id, each field independently. A source with a name but
            // no id still allocates its name.
            IntPtr? namePtr = (o == null) ? (default(IntPtr?)) : ((o.Name != null) ? new IntPtr?(MarshalHelpers.ToPtr(o.Name)) : null);
            n.name = ((namePtr != null) ? namePtr.GetValueOrDefault() : IntPtr.Zero);
            return n;
        }

        /// <summary>
        /// Extension method that converts the rtcoutputsink into the rtc native output sink
        /// </summary>
        public static RtcOutputSinkNative ToNative(this RtcOutputSink o)
        {
            // Starts all-zero, so a null sink yields zero pointers and nothing to free.
            RtcOutputSinkNative n = default(RtcOutputSinkNative);
            IntPtr? idPtr = (o == null) ? (default(IntPtr?)) : ((o.Id != null) ? new IntPtr?(MarshalHelpers.ToPtr(o.Id)) : null);
            n.id = ((idPtr != null) ? idPtr.GetValueOrDefault() : IntPtr.Zero);
            IntPtr? namePtr = (o == null) ? (default(IntPtr?)) : ((o.Name != null) ? new IntPtr?(MarshalHelpers.ToPtr(o.Name)) : null);
            n.name = ((namePtr != null) ? namePtr.GetValueOrDefault() : IntPtr.Zero);
            return n;
        }

        public static RtcAccessInfoNative ToNative(this  RtcAccessInfo o)
        {
            var n = default(RtcAccessInfoNative);
            // A null access info returns an all-zero struct, which Dispose leaves alone.
            if (o == null) return n;
            
            // Each non-null string gets its own allocation, owned by the returned struct.
            n.channelAuthToken = (o.channelAuthToken != null) ? o.channelAuthToken.ToPtr() : IntPtr.Zero;
            n.liveSwitchApplicationName = (o.liveSwitchApplicationName != null) ? o.liveSwitchApplicationName.ToPtr() : IntPtr.Zero;
            n.liveSwitchEndpoint = (o.liveSwitchEndpoint != null) ? o.liveSwitchEndpoint.ToPtr() : IntPtr.Zero;
            return n;
        }

        public static LocalUserReportInfoNative ToNative(this LocalUserReportInfo o)
        {
            var n = default(LocalUserReportInfoNative);
            // The argument must be non-null because it is dereferenced here.
            n.Volume = o.Volume;
            var currentInput = o.CurrentInput;
            // A null device becomes zero pointers. FromNative then gives null again, and Dispose
            // frees nothing.
            n.CurrentInput = currentInput != null ? currentInput.ToNative() : new RtcInputSourceNative 
            {
                id   = IntPtr.Zero, 
                name = IntPtr.Zero 
            };

            var currentOutput = o.CurrentOutput;
            n.CurrentOutput = currentOutput != null ? currentOutput.ToNative() : new RtcOutputSinkNative
            {
                id = IntPtr.Zero,
                name = IntPtr.Zero
            };

            var currentVideoInput = o.CurrentVideoInput;
            n.CurrentVideoInput = currentVideoInput != null ? currentVideoInput.ToNative() : new RtcInputSourceNative
            {
                id = IntPtr.Zero,
                name = IntPtr.Zero
            };
            
            return n;
        }

        public static RemoteUserReportInfoNative ToNative(this RemoteUserReportInfo o)
        {
            var n = default(RemoteUserReportInfoNative);
            // The argument must be non-null. A null ConnectionId gives a zero pointer, and a
            // non-null one allocates memory that Dispose frees.
            n.ConnectionId = o.ConnectionId.ToPtr();
            n.LiveTimeSeconds = o.LiveTimeSeconds;
            // Enums are stored as their int values to match the native int fields.
            n.Method = (int)o.Method;
            n.ReceivedBytes = o.ReceivedBytes;
            n.SentBytes = o.SentBytes;
            n.Status = (int)o.Status;
            n.Volume = o.Volume;
            return n;
        }
    }

    /// <summary>
    /// Static class that implements the callback functions that this structure needs to report back to the service.
    /// </summary>
    public static class RtcSystemNativeCallbackFunctionProvider
    {
        /// <summary>
        /// This field is static because every native entry point in this class is static. It is the
        /// single route from native callbacks to the app.
        /// </summary>
        private static IRtcSystemCallback internalCb;

        /// <summary>
        /// Set this before Initialize, or callbacks that arrive earlier are dropped.
        /// </summary>
        public static void AssignStaticActualCallback(IRtcSystemCallback cb)
        {
            // Only one callback target may be set at a time, because the native library calls the
            // static methods below rather than an instance. Passing null clears the target, and
            // after that a new target can be assigned. Assigning the same non-null target twice
            // still throws.
            if (internalCb != null && cb != null)
                throw new InvalidOperationException("Cannot have two RtcSystemNative simultaneously; they rely on global state.");

            internalCb = cb;
        }

        /// <summary>
        /// MonoPInvokeCallback marks this static method as callable from native code, so AOT builds
        /// create the reverse-call wrapper. Each method keeps the signature of the delegate named
        /// in its attribute.
        /// </summary>
        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.DebugMessageEventDelegate))]
        public static void DebugMessage(System.IntPtr cat, System.IntPtr msg)
        {
            // When no target is assigned, the callback is dropped. This covers calls that arrive
            // before assignment or after clearing. The strings are copied into managed memory, so
            // the native pointers only need to live for this call.
            internalCb?.DebugMessage(cat.ToStr(), msg.ToStr());
        }
        
        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.FailureEventDelegate))]
        public static void Failure(System.IntPtr loc, System.IntPtr msg)
        {
            internalCb?.Failure(loc.ToStr(), msg.ToStr());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.FailureEventDelegate))]
        public static void RequestRtcAuthorization()
        {
            internalCb?.RequestRtcAuthorization();
        }
        
        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ResponseAudioSourceEnabledEventDelegate))]
        public static void ResponseAudioSourceEnabled(bool succeeded, int id, bool enabled, System.IntPtr msg)
        {
            internalCb?.ResponseAudioSourceEnabled(succeeded, id, enabled, msg.ToStr());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ResponseChangeAudioInputDeviceEventDelegate))]
        public static void ResponseChangeAudioInputDevice(bool succeeded, int id, RtcInputSourceNative device,
            IntPtr msg)
        {
            // The device strings are copied into managed strings, and the native struct is not
            // disposed here. Its pointers come from the native side and are not freed by this
            // code.
            internalCb?.ResponseChangeAudioInputDevice(succeeded, id, device.FromNative(), msg.ToStr());
        }
        
        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ResponseChangeAudioOutputDeviceEventDelegate))]
        public static void ResponseChangeAudioOutputDevice(bool succeeded, int id, RtcOutputSinkNative device,
            IntPtr msg)
        {
            internalCb?.ResponseChangeAudioOutputDevice(succeeded, id, device.FromNative(), msg.ToStr());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ResponseChangeVideoInputDeviceEventDelegate))]
        public static void ResponseChangeVideoInputDevice(bool succeeded, int id, RtcInputSourceNative device, IntPtr msg)
        {
            internalCb?.ResponseChangeVideoInputDevice(succeeded, id, device.FromNative(),
                msg.ToStr());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ResponseAvailableAudioInputsEventDelegate))]
        public static void ResponseAvailableAudioInputs([In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] RtcInputSourceNative[] sources, int count)
        {
            // Entries with a missing id or name become null elements. They are not removed, so the
            // result has the same length as count.
            internalCb?.ResponseAvailableAudioInputs(sources.Select(s => s.FromNative()).ToArray());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ResponseAvailableAudioOutputsEventDelegate))]
        public static void ResponseAvailableAudioOutputs([In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] RtcOutputSinkNative[] sinks, int count)
        {
            internalCb?.ResponseAvailableAudioOutputs(sinks.Select(s => s.FromNative()).ToArray());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ResponseAvailableVideoInputsEventDelegate))]
        public static void ResponseAvailableVideoInputs([In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] RtcInputSourceNative[] sources, int count)
        {
            internalCb?.ResponseAvailableVideoInputs(sources.Select(s => s.FromNative()).ToArray());
        }
        
        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ReportRemoteUserEntryDelegate))]
        public static void ReportRemoteUserEntry(IntPtr id, int rtcMode)
        { 
            internalCb?.ReportRemoteUserEntry(id.ToStr(), (RtcModeEnum)rtcMode);
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ReportRemoteUserExitDelegate))]
        public static void ReportRemoteUserExit(IntPtr id)
        {
            internalCb?.ReportRemoteUserExit(id.ToStr());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ReportLocalStatusEventDelegate))]
        public static void ReportLocalStatus(LocalUserReportInfoNative local)
        {
            internalCb?.ReportLocalStatus(local.FromNative());
        }

        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ReportRemoteStatusEventDelegate))]
        public static void ReportRemoteStatus(RemoteUserReportInfoNative remote)
        {
            internalCb?.ReportRemoteStatus(remote.FromNative());
        }
        
        [MonoPInvokeCallback(typeof(RtcSystemCallbackEvents.ReportVideoStreamImageEventDelegate))]
        public static void ReportVideoStreamImage(IntPtr id, int index, int width, int height, IntPtr data)
        {
            // A frame with a zero or negative width or height is passed on as a 0x0 image with a
            // null data pointer, so consumers never read from data. For example, width 640 and
            // height 0 gives Int2(0,0) and IntPtr.Zero. The data pointer itself is not copied
            // here.
            if (width > 0 && height > 0)
                internalCb?.ReportVideoStreamImage(id.ToStr(), index, new Image2DUnmanaged(new Int2(width, height), data));
            else
                internalCb?.ReportVideoStreamImage(id.ToStr(), index, new Image2DUnmanaged(new Int2(0,0), IntPtr.Zero));
        }
    }
    
    /// <summary>
    /// This is for Native Interop between Unity and Velletra RTC System. It is designed for multi-platform desktop, android, and
    /// IOS.
    /// </summary>
    public class RtcSystemNativeInterop
    {
        /// <summary>
        /// The runtime resolves this base name to the platform's library file name.
        /// </summary>
        public const string RTCNATIVEASSEMBLY = "RtcSystemNative";
        public const string RTCDEVICEID = "NativeTest";
        
        /// <summary>
        /// The structs and pointers passed here are built by ToNative or ToPtr, and their memory
        /// remains this side's to free.
        /// </summary>
        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void Initialize(RtcSystemNativeCallbackInterop cb, int rtcSendMode, int rtcRecvMode,
            RtcInputSourceNative initialAudioSource, RtcOutputSinkNative initialAudioSink, RtcInputSourceNative initialVideoSink, IntPtr fmLicenseKeyString);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void Shutdown();

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void LocalUserEnter(IntPtr localConnectionId, IntPtr localUserId, IntPtr clientId,
            RtcAccessInfoNative rtcAccessInfo, int sendModePermitted, int recvModePermitted);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void UpdatePermittedModes(int sendModePermitted, int recvModePermitted);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void LocalUserExit();

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void SetSelfMuting(bool muteSelf);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void SetInputGain(float gain);
        
        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void ChangeAudioSourceEnabled(bool setEnabled, int requestId);

        /// <summary>
        /// remoteConnectionId is a null-terminated UTF-8 pointer, as produced by ToPtr or
        /// ToMarshalledPtr.
        /// </summary>
        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void SetOutputGain(IntPtr remoteConnectionId, float gain);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void SetReceiveQuality(IntPtr remoteConnectionId, int maxQualityLevel);

        /// <summary>
        /// requestId comes back unchanged in the matching Response callback, so replies can be
        /// matched to requests.
        /// </summary>
        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void ChangeAudioInput(RtcInputSourceNative input, int requestId);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void ChangeAudioOutput(RtcOutputSinkNative output, int requestId);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void ChangeVideoInput(RtcInputSourceNative input, int requestId);

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void RequestAudioInputs();

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void RequestAudioOutputs();

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void RequestVideoInputs();

        /// <summary>
        /// Status results arrive through the ReportLocalStatus and ReportRemoteStatus callbacks.
        /// </summary>
        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void RequestPollStatus();

        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void NotifyVideoStreamImageProcessed(IntPtr connectionId, int frame);
        
        /// <summary>
        /// imageData is read for width by height of image data.
        /// </summary>
        [DllImport(RTCNATIVEASSEMBLY)]
        public static extern void ProvideImageToImageVideoSource(int width, int height, IntPtr imageData);
    }
}
