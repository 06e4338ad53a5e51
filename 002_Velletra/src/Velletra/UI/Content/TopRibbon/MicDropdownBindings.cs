/*
 * Builds the audio device dropdowns: microphone inputs always, and outputs only when the device
 * supports output switching. Each list starts with a "Use Default" entry. The rest is rebuilt from
 * the RTC context's device lists whenever a fetch returns a list that differs from the previous
 * one. An entry's highlight comes from comparing the persisted selection setting with the device's
 * JSON form, and picking the entry writes that JSON back. Dispose raises a flag that stops further
 * fetches. SelectableDeviceDropdownOption hands each entry's data to the built row's
 * TopRibbonSelectableDeviceEntry.
 */
using System;
using System.Linq;
using System.Text.Json;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using UnityEngine;


namespace Velletra.UI.Content.TopRibbon
{
  public class MicDropdownBindings : MenuBindingsAttachment, IDisposable
  {
    private NotifyList<SelectableDeviceData> micOptions;
    private NotifyList<SelectableDeviceData> audioOutOptions;

    private void Awake()
    {
      micOptions = new NotifyList<SelectableDeviceData>();
      // The menu's "MicOptions" list is the translated view of micOptions, so clearing or adding
      // device data reshapes the dropdown rows.
      elementLists["MicOptions"] = micOptions.Translating(device => new SelectableDeviceDropdownOption(device)).Result;

      audioOutOptions = new NotifyList<SelectableDeviceData>();
      elementLists["AudioOutOptions"] = audioOutOptions.Translating(device => new SelectableDeviceDropdownOption(device)).Result;
      // This value is fixed at creation; when it is false, the output list is never filled.
      bools["CanChangeOutputs"] = new Setting<bool>(DeviceInfo.Info.HasAudioOutputSwitching);

      // The default entry is added before the asynchronous fetch, so the dropdown shows it before
      // any device list arrives.
      AddDefaultMicOption();
      UpdateMicOptions();

      if (DeviceInfo.Info.HasAudioOutputSwitching)
      {
        AddDefaultOutOption();
        UpdateOutOptions();
      }

      this.DisposeOnDestroy(this);
    }

    public void ResetVoiceAndVideo()
    {
      Singletons.SessionController().RtcContext?.ForceRestartSystem();
    }

    public void UpdateMicOptions()
    {
      // Set by Dispose; once set, no new device fetch is started.
      if (shutdown) return;

      Singletons.SessionController().RtcContext.FetchAudioInputOptions(opts =>
      {
        // The comparison is element-by-element. An identical list leaves the existing entries
        // untouched, and the first result always rebuilds because lastInputs starts null.
        if (lastInputs != null && opts.SequenceEqual(lastInputs))
          return;

        lastInputs = opts;

        // The list is rebuilt through the scheduler's main-thread queue rather than inside the
        // fetch callback.
        Singletons.Scheduler().ExecInMainThread(() =>
        {
          micOptions.Clear();
          // Re-adding the default after Clear keeps "Use Default" as the first entry on every
          // rebuild.
          AddDefaultMicOption();

          foreach (var opt in opts)
          {
            var d = new SelectableDeviceData
            {
              Name = opt.Name,
              Selected = UserSettings.Instance.AudioInputDeviceSelection.Translating(dev => dev == opt.ToJson()),
              Model = () =>
              {
                UserSettings.Instance.AudioInputDeviceSelection.Value = opt.ToJson();
              }
            };

            micOptions.Add(d);
          }
        }, nameof(UpdateMicOptions));
      });
    }

    void AddDefaultMicOption()
    {
      var d = new SelectableDeviceData
      {
        Name = "Use Default",
        Selected = UserSettings.Instance.AudioInputDeviceSelection.Translating(dev => string.IsNullOrEmpty(dev)),
        Model = () =>
        {
          // A null selection means the system default. The default's Selected check also treats an
          // empty string as default.
          UserSettings.Instance.AudioInputDeviceSelection.Value = null;
        }
      };

      micOptions.Add(d);
    }

    public void UpdateOutOptions()
    {
      if (shutdown) return;

      Singletons.SessionController().RtcContext.FetchAudioOutputOptions(opts =>
      {
        if (lastOutputs != null && opts.SequenceEqual(lastOutputs))
          return;

        lastOutputs = opts;

        Singletons.Scheduler().ExecInMainThread(() =>
        {
          audioOutOptions.Clear();
          AddDefaultOutOption();

          foreach (var opt in opts)
          {
            var d = new SelectableDeviceData
            {
              Name = opt.Name,
              Selected = UserSettings.Instance.AudioOutputDeviceSelection.Translating(dev => dev == opt.ToJson()),
              Model = () =>
              {
                UserSettings.Instance.AudioOutputDeviceSelection.Value = opt.ToJson();
              }
            };

            audioOutOptions.Add(d);
          }
        }, nameof(UpdateOutOptions));
      });
    }

    void AddDefaultOutOption()
    {
      var d = new SelectableDeviceData
      {
        Name = "Use Default",
        Selected = UserSettings.Instance.AudioOutputDeviceSelection.Translating(dev => string.IsNullOrEmpty(dev)),
        Model = () =>
        {
          UserSettings.Instance.AudioOutputDeviceSelection.Value = null;
        }
      };

      audioOutOptions.Add(d);
    }

    private bool shutdown = false;
    private RtcInputSource[] lastInputs = null;
    private RtcOutputSink[] lastOutputs = null;

    /// <summary>
    /// Only blocks future fetches; list contents and bindings are left as they are.
    /// </summary>
    public void Dispose()
    {
      shutdown = true;
    }
  }

  /// <summary>
  /// Name is the label, Model runs when the row is picked, and Selected drives the row's highlight.
  /// </summary>
  public class SelectableDeviceData
  {
    public string Name;
    public Action Model;
    public IReadonlySetting<bool> Selected;
  }

  public class SelectableDeviceDropdownOption : IVelletraElement
  {
    readonly SelectableDeviceData deviceData;

    public SelectableDeviceDropdownOption(SelectableDeviceData deviceData)
    {
      this.deviceData = deviceData;
    }

    public void ElementBuilt(GameObject element)
    {
      // Expects a TopRibbonSelectableDeviceEntry somewhere under the built element.
      element.GetComponentInChildren<TopRibbonSelectableDeviceEntry>().Setup(deviceData);
    }
  }

  public class TopRibbonSelectableDeviceEntry : MenuBindingsAttachment
  {
    SelectableDeviceData selectableDeviceData;

    public void Setup(SelectableDeviceData deviceData)
    {
      selectableDeviceData = deviceData;

      // The label is copied once, while DeviceSelected shares the live Selected setting, so the
      // highlight follows later changes to the selection.
      strings["DeviceText"] = new Setting<string>(deviceData.Name);
      bools["DeviceSelected"] = deviceData.Selected;
    }

    public void SelectDevice()
    {
      // If Model is null, picking the row does nothing.
      selectableDeviceData.Model?.Invoke();
    }
  }
}
