/*
 * Shows script-requested dialogs, either OK or Yes/No, once in each display space, all under the
 * "scriptdialog" name. The script's title, message, button labels and callbacks are forwarded to
 * every dialog.
 */
using System;
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.UI;
using Velletra.UI.Content;
using Velletra.EngineConnector;
using Velletra.HoloScript;
using Velletra.HoloScript.Environment;

namespace Assets.Scripts.HoloScript
{
  public class ScriptUiConnector : IUiConnector
  {
    public void PresentOkDialog(string msg, string title, Action onConfirm)
    {
      Singletons.GetOneContextForEachDisplaySpace().ForEach(c => DialogHelper.Create.OkMessage(c, "scriptdialog", title, msg, "OK", onConfirm));
    }
    
    public void PresentYesNoDialog(string msg, string title, string confirm, string deny, Action onConfirm, Action onDeny)
    {
      Singletons.GetOneContextForEachDisplaySpace().ForEach(c => DialogHelper.Create.YesOrNo(c, "scriptdialog", title, msg, confirm, deny, onConfirm, onDeny));
    }
  }
}
