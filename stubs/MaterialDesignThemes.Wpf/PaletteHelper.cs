// Stand-in for MaterialDesignThemes.Wpf's theme: the theme brushes kept in the application's resources.
using System.Windows;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    public interface IBaseTheme
    {
        Color Paper { get; }

        Color Body { get; }
    }

    public interface ITheme
    {
        Color Paper { get; set; }

        Color Body { get; set; }

        Color PrimaryMid { get; set; }

        Color PrimaryMidForeground { get; set; }

        Color SecondaryMid { get; set; }
    }

    public class Theme : ITheme
    {
        public static IBaseTheme Light { get; } = new BaseTheme(Color.FromRgb(0xFA, 0xFA, 0xFA), Color.FromArgb(0xDD, 0, 0, 0));

        public static IBaseTheme Dark { get; } = new BaseTheme(Color.FromRgb(0x30, 0x30, 0x30), Color.FromArgb(0xDD, 0xFF, 0xFF, 0xFF));

        public Color Paper { get; set; }

        public Color Body { get; set; }

        public Color PrimaryMid { get; set; }

        public Color PrimaryMidForeground { get; set; }

        public Color SecondaryMid { get; set; }

        private sealed class BaseTheme : IBaseTheme
        {
            public BaseTheme(Color paper, Color body)
            {
                Paper = paper;
                Body = body;
            }

            public Color Paper { get; }

            public Color Body { get; }
        }
    }

    public static class ThemeExtensions
    {
        public static void SetBaseTheme(this ITheme theme, IBaseTheme baseTheme)
        {
            theme.Paper = baseTheme.Paper;
            theme.Body = baseTheme.Body;
        }

        public static void SetPrimaryColor(this ITheme theme, Color color)
        {
            theme.PrimaryMid = color;
            theme.PrimaryMidForeground = color.R * 299 + color.G * 587 + color.B * 114 > 150000 ? Color.FromArgb(0xDD, 0, 0, 0) : Colors.White;
        }

        public static void SetSecondaryColor(this ITheme theme, Color color)
        {
            theme.SecondaryMid = color;
        }
    }

    public class PaletteHelper
    {
        public ITheme GetTheme()
        {
            return new Theme
            {
                Paper = Get("MaterialDesignPaper"),
                Body = Get("MaterialDesignBody"),
                PrimaryMid = Get("PrimaryHueMidBrush"),
                PrimaryMidForeground = Get("PrimaryHueMidForegroundBrush"),
                SecondaryMid = Get("SecondaryHueMidBrush")
            };
        }

        public void SetTheme(ITheme theme)
        {
            Set("MaterialDesignPaper", theme.Paper);
            Set("MaterialDesignBody", theme.Body);
            Set("PrimaryHueMidBrush", theme.PrimaryMid);
            Set("PrimaryHueMidForegroundBrush", theme.PrimaryMidForeground);
            Set("SecondaryHueMidBrush", theme.SecondaryMid);
        }

        private static Color Get(string key)
        {
            return ((SolidColorBrush)Application.Current.Resources[key]).Color;
        }

        private static void Set(string key, Color color)
        {
            Application.Current.Resources[key] = new SolidColorBrush(color);
        }
    }
}
