using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Velletra.SystemProxy;

namespace Velletra.UI.Content
{
	public class PropertyGeneratorEditor : PropertyEditorLine
	{
	
		public void Setup(GeneratorEditingModel generator, Action<bool> alertChange, int depth, PropertySetManager propertyContext)
		{
			// A fresh setting per call, so no generator editor shares its overridden state with
			// another; it starts as not overridden.
			bools["Overridden"] = new Setting<bool>(false);

			// Shares the user-wide setting rather than a copy, so toggling advanced options
			// anywhere updates this editor too.
			bools["ShowingAdvancedOptions"] = UserSettings.Instance.ShowAdvancedPropertyOptions;

			//We are hiding that we have an editor/etc internally... it is all inside the generator model
			Setup(generator, alertChange, depth, new Setting<bool>(false), propertyContext);
		}
	}
}
