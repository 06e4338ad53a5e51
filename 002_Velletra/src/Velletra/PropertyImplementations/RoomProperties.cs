/*
 * Maps a room's environment and post-processing properties onto Unity rendering state. Setup
 * defines each room property with a default value and metadata, then binds a setter that writes
 * the value into RenderSettings, the current skybox material, the height fog component or each
 * CameraPostProcessingSettingsSwitcher in allPostProcessingManagers. The skybox link property
 * drives a LinkTargetAssetManager. That manager reports load progress to a dialog and hands the
 * loaded texture to SetSkyboxToTex, which builds a new material and copies the current fog, tint,
 * rotation and exposure values onto it. The setupDone flag holds back environment controller calls
 * (reflection probes, environment lighting, skybox assignment) until Setup has passed the point
 * where it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Assets.Scripts;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using static Velletra.UI.Content.ScreenUi_Dialogs;

namespace Velletra.PropertyImplementations
{
	/// <summary>
	/// Setup must run before any fog or skybox setter that reads fogState, fogDensity, fogColor or
	/// the skybox handles, because those fields stay null until Setup assigns them.
	/// </summary>
	public class RoomProperties : APropertyBoundComponent
	{

		/// <summary>
		/// Every post-processing setter writes to each entry here. On Android and iOS Setup adds
		/// nothing, so those setters change nothing unless entries are added through this public
		/// field.
		/// </summary>
		public List<CameraPostProcessingSettingsSwitcher> allPostProcessingManagers = new();
		/// <summary>
		/// Skybox material built by SetSkyboxToTex or SetSkyboxToDefault. It is null until one of
		/// them runs, so setters using mat?. then change only RenderSettings, and the stored values
		/// reach the material later through UpdateNewMatWithExistingProps.
		/// </summary>
		private Material mat;
		/// <summary>
		/// Set by hasSun when it finds a directional light; left as it was when none is found.
		/// </summary>
		private Light sun;
		/// <summary>
		/// Label shown in the environment load dialog next to envProgress.
		/// </summary>
		private ISetting<string> envMode = new Setting<string>("Loading Environment:");
		/// <summary>
		/// Reset to 0 for each new load in BindToProgressStatus, then updated from the loader's
		/// overall progress on the main thread.
		/// </summary>
		private ISetting<float> envProgress = new Setting<float>(0);

		/// <summary>
		/// Handles read by the fog and skybox setters and by UpdateNewMatWithExistingProps, so that
		/// one setter can use the current value of another property.
		/// </summary>
		private IBooleanProperty fogState;
		private IColorProperty fogColor;
		private IScalarProperty fogDensity;
		private IColorProperty skyboxTint;
		private IScalarProperty skyboxIntensity;
		private IScalarProperty skyboxRotation;

		/// <summary>
		/// Height fog component written directly by the height, noise and directional fog setters;
		/// it must be assigned before any of them runs.
		/// </summary>
		private AtmosphericHeightFog.HeightFogGlobal fog;
		private VolumeProfile vp;

		private IScalarProperty avatarDistanceMult;
	
		/// <summary>
		/// Gates the environment controller calls in the setters. Callbacks that run before it is
		/// set still update RenderSettings and the material, but they queue no probe update,
		/// refresh no lighting and assign no skybox.
		/// </summary>
		bool setupDone = false;
		/// <summary>
		/// Most properties follow the same two steps: Define with a default and metadata, then Get
		/// by the same name and Bind a setter. Each returned handle is passed to Reg.
		/// avatarDistanceMult is defined but has no setter bound.
		/// </summary>
		public override void Setup(PropertySetManager container)
		{
			// These Get calls come before the Define calls below for the same names, so the
			// handles are fetched before this component gives those properties their defaults.
			fogState        = container.GetBooleanProperty("fog");
			fogDensity      = container.GetScalarProperty("fogDensity");
			fogColor   = container.GetColorProperty("fogColor");
			skyboxTint      = container.GetColorProperty("skyboxTint");
			skyboxIntensity = container.GetScalarProperty("skyboxIntensity");
			skyboxRotation  = container.GetScalarProperty("skyboxRotation");
			
			// The spectator main camera's switcher is registered only off Android and iOS.
			if(!DeviceInfo.Info.IsAndroid() && !DeviceInfo.Info.IsiOS())
				allPostProcessingManagers.Add(Singletons.DeviceInitManager().Device.Spectator.mainCamera.GetComponent<CameraPostProcessingSettingsSwitcher>());

			//Fog
			//Bind fog state.
			Reg(container.DefineBooleanProperty("fog", false, RoomPropertyDefs.Room_Fog_Meta)); //Assign a value
			// SetFogState reads fogDensity and fogColor when fog is on, so both handles must
			// already be assigned by the lines above.
			Reg(container.GetBooleanProperty("fog").Bind(SetFogState)); //Bind Value
			//Fog color
			Reg(container.DefineColorProperty("fogColor", new Color4F(1,1,1,1), RoomPropertyDefs.Room_Fog_Color_Primary_Meta)); //Assign a value
			Reg(container.GetColorProperty("fogColor").Bind(SetFogPrimaryColor));
			//Fog density
			Reg(container.DefineScalarProperty("fogDensity", 1, RoomPropertyDefs.Room_Fog_Density_Meta));
			// Set before fogDensity and every later property is bound, so callbacks from this
			// point on may call the environment controller, while the fog state and fog colour
			// bindings above come before it.
			setupDone = true;
			Reg(container.GetScalarProperty("fogDensity").Bind(SetFogDensity));
			//Bloom
			Reg(container.DefineBooleanProperty("bloomState", false, RoomPropertyDefs.Room_Bloom_State_Meta));
			Reg(container.GetBooleanProperty("bloomState").Bind(SetBloomState));
			Reg(container.DefineScalarProperty("bloomIntensity", 2.2f, RoomPropertyDefs.Room_Bloom_Intensity_Meta));
			Reg(container.GetScalarProperty("bloomIntensity").Bind(SetBloomIntensity));
			Reg(container.DefineScalarProperty("bloomThreshold", 1f, RoomPropertyDefs.Room_Bloom_Threshold_Meta));
			Reg(container.GetScalarProperty("bloomThreshold").Bind(SetBloomThreshold));
			Reg(container.DefineColorProperty("bloomTint", new Color4F(1,1,1,1), RoomPropertyDefs.Room_Bloom_Tint_Meta));
			Reg(container.GetColorProperty("bloomTint").Bind(SetBloomTint));
			
			//Color Adjust
			Reg(container.DefineBooleanProperty("colAdjState", false,  RoomPropertyDefs.Room_Post_ColorAdjState_Meta));
			Reg(container.GetBooleanProperty("colAdjState").Bind(SetColorAdjState));
			Reg(container.DefineScalarProperty("postExposure", 0, RoomPropertyDefs.Room_Post_Exposure_Meta));
			Reg(container.GetScalarProperty("postExposure").Bind(SetPostExposure));
			Reg(container.DefineScalarProperty("postContrast", 0, RoomPropertyDefs.Room_Contrast_Meta));
			Reg(container.GetScalarProperty("postContrast").Bind(SetContrast));
			Reg(container.DefineScalarProperty("hueShift", 0, RoomPropertyDefs.Room_Hue_Shift_Meta));
			Reg(container.GetScalarProperty("hueShift").Bind(SetHueShift));
			Reg(container.DefineScalarProperty("colorSaturation", 0,  RoomPropertyDefs.Room_Color_Saturation_Meta));
			Reg(container.GetScalarProperty("colorSaturation").Bind(SetSaturation));
			Reg(container.DefineColorProperty("colorFilter", new Color4F(1,1,1,1), RoomPropertyDefs.Room_Color_Filter_Meta));
			Reg(container.GetColorProperty("colorFilter").Bind(SetColorFilter));
			
			//DoF
			Reg(container.DefineBooleanProperty("depthOfField", false, RoomPropertyDefs.Room_Dof_Meta));
			Reg(container.GetBooleanProperty("depthOfField").Bind(SetDepthOfField));
			Reg(container.DefineScalarProperty("focusDistance", 1, RoomPropertyDefs.Room_Dof_Focus_Distance_Meta));
			Reg(container.GetScalarProperty("focusDistance").Bind(SetFocusDistance));
			Reg(container.DefineScalarProperty("focalLength", 1, RoomPropertyDefs.Room_Dof_Focal_Length_Meta));
			Reg(container.GetScalarProperty("focalLength").Bind(SetFocalLength));
			Reg(container.DefineScalarProperty("dofAperture", 1, RoomPropertyDefs.Room_Dof_Aperture_Meta));
			Reg(container.GetScalarProperty("dofAperture").Bind(SetDofAperture));
			Reg(container.DefineScalarProperty("dofBladeCount", 1, RoomPropertyDefs.Room_Dof_Blade_Count_Meta));
			// SetDofBladeCount truncates this value to an int, so the default of 1 becomes a blade
			// count of 1.
			Reg(container.GetScalarProperty("dofBladeCount").Bind(SetDofBladeCount));
			Reg(container.DefineScalarProperty("dofBladeCurvature", 1, RoomPropertyDefs.Room_Dof_Blade_Curvature_Meta));
			Reg(container.GetScalarProperty("dofBladeCurvature").Bind(SetDofBladeCurvature));
			Reg(container.DefineScalarProperty("dofBladeRotation", 1, RoomPropertyDefs.Room_Dof_Blade_Rotation_Meta));
			Reg(container.GetScalarProperty("dofBladeRotation").Bind(SetDofBladeRotation));

			//Tone Mapping
			Reg(container.DefineBooleanProperty("toneMappingState", false, RoomPropertyDefs.Room_Tonemapping_State_Meta));
			Reg(container.GetBooleanProperty("toneMappingState").Bind(SetToneMapping));
			
			//White Balance
			Reg(container.DefineBooleanProperty("whiteBalanceState", false, RoomPropertyDefs.Room_Post_White_Balance_State_Meta));
			Reg(container.GetBooleanProperty("whiteBalanceState").Bind(SetWhiteBalanceState));
			Reg(container.DefineScalarProperty("postWhiteBalanceTemperature", 0, RoomPropertyDefs.Room_Post_White_Balance_Temperature_Meta));
			Reg(container.GetScalarProperty("postWhiteBalanceTemperature").Bind(SetWhiteBalanceTemperature));
			Reg(container.DefineScalarProperty("postWhiteBalanceTint", 0, RoomPropertyDefs.Room_Post_White_Balance_Tint_Meta));
			Reg(container.GetScalarProperty("postWhiteBalanceTint").Bind(SetWhiteBalanceTint));

			//Spit Toning
			Reg(container.DefineBooleanProperty("splitToningState", false, RoomPropertyDefs.Room_Post_Split_Toning_State_Meta));
			Reg(container.GetBooleanProperty("splitToningState").Bind(SetSplitToneState));
			Reg(container.DefineColorProperty("postSplitToningShadowsColor", new Color4F(1,1,1,1f), RoomPropertyDefs.Room_Post_Split_Toning_Shadows_Meta));
			Reg(container.GetColorProperty("postSplitToningShadowsColor").Bind(SetSplitToneShadowColor));
			Reg(container.DefineColorProperty("postSplitToningHighlightColor", new Color4F(1,1,1,1f), RoomPropertyDefs.Room_Post_Split_Toning_Highlight_Meta));
			Reg(container.GetColorProperty("postSplitToningHighlightColor").Bind(SetSplitHighLightColor));
			Reg(container.DefineScalarProperty("postSplitToningBalance", 0, RoomPropertyDefs.Room_Post_Split_Toning_Balance_Meta));
			Reg(container.GetScalarProperty("postSplitToningBalance").Bind(SetSplitToneBalance));

			//Skybox stuff
			Reg(container.DefineLinkProperty("skybox", PropertyId.Empty, RoomPropertyDefs.Room_Skybox_Meta));
			// Each change of the linked id replaces the loader in UpdateSkyboxSource, which in
			// turn feeds SetSkyboxToTex and the progress dialog.
			Reg(container.GetLinkProperty("skybox").Bind(UpdateSkyboxSource));
			Reg(container.DefineScalarProperty("skyboxIntensity", 1, RoomPropertyDefs.Room_SkyboxIntensity_Meta));
			Reg(container.GetScalarProperty("skyboxIntensity").Bind(SetSkyboxIntensity));
			Reg(container.DefineScalarProperty("skyboxRotation", 0, RoomPropertyDefs.Room_SkyboxRotation_Meta));
			Reg(container.GetScalarProperty("skyboxRotation").Bind(SetSkyboxRotation));
			Reg(container.DefineColorProperty("skyboxTint", Color4F.White, RoomPropertyDefs.Room_SkyboxTint_Meta));
			Reg(container.GetColorProperty("skyboxTint").Bind(SetSkyboxTint));
			
			
			// Defined with a default of 1 and kept in avatarDistanceMult as a handle.
			Reg(container.DefineScalarProperty("avatarDistanceMult", 1, RoomPropertyDefs.Avatar_VisibilityDistanceMultiplier_Meta));
			avatarDistanceMult = container.GetScalarProperty("avatarDistanceMult");
		}

		/// <summary>
		/// After writing _Tint it queues a reflection probe update and refreshes environment
		/// lighting once setupDone is set. With no material yet, only those controller calls
		/// happen, and the tint reaches the next material through UpdateNewMatWithExistingProps.
		/// </summary>
		private void SetSkyboxTint(Color4F color)
		{
			mat?.SetColor("_Tint", color.ToColor());
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
				Singletons.EnvironmentController().UpdateEnvironmentLighting();
			}
		}

	  
		/// <summary>
		/// SetFogStart, SetFogEnd and SetFogBottom write only to the current material. They do
		/// nothing while mat is null, and UpdateNewMatWithExistingProps does not copy these values
		/// onto a newly built material.
		/// </summary>
		private void SetFogStart(double d)
		{
			if (mat != null)
			{
				mat.SetFloat("_FogStart", (float)d);
			}
		}

		private void SetFogEnd(double d)
		{
			if (mat != null)
			{
				mat.SetFloat("_FogEnd", (float)d);
			}
		}

		/// <summary>
		/// The material takes a float flag, so true becomes 1 and false becomes 0.
		/// </summary>
		private void SetFogBottom(bool state)
		{
			if (mat != null)
			{
				mat.SetFloat("_FogBottom", state ? 1f : 0f);
			}
		}

		/// <summary>
		/// Unity fog and the skybox material fog use different scales. With fog on and fogDensity
		/// at 1, RenderSettings.fogDensity becomes 0.1 while the material's _FogDensity gets 1.
		/// With fog off both are zeroed, and the stored density is kept for the next time fog is
		/// turned on.
		/// </summary>
		private void SetFogState(bool state)
		{
			if (!state)
			{
				RenderSettings.fogDensity = 0;
				mat?.SetFloat("_FogDensity", 0f);
			}
			else
			{
				// Reads the stored density rather than taking a parameter, so turning fog on
				// restores whatever density was set while it was off.
				var den = (float)fogDensity.ValueOrThrow();
				RenderSettings.fogDensity = den/ 10.0f;
				mat?.SetFloat("_FogDensity", den);
				mat?.SetColor("_FogCol", fogColor.ValueOrThrow().ToColor());
			}

			RenderSettings.fog = state;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		/// <summary>
		/// Ignored while fog is off; the new value stays in the property and is applied by
		/// SetFogState when fog is enabled. Uses the same divide-by-10 scale for Unity fog, so a
		/// density of 3 gives RenderSettings.fogDensity 0.3.
		/// </summary>
		private void SetFogDensity(double density)
		{
			if (!fogState.ValueOrThrow()) return;
			var den = (float)density;
			RenderSettings.fogDensity = den/ 10.0f;
			mat?.SetFloat("_FogDensity", den);
			mat?.SetColor("_FogCol", fogColor.ValueOrThrow().ToColor());
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		/// <summary>
		/// Unlike density, the colour is applied to RenderSettings whether or not fog is on.
		/// </summary>
		private void SetFogPrimaryColor(Color4F color)
		{
			RenderSettings.fogColor = color.ToColor();
			mat?.SetColor("_FogCol", color.ToColor());
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		/// <summary>
		/// The noise setters here and below write to the fog component without queuing a reflection
		/// probe update, unlike the other fog setters.
		/// </summary>
		private void SetFogNoiseScale(double obj)
		{
			fog.noiseScale = (float)obj;
		}

		private void SetFogOffset(double obj)
		{
			fog.skyboxFogOffset = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		/// <summary>
		/// Writes the same fogHeightStart field as SetFogHeightStart.
		/// </summary>
		private void SetFogHeight(double obj)
		{
			fog.fogHeightStart = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		private void SetFogFalloff(double obj)
		{
			fog.fogDistanceFalloff = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		private void SetFogFill(double obj)
		{
			fog.skyboxFogFill = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}


		private void SetFogSecondaryColor(Color4F obj)
		{
			fog.fogColorEnd = obj.ToColor();
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		private void SetFogLightFalloff(double obj)
		{
			fog.directionalFalloff = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		private void SetFogLightDensity(double obj)
		{
			fog.directionalIntensity = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		private void SetFogLightColor(Color4F color4F)
		{
			fog.directionalColor = color4F.ToColor();
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		/// <summary>
		/// Only x, y and z are used; the fourth component of the Float4 is dropped.
		/// </summary>
		private void SetFogNoiseSpeed(Float4 s)
		{
			fog.noiseSpeed = new Vector3(s.x, s.y, s.z);
		}

		private void SetFogNoiseDistance(double obj)
		{
			fog.noiseDistanceEnd = (float)obj;
		}

		private void SetFogNoiseIntensity(double obj)
		{
			fog.noiseIntensity = (float)obj;
		}


		private void SetFogHeightStart(double obj)
		{
			fog.fogHeightStart = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		/// <summary>
		/// Queues the probe update before writing fogHeightEnd, the reverse of the other fog
		/// setters.
		/// </summary>
		private void SetFogHeightEnd(double obj)
		{
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}

			fog.fogHeightEnd = (float)obj;
		}

		private void SetFogHeightFalloff(double obj)
		{
			fog.fogHeightFalloff = (float)obj;
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
			}
		}

		/// <summary>
		/// One value drives both the scene's ambient intensity and the skybox material's _Exposure.
		/// For example, 1.5 sets both to 1.5 and then refreshes probes and lighting.
		/// </summary>
		private void SetSkyboxIntensity(double intensity)
		{
			RenderSettings.ambientIntensity = (float)intensity;
			mat?.SetFloat("_Exposure", (float)intensity);
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
				Singletons.EnvironmentController().UpdateEnvironmentLighting();
			}
		}

		/// <summary>
		/// Rotation changes how the sky material is sampled, so it refreshes probes and environment
		/// lighting like tint and intensity.
		/// </summary>
		private void SetSkyboxRotation(double obj)
		{
			mat?.SetFloat("_Rotation", (float)obj);
			if (setupDone)
			{
				Singletons.EnvironmentController().QueueUpdateReflectionProbes();
				Singletons.EnvironmentController().UpdateEnvironmentLighting();
			}
		}

		/// <summary>
		/// A null texture falls back to the default skybox. Otherwise a new material is made from
		/// the template, and the texture's UV rect size becomes the scale: a texture using half the
		/// width and all the height of its atlas gives _XScale 0.5 and _YScale 1. Current property
		/// values are copied onto the material before it is assigned, so the new sky keeps the
		/// existing tint, rotation, exposure and fog.
		/// </summary>
		private void SetSkyboxToTex(TextureWithUVs tex)
		{
			if (tex == null)
			{
				SetSkyboxToDefault();
				return;
			}

			mat = new Material(Singletons.WellKnownAssets().SkyboxMatTemplate);
			mat.SetTexture("_Tex", tex.Texture);
			mat.SetFloat("_XScale", tex.UVRect.width);
			mat.SetFloat("_YScale", tex.UVRect.height);
			UpdateNewMatWithExistingProps();
			if (setupDone)
			{
				Singletons.EnvironmentController().AssignSkybox(mat);
				Singletons.EnvironmentController().UpdateEnvironmentLighting();
			}
		}

		/// <summary>
		/// Instantiates a copy of the default skybox so the property writes that follow change the
		/// copy, not the shared asset.
		/// </summary>
		private void SetSkyboxToDefault()
		{
			mat = Instantiate(Singletons.WellKnownAssets().DefaultRoomSkybox);
			UpdateNewMatWithExistingProps();
			if (setupDone)
			{
				Singletons.EnvironmentController().AssignSkybox(mat);
				Singletons.EnvironmentController().UpdateEnvironmentLighting();
			}
		}

		private void SetAoRadius(double d)
		{
			if(vp == null) return;
		}
		
		private void SetAoSamples(double d)
		{
		}
		
		private void SetAoDirectLightIntensity(double d)
		{
			
		}
		
		private void SetAoIntensity(double d)
		{
			
		}
		
		private void SetAoState(bool d)
		{

		}
		
		
		
		/// <summary>
		/// Each post-processing setter from here on applies the same value to every switcher in
		/// allPostProcessingManagers.
		/// </summary>
		private void SetToneMapping(bool state)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.tonemapping.active = state;
			}
		}

		private void SetDepthOfField(bool state)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.depthOfField.active = state;
			}
		}

		private void SetDofBladeCount(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				// The double is truncated toward zero, so 5.9 becomes 5 blades.
				manager.depthOfField.bladeCount.value = (int)obj;
			}
		}

		private void SetFocusDistance(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.depthOfField.focusDistance.value = (float)obj;
			}
		}

		private void SetFocalLength(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.depthOfField.focalLength.value = (float)obj;
			}
		}

		private void SetDofBladeCurvature(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.depthOfField.bladeCurvature.value = (float)obj;
			}
		}

		private void SetDofAperture(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.depthOfField.aperture.value = (float)obj;
			}
		}

		private void SetDofBladeRotation(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.depthOfField.bladeRotation.value = (float)obj;
			}
		}

		private void SetWhiteBalanceState(bool state)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.WhiteBalance.active = state;
			}
		}

		private void SetWhiteBalanceTemperature(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.WhiteBalance.temperature.value = (float)obj;
			}
		}

		private void SetWhiteBalanceTint(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.WhiteBalance.tint.value = (float)obj;
			}
		}

		private void SetSplitToneState(bool state)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.splitToning.active = state;
			}
		}

		private void SetSplitToneBalance(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.splitToning.balance.value = (float)obj;
			}
		}

		private void SetSplitHighLightColor(Color4F color)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.splitToning.highlights.value = color.ToColor();
			}
		}

		private void SetSplitToneShadowColor(Color4F color)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.splitToning.shadows.value = color.ToColor();
			}
		}

		private void SetColorAdjState(bool state)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.colorAdjustments.active = state;
			}
		}

		private void SetPostExposure(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.colorAdjustments.postExposure.value = (float)obj;
			}
		}

		private void SetContrast(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.colorAdjustments.contrast.value = (float)obj;
			}
		}

		private void SetHueShift(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.colorAdjustments.hueShift.value = (float)obj;
			}
		}

		private void SetSaturation(double obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.colorAdjustments.saturation.value = (float)obj;
			}
		}

		private void SetColorFilter(Color4F color)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.colorAdjustments.colorFilter.value = color.ToColor();
			}
		}

		private void SetBloomIntensity(double d)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.bloom.intensity.value = (float)d;
			}
		}

		private void SetBloomTint(Color4F color4F)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.bloom.tint.value = color4F.ToColor();
			}
		}

		/// <summary>
		/// Same pattern as the other bloom setters, applied to the scatter parameter.
		/// </summary>
		private void SetBloomScatter(double d)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.bloom.scatter.value = (float)d;
			}
		}

		private void SetBloomThreshold(double d)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.bloom.threshold.value = (float)d;
			}
		}

		private void SetBloomState(bool obj)
		{
			foreach (CameraPostProcessingSettingsSwitcher manager in allPostProcessingManagers)
			{
				manager.bloom.active = obj;
			}
		}

		/// <summary>
		/// Returns true at the first directional light in the search result and caches it in sun.
		/// An empty result returns false and leaves sun unchanged. Which light is picked depends on
		/// the order FindObjectsOfType returns.
		/// </summary>
		public bool hasSun()
		{
			var lightSources = FindObjectsOfType<Light>();
			if (lightSources == null) return false;
			foreach (var l in lightSources)
			{
				if (l.type == LightType.Directional)
				{
					sun = l;
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Disposes the current loader before creating one for the new id. The new loader gets
		/// SetSkyboxToTex for the loaded texture and BindToProgressStatus for load progress.
		/// </summary>
		public async void UpdateSkyboxSource(Comm.Prop.PropertyId propId)
		{
			linkStateManager?.Dispose();
			linkStateManager = new(propId, Singletons.SessionController().RoomSystem.PropertiesRoot, false, SetSkyboxToTex,
				BindToProgressStatus);
		}
		/// <summary>
		/// Disposes the skybox loader before handing off to the base shutdown.
		/// </summary>
		public override void Shutdown()
		{
			linkStateManager?.Dispose();
			base.Shutdown();
		}

		IDisposable overallProgressBnd;
		/// <summary>
		/// Registers the progress with the room loading data under "skybox" on every call,
		/// including null and screenless devices. Only devices with a screen go on to drive the
		/// dialog.
		/// </summary>
		void BindToProgressStatus(IProgressStatusView prog)
		{
			Singletons.GlobalDataContainer().Get<RoomLoadingData>().TrackLoad("skybox", prog);
			if (!DeviceInfo.Info.HasScreen) return;

			overallProgressBnd?.Dispose();
			// Drops the previous progress binding and dialog so that a new load starts a fresh
			// dialog. A null progress ends here and leaves no dialog open.
			Dialogs.CloseDialogById("envProgress"); //Clear any leftover dialogs (we only have one at a time in this category)
			if (prog == null) return;

			// Progress values are pushed into envProgress on the main thread, and the dialog reads
			// envProgress and envMode. Resetting to 0 after binding starts each new dialog from
			// zero.
			overallProgressBnd = prog.OverallProgressSetting().BindMainThread(p =>
			{
				envProgress.Value = p;
			}, "BindToProgressStatus");
			envProgress.Value = 0f;
			DialogHelper.CreateFor.Screen.EnvironmentLoadProgress("envProgress", envMode, envProgress, CanvasContainers.ContainerEnum.TopLeft);
		}

		/// <summary>
		/// Loader for the current skybox link; replaced on each UpdateSkyboxSource call and
		/// disposed in Shutdown.
		/// </summary>
		LinkTargetAssetManager<TextureWithUVs> linkStateManager;

		/// <summary>
		/// Copies current property values onto a newly built skybox material, which otherwise keeps
		/// its template defaults. Both skybox builders call it before assigning the material.
		/// </summary>
		void UpdateNewMatWithExistingProps()
		{
			// Reads current values directly instead of calling the setters, so no RenderSettings
			// change or controller call happens here. The fog branch matches the material part of
			// SetFogState.
			if (!fogState.Current.Value.Value)
			{
				mat?.SetFloat("_FogDensity", 0f);
			}
			else
			{
				var den = (float)fogDensity.Current.Value.Value;
				mat?.SetFloat("_FogDensity", den);
				mat?.SetColor("_FogCol", fogColor.Current.Value.Value.ToColor());
			}
			mat?.SetColor("_Tint", skyboxTint.Current.Value.Value.ToColor());
			mat?.SetFloat("_Rotation", (float)skyboxRotation.Current.Value.Value);
			mat?.SetFloat("_Exposure", (float)skyboxIntensity.Current.Value.Value);
		}
	}
}
