/*
 * Puts the service's styled text onto Xamarin.Forms labels. A single piece sets the label's own
 * Text and styles; two or more become Spans of a FormattedString, each styled separately.
 * ApplyStyles walks a piece's style list in order. Later entries overwrite colours, size and font,
 * while bold, underline and strikethrough only accumulate. Text alignment from any piece, even a
 * span's, is set on the whole label.
 */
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
        /// <summary>
        /// One converter is shared for every colour string; ConvertFromInvariantString throws on a
        /// value it can't read.
        /// </summary>
        static readonly ColorTypeConverter converter = new ColorTypeConverter();

        public static void SetTextAndStyle(this Label label, LabelText labelText)
        {
            // A null piece clears the text and applies no styles.
            label.Text = labelText?.text ?? string.Empty;
            ApplyStyles(label, VisualElement.BackgroundColorProperty, label, labelText?.style);
        }

        /// <summary>
        /// One piece is shown as the label's text; several are shown together, each with its own style.
        /// </summary>
        public static void SetTextAndStyle(this Label label, List<LabelText> labelTexts)
        {
            // Both a null list and an empty one go to the single-piece path with null, which
            // leaves empty text.
            if (labelTexts == null || labelTexts.Count < 2)
            {
                label.SetTextAndStyle(labelTexts?.Count == 1 ? labelTexts[0] : null);
                return;
            }

            var formattedString = new FormattedString();
            foreach (var labelText in labelTexts)
            {
                // A null piece gives a span with no text and no styles.
                var span = new Span { Text = labelText?.text };
                ApplyStyles(span, Span.BackgroundColorProperty, label, labelText?.style);
                formattedString.Spans.Add(span);
            }
            label.FormattedText = formattedString;
        }

        /// <summary>
        /// Label and Span share their text, font and decoration properties; the background is each
        /// one's own, and the text alignment is the label's.
        /// </summary>
        static void ApplyStyles(BindableObject target, BindableProperty backgroundColorProperty, Label label, List<Style> styles)
        {
            // A null style list applies nothing.
            foreach (var style in styles ?? new List<Style>())
            {
                if (!string.IsNullOrEmpty(style.color))
                    target.SetValue(Label.TextColorProperty, ToColor(style.color));
                if (!string.IsNullOrEmpty(style.backgroundcolor))
                    target.SetValue(backgroundColorProperty, ToColor(style.backgroundcolor));
                if (!string.IsNullOrEmpty(style.size))
                    target.SetValue(Label.FontSizeProperty, double.Parse(style.size, CultureInfo.InvariantCulture));
                if (!string.IsNullOrEmpty(style.font))
                    target.SetValue(Label.FontFamilyProperty, style.font);
                // Bold is OR-ed into the existing attributes, so an earlier italic stays and no
                // later style can turn bold off.
                if (IsSet(style.bold))
                    target.SetValue(Label.FontAttributesProperty, (FontAttributes)target.GetValue(Label.FontAttributesProperty) | FontAttributes.Bold);
                // This runs for every style; OR-ing in None leaves the current decorations
                // unchanged.
                target.SetValue(Label.TextDecorationsProperty, (TextDecorations)target.GetValue(Label.TextDecorationsProperty) | GetDecorations(style));
                SetTextAlign(label, style.textalign);
            }
        }

        static Color ToColor(string color)
        {
            return (Color)converter.ConvertFromInvariantString(color);
        }

        static bool IsSet(string flag)
        {
            // Only "true" (in any case) or "1" count as set; "yes", "0" and null leave the flag
            // off.
            return flag != null && (flag.Equals("true", System.StringComparison.OrdinalIgnoreCase) || flag == "1");
        }

        static TextDecorations GetDecorations(Style style)
        {
            var decorations = TextDecorations.None;
            // Any non-empty underlinecolor turns underline on; only its presence is read.
            if (!string.IsNullOrEmpty(style.underlinecolor))
                decorations |= TextDecorations.Underline;
            if (IsSet(style.strikethrough))
                decorations |= TextDecorations.Strikethrough;
            return decorations;
        }

        static void SetTextAlign(Label label, string textalign)
        {
            // Any other value, including null or "justify", leaves the alignment as it was.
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
