// Stand-in for the control system's SIMPL+ function library (Crestron.Logos.SplusLibrary), which no
// registry serves: only the functions that the module calls. Places in a buffer count from 1.
namespace Crestron.Logos.SplusLibrary
{
    using Crestron.Logos.SplusObjects;

    public static class Functions
    {
        public static void ClearBuffer( BufferInput buffer ) { buffer.m_Text = ""; }

        public static bool TestForTrue( int value ) { return value != 0; }

        // The 1-based place of text in the buffer, 0 where it is absent.
        public static int Find( string text, BufferInput buffer ) { return buffer.m_Text.IndexOf( text, System.StringComparison.Ordinal ) + 1; }

        // Takes everything up to and including the first text out of the buffer; nothing where it is absent.
        public static string Remove( string text, BufferInput buffer )
        {
            int place = Find( text, buffer );
            return place == 0 ? "" : Remove( place - 1 + text.Length, buffer );
        }

        // Takes the first count characters out of the buffer; nothing for a count of 0 or less.
        public static string Remove( int count, BufferInput buffer )
        {
            count = System.Math.Clamp( count, 0, buffer.m_Text.Length );
            string removed = buffer.m_Text.Substring( 0, count );
            buffer.m_Text = buffer.m_Text.Substring( count );
            return removed;
        }
    }
}
