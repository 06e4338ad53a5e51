/*
 * Loads a script's text from a data stream and runs it through a LiveScriptController on the same
 * game object. SetupContent reads either a plain UTF-8 text stream or, when the file name ends in
 * "hs", a zip package whose package.json names the entry file in its "main" field. Activate and
 * Deactivate toggle the active flag. Starting needs loaded, non-blank text, and a setup made while
 * active restarts the script with the new text.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Assets.Scripts;
using Assets.Scripts.BoardType;
using Assets.Scripts.HoloScript;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ScriptObjectController : MonoBehaviour
{
	private string loadedScriptText = "";
	private bool active = false;
	private Velletra.Comm.Comm.NotifyApi.NotifyScriptMetadata scriptMetadata;
	private Velletra.Comm.Comm.NotifyApi.INotifyDataObject scriptObjectData;
	private PropertySetManager propContainer;
	
	public async Task SetupContent(Stream dataStream, long streamLen, Velletra.Comm.Comm.NotifyApi.INotifyDataObject scriptObData, Velletra.Comm.Comm.NotifyApi.NotifyScriptMetadata meta, PropertySetManager propContainer, IProcessFeedback pf)
	{
		scriptObjectData = scriptObData;
		scriptMetadata = meta;
		this.propContainer = propContainer;

		pf?.CancelToken.ThrowIfCancellationRequested();

		using var filedlsScript = pf?.Progress.Push(new ProgressStep("Load Script", "Setting up Script Object", new(0.5f, 1.0f)));
		using MemoryStream ms = await dataStream.GetStreamAsMemoryStreamAsyncOfLength(streamLen, pf);
		ms.Seek(0, SeekOrigin.Begin);

		// The null-conditional chain sends a missing data object or file name to the plain-text
		// branch.
		if (scriptObjectData?.Filename?.EndsWith("hs") == true)
		{
			// zip file
			Dictionary<string, MemoryStream> data = new();
			ZipHelper.UnZipToMemory(ms, data, false);

			// Each early return below keeps the previous script text and skips the restart at the
			// end.
			if (!data.ContainsKey("package.json"))
			{
				pf?.Messages.Info("Holoscript hs package contains no package.json and will not be loaded.");
				return;
			}

			// Rewinds the entry so its text is read from the start.
			data["package.json"].Seek(0, SeekOrigin.Begin);

			// The trailing true leaves the entry stream open, and the true before the buffer size
			// lets a byte order mark override UTF-8.
			var p = JObject.Parse(await new StreamReader(data["package.json"], Encoding.UTF8, true, 1024, true).ReadToEndAsync());

			if (!p.TryGetValue("main", out var v) || v.Type != JTokenType.String)
			{
				pf?.Messages.Info("Holoscript hs package package.json contains no string-valued 'main' field and will not be loaded.");
				return;
			}

			string main = p.Value<string>("main");
			
			if (!data.ContainsKey(main))
			{
				pf?.Messages.Info($"Holoscript hs package main entrypoint '{main}' not found in package. Script will not be loaded.");
				return;
			}
			
			data[main].Seek(0, SeekOrigin.Begin);
			
			string st = await new StreamReader(data[main], Encoding.UTF8, true, 1024, true).ReadToEndAsync();

			loadedScriptText = st;
			data = null; //dealloc everything.
		}
		else
		{
			string script = await new StreamReader(ms, Encoding.UTF8, true, 1024, true).ReadToEndAsync();

			loadedScriptText = script;
		}

		if (active)
		{
			StopScript();
			StartScript();
		}
	}

	public void Activate()
	{
		// A second Activate is ignored. With blank text the flag is still set, so a later
		// SetupContent takes the restart path and starts the script.
		if (active) return;

		active = true;

		if (string.IsNullOrWhiteSpace(loadedScriptText)) return;

		StartScript();
	}

	public void Deactivate()
	{
		if (!active) return;

		active = false;

		StopScript();
	}

	private void StartScript()
	{
		try
		{
			// Reuses a controller still attached, shutting it down first, or adds one. Any
			// exception from setup is logged as a warning rather than thrown.
			var existingController = gameObject.GetComponent<LiveScriptController>();

			if (existingController != null)
				existingController.Shutdown();
			else
				existingController = gameObject.AddComponent<LiveScriptController>();
			
			existingController.Setup(propContainer.AbsoluteId.ToEncodedString(), Singletons.SessionController().RoomSystem, propContainer, scriptMetadata, loadedScriptText);
		}
		catch (System.Exception e)
		{
			DebugOutput.Warning($"Error while loading script-object:\n{e}");		
		}		
	}

	private void StopScript()
	{
		var c = gameObject.GetComponent<LiveScriptController>();

		if (c != null)
		{
			c.Shutdown();
			//Imperative: destroy. At once, so that a StartScript in the same frame adds a fresh
			// controller rather than restarting this one, which would then be removed while its new
			// script runs on out of reach.
			DestroyImmediate(c);
		}
	}

	/// <summary>
	/// Shuts down and removes the running script controller when this object goes away.
	/// </summary>
	public void OnDestroy()
	{
		StopScript();
	}
}
