/*
 * Defines a Xamarin.Forms view with a bindable color and a bindable string, each kept in the
 * bindable-property store so bindings, styles and change notifications apply.
 */
namespace ObneDex.Renderer
{
	public class IconView : Xamarin.Forms.View
	{
		public Xamarin.Forms.Color Foreground {
			get => (Xamarin.Forms.Color)GetValue (ForegroundProperty);
			set => SetValue (ForegroundProperty, value);
		}

		public string Source {
			get => (string)GetValue(SourceProperty);
			set => SetValue (SourceProperty, value);
		}

		public static readonly Xamarin.Forms.BindableProperty ForegroundProperty =
			Xamarin.Forms.BindableProperty.Create (
				nameof(Foreground),
				typeof (Xamarin.Forms.Color),
				typeof (IconView),
				defaultValue: default (Xamarin.Forms.Color));

		/// <summary>
		/// No default value is given, so Source reads as null until set.
		/// </summary>
		public static readonly Xamarin.Forms.BindableProperty SourceProperty =
			Xamarin.Forms.BindableProperty.Create (
				nameof(Source),
				typeof (string),
				typeof (IconView));
	}
}
