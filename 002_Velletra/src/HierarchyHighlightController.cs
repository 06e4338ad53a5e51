/*
 * Manages part highlights across an object hierarchy. Each controller keeps one highlight per
 * source and shows one of them by adding a highlight material to every child renderer, inactive
 * ones included. CurrentDisplayedHighlight gives this controller's own highlight, or else the one
 * displayed by the nearest controller above it; a root controller exposes only its own.
 * ContentPostLoadSetup builds that chain and sets up the parent first.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.ObjectControllers;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using UnityEngine;
using HelperFunctions = Velletra.EngineConnector.HelperFunctions;

public class HierarchyHighlightController : MonoBehaviour, IContentPostLoadSetup
{
	public class HighlightData
	{
		/// <summary>
		/// Set from Time.timeAsDouble when a highlight is added, and passed to the shader as a
		/// float _StartTime.
		/// </summary>
		public double startTime = 0f;
		public PartHighlightDataLive data;
	}

	public IReadonlySetting<HighlightData> CurrentDisplayedHighlight;
	
	private ISetting<HighlightData> myDesiredHighlight = new Setting<HighlightData>();
	/// <summary>
	/// Keyed by source name, so adding a highlight again from the same source replaces the earlier
	/// one.
	/// </summary>
	private Dictionary<string, HighlightData> highlights = new Dictionary<string, HighlightData>();

	private bool setupComplete = false;
	public void SetupAsRoot()
	{
		CurrentDisplayedHighlight = myDesiredHighlight;
	}

	public void ContentPostLoadSetup()
	{
		if (setupComplete)
			return;
		
		// An object with no parent, or with no controller above it, becomes a root.
		var parentObject = gameObject.transform.parent?.gameObject;
		var parentHighlightController = parentObject is null ? null : HelperFunctions.GetComponentInAllParents<HierarchyHighlightController>(parentObject);

		if (parentHighlightController != null)
		{
			var parHighlighter = parentObject is null ? null : HelperFunctions.GetComponentInAllParents<HierarchyHighlightController>(parentObject);
			// Setting up the parent first gives it a CurrentDisplayedHighlight before it is
			// wrapped here. The setupComplete guard stops repeated work.
			parHighlighter.ContentPostLoadSetup();
			var parentHighlight = parHighlighter?.CurrentDisplayedHighlight;
			// This controller's own highlight takes priority. For example, if its own highlight is
			// null and the parent's is red, red is displayed.
			CurrentDisplayedHighlight = new MultiTranslatingSetting<HighlightData, HighlightData, HighlightData>(parentHighlight, myDesiredHighlight, (parHighlight, myHighlight) => myHighlight ?? parHighlight);
		}
		else
		{
			SetupAsRoot();
		}

		setupComplete = true;
	}

	public void AddHighlight(string source, PartHighlightDataLive d)
	{
		var highlight = new HighlightData();
		highlight.startTime = Time.timeAsDouble;
		highlight.data = d;
		highlights[source] = highlight;
		EstablishMyDisplayedHighlight();
	}

	public void RemoveHighlight(string source)
	{
		// Removing a source that is not present changes nothing, but the material is still
		// rebuilt.
		highlights.Remove(source);
		EstablishMyDisplayedHighlight();
	}

	private void EstablishMyDisplayedHighlight()
	{
		// The previous highlight material is stripped from every renderer before a new one is
		// chosen, so at most this controller's current one stays attached.
		Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer rend in rends)
		{
			var mats = rend.sharedMaterials.ToList();
			if (mats.Contains(highlightMat))
			{
				mats.Remove(highlightMat);
			}

			rend.sharedMaterials = mats.ToArray();
		}

		var first = highlights.Values.FirstOrDefault();

		// When no highlights remain, this is null, and the displayed value falls back to the
		// parent's.
		myDesiredHighlight.Value = first;
		if (first != null)
		{
			// A new material is created on each rebuild, and its shader properties are copied from
			// the chosen highlight's data.
			highlightMat = new Material(Shader.Find("Velletra/Highlight"));
			highlightMat.SetColor("_Color", first.data.PrimaryColor.ToColor());
			highlightMat.SetColor("_EdgeColor", first.data.SecondaryColor.ToColor());
			highlightMat.SetFloat("_Coverage", first.data.Coverage);
			highlightMat.SetFloat("_Spacing", first.data.Spread);
			highlightMat.SetFloat("_Speed", first.data.Speed);
			highlightMat.SetFloat("_Edging", first.data.Edging);
			highlightMat.SetFloat("_StartTime", (float)first.startTime);
			highlightMat.SetFloat("_RiseTime", first.data.RiseTime);
			highlightMat.SetFloat("_HoldTime", first.data.HoldTime);
			highlightMat.SetFloat("_FallTime", first.data.FallTime);

			Renderer[] highlightRends = gameObject.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer rend in highlightRends)
			{
				var mats = rend.sharedMaterials.ToList();
				mats.Add(highlightMat);
				rend.sharedMaterials = mats.ToArray();
			}
		}
	}

	/// <summary>
	/// Tracks the material last appended, so the next rebuild can find it and remove it.
	/// </summary>
	Material highlightMat;

	public void Shutdown()
	{
	}
}
