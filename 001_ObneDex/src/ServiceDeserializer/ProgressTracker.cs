/*
 * Groups six lists of LabelText for the title, value, progress bar, display1, start and end
 * pieces. Each list stays null when unset, so a reader should check it, for example with the
 * IsNullOrEmpty extension from ListHelper.
 */
namespace ObneDex.ServiceDeserializer
{
    public class ProgressTracker
    {
        public System.Collections.Generic.List<LabelText> title { get; set; }
		public System.Collections.Generic.List<LabelText> value { get; set; }
		public System.Collections.Generic.List<LabelText> progressBar { get; set; }
		public System.Collections.Generic.List<LabelText> display1 { get; set; }
		public System.Collections.Generic.List<LabelText> start { get; set; }
		public System.Collections.Generic.List<LabelText> end { get; set; }

		
	}
}
