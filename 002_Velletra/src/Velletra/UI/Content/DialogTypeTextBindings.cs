/*
 * Runs a text entry dialog using one of two serialized input fields, chosen by the multiLine flag.
 * Each edit and the final submit are passed to caller callbacks, and if nothing was submitted the
 * cancel callback runs on destroy. A Dictating flag, toggled by a button, starts or stops
 * dictation, whose results replace the field's text. Setup must run before Dictating or Submit,
 * because both use state that Setup creates.
 */
using System;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.UI;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class DialogTypeTextBindings : MenuBindingsAttachment, IDialog
    {
        [SerializeField] private VelletraInputField singleLineInput;
        [SerializeField] private VelletraInputField multiLineInput;
        /// <summary>
        /// The field chosen in Setup; submit, updated text and dictation all go through it.
        /// </summary>
        private VelletraInputField selectedInput;

        private Action<string> onSubmit, onUpdated;
        private Action onCancelled;

        /// <summary>
        /// Set by either submit path and read on destroy to decide whether the cancel callback
        /// runs.
        /// </summary>
        private bool submitted;
        
        private Setting<bool> dictating;
        
        private Action onCloseDialog;
        
        public void Setup(string startingText, bool multiLine, Action<string> submit, Action<string> updated, Action cancelled)
        {
            submitted = false;
            
            onSubmit = submit;
            onCancelled = cancelled;
            
            selectedInput = multiLine ? multiLineInput : singleLineInput;
            selectedInput.text = startingText;
            // Submitting through the field's own event passes the text to the caller but, unlike
            // Submit, does not close the dialog.
            selectedInput.onSubmit.AddListener(s =>
            {
                submitted = true;
                submit?.Invoke(s);
            });
            
            selectedInput.onValueChanged.AddListener(s => updated?.Invoke(s));
            
            dictating = new Setting<bool>();
            bools["Dictating"] = dictating;
            bools["DictationAllowed"] = new Setting<bool>(Singletons.WrappedDictationHandler().DictationAllowed());
            bools["MultiLine"] = new Setting<bool>(multiLine);
            
            // Focus is set one frame later and is skipped if the dialog was destroyed in the
            // meantime.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (!HelperFunctions.NullOrDestroyed(this))
                {
                    if (multiLine)
                        multiLineInput.Select();
                    else
                        singleLineInput.Select();
                }
            });
            
            dictating.ChangedEvent += DictatingOnChangedEvent;
            this.ExecOnDestroy(() =>
            {
                dictating.ChangedEvent -= DictatingOnChangedEvent;
                // Dictation that is still on when the dialog is destroyed is stopped.
                if (dictating.Value)
                {
                    Singletons.WrappedDictationHandler().StopListeningForDictation();
                }
                // Cancel runs only when no submit happened, so closing after a submit reports only
                // the submit.
                if (!submitted)
                {
                    onCancelled?.Invoke();
                }
            });
        }
        
        public void Dictating(VelletraPointerEvent cpe) => dictating.Toggle();
        
        private void DictatingOnChangedEvent(bool newValue, bool oldValue)
        {
            if (newValue)
            {
                // Each dictation result replaces the whole field text rather than appending to it.
                Singletons.WrappedDictationHandler().ListenForDictation(s =>
                {
                    selectedInput.text = s;
                }, null);
                return;
            }
            Singletons.WrappedDictationHandler().StopListeningForDictation();
        }
        

        public void Submit(VelletraPointerEvent cpe)
        {
            // Set before the callbacks, so if closing destroys the dialog, the destroy handler
            // does not also report a cancel.
            submitted = true;
            onSubmit?.Invoke(selectedInput.text);
            onCloseDialog?.Invoke();
        }


        public void DialogSetup(Action closeDialog) => onCloseDialog = closeDialog;
    }
}
