/*
 * Static tables hold the metadata keys that an object library understands, and say which keys
 * serve as columns, sorters, filters, content types, detail fields and the tile badge. Four
 * helpers resolve ids against these tables. Each helper scans its array linearly and takes the
 * first match. When nothing matches, the key and value lookups return null and the UI helpers fall
 * back to defaults. Every table is a public, non-readonly static field read at call time, so
 * reassigning one changes later lookups.
 */
using System;
using System.Linq;

public static class CustomDataTable {
  /// <summary>
  /// Ids are matched exactly and case-sensitively. When an Id repeats, lookup returns the earliest
  /// entry, so "totalIssued" resolves to "Cover Rarity Editions". Only keys with a Values array can
  /// resolve value ids.
  /// </summary>
  public static CustomDataObjectMetadataKey[] ObjectMetadataKeys = {
    new() { Id = "fileSize", Name = "File Size" },
    new() { Id = "uploadDate", Name = "Upload Date" },
    new() { Id = "type", Name = "Type" },
    new() { Id = "ArTracker", Name = "AR Trackers" },
    new() { Id = "Lighting", Name = "Skyboxes" },
    new() { Id = "ImageTag", Name = "Image Notes" },
    new() { Id = "Texture", Name = "Color Maps" },
    new() { Id = "NormalMap", Name = "Normal Maps" },
    new() { Id = "AvatarBody", Name = "Avatar Bodies" },
    new() { Id = "AvatarHands", Name = "Avatar Bodies" },
    new() { Id = "rarity", Name = "Rarity", Values = new[] {
      new CustomDataObjectMetadataValue { Id = "common", Name = "Common" },
      new CustomDataObjectMetadataValue { Id = "uncommon", Name = "Uncommon" },
      new CustomDataObjectMetadataValue { Id = "rare", Name = "Rare" },
      new CustomDataObjectMetadataValue { Id = "secret_rare", Name = "Secret Rare" },
      new CustomDataObjectMetadataValue { Id = "artist_proof", Name = "Artist Proof" },
      new CustomDataObjectMetadataValue { Id = "ultra_rare", Name = "Ultra Rare" },
    } },
    new() { Id = "issueNumber", Name = "Edition #" },
    new() { Id = "comicNumber", Name = "Edition #" },
    new() { Id = "era", Name = "Era" },
    new() { Id = "publisher", Name = "Publisher" },
    new() { Id = "totalIssued", Name = "Cover Rarity Editions" },
    new() { Id = "comicTypeTotalIssued", Name = "Total Editions" },
    new() { Id = "editionType", Name = "Edition Type", Values = new[] {
      new CustomDataObjectMetadataValue { Id = "ti", Name = "Trial Issue" },
      new CustomDataObjectMetadataValue { Id = "pr", Name = "Promo Exclusive" },
      new CustomDataObjectMetadataValue { Id = "fe", Name = "First Edition" },
      new CustomDataObjectMetadataValue { Id = "fa", Name = "First Appearance" },
      new CustomDataObjectMetadataValue { Id = "ap", Name = "Artist Proof" },
      new CustomDataObjectMetadataValue { Id = "ce", Name = "Con Exclusive" },
      new CustomDataObjectMetadataValue { Id = "ve", Name = "WelneRia Exclusive" },
      new CustomDataObjectMetadataValue { Id = "ee", Name = "Event Exclusive" },
      new CustomDataObjectMetadataValue { Id = "re", Name = "Retail Exclusive" },
    } },
    new() { Id = "totalIssued", Name = "Total Editions" },
    new() { Id = "editionsBurnt", Name = "Burned Editions" },
    new() { Id = "totalAvailable", Name = "Remaining Editions" },
    new() { Id = "licensor", Name = "License" },
    new() { Id = "brand", Name = "Brand" },
    new() { Id = "series", Name = "Series" },
    new() { Id = "dropDate", Name = "Drop Date" },
    new() { Id = "season", Name = "Season" }
  };

  /// <summary>
  /// The five widths sum to 1.0 (.08 + .52 + .1 + .2 + .1), which reads as fractions of the
  /// row width.
  /// </summary>
  public static CustomDataObjectLibraryColumnInfo[] ObjectLibraryColumns = {
    new() { WellKnownKeyId = "icon", Name = "", ColumnWidth = .08f },
    new() { WellKnownKeyId = "name", Name = "Name", ColumnWidth = .52f },
    new() { WellKnownKeyId = "fileSize", Name = "File Size", ColumnWidth = .1f },
    new() { WellKnownKeyId = "uploadDate", Name = "Upload Date", ColumnWidth = .2f },
    new() { WellKnownKeyId = "rarity", Name = "Rarity", ColumnWidth = .1f },
  };

  /// <summary>
  /// Entries are key ids from ObjectMetadataKeys.
  /// </summary>
  public static string[] ObjectLibrarySorters = {
    "rarity"
  };

  public static string[] ObjectLibraryFilters = {
    "licensor",
    "brand",
    "series"
  };

  /// <summary>
  /// These ids match ObjectMetadataKeys entries without Values, so LookupLibraryObjectValue returns
  /// null for any of them.
  /// </summary>
  public static string[] ObjectLibraryContentTypes = {
    "ArTracker",
    "Lighting",
    "Texture",
    "NormalMap",
    "AvatarBody",
    "AvatarHands"
  };

  /// <summary>
  /// The order here is presumably the order details are listed in.
  /// </summary>
  public static string[] ObjectLibraryShowInDetails = {
    "rarity",
    "issueNumber",
    "comicNumber",
    "editionType",
    "totalIssued",
    "editionsBurnt",
    "totalAvailable",
    "comicTypeTotalIssued",
    "licensor",
    "publisher",
    "brand",
    "series",
    "dropDate",
    "season",
    "era"
  };

  /// <summary>
  /// Key id whose value is shown in a tile's top-right corner.
  /// </summary>
  public static string ObjectLibraryTileTopRight = "rarity";

  /// <summary>
  /// While this array stays empty, GetUiElementString returns its input unchanged and
  /// GetUiElementVisible returns true.
  /// </summary>
  public static UiElementDisplayInfo[] ButtonDisplays = new UiElementDisplayInfo[0];

  /// <summary>
  /// Returns null when no key has this Id, including for a null keyId, because every Id here is
  /// non-null.
  /// </summary>
  public static CustomDataObjectMetadataKey LookupLibraryObjectKey(String keyId) {
    return ObjectMetadataKeys.FirstOrDefault(k => k.Id == keyId);
  }

  public static CustomDataObjectMetadataValue LookupLibraryObjectValue(String keyId, String valueId) {
    var key = ObjectMetadataKeys.FirstOrDefault(k => k.Id == keyId);
    // Both levels are null-conditional. For example, ("rarity", "rare") yields "Rare", ("era",
    // "x") yields null because era has no Values, and an unknown keyId also yields null.
    return key?.Values?.FirstOrDefault(v => v.Id == valueId);
  }

  public static String GetUiElementString(String buttonId) {
    // Falls back to the button id itself when no display entry exists or its Text is null.
    return ButtonDisplays.FirstOrDefault(b => b.Id == buttonId)?.Text ?? buttonId;
  }

  public static bool GetUiElementVisible(String buttonId) {
    // A missing entry makes the lookup null, and null != true is true, so a button is hidden only
    // when an entry explicitly sets Hide to true.
    return ButtonDisplays.FirstOrDefault(b => b.Id == buttonId)?.Hide != true;
  }
}
