/*
 * Asset holding, for each element color type, a list of UI ColorBlocks tagged by the color scheme
 * they serve. GetColors finds the first block for the type, and that block then picks the first
 * option valid for the current scheme. Either step throws when nothing matches.
 */
using System;
using System.Collections.Generic;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    [Serializable]
    public class SerializableColorContent : ScriptableObject
    {
        [Serializable]
        public struct ColorTypeBlock
        {
            public ElementColorType ColorType;
            public List<ColorBlockSchemaOption> SchemaOptions;
            
            public ColorBlock GetSchemaColors(ColorScheme currentSchema)
            {
                // List order decides: an AllSchemas entry placed before a LightMode entry is
                // returned for Light too, so the LightMode entry is never reached.
                foreach (ColorBlockSchemaOption schemaOption in SchemaOptions)
                {
                    switch (schemaOption.AppliesToSchema)
                    {
                        //if it applies to all schemas, then there is  no need to check
                        case ColorBlockSchemaOption.SchemaMode.AllSchemas:
                            return schemaOption.Colors;
                        
                        //if it only applies to light and dark mode, then we need to check
                        case ColorBlockSchemaOption.SchemaMode.LightMode when currentSchema == ColorScheme.Light:
                        case ColorBlockSchemaOption.SchemaMode.DarkMode when currentSchema == ColorScheme.Dark:
                            return schemaOption.Colors;
                        
                        // Mode-specific options for the other scheme are skipped, for example
                        // DarkMode while the scheme is Light.
                        default:
                            continue;
                    }
                }
                throw new Exception($"Failed to find color block for schema {currentSchema} in element type {ColorType}");
            }
        }

        [Serializable]
        public struct ColorBlockSchemaOption
        {
            public enum SchemaMode
            {
                AllSchemas,
                LightMode,
                DarkMode
            }
            
            public SchemaMode AppliesToSchema;
            public ColorBlock Colors;
        }

        [SerializeField] private List<ColorTypeBlock> ColorSchemeData = new ();

        public List<ColorTypeBlock> GetAllColorSchemes()
        {
            // Returns the serialized list itself, so changes made through it alter the asset's
            // data.
            return ColorSchemeData;
        }

        public ColorBlock GetColors(ElementColorType colorType, ColorScheme currentSchema)
        {
            foreach (ColorTypeBlock schemeData in ColorSchemeData)
            {
                // Only the first block with a matching type is used; if it lacks an option for the
                // scheme, GetSchemaColors throws instead of later blocks being tried.
                if (schemeData.ColorType == colorType)
                {
                    return schemeData.GetSchemaColors(currentSchema);
                }
            }
            throw new Exception($"Color Block not found with type {colorType} and mode {currentSchema}");
        }
        
    }
}
