/*
 * Label subclass with an empty constructor; it adds no members, only a distinct type.
 */
using Xamarin.Forms;

namespace ObneDex.Renderer
{
    public class HtmlFormattedLabel : Label
    {
		public HtmlFormattedLabel()
		{
		}
	}
}
