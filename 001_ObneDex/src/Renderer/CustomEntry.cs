/*
 * Entry subclass with an empty constructor; it adds no behaviour, only a distinct type.
 */
using Xamarin.Forms;

namespace ObneDex.Renderer
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {
            
        }
    }
}
