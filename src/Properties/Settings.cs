/*
 * User-scoped application settings built on ApplicationSettingsBase and shared through the Default
 * instance. Each typed property reads and writes the base indexer under its own name, starting
 * from the default in its attribute. The pen is cached in a field: its getter decodes the Base64
 * ISF setting on first read, and Save encodes the cached pen back into that setting before the
 * base class persists all values.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Ink;
using System.Windows.Input;

namespace SoltaRia.GooPatient.Properties
{
    /// <summary>
    /// User settings. The pen is stored as ISF text, so that loading the settings needs no WPF assembly.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a wrapper whose property access is locked, so Default may be used
        /// from more than one thread.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// This caches the decoded pen. It is null until it is first decoded or set, and it is the
        /// only pen value Save writes out.
        /// </summary>
        private object paintDrawingAttributes;

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DataBasePath
        {
            get { return (string)this["DataBasePath"]; }
            set { this["DataBasePath"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string FilesPath
        {
            get { return (string)this["FilesPath"]; }
            set { this["FilesPath"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int LastOpenedView
        {
            get { return (int)this["LastOpenedView"]; }
            set { this["LastOpenedView"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("deeppurple")]
        public string PaletteName
        {
            get { return (string)this["PaletteName"]; }
            set { this["PaletteName"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsCardReport
        {
            get { return (bool)this["IsCardReport"]; }
            set { this["IsCardReport"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SelectedWebCamera
        {
            get { return (string)this["SelectedWebCamera"]; }
            set { this["SelectedWebCamera"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string PaintDrawingAttributesData
        {
            get { return (string)this["PaintDrawingAttributesData"]; }
            set { this["PaintDrawingAttributesData"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsUpgradedSettings
        {
            get { return (bool)this["IsUpgradedSettings"]; }
            set { this["IsUpgradedSettings"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsLightPalette
        {
            get { return (bool)this["IsLightPalette"]; }
            set { this["IsLightPalette"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int SelectedLanguage
        {
            get { return (int)this["SelectedLanguage"]; }
            set { this["SelectedLanguage"] = value; }
        }

        public DrawingAttributes PaintDrawingAttributes
        {
            get
            {
                // Decoding happens only while the cache is empty and stored data exists. With
                // empty data the getter returns null each time.
                if (paintDrawingAttributes == null && PaintDrawingAttributesData != "")
                {
                    var stream = new MemoryStream(Convert.FromBase64String(PaintDrawingAttributesData));
                    // The stored data holds the single stroke that SavePaintDrawingAttributes
                    // writes, so that stroke's attributes are taken.
                    paintDrawingAttributes = new StrokeCollection(stream)[0].DrawingAttributes;
                }
                return (DrawingAttributes)paintDrawingAttributes;
            }
            // The setter changes only the cache. The stored text follows on the next Save.
            set { paintDrawingAttributes = value; }
        }

        public override void Save()
        {
            // If the pen was never read or set, the previously stored data is kept as it is.
            if (paintDrawingAttributes != null)
            {
                PaintDrawingAttributesData = SavePaintDrawingAttributes();
            }
            base.Save();
        }

        private string SavePaintDrawingAttributes()
        {
            var stream = new MemoryStream();
            // ISF stores drawing attributes only as part of strokes, so a one-point stroke at
            // (0,0) carries them.
            var stroke = new Stroke(new StylusPointCollection { new StylusPoint(0, 0) }, PaintDrawingAttributes);
            new StrokeCollection { stroke }.Save(stream);
            // Base64 turns the binary ISF into text for the string setting.
            return Convert.ToBase64String(stream.ToArray());
        }
    }
}
