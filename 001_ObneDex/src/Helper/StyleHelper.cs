using System.Collections.Generic;
using System.Globalization;
using ObneDex.ServiceDeserializer;
using Xamarin.Forms;
using Style = ObneDex.ServiceDeserializer.Style;

namespace ObneDex.Helper
{
    /// <summary>
    /// Puts the service's styled text onto labels.
    /// </summary>
    public static class StyleHelper
    {
        static readonly ColorTypeConverter converter = new ColorTypeConverter();

        public static void SetTextAndStyle(this Label label, LabelText labelText)
        {
            label.Text = labelText?.text ?? string.Empty;
            foreach (var style in labelText?.style ?? new List<Style>())
            {
                if (!string.IsNullOrEmpty(style.color))
                    label.TextColor = ToColor(style.color);
                if (!string.IsNullOrEmpty(style.backgroundcolor))
                    label.BackgroundColor = ToColor(style.backgroundcolor);
                if (!string.IsNullOrEmpty(style.size))
                    label.FontSize = double.Parse(style.size, CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(style.font))
                    label.FontFamily = style.font;
                label.FontAttributes |= IsSet(style.bold) ? FontAttributes.Bold : FontAttributes.None;
                label.TextDecorations |= GetDecorations(style);
                SetTextAlign(label, style.textalign);
            }
        }

        /// <summary>
        /// One piece is shown as the label's text; several are shown together, each with its own style.
        /// </summary>
        public static void SetTextAndStyle(this Label label, List<LabelText> labelTexts)
        {
            if (labelTexts == null || labelTexts.Count < 2)
            {
                label.SetTextAndStyle(labelTexts?.Count == 1 ? labelTexts[0] : null);
                return;
            }

            var formattedString = new FormattedString();
            foreach (var labelText in labelTexts)
            {
                var span = new Span { Text = labelText?.text };
                foreach (var style in labelText?.style ?? new List<Style>())
                {
                    if (!string.IsNullOrEmpty(style.color))
                        span.TextColor = ToColor(style.color);
                    if (!string.IsNullOrEmpty(style.backgroundcolor))
                        span.BackgroundColor = ToColor(style.backgroundcolor);
                    if (!string.IsNullOrEmpty(style.size))
                        span.FontSize = double.Parse(style.size, CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(style.font))
                        span.FontFamily = style.font;
                    span.FontAttributes |= IsSet(style.bold) ? FontAttributes.Bold : FontAttributes.None;
                    span.TextDecorations |= GetDecorations(style);
                    SetTextAlign(label, style.textalign);
                }
                formattedString.Spans.Add(span);
            }
            label.FormattedText = formattedString;
        }

        static Color ToColor(string color)
        {
            return (Color)converter.ConvertFromInvariantString(color);
        }

        static bool IsSet(string flag)
        {
            return flag != null && (flag.Equals("true", System.StringComparison.OrdinalIgnoreCase) || flag == "1");
        }

        static TextDecorations GetDecorations(Style style)
        {
            var decorations = TextDecorations.None;
            if (!string.IsNullOrEmpty(style.underlinecolor))
                decorations |= TextDecorations.Underline;
            if (IsSet(style.strikethrough))
                decorations |= TextDecorations.Strikethrough;
            return decorations;
        }

        static void SetTextAlign(Label label, string textalign)
        {
            switch (textalign?.ToLowerInvariant())
            {
                case "left":
                    label.HorizontalTextAlignment = TextAlignment.Start;
                    break;
                case "center":
                    label.HorizontalTextAlignment = TextAlignment.Center;
                    break;
                case "right":
                    label.HorizontalTextAlignment = TextAlignment.End;
                    break;
            }
        }
    }
}
