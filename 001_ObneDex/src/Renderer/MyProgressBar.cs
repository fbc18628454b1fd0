/*
 * ProgressBar subclass with an empty constructor; it adds no members, only a distinct type.
 */
using Xamarin.Forms;

namespace ObneDex.Renderer
{
    public class MyProgressBar : ProgressBar
    {
		public MyProgressBar()
		{
		}

	}
}
