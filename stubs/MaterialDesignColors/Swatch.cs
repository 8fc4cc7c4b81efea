// Stand-in for MaterialDesignColors: named colour palettes (swatches) with their hues.
using System.Collections.Generic;
using System.Windows.Media;
using MaterialDesignColors.Recommended;

namespace MaterialDesignColors
{
    public class Hue
    {
        public Hue(uint rgb)
        {
            Color = Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        public Color Color { get; }
    }

    public class Swatch
    {
        public Swatch(string name, Hue exemplarHue, Hue accentExemplarHue)
        {
            Name = name;
            ExemplarHue = exemplarHue;
            AccentExemplarHue = accentExemplarHue;
        }

        public string Name { get; }

        public Hue ExemplarHue { get; }

        public Hue AccentExemplarHue { get; }
    }

    public class SwatchesProvider
    {
        public IEnumerable<Swatch> Swatches { get; } = RecommendedSwatches.All;
    }
}

namespace MaterialDesignColors.Recommended
{
    public static class RecommendedSwatches
    {
        public static readonly Swatch[] All =
        {
            new Swatch("indigo", new Hue(0x3F51B5), new Hue(0x536DFE)),
            new Swatch("deeppurple", new Hue(0x673AB7), new Hue(0x7C4DFF)),
            new Swatch("teal", new Hue(0x009688), new Hue(0x64FFDA)),
            new Swatch("green", new Hue(0x4CAF50), new Hue(0x69F0AE)),
            new Swatch("amber", new Hue(0xFFC107), new Hue(0xFFD740)),
            new Swatch("red", new Hue(0xF44336), new Hue(0xFF5252))
        };
    }
}
