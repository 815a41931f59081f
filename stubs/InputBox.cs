// Replacement for the maker's ajma.Utils library, which can't be had: only the member the program calls,
// handed on to the framework's own input box.
namespace ajma.Utils
{
    public static class InputBox
    {
        /// <summary>
        /// Asks for a line of text; returns an empty string on Cancel.
        /// </summary>
        public static string Show(string prompt, string title)
        {
            return Microsoft.VisualBasic.Interaction.InputBox(prompt, title);
        }
    }
}
