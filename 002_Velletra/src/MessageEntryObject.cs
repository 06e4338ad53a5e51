/*
 * Derives what a chat entry shows: the trimmed original text, or a translation into the user's
 * chosen language when one exists and was made from the current text. Creation time, author and
 * whether the entry predates the last room join come from the op that created its container. The
 * derived settings are chained so that changes to the text, the language or the stored translation
 * reach ModifiedText and TextFontStyle.
 */
using System;
using System.Text.Json.Nodes;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using UnityEngine;

//this is the object that holds the message content, including text and better object properties 
public class MessageEntryObject
{
	public readonly IReadonlySetting<MessageEntryObject> NextChatEntry = new Setting<MessageEntryObject>(null);
	public readonly IReadonlySetting<string> OriginalText;
	public readonly IReadonlySetting<string> ModifiedText;
	public readonly DateTime TimeCreated;
	public readonly string CreatorId;
	public readonly OpInfo<OpCreateObjectLive> CreationOp;
	public readonly ISetting<bool> IsNew = new Setting<bool>();
	public readonly ISetting<bool> PredatesRoomJoinTime = new Setting<bool>();
	public IReadonlySetting<FontStyle> TextFontStyle { get; set; } = new Setting<FontStyle>();
	
	public MessageEntryObject(PropertySetManager chatContainer)
	{
		CreationOp = Singletons.SessionController().CreateObjectController.GetCreateOpInfoOfId(chatContainer.AbsoluteId);
		PredatesRoomJoinTime.Value = LiveTimeTypeConverters.ToDateTime(CreationOp.Time).IsBefore(Singletons.SessionController().LastRoomJoinTime);
		
		// The creating op must carry a ContentTypeChatEntry; any other type leaves creationType
		// null and the next line throws.
		var creationType = CreationOp.Op.ObjectType as ContentTypeChatEntry;
		TimeCreated = creationType.TimeCreated;
		CreatorId = creationType.CreatorId;
		
		OriginalText = chatContainer
			.GetStringProperty("text")
			.Current
			.Translating(c => c.Value?.Trim());
		
		// The JSON property is picked per language, so changing the translation language reads a
		// different stored translation.
		var translatedOp = Singletons.NotifyController().TranslationLanguage
			.SubSettingReadonly(lang => 
				chatContainer.GetJsonProperty(PropertyDefs.Objects_TextLanguage(lang)).Current, null)
			.Translating(j => j.Value);

		var translatedRes = translatedOp.Translating(json => json == null ? "" : json[PropertyDefs.Objects_TextLanguageTranslation]?.GetValue<string>()?.Trim());
		var translatedSrcRes = translatedOp.Translating(json => json == null ? "" : json[PropertyDefs.Objects_TextLanguageSrc]?.GetValue<string>());
		// A translation counts only if its recorded source equals the current trimmed original
		// exactly; original "hello" with source "helo" is stale.
		var upToDate = new MultiTranslatingSetting<string, string, bool>(OriginalText, translatedSrcRes, (orig, transSrc) => string.Equals(orig, transSrc));
		var acceptableTranslated = new MultiTranslatingSetting<bool, string, string>(upToDate, translatedRes, (upToDateTranslation, trans) => upToDateTranslation ? trans?.Trim() : "");
		
		// Example: original "hello" with an up-to-date translation "hola" shows "hola"; a stale,
		// missing or blank translation falls back to "hello".
		var finalMod = new MultiTranslatingSetting<string, string, string>(OriginalText, acceptableTranslated, (orig, translation) => 
			string.IsNullOrWhiteSpace(translation) ? orig : translation);
		
		var wasTranslated = new MultiTranslatingSetting<string, string, bool>(OriginalText, finalMod, (orig, currDisplay) => orig != currDisplay);

		ModifiedText = finalMod;
		// Italic marks displayed text that differs from the original, which here means a
		// translation is being shown.
		TextFontStyle = wasTranslated.Translating(wasTrans => wasTrans ? FontStyle.Italic : FontStyle.Normal);
	}
}
