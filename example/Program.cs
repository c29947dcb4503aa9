using System;
using toast;

namespace example
{
    /// <summary>
    /// Prints the quotes of a file, then reads and switches PSMMode
    /// usage: example quotes.xml [on|off]
    /// </summary>
    class Program
    {
        static void Main( string[] args )
        {
            messengerQ q = new messengerQ();
            q.file = args[0];
            q.loadFile();

            // one more than the count, so the wrap shows.
            for ( int i = 0; i <= q.getCount(); i++ )
            {
                Console.WriteLine( "{0}  (next {1}, reloads {2})", q.getNext(), q.getCurrent(), q.getReloads() );
            }

            PSMMode psm = new PSMMode();
            Console.WriteLine( "PSMMode: {0}", psm.getSetting() );
            if ( args.Length > 1 && ( args[1] == "on" || args[1] == "off" ) )
            {
                bool ok = ( args[1] == "on" ) ? psm.setOn() : psm.setOff();
                Console.WriteLine( "set {0}: {1}", args[1], ok );
                Console.WriteLine( "PSMMode: {0}", new PSMMode().getSetting() );
            }
        } // end-Main.
    }
}
